using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;

namespace AdvanceBackup
{
    /// <summary>
    /// The page of a workload whose backup the service runs from a backup set of the workload's kind, and whose
    /// restore is one run of the workload's helper on a backup folder (the SharePoint, Oracle and System State
    /// pages). Launch shows the backup or the restore panel.
    /// </summary>
    public partial class WorkloadPage : UserControl
    {
        private readonly BackupSetType setType;
        private readonly string setName;
        private readonly string title;
        private readonly string helper;
        private readonly BackgroundWorker bgWorkerRestore = new BackgroundWorker();
        private Util objUtil;

        public AppDetails ApplicationDetails { get; set; }
        public bool IsRestoreInProgress { get; set; }
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        /// <param name="setType">The kind of the backup set.</param>
        /// <param name="setName">The set's name (a local set adds "[Local]").</param>
        /// <param name="title">The workload's name in the page's texts.</param>
        /// <param name="helper">The file name, in the program's folder, of the helper that restores a backup folder.</param>
        protected WorkloadPage(BackupSetType setType, string setName, string title, string helper)
        {
            InitializeComponent();
            this.setType = setType;
            this.setName = setName;
            this.title = title;
            this.helper = helper;
            lblBackupTitle.Text = "Back up the " + title + " of this computer";
            lblRestoreTitle.Text = "Select the folder of the " + title + " backup to restore";
            bgWorkerRestore.DoWork += bgWorkerRestore_DoWork;
            bgWorkerRestore.RunWorkerCompleted += bgWorkerRestore_RunWorkerCompleted;
        }

        /// <summary>Shows the backup panel (the local option checked when the screen was opened for a local backup) or the restore panel.</summary>
        public bool Launch(bool isBackup, bool isFromLocalBackup)
        {
            objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                pnlBackup.Visible = isBackup;
                pnlRestore.Visible = !isBackup;
                rbLocalBackup.Checked = isFromLocalBackup;
                rbOnlineBackup.Checked = !isFromLocalBackup;
                this.BringToFront();
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in " + GetType().Name + ".Launch. Reason : " + ex.ToString());
                return false;
            }
        }

        public void Reset()
        {
            txtBackupDest.Text = txtRestoreFolder.Text = lblRestoreResult.Text = string.Empty;
            IsRestoreInProgress = false;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            LocalFolderBrowseDialog folderBrowserDialog = new LocalFolderBrowseDialog();
            folderBrowserDialog.IncludeNetworkDrive = true;
            folderBrowserDialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                (sender == btnBrowsePath ? txtBackupDest : txtRestoreFolder).Text = folderBrowserDialog.SelectedFolder;
        }

        /// <summary>Saves the set and opens the scheduler on it.</summary>
        private void btnScheduleNow_Click(object sender, EventArgs e)
        {
            try
            {
                string backupSet = SaveBackupSet();
                if (backupSet != null && LaunchSchedulerScreen != null)
                    LaunchSchedulerScreen(new ScheduleEventArgs { BackupSet = backupSet, IsLocalBackup = rbLocalBackup.Checked });
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in " + GetType().Name + ".btnScheduleNow_Click: " + ex.ToString());
            }
        }

        /// <summary>
        /// Lists the set for the account and writes its "_bkpdata.txt" (UTF-16, one key=value line each for this
        /// computer and the backup location). Returns the set's name, or null after a message.
        /// </summary>
        private string SaveBackupSet()
        {
            if (string.IsNullOrEmpty(txtBackupDest.Text))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SEL_LOCAL_DIR"));
                return null;
            }
            if (!Util.IsDriveReady(txtBackupDest.Text))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"));
                return null;
            }
            string backupSet = setName + (rbLocalBackup.Checked ? "[Local]" : string.Empty);
            if (!objUtil.WriteBackupSetXML(backupSet, ApplicationDetails.UserName, setType))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSETXML"));
                return null;
            }
            string content = "Server=" + Environment.MachineName + "\r\nLocalPath=" + txtBackupDest.Text;
            string folder = ApplicationDetails.AppDataPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + ApplicationDetails.UserName + "\\";
            if (!objUtil.WriteFile(folder, objUtil.GetBackupsetFilename(backupSet, ApplicationDetails.UserName, false) + "_bkpdata.txt", content, Encoding.Unicode))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSET"));
                return null;
            }
            return backupSet;
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtRestoreFolder.Text) || !Directory.Exists(txtRestoreFolder.Text))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_INVALIDFOLDER_BKP"));
                return;
            }
            IsRestoreInProgress = true;
            btnRestore.Enabled = false;
            lblRestoreResult.Text = string.Empty;
            bgWorkerRestore.RunWorkerAsync(txtRestoreFolder.Text);
        }

        private void bgWorkerRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = Restore((string)e.Argument);
        }

        /// <summary>Runs the helper on the backup folder and waits for it: true when it ends with 0.</summary>
        protected virtual bool Restore(string backupFolder)
        {
            ProcessStartInfo start = new ProcessStartInfo((ApplicationDetails.ExePath + helper).Replace('\\', Path.DirectorySeparatorChar), "\"" + backupFolder + "\"");
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        private void bgWorkerRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                objUtil.Write_Trace("Error in " + GetType().Name + ".Restore: " + e.Error.ToString());
            IsRestoreInProgress = false;
            btnRestore.Enabled = true;
            lblRestoreResult.Text = title + (e.Error == null && (bool)e.Result ? " restore completed." : " restore failed.");
            MessageBoxForm.Show(lblRestoreResult.Text);
        }
    }
}
