/*
 * Runs the tray preferences form's start-up and its once-a-second background loop.
 * Preferences_Load does several things in order. It hides the form when launched with the options
 * min, mini or mininstall, or with any option containing senderr. It reads the user name and
 * account type from ini profiles and shows or hides the upgrade controls. It picks the first tab,
 * and on its first run only it starts ThreadNotifyMethod and hooks the window procedure.
 * LoadIniDetails then copies ini and schedule-file flags into the IniParams cache through
 * AddToIniParams, running the desktop and error notifications along the way. ThreadNotifyMethod
 * reads that cache each second to choose the tray icon and start or stop sync, and it shares the
 * nCount counter with ScheduleProgressDetails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IDComponent.Utility;
using System.Globalization;
using System.Reflection;
using IDComponent;
using Sync;
using UserControls.Utility;

//This form class is a kind of main class for the application that handles mostly items 
//related to UI that are used throughout the application. But it has other functions
//as well.
namespace BackupTray
{
    public partial class Preferences : Form
    {
        #region Methods
        /// <summary>
        /// This method is executed when the preferences form is loaded. It checks the write permission, loads the user profile,
        /// adjusts the controls, starts the notify thread and hooks the windows procedure.
        /// </summary>
        /// <param name="sender">Object representing the sender of the event</param>
        /// <param name="e">Eventargs structure. only populated for the closed event</param>
        private void Preferences_Load(object sender, EventArgs e)
        {
            try
            {
                // The flag starts true and is cleared only for the launch options below. When it
                // is cleared, the form stays hidden and the initial tab selection further down is
                // skipped.
                bool bLaunchFromMinInstall = true;
                // The option is trimmed and compared case-insensitively, so " MINI " or
                // "MinInstall" match exactly. senderr only has to appear somewhere, so
                // "SendErrReport" also matches. Any other value, including an empty string, keeps
                // the form visible.
                if (m_Options.Trim().ToLowerInvariant() == "min" || m_Options.Trim().ToLowerInvariant() == "mini" || m_Options.Trim().ToLowerInvariant() == "mininstall" || (m_Options.Trim().IndexOf("senderr", StringComparison.InvariantCultureIgnoreCase) >= 0))
                {
                    bLaunchFromMinInstall = false;
                    this.Hide();
                }
                // Checks that the user can write for the "tray" component; when the check fails,
                // the application is closed through ApplicationClose.
                bool bFile = objUtil.CheckUserWritePermission("tray");
                if (!bFile)
                {
                    ApplicationClose();
                }
                // The version label shows "v", the app version, two spaces, then the release date.
                lbl_Version_Pref.Text = "v" + Util.GetAppVersion() + "  " + Util.GetReleaseDate();
                string strTitle = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Title");
                AlignControlsByApplication();
                // Menu captions are built from localized messages with strPortable inserted.
                // MSG_START is used as a format string with strPortable as its argument, and the
                // quit caption joins MSG_QUIT, strPortable and MSG_TRAY.
                mnuLaunchBriveDor.Text = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_START"), strPortable);
                mnuQuit.Text = LocalizationUtility.GetLocalizedMessage("MSG_QUIT") + strPortable + LocalizationUtility.GetLocalizedMessage("MSG_TRAY");
                mnuCheckForUpdate.ToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_UPGRADE_LATEST") + strPortable;
                AlignCommonControls();
                AlignUpdateControls();
                // Masks the proxy password box with the system password character.
                txtProxyPassword.UseSystemPasswordChar = true;
                m_BriveDorLogo = BackupTray.Properties.Resources.ide_pref_logo;
                sUserName = "";
                // The user name is read from the shared ini in the common folder under LOCALPATH.
                // The same sUserName is later used as the per-user folder name for IBWINSERVERINI
                // reads here and in LoadIniDetails, ShowDesktopNotification and
                // ShowBackupNotification.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);

                objUtil.SetRestLdbIniUploadListing("NotifyUsers", sUserName, false);

                lblAppUsername.Text = sUserName.Trim();
                frmProgress.UserName = sUserName;
                ShowNotificMsg();
                string strAccType = "";
                // ACCTYPE comes from the per-user ini at LOCALPATH + IBCOMMON + "\" + user + "\".
                // Only the exact, case-sensitive value "IBWIN" sets bIsRSyncUser; anything else,
                // including an empty read, clears it.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strAccType);
                if (strAccType == "IBWIN")
                    bIsRSyncUser = true;
                else
                    bIsRSyncUser = false;

                // Sub-accounts lose the upgrade button and the quota upgrade and referral menu
                // items. The change-password label is right-aligned to the button's right edge:
                // with btnUpgrade.Right at 400 and a label width of 120, the label's Left becomes
                // 280.
                if (CheckforSubAccount(sUserName.Trim()))
                {
                    btnUpgrade.Visible = false;
                    lblChangePswd.Left = btnUpgrade.Right - lblChangePswd.Width;
                    mnuQuotaUpgrade.Visible = false;
                    mnuReferral.Visible = false;
                    toolStripMenuItem5.Visible = false;
                }
                else
                {
                    // The quota status passed in comes from CheckforQuotaExceed for the same
                    // trimmed user. In this branch the upgrade button is made visible only when
                    // AppID is neither "2" nor "3".
                    if (getQuotaExceedMessageStatus(sUserName.Trim(), CheckforQuotaExceed(sUserName.Trim())))
                    {
                        if (AppID != "2" && AppID != "3")
                            btnUpgrade.Visible = true;
                        // The label sits 10 pixels left of the button: with btnUpgrade.Left at 320
                        // and a label width of 120, Left becomes 190.
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;
                    }
                    else 
                    {
                        btnUpgrade.Visible = true;
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                        btnUpgrade.Visible = true;
                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;
                    }                    
                }

                // MultiPC is written as "1" in the shared ini on every load, whatever value it had
                // before.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI,
                                 ELMERAIDRIVE, "MultiPC", "1");
                wifiDetails = objUtil.GetWifiDetails();

                #region Initial Panel Display
                // Only a launch that kept the form visible chooses a tab. Loggedin "1" opens tab
                // 0, and any other value, including an empty read, opens tab 3.
                if (bLaunchFromMinInstall)
                {
                    string strLoggedin = "";
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "Loggedin", ref strLoggedin);
                    if (strLoggedin == "1")
                        OpenSelectedTab(0);
                    else
                        OpenSelectedTab(3);
                }

                #endregion

                // Menu images are loaded on every load, before the one-time thread start.
                LoadTrayImages();
                // The thread start and window hook below run only while bLoadCalled is false, and
                // it is set at once, so a later run of this handler creates neither a second
                // notify thread nor a second hook.
                if (!bLoadCalled)
                {
                    bLoadCalled = true;
                    // Only BriveDor and BMR get the background loop. Other applications just show
                    // strPortable as the tray text.
                    if (IDRIVEAPPLICATION == Applications.BriveDor || IDRIVEAPPLICATION == Applications.BMR)
                    {
                        // AlignControlsByApplication, called earlier in this method, sets
                        // IDRIVEAPPLICATION to BriveDor, so after that assignment this is the
                        // branch taken.
                        ThreadStart threadStart = new ThreadStart(this.ThreadNotifyMethod);
                        Thread thread = new Thread(threadStart);
                        // The thread's UI culture is set from the user's chosen language before
                        // Start, so localized messages read on the thread use that language from
                        // its first pass.
                        thread.CurrentUICulture = new CultureInfo(IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage);
                        thread.Start();
                        System.Threading.Thread.Sleep(10);
                    }
                    else
                    {
                        notifyIconTray.Text = strPortable;
                    }
                    // The window procedure delegate is stored in newWndProc before pHook is
                    // called.
                    newWndProc = new Win32WndProc(fWindowProc);
                    pHook();
                }
                // LoadIniDetails runs on every load, after the thread start, and fills the
                // IniParams cache that ThreadNotifyMethod polls.
                LoadIniDetails();
                // IBiP and ClientBM show strPortable as the tray text and hide the change-password
                // label and the website and CDP menu items.
                if (IDRIVEAPPLICATION == Applications.IBiP || IDRIVEAPPLICATION == Applications.ClientBM)
                {
                    notifyIconTray.Text = strPortable;
                    lblChangePswd.Visible = false;
                    mnuBriveDorWebsite.Visible = false;
                    mnuCDP.Visible = false;
                }

                //Localization
                BindLanguages();

                // A remote launch still runs the whole load, including the thread start and ini
                // reads, before it closes.
                if (LaunchedFromRemote)
                {
                    objUtil.Write_Trace("Closing preference in   preference load");
                    ApplicationClose();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the load at the step that threw. Later steps such as
                // LoadIniDetails or BindLanguages are skipped, and the error is only written to
                // the trace.
                objUtil.Write_Trace("Error in preference load : " + ex.Message);
            }
        }

        /// <summary>
        /// Copies profile and schedule settings into IniParams through AddToIniParams. It reads the
        /// shared IBWINIDRIVEINI in the common folder and the per-user IBWINSERVERINI in the
        /// sUserName folder. Most keys are cached under their ini names, but PAUSEBACKUP_SCH
        /// becomes PauseStatus and syncFolderChanged becomes SyncFolderChanged. Where a value is
        /// added only when non-empty, an empty read leaves any earlier cached value in place.
        /// </summary>
        private void LoadIniDetails()
        {
            try
            {
                string strNotifyUsr = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", ref strNotifyUsr);
                // NotifyUsers and QUOTALIMIT are cached even when empty, so an empty read
                // overwrites an earlier value.
                AddToIniParams("NotifyUsers", strNotifyUsr);

                string strQuotaLimit = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strQuotaLimit);
                AddToIniParams("QUOTALIMIT", strQuotaLimit);

                // ShowDesktopNotification runs before ShowBackupNotification. A
                // bShowDesktopNotification flag cleared by an error popup in this pass therefore
                // takes effect on the next desktop notification call, not this one.
                ShowDesktopNotification();
                ShowBackupNotification();
                // The status tag of the schedule data XML is cached as SCHJOBSTARTED only when it
                // is present.
                string sSchjobStarted = objUtil.CustomXMLReadTagValue(LOCALPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status");
                if (!string.IsNullOrEmpty(sSchjobStarted))
                {
                    AddToIniParams("SCHJOBSTARTED", sSchjobStarted);
                }
                string sNoSchJobAcc = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref sNoSchJobAcc);

                // "1" sets bNoSchEvent, any other non-empty value clears it, and an empty read
                // leaves it unchanged. ThreadNotifyMethod shows the disabled tray icon while the
                // cached DisableAllSchdulers is "1".
                if (!string.IsNullOrEmpty(sNoSchJobAcc))
                {
                    AddToIniParams("DisableAllSchdulers", sNoSchJobAcc);
                    if (sNoSchJobAcc == "1")
                        bNoSchEvent = true;
                    else
                        bNoSchEvent = false;
                }

                string strPauseStatus = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strPauseStatus);

                if (!string.IsNullOrEmpty(strPauseStatus))
                {
                    AddToIniParams("PauseStatus", strPauseStatus);
                }


                // With a known user, the TCP client asks the server for that account's synced
                // state and for a reload of its account size. With an empty name, neither command
                // is sent.
                if (!string.IsNullOrEmpty(sUserName))
                {
                    IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.SERVER_COMMAND_GET_IS_SYNCED, sUserName));
                    IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.SERVER_COMMAND_RELOAD_ACCOUNT_SIZE, sUserName));
                }
                string sSyncEnabled = "";
                // These sync keys are read from the Sync section of the per-user ini, not the
                // section used above.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, "Sync", "SyncEnabled", ref sSyncEnabled);

                // "1" enables sync and any other non-empty value disables it. An empty read caches
                // "0" and disables sync, so the cache always holds a SyncEnabled entry after this
                // step.
                if (!string.IsNullOrEmpty(sSyncEnabled))
                {
                    AddToIniParams("SyncEnabled", sSyncEnabled);
                    bSyncEnabled = sSyncEnabled == "1";
                }
                else
                {
                    if (sSyncEnabled == string.Empty)
                    {
                        AddToIniParams("SyncEnabled", "0");
                        bSyncEnabled = false;
                    }
                }
                // With sync off, the tray icon is reset here. ThreadNotifyMethod also resets it on
                // each pass while bSyncEnabled is false.
                if (!bSyncEnabled)
                    ResetTrayIcon();
                string sRestart = "";
                // RestartSync is read from the shared ini in the common folder, not the per-user
                // one.
                objUtil.ReadUserProfile(LOCALPATH + "\\" + IBCOMMON, IBWINIDRIVEINI, "Sync", "RestartSync", ref sRestart);
                if (!string.IsNullOrEmpty(sRestart))
                {
                    AddToIniParams("RestartSync", sRestart);
                }
                string syncFolderChanged = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, "Sync", "syncFolderChanged", ref syncFolderChanged);
                if (!string.IsNullOrEmpty(syncFolderChanged))
                {
                    AddToIniParams("SyncFolderChanged", syncFolderChanged);
                }
                string sSyncPasswordReset = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, "Sync", "SyncPasswordReset", ref sSyncPasswordReset);
                if (!string.IsNullOrEmpty(sSyncPasswordReset))
                {
                    AddToIniParams("SyncPasswordReset", sSyncPasswordReset);
                }
                // Each non-empty line of the schedule file is parsed into a Scheduledval and
                // overwrites ScheduleEmpty, so the last non-empty line decides. For lines [valid,
                // missing a day] the result is "1". A line counts as valid only when the backup
                // set name, user name and scheduled day are all set.
                if (File.Exists(LOCALPATH + IBCOMMON + @"\" + SCHDATAFILE))
                {
                    string sSchData = "";
                    objUtil.Read_File(LOCALPATH + IBCOMMON + @"\", SCHDATAFILE, ref sSchData);
                    if (sSchData.Trim() != "")
                    {
                        string[] sSchEvents = sSchData.Split('\n');
                        if (sSchEvents.Length > 0)
                        {
                            for (int SchDataIdx = 0; SchDataIdx < sSchEvents.Length; SchDataIdx++)
                            {
                                if (sSchEvents[SchDataIdx] != "")
                                {
                                    GlobalType.Scheduledval SchData = new GlobalType.Scheduledval();
                                    objUtil.LoadToSchedulerStruct(sSchEvents[SchDataIdx], ref SchData);
                                    if (!string.IsNullOrEmpty(SchData.BackupsetName) && !string.IsNullOrEmpty(SchData.username) && !string.IsNullOrEmpty(SchData.ScheduledForDay))
                                    {
                                        AddToIniParams("ScheduleEmpty", "0");
                                        bEmptySch = false;
                                    }
                                    else
                                    {
                                        AddToIniParams("ScheduleEmpty", "1");
                                        bEmptySch = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A file holding only whitespace counts as an empty schedule, the same as
                        // a missing file below.
                        AddToIniParams("ScheduleEmpty", "1");
                        bEmptySch = true;
                    }
                }
                else
                {
                    AddToIniParams("ScheduleEmpty", "1");
                    bEmptySch = true;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining reads, leaving IniParams with only the keys
                // cached so far.
                objUtil.Write_Trace("Error in LoadIniDetails: " + ex.Message);
            }
        }
        /// <summary>
        /// Called from Preferences_Load before the IDRIVEAPPLICATION checks that decide whether the
        /// notify thread starts.
        /// </summary>
        private void AlignControlsByApplication()
        {
            #region Tray_Eclipse
            // This always sets the application to BriveDor, whatever was set before.
            IDRIVEAPPLICATION = Applications.BriveDor;
            #endregion
        }
        /// <summary>
        /// This method sets the locations of those controls that are common across applications.
        /// </summary>
        private void AlignCommonControls()
        {
            // The proxy picture starts where the proxy label ends: a label whose Right is 150 puts
            // the picture's Left at 150.
            pictProxy.Left = lblProxyDetails.Right;
        }
        /// <summary>
        /// Each tray menu image is set in two steps. The resource dictionary maps a key such as
        /// IMG_TRAYMNU_QUIT to a resource name, and resourceManager.GetObject fetches that object,
        /// which is cast to Image. ResourceManager returns null for an unknown name, which leaves
        /// the item without an image. An object that is not an Image throws; the items after it
        /// keep their old images and the error is only traced.
        /// </summary>
        private void LoadTrayImages()
        {
            try
            {
                mnuQuotaUpgrade.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_UPGRADE"));
                mnuReferral.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REFER"));
                mnuLaunchBriveDor.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_STARTAPP"));
                mnuBriveDorWebsite.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_WEB"));
                mnuCheckForUpdate.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_VER"));
                mnuSettings.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PREF"));
                mnuProxySettings.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PROXYSETTINGS"));
                mnuStatus.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_STATUS"));
                mnuScheduler.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_SCH"));
                mnuCDP.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_CDP_NOR"));
                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                mnuViewLogs_TrayCMItem.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_LOGS"));
                mnuSendErrReport.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ERRORRPT"));
                mnuHelp.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_HELP"));
                mnuQuit.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_QUIT"));
                mnuManageAllSchJob.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_MNGSCH"));
                mnuPauseBackup.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                mnuStopSchBackup.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_STOP"));
                mnuDisableBackupSch.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in LoadTrayImages: " + ex.Message);
            }
        }
        /// <summary>
        /// Reads the schedule data file and returns the "no scheduled jobs" message when it holds no backup set.
        /// </summary>
        /// <returns>The message when there are no scheduled jobs, otherwise an empty string.</returns>
        private string CheckForNoSchJob()
        {
            string strFinScheduledJobsLog = string.Empty;
            string sSchdata = string.Empty;
            try
            {
                // objUtil is created on demand so the file read can run even when it has not been
                // set.
                if (objUtil == null)
                {
                    objUtil = new Util(LOCALPATH, FILEPATHNAME);
                }
                if (objUtil.Read_File(LOCALPATH + IBCOMMON + @"\", SCHDATAFILE, ref sSchdata))
                {
                    // The file counts as holding a job only when it is longer than 10 characters
                    // and contains bksetname= in any case. "BkSetName=Docs" has 14 characters and
                    // returns an empty string, while "bksetname=" alone has 10 and returns the
                    // no-jobs message.
                    if (sSchdata.Length > 10 && sSchdata.ToLowerInvariant().Contains("bksetname="))
                    {
                        Application.DoEvents();
                    }
                    else
                    {
                        strFinScheduledJobsLog = LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS");
                    }
                }
                else
                {
                    // A failed read also returns the no-jobs message.
                    strFinScheduledJobsLog = LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS");
                }
                return strFinScheduledJobsLog;
            }
            catch (Exception Ex)
            {
                // On an exception the method returns an empty string, the same result as when jobs
                // exist.
                objUtil.Write_Trace("Error in Preferences.ReadScheduleJob: " + Ex.Message);
                return string.Empty;
            }
        }
        private void timer_ReadSchData_Tick(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// This function checks if the desktop notification file exists and if so it reads the file and display the
        /// notification in GUI for period of time.
        /// </summary>
        void ShowDesktopNotification()
        {
            string strSelectedAccount = "";
            strSelectedAccount = sUserName;
            bool bQuotaExceededMessage = false;
            #region Notification
            bool bAppend = false;
            // The marker file is named ibwincurjobname_ plus the current profile name with special
            // characters stripped, plus .txt, in the common folder. Without that file the method
            // does nothing.
            System.IO.FileInfo fileInfoAppProgress = new System.IO.FileInfo(LOCALPATH + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt");
            if (fileInfoAppProgress.Exists)
            {
                long nTotCnt = 0;
                long nTotSyncCnt = 0;
                long nTotErrCnt = 0;
                long nTotBkdCnt = 0;
                string strNextTransferTime = "";
                // The counts and next transfer time come from BackupNotificaiton called with
                // false. They are captured here and passed unchanged to the notification screen.
                BackupNotificaiton(false, out nTotCnt, out nTotSyncCnt, out nTotErrCnt, out nTotBkdCnt, out strNextTransferTime);
                bQuotaExceededMessage = getQuotaExceedMessageStatus(strSelectedAccount, CheckforQuotaExceed(strSelectedAccount));

                string strMSPAlertBlock = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strSelectedAccount + @"\", IBWINSERVERINI, ELMERAIDRIVE, "MSPALERTBLOCK", ref strMSPAlertBlock);
                // When an admin blocks alerts for the account, the marker is deleted and no
                // notification is shown.
                if (strMSPAlertBlock == "1")
                {
                    Util.Delete(false, LOCALPATH + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt");//failsafe
                    objUtil.Write_Trace("Desktop notification is blocked by Admin for " + strSelectedAccount);
                    return;
                }

                FileInfo fTrayFileInfo = new FileInfo(LOCALPATH + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt");
                if (fTrayFileInfo.Exists)
                {
                    string sOpType = string.Empty;
                    try
                    {
                        // The file's ASCII content is taken as the operation type. The file is
                        // read, then deleted, and checked again after 100 ms. The notification
                        // goes ahead only if the file is gone, so a marker that could not be
                        // removed shows nothing, and a read or delete that throws shows nothing
                        // too.
                        this.objUtil.Read_File_ASCII(LOCALPATH + "\\" + IBCOMMON + "\\", "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref sOpType);
                        Util.Delete(false, LOCALPATH + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt");
                        Thread.Sleep(100);
                        if (File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt"))
                        {
                            bAppend = false;
                        }
                        else
                        {
                            bAppend = true;
                        }
                    }
                    catch
                    {
                        bAppend = false;
                    }
                    if (bAppend)
                    {
                        // When an error popup from ShowBackupNotification has cleared
                        // bShowDesktopNotification, this marker is consumed without showing
                        // anything. The flag is then set back, so only the next marker shows a
                        // notification.
                        if (bShowDesktopNotification)
                        {
                            MethodInvoker methodInvoker = null;
                            {
                                string strSchUserName = string.Empty;
                                // The user shown is CURRBACC from the shared ini, falling back to
                                // the form's user when it is blank. An empty operation type
                                // defaults to "Backup".
                                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "CURRBACC", ref strSchUserName);
                                if (strSchUserName.Trim() == "")
                                    strSchUserName = strSelectedAccount;
                                if (String.IsNullOrEmpty(sOpType))
                                    sOpType = "Backup";
                                // From the notify thread or any other non-UI thread, Invoke runs
                                // the screen update on the form's thread and waits for it to
                                // finish. On the UI thread it runs directly.
                                if (this.InvokeRequired)
                                {
                                    if (methodInvoker == null)
                                        methodInvoker = delegate
                                        {
                                            ShowBackupNotificationScreen(ref frmNotifyBackupStatus, strSchUserName, nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, sOpType, bQuotaExceededMessage);
                                        };
                                    this.Invoke(methodInvoker);
                                }
                                else
                                {
                                    ShowBackupNotificationScreen(ref frmNotifyBackupStatus, strSchUserName, nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, sOpType, bQuotaExceededMessage);
                                }
                            }
                        }
                        else
                            bShowDesktopNotification = true;
                    }
                    bAppend = true;
                }
            }
            #endregion
        }
        /// <summary>
        /// This function runs on the notify thread. It checks and starts the services every 50 seconds,
        /// and every second it updates the tray icon and the sync status.
        /// </summary>
        private void ThreadNotifyMethod()
        {
            // The notification form is created here if the load path has not already created it.
            if (frmNotifyBackupStatus == null)
                frmNotifyBackupStatus = new DesktopNotify();
            string strFinScheduledJobsLog = "";
            // Two counters rise once per second. nCount is a shared field that
            // ScheduleProgressDetails resets to 0 at multiples of 10. noOfSecsSvcIsActive is local
            // and is reset after each service check.
            int noOfSecsSvcIsActive = 0;
            try
            {
                while (true)
                {
                    // The culture is set again on each pass, so a change of the chosen language is
                    // picked up within about a second.
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage);
                    string strSchRunningText = string.Empty;

                    string strSchRunningToolTip = string.Empty;
                    string strSchTime = string.Empty;
                    Thread.Sleep(1000);
                    nCount++;
                    noOfSecsSvcIsActive++;
                    // Every fifth tick, Application.DoEvents is called on this thread.
                    if (nCount % 5 == 0)
                    {
                        Application.DoEvents();
                    }
                    // At 50 ticks CheckandStartServices runs and the counter restarts, giving one
                    // service check per 50 passes.
                    if (noOfSecsSvcIsActive % 50 == 0)
                    {
                        CheckandStartServices();
                        noOfSecsSvcIsActive = 0;
                    }

                    string sDataTransProgress = string.Empty;
                    // With QUOTALIMIT cached as "1", the quota timer runs and this pass skips the
                    // icon and schedule steps. Otherwise the timer is stopped.
                    if (IniParams.ContainsKey("QUOTALIMIT") && IniParams["QUOTALIMIT"] == "1")
                    {
                        quotatimer.Enabled = true;
                        quotatimer.Start();
                    }
                    else
                    {
                        quotatimer.Stop();
                        quotatimer.Enabled = false;
                        #region Schedule Progress Details

                        #region Check for Schedule is Running
                        // The icon is set on the form's UI thread: Mono's NotifyIcon is not safe across threads.
                        if (!bSyncEnabled)
                        {
                            // The disabled icon trayIcon_dis is used when the cached schedule is
                            // empty or all schedulers are disabled; otherwise trayIcon is used.
                            // BeginInvoke queues the change to the UI thread without waiting.
                            if ((IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1") || (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                            {
                                BeginInvoke(new MethodInvoker(() => notifyIconTray.Icon = trayIcon_dis));
                            }
                            else
                            {
                                BeginInvoke(new MethodInvoker(() => notifyIconTray.Icon = trayIcon));
                            }

                            ResetTrayIcon(); //Tray_enhancement
                        }
                        // While the icon animator is stopped, the static icon is chosen from the
                        // same two flags, even when sync is enabled.
                        if (!iconAnimator.Enabled)
                        {
                            if ((IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1") || (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                            {
                                BeginInvoke(new MethodInvoker(() => notifyIconTray.Icon = trayIcon_dis));
                            }
                            else
                            {
                                BeginInvoke(new MethodInvoker(() => notifyIconTray.Icon = trayIcon));
                            }
                        }
                        if (strFinScheduledJobsLog == LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS"))
                        {
                            brivedorTrayToolTipText = strFinScheduledJobsLog;
                        }
                        #endregion
                        #endregion
                    }

                    #region  SYNC
                    // Sync is only started or stopped for BriveDor. nPauseCount counts these
                    // passes.
                    if (IDRIVEAPPLICATION == Applications.BriveDor)
                    {
                        // StartOrStopSync runs on this thread on every pass, about once a second.
                        StartOrStopSync();
                        nPauseCount++;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Any exception leaves the while loop, so the thread ends and polling stops; the
                // error is only traced.
                objUtil.Write_Trace("Error in Preferences.ThreadNotifyMethod: " + ex.Message);
            }
        }
        /// <summary>
        /// Shows an error popup for the current user when that user is in NotifyUsers and has a
        /// backup error; otherwise the user is removed from the list. NotifyUsers is a
        /// "&lt;&lt;"-separated string in the shared ini. Only an entry equal to the current user,
        /// after trimming and lowercasing both, is handled.
        /// </summary>
        private void ShowBackupNotification()
        {
            #region Backup Notfication
            string strSelectedAccount = "";
            strSelectedAccount = sUserName;
            string strProfileName = "";
            string strNotifyUsers = string.Empty;
            string[] sNotifyUsers = null;
            string strTempUsrName = "";
            bool bQuotaExceededMessage = false;
            bool bIsQuotaExceeded = false;
            try
            {
                this.objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", ref strNotifyUsers);
                string strThisUserError = "";
                if (strNotifyUsers.Trim() != "")
                    sNotifyUsers = strNotifyUsers.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                if ((sNotifyUsers != null) && (sNotifyUsers.Length >= 0))
                {
                    foreach (string sNotifyUser in sNotifyUsers)
                    {
                        strTempUsrName = sNotifyUser;
                        if (!string.IsNullOrEmpty(strTempUsrName) && strSelectedAccount.Trim().ToLowerInvariant() == strTempUsrName.Trim().ToLowerInvariant())
                        {
                            string strMSPAlertBlockForDisplay = string.Empty;
                            this.objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strTempUsrName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "MSPALERTBLOCK", ref strMSPAlertBlockForDisplay);
                            // An admin block skips this entry without removing it from the list.
                            if (strMSPAlertBlockForDisplay == "1")
                            {
                                objUtil.Write_Trace("Alert notification is blocked by Admin for " + strTempUsrName);
                                continue;
                            }

                            // Non-empty error text from CheckforBackupError leads to the popup. No
                            // error leads to the entry's removal below.
                            strThisUserError = CheckforBackupError(strTempUsrName);
                            if (!string.IsNullOrEmpty(strThisUserError) && strThisUserError.Trim().Length > 0)
                            {
                                string sCancelUseridString = string.Empty;
                                objUtil.CheckForCancelAccount(strTempUsrName, "", ref sCancelUseridString);
                                // Accounts with cancel status "E" or "C" never get the quota
                                // message. For other accounts the final value is the server check
                                // from IsShowUpgrade, which replaces the value computed just
                                // before it.
                                if (sCancelUseridString == "E" || sCancelUseridString == "C")
                                {
                                    bQuotaExceededMessage = false;
                                    bIsQuotaExceeded = false;
                                }
                                else
                                {
                                    bQuotaExceededMessage = getQuotaExceedMessageStatus(strTempUsrName, bIsQuotaExceeded);
                                    //Checking status once again from server, because trying to open online backup from backup progress
                                    if (!IsShowUpgrade(strTempUsrName.Trim(), true))
                                        bQuotaExceededMessage = false;
                                    else
                                        bQuotaExceededMessage = true;
                                }
                                if (frmNotifyBackupStatus == null)
                                    frmNotifyBackupStatus = new DesktopNotify();

                                // Off the UI thread, the popup is shown through Invoke. In both
                                // paths bShowDesktopNotification is cleared, so the next
                                // ShowDesktopNotification call skips one notification, and the
                                // loop stops after the first popup.
                                if (this.InvokeRequired)
                                {
                                    this.Invoke((MethodInvoker)delegate
                                    {
                                        frmNotifyBackupStatus.SetUserName(strTempUsrName);
                                        frmNotifyBackupStatus.SetErrorMessage(strThisUserError);

                                        //strErrorMessage == 0 is for error message representing "Resolve Error"
                                        frmNotifyBackupStatus.InitialPanelSettings("errornotification", 0, 0, 0, 0, "", bQuotaExceededMessage, false);
                                        frmNotifyBackupStatus.Show();
                                        bShowDesktopNotification = false;
                                    });
                                    break;
                                }
                                else
                                {
                                    frmNotifyBackupStatus.SetUserName(strTempUsrName);
                                    frmNotifyBackupStatus.SetErrorMessage(strThisUserError);

                                    //strErrorMessage == 0 is for error message representing "Resolve Error"
                                    frmNotifyBackupStatus.InitialPanelSettings("errornotification", 0, 0, 0, 0, "", bQuotaExceededMessage, false);
                                    frmNotifyBackupStatus.Show();
                                    bShowDesktopNotification = false;
                                    break;
                                }
                            }
                            else
                            {
                                // The list is rebuilt without any entry equal to this name, so
                                // "<<u1<<u2<<u1" handled for u1 becomes "<<u2". The result is
                                // written back to the shared ini and cached, so the user is not
                                // handled again unless re-added.
                                strNotifyUsers = "";
                                if (strTempUsrName.Trim() != "")
                                {
                                    for (int nCnt = 0; nCnt < sNotifyUsers.Length; nCnt++)
                                    {
                                        if (strTempUsrName != sNotifyUsers[nCnt])
                                        {
                                            strNotifyUsers = strNotifyUsers + "<<" + sNotifyUsers[nCnt];
                                        }
                                    }
                                }
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", strNotifyUsers);
                                AddToIniParams("NotifyUsers", strNotifyUsers);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in ShowBackupNotification() " + Ex.Message);
            }
            #endregion
        }
        /// <summary>
        /// This function returns the tray status text for the next or the running scheduled job.
        /// </summary>
        /// <returns></returns>
        private string ScheduleProgressDetails(ref bool bOnceCall)
        {
            string strSchJobProgress = "";
            string strSchBalloonStatusText = "";

            try
            {
                // Work is done only when nCount is a multiple of 10, and other calls return an
                // empty string. With nCount at 20 the block runs and resets nCount to 0, so the
                // next run comes 10 increments later; nCount at 0 also matches.
                if (nCount % 10 == 0)
                {

                    #region Balloon TOOL TIP

                    // The user's next scheduled time becomes the text when it is non-blank. A
                    // running schedule below replaces it.
                    string NextSchJobTime = GetNextImmediateSchedulerData(sUserName);
                    if (NextSchJobTime.Trim() != "")
                    {
                        strSchBalloonStatusText = NextSchJobTime;
                    }
                    if (CheckforSchduleBackupStatus())
                    {
                        #region Schedule progress details

                        // bOnceCall belongs to the caller. The first time bpReceiveCall is seen
                        // set, both flags flip, so this happens once per running job until the
                        // idle branch clears them.
                        if (bpReceiveCall && !bOnceCall)
                        {
                            bpReceiveCall = false;
                            bOnceCall = true;
                        }
                        strSchBalloonStatusText = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                        string strPauseStatus = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strPauseStatus);
                        // PAUSEBACKUP_SCH "1" in the shared ini replaces the in-progress text with
                        // the paused text.
                        if (strPauseStatus == "1")
                        {
                            strSchBalloonStatusText = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                        }
                        // pReceiveMsg is called with a zero handle and false whenever
                        // bpReceiveCall is clear at this point, including right after the flip
                        // above.
                        if (bpReceiveCall == false)
                        {
                            pReceiveMsg(IntPtr.Zero, false);
                        }
                        #endregion
                    }
                    else
                    {
                        // With no running schedule, the balloon text is cleared, the progress form
                        // is hidden and both flags are reset, so the next job starts fresh.
                        strBalloonTipText = "";
                        if (frmProgress.Visible)
                            frmProgress.Hide();
                        bOnceCall = false;
                        bpReceiveCall = false;
                    }
                    nCount = 0;
                    #endregion
                }
                return strSchBalloonStatusText;
            }
            catch (Exception Ex)
            {
                // The full exception text is traced and an empty string is returned.
                objUtil.Write_Trace("Error in ScheduleProgressDetails, Reason: " + Ex.ToString());
                return "";
            }
        }
        /// <summary>
        /// Adds or replaces one cached setting. IniParams is written on the load path and by
        /// ShowBackupNotification, and ThreadNotifyMethod reads it on its own thread; failures here
        /// are only traced.
        /// </summary>
        void AddToIniParams(string Key, string value)
        {
            try
            {
                if (IniParams.ContainsKey(Key))
                {
                    IniParams[Key] = value;
                }
                else
                {
                    IniParams.Add(Key, value);
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in AddToIniParams: " + Ex.Message);
            }
        }
        #endregion Methodss
    }
}
