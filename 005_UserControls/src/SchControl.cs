/*
 * A Windows Forms user control for editing a backup schedule, or a restore schedule when the
 * application id read from resources is "4". The schedule covers start time, daily days, immediate
 * or hourly runs, cutoff time, email and desktop notification and missed-job handling, alongside a
 * list view of scheduled jobs. The constructor builds the controls, reads resource-driven file and
 * path names, wraps the inner list view and attaches handlers that re-disable email controls while
 * they are locked. Edits are detected by comparing current control values, as strings, with a
 * snapshot dictionary; reading bSettingsChanged performs that comparison. SetUserDetails must run
 * before anything needs m_GlobalOp or m_SchPresenter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Scheduler;
using IDComponent.Utility;
using UserControls.Utility;
using static IDComponent.Utility.GlobalType;
using System.Net.Mail;

namespace UserControls
{
    public partial class SchControl : UserControl
    {
        /// <summary>
        /// Delegate type behind the SchUpgradeClick event; its subscribers are kept in
        /// m_VersionUpdate.
        /// </summary>
        public delegate void SchUpgradeAcc();
        /// <summary>
        /// Delegate type behind the ScheduleDataChanged event; its subscribers are kept in
        /// m_SchDataChanged.
        /// </summary>
        public delegate void SchDataChanged();

        #region Statements
        private const int schHeight = 264;
        /// <summary>
        /// Scratch field that holds the most recently looked-up localized string;
        /// ShowBackupsetCmbBox and ChangeScheduleType keep overwriting it, so its value means
        /// something only right after an assignment.
        /// </summary>
        private String strResourceValue = "";
        /// <summary>
        /// This field and the four below start empty and are filled in the constructor from
        /// ResourceDictionary under the keys shown there.
        /// </summary>
        private String IBWINSERVERINI = "";
        private String IBWINIDRIVEINI = "";
        private String ELMERAIDRIVE = "";
        private String IBCOMMON = "";
        private String SCHDATAFILE = "";
        private string BACKUP_LOCATION = "";
        private int m_SelectedIndex = 0;    //For scheduled list
        /// <summary>
        /// PRV_SCH_DATA_FILE is filled from the "PrvSchData" resource; OperationName becomes
        /// "Restore" or "Backup" each time ChangeScheduleType runs.
        /// </summary>
        private string PRV_SCH_DATA_FILE = String.Empty, OperationName;
        /// <summary>
        /// Snapshot of schedule values keyed by "SCHDATE", "SCHEDULEDFORDAY", "CUTOFFTIME" and the
        /// other names handled in IsValueChanged, with check states stored as "1" or "0". A missing
        /// key counts as unchanged, so an empty dictionary reports no changes.
        /// </summary>
        private Dictionary<string, string> BriveDorInitSchData = new Dictionary<string, string>();
        /// <summary>
        /// Static, so one Scheduler is shared by every SchControl instance; each constructor call
        /// replaces it with a new Scheduler("").
        /// </summary>
        private static Scheduler m_objSch = null;
        String SCH_TERM_FILE = "";
        String SCH_RESTORE_TERM_FILE = String.Empty;
        String RESTORE_SET = "Restore ItemSet";
        private Dictionary<String, String> ControlIDMap = null;
        private SchUtil m_SchPresenter = null;
        private int SelListIndex = 0;
        String CurRestoreLocation = string.Empty;
        /// <summary>
        /// The constructor appends "_" plus the stripped profile name, and ShowBackupsetCmbBox
        /// compares combo items against that final value.
        /// </summary>
        String DEFAULT_BKPSET = "Default BackupSet";
        String LOCAL_BKPSET = "LocalBackupSet";
        String MAPPED_BKPSET = "MappedDriveBackupSet_Online_";
        private Scheduledval m_schstruct;
        private List<Scheduledval> m_schlist;
        private bool m_NoUserNameFlag = false;
        private bool m_NoSchFlag = false;
        private bool m_LoadFlag = false;
        private string m_NextSch = "";
        private string m_NxtSchTime = "";
        private bool bNeedUpdate = true;
        private SchGlobalOperation m_GlobalOp = null;
        private string sPrvDtpicVal = "";
        string sBackupnowsetName = string.Empty;
        private bool m_bIsShowMode = false;
        string AppID = string.Empty;
        private SchBackup objWriteSch = null;
        /// <summary>
        /// Initial backup set name built from the stripped current profile name; the
        /// CurrentBackupsetName setter replaces it.
        /// </summary>
        string _currentBkpSet = ("Default Backupset_" + IDComponent.Utility.Util.StripSpecialChars(Util.GetCurrentProfilename()));
        /// <summary>
        /// Backing delegates for the four public events; the event accessors only add to or remove
        /// from these fields.
        /// </summary>
        private SchUpgradeAcc m_VersionUpdate;
        private EventHandler m_ServiceStopped;
        private SchDataChanged m_SchDataChanged;
        private EventHandler<Util.UpdateStatusEventArgs> m_UpdateSaveStatus;
        /// <summary>
        /// Last value computed by the bSettingsChanged getter or assigned through its setter.
        /// </summary>
        private bool bsettingschanged;
        private bool IsDropDown;

        private CheckBox optHourly_schctrl;
        private CheckBox chkMissedBackup_schctrl;
        private CheckBox chkdesktop_schctrl;
        private TextBox txtEmailNotification;
        private CheckBox ChkEmailNotification_schctrl;
        private DateTimePicker DTPCutoffTime;
        private CheckBox chkCutoffTime_schctrl;
        private CheckBox chkImmediate_schctrl;
        private CheckBox ChkBox_Sunday_schctrl;
        private CheckBox ChkBox_Saturday_schctrl;
        private CheckBox ChkBox_Friday_schctrl;
        private CheckBox ChkBox_Thursday_schctrl;
        private CheckBox ChkBox_Wednesday_schctrl;
        private CheckBox ChkBox_Tuesday_schctrl;
        private CheckBox ChkBox_Monday_schctrl;
        private CheckBox chkDaily_schctrl;
        private DateTimePicker DTPicker;
        private IContainer components;
        private Label label11_schctrl;
        public System.Windows.Forms.ListView Sch_list_lv;
        private ContextMenuStrip Menu_ManageSchList;
        private ToolStripMenuItem mnu_Stop;
        private ToolStripMenuItem mnu_Delete;
        private PictureBox pictureBox1_ToHide;
        private PictureBox pictureBox2_ToHide;
        private ComboBox cmbbox_Backupsetname;
        private Label lbl_Backupsetname_schctrl;
        private Label lbl_ManageAllSch_schctrl;
        private ToolStripMenuItem mnu_Refresh;
        private BufferedFlowLayoutPanel pnl_SchOperations_schctrl;
        private Label lbl_SchRefresh_schctrl;
        private Label lbl_SchDelete_schctrl;
        private Label lbl_SchStop_schctrl;
        private RadioButton rbnNotifyFailure_schctrl;
        private RadioButton rbnNotifyAlways_schctrl;
        private PictureBox pictBkpStartTimeHelp;
        private PictureBox pictNotifyOnDeskHelp_schctrl;
        private PictureBox pictCutOffTimeHelp;
        private PictureBox pictSelDayHelp;
        private PictureBox pictDailySchHelp;
        private ToolTip schToolTip;
        private BufferedFlowLayoutPanel panelSch1;
        private BufferedFlowLayoutPanel pnl_BackupsetName;
        private System.Windows.Forms.Panel panel1;
        private BufferedFlowLayoutPanel flowLayoutPanel1;
        public ListViewControl listview_SchControl;
        private CheckBox optMonthly;
        private DateTimePicker DTPMonthly;
        private Label lbl_BkpsetType_schctrl;
        private System.Windows.Forms.Panel panel2;
        private BufferedFlowLayoutPanel flowPnlDays;
        private BufferedFlowLayoutPanel panelSch3_schctrl;
        private BufferedFlowLayoutPanel Panel_DaysCheckBox;
        private BufferedFlowLayoutPanel flowPanelDailySchedule;
        private BufferedFlowLayoutPanel pnlEmailNotification;
        private BufferedFlowLayoutPanel panelSch5_schctrl;
        private BufferedFlowLayoutPanel flowPnlEmailNotification;
        private BufferedFlowLayoutPanel flowLayoutPanel3;
        private BufferedFlowLayoutPanel panelSch6;
        private BufferedFlowLayoutPanel flowLayoutPanel4;
        private BufferedFlowLayoutPanel flowPnlStartMissedBkp;
        private BufferedFlowLayoutPanel flowPnlNotifyMeOnDesktop;
        private BufferedFlowLayoutPanel bufferedFlowLayoutPanel1;
        private CustomButton cstbtnSaveChanges;
        private PictureBox pictJobTimeDis;
        private PictureBox pictSchFreqDis;
        private PictureBox pictCutOffDis;
        private PictureBox pictEmailDis;
        private PictureBox pictDeskNotiDis;
        private PictureBox pictMissedSchDis;
        private PictureBox pictEmailNotifyHelp;
        /// <summary>
        /// The IsDaysLocked and IsEMailNotificationLocked flags read from this object decide
        /// whether the EnabledChanged handlers force a control back to disabled.
        /// </summary>
        private SchLockSettings schLockSettings_Instance = new SchLockSettings();//Hold values to lock without disturbing user saved settings
        private bool isEmailValid = true;        

        #endregion

        #region Events

        /// <summary>
        /// Custom accessors store subscribers in m_VersionUpdate, so raising means invoking that
        /// field, which is null while nobody is subscribed.
        /// </summary>
        public event SchUpgradeAcc SchUpgradeClick
        {
            add { m_VersionUpdate += value; }
            remove { m_VersionUpdate -= value; }
        }

        /// <summary>
        /// Subscribers are kept in m_ServiceStopped.
        /// </summary>
        public event EventHandler HandleServiceStopped
        {
            add { m_ServiceStopped += value; }
            remove { m_ServiceStopped -= value; }
        }

        /// <summary>
        /// Subscribers are kept in m_SchDataChanged.
        /// </summary>
        public event SchDataChanged ScheduleDataChanged
        {
            add { m_SchDataChanged += value; }
            remove { m_SchDataChanged -= value; }
        }

        /// <summary>
        /// Subscribers are kept in m_UpdateSaveStatus and receive Util.UpdateStatusEventArgs.
        /// </summary>
        public event EventHandler<Util.UpdateStatusEventArgs> UpdateSaveStatus
        {
            add { m_UpdateSaveStatus += value; }
            remove { m_UpdateSaveStatus -= value; }
        }

        #endregion

        #region Constructor

        public SchControl()
        {
            strFontName = Util.GetSysFont();
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must follow InitializeComponent, because it reads listview_SchControl, which
            // InitializeComponent creates.
            IntializeListview();
            // These lookups replace the empty defaults of the resource-driven fields; AppID is set
            // here, after IntializeListview has already run.
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");
            this.AppID = ResourceDictionary.Resources.GetResource("Id");
            SCH_TERM_FILE = ResourceDictionary.Resources.GetResource("scheduletermfile");
            SCH_RESTORE_TERM_FILE = ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
            BACKUP_LOCATION = ResourceDictionary.Resources.GetResource("BackupLocation");
            PRV_SCH_DATA_FILE = ResourceDictionary.Resources.GetResource("PrvSchData");

            // Replaces the static Scheduler shared by all instances.
            m_objSch = new Scheduler("");
            m_schstruct = new Scheduledval();
            m_schlist = new List<Scheduledval>();
            m_LoadFlag = true;
            m_LoadFlag = false;
            // Example: with DEFAULT_BKPSET at "Default BackupSet", this yields "Default
            // BackupSet_" followed by StripSpecialChars applied to the current profile name.
            DEFAULT_BKPSET = DEFAULT_BKPSET + "_" + IDComponent.Utility.Util.StripSpecialChars(Util.GetCurrentProfilename());
            sBackupnowsetName = "BackupNowSet_";

            // Keeps the selected row highlighted when the list view loses focus.
            Sch_list_lv.HideSelection = false;            

            // In list view mode, the operations panel and flowLayoutPanel4 are removed from
            // flowLayoutPanel1.
            if (_showlistview == true)
            {
                flowLayoutPanel1.Controls.Remove(panelSch5_schctrl);
                flowLayoutPanel1.Controls.Remove(flowLayoutPanel4);
            }

            ControlIDMap = new Dictionary<string, string>();

            // Every time one of the four email controls changes its Enabled state,
            // SchedulerEmailNotificationEnabledChanged runs and disables it again if email
            // notification is locked.
            ChkEmailNotification_schctrl.EnabledChanged += new EventHandler(SchedulerEmailNotificationEnabledChanged);
            rbnNotifyAlways_schctrl.EnabledChanged += new EventHandler(SchedulerEmailNotificationEnabledChanged);
            rbnNotifyFailure_schctrl.EnabledChanged += new EventHandler(SchedulerEmailNotificationEnabledChanged);
            txtEmailNotification.EnabledChanged += new EventHandler(SchedulerEmailNotificationEnabledChanged);
        }

        /// <summary>
        /// Keeps a day check box disabled while days are locked. Senders that are not CheckBox are
        /// ignored.
        /// </summary>
        private void SchedulerDaysEnabledChanged(object sender, EventArgs args)
        {
            var chkDay = sender as CheckBox;
            if (chkDay != null)
            {
                // Detaching first prevents setting Enabled below from raising this same handler
                // again; it is reattached afterwards either way.
                chkDay.EnabledChanged -= SchedulerDaysEnabledChanged;
                if (schLockSettings_Instance.IsDaysLocked)
                {
                    chkDay.Enabled = false;
                }
                chkDay.EnabledChanged += SchedulerDaysEnabledChanged;
            }            
        }

        /// <summary>
        /// Same lock rule for email notification controls. The sender must be a Control, which
        /// holds for each of the four controls wired in the constructor.
        /// </summary>
        private void SchedulerEmailNotificationEnabledChanged(object sender, EventArgs args)
        {
            var control = sender as Control;
            // Detached while Enabled is changed so the handler does not re-enter itself, then
            // reattached.
            control.EnabledChanged -= SchedulerEmailNotificationEnabledChanged;
            if (schLockSettings_Instance.IsEMailNotificationLocked)
            {
                control.Enabled = false;
            }
            control.EnabledChanged += SchedulerEmailNotificationEnabledChanged;
        }

        #endregion

        #region Scheduler View list

        #region Scheduler View list helper functions

        /// <summary>
        /// Uses the ListView wrapped by listview_SchControl, so Sch_list_lv and m_ListViewControl
        /// are one object. The click and selection handlers are attached to that inner list.
        /// </summary>
        private void IntializeListview()
        {
            Sch_list_lv = this.listview_SchControl.m_ListViewControl;
            this.Sch_list_lv.Click += new System.EventHandler(this.Sch_list_lv_Click);
            this.Sch_list_lv.SelectedIndexChanged += new System.EventHandler(this.Sch_list_lv_SelectedIndexChanged);
            Sch_list_lv.CheckBoxes = false;
            Sch_list_lv.GridLines = true;
            Sch_list_lv.FullRowSelect = true;
            Sch_list_lv.MultiSelect = false;
            // RerenderControl and the width lines below index Columns 0 to 3, so the wrapped list
            // must already have at least four columns here.
            listview_SchControl.VersionColumn = true;
            this.RerenderControl();
            // Widths in pixels for the first three columns; the fourth keeps its own width.
            Sch_list_lv.Columns[0].Width = 60;
            Sch_list_lv.Columns[1].Width = 60;
            Sch_list_lv.Columns[2].Width = 100;
        }

        /// <summary>
        /// Sets the four header texts from localized messages. When called during construction,
        /// AppID is still empty, so the backup-set header is used; a later call uses the real
        /// AppID.
        /// </summary>
        public void RerenderControl()
        {
            Sch_list_lv.Columns[0].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_NEXTTRANSFER");
            Sch_list_lv.Columns[1].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_STATUS");
            Sch_list_lv.Columns[2].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_USRNAME");
            String RS = LocalizationUtility.GetLocalizationString("SCH_COLUMN_HEADER_BKPRESTORESET");
            // AppID "4" labels the fourth column as a backup/restore set; any other id labels it
            // as a backup set.
            if (AppID == "4")
            {
                Sch_list_lv.Columns[3].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_BKPRESTORESET");
            }
            else
            {
                Sch_list_lv.Columns[3].Text = LocalizationUtility.GetLocalizedMessage("SCH_COLUMN_HEADER_BKPSET");
            }
        }
        /// <summary>
        /// The delete label is visible only while a row is selected; any exception here is
        /// swallowed.
        /// </summary>
        private void Sch_list_lv_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // MultiSelect is false, so the count is either 0 or 1.
                if (Sch_list_lv.SelectedItems.Count == 0)
                {
                    lbl_SchDelete_schctrl.Visible = false;
                    return;
                }
                lbl_SchDelete_schctrl.Visible = true;
            }
            catch
            {
            }
        }

        public bool ShowMultiBkpset 
        {
            get;
            set;
        }
        private bool _showlistview = false;

        /// <summary>
        /// Setting true hides pnl_BackupsetName; setting false leaves its visibility as it was.
        /// </summary>
        public bool ShowSchListview
        {
            get
            {
                return _showlistview;
            }
            set
            {
                _showlistview = value;
                if (value == true)
                {
                    pnl_BackupsetName.Visible = false;
                }
            }
        }

        private bool _blockkupdate = false;

        /// <summary>
        /// Plain flag with no side effects on get or set.
        /// </summary>
        public bool BlockUpdateSch
        {
            get
            {
                return _blockkupdate;
            }
            set
            {
                _blockkupdate = value;
            }

        }

        #endregion

        #endregion

        #region Public Properties

        /// <summary>
        /// Passes straight through to DTPicker, so the setter is bound by the picker's MinDate and
        /// MaxDate and throws outside that range.
        /// </summary>
        public DateTime SchDateTime
        {
            get
            {
                return DTPicker.Value;
            }
            set
            {
                DTPicker.Value = value;
            }
        }

        public DateTime CutoffTime
        {
            get
            {
                return DTPCutoffTime.Value;
            }
            set
            {
                DTPCutoffTime.Value = value;
            }
        }

        /// <summary>
        /// The setter only produces Checked or Unchecked, never Indeterminate.
        /// </summary>
        public bool DesktopNotify
        {
            get
            {
                return chkdesktop_schctrl.Checked;
            }
            set
            {
                chkdesktop_schctrl.CheckState = value == true ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        public bool MissedBackup
        {
            get
            {
                return chkMissedBackup_schctrl.Checked;
            }
            set
            {
                chkMissedBackup_schctrl.CheckState = value == true
                                        ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        /// <summary>
        /// Raw text box content, which may be the example placeholder text rather than real
        /// addresses.
        /// </summary>
        public string EmailNotification
        {
            get
            {
                return txtEmailNotification.Text;
            }
            set
            {
                txtEmailNotification.Text = value;
            }
        }

        /// <summary>
        /// The setter stores the name and then calls SetCurrentBkpsetinCmbBox so the combo box
        /// follows it.
        /// </summary>
        public string CurrentBackupsetName
        {

            get
            {
                return _currentBkpSet;
            }

            set
            {
                _currentBkpSet = value;
                SetCurrentBkpsetinCmbBox();
            }
        }

        /// <summary>
        /// The getter returns _restoremode, which only the AppID "4" branch assigns. With AppID
        /// "4", false switches to the restore layout and true to the backup layout plus
        /// WriteMultipleBkpSet(true). Other apps always get the backup layout.
        /// </summary>
        public bool ShowBackupsetCmbBox
        {

            get
            {
                return _restoremode;
            }
            set
            {
                if (AppID == "4")
                {
                    _restoremode = value;
                    pnl_BackupsetName.Visible = value;
                    // The caption template's "{0}" is filled with "backup / restore"; if the
                    // localized string is null or empty, the English template below is used
                    // instead.
                    strResourceValue = LocalizationUtility.GetLocalizationString("LBL_SCH_MISSED_JOB_CAPTION");
                    if (!(string.IsNullOrEmpty(strResourceValue)))
                    {
                        chkMissedBackup_schctrl.Text = Util.GetMsg(strResourceValue, "backup / restore");
                    }
                    else
                    {
                        chkMissedBackup_schctrl.Text = Util.GetMsg("Start the missed scheduled {0} when the computer is turned on", "backup / restore");
                    }
                    if (AppID == "4" && value == false)
                    {
                        this.ChangeScheduleType(true);
                        // Overrides the text ChangeScheduleType just set with the localized
                        // message taken directly, with no English fallback.
                        chkImmediate_schctrl.Text = LocalizationUtility.GetLocalizedMessage("MSG_START_REST_IMDLY");
                    }
                    else
                    {
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_BKP_IMDLY");
                        this.ChangeScheduleType(false);
                        WriteMultipleBkpSet(true);

                    }
                }
                else
                {
                    // Other apps always use the backup layout, and the missed-job caption is
                    // filled with "backup".
                    pnl_BackupsetName.Visible = value;
                    strResourceValue = string.Empty;
                    strResourceValue = LocalizationUtility.GetLocalizationString("LBL_SCH_MISSED_JOB_CAPTION");
                    if (!(string.IsNullOrEmpty(strResourceValue)))
                    {
                        chkMissedBackup_schctrl.Text = Util.GetMsg(strResourceValue, "backup");
                    }
                    else
                    {
                        chkMissedBackup_schctrl.Text = Util.GetMsg("Start the missed scheduled {0} when the computer is turned on", "backup");
                    }
                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_BKP_IMDLY");
                    this.ChangeScheduleType(false);
                    // Seeds the combo with DEFAULT_BKPSET so it never has zero items from here on.
                    if (cmbbox_Backupsetname.Items.Count == 0)
                    {
                        cmbbox_Backupsetname.Items.Add(DEFAULT_BKPSET);
                    }
                    if (value)
                    {
                        // Example: if the only item is DEFAULT_BKPSET, there is nothing to choose
                        // and the panel is hidden; once a second set exists it is shown. When
                        // value is false, the panel stays hidden from the earlier assignment.
                        if (cmbbox_Backupsetname.Items.Count == 1 && cmbbox_Backupsetname.Items[0].ToString() == DEFAULT_BKPSET)
                        {
                            pnl_BackupsetName.Visible = false;
                        }
                        else
                        {
                            pnl_BackupsetName.Visible = true;
                        }
                    }
                }
            }
        }
        private bool _restoremode = false;

        public bool bSettingsChanged
        {
            // Reading this property recomputes the flag by comparing the controls with the
            // snapshot in BriveDorInitSchData. Any value assigned earlier is overwritten on read.
            get
            {
                return bsettingschanged = IsSettingsChanged();
            }
            // Assigning false clears the snapshot, so later reads return false until the snapshot
            // is refilled; assigning true is overwritten by the next read.
            set
            {
                bsettingschanged = value;
                if (bsettingschanged == false)
                {
                    BriveDorInitSchData.Clear();
                }
            }
        }

        #endregion

        #region Utility functions

        /// <summary>
        /// Checks the ten keys in order with short-circuit OR and returns true at the first
        /// difference; keys missing from the snapshot count as unchanged.
        /// </summary>
        private bool IsSettingsChanged()
        {
            try
            {
                if (IsValueChanged("SCHDATE") ||
                    IsValueChanged("SCHEDULEDFORDAY") ||
                    IsValueChanged("CUTOFFTIME") ||
                    IsValueChanged("EMAIL") ||
                    IsValueChanged("EMAILADDRESS") ||
                    IsValueChanged("NOTIFYALWAYS") ||
                    IsValueChanged("NOTIFYFAILURE") ||
                    IsValueChanged("NOTIFYDESKTOP") ||
                    IsValueChanged("MISSEDBACKUP") ||
                    IsValueChanged("CUTOFFTIMEVAL"))
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Compares one snapshot entry with the matching control value as strings. It returns false
        /// when the key is not in the snapshot and for any key it does not handle.
        /// </summary>
        private bool IsValueChanged(string key)
        {
            if (BriveDorInitSchData.ContainsKey(key))
            {
                switch (key)
                {
                    case "SCHDATE":
                        // Compares DateTime.ToString() text, so the result depends on the current
                        // culture's format and ignores differences smaller than a second.
                        if (BriveDorInitSchData["SCHDATE"] != DTPicker.Value.ToString())
                            return true;
                        return false;

                    case "SCHEDULEDFORDAY":
                        // A null snapshot entry counts as unchanged; otherwise the stored string
                        // is compared with the encoding GetSchedule builds from the controls.
                        if (BriveDorInitSchData["SCHEDULEDFORDAY"] != null &&
                            BriveDorInitSchData["SCHEDULEDFORDAY"] != GetSchedule())
                            return true;
                        return false;

                    case "CUTOFFTIMEVAL":
                        if (BriveDorInitSchData["CUTOFFTIMEVAL"] != DTPCutoffTime.Value.ToString())
                            return true;
                        return false;

                    case "CUTOFFTIME":
                        // Check states are compared as "1" or "0". Example: snapshot "1" with the
                        // box now unchecked gives "0", which differs, so the result is true.
                        var CutoffTime = BriveDorInitSchData["CUTOFFTIME"];
                        var chkCutoffTimeChecked = chkCutoffTime_schctrl.Checked ? "1" : "0";
                        if (CutoffTime != chkCutoffTimeChecked)
                            return true;
                        return false;

                    case "EMAIL":
                        var Email = BriveDorInitSchData["EMAIL"];
                        var ChkEmailNotificationChecked = ChkEmailNotification_schctrl.Checked ? "1" : "0";
                        if (Email != ChkEmailNotificationChecked)
                            return true;
                        return false;
                    
                    case "EMAILADDRESS":
                        // While the box shows the literal English example text, the snapshot is
                        // compared with the localized example message instead of the box text. If
                        // the snapshot holds that localized message, nothing counts as changed.
                        if (!String.IsNullOrEmpty(txtEmailNotification.Text) &&
                            txtEmailNotification.Text == "Example: test@myworld.com;test@sample.com")
                        {
                            if (BriveDorInitSchData["EMAILADDRESS"] != LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"))
                                return true;
                            return false;
                        }
                        if (BriveDorInitSchData["EMAILADDRESS"] != txtEmailNotification.Text)
                            return true;
                        return false;

                    case "NOTIFYALWAYS":
                        var NotifyAlways = BriveDorInitSchData["NOTIFYALWAYS"];
                        var rbnNotifyAlwaysChecked = rbnNotifyAlways_schctrl.Checked ? "1" : "0";
                        if (NotifyAlways != rbnNotifyAlwaysChecked)
                            return true;
                        return false;

                    case "NOTIFYFAILURE":
                        var NotifyFailure = BriveDorInitSchData["NOTIFYFAILURE"];
                        var rbnNotifyFailureChecked = rbnNotifyFailure_schctrl.Checked ? "1" : "0";
                        if (NotifyFailure != rbnNotifyFailureChecked)
                            return true;
                        return false;

                    case "NOTIFYDESKTOP":
                        var NotifyDesktop = BriveDorInitSchData["NOTIFYDESKTOP"];
                        var chkDesktop = chkdesktop_schctrl.Checked ? "1" : "0";
                        if (NotifyDesktop != chkDesktop)
                            return true;
                        return false;

                    case "MISSEDBACKUP":
                        var MissedBackup = BriveDorInitSchData["MISSEDBACKUP"];
                        var ChkMissedBackupChecked = chkMissedBackup_schctrl.Checked ? "1" : "0";
                        if (MissedBackup != ChkMissedBackupChecked)
                            return true;
                        return false;

                    default:
                        return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Encodes the schedule frequency as a string. Daily with all days checked gives "1234567";
        /// daily with some days gives their Tag digits in numeric order; otherwise "Immediate" or
        /// "Hourly"; with none of these checked the result is empty. Daily takes precedence over
        /// Immediate, and Immediate over Hourly.
        /// </summary>
        private string GetSchedule()
        {
            String day = String.Empty;
            if (chkDaily_schctrl.Checked && IsAllDaysChecked())
            {
                day = "1234567";
            }
            else if (chkDaily_schctrl.Checked)
            {
                // Keeps only checked CheckBox children of Panel_DaysCheckBox; each of their Tags
                // must be a string parseable as short, or short.Parse throws below.
                var selectedDays = (from chkbox in Panel_DaysCheckBox.Controls.Cast<Control>()
                                    where chkbox is CheckBox && (chkbox as CheckBox).Checked
                                    select chkbox as CheckBox).ToList();
                // Sorting by the parsed Tag makes the result independent of panel order. Example:
                // checked tags "5" then "2" give "25".
                var orderedbox = from chkbox in selectedDays
                                 orderby short.Parse(chkbox.Tag as string) ascending
                                 select chkbox;

                day = string.Join("", (from chkbox in orderedbox select (chkbox.Tag as String)).ToArray());
            }
            else if (chkImmediate_schctrl.Checked)
            {
                day = "Immediate";
            }
            else if (optHourly_schctrl.Checked)
            {
                day = "Hourly";
            }

            return day;
        }


        /// <summary>
        /// Switches the immediate-start caption, the start-time label and the cutoff controls
        /// between restore and backup, and sets OperationName. Each localized string falls back to
        /// English text when null or empty, and restore hides the four cutoff-related controls.
        /// </summary>
        private void ChangeScheduleType(bool IsRestoreSch)
        {
            try
            {
                if (IsRestoreSch)
                {
                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_REST_IMDLY");
                    strResourceValue = !(string.IsNullOrEmpty(strResourceValue)) ? strResourceValue : "Start the restore immediately";
                    chkImmediate_schctrl.Text = strResourceValue;
                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_REST_STARTTIME");
                    strResourceValue = !(string.IsNullOrEmpty(strResourceValue)) ? strResourceValue : "Restore start time:";
                    label11_schctrl.Text = strResourceValue;
                    chkCutoffTime_schctrl.Hide();
                    DTPCutoffTime.Hide();
                    pictureBox2_ToHide.Hide();
                    pictCutOffTimeHelp.Hide();
                    OperationName = "Restore";
                }
                else
                {
                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_START_BKP_IMDLY");
                    strResourceValue = !(string.IsNullOrEmpty(strResourceValue)) ? strResourceValue : "Start the backup immediately";
                    chkImmediate_schctrl.Text = strResourceValue;
                    strResourceValue = LocalizationUtility.GetLocalizationString("LBL_BKP_STARTTIME");
                    strResourceValue = !(string.IsNullOrEmpty(strResourceValue)) ? strResourceValue : "Backup start time:";
                    label11_schctrl.Text = strResourceValue;
                    chkCutoffTime_schctrl.Show();
                    DTPCutoffTime.Show();
                    pictureBox2_ToHide.Show();
                    pictCutOffTimeHelp.Show();
                    OperationName = "Backup";
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion

        /// <summary>
        /// Init User Details.
        /// </summary>
        public void SetUserDetails(String username, String apppath, String exepath)
        {
            // Order matters: SchUtil is built from the SchGlobalOperation's sAppPath, and both
            // stay null until this method runs. LoadPreference and SetDefaults are called only
            // after both objects exist.
            m_GlobalOp = new SchGlobalOperation(apppath, exepath, username);
            m_SchPresenter = new SchUtil(m_GlobalOp.sAppPath);
            LoadPreference();
            SetDefaults();
        }
    }
}
