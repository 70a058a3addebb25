using System.Drawing;
using System.Windows.Forms;

namespace UserControls
{
    public partial class SchControl
    {
        /// <summary>
        /// Lays out the schedule editor: start time and backup set, frequency (daily with the
        /// seven day boxes tagged "1" Sunday to "7" Saturday, immediate, hourly, monthly), cutoff
        /// time, e-mail notification, desktop notification and missed backups, each row with its
        /// help and lock icons; the schedule list and its operations above for list mode; the
        /// save button below.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Font font = new Font(strFontName, 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            Color back = Color.FromArgb(245, 248, 251);

            schToolTip = new ToolTip(components);
            Menu_ManageSchList = new ContextMenuStrip(components);
            mnu_Stop = new ToolStripMenuItem { Name = "mnu_Stop", Text = "Stop" };
            mnu_Delete = new ToolStripMenuItem { Name = "mnu_Delete", Text = "Delete" };
            mnu_Refresh = new ToolStripMenuItem { Name = "mnu_Refresh", Text = "Refresh" };
            Menu_ManageSchList.Name = "Menu_ManageSchList";
            Menu_ManageSchList.Items.AddRange(new ToolStripItem[] { mnu_Stop, mnu_Delete, mnu_Refresh });
            Menu_ManageSchList.Opening += Menu_ManageSchList_Opening;
            mnu_Stop.Click += mnu_Stop_Click;
            mnu_Delete.Click += mnu_Delete_Click;
            mnu_Refresh.Click += mnu_Refresh_Click;

            SuspendLayout();

            // List mode: the schedule list and its operations.
            panelSch6 = Flow("panelSch6", FlowDirection.TopDown, new Size(600, 120));
            panelSch6.Visible = false;
            listview_SchControl = new ListViewControl { Name = "listview_SchControl", Size = new Size(596, 114), Font = font };
            listview_SchControl.m_ListViewControl.ContextMenuStrip = Menu_ManageSchList;
            panelSch6.Controls.Add(listview_SchControl);
            pnl_SchOperations_schctrl = Flow("pnl_SchOperations_schctrl", FlowDirection.LeftToRight, new Size(210, 20));
            pnl_SchOperations_schctrl.Visible = false;
            lbl_SchRefresh_schctrl = LinkText("lbl_SchRefresh_schctrl", "Refresh", font);
            lbl_SchStop_schctrl = LinkText("lbl_SchStop_schctrl", "Stop", font);
            lbl_SchDelete_schctrl = LinkText("lbl_SchDelete_schctrl", "Delete", font);
            lbl_SchRefresh_schctrl.Click += mnu_Refresh_Click;
            lbl_SchStop_schctrl.Click += mnu_Stop_Click;
            lbl_SchDelete_schctrl.Click += mnu_Delete_Click;
            pnl_SchOperations_schctrl.Controls.AddRange(new Control[] { lbl_SchRefresh_schctrl, lbl_SchStop_schctrl, lbl_SchDelete_schctrl });

            flowLayoutPanel1 = Flow("flowLayoutPanel1", FlowDirection.TopDown, new Size(600, 380));
            flowLayoutPanel1.WrapContents = false;
            flowLayoutPanel1.BackColor = Color.White;

            // Start time and backup set.
            panelSch1 = Row("panelSch1", FlowDirection.LeftToRight, 34, back);
            label11_schctrl = new Label { Name = "label11_schctrl", Text = "Backup start time:", AutoSize = true, Font = font, Margin = new Padding(3, 8, 3, 0) };
            DTPicker = Picker("DTPicker", "hh:mm tt", true, font);
            DTPicker.KeyUp += DTPicker_KeyUp;
            DTPicker.MouseUp += DTPicker_MouseUp;
            DTPicker.KeyPress += DTPicker_KeyPress;
            DTPicker.ValueChanged += DTPicker_ValueChanged;
            pictBkpStartTimeHelp = HelpIcon("pictBkpStartTimeHelp");
            pnl_BackupsetName = Flow("pnl_BackupsetName", FlowDirection.LeftToRight, new Size(330, 28));
            lbl_Backupsetname_schctrl = new Label { Name = "lbl_Backupsetname_schctrl", Text = "Backup set:", AutoSize = true, Font = font, Margin = new Padding(3, 8, 3, 0) };
            cmbbox_Backupsetname = new ComboBox { Name = "cmbbox_Backupsetname", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, Font = font };
            cmbbox_Backupsetname.SelectedIndexChanged += cmbbox_Backupsetname_SelectedIndexChanged;
            lbl_BkpsetType_schctrl = new Label { Name = "lbl_BkpsetType_schctrl", AutoSize = true, Font = font, Margin = new Padding(3, 8, 3, 0) };
            pnl_BackupsetName.Controls.AddRange(new Control[] { lbl_Backupsetname_schctrl, cmbbox_Backupsetname, lbl_BkpsetType_schctrl });
            pictJobTimeDis = LockIcon("pictJobTimeDis");
            panelSch1.Controls.AddRange(new Control[] { label11_schctrl, DTPicker, pictBkpStartTimeHelp, pnl_BackupsetName, pictJobTimeDis });

