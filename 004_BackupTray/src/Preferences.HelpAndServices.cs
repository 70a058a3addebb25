/*
 * Handles tray menu and button actions for the preferences form and the background upkeep behind
 * them: opening the log viewer, saving proxy fields as they are typed, deciding whether upgrade
 * controls apply, restarting helper processes and the service, scheduling a daily notification,
 * and checking for new versions. Most settings are read with objUtil.ReadUserProfile, either from
 * the common INI under LOCALPATH + IBCOMMON or from a per-user subfolder named after the trimmed
 * user name. ShowNotificMsg arms timer_NotificMsg first; each tick then sets a one-day interval,
 * runs AutoUpdateCall and stores the tick time that ShowNotificMsg reads on a later start.
 * Failures are mostly traced with objUtil.Write_Trace or swallowed, so handlers return quietly
 * instead of throwing into the UI.
 */
using System;
using System.Collections.Generic;

namespace BackupTray {

    public partial class Preferences : System.Windows.Forms.Form {
        #region View Logs
        /// <summary>
        /// FindWindow returns 0 when no top-level window is titled "ViewLogs"; in that case the
        /// cached frmViewLogs is shown, activated and pushed to the foreground, otherwise the found
        /// window is only brought forward. It relies on frmViewLogs already existing, which
        /// mnuViewLogs_Click ensures before calling it.
        /// </summary>
        private void OpenViewLogs() {
            try {
                int nWndHandle;
                nWndHandle = FindWindow(null, "ViewLogs");
                if (nWndHandle == 0) {
                    frmViewLogs.Show();
                    frmViewLogs.Activate();
                    SetForegroundWindow((int)frmViewLogs.Handle);
                } else {
                    SetForegroundWindow(nWndHandle);
                }
            }
            catch (System.Exception objException) {
                objUtil.Write_Trace("Tray - Error in OpenSendErrReport, Reason: " + objException.Message);
            }
        }

        /// <summary>
        /// A new ViewLogs form is built only when none exists or the previous one was closed and
        /// disposed; otherwise the same instance is reused. Localization and UserName are applied
        /// on every click, so a later login change still reaches a reused form.
        /// </summary>
        private void mnuViewLogs_Click(object sender, System.EventArgs e) {
            if (frmViewLogs == null || frmViewLogs.IsDisposed) {
                System.Windows.Forms.Application.DoEvents();
                frmViewLogs = new UserControls.ViewLogs(LOCALPATH, FILEPATHNAME);
                frmViewLogs.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            }
            UserControls.Utility.LocalizationUtility.RenderControls(frmViewLogs);
            frmViewLogs.UserName = sUserName;
            OpenViewLogs();
        }
        #endregion

        #region Proxy
        /// <summary>
        /// Every keystroke writes the field straight to the Proxy section of the common INI and
        /// then calls SaveProxyDetailsForSync; any exception is swallowed, so typing never raises
        /// an error.
        /// </summary>
        private void txtProxyServer_TextChanged(object sender, System.EventArgs e) {
            try {
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", txtProxyServer.Text);
                SaveProxyDetailsForSync();
            }
            catch (System.Exception ex) {

            }
        }

        /// <summary>
        /// Same pattern as the server field, writing ProxyPort; the text is stored as typed, so a
        /// non-numeric port is saved unchanged.
        /// </summary>
        private void txtProxyPort_TextChanged(object sender, System.EventArgs e) {
            try {
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", txtProxyPort.Text);
                SaveProxyDetailsForSync();
            }
            catch (System.Exception ex) {

            }
        }

        /// <summary>
        /// Same pattern again, writing ProxyUser to the common INI on each change.
        /// </summary>
        private void txtProxyUsername_TextChanged(object sender, System.EventArgs e) {
            try {
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", txtProxyUsername.Text);
                SaveProxyDetailsForSync();
            }
            catch (System.Exception ex) {

            }
        }

        /// <summary>
        /// The password never goes into the INI: a non-empty value is encrypted with EncryptPwd and
        /// written as Unicode to the ibpwtemptxt file, after deleting any earlier copy so the new
        /// value replaces it. Clearing the box only deletes the file.
        /// </summary>
        private void txtProxyPassword_TextChanged(object sender, System.EventArgs e) {
            try {
                if (txtProxyPassword.Text != "") {
                    string tmpProxyPass = txtProxyPassword.Text;
                    tmpProxyPass = IDComponent.Utility.Util.EncryptPwd(tmpProxyPass);
                    IDComponent.Utility.Util.Delete(false, LOCALPATH + IBCOMMON + "\\" + "ibpwtemptxt");
                    objUtil.WriteFile(LOCALPATH + IBCOMMON + "\\", "ibpwtemptxt", tmpProxyPass, System.Text.Encoding.Unicode);
                } else {
                    IDComponent.Utility.Util.Delete(false, LOCALPATH + IBCOMMON + "\\" + "ibpwtemptxt");
                }
                SaveProxyDetailsForSync();
            }
            catch (System.Exception ex) {

            }
        }

