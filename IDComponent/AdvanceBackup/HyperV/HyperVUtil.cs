using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IDComponent.AdvanceBackup.HyperV
{
    /// <summary>
    /// The files of a Hyper-V VM. The host answers this through WMI, which is not here: the
    /// host stand-in keeps each VM's files in &lt;HYPERV_VM_ROOT&gt;/&lt;vm id&gt;/, whatever the
    /// namespace asked.
    /// </summary>
    public static partial class HyperVUtil
    {
        public static List<string> GetVMMachines_Path(string wmiNamespace, string vmId)
        {
            string root = Environment.GetEnvironmentVariable("HYPERV_VM_ROOT");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(Path.Combine(root, vmId)))
                return new List<string>();
            return Directory.GetFiles(Path.Combine(root, vmId), "*", SearchOption.AllDirectories).ToList();
        }

        /// <summary>The folders the VM's files are in.</summary>
        public static List<string> GetVMMachines_path1(string wmiNamespace, string vmId)
        {
            return GetVMMachines_Path(wmiNamespace, vmId).Select(Path.GetDirectoryName).Distinct().ToList();
        }
    }
}
