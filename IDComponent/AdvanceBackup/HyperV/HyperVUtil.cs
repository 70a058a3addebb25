using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IDComponent.AdvanceBackup.HyperV
{
    /// <summary>
    /// The files of a Hyper-V VM, as the host answers them (through WMI, in the namespace asked).
    /// </summary>
    public static partial class HyperVUtil
    {
        public static List<string> GetVMMachines_Path(string wmiNamespace, string vmId)
        {
            return Hyperv.vmbackup.GetVirtualMachineFiles(vmId);
        }

        /// <summary>The folders the VM's files are in.</summary>
        public static List<string> GetVMMachines_path1(string wmiNamespace, string vmId)
        {
            return GetVMMachines_Path(wmiNamespace, vmId).Select(Path.GetDirectoryName).Distinct().ToList();
        }
    }
}
