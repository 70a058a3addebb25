/*
 * Provides a Windows Forms control with two overlapping panels: one for choosing Office 365
 * mailboxes to back up, and one for restoring a backed-up mailbox folder. Launch must run first,
 * after ApplicationDetails is set and the control has a parent. It creates the shared Util object,
 * shows the login dialog, keeps the returned username and password, and then fills either the
 * backup list or the restore list. On the backup side, SaveBackupSet validates the user's choices
 * and writes the backup-set XML plus a text file of settings and mailboxes; Schedule Now saves
 * first and then raises LaunchSchedulerScreen. On the restore side, btnRestore_Click validates the
 * input and packs a three-item list for a BackgroundWorker. DoWork either sends each OFL file back
 * to the mailbox or unzips it to a local folder, and the completion handler re-enables the
 * controls and reports the result.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Linq;
using System.ComponentModel;

using IDComponent.Utility;
using UserControls.Utility;
using UserControls;

namespace AdvanceBackup.Office365
{
    /// <summary>
    /// Hosts the backup and restore panels in one control. Launch decides which panel is visible.
    /// The events declared here let the host stop service polling, open the scheduler or refresh
    /// it.
    /// </summary>
    public class Office365Control : UserControl
    {
        /// <summary>
        /// Runs the restore off the UI thread. DoWork receives the List&lt;string&gt; built by
        /// btnRestore_Click, and RunWorkerCompleted re-enables the restore controls.
        /// </summary>
        private BackgroundWorker bgWorkerRestore;
        /// <summary>
        /// Created in Launch from the ApplicationDetails paths and used by nearly every handler for
        /// tracing and profile access. It stays null until Launch runs, so Launch must come before
        /// any of those handlers.
        /// </summary>
        private IDComponent.Utility.Util objUtil;
        private LocalFolderBrowseDialog folderBrowserDialog1;
        /// <summary>
        /// Relayed from the login dialog by office365Login_StopServicePolling, with this control as
        /// the sender.
        /// </summary>
        public event EventHandler<IDComponent.Utility.Util.StatusEventArgs> StopServicePolling;
        /// <summary>
        /// Set in Launch. It is true when ACCTYPE is IBWIN or DATACENTER is privatecloud; in that
        /// case the backup options panel is hidden.
        /// </summary>
        private bool bIsRSyncUser = false;

        enum BackupType
        {
            OnlineBackup = 0,
            LocalBackup = 1,
            Both = 2
        }
        BackupType BackupTypeValue = BackupType.OnlineBackup;

        private string m_strServerName;
        /// <summary>
        /// Taken from the login dialog when it closes with OK. SaveBackupSet writes the username to
        /// the settings file, and the restore worker passes both values to every Dorestore call.
        /// </summary>
        private string m_strUserName;
        private string m_strPassword;

        /// <summary>
        /// The six resource strings below are loaded in the constructor. If a lookup throws, the
        /// empty catch leaves that string and every later one as string.Empty. IBCOMMON and
        /// IBIDOFFICE365RESTORE become path segments. IBWINIDRIVEINI or IBWINSERVERINI, together
        /// with ELMERAIDRIVE, are passed to ReadUserProfile as its second and third arguments.
        /// IBIDOFFICE365BACKUP appears only in user-facing text.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBCOMMON = string.Empty;
        private string IBIDOFFICE365BACKUP = string.Empty;
        private string IBIDOFFICE365RESTORE = string.Empty;

        /// <summary>
        /// Container that owns toolTip1; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnOffice365Backup;
        private UserControls.CustomButton btnBrowsePath;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.ComboBox cmbLocalEncrypt;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.CustomButton btnOffice365BkpSchNow;
        private UserControls.ListViewControl lvwBkpDatabases;
        public System.Windows.Forms.TextBox txtBackupDest;
        private System.Windows.Forms.Label lblOffice365LocalBkpPath;
        private System.Windows.Forms.Panel pnlOffice365Restore;
        private System.Windows.Forms.Label lblRestoreProgress;
        private UserControls.CustomButton btnRestore;
        private UserControls.ListViewControl lvwRstDatabases;
        private System.Windows.Forms.Label lblRestoreInfo;
        private UserControls.CustomButton BTNVIEWERRORLOG;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblInfoOffice365;
        private UserControls.CustomButton btnBrowseOflFile;
        private System.Windows.Forms.TextBox txtOflFilePath;
        private System.Windows.Forms.Label lblOflFilePath;
        private System.Windows.Forms.RadioButton rbRestoreLocal;
        private System.Windows.Forms.RadioButton rbRestoreOffice365;
        private System.Windows.Forms.Label lblLocalRestorePath;
        private UserControls.CustomButton btnRstBrowseLocalPath;
        private System.Windows.Forms.TextBox txtRestoreLocalPath;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictRestoreLocal;
        private System.Windows.Forms.PictureBox pictRestoreOffice365;

        /// <summary>
        /// Must be set before Launch. It supplies AppDataPath, ExePath and UserName for every
        /// profile path, backup-set call and Util instance.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }
        /// <summary>
        /// True from the moment a restore starts until RunWorkerCompleted runs, so the host can
        /// tell that a restore is busy.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }
        /// <summary>
        /// Builds the child controls first, then wires the worker and loads the resource strings.
        /// The empty catch means a failed resource lookup never stops construction.
        /// </summary>
        public Office365Control()
        {
            InitializeComponent();
            try
            {
                this.bgWorkerRestore = new BackgroundWorker();
                this.bgWorkerRestore.DoWork += new DoWorkEventHandler(bgWorkerRestore_DoWork);
                this.bgWorkerRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerRestore_RunWorkerCompleted);
                IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
                IBIDOFFICE365BACKUP = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDOFFICE365BACKUP");
                IBIDOFFICE365RESTORE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDOFFICE365RESTORE");
            }            
            catch
            {
            }
        }

        /// <summary>
        /// Shows the login dialog and prepares one panel. It returns false if the dialog is not
        /// closed with OK or if any step throws, and true once the panel is shown. isBackup selects
        /// the backup panel; IsFromLocalBackup preselects local backup on the portable drive. The
        /// finally block touches this.Parent, so the control must already be parented.
        /// </summary>
        public bool Launch(bool isBackup, bool IsFromLocalBackup)
        {
            // A fresh Util is created on every Launch, so a later Launch replaces the instance
            // that all handlers share.
            objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath,ApplicationDetails.ExePath);
            try
            {
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;
                Office365Login objOffice365Login = null;
                List<string> Office365MailBoxes = new List<string>();
                IsRestoreInProgress = false; 

                // The relay handler is attached only for the dialog's lifetime. Removing it later
                // with a new delegate works because delegates compare equal when their target and
                // method match.
                objOffice365Login = new Office365Login();
                objOffice365Login.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(office365Login_StopServicePolling);
                objOffice365Login.ApplicationDetails = ApplicationDetails;

                // Cancelling the modal login returns false at once; the finally block still resets
                // the cursor.
                if (objOffice365Login.ShowDialog() == DialogResult.OK)
                {
                    Office365MailBoxes = objOffice365Login.Office365MailBoxes;
                    try
                    {
                        // Sorting is skipped for zero or one entries. A null list makes Count
                        // throw inside this try; that is traced, and the later null checks skip
                        // filling the lists.
                        if (Office365MailBoxes.Count > 1)
                            Office365MailBoxes.Sort();
                    }
                    catch (Exception ex)
                    {
                        objUtil.Write_Trace("Error in Office365Control sorting." + ex.ToString());
                    }
                    m_strUserName = objOffice365Login.UserName;
                    m_strPassword = objOffice365Login.Password;
                }
                else
                {
                    return false;
                }
                // Keeps the selected restore mailbox highlighted after the list loses focus, for
                // example while a browse dialog is open.
                lvwRstDatabases.m_ListViewControl.HideSelection = false;
                objOffice365Login.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(office365Login_StopServicePolling);
                // The backup list gets checkboxes and a select-all box. Its columns are one
                // 550-pixel mailbox column plus a 1-pixel blank column, which matches the single
                // empty subitem added to every row.
                lvwBkpDatabases.chk_Selectall.Visible = true;
                lvwBkpDatabases.m_ListViewControl.CheckBoxes = true;

                lvwBkpDatabases.m_ListViewControl.Columns.Clear();
                lvwBkpDatabases.m_ListViewControl.Columns.Add("Office 365 Mailboxes", 550, HorizontalAlignment.Left);
                lvwBkpDatabases.m_ListViewControl.Columns.Add("", 1, HorizontalAlignment.Left);

                // The restore list is single-select without checkboxes, because btnRestore_Click
                // reads only SelectedItems[0].
                lvwRstDatabases.m_ListViewControl.Columns.Clear();
                lvwRstDatabases.m_ListViewControl.Items.Clear();
                lvwRstDatabases.m_ListViewControl.CheckBoxes = false;
                lvwRstDatabases.m_ListViewControl.MultiSelect = false;

                lvwRstDatabases.m_ListViewControl.Columns.Add("Office 365 Mailboxes", 550, HorizontalAlignment.Left);
                lvwRstDatabases.m_ListViewControl.Columns.Add("", 1, HorizontalAlignment.Left);                

                if (isBackup)
                {
                    string sAcctype = string.Empty, sDataCenter = string.Empty;
                    // Both values come from the per-user profile folder, AppDataPath + IBCOMMON +
                    // "\" + the trimmed user name + "\". ACCTYPE is compared case-sensitively,
                    // while DATACENTER is lower-cased first.
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath+IBCOMMON+"\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sAcctype);
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref sDataCenter);

                    if (sAcctype == "IBWIN" || sDataCenter.ToLowerInvariant() == "privatecloud")
                    {
                        bIsRSyncUser = true;
                        pnlBackupOptions.Hide();
                        this.btnOffice365BkpSchNow.Top = this.pnlBackupOptions.Top + 15;
                    }
                    else
                    {
                        bIsRSyncUser = false;
                        pnlBackupOptions.Show();
                        this.btnOffice365BkpSchNow.Top = this.pnlBackupOptions.Bottom + 25;
                    }

                    // The wait cursor is put back to the default in the finally block on every
                    // exit path.
                    this.Parent.Cursor = Cursors.WaitCursor;
                    pnOffice365Backup.BringToFront();
                    pnOffice365Backup.Visible = true;
                    pnlOffice365Restore.Visible = false;

                    // Lays out the options row left to right: help icon 4 px after the online
                    // radio, local radio 120 px after the icon, then the combo and its help icon 4
                    // px apart. For example, if rbOnlineBackup.Right is 116, the icon's Left is
                    // 120, its Right is 133 (13 px wide) and the local radio starts at 253.
                    this.pictOnlineBkpHelp.Left = this.rbOnlineBackup.Right + 4;
                    this.rbLocalBackup.Left = this.pictOnlineBkpHelp.Right + 120;
                    this.cmbLocalEncrypt.Left = rbLocalBackup.Right + 4;
                    this.pictLocalBkpHelp.Left = this.cmbLocalEncrypt.Right + 4;
                    // Index 1 is "Encrypt local backup data", the second item in the combo.
                    // Changing the index from -1 raises cmbLocalEncrypt_SelectedIndexChanged,
                    // which clears txtBackupDest and enables the browse button.
                    this.cmbLocalEncrypt.SelectedIndex = 1;

                    // The text box fills the space between the label and a browse button
                    // right-aligned to the list. Example: label Right 196 gives Left 201; list
                    // Right 690 and button width 32 give the button Left 658; the width is then
                    // 658 - 201 - 5 = 452.
                    this.txtBackupDest.Left = this.lblOffice365LocalBkpPath.Right + 5;
                    this.btnBrowsePath.Top = this.txtBackupDest.Top - 1;
                    this.btnBrowsePath.Left = this.lvwBkpDatabases.Right - this.btnBrowsePath.Width;
                    this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;
                    this.btnSaveBkpset.Top = this.btnDeleteBkpset.Top = this.btnOffice365BkpSchNow.Top;

                    // Checking rbLocalBackup raises rbLocalBackup_CheckedChanged at once, if it
                    // was not already checked.
                    if (IsFromLocalBackup)
                    {
                        this.rbLocalBackup.Checked = true;
                        string sDriveLetter = string.Empty;
                        // Only the first character of PortableDrive is kept. A value starting with
                        // "E" becomes "E:\", and browsing is disabled so the path stays on that
                        // drive. An empty value leaves the text box as it was.
                        objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sDriveLetter);
                        
                        if (sDriveLetter.Length > 0)
                        {
                            sDriveLetter = sDriveLetter[0].ToString() ;
                            this.txtBackupDest.Text = sDriveLetter + ":\\";
                            this.btnBrowsePath.Enabled = false;
                        }
                    }
                    else
                    {
                        this.rbOnlineBackup.Checked = true;
                    }

                    // Rebuilds the backup rows from the mailbox list. Saved selections are
                    // restored only when at least one mailbox exists.
                    lvwBkpDatabases.m_ListViewControl.Items.Clear();
                    if (Office365MailBoxes != null && Office365MailBoxes.Count > 0)
                    {
                        ListViewItem lstrBkpDB = new ListViewItem();
                        foreach (string strDbName in Office365MailBoxes)
                        {
                            lstrBkpDB = new ListViewItem();
                            lstrBkpDB.Text = strDbName;
                            lstrBkpDB.SubItems.Add(string.Empty);
                            lvwBkpDatabases.m_ListViewControl.Items.Add(lstrBkpDB);
                        }
                        LoadOffice365BkpSetContent(Constants.OFFICE365_BKPSET);
                    }

                    // Called directly with null arguments because CheckedChanged fires only on a
                    // change, and the default radio state set at design time may not change here.
                    // Each handler acts only when its own radio is checked, so just one of the two
                    // does any work.
                    rbOnlineBackup_CheckedChanged(null, null);
                    rbLocalBackup_CheckedChanged(null, null);
                }
                else
                {
                    // Restore path: the mailboxes go into lvwRstDatabases, which was already
                    // cleared above. Only the backup list is cleared here.
                    lvwBkpDatabases.m_ListViewControl.Items.Clear();
                    if (Office365MailBoxes != null && Office365MailBoxes.Count > 0)
                    {
                        ListViewItem lstrBkpDB = new ListViewItem();
                        foreach (string strDbName in Office365MailBoxes)
                        {
                            lstrBkpDB = new ListViewItem();
                            lstrBkpDB.Text = strDbName;
                            lstrBkpDB.SubItems.Add(string.Empty);
                            lvwRstDatabases.m_ListViewControl.Items.Add(lstrBkpDB);
                        }
                    }
                    pnlOffice365Restore.BringToFront();
                    pnlOffice365Restore.Visible = true;
                    pnOffice365Backup.Visible = false;

                    this.rbRestoreOffice365.Checked = true;
                    // The label names the IBIDOFFICE365BACKUP folder, which btnBrowseOflFile_Click
                    // later checks against Constants.OFFICE365_BKP_FOLDER.
                    this.lblOflFilePath.Text = "Select Office 365 mailbox folder from '" + IBIDOFFICE365BACKUP + "' for restore.";
                }
                this.BringToFront();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure after the login is traced and reported as false. The finally block
                // below still runs.
                objUtil.Write_Trace("Error in Office365Control.Launch. Reason : " + ex.ToString());
                return false;
            }
            finally
            {
                // Runs on the cancel return, the success return and the exception return alike.
                this.Parent.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Forwards the login dialog's event with this control as sender. The null check covers the
        /// case where the host has no subscriber.
        /// </summary>
        void office365Login_StopServicePolling(object sender, IDComponent.Utility.Util.StatusEventArgs e)
        {
            if (StopServicePolling != null)
                StopServicePolling(this, e);
        }

        /// <summary>
        /// First unchecks every row, then applies the saved content from GetSQLBackupsetContent for
        /// this user and set name. The keys used are LocalPath (destination text), SelectAll
        /// (compared trimmed and lower-cased with Constants.SELECTALLTRUE) and Databases (a
        /// string[] of mailbox names). Afterwards it shows Save and Delete if the user's Office 365
        /// backup sets include the base set name. Errors are traced through a separate Util
        /// instance.
        /// </summary>
        private void LoadOffice365BkpSetContent(string sBkpSetName)
        {
            try
            {
                string sSelectAll = string.Empty;
                // Unchecking first stops rows from an earlier load, for example the online set,
                // from staying checked when another set is loaded.
                lvwBkpDatabases.m_ListViewControl.Items.OfType<ListViewItem>().ToList()
                    .ForEach(item => { item.Checked = false; });
                Hashtable htBkpSetContent = objUtil.GetSQLBackupsetContent(ApplicationDetails.UserName, sBkpSetName);
                if (htBkpSetContent.Count > 0)
                {
                    if (htBkpSetContent["LocalPath"] != null)
                    {
                        this.txtBackupDest.Text = htBkpSetContent["LocalPath"].ToString();
                    }
                    if (htBkpSetContent["SelectAll"] != null)
                    {
                        sSelectAll = htBkpSetContent["SelectAll"].ToString();
                    }
                    // A missing SelectAll key leaves sSelectAll empty, so the code falls through
                    // to the Databases list.
                    if (sSelectAll.Trim().ToLower().Equals(Constants.SELECTALLTRUE))
                    {
                        lvwBkpDatabases.chk_Selectall.Checked = true;
                        lvwBkpDatabases.m_ListViewControl.Items.OfType<ListViewItem>().ToList()
                            .ForEach(item => { item.Checked = true; });
                    }
                    else
                    {
                        if (htBkpSetContent["Databases"] != null &&
                            htBkpSetContent["Databases"] is string[])
                        {
                            var keys = htBkpSetContent["Databases"] as string[];
                            foreach (ListViewItem item in lvwBkpDatabases.m_ListViewControl.Items)
                            {
                                // Matching is exact and case-sensitive against the row text. A
                                // saved name with different casing stays unchecked.
                                if (new List<string>(keys).Contains(item.Text))
                                    item.Checked = true;
                            }
                        }
                    }
                }
                List<string> lstBkpSetNames = new List<string>();
                int biBkpType = Convert.ToInt32(BackupSetType.Office365);
                objUtil.ReadXMLBackupset(ApplicationDetails.UserName, ref lstBkpSetNames, biBkpType);
                if (lstBkpSetNames.Count > 0)
                {
                    // The buttons appear only when the returned names contain
                    // Constants.OFFICE365_BKPSET exactly, even when this method was called for the
                    // "[Local]" set.
                    if (lstBkpSetNames.Contains(Constants.OFFICE365_BKPSET))
                    {
                        btnSaveBkpset.Visible = true;
                        btnDeleteBkpset.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                IDComponent.Utility.Util objUtl = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath,ApplicationDetails.ExePath);
                objUtl.Write_Trace("Error in Office365Control.LoadOffice365BkpSetContent: " + ex.ToString());
            }
        }

        /// <summary>
        /// Saves first. Only when the save succeeds does it build the same suffixed set name
        /// SaveBackupSet used ("[Local]" or "[Both]") and raise LaunchSchedulerScreen with that
        /// name and the local flag.
        /// </summary>
        private void btnOffice365BkpSchNow_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveBackupSet())
                {
                    string sBkpSet = Constants.OFFICE365_BKPSET;
                    if (rbLocalBackup.Checked)
                        sBkpSet += "[Local]";
                    else if (rbBothBackup.Checked)
                        sBkpSet += "[Both]";

                    if (LaunchSchedulerScreen != null)
                        LaunchSchedulerScreen(new ScheduleEventArgs { BackupSet = sBkpSet, IsLocalBackup=rbLocalBackup.Checked});
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Office365Control.btnOffice365BkpSchNow_Click: " + ex.ToString());
            }
        }

        /// <summary>
        /// Validates in order: destination not empty, drive ready, at least one mailbox checked.
        /// The first failure shows its message and returns false. It then writes the backup-set XML
        /// and, if that succeeds, a UTF-16 settings file named after GetBackupsetFilename with
        /// "_bkpdata.txt" added, placed in AppDataPath\IBCOMMON\UserName\. Exceptions are traced
        /// and return false.
        /// </summary>
        private bool SaveBackupSet()
        {
            try
            {
                if (string.IsNullOrEmpty(this.txtBackupDest.Text))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SEL_OFFICE365"));
                    return false;
                }
                if (IDComponent.Utility.Util.IsDriveReady(this.txtBackupDest.Text) == false)
                {
                    // The first three characters give the drive root shown in the message; for
                    // example "D:\Temp\O365" shows "D:\". A destination shorter than three
                    // characters throws here and is traced by the catch.
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"), this.txtBackupDest.Text.ToString().Substring(0, 3)), ELMERAIDRIVE);
                    return false;
                }
                if (lvwBkpDatabases.m_ListViewControl.CheckedItems.Count <= 0)
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_OFFICE365_SEL_DB"));
                    return false;
                }

                List<string> lstDatabases = new List<string>();
                foreach (ListViewItem item in lvwBkpDatabases.m_ListViewControl.CheckedItems)
                {
                    if (item != null)
                        lstDatabases.Add(item.Text);
                }
                // The flag follows the select-all checkbox itself, not whether every row happens
                // to be checked.
                string sSelectAll = lvwBkpDatabases.chk_Selectall.Checked ? Constants.SELECTALLTRUE : Constants.SELECTALLFALSE;
                bool bSucceeded;
                string strBackupSet = Constants.OFFICE365_BKPSET;
                if (rbLocalBackup.Checked)
                {
                    // With index 1 (encrypt) selected, answering No to the prompt aborts the save,
                    // so neither the profile nor any file is written.
                    if (this.cmbLocalEncrypt.SelectedIndex == 1 && MessageBoxForm.Show("Would you like to encrypt the local backup data?", MessageBoxFormButtons.YesNo) == DialogResult.No)
                    {
                        return false;
                    }
                    strBackupSet += "[Local]";
                    // Stores the combo index as "0" or "1" under Office365LocalEnc in the shared
                    // profile folder, not the per-user one.
                    objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Office365LocalEnc", Convert.ToString(this.cmbLocalEncrypt.SelectedIndex));
                }
                else if (rbBothBackup.Checked)
                {
                    strBackupSet += "[Both]";
                }
                bSucceeded = objUtil.WriteBackupSetXML(strBackupSet, 
                    ApplicationDetails.UserName, BackupSetType.Office365);
                string FILE_CONTENTS;
                if (bSucceeded)
                {
                    FILE_CONTENTS = string.Format("Server={0}", m_strServerName);
                    FILE_CONTENTS = string.Format("{0}\r\n{1}", FILE_CONTENTS, "Username=" + m_strUserName);
                    FILE_CONTENTS = string.Format("{0}\r\n{1}", FILE_CONTENTS, "Password=" + IDComponent.Utility.Util.EncryptPwd(m_strPassword));
                    FILE_CONTENTS = string.Format("{0}\r\n{1}", FILE_CONTENTS, "LocalPath=" + this.txtBackupDest.Text);
                    FILE_CONTENTS = string.Format("{0}\r\n{1}", FILE_CONTENTS, "SelectAll=" + sSelectAll);
                    FILE_CONTENTS = string.Format("{0}\r\n{1}", FILE_CONTENTS, string.Join(Environment.NewLine, lstDatabases.ToArray()));
                    string BkpFilename = objUtil.GetBackupsetFilename(strBackupSet, ApplicationDetails.UserName, false);
                    if (!objUtil.WriteFile(string.Format("{0}\\{1}\\{2}\\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), BkpFilename + "_bkpdata.txt", FILE_CONTENTS, System.Text.Encoding.Unicode))
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSET"));
                        return false;
                    }
                }
                else
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSETXML"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Office365Control.SaveBackupSet: " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Walks the tree depth-first with an explicit stack. It clears the ReadOnly, Hidden and
        /// Archive flags on every folder and file, and tries to delete each file on its own,
        /// ignoring failures. It then deletes the root recursively. For example, attributes
        /// ReadOnly|Hidden|Directory become Directory. Every exception is swallowed, so callers
        /// must check Directory.Exists afterwards.
        /// </summary>
        public static void ForceDeleteDirectory(string path)
        {
            try
            {
                var directory = new DirectoryInfo(path);
                var stack = new Stack<DirectoryInfo>();
                stack.Push(directory);
                while (stack.Count > 0)
                {
                    var dir = stack.Pop();

                    // Disable Attribute
                    dir.Attributes = dir.Attributes & ~FileAttributes.ReadOnly & ~FileAttributes.Hidden & ~FileAttributes.Archive;

                    foreach (var subDir in dir.GetDirectories())
                    {
                        stack.Push(subDir);
                    }

                    foreach (var f in dir.GetFiles())
                    {
                        // Disable Attribute
                        f.Attributes = f.Attributes & ~FileAttributes.ReadOnly & ~FileAttributes.Hidden & ~FileAttributes.Archive;

                        try
                        {
                            f.Delete();
                        }
                        catch 
                        {
                        }
                    }
                }
                try
                {
                    directory.Delete(true);
                }
                catch 
                {
                }
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Retries ForceDeleteDirectory until the folder is gone, up to seven attempts, each
        /// preceded by a one-second sleep. iCnt counts failed attempts, and the loop breaks when it
        /// reaches 7. Paths of three characters or fewer, such as "C:\", return at once, so a drive
        /// root is never deleted. A missing folder also returns immediately.
        /// </summary>
        public static void DeleteBackupsetfolder(string Folderpath)
        {
            try
            {
                if (Folderpath.Length <= 3)
                    return;
                if (!Directory.Exists(Folderpath))
                    return;
                int iCnt = 0;
                do
                {
                    try
                    {
                        if (iCnt >= 7)
                            break;
                        System.Threading.Thread.Sleep(1000);
                        ForceDeleteDirectory(Folderpath);
                        if (Directory.Exists(Folderpath))
                            iCnt = iCnt + 1;
                        else
                            break;
                    }
                    catch
                    {
                        iCnt = iCnt + 1;
                    }
                }
                while (true);
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Checks that a source folder is chosen, then builds the three-item argument for the
        /// worker: [0] the restore kind, [1] the target mailbox or local folder, [2] the source
        /// folder. Every validation failure shows a message and returns before any state changes.
        /// Exceptions are traced and no restore starts.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> additionalInfo = new List<string>();
                string sOffice365Mailbox = string.Empty;
                string sMailboxCustAcc = string.Empty;
                string sOflFilePath = string.Empty;

                if (string.IsNullOrEmpty(txtOflFilePath.Text))
                {
                    MessageBoxForm.Show("Select the Office 365 mailbox folder from '" + IBIDOFFICE365BACKUP + "' for restore");
                    txtOflFilePath.Focus();
                    return;
                }
                sOflFilePath = txtOflFilePath.Text.Trim();
                if (this.rbRestoreOffice365.Checked)
                {
                    if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count <= 0)
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELMAILBOX"));
                        lvwRstDatabases.m_ListViewControl.Focus();
                        return;
                    }
                    sOffice365Mailbox = lvwRstDatabases.m_ListViewControl.SelectedItems[0].Text.Trim();
                    sMailboxCustAcc = sOffice365Mailbox.Substring(0, sOffice365Mailbox.IndexOf('@'));
                    string sTemp = sOflFilePath.Substring(sOflFilePath.LastIndexOf('\\')+1);
                    if (sMailboxCustAcc.Trim().ToLowerInvariant() != sTemp.Trim().ToLowerInvariant())
                    {
                        MessageBoxForm.Show("Select the same mail box for restore.");
                        return;
                    }

                    additionalInfo.Add("RestoreToOffice365");
                    additionalInfo.Add(sOffice365Mailbox);
                    additionalInfo.Add(sOflFilePath);
                }
                else if (this.rbRestoreLocal.Checked)
                {
                    if (string.IsNullOrEmpty(txtRestoreLocalPath.Text))
                    {
                        MessageBoxForm.Show("Select the local path to restore data.");
                        txtRestoreLocalPath.Focus();
                        return;
                    }
                    string sTemp = sOflFilePath.Substring(sOflFilePath.LastIndexOf('\\') + 1);
                    try
                    {
                        // The local target is the chosen path plus IBIDOFFICE365RESTORE plus the
                        // source folder's last segment. The chosen path already ends in a
                        // backslash (see btnBrowseLocalLoc_Click). An existing target is removed
                        // first, which can block the UI for up to seven seconds.
                        if (System.IO.Directory.Exists(this.txtRestoreLocalPath.Text + IBIDOFFICE365RESTORE + "\\" + sTemp))
                        {
                            DeleteBackupsetfolder(this.txtRestoreLocalPath.Text + IBIDOFFICE365RESTORE + "\\" + sTemp);
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBoxForm.Show("Error in Delete folder: " + txtRestoreLocalPath.Text + IBIDOFFICE365RESTORE + "\\" + sTemp + "\nReason: " + ex.Message.ToString());
                    }
                    try
                    {
                        // If the target folder cannot be created, the restore is aborted. A failed
                        // delete above only shows a message and continues.
                        System.IO.Directory.CreateDirectory(txtRestoreLocalPath.Text + IBIDOFFICE365RESTORE + "\\" + sTemp);
                    }
                    catch (Exception ex)
                    {
                        MessageBoxForm.Show("Error in Create folder: " + txtRestoreLocalPath.Text + IBIDOFFICE365RESTORE + "\\" + sTemp + "\nReason: " + ex.Message.ToString());
                        return;
                    }

                    additionalInfo.Add("RestoreToLocal");
                    additionalInfo.Add(txtRestoreLocalPath.Text + IBIDOFFICE365RESTORE + "\\" + sTemp);
                    additionalInfo.Add(sOflFilePath);
                }

                // The controls are disabled before RunWorkerAsync, so a second click cannot start
                // the worker while it is busy.
                lblRestoreProgress.Visible = true;
                this.BTNVIEWERRORLOG.Visible=false;
                IsRestoreInProgress = true;
                EnableDisableCtrl(false);
                bgWorkerRestore.RunWorkerAsync(additionalInfo);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Office365Control.btnRestore_Click: " + ex.ToString());
            }
        }

        /// <summary>
        /// Enables or disables every restore input together. It is called with false when a restore
        /// starts and with true on completion.
        /// </summary>
        private void EnableDisableCtrl(bool bEnable)
        {
            try
            {
                lvwRstDatabases.Enabled = txtOflFilePath.Enabled = bEnable;
                btnRestore.Enabled = btnBrowseOflFile.Enabled = bEnable;
                txtRestoreLocalPath.Enabled = btnRstBrowseLocalPath.Enabled = bEnable;
                rbRestoreOffice365.Enabled = rbRestoreLocal.Enabled = bEnable;
            }
            catch
            {
            }
        }

        /// <summary>
        /// LaunchSchedulerScreen is raised by Schedule Now; RefreshSchedulerScreen is raised after
        /// a backup set is deleted.
        /// </summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;

        /// <summary>
        /// Runs once the worker ends and restores the UI before reporting. A non-null e.Error means
        /// DoWork rethrew. For a local restore, choosing OK opens the restore root folder through
        /// Process.Start.
        /// </summary>
        private void bgWorkerRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                EnableDisableCtrl(true);
                lblRestoreProgress.Visible = false;
                IsRestoreInProgress = false;
                if (e.Error != null)
                {
                    MessageBoxForm.Show("Office 365 restore failed.");
                }
                else if (rbRestoreLocal.Checked)
                {
                    if (MessageBoxForm.Show("Office 365 restore completed.", MessageBoxFormButtons.OKCancel) == DialogResult.OK)
                    {
                        System.Diagnostics.Process.Start(this.txtRestoreLocalPath.Text.Trim() + "\\" + IBIDOFFICE365RESTORE);
                    }
                }
                else
                {
                    MessageBoxForm.Show("Office 365 restore completed.");
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Normalizes both paths so each ends in exactly one backslash. It collects the OFL files
        /// from backup.ini (falling back to a recursive search) and finds an optional ".linc" file.
        /// It then either replays each file into the mailbox or extracts everything locally. Any
        /// exception is traced and rethrown so completion sees it in e.Error. An argument that is
        /// not a List&lt;string&gt; does nothing.
        /// </summary>
        private void bgWorkerRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (e.Argument is List<string>)
                {
                    List<string> additionalInfo = (List<string>)e.Argument;
                    List<string> lstOFLFiles = new List<string>();
                    string sRestoreTo = string.Empty, sRestoreType = string.Empty, sCustLocalPath = string.Empty;
                    string sRestoreLocalPath = string.Empty;
                    string sDateStmp = string.Empty;
                    string sFolderName = string.Empty;

                    office365lib.office365bkp office365bkp = new office365lib.office365bkp();
                    if (office365bkp == null)
                    {
                        objUtil.Write_Trace("Error in Office365Control.bgWorkerRestore_DoWork: Cannot initialize object.");
                        return;
                    }

                    if (additionalInfo.Count >= 3)
                    {
                        sRestoreType = additionalInfo[0].ToString().Trim();
                        if (sRestoreType.Trim().ToLowerInvariant() == ("RestoreToOffice365").Trim().ToLowerInvariant())
                        {
                            sRestoreTo = additionalInfo[1].ToString().Trim();
                        }
                        else if (sRestoreType.Trim().ToLowerInvariant() == ("RestoreToLocal").Trim().ToLowerInvariant())
                        {
                            // For example, "D:\Restore\Out\\" becomes "D:\Restore\Out\": trailing
                            // backslashes are trimmed and exactly one is added back.
                            sRestoreLocalPath = additionalInfo[1].ToString().Trim().TrimEnd('\\') + '\\' ;
                        }
                        sCustLocalPath = additionalInfo[2].ToString().Trim().TrimEnd('\\') + '\\';

                        if (System.IO.File.Exists(sCustLocalPath + "backup.ini"))
                        {
                            string sOflGroupPath = string.Empty;
                            string sBackPath = string.Empty;

                            // Filepath lists the group files separated by '#'. Empty pieces are
                            // dropped, each piece is stripped of surrounding backslashes and
                            // joined to the source folder, and only files that exist are kept.
                            objUtil.ReadUserProfile(sCustLocalPath, "backup.ini", "Backup", "Filepath", ref sBackPath);
                            string [] sGroupFile = sBackPath.Split(new char[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string sFile in sGroupFile)
                            {
                                sOflGroupPath = sCustLocalPath + sFile.Trim('\\');
                                if (System.IO.File.Exists(sOflGroupPath))
                                {
                                    lstOFLFiles.Add(sOflGroupPath);
                                }
                            }

                            string sDateStamp = string.Empty;
                            objUtil.ReadUserProfile(sCustLocalPath, "backup.ini", "Backup", "Count", ref sDateStamp);
                            if (!string.IsNullOrEmpty(sDateStamp))
                            {
                                int iDSCount = Convert.ToInt32(sDateStamp);
                                if (iDSCount > 1)
                                {
                                    sDateStmp = sCustLocalPath.Substring(sCustLocalPath.TrimEnd('\\').LastIndexOf('\\'));
                                    sFolderName = sDateStmp.Trim('\\');
                                    sDateStmp = sCustLocalPath + sDateStmp.Trim('\\') + ".linc";
                                    if (!System.IO.File.Exists(sDateStmp))
                                    {
                                        sDateStmp = string.Empty;
                                    }
                                }
                            }
                        }

                        // Used only when backup.ini gave no existing file. It collects every file
                        // under the source folder ending in ".ofl" (a case-sensitive check) and
                        // sorts them so they are processed in path order.
                        if (lstOFLFiles.Count <= 0)
                        {
                            foreach (string file in System.IO.Directory.EnumerateFiles(sCustLocalPath, "*.*", System.IO.SearchOption.AllDirectories))
                            {
                                if (file.EndsWith(".ofl"))
                                {
                                    lstOFLFiles.Add(file);
                                }
                            }
                            lstOFLFiles.Sort();
                        }

                        // Mailbox restore: each OFL file goes to Dorestore with the stored
                        // credentials, with a five-second pause between files. The incremental
                        // file, if any, is sent last. The trace lines mask the password.
                        if (sRestoreType.Trim().ToLowerInvariant() == ("RestoreToOffice365").Trim().ToLowerInvariant())
                        {
                            foreach (string sItem in lstOFLFiles)
                            {
                                objUtil.Write_Trace("Started Office 365 Restore. Username: " + m_strUserName + " Mailbox: " + sRestoreTo + " Password: **** OFL File: " + sItem);
                                office365bkp.Dorestore(m_strUserName, sRestoreTo, m_strPassword, sItem);
                                System.Threading.Thread.Sleep(5 * 1000);
                                objUtil.Write_Trace("Completed Office 365 Restore. Username: " + m_strUserName + "Mailbox: " + sRestoreTo + " Password: **** OFL File: " + sItem);
                            }
                            if (!string.IsNullOrEmpty(sDateStmp))
                            {
                                objUtil.Write_Trace("Started increamental Office 365 Restore. Username: " + m_strUserName + " Mailbox: " + sRestoreTo + " Password: **** Linc File: " + sDateStmp);
                                office365bkp.Dorestore(m_strUserName, sRestoreTo, m_strPassword, sDateStmp);
                                objUtil.Write_Trace("Completed increamental Office 365 Restore. Username: " + m_strUserName + " Mailbox: " + sRestoreTo + " Password: **** Linc File: " + sDateStmp);
                            }
                        }
                        else if (sRestoreType.Trim().ToLowerInvariant() == ("RestoreToLocal").Trim().ToLowerInvariant())
                        {
                            objUtil.Write_Trace("Started Office365 Local Restore to the path: " + sRestoreLocalPath);
                            foreach (string sItem in lstOFLFiles)
                            {
                                objUtil.Write_Trace("Office365 Local Restore: Extracting - " + sItem + " to the path: " + sRestoreLocalPath);
                                // Each OFL file is opened as a zip and all its entries are
                                // extracted into the target, overwriting existing files. A failing
                                // entry is traced and skipped, so the remaining entries are still
                                // extracted.
                                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(sItem))
                                {
                                    foreach (Ionic.Zip.ZipEntry entry in zip.Entries)
                                    {
                                        try
                                        {
                                            entry.Extract(sRestoreLocalPath, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                                        }
                                        catch (Exception ex)
                                        {
                                            objUtil.Write_Trace("Error in Office365 Local Restore: " + ex.Message.ToString());
                                        }
                                    }
                                }
                            }
                            if (File.Exists(sDateStmp))
                            {
                                System.IO.Directory.CreateDirectory(sCustLocalPath + sFolderName);
                                objUtil.Write_Trace("Office365 Local Restore: Extracting - " + sDateStmp + " to the path: " + sCustLocalPath + sFolderName);
                                using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(sDateStmp))
                                {
                                    foreach (Ionic.Zip.ZipEntry entry in zip.Entries)
                                    {
                                        if (!entry.FileName.EndsWith(".dat"))
                                        {
                                            try
                                            {
                                                entry.Extract(sCustLocalPath + sFolderName.ToString(), Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                                            }
                                            catch (Exception ex)
                                            {
                                                objUtil.Write_Trace("Error in Office365 Local Restore: " + ex.Message.ToString());
                                            }
                                        }
                                    }
                                }
                                // Reuses the list for the OFL files found in the working folder.
                                // Each one is extracted into its own subfolder of the target,
                                // named after the file without ".ofl"; for example "a.ofl" goes to
                                // "<target>a".
                                lstOFLFiles.Clear();
                                foreach (string file in System.IO.Directory.EnumerateFiles(sCustLocalPath + sFolderName, "*.*", System.IO.SearchOption.AllDirectories))
                                {
                                    if (file.EndsWith(".ofl"))
                                    {
                                        lstOFLFiles.Add(file);
                                    }
                                }
                                lstOFLFiles.Sort();
                                foreach (string item in lstOFLFiles)
                                {
                                    string sTemp = item.Substring(item.LastIndexOf('\\') + 1).Trim() ;
                                    if (sTemp.EndsWith(".ofl"))
                                        sTemp = sTemp.Substring(0, sTemp.LastIndexOf(".ofl"));
                                    try
                                    {
                                        if (!(System.IO.Directory.Exists(sRestoreLocalPath + sTemp)))
                                        {
                                            System.IO.Directory.CreateDirectory(sRestoreLocalPath + sTemp);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    objUtil.Write_Trace("Office365 Local Restore: Extracting - " + item + " to the path: " + sRestoreLocalPath + sTemp);
                                    using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(item))
                                    {
                                        foreach (Ionic.Zip.ZipEntry entry in zip.Entries)
                                        {
                                            try
                                            {
                                                entry.Extract(sRestoreLocalPath + sTemp, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                                            }
                                            catch (Exception ex)
                                            {
                                                objUtil.Write_Trace("Error in Office365 Local Restore: " + ex.Message.ToString());
                                            }
                                        }
                                    }
                                }
                                // Removes the working folder once its OFL files have been
                                // extracted.
                                DeleteBackupsetfolder(sCustLocalPath + sFolderName);
                            }
                            objUtil.Write_Trace("Completed Office365 Local Restore.");
                        }
                    }
                    else
                    {
                        // Fewer than three arguments: a message is shown and nothing is restored.
                        MessageBoxForm.Show("Error in passing parameters for Office 365 Restore.");
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Office365Control.bgWorkerRestore_DoWork: " + ex.ToString());                
                // Rethrown so that RunWorkerCompleted receives the exception in e.Error and shows
                // the failure message.
                throw;
            }
        }

        /// <summary>
        /// The set name gets the "[Local]" suffix only when local backup is checked. After
        /// confirmation and a successful RemoveBackupSet, it unchecks all rows, clears the path,
        /// hides Save and Delete, raises RefreshSchedulerScreen and finally removes the scheduled
        /// job. If RemoveBackupSet returns false, none of these steps run.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            string strBackupSetType = string.Empty;
            try
            {
                if (rbLocalBackup.Checked)
                    strBackupSetType = "[Local]";
                string strSQLBkpSetName = string.Format("{0}{1}", Constants.OFFICE365_BKPSET, strBackupSetType);

                if (MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), strSQLBkpSetName), "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {

                    if (objUtil.RemoveBackupSet(strSQLBkpSetName, BackupSetType.Office365, ApplicationDetails.UserName))
                    {
                        foreach (ListViewItem item in lvwBkpDatabases.m_ListViewControl.CheckedItems)
                        {
                            if (item != null)
                                item.Checked = false;
                        }
                        txtBackupDest.Text = string.Empty;
                        btnDeleteBkpset.Visible = false;
                        btnSaveBkpset.Visible = false;

                        if (RefreshSchedulerScreen != null)
                            RefreshSchedulerScreen();

                        objUtil.RemoveBackupJob(strSQLBkpSetName, BackupSetType.Office365, ApplicationDetails.UserName);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Shows the success message only when SaveBackupSet returns true. Failures have already
        /// shown their own message or been traced.
        /// </summary>
        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            if (SaveBackupSet())
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
            }
        }

        /// <summary>
        /// Raised with false whenever the online backup radio becomes the checked one.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;
        /// <summary>
        /// Acts only when the online radio is checked. It disables the encryption combo, relabels
        /// and re-lays out the path box, enables browsing and loads the base backup set, whose
        /// LocalPath may refill the destination.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            string strDriveLetter = string.Empty;
            try
            {
                if (rbOnlineBackup.Checked)
                {
                    cmbLocalEncrypt.Enabled = false;

                    this.lblOffice365LocalBkpPath.Text = "Office 365 backup temporary path";
                    this.txtBackupDest.Left = lblOffice365LocalBkpPath.Right + 5;
                    this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;

                    this.btnBrowsePath.Enabled = true;
                    LoadOffice365BkpSetContent(Constants.OFFICE365_BKPSET);

                    if(VersionInfoVisibleChanged != null)
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in rbOnlineBackup_CheckedChanged. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Also wired to rbBothBackup. Acts only when rbLocalBackup is checked. Index 0 ("Do not
        /// encrypt") uses the portable drive root if one is configured; any other index clears the
        /// path and enables browsing. Loading the "[Local]" set afterwards can overwrite the
        /// destination with its saved LocalPath.
        /// </summary>
        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            string strDriveLetter = string.Empty;
            try
            {
                if (rbLocalBackup.Checked)
                {
                    cmbLocalEncrypt.Enabled = true;
                    if (this.cmbLocalEncrypt.SelectedIndex == 0)
                    {
                        this.lblOffice365LocalBkpPath.Text = "Office 365 local backup path";
                        objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strDriveLetter);
                        if (strDriveLetter.Length > 0)
                        {
                            strDriveLetter = strDriveLetter[0].ToString();
                            this.txtBackupDest.Text = strDriveLetter + ":\\";
                            this.btnBrowsePath.Enabled = false;
                        }
                    }
                    else
                    {
                        this.lblOffice365LocalBkpPath.Text = "Office 365 local backup temporary path";
                        txtBackupDest.Text = string.Empty;
                        this.btnBrowsePath.Enabled = true;
                    }
                    this.txtBackupDest.Left = lblOffice365LocalBkpPath.Right + 5;
                    this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;
                    LoadOffice365BkpSetContent(Constants.OFFICE365_BKPSET + "[Local]");                    
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in rbLocalOrBothBackup_CheckedChanged. Reason : " + ex.ToString());
                strDriveLetter = strDriveLetter[0].ToString();
                this.txtBackupDest.Text = strDriveLetter + ":\\";

            }
        }

        /// <summary>
        /// The tooltip text is attached on the first click, so hovering shows it only after the
        /// icon has been clicked once.
        /// </summary>
        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictOnlineBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch 
            {
            }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictLocalBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repeats the folder dialog until the chosen folder passes ChkforWriteAccess_Folder,
        /// showing a permission message after each failure. An empty selection simply reopens the
        /// dialog. Cancel returns and leaves txtBackupDest unchanged.
        /// </summary>
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            try
            {
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.IncludeNetworkDrive = true;
                folderBrowserDialog1.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                IDComponent.Utility.Util objUtilFol = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath,ApplicationDetails.ExePath);
                string strFilePath = string.Empty;
                bool status = false;
                do
                {
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        strFilePath = folderBrowserDialog1.SelectedFolder;
                        if (!string.IsNullOrEmpty(strFilePath))
                        {
                            status = objUtilFol.ChkforWriteAccess_Folder(strFilePath);
                            if (!status)
                                MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), strFilePath), string.Empty, MessageBoxFormButtons.OK);
                        }
                    }
                    else
                        return;
                } while (!status);
                txtBackupDest.Text = strFilePath;
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Index 0 targets the portable drive root and disables browsing, but only when
        /// PortableDrive is set. Otherwise the path is cleared and browsing is enabled. The path
        /// box is laid out again in both cases because the label text, and so its width, changes.
        /// </summary>
        private void cmbLocalEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.cmbLocalEncrypt.SelectedIndex == 0)
                {
                    this.lblOffice365LocalBkpPath.Text = "Office 365 local backup path";
                    string strDriveLetter = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strDriveLetter);
                    if (strDriveLetter.Length > 0)
                    {
                        strDriveLetter = strDriveLetter[0].ToString();
                        this.txtBackupDest.Text = strDriveLetter + ":\\";
                        this.btnBrowsePath.Enabled = false;
                    }
                }
                else
                {
                    this.lblOffice365LocalBkpPath.Text = "Office 365 local backup temporary path";
                    txtBackupDest.Text = string.Empty;
                    this.btnBrowsePath.Enabled = true;
                }
                this.txtBackupDest.Left = lblOffice365LocalBkpPath.Right + 5;
                this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;
            }
            catch 
            {
            }
        }

        private void btnBrowseOflFile_Click(object sender, EventArgs e)
        {
            try
            {
                string sOflSelectedPath = string.Empty;
                string sVerifyPath = string.Empty;
                do
                {
                    LocalFolderBrowseDialog foldserLoc = new LocalFolderBrowseDialog();
                    foldserLoc.IncludeNetworkDrive = true;
                    foldserLoc.Caption = "Select Office 365 mailbox folder from '"+IBIDOFFICE365BACKUP+"' for restore.";
                    if (foldserLoc.ShowDialog() == DialogResult.OK)
                    {
                        sOflSelectedPath = foldserLoc.SelectedFolder.Replace('/', '\\').TrimEnd('\\').Trim();
                        if (sOflSelectedPath.Length > 3)
                        {
                            sVerifyPath = sOflSelectedPath.Substring(0, sOflSelectedPath.LastIndexOf('\\') );
                            if (sVerifyPath.Length > 3)
                            {
                                sVerifyPath = sVerifyPath.Substring(0, sVerifyPath.LastIndexOf('\\'));                                
                            }                            
                        }
                        if (!sVerifyPath.EndsWith(IDComponent.Utility.Constants.OFFICE365_BKP_FOLDER))
                        {
                            MessageBoxForm.Show("Select the Office 365 mailbox folder from '" + IBIDOFFICE365BACKUP + "' for restore");  
                        }                        
                        foldserLoc.Close();
                        foldserLoc = null;
                    }
                    else
                    {
                        return;
                    }
                } while (!sVerifyPath.EndsWith(IDComponent.Utility.Constants.OFFICE365_BKP_FOLDER));
                txtOflFilePath.Text = sOflSelectedPath.Trim();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both restore radios share this handler, so it runs twice on each switch. Both runs read
        /// the current state, so the local path box and its browse button end up enabled only for a
        /// local restore.
        /// </summary>
        private void rbOffice365_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbRestoreOffice365.Checked)
                {
                    this.txtRestoreLocalPath.Enabled = this.btnRstBrowseLocalPath.Enabled = false;
                }
                else if (rbRestoreLocal.Checked)
                {
                    this.txtRestoreLocalPath.Enabled = this.btnRstBrowseLocalPath.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the selection with exactly one trailing backslash; for example "D:\Restore"
        /// becomes "D:\Restore\". btnRestore_Click appends IBIDOFFICE365RESTORE directly to this
        /// text, so the backslash matters. Cancel leaves the text unchanged.
        /// </summary>
        private void btnBrowseLocalLoc_Click(object sender, EventArgs e)
        {
            try
            {
                string sGetSelectedPath = string.Empty;                
                LocalFolderBrowseDialog foldserLoc = new LocalFolderBrowseDialog();
                foldserLoc.IncludeNetworkDrive = true;                
                foldserLoc.Caption = "Select the local location to restore Office 365 mailbox";
                if (foldserLoc.ShowDialog() == DialogResult.OK)
                {
                    sGetSelectedPath = foldserLoc.SelectedFolder.TrimEnd('\\').Trim() + "\\";                                       
                    foldserLoc.Close();
                    foldserLoc = null;
                }
                else
                {
                    return;
                }
                txtRestoreLocalPath.Text = sGetSelectedPath;
            }
            catch
            {
            }
        }

        /// <summary>
        /// As with the other help icons, the tooltip is set on click and shows on later hovers.
        /// </summary>
        private void pictRestoreOffice365_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictRestoreOffice365, "Restore to Office 365 mailbox");
            }
            catch
            {
            }
        }

        private void pictRestoreLocal_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictRestoreLocal, "Restore of email, calendar, contacts to local location");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the components container, which holds toolTip1, and then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both panels at almost the same position inside the control; Launch picks the
        /// visible one with Visible and BringToFront. The design-time defaults that the code relies
        /// on: combo index 0 is "Do not encrypt" and index 1 is "Encrypt"; online backup and
        /// restore-to-mailbox start checked; Save, Delete and the progress label start hidden; the
        /// local restore path controls start disabled. The local and both radios share one handler,
        /// and so do the two restore radios.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Office365Control));
            this.pnOffice365Backup = new System.Windows.Forms.Panel();
            this.btnBrowsePath = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.cmbLocalEncrypt = new System.Windows.Forms.ComboBox();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnOffice365BkpSchNow = new UserControls.CustomButton();
            this.lvwBkpDatabases = new UserControls.ListViewControl();
            this.txtBackupDest = new System.Windows.Forms.TextBox();
            this.lblOffice365LocalBkpPath = new System.Windows.Forms.Label();
            this.lblInfoOffice365 = new System.Windows.Forms.Label();
            this.pnlOffice365Restore = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictRestoreLocal = new System.Windows.Forms.PictureBox();
            this.pictRestoreOffice365 = new System.Windows.Forms.PictureBox();
            this.rbRestoreOffice365 = new System.Windows.Forms.RadioButton();
            this.rbRestoreLocal = new System.Windows.Forms.RadioButton();
            this.btnRstBrowseLocalPath = new UserControls.CustomButton();
            this.txtRestoreLocalPath = new System.Windows.Forms.TextBox();
            this.lblLocalRestorePath = new System.Windows.Forms.Label();
            this.lblOflFilePath = new System.Windows.Forms.Label();
            this.btnBrowseOflFile = new UserControls.CustomButton();
            this.txtOflFilePath = new System.Windows.Forms.TextBox();
            this.lblRestoreProgress = new System.Windows.Forms.Label();
            this.btnRestore = new UserControls.CustomButton();
            this.lvwRstDatabases = new UserControls.ListViewControl();
            this.lblRestoreInfo = new System.Windows.Forms.Label();
            this.BTNVIEWERRORLOG = new UserControls.CustomButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnOffice365Backup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlOffice365Restore.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictRestoreLocal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictRestoreOffice365)).BeginInit();
            this.SuspendLayout();
            // 
            // pnOffice365Backup
            // 
            this.pnOffice365Backup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnOffice365Backup.BackColor = System.Drawing.Color.FromArgb(235, 239, 246);
            this.pnOffice365Backup.Controls.Add(this.btnBrowsePath);
            this.pnOffice365Backup.Controls.Add(this.pnlBackupOptions);
            this.pnOffice365Backup.Controls.Add(this.btnSaveBkpset);
            this.pnOffice365Backup.Controls.Add(this.btnDeleteBkpset);
            this.pnOffice365Backup.Controls.Add(this.btnOffice365BkpSchNow);
            this.pnOffice365Backup.Controls.Add(this.lvwBkpDatabases);
            this.pnOffice365Backup.Controls.Add(this.txtBackupDest);
            this.pnOffice365Backup.Controls.Add(this.lblOffice365LocalBkpPath);
            this.pnOffice365Backup.Controls.Add(this.lblInfoOffice365);
            this.pnOffice365Backup.Location = new System.Drawing.Point(14, 9);
            this.pnOffice365Backup.Margin = new System.Windows.Forms.Padding(20);
            this.pnOffice365Backup.Name = "pnOffice365Backup";
            this.pnOffice365Backup.Size = new System.Drawing.Size(721, 458);
            this.pnOffice365Backup.TabIndex = 2;
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.BorderThicknes = 0;
            this.btnBrowsePath.CornerRadius.All = 4;
            this.btnBrowsePath.CornerRadius.BottomLeft = 4;
            this.btnBrowsePath.CornerRadius.BottomRight = 4;
            this.btnBrowsePath.CornerRadius.TopLeft = 4;
            this.btnBrowsePath.CornerRadius.TopRight = 4;
            this.btnBrowsePath.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnBrowsePath.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.EndPoint1 = 0;
            this.btnBrowsePath.CustomStyle.EndPoint2 = 0;
            this.btnBrowsePath.CustomStyle.HasMultiColor = false;
            this.btnBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBrowsePath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowsePath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowsePath.ForeColor = System.Drawing.Color.White;
            this.btnBrowsePath.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowsePath.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowsePath.ImageStyle.ShowImage = false;
            this.btnBrowsePath.Location = new System.Drawing.Point(678, 326);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(32, 21);
            this.btnBrowsePath.TabIndex = 3;
            this.btnBrowsePath.Text = ". . .";
            this.btnBrowsePath.UseVisualStyleBackColor = false;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(206, 214, 228);
            this.pnlBackupOptions.Controls.Add(this.cmbLocalEncrypt);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(37, 365);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(654, 29);
            this.pnlBackupOptions.TabIndex = 111;
            // 
            // cmbLocalEncrypt
            // 
            this.cmbLocalEncrypt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocalEncrypt.FormattingEnabled = true;
            this.cmbLocalEncrypt.Items.AddRange(new object[] {
            "Do not encrypt local backup data",
            "Encrypt local backup data"});
            this.cmbLocalEncrypt.Location = new System.Drawing.Point(340, 4);
            this.cmbLocalEncrypt.Margin = new System.Windows.Forms.Padding(6, 3, 2, 3);
            this.cmbLocalEncrypt.Name = "cmbLocalEncrypt";
            this.cmbLocalEncrypt.Size = new System.Drawing.Size(189, 23);
            this.cmbLocalEncrypt.TabIndex = 6;
            this.cmbLocalEncrypt.SelectedIndexChanged += new System.EventHandler(this.cmbLocalEncrypt_SelectedIndexChanged);
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(118, 8);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 57;
            this.pictOnlineBkpHelp.TabStop = false;
            this.pictOnlineBkpHelp.Click += new System.EventHandler(this.pictOnlineBkpHelp_Click);
            // 
            // pictLocalBkpHelp
            // 
            this.pictLocalBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictLocalBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictLocalBkpHelp.Image")));
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(540, 8);
            this.pictLocalBkpHelp.Name = "pictLocalBkpHelp";
            this.pictLocalBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictLocalBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLocalBkpHelp.TabIndex = 56;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(580, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(50, 19);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(250, 6);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Size = new System.Drawing.Size(99, 19);
            this.rbLocalBackup.TabIndex = 5;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(11, 6);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Size = new System.Drawing.Size(105, 19);
            this.rbOnlineBackup.TabIndex = 4;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            this.rbOnlineBackup.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnSaveBkpset
            // 
            this.btnSaveBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveBkpset.AutoSize = true;
            this.btnSaveBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.BorderThicknes = 0;
            this.btnSaveBkpset.CornerRadius.All = 4;
            this.btnSaveBkpset.CornerRadius.BottomLeft = 4;
            this.btnSaveBkpset.CornerRadius.BottomRight = 4;
            this.btnSaveBkpset.CornerRadius.TopLeft = 4;
            this.btnSaveBkpset.CornerRadius.TopRight = 4;
            this.btnSaveBkpset.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveBkpset.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnSaveBkpset.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.EndPoint1 = 0;
            this.btnSaveBkpset.CustomStyle.EndPoint2 = 0;
            this.btnSaveBkpset.CustomStyle.HasMultiColor = false;
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSaveBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveBkpset.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnSaveBkpset.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnSaveBkpset.ImageStyle.ShowImage = false;
            this.btnSaveBkpset.Location = new System.Drawing.Point(29, 415);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.TabIndex = 7;
            this.btnSaveBkpset.Text = "&Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
            this.btnDeleteBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteBkpset.AutoSize = true;
            this.btnDeleteBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.BorderThicknes = 0;
            this.btnDeleteBkpset.CornerRadius.All = 4;
            this.btnDeleteBkpset.CornerRadius.BottomLeft = 4;
            this.btnDeleteBkpset.CornerRadius.BottomRight = 4;
            this.btnDeleteBkpset.CornerRadius.TopLeft = 4;
            this.btnDeleteBkpset.CornerRadius.TopRight = 4;
            this.btnDeleteBkpset.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnDeleteBkpset.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.EndPoint1 = 0;
            this.btnDeleteBkpset.CustomStyle.EndPoint2 = 0;
            this.btnDeleteBkpset.CustomStyle.HasMultiColor = false;
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnDeleteBkpset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(217, 230, 241);
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnDeleteBkpset.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnDeleteBkpset.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnDeleteBkpset.ImageStyle.ShowImage = false;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(99, 415);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(118, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(118, 27);
            this.btnDeleteBkpset.TabIndex = 8;
            this.btnDeleteBkpset.Text = "&Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnOffice365BkpSchNow
            // 
            this.btnOffice365BkpSchNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOffice365BkpSchNow.AutoSize = true;
            this.btnOffice365BkpSchNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOffice365BkpSchNow.BackColor = System.Drawing.Color.Transparent;
            this.btnOffice365BkpSchNow.BorderThicknes = 0;
            this.btnOffice365BkpSchNow.CornerRadius.All = 4;
            this.btnOffice365BkpSchNow.CornerRadius.BottomLeft = 4;
            this.btnOffice365BkpSchNow.CornerRadius.BottomRight = 4;
            this.btnOffice365BkpSchNow.CornerRadius.TopLeft = 4;
            this.btnOffice365BkpSchNow.CornerRadius.TopRight = 4;
            this.btnOffice365BkpSchNow.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnOffice365BkpSchNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnOffice365BkpSchNow.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnOffice365BkpSchNow.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnOffice365BkpSchNow.CustomStyle.EndPoint1 = 0;
            this.btnOffice365BkpSchNow.CustomStyle.EndPoint2 = 0;
            this.btnOffice365BkpSchNow.CustomStyle.HasMultiColor = false;
            this.btnOffice365BkpSchNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnOffice365BkpSchNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnOffice365BkpSchNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnOffice365BkpSchNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(217, 230, 241);
            this.btnOffice365BkpSchNow.FlatAppearance.BorderSize = 0;
            this.btnOffice365BkpSchNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOffice365BkpSchNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOffice365BkpSchNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOffice365BkpSchNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOffice365BkpSchNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnOffice365BkpSchNow.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnOffice365BkpSchNow.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnOffice365BkpSchNow.ImageStyle.ShowImage = false;
            this.btnOffice365BkpSchNow.Location = new System.Drawing.Point(581, 415);
            this.btnOffice365BkpSchNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOffice365BkpSchNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnOffice365BkpSchNow.Name = "btnOffice365BkpSchNow";
            this.btnOffice365BkpSchNow.Size = new System.Drawing.Size(110, 27);
            this.btnOffice365BkpSchNow.TabIndex = 9;
            this.btnOffice365BkpSchNow.Text = "Schedule &Now";
            this.btnOffice365BkpSchNow.UseVisualStyleBackColor = false;
            this.btnOffice365BkpSchNow.Click += new System.EventHandler(this.btnOffice365BkpSchNow_Click);
            // 
            // lvwBkpDatabases
            // 
            this.lvwBkpDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwBkpDatabases.ChkSelectAll = false;
            this.lvwBkpDatabases.EnableDynamicColumns = true;
            this.lvwBkpDatabases.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwBkpDatabases.IsSorting = false;
            this.lvwBkpDatabases.Location = new System.Drawing.Point(35, 41);
            this.lvwBkpDatabases.Name = "lvwBkpDatabases";
            this.lvwBkpDatabases.Size = new System.Drawing.Size(655, 270);
            this.lvwBkpDatabases.TabIndex = 1;
            // 
            // txtBackupDest
            // 
            this.txtBackupDest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBackupDest.BackColor = System.Drawing.Color.White;
            this.txtBackupDest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtBackupDest.Location = new System.Drawing.Point(215, 327);
            this.txtBackupDest.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtBackupDest.Name = "txtBackupDest";
            this.txtBackupDest.ReadOnly = true;
            this.txtBackupDest.Size = new System.Drawing.Size(473, 21);
            this.txtBackupDest.TabIndex = 2;
            this.txtBackupDest.TabStop = false;
            // 
            // lblOffice365LocalBkpPath
            // 
            this.lblOffice365LocalBkpPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOffice365LocalBkpPath.AutoSize = true;
            this.lblOffice365LocalBkpPath.BackColor = System.Drawing.Color.Transparent;
            this.lblOffice365LocalBkpPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblOffice365LocalBkpPath.Location = new System.Drawing.Point(35, 330);
            this.lblOffice365LocalBkpPath.Name = "lblOffice365LocalBkpPath";
            this.lblOffice365LocalBkpPath.Size = new System.Drawing.Size(161, 15);
            this.lblOffice365LocalBkpPath.TabIndex = 57;
            this.lblOffice365LocalBkpPath.Text = "Office 365 local backup path";
            // 
            // lblInfoOffice365
            // 
            this.lblInfoOffice365.AutoSize = true;
            this.lblInfoOffice365.BackColor = System.Drawing.Color.Transparent;
            this.lblInfoOffice365.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfoOffice365.Location = new System.Drawing.Point(34, 15);
            this.lblInfoOffice365.Name = "lblInfoOffice365";
            this.lblInfoOffice365.Size = new System.Drawing.Size(437, 16);
            this.lblInfoOffice365.TabIndex = 56;
            this.lblInfoOffice365.Text = "Select the mailboxes that you want to backup to your account";
            // 
            // pnlOffice365Restore
            // 
            this.pnlOffice365Restore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlOffice365Restore.BackColor = System.Drawing.Color.FromArgb(235, 239, 246);
            this.pnlOffice365Restore.Controls.Add(this.panel1);
            this.pnlOffice365Restore.Controls.Add(this.btnRstBrowseLocalPath);
            this.pnlOffice365Restore.Controls.Add(this.txtRestoreLocalPath);
            this.pnlOffice365Restore.Controls.Add(this.lblLocalRestorePath);
            this.pnlOffice365Restore.Controls.Add(this.lblOflFilePath);
            this.pnlOffice365Restore.Controls.Add(this.btnBrowseOflFile);
            this.pnlOffice365Restore.Controls.Add(this.txtOflFilePath);
            this.pnlOffice365Restore.Controls.Add(this.lblRestoreProgress);
            this.pnlOffice365Restore.Controls.Add(this.btnRestore);
            this.pnlOffice365Restore.Controls.Add(this.lvwRstDatabases);
            this.pnlOffice365Restore.Controls.Add(this.lblRestoreInfo);
            this.pnlOffice365Restore.Controls.Add(this.BTNVIEWERRORLOG);
            this.pnlOffice365Restore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlOffice365Restore.Location = new System.Drawing.Point(14, 12);
            this.pnlOffice365Restore.Name = "pnlOffice365Restore";
            this.pnlOffice365Restore.Size = new System.Drawing.Size(721, 458);
            this.pnlOffice365Restore.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.FromArgb(206, 214, 228);
            this.panel1.Controls.Add(this.pictRestoreLocal);
            this.panel1.Controls.Add(this.pictRestoreOffice365);
            this.panel1.Controls.Add(this.rbRestoreOffice365);
            this.panel1.Controls.Add(this.rbRestoreLocal);
            this.panel1.Location = new System.Drawing.Point(29, 344);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(662, 21);
            this.panel1.TabIndex = 115;
            // 
            // pictRestoreLocal
            // 
            this.pictRestoreLocal.BackColor = System.Drawing.Color.Transparent;
            this.pictRestoreLocal.Image = ((System.Drawing.Image)(resources.GetObject("pictRestoreLocal.Image")));
            this.pictRestoreLocal.Location = new System.Drawing.Point(390, 3);
            this.pictRestoreLocal.Name = "pictRestoreLocal";
            this.pictRestoreLocal.Size = new System.Drawing.Size(13, 13);
            this.pictRestoreLocal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictRestoreLocal.TabIndex = 57;
            this.pictRestoreLocal.TabStop = false;
            this.pictRestoreLocal.Click += new System.EventHandler(this.pictRestoreLocal_Click);
            // 
            // pictRestoreOffice365
            // 
            this.pictRestoreOffice365.BackColor = System.Drawing.Color.Transparent;
            this.pictRestoreOffice365.Image = ((System.Drawing.Image)(resources.GetObject("pictRestoreOffice365.Image")));
            this.pictRestoreOffice365.Location = new System.Drawing.Point(168, 3);
            this.pictRestoreOffice365.Name = "pictRestoreOffice365";
            this.pictRestoreOffice365.Size = new System.Drawing.Size(13, 13);
            this.pictRestoreOffice365.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictRestoreOffice365.TabIndex = 56;
            this.pictRestoreOffice365.TabStop = false;
            this.pictRestoreOffice365.Click += new System.EventHandler(this.pictRestoreOffice365_Click);
            // 
            // rbRestoreOffice365
            // 
            this.rbRestoreOffice365.AutoSize = true;
            this.rbRestoreOffice365.BackColor = System.Drawing.Color.Transparent;
            this.rbRestoreOffice365.Checked = true;
            this.rbRestoreOffice365.Location = new System.Drawing.Point(4, 1);
            this.rbRestoreOffice365.Name = "rbRestoreOffice365";
            this.rbRestoreOffice365.Size = new System.Drawing.Size(186, 19);
            this.rbRestoreOffice365.TabIndex = 4;
            this.rbRestoreOffice365.TabStop = true;
            this.rbRestoreOffice365.Text = "Restore to Office 365 mailbox";
            this.rbRestoreOffice365.UseVisualStyleBackColor = false;
            this.rbRestoreOffice365.CheckedChanged += new System.EventHandler(this.rbOffice365_CheckedChanged);
            // 
            // rbRestoreLocal
            // 
            this.rbRestoreLocal.AutoSize = true;
            this.rbRestoreLocal.BackColor = System.Drawing.Color.Transparent;
            this.rbRestoreLocal.Location = new System.Drawing.Point(225, 1);
            this.rbRestoreLocal.Name = "rbRestoreLocal";
            this.rbRestoreLocal.Size = new System.Drawing.Size(192, 19);
            this.rbRestoreLocal.TabIndex = 5;
            this.rbRestoreLocal.Text = "Restore to your local computer";
            this.rbRestoreLocal.UseVisualStyleBackColor = false;
            this.rbRestoreLocal.CheckedChanged += new System.EventHandler(this.rbOffice365_CheckedChanged);
            // 
            // btnRstBrowseLocalPath
            // 
            this.btnRstBrowseLocalPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRstBrowseLocalPath.BackColor = System.Drawing.Color.Transparent;
            this.btnRstBrowseLocalPath.BorderThicknes = 0;
            this.btnRstBrowseLocalPath.CornerRadius.All = 4;
            this.btnRstBrowseLocalPath.CornerRadius.BottomLeft = 4;
            this.btnRstBrowseLocalPath.CornerRadius.BottomRight = 4;
            this.btnRstBrowseLocalPath.CornerRadius.TopLeft = 4;
            this.btnRstBrowseLocalPath.CornerRadius.TopRight = 4;
            this.btnRstBrowseLocalPath.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnRstBrowseLocalPath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnRstBrowseLocalPath.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnRstBrowseLocalPath.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnRstBrowseLocalPath.CustomStyle.EndPoint1 = 0;
            this.btnRstBrowseLocalPath.CustomStyle.EndPoint2 = 0;
            this.btnRstBrowseLocalPath.CustomStyle.HasMultiColor = false;
            this.btnRstBrowseLocalPath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnRstBrowseLocalPath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnRstBrowseLocalPath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnRstBrowseLocalPath.Enabled = false;
            this.btnRstBrowseLocalPath.FlatAppearance.BorderSize = 0;
            this.btnRstBrowseLocalPath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRstBrowseLocalPath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRstBrowseLocalPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRstBrowseLocalPath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnRstBrowseLocalPath.ForeColor = System.Drawing.Color.White;
            this.btnRstBrowseLocalPath.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnRstBrowseLocalPath.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnRstBrowseLocalPath.ImageStyle.ShowImage = false;
            this.btnRstBrowseLocalPath.Location = new System.Drawing.Point(659, 377);
            this.btnRstBrowseLocalPath.Name = "btnRstBrowseLocalPath";
            this.btnRstBrowseLocalPath.Size = new System.Drawing.Size(32, 22);
            this.btnRstBrowseLocalPath.TabIndex = 7;
            this.btnRstBrowseLocalPath.Text = ". . .";
            this.btnRstBrowseLocalPath.UseVisualStyleBackColor = false;
            this.btnRstBrowseLocalPath.Click += new System.EventHandler(this.btnBrowseLocalLoc_Click);
            // 
            // txtRestoreLocalPath
            // 
            this.txtRestoreLocalPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRestoreLocalPath.BackColor = System.Drawing.Color.White;
            this.txtRestoreLocalPath.Enabled = false;
            this.txtRestoreLocalPath.Location = new System.Drawing.Point(195, 378);
            this.txtRestoreLocalPath.Name = "txtRestoreLocalPath";
            this.txtRestoreLocalPath.ReadOnly = true;
            this.txtRestoreLocalPath.Size = new System.Drawing.Size(458, 21);
            this.txtRestoreLocalPath.TabIndex = 6;
            // 
            // lblLocalRestorePath
            // 
            this.lblLocalRestorePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLocalRestorePath.AutoSize = true;
            this.lblLocalRestorePath.BackColor = System.Drawing.Color.Transparent;
            this.lblLocalRestorePath.Location = new System.Drawing.Point(26, 380);
            this.lblLocalRestorePath.Name = "lblLocalRestorePath";
            this.lblLocalRestorePath.Size = new System.Drawing.Size(191, 15);
            this.lblLocalRestorePath.TabIndex = 114;
            this.lblLocalRestorePath.Text = "Select the local location to restore";
            // 
            // lblOflFilePath
            // 
            this.lblOflFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblOflFilePath.AutoSize = true;
            this.lblOflFilePath.BackColor = System.Drawing.Color.Transparent;
            this.lblOflFilePath.Location = new System.Drawing.Point(26, 292);
            this.lblOflFilePath.Name = "lblOflFilePath";
            this.lblOflFilePath.Size = new System.Drawing.Size(378, 15);
            this.lblOflFilePath.TabIndex = 111;
            this.lblOflFilePath.Text = "Select Office 365 mailbox folder from 'IDOffice365Backup' for restore";
            // 
            // btnBrowseOflFile
            // 
            this.btnBrowseOflFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseOflFile.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseOflFile.BorderThicknes = 0;
            this.btnBrowseOflFile.CornerRadius.All = 4;
            this.btnBrowseOflFile.CornerRadius.BottomLeft = 4;
            this.btnBrowseOflFile.CornerRadius.BottomRight = 4;
            this.btnBrowseOflFile.CornerRadius.TopLeft = 4;
            this.btnBrowseOflFile.CornerRadius.TopRight = 4;
            this.btnBrowseOflFile.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowseOflFile.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnBrowseOflFile.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowseOflFile.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowseOflFile.CustomStyle.EndPoint1 = 0;
            this.btnBrowseOflFile.CustomStyle.EndPoint2 = 0;
            this.btnBrowseOflFile.CustomStyle.HasMultiColor = false;
            this.btnBrowseOflFile.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnBrowseOflFile.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnBrowseOflFile.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnBrowseOflFile.FlatAppearance.BorderSize = 0;
            this.btnBrowseOflFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseOflFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseOflFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseOflFile.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseOflFile.ForeColor = System.Drawing.Color.White;
            this.btnBrowseOflFile.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowseOflFile.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowseOflFile.ImageStyle.ShowImage = false;
            this.btnBrowseOflFile.Location = new System.Drawing.Point(659, 311);
            this.btnBrowseOflFile.Name = "btnBrowseOflFile";
            this.btnBrowseOflFile.Size = new System.Drawing.Size(32, 22);
            this.btnBrowseOflFile.TabIndex = 3;
            this.btnBrowseOflFile.Text = ". . .";
            this.btnBrowseOflFile.UseVisualStyleBackColor = false;
            this.btnBrowseOflFile.Click += new System.EventHandler(this.btnBrowseOflFile_Click);
            // 
            // txtOflFilePath
            // 
            this.txtOflFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOflFilePath.BackColor = System.Drawing.Color.White;
            this.txtOflFilePath.Location = new System.Drawing.Point(29, 312);
            this.txtOflFilePath.Name = "txtOflFilePath";
            this.txtOflFilePath.ReadOnly = true;
            this.txtOflFilePath.Size = new System.Drawing.Size(624, 21);
            this.txtOflFilePath.TabIndex = 2;
            // 
            // lblRestoreProgress
            // 
            this.lblRestoreProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreProgress.AutoSize = true;
            this.lblRestoreProgress.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreProgress.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreProgress.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgress.Location = new System.Drawing.Point(26, 421);
            this.lblRestoreProgress.Name = "lblRestoreProgress";
            this.lblRestoreProgress.Size = new System.Drawing.Size(266, 15);
            this.lblRestoreProgress.TabIndex = 108;
            this.lblRestoreProgress.Text = "Restore operation is in progress, please wait ...";
            this.lblRestoreProgress.Visible = false;
            // 
            // btnRestore
            // 
            this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestore.AutoSize = true;
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.BorderThicknes = 0;
            this.btnRestore.CornerRadius.All = 4;
            this.btnRestore.CornerRadius.BottomLeft = 4;
            this.btnRestore.CornerRadius.BottomRight = 4;
            this.btnRestore.CornerRadius.TopLeft = 4;
            this.btnRestore.CornerRadius.TopRight = 4;
            this.btnRestore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRestore.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.btnRestore.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnRestore.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnRestore.CustomStyle.EndPoint1 = 0;
            this.btnRestore.CustomStyle.EndPoint2 = 0;
            this.btnRestore.CustomStyle.HasMultiColor = false;
            this.btnRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.btnRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestore.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnRestore.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnRestore.ImageStyle.ShowImage = false;
            this.btnRestore.Location = new System.Drawing.Point(601, 420);
            this.btnRestore.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 27);
            this.btnRestore.TabIndex = 9;
            this.btnRestore.Text = "&Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // lvwRstDatabases
            // 
            this.lvwRstDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwRstDatabases.ChkSelectAll = false;
            this.lvwRstDatabases.EnableDynamicColumns = true;
            this.lvwRstDatabases.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwRstDatabases.IsSorting = false;
            this.lvwRstDatabases.Location = new System.Drawing.Point(29, 48);
            this.lvwRstDatabases.Name = "lvwRstDatabases";
            this.lvwRstDatabases.Size = new System.Drawing.Size(661, 225);
            this.lvwRstDatabases.TabIndex = 1;
            // 
            // lblRestoreInfo
            // 
            this.lblRestoreInfo.AutoSize = true;
            this.lblRestoreInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreInfo.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreInfo.Location = new System.Drawing.Point(26, 18);
            this.lblRestoreInfo.Name = "lblRestoreInfo";
            this.lblRestoreInfo.Size = new System.Drawing.Size(325, 16);
            this.lblRestoreInfo.TabIndex = 87;
            this.lblRestoreInfo.Text = "Select the mailboxes that you want to restore";
            // 
            // BTNVIEWERRORLOG
            // 
            this.BTNVIEWERRORLOG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNVIEWERRORLOG.AutoSize = true;
            this.BTNVIEWERRORLOG.BackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.BorderThicknes = 0;
            this.BTNVIEWERRORLOG.CornerRadius.All = 4;
            this.BTNVIEWERRORLOG.CornerRadius.BottomLeft = 4;
            this.BTNVIEWERRORLOG.CornerRadius.BottomRight = 4;
            this.BTNVIEWERRORLOG.CornerRadius.TopLeft = 4;
            this.BTNVIEWERRORLOG.CornerRadius.TopRight = 4;
            this.BTNVIEWERRORLOG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTNVIEWERRORLOG.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.BTNVIEWERRORLOG.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(9, 114, 159);
            this.BTNVIEWERRORLOG.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.BTNVIEWERRORLOG.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.BTNVIEWERRORLOG.CustomStyle.EndPoint1 = 0;
            this.BTNVIEWERRORLOG.CustomStyle.EndPoint2 = 0;
            this.BTNVIEWERRORLOG.CustomStyle.HasMultiColor = false;
            this.BTNVIEWERRORLOG.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.BTNVIEWERRORLOG.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            this.BTNVIEWERRORLOG.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(15, 119, 177);
            this.BTNVIEWERRORLOG.FlatAppearance.BorderSize = 0;
            this.BTNVIEWERRORLOG.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTNVIEWERRORLOG.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.BTNVIEWERRORLOG.ForeColor = System.Drawing.SystemColors.Window;
            this.BTNVIEWERRORLOG.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.BTNVIEWERRORLOG.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.BTNVIEWERRORLOG.ImageStyle.ShowImage = false;
            this.BTNVIEWERRORLOG.Location = new System.Drawing.Point(476, 420);
            this.BTNVIEWERRORLOG.MinimumSize = new System.Drawing.Size(118, 27);
            this.BTNVIEWERRORLOG.Name = "BTNVIEWERRORLOG";
            this.BTNVIEWERRORLOG.Size = new System.Drawing.Size(118, 27);
            this.BTNVIEWERRORLOG.TabIndex = 8;
            this.BTNVIEWERRORLOG.Text = "View Error Log";
            this.BTNVIEWERRORLOG.UseVisualStyleBackColor = false;
            this.BTNVIEWERRORLOG.Visible = false;
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 200;
            this.toolTip1.ShowAlways = true;
            // 
            // Office365Control
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlOffice365Restore);
            this.Controls.Add(this.pnOffice365Backup);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "Office365Control";
            this.Size = new System.Drawing.Size(748, 482);
            this.pnOffice365Backup.ResumeLayout(false);
            this.pnOffice365Backup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlOffice365Restore.ResumeLayout(false);
            this.pnlOffice365Restore.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictRestoreLocal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictRestoreOffice365)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
