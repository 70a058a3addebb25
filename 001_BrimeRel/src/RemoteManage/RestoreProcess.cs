/*
 * Handles remote restore requests that arrive either as attribute-style text or as JSON channel
 * messages, and answers with short XML-like items or JSON values. Both entry points do the same
 * things: read or write the restore destination file, write stop values into termination files,
 * list the online and local restore sets, or start a restore. A restore runs through
 * ParseRestoresetData. It writes the destination and the user's restore set file, fills a
 * parameter structure, resets the restore termination file, then hands the built command line to
 * the application on a separate thread.
 */
using IDComponent.Utility;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using RemoteManagement.RemoteManageUtil;

namespace BrimeRel.RemoteManage
{
    /// <summary>
    /// class to hold the attribute details of Master Attribute file (like file size, last modified).
    /// </summary>
    public class MasterPropInfo
    {
        /// <summary>
        /// The constructor sets every property to an empty string, so a fresh instance never
        /// returns null until a caller assigns one.
        /// </summary>
        public MasterPropInfo()
        {
            AttributeName = string.Empty;
            ID = string.Empty;
            Type = string.Empty;
            Value = string.Empty;
            BkpsetName = string.Empty;
        }
        public string AttributeName { get; set; }
        public string ID { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string BkpsetName { get; set; }
    }

    /// <summary>
    /// Everything built here depends on the app-data path, exe path and resource values captured in
    /// the constructor. The common folder under APPPATH holds the shared destination file and one
    /// subfolder per user for restore sets and credentials.
    /// </summary>
    internal class RestoreProcess
    {
        #region Global Variables
        /// <summary>
        /// The file helper is built from the same app and exe paths, and every file read and write
        /// in this class goes through it.
        /// </summary>
        private Util objUtil;
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        /// <summary>
        /// The common folder name is read once from resources and is joined into every path as
        /// APPPATH + IBCOMMON + "\\".
        /// </summary>
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// This holds the file name of the private key, not the key itself. Local restores read
        /// that file from the user's folder and decrypt it.
        /// </summary>
        private string PVT_KEY = string.Empty;
        #endregion

