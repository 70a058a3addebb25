using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using IDComponent.AppResource;
using IDComponent.Utility;
using Newtonsoft.Json.Linq;

namespace Tests.RemoteManagement
{
    /// <summary>
    /// The service (001 with 002's channels) against the relay stand-in on 127.0.0.1:443: this
    /// profile signed in to the account "rmuser", the relay's address in the account's settings, the
    /// service under mono-service. The test acts as the browser through the relay's /browser/ calls.
    /// Dispose stops the service and the relay and restores the data.
    /// </summary>
    public class RelayRun : IDisposable
    {
        public const string User = "rmuser";
        public readonly string Local, Common, Account, Profile = Environment.UserName;
        public readonly string ExeFolder = Tests.BrimeRel.ServiceStartTests.CopyOfTheService();
        public readonly string Uuid;
        private readonly System.Collections.Generic.Dictionary<string, string> kept = new System.Collections.Generic.Dictionary<string, string>();
        private readonly string relayFolder = Path.GetTempPath() + "BriveDorRelay/";
        private readonly string lockFile = Path.Combine(Path.GetTempPath(), "brimerel-rm-" + Guid.NewGuid().ToString("N") + ".lock");
        private Process relay;

        /// <summary>A certificate the service trusts besides the relay's (PEM file), set before Start.</summary>
        public string AlsoTrusted;
        private string relayCertificate;
        private int requests;

        public RelayRun()
        {
            ResourceDictionary.Resources.LoadResources(1);
            Local = Util.GetLocalPath();
            Common = Local + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            Account = Common + User + "\\";
            // The common INI, the profile list and the profile's counters of what the web console
            // propagated: as they were before the test.
            foreach (string file in new[] { Common + ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                Common + "ProfileNames.txt", Common + Profile + "\\remotemanage.ini", Common + Profile + "\\mprop.ini" })
                kept[file] = File.Exists(file) ? File.ReadAllText(file) : null;
            Uuid = new Util(Local, ExeFolder).GetUUID(true);
            Directory.CreateDirectory(Account);
            new Util(Local, ExeFolder, Profile).WriteUserProfile(Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", User);
            // The profile list the programs write at sign-in.
            new Util(Local, ExeFolder).WriteProfileNames();
            File.WriteAllText(Account + User + ".txt", Util.EncryptPwd("secret"), Encoding.Unicode);
            ServerIni("NOTIFYSERVERIP_RM_HTTPS", "127.0.0.1");
        }

        /// <summary>The profile's Session folder (removed on Dispose).</summary>
        public string Session
        {
            get { return Common + Profile + "/Session/"; }
        }

        /// <summary>A backup session of the account: its summary (LOGXML) and its detail, one path a line.</summary>
        public void WriteSessionLog(string name, string path)
        {
            Directory.CreateDirectory(Session + "LOGXML");
            Directory.CreateDirectory(Session + "Backup");
            File.WriteAllText(Session + "LOGXML/" + name, "<log optype=\"Backup\" datetime=\"" + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "\" status=\"Success\" files=\"1\" username=\"" + User + "\"/>");
            File.WriteAllText(Session + "Backup/" + name, "header\nheader\n<item path=\"" + path + "\"/>\n", Encoding.Unicode);
        }

        /// <summary>A value of the account's server settings (IBWINSERVER.ini), as the service reads them.</summary>
        public void ServerIni(string key, string value)
        {
            new Util(Local, ExeFolder).WriteUserProfile(Account, ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), key, value);
        }

        public string ReadServerIni(string key)
        {
            string value = string.Empty;
            new Util(Local, ExeFolder).ReadUserProfile(Account, ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), key, ref value);
            return value;
        }

