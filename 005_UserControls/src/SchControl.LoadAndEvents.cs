/*
 * Part of the scheduling user control, covering setup, layout, admin lock enforcement and event
 * handling. On Load the control lays out its panels for either list-view mode (a schedule list
 * with header and operations panel) or the single-schedule mode. It then reads the remote lock
 * settings for the current user and backup set and enables or disables each scheduling section.
 * Clicking a list row finds the matching entry in m_schlist, shows it through m_schstruct and
 * re-applies the locks for that row's user and set. Edits to pickers, checkboxes and tabs are
 * written back through SavePreference and Sch_Filldata, and every resize re-runs SchPanelResize so
 * panel widths and lock-icon positions follow the control's size.
 */
namespace UserControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO.Compression;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using System.Diagnostics.Eventing.Reader;
    using System.Windows.Forms;
    using IDComponent;
    using IDComponent.Utility;
    using UserControls.Utility;

    public partial class SchControl : System.Windows.Forms.UserControl
    {

        #region Local variables

        /// <summary>
        /// Switches the options between the no-schedule state and the scheduled state. With NoSch
        /// true it clears the daily, day, immediate, hourly, e-mail and cut-off checkboxes,
        /// disables the notification, missed-backup and start-time controls, and sets the next-run
        /// text to "No Event". With NoSch false it only re-enables controls and leaves check states
        /// as they are.
        /// </summary>
        public void DisplayNoSchData(bool NoSch)
        {
            try
            {
                // Only CheckBox children of Panel_DaysCheckBox are cleared, so labels or other
                // controls in that panel are left alone.
                if (NoSch)
                {
                    chkDaily_schctrl.CheckState = CheckState.Unchecked;
                    foreach (Control c in Panel_DaysCheckBox.Controls)
                    {
                        if (c is System.Windows.Forms.CheckBox)
                        {
                            (c as System.Windows.Forms.CheckBox).CheckState = CheckState.Unchecked;
                        }
                    }
                    ChkEmailNotification_schctrl.CheckState = CheckState.Unchecked;
                    txtEmailNotification.Enabled = false;
                    ChkEmailNotification_schctrl.Enabled = false;
                    chkdesktop_schctrl.Enabled = false;
                    chkMissedBackup_schctrl.Enabled = false;
                    DTPicker.Enabled = false;
                    chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                    optHourly_schctrl.CheckState = CheckState.Unchecked;
                    // Sets the value that is reported as the next scheduled time while no schedule
                    // exists.
                    m_NxtSchTime = "No Event";
                    DTPCutoffTime.Enabled = true;
                    this.pictCutOffDis.Visible = false;
                    this.chkCutoffTime_schctrl.Enabled = false;
                    chkCutoffTime_schctrl.CheckState = CheckState.Unchecked;
                }
                else
                {
                    ChkEmailNotification_schctrl.Enabled = true;
                    chkCutoffTime_schctrl.Enabled = true;
                    // The cut-off picker is enabled only when cut-off is already ticked, so an
                    // unticked cut-off keeps its picker disabled.
                    if (chkCutoffTime_schctrl.Checked)
                    {
                        DTPCutoffTime.Enabled = true;
                        this.pictCutOffDis.Visible = false;
                    }
                    chkdesktop_schctrl.Enabled = true;
                    chkMissedBackup_schctrl.Enabled = true;
                    // The start-time picker is enabled only when neither Immediate nor Hourly is
                    // selected.
                    if (chkImmediate_schctrl.Checked == false && optHourly_schctrl.Checked == false)
                        DTPicker.Enabled = true;
                    chkCutoffTime_schctrl.Enabled = true;
                }
            }
            catch (Exception ee)
            {
                // Any exception is written to the trace and swallowed, so callers are never
                // interrupted by a UI update failure.
                Write_Trace("DisplayNoSchData  " + ee.ToString());
            }
        }
        // This function reads only the first line of schedule file
        private string ReadFirstbit(string path)
        {
            // Reads one line from SCHDATAFILE in the IBCOMMON folder under the application path. A
            // one-character line is returned with CR/LF trimmed, any longer line yields "0", and
            // an empty read stays "". For example, "1" returns "1" and "12" returns "0".
            string outStr = "";
            Util fileUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            try
            {
                fileUtil.Read_File_Line(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref outStr);

                // An empty result skips the length test and is returned unchanged as "".
                if (outStr != "")
                {
                    if (outStr.Length == 1)
                        outStr = outStr.TrimEnd(new Char[] { '\r', '\n' });
                    else
                        return "0";
                }
            }
            catch (Exception ex)
            {
                // On a read error only the message is traced, and whatever outStr holds at that
                // point is returned.
                string strEx = ex.Message;
                Write_Trace("ReadFirstbit(string)  " + strEx);
            }
            return outStr;
        }
        /// <summary>
        /// Resets the monthly date picker to the current date and time.
        /// </summary>
        private void SetDefaults()
        {
            DTPMonthly.Value = DateTime.Now;
        }

        #endregion

        #region Methods

        /// <summary>
        /// User name that UpdateSchedulerLockSettings passes to the remote lock query. It is set on
        /// Load from the global user and on each list-row click from that row.
        /// </summary>
        public string CurrentUserName { get; set; }

        /// <summary>
        /// Backup set name whose type decides whether the remote lock flags apply at all and which
        /// part of the lock string is read.
        /// </summary>
        public string CurrentBackupSetName_Lock { get; set; }

        /// <summary>
        /// Stores preferences and the on-screen schedule into m_schstruct before Application.Exit,
        /// so pending edits are kept on exit.
        /// </summary>
        private void Exit_Click(object sender, System.EventArgs e)
        {
            SavePreference();
            Sch_Filldata(ref m_schstruct);
            Application.Exit();
        }

        private void chkdesktop_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        // Tick to start the missed backup
        private void chkMissedBackup_Click(object sender, System.EventArgs e)
        {
            // Each click on the missed-backup checkbox saves preferences at once.
            SavePreference();
        }
        // Tick for desktop notification
        private void chkdesktop_Click(object sender, System.EventArgs e)
        {
            // Each click on the desktop-notification checkbox saves preferences at once.
            SavePreference();
        }

        // Handler for the Date Time Picker (aka "Cutoff Time"). It is
        // fired whenever a different value is assigned to the picker.
        private void DTPCutoffTime_ValueChanged(object sender, System.EventArgs e)
        {
            // Value changes made while m_bIsShowMode is set are not written into m_schstruct, so
            // filling the picker from a stored record does not feed back into it.
            if(!m_bIsShowMode)
                Sch_Filldata(ref m_schstruct);
        }

        // When the selected tab is changed, make sure that
        // the scheduling for the active tab is saved.
        private void tabControlEx1_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            // Saves preferences, then refreshes m_schstruct from the controls, whenever a
            // different tab is selected.
            SavePreference();
            Sch_Filldata(ref m_schstruct);
        }

        // When a key is pressed in the 'txtEmailNotification' textbox,
        // the text is shown in black.
        private void txtEmailNotification_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Switches the text from the gray placeholder color to normal black as soon as the
            // user types.
            txtEmailNotification.ForeColor = System.Drawing.Color.Black;
        }
        // When the 'txtEmailNotification' object loses the focus, 
        // write the previous example.
        private void txtEmailNotification_Leave(object sender, System.EventArgs e)
        {
            // A blank or whitespace-only address puts the localized example text back in gray and
            // unticks e-mail notification. Unticking raises CheckedChanged only if the box was
            // ticked.
            if (txtEmailNotification.Text.Trim() == "")
            {
                txtEmailNotification.Text = LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL");
                txtEmailNotification.ForeColor = Color.Gray;
                ChkEmailNotification_schctrl.Checked = false;
            }
        }
        // When the 'txtEmailNotification' gets a click the 
        // cursor should bring to the Beginning of EmailID.
        private void txtEmailNotification_Click(object sender, System.EventArgs e)
        {
            // The caret moves to the start only while the placeholder example is shown. A real
            // address keeps the clicked caret position.
            if (txtEmailNotification.Text == LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"))
            {
                txtEmailNotification.SelectionStart = 0;
            }
        }
        private void ChkEmailNotification_CheckedChanged(object sender, System.EventArgs e)
        {
            // Ticking clears the placeholder so an address can be typed. Unticking clears and
            // disables both notify-when radio buttons and writes MAILNOTI=0 into the user's
            // profile file under IBCOMMON\<user>.
            Util Utilobj = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            if (ChkEmailNotification_schctrl.Checked)
            {
                if (txtEmailNotification.Text == LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"))
                {
                    txtEmailNotification.Text = "";
                }
            }
            else
            {
                rbnNotifyAlways_schctrl.Checked = rbnNotifyFailure_schctrl.Checked = false;
                rbnNotifyAlways_schctrl.Enabled = rbnNotifyFailure_schctrl.Enabled = false;
                Utilobj.WriteUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MAILNOTI", "0");
                // Restores the placeholder when the box is now empty. That handler sets Checked to
                // false, which is already false here, so CheckedChanged does not fire again.
                txtEmailNotification_Leave(sender, e);
            }
        }
        /// <summary>
        /// Fetches the remote lock string for CurrentUserName and turns it into six lock flags. It
        /// then enables or disables the time, days, cut-off, e-mail, desktop and missed-backup
        /// controls and shows a lock icon beside each locked section. Called from Load and after
        /// every list-row selection.
        /// </summary>
        public void UpdateSchedulerLockSettings()
        {
            Util objUtility = new Util(Util.GetLocalPath(), Application.StartupPath);
            string results = objUtility.GetRemoteManageLockSettings(CurrentUserName);
            bool setLkStatus = false;
            // Strings that are null, empty or shorter than 22 characters leave the existing lock
            // flags unchanged. The UI below is still updated from them.
            if (!string.IsNullOrEmpty(results) && results.Length >= 22)
            {
                // The six flags occupy consecutive characters starting at index 10. For Archive
                // sets they start at index 16, so indices 16 to 21 are read, and the 22-character
                // minimum covers that last index.
                int indx = 10;

                //to check for existing backupsets
                if (!string.IsNullOrEmpty(this.CurrentBackupSetName_Lock))
                {
                    // The flags apply only to MS SQL and Archive sets. For any other type, or when
                    // no set name is given, setLkStatus stays false and every flag below becomes
                    // false.
                    BackupSetType? type = objUtility.GetBackupsetType(CurrentBackupSetName_Lock, CurrentUserName);
                    if ((type == IDComponent.Utility.BackupSetType.MsSqlBackupSet
                            || type == BackupSetType.Archive)
                            && type.HasValue)
                    {
                        setLkStatus = true;
                    }

                    if (type == BackupSetType.Archive && type.HasValue)
                    {
                        indx = 16;
                    }
                }
                //to set lock status
                this.schLockSettings_Instance.IsTimeLocked = (setLkStatus && results[indx] == '1');
                // Each pre-increment moves to the next character. From a start of 10 the reads are
                // 10, 11, 12, 13, 14 and 15 for time, days, cut-off, e-mail, desktop and missed
                // backup. An Archive string with '1' at index 16 therefore locks the time.
                this.schLockSettings_Instance.IsDaysLocked = (setLkStatus && results[++indx] == '1');
                this.schLockSettings_Instance.IsCutoffTimeLocked = (setLkStatus && results[++indx] == '1');
                this.schLockSettings_Instance.IsEMailNotificationLocked = (setLkStatus && results[++indx] == '1');
                this.schLockSettings_Instance.IsNotifyMeOnDesktopLocked = (setLkStatus && results[++indx] == '1');
                this.schLockSettings_Instance.IsStartMissedSchBkpLocked = (setLkStatus && results[++indx] == '1');

            }

            #region Settings for Day label checkbox controls

            // A days lock disables every day checkbox, including those in nested buffered panels,
            // and also the Immediate and Hourly options.
            ChangeEnableStatus(flowPnlDays, !schLockSettings_Instance.IsDaysLocked);
            this.pictSchFreqDis.Visible = schLockSettings_Instance.IsDaysLocked;
            chkImmediate_schctrl.Enabled = !schLockSettings_Instance.IsDaysLocked;
            optHourly_schctrl.Enabled = !schLockSettings_Instance.IsDaysLocked;

            // Checkbox check for hiding 'PictBox' when the schedule date is not enabled
            bool isAnyDayCheckboxChecked = false;
            // Counts a frequency as chosen when any day checkbox is ticked, or when Hourly or
            // Immediate is selected. Without a chosen frequency the dependent sections below are
            // disabled even when they are not locked.
            foreach (Control c in Panel_DaysCheckBox.Controls)
            {
                if (c is System.Windows.Forms.CheckBox && (c as System.Windows.Forms.CheckBox).CheckState == CheckState.Checked)
                {
                    isAnyDayCheckboxChecked = true;
                    break;
                }
            }

            if (!isAnyDayCheckboxChecked)
            {
                if (optHourly_schctrl.Checked || chkImmediate_schctrl.Checked)
                {
                    isAnyDayCheckboxChecked = true;
                }
            }

            // The start-time picker needs both an unlocked time and a chosen frequency.
            if (!schLockSettings_Instance.IsTimeLocked && isAnyDayCheckboxChecked)
                DTPicker.Enabled = true;
            else
                DTPicker.Enabled = false;

            pictJobTimeDis.Visible = schLockSettings_Instance.IsTimeLocked;

            #endregion Settings for Day label checkbox controls

            #region Cut Off Time Settings 

            // The lock icon follows only the cut-off lock flag. The enabled state also depends on
            // whether a frequency is chosen.
            if (!schLockSettings_Instance.IsCutoffTimeLocked && isAnyDayCheckboxChecked)
            {
                chkCutoffTime_schctrl.Enabled = true;
                DTPCutoffTime.Enabled = true;
                pictCutOffDis.Visible = schLockSettings_Instance.IsCutoffTimeLocked;
            }
            else
            {
                chkCutoffTime_schctrl.Enabled = false;
                DTPCutoffTime.Enabled = false;
                pictCutOffDis.Visible = schLockSettings_Instance.IsCutoffTimeLocked;
            }
            #endregion

            #region E-mail notification settings

            // Enables or disables every control in the e-mail panel except picture boxes, so the
            // panel's lock icon keeps its state.
            if (!this.schLockSettings_Instance.IsEMailNotificationLocked && isAnyDayCheckboxChecked)
            {
                ChangeEnableStatus(pnlEmailNotification, true);
            }
            else
            {
                ChangeEnableStatus(pnlEmailNotification, false);
            }
            this.pictEmailDis.Visible = this.schLockSettings_Instance.IsEMailNotificationLocked;

            #endregion E-mail notification settings

            #region Desktop Notification Settings

            if (!this.schLockSettings_Instance.IsNotifyMeOnDesktopLocked && isAnyDayCheckboxChecked)
            {
                this.chkdesktop_schctrl.Enabled = true;
            }
            else
            {
                this.chkdesktop_schctrl.Enabled = false;
            }
            this.pictDeskNotiDis.Visible = this.schLockSettings_Instance.IsNotifyMeOnDesktopLocked;
            #endregion Desktop Notification Settings

            #region Missed backup settings

            // Missed-backup start follows the same rule as the other sections: unlocked and a
            // frequency chosen.
            if (!this.schLockSettings_Instance.IsStartMissedSchBkpLocked && isAnyDayCheckboxChecked)
            {
                this.chkMissedBackup_schctrl.Enabled = true;
            }
            else
            {
                this.chkMissedBackup_schctrl.Enabled = false;
            }
            this.pictMissedSchDis.Visible = this.schLockSettings_Instance.IsStartMissedSchBkpLocked;
            #endregion
        }

        /// <summary>
        /// Function to change the enabled status of all the controls present inside the panel
        /// </summary>
        /// <param name="panel">Group box, flow layout panel etc whose inner controls to be modified</param>
        /// <param name="isEnable">True or false</param>
        private void ChangeEnableStatus(Control panel, bool isEnable)
        {
            try
            {
                // Walks the panel's direct children. Nested BufferedFlowLayoutPanel children are
                // handled recursively and PictureBox children are skipped, so the lock icons keep
                // their own state.
                for (int i = 0; i < panel.Controls.Count; i++)
                {
                    Control cntrl = panel.Controls[i];
                    if (cntrl is BufferedFlowLayoutPanel)
                    {
                        ChangeEnableStatus(cntrl, isEnable);
                    }
                    else if (!(cntrl is PictureBox))
                    {
                        // Detaches SchedulerEmailNotificationEnabledChanged while Enabled is
                        // changed so that handler does not run for this change. Removing before
                        // adding also leaves exactly one subscription afterwards.
                        cntrl.EnabledChanged -= new EventHandler(SchedulerEmailNotificationEnabledChanged);
                        cntrl.Enabled = isEnable;
                        cntrl.EnabledChanged += new EventHandler(SchedulerEmailNotificationEnabledChanged);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway through the loop leaves the remaining controls unchanged and
                // is only traced.
                Util objUtility = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                objUtility.Write_Trace(string.Format("Exception in ChangeEnableStatus() : {0}", ex.Message));
            }
        }


        private void SchControl_Load(object sender, System.EventArgs e)
        {
            // When the disabled e-mail box still shows the English word "Example", that word is
            // replaced with the localized text.
            if (txtEmailNotification.Text.Contains("Example") && !txtEmailNotification.Enabled)
            {
                txtEmailNotification.Text = txtEmailNotification.Text.Replace("Example", LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE"));
            }
            // The backup set name panel is shown only when both multi-set and combo-box display
            // are switched on.
            if (this.ShowMultiBkpset && this.ShowBackupsetCmbBox)
            {
                this.pnl_BackupsetName.Show();
            }
            if (_showlistview)
            {
                // In list-view mode the scheduling area is sized to the whole control with height
                // schHeight. The single-schedule footer panels are taken out of the flow so they
                // take no space.
                flowLayoutPanel1.Size = this.Size;
                flowLayoutPanel1.Height = schHeight;
                flowLayoutPanel1.Width -= 2;
                this.panelSch6.Show();
                if (this.flowLayoutPanel1.Controls.Contains(this.panelSch5_schctrl)) this.flowLayoutPanel1.Controls.Remove(this.panelSch5_schctrl);
                if (this.flowLayoutPanel1.Controls.Contains(this.flowLayoutPanel4)) this.flowLayoutPanel1.Controls.Remove(this.flowLayoutPanel4);
                this.pnl_SchOperations_schctrl.Show();
                this.ArrangeComponents();
                this.DrawPanelBorder();
                // The manage, stop and delete links are hidden until a list row is selected.
                // Sch_list_lv_Click shows delete again.
                this.lbl_ManageAllSch_schctrl.Visible = this.lbl_SchStop_schctrl.Visible = this.lbl_SchDelete_schctrl.Visible = false;
                int headerhr = 3;
                int top = 0;
                int bottom = 0;
                int right = 0;
                // Padding takes left, top, right, bottom. With these zero values each section gets
                // only a top margin: 1 for the first panel and 3 for the others.
                this.panelSch1.Margin = new Padding(bottom, 1, right, top);
                this.flowPnlDays.Margin = new Padding(bottom, headerhr, right, top);
                this.panelSch3_schctrl.Margin = new Padding(bottom, headerhr, right, top);
                this.pnlEmailNotification.Margin = new Padding(bottom, headerhr, right, top);

                int schWidth = 0;
                int xloc = this.panelSch1.Left;

                // Width available to each section after the first panel's left offset on both
                // sides. For example, a client width of 600 with Left of 1 gives 598.
                schWidth = flowLayoutPanel1
                    .ClientSize.Width - (xloc * 2);

                this.panelSch1.MinimumSize = new System.Drawing.Size(schWidth, this.panelSch1.Height);
                this.panelSch1.Width = schWidth;

                this.flowPnlDays.MinimumSize = new System.Drawing.Size(schWidth, this.flowPnlDays.Height);
                this.flowPnlDays.Width = schWidth;

                this.panelSch3_schctrl.MinimumSize = new System.Drawing.Size(schWidth, this.panelSch3_schctrl.Height);
                this.panelSch3_schctrl.Width = schWidth;

                this.pnlEmailNotification.MinimumSize = new System.Drawing.Size(schWidth, this.pnlEmailNotification.Height);
                this.pnlEmailNotification.Width = schWidth;
            }
            else
            {
                // Single-schedule mode hides the list operations panel and shows the manage-all
                // link instead.
                this.pnl_SchOperations_schctrl.Hide();
                this.lbl_ManageAllSch_schctrl.Visible = true;
                this.ArrangeComponents();
            }

            #region Load the settings from admin settings

            // Must be assigned before UpdateSchedulerLockSettings, which reads both properties to
            // query and interpret the lock settings.
            this.CurrentUserName = m_GlobalOp.sUsername;
            this.CurrentBackupSetName_Lock = this._currentBkpSet;
            UpdateSchedulerLockSettings();
            #endregion
        }

        // This method arranges the UI components of the panels present for scheduling.
        private void ArrangeComponents()
        {
            // List-view mode stacks the sections 3 pixels apart below the header panel, with 20
            // pixels above the first section. The operations panel is aligned to the header's
            // right edge.
            if (_showlistview)
            {
                flowLayoutPanel1.Margin = new Padding(0, 0, 0, 0);
                this.flowLayoutPanel1.Location = new Point(1, this.panelSch6.Bottom + 1);
                this.panelSch6.BackColor = System.Drawing.Color.FromArgb(234, 241, 247);
                this.panelSch6.Width = flowLayoutPanel1.Width;
                this.pnl_SchOperations_schctrl.Location = new Point(panelSch6.Right - pnl_SchOperations_schctrl.Width + 5, panelSch6.Bottom);
                this.panelSch1.Location = new System.Drawing.Point(1, this.panelSch6.Bottom + 20);
                this.flowPnlDays.Location = new System.Drawing.Point(1, this.panelSch1.Bottom + 3);
                this.panelSch3_schctrl.Location = new System.Drawing.Point(1, this.flowPnlDays.Bottom + 3);
                this.pnlEmailNotification.Location = new System.Drawing.Point(1, this.panelSch3_schctrl.Bottom + 3);
                this.SchPanelResize();
            }
            else
            {
                // Single-schedule mode stacks the sections 30 pixels apart, right-aligns the
                // manage-all link 10 pixels under the last panel and sets the control height to
                // end 10 pixels below that link.
                this.flowLayoutPanel1.Location = new Point(3, 3);
                this.panelSch1.Location = new System.Drawing.Point(0, 0);
                this.flowPnlDays.Location = new System.Drawing.Point(1, this.panelSch1.Bottom + 30);
                this.panelSch3_schctrl.Location = new System.Drawing.Point(1, this.flowPnlDays.Bottom + 30);
                this.pnlEmailNotification.Location = new System.Drawing.Point(1, this.panelSch3_schctrl.Bottom + 30);
                this.panelSch5_schctrl.Location = new System.Drawing.Point(1, this.pnlEmailNotification.Bottom + 30);
                this.lbl_ManageAllSch_schctrl.Location = new Point(panelSch5_schctrl.Right - this.lbl_ManageAllSch_schctrl.Width, panelSch5_schctrl.Bottom + 10);
                this.Height = this.lbl_ManageAllSch_schctrl.Bottom + 10;
                this.SchPanelResize();
            }
        }
        private void DrawPanelBorder()
        {
        }

        /// <summary>
        /// Returns the control's own list instance, not a copy, so changes made by the caller
        /// affect the schedules shown here.
        /// </summary>
        public List<IDComponent.Utility.GlobalType.Scheduledval> GetSchList()
        {
            return m_schlist;
        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// Tracing is skipped while m_GlobalOp is null, because the trace writer needs its
        /// application and executable paths.
        /// </summary>
        private void Write_Trace(string str)
        {
            if (m_GlobalOp != null)
            {
                Util Utilobj = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                Utilobj.Write_Trace(str);
            }
        }

        /// <summary>
        /// Shows ticked week checkboxes in bold and unticked ones in regular type, both at 12
        /// pixels in strFontName. Each change creates a new Font.
        /// </summary>
        private void ChkBoxWeeks_CheckedChanged(object sender, System.EventArgs e)
        {
            if ((sender as CheckBox).Checked)
            {
                (sender as CheckBox).Font = new Font(strFontName, 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            }
            else
            {
                (sender as CheckBox).Font = new Font(strFontName, 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            }
        }

        // Resizes the scheduling panels to fit the width of the control
        // and positions the lock indicator pictures.
        private void SchPanelResize()
        {
            // Layout is suspended so the many size and margin changes below are laid out once, at
            // ResumeLayout.
            this.flowLayoutPanel1.SuspendLayout();
            {
                // The scheduling area takes the control's height less the bottom button panel and
                // 10 pixels. The button panel sits 9 pixels below the area and spans the control's
                // width.
                flowLayoutPanel1.Size = new Size(this.Size.Width, this.Size.Height - bufferedFlowLayoutPanel1.Height - 10);
                this.bufferedFlowLayoutPanel1.BackColor = System.Drawing.Color.White;
                this.bufferedFlowLayoutPanel1.Top = this.flowLayoutPanel1.Height + 9;
                this.bufferedFlowLayoutPanel1.Size = new System.Drawing.Size(this.Width, bufferedFlowLayoutPanel1.Size.Height);

                if (_showlistview)
                {
                    // In list-view mode the area height is fixed at schHeight instead, and the
                    // control height is recomputed from it so the button panel fits underneath.
                    this.flowLayoutPanel1.Height = schHeight;
                    this.Height = this.flowLayoutPanel1.Bottom + bufferedFlowLayoutPanel1.Height + 5;
                    this.bufferedFlowLayoutPanel1.Width = this.flowLayoutPanel1.Width - 2;
                    this.bufferedFlowLayoutPanel1.BackColor = this.flowPnlDays.BackColor;
                    this.cstbtnSaveChanges.Height = 28;
                }

                // Size is reassigned at the top of each call, so this 2-pixel narrowing does not
                // build up over repeated resizes.
                this.flowLayoutPanel1.Width -= 2;
                int schWidth = 0;
                int xloc = 0;
                xloc = this.panelSch1.Left;
                {
                    schWidth = this.flowLayoutPanel1
                        .ClientSize.Width - (xloc * 2);

                    // Setting both minimum and maximum width to schWidth pins each section to that
                    // width inside the flow layout, while each keeps its existing height limits.
                    this.panelSch1.MinimumSize = new System.Drawing.Size(schWidth, this.panelSch1.MinimumSize.Height);
                    this.panelSch1.MaximumSize = new System.Drawing.Size(schWidth, this.panelSch1.MaximumSize.Height);
                    this.panelSch1.Width = schWidth;

                    this.flowPnlDays.MinimumSize = new System.Drawing.Size(schWidth, this.flowPnlDays.MinimumSize.Height);
                    this.flowPnlDays.MaximumSize = new System.Drawing.Size(schWidth, this.flowPnlDays.MaximumSize.Height);
                    this.flowPnlDays.Width = schWidth;

                    this.panelSch3_schctrl.MinimumSize = new System.Drawing.Size(schWidth, this.panelSch3_schctrl.MinimumSize.Height);
                    this.panelSch3_schctrl.MaximumSize = new System.Drawing.Size(schWidth, this.panelSch3_schctrl.MaximumSize.Height);
                    this.panelSch3_schctrl.Width = schWidth;

                    this.pnlEmailNotification.MinimumSize = new System.Drawing.Size(schWidth, this.pnlEmailNotification.MinimumSize.Height);
                    this.pnlEmailNotification.MaximumSize = new System.Drawing.Size(schWidth, this.pnlEmailNotification.MaximumSize.Height);
                    this.pnlEmailNotification.Width = schWidth;

                    this.panelSch5_schctrl.MinimumSize = new System.Drawing.Size(schWidth, this.panelSch5_schctrl.MinimumSize.Height);
                    this.panelSch5_schctrl.MaximumSize = new System.Drawing.Size(schWidth, this.panelSch5_schctrl.MaximumSize.Height);
                    this.panelSch5_schctrl.Width = schWidth;

                    this.flowLayoutPanel4.MinimumSize = new System.Drawing.Size(schWidth, this.flowLayoutPanel4.MinimumSize.Height);
                    this.flowLayoutPanel4.MaximumSize = new System.Drawing.Size(schWidth, this.flowLayoutPanel4.MaximumSize.Height);
                    this.flowLayoutPanel4.Width = schWidth;

                    if (this._showlistview)
                    {
                        this.panelSch6.Width = this.flowLayoutPanel1.Width + 10;
                        this.panelSch6.Height = 120;
                        Sch_list_lv.Columns[0].Width = 160;
                    }
                    else
                    {
                        this.lbl_ManageAllSch_schctrl.Location = new Point(panelSch5_schctrl.Right - this.lbl_ManageAllSch_schctrl.Width, panelSch5_schctrl.Bottom + 10);
                    }

                    if (this.pnl_BackupsetName.Visible)
                    {
                        // Places each lock icon by giving it a left margin of its section's width
                        // less a fixed offset, which pushes it toward the right edge. For example,
                        // a days panel 598 pixels wide gives the frequency icon a margin of 573.
                        this.pictJobTimeDis.Margin = new Padding((panelSch1.Width) - 710, pictJobTimeDis.Margin.Top, pictJobTimeDis.Margin.Right, pictJobTimeDis.Margin.Bottom);
                    }
                    else
                    {
                        this.pictJobTimeDis.Margin = new Padding((panelSch1.Width) - 285, pictJobTimeDis.Margin.Top, pictJobTimeDis.Margin.Right, pictJobTimeDis.Margin.Bottom);
                    }
                    this.pictSchFreqDis.Margin = new Padding((flowPnlDays.Width) - 25, pictSchFreqDis.Margin.Top, pictSchFreqDis.Margin.Right, pictSchFreqDis.Margin.Bottom);
                    this.pictCutOffDis.Margin = new Padding((panelSch3_schctrl.Width) - 595, pictCutOffDis.Margin.Top, pictCutOffDis.Margin.Right, pictCutOffDis.Margin.Bottom);
                    this.pictEmailDis.Margin = new Padding((pnlEmailNotification.Width) - 25, pictEmailDis.Margin.Top, pictEmailDis.Margin.Right, pictEmailDis.Margin.Bottom);

                }
                this.flowLayoutPanel1.ResumeLayout();
            }
        }
        #endregion
        #region Event Handlers

        // Trigger the schedule panel resize event
        private void SchControl_Resize(object sender, System.EventArgs e)
        {
            // Every resize of the control re-runs the whole panel layout.
            SchPanelResize();
        }

        // Event handler for the item selection within the list view
        private void Sch_list_lv_Click(object sender, System.EventArgs e)
        {
            String username = "";
            // This local shadows the Sch_list_lv field with the list that raised the event. Column
            // 2 holds the user name, column 3 the backup set name and column 1 the status.
            var Sch_list_lv = sender as System.Windows.Forms.ListView;
            try
            {
                if (Sch_list_lv.SelectedItems.Count > 0)
                {
                    lbl_SchDelete_schctrl.Visible = true;

                    m_SelectedIndex = SelListIndex = Sch_list_lv.SelectedItems[0].Index;

                    username = Sch_list_lv.SelectedItems[0].SubItems[2].Text;

                    // For application ID "1", a row whose Tag contains the backup-now set name,
                    // compared case-insensitively, has its time, cut-off, e-mail and day controls
                    // disabled.
                    if ((AppID == "1") && (Sch_list_lv.SelectedItems[0].Tag != null) && (Sch_list_lv.SelectedItems[0].Tag.ToString().ToLowerInvariant().Contains(sBackupnowsetName.ToLowerInvariant())))
                    {
                        this.panelSch1.Enabled = this.panelSch3_schctrl.Enabled = false;
                        ChangeEnableStatus(pnlEmailNotification, false);
                        ChangeEnableStatus(flowPnlDays, false);
                        lbl_SchStop_schctrl.Visible = false;
                    }
                    else
                    {
                        this.panelSch1.Enabled = this.panelSch3_schctrl.Enabled = true;
                        ChangeEnableStatus(pnlEmailNotification, true);
                        ChangeEnableStatus(flowPnlDays, true);
                        lbl_SchStop_schctrl.Visible = false;
                    }
                    // Rows whose set name equals RESTORE_SET switch the panels to the restore
                    // schedule type.
                    if (Sch_list_lv.SelectedItems[0].SubItems[3].Text == RESTORE_SET)
                    {
                        ChangeScheduleType(true);
                    }
                    else
                    {
                        ChangeScheduleType(false);
                    }

                    // Loads the matching record into the panels. DisplaySelectedItem repeats the
                    // backup-now check, this time on the set name instead of the Tag.
                    DisplaySelectedItem(username, Sch_list_lv.SelectedItems[0].SubItems[3].Text);

                    CurrentUserName = username;
                    CurrentBackupSetName_Lock = Sch_list_lv.SelectedItems[0].SubItems[3].Text;
                    // Runs last, so for the controls it touches its lock-based enable states
                    // replace the ones set above.
                    UpdateSchedulerLockSettings();
                }
                else
                {
                    lbl_SchStop_schctrl.Visible = false;
                    lbl_SchDelete_schctrl.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // Missing subitems or a non-ListView sender throw here and are only traced.
                Write_Trace("Sch_list_lv_Click: " + ex.Message);
            }
        }

        // This method does the following three things
        // (a) picks the schedule for a given username and backupset name     
        // (b) makes the schedule panels enabled / disabled depending upon
        // whether the schedules are being viewed for the "Backup now" job
        // (c) updates the selected schedule
        public bool DisplaySelectedItem(string sUsername, string backupsetname)
        {
            try
            {
                bool status = false;
                // Picks the first entry whose user name matches exactly and whose set name matches
                // case-insensitively; for example, "Docs" matches "docs". With no match,
                // m_schstruct keeps its previous record and the method returns false, but the
                // enable states and _blockkupdate below are still recomputed.
                for (int i = 0; i < m_schlist.Count; i++)
                {
                    if ((m_schlist[i].username == sUsername) && (m_schlist[i].BackupsetName.ToLowerInvariant() == backupsetname.ToLowerInvariant()))
                    {
                        m_schstruct = m_schlist[i];
                        Sch_ShowSelectedRecord(m_schstruct);
                        status = true;
                        break;
                    }
                }

                // Same backup-now rule as the list click, but tested on the set name argument.
                if ((AppID == "1") && (backupsetname.ToLowerInvariant().Contains(sBackupnowsetName.ToLowerInvariant())))
                {
                    this.panelSch1.Enabled = this.panelSch3_schctrl.Enabled = false;
                    ChangeEnableStatus(pnlEmailNotification, false);
                    ChangeEnableStatus(flowPnlDays, false);
                }
                else
                {
                    this.panelSch1.Enabled = this.panelSch3_schctrl.Enabled = true;
                    ChangeEnableStatus(pnlEmailNotification, true);
                    ChangeEnableStatus(flowPnlDays, true);
                }
                /* Here, check whether the scheduling is updated for the current record in the ini file if not disable the events. */
                Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                // Reads the cur_rec tag from the schedule data file. _blockkupdate is set only
                // when its trimmed value equals the shown record's number, and it is cleared when
                // the tag is empty or different.
                string currSchRecord = objUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");
                if (!string.IsNullOrEmpty(currSchRecord))
                { if (m_schstruct.recordno == currSchRecord.Trim()) _blockkupdate = true; else _blockkupdate = false; }
                else _blockkupdate = false;

                return status;
            }
            catch (Exception ex)
            {
                Write_Trace("DisplaySelectedItem: " + ex.Message);
                // Any exception is traced and reported as false, the same as a record not being
                // found.
                return false;
            }
        }
        public bool AddBackupsetToSchCmbbox(string bkpsetname)
        {
            try
            {
                // Treats every combo item as a string. An item of another type throws and makes
                // the method return false.
                var list = (from string s in cmbbox_Backupsetname.Items select s).ToList();
                // Duplicates are tested after trimming and ignoring case, so " Docs " finds
                // "docs". A new name is added exactly as given and selected through the index that
                // Add returns.
                if (list.Any(s => s.ToLowerInvariant() == bkpsetname.Trim().ToLowerInvariant()))
                {
                    cmbbox_Backupsetname.Text = bkpsetname;
                }
                else
                {
                    cmbbox_Backupsetname.SelectedIndex = cmbbox_Backupsetname.Items.Add(bkpsetname);
                }
                // The set name panel is made visible whether the name was found or added.
                pnl_BackupsetName.Visible = true;
                return true;

            }
            catch (Exception ex)
            {
                Write_Trace("AddBackupsetToSchCmbbox: " + ex.Message);
                return false;
            }

        }

        #endregion

        // Draw the border around the schedule panels
        private void SchControl_Paint(object sender, PaintEventArgs e)
        {
            // A border is drawn only in list-view mode. It runs from the header's bottom around
            // the scheduling area and button panel. Drawing errors are ignored.
            if (this._showlistview)
            {
                try
                {
                    Graphics g = e.Graphics;
                    Pen p = new Pen(System.Drawing.Color.FromArgb(171, 180, 197));
                    g.DrawRectangle(p, 0, this.panelSch6.Bottom, this.flowLayoutPanel1.Width + 3, this.flowLayoutPanel1.Height + this.bufferedFlowLayoutPanel1.Height + 5);
                }
                catch { }
            }
        }

        #region CutOff Time DateTimePicker.Update Events

        private void DTPicker_KeyPress(object sender, KeyPressEventArgs e)
        {
            return;
        }

        // Updates the schedule after the DTPicker value has changed
        private void DTPicker_Update(object sender)
        {
            try
            {
                // Changes are applied only after loading has finished and only from an enabled
                // picker. The list view is refreshed first, then the record is refilled and the
                // pending-update flag is cleared.
                if (m_LoadFlag == false && (sender as DateTimePicker).Enabled == true)
                {
                    UpdateSchListView();
                    Sch_Filldata(ref m_schstruct);
                    bNeedUpdate = false;
                }
            }
            catch { }
        }
        // When MouseUp handler for the DTPicker
        private void DTPicker_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                // An empty sPrvDtpicVal means there is no baseline yet, so the first mouse-up only
                // records the value. Later mouse-ups apply an update only when the value's text
                // differs, for example 10:00 then 10:30.
                if (sPrvDtpicVal == "")
                {
                    sPrvDtpicVal = this.DTPicker.Value.ToString();
                }
                else
                {
                    if (sPrvDtpicVal != this.DTPicker.Value.ToString())
                    {
                        sPrvDtpicVal = this.DTPicker.Value.ToString();
                        this.DTPicker_Update(sender);
                    }
                }
            }
            catch { }
        }
        // When ValueChanged handler for the DTPicker
        private void DTPicker_ValueChanged(object sender, EventArgs e)
        {
        }
        // When KeyUp handler for the DTPicker
        private void DTPicker_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Same baseline-and-compare logic as mouse-up, and the two handlers share
                // sPrvDtpicVal. A change already applied by one handler is not applied again by
                // the other.
                if (sPrvDtpicVal == "")
                {
                    sPrvDtpicVal = this.DTPicker.Value.ToString();
                }
                else
                {
                    if (sPrvDtpicVal != this.DTPicker.Value.ToString())
                    {
                        sPrvDtpicVal = this.DTPicker.Value.ToString();
                        this.DTPicker_Update(sender);
                    }
                }
            }
            catch { }
        }

        #endregion

        #region Cut Off Context Menu Event Handlers

        /// <summary>
        /// With a row selected, a status of "In Progress..." allows Stop and blocks Delete, and any
        /// other status does the opposite. With no row selected both items keep their previous
        /// state.
        /// </summary>
        private void Menu_ManageSchList_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (Sch_list_lv.SelectedItems.Count > 0)
                {
                    if (Sch_list_lv.SelectedItems[0].SubItems[1].Text == "In Progress...")
                    {
                        mnu_Stop.Enabled = true;
                        mnu_Delete.Enabled = false;
                    }
                    else
                    {
                        mnu_Stop.Enabled = false;
                        mnu_Delete.Enabled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Public entry point that runs the Stop menu handler with null sender and arguments. Any
        /// error is traced rather than thrown.
        /// </summary>
        public void StopSchBackup()
        {
            try
            {
                Util Utilobj = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
                mnu_Stop_Click(null, null);
            }
            catch (Exception e)
            {
                Write_Trace("StopSchBackup: " + e.Message);
            }
        }


        #endregion
    }
}
