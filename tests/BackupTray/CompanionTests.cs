/*
 * Checks how the tray's Preferences form keeps its companion programs running, restarts the web
 * helper, lists scheduled jobs and fetches the quota. Companion copies a program into the tray's
 * binary folder under a kind prefix plus a random six-character tag, then rewrites the resource
 * entry to that name. As a result, any process the tray looks up or starts by resource name is one
 * of this test's copies. Running starts such a copy of /bin/sleep, and Runs filters the shared
 * started.log by the tag. StartSignedIn must run before the resource rewrites, because starting
 * the tray loads the resources. Dispose kills what was started, reloads the resources and deletes
 * the copies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BackupTray;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>
    /// The tray keeps its companion programs running (engine, web helper, service), manages all
    /// scheduled jobs, and asks the engine for the account's quota. The companions are the
    /// stand-ins copied under names of the test's own (every process of such a name is ended).
    /// </summary>
    public class CompanionTests : TrayTest
    {
        /// <summary>
        /// This is the directory of the tray assembly with a trailing separator, so file names can
        /// be appended directly; the copies and started.log live here.
        /// </summary>
        private readonly string bin = Path.GetDirectoryName(typeof(Preferences).Assembly.Location) + Path.DirectorySeparatorChar;
        /// <summary>
        /// Six hex digits of a new GUID, taken once per test instance, mark every copy and every
        /// log line of this test.
        /// </summary>
        private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
        private readonly List<string> copies = new List<string>();
        private readonly List<Process> started = new List<Process>();

        public override void Dispose()
        {
            foreach (Process process in started.Where(p => !p.HasExited))
                process.Kill();
            // The engine's stand-in that the tray started as its background program stays running.
            Util.IsExeRunning("Eng" + tag, true);
            // base.Dispose disposes the tray first, so the resources are reloaded only after the
            // tray's teardown has run with the rewritten names.
            base.Dispose();
            // The resource table is reloaded so the entries Companion overwrote in its values
            // dictionary are read afresh.
            ResourceDictionary.Resources.LoadResources(1);
            foreach (string copy in copies)
                File.Delete(copy);
        }

        /// <summary>Points the resource at a copy of the program (.exe: a stand-in beside the tray) under a name of the test's own.</summary>
        private string Companion(string key, string kind, string program)
        {
            // For example, kind Web with tag 3f9a1c gives Web3f9a1c.exe for an .exe program, and
            // Web3f9a1c for /bin/sleep.
            string name = kind + tag + (program.EndsWith(".exe") ? ".exe" : string.Empty);
            // An .exe program is taken from bin and any other program by its full path; overwrite
            // is allowed because one kind can be copied twice in a test, as WEBEXE is in the late
            // sign-in test.
            File.Copy(program.EndsWith(".exe") ? bin + program : program, bin + name, true);
            copies.Add(bin + name);
            // This writes straight into the resource table's private values dictionary, so
            // GetResource(key) now returns the copy's file name.
            Field<Dictionary<string, string>>(ResourceDictionary.Resources, "values")[key] = name;
            return name;
        }

        /// <summary>A long-running program (sleep) under the resource's name of the test's own.</summary>
        private Process Running(string key, string kind)
        {
            // /bin/sleep 600 keeps the tagged name running for ten minutes; with UseShellExecute
            // false the file itself is executed.
            Process process = Process.Start(new ProcessStartInfo(bin + Companion(key, kind, "/bin/sleep"), "600") { UseShellExecute = false });
            started.Add(process);
            // The method returns only once the tray's own IsExeRunning lookup by resource name
            // finds the process.
            Assert.True(Pump(() => Util.IsExeRunning(ResourceDictionary.Resources.GetResource(key), false)));
            return process;
        }

        /// <summary>The runs of the companions of this test, as the stand-ins record them in started.log.</summary>
        private List<string> Runs()
        {
            // started.log is shared by every test, so only lines carrying this test's tag count,
            // and a missing log means no runs.
            return File.Exists(bin + "started.log") ? File.ReadAllLines(bin + "started.log").Where(line => line.Contains(tag)).Select(line => line.Trim()).ToList() : new List<string>();
        }

        private Preferences StartSignedIn(string accountType)
        {
            // The account type steers the checks; per the restart test, only IBWIN gets the web
            // helper started again.
            util.WriteUserServerProfile("ACCTYPE", accountType, account);
            // The account's password file is written Unicode-encoded under its folder in common.
            File.WriteAllText(Util.ConvertToUnixPath(common + account + "\\" + account + ".txt"), Util.EncryptPwd("secret"), System.Text.Encoding.Unicode);
            Start("min");
            // FILEPATHNAME is set to bin, where the tagged copies are.
            Set("FILEPATHNAME", bin);
            // The tray's start loads the resources: the companions are named after it.
            Companion("BackgroundExe", "Eng", "BriveDorBackground.exe");
            Companion("WEBEXE", "Web", "BriveDorWeb.exe");
            Companion("INSTALLSERVICE", "Ins", "BriveDor.exe");
            Companion("STARTSERVICE", "Sta", "BriveDor.exe");
            // SERVICEEXE only gets a tagged name and no copy, so no service by that name runs
            // until a test starts one with Running.
            Field<Dictionary<string, string>>(ResourceDictionary.Resources, "values")["SERVICEEXE"] = "Svc" + tag + ".exe";
            // Opening the menu refreshes its items, and web management must show as checked before
            // the tests go on.
            Call("mnuTray_Opening", null, new System.ComponentModel.CancelEventArgs());
            Assert.True(Get<ToolStripMenuItem>("mnuWebManagement").Checked);
            return tray;
        }

        [Fact]
        public void TheCheckStartsTheEngineTheWebHelperAndTheServiceThatAreNotRunning()
        {
            StartSignedIn("IBWIN");

            Call("CheckandStartServices");

            // The web helper's log line carries the argument 1 after its name, while the other
            // three carry none.
            string[] expected = { "Eng" + tag, "Web" + tag + " 1", "Ins" + tag, "Sta" + tag };
            Assert.True(Pump(() => expected.All(Runs().Contains)), string.Join(" | ", Runs()));
            // After the check, IniParams holds SCHJOBSTARTED as 0.
            Assert.Equal("0", Get<Dictionary<string, string>>("IniParams")["SCHJOBSTARTED"]);
        }

        [Fact]
        public void WebManagementIsTurnedOffWhenTheWebHelperReportsAFailedSignInLate()
        {
            StartSignedIn("IBWIN");
            Set("AppID", "4");
            // The web helper (sleep, given the application id as its seconds) reports the failure after half a second.
            Companion("WEBEXE", "Web", "/bin/sleep");
            ToolStripMenuItem web = Get<ToolStripMenuItem>("mnuWebManagement");
            // The item starts unchecked, so the click turns web management on.
            web.Checked = false;
            // A threading timer writes ErrVal -1 in the OLWA section after 500 ms, while the click
            // is still running; leaving the using disposes it if it has not yet fired.
            using (new System.Threading.Timer(state => util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), "OLWA", "ErrVal", "-1"), null, 500, System.Threading.Timeout.Infinite))
                Answering("btnOK", () => web.PerformClick());
            Assert.False(web.Checked);
            string webManage = string.Empty;
            // WebManage 0 in the server ini shows the turn-off was stored as well as shown.
            util.ReadUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "WebManage", ref webManage);
            Assert.Equal("0", webManage);
        }

        [Fact]
        public void TheWebHelperIsRestartedDailyUnlessAScheduledBackupRuns()
        {
            StartSignedIn("IBSYNC");
            Process web = Running("WEBEXE", "Web");

            // A scheduled backup runs: the restart waits an hour.
            DateTime dayAgo = DateTime.Now.AddDays(-1).AddMinutes(-1);
            // One day and one minute old, so the daily restart is due.
            Set("ProcessRestartTimer", dayAgo);
            Get<Dictionary<string, string>>("IniParams")["SCHJOBSTARTED"] = "1";
            Call("CheckandStartServices");
            // Because a scheduled job is marked as started, the restart time only moves one hour
            // past its old value and the web helper keeps running.
            Assert.Equal(dayAgo.AddHours(1), Get<DateTime>("ProcessRestartTimer"));
            Assert.False(web.HasExited);

            // With the same due time and no scheduled job, the helper is ended and the restart
            // time is reset to now.
            Set("ProcessRestartTimer", dayAgo);
            Get<Dictionary<string, string>>("IniParams")["SCHJOBSTARTED"] = "0";
            Call("CheckandStartServices");
            Assert.True(web.WaitForExit(5000));
            Assert.True((DateTime.Now - Get<DateTime>("ProcessRestartTimer")).TotalMinutes < 1);
            // Only an IBWIN account gets the web helper started again.
            Assert.False(Util.IsExeRunning(ResourceDictionary.Resources.GetResource("WEBEXE"), false));
        }

        [Fact]
        public void ARunningServiceAndEngineAreLeftAlone()
        {
            StartSignedIn("IBWIN");
            Running("SERVICEEXE", "Svc");
            Running("BackgroundExe", "Eng");
            // The file avoidbackupforsupport is created in the data folder before the check.
            File.WriteAllText(Util.ConvertToUnixPath(data + "avoidbackupforsupport"), string.Empty);

            Call("CheckandStartServices");

            // Nor is the web helper started while the support file is there.
            System.Threading.Thread.Sleep(3000);
            // Three seconds on, no tagged program has logged a start: the running service and
            // engine were not started again, and the web helper was held back.
            Assert.Empty(Runs());
        }

        [Fact]
        public void ManageAllJobsListsEveryScheduleAndShowsTheFirst()
        {
            // The account's record has freq 1234567 and bob's has 17; the daily box is expected to
            // be checked exactly when the first row is the account's.
            File.WriteAllLines(Util.ConvertToUnixPath(common + ResourceDictionary.Resources.GetResource("schDataFile")), new[]
            {
                "<status>0</status><cur_rec></cur_rec>",
                "<item recno=\"1\" bksetname=\"SetA\" nxttrftime=\"12-14-2026 21:00:00\" mailnoti=\"0\" email=\"\" uname=\"" + account + "\" freq=\"1234567\" cutoff=\"\"/>",
                "<item recno=\"2\" bksetname=\"SetB\" nxttrftime=\"12-15-2026 08:30:00\" mailnoti=\"2\" email=\"b@example.com\" uname=\"bob\" freq=\"17\" cutoff=\"\"/>",
            });
            Start("min");
            ManageScheduler manager = Get<ManageScheduler>("frm_ManageSch");
            try
            {
                // The loop runs twice because closing must only hide the form and the menu must
                // show it again.
                for (int open = 0; open < 2; open++)
                {
                    Get<ToolStripMenuItem>("mnuManageAllSchJob").PerformClick();
                    Assert.True(Pump(() => manager.Visible));
                    ListView list = manager.ManageSch.Sch_list_lv;
                    // Column 2 holds the user name; sorting bob first compares the rows as a set,
                    // since their order in the list is not asserted.
                    Assert.Equal(new[] { "bob", account }, list.Items.Cast<ListViewItem>().Select(row => row.SubItems[2].Text).OrderBy(name => name != "bob"));
                    Assert.Equal(list.Items[0], list.SelectedItems.Cast<ListViewItem>().Single());
                    Assert.Equal(list.Items[0].SubItems[2].Text == account, Field<CheckBox>(manager.ManageSch, "chkDaily_schctrl").Checked);
                    // Closing hides it, so that the tray opens it again.
                    manager.Close();
                    Assert.False(manager.IsDisposed || manager.Visible);
                }
            }
            finally
            {
                // Closing only hid the form, so it is disposed here.
                manager.Dispose();
            }
        }

        [Fact]
        public void TheQuotaQueryRunsTheEngineAndKeepsTheUsedSpaceCountingFromTheFilesOnceInFiveMinutes()
        {
            // temp is the user's IDTEMP folder, where Quota_Args.txt records the engine's
            // arguments; it is deleted afterwards only if this test created it.
            string storage = Path.Combine(work, "storage"), temp = Util.ConvertToUnixPath(data + Util.CurrentUser(data) + "\\IDTEMP");
            bool tempBefore = Directory.Exists(temp);
            Directory.CreateDirectory(Path.Combine(storage, account, "docs"));
            // The files total 3 MiB plus 1000 bytes, which gives USPACEBYTES 3146728 and UsedSpace
            // 3; the 10 GiB TQUOTA gives TotalSpace 10240.
            File.WriteAllBytes(Path.Combine(storage, account, "docs", "a.bin"), new byte[3 * 1024 * 1024]);
            File.WriteAllBytes(Path.Combine(storage, account, "b.txt"), new byte[1000]);
            util.WriteUserServerProfile("TQUOTA", (10L * 1024 * 1024 * 1024).ToString(), account);
            Environment.SetEnvironmentVariable("BRIVEDOR_STORAGE_ROOT", storage);
            try
            {
                // The quota class is reached by reflection and constructed with the account, the
                // data folder and bin.
                object quota = Activator.CreateInstance(typeof(Preferences).Assembly.GetType("BackupTray.Forms.EVSGetTrayQuota"), account, data, bin);
                // Reads a key from the IBACKUPIDRIVE section of the account's server ini, where
                // the quota results land.
                Func<string, string> server = key => { string value = string.Empty; util.ReadUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), key, ref value); return value; };

                // With false, the engine is run with --sOpType=GetQuota.
                Call(quota, "cont_GetQuota", false);
                Assert.Equal((3 * 1024 * 1024 + 1000).ToString(), server("USPACEBYTES"));
                Assert.Equal("3", server("UsedSpace"));
                Assert.Equal("10240", server("TotalSpace"));
                Assert.Contains("--sOpType=GetQuota", File.ReadAllLines(Path.Combine(temp, "Quota_Args.txt")));

                // From the files: the first time, then not again within five minutes.
                File.WriteAllBytes(Path.Combine(storage, account, "c.bin"), new byte[2 * 1024 * 1024]);
                // With true and no earlier count from the files, the engine runs QuotaFromFile,
                // and the added 2 MiB raises UsedSpace from 3 to 5.
                Call(quota, "cont_GetQuota", true);
                Assert.Contains("--sOpType=QuotaFromFile", File.ReadAllLines(Path.Combine(temp, "Quota_Args.txt")));
                Assert.Equal("5", server("UsedSpace"));
                // The time is kept to the second, and no time passed counts as none kept.
                System.Threading.Thread.Sleep(1100);
                // A second later, true gives GetQuota again, because the last count from the files
                // is within five minutes.
                Call(quota, "cont_GetQuota", true);
                Assert.Contains("--sOpType=GetQuota", File.ReadAllLines(Path.Combine(temp, "Quota_Args.txt")));
            }
            finally
            {
                // The storage-root variable is process-wide, so it is cleared even when an
                // assertion fails.
                Environment.SetEnvironmentVariable("BRIVEDOR_STORAGE_ROOT", null);
                if (!tempBefore && Directory.Exists(temp))
                    Directory.Delete(temp, true);
            }
        }
    }
}
