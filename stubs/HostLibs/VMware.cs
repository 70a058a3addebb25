// Stand-in for the VMware backup library (a host that can't be had here): a VM backup writes the
// VM's description into "<destination>\<vm>.vmx" and reports "success".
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
                Directory.CreateDirectory(destination);
                File.WriteAllText(Path.Combine(destination, vmName + ".vmx"), host + "\n" + vmxPath + "\n" + vmdkPath + "\n");
                status = "success";
            }
            catch (Exception ex)
            {
                status = ex.Message;
            }
        }
    }
}
