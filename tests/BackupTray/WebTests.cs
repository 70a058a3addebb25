/*
 * Drives the tray's web features end to end against a local Python server on port 443 and a
 * browser script found first on PATH, which appends what it opens to a log file. The constructor
 * prepares the server's data folder with accounts and a notice, starts the server, trusts its
 * certificate, and writes the account's password and settings. Dispose stops the server, disposes
 * the forms the tests opened and restores PATH. Each test starts the tray and fires a handler or
 * menu item. It then checks the browser log, the open forms, or files the server wrote under the
 * web folder, such as received.log and reports.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BackupTray;
using BackupTray.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>
    /// The tray's web paths against the web stand-in (stubs/UpgradeServer on 127.0.0.1:443, its
    /// certificate trusted): web links with sign-in, the daily notice and update check, checking
    /// for updates on demand, the error report. Links open in the browser stand-in (stubs/Browser).
    /// </summary>
    public class WebTests : TrayTest
    {
        /// <summary>
        /// PATH is read at field initialization, before the constructor prepends the browser
        /// folder, so Dispose can put back the value the process had.
        /// </summary>
        private readonly string web, browserLog, path = Environment.GetEnvironmentVariable("PATH");
        private Process server;

        public WebTests()
        {
            // The trailing slash lets the paths below be built as web plus a file name; this
            // folder is what the server gets as --dir.
            web = Path.Combine(work, "web") + "/";
            browserLog = Path.Combine(work, "browser.log");
            Directory.CreateDirectory(web);
            // One line per account as name:password; tests that overwrite it with a different
            // password make the server refuse the sign-in.
            File.WriteAllText(web + "accounts", account + ":Secret pw\n");
            // The notice is key=value lines; its title and message are the texts the notice form
            // is later expected to show.
            File.WriteAllText(web + "notice", "title=Protect your phone too\nmessage=Back up your phone's photos.\nlink=https://127.0.0.1/en/\n");
            string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/");
            // Prepending the browser folder with the Unix ':' separator makes its browser command
            // win over any other on PATH while the tests run.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(stubs + "Browser") + ":" + path);
            Environment.SetEnvironmentVariable("BRIVEDOR_BROWSER_LOG", browserLog);
            server = Process.Start(new ProcessStartInfo("python3", stubs + "UpgradeServer/upgrade_server.py --port 443 --dir " + web) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Blocks until the server prints its first line, so the certificate step and the tests
            // run only after that output appears.
            server.StandardOutput.ReadLine();
            Process.Start(new ProcessStartInfo("cert-sync", "--user " + Path.GetTempPath() + "BriveDorWebServer/cert.pem") { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();
            // The saved password is EncryptPwd of the same text the accounts file holds, written
            // as UTF-16, so by default the sign-in matches.
            util.WriteFile(common + account + "\\", account + ".txt", Util.EncryptPwd("Secret pw"), System.Text.Encoding.Unicode);
            util.WriteUserServerProfile("ACCTYPE", "IBSYNC", account);
            SetSetting("StatusKey", "1");
            SetSetting("AppProfileUser", Util.StripSpecialChars(Util.GetCurrentProfilename()));
        }

        public override void Dispose()
        {
            StopServer();
            // ToList copies the matching forms first, because disposing a form changes
            // Application.OpenForms while it is being enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f is UpdateNotification || f is NotificationArea || f is SendErrorReport).ToList())
                form.Dispose();
            Environment.SetEnvironmentVariable("PATH", path);
            Environment.SetEnvironmentVariable("BRIVEDOR_BROWSER_LOG", null);
            base.Dispose();
        }

        private void StopServer()
        {
            // Kill runs only on a live process; after a test has stopped the server, HasExited is
            // true, so the call from Dispose just waits.
            if (server != null && !server.HasExited)
                server.Kill();
            server?.WaitForExit();
        }

        private bool Browsed(string text)
        {
            // The check is handed to Pump as a condition, since the browser script writes the log
            // in its own process; a missing log counts as not yet browsed.
            return Pump(() => File.Exists(browserLog) && File.ReadAllText(browserLog).Contains(text));
        }

        /// <summary>The update server's latest version: the running version with the part given one higher (null: the same).</summary>
        private void LatestVersion(int? part)
        {
            int[] v = Util.GetAppVersion().Split('.').Select(int.Parse).ToArray();
            if (part != null)
                v[part.Value]++;
            // One line of product name, version and setup name; the setup name is what the update
            // form and its download link are checked against.
            File.WriteAllText(web + "versions", "BriveDor " + string.Join(".", v) + " BriveDorSetup\n");
        }

        [Fact]
        public void TheWebsiteLinkSignsInAndOpensTheSessionsPage()
        {
            Start("min");
            Call("mnuBriveDorWebsite_Click", null, EventArgs.Empty);
            // The sign-in is judged by the line the signed-in page leaves in the browser log, and
            // the opened address must carry a session parameter.
            Assert.True(Browsed("Account " + account + " signed in: home page."));
            Assert.Contains("opened: https://127.0.0.1/purchase?session=", File.ReadAllText(browserLog));
        }

        [Fact]
        public void ARefusedSignInOpensTheHomePage()
        {
            // A password different from the saved one makes the server refuse, so the link must
            // still open the home page without any signed-in line.
            File.WriteAllText(web + "accounts", account + ":another\n");
            Start("min");
            Call("CallBriveDorWebLinks", "referral", account);
            Assert.True(Browsed("<p>Home page"));
            Assert.DoesNotContain("signed in", File.ReadAllText(browserLog));
        }

        [Fact]
        public void TheDailyTickOffersTheNewerVersionAndShowsTheServersNoticeWithTheQuota()
        {
            // Raising the second part gives a newer minor version, which the daily tick is
            // expected to offer.
            LatestVersion(1);
            util.WriteUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), "STOTALQUOTA", "10737418240");
            util.WriteUserServerProfile("SUSEDSPACE", "2147483648", account);
            Start("min");
            Call("timer_NotificMsg_Tick", null, EventArgs.Empty);

            UpdateNotification update = Application.OpenForms.OfType<UpdateNotification>().Single();
            Assert.Equal("BriveDorSetup", update.strSetupName);
            ((Button)update.Controls["btnDownload"]).PerformClick();
            Assert.True(Browsed("opened: https://127.0.0.1/downloads/BriveDorSetup"));

            NotificationArea notice = Get<NotificationArea>("frmNotifyArea");
            Assert.True(notice.Visible);
            Assert.Equal("Protect your phone too", Field<Label>(notice, "lblMsgTitle").Text);
            Assert.Equal("Back up your phone's photos.", Field<Label>(notice, "lblMsgDetails").Text);
            // 2147483648 used of a 10737418240 total is 2147483648 * 100 / 10737418240 = 20
            // percent on the quota bar.
            Assert.Equal(20, notice.prgs_Quota.Value);
            string lastCall = string.Empty;
            util.ReadUserProfile(common + account + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "NotificMsgTime", ref lastCall);
            // NotificMsgTime is read back as DateTime ticks; a value within the last minute shows
            // this tick recorded it.
            Assert.True(DateTime.Now - new DateTime(long.Parse(lastCall)) < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void TheDailyTickOffersNoRevisionOrSameVersionAndNoNoticeToARefusedAccount()
        {
            // Raising only the last part gives a newer revision, which the daily tick must not
            // offer; the second tick then sees the same version.
            LatestVersion(3);
            File.WriteAllText(web + "accounts", account + ":another\n");
            Start("min");
            Call("timer_NotificMsg_Tick", null, EventArgs.Empty);
            LatestVersion(null);
            Call("timer_NotificMsg_Tick", null, EventArgs.Empty);

            Assert.Empty(Application.OpenForms.OfType<UpdateNotification>());
            Assert.False(Get<NotificationArea>("frmNotifyArea").Visible);
            // Both ticks still asked the server, which records two getAppVersionAndSetup requests
            // in received.log.
            Assert.Equal(2, File.ReadAllLines(web + "received.log").Count(line => line.Contains("getAppVersionAndSetup")));
        }

        [Fact]
        public void CheckingForUpdatesOffersANewerRevisionsDownloadAndSaysWhenTheVersionIsTheLatest()
        {
            // Unlike the daily tick, checking on demand offers a newer revision; Answering clicks
            // btnYes and the messages it returns must be just the upgrade question.
            LatestVersion(3);
            Start("min");
            Assert.Equal(new[] { Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UPGRADETOLATEST"), Util.ProductName) },
                Answering("btnYes", () => Get<ToolStripMenuItem>("mnuCheckForUpdate").PerformClick()));
            // The log line is followed by the page text, so this shows the general downloads page
            // was opened rather than a named setup.
            Assert.True(Browsed("opened: https://127.0.0.1/downloads/BriveDor\n<h1>BriveDor downloads"));

            // With the same version the only message is the up-to-date one, closed with btnOK.
            LatestVersion(null);
            Assert.Equal(new[] { Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_LATESTVERSION"), Util.ProductName) },
                Answering("btnOK", () => Get<ToolStripMenuItem>("mnuCheckForUpdate").PerformClick()));
        }

        /// <summary>Opens the error report from the tray menu (the account's address in the settings), types the message, an address when one is given, and sends.</summary>
        private SendErrorReport OpenErrorReport(string email, string message)
        {
            // The address setting is written before Start so the form's address box can be filled
            // from it.
            SetSetting("EmailUserName", account + "@mail.example");
            Start("min");
            Get<ToolStripMenuItem>("mnuSendErrReport").PerformClick();
            SendErrorReport form = Get<SendErrorReport>("frmSendReport");
            Assert.True(Pump(() => form.Visible));
            // A null email keeps whatever address the form filled in.
            Field<TextBox>(form, "textBox_EmailId").Text = email ?? Field<TextBox>(form, "textBox_EmailId").Text;
            Field<TextBox>(form, "textBox_Message").Text = message;
            Call(form, "btnSend_Click", null, EventArgs.Empty);
            return form;
        }

        [Fact]
        public void TheErrorReportPostsTheMessageWithTheTraceFilesFromTheAccountsAddress()
        {
            // Three trace lines are written first so the trace files hold this account's text for
            // the report to carry.
            for (int i = 0; i < 3; i++)
                util.Write_Trace("error report test " + account);
            SendErrorReport form = OpenErrorReport(null, "The backup stops at 40 percent.");

            Assert.Equal(account, Field<TextBox>(form, "textBox_UserName").Text);
            Assert.Equal(account + "@mail.example", Field<TextBox>(form, "textBox_EmailId").Text);
            Label status = Field<Label>(form, "lblErrorMessage");
            Assert.True(Pump(() => status.Text == LocalizationUtility.GetLocalizationString("MSG_SEND_FEDBK_RPT_SUCC")));
            // The server stores each report as a numbered text file; 1.txt is the first and only
            // one sent here.
            string report = File.ReadAllText(web + "reports/1.txt");
            Assert.StartsWith("To: support@backupvendor.example\nFrom: " + account + "@mail.example\nSubject: BriveDor Windows error report\n", report);
            Assert.Contains("BriveDor Username: " + account, report);
            Assert.Contains("The backup stops at 40 percent.", report);
            Assert.Contains("----------BriveDorTraceFile2--------------", report);
            Assert.Contains("error report test " + account, report);
        }

        [Fact]
        public void AnInvalidAddressIsNotSentAndAnUnreachableServerFailsTheReport()
        {
            SendErrorReport form = OpenErrorReport("not an address", "The backup stops.");
            Label status = Field<Label>(form, "lblErrorMessage");
            // The invalid address is rejected during the click itself, so the status is read
            // directly instead of through Pump.
            Assert.Equal(LocalizationUtility.GetLocalizationString("MSG_VALID_EMAIL"), status.Text);

            // With the server stopped, a valid address gets the failure message, and the absent
            // reports folder shows nothing reached the server.
            StopServer();
            Field<TextBox>(form, "textBox_EmailId").Text = account + "@mail.example";
            Call(form, "btnSend_Click", null, EventArgs.Empty);
            Assert.True(Pump(() => status.Text == LocalizationUtility.GetLocalizationString("MSG_SEND_FEDBK_RPT_FAIL")));
            Assert.False(Directory.Exists(web + "reports"));
        }
    }
}