            // Frequency.
            flowPnlDays = Row("flowPnlDays", FlowDirection.TopDown, 112, back);
            flowPnlDays.EnabledChanged += flowPnlDays_EnabledChanged;
            flowPanelDailySchedule = Flow("flowPanelDailySchedule", FlowDirection.LeftToRight, new Size(560, 26));
            chkDaily_schctrl = Check("chkDaily_schctrl", "Daily Schedule", font);
            chkDaily_schctrl.CheckedChanged += chkDaily_schctrl_CheckedChanged;
            pictDailySchHelp = HelpIcon("pictDailySchHelp");
            pictSelDayHelp = HelpIcon("pictSelDayHelp");
            pictSchFreqDis = LockIcon("pictSchFreqDis");
            flowPanelDailySchedule.Controls.AddRange(new Control[] { chkDaily_schctrl, pictDailySchHelp, pictSelDayHelp, pictSchFreqDis });
            Panel_DaysCheckBox = Flow("Panel_DaysCheckBox", FlowDirection.LeftToRight, new Size(560, 26));
            Panel_DaysCheckBox.Margin = new Padding(20, 0, 0, 0);
            ChkBox_Sunday_schctrl = Day("ChkBox_Sunday_schctrl", "Sun", "1", font);
            ChkBox_Monday_schctrl = Day("ChkBox_Monday_schctrl", "Mon", "2", font);
            ChkBox_Tuesday_schctrl = Day("ChkBox_Tuesday_schctrl", "Tue", "3", font);
            ChkBox_Wednesday_schctrl = Day("ChkBox_Wednesday_schctrl", "Wed", "4", font);
            ChkBox_Thursday_schctrl = Day("ChkBox_Thursday_schctrl", "Thu", "5", font);
            ChkBox_Friday_schctrl = Day("ChkBox_Friday_schctrl", "Fri", "6", font);
            ChkBox_Saturday_schctrl = Day("ChkBox_Saturday_schctrl", "Sat", "7", font);
            chkImmediate_schctrl = Check("chkImmediate_schctrl", "Start the backup immediately", font);
            chkImmediate_schctrl.CheckedChanged += Frequency_CheckedChanged;
            chkImmediate_schctrl.EnabledChanged += chkImmediate_schctrl_EnabledChanged;
            flowLayoutPanel3 = Flow("flowLayoutPanel3", FlowDirection.LeftToRight, new Size(560, 28));
            optHourly_schctrl = Check("optHourly_schctrl", "Hourly", font);
            optHourly_schctrl.CheckedChanged += Frequency_CheckedChanged;
            optHourly_schctrl.EnabledChanged += optHourly_schctrl_EnabledChanged;
            optMonthly = Check("optMonthly", "Monthly on", font);
            optMonthly.Margin = new Padding(150, 5, 3, 0);
            optMonthly.CheckedChanged += Frequency_CheckedChanged;
            DTPMonthly = Picker("DTPMonthly", "MM-dd-yyyy", false, font);
            DTPMonthly.Enabled = false;
            flowLayoutPanel3.Controls.AddRange(new Control[] { optHourly_schctrl, optMonthly, DTPMonthly });
            flowPnlDays.Controls.AddRange(new Control[] { flowPanelDailySchedule, Panel_DaysCheckBox, chkImmediate_schctrl, flowLayoutPanel3 });

            // Cutoff time.
            panelSch3_schctrl = Row("panelSch3_schctrl", FlowDirection.LeftToRight, 34, back);
            chkCutoffTime_schctrl = Check("chkCutoffTime_schctrl", "Stop the backup if it runs past", font);
            DTPCutoffTime = Picker("DTPCutoffTime", "hh:mm tt", true, font);
            chkCutoffTime_schctrl.CheckedChanged += ScheduleEdited;
            DTPCutoffTime.ValueChanged += DTPCutoffTime_ValueChanged;
            pictureBox2_ToHide = new PictureBox { Name = "pictureBox2_ToHide", Size = new Size(4, 20) };
            pictCutOffTimeHelp = HelpIcon("pictCutOffTimeHelp");
            pictCutOffDis = LockIcon("pictCutOffDis");
            panelSch3_schctrl.Controls.AddRange(new Control[] { chkCutoffTime_schctrl, DTPCutoffTime, pictureBox2_ToHide, pictCutOffTimeHelp, pictCutOffDis });

