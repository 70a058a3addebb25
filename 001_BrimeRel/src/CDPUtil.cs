/*
 * Watches the files and folders listed in users' backup sets and turns their change notifications
 * into batched database add, update, delete and rename requests. StartCDPWatcher builds watcher
 * threads from the backup-set lists through StartCDPforProfile, then starts a background loop that
 * runs ManageCDPJobList every ten seconds to drain Global.listbackup. ManageCDPJobList matches
 * each queued entry against backup sets with IsBackupsetItem, which appends CDPAccountInfo records
 * to lstCDPModifiedObj. That list goes to ProcessCDPFileFoundList on a new thread when its size
 * reaches a multiple of 1000 or when the eight-second timer fires. The add, update and delete
 * dictionaries, keyed by user and backup-set name, keep their entries across batches until a
 * flush. InitializeCDPTimer must run before any notification is matched, because
 * EnableTimer_AddBackupsetName uses sysTimer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml.Linq;
using System.Threading;
using IDComponent;
using IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.MFTEnumeration;
using IDComponent.LDB;
using IDComponent.Utility.CDP;
using IDComponent.AppResource;
using IDComponent.Scheduler;

namespace BrimeRel
{
    /// <summary>
    /// Holds the watcher threads, the pending change list and the per-type batching dictionaries;
    /// the notification path, the ten-second dump loop and the timer thread all share these fields.
    /// </summary>
    public class CDPUtil
    {
        private ServiceUtil objSerUtil;
        /// <summary>
        /// Util bound to the local data path and the executable path; it serves INI reads and
        /// writes, trace output and file writes for every method here.
        /// </summary>
        private IDComponent.Utility.Util objUtil;

        private string strExePath = "";
        /// <summary>
        /// File, INI and section names, all read from the resource dictionary in the constructor;
        /// they are combined with strLocalPath + IBCOMMON to build per-user paths.
        /// </summary>
        private string BACKUPSET_NAME = string.Empty, BACKUPSET_FILE_NAME = string.Empty, CDP_TEMP_DUMP_FNAME = string.Empty, CDP_DUMP_FNAME = string.Empty;
        private string CDP_ACTIVE_FNAME = string.Empty, IBCOMMON = string.Empty, strLocalPath = string.Empty, IBWINIDRIVEINI = string.Empty, IBWINSERVERINI = string.Empty, ELMERAIDRIVE = string.Empty;
        private string APPLICATIONID = string.Empty, WATCHERSTATUSINI = string.Empty, INI_SEC_CDP = string.Empty; 
        private string backupSetXML = string.Empty;

        /// <summary>
        /// Matched changes waiting to be processed. IsBackupsetItem adds to it under a lock, and
        /// sysTimer_Elapsed or the 1000-record check in IsBackupsetItem hands a copy to a worker
        /// thread and clears it.
        /// </summary>
        private List<CDPAccountInfo> lstCDPModifiedObj;
        /// <summary>
        /// One-shot flush timer: armed by EnableTimer_AddBackupsetName when a change matches,
        /// disabled again by sysTimer_Elapsed when it flushes.
        /// </summary>
        private System.Timers.Timer sysTimer;

        /// <summary>
        /// Upper file-size limit in bytes for dumping a changed file: 500 × 1024 × 1024 =
        /// 524288000. ManageCDPJobList skips larger files.
        /// </summary>
        private const long MAX_FILE_SIZE_WATCH = 524288000;
        private const int MAX_BUFFER_SIZE = 65536;
        private const string DEFAULT_BKPSET = "Default BackupSet";

        /// <summary>
        /// Pending add, update and delete requests, one entry per (user name, backup-set name).
        /// Tuple equality compares the two strings, so a freshly created Tuple.Create with the same
        /// names finds the existing entry.
        /// </summary>
        private Dictionary<System.Tuple<string, string>, FileFoundEventArgs> dictCDPBackupsetContent_Add = new Dictionary<System.Tuple<string, string>, FileFoundEventArgs>();
        private Dictionary<System.Tuple<string, string>, FileFoundEventArgs> dictCDPBackupsetContent_Update = new Dictionary<System.Tuple<string, string>, FileFoundEventArgs>();
        private Dictionary<System.Tuple<string, string>, DeleteDatabaseRequestArgs> dictCDPBackupsetContent_Delete = new Dictionary<System.Tuple<string, string>, DeleteDatabaseRequestArgs>();
        /// <summary>
        /// Folder and file watchers, keyed by the thread that runs each one. Thread names have the
        /// form folder + "\" + filter, which lets CheckFolderIsBackupsetContent find a watcher by
        /// path.
        /// </summary>
        private Dictionary<Thread, CDPWatcher> dictCDPWatchers = new Dictionary<Thread, CDPWatcher>();
        /// <summary>
        /// Rename-only watchers per drive root, stored in upper case such as "C:\".
        /// StartCDPforProfile compares this map with the drives that are needed.
        /// </summary>
        private Dictionary<string, CDPWatcher> CDPDriveList = new Dictionary<string, CDPWatcher>();
        /// <summary>
        /// Backup-set paths that did not exist when the watchers were built. ManageCDPJobList
        /// starts a watcher for one of them once a NewName notification names that path.
        /// </summary>
        private List<string> lstItemsMissedforCDP = new List<string>();
        /// <summary>
        /// Carry the path from an OldName record to the NewName record that follows it in
        /// ProcessCDP_RenameNotification, so renames must be processed in batch order.
        /// </summary>
        private string oldName = string.Empty;
        private string newName = string.Empty;
        /// <summary>
        /// Reused for each queued entry in ManageCDPJobList; IsBackupsetItem normalizes its
        /// FileName in place.
        /// </summary>
        private CDPNotificationInfo objTmpString = new CDPNotificationInfo();
        /// <summary>
        /// Set by CheckFileIsBackupsetContent when a listed file receives a new name.
        /// IsBackupsetItem reads it to record that change as Added, then clears it.
        /// </summary>
        public bool IsBackupSetFileRenamed { get; set; }

        /// <summary>
        /// Stores the paths, loads every resource name used to build INI and dump-file paths, and
        /// subscribes to backup-set refresh events. Watchers are not started here; StartCDPWatcher
        /// and InitializeCDPTimer do that.
        /// </summary>
        public CDPUtil(string localPath, string sExePath)
        {
            strLocalPath = localPath;
            strExePath = sExePath;
            objSerUtil = new ServiceUtil();
            objUtil = new IDComponent.Utility.Util(strLocalPath, sExePath);
            lstCDPModifiedObj = new List<CDPAccountInfo>();
            objTmpString = new CDPNotificationInfo();
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            APPLICATIONID = ResourceDictionary.Resources.GetResource("Id");
            WATCHERSTATUSINI = ResourceDictionary.Resources.GetResource("WatcherStatusIni");
            INI_SEC_CDP = ResourceDictionary.Resources.GetResource("WatcherIniSection");
            BACKUPSET_NAME = ResourceDictionary.Resources.GetResource("BackupsetName");
            BACKUPSET_FILE_NAME = ResourceDictionary.Resources.GetResource("BackupsetFileName");
            CDP_TEMP_DUMP_FNAME = ResourceDictionary.Resources.GetResource("TempCDPListFileName");
            CDP_DUMP_FNAME = ResourceDictionary.Resources.GetResource("CDPListFileName");
            CDP_ACTIVE_FNAME = ResourceDictionary.Resources.GetResource("CDPActiveFileName");
            backupSetXML = ResourceDictionary.Resources.GetResource("BackupsetXMLFileName");
            // Any backup-set refresh rebuilds the watcher threads through StartCDPforProfile.
            CDPBkpsetUtil.Instance.RefreshCDPItems += Instance_RefreshCDPItems;
        }

        /// <summary>
        /// Rebuilds the watchers after a backup-set refresh. Errors are only traced, so the raiser
        /// of the event never sees an exception.
        /// </summary>
        private void Instance_RefreshCDPItems()
        {
            try
            {
                StartCDPforProfile();
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Instance_RefreshCDPItems: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the watchers only for BackupSetChangedFromContextMenu messages; every other
        /// message type is ignored.
        /// </summary>
        void Instance_ServerMessageSent(object sender, IDComponent.TCP.MessageEventArgs e)
        {
            try
            {
                if (e.Message is IDComponent.TCP.BackupSetChangedFromContextMenu)
                {
                    StartCDPforProfile();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Instance_ServerMessageSent: " + ex.Message);
            }
        }

        /// <summary>
        /// Timer flush: moves all pending records to a new worker thread with isForceUpdate true,
        /// so the add, update and delete dictionaries send everything they hold, whatever their
        /// counts.
        /// </summary>
        void sysTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Dictionary<string, List<CDPAccountInfo>> profileUserAccountBkpsetDict;
            if (lstCDPModifiedObj.Count > 0)
            {
                bool isForceUpdate = true;
                // Disabling makes the timer one-shot. The next match re-arms it, so a flush comes
                // 8 seconds after the first match that follows the previous flush.
                sysTimer.Enabled = false;
                lock (lstCDPModifiedObj)
                {
                    profileUserAccountBkpsetDict = lstCDPModifiedObj.GroupBy(item => item.BackupSetName).ToDictionary(item => item.Key, item => item.ToList<CDPAccountInfo>());

                    // The worker gets its own copy, so the shared list can be cleared at once and
                    // refilled while the copy is processed.
                    List<CDPAccountInfo> lstCDPModifiedObjCopy = new List<CDPAccountInfo>(lstCDPModifiedObj);

                    Thread cdpFileThread = new Thread(delegate ()
                    {
                        ProcessCDPFileFoundList(new CDPModifiedObject(lstCDPModifiedObjCopy, isForceUpdate));
                    });
                    cdpFileThread.Start();

                    lstCDPModifiedObj.Clear();

                }
            }
        }

        /// <summary>
        /// Matches one notification against every backup set in the dictionary.
        /// CheckItemBelongsToBackupSet collects the matching set names, then one CDPAccountInfo per
        /// name is queued. Returns true if at least one set matched. Errors are traced and leave
        /// the result false.
        /// </summary>
        public bool IsBackupsetItem(CDPNotificationInfo cdpNotification, Dictionary<string, List<BackupSetInformation>> profileUserAccountBkupsetDict)
        {
            bool bRet = false;
            try
            {
                Util.FileExists_Long(cdpNotification.FileName);
                // Collapses doubled backslashes, so "C:\\Data\\x.txt" becomes "C:\Data\x.txt"
                // before it is compared with backup-set entries.
                cdpNotification.FileName = cdpNotification.FileName.Replace(@"\\", @"\");
                cdpNotification.FileName = cdpNotification.FileName.Replace(@"\\\", @"\");
                cdpNotification.FileName = cdpNotification.FileName.Replace(@"\\\\", @"\");

                // Flattens the sets of all profiles, so a path is tested against every user's
                // backup sets given in the dictionary.
                List<BackupSetInformation> listuserdetails = profileUserAccountBkupsetDict.SelectMany(x => x.Value).ToList();
                List<string> backupSetNames = new List<string>();
                foreach (BackupSetInformation info in listuserdetails)
                {
                    CheckItemBelongsToBackupSet(cdpNotification, profileUserAccountBkupsetDict, listuserdetails, backupSetNames, info);
                }

                foreach (string bkpSetName in backupSetNames)
                {
                    string profileName;
                    // Backup sets are found by name only: the first BackupSetInformation with this
                    // name supplies the user account, and the profile whose list contains it
                    // supplies the profile name.
                    BackupSetInformation selecuserdetail = listuserdetails.Cast<BackupSetInformation>().Where(detail => detail.BackupSetName == bkpSetName).FirstOrDefault();
                    KeyValuePair<String, List<BackupSetInformation>> user = profileUserAccountBkupsetDict.Where(bkpset => bkpset.Value.Contains(selecuserdetail)).FirstOrDefault();
                    profileName = user.Key;
                    CDPAccountInfo cdpActInfo = new CDPAccountInfo();
                    cdpActInfo.ProfileName = profileName;
                    cdpActInfo.UserName = selecuserdetail.UserAccount;
                    // Records keep the path in Unix form. Later stages convert back with
                    // ConvertToWinPath and add "/" to folder paths.
                    cdpActInfo.ModifiedFileName = Util.ConvertToUnixPath(cdpNotification.FileName);
                    cdpActInfo.BackupSetName = bkpSetName;

                    // A NewName on a listed file is recorded as Added, so the new name is sent as
                    // a new file and not as a rename.
                    if (IsBackupSetFileRenamed)
                    {
                        cdpActInfo.ChangeType = CDPChangeType.Added;
                    }
                    else
                    {
                        cdpActInfo.ChangeType = cdpNotification.Action;
                    }
                    IsBackupSetFileRenamed = false;

                    lock (lstCDPModifiedObj)
                    {
                        lstCDPModifiedObj.Add(cdpActInfo);
                    }

                    // Every 1000th pending record triggers a flush without waiting for the timer.
                    // isForceUpdate stays false, so each dictionary sends only when its own total
                    // is a multiple of 1000.
                    if (lstCDPModifiedObj.Count > 0 && lstCDPModifiedObj.Count % 1000 == 0)
                    {
                        bool isForceUpdate = false;

                        lock (lstCDPModifiedObj)
                        {
                            List<CDPAccountInfo> lstCDPModifiedObjCopy = new List<CDPAccountInfo>(lstCDPModifiedObj);
                            Thread cdpFileThread = new Thread(delegate ()
                            {
                                ProcessCDPFileFoundList(new CDPModifiedObject(lstCDPModifiedObjCopy, isForceUpdate));
                            });
                            cdpFileThread.Start();
                            lstCDPModifiedObj.Clear();
                        }
                    }
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR IsBackupsetItem:" + ex.ToString());                
            }
            return bRet;
        }

        /// <summary>
        /// Decides whether the notification belongs to one backup set and, if so, adds that set's
        /// name through one of three handlers. The handlers cover an exact match with a listed
        /// folder, an exact match with a listed file, and a path under a listed folder. Comparisons
        /// ignore case. Errors are traced and add no name.
        /// </summary>
        private void CheckItemBelongsToBackupSet(CDPNotificationInfo cdpNotification, Dictionary<string, List<BackupSetInformation>> profileUserAccountBkupsetDict, List<IDComponent.BackupSetInformation> listuserdetails, List<string> backupSetNames, IDComponent.BackupSetInformation info)
        {
            try
            {
                // Removed and OldName paths no longer exist, so only the other actions are checked
                // for existence. An item that vanished before this check is dropped.
                if (cdpNotification.Action != CDPChangeType.Removed && cdpNotification.Action != CDPChangeType.OldName)
                {
                    try
                    {
                        // GetAttributes only tests that the path exists. Exceptions other than
                        // file or directory not found fall through, and matching continues.
                        FileAttributes fa = File.GetAttributes(cdpNotification.FileName);
                    }
                    catch (Exception ex)
                    {
                        if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                        {
                            return;
                        }
                    }
                }

                bool isDir = false;

                var backupSetItems = info.BackupSetContent;
                // Backup-set entries that end in "\" are folders; every other entry is treated as
                // a file path.
                var bkpSetFolders = backupSetItems.Where(path => path.EndsWith(@"\")).ToList();

                var bkpSetFiles = backupSetItems.Except(bkpSetFolders).ToList();
                string modifiedFileName = cdpNotification.FileName;

                // The trailing backslash lets the path match folder entries exactly and act as a
                // prefix test. "C:\Docs" becomes "C:\Docs\", which equals the entry "C:\Docs\".
                modifiedFileName += @"\";
                BackupSetInformation selecuserdetail = listuserdetails.Cast<BackupSetInformation>().Where(detail => detail.BackupSetName == info.BackupSetName).FirstOrDefault();
                KeyValuePair<String, List<BackupSetInformation>> user = profileUserAccountBkupsetDict.Where(bkpset => bkpset.Value.Contains(selecuserdetail)).FirstOrDefault();
                string profileName = user.Key;

                if (bkpSetFolders.Any(folderPath => folderPath.ToLowerInvariant() == modifiedFileName.ToLowerInvariant()))
                {
                    CheckFolderIsBackupsetContent(cdpNotification, backupSetNames, info, isDir, modifiedFileName, profileName);
                }
                //Check only files names among cdp items
                else if (bkpSetFiles.Any(filePath => filePath.ToLowerInvariant() == cdpNotification.FileName.ToLowerInvariant()))
                {
                    CheckFileIsBackupsetContent(cdpNotification, backupSetNames, info, profileName);
                }
                else
                {
                    CheckNotificationBelongsBackupset(cdpNotification, backupSetNames, info, isDir, bkpSetFolders, modifiedFileName, profileName);
                }
            }
            catch (ArgumentOutOfRangeException out_of_range)
            {
                objUtil.Write_Trace("Exception in CheckItemBelongsToBackupSet:" + cdpNotification.FileName + Environment.NewLine + out_of_range.Message);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in CheckItemBelongsToBackupSet:" + cdpNotification.FileName + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Adds the set name for a path under any listed folder. The folder entry ends with "\", so
        /// length is the whole entry. For example, "C:\Docs\" has length 8, and the first 8
        /// characters of "C:\Docs\a.txt\" match it, so the file counts as content.
        /// </summary>
        private void CheckNotificationBelongsBackupset(CDPNotificationInfo cdpNotification, List<string> backupSetNames, BackupSetInformation info, bool isDir, List<string> bkpSetFolders, string modifiedFileName, string profileName)
        {
            foreach (string bkpSetFolder in bkpSetFolders)
            {
                int length = bkpSetFolder.LastIndexOf("\\") + 1;
                // Skips folder entries longer than the changed path, so Substring cannot run past
                // the end.
                if (length <= modifiedFileName.Length)
                {
                    if (bkpSetFolder.ToLowerInvariant() == modifiedFileName.Substring(0, bkpSetFolder.LastIndexOf("\\") + 1).ToLowerInvariant())
                    {
                        if (cdpNotification.Action == CDPChangeType.Added)
                        {
                            // A newly added directory under a listed folder is handed to the
                            // enumeration queue so its contents are found. Only added files go
                            // straight to the pending list.
                            isDir = (File.GetAttributes(cdpNotification.FileName) & FileAttributes.Directory) == FileAttributes.Directory;
                            if (isDir)
                            {
                                FileEnumRequest enumReq = new FileEnumRequest(info.BackupSetName, info.UserAccount, profileName, false, BackupSetChangeType.NewPath, new List<string>() { modifiedFileName }, false, EnumRequestSource.CDP);
                                IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(enumReq);
                            }
                            else
                            {
                                EnableTimer_AddBackupsetName(backupSetNames, info);
                            }
                        }
                        else
                        {
                            EnableTimer_AddBackupsetName(backupSetNames, info);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles a path that is itself a listed file. An old name is deleted from the database at
        /// once; a new name is flagged and recorded as Added; any other action is recorded as it
        /// is.
        /// </summary>
        private void CheckFileIsBackupsetContent(CDPNotificationInfo cdpNotification, List<string> backupSetNames, BackupSetInformation info, string profileName)
        {
            if (cdpNotification.Action == CDPChangeType.OldName)
            {
                DeleteOldNameFromDB(cdpNotification, profileName, info);
            }
            else if (cdpNotification.Action == CDPChangeType.NewName)
            {
                IsBackupSetFileRenamed = true;
                EnableTimer_AddBackupsetName(backupSetNames, info);
            }
            else
            {
                IsBackupSetFileRenamed = false;
                EnableTimer_AddBackupsetName(backupSetNames, info);
            }
        }

        /// <summary>
        /// Handles a path that is itself a listed folder. An old name is deleted from the database;
        /// a new name is enumerated and its watcher is replaced; an added directory and any other
        /// action are recorded.
        /// </summary>
        private void CheckFolderIsBackupsetContent(CDPNotificationInfo cdpNotification, List<string> backupSetNames, BackupSetInformation info, bool isDir, string modifiedFileName, string profileName)
        {
            if (cdpNotification.Action == CDPChangeType.OldName)
            {
                DeleteOldNameFromDB(cdpNotification, profileName, info);
            }
            else if (cdpNotification.Action == CDPChangeType.NewName)
            {
                // The renamed folder is queued for enumeration as a new path, so its contents are
                // added under the new name.
                FileEnumRequest enumReq = new FileEnumRequest(info.BackupSetName, info.UserAccount, profileName, false, BackupSetChangeType.NewPath, new List<string>() { modifiedFileName }, false, EnumRequestSource.CDP);
                IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(enumReq);
                try
                {
                    // Finds the watcher thread whose name is "<folder>\*", the form
                    // AddFoldersforCDP gives to folder watchers. First throws if none exists; that
                    // is traced, and the set name is still recorded below.
                    Thread thr = dictCDPWatchers.Keys.First(item => item.Name == cdpNotification.FileName + "\\*");
                    if (thr != null)
                    {
                        dictCDPWatchers[thr].DeleteWatcher();
                        thr.Abort();
                        // Starts a fresh watcher on the renamed folder. The empty set means no
                        // drive entry is collected.
                        AddFoldersforCDP(cdpNotification.FileName + "\\", new HashSet<string>());
                    }
                }
                catch(Exception ex)
                {
                    objUtil.Write_Trace("CheckFolderIsBackupsetContent: " + ex.Message);
                }
                EnableTimer_AddBackupsetName(backupSetNames, info);
            }
            else if (cdpNotification.Action == CDPChangeType.Added)
            {
                isDir = (File.GetAttributes(cdpNotification.FileName) & FileAttributes.Directory) == FileAttributes.Directory;
                if (isDir)
                {
                    EnableTimer_AddBackupsetName(backupSetNames, info);
                }
            }
            else
            {
                EnableTimer_AddBackupsetName(backupSetNames, info);
            }
        }

        /// <summary>
        /// Arms the flush timer if it is idle and adds the set name to the list IsBackupsetItem
        /// iterates. A name can be added more than once for one notification if several folder
        /// entries match.
        /// </summary>
        private void EnableTimer_AddBackupsetName(List<string> backupSetNames, BackupSetInformation info)
        {
            if (!sysTimer.Enabled)
            {
                sysTimer.Enabled = true;
            }

            backupSetNames.Add(info.BackupSetName);
        }

        /// <summary>
        /// Sends a single-path delete request for the notification's old name straight away,
        /// outside the batching dictionaries. The request goes out only for dedup-server users. The
        /// path is sent in Unix form.
        /// </summary>
        void DeleteOldNameFromDB(CDPNotificationInfo cdpNotification, string slectedprofile, BackupSetInformation info)
        {
            DeletionData data = new DeletionData();
            data.BackupSetName = info.BackupSetName;
            data.IsFullDBDelete = false;
            data.UserName = info.UserAccount;
            data.ProfileName = slectedprofile;
            string modifiedFileName = Util.ConvertToUnixPath(cdpNotification.FileName);
            DeleteDatabaseRequestArgs deleteReqArgs = new DeleteDatabaseRequestArgs();
            deleteReqArgs.DeletionInfo = data;
            deleteReqArgs.FolderPathList = new List<string>() { modifiedFileName };
            deleteReqArgs.IsCDPRequest = true;
            if (UtilDedup.Instance.IsDedupServerUser(info.UserAccount))
            {
                ServerOperationsManager.Instance.Instance_DatabaseDeleteRequested(this, deleteReqArgs);
            }
        }

        /// <summary>
        /// Under the shared dictionary's lock, takes the profile's backup-set lists, finds the
        /// first whose first entry has this set name, and enables the backup button on that first
        /// entry unless the change is a removal.
        /// </summary>
        private void SetInteractiveBackupButtonStatus(string bkpSetName, string slectedprofile, CDPNotificationInfo cdpNotification)
        {
            lock (IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet)
            {
                var usersInfoWithUserName = (from x in IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet where x.Key == slectedprofile 
                                     select x.Value);

                var matchWarrant = usersInfoWithUserName.Where(bsi => (bsi.Select(bsi1 => bsi1.BackupSetName == bkpSetName).FirstOrDefault())).FirstOrDefault();
                if (!matchWarrant.First().isBackupButtonEnabled && cdpNotification.Action != CDPChangeType.Removed)
                {
                    matchWarrant.First().isBackupButtonEnabled = true;
                    objUtil.Write_Trace("[CDP] Send Command to client to enable Backupbutton");
                }
            }        
        }

        /// <summary>
        /// Reloads Global.g_arrDefBackupsetItems when the selected user's backup-set file or the
        /// current profile has changed since the last load. It returns true when the items are
        /// current or reloaded. It returns false when no user is selected, when the file is missing
        /// and the profile is unchanged, or when MIRROR is not "1".
        /// </summary>
        public bool LoadDefBackupsetItems()
        {
            object syncLock = Global.syncLock;
            string selecteduser = "", backupfilename = "", backupSetFilePath = "", SelectedBackupset = "";
            try
            {
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref selecteduser);
                if (string.IsNullOrEmpty(selecteduser))
                {
                    return false;
                }
                if (selecteduser != "")
                {
                    selecteduser.TrimEnd();
                    selecteduser.TrimStart();
                }

                SelectedBackupset = selecteduser;
                // Making backup file name
                backupfilename = objUtil.GetBackupsetFilename(BACKUPSET_NAME + "_" + Util.CurrentUser(strLocalPath), SelectedBackupset, false);
                backupSetFilePath = strLocalPath + IBCOMMON + "\\" + SelectedBackupset + "\\" + backupfilename + ".txt";
                if (Util.FileExists_Long(backupSetFilePath))
                {
                    FileInfo fInfo = new FileInfo(backupSetFilePath);
                    DateTime dtLastMod = fInfo.LastWriteTime;
                    // The cache compares the last write time as text to the second (MM/dd/yyyy
                    // H:mm:ss) together with the profile. An unchanged file for the same profile
                    // returns early without reloading.
                    if (dtLastMod.ToString("MM/dd/yyyy H:mm:ss").ToString() == Global.g_lLMD4BSD && Global.g_CurrentProfile == Util.CurrentUser(strLocalPath))
                    {
                        return true;
                    }
                    else
                    {
                        dtLastMod = fInfo.LastWriteTime;
                        Global.g_lLMD4BSD = dtLastMod.ToString("MM/dd/yyyy H:mm:ss").ToString();
                        Global.g_CurrentProfile = Util.CurrentUser(strLocalPath);
                    }
                }
                else
                {
                    // With the file missing, a profile that has not changed stops here. A changed
                    // profile goes on to clear the list and try to reload.
                    if (Global.g_CurrentProfile == Util.CurrentUser(strLocalPath))
                        return false;
                }

                lock (syncLock)
                {
                    try
                    {
                        // The list is cleared before the MIRROR check, so a false return below
                        // leaves it empty.
                        Global.g_arrDefBackupsetItems.Clear();
                    }
                    catch (Exception) { }
                }

                selecteduser = "";
                // Reads MIRROR from the user's server INI; a missing value counts as "1".
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" + SelectedBackupset + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref selecteduser);
                if (string.IsNullOrEmpty(selecteduser))
                {
                    selecteduser = "1";
                }
                if (!string.IsNullOrEmpty(selecteduser))
                {
                    selecteduser.TrimEnd();
                    selecteduser.TrimStart();
                }
                if (selecteduser != "1")
                {
                    return false;
                }

                lock (syncLock)
                {
                    try
                    {
                        // Reloads the items under the global lock, the same lock that other users
                        // of the global lists take.
                        objUtil.ReadBackupSetContent(BACKUPSET_NAME + "_" + Util.CurrentUser(strLocalPath), SelectedBackupset, ref Global.g_arrDefBackupsetItems);
                    }
                    catch (Exception) { }
                }
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR LoadDefBackupsetItems:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// One ten-second pass of the dump loop. It reads the profile user, current user and
        /// account type (empty counts as "IBWIN"). CDP stays active only for a set user with a
        /// non-IBWIN account and sync disabled. Active passes drain the queued notifications, match
        /// them to backup sets and write candidate paths to the temp dump file. Inactive passes
        /// clear the global queues and the load cache.
        /// </summary>
        private void ManageCDPJobList()
        {
            object syncLock = Global.syncLock;
            string selecteduser = "", profileName = "", targetFileName = "", accountType = "", curUserName="";
            long totalSize = 0;
            bool isMirrorEnabled = false;
            try
            {
                {
                    selecteduser = "";
                    profileName = string.Empty;
                    targetFileName = string.Empty;
                    accountType = string.Empty;
                    curUserName = string.Empty;
                    isMirrorEnabled = false;
                    objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", ref selecteduser);
                    profileName = selecteduser;
                    objUtil.ProfileUser  = selecteduser;
                    objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref selecteduser);
                    curUserName = selecteduser;
                    // The account type comes from the current user's own server INI, in a folder
                    // named after that user.
                    objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" + curUserName  + "\\" , IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accountType);
                    if (string.IsNullOrEmpty(accountType))
                    {
                        accountType = "IBWIN";
                    }

                    isMirrorEnabled = objUtil.IsSyncEnabled(curUserName);

                    if (!string.IsNullOrEmpty(curUserName) && accountType.ToLowerInvariant() != "ibwin" && !isMirrorEnabled)
                    {
                        // Writes the active marker file with the profile user on every active
                        // pass.
                        objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", CDP_ACTIVE_FNAME, "CDP is Active : " + objUtil.ProfileUser, Encoding.Unicode);
                        {
                            totalSize = 0;

                            // totalSize first holds the number of default backup-set items. Inside
                            // the loop below it is reused for each item's size.
                            if (!LoadDefBackupsetItems())
                            {
                                totalSize = 0;
                            }
                            else
                            {
                                totalSize = Global.g_arrDefBackupsetItems.Count ;
                            }                           

                            List<string> tempCopyList = new List<string>();
                            // Takes the queued entries under the global lock and empties the
                            // shared list, so watchers can keep adding while this pass works on
                            // the copy.
                            lock (syncLock)
                            {
                                try
                                {
                                    tempCopyList.AddRange(Global.listbackup);
                                    Global.listbackup.Clear();
                                }
                                catch (Exception) { }
                            }

                            // For users who are not dedup-server users and have no default
                            // backup-set items, queued notifications are discarded.
                            if(!UtilDedup.Instance.IsDedupServerUser(curUserName) && totalSize <= 0)
                            {
                                tempCopyList.Clear();
                            }

                            // Works out to: a dedup-server user, or any user with default
                            // backup-set items.
                            if (UtilDedup.Instance.IsDedupServerUser(curUserName) || (!UtilDedup.Instance.IsDedupServerUser(curUserName) && totalSize > 0))
                            {
                                if(tempCopyList.Count() >0)
                                { 
                                    foreach (string item in tempCopyList)
                                    {
                                        totalSize = 0;
                                        if (!string.IsNullOrEmpty(item))
                                        {
                                            // Each queued entry is split on ">>". The first part
                                            // is the path and the second is the integer value of a
                                            // CDPChangeType.
                                            string[] temp = item.Split(new string[] { ">>" }, StringSplitOptions.RemoveEmptyEntries);
                                            int changeType = Convert.ToInt32(temp[1]);
                                            objTmpString = new CDPNotificationInfo() { FileName = temp[0], Action = (CDPChangeType)changeType };
                                            if (objTmpString.FileName.Trim() != string.Empty)
                                            {
                                                bool isBackupsetItem;
                                                if (!UtilDedup.Instance.IsDedupServerUser(curUserName))
                                                {
                                                    // Users who are not dedup-server users are matched
                                                    // only against the current profile's sets, with keys
                                                    // compared after trimming. Dedup-server users are
                                                    // matched against every profile.
                                                    isBackupsetItem = IsBackupsetItem(objTmpString, System.Linq.Enumerable.ToDictionary(System.Linq.Enumerable.Where(IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet, itm => itm.Key.Trim() == profileName.Trim()), itm1 => itm1.Key, itm1 => itm1.Value));
                                                }
                                                else
                                                {
                                                    isBackupsetItem = IsBackupsetItem(objTmpString, IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet);
                                                }
                                                if (!isBackupsetItem)
                                                {
                                                    continue;
                                                }

                                                //Check if removed item might have expanded folders, which will not be any backup
                                                if (lstItemsMissedforCDP.Count > 0 && objTmpString.Action == CDPChangeType.NewName )
                                                {
                                                    // Missed paths are stored with a trailing "\", which
                                                    // is trimmed for the compare. A NewName for "C:\New"
                                                    // matches a missed "C:\New\", and that folder then
                                                    // gets its watcher.
                                                    int index = lstItemsMissedforCDP.FindIndex(path => path.TrimEnd('\\') == objTmpString.FileName);
                                                    if (index >= 0)
                                                    {
                                                        AddFoldersforCDP(lstItemsMissedforCDP[index], new HashSet<String>());
                                                        lstItemsMissedforCDP.RemoveAt(index);
                                                    }
                                                }
                                                // The \\?\ prefix allows long paths. IsDirectory
                                                // also returns the item's size in totalSize.
                                                // Directories skip the size check, and only files
                                                // face the limit.
                                                if (objUtil.IsDirectory(@"\\?\" + Util.ConvertToWinPath(objTmpString.FileName), true, ref totalSize))
                                                {
                                                }
                                                else
                                                {
                                                    if (totalSize <= MAX_FILE_SIZE_WATCH)
                                                    {
                                                    }
                                                    else
                                                    {
                                                        objUtil.Write_Trace("[CDP]: Backup for " + objTmpString.FileName + " will not happen as its size Exceeds Maximum CDP size permitted for backup.");
                                                        continue;
                                                    }
                                                }

                                                // For dedup-server users, whose other changes go
                                                // to the local database, only rename events go on
                                                // to the dump file.
                                                if (UtilDedup.Instance.IsDedupServerUser(curUserName) && objTmpString.Action != CDPChangeType.OldName && objTmpString.Action != CDPChangeType.NewName)
                                                {
                                                    continue;
                                                }

                                                string syncFolderPath = string.Empty;

                                                // Items inside the user's sync folder, found by a
                                                // substring test on the path, are left out of the
                                                // dump. Removals, old names and excluded items are
                                                // left out too.
                                                if (GetSyncFolderPath(curUserName, ref syncFolderPath) &&
                                                       !string.IsNullOrEmpty(syncFolderPath) &&
                                                       objTmpString.FileName.Contains(syncFolderPath))
                                                {
                                                }
                                                else if (objTmpString.Action != CDPChangeType.Removed &&
                                                         objTmpString.Action != CDPChangeType.OldName &&
                                                         !ExcludedItems.Instance.IsExcluded(objTmpString.FileName))
                                                {
                                                    // Collects the paths for the temp dump file, one per
                                                    // line.
                                                    targetFileName += objTmpString.FileName + Environment.NewLine;
                                                }
                                            }
                                        }
                                    }
                                    tempCopyList.Clear();

                                }
                                bool blnResetFile = false;
                                selecteduser = "";

                                // A resetfile value of "1" in the watcher status INI makes this
                                // pass overwrite the dump file instead of appending to it, and the
                                // flag is written back to "0".
                                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", WATCHERSTATUSINI, INI_SEC_CDP, "resetfile", ref selecteduser);
                                if (!string.IsNullOrEmpty(selecteduser) && selecteduser == "1")
                                {
                                    blnResetFile = true;
                                    objUtil.WriteUserProfile(strLocalPath + IBCOMMON + "\\", WATCHERSTATUSINI, INI_SEC_CDP, "resetfile", "0");
                                }
                                else
                                {
                                    blnResetFile = false;
                                }

                                if (!blnResetFile)
                                {
                                    objUtil.WriteFile_Append(strLocalPath + IBCOMMON + "\\" + curUserName + "\\", CDP_TEMP_DUMP_FNAME, targetFileName, Encoding.Unicode);
                                }
                                else
                                {
                                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\" + curUserName + "\\", CDP_TEMP_DUMP_FNAME, targetFileName, Encoding.Unicode);
                                }                               
                            }
                        }
                        // Brief pause at the end of an active pass, before the outer DumpCDPData
                        // wait.
                        Thread.Sleep(2);
                    }
                    else
                    {
                        // CDP is inactive for this user, so queued notifications, loaded items and
                        // the cached timestamp are dropped; the next active pass reloads from
                        // scratch.
                        lock (Global.syncLock)
                        {
                            try
                            { 
                                Global.listbackup.Clear();
                                Global.g_arrDefBackupsetItems.Clear();
                                Global.g_lLMD4BSD = "";
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR manage_cdp_job_list:" + ex.ToString());
            }
        }

        /// <summary>
        /// Processes one batch. Added and Modified records are deduplicated, with Distinct keeping
        /// the first record that CDPFileNameComparer treats as equal. Added paths under renamed
        /// folders are moved to the new folder name. Then removals, additions, modifications and
        /// renames are handled in that order. Renames keep batch order and duplicates, because
        /// OldName and NewName pair by position.
        /// </summary>
        private void ProcessCDPFileFoundList(CDPModifiedObject cdpFileFoundInfo)
        {            
            try
            {
                if (cdpFileFoundInfo.cdpFileInfo.Count > 0)
                {
                    List<CDPAccountInfo> groupedCdpList = cdpFileFoundInfo.cdpFileInfo;

                    List<CDPAccountInfo> cdpUpdatedList = groupedCdpList.Where(x => x.ChangeType == CDPChangeType.Added || x.ChangeType == CDPChangeType.Modified).ToList();

                    cdpUpdatedList = cdpUpdatedList.Distinct(new CDPFileNameComparer()).ToList();

                    List<CDPAccountInfo> lstCDPAddedObjCopy = cdpUpdatedList.Where(x => x.ChangeType == CDPChangeType.Added).ToList();

                    List<CDPAccountInfo> lstCDPModifiedObjCopy = cdpUpdatedList.Where(x => x.ChangeType == CDPChangeType.Modified).ToList();
                    
                    List<CDPAccountInfo> lstRemoveOrModObjCopy = groupedCdpList.Where(x => x.ChangeType == CDPChangeType.Removed).ToList();

                    List<CDPAccountInfo> lstRenameOrModObjCopy = groupedCdpList.Where(x => x.ChangeType == CDPChangeType.OldName || x.ChangeType == CDPChangeType.NewName).ToList();

                    // The whole batch is passed in because GetUpdatedFolderPaths looks for OldName
                    // records followed directly by NewName records.
                    lstCDPAddedObjCopy = GetUpdatedFolderPaths(lstCDPAddedObjCopy, groupedCdpList);

                    ProcessCDP_RemoveNotification(lstRemoveOrModObjCopy, cdpFileFoundInfo.IsForceUpdate);
                    
                    ProcessCDP_AddNotifications(lstCDPAddedObjCopy, lstRenameOrModObjCopy, cdpFileFoundInfo.IsForceUpdate);

                    ProcessCDP_ModifiedNotifications(lstCDPModifiedObjCopy, cdpFileFoundInfo.IsForceUpdate);

                    foreach (CDPAccountInfo cdpInfo in lstRenameOrModObjCopy)
                    {
                        ProcessCDP_RenameNotification(cdpInfo, cdpInfo.ChangeType, cdpFileFoundInfo.IsForceUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDPFileFoundList:" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the added records with any path under a renamed folder moved to the folder's new
        /// name. When no folder rename is found, the input list itself is returned. On an
        /// exception, the list built so far is returned.
        /// </summary>
        private List<CDPAccountInfo> GetUpdatedFolderPaths(List<CDPAccountInfo> lstAddedItems, List<CDPAccountInfo> lstRenamedItems)
        {
            List<CDPAccountInfo> objUpdatedList = new List<CDPAccountInfo>();
            try
            {
                List<string> oldFolderNames,newFolderNames;
                string modFolderPath;
                long size = 0;

                // Both name lists are given a trailing '/' (these paths are in Unix form, see
                // IsBackupsetItem) so that a prefix test matches whole folder names only. A new
                // name counts only if it is a directory at the moment this runs.
                newFolderNames = lstRenamedItems.Where((item, index) => item.ChangeType == CDPChangeType.NewName && index > 0 && lstRenamedItems[index - 1].ChangeType == CDPChangeType.OldName && objUtil.IsDirectory(@"\\?\" + Util.ConvertToWinPath(item.ModifiedFileName), true, ref size)).Select(item => (item.ModifiedFileName.EndsWith("/") ? item.ModifiedFileName : item.ModifiedFileName + "/")).ToList();
                // Both lists select the same adjacent OldName–NewName pairs in the same order, so
                // the old name at index i belongs with the new name at index i.
                oldFolderNames = lstRenamedItems.Where((item, index) => item.ChangeType == CDPChangeType.OldName && index + 1 < lstRenamedItems.Count && lstRenamedItems[index + 1].ChangeType == CDPChangeType.NewName && objUtil.IsDirectory(@"\\?\" + Util.ConvertToWinPath(lstRenamedItems[index + 1].ModifiedFileName), true, ref size)).Select(item => (item.ModifiedFileName.EndsWith("/") ? item.ModifiedFileName : item.ModifiedFileName + "/")).ToList();

                if (newFolderNames != null && newFolderNames.Count > 0)
                {
                    foreach (CDPAccountInfo addItem in lstAddedItems)
                    {
                        string oldFolderName = string.Empty;
                        // The first old folder name that is a prefix of the added path decides the
                        // replacement.
                        oldFolderName = oldFolderNames.Where(item => addItem.ModifiedFileName.StartsWith(item)).FirstOrDefault();
                        if (!string.IsNullOrEmpty(oldFolderName))
                        {
                            // Moves an added item under a renamed folder to the folder's new name.
                            // The new name is taken from the same position as the matched old
                            // name. Example: old "/w/Old/", new "/w/New/", added "/w/Old/a.txt"
                            // becomes "/w/New/a.txt".
                            modFolderPath = addItem.ModifiedFileName.Replace(oldFolderName, newFolderNames[oldFolderNames.FindIndex(item => (item == oldFolderName))]);
                        }
                        else
                        {
                            modFolderPath = addItem.ModifiedFileName;
                        }
                        // Rewritten items are new objects, so the caller's original records keep
                        // their paths.
                        objUpdatedList.Add(new CDPAccountInfo() { BackupSetName = addItem.BackupSetName, ChangeType = addItem.ChangeType, ProfileName = addItem.ProfileName, UserName = addItem.UserName, ModifiedFileName = modFolderPath });
                    }
                }
                else
                {
                    objUpdatedList = lstAddedItems;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in GetUpdatedPaths : " + ex.ToString());
            }
            return objUpdatedList;
        }

        /// <summary>
        /// Called once per rename record in batch order. OldName stores its path. The following
        /// NewName builds a database rename from that stored path to the new one and sends it for
        /// dedup-server users when the new path is not excluded. The stored old name is cleared
        /// after every NewName.
        /// </summary>
        private void ProcessCDP_RenameNotification(CDPAccountInfo cdpFileInfo, CDPChangeType changeType, bool isForceUpdate)
        {
            try
            {
                
                if (changeType == CDPChangeType.OldName)
                {
                    oldName = cdpFileInfo.ModifiedFileName;
                }

                if (changeType == CDPChangeType.NewName)
                {
                    newName = cdpFileInfo.ModifiedFileName;
                    if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpFileInfo.ModifiedFileName)))
                    {
                        DBRename renameInfoObj = new DBRename(cdpFileInfo.UserName, cdpFileInfo.ProfileName, IDComponent.LDB.DedupUtility.DBOpType.Rename, IDComponent.LDB.DedupUtility.GetBkpSetID(cdpFileInfo.BackupSetName), true, oldName, newName, cdpFileInfo.BackupSetName, false);
                        renameInfoObj.MPCName = objUtil.GetCompName(cdpFileInfo.UserName);
                        RenameDatabaseRequestArgs renameDBArg = new RenameDatabaseRequestArgs()
                        {
                            RenameInfoObject = renameInfoObj,
                            IsCDP = true
                        };

                        if (UtilDedup.Instance.IsDedupServerUser(cdpFileInfo.UserName))
                        {
                            ServerOperationsManager.Instance.Instance_DatabaseRenameRequested(this, renameDBArg);
                        }
                    }
                    oldName = string.Empty;
                }
               
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_RenameNotification:" + ex.ToString());
            }
        }

        /// <summary>
        /// Adds modified files to the update dictionary, grouped by user and backup set. It sends
        /// every entry when the total number of files is a multiple of 1000 or the flush is forced.
        /// Items whose attributes cannot be read, and excluded items, are left out.
        /// </summary>
        private void ProcessCDP_ModifiedNotifications(List<CDPAccountInfo> cdpFileInfo, bool isForceUpdate)
        {
            try
            {
                cdpFileInfo = new List<CDPAccountInfo>(groupItems(cdpFileInfo));
                foreach (CDPAccountInfo updateItem in cdpFileInfo)
                {
                    try
                    {
                        // Folders get a trailing "/". The change is made on the record itself, so
                        // the path sent later carries it.
                        FileAttributes fa = File.GetAttributes(Util.ConvertToWinPath(updateItem.ModifiedFileName));
                        if (fa.HasFlag(FileAttributes.Directory))
                        {
                            updateItem.ModifiedFileName += "/";
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is FileNotFoundException)
                        {
                            // A vanished item is skipped. Later items in this batch and the
                            // flush check below still run.
                            continue;
                        }
                    }

                    lock (dictCDPBackupsetContent_Update)
                    {
                        if (!dictCDPBackupsetContent_Update.ContainsKey(Tuple.Create(updateItem.UserName, updateItem.BackupSetName)))
                        {
                            RecordDetails recordDetails = default(RecordDetails);
                            bool isDir = false;
                            // GetFileAttributes fills recordDetails from the disk. FilePath is
                            // then replaced with the record's Unix-form path.
                            if (Util.GetFileAttributes(Util.ConvertToWinPath(updateItem.ModifiedFileName), ref isDir, ref recordDetails))
                            {
                                if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(updateItem.ModifiedFileName)))
                                {
                                    recordDetails.FilePath = updateItem.ModifiedFileName;
                                    dictCDPBackupsetContent_Update.Add(Tuple.Create(updateItem.UserName, updateItem.BackupSetName),
                                        new FileFoundEventArgs()
                                        {
                                            ListFiles = new List<RecordDetails>() { recordDetails },
                                            BackupSetId = IDComponent.LDB.DedupUtility.GetBkpSetID(updateItem.BackupSetName),
                                            UserName = updateItem.UserName,
                                            ProfileName = updateItem.ProfileName,
                                            BackupSetName = updateItem.BackupSetName,
                                            IsCDPRequest=true
                                        });
                                }
                            }
                        }
                        else
                        {
                            FileFoundEventArgs fileInfo;
                            dictCDPBackupsetContent_Update.TryGetValue(Tuple.Create(updateItem.UserName, updateItem.BackupSetName), out fileInfo);
                            {
                                RecordDetails recordDetails = default(RecordDetails);
                                bool isDir = false;
                                if (Util.GetFileAttributes(Util.ConvertToWinPath(updateItem.ModifiedFileName), ref isDir, ref recordDetails))
                                {
                                    if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(updateItem.ModifiedFileName)))
                                    {
                                        recordDetails.FilePath = updateItem.ModifiedFileName;
                                        fileInfo.ListFiles.Add(recordDetails);
                                        dictCDPBackupsetContent_Update[Tuple.Create(updateItem.UserName, updateItem.BackupSetName)] = fileInfo;
                                    }
                                }
                            }
                        }
                    }
                }

                lock (dictCDPBackupsetContent_Update)
                {
                    int count = dictCDPBackupsetContent_Update.Sum(item => item.Value.ListFiles.Count);
                    // The count is the sum over all keys. For example, 999 pending files plus one
                    // more gives 1000 and a flush; 1001 waits for 2000 or a forced flush.
                    if ((count > 0 && count % 1000 == 0) || isForceUpdate)
                    {
                        foreach (KeyValuePair<System.Tuple<string, string>, FileFoundEventArgs> poolObj in dictCDPBackupsetContent_Update)
                        {
                            FileFoundEventArgs fInfo = poolObj.Value;
                            if (UtilDedup.Instance.IsDedupServerUser(fInfo.UserName))
                            {
                                // Sends a copy of the file list, so clearing the dictionary below
                                // does not touch what was sent.
                                ServerOperationsManager.Instance.UpdateDB_RequestHandler(
                                    new FileFoundEventArgs()
                                    {
                                        BackupSetId = IDComponent.LDB.DedupUtility.GetBkpSetID(fInfo.BackupSetName),
                                        BackupSetName = fInfo.BackupSetName,
                                        ListFiles = new List<RecordDetails>(fInfo.ListFiles),
                                        ProfileName = fInfo.ProfileName,
                                        UserName = fInfo.UserName,
                                        IsCDPRequest=true
                                    });
                            }
                        }
                        // Clears every entry after a flush, including entries of users who are not
                        // dedup-server users, which are never sent.
                        dictCDPBackupsetContent_Update.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_ModifiedNotifications:" + objUtil.FormatExceptionData(ex));
            }
        }
        /// <summary>
        /// Adds new files to the add dictionary, grouped by user and backup set, and flushes like
        /// the modified handler. When the added path cannot be read, the rename list is searched
        /// for the path.
        /// </summary>
        private void ProcessCDP_AddNotifications(List<CDPAccountInfo> cdpFileInfo, List<CDPAccountInfo> lstRenameItems, bool isForceUpdate)
        {
            try
            {
                cdpFileInfo = new List<CDPAccountInfo>(groupItems(cdpFileInfo));
                foreach (CDPAccountInfo cdpAdd in cdpFileInfo)
                {
                    try
                    {
                        FileAttributes fa = File.GetAttributes(Util.ConvertToWinPath(cdpAdd.ModifiedFileName));
                        if (fa.HasFlag(FileAttributes.Directory))
                        {
                            cdpAdd.ModifiedFileName += "/";
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is FileNotFoundException)
                        {
                            // Same as for modifications: a missing item is skipped, and the
                            // remaining items and the flush still run.
                            continue;
                        }
                    }

                    lock (dictCDPBackupsetContent_Add)
                    {
                        
                            RecordDetails recordDetails = default(RecordDetails);
                            bool isDir = false;
                            // recordDetails.FilePath is set before the result is checked, so the
                            // record carries the path either way.
                            bool result = Util.GetFileAttributes(Util.ConvertToWinPath(cdpAdd.ModifiedFileName), ref isDir, ref recordDetails);
                            recordDetails.FilePath = cdpAdd.ModifiedFileName;
                            if (!result)
                            {
                                string oldPath = String.Empty;
                                // Finds rename entries at even positions whose path equals the
                                // added path and takes the index of the entry that follows each
                                // one. With renames [OldName "/d/a.txt", NewName "/d/b.txt"] and
                                // an unreadable added "/d/a.txt", index 1 is chosen.
                                List<int> indexes = lstRenameItems.Select((item, index) => new { item, index }).Where(item => item.index % 2 == 0 && item.item.ModifiedFileName == cdpAdd.ModifiedFileName).Select(item => item.index + 1).ToList();
                                List<CDPAccountInfo> lstDeleteItems = new List<CDPAccountInfo>();
                                foreach (var value in indexes)
                                {
                                    // oldPath holds the following entry's path. In the example
                                    // that is "/d/b.txt", which is read from disk and recorded
                                    // under the added item's user and set.
                                    oldPath = lstRenameItems[value].ModifiedFileName;
                                    if (!string.IsNullOrEmpty(oldPath))
                                    {
                                        lstDeleteItems.AddRange(new List<CDPAccountInfo> { lstRenameItems[value - 1], lstRenameItems[value] });
                                        result = Util.GetFileAttributes(Util.ConvertToWinPath(oldPath), ref isDir, ref recordDetails);
                                        recordDetails.FilePath = oldPath;
                                        if (result)
                                        {
                                            if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(oldPath)))
                                            {
                                                UpdateCDPDictionary(cdpAdd, recordDetails);
                                            }
                                        }
                                    }
                                }
                                // Matched pairs are removed only from this method's copy. Later
                                // added items cannot match them again, but the caller still
                                // processes them as renames.
                                lstRenameItems = lstRenameItems.Except(lstDeleteItems).ToList();
                            }
                            else if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpAdd.ModifiedFileName)))
                            {
                                UpdateCDPDictionary(cdpAdd, recordDetails);
                            }
                    }
                }

                lock (dictCDPBackupsetContent_Add)
                {
                    int count = dictCDPBackupsetContent_Add.Sum(item => item.Value.ListFiles.Count);
                    if ((count > 0 && count % 1000 == 0) || isForceUpdate)
                    {
                        foreach (KeyValuePair<System.Tuple<string, string>, FileFoundEventArgs> poolObj in dictCDPBackupsetContent_Add)
                        {
                            FileFoundEventArgs fInfo = poolObj.Value;
                            if (UtilDedup.Instance.IsDedupServerUser(fInfo.UserName))
                            {
                                // Add requests also carry the computer name returned by
                                // GetCompName for the user.
                                ServerOperationsManager.Instance.Instance_FileFound(
                                    new FileFoundEventArgs()
                                    {
                                        BackupSetId = IDComponent.LDB.DedupUtility.GetBkpSetID(fInfo.BackupSetName),
                                        BackupSetName = fInfo.BackupSetName,
                                        ListFiles = new List<RecordDetails>(fInfo.ListFiles),
                                        ProfileName = fInfo.ProfileName,
                                        UserName = fInfo.UserName,
                                        IsCDPRequest=true,
                                        MPCName =objUtil.GetCompName(fInfo.UserName)
                                    });
                            }
                        }
                        dictCDPBackupsetContent_Add.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_AddNotifications:" + ex.ToString());
            }
        }

        /// <summary>
        /// Adds one record to the add dictionary under (user, backup set). It creates the entry
        /// with a one-item list or appends to the existing list. Callers hold the lock on
        /// dictCDPBackupsetContent_Add.
        /// </summary>
        private void UpdateCDPDictionary(CDPAccountInfo cdpAdd, RecordDetails recordDetails)
        {
            try
            {
                if (!(dictCDPBackupsetContent_Add.ContainsKey(Tuple.Create(cdpAdd.UserName, cdpAdd.BackupSetName))))
                {
                    dictCDPBackupsetContent_Add.Add(Tuple.Create(cdpAdd.UserName, cdpAdd.BackupSetName), new FileFoundEventArgs()
                    {
                        ListFiles = new List<RecordDetails>() { recordDetails },
                        BackupSetId = IDComponent.LDB.DedupUtility.GetBkpSetID(cdpAdd.BackupSetName),
                        UserName = cdpAdd.UserName,
                        ProfileName = cdpAdd.ProfileName,
                        BackupSetName = cdpAdd.BackupSetName,
                        IsCDPRequest = true
                    });
                }
                else
                {
                    FileFoundEventArgs fileInfo;
                    dictCDPBackupsetContent_Add.TryGetValue(Tuple.Create(cdpAdd.UserName, cdpAdd.BackupSetName), out fileInfo);
                    fileInfo.ListFiles.Add(recordDetails);
                    dictCDPBackupsetContent_Add[Tuple.Create(cdpAdd.UserName, cdpAdd.BackupSetName)] = fileInfo;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in UpdateCDPDictionary:" + ex.ToString());
            }
        }

        /// <summary>
        /// Collects removed paths per (user, backup set) into delete requests, leaving out excluded
        /// paths. It sends them when the total number of paths is a multiple of 1000 or the flush
        /// is forced. Removed paths are not checked on disk because they no longer exist.
        /// </summary>
        private void ProcessCDP_RemoveNotification(List<CDPAccountInfo> cdpFileInfo, bool isForceUpdate)
        {
            try
            {
                cdpFileInfo = new List<CDPAccountInfo>(groupItems(cdpFileInfo));
                foreach (CDPAccountInfo deleteItem in cdpFileInfo)
                {
                    if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(deleteItem.ModifiedFileName)))
                    {
                        lock (dictCDPBackupsetContent_Delete)
                        {
                            if (!(dictCDPBackupsetContent_Delete.ContainsKey(Tuple.Create(deleteItem.UserName, deleteItem.BackupSetName))))
                            {
                                DeletionData data = default(DeletionData);
                                data.BackupSetName = deleteItem.BackupSetName;
                                data.IsFullDBDelete = false;
                                data.ProfileName = deleteItem.ProfileName;
                                data.UserName = deleteItem.UserName;

                                dictCDPBackupsetContent_Delete.Add(Tuple.Create(deleteItem.UserName, deleteItem.BackupSetName), new DeleteDatabaseRequestArgs()
                                {
                                    DeletionInfo = data,
                                    FolderPathList = new List<string>() { deleteItem.ModifiedFileName }
                                });
                            }
                            else
                            {
                                DeleteDatabaseRequestArgs deleteArgs;
                                dictCDPBackupsetContent_Delete.TryGetValue(Tuple.Create(deleteItem.UserName, deleteItem.BackupSetName), out deleteArgs);
                                deleteArgs.FolderPathList.Add(deleteItem.ModifiedFileName);
                                dictCDPBackupsetContent_Delete[Tuple.Create(deleteItem.UserName, deleteItem.BackupSetName)] = deleteArgs;
                            }
                        }
                    }
                }

                lock (dictCDPBackupsetContent_Delete)
                {
                    int count = dictCDPBackupsetContent_Delete.Sum(item => item.Value.FolderPathList.Count);
                    if ((count > 0 && count % 1000 == 0) || isForceUpdate)
                    {
                        foreach (KeyValuePair<System.Tuple<string, string>, DeleteDatabaseRequestArgs> poolObj in dictCDPBackupsetContent_Delete)
                        {
                            DeleteDatabaseRequestArgs deleteArgs = poolObj.Value;
                            // The CDP marker is set on the request only when it is sent.
                            deleteArgs.IsCDPRequest = true;
                            // Item1 of the key is the user name.
                            if (UtilDedup.Instance.IsDedupServerUser(poolObj.Key.Item1))
                            {
                                ServerOperationsManager.Instance.Instance_DatabaseDeleteRequested(this, deleteArgs);
                            }
                        }
                        dictCDPBackupsetContent_Delete.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_RemoveNotification:" + ex.ToString());
            }
        }

        /// <summary>
        /// Reorders records so each (user, backup set) group is contiguous. Groups come in order of
        /// first appearance and records keep their order within a group; nothing is dropped. [A1,
        /// B1, A2] becomes [A1, A2, B1].
        /// </summary>
        private List<CDPAccountInfo> groupItems(List<CDPAccountInfo> cdpActInfoList)
        {
            List<CDPAccountInfo> GroupedCDPInformation = new List<CDPAccountInfo>();
            var groupedItems = cdpActInfoList.GroupBy(cdpInfo => new { cdpInfo.UserName, cdpInfo.BackupSetName });
            foreach (var group in groupedItems)
            {

                List<CDPAccountInfo> tempCdpActInfoList = group.ToList();

                tempCdpActInfoList.ForEach(delegate (CDPAccountInfo x)
                {
                    GroupedCDPInformation.Add(x);
                });
            }

            return GroupedCDPInformation;
        }

        /// <summary>
        /// Endless dump loop with a ten-second wait before each pass. ManageCDPJobList catches its
        /// own exceptions, so the loop keeps running.
        /// </summary>
        private void DumpCDPData()
        {
            while (true)
            {
                Thread.Sleep(10000);
                ManageCDPJobList();
            }
        }

        /// <summary>
        /// Returns true with the sync folder path when SyncEnabled in the user's "Sync" INI section
        /// is set to something other than "0" and the sync configuration file exists. Otherwise it
        /// returns false with an empty path, and any exception also returns false.
        /// </summary>
        public bool GetSyncFolderPath(string sUsername, ref string sFolderPath)
        {
            try
            {
                string mirrorEnabled = string.Empty;
                sFolderPath = string.Empty;

                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" + sUsername + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref mirrorEnabled);

                if (string.IsNullOrEmpty(mirrorEnabled) || mirrorEnabled == "0")
                {
                    return false;
                }

                if (Util.FileExists(Sync.PathEngine.GetSyncConfigFullFilePath(sUsername)))
                {
                    sFolderPath = Sync.UserSettingsReaderWriter.GetConfigurationValue(Sync.PathEngine.GetSyncConfigFullFilePath(sUsername), Sync.ConfigurationKey.SyncDirectoryPath);
                    return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the 8-second flush timer and starts it. Ticks with an empty pending list do
        /// nothing, and the first tick with pending records disables it until the next match.
        /// </summary>
        public void InitializeCDPTimer()
        {
            sysTimer = new System.Timers.Timer();
            sysTimer.Interval = 8 * 1000;
            sysTimer.Start();
            sysTimer.Elapsed += new ElapsedEventHandler(sysTimer_Elapsed);
        }

        /// <summary>
        /// Builds the watchers on the calling thread, then starts the dump loop on a background
        /// thread, which does not keep the process alive.
        /// </summary>
        public void StartCDPWatcher()
        {
            Thread thrCDPData;
            try
            {
                StartCDPforProfile();
                thrCDPData = new Thread(delegate ()
                {
                    DumpCDPData();
                });

                thrCDPData.IsBackground = true;
                thrCDPData.Start();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR StartCDP:" + ex.ToString());
            }
        }

        /// <summary>
        /// Win32 calls that list the logical drive roots and return each root's drive type.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetLogicalDriveStrings")]
        static extern uint GetLogicalDriveStrings(uint nBufferLength, [Out] char[] lpBuffer);
        [DllImport("kernel32.dll", EntryPoint = "GetDriveType")]
        static extern DriveType GetDriveType([MarshalAs(UnmanagedType.LPStr)] string lpRootPathName);

        /// <summary>
        /// Returns the fixed drive roots, such as "C:\", minus those that IsRemovableDrive reports.
        /// If the removable check fails, all fixed drives are kept; on an earlier failure, an empty
        /// or partial list is returned.
        /// </summary>
        private List<string> GetCDPDrives()
        {
            char[] logicalDrives = new char[512];
            uint ret;
            DriveType type;
            List<string> liststrDrives = new List<string>();
            List<string> listRemovableDrives = new List<string>();

            try
            {
                // A return of 0 means the call failed. Otherwise ret is the number of characters
                // written, not counting the final null.
                ret = GetLogicalDriveStrings(512, logicalDrives);
                if (ret == 0)
                {
                    return liststrDrives;
                }

                int start = 0;
                for (int currentPos = 0; currentPos < ret; currentPos++)
                {
                    // The buffer holds null-terminated roots. For "C:\", null, "D:\", null, null,
                    // ret is 8, nulls sit at positions 3 and 7, and the loop yields "C:\" and
                    // "D:\".
                    if (logicalDrives[currentPos] == 0)
                    {
                        string drive = new string(logicalDrives, start, currentPos - start);
                        type = GetDriveType(drive);
                        // Compares the enum name, so only "Fixed" drives pass.
                        if (type.ToString() == "Fixed")
                            liststrDrives.Add(drive);
                        start = currentPos + 1;
                    }
                }

                try
                {
                    listRemovableDrives = new List<string>();
                    listRemovableDrives = liststrDrives.Where(drive => objUtil.IsRemovableDrive(drive)).ToList();
                    foreach (string drive in listRemovableDrives)
                    {
                        objUtil.Write_Trace("Removable drive found letter : " + drive);
                    }
                    liststrDrives = liststrDrives.Except(listRemovableDrives).ToList();
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in finding removable and CD-ROM drives." + ex);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("GetCDPDrives: " + ex.Message);
            }

            return liststrDrives;
        }

        /// <summary>
        /// Tears down every folder and file watcher and rebuilds them from the current backup-set
        /// lists. AddFoldersforCDP collects the drive roots that need rename-only watchers. New
        /// drives get a watcher, drives no longer needed lose theirs, and unchanged drive watchers
        /// stay.
        /// </summary>
        private void StartCDPforProfile()
        {
            HashSet<String> tobeupdated_drives = new HashSet<String>();

            try
            {
                KillBackupsetCDPThreads();
                var bkpList = GetCDPFileFolderList();

                foreach (string item in bkpList)
                {
                    AddFoldersforCDP(item, tobeupdated_drives);
                }

                if (tobeupdated_drives.Count > 0)
                {
                    // Starts a rename-only watcher thread for each newly needed drive.
                    foreach (string drive in tobeupdated_drives.Except(CDPDriveList.Keys))
                    {
                            CDPWatcher workerObject = new CDPWatcher(strLocalPath, strExePath);
                            Thread worker = new Thread(delegate ()
                            {
                                workerObject.WatcherFileFolder(drive, "*", CDPWatcher.FileWatcherOptions.OnlyRename);
                            });
                            worker.Name = "Drive " + drive;
                            worker.Start();
                        CDPDriveList.Add(drive, workerObject);
                        objUtil.Write_Trace("Added drive for CDP: " + drive);
                    }
                    // ToList takes a snapshot of the keys, so entries can be removed inside the
                    // loop.
                    foreach (string drive in CDPDriveList.Keys.Except(tobeupdated_drives).ToList())
                    {
                        CDPDriveList[drive].DeleteWatcher();
                            CDPDriveList.Remove(drive);
                        GC.Collect();
                        objUtil.Write_Trace("Removed drive from CDP: " + drive);
                    }
                }
                else
                {
                    // No drive needs rename watching any more, so every drive watcher is deleted.
                    foreach (string key in CDPDriveList.Keys)
                    {
                            CDPDriveList[key].DeleteWatcher();
                    }
                    CDPDriveList.Clear();
                    GC.Collect();
                    objUtil.Write_Trace("Removed all drives from CDP.");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("StartCDPforProfile: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts a watcher for one backup-set entry. An entry without a trailing "\" is a file:
        /// its folder is watched with the file name as filter. A missing entry goes into the missed
        /// list and its drive root is still collected, so renames on that drive are seen.
        /// "C:\Docs\a.txt" watches "C:\Docs" with filter "a.txt"; "C:\Docs\" watches with "*".
        /// </summary>
        private void AddFoldersforCDP(string bkpitem, HashSet<String> tempdrives)
        {
            try
            {
                string path = bkpitem;
                string filter = "*";
                var watchoption = CDPWatcher.FileWatcherOptions.All;
                if (!bkpitem.EndsWith(@"\"))
                {
                    if (!File.Exists(bkpitem))
                    {
                        lstItemsMissedforCDP.Add(bkpitem);
                        tempdrives.Add(Path.GetPathRoot(bkpitem).ToUpperInvariant());
                        return;
                    }
                    else
                    {
                        filter = Path.GetFileName(bkpitem);
                        path = Path.GetDirectoryName(bkpitem);
                    }
                }
                else if (!Directory.Exists(bkpitem))
                {
                    lstItemsMissedforCDP.Add(bkpitem);
                    tempdrives.Add(Path.GetPathRoot(bkpitem).ToUpperInvariant());
                    return;
                }

                try
                {
                        // A subfolder or a single file gets every kind of notification except
                        // renames. Renames there come from the drive watcher added to the set. A
                        // drive root itself is watched for everything and adds no drive entry.
                        // Off Windows the root ("/") can't be watched whole, so such a watcher
                        // takes its own renames and adds no drive entry either.
                        if ((Path.GetPathRoot(path) != path || filter != "*") && Environment.OSVersion.Platform == PlatformID.Win32NT)
                        {
                            watchoption = CDPWatcher.FileWatcherOptions.ExceptRenameWatchAll;
                            tempdrives.Add(Path.GetPathRoot(path).ToUpperInvariant());
                        }
                }
                catch
                {

                }

                // Each watcher runs on its own thread and is registered in dictCDPWatchers.
                // KillBackupsetCDPThreads uses the map to stop it, and
                // CheckFolderIsBackupsetContent uses it to find it by name.
                CDPWatcher workerObject = new CDPWatcher(strLocalPath, strExePath);
                Thread worker = new Thread(delegate ()
                {
                    workerObject.WatcherFileFolder(path, filter, watchoption);
                });

                // Thread names end in the filter: "C:\Docs\a.txt" for a file and "C:\Docs\*" for a
                // folder.
                worker.Name = (path.EndsWith(@"\") ? path : path + @"\") + filter;

                worker.Start();

                objUtil.Write_Trace("CDP started for: " + path + filter);

                dictCDPWatchers.Add(worker, workerObject);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("AddFoldersforCDP: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the list of paths to watch from each logged-in profile user's default backup set.
        /// Entries that are blank or shorter than three characters after trimming are dropped.
        /// Case-insensitive duplicates are removed, and folders or files inside an already kept
        /// folder are left out. On an exception, all fixed drives are used.
        /// </summary>
        private List<string> GetCDPFileFolderList()
        {
            List<string> strFileFolderList;
            Dictionary<string, string> userSets = objUtil.GetLoggedInProfileUsers();
            try
            {
                strFileFolderList = new List<string>();
                List<string> Allfileitems;
                List<string> Allfolderitems = new List<string>();
                Allfileitems = new List<string>();
                List<string> tempBkpSet = new List<string>();

                foreach (KeyValuePair<string, string> userInfo in userSets)
                {
                    tempBkpSet = new List<string>();
                    if (objUtil.ReadBackupSetContent("Default BackupSet_" + userInfo.Key, userInfo.Value, ref tempBkpSet))
                    {
                        tempBkpSet = tempBkpSet.Where(item => (!string.IsNullOrWhiteSpace(item) && item.Trim().Length >= 3)).ToList();
                        Allfolderitems.AddRange(tempBkpSet.Where(a => a.EndsWith(@"\")));
                        // Except leaves out folder entries and repeated files.
                        Allfileitems.AddRange(tempBkpSet.Except(Allfolderitems));
                    }
                }
                if (Allfolderitems.Count > 0)
                {
                    Allfolderitems = Allfolderitems.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                    Allfolderitems.Sort(StringComparer.InvariantCultureIgnoreCase);
                    // Sorting puts a parent before its subfolders. From "C:\A\", "C:\A\B\" and
                    // "D:\X\", only "C:\A\" and "D:\X\" are kept.
                    strFileFolderList.Add(Allfolderitems[0]);

                    for (int i = 1; i < Allfolderitems.Count; i++)
                    {
                        if (strFileFolderList.Any(path => Allfolderitems[i].StartsWith(path)))
                        {
                            continue;
                        }
                        else
                        {
                            strFileFolderList.Add(Allfolderitems[i]);
                        }
                    }
                }

                if (Allfileitems.Count > 0)
                {
                    Allfileitems = Allfileitems.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                    Allfileitems.Sort(StringComparer.InvariantCultureIgnoreCase);
                    List<string> folderItems = new List<string>();
                    for (int i = 0; i < Allfileitems.Count; i++)
                    {
                        // Files inside a kept folder are already covered by that folder's watcher.
                        // "C:\A\f.txt" is dropped when "C:\A\" is kept.
                        if (strFileFolderList.Any(a => Allfileitems[i].StartsWith(a)))
                        {
                            continue;
                        }
                        else
                        {
                            folderItems.Add(Allfileitems[i]);
                        }
                    }
                    if (folderItems.Count > 0)
                        strFileFolderList.AddRange(folderItems);
                }

                //Check whether the folderpath count exceeds 40
                if (strFileFolderList.Count > 40)
                {
                    //Get folderpaths from Backupset and Get driveletter only once from Drives alone.
                    HashSet<String> drives = new HashSet<String>();
                    strFileFolderList.ForEach(item => drives.Add(Path.GetPathRoot(item)));
                    // More than 40 paths collapse to their drive roots, or to all fixed drives
                    // when there are 40 or more roots. For example, 50 paths on C: and D: become
                    // "C:\" and "D:\". Those roots are watched for everything and add no drive
                    // entry, so StartCDPforProfile then removes all drive watchers.
                    if (drives.Count > 0 && drives.Count < 40)
                    {
                        strFileFolderList = drives.ToList();
                    }
                    else
                    {
                        strFileFolderList = GetCDPDrives();
                    }
                    objUtil.Write_Trace("Bkpsetcount > 40. Monitoring Drives for CDP.");
                }
                return strFileFolderList;
            }
            catch (Exception ex)
            {
                strFileFolderList = GetCDPDrives();
                objUtil.Write_Trace("GetCDPFileFolderList" + ex.Message);
            }

            return strFileFolderList;
        }

        /// <summary>
        /// Deletes every folder and file watcher and aborts its thread, ignoring errors from any
        /// one watcher, then empties the map. Drive watchers in CDPDriveList are left running.
        /// </summary>
        private void KillBackupsetCDPThreads()
        {
            try
            {
                foreach (KeyValuePair<Thread, CDPWatcher> thr in dictCDPWatchers)
                {
                    try
                    {
                        thr.Value.DeleteWatcher();
                        thr.Key.Abort();
                    }
                    catch { }
                }

                dictCDPWatchers.Clear();
                Thread.Sleep(100);
                GC.Collect();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("KillBackupsetCDPThreads: " + ex.Message);
            }
        }

        /// <summary>
        /// Queues a notification's text for ManageCDPJobList, which splits each entry on "&gt;&gt;"
        /// into path and action.
        /// </summary>
        private void watcherObject_CDPItemFoundEvent(object sender, CDPNotificationEvent e)
        {
            Global.listbackup.Add(e.CDPNotification.ToString());
        }
        /// <summary>
        /// Returns the trimmed CDPFREQ value from the drive INI, or an empty string on error.
        /// </summary>
        private string GetCDPFrequency()
        {
            string strStatus = "";

            try
            {
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPFREQ", ref strStatus);
                return strStatus.Trim();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in GetCDPFrequency. Reason: " + ex.ToString());
            }

            return "";
        }
        /// <summary>
        /// True only when CDPCHECKED in the drive INI is "1" after trimming.
        /// </summary>
        private bool CheckForCDPStatus()
        {
            string strStatus = "";

            try
            {
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", ref strStatus);

                if (strStatus.Trim().ToLowerInvariant() == "1")
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in CheckForCDPStatus. Reason: " + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Endless backup loop. Each pass, when CDP is enabled and a user is set, it waits 5
        /// seconds and reads the user's temp dump file. If the file exists and is not empty, it
        /// waits the configured frequency and runs a CDP backup when sGuid is "brimerel", ignoring
        /// case. Every pass ends with a 10-second wait, and an exception ends the loop.
        /// </summary>
        public void StartCDPBackup(string sGuid, SchBackup objSch)
        {
            string strFreq = "";
            int nFreq = 0;
            try
            {
                while (true)
                {
                    if (CheckForCDPStatus())
                    {
                        strFreq = GetCDPFrequency();
                        // Frequency text maps to milliseconds: 10, 30 and 60 minutes become
                        // 600000, 1800000 and 3600000. "real-time" and any unknown text become 10
                        // ms.
                        switch (strFreq.ToLowerInvariant().Trim())
                        {
                            case "10 minutes":
                                nFreq = 10 * 60 * 1000;
                                break;

                            case "30 minutes":
                                nFreq = 30 * 60 * 1000;
                                break;

                            case "60 minutes":
                                nFreq = 60 * 60 * 1000;
                                break;

                            case "real-time":
                                nFreq = 10;
                                break;

                            default:
                                nFreq = 10;
                                break;
                        }
                    }
                    else
                    {
                        // CDP is disabled, so this pass only waits the final 10 seconds.
                        nFreq = 0;
                    }

                    if (nFreq > 0)
                    {
                        string strUser = string.Empty;
                        objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUser);
                        if (!string.IsNullOrEmpty(strUser))
                        {
                            Thread.Sleep(5000);

                            string strCDPContents = "";
                            objUtil.Read_File(strLocalPath + IBCOMMON + "\\" + strUser.Trim() + "\\", CDP_TEMP_DUMP_FNAME, ref strCDPContents);

                            if (Util.FileExists_Long(strLocalPath + IBCOMMON + "\\" + strUser + "\\" + CDP_TEMP_DUMP_FNAME) && !string.IsNullOrEmpty(strCDPContents))
                            {
                                // With "30 minutes" and a non-empty dump, one pass takes 5 s + 30
                                // min + 10 s before the next check.
                                Thread.Sleep(nFreq);

                                {
                                    if (sGuid.ToLowerInvariant() == "brimerel")
                                    {
                                        objSch.ExecuteCDPBackup("Service", Util.CurrentUser(strLocalPath), "backup", 26, true);
                                    }
                                }
                            }
                        }
                    }

                    Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartCDPBackup. Reason: " + ex.ToString());
            }
        }
    }
}
