/*
 * Runs as a Windows service that, on start, works out the program and data folders and then starts
 * backup, continuous-data-protection, utility, thumb, auto-cleanup, enumeration and web-management
 * work, much of it on separate threads. It also launches user-side programs after a remote
 * install. The static ExePath and localPath set in OnStart feed every Util and worker object built
 * here, so nearly every method relies on OnStart having run first. Main lets only one copy run
 * through a global named mutex, or installs or uninstalls the service when started interactively
 * with an argument. Timers trim large per-profile trace files and write a periodic heartbeat
 * trace; session, shutdown and stop events are traced too.
 */
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Impersonation;
using IDComponent.MFTEnumeration;
using BrimeRel.RemoteManage;
using IDComponent.Scheduler;
using IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.Utility.CDP;
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using AppResource = IDComponent.AppResource;
using Utility = IDComponent.Utility;
using Impersonation = IDComponent.Impersonation;
using Deduplication = IDComponent.Deduplication;

namespace BrimeRel
{
    /// <summary>
    /// Service host; the private constructor is reached through Instance, Main and the base class's
    /// Run.
    /// </summary>
    class IDBgLauncher : ServiceBase
    {
        /// <summary>
        /// Folder of the running module with a trailing backslash, set by OnStart; static so that
        /// timer callbacks and worker threads see the same value.
        /// </summary>
        private static string ExePath;
        /// <summary>
        /// Data root with a trailing backslash, set by OnStart; every per-profile and INI path is
        /// built by appending to it.
        /// </summary>
        private static string localPath;
        /// <summary>
        /// Set to "BrimeRel" by both Main and OnStart; StartBackup only schedules when it receives
        /// this value.
        /// </summary>
        private static string guid = string.Empty;
        /// <summary>
        /// Read from the "Id" resource in Main and appended to the global mutex names, so different
        /// builds get different single-instance and per-profile mutexes.
        /// </summary>
        private static string APPLICATIONID = string.Empty;
        private ServiceUtil objSerUtil;
        private static SchBackup objScheduler = null;
        private CDPUtil objCdpUtil;
        /// <summary>
        /// Kept in a field so the three-hour heartbeat timer stays referenced while the service
        /// runs.
        /// </summary>
        private Timer timer_ServiceLog;
        /// <summary>
        /// Kept in a field so the trace-size timer created in the constructor stays referenced.
        /// </summary>
        private Timer timer_TraceFileSizeMonitor;
        private static IDBgLauncher instance = null;
        /// <summary>
        /// Held for the whole of Run in Main; while it is owned, a second launch exits at once.
        /// </summary>
        private static Mutex mutex;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Folder, INI file and section names loaded from resources in the constructor and used to
        /// build every INI read and write.
        /// </summary>
        string IBCOMMON = string.Empty, IBACKUPIDRIVE = string.Empty, IBWINIDRIVEINI = string.Empty;
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        #region PUBLIC_METHODS_AND_PROPERTIES

        /// <summary>
        /// Private so that callers go through Instance or Main; it builds the service object
        /// without touching the file system.
        /// </summary>
        private IDBgLauncher()
        {
            // Resources must be loaded before any GetResource call below, or the names would come
            // back unresolved.
            AppResource.ResourceDictionary.Resources.LoadResources(1);
            InitializeComponent();
            // Runs after InitializeComponent, so the resource value replaces the ServiceName set
            // there.
            ServiceName = AppResource.ResourceDictionary.Resources.GetResource("ServiceName");
            objSerUtil = new ServiceUtil();
            // Without this flag the base class would not deliver logon and logoff events to
            // OnSessionChange.
            this.CanHandleSessionChangeEvent = true;
            this.CanStop = true;
            this.CanShutdown = true;
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBACKUPIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

            AutoResetEvent autoEvent = new AutoResetEvent(false);
            // Due time and period are both 15 * 60 * 1000 = 900,000 ms, so the first size check
            // happens 15 minutes after construction and then every 15 minutes.
            this.timer_TraceFileSizeMonitor = new Timer(this.timer_TraceFileSizeMonitor_Elapsed, autoEvent, 15 * 60 * 1000, 15 * 60 * 1000);
        }

