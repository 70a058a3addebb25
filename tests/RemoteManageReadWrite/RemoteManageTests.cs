/*
 * Calls the helper's non-public static Main by reflection with one packed argument. It then checks
 * backup set contents and types, the schedule file, profile settings, and the messages the local
 * TCPIP connection received. The constructor snapshots the ini and schedule files and writes the
 * path file if it is missing. It also stores the account as the profile's UserName and starts
 * listening. Dispose restores all of this and stops any upgrade server. Run returns the texts of
 * the message boxes that were answered. Messages drains the queue until a full second passes with
 * nothing new.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Localization;
using IDComponent.TCP;
using IDComponent.Utility;
using Tests.UserControls;
using Xunit;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace Tests.RemoteManageReadWrite
{
    /// <summary>
    /// The context-menu helper run as Explorer and the web console run it, with its packed argument
    /// ("1" the application id, the command, a request file), on a fresh account signed in to this
    /// profile, with the service's side of the local connection listening; its message boxes are answered.
    /// </summary>
    public class RemoteManageTests : Ui
    {
        /// <summary>
        /// Looked up once per test class run; Main takes a string[], which is why Run wraps the
        /// argument in a one-element array.
        /// </summary>
        private static readonly MethodInfo main = Type.GetType("RemoteManageReadWrite.RemoteManage, RemoteManageReadWrite")
            .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// profile is the current user name, which Set appends to set names: "Default BackupSet"
        /// becomes "Default BackupSet_" plus the user name.
        /// </summary>
        private readonly string profile = Environment.UserName, local, section;
        private readonly string dir;
        private readonly string iniFile, schFile, pathFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "IBLocalAppPath.txt");
        private readonly string iniBackup, schBackup;
        private readonly bool pathFileMade;
        private readonly Util util;
        private readonly BlockingCollection<TCPMessage> received = new BlockingCollection<TCPMessage>();
        private Process upgradeServer;

        public RemoteManageTests()
        {
            dir = work + "/";
            local = Util.GetLocalPath();
            section = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            iniFile = common + ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            schFile = common + ResourceDictionary.Resources.GetResource("schDataFile");
            // A null snapshot records that the file did not exist, so Restore deletes it instead
            // of rewriting it.
            iniBackup = File.Exists(iniFile) ? File.ReadAllText(iniFile) : null;
            schBackup = File.Exists(schFile) ? File.ReadAllText(schFile) : null;
            // The service names its data folder beside the programs.
            pathFileMade = !File.Exists(pathFile);
            if (pathFileMade)
                File.WriteAllText(pathFile, local, Encoding.Unicode);
            util = new Util(local, string.Empty, profile);
            // Stores the test account as the profile's UserName in the ini.
            util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), section, "UserName", account);
            TCPIP.Instance.Start();
            // Incoming messages are queued in the BlockingCollection, which is safe to add to from
            // the listener's thread and can be waited on by the test.
            TCPIP.Instance.MessageReceived += Received;
        }

        public override void Dispose()
        {
            // Unsubscribed so this instance's queue no longer collects messages once the test is
            // over.
            TCPIP.Instance.MessageReceived -= Received;
            // Only the mobile-only test starts an upgrade server.
            if (upgradeServer != null)
            {
                upgradeServer.Kill();
                upgradeServer.WaitForExit();
            }
            Restore(iniFile, iniBackup);
            Restore(schFile, schBackup);
            if (pathFileMade)
                File.Delete(pathFile);
            base.Dispose();
        }

        private static void Restore(string file, string content)
        {
            if (content == null)
                File.Delete(file);
            else
                File.WriteAllText(file, content);
        }

        /// <summary>
        /// Called on whatever thread TCPIP raises the event from; queueing keeps the handler short.
        /// </summary>
        private void Received(object sender, TCPMessage message) { received.Add(message); }

        private string Set(string name) { return name + "_" + profile; }

        private string Setting(string key)
        {
            string value = string.Empty;
            // value starts empty and is passed by reference; the method returns what the profile
            // holds for the key.
            return util.ReadUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), section, key, ref value);
        }

        private void WriteRequest(string name, params string[] lines)
        {
            // Request files sit in common + account. Their lines are joined with CRLF and written
            // as UTF-16.
            File.WriteAllText(common + account + "/" + name + ".txt", string.Join("\r\n", lines), Encoding.Unicode);
        }

        private List<string> Content(string set)
        {
            List<string> content = new List<string>();
            // Fails the test, naming the set, when the set has no content file.
            Assert.True(util.ReadBackupSetContent(set, account, ref content), set + " has no file");
            return content;
        }

        /// <summary>Runs the helper with the argument, answering its message boxes with the button; returns the messages shown.</summary>
        private List<string> Run(string argument, string button = "btnOK")
        {
            // In "15Request", the first 1 is the application id, the 5 is the command and
            // "Request" names the request file.
            return Answering(button, () => main.Invoke(null, new object[] { new[] { argument } }));
        }

        private List<TCPMessage> Messages()
        {
            List<TCPMessage> messages = new List<TCPMessage>();
            TCPMessage message;
            // Each TryTake waits up to 1000 ms, so the loop ends at the first silent second, and
            // every call takes at least a second.
            while (received.TryTake(out message, 1000))
                messages.Add(message);
            return messages;
        }

        /// <summary>
        /// Returns the first record that loads and belongs to both the account and the set; lines
        /// that fail to load are skipped, and null means no match.
        /// </summary>
        private Scheduledval? Schedule(string set)
        {
            foreach (string line in File.ReadAllLines(schFile))
            {
                Scheduledval record = new Scheduledval();
                if (Util.LoadSchedulerStructure(line, ref record) && record.username == account && record.BackupsetName == set)
                    return record;
            }
            return null;
        }

        private static string Text(string key) { return LocalizationResourceManager.GetLocalizedMessage(key); }

        [Fact]
        public void Command1AppliesTheRemoteSetToTheDefaultSetOnce()
        {
            WriteRequest("Remote", dir + "a.txt", dir + "docs/");

            // Application id 1, command 1, with the request file Remote.
            Run("11Remote");

            Assert.Equal(new[] { dir + "a.txt", dir + "docs/" }, Content(Set("Default BackupSet")));
            Assert.Equal(BackupSetType.Local, util.GetBackupsetType(Set("Default BackupSet"), account));
            // The request file is deleted after it is applied, so running again would change
            // nothing.
            Assert.False(File.Exists(common + account + "/Remote.txt"));
        }

        [Fact]
        public void Command2SavesTheProfilesScheduleForTheDefaultSet()
        {
            foreach (string[] setting in new[] { new[] { "Frequency", "1357" }, new[] { "NTT", "12-24-2030 20:30:00" }, new[] { "MailNoti", "2" }, new[] { "Email", "me@example.com" } })
                util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), section, setting[0], setting[1]);

            // Command 2 takes no request file, so the argument ends after the command digit.
            Run("12");

            Scheduledval saved = Schedule(Set("Default BackupSet")).Value;
            // Frequency, NTT, MailNoti and Email map to the day, next transfer, mail notice and
            // mail-to fields, and ProfileUser is set to the current profile.
            Assert.Equal(new[] { "1357", "12-24-2030 20:30:00", "2", "me@example.com", profile }, new[] { saved.ScheduledForDay, saved.Nexttransfer, saved.mailnoti, saved.Mailto, saved.ProfileUser });
        }

        [Fact]
        public void Command4ReadsTheDefaultSetsScheduleIntoTheProfilesSettings()
        {
            // A status header line, then one item for the account's default set.
            File.WriteAllText(schFile, "<status>0</status><cur_rec></cur_rec>\r\n<item recno=\"3\" bksetname=\"" + Set("Default BackupSet") + "\" nxttrftime=\"12-24-2030 20:30:00\" uname=\"" + account + "\" freq=\"246\" cutoff=\"12-25-2030 6:00:00\"/>\r\n");

            Run("14");

            // The item's freq, nxttrftime and cutoff land in Frequency, NTT and Cutoff.
            Assert.Equal(new[] { "246", "12-24-2030 20:30:00", "12-25-2030 6:00:00" }, new[] { Setting("Frequency"), Setting("NTT"), Setting("Cutoff") });
        }

        [Fact]
        public void Command3CopiesTheDefaultSetToTheRemoteManageSet()
        {
            // Two entries separated by CRLF, which is how set contents are stored.
            util.WriteBackupSetContent(Set("Default BackupSet"), account, dir + "a.txt\r\n" + dir + "b.txt");

            Run("13");

            // The copy goes to the RemoteMgmtBksetName set as that name stands, with no profile
            // suffix.
            Assert.Equal(new[] { dir + "a.txt", dir + "b.txt" }, Content(ResourceDictionary.Resources.GetResource("RemoteMgmtBksetName")));
        }

        [Fact]
        public void Command5MergesExplorersPathsIntoTheSetAndTellsTheService()
        {
            Directory.CreateDirectory(dir + "docs");
            // docs/a.txt and docs/b.txt lie inside docs, while docs2/c.txt is a sibling whose name
            // merely begins with "docs".
            util.WriteBackupSetContent(Set("Default BackupSet"), account, dir + "docs/a.txt\r\n" + dir + "docs/b.txt\r\n" + dir + "docs2/c.txt\r\n" + dir + "keep.txt");
            // The request's first line names the target set without the profile suffix.
            WriteRequest("Request", "Default BackupSet", dir + "docs", dir + "new.txt", dir + "keep.txt");

            Run("15Request");

            // The folder replaces what it holds, and not a sibling whose name begins with its own;
            // a path already there is not added again.
            Assert.Equal(new[] { dir + "docs2/c.txt", dir + "keep.txt", dir + "docs", dir + "new.txt" }, Content(Set("Default BackupSet")));
            Assert.False(File.Exists(common + account + "/Request.txt"));
            // Waits at least a second for the service-side messages the helper sent.
            List<TCPMessage> messages = Messages();
            Assert.Contains(messages, m => m is TCPCommand && ((TCPCommand)m).Command == Commands.CHANGEBKPSETNAME && m.Contents == Set("Default BackupSet"));
            Assert.Contains(messages, m => m is BackupSetChangedFromContextMenu && m.UserName == account && ((BackupSetChangedFromContextMenu)m).BackupSetName == Set("Default BackupSet"));
            Assert.Contains(messages, m => m is BackupSetContentChanged && ((BackupSetContentChanged)m).BackupSetName == Set("Default BackupSet"));
        }

        [Fact]
        public void Command5PutsANetworkPathInTheMappedDriveSetAndALockStopsIt()
        {
            // With this adminall file present, the helper shows only the locked-setting message
            // and leaves the request file in place.
            File.WriteAllText(common + account + "/adminall", "0000000100000000000000000000000000000000");
            WriteRequest("Request", "Default BackupSet", @"\\server\share\plans\");
            Assert.Equal(new[] { Text("ERROR_ADMIN_LOCKED_SETTING") }, Run("15Request").Distinct());
            Assert.True(File.Exists(common + account + "/Request.txt"));

            File.Delete(common + account + "/adminall");
            // Once the lock file is gone, the same request goes through.
            Run("15Request");

            // A UNC path goes to the mapped-drive set, not to the named default set.
            string mapped = ResourceDictionary.Resources.GetResource("MappedDriveBackupsetName") + "_" + profile;
            Assert.Equal(new[] { @"\\server\share\plans\" }, Content(mapped));
            Assert.Equal(BackupSetType.DRIVEPATH, util.GetBackupsetType(mapped, account));
            List<TCPMessage> messages = Messages();
            Assert.Contains(messages, m => m is BackupSetChangedFromContextMenu && ((BackupSetChangedFromContextMenu)m).BackupSetName == mapped);
            Assert.DoesNotContain(messages, m => m is BackupSetContentChanged);
        }

        [Fact]
        public void Command5AsksWhileADedupBackupRunsAndRestartsItWithTheChanges()
        {
            // Marks the account's server as dedup.
            util.WriteUserServerProfile("IsDedupServer", "1", account);
            // The header's status 1 and cur_rec 7 point at record 7, which is the account's
            // default set.
            File.WriteAllText(schFile, "<status>1</status><cur_rec>7</cur_rec>\r\n<item recno=\"7\" bksetname=\"" + Set("Default BackupSet") + "\" uname=\"" + account + "\"/>\r\n");
            WriteRequest("Request", "Default BackupSet", dir + "new.txt");

            // Answering Yes to the restart question applies the change and stops the running job.
            Assert.Contains(Text("MSG_SCAN_IN_PROGRESS_RESTART_OR_CANCEL"), Run("15Request", "btnYes"));

            Assert.Equal(new[] { dir + "new.txt" }, Content(Set("Default BackupSet")));
            List<TCPMessage> messages = Messages();
            Assert.Contains(messages, m => m is ApplicationCommand && ((ApplicationCommand)m).Command == ApplicationCommands.BkpReStorePath);
            Assert.Contains(messages, m => m is BkpRestStopCommand && ((BkpRestStopCommand)m).sToEndProcess == "1" && m.UserName == account);
            // Both abort-reason settings are set to 99.
            Assert.Equal(new[] { "99", "99" }, new[] { Setting("ABORT_REASON_sch"), Setting("ABORT_REASON_backup") });
        }

        [Fact]
        public void Command6ReportsABackupNowInProgressElseRunsTheSelectionNow()
        {
            string backupNow = Set(ResourceDictionary.Resources.GetResource("BackupNowSetName"));
            WriteRequest("Now", "Backup Now", "abort");
            // held tells the test that the holder owns the mutex; done tells the holder to release
            // it.
            using (ManualResetEvent held = new ManualResetEvent(false), done = new ManualResetEvent(false))
            {
                Thread holder = new Thread(() =>
                {
                    // A Mutex must be released by the thread that acquired it, so a separate
                    // thread holds it while the helper runs on this one.
                    using (Mutex running = new Mutex(false, "Global\\ContextMenu_BackupNow1"))
                    {
                        running.WaitOne();
                        held.Set();
                        done.WaitOne();
                        running.ReleaseMutex();
                    }
                });
                holder.Start();
                held.WaitOne();
                try
                {
                    // While the mutex is held, the helper shows only the abort message.
                    Assert.Equal(new[] { Text("MSG_ABORT_BACKUP_NOW") }, Run("16Now").Distinct());
                }
                finally
                {
                    done.Set();
                    holder.Join();
                }
            }
            // No Backup Now set was created during the first run.
            Assert.Null(util.GetBackupsetType(backupNow, account));

            // The mutex has been released, so this request can run.
            WriteRequest("Now", "Backup Now", dir + "now.txt");
            Assert.Equal(new[] { Text("MSG_BKPNOW_STATUS1") }, Run("16Now", "btnYes").Distinct());

            Assert.Equal(BackupSetType.BackupNowMenu, util.GetBackupsetType(backupNow, account));
            Assert.Equal(new[] { dir + "now.txt" }, Content(backupNow));
            // The Backup Now set is scheduled as Immediate.
            Assert.Equal("Immediate", Schedule(backupNow).Value.ScheduledForDay);
        }

        [Theory]
        [InlineData("17", "MSG_BKPNOW_CANT_START")]
        [InlineData("18", "MSG_BKPNOW_NO_BKPSET")]
        [InlineData("19", "MSG_BKPNOW_CANT_START_LOGIN")]
        public void Commands7To9ShowWhyBackupNowCantStart(string argument, string key)
        {
            // Arguments 17 to 19 carry commands 7 to 9 and no request file; each shows only its
            // own message.
            Assert.Equal(new[] { Text(key) }, Run(argument).Distinct());
        }

        [Fact]
        public void AMobileOnlyAccountIsOfferedTheUpgradePageWhichStaysUnpaid()
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/");
            string serverFolder = dir + "upgrades/", browserLog = dir + "browser.log";
            Directory.CreateDirectory(serverFolder);
            File.WriteAllText(serverFolder + "accounts", account + ":Secret pw\n");
            // The upgrade server checks logins against the accounts file. Reading its first stdout
            // line waits until it has started.
            upgradeServer = Process.Start(new ProcessStartInfo("python3", root + "UpgradeServer/upgrade_server.py --port 443 --dir " + serverFolder) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            upgradeServer.StandardOutput.ReadLine();
            // Imports the web server's cert.pem into the user's certificate store through
            // cert-sync.
            Process.Start(new ProcessStartInfo("cert-sync", "--user " + Path.GetTempPath() + "BriveDorWebServer/cert.pem") { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Putting the Browser stub folder first on PATH makes opening a page run the stub,
            // which logs to BRIVEDOR_BROWSER_LOG.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(root + "Browser") + ":" + path);
            Environment.SetEnvironmentVariable("BRIVEDOR_BROWSER_LOG", browserLog);
            util.WriteUserServerProfile("MOBILEONLY", "1", account);
            // The stored password matches the accounts file, so the first run signs in and opens
            // the account's page.
            File.WriteAllText(common + account + "/" + account + ".txt", Util.EncryptPwd("Secret pw"), Encoding.Unicode);
            WriteRequest("Request", "Default BackupSet", dir + "new.txt");
            try
            {
                Assert.Equal(new[] { Text("MSG_ACCT_MOBILE_ONLY") }, Run("15Request", "btnYes").Distinct());
                Assert.True(WaitFor(() => File.Exists(browserLog) && File.ReadAllText(browserLog).Contains("</p>")), "no page opened");

                // After this change the stored password no longer matches, so the second run has
                // to open the sign-up page.
                File.WriteAllText(serverFolder + "accounts", account + ":another\n");
                Run("15Request", "btnYes");
                Assert.True(WaitFor(() => File.ReadAllText(browserLog).Contains("sign-up")), "the sign-up page was not opened");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("BRIVEDOR_BROWSER_LOG", null);
            }
            string log = File.ReadAllText(browserLog);
            Assert.Contains("opened: " + ResourceDictionary.Resources.GetResource("SuccessLink"), log);
            Assert.Contains("Account " + account + ": mobile-only plan, unpaid.", log);
            Assert.Contains("opened: " + ResourceDictionary.Resources.GetResource("UpgradeLink"), log);
            // The account's request is left alone: a mobile-only account adds nothing.
            Assert.True(File.Exists(common + account + "/Request.txt"));
        }

        [Fact]
        public void AnArgumentWithoutACommandDigitChangesNothing()
        {
            WriteRequest("Request", "Default BackupSet", dir + "new.txt");

            // "x" is not a command digit, so no message box appears and neither the request file
            // nor any set changes.
            Assert.Empty(Run("1xRequest"));

            Assert.True(File.Exists(common + account + "/Request.txt"));
            Assert.Null(util.GetBackupsetType(Set("Default BackupSet"), account));
            Assert.False(File.Exists(common + account + "/" + Set("Default BackupSet") + ".txt"));
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Tries up to 100 times at 100 ms, about ten seconds; the final call means the result
            // reflects the latest state.
            for (int i = 0; i < 100 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }
    }
}