        #region Constructor
        public RestoreProcess(string apppath, string exepath)
        {
            this.APPPATH = apppath;
            this.EXEPATH = exepath;
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            PVT_KEY = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("PvtKeyFile");
            objUtil = new Util(APPPATH, EXEPATH);
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Dispatches on the cmd attribute, matched without regard to case. A request with no cmd,
        /// an unknown cmd or any exception returns an empty string, because the outer catch
        /// discards the error and the reply is still empty.
        /// </summary>
        public string ProcessRestoreRequest(WebsockRequest requestdetails, bool IsWebsock)
        {
            string returnMessage = string.Empty;
            string cmdValue = string.Empty;
            try
            {
                //parse the request and do the function
                cmdValue = Util.GetAttributeValue(@"cmd=""", requestdetails.request);
                if (!string.IsNullOrEmpty(cmdValue))
                {
                    string path = string.Empty;
                    switch (cmdValue.ToLowerInvariant())
                    {
                        case "getpath":
                            // The destination is one shared RestoreDestination.txt in the common
                            // folder, not a per-user file. setpath and every restore that carries
                            // a path overwrite it.
                            objUtil.Read_File(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", ref path);
                            returnMessage = "<item cmd=\"setpath\" path=\"" + path + "\"/>";
                            break;
                        case "setpath":
                            path = Util.GetAttributeValue(@"path=""", requestdetails.request);
                            // An empty path attribute leaves the stored destination unchanged, but
                            // the reply is still ok and the command is still sent.
                            if (!string.IsNullOrEmpty(path))
                            {
                                objUtil.WriteFile(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", path, Encoding.Unicode);
                            }
                            returnMessage = "<item cmd=\"ok\"/>";
                            // After setpath this sends false as the third argument; the restore
                            // cases send true, so the receiver can tell the two apart.
                            IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, false, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                            break;
                        case "restore":
                        case "lrestore":
                            // The reply is fixed before the restore is parsed. ParseRestoresetData
                            // handles its own failures, so the client gets ok even if nothing is
                            // started.
                            returnMessage = "<item cmd=\"ok\"/>";
                            // Only lrestore yields true here, so the local restore set and the
                            // local credentials are used; restore yields false.
                            ParseRestoresetData(requestdetails, (cmdValue.ToLowerInvariant() != "restore"), IsWebsock);
                            IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, true, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                            break;
                        case "stop":
                            string term = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("scheduletermfile");
                            string restoreterm = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
                            string type = Util.GetAttributeValue(@"prgtype=""", requestdetails.request);
                            string username = requestdetails.username;
                            // Each prgtype picks which termination files get the value "3". Type 1
                            // writes both per-user backup files, types 2 and 4 write files whose
                            // names come from resources, and type 3 writes the per-user restore
                            // file. Any other value writes nothing but still replies ok.
                            switch (type)
                            {
                                case "1":                                    
                                    objUtil.WriteintoUTF8file(APPPATH, "Localbackup_term_" + username + ".txt", "3", true);
                                    objUtil.WriteintoUTF8file(APPPATH, "backup_term_" + username + ".txt", "3", true);
                                    break;
                                case "2":
                                    objUtil.WriteintoUTF8file(APPPATH, term, "3", true);
                                    break;
                                case "3":
                                    objUtil.WriteintoUTF8file(APPPATH, "restore_term_" + username + ".txt", "3", true);
                                    break;
                                case "4":
                                    objUtil.WriteintoUTF8file(APPPATH, restoreterm, "3", true);
                                    break;
                            }
                            returnMessage = "<item cmd=\"ok\"/>";
                            break;
                        case "getrestoreset":
                            // The user name becomes a folder name under the common folder, so both
                            // restore set files are read from that user's subfolder.
                            returnMessage = GetRestoreSetContent(requestdetails.username);
                            break;
                    }
                }
            }
            catch (Exception) { }
            return returnMessage;
        }

        /// <summary>
        /// This is the JSON counterpart of ProcessRestoreRequest and dispatches on channeltype
        /// instead of a cmd attribute. String replies are "success", getpath returns a JObject,
        /// SEARCH returns a JArray, and an unmatched channel or any exception returns null.
        /// </summary>
        public object ProcessJsonRestoreRequest(WebsockRequest requestdetails)
        {
            object returnMessage = null;
            IDictionary<string, string> inputDictionary = new Dictionary<string, string>();

            try
            {
                string path = string.Empty;
                switch (requestdetails.channeltype)
                {
                    case ChannelType.getpath:
                        objUtil.Read_File(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", ref path);
                        inputDictionary.Add("path", path);
                        returnMessage = JObject.FromObject(inputDictionary);
                        break;
                    case ChannelType.setpath:
                        // The setpath content must contain a "path" key. If it is missing, the
                        // dictionary indexer throws, the catch absorbs it, and the method returns
                        // null without sending the command.
                        inputDictionary = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(requestdetails.JObjectContent);
                        path = inputDictionary["path"];
                        if (!string.IsNullOrEmpty(path))
                        {
                            objUtil.WriteFile(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", path, Encoding.Unicode);
                        }
                        returnMessage = "success";

                        IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, false, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                        break;
                    case ChannelType.restore:
                    case ChannelType.localrestore:
                        returnMessage = "success";
                        // Unlike the text path, this call always passes true for the websocket
                        // flag, so ParseRestoresetData reads its fields from JObjectContent.
                        ParseRestoresetData(requestdetails, (requestdetails.channeltype == ChannelType.localrestore), true);
                        IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.RemoteManageRestoreCommand(requestdetails.username, requestdetails.profilename, true, "restorecmd") { ProfileName = requestdetails.profilename, IsProfileSpecific = true });
                        break;
                    case ChannelType.restorestop:
                        string runningBackupFile = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("scheduletermfile");
                        string runningrestoreFile = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
                        inputDictionary = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(requestdetails.JObjectContent);
                        // prgtype comes from the JSON content here rather than from an attribute,
                        // but the values 1 to 4 select the same files as the text path.
                        string type = inputDictionary["prgtype"];
                        string username = requestdetails.username;
                        switch (type)
                        {
                            case "1":
                                objUtil.WriteintoUTF8file(APPPATH, "Localbackup_term_" + username + ".txt", "3", true);
                                objUtil.WriteintoUTF8file(APPPATH, "backup_term_" + username + ".txt", "3", true);
                                break;
                            case "2":
                                objUtil.WriteintoUTF8file(APPPATH, runningBackupFile, "3", true);
                                break;
                            case "3":
                                objUtil.WriteintoUTF8file(APPPATH, "restore_term_" + username + ".txt", "3", true);
                                break;
                            case "4":
                                objUtil.WriteintoUTF8file(APPPATH, runningrestoreFile, "3", true);
                                break;
                        }
                        returnMessage = "success";
                        break;
                    case ChannelType.SEARCH:
                        returnMessage = GetJsonRestoreSetContent(requestdetails.username);
                        break;
                }
            }
            catch (Exception) { }
            return returnMessage;
        }

        #endregion

        #region Common methods

        /// <summary>
        /// Builds two item lines, online then local, separated by a newline. If the first read
        /// fails inside the helper, that helper still returns whatever it holds, so the format call
        /// here rarely reaches the catch.
        /// </summary>
        private string GetRestoreSetContent(string username)
        {
            string returnmessage = string.Empty;
            try
            {
                returnmessage = returnmessage + string.Format(@"<item type=""{0}"" content=""{1}""/>", "online", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "RestoresetData.txt")) + Environment.NewLine;
                returnmessage = returnmessage + string.Format(@"<item type=""{0}"" content=""{1}""/>", "local", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "LocalRestoreSet.txt"));
            }
            catch
            {

            }
            return returnmessage;
        }
        /// <summary>
        /// Produces a two-element JArray of {type, content} objects in the order online, local. The
        /// result is null only if building the array throws.
        /// </summary>
        private JArray GetJsonRestoreSetContent(string username)
        {
            JArray returnmessage = null;
            try
            {
                List<IDictionary<string, string>> returnDataList = new List<IDictionary<string, string>>();
                IDictionary<string, string> returnDataDictionary = new Dictionary<string, string>();
                returnDataDictionary.Add("type", "online");
                returnDataDictionary.Add("content", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "RestoresetData.txt"));
                returnDataList.Add(returnDataDictionary);
                returnDataDictionary = new Dictionary<string, string>();
                returnDataDictionary.Add("type", "local");
                returnDataDictionary.Add("content", GetRestoreitemswithoutFilesize(APPPATH + IBCOMMON + "\\" + username + "\\", "LocalRestoreSet.txt"));
                returnDataList.Add(returnDataDictionary);
                returnmessage = JArray.FromObject(returnDataList);
            }
            catch
            {

            }
            return returnmessage;
        }
        /// <summary>
        /// Method to get restoreset content excluding file size
        /// Added for changed logic for file size - attribute file
        /// </summary>
        /// <param name="path"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        private string GetRestoreitemswithoutFilesize(string path, string filename)
        {
            // Reads the whole Unicode file, splits it into lines and cuts each line at its last
            // colon. For example, "D:\docs\a.txt:1024" becomes "D:\docs\a.txt", while a line with
            // no colon is kept whole.
            List<string> splittedPaths = new List<string>();
            string returnmessage = String.Empty;
            try
            {
                objUtil.File_ReadLineAll(path, @"\" + filename, false, Encoding.Unicode, 0, ref returnmessage);
                // The split uses the separate carriage return and newline characters with
                // RemoveEmptyEntries, so CRLF pairs and blank lines produce no empty entries.
                splittedPaths = returnmessage.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                string joinedString = string.Empty;
                foreach (var item in splittedPaths)
                {
                    if (item.Contains(":"))
                    {
                        // Cutting at the last colon keeps a drive-letter colon in the path. Each
                        // kept line, including the last one, ends with a newline.
                        joinedString += item.Substring(0, item.LastIndexOf(":")) + Environment.NewLine;
                    }
                    else
                    {
                        joinedString += item + Environment.NewLine;
                    }
                }
                returnmessage = joinedString;
            }
            catch (Exception) { }
            // If reading or splitting throws, the raw text read so far is returned instead of the
            // trimmed list.
            return returnmessage;
        }

        /// <summary>
        /// Parse the RestoreFilelisttoRestore_PID.txt file and write the data into file 
        /// as expected format in the RM restore process
        /// </summary>
        /// <param name="requestdetails"></param>
        /// <param name="islocalrestore"></param>     
        public void ParseRestoresetData(WebsockRequest requestdetails, bool islocalrestore, bool IsWebSock)
        {
            // All restore settings are collected in this structure. CommandBuilder then turns it
            // into the command string passed to the application.
            GlobalType.StructParams strParam = new GlobalType.StructParams();
            string restorefile = string.Empty;
            IDictionary<string, string> inputDictionary = new Dictionary<string, string>();
            try
            {
                string websockrequestdetails = requestdetails.request;

                //Get restore content and destination details from Websockertdetails
                string restorecontent = string.Empty;
                string destinationpath = string.Empty;
                string device_id = string.Empty;
                bool IsSnapShotRestore = false;

                // With IsWebSock set, content, path and IsSnapShotRestore must all exist as JSON
                // keys, otherwise the indexer throws and no restore starts. The text path instead
                // uses GetAttributeValue for each attribute.
                if (IsWebSock)
                {
                    inputDictionary = RemoteManagement.RemoteManageUtil.RemoteUtil.ConvertFromJObject(requestdetails.JObjectContent);
                    restorecontent = inputDictionary["content"];
                    destinationpath = inputDictionary["path"];
                    device_id = string.Empty;
                    // Only the exact string "1" turns on snapshot restore; any other value,
                    // including "true", leaves it off.
                    IsSnapShotRestore = inputDictionary["IsSnapShotRestore"] == "1" ? true : false;
                }
                else
                {
                    restorecontent = Util.GetAttributeValue(@"content=""", websockrequestdetails);
                    destinationpath = Util.GetAttributeValue(@"path=""", websockrequestdetails);
                    IsSnapShotRestore = Util.GetAttributeValue(@"IsSnapShotRestore=""", websockrequestdetails) == "1" ? true : false;
                }

                strParam.sUsername = requestdetails.username;
                #region Lite related Logic

                strParam.IsDedupServer = UtilDedup.Instance.IsDedupServerUser(requestdetails.username);

                // For dedup-server users a device id is required. An empty value or the literal
                // text "null" logs a trace and returns before any file is written or any restore
                // is started.
                if (strParam.IsDedupServer)
                {
                    device_id = IsWebSock ? inputDictionary["device_id"] : Util.GetAttributeValue(@"device_id=""", websockrequestdetails);
                    if (String.IsNullOrEmpty(device_id) || (device_id == "null"))
                    {
                        RemoteLog.Write_Trace("Device id error for RM restore");
                        return;
                    }
                    device_id = "<DEDUP_APP_KEY>" + device_id + "<DEDUP_INSTANCE_KEY>";
                }
                #endregion Lite related Logic

                // Snapshot takes priority over the local flag when choosing the restore set file.
                // A local snapshot restore therefore still uses ListViewRestoreSet.txt, while the
                // credentials below still follow the local branch.
                if (IsSnapShotRestore)
                {
                    restorefile = "ListViewRestoreSet.txt";
                }
                else if (islocalrestore)
                {
                    restorefile = "LocalRestoreSet.txt";
                }
                else
                {
                    restorefile = "RestoresetData.txt";
                }

                // A request without a path keeps the previously saved destination on disk, but
                // sDestination below still receives the empty string.
                if (!string.IsNullOrEmpty(destinationpath))
                {
                    //Write Destination path in txt file
                    objUtil.WriteFile(APPPATH + IBCOMMON + "\\", "RestoreDestination.txt", destinationpath, Encoding.Unicode);
                }

                // In snapshot mode each line holding a colon is rewritten so the version number is
                // embedded in the name. "abc:5" splits into ["abc","5"], the padding is "00", and
                // the result is "abc_IBVER005:5"; "abc:12" becomes "abc_IBVER012:12".
                if (IsSnapShotRestore)
                {
                    List<string> restoreList = new List<string>();
                    string[] arrRestoreset = restorecontent.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (string item in arrRestoreset)
                    {
                        if (item.Contains(":"))
                        {
                            string[] arrSplit = item.Split(':');
                            // The padding depends on the length of the second field only. Versions
                            // of one digit get two zeros, and any longer value gets a single zero.
                            string emptyPadding = arrSplit[1].Length == 1 ? "00" : "0";
                            restoreList.Add(arrSplit.FirstOrDefault() + "_IBVER" + emptyPadding + arrSplit.LastOrDefault() + ":" + arrSplit[1]);
                        }
                        else
                        {
                            restoreList.Add(item);
                        }
                    }
                    restorecontent = string.Join(Environment.NewLine, restoreList);
                }
                //Write the RestorsetData.txt file
                objUtil.WriteFile(APPPATH + IBCOMMON + "\\" + strParam.sUsername + "\\", restorefile, restorecontent, Encoding.Unicode);

                strParam.sUsername = requestdetails.username;
                strParam.sDestination = destinationpath;

                //Structparam Assignment

                strParam.nRetryCnt = 26;
                strParam.sOpType = "Restore";
                strParam.OpName = "restore";
                strParam.bProxy = objUtil.GetProxyStatus();
                strParam.deviceId = device_id;

                // Online restores read the multi-engine setting from the user profile ini and load
                // the stored password and private key. A missing setting counts as enabled, as
                // does "1".
                if (!islocalrestore)
                {
                    string sMultiEngineEnabled = string.Empty;
                    string ProxyIni = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                    string BackupBriveDor = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", ProxyIni, BackupBriveDor, "MULTIENGINE", ref sMultiEngineEnabled);
                    strParam.bMultiEngine = string.IsNullOrEmpty(sMultiEngineEnabled) || sMultiEngineEnabled == "1";
                    strParam.bIsLocalBackup = false;
                    objUtil.ReadEvsEncPswdPvtKey(requestdetails.username, false, ref strParam.sPassword, ref strParam.sPvtKey);
                }
                else
                {
                    // Local restores read the encrypted password from <user>.txt and the key from
                    // the resource-named file, both in the user's folder, and decrypt each with
                    // DecryptPwd. The portable path gets the user name and a backslash appended.
                    string password = string.Empty;
                    strParam.bIsLocalBackup = true;
                    strParam.sPortablePath = objUtil.GetPortablePath(APPPATH) + requestdetails.username + "\\";
                    objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.username.Trim() + "\\", requestdetails.username.Trim() + ".txt", ref password);
                    strParam.sPassword = Util.DecryptPwd(password);
                    string PvtKey = string.Empty;
                    objUtil.Read_File(APPPATH + IBCOMMON + "\\" + requestdetails.username + "\\", PVT_KEY, ref PvtKey);
                    PvtKey = Util.DecryptPwd(PvtKey);
                    strParam.sPvtKey = PvtKey;
                }


                // The command is told to watch this per-user restore termination file. It is the
                // same file that stop type 3 writes to and that is reset to "0" just before
                // launch.
                strParam.sCLUCloseFile = "restore_term_" + requestdetails.username + ".txt";
                strParam.sCLUTempPath = requestdetails.profilename + "\\RestoreTemp";
                strParam.bNoMirrorTrf = true;
                strParam.sNoMirrorPath = String.Empty;
                strParam.sAppDataPath = APPPATH;
                strParam.sExePath = EXEPATH;
                strParam.sBWFile = string.Empty;
                // The application id comes from the "Id" resource, converted through ConvertToType
                // and then parsed as Int16. A value that does not fit throws and aborts the
                // restore.
                strParam.nAppID = Int16.Parse(Util.ConvertToType("int16", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id")));
                strParam.bRsync = false;
                strParam.sPortNum = "443"; //Default value, this is not used currently
                strParam.sBksetFile = APPPATH + IBCOMMON + "\\" + requestdetails.username + "\\" + restorefile;
                strParam.sCuttoffTime = "";
                strParam.sRestoreVersion = "0"; //used only for restore version process
                strParam.sProfileUser = requestdetails.profilename;
                strParam.org_loc_restore = false;
                strParam.bRsyncEncStorage = false;
                #region snapshot restore
                // A snapshot restore always starts from 1 January 1980, converted with
                // DatetimeToLong. The end date is taken as given from SnapShotEndDate, and a
                // missing JSON key aborts the restore through the catch.
                if (IsSnapShotRestore)
                {
                    string enddate = string.Empty;
                    strParam.IsSnapshotRestore = IsSnapShotRestore;
                    strParam.StartDate = Util.DatetimeToLong(new DateTime(1980, 1, 1)).ToString();
                    enddate = IsWebSock ? inputDictionary["SnapShotEndDate"] : Util.GetAttributeValue(@"SnapShotEndDate=""", websockrequestdetails);
                    strParam.EndDate = enddate;
                }
                #endregion snapshot restore

                // The termination file is reset to "0" before the command is built, so a leftover
                // stop value from an earlier run is cleared first.
                objUtil.WriteintoUTF8file(APPPATH, "restore_term_" + requestdetails.username + ".txt", "0", true);
                CommandBuilder restorecommand = new CommandBuilder(strParam);
                string input = restorecommand.ToString();
                // The command is sent on a new thread, so this method returns before the
                // application processes STARTBACKUP. It passes the built command string and the
                // current process id.
                new Thread(() =>
                {
                    IDComponent.TCPIP.Instance.ProcessApplicationCommands(requestdetails.profilename, new IDComponent.TCP.ApplicationCommand("MAINUI", IDComponent.TCP.ApplicationCommands.STARTBACKUP,
                        input, Process.GetCurrentProcess().Id, strParam.sBksetName));
                }).Start();
            }
            catch (Exception) { }
        }
        #endregion
    }
}
