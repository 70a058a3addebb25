/*
 * Shows help and lock tooltips, saves the schedule settings, and keeps locked scheduler controls
 * disabled. Hovering or clicking a help icon looks up a localized message, fills in "backup" or
 * "restore" from the selected list item, and sets it as a balloon tooltip; leaving the icon clears
 * all tooltips. Saving first raises m_UpdateSaveStatus with false and then checks the email text.
 * If the email passes, it writes the schedule data, stores the settings and merges new addresses
 * into AutoComp.ini before raising the status with true. The EnabledChanged handlers force locked
 * controls back to disabled, detaching themselves while they do it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Threading;
using UserControls.Utility;
using IDComponent.Utility;
using IDComponent.Scheduler;
using IDComponent.AppResource;
using System.Linq;

namespace UserControls
{
    public partial class SchControl : UserControl
    {
        #region Methods

        #region Form Events

        #region Lock Icon Click or Hover Events
        /// <summary>
        /// Set the tooltip for sch dis icons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LockIconsClickOrHover(object sender, EventArgs e)
        {
            // Any exception, such as a failed resource lookup, is swallowed so hovering an icon
            // never surfaces an error.
            try
            {
                if (sender is PictureBox)
                {
                    string tooltipMessg = string.Empty;
                    PictureBox schHelpIcon = sender as PictureBox;

                    // Every lock icon gets the same message; the sender only decides which
                    // PictureBox the tooltip is attached to.
                    tooltipMessg = IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_LOCKICON_HELP");

                    // An empty lookup result leaves whatever tooltip the icon already had.
                    if (!string.IsNullOrEmpty(tooltipMessg))
                    {
                        schToolTip.IsBalloon = true;
                        schToolTip.SetToolTip(schHelpIcon, tooltipMessg);
                    }
                }
            }
            catch
            { }
        }
        #endregion

        private void SchHelpIcons_Click(object sender, EventArgs e)
        {
            try
            {
                if (sender is PictureBox)
                {
                    PictureBox schHelpIcon = sender as PictureBox;
                    string tooltipMessg = string.Empty;
                    string Tag;

                    // OperationName is derived only while it is empty, so later clicks reuse it
                    // even after a different item is selected. If nothing is selected,
                    // SelectedItems[0] throws and the outer catch ends the method without a
                    // tooltip.
                    if (string.IsNullOrEmpty(OperationName))
                    {
                        Tag = Sch_list_lv.SelectedItems[0].Tag.ToString();
                        // Only the RESTORE_SET tag counts as a restore; any other tag is treated
                        // as a backup.
                        if (Tag != RESTORE_SET)
                        {
                            OperationName = "backup";
                        }
                        else
                        {
                            OperationName = "restore";
                        }
                    }
                    // The icon's Name selects the resource key, and each message gets the
                    // lowercased operation name as its format argument. Unmatched names leave the
                    // message empty, so no tooltip is set.
                    switch (schHelpIcon.Name)
                    {
                        case "pictBkpStartTimeHelp":
                            tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_BKPSTARTTIME_HELP"), OperationName.ToLowerInvariant());
                            break;
                        case "pictDailySchHelp":
                            // With all or none of the day boxes checked the daily-schedule text is
                            // shown; with a partial selection the selected-day text is used
                            // instead, the same text as pictSelDayHelp.
                            if (IsAllDaysChecked())
                            {
                                tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_DAILYSCH_HELP"), OperationName.ToLowerInvariant());
                                break;
                            }
                            tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_SELDAY_HELP"), OperationName.ToLowerInvariant());
                            break;
                        case "pictSelDayHelp":
                            tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_SELDAY_HELP"), OperationName.ToLowerInvariant());
                            break;
                        case "pictCutOffTimeHelp":
                            tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_CUTOFFTIME_HELP"), OperationName.ToLowerInvariant());                           
                            break;
                        case "pictNotifyOnDeskHelp_schctrl":
                            tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_NOTIFYONDESK_HELP"), OperationName.ToLowerInvariant());
                            break;
                        case "pictEmailNotifyHelp":
                            tooltipMessg = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_EMAILNOTIFY_HELP"), OperationName.ToLowerInvariant());
                            break;
                        default:
                            break;
                    }
                    if (!string.IsNullOrEmpty(tooltipMessg))
                    {
                        schToolTip.IsBalloon = true;
                        schToolTip.SetToolTip(schHelpIcon, tooltipMessg);
                        // Pending window messages are pumped while still inside the handler, so
                        // the balloon can appear right after the click.
                        Application.DoEvents();
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Check whether all day check boxes are checked (or none is), so the daily schedule hover message can be shown
        /// </summary>
        /// <returns>boolean</returns>
        private bool IsAllDaysChecked()
        {
            // Counts unchecked boxes rather than checked ones; controls in the panel that are not
            // CheckBoxes are ignored.
            int checkCount;
            bool ret;
            try
            {
                checkCount = 0;
                foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                {
                    if (ctrl is CheckBox)
                    {
                        if (((CheckBox)ctrl).CheckState == CheckState.Unchecked)
                        {
                            checkCount += 1;
                        }
                    }
                }

                // Only a partial selection gives false. For example, 3 unchecked gives false,
                // while 0 or 7 unchecked gives true; any count of 7 or more also gives true.
                if (checkCount > 0 && checkCount < 7)
                {
                    ret = false;
                }
                else
                {
                    ret = true;
                }
            }
            catch
            {
                // On an exception the result falls back to true, so the daily message is shown.
                ret = true;
            }
            return ret;
        }

        private void SchHelpIcons_MouseLeave(object sender, EventArgs e)
        {
            // RemoveAll clears the tooltips of every control on schToolTip, not only the icon just
            // left.
            schToolTip.RemoveAll();
        }

        #endregion
            
        #region User Control Methods

        /// <summary>
        /// Display The Selected scheduled information to proper controls
        /// </summary>
        public void DisplayAllSelected()
        {
            try
            {
                // Selects the first item when the list has items but no selection, so there is
                // always an item to display. With an empty list the next line throws, the catch
                // swallows it and the delete label keeps its previous visibility.
                if (Sch_list_lv.Items.Count > 0 && Sch_list_lv.SelectedItems.Count == 0)
                {
                    Sch_list_lv.Items[0].Selected = true;
                }
                // The texts of sub-item columns 2 and 3 of the selected row are what
                // DisplaySelectedItem receives.
                DisplaySelectedItem(this.Sch_list_lv.SelectedItems[0].SubItems[2].Text, this.Sch_list_lv.SelectedItems[0].SubItems[3].Text);
                lbl_SchDelete_schctrl.Visible = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Dispose The Control
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Events

        /// <summary>
        /// PAssing the scheduled struct to XML and calls th event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cstbtnSaveChanges_Click(object sender, EventArgs e)
        {
            // Listeners are told false before anything is written. If the email check fails, no
            // second event is raised, so the status stays false.
            if (m_UpdateSaveStatus != null)
            {
                m_UpdateSaveStatus(this, new Util.UpdateStatusEventArgs(false));
            }
            
            if (IfEmailValid())
            {
                this.SaveScheduleData();
                #region Email Notification changes
                // A failure while merging addresses into the ini is swallowed and does not stop
                // the success event below.
                try
                {
                    if (ChkEmailNotification_schctrl.Checked)
                    {
                        Util util = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                        string toMailId = string.Empty;
                        // The stored value is a comma-separated list of addresses that have been
                        // used before.
                        util.ReadFromIni(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", "AutoComp.ini", "Scheduler", "EmailId", ref toMailId);

                        List<string> emailIdsStored = new List<string>(toMailId.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));

                        // Semicolons in the textbox count as separators too. Example: stored
                        // "a@x,b@x" and textbox "b@x;c@x" give "a@x,b@x,c@x". The match is an
                        // exact, case-sensitive string comparison.
                        string[] tempemails = txtEmailNotification.Text.Replace(';', ',').Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string email in tempemails)
                        {
                            if (!emailIdsStored.Contains(email))
                            {
                                toMailId = toMailId + "," + email;
                            }
                        }
                        // Trim(',') drops the leading comma left when the stored list was empty,
                        // so "" plus ",c@x" is written as "c@x".
                        util.WriteIntoIni(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", "AutoComp.ini", "Scheduler", "EmailId", toMailId.Trim(','));
                        emailIdsStored.Clear();
                    }
                }
                catch
                {
                }
                #endregion

                if (m_UpdateSaveStatus != null)
                {
                    m_UpdateSaveStatus(this, new Util.UpdateStatusEventArgs(true));
                }
            }
        }

        /// <summary>
        /// The address is validated and isEmailValid is updated even when notification is off, but
        /// it only blocks the save when the checkbox is checked.
        /// </summary>
        public bool IfEmailValid()
        {
            string tempEmail = txtEmailNotification.Text;
            this.isEmailValid = m_SchPresenter.ValidateMailid(tempEmail);
            if (ChkEmailNotification_schctrl.Checked && !this.isEmailValid)
            {
                MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_INVALID_EMAIL_ADDRESS"));
                return false;
            }
            return true;
        }

        public void SaveScheduleData()
        {
            // Runs the picker's key-up handler with null event args before any value is read, so
            // its effect on the date state happens first.
            this.DTPicker_KeyUp(DTPicker, null);

            // In list mode, each queued schedule is written on its own and no remote XML is
            // raised. In single mode, the current controls are gathered into m_schstruct first,
            // and the m_SchRemoteManageUpdate event is raised.
            if (_showlistview)
            {
                // Each queued schedule in m_schlist is written as it stands; the current controls
                // are not read into them here.
                foreach (IDComponent.Utility.GlobalType.Scheduledval val in m_schlist)
                {
                    WriteSchData(val);
                }
            }
            else
            {
                // Sch_Filldata fills m_schstruct from the controls by ref, and that struct is what
                // gets written and turned into XML.
                Sch_Filldata(ref m_schstruct);//for single sch
                WriteSchData(m_schstruct);
                string strSch = string.Empty;
                string xmlOutput = string.Empty;
                // strSch is never filled, so the update event always receives an empty first
                // argument.
                Util.BuildRemoteManageXMLOutput(m_schstruct, ref xmlOutput);
                if (m_SchRemoteManageUpdate != null)
                {
                    // When m_NoSchFlag is set, the backup set name is passed to m_SchRemoteManageUpdate; otherwise an
                    // empty name is passed.
                    if (m_NoSchFlag == false)
                    {
                        m_SchRemoteManageUpdate(strSch, xmlOutput, string.Empty);
                    }
                    else
                    {
                        m_SchRemoteManageUpdate(strSch, xmlOutput, m_schstruct.BackupsetName);
                    }
                }
            }
            // Settings are stored after the schedule data in both modes.
            SaveSettings();
        }

        private void SaveSettings()
        {
            Util util = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            // These entries are stored as strings, with each checkbox or radio state written as
            // "1" or "0".
            BriveDorInitSchData["SCHDATE"] = DTPicker.Value.ToString();
            BriveDorInitSchData["SCHEDULEDFORDAY"] = GetSchedule();
            BriveDorInitSchData["CUTOFFTIMEVAL"] = DTPCutoffTime.Value.ToString();
            BriveDorInitSchData["CUTOFFTIME"] = chkCutoffTime_schctrl.Checked ? "1" : "0";
            BriveDorInitSchData["EMAILADDRESS"] = txtEmailNotification.Text;
            BriveDorInitSchData["EMAIL"] = ChkEmailNotification_schctrl.Checked ? "1" : "0";
            BriveDorInitSchData["NOTIFYFAILURE"] = rbnNotifyFailure_schctrl.Checked ? "1" : "0";
            BriveDorInitSchData["NOTIFYALWAYS"] = rbnNotifyAlways_schctrl.Checked ? "1" : "0";
            BriveDorInitSchData["MISSEDBACKUP"] = chkMissedBackup_schctrl.Checked ? "1" : "0";
            BriveDorInitSchData["NOTIFYDESKTOP"] = chkdesktop_schctrl.Checked ? "1" : "0";

            // CUTOFFTIME is written as CutoffTime's long time string when the cutoff is enabled
            // and as "0" when it is not.
            util.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CUTOFFTIME", (chkCutoffTime_schctrl.Checked ? CutoffTime.ToLongTimeString() : "0")); 
            util.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", chkMissedBackup_schctrl.Checked ? "1" : "0");
            util.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", chkdesktop_schctrl.Checked ? "1" : "0");

           // Clearing bsettingschanged marks the current control state as saved.
           bsettingschanged = false;
        }

        #endregion

        #endregion

        #endregion

        #region Scheduler Lock Settings Related Codes

        #region Events

        private void flowPnlDays_EnabledChanged(object sender, EventArgs e)
        {
            // The handler detaches itself before changing Enabled, so ChangeEnableStatus does not
            // raise this same handler again; it is reattached afterwards. When the days are not
            // locked, the new enabled state is left as it is.
            flowPnlDays.EnabledChanged -= new System.EventHandler(this.flowPnlDays_EnabledChanged);
            if (schLockSettings_Instance.IsDaysLocked)
            {
                ChangeEnableStatus(flowPnlDays, false);
                // The disabled-frequency icon is shown only here and is not hidden again when the
                // lock is off.
                pictSchFreqDis.Visible = true;
            }
            flowPnlDays.EnabledChanged += new System.EventHandler(this.flowPnlDays_EnabledChanged);
        }

        private void chkImmediate_schctrl_EnabledChanged(object sender, EventArgs e)
        {
            // Same detach-and-reattach pattern; the immediate option shares the days lock, so
            // enabling it is undone while IsDaysLocked is set.
            chkImmediate_schctrl.EnabledChanged -= new System.EventHandler(this.chkImmediate_schctrl_EnabledChanged);
            if (schLockSettings_Instance.IsDaysLocked)
            {
                chkImmediate_schctrl.Enabled = false;
            }
            chkImmediate_schctrl.EnabledChanged += new System.EventHandler(this.chkImmediate_schctrl_EnabledChanged);
        }

        private void optHourly_schctrl_EnabledChanged(object sender, EventArgs e)
        {
            // The hourly option is also governed by IsDaysLocked, not by a lock of its own.
            optHourly_schctrl.EnabledChanged -= new System.EventHandler(this.optHourly_schctrl_EnabledChanged);
            if (schLockSettings_Instance.IsDaysLocked)
            {
                optHourly_schctrl.Enabled = false;
            }
            optHourly_schctrl.EnabledChanged += new System.EventHandler(this.optHourly_schctrl_EnabledChanged);        
        }

        private void pnlEmailNotification_EnabledChanged(object sender, EventArgs e)
        {
            pnlEmailNotification.EnabledChanged -= new System.EventHandler(this.pnlEmailNotification_EnabledChanged);
            // When email notification is locked, the whole panel is disabled through
            // ChangeEnableStatus.
            if (schLockSettings_Instance.IsEMailNotificationLocked)
            {                
                ChangeEnableStatus(pnlEmailNotification, false);
                // Visibility follows the panel's resulting Enabled value, so the icon appears only
                // if the panel really ended up disabled.
                pictEmailDis.Visible = (!pnlEmailNotification.Enabled);
            }
            pnlEmailNotification.EnabledChanged += new System.EventHandler(this.pnlEmailNotification_EnabledChanged);
        }

        private void chkdesktop_schctrl_EnabledChanged(object sender, EventArgs e)
        {
            chkdesktop_schctrl.EnabledChanged -= new System.EventHandler(this.chkdesktop_schctrl_EnabledChanged);
            // Desktop notification has its own lock flag; the indicator icon is shown once the
            // checkbox is forced off.
            if (schLockSettings_Instance.IsNotifyMeOnDesktopLocked)
            {
                chkdesktop_schctrl.Enabled = false;
                pictDeskNotiDis.Visible = (!chkdesktop_schctrl.Enabled);
            }
            chkdesktop_schctrl.EnabledChanged += new System.EventHandler(this.chkdesktop_schctrl_EnabledChanged);        
        }

        private void chkMissedBackup_schctrl_EnabledChanged(object sender, EventArgs e)
        {
            chkMissedBackup_schctrl.EnabledChanged -= new System.EventHandler(this.chkMissedBackup_schctrl_EnabledChanged);
            // Missed-backup startup is forced off while its lock is set; this handler shows no
            // indicator icon.
            if (schLockSettings_Instance.IsStartMissedSchBkpLocked)
            {
                chkMissedBackup_schctrl.Enabled = false;
            }
            chkMissedBackup_schctrl.EnabledChanged += new System.EventHandler(this.chkMissedBackup_schctrl_EnabledChanged);        
        }
        #endregion  Events

        #endregion  Scheduler Lock Settings Related Codes        
    }
}
