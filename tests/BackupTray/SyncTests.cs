/*
 * Checks the tray's sync handling: starting, pausing and stopping the sync engine, turning the
 * engine's status messages into tooltip and balloon text, and the password check that relinks a
 * computer unlinked from the web. The constructor writes a sync folder containing docs/report.txt,
 * marks the account as having sync, and stores the user id, keys and base folder in the account's
 * sync config. It also points the sync cloud variable and XDG_CONFIG_HOME at the work directory,
 * and Dispose puts both back. Most tests call StartLinked and then feed messages through Parse.
 * Each message is a numeric code followed by fields separated by "||".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BackupTray;
using Client.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using Sync;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>The tray's sync: the engine it starts (stubs/IdSync), its pipe messages, the status codes, the menu and the password check.</summary>
    public class SyncTests : TrayTest
    {
        /// <summary>
        /// configHome keeps the value of XDG_CONFIG_HOME from before the constructor changes it, so
        /// Dispose can restore it.
        /// </summary>
        private readonly string folder, config, configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public SyncTests()
        {
            folder = Path.Combine(work, "sync");
            // This is the path of the account's sync configuration file, which
            // UserSettingsReaderWriter reads and writes throughout.
            config = PathEngine.GetSyncConfigFullFilePath(account);
            Directory.CreateDirectory(Path.Combine(folder, "docs"));
            File.WriteAllText(Path.Combine(folder, "docs", "report.txt"), "report");
            // Sync settings go to the Sync section of the account's server ini, through SetSync.
            SetSync("HasSyncAccount", "1");
            foreach (var value in new[] { Tuple.Create(ConfigurationKey.UserId, account), Tuple.Create(ConfigurationKey.AccessKey, "key"),
                Tuple.Create(ConfigurationKey.EncryptionKey, "key"), Tuple.Create(ConfigurationKey.BaseFolder, folder) })
                UserSettingsReaderWriter.SetConfigurationValue(config, value.Item1, value.Item2);
            Environment.SetEnvironmentVariable("BRIVEDOR_SYNC_CLOUD", Path.Combine(work, "cloud"));
            // With XDG_CONFIG_HOME at work, the gtk-3.0/bookmarks file that the relink test reads
            // lands under work.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", work);
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("BRIVEDOR_SYNC_CLOUD", null);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            base.Dispose();
        }

        private void SetSync(string key, string value)
        {
            util.WriteUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), "Sync", key, value);
        }

        private string GetSync(string key)
        {
            string value = string.Empty;
            // The value returned by ReadUserProfile is used; the ref argument only starts out
            // empty.
            return util.ReadUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), "Sync", key, ref value);
        }

        /// <summary>Starts the tray and waits until, linked to the service, it has read its sync settings (and reset the sync status).</summary>
        private void StartLinked()
        {
            Start("min");
            // IniParams gains SyncEnabled once the sync settings are read; the extra 300 ms lets
            // the status reset follow.
            Assert.True(Pump(() => Get<Dictionary<string, string>>("IniParams").ContainsKey("SyncEnabled")));
            System.Threading.Thread.Sleep(300);
        }

        private ToolStripMenuItem Menu(string name)
        {
            // The item texts are set when the menu opens, so the opening handler runs before each
            // lookup.
            Call("mnuTray_Opening", null, new CancelEventArgs());
            return Get<ToolStripMenuItem>(name);
        }

        /// <summary>Hands the tray a status message of the engine; returns the tooltip then.</summary>
        private string Parse(string message)
        {
            Call("ParseSyncMessage", message);
            return Tooltip;
        }

        private string Tooltip => Get<NotifyIcon>("notifyIconTray").Text;
        private string Balloon => Get<NotifyIcon>("notifyIconTray").BalloonTipText;

        [Fact]
        public void TheTrayStartsTheEngineShowsItsStatusPausesItAndStopsIt()
        {
            SetSync("SyncEnabled", "1");
            StartLinked();
            // FILEPATHNAME is set to the tray assembly's folder with a trailing separator.
            Set("FILEPATHNAME", Path.GetDirectoryName(typeof(Preferences).Assembly.Location) + Path.DirectorySeparatorChar);
            // Sync is on and no engine of the tray's runs yet: the loop starts one for the account.
            Assert.True(Get<bool>("bSyncEnabled"));
            // This is one pass of the start/stop step; the engine's process id is then read back
            // from SyncProcID.
            Call("StartOrStopSync");
            Process engine = Process.GetProcessById(int.Parse(GetSync("SyncProcID")));
            try
            {
                Assert.True(Pump(() => Tooltip == "Sync status : Your files are up to date"));
                // The engine copied report.txt to cloud/<account>/docs and recorded a QuotaUsed of
                // 6, the six bytes of "report".
                Assert.Equal("report", File.ReadAllText(Path.Combine(work, "cloud", account, "docs", "report.txt")));
                Assert.Equal("6", UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.QuotaUsed));

                ToolStripMenuItem pause = Menu("mnuSyncPause");
                Assert.Equal("Pause sync", pause.Text);
                // Pausing writes IsPaused True to the config and turns the item into "Resume
                // sync".
                pause.PerformClick();
                Assert.True(Pump(() => Tooltip == "Sync status : Paused"));
                Assert.Equal("True", UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.IsPaused));
                Assert.Equal("Resume sync", Menu("mnuSyncPause").Text);

                ToolStripMenuItem stop = Menu("mnuSyncUnlinkLogout");
                Assert.Equal("Stop Sync", stop.Text);
                // Stop Sync asks for confirmation, which is answered Yes; the engine exits,
                // SyncEnabled becomes 0, and the item then offers to open the sync folder.
                Answering("btnYes", () => stop.PerformClick());
                Assert.True(Pump(() => engine.HasExited));
                Assert.Equal("0", GetSync("SyncEnabled"));
                Assert.Equal("&Open My Sync folder", Menu("mnuSyncUnlinkLogout").Text);
            }
            finally
            {
                // The engine is killed here only if the test failed before it stopped.
                if (!engine.HasExited)
                    engine.Kill();
            }
        }

        /// <summary>Runs an action that opens the password check, typing each password in turn; returns the errors it showed.</summary>
        private List<string> Verifying(string[] passwords, Action action)
        {
            // Example: with passwords {"wrong"}, the first tick records an empty error and submits
            // "wrong", the next records "The password is not correct." and cancels.
            var errors = new List<string>();
            int next = 0;
            // This is a Windows Forms timer, so it ticks only while a message loop runs, such as
            // the one of the modal dialog the action opens.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the forms first, because clicking OK or Cancel can close a dialog
                // during the loop.
                foreach (SyncVerify dialog in Application.OpenForms.OfType<SyncVerify>().Where(d => d.Visible).ToList())
                {
                    errors.Add(dialog.Controls["lblError"].Text);
                    if (next == passwords.Length)
                        ((Button)dialog.Controls["btnCancel"]).PerformClick();
                    else
                    {
                        dialog.Controls["txtPassword"].Text = passwords[next++];
                        ((Button)dialog.Controls["btnOK"]).PerformClick();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return errors;
        }

        [Fact]
        public void AComputerUnlinkedFromTheWebLinksAgainOnlyAfterItsPasswordIsChecked()
        {
            SetSync("SyncEnabled", "1");
            // The password file holds "secret", which the second attempt supplies.
            util.WriteFile(common + account + "\\", account + ".txt", Util.EncryptPwd("secret"), System.Text.Encoding.Unicode);
            // The folder is named by the marker, which enabling resolves to the base folder.
            UserSettingsReaderWriter.SetConfigurationValue(config, ConfigurationKey.LocalSyncFolder, ConfigurationKey.OldSyncFolder.ToString());
            StartLinked();

            // Code 9000 with the account sets WebUnlink to 1, turns SyncEnabled to 0 and shows the
            // unlinked balloon.
            Parse("9000||" + account);
            Assert.Equal("1", GetSync("WebUnlink"));
            Assert.Equal("0", GetSync("SyncEnabled"));
            Assert.Equal("This computer is no longer linked to your account. Sync has stopped.", Balloon);

            ToolStripMenuItem open = Menu("mnuSyncUnlinkLogout");
            // One wrong password followed by Cancel leaves both flags as they were.
            Assert.Equal(new[] { "", "The password is not correct." }, Verifying(new[] { "wrong" }, () => open.PerformClick()));
            Assert.Equal("1", GetSync("WebUnlink"));
            Assert.Equal("0", GetSync("SyncEnabled"));

            // Linked again, it opens the sync folder with the library's opener (the browser's stand-in here).
            List<string> errors = null;
            // After "wrong" then "secret", the dialog closes on the second OK, so only two errors
            // are recorded and the folder is opened with a trailing slash.
            Assert.True(Opens(folder + "/", () => errors = Verifying(new[] { "wrong", "secret" }, () => open.PerformClick())));
            Assert.Equal(new[] { "", "The password is not correct." }, errors);
            Assert.Equal("0", GetSync("WebUnlink"));
            Assert.Equal("1", GetSync("SyncEnabled"));
            // LocalSyncFolder held the OldSyncFolder marker before the start; it now holds the
            // base folder, and a bookmark with the folder's file URI is added.
            Assert.Equal(folder, UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.LocalSyncFolder));
            Assert.Contains(new Uri(folder).AbsoluteUri + " BriveDor Sync", File.ReadAllLines(Path.Combine(work, "gtk-3.0", "bookmarks")));
        }

        [Fact]
        public void ProgressShowsInTheTooltipAndSingleFilesInABalloon()
        {
            StartLinked();

            // Code 1002 is an upload carrying file, size, time left and a unit letter (M for
            // minutes, h for hours); 3 and M give "3 minutes left", and progress starts the icon
            // animation.
            Assert.Equal("Sync status : Syncing up a.txt (12 MB, 3 minutes left)", Parse("1002||a.txt||12 MB||3||M"));
            Assert.True(Get<Timer>("iconAnimator").Enabled);
            Assert.Equal("Sync status : Syncing down b.txt (1 KB, 1 hour left)", Parse("1013||b.txt||1 KB||1||h"));

            // Code 1010 gives a single-file balloon and keeps its path in strFileName, while the
            // tooltip keeps the last progress.
            Parse("1010||notes.txt||docs||docs/notes.txt");
            Assert.Equal("notes.txt was added to docs.", Balloon);
            Assert.Equal("docs/notes.txt", Get<string>("strFileName"));
            Assert.Equal("Sync status : Syncing down b.txt (1 KB, 1 hour left)", Tooltip);
            // Code 1011 with a count gives the many-files balloon.
            Parse("1011||4");
            Assert.Equal("4 files were added to your sync folder.", Balloon);

            // Code 1014 means done: the tooltip shows up to date and the animation stops.
            Assert.Equal("Sync status : Your files are up to date", Parse("1014"));
            Assert.False(Get<Timer>("iconAnimator").Enabled);
        }

        [Fact]
        public void OverTheQuotaProgressAndDoneAreIgnoredUntilTheQuotaIsBack()
        {
            StartLinked();
            Assert.Equal("Sync status : Syncing up a.txt (1 KB)", Parse("1002||a.txt||1 KB"));

            // Code 5001 means storage full; it stops the animation, and while it lasts both 1002
            // and 1014 leave the tooltip unchanged.
            Parse("5001");
            Assert.False(Get<Timer>("iconAnimator").Enabled);
            Assert.Equal("Your sync storage is full", Get<string>("syncToolTipMessage"));
            Parse("1002||b.txt||1 KB");
            Assert.Equal("Sync status : Syncing up a.txt (1 KB)", Parse("1014"));
            Assert.False(Get<Timer>("iconAnimator").Enabled);

            // Code 5003 lifts the full state, showing up to date, after which progress shows
            // again.
            Assert.Equal("Sync status : Your files are up to date", Parse("5003"));
            Assert.Equal("Sync status : Syncing up b.txt (1 KB)", Parse("1002||b.txt||1 KB"));
        }

        [Fact]
        public void APausedStatusHoldsUntilResumedWhichReplaysTheLastCode()
        {
            StartLinked();
            Parse("1014");
            // Code 1063 pauses, and the later 1002 and 1000 leave the tooltip at Paused.
            Assert.Equal("Sync status : Paused", Parse("1063||Paused"));
            Parse("1002||a.txt||1 KB");
            Assert.Equal("Sync status : Paused", Parse("1000"));

            // Code 1061 resumes and replays the last code received, 1000, although it was held
            // back, which gives Initializing.
            Assert.Equal("Sync status : Initializing...", Parse("1061"));
        }

        [Fact]
        public void CodesThatEndSyncTurnItOffAndSayWhyUnlessSyncNoticesAreOff()
        {
            SetSync("SyncEnabled", "1");
            StartLinked();

            // Code 7000 sets SyncPasswordReset, turns sync off and shows the password-changed
            // balloon under the app's title.
            Parse("7000||changed");
            Assert.Equal("1", GetSync("SyncPasswordReset"));
            Assert.Equal("0", GetSync("SyncEnabled"));
            Assert.Equal("BriveDor", Get<NotifyIcon>("notifyIconTray").BalloonTipTitle);
            Assert.Equal("Your account's password was changed. Sync has stopped.", Balloon);
            // The code alone gives its notice too.
            Parse("9000");
            Assert.Equal("This computer is no longer linked to your account. Sync has stopped.", Balloon);
            // WebUnlink is reset to 0 so the later 9000 can be seen setting it again.
            SetSync("WebUnlink", "0");

            SetSync("SyncEnabled", "1");
            // Code 7008 with the folder path reports a missing folder, turns sync off and titles
            // the balloon "Sync".
            Parse("7008||" + folder);
            Assert.Equal("0", GetSync("SyncEnabled"));
            Assert.Equal("Sync", Get<NotifyIcon>("notifyIconTray").BalloonTipTitle);
            Assert.Equal("The sync folder can't be found. Sync has stopped.", Balloon);

            // With ShowSyncNotify at 0, code 9000 still sets WebUnlink but the balloon keeps its
            // previous text.
            SetSync("ShowSyncNotify", "0");
            Parse("9000||" + account);
            Assert.Equal("1", GetSync("WebUnlink"));
            Assert.Equal("The sync folder can't be found. Sync has stopped.", Balloon);
        }

        [Fact]
        public void AServerErrorOfAnUnlinkedDeviceMarksTheConfigurationUnlinked()
        {
            StartLinked();
            // Code 3000 carries a JSON server error; id 1500 leaves Linked unset, while id 1201
            // writes Linked False.
            Parse("3000||{\"id\":1500,\"desc\":\"busy\"}");
            Assert.Equal(string.Empty, UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.Linked));
            Parse("3000||{\"id\":1201,\"desc\":\"device removed\"}");
            Assert.Equal("False", UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.Linked));
        }
    }
}