            // E-mail notification.
            pnlEmailNotification = Row("pnlEmailNotification", FlowDirection.TopDown, 62, back);
            pnlEmailNotification.EnabledChanged += pnlEmailNotification_EnabledChanged;
            flowPnlEmailNotification = Flow("flowPnlEmailNotification", FlowDirection.LeftToRight, new Size(560, 26));
            ChkEmailNotification_schctrl = Check("ChkEmailNotification_schctrl", "E-mail notification", font);
            ChkEmailNotification_schctrl.CheckedChanged += ChkEmailNotification_CheckedChanged;
            ChkEmailNotification_schctrl.CheckedChanged += ChkEmailNotification_schctrl_CheckedChanged;
            ChkEmailNotification_schctrl.CheckedChanged += ScheduleEdited;
            pictEmailNotifyHelp = HelpIcon("pictEmailNotifyHelp");
            rbnNotifyAlways_schctrl = new RadioButton { Name = "rbnNotifyAlways_schctrl", Text = "Always", AutoSize = true, Font = font, Enabled = false };
            rbnNotifyFailure_schctrl = new RadioButton { Name = "rbnNotifyFailure_schctrl", Text = "On failure", AutoSize = true, Font = font, Enabled = false };
            rbnNotifyAlways_schctrl.CheckedChanged += ScheduleEdited;
            rbnNotifyFailure_schctrl.CheckedChanged += ScheduleEdited;
            pictEmailDis = LockIcon("pictEmailDis");
            flowPnlEmailNotification.Controls.AddRange(new Control[] { ChkEmailNotification_schctrl, pictEmailNotifyHelp, rbnNotifyAlways_schctrl, rbnNotifyFailure_schctrl, pictEmailDis });
            txtEmailNotification = new TextBox { Name = "txtEmailNotification", Width = 520, Font = font, ForeColor = Color.Gray, Enabled = false, Margin = new Padding(20, 3, 3, 3) };
            txtEmailNotification.Text = "Example: test@myworld.com;test@sample.com";
            txtEmailNotification.Click += txtEmailNotification_Click;
            txtEmailNotification.KeyDown += txtEmailNotification_KeyDown;
            txtEmailNotification.Leave += txtEmailNotification_Leave;
            txtEmailNotification.TextChanged += ScheduleEdited;
            pnlEmailNotification.Controls.AddRange(new Control[] { flowPnlEmailNotification, txtEmailNotification });

            // Missed backups and desktop notification (single mode only).
            panelSch5_schctrl = Row("panelSch5_schctrl", FlowDirection.TopDown, 46, back);
            flowPnlNotifyMeOnDesktop = Flow("flowPnlNotifyMeOnDesktop", FlowDirection.LeftToRight, new Size(560, 26));
            chkdesktop_schctrl = Check("chkdesktop_schctrl", "Notify me on the desktop", font);
            chkdesktop_schctrl.Click += chkdesktop_Click;
            chkdesktop_schctrl.CheckedChanged += chkdesktop_CheckedChanged;
            chkdesktop_schctrl.EnabledChanged += chkdesktop_schctrl_EnabledChanged;
            pictNotifyOnDeskHelp_schctrl = HelpIcon("pictNotifyOnDeskHelp_schctrl");
            pictDeskNotiDis = LockIcon("pictDeskNotiDis");
            flowPnlNotifyMeOnDesktop.Controls.AddRange(new Control[] { chkdesktop_schctrl, pictNotifyOnDeskHelp_schctrl, pictDeskNotiDis });
            panelSch5_schctrl.Controls.Add(flowPnlNotifyMeOnDesktop);
            flowLayoutPanel4 = Row("flowLayoutPanel4", FlowDirection.TopDown, 30, back);
            flowPnlStartMissedBkp = Flow("flowPnlStartMissedBkp", FlowDirection.LeftToRight, new Size(560, 26));
            chkMissedBackup_schctrl = Check("chkMissedBackup_schctrl", "Start the missed scheduled backup when the computer is turned on", font);
            chkMissedBackup_schctrl.Click += chkMissedBackup_Click;
            chkMissedBackup_schctrl.EnabledChanged += chkMissedBackup_schctrl_EnabledChanged;
            pictMissedSchDis = LockIcon("pictMissedSchDis");
            flowPnlStartMissedBkp.Controls.AddRange(new Control[] { chkMissedBackup_schctrl, pictMissedSchDis });
            flowLayoutPanel4.Controls.Add(flowPnlStartMissedBkp);

            flowLayoutPanel1.Controls.AddRange(new Control[] { panelSch1, flowPnlDays, panelSch3_schctrl, pnlEmailNotification, flowLayoutPanel4, panelSch5_schctrl });

