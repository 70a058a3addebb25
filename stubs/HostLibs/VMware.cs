// Stand-in for the VMware backup library (a host that can't be had here): a VM backup writes the
// VM's description into "<destination><host> <vm>\" (vCenter: "<destination><datacentre>\<vm ip>
// <vm>\"), as "<vm>.vmx" and "<vm>.vmdk", and its status in the folder's backup.ini.
using System;
using System.IO;

namespace VmwareBackup
{
    public partial class Vmware
    {
        public void Vm_backup(string host, string user, string password, string port, string vmName, string vmxPath, string vmdkPath, string destination, string unused, out string status, string dataCentre, string vmIp)
        {
            try
            {
                string folder = dataCentre == null ? destination + host + " " + vmName + "\\" : destination + dataCentre + "\\" + vmIp + " " + vmName + "\\";
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + vmName + ".vmx", host + "\n" + vmxPath + "\n");
                File.WriteAllText(folder + vmName + ".vmdk", "# Disk of " + vmName + " on " + host + "\n");
                HostLibs.StandInIni.Write(folder + "backup.ini", vmName, "BackupStatus", "success");
                status = "success";
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
        }
    }
}
