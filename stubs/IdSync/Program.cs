using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using CSNamedPipeClient;
using IDComponent.AppResource;
using IDComponent.Utility;
using Sync;

// Stand-in for the sync engine (id_sync.exe <account>), an outside program that the tray starts. It syncs the
// account's sync folder (LocalSyncFolder of its SyncConfig.ini, else its BaseFolder) both ways with a folder that
// stands for the account's online storage, $BRIVEDOR_SYNC_CLOUD/<account> (default /tmp/BriveDorSyncCloud), and
// tells the tray what it does with the status codes the tray parses, a line each on the tray's pipe. From its own
// pipe it takes TBIPC103 (the settings changed: sync now), TBIPC104 (quit) and TBIPC105 (say the status again).
// It reads its settings on every pass: Linked=False ends it (9000), PauseSync pauses it (1063, IsPaused; 1061 on
// resuming), QuotaLimit stops the uploads (5001, then 5003), QuotaUsed gets the online size.
static class Program
{
    static string config, lastStatus = string.Empty;
    static readonly AutoResetEvent wake = new AutoResetEvent(false);

    static void Main(string[] args)
    {
        ResourceDictionary.Resources.LoadResources(1);
        string account = args[0], folder = null;
        config = PathEngine.GetSyncConfigFullFilePath(account);
        string cloud = Path.Combine(Environment.GetEnvironmentVariable("BRIVEDOR_SYNC_CLOUD") ?? "/tmp/BriveDorSyncCloud", account);
        new Thread(Listen) { IsBackground = true }.Start();
        Send("1000||" + account);
        var known = new HashSet<string>(); // the files both sides held after the last pass
        bool paused = false, overQuota = false, first = true;
        for (; ; wake.WaitOne(2000))
        {
            if (Get(ConfigurationKey.Linked) == "false")
            {
                Send("9000||" + account);
                return;
            }
            if (paused != (Get(ConfigurationKey.PauseSync) == "true"))
            {
                paused = !paused;
                UserSettingsReaderWriter.SetConfigurationValue(config, ConfigurationKey.IsPaused, paused.ToString());
                Send(paused ? "1063||Paused" : "1061");
                first |= !paused; // says its status again
            }
            if (paused)
                continue;
            string now = UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.LocalSyncFolder);
            if (now.Length == 0 || now.Equals(ConfigurationKey.OldSyncFolder.ToString(), StringComparison.OrdinalIgnoreCase))
                now = PathEngine.GetBriveDorSyncExplorerPath(config, account);
            if (now != folder)
            {
                folder = now;
                known.Clear();
                UserSettingsReaderWriter.SetConfigurationValue(config, ConfigurationKey.LocalDirectory, folder);
                UserSettingsReaderWriter.SetConfigurationValue(config, ConfigurationKey.SyncDirectoryPath, folder);
            }
            if (!Directory.Exists(Util.ConvertToUnixPath(folder)))
            {
                Send("7008||" + folder);
                return;
            }
            Directory.CreateDirectory(cloud);
            Dictionary<string, FileInfo> local = Files(Util.ConvertToUnixPath(folder)), online = Files(cloud);
            List<string> up = local.Keys.Where(file => online.ContainsKey(file) ? Newer(local[file], online[file]) : !known.Contains(file)).ToList();
            List<string> down = online.Keys.Where(file => local.ContainsKey(file) ? Newer(online[file], local[file]) : !known.Contains(file)).ToList();
            List<string> removed = known.Where(file => local.ContainsKey(file) != online.ContainsKey(file)).ToList();

            long limit, used = online.Values.Sum(file => file.Length);
            bool over = long.TryParse(UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.QuotaLimit), out limit) && limit > 0
                && used + up.Sum(file => local[file].Length) > limit;
            if (over != overQuota)
                Send((overQuota = over) ? "5001" : "5003");
            if (over)
                up.Clear();
            if (up.Count + down.Count + removed.Count > 0)
                Send("1003||" + (up.Count + down.Count + removed.Count));
            foreach (string file in up)
                Copy("1002", local[file], Path.Combine(cloud, file), file);
            foreach (string file in down)
                Copy("1013", online[file], Path.Combine(Util.ConvertToUnixPath(folder), file), file);
            foreach (string file in removed)
                (local.ContainsKey(file) ? local[file] : online[file]).Delete();
            Report(up, "1010||{0}||{1}||{2}", "1011||{0}");
            Report(down, "1012||{0}||{2}", "1031||{0}");
            Report(removed, "1020||{0}||{2}", "1021||{0}");

            known = new HashSet<string>(Files(Util.ConvertToUnixPath(folder)).Keys.Intersect(Files(cloud).Keys));
            used = Files(cloud).Values.Sum(file => file.Length);
            if (UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.QuotaUsed) != used.ToString())
                UserSettingsReaderWriter.SetConfigurationValue(config, ConfigurationKey.QuotaUsed, used.ToString());
            if (first || up.Count + down.Count + removed.Count > 0)
                Send("1014");
            first = false;
        }
    }

    /// <summary>A setting of the engine's configuration, in lower case.</summary>
    static string Get(ConfigurationKey key)
    {
        return UserSettingsReaderWriter.GetConfigurationValue(config, key).ToLowerInvariant();
    }

    /// <summary>The files under a folder, by their path relative to it ('/' separated).</summary>
    static Dictionary<string, FileInfo> Files(string root)
    {
        return Directory.GetFiles(root, "*", SearchOption.AllDirectories).ToDictionary(file => file.Substring(root.TrimEnd('/').Length + 1), file => new FileInfo(file));
    }

    static bool Newer(FileInfo file, FileInfo than)
    {
        return file.LastWriteTimeUtc > than.LastWriteTimeUtc.AddSeconds(1);
    }

    /// <summary>Copies a file, keeping its time, after saying which and how big ("1002||file||size" up, "1013||..." down).</summary>
    static void Copy(string code, FileInfo from, string to, string file)
    {
        Send(code + "||" + file + "||" + Util.FormatSize(from.Length));
        Directory.CreateDirectory(Path.GetDirectoryName(to));
        from.CopyTo(to, true);
        File.SetLastWriteTimeUtc(to, from.LastWriteTimeUtc);
    }

    /// <summary>One file: its name, its folder and its path; more: their count.</summary>
    static void Report(List<string> files, string one, string many)
    {
        if (files.Count == 1)
            Send(string.Format(one, Path.GetFileName(files[0]), Path.GetFileName(Path.GetDirectoryName(files[0])), files[0]));
        else if (files.Count > 1)
            Send(string.Format(many, files.Count));
    }

    static void Send(string status)
    {
        lastStatus = status;
        try
        {
            new NativeNamedPipeClient(NativeNamedPipeClient.TrayPipeName).SendMessage(status);
        }
        catch (Exception)
        {
            // No tray listens: TBIPC105 asks for the status again.
        }
    }

    static void Listen()
    {
        try
        {
            for (; ; )
                using (var server = new NamedPipeServerStream(NativeNamedPipeClient.EnginePipeName, PipeDirection.In))
                {
                    server.WaitForConnection();
                    var reader = new StreamReader(server);
                    for (string line; (line = reader.ReadLine()) != null;)
                        if (line == "TBIPC104")
                            Environment.Exit(0);
                        else if (line == "TBIPC105")
                            Send(lastStatus);
                        else if (line == "TBIPC103")
                            wake.Set();
                }
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("id_sync: its pipe can't be served: " + ex.Message);
        }
    }
}