        /// <summary>
        /// Single entry point through which all four proxy text handlers reach SaveProxyDetails.
        /// </summary>
        private void SaveProxyDetailsForSync() {
            SaveProxyDetails();
        }
        #endregion

        /// <summary>
        /// Decides whether the upgrade option applies to strUserName. Traced cases: empty name
        /// gives true; SUBACC "true" gives false whatever the plan; plan BUSINESS gives false;
        /// Personal or Paid give true only when CheckforQuotaExceed returns true; Unpaid gives
        /// true; any other plan keeps the default true.
        /// </summary>
        private bool IsShowUpgrade(String strUserName, bool bUpdateMainScreen) {
            String sPlan = "";
            String sSubAcc = "";
            bool bViewQuotaStats = false;
            bool bQtaUpgradeEnabled = true;
            try {
                if (strUserName == "") {
                    return true;
                }
                strUserName = strUserName.Trim();
                
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref sSubAcc);
                // The comparison ignores case, so "True" or "TRUE" also marks a sub-account and
                // ends the check early.
                if (sSubAcc.Trim().ToLowerInvariant() == "true".ToLowerInvariant()) {
                    return false;
                }
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref sPlan);
                bViewQuotaStats = CheckforQuotaExceed(strUserName);

                if (sPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant()) {
                    bQtaUpgradeEnabled = false;
                } else if (sPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || sPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant()) {
                    if (bViewQuotaStats == true) {
                        bQtaUpgradeEnabled = true;
                    } else {
                        bQtaUpgradeEnabled = false;
                    }
                }
                // Applied after the first chain; it only ever sets true, so it cannot undo the
                // false set for BUSINESS.
                if (sPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant() && bViewQuotaStats == true) {
                    bQtaUpgradeEnabled = true;
                } else if (sPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant()) {
                    bQtaUpgradeEnabled = true;
                }

