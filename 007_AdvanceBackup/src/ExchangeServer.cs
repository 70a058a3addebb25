/*
 * Collects Exchange Server details for a backup tool and turns backup sets into restore settings,
 * mostly through INI-style profile files. GetExchangeVersionInfo derives a release year from a
 * file version and stores it. IsExchange and the three Fill methods query the native ExchangeAPI
 * library for storage groups and databases and write them to ExchTreeInfo.ini; FillExchangeview
 * also returns them in a Hashtable. ReadExchnageBackupIni reads a backup set's ExchBackupINI.ini
 * into a table of group names and chSep-joined database lists, and WriteExchangeProfile walks that
 * shape, using GetFolderSizeitems to list the backed-up files, and writes ExchRestoreINI.ini.
 * ExchSrvrRestore starts a version-specific restore program and reads back its status;
 * sExchangeVersion holds a year after GetExchangeVersionInfo but the native status after
 * IsExchange, which every Fill method runs first and tests for 1.
 */
namespace AdvanceBackup
{

    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;

    internal class ExchangeServer
    {

        public const int MAX_PATH = 3072;

        public const int MAX_ALTERNATE = 14;
        /// <summary>
        /// Win32 returns a handle value of -1 when FindFirstFile fails. GetFolderSizeitems compares
        /// against this value and resets its handle to it after FindClose, so a handle is closed
        /// only once.
        /// </summary>
        private nint INVALID_HANDLE_VALUE = new System.IntPtr(-1);

        /// <summary>
        /// Entry points of the native ExchangeAPI library. Their long results are used as status
        /// codes: the Fill methods take 0 from GetServerName and GetBackupRestoreRegistered as
        /// success, and IsExchange treats 0 from IsExchangeInstalled as no Exchange.
        /// </summary>
        [DllImport("ExchangeAPI.dll", EntryPoint = "IsExchangeInstalled")]
        private static extern long IsExchangeInstalled();

        [DllImport("ExchangeAPI.dll", EntryPoint = "FreeExchangeDll")]
        private static extern bool FreeExchangeDll();

        [DllImport("ExchangeAPI.dll", EntryPoint = "LoadExchangeDll")]
        private static extern bool LoadExchangeDll();

        [DllImport("ExchangeAPI.dll", EntryPoint = "SetPrivilegeBkp")]
        private static extern bool SetPrivilegeBkp();

        [DllImport("ExchangeAPI.dll", EntryPoint = "ReleasePrivilege")]
        private static extern bool ReleasePrivilege();

        /// <summary>
        /// The LPWStr string parameters here and below are used as output buffers. Callers pass
        /// strings padded with spaces to a fixed length, then read the native result back from the
        /// same variable and trim the spaces and NULs.
        /// </summary>
        [DllImport("ExchangeAPI.dll", EntryPoint = "GetServerName")]
        private static extern long GetServerName([MarshalAs(UnmanagedType.LPWStr)] string wszServername);

        [DllImport("ExchangeAPI.dll", EntryPoint = "GetBackupRestoreRegistered")]
        private static extern long GetBackupRestoreRegistered([MarshalAs(UnmanagedType.LPWStr)] string wszServername, [MarshalAs(UnmanagedType.LPWStr)] string wszRegisterApps);

        [DllImport("ExchangeAPI.dll", EntryPoint = "GetInstanceNames")]
        private static extern long GetInstanceNames([MarshalAs(UnmanagedType.LPWStr)] string wszServername, [MarshalAs(UnmanagedType.LPWStr)] string wszAnnotation, [MarshalAs(UnmanagedType.LPWStr)] string wszInstancenames);

        [DllImport("ExchangeAPI.dll", EntryPoint = "GetDatabaseDisplaynames")]
        private static extern long GetDatabaseDisplaynames([MarshalAs(UnmanagedType.LPWStr)] string wszServername, [MarshalAs(UnmanagedType.LPWStr)] string wszAnnotation, [MarshalAs(UnmanagedType.LPWStr)] string wszInstancenames, [MarshalAs(UnmanagedType.LPWStr)] string wszDatabasename);

        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// Each of these strings is looked up by key once, when the type is first used, and names
        /// an executable, INI file or section used below. IBWININI comes from the key
        /// IBWINIDRIVEINI.
        /// </summary>
        private static string IBIDSYSTEMSTATE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSYSTEMSTATE");
        private static string IB_ID_SQLBACKUPEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_SQLBACKUPEXE");
        private static string IB_ID_SQLDBLISTEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_SQLDBLISTEXE");
        private static string IB_ID_SHAREPOINTEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_SHAREPOINTEXE");
        private static string IB_ID_EXCHBKP64EXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP64EXE");
        private static string IB_ID_EXCHBKP2010EXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2010EXE");
        private static string IB_ID_EXCHBKP2013EXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2013EXE");
        private static string IB_ID_EXCHBKPEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKPEXE");
        private static string IB_ID_EXCHBRICKEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_EXCHBRICKEXE");
        private static string ELMERA_BRIVEDOR_REGEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERA_BRIVEDOR_REGEXE");
        private static string IB_ID_SYSTEMBKPEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE");
        private static string IBIDEXCHBRICKBKSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKBKSET");
        private static string IBIDEXCHBRICKINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKINI");
        private static string ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        private static string IBIDEXCHBRICK = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDEXCHBRICK");
        private static string ELMERAIDRIVEEXCHBACKUPSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVEEXCHBACKUPSET");
        private static string IBIDSYSTEMSTATEDATA = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSYSTEMSTATEDATA");
        private static string IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        private static string IBWININI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

        /// <summary>
        /// Data folder from Util.GetLocalPath, and the base folder for the IBCOMMON profile files,
        /// the IBWININI file and ExchTreeInfo.ini. WriteExchangeProfile reloads it on each call.
        /// </summary>
        public string IBLocalpath;

        /// <summary>
        /// Holds one of two kinds of value: a release year such as 2010 after
        /// GetExchangeVersionInfo, or the raw IsExchangeInstalled status after IsExchange. A
        /// version prefix that the year table does not match leaves it unchanged.
        /// </summary>
        public long sExchangeVersion;

