/*
 * Handles tray-menu and preferences-window actions of the Preferences form, keeping their state in
 * ini files that it reads and writes through objUtil. Many actions start the same way: they read
 * the signed-in user name from the shared IBWINIDRIVEINI under LOCALPATH + IBCOMMON, then read and
 * decrypt that user's password file in the folder of the same name, and per-user keys live in
 * IBWINSERVERINI inside that folder. Remote management is switched in one of two ways: by writing
 * a key and sending a TCP command, or by launching a helper executable and polling an ini key it
 * writes back. Other handlers sign in at the server with a POST and open the returned page, show
 * progress and status windows, format the next scheduled job, fill in default ini keys and set
 * tooltips.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;
using IDComponent.Utility;
using System.Timers;
using System.Web;
using System.IO;
using IDComponent;
using System.Drawing;
using System.Resources;
using IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.TCP;
using System.Threading.Tasks;
using System.Globalization;
using IDComponent.Localization;
using UserControls.Utility;
using UserControls;
using IDComponent.Scheduler;
using Task = System.Threading.Tasks.Task;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        /// <summary>
        /// Method to handle switching remote management on or off for the user. This method updates the ini file accordingly.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event that triggered the method.</param>
        #region mnuWebManagement_Click(object sender, EventArgs e)
        private void mnuWebManagement_Click(System.Object sender, System.EventArgs e)
        {
            // The method has two account paths. When ACCTYPE, read from the sUserName folder, is
            // anything but "ibwin" in any letter case, the item drives the RemoteManage key and a
            // TCP status command. When it is "ibwin" and AppID is "4", it drives WebManage and the
            // web helper process. With "ibwin" and any other AppID the click does nothing.
            // inifilepath holds the signed-in user name, which names the folder and the password
            // file used by the rest of the method.
            string inifilepath = "";
            try
            {
                string accType = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accType);
                if (accType.ToLowerInvariant() != "ibwin")
                {
                    // The user name comes from the shared ini, so the later per-user reads and
                    // writes use this folder rather than the one sUserName pointed at above.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref inifilepath);
                    string as_pwd = "";

                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", inifilepath + ".txt", ref as_pwd);
                    as_pwd = Util.DecryptPwd(as_pwd);

                    // Both a user name and a decrypted password must be present; otherwise the
                    // user is asked to sign in and nothing changes.
                    if (inifilepath == "" || as_pwd == "")
                    {
                        MessageBoxForm.Show(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), Util.ProductName), "", MessageBoxFormButtons.OK);
                        return;
                    }

                    // Unchecked means the user is enabling. ProceedWithOperation must agree, and
                    // an AdoptLogout value of "1" blocks the change with the sign-in prompt before
                    // any state is touched.
                    if (mnuWebManagement.Checked == false)
                    {
                        if (ProceedWithOperation())
                        {
                            string sValueToAdopt = string.Empty;
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AdoptLogout", ref sValueToAdopt);
                            if (sValueToAdopt == "1")
                            {
                                MessageBoxForm.Show(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), Util.ProductName), "", MessageBoxFormButtons.OK);
                                return;
                            }

                            // Enabling updates the menu check and image first, then persists
                            // RemoteManage "1" in the per-user server ini and reports the change
                            // with the user name over the shared TCP client.
                            mnuWebManagement.Checked = true;
                            mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_CLK"));

                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", "1");
                            TCPClientWrapper.Instance.SendMessage(new RemoteManageStatusCommand(inifilepath, "0"));
                        }
                    }
                    else
                    {
                        if (mnuWebManagement.Checked == true)
                        {
                            string sValueToAdopt = string.Empty;
                            // A RemoteLogout value of "1" blocks disabling and asks the user to
                            // sign in; otherwise the method goes on to the confirmation prompt.
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", ref sValueToAdopt);
                            if (sValueToAdopt == "1")
                            {
                                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_REMOTEMANAGE_LOGIN"), "", MessageBoxFormButtons.OK);
                                return;
                            }

                            // Only a Yes answer writes RemoteManage "0", reverts the check and
                            // image and sends the status command; a No leaves everything as it
                            // was.
                            if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_REMOTEMANAGE"), "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                            {
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", "0");

                                mnuWebManagement.Checked = false;
                                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                                TCPClientWrapper.Instance.SendMessage(new RemoteManageStatusCommand(inifilepath, "1"));
                            }
                        }
                    }
                }
                else if (AppID == "4")
                {
                    // This is the same credential check as the other account path, but this branch
                    // keeps its state in the WebManage key and the web helper process instead of
                    // sending a TCP command.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref inifilepath);
                    string as_pwd = "";
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", inifilepath + ".txt", ref as_pwd);
                    as_pwd = Util.DecryptPwd(as_pwd);
                    if (inifilepath == "" || as_pwd == "")
                    {
                        MessageBoxForm.Show(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), Util.ProductName), "", MessageBoxFormButtons.OK);
                        return;
                    }
                    if (mnuWebManagement.Checked == false)
                    {
                        if (ProceedWithOperation())
                        {
                            mnuWebManagement.Checked = true;
                            mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_CLK"));

                            // ErrVal in the OLWA section of the shared ini is where the helper
                            // writes its result. Resetting it to "0" before launch keeps a code
                            // left by an earlier run from being read as this run's result.
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "OLWA", "ErrVal", "0");
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "1");
                            // IsExeRunning is called with true before a new helper starts and in
                            // every path that turns web management off. The polling loop below
                            // calls it with false, only to test whether the helper is still
                            // running.
                            Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                            // The short sleep and DoEvents give the window message loop a turn on
                            // the UI thread before the new process starts.
                            Thread.Sleep(100);
                            Application.DoEvents();
                            // The helper gets AppID as its only argument and runs with no window.
                            // If its file does not exist, nothing starts; the loop below then sees
                            // no running helper after one pass, ErrVal is still "0", and the item
                            // stays checked.
                            ProcessStartInfo PsInfo = new ProcessStartInfo();
                            PsInfo.FileName = FILEPATHNAME + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE");
                            PsInfo.Arguments = AppID;
                            PsInfo.CreateNoWindow = true;
                            PsInfo.UseShellExecute = false;
                            PsInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            if (File.Exists(PsInfo.FileName))
                            {
                                Process.Start(PsInfo);
                            }
                            // The helper signals its result through the ErrVal key that was reset
                            // to "0" before launch. It is read every 100 ms while the helper runs,
                            // for up to 10 s; "0" or an empty value then falls through every
                            // branch below, so the item stays checked.
                            string sResponseCode = "";
                            int wait = 0;
                            bool helperRunning;
                            do
                            {
                                helperRunning = Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), false);
                                Thread.Sleep(100);
                                Application.DoEvents();
                                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "OLWA", "ErrVal", ref sResponseCode);
                            } while (helperRunning && sResponseCode == "0" && ++wait < 100);
                            // Codes "-1" (authentication failed, with a message), "-2" (account
                            // canceled, with a message) and "-3" (no message) all undo the enable:
                            // WebManage goes back to "0", IsExeRunning is called with true, and
                            // the item is unchecked with its normal image.
                            if (sResponseCode == "-1")
                            {
                                MessageBoxForm.Show(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_AUTHENTICATIONFAILED"), Util.ProductName), "", MessageBoxFormButtons.OK);
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                                mnuWebManagement.Checked = false;
                                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                            }
                            else if (sResponseCode == "-2")
                            {
                                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNTCANCELED"), "", MessageBoxFormButtons.OK);
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                                mnuWebManagement.Checked = false;
                                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                            }
                            else if (sResponseCode == "-3")
                            {
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                                mnuWebManagement.Checked = false;
                                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                            }
                        }
                        else
                        {
                            // When ProceedWithOperation declines, web management is turned off
                            // outright rather than left as it was: WebManage "0" is written and
                            // the item is shown unchecked.
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "0");
                            Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                            mnuWebManagement.Checked = false;
                            mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                        }
                    }
                    else
                    {
                        // The item is unchecked and given its normal image before the prompt. A
                        // Yes then persists WebManage "0", while a No restores the checked state,
                        // the clicked image and WebManage "1".
                        if (mnuWebManagement.Checked == true)
                        {
                            mnuWebManagement.Checked = false;
                            mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                            if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_REMOTEMANAGE"), "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                            {
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                                mnuWebManagement.Checked = false;
                                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                            }
                            else
                            {
                                mnuWebManagement.Image = (System.Drawing.Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_CLK"));
                                mnuWebManagement.Checked = true;
                                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + inifilepath + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", "1");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in either path is only traced, and menu state changed before the
                // exception stays as it is.
                objUtil.Write_Trace("Error in mnuWebManagement_Click, Reason: " + ex.Message);
            }
        }
        #endregion

        #region OpenSendErrReport()
        /// <summary>
        /// Shows the report form, activates it and passes its handle to SetForegroundWindow so it
        /// comes in front of other windows; any exception is ignored.
        /// </summary>
        private void OpenSendErrReport()
        {
            try
            {
                frmSendReport.Show();
                frmSendReport.Activate();
                SetForegroundWindow((int)frmSendReport.Handle);
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region mnuSendErrReport_Click(object sender, EventArgs e)
        /// <summary>
        /// Event handler for Menu Item to send error report 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuSendErrReport_Click(System.Object sender, System.EventArgs e)
        {
            // Every click disposes the previous report form and creates a new SendErrorReport with
            // an empty argument, so each report starts from a freshly built, localized form.
            // frmSendReport must already exist here, since Dispose is called on it with no null
            // check.
            frmSendReport.Dispose();
            frmSendReport = new SendErrorReport("");
            LocalizationUtility.RenderControls(frmSendReport);
            OpenSendErrReport();
        }

        #endregion

        #region GetNextImmediateSchedulerData

        /// <summary>
        /// Builds the next-schedule text for the tray. Scheduler.GetImmediateSchedulerData fills
        /// the next run time and the IsImmediately flag through ref parameters; the other values it
        /// fills are not used here. The method uses its own Scheduler and Util instances built from
        /// LOCALPATH and FILEPATHNAME rather than the form's objUtil.
        /// </summary>
        private string GetNextImmediateSchedulerData(string sUsername)
        {
            string stmNxtRunDateTime = string.Empty;
            string scheduleType = string.Empty;
            string backupPaths = string.Empty;
            string category = string.Empty;
            bool IsImmediately = false;

            Scheduler objSch = new Scheduler(LOCALPATH);
            Util objUtil = new Util(LOCALPATH, FILEPATHNAME);

            try
            {
                objSch.GetImmediateSchedulerData(sUsername, objUtil, IBCOMMON, ref stmNxtRunDateTime, ref scheduleType, ref backupPaths, ref category, ref IsImmediately);
                // The stored time uses a fixed month-day-year pattern with a one- or two-digit
                // 24-hour hour. It is parsed with the invariant culture and reformatted with the
                // current culture's default DateTime format. A value in any other pattern throws
                // FormatException, which is traced and makes the result an empty string.
                if (!String.IsNullOrEmpty(stmNxtRunDateTime))
                    stmNxtRunDateTime = DateTime.ParseExact(stmNxtRunDateTime, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString();
                // No run time means there are no scheduled jobs. Otherwise IsImmediately chooses
                // the start-immediately message over the start-on message followed by the
                // reformatted time.
                if (!String.IsNullOrEmpty(stmNxtRunDateTime))
                {
                    if (IsImmediately)
                        return LocalizationUtility.GetLocalizedMessage("MSG_NXT_SCHD_JOB_START_IMDTLY");
                    else
                        return LocalizationUtility.GetLocalizedMessage("MSG_NXT_SCHD_JOB_START_ON") + " " + stmNxtRunDateTime;
                }
                else
                    return LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCH_EVENT_NO_SCHJOBS");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.GetNextImmediateSchedulerData: (" + stmNxtRunDateTime + ")" + ex.Message);
                return "";
            }
        }

        #endregion

        #region mnuChackForUpdate_Click

        /// <summary>
        /// Runs CheckForUpdates and only traces an exception, so a failed check never escapes the
        /// menu handler.
        /// </summary>
        private void mnuCheckForUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                CheckForUpdates();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuCheckForUpdate_Click: " + ex.Message);
            }
        }

        #endregion

        #region tab_PrefTabCntrl_SelectedIndexChanged(object sender, EventArgs e)
        /// <summary>
        /// Event handler for the selection change of the preferences tab control.
        /// This loads the resources if needed, aligns the controls and falls back to no proxy when the manual proxy details are empty.
        /// </summary>
        /// <param name="sender">Source of the Selected Index Changed Event.</param>
        /// <param name="e">List of arguments supplied by the Selected Index Changed Event.</param>
        private void tab_PrefTabCntrl_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            // Runs on every tab change. Program.bLoadResource is a shared flag, so
            // ResourceDictionary loads the resources for Program.appId once and later tab changes
            // skip the load.
            try
            {

                string sEmailId = "";

                if (!Program.bLoadResource)
                {
                    ResourceDictionary.Resources.LoadResources(Program.appId);
                    Program.bLoadResource = true;
                }

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sEmailId);
                string as1 = "";

                // Every tab change clears all tooltips of toolTip1; pictProxy_Click sets its
                // tooltip again on demand.
                toolTip1.RemoveAll();

                if (sEmailId != "")
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sEmailId.Trim() + "\\", sEmailId.Trim() + ".txt", ref as1);
                    as1 = Util.DecryptPwd(as1);
                }

                AlignCtrlDefault();

                // Both fields must be blank for the fallback; a server with no port, or a port
                // with no server, keeps Manual selected.
                if (rbManual.Checked && string.IsNullOrEmpty(txtProxyServer.Text.Trim()) && string.IsNullOrEmpty(txtProxyPort.Text.Trim()))
                {
                    rbNoProxy.Checked = true;
                }
                

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in tab_PrefTabCntrl_SelectedIndexChanged, Reason: " + ex.Message);

            }
        }

        #endregion

        #region notifyIconTray_BalloonTipClosed(object sender, EventArgs e)
        /// <summary>
        /// This method disables the tool tip
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIconTray_BalloonTipClosed(object sender, System.EventArgs e)
        {
            try
            {
                // bBallonVisible is the form's flag for a balloon tip being on screen, and it is
                // cleared once the balloon closes.
                bBallonVisible = false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in notifyIconTray_BalloonTipClosed, Reason: " + ex.Message);
            }


        }
        #endregion
        #region notifyIconTray_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        /// <summary>
        /// This method will bring up the scheduled backup progress window
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event that triggered the method.</param>
        private void notifyIconTray_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a left click does anything, and only while CheckforSchduleBackupStatus reports
            // a scheduled backup.
            string Proctype = string.Empty;
            string backupMode = string.Empty;

            try
            {
                int iRetVal = 0;
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (CheckforSchduleBackupStatus())
                    {
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SchBackupMode", ref backupMode);

                        // GetProcessOwners lists the owners of running BRIVEDOR_GUI_EXE_NAME
                        // processes. When the current profile owns one and the progress form
                        // already belongs to sUserName, the click is ignored. In every other case
                        // the scheduled progress window is shown if hidden and then brought
                        // forward.
                        List<string> sOwners = Util.GetProcessOwners(BRIVEDOR_GUI_EXE_NAME);
                        if (!(sOwners.Contains(Util.GetCurrentProfilename()) &&
                            frmProgress.UserName == sUserName))
                        {
                            if (!frmProgress.Visible)
                            {
                                ShowSchProgress();
                            }

                            // get the handle for the window through its title
                            iRetVal = FindWindow(null, "Backup - Progress");
                            // A result of 0 means no top-level window has exactly that title, so
                            // focusing is skipped.
                            if (iRetVal != 0)
                            {
                                // Set the focus to the window
                                SetForegroundWindow(iRetVal);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                objUtil.Write_Trace("Error in notifyIconTray_MouseUp, Reason: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Opens the status window for the user name read from the shared ini; this local sUserName
        /// hides the form field of the same name. BackupNotificaiton is asked for its counts, but
        /// only the backup location is passed on, and the panel starts with zero counts. The window
        /// is created on first use and reused after that, and any exception is swallowed.
        /// </summary>
        private void mnuStatus_Click(object sender, EventArgs e)
        {
            try
            {
                long lSelected = 0;
                long lBackedup = 0;
                long lFailed = 0;
                long lQueued = 0;
                string sUserName = "";
                string sBackupLocation = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                BackupNotificaiton(true, out lSelected, out lBackedup, out lFailed, out lQueued, out sBackupLocation);
                if (frmStatusNotify == null)
                    frmStatusNotify = new DesktopNotify();
                LocalizationUtility.RenderControls(frmStatusNotify);
                frmStatusNotify.SetUserName(sUserName);
                frmStatusNotify.InitialPanelSettings("status", 0, 0, 0, 0, sBackupLocation, this.IsShowUpgrade(), CheckforQuotaExceed(sUserName));
                string sSyncFlag = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref sSyncFlag);
                // SyncEnabled "1" in the user's Sync section selects sync progress. When there is
                // a stored sync tooltip text, it is then pushed into the window so the window
                // opens with it.
                frmStatusNotify.ProgressType = (sSyncFlag.Equals("1")) ? ProgressType.SyncProgress : ProgressType.BackupProgress;
                if (sSyncFlag == "1" && !String.IsNullOrEmpty(syncToolTipMessage))
                {
                    frmStatusNotify.UpdateSyncProgress(syncToolTipMessage);
                }
                frmStatusNotify.Show();
                frmStatusNotify.BringToFront();
            }
            catch (Exception)
            {
            }
        }

        #region pic_Minimize_MouseMove(object sender, MouseEventArgs e)
        /// <summary>
        /// This event will show the tooltip while mouse moves over the minimize image
        /// </summary>
        private void pic_Minimize_MouseMove(object sender, MouseEventArgs e)
        {
            // Sets the localized minimize tooltip on every mouse move over the image; setting the
            // same text again just replaces it.
            toolTips.SetToolTip(pic_Minimize, IDComponent.AppResource.ToolTips.GetLocalizationString("TT_MINIMIZE"));
        }
        #endregion



        #region GetProxyStatus()
        /// <summary>
        /// This method checks whether a proxy server name and port are configured.
        /// </summary>
        /// <returns>True when both the proxy name and port are set.</returns>
        public bool GetProxyStatus()
        {
            // Reads ProxyName and ProxyPort from the Proxy section of the shared ini through its
            // own Util instance, and any exception counts as no proxy. CallBriveDorWebLinks passes
            // the result as the proxy flag of its POST.
            Util objUtil = new Util(LOCALPATH, FILEPATHNAME);
            string sProxyName = "";
            string sProxyPort = "";

            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref sProxyName);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref sProxyPort);

                if (sProxyName != "" && sProxyPort != "")
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region Click_ChangePassword()

        /// <summary>
        /// Asks the server for the password-change page for the form's sUserName. bIsRSyncUser
        /// selects the op type "pwd_change"; every other user gets "pwd_chng".
        /// </summary>
        private void Click_ChangePassword()
        {
            try
            {
                if (bIsRSyncUser == true)
                {
                    CallBriveDorWebLinks("pwd_change", sUserName);
                }
                else
                {
                    CallBriveDorWebLinks("pwd_chng", sUserName);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.Click_ChangePassword: " + ex.ToString());
            }

        }

        #endregion

        #region CallBriveDorWebLinks(string sType)
        /// <summary>
        /// Signs the user in at the server and opens the web page for the requested operation.
        /// </summary>
        /// <param name="sType">Operation type passed to the server.</param>
        /// <param name="strUserName">User name; read from the ini file when empty.</param>
        public void CallBriveDorWebLinks(string sType, string strUserName)
        {
            // The method resolves the user name and decrypted password, picks the host for the
            // current application and account type, posts the sign-in parameters, then opens a
            // link built from the token the server returns. A path that cannot go on falls back to
            // opening HomeLink formatted with strCurLanguageCode, when that resource is not empty.
            // Exceptions are traced with their full text.
            string as1 = "";
            string via = "";
            string sAccType = "";
            bool IsProxy = false;
            try
            {
                if (String.IsNullOrEmpty(strUserName))
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                if (strUserName != "")
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref as1);
                    as1 = Util.DecryptPwd(as1);
                }

                // Without credentials the home page opens and the method ends, but only when
                // HomeLink is set; with an empty HomeLink the method carries on to the host
                // selection and the POST.
                if (strUserName == "" || as1 == "")
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                    {
                        IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                        return;
                    }
                }

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sAccType);
                string Url = string.Empty;
                string host = string.Empty;
                string servername = string.Empty;
                // BriveDor and IBiP use the TomcatServerName resource as host. ClientBM and BMR
                // take SERVERNAME from the user's server ini. For IBSYNC that name is used as it
                // is, except that one default server name is replaced by a fixed host; for IBWIN
                // the fixed host is always used, and any other account type leaves host empty. An
                // empty SERVERNAME sends the user to the home page.
                if (IDRIVEAPPLICATION == Applications.BriveDor || IDRIVEAPPLICATION == Applications.IBiP)
                {
                    if (ResourceDictionary.Resources.GetResource("TomcatServerName").Length > 0)
                        host = ResourceDictionary.Resources.GetResource("TomcatServerName");
                }
                else if (IDRIVEAPPLICATION == Applications.ClientBM || IDRIVEAPPLICATION == Applications.BMR)
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SERVERNAME", ref servername);
                    if (!String.IsNullOrEmpty(servername))
                    {
                        if (!String.IsNullOrEmpty(sAccType) && sAccType == "IBSYNC")
                        {
                            if (servername.ToLowerInvariant() == "www.backupservice.example")
                            {
                                host = "www5.backupservice.example";
                            }
                            else
                            {
                                host = servername;
                            }
                        }
                        else if (!String.IsNullOrEmpty(sAccType) && sAccType == "IBWIN")
                        {
                            host = "www5.backupservice.example";
                        }
                    }
                    else
                    {
                        if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        {
                            IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                            return;
                        }

                    }
                }

                // The URL is a resource prefix followed by the URL-encoded user name, the
                // URL-encoded password and the op type. IBWIN accounts use the
                // ServerParametersrsync prefix, but both prefixes depend on ServerParameters being
                // set; with ServerParameters empty, Url stays empty and is still posted.
                if (ResourceDictionary.Resources.GetResource("ServerParameters").Length > 0)
                {
                    if (!String.IsNullOrEmpty(sAccType) && sAccType == "IBWIN")
                    {
                        Url = ResourceDictionary.Resources.GetResource("ServerParametersrsync") + HttpUtility.UrlEncode(strUserName) + "&pwd=" + HttpUtility.UrlEncode(as1) + "&op_type=" + sType;
                    }
                    else
                    {

                        Url = ResourceDictionary.Resources.GetResource("ServerParameters") + HttpUtility.UrlEncode(strUserName) + "&pwd=" + HttpUtility.UrlEncode(as1) + "&op_type=" + sType;
                    }

                }

                IsProxy = GetProxyStatus();
                HttpConnect client = new HttpConnect(LOCALPATH, FILEPATHNAME);
                // ExecutePost returns whether the request went through and writes the response
                // body into via; when the request does not go through, the home page opens.
                if (client.ExecutePost(host, Url, "", IsProxy, "POST", ref via, "application/x-www-form-urlencoded"))
                {
                    // The body is trimmed of CR and LF at both ends. A success body is "SUCCESS:"
                    // followed by a token: the prefix is removed and the token is appended to, or
                    // formatted into, the success link. Any other body opens the home page.
                    via = via.Trim(new char[] { '\n', '\r' });
                    if (via.Contains("SUCCESS:"))
                    {
                        via = via.Replace("SUCCESS:", "");
                        if (!String.IsNullOrEmpty(sAccType) && sAccType.ToUpper() == "IBSYNC")
                        {
                            if (ResourceDictionary.Resources.GetResource("SuccessLink").Length > 0)
                            {
                                if (IDRIVEAPPLICATION == Applications.ClientBM || IDRIVEAPPLICATION == Applications.BMR)
                                    IDComponent.Utility.Util.OpenLink("https://" + host + ResourceDictionary.Resources.GetResource("SuccessLink") + via);

                                else if (IDRIVEAPPLICATION == Applications.BriveDor || IDRIVEAPPLICATION == Applications.IBiP)
                                    IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("SuccessLink"), via, IDComponent.Localization.
                                              LocalizationResourceManager.Instance.UserChosenLanguage.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries)[0]));
                            }

                        }
                        else if (!String.IsNullOrEmpty(sAccType) && sAccType.ToUpper() == "IBWIN")
                        {
                            if (ResourceDictionary.Resources.GetResource("SuccessLinkrsync").Length > 0)
                                IDComponent.Utility.Util.OpenLink(ResourceDictionary.Resources.GetResource("SuccessLinkrsync") + via);
                        }
                    }
                    else
                    {
                        if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                            IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                    }
                }
                else
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CallBriveDorWebLinks: " + ex.ToString());
            }

        }
        #endregion

        #region lblChangePswd_Click(object sender, EventArgs e)

        /// <summary>
        /// Opens the password-change page only when CheckforAppLogin reports a signed-in user;
        /// otherwise the home page opens if HomeLink is set. Exceptions are swallowed.
        /// </summary>
        private void lblChangePswd_Click(object sender, EventArgs e)
        {
            try
            {
                bool userLoginStatus = CheckforAppLogin();
                if (userLoginStatus)
                {
                    Click_ChangePassword();
                }
                else
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region pictProxy_Click(object sender, EventArgs e)
        private void pictProxy_Click(object sender, EventArgs e)
        {
            // The proxy help tooltip is set on click rather than on hover, and a tab change clears
            // it again through toolTip1.RemoveAll.
            toolTip1.SetToolTip(pictProxy, TextMessages.ToolTipMessage("Preferences.pictProxy"));
        }
        #endregion

        #region NullifyBallon()
        /// <summary>
        /// Clears the balloon tip text.
        /// </summary>
        public void NullifyBallon()
        {
            try
            {
                strBalloonTipText = "";
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in NullifyBallon, Reason: " + ex.ToString());
            }
        }
        #endregion

        #region SetDefaultINIKeys()
        /// <summary>
        /// Set the default values to ini file if ini file or any keys are missing.
        /// </summary>
        private void SetDefaultINIKeys()
        {
            // Defaults are written only where a key reads back empty. In the shared ini, COMP,
            // INC, UNCOMP and SHUTDOWN get "0", and AUTOCON and desktopnotify get "1"; MIRROR gets
            // "1" in the user's server ini. TempFolder, FILEVER, DECRYPT and the per-user ENCON
            // are written on every call, replacing earlier values.
            string as1 = "";
            try
            {
                // as1 is reset before each read so that an empty result can only come from the key
                // being read, not from the value of the previous key.
                as1 = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "COMP", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "COMP", "0");

                as1 = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "INC", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "INC", "0");

                as1 = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UNCOMP", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UNCOMP", "0");

                as1 = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOCON", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOCON", "1");

                // TempFolder points at the IBWINTEMP folder under FILEPATHNAME, and ENCON goes to
                // the folder of the form's sUserName.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "TempFolder", FILEPATHNAME + "\\" + "IBWINTEMP");
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ENCON", "0");


                as1 = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SHUTDOWN", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SHUTDOWN", "0");

                as1 = "";

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", "1");

                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "FILEVER", "0");

                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DECRYPT", "0");

                as1 = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref as1);
                if (as1 == "")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", "1");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SetDefaultINIKeys, Reason: " + ex.ToString());
            }
        }
        #endregion
        #region pic_Close_MouseHover(object sender, EventArgs e)
        /// <summary>
        /// Sets the localized close tooltip when the mouse hovers over the close image.
        /// </summary>
        private void pic_Close_MouseHover(object sender, EventArgs e)
        {
            toolTips.SetToolTip(pic_Close, IDComponent.AppResource.ToolTips.GetLocalizationString("TT_CLOSE"));
        }
        #endregion

    }
}
