using System;
using System.Collections.Generic;

namespace IDComponent.AdvanceBackup.HyperV
{
    public static class HyperVUtil
    {
        public static List<string> GetVMMachines_Path(string wmiNamespace, string vmId) { throw new NotImplementedException(); }
        public static List<string> GetVMMachines_path1(string wmiNamespace, string vmId) { throw new NotImplementedException(); }
    }
}