            lbl_ManageAllSch_schctrl = LinkText("lbl_ManageAllSch_schctrl", "Manage all schedules", font);
            pictureBox1_ToHide = new PictureBox { Name = "pictureBox1_ToHide", Size = new Size(4, 4), Visible = false };
            panel1 = new Panel { Name = "panel1", Size = new Size(4, 4), Visible = false };
            panel2 = new Panel { Name = "panel2", Size = new Size(4, 4), Visible = false };

            // Save.
            bufferedFlowLayoutPanel1 = Flow("bufferedFlowLayoutPanel1", FlowDirection.LeftToRight, new Size(600, 40));
            cstbtnSaveChanges = new CustomButton { Name = "cstbtnSaveChanges", Text = "Save Changes", Size = new Size(120, 30), Font = font };
            cstbtnSaveChanges.CornerRadius.All = 4;
            cstbtnSaveChanges.CustomStyle.NormalColor = Color.FromArgb(22, 144, 196);
            cstbtnSaveChanges.CustomStyle.SelectionColor = Color.FromArgb(15, 119, 177);
            cstbtnSaveChanges.CustomStyle.ClickColor = Color.FromArgb(9, 114, 159);
            cstbtnSaveChanges.Click += cstbtnSaveChanges_Click;
            bufferedFlowLayoutPanel1.Controls.Add(cstbtnSaveChanges);

            foreach (CheckBox day in new[] { ChkBox_Sunday_schctrl, ChkBox_Monday_schctrl, ChkBox_Tuesday_schctrl, ChkBox_Wednesday_schctrl,
                ChkBox_Thursday_schctrl, ChkBox_Friday_schctrl, ChkBox_Saturday_schctrl })
                Panel_DaysCheckBox.Controls.Add(day);

            Name = "SchControl";
            BackColor = Color.White;
            Font = font;
            Size = new Size(606, 480);
            Controls.AddRange(new Control[] { panelSch6, lbl_ManageAllSch_schctrl, flowLayoutPanel1, bufferedFlowLayoutPanel1, pictureBox1_ToHide, panel1, panel2 });
            pnl_SchOperations_schctrl.Location = new Point(390, 0);
            Controls.Add(pnl_SchOperations_schctrl);
            pnl_SchOperations_schctrl.BringToFront();
            Load += SchControl_Load;
            Paint += SchControl_Paint;
            Resize += SchControl_Resize;
            ResumeLayout(false);
        }

        private static BufferedFlowLayoutPanel Flow(string name, FlowDirection direction, Size size)
        {
            return new BufferedFlowLayoutPanel { Name = name, FlowDirection = direction, Size = size, Margin = new Padding(0) };
        }

        private static BufferedFlowLayoutPanel Row(string name, FlowDirection direction, int height, Color back)
        {
            BufferedFlowLayoutPanel row = Flow(name, direction, new Size(590, height));
            row.WrapContents = false;
            row.BackColor = back;
            row.Margin = new Padding(3, 3, 3, 3);
            return row;
        }

        private static CheckBox Check(string name, string text, Font font)
        {
            return new CheckBox { Name = name, Text = text, AutoSize = true, Font = font, Margin = new Padding(3, 5, 3, 0) };
        }

        private CheckBox Day(string name, string text, string tag, Font font)
        {
            CheckBox day = Check(name, text, font);
            day.Tag = tag;
            day.CheckedChanged += ChkBoxWeeks_CheckedChanged;
            day.CheckedChanged += ChkBoxDay_CheckedChanged;
            day.EnabledChanged += SchedulerDaysEnabledChanged;
            return day;
        }

        private static DateTimePicker Picker(string name, string format, bool upDown, Font font)
        {
            return new DateTimePicker { Name = name, Format = DateTimePickerFormat.Custom, CustomFormat = format, ShowUpDown = upDown, Width = 110, Font = font };
        }

        private static Label LinkText(string name, string text, Font font)
        {
            return new Label { Name = name, Text = text, AutoSize = true, Font = new Font(font, FontStyle.Underline), ForeColor = Color.FromArgb(22, 144, 196), Cursor = Cursors.Hand };
        }

        private PictureBox HelpIcon(string name)
        {
            PictureBox icon = new PictureBox { Name = name, Size = new Size(16, 16), Image = Properties.Resources.ide_ico_help, Margin = new Padding(3, 6, 3, 0), Cursor = Cursors.Hand };
            icon.Click += SchHelpIcons_Click;
            icon.MouseHover += SchHelpIcons_Click;
            icon.MouseLeave += SchHelpIcons_MouseLeave;
            return icon;
        }

        private PictureBox LockIcon(string name)
        {
            PictureBox icon = new PictureBox { Name = name, Size = new Size(16, 16), Image = Properties.Resources.ide_ico_lock, Margin = new Padding(3, 6, 3, 0), Visible = false };
            icon.Click += LockIconsClickOrHover;
            icon.MouseHover += LockIconsClickOrHover;
            return icon;
        }
    }
}
