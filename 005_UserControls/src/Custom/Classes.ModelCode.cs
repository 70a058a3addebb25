/*
 * Supplies the nodes of a file-system tree for a tree view control: one root node, then backup-set
 * special items and drives, then the folders and files inside each expanded folder. Each expansion
 * goes through GetChildren, which reloads the exclusion lists from text files and lists the folder
 * on a worker thread running GetFilesFolders while the UI thread keeps pumping messages. Each
 * child is then flagged as excluded and dedup before it is yielded. GetFilesFolders also reads the
 * user's backup set files and adds IsMissing placeholders for listed paths that no longer exist.
 * CancelThreads is shared by both threads and stops the listing early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TreeViewControl.Tree;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IDComponent.AppResource;
using System.ComponentModel;
using IDComponent.Utility;
using BriveDor.BrabeRix.CommonCode;

namespace UserControls.Custom
{
    public class Model : ITreeModel
    {
        #region Variables
        /// <summary>
        /// Field initializers run before either constructor body, so the constructors always read
        /// this default path; setting ExcludedFileName later does not reload the list.
        /// </summary>
        private string ExFilePath = Application.StartupPath + "\\excluded_list.txt";
        private ExtendedList<string> excluded_paths = new ExtendedList<string>();


        /// <summary>
        /// Used only as the SizeConst of the cFileName buffer in WIN32_FIND_DATA, so it fixes how
        /// many characters that inline string field holds.
        /// </summary>
        public const int MAX_PATH = 3072;
        /// <summary>
        /// Used only as the SizeConst of the cAlternate buffer in WIN32_FIND_DATA.
        /// </summary>
        public const int MAX_ALTERNATE = 14;

        /// <summary>
        /// Rebuilt on every GetChildren call and filled with the sorted children of the last folder
        /// listed.
        /// </summary>
        private List<BaseItem> _itemsToRead;
        private List<SpecialItem> _spclitems = new List<SpecialItem>();

        private BackgroundWorker _worker;
        private IDComponent.Utility.Util objUtil;

        /// <summary>
        /// Read by the worker thread in GetFilesFolders on each directory entry and written by
        /// callers through CancelThreads.
        /// </summary>
        private bool _cancelthreads;
        public string RootStr;

        string IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        /// <summary>
        /// The four exclusion lists are reloaded by GetExcludedPaths on each GetChildren call. The
        /// folder and file lists hold full paths for exact matching, and the partial lists hold
        /// patterns passed to IsItemMatchingWithRegEx.
        /// </summary>
        private List<string> excludedfolders = new List<string>();
        private List<string> excludedfiles = new List<string>();
        private List<string> excludedpartialfolders = new List<string>();
        private List<string> excludedpartialfiles = new List<string>();
        public bool bshowmappeddrives = true;

        #endregion ~Variables
        #region Constructor

        /// <summary>
        /// Loads one excluded path per line from excluded_list.txt if it exists, then stores the
        /// root label. Blank lines are added as empty strings because no filtering is done.
        /// </summary>
        public Model(string str)
        {
            if (File.Exists(ExFilePath))
            {
                StreamReader tr = new StreamReader(ExFilePath);
                string ss = null;
                while ((ss = tr.ReadLine()) != null)
                {
                    this.excluded_paths.Add(ss);
                }
                tr.Close();
            }
            _spclitems = new List<SpecialItem>();
            RootStr = str;
            objUtil = new IDComponent.Utility.Util(IDComponent.Utility.Util.GetLocalPath(), Application.StartupPath);
        }
        public string BkpSetFileName { get; set; }
        public string MappedBkpSetFileName { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Resolves the backup set file name and the mapped-drive backup set file name that
        /// GetFilesFolders reads. The mapped name is built only when backupSetName starts with
        /// "Default"; otherwise GetBackupsetFilename is called with an empty name. A null
        /// backupSetName throws at StartsWith.
        /// </summary>
        public Model(string str, bool isMappedDriveToBeShown,string backupSetName,string userName)
        {
            string mappedBkpFile = "";
            objUtil = new IDComponent.Utility.Util(IDComponent.Utility.Util.GetLocalPath(), Application.StartupPath);

            UserName = userName;
            BkpSetFileName = objUtil.GetBackupsetFilename(backupSetName, userName, false);
            // For example, a set named "Default..." and a Windows user "jdoe" gives the mapped
            // name "MappedDriveBackupSet_Online_jdoe" before it goes to GetBackupsetFilename.
            if (backupSetName.StartsWith("Default"))
            {
                mappedBkpFile = "MappedDriveBackupSet_Online_" + System.Environment.UserName;
            }
            MappedBkpSetFileName = objUtil.GetBackupsetFilename(mappedBkpFile, userName, false);
            bshowmappeddrives = isMappedDriveToBeShown;
            if (File.Exists(ExFilePath))
            {
                StreamReader tr = new StreamReader(ExFilePath);
                string ss = null;
                while ((ss = tr.ReadLine()) != null)
                {
                    this.excluded_paths.Add(ss);
                }
                tr.Close();
            }
            _spclitems = new List<SpecialItem>();
            RootStr = str;
            objUtil = new IDComponent.Utility.Util(IDComponent.Utility.Util.GetLocalPath(), Application.StartupPath);
        }
        #endregion ~Constructor
        /// <summary>
        /// Matches only the full-path folder and file lists, as an exact comparison that ignores
        /// case. The partial pattern lists are checked separately in GetChildren, so drives and
        /// special items are never tested against patterns.
        /// </summary>
        bool CheckIfExcluded(string str)
        {
                if (excludedfolders.Contains(str, StringComparer.InvariantCultureIgnoreCase))
                    return true;
                if (excludedfiles.Contains(str, StringComparer.InvariantCultureIgnoreCase))
                    return true;
            return false;
        }
        /// <summary>
        /// Reads a file from the local IBCOMMON folder and splits it on CR and LF, so blank lines
        /// and mixed line endings leave no empty entries. Returns null when the file is absent or
        /// its content is empty, so callers fall back to an empty list with ??.
        /// </summary>
        private List<string> FetchExcludedPaths(string filename)
        {
            Util ibutil = new Util(Util.GetLocalPath(),Application.StartupPath);
            string str = "";
            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + filename))
            {
                ibutil.Read_File(Util.GetLocalPath() + IBCOMMON + "\\" , filename,ref  str);
                if (!String.IsNullOrEmpty(str))
                {
                    char[] delimiters = new char[] { '\r', '\n' };
                    string[] lns = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    return lns.ToList();
                }
                else
                    return null;
            }
            else
                return null;
        }
        /// <summary>
        /// Only the full-path folder and file lists are cleared first. The two partial lists are
        /// replaced only when their file exists, so otherwise they keep whatever they held before.
        /// </summary>
        private void GetExcludedPaths()
        {
            string strname = string.Empty ;
            excludedfolders.Clear();
            excludedfiles.Clear();

            strname = "ExcludeOption.txt";
            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + strname))
            {
                excludedfolders = FetchExcludedPaths(strname) ?? new List<string>();
            }
            strname = "ExcludeFileFullpath.txt";

            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + strname))
            {
                excludedfiles = FetchExcludedPaths(strname) ?? new List<string>();
            }
            strname = "ExcludeWldFld.txt";

            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + strname))
            {
                excludedpartialfolders = FetchExcludedPaths(strname) ?? new List<string>();
            }
            strname = "ExcludeWldFile.txt";

            if (System.IO.File.Exists(Util.GetLocalPath() + IBCOMMON + "\\" + strname))
            {
                excludedpartialfiles = FetchExcludedPaths(strname) ?? new List<string>();
            }


            // Each line carries a trailing flag character. Only lines ending in "1" are kept, with
            // that character removed: "C:\Temp1" becomes "C:\Temp", and "C:\Temp0" is dropped.
            if (excludedfolders != null)
            {

                excludedfolders = (from str in excludedfolders.Cast<string>()  
                                  where str.EndsWith("1") 
                                  select str.Remove(str.Length - 1, 1)).ToList();
            }
            if (excludedfiles != null)
            {
                excludedfiles = (from str in excludedfiles.Cast<string>()
                                  where str.EndsWith("1")
                                  select str.Remove(str.Length - 1, 1)).ToList();

            }

            if (excludedpartialfolders != null)
            {
                excludedpartialfolders = (from str in excludedpartialfolders.Cast<string>()
                                          where str.EndsWith("1")
                                          select str.Remove(str.Length - 1, 1)).ToList();

            }
            if (excludedpartialfiles != null)
            {
                excludedpartialfiles = (from str in excludedpartialfiles.Cast<string>()
                                        where str.EndsWith("1")
                                        select str.Remove(str.Length - 1, 1)).ToList();

            }

        }
        #region Properties

        /// <summary>
        /// Special items are appended to this list each time the root node is expanded in
        /// GetChildren.
        /// </summary>
        public List<SpecialItem> SpclItems
        {
            get
            {
                return this._spclitems;
            }
            set
            {
                this._spclitems = value;
            }
        }
        public ExtendedList<string> ExcludedItems
        {
            get
            {
                return excluded_paths;
            }
            set
            {
                excluded_paths = value;
            }
        }
        public string ExcludedFileName
        {
            get
            {
                return ExFilePath;
            }
            set
            {
                ExFilePath = value;
            }
        }
        public bool bShowMappedDrives
        {
            get
            {
                return bshowmappeddrives;
            }
            set
            {
                bshowmappeddrives = value;
            }
        }
        /// <summary>
        /// Setting this to true makes the directory listing loop in GetFilesFolders stop at its
        /// next entry. The missing-item pass after that loop still runs.
        /// </summary>
        public bool CancelThreads
        {
            get
            {
                return _cancelthreads;
            }
            set
            {
                _cancelthreads = value;
            }
        }

        #endregion ~Properties

        #region Structure
        /// <summary>
        /// Unicode layout matching the wide-character Win32 find data record that FindFirstFile
        /// fills; the ByValTStr fields are fixed inline character buffers, not pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WIN32_FIND_DATA
        {
            public FileAttributes dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
            public string cFileName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_ALTERNATE)]
            public string cAlternate;
        }
        #endregion ~Structure

        /// <summary>
        /// Binds to the Unicode export because of CharSet.Unicode. The returned search handle is
        /// not kept by the caller below.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern IntPtr FindFirstFile
        (
         string lpFileName,
         out WIN32_FIND_DATA lpFindFileData
        );

        /// <summary>
        /// Takes size and last-write time from the first entry that FindFirstFile matches for the
        /// pattern path + "*.*". If nothing matches, wd keeps its zeroed fields, so the size is
        /// formatted from 0 and the date comes from file time 0.
        /// </summary>
        private void SetFileSizeDate(string path, out string size, out string date)
        {
            WIN32_FIND_DATA wd = new WIN32_FIND_DATA();
            string prefix = @"\\?\";
            IntPtr handle = new IntPtr(-1);
            string temp = (string)path + "*.*" + '\0';
            // Patterns longer than 240 characters get the "\\?\" prefix, which lets the Win32 call
            // accept paths beyond the normal length limit.
            if (temp.Length > 240)
                FindFirstFile(prefix + temp, out wd);
            else
                FindFirstFile(temp, out wd);

            // The two 32-bit halves form a 64-bit size: high 1 and low 0 give 4294967296 bytes.
            size = Util.FormatSize((((long)wd.nFileSizeHigh) << 32) + (long)wd.nFileSizeLow);
            // dwLowDateTime is a signed int in ComTypes.FILETIME, so it is cast to uint first;
            // otherwise a low half with its top bit set would be sign-extended and corrupt the
            // high 32 bits.
            date = DateTime.FromFileTime(((long)wd.ftLastWriteTime.dwHighDateTime << 32) + (long)(uint)wd.ftLastWriteTime.dwLowDateTime).ToString();
        }

        /// <summary>
        /// Expects a List&lt;BaseItem&gt;, so it can be passed as a thread start parameter. Folders
        /// get only the date, files get both date and size, and other item types are looked up but
        /// left unchanged.
        /// </summary>
        private void GetItemSizeDate(object parameter)
        {
            string size = "";
            string date = "";
            List<BaseItem> its = parameter as List<BaseItem>;
            foreach (BaseItem item in its)
            {
                this.SetFileSizeDate(item.ItemPath, out size, out date);
                if (item is FolderItem)
                {
                    item.Date = date;
                }
                else if (item is FileItem)
                {
                    item.Date = date;
                    item.Size = size;
                }

            }
        }
        /// <summary>
        /// Iterator, so nothing runs until the tree control enumerates the result. An empty path
        /// yields the single root. The root's children are special items, then logical drives, then
        /// mapped drives not already listed. Any other node yields its folders, then its files,
        /// each sorted by name.
        /// </summary>
        public IEnumerable GetChildren(TreePath treePath)
        {
            _itemsToRead = new List<BaseItem>();

            // Reloaded on every expansion, so edits to the exclusion files show up the next time a
            // node is opened.
            GetExcludedPaths();

            bool exists = false;
            if (treePath.IsEmpty())
            {
                RootItem item = new RootItem(RootStr);
                item.IsRoot = true;
                yield return item;
            }
            else if (treePath.LastNode is RootItem)
            {
                BaseItem node = treePath.LastNode as BaseItem;
                List<SpecialItem> spclitems = new List<SpecialItem>();
                List<DirectoryItem> dirlist = new List<DirectoryItem>();

                // Trailing backslashes are trimmed so "C:\Docs\" and "C:\Docs" give the same
                // special item path; entries that become empty are skipped.
                List<string> strtemp = Util.GetDefaultBackupset();

                foreach(string spclpath in strtemp)
                {
                    string str1 = spclpath.TrimEnd(new char[] { '\\' });
                    if (!string.IsNullOrEmpty(str1))
                        spclitems.Add(new SpecialItem(str1, null, str1) { IsExcluded=CheckIfExcluded(str1)});
                }
               
                this.SpclItems.AddRange(spclitems);
                foreach (BaseItem item in spclitems)
                {
                    yield return item;
                }


                // This query is deferred, so GetDrives runs again on each Contains call in the
                // loop below; the mapped-drive query is materialized once with ToList.
                var cddrives  =  from System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives()
                                 where drive.DriveType == System.IO.DriveType.CDRom
                                 select drive.Name;
                var mappeddrives =  (from System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives()
                                     where drive.DriveType == System.IO.DriveType.Network
                                     select drive.Name).ToList<string>();
                foreach (string item in System.Environment.GetLogicalDrives())
                {
                    exists = CheckIfExcluded(item);
                    DirectoryItem dItem = new DirectoryItem(item, node) { IsExcluded = exists };
                    if (cddrives.Contains(item))
                    {
                        // Image 5 marks CD drives; mapped drives get image 4 below.
                        dItem.ImageIndex = 5;
                    }
                    dirlist.Add(dItem);
                    yield return dItem;

                }
                // Network drives that also appear among the logical drives are taken out of
                // mappeddrives. Only the remaining ones get their own node, so no drive is listed
                // twice.
                if (this.bshowmappeddrives)
                {
                    List<BaseItem> maplist = new List<BaseItem>();
                    foreach (BaseItem it in dirlist)
                    {
                        if (mappeddrives.Contains(it.ItemPath))
                        {
                            maplist.Add(it);
                            mappeddrives.Remove(it.ItemPath);
                        }
                    }
                    for (int i = 0; i < mappeddrives.Count; i++)
                    {
                        DirectoryItem dItem = new DirectoryItem(mappeddrives[i], node, 4) { IsExcluded = exists };
                        dirlist.Add(dItem);
                        yield return dItem;
                    }

                    // This runs after these items have already been yielded. Because BaseItem is a
                    // reference type, the consumer sees image 4 only if it reads ImageIndex after
                    // this point.
                    foreach (BaseItem bitem in maplist)
                    {
                        bitem.ImageIndex = 4;
                    }
                }
            }
            else
            {
                List<BaseItem> lstStringFiles = new List<BaseItem>();
                List<BaseItem> lstfiles = new List<BaseItem>();

                BaseItem node = treePath.LastNode as BaseItem;
                if (node != null)
                {
                    try
                    {
                        // The order is fixed: GetFilesFolders reads index 0 as the folder list, 1
                        // as the node and 2 as the file list, and fills both lists in place.
                        ArrayList al = new ArrayList();
                        al.Add(lstStringFiles);
                        al.Add(node);
                        al.Add(lstfiles);
                        Thread getfilesfoldr = new Thread(GetFilesFolders);
                        getfilesfoldr.Start(al);
                        // Polls every 10 ms and pumps Windows messages, so the UI keeps responding
                        // while the worker lists the folder. This call does not return until the
                        // thread ends.
                        while (getfilesfoldr.IsAlive)
                        {
                            System.Threading.Thread.Sleep(10);
                            Application.DoEvents();
                        }
                    }
                    catch (Exception)
                    {
                    }


                    // Folders and files are sorted by name separately and then joined, so all
                    // folders come before all files.
                    lstStringFiles = lstStringFiles.OrderBy(item=>item.Name).ToList();
                    lstfiles = lstfiles.OrderBy(lstItem => lstItem.Name).ToList();
                    lstStringFiles.AddRange(lstfiles);
                    this._itemsToRead.AddRange(lstStringFiles);
                    IDComponent.Utility.Util objUtil;
                    objUtil = new IDComponent.Utility.Util(IDComponent.Utility.Util.GetLocalPath(), Application.StartupPath);
                    foreach (BaseItem item in lstStringFiles)
                    {
                        Func<string, bool> isexcptnfld = null;
                        Func<string, bool> isexcptnfl = null;
                        if (item is FolderItem)
                        {
                            // A folder is excluded if its full path is in the exact lists or if
                            // any partial folder pattern matches it through
                            // IsItemMatchingWithRegEx, with the pattern as first argument. The
                            // lambda captures the loop item, so each item is tested against its
                            // own path.
                            if (CheckIfExcluded(item.ItemPath) || excludedpartialfolders.Any(isexcptnfld = (strpath) => objUtil.IsItemMatchingWithRegEx(strpath, item.ItemPath)))
                                item.IsExcluded = true;
                            // IsDedup depends only on UserName, so every child of one expansion
                            // gets the same value.
                            if(IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(UserName))
                                {
                                    item.IsDedup = true;
                                }
                                else
                                {
                                    item.IsDedup = false;
                                }
                        }
                        else if (item is FileItem)
                        {
                            // Files use the same exact-path test but are matched against the
                            // partial file patterns instead of the folder patterns.
                            if (CheckIfExcluded(item.ItemPath) || excludedpartialfiles.Any(isexcptnfl = (strpath) => objUtil.IsItemMatchingWithRegEx(strpath, item.ItemPath)))
                                item.IsExcluded = true;
                            if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(UserName))
                             {
                                    item.IsDedup = true;
                                }
                                else
                                {
                                    item.IsDedup = false;
                                }
                        }
                        yield return item;
                    }
                }
            }

        }



        #region Methods
        /// <summary>
        /// Runs on the worker thread started by GetChildren. It first adds the node's real entries
        /// to the shared folder and file lists, then adds IsMissing placeholders for backup-set
        /// paths under the node that no longer exist. Any exception is written to the trace and
        /// ends the work, leaving whatever was added so far.
        /// </summary>
        private void GetFilesFolders(object parameter)
        {
            try
            {
                ArrayList al = parameter as ArrayList;
                List<BaseItem> dirnames = al[0] as List<BaseItem>;

                BaseItem node = al[1] as BaseItem;
                List<string> dirpaths = new List<string>() { };

                List<BaseItem> lstfiles = al[2] as List<BaseItem>;

                // The regular set and the mapped-drive set are both read from the user's folder
                // under IBCOMMON, and their lines are merged into one list. Either file may be
                // absent.
                string bkpsetpath = Util.GetLocalPath() + IBCOMMON + "\\" + UserName + "\\" + BkpSetFileName + ".txt";
                string bkpsetpath_map = Util.GetLocalPath() + IBCOMMON + "\\" + UserName + "\\" + MappedBkpSetFileName + ".txt";

                if (File.Exists(bkpsetpath))
                {
                    dirpaths = File.ReadAllLines(bkpsetpath).ToList();
                }
                if (File.Exists(bkpsetpath_map))
                {
                    dirpaths.AddRange(File.ReadAllLines(bkpsetpath_map).ToList());
                }
                
                foreach (FileData fdata in FastDirectoryEnumerator.EnumerateFiles(node.ItemPath))
                {
                    if (this.CancelThreads)
                        break;
                    // Skips the "." and ".." entries, and entries whose attributes equal exactly
                    // Hidden, System and Directory together. An entry with any other mix of those
                    // flags is still listed.
                    if (!fdata.Name.Equals(".") && fdata.Name != ".." && fdata.Attributes != (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory))
                    {
                        if ((fdata.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                        {
                            dirnames.Add(new FolderItem(fdata.Path, node));
                        }
                        else
                        {
                            lstfiles.Add(new FileItem(fdata.Path, node));
                        }
                    }
                }

                // The set's paths and the node's are compared with one separator, as a set may
                // hold '/' paths.
                string nodePath = node.ItemPath.Replace('/', '\\');
                // Backup set lines ending in "\" are treated as folders and all others as files.
                // Only paths that no longer exist on disk are considered.
                foreach (string path in dirpaths)
                {
                    if (path.EndsWith("\\"))
                    {
                        if (!Directory.Exists(path))
                        {
                            string strpath = path.Substring(0, path.Count() - 1).Replace('/', '\\');
                            // Only paths strictly below the node qualify; comparing with the node
                            // path plus one separator keeps "C:\Data2\x" from matching the node
                            // "C:\Data".
                            if (strpath.StartsWith(nodePath.TrimEnd('\\') + "\\") && strpath != nodePath)
                            {
                                // Keeps only the first segment below the node. For node "C:\Data"
                                // and entry "C:\Data\A\B\", this gives "A\B" and then "\A\", so
                                // only the immediate child A becomes a placeholder.
                                strpath = strpath.Substring(node.ItemPath.Length);
                                if (strpath.StartsWith("\\"))
                                {
                                    strpath = strpath.Substring(1, strpath.Length - 1);
                                }

                                if (strpath.Contains("\\"))
                                {
                                    strpath = "\\" + strpath.Substring(0, strpath.IndexOf("\\") + 1);
                                }
                                else
                                {
                                    strpath = "\\" + strpath;
                                }

                                // For the example above, the placeholder is added only if
                                // "C:\Data\A\" is missing. The resulting path is "C:\Data\A" after
                                // the trailing separator is trimmed.
                                if (!Directory.Exists(node.ItemPath + strpath))
                                {
                                    string fullpath;
                                    if (node.ItemPath.EndsWith("\\"))
                                    {
                                        fullpath = node.ItemPath.Substring(0, node.ItemPath.Length - 1);
                                    }
                                    else
                                        fullpath = node.ItemPath;
                                    fullpath = fullpath + strpath;
                                    if (fullpath.EndsWith("\\"))
                                    {
                                        fullpath = fullpath.Substring(0, fullpath.Length - 1);
                                    }
                                    List<BaseItem> lst = new List<BaseItem>();
                                    lst = dirnames.Where(x => x.ItemPath == fullpath).ToList();

                                    // A placeholder is not added when a folder with the same path
                                    // is already in the list, so several missing entries under the
                                    // same child give one node.
                                    if (lst.Count == 0)
                                    {
                                        dirnames.Add(new FolderItem(fullpath, node) { IsMissing = true });
                                    }

                                }
                            }
                        }

                    }

                    else if(!File.Exists(path))
                    {
                        string strfilepath = path.Replace('/', '\\');

                        // Missing file entries are reduced the same way: a direct child file gives
                        // "\f.txt", and a deeper file gives its first folder segment, such as
                        // "\A\".
                        if (strfilepath.StartsWith(nodePath.TrimEnd('\\') + "\\") && strfilepath != nodePath)
                        {
                            strfilepath = strfilepath.Substring(node.ItemPath.Length);
                            if (strfilepath.StartsWith("\\"))
                            {
                                strfilepath = strfilepath.Substring(1, strfilepath.Length - 1);
                            }

                            if (strfilepath.Contains("\\"))
                            {
                                strfilepath = "\\" + strfilepath.Substring(0, strfilepath.IndexOf("\\") + 1);
                            }
                            else
                            {
                                strfilepath = "\\" + strfilepath;
                            }

                            // A direct child file is added as a missing FileItem if it does not
                            // exist. A first-level folder segment is added as a missing FolderItem
                            // only if that folder is itself gone.
                            if (!Directory.Exists(node.ItemPath + strfilepath) || !strfilepath.EndsWith("\\"))
                            {
                                if (!strfilepath.EndsWith("\\"))
                                {
                                    if (!File.Exists(node.ItemPath + strfilepath))
                                        lstfiles.Add(new FileItem(node.ItemPath + strfilepath, node) { IsMissing = true });
                                }
                                else
                                {
                                    string lastpath;
                                    if (node.ItemPath.EndsWith("\\"))
                                    {
                                        lastpath = node.ItemPath.Substring(0, node.ItemPath.Length - 1);
                                    }
                                    else
                                        lastpath = node.ItemPath;
                                    lastpath = lastpath + strfilepath;
                                    if (lastpath.EndsWith("\\"))
                                    {
                                        lastpath = lastpath.Substring(0, lastpath.Length - 1);
                                    }

                                    List<BaseItem> lst = new List<BaseItem>();
                                    lst = dirnames.Where(x => x.ItemPath == lastpath).ToList();

                                    if (lst.Count == 0)
                                    {
                                        dirnames.Add(new FolderItem(lastpath, node) { IsMissing = true });
                                    }
                                }
                            }

                        }
                    }

                }
            }
            catch (Exception e)
            {
               // Uses the instance Util created in the constructor; the exception is only traced,
               // and GetChildren still yields the items gathered so far.
               objUtil.Write_Trace(e.ToString());
            }

        }


        /// <summary>
        /// Only file items are leaves, so roots, drives, special items and folders always show as
        /// expandable.
        /// </summary>
        public bool IsLeaf(TreePath treePath)
        {
            return treePath.LastNode is FileItem;
        }

        /// <summary>
        /// True only for the single RootItem that GetChildren yields for the empty path.
        /// </summary>
        public bool IsRoot(TreePath treePath)
        {
            return treePath.LastNode is RootItem;
        }

        #endregion

        #region Events

        public event EventHandler<TreeModelEventArgs> NodesChanged;
        public event EventHandler<TreeModelEventArgs> NodesInserted;
        public event EventHandler<TreeModelEventArgs> NodesRemoved;
        public event EventHandler<TreePathEventArgs> StructureChanged;

        #endregion

    }
}