                // When asked, the menu item and button are enabled whatever value is returned; the
                // caller acts on the result.
                if (bUpdateMainScreen) {
                    mnuQuotaUpgrade.Enabled = true;
                    btnUpgrade.Enabled = true;
                }
                return bQtaUpgradeEnabled;
            }
            catch (System.Exception ex) {
                // Any failure enables the upgrade controls and returns true, so an unreadable
                // profile still offers the upgrade.
                mnuQuotaUpgrade.Enabled = true;
                btnUpgrade.Enabled = true;
                return true;
            }
        }

        #region HelpImage

        /// <summary>
        /// These four handlers swap the help image for hover, leave, press and release; release
        /// returns to the normal image, not the hover one. They must only be attached to PictureBox
        /// controls, since the sender is cast with as.
        /// </summary>
        private void pictHelp_MouseHover(object sender, System.EventArgs e) {
            (sender as System.Windows.Forms.PictureBox).Image = global::BackupTray.Properties.Resources.ide_ico_help_ovr;
        }

        private void pictHelp_MouseLeave(object sender, System.EventArgs e) {
            (sender as System.Windows.Forms.PictureBox).Image = global::BackupTray.Properties.Resources.ide_ico_help_nor;
        }

        private void pictHelp_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            (sender as System.Windows.Forms.PictureBox).Image = global::BackupTray.Properties.Resources.ide_ico_help_clk;
        }

        private void pictHelp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            (sender as System.Windows.Forms.PictureBox).Image = global::BackupTray.Properties.Resources.ide_ico_help_nor;
        }
        #endregion


        #region Referral Status
        /// <summary>
        /// Hides the form with messages pumped on both sides of the hide, then opens HelpURL plus
        /// the HelpDefaultLink resource, but only when both are non-empty; any exception is
        /// swallowed.
        /// </summary>
        private void mnuHelp_Click(object sender, System.EventArgs e) {
            try {
                System.Windows.Forms.Application.DoEvents();
                this.Hide();
                System.Windows.Forms.Application.DoEvents();
                
                if (!String.IsNullOrEmpty(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("HelpDefaultLink")) && !String.IsNullOrEmpty(IDComponent.Utility.Util.HelpURL)) {
                    IDComponent.Utility.Util.OpenLink(IDComponent.Utility.Util.HelpURL + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("HelpDefaultLink"));
                }
            } catch {
            }
        }

        /// <summary>
        /// Looks for the support file in four places: the install path and the local path, each
        /// directly and under IBCOMMON. If any exists the user's Yes/No answer is returned; with
        /// none, true. An error also returns true, so a failed check never blocks the operation.
        /// </summary>
        private bool ProceedWithOperation() {
            try {
                if (System.IO.File.Exists(FILEPATHNAME + SUPPORT_FILE) || System.IO.File.Exists(FILEPATHNAME + IBCOMMON + "\\" + SUPPORT_FILE)
                    || System.IO.File.Exists(LOCALPATH + SUPPORT_FILE) || System.IO.File.Exists(LOCALPATH + IBCOMMON + "\\" + SUPPORT_FILE)) {
                    if (UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_WARNINGINTRNLSUPPORT"), "", UserControls.MessageBoxFormButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                        return true;
                    }
                    return false;
                }
                return true;
            } catch (System.Exception Ex) {
                objUtil.Write_Trace("Error in CheckforSupportFile, Reason: " + Ex.ToString());
                return true;
            }
        }

        /// <summary>
        /// A logged-in user is sent to the referral page through CallBriveDorWebLinks; otherwise
        /// the generic help link is opened when that resource is non-empty.
        /// </summary>
        private void mnuReferral_Click(object sender, System.EventArgs e) {
            try {
                bool bStatus = CheckforAppLogin();
                if (bStatus) {
                    CallBriveDorWebLinks("referral", sUserName);
                    return;
                } else if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("HelpDefaultLink").Length > 0) {
                    IDComponent.Utility.Util.OpenLink(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("HelpDefaultLink"));
                }
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.mnuReferral_Click: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// True only when at least one whole day has passed since dtPTimer; TimeSpan.Days
        /// truncates, so 23 h 59 min gives false, and a future dtPTimer gives a negative span and
        /// false.
        /// </summary>
        private bool CalculateTimeDifference(System.DateTime dtPTimer) {
            try {

                System.TimeSpan tSpan;
                tSpan = System.DateTime.Now.Subtract(dtPTimer);
                if (tSpan.Days >= 1) {
                    return true;
                }
                return false;
            } catch {
                return false;
            }
        }
        

        #region "Check and Start Services"
        /// <summary>
        /// Keeps the helper processes and the service running, in this order: a once-a-day restart
        /// of the web executable, then the background executable, then the web executable, then the
        /// service. On any error ProcessRestartTimer is reset to now, which puts off the next daily
        /// restart by a full day.
        /// </summary>
        private void CheckandStartServices() {
            string cTmp = string.Empty;
            // Joined with AppID and the current user to form the Global\ name passed to
            // IsBackGroundRunning.
            cTmp = "B0A4A961E2D04df5AEFEACC8909F8321";
            try {
                // When a scheduled backup is running the restart is deferred by moving the stamp
                // one hour forward: a stamp 25 h old becomes 24 h old and is still due on the next
                // call, while one exactly 24 h old becomes 23 h old and waits another hour.
                bool bStatus = CalculateTimeDifference(ProcessRestartTimer);
                if (bStatus) {
                    if (!CheckforSchduleBackupStatus()) {
                        ProcessRestartTimer = System.DateTime.Now;
                        // Called with true here, unlike the plain running checks below, which pass
                        // false.
                        IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                    } else {
                        ProcessRestartTimer = ProcessRestartTimer.AddHours(1);
                    }
                    bStatus = false;
                    System.Threading.Thread.Sleep(100);
                }

                // The background executable is launched only when neither its process nor its
                // named global object is found; SCHJOBSTARTED is then reset to "0".
                if (!IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackgroundExe"), false)) {
                    if (!objUtil.IsBackGroundRunning(@"Global\" + cTmp + AppID + "_" + IDComponent.Utility.Util.CurrentUser(LOCALPATH))) {
                        IDComponent.Utility.Util.CreateProcess(FILEPATHNAME
                            + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackgroundExe"));
                        AddToIniParams("SCHJOBSTARTED", "0");
                    }
                }
                if (!IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), false)) {
                    // The bool overload returns true when a support file is present, so the web
                    // executable starts only when none exists, web management is ticked and the
                    // user's ACCTYPE is ibwin (case-insensitive).
                    if (!ProceedWithOperation(true)) {
                        if (mnuWebManagement.Checked) {
                            string sAccType = string.Empty;
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sAccType);

                            if (sAccType.ToLowerInvariant() == "ibwin") {
                                IDComponent.Utility.Util.StartProcess(FILEPATHNAME
                                    + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), AppID);
                            }
                        }
                    }
                }
                // When the service executable isn't running, the install helper runs first, then
                // after 200 ms the start helper, both launched from FILEPATHNAME.
                if (!IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false)) {
                    IDComponent.Utility.Util.StartProcess(FILEPATHNAME
                        + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("INSTALLSERVICE"), "");
                    System.Threading.Thread.Sleep(200);
                    IDComponent.Utility.Util.StartProcess(FILEPATHNAME
                        + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("STARTSERVICE"), "");
                }
            }
            catch (System.Exception ex) {
                ProcessRestartTimer = System.DateTime.Now;
                objUtil.Write_Trace("Tray - Error in CheckandStartServices, Reason: " + ex.ToString());
            }
        }

        /// <summary>
        /// Unlike the parameterless overload this never prompts and reads the other way round: true
        /// means a support file exists or the check failed, false means none was found.
        /// </summary>
        private bool ProceedWithOperation(bool bNoMessage) {
            try {
                if (System.IO.File.Exists(FILEPATHNAME + SUPPORT_FILE) || System.IO.File.Exists(FILEPATHNAME + IBCOMMON + "\\" + SUPPORT_FILE)
                    || System.IO.File.Exists(LOCALPATH + SUPPORT_FILE) || System.IO.File.Exists(LOCALPATH + IBCOMMON + "\\" + SUPPORT_FILE)) {
                    return true;
                }
                return false;
            } catch (System.Exception Ex) {
                objUtil.Write_Trace("Error in ProceedWithOperation(bool), Reason: " + Ex.ToString());
                return true;
            }
        }
        #endregion

        #region HelpImage

        /// <summary>
        /// Opens HelpURL plus the Networklink resource, only when both are non-empty; errors are
        /// traced.
        /// </summary>
        private void pictHelp_Click(object sender, System.EventArgs e) {
            try {
                if (!String.IsNullOrEmpty(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Networklink"))
                    && !String.IsNullOrEmpty(IDComponent.Utility.Util.HelpURL)) {
                    IDComponent.Utility.Util.OpenLink(IDComponent.Utility.Util.HelpURL + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Networklink"));
                }
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.pictHelp_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// These _1 handlers set pictHelp directly with the small help images, apart from the
        /// sender-based handlers above, and swallow any exception.
        /// </summary>
        private void pictHelp_MouseDown_1(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                pictHelp.Image = global::BackupTray.Properties.Resources.ide_ico_helpsm_clk;
            } catch {
            }
        }

        private void pictHelp_MouseUp_1(object sender, System.Windows.Forms.MouseEventArgs e) {
            try {
                pictHelp.Image = global::BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            } catch {
            }
        }

        private void pictHelp_MouseHover_1(object sender, System.EventArgs e) {
            try {
                pictHelp.Image = global::BackupTray.Properties.Resources.ide_ico_helpsm_ovr;
            } catch {
            }
        }

        private void pictHelp_MouseLeave_1(object sender, System.EventArgs e) {
            try {
                pictHelp.Image = global::BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            } catch {
            }
        }

        #endregion

        /// <summary>
        /// To Get Controls Position
        /// </summary>
        public System.Drawing.Point GetPositionInForm(System.Windows.Forms.Control ctrl) {
            System.Drawing.Point pt = ctrl.Location;    //starting point is the upper-left corner of control

            System.Windows.Forms.Control parent = ctrl.Parent;

            // The loop stops only at a Form ancestor, so ctrl must sit inside a Form. Example: a
            // button at (10,5) in a panel at (100,40) inside a group box at (20,30) ends at
            // (130,75).
            while (!(parent is System.Windows.Forms.Form))    //continue until we reach the Form in which everything is contained
            {
                System.Drawing.Point ptOffSet = parent.Location;
                pt.Offset(ptOffSet.X, parent.Location.Y);    //add parent's position to get control's position within the Form

                parent = parent.Parent;    //set control to its parent to start loop over again
            }

            return pt;    // when we get out of the loop, we will have the position in pt.
        }

        /// <summary>
        /// Runs when the form first appears. It marks load as complete and hides the form again for
        /// the min, mini or mininstall options or any option containing senderr, clearing m_Options
        /// so later shows are not hidden. Then, if the sync process runs and the tooltip lacks the
        /// sync-status text, it either asks the sync side for status or shows a paused message.
        /// </summary>
        private void Preferences_Shown(object sender, System.EventArgs e) {
            try {
                IsLoadComplete = true;
                if (m_Options.Trim().ToLowerInvariant() == "min" || m_Options.Trim().ToLowerInvariant() == "mini"
                    || m_Options.Trim().ToLowerInvariant() == "mininstall" || m_Options.Trim().IndexOf("senderr", System.StringComparison.InvariantCultureIgnoreCase) >= 0) {
                    this.Hide();
                    m_Options = string.Empty;
                }

                // The localized sync-status label, with an English fallback when the resource is
                // empty; it is matched against syncToolTipMessage below.
                string strSync = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                if (String.IsNullOrEmpty(strSync)) {
                    strSync = "Sync status";
                }

                if (IDComponent.Utility.Util.IsExeRunning("id_sync.exe", false) && !syncToolTipMessage.Contains(strSync)) {
                    if (String.IsNullOrEmpty(strSyncConfigFile) && !String.IsNullOrEmpty(sUserName)) {
                        // The config path is resolved once from sUserName and cached in
                        // strSyncConfigFile for later calls.
                        strSyncConfigFile = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                    }
                    string strPauseValue = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.IsPaused);
                    // A case-insensitive "True" counts as paused; empty or any other value counts
                    // as not paused.
                    bIsSyncPaused = (!string.IsNullOrEmpty(strPauseValue) && string.Compare(strPauseValue, "True", true) == 0);
                    // The pipe message is sent only when a sender exists and sync isn't paused,
                    // and only that path sets bSyncEnabled.
                    if (pipeSyncSender != null && !bIsSyncPaused) {
                        pipeSyncSender.SendMessage("TBIPC105");
                        bSyncEnabled = true;
                    } else if (bIsSyncPaused) {
                        // Builds a message in the code||text shape that ParseSyncMessage takes,
                        // carrying the localized PAUSED text.
                        ParseSyncMessage("1063||" + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("PAUSED"));
                    }
                }
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Preferences_Shown: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the service stop help with the service display name filled in, passing
        /// RunDialogHandler as the handler.
        /// </summary>
        private void ShowServiceStartHelp(System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
            UserControls.MessageBoxForm.Show(String.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOP_HELP"), IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName")), "Click here", true, RunDialogHandler);
        }

        /// <summary>
        /// A stopped service only shows a message. During an interactive run the GUI is launched
        /// and waited for before LAUNCHDIALOG ShowProgress goes out over TCP. Otherwise the same
        /// command is sent when the GUI already runs for this profile, frmProgress's user matches
        /// sUserName ignoring case and Loggedin is "1"; failing any of these, the local
        /// scheduled-progress view is shown.
        /// </summary>
        private void mnu_ViewProgress_Click(object sender, System.EventArgs e) {
            try {
                if (IDComponent.Utility.Util.IsServiceStopped()) {
                    UserControls.MessageBoxForm.Show(String.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), IDComponent.Utility.Util.ProductName) 
                        + "\n\n" + String.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOP_HELP"), IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName")), "Click here", true, RunDialogHandler);
                    return;
                }

                // Owners of the GUI executable's processes, compared with the current profile name
                // to tell whether the GUI runs for this user.
                List<string> briveDorUserSID = IDComponent.Utility.Util.GetProcessOwners(BRIVEDOR_GUI_EXE_NAME);
                string strLogin = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Loggedin", ref strLogin);

                if (IniParams.ContainsKey("InteractiveRunning") && IniParams["InteractiveRunning"] == "1") {
                    IsSettingsCall = false;
                    LaunchBriveDor();
                    // Up to 30 s: a GUI that doesn't start, or runs under another owner, must not hang the tray.
                    int wait = 0;
                    while (!briveDorUserSID.Contains(IDComponent.Utility.Util.GetCurrentProfilename()) && wait++ < 30) {
                        briveDorUserSID.Clear();
                        briveDorUserSID = IDComponent.Utility.Util.GetProcessOwners(BRIVEDOR_GUI_EXE_NAME);
                        System.Threading.Thread.Sleep(1000);
                    }
                    // This pause follows the loop whether or not the GUI was found, so this path
                    // blocks the UI thread for between 3 and 33 seconds.
                    System.Threading.Thread.Sleep(3000);
                    IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.LAUNCHDIALOG, "ShowProgress"));
                    return;
                }

                if (briveDorUserSID.Contains(IDComponent.Utility.Util.GetCurrentProfilename()) && frmProgress.UserName.ToLowerInvariant() == sUserName.ToLowerInvariant() && strLogin == "1") {
                    IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(IDComponent.TCP.Commands.LAUNCHDIALOG, "ShowProgress"));
                } else {
                    if (frmProgress != null) {
                        string strBackupMode = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SchBackupMode", ref strBackupMode);
                        ShowSchProgress();
                    } 
                    ShowSchProgress();
                }
            }
            catch {
            }
        }

        /// <summary>
        /// Owner-draws tooltips: default background and border, then the text in black 12-pixel
        /// Arial at offset (1,1).
        /// </summary>
        private void toolTips_Draw(object sender, System.Windows.Forms.DrawToolTipEventArgs e) {
            try {
                System.Drawing.Font Font = new System.Drawing.Font("Arial", 12, System.Drawing.GraphicsUnit.Pixel);
                e.DrawBackground();
                e.DrawBorder();
                e.Graphics.DrawString(e.ToolTipText, Font, System.Drawing.Brushes.Black, new System.Drawing.PointF(1, 1));
            } catch (System.Exception ex) {
                objUtil.Write_Trace("toolTips_Draw: " + ex.Message);
            }
        }

        /// <summary>
        /// Arms timer_NotificMsg from the NotificMsgTime tick count in the user's server INI. No
        /// stored value or a call at least a day ago gives 2 min; 6 h ago gives 120,000 +
        /// 64,800,000 = 64,920,000 ms; a stored time more than a day ahead gives one day. A time 10
        /// h ahead still has Days 0 and gives 120,000 + 86,400,000 + 36,000,000 = 122,520,000 ms.
        /// </summary>
        private void ShowNotificMsg() {
            try {
                string strUserName = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                string strLastCallTime = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NotificMsgTime", ref strLastCallTime);

                if (String.IsNullOrEmpty(strLastCallTime)) {
                    timer_NotificMsg.Interval = 120000; //first time call after 2 mins
                } else {
                    DateTime dtCurrTime = System.DateTime.Now;
                    // The value is DateTime.Ticks as written by timer_NotificMsg_Tick; a
                    // non-numeric value throws, is traced, and leaves the timer unstarted.
                    long timeTicks = System.Convert.ToInt64(strLastCallTime);
                    DateTime dtLastCallTime = new System.DateTime(timeTicks);

                    TimeSpan diff = dtCurrTime.Subtract(dtLastCallTime);
                    if (diff.Days < 0) {
                        timer_NotificMsg.Interval = 1 * 24 * 60 * 60 * 1000;
                    } else if (diff.Days >= 1) {
                        timer_NotificMsg.Interval = 120000;
                    } else {
                        double totHours = diff.TotalMilliseconds;

                        if ((24 * 60 * 60 * 1000) - totHours > 0) {
                            timer_NotificMsg.Interval = 120000 + (int)((24 * 60 * 60 * 1000) - diff.TotalMilliseconds); //one day after
                        } else {
                            timer_NotificMsg.Interval = 1 * 24 * 60 * 60 * 1000;
                        }
                    }
                }
                timer_NotificMsg.Start();
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.ShowNotificMsg: " + ex.Message);
            }
        }

        /// <summary>
        /// Each tick sets a one-day interval for later ticks and runs AutoUpdateCall, then stops if
        /// no user is stored. NotificMsgTime is stamped before the password check, so it is written
        /// even when no password is saved. With a decrypted password the notification panel is
        /// shown if InitialPanelSettings accepts it.
        /// </summary>
        private void timer_NotificMsg_Tick(object sender, System.EventArgs e) {
            try {
                timer_NotificMsg.Interval = 1 * 24 * 60 * 60 * 1000;

                AutoUpdateCall();
                string sTmpUsername = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sTmpUsername);
                if (string.IsNullOrEmpty(sTmpUsername)) {
                    return;
                }

                DateTime dtLastCallTime = System.DateTime.Now;
                long strLastCallTime = dtLastCallTime.Ticks;
                string strLstCallTime = strLastCallTime.ToString();
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sTmpUsername.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NotificMsgTime", strLstCallTime);

                string sTmpPassword = string.Empty;
                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sTmpUsername.Trim() + "\\", sTmpUsername.Trim() + ".txt", ref sTmpPassword);
                sTmpPassword = IDComponent.Utility.Util.DecryptPwd(sTmpPassword);

                if (string.IsNullOrEmpty(sTmpPassword)) {
                    return;
                }

                if (frmNotifyArea == null || frmNotifyArea.IsDisposed) {
                    frmNotifyArea = new NotificationArea();
                }
                if (frmNotifyArea.InitialPanelSettings(sTmpUsername, sTmpPassword)) {
                    frmNotifyArea.Show();
                }

                // For AppID 1 or 4 the script calls run on a separate thread, so their network
                // work doesn't hold the UI thread.
                if (AppID == "1" || AppID == "4") {
                    System.Threading.ThreadStart emailAlertThreadStart = new System.Threading.ThreadStart(
                        () => {
                            ScriptCalls(sTmpUsername, sTmpPassword);
                        });

                    System.Threading.Thread emailAlertThread = new System.Threading.Thread(emailAlertThreadStart);
                    emailAlertThread.Start();
                }
                System.Threading.Thread.Sleep(10);
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.timer_NotificMsg_Tick: " + ex.ToString());
            }
        }

        /// <summary>
        /// Manual update check. With no newer version, or a failed check, it shows the
        /// latest-version message. Otherwise it asks Yes/No and opens a download link:
        /// CheckForUpdateLinkCoBrand plus the setup name for co-brand builds, else
        /// CheckForUpdateLink formatted with a name picked from sAppName, or
        /// CheckForUpdateLinkCustom for custom ibwin builds.
        /// </summary>
        private void CheckForUpdates() {
            try {
                string strSetupName = string.Empty;
                if (!CheckForNewVersion(false, ref strSetupName)) {
                    UserControls.MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_LATESTVERSION"), strPortable), "", UserControls.MessageBoxFormButtons.OK);
                    return;
                }

                string sAppName = string.Empty;
                if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SAppName").Length > 0) {
                    sAppName = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SAppName");
                }
                // Co-brand builds use the product name with spaces removed, overriding SAppName.
                if (IDComponent.Utility.Util.IsCoBrandProduct) {
                    sAppName = IDComponent.Utility.Util.ProductName.Replace(" ", "");
                }
                if (UserControls.MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_UPGRADETOLATEST"), strPortable), "", UserControls.MessageBoxFormButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                    if (IDComponent.Utility.Util.IsCoBrandProduct) {
                        if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCoBrand").Length > 0) {
                            IDComponent.Utility.Util.OpenLink(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCoBrand") + strSetupName);
                        }
                    } else {
                        if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink").Length > 0) {
                            bool bIsCustom = IDComponent.Utility.Util.IsCustomBuildSetup;
                            // Known app names (compared ignoring case) map to fixed link
                            // arguments; any other name is passed through as is.
                            if (sAppName.ToLowerInvariant() == "idriveforwinevs") {
                                IDComponent.Utility.Util.OpenLink(String.Format(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "BriveDorWin"));
                            } else if (sAppName.ToLowerInvariant() == "ibwin") {
                                if (bIsCustom) {
                                    IDComponent.Utility.Util.OpenLink(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCustom"));
                                } else {
                                    IDComponent.Utility.Util.OpenLink(String.Format(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "ElmeRa"));
                                }
                            } else if (sAppName.ToLowerInvariant() == "idriveexpresswin") {
                                IDComponent.Utility.Util.OpenLink(String.Format(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "BriveDorExpress"));
                            } else {
                                IDComponent.Utility.Util.OpenLink(String.Format(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), sAppName));
                            }
                        }
                    }
                }
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.UpdateInstalClick: " + ex.Message.ToString());
            }
        }

        private bool CheckForNewVersion(bool IsAutoUpdateCall, ref string strSetupName) {
            try {
                string sAppName = string.Empty;
                string strResult = string.Empty;
                string strNewVersion = string.Empty;
                Boolean bProxy = GetProxyStatus();
                IDComponent.Connect.HttpConnect objHttp = new IDComponent.Connect.HttpConnect(LOCALPATH, FILEPATHNAME);
                if (!IDComponent.Utility.Util.IsCoBrandProduct) {
                    sAppName = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SAppName");
                } else {
                    sAppName = IDComponent.Utility.Util.ProductName.Replace(" ", "");
                }
                // The app name is URL-encoded into the form body, and GetProxyStatus's result is
                // passed to ExecutePost.
                objHttp.ExecutePost("www5.appupdates.example", "/qmanager/jsp/getAppVersionAndSetup.jsp?", "appname=" + System.Web.HttpUtility.UrlEncode(sAppName), bProxy, "POST", ref strResult, "application/x-www-form-urlencoded");

                strResult = strResult.Trim();
                objUtil.Write_Trace("CheckForNewVersion call: " + strResult.Trim());
                strSetupName = IDComponent.Utility.Util.GetJsonAttribValue("setupname", strResult);
                strNewVersion = IDComponent.Utility.Util.GetJsonAttribValue("version", strResult);
                if (!String.IsNullOrEmpty(strNewVersion.Trim()) && !strNewVersion.ToLowerInvariant().Contains("enter application name") && !strNewVersion.ToLowerInvariant().Contains("no application with the given name")) {
                    string sPresentVersion = IDComponent.Utility.Util.GetAppVersion();
                    if (string.IsNullOrEmpty(sPresentVersion) || sPresentVersion.EndsWith("00")) {
                        return false;
                    }
                    Version vnums = new Version(sPresentVersion);
                    Version vnumt = new Version(strNewVersion);
                    if (!IsAutoUpdateCall || IDComponent.Utility.Util.IsCoBrandProduct) {
                        if (vnums.CompareTo(vnumt) == -1) {
                            return true;
                        }
                    } else {
                        if (vnums.CompareTo(vnumt) == -1) {
                            if (vnums.Major < vnumt.Major || vnums.Minor < vnumt.Minor || vnums.Build < vnumt.Build) {
                                return true;
                            }
                        }
                    }
                }
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.CheckForUpdates: " + ex.Message.ToString());
            }
            return false;
        }

        /// <summary>
        /// Proceeds only when AppProfileUser matches the current profile name with special
        /// characters stripped, ignoring case, and AutoUpdateStatus isn't "0". A set AutoUpdateDate
        /// must parse as dd-MM-yyyy; a date still in the future postpones the check, and a
        /// malformed one throws and is traced. A found update opens a topmost UpdateNotification.
        /// </summary>
        private void AutoUpdateCall() {
            try {
                string strTmp = string.Empty;
                string strTmp1 = string.Empty;
                string loggedinUser = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", ref loggedinUser);
                if (string.IsNullOrEmpty(loggedinUser) || loggedinUser.ToLowerInvariant() != IDComponent.Utility.Util.StripSpecialChars(IDComponent.Utility.Util.GetCurrentProfilename()).ToLowerInvariant()) {
                    return;
                }
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AutoUpdateStatus", ref strTmp1);
                if (!string.IsNullOrEmpty(strTmp1) && strTmp1 == "0") {
                    return;
                }
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AutoUpdateDate", ref strTmp);

                if (!string.IsNullOrEmpty(strTmp)) {
                    DateTime dtMain = DateTime.ParseExact(strTmp, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
                    TimeSpan span = System.DateTime.Now.Subtract(dtMain);
                    if (span.TotalDays < 0) {
                        return;
                    }
                }
                
                bool bAvialable = false;
                string strSetupName = string.Empty;
                bAvialable = CheckForNewVersion(true, ref strSetupName);
                if (bAvialable) {
                    new BackupTray.Forms.UpdateNotification(String.Empty, strSetupName) { strSetupName = strSetupName, TopMost = true }.Show();
                    System.Windows.Forms.Application.DoEvents();
                }
            } catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.AutoUpdateCall: " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread started by timer_NotificMsg_Tick; both calls use the computer
        /// name looked up for the user, and failures are only traced.
        /// </summary>
        private void ScriptCalls(string sTmpUsername, string sTmpPassword) {
            try {
                objUtil.ActivateLocalScripCall(sTmpUsername, sTmpPassword, objUtil.GetCompName(sTmpUsername), true);
                string strResult = objUtil.SendOSInfoScriptCall(sTmpUsername, sTmpPassword, objUtil.GetCompName(sTmpUsername), true, false);
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("ScriptCalls: " + ex.ToString());
            }
        }

        /// <summary>
        /// False while IniParams holds InteractiveRunning "1", true otherwise; a failure also
        /// reports false, treating the backup as still running.
        /// </summary>
        private bool IsInteractiveBackupCompleted() {
            try {
                if (IniParams.ContainsKey("InteractiveRunning") && IniParams["InteractiveRunning"] == "1") {
                    return false;
                }

                return true;
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("IsInteractiveBackupCompleted: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A logged-in user goes through mnuUpgradeAccount_Click with null sender and arguments;
        /// anyone else gets the UpgradeLink resource opened, when it is defined.
        /// </summary>
        private void btnUpgrade_Click(object sender, System.EventArgs e) {
            try {
                bool bStatus = CheckforAppLogin();
                if (bStatus) {
                    mnuUpgradeAccount_Click(null, null);
                    return;
                } else {                    
                    if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0) {
                        IDComponent.Utility.Util.OpenLink(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink"));
                    }
                }
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in Preferences.btnUpgrade_Click: " + ex.Message);
            }
        }
    }
}
