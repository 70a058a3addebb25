/*
 * Covers the VMware tile. OnVMware writes an inventory file holding a vCenter with two ESXi hosts
 * and a directly reachable ESXi host, and points VMWARE_INVENTORY at it. It then fills and submits
 * every VMwareLogin window that opens during the tile click, and returns the hub's vMwareControl1.
 * The backup test picks db01 from the vCenter tree and reads the saved set back through Util. The
 * restore test backs up one VM from each server through VmwareBackup and puts the disk tool under
 * bin. It then checks that the restored disks land in VMWARE_DATASTORE under the ESXi host it
 * signed in to.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AdvanceBackup;
using AdvanceBackup.VMware;
using IDComponent.Utility;
using Microsoft.Win32;
using Xunit;

namespace Tests.AdvanceBackup
{
    public partial class AdvancedBackupTests
    {
        /// <summary>
        /// Clicks a button of the VMware tile with the VMware hosts of the stand-in's inventory, signing in to one in the
        /// login dialog (through the service); the saved logins are removed after.
        /// </summary>
        private Control OnVMware(string button, bool vCenter, string host, string user)
        {
            // Each line is tab-separated. It gives server, user and password, then a datacentre
            // (empty for the direct ESXi login), host, VM name, VMX path and disk sizes. web01 has
            // two sizes, comma-separated.
            File.WriteAllLines(work + "/inventory.txt", new[] {
                "vc.example\tadministrator\tsecret\t6.0\tDC1\tesx1.example\tweb01\t[ds1] web01/web01.vmx\t2048,1024",
                "vc.example\tadministrator\tsecret\t6.0\tDC1\tesx2.example\tdb01\t[ds2] db01/db01.vmx\t4096",
                "esx1.example\troot\tsecret\t6.0\t\tesx1.example\tweb01\t[ds1] web01/web01.vmx\t2048,1024" });
            Environment.SetEnvironmentVariable("VMWARE_INVENTORY", work + "/inventory.txt");
            // Both files are deleted in the finally block only if they were absent beforehand, so
            // a sign-in saved before the test survives it.
            string autoComplete = common + "AutoComp.ini", logins = common + new Util(Util.GetLocalPath(), string.Empty).ProfileUser + "/VMCredential.txt";
            bool keep = File.Exists(autoComplete), keepLogins = File.Exists(logins);
            // answered holds the last login window submitted, so a window still visible on the
            // next 100 ms tick is not submitted twice. A new window instance is answered again.
            VMwareLogin answered = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (VMwareLogin login in Application.OpenForms.OfType<VMwareLogin>().Where(f => f.Visible && f != answered).ToList())
                {
                    answered = login;
                    // The radio button picks the login kind; host and user must match an inventory
                    // line, whose password is secret.
                    Field<RadioButton>(login, vCenter ? "rbvCenter" : "rbEsx").Checked = true;
                    Field<TextBox>(login, "txtIPAddress").Text = host;
                    Field<TextBox>(login, "txtUserName").Text = user;
                    Field<TextBox>(login, "txtPassword").Text = "secret";
                    Call(login, "btnVMwareLogin_Click", null, EventArgs.Empty);
                }
            };
            timer.Start();
            try
            {
                // The login windows opened by this click are answered by the timer above while the
                // click runs; the page is read only after it returns.
                Click("pnlVMWare", button);
            }
            finally
            {
                timer.Dispose();
                if (!keep)
                    File.Delete(autoComplete);
                if (!keepLogins)
                    File.Delete(logins);
            }
            return Field<Control>(hub, "vMwareControl1");
        }

        [Fact]
        public void TheVMwareBackupSetListsTheVCentersVMsByDatacentreAndHostAndSavesTheChosenOnes()
        {
            Control page = OnVMware("btnVMWareBackup_AdvBkpfrm", true, "vc.example", "administrator");
            Assert.Equal(AdvanceScreen.VMwareBackup, hub.CurrentScreen);
            TreeView tree = Field<TreeListViewCtrl>(page, "treeListViewCtrl1").TreeView;
            Assert.Equal("DC1", tree.Nodes.Cast<TreeNode>().Single().Text);
            // DC1 is the only root. Its children are host nodes, each with its VM as first child,
            // so web01 is under esx1.example and db01 under esx2.example.
            Assert.Equal(new[] { "esx1.example\\web01", "esx2.example\\db01" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text + "\\" + n.Nodes[0].Text));
            // This is db01, the VM on esx2.example.
            tree.Nodes[0].Nodes[1].Nodes[0].Checked = true;
            Field<TextBox>(page, "txtTempPathBkp").Text = work;
            WithDialogs(() => Call(page, "btnScheduleNow_Click", null, EventArgs.Empty));

            // The set is named after the vCenter server it was chosen from.
            Assert.Equal("VMware(vc.example)", scheduled.Single().BackupSet);
            Util util = new Util(Util.GetLocalPath(), string.Empty);
            Assert.Equal(BackupSetType.VMware, util.GetBackupsetType("VMware(vc.example)", account));
            Util.VMListDeatils vm = util.GetVMwareBackupsetContent(null, common + account + "/VMware(vc.example)_bkpdata.txt").Single();
            // The saved entry keeps db01's datacentre, host, name and VMX path, together with the
            // vCenter's server, password and the vcenter login type.
            Assert.Equal(new[] { "DC1", "esx2.example", "db01", "[ds2] db01/db01.vmx", "vc.example", "secret", "vcenter" },
                new[] { vm.vm_datacentre, vm.vm_ip, vm.vm_name, vm.vm_vmxpath, vm.vmSrvDetails.Server, vm.vmSrvDetails.Password, vm.vmSrvDetails.LoginType });
            // The inventory's size 4096 for db01 reads back as 4 GiB, that is 4L << 30 bytes.
            Assert.Equal(4L << 30, Util.ConvertSizeToBytes(vm.vm_size));
        }

        [Fact]
        public void TheVMwareRestoreCreatesTheVMOnTheHostAndClonesItsBackedUpDisksWithTheDiskTool()
        {
            // key is the VMware, Inc. subkey when Wow6432Node exists, or Wow6432Node itself
            // otherwise. keepBin and keepKey record what existed, so the finally block removes
            // only what appeared during the test.
            string status, bin = Application.StartupPath + "/bin", key = @"SOFTWARE\Wow6432Node" + (Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node") == null ? string.Empty : @"\VMware, Inc.");
            bool keepBin = Directory.Exists(bin), keepKey = Registry.LocalMachine.OpenSubKey(key) != null;
            // The service's backups of a VM of the ESXi host and of one of the vCenter's datacentre.
            new VmwareBackup.Vmware().Vm_backup("esx1.example", "root", "secret", "443", "web01", "[ds1] web01/web01.vmx", string.Empty, work + "/VMwareBackup\\", string.Empty, out status, null, null);
            // db01 is backed up through the vCenter with DC1 and esx1.example as the last
            // arguments. That is why the restore tree shows it under DC1 and then esx1.example,
            // four levels deep.
            new VmwareBackup.Vmware().Vm_backup("vc.example", "administrator", "secret", "443", "db01", "[ds2] db01/db01.vmx", string.Empty, work + "/VMwareBackup\\", string.Empty, out status, "DC1", "esx1.example");
            Directory.CreateDirectory(bin);
            // vmdisk.exe, built beside the test assembly, goes into a bin folder under the program
            // folder, overwriting any copy already there.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "vmdisk.exe"), bin + "/vmdisk.exe", true);
            Environment.SetEnvironmentVariable("VMWARE_DATASTORE", work + "/datastore");
            try
            {
                // The restore signs in directly to esx1.example as root, so both VMs are restored
                // onto that host.
                Control page = OnVMware("btnVMWareRestore_AdvBkpfrm", false, "esx1.example", "root");
                browseTo = work + "/VMwareBackup";
                WithDialogs(() => Call(page, "btnBrowseVMWareDir_Click", null, EventArgs.Empty));
                TreeView tree = Field<TreeView>(page, "tvVMwareRestore");
                // FullPath joins node texts with backslashes. The vCenter backup has datacentre,
                // host, VM and disk levels; the direct ESXi backup has host, VM and disk.
                Assert.Equal(new[] { "DC1\\esx1.example\\db01\\[ds2] db01/db01.vmdk", "esx1.example\\web01\\[ds1] web01/web01.vmdk" },
                    new[] { tree.Nodes[0].Nodes[0].Nodes[0].Nodes[0].FullPath, tree.Nodes[1].Nodes[0].Nodes[0].FullPath });
                // Checking the two VM nodes selects both VMs for the restore.
                tree.Nodes[0].Nodes[0].Nodes[0].Checked = tree.Nodes[1].Nodes[0].Checked = true;
                WithDialogs(() =>
                {
                    Call(page, "btnResore_Click", null, EventArgs.Empty);
                    // The wait runs inside WithDialogs so the summary message box is recorded and
                    // closed.
                    Assert.True(Pump(() => messages.Any(m => m.StartsWith("VMware Restore operation status summary:"))));
                });
                // Carriage returns are removed first, so the check does not depend on the
                // summary's line endings; the VM names follow a newline, comma-separated.
                Assert.Contains("completed successfully for following VM: \ndb01,web01", messages.Last().Replace("\r", string.Empty));
                // Each disk lands under the datastore folder, then esx1.example, then the
                // datastore named in its VMX path, then the VM folder. Its text still names the
                // server it was backed up from.
                Assert.Equal("# Disk of web01 on esx1.example\n", File.ReadAllText(work + "/datastore/esx1.example/ds1/web01/web01.vmdk"));
                Assert.Equal("# Disk of db01 on vc.example\n", File.ReadAllText(work + "/datastore/esx1.example/ds2/db01/db01.vmdk"));
            }
            finally
            {
                // The tool and three other files that may be left in bin are deleted even if bin
                // existed before; the folder itself goes only when it was absent before.
                foreach (string file in new[] { "vmdisk.exe", "psd.txt", "inc_stat.txt", "vmwrestoretrace.txt" })
                    File.Delete(bin + "/" + file);
                if (!keepBin)
                    Directory.Delete(bin, true);
                // Passing false makes DeleteSubKeyTree return quietly when the key does not exist.
                if (!keepKey)
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }
    }
}
