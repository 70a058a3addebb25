/*
 * Base class for the tray tests. The constructor snapshots every top-level file of the data folder
 * and of common, starts the in-process TCPIP server, and queues each message the tray sends it in
 * toService for Sent to match. Start writes the account as UserName, constructs Preferences and
 * waits until it is linked, and Get, Set, Call and Handler then reach its private members by
 * reflection. Dispose first stops the tray's timers and unhooks its handlers from the shared
 * client, then disposes the icon and the form and resets the language. Only then does it delete
 * new files and write back the saved ones.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BackupTray;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Localization;
using IDComponent.TCP;
using IDComponent.Utility;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>
    /// The tray as its Program starts it, linked to the service's own server (TCPIP) in this
    /// process: an account signed in, its settings in the product's data folder (put back
    /// afterwards). The tray's one-second notify loop never ends, so it is not started here.
    /// </summary>
    public abstract class TrayTest : global::Tests.UserControls.Ui
    {
        protected readonly string data;
        /// <summary>
        /// Maps each file path to its contents as they were before the tray wrote anything.
        /// </summary>
        private readonly Dictionary<string, byte[]> filesBefore;
        /// <summary>
        /// The server's MessageReceived handler fills this queue and Sent drains it.
        /// </summary>
        protected readonly BlockingCollection<TCPMessage> toService = new BlockingCollection<TCPMessage>();
        protected readonly Util util;
        protected Preferences tray;

        protected TrayTest()
        {
            data = Util.GetLocalPath();
            filesBefore = Files().ToDictionary(file => file, File.ReadAllBytes);
            util = new Util(data, AppDomain.CurrentDomain.BaseDirectory);
            TCPIP.Instance.Start();
            // This subscription is removed in Dispose, because TCPIP.Instance is shared by every
            // test.
            TCPIP.Instance.MessageReceived += ToService;
        }

        public override void Dispose()
        {
            TCPIP.Instance.MessageReceived -= ToService;
            if (tray != null)
            {
                // The tray's System.Timers timers are stopped first, so none of them fires into a
                // disposed tray.
                foreach (string timer in new[] { "servicetestertimer", "waittimer", "quotatimer" })
                    Get<System.Timers.Timer>(timer).Stop();
                // The client singleton outlives the tray, so each handler is removed; delegates
                // built by Handler for the same instance and method compare equal, which lets -=
                // find them.
                TCPClientWrapper client = TCPClientWrapper.Instance;
                client.clientConnected -= Handler<EventHandler<EventArgs>>("client_clientConnected");
                client.clientDisconnected -= Handler<EventHandler<EventArgs>>("Instance_clientDisconnected");
                client.ServerStopped -= Handler<EventHandler<EventArgs>>("Instance_ServerStopped");
                client.CloseApp -= Handler<EventHandler<EventArgs>>("Instance_CloseApp");
                client.MessageReceived -= Handler<MessageReceivedEventHandler>("client_MessageReceived");
                Get<NotifyIcon>("notifyIconTray").Dispose();
                tray.Dispose();
            }
            // The language is put back both in the resource manager and on the thread, since a
            // test can change either.
            LocalizationResourceManager.Instance.UserChosenLanguage = LocalizationResourceManager.DefaultLanguage;
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.DefaultLanguage);
            base.Dispose();
            // Files() is read again after the tray is gone; files created by a test are deleted,
            // and the saved files, including any a test deleted, are written back byte for byte.
            foreach (string file in Files().Except(filesBefore.Keys))
                File.Delete(file);
            foreach (KeyValuePair<string, byte[]> file in filesBefore)
                File.WriteAllBytes(file.Key, file.Value);
        }

        /// <summary>The files the tray writes: those of the data folder and of IBCOMMON (the traces below are left).</summary>
        private IEnumerable<string> Files()
        {
            // common is created if missing, because Directory.GetFiles throws on a missing
            // directory.
            Directory.CreateDirectory(Util.ConvertToUnixPath(common));
            return Directory.GetFiles(Util.ConvertToUnixPath(data)).Concat(Directory.GetFiles(Util.ConvertToUnixPath(common)));
        }

        private void ToService(object sender, TCPMessage message)
        {
            toService.Add(message);
        }

        protected T Get<T>(string name)
        {
            return Field<T>(tray, name);
        }

        protected void Set(string name, object value)
        {
            // Set finds only non-public instance fields declared on Preferences itself.
            typeof(Preferences).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tray, value);
        }

        protected object Call(string name, params object[] args)
        {
            return Call(tray, name, args);
        }

        protected T Handler<T>(string method) where T : class
        {
            return Delegate.CreateDelegate(typeof(T), tray, method) as T;
        }

        protected string Setting(string key)
        {
            string value = string.Empty;
            // Setting and SetSetting use the ELMERAIDRIVE section of the IBWINIDRIVEINI file in
            // common.
            util.ReadUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), key, ref value);
            return value;
        }

        protected void SetSetting(string key, string value)
        {
            util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), key, value);
        }

        /// <summary>Starts the tray for the signed-in account, as Program.Main does with this option, and waits until it is linked to the service.</summary>
        protected Preferences Start(string option)
        {
            SetSetting("UserName", account);
            // The mutex passed in is created already owned by this thread.
            tray = new Preferences(option, new Mutex(true));
            Set("bLoadCalled", true);
            // ServiceStopped turning false is taken as the sign that the tray is linked to the
            // service.
            Assert.True(Pump(() => !Get<bool>("ServiceStopped")), "the tray did not link to the service");
            return tray;
        }

        /// <summary>Runs the action with the browser's stand-in (stubs/Browser) on PATH; whether it opened the link.</summary>
        protected bool Opens(string link, Action action)
        {
            string path = Environment.GetEnvironmentVariable("PATH"), log = Path.Combine(work, "browser.log");
            // The browser folder, three levels above the output directory, is put first on PATH so
            // that a lookup of the opener by PATH finds it before any other.
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/Browser")) + ":" + path);
            Environment.SetEnvironmentVariable("BRIVEDOR_BROWSER_LOG", log);
            try
            {
                action();
                // The opener logs "opened: " plus the link, which shows exactly which link was
                // handed over.
                return Pump(() => File.Exists(log) && File.ReadAllText(log).Contains("opened: " + link));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("BRIVEDOR_BROWSER_LOG", null);
            }
        }

        /// <summary>The next message of the tray to the service that matches (the tray's messages pumped meanwhile).</summary>
        protected T Sent<T>(Func<T, bool> match) where T : TCPMessage
        {
            TCPMessage message = null;
            bool found = false;
            // Each Pump round takes at most one message and drops it if it does not match; once
            // found is true, the || skips TryTake, so message keeps the match.
            Pump(() => found = found || (toService.TryTake(out message) && message is T && match((T)message)));
            Assert.True(found, "the service got no such message");
            return (T)message;
        }
    }
}
