/*
 * Runs a private copy of the service under mono-service and checks what OnStart leaves behind: the
 * data-path files beside the exe, the service trace, the CPU throttle default, the execution
 * policy value, and that the stop signal ends the service. RunService starts the host, polls a
 * condition, then stops the process whose id mono-service writes to its lock file. The trace test
 * instead builds the launcher by reflection and calls its trace-size monitor directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using BrimeRel;
using IDComponent.AppResource;
using IDComponent.Utility;
using Microsoft.Win32;
using Xunit;

namespace Tests.BrimeRel
{
    /// <summary>The service as mono-service starts it: the paths it finds and the set-up OnStart does.</summary>
    public class ServiceStartTests
    {
        private const string PolicyKey = @"SOFTWARE\Microsoft\PowerShell\1\ShellIds\Microsoft.PowerShell";
        /// <summary>
        /// Field initialisers run before the static constructor body, so the copy is made before
        /// the resources are loaded; every test shares this one copy.
        /// </summary>
        private static readonly string ExeFolder = CopyOfTheService();

        /// <summary>
        /// The service's files in a folder of their own, with a free TCP port in its resources,
        /// as the other tests keep the port of the resources beside them.
        /// </summary>
        internal static string CopyOfTheService()
        {
            // The folder path ends in the directory separator, so file names are appended
            // directly.
            string folder = Path.Combine(Path.GetTempPath(), "brimerel-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
                if (file.EndsWith(".dll") || file.EndsWith(".exe") || file.EndsWith(".config") || file.EndsWith(".ini"))
                    File.Copy(file, folder + Path.GetFileName(file));
            // Binding to port 0 makes the OS pick a free port; the listener is stopped at once and
            // the number written into the copy's resources.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The multiline pattern rewrites each line that starts with TCPPort= and digits,
            // leaving the rest of AppResources.ini as it was.
            File.WriteAllText(folder + "AppResources.ini", System.Text.RegularExpressions.Regex.Replace(
                File.ReadAllText(folder + "AppResources.ini"), @"(?m)^TCPPort=\d+", "TCPPort=" + port));
            return folder;
        }

        static ServiceStartTests()
        {
            // Loaded once for the class; Common, ReadCommonIni and the tests all look names up
            // through GetResource.
            ResourceDictionary.Resources.LoadResources(1);
        }

        private static string Common
        {
            // Recomputed on every use from the local path and the IBCOMMON resource, with a
            // trailing backslash.
            get { return Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\"; }
        }

        private static string ReadCommonIni(string key)
        {
            string value = string.Empty;
            // value starts empty and is filled through ref, so the caller sees the empty string
            // when nothing is read.
            new Util(Util.GetLocalPath(), ExeFolder).ReadUserProfile(Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), key, ref value);
            return value;
        }

        /// <summary>
        /// Starts BrimeRel.exe under mono-service and waits until OnStart has run its set-up; then
        /// kills it, or sends it the stop signal and says whether it ended within 20 s.
        /// </summary>
        private static bool RunService(Func<bool> done, bool stopBySignal = false)
        {
            bool ended = false;
            string lockFile = Path.Combine(Path.GetTempPath(), "brimerel-test-" + Guid.NewGuid().ToString("N") + ".lock");
            // -l names the lock file where mono-service records the service's process id, and -d
            // sets the folder it starts in; MONO_IOMAP=all makes Mono map backslash paths and name
            // case.
            var start = new ProcessStartInfo("mono-service", "-l:" + lockFile + " -d:" + ExeFolder + " BrimeRel.exe") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            // The host returns after starting the service, so this wait covers only the launch;
            // the service's id comes from the lock file later.
            Process.Start(start).WaitForExit();
            try
            {
                // Up to 200 polls of 100 ms, about 20 s; a timeout is not reported here, and the
                // caller's asserts catch it.
                for (int i = 0; i < 200 && !done(); i++)
                    Thread.Sleep(100);
            }
            finally
            {
                if (File.Exists(lockFile))
                {
                    string pid = File.ReadAllText(lockFile).Trim();
                    if (stopBySignal)
                    {
                        // kill with no signal option sends SIGTERM.
                        Process.Start("kill", pid).WaitForExit();
                        // The service is not this process's child: it has ended once it is gone or a zombie.
                        for (int i = 0; i < 200 && !ended; i++, Thread.Sleep(100))
                        {
                            // /proc/<pid>/stat wraps the command in parentheses, so the first
                            // field after ")" is the state letter; "1234 (mono) Z 1" gives "Z 1",
                            // a zombie. A read error means the entry is gone.
                            try { ended = File.ReadAllText("/proc/" + pid + "/stat").Split(')')[1].Trim().StartsWith("Z"); }
                            catch (IOException) { ended = true; }
                        }
                    }
                    // Reached when no signal was asked for or the process outlived the wait;
                    // ArgumentException means it had already exited.
                    if (!ended)
                        try { Process.GetProcessById(int.Parse(pid)).Kill(); }
                        catch (ArgumentException) { }
                    File.Delete(lockFile);
                }
            }
            // Always false unless stopBySignal was set and the process ended in time.
            return ended;
        }

        [Fact]
        public void StartUpWritesTheDataPathBesideTheExeAndTheServiceTrace()
        {
            // Removing the outputs first means the wait below sees only files written by this
            // start.
            File.Delete(Path.Combine(ExeFolder, "IBLocalAppPath.txt"));
            File.Delete(Path.Combine(ExeFolder, "IBLocalService.txt"));
            Util.DeleteFileEx(Common + "ServiceTrace.txt");

            RunService(() => File.Exists(Common + "ServiceTrace.txt") && File.Exists(Path.Combine(ExeFolder, "IBLocalService.txt")));

            // IBLocalAppPath.txt is UTF-16 and IBLocalService.txt ASCII; both must hold the local
            // path exactly, with no line break.
            Assert.Equal(Util.GetLocalPath(), File.ReadAllText(Path.Combine(ExeFolder, "IBLocalAppPath.txt"), Encoding.Unicode));
            Assert.Equal(Util.GetLocalPath(), File.ReadAllText(Path.Combine(ExeFolder, "IBLocalService.txt"), Encoding.ASCII));
            Assert.Contains("Ser_started", File.ReadAllText(Common + "ServiceTrace.txt", Encoding.Unicode));
        }

        [Fact]
        public void StartUpSetsTheExecutionPolicyAndTheCpuThrottleDefaultAndTheStopSignalEndsTheService()
        {
            // The policy key is deleted without throwing when absent, so the value read at the end
            // must come from this start.
            Registry.LocalMachine.DeleteSubKeyTree(PolicyKey, false);
            new Util(Util.GetLocalPath(), ExeFolder).WriteUserProfile(Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), "CPUTHROTTLE", string.Empty);

            // The default is written last in OnStart, after the worker loops have started.
            Assert.True(RunService(() => ReadCommonIni("CPUTHROTTLE") == "100", true), "the service did not end on its stop signal");

            // Rechecked after the run, because RunService's polling gives up silently on timeout.
            Assert.Equal("100", ReadCommonIni("CPUTHROTTLE"));
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PolicyKey))
                Assert.Equal("RemoteSigned", key.GetValue("ExecutionPolicy"));
        }

        [Fact]
        public void TraceHousekeepingDeletesAProfilesTraceOver5000KBUnlessKeepTraceIsSet()
        {
            string profile = "tracehk";
            var util = new Util(Util.GetLocalPath(), ExeFolder, profile);
            string iniFile = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string section = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            util.WriteUserProfile(Common, iniFile, section, "UserName", "tracehk@example.com");
            string trace = Common + profile + "\\Tracefile.txt";
            // Passing true lets Activator use a non-public constructor; the static localPath is
            // set by hand because OnStart does not run here.
            var service = (IDBgLauncher)Activator.CreateInstance(typeof(IDBgLauncher), true);
            typeof(IDBgLauncher).GetField("localPath", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Util.GetLocalPath());
            MethodInfo monitor = typeof(IDBgLauncher).GetMethod("timer_TraceFileSizeMonitor_Elapsed", BindingFlags.NonPublic | BindingFlags.Instance);
            var current = new Util(Util.GetLocalPath(), ExeFolder);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(trace.Replace('\\', '/')));
                // 5000 × 1024 + 1 = 5,120,001 bytes, one byte over the limit; with KeepTrace set
                // to 1 the file survives.
                File.WriteAllBytes(trace, new byte[5000 * 1024 + 1]);
                current.WriteUserProfile(Common, iniFile, section, "KeepTrace", "1");
                // The monitor is a timer handler taking one argument, given null here.
                monitor.Invoke(service, new object[] { null });
                Assert.True(File.Exists(trace));

                current.WriteUserProfile(Common, iniFile, section, "KeepTrace", "0");
                // Exactly 5,120,000 bytes survives even with KeepTrace at 0, so only a larger file
                // is deleted.
                File.WriteAllBytes(trace, new byte[5000 * 1024]);
                monitor.Invoke(service, new object[] { null });
                Assert.True(File.Exists(trace));

                File.WriteAllBytes(trace, new byte[5000 * 1024 + 1]);
                monitor.Invoke(service, new object[] { null });
                Assert.False(File.Exists(trace));
            }
            finally
            {
                // The user name and KeepTrace are blanked and the trace removed whatever the
                // outcome, since the common ini is shared with other tests.
                util.WriteUserProfile(Common, iniFile, section, "UserName", string.Empty);
                current.WriteUserProfile(Common, iniFile, section, "KeepTrace", string.Empty);
                Util.DeleteFileEx(trace);
            }
        }
    }
}