        /// <summary>
        /// For each logged-in profile, deletes localPath + IBCOMMON + "\" + profile +
        /// "\Tracefile.txt" once it grows past 5000 * 1024 = 5,120,000 bytes, unless the KeepTrace
        /// setting is "1". KeepTrace is read from the common INI, so one setting governs every
        /// profile. Any exception ends the pass silently, and the remaining profiles wait for the
        /// next tick.
        /// </summary>
        private void timer_TraceFileSizeMonitor_Elapsed(object state)
        {
            long sizeInbytes = 0;

            Utility.Util objUtil = new Utility.Util(localPath, ExePath);

            try
            {
                Dictionary<string, string> loggedInProfileUsers = objUtil.GetLoggedInProfileUsers();

                string strActiveProfiles = "Active ProfileNames : " + Environment.NewLine;

                foreach (string profileName in loggedInProfileUsers.Keys)
                {
                    if (File.Exists(localPath + IBCOMMON + "\\" + profileName + @"\Tracefile.txt"))
                    {
                        FileInfo fileInfo = new FileInfo(localPath + IBCOMMON + "\\" + profileName + @"\Tracefile.txt");
                        sizeInbytes = fileInfo.Length;
                        string userAction = string.Empty;
                        objUtil.ReadUserProfile(localPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "KeepTrace", ref userAction);
                        // Example: a 5,200,000-byte file with KeepTrace empty is deleted; the same
                        // file with KeepTrace "1", or a 5,000,000-byte file, is kept.
                        if (sizeInbytes > (5000L * 1024L) && userAction != "1")
                            Utility.Util.DeleteFileEx(localPath + IBCOMMON + "\\" + profileName + @"\Tracefile.txt");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Heartbeat callback for timer_ServiceLog; writes the "Serv_on" service trace and swallows
        /// any failure, so a bad tick never ends the timer.
        /// </summary>
        private void WriteServiceStatus(object StateObj)
        {
            try
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.WriteServiceTrace("Serv_on");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the base class handle the event first, then records only logoff and logon; every
        /// other reason is ignored, and errors are swallowed.
        /// </summary>
        protected override void OnSessionChange(SessionChangeDescription changeDescription)
        {
            try
            {
                base.OnSessionChange(changeDescription);
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                if (changeDescription.Reason == SessionChangeReason.SessionLogoff)
                {
                    objUtil.WriteServiceTrace("Ses_logoff");
                }
                else if (changeDescription.Reason == SessionChangeReason.SessionLogon)
                {
                    objUtil.WriteServiceTrace("Ses_logoon");
                }
                return;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Records a system shutdown in the service trace after the base handling; failures are
        /// swallowed so shutdown is never held up.
        /// </summary>
        protected override void OnShutdown()
        {
            try
            {
                base.OnShutdown();
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.WriteServiceTrace("Sys_shutdn");
                return;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Thread body started from OnStart; starting the shared TCP client here keeps a slow or
        /// failing connection from blocking the rest of startup.
        /// </summary>
        private void CreateClient()
        {
            try
            {
                TCPIP.Instance.Start();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in CreateClient->" + ex.ToString());
            }
        }

        /// <summary>
        /// Picks the data root: when the OS major version is above 5, it uses the common
        /// application data folder plus IBACKUPIDRIVE, for example "C:\ProgramData\" + name + "\".
        /// Otherwise it falls back to the executable folder. Returns "" on any exception, which
        /// leaves every derived path relative.
        /// </summary>
        private string GetAppDataPath()
        {
            string appData = "";

            try
            {
                if (Environment.OSVersion.Version.Major > 5)
                {
                    appData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + IBACKUPIDRIVE + "\\";
                }
                else
                {
                    appData = GetExePath();
                }
                return appData;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Trims the module file name at its last backslash and ensures a trailing one:
        /// "C:\App\svc.exe" gives "C:\App\". A name with no backslash past the first character
        /// leaves the folder empty, which then becomes "\". An exception returns whatever was built
        /// so far.
        /// </summary>
        private string GetExePath()
        {
            string sModuleDir = string.Empty;

            try
            {
                string sModuleFileName = objSerUtil.GetWindowModuleFileName();
                if (sModuleFileName.LastIndexOf("\\") > 0)
                {
                    sModuleDir = sModuleFileName.Substring(0, sModuleFileName.LastIndexOf("\\"));
                }
                if (!sModuleDir.EndsWith("\\"))
                {
                    sModuleDir += "\\";
                }
            }
            catch (Exception)
            {
            }
            return sModuleDir;
        }

        /// <summary>
        /// Startup order matters: the paths come first because every Util, scheduler and CDP object
        /// is built from them. objScheduler and objCdpUtil must exist before the backup and CDP
        /// starters use them. Any exception reaching the outer catch goes to the event log, and
        /// whatever was started before it keeps running.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            try
            {
                guid = "BrimeRel";

                // Computed before GetAppDataPath, which itself may fall back to the executable
                // folder.
                ExePath = GetExePath();
                localPath = GetAppDataPath();

                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                // Publishes the chosen data root as files in the executable folder, one in Unicode
                // and one in ASCII.
                objUtil.File_WriteAppend(ExePath, "IBLocalAppPath.txt", localPath, false, false, 0, Encoding.Unicode);
                objUtil.File_WriteAppend(ExePath, "IBLocalService.txt", localPath, false, false, 0, Encoding.ASCII);
                // StartBackup returns immediately if this is still null, so it must be assigned
                // before StartBackUpThread.
                objScheduler = new SchBackup(localPath, ExePath);
                objCdpUtil = new CDPUtil(localPath, ExePath);

                // The TCP client starts on its own thread, so OnStart does not wait for it.
                // CreateClient traces any error on that thread.
                Thread t = new Thread(CreateClient);
                t.Start();

                #region inner traces

                // Nested try: a failure while tracing, refreshing the CDP dictionary or creating
                // the heartbeat timer does not stop the remaining startup steps.
                try
                {
                    objUtil.WriteServiceTrace("Ser_started");
                    objUtil.Write_Trace("On Service Start calling RefreshCDPDictionary");
                    CDPBkpsetUtil.Instance.RefreshCDPDictionary();
                    TimerCallback callBack = new TimerCallback(WriteServiceStatus);
                    // Due time and period are both (3 * 60 * 60) * 1000 = 10,800,000 ms, so the
                    // first heartbeat is written three hours after start.
                    timer_ServiceLog = new Timer(callBack, string.Empty, (3 * 60 * 60) * 1000, (3 * 60 * 60) * 1000);
                }
                catch
                {
                }

                #endregion inner traces

                // Runs the stop helper synchronously before the worker threads below are started.
                StartKillSystemProcess();

                // Enumeration, last-index lookup and selection checks each get their own thread,
                // so OnStart does not wait on per-user work.
                Thread enumerationThread = new Thread(StartEnumeration);
                enumerationThread.Start();
                Thread lastIndexThread = new Thread(GetLastIndexAndSave);
                lastIndexThread.Start();
                Thread verifySelectionThread = new Thread(VerifySelectionForAllUsersThreadProc);
                verifySelectionThread.Start();

                StartBackUpThread(guid);
                StartOpenFileBackupThread();

                string userAction = string.Empty;
                // A StopCDP value of "1" turns off both the CDP watcher and the CDP backup thread;
                // any other value, including empty, enables them.
                objUtil.ReadUserProfile(localPath + @"IBCOMMON\", IBWINIDRIVEINI, IBACKUPIDRIVE, "StopCDP", ref userAction);
                if (userAction != "1")
                {
                    StartCDPWatcherThread();
                    // On a dedup server only the watcher runs; the CDP backup loop is not started.
                    if (!UtilDedup.Instance.IsDedupServer)
                    {
                        StartCDPThread(guid, objScheduler);
                    }
                }
                else
                    objUtil.Write_Trace("CDP stopped.");

                userAction = string.Empty;
                // A StopUtilityBackup value of "1" skips the utility, thumb and auto-cleanup
                // threads together.
                objUtil.ReadUserProfile(localPath + @"IBCOMMON\", IBWINIDRIVEINI, IBACKUPIDRIVE, "StopUtilityBackup", ref userAction);
                if (userAction != "1")
                {
                    StartUtiltiyBackupThread(guid);
                    StartThumbBackupThread(guid);
                    StartAutoSyncThread(guid);
                }
                else
                    objUtil.Write_Trace("UtilityBackup stopped.");

                StartAdvanceBackupMonitorThread();

                // Calling Web Request client
                StartWebManagement();

                // Launching the user programs can involve impersonation and several processes, so
                // it runs off the service thread.
                new Thread(LaunchExes).Start();

                object value = null;
                try
                {
                    value = null;
                    // Sets the PowerShell execution policy to RemoteSigned only when no value
                    // exists, so an existing policy is never overwritten.
                    value = Utility.Util.ReadFromRegistry("HKEY_LOCAL_MACHINE",
                        @"SOFTWARE\Microsoft\PowerShell\1\ShellIds\Microsoft.PowerShell", "ExecutionPolicy");
                    if (value == null)
                    {
                        Utility.Util.WriteIntoRegistry("HKEY_LOCAL_MACHINE",
                        @"SOFTWARE\Microsoft\PowerShell\1\ShellIds\Microsoft.PowerShell", "ExecutionPolicy", "RemoteSigned", "string");
                    }
                }
                catch { }

                // Major and minor are tested separately: 6.2 and 6.3 pass, 6.1 does not.
                if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2)
                {
                    string throttleCPUValue = "";
                    objUtil.ReadUserProfile(localPath + @"IBCOMMON\", IBWINIDRIVEINI, IBACKUPIDRIVE, "CPUTHROTTLE", ref throttleCPUValue);
                    // A stored value is passed to ThrottleProcessCPU; a non-numeric one makes
                    // Convert.ToInt32 throw, which ends OnStart in the event-log catch.
                    if (!string.IsNullOrEmpty(throttleCPUValue))
                    {
                        IDComponent.Utility.ThrottleCPUUsage.ThrottleProcessCPU(Convert.ToInt32(throttleCPUValue), string.Empty);
                    }
                    else
                    {
                        // With no value stored, "100" is written as the default and no throttling
                        // is applied on this start.
                        objUtil.WriteUserProfile(localPath + @"IBCOMMON\", IBWINIDRIVEINI, IBACKUPIDRIVE, "CPUTHROTTLE", "100");
                    }
                }
            }
            catch (Exception ex)
            {
                objSerUtil.WriteEntryToEventLog(ex.ToString());
            }
        }

        /// <summary>
        /// Thread body: enumerates all backup sets only when the server operations manager instance
        /// is non-null, and traces any exception.
        /// </summary>
        private void StartEnumeration()
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                if (IDComponent.TCP.ServerOperationsManager.Instance != null)
                {
                    objUtil.StartEnumerationForAllBkpSets();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// For each logged-in user (key is the profile, value the user name), it runs the
        /// last-index command and parses the resulting file under the app data path. It stores the
        /// index as FileIndexNumber and the previous value as ServerDBRecreationTime in the user's
        /// server profile, writing each only when non-empty. Users without a device id are skipped;
        /// an exception ends the loop for every user not yet handled.
        /// </summary>
        private void GetLastIndexAndSave()
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                Deduplication.Indexing.LastIndexFinder objIndexFinder = new Deduplication.Indexing.LastIndexFinder();
                Dictionary<string, string> loggedInProfileUsers = objUtil.GetLoggedInProfileUsers();

                foreach (KeyValuePair<string, string> userInfo in loggedInProfileUsers)
                {
                    // The Util object is swapped for a profile-bound one, so the device id is read
                    // and the server profile written for this user. The catch also uses whichever
                    // object was last assigned.
                    objUtil = new Utility.Util(localPath, ExePath, userInfo.Key);
                    if (string.IsNullOrEmpty(objUtil.GetDeviceId(userInfo.Value)))
                        continue;

                    objIndexFinder.ExecuteLastIndexCommand(userInfo.Value, userInfo.Key);
                    string sIndex = string.Empty;
                    string sPrevIndex = string.Empty;
                    // The file path is built as app data path + profile + separator + the finder's
                    // FilePath, so it points inside that profile's own folder.
                    objIndexFinder.GetLastIndexNumber(Utility.Util.GetAppDataPath() + userInfo.Key + Path.DirectorySeparatorChar + objIndexFinder.FilePath, ref sIndex, ref sPrevIndex);
                    if (!string.IsNullOrEmpty(sIndex))
                    {
                        objUtil.WriteUserServerProfile("FileIndexNumber", sIndex, userInfo.Value);
                    }

                    if (!string.IsNullOrEmpty(sPrevIndex))
                    {
                        objUtil.WriteUserServerProfile("ServerDBRecreationTime", sPrevIndex, userInfo.Value);
                    }
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Thread body that asks the verifier to check the selection of each dedup-server user's
        /// default set. The set is named "Default BackupSet_" + profile, so profile "P1" gives
        /// "Default BackupSet_P1". Non-dedup users are skipped.
        /// </summary>
        private void VerifySelectionForAllUsersThreadProc()
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                Dictionary<string, string> loggedInProfileUsers = objUtil.GetLoggedInProfileUsers();

                // Reads the singleton once before the loop, so it is initialized even when no user
                // qualifies.
                _ = BackupSetVerifier.Instance;

                EnumReqeuestData enumReqeuestData;
                foreach (KeyValuePair<string, string> userInfo in loggedInProfileUsers)
                {
                    if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(userInfo.Value))
                    {
                        enumReqeuestData = new EnumReqeuestData();
                        enumReqeuestData.UserName = userInfo.Value;
                        enumReqeuestData.ProfileName = userInfo.Key;
                        enumReqeuestData.BackupSetName = "Default BackupSet_" + userInfo.Key;
                        IDComponent.MFTEnumeration.BackupSetVerifier.Instance.VerifySelection(enumReqeuestData);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Acts only when REMOTEINSTALL is "1". If SingleProfile names a user, it starts the tray
        /// program with "mininstall" and the main UI as that user. Otherwise it starts the tray
        /// program for the owner of every explorer process, then the main UI for each profile in
        /// the comma-separated LAUNCHPROFILES list. Any exception stops the remaining launches and
        /// is traced.
        /// </summary>
        private void LaunchExes()
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);

            try
            {
                string trayexe = AppResource.ResourceDictionary.Resources.GetResource("StrTrayExeName");
                string mainuiexe = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
                string IsInstall = String.Empty;
                objUtil.ReadUserProfile(localPath + IBCOMMON, IBWINIDRIVEINI, IBACKUPIDRIVE, "REMOTEINSTALL", ref IsInstall);

                if (IsInstall == "1")
                {
                    string UserName = string.Empty;
                    // The flag is reset to "0" before anything is launched, so a later service
                    // start does not repeat the install launch even if a launch below fails.
                    objUtil.WriteUserProfile(localPath + IBCOMMON, IBWINIDRIVEINI, IBACKUPIDRIVE, "REMOTEINSTALL", "0");
                    objUtil.WriteUserProfile(localPath + IBCOMMON + @"\", IBWINIDRIVEINI, IBACKUPIDRIVE, "INSTALLEDDATE", objUtil.FormatDate());
                    objUtil.Write_Trace("[DATEPATH] : " + localPath + IBCOMMON + @"\" + IBWINIDRIVEINI);
                    objUtil.ReadUserProfile(localPath + IBCOMMON, IBWINIDRIVEINI, IBACKUPIDRIVE, "SingleProfile", ref UserName);

                    string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                    if (!string.IsNullOrEmpty(UserName))
                    {
                        Impersonation.ImpersonationUtil.LaunchAsUser(UserName, path + @"\" + trayexe + " mininstall");
                        Impersonation.ImpersonationUtil.LaunchAsUser(UserName, path + @"\" + mainuiexe);
                    }
                    else
                    {
                        List<Process> processes = Process.GetProcessesByName("explorer").ToList();
                        processes.ForEach(proc =>
                        {
                            objUtil.Write_Trace("UserName install:" + IDComponent.Utility.ProcessExtensions.WindowsIdentity(proc).Name.Substring(IDComponent.Utility.ProcessExtensions.WindowsIdentity(proc).Name.LastIndexOf(@"\") + 1));
                            Impersonation.ImpersonationUtil.LaunchAsUser(IDComponent.Utility.ProcessExtensions.WindowsIdentity(proc).Name.Substring(IDComponent.Utility.ProcessExtensions.WindowsIdentity(proc).Name.LastIndexOf(@"\") + 1), path + @"\" + trayexe + " mininstall");
                        });

                        string lstProfilesToLaunch = string.Empty;
                        objUtil.ReadUserProfile(localPath + IBCOMMON, IBWINIDRIVEINI, IBACKUPIDRIVE, "LAUNCHPROFILES", ref lstProfilesToLaunch);
                        if (!string.IsNullOrEmpty(lstProfilesToLaunch))
                        {
                            // Empty entries are dropped, so "a,,b," yields "a" and "b".
                            List<string> arrProfilesToLaunch = lstProfilesToLaunch.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            arrProfilesToLaunch.ForEach(profile =>
                            {
                                Impersonation.ImpersonationUtil.LaunchAsUser(profile, path + @"\" + mainuiexe);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("LaunchExes: " + ex.ToString());
            }
        }

        /// <summary>
        /// The UUID is set before the cloud management thread starts, so that thread runs after
        /// SetUUID has returned; errors are traced.
        /// </summary>
        private void StartWebManagement()
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                objUtil.SetUUID();
                Thread connectedThread = new Thread(CloudManagement.Instance.StartWebManagement);
                connectedThread.Start();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        private void connectedchannel_DataReceived(RemoteManagement.RemoteManageUtil.WebManageDataDetails datadetails)
        {
        }

        /// <summary>
        /// Wrapper that keeps any failure of the stop helper from reaching OnStart.
        /// </summary>
        private void StartKillSystemProcess()
        {
            try
            {
                KillAllSysProcess();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts the STOPEXE program from the executable folder with IBACKUPIDRIVE + " 1" as
        /// arguments, without a window or shell, and does not wait for it; start failures are
        /// ignored.
        /// </summary>
        private void KillAllSysProcess()
        {
            try
            {
                Process.Start(new ProcessStartInfo
                {
                    // Off Windows a program is started by a path with '/' separators.
                    FileName = (ExePath + AppResource.ResourceDictionary.Resources.GetResource("STOPEXE")).Replace('\\', Path.DirectorySeparatorChar),
                    Arguments = AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE") + " 1",
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    WindowStyle = ProcessWindowStyle.Hidden,
                    RedirectStandardOutput = true
                });
            }
            catch
            {
            }
        }



        /// <summary>
        /// Tells the TCP peer the control connection stopped, then sends a disconnect, then writes
        /// the stop trace. If a send throws, the rest is skipped and the exception is traced
        /// instead.
        /// </summary>
        protected override void OnStop()
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                TCPIP.Instance.SendMessage(new TCPCommand(Commands.E_CONTROLCONNECTION, "Stopped"));
                TCPIP.Instance.SendMessage(new TCPCommand(Commands.E_DISCONNECT, "MainAppMin"));
                objUtil.WriteServiceTrace("Ser_stopped");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Creates the service object on first access and returns the same object afterwards.
        /// </summary>
        public static IDBgLauncher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new IDBgLauncher();
                }
                return instance;
            }
        }

        /// <summary>
        /// Runs the scheduler loop on a background thread, so it does not keep the process alive
        /// once the service ends. The "started" trace only shows that the thread was started.
        /// </summary>
        public void StartBackUpThread(string guid)
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                Thread tBkp = new Thread(() =>
                {
                    StartBackup(guid);
                });

                tBkp.IsBackground = true;
                tBkp.Start();
                objUtil.Write_Trace("Schbackup started->");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartBackUpThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs StartAutoCleanup with the given guid on a background thread; only a failure to
        /// start the thread is traced here.
        /// </summary>
        public void StartAutoSyncThread(string guid)
        {
            try
            {
                Thread tAuto = new Thread(() =>
                {
                    StartAutoCleanup(guid);
                });

                tAuto.IsBackground = true;
                tAuto.Start();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartAutoSyncThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Starts the LDB merge monitor on a foreground thread, which keeps the process alive while
        /// it runs.
        /// </summary>
        public void StartLDBMergeThread(string guid)
        {
            try
            {
                Thread tAuto = new Thread(() =>
                {
                    StartLDBMerge(guid);
                });

                tAuto.Start();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartLDBMergeThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Builds an AutoSync from the shared paths and runs its cleanup on the calling thread,
        /// tracing any exception.
        /// </summary>
        public void StartAutoCleanup(string guid)
        {
            try
            {
                AutoSync objAutoSync = new AutoSync(localPath, ExePath);
                objAutoSync.StartAutoCleanup(guid);
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartAutoCleanup->" + ex.ToString());
            }
        }

        /// <summary>
        /// Builds a MonitorLDB from the shared paths and blocks in its merge monitor on the calling
        /// thread, tracing any exception.
        /// </summary>
        public void StartLDBMerge(string guid)
        {
            try
            {
                MonitorLDB objLDBMerge = new MonitorLDB(localPath, ExePath);
                objLDBMerge.MonitorForLDBMerge(guid);
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartLDBMerge->" + ex.ToString());
            }
        }

        /// <summary>
        /// Endless scheduling loop that wakes every 50,000 ms (50 seconds), loads the schedule and
        /// runs a scheduled backup per profile. A profile with a background process holding its
        /// per-profile mutex is skipped when no backup set is named or the set is an online one. An
        /// exception ends the loop, and with it the thread, after a trace.
        /// </summary>
        private void StartBackup(string guid)
        {

            StringBuilder strTempBuilder = new StringBuilder(1024);
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            string sGuid = string.Empty;
            sGuid = "B0A4A961E2D04df5AEFEACC8909F8321";
            // Per-profile mutex prefix; APPLICATIONID comes from Main, and the profile name is
            // appended in the loop below.
            string strGlobalBkupSetRunnMutex = @"Global\" + sGuid + APPLICATIONID + "_";

            try
            {
                strTempBuilder.Append(ResourceDictionary.Resources.GetResource("BackgroundExe"));
                if (objScheduler == null)
                    return;

                // Declared outside the loop, so a pass whose schedule has no backup set name keeps
                // the type found in an earlier pass.
                BackupSetType? backupSetType = null;
                while (true)
                {
                    // The sleep comes first, so the first schedule check happens 50 seconds after
                    // the thread starts.
                    Thread.Sleep(50000);
                    // Only the "BrimeRel" guid does any scheduling. Any other value makes the
                    // loop sleep and do nothing. The comparison ignores case.
                    if (guid.ToLowerInvariant() == "brimerel")
                    {
                        List<string> arrProfileList = new List<string>();
                        objUtil.ReadProfileNames(ref arrProfileList);

                        GlobalType.Scheduledval SchedulerVal = new GlobalType.Scheduledval();
                        int EventID = 0;
                        // Fills SchedulerVal and EventID; EventID then chooses the network-change
                        // message sent below.
                        objScheduler.LoadSchData(ref SchedulerVal, false, false, false, ref EventID);

                        if (!string.IsNullOrEmpty(SchedulerVal.BackupsetName))
                        {
                            backupSetType = objUtil.GetBackupsetType(SchedulerVal.BackupsetName, SchedulerVal.username);
                        }

                        objScheduler.CreateTimerObject();

                        if (arrProfileList.Count > 0)
                        {
                            // EventID 2 sends network change "0" and 3 sends "1", once per pass
                            // and not tied to a profile; any other value sends nothing.
                            if (EventID == 2)
                            {
                                TCPIP.Instance.SendMessage(new TCPCommand(Commands.E_NETWORKCHANGE, "0")
                                {
                                    IsProfileSpecific = false
                                });
                            }
                            else if (EventID == 3)
                            {
                                TCPIP.Instance.SendMessage(new TCPCommand(Commands.E_NETWORKCHANGE, "1")
                                {
                                    IsProfileSpecific = false
                                });
                            }

                            foreach (string profileName in arrProfileList)
                            {
                                // Automated set types run for every profile without the mutex
                                // check.
                                if (backupSetType == BackupSetType.AutoMatedBackupSet || backupSetType == BackupSetType.AutoMatedBackupSetMT)
                                {
                                    objUtil.Write_Trace("[Schedule Backup]: " + SchedulerVal.BackupsetName + " backupset picked by service.");
                                    objScheduler.ExecuteSchBackup("Service", profileName, "backup", 100);
                                    continue;
                                }
                                else
                                {
                                    // With the mutex held, an empty set name or an online set
                                    // skips the profile; any other type still runs. Example: held
                                    // mutex with an online set skips, and a free mutex always
                                    // runs.
                                    if (objUtil.IsBackGroundRunning(strGlobalBkupSetRunnMutex + profileName))
                                    {
                                        if (string.IsNullOrEmpty(SchedulerVal.BackupsetName))
                                            continue;
                                        else if (backupSetType == BackupSetType.OnlineBackupSet)
                                            continue;
                                    }
                                    objScheduler.ExecuteSchBackup("Service", profileName, "backup", 100);
                                }
                            }
                        }
                        else
                        {
                            // With no profiles found, the profile names are written so a later
                            // pass can read them.
                            objUtil.WriteProfileNames();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartBackup->" + ex.ToString());
            }
        }

        /// <summary>
        /// Initializes the CDP timer before starting the watcher, both on the calling thread;
        /// errors are traced.
        /// </summary>
        private void StartCDPWatcherThread()
        {
            try
            {
                objCdpUtil.InitializeCDPTimer();
                objCdpUtil.StartCDPWatcher();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartCDPWatcherThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs the CDP backup loop with the given scheduler on a background thread; objCdpUtil
        /// must already exist.
        /// </summary>
        private void StartCDPThread(string sGuid, SchBackup objSch)
        {
            try
            {
                Thread tBkp = new Thread(() =>
                {
                    objCdpUtil.StartCDPBackup(sGuid, objSch);
                });

                tBkp.IsBackground = true;
                tBkp.Start();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartCDPThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs utility backup on a background thread with its own UtilityLogThumbBackup instance,
        /// separate from the one the thumb thread uses.
        /// </summary>
        private void StartUtiltiyBackupThread(string sGuid)
        {
            try
            {
                UtilityLogThumbBackup objThumbLogBkp = new UtilityLogThumbBackup(localPath, ExePath);
                Thread tThumLogbkpThread = new Thread(() =>
                {
                    objThumbLogBkp.StartUtilityBackup(sGuid);
                });

                tThumLogbkpThread.IsBackground = true;
                tThumLogbkpThread.Start();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartUtiltiyBackupThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Starts VSS-based open-file handling on the calling thread; errors are traced.
        /// </summary>
        private void StartOpenFileBackupThread()
        {
            try
            {
                OpenFile objOpenFile = new OpenFile(localPath, ExePath);
                objOpenFile.StartVSS();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartOpenFileBackupThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Starts the advanced-backup monitor on the calling thread; errors are traced.
        /// </summary>
        private void StartAdvanceBackupMonitorThread()
        {
            try
            {
                AdvMonitor objAdvMonitor = new AdvMonitor(localPath, ExePath);
                objAdvMonitor.StartMonitorAdv();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartOpenFileBackupThread->" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs thumb backup on a background thread with its own UtilityLogThumbBackup instance;
        /// only the exception message is traced.
        /// </summary>
        private void StartThumbBackupThread(string guid)
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            try
            {
                UtilityLogThumbBackup objThumbLogBkp = new UtilityLogThumbBackup(localPath, ExePath);
                Thread tThumbbkpThread = new Thread(() =>
                {
                    objThumbLogBkp.StartThumbBackup(guid);
                });

                tThumbbkpThread.IsBackground = true;
                tThumbbkpThread.Start();

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartThumbBackupThread. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds an RsyncLDB with the guid and shared paths and runs it on the calling thread;
        /// errors are traced.
        /// </summary>
        private void StartRsyncLDBRecreation(string sGuid)
        {
            try
            {
                RsyncLDB objRsyncLDB = new RsyncLDB(sGuid, localPath, ExePath);
                objRsyncLDB.StartRsyncLDB();
            }
            catch (Exception ex)
            {
                Utility.Util objUtil = new Utility.Util(localPath, ExePath);
                objUtil.Write_Trace("Error in StartRsyncLDBRecreation->" + ex.ToString());
            }
        }
        #endregion PUBLIC_METHODS_AND_PROPERTIES
        /// <summary>
        /// Entry point. An interactive launch with arguments only installs or uninstalls; any other
        /// launch claims a global named mutex and runs the service. A second copy finds the mutex
        /// taken and returns at once. Every exception is swallowed.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                Process proc = Process.GetCurrentProcess();
                IntPtr p = proc.MainWindowHandle;
                // nCmdShow 0 hides any main window the process has.
                if (p != IntPtr.Zero)
                    ShowWindow(p, 0);

                // If running interactively:
                if (Environment.UserInteractive && args != null && args.Length > 0)
                {
                    //Perform management actions like installing the service or start the service:
                    string value = string.Concat(args);
                    // The arguments are concatenated with no separator, so "--" and "install"
                    // together also match "--install"; unknown values do nothing.
                    switch (value)
                    {
                        case "--install":
                            ManagedInstallerClass.InstallHelper(new[] { Assembly.GetExecutingAssembly().Location });
                            break;
                        case "--uninstall":
                            ManagedInstallerClass.InstallHelper(new[] { "/u", Assembly.GetExecutingAssembly().Location });
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Set here as well as in OnStart, so the mutex name below does not wait for
                    // OnStart.
                    guid = "BrimeRel";
                    ResourceDictionary.Resources.LoadResources(1);

                    APPLICATIONID = ResourceDictionary.Resources.GetResource("Id");

                    // The "Global\" prefix makes the mutex visible across sessions; WaitOne(0)
                    // returns false at once if another process owns it.
                    using (mutex = new Mutex(false, @"Global\" + guid + APPLICATIONID))
                    {
                        if (!mutex.WaitOne(0, false))
                        {
                            return;
                        }
                        GC.Collect();

                        IDBgLauncher objService = new IDBgLauncher();
                        // Run blocks until the service stops, so the mutex stays owned for the
                        // service's lifetime and is released by the using block.
                        Run(objService);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Traces any unhandled exception using the static paths, which hold the OnStart values
        /// once OnStart has run.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Utility.Util objUtil = new Utility.Util(localPath, ExePath);
            objUtil.Write_Trace("Service Unhandled exception->" + e.ExceptionObject.ToString() + e.ToString());//Log unhandled exceptions
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container; the ServiceName set here is replaced by the resource
        /// value in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "BriveDorBgLauncher";
        }
    }
}
