using System.Configuration;
using System.Data;

namespace PriroNia
{
    /// <summary>
    /// The values every part of the tool shares. Start flags are set by Program.Main from the
    /// command line; paths default to this machine's common application data folder.
    /// </summary>
    public static class Globals
    {
        // Paths. The code joins them with "\"; under Mono MONO_IOMAP=all maps that to "/".
        public static string commandCentralDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\TorriTia_NS\CommandCentral";
        public static string ftpDownloadsFilePath = commandCentralDir + @"\TempDownloads\";
        public static string ftpDownloadsTempFilePath = commandCentralDir + @"\TempDownloads\Files\";
        public static string packagesRan = "PackagesRan.ini";
        public static string inventoryFile = "", inventoryFilePath = "", inventoryFilePathRoot = "";
        public static string ftpCheckFile = "FTPCheck-LIVE.ini", commandsCheckFile = "FTPCheck-Commands-LIVE.ini";

        // The settings of PriroNia.exe.config; the web server WebGet fetches from is WebGetBaseAddress.
        private static readonly KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(typeof(Globals).Assembly.Location).AppSettings.Settings;
        public static string webGetBaseAddress = settings["WebGetBaseAddress"]?.Value;

        // Start flags (Program.Main) and run mode.
        public static bool flagSilent, flagScheduledTask, flagAuto, forceInventory, testMode, showControlManagerApp;
        public static bool AutoRun, showBrandingBanner, ChangeDateToPlus7ForTesting;

        // SFTP: the server and user are settings, the password comes from ini\UCC2.ucp (GetsFTPInfo).
        public static string sFtpHost = settings["sFtpHost"]?.Value, sFtpUser = settings["sFtpUser"]?.Value, sFtpPassword = "";
        public static int sFtpPort = int.Parse(settings["sFtpPort"]?.Value ?? "22");
        public static bool sFTPIsAvailable, sFTPFileDownloadConnected;
        public static int sFTPDownload_NumberOfDownloads, sFTPCommandsDownload_NumberOfDownloads, sFTPUpload_NumberOfUploads;

        // Please-wait screen.
        public static bool WaitIsActive, Wait_ON, CloseWaitMessage, DisableWaitSplash, KeepWaitActive, KeepWaitActiveITSoftware, KeepWaitActiveCommands, AppIsMinimized;
        public static string PleaseWaitTopMessage = "", PleaseWaitBottomMessage = "", Wait_GraphicPanel = "", CurrentFileProcessing = "";
        public static PleaseWait WaitDisplay;
        public static Form frm;

        // Window state: operator type ("USER" or "IT"), selected tab, password entry, bug trace.
        public static string operatorType = "USER", passwordEntered = "";
        // The keypad password of the IT tabs: the AppPassword setting.
        public static string appPassword = settings["AppPassword"]?.Value;
        public static int passwordAttempts;
        public static bool myTab1 = true, myTab2, myTab3, myTab4, myTab5, myTab6, bugTraceActive;

        // IT-software steps.
        public static bool ReadyForDownloadsInfo, ReadyForDownloads, ReadyForPackageInstall, ReadyForPackageReset, ITSoftwareProcessingDone, ForcedFlagged;

        // Newest inventory file date found in the Inventory folder.
        public static DateTime latestInventoryDate;

        // Grid tables handed through dGV_Call to SetDGV.
        public static DataTable dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9;

        // Business apps from Config-Global-Vars.ini: [APPS][RUN] lines.
        public static string RemoteSupportAppexe = "", RemoteSupportApparg = "", RemoteSupportAppwd = "", RemoteSupportAppRunAs = "";
        public static string TorriTiaBackupAppexe = "", TorriTiaBackupApparg = "", TorriTiaBackupAppwd = "", TorriTiaBackupAppRunAs = "";
        public static string SecuExtenderAppexe = "", SecuExtenderApparg = "", SecuExtenderAppwd = "", SecuExtenderAppRunAs = "";
        public static string HeavyBidAppexe = "", HeavyBidApparg = "", HeavyBidAppwd = "", HeavyBidAppRunAs = "";
        public static string HeavyJobAppexe = "", HeavyJobApparg = "", HeavyJobAppwd = "", HeavyJobAppRunAs = "";
        public static string ComputerEaseAppexe = "", ComputerEaseApparg = "", ComputerEaseAppwd = "", ComputerEaseAppRunAs = "";
        public static string PasswordManagerAppexe = "", PasswordManagerApparg = "", PasswordManagerAppwd = "", PasswordManagerAppRunAs = "";
        public static string RDPApp1exe = "", RDPApp1arg = "", RDPApp1wd = "", RDPApp1RunAs = "";
        public static string RDPApp2exe = "", RDPApp2arg = "", RDPApp2wd = "", RDPApp2RunAs = "";

        // Installers from Config-Global-Vars.ini: [APPS][INSTALLS] lines.
        public static string TorriTiaBackupInstallmap = "", TorriTiaBackupInstalldir = "", TorriTiaBackupInstallexe = "", TorriTiaBackupInstallRunAs = "";
        public static string SecuExtenderInstallmap = "", SecuExtenderInstalldir = "", SecuExtenderInstallexe = "", SecuExtenderInstallRunAs = "";
        public static string PasswordManagerInstallmap = "", PasswordManagerInstalldir = "", PasswordManagerInstallexe = "", PasswordManagerInstallRunAs = "";
        public static string HeavyBidInstallmap = "", HeavyBidInstalldir = "", HeavyBidInstallexe = "", HeavyBidInstallRunAs = "";
        public static string HeavyJobInstallmap = "", HeavyJobInstalldir = "", HeavyJobInstallexe = "", HeavyJobInstallRunAs = "";
        public static string ComputerEaseInstallmap = "", ComputerEaseInstalldir = "", ComputerEaseInstallexe = "", ComputerEaseInstallRunAs = "";
        public static string BitDefenderInstallmap = "", BitDefenderInstalldir = "", BitDefenderInstallexe = "", BitDefenderInstallRunAs = "";
        public static string GoogleChromemap = "", GoogleChromedir = "", GoogleChromeexe = "", GoogleChromeRunAs = "";
        public static string cmdPromptmap = "", cmdPromptdir = "", cmdPromptexe = "", cmdPromptRunAs = "";
    }
}
