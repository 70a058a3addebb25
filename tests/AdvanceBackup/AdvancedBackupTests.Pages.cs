using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AdvanceBackup;
using IDComponent.Utility;
using Xunit;

namespace Tests.AdvanceBackup
{
    /// <summary>The SharePoint, Oracle and System State pages, through their tiles.</summary>
    public partial class AdvancedBackupTests
    {
        /// <summary>Opens a page's restore, restores the folder and returns the message shown.</summary>
        private string Restore(string panel, string button, string page, string folder)
        {
            Directory.CreateDirectory(folder);
            Click(panel, button);
            Control control = Field<Control>(hub, page);
            Field<TextBox>(control, "txtRestoreFolder").Text = folder;
            WithDialogs(() =>
            {
                Call(control, "btnRestore_Click", null, EventArgs.Empty);
                Assert.True(Pump(() => messages.Count > 0));
            });
            Assert.False((bool)control.GetType().GetProperty("IsRestoreInProgress").GetValue(control));
            return messages.Single();
        }

        [Fact]
        public void TheSharePointBackupSetIsListedWithItsLocationForTheService()
        {
            Click("pnlSharePtServer", "btnSharePtBackup_AdvBkpfrm");
            Assert.Equal(AdvanceScreen.SharePointBackup, hub.CurrentScreen);
            Control page = Field<Control>(hub, "sharePointControl1");
            Field<TextBox>(page, "txtBackupDest").Text = work;
            WithDialogs(() => Call(page, "btnScheduleNow_Click", null, EventArgs.Empty));

            Assert.Equal("SharePoint", scheduled.Single().BackupSet);
            Assert.Equal(BackupSetType.SharePoint, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("SharePoint", account));
            Assert.Equal("Server=" + Environment.MachineName + "\r\nLocalPath=" + work, BackupSetData("SharePoint"));
        }

        [Fact]
        public void TheSystemStateRestoreRunsTheSystemStateHelperOnTheBackupFolder()
        {
            string ran = Path.Combine(Application.StartupPath, "AdvanceHelper_ran.txt");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "BriveDorAdvanceHelper.exe"), Path.Combine(Application.StartupPath, "BriveDorSystemState.exe"), true);
            try
            {
                Assert.Equal("System state restore completed.", Restore("pnlSysState", "btnSysStateRestore_AdvBkpfrm", "systemStateControl1", work + "/SystemStateData"));
                Assert.Equal(AdvanceScreen.SysStateRestore, hub.CurrentScreen);
                Assert.Equal(new[] { "BriveDorSystemState.exe " + work + "/SystemStateData" }, File.ReadAllLines(ran));
            }
            finally
            {
                File.Delete(ran);
                File.Delete(Path.Combine(Application.StartupPath, "BriveDorSystemState.exe"));
            }
        }

        [Fact]
        public void TheOracleRestoreHasTheOracleLibraryRestoreTheBackupFolder()
        {
            string ran = Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "AdvanceHelper_ran.txt");
            try
            {
                Assert.Equal("Oracle Server restore completed.", Restore("pnlOracleServer", "btnOraclekRestore_AdvBkpfrm", "oracleServerControl1", work + "/Oracle"));
                Assert.Equal(new[] { "OracleLib.dll Restore " + work + "/Oracle" }, File.ReadAllLines(ran));
            }
            finally
            {
                File.Delete(ran);
            }
        }
    }
}
