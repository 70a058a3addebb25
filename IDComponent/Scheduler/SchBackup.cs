using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    /// <summary>
    /// Reads and writes the schedule file and starts the due backups with the backup engine
    /// (the BackgroundExe beside the service), one at a time.
    /// </summary>
    public class SchBackup
    {
        /// <summary>A schedule this much late counts as missed: it runs only when MISSEDBACKUP isn't "0".</summary>
        private static readonly TimeSpan MissedAfter = TimeSpan.FromMinutes(10);
        private static readonly object runLock = new object();

        public List<GlobalType.Scheduledval> m_schlist = new List<GlobalType.Scheduledval>();
        private readonly string appPath, exePath, IBCOMMON, IBWINIDRIVEINI, ELMERAIDRIVE;
        private bool? networkAvailable;
        private Timer scheduleTimer;

        public SchBackup(string appPath, string exePath)
        {
            this.appPath = appPath;
            this.exePath = exePath;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            BackupsetName = ResourceDictionary.Resources.GetResource("BackupsetName");
        }

        /// <summary>The set whose schedule the profile's settings keep (the default set; the caller adds the profile).</summary>
        public string BackupsetName { get; set; }

        /// <summary>While set, that schedule is the one of the account's Backup Now set (from Explorer's context menu).</summary>
        public bool IsContextMenuBkpset { get; set; }

        // The profile's settings that keep a set's schedule, and the field of the record each holds.
        private static readonly string[,] SettingFields =
        {
            { "Frequency", "ScheduledForDay" }, { "NTT", "Nexttransfer" }, { "Cutoff", "CuttOffTime" },
            { "MailNoti", "mailnoti" }, { "Email", "Mailto" }, { "Mirror", "Mirroring" }
        };

        /// <summary>
        /// Keeps a schedule in the profile's settings, in the order of SettingFields; runNow "1"
        /// makes it Immediate, from now.
        /// </summary>
        public void WriteWebMgmtSchINI(string runNow, string frequency, string nextTime, string cutoff, string mailNotify, string email, string mirror)
        {
            if (runNow == "1")
            {
                frequency = "Immediate";
                nextTime = DateTime.Now.ToString(Util.ScheduleTimeFormat, CultureInfo.InvariantCulture);
            }
            string[] values = { frequency, nextTime, cutoff, mailNotify, email, mirror };
            Util util = new Util(appPath, exePath);
            for (int i = 0; i < values.Length; i++)
                util.WriteUserProfile(appPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, SettingFields[i, 0], values[i] ?? string.Empty);
        }

        /// <summary>
        /// Writes the schedule the profile's settings keep into the schedule file, as the record of
        /// the set (BackupsetName, or the Backup Now set); false when the settings hold none.
        /// </summary>
        public bool WriteDefaultBkupSch(string userName)
        {
            Util util = new Util(appPath, exePath);
            string set = ScheduleSet(util, userName);
            object record = ReadRecords().FirstOrDefault(r => IsRecordOf(r, userName, set));
            for (int i = 0; i < SettingFields.GetLength(0); i++)
                typeof(GlobalType.Scheduledval).GetField(SettingFields[i, 1]).SetValue(record, ReadSetting(util, SettingFields[i, 0]));
            GlobalType.Scheduledval schedule = (GlobalType.Scheduledval)record;
            if (string.IsNullOrEmpty(set) || string.IsNullOrEmpty(schedule.ScheduledForDay) || Util.ParseScheduleTime(schedule.Nexttransfer) == null)
                return false;
            schedule.recordno = schedule.recordno ?? new SchUtil(appPath).GetNewSchRecordNo(IBCOMMON).ToString();
            schedule.BackupsetName = set;
            schedule.username = userName;
            schedule.ProfileUser = util.ProfileUser;
            WriteSchData(schedule, userName, false, false, false);
            return true;
        }

        /// <summary>Copies the set's record of the schedule file into the profile's settings (empty when it has none).</summary>
        public void LoadDefaultSchData(string userName)
        {
            Util util = new Util(appPath, exePath);
            string set = ScheduleSet(util, userName);
            GlobalType.Scheduledval schedule = ReadRecords().FirstOrDefault(r => IsRecordOf(r, userName, set));
            WriteWebMgmtSchINI("0", schedule.ScheduledForDay, schedule.Nexttransfer, schedule.CuttOffTime, schedule.mailnoti, schedule.Mailto, schedule.Mirroring);
        }

        private string ScheduleSet(Util util, string userName)
        {
            List<string> sets = new List<string>();
            if (IsContextMenuBkpset)
                util.ReadXMLBackupsetWithProfile(userName, ref sets, (int)BackupSetType.BackupNowMenu, util.ProfileUser);
            return IsContextMenuBkpset ? sets.FirstOrDefault() : BackupsetName;
        }

        private static bool IsRecordOf(GlobalType.Scheduledval record, string userName, string set)
        {
            return string.Equals(record.username, userName, StringComparison.OrdinalIgnoreCase) && string.Equals(record.BackupsetName, set, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Loads the schedule records into m_schlist: every record when allRecords is set, else the
        /// ones that can run (with an account, a frequency and a time). schVal becomes the earliest
        /// due record. eventId becomes 2 when the network was lost since the last load, 3 when it
        /// came back, else 0.
        /// </summary>
        public void LoadSchData(ref GlobalType.Scheduledval schVal, bool allRecords, bool b2, bool b3, ref int eventId)
        {
            m_schlist = ReadRecords().Where(record => allRecords || NextTime(record).HasValue).ToList();
            List<GlobalType.Scheduledval> due = m_schlist.Where(record => NextTime(record) <= DateTime.Now).OrderBy(NextTime).ToList();
            if (due.Count > 0)
                schVal = due[0];

            bool available = Utility.NetworkManager.NetworkManager.IsAvailable;
            eventId = networkAvailable.HasValue && networkAvailable != available ? (available ? 3 : 2) : 0;
            networkAvailable = available;
        }

        /// <summary>Arms the timer that starts the next schedule of m_schlist on time, between two passes of the service.</summary>
        public void CreateTimerObject()
        {
            List<GlobalType.Scheduledval> upcoming = m_schlist.Where(record => NextTime(record) > DateTime.Now).OrderBy(NextTime).ToList();
            if (scheduleTimer != null)
                scheduleTimer.Dispose();
            scheduleTimer = null;
            if (upcoming.Count == 0)
                return;
            string profile = upcoming[0].ProfileUser;
            // A second past the time, since a timer may fire a little early, when the schedule isn't due yet.
            double wait = Math.Min((NextTime(upcoming[0]).Value - DateTime.Now).TotalMilliseconds + 1000, int.MaxValue);
            scheduleTimer = new Timer(state => ExecuteSchBackup("Timer", profile, "backup", 100), null, (long)wait, Timeout.Infinite);
        }

        /// <summary>
        /// Runs the profile's due schedules through the engine, unless schedules are disabled
        /// (DisableAllSchdulers), then moves each to its next run (an Immediate one is removed).
        /// </summary>
        public void ExecuteSchBackup(string caller, string profileName, string opName, int retryCount)
        {
            lock (runLock)
            {
                Util util = new Util(appPath, exePath, profileName);
                try
                {
                    if (ReadSetting(util, "DisableAllSchdulers") == "1")
                        return;
                    foreach (GlobalType.Scheduledval record in ReadRecords())
                    {
                        DateTime? next = NextTime(record);
                        if (!string.Equals(record.ProfileUser, profileName, StringComparison.OrdinalIgnoreCase) || !(next <= DateTime.Now))
                            continue;
                        if (DateTime.Now - next.Value > MissedAfter && ReadSetting(util, "MISSEDBACKUP") == "0")
                            util.Write_Trace("[Schedule Backup]: " + record.BackupsetName + " missed at " + record.Nexttransfer + ", not started.");
                        else
                            RunEngine(util, caller, record, profileName, opName, retryCount, null);

                        GlobalType.Scheduledval moved = record;
                        bool immediate = string.Equals(record.ScheduledForDay, "Immediate", StringComparison.OrdinalIgnoreCase);
                        if (!immediate)
                            moved.Nexttransfer = new Scheduler(appPath).DaysAdd(record.ScheduledForDay, next.Value, next.Value, false);
                        WriteSchData(moved, record.username, immediate, false, false);
                    }
                }
                catch (Exception ex)
                {
                    util.Write_Trace("[Schedule Backup]: error for " + profileName + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Backs up the items that the CDP watcher listed for the account of the profile:
        /// the list is moved to the CDP list file and handed to the engine as the backup set's file.
        /// </summary>
        public void ExecuteCDPBackup(string caller, string profileName, string opName, int retryCount, bool isCDP)
        {
            lock (runLock)
            {
                // The service hands in the profile in use (Util.CurrentUser); its account holds the CDP list.
                string userName = string.Empty;
                new Util(appPath, exePath, profileName).ReadUserProfile(appPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref userName);
                string folder = appPath + IBCOMMON + "\\" + userName + "\\";
                string pending = folder + ResourceDictionary.Resources.GetResource("TempCDPListFileName");
                string list = folder + ResourceDictionary.Resources.GetResource("CDPListFileName");
                Util util = new Util(appPath, exePath, profileName);
                try
                {
                    if (string.IsNullOrEmpty(userName) || !File.Exists(pending))
                        return;
                    File.Copy(pending, list, true);
                    File.Delete(pending);
                }
                catch (Exception ex)
                {
                    util.Write_Trace("[CDP Backup]: the list of " + userName + " can't be taken: " + ex.Message);
                    return;
                }
                GlobalType.Scheduledval record = new GlobalType.Scheduledval
                {
                    username = userName,
                    BackupsetName = "Default BackupSet_" + profileName,
                    Mirroring = "1"
                };
                RunEngine(util, caller, record, profileName, opName, retryCount, list);
            }
        }

        /// <summary>Writes the record (found by its record number) into the schedule file, or removes it.</summary>
        public void WriteSchData(GlobalType.Scheduledval schVal, string userName, bool delete, bool b2, bool b3)
        {
            if (string.IsNullOrEmpty(schVal.username))
                schVal.username = userName;
            schVal.Nexttransfer = InFileFormat(schVal.Nexttransfer);
            schVal.Actualtransfer = InFileFormat(schVal.Actualtransfer);
            string item = string.Empty;
            Util.BuildRemoteManageXMLOutput(schVal, ref item);

            lock (Util.ScheduleFileLock)
            {
                string folder = Util.ScheduleFolder(appPath, IBCOMMON);
                List<string> lines = Util.ReadScheduleFile(folder);
                int index = lines.FindIndex(1, line => SameRecord(line, schVal));
                if (index > 0)
                    lines.RemoveAt(index);
                if (!delete)
                    lines.Insert(index > 0 ? index : lines.Count, item);
                Util.WriteScheduleFile(folder, lines);
            }
        }

        /// <summary>A time in the schedule file's format; text that is no time stays as it is.</summary>
        private static string InFileFormat(string time)
        {
            DateTime? parsed = Util.ParseScheduleTime(time);
            return parsed.HasValue ? parsed.Value.ToString(Util.ScheduleTimeFormat, CultureInfo.InvariantCulture) : time;
        }

        private static bool SameRecord(string line, GlobalType.Scheduledval record)
        {
            GlobalType.Scheduledval other = new GlobalType.Scheduledval();
            Util.LoadSchedulerStructure(line, ref other);
            return string.IsNullOrEmpty(record.recordno)
                ? string.Equals(other.username, record.username, StringComparison.OrdinalIgnoreCase) && string.Equals(other.BackupsetName, record.BackupsetName, StringComparison.OrdinalIgnoreCase)
                : other.recordno == record.recordno;
        }

        private List<GlobalType.Scheduledval> ReadRecords()
        {
            List<GlobalType.Scheduledval> records = new List<GlobalType.Scheduledval>();
            foreach (string line in Util.ReadScheduleFile(Util.ScheduleFolder(appPath, IBCOMMON)))
            {
                GlobalType.Scheduledval record = new GlobalType.Scheduledval();
                if (Util.LoadSchedulerStructure(line, ref record) && !string.IsNullOrEmpty(record.BackupsetName))
                    records.Add(record);
            }
            return records;
        }

        /// <summary>The record's next run, when it can run: it names an account and a frequency.</summary>
        private static DateTime? NextTime(GlobalType.Scheduledval record)
        {
            return string.IsNullOrEmpty(record.username) || string.IsNullOrEmpty(record.ScheduledForDay) ? null : Util.ParseScheduleTime(record.Nexttransfer);
        }

        private string ReadSetting(Util util, string key)
        {
            string value = string.Empty;
            util.ReadUserProfile(appPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, key, ref value);
            return value ?? string.Empty;
        }

        /// <summary>
        /// Builds the run's parameters as a backup the web console starts (BackupProcess.StartBackup),
        /// runs the engine with them and waits for it; the schedule file's tags show the running record.
        /// </summary>
        private void RunEngine(Util util, string caller, GlobalType.Scheduledval record, string profileName, string opName, int retryCount, string setFile)
        {
            GlobalType.StructParams run = new GlobalType.StructParams();
            string user = record.username, portableFile = string.Empty, sessionFile = string.Empty, vssTemp = string.Empty;
            bool local = record.BackupsetName.ToLowerInvariant().StartsWith("localbackupset_");
            try
            {
                run.sUsername = user;
                run.sProfileUser = profileName;
                run.sBksetName = record.BackupsetName;
                run.sOpType = "Backup";
                run.OpName = opName;
                run.IsDedupServer = UtilDedup.Instance.IsDedupServerUser(user);
                if (run.IsDedupServer)
                    run.deviceId = local ? util.GetDeviceInfo(user).ServerRoot : util.GetDeviceInfo(user).DeviceID;
                run.sDestination = util.BuildBackupDestination(user, false, ref portableFile, util.GetCompName(user));
                util.ReadEvsEncPswdPvtKey(user, false, ref run.sPassword, ref run.sPvtKey);
                run.sArgsFile = "BackupArgs.txt";
                run.sOutputFile = "OutputFile_Backup.txt";
                run.sErrorFile = "ErrorFile_Backup.txt";
                run.sPortNum = "443";
                run.bProxy = util.GetProxyStatus();
                string multiEngine = ReadSetting(util, "MULTIENGINE");
                run.bMultiEngine = multiEngine.Length == 0 || multiEngine == "1";
                run.bIsLocalBackup = local;
                // The scheduler's term file, where the tray, the schedule screen and the web console stop a scheduled run.
                run.sCLUCloseFile = ResourceDictionary.Resources.GetResource("scheduletermfile");
                run.sBWFile = (local ? "LocalBackup_BW_" : "Backup_BW_") + user + ".txt";
                run.sCLUTempPath = profileName + (local ? "\\LocalBackupTemp" : "\\BackupTemp");
                run.bNoMirrorTrf = record.Mirroring == "0";
                if (run.bNoMirrorTrf)
                    run.sNoMirrorPath = run.sDestination = record.destination;
                util.WriteintoUTF8file(appPath, run.sCLUCloseFile, "0", true);
                util.Read_File_Line(appPath + IBCOMMON + "\\" + user + "\\", ResourceDictionary.Resources.GetResource("openfilepath"), ref vssTemp);
                run.sVSSTemp = string.IsNullOrEmpty(vssTemp) ? appPath : vssTemp;
                Util.CreateTimeStampFile(ref sessionFile);
                run.sSessionFile = sessionFile;
                run.sSourcePath = "/";
                run.sAppDataPath = appPath;
                run.sExePath = exePath;
                run.nAppID = short.Parse(Util.ConvertToType("int16", ResourceDictionary.Resources.GetResource("Id")));
                run.sBksetFile = setFile ?? appPath + IBCOMMON + "\\" + user + "\\" + util.GetBackupsetFilename(record.BackupsetName, user, false) + ".txt";
                run.sCuttoffTime = record.CuttOffTime ?? string.Empty;
                run.sRestoreVersion = "0";
                run.nRetryCnt = retryCount;

                util.ChangeSchFileData("1", record.recordno ?? string.Empty);
                // A running tray reads the file only at its load: the service tells it of the run.
                TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_SCHJOBSTARTED, "1"));
                util.Write_Trace("[Schedule Backup]: " + caller + " starts " + record.BackupsetName + " of " + user);
                // The service's folder is written with backslashes, as on Windows; starting a program maps none of them.
                string engineFile = (exePath + ResourceDictionary.Resources.GetResource("BackgroundExe")).Replace('\\', Path.DirectorySeparatorChar);
                using (Process engine = Process.Start(new ProcessStartInfo(engineFile, new CommandBuilder(run).ToString()) { UseShellExecute = false }))
                {
                    engine.WaitForExit();
                }
                string output = string.Empty, errors = string.Empty, resultFolder = appPath + run.sCLUTempPath + "\\";
                util.Read_File(resultFolder, run.sOutputFile, ref output);
                util.Read_File(resultFolder, run.sErrorFile, ref errors);
                util.Write_Trace("[Schedule Backup]: " + record.BackupsetName + " ended: " + output.Trim() + " " + errors.Trim());
                if (errors.Trim().Length == 0)
                    util.WriteUserProfile(appPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastBackupMonitor-" + user, DateTime.Now.ToString("M/d/yyyy/H/m/s", CultureInfo.InvariantCulture));
            }
            catch (Exception ex)
            {
                util.Write_Trace("[Schedule Backup]: " + record.BackupsetName + " failed to run: " + ex.Message);
            }
            finally
            {
                util.ChangeSchFileData("0", string.Empty);
                TCPIP.Instance.SendMessage(new TCPCommand(Commands.WM_SCHJOBSTARTED, "0"));
            }
        }
    }
}
