using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IDComponent.Utility;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace UserControls
{
    /// <summary>Hands a saved schedule record to the host, for the web console.</summary>
    public delegate void SchRemoteManageUpdate(string sch, string xmlOutput, string backupSetName);

    public partial class SchControl
    {
        private string strFontName;

        /// <summary>The host's listener for saved schedule records (the web-console copy).</summary>
        private SchRemoteManageUpdate m_SchRemoteManageUpdate;

        private string SchFolder
        {
            get { return m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\"; }
        }

        /// <summary>
        /// Reads the schedule file into the list. showCurrentSet shows the record of the current
        /// backup set (a first login gets a default one); showList fills the list view, whose
        /// row the host selects once it is shown (DisplayAllSelected).
        /// </summary>
        public void ReadSchData(bool showCurrentSet, bool showList)
        {
            FillSchList(ReadFirstbit(SchFolder + SCHDATAFILE));
            if (showList || _showlistview)
                UpdateSchListView();
            if (!_showlistview && showCurrentSet && !DisplaySelectedItem(m_GlobalOp.sUsername, _currentBkpSet))
            {
                m_schstruct = new Scheduledval { BackupsetName = _currentBkpSet, username = m_GlobalOp.sUsername };
                CreateTempData();
            }
        }

        public bool IsSchForCurrentUser(string userName)
        {
            return m_schlist.Any(schedule => schedule.username == userName);
        }

        /// <summary>Lists the records: all of them in list mode, else those of the current user.</summary>
        private void UpdateSchListView()
        {
            Sch_list_lv.BeginUpdate();
            Sch_list_lv.Items.Clear();
            foreach (Scheduledval schedule in Enumerable.Reverse(m_schlist))
            {
                if (_showlistview || schedule.username == m_GlobalOp.sUsername)
                    AddtoListView(schedule);
            }
            Sch_list_lv.EndUpdate();
        }

        /// <summary>Shows the desktop-notification and missed-backup choices of the profile.</summary>
        private void LoadPreference()
        {
            Util util = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            string missedBackup = string.Empty, desktopNotify = string.Empty;
            util.ReadUserProfile(SchFolder, IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref missedBackup);
            util.ReadUserProfile(SchFolder, IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref desktopNotify);
            MissedBackup = missedBackup == "1";
            DesktopNotify = desktopNotify == "1";
            AddToBriveDorSchInitSettings("MISSEDBACKUP", missedBackup == "1" ? "1" : "0");
            AddToBriveDorSchInitSettings("NOTIFYDESKTOP", desktopNotify == "1" ? "1" : "0");
        }

        /// <summary>Keeps the cutoff, desktop-notification and missed-backup choices in the profile.</summary>
        private void SavePreference()
        {
            if (m_GlobalOp == null)
                return;
            Util util = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            util.WriteUserProfile(SchFolder, IBWINIDRIVEINI, ELMERAIDRIVE, "CUTOFFTIME", chkCutoffTime_schctrl.Checked ? CutoffTime.ToLongTimeString() : "0");
            util.WriteUserProfile(SchFolder, IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", chkMissedBackup_schctrl.Checked ? "1" : "0");
            util.WriteUserProfile(SchFolder, IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", chkdesktop_schctrl.Checked ? "1" : "0");
        }

        /// <summary>
        /// Writes the record into the schedule file (replacing the line of its record number, or
        /// adding one), notes it in the preview file and tells the host.
        /// </summary>
        private void WriteSchData(Scheduledval schedule)
        {
            try
            {
                string record = string.Empty;
                if (string.IsNullOrEmpty(schedule.recordno) || !BuildXMLOutput(schedule, ref record))
                    return;
                Directory.CreateDirectory(SchFolder);
                string file = SchFolder + SCHDATAFILE;
                List<string> lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
                int index = lines.FindIndex(line =>
                {
                    Scheduledval written = new Scheduledval();
                    return Util.LoadSchedulerStructure(line, ref written) && written.recordno == schedule.recordno;
                });
                if (index >= 0)
                    lines[index] = record;
                else
                    lines.Add(record);
                File.WriteAllLines(file, lines, new UTF8Encoding(false));
                WritePrvSchData(schedule);
                if (m_SchDataChanged != null)
                    m_SchDataChanged();
            }
            catch (Exception ex)
            {
                Write_Trace("WriteSchData(Scheduledval)  " + ex.Message);
            }
        }

        /// <summary>Lists the backup sets that have a schedule of this user (the default set always).</summary>
        private void WriteMultipleBkpSet(bool backupSetsOnly)
        {
            List<string> names = new List<string> { DEFAULT_BKPSET };
            if (m_GlobalOp != null)
                names.AddRange(m_schlist.Where(schedule => schedule.username == m_GlobalOp.sUsername &&
                    !(backupSetsOnly && schedule.BackupsetName == RESTORE_SET)).Select(schedule => schedule.BackupsetName));
            IsDropDown = true;
            cmbbox_Backupsetname.Items.Clear();
            foreach (string name in names.Distinct(StringComparer.OrdinalIgnoreCase))
                cmbbox_Backupsetname.Items.Add(name);
            IsDropDown = false;
            SetCurrentBkpsetinCmbBox();
        }

        private void SetCurrentBkpsetinCmbBox()
        {
            int index = cmbbox_Backupsetname.FindStringExact(_currentBkpSet);
            IsDropDown = true;
            cmbbox_Backupsetname.SelectedIndex = index >= 0 ? index : cmbbox_Backupsetname.Items.Add(_currentBkpSet);
            IsDropDown = false;
        }

        private void cmbbox_Backupsetname_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsDropDown || m_GlobalOp == null || cmbbox_Backupsetname.SelectedItem == null)
                return;
            _currentBkpSet = cmbbox_Backupsetname.SelectedItem.ToString();
            if (!DisplaySelectedItem(m_GlobalOp.sUsername, _currentBkpSet))
                m_schstruct = new Scheduledval { BackupsetName = _currentBkpSet, username = m_GlobalOp.sUsername };
            CurrentBackupSetName_Lock = _currentBkpSet;
            UpdateSchedulerLockSettings();
        }

        /// <summary>The list's text for a day code: Daily, Weekdays (Mon - Fri), WeekEnd (Sun &amp; Sat), or the day names.</summary>
        private string weekdayDescrcode(string days)
        {
            string type = LoadScheduledDateParam(days, string.Empty);
            if (type != "0" && type != "Weekly")
                return type;
            if (days.Length == 0 || !days.All(day => day >= '1' && day <= '7'))
                return days;
            string[] names = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
            return string.Join(", ", days.Select(day => names[day - '1']));
        }

        /// <summary>"Hourly", "Monthly", or the tags of the ticked day boxes joined by commas ("2,4,6").</summary>
        private string GetDayChkBoxCaption()
        {
            if (optHourly_schctrl.Checked)
                return "Hourly";
            if (optMonthly.Checked)
                return "Monthly";
            return string.Join(",", Panel_DaysCheckBox.Controls.OfType<CheckBox>().Where(day => day.Checked)
                .OrderBy(day => short.Parse(day.Tag as string)).Select(day => day.Tag as string));
        }

        private Scheduledval? SelectedRecord()
        {
            if (Sch_list_lv.SelectedItems.Count == 0)
                return null;
            ListViewItem row = Sch_list_lv.SelectedItems[0];
            return m_schlist.FirstOrDefault(schedule => schedule.username == row.SubItems[2].Text &&
                string.Equals(schedule.BackupsetName, row.SubItems[3].Text, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Asks the service to stop the running scheduled backup (or restore) through its term file.</summary>
        private void mnu_Stop_Click(object sender, EventArgs e)
        {
            Scheduledval? selected = SelectedRecord();
            string termFile = selected.HasValue && selected.Value.BackupsetName == RESTORE_SET ? SCH_RESTORE_TERM_FILE : SCH_TERM_FILE;
            new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath).WriteintoUTF8file(m_GlobalOp.sAppPath, termFile, "3", true);
            Write_Trace("Stop requested for the scheduled job: " + termFile);
            lbl_SchStop_schctrl.Visible = false;
        }

        /// <summary>Removes the selected schedule from the schedule file and the list.</summary>
        private void mnu_Delete_Click(object sender, EventArgs e)
        {
            Scheduledval? selected = SelectedRecord();
            if (!selected.HasValue || string.IsNullOrEmpty(selected.Value.recordno))
                return;
            string file = SchFolder + SCHDATAFILE;
            if (File.Exists(file))
            {
                File.WriteAllLines(file, File.ReadAllLines(file).Where(line =>
                {
                    Scheduledval written = new Scheduledval();
                    return !(Util.LoadSchedulerStructure(line, ref written) && written.recordno == selected.Value.recordno);
                }), new UTF8Encoding(false));
            }
            if (m_SchDataChanged != null)
                m_SchDataChanged();
            mnu_Refresh_Click(sender, e);
        }

        private void mnu_Refresh_Click(object sender, EventArgs e)
        {
            ReadSchData(false, true);
        }

        // The frequency choices exclude each other: daily (with its days), immediate, hourly and
        // monthly. Only the user's changes count: not a record being shown, nor these handlers' own.
        private bool isSettingFrequency;

        private void chkDaily_schctrl_CheckedChanged(object sender, EventArgs e)
        {
            SelectFrequency(chkDaily_schctrl, () =>
            {
                foreach (CheckBox day in Panel_DaysCheckBox.Controls.OfType<CheckBox>())
                    day.Checked = chkDaily_schctrl.Checked;
            });
        }

        private void ChkBoxDay_CheckedChanged(object sender, EventArgs e)
        {
            SelectFrequency(chkDaily_schctrl, () => chkDaily_schctrl.Checked = Panel_DaysCheckBox.Controls.OfType<CheckBox>().Any(day => day.Checked));
        }

        private void Frequency_CheckedChanged(object sender, EventArgs e)
        {
            SelectFrequency((CheckBox)sender, null);
        }

        private void SelectFrequency(CheckBox chosen, Action change)
        {
            if (m_bIsShowMode || isSettingFrequency)
                return;
            isSettingFrequency = true;
            try
            {
                if (change != null)
                    change();
                if (chosen.Checked)
                {
                    foreach (CheckBox other in new[] { chkDaily_schctrl, chkImmediate_schctrl, optHourly_schctrl, optMonthly })
                        if (other != chosen)
                            other.Checked = false;
                    if (chosen != chkDaily_schctrl)
                        foreach (CheckBox day in Panel_DaysCheckBox.Controls.OfType<CheckBox>())
                            day.Checked = false;
                }
                DTPMonthly.Enabled = optMonthly.Checked;
                if (m_GlobalOp != null)
                    UpdateSchedulerLockSettings();
                if (chkImmediate_schctrl.Checked || optHourly_schctrl.Checked)
                    DTPicker.Enabled = false;
            }
            finally
            {
                isSettingFrequency = false;
            }
            ScheduleEdited(chosen, EventArgs.Empty);
        }

        /// <summary>Takes the user's edit into the shown record, so that saving the list keeps it.</summary>
        private void ScheduleEdited(object sender, EventArgs e)
        {
            if (!m_bIsShowMode && !isSettingFrequency && m_GlobalOp != null)
                Sch_Filldata(ref m_schstruct);
        }

        /// <summary>Ticking e-mail notification offers the two choices, "always" first.</summary>
        private void ChkEmailNotification_schctrl_CheckedChanged(object sender, EventArgs e)
        {
            if (m_bIsShowMode || !ChkEmailNotification_schctrl.Checked)
                return;
            rbnNotifyAlways_schctrl.Enabled = rbnNotifyFailure_schctrl.Enabled = txtEmailNotification.Enabled = true;
            if (!rbnNotifyFailure_schctrl.Checked)
                rbnNotifyAlways_schctrl.Checked = true;
            txtEmailNotification.ForeColor = System.Drawing.Color.Black;
        }
    }
}
