/*
 * Sets up the tray form. The constructor loads icons, menu visibility and path settings from
 * embedded and dictionary resources, reads the user profile INI, picks the UI language, and shows,
 * hides or minimizes the form according to the start-up option string. It then starts a worker
 * thread that connects the form to the TCPClientWrapper singleton. Through that client the tray
 * registers with the backup service, receives progress, command and pause messages, and sends back
 * pause changes and log deletions. A two-minute timer pings the service and a 20-second timer
 * checks for an answer, rebuilding the client subscriptions when pings are still pending and the
 * service process is running. IniParams caches service-side values; it is cleared on disconnect
 * and read by the quota timer to pick tray icons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Security.Policy;
using IDComponent;
using System.Threading;
using System.Globalization;
using System.Web;
using System.Resources;
using IDComponent.Utility;
using IDComponent.TCP;
using UserControls;
using UserControls.Utility;
using IDComponent.AppResource;
using IDComponent.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using Sync;



namespace BackupTray
{
    public partial class Preferences : System.Windows.Forms.Form
    {
        #region Global_Variables

        #region Message Box 
        
        string strSyncConfigFile = string.Empty;
        string strFileName = string.Empty;
        string syncToolTipMessage = string.Empty;
        string strLastMessage = string.Empty;
        string strLastCode = string.Empty;
        /// <summary>
        /// Starts true, so no sync operation counts as in progress when the form is built.
        /// </summary>
        bool bIsSyncOperationComplete = true;
        int nSyncProcessID = -1;

        #endregion

        #region Variables

        Dictionary<string, bool> dictExcludeItems = new Dictionary<string, bool>();
        Dictionary<string, bool> dictPartialExcludeFileItems = new Dictionary<string, bool>();
        Dictionary<string, bool> dictPartialExcludeFolderItems = new Dictionary<string, bool>();
        /// <summary>
        /// Set to 1 in the constructor before resources load, and later compared with an
        /// Applications constant to decide whether InitializeSync runs.
        /// </summary>
        private int IDRIVEAPPLICATION = 3;

        string strPortable = string.Empty;
        string strPortablePath = string.Empty;
        /// <summary>
        /// LOCALPATH and FILEPATHNAME are filled by FileReadWrite.GetLocalandAppDataPath in the
        /// constructor. The fallback LOCALPATH ends in a backslash because later paths are built by
        /// appending names to it.
        /// </summary>
        string LOCALPATH = string.Empty;
        
        
        string FILEPATHNAME = string.Empty;
        string IBCOMMON = string.Empty;
        
        /// <summary>
        /// These names start empty and are filled from resource dictionary entries in the
        /// constructor, after LoadResources.
        /// </summary>
        string IBWINSERVERINI = string.Empty;
        string IBWINIDRIVEINI = string.Empty;
        string ELMERAIDRIVE = string.Empty;
        string SCHDATAFILE = string.Empty;
		string OPENFILEPATH = string.Empty;
        string BACKUP_LOCATION = string.Empty;		
        string SCH_TERM_FILE = string.Empty;		
        string SCH_RESTORE_TERM_FILE = string.Empty;		
        string EXLUDE_PARTIALFOLDERPATH = string.Empty;
        string AppID = string.Empty;
        string IDREGPATH = string.Empty;
        
        string EXE_VERSION_NO = "_100";
        string SUPPORT_FILE = "avoidbackupforsupport";
        string RESTORE_SET="Restore ItemSet";
        string sUserName = "";
        string sDTPrvStatus ="";
        string displayusername = "";
        int genPanlLabelsHeight = 6;
        frmbkpProgress frmProgress = new frmbkpProgress();
        string strBalloonTipText = "";
        string sSchedulerDateTime = "";
        string sSmallDate = "";
        string sBackupsetname = "";
        string sDesktopName = "";
        string strCurLanguageCode = string.Empty;
        string strNextTrfValue = "";

        /// <summary>
        /// Time stamps of ServiceTester pings sent by servicetestertimer_Elapsed. waittimer_Elapsed
        /// treats a non-empty list, while the service process is running, as pings that got no
        /// answer.
        /// </summary>
        List<string> serveractivecalls = new List<string>();

        #endregion

        #region Objects

       
        /// <summary>
        /// Cache of service values keyed by name, for example PauseStatus, ScheduleEmpty and
        /// DisableAllSchdulers. It is emptied on every disconnect.
        /// </summary>
        Dictionary<string, string> IniParams = new Dictionary<string, string>();
        List<string> UserList = new List<string>();
        /// <summary>
        /// Fires every 4000 ms; each tick flips the tray icon between the quota-full and normal
        /// images.
        /// </summary>
        System.Timers.Timer quotatimer = new System.Timers.Timer(4000);
        string BRIVEDOR_GUI_EXE_NAME = "";

        System.Resources.ResourceManager resourceManager = BackupTray.Properties.Resources.ResourceManager;
        string m_SchData = string.Empty;
        string m_Options = string.Empty;
        /// <summary>
        /// servicetestertimer pings the service every 120000 ms (two minutes); waittimer gives each
        /// ping 20000 ms (20 seconds) before checking for an answer.
        /// </summary>
        System.Timers.Timer servicetestertimer = new System.Timers.Timer(120000);
        System.Timers.Timer waittimer = new System.Timers.Timer(20000);
        bool bShowDesktopNotification = true;
        bool bShowBallon = true;

        #endregion

        #endregion

        #region Preferences

		/// <summary>
		/// Later steps depend on earlier ones: paths must be read from resources before objUtil is
		/// built on LOCALPATH, and the profile user name must be read before the sync config path
		/// and the log and progress forms use it. An exception anywhere outside the inner try skips
		/// every later step and is only written to the trace.
		/// </summary>
		public Preferences(string strOptions, Mutex appMutex)
        {
            try
            {
                trayIcon = (System.Drawing.Icon)resourceManager.GetObject("tray_icon");
                trayIcon_dis = (System.Drawing.Icon)resourceManager.GetObject("tray_icon_dis");
                // InitializeComponent has its own try, so a failure there is written to
                // Tracefile.txt and construction still continues with resource loading.
                try
                {
                    InitializeComponent();
                    // Falls back to the icon named by the Icon resource entry when the embedded
                    // tray_icon object is missing; an empty entry keeps the null icon.
                    if (trayIcon == null && ResourceDictionary.Resources.GetResource("Icon").Length > 0)
                    {
                        trayIcon = (System.Drawing.Icon)resourceManager.GetObject(
                                      ResourceDictionary.Resources.GetResource("Icon"));
                    }
                    this.Icon = trayIcon;            
                }
                catch (Exception ex1)
                {
                    File.WriteAllText(Application.StartupPath + "\\" + IBCOMMON + "\\" +
                                  "Tracefile.txt", "Preferences.InitializeComponent: " + ex1.Message);
                }

                IDRIVEAPPLICATION = 1;
                ResourceDictionary.Resources.LoadResources(IDRIVEAPPLICATION);
                m_AppMutex = appMutex;
                this.Text = IDComponent.Utility.Util.ProductName + " Backup Settings";
                this.lblTitleProxySettings.Text = Util.ProductName;

                this.DoubleBuffered = true;
                
                // Each menu item keeps its designer visibility unless its resource entry is
                // non-empty. Convert.ToBoolean accepts only "True" or "False" in any letter case;
                // any other text throws, and the outer catch traps it.
                if (ResourceDictionary.Resources.GetResource("MenuStatus").Length > 0)
                {
                    mnuStatus.Visible = Convert.ToBoolean(
                                           ResourceDictionary.Resources.GetResource("MenuStatus"));
                }
                if (ResourceDictionary.Resources.GetResource("MenuScheduler").Length > 0)
                {
                    mnuScheduler.Visible = Convert.ToBoolean(
                                          ResourceDictionary.Resources.GetResource("MenuScheduler"));
                }
                if (ResourceDictionary.Resources.GetResource("MenuWebManagement").Length > 0)
                {
                    mnuWebManagement.Visible = Convert.ToBoolean(
                                          ResourceDictionary.Resources.GetResource("MenuWebManagement"));
                }
                if (ResourceDictionary.Resources.GetResource("ToolStripSeparator1").Length > 0)
                {
                    this.toolStripSeparator1.Visible = Convert.ToBoolean(
                                          ResourceDictionary.Resources.GetResource("ToolStripSeparator1"));
                }
                if (ResourceDictionary.Resources.GetResource("ToolStripMenuItem1").Length > 0)
                {
                    this.toolStripMenuItem1.Visible = Convert.ToBoolean(
                                          ResourceDictionary.Resources.GetResource("ToolStripMenuItem1"));
                }
                if (ResourceDictionary.Resources.GetResource("ToolStripMenuItem2").Length > 0)
                {
                    this.toolStripMenuItem2.Visible = Convert.ToBoolean(
                                          ResourceDictionary.Resources.GetResource("ToolStripMenuItem2"));
                }
                // The product name is used as the balloon title and as the text prefix in the
                // mininstall case.
                strPortable = IDComponent.Utility.Util.ProductName;
                if (ResourceDictionary.Resources.GetResource("StrPortablePath").Length > 0)
                {
                    strPortablePath = ResourceDictionary.Resources.GetResource("StrPortablePath");
                }

                if (ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
                {
                    BRIVEDOR_GUI_EXE_NAME = ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
                }
                System.Drawing.Image bi = BackupTray.Properties.Resources.preference_logo;
                if (bi == null && ResourceDictionary.Resources.GetResource("TrayLogo").Length > 0)
                {
                    bi = (System.Drawing.Image)resourceManager.GetObject(
                             ResourceDictionary.Resources.GetResource("TrayLogo"));
                }
                this.pict_Logo.Image = bi;
                
                // Stacks the version label 2 px above the update button and the logo 2 px above
                // the label. For example, button Top 400, label Height 15 and logo Height 60 give
                // label Top 383 and logo Top 321.
                this.lbl_Version_Pref.Top = this.btnCheckUpdate.Top - this.lbl_Version_Pref.Height - 2;
                this.pict_Logo.Top = this.lbl_Version_Pref.Top - this.pict_Logo.Height - 2;
                
                if (trayIcon == null && ResourceDictionary.Resources.GetResource("NotifyIconTray").Length > 0)
                {
                    trayIcon = (System.Drawing.Icon)resourceManager.GetObject(
                                  ResourceDictionary.Resources.GetResource("Icon"));
                }
                this.notifyIconTray.Icon = trayIcon;
                
                if (trayIcon_dis == null)
                {
                    trayIcon_dis = (System.Drawing.Icon)resourceManager.GetObject(
                                      "tray_icon_dis");
                }
                IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
                SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");
                OPENFILEPATH = ResourceDictionary.Resources.GetResource("openfilepath");
                BACKUP_LOCATION = ResourceDictionary.Resources.GetResource("BackupLocation");
                SCH_TERM_FILE = ResourceDictionary.Resources.GetResource("scheduletermfile");
                SCH_RESTORE_TERM_FILE = ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
                AppID = ResourceDictionary.Resources.GetResource("Id");
                EXLUDE_PARTIALFOLDERPATH = ResourceDictionary.Resources.GetResource("ExclPartFldPath");
                string strGetExeFile = ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
                IDREGPATH = ResourceDictionary.Resources.GetResource("IDREGPATH");

                FileReadWrite ReadWrite = new FileReadWrite();
                // Fills both paths by reference. An empty LOCALPATH means none was found, so the
                // executable's folder is used instead.
                ReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);
                if (LOCALPATH == "")
                {
                    LOCALPATH = Path.GetDirectoryName(Application.ExecutablePath) + "\\";
                }
                objUtil = new IDComponent.Utility.Util(LOCALPATH, FILEPATHNAME);
                // The manager's own language setup runs first; ConfigureLocalizationLanguage
                // further down then overwrites the choice with the CurrentLanguage profile value.
                LocalizationResourceManager.Instance.ConfigureLocalizationLanguage();
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
                // Writes the current profile name, with special characters stripped, into the
                // profile INI before the user name is read back from the same file.
                objUtil.WriteUserProfile(LOCALPATH + (IBCOMMON) + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", Util.StripSpecialChars(IDComponent.Utility.Util.GetCurrentProfilename()));

                objUtil.ReadUserProfile(LOCALPATH + (IBCOMMON) + "\\",
                     IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                // The user's sync configuration receives the same stripped profile name.
                string strConfigPath = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                UserSettingsReaderWriter.SetConfigurationValue(strConfigPath,ConfigurationKey.ConfigUserCurrentProfileNameKey, Util.StripSpecialChars(IDComponent.Utility.Util.GetCurrentProfilename()));
                
                
                // Runs File_WriteAppend only when the file named by the IBLocalAppPathFName entry
                // is missing under FILEPATHNAME, so an existing file is left as it is.
                if (!File.Exists(FILEPATHNAME + strGetExeFile))
                {
                    objUtil.File_WriteAppend(FILEPATHNAME, strGetExeFile, LOCALPATH, false, false, 0, Encoding.Unicode);
                }
                this.toolTips.SetToolTip(this.pictHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ONLINE_HELP"));

                m_Options = strOptions;
                string iBAutoComp = "";
                // An empty COMP entry in the profile INI leads to a call to SetDefaultINIKeys.
                objUtil.ReadUserProfile(LOCALPATH + (IBCOMMON) + "\\", IBWINIDRIVEINI,
                   ELMERAIDRIVE, "COMP", ref iBAutoComp);
                if (iBAutoComp.Trim() == "")
                {
                    SetDefaultINIKeys();
                }
                RunDialogHandler = IDComponent.Utility.Util.DisplayRunDialog;
                frmViewLogs = new UserControls.ViewLogs(LOCALPATH,FILEPATHNAME);
                frmViewLogs.UserName = sUserName;
                // This is an exact, case-sensitive match: the error report form gets "FromMain"
                // only when the option is senderr.
                if (strOptions == "senderr")
                {
                    frmSendReport = new SendErrorReport("FromMain");
                }
                else
                {
                    frmSendReport = new SendErrorReport("");
                }
                // Makes the form borderless and owner-painted. The style flags make WinForms do
                // all painting in WM_PAINT through an off-screen buffer and repaint on every
                // resize.
                this.FormBorderStyle = FormBorderStyle.None;
                this.DoubleBuffered = true;
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);
                // Reads the language again and reapplies it to this thread's UI culture. An
                // invalid code makes CultureInfo throw into the outer catch.
                ConfigureLocalizationLanguage();
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
                frmStatusNotify = new DesktopNotify();
                fw_CDPBkpset = new FileSystemWatcher();

                // The start-up option picks the initial window state. pref, proxytab and excltab
                // show the form; mininstall shows a 20-second balloon and hides; min and mini
                // hide; schprog changes nothing; senderr opens the error report. Any other value
                // leaves the form as it is. Only senderr is compared without trimming or
                // lower-casing.
                if (strOptions.Trim().ToLowerInvariant() == "pref")
                {
                    this.Show();
                }
                else if (strOptions.Trim().ToLowerInvariant() == "proxytab")
                {
                    this.Show();
                }
                else if (strOptions.Trim().ToLowerInvariant() == "excltab")
                {
                    this.Show();
                }
                else if (strOptions.Trim().ToLowerInvariant() == "mininstall")
                {
                    this.notifyIconTray.BalloonTipTitle = strPortable;
                    this.notifyIconTray.BalloonTipText = strPortable +
                                    UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_TRAY_HELPS");
                    this.notifyIconTray.BalloonTipIcon = ToolTipIcon.None;
                    this.notifyIconTray.BalloonTipIcon = toolTip1.ToolTipIcon;
                    this.notifyIconTray.ShowBalloonTip(20000);
                    if (AppID == "1") // for default run only
                    {  
                         CheckandRestartExplorer(sUserName);
                    }
                    this.Hide();
                }
                else if (strOptions.Trim().ToLowerInvariant() == "min" ||
                    strOptions.Trim().ToLowerInvariant() == "mini")
                {
                    this.Hide();
                }
                else if (strOptions.Trim().ToLowerInvariant() == "schprog")
                {
                }
                else if (strOptions == "senderr")
                {
                    // DoEvents processes queued window messages, so the minimize is handled before
                    // the form hides and the report opens.
                    this.WindowState = FormWindowState.Minimized;
                    System.Windows.Forms.Application.DoEvents();
                    this.Hide();
                    OpenSendErrReport();
                }
                

                
                // Re-reads the user name from the profile so that later steps use the stored
                // value.
                sUserName = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + (IBCOMMON) + "\\",
                     IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                frm_ManageSch = new ManageScheduler();                

                ProcessRestartTimer = DateTime.Now;
                this.frmProgress.UserName = sUserName;
                // CreateClient runs on its own thread, so the TCP subscriptions and timers are set
                // up while construction continues.
                System.Threading.Thread t = new System.Threading.Thread(CreateClient);
                t.Start();

                // Pause changes made in the progress window go back to the service through
                // frmProgress_PauseResUpdated.
                this.frmProgress.PauseResUpdated += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(frmProgress_PauseResUpdated);
                this.frmProgress.SyncPauseUpdated += new frmbkpProgress.SyncPause(frmProgress_SyncPauseUpdated );
                // Sync setup runs only when IDRIVEAPPLICATION equals the matching Applications
                // constant.
                if (this.IDRIVEAPPLICATION == Applications.BriveDor)
                {
                    InitializeSync();
                }

                this.frmViewLogs.LogItemDeleted += new EventHandler(frmViewLogs_LogItemDeleted);
                this.RerenderWindow();

                #region BrivedorAutoComp
                iBAutoComp = string.Empty;
                // Each proxy field gets autocomplete suggestions from a comma-separated value in
                // the ProxySettings section of AutoComp.ini. Empty pieces are dropped, so "a,,b"
                // gives two suggestions. A missing or empty key leaves the field's source
                // untouched.
                objUtil.ReadFromIni(LOCALPATH + (IBCOMMON) + "\\", "AutoComp.ini", "ProxySettings", "Server", ref iBAutoComp);
                if (!string.IsNullOrEmpty(iBAutoComp))
                {
                    string[] AutoComp = iBAutoComp.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    AutoCompleteStringCollection myCol1 = new AutoCompleteStringCollection();
                    myCol1.AddRange(AutoComp);
                    this.txtProxyServer.AutoCompleteCustomSource = myCol1;
                }
                iBAutoComp = string.Empty;
                objUtil.ReadFromIni(LOCALPATH + (IBCOMMON) + "\\", "AutoComp.ini", "ProxySettings", "Port", ref iBAutoComp);
                if (!string.IsNullOrEmpty(iBAutoComp))
                {
                    string[] AutoComp = iBAutoComp.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    AutoCompleteStringCollection myCol1 = new AutoCompleteStringCollection();
                    myCol1.AddRange(AutoComp);
                    this.txtProxyPort.AutoCompleteCustomSource = myCol1;
                }
                iBAutoComp = string.Empty;
                objUtil.ReadFromIni(LOCALPATH + (IBCOMMON) + "\\", "AutoComp.ini", "ProxySettings", "Username", ref iBAutoComp);
                if (!string.IsNullOrEmpty(iBAutoComp))
                {
                    string[] AutoComp = iBAutoComp.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    AutoCompleteStringCollection myCol1 = new AutoCompleteStringCollection();
                    myCol1.AddRange(AutoComp);
                    this.txtProxyUsername.AutoCompleteCustomSource = myCol1;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure above lands here, and the form is still returned, only partly set
                // up.
                objUtil.Write_Trace("Error in Preferences.Preferences(): " + ex.Message);
            }
        }

        /// <summary>
        /// Tells the service that a log entry was deleted. ProfileName is set after construction to
        /// the Windows account name, while the constructor receives the current profile name.
        /// </summary>
        void frmViewLogs_LogItemDeleted(object sender, EventArgs e)
        {
            TCPClientWrapper.Instance.SendMessage(new RemoteManageLogCommand(sUserName, IDComponent.Utility.Util.GetCurrentProfilename(), "LogItem") { ProfileName = System.Environment.UserName });
        }

        /// <summary>
        /// Reads CurrentLanguage from the profile INI and makes it the chosen language, using en-US
        /// when the entry is empty; the previous language is cleared. Errors are swallowed, leaving
        /// the earlier choice in place. The thread culture is not changed here; the constructor
        /// sets it right after the call.
        /// </summary>
        public void ConfigureLocalizationLanguage()
        {
            try
            {
                //Reading Configured Language
                string strReadCurrentLanguageCode = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + (IBCOMMON) + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CurrentLanguage", ref strReadCurrentLanguageCode);
                if (string.IsNullOrEmpty(strReadCurrentLanguageCode))
                {
                    strReadCurrentLanguageCode = "en-US";
                }
                LocalizationResourceManager.Instance.UserChosenLanguage = strReadCurrentLanguageCode;
                LocalizationResourceManager.Instance.UserChosenPrevLanguage = string.Empty;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-applies localized texts to the form menu and to the tray icon menu, then to the
        /// tooltips.
        /// </summary>
        private void RefreshContextMenuStrips()
        {
            LocalizationUtility.RenderContextMenuControls(mnuTray);
            LocalizationUtility.RenderContextMenuControls(notifyIconTray.ContextMenuStrip);
            RenderToolTips();
        }

        private void RenderToolTips()
        {
            mnuQuotaUpgrade.ToolTipText = ToolTips.GetLocalizationString("TT_UPGRADEHIGHSTORAGE");
            mnuBriveDorWebsite.ToolTipText = ToolTips.GetLocalizationString("TT_ACCESS_FILES_FROM_WEB");  
            mnuCheckForUpdate.ToolTipText = ToolTips.GetLocalizationString("TT_CHECK_FOR_LATEST_VER");
            mnuProxySettings.ToolTipText = ToolTips.GetLocalizationString("TT_PREFERENCES");
            mnuWebManagement.ToolTipText = ToolTips.GetLocalizationString("TT_REMOTE_MANAGE");
        }

        /// <summary>
        /// Reports a pause or resume from the progress window to the service: as a local pause
        /// label when optype is 5, and as a plain pause label otherwise. It then caches the status
        /// under PauseStatus, as incoming pause commands do.
        /// </summary>
        void frmProgress_PauseResUpdated(object sender, IDComponent.Utility.Util.StatusEventArgs e)
        {
            if (optype == 5)
            {
                TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.LocalPauseLbl, frmProgress.UserName, e.Status));
            }
            else
            {
                TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.PauseLbl, frmProgress.UserName, e.Status));
            }
            AddToIniParams("PauseStatus", e.Status);
        }

        /// <summary>
        /// Runs every 4 s on the form's thread. Each tick flips bOverQuotaIcon, so the tray
        /// alternates between the quota-full and normal icons, for example quota at 4 s, normal at
        /// 8 s and quota at 12 s. The culture is set first because localized text is read on this
        /// thread.
        /// </summary>
        private void quotatimer_Elapsed(object sender, EventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            if (!bOverQuotaIcon)
            {
                // && binds tighter than ||, so the dimmed variant is chosen when either
                // ScheduleEmpty or DisableAllSchdulers is cached as "1". A missing key counts as
                // not set.
                if (IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1" || (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                {
                    this.notifyIconTray.Icon = BackupTray.Properties.Resources.tray_quotafull_dis;
                }
                else
                {
                    this.notifyIconTray.Icon = BackupTray.Properties.Resources.tray_quotafull;
                }
                bOverQuotaIcon = true;
                // The tooltip text changes only on the switch to the quota icon and is not reset
                // on the way back.
                brivedorTrayToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
            }
            else
            {
                if (IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1" || (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                {
                    this.notifyIconTray.Icon = BackupTray.Properties.Resources.tray_icon_dis;
                }
                else
                {
                    this.notifyIconTray.Icon = BackupTray.Properties.Resources.tray_icon;
                }
                bOverQuotaIcon = false;
            }
        }
        #endregion

        #region TCPSend

        /// <summary>
        /// Runs on a worker thread, started from the constructor and again after a lost connection,
        /// and wires the TCP events and the service-check timers. Exceptions are swallowed, so a
        /// failure part-way leaves the later handlers unhooked.
        /// </summary>
        private void CreateClient()
        {
            try
            {
                // The tray counts as disconnected until client_clientConnected clears this flag
                // (at once, when the link is already up).
                ServiceStopped = true;
                TCPClientWrapper.Instance.clientConnected += new EventHandler<EventArgs>(client_clientConnected);
                TCPClientWrapper.Instance.clientDisconnected += new EventHandler<EventArgs>(Instance_clientDisconnected);
                TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(client_MessageReceived);
                TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(Instance_ServerStopped);
                TCPClientWrapper.Instance.CloseApp += new EventHandler<EventArgs>(Instance_CloseApp);
                quotatimer.Elapsed += new ElapsedEventHandler(quotatimer_Elapsed);
                // Its ticks set the tray icon, so they run on the form's thread.
                quotatimer.SynchronizingObject = this;
                this.servicetestertimer.Elapsed += new ElapsedEventHandler(servicetestertimer_Elapsed);
                // Only the tester timer starts here. waittimer is started once per ping, and
                // quotatimer is not started in this method.
                this.servicetestertimer.Start();
                this.waittimer.Elapsed += new ElapsedEventHandler(waittimer_Elapsed);
            }
            catch { }
        }

        /// <summary>
        /// Marks the service as gone, hides the progress window and stops its timer. Unlike
        /// Instance_ServerStopped, it writes no termination files.
        /// </summary>
        void Instance_CloseApp(object sender, EventArgs e)
        {
            ServiceStopped = true;
            this.frmProgress.Visible = false;
            this.frmProgress.Hide();
            this.frmProgress.EnableDisableTimer(false);
        }

        /// <summary>
        /// When the service stops, every running operation is marked as ended. "3" goes into the
        /// schedule termination file and, if a user name is stored, into the user's backup, local
        /// backup and restore termination files. Abort reason "31" is recorded for each of the four
        /// operation kinds.
        /// </summary>
        void Instance_ServerStopped(object sender, EventArgs e)
        {
            // This local variable is read fresh from the profile and shadows the field, so the
            // field is not changed here.
            string sUserName = string.Empty;
            try
            {
                ServiceStopped = true;
                this.frmProgress.Visible = false;
                this.frmProgress.Hide();
                this.frmProgress.EnableDisableTimer(false);
                
                objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, "3", true);

                objUtil.ReadUserProfile(LOCALPATH + (IBCOMMON) + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
                                    "UserName", ref sUserName);

                // Without a user name the per-user file names cannot be built, so only the shared
                // files are written.
                if (!string.IsNullOrEmpty(sUserName))
                {
                    objUtil.WriteintoUTF8file(LOCALPATH, "backup_term_" + sUserName + ".txt",
                                                   "3", true);
                    objUtil.WriteintoUTF8file(LOCALPATH, "Localbackup_term_" + sUserName + ".txt",
                                                    "3", true);
                    objUtil.WriteintoUTF8file(LOCALPATH, "restore_term_" + sUserName + ".txt",
                                                    "3", true);
                }

                objUtil.WriteAbortReason("backup", "31");
                objUtil.WriteAbortReason("schbackup", "31");
                objUtil.WriteAbortReason("restore", "31");
                objUtil.WriteAbortReason("schrestore", "31");
            }
            catch { }

        }

        /// <summary>
        /// Runs every two minutes on a thread-pool thread. If the service is running, it sends a
        /// ServiceTester ping carrying the local time, stores that time in serveractivecalls and
        /// starts the 20-second wait. If the service is stopped, it resets the schedule data and
        /// writes the schedule termination file instead.
        /// </summary>
        void servicetestertimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!Util.IsServiceStopped())
            {
                string time = DateTime.Now.ToLongTimeString();
                serveractivecalls.Add(time);
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.ServiceTester, time));
                this.waittimer.Start();
            }
            else
            {
                objUtil.ChangeSchFileData("0", "");
                objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, 
                                           "3",true);
            }
        }

        /// <summary>
        /// Stops itself first, so it runs once per ping. Pending pings while the service process is
        /// still running count as a dead link: the list is cleared, the handlers are removed, the
        /// client stops listening, and CreateClient starts again on a new thread to re-add them.
        /// Otherwise a stopped service gets the same schedule reset as in
        /// servicetestertimer_Elapsed, and a running one with no pending pings is left alone.
        /// </summary>
        void waittimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            waittimer.Stop();
            if(serveractivecalls.Count>0 && IDComponent.Utility.Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
            {
                serveractivecalls.Clear();
                ServiceStopped = true;
                TCPServer.WriteLog("Tray no reply from service" + Environment.NewLine);
                // Removing these handlers before CreateClient adds them again keeps these events
                // from calling them twice. A new delegate for the same method and target removes
                // the earlier one.
                TCPClientWrapper.Instance.clientConnected -= new EventHandler<EventArgs>(client_clientConnected);
                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(client_MessageReceived);
                TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
                TCPClientWrapper.Instance.CloseApp -= new EventHandler<EventArgs>(Instance_CloseApp);
                this.servicetestertimer.Elapsed -= new ElapsedEventHandler(servicetestertimer_Elapsed);
                this.waittimer.Elapsed -= new ElapsedEventHandler(waittimer_Elapsed);
                TCPClientWrapper.Instance.StopListening();
                System.Threading.Thread t = new System.Threading.Thread(CreateClient);
                t.Start();

            }
            else
            {
                if (Util.IsServiceStopped())
                {
                    serveractivecalls.Clear();
                    objUtil.ChangeSchFileData("0", "");
                    objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, 
                                               "3", true);
                }
            }
        }

        /// <summary>
        /// Drops every cached service value, so lookups such as ScheduleEmpty in quotatimer_Elapsed
        /// read as unset until new values arrive.
        /// </summary>
        void Instance_clientDisconnected(object sender, EventArgs e)
        {
            IniParams.Clear();
        }

        /// <summary>
        /// Registers as TRAY first, then loads the INI details and clears ServiceStopped. Client
        /// info and a status query follow only when a user name is known.
        /// </summary>
        void client_clientConnected(object sender, EventArgs e)
        {
            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.Register, "TRAY"));
            LoadIniDetails();
            ServiceStopped = false;
            if (!string.IsNullOrEmpty(sUserName))
            {
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.ClientInfo, sUserName));
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.Query, sUserName));
            }
            TCPServer.WriteTrace("Tray Registered");
        }

        /// <summary>
        /// Dispatches by runtime type in this order, and the first match wins; messages of any
        /// other type are ignored.
        /// </summary>
        void client_MessageReceived(object sender, TCPMessage message)
        {
            if (message is ProgressResponse)
                ProgressRecieved(message as ProgressResponse);
            else if (message is TCPCommand)
                RemoteLoadMethod(message as TCPCommand);
            else if (message is PauseCommand)
                ProcessPauseCommand(message as PauseCommand);
        }

        #endregion

        #region New Functions

        /// <summary>
        /// Caches the pause status and updates the progress window: "1" pauses, "0" resumes, and
        /// any other value is only cached.
        /// </summary>
        private void ProcessPauseCommand(PauseCommand message)
        {
            AddToIniParams("PauseStatus", message.Contents);
            if (message.Contents == "1")
            {
                this.frmProgress.SetRestPauseStatus(true);
            }
            else if (message.Contents == "0")
            {
                this.frmProgress.SetRestPauseStatus(false);
            }
        }

        #endregion
    }
}
