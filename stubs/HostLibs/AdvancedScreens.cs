// Stand-ins for the host-library members the advanced-backup screens (007) call, beside the
// service's: a virtual disk's size is its file's length; a VMware restore makes the VM (its .vmx)
// in <VMWARE_DATASTORE>/<host>/<datastore>/<vm>/ (default root /tmp/VMwareDatastore), where the
// vmdisk stand-in then clones its disks; an Office 365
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
                foreach (string vmdk in vmdks)
                    if (vmdk.StartsWith("["))
                    {
                        datastore = vmdk.Substring(1, vmdk.IndexOf(']') - 1);
                        restored[vmdk] = "[" + datastore + "] " + vmName + vmdk.Substring(vmdk.LastIndexOf('/'));
                    }
                if (datastore.Length == 0)
                    throw new Exception("The VM " + vmName + " has no disk.");
                string folder = Path.Combine(Environment.GetEnvironmentVariable("VMWARE_DATASTORE") ?? "/tmp/VMwareDatastore", host, datastore, vmName);
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, vmName + ".vmx"), "guestOS = \"" + config["guestid"] + "\"\nmemsize = \"" + config["memeory_inmb"] + "\"\n");
                newPath = vmName;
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
