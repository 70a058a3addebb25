/*
 * Runs as a command-line helper that applies backup-set and schedule changes for one user, driven
 * by a single argument. That argument's first character is an application id, its second is a
 * command, and the rest names a text file under the user's folder. The constructor loads resource
 * strings, resolves the executable and local data paths, reads the user name and sets the UI
 * culture. SetProfileSecificData then appends a profile or user suffix to the set names. Commands
 * 6 to 9 are screened first; commands 1 to 6 then run under a per-application named mutex. The
 * instance fields (paths, user name, set names) are shared state that every step reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Web;
using IDComponent;
using AppResource = IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.Localization;
using IDComponent.MFTEnumeration;
using IDComponent.Scheduler;
using IDComponent.TCP;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;
using System.Windows.Forms;

namespace RemoteManageReadWrite
{
    /// <summary>
    /// Holds resource-derived names, both base paths and the helper objects. SetProfileSecificData
    /// changes the set-name fields in place, so it has to run once before any method that reads or
    /// writes a backup set, as Main does.
    /// </summary>
    class RemoteManage
    {
        /// <summary>
        /// Called with a null module handle, this returns the full path of the current process's
        /// executable into the builder, limited to nSize characters.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In] [MarshalAs(UnmanagedType.U4)] int nSize);
        /// <summary>
        /// Buffer length used both for the module path and for reading the INI user name.
        /// </summary>
        const int MAX_PATH_LEN = 1024;

        // Remote Cloud Management Bug
        private static string guid = string.Empty;

        /// <summary>
        /// Each of these string fields receives a resource value in the constructor. They serve as
        /// file names, INI file and section names, or backup-set names when paths are built.
        /// </summary>
        string BACKUPSET_FILE_NAME;
        string IBWINSERVERINI;
        string IBWINIDRIVEINI;

        string ELMERAIDRIVE;
        string IBCOMMON;
        string SCHDATAFILE;
        string BACKUPSET_NAME;
        string MAPPED_DRIVE_BACKUPSET_NAME;
        string REMOTE_MANAGE_DEFAULT_BKPSET;
        string IBLOCAL_PATH_FILE_NAME;
        /// <summary>
        /// Name of the backup-now set. It only gets a profile or user suffix when APPID is "1".
        /// </summary>
        string BACKUPNOWSET;
        /// <summary>
        /// Compared against "1", "3" and "4" to choose app-specific branches.
        /// </summary>
        string APPID;
        /// <summary>
        /// Set name that AddContextMenuItemsToBackupSet resolved most recently. Main reports it in
        /// BackupSetContentChanged, and it stays empty if that method never got as far as resolving
        /// a name.
        /// </summary>
        string bkpset_name;

        /// <summary>
        /// Folder of the running executable, always ending with a backslash once
        /// GetLocalandAppDataPath succeeds.
        /// </summary>
        string applicationPath; //exe path
        /// <summary>
        /// Base folder for IBCOMMON data. It comes from the local-path file beside the executable,
        /// or is the executable folder itself, and it ends with a backslash.
        /// </summary>
        string localPath;  //local path
        /// <summary>
        /// User name from the INI file. When it is empty, every per-user path gets an empty folder
        /// segment.
        /// </summary>
        string strUserName;
        /// <summary>
        /// Only ever set to empty here. UpgradeAccount formats it into the HomeLink resource.
        /// </summary>
        string strCurLanguageCode;

        /// <summary>
        /// Both helpers are built from the same two paths, so they must be created after
        /// GetLocalandAppDataPath has filled them.
        /// </summary>
        Util objUtil;
        SchBackup objScheduler;

        /// <summary>
        /// The order of steps matters. Resources must be loaded before any lookup.
        /// IBLOCAL_PATH_FILE_NAME must be known before the path lookup reads that file. Util must
        /// exist before the user name can be read from the INI file.
        /// </summary>
        public RemoteManage(int nAPP_ID)
        {
            BACKUPSET_FILE_NAME = string.Empty;
            IBWINSERVERINI = string.Empty;
            IBWINIDRIVEINI = string.Empty;

            ELMERAIDRIVE = string.Empty;
            IBCOMMON = string.Empty;
            SCHDATAFILE = string.Empty;
            BACKUPSET_NAME = string.Empty;
            MAPPED_DRIVE_BACKUPSET_NAME = string.Empty;
            REMOTE_MANAGE_DEFAULT_BKPSET = string.Empty;
            IBLOCAL_PATH_FILE_NAME = string.Empty;
            BACKUPNOWSET = string.Empty;
            APPID = string.Empty;
            bkpset_name = string.Empty;
            strCurLanguageCode = string.Empty;

            // Every GetResource call below depends on the resources loaded for this application
            // id.
            AppResource.ResourceDictionary.Resources.LoadResources(nAPP_ID);
            IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

            ELMERAIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            BACKUPSET_FILE_NAME = AppResource.ResourceDictionary.Resources.GetResource("BackupsetFileName");
            BACKUPSET_NAME = AppResource.ResourceDictionary.Resources.GetResource("BackupsetName");
            MAPPED_DRIVE_BACKUPSET_NAME = AppResource.ResourceDictionary.Resources.GetResource("MappedDriveBackupsetName");
            REMOTE_MANAGE_DEFAULT_BKPSET = AppResource.ResourceDictionary.Resources.GetResource("RemoteMgmtBksetName");
            IBLOCAL_PATH_FILE_NAME = AppResource.ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
            APPID = AppResource.ResourceDictionary.Resources.GetResource("Id");

            BACKUPNOWSET = AppResource.ResourceDictionary.Resources.GetResource("BackupNowSetName");

            // localPath and applicationPath are still null when passed here. If the method fails
            // early they can stay null.
            GetLocalandAppDataPath(ref localPath, ref applicationPath);
            objUtil = new Util(localPath, applicationPath);

            string sTemp = "";
            // Reads key UserName from section ELMERAIDRIVE of IBWINIDRIVEINI in localPath +
            // IBCOMMON. If the key is missing, sTemp stays empty.
            objUtil.ReadUserProfile((localPath + IBCOMMON + "\\"), IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sTemp);
            if (sTemp != "")
            {
                sTemp.TrimEnd(new char[] { });
                sTemp.TrimStart(new char[] { });
            }
            strUserName = sTemp;

            // The scheduler works against the same local and executable paths as Util.
            objScheduler = new SchBackup(localPath, applicationPath);

            //Variable initialize to process Active Settings Menu item.
            LocalizationResourceManager.Instance.ConfigureLocalizationLanguage();
            // Only the UI culture of this thread changes, so localized message boxes that Main
            // shows later on this thread use the chosen language.
            Thread.CurrentThread.CurrentUICulture =// D2D and Backup Now - updating Thread.Current.UICulture based on Language setting.
                   new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
        }

        /// <summary>
        /// Pre-fills the builder with MAX_PATH_LEN NUL characters before the native call writes the
        /// executable path into it. If the native call throws, the assembly location is returned,
        /// with forward slashes turned into backslashes so the caller's backslash search still
        /// works.
        /// </summary>
        string GetWindowModuleFileName()
        {
            StringBuilder sb = new StringBuilder(MAX_PATH_LEN);
            sb.Append('\0', MAX_PATH_LEN);
            try
            {
                GetModuleFileName(IntPtr.Zero, sb, sb.Capacity);
            }
            catch
            {
                // kernel32 is not there off Windows: this program's own path instead.
                return typeof(RemoteManage).Assembly.Location.Replace('/', '\\');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Joins folder and file name, then reads the first line (bReadLine true) or the whole file
        /// using the given encoding. Returns true whenever the file exists and opens, even if it is
        /// empty. Returns false when the file is missing or any step throws; in that case whatever
        /// was opened is closed.
        /// </summary>
        private bool FileReadLineAll(string sFolderPath, string sFilePath, bool bReadLine, System.Text.Encoding EncMode, ref string sFileData)
        {
            StreamReader file = null;
            FileStream fs = null;
            try
            {
                sFilePath = sFolderPath + sFilePath;
                // Because the name is concatenated first, this test fails only when both parts are
                // empty.
                if (sFilePath != "")
                {
                    if (File.Exists(sFilePath))
                    {
                        // FileShare.Read lets other readers open the file while it is being read,
                        // but not writers.
                        fs = File.Open(sFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                        if (fs != null)
                        {
                            file = new StreamReader(fs, EncMode);
                            // For an empty file sFileData keeps its incoming value, yet the method
                            // still reports true.
                            if (!file.EndOfStream)
                            {
                                if (bReadLine)
                                    sFileData = file.ReadLine();
                                else
                                    sFileData = file.ReadToEnd();
                            }
                            file.Close();
                            file.Dispose();
                            fs.Close();
                            fs.Dispose();
                            return true;
                        }
                    }
                }
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                return false;
            }
            catch
            {
                if (file != null)
                {
                    file.Close();
                    file.Dispose();
                }
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                return false;

            }
        }

        /// <summary>
        /// Cuts the executable path at its last backslash to get the folder. For example,
        /// "C:\Prog\App\rm.exe" becomes "C:\Prog\App\". It then reads the local-path file from that
        /// folder as UTF-16 text. Any exception is swallowed, leaving both ref values as they were
        /// at that point.
        /// </summary>
        void GetLocalandAppDataPath(ref string strLocalPath, ref string strExePath)
        {
            string sLocalPath = string.Empty;

            //Get the Executable Path
            try
            {
                string sAppPath = GetWindowModuleFileName();
                // When no backslash is found past index zero, strExePath keeps its incoming value.
                // A null value then makes EndsWith throw, and the catch leaves both paths unset.
                if (sAppPath.LastIndexOf("\\") > 0)
                {
                    var index = sAppPath.LastIndexOf("\\");
                    strExePath = sAppPath.Substring(0, index);
                }

                if (!strExePath.EndsWith("\\"))
                    strExePath = strExePath + "\\";

                //Get the local path
                FileReadLineAll(strExePath, IBLOCAL_PATH_FILE_NAME, false, System.Text.Encoding.Unicode, ref sLocalPath);
                // Trim() is used only for the blank test. The stored value is stripped of CR and
                // LF alone. For example, "D:\Data\r\n" becomes "D:\Data" and then "D:\Data\".
                if (!string.IsNullOrEmpty(sLocalPath.Trim()))
                    strLocalPath = sLocalPath.Trim(new char[] { '\n', '\r' });
                else
                    strLocalPath = strExePath;

                //Fix : If Interrim User hardcodes the value in the file,so check for \\ while reading the data. 
                if (!strLocalPath.EndsWith("\\"))
                    strLocalPath = strLocalPath + "\\";

                if (!strExePath.EndsWith("\\"))
                    strExePath = strExePath + "\\";

            }
            catch
            { }

        }

        /// <summary>
        /// Save the backup set data from the file
        /// </summary>
        /// <returns></returns>
        bool SaveBackupSetData(string strBksetFname)
        {
            try
            {//Read the RemoteBkset data from the file and insert in the original location.
                // Source file is <localPath>IBCOMMON\<user>\<name>.txt. If it does not exist the
                // method returns false and nothing is written.
                string strRemoteBksetPath = localPath + IBCOMMON + "\\" + strUserName + "\\" + strBksetFname + ".txt";
                if (Util.FileExists_Long(strRemoteBksetPath))
                {
                    // Writes the set's XML entry as a local set, then replaces its content with
                    // the entries read from the file.
                    objUtil.WriteBackupSetXML(BACKUPSET_NAME, strUserName, BackupSetType.Local);

                    List<string> strDataList = new List<string>();
                    objUtil.ReadBackupSetData(strUserName, "", ref strDataList, strRemoteBksetPath, true);
                    objUtil.WriteBackupSetContent(BACKUPSET_NAME, strUserName, strDataList, 0, false);
                    // The file is deleted only after the content has been written. An exception
                    // before this point keeps the file and returns false.
                    Util.DeleteFileEx(strRemoteBksetPath);
                    return true;
                }
            }
            catch
            {
                objUtil.Write_Trace("Error in SaveBackupSetData");
            }
            return false;
        }

        /// <summary>
        /// Save the schedule data of the default backup set
        /// </summary>
        /// <returns></returns>
        bool SaveDefaultBackupSetSchedule()
        {
            // Returns true only when WriteDefaultBkupSch reports success. Both a false result and
            // an exception are traced and give false.
            try
            {
                //Read the SCH data from the file, Save & Reload the schedule  
                if (objScheduler.WriteDefaultBkupSch(strUserName))
                    return true;
                else
                    objUtil.Write_Trace("Error SaveDefaultBackupSetSchedule");
            }
            catch (System.Exception Ex)
            {
                objUtil.Write_Trace("Error in SaveDefaultBackupSetSchedule" + Ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Process default backupset contents
        /// </summary>
        /// <returns></returns>
        bool ProcessDefaultBksetItems()
        {
            try
            {

                List<string> strDataList = new List<string>();
                // Copies the current content of BACKUPSET_NAME for this user into
                // REMOTE_MANAGE_DEFAULT_BKPSET. It returns true once the write call comes back.
                objUtil.ReadBackupSetContent(BACKUPSET_NAME, strUserName, ref strDataList);

                objUtil.WriteBackupSetContent(REMOTE_MANAGE_DEFAULT_BKPSET, strUserName, strDataList, 0, true);
                return true;

            }
            catch
            {
                objUtil.Write_Trace("Error in ProcessDefaultBksetItems");
            }
            return false;
        }

        /// <summary>
        /// Load schedule data for default backupset
        /// </summary>
        bool ProcessDefaultSchItems()
        {
            try
            {
                // Reports true unless LoadDefaultSchData throws.
                objScheduler.LoadDefaultSchData(strUserName);
                return true;
            }
            catch
            {
                objUtil.Write_Trace("Error in ProcessDefaultSchItems");
            }
            return false;
        }

        // Checks if path added from context menu's drive is a mapped drive/network path or Removable drive
        private bool IsMappedDriveContextMenuItemAdded(string newlyAddedDrivePath)
        {
            // A drive letter whose UNC form begins with two backslashes counts, as does any
            // removable drive. A path on a fixed local drive gives false.
            return (objUtil.GetUNCPath(newlyAddedDrivePath).StartsWith(@"\\") || objUtil.IsRemovableDrive(newlyAddedDrivePath));
        }

        // True when path equals folder or lies beneath it.
        private static bool IsSameOrUnderPath(string path, string folder)
        {
            // Trailing separators are trimmed from folder, so "C:\a" and "C:\a\" both match
            // "C:\a\b". "C:\ab" does not match, because a separator must follow the folder. A
            // drive root "C:\" trims to "C:", so every path on C: matches. The comparison is
            // case-sensitive.
            string root = folder.TrimEnd('\\', '/');
            return path.Equals(folder) || path.StartsWith(root + "\\") || path.StartsWith(root + "/");
        }

        /// <summary> 
        /// Process items from context menu
        /// </summary>
        /// <returns></returns>
        bool AddContextMenuItemsToBackupSet(string sTempContextBkSetName)
        {
            // The temp file's first entry names the target set; the remaining entries are paths to
            // merge into it. Returns true when the file existed and was processed, and then
            // deletes it. Returns false when the file is missing or any step throws, and in that
            // case the file is kept.
            try
            {
                // FOC 15GB - Trial Expired - D2D added in context menu and fails with user/pwd prompt.
                TCPClientWrapper.Instance.clientConnected += new EventHandler<EventArgs>(client_clientConnected);

                string sTempContextFPath = localPath + IBCOMMON + "\\" + strUserName + "\\" + sTempContextBkSetName + ".txt";
                var drivePath = string.Empty;
                var strDataList = string.Empty;
                bool bDataModified = false;
                bool isMappedDriveBackupset = false;

                if (Util.FileExists_Long(sTempContextFPath))
                {//Read the context menu path; if not add to backup set
                    List<string> sContextPathList = new List<string>();
                    objUtil.ReadBackupSetData(strUserName, "", ref sContextPathList, sTempContextFPath, true);

                    // At least two entries are needed: a name and one path. With fewer, nothing is
                    // merged, but the file is still deleted and true is returned.
                    if (sContextPathList.Count() > 1)
                    {
                        // Copy used only to look at the first path once the name entry is removed.
                        List<string> strRule = new List<string>(sContextPathList);
                        drivePath = sContextPathList.ElementAt(0);

                        if (!string.IsNullOrEmpty(drivePath))
                        {
                            List<string> strItems = new List<string>();

                            // For APPID "1", the name "default backupset" in any letter case maps
                            // to BACKUPSET_NAME, and every other name maps to BACKUPNOWSET. Other
                            // application ids keep the name from the file.
                            if (APPID == "1")
                            {
                                if (drivePath.ToLowerInvariant() == "default backupset")
                                    drivePath = BACKUPSET_NAME;
                                else
                                    drivePath = BACKUPNOWSET;
                            }

                            strRule.RemoveAt(0);
                            // Only the first path decides the network or mapped-drive case. A
                            // local path is reduced to its first three characters, so "D:\Docs"
                            // becomes "D:\". A path shorter than three characters throws, and the
                            // method returns false.
                            var isNetworkPath = strRule[0].StartsWith(@"\\");

                            var chkPath = isNetworkPath ? strRule[0] : strRule[0].Substring(0, 3);

                            // Paths bound for the backup-now set never get redirected to the
                            // mapped-drive set.
                            if (drivePath != BACKUPNOWSET)
                            {
                                if (IsMappedDriveContextMenuItemAdded(chkPath) || chkPath.StartsWith(@"\\"))
                                {
                                    drivePath = MAPPED_DRIVE_BACKUPSET_NAME;
                                    isMappedDriveBackupset = true;
                                }
                                else if (drivePath == MAPPED_DRIVE_BACKUPSET_NAME)
                                {
                                    // A request that names the mapped-drive set but whose first
                                    // path is local goes to the regular set instead.
                                    drivePath = BACKUPSET_NAME;
                                }
                            }

                            bkpset_name = drivePath;
                            // Existing entries of the resolved set. The loop below merges each new
                            // path against them.
                            objUtil.ReadBackupSetContent(drivePath, strUserName, ref strItems);
                            // Drops the name entry so that only paths remain. This list is also
                            // sent in the change notification below.
                            sContextPathList.RemoveAt(0);
                            FileAttributes fAttribure = 0;
                            // Sorting puts entries under one folder next to each other, which the
                            // run count below relies on.
                            strItems.Sort();
                            // Duplicate new paths are skipped by case-sensitive comparison.
                            foreach (string sConxItem in sContextPathList.Distinct().ToList())
                            {
                                if (!string.IsNullOrEmpty(sConxItem))
                                {
                                    // count tracks the index of the existing entry being examined.
                                    // It reaches itemsCount only when the loop ends without a
                                    // break, meaning no existing entry matched or covered the new
                                    // path.
                                    int count = 0;
                                    // Captured before the loop. After RemoveRange and Add the loop
                                    // breaks at once, so the changed list is not enumerated
                                    // further.
                                    var itemsCount = strItems.Count();

                                    foreach (string sBkItem in strItems)
                                    {
                                        if (!string.IsNullOrEmpty(sBkItem))
                                        {
                                            // This is a path-prefix test. An existing item that
                                            // equals the new path or lies beneath it as a path is
                                            // treated as covered by it.
                                            if (IsSameOrUnderPath(sBkItem, sConxItem))
                                            {
                                                // An exact match breaks with count below itemsCount,
                                                // so the path is not added again.
                                                if (sBkItem.Equals(sConxItem))
                                                    break;

                                                // The new path must exist on disk; otherwise
                                                // GetAttributes throws and the whole call returns
                                                // false. If it is not a directory, the loop moves on
                                                // to the next existing entry.
                                                fAttribure = File.GetAttributes(sConxItem);
                                                if ((fAttribure & FileAttributes.Directory) == FileAttributes.Directory)
                                                {
                                                    int dirCount = 0;
                                                    string str = sBkItem;
                                                    // Starts at the matched entry and walks forward
                                                    // while entries stay under the new folder.
                                                    while (IsSameOrUnderPath(str, sConxItem))
                                                    {
                                                        dirCount++;

                                                        // This counts how many consecutive sorted entries
                                                        // lie under the new folder and replaces them with the
                                                        // single folder entry. For example, with
                                                        // ["C:\a\1","C:\a\2","C:\b"] and "C:\a" added,
                                                        // entries 0 and 1 are removed and "C:\a" is
                                                        // appended.
                                                        if ((count + dirCount) >= itemsCount)
                                                            break;

                                                        str = strItems[count + dirCount];
                                                    }
                                                    strItems.RemoveRange(count, dirCount);
                                                    strItems.Add(sConxItem);

                                                    // The break leaves count below itemsCount, so the
                                                    // append step after the loop does not add the folder
                                                    // a second time.
                                                    bDataModified = true;
                                                    break;
                                                }
                                            }
                                            else if (IsSameOrUnderPath(sConxItem, sBkItem))
                                            {
                                                // The new path lies under an existing entry. If that
                                                // entry is a directory, the new path is already
                                                // covered and is not added. If it is a file, the
                                                // search continues.
                                                fAttribure = File.GetAttributes(sBkItem);
                                                if ((fAttribure & FileAttributes.Directory) == FileAttributes.Directory)
                                                    break;
                                            }
                                        }
                                        count++;
                                    }

                                    // CMD + CLI - Able to add more than 1000 files to the backup set via CMD - Very slow addition when paths >= 1,000
                                    // To avoid again empty entries added to bkpset
                                    if (count == itemsCount && !string.IsNullOrEmpty(sConxItem))
                                    {
                                        strItems.Add(sConxItem);
                                        bDataModified = true;
                                    }
                                }
                            }

                            // Nothing is written or announced when every new path was already
                            // present or covered.
                            if (bDataModified)
                            {
                                objUtil.WriteBackupSetContent(drivePath, strUserName, strItems, 0, false, isMappedDriveBackupset);

                                // Changes to the backup-now set are written without notifying
                                // anyone.
                                if (drivePath != BACKUPNOWSET)
                                {
                                    // The pauses separate the set-name command from the detailed
                                    // change message. The change message carries the Windows user
                                    // name and the account user name. About 6.5 seconds are spent
                                    // here per call.
                                    Thread.Sleep(1000);
                                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CHANGEBKPSETNAME, drivePath));
                                    Thread.Sleep(500);
                                    TCPClientWrapper.Instance.SendMessage(new BackupSetChangedFromContextMenu(drivePath, sContextPathList, System.Environment.UserName, strUserName));
                                    Thread.Sleep(5000); // to sync
                                }
                            }
                        }
                    }

                    // Deleted whenever the file existed and no exception occurred, whether or not
                    // anything changed.
                    Util.DeleteFileEx(sTempContextFPath);
                    return true;
                }
            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in AddContextMenuItemsToBackupSet. Reason: " + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Runs on each connection of the shared TCP client. It registers this process under the
        /// name "CONTEXTMENU", then blocks the raising thread for three seconds.
        /// </summary>
        void client_clientConnected(object sender, EventArgs e)
        {
            TCPServer.WriteTrace("RemoteManage Connected");

            objUtil.Write_Trace("CONTEXTMENU Connected.Sending Register client message.");
            // User doubts - confusion - CONTEXTMENU new command
            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.NEW_REGISTERCLIENT, "CONTEXTMENU"));
            Thread.Sleep(3000);
        }

        /// <summary> 
        /// Add scheduled backup set
        /// </summary>

        void AddSchBackupSet(string sTempContextBkSetName)
        {
            // The scheduler's context-menu flag is true only for the duration of this method; the
            // finally block clears it even when a step throws.
            try
            {
                objScheduler.IsContextMenuBkpset = true;
                // The backup-now set entry is created before the file's paths are merged into it.
                objUtil.WriteBackupSetXML(BACKUPNOWSET, strUserName, BackupSetType.BackupNowMenu);
                // The result is ignored. If the file is missing, scheduling still goes ahead for
                // whatever the set already holds.
                AddContextMenuItemsToBackupSet(sTempContextBkSetName);

                //1 means runs now - 0 store the scheduled details in IBWin.ini
                objScheduler.WriteWebMgmtSchINI("1", "", "", "", "", "", "");
                // Formatted with the thread's CurrentCulture, not the UI culture set in the
                // constructor.
                var strDate = System.DateTime.Now.ToString();
                {
                    // Marks the run as immediate, records the current time under NTT and clears
                    // Cutoff. These values go to the INI file under objUtil.APPDATA_PATH rather
                    // than localPath.
                    objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Frequency", "Immediate");
                    objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NTT", strDate);
                    objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Cutoff", "");
                }

                // The result is ignored; a failure is only traced inside that method.
                SaveDefaultBackupSetSchedule();
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error AddSchBackupSet: " + Ex.Message);
            }
            finally
            {
                // Reset here so a later scheduler call is not treated as a context-menu set.
                objScheduler.IsContextMenuBkpset = false;
            }
        }

        /// <summary> 
        /// Get the account details like Username, Local Path
        /// </summary>
        public void SetProfileSecificData(bool isRemoteManage)
        {
            // Each call appends another suffix, so it must run exactly once. With true, the user
            // name is re-read from the profile-specific section of the INI file.
            if (isRemoteManage)
            {
                StringBuilder strUser = new StringBuilder(MAX_PATH_LEN);
                // Returns the number of characters copied, not counting the terminator. A missing
                // key yields the default "" and a count of 0.
                uint nres = UtilDeclare.GetPrivateProfileString(Util.GetCurrentProfilename() + ELMERAIDRIVE, "USERNAME", "", strUser, MAX_PATH_LEN, localPath + IBCOMMON + "\\" + IBWINIDRIVEINI);
                strUserName = strUser.ToString();
                // Keeps exactly the characters the call reported. For example, a count of 5 keeps
                // "alice" from the buffer.
                strUserName = strUserName.Substring(0, Convert.ToInt32(nres));

                // For example, BACKUPSET_NAME "Set" with profile "P" becomes "Set_P". The
                // mapped-drive set takes the CurrentUser suffix in both branches.
                objScheduler.BackupsetName = objScheduler.BackupsetName + "_" + Util.GetCurrentProfilename();
                BACKUPSET_NAME = BACKUPSET_NAME + "_" + Util.GetCurrentProfilename();
                MAPPED_DRIVE_BACKUPSET_NAME = MAPPED_DRIVE_BACKUPSET_NAME + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                // For application ids other than "1" the method ends here in both branches,
                // skipping the BACKUPNOWSET suffix and the trace below.
                if (APPID != "1")
                    return;
                BACKUPNOWSET = BACKUPNOWSET + "_" + Util.GetCurrentProfilename();
            }
            else
            {
                objScheduler.BackupsetName = objScheduler.BackupsetName + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                BACKUPSET_NAME = BACKUPSET_NAME + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                MAPPED_DRIVE_BACKUPSET_NAME = MAPPED_DRIVE_BACKUPSET_NAME + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                if (APPID != "1")
                    return;
                BACKUPNOWSET = BACKUPNOWSET + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
            }

            // Reached only when APPID is "1".
            objUtil.Write_Trace("Remote Manage - App Path: " + objUtil.APPDATA_PATH + " Backupset name: " + BACKUPSET_NAME + " User Name: " + strUserName);
        }

        /// <summary>
        /// Launch Account Manage/View Usage pages in the browser
        /// </summary>

        public void UpgradeAccount()
        {
            // Sends an upgrade request by POST and opens a browser page according to the reply.
            // The request carries the user name and the decrypted saved password, both
            // URL-encoded. An exception at any step is only traced.
            string strServerResponse = string.Empty;
            string sParams = string.Empty;
            string strServerAddress = string.Empty;
            string sMachineName = string.Empty;

            string sPwd = string.Empty;
            string sCmdLinePwd = string.Empty;

            var isRsyncUser = false;
            var areProxySettingsOn = false;

            try
            {
                string sEncPwd = string.Empty;
                // This path uses the literal folder "IBCOMMON\" rather than the IBCOMMON field.
                objUtil.Read_File(localPath + @"IBCOMMON\" + strUserName + @"\", strUserName + ".txt", ref sEncPwd);
                sCmdLinePwd = Util.DecryptPwd(sEncPwd); // For rsync case - to get rsync user from api

                // Only application id "4" checks the account type. The value "IBWIN" switches to
                // the isRsyncUser branches below.
                if (APPID == "4")
                {
                    string strAccType = string.Empty;
                    if (objUtil.ReadServerProfile((localPath + IBCOMMON + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", strUserName, sCmdLinePwd, ref strAccType))
                        if (!string.IsNullOrEmpty(strAccType))
                            if (strAccType == "IBWIN")
                                isRsyncUser = true;
                }

                if (APPID == "3" || APPID == "4")
                {
                    // Application ids "3" and "4" read the server name from the user's own server
                    // INI file. One fixed default host is swapped for another fixed host, and
                    // isRsyncUser always gets the default host.
                    objUtil.ReadUserProfile((localPath + IBCOMMON + "\\" + strUserName + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "SERVERNAME", ref sMachineName);

                    if (!string.IsNullOrEmpty(sMachineName))
                    {
                        if (!isRsyncUser)
                        {
                            if (sMachineName.ToLowerInvariant() == "www.backupvendor.example")// changes server name only for the default server
                                strServerAddress = "www5.backupvendor.example";
                            else
                                strServerAddress = sMachineName;
                        }
                        else
                            strServerAddress = "www.backupvendor.example";
                    }
                    else
                    {
                        // With no saved server name, the HomeLink page is opened and the method
                        // returns. If HomeLink is empty, the code goes on with an empty server
                        // address.
                        if (AppResource.ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        {
                            Util.OpenLink(string.Format(AppResource.ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                            return;
                        }
                    }
                }
                else
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("TomcatServerName").Length > 0)
                        strServerAddress = AppResource.ResourceDictionary.Resources.GetResource("TomcatServerName");
                }
                // Parameters are built only when the ServerParameters resource is non-empty, and
                // this gate applies even in the isRsyncUser case, which uses the
                // ServerParametersrsync prefix.
                if (AppResource.ResourceDictionary.Resources.GetResource("ServerParameters").Length > 0)
                {
                    if (isRsyncUser)
                        sParams = AppResource.ResourceDictionary.Resources.GetResource("ServerParametersrsync") + (HttpUtility.UrlEncode(strUserName)) + "&pwd=" + (HttpUtility.UrlEncode(sCmdLinePwd)) + "&op_type=upgrade";
                    else
                        sParams = AppResource.ResourceDictionary.Resources.GetResource("ServerParameters") + (HttpUtility.UrlEncode(strUserName)) + "&pwd=" + (HttpUtility.UrlEncode(sCmdLinePwd)) + "&op_type=upgrade";
                }

                areProxySettingsOn = objUtil.GetProxyStatus();

                // Update all areas in D2D to ensure is uses a Private POST connection
                // Check if error true , show error , else redirect to the URL
                HttpConnect objHttpConnect = new HttpConnect(localPath, applicationPath);
                var boolResult = objHttpConnect.ExecutePost(strServerAddress, sParams, "", areProxySettingsOn, "POST", ref strServerResponse, "application/x-www-form-urlencoded");

                if (boolResult)
                {
                    strServerResponse = strServerResponse.Trim(new char[] { '\n', '\r' });
                    // For example, "SUCCESS:abc\r\n" is trimmed to "SUCCESS:abc", and then "abc"
                    // is appended to the success link.
                    if (strServerResponse.Contains("SUCCESS:"))
                    {
                        strServerResponse = strServerResponse.Replace("SUCCESS:", "");

                        if (!isRsyncUser)
                        {
                            if (AppResource.ResourceDictionary.Resources.GetResource("SuccessLink").Length > 0)
                            {
                                if (APPID == "4")
                                    Util.OpenLink("https://" + strServerAddress + (AppResource.ResourceDictionary.Resources.GetResource("SuccessLink")) + strServerResponse);
                                else if (APPID == "1")
                                    Util.OpenLink((AppResource.ResourceDictionary.Resources.GetResource("SuccessLink")) + strServerResponse);
                            }
                        }
                        else
                        {
                            if (AppResource.ResourceDictionary.Resources.GetResource("SuccessLinkrsync").Length > 0)
                                Util.OpenLink((AppResource.ResourceDictionary.Resources.GetResource("SuccessLinkrsync")) + strServerResponse);
                        }
                    }
                }
                else
                {//Loading the signup page if any error from the port.
                    // Runs only when ExecutePost returns false. A true result without "SUCCESS:"
                    // opens nothing.
                    if (AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0)
                        Util.OpenLink(AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink"));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("id_web_read - UpgradeAccount: " + ex.Message);
            }

        }

        /// <summary>
        /// Returns true for any mobile-only account, whatever the user answers, so that Main stops.
        /// Answering Yes runs UpgradeAccount first.
        /// </summary>
        public bool CheckIfMobileOnlyAcc()
        {
            if (objUtil.CheckforMobileOnlyAcc(strUserName))
            {
                if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY"), "", MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    UpgradeAccount();
                    return true;
                }
                return true;
            }
            return false;
        }

        static void Main(string[] args)
        {
            string command = "";
            // For an argument such as "15MySet": application id 1, command "5", file name "MySet".
            // The Trim result is overwritten because both Substring calls read the untrimmed
            // argument.
            if (string.IsNullOrEmpty(args[0]))
                return;
            string appid = args[0].Trim();

            appid = args[0].Substring(0, 1);
            // This runs outside the try, so a non-digit first character ends the program with an
            // exception.
            int nAPP_ID = Convert.ToInt32(appid);

            // Needs at least two characters in the argument.
            command = args[0].Substring(1, 1);

            Mutex objMut = null;

            try
            {
                RemoteManage objWebmgmet = new RemoteManage(nAPP_ID);

                var iCmd = 0;
                int.TryParse(command, out iCmd);
                // true for commands "1" to "4" and for any non-numeric command, which parses as 0.
                // false for "5" to "9".
                objWebmgmet.SetProfileSecificData(iCmd < 5);
                if (nAPP_ID == 1)
                {
                    // The mobile-only prompt comes before any command. Returning here skips every
                    // command.
                    if (objWebmgmet.CheckIfMobileOnlyAcc())
                        return;
                }

                // First pass: commands 6 to 9 are screened before the main mutex is taken.
                switch (command.ToLowerInvariant())
                {
                    case "6":
                        {// Added Mutex object in order to launch dialog once
                            // A zero-wait attempt on a per-application named mutex decides whether
                            // a backup-now dialog is already open in another process.
                            using (Mutex objBackupSetContent = new Mutex(false, "Global\\ContextMenu_BackupNow" + appid))
                            {
                                if (objBackupSetContent.WaitOne(0, false) == false)
                                {// Remote Cloud Management Bug
                                    // Another request holds the mutex. The first entry of this
                                    // request's file chooses between the abort message ("abort" in
                                    // any case) and the status message, and the program then ends.
                                    string sTempContextFPath = objWebmgmet.localPath + objWebmgmet.IBCOMMON + "\\" + objWebmgmet.strUserName + "\\" + args[0].Substring(2) + ".txt";
                                    string strServerAbortTxn = objWebmgmet.objUtil.ReadFirstPathFromBackupSet(sTempContextFPath);
                                    if (strServerAbortTxn.ToLower() == "abort")
                                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ABORT_BACKUP_NOW"), string.Empty, MessageBoxFormButtons.Ok);
                                    else
                                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_STATUS"), "", MessageBoxFormButtons.Ok);

                                    return;
                                }
                                // Yes leaves the switch, and command 6 then runs AddSchBackupSet
                                // under the main mutex. No ends the program.
                                var rs = MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_STATUS1"), string.Empty, MessageBoxFormButtons.YesNo);
                                if (rs == DialogResult.Yes)
                                {// Continue with backup now
                                    break;
                                }
                                return;
                            }
                        }
                    // Commands 7, 8 and 9 only show a message and return, without taking the main
                    // mutex.
                    case "7":
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_CANT_START"), MessageBoxFormButtons.Ok);
                        return;
                    case "8":
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_NO_BKPSET"), MessageBoxFormButtons.Ok);
                        return;
                    case "9":
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_CANT_START_LOGIN"), MessageBoxFormButtons.Ok);
                        return;
                }

                // The Global prefix makes this mutex visible across sessions, so commands 1 to 6
                // for one application id run one at a time. A request that waits longer than three
                // seconds exits without doing anything.
                objMut = new Mutex(false, "Global\\098F39BC302A4fbc8A45CA7361C8611A" + appid);

                if (objMut.WaitOne(3000, false) == false)
                    return;

                switch (command.ToLowerInvariant())
                {
                    case "1":
                        // Always true here, since the command was taken from the second character.
                        // With a two-character argument the file name is empty and the path ends
                        // in ".txt".
                        if (args[0].Length >= 2)
                            objWebmgmet.SaveBackupSetData(args[0].Substring(2));
                        break;
                    case "2":
                        objWebmgmet.SaveDefaultBackupSetSchedule();
                        break;
                    case "3":
                        objWebmgmet.ProcessDefaultBksetItems();
                        break;
                    case "4":
                        objWebmgmet.ProcessDefaultSchItems();
                        break;
                    case "5":
                        {
                            var isLocked = false;
                            var strLockSettings = objWebmgmet.objUtil.GetRemoteManageLockSettings(objWebmgmet.strUserName);
                            // The lock string is consulted only when it has at least 22
                            // characters. A '1' in its eighth character (index 7) shows the
                            // admin-locked message and adds nothing.
                            if (!string.IsNullOrEmpty(strLockSettings) && strLockSettings.Length >= 22)
                                isLocked = (strLockSettings[7] == '1');

                            if (isLocked)
                                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("ERROR_ADMIN_LOCKED_SETTING"), "");
                            else
                            {
                                // CMD + CLI - Able to add more than 1000 files to the backup set via CMD - Very slow addition when paths >= 1,000
                                // As there is no way to communicate with running agent while new bkpset changes from context menu, added a logic to
                                // send Bkpset changed notification to all non Network items after existing changes gets synced

                                var bkpsetName = args[0].Substring(2);
                                // The file is read here, before AddContextMenuItemsToBackupSet
                                // deletes it, so this copy is still available for the check below.
                                List<string> outBkpSetData = new List<string>();
                                var oldFileName = objWebmgmet.localPath + objWebmgmet.IBCOMMON + "\\" + objWebmgmet.strUserName + "\\" + bkpsetName + ".txt";
                                objWebmgmet.objUtil.ReadBackupSetData(objWebmgmet.strUserName, "", ref outBkpSetData, oldFileName, true);
                                // query: If the scan process (before sending net_scan_end) terminated with .grp files found in session folder
                                var blnIsScanRunningBeforeEnd =
                                    Util.IsBackupRunning(objWebmgmet.strUserName) && UtilDedup.Instance.IsDedupServerUser(objWebmgmet.strUserName);
                                if (blnIsScanRunningBeforeEnd)
                                {
                                    // Improvement: Restart with changes during scan
                                    //   prompt user with YesNo: with Restart_with_change option;
                                    var rsRestartScan = MessageBoxForm.Show(
                                        LocalizationUtility.GetLocalizedMessage("MSG_SCAN_IN_PROGRESS_RESTART_OR_CANCEL"),
                                        string.Empty, MessageBoxFormButtons.YesNo);
                                    // sRestartWithChanges add request to TerminateBackupProcess: if any change invokes scan termination
                                    if (rsRestartScan == DialogResult.Yes)
                                    {
                                        // Yes merges the paths, sends the ApplicationCommand to
                                        // MAINUI and waits two seconds. It then writes abort
                                        // reason "99" for both sch and backup, and sends a stop
                                        // command with sToEndProcess "1". No leaves the file and
                                        // set untouched.
                                        objWebmgmet.AddContextMenuItemsToBackupSet(bkpsetName);
                                        var sUsername = objWebmgmet.strUserName;
                                        var xmlPath = $"<item username=\"{sUsername}\" optype=\"backup\"/>";
                                        TCPClientWrapper.Instance.SendMessage(new ApplicationCommand(
                                            "MAINUI", ApplicationCommands.BkpReStorePath,
                                            xmlPath, Process.GetCurrentProcess().Id, objWebmgmet.BACKUPSET_NAME));
                                        Thread.Sleep(2000);
                                        objWebmgmet.objUtil.WriteUserProfile(objWebmgmet.localPath + objWebmgmet.IBCOMMON + "\\", objWebmgmet.IBWINIDRIVEINI, objWebmgmet.ELMERAIDRIVE, "ABORT_REASON_sch", "99");
                                        objWebmgmet.objUtil.WriteUserProfile(objWebmgmet.localPath + objWebmgmet.IBCOMMON + "\\", objWebmgmet.IBWINIDRIVEINI, objWebmgmet.ELMERAIDRIVE, "ABORT_REASON_backup", "99");

                                        objWebmgmet.objUtil.Write_Trace($"BackupSet is changed from Context Menu.Terminating the Backup Process");
                                        TCPClientWrapper.Instance.SendMessage(new BkpRestStopCommand(objWebmgmet.strUserName)
                                        {
                                            sToEndProcess = "1", /* Terminate scan process - if any change by SRB/CMD/CXT, while scan is running: RequetSource: CM/CL/SR */
                                        });
                                    }
                                }
                                else
                                    objWebmgmet.AddContextMenuItemsToBackupSet(args[0].Substring(2));

                                // Drops the name entry. The content-changed message is sent only
                                // when no remaining path has a UNC form starting with two
                                // backslashes. It carries bkpset_name, which stays empty if no
                                // merge resolved a set.
                                if (outBkpSetData != null && outBkpSetData.Count > 0)
                                {
                                    outBkpSetData.RemoveAt(0);
                                    var anyDriveExist = outBkpSetData.Any(item => objWebmgmet.objUtil.GetUNCPath(item).StartsWith(@"\\"));
                                    if (!anyDriveExist)
                                    {
                                        // Cloud to Local - The Backup Ended Abruptly during scan (Scan rescheduled!?)
                                        //   fail-safe to avoid scan rescheduling if backup process terminated by context menu when scan is detected running in next local refresh after detection
                                        // current refresh logic handles, but requested to ensure stable restart (local refresh beofre local speed thread)
                                        TCPClientWrapper.Instance.SendMessage(new BackupSetContentChanged(
                                            sUsername: objWebmgmet.strUserName,
                                            sBkpSetName: objWebmgmet.bkpset_name,
                                            isNetworkPathExists: false,
                                            enumChangeType: BackupSetChangeType.NewAddedWebConsoleOrCXTMenu,
                                            outbkpSetData: new List<string>(),
                                            sProfileName: string.Empty, enumSource: EnumRequestSource.CONTEXT_MENU)
                                        { ProfileName = Util.StripSpecialChars(Util.GetCurrentProfilename()) });
                                    }
                                }
                            }
                        }
                        break;
                    case "6":
                        // Reached only after the user answered Yes in the first pass.
                        objWebmgmet.AddSchBackupSet(args[0].Substring(2));
                        break;
                    default:
                        break;
                }

                objMut.ReleaseMutex();// to avoid empty entries from CMD when user clicks on continuously
                if (objMut != null) objMut.Close();
            }
            catch
            {
                if (objMut != null) objMut.ReleaseMutex();
                if (objMut != null) objMut.Close();
            }

        }
    }
}