        public string ReadCommonIni(string key)
        {
            string value = string.Empty;
            new Util(Local, ExeFolder, Profile).ReadUserProfile(Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), key, ref value);
            return value;
        }

        /// <summary>
        /// Starts the relay, has Mono trust its certificate, lets the test prepare the relay, then
        /// starts the service in the mode given.
        /// </summary>
        public void Start(bool webSock, Action beforeTheService = null)
        {
            ServerIni("WSSENABLED", webSock ? "1" : "0");
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/Relay/relay.py"));
            relay = Process.Start(new ProcessStartInfo("python3", script + " --port 443") { UseShellExecute = false, RedirectStandardOutput = true });
            relay.StandardOutput.ReadLine();
            relayCertificate = new X509Certificate(relayFolder + "cert.pem").GetCertHashString();
            // The service trusts the relay's certificate in a store of its own (the user store
            // under XDG_CONFIG_HOME), so no other certificate of the user's store is touched.
            File.WriteAllText(relayFolder + "trusted.pem", File.ReadAllText(relayFolder + "cert.pem") + (AlsoTrusted == null ? string.Empty : File.ReadAllText(AlsoTrusted)));
            var sync = new ProcessStartInfo("cert-sync", "--quiet --user " + relayFolder + "trusted.pem") { UseShellExecute = false };
            sync.EnvironmentVariables["XDG_CONFIG_HOME"] = relayFolder + "config";
            Process.Start(sync).WaitForExit();
            if (beforeTheService != null)
                beforeTheService();
            StartService();
        }

        public void StartService()
        {
            var start = new ProcessStartInfo("mono-service", "-l:" + lockFile + " -d:" + ExeFolder + " BrimeRel.exe") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = relayFolder + "config";
            Process.Start(start).WaitForExit();
        }

        public void StopService()
        {
            if (File.Exists(lockFile))
            {
                try { Process.GetProcessById(int.Parse(File.ReadAllText(lockFile).Trim())).Kill(); }
                catch (ArgumentException) { }
                File.Delete(lockFile);
            }
        }

        /// <summary>The name of one of this machine's channels on the relay.</summary>
        public string Channel(string suffix)
        {
            return User + Uuid + Profile + suffix;
        }

        /// <summary>A call of the browser to the relay (/browser/op), with the fields given as name, value, ...</summary>
        public JToken Browser(string op, params string[] fields)
        {
            var values = new NameValueCollection();
            for (int i = 0; i < fields.Length; i += 2)
                values.Add(fields[i], fields[i + 1]);
            using (var client = new BrowserClient { Certificate = relayCertificate })
                return JToken.Parse(Encoding.UTF8.GetString(client.UploadValues("https://127.0.0.1/browser/" + op, values)));
        }

        /// <summary>The browser's connection: it trusts the relay's certificate.</summary>
        private class BrowserClient : WebClient
        {
            public string Certificate;

            protected override WebRequest GetWebRequest(Uri address)
            {
                var request = (HttpWebRequest)base.GetWebRequest(address);
                request.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => certificate.GetCertHashString() == Certificate;
                return request;
            }
        }

        /// <summary>The browser shows this machine's page: it is listed on the account's browser channel, now.</summary>
        public void OpenBrowser(string bid)
        {
            Browser("cbpush", "cname", User + "_browser", "bid", bid, "stage", Uuid + Profile, "time", Util.DatetimeToLong(DateTime.Now).ToString());
        }

        /// <summary>What the service pushed next on a channel for the browser (decrypted unless told); null when nothing came in 40 s.</summary>
        public string Read(string channel, bool encrypted = true)
        {
            string content = null;
            WaitFor(() =>
            {
                JToken reply = Browser("sub", "cname", channel);
                content = (string)reply["type"] != "data" ? null : encrypted ? Util.DecryptContent((string)reply["content"]) : (string)reply["content"];
                return content != null;
            }, 40);
            return content;
        }

        /// <summary>Long-poll mode: a request on the browser's websock channel and the service's answer.</summary>
        public string Ask(string bid, string request)
        {
            Browser("push", "cname", Channel(bid + "_websock"), "content", Util.EncryptContent(request));
            return Read(Channel(bid + "_websock"));
        }

        /// <summary>WebSocket mode: a frame of the browser to the machine's session; its browser id.</summary>
        public string Send(string channelType, object content)
        {
            string bid = "req" + (++requests);
            Browser("send", "frame", new JObject { { "channeltype", channelType }, { "content", JToken.FromObject(content) }, { "bid", bid } }.ToString());
            return bid;
        }

        /// <summary>WebSocket mode: a frame of the browser to the machine's session and the answer that names its browser id.</summary>
        public JObject AskWebSock(string channelType, object content, int seconds = 20)
        {
            string bid = Send(channelType, content);
            JObject answer = null;
            WaitFor(() =>
            {
                foreach (JObject frame in Browser("recv"))
                    if ((string)frame["bid"] == bid)
                        answer = frame;
                return answer != null;
            }, seconds);
            return answer;
        }

        /// <summary>
        /// WebSocket mode: the service's session is open and answers, and a browser joined it (the
        /// answer that follows tells the join was read).
        /// </summary>
        public void OpenWebSockBrowser()
        {
            Assert(WaitFor(() => Browser("state")["sessions"].HasValues, 40), "the service opened no session");
            Assert(WaitFor(() => AskWebSock("systime", new JObject(), 3) != null, 30), "the session does not answer");
            Browser("send", "frame", "{\"channeltype\":\"connected\",\"content\":[{\"gid\":\"gid_web\",\"path\":\"b1\"}],\"bid\":\"b1\"}");
            Assert(AskWebSock("systime", new JObject()) != null, "the session does not answer");
        }

        /// <summary>A program of this profile (the GUI) connected to the service's local port.</summary>
        public Program ConnectAsTheGui()
        {
            int port = int.Parse(System.Text.RegularExpressions.Regex.Match(File.ReadAllText(ExeFolder + "AppResources.ini"), @"(?m)^TCPPort=(\d+)").Groups[1].Value);
            var client = new System.Net.Sockets.TcpClient();
            Assert(WaitFor(() => { try { client.Connect(IPAddress.Loopback, port); return true; } catch (System.Net.Sockets.SocketException) { return false; } }, 20), "the service does not listen");
            return new Program(client);
        }

        /// <summary>The wire of IDComponent.TCP as a program speaks it: one JSON object a line with its class.</summary>
        public class Program : IDisposable
        {
            private readonly System.Net.Sockets.TcpClient client;
            private readonly StreamReader reader;
            private readonly StreamWriter writer;

            public Program(System.Net.Sockets.TcpClient client)
            {
                this.client = client;
                client.GetStream().ReadTimeout = 1000;
                reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
            }

            public void Send(IDComponent.TCP.TCPMessage message)
            {
                JObject line = JObject.FromObject(message);
                line.AddFirst(new JProperty("Class", message.GetType().Name));
                writer.WriteLine(line.ToString(Newtonsoft.Json.Formatting.None));
            }

            /// <summary>The next message of the class given that the service sends; null when none came in time.</summary>
            public JObject Receive(string className, int seconds)
            {
                JObject found = null;
                WaitFor(() =>
                {
                    try
                    {
                        JObject line = JObject.Parse(reader.ReadLine());
                        found = (string)line["Class"] == className ? line : null;
                    }
                    catch (IOException) { }
                    return found != null;
                }, seconds);
                return found;
            }

            public void Dispose()
            {
                client.Close();
            }
        }

        private static void Assert(bool condition, string message)
        {
            Xunit.Assert.True(condition, message);
        }

        public static bool WaitFor(Func<bool> done, int seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                if (done())
                    return true;
                Thread.Sleep(100);
            }
            return done();
        }

        public void Dispose()
        {
            StopService();
            if (relay != null)
            {
                relay.Kill();
                relay.WaitForExit();
            }
            foreach (var file in kept)
                if (file.Value == null)
                    File.Delete(file.Key);
                else
                    File.WriteAllText(file.Key, file.Value);
            Directory.Delete(Account, true);
            Directory.Delete(ExeFolder, true);
            if (Directory.Exists(Session))
                Directory.Delete(Session, true);
        }
    }
}
