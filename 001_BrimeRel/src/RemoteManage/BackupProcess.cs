/*
 * Turns a remote backup request into a launch command. StartBackup checks the user name, resolves
 * the backup-set name, and fills a GlobalType.StructParams with credentials, destination, file
 * names and flags taken from profile INI files and resource strings. It then hands the struct to
 * CommandBuilder and posts the resulting text on a new thread as a BeginBackupProcess command.
 * Local sets, whose names start with "localbackupset_", go to a drive path built by
 * GetPortablePath. Other sets keep the Util destination, except under app id 4 with mirroring off.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;

namespace BrimeRel.RemoteManage
{
    class BackupProcess
    {
        /// <summary>
        /// Starts as a profile-less Util built from the two paths and is replaced per request in
        /// StartBackup.
        /// </summary>
        private Util objUtil = null;
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string IBCOMMON = string.Empty;
        private string OPENFILEPATH = string.Empty;
        private string APPID = string.Empty;
        private string BACKUP_LOCATION = string.Empty;

        /// <summary>
        /// These resource values are INI and file names, reused to build shared paths under APPPATH
        /// + IBCOMMON + "\" and per-user paths under that plus the user name.
        /// </summary>
        public BackupProcess(string apppath, string exepath)
        {
            APPPATH = apppath;
            EXEPATH = exepath;
            objUtil = new Util(apppath, exepath);
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            OPENFILEPATH = ResourceDictionary.Resources.GetResource("openfilepath");
            APPID = ResourceDictionary.Resources.GetResource("Id");
            BACKUP_LOCATION = ResourceDictionary.Resources.GetResource("BackupLocation");
        }

        public void StartBackup(RemoteManagement.RemoteManageUtil.WebManageDataDetails requestdetails, bool isWebSock = false)
        {
            GlobalType.StructParams structParam = new GlobalType.StructParams();
            string epwd = string.Empty;
            string pvtkey = string.Empty;
            string sSessionFile = string.Empty;
            string sBksetName = string.Empty;
            string strCompName = string.Empty;
            string sPortableTxtFilePath = string.Empty;

            try
            {
                // The user name becomes a folder name in the paths below, so names with invalid
                // file-name characters, or made only of dots and spaces, end the request here; a
                // null name passes this check.
                if (!IsPlainFolderName(requestdetails.Username))
                {
                    return;
                }

                string decommandx = requestdetails.Data;
                // Splitting on both '\r' and '\n' keeps the first element as the first line, e.g.
                // "a\r\nb" gives "a", "", "b".
                var cmdArr = decommandx.Split(new[] { '\r', '\n' });
                string firstcmd = cmdArr.FirstOrDefault();

                // WebSocket requests carry the bare set name in Data; other requests carry a
                // command line whose backupsetname attribute supplies it.
                sBksetName = isWebSock ? requestdetails.Data : Util.GetAttributeValue("backupsetname=\"", firstcmd);

                structParam.sUsername = requestdetails.Username;

                structParam.IsDedupServer = UtilDedup.Instance.IsDedupServerUser(requestdetails.Username);
                // Dedup users get a device id: ServerRoot for local sets and DeviceID otherwise,
                // both looked up through the Util built in the constructor, before the
                // profile-specific one replaces it.
                if (structParam.IsDedupServer)
                {
                    if (sBksetName.ToLowerInvariant().StartsWith("localbackupset_"))
                    {
                        structParam.deviceId = objUtil.GetDeviceInfo(requestdetails.Username).ServerRoot;
                    }
                    else
                    {
                        structParam.deviceId = objUtil.GetDeviceInfo(requestdetails.Username).DeviceID;
                    }
                }

                // From here on objUtil carries the request's profile name, and GetPortablePath
                // uses it too.
                objUtil = new Util(APPPATH, EXEPATH, requestdetails.ProfileName);
                strCompName = objUtil.GetCompName(structParam.sUsername);
                string backuppath = objUtil.BuildBackupDestination(structParam.sUsername, false, ref sPortableTxtFilePath, strCompName);
                structParam.sDestination = backuppath;
                objUtil.ReadEvsEncPswdPvtKey(requestdetails.Username, false, ref epwd, ref pvtkey); //Study: Read the encrypted password and encrypted create_secret value from file

                structParam.sBksetName = sBksetName;
                structParam.sPassword = epwd;  //Study: set encrypted password
                structParam.sPvtKey = pvtkey;  //Study: set encrypted create_secret
                structParam.sProfileUser = requestdetails.ProfileName;
                structParam.sOpType = "Backup";
                structParam.OpName = "backup";
                structParam.sArgsFile = "BackupArgs.txt";
                structParam.sOutputFile = "OutputFile_Backup.txt";
                structParam.sErrorFile = "ErrorFile_Backup.txt";
                structParam.sPortNum = "443";
                structParam.bProxy = objUtil.GetProxyStatus();
                structParam.bRsync = false;

                // Written to the shared INI under APPPATH + IBCOMMON rather than a per-user
                // folder.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BKPSUMMARYMSG", "1");

                // With an empty set name no branch field is set, so bMultiEngine, bIsLocalBackup,
                // the retry count and the close and bandwidth file names keep their struct
                // defaults.
                if (!string.IsNullOrEmpty(sBksetName))
                {
                    string _mulstatus = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MULTIENGINE", ref _mulstatus);
                    // A missing MULTIENGINE value counts as on: "" or "1" give true, and "0" or
                    // any other value gives false.
                    structParam.bMultiEngine = (string.IsNullOrEmpty(_mulstatus)) || (_mulstatus == "1");

                    // The prefix test ignores case, so "LocalBackupSet_2" is a local set; the same
                    // test chose ServerRoot as the device id above.
                    if (sBksetName.ToLowerInvariant().StartsWith("localbackupset_"))
                    {
                        // Local sets overwrite the password and key read by ReadEvsEncPswdPvtKey
                        // with values decrypted from files in the user's own folder.
                        objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.Username.Trim() + "\\", requestdetails.Username.Trim() + ".txt", ref structParam.sPassword);
                        structParam.sPassword = Util.DecryptPwd(structParam.sPassword);
                        string keyfile = ResourceDictionary.Resources.GetResource("PvtKeyFile");
                        objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", keyfile, ref structParam.sPvtKey);
                        structParam.sPvtKey = Util.DecryptPwd(structParam.sPvtKey);

                        structParam.bIsLocalBackup = true;
                        structParam.sCLUCloseFile = "Localbackup_term_" + structParam.sUsername + ".txt";
                        structParam.sBWFile = "LocalBackup_BW_" + structParam.sUsername + ".txt";
                        structParam.nRetryCnt = 26;
                        structParam.sCLUTempPath = requestdetails.ProfileName + "\\LocalBackupTemp";
                        structParam.sPortablePath = GetPortablePath() + requestdetails.Username + "\\";

                        structParam.sDestination = GetPortablePath() + requestdetails.Username + backuppath;
                        structParam.sDestination = structParam.sDestination.Replace("/", "\\");

                        if (structParam.IsDedupServer)
                        {
                            // The device id is appended as a final folder, e.g. "...\PC1\" plus
                            // "D7" gives "...\PC1\D7\".
                            structParam.sDestination += structParam.deviceId + "\\";
                        }
                    }
                    else
                    {
                        structParam.bIsLocalBackup = false;
                        structParam.sCLUCloseFile = "backup_term_" + requestdetails.Username + ".txt";
                        structParam.sBWFile = "Backup_BW_" + requestdetails.Username + ".txt";
                        structParam.nRetryCnt = 20;
                        structParam.sCLUTempPath = requestdetails.ProfileName + "\\BackupTemp";
                        // Only app id "4" checks the MIRROR setting, which is read from the
                        // per-user server INI rather than the shared one.
                        if (APPID == "4")
                        {
                            string usrmirror = string.Empty;
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref usrmirror);
                            // Only a trimmed "0" turns mirroring off and makes the BackupLocation
                            // file's text the destination; an empty or any other value keeps the
                            // Util destination.
                            if (usrmirror.Trim() == "0")
                            {
                                structParam.bNoMirrorTrf = true;
                                string bkpLocationRead = string.Empty;
                                objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", BACKUP_LOCATION, ref bkpLocationRead);
                                structParam.sNoMirrorPath = bkpLocationRead;
                                structParam.sDestination = bkpLocationRead;
                            }
                            else
                            {
                                structParam.bNoMirrorTrf = false;
                            }
                        }
                        else
                        {
                            structParam.bNoMirrorTrf = false;
                        }
                    }

                }

                // Both close files are reset to "0" whichever branch ran; their names match the
                // sCLUCloseFile values chosen above, and they sit directly under APPPATH.
                objUtil.WriteintoUTF8file(APPPATH, "Localbackup_term_" + requestdetails.Username + ".txt", "0", true);
                objUtil.WriteintoUTF8file(APPPATH, "backup_term_" + requestdetails.Username + ".txt", "0", true);

                string sVSSTemp = string.Empty;
                // Only the first line of the per-user open-file-path file is used; when it is
                // empty, sVSSTemp falls back to APPPATH.
                objUtil.Read_File_Line(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", OPENFILEPATH, ref sVSSTemp);
                if (!string.IsNullOrEmpty(sVSSTemp))
                {
                    structParam.sVSSTemp = sVSSTemp;
                }
                else
                {
                    structParam.sVSSTemp = APPPATH;
                }

                Util.CreateTimeStampFile(ref sSessionFile);

                structParam.sSessionFile = sSessionFile;
                structParam.sSourcePath = "/";
                structParam.sAppDataPath = APPPATH;
                structParam.sExePath = EXEPATH;
                // The "Id" resource is parsed as a 16-bit number; a non-numeric value throws, and
                // the request ends in the catch below.
                structParam.nAppID = Int16.Parse(Util.ConvertToType("int16", ResourceDictionary.Resources.GetResource("Id")));
                structParam.sBksetFile = APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\" + objUtil.GetBackupsetFilename(sBksetName, requestdetails.Username, false) + ".txt";

                structParam.sCuttoffTime = "";
                structParam.sRestoreVersion = "0";

                structParam.org_loc_restore = false;

                CommandBuilder builder = new CommandBuilder(structParam);

                // The thread captures only these three strings, so it never reads structParam or
                // requestdetails after StartBackup returns.
                string _bksetName = structParam.sBksetName;
                string _Usr = requestdetails.ProfileName;
                string _input = builder.ToString();

                // StartBackup returns without waiting; the thread sends a BeginBackupProcess
                // command addressed to "MAINUI" with the command text, this process id and the set
                // name, for the profile user.
                new Thread(() =>
                {
                    TCPMessage msg = new ApplicationCommand("MAINUI", ApplicationCommands.ApplicationCommand_BeginBackupProcess, _input, Process.GetCurrentProcess().Id, _bksetName);
                    TCPIP.Instance.ProcessApplicationCommands(_Usr, msg);
                }).Start();
            }
            catch (Exception objExp)
            {
            }
        }

        /// <summary>
        /// Returns false for names containing an invalid file-name character (e.g. "a\b") or for
        /// non-empty names made only of dots and spaces (e.g. ".."); null, "" and "   " return
        /// true.
        /// </summary>
        private static bool IsPlainFolderName(string name)
        {
            if (name == null)
            {
                return true;
            }
            string trimmed = name.Trim();
            if (trimmed.Length > 0 && trimmed.TrimEnd('.', ' ').Length == 0)
            {
                return false;
            }
            return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Builds the portable drive root from the shared INI's PortableDrive and
        /// PortableNameAndType entries, ending in a backslash, or returns "" when reading or
        /// parsing throws.
        /// </summary>
        private string GetPortablePath()
        {
            string sPortableDrive = string.Empty;
            string sPortableNameAndType = string.Empty;
            string sPortablePath = string.Empty;
            string sBriveDorFile = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPortableDrive);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", ref sPortableNameAndType);
                var driveInfo = DriveDetails.ParseDriveString(sPortableDrive, sPortableNameAndType);
                // The folder is BriveDorLocal when ELMERAIDRIVE is "brivedor" in any letter case,
                // and ElmeRaLocal otherwise.
                if (ELMERAIDRIVE.ToLowerInvariant() == "brivedor")
                {
                    sBriveDorFile = "BriveDorLocal";
                }
                else
                {
                    sBriveDorFile = "ElmeRaLocal";
                }
                if (driveInfo.DriveConnectionType == DriveConnectionType.RemotePath)
                {
                    // Both branches currently produce the same shape, e.g. a path "E\" gives
                    // "E:\BriveDorLocal\".
                    sPortablePath = string.Format("{0}:\\{1}\\", driveInfo.Path.Trim('\\'), sBriveDorFile);
                }
                else
                {
                    // Trimming backslashes before adding ":\" turns a path "E\" into
                    // "E:\ElmeRaLocal\".
                    sPortablePath = driveInfo.Path.Trim('\\') + ":\\" + sBriveDorFile + "\\";
                }

                return sPortablePath;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
