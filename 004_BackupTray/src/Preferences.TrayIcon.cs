/*
 * Drives the backup tray icon: it builds the tooltip from service, quota, schedule and sync state
 * on mouse move, shows the progress window or opens Explorer when a balloon is clicked, starts or
 * raises the main GUI on double-click, and produces the counters and next-transfer message for the
 * status notifier. The handlers share form fields such as brivedorTrayToolTipText, strFileName,
 * strBalloonTipText, frmProgress and IniParams, and read most settings from INI files under
 * LOCALPATH + IBCOMMON through objUtil.ReadUserProfile. Tooltip text is passed to
 * SetNotifyIconText, which moves the work onto the form's UI thread and shortens it before writing
 * it into the icon.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;
using System.Globalization;
using System.IO;
using System.Reflection;

using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;

namespace BackupTray {
    public partial class Preferences : Form {
        #region Methods

        /// <summary>
        /// Rebuilds the tooltip each time the pointer moves over the icon, taking the first state
        /// that applies: stopped service (two variants), quota exceeded, scheduled backup running
        /// or paused, a scheduled-job status string, the next scheduled job, the last backup, and
        /// finally strPortable. Any exception is only traced, so the tooltip keeps its previous
        /// text.
        /// </summary>
        private void notifyIconTray_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                notifyIconTray_Progress(false);
                string sProgressMessage = string.Empty;
                string strMessage = string.Empty;

                // The service executable is looked up by name, so a stopped flag with the process
                // gone gives restart instructions, while a stopped flag with the process still
                // alive falls through to the next branch and gives the "not working" message.
                if (this.ServiceStopped && !Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {                    
                    brivedorTrayToolTipText = 
                            string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_RUNNING"),Util.ProductName) 
                            + " To restart, follow the steps:\n\n" + 
                            string.Format("1. Open the Service Control Manager (SCM) \n2. Locate '{0}' in SCM \n3. Right-click and choose 'Start'", 
                                            ResourceDictionary.Resources.GetResource("ServiceDisplayName"));
                }
                else if (this.ServiceStopped && Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {                    
                    brivedorTrayToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_WORKING");
                }
                else if ((IniParams.ContainsKey("QUOTALIMIT") && (IniParams["QUOTALIMIT"] == "1")))
                {
                    brivedorTrayToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
                }
                else if (CheckforSchduleBackupStatus())
                {                    
                    brivedorTrayToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                    // A pause flag of "1" replaces the in-progress text, so a paused scheduled
                    // backup shows the pause message rather than the progress one.
                    if (IniParams.ContainsKey("PauseStatus") && IniParams["PauseStatus"] == "1")
                    {
                        brivedorTrayToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                    }
                }
                else
                {
                    // A non-blank job status string wins over every schedule lookup below it.
                    sProgressMessage = GetSchedulejobStatus();
                    if (sProgressMessage.Trim() != "")
                    {
                        strMessage = sProgressMessage;
                        brivedorTrayToolTipText = strMessage;                      
                    }
                    else
                    {
                        // The schedule status is checked a second time after reading the next job,
                        // so a backup that has started since the first check still shows progress
                        // instead of a next-run message.
                        sProgressMessage = GetNextImmediateSchedulerData(sUserName);
                        if (CheckforSchduleBackupStatus())
                        {
                            sProgressMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                            if (IniParams["PauseStatus"] == "1")
                            {
                                sProgressMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                            }
                            brivedorTrayToolTipText = sProgressMessage;
                        }
                        else
                        {
                            // With no backup running, the balloon text is cleared and the progress
                            // window is hidden, on the progress form's own thread if the caller is
                            // on another one.
                            strBalloonTipText = "";

                            //Hide the progress window if it is visible
                            if (frmProgress.InvokeRequired)
                            {
                                frmProgress.Invoke((MethodInvoker)delegate
                                {
                                    if (frmProgress.Visible)
                                        frmProgress.Hide();
                                });
                            }
                            else
                            {
                                if (frmProgress.Visible)
                                    frmProgress.Hide();
                            }

                            if (sProgressMessage.Trim() != "")
                            {
                                string Servermessage = sProgressMessage;

                                // The next-job message is used unless it contains the localized
                                // "no scheduled jobs" text; in that case the last-backup text is
                                // tried and the next-job message is the fallback when that is
                                // blank.
                                if (Servermessage.IndexOf(LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS")) < 0)
                                {
                                    strMessage = sProgressMessage;
                                    brivedorTrayToolTipText = strMessage;
                                }
                                else
                                {
                                    sProgressMessage = GetLastBackup(sUserName);
                                    if (sProgressMessage.Trim() != "")
                                    {
                                        strMessage = sProgressMessage;
                                        brivedorTrayToolTipText = strMessage;                                        
                                    }
                                    else
                                    {
                                        strMessage = Servermessage;
                                        brivedorTrayToolTipText = strMessage;                                       
                                    }
                                }
                            }
                        }
                    }                    
                }

                if (IDRIVEAPPLICATION == Applications.BriveDor)
                {
                    // Empty tooltip text falls back to strPortable, for this application and for
                    // the other branch alike.
                    brivedorTrayToolTipText = !string.IsNullOrEmpty(brivedorTrayToolTipText) ? brivedorTrayToolTipText : strPortable;

                    // When bShowSyncToolTip is set, a "caption : message" sync line is added; it
                    // goes on a new line under existing text, or stands alone if no text is left.
                    if (bShowSyncToolTip)
                    {
                        string syncStatusCaption = LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                        if (string.IsNullOrEmpty(syncStatusCaption))
                        {
                            // Fallback caption for when the localized string is missing or empty.
                            syncStatusCaption = "Sync status";
                        }

                        if (!string.IsNullOrEmpty(brivedorTrayToolTipText))
                        {
                            brivedorTrayToolTipText = string.Format("{0}" + System.Environment.NewLine + "{1} : {2}",
                                brivedorTrayToolTipText,
                                syncStatusCaption,
                                syncToolTipMessage);
                        }
                        else
                        {
                            brivedorTrayToolTipText = string.Format("{0} : {1}",
                                syncStatusCaption, syncToolTipMessage);
                        }
                    }
                }
                else
                {
                    brivedorTrayToolTipText = !string.IsNullOrEmpty(brivedorTrayToolTipText) ? brivedorTrayToolTipText : strPortable;
                }
                // The field is cleared after use so the next mouse move starts from empty text and
                // cannot reuse an old message.
                if (!string.IsNullOrEmpty(brivedorTrayToolTipText))
                {
                    SetNotifyIconText(brivedorTrayToolTipText);
                    brivedorTrayToolTipText = string.Empty;
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.notifyIconTray_MouseMove: " + ex.Message);
            }
        }

        /// <summary>
        /// sets tray tooltip text
        /// </summary>
        /// <param name="text"></param>
        public void SetNotifyIconText(string text)
        {
            // The notify loop and the sync pipe call this from their threads; the text is set on the form's.
            if (IsHandleCreated && System.Threading.Thread.CurrentThread != uiThread)
            {
                // Re-posts the same call onto the UI thread and returns; when it runs there the
                // thread check fails and the text is applied. If the handle is not yet created,
                // the text is applied on the calling thread.
                BeginInvoke(new MethodInvoker(() => SetNotifyIconText(text)));
                return;
            }
            try
            {
                // Text of 128 characters or more becomes its first 124 characters plus "...", 127
                // in total; a 200-character message is cut to 127, while a 127-character message
                // passes unchanged.
                if (text.Length >= 128)
                {
                    text = text.Substring(0, 124) + "...";
                }

                // The private "text" field is written through reflection because the public
                // NotifyIcon.Text setter rejects strings of 64 characters or more. This depends on
                // the private member names "text", "added" and "UpdateIcon" (Mono's: "text" and
                // "UpdateSystray"). If any is absent, the exception is traced and the tooltip stays
                // unchanged.
                Type t = typeof(NotifyIcon);
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;

                t.GetField("text", hidden).SetValue(notifyIconTray, text);
                // When "added" is not found, "UpdateSystray" is called; when it is found, the icon
                // is refreshed only if "added" is true, so an icon not yet in the tray just keeps
                // the new text in its field.
                if (t.GetField("added", hidden) == null)
                    t.GetMethod("UpdateSystray", hidden).Invoke(notifyIconTray, null);
                else if ((bool)t.GetField("added", hidden).GetValue(notifyIconTray))
                    t.GetMethod("UpdateIcon", hidden).Invoke(notifyIconTray, new object[] { true });
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SetNotifyIconText : " + ex.ToString());
            }
        }

        /// <summary>
        /// Brings the scheduled-backup progress window to the front and, when sync is enabled for
        /// the user, pushes the current sync message into it. Does nothing if frmProgress is null;
        /// errors are traced.
        /// </summary>
        private void ShowSchProgress()
        {            
            try
            {
                string sSchMode = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SchBackupMode", ref sSchMode);
                if (frmProgress != null)
                {
                    string syncEnabled = string.Empty;
                    // SyncEnabled comes from the per-user server INI under the folder named after
                    // sUserName; only the exact value "1" counts as enabled.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref syncEnabled);
                    // The form is shown on the thread that owns frmProgress; both branches run the
                    // same steps so the result is the same whichever thread calls.
                    if (frmProgress.InvokeRequired)
                    {
                        frmProgress.Invoke((MethodInvoker)delegate
                        {
                            // Setting TopMost before Show and clearing it after ShowWindow (1 is
                            // SW_SHOWNORMAL) and SetForegroundWindow raises the window above
                            // others without leaving it pinned on top.
                            bShowBallon = false;
                            frmProgress.TopMost = true;
                            frmProgress.Show();
                            ShowWindow((int)frmProgress.Handle, 1);
                            SetForegroundWindow((int)frmProgress.Handle);
                            frmProgress.TopMost = false;
                            if (syncEnabled == "1" && !string.IsNullOrEmpty(syncToolTipMessage))
                            {
                                frmProgress.UpdateSyncProgress(syncToolTipMessage);
                            }
                        });
                    }
                    else
                    {
                        bShowBallon = false;
                        frmProgress.TopMost = true;
                        frmProgress.Show();
                        ShowWindow((int)frmProgress.Handle, 1);
                        SetForegroundWindow((int)frmProgress.Handle);
                        frmProgress.TopMost = false;
                        if (syncEnabled == "1" && !string.IsNullOrEmpty(syncToolTipMessage))
                        {
                            frmProgress.UpdateSyncProgress(syncToolTipMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.ShowSchProgress: " + ex.Message);
            }
        }

        private void notifyIconTray_BalloonTipClicked(object sender, System.EventArgs e) {
            try {
                // IndexOf must be greater than zero, so the progress window opens only when the
                // "click for details" text appears after the start of the balloon text, not at
                // position 0 or not at all.
                if (notifyIconTray.BalloonTipText.IndexOf(LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS")) > 0)
                {
                    ShowSchProgress();
                }

                // For this application a clicked sync balloon opens Explorer at the named item,
                // with strFileName taken relative to the sync LocalDirectory setting.
                if (IDRIVEAPPLICATION == Applications.BriveDor)
                {
                    if (!string.IsNullOrEmpty(strFileName)) {
                        try {                            
                            string strPath = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.LocalDirectory);
                            // A trailing backslash is added so the directory and relative name
                            // join into one path.
                            if (!strPath.EndsWith("\\"))
                                strPath += "\\";

                            string temp = string.Empty;
                            string argument = string.Empty;
                            temp = strPath + strFileName;
                            // An existing file is opened with Explorer's "/select" so it is
                            // highlighted in its folder; an existing folder is opened directly.
                            if (File.Exists(temp)) {
                                argument = "/select, \"" + temp + "\"";
                            }
                            else if (Directory.Exists(temp)) {
                                argument = "/open, \"" + temp + "\"";
                            }
                            else {
                                // When the item is gone, its parent folder is tried and then the
                                // sync root. Example: root "C:\Sync\" with strFileName
                                // "docs\a.txt" missing gives "C:\Sync\docs", or "C:\Sync\" if that
                                // folder is missing too. strFileName itself is shortened, so later
                                // clicks use the parent.
                                int lastSlash = this.strFileName.LastIndexOf('\\');
                                this.strFileName = lastSlash >= 0 ? this.strFileName.Substring(0, lastSlash) : string.Empty;
                                temp = strPath + this.strFileName;
                                argument = "/open, \"" + temp + "\"";

                                if (!Directory.Exists(temp)) {
                                    temp = strPath;
                                    argument = "/open, \"" + temp + "\"";
                                }
                            }

                            Process.Start("explorer.exe", argument);
                        }
                        catch (Exception ex) {
                            // Explorer or path failures are traced here so that bBallonVisible
                            // below is still reset.
                            objUtil.Write_Trace(ex.ToString());
                        }
                    }
                }

                bBallonVisible = false;
            }
            catch (Exception ex) {
                objUtil.Write_Trace("Error in Preferences.notifyIconTray_BalloonTipClicked: " + ex.Message);
            }
        }

        #region Update Notification Data from IBWin.ini and IBSchWin.ini
        /// <summary>
        /// Reads the four counters and builds the next-transfer message from INI data and the
        /// scheduler state. Returns true on success; on any exception every out value is zeroed or
        /// emptied and false is returned.
        /// </summary>
        public bool BackupNotificaiton(bool bUseCurrentLoginUser, out long nTotCnt, out long nTotSyncCnt, out long nTotErrCnt,
                                       out long nTotBkdCnt, out string strNextTransferTime)
        {
            // These locals, sUserName among them, hide any form fields of the same name for the
            // rest of this method.
            string sUserName = "", sPassword = "", sMessage = "", strMainMessage = "", strOperation = string.Empty;
            string lastSchBkpset = string.Empty;
            try
            {
                nTotCnt = 0;
                nTotSyncCnt = 0;
                nTotErrCnt = 0;
                nTotBkdCnt = 0;
                strNextTransferTime = "";
                strMainMessage = "";

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CONSIDERCNT", ref strMainMessage);
                // Each counter is 0 when its key is empty; a value that cannot be parsed as a long
                // throws into the catch and zeroes every output.
                if (strMainMessage != "")
                    nTotCnt = long.Parse(Util.ConvertToType("Int64", strMainMessage));
                else
                    nTotCnt = 0;

                strMainMessage = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SYNCCNT", ref strMainMessage);
                if (strMainMessage != "")
                    nTotSyncCnt = long.Parse(Util.ConvertToType("Int64", strMainMessage));
                else
                    nTotSyncCnt = 0;

                strMainMessage = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ERRORCNT", ref strMainMessage);
                if (strMainMessage == "")
                    nTotErrCnt = 0;
                if (strMainMessage != "")
                    nTotErrCnt = long.Parse(Util.ConvertToType("Int64", strMainMessage));

                strMainMessage = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BACKEDUPCNT", ref strMainMessage);
                if (strMainMessage != "")
                    nTotBkdCnt = long.Parse(Util.ConvertToType("Int64", strMainMessage));
                else
                    nTotBkdCnt = 0;

                // With bUseCurrentLoginUser set, CURRBACC is skipped, so the user always comes
                // from the UserName key.
                if (!bUseCurrentLoginUser)
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CURRBACC", ref sUserName);
                }

                // An empty or "0" CURRBACC value also falls back to UserName.
                if (string.IsNullOrEmpty(sUserName) || sUserName.Trim() == "0")
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                }

                // The password is read from the user's folder as "<user>.txt" and decrypted.
                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", sUserName.Trim() + ".txt", ref sPassword);
                sPassword = Util.DecryptPwd(sPassword);

                GetImmediateSchedulerData(sUserName);

                // sBackupsetname, sSchedulerDateTime and sSmallDate are read after
                // GetImmediateSchedulerData; the set name is compared to RESTORE_SET
                // case-insensitively to choose restore or backup wording.
                if (sBackupsetname.ToLowerInvariant() == RESTORE_SET.ToLowerInvariant())
                {
                    strOperation = LocalizationUtility.GetLocalizedMessage("MSG_OPTIT_REST");
                    frmStatusNotify.SetSyncCaption(LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_LOC"));
                }
                else
                {
                    strOperation = LocalizationUtility.GetLocalizedMessage("MSG_OPTIT_BKP");
                    frmStatusNotify.SetSyncCaption(LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_ACC"));

                    lastSchBkpset = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref lastSchBkpset);
                    if (!string.IsNullOrEmpty(lastSchBkpset))
                    {
                        BackupSetType? type = objUtil.GetBackupsetType(lastSchBkpset, sUserName);
                        // A last scheduled set counts as local if its looked-up type is Local or
                        // its name ends with "[local]" in any case, and the device caption
                        // replaces the account caption.
                        if (type == BackupSetType.Local || lastSchBkpset.ToLowerInvariant().EndsWith("[local]"))
                        {
                            frmStatusNotify.SetSyncCaption(LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_DEVC"));
                        }
                    }                    
                }

                // A dated message needs a schedule time, a user and a sSmallDate that is neither
                // of the two sentinels; sSmallDate shorter than 12 characters leaves the message
                // empty.
                if (sSchedulerDateTime != "" && sSmallDate != "000000010000" && sSmallDate != "000000000000" && sUserName != "")
                {
                    if (sSmallDate.Length >= 12)
                    {
                        try
                        {
                            // The time must match "MM-dd-yyyy H:mm:ss" exactly (two-digit month
                            // and day, hour without padding) and is redisplayed in the current
                            // culture; on a parse failure the catch below uses the raw string.
                            sMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCHED"), strOperation, LocalizationUtility.GetLocalizedMessage("MSG_START_ON"), DateTime.ParseExact(sSchedulerDateTime, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString());
                        }
                        catch
                        {
                            sMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCHED"), strOperation, LocalizationUtility.GetLocalizedMessage("MSG_START_ON"), sSchedulerDateTime);
                        }
                    }
                }
                else
                {
                    // The value 000000010000 selects the "starts immediately" wording; every other
                    // case here gives the no-scheduled-jobs message.
                    strNextTrfValue = sSchedulerDateTime;
                    if (sSmallDate == "000000010000")
                        sMessage = LocalizationUtility.GetLocalizedMessage("MSG_NEXT") + strOperation + LocalizationUtility.GetLocalizedMessage("MSG_OP_START_IMDTLY");
                    else
                        sMessage = LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCH_EVENT_NO_SCHJOBS");
                }

                // While a scheduled backup runs, the message becomes "in progress" only if the
                // schedule belongs to this user, and PAUSEBACKUP_SCH = "1" overrides it with the
                // pause message for any user. Failures here are swallowed so the message built
                // above is kept.
                if (CheckforSchduleBackupStatus())
                {
                    try
                    {
                        // The ManageScheduler form is created on first use and kept in
                        // frm_ManageSch for later calls.
                        if (frm_ManageSch == null)
                        {
                            frm_ManageSch = new ManageScheduler();
                        }

                        frm_ManageSch.ManageSch.ReadSchData(false, false);
                        if (frm_ManageSch.ManageSch.IsSchForCurrentUser(sUserName))
                        {
                            sMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                        }
                        string sPause = string.Empty;

                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref sPause);
                        if (sPause == "1")
                        {
                            sMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    //Hide the progress window if it is visible
                    if (frmProgress.InvokeRequired)
                    {
                        frmProgress.Invoke((MethodInvoker)delegate
                        {
                            if (frmProgress.Visible)
                                frmProgress.Hide();
                        });
                    }
                    else
                    {
                        if (frmProgress.Visible)
                            frmProgress.Hide();
                    }
                }
                strNextTransferTime = sMessage;
                return true;
            }
            catch (Exception e)
            {
                nTotCnt = 0;
                nTotSyncCnt = 0;
                nTotErrCnt = 0;
                nTotBkdCnt = 0;
                strNextTransferTime = "";
                objUtil.Write_Trace("Error in Preferences.BackupNotificaiton: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Decides from the per-user PLAN value, trimmed and case-insensitive, whether the quota
        /// message applies: BUSINESS, Paid and Unpaid always give true, Personal only when
        /// bQuotaExceeded is false, and any other plan false. Exceptions are traced and give false.
        /// </summary>
        private bool getQuotaExceedMessageStatus(string strUsrName, bool bQuotaExceeded)
        {
           string strPlan = "";
           bool bQuotaStatus = false;

            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUsrName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref strPlan);
                if (strPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant())
                    bQuotaStatus = true;
                else if (strPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || strPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
                {
                    if (!bQuotaExceeded)
                        bQuotaStatus = true;
                }
                // This check follows the Personal/Paid branch, so Paid is true whether or not the
                // quota is exceeded.
                if (strPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
                {
                    if (bQuotaExceeded)
                        bQuotaStatus = true;
                }
                if (strPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant())
                    bQuotaStatus = true;

                return bQuotaStatus;
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in Preferences.getQuotaExceedMessageStatus: " + e.Message);
                return false;
            }
        }
        #endregion

        #endregion

        #region Event Handler

        /// <summary>
        /// method to handle double click on backup tray
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIconTray_MouseDoubleClick(object sender, MouseEventArgs e) {            
            LaunchBriveDor();            
        }

        /// <summary>
        /// Starts the main GUI or raises its window. Nothing happens while MAINUI_LOADING is "1",
        /// which prevents a second launch during loading.
        /// </summary>
        private void LaunchBriveDor()
        {
            string sMainUILoadComplete = string.Empty;

            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MAINUI_LOADING", ref sMainUILoadComplete);
                if (sMainUILoadComplete == "1")
                    return;

                // The GUI counts as running only if a window titled strPortable exists and the
                // executable runs from the current profile; if either fails a new process is
                // started.
                Int32 hWnd = FindWindow(null, strPortable);
                if (hWnd == 0 ||
                    !Util.IsProcessRunningFromCurrentProfile(BRIVEDOR_GUI_EXE_NAME))
                {
                    // If the executable is missing from FILEPATHNAME nothing is started and no
                    // error is raised.
                    if (File.Exists(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME))
                    {

                        // IsSettingsCall is a one-shot flag: the "settings" argument is passed
                        // once and the flag is then cleared, so the next launch opens normally.
                        if (IsSettingsCall)
                        {
                            Process.Start(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME, "settings");
                            IsSettingsCall = false;
                        }
                        else
                        {
                            Process.Start(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME);
                        }

                        // After a launch the load-complete INI key is set to "0" and
                        // m_MainUILoadComplete cleared, marking the new instance as not yet
                        // loaded.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "WM_MAINUI_LOADCOMPLETE", "0");
                        m_MainUILoadComplete = false;
                    }
                }
                else
                {
                    // An existing window is restored to normal size (1 is SW_SHOWNORMAL) and
                    // brought to the foreground.
                    ShowWindow(hWnd, 1);
                    SetForegroundWindow(hWnd);
                }
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in Preferences.LaunchBriveDor: " + e.Message);
            }
        }
        #endregion

        #region Common

        /// <summary>
        /// Replaces the start of a Unicode text file in the IBCOMMON folder with sBitInfo and
        /// writes it back. The new text is sBitInfo followed by the old text minus its first two
        /// characters; a missing or empty file gets sBitInfo plus "\r\n". Example: sBitInfo "1" on
        /// an empty file writes "1\r\n". Any exception returns false without tracing.
        /// </summary>
        private bool WriteFirstBit(string sFileName, string sBitInfo)
        {
            string sTemp = "";
            string sTemp1 = "";
            FileStream fstream = null;

            byte[] bufIn = null;
            try
            {
                if (File.Exists(this.LOCALPATH + this.IBCOMMON + "\\" + sFileName))
                {
                    fstream = File.Open(this.LOCALPATH + this.IBCOMMON + "\\" + sFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    // The whole file is read into memory and decoded as UTF-16 only if it has
                    // bytes; the stream is closed before the write below so the file is not held
                    // open.
                    bufIn = new BinaryReader(fstream).ReadBytes((Int32)fstream.Length);
                    if (bufIn.Length > 0)
                    {
                        sTemp = Encoding.Unicode.GetString(bufIn);
                    }
                    if (sTemp == "")
                    {
                        sBitInfo = sBitInfo + "\r\n";
                    }
                    if (fstream != null) { fstream.Close(); fstream.Dispose(); }
                }
                else
                {
                    sBitInfo = sBitInfo + "\r\n";
                }

                // Files shorter than two characters contribute nothing after sBitInfo.
                sTemp1 = sBitInfo + (sTemp.Length >= 2 ? sTemp.Substring(2) : string.Empty);
                objUtil.WriteFile(this.LOCALPATH + "\\" + this.IBCOMMON + "\\", sFileName, sTemp1, Encoding.Unicode);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion
    }
}
