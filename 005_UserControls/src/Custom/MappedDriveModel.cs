/*
 * Supplies a tree view with a hierarchy that is built only when nodes are expanded. An empty path
 * yields one root item. The root expands to the machine's network drives plus the removable drives
 * passed in. Any other folder node expands to its folders and then its files, each group sorted by
 * name. Listing a folder runs on a separate thread while the UI thread polls and pumps messages;
 * that thread also reads a per-user, per-backup-set list of paths and adds entries under the
 * current folder that no longer exist on disk as items marked missing. Each expansion reloads four
 * exclusion lists from text files and flags matching children as excluded, by exact path or by
 * pattern.
 */
namespace UserControls.Custom
{
    using IDComponent.AppResource;
    using IDComponent.Utility;

    using BriveDor.IBwin.CommonCode;

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using TreeViewControl.Tree;

    /// <summary>
    /// Defines the <see cref="MappedDriveModel" />
    /// </summary>
    public class MappedDriveModel : ITreeModel
    {
        /// <summary>
        /// Defines the MAX_PATH
        /// </summary>
        public const int MAX_PATH = 3072;

        /// <summary>
        /// Defines the MAX_ALTERNATE
        /// </summary>
        public const int MAX_ALTERNATE = 14;

        /// <summary>
        /// Defines the _itemsToRead
        /// </summary>
        private List<BaseItem> _itemsToRead;

        /// <summary>
        /// Defines the _spclitems
        /// </summary>
        private List<SpecialItem> _spclitems;

        /// <summary>
        /// Defines the _worker
        /// </summary>
        private System.ComponentModel.BackgroundWorker _worker;

        /// <summary>
        /// Defines the objUtil
        /// </summary>
        private Util objUtil;

        /// <summary>
        /// Defines the _cancelthreads
        /// </summary>
        private bool _cancelthreads;

        /// <summary>
        /// Defines the RootStr
        /// </summary>
        public string RootStr;

