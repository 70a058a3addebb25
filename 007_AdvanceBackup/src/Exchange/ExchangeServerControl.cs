/*
 * Runs the Exchange store-level page. Launch must come first, because it creates util and
 * objExchangeServer, which every other handler uses, and it detects the version. For a backup,
 * Launch fills the tree from the live server with '#'-separated lists; the checked stores are then
 * validated and written as a backup set before the scheduler is raised. For a restore, choosing a
 * folder reads its INI into m_BackedUp with Util.chSep lists. The restore button then passes that
 * table and the selection to the restore helper on a BackgroundWorker.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;

namespace AdvanceBackup.Exchange
{
    /// <summary>
    /// The Exchange Server (store level) page. Backup lists the server's storage groups and databases
    /// and saves the chosen ones as the Exchange backup set; restore reads the ExchBackupINI.ini of a
    /// backup folder and has the version's restore helper restore the chosen databases.
    /// </summary>
    public partial class ExchangeServerControl : UserControl
    {
        /// <summary>
        /// Always resolved inside the chosen folder, and joined as folder + "\" + name.
        /// </summary>
        private const string EXCHBACKUPINI = "ExchBackupINI.ini";

        private string IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        private string EXCHBACKUPSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVEEXCHBACKUPSET");

        /// <summary>
        /// Set only by Launch; the browse and restore handlers assume it exists.
        /// </summary>
        private ExchangeServer objExchangeServer;
        /// <summary>
        /// A value of 0 means Exchange was not found. The version is passed as a string to the
        /// backup helper's settings and as an int to the profile writer.
        /// </summary>
        private long ExchVersion;
        /// <summary>
        /// Written by the folder browse and read by the restore worker. It is replaced with a new
        /// table on each browse, so entries from an earlier folder do not remain.
        /// </summary>
        private Hashtable m_BackedUp = new Hashtable();
        private Util util;

        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        public ExchangeServerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before Launch, which reads AppDataPath and ExePath from it.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }

        /// <summary>
        /// True from the restore click until the worker finishes; Reset also clears it.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }

        /// <summary>
        /// Opens the page when Exchange is found: for a backup with the server's stores, for a restore
        /// empty until a backup folder is chosen.
        /// </summary>
        public bool Launch(bool IsBackup, bool IsFromLocalBackup)
        {
            // Created outside the try so the catch can always trace. As a result, a null
            // ApplicationDetails throws out of Launch instead of returning false.
            util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                objExchangeServer = new ExchangeServer();
                objExchangeServer.GetExchangeVersionInfo();
                ExchVersion = objExchangeServer.sExchangeVersion;
                if (ExchVersion == 0)
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                    return false;
                }

                // Clears the tree and paths left by an earlier launch before the panels switch.
                Reset();
                pnlBackup.Visible = IsBackup;
                pnlRestore.Visible = !IsBackup;
                if (IsBackup)
                {
                    lblTitle.Text = LocalizationUtility.GetLocalizationString("EXCHSRV_SEL_STORE_BKP");
                    rbLocalBackup.Checked = IsFromLocalBackup;
                    rbOnlineBackup.Checked = !IsFromLocalBackup;
                    string sServerName = string.Empty;
                    Hashtable m_Exchange = new Hashtable();
                    objExchangeServer.FillExchangeview(ref sServerName, ref m_Exchange);
                    // A server name with no entry in the table, including one that stayed empty,
                    // is reported as the information store not running.
                    if (m_Exchange[sServerName] == null)
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                        return false;
                    }
                    // The live server's lists use '#', while the backup INI lists use Util.chSep.
                    FillStoreTree(sServerName, m_Exchange, '#');
                }
                else
                {
                    lblTitle.Text = LocalizationUtility.GetLocalizationString("EXCHSRV_SEL_STORE_RST");
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in ExchangeServerControl.Launch. Reason : " + ex.ToString());
                return false;
            }
            return true;
        }

        public void Reset()
        {
            // Reset leaves the radio buttons and m_BackedUp untouched.
            tvExchServer.Nodes.Clear();
            txtBackupDest.Text = string.Empty;
            txtBackupFolder.Text = string.Empty;
            IsRestoreInProgress = false;
        }

        /// <summary>The server, its storage groups and their databases, each list joined with separator.</summary>
        private void FillStoreTree(string sServerName, Hashtable stores, char separator)
        {
            tvExchServer.Nodes.Clear();
            TreeNode server = tvExchServer.Nodes.Add(sServerName);
            // Convert.ToString gives an empty string for a missing key, so a group with no entry
            // gets no children. Empty segments are skipped, so trailing or doubled separators add
            // no blank nodes. For example, "S"->"G1#G2" and "G1"->"DB1#" give S > G1 > DB1 and S >
            // G2.
            foreach (string group in Convert.ToString(stores[sServerName]).Split(separator))
            {
                if (group == string.Empty)
                    continue;
                TreeNode groupNode = server.Nodes.Add(group);
                foreach (string database in Convert.ToString(stores[group]).Split(separator))
                {
                    if (database != string.Empty)
                        groupNode.Nodes.Add(database);
                }
            }
            server.ExpandAll();
        }

        /// <summary>Each checked database as "storage group\database".</summary>
        private List<string> GetCheckedStores()
        {
            List<string> stores = new List<string>();
            foreach (TreeNode server in tvExchServer.Nodes)
            {
                foreach (TreeNode group in server.Nodes)
                {
                    // A checked group with no databases is reported as "server\group". For
                    // example, checking DB1 under G1 and the childless G2 under S gives "G1\DB1"
                    // and "S\G2".
                    if (group.Nodes.Count == 0 && group.Checked)
                        stores.Add(server.Text + "\\" + group.Text);
                    foreach (TreeNode database in group.Nodes)
                    {
                        if (database.Checked)
                            stores.Add(group.Text + "\\" + database.Text);
                    }
                }
            }
            return stores;
        }

        private void tvExchServer_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked from code raises AfterCheck with Action Unknown, and returning here
            // keeps the assignments below from re-entering. Only the two levels under the clicked
            // node are set, and parents are never updated.
            if (e.Action == TreeViewAction.Unknown)
                return;
            foreach (TreeNode child in e.Node.Nodes)
            {
                child.Checked = e.Node.Checked;
                foreach (TreeNode database in child.Nodes)
                    database.Checked = e.Node.Checked;
            }
        }

        private string BrowseFolder()
        {
            LocalFolderBrowseDialog folderBrowserDialog1 = new LocalFolderBrowseDialog();
            folderBrowserDialog1.IncludeNetworkDrive = true;
            folderBrowserDialog1.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
            // Cancel returns null, which callers treat as leaving their text box unchanged.
            return folderBrowserDialog1.ShowDialog() == DialogResult.OK ? folderBrowserDialog1.SelectedFolder : null;
        }

        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            string sFolder = BrowseFolder();
            if (!string.IsNullOrEmpty(sFolder))
                txtBackupDest.Text = sFolder;
        }

        /// <summary>
        /// Saves the checked stores as the Exchange backup set (one "storage group\database" a line in
        /// its _bkpdata.txt), the destination and version for the backup helper, and opens the scheduler.
        /// </summary>
        private void btnScheduleNow_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> stores = GetCheckedStores();
                string sDestination = txtBackupDest.Text.Trim();
                // The checks run in order (selection, destination, then drive readiness) and stop
                // at the first failure.
                if (stores.Count == 0)
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCHSRV_SEL_STORE"));
                    return;
                }
                if (string.IsNullOrEmpty(sDestination))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTTEMPLOC_BKP"));
                    return;
                }
                if (!Util.IsDriveReady(sDestination))
                {
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"), sDestination));
                    return;
                }

                // The "[Local]" suffix keeps local and online sets separate, and the helper is
                // told 1 for local and 2 for online.
                string sBkpSetName = EXCHBACKUPSET + (rbLocalBackup.Checked ? "[Local]" : string.Empty);
                ExchangeUtil.WriteDestinationAndVersion(sDestination, Convert.ToString(ExchVersion), rbLocalBackup.Checked ? 1 : 2);
                // Because && short-circuits, the data file is written only after the XML succeeds.
                // Its content is the stores joined with CRLF in Unicode, under AppDataPath +
                // IBCOMMON + "\" + user + "\". If either write fails, an error is shown and the
                // scheduler is not raised.
                if (util.WriteBackupSetXML(sBkpSetName, ApplicationDetails.UserName, BackupSetType.Exchange)
                    && util.WriteFile(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + ApplicationDetails.UserName + @"\", util.GetBackupsetFilename(sBkpSetName, ApplicationDetails.UserName, false) + "_bkpdata.txt", string.Join("\r\n", stores.ToArray()), Encoding.Unicode))
                {
                    if (LaunchSchedulerScreen != null)
                        LaunchSchedulerScreen(new ScheduleEventArgs { BackupSet = sBkpSetName, IsLocalBackup = rbLocalBackup.Checked });
                }
                else
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                }
            }
            catch (Exception ex)
            {
                // Errors here are only traced, and the user sees no message.
                util.Write_Trace("Error in ExchangeServerControl.btnScheduleNow_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>Lists the storage groups and databases that the chosen backup folder holds.</summary>
        private void btnBrowseFolder_Click(object sender, EventArgs e)
        {
            string sFolder = BrowseFolder();
            if (string.IsNullOrEmpty(sFolder))
                return;
            txtBackupFolder.Text = sFolder;
            string sServerName = string.Empty, sExchVer = string.Empty;
            m_BackedUp = new Hashtable();
            objExchangeServer.ReadExchnageBackupIni(sFolder + @"\" + EXCHBACKUPINI, ref sServerName, ref sExchVer, ref m_BackedUp);
            tvExchServer.Nodes.Clear();
            // The tree stays empty, but the folder path remains in the text box.
            if (m_BackedUp[sServerName] == null)
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCHSRV_NO_BACKUP"));
                return;
            }
            FillStoreTree(sServerName, m_BackedUp, Util.chSep);
        }

        /// <summary>
        /// Writes the checked databases into ExchRestoreINI.ini and runs the version's restore helper in
        /// the background; the helper's status tells the result.
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            List<string> stores = GetCheckedStores();
            if (stores.Count == 0)
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_EXCHSRV_SEL_STORE"));
                return;
            }
            // The folder is read on the UI thread before the worker starts, so the worker never
            // touches the TextBox.
            string sFolder = txtBackupFolder.Text;
            IsRestoreInProgress = true;
            // Disabling both buttons stops a second restore, or a new browse that would replace
            // m_BackedUp, while the worker is using it.
            btnRestore.Enabled = btnBrowseFolder.Enabled = false;
            BackgroundWorker bgRestore = new BackgroundWorker();
            bgRestore.DoWork += (s, args) =>
            {
                int nStgCount = 0, dbcount = 0;
                // The selection reaches the profile writer as one string joined with Util.chSep.
                objExchangeServer.WriteExchangeProfile(ref m_BackedUp, sFolder + @"\", string.Join(Util.chSep.ToString(), stores.ToArray()), (int)ExchVersion, ref nStgCount, ref dbcount);
                args.Result = objExchangeServer.ExchSrvrRestore(sFolder, sFolder + @"\" + EXCHBACKUPINI, ExchVersion);
            };
            // The worker is started from the UI thread, so this handler runs there and can safely
            // re-enable the controls.
            bgRestore.RunWorkerCompleted += (s, args) =>
            {
                IsRestoreInProgress = false;
                btnRestore.Enabled = btnBrowseFolder.Enabled = true;
                // Error is checked first because reading Result after the worker has thrown would
                // raise an exception. Any failure shows the restore-failed message.
                bool bRestored = args.Error == null && (bool)args.Result;
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage(bRestored ? "MSG_EXCHSRV_RESTORECOMPLETE" : "MSG_EXCHSRV_RESTOREFAILED"));
            };
            bgRestore.RunWorkerAsync();
        }
    }
}
