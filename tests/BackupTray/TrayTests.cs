/*
 * Starts the tray minimised and exercises it end to end. The tests cover the UI language and
 * default settings, registration and the ping answered over the service link, and the tray's
 * reaction when the server stops. They also cover commands sent by the service, tooltip and icon
 * rules, and updates coming from other threads. The rest cover the tray menu, a real scheduled
 * backup stopped from the menu, the proxy panel and the language choice. Settings are written
 * before Start so the tray reads them on load. Private handlers are raised with Call and fields
 * are read with Get, and asynchronous results are polled with Pump.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BackupTray;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>The tray's start-up, its link to the service, its tooltip and icon, its menu and its settings panels.</summary>
    public class TrayTests : TrayTest
    {
        [Fact]
        public void StartUpTakesTheLanguageOfTheSettingsWritesTheDefaultsAndPlacesTheWindowByTheTaskbar()
        {
            // The language is read at start-up, so it has to be set first; the translated menu
            // text is only checked after the settings tab has been opened.
            SetSetting("CurrentLanguage", "de-DE");
            Start("min");

            Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            // COMP is one of the defaults written when the tray first starts.
            Assert.NotEqual(string.Empty, Setting("COMP"));
            Assert.False(tray.Visible);

            tray.Show();
            Call("OpenSelectedTab", 3);
            Assert.True(Pump(() => Get<ToolStripMenuItem>("mnuLaunchBriveDor").Text == "BriveDor starten"));
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Assert.Equal(area.Right - 5, tray.Right);
            Assert.Equal(area.Bottom - 5, tray.Bottom);
        }

        [Fact]
        public void TheTrayRegistersWithTheServiceAndItsPingIsAnswered()
        {
            Start("min");

            // Register announces the client as TRAY, and Query carries the account name.
            Assert.Equal("TRAY", Sent<TCPCommand>(c => c.Command == Commands.Register).Contents);
            Assert.Equal(account, Sent<TCPCommand>(c => c.Command == Commands.Query).Contents);

            // Answers arrive on the client wrapper's thread. A blocking collection hands them to
            // the poll on the UI thread.
            var answers = new BlockingCollection<string>();
            MessageReceivedEventHandler answered = (sender, message) =>
            {
                if ((message as TCPCommand)?.Command == Commands.WM_REMOVESERVERCALL)
                    answers.Add(message.Contents);
            };
            TCPClientWrapper.Instance.MessageReceived += answered;
            try
            {
                // Raising the tester timer sends the ping. The answer is a time string that
                // survives a round trip through DateTime.Parse and ToLongTimeString.
                Call("servicetestertimer_Elapsed", null, null);
                string ping = null;
                Assert.True(Pump(() => ping != null || answers.TryTake(out ping)));
                Assert.Equal(DateTime.Parse(ping).ToLongTimeString(), ping);
                // Once the ping is answered, no server calls remain pending and the wait timer is
                // off.
                Assert.True(Pump(() => Get<List<string>>("serveractivecalls").Count == 0 && !Get<System.Timers.Timer>("waittimer").Enabled));
            }
            finally
            {
                TCPClientWrapper.Instance.MessageReceived -= answered;
            }
        }

        [Fact]
        public void WhenTheServerStopsTheRunningJobsAreToldToEnd()
        {
            Start("min");

            // The server-stopped handler writes 3 into the schedule and per-account termination
            // files and records abort reason 31.
            Call("Instance_ServerStopped", null, EventArgs.Empty);

            Assert.True(Get<bool>("ServiceStopped"));
            Assert.Equal("3", File.ReadAllText(data + ResourceDictionary.Resources.GetResource("scheduletermfile")));
            Assert.Equal("3", File.ReadAllText(data + "backup_term_" + account + ".txt"));
            Assert.Equal("31", Setting("ABORT_REASON_schbackup"));
        }

        [Fact]
        public void CommandsFromTheServiceReachTheTray()
        {
            Start("min");
            tray.Show();

            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_DISABLE_ALL_SCH, "1"));
            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_SHOWQUOTALIMIT, "1\u0003" + account));
            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_BKUP_POPUP_MSG, "MSG_START:the backup"));

            NotifyIcon icon = Get<NotifyIcon>("notifyIconTray");
            Assert.True(Pump(() => icon.BalloonTipText == "Start the backup"));
            Assert.True(Get<bool>("bNoSchEvent"));
            Assert.True(Get<System.Timers.Timer>("quotatimer").Enabled);

            // WM_MIN_APP hides the window.
            TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_MIN_APP, string.Empty));
            Assert.True(Pump(() => !tray.Visible));
        }

        [Fact]
        public void TheTooltipPutsTheStoppedServiceFirstThenTheQuotaAndTheIconBlinksForTheQuota()
        {
            Start("min");
            NotifyIcon icon = Get<NotifyIcon>("notifyIconTray");

            // A stopped service comes before the quota in the tooltip, and its message runs to at
            // least 64 characters.
            Set("ServiceStopped", true);
            // In the account's settings too, as the tray reloads them when it (re)connects.
            util.WriteUserServerProfile("QUOTALIMIT", "1", account);
            Get<Dictionary<string, string>>("IniParams")["QUOTALIMIT"] = "1";
            Call("notifyIconTray_MouseMove", null, null);
            Assert.StartsWith("BriveDor Background Service is not running. To restart", icon.Text);
            Assert.True(icon.Text.Length >= 64);

            Set("ServiceStopped", false);
            Call("notifyIconTray_MouseMove", null, null);
            Assert.Equal("Your account is over its storage quota.", icon.Text);

            Get<Dictionary<string, string>>("IniParams")["DisableAllSchdulers"] = "1";
            // With the schedulers disabled, each quota tick switches between the disabled icon and
            // the normal one, and bOverQuotaIcon flips each time.
            Call("quotatimer_Elapsed", null, EventArgs.Empty);
            Assert.Equal(Get<System.Drawing.Icon>("trayIcon_dis").Size, icon.Icon.Size);
            Assert.True(Get<bool>("bOverQuotaIcon"));
            Call("quotatimer_Elapsed", null, EventArgs.Empty);
            Assert.False(Get<bool>("bOverQuotaIcon"));
            // The server quota flag is cleared so the account does not remain over quota.
            util.WriteUserServerProfile("QUOTALIMIT", string.Empty, account);
        }

        [Fact]
        public void IconAndTooltipUpdatesFromOtherThreadsWaitForTheTraysThread()
        {
            Start("min");
            NotifyIcon icon = Get<NotifyIcon>("notifyIconTray");
            // The service link's thread resets the icon while the form loads (when Mono's InvokeRequired is still false).
            Set("bNoSchEvent", true);
            Icon loaded = null, reset = null;
            tray.Load += (sender, e) =>
            {
                loaded = icon.Icon;
                // The reset made on another thread during Load has no effect until the tray's
                // message loop runs, so the icon is the same before and after Join.
                Thread link = new Thread(() => Call("ResetTrayIcon"));
                link.Start();
                link.Join();
                reset = icon.Icon;
            };
            tray.Show();
            Assert.Same(loaded, reset);
            Assert.True(Pump(() => icon.Icon != loaded));

            Icon disabled = Get<Icon>("trayIcon_dis");
            Assert.NotSame(disabled, icon.Icon);
            Get<Dictionary<string, string>>("IniParams")["DisableAllSchdulers"] = "1";
            // The notify loop runs on its own thread. After 2.5 seconds the icon still has not
            // changed, because the change waits for the tray's thread, which only runs while the
            // test pumps messages.
            Thread loop = ServiceJobs.ServiceJobsData.StartLoop(() => Call("ThreadNotifyMethod"));
            try
            {
                // The loop's icon waits for the tray's thread to take its messages.
                Thread.Sleep(2500);
                Assert.NotSame(disabled, icon.Icon);
                Assert.True(Pump(() => icon.Icon == disabled));
            }
            finally
            {
                ServiceJobs.ServiceJobsData.End(loop);
            }

            // So are the loop's tooltip and the sync pipe's balloons.
            Thread other = new Thread(() => Call("SetNotifyIconText", "Sync status : Paused"));
            other.Start();
            Assert.True(other.Join(5000));
            Assert.NotEqual("Sync status : Paused", icon.Text);
            Assert.True(Pump(() => icon.Text == "Sync status : Paused"));
            other = new Thread(() => Call("ParseSyncMessage", "1011||4"));
            other.Start();
            Assert.True(other.Join(5000));
            Assert.NotEqual("4 files were added to your sync folder.", icon.BalloonTipText);
            Assert.True(Pump(() => icon.BalloonTipText == "4 files were added to your sync folder."));
        }

        [Fact]
        public void TheTrayMenuPausesDisablesAndStopsTheScheduleStartsTheGuiAndSwitchesWebManagementAndCdp()
        {
            string bin = Path.GetDirectoryName(typeof(Preferences).Assembly.Location);
            string startedLog = Path.Combine(bin, "started.log");
            // started.log in the binaries folder is expected to record each launch's arguments. It
            // is deleted first so that leftover content can't satisfy the check.
            File.Delete(startedLog);
            SetSetting("PAUSEBACKUP_SCH", "1");
            SetSetting("DisableAllSchdulers", "0");
            util.ChangeSchFileData("1", "1");
            Start("min");
            Set("FILEPATHNAME", bin + Path.DirectorySeparatorChar);

            Call("mnuTray_Opening", null, new System.ComponentModel.CancelEventArgs());
            ToolStripMenuItem pause = Get<ToolStripMenuItem>("mnuPauseBackup");
            // With PAUSEBACKUP_SCH at 1 the item offers Resume. Clicking it sets the flag to 0 and
            // sends a PauseCommand with 0.
            Assert.Equal("Resume scheduled backup", pause.Text);
            pause.PerformClick();
            Assert.Equal("0", Setting("PAUSEBACKUP_SCH"));
            Assert.Equal("0", Sent<PauseCommand>(c => c.UserName == account).Contents);

            Get<ToolStripMenuItem>("mnuStopSchBackup").PerformClick();
            // Stopping writes 3 to the restore termination file and sets the schedule file's
            // status to 0.
            Assert.Equal("3", File.ReadAllText(data + ResourceDictionary.Resources.GetResource("schedulerestoretermfile")));
            Assert.Equal("0", util.CustomXMLReadTagValue(common, ResourceDictionary.Resources.GetResource("schDataFile"), "status"));

            Call("mnuTray_Opening", null, new System.ComponentModel.CancelEventArgs());
            Get<ToolStripMenuItem>("mnuDisableBackupSch").PerformClick();
            // Disabling all schedules sends DisableAllJobs with 1 and stores the same value in the
            // settings.
            Assert.Equal("1", Sent<TCPCommand>(c => c.Command == Commands.DisableAllJobs).Contents);
            Assert.Equal("1", Setting("DisableAllSchdulers"));

            Get<ToolStripMenuItem>("mnuScheduler").DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Edit scheduler").PerformClick();
            Assert.True(Pump(() => File.Exists(startedLog)));
            Assert.True(Pump(() => File.ReadAllText(startedLog).Contains("BriveDor schtab")));
            File.Delete(startedLog);

            // Signed in with a password, web management (on until turned off) and continuous protection can be switched.
            util.WriteFile(common + account + "\\", account + ".txt", Util.EncryptPwd("secret"), System.Text.Encoding.Unicode);
            Call("mnuTray_Opening", null, new System.ComponentModel.CancelEventArgs());
            Assert.True(Get<ToolStripMenuItem>("mnuWebManagement").Checked);
            // After confirmation, switching web management sends a RemoteManageStatusCommand for
            // the account and unchecks the item.
            Answering("btnYes", () => Get<ToolStripMenuItem>("mnuWebManagement").PerformClick());
            Assert.Equal("1", Sent<RemoteManageStatusCommand>(c => c.UserName == account).Contents);
            Assert.False(Get<ToolStripMenuItem>("mnuWebManagement").Checked);
            Answering("btnYes", () => Call("mnuCDP_Click", null, EventArgs.Empty));
            Assert.Equal("1", Sent<TCPCommand>(c => c.Command == Commands.EnableCdp).Contents);
            Assert.Equal("1", Setting("CDPCHECKED"));

            // Help opens the help page in the browser (the stand-in of stubs/Browser).
            Assert.True(Opens(Util.HelpURL + "help/", () => Get<ToolStripMenuItem>("mnuHelp").PerformClick()));
        }

        [Fact]
        public void TheTraysStopEndsTheRunningScheduledBackup()
        {
            string bin = Path.GetDirectoryName(typeof(Preferences).Assembly.Location) + Path.DirectorySeparatorChar, profile = Util.GetCurrentProfilename();
            string results = Util.ConvertToUnixPath(data + profile + "\\BackupTemp\\");
            bool resultsBefore = Directory.Exists(results);
            // Three hundred files at ten a second take about thirty seconds, which leaves time to
            // stop the run partway.
            string[] items = Enumerable.Range(0, 300).Select(i => Path.Combine(work, "file" + i)).ToArray();
            foreach (string item in items)
                File.WriteAllText(item, "data");
            File.WriteAllLines(Util.ConvertToUnixPath(common + account + "\\Docs.txt"), items);
            File.WriteAllText(Util.ConvertToUnixPath(common + ResourceDictionary.Resources.GetResource("schDataFile")), "<status>0</status><cur_rec></cur_rec>\n");
            // The next transfer is a minute in the past, so the service treats the schedule as
            // due.
            new IDComponent.Scheduler.SchBackup(data, bin).WriteSchData(new GlobalType.Scheduledval
            {
                recordno = "1", BackupsetName = "Docs", username = account, ProfileUser = profile, ScheduledForDay = "1234567", Mirroring = "1",
                Nexttransfer = DateTime.Now.AddMinutes(-1).ToString(Util.ScheduleTimeFormat, System.Globalization.CultureInfo.InvariantCulture)
            }, account, false, false, false);
            // A tray that runs before the run; the service runs the due schedule through the engine's stand-in,
            // ten items a second.
            Start("min");
            ToolStripMenuItem stop = Get<ToolStripMenuItem>("mnuStopSchBackup");
            Func<bool> stopEnabled = () =>
            {
                Call("mnuTray_Opening", null, new System.ComponentModel.CancelEventArgs());
                return stop.Enabled;
            };
            // The stop item is disabled before any run and enabled only while the scheduled backup
            // runs.
            Assert.False(stopEnabled());
            Thread run = new Thread(() => new IDComponent.Scheduler.SchBackup(data, bin).ExecuteSchBackup("Service", profile, "backup", 100));
            run.Start();
            try
            {
                Assert.True(Pump(stopEnabled));
                stop.PerformClick();

                Assert.True(run.Join(10000));
                string output = File.ReadAllText(results + "OutputFile_Backup.txt");
                Assert.Contains("status=\"Cancelled\"", output);
                // A cancelled run reports fewer files than were queued, which shows that the stop
                // cut it short.
                Assert.InRange(int.Parse(Util.GetAttributeValue("files=\"", output)), 0, items.Length - 1);
                Assert.True(Pump(() => !stopEnabled()));
            }
            finally
            {
                run.Join();
                // The results folder is removed only if this test created it.
                if (!resultsBefore)
                    Directory.Delete(results, true);
            }
        }

        [Fact]
        public void TheProxyPanelSavesTheSettingsAndTheSyncConfiguration()
        {
            Start("min");
            string sync = Sync.PathEngine.GetSyncConfigFullFilePath(account);

            // Each control change saves at once, without any save button.
            Get<RadioButton>("rbManual").Checked = true;
            Get<TextBox>("txtProxyServer").Text = "proxy.example";
            Get<TextBox>("txtProxyPort").Text = "3128";
            Get<CheckBox>("chkProxyAuthenticate").Checked = true;
            Get<TextBox>("txtProxyUsername").Text = "proxyuser";
            Get<TextBox>("txtProxyPassword").Text = "secret";

            string proxyType = string.Empty, proxyName = string.Empty, password = string.Empty;
            util.ReadUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), "Proxy", "ProxyType", ref proxyType);
            util.ReadUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), "Proxy", "ProxyName", ref proxyName);
            Assert.Equal("Manual", proxyType);
            Assert.Equal("proxy.example", proxyName);
            util.Read_File(common, "ibpwtemptxt", ref password);
            // The password file starts with a byte-order mark, which is trimmed before decrypting.
            Assert.Equal("secret", Util.DecryptPwd(password.TrimStart('\uFEFF')));
            Assert.Equal("proxy.example", Sync.UserSettingsReaderWriter.GetConfigurationValue(sync, Sync.ConfigurationKey.ProxyServer));
            Assert.Equal("ProxyTypeManual", Sync.UserSettingsReaderWriter.GetConfigurationValue(sync, Sync.ConfigurationKey.ProxyType));
            Assert.Equal("secret", Sync.UserSettingsReaderWriter.GetConfigurationValue(sync, Sync.ConfigurationKey.ProxyPassword));

            // Choosing no proxy clears the server box and deletes the saved proxy password file.
            Get<RadioButton>("rbNoProxy").Checked = true;
            util.ReadUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), "Proxy", "ProxyType", ref proxyType);
            Assert.Equal("No Proxy", proxyType);
            Assert.Equal(string.Empty, Get<TextBox>("txtProxyServer").Text);
            Assert.False(File.Exists(Util.ConvertToUnixPath(common + "ibpwtemptxt")));
        }

        [Fact]
        public void ChoosingALanguageKeepsItAndTellsTheService()
        {
            Start("min");
            tray.Show();
            ComboBox languages = Get<ComboBox>("cmbChooseLanguages");
            Assert.True(Pump(() => languages.Items.Count > 1));

            // Declining the confirmation puts the selection back to en-US and saves nothing.
            Answering("btnNo", () => languages.SelectedValue = "de-DE");
            Assert.Equal("en-US", (string)languages.SelectedValue);
            Assert.Equal(string.Empty, Setting("CurrentLanguage"));

            // Calling the change directly saves the language and sends it to the service as
            // CurrentLanguage.
            Call("ChangeApplicationLanguage", "de-DE", false);
            Assert.Equal("de-DE", Setting("CurrentLanguage"));
            Assert.Equal("de-DE", Sent<TCPCommand>(c => c.Command == Commands.CurrentLanguage).Contents);
        }
    }
}
