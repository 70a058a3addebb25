// Stand-in for the Hyper-V backup library (a host that can't be had here): the configuration
// version of a VM is read from the HYPERV_CONFIG_VERSION setting, and a VM backup copies the VM's
// files, those in <HYPERV_VM_ROOT>/<vm id>/, into "<destination>\<vm>_<vm id>\".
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
                string source = Path.Combine(Environment.GetEnvironmentVariable("HYPERV_VM_ROOT") ?? string.Empty, vmId);
                string folder = Path.GetFullPath(destination.TrimEnd('\\') + "\\" + vmName + "_" + vmId);
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(folder, file.Substring(source.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.Copy(file, copy, true);
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
        }
    }
}