        /// <summary>
        /// The WIN32_FIND_DATA
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WIN32_FIND_DATA
        {
            /// <summary>
            /// Defines the dwFileAttributes
            /// </summary>
            public FileAttributes dwFileAttributes;

            /// <summary>
            /// Defines the ftCreationTime
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;

            /// <summary>
            /// Defines the ftLastAccessTime
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;

            /// <summary>
            /// Defines the ftLastWriteTime
            /// </summary>
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;

            /// <summary>
            /// Defines the nFileSizeHigh
            /// </summary>
            public uint nFileSizeHigh;

            /// <summary>
            /// Defines the nFileSizeLow
            /// </summary>
            public uint nFileSizeLow;

            /// <summary>
            /// Defines the dwReserved0
            /// </summary>
            public uint dwReserved0;

            /// <summary>
            /// Defines the dwReserved1
            /// </summary>
            public uint dwReserved1;

            /// <summary>
            /// Defines the cFileName
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string cFileName;

            /// <summary>
            /// Defines the cAlternate
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ALTERNATE)]
            public string cAlternate;
        }

        /// <summary>
        /// Defines the excluded_paths
        /// </summary>
        private ExtendedList<string> excluded_paths = new ExtendedList<string>();

        /// <summary>
        /// Defines the ExFilePath
        /// </summary>
        private string ExFilePath = Application.StartupPath + "\\excluded_list.txt";

        /// <summary>
        /// Defines the IBCOMMON
        /// </summary>
        private string IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");

        /// <summary>
        /// Defines the excludedfolders
        /// </summary>
        private List<string> excludedfolders = new List<string>();

        /// <summary>
        /// Defines the excludedfiles
        /// </summary>
        private List<string> excludedfiles = new List<string>();

        /// <summary>
        /// Defines the excludedpartialfolders
        /// </summary>
        private List<string> excludedpartialfolders = new List<string>();

        /// <summary>
        /// Defines the excludedpartialfiles
        /// </summary>
        private List<string> excludedpartialfiles = new List<string>();

        /// <summary>
        /// Defines the DrivesInfo
        /// </summary>
        private Dictionary<string, DriveType> DrivesInfo = new Dictionary<string, DriveType>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MappedDriveModel"/> class.
        /// </summary>
        /// <param name="str">The str<see cref="string"/></param>
        /// <param name="backupSetName">The backupSetName<see cref="string"/></param>
        /// <param name="userName">The userName<see cref="string"/></param>
        /// <param name="drivesInfo">The drivesInfo<see cref="Dictionary{string, DriveType}"/></param>
        public MappedDriveModel(string str, string backupSetName, string userName, Dictionary<string, DriveType> drivesInfo)
        {
            // The Util instance and the resolved backup set file name are kept because
            // GetFilesFolders later combines UserName and BkpSetFileName into the path of the list
            // of previously selected items.
            objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);
            BkpSetFileName = objUtil.GetBackupsetFilename(backupSetName, userName, false);
            UserName = userName;
            DrivesInfo = drivesInfo;
            // Each line of the file beside the executable is added unchanged to excluded_paths,
            // which ExcludedItems exposes; if the file is absent the list stays empty. ExFilePath
            // comes from a field initializer, so this read always uses the default path, before
            // any caller can set ExcludedFileName.
            if (System.IO.File.Exists(ExFilePath))
            {
                StreamReader strrdr = new StreamReader(ExFilePath);
                string line = null;
                while ((line = strrdr.ReadLine()) != null)
                {
                    excluded_paths.Add(line);
                }
                strrdr.Close();
            }

            // RootStr is only the label of the single root item that GetChildren yields for an
            // empty tree path.
            _spclitems = new List<SpecialItem>();
            RootStr = str;

            objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);
        }

        /// <summary>
        /// The CheckIfExcluded
        /// </summary>
        /// <param name="str">The str<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        private bool CheckIfExcluded(string str)
        {
            // Matching is whole-path and case-insensitive, so an entry "C:\Temp" excludes
            // "c:\temp" but not "C:\Temp\a". The folder and file lists are both searched whatever
            // the item type; pattern lists are checked separately in GetChildren.
            if (excludedfolders.Contains(str, StringComparer.InvariantCultureIgnoreCase))
                return true;

            if (excludedfiles.Contains(str, StringComparer.InvariantCultureIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Excludefile Fetch
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private List<string> FetchExcludedPaths(string filename)
        {
            // Reads the named file from the IBCOMMON folder under the local path and splits it on
            // CR and LF with empty entries dropped, so contents "a\r\n\r\nb" give ["a", "b"].
            // Returns null when the file is missing or empty, which callers replace with an empty
            // list.
            Util objUtl = new Util(Util.GetLocalPath(), Application.StartupPath);
            var contents = "";

            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + filename))
            {
                objUtl.Read_File(Util.GetLocalPath() + IBCOMMON + "\\", filename, ref contents);

                if (!String.IsNullOrEmpty(contents))
                {
                    char[] delimiterChars = { '\r', '\n' };
                    var paths = contents.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

                    return paths.ToList();
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Defines the GetExcludedPaths
        /// </summary>
        private void GetExcludedPaths()
        {
            var filename = string.Empty;

            // Only the two exact-match lists are cleared here; each pattern list is replaced only
            // when its file exists, so if that file is missing the list keeps whatever an earlier
            // call loaded.
            excludedfolders.Clear();
            excludedfiles.Clear();

            filename = "ExcludeOption.txt";
            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + filename))
            {
                excludedfolders = FetchExcludedPaths(filename) ?? new List<string>();
            }

            filename = "ExcludeFileFullpath.txt";
            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + filename))
            {
                excludedfiles = FetchExcludedPaths(filename) ?? new List<string>();
            }

            filename = "ExcludeWldFld.txt";
            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + filename))
            {
                excludedpartialfolders = FetchExcludedPaths(filename) ?? new List<string>();
            }

            filename = "ExcludeWldFile.txt";
            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + filename))
            {
                excludedpartialfiles = FetchExcludedPaths(filename) ?? new List<string>();
            }

            // Each list keeps only entries whose last character is "1" and removes that character,
            // so "C:\Temp1" becomes "C:\Temp" and "C:\Temp0" is dropped. Entries are therefore
            // stored with a trailing flag character in the files.
            if (excludedfolders != null)
            {
                excludedfolders = excludedfolders.Cast<string>().Where(str => str.EndsWith("1")).Select(str => str.Remove((str.Length - 1), 1)).ToList();
            }

            if (excludedfiles != null)
            {
                excludedfiles = excludedfiles.Cast<string>().Where(str => str.EndsWith("1")).Select(str => str.Remove((str.Length - 1), 1)).ToList();
            }

            if (excludedpartialfolders != null)
            {
                excludedpartialfolders = excludedpartialfolders.Cast<string>().Where(str => str.EndsWith("1")).Select(str => str.Remove((str.Length - 1), 1)).ToList();
            }

            if (excludedpartialfiles != null)
            {
                excludedpartialfiles = excludedpartialfiles.Cast<string>().Where(str => str.EndsWith("1")).Select(str => str.Remove((str.Length - 1), 1)).ToList();
            }
        }

        /// <summary>
        /// Gets or sets the SpclItems
        /// </summary>
        public List<SpecialItem> SpclItems
        {
            get { return _spclitems; }
            set { _spclitems = value; }
        }

        /// <summary>
        /// Gets or sets the BkpSetFileName
        /// </summary>
        public string BkpSetFileName { get; set; }

        /// <summary>
        /// Gets or sets the UserName
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the ExcludedItems
        /// </summary>
        public ExtendedList<string> ExcludedItems
        {
            get { return this.excluded_paths; }
            set { excluded_paths = value; }
        }

        /// <summary>
        /// Gets or sets the ExcludedFileName
        /// </summary>
        public string ExcludedFileName
        {
            // Changing this path does not reread anything; excluded_paths was already filled in
            // the constructor from the old path.
            get { return ExFilePath; }
            set { ExFilePath = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether CancelThreads
        /// </summary>
        public bool CancelThreads
        {
            // GetFilesFolders checks this flag before adding each enumerated entry; setting it
            // true stops the directory listing early, but the pass over the saved path list still
            // runs afterwards.
            get { return _cancelthreads; }
            set { _cancelthreads = value; }
        }

        /// <summary>
        /// The SetFileSizeDate
        /// </summary>
        /// <param name="path">The path<see cref="string"/></param>
        /// <param name="size">The size<see cref="string"/></param>
        /// <param name="date">The date<see cref="string"/></param>
        private void SetFileSizeDate(string path, out string size, out string date)
        {
            // Builds a search pattern from the path with a wildcard and a terminating NUL appended
            // and lets FindFirstFile fill the struct. Search strings longer than 240 characters
            // get the \\?\ prefix.
            WIN32_FIND_DATA dt = new WIN32_FIND_DATA();
            string normalPrefix = @"\\?\";
            IntPtr handle = new IntPtr(-1);

            //for fileNames ending with dot,should append with star
            string strsearchPath = path + "*.*\0";
            if (strsearchPath.Length > 240)
            {
                FindFirstFile(normalPrefix + strsearchPath, out dt);
            }
            else
                FindFirstFile(strsearchPath, out dt);

            // Size is rebuilt from the two 32-bit halves: high 1 and low 5 give 4294967301 bytes
            // before Util.FormatSize formats it. The write time is combined the same way, and
            // DateTime.FromFileTime converts it to local time.
            size = Util.FormatSize(((long)dt.nFileSizeHigh << 32) + dt.nFileSizeLow);

            date = DateTime.FromFileTime(((long)(dt.ftLastWriteTime.dwHighDateTime) << 32) + (uint)dt.ftLastWriteTime.dwLowDateTime).ToString();
        }

        /// <summary>
        /// The GetItemSizeDate
        /// </summary>
        /// <param name="parameter">The parameter<see cref="object"/></param>
        private void GetItemSizeDate(object parameter)
        {
            // Takes its list as object so it fits a thread start signature. Folders receive only
            // the date; files receive both date and size. Items of any other type are left
            // unchanged.
            string size = "";
            string date = "";
            List<BaseItem> items = parameter as List<BaseItem>;
            foreach (BaseItem itm in items)
            {
                SetFileSizeDate(itm.ItemPath, out size, out date);
                if (itm is FolderItem)
                {
                    itm.Date = date;
                }
                else if (itm is FileItem)
                {
                    itm.Date = date;
                    itm.Size = size;
                }
            }
        }

        /// <summary>
        /// The GetChildren
        /// </summary>
        /// <param name="treePath">The treePath<see cref="TreePath"/></param>
        /// <returns>The <see cref="IEnumerable{object}"/></returns>
        public IEnumerable GetChildren(TreePath treePath)
        {
            // GetChildren is an iterator, so none of this body runs until the tree starts
            // enumerating the result. Each new enumeration starts over, resetting _itemsToRead and
            // reloading the exclusion files.
            _itemsToRead = new List<BaseItem>();

            GetExcludedPaths();

            var isExcludedPath = false;

            // An empty path is the request for the top level, answered with one RootItem flagged
            // IsRoot.
            if (treePath.IsEmpty())
            {
                var rootItem = new RootItem(RootStr);
                rootItem.IsRoot = true;
                yield return rootItem;
                yield break;
            }

            // The root expands to the network drives reported by DriveInfo.GetDrives, then to
            // every key in the supplied dictionary whose value is Removable. For example, network
            // Z:\ and a removable E:\ in the dictionary give Z:\ then E:\. All drive items get
            // ImageIndex 4, and isExcludedPath is false, so drives are never marked excluded.
            if (treePath.LastNode is RootItem)
            {
                var value1 = treePath.LastNode as BaseItem;
                List<DirectoryItem> dirItemList = new List<DirectoryItem>();

                var driveList = DriveInfo.GetDrives().Where(drive => drive.DriveType == DriveType.Network).Select(drive => drive.Name).ToList();
                var removableDrives = DrivesInfo.Where(drive => drive.Value == DriveType.Removable).Select(drive => drive.Key).ToList();

                for (var driveCount = 0; driveCount < driveList.Count; driveCount++)
                {
                    var itemtoAdd = new DirectoryItem(driveList[driveCount], value1, ResourceDictionary.ItemImage.NewServer) { IsExcluded = isExcludedPath };
                    dirItemList.Add(itemtoAdd);
                    itemtoAdd.ImageIndex = 4;
                    yield return itemtoAdd;
                }

                for (var driveCount = 0; driveCount < removableDrives.Count; driveCount++)
                {
                    var itemtoAdd = new DirectoryItem(removableDrives[driveCount], value1, ResourceDictionary.ItemImage.NewServer) { IsExcluded = isExcludedPath };

                    dirItemList.Add(itemtoAdd);
                    itemtoAdd.ImageIndex = 4;

                    yield return itemtoAdd;
                }
                yield break;
            }
            var FolderItemList = new List<BaseItem>();
            var FileItemList = new List<BaseItem>();

            // A last node that is not a BaseItem produces no children.
            var value = treePath.LastNode as BaseItem;
            if (value == null)
                yield break;

            try
            {
                // The worker receives its arguments by position: index 0 is the folder list, 1 the
                // parent item and 2 the file list, matching the indexes GetFilesFolders reads. The
                // UI thread sleeps 10 ms at a time and calls Application.DoEvents until the worker
                // ends, so the window keeps processing messages, and the lists are read only after
                // the worker has finished.
                System.Collections.ArrayList arr = new System.Collections.ArrayList();
                arr.Add(FolderItemList);
                arr.Add(value);
                arr.Add(FileItemList);
                System.Threading.Thread Worker = new System.Threading.Thread(GetFilesFolders);
                Worker.Start(arr);
                while (Worker.IsAlive)
                {
                    System.Threading.Thread.Sleep(10);
                    Application.DoEvents();
                }
            }
            catch (Exception)
            {
            }

            // Folders and files are sorted separately by Name and then joined, so all folders come
            // before files. Missing items added from the saved list sort together with real ones.
            FolderItemList = FolderItemList.OrderBy(item => item.Name).ToList();

            FileItemList = FileItemList.OrderBy(lstItem => lstItem.Name).ToList();
            FolderItemList.AddRange(FileItemList);

            _itemsToRead.AddRange(FolderItemList);

            var objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);

            // Folders are tested against both exact lists and the folder patterns; files are
            // tested against both exact lists and the file patterns. A match sets IsExcluded but
            // nothing here clears it. Items are yielded one by one as the tree asks for them.
            foreach (var item in FolderItemList)
            {
                if (item is FolderItem)
                {
                    if (CheckIfExcluded(item.ItemPath) || excludedpartialfolders.Any(x => objUtil.IsItemMatchingWithRegEx(x, item.ItemPath)))
                        item.IsExcluded = true;
                }
                else if (item is FileItem)
                {
                    if (CheckIfExcluded(item.ItemPath) || excludedpartialfiles.Any(x => objUtil.IsItemMatchingWithRegEx(x, item.ItemPath)))
                        item.IsExcluded = true;
                }

                yield return item;
            }
        }

        /// <summary>
        /// The FindFirstFile
        /// </summary>
        [DllImport("kernel32", EntryPoint = "FindFirstFile", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

        /// <summary>
        /// The GetFilesFolders
        /// </summary>
        /// <param name="parameter">The parameter<see cref="object"/></param>
        private void GetFilesFolders(object parameter)
        {
            // Runs on the worker thread started by GetChildren and fills the two lists it was
            // handed in place. It does not return anything.
            try
            {
                System.Collections.ArrayList arr = parameter as System.Collections.ArrayList;
                List<BaseItem> folderLst = arr[0] as List<BaseItem>;
                BaseItem item = arr[1] as BaseItem;
                var lstDirToIterate = new List<string>();
                List<BaseItem> FileItemList = arr[2] as List<BaseItem>;
                // The saved list lives at local path + IBCOMMON + "\" + UserName + "\" +
                // BkpSetFileName + ".txt". Each line is a path, and a trailing separator marks it
                // as a folder.
                string excludepath = Util.GetLocalPath() + IBCOMMON + "\\" + UserName + "\\" + BkpSetFileName + ".txt";
                if (File.Exists(excludepath))
                {
                    lstDirToIterate = File.ReadAllLines(excludepath).ToList();
                }
                // "." and ".." are skipped, as are entries whose attributes are exactly System,
                // Hidden and Directory; the test is equality, so such a folder with any extra
                // attribute is still listed. The Directory bit alone decides between FolderItem
                // and FileItem.
                foreach (FileData itm in FastDirectoryEnumerator.EnumerateFiles(item.ItemPath))
                {
                    if (CancelThreads)
                        break;

                    if ((itm.Name.Equals(".")) || (itm.Name.Equals("..")) || (itm.Attributes == (FileAttributes.System | FileAttributes.Hidden | FileAttributes.Directory)))
                        continue;

                    if ((itm.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        folderLst.Add(new FolderItem(itm.Path, item));
                    }
                    else
                    {
                        FileItemList.Add(new FileItem(itm.Path, item));
                    }
                }
                // Saved folder paths that no longer exist, and saved file paths that no longer
                // exist, are turned into missing placeholders. Only the level directly under the
                // expanded node is added, so deeper levels appear when that placeholder is
                // expanded in turn.
                foreach (var strDir in lstDirToIterate)
                {
                    if (strDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        if (Directory.Exists(strDir) == false)
                        {
                            // Example: node "C:\Data" and saved "C:\Data\Old\Sub\" give
                            // "C:\Data\Old\Sub", then the relative "Old\Sub", then "\Old\". If
                            // "C:\Data\Old\" does not exist, a missing folder "C:\Data\Old" is
                            // added.
                            var lstDirPath = strDir.Substring(0, strDir.Length - 1);
                            // Checking the character right after the prefix stops "C:\Data2\x\"
                            // from being treated as under "C:\Data".
                            if (lstDirPath.StartsWith(item.ItemPath) && lstDirPath != item.ItemPath && lstDirPath.Length > item.ItemPath.Length
                                && (item.ItemPath.EndsWith(Path.DirectorySeparatorChar.ToString()) || lstDirPath[item.ItemPath.Length] == Path.DirectorySeparatorChar))
                            {
                                lstDirPath = lstDirPath.Substring(item.ItemPath.Length);
                                if (lstDirPath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                                    lstDirPath = lstDirPath.Substring(1, lstDirPath.Length - 1);

                                if (lstDirPath.Contains(Path.DirectorySeparatorChar.ToString()))
                                    lstDirPath = Path.DirectorySeparatorChar + lstDirPath.Substring(0, lstDirPath.IndexOf(Path.DirectorySeparatorChar) + 1);
                                else
                                    lstDirPath = Path.DirectorySeparatorChar + lstDirPath;

                                string path = "";

                                if (Directory.Exists(item.ItemPath + lstDirPath) == false)
                                {
                                    if (item.ItemPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                    {
                                        path = item.ItemPath.Substring(0, item.ItemPath.Length - 1);
                                    }
                                    else
                                        path = item.ItemPath;
                                    var subPath = path + lstDirPath;

                                    if (subPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                        subPath = subPath.Substring(0, subPath.Length - 1);


                                    // The duplicate check compares paths with ordinal,
                                    // case-sensitive equality, so one missing folder shared by
                                    // several saved entries is added only once.
                                    var subPathExists = folderLst.Where(x => x.ItemPath == subPath).ToList();

                                    if (subPathExists.Count == 0)
                                    {
                                        folderLst.Add(new FolderItem(subPath, item) { IsMissing = true });
                                    }
                                }
                            }
                        }
                    }
                    else if (File.Exists(strDir) == false)
                    {
                        // Example: node "C:\Data" and saved "C:\Data\a.txt" give "\a.txt", added
                        // as a missing file. Saved "C:\Data\Old\a.txt" gives "\Old\": if that
                        // folder is gone, a missing folder "C:\Data\Old" is added; if it exists,
                        // nothing is added at this level.
                        var lstFilePath = strDir;
                        if (lstFilePath.StartsWith(item.ItemPath) && lstFilePath != item.ItemPath && lstFilePath.Length > item.ItemPath.Length
                            && (item.ItemPath.EndsWith(Path.DirectorySeparatorChar.ToString()) || lstFilePath[item.ItemPath.Length] == Path.DirectorySeparatorChar))
                        {
                            lstFilePath = lstFilePath.Substring(item.ItemPath.Length);
                            if (lstFilePath.StartsWith(Path.DirectorySeparatorChar.ToString()))
                                lstFilePath = lstFilePath.Substring(1, lstFilePath.Length - 1);

                            if (lstFilePath.Contains(Path.DirectorySeparatorChar.ToString()))
                                lstFilePath = Path.DirectorySeparatorChar + lstFilePath.Substring(0, lstFilePath.IndexOf(Path.DirectorySeparatorChar) + 1);
                            else
                                lstFilePath = Path.DirectorySeparatorChar + lstFilePath;

                            if (Directory.Exists(item.ItemPath + lstFilePath) == false || lstFilePath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
                            {
                                if (lstFilePath.EndsWith(Path.DirectorySeparatorChar.ToString()) == false)
                                {
                                    if (File.Exists(item.ItemPath + lstFilePath) == false)
                                    {
                                        FileItemList.Add(new FileItem(item.ItemPath + lstFilePath, item) { IsMissing = true });
                                    }
                                }
                                else
                                {
                                    string path = "";


                                    if (item.ItemPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                    {
                                        path = item.ItemPath.Substring(0, item.ItemPath.Length - 1);
                                    }
                                    else
                                        path = item.ItemPath;
                                    var subPath = path + lstFilePath;

                                    if (subPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                        subPath = subPath.Substring(0, subPath.Length - 1);

                                    var subPathExists = folderLst.Where(x => x.ItemPath == subPath).ToList();

                                    if (subPathExists.Count == 0)
                                    {
                                        folderLst.Add(new FolderItem(subPath, item) { IsMissing = true });
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception ends the worker and is written to the trace. Items already added
                // stay in the lists and are still shown by GetChildren.
                objUtil.Write_Trace(ex.ToString());
            }
        }

        /// <summary>
        /// The IsLeaf
        /// </summary>
        /// <param name="treePath">The treePath<see cref="TreePath"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool IsLeaf(TreePath treePath)
        {
            // Only files are leaves; drives, the root and folders always count as expandable, even
            // when they turn out to be empty.
            if (treePath.LastNode is FileItem)
                return true;
            return false;
        }

        /// <summary>
        /// The IsRoot
        /// </summary>
        /// <param name="treePath">The treePath<see cref="TreePath"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public bool IsRoot(TreePath treePath)
        {
            // True only when the last node is the RootItem produced for an empty path.
            if (treePath.LastNode is RootItem)
                return true;
            return false;
        }

        #region implamentation

        /// <summary>
        /// Defines the NodesChanged
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesChanged;

        /// <summary>
        /// Defines the NodesInserted
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesInserted;

        /// <summary>
        /// Defines the NodesRemoved
        /// </summary>
        public event EventHandler<TreeModelEventArgs> NodesRemoved;

        /// <summary>
        /// Defines the StructureChanged
        /// </summary>
        public event EventHandler<TreePathEventArgs> StructureChanged;

        #endregion
    }
}
