// Stand-in for the VMware backup library (the ESXi and vCenter hosts can't be had here). The hosts
// and their VMs are the lines of the file named by VMWARE_INVENTORY, tab-separated: login host,
// user, password, version, datacentre (empty on an ESXi host), ESXi host, VM, .vmx path
// ("[datastore] vm/vm.vmx"), disk sizes in MB (comma-separated). A VM backup writes the VM's
// description into "<destination><host> <vm>\" (vCenter: "<destination><datacentre>\<vm ip>
// <vm>\"), as "<vm>.vmx" and "<vm>.vmdk", its status in the folder's backup.ini, and the VM in
// the destination's viminfo.ini (ipaddr, backupvm, vmdk), as the restore page reads it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VmwareBackup
{
    public partial class Vmware
    {
        /// <summary>
        /// Logs in to a host of the inventory and lists its VMs, each {datacentre, ESXi host, VM,
        /// .vmx path, disk sizes in MB}; returns the host's version.
        /// </summary>
        public string GetVirtualMachines(string host, string port, string user, string password, out List<string[]> vms)
        {
            string inventory = Environment.GetEnvironmentVariable("VMWARE_INVENTORY");
            List<string[]> lines = (inventory != null && File.Exists(inventory) ? File.ReadAllLines(inventory) : new string[0])
                .Select(line => line.Split('\t')).Where(fields => fields.Length == 9 && fields[0] == host).ToList();
            if (lines.Count == 0)
                throw new Exception("Unable to connect to the remote server " + host + ":" + port);
            vms = lines.Where(fields => fields[1] == user && fields[2] == password).Select(fields => fields.Skip(4).ToArray()).ToList();
            if (vms.Count == 0)
                throw new Exception("Cannot complete login due to an incorrect user name or password.");
            return lines[0][3];
        }

        public void Vm_backup(string host, string user, string password, string port, string vmName, string vmxPath, string vmdkPath, string destination, string unused, out string status, string dataCentre, string vmIp)
        {
            try
            {
                string folder = dataCentre == null ? destination + host + " " + vmName + "\\" : destination + dataCentre + "\\" + vmIp + " " + vmName + "\\";
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + vmName + ".vmx", host + "\n" + vmxPath + "\n");
                File.WriteAllText(folder + vmName + ".vmdk", "# Disk of " + vmName + " on " + host + "\n");
                HostLibs.StandInIni.Write(folder + "backup.ini", vmName, "BackupStatus", "success");
                string entry = dataCentre == null ? host : dataCentre + "\t" + vmIp, viminfo = destination + "viminfo.ini";
                HostLibs.StandInIni.Write(viminfo, "New_power", "Backup", "yes");
                HostLibs.StandInIni.Write(viminfo, "vmbackup", "ipaddr", Add(HostLibs.StandInIni.Read(viminfo, "vmbackup", "ipaddr"), entry));
                HostLibs.StandInIni.Write(viminfo, entry, "backupvm", Add(HostLibs.StandInIni.Read(viminfo, entry, "backupvm"), vmName));
                HostLibs.StandInIni.Write(viminfo, entry + "\x06" + vmName, "vmdk", vmxPath.Substring(0, vmxPath.LastIndexOf('/') + 1) + vmName + ".vmdk");
                status = "success";
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
        }

        /// <summary>A list joined with char 6, with the item added once.</summary>
        private static string Add(string list, string item)
        {
            List<string> items = list.Split(new[] { '\x06' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!items.Contains(item))
                items.Add(item);
            return string.Join("\x06", items);
        }
    }
}
