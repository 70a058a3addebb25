using System;
using System.IO;
using System.Reflection;
using System.Threading;
using IDComponent.AppResource;
using IDComponent.Scheduler;
using IDComponent.Utility;
using Xunit;

namespace Tests.Scheduler
{
    /// <summary>
    /// The scheduled and CDP backups of the service: a schedule that SchBackup.WriteSchData wrote
    /// starts the backup engine's stand-in (beside the tests, as beside the service), which records
    /// its command line in &lt;app&gt;&lt;profile&gt;\BackupTemp\BackupArgs.txt.
    /// </summary>
    public class ScheduledBackupTests : IDisposable
    {
        /// <summary>
        /// Flags wide enough to reach the launcher's private statics, such as localPath and
        /// objScheduler, and SchBackup's private networkAvailable field.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
        /// <summary>
        /// A fresh folder per test instance, ending in a separator because every path below is
        /// built by plain string concatenation; xUnit creates a new instance per test, so tests
        /// never share it.
        /// </summary>
        private readonly string appPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly string exePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\').Replace('/', '\\') + "\\";
        /// <summary>
        /// common is assigned in the constructor because it needs the loaded resources; profile is
        /// the current profile name.
        /// </summary>
        private readonly string common, profile = Util.GetCurrentProfilename();

        public ScheduledBackupTests()
        {
            // Resources must be loaded before any GetResource call, including the one that builds
            // common on the next line.
            ResourceDictionary.Resources.LoadResources(1);
            common = appPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
        }

        public void Dispose()
        {
            if (Directory.Exists(appPath))
                Directory.Delete(appPath, true);
        }

        /// <summary>
        /// Builds a record due on all seven days with mirroring on, its next transfer formatted
        /// with Util.ScheduleTimeFormat in the invariant culture so the scheduler parses it back
        /// identically, and writes it to the schedule list through a fresh SchBackup.
        /// </summary>
        private GlobalType.Scheduledval Schedule(string recordNo, string set, string profileName, DateTime next)
        {
            GlobalType.Scheduledval schedule = new GlobalType.Scheduledval
            {
                recordno = recordNo, BackupsetName = set, username = "alice", ProfileUser = profileName, ScheduledForDay = "1234567",
                Nexttransfer = next.ToString(Util.ScheduleTimeFormat, System.Globalization.CultureInfo.InvariantCulture), Mirroring = "1"
            };
            new SchBackup(appPath, exePath).WriteSchData(schedule, "alice", false, false, false);
            return schedule;
        }

        private string RecordedArgs(string profileName, int seconds)
        {
            string file = appPath + profileName + "\\BackupTemp\\BackupArgs.txt";
            for (int i = 0; i < seconds * 10 && !File.Exists(file); i++)
                Thread.Sleep(100);
            Thread.Sleep(500);
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        /// <summary>
        /// Finds the list line whose recno equals recordNo and parses its nxttrftime; an unknown
        /// number throws rather than returning a default date.
        /// </summary>
        private DateTime NextRun(string recordNo)
        {
            foreach (string line in new SchUtil(appPath).GetSchListItems(ResourceDictionary.Resources.GetResource("IBCOMMON")))
            {
                if (Util.GetAttributeValue("recno=\"", line) == recordNo)
                    return Util.ParseScheduleTime(Util.GetAttributeValue("nxttrftime=\"", line)).Value;
            }
            throw new InvalidOperationException("no record " + recordNo);
        }

        /// <summary>
        /// Drops the sub-second part so times compare at whole seconds, e.g. 10:05:07.640 becomes
        /// 10:05:07.
        /// </summary>
        private static DateTime Second(DateTime time)
        {
            return time.AddTicks(-(time.Ticks % TimeSpan.TicksPerSecond));
        }

        [Fact]
        public void TheServiceLoopStartsADueScheduleThroughTheEngineAndMovesItToItsNextRun()
        {
            // The launcher is a singleton in the service assembly; its static paths and scheduler
            // are replaced so StartBackup reads this test's schedule list.
            Type launcherType = Type.GetType("BrimeRel.IDBgLauncher, BrimeRel");
            object launcher = launcherType.GetProperty("Instance", Any).GetValue(null);
            launcherType.GetField("localPath", Any).SetValue(null, appPath);
            launcherType.GetField("ExePath", Any).SetValue(null, exePath);
            launcherType.GetField("objScheduler", Any).SetValue(null, new SchBackup(appPath, exePath));
            Util util = new Util(appPath, exePath, profile);
            util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", "alice");
            util.WriteProfileNames();
            // Due one minute ago, so the loop's first pass over the list should start it.
            Schedule("1", "Docs", profile, DateTime.Now.AddMinutes(-1));

            // StartLoop runs StartBackup on its own thread; RecordedArgs allows up to 120 seconds,
            // and End stops the thread before any assertion runs.
            Thread loop = ServiceJobs.ServiceJobsData.StartLoop(() => launcherType.GetMethod("StartBackup", Any).Invoke(launcher, new object[] { "BrimeRel" }));
            string args = RecordedArgs(profile, 120);
            ServiceJobs.ServiceJobsData.End(loop);

            Assert.Contains("--sBksetName=Docs", args);
            Assert.Contains("--sUsername=alice", args);
            Assert.Contains("--sProfileUser=" + profile, args);
            // Being scheduled for every day, the record must have moved to a time within the next
            // day after its run.
            Assert.InRange(NextRun("1"), DateTime.Now, DateTime.Now.AddDays(1));
        }

        [Fact]
        public void ACdpBackupHandsTheWatchersListToTheEngine()
        {
            Util util = new Util(appPath, exePath, profile);
            // CDP is switched on at real-time frequency and the user name is set in the profile's
            // INI.
            foreach (string[] setting in new[] { new[] { "CDPCHECKED", "1" }, new[] { "CDPFREQ", "real-time" }, new[] { "UserName", "alice" } })
                util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), setting[0], setting[1]);
            Directory.CreateDirectory(common + "alice");
            // The temporary watchers list holds one existing path; the engine must receive it
            // under the CDPListFileName name, and the temporary file must be gone afterwards.
            File.WriteAllText(common + "alice\\" + ResourceDictionary.Resources.GetResource("TempCDPListFileName"), exePath + "BrimeRel.exe\r\n");

