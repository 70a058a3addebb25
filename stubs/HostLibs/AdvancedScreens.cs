// Stand-ins for the host-library members the advanced-backup screens (007) call, beside the
// service's: a virtual disk's size is its file's length; a VMware restore makes the VM's folder
// under VMWARE_DATASTORE (default /tmp/VMwareDatastore) and copies its disks there; an Office 365
// restore copies the offline file into the folder of the target mailbox, beside the file named
// by OFFICE365_MAILBOXES (restored/<mailbox>/), and only for a mailbox listed there.
using System;
using System.Collections;
using System.IO;

namespace Hyperv
{
    public partial class vmbackup
    {
        public static void GetVirtualHardDiskInfo(string vhd, ref string size, ref string parent)
        {
            size = new FileInfo(vhd).Length.ToString();
        }
    }
}

namespace VmwareBackup
{
    public partial class Vmware
    {
        public void create_vm(string host, string user, string password, string port, string vmName, string[] vmdks, ref string datastore, ref Hashtable restored,
            ref string newPath, ref string powerState, ref string error, ref Hashtable config)
        {
            try
            {
                datastore = Environment.GetEnvironmentVariable("VMWARE_DATASTORE") ?? "/tmp/VMwareDatastore";
                newPath = Path.Combine(datastore, vmName);
                Directory.CreateDirectory(newPath);
                foreach (string vmdk in vmdks)
                    File.Copy(vmdk, Path.Combine(newPath, Path.GetFileName(vmdk)), true);
                powerState = "poweredOff";
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
        }

        public Hashtable CLONE_MOREF_all(string host, string user, string password, string port, string dataCentre, string vmName)
        {
            return new Hashtable();
        }

        public string getThumbprint(string host)
        {
            return string.Empty;
        }
    }
}

namespace office365lib
{
    public partial class office365bkp
    {
        public bool Dorestore(string userName, string targetMailbox, string password, string offlineFile)
        {
            string list = Environment.GetEnvironmentVariable("OFFICE365_MAILBOXES");
            if (string.IsNullOrEmpty(list) || !File.Exists(list) || Array.IndexOf(File.ReadAllLines(list), targetMailbox) < 0 || !File.Exists(offlineFile))
                return false;
            string folder = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(list)), "restored", targetMailbox);
            Directory.CreateDirectory(folder);
            File.Copy(offlineFile, Path.Combine(folder, Path.GetFileName(offlineFile)), true);
            return true;
        }
    }
}
