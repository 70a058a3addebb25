using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using BrimeRel;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace Tests.ServiceJobs
{
    /// <summary>
    /// The data the service's jobs run on: the product's data folder with this profile signed in
    /// to the account "jobsuser", restored afterwards; the service as OnStart sets it up; the
    /// upload-server stand-in on the port of the UtilityServer resource.
    /// </summary>
    public class ServiceJobsData : IDisposable
    {
        public const string User = "jobsuser";
        public readonly string Local, Common, Account, ProfileFolder, Profile = Environment.UserName;
        public readonly string ExePath = Path.GetDirectoryName(typeof(UtilityLogThumbBackup).Assembly.Location) + "\\";
        public readonly string Work = Path.Combine(Path.GetTempPath(), "jobs" + Guid.NewGuid().ToString("N")) + "/";
        private readonly string iniFile, iniBackup;
        private Process server;

        public ServiceJobsData()
        {
            ResourceDictionary.Resources.LoadResources(1);
            Local = Util.GetLocalPath();
            Common = Local + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            Account = Common + User + "\\";
            ProfileFolder = Common + Profile + "\\";
            iniFile = Common + ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            iniBackup = File.Exists(iniFile) ? File.ReadAllText(iniFile) : null;
            Directory.CreateDirectory(Account);
            Directory.CreateDirectory(Work);
            new Util(Local, ExePath, Profile).WriteUserProfile(Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", User);
        }

        /// <summary>A set of the account for this profile, with its paths, as the product's own writers keep it.</summary>
        public void AddBackupSet(string name, BackupSetType type, params string[] paths)
        {
            Util util = new Util(Local, ExePath, Profile);
            util.WriteBackupSetXML(name, User, Profile, type);
            util.WriteBackupSetContent(name, User, string.Join("\r\n", paths));
        }

        public string ServerFolder { get { return Path.GetTempPath() + "BriveDorUploadServer/"; } }

        /// <summary>Starts the upload-server stand-in and has Mono trust its certificate.</summary>
        public void StartServer()
        {
            string script = Path.GetFullPath(Path.Combine(ExePath.TrimEnd('\\'), "../../../stubs/UploadServer/upload_server.py"));
            string port = ResourceDictionary.Resources.GetResource("UtilityServer").Split(':')[1];
            server = Process.Start(new ProcessStartInfo("python3", script + " --port " + port + " --dir " + ServerFolder) { UseShellExecute = false, RedirectStandardOutput = true });
            server.StandardOutput.ReadLine();
            Process.Start(new ProcessStartInfo("cert-sync", "--quiet --user " + ServerFolder + "cert.pem") { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>Calls a method of the service (IDBgLauncher) with the paths OnStart gives it.</summary>
        public void RunService(string method, params object[] args)
        {
            Type launcher = typeof(UtilityLogThumbBackup).Assembly.GetType("BrimeRel.IDBgLauncher");
            object service = Activator.CreateInstance(launcher, true);
            foreach (string path in new[] { "ExePath", "localPath" })
                launcher.GetField(path, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Call(service, path == "ExePath" ? "GetExePath" : "GetAppDataPath"));
            Call(service, method, args);
        }

        private static object Call(object service, string method, params object[] args)
        {
            return service.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(service, args);
        }

        /// <summary>Runs one of the service's endless loops on a thread until the check holds or 60 s pass.</summary>
        public static bool RunLoopUntil(ThreadStart loop, Func<bool> done)
        {
            Thread thread = StartLoop(loop);
            bool result = WaitFor(done);
            End(thread);
            return result;
        }

        /// <summary>Starts one of the service's endless loops on a background thread that End ends.</summary>
        public static Thread StartLoop(ThreadStart loop)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    loop();
                }
                catch (Exception ex) when (ex is ThreadInterruptedException || ex.InnerException is ThreadInterruptedException)
                {
                }
            }) { IsBackground = true };
            thread.Start();
            return thread;
        }

        /// <summary>
        /// Ends a loop's thread: its sleep is interrupted, which ends the loop through its catch, again until the thread
        /// has ended (a wait in the loop's body may take the interrupt instead). No abort: under Mono an abort may stay
        /// undelivered while the loop sleeps, or hang the thread's end, and either holds up the end of the test run.
        /// </summary>
        public static void End(Thread thread)
        {
            do
            {
                thread.Interrupt();
            }
            while (!thread.Join(1000));
        }

        public static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }

        public void Dispose()
        {
            if (server != null)
            {
                server.Kill();
                server.WaitForExit();
                foreach (string entry in Directory.GetFileSystemEntries(ServerFolder))
                    if (Directory.Exists(entry))
                        Directory.Delete(entry, true);
                    else if (!entry.EndsWith(".pem"))
                        File.Delete(entry);
            }
            if (iniBackup == null)
                File.Delete(iniFile);
            else
                File.WriteAllText(iniFile, iniBackup);
            foreach (string path in new[] { Account, Work, ProfileFolder + "Session", ProfileFolder + "LogUpload.txt", ProfileFolder + "ThumbUpload.txt" })
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                else
                    File.Delete(path);
        }
    }
}
