// Stand-in for the Hyper-V backup library (a host that can't be had here): the configuration
// version of a VM is read from the HYPERV_CONFIG_VERSION setting, and a VM backup writes the VM's
// name and id into "<destination>\<vm>.vmcx".
using System;
using System.IO;

namespace Hyperv
{
    public partial class vmbackup
    {
        public static string get_VmConfigurationVersion(string vmId, ref string error)
        {
            return Environment.GetEnvironmentVariable("HYPERV_CONFIG_VERSION") ?? "8.0";
        }

        public void vm_backup(string vmName, string vmId, string destination, out string error)
        {
            error = string.Empty;
            try
            {
                Directory.CreateDirectory(destination);
                File.WriteAllText(Path.Combine(destination, vmName + ".vmcx"), vmName + "\n" + vmId + "\n");
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
        }
    }
}