            Type cdpType = Type.GetType("BrimeRel.CDPUtil, BrimeRel");
            object cdp = Activator.CreateInstance(cdpType, appPath, exePath);
            // StartCDPBackup gets its own SchBackup on the same folders and runs on a loop thread
            // that End stops.
            Thread loop = ServiceJobs.ServiceJobsData.StartLoop(() => cdpType.GetMethod("StartCDPBackup").Invoke(cdp, new object[] { "BrimeRel", new SchBackup(appPath, exePath) }));
            string args = RecordedArgs(profile, 30);
            ServiceJobs.ServiceJobsData.End(loop);

            Assert.Contains("--sBksetFile=" + common + "alice\\" + ResourceDictionary.Resources.GetResource("CDPListFileName"), args);
            Assert.Contains("--nRetryCnt=26", args);
            Assert.False(File.Exists(common + "alice\\" + ResourceDictionary.Resources.GetResource("TempCDPListFileName")));
        }

        [Fact]
        public void OnlyTheProfilesDueSchedulesRunAndAMissedOneWaitsWhenMissedBackupsAreOffAndAPauseLeftByAStoppedRunHoldsNoneBack()
        {
            // PAUSEBACKUP_SCH "1" is left in the common INI when the tray pauses a run and then stops it.
            foreach (string[] setting in new[] { new[] { "MISSEDBACKUP", "0" }, new[] { "PAUSEBACKUP_SCH", "1" } })
                new Util(appPath, exePath, "desk").WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), setting[0], setting[1]);
            // later is an hour ahead and must keep its time; elsewhere belongs to another profile
            // and must also stay untouched.
            DateTime later = DateTime.Now.AddHours(1), elsewhere = DateTime.Now.AddMinutes(-1);
            // Records 1 and 2 are both past due for desk, 2 by two hours; only Docs is expected to
            // launch, yet both must move past now.
            Schedule("1", "Docs", "desk", DateTime.Now.AddMinutes(-1));
            Schedule("2", "Photos", "desk", DateTime.Now.AddHours(-2));
            Schedule("3", "Music", "desk", later);
            Schedule("4", "Mail", "laptop", elsewhere);

            // One direct pass for the desk profile only.
            new SchBackup(appPath, exePath).ExecuteSchBackup("Service", "desk", "backup", 100);

            Assert.Contains("--sBksetName=Docs", RecordedArgs("desk", 0));
            Assert.True(NextRun("1") > DateTime.Now && NextRun("2") > DateTime.Now);
            Assert.Equal(Second(later), Second(NextRun("3")));
            Assert.Equal(Second(elsewhere), Second(NextRun("4")));
            // No laptop folder appears under the app folder, so nothing ran for that profile.
            Assert.Empty(Directory.GetDirectories(appPath, "laptop"));
        }

        [Fact]
        public void ALostAndARegainedNetworkAreEachReportedOnce()
        {
            SchBackup schedules = new SchBackup(appPath, exePath);
            GlobalType.Scheduledval due = new GlobalType.Scheduledval();
            int eventId = -1;
            // With no network change since construction the event id comes back 0.
            schedules.LoadSchData(ref due, false, false, false, ref eventId);
            Assert.Equal(0, eventId);

            bool available = IDComponent.Utility.NetworkManager.NetworkManager.IsAvailable;
            // Setting the private flag to the opposite of the real state makes the next load see a
            // change.
            typeof(SchBackup).GetField("networkAvailable", Any).SetValue(schedules, !available);
            schedules.LoadSchData(ref due, false, false, false, ref eventId);
            // The id shows the direction of the change: 3 when the network is now available, 2
            // when it is not.
            Assert.Equal(available ? 3 : 2, eventId);
            // A repeat load after the change reports 0 again, so each change is reported once.
            schedules.LoadSchData(ref due, false, false, false, ref eventId);
            Assert.Equal(0, eventId);
        }
    }
}
