/*
 * Drives the service's web-console jobs end to end through RelayRun, which starts the relay, has
 * the service trust it and runs the service under mono-service. Each theory runs once in long-poll
 * mode (false: encrypted XML items on per-browser relay channels) and once in WebSocket mode
 * (true: JSON frames with a channeltype, content and bid). A test acts as the browser with
 * Browser, Ask, AskWebSock or Send, or as the GUI over the local TCP port. It then polls with
 * RelayRun.WaitFor until the service's effect appears in the INI files, the relay's state or a TCP
 * message. xUnit builds a new instance for each test case, so each one gets its own RelayRun, and
 * Dispose undoes it.
 */
using System;
using System.Linq;
using IDComponent.Utility;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.RemoteManagement
{
    /// <summary>
    /// The service's web-console jobs (001 CloudManagement over 002's channels) driven from the relay
    /// stand-in as a browser would, in the long-poll mode (WSSENABLED 0) and the WebSocket mode (1).
    /// </summary>
    public class WebConsoleTests : IDisposable
    {
        private readonly RelayRun run = new RelayRun();

        /// <summary>
        /// Stops the service and the relay and restores the saved files, even when the test failed.
        /// </summary>
        public void Dispose()
        {
            run.Dispose();
        }

        /// <summary>
        /// The current local time in Util.DatetimeToLong's form, used both as a relay timestamp and
        /// as the bound for the reported alive time.
        /// </summary>
        private static long Now
        {
            get { return Util.DatetimeToLong(DateTime.Now); }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheMachineRegistersWithATokenOfTheServersClock(bool webSock)
        {
            // Registration is driven by the service alone, so no browser is opened.
            run.Start(webSock);
            // The relay keeps each machine under "<user>/<uuid>/<profile>" in both its db and its
            // machines maps.
            string key = RelayRun.User + "/" + run.Uuid + "/" + run.Profile;
            JToken machine = null;
            // WebSocket mode stores the machine in db[key].userinformation[0], long-poll mode in
            // machines[key]; the null-conditional indexers keep the poll running while the entry
            // is missing. In long-poll mode the entry also has to carry "at".
            Assert.True(RelayRun.WaitFor(() => (machine = webSock ? run.Browser("state")["db"][key]?["userinformation"]?[0] : run.Browser("state")["machines"][key]) != null && (webSock || machine["at"] != null), 40), "not registered");

            // The host name is reported in upper case.
            Assert.Equal(Environment.MachineName.ToUpper(), (string)machine["hname"]);
            // The version string tells the two modes apart: evs006 for WebSocket, evs004 for
            // long-poll.
            Assert.Equal(webSock ? "evs006" : "evs004", (string)machine["ver"]);
            if (!webSock)
            {
                // The alive time the service reports is its server clock, which began at the token's time.
                Assert.InRange(long.Parse(((string)machine["at"]).Split('_')[0]), Now - 120, Now + 5);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ABrowserOnTheMachinesPageIsAnsweredOnItsOwnChannels(bool webSock)
        {
            run.Start(webSock);
            if (webSock)
            {
                // Waits for the service's session, checks that it answers and joins browser b1, so
                // the request below has a session to reach.
                run.OpenWebSockBrowser();
                JObject answer = run.AskWebSock("systime", new JObject());
                Assert.NotNull(answer);
                Assert.Equal("systime", (string)answer["channeltype"]);
                // The systime answer must parse as a date within the last minute of the test's own
                // clock.
                Assert.InRange(DateTime.Parse((string)answer["content"]), DateTime.Now.AddMinutes(-1), DateTime.Now);
                return;
            }
            // Lists b1 on the account's browser channel, which the service is expected to answer
            // on b1's channels.
            run.OpenBrowser("b1");
            // The channel's first push is a plain item.
            Assert.Equal("<item desc=\"?fullstop\"/>", run.Read(run.Channel("b1_progress"), false));
            // Ask pushes the encrypted request on b1_websock and reads the service's encrypted
            // reply from that same channel.
            Assert.StartsWith("<item systime=\"", run.Ask("b1", "<item channel=\"log\" cmd=\"getsystime\"/>"));
            // The alive message comes on the machine's _sysalive channel, encrypted.
            Assert.StartsWith("<item alivetime=\"", run.Read(run.Channel("_sysalive")));
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBrowserWritesABackupSetAndTheSettings(bool webSock)
        {
            run.Start(webSock);
            // The default set's name is bound to the profile, so each profile has its own.
            string set = "Default BackupSet_" + run.Profile;
            if (webSock)
            {
                run.OpenWebSockBrowser();
                // Send does not wait for an answer; the results are checked below by polling the
                // files the service writes.
                run.Send("defaultbackupset", new JArray(new JObject { { "path", "/srv/rm/docs/" } }, new JObject { { "path", "/srv/rm/a.txt" } }));
                run.Send("settings", new JObject { { "chk_pwroff", "Yes" }, { "txt_mpc", "office pc" }, { "fail_val", "7" } });
            }
            else
            {
                run.OpenBrowser("b1");
                // Reading b1's first progress push shows the service is serving b1 before any
                // request is pushed.
                Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
                // The set's paths are stored on the relay under the set's key; the request names the set.
                run.Browser("push", "cname", run.Channel(set), "content", Util.EncryptContent("/srv/rm/docs/\r\n/srv/rm/a.txt"), "ps", "1");
                // The request carries only the set's name; the service takes the paths from the
                // set's channel pushed just before.
                run.Browser("push", "cname", run.Channel("b1_req"), "content", Util.EncryptContent("<item channel=\"backupset\" name=\"" + set + "\"/>"));
                // The settings item: chk_pwroff, txt_mpc and fail_val are the keys whose results
                // are checked below.
                run.Browser("push", "cname", run.Channel("b1_req"), "content", Util.EncryptContent("<item channel=\"settings\" chk_pwroff=\"Yes\" txt_mpc=\"office pc\" fail_val=\"7\"/>"));
            }

            var paths = new System.Collections.Generic.List<string>();
            var util = new Util(run.Local, run.ExeFolder, run.Profile);
            // Polls until the set file can be read and holds both paths; the order must match the
            // order sent.
            Assert.True(RelayRun.WaitFor(() => util.ReadBackupSetContent(set, RelayRun.User, ref paths) && paths.Count == 2, 30), "the set was not written");
            Assert.Equal(new[] { "/srv/rm/docs/", "/srv/rm/a.txt" }, paths);
            // The computer name comes before the failure limit: both are written.
            Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("FailPercentValue") == "7", 30), "the settings were not written");
            // chk_pwroff=Yes is stored as SHUTDOWN in the common INI.
            Assert.Equal("Yes", run.ReadCommonIni("SHUTDOWN"));
            // GetCompName returns "OFFICE PC" for the "office pc" sent, so the name is read back
            // in upper case.
            Assert.Equal("OFFICE PC", util.GetCompName(RelayRun.User));
        }
    
        [Fact]
        public void TheBrowserReadsTheDefaultAndTheLocalBackupSetOverTheWebSocket()
        {
            // A set folder with two files of 3 and 4 bytes: its statistics should give size 7 and
            // count 2.
            string folder = System.IO.Path.GetTempPath() + "rmset" + Guid.NewGuid().ToString("N") + "/";
            System.IO.Directory.CreateDirectory(folder + "docs");
            System.IO.File.WriteAllText(folder + "docs/a.txt", "abc");
            System.IO.File.WriteAllText(folder + "docs/b.txt", "defg");
            string set = "Default BackupSet_" + run.Profile, local = "LocalBackupSet_" + run.Profile;
            var util = new Util(run.Local, run.ExeFolder, run.Profile);
            // The set exists before the service starts, so the start enumerates it and writes
            // <set>_stats.xml.
            util.WriteBackupSetXML(set, RelayRun.User, run.Profile, BackupSetType.BACKUPSET);
            // The path is stored with a trailing backslash, and the answer below must return it
            // unchanged.
            util.WriteBackupSetContent(set, RelayRun.User, folder + "docs\\");
            try
            {
                run.Start(true);
                run.OpenWebSockBrowser();
                // The start enumerates the listed sets: the statistics give each path its size and count.
                Assert.True(RelayRun.WaitFor(() => System.IO.File.Exists(run.Account + set + "_stats.xml"), 30), "the set was not enumerated");
                // Asked by name, the default set comes back with the channeltype defaultbackupset.
                JObject answer = run.AskWebSock("getdefaultbkpset", new JObject { { "name", set } });
                Assert.Equal("defaultbackupset", (string)answer["channeltype"]);
                // 3 + 4 = 7 bytes over 2 files, taken from the statistics the start wrote.
                Assert.Equal(new[] { folder + "docs\\", "7", "2" }, new[] { (string)answer["content"][0]["path"], (string)answer["content"][0]["size"], (string)answer["content"][0]["count"] });

                // A set written since has no statistics yet: its paths; no name asks for the profile's local set.
                util.WriteBackupSetXML(local, RelayRun.User, run.Profile, BackupSetType.LOCALBACKUPSET);
                // The local set is written after the start, so it has no statistics and only its
                // path is checked.
                util.WriteBackupSetContent(local, RelayRun.User, folder + "docs/a.txt");
                // An empty name is enough to get the profile's local set.
                answer = run.AskWebSock("getlocalbkpset", new JObject { { "name", "" } });
                Assert.Equal("localbackupset", (string)answer["channeltype"]);
                Assert.Equal(folder + "docs/a.txt", (string)answer["content"].Single()["path"]);
            }
            finally
            {
                // The set's folder is removed whether or not the asserts passed; RelayRun removes
                // the account's set files.
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheBrowserReadsTheSettingsByGetConfigOverTheWebSocket()
        {
            run.Start(true);
            run.OpenWebSockBrowser();
            // GET_CONFIG is answered with a settings frame whose txt_mpc is the computer name
            // GetCompName reads.
            JObject answer = run.AskWebSock("GET_CONFIG", new JObject());
            Assert.NotNull(answer);
            Assert.Equal("settings", (string)answer["channeltype"]);
            Assert.Equal(new Util(run.Local, run.ExeFolder, run.Profile).GetCompName(RelayRun.User), (string)answer["content"]["txt_mpc"]);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBrowserReadsALocalFolderAndTheLogsAndDeletesALog(bool webSock)
        {
            // A folder holding a subfolder and a file, so the tree view must list both kinds.
            string tree = System.IO.Path.GetTempPath() + "rmtree" + Guid.NewGuid().ToString("N") + "/";
            System.IO.Directory.CreateDirectory(tree + "docs");
            System.IO.File.WriteAllText(tree + "a.txt", "a");
            // The session log exists before the start; the log list, the detail and the delete
            // below all refer to it.
            run.WriteSessionLog("rm1.xml", "/srv/a.txt");
            try
            {
                run.Start(webSock);
                string folder, logs, detail, deleted;
                if (webSock)
                {
                    run.OpenWebSockBrowser();
                    // Tree view, log list, log detail, then delete; the delete comes last because
                    // the detail needs the log.
                    folder = run.AskWebSock("treeview", new JObject { { "name", tree } })["content"].ToString();
                    logs = run.AskWebSock("getlog", new JObject())["content"].ToString();
                    detail = run.AskWebSock("logdetail", new JObject { { "filename", "rm1.xml" }, { "operation", "Backup" } })["content"].ToString();
                    deleted = run.AskWebSock("logdelete", new JObject { { "filename", "rm1.xml" }, { "operation", "Backup" } })["content"].ToString();
                }
                else
                {
                    run.OpenBrowser("b1");
                    // The same four requests as XML items on the long-poll channel; the list asks
                    // for one day of logs.
                    folder = run.Ask("b1", "<item channel=\"treeview\" name=\"" + tree + "\"/>");
                    logs = run.Ask("b1", "<item channel=\"log\" noofdays=\"1\"/>");
                    detail = run.Ask("b1", "<item channel=\"log\" filename=\"rm1.xml\" operation=\"Backup\"/>");
                    deleted = run.Ask("b1", "<item channel=\"log\" cmd=\"logdelete\" filename=\"rm1.xml\" operation=\"Backup\"/>");
                }
                Assert.Contains("docs", folder);
                Assert.Contains("a.txt", folder);
                Assert.Contains("rm1.xml", logs);
                Assert.Contains("/srv/a.txt", detail);
                // A successful delete answers "success" in WebSocket mode and <item cmd="ok"/> in
                // long-poll mode.
                Assert.Equal(webSock ? "success" : "<item cmd=\"ok\"/>", deleted);
                // The delete removes the summary file from the profile's LOGXML folder.
                Assert.False(System.IO.File.Exists(run.Session + "LOGXML/rm1.xml"));
            }
            finally
            {
                System.IO.Directory.Delete(tree, true);
            }
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheGuisProgressAndResultReachTheBrowser(bool webSock)
        {
            run.Start(webSock);
            if (webSock)
                run.OpenWebSockBrowser();
            else
            {
                run.OpenBrowser("b1");
                Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
            }
            // The test connects as the GUI, which sends progress to the service over TCP for the
            // browser to receive.
            using (var gui = run.ConnectAsTheGui())
            {
                // The progress is sent both as XML Contents and as a dictionary, because each mode
                // forwards a different form.
                gui.Send(new IDComponent.TCP.ProgressResponse
                {
                    ProfileName = run.Profile, OpType = IDComponent.TCP.OpType.BACKUP, Contents = "<item desc=\"rm progress\"/>",
                    JObjectContent = new System.Collections.Generic.Dictionary<string, string> { { "desc", "rm progress" } },
                });
                if (!webSock)
                    Assert.Equal("<item desc=\"rm progress\" prgtype=\"1\" gid=\"0\"/>", run.Read(run.Channel("b1_progress")));
                else
                    Assert.Equal("rm progress", (string)NextProgressFrame()["desc"]);

                // The backup's result (its session log written) ends the progress.
                run.WriteSessionLog("rm2.xml", "/srv/b.txt");
                // A successful backup result of the profile's user: both modes are expected to
                // send the "?stop" progress.
                gui.Send(new IDComponent.TCP.BackupRestoreResult { ProfileName = run.Profile, UserName = RelayRun.User, OpType = "backup", Result = true });
                if (!webSock)
                    Assert.Equal("<item desc=\"?stop\" prgtype=\"1\" gid=\"0\"/>", run.Read(run.Channel("b1_progress")));
                else
                    Assert.Equal("?stop", (string)NextProgressFrame()["desc"]);
            }
        }

        /// <summary>
        /// Polls the relay's received frames for up to 20 s for the first one whose channeltype is
        /// "progress", checks prgtype is "1" and returns its content.
        /// </summary>
        private JToken NextProgressFrame()
        {
            JObject progress = null;
            Assert.True(RelayRun.WaitFor(() => (progress = run.Browser("recv").OfType<JObject>().FirstOrDefault(f => (string)f["channeltype"] == "progress")) != null, 20), "no progress frame");
            Assert.Equal("1", (string)progress["content"]["prgtype"]);
            return progress["content"];
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBrowserStartsABackupThroughTheGui(bool webSock)
        {
            // The profile's local backup drive: the local set's destination is on it.
            new Util(run.Local, run.ExeFolder, run.Profile).WriteUserProfile(run.Common, IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "PortableDrive", "F");
            // PortableDrive F is set in the common INI before the start, so the local set's
            // destination lies on F.
            run.Start(webSock);
            // The local set's name, bound to the profile like the default set's.
            string set = "LocalBackupSet_" + run.Profile;
            if (webSock)
                run.OpenWebSockBrowser();
            else
            {
                run.OpenBrowser("b1");
                Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
            }
            using (var gui = run.ConnectAsTheGui())
            {
                // The GUI makes itself known to the service with its profile.
                gui.Send(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.ServiceTester, "gui") { ProfileName = run.Profile });
                // The service's reply to the GUI's ServiceTester command must arrive before the
                // browser asks for a backup, so the request is sent only once the service has
                // answered the GUI.
                Assert.NotNull(gui.Receive("TCPCommand", 10));
                if (webSock)
                    run.Send("TYPE_JSON_PROGRESS", new JObject { { "backupsetname", set } });
                else
                    run.Browser("push", "cname", run.Channel("b1_progress"), "content", Util.EncryptContent("<item backupsetname=\"" + set + "\"/>"));
                // The service is expected to tell the GUI to begin a backup within 30 s; the
                // command's set and command line are checked below.
                JObject command = gui.Receive("ApplicationCommand", 30);
                Assert.NotNull(command);
                Assert.Equal((int)IDComponent.TCP.ApplicationCommands.ApplicationCommand_BeginBackupProcess, (int)command["Command"]);
                Assert.Equal(set, (string)command["BackupSetName"]);
                Assert.Contains(set, (string)command["CommandLine"]);
                // The command line holds the destination F:\BriveDorLocal\<user>\, built from
                // PortableDrive F.
                Assert.Contains("F:\\BriveDorLocal\\" + RelayRun.User + "\\", (string)command["CommandLine"]);
                // Starting the backup from the browser also sets BKPSUMMARYMSG to 1 in the common
                // INI.
                Assert.Equal("1", run.ReadCommonIni("BKPSUMMARYMSG"));
            }
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheAccessStatusTheBrowserSetDisablesAndBlocksTheProfile(bool webSock)
        {
            // The callback runs after the relay starts and before the service does, so the service
            // finds the access status when it starts. WebSocket mode keeps it as dk/blc in the db
            // table userinformation; long-poll mode keeps it on the _accstatus channel with ps=1.
            run.Start(webSock, () =>
            {
                if (webSock)
                    run.Browser("db", "table", "userinformation", "aname", RelayRun.User, "mid", run.Uuid, "pname", run.Profile, "content", "{\"dk\":\"1\",\"blc\":\"2\"}");
                else
                    run.Browser("push", "cname", run.Channel("_accstatus"), "content", Util.EncryptContent("<item disable=\"1\" block=\"2\"/>"), "ps", "1");
            });
            // A block of 2 is expected as RemoteLogout=2, and a disable of 1 as RemoteManage=0.
            Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("RemoteLogout") == "2", 40), "not blocked");
            Assert.Equal("0", run.ReadServerIni("RemoteManage"));
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheServiceStoresTheBackupSetsTheScheduleAndTheSettingsOnTheServer(bool webSock)
        {
            string set = "Default BackupSet_" + run.Profile;
            var util = new Util(run.Local, run.ExeFolder, run.Profile);
            // The default set is written before the start, so the service has a set to store on
            // the relay.
            util.WriteBackupSetXML(set, RelayRun.User, run.Profile, BackupSetType.BACKUPSET);
            util.WriteBackupSetContent(set, RelayRun.User, "/srv/rm/docs/");
            run.Start(webSock);

            string key = RelayRun.User + "/" + run.Uuid + "/" + run.Profile;
            // Reads what the service stored: db[key][name] in WebSocket mode, or the store entry
            // of the machine's channel <name> in long-poll mode.
            Func<string, JToken> stored = name => webSock ? run.Browser("state")["db"][key]?[name] : run.Browser("state")["store"][run.Channel(name)];
            // The config or _archivecleanup entry is taken as the sign that the service has stored
            // its data.
            Assert.True(RelayRun.WaitFor(() => stored(webSock ? "config" : "_archivecleanup") != null, 40), "nothing stored");
            if (webSock)
            {
                // The set's content is its paths, or once its statistics are written a compressed
                // text (GetJsonBackupsetData): the name is what both give.
                Assert.Equal(set, (string)stored("backupset").Single()["bkpsetname"]);
                Assert.Equal(util.GetCompName(RelayRun.User), (string)stored("settings")[0]["txt_mpc"]);
                Assert.NotNull(stored("scheduler"));
            }
            else
            {
                // Long-poll values are stored encrypted and decrypted here before the checks.
                Assert.Contains("/srv/rm/docs/", Util.DecryptContent((string)stored(set)));
                Assert.Contains("txt_mpc=\"" + util.GetCompName(RelayRun.User) + "\"", Util.DecryptContent((string)stored("_setting")));
                Assert.NotNull(stored("_sch"));
            }
        }
    
        /// <summary>
        /// The INI's path relative to a base folder (IBCOMMON\&lt;ini name&gt;); InstallFlag reads
        /// it under run.Local.
        /// </summary>
        private static string InstallIni
        {
            get { return IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"); }
        }

        private string InstallFlag()
        {
            string value = string.Empty;
            // Reads REMOTEINSTALL, which the install request sets to 1 and the next start sets
            // back to 0.
            new Util(run.Local, run.ExeFolder).ReadUserProfile(run.Local, InstallIni, IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "REMOTEINSTALL", ref value);
            return value;
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void TheBrowserReinstallsTheAppAndTheNextStartLaunchesIt(bool webSock, bool blockProfile)
        {
            // With the profile blocked, the next start launches the tray (here the GUI stand-in under
            // the tray's name) and the main program as that profile.
            if (blockProfile)
                System.IO.File.Copy(run.ExeFolder + "BriveDor.exe", run.ExeFolder + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("StrTrayExeName"), true);
            // The download server (the upload-server stand-in) serves a program that records its
            // arguments as the setup.
            string downloads = System.IO.Path.GetTempPath() + "rmsetup" + Guid.NewGuid().ToString("N") + "/";
            // The downloaded setup and the file that records its arguments are both in the temp
            // folder; the finally block removes them.
            string setup = System.IO.Path.GetTempPath() + "BriveDorSetup.exe", ran = System.IO.Path.GetTempPath() + "StopExe_ran.txt";
            System.IO.Directory.CreateDirectory(downloads + "setup");
            // The served setup is a copy of the BriveDorStop program, which writes its arguments
            // to StopExe_ran.txt.
            System.IO.File.Copy(run.ExeFolder + "BriveDorStop.exe", downloads + "setup/BriveDorSetup.exe");
            string script = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/UploadServer/upload_server.py"));
            // Starts the download server on port 9443; ReadLine waits for its first output line
            // before the test goes on.
            var server = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("python3", script + " --port 9443 --dir " + downloads) { UseShellExecute = false, RedirectStandardOutput = true });
            System.Diagnostics.Process gui = null;
            try
            {
                server.StandardOutput.ReadLine();
                // Set before Start, so the download server's certificate joins the relay's in the
                // service's trusted store.
                run.AlsoTrusted = System.IO.Path.GetTempPath() + "BriveDorUploadServer/cert.pem";
                run.Start(webSock);
                // The main program (the GUI stand-in beside the service) runs for this profile, held
                // at its start by Mono's debugger agent so that it keeps running.
                gui = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "--debugger-agent=transport=dt_socket,server=y,suspend=y,address=127.0.0.1:0 " + run.ExeFolder + "BriveDor.exe") { UseShellExecute = false });
                if (webSock)
                {
                    run.OpenWebSockBrowser();
                    if (blockProfile)
                        run.Send("settings", new JObject { { "chk_blockprf", "1" } });
                    // The install request; in long-poll mode it is pushed on b1_req as an item
                    // instead.
                    run.Send("startstop", new JObject { { "cmd", "install" } });
                }
                else
                {
                    run.OpenBrowser("b1");
                    Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
                    run.Browser("push", "cname", run.Channel("b1_req"), "content", Util.EncryptContent("<item channel=\"startstop\" cmd=\"install\"/>"));
                }
                // The setup must have been run with "/silent /remote" within 40 s.
                Assert.True(RelayRun.WaitFor(() => System.IO.File.Exists(ran) && System.IO.File.ReadAllText(ran).Contains("/silent /remote"), 40), "the setup did not run");
                Assert.Equal("1", InstallFlag());
                string profiles = string.Empty;
                new Util(run.Local, run.ExeFolder).ReadUserProfile(run.Local, InstallIni, IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "LAUNCHPROFILES", ref profiles);
                // LAUNCHPROFILES names the profile whose main program was running at the install.
                Assert.Equal(Environment.UserName, profiles);

                // The next start launches the main program again for the profiles listed.
                gui.Kill();
                // The main program must be gone before the restart, so the new start sees it as
                // not running.
                gui.WaitForExit();
                // Stopping and starting the service again gives the next start that takes up the
                // pending install.
                run.StopService();
                run.StartService();
                // The start is expected to take up the install and set REMOTEINSTALL back to 0.
                Assert.True(RelayRun.WaitFor(() => InstallFlag() == "0", 40), "the next start did not take the install");
                // The launched main program writes started.log in the service's folder.
                Assert.True(RelayRun.WaitFor(() => System.IO.File.Exists(run.ExeFolder + "started.log"), 40), "the main program was not launched");
                if (blockProfile)
                    Assert.True(RelayRun.WaitFor(() => System.IO.File.ReadAllText(run.ExeFolder + "started.log").Contains("mininstall"), 40), "the tray was not launched");
                // INSTALLEDDATE is today's date in MM/dd/yyyy, formatted with the invariant
                // culture.
                Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), run.ReadCommonIni("INSTALLEDDATE"));
            }
            finally
            {
                // Cleanup runs even after a failed assert: the held program, the download server
                // and the temp files.
                if (gui != null && !gui.HasExited)
                    gui.Kill();
                server.Kill();
                server.WaitForExit();
                System.IO.Directory.Delete(downloads, true);
                System.IO.File.Delete(setup);
                System.IO.File.Delete(ran);
            }
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnAdoptionRequestForThisDeviceLogsTheAccountOut(bool webSock)
        {
            // Another machine adopts this one (its device id, machine and profile).
            run.ServerIni("DeviceId", "dev1");
            // In long-poll mode the adoption request, with did matching the DeviceId set above, is
            // on the account's browser channel before the service starts; in WebSocket mode it is
            // sent as a frame after the browser joins.
            run.Start(webSock, () =>
            {
                if (!webSock)
                    run.Browser("cbpush", "cname", RelayRun.User + "_browser", "did", "dev1", "mid", run.Uuid, "pname", run.Profile, "dtime", Now.ToString());
            });
            if (webSock)
            {
                run.OpenWebSockBrowser();
                run.Send("adoption", new JObject());
            }
            // Adoption of this device sets AdoptLogout=1 in the account's server settings.
            Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("AdoptLogout") == "1", 40), "not logged out");
            if (!webSock)
                Assert.True(RelayRun.WaitFor(() => !run.Browser("state")["store"][RelayRun.User + "_browser"]["device"].HasValues, 10), "the request stayed on the server");
        }
    
        [Fact]
        public void ALoginAfterTheAccountWasStoppedStartsItsChannelsAgain()
        {
            // A cancelled account stops the profile's channels; the same user signs in again once it is back.
            run.ServerIni("ACCSTATUS", "C");
            // Long-poll only: with ACCSTATUS "C" the service is expected to write
            // ACCSTATUS_<user>=stop.
            run.Start(false);
            Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("ACCSTATUS_" + RelayRun.User) == "stop", 40), "not stopped");
            // The status is cleared before the login, so the GUI's LoginCommand for the same user
            // starts the channels again.
            run.ServerIni("ACCSTATUS", string.Empty);
            using (var gui = run.ConnectAsTheGui())
                gui.Send(new IDComponent.TCP.LoginCommand { Contents = RelayRun.User, PreviousUser = RelayRun.User, ProfileName = run.Profile });
            // The login is expected to clear ACCSTATUS_<user>.
            Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("ACCSTATUS_" + RelayRun.User) == string.Empty, 20), "still stopped");
            // b1's first progress push shows the channels are served again.
            run.OpenBrowser("b1");
            Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheUserAndMasterPropagationChannelsSetTheSettings(bool webSock)
        {
            run.Start(webSock);
            if (webSock)
            {
                // The WebSocket mode has no master channel: the account's policy comes as a frame.
                run.OpenWebSockBrowser();
                // The policy frame carries each setting as JSON holding its value and a time.
                run.Send("policy", new JObject { { "settings", new JArray(new JObject { { "chk_pwroff", "{\"value\":\"Yes\",\"time\":\"100\"}" } }) } });
            }
            else
            {
                run.OpenBrowser("b1");
                Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
                // The user's own propagation channel sets chk_pwroff, which is read back as
                // SHUTDOWN.
                run.Browser("push", "cname", RelayRun.User + "_prop", "content", Util.EncryptContent("<item type=\"set\" id=\"1\" key=\"chk_pwroff\" value=\"Yes\"/>"));
                // The master group channel: a first line naming the target users ("all"), then a
                // set item for fail_val, read back as FailPercentValue=9.
                run.Browser("push", "cname", RelayRun.User + "_master_prop_grp", "content", Util.EncryptContent("<item pusers=\"all\"/>\r\n<item type=\"set\" id=\"1\" key=\"fail_val\" value=\"9\"/>"));
                Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("FailPercentValue") == "9", 40), "the master channel's setting was not written");
            }
            Assert.True(RelayRun.WaitFor(() => run.ReadCommonIni("SHUTDOWN") == "Yes", 30), "the propagated setting was not written");
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheAlertsOfAFailedBackupReachTheServer(bool webSock)
        {
            // The last backup's status and error are set before the start; the error code must
            // show up in the alerts sent.
            run.ServerIni("LastBackupStatus", "1_0");
            run.ServerIni("LastBackupError", "105");
            run.Start(webSock);
            string key = RelayRun.User + "/" + run.Uuid + "/" + run.Profile;
            string alerts = null;
            // Long-poll: with the alive time to the admin; WebSocket: the minute's alert update.
            Assert.True(RelayRun.WaitFor(() =>
            {
                JToken state = run.Browser("state");
                // WebSocket mode sends the alerts Base64-encoded in userinformation[0].alert;
                // long-poll mode sends them encrypted as "as" on the machine entry.
                string sent = (string)(webSock ? state["db"][key]?["userinformation"]?[0]?["alert"] : state["machines"][key]?["as"]);
                alerts = sent == null ? null : webSock ? Util.ConvertFromBase64(sent) : Util.DecryptContent(sent);
                return alerts != null;
            }, 80), "no alerts");
            Assert.Contains("105", alerts);
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBrowserReadsTheLocalBackupSizeSetsTheBackupDriveAndSendsAnErrorReport(bool webSock)
        {
            // The account's local backup size file, whose value the browser reads back.
            System.IO.File.WriteAllText(run.Account + "lsize.txt", "2048");
            run.Start(webSock);
            string size, drive, report;
            if (webSock)
            {
                run.OpenWebSockBrowser();
                size = (string)run.AskWebSock("bkplocsize", new JObject())["content"];
                // The drive label "USB Disk [F]" is expected to store PortableDrive=F and
                // PortableType=WifiMap in the common INI.
                drive = (string)run.AskWebSock("setdrive", new JObject { { "drive", "USB Disk [F]" } })["content"];
                report = (string)run.AskWebSock("errorreport", new JObject { { "email", "" }, { "cno", "" }, { "tno", "" }, { "msg", "help" } })["content"];
            }
            else
            {
                run.OpenBrowser("b1");
                size = run.Ask("b1", "<item channel=\"log\" cmd=\"getlsize\"/>");
                drive = run.Ask("b1", "<item channel=\"log\" cmd=\"setdrive\" drive=\"USB Disk [F]\"/>");
                report = run.Ask("b1", "<item channel=\"log\" cmd=\"senderr\" msg=\"help\"/>");
            }
            Assert.Equal(webSock ? "2048" : "<item lsize=\"2048\"/>", size);
            Assert.Equal(webSock ? "success" : "<item cmd=\"ok\"/>", drive);
            // The error report answers the same way as the drive change in each mode.
            Assert.Equal(drive, report);
            Assert.Equal("F", run.ReadCommonIni("PortableDrive"));
            Assert.Equal("WifiMap", run.ReadCommonIni("PortableType"));
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBrowserWritesTheArchiveCleanupAndTheScheduleOrTheLocks(bool webSock)
        {
            string schedules = run.Common + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            // The schedule file is saved before the test and restored or deleted in the finally
            // block.
            string kept = System.IO.File.Exists(schedules) ? System.IO.File.ReadAllText(schedules) : null;
            try
            {
                run.Start(webSock);
                string set = "Default BackupSet_" + run.Profile;
                if (webSock)
                {
                    run.OpenWebSockBrowser();
                    run.Send("archivecleanup", new JObject { { "arch_cleanup_checked", "1" }, { "freq_days", "30" }, { "freq_percent", "10" } });
                    // The locks value arrives as JSON with a value and a time; the value 0101 is
                    // written to the account's adminall file.
                    run.Send("lockinfo", new JArray(new JObject { { "lockinfo", "{\"value\":\"0101\",\"time\":\"100\"}" } }));
                    Assert.True(RelayRun.WaitFor(() => System.IO.File.Exists(run.Account + "adminall") && System.IO.File.ReadAllText(run.Account + "adminall") == "0101", 20), "the locks were not written");
                }
                else
                {
                    run.OpenBrowser("b1");
                    Assert.NotNull(run.Read(run.Channel("b1_progress"), false));
                    run.Browser("push", "cname", run.Channel("b1_req"), "content", Util.EncryptContent("<item channel=\"archivecleanup\" cmd=\"cleanup\" arch_cleanup_checked=\"1\" freq_days=\"30\" freq_percent=\"10\"/>"));
                    // The first record deletes its own schedule only.
                    run.Browser("push", "cname", run.Channel("b1_req"), "content", Util.EncryptContent("<item channel=\"scheduler\" bksetname=\"Other\" freq=\"\"/>\r\n<item channel=\"scheduler\" bksetname=\"" + set + "\" email=\"rm@example.com\"/>"));
                    // Waits until the schedule file holds the e-mail address of the second record.
                    Assert.True(RelayRun.WaitFor(() => System.IO.File.Exists(schedules) && System.IO.File.ReadAllText(schedules).Contains("rm@example.com"), 30), "the schedule was not written");
                    Assert.Contains("bksetname=\"" + set + "\"", System.IO.File.ReadAllText(schedules));
                }
                // freq_percent, arch_cleanup_checked and freq_days are expected as
                // AutoSyncPercent, AUTOSYNC and AutoSyncDays.
                Assert.True(RelayRun.WaitFor(() => run.ReadServerIni("AutoSyncPercent") == "10", 30), "the archive cleanup was not written");
                Assert.Equal("1", run.ReadServerIni("AUTOSYNC"));
                Assert.Equal("30", run.ReadServerIni("AutoSyncDays"));
            }
            finally
            {
                if (kept == null)
                    System.IO.File.Delete(schedules);
                else
                    System.IO.File.WriteAllText(schedules, kept);
            }
        }
    
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheBrowsersRestoreRequestReachesTheGui(bool webSock)
        {
            try
            {
                run.Start(webSock);
                if (webSock)
                    run.OpenWebSockBrowser();
                else
                    run.OpenBrowser("b1");
                using (var gui = run.ConnectAsTheGui())
                {
                    // The GUI announces its profile and waits for the reply, so the restore
                    // request below can reach it.
                    gui.Send(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.ServiceTester, "gui") { ProfileName = run.Profile });
                    Assert.NotNull(gui.Receive("TCPCommand", 10));
                    string destination, restore;
                    if (webSock)
                    {
                        // The destination is set first, then the restore of one file to it.
                        destination = (string)run.AskWebSock("setpath", new JObject { { "path", "/srv/rm/restore" } })["content"];
                        restore = (string)run.AskWebSock("restore", new JObject { { "content", "/srv/rm/docs/a.txt" }, { "path", "/srv/rm/restore" }, { "IsSnapShotRestore", "0" } })["content"];
                    }
                    else
                    {
                        destination = run.Ask("b1", "<item channel=\"restore\" cmd=\"setpath\" path=\"/srv/rm/restore\"/>");
                        restore = run.Ask("b1", "<item channel=\"restore\" cmd=\"restore\" content=\"/srv/rm/docs/a.txt\" path=\"/srv/rm/restore\"/>");
                    }
                    Assert.Equal(webSock ? "success" : "<item cmd=\"ok\"/>", destination);
                    Assert.Equal(destination, restore);
                    // The destination is written to IBCOMMON\RestoreDestination.txt in UTF-16, and
                    // the finally block deletes it.
                    Assert.Equal("/srv/rm/restore", System.IO.File.ReadAllText(run.Common + "RestoreDestination.txt", System.Text.Encoding.Unicode));
                    // The restore reaches the GUI as an ApplicationCommand whose command line
                    // holds the destination.
                    JObject command = gui.Receive("ApplicationCommand", 30);
                    Assert.NotNull(command);
                    Assert.Contains("/srv/rm/restore", (string)command["CommandLine"]);
                }
            }
            finally
            {
                System.IO.File.Delete(run.Common + "RestoreDestination.txt");
            }
        }
    }
}
