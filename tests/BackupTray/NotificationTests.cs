/*
 * Drives the tray's notification pop-up through the service link and through its private methods,
 * then checks the text of its labels and which panels are visible. Settings go either to the
 * tray's own settings or to the account's server profile, before the tray starts or between calls.
 * StartLinked starts the tray, waits for its client-info message and installs a fresh
 * DesktopNotify as the form the tray shows. Each test then triggers a notification with a TCP
 * command or a direct call, pumps until the pop-up appears and reads its parts by name.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BackupTray;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>The tray's pop-ups: the one after a run (job marker file), the missed or failed backup alert, and the status.</summary>
    public class NotificationTests : TrayTest
    {
        /// <summary>
        /// Path of the job marker file for the current profile, built from common and the profile
        /// name with special characters stripped; the finished-job test expects it to be gone once
        /// the pop-up has shown.
        /// </summary>
        private string Marker
        {
            get { return common + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt"; }
        }

        /// <summary>
        /// Searches the pop-up's whole control tree, nested panels included, and takes the first
        /// match; a name with no match makes Find return an empty array, so indexing it throws
        /// IndexOutOfRangeException instead of returning null.
        /// </summary>
        private static Control Part(Form popup, string name)
        {
            return popup.Controls.Find(name, true)[0];
        }

        private void SetServerSetting(string key, string value)
        {
            // Writes to the account's server profile, where the alert and pop-up logic reads
            // values such as PLAN, QUOTALIMIT and Notify_Err.
            util.WriteUserServerProfile(key, value, account);
        }

        private string ServerSetting(string key)
        {
            string value = string.Empty;
            // Reads back from the same server ini under common plus the account folder, so tests
            // can see values the tray stamps there, such as Popup_Time.
            util.ReadUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), key, ref value);
            return value;
        }

        private static string Stamp(DateTime time)
        {
            // Fourteen digits in the invariant culture, which is how the server profile holds
            // times; the first ten digits cover the date and the hour, which the interval test
            // compares.
            return time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The tray linked to the service, its start-up checks done, with its window (to which the
        /// service's threads hand the pop-ups) and the pop-up its notify loop makes.
        /// </summary>
        private DesktopNotify StartLinked()
        {
            Start("min");
            // Waiting for the client-info command means the service link is up before the test
            // sends anything over it.
            Sent<TCPCommand>(c => c.Command == Commands.ClientInfo);
            // Reading Handle forces the window handle to exist, and the service's threads need
            // that handle to pass the pop-ups to the form.
            Assert.NotEqual(IntPtr.Zero, tray.Handle);
            DesktopNotify popup = new DesktopNotify();
            // Replaces the tray's pop-up field, so the test holds the exact instance the tray will
            // show.
            Set("frmNotifyBackupStatus", popup);
            return popup;
        }

        [Fact]
        public void WhenTheServiceMovesAFinishedJobToTheTrayItsCountersAndTheNextScheduleShowByTheTaskbar()
        {
            // These four counts are stored in the tray's settings, and the finished-job pop-up
            // reads them from there.
            SetSetting("CONSIDERCNT", "120");
            SetSetting("SYNCCNT", "100");
            SetSetting("ERRORCNT", "2");
            SetSetting("BACKEDUPCNT", "18");
            DesktopNotify popup = StartLinked();
            // The marker file stands for a finished run, and its content gives the job kind,
            // Backup.
            File.WriteAllText(Util.ConvertToUnixPath(Marker), "Backup");

            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_MOVEDESKTOPTRAY, string.Empty));

            Assert.True(Pump(() => popup.Visible));
            // The expected values follow the label order: 120 considered, 100 synced, 18 backed
            // up, 2 failed.
            Assert.Equal(new[] { "120", "100", "18", "2" }, new[] { "lblConsideredCount", "lblSyncedCount", "lblBackedUpCount", "lblFailedCount" }.Select(name => Part(popup, name).Text));
            Assert.Equal("Files already present in your account", Part(popup, "lblSyncedCaption").Text);
            Assert.Equal("You have no scheduled jobs.", Part(popup, "lblNextTransfer").Text);
            Assert.Equal(account, Part(popup, "lblUserName").Text);
            // With no error code the message line stays hidden and only the counters show.
            Assert.False(Part(popup, "lblMessage").Visible);
            Assert.False(File.Exists(Util.ConvertToUnixPath(Marker)));
            // The pop-up sits five pixels inside the right and bottom edges of the primary
            // screen's working area.
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Assert.Equal(area.Right - 5, popup.Right);
            Assert.Equal(area.Bottom - 5, popup.Bottom);
        }

        [Fact]
        public void TheRunsErrorCodeIsShownInItsWordsForTheKindOfSetOnceAndACancelledAccountIsOfferedNoUpgrade()
        {
            // An Unpaid plan shows the upgrade link, except for a cancelled account.
            SetServerSetting("PLAN", "Unpaid");
            DesktopNotify popup = StartLinked();
            // show stores the error code and shows the pop-up for a Backup run with the given
            // considered count and all other counts at zero. It then checks that ErrMsg was reset
            // to empty, so each code is used once, and returns the message text.
            Func<long, string, string> show = (considered, code) =>
            {
                SetSetting("ErrMsg", code);
                Call("ShowBackupNotificationScreen", popup, account, considered, 0L, 0L, 0L, "", "Backup", false);
                Assert.Equal(string.Empty, Setting("ErrMsg"));
                return Part(popup, "lblMessage").Text;
            };

            // A set name that ends in [local] selects the local wording. The code matches without
            // regard to case, as the lower-case call further down shows.
            SetSetting("LastSchBkpset", "Photos[local]");
            Assert.Equal("Unable to perform the local backup: the backup set has no files or folders.", show(0, "NOBACUPSETDATA"));
            SetSetting("LastSchBkpset", "Photos");
            Assert.Equal("Unable to perform the backup: the backup set has no files or folders.", show(0, "nobacupsetdata"));
            Assert.True(Part(popup, "lnkUpgrade").Visible);
            // With zero files considered, the counters panel is hidden.
            Assert.False(Part(popup, "pnlCounters").Visible);

            Assert.Equal("The scheduled backup did not run: your account has been cancelled.", show(0, "LOGINFAILED_CANCEL"));
            Assert.False(Part(popup, "lnkUpgrade").Visible);

            SetSetting("PortableDrive", "E");
            // The drive letter comes from PortableDrive and is printed as E:\.
            Assert.Equal("Unable to continue the scheduled backup: the drive E:\\ is not connected.", show(0, "DRIVENOTCONNECTED"));
            // A run that counted files: its counters stand beside the message.
            Assert.StartsWith("Note: Files / folders may not", show(7, "DRIVE_NOT_CONNECTED"));
            Assert.True(Part(popup, "pnlCounters").Visible);
            Assert.Equal("7", Part(popup, "lblConsideredCount").Text);

            // An unknown code: the quota message for a cloud set over its quota, else the summary.
            SetServerSetting("QUOTALIMIT", "1");
            // With QUOTALIMIT at 1 in the server profile, an unknown code gets the quota message;
            // at 0 the same code leaves the message line hidden.
            Assert.Equal("The backup was stopped: your account has exceeded its storage quota.", show(7, "SOMETHINGELSE"));
            SetServerSetting("QUOTALIMIT", "0");
            show(7, "SOMETHINGELSE");
            Assert.False(Part(popup, "lblMessage").Visible);
        }

        [Fact]
        public void WhenTheServiceAsksAListedUserWhoseBackupsFailedIsAlertedWithTheDaysSinceTheLastSuccessThenNotAgainWithinTheInterval()
        {
            // Alerts are on, the interval is two days and the missed-backup wording is chosen. The
            // last success is five days and three hours ago, and the message reports this as 6
            // days.
            SetServerSetting("Notify_Err", "1");
            SetServerSetting("NoofDays", "2");
            SetServerSetting("Notifymsg", "MISSEDBACKUP");
            SetServerSetting("LastSuccBkp_Noti", Stamp(DateTime.Now.AddDays(-5).AddHours(-3)));
            SetServerSetting("DateFailed", Stamp(DateTime.Now.AddDays(-4)));
            DesktopNotify popup = StartLinked();
            // NotifyUsers is a list separated by <<, and the account must be on it to be alerted.
            SetSetting("NotifyUsers", "someone<<" + account);

            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_SHOWBKUP, string.Empty));

            // The job pop-up that follows is skipped, so that it doesn't cover the alert.
            Assert.True(Pump(() => popup.Visible && !Get<bool>("bShowDesktopNotification")));
            Assert.Equal("You have no scheduled jobs: no backup has run in the past 6 days.", Part(popup, "lblMessage").Text);
            Assert.Equal(account, Part(popup, "lblUserName").Text);
            popup.Hide();

            // Stamped: within the two days the user is not alerted again, and leaves the list.
            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_SHOWBKUP, string.Empty));
            // The second request only takes the account off the list; the separator stays, which
            // leaves <<someone.
            Assert.True(Pump(() => Setting("NotifyUsers") == "<<someone"));
            Assert.False(popup.Visible);
        }

        [Fact]
        public void TheAlertCountsWholeDaysAPartDayUpAndHonoursTheBlockTheIntervalAndACancelledAccount()
        {
            SetServerSetting("Notify_Err", "1");
            SetServerSetting("Notifymsg", "MISSEDBACKUP");
            SetServerSetting("DateFailed", Stamp(DateTime.Now.AddDays(-3)));
            DesktopNotify popup = StartLinked();
            Func<DateTime, string> alert = lastSuccess =>
            {
                // alert clears Popup_Time so the interval never blocks, stamps the given last
                // success and returns the alert text, which is empty when no alert is due.
                SetServerSetting("Popup_Time", string.Empty);
                SetServerSetting("LastSuccBkp_Noti", Stamp(lastSuccess));
                return (string)Call("CheckforBackupError", account);
            };

            // Forty minutes past three days still reads 3 days, while five hours past reads 4.
            Assert.Equal("You have no scheduled jobs: no backup has run in the past 3 days.", alert(DateTime.Now.AddDays(-3).AddMinutes(-40)));
            Assert.Equal("You have no scheduled jobs: no backup has run in the past 4 days.", alert(DateTime.Now.AddDays(-3).AddHours(-5)));
            // A success twenty hours ago gives no alert and leaves Popup_Time unstamped.
            Assert.Equal(string.Empty, alert(DateTime.Now.AddHours(-20)));
            Assert.Equal(string.Empty, ServerSetting("Popup_Time"));

            // The interval of NoofDays counts from the last alert, which is stamped.
            SetServerSetting("NoofDays", "1");
            SetServerSetting("LastSuccBkp_Noti", Stamp(DateTime.Now.AddDays(-3)));
            SetServerSetting("Popup_Time", Stamp(DateTime.Now.AddHours(-23)));
            Assert.Equal(string.Empty, (string)Call("CheckforBackupError", account));
            SetServerSetting("Popup_Time", Stamp(DateTime.Now.AddHours(-25)));
            Assert.NotEqual(string.Empty, (string)Call("CheckforBackupError", account));
            // The comparison covers only the date and hour, so minutes passing during the test
            // can't fail it.
            Assert.Equal(Stamp(DateTime.Now).Substring(0, 10), ServerSetting("Popup_Time").Substring(0, 10));

            // Blocked by the admin: no alert, the user stays listed. A cancelled account: its own words, no upgrade.
            SetServerSetting("PLAN", "Unpaid");
            SetSetting("NotifyUsers", account);
            SetServerSetting("Popup_Time", string.Empty);
            // MSPALERTBLOCK at 1 keeps the pop-up hidden and the account on the list.
            SetServerSetting("MSPALERTBLOCK", "1");
            Call("ShowBackupNotification");
            Assert.False(popup.Visible);
            Assert.Equal(account, Setting("NotifyUsers"));
            SetServerSetting("MSPALERTBLOCK", "0");
            // ACCSTATUS C selects the cancelled-account wording and hides the upgrade link despite
            // the Unpaid plan.
            SetServerSetting("ACCSTATUS", "C");
            Call("ShowBackupNotification");
            Assert.True(Pump(() => popup.Visible));
            Assert.Equal("Your account has been cancelled.", Part(popup, "lblMessage").Text);
            Assert.False(Part(popup, "lnkUpgrade").Visible);
        }

        [Fact]
        public void TheStatusItemOfTheTrayMenuShowsTheNextScheduleTheExceededQuotaTheUpgradeAndTheSyncProgress()
        {
            // Tomorrow at 09:00 is written in the schedule's own format. The expected label uses
            // DateTime's default ToString in the current culture.
            DateTime next = DateTime.Today.AddDays(1).AddHours(9);
            File.WriteAllText(Util.ConvertToUnixPath(common + ResourceDictionary.Resources.GetResource("schDataFile")),
                "<item recno=\"1\" bksetname=\"Default BackupSet\" nxttrftime=\"" + next.ToString(Util.ScheduleTimeFormat, CultureInfo.InvariantCulture) +
                "\" uname=\"" + account + "\" freq=\"1234567\"/>\n");
            SetServerSetting("QUOTALIMIT", "1");
            SetServerSetting("PLAN", "Unpaid");
            // Sync is enabled in the Sync section, so the status pop-up has sync progress to show.
            util.WriteUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), "Sync", "SyncEnabled", "1");
            Start("min");
            // The sync tooltip message is set directly, and the status pop-up copies it into its
            // sync progress line.
            Set("syncToolTipMessage", "Syncing 3 files");

            Get<ToolStripMenuItem>("mnuStatus").PerformClick();

            DesktopNotify status = Get<DesktopNotify>("frmStatusNotify");
            Assert.True(Pump(() => status.Visible));
            Assert.Equal("Your next scheduled backup starts on " + next + ".", Part(status, "lblNextTransfer").Text);
            Assert.Equal("Your account is over its storage quota.", Part(status, "lblMessage").Text);
            Assert.True(Part(status, "lnkUpgrade").Visible);
            Assert.Equal("Syncing 3 files", Part(status, "lblSyncProgress").Text);
            Assert.Equal(global::BackupTray.ProgressType.SyncProgress, status.ProgressType);
            // The status pop-up shows no run counters.
            Assert.False(Part(status, "pnlCounters").Visible);
        }
    }
}
