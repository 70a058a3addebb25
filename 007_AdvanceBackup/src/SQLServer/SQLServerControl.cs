/*
 * Runs a SQL Server backup-and-restore panel that shows either a backup view or a restore view.
 * Launch is the entry point: it shows a login dialog, then either fills the database list and
 * loads any saved backup set, or asks for a dump folder and requests parsing of each dump file.
 * Parse and restore replies arrive through Instance_MessageReceived, which appends to
 * dmpDetailsList and to the restore list view in the same order, so the two stay aligned by index.
 * A BackgroundWorker runs RestoreDB, which sends one SQLRestore at a time and waits on the
 * volatile restCompleted/restAborted flags; the message handler and the ServerStopped handler are
 * what set those flags. Reset removes the TCP and list-view subscriptions that Launch adds, so
 * Launch must run again before the control is reused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.ComponentModel;
using System.Linq;
using IDComponent.TCP;
using IDComponent.Utility;
using static IDComponent.AdvanceBackup.SQLUserDefinedTypes;
using AppResource = IDComponent.AppResource.ResourceDictionary;
using UserControlUtility = UserControls.Utility.LocalizationUtility;
using UserControls;

namespace AdvanceBackup.SQLServer
{
    public partial class SQLServerControl : UserControl
    {
        #region class members

        /// <summary>
        /// Counter raised for each parsed dump reply, lowered by RemoveDMPFile and reset to 0 by
        /// Reset, so it follows the number of restore list rows.
        /// </summary>
        private int nGlobalindex = 0;
        /// <summary>
        /// Index of the restore row whose details were last copied into the text boxes. When
        /// bRevertSelection is set, the selection handler reselects this row.
        /// </summary>
        int selectedIndex;
        /// <summary>
        /// Worker that runs RestoreDB off the UI thread. The constructor wires it and enables
        /// progress reporting so UpdateProgress can call ReportProgress.
        /// </summary>
        BackgroundWorker bgWorkerRestore;        
        /// <summary>
        /// Numeric codes for the three backup destinations matching the three radio buttons. The
        /// saved set name carries the choice as a suffix instead.
        /// </summary>
        private enum BackupType
        {            
            OnlineBackup = 0,            
            LocalBackup = 1,            
            Both = 2,
        }   
        private Util util = null;
        /// <summary>
        /// Shared field reused by the backup, data and log folder pickers; each click creates a new
        /// dialog before showing it.
        /// </summary>
        private LocalFolderBrowseDialog folderBrowserDialog1;
        /// <summary>
        /// True only while RemoveDMPFile moves the selection after a delete, so the selection
        /// handler does not treat that move as a user change to revert.
        /// </summary>
        private bool bLoading = false;
        /// <summary>
        /// Set by txtDatabaseName_Leave when the database name box is left empty. While it is true,
        /// any selection change snaps back to selectedIndex and returns focus to the name box.
        /// </summary>
        private bool bRevertSelection = false;
        /// <summary>
        /// True when the profile's account type or data center value hides the backup options
        /// panel; decided in Launch from the user profile.
        /// </summary>
        private bool bIsRSyncUser = false;
        /// <summary>
        /// Names of databases the login dialog reported for this server. SaveBackupSet refuses an
        /// incremental set when any checked database other than master, model or msdb is in this
        /// list.
        /// </summary>
        private List<string> SimpleDBList = null;
        private BackupType BackupTypeValue;       
        /// <summary>
        /// Connection details captured from the login dialog in Launch. They are sent with every
        /// parse and restore request, and the server name also forms the backup set name.
        /// </summary>
        private string m_strServerName;
        private string m_strUserName;
        private string m_strPassword;
        /// <summary>
        /// One DMPDetails per dump the service has parsed, in reply order. Its index must match the
        /// row index in lvwRstDatabases, because the selection and leave handlers read entries by
        /// row index.
        /// </summary>
        private List<DMPDetails> dmpDetailsList;

        #endregion class members

        #region Common Events
        /// <summary>
        /// Raised with "1" when a request is sent to the service and with "0" when a service reply
        /// arrives; the login and drive-mapping dialogs' own events are forwarded through it.
        /// </summary>
        public event EventHandler<Util.StatusEventArgs> StopServicePolling;
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// Per-dump outcomes appended by the SQLRestore reply handler; cleared at the start of each
        /// restore run.
        /// </summary>
        private List<SQLRestoreStatus> lstSqlRestoreStatus = new List<SQLRestoreStatus>();
        private string AppPath = string.Empty;
        /// <summary>
        /// Executable names read from resources when the control is built.
        /// </summary>
        private string IB_ID_SQLDBLISTEXE = AppResource.Resources.GetResource("IB_ID_SQLDBLISTEXE");
        private string IB_ID_SQLBACKUPEXE = AppResource.Resources.GetResource("IB_ID_SQLBACKUPEXE");
        //Create required decela statement for file names for SQL Tool
        private string TraceFile = "SQLAttachTraceFile.txt";
        private string OutputLog = "SQLAttachLog.txt";
        /// <summary>
        /// RestoreDB deletes this file in the IBCOMMON folder before the run and again before each
        /// dump is sent.
        /// </summary>
        private string ErrorLog = "SQLErrorAttachFile.txt";
        /// <summary>
        /// Shared between the UI thread, which sets them in the message and server-stopped
        /// handlers, and the worker thread, which polls them in RestoreDB. Marking them volatile
        /// makes each poll read the current value.
        /// </summary>
        private volatile bool restCompleted = true;
        private volatile bool restAborted = false;
        #endregion

        #region --Constructor--
        /// <summary>
        /// InitializeComponent must run first so the designer controls exist. The worker is then
        /// wired to its three handlers, and the profile resource names are read once.
        /// </summary>
        public SQLServerControl()
        {
            InitializeComponent();
            this.bgWorkerRestore = new System.ComponentModel.BackgroundWorker();

            this.bgWorkerRestore.DoWork += new System.ComponentModel.DoWorkEventHandler(bgWorkerRestore_DoWork);
            this.bgWorkerRestore.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgWorkerRestore_ProgressChanged);
            this.bgWorkerRestore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgWorkerRestore_RunWorkerCompleted);
            this.bgWorkerRestore.WorkerReportsProgress = true;
            IBWINIDRIVEINI = AppResource.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = AppResource.Resources.GetResource("ELMERAIDRIVE");
            IBWINSERVERINI = AppResource.Resources.GetResource("IBWINSERVERINI");
            IBCOMMON = AppResource.Resources.GetResource("IBCOMMON");
        }
        #endregion
        #region Public Properties
       
        /// <summary>
        /// Must be set before Launch and before any handler that builds a Util from its paths,
        /// because those handlers dereference it directly.
        /// </summary>
        public AppDetails ApplicationDetails
        {
            get;
            set;
        }

        /// <summary>
        /// True from the moment Restore is clicked until the worker completes, the service stops,
        /// or Reset runs.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }
        #endregion
        #region Common Events

        /// <summary>
        /// Pressing Delete on the restore list removes the first selected dump through
        /// RemoveDMPFile, which asks for confirmation first. Marking the key as handled stops the
        /// list view from processing it further.
        /// </summary>
        private void m_ListViewControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Delete)
                {
                    if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count > 0 && lvwRstDatabases.m_ListViewControl.SelectedIndices.Count > 0)
                    {
                        int nindex = lvwRstDatabases.m_ListViewControl.SelectedIndices[0];
                        RemoveDMPFile(nindex);
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace(util.FormatExceptionData(ex));
            }

        }

        /// <summary>
        /// Copies the selected dump's stored details into the two source boxes and the three
        /// restore boxes. It reads dmpDetailsList at the selected row index, which relies on the
        /// list and the rows having been added and removed together.
        /// </summary>
        private void m_ListViewControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // With more than one row, reselecting the row whose file name is already shown in
                // lblDMPFileName returns early so the boxes are not rewritten. With no selection
                // (the first event of a selection change) it returns too.
                if (lvwRstDatabases.m_ListViewControl.Items.Count > 1)
                {
                    if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count == 0)
                    {
                        return;
                    }
                    string sSelectedContent = lvwRstDatabases.m_ListViewControl.SelectedItems[0].Text;
                    if (!(string.IsNullOrEmpty(sSelectedContent)))
                    {
                        sSelectedContent = Path.GetFileName(sSelectedContent);
                        if (sSelectedContent == lblDMPFileName.Text)
                        {
                            return;
                        }
                    }
                }
                // When the name box was left empty, the selection is forced back to selectedIndex
                // and focus goes to the name box. A delete sets bLoading, which skips this branch
                // so the reselect done by RemoveDMPFile goes through.
                if (bLoading == false && bRevertSelection == true)
                {
                    lvwRstDatabases.m_ListViewControl.Items[selectedIndex].Selected = true;
                    txtDatabaseName.Focus();
                    return;
                }
                string sDataPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sDMPDataPath;
                string sLogPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sDMPLogPath;
                string sDBName = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstDataBaseName;
                string sRstDataPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstDataPath;
                string sRstLogPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstLogPath;


                string sFileName = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sDMPName;
                txtDataFileName.Text = sDataPath;
                txtLogFileName.Text = sLogPath;
                if (!string.IsNullOrEmpty(sDBName))
                {
                    txtDatabaseName.Text = sDBName.TrimStart('[').TrimEnd(']');
                }
                else
                {
                    txtDatabaseName.Text = string.Empty;
                }

                // Stored restore paths end in a file name or a trailing backslash, so cutting at
                // the last backslash gives the folder. "D:\Data\db.mdf" gives "D:\Data".
                // "D:\db.mdf" gives "D:", which is two characters long, so a backslash is added to
                // show "D:\".
                if (!string.IsNullOrEmpty(sRstDataPath))
                {
                    txtRstDataFileName.Text = sRstDataPath.Substring(0, sRstDataPath.LastIndexOf('\\'));
                    if (txtRstDataFileName.Text.Trim().Length == 2)
                    {
                        txtRstDataFileName.Text = txtRstDataFileName.Text + "\\";
                    }
                }
                else
                {
                    txtRstDataFileName.Text = string.Empty;
                }

                if (!string.IsNullOrEmpty(sRstLogPath))
                {
                    txtRstLogFileName.Text = sRstLogPath.Substring(0, sRstLogPath.LastIndexOf('\\'));
                    if (txtRstLogFileName.Text.Trim().Length == 2)
                    {
                        txtRstLogFileName.Text = txtRstLogFileName.Text + "\\";
                    }
                }
                else
                {
                    txtRstLogFileName.Text = string.Empty;
                }

                // Shows only the part after the last backslash. A name with no backslash has
                // LastIndexOf equal to -1, so the whole name is kept.
                lblDMPFileName.Text = sFileName.Substring(sFileName.LastIndexOf("\\") + 1);

                // Remembered as the row to return to if the user later leaves the database name
                // empty.
                selectedIndex = lvwRstDatabases.m_ListViewControl.SelectedIndices[0];
                   
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("m_ListViewControl_SelectedIndexChanged. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Keeps a running byte total of the checked databases. ItemCheck fires before the item's
        /// state changes, so the total is adjusted by the clicked item's size instead of being
        /// summed from CheckedItems.
        /// </summary>
        private void m_ListViewControl_ItemCheck(object sender, ItemCheckEventArgs e)
        {
                  try
                  {
                      long curSelItemSize = 0;
                      long totalDBSize = 0;
                      // The hidden lblTotalSize holds the exact byte count. Until it has been
                      // written, its text is still the designer default "TotalSize", so the total
                      // is read back from the formatted size label instead.
                      if (string.IsNullOrEmpty(lblTotalSize.Text.Trim()) || lblTotalSize.Text == "TotalSize")
                      {
                          totalDBSize = Util.GetSizeinBytes(lblBkpSizeValue.Text.Trim());
                      }
                      else
                      {
                          totalDBSize = (long)Convert.ToUInt64(lblTotalSize.Text.Trim());
                      }
                      // With nothing checked yet, the total starts from 0, ignoring any stale
                      // value. This is the state when the first item is being checked.
                      if (lvwBkpDatabases.m_ListViewControl.CheckedItems.Count == 0)
                      {
                          totalDBSize = 0;
                      }
                      // Column 1 holds the formatted size; it is turned back into bytes. For
                      // example, a total of 1024 plus a newly checked 2048-byte database gives
                      // 3072, and an uncheck subtracts in the same way.
                      curSelItemSize = Util.GetSizeinBytes(lvwBkpDatabases.m_ListViewControl.Items[e.Index].SubItems[1].Text);
                      if (e.NewValue == CheckState.Checked)
                      {
                          totalDBSize = totalDBSize + curSelItemSize;
                      }
                      else if (e.NewValue == CheckState.Unchecked)
                      {
                          totalDBSize = totalDBSize - curSelItemSize;
                      }
                      lblBkpSizeValue.Text = Util.FormatSize(totalDBSize);
                      // The value label is right-aligned to the list's right edge and the caption
                      // is placed 5 pixels to its left, because the value's width changes with its
                      // text.
                      lblBkpSizeValue.Left = lvwBkpDatabases.Right - (lblBkpSizeValue.Width);
                      lblBkpSize.Left = lblBkpSizeValue.Left - lblBkpSize.Width - 5;
                      lblTotalSize.Text = Convert.ToString(totalDBSize);
                      // Pumps pending window messages so the label can repaint before the next
                      // check event, for example during select-all.
                      System.Windows.Forms.Application.DoEvents();
                  }
                  catch (Exception ex)
                  {
                      Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                      util.Write_Trace("m_ListViewControl_ItemCheck. Reason : " + ex.ToString());
                  }
        }
        /// <summary>
        /// Returns false when the checked databases' size, read back from the size label, exceeds
        /// the free space of the destination drive, and shows a message in that case. An empty
        /// destination passes, and any exception fails the check.
        /// </summary>
        private bool CheckIsSpaceAvailable()
        {

            Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {

                string sDriveLetter = string.Empty;
                string sLocalDestination = this.txtBackupDest.Text.Trim();
                if (!string.IsNullOrEmpty(sLocalDestination))
                {
                    // A path starting with a backslash is treated as a network share and mapped
                    // back to its drive letter. Otherwise the first character of the path is taken
                    // as the drive letter.
                    if (sLocalDestination.Trim().StartsWith(@"\"))
                    {
                        sDriveLetter = util.UNCPathToMappedDrive(sLocalDestination);
                    }
                    else
                    {
                        sDriveLetter = sLocalDestination.Substring(0, 1);
                    }
                    DriveInfo di = new DriveInfo(sDriveLetter);
                    long lAccBackupSize = Util.GetSizeinBytes(lblBkpSizeValue.Text.Trim());
                    if (lAccBackupSize > di.AvailableFreeSpace)
                    {
                        UserControls.MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("BKPSET_SIZE_MORE"));
                        return false;
                    }


                }

            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in CheckIsSpaceAvailable, Reason:" + ex.ToString());
                return false;
            }
            return true;

        }
        /// <summary>
        /// Opens a multi-select picker for .dmp files, including network drives, and hands the
        /// chosen paths to LoadSelectedDMPFiles. Any error in the dialog is swallowed.
        /// </summary>
        private void btnBrowseDMP_Click(object sender, EventArgs e)
        {
            try
            {
                LocalFileBrowseDialog localFileBrowseDialog = new LocalFileBrowseDialog();
                localFileBrowseDialog.Filter = "*.dmp";
                localFileBrowseDialog.IsMultiSelect = true;
                localFileBrowseDialog.IncludeNetworkDrive = true;
                localFileBrowseDialog.Caption = string.Format(UserControlUtility.GetLocalizationString("LBLSELDBFILE"), Constants.SQL_BKP_FOLDER);
                if (localFileBrowseDialog.ShowDialog() == DialogResult.OK)
                {
                    LoadSelectedDMPFiles(localFileBrowseDialog.FileNames.ToArray());
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Sends one parse request to the service for each new dump path. The list rows themselves
        /// are added later, when Instance_MessageReceived receives the replies.
        /// </summary>
        private void LoadSelectedDMPFiles(string[] dmpFiles)
        {
            try
            {
                string UncPath = string.Empty;
                string sUncFailureDrives = string.Empty;
                Util util = new Util(Util.GetLocalPath(), Application.StartupPath);
                string sLookupUNCPath = string.Empty;
                string sLocalDrive = string.Empty;

                foreach (string dmpFile in dmpFiles)
                {
                    // A path already in dmpDetailsList, compared exactly and case-sensitively, is
                    // skipped, so adding the same file twice does not create a second row.
                    if (dmpDetailsList != null && dmpDetailsList.Count > 0 &&
                         dmpDetailsList.Any((item)=>item.sDMPName.Equals(dmpFile)))
                    {
                        continue;
                    }

                    // The drive letter is the first character of the path root. For
                    // "E:\x\[Sales].dmp" it is "E".
                    sLocalDrive = Path.GetPathRoot(dmpFile)[0].ToString();
                    // Full SQL Backup filename & path
                    UncPath = util.GetUNCPath(dmpFile);
                    // For a dump on a mapped network drive, the drive-mapping dialog is shown once
                    // per drive. sUncFailureDrives collects letters as "E::" so later files on the
                    // same drive skip the dialog and reuse the last sLookupUNCPath. If the dialog
                    // is cancelled, that file is skipped.
                    if (UncPath.StartsWith(@"\\") && !sUncFailureDrives.Contains(sLocalDrive))
                    {
                        sLookupUNCPath = util.LetterToUNCPath(sLocalDrive);

                        sUncFailureDrives = sUncFailureDrives + sLocalDrive + "::";
                        util.Write_Trace("LoadSelectedDMPFiles(): UncPath before opening form: " + sLookupUNCPath);
                        DiskImageMapDetails mapDriveDetails = new DiskImageMapDetails(sLocalDrive, sLookupUNCPath);
                        mapDriveDetails.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                        DialogResult StDetailsResult = mapDriveDetails.ShowDialog();
                        mapDriveDetails.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                        if (StDetailsResult != DialogResult.OK)
                        {
                            MessageBoxForm.Show("Unable to get the UNC path for drive: " + sLocalDrive);                            
                            continue;
                        }
                    }
                    // The parse request carries the login details, the UNC form of the dump path
                    // and the share looked up for its drive. The polling event with "1" follows
                    // each send.
                    TCPClientWrapper.Instance.SendMessage(new SQLParseDMP(m_strUserName, m_strPassword, m_strServerName, UncPath, sLookupUNCPath));
                    if (StopServicePolling != null)
                    {
                        StopServicePolling(this, new Util.StatusEventArgs("1"));
                    }
                }

            }
            catch (System.Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("LoadSelectedDMPFiles. Reason : " + ex.ToString());

            }
        }

        /// <summary>
        /// Writes the edited name and restore folders back into the matching dmpDetailsList entry,
        /// keyed by the selected row's text, which is the full dump path.
        /// </summary>
        private void SaveDatabaseDetails()
        {
            try
            {
                Thread.Sleep(500);
                if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count > 0)
                {
                    // A backslash is added to each folder so the stored value ends in a separator.
                    // Later code cuts at the last backslash: "D:\Data" is stored as "D:\Data\" and
                    // cut back to "D:\Data".
                    Savedatabasedetails(ref dmpDetailsList, lvwRstDatabases.m_ListViewControl.SelectedItems[0].Text, txtDatabaseName.Text, txtRstDataFileName.Text + "\\", txtRstLogFileName.Text + "\\");
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("SaveDatabaseDetails. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Entry point. It shows the SQL login and returns false if the login is cancelled. It then
        /// sets up columns and handlers and fills either the backup view (isBackup) or the restore
        /// view. IsFromLocalBackup preselects local backup onto the portable drive. Returns true
        /// once the chosen view is ready, and false on any error.
        /// </summary>
        public bool Launch(bool isBackup, bool IsFromLocalBackup)
        {
            util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;
                SQLLogin dlg = null;
                List<DatabaseDetail> databases = null;
                lblBkpSizeValue.Text = "0 B";
                IsRestoreInProgress = false;

                dlg = new SQLLogin();
                dlg.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(sqlLogin_StopServicePolling);
                dlg.ApplicationDetails = ApplicationDetails;
                // Only an OK login supplies the database list, the server credentials and the list
                // of databases used for the incremental check. Those credentials are then used by
                // every later save, parse and restore.
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    databases = dlg.Databases;
                    m_strServerName = dlg.ServerName;
                    m_strUserName = dlg.UserName;
                    m_strPassword = dlg.Password;
                    this.SimpleDBList = new List<string>();
                    this.SimpleDBList = dlg.SimpleDbList;
                }
                else
                {
                    return false;
                }
                lvwRstDatabases.m_ListViewControl.HideSelection = false;
                dlg.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(sqlLogin_StopServicePolling); 
                lvwBkpDatabases.chk_Selectall.Visible = true;
                lvwBkpDatabases.m_ListViewControl.CheckBoxes = true;
                lvwBkpDatabases.m_ListViewControl.Columns.Clear();
                lvwBkpDatabases.m_ListViewControl.Columns.Add(UserControlUtility.GetLocalizationString("LVW_COL_DBNAME"), 417);
                lvwBkpDatabases.m_ListViewControl.Columns.Add(UserControlUtility.GetLocalizationString("MAINUI_BCKUPSET_HEADER_SIZE"), 250);

                // The handler is removed before it is added, so repeated Launch calls leave
                // exactly one subscription and each check is not counted twice. The KeyDown
                // handler below uses the same pattern.
                try
                {
                    lvwBkpDatabases.m_ListViewControl.ItemCheck -= new ItemCheckEventHandler(m_ListViewControl_ItemCheck);
                }
                catch
                {
                    //nothing to do.
                }
                lvwBkpDatabases.m_ListViewControl.ItemCheck += new ItemCheckEventHandler(m_ListViewControl_ItemCheck);

                lvwRstDatabases.m_ListViewControl.Columns.Clear();
                lvwRstDatabases.m_ListViewControl.CheckBoxes = false;
                lvwRstDatabases.m_ListViewControl.Columns.Add(UserControlUtility.GetLocalizationString("LVW_COL_DB_BKPFILE"), 317);
                lvwRstDatabases.m_ListViewControl.Columns.Add(UserControlUtility.GetLocalizationString("MAINUI_BCKUPSET_HEADER_SIZE"), 112);
                lvwRstDatabases.m_ListViewControl.Columns.Add(UserControlUtility.GetLocalizationString("LVW_COL_MOD_DATE"), 143);
                lvwRstDatabases.m_ListViewControl.Columns.Add(UserControlUtility.GetLocalizationString("LV_STATUS"), 119);

                lvwRstDatabases.m_ListViewControl.SelectedIndexChanged += new EventHandler(m_ListViewControl_SelectedIndexChanged);
                lvwRstDatabases.m_ListViewControl.KeyDown -= new KeyEventHandler(m_ListViewControl_KeyDown); lvwRstDatabases.m_ListViewControl.KeyDown += new KeyEventHandler(m_ListViewControl_KeyDown);
                lvwRstDatabases.m_ListViewControl.MultiSelect = false;

               
                // Backup view. Reads the account type and data center from the user profile to
                // decide whether the destination options panel is shown, then lays out controls
                // relative to one another in a chain.
                if (isBackup)
                {
                    string Acctype = string.Empty;
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref Acctype);
                    string strDatacenter = string.Empty;
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref strDatacenter);
                    if (Acctype == "BRABERIX" || strDatacenter.ToLowerInvariant() == "privatecloud")
                    {
                        bIsRSyncUser = true;
                        pnlBackupOptions.Hide();
                    }
                    else
                    {
                        bIsRSyncUser = false;
                        pnlBackupOptions.Show();
                    }
                    // Each position is derived from an earlier one: the schedule button sits 30
                    // pixels below the destination box, and the options panel sits 10 pixels below
                    // the top message. Changing one control's position therefore moves the ones
                    // after it.
                    btnSqlBkpSchNow.Top = txtBackupDest.Bottom + 30;
                    lblTopMessage.Top = 15;
                    pnlBackupOptions.Top = lblTopMessage.Bottom + 10;
                    pnlSqlBackup.BringToFront();
                    pnlSqlBackup.Visible = true;
                    pnlSqlRestore.Visible = false;
                    pictOnlineBkpHelp.Left = rbOnlineBkp.Right + 4;
                    rbLocalBkp.Left = pictOnlineBkpHelp.Right + 80;
                    cmbLocalEncrypt.Left = rbLocalBkp.Right + 4;
                    pictLocalBkpHelp.Left = cmbLocalEncrypt.Right + 4;
                    // Selecting index 1, encryption, raises cmbLocalEncrypt_SelectedIndexChanged,
                    // which clears the destination and enables browsing before the radio-button
                    // logic below runs.
                    cmbLocalEncrypt.SelectedIndex = 1;
                    this.txtBackupDest.Left = this.lblSQLLocalBkpPath.Right + 5;
                    this.btnBrowsePath.Top = this.txtBackupDest.Top - 1;
                    this.btnBrowsePath.Left = lvwBkpDatabases.Right - this.btnBrowsePath.Width;
                    this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;
                    this.lblBkpSizeValue.Left = this.lblBkpSize.Right + 5;
                    this.btnDeleteBkpset.Left = this.btnSaveBkpset.Right + 5;
                    this.btnSaveBkpset.Top = this.btnDeleteBkpset.Top = this.btnSqlBkpSchNow.Top;
                    this.lblBkpSizeValue.Left = lvwBkpDatabases.Right - (lblBkpSizeValue.Width);
                    this.lblBkpSize.Left = lblBkpSizeValue.Left - lblBkpSize.Width - 5;
                    pnlBackupType.Location = new Point(lvwBkpDatabases.Left - 4, lvwBkpDatabases.Bottom + 5); 
                    // Coming from local backup, only the first character of the profile's
                    // PortableDrive value is used. A value starting with "E" gives "E:\", and
                    // browsing is locked to that drive.
                    if (IsFromLocalBackup)
                    {
                        rbLocalBkp.Checked = true;
                        string PortableDrive = string.Empty;
                        
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref PortableDrive);
                        if (PortableDrive.Length > 0)
                        {
                            PortableDrive = PortableDrive[0].ToString();
                            txtBackupDest.Text = PortableDrive + ":\\";
                            btnBrowsePath.Enabled = false;
                        }
                    }
                    else
                    {
                        rbOnlineBkp.Checked = true;
                    }
                }
                else
                {
                    // Restore view. It starts with an empty details list and subscribes to service
                    // replies and server stops. Reset and the cancel path remove these
                    // subscriptions again.
                    dmpDetailsList = new List<DMPDetails>();
                    TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(Instance_MessageReceived);
                    TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(Instance_ServerStopped);
                    string sPath = string.Empty;

                    List<string> filesToRestore = new List<string>();

                    try
                    {
                        LocalFolderBrowseDialog folderBrowserDialog1 = new LocalFolderBrowseDialog();
                        folderBrowserDialog1.IncludeNetworkDrive = true;
                        folderBrowserDialog1.Caption = string.Format(UserControlUtility.GetLocalizationString("MSG_SQL_SEL_BKP_DIR"), Constants.SQL_BKP_FOLDER);
                        // Repeats the folder picker until the chosen folder's last path segment
                        // equals SQL_BKP_FOLDER. If the picker is cancelled, it unsubscribes from
                        // the service and returns false. Forward slashes are turned into
                        // backslashes before the check.
                        do
                        {
                            folderBrowserDialog1.Refresh();
                            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                            {
                                sPath = folderBrowserDialog1.SelectedFolder.Replace('/', '\\').Trim();
                                if (!sPath.EndsWith(Constants.SQL_BKP_FOLDER))
                                {
                                    MessageBoxForm.Show(string.Format(UserControlUtility.GetLocalizedMessage("MSG_SQL_SEL_BKP_DIR"), Constants.SQL_BKP_FOLDER));
                                }
                            }
                            else
                            {
                                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                                TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
                                return false;
                            }
                        }
                        while (sPath.Substring(sPath.LastIndexOf("\\") + 1) != Constants.SQL_BKP_FOLDER);
                    }
                    catch
                    {
                    }

                    //Check backup restore for multiple DMP files
                    if (File.Exists(sPath + "\\Sqlbackup.ini"))
                    {

                        // Sqlbackup.ini in the chosen folder lists instances, and under each
                        // instance it lists databases. Both lists are separated by the character
                        // with code 8. sInstance is reused to receive each instance's database
                        // list, which is safe because the instance list was already split into
                        // InstArr.
                        string sInstance = string.Empty;
                        string sPathTemp = string.Empty;
                        util.ReadUserProfile(sPath + "\\", "Sqlbackup.ini", "BackupInstance", "Instance", ref sInstance);
                        if (!string.IsNullOrEmpty(sInstance))
                        {
                            string[] InstArr = sInstance.Split(new char[] { (char)(8) }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string inst in InstArr)
                            {
                                util.ReadUserProfile(sPath + "\\", "Sqlbackup.ini", inst, "BackupDB", ref sInstance);

                                if (!string.IsNullOrEmpty(sInstance))
                                {
                                    string[] DBArr = sInstance.Split(new char[] { (char)(8) }, StringSplitOptions.RemoveEmptyEntries);
                                    foreach (string db in DBArr)
                                    {
                                        // Slashes in an instance name become spaces to form the
                                        // subfolder. Instance "HOST\SQLEXPRESS" and database
                                        // "Sales" give "<folder>\HOST
                                        // SQLEXPRESS\Sales\[Sales].dmp", and only files that exist
                                        // are queued.
                                        sPathTemp = inst.Replace(@"\", " ");
                                        sPathTemp = sPathTemp.Replace("/", " ");
                                        if (File.Exists(sPath + "\\" + sPathTemp + "\\" + db + "\\[" + db + "].dmp"))
                                        {
                                            filesToRestore.Add(sPath + "\\" + sPathTemp + "\\" + db + "\\[" + db + "].dmp");
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without the ini file, only the top level of the folder is scanned, and
                        // only files whose names end in "].dmp" are queued.
                        string[] files = Directory.GetFiles(sPath + "\\");
                        foreach (string fitem in files)
                        {
                            if (fitem.EndsWith("].dmp"))
                            {
                                filesToRestore.Add(fitem);
                            }
                        }
                    }
                    // Sends parse requests for every queued dump before the restore panel is
                    // shown. The rows fill in as replies arrive.
                    LoadSelectedDMPFiles(filesToRestore.ToArray());

                    pnlSqlRestore.BringToFront();
                    pnlSqlRestore.Visible = true;
                    pnlSqlBackup.Visible = false;
                    btnBrowseDMP.Top = lvwRstDatabases.Bottom + 10;
                    lblRestoreProgress.Top = tableLayoutPanel1.Bottom + 10;
                }
                this.BringToFront();
                if (isBackup)
                {
                    lvwBkpDatabases.m_ListViewControl.Items.Clear();
                    if (databases != null && databases.Count > 0)
                    {
                        databases.ForEach((database) =>
                            {
                                // tempdb is left out of the backup list whatever its case or
                                // padding.
                                if (database.Name.Trim().ToLowerInvariant() != "tempdb")
                                {
                                    ListViewItem listviewitem = new ListViewItem();
                                    listviewitem.Text = database.Name;
                                    long size = 0;
                                    // The reported size is parsed as a whole number and multiplied
                                    // by 1024 before formatting, so "2048" is shown as the
                                    // formatted size of 2097152 bytes. Text that fails to parse
                                    // counts as 0.
                                    long.TryParse(database.Size, out size);
                                    listviewitem.SubItems.Add(Util.FormatSize(size * 1024));
                                    lvwBkpDatabases.m_ListViewControl.Items.Add(listviewitem);
                                }
                            });

                        // The set name is SQL_BKPSET followed by the server name in parentheses,
                        // with each backslash replaced by "##". "HOST\SQLEXPRESS" becomes
                        // "(HOST##SQLEXPRESS)".
                        LoadSQLBkpSetContent(string.Format("{0}({1})", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##")));
                    }
                }
                // Both radio handlers are called directly so whichever destination is checked
                // applies its label, encryption state and saved set. Each handler does nothing
                // unless its own button is checked.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalBackup_CheckedChanged(null, null);
                return true;
            }
            catch (System.Exception ex)
            {
                util.Write_Trace("Error in SQL Launch. Reason : " + ex.ToString());
                return false;
            }
            finally
            {
                // The parent's cursor is reset on every exit path, including the early returns for
                // a cancelled login or a cancelled folder pick.
                Parent.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Forwards the login dialog's polling signal to this control's own subscribers.
        /// </summary>
        void sqlLogin_StopServicePolling(object sender, Util.StatusEventArgs e)
        {
            if (StopServicePolling != null)
            {
                StopServicePolling(this, e);
            }
        }

        /// <summary>
        /// When the service stops, this both aborts and releases RestoreDB's wait loop, so the
        /// worker returns without sending further dumps. It also re-enables the restore controls
        /// and clears the in-progress state.
        /// </summary>
        void Instance_ServerStopped(object sender, EventArgs e)
        {
            restAborted = true;
            restCompleted = true;
            EnableDisableCtrl(true);
            lblRestoreProgress.Visible = false;
            IsRestoreInProgress = false;
        }

        /// <summary>
        /// Service replies may arrive on another thread, so the call is re-posted to the UI thread
        /// with Invoke before any control is touched. Every AdvanceBackupResponse first raises the
        /// polling event with "0".
        /// </summary>
        void Instance_MessageReceived(object sender, TCPMessage message)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new SQLLogin.ParameterizedMethodInvoker(Instance_MessageReceived), new object[] { sender, message });
                }
                else
                {
                    if (message is AdvanceBackupResponse)
                    {
                        if (StopServicePolling != null)
                        {
                            StopServicePolling(this, new Util.StatusEventArgs("0"));
                        }
                        AdvanceBackupResponse response = message as AdvanceBackupResponse;

                        switch (response.CommandType)
                        {
                            // A parse reply appends its DMPDetails and then a list row in the same
                            // order, so dmpDetailsList[i] always describes row i. The newest row
                            // is selected, which shows its details.
                            case IDComponent.TCP.AdvanceCommands.SQLParseDMP:
                                if (response.Response is DMPDetails)
                                {
                                    DMPDetails tmpDmpDetails = response.Response as DMPDetails;
                                    dmpDetailsList.Add(tmpDmpDetails);
                                    if (!string.IsNullOrEmpty(tmpDmpDetails.sDMPName))
                                    {
                                        lblDMPFileName.Text = tmpDmpDetails.sDMPName.Substring(tmpDmpDetails.sDMPName.LastIndexOf("\\") + 1);
                                    }
                                    txtDataFileName.Text = tmpDmpDetails.sDMPDataPath;
                                    txtLogFileName.Text = tmpDmpDetails.sDMPLogPath;
                                    // The stored name carries one character at each end that is
                                    // stripped here, so "[Sales]" is shown as "Sales". Names
                                    // shorter than two characters are left unshown.
                                    if (tmpDmpDetails.sRstDataBaseName != null && tmpDmpDetails.sRstDataBaseName.Length >= 2)
                                    {
                                        txtDatabaseName.Text = tmpDmpDetails.sRstDataBaseName.Substring(1, tmpDmpDetails.sRstDataBaseName.Length - 2);
                                    }

                                    if (tmpDmpDetails.sRstDataPath != null)
                                    {
                                        // Same folder cut as in the selection handler, with "D:"
                                        // widened to "D:\". A folder that does not exist on this
                                        // machine is shown as empty rather than as the path
                                        // recorded in the dump.
                                        string sRstDataPath = tmpDmpDetails.sRstDataPath.Substring(0, tmpDmpDetails.sRstDataPath.LastIndexOf('\\'));
                                        if (sRstDataPath.Trim().Length == 2)
                                        {
                                            sRstDataPath = sRstDataPath + "\\";
                                        }
                                        if (Directory.Exists(sRstDataPath))
                                        {
                                            txtRstDataFileName.Text = sRstDataPath;
                                        }
                                        else
                                        {
                                            txtRstDataFileName.Text = string.Empty;
                                        }
                                    }

                                    if (tmpDmpDetails.sRstLogPath != null)
                                    {
                                        string sRstLogPath = tmpDmpDetails.sRstLogPath.Substring(0, tmpDmpDetails.sRstLogPath.LastIndexOf('\\'));
                                        if (sRstLogPath.Trim().Length == 2)
                                        {
                                            sRstLogPath = sRstLogPath + "\\";
                                        }
                                        if (Directory.Exists(sRstLogPath))
                                        {
                                            txtRstLogFileName.Text = sRstLogPath;
                                        }
                                        else
                                        {
                                            txtRstLogFileName.Text = string.Empty;
                                        }
                                    }

                                    nGlobalindex++;
                                    ListViewItem lv = new ListViewItem();

                                    // Full SQL Backup filename & path
                                    lv.Text = tmpDmpDetails.sDMPName;
                                    if (File.Exists(tmpDmpDetails.sDMPName))
                                    {
                                        FileInfo fi = new FileInfo(tmpDmpDetails.sDMPName);
                                        long nBytesFileSize = Convert.ToInt64(fi.Length);
                                        string sFileSize = Util.FormatSize(nBytesFileSize);
                                        string sFileModifiedTime = System.IO.File.GetLastWriteTime(tmpDmpDetails.sDMPName).ToString();

                                        lv.SubItems.Add(sFileSize);
                                        lv.SubItems.Add(sFileModifiedTime);
                                        lv.SubItems.Add(string.Empty);
                                    }
                                    else
                                    {
                                        lv.SubItems.Add(string.Empty);
                                        lv.SubItems.Add(string.Empty);
                                        lv.SubItems.Add(string.Empty);
                                    }
                                    // Inserting at Count appends, keeping the row index equal to
                                    // the details index. A dump that no longer exists gets three
                                    // empty cells, so the status column is always sub-item 3.
                                    lvwRstDatabases.m_ListViewControl.Items.Insert(lvwRstDatabases.m_ListViewControl.Items.Count, lv);

                                    if (lvwRstDatabases.m_ListViewControl.Items.Count > 0)
                                    {
                                        lvwRstDatabases.m_ListViewControl.Items[lvwRstDatabases.m_ListViewControl.Items.Count - 1].Selected = true;
                                        lvwRstDatabases.m_ListViewControl.Focus();
                                    }
                                }
                                break;
                            // A restore reply finds the row whose text equals the dump path in the
                            // reply, writes Completed or Failed into the status column and records
                            // the outcome. Setting restCompleted releases RestoreDB to send the
                            // next dump.
                            case IDComponent.TCP.AdvanceCommands.SQLRestore:
                                string strStatusResponse = string.Empty;
                                SQLRestoreStatus restoreStatus = new SQLRestoreStatus();
                                if (response.IsSuccess)
                                {
                                    strStatusResponse = "Completed";
                                }
                                else
                                {
                                    strStatusResponse = "Failed";
                                }

                                string dmpfile = response.Response.ToString();
                                int index = lvwRstDatabases.m_ListViewControl.Items.Cast<ListViewItem>()
                                 .Where(item => item.Text.Equals(dmpfile)).Select(item => lvwRstDatabases.m_ListViewControl.Items.IndexOf(item)).FirstOrDefault();
                                lvwRstDatabases.m_ListViewControl.Items[index].SubItems[3].Text = strStatusResponse;
                                restoreStatus.DBName = lvwRstDatabases.m_ListViewControl.Items[index].Text.Trim();
                                restoreStatus.Status = strStatusResponse;
                                lstSqlRestoreStatus.Add(restoreStatus);
                                restCompleted = true;
                                break;

                            default:
                                break;
                        }
                    }
                    else if (message is TCPCommand)
                    {
                        // SQL lock screen
                        TCPCommand command = message as TCPCommand;

                        // A FlagScreen command switches this control's cursor: "1" shows the wait
                        // cursor, and any other content restores the default.
                        if (command != null && command.Command == Commands.FlagScreen)
                        {
                            if (command.Contents == "1")
                            {
                                this.Cursor = Cursors.WaitCursor;
                            }
                            else
                            {
                                this.Cursor = Cursors.Default;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQLServerControl.Instance_MessageReceived: " + ex.ToString());
            }
        }

        /// <summary>
        /// Fills the backup view from the saved set named sBkpSetName. All checks are cleared
        /// first, then the destination, the backup type and either every database or the listed
        /// ones are checked. Clearing and rechecking raise ItemCheck, which rebuilds the size
        /// total.
        /// </summary>
        private void LoadSQLBkpSetContent(string sBkpSetName)
        {
            string sSelectAll = string.Empty;

            try
            {
                (from ListViewItem item in lvwBkpDatabases.m_ListViewControl.Items.OfType<ListViewItem>().ToList()
                 select item).ToList().ForEach((item) => { item.Checked = false; });

                // An empty content map leaves the view unchecked with a "0 B" size. Only keys that
                // are present overwrite the destination, the backup type and the database choice.
                var sBkpContent = util.GetSQLBackupsetContent(ApplicationDetails.UserName, sBkpSetName);
                lblBkpSizeValue.Text = "0 B";

                if (sBkpContent.Count > 0)
                {
                    if (sBkpContent["LocalPath"] != null)
                    {
                        txtBackupDest.Text = sBkpContent["LocalPath"].ToString();
                    }
                    if (sBkpContent["SelectAll"] != null)
                    {
                        sSelectAll = sBkpContent["SelectAll"].ToString();
                    }
                    if (sBkpContent["BackupType"] != null)
                    {
                        if (sBkpContent["BackupType"].ToString().Trim().ToLower() == "inc")
                        {
                            rbInc.Checked = true;
                        }
                        else
                        {
                            rbDiff.Checked = true;
                        }
                    }
                    // When SelectAll matches SELECTALLTRUE, every row is checked and the stored
                    // database list is ignored. Otherwise only rows whose text exactly matches a
                    // stored name are checked.
                    if (sSelectAll.Trim().ToLower().Equals(Constants.SELECTALLTRUE))
                    {
                        lvwBkpDatabases.chk_Selectall.Checked = true;
                        (from ListViewItem item in lvwBkpDatabases.m_ListViewControl.Items.OfType<ListViewItem>().ToList()
                         select item).ToList().ForEach((item) => { item.Checked = true; });
                    }
                    else
                    {
                        if (sBkpContent["Databases"] != null && sBkpContent["Databases"] is string[])
                        {
                            string[] sbkpDBArr = sBkpContent["Databases"] as string[];
                            foreach (ListViewItem item in lvwBkpDatabases.m_ListViewControl.Items)
                            {
                                if (new List<string>(sbkpDBArr).Contains(item.Text))
                                {
                                    item.Checked = true;
                                }
                            }

                        }
                    }
                }

                // Save and Delete become visible only when the user's saved SQL sets include the
                // name without any "[Local]" or "[Both]" suffix. Otherwise they keep the hidden
                // state Launch gave them.
                List<string> sbkpsetlist = new List<string>();
                int BackupSetType = Convert.ToInt32(IDComponent.Utility.BackupSetType.MSSQLServer);
                util.ReadXMLBackupset(ApplicationDetails.UserName, ref sbkpsetlist, BackupSetType);
                if (sbkpsetlist.Count > 0)
                {
                    if (sbkpsetlist.Contains(string.Format("{0}({1})", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##"))))
                    {
                        btnSaveBkpset.Visible = true;
                        btnDeleteBkpset.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("Error in LoadSQLBkpSetContent. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Saves the set first; only if that succeeds does it raise LaunchSchedulerScreen with the
        /// set name plus the destination suffix and whether the backup is local-only.
        /// </summary>
        private void btnSqlBkpSchNow_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveBackupSet())
                {
                    string sBkpSetCloudDest = string.Format("{0}({1})", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##"));
                    if (rbLocalBkp.Checked)
                    {
                        sBkpSetCloudDest += "[Local]";
                    }
                    else if (rbBothBackup.Checked)
                    {
                        sBkpSetCloudDest += "[Both]";
                    }
                    if (LaunchSchedulerScreen != null)
                    {
                        LaunchSchedulerScreen(new ScheduleEventArgs() { BackupSet = sBkpSetCloudDest, IsLocalBackup=rbLocalBkp.Checked });
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQL btnSqlBkpSchNow_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Validates the view, then writes the set name to the backup-set XML and a text file with
        /// the server, user, encrypted password, destination, type, select-all flag and one
        /// database per line. Each failure shows a message and returns false.
        /// </summary>
        private bool SaveBackupSet()
        {
            try
            {
                // Checks run in order: a destination is set, its drive is ready, at least one
                // database is checked, and there is enough space. The first failing check shows
                // its message and stops the save.
                List<string> sMstDBList = new List<string>() { "master", "model", "msdb" };
                string strDBLst = string.Empty;
                int k = 0;
                int iMaxLength = 10;
                string strBkpset = string.Empty;
                string strLocalBkpDest = this.txtBackupDest.Text.ToString();
                if (string.IsNullOrEmpty(strLocalBkpDest))
                {
                    MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_SEL_SQL"));
                    return false;
                }

                if (!Util.IsDriveReady(strLocalBkpDest))
                {
                    MessageBoxForm.Show(string.Format(UserControlUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"), strLocalBkpDest.Substring(0, 3)), ELMERAIDRIVE);
                    return false;
                }
                if (lvwBkpDatabases.m_ListViewControl.CheckedItems.Count <= 0)
                {
                    MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_SEL_DB"));
                    return false;
                }
                if (!CheckIsSpaceAvailable())
                {
                    return false;
                }
                List<string> sSelDBTobkp = new List<string>();

                foreach (ListViewItem item in lvwBkpDatabases.m_ListViewControl.CheckedItems)
                {
                    if (item != null)
                    {
                        sSelDBTobkp.Add(item.Text);
                    }
                    // For an incremental set, any checked database that is also in SimpleDBList,
                    // except master, model and msdb, is collected. k counts all such databases,
                    // but only the first 10 names are added to the message text.
                    if (rbInc.Checked)
                    {
                        foreach (string db in SimpleDBList)
                        {
                            if (item.Text.Trim().ToLower() == db.Trim().ToLower() && !sMstDBList.Contains(item.Text.Trim().ToLower()))
                            {
                                if (k < iMaxLength)
                                {
                                    strDBLst = strDBLst + item.Text.Trim() + "; ";
                                }
                                k++;
                            }
                        }
                    }

                }

                if (!string.IsNullOrEmpty(strDBLst))
                {
                    strDBLst = strDBLst.TrimEnd(';');
                    // With 12 such databases, ten names are shown followed by " [. . .]". Any
                    // database in this list blocks the save.
                    if (k > iMaxLength)
                    {
                        strDBLst = strDBLst + " [. . .]";
                    }
                    MessageBoxForm.Show(string.Format("Following databases are in Simple recovery model.\nTo Support Incremental backup, Please change the\nrecovery model of database to Bulk-logged or Full.\n\n{0}", strDBLst));
                    return false;
                }

                // The drive letter is the first character of the destination. A destination on a
                // network drive must have a UNC path and must pass the drive-mapping dialog, or
                // the save is refused.
                string sDriveLetter = strLocalBkpDest[0].ToString();
                string sDriveLayout = strLocalBkpDest.Substring(0, 2);

                DriveInfo di = new DriveInfo(sDriveLetter);

                if (di.DriveType == DriveType.Network)
                {
                    string UncPath = util.LetterToUNCPath(sDriveLetter);
                    if (string.IsNullOrEmpty(UncPath.Trim()))
                    {
                        MessageBoxForm.Show("Unable to get the UNC path for destination drive: " + sDriveLetter);
                        return false;
                    }
                    DiskImageMapDetails mapDriveDetails = new DiskImageMapDetails(sDriveLetter, UncPath);
                    mapDriveDetails.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                    DialogResult StDetailsResult = mapDriveDetails.ShowDialog();
                    mapDriveDetails.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                    if (StDetailsResult != DialogResult.OK)
                    {
                        return false;
                    }

                }

                string strSelectallTag = lvwBkpDatabases.chk_Selectall.Checked ? Constants.SELECTALLTRUE : Constants.SELECTALLFALSE;
                string sBkpSet = string.Format("{0}({1})", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##"));

                // A local-only set gets the "[Local]" suffix. If encryption is selected, the user
                // must answer Yes to a confirmation, and the encryption choice is then stored in
                // the profile as SQLServerLocalEnc. The "Both" button gets "[Both]".
                if (rbLocalBkp.Checked)
                {
                    if (cmbLocalEncrypt.SelectedIndex == 1 && UserControls.MessageBoxForm.Show("Would you like to encrypt the local backup data?", UserControls.MessageBoxFormButtons.YesNo) == DialogResult.No)
                    {
                        return false;
                    }

                    sBkpSet += "[Local]";
                    util.WriteUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SQLServerLocalEnc", Convert.ToString(cmbLocalEncrypt.SelectedIndex));
                }
                else if (rbBothBackup.Checked)
                {
                    sBkpSet += "[Both]";
                }

                if (util.WriteBackupSetXML(sBkpSet, ApplicationDetails.UserName, BackupSetType.MSSQLServer))
                {
                    // The file is built one line at a time with CRLF separators. The password
                    // passes through Util.EncryptPwd first, and BackupType is "diff" or "inc" from
                    // the radio buttons.
                    string bkpSetContents = string.Format("Server={0}", m_strServerName);
                    bkpSetContents = string.Format("{0}\r\n{1}", bkpSetContents, "Username=" + m_strUserName);
                    bkpSetContents = string.Format("{0}\r\n{1}", bkpSetContents, "Password=" + Util.EncryptPwd(m_strPassword));
                    bkpSetContents = string.Format("{0}\r\n{1}", bkpSetContents, "LocalPath=" + strLocalBkpDest);
                    bkpSetContents = string.Format("{0}\r\n{1}", bkpSetContents, "BackupType=" + (rbDiff.Checked ? "diff" : "inc"));
                    bkpSetContents = string.Format("{0}\r\n{1}", bkpSetContents, "SelectAll=" + strSelectallTag);
                    bkpSetContents = string.Format("{0}\r\n{1}", bkpSetContents, string.Join(System.Environment.NewLine, sSelDBTobkp.ToArray()));

                    string bkpSetFileName = util.GetBackupsetFilename(sBkpSet, ApplicationDetails.UserName, false);

                    if (!util.WriteFile(string.Format("{0}\\{1}\\{2}\\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), bkpSetFileName + "_bkpdata.txt", bkpSetContents, System.Text.Encoding.Unicode))
                    {

                        MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSET"));
                        return false;
                    }
                }
                else
                {
                    MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSETXML"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQL SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }
            return true;
        }

        void MapDriveDetails_StopServicePolling(object sender, Util.StatusEventArgs e)
        {
            if (StopServicePolling != null)
            {
                StopServicePolling(this, e);
            }
        }

        /// <summary>
        /// Restores every row in the list, not just the selected one. It clears old statuses and
        /// the error file, disables editing, and passes the dump paths to the worker.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvwRstDatabases.m_ListViewControl.Items.Count <= 0)
                {
                    MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_SEL_DMP_RST"));
                    return;
                }

                List<string> dmpList = new List<string>();
                // The paths are copied into a separate list so the worker thread reads that list
                // instead of the list view.
                foreach (ListViewItem item in lvwRstDatabases.m_ListViewControl.Items)
                {
                    dmpList.Add(item.Text);
                }

                lblRestoreProgress.Visible = true;
                BTNVIEWERRORLOG.Visible = false;
                IsRestoreInProgress = true;
                string sErrFileName = "\\SQLRestoreError.txt";
                string sFilWithPath = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", sErrFileName);


                Util.Delete(false, sFilWithPath);

                foreach (ListViewItem item in lvwRstDatabases.m_ListViewControl.Items)
                {
                    item.SubItems[3].Text = string.Empty;
                }

                lstSqlRestoreStatus.Clear();
                restAborted = false;
                EnableDisableCtrl(false);
                // Starts RestoreDB on the worker thread. The controls stay disabled until the
                // worker completes or the service stops.
                bgWorkerRestore.RunWorkerAsync(dmpList);
            }
            catch (System.Exception ex)
            {
                util.Write_Trace("Error in SQL btnRestore_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Turns on or off every control that could change the dump list or its restore settings
        /// while a restore runs.
        /// </summary>
        private void EnableDisableCtrl(bool bEnable)
        {
            try
            {
                btnBrowseDMP.Enabled = bEnable;
                lvwRstDatabases.Enabled = bEnable;
                txtDatabaseName.Enabled = bEnable;
                btnDataBrowse.Enabled = bEnable;
                btnLogBrowse.Enabled = bEnable;
                btnRestore.Enabled = bEnable;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Asks for confirmation and then removes the row at index together with its dmpDetailsList
        /// entry, keeping the two aligned. Returns false for a negative index, a declined prompt,
        /// or a path with no matching entry, where First throws and the error is logged.
        /// </summary>
        private bool RemoveDMPFile(Int32 index)
        {
            try
            {
                if (index < 0)
                {
                    return false;
                }
                if (UserControls.MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_REM_DMP"), string.Empty, UserControls.MessageBoxFormButtons.YesNo) != DialogResult.Yes)
                {
                    return false;
                }
                string DMPName = this.lvwRstDatabases.m_ListViewControl.Items[index].Text;
                string DMPDetailsPath = txtDataFileName.Text.Trim();

                // The entry is found by exact path match with the row text, because indexes shift
                // once the row is removed.
                DMPDetails DmpDetail = dmpDetailsList.Cast<DMPDetails>().Where(dmp => dmp.sDMPName.Equals(DMPName)).First();

                lvwRstDatabases.m_ListViewControl.Items.Remove(lvwRstDatabases.m_ListViewControl.Items[index]);
                dmpDetailsList.Remove(DmpDetail);

                txtDatabaseName.Text = string.Empty;
                txtDataFileName.Text = string.Empty;
                txtLogFileName.Text = string.Empty;
                txtRstDataFileName.Text = string.Empty;
                txtRstLogFileName.Text = string.Empty;

                // bLoading stays true while the neighbouring row is selected, so the revert branch
                // in the selection handler does not fire.
                bLoading = true;
                if (lvwRstDatabases.m_ListViewControl.Items.Count > 0)
                {
                    // The row before the removed one is selected: removing row 3 selects row 2,
                    // and removing row 0 selects the new row 0.
                    Int32 nSelectedIndex = (index > 0) ? index - 1 : index;
                    lvwRstDatabases.m_ListViewControl.Items[nSelectedIndex].Selected = true;
                }

                nGlobalindex--;

                bLoading = false;

                return true;

            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("RemoveDMPFile. Reason : " + ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Clears both views and all restore state and drops the subscriptions Launch added. Launch
        /// must be called again before the control is reused.
        /// </summary>
        public void Reset()
        {
            try
            {
                dmpDetailsList.Clear();
                lblBkpSizeValue.Text = "0 B";
                lvwBkpDatabases.m_ListViewControl.Items.Clear();
                txtBackupDest.Text = string.Empty;
                txtDatabaseName.Text = string.Empty;
                txtDataFileName.Text = string.Empty;
                txtLogFileName.Text = string.Empty;
                txtRstDataFileName.Text = string.Empty;
                txtRstLogFileName.Text = string.Empty;
                lvwRstDatabases.m_ListViewControl.Items.Clear();
                nGlobalindex = 0;
                lblRestoreProgress.Visible = false;
                IsRestoreInProgress = false;
                BTNVIEWERRORLOG.Visible = false;

                // Unsubscribing stops replies for a closed session from reaching this control's
                // handlers.
                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
                //Need to remove delegates here to aviod multi threading issues if we reset tab add delegates back here.
                lvwRstDatabases.m_ListViewControl.KeyDown -= new KeyEventHandler(m_ListViewControl_KeyDown);
                lvwBkpDatabases.m_ListViewControl.ItemCheck -= new ItemCheckEventHandler(m_ListViewControl_ItemCheck);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The scheduler events are raised after a save-and-schedule and after a set is deleted. A
        /// null check guards each raise.
        /// </summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;
        #endregion

        /// <summary>
        /// On the read-only path boxes, only Left, Right, Home and End are let through. Every other
        /// key is marked handled so nothing else reaches the box.
        /// </summary>
        private void txtbox_AvoidKeyEvents(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Right &&
                    e.KeyCode != Keys.Left &&
                    e.KeyCode != Keys.Home &&
                    e.KeyCode != Keys.End)
                    e.Handled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// When the name box is left empty, it is refilled from the stored name without brackets.
        /// If it is still empty, bRevertSelection is set and nothing is saved; otherwise the flag
        /// is cleared and the name is saved.
        /// </summary>
        private void txtDatabaseName_Leave(object sender, EventArgs e)
        {

            string DbName = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(txtDatabaseName.Text))
                {
                    DbName = dmpDetailsList[this.lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstDataBaseName;
                    if (!string.IsNullOrEmpty(DbName))
                    {
                        txtDatabaseName.Text = DbName.TrimStart('[').TrimEnd(']');
                    }
                }
                if (string.IsNullOrEmpty(txtDatabaseName.Text))
                {
                    bRevertSelection = true;
                    return;
                }
                bRevertSelection = false;
                SaveDatabaseDetails();




            }
            catch (Exception)
            {
            }

        }

        #region BackgroundWorker

        /// <summary>
        /// Runs on the UI thread after RestoreDB returns. It re-enables controls and shows the
        /// error-log button only if the error file exists.
        /// </summary>
        private void bgWorkerRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                EnableDisableCtrl(true);
                lblRestoreProgress.Visible = false;
                IsRestoreInProgress = false;
                string sErrFileName = "SQLRestoreError.txt";
                string sFilWithPath = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", sErrFileName);
                BTNVIEWERRORLOG.Visible = File.Exists(sFilWithPath);

                if (File.Exists(sFilWithPath))
                {
                    // The error text is searched for two fixed phrases about database permission
                    // or the system account's access. Either one brings up the admin-privilege
                    // message.
                    using (StreamReader sReader = new StreamReader(sFilWithPath))
                    {
                        string sContent = sReader.ReadToEnd();
                        sReader.Close();
                        //DATABASE permission denied or Failed to restore database
                        if (sContent.Contains("DATABASE permission denied") || sContent.Contains(@"""NT AUTHORITY\SYSTEM"" is not able to access"))
                        {
                            MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_SQL_ADM_PRVG"), string.Empty, MessageBoxFormButtons.OK);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Turns a progress report into a row status: 100 means Completed and anything else means
        /// Failed. The row is the one whose text equals the dump path passed as user state.
        /// </summary>
        private void bgWorkerRestore_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                string dmpfile = e.UserState.ToString();
                string strStatusResponse = string.Empty;
                if (e.ProgressPercentage == 100)
                {
                    strStatusResponse = "Completed";
                }
                else
                {
                    strStatusResponse = "Failed";
                }

                int index = lvwRstDatabases.m_ListViewControl.Items.Cast<ListViewItem>()
                .Where(item => item.Text.Equals(dmpfile)).Select(item => lvwRstDatabases.m_ListViewControl.Items.IndexOf(item)).FirstOrDefault();

                lvwRstDatabases.m_ListViewControl.Items[index].SubItems[3].Text = strStatusResponse;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the worker thread. The argument must be the List&lt;string&gt; from
        /// btnRestore_Click; any other argument does nothing.
        /// </summary>
        private void bgWorkerRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (e.Argument is List<string>)
                {
                    List<string> lstDMPDetails = e.Argument as List<string>;
                    RestoreDB(ref lstDMPDetails, new AsyncCallback(UpdateProgress));
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in bgWorkerRestore_DoWork, Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Maps a completed async result to 100 and an incomplete one to 0. It forwards AsyncState,
        /// the dump path, as the user state that the progress handler looks up.
        /// </summary>
        public void UpdateProgress(System.IAsyncResult asyncres)
        {
            try
            {
                int iProgress = asyncres.IsCompleted ? 100 : 0;
                bgWorkerRestore.ReportProgress(iProgress, asyncres.AsyncState);
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in UpdateProgress, Reason : " + ex.ToString());
            }
        }
        #endregion
        #region Common Methods

        /// <summary>
        /// Opens the restore error file with the shell's default handler, but only if the file
        /// exists.
        /// </summary>
        private void btnViewErrorLog_Click(object sender, EventArgs e)
        {
            string sErrFileName = "\\SQLRestoreError.txt";

            string sFilWithPath = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", sErrFileName);

            try
            {
                if (File.Exists(sFilWithPath))
                {
                    Process.Start(sFilWithPath);
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnViewErrorLog_Click. Reason : " + ex.ToString());
            }
        }

        #endregion

        /// <summary>
        /// Context-menu delete; does the same as pressing Delete on the list.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count > 0 && lvwRstDatabases.m_ListViewControl.SelectedIndices.Count > 0)
                {
                    int nindex = lvwRstDatabases.m_ListViewControl.SelectedIndices[0];
                    RemoveDMPFile(nindex);
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace(util.FormatExceptionData(ex));
            }
        }
        /// <summary>
        /// Cancelling the opening with no selection means the menu appears only over a selected
        /// dump.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            e.Cancel = lvwRstDatabases.m_ListViewControl.SelectedItems.Count <= 0;
        }
        /// <summary>
        /// Moving over the backup panel removes every help tooltip that a help-icon click had set.
        /// </summary>
        private void pnlSqlBackup_MouseMove(object sender, MouseEventArgs e)
        {
            toolTip1.RemoveAll();
        }

        /// <summary>
        /// Hovering a path box shows its full text as a tooltip, since long paths do not fit in the
        /// box. Leaving the box removes all of these tooltips.
        /// </summary>
        private void TextBox_MouseHover(object sender, EventArgs e)
        {
            if (sender is System.Windows.Forms.TextBox)
            {
                TextBox textBox = sender as System.Windows.Forms.TextBox;
                txtBoxToolTip.SetToolTip(textBox, textBox.Text);
            }
        }

        private void TextBox_MouseLeave(object sender, EventArgs e)
        {
            txtBoxToolTip.RemoveAll();
        }

        /// <summary>
        /// Deletes the set that matches the current destination radio button. After a Yes, it
        /// unchecks all databases, clears the destination, hides Save and Delete, refreshes the
        /// scheduler and removes the backup job.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            string localTag = string.Empty;
            try
            {
                if (rbLocalBkp.Checked)
                {
                    localTag = "[Local]";
                }
                else if (rbBothBackup.Checked)
                {
                    localTag = "[Both]";
                }

                // The set name is rebuilt as it was saved, with "[Local]" or "[Both]" added.
                string sBkpSet = string.Format("{0}({1}){2}", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##"), localTag);

                if (MessageBoxForm.Show(Util.GetMsg(UserControlUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), sBkpSet), string.Empty, MessageBoxFormButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }


                // The job is removed only after the set itself has been removed and the scheduler
                // refreshed. A failed removal leaves the view unchanged.
                if (util.RemoveBackupSet(sBkpSet, IDComponent.Utility.BackupSetType.MSSQLServer, ApplicationDetails.UserName))
                {
                    foreach (ListViewItem item in lvwBkpDatabases.m_ListViewControl.CheckedItems)
                    {
                        if (item != null)
                        {
                            item.Checked = false;
                        }
                    }
                    txtBackupDest.Text = String.Empty;
                    btnDeleteBkpset.Visible = false;
                    btnSaveBkpset.Visible = false;
                    if (RefreshSchedulerScreen != null)
                    {
                        RefreshSchedulerScreen();
                    }
                    util.RemoveBackupJob(sBkpSet, IDComponent.Utility.BackupSetType.MSSQLServer, ApplicationDetails.UserName);
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Saves without scheduling. Validation failures show their own messages, so only success
        /// shows a message here.
        /// </summary>
        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            if (SaveBackupSet())
            {
                UserControls.MessageBoxForm.Show(UserControlUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
                return;
            }

        }

        #region SqlOnline / SQLLocal / Both

        /// <summary>
        /// Raised with false when online backup is selected.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;


        /// <summary>
        /// For the combined local and cloud option, encryption is turned off, the path label is
        /// set, the path box is laid out, and the set with no suffix is loaded. The "{1}{2}" format
        /// with an empty third value gives the same name as in Launch.
        /// </summary>
        void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            string localDestination = string.Empty;
            try
            {

                if (rbOnlineBkp.Checked)
                {
                    cmbLocalEncrypt.Enabled = false;
                    lblSQLLocalBkpPath.Text = UserControlUtility.GetLocalizationString("LBL_SQL_ONLINE_BKP_PATH");
                    this.txtBackupDest.Left = this.lblSQLLocalBkpPath.Right + 5;
                    this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;
                    btnBrowsePath.Enabled = true;
                    LoadSQLBkpSetContent(string.Format("{0}({1}{2})", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##"), ""));
                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in rbOnlineBackup_CheckedChanged. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Both the local and "Both" buttons raise this handler, but it acts only when local is
        /// checked. Encryption index 0 locks the path to the portable drive letter, and index 1
        /// clears the path for browsing. The "[Local]" set is then loaded.
        /// </summary>
        void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            string localDestination = string.Empty;
            try
            {
                if (rbLocalBkp.Checked)
                {
                    cmbLocalEncrypt.Enabled = true;
                    if (cmbLocalEncrypt.SelectedIndex == 0)
                    {
                        lblSQLLocalBkpPath.Text = UserControlUtility.GetLocalizationString("LBL_SQL_LOCAL_BKP_PATH");
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref localDestination);

                        if (localDestination.Length > 0)
                        {
                            localDestination = localDestination[0].ToString();
                            txtBackupDest.Text = localDestination + ":\\";
                            btnBrowsePath.Enabled = false;
                        }
                    }
                    else
                    {
                        lblSQLLocalBkpPath.Text = UserControlUtility.GetLocalizationString("LBL_SQL_LOCAL_ENC_BKP_PATH");
                        txtBackupDest.Text = string.Empty;
                        btnBrowsePath.Enabled = true;
                    }

                    this.txtBackupDest.Left = this.lblSQLLocalBkpPath.Right + 5;
                    this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;

                    LoadSQLBkpSetContent(string.Format("{0}({1}{2})", Constants.SQL_BKPSET, m_strServerName.Replace("\\", "##"), "") + "[Local]");

                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in rbLocalOrBothBackup_CheckedChanged. Reason : " + ex.ToString());
                localDestination = localDestination[0].ToString();
                txtBackupDest.Text = localDestination + ":\\";
            }

        }

        /// <summary>
        /// The help icons set their tooltip text only when clicked; the mouse-move handler on the
        /// backup panel clears it again.
        /// </summary>
        private void pictDiffHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictDiffHelp, 
                    "A \"Differential\" backup is a backup of any extent that \n"
                    +"has changed since the last \"Full\" backup was created.");
            }
            catch
            {

            }
        }

        private void pictIncHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictIncHelp, 
                    "Incremental (Log) backups transactions \n"
                    +"that have changed since the last backup.");
            }
            catch
            {

            }
        }

        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictOnlineBkpHelp, "Backup database(s) to local \ndestination and upload to cloud.");
            }

            catch
            {

            }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictLocalBkpHelp, "Backup database(s) to local destination.");
            }
            catch
            {

            }
        }
        
        /// <summary>
        /// Repeats the folder picker until the chosen folder passes the write-access check, warning
        /// after each refusal. A cancel leaves the destination unchanged.
        /// </summary>
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            try
            {
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.IncludeNetworkDrive = true;
                folderBrowserDialog1.Caption = UserControlUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");

                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                string sBackupDirectory = string.Empty;
                bool bWriteAccess = false;
                // An empty selection leaves bWriteAccess false, so the picker is shown again.
                do
                {
                    folderBrowserDialog1.Refresh();
                    if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    {
                        sBackupDirectory = folderBrowserDialog1.SelectedFolder;
                        if (!string.IsNullOrEmpty(sBackupDirectory))
                        {
                            bWriteAccess = util.ChkforWriteAccess_Folder(sBackupDirectory);
                            if (!bWriteAccess)
                            {
                                MessageBoxForm.Show(Util.GetMsg(UserControlUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), sBackupDirectory), string.Empty, MessageBoxFormButtons.OK);
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                while (!bWriteAccess);
                txtBackupDest.Text = sBackupDirectory;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Data-file and log-file restore folders are picked from local drives only, and each pick
        /// is saved straight into the selected dump's details.
        /// </summary>
        private void btnDataBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.IncludeNetworkDrive = false;
                folderBrowserDialog1.Caption = UserControlUtility.GetLocalizationString("MSG_SQL_SEL_DIR");
                folderBrowserDialog1.Refresh();
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    this.txtRstDataFileName.Text = folderBrowserDialog1.SelectedFolder.Trim();
                    
                    SaveDatabaseDetails();
                }

            }
            catch (System.Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnDataBrowse_Click. Reason : " + ex.ToString());
            }
        }

        private void btnLogBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.IncludeNetworkDrive = false;
                folderBrowserDialog1.Caption = UserControlUtility.GetLocalizationString("MSG_SQL_SEL_FILE");
                folderBrowserDialog1.Refresh();
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    this.txtRstLogFileName.Text = folderBrowserDialog1.SelectedFolder.Trim();
                    
                    SaveDatabaseDetails();
                }

            }
            catch (System.Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnLogBrowse_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Updates every entry whose sDMPName equals DMPNamepath; empty strings keep the stored
        /// value. Each element is read into a local, edited, and stored back at the same index, and
        /// that store-back is what keeps the edit if DMPDetails is a value type.
        /// </summary>
        public void Savedatabasedetails(ref List<DMPDetails> DmpStructure, string DMPNamepath, string dbname, string Datapath, string LogPath)
        {
            try
            {
                for (int i = 0; i < DmpStructure.Count; i++)
                {
                    DMPDetails structDMP = DmpStructure[i];
                    if (DmpStructure[i].sDMPName == DMPNamepath)
                    {
                        if (dbname != "")
                            structDMP.sRstDataBaseName = dbname;

                        if (Datapath != "")
                            structDMP.sRstDataPath = Datapath;

                        if (LogPath != "")
                            structDMP.sRstLogPath = LogPath;
                    }
                    DmpStructure[i] = structDMP;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the worker thread. For each requested path, in order, it finds the dump's
        /// details by case-insensitive match, builds a restore command, sends it, and waits for the
        /// reply before continuing. If the service stops, it returns early without sending the
        /// rest.
        /// </summary>
        public void RestoreDB(ref List<string> DbCollection, AsyncCallback callback)
        {
            Util util = new Util(Util.GetLocalPath(), Application.StartupPath);
            try
            {
                string sRestoreCmd = string.Empty;
                string sErrFileName = "\\SQLRestoreError.txt";
                bool localRestore = false;
                AppPath = ApplicationDetails.AppDataPath + "\\IBCOMMON";
                Util.Delete(false, AppPath + "\\" + sErrFileName);
                Util.Delete(false, AppPath + "\\" + ErrorLog);

                // Each requested path is compared with every entry, so duplicate entries for one
                // path would each be restored.
                for (int i = 0; i < DbCollection.Count; i++)
                {
                    string dmpfile = DbCollection[i];
                    for (int j = 0; j < dmpDetailsList.Count; j++)
                    {
                        DMPDetails tmpDmpDetails = dmpDetailsList[j];
                        if (dmpfile.ToLowerInvariant() == tmpDmpDetails.sDMPName.ToLowerInvariant())
                        {
                            int nPos = 0;
                            string sPath = string.Empty;
                            string sDBName = string.Empty;
                            string sDataPath = string.Empty, sLogPath = string.Empty;
                            string sOriginalDataPath = string.Empty, sOriginalLogPath = string.Empty;

                            // sPath is the dump's folder and sDBName is its file name without
                            // ".dmp". "...\Sales\[Sales].dmp" gives "[Sales]".
                            nPos = dmpfile.LastIndexOf('\\');
                            sPath = dmpfile.Substring(0, nPos);
                            string sLastFolderName = "";
                            sDBName = dmpfile.Substring(nPos + 1);
                            sDBName = sDBName.Replace(".dmp", "");
                            string sPath1 = "";
                            try
                            {
                                if (!string.IsNullOrEmpty(sPath))
                                {
                                    // Doubled backslashes are collapsed only for paths that do not
                                    // start with a backslash, which keeps the leading "\\" of a
                                    // UNC path.
                                    if (sPath[0] != '\\')
                                    {
                                        sPath = sPath.Replace(@"\\", @"\");
                                    }
                                    // For the ini layout, the dump is at
                                    // <folder>\<instance>\<db>\[db].dmp. If Sqlbackup.ini sits two
                                    // levels above sPath, sPath becomes the instance folder.
                                    // "D:\B\F\HOST SQLEXPRESS\Sales" becomes "D:\B\F\HOST
                                    // SQLEXPRESS" when "D:\B\F\Sqlbackup.ini" exists.
                                    nPos = sPath.LastIndexOf('\\');
                                    if (nPos > 0)
                                    {
                                        sPath1 = sPath.Substring(0, nPos);
                                        nPos = sPath1.LastIndexOf('\\');
                                        if (nPos > 0)
                                        {
                                            sLastFolderName = sPath1;
                                            sPath1 = sPath1.Substring(0, nPos);
                                            if (System.IO.File.Exists(sPath1 + "\\Sqlbackup.ini"))
                                            {
                                                sPath = sLastFolderName;
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }

                            // The restore paths and the paths recorded in the dump each end in a
                            // file name or separator, so each is cut to its folder.
                            if (!string.IsNullOrEmpty(tmpDmpDetails.sRstLogPath))
                            {
                                sLogPath = tmpDmpDetails.sRstLogPath.Substring(0, tmpDmpDetails.sRstLogPath.LastIndexOf('\\'));
                            }
                            if (!string.IsNullOrEmpty(tmpDmpDetails.sRstDataPath))
                            {
                                sDataPath = tmpDmpDetails.sRstDataPath.Substring(0, tmpDmpDetails.sRstDataPath.LastIndexOf('\\'));
                            }

                            if (!string.IsNullOrEmpty(tmpDmpDetails.sDMPDataPath))
                            {
                                sOriginalDataPath = tmpDmpDetails.sDMPDataPath.Substring(0, tmpDmpDetails.sDMPDataPath.LastIndexOf('\\'));
                            }
                            if (!string.IsNullOrEmpty(tmpDmpDetails.sDMPLogPath))
                            {
                                sOriginalLogPath = tmpDmpDetails.sDMPLogPath.Substring(0, tmpDmpDetails.sDMPLogPath.LastIndexOf('\\'));
                            }

                            sPath = util.GetUNCPath(sPath);
                            sDataPath = util.GetUNCPath(sDataPath);
                            sLogPath = util.GetUNCPath(sLogPath);

                            // localRestore is false when any of the four folders is empty, or when
                            // all four are equal. For example, restoring the data folder to
                            // D:\Data and the log folder to E:\Log sets it to true.
                            if (string.IsNullOrEmpty(sLogPath) || string.IsNullOrEmpty(sDataPath) || string.IsNullOrEmpty(sOriginalDataPath) || string.IsNullOrEmpty(sOriginalLogPath))
                            {
                                localRestore = false;
                            }
                            else if (sLogPath == sDataPath && sLogPath == sOriginalDataPath && sLogPath == sOriginalLogPath)
                            {
                                localRestore = false;
                            }
                            else
                            {
                                localRestore = true;
                            }

                            // Nine fields joined by the character with code 8: server, user,
                            // password, name from the file, dump folder, data folder, log folder,
                            // target database name and the localRestore flag.
                            sRestoreCmd = m_strServerName + '\u0008' + m_strUserName + '\u0008' + m_strPassword + '\u0008' + sDBName + '\u0008' + sPath + '\u0008' + sDataPath + '\u0008' + sLogPath + '\u0008' + dmpDetailsList[j].sRstDataBaseName + '\u0008' + (localRestore ? "true" : "false");

                            util.Write_Trace("Deleting: " + AppPath + "\\" + ErrorLog);
                            Util.Delete(false, AppPath + "\\" + ErrorLog);

                            
                            util.Write_Trace("tmpDmpDetails.sDMPName: " + tmpDmpDetails.sDMPName);
                            // Field 2 is the password, so it is replaced before the command is
                            // written to the trace.
                            string[] sLogParts = sRestoreCmd.Split('\u0008');
                            sLogParts[2] = "****";
                            util.Write_Trace("sTempCmds: " + string.Join("\u0008", sLogParts));
                            restCompleted = false;  
                            TCPClientWrapper.Instance.SendMessage(new SQLRestore(tmpDmpDetails.sDMPName, sRestoreCmd, tmpDmpDetails.sOriginalUncPath));

                            if (StopServicePolling != null)
                            {
                                StopServicePolling(this, new Util.StatusEventArgs("1"));
                            }
                            // This blocks until Instance_MessageReceived handles the SQLRestore
                            // reply for this dump and sets restCompleted back to true. So only one
                            // restore is outstanding at a time, and the next dump is sent only
                            // after the previous one answers. If no reply arrives, the loop keeps
                            // polling every second until the service stops.
                            while (!restCompleted && !restAborted)
                            {
                                Application.DoEvents();
                                System.Threading.Thread.Sleep(1000);
                            }
                            // Reset to true so an aborted wait does not leave the flag false for a
                            // later run.
                            restCompleted = true;
                            if (restAborted)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQLServerControl.RestoreDB: " + ex.Message.ToString());
            }
        }


        #endregion SqlOnline / SQLLocal / Both

        /// <summary>
        /// Index 0, no encryption, points the destination at the portable drive from the profile
        /// and locks browsing. If the profile has no drive, the old path stays. Index 1 clears the
        /// path and enables browsing. Either way, the path box is laid out again after the label
        /// text changes.
        /// </summary>
        private void cmbLocalEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            string localDestination = string.Empty;
            try
            {
                if (cmbLocalEncrypt.SelectedIndex == 0)
                {
                    lblSQLLocalBkpPath.Text = UserControlUtility.GetLocalizationString("LBL_SQL_LOCAL_BKP_PATH");
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref localDestination);

                    if (localDestination.Length > 0)
                    {
                        localDestination = localDestination[0].ToString();
                        txtBackupDest.Text = localDestination + ":\\";
                        btnBrowsePath.Enabled = false;
                    }
                }
                else
                {
                    lblSQLLocalBkpPath.Text = UserControlUtility.GetLocalizationString("LBL_SQL_LOCAL_ENC_BKP_PATH");
                    txtBackupDest.Text = string.Empty;
                    btnBrowsePath.Enabled = true;
                }

                this.txtBackupDest.Left = this.lblSQLLocalBkpPath.Right + 5;
                this.txtBackupDest.Width = this.btnBrowsePath.Left - this.txtBackupDest.Left - 5;
            }
            catch
            {

            }
        }
    }
}
