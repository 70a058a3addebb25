using System;

namespace IDComponent.Utility
{
    /// <summary>Cleans up the archived files of the accounts that ask for it.</summary>
    public class AutoSync
    {
        public AutoSync(string appPath, string exePath) { }
        public void StartAutoCleanup(string caller) { throw new NotImplementedException(); }
    }

    /// <summary>Merges the local database when the engine asks for it.</summary>
    public class MonitorLDB
    {
        public MonitorLDB(string appPath, string exePath) { }
        public void MonitorForLDBMerge(string guid) { throw new NotImplementedException(); }
    }

    /// <summary>Open-file support: the shadow copies backups read locked files from.</summary>
    public class OpenFile
    {
        public OpenFile(string appPath, string exePath) { }
        public void StartVSS() { throw new NotImplementedException(); }
    }

    /// <summary>Downloads the setup and runs it with the given arguments.</summary>
    public class SetupDownloadManager
    {
        public string CommandlineAgs { get; set; }
        public void DownloadAndInsatll() { throw new NotImplementedException(); }
    }

    public static class ThrottleCPUUsage
    {
        public static void ThrottleProcessCPU(int percent, string processName) { throw new NotImplementedException(); }
    }
}
