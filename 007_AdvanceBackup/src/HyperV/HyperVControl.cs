/*
 * Provides the Hyper-V page of the backup screen: in backup mode the user picks virtual machines
 * and a destination and saves them as a backup set, and in restore mode the user picks a backup
 * folder and restores selected machines through the background service. Launch creates the shared
 * objUtil helper, subscribes to the TCP client and sends a list request; the reply comes back
 * through Instance_MessageReceived, which fills the tree and re-checks the machines stored in the
 * set's "_bkpdata.txt" file. SaveBackupSet writes that file as CRLF lines: destination folder,
 * select-all flag, config value, then one backspace-separated row per checked machine. Restore
 * runs RestoreHyperV once per checked machine; each call sends a restore command and polls for a
 * result file, while the message handler can end the wait through isFinished and the result
 * fields. Launch must run before any method that uses the objUtil field, and Reset removes the TCP
 * subscriptions that Launch adds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AdvanceBackup.VMware;
using IDComponent;
using IDComponent.AdvanceBackup.HyperV;
using IDComponent.Localization;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;
using IDComponent.TCP;
using System.Globalization;
using System.Xml.XPath;
using System.Text;

namespace AdvanceBackup.HyperV
{
    /// <summary>
    /// Both panels are placed at the same spot and have the same size; Launch makes exactly one of
    /// them visible and brings it to the front, so one control instance serves either backup or
    /// restore.
    /// </summary>
    public class HyperVControl : UserControl
    {
        /// <summary>
        /// Holds a resource value looked up in the constructor and passed as the file argument of
        /// the profile read and write calls under AppDataPath\IBCOMMON.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        /// <summary>
        /// Holds a resource value passed as the section argument of those profile calls;
        /// SaveBackupSet also uses it as the caption of the drive-not-ready message.
        /// </summary>
        private string ELMERAIDRIVE = string.Empty;
        /// <summary>
        /// Used only in Launch to build the per-user folder for the ACCTYPE and DATACENTER reads;
        /// the other paths in this class spell the folder name out as a literal.
        /// </summary>
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// Required last folder name of a restore source; btnBrowseHypFolder_Click keeps reopening
        /// the dialog until the chosen folder's final segment equals it.
        /// </summary>
        string IBIDHYPERVDATA;
        /// <summary>
        /// Base backup set name; the local-only variant is this value with "[Local]" appended, and
        /// every set lookup picks between the two forms.
        /// </summary>
        string hyperVBkset;
        /// <summary>
        /// Set to true by the GetRestoreStatusCommand reply; RestoreHyperV clears it before sending
        /// its command, and its wait loop also ends when the flag turns true, so a reply can end
        /// the wait even if no result file appears.
        /// </summary>
        bool isFinished;


        /// <summary>
        /// The radio handlers assign only OnlineBackup and LocalBackup; any value other than
        /// LocalBackup selects the set name without the "[Local]" suffix.
        /// </summary>
        enum BackupType
        {
            OnlineBackup,
            LocalBackup,
            Both
        }

        /// <summary>
        /// Current backup mode, set by the radio handlers; ReadBackupSetData reads it to decide
        /// which set's data file it loads.
        /// </summary>
        BackupType BackupTypeValue;

        /// <summary>
        /// Result of the most recent single-machine restore; RestoreHyperV and the status reply
        /// both write it, and Restore copies it into the summary right after each RestoreHyperV
        /// call.
        /// </summary>
        public bool bRestoreSuccess { get; set; }
        /// <summary>
        /// Failure text for the most recent restore; Restore shows "Completed" when the text
        /// contains that word, and otherwise shows the text as the failure reason.
        /// </summary>
        public string strRestoreErrorMsg { get; set; }
        /// <summary>
        /// Config value taken from the listed machines; it is stored in the profile as HyperVConfig
        /// and becomes the third line of the data file, with "0" used when it is empty.
        /// </summary>
        public string sConfig { get; set; }

        /// <summary>
        /// Raised with true only in local-only mode when the stored HyperVConfig parses to a number
        /// below 8; the other cases raise it with false.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        /// <summary>
        /// Matches Instance_MessageReceived so that method can be marshalled onto the UI thread
        /// through Invoke.
        /// </summary>
        public delegate void ParameterizedMethodInvoker(object param, TCPMessage message);

        /// <summary>
        /// Carries "1" right after a request is sent to the service and "0" when a reply arrives;
        /// events from the drive-mapping dialog are forwarded through it as well.
        /// </summary>
        public event EventHandler<Util.StatusEventArgs> StopServicePolling;//Stop the polling from Parent


        /// <summary>
        /// Reads the resource strings once, localizes the captions when the chosen language is not
        /// en-US, and prepares both trees; Launch sets the column titles and the panel layout
        /// later.
        /// </summary>
        public HyperVControl()
        {
            InitializeComponent();
            // Shows the local computer name, because the machine list always comes from this
            // host's Hyper-V.
            lblServerName.Text = System.Environment.MachineName;
            // The resource strings are read here once and reused by every handler, so a changed
            // resource takes effect only when a new control is created.
            IBIDHYPERVDATA = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDHYPERVDATA");
            hyperVBkset = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDHYPERVBKSET");

            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");

            // The designer captions are in English, so RenderControls is needed only when another
            // language was chosen.
            if (LocalizationResourceManager.Instance.UserChosenLanguage != "en-US")
                this.RenderControls();

            // Owner-drawn text lets the tree-list control paint each node's text itself next to
            // its list columns.
            treeListViewCtrl1.TreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            // A zero-width column stays invisible; Launch later titles it "ID", and the resize
            // handler never widens it.
            treeListViewCtrl1.ListView.Columns.Add("ID", 0);
            // Level 1 is where the disk child nodes sit under each machine node, so only whole
            // machines get check boxes.
            treeListViewCtrl1.HideCheckboxForNodeLevel(1);
            // Keeps the "Select all" box in step with the machine check boxes; see
            // TreeView_AfterCheck.
            treeListViewCtrl1.TreeView.AfterCheck += new TreeViewEventHandler(TreeView_AfterCheck);

            // The restore tree repeats the backup tree's setup; its third column is set to zero
            // width so only the name and identifier columns show.
            treeListViewCtrlRestore.TreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            //Restore view changes
            treeListViewCtrlRestore.ListView.Columns[0].Width = 300;
            // These fixed widths are replaced on the first resize, which splits the width 40/60
            // between the first two columns and leaves the third at zero.
            treeListViewCtrlRestore.ListView.Columns[1].Width = 450;
            treeListViewCtrlRestore.ListView.Columns[2].Width = 0;
            treeListViewCtrlRestore.HideCheckboxForNodeLevel(1);
        }

        #region Message Receiver/Service Stopped

        /// <summary>
        /// The TCP client can raise this event on another thread; Invoke replays the call on the UI
        /// thread and the return stops the first call from also touching the controls.
        /// </summary>
        private void Instance_MessageReceived(object sender, TCPMessage message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ParameterizedMethodInvoker(Instance_MessageReceived), new object[] { sender, message });
                return;
            }

            // Only AdvanceBackupResponse messages are handled; any reply means the service
            // answered, so the parent is told to stop polling before the command type is examined.
            if (message is AdvanceBackupResponse)
            {
                if (this.StopServicePolling != null)
                { StopServicePolling(this, new Util.StatusEventArgs("0")); }//Stop polling from GetErrorFiles()

                AdvanceBackupResponse rmtMsg = message as AdvanceBackupResponse;
                switch (rmtMsg.CommandType)
                {
                    // The machine list reply fills the tree, stores the config value in the
                    // profile and then re-applies the selection saved in the current mode's data
                    // file.
                    case AdvanceCommands.GetHyperVListCommand:
                        // Undoes the wait cursor that GetVMMachinesListFromService set when it
                        // sent the request.
                        this.Cursor = Cursors.Default;
                        bool isSelectAll = false;
                        {
                            // A failed reply, a null payload or a payload of another type leaves
                            // the tree as it is.
                            if (rmtMsg.IsSuccess && rmtMsg.Response != null && rmtMsg.Response is List<VMDetails>)
                            {
                                List<VMDetails> vmDetailsList = rmtMsg.Response as List<VMDetails>;
                                if (vmDetailsList != null && vmDetailsList.Count > 0)
                                {
                                    FillHyperVBackupListTree(vmDetailsList);
                                    // sConfig holds the Config of the last machine in name order
                                    // after FillHyperVBackupListTree, so that value is what gets
                                    // stored under HyperVConfig.
                                    if (String.IsNullOrEmpty(sConfig))
                                    {
                                        objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "HyperVConfig", "0");
                                    }
                                    else
                                    {
                                        objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "HyperVConfig", sConfig.ToString());
                                    }
                                    // The returned list starts with the header lines SaveBackupSet
                                    // writes (destination, select-all flag, config), so index 1 is
                                    // the select-all flag and machine rows follow.
                                    List<string> checkedRows = ReadBackupSetData();
                                    if (checkedRows.Count > 0)
                                    {
                                        // Assigning Checked in code does not raise the Click
                                        // event, so chkSelectAll_Click does not run here; this
                                        // loop checks the nodes itself.
                                        if (checkedRows[1].ToString() == Constants.SELECTALLTRUE)
                                        {
                                            chkSelectAll.Checked=isSelectAll = true;
                                        }
                                        foreach (TreeNode node in this.treeListViewCtrl1.TreeView.Nodes)
                                        {
                                            try
                                            {
                                                // With select-all saved, every listed machine is
                                                // checked, including machines that did not exist
                                                // when the set was saved.
                                                if (isSelectAll)
                                                {
                                                    node.Checked = true;
                                                }
                                                else
                                                {
                                                    // Each stored row is split on the backspace
                                                    // character and its first field compared with the
                                                    // node text; machine rows written as "Web01\b\b1234"
                                                    // match the node named "Web01".
                                                    foreach (string strVal in checkedRows)
                                                    {
                                                        try
                                                        {
                                                            string[] sArr = strVal.Split(new char[] { '\b' });

                                                            if (!String.IsNullOrEmpty(sArr[0]) && sArr[0].ToString() == node.Text.ToString())
                                                            {
                                                                // Each check raises TreeView_AfterCheck, which
                                                                // recounts the nodes and updates the "Select all"
                                                                // box.
                                                                node.Checked = true;
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                            }
                                            catch { }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // The service reports that the restore helper has ended; setting isFinished
                    // lets RestoreHyperV's wait loop exit even when hypvrest.txt never appears.
                    case AdvanceCommands.GetRestoreStatusCommand:
                        if (rmtMsg != null)
                        {
                            isFinished = true;
                            // RestoreHyperV overwrites these two fields if it then finds and reads
                            // hypvrest.txt, so the reply's values last only when that file is
                            // missing.
                            bRestoreSuccess = rmtMsg.IsSuccess;
                            strRestoreErrorMsg = rmtMsg.ErrorMessage;
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// When the service stops, the restore controls are enabled again and the in-progress flag
        /// is cleared, so the page does not stay locked.
        /// </summary>
        private void Instance_ServerStopped(object sender, EventArgs e)
        {
           
            btnResore.Enabled = btnBrowseHypFolder.Enabled = treeListViewCtrlRestore.Enabled = true;
            btnResore.Invalidate();
            this.IsRestoreInProgress = false;
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Must be set before Launch and before any handler runs, since each Util created here
        /// reads AppDataPath and ExePath from it.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }

        /// <summary>
        /// Set to true when Restore starts, and cleared when it finishes, when the drive-mapping
        /// dialog is cancelled, when the service stops and in Reset.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }
            #endregion

        #region Backup

        #region Controls

        #region Events

        /// <summary>
        /// Raised after a successful save with the set name and the local flag, so the parent can
        /// open its scheduler for that set.
        /// </summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;

        #endregion

        #region Delete click

        /// <summary>
        /// Deletes the set for the selected mode after confirmation; on success it hides Save and
        /// Delete, clears the path and the check marks, lets the parent refresh its scheduler and
        /// only then removes the scheduled job.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                string strBackupSetType = hyperVBkset;
                // The set name must match the one SaveBackupSet used, so local-only mode adds the
                // "[Local]" suffix here as well.
                if (rbLocalBkp.Checked)
                {
                    strBackupSetType = hyperVBkset + "[Local]";
                }
                else
                {
                    strBackupSetType = hyperVBkset;
                }

                if (UserControls.MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), strBackupSetType), "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    // When RemoveBackupSet returns false, nothing else on the page changes and the
                    // job is not removed.
                    if (objUtil.RemoveBackupSet(strBackupSetType, BackupSetType.HyperV, ApplicationDetails.UserName))
                    {
                        btnDeleteBkpset.Visible = false;
                        btnSaveBkpset.Visible = false;
                        txtTempPathBkp.Text = string.Empty;
                        ResetTreeView();

                        if (RefreshSchedulerScreen != null)
                        {
                            RefreshSchedulerScreen();
                        }

                        objUtil.RemoveBackupJob(strBackupSetType, BackupSetType.HyperV, ApplicationDetails.UserName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including failures in the message box or the removal calls, are only
                // traced; the user sees no error.
                objUtil.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// SaveBackupSet shows its own failure messages, so only success is reported here.
        /// </summary>
        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            if (SaveBackupSet())
            {
                UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
            }
        }

        #endregion

        #region btnScheduleNow_Click

        /// <summary>
        /// The set is saved first so the scheduler always opens on the selection currently on
        /// screen; if saving fails, the scheduler is not opened.
        /// </summary>
        private void btnScheduleNow_Click(object sender, EventArgs e)
        {
            if (SaveBackupSet())
            {
                if (LaunchSchedulerScreen != null)
                {
                    ScheduleEventArgs syncArgs = new ScheduleEventArgs
                    {
                        BackupSet = rbLocalBkp.Checked ? hyperVBkset + "[Local]" : hyperVBkset,
                        IsLocalBackup = rbLocalBkp.Checked
                    };
                    LaunchSchedulerScreen(syncArgs);
                }
            }
        }

        #endregion

        /// <summary>
        /// Checks run in this order: at least one machine, a non-empty path, a ready drive,
        /// drive-mapping confirmation for network drives, then the encryption prompt for local
        /// sets; the set XML is written before the data file, and any failure or exception returns
        /// false.
        /// </summary>
        private bool SaveBackupSet()
        {
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

            try
            {
                // Each row is "name\b\bVMID" with an empty middle field; Tag[2] is the VMID stored
                // by FillHyperVBackupListTree, so a machine "Web01" with ID "1234" gives
                // "Web01\b\b1234".
                List<string> checkedRows = treeListViewCtrl1.TreeView.Nodes.Cast<TreeNode>().Where(node => node.Checked).Select(node => node.Text + '\b' + string.Empty + '\b' + ((node.Tag as string[])[2])).ToList();
                if (checkedRows == null || checkedRows.Count <= 0)
                {
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_HYP_SEL_VM_BKP"));
                    return false;
                }
                else if (String.IsNullOrEmpty(txtTempPathBkp.Text.Trim()))
                {
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_HYP_TMP_LOC_BKP"));
                    txtTempPathBkp.Focus();
                    return false;
                }

                // The message shows the first three characters of the path, so "D:\VMData" is
                // reported as drive "D:\".
                if (!IDComponent.Utility.Util.IsDriveReady(txtTempPathBkp.Text))
                {
                    UserControls.MessageBoxForm.Show(String.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"), txtTempPathBkp.Text.ToString().Substring(0, 3)), ELMERAIDRIVE);
                    return false;
                }

                //Create local backup data directory selected by the user
                string dataDir = txtTempPathBkp.Text.Trim();

                string sDestinationPath = txtTempPathBkp.Text.Trim();
                // The first character is treated as a drive letter, and DriveInfo accepts a bare
                // letter such as "D" to look up that drive's type.
                char sDriveLetter= sDestinationPath[0];
                string sDriveName = sDriveLetter.ToString();
                string sPahtAfterDrive = sDestinationPath.Substring(0, 2);//Get the Drive letter of destination Path
                DriveInfo di = new DriveInfo(sDriveName);

                // For a mapped network drive the UNC root is looked up and the user has to confirm
                // the mapping in a dialog; cancelling the dialog aborts the save.
                if (di.DriveType == DriveType.Network)
                {
                    string sUNCDestPath = objUtil.LetterToUNCPath(sDriveName);
                    if (string.IsNullOrEmpty(sUNCDestPath.Trim()))
                    {
                        UserControls.MessageBoxForm.Show("Unable to get the UNC path for destination drive: " + sDriveName);
                        return false;
                    }
                    sDestinationPath = sUNCDestPath + Path.DirectorySeparatorChar;
                    DiskImageMapDetails drvDetails = new DiskImageMapDetails(sDriveName, sUNCDestPath);
                    // The handler is attached only while the modal dialog is open, so the dialog's
                    // polling requests reach the parent; removal works because delegates with the
                    // same target and method compare equal.
                    drvDetails.StopServicePolling += new EventHandler<Util.StatusEventArgs>(MapDriveDetails_StopServicePolling); 
                    DialogResult drvResponse = drvDetails.ShowDialog();
                    drvDetails.StopServicePolling -= new EventHandler<Util.StatusEventArgs>(MapDriveDetails_StopServicePolling); 
                    if (drvResponse != DialogResult.OK)
                    {
                        return false;
                    }
                }

                // CreateDirectory also creates any missing parent folders, so a deep new path
                // chosen in the dialog still works.
                if (!Directory.Exists(dataDir))
                {
                    Directory.CreateDirectory(dataDir);
                }

                string strSelectAll;
                if(chkSelectAll.Checked)
                {
                    strSelectAll = Constants.SELECTALLTRUE;
                }
                else
                {
                    strSelectAll = Constants.SELECTALLFALSE;
                }

                // An empty config line would be dropped by the RemoveEmptyEntries split on
                // reading, which would move the machine rows up; "0" keeps the third line present.
                if (String.IsNullOrEmpty(sConfig))
                {
                    sConfig = "0";
                }

                    // Example of the file content: "D:\VMData" CRLF the select-all flag CRLF "0"
                    // CRLF "Web01\b\b1234" CRLF "Web02\b\b5678".
                    string vmDetails = dataDir + "\r\n" + strSelectAll + "\r\n" + sConfig + "\r\n" + string.Join("\r\n", checkedRows.ToArray());

                string backupset = hyperVBkset;
                if (rbLocalBkp.Checked)
                {
                    // Index 1 is "Encrypt local backup data" in the designer list; answering No
                    // here cancels the whole save, not just the encryption.
                    if (cmbLocalEncrypt.SelectedIndex == 1)
                    {
                        if (UserControls.MessageBoxForm.Show("Would you like to encrypt the local backup data?", MessageBoxFormButtons.YesNo) == DialogResult.No)
                        {
                            return false;
                        }
                    }

                    backupset = hyperVBkset + "[Local]";
                    // The encryption choice, 0 or 1, is stored only for local-only sets; online
                    // sets never write HyperVLocalEnc.
                    objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "HyperVLocalEnc", Convert.ToString(cmbLocalEncrypt.SelectedIndex));
                }
                else
                {
                    backupset = hyperVBkset;
                }
                
                // The data file is named after the set's file name plus "_bkpdata.txt" in the
                // user's IBCOMMON folder, the same place UpdateTreeView, ReadBackupDestinationPath
                // and ReadBackupSetData read from, and it is written as UTF-16.
                if (objUtil.WriteBackupSetXML(backupset, ApplicationDetails.UserName, BackupSetType.HyperV))
                {
                    string strFilename = objUtil.GetBackupsetFilename(backupset, ApplicationDetails.UserName,false);
                    if (!objUtil.WriteFile(string.Format("{0}\\{1}\\{2}\\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), strFilename + "_bkpdata.txt", vmDetails,Encoding.Unicode))
                    {
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                        return false;
                    }
                }
                else
                {
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forwards the mapping dialog's polling request to this control's parent, with this
        /// control as the sender.
        /// </summary>
        private void MapDriveDetails_StopServicePolling(object sender, Util.StatusEventArgs e)
        {
            //Stop the polling from Parent
            if (this.StopServicePolling != null)
            {
                StopServicePolling(this, e);
            } 
        }

        /// <summary>
        /// Reopens the dialog until the chosen folder is writable; cancelling leaves the current
        /// path as it was, and an empty selection also reopens the dialog because writeAccess stays
        /// false.
        /// </summary>
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            LocalFolderBrowseDialog folBrowse = new LocalFolderBrowseDialog();
            folBrowse.IncludeNetworkDrive = true;
            folBrowse.Caption = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
            string FolderName1 = string.Empty;
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            bool writeAccess = false;
            do
            {
                if (folBrowse.ShowDialog() == DialogResult.OK)
                {
                    FolderName1 = folBrowse.SelectedFolder;

                    if (!string.IsNullOrEmpty(FolderName1))
                    {
                        writeAccess = objUtil.ChkforWriteAccess_Folder(FolderName1);
                        if (!writeAccess)
                        {
                            UserControls.MessageBoxForm.Show(Util.GetMsg(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), FolderName1), "", MessageBoxFormButtons.OK);
                        }
                    }
                }
                else
                {
                    return;
                }
            } while (!writeAccess);
            txtTempPathBkp.Text = FolderName1;
        }

        #endregion

        #region Util

        /// <summary>
        /// Clears all check marks, reads the mode's data file, checks every machine whose VMID
        /// appears in one of its rows together with its disks, and puts the first file line into
        /// the path box when it is not empty.
        /// </summary>
        private void UpdateTreeView(BackupType type)
        {
            try
            {
                string selDestPath = string.Empty;
                ResetTreeView();

                // Any type other than LocalBackup selects the online set name.
                string filename = type == BackupType.LocalBackup ? hyperVBkset + "[Local]" : hyperVBkset;
                string str = objUtil.GetBackupsetFilename(filename, ApplicationDetails.UserName,false);
                if (!string.IsNullOrEmpty(str))
                {
                    string temp = string.Empty;
                    if (objUtil.Read_File(string.Format("{0}\\{1}\\{2}\\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), str + "_bkpdata.txt", ref temp))
                    {
                        // The first non-empty line is the destination folder; every line, header
                        // lines included, is then compared against the machine nodes.
                        string[] lines = temp.Trim().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (lines.Length > 0)
                        {
                            selDestPath = lines[0];
                            foreach (string line in lines)
                            {
                                try
                                {
                                    string[] arrLine = line.Split(new char[] { '\b' });
                                    foreach (TreeNode node in this.treeListViewCtrl1.TreeView.Nodes)
                                    {
                                        try
                                        {
                                            string[] details = null;
                                            // When a Tag is not a string array, details stays null
                                            // and the exception that follows is caught by the
                                            // inner catch, so that node is simply skipped.
                                            if (node.Tag != null && node.Tag is String[])
                                            {
                                                details = node.Tag as string[];
                                            }

                                            if (details.Length > 1)
                                            {
                                                string vmId = details[2];
                                                // Any field of the row may match; "Web01\b\b1234"
                                                // splits into "Web01", "" and "1234", so the node
                                                // whose Tag[2] is "1234" is checked.
                                                if (arrLine.Contains(vmId))
                                                {
                                                    node.Checked = true;
                                                    foreach (TreeNode childNode in node.Nodes)
                                                    {
                                                        childNode.Checked = true;
                                                    }
                                                    // Only the first node that matches a row is checked,
                                                    // because the scan stops at it.
                                                    break;
                                                }
                                            }
                                        }
                                        catch { }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
                // The path box keeps its value when the set has no data file or the file is empty.
                if (!string.IsNullOrEmpty(selDestPath))
                {
                    txtTempPathBkp.Text = selDestPath;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Unchecks every machine and disk node; each change raises TreeView_AfterCheck, which
        /// clears "Select all" as soon as one machine is unchecked.
        /// </summary>
        private void ResetTreeView()
        {
            try
            {
                foreach (TreeNode node in this.treeListViewCtrl1.TreeView.Nodes)
                {
                    try
                    {
                        node.Checked = false;

                        foreach (TreeNode childNode in node.Nodes)
                        {
                            childNode.Checked = false;
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Rebuilds the backup tree from the service's list sorted by name; each machine gets a Tag
        /// of State, empty and VMID, and each disk child a Tag of empty, formatted size and empty,
        /// in the order of the State, Size and ID titles Launch assigns after the name column.
        /// </summary>
        private void FillHyperVBackupListTree(List<VMDetails> vmDetailsList)
        {
            try
            {
                List<VMDetails> orderedVmDetailsList = vmDetailsList.OrderBy((x) => x.Name).ToList();
                objUtil.Write_Trace("Entered HyperV.FillVMBackupListTree.");
                this.treeListViewCtrl1.TreeView.Nodes.Clear();

                foreach (VMDetails vmDetails in orderedVmDetailsList)
                {
                    try
                    {
                        // Overwritten for every machine, so the value stored afterwards belongs to
                        // the last machine in name order.
                        sConfig = vmDetails.Config;
                        TreeNode treeNode = new TreeNode(vmDetails.Name);
                        treeNode.Tag = new string[] { vmDetails.State, string.Empty, vmDetails.VMID };

                        // VHDFilePath is a comma-separated list; "C:\VMs\a.vhdx,C:\VMs\b.vhdx"
                        // gives children "a.vhdx" and "b.vhdx", and an empty value gives one child
                        // with an empty name.
                        string[] vhds = vmDetails.VHDFilePath.Split(new char[] { ',' });
                        foreach (string vhd in vhds)
                        {
                            try
                            {
                                string vhdFile = Path.GetFileName(vhd);
                                TreeNode childNode = new TreeNode(vhdFile);

                                string strDiskSize = string.Empty;
                                string strDummy = string.Empty;
                                try
                                {
                                    if (string.IsNullOrEmpty(vhd))
                                    {
                                        objUtil.Write_Trace("HyperVControl.FillHyperVBackupListTree - vhdx is empty string.");
                                    }
                                    // The size query's exceptions are swallowed so the code can
                                    // fall back to the file length below.
                                    Hyperv.vmbackup.GetVirtualHardDiskInfo(vhd, ref strDiskSize, ref strDummy);
                                    objUtil.Write_Trace("HyperVControl.FillHyperVBackupListTree - vhdx: " + vhd + " size: " + strDiskSize + " strDummy: " + strDummy);
                                }
                                catch { }

                                // If the returned size cannot be converted to Int64, the outer
                                // catch skips this disk, so the machine is listed without it.
                                if (!string.IsNullOrEmpty(strDiskSize))
                                {
                                    strDiskSize = Util.FormatSizeWithCulture(Convert.ToInt64(strDiskSize));
                                }
                                else if (File.Exists(vhd))
                                {
                                    FileInfo fi = new FileInfo(vhd);
                                    strDiskSize = Util.FormatSizeWithCulture(fi.Length);
                                }
                                childNode.Tag = new string[] { string.Empty, strDiskSize, string.Empty };
                                treeNode.Nodes.Add(childNode);
                            }
                            catch
                            {
                                continue;
                            }
                        }

                        this.treeListViewCtrl1.TreeView.Nodes.Add(treeNode);
                    }
                    catch
                    {
                        continue;
                    }
                }

            }
            catch (Exception exc)
            {
                // Nodes added before the error remain in the tree, and the message shows only the
                // exception text.
                UserControls.MessageBoxForm.Show(exc.Message.ToString());
                objUtil.Write_Trace(objUtil.FormatExceptionData(exc));
            }
            objUtil.Write_Trace("Return from HyperVControl.FillVMBackupListTree.");
        }

        /// <summary>
        /// Builds the restore tree from the parsed metadata; each machine's disks come either from
        /// the "Allvhds" list in its Hypervbackup.ini or, when that entry is empty, from a
        /// recursive search of its folder, and each machine's Tag is VMID, empty.
        /// </summary>
        private void FillHyperVRestoreListTree(List<VMBackupInfo> vmDetailsList, string strSelectedPath)
        {
            try
            {
                bool debugging = true;
                objUtil.Write_Trace("Entered HyperV.FillHyperVRestoreListTree.");
                this.treeListViewCtrlRestore.TreeView.Nodes.Clear();

                foreach (VMBackupInfo vmDetails in vmDetailsList)
                {
                    try
                    {
                        debugging = true;
                        TreeNode treeNode = new TreeNode(vmDetails.Name);
                        treeNode.Tag = new string[] { vmDetails.VMID, string.Empty };

                        string vhds = string.Empty;
                        // Each machine's backup lives in a folder named Name_VMID below the chosen
                        // folder, for example "E:\Data\Backup\Web01_1234\".
                        string strVhdPath = strSelectedPath + "\\" + vmDetails.Name + "_" + vmDetails.VMID + "\\";
                        objUtil.ReadUserProfile(strVhdPath, "Hypervbackup.ini", "Allvhds", "list", ref vhds);

                        List<string> list = vhds.Trim().Split(new char[] { '\u0006' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                        // A value that is only whitespace is not empty, so it skips the search and
                        // leaves the machine without disk children.
                        if (string.IsNullOrEmpty(vhds))
                        {
                            try
                            {
                                // If the folder cannot be searched, the error is shown and the
                                // machine is left out of the tree entirely.
                                list = new List<string>(Directory.EnumerateFiles(strSelectedPath + "\\" + vmDetails.Name + "_" + vmDetails.VMID, "*.vhd*", SearchOption.AllDirectories));
                            }
                            catch (Exception exc)
                            {
                                UserControls.MessageBoxForm.Show(exc.Message.ToString());
                                objUtil.Write_Trace(objUtil.FormatExceptionData(exc));
                                continue;
                            }
                            // Here the flag is false because search results are full paths that
                            // need GetFileName and that surely exist; true means names came from
                            // the ini.
                            debugging = false;
                        }

                        foreach (string line in list)
                        {
                            try
                            {
                                string vhdName = string.Empty;
                                if (debugging)
                                {
                                    vhdName = line;
                                }
                                else
                                {
                                    vhdName = Path.GetFileName(line);
                                }

                                // The "*.vhd*" pattern also matches names such as "disk.vhdx.bak";
                                // this suffix test, which ignores case, keeps only .vhd and .vhdx
                                // files.
                                if (vhdName.Trim().ToLower().EndsWith(".vhdx") || vhdName.Trim().ToLower().EndsWith(".vhd"))
                                {
                                    TreeNode childNode = new TreeNode(Path.GetFileName(vhdName));
                                    childNode.Tag = new string[] { string.Empty, string.Empty };

                                    if (debugging)
                                    {
                                        // Names taken from the ini are listed only when the file
                                        // is present directly in the machine's folder.
                                        if (File.Exists(strVhdPath + vhdName))
                                        {
                                            treeNode.Nodes.Add(childNode);
                                        }
                                    }
                                    else
                                    {
                                        treeNode.Nodes.Add(childNode);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        this.treeListViewCtrlRestore.TreeView.Nodes.Add(treeNode);
                    }
                    catch
                    {
                        continue;
                    }
                }

            }
            catch (Exception exc)
            {
                UserControls.MessageBoxForm.Show(exc.Message.ToString());
                objUtil.Write_Trace(objUtil.FormatExceptionData(exc));
            }
            objUtil.Write_Trace("Return from HyperVControl.FillHyperVRestoreListTree.");
        }

        /// <summary>
        /// Returns the first non-empty line of the set's data file, which is the saved destination
        /// folder, or an empty string when the file cannot be read.
        /// </summary>
        private string ReadBackupDestinationPath(string backupsetFile)
        {
            string strXMLData = string.Empty;
            string dataArea = string.Empty;
            IDComponent.Utility.Util utilObj = null;
            try
            {
                utilObj = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                if (utilObj.Read_File(string.Format("{0}\\{1}\\{2}\\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), backupsetFile + "_bkpdata.txt", ref strXMLData))
                {
                    string[] arrData = strXMLData.Trim().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    if (arrData.Length > 0)
                    {
                        dataArea = arrData[0];
                    }
                }
            }
            catch (Exception ex)
            {
                utilObj.Write_Trace(utilObj.FormatExceptionData(ex));
            }
            return dataArea;
        }

        /// <summary>
        /// Returns the data file of the set for the current mode split into non-blank CRLF lines.
        /// Local-only mode reads the "[Local]" set, and it returns an empty list when there is
        /// nothing to read.
        /// </summary>
        private List<string> ReadBackupSetData()
        {
            // Each call creates its own Util instead of using the objUtil field.
            string strXMLData = string.Empty;
            List<string> checkedRows = new List<string>();
            IDComponent.Utility.Util utilObj = null;
            try
            {
                utilObj = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                string filename = utilObj.GetBackupsetFilename(BackupTypeValue == BackupType.LocalBackup ? hyperVBkset + "[Local]" : hyperVBkset, ApplicationDetails.UserName,false);
                if (!string.IsNullOrEmpty(filename) && utilObj.Read_File(string.Format("{0}\\{1}\\{2}\\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), filename + "_bkpdata.txt", ref strXMLData))
                {
                    // The list keeps the file order: destination, select-all flag, config, then
                    // machine rows; callers rely on those positions.
                    checkedRows = strXMLData.Trim().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
            }
            catch (Exception ex)
            {
                utilObj.Write_Trace(utilObj.FormatExceptionData(ex));
            }
            return checkedRows;
        }

        #endregion

        
        /// <summary>
        /// Assigned in Launch; the tree helpers, UpdateTreeView and the online radio handler use
        /// it, so they depend on Launch having run.
        /// </summary>
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// Set by chkSelectAll_Click before it changes a node, so the next TreeView_AfterCheck
        /// clears it and returns without recounting.
        /// </summary>
        bool chkBoxclicked = false;
        #region Launch

        /// <summary>
        /// Each call adds one handler to each TCP event and Reset removes one, so Launch and Reset
        /// need to be called in pairs or replies get handled more than once.
        /// </summary>
        public bool Launch(bool IsBackup, bool IsFromLocalBackup)
        {
            objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            IDComponent.TCP.TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(Instance_MessageReceived);
            IDComponent.TCP.TCPClientWrapper.Instance.ServerStopped += new EventHandler<System.EventArgs>(Instance_ServerStopped);
            try
            {
                // Both WMI namespaces are tried, the original one first and then \v2; if neither
                // reports Hyper-V, the page is not shown and false is returned.
                string strNameSpace = @"\root\virtualization";
                if (!IDComponent.AdvanceBackup.HyperV.HyperVUtil.CheckIsHyperVInstalled(strNameSpace))
                {
                    strNameSpace = @"\root\virtualization\v2";
                    if (!IDComponent.AdvanceBackup.HyperV.HyperVUtil.CheckIsHyperVInstalled(strNameSpace))
                    {
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("HYPERV_NOT_INSTALLLED"));
                        return false;
                    }
                }

                // Errors while setting the titles are ignored so a column layout that differs does
                // not stop the launch.
                try
                {
                    treeListViewCtrl1.Columns[0].Text = LocalizationUtility.GetLocalizationString("DISKIMAGE_LV_COL_NAME");
                    treeListViewCtrl1.Columns[1].Text = LocalizationUtility.GetLocalizationString("LVW_COL_STATE");
                    treeListViewCtrl1.Columns[2].Text = "Size";
                    treeListViewCtrl1.Columns[3].Text = "ID";

                    treeListViewCtrlRestore.Columns[0].Text = LocalizationUtility.GetLocalizationString("DISKIMAGE_LV_COL_NAME");
                    treeListViewCtrlRestore.Columns[1].Text = LocalizationUtility.GetLocalizationString("LVW_COL_IDENTIFIER");
                    treeListViewCtrlRestore.Columns[2].Text = string.Empty;

                }
                catch
                {
                }

                // These static paths are shared by every user of HyperVUtil and are set again on
                // each launch.
                IDComponent.AdvanceBackup.HyperV.HyperVUtil.strAppDataPath = ApplicationDetails.AppDataPath;
                IDComponent.AdvanceBackup.HyperV.HyperVUtil.strExePath = ApplicationDetails.ExePath;

                if (IsBackup)
                {
                    string strUsertype = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strUsertype);

                    string datacenter = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref datacenter);

                    // For an "IBWIN" account or a "privatecloud" data center the mode options are
                    // hidden and the server label and tree move up under the heading, 20 px apart.
                    if (strUsertype == "IBWIN" || (datacenter.ToLowerInvariant() == "privatecloud"))
                    {
                        pnlBackupOptions.Hide();
                        lblServer.Top = lblServerName.Top = lblHyperVBackup.Bottom + 20;
                        treeListViewCtrl1.Top = lblServer.Bottom + 20;
                    }
                    else
                    {
                        pnlBackupOptions.Show();

                        pnlBackupOptions.Top = lblHyperVBackup.Bottom + 12;
                        lblServer.Top = lblServerName.Top = pnlBackupOptions.Bottom + 13;
                        treeListViewCtrl1.Top = lblServer.Bottom + 7;
                    }
                    // The tree is cleared before the request, and the service's reply fills it
                    // later through Instance_MessageReceived.
                    treeListViewCtrl1.TreeView.Nodes.Clear();
                    GetVMMachinesListFromService();

                    pnlHypRestore.Visible = false;
                    pnlHypBackup.Visible = true;
                    pnlHypBackup.BringToFront();

                    btnSaveBkpset.Visible = false;
                    btnDeleteBkpset.Visible = false;

                    // The option controls are laid out left to right from each other's right edge,
                    // so longer localized captions push the following controls along.
                    pictOnlineBkpHelp.Left = rbOnlineBkp.Right + 4;
                    rbLocalBkp.Left = pictOnlineBkpHelp.Right + 105;
                    cmbLocalEncrypt.Left = rbLocalBkp.Right + 4;
                    pictLocalBkpHelp.Left = cmbLocalEncrypt.Right + 4;
                    // Index 1 (encrypt) is the default; the change raises
                    // cmbLocalEncrypt_SelectedIndexChanged, which empties the path box, and the
                    // mode handlers called at the end refill it.
                    cmbLocalEncrypt.SelectedIndex = 1;
                    txtTempPathBkp.Left = lblLocalBkpPath.Right + 5;
                    btnBrowsePath.Left = pnlBackupOptions.Right - btnBrowsePath.Width;
                    txtTempPathBkp.Width = btnBrowsePath.Left - txtTempPathBkp.Left - 5;
                    

                    btnSaveBkpset.Left = pnlBackupOptions.Left;
                    btnDeleteBkpset.Left = btnSaveBkpset.Right + 5;
                    btnScheduleNow.Left = pnlBackupOptions.Right - btnScheduleNow.Width;

                    chkSelectAll.Location = new Point(treeListViewCtrl1.Left, treeListViewCtrl1.Bottom+3);

                    lblServerName.Left = lblServer.Right + 2;

                    // Coming from the local backup screen selects local-only mode and prefills the
                    // portable drive's root; a stored value "E" becomes "E:\" and browsing is
                    // disabled.
                    if (IsFromLocalBackup)
                    {
                        rbLocalBkp.Checked = true;
                        string driveLetter = string.Empty;
                        objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref driveLetter);
                        if (driveLetter.Length > 0)
                        {
                            driveLetter = driveLetter[0].ToString();
                            txtTempPathBkp.Text = driveLetter + ":\\";
                            btnBrowsePath.Enabled = false;
                            btnBrowsePath.Enabled = false;
                        }

                        UpdateTreeView(BackupType.LocalBackup);
                    }
                    else
                    {
                        rbOnlineBkp.Checked = true;
                        UpdateTreeView(BackupType.OnlineBackup);
                    }

                    // The Save and Delete buttons appear only when the online set name is among
                    // the saved Hyper-V sets; the "[Local]" name is not checked here.
                    List<string> scheduledList = new List<string>();
                    int _BKPSETTYPE = Convert.ToInt32(BackupSetType.HyperV);
                    objUtil.ReadXMLBackupset(ApplicationDetails.UserName, ref scheduledList, _BKPSETTYPE);
                    if (scheduledList.Count > 0 && scheduledList.Contains(hyperVBkset))
                    {
                        btnSaveBkpset.Visible = true;
                        btnDeleteBkpset.Visible = true;
                    }
                    btnSaveBkpset.Top = btnDeleteBkpset.Top = btnScheduleNow.Top;
                }
                else
                {
                    pnlHypBackup.Visible = false;
                    pnlHypRestore.Visible = true;
                    pnlHypRestore.BringToFront();
                    btnBrowseHypFolder.Left = treeListViewCtrlRestore.Right - btnBrowseHypFolder.Width;
                    txtBackupDir.Left = LBLSELFOLDER.Right + 5;
                    txtBackupDir.Width = btnBrowseHypFolder.Left - txtBackupDir.Left - 5;
                    btnResore.Left = treeListViewCtrlRestore.Right - btnResore.Width;
                }
                // The radio events fire only on a change, so both handlers are called directly;
                // each acts only when its own radio is checked, which refreshes the label, path
                // and selection for the current mode.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalBackup_CheckedChanged(null, null);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in HyperVControls.Launch : " + ex.ToString());
                return false;
            }

            return true;
        }

        #endregion

        #region Resize Treeview

        /// <summary>
        /// Splits the width by percent with integer division; a 611 px backup tree gets 305, 183
        /// and 122 px, and a 611 px restore tree gets 244 and 366 px.
        /// </summary>
        void HyperVControl_Resize(object sender, EventArgs e)
        {
            try
            {
                this.treeListViewCtrl1.ListView.Columns[0].Width = this.treeListViewCtrl1.Width * 50 / 100;
                this.treeListViewCtrl1.ListView.Columns[1].Width = this.treeListViewCtrl1.Width * 30 / 100;
                this.treeListViewCtrl1.ListView.Columns[2].Width = this.treeListViewCtrl1.Width * 20 / 100;

                this.treeListViewCtrlRestore.ListView.Columns[0].Width = this.treeListViewCtrlRestore.Width * 40 / 100;
                this.treeListViewCtrlRestore.ListView.Columns[1].Width = this.treeListViewCtrlRestore.Width * 60 / 100;
            }
            catch
            {
            }
        }
        #endregion

        #endregion

        #region Restore

        #region control events

        /// <summary>
        /// Clears both pages' inputs and removes the TCP handlers; removal works with new delegate
        /// instances because delegates with the same target and method compare equal.
        /// </summary>
        public void Reset()
        {
            try
            {
                txtTempPathBkp.Text = string.Empty;
                ResetTreeView();
                txtBackupDir.Text = string.Empty;
                treeListViewCtrlRestore.TreeView.Nodes.Clear();
                this.IsRestoreInProgress = false;
                IDComponent.TCP.TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                IDComponent.TCP.TCPClientWrapper.Instance.ServerStopped -= new EventHandler<System.EventArgs>(Instance_ServerStopped);
            }
            catch (Exception ex)
            {
                IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtil.Write_Trace("Error in Reset : Reason" + ex.ToString());
            }
        }

        /// <summary>
        /// Reopens the folder dialog until the last segment of the chosen path equals the required
        /// folder name; a message appears when the path does not end with that name, and cancelling
        /// returns without changes.
        /// </summary>
        private void btnBrowseHypFolder_Click(object sender, EventArgs e)
        {
            try
            {
                LocalFolderBrowseDialog folBrowse = new LocalFolderBrowseDialog();
                folBrowse.IncludeNetworkDrive = true;
                folBrowse.Caption = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("HYPERV_SEL_BKP_DIR"), IBIDHYPERVDATA);
                string FolderName1 = string.Empty;

                do
                {
                    if (folBrowse.ShowDialog() == DialogResult.OK)
                    {
                        FolderName1 = folBrowse.SelectedFolder.Replace('/', '\\');
                        if (!FolderName1.Trim().EndsWith(IBIDHYPERVDATA))
                        {
                            UserControls.MessageBoxForm.Show(String.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("HYPERV_SEL_BKP_DIR"), IBIDHYPERVDATA));
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                while (FolderName1.Substring(FolderName1.LastIndexOf("\\") + 1) != IBIDHYPERVDATA);

                // The box keeps the chosen folder, while parsing below may use its "Backup"
                // subfolder; Restore repeats the same subfolder check.
                txtBackupDir.Text = FolderName1;
                if (Directory.Exists(FolderName1 + "\\Backup"))
                {
                    FolderName1 = FolderName1 + "\\Backup";
                }
                // A folder without HyperVMetadata.xml stops here with a message, and the restore
                // tree keeps its previous content.
                if (!File.Exists(FolderName1 + "\\HyperVMetadata.xml"))
                {
                    UserControls.MessageBoxForm.Show("File not found: "+FolderName1 + "\\HyperVMetadata.xml");
                    return;
                }
                List<VMBackupInfo> vmDetailsList = IDComponent.AdvanceBackup.HyperV.HyperVUtil.ParseHyperVData(FolderName1);
                FillHyperVRestoreListTree(vmDetailsList, FolderName1);
            }
            catch (Exception ex)
            {
                IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtil.Write_Trace("Error in btnBrowseHypFolder_Click : Reason" + ex.ToString());
            }
        }

        /// <summary>
        /// Requires a folder and at least one checked machine, builds "name\bVMID" rows from
        /// Tag[0], asks for confirmation and then runs Restore on the UI thread.
        /// </summary>
        private void btnResore_Click(object sender, EventArgs e)
        {
            try
            {

                if (String.IsNullOrEmpty(txtBackupDir.Text.Trim()))
                {
                    UserControls.MessageBoxForm.Show(String.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_HYP_SEL_DIR"), IBIDHYPERVDATA));
                    txtBackupDir.Focus();
                    return;
                }

                List<string> checkedRows = treeListViewCtrlRestore.TreeView.Nodes.Cast<TreeNode>().Where(node => node.Checked).Select(node => node.Text + '\b' + (node.Tag as string[])[0]).ToList();
                if (checkedRows == null || checkedRows.Count <= 0)
                {
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_HYP_SEL_VM_RST"));
                    return;
                }

                if (UserControls.MessageBoxForm.Show("If a virtual machine with the same name already exists, then that machine will be un-registered and deleted. Do you want to continue?\n\n* Power-off the virtual machine before continuing the restore\n   operation.", MessageBoxFormButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                this.Restore(checkedRows, txtBackupDir.Text.Trim());

            }
            catch (Exception ex)
            {
                IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtil.Write_Trace("Error in btnResore_Click : Reason" + ex.ToString());
            }
        }

        #endregion

        #region Restore Operation

        /// <summary>
        /// Holds a copy of one machine's result so the summary can list every machine after the
        /// shared result fields have been overwritten by later restores.
        /// </summary>
        private struct RestoreDetails
        {
            public string vmName;
            public bool bSuccess;
            public string sError;
        }

        /// <summary>
        /// Turns the folder into the path the service will use, locks the restore controls,
        /// restores the checked machines one at a time and then shows a summary.
        /// </summary>
        private void Restore(List<string> checkedRows, string strBackupDirPath)
        {
            bool foldPathEntered = false;
            try
            {
                foldPathEntered = false;
                IsRestoreInProgress = true;
                Dictionary<string, string> vmWithNoIniInfo = new Dictionary<string, string>();
                List<RestoreDetails> vmWithIniInfo = new List<RestoreDetails>();
                string BackupSourcePath = string.Empty;

                if (Directory.Exists(strBackupDirPath + "\\Backup"))
                {
                    strBackupDirPath = strBackupDirPath + "\\Backup";
                }
                // Keeps the drive-letter form of the path so the ini lookup can still try it after
                // strBackupDirPath has been replaced by a UNC path.
                BackupSourcePath = strBackupDirPath;

                string strUncPath = strBackupDirPath;
                string drive = strUncPath[0].ToString();

                // Only a path that starts with a drive letter can be a mapped drive; a UNC path
                // starts with a backslash and is used as it is.
                if (Char.IsLetter(drive, 0))
                {
                    DriveInfo dr = new DriveInfo(drive);
                    if (dr.DriveType == DriveType.Network)
                    {
                        string sUNCDestPath = objUtil.LetterToUNCPath(drive);
                        if (string.IsNullOrEmpty(sUNCDestPath.Trim()))
                        {
                            UserControls.MessageBoxForm.Show("VMWare Restore: Unable to get the UNC path of the source drive: " + drive);
                            return;
                        }
                        // The "X:" prefix is replaced by the share root, so "Z:\Data\Backup" on a
                        // drive mapped to "\\server\share" becomes "\\server\share\Data\Backup".
                        strUncPath = sUNCDestPath + strUncPath.Substring(2);
                        objUtil.Write_Trace("VMWareRestore UNC Path - Old: " + strUncPath);
                        DiskImageMapDetails drvDetails = new DiskImageMapDetails(drive, sUNCDestPath);
                        drvDetails.StopServicePolling += new EventHandler<Util.StatusEventArgs>(MapDriveDetails_StopServicePolling); 
                        DialogResult drvResponse = drvDetails.ShowDialog();
                        drvDetails.StopServicePolling -= new EventHandler<Util.StatusEventArgs>(MapDriveDetails_StopServicePolling); 
                        if (drvResponse != DialogResult.OK)
                        {
                            this.IsRestoreInProgress = false;
                            return;
                        }
                        if(!string.IsNullOrEmpty(drvDetails.UNCPath) && drvDetails.UNCPath != sUNCDestPath)//If user Modifies the path return in the same page then sUNCDestPath is not equal to drvDetails.UNCPath. 
                        { strUncPath = strUncPath.Replace(sUNCDestPath, drvDetails.UNCPath);}
                        objUtil.Write_Trace("HyperVRestore UNC Path: After update: " + strUncPath);

                        strBackupDirPath = strUncPath;
                    }
                }
                
                // The controls stay disabled while the loop runs, because RestoreHyperV pumps
                // window messages and would otherwise accept new clicks.
                btnResore.Enabled = btnBrowseHypFolder.Enabled = treeListViewCtrlRestore.Enabled = false;
                btnResore.Invalidate();

                LBLRESTOREPROGHYPERV.Visible = true;
                foreach (string item in checkedRows)
                {
                    try
                    {
                        RestoreDetails currVm = new RestoreDetails();
                        VMBackupInfo vminfo = new VMBackupInfo();
                        // Empty fields are removed, so a row without a VMID throws on the second
                        // index and the per-item catch skips that machine.
                        string[] strArr = item.Trim().Split(new char[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
                        vminfo.Name = strArr[0];
                        vminfo.VMID = strArr[1];
                        vminfo.VHDFile = "";
                        // The restore reads IBHypMetadata.xml from the machine's Name_VMID folder
                        // below the resolved path.
                        vminfo.MetaDataFile = strBackupDirPath + "\\" + vminfo.Name + "_" + vminfo.VMID + "\\IBHypMetadata.xml";
                        Util objCommon = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                        objCommon.Write_Trace("strBackupDirPath :" + strBackupDirPath);
                        objCommon.Write_Trace("Resore ini path: " + strBackupDirPath + "\\" + vminfo.Name + "_" + vminfo.VMID + "\\Hypervbackup.ini");
                        // The flag becomes true as soon as any selected machine has
                        // Hypervbackup.ini in its folder under either path; it decides which list
                        // each result goes into and which summary is shown.
                        if (File.Exists(strBackupDirPath + "\\" + vminfo.Name + "_" + vminfo.VMID + "\\Hypervbackup.ini"))
                        {
                            objCommon.Write_Trace("Resore ini file exists." + strBackupDirPath + "\\" + vminfo.Name + "_" + vminfo.VMID + "\\Hypervbackup.ini");
                            foldPathEntered = true;
                        }
                        else if (File.Exists(BackupSourcePath + "\\" + vminfo.Name + "_" + vminfo.VMID + "\\Hypervbackup.ini"))
                        {
                            objCommon.Write_Trace("Resore ini file exists" + strBackupDirPath + "\\" + vminfo.Name + "_" + vminfo.VMID + "\\Hypervbackup.ini");
                            foldPathEntered = true;
                        }

                        // Blocks until this machine's restore ends; its return value is ignored
                        // and the result is read from bRestoreSuccess and strRestoreErrorMsg.
                        RestoreHyperV(vminfo, strBackupDirPath);

                        if (foldPathEntered)
                        {
                            currVm.vmName = vminfo.Name;
                            currVm.bSuccess = this.bRestoreSuccess;
                            currVm.sError = this.strRestoreErrorMsg;
                            vmWithIniInfo.Add(currVm);
                        }
                        else
                        {
                            // Dictionary.Add throws for a name already added; the per-item catch
                            // then drops that entry from the summary.
                            vmWithNoIniInfo.Add(vminfo.Name, vminfo.VHDFile);
                        }

                    }
                    catch { }
                }
                btnResore.Enabled = btnBrowseHypFolder.Enabled  = treeListViewCtrlRestore.Enabled  = true;
                btnResore.Invalidate();
                this.IsRestoreInProgress = false;
                LBLRESTOREPROGHYPERV.Hide();

                if (foldPathEntered)
                {
                    // Each summary line reads like "Web01: Success.", "Web01: Completed." or
                    // "Web01: Failed. Reason: ..." followed by a line break.
                    string allmsg = "Restore completed. Below is the summary details of Virtual machines ";
                    string restoreDetails = String.Empty;
                    if (vmWithIniInfo.Count > 0)
                    {
                        foreach (RestoreDetails o in vmWithIniInfo)
                        {
                            try
                            {
                                restoreDetails += o.vmName;
                                if (o.bSuccess)
                                {
                                    restoreDetails += ": Success.";
                                }
                                else
                                {
                                    if (o.sError.Contains("Completed"))
                                    {
                                        restoreDetails += ": Completed.";
                                    }
                                    else
                                    {
                                        restoreDetails += ": Failed. Reason: " + o.sError;
                                    }
                                }
                                restoreDetails += Environment.NewLine;
                            }
                            catch { }
                        }
                    }
                    UserControls.MessageBoxForm.Show(allmsg + "\r\n\n" + restoreDetails);
                }
                else
                {
                    string strMsg = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("HYPERV_RST_FINISH");
                    // VHDFile is always set to "" above, so each line shows the machine name
                    // followed by " - ".
                    string restoreDetails = string.Join("\r\n", vmWithNoIniInfo.Select(item => item.Key.Trim() + " - " + item.Value.Trim()).ToArray());
                    UserControls.MessageBoxForm.Show(strMsg + "\r\n " + restoreDetails);
                }
            }
            catch (Exception ex)
            {
                Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtil.Write_Trace("Error in HyperVControl.Restore : Reason" + ex.ToString());
            }

        }

        /// <summary>
        /// Deletes old status files, writes HypervInput.dat, sends the restore command and waits
        /// for hypvrest.txt or the service's status reply; it returns bStatus, which stays false,
        /// so results come back only through the restore fields.
        /// </summary>
        private bool RestoreHyperV(VMBackupInfo vmInfo, string strBackupDirPath)
        {
            bool bStatus = false;
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                string strbkpsPath = ApplicationDetails.ExePath + "\\";
                string cmdLine = string.Empty;

                string s = strBackupDirPath;
                string metaFilePath = string.Empty;
                string restorePath = string.Empty;
                string strRestoreType = string.Empty;

                restorePath = ApplicationDetails.AppDataPath + "IBCOMMON";
                string strReadFile = string.Format("{0}{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", "hypvrsterrorfile.txt");
                objUtil.Write_Trace("Entered HyperVControl.RestoreHyperV()");
                // Old error and launch-status files are removed so earlier runs cannot be mistaken
                // for this one; the launch-status file is then recreated empty.
                Util.Delete(false, strReadFile);

                string strhypvrstLaunchStatus = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", "hypvrstLaunchStatus.txt");
                Util.Delete(false, strhypvrstLaunchStatus);
                Util.DeleteFileEx(restorePath + "\\hypvrest.txt");  // It can publish the Hypvrest if the same restore trying to restore after cancel.
                if (!File.Exists(strhypvrstLaunchStatus))
                {
                    File.CreateText(strhypvrstLaunchStatus).Dispose();
                }

                // HypervInput.dat is removed here and rewritten below with this machine's input
                // before the command is sent.
                string tempfilepath = string.Format("{0}\\{1}", ApplicationDetails.AppDataPath, "HypervInput.dat");
                Util.Delete(false, tempfilepath);

                metaFilePath = vmInfo.MetaDataFile;
                strRestoreType = "-r";
                
                string hyperVResEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_HYPERVBKPEXE");
                // The executable path is wrapped in quotes so a program folder containing spaces
                // stays one argument.
                cmdLine = string.Format("\"{0}{1}\"", strbkpsPath, hyperVResEXE);
                objUtil.Write_Trace("Hyper-V Cmdline : " + cmdLine);
                // Nine fields, each ending with a backspace: name, VMID, IBCOMMON folder, trace
                // file, error file, status file, "-r", the machine's backup folder and the
                // metadata path.
                string restCmdLine = vmInfo.Name + '\b' + vmInfo.VMID + '\b' +
                 string.Format("{0}{1}", ApplicationDetails.AppDataPath, "IBCOMMON\\") + '\b' + "hypvrsttracefile.txt" + '\b' +
                 "hypvrsterrorfile.txt" + '\b' + "hypvrststatusfile.txt" + '\b' +
                  strRestoreType + '\b' + string.Format("{0}\\{1}_{2}\\", s, vmInfo.Name, vmInfo.VMID) + '\b' + metaFilePath + '\b';

                objUtil.Write_Trace("Hyper-V Input data for restore: " + restCmdLine);

                // Written as UTF-16 and overwriting any previous content.
                using (StreamWriter sWriter = new StreamWriter(ApplicationDetails.AppDataPath + "\\HypervInput.dat", false, Encoding.Unicode))
                {
                    sWriter.Write(restCmdLine);
                    sWriter.Close();
                }
                // The shared result fields are reset before the command goes out, so values from
                // the previous machine cannot end this wait or leak into its summary.
                isFinished = false;
                bRestoreSuccess = false;
                strRestoreErrorMsg = string.Empty;
                // A leftover result file would end the wait loop at once, so it is removed before
                // the command is sent.
                if (File.Exists(restorePath + "\\hypvrest.txt"))
                {
                    objUtil.Write_Trace("Before starting restore. File exists and deleting the file. " + restorePath + "\\hypvrest.txt");
                    Util.DeleteFileEx(restorePath + "\\hypvrest.txt");
                }
                else
                {
                    objUtil.Write_Trace("Before starting restore. File NOT exists. " + restorePath + "\\hypvrest.txt");
                }
                IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new HyperVRestoreCommand(cmdLine));
                if (this.StopServicePolling != null)
                { StopServicePolling(this, new Util.StatusEventArgs("1")); }//Start polling from GetErrorFiles()

                // The file is polled every 500 ms. DoEvents keeps the window responsive while
                // waiting. The loop ends when hypvrest.txt appears, or when the service reports
                // that the helper has ended (isFinished), as it does when the helper fails to
                // start or ends without writing the file.
                do
                {
                    Thread.Sleep(500);
                    // DoEvents also runs the Invoke calls queued by Instance_MessageReceived,
                    // which is how isFinished can change while this method is still on the UI
                    // thread.
                    Application.DoEvents();
                } while (!File.Exists(restorePath + "\\hypvrest.txt") && !isFinished);

                objUtil.Write_Trace("hypvrest.txt exists inside loop. Hence breaking the loop. " + restorePath + "\\hypvrest.txt");

                objUtil.Write_Trace("hypvrest.txt exists after loop. ");
                System.Threading.Thread.Sleep(4000);//Added to avoid file access issue
                Application.DoEvents();
                // The text is lowercased before matching; "success" is tested before "fail", so
                // text containing both counts as success, and text with neither is reported as
                // "Completed".
                if (File.Exists(restorePath + @"\hypvrest.txt"))
                {
                    string strRes = string.Empty;
                    try
                    {
                        strRes = File.ReadAllText(restorePath + @"\hypvrest.txt");
                    }
                    catch (Exception ex)
                    {
                        objUtil.Write_Trace("Error in reading file - " + restorePath + @"\hypvrest.txt" + "Reason: " + ex.ToString());
                    }
                    if (!string.IsNullOrEmpty(strRes))
                    {
                        objUtil.Write_Trace(restorePath + @"\hypvrest.txt" + " File content is: " + strRes);
                        if (strRes.Trim().ToLower().Contains("success"))
                        {
                            this.bRestoreSuccess = true;
                        }
                        else if (strRes.Trim().ToLower().Contains("fail"))
                        {
                            this.bRestoreSuccess = false;
                            this.strRestoreErrorMsg = "Failed due to configuration error.";
                        }
                        else
                        {
                            this.bRestoreSuccess = false;
                            this.strRestoreErrorMsg = "Completed";
                        }
                    }
                    else
                    {
                        // An empty result file leaves bRestoreSuccess as it is and marks the
                        // machine as "Completed".
                        objUtil.Write_Trace(restorePath + @"\hypvrest.txt" + " File content is null.");
                        this.strRestoreErrorMsg = "Completed";
                    }
                }
                else
                {
                    // Reached when the loop ended through isFinished; the fields then keep the
                    // values from the service's status reply.
                    objUtil.Write_Trace("hypvrest.txt does not exists1");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in HyperVControl.ResoteHyperV: " + ex.ToString());
            }
            return bStatus;
        }

        /// <summary>
        /// Starts the program hidden and polls once per second until no process with its file name
        /// is running; a quoted "C:\App\tool.exe" yields "tool.exe", and a path with no backslash
        /// makes Substring throw, which is rethrown.
        /// </summary>
        private static void ExecuteShellforHyperV(string executablepath)
        {
            try
            {
                string processorName = string.Empty;
                processorName = executablepath.TrimEnd(new char[] { '\\' });
                processorName = processorName.Substring(processorName.LastIndexOf('\\'));
                processorName = processorName.Trim(new char[] { '\\' });
                processorName = processorName.Replace("\"", "");

                bool processState = false;

                ProcessStartInfo apacheProcess = new ProcessStartInfo(executablepath, "");
                apacheProcess.UseShellExecute = false;
                apacheProcess.ErrorDialog = false;
                apacheProcess.CreateNoWindow = true;
                apacheProcess.RedirectStandardOutput = true;
                apacheProcess.Verb = "runas";
                apacheProcess.WindowStyle = ProcessWindowStyle.Hidden;

                Process theSecondProcess =
                Process.Start(apacheProcess);
                // Reading output asynchronously keeps the redirected output pipe drained; with no
                // OutputDataReceived handler the lines are simply discarded.
                theSecondProcess.BeginOutputReadLine();

                //BEGIN  hyperV processing
                do
                {
                    System.Threading.Thread.Sleep(1000);
                    Application.DoEvents();
                    processState = Util.IsExeRunning(processorName, false);
                } while (processState);
            }
            catch
            {
                throw;
            }
        }

        #endregion
        #endregion

        #region UI Events

        #region radio btn checked
        /// <summary>
        /// CheckedChanged fires for the radio that was cleared as well as for the one that was
        /// selected, so only the checked radio's handler does anything.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbOnlineBkp.Checked)
                {
                    cmbLocalEncrypt.Enabled = false;
                    BackupTypeValue = BackupType.OnlineBackup;
                    lblLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_HYPV_ONLINE_BKP_PATH");
                    txtTempPathBkp.Left = lblLocalBkpPath.Right + 5;
                    txtTempPathBkp.Width = btnBrowsePath.Left - txtTempPathBkp.Left - 5;
                    btnBrowsePath.Enabled = true;
                    // The path comes from the online set's data file; UpdateTreeView then reads
                    // the same file again for the selection.
                    string filename = objUtil.GetBackupsetFilename(hyperVBkset, ApplicationDetails.UserName,false);
                    txtTempPathBkp.Text = ReadBackupDestinationPath(filename);
                    UpdateTreeView(BackupTypeValue);

                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets local-only mode: index 0 (no encryption) uses the portable drive root and disables
        /// browsing, index 1 clears the path; UpdateTreeView runs afterwards, so a path saved in
        /// the "[Local]" set replaces either value.
        /// </summary>
        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbLocalBkp.Checked)
                {
                    cmbLocalEncrypt.Enabled = true;
                    BackupTypeValue = BackupType.LocalBackup;

                    // This local Util hides the objUtil field within this handler.
                    IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                    if (cmbLocalEncrypt.SelectedIndex == 0)
                    {
                        lblLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_HYPV_LOCAL_BKP_PATH");
                        string DriveLetter = string.Empty;
                        objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref DriveLetter);
                        if (DriveLetter.Length > 0)
                        {
                            DriveLetter = DriveLetter[0].ToString();
                            txtTempPathBkp.Text = DriveLetter + ":\\";
                            btnBrowsePath.Enabled = false;
                        }
                    }
                    else
                    {
                        lblLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_HYPV_LOCAL_ENC_BKP_PATH");
                        txtTempPathBkp.Text = string.Empty;
                        btnBrowsePath.Enabled = true;
                    }
                    txtTempPathBkp.Left = lblLocalBkpPath.Right + 5;
                    txtTempPathBkp.Width = btnBrowsePath.Left - txtTempPathBkp.Left - 5;
                    UpdateTreeView(BackupTypeValue);

                    string value = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "HyperVConfig", ref value);

                    if (!string.IsNullOrEmpty(value))
                    {
                        float version = 0;

                        try
                        {
                            // Parsed with en-US rules so "6.3" means 6.3 under any culture; 6.3
                            // raises the event with true, 10.0 with false, and text that cannot be
                            // parsed counts as 0, which also gives true.
                            version = float.Parse(value, new CultureInfo("en-US"));
                        }
                        catch
                        {
                            version = 0;
                        }


                        if (version >= 8)
                        {
                            if (VersionInfoVisibleChanged != null)
                            {
                                VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                            }
                        }
                        else
                        {
                            if (VersionInfoVisibleChanged != null)
                            {
                                VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                            }
                        }
                    }
                    else
                    {
                        if (VersionInfoVisibleChanged != null)
                        {
                            VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                        }
                    }
                }
            }
            catch { }
        }
        #endregion

        #region Local Bkp Fly Over help activity

        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The tooltip is attached only on the first click, and after that it shows on
                // hover with the delays set in the designer.
                this.toolTip1.SetToolTip(pictOnlineBkpHelp, "Backup HyperV data to local \ndestination and upload to cloud.");
            }
            catch { }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(pictLocalBkpHelp, "Backup HyperV data \nto local destination.");
            }
            catch { }
        }
        #endregion
        #endregion

        #region Get VMMAchine List from Service

        /// <summary>
        /// Sends the list request and returns right away with a list that is always empty; the real
        /// machines arrive in Instance_MessageReceived, which also restores the cursor.
        /// </summary>
        List<VMDetails> GetVMMachinesListFromService()
        {
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            List<VMDetails> vmDetailsList = new List<VMDetails>();
            try
            {
                this.Cursor = Cursors.WaitCursor;
                IDComponent.TCP.TCPClientWrapper.Instance.SendMessage(new HyperVList());

                if (this.StopServicePolling != null)
                { StopServicePolling(this, new Util.StatusEventArgs("1")); }//Start polling from GetErrorFiles()
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("GetVMMachinesListFromService: " + ex.Message);
            }
            return vmDetailsList;
        }
        #endregion

        #region Others

        /// <summary>
        /// Runs whichever radio is selected; in online mode this still clears the path, which the
        /// online handler later restores from the set file.
        /// </summary>
        private void cmbLocalEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbLocalEncrypt.SelectedIndex == 0)
                {
                    lblLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_HYPV_LOCAL_BKP_PATH");
                    IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                    string DriveLetter = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref DriveLetter);
                    if (DriveLetter.Length > 0)
                    {
                        DriveLetter = DriveLetter[0].ToString();
                        txtTempPathBkp.Text = DriveLetter + ":\\";
                        btnBrowsePath.Enabled = false;
                    }
                }
                else
                {
                    lblLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_HYPV_LOCAL_ENC_BKP_PATH");
                    txtTempPathBkp.Text = string.Empty;
                    btnBrowsePath.Enabled = true;
                }
                txtTempPathBkp.Left = lblLocalBkpPath.Right + 5;
                txtTempPathBkp.Width = btnBrowsePath.Left - txtTempPathBkp.Left - 5;
            }
            catch { }
        }

        #endregion

        #region CheckSelect

        /// <summary>
        /// Sets "Select all" to true only when every top-level machine node is checked; disk child
        /// nodes also raise this event but are not counted.
        /// </summary>
        void TreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // A flag left by chkSelectAll_Click makes this handler skip exactly one event and
                // clear the flag.
                if(chkBoxclicked==true)
                {
                    chkBoxclicked=false;
                    return;
                }

                Boolean bCheck = true;
                
                foreach (TreeNode node in this.treeListViewCtrl1.TreeView.Nodes)
                {
                    try
                    {
                        if (node.Checked == false)
                        {
                            bCheck = false;
                            break;
                        }
                    }
                    catch { }
                }
                chkSelectAll.Checked = bCheck;
            }
            catch { }
        }

        /// <summary>
        /// Gives every machine node the check box's new state; setting the flag before each change
        /// keeps TreeView_AfterCheck from recounting during this loop.
        /// </summary>
        private void chkSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (TreeNode node in this.treeListViewCtrl1.TreeView.Nodes)
                {
                    try
                    {
                        chkBoxclicked=true;
                        node.Checked = chkSelectAll.Checked;
                    }
                    catch { }
                }
            }
            catch { }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Owns the components that need disposal, such as the tooltip; Dispose releases them
        /// together with the control.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlHypBackup;
        private UserControls.CustomButton btnScheduleNow;
        private System.Windows.Forms.Label lblHyperVBackup;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.CustomButton btnSaveBkpset;
        private System.Windows.Forms.Label lblLocalBkpPath;
        private UserControls.CustomButton btnBrowsePath;
        private System.Windows.Forms.TextBox txtTempPathBkp;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Panel pnlHypRestore;
        private System.Windows.Forms.Label label3;
        private UserControls.CustomButton btnBrowseHypFolder;
        private System.Windows.Forms.TextBox txtBackupDir;
        private System.Windows.Forms.Label LBLSELFOLDER;
        private UserControls.CustomButton btnResore;
        private System.Windows.Forms.Label LBLHYPERVRESTORE;
        /// <summary>
        /// Shown while Restore runs and hidden again when all machines are done.
        /// </summary>
        private System.Windows.Forms.Label LBLRESTOREPROGHYPERV;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        /// <summary>
        /// Hidden in the designer and has no handler, so the Both mode can never be chosen.
        /// </summary>
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBkp;
        private System.Windows.Forms.RadioButton rbOnlineBkp;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ComboBox cmbLocalEncrypt;
        /// <summary>
        /// Backup tree: one node per machine with its disk files as children.
        /// </summary>
        private AdvanceBackup.VMware.TreeListViewCtrl treeListViewCtrl1;
        /// <summary>
        /// Restore tree: one node per machine found in the chosen backup folder, with its disks as
        /// children.
        /// </summary>
        private AdvanceBackup.VMware.TreeListViewCtrl treeListViewCtrlRestore;
        private System.Windows.Forms.CheckBox chkSelectAll;

        /// <summary>
        /// Releases the designer components; the TCP handlers are not removed here, only in Reset.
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
        /// Builds both panels at (11, 10) with the same size so Launch can show either one; the
        /// path boxes are read-only so paths come only from the browse dialogs or from code, and
        /// the encryption list's index 0 means no encryption and index 1 means encryption.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HyperVControl));
            this.pnlHypBackup = new System.Windows.Forms.Panel();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.treeListViewCtrl1 = new AdvanceBackup.VMware.TreeListViewCtrl();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.cmbLocalEncrypt = new System.Windows.Forms.ComboBox();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBkp = new System.Windows.Forms.RadioButton();
            this.rbOnlineBkp = new System.Windows.Forms.RadioButton();
            this.lblServerName = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.btnBrowsePath = new UserControls.CustomButton();
            this.txtTempPathBkp = new System.Windows.Forms.TextBox();
            this.lblLocalBkpPath = new System.Windows.Forms.Label();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnScheduleNow = new UserControls.CustomButton();
            this.lblHyperVBackup = new System.Windows.Forms.Label();
            this.pnlHypRestore = new System.Windows.Forms.Panel();
            this.treeListViewCtrlRestore = new AdvanceBackup.VMware.TreeListViewCtrl();
            this.LBLRESTOREPROGHYPERV = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnBrowseHypFolder = new UserControls.CustomButton();
            this.txtBackupDir = new System.Windows.Forms.TextBox();
            this.LBLSELFOLDER = new System.Windows.Forms.Label();
            this.btnResore = new UserControls.CustomButton();
            this.LBLHYPERVRESTORE = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlHypBackup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlHypRestore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHypBackup
            // 
            this.pnlHypBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHypBackup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlHypBackup.Controls.Add(this.chkSelectAll);
            this.pnlHypBackup.Controls.Add(this.treeListViewCtrl1);
            this.pnlHypBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlHypBackup.Controls.Add(this.lblServerName);
            this.pnlHypBackup.Controls.Add(this.lblServer);
            this.pnlHypBackup.Controls.Add(this.btnBrowsePath);
            this.pnlHypBackup.Controls.Add(this.txtTempPathBkp);
            this.pnlHypBackup.Controls.Add(this.lblLocalBkpPath);
            this.pnlHypBackup.Controls.Add(this.btnSaveBkpset);
            this.pnlHypBackup.Controls.Add(this.btnDeleteBkpset);
            this.pnlHypBackup.Controls.Add(this.btnScheduleNow);
            this.pnlHypBackup.Controls.Add(this.lblHyperVBackup);
            this.pnlHypBackup.Location = new System.Drawing.Point(11, 10);
            this.pnlHypBackup.Name = "pnlHypBackup";
            this.pnlHypBackup.Size = new System.Drawing.Size(670, 486);
            this.pnlHypBackup.TabIndex = 0;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Location = new System.Drawing.Point(31, 396);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(69, 17);
            this.chkSelectAll.TabIndex = 113;
            this.chkSelectAll.Text = "Select all";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.Click += new System.EventHandler(this.chkSelectAll_Click);
            // 
            // treeListViewCtrl1
            // 
            this.treeListViewCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListViewCtrl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.treeListViewCtrl1.BackColor = System.Drawing.Color.Transparent;
            this.treeListViewCtrl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeListViewCtrl1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.treeListViewCtrl1.Location = new System.Drawing.Point(31, 100);
            this.treeListViewCtrl1.Name = "treeListViewCtrl1";
            this.treeListViewCtrl1.Size = new System.Drawing.Size(611, 280);
            this.treeListViewCtrl1.TabIndex = 111;
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.cmbLocalEncrypt);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBkp);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBkp);
            this.pnlBackupOptions.Location = new System.Drawing.Point(33, 40);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(608, 29);
            this.pnlBackupOptions.TabIndex = 110;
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
            this.cmbLocalEncrypt.Size = new System.Drawing.Size(189, 21);
            this.cmbLocalEncrypt.TabIndex = 57;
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
            this.pictOnlineBkpHelp.TabIndex = 55;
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
            this.pictLocalBkpHelp.TabIndex = 54;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(555, 5);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(47, 17);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            // 
            // rbLocalBkp
            // 
            this.rbLocalBkp.AutoSize = true;
            this.rbLocalBkp.Location = new System.Drawing.Point(250, 5);
            this.rbLocalBkp.Name = "rbLocalBkp";
            this.rbLocalBkp.Size = new System.Drawing.Size(115, 17);
            this.rbLocalBkp.TabIndex = 3;
            this.rbLocalBkp.Text = "Local Backup Only";
            this.rbLocalBkp.UseVisualStyleBackColor = true;
            this.rbLocalBkp.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBkp
            // 
            this.rbOnlineBkp.AutoSize = true;
            this.rbOnlineBkp.Checked = true;
            this.rbOnlineBkp.Location = new System.Drawing.Point(11, 5);
            this.rbOnlineBkp.Name = "rbOnlineBkp";
            this.rbOnlineBkp.Size = new System.Drawing.Size(170, 17);
            this.rbOnlineBkp.TabIndex = 2;
            this.rbOnlineBkp.TabStop = true;
            this.rbOnlineBkp.Text = "Local Backup + Cloud Backup";
            this.rbOnlineBkp.UseVisualStyleBackColor = true;
            this.rbOnlineBkp.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // lblServerName
            // 
            this.lblServerName.AutoSize = true;
            this.lblServerName.BackColor = System.Drawing.Color.Transparent;
            this.lblServerName.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblServerName.Location = new System.Drawing.Point(85, 80);
            this.lblServerName.Name = "lblServerName";
            this.lblServerName.Size = new System.Drawing.Size(0, 16);
            this.lblServerName.TabIndex = 15;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.BackColor = System.Drawing.Color.Transparent;
            this.lblServer.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblServer.Location = new System.Drawing.Point(29, 80);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(56, 16);
            this.lblServer.TabIndex = 14;
            this.lblServer.Text = "Server : ";
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowsePath.AutoSize = true;
            this.btnBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.BorderThicknes = 0;
            this.btnBrowsePath.CornerRadius.All = 4;
            this.btnBrowsePath.CornerRadius.BottomLeft = 4;
            this.btnBrowsePath.CornerRadius.BottomRight = 4;
            this.btnBrowsePath.CornerRadius.TopLeft = 4;
            this.btnBrowsePath.CornerRadius.TopRight = 4;
            this.btnBrowsePath.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowsePath.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.EndPoint1 = 0;
            this.btnBrowsePath.CustomStyle.EndPoint2 = 0;
            this.btnBrowsePath.CustomStyle.HasMultiColor = false;
            this.btnBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBrowsePath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowsePath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowsePath.ForeColor = System.Drawing.Color.White;
            this.btnBrowsePath.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowsePath.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowsePath.ImageStyle.ShowImage = false;
            this.btnBrowsePath.Location = new System.Drawing.Point(611, 404);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(32, 24);
            this.btnBrowsePath.TabIndex = 12;
            this.btnBrowsePath.Text = ". . .";
            this.btnBrowsePath.UseVisualStyleBackColor = false;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // txtTempPathBkp
            // 
            this.txtTempPathBkp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTempPathBkp.BackColor = System.Drawing.SystemColors.Window;
            this.txtTempPathBkp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTempPathBkp.Location = new System.Drawing.Point(206, 407);
            this.txtTempPathBkp.Name = "txtTempPathBkp";
            this.txtTempPathBkp.ReadOnly = true;
            this.txtTempPathBkp.Size = new System.Drawing.Size(401, 21);
            this.txtTempPathBkp.TabIndex = 11;
            // 
            // lblLocalBkpPath
            // 
            this.lblLocalBkpPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLocalBkpPath.AutoSize = true;
            this.lblLocalBkpPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblLocalBkpPath.Location = new System.Drawing.Point(29, 410);
            this.lblLocalBkpPath.Name = "lblLocalBkpPath";
            this.lblLocalBkpPath.Size = new System.Drawing.Size(171, 15);
            this.lblLocalBkpPath.TabIndex = 10;
            this.lblLocalBkpPath.Text = "Hyper-V local backup location ";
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
            this.btnSaveBkpset.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnSaveBkpset.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.EndPoint1 = 0;
            this.btnSaveBkpset.CustomStyle.EndPoint2 = 0;
            this.btnSaveBkpset.CustomStyle.HasMultiColor = false;
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnSaveBkpset.ForeColor = System.Drawing.Color.White;
            this.btnSaveBkpset.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnSaveBkpset.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnSaveBkpset.ImageStyle.ShowImage = false;
            this.btnSaveBkpset.Location = new System.Drawing.Point(32, 446);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(75, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(75, 27);
            this.btnSaveBkpset.TabIndex = 8;
            this.btnSaveBkpset.Text = "&Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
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
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnDeleteBkpset.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.EndPoint1 = 0;
            this.btnDeleteBkpset.CustomStyle.EndPoint2 = 0;
            this.btnDeleteBkpset.CustomStyle.HasMultiColor = false;
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.Color.White;
            this.btnDeleteBkpset.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnDeleteBkpset.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnDeleteBkpset.ImageStyle.ShowImage = false;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(113, 446);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.TabIndex = 8;
            this.btnDeleteBkpset.Text = "&Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnScheduleNow
            // 
            this.btnScheduleNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScheduleNow.AutoSize = true;
            this.btnScheduleNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnScheduleNow.BackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.BorderThicknes = 0;
            this.btnScheduleNow.CornerRadius.All = 4;
            this.btnScheduleNow.CornerRadius.BottomLeft = 4;
            this.btnScheduleNow.CornerRadius.BottomRight = 4;
            this.btnScheduleNow.CornerRadius.TopLeft = 4;
            this.btnScheduleNow.CornerRadius.TopRight = 4;
            this.btnScheduleNow.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnScheduleNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnScheduleNow.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnScheduleNow.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnScheduleNow.CustomStyle.EndPoint1 = 0;
            this.btnScheduleNow.CustomStyle.EndPoint2 = 0;
            this.btnScheduleNow.CustomStyle.HasMultiColor = false;
            this.btnScheduleNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnScheduleNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnScheduleNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnScheduleNow.FlatAppearance.BorderSize = 0;
            this.btnScheduleNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScheduleNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnScheduleNow.ForeColor = System.Drawing.Color.White;
            this.btnScheduleNow.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnScheduleNow.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnScheduleNow.ImageStyle.ShowImage = false;
            this.btnScheduleNow.Location = new System.Drawing.Point(541, 446);
            this.btnScheduleNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.Name = "btnScheduleNow";
            this.btnScheduleNow.Size = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.TabIndex = 8;
            this.btnScheduleNow.Text = "Schedule &Now";
            this.btnScheduleNow.UseVisualStyleBackColor = false;
            this.btnScheduleNow.Click += new System.EventHandler(this.btnScheduleNow_Click);
            // 
            // lblHyperVBackup
            // 
            this.lblHyperVBackup.AutoSize = true;
            this.lblHyperVBackup.BackColor = System.Drawing.Color.Transparent;
            this.lblHyperVBackup.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblHyperVBackup.Location = new System.Drawing.Point(29, 16);
            this.lblHyperVBackup.Name = "lblHyperVBackup";
            this.lblHyperVBackup.Size = new System.Drawing.Size(275, 16);
            this.lblHyperVBackup.TabIndex = 6;
            this.lblHyperVBackup.Text = "Backup your Hyper-V data to your account";
            // 
            // pnlHypRestore
            // 
            this.pnlHypRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHypRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlHypRestore.Controls.Add(this.treeListViewCtrlRestore);
            this.pnlHypRestore.Controls.Add(this.LBLRESTOREPROGHYPERV);
            this.pnlHypRestore.Controls.Add(this.label3);
            this.pnlHypRestore.Controls.Add(this.btnBrowseHypFolder);
            this.pnlHypRestore.Controls.Add(this.txtBackupDir);
            this.pnlHypRestore.Controls.Add(this.LBLSELFOLDER);
            this.pnlHypRestore.Controls.Add(this.btnResore);
            this.pnlHypRestore.Controls.Add(this.LBLHYPERVRESTORE);
            this.pnlHypRestore.Location = new System.Drawing.Point(11, 10);
            this.pnlHypRestore.Name = "pnlHypRestore";
            this.pnlHypRestore.Size = new System.Drawing.Size(670, 486);
            this.pnlHypRestore.TabIndex = 16;
            // 
            // treeListViewCtrlRestore
            // 
            this.treeListViewCtrlRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListViewCtrlRestore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.treeListViewCtrlRestore.BackColor = System.Drawing.Color.Transparent;
            this.treeListViewCtrlRestore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeListViewCtrlRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.treeListViewCtrlRestore.Location = new System.Drawing.Point(31, 106);
            this.treeListViewCtrlRestore.Name = "treeListViewCtrlRestore";
            this.treeListViewCtrlRestore.Size = new System.Drawing.Size(611, 330);
            this.treeListViewCtrlRestore.TabIndex = 112;
            // 
            // LBLRESTOREPROGHYPERV
            // 
            this.LBLRESTOREPROGHYPERV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLRESTOREPROGHYPERV.AutoSize = true;
            this.LBLRESTOREPROGHYPERV.BackColor = System.Drawing.Color.Transparent;
            this.LBLRESTOREPROGHYPERV.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRESTOREPROGHYPERV.ForeColor = System.Drawing.Color.Red;
            this.LBLRESTOREPROGHYPERV.Location = new System.Drawing.Point(31, 453);
            this.LBLRESTOREPROGHYPERV.Name = "LBLRESTOREPROGHYPERV";
            this.LBLRESTOREPROGHYPERV.Size = new System.Drawing.Size(279, 16);
            this.LBLRESTOREPROGHYPERV.TabIndex = 16;
            this.LBLRESTOREPROGHYPERV.Text = "Hyper-V data restore operation is in progress...";
            this.LBLRESTOREPROGHYPERV.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(85, 50);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(0, 16);
            this.label3.TabIndex = 15;
            // 
            // btnBrowseHypFolder
            // 
            this.btnBrowseHypFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseHypFolder.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseHypFolder.BorderThicknes = 0;
            this.btnBrowseHypFolder.CornerRadius.All = 4;
            this.btnBrowseHypFolder.CornerRadius.BottomLeft = 4;
            this.btnBrowseHypFolder.CornerRadius.BottomRight = 4;
            this.btnBrowseHypFolder.CornerRadius.TopLeft = 4;
            this.btnBrowseHypFolder.CornerRadius.TopRight = 4;
            this.btnBrowseHypFolder.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowseHypFolder.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowseHypFolder.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowseHypFolder.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowseHypFolder.CustomStyle.EndPoint1 = 0;
            this.btnBrowseHypFolder.CustomStyle.EndPoint2 = 0;
            this.btnBrowseHypFolder.CustomStyle.HasMultiColor = false;
            this.btnBrowseHypFolder.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowseHypFolder.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowseHypFolder.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowseHypFolder.FlatAppearance.BorderSize = 0;
            this.btnBrowseHypFolder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseHypFolder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseHypFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseHypFolder.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseHypFolder.ForeColor = System.Drawing.Color.White;
            this.btnBrowseHypFolder.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowseHypFolder.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowseHypFolder.ImageStyle.ShowImage = false;
            this.btnBrowseHypFolder.Location = new System.Drawing.Point(610, 64);
            this.btnBrowseHypFolder.Name = "btnBrowseHypFolder";
            this.btnBrowseHypFolder.Size = new System.Drawing.Size(32, 24);
            this.btnBrowseHypFolder.TabIndex = 12;
            this.btnBrowseHypFolder.Text = ". . .";
            this.btnBrowseHypFolder.UseVisualStyleBackColor = false;
            this.btnBrowseHypFolder.Click += new System.EventHandler(this.btnBrowseHypFolder_Click);
            // 
            // txtBackupDir
            // 
            this.txtBackupDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBackupDir.BackColor = System.Drawing.SystemColors.Window;
            this.txtBackupDir.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtBackupDir.Location = new System.Drawing.Point(177, 67);
            this.txtBackupDir.Name = "txtBackupDir";
            this.txtBackupDir.ReadOnly = true;
            this.txtBackupDir.Size = new System.Drawing.Size(430, 21);
            this.txtBackupDir.TabIndex = 11;
            // 
            // LBLSELFOLDER
            // 
            this.LBLSELFOLDER.AutoSize = true;
            this.LBLSELFOLDER.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLSELFOLDER.Location = new System.Drawing.Point(31, 70);
            this.LBLSELFOLDER.Name = "LBLSELFOLDER";
            this.LBLSELFOLDER.Size = new System.Drawing.Size(124, 15);
            this.LBLSELFOLDER.TabIndex = 10;
            this.LBLSELFOLDER.Text = "Select Hyper-V folder ";
            // 
            // btnResore
            // 
            this.btnResore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResore.AutoSize = true;
            this.btnResore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnResore.BackColor = System.Drawing.Color.Transparent;
            this.btnResore.BorderThicknes = 0;
            this.btnResore.CornerRadius.All = 4;
            this.btnResore.CornerRadius.BottomLeft = 4;
            this.btnResore.CornerRadius.BottomRight = 4;
            this.btnResore.CornerRadius.TopLeft = 4;
            this.btnResore.CornerRadius.TopRight = 4;
            this.btnResore.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnResore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnResore.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnResore.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnResore.CustomStyle.EndPoint1 = 0;
            this.btnResore.CustomStyle.EndPoint2 = 0;
            this.btnResore.CustomStyle.HasMultiColor = false;
            this.btnResore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnResore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnResore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnResore.FlatAppearance.BorderSize = 0;
            this.btnResore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnResore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnResore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnResore.ForeColor = System.Drawing.Color.White;
            this.btnResore.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnResore.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnResore.ImageStyle.ShowImage = false;
            this.btnResore.Location = new System.Drawing.Point(541, 446);
            this.btnResore.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnResore.Name = "btnResore";
            this.btnResore.Size = new System.Drawing.Size(110, 27);
            this.btnResore.TabIndex = 8;
            this.btnResore.Text = "&Restore Now";
            this.btnResore.UseVisualStyleBackColor = false;
            this.btnResore.Click += new System.EventHandler(this.btnResore_Click);
            // 
            // LBLHYPERVRESTORE
            // 
            this.LBLHYPERVRESTORE.AutoSize = true;
            this.LBLHYPERVRESTORE.BackColor = System.Drawing.Color.Transparent;
            this.LBLHYPERVRESTORE.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLHYPERVRESTORE.Location = new System.Drawing.Point(29, 16);
            this.LBLHYPERVRESTORE.Name = "LBLHYPERVRESTORE";
            this.LBLHYPERVRESTORE.Size = new System.Drawing.Size(261, 16);
            this.LBLHYPERVRESTORE.TabIndex = 6;
            this.LBLHYPERVRESTORE.Text = "Restore Hyper-V data from your account";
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
            // HyperVControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlHypBackup);
            this.Controls.Add(this.pnlHypRestore);
            this.Name = "HyperVControl";
            this.Size = new System.Drawing.Size(691, 510);
            this.Resize += new System.EventHandler(this.HyperVControl_Resize);
            this.pnlHypBackup.ResumeLayout(false);
            this.pnlHypBackup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlHypRestore.ResumeLayout(false);
            this.pnlHypRestore.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
