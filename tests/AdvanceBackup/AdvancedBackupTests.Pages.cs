/*
 * Drives the SharePoint, Oracle and System State tiles through shared helpers. OpenRestore clicks
 * a tile button and returns the named page. Restore types a folder, clicks Restore and returns the
 * one message box text. WithHelper places the helper executable beside the program under a given
 * name for the length of a job. The tests seed backup folders under the work directory and point
 * environment variables at target folders. They then check both the message shown and the files
 * the restore leaves behind.
 */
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
        /// <summary>Opens a page's restore and returns the page.</summary>
        private Control OpenRestore(string panel, string button, string page)
        {
            // Click asserts that the hub has left its home screen, so a page that fails to open
            // fails here.
            Click(panel, button);
            return Field<Control>(hub, page);
        }

        /// <summary>Restores a folder on the page and returns the message shown.</summary>
        private string Restore(Control page, string folder)
        {
            // Clearing the list first makes Single at the end fail when the restore shows more or
            // fewer than one message box.
            messages.Clear();
            Field<TextBox>(page, "txtRestoreFolder").Text = folder;
            WithDialogs(() =>
            {
                Call(page, "btnRestore_Click", null, EventArgs.Empty);
                // The wait runs inside WithDialogs, so its timer records and closes the message
                // box that reports the result.
                Assert.True(Pump(() => messages.Count > 0));
            });
            // IsRestoreInProgress is read by reflection on the page's runtime type, and it must be
            // false once the result is shown.
            Assert.False((bool)page.GetType().GetProperty("IsRestoreInProgress").GetValue(page));
            return messages.Single();
        }

        /// <summary>Puts the helper stand-in beside the program under a helper's name, runs the job, then removes it.</summary>
        private void WithHelper(string name, Action job)
        {
            // Passing true overwrites a helper copy left by an earlier test.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "BriveDorAdvanceHelper.exe"), Path.Combine(Application.StartupPath, name), true);
            try
            {
                job();
            }
            finally
            {
                // The run record and then the helper copy are deleted on success or failure.
                File.Delete(Path.Combine(Application.StartupPath, "AdvanceHelper_ran.txt"));
                File.Delete(Path.Combine(Application.StartupPath, name));
            }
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
            // The saved set is two CRLF-separated lines: the machine name as server and the chosen
            // destination as local path.
            Assert.Equal("Server=" + Environment.MachineName + "\r\nLocalPath=" + work, BackupSetData("SharePoint"));
        }

        [Fact]
        public void TheSharePointRestoreHasTheSharePointHelperRestoreTheFarmBackup()
        {
            // The farm backup is a table-of-contents file plus one .bak under spbr0000. The
            // assertion after the restore expects that .bak at the same relative path under
            // SHAREPOINT_DATA.
            Directory.CreateDirectory(work + "/farm/spbr0000");
            File.WriteAllText(work + "/farm/spbrtoc.xml", "<SPBackupRestoreHistory/>");
            File.WriteAllText(work + "/farm/spbr0000/00000001.bak", "content database");
            Environment.SetEnvironmentVariable("SHAREPOINT_DATA", work + "/sharepoint");
            WithHelper("BriveDorSharePoint.exe", () =>
                Assert.Equal("MS SharePoint Server restore completed.", Restore(OpenRestore("pnlSharePtServer", "btnSharePtRestore_AdvBkpfrm", "sharePointControl1"), work + "/farm")));
            // This is checked after WithHelper has removed the helper, so the restored file
            // outlives it.
            Assert.Equal("content database", File.ReadAllText(work + "/sharepoint/spbr0000/00000001.bak"));
        }

        [Fact]
        public void TheSystemStateRestoreHasTheSystemStateHelperRestoreASystemStateBackupOnly()
        {
            // Documents holds an ordinary file and must fail without creating the SYSTEMSTATE_ROOT
            // folder. SystemStateData holds Registry/SYSTEM, which must end up at the same
            // relative path under that root.
            Directory.CreateDirectory(work + "/Documents");
            File.WriteAllText(work + "/Documents/letter.txt", "not a backup");
            Directory.CreateDirectory(work + "/SystemStateData/Registry");
            File.WriteAllText(work + "/SystemStateData/Registry/SYSTEM", "hive");
            Environment.SetEnvironmentVariable("SYSTEMSTATE_ROOT", work + "/system");
            WithHelper("BriveDorSystemState.exe", () =>
            {
                Control page = OpenRestore("pnlSysState", "btnSysStateRestore_AdvBkpfrm", "systemStateControl1");
                Assert.Equal(AdvanceScreen.SysStateRestore, hub.CurrentScreen);
                // The failed restore must leave no system folder behind, which the next assertion
                // checks before the good restore runs.
                Assert.Equal("System state restore failed.", Restore(page, work + "/Documents"));
                Assert.False(Directory.Exists(work + "/system"));
                Assert.Equal("System state restore completed.", Restore(page, work + "/SystemStateData"));
                // The helper writes one line per run with its name and the folder it was given, so
                // both restores, the failed one included, launched it.
                Assert.Equal(new[] { "BriveDorSystemState.exe " + work + "/Documents", "BriveDorSystemState.exe " + work + "/SystemStateData" },
                    File.ReadAllLines(Path.Combine(Application.StartupPath, "AdvanceHelper_ran.txt")));
            });
            Assert.Equal("hive", File.ReadAllText(work + "/system/Registry/SYSTEM"));
        }

        [Fact]
        public void TheOracleRestoreHasTheOracleLibraryRestoreAnOracleBackupOnly()
        {
            // The Oracle folder starts empty, so the first restore fails. After users01.dbf is
            // added, the same folder restores and the file appears under ORACLE_DATA. No helper
            // executable is copied for this page.
            Directory.CreateDirectory(work + "/Oracle");
            Environment.SetEnvironmentVariable("ORACLE_DATA", work + "/oradata");
            Control page = OpenRestore("pnlOracleServer", "btnOraclekRestore_AdvBkpfrm", "oracleServerControl1");
            Assert.Equal("Oracle Server restore failed.", Restore(page, work + "/Oracle"));
            File.WriteAllText(work + "/Oracle/users01.dbf", "datafile");
            Assert.Equal("Oracle Server restore completed.", Restore(page, work + "/Oracle"));
            Assert.Equal("datafile", File.ReadAllText(work + "/oradata/users01.dbf"));
        }
    }
}
