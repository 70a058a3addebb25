using System;
using System.Collections.Generic;

namespace IDComponent.Utility
{
    public partial class Util
    {
        public DateTime? GetImmediateSchedulerData(string userName, ref bool isImmediate) { throw new NotImplementedException(); }
        public static void LoadSchedulerStructure(string content, ref GlobalType.Scheduledval schedule) { throw new NotImplementedException(); }
        public static void LoadJsonSchedulerStructure(string content, ref IDictionary<string, string> schedule) { throw new NotImplementedException(); }
        public static void BuildRemoteManageXMLOutput(GlobalType.Scheduledval schedule, ref string xml) { throw new NotImplementedException(); }
    }
}
