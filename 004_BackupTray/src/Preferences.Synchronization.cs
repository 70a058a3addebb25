/*
 * Runs the tray application's sync feature from the preferences form. A menu item either stops
 * sync or turns it back on. Stopping pauses the sync process through the pipe and records
 * SyncEnabled=0. Turning it on may first ask the user to verify, then starts the sync executable,
 * records SyncEnabled=1 and opens the sync folder. Status lines from the sync pipe arrive as
 * "code||field||field" strings, and ParseSyncMessage moves them to the form's thread and switches
 * on the code. Each code updates shared flags, the tray icon, the tooltip and any open progress
 * forms, or shows a balloon. The last recorded code is kept in strLastCode so that a later 1061
 * can replay it with new text.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Client.Forms;

namespace BackupTray
{
    public partial class Preferences
    {
        /// <summary>
        /// Chooses its path from the menu item's current caption: "stop sync" disables sync, and
        /// any other caption enables it. Every exception is caught by the outer handler and only
        /// written to the trace.
        /// </summary>
        private void mnuSyncUnlinkLogout_Click(object sender, EventArgs e)
        {
            try
            {
                // The caption is trimmed and lower-cased before the comparison, so "  Stop Sync "
                // also takes the disable path.
                if (mnuSyncUnlinkLogout.Text.Trim().ToLowerInvariant().Equals("stop sync"))
                {
                    // Answering No leaves every setting, flag and process as it was.
                    if (UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ID_SYNC_DISABLE_MSG"), UserControls.MessageBoxFormButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }

                    // The pipe message and the two configuration writes happen only when a pipe
                    // sender exists. Paused is set to True and Quit to False, so the sync process
                    // is paused rather than told to exit.
                    if (pipeSyncSender != null)
                    {
                        pipeSyncSender.SendMessage("TBIPC104");
                        Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.Paused, "True");
                        Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.Quit, "False");
                    }

                    // The profile file, the bSyncEnabled field and IniParams each hold their own
                    // copy of SyncEnabled, and every path in this file updates all three together.
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                    bSyncEnabled = false;
                    IniParams["SyncEnabled"] = "0";
                    // Routes through the 1062 case of ParseSyncMessage, which resets the tray
                    // icon, so stopping sync and a pipe-sent 1062 end in the same icon state.
                    ParseSyncMessage("1062");

                    // Tells the service over TCP that sync is off ("0"). The enable path sends "1"
                    // near its end.
                    IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.SYNC, "0"));
                }
                else
                {
                    // The sync folder is read from the user's sync configuration file, whose path
                    // is built from the user name.
                    string strLinkedExplorer = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                    string strSyncFolderPath = Sync.UserSettingsReaderWriter.GetConfigurationValue(strLinkedExplorer, Sync.ConfigurationKey.LocalSyncFolder);

                    // When the stored folder equals the name of the OldSyncFolder key (ignoring
                    // case), that value is a marker, so the real folder path is resolved before
                    // use.
                    if (string.Compare(strSyncFolderPath, Sync.ConfigurationKey.OldSyncFolder.ToString(), true) == 0)
                    {
                        strSyncFolderPath = Sync.PathEngine.GetBriveDorSyncExplorerPath(strLinkedExplorer, sUserName);
                    }

                    string linkUnlink = string.Empty;
                    // WebUnlink is written as "1" by the 9000 case in ParseSyncMessage. When it is
                    // set, sync cannot be turned back on until the user passes the verification
                    // dialog.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", ref linkUnlink);

                    if (string.CompareOrdinal(linkUnlink, "1") == 0)
                    {
                        string strPasword = string.Empty;
                        if (!string.IsNullOrEmpty(sUserName))
                        {
                            // Reads the stored password from "<user>.txt" under the user's profile
                            // folder and decrypts it. With an empty user name the password stays
                            // empty.
                            objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", sUserName.Trim() + ".txt", ref strPasword);
                            strPasword = IDComponent.Utility.Util.DecryptPwd(strPasword);
                        }

                        // Cancelling the dialog leaves the method before any configuration is
                        // written, so WebUnlink stays "1" and the next attempt asks again.
                        if (new SyncVerify { strUsername = sUserName, strPassword = strPasword }.ShowDialog() == DialogResult.Cancel)
                        {
                            return;
                        }

                        // The flag is cleared only after the dialog was not cancelled.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", "0");
                    }

                    // Writes the resolved folder back, which replaces an OldSyncFolder marker with
                    // the real path. Sync also starts in the paused state.
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strLinkedExplorer, Sync.ConfigurationKey.LocalSyncFolder, strSyncFolderPath);
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strLinkedExplorer, Sync.ConfigurationKey.Paused, "True");

                    {
                        Sync.CreateFavouriteShortcut objCreateFavShortcut = new Sync.CreateFavouriteShortcut();
                        objCreateFavShortcut.Create(sUserName);
                        try
                        {
                            string strPath = Application.StartupPath;
                            linkUnlink = string.Empty;
                            // An empty SyncMoving value counts as "0", so the sync process is
                            // launched unless SyncMoving is explicitly set to something else.
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncMoving", ref linkUnlink);

                            if (string.IsNullOrEmpty(linkUnlink))
                            {
                                linkUnlink = "0";
                            }

                            // The process is started only when the configuration file exists and
                            // SyncMoving is "0". Otherwise the steps below still mark sync enabled
                            // without launching it.
                            if (File.Exists(strLinkedExplorer) && linkUnlink.Trim() == "0")
                            {
                                System.Diagnostics.Process process = null;
                                System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();
                                if (!strPath.EndsWith("\\"))
                                    strPath += "\\";
                                // The executable path is the startup folder plus the file name,
                                // after a trailing backslash has been made sure of.
                                processStartInfo.FileName = IDComponent.Utility.Util.ConvertToUnixPath(strPath + "id_sync.exe");
                                processStartInfo.Arguments = sUserName;
                                processStartInfo.CreateNoWindow = true;
                                processStartInfo.UseShellExecute = false;
                                processStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                                if (File.Exists(processStartInfo.FileName))
                                {
                                    string strUserID = Sync.UserSettingsReaderWriter.GetConfigurationValue(strLinkedExplorer, Sync.ConfigurationKey.UserId);
                                    string strAccKey = Sync.UserSettingsReaderWriter.GetConfigurationValue(strLinkedExplorer, Sync.ConfigurationKey.AccessKey);
                                    // This return leaves the whole method, not just this block.
                                    // With an empty user id or access key, SyncEnabled is not
                                    // written, the service is not told and the folder is not
                                    // opened.
                                    if (string.IsNullOrEmpty(strUserID) || string.IsNullOrEmpty(strAccKey))
                                    {
                                        objUtil.Write_Trace("Sync details are empty.");
                                        return;
                                    }
                                    process = System.Diagnostics.Process.Start(processStartInfo);
                                    // The new process id is stored as SyncProcID in the user's
                                    // profile.
                                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", process.Id.ToString());
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while launching is only traced, and the steps below still
                            // mark sync as enabled.
                            objUtil.Write_Trace("Error in SyncManager.mnuSyncUnlinkLogout_Click1 : " + ex.Message.ToString());
                        }

                        // Written only after the launch attempt, so the three copies of
                        // SyncEnabled show "1" even when no process was started.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "1");
                        bSyncEnabled = true;
                        IniParams["SyncEnabled"] = "1";
                        CheckandRestartExplorer(sUserName);

                        // Sent after the explorer check, so the service learns that sync is on
                        // only once the local state is in place.
                        IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.SYNC, "1"));

                        try
                        {
                            // A short pause before the sync folder is opened with the library's
                            // opener. The path gets a trailing backslash.
                            System.Threading.Thread.Sleep(100);
                            if (!strSyncFolderPath.EndsWith("\\")) strSyncFolderPath += "\\";
                            IDComponent.Utility.Util.OpenLink(IDComponent.Utility.Util.ConvertToUnixPath(strSyncFolderPath));
                        }
                        catch (Exception ex)
                        {
                            // A failure while opening the folder is traced and does not undo the
                            // enabled state.
                            objUtil.Write_Trace("Error in SyncManager.mnuSyncUnlinkLogout_Click2 : " + ex.Message.ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches anything not handled by the inner blocks, including errors from the
                // dialogs and the configuration calls.
                objUtil.Write_Trace("Error in SyncManager.mnuSyncUnlinkLogout_Click : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pumps pending window messages while the pointer rests on the menu item. Any exception
        /// from the pump is ignored.
        /// </summary>
        private void mnuSyncUnlinkLogout_MouseHover(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.Application.DoEvents();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called with each raw pipe message. It sets the calling thread's UI culture from the
        /// user's chosen language, then passes the message on. Errors are only traced.
        /// </summary>
        private void pipeSyncListner_DataReceived(string message)
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage);
                ParseSyncMessage(message);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.pipeSyncListner_DataReceived : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Raised by the progress form when its pause control changes, and it forwards to
        /// PauseResumeSync. Errors are only traced.
        /// </summary>
        private void frmProgress_SyncPauseUpdated()
        {
            try
            {
                PauseResumeSync();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.frmProgress_SyncPauseUpdated: " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Handles one status line. Fields are split on "||" (and on "\0"), and field 0 is the
        /// code. For example, "1051||x||a.txt" gives the code 1051 with "a.txt" as the file name.
        /// Cases that return skip the shared tail. Cases that break go on to the balloon and
        /// tooltip handling and can record the code in strLastCode.
        /// </summary>
        private void ParseSyncMessage(string syncmessage)
        {
            if (string.IsNullOrEmpty(syncmessage)) return;
            // The sync pipe's and the notify loop's messages are handled on the form's thread
            // (a balloon shown from the pipe's thread never closes).
            if (IsHandleCreated && System.Threading.Thread.CurrentThread != uiThread)
            {
                // Re-posts the same text to the form's thread and returns at once, so the caller
                // is not blocked. The posted call passes the thread check and does the work.
                BeginInvoke(new MethodInvoker(() => ParseSyncMessage(syncmessage)));
                return;
            }
            // Cleared on every message that reaches this point; only the 1014 case sets it back to
            // true.
            bIsSyncUptoDate = false;
            string[] messages = syncmessage.Split(new string[] { "||", "\0" }, StringSplitOptions.None);// Adding \0 to avoid truncation
            bool bPopup = false;
            if (messages.Length <= 0) return;

            try
            {
                string stemp = string.Empty;
                string strTitle = "Sync";
                // When bPauseUpdateFlag is set (by 1063, cleared by 1061), the 1014, 1000,
                // 1051-group and 1002-group cases leave the tooltip text as it is.
                switch (messages[0].ToString())
                {
                    // The finished state. It is ignored while a quota error is active. When not
                    // held by bPauseUpdateFlag, it sets the up-to-date tooltip. The first time, it
                    // marks the operation complete in the profile. Unless sync is paused, it stops
                    // the icon animation.
                    case "1014":
                        isMenuVisible = false;
                        if (bIsSyncQuotaExceed)
                        {
                            return; // If previously quota exceed error passed the 'done' status in sync wont be displayed thats why this condition is added.
                        }
                        if (!bPauseUpdateFlag)
                        {
                            syncToolTipMessage = string.Empty;
                            stemp = string.Empty;
                            bPauseUpdateFlag = false;
                            syncToolTipMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
                            UpdateForms(syncToolTipMessage, false);
                            bIsSyncUptoDate = true;
                        }
                        if (!bIsSyncOperationComplete)
                        {
                            bIsSyncOperationComplete = true; // Sync operation completed.
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "1");
                        }
                        if (!bIsSyncPaused)
                        {
                            if (InvokeRequired)
                            {
                                Invoke((MethodInvoker)delegate()
                                {
                                    iconAnimator.Enabled = false;
                                    // The disabled icon is used only when both bNoSchEvent and
                                    // bEmptySch are true; otherwise the normal icon is shown.
                                    if (bNoSchEvent && bEmptySch)
                                    {
                                        notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                                    }
                                    else
                                    {
                                        notifyIconTray.Icon = Properties.Resources.tray_icon;
                                    }
                                });
                            }
                            else
                            {
                                iconAnimator.Enabled = false;
                                if (bNoSchEvent && bEmptySch)
                                {
                                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                                }
                                else
                                {
                                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                                }
                            }
                        }
                        break;
                    // Sets the quota flag. While it is set, 1014 and the 1002 group are ignored,
                    // until 5003 arrives. The return skips the shared tail, so this code is never
                    // recorded in strLastCode.
                    case "5001":
                        bIsSyncQuotaExceed = true;
                        syncToolTipMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_QUOTA_EXCEEDED");
                        UpdateForms(syncToolTipMessage, false);
                        if (InvokeRequired)
                        {
                            Invoke((MethodInvoker)delegate()
                            {
                                iconAnimator.Enabled = false;
                                if (bNoSchEvent && bEmptySch)
                                {
                                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                                }
                                else
                                {
                                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                                }
                            });
                        }
                        else
                        {
                            iconAnimator.Enabled = false;
                            if (bNoSchEvent && bEmptySch)
                            {
                                notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                            }
                            else
                            {
                                notifyIconTray.Icon = Properties.Resources.tray_icon;
                            }
                        }
                        return;
                    // When the quota flag is set, clears it and replays 1014 to restore the
                    // up-to-date state. Otherwise it does nothing.
                    case "5003":
                        if (bIsSyncQuotaExceed)
                        {
                            bIsSyncQuotaExceed = false;
                            ParseSyncMessage("1014");
                        }
                        return;
                    case "3000":
                        if (messages.Length > 1 && !string.IsNullOrEmpty(messages[1]))
                        {
                            // Pulls the value that follows "\"id\":" in the second field, up to the
                            // next comma: "{\"id\":1201,..." gives "1201". Any exception this raises
                            // is caught by the outer handler and only traced.
                            string strError = messages[1].Trim();
                            int nIdStart = strError.IndexOf("\"id\":");
                            string strErrorId = strError.Substring(nIdStart, strError.IndexOf(",", nIdStart) - nIdStart).Replace("\"id\":", string.Empty);
                            // Only ids 1201 and 1203 change anything: they set Linked to False in
                            // the sync configuration file. Every other id is ignored.
                            if (strErrorId == "1201" || strErrorId == "1203")
                            {
                                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.Linked, "False");
                            }
                        }
                        break;
                    // Each of these codes shows a balloon. The text, and strFileName through its
                    // ref argument, come from GetLocalizedStringFor1010, and there must be at
                    // least one field after the code. Because bPopup is set, the tooltip tail and
                    // strLastCode recording are skipped.
                    case "1010":
                    case "1011":
                    case "1012":
                    case "1020":
                    case "1021":
                    case "1030":
                    case "1031":
                    case "1032":
                    case "7001":
                    case "8000":
                        strFileName = string.Empty;
                        if (messages.Length <= 1) break;
                        stemp = GetLocalizedStringFor1010(messages, ref strFileName);
                        bPopup = true;
                        break;
                    // 1008, 666 and 888 are dropped entirely, and strLastCode keeps its previous
                    // value.
                    case "1008":
                        return;
                    case "666"://BrowseProgress
                        return;
                    case "888"://Document count
                        return;
                    // Shows the initializing text unless bPauseUpdateFlag is holding the current
                    // tooltip.
                    case "1000":
                        if (bPauseUpdateFlag)
                        {
                            break;
                        }
                        syncToolTipMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_INITIALIZING");
                        break;
                    case "1051":
                    case "1052":
                    case "1053":
                    case "1055":
                    case "1060":
                        {
                            // The tooltip text depends only on the code, through
                            // GetLocalizedStringFor1051, but a field after the code must still be
                            // present. Field 2, when present, becomes strFileName.
                            if (messages.Length > 1 && !bPauseUpdateFlag)
                            {
                                syncToolTipMessage = GetLocalizedStringFor1051(messages);
                            }
                            strFileName = string.Empty;
                            if (messages.Length <= 2) break;
                            strFileName = messages[2];
                            break;
                        }
                    // Marks the operation complete, shows field 1 as given (not localized) and
                    // passes true to UpdateForms. It then sets bPauseUpdateFlag, so later progress
                    // codes cannot replace this text until 1061.
                    case "1063":
                        {
                            if (!bIsSyncOperationComplete)
                            {
                                bIsSyncOperationComplete = true; // Sync operation completed.
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "1");
                            }
                            if (messages.Length > 1)
                            {
                                // Taken as given, not localized.
                                syncToolTipMessage = messages[1];
                                UpdateForms(syncToolTipMessage, true);
                            }
                            bPauseUpdateFlag = true;
                            if (messages.Length > 2)
                            {
                                strFileName = messages[2];
                            }
                            if (this.InvokeRequired)
                            {
                                Invoke((MethodInvoker)delegate()
                                {
                                    iconAnimator.Enabled = false;
                                    if (bNoSchEvent && bEmptySch)
                                    {
                                        notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                                    }
                                    else
                                    {
                                        notifyIconTray.Icon = Properties.Resources.tray_icon;
                                    }
                                });
                            }
                            else
                            {
                                iconAnimator.Enabled = false;
                                if (bNoSchEvent && bEmptySch)
                                {
                                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                                }
                                else
                                {
                                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                                }
                            }
                            break;
                        }
                    // Releases bPauseUpdateFlag and replays the last recorded code. For example,
                    // with strLastCode "1003" and the message "1061||Resumed", it calls
                    // ParseSyncMessage("1003||Resumed"). If nothing was recorded yet, the replayed
                    // empty string returns at the first check.
                    case "1061":
                        bPauseUpdateFlag = false;
                        if (messages.Length <= 1)
                        {
                            ParseSyncMessage(strLastCode);
                            return;
                        }
                        syncToolTipMessage = messages[1];
                        ParseSyncMessage(strLastCode + "||" + messages[1]);
                        return;
                    // Also reached from the stop-sync path of the menu handler.
                    case "1062":
                        ResetTrayIcon();
                        break;
                    // Ignored while a quota error is active. The tooltip is recomputed only when
                    // field 1 is non-empty and bPauseUpdateFlag is clear. The menu is made visible
                    // whenever any tooltip text exists, even text left from an earlier message.
                    case "1002":
                    case "1004":
                    case "1005":
                    case "1006":
                    case "1013":
                    case "1003":
                    case "7009":
                    case "7002":
                        if (bIsSyncQuotaExceed)
                        {
                            return; // If previously quota exceed error passed the 'done' status in sync wont be displayed thats why this condition is added.
                        }
                        if (messages.Length > 1 && !string.IsNullOrEmpty(messages[1]) && !bPauseUpdateFlag)
                        {
                            syncToolTipMessage = GetLocalizedStringFor1002(messages);
                        }
                        if (!string.IsNullOrEmpty(syncToolTipMessage))
                        {
                            isMenuVisible = true;
                        }
                        break;
                    // Disables sync and sets WebUnlink to "1", which makes the menu handler demand
                    // verification before sync can be enabled again.
                    case "9000":
                        {
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", "1");
                            stemp = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PC_NOT_LINKED");
                            bPopup = true;

                            ResetTrayIcon();
                            break;
                        }
                    // Records SyncPasswordReset and disables sync. Failures while updating
                    // IniParams are ignored. A balloon, titled with the product name, is shown
                    // only when the message has a second field.
                    case "7000":
                    case "7003":
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncPasswordReset", "1");
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                        bSyncEnabled = false;
                        try
                        {
                            IniParams["SyncEnabled"] = "0";
                            AddToIniParams("SyncPasswordReset", "1");
                        }
                        catch { }

                        if (messages.Length > 1)
                        {
                            stemp = GetLocalizedStringFor7000(messages);
                            bPopup = true;
                            strTitle = IDComponent.Utility.Util.ProductName;
                        }

                        ResetTrayIcon();
                        break;
                    // Resumes only when sync is currently paused. The return skips the shared
                    // tail.
                    case "7777":
                        if (bIsSyncPaused) PauseResumeSync();
                        return;
                    // Records SyncBrowseEnable and disables sync. Field 1, when present, is shown
                    // as the balloon text as given. Any exception in this case is ignored.
                    case "7005":
                        try
                        {
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncBrowseEnable", "1");
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";

                            if (messages.Length > 1)
                            {
                                stemp = messages[1];
                                bPopup = true;
                            }
                            ResetTrayIcon();
                        }
                        catch { }
                        break;
                    // Field 1 only decides whether a balloon appears; its text is always the fixed
                    // localized message.
                    case "7008":
                        try
                        {
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";

                            if (messages.Length > 1)
                            {
                                stemp = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_CANNOT_LOCATE_FOLDER");
                                bPopup = true;
                            }
                            ResetTrayIcon();
                        }
                        catch { }
                        break;
                    default:
                        break;
                }

                // Runs for every case that set balloon text. Doubled quotes are collapsed in a
                // loop because one Replace turns four quotes into two. For example, say ""hi""
                // becomes say "hi", and then becomes say 'hi' after the final replacement.
                if (!string.IsNullOrEmpty(stemp))
                {
                    try
                    {
                        if (stemp.Contains("\"\""))
                        {
                            while (stemp.Contains("\"\""))
                            {
                                stemp = stemp.Replace("\"\"", "\"");
                            }
                        }
                        stemp = stemp.Replace("\"", "'");
                    }
                    catch { }
                    string strResult = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "ShowSyncNotify", ref strResult);
                    // A missing ShowSyncNotify setting counts as on. Any value other than "1"
                    // suppresses the balloon. The balloon timeout is 3000 ms.
                    if (string.IsNullOrEmpty(strResult) || strResult.Trim() == "1")
                    {
                        notifyIconTray.Visible = true;
                        notifyIconTray.BalloonTipTitle = strTitle;
                        notifyIconTray.BalloonTipText = stemp;
                        notifyIconTray.ShowBalloonTip(3000);
                    }
                }

                // The tooltip, animation, progress-form updates and strLastCode recording run only
                // when no balloon case was taken.
                if (!bPopup)
                {
                    bShowSyncToolTip = string.IsNullOrEmpty(syncToolTipMessage) ? false : true;
                    // Animation starts only when there is tooltip text, sync is not paused and the
                    // code is not 1014, since the 1014 case has just stopped it.
                    if (bShowSyncToolTip && !bIsSyncPaused && messages[0] != "1014")
                    {
                        if (this.InvokeRequired)
                        {
                            Invoke((MethodInvoker)delegate()
                            {
                                iconAnimator.Enabled = true;
                            });
                        }
                        else
                        {
                            iconAnimator.Enabled = true;
                        }
                    }

                    if (!string.IsNullOrEmpty(syncToolTipMessage))
                    {
                        string strTitle1 = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                        // Falls back to "Sync status" when the localized title is empty.
                        if (string.IsNullOrEmpty(strTitle1))
                        {
                            strTitle1 = "Sync status";
                        }
                        // When the tray already has tooltip text, the sync status goes on a second
                        // line below it; otherwise it stands alone.
                        if (!string.IsNullOrEmpty(brivedorTrayToolTipText.Trim()))
                        {
                            SetNotifyIconText(string.Format("{0}" + Environment.NewLine + "{1} : {2}", brivedorTrayToolTipText, strTitle1, syncToolTipMessage));
                        }
                        else
                        {
                            SetNotifyIconText(string.Format("{0} : {1}", strTitle1, syncToolTipMessage));
                        }
                    }
                    // Progress forms are updated only while sync is not paused, the form is
                    // visible and there is tooltip text. Two of the forms also need a field after
                    // the code.
                    if (!bIsSyncPaused)
                    {
                        if (frmNotifyBackupStatus != null && frmNotifyBackupStatus.Visible && bShowSyncToolTip && messages.Length > 1)
                        {
                            if (frmNotifyBackupStatus.InvokeRequired)
                            {
                                frmNotifyBackupStatus.Invoke((MethodInvoker)delegate()
                                {
                                    frmNotifyBackupStatus.UpdateSyncProgress(syncToolTipMessage);
                                });
                            }
                            else
                            {
                                frmNotifyBackupStatus.UpdateSyncProgress(syncToolTipMessage);
                            }
                        }
                        if (frmStatusNotify != null && frmStatusNotify.Visible && bShowSyncToolTip)
                        {
                            if (frmStatusNotify.InvokeRequired)
                            {
                                frmStatusNotify.Invoke((MethodInvoker)delegate()
                                {
                                    if (messages.Length > 1)
                                    {
                                        frmStatusNotify.UpdateSyncProgress(syncToolTipMessage);
                                    }
                                    // The status form is switched to the sync progress type even
                                    // when the message has no field to show.
                                    if (frmStatusNotify.ProgressType != ProgressType.BriveDorSync)
                                    {
                                        frmStatusNotify.ProgressType = ProgressType.BriveDorSync;
                                    }
                                });
                            }
                            else
                            {
                                if (messages.Length > 1)
                                {
                                    frmStatusNotify.UpdateSyncProgress(syncToolTipMessage);
                                }
                                if (frmStatusNotify.ProgressType != ProgressType.BriveDorSync)
                                {
                                    frmStatusNotify.ProgressType = ProgressType.BriveDorSync;
                                }
                            }
                        }
                        if (frmProgress != null && frmProgress.Visible && bShowSyncToolTip && messages.Length > 1)
                        {
                            if (frmProgress.InvokeRequired)
                            {
                                frmProgress.Invoke((MethodInvoker)delegate()
                                {
                                    frmProgress.UpdateSyncProgress(syncToolTipMessage);
                                });
                            }
                            else
                            {
                                frmProgress.UpdateSyncProgress(syncToolTipMessage);
                            }
                        }
                    }
                    // 1063 is never recorded, so a later 1061 replays the code that came before
                    // it. strLastMessage changes only when field 1 is non-empty.
                    if (messages[0] != "1063")
                    {
                        if (messages.Length > 1 && !string.IsNullOrEmpty(messages[1]))
                        {
                            strLastMessage = syncToolTipMessage;
                        }

                        strLastCode = messages[0];
                    }
                }
            }
            catch (Exception ex)
            {
                // Includes out-of-range field indexes and failures in the 3000 id extraction; they
                // are traced and the message is dropped.
                objUtil.Write_Trace("Error in SyncManager.ParseSyncMessage : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds tooltip text for the 1002 group. Upload (1002) and download (1013) expect the
        /// fields count, size, amount left and unit. For example, "1002||3||12 MB||5||M" gives
        /// MSG_SYNC_SYNCUP formatted with "3" and "12 MB, " followed by the minutes-left text for
        /// 5. Codes without a case return an empty string.
        /// </summary>
        private string GetLocalizedStringFor1002(string[] messages)
        {
            string strMessage = string.Empty;
            string strTempstring = string.Empty;
            string strTempstring1 = string.Empty;
            try
            {
                switch (messages[0].ToString())
                {
                    case "1002":
                        strTempstring = string.Empty;
                        if (messages.Length > 3)
                        {
                            strTempstring1 = string.Empty;
                            if (messages.Length > 4)
                            {
                                // Bytes left with Dayss, Hours left or Min left
                                // ~64KB with 1 Min left
                                int iLeft = 0;
                                if (int.TryParse(messages[3].Trim(), out iLeft))
                                {
                                    // Units D, H, M and S are matched ignoring case. A count of 1
                                    // or less takes the singular text. An unknown unit or a count
                                    // that does not parse leaves only "size, " with nothing after
                                    // the comma.
                                    if (string.Compare(messages[4], "D", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAY_LEFT"), iLeft);
                                    }
                                    else if (string.Compare(messages[4], "H", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOURS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOUR_LEFT"), iLeft);
                                    }
                                    else if (string.Compare(messages[4], "M", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MINS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MIN_LEFT"), iLeft);
                                    }
                                    else if (string.Compare(messages[4], "S", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SECS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SEC_LEFT"), iLeft);
                                    }
                                }

                                strTempstring = string.Format("{0}, {1}", messages[2], strTempstring1);
                            }
                            else
                            {
                                // With exactly four fields there is no unit, so only the size
                                // field is used.
                                strTempstring = messages[2];
                            }
                        }
                        else
                        {
                            strTempstring = messages[2];
                        }
                        // Field 2 must exist. For "1002||3" the index raises an exception, which
                        // is traced, and an empty string is returned.
                        strMessage = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCUP"), messages[1], strTempstring);
                        break;
                    case "7002":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_ACCT_UNDER_MAINTENANCE");
                        break;
                    case "7009":
                        // A fixed literal, returned without a localization lookup.
                        strMessage = "This BriveDor account has been blocked. Contact your Administrator";
                        break;
                    // Follows the same field layout as 1002 but formats MSG_SYNC_SYNCDOWN. The
                    // exactly-four-fields case is checked explicitly before the unit is parsed.
                    case "1013":
                        strTempstring = string.Empty;
                        if (messages.Length > 3)// Retry Verbose
                        {
                            // Bytes left with Dayss, Hours left or Min left
                            // ~64KB with 1 Min left
                            strTempstring1 = string.Empty;
                            if (messages.Length == 4)
                            {
                                strTempstring = messages[2];
                            }
                            else if (messages.Length > 4)
                            {
                                int iLeft = 0;
                                if (int.TryParse(messages[3].Trim(), out iLeft))
                                {
                                    if (string.Compare(messages[4], "D", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAY_LEFT"), iLeft);
                                    }
                                    else if (string.Compare(messages[4], "H", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOURS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOUR_LEFT"), iLeft);
                                    }
                                    else if (string.Compare(messages[4], "M", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MINS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MIN_LEFT"), iLeft);
                                    }
                                    else if (string.Compare(messages[4], "S", true) == 0)
                                    {
                                        strTempstring1 += iLeft > 1 ? string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SECS_LEFT"), iLeft) : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SEC_LEFT"), iLeft);
                                    }
                                }

                                strTempstring = string.Format("{0}, {1}", messages[2], strTempstring1);
                            }
                            else
                            {
                                strTempstring = messages[2];
                            }
                        }
                        else
                        {
                            strTempstring = messages[2];
                        }
                        strMessage = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCDOWN"), messages[1], strTempstring);
                        break;
                    // These codes map to fixed localized texts and do not read any field after the
                    // code.
                    case "1006":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCDOWN_FAIL");
                        break;
                    case "1005":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_RETRYING");
                        break;
                    case "1004":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCUP_INITIALIZING");
                        break;
                    case "1003":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PROCESSING");
                        break;
                }
            }
            catch (Exception ex)
            {
                // The method then returns whatever strMessage held, which is empty if the failure
                // came before any assignment.
                objUtil.Write_Trace("Error in SyncManager.GetLocalizedStringFor1002: " + ex.Message.ToString());
            }

            return strMessage;
        }

        /// <summary>
        /// Maps each of the five codes to a fixed localized text and ignores the other fields. Any
        /// other code returns an empty string, and errors are traced.
        /// </summary>
        private string GetLocalizedStringFor1051(string[] messages)
        {
            string strMessage = string.Empty;
            try
            {
                switch (messages[0].ToString())
                {
                    case "1051":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DELETING_FILES");
                        break;
                    case "1052":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_RENAMING_FILES");
                        break;
                    case "1053":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_CREATING_FOLDER");
                        break;
                    case "1055":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MOVING_FILES");
                        break;
                    case "1060":
                        strMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_APPLYING_SEL_SYNC");
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncManager.GetLocalizedStringFor1051 : " + ex.Message.ToString());
            }
            return strMessage;
        }
    }
}
