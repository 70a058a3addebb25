/*
 * Handlers for the tray icon's context menu of the Preferences form. When the menu opens, the
 * handler first syncs the stored profile name. It then reads flags from the INI profile and the
 * schedule data file, and from them sets each item's enabled state, caption, image and visibility.
 * The click handlers change those same INI keys, copy the new values into IniParams through
 * AddToIniParams, and send commands through TCPClientWrapper.Instance. The next time the menu
 * opens, it is rebuilt from the stored values rather than from what a click left on screen. Each
 * handler except mnuStopSchBackup_Click catches its exceptions and writes them to the trace.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Media;
using System.Web;
using System.Drawing.Drawing2D;

using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;
using Sync;


namespace BackupTray
{
    public partial class Preferences : System.Windows.Forms.Form
    {
        #region "Options"

        /// <summary>
        /// To Manage the Tray Menu Item Enable and Disable Status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuTray_Opening(object sender, CancelEventArgs e)
        {
            // Starts empty, and only the exact value "1" read later switches the Pause item to its
            // Resume caption and image.
            string strPauseSchbackup = "";
            try
            {
                // If the profile name stored under LOCALPATH differs from the current one,
                // AppProfileUser is rewritten in the INI. CustomInstalledLocation in the sync
                // config is also set to that name with special characters stripped. Both happen
                // before any menu state is worked out.
                if (Util.CurrentUser(LOCALPATH) != Util.GetCurrentProfilename())
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", Util.GetCurrentProfilename());

                    string strConfigFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                    UserSettingsReaderWriter.SetConfigurationValue(strConfigFile,
                                                                   ConfigurationKey.CustomInstalledLocation,
                                                                   Util.StripSpecialChars(Util.GetCurrentProfilename()));
                }

                
                // Stop and Pause are enabled only while CheckforSchduleBackupStatus returns true.
                // In the else branch both are disabled, whatever the stored pause flag says.
                if (CheckforSchduleBackupStatus())
                {
                    mnuStopSchBackup.Enabled = true;
                    mnuPauseBackup.Enabled = true;

                    // View Progress is offered only when the GUI executable is not already running
                    // for the current profile. This avoids a second view of the same progress.
                    if (!Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, Util.GetCurrentProfilename()))
                    {
                        mnu_ViewProgress_1.Enabled = true;
                    }
                    else
                    {
                        mnu_ViewProgress_1.Enabled = false;
                    }

                    // For BMR, Pause is turned off again when dt_struct.dwData is 2 or when the
                    // current scheduled set name equals RESTORE_SET. The names are compared
                    // case-insensitively by lowering both with the invariant culture.
                    if (IDRIVEAPPLICATION == Applications.BMR)
                    {
                        if ((int)dt_struct.dwData == 2)
                        {
                            mnuPauseBackup.Enabled = false;
                        }
                        else if (objUtil.GetCurrentScheduledBackupSetName().ToLowerInvariant().Equals(RESTORE_SET.ToLowerInvariant()))
                        {
                            mnuPauseBackup.Enabled = false;
                        }
                        else
                        {
                            mnuPauseBackup.Enabled = true;
                        }
                    }

                    // The stored pause flag decides the caption, which mnuPauseBackup_Click later
                    // compares to choose whether to pause or resume.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strPauseSchbackup);
                    if (strPauseSchbackup == "1")
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_RESUME"));
                        mnuPauseBackup.Text = LocalizationUtility.GetLocalizedMessage("TT_RESUMESCHBACKUP");
                    }
                    else
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                        mnuPauseBackup.Text = LocalizationUtility.GetLocalizedMessage("TT_PAUSESCHBACKUP");
                    }
                }
                else
                {   
                    // The caption is refreshed here too, so it matches the stored flag even though
                    // the item is disabled just below.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strPauseSchbackup);
                    if (strPauseSchbackup == "1")
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_RESUME"));
                        mnuPauseBackup.Text = LocalizationUtility.GetLocalizedMessage("TT_RESUMESCHBACKUP");
                    }
                    else
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                        mnuPauseBackup.Text = LocalizationUtility.GetLocalizedMessage("TT_PAUSESCHBACKUP");
                    }
                    mnuPauseBackup.Enabled = false;
                    mnuStopSchBackup.Enabled = false;

                    // With no scheduled backup running, View Progress needs IniParams to hold
                    // InteractiveRunning equal to "1" and the GUI to be not running. A missing key
                    // counts as not running.
                    if (IniParams.ContainsKey("InteractiveRunning") && IniParams["InteractiveRunning"] == "1" && !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, Util.GetCurrentProfilename()))
                    {
                        mnu_ViewProgress_1.Enabled = true;
                    }
                    else
                    {
                        mnu_ViewProgress_1.Enabled = false;
                    }
                }



                string strDisabletemp = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref strDisabletemp);
                // A trimmed value of "1" means all schedules are disabled. The item then offers to
                // enable jobs and Manage All is disabled; any other value, including empty, offers
                // to disable. Text and Image are each assigned twice per branch, and the later
                // pair is what the item keeps.
                if (strDisabletemp.Trim() == "1")
                {
                    mnuDisableBackupSch.Text = LocalizationUtility.GetLocalizedMessage("MSG_ENBLE");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ENABLE"));

                    mnuDisableBackupSch.Text = LocalizationUtility.GetLocalizedMessage("MSG_ENBLE_JOBS");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ENABLE"));
                    mnuManageAllSchJob.Enabled = false;
                }
                else
                {
                    mnuDisableBackupSch.Text = LocalizationUtility.GetLocalizedMessage("MSG_DISABLE");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));

                    mnuDisableBackupSch.Text = LocalizationUtility.GetLocalizedMessage("MSG_DISABLE_JOBS");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));
                    mnuManageAllSchJob.Enabled = true;
                }

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", ref strDisabletemp);

                #region RemoteManagement if loop
                string strION = "";
                string strPassword = "";
                string wssEnabled = "";
                // The user name read here locates the per-user folder that holds the server INI
                // and the "<user>.txt" password file used below.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strION);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strION + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WSSENABLED", ref wssEnabled);

                // WSSENABLED equal to "1" hides both mnuWebManagement and toolStripMenuItem1. Any
                // other value, including a missing one, shows them.
                if (!string.IsNullOrEmpty(wssEnabled) && wssEnabled == "1")
                {
                    mnuWebManagement.Visible = toolStripMenuItem1.Visible = false;
                }
                else
                {
                    mnuWebManagement.Visible = toolStripMenuItem1.Visible = true;
                }

                // The password file is read only when a user name exists, and its content is
                // passed through Util.DecryptPwd before the emptiness test below.
                if (strION != "")
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strION.Trim() + "\\", strION.Trim() + ".txt", ref strPassword);
                    strPassword = Util.DecryptPwd(strPassword);
                }
                // Without a user name or with an empty decrypted password, web management, CDP,
                // status and the disable-schedules item are all disabled. With both present, CDP
                // still stays disabled while the other three are enabled.
                if (strION == "" || strPassword == "")
                {
                    mnuWebManagement.Enabled = false;
                    mnuCDP.Enabled = false;
                    mnuStatus.Enabled = false;
                    mnuDisableBackupSch.Enabled = false;
                }
                else
                {
                    mnuWebManagement.Enabled = true;
                    string strRemoteMAnagementFlag = "";
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strION.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref strRemoteMAnagementFlag);
                    // A missing, empty or "1" RemoteManage value counts as on: checked, the
                    // clicked image, and for non-RSync users a caption offering to disable. Any
                    // other value unchecks it and offers to enable. RSync users see the neutral
                    // MNUWEBMANAGEMENT caption in both cases.
                    if ((string.IsNullOrEmpty(strRemoteMAnagementFlag)) || strRemoteMAnagementFlag.Trim() == "1")
                    {
                        mnuWebManagement.Checked = true;
                        mnuWebManagement.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_CLK"));
                        if (!bIsRSyncUser)
                            mnuWebManagement.Text = LocalizationUtility.GetLocalizedMessage("MSG_MNUWEBMANAGEMENT_DISABLE");
                        else
                            mnuWebManagement.Text = LocalizationUtility.GetLocalizedMessage("MNUWEBMANAGEMENT");
                    }
                    else
                    {
                        mnuWebManagement.Checked = false;

                        mnuWebManagement.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                        if (!bIsRSyncUser)
                            mnuWebManagement.Text = LocalizationUtility.GetLocalizedMessage("MSG_MNUWEBMANAGEMENT_ENABLE");
                        else
                            mnuWebManagement.Text = LocalizationUtility.GetLocalizedMessage("MNUWEBMANAGEMENT");
                    }
                    mnuStatus.Enabled = true;
                    mnuDisableBackupSch.Enabled = true;
                    mnuCDP.Enabled = false;
                }

                #endregion RemoteManagement end

                string tmpschdata = "";
                // Scheduler is enabled only if the schedule file can be read and holds more than
                // 10 characters. For example, 8 characters disables it. With longer content,
                // Manage All depends on "bksetname=" appearing case-insensitively, which overrides
                // the value set from DisableAllSchdulers above. With short content, Manage All
                // keeps that earlier value.
                if (objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", SCHDATAFILE, ref tmpschdata))
                {
                    mnuScheduler.Enabled = true;

                    if (tmpschdata.Length > 10)
                    {
                        if (tmpschdata.ToLowerInvariant().Contains("bksetname="))
                            mnuManageAllSchJob.Enabled = true;
                        else
                            mnuManageAllSchJob.Enabled = false;
                    }
                    else
                    {
                        mnuScheduler.Enabled = false;
                    }
                }
                else
                {
                    mnuScheduler.Enabled = false;
                }


                // A status tag of "1" disables the disable-schedules item, and any other value
                // enables it. This runs after the credential check, so it decides the final
                // enabled state of that item.
                string tempschStatus = objUtil.CustomXMLReadTagValue(LOCALPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status");

                if (tempschStatus == "1")
                {
                    mnuDisableBackupSch.Enabled = false;
                }
                else
                {
                    mnuDisableBackupSch.Enabled = true;
                }

                #region RSyncUser
                // CDP is hidden for RSync users. For other users it is hidden only for IBiP and
                // ClientBM, and BriveDor also lets ShowHideSyncMenuItem adjust the sync items.
                // DoEvents then processes pending window messages before the menu is drawn.
                if (bIsRSyncUser)
                {
                    mnuCDP.Visible = false;
                }
                else
                {
                    if (IDRIVEAPPLICATION == Applications.IBiP || IDRIVEAPPLICATION == Applications.ClientBM)
                    {
                        mnuCDP.Visible = false;
                    }
                    if(IDRIVEAPPLICATION == Applications.BriveDor)
                    {
                        ShowHideSyncMenuItem();
                    }   
                    Application.DoEvents();
                }


                #endregion
            }
            catch (Exception ex)
            {
                // An exception stops the remaining updates, so items not yet reached keep whatever
                // state they had from the previous opening.
                objUtil.Write_Trace("Error in mnuTray_Opening, reason: " + ex.Message);
            }
        }

        private void mnuPauseBackup_Click(object sender, EventArgs e)
        {
            try
            {
                // The direction is chosen by comparing the current caption with the localized
                // Pause text, so the caption set when the menu opened acts as the pause state.
                // Pausing writes PAUSEBACKUP_SCH and PauseStatus as "1", sends a PauseCommand and
                // tells frmProgress.
                if (mnuPauseBackup.Text == LocalizationUtility.GetLocalizedMessage("TT_PAUSESCHBACKUP"))
                {
                    mnuPauseBackup.Text = LocalizationUtility.GetLocalizedMessage("TT_RESUMESCHBACKUP");
                    mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_RESUME"));
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", "1");
                    this.AddToIniParams("PauseStatus", "1");

                    // An optype of 5 sends a Backup pause command; every other value sends a CDP
                    // pause command.
                    if (optype == 5)
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.Backup, sUserName, "1"));
                    else
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.CDP, sUserName, "1"));

                    frmProgress.SetRestPauseStatus(true);
                }
                else
                {

                    // Resuming mirrors the pause path with "0" in the INI, IniParams and the
                    // PauseCommand, and clears the rest-pause state in frmProgress.
                    mnuPauseBackup.Text = LocalizationUtility.GetLocalizedMessage("TT_PAUSESCHBACKUP");
                    mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", "0");
                    this.AddToIniParams("PauseStatus", "0");

                    if (optype == 5)
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.Backup, sUserName, "0"));
                    else
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.CDP, sUserName, "0"));

                    frmProgress.SetRestPauseStatus(false);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuPauseBackup_Click, reason: " + ex.Message);
            }
        }

        private void mnuDisableBackupSch_Click(object sender, EventArgs e)
        {
            string strDisabletemp = "";
            try
            {
                // The toggle direction comes from the stored DisableAllSchdulers value, not from
                // the caption. The opposite value is written to the INI and IniParams and then
                // broadcast as DisableAllJobs with IsProfileSpecific set to false.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref strDisabletemp);
                if (strDisabletemp.Trim() == "1")
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", "0");
                    this.AddToIniParams("DisableAllSchdulers", "0");

                    var command13 = new TCPCommand(Commands.DisableAllJobs, "0");
                    command13.IsProfileSpecific = false;
                    TCPClientWrapper.Instance.SendMessage(command13);

                    mnuDisableBackupSch.Text = LocalizationUtility.GetLocalizedMessage("MSG_DISABLE_JOBS");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));
                    mnuManageAllSchJob.Enabled = true;
                }
                else
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", "1");
                    this.AddToIniParams("DisableAllSchdulers", "1");

                    var command14 = new TCPCommand(Commands.DisableAllJobs, "1");
                    command14.IsProfileSpecific = false;
                    TCPClientWrapper.Instance.SendMessage(command14);

                    mnuDisableBackupSch.Text = LocalizationUtility.GetLocalizedMessage("MSG_ENBLE_JOBS");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ENABLE"));
                    // Manage All is enabled in both branches here. The next menu opening
                    // recomputes it from the flag and the schedule file.
                    mnuManageAllSchJob.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuDisableBackupSch_Click, reason: " + ex.Message);
            }
        }

        private void mnuStopSchBackup_Click(object sender, EventArgs e)
        {
            // The schedule data is reset to "0" and "3" is written to both the backup and restore
            // termination files, with the last argument true in each call. The pending balloon
            // text is cleared. This handler has no try/catch, so an exception leaves the handler.
            objUtil.ChangeSchFileData("0", "");

            objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, "3", true);
            objUtil.WriteintoUTF8file(LOCALPATH, SCH_RESTORE_TERM_FILE, "3", true);
            strBalloonTipText = "";
        }

        private void mnuEditScheduler_Click(object sender, EventArgs e)
        {
            try
            {

                // The window is found by its title, ELMERAIDRIVE. An existing GUI is brought to
                // the front; otherwise the GUI is started with the "schtab" argument, and only if
                // its executable exists.
                int lphwnd = FindWindow(null, ELMERAIDRIVE);

                // The existing window is reused only when it is found and the GUI process is also
                // running. ShowWindow is given command 1 (SW_SHOWNORMAL) to restore it before it
                // is brought forward.
                if (lphwnd != 0 && Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))
                {
                    ShowWindow(lphwnd, 1);
                    SetForegroundWindow(lphwnd);
                    Application.DoEvents();
                }
                else
                {
                    if (File.Exists(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME))
                        Process.Start(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME, "schtab");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuEditScheduler_Click, reason: " + ex.Message);
            }
        }


       

        /// <summary>
        /// Implement Start/Stop process of CDP
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuCDP_Click(object sender, EventArgs e)
        {
            try
            {
                // Enabling needs ProceedWithOperation to return true and the user to answer Yes to
                // a prompt with the CDPLimit resource inserted by Util.GetMsg. Only then are
                // CDPCHECKED "1", CDPFREQ "Real-time" and WatcherStatus.ini dllstat "0" written,
                // and EnableCdp "1" sent.
                if (!mnuCDP.Checked)
                {
                    if (ProceedWithOperation())
                    {
                        if (MessageBoxForm.Show(Util.GetMsg
                        (LocalizationUtility.GetLocalizedMessage("MSG_ENABLECDPOPTION"), ResourceDictionary.Resources.GetResource("CDPLimit")),
                        "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                        {
                            mnuCDP.Checked = true;
                            mnuCDP.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_CDP_CLK"));
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", "1");
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPFREQ", "Real-time");
                            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", "WatcherStatus.ini", "CDP", "dllstat", "0");
                            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.EnableCdp, "1"));
                        }
                    }
                }
                else if (mnuCDP.Checked)
                {
                    // Disabling asks for confirmation. On Yes it unchecks the item, writes
                    // CDPCHECKED "0", clears CDPFREQ and sends EnableCdp "0". On No nothing is
                    // written or sent in this branch.
                    if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_DISABLECDPOPTION"),
                    "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                    {
                        mnuCDP.Checked = false;
                        mnuCDP.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_CDP_NOR"));
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", "0");
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPFREQ", "");
                        TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.EnableCdp, "0"));
                    }

                }

                // This command is sent after either branch, even when the user declined or
                // ProceedWithOperation refused. Its ProfileName is set to the Windows account name
                // from Environment.UserName, not to the current profile name passed to the
                // constructor.
                TCPClientWrapper.Instance.SendMessage
                (
                    new RemoteManageSettingsCommand(sUserName, Util.GetCurrentProfilename(), string.Empty, string.Empty, string.Empty, false)
                    {
                        ProfileName = Environment.UserName
                    }
                );
            }
            catch (Exception ex)
            {
                // Errors from the prompt, the INI writes or either send are only traced, so a
                // failure partway can leave the menu item and the stored CDP flags out of step.
                objUtil.Write_Trace("Error in mnuCDP_Click, Reason: " + ex.Message);
            }
        }
        #endregion
    }
}