        /// <summary>
        /// Server name with its padding and NULs trimmed, set by the Fill methods when
        /// GetServerName returns 0.
        /// </summary>
        private string sExchangeServerName;

        /// <summary>
        /// Sets IBLocalpath, which every method passes to the Util instances it creates.
        /// </summary>
        public ExchangeServer()
        {
            IBLocalpath = IDComponent.Utility.Util.GetLocalPath();
        }

        /// <summary>
        /// Derives the Exchange release from the first three characters of a file version and
        /// writes it as ExchVersion to the IBWININI file in IBLocalpath, under section
        /// ELMERAIDRIVE. Any exception is caught and ignored, for example a FileVersion shorter
        /// than three characters, so the profile keys may then go unwritten.
        /// </summary>
        public void GetExchangeVersionInfo()
        {
            try
            {
                // First source: exifs.sys in the Drivers folder under the system directory. The
                // backslash check keeps the folder and the file name separated.
                string path = System.Environment.SystemDirectory;
                if (!path.EndsWith("\\")) path += '\\';
                path += "Drivers\\exifs.sys";
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
                string fileVersion = "";
                string spVersion = "";
                if (File.Exists(path))
                {
                    FileVersionInfo version = FileVersionInfo.GetVersionInfo(path);
                    fileVersion = version.FileVersion;
                    // Only the first three characters are kept. For example "6.5.7638.1" gives
                    // "6.5" and "14.03.0123.4" gives "14."; the branches below compare this
                    // prefix.
                    fileVersion = fileVersion.Substring(0, 3);
                }
                else //Check for OS
                {
                    OperatingSystem os = System.Environment.OSVersion;
                    string vrs = os.Version.ToString();
                    System.Convert.ToInt32(vrs.Substring(0, 1));
                    string bupPath = "";
                    // Fallback when the driver file is absent: the esebcli2 value under
                    // BackupRestore\DllPaths in HKLM, read as a DLL path whose version is taken
                    // the same way. If the value is missing, bupPath stays empty, File.Exists is
                    // false and fileVersion stays empty.
                    object resValue = IDComponent.Utility.Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "SYSTEM\\CurrentControlSet\\Control\\BackupRestore\\DllPaths", "esebcli2");
                    if (resValue != null)
                    {
                        bupPath = resValue.ToString();
                    }
                    if (File.Exists(bupPath))
                    {
                        FileVersionInfo version = FileVersionInfo.GetVersionInfo(bupPath);
                        fileVersion = version.FileVersion;
                        fileVersion = fileVersion.Substring(0, 3);
                    }

                }
                // Maps the prefix to a year: "6.0" to 2000, "6.5" to 2003, a leading "8" or "08"
                // to 2007, "14" to 2010, and both "15" and "16" to 2013. Any other prefix writes
                // "0" and leaves sExchangeVersion unchanged. For example "8.1" reaches the 2007
                // branch through its first character.
                if (!string.IsNullOrEmpty(fileVersion))
                {
                    if (fileVersion == "6.0")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2000");
                        sExchangeVersion = System.Convert.ToInt32("2000");
                    }
                    else if (fileVersion == "6.5")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2003");
                        sExchangeVersion = System.Convert.ToInt32("2003");
                    }
                    else if (fileVersion.Substring(0, 1) == "8" || fileVersion.Substring(0, 2) == "08")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2007");
                        sExchangeVersion = System.Convert.ToInt32("2007");
                    }
                    else if (fileVersion.Substring(0, 2) == "14")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2010");
                        sExchangeVersion = System.Convert.ToInt32("2010");
                    }
                    else if (fileVersion.Substring(0, 2) == "15")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2013");
                        sExchangeVersion = System.Convert.ToInt32("2013");
                    }
                    else if (fileVersion.Substring(0, 2) == "16")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2013");
                        sExchangeVersion = System.Convert.ToInt32("2013");
                    }
                    else
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "0");
                    }
                }
                else
                {
                    // Neither file gave a version, so ExchVersion is written as "0".
                    util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "0");
                }
                util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchSPNo", spVersion);
            }
            catch (System.Exception e)
            {

            }
        }

        /// <summary>
        /// Returns the folder part of a path with its backslash, e.g. "C:\a\b.ini" gives "C:\a\", the
        /// folder to which the profile readers join a file name. A path with no backslash gives "".
        /// </summary>
        public string GetEndIndex(string sPath)
        {
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
            try
            {
                // A null sPath throws here and is caught below. It gives "" just as a path with no
                // backslash does.
                int iPos = sPath.LastIndexOf('\\');
                return sPath.Substring(0, iPos + 1);
            }
            catch (System.Exception ex)
            {
                util.Write_Trace("Error in  GetEndIndex reason " + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Builds ExchRestoreINI.ini in the data folder from the backed-up folder tree. Storage groups are
        /// numbered SG1..SGn (NOSG), and each group's databases are numbered DB1..DBn (NODB). nStgCount
        /// is a ref counter that keeps counting across calls.
        /// </summary>
        public void WriteExchangeProfile(ref System.Collections.Hashtable Exchgangeinfo, string m_Folderpath, string Storagepath, int nversion, ref int nStgCount, ref int dbcount)
        {
            // Expects Exchgangeinfo keyed by storage-group or server name, each value a
            // chSep-joined list of database names as ReadExchnageBackupIni builds it. Storagepath
            // holds chSep-joined "group\database" entries. Any exception ends the method silently
            // and keeps whatever was already written.
            try
            {
                System.Collections.Generic.List<string> DBLists = new System.Collections.Generic.List<string>();
                System.Collections.Hashtable IBDStoreChk = new System.Collections.Hashtable();
                System.Collections.Hashtable IBDBChk = new System.Collections.Hashtable();
                string[] tempstr = Storagepath.Split(IDComponent.Utility.Util.chSep);

                IBLocalpath = IDComponent.Utility.Util.GetLocalPath();

                // Both copies of ExchRestoreINI.ini are deleted, so the file holds only what this
                // call writes. nStgCount is not reset, so the SG numbers written start at the
                // caller's value plus one.
                IDComponent.Utility.Util.Delete(false, IBLocalpath + "\\IBCOMMON\\" + "\\ExchRestoreINI.ini");
                IDComponent.Utility.Util.Delete(false, System.Windows.Forms.Application.StartupPath + "\\IBCOMMON\\" + "\\ExchRestoreINI.ini");
                for (int i1 = 0; i1 < tempstr.Length; i1++)
                {
                    string storageGroup = "";
                    if (tempstr[i1] != string.Empty)
                    {
                        // The group is the text before the first backslash, e.g. "SG1\Mail" gives
                        // "SG1". An entry with no backslash makes IndexOf return -1, so Substring
                        // throws and the outer catch ends the whole method.
                        int index = tempstr[i1].IndexOf("\\");
                        storageGroup = tempstr[i1].Substring(0, index);
                        IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);

                        System.Collections.Generic.List<string> enumFiles = new System.Collections.Generic.List<string>();
                        // Lists every file under m_Folderpath recursively. The listing is rebuilt
                        // for each Storagepath entry.
                        GetFolderSizeitems(m_Folderpath, "*.*", false, ref enumFiles);
                        util.Write_Trace("File List : " + string.Join("+", enumFiles.ToArray()) + "\r\nApp data path : " + this.IBLocalpath);

                        int nIndex = m_Folderpath.IndexOf(ELMERAIDRIVEEXCHBACKUPSET);
                        System.Collections.Generic.List<string> dbStrgLst = new System.Collections.Generic.List<string>();
                        // For each table key, looks for backed-up files whose path starts with
                        // m_Folderpath plus that key, and only a key equal to this entry's group
                        // goes further. Keys are unique and every branch after dbStrgLst.Add
                        // breaks, so dbStrgLst ends up holding at most this one group.
                        foreach (string item in Exchgangeinfo.Keys)
                        {
                            var strCheck = m_Folderpath + item;
                            for (int i = 0; i < enumFiles.Count; i++)
                            {
                                // This is a plain prefix test on the full path. With m_Folderpath
                                // "D:\Set\" and key "SG1", the file "D:\Set\SG1\Priv1.edb"
                                // matches.
                                if (enumFiles[i].Length >= strCheck.Length && enumFiles[i].Substring(0, strCheck.Length) == strCheck)
                                {
                                    if (storageGroup.IndexOf('\\') > 0)
                                        storageGroup = storageGroup.Substring(0, storageGroup.IndexOf('\\'));
                                    if (storageGroup == item)
                                    {
                                        //check if it is already  added The DB tl

                                        object obj = IBDStoreChk[item];
                                        // The first time a group is seen in this call, it takes
                                        // the next SG number and NOSG is set to that number, so
                                        // NOSG equals the last group number written. For 2007 the
                                        // same keys are also written to the copy under the startup
                                        // folder.
                                        if (obj == null)
                                        {
                                            IBDStoreChk.Add(item, item);

                                            //Call function to write the Backup path

                                            //2007 exch
                                            nStgCount = nStgCount + 1;
                                            //for2007 exchg

                                            if (nversion == 2007)
                                            {
                                                util.WriteUserProfile(System.Windows.Forms.Application.StartupPath, "\\IBCOMMON\\" + "ExchRestoreINI.ini", "RESTORE INFORMATION", "NOSG", nStgCount.ToString());
                                                util.WriteUserProfile(System.Windows.Forms.Application.StartupPath, "\\IBCOMMON\\" + "ExchRestoreINI.ini", "RESTORE INFORMATION", "SG" + nStgCount.ToString(), item);
                                            }

                                            util.Write_Trace("App data path1 : " + this.IBLocalpath);
                                            util.WriteUserProfile(this.IBLocalpath, "\\IBCOMMON\\" + "ExchRestoreINI.ini", "RESTORE INFORMATION", "NOSG", nStgCount.ToString());
                                            util.WriteUserProfile(this.IBLocalpath, "\\IBCOMMON\\" + "ExchRestoreINI.ini", "RESTORE INFORMATION", "SG" + nStgCount.ToString(), item);
                                        }

                                        dbStrgLst.Add(item);

                                        // Check the log files path
                                        if (obj != null)
                                            break;
                                        // The log folder is the matched prefix plus a Log Files
                                        // folder: "D:\Set\SG1" gives "D:\Set\SG1\\Log Files\\",
                                        // since the regular literal puts doubled backslashes
                                        // around the name. If the folder is absent, no LOG PATH is
                                        // written.
                                        string sLogChk = enumFiles[i].Substring(0, strCheck.Length) + "\\\\Log Files\\\\";
                                        if (System.IO.Directory.Exists(sLogChk) == false)
                                            break;
                                        //write the log path to the ib common

                                        //Fr 2007 exch
                                        if (nversion == 2007)
                                        {
                                            // For 2007 the LOG PATH goes only to the
                                            // startup-folder copy. Other versions write it only to
                                            // the IBLocalpath copy.
                                            util.WriteUserProfile(System.Windows.Forms.Application.StartupPath, "\\IBCOMMON\\" + "\\ExchRestoreINI.ini", "RST OF->" + item, item + "->LOG PATH", sLogChk);
                                            break;
                                        }

                                        util.WriteUserProfile(this.IBLocalpath, "\\IBCOMMON\\" + "\\ExchRestoreINI.ini", "RST OF->" + item, item + "->LOG PATH", sLogChk);
                                        break;
                                    }
                                }
                            }
                        }

                        //Now get the databse names
                        for (int i = 0; i < dbStrgLst.Count; i++)
                        {
                            // Second pass: compares each database name listed for the group with
                            // this Storagepath entry. Each match gets a numbered DB key and a
                            // backup path in the group's "RST OF->" section.
                            object obj = Exchgangeinfo[dbStrgLst[i]];
                            if (obj != null)
                            {
                                string str = obj.ToString();
                                string[] dbStr = str.Split(IDComponent.Utility.Util.chSep);
                                for (int j = 0; j < dbStr.Length; j++)
                                {
                                    if (dbStr[j] != "")
                                    {
                                        string chCheck = tempstr[i1];

                                        char chck = '\b';
                                        // A doubled backslash in the entry is replaced by a
                                        // backspace character, so "SG1\\DB" can no longer match
                                        // "SG1\DB". An entry with single backslashes is left
                                        // unchanged.
                                        string temp = chCheck.Replace(@"\\", chck.ToString());

                                        string strChckDB = dbStrgLst[i] + "\\" + dbStr[j];
                                        string subStrDB = string.Empty;
                                        if (strChckDB.Length > temp.Length)
                                            subStrDB = strChckDB.Substring(0, temp.Length);
                                        // Matches when the entry equals "group\database" or is a
                                        // shorter prefix of it. Entry "SG1\Mail" matches the
                                        // databases "Mail" and "Mailbox2", and entry "SG1\"
                                        // matches every database of SG1.
                                        if (temp == strChckDB || subStrDB == temp)
                                        {
                                            string sDBChck = "";
                                            string Sectionvalue = "Status " + dbStrgLst[i];
                                            string keyVal = dbStr[j];
                                            // Reads the database's status from
                                            // ExchSystemPathRestore.ini in IBLocalpath\IBCOMMON.
                                            // Only an empty status or "cdoexmOffline" lets the
                                            // database be written; any other value is only traced.
                                            util.ReadUserProfile(IBLocalpath + "\\IBCOMMON\\", "ExchSystemPathRestore.ini", Sectionvalue, keyVal, ref sDBChck);
                                            if (sDBChck == "cdoexmOffline" || sDBChck == "")
                                            {
                                                string DBNameCheck = dbStrgLst[i] + "\\" + dbStr[j];
                                                string subStrDBName = string.Empty; ;
                                                if (strChckDB.Length > temp.Length)
                                                    subStrDBName = strChckDB.Substring(0, temp.Length);
                                                if (temp == DBNameCheck || subStrDBName == temp)
                                                {
                                                    // IBDBChk is keyed by the entry text, not by the
                                                    // database. An entry that prefix-matches several
                                                    // databases therefore writes only the first of them,
                                                    // in the order the names appear in the table value.
                                                    object objInfo = IBDBChk[temp];
                                                    if (objInfo == null)
                                                    {
                                                        IBDBChk.Add(temp, temp);

                                                        //Call function to write the Backup path

                                                        // Each storage group numbers its own databases from 1.
                                                        dbcount = DBLists.FindAll(db => db.StartsWith(dbStrgLst[i] + "\\")).Count + 1;
                                                        // Worked numbers: the entries "SG1\A" and then
                                                        // "SG1\B" give DB1=A with NODB=1, then DB2=B with
                                                        // NODB=2, because each database joins DBLists after
                                                        // its keys are written. NODB is rewritten each time,
                                                        // so it ends at the group's count. BKP PATH is
                                                        // m_Folderpath + group + "\" + database + "\".
                                                        util.WriteUserProfile(this.IBLocalpath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + dbStrgLst[i], "NODB", dbcount.ToString());
                                                        util.WriteUserProfile(this.IBLocalpath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + dbStrgLst[i], dbStr[j] + "->BKP PATH", m_Folderpath + dbStrgLst[i] + "\\" + dbStr[j] + "\\");
                                                        util.WriteUserProfile(this.IBLocalpath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + dbStrgLst[i], "DB" + dbcount.ToString(), dbStr[j]);

                                                        DBLists.Add(dbStrgLst[i] + "\\" + dbStr[j]);

                                                        // The marker file name is joined to the database
                                                        // name with no separator, e.g.
                                                        // "D:\Set\SG1\MailibCdoexM.dll.offline". If the file
                                                        // exists, cdoexmOffline is written to the
                                                        // startup-folder copy of ExchSystemPathRestore.ini,
                                                        // while the status check above reads the IBLocalpath
                                                        // copy.
                                                        string fullname = m_Folderpath + dbStrgLst[i] + "\\" + dbStr[j] + "ibCdoexM.dll.offline";
                                                        System.IO.FileInfo ibExcF = new System.IO.FileInfo(fullname);
                                                        if (ibExcF.Exists)
                                                        {
                                                            util.WriteUserProfile(System.Windows.Forms.Application.StartupPath + "\\IBCOMMON\\", "ExchSystemPathRestore.ini", "Status " + dbStrgLst[i], dbStr[j], "cdoexmOffline");
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                util.Write_Trace("Unable Reastore the Database");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {

            }
        }

        /// <summary>
        /// Appends to m_enumFiles the full paths of entries matching SearchCriteria under
        /// sEnumPath. It recurses into every subfolder that the same pattern finds.
        /// WriteExchangeProfile calls it with bFile false and "*.*". Any exception stops the walk
        /// and is ignored, so the list may be partial.
        /// </summary>
        public void GetFolderSizeitems(string sEnumPath, string SearchCriteria, bool bFile, ref System.Collections.Generic.List<string> m_enumFiles)
        {
            System.IntPtr Handle = new System.IntPtr(-1);
            string RetString = "";
            IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA FindFileData = new IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA();
            bool Ret = false;
            string strPath = "";
            string SearchCrit = "";
            string EnumPath = "";
            string sLongPathPrefix = @"\\?\";
            int sleeperCnt = 0;
            try
            {
                // With bFile true the search pattern is the folder plus "\*.", and SearchCriteria
                // is not used.
                if (bFile == true)
                {
                    EnumPath = sEnumPath + "\\*.";
                }
                else
                {
                    EnumPath = sEnumPath;
                }

                if (bFile == false)
                {
                    // A single letter is taken as a drive, so "D" becomes "D:\". Otherwise a
                    // trailing backslash is ensured so that names can be appended directly.
                    if (EnumPath.Length == 1)
                        EnumPath = (EnumPath + ":\\");
                    if (!EnumPath.EndsWith("\\"))
                        EnumPath = (EnumPath + "\\");
                    // For example "D:\Set" with "*.*" gives "D:\Set\*.*" followed by a NUL
                    // character.
                    SearchCrit = (EnumPath + SearchCriteria + '\0');
                }
                else
                {
                    SearchCrit = EnumPath;
                }
                // A search string longer than 240 characters gets the \\?\ prefix, which lets the
                // Win32 call take paths past the usual 260-character MAX_PATH limit.
                if (SearchCrit.Length > 240)
                {
                    Handle = IDComponent.Utility.UtilDeclare.FindFirstFile((sLongPathPrefix + SearchCrit), ref FindFileData);
                }
                else
                {
                    Handle = IDComponent.Utility.UtilDeclare.FindFirstFile(SearchCrit, ref FindFileData);
                }

                if (Handle != INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        // Sleeps once for every entry returned, so the walk takes at least one
                        // sleep per file or folder. sleeperCnt only counts up to 10 and then
                        // resets.
                        System.Threading.Thread.Sleep(1);
                        sleeperCnt = sleeperCnt + 1;
                        RetString = IDComponent.Utility.Util.StripNull(FindFileData.cFileName, false);
                        // Skipping "." and ".." keeps the recursion from re-entering the same
                        // folder or its parent.
                        if (RetString != "." && RetString != "..")
                        {
                            FindFileData.cFileName = IDComponent.Utility.Util.StripNull(FindFileData.cFileName, false);
                            // An empty name after stripping NULs goes straight to the next entry.
                            // In a do-while, continue jumps to the loop condition, so the Ret from
                            // this FindNextFile decides whether the walk goes on.
                            if (FindFileData.cFileName.CompareTo("") == 0)
                            {
                                Ret = IDComponent.Utility.UtilDeclare.FindNextFile(Handle, ref FindFileData);
                                continue;
                            }
                            if (bFile == false)
                            {
                                strPath = FindFileData.cFileName;
                            }
                            if (sleeperCnt % 10 == 0)
                            {
                                sleeperCnt = 0;
                            }
                            // Entries whose attributes cannot be read by path are left out.
                            // Folders recurse with EnumPath plus the name, and the recursive call
                            // adds the trailing backslash; files are added as EnumPath plus the
                            // name.
                            if (IDComponent.Utility.UtilDeclare.GetFileAttributes(EnumPath + strPath) != IDComponent.Utility.UtilDeclare.INVALID_FILE_ATTRIBUTES)
                            {
                                if (strPath != "" && (FindFileData.dwFileAttributes & FileAttributes.Directory) != 0)
                                {
                                    GetFolderSizeitems(EnumPath + strPath, SearchCriteria, bFile, ref m_enumFiles);
                                }
                                else
                                {
                                    m_enumFiles.Add(EnumPath + strPath);
                                }
                            }
                        }
                        Ret = IDComponent.Utility.UtilDeclare.FindNextFile(Handle, ref FindFileData);
                    } while (Ret == true);
                    // Closing resets Handle to the invalid value, so the check after the loop
                    // cannot close it a second time.
                    if (Handle != INVALID_HANDLE_VALUE)
                    {
                        IDComponent.Utility.UtilDeclare.FindClose(Handle);
                        Handle = INVALID_HANDLE_VALUE;
                    }
                }
                if (Handle != INVALID_HANDLE_VALUE)
                {
                    IDComponent.Utility.UtilDeclare.FindClose(Handle);
                    Handle = INVALID_HANDLE_VALUE;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads ExchBackupINI.ini from the folder of sIniFilePath into Exchgangeinfo and ignores
        /// the file-name part of that path. It sets sServername, and sets sExchVer only for a
        /// VSSBackup set. It handles three layouts: VSS_NOSPLIT, VSSBackup with a flat database
        /// list, and storage groups that each list their own databases. An error, such as a
        /// non-numeric count or a key already in the table, is traced and stops reading, keeping
        /// the entries added so far.
        /// </summary>
        public void ReadExchnageBackupIni(string sIniFilePath, ref string sServername, ref string sExchVer, ref System.Collections.Hashtable Exchgangeinfo)
        {
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
            try
            {
                string m_StrgGrp = string.Empty;
                string strDBNames = string.Empty;
                int NOSG;
                // Holds the folder of sIniFilePath, the same value that GetEndIndex passes to the
                // other reads.
                string m_IndexSectionName = GetEndIndex(sIniFilePath);
                // The server name comes from SNAME, or from SAName when SNAME is empty.
                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "Microsoft Exchange Server", "SNAME", ref m_StrgGrp);
                if (string.IsNullOrEmpty(m_StrgGrp))
                {
                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "Microsoft Exchange Server", "SAName", ref m_StrgGrp);
                }

                sServername = m_StrgGrp;
                m_StrgGrp = string.Empty;
                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "EXCHDB_BACKUP", "VSS_NOSPLIT", ref m_StrgGrp);
                // VSS_NOSPLIT "yes" (in any case, with spaces trimmed) means a single
                // "#"-separated DB value. "A#B##C" becomes chSep+"A"+chSep+"B"+chSep+"C", stored
                // under the server name, and the method returns without setting sExchVer.
                if (m_StrgGrp.Trim().ToLowerInvariant() == "yes")
                {
                    m_StrgGrp = string.Empty;
                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP Databases", "DB", ref m_StrgGrp);
                    if (!string.IsNullOrEmpty(m_StrgGrp))
                    {
                        string[] m_arrGrps = m_StrgGrp.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                        foreach (string m_str in m_arrGrps)
                        {
                            strDBNames = strDBNames + IDComponent.Utility.Util.chSep + m_str;
                        }
                        Exchgangeinfo.Add(sServername, strDBNames);
                    }
                    return;
                }
                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "Microsoft Exchange Server", "VSSBackup", ref m_StrgGrp);
                // A VSSBackup value of two or more characters selects the flat database-list
                // layout.
                if (m_StrgGrp.Length > 1)
                {
                    sExchVer = "VSSBackup";
                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP Databases", "NODB", ref m_StrgGrp);
                    // NODB must be numeric. An empty or other value makes Convert throw, and the
                    // catch traces it without adding anything.
                    NOSG = System.Convert.ToInt32(m_StrgGrp);
                    for (int i = 1; i <= NOSG; i++)
                    {
                        util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP Databases", "DB" + System.Convert.ToString(i), ref m_StrgGrp);
                        // Each name is put in front of the list, so DB1=A and DB2=B give
                        // "B"+chSep+"A"+chSep, which is the reverse of file order with a trailing
                        // separator.
                        strDBNames = m_StrgGrp + IDComponent.Utility.Util.chSep + strDBNames;
                    }
                    Exchgangeinfo.Add(sServername, strDBNames);
                }
                else
                {
                    string ssg = "";

                    string sDBList = "";
                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP STORAGE GROUPS", "NOSG", ref m_StrgGrp);
                    // With no NOSG value the method returns without adding anything, not even the
                    // server entry.
                    if (m_StrgGrp.Length < 1)
                        return;
                    int nOffSg = System.Convert.ToInt32(m_StrgGrp);
                    for (int i = 1; i <= nOffSg; i++)
                    {
                        util.ReadUserProfile(m_IndexSectionName, "ExchBackupINI.ini", "BACKEDUP STORAGE GROUPS", "SG" + System.Convert.ToString(i), ref m_StrgGrp);
                        // Group names of one character or none are skipped and are not added to
                        // ssg.
                        if (m_StrgGrp.Length <= 1)
                            continue;
                        ssg = ssg + IDComponent.Utility.Util.chSep + m_StrgGrp;
                        string StrNOdb = string.Empty;
                        string StrDBNOdb = "BKP INFO OF->" + m_StrgGrp;
                        string keyName = "NODB";
                        util.ReadUserProfile(m_IndexSectionName, "ExchBackupINI.ini", StrDBNOdb, keyName, ref StrNOdb);
                        sDBList = string.Empty;

                        //Fill DB list
                        if (StrNOdb.Length >= 1)
                        {
                            int nNoDBs = System.Convert.ToInt32(StrNOdb);
                            sDBList = string.Empty;
                            for (int j = 1; j <= nNoDBs; j++)
                            {
                                string sDBName = string.Empty;
                                string StrNOdbd = "DB" + System.Convert.ToString(j);
                                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BKP INFO OF->" + m_StrgGrp, StrNOdbd, ref sDBName);
                                // The list grows at the front with a separator on each side of the
                                // old list. A and then B give "B"+chSep+"A"+chSep+chSep+chSep, and
                                // WriteExchangeProfile skips the empty names left after splitting.
                                sDBList = sDBName + IDComponent.Utility.Util.chSep + sDBList + IDComponent.Utility.Util.chSep;
                            }
                        }
                        // A group whose NODB is missing still gets an entry, holding an empty list.
                        Exchgangeinfo.Add(m_StrgGrp, sDBList);
                    }
                    // The server entry lists the kept group names, each preceded by chSep.
                    // Hashtable.Add throws if a group name equals the server name, and the catch
                    // then traces the error.
                    Exchgangeinfo.Add(sServername, ssg);
                }
            }
            catch (System.Exception ex)
            {
                util.Write_Trace("Error in Read in ReadExchangeBackupIni Reason::" + ex.ToString());
            }
        }

        public void ExchangeRestore()
        {
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
        }

        /// <summary>
        /// Calls the native IsExchangeInstalled, cuts its result to int and stores it in
        /// sExchangeVersion, replacing any year set earlier; the Fill methods read that value right
        /// after. A failed native call, for example when ExchangeAPI.dll cannot be loaded, is
        /// traced and returns 0.
        /// </summary>
        public long IsExchange()
        {
            int extStatus = 0;
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
            try
            {
                extStatus = (int)IsExchangeInstalled();
                sExchangeVersion = extStatus;
            }
            catch (System.Exception ex)
            {
                util.Write_Trace("Error in IsExchange " + ex.ToString());
            }
            return extStatus;
        }

        /// <summary>
        /// Asks the native library for the server name, the registered backup annotations, the
        /// Information Store instances and their databases, and writes them to ExchTreeInfo.ini in
        /// IBLocalpath. It returns false only when SetPrivilegeBkp or LoadExchangeDll fails; no
        /// Exchange, a status other than 1, or any exception all return true. Its body matches
        /// FillExchangeTreeview.
        /// </summary>
        public bool FillExchangeTreefor2007()
        {
            try
            {
                string sExchServer = "";
                string annotations = "";
                string DbNames = "";
                string instanceNames = "";
                string[] annots = null;
                long version;
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
                try
                {
                    // 0 from IsExchange means no Exchange or a failed call. Only a trace is
                    // written, and the method still returns true.
                    if (IsExchange() == 0)
                    {
                        util.Write_Trace("Unable to retrieve the information from Exchange Server." + "\\nPlease check if exchange server is running.");
                    }
                    else
                    {
                        version = this.sExchangeVersion;

                        //Set privilege
                        bool bLoadSuccess = SetPrivilegeBkp();
                        if (!bLoadSuccess)
                        {
                            util.Write_Trace("Error in SetPrivilegeBkp");
                            return bLoadSuccess;
                        }

                        //Load the exchange dll
                        if (!LoadExchangeDll())
                        {
                            util.Write_Trace("Error in LoadExchangeDll");
                            return false;
                        }

                        string str = "";
                        // Output buffers for the native calls: 600 characters for the server name
                        // and for each database list, and 3000 for the annotations.
                        str = str.PadLeft(600, ' ');
                        string str1 = "";
                        string str2 = "";
                        str2 = str2.PadLeft(600, ' ');

                        str1 = str1.PadLeft(3000, ' ');
                        sExchServer = str;
                        annotations = str1;

                        // Only status 1 from IsExchangeInstalled leads to any query; other
                        // non-zero values skip straight to return true.
                        if (version == 1)// Exchange 2000/2003
                        {
                            // Get the server name
                            int nResult = (int)GetServerName(sExchServer);
                            if (nResult == 0)
                            {
                                // The native call writes into the padded buffer. Trim removes the
                                // spaces and Trim('\0') the NULs, so "EXCH01\0" plus padding
                                // becomes "EXCH01".
                                this.sExchangeServerName = sExchServer.Trim().Trim('\0');
                                sExchServer = sExchServer.Trim().Trim('\0');
                                // Write the server name in the ini file
                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", sExchServer);
                            }

                            //get the annotations
                            if ((int)GetBackupRestoreRegistered("", annotations) == 0)
                            {
                                annotations = annotations.Trim().Trim('\0');

                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", annotations);

                                // Annotations come back separated by "#". Only "Microsoft
                                // Information Store", compared without regard to case, is followed
                                // further.
                                annots = annotations.Split('#');
                                // Get the Instance names for the respective annotations
                                for (int j = 0; j < annots.Length; j++)
                                {
                                    if (annots[j].ToLowerInvariant() == "Microsoft Information Store".ToLowerInvariant())
                                    {
                                        instanceNames = "";
                                        instanceNames = instanceNames.PadLeft(6000, ' ');
                                        GetInstanceNames(sExchServer, annots[j], instanceNames);
                                        // The instance list is written to the profile before it is
                                        // trimmed, and is then split on "#" for the database
                                        // queries.
                                        util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", instanceNames);

                                        instanceNames = instanceNames.Trim().Trim('\0');

                                        string[] instances = instanceNames.Split('#');
                                        // Get the DB names for the respective SG's
                                        for (int k = 0; k < instances.Length; k++)
                                        {
                                            // Every instance reuses the single str2 buffer, and
                                            // its database names are written untrimmed under a
                                            // section named after the instance. Empty pieces from
                                            // the "#" split are skipped.
                                            DbNames = str2;
                                            if (instances[k] != "")
                                            {
                                                GetDatabaseDisplaynames(sExchServer, annots[j], instances[k], DbNames);
                                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", instances[k], "EXCHDatabaseNames", DbNames);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                }
            }
            catch (System.Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Takes the same steps and gives the same results as FillExchangeTreefor2007. It fills
        /// ExchTreeInfo.ini from the native library and returns false only when SetPrivilegeBkp or
        /// LoadExchangeDll fails.
        /// </summary>
        public bool FillExchangeTreeview()
        {
            try
            {
                string sExchServer = "";
                string annotations = "";
                string DbNames = "";
                string instanceNames = "";
                string[] annots = null;
                long version;
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
                try
                {
                    if (IsExchange() == 0)
                    {
                        util.Write_Trace("Unable to retrieve the information from Exchange Server." + "\\nPlease check if exchange server is running.");
                    }
                    else
                    {
                        version = this.sExchangeVersion;

                        //Set privilege
                        bool bLoadSuccess = SetPrivilegeBkp();
                        if (!bLoadSuccess)
                        {
                            util.Write_Trace("Error in SetPrivilegeBkp");
                            return bLoadSuccess;
                        }

                        //Load the exchange dll
                        if (!LoadExchangeDll())
                        {
                            util.Write_Trace("Error in LoadExchangeDll");
                            return false;
                        }

                        string str = "";
                        str = str.PadLeft(600, ' ');
                        string str1 = "";
                        string str2 = "";
                        str2 = str2.PadLeft(600, ' ');
                        str1 = str1.PadLeft(3000, ' ');
                        sExchServer = str;
                        annotations = str1;


                        // Only IsExchangeInstalled status 1 leads to any query; every other
                        // non-zero status returns true without writing anything.
                        if (version == 1)// Exchange 2000/2003
                        {
                            // Get the server name
                            int nResult = (int)GetServerName(sExchServer);
                            if (nResult == 0)
                            {
                                this.sExchangeServerName = sExchServer.Trim().Trim('\0');
                                sExchServer = sExchServer.Trim().Trim('\0');
                                // Write the server name in the ini file
                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", sExchServer);
                            }

                            //get the annotations
                            if ((int)GetBackupRestoreRegistered("", annotations) == 0)
                            {
                                annotations = annotations.Trim().Trim('\0');

                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", annotations);

                                annots = annotations.Split('#');
                                // Get the Instance names for the respective annotations
                                for (int j = 0; j < annots.Length; j++)
                                {
                                    if (annots[j].ToLowerInvariant() == "Microsoft Information Store".ToLowerInvariant())
                                    {
                                        instanceNames = "";
                                        instanceNames = instanceNames.PadLeft(6000, ' ');
                                        // The 6000-character padded string receives the
                                        // "#"-separated instance names, which are written before
                                        // trimming as in FillExchangeTreefor2007.
                                        GetInstanceNames(sExchServer, annots[j], instanceNames);
                                        util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", instanceNames);

                                        instanceNames = instanceNames.Trim().Trim('\0');

                                        string[] instances = instanceNames.Split('#');
                                        // Get the DB names for the respective SG's
                                        for (int k = 0; k < instances.Length; k++)
                                        {
                                            DbNames = str2;
                                            if (instances[k] != "")
                                            {
                                                GetDatabaseDisplaynames(sExchServer, annots[j], instances[k], DbNames);
                                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", instances[k], "EXCHDatabaseNames", DbNames);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                }
            }
            catch (System.Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Runs the same native queries as FillExchangeTreeview and also returns the results.
        /// Server gets the trimmed server name. ExchangeTree gets "EXCHAnnotName", then the server
        /// name mapped to the "#"-joined instance names, then each instance mapped to its trimmed
        /// database names.
        /// </summary>
        public bool FillExchangeview(ref string Server, ref System.Collections.Hashtable ExchangeTree)
        {
            try
            {
                string sExchServer = "";
                string annotations = "";
                string DbNames = "";
                string instanceNames = "";
                string[] annots = null;
                long version;
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
                try
                {
                    if (IsExchange() == 0)
                    {
                        util.Write_Trace("Unable to retrieve the information from Exchange Server." + "\\nPlease check if exchange server is running.");
                    }
                    else
                    {
                        version = this.sExchangeVersion;

                        //Set privilege
                        bool bLoadSuccess = SetPrivilegeBkp();
                        if (!bLoadSuccess)
                        {
                            util.Write_Trace("Error in SetPrivilegeBkp");
                            return bLoadSuccess;
                        }

                        //Load the exchange dll
                        if (!LoadExchangeDll())
                        {
                            util.Write_Trace("Error in LoadExchangeDll");
                            return false;
                        }

                        string str = "";
                        str = str.PadLeft(600, ' ');
                        string str1 = "";
                        string str2 = "";
                        str2 = str2.PadLeft(600, ' ');
                        str1 = str1.PadLeft(3000, ' ');
                        sExchServer = str;
                        annotations = str1;


                        if (version == 1)// Exchange 2000/2003
                        {
                            // Get the server name
                            int nResult = (int)GetServerName(sExchServer);
                            if (nResult == 0)
                            {
                                this.sExchangeServerName = sExchServer.Trim().Trim('\0');
                                sExchServer = sExchServer.Trim().Trim('\0');
                                Server = sExchServer;
                                // Write the server name in the ini file
                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", sExchServer);

                            }

                            //get the annotations
                            if ((int)GetBackupRestoreRegistered("", annotations) == 0)
                            {
                                annotations = annotations.Trim().Trim('\0');

                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", annotations);

                                annots = annotations.Split('#');
                                // Get the Instance names for the respective annotations
                                for (int j = 0; j < annots.Length; j++)
                                {
                                    if (annots[j].ToLowerInvariant() == "Microsoft Information Store".ToLowerInvariant())
                                    {
                                        // Hashtable.Add throws on a repeated key, such as a second
                                        // Information Store annotation or an instance named like
                                        // the server or "EXCHAnnotName". The inner catch then ends
                                        // the walk, and the method still returns true.
                                        ExchangeTree.Add("EXCHAnnotName", "Microsoft Information Store");
                                        instanceNames = "";
                                        instanceNames = instanceNames.PadLeft(6000, ' ');
                                        GetInstanceNames(sExchServer, annots[j], instanceNames);
                                        util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", instanceNames);

                                        instanceNames = instanceNames.Trim().Trim('\0');

                                        // The key is the ref Server value. If GetServerName
                                        // failed, it keeps whatever the caller passed in, and a
                                        // null key makes Add throw.
                                        ExchangeTree.Add(Server, instanceNames);

                                        string[] instances = instanceNames.Split('#');
                                        // Get the DB names for the respective SG's
                                        for (int k = 0; k < instances.Length; k++)
                                        {
                                            // Unlike the other two Fill methods, this one gives
                                            // each instance a fresh 600-character buffer and trims
                                            // the names before they go to the table and the
                                            // profile.
                                            DbNames = "";
                                            DbNames = DbNames.PadLeft(600, ' ');

                                            if (instances[k] != "")
                                            {
                                                GetDatabaseDisplaynames(sExchServer, annots[j], instances[k], DbNames);
                                                DbNames = DbNames.Trim().Trim('\0');

                                                ExchangeTree.Add(instances[k], DbNames);

                                                util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", instances[k], "EXCHDatabaseNames", DbNames);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                }
            }
            catch (System.Exception e)
            {
            }
            return true;
        }

        /// <summary>
        /// Hands a restore to an external program. It writes the temp path and the backup INI path
        /// to ExRestStatus.ini in IBLocalpath\IBCOMMON, launches the program chosen by VersionExch,
        /// then reads back EXCHRESTORE Status. It returns true only when Status is "1", and returns
        /// false on an exception.
        /// </summary>
        public bool ExchSrvrRestore(string TempPath, string ExchIniPath, long VersionExch)
        {
            string szstart = "";
            string sPath = "";
            string sPath1 = "";
            bool ret = true;
            try
            {
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(IBLocalpath, System.Windows.Forms.Application.StartupPath);
                // Short form of the startup folder with a trailing backslash, used to build both
                // the program path and its argument.
                sPath = IDComponent.Utility.Util.GetShortPath(System.Windows.Forms.Application.StartupPath + "\\");
                // The old status file is removed first, so a Status left by an earlier run is not
                // read back as this run's result.
                IDComponent.Utility.Util.Delete(false, IBLocalpath + @"\IBCOMMON\\ExRestStatus.ini");

                // The verbatim @"\\" appends two backslashes to TempPath.
                util.WriteUserProfile(IBLocalpath + @"\IBCOMMON\", "ExRestStatus.ini", "EXCHRESTORE", "RestTempPath", TempPath + @"\\");
                util.WriteUserProfile(IBLocalpath + @"\IBCOMMON\", "ExRestStatus.ini", "EXCHRESTORE", "BackupINIFilePath", ExchIniPath);
                // 2007, and any version other than 2010 or 2013, runs a quoted full path with the
                // argument " 2" plus the startup folder. 2010 and 2013 pass the bare resource name
                // with an empty argument string.
                if (VersionExch == 2007)
                {
                    szstart = (" 2" + sPath);
                    sPath1 = @"""" + sPath + IB_ID_EXCHBKP64EXE + @"""";
                }
                else if (VersionExch == 2010)
                {
                    sPath1 = IB_ID_EXCHBKP2010EXE;
                }
                else if (VersionExch == 2013)
                {
                    sPath1 = IB_ID_EXCHBKP2013EXE;
                }
                else
                {
                    szstart = (" 2" + sPath);
                    sPath1 = @"""" + sPath + IB_ID_EXCHBKPEXE + @"""";
                }

                AdvanceBackup.Exchange.ExchangeUtil.ShellExecuteforSQlExchange(sPath1, szstart);
                string chkS = "";
                // Status is read as soon as the launch call returns. A missing Status, or any
                // value other than "1", gives false.
                util.ReadUserProfile(IBLocalpath + @"\IBCOMMON\", "ExRestStatus.ini", "EXCHRESTORE", "Status", ref chkS);
                ret = ((chkS == "1") ? true : false);
            }
            catch (System.Exception e)
            {
                ret = false;
            }
            return ret;
        }
    }
}
