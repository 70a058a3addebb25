using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>
    /// Archive cleanup: for each account whose server INI has AUTOSYNC=1, once every AutoSyncDays
    /// days, deletes from its local backup the files whose source is gone from the computer,
    /// unless they are more than AutoSyncPercent percent of the backed-up files. The local backup
    /// keeps each file under the backup destination at its source path without the root. The run
    /// is logged in IBCOMMON\&lt;account&gt;\Log\AutoSync_Log.txt and its date kept as AutoSyncLastRun.
    /// </summary>
    public class AutoSync
    {
        private readonly string appPath;
        private readonly string exePath;
        private readonly string IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        private readonly string IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
        private readonly string ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

        public AutoSync(string appPath, string exePath)
        {
            this.appPath = appPath;
            this.exePath = exePath;
        }

        /// <summary>Checks every signed-in account now, then once an hour.</summary>
        public void StartAutoCleanup(string caller)
        {
            while (true)
            {
                foreach (KeyValuePair<string, string> profile in new Util(appPath, exePath).GetLoggedInProfileUsers())
                {
                    try
                    {
                        Cleanup(new Util(appPath, exePath, profile.Key), profile.Value);
                    }
                    catch (Exception ex)
                    {
                        new Util(appPath, exePath, profile.Key).Write_Trace("AutoSync of " + profile.Value + " (" + caller + "): " + ex.Message);
                    }
                }
                Thread.Sleep(3600000);
            }
        }

        private void Cleanup(Util util, string userName)
        {
            string folder = appPath + IBCOMMON + "\\" + userName + "\\";
            string enabled = string.Empty, days = string.Empty, percent = string.Empty, lastRun = string.Empty;
            util.ReadUserProfile(folder, IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", ref enabled);
            util.ReadUserProfile(folder, IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", ref days);
            util.ReadUserProfile(folder, IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", ref percent);
            util.ReadUserProfile(folder, IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncLastRun", ref lastRun);
            int dayCount, maxPercent;
            DateTime last;
            if (enabled != "1" || !int.TryParse(days, out dayCount) || !int.TryParse(percent, out maxPercent))
                return;
            if (DateTime.TryParse(lastRun, out last) && DateTime.Now < last.AddDays(dayCount))
                return;

            string portablePath = util.GetPortablePath(appPath);
            string portableFile = string.Empty;
            string destination = portablePath + userName + util.BuildBackupDestination(userName, false, ref portableFile, util.GetCompName(userName));
            if (string.IsNullOrEmpty(portablePath) || !Directory.Exists(destination))
            {
                Log(folder, "No local backup at " + destination + "; nothing to clean up.");
                return;
            }
            string root = Path.GetFullPath(destination).TrimEnd(Path.DirectorySeparatorChar);
            string[] backedUp = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
            List<string> gone = backedUp.Where(file => !File.Exists(file.Substring(root.Length))).ToList();
            if (gone.Count * 100 > maxPercent * backedUp.Length)
            {
                Log(folder, string.Format("{0} of {1} backed-up files are gone from the computer, over {2}%: nothing deleted.", gone.Count, backedUp.Length, maxPercent));
            }
            else
            {
                foreach (string file in gone)
                {
                    File.Delete(file);
                    Log(folder, "Deleted " + file);
                }
                Log(folder, string.Format("Archive cleanup deleted {0} of {1} backed-up files.", gone.Count, backedUp.Length));
            }
            util.WriteUserProfile(folder, IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncLastRun", DateTime.Now.ToString("s"));
        }

        private void Log(string accountFolder, string message)
        {
            new Util(appPath, exePath).WriteFile_Append(accountFolder + "Log\\", "AutoSync_Log.txt", "[" + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss") + "] " + message + Environment.NewLine, Encoding.Unicode);
        }
    }

    /// <summary>Merges the local database when the engine asks for it.</summary>
    public class MonitorLDB
    {
        private readonly Util util;

        public MonitorLDB(string appPath, string exePath)
        {
            util = new Util(appPath, exePath);
        }

        /// <summary>The local database merges its own records; this only notes the request.</summary>
        public void MonitorForLDBMerge(string guid)
        {
            util.Write_Trace("LDB merge monitor (" + guid + "): the local database merges its own records.");
        }
    }

    /// <summary>
    /// Open-file support. An engine that meets a file in use asks for a shadow copy: it writes the
    /// folders, one a line, to VSSRequest.txt in the account's open-file folder (the first line of
    /// IBCOMMON\&lt;account&gt;\&lt;openfilepath&gt;, else the data folder, as BackupProcess hands
    /// it to the engine). The service snapshots each folder there and lists "folder&gt;&gt;snapshot"
    /// lines in the OpenFileLaunchStatus file (none for a folder it can't snapshot), then removes
    /// the request. A new request releases the snapshots of the last one.
    /// </summary>
    public class OpenFile
    {
        public const string RequestFile = "VSSRequest.txt";
        private readonly string appPath;
        private readonly string exePath;

        public OpenFile(string appPath, string exePath)
        {
            this.appPath = appPath;
            this.exePath = exePath;
        }

        /// <summary>Starts serving the requests on a background thread, every 2 seconds.</summary>
        public void StartVSS()
        {
            new Thread(ServeRequests) { IsBackground = true }.Start();
        }

        /// <summary>Serves the signed-in accounts' requests every 2 s.</summary>
        public void ServeRequests()
        {
            while (true)
            {
                foreach (string userName in new Util(appPath, exePath).GetLoggedInProfileUsers().Values.Distinct())
                    ServeRequest(userName);
                Thread.Sleep(2000);
            }
        }

        private void ServeRequest(string userName)
        {
            Util util = new Util(appPath, exePath);
            try
            {
                string tempFolder = string.Empty;
                util.Read_File(appPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName + "\\", ResourceDictionary.Resources.GetResource("openfilepath"), ref tempFolder);
                tempFolder = tempFolder.Split('\r', '\n')[0].Trim();
                if (tempFolder.Length == 0)
                    tempFolder = appPath;
                tempFolder = tempFolder.TrimEnd('\\', '/') + "\\";
                if (!File.Exists(tempFolder + RequestFile))
                    return;
                string[] folders = File.ReadAllLines(tempFolder + RequestFile).Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
                string statusFile = tempFolder + ResourceDictionary.Resources.GetResource("OpenFileLaunchStatus");
                if (File.Exists(statusFile))
                    foreach (string line in File.ReadAllLines(statusFile, Encoding.Unicode))
                        if (line.Contains(">>"))
                            VSS.ShadowCopy.DeleteSnapshot(line.Substring(line.IndexOf(">>") + 2));
                StringBuilder status = new StringBuilder();
                foreach (string folder in folders)
                {
                    try
                    {
                        status.AppendLine(folder + ">>" + VSS.ShadowCopy.CreateSnapshot(folder, tempFolder + "VSS"));
                    }
                    catch (Exception ex)
                    {
                        util.Write_Trace("Open-file snapshot of " + folder + " failed: " + ex.Message);
                    }
                }
                File.WriteAllText(statusFile, status.ToString(), Encoding.Unicode);
                File.Delete(tempFolder + RequestFile);
                util.Write_Trace("Open-file snapshots for " + userName + ": " + folders.Length);
            }
            catch (Exception ex)
            {
                util.Write_Trace("Open-file request of " + userName + " failed: " + ex.Message);
            }
        }
    }

    /// <summary>
    /// Downloads the setup from the product's server (resources UtilityServer, SetupDownloadScript)
    /// into the temporary folder and runs it with the given arguments.
    /// </summary>
    public class SetupDownloadManager
    {
        public string CommandlineAgs { get; set; }

        public void DownloadAndInsatll()
        {
            string script = ResourceDictionary.Resources.GetResource("SetupDownloadScript");
            string setup = Path.Combine(Path.GetTempPath(), Path.GetFileName(script));
            using (WebClient client = new WebClient())
                client.DownloadFile("https://" + ResourceDictionary.Resources.GetResource("UtilityServer") + script, setup);
            Process.Start(new ProcessStartInfo(setup, CommandlineAgs ?? string.Empty) { UseShellExecute = false });
        }
    }

    /// <summary>
    /// Limits the CPU a process takes. Windows job objects have no match here: the process runs at
    /// a lower priority under a limit below 100 percent (Idle under 50).
    /// </summary>
    public static class ThrottleCPUUsage
    {
        public static void ThrottleProcessCPU(int percent, string processName)
        {
            ProcessPriorityClass priority = percent >= 100 ? ProcessPriorityClass.Normal : percent >= 50 ? ProcessPriorityClass.BelowNormal : ProcessPriorityClass.Idle;
            foreach (Process process in string.IsNullOrEmpty(processName) ? new[] { Process.GetCurrentProcess() } : Process.GetProcessesByName(processName))
                process.PriorityClass = priority;
        }
    }
}
