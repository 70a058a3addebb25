// Stand-in for the Hyper-V backup library and the host's VMs (a host that can't be had here): Hyper-V
// is there when the folder HYPERV_VM_ROOT names is; a VM is the folder <HYPERV_VM_ROOT>/<vm id>/ with
// its files, its vm.ini holding Name= and State=;
// the configuration version of a VM is read from the HYPERV_CONFIG_VERSION setting, and a VM
// backup copies the VM's files into "<destination>\<vm>_<vm id>\".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Hyperv
{
    public partial class vmbackup
    {
        /// <summary>The host's VMs, {id, name, state} each (state "Off" when vm.ini names none).</summary>
        public static List<string[]> GetVirtualMachines()
        {
            string root = Environment.GetEnvironmentVariable("HYPERV_VM_ROOT");
            List<string[]> machines = new List<string[]>();
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root))
                return machines;
            foreach (string vm in Directory.GetDirectories(root).Where(vm => File.Exists(Path.Combine(vm, "vm.ini"))))
            {
                Dictionary<string, string> values = File.ReadAllLines(Path.Combine(vm, "vm.ini")).Where(line => line.Contains("="))
                    .ToDictionary(line => line.Substring(0, line.IndexOf('=')).Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
                machines.Add(new[] { Path.GetFileName(vm), values["Name"], values.ContainsKey("State") ? values["State"] : "Off" });
            }
            return machines;
        }

        /// <summary>Whether the host runs Hyper-V.</summary>
        public static bool IsHyperVInstalled()
        {
            string root = Environment.GetEnvironmentVariable("HYPERV_VM_ROOT");
            return !string.IsNullOrEmpty(root) && Directory.Exists(root);
        }

        /// <summary>The files of the host's VM (none when there is no such VM).</summary>
        public static List<string> GetVirtualMachineFiles(string vmId)
        {
            string root = Environment.GetEnvironmentVariable("HYPERV_VM_ROOT");
            if (string.IsNullOrEmpty(root) || !Directory.Exists(Path.Combine(root, vmId)))
                return new List<string>();
            return Directory.GetFiles(Path.Combine(root, vmId), "*", SearchOption.AllDirectories).ToList();
        }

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
