/*
 * Exercises the Hyper-V page of the advanced-backup hub against a host folder tree that the test
 * writes itself. OnHyperV builds two VM folders under the work directory and sets HYPERV_VM_ROOT
 * and HYPERV_CONFIG_VERSION to match. It then arms a 30-second UI timer, hands the hub's Hyper-V
 * control to the test body, and afterwards deletes the result, launch-status, input and
 * helper-marker files. The backup test checks the VM tree the page lists and the set data it saves
 * for the schedule. The restore test puts either a helper executable or /bin/false in place of
 * HyperVBackup.exe and checks the summary that is reported.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AdvanceBackup.VMware;
using IDComponent.Utility;
using UserControls;
using Xunit;

namespace Tests.AdvanceBackup
{
    public partial class AdvancedBackupTests
    {
        /// <summary>
        /// Runs a Hyper-V job on a host (the stand-in's HYPERV_VM_ROOT) with two VMs. Past 30 s the waits that have no end of
        /// their own are ended (the browse dialog cancelled, the restore's result file written), so that a broken job fails.
        /// </summary>
        private void OnHyperV(Action<Control> job)
        {
            // The two VMs differ on purpose in layout: 1111 keeps its disk under Disks and has a
            // State line, while 2222 has its disk at its top level and no State line.
            Directory.CreateDirectory(work + "/vms/1111/Disks");
            File.WriteAllLines(work + "/vms/1111/vm.ini", new[] { "Name=web01", "State=Running" });
            // The 2048 zero bytes are the size the backup test expects back through
            // Util.FormatSizeWithCulture(2048).
            File.WriteAllBytes(work + "/vms/1111/Disks/web01.vhdx", new byte[2048]);
            Directory.CreateDirectory(work + "/vms/2222");
            File.WriteAllLines(work + "/vms/2222/vm.ini", new[] { "Name=db01" });
            File.WriteAllBytes(work + "/vms/2222/db01.vhd", new byte[10]);
            Environment.SetEnvironmentVariable("HYPERV_VM_ROOT", work + "/vms");
            // The value 9.0 reappears as the third line of the saved set data.
            Environment.SetEnvironmentVariable("HYPERV_CONFIG_VERSION", "9.0");
            // The deadline is wall-clock time, so each 500 ms tick returns early until 30 s after
            // this line and does its work on every tick after that.
            DateTime end = DateTime.Now.AddSeconds(30);
            // This is a Windows Forms timer, so Tick runs on the UI thread and only while a
            // message loop runs, such as that of a modal dialog.
            var deadline = new Timer { Interval = 500 };
            deadline.Tick += (s, e) =>
            {
                if (DateTime.Now < end)
                    return;
                browseTo = null;
                // ToList copies the forms first, because setting DialogResult closes a modal form
                // and would change Application.OpenForms during the enumeration.
                Application.OpenForms.OfType<LocalFolderBrowseDialog>().ToList().ForEach(browse => browse.DialogResult = DialogResult.Cancel);
                // Writing the result file gives a restore that waits on hypvrest.txt an answer, so
                // the test can fail on its assertions instead of waiting without end.
                File.WriteAllText(common + "hypvrest.txt", "timed out");
            };
            deadline.Start();
            try
            {
                job(Field<Control>(hub, "hyperVControl1"));
            }
            finally
            {
                // The timer is disposed before the cleanup, so a late tick cannot write
                // hypvrest.txt again after it is deleted.
                deadline.Dispose();
                // File.Delete ignores a missing file, so this cleanup holds however far the job
                // got before it returned or threw.
                foreach (string file in new[] { common + "hypvrest.txt", common + "hypvrstLaunchStatus.txt", Util.GetLocalPath() + "HypervInput.dat", Path.Combine(Application.StartupPath, "AdvanceHelper_ran.txt") })
                    File.Delete(file);
            }
        }

        [Fact]
        public void TheHyperVBackupSetListsTheHostsVMsWithTheirDisksAndSavesTheChosenOnesForTheService()
        {
            OnHyperV(page =>
            {
                Click("pnlHyperV", "btnHyperVBackup_AdvBkpfrm");
                TreeView vms = Field<TreeListViewCtrl>(page, "treeListViewCtrl1").TreeView;
                // The tree is checked only after the Pump condition of two nodes holds.
                Assert.True(Pump(() => vms.Nodes.Count == 2));
                // The nodes come ordered by name, db01 before web01, whatever their folder ids
                // 1111 and 2222.
                Assert.Equal(new[] { "db01", "web01" }, vms.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("web01.vhdx", vms.Nodes[1].Nodes[0].Text);
                // Each disk node's Tag is a string array whose second item is the formatted size.
                Assert.Equal(Util.FormatSizeWithCulture(2048), ((string[])vms.Nodes[1].Nodes[0].Tag)[1]);
                vms.Nodes[1].Checked = true;
                Field<TextBox>(page, "txtTempPathBkp").Text = work;
                WithDialogs(() => Call(page, "btnScheduleNow_Click", null, EventArgs.Empty));
            });
            Assert.Equal("HyperV", scheduled.Single().BackupSet);
            Assert.Equal(BackupSetType.HyperV, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("HyperV", account));
            // The expected set data has lines separated by CRLF: the temp path, selectall=false,
            // the config version, then web01 and its folder id 1111 joined by two backspace
            // characters.
            Assert.Equal(work + "\r\nselectall=false\r\n9.0\r\nweb01\b\b1111", BackupSetData("HyperV"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TheHyperVRestoreHasTheServiceRunTheRestoreHelperOnTheChosenVMAndReportsItsResult(bool helper)
        {
            // Each backup folder is named VMName_VMID and holds Disks and Hypervbackup.ini, and
            // HyperVMetadata.xml maps the name to the id; the text "backed up" is what a
            // successful restore leaves in VM 1111's disk.
            string backup = work + "/HyperVData";
            Directory.CreateDirectory(backup + "/web01_1111/Disks");
            File.WriteAllText(backup + "/web01_1111/Disks/web01.vhdx", "backed up");
            File.WriteAllText(backup + "/web01_1111/Hypervbackup.ini", string.Empty);
            File.WriteAllText(backup + "/HyperVMetadata.xml", "<HyperVMetadata><VM Name=\"web01\" VMID=\"1111\"/></HyperVMetadata>");
            // Or a helper that fails without writing its result: the service's answer ends the wait.
            File.Copy(helper ? Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "BriveDorAdvanceHelper.exe") : "/bin/false", Path.Combine(Application.StartupPath, "HyperVBackup.exe"), true);
            OnHyperV(page =>
            {
                Click("pnlHyperV", "btnHyperVRestore_AdvBkpfrm");
                // browseTo is set before the browse handler runs, so the folder dialog it opens is
                // answered with the backup folder.
                browseTo = backup;
                WithDialogs(() => Call(page, "btnBrowseHypFolder_Click", null, EventArgs.Empty));
                TreeView vms = Field<TreeListViewCtrl>(page, "treeListViewCtrlRestore").TreeView;
                Assert.Equal("web01", vms.Nodes.Cast<TreeNode>().Single().Text);
                vms.Nodes[0].Checked = true;
                WithDialogs(() => Call(page, "btnResore_Click", null, EventArgs.Empty));
            });
            if (!helper)
            {
                // With /bin/false the summary names the failure and the helper's exit code, so
                // only the text up to the code is compared.
                Assert.StartsWith("Restore completed. Below is the summary details of Virtual machines \r\n\nweb01: Failed. Reason: The restore helper ended with code ", messages.Last());
                return;
            }
            Assert.Equal("Restore completed. Below is the summary details of Virtual machines \r\n\nweb01: Success." + Environment.NewLine, messages.Last());
            // In the success case the helper has copied the backed-up disk over the original under
            // the VM root.
            Assert.Equal("backed up", File.ReadAllText(work + "/vms/1111/Disks/web01.vhdx"));
        }
    }
}
