/*
 * Sync support for the Preferences tray form: it turns coded messages into localized text, keeps
 * the tray icon, the sync menu and up to three progress forms in step with sync state, and starts
 * the sync executable when no live process is recorded. State comes from the per-user server INI,
 * the shared INI and the sync config file at strSyncConfigFile, and is carried between calls in
 * fields. ShowHideSyncMenuItem sets bIsSyncPaused, which UpdateForms then checks, and
 * StartOrStopSync records nSyncProcessID on launch and tests it on its next call. Each method
 * catches its own exceptions and writes them to the trace log instead of throwing.
 */
namespace BackupTray
{
    using IDComponent;
    using IDComponent.Utility;
    using Microsoft.Win32;
    using Sync;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Web;
    using System.Windows.Forms;
    using System.Threading;
    using UserControls.Utility;
    using System.Collections.Generic;


    public partial class Preferences : Form
    {  
        /// <summary>
        /// Builds display text from a split message whose code is at messages[0] and whose
        /// arguments follow, and may also set the ref filename. Codes this switch does not list
        /// return an empty string. An index that is out of range is caught and logged. The result
        /// is then whatever was assigned before the failing step: for 1012 or 1020 with only two
        /// elements, the formatted text comes back and filename is left unchanged.
        /// </summary>
        private string GetLocalizedStringFor1010(string[] messages, ref string filename)
        {
            string file = string.Empty;
            string syncMessage = string.Empty;

            try
            {
                switch (messages[0])
                {
                    case "1010":
                        // Code 1010 needs at least four elements, or nothing is set. For example,
                        // {"1010","3","","a.txt"} formats with "3" and "Sync", because the empty
                        // third element falls back to "Sync", and it sets filename to "a.txt".
                        if (messages.Length > 3)
                        {
                            if (string.IsNullOrEmpty(messages[2]))
                            {
                                file = "Sync";
                            }
                            else
                            {
                                file = messages[2];
                            }

                            syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_ADDED"), messages[1], file);

                            filename = messages[3];
                        }
                        
                        break;
                    case "1011":
                        // Plural codes such as 1011, 1021 and 1031 pass only messages[1] and never
                        // touch filename.
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ADDED"), messages[1]);
                        break;
                    case "1012":
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_UPDATE_TO_LATEST"), messages[1]);
                        filename = messages[2];
                        break;
                    case "1020":
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_REMOVED"), messages[1]);
                        filename = messages[2];
                        break;
                    case "1021":
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_REMOVED"), messages[1]);
                        break;
                    case "1030":
                        // Rename and move (1030, 1032) take two arguments but leave filename as
                        // passed in.
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_RENAMED"), messages[1], messages[2]);
                        break;
                    case "1031":
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_UPDATED"), messages[1]);
                        break;
                    case "1032":
                        syncMessage = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_MOVED"), messages[1], messages[2]);
                        break;
                    case "7001":
                        syncMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_LOW_DISK_SPACE");                        
                        break;
                    case "8000":
                        // Code 8000 shows messages[1] as it arrives, with no localization lookup.
                        syncMessage = messages[1];
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.GetLocalizedStringFor1010 : " + ex.Message.ToString());
            }

            return syncMessage;
        }

        /// <summary>
        /// Maps account-state codes to text. None of them reads arguments beyond messages[0], and
        /// codes it does not list return an empty string. Code 7009 uses a fixed English sentence
        /// rather than a localized one.
        /// </summary>
        private string GetLocalizedStringFor7000(string[] messages)
        {
            string syncMessage = string.Empty;
            try
            {
                switch (messages[0])
                {
                    case "7000":
                        syncMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PWD_CHANGED");    
                        break;
                    case "7003":
                        syncMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_ACCOUNT_CANCELLED");       
                        break;
                    case "7009":
                        syncMessage = "This BriveDor account has been blocked. Contact your Administrator";
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.GetLocalizedStringFor7000 : " + ex.Message.ToString());
            }
            return syncMessage;
        }

        // The thread that made the form. Under Mono, InvokeRequired stays false on every thread
        // until the form's Load is over, while the service link's thread already calls in.
        private readonly System.Threading.Thread uiThread = System.Threading.Thread.CurrentThread;

        /// <summary>
        /// Function to reset tray icon to defualt state
        /// </summary>
        private void ResetTrayIcon()
        {
            // Clears the sync tooltip text and its flag before the animator null check, so they
            // are reset even when no icon can be changed.
            try
            {
                syncToolTipMessage = string.Empty;
                bShowSyncToolTip = false;

                if (iconAnimator == null)
                    return;

                // The icon is set on the form's UI thread, because this may be called from the
                // sync event thread, the notify loop or the service link's thread.
                if (this.IsHandleCreated && System.Threading.Thread.CurrentThread != uiThread)
                {
                    // BeginInvoke queues the change and returns at once, so the icon may still be
                    // the old one when this method returns. The IsHandleCreated check is needed
                    // because BeginInvoke requires a window handle; without one, the code falls
                    // through and sets the icon on the calling thread.
                    this.BeginInvoke(new MethodInvoker(() =>
                {
                    iconAnimator.Enabled = false;
                    // bNoSchEvent picks the disabled icon instead of the normal one, in the same
                    // way as in the direct branch.
                    if (!bNoSchEvent)
                    {
                        notifyIconTray.Icon = BackupTray.Properties.Resources.tray_icon;
                    }
                    else
                    {
                        notifyIconTray.Icon = BackupTray.Properties.Resources.tray_icon_dis;
                    }
                }));
                    
                }
                else
                {
                    iconAnimator.Enabled = false;
                    if (!bNoSchEvent)
                    {
                        notifyIconTray.Icon = BackupTray.Properties.Resources.tray_icon;
                    }
                    else
                    {
                        notifyIconTray.Icon = BackupTray.Properties.Resources.tray_icon_dis;
                    }
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.ResetTrayIcon : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Function to update sync progress to as it occurs
        /// </summary>
        /// <param name="msg">string - message to be displayed</param>
        /// <param name="bForPause">boolean - to show progress when sync is paused</param>
        private void UpdateForms(string msg, bool bForPause)
        {
            // Sends msg to each progress form that is not null. While bIsSyncPaused is set, a form
            // is updated only when bForPause is true. All three forms share one try block, so an
            // exception from one form skips the forms after it.
            try
            {
                if (frmProgress != null)
                {
                    if (!bIsSyncPaused || bForPause)
                    {
                        if (frmProgress.InvokeRequired)
                        {
                            // Invoke is synchronous: the caller waits until the form's UI thread
                            // has run the update.
                            frmProgress.Invoke(new MethodInvoker(() => frmProgress.UpdateSyncProgress(msg)));
                        }
                        else
                        {
                            frmProgress.UpdateSyncProgress(msg);
                        }
                    } 
                }

                if (frmStatusNotify != null)
                {
                    if (!bIsSyncPaused || bForPause)
                    {
                        if (frmStatusNotify.InvokeRequired)
                        {
                            frmStatusNotify.Invoke(new MethodInvoker(() => frmStatusNotify.UpdateSyncProgress(msg)));
                        }
                        else
                        {
                            frmStatusNotify.UpdateSyncProgress(msg);
                        }
                    }
                }

                if (frmNotifyBackupStatus != null)
                {
                    if (!bIsSyncPaused || bForPause)
                    {
                        if (frmNotifyBackupStatus.InvokeRequired)
                        {
                            frmNotifyBackupStatus.Invoke(new MethodInvoker(() => frmNotifyBackupStatus.UpdateSyncProgress(msg)));
                        }
                        else
                        {
                            frmNotifyBackupStatus.UpdateSyncProgress(msg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.UpdateForms : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Function to show/hide sync tray menu
        /// </summary>
        private void ShowHideSyncMenuItem()
        {
            try
            {
                bool bSyncEnabled = false;
                string syncEnabled = string.Empty;

                // Resolves the config path lazily when it is empty; StartOrStopSync clears this
                // field after a restart.
                if (string.IsNullOrEmpty(strSyncConfigFile))
                {
                    strSyncConfigFile = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                }

                syncEnabled = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.HasSyncedAccountLoggedIn);
                // Matches "True" case-insensitively; anything else, including a missing value,
                // counts as logged out.
                bSyncLoggedInStatus = !string.IsNullOrEmpty(syncEnabled) && String.Compare(syncEnabled, "True", true) == 0;
                
                string strDatacenter = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref strDatacenter);
                // A private-cloud datacenter disables the whole sync menu and returns before
                // visibility, pause or quota are touched.
                if (strDatacenter.ToLowerInvariant() == "privatecloud")
                {
                    mnuBriveDorSync.Enabled = false;
                    return;
                }

                string hasSyncAccount = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "HasSyncAccount", ref hasSyncAccount);

                // A missing HasSyncAccount value or "0" hides the menu and its separator and
                // returns early.
                if (String.IsNullOrEmpty(hasSyncAccount) || hasSyncAccount.Trim() == "0")
                {
                    toolStripSeparator3.Visible = false;
                    mnuBriveDorSync.Visible = false;
                    return;
                }
                else
                {
                    toolStripSeparator3.Visible = true;
                    mnuBriveDorSync.Visible = true;
                }

                hasSyncAccount = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref hasSyncAccount);
                // Only "1" after trimming counts as enabled. This local hides the bSyncEnabled
                // field, so the field that StartOrStopSync reads is not changed here.
                bSyncEnabled = (hasSyncAccount.Trim() == "1" ? true : false);


                // Without a stored encryption key the menu is disabled, but the steps below still
                // set up its items.
                if (String.IsNullOrEmpty(Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.EncryptionKey)))
                {
                    mnuBriveDorSync.Enabled = false;
                }
                else
                {
                    mnuBriveDorSync.Enabled = true;    
                }

                if (bSyncEnabled)
                {
                    mnuSyncFolder.Enabled = mnuSyncPause.Enabled = mnuSyncRecentFiles.Enabled = true;
                    mnuSyncUnlinkLogout.Text = "Stop Sync";
                    mnuSyncUnlinkLogout.ToolTipText = LocalizationUtility.GetLocalizedMessage("TT_SYNC_UNLINK_COMPUTER");
                }
                else
                {
                    // When sync is disabled, the chained assignment first disables mnuSyncFolder,
                    // and the lines below then re-enable and relabel it. The method returns before
                    // the pause and quota settings are read.
                    mnuSyncFolder.Enabled = mnuSyncPause.Enabled = mnuSyncRecentFiles.Enabled =mnuSyncProgress.Visible = false;
                    mnuSyncUnlinkLogout.Text = "&Open My Sync folder";
                    mnuSyncUnlinkLogout.ToolTipText = LocalizationUtility.GetLocalizedMessage("TT_SYNC_LINK_COMPUTER");

                    mnuSyncFolder.Text = LocalizationUtility.GetLocalizationString("MENU_SYNC_SHOW_SYNCFOLDER");
                    mnuSyncFolder.Enabled = true;
                    return;
                }

                string pauseSync = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.PauseSync);
                // Sets bIsSyncPaused, which UpdateForms uses to hold back progress text while sync
                // is paused.
                bIsSyncPaused = !string.IsNullOrEmpty(pauseSync) && String.Compare(pauseSync, "True", true) == 0;

                mnuSyncPause.Text = bIsSyncPaused ? LocalizationUtility.GetLocalizedMessage("MENU_SYNC_STATUS_RESTORE")
                                                  : LocalizationUtility.GetLocalizedMessage("MENU_SYNC_STATUS_PAUSE");
                mnuSyncPause.Image = bIsSyncPaused ? BackupTray.Properties.Resources.ids_tray_resumesync
                                                   : BackupTray.Properties.Resources.ids_tray_pausesync;

                if (bIsSyncPaused)
                {
                    mnuSyncProgress.Visible = false;
                }

                string quotaLimit = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.QuotaLimit);
                string quotaUsed = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.QuotaUsed);
                long lQuotaUsed = 0;
                long lQuotaLimit = 0;
                double quotaPercent = 0;
                // TryParse leaves 0 when the stored text is not a number, so bad values read as
                // zero usage or zero limit.
                if (!String.IsNullOrEmpty(quotaUsed))
                    long.TryParse(quotaUsed, out lQuotaUsed);

                if (!String.IsNullOrEmpty(quotaLimit))
                {
                    long.TryParse(quotaLimit, out lQuotaLimit);
                    if (lQuotaLimit > 0)
                    {
                        // The division is done in long arithmetic before the value is stored as a
                        // double, so fractions are dropped. For example, 333 of 1000 gives 33, and
                        // 1999 of 1000 gives 199, which the next step caps at 100.
                        quotaPercent = ((lQuotaUsed * 100) / lQuotaLimit);
                        mnuSyncQuota.Visible = false;
                    }
                    else
                    {

                        mnuSyncQuota.Visible = false;
                    }

                    // At 100 percent or more, the shown value is capped at 100 and the item turns
                    // red; below that it stays black.
                    if (quotaPercent >= 100)
                    {
                        quotaPercent = 100;
                        mnuSyncQuota.ForeColor = Color.Red;
                    }
                    else
                    {
                        mnuSyncQuota.ForeColor = Color.Black;
                    }

                    // This text is set even when the limit is zero, in which case it shows 0%.
                    mnuSyncQuota.Text = String.Format("{0}% of {1} used : Upgrade", quotaPercent, Util.FormatSize(lQuotaLimit).ToString());
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.ShowHideSyncMenuItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Chooses between two paths. If the recorded process is alive and the bSyncEnabled field
        /// is true, it signals the running sync process over a pipe when a restart, a disable or a
        /// folder change is pending. Otherwise it clears a pending folder-change flag and, when
        /// sync is enabled in IniParams, starts id_sync.exe and records its process ID.
        /// </summary>
        private void StartOrStopSync()
        {
            try
            {
                string syncMsg = string.Empty, strPath = string.Empty;
                
                try
                {
                    // With no local path the method returns without doing anything, because the
                    // config path cannot be resolved yet.
                    if (String.IsNullOrEmpty(strSyncConfigFile))
                    {
                        if (!String.IsNullOrEmpty(Util.GetLocalPath()))
                        {
                            strSyncConfigFile = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                        }
                        else
                        {
                            return;
                        }
                    }


                    bool bProcessTerminated = true;
                    try
                    {
                        // GetProcessById throws when no process has that ID; the catch leaves
                        // bProcessTerminated true in that case.
                        if (Process.GetProcessById(nSyncProcessID) != null)
                        {
                            bProcessTerminated = false;
                        }
                    }
                    catch
                    {
                        
                    }


                    // Reset on every call. It becomes true only when the closed-process path finds
                    // a live process from the PID stored in the INI.
                    bIsSyncEnabled = false;
                    if (!bProcessTerminated && bSyncEnabled) //sync process is running
                    {
                        syncMsg = string.Empty;
                        strPath = string.Empty;

                        // The pipe is only created and the status text only changed when a
                        // restart, a disable or a folder change is pending. Otherwise a running
                        // process with sync enabled does nothing here.
                        if ((IniParams.ContainsKey("RestartSync") && IniParams["RestartSync"] == "1") || (IniParams.ContainsKey("SyncEnabled") && IniParams["SyncEnabled"] == "0") || (IniParams.ContainsKey("SyncFolderChanged") && IniParams["SyncFolderChanged"] == "1"))
                        {
                            if (pipeSyncSender == null)
                            {
                                pipeSyncSender = new CSNamedPipeClient.NativeNamedPipeClient();
                            }

                            // A missing SyncFolderChanged key also takes the else branch, so it
                            // sends TBIPC103 just as a value of "1" does.
                            if (IniParams.ContainsKey("SyncFolderChanged") && IniParams["SyncFolderChanged"] != "1")
                            {
                                syncMsg = string.Empty;

                                try
                                {
                                    // TBIPC104 is sent only when SyncPasswordReset is present and
                                    // is not "1". A pipe failure is swallowed, and the config
                                    // write after it is then skipped.
                                    if (IniParams.ContainsKey("SyncPasswordReset") && IniParams["SyncPasswordReset"] != "1")
                                    {
                                        pipeSyncSender.SendMessage("TBIPC104"); //password reset
                                        Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.SyncPasswordReset, "False");
                                    }
                                }
                                catch
                                {

                                }

                                // Marks in the sync config that the running process needs an
                                // update.
                                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.SyncUndergoingNeedsUpdate, "True");
                            }
                            else
                            {
                                try
                                {
                                    pipeSyncSender.SendMessage("TBIPC103"); //Sync folder changed
                                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.SyncPasswordReset, "False");
                                }
                                catch
                                {

                                }

                                // Makes the next call that finds the process closed write
                                // SyncFolderChanged back to "0" in the per-user INI.
                                bIsSyncFolderChanged = true;
                            }

                            // Falls back to "Sync status" when the localized label is empty, so
                            // the tooltip search below always has some text to look for.
                            string StrSyncStaus = LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                            if (String.IsNullOrEmpty(StrSyncStaus))
                                StrSyncStaus = "Sync status";
                            if (brivedorTrayToolTipText.Contains(StrSyncStaus.Trim()))
                            {
                                // Remove drops everything from the first occurrence of the label
                                // to the end. For example, "Account\nSync status: idle" becomes
                                // "Account".
                                brivedorTrayToolTipText = brivedorTrayToolTipText.Remove(brivedorTrayToolTipText.IndexOf(StrSyncStaus.Trim())).Trim();
                            }

                            SetNotifyIconText(brivedorTrayToolTipText);
                            
                            if (IniParams.ContainsKey("RestartSync") && IniParams["RestartSync"] == "1") //restart sync
                            {
                                // Clears RestartSync both in the shared INI and in the in-memory
                                // IniParams, so the next call does not restart again.
                                objUtil.WriteUserProfile(LOCALPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI,"Sync", "RestartSync", "0");                                
                                AddToIniParams("RestartSync", "0");
                            }
                            // Emptying the path makes later methods resolve it again for the
                            // current user.
                            strSyncConfigFile = string.Empty;
                            ParseSyncMessage("1062");
                        }
                    }
                    else //sync process is closed
                    {
                        // Reached when the recorded process is gone or the bSyncEnabled field is
                        // false.
                        if (bIsSyncFolderChanged)
                        {//sync folder is changed
                            objUtil.WriteUserProfile(LOCALPATH + "\\" + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncFolderChanged", "0");
                            AddToIniParams("SyncFolderChanged", "0");
                            bIsSyncFolderChanged = false;
                        }

                        syncMsg = string.Empty;
                        if (IniParams.ContainsKey("SyncEnabled") && IniParams["SyncEnabled"] == "1") //sync status
                        {
                            string pID = string.Empty;
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", ref pID);

                            // A stored PID that is missing or not a number becomes -1. A PID whose
                            // process is alive sets bIsSyncEnabled and returns without launching a
                            // second copy.
                            if (String.IsNullOrEmpty(pID) || !Int32.TryParse(pID, out nSyncProcessID)) //sync process id
                            {
                                nSyncProcessID = -1;
                            }
                            else
                            {
                                try
                                {
                                    if (Process.GetProcessById(nSyncProcessID) != null)
                                    {
                                        bIsSyncEnabled = true;
                                        return;
                                    }
                                }
                                catch 
                                {

                                }
                            }

                            // Blocks the calling thread for three seconds before checking again
                            // whether a launch is allowed.
                            Thread.Sleep(3000);

                            string strSyncMoving = string.Empty;
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncMoving", ref strSyncMoving);
                            // A missing SyncMoving value counts as "0". A launch happens only when
                            // the config file exists and no move is under way.
                            if (String.IsNullOrEmpty(strSyncMoving))
                                strSyncMoving = "0";

                            if (File.Exists(Sync.PathEngine.GetSyncConfigFullFilePath(sUserName)) && strSyncMoving.Trim() == "0")
                            {
                                Process syncProc = null;
                                System.Diagnostics.ProcessStartInfo syncInfo = new System.Diagnostics.ProcessStartInfo();

                                // Adds a trailing backslash before appending the file name; the
                                // whole path is then passed to ConvertToUnixPath.
                                if (!FILEPATHNAME.EndsWith("\\"))
                                    FILEPATHNAME = FILEPATHNAME + "\\";

                                // The user name is passed as the only argument to the sync
                                // process.
                                syncInfo.FileName = Util.ConvertToUnixPath(FILEPATHNAME + "id_sync.exe");
                                syncInfo.Arguments = sUserName;
                                
                                syncInfo.CreateNoWindow = true;
                                syncInfo.UseShellExecute = false;
                                syncInfo.WindowStyle = ProcessWindowStyle.Hidden;

                                if (File.Exists(syncInfo.FileName))
                                {
                                    string syncEkey = UserSettingsReaderWriter.GetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), ConfigurationKey.EncryptionKey);
                                    string syncPath = UserSettingsReaderWriter.GetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), ConfigurationKey.BaseFolder);

                                    // Refuses to launch without both an encryption key and a base
                                    // folder, and logs that the sync details are empty.
                                    if (String.IsNullOrEmpty(syncEkey) || String.IsNullOrEmpty(syncPath))
                                    {
                                        objUtil.Write_Trace("Sync details are empty.");
                                        return;
                                    }

                                    // Stores the new PID both in the field and in the per-user
                                    // INI, so that the next call, or a restart of this form, can
                                    // find the running process.
                                    syncProc = Process.Start(syncInfo);
                                    nSyncProcessID = syncProc.Id;

                                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", nSyncProcessID.ToString());

                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in SyncManager.StartOrStopSync1 : " + ex.Message.ToString());
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.StartOrStopSync : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes the proxy fields from the form into the sync config, but only for one application
        /// value. Server and port are written only when not empty, so clearing those boxes keeps
        /// the old values. User name and password are always written, so clearing them stores empty
        /// text. Values go to whatever path strSyncConfigFile holds at the time; unlike other
        /// methods here, this one does not resolve an empty path.
        /// </summary>
        private void SaveProxyDetails()
        {
            try
            {
                if (IDRIVEAPPLICATION != Applications.BriveDor)
                {
                    return;
                }

                if (!string.IsNullOrEmpty(txtProxyServer.Text))
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyServer, txtProxyServer.Text);
                }

                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyUserName, txtProxyUsername.Text);

                if (!string.IsNullOrEmpty(txtProxyPort.Text))
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyPort, txtProxyPort.Text);
                }

                // Manual wins over Auto; when neither is checked, the proxy type is None.
                ConfigurationValue enProxyType = (rbManual.Checked ? ConfigurationValue.ProxyTypeManual: rbAuto.Checked ? ConfigurationValue.ProxyTypeAuto : ConfigurationValue.ProxyTypeNone);

                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyType, enProxyType.ToString());
                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.ProxyPassword, txtProxyPassword.Text);

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.SaveProxyDetails : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Restarts Explorer when the installed shell icon DLL's file version differs from the
        /// version last recorded, but only while sync is enabled for the user. The sUserName
        /// parameter hides the field of the same name. When it is empty, it is filled from the
        /// shared INI.
        /// </summary>
        public void CheckandRestartExplorer(string sUserName)
        {
            try
            {
                string strIsSyncEnabled = string.Empty;

                if (String.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                }
                
                if (!string.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref strIsSyncEnabled);
                    // Sets the bSyncEnabled field that StartOrStopSync reads. Only an exact "1"
                    // continues; unlike ShowHideSyncMenuItem, the value is not trimmed here.
                    bSyncEnabled = string.Compare(strIsSyncEnabled, "1") == 0;
                    if (strIsSyncEnabled != "1")
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                // check if the sync icon dll is modified, after installed
                // if modified restart the explorer process
                string strCurrentDLLVersion = string.Empty;
                string strSyncIntIconDll = string.Empty; 

                // Picks the 64-bit or 32-bit icon DLL by the operating system's bitness and looks
                // for it in the application's startup folder.
                if (Util.Is64BitOperatingSystem)
                {
                    strSyncIntIconDll = "IDSyncIntIcon64.dll";
                }
                else
                {
                    strSyncIntIconDll = "IDSyncIntIcon.dll";
                }

                string strDLLPath = Application.StartupPath + "\\" + strSyncIntIconDll;
                // GetVersionInfo throws when the DLL is missing; the outer catch logs that and
                // nothing is restarted.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(strDLLPath);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "IDSYNCDLLVER", ref strCurrentDLLVersion);
                // A version that is missing or different triggers the restart. The new version is
                // recorded right after, so the next call with the same DLL skips the restart.
                if (string.IsNullOrEmpty(strCurrentDLLVersion) || strCurrentDLLVersion.Trim() != info.FileVersion)
                {
                    Sync.RestartExplorer restartExp = new RestartExplorer();
                    restartExp.RestartExplorerExe();
                    Thread.Sleep(10);
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "IDSYNCDLLVER", info.FileVersion);

                    // Polls every 100 ms, pumping window messages through DoEvents, until an
                    // explorer process owned by the current user appears. The loop has no upper
                    // bound, so the method returns only once such a process is seen or an
                    // exception escapes the loop.
                    List<string> lstProcOwners = null;
                    do
                    {
                        Thread.Sleep(100);
                        Application.DoEvents();
                        lstProcOwners = Util.GetProcessOwners("explorer");
                    } 
                    while (lstProcOwners == null || !(lstProcOwners.Contains(Util.CurrentUser(LOCALPATH))));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.CheckandRestartExplorer : " + ex.Message.ToString());
            }
        }

        public static void SyncPauseResume(bool bIsPaused)
        {
        }

        public bool LaunchedFromRemote { get; set; }
    }
}
