/*
 * Bridges the local backup service and a cloud notify server for remote management, keeping one
 * set of channels per logged-in profile. The lazily built singleton reads protocol flags from the
 * INI files, subscribes to local TCP messages, backup-set statistics, network availability and an
 * hourly timer, and then starts channels for each profile through StartWebManagement. Outgoing
 * local events become SendDataDetails, formatted as XML attribute strings or JSON depending on the
 * profile channel's IsWebsock, and SendData delivers them on a fresh thread. Channels call back
 * into the handlers here, which read one-shot poll flags from remotemanage.ini, clear them, and
 * build the content to upload. Incoming browser or adoption data goes through
 * connectedchannel_DataReceived to RequestProcess. Master propagation channels are shared by every
 * profile of one user through userProfileMapping and masterPropagationChannels, and the start,
 * stop and restart paths have to keep those two maps in step.
 */
namespace BrimeRel.RemoteManage
{
    using IDComponent;
    using IDComponent.MFTEnumeration;
    using IDComponent.TCP;
    using IDComponent.Utility;
    using IDComponent.Utility.NetworkManager;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using RemoteManagement.Channels;
    using RemoteManagement.RemoteManageUtil;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using System.Xml.Linq;
    using TCP = IDComponent.TCP;
    using AppResource = IDComponent.AppResource;

    /// <summary>
    /// Singleton coordinator whose dictionaries are read and changed from TCP event threads, the
    /// timer thread, network events and channel callbacks; lockobj is taken only when starting the
    /// stats thread and inside StartChannelsforProfile, and lockgetparams only inside
    /// GetChannelParams.
    /// </summary>
    class CloudManagement
    {
        /// <summary>
        /// Per-profile INI under APPPATH + IBCOMMON + "\\" + profilename + "\\" holding one-shot
        /// poll flags (status, bkpstatus, logdata, settingsdata, schdata, backupset, bkpnames); the
        /// Get* content builders read a flag and most of them write it back empty, so each change
        /// is uploaded once unless a forced update asks again.
        /// </summary>
        const string WEBMANAGEINI = "remotemanage.ini";

        /// <summary>
        /// APPPATH is the local data root and EXEPATH the folder of the entry assembly; user
        /// folders are built everywhere as APPPATH + IBCOMMON + "\\" + username + "\\", so IBCOMMON
        /// carries no leading or trailing separator.
        /// </summary>
        string APPPATH = string.Empty;
        string EXEPATH = string.Empty;
        /// <summary>
        /// Resource strings filled once in the constructor; ELMERAIDRIVE is the section name passed
        /// to every ReadUserProfile/WriteUserProfile call, and the INI names pick the global file
        /// (IBWINIDRIVEINI) or the per-user file (IBWINSERVERINI).
        /// </summary>
        string ELMERAIDRIVE = string.Empty;
        string IBCOMMON = string.Empty;
        string SCHDATAFILE = string.Empty;
        string IBWINIDRIVEINI = string.Empty;
        string IBWINSERVERINI = string.Empty;
        /// <summary>
        /// APPID selects branches by exact string compare: "1" enables master propagation and plain
        /// channel user names, and "4" skips ACCTYPE "ibwin" users and uses profile-specific
        /// backup-set lookups.
        /// </summary>
        string APPID = string.Empty;
        /// <summary>
        /// Suffix appended to the lowercased user name to form UsernameforChannel whenever APPID is
        /// not "1", and removed again with Replace in GetMasterChannelParams; for example, user
        /// "User1" becomes "user1_295A88EC".
        /// </summary>
        string ELMERAID = "_295A88EC";
        /// <summary>
        /// Placeholder texts written into BackupsetStats.size and count: "scanning" when no
        /// statistic exists yet, and the two missing texts when the path is gone from disk.
        /// </summary>
        private const string SCANNING_TXT = "scanning";
        private const string FOLDER_MISSING = "folder missing";
        private const string FILE_MISSING = "file missing";

        Util objUtil;
        /// <summary>
        /// Created on the first read of Instance; the constructor subscribes to events, so building
        /// a second object would add a second set of handlers.
        /// </summary>
        static CloudManagement instance = null;
        /// <summary>
        /// Keyed by profile name with default, case-sensitive comparison; most handlers index it
        /// directly, so a profile without a running channel raises KeyNotFoundException, which the
        /// surrounding catch logs or drops.
        /// </summary>
        Dictionary<string, ConnectedChannels> profileChannelList;
        /// <summary>
        /// Keyed by the lowercased user name; one propagation channel per user is started when a
        /// browser connects and removed when the browsers are cleared.
        /// </summary>
        Dictionary<string, PropagationChannel> propagationChannels;
        /// <summary>
        /// Keyed by profile name; several profiles of the same user point at one shared
        /// MasterPropagationChannel instance, so stopping it must wait until no profile in
        /// userProfileMapping still uses it.
        /// </summary>
        Dictionary<string, MasterPropagationChannel> masterPropagationChannels;
        /// <summary>
        /// User name to the list of profiles sharing that user's master channel; the channel of the
        /// list's first profile is the one reused when another profile joins.
        /// </summary>
        Dictionary<string, List<string>> userProfileMapping;
        object lockobj;
        object lockgetparams;
        System.Threading.Timer _timer;
        /// <summary>
        /// Flipped between 0 and 1 in SendProgress and sent as "gid" with progress and "?stop"
        /// messages: BackupID for backup and scheduled backup, RestoreID for restore and abort,
        /// SchBkpID for the final stop of a scheduled backup.
        /// </summary>
        int BackupID; int RestoreID;
        int SchBkpID;

        /// <summary>
        /// Private so that Instance is the only way in; paths come first because Util and every
        /// later INI path need them, and the dictionaries exist before any event is subscribed
        /// because the handlers index them.
        /// </summary>
        private CloudManagement()
        {
            APPPATH = Util.GetLocalPath();
            EXEPATH = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            objUtil = new Util(APPPATH, EXEPATH);

            lockobj = new object();
            lockgetparams = new object();

            ELMERAIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            APPID = AppResource.ResourceDictionary.Resources.GetResource("Id");

            string Old_api = string.Empty;
            // RMENC lives in the global INI; RunOldAPI becomes true only for the exact value "0",
            // so a missing key keeps the newer API unless HTTPS below turns it on.
            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "RMENC", ref Old_api);
            RemoteUtil.RunOldAPI = !string.IsNullOrEmpty(Old_api) && Old_api == "0";

            string enableHttps = string.Empty;
            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EnableHttps", ref enableHttps);
            // A missing or empty EnableHttps counts as enabled, and enabled HTTPS also forces
            // RunOldAPI; for example, EnableHttps absent and RMENC "1" end with UseHttps true and
            // RunOldAPI true.
            if (string.IsNullOrEmpty(enableHttps) || enableHttps == "1")
            {
                RemoteUtil.UseHttps = true;
                RemoteUtil.RunOldAPI = true;
            }
            else
            {
                RemoteUtil.UseHttps = false;
            }

            // Switches the shared WebManageConstants once here; CheckForNotifyIPChange repeats the
            // call each hour whenever the flag is still set.
            if (RemoteUtil.RunOldAPI)
            {
                WebManageConstants.ConvertToOldAPI();
            }

            profileChannelList = new Dictionary<string, ConnectedChannels>();
            propagationChannels = new Dictionary<string, PropagationChannel>();
            masterPropagationChannels = new Dictionary<string, MasterPropagationChannel>();
            userProfileMapping = new Dictionary<string, List<string>>();

            // MessageReceived carries messages the local service sends to this component, and
            // ServerMessageSent carries messages the service broadcast; both handlers dispatch on
            // the concrete message type.
            TCPIP.Instance.MessageReceived += new TCP.MessageReceivedEventHandler(Instance_MessageReceived);
            TCPIP.Instance.ServerMessageSent += new EventHandler<TCP.MessageEventArgs>(Instance_ServerMessageSent);
            ServerOperationsManager.Instance.BackupSetTotalStatsReceived += Instance_BackupSetTotalStatsReceived;

            var autoEvent = new AutoResetEvent(false);
            // First tick after 30,000 ms, then every 3,600,000 ms (one hour); each tick re-checks
            // account status, notify-server addresses and the HTTPS flag for every logged-in
            // profile.
            _timer = new System.Threading.Timer(CheckForNotifyIPChange, autoEvent, 30000, 3600000);
            NetworkManager.AvailabilityChanged += NetworkManager_AvailabilityChanged;
        }

        #region Socket Events

        /// <summary>
        /// Runs on the thread that raised the statistics event; the work moves to a new thread so
        /// that thread only pays for the thread start, which is all the lock covers.
        /// </summary>
        private void Instance_BackupSetTotalStatsReceived(string fileName, string userName, string backupsetName, string profileName)
        {
            try
            {
                lock (lockobj)
                {
                    Thread sendStats = new Thread(() => SendStats(fileName, userName, backupsetName, profileName));
                    sendStats.Start();
                }
            }
            catch (Exception)
            {
                RemoteLog.Write_Trace("[FileCountAndSize] : Exception in Instance_BackupSetTotalStatsReceived, xml file name : " + fileName);
            }
        }

        /// <summary>
        /// Builds a per-entry size and count list for one backup set from the statistics XML and
        /// the matching .txt path list, then uploads it on the backup-set channel; any failure,
        /// including a profile with no channel, is only traced.
        /// </summary>
        private void SendStats(string fileName, string userName, string backupsetName, string profileName)
        {
            try
            {
                Thread.Sleep(1000);
                RemoteLog.Write_Trace("Backupset Statistics received, in SendStats.");
                var xDoc = XDocument.Load(fileName);
                var items = xDoc.Root.Elements("item").ToList();
                object schema = null;
                List<BackupsetStats> bkpContentStats = new List<BackupsetStats>();
                if (items.Count() > 0)
                {
                    // The .txt file lists one backup-set entry path per line; each line gets one
                    // BackupsetStats in file order, matched against the XML items by exact path.
                    var bkpSets = System.IO.File.ReadAllLines(fileName.Replace("xml", "txt"));

                    bkpContentStats = bkpSets.Select(x => AppendSizeAndCount(x, items)).ToList();
                    schema = JArray.FromObject(bkpContentStats);
                }
                else
                {
                    // An empty statistics file still yields a single blank entry, so the JSON
                    // array sent is never empty.
                    bkpContentStats.Add(new BackupsetStats
                    {
                        path = string.Empty,
                        size = string.Empty,
                        count = string.Empty
                    });
                }

                schema = JArray.FromObject(bkpContentStats);

                var datadetails = new SendDataDetails();
                // Websocket channels split sets by name: a name containing "default" (any case)
                // goes to defaultbackupset and anything else to localbackupset; XML channels use
                // the single backupset type, so "Default BackupSet_PC1" gives defaultbackupset on
                // websocket and backupset otherwise.
                datadetails.channeltype = profileChannelList[profileName].IsWebsock ? (backupsetName.ToLowerInvariant().Contains("default") ? ChannelType.defaultbackupset : ChannelType.localbackupset) : ChannelType.backupset;
                datadetails.profilename = profileName;
                datadetails.username = userName;
                datadetails.datatosend = backupsetName;
                datadetails.JObjectContent = schema;
                // datatowrite holds the set name mapped to the serialized stats list, formatted by
                // RemoteUtil for persistent storage, while JObjectContent carries the same list as
                // a JArray for the live send.
                datadetails.datatowrite = RemoteUtil.GetBackupsetJsonFormat(new Dictionary<string, string> { { backupsetName, JsonConvert.SerializeObject(bkpContentStats) } });
                SendData(datadetails);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("[FileCountAndSizeParsing] : Exception in SendStats. \n" + ex.Message);
            }
        }

        /// <summary>
        /// Finds the XML item whose path attribute equals the entry exactly (case-sensitive); a
        /// trailing backslash marks a folder, and missing folders or files get the missing texts
        /// instead of numbers; if anything throws, an empty BackupsetStats is returned.
        /// </summary>
        private BackupsetStats AppendSizeAndCount(string bkpset, List<XElement> items)
        {
            BackupsetStats output = new BackupsetStats();
            try
            {
                foreach (XElement element in items)
                {
                    string bkpsetName = (string)element.Attribute("path");
                    // Only the first matching item is used; for example, an item with path
                    // "D:\Docs\", size "2048" and filecount "7" whose folder exists yields size
                    // "2048" and count "7".
                    if (bkpset == bkpsetName)
                    {
                        string bkpSize = (string)element.Attribute("size");
                        string fileCount = (string)element.Attribute("filecount");

                        // Disk existence is checked before the statistics are trusted, so a folder
                        // deleted since the scan reports "folder missing" even when the XML still
                        // lists numbers.
                        if (bkpsetName.EndsWith("\\") && !System.IO.Directory.Exists(bkpsetName))
                        {
                            return new BackupsetStats
                            {
                                path = bkpsetName,
                                size = FOLDER_MISSING,
                                count = FOLDER_MISSING
                            };
                        }
                        else if (!bkpsetName.EndsWith("\\") && !System.IO.File.Exists(bkpsetName))
                        {
                            return new BackupsetStats
                            {
                                path = bkpsetName,
                                size = FILE_MISSING,
                                count = FILE_MISSING
                            };
                        }

                        // An empty size or count attribute means the scan has not finished and
                        // becomes "scanning"; a "0" is kept as long as the path still exists, and
                        // any other value is passed through unchanged.
                        return new BackupsetStats
                        {
                            path = bkpsetName,
                            size = (string.IsNullOrEmpty(bkpSize) ? SCANNING_TXT : (bkpSize.ToLowerInvariant() == "0" ? (System.IO.Directory.Exists(bkpsetName) || System.IO.File.Exists(bkpsetName) ? bkpSize : (System.IO.File.GetAttributes(bkpsetName).HasFlag(FileAttributes.Directory) ? FOLDER_MISSING : FILE_MISSING)) : bkpSize)),
                            count = (string.IsNullOrEmpty(fileCount) ? SCANNING_TXT : (fileCount.ToLowerInvariant() == "0" ? (System.IO.Directory.Exists(bkpsetName) || System.IO.File.Exists(bkpsetName) ? fileCount : (System.IO.File.GetAttributes(bkpsetName).HasFlag(FileAttributes.Directory) ? FOLDER_MISSING : FILE_MISSING)) : fileCount))
                        };
                    }
                }

                // No statistic for this entry: a non-folder path that no longer exists is reported
                // as missing, and everything else is assumed to be still scanning.
                if (!bkpset.EndsWith("\\") && !System.IO.File.Exists(bkpset))
                {
                    return new BackupsetStats
                    {
                        path = bkpset,
                        size = FILE_MISSING,
                        count = FILE_MISSING
                    };
                }

                return new BackupsetStats
                {
                    path = bkpset,
                    size = SCANNING_TXT,
                    count = SCANNING_TXT
                };
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("[FileCountAndSizeParsing] : Exception in AppendSizeAndCount. " + ex.Message);
            }

            return output;
        }

        /// <summary>
        /// Raised by NetworkManager whenever connectivity changes; the refresh runs on the raising
        /// thread, including its five-second wait.
        /// </summary>
        private void NetworkManager_AvailabilityChanged(object sender, NetworkConnectionStatusChangedArgs e)
        {
            GetAllPropagatedData();
        }

        /// <summary>
        /// Once the network is back, re-reads the stored propagation and master propagation content
        /// for every logged-in profile and re-applies it locally; the loop's key is the profile
        /// name and the value is the user name.
        /// </summary>
        private void GetAllPropagatedData()
        {
            if (NetworkManager.IsAvailable)
            {
                RemoteLog.Write_Trace("Network is available.");
                // Waits five seconds before reading the profiles, on the thread that raised the
                // network event.
                System.Threading.Thread.Sleep(5000);
                var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                foreach (var item in loggedInUsers)
                {
                    Util objUtilty = new Util(APPPATH, EXEPATH, item.Key);
                    // For APPID "4", profiles whose user has ACCTYPE "ibwin" are skipped here and
                    // in every other loop that starts channels.
                    if (APPID == "4")
                    {
                        string acctype = string.Empty;
                        objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + item.Value.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref acctype);
                        if (acctype.ToLowerInvariant() == "ibwin")
                        {
                            RemoteLog.Write_Trace(item.Value + " old user");
                            continue;
                        }
                    }
                    var newChannel = GetChannelParams(item.Value.ToLowerInvariant(), item.Key);
                    // The channel is found with a case-insensitive key match; when no profile
                    // channel exists, FirstOrDefault yields a null Value and
                    // UpdatefromPropagationChannel's catch absorbs the failure.
                    if (newChannel != null)
                        UpdatefromPropagationChannel(newChannel.Username, item.Key, profileChannelList.Where(x => x.Key.ToLowerInvariant() == newChannel.ProfileName.ToLowerInvariant()).FirstOrDefault().Value);
                    // GetMasterChannelParams returns null for websocket users, for unpaid or
                    // personal plans, and when no server is configured, so in those cases only the
                    // profile channel data is refreshed.
                    var masterChannel = GetMasterChannelParams(item.Value.ToLowerInvariant(), item.Key);
                    if (masterChannel != null)
                        UpdatefromMasterPropagationChannel(masterChannel.Username, masterPropagationChannels.Where(x => x.Key.ToLowerInvariant() == masterChannel.ProfileName.ToLowerInvariant()).FirstOrDefault().Value);
                }
            }
            else
            {
                RemoteLog.Write_Trace("Network is not available");
            }
        }

        /// <summary>
        /// Hourly timer callback for each logged-in profile: profiles marked AdoptLogout "1" are
        /// skipped, closed or expired accounts (ACCSTATUS "C" or "E") have their channels stopped,
        /// and every other profile is checked for a changed notify server; afterwards the global
        /// HTTPS flag is re-read.
        /// </summary>
        private void CheckForNotifyIPChange(object state)
        {
            var loggedInUsers = objUtil.GetLoggedInProfileUsers();
            foreach (var item in loggedInUsers)
            {
                string isLogout = string.Empty;
                // AdoptLogout "1" skips the whole iteration, including the HTTPS re-check that
                // follows.
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + item.Value + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AdoptLogout", ref isLogout);
                if (isLogout == "1")
                {
                    continue;
                }

                var objUtilty = new Util(APPPATH, EXEPATH, item.Key);
                string statsus = string.Empty;
                objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + item.Value + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS", ref statsus);
                if (statsus == "C" || statsus == "E")
                {
                    Stop(item.Key);
                }
                else
                {
                    if (APPID == "4")
                    {
                        string acctype = string.Empty;
                        objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + item.Value.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref acctype);
                        if (acctype.ToLowerInvariant() == "ibwin")
                        {
                            RemoteLog.Write_Trace(item.Value + " old user");
                            continue;
                        }
                    }
                    // The ibwin skip above also bypasses the HTTPS re-check for that profile,
                    // because continue jumps to the next profile.
                    CheckandRestartChannels(item.Value, item.Key);
                }

                // The protocol is re-read from the global INI on each pass; when it differs from
                // the value held before the read, this profile's channels are stopped and started
                // so they reconnect with the other scheme and its matching notify-server key.
                var oldProtocol = RemoteUtil.UseHttps;
                string enableHttps = string.Empty;
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EnableHttps", ref enableHttps);
                if (string.IsNullOrEmpty(enableHttps) || enableHttps == "1")
                {
                    RemoteUtil.UseHttps = true;
                    RemoteUtil.RunOldAPI = true;
                }
                else
                {
                    RemoteUtil.UseHttps = false;
                }

                if (RemoteUtil.RunOldAPI)
                    WebManageConstants.ConvertToOldAPI();

                if (oldProtocol != RemoteUtil.UseHttps)
                {
                    RemoteLog.Write_Trace("Shifting to http: " + RemoteUtil.UseHttps);
                    Stop(item.Key);
                    Start(item.Value, item.Key, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Lazy accessor; the object is built on first use, and nothing here serialises the null
        /// check.
        /// </summary>
        public static CloudManagement Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CloudManagement();
                }

                return instance;
            }
        }

        #region Command Transmission

        /// <summary>
        /// Translates broadcast messages from the local service into browser updates: progress
        /// during backup or restore, logs and final status after a result, progress-state toggles
        /// for commands, and schedule changes; every failure, including a profile with no channel,
        /// is traced.
        /// </summary>
        private void Instance_ServerMessageSent(object sender, TCP.MessageEventArgs e)
        {
            string content = string.Empty; object value = null; object schema = null;
            try
            {
                if (e.Message.Type == IDComponent.TCP.MessageType.PROGRESS_RESPONSE)
                {
                    ProgressResponse progres = e.Message as ProgressResponse;
                    if (progres.OpType == IDComponent.TCP.OpType.BACKUP || progres.OpType == IDComponent.TCP.OpType.SCHEDULED_BACKUP || progres.OpType == IDComponent.TCP.OpType.RESTORE || progres.OpType == IDComponent.TCP.OpType.ABORT)
                    {
                        // The payload starts at the first "<item" when present, otherwise at the
                        // first "{"; when neither exists, IndexOf returns -1, Remove throws, and
                        // the outer catch traces the message.
                        content = e.Message.Contents.Contains("<item") ? e.Message.Contents.Remove(0, e.Message.Contents.IndexOf("<item")) : e.Message.Contents.Remove(0, e.Message.Contents.IndexOf("{"));

                        if (profileChannelList[e.Message.ProfileName].IsWebsock)
                        {
                            IDictionary<string, string> status = new Dictionary<string, string>();
                            // The file-list preparation message is rebuilt from its XML attributes
                            // because it carries no JObjectContent; every other progress message
                            // reuses the message's own dictionary, so the keys added below also
                            // end up in that dictionary.
                            if (content.Contains("MSG_PREP_FILE_LIST"))
                            {
                                status.Add("desc", "MSG_PREP_FILE_LIST");
                                status.Add("username", Util.GetAttributeValue("username=\"", content));
                                status.Add("bkpSetName", Util.GetAttributeValue("bkpSetName=\"", content));
                            }
                            else
                            {
                                status = progres.JObjectContent;
                            }
                            // prgtype codes: 1 backup, 2 scheduled backup, 3 restore, 4 abort;
                            // backups report BackupID as gid and restore or abort report
                            // RestoreID.
                            if (progres.OpType == IDComponent.TCP.OpType.BACKUP)
                            {
                                status.Add("prgtype", "1");
                                status.Add("gid", BackupID.ToString());
                            }
                            else if (progres.OpType == IDComponent.TCP.OpType.SCHEDULED_BACKUP)
                            {
                                status.Add("prgtype", "2");
                                status.Add("gid", BackupID.ToString());
                            }
                            else if (progres.OpType == IDComponent.TCP.OpType.RESTORE)
                            {
                                status.Add("prgtype", "3");
                                status.Add("gid", RestoreID.ToString());
                            }
                            else if (progres.OpType == IDComponent.TCP.OpType.ABORT)
                            {
                                status.Add("prgtype", "4");
                                status.Add("gid", RestoreID.ToString());
                            }
                            value = JObject.FromObject(status);
                        }
                        else
                        {
                            // XML progress keeps the item's attributes, drops the closing "/>" and
                            // appends prgtype and gid; for example, <item desc="x"/> becomes <item
                            // desc="x" prgtype="1" gid="0"/>.
                            content = content.Remove(content.LastIndexOf("/>"));
                            if (progres.OpType == OpType.BACKUP)
                                content = content + " prgtype=\"1\" gid=\"" + BackupID + "\"/>";
                            else if (progres.OpType == OpType.SCHEDULED_BACKUP)
                                content = content + " prgtype=\"2\" gid=\"" + BackupID + "\"/>";
                            else if (progres.OpType == OpType.RESTORE)
                                content = content + " prgtype=\"3\" gid=\"" + RestoreID + "\"/>";
                            else if (progres.OpType == OpType.ABORT)
                                content = content + " prgtype=\"4\" gid=\"" + RestoreID + "\"/>";
                        }

                        // Progress is sent only while a browser is attached to this profile's
                        // channel; a missing profile makes IsBrowserConnected return false.
                        if (IsBrowserConnected(e.Message.ProfileName))
                        {
                            var datadetails = new SendDataDetails();
                            datadetails.profilename = e.Message.ProfileName;
                            datadetails.channeltype = ChannelType.progress;
                            if (profileChannelList[e.Message.ProfileName].IsWebsock)
                                datadetails.JObjectContent = value;
                            else
                                datadetails.datatosend = content;

                            SendData(datadetails);
                        }
                    }
                }
                else if (e.Message.Type == IDComponent.TCP.MessageType.BACKUP_RESTORE_RESULT && e.Message is BackupRestoreResult)
                {
                    var result = e.Message as BackupRestoreResult;
                    var logview = new LogviewProcess(APPPATH, EXEPATH);
                    SendDataDetails webLogData = new SendDataDetails();
                    webLogData.profilename = result.ProfileName;
                    webLogData.username = result.UserName;
                    webLogData.channeltype = ChannelType.log;
                    if (profileChannelList[e.Message.ProfileName].IsWebsock)
                    {
                        // The websocket log payload is sent as a JArray for display, and it is
                        // stored as a one-element array whose "logdata" value is that array's JSON
                        // text.
                        webLogData.JObjectContent = logview.ReadLatestJsonLogs(result.UserName, 30);
                        webLogData.datatowrite = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "logdata", ((JArray)webLogData.JObjectContent).ToString() } } });
                    }
                    else
                    {
                        webLogData.datatowrite = logview.ReadLatestLogs(result.UserName, 30);
                    }

                    SendData(webLogData);
                    // SendData returns as soon as it has started a thread, so these 50 ms pauses
                    // are the only spacing between the log, status and stop sends.
                    Thread.Sleep(50);

                    if (result.OpType.ToLowerInvariant() == "backup" || result.OpType.ToLowerInvariant() == "schbackup" || result.OpType.ToLowerInvariant() == "restore")
                    {
                        var serverTime = GetserverTime((result as IDComponent.TCP.TCPMessage).ProfileName);

                        string status = string.Empty;
                        string bkpstatus = string.Empty;
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + result.UserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "LastBackupStatus", ref status);
                        // LastBackupStatus values of three or more characters keep only their
                        // first character (for example "1ab" gives "1"); otherwise the result
                        // decides, "0" for success without errors and "1" for anything else.
                        if (!string.IsNullOrEmpty(status) && status.Length >= 3)
                        {
                            status = status[0].ToString();
                        }
                        else
                        {
                            status = string.IsNullOrEmpty(result.Errors) && result.Result ? "0" : "1";
                        }

                        if (profileChannelList[e.Message.ProfileName].IsWebsock)
                        {
                            var webdatadetails = new Dictionary<string, string>();
                            // lbs packs time, status and a local-backup flag with underscores; for
                            // example, server time "12345", status "0" and a local backup give
                            // "12345_0_1", and the local clock through DatetimeToLong stands in
                            // when the server time is empty.
                            string lastbkptime = string.IsNullOrEmpty(serverTime) ? Util.DatetimeToLong(DateTime.Now).ToString() : serverTime;
                            webdatadetails.Add("lbs", lastbkptime + "_" + status + "_" + (result.IsLocalBackup ? "1" : "0"));
                            webdatadetails.Add("la", serverTime);
                            value = JObject.FromObject(webdatadetails);
                            schema = JArray.FromObject(new List<Dictionary<string, string>>() { webdatadetails });
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(serverTime))
                                bkpstatus = string.Format(@"<item inprogress=""0"" status=""{0}"" time=""{1}""/>", status, serverTime);
                            else
                                bkpstatus = string.Format(@"<item inprogress=""0"" status=""{0}"" time=""{1}""/>", status, Util.DatetimeToLong(DateTime.Now));
                        }

                        RemoteLog.Write_Trace("[BackupRestoreResult] : " + bkpstatus);

                        try
                        {
                            // Profiles without a master channel make the indexer throw; that is
                            // swallowed on purpose, so the user-facing sends below still happen.
                            masterPropagationChannels[(result as IDComponent.TCP.TCPMessage).ProfileName].UpdateBkpStatustoAdmin((result as IDComponent.TCP.TCPMessage).ProfileName, status);
                        }
                        catch
                        {
                        }

                        // A restore does not change the last-backup status, so only backups send
                        // the backupstatus channel.
                        if (result.OpType.ToLowerInvariant() != "restore")
                        {
                            var bkpdatadetails = new SendDataDetails();
                            bkpdatadetails.profilename = e.Message.ProfileName;
                            bkpdatadetails.channeltype = ChannelType.backupstatus;
                            if (profileChannelList[e.Message.ProfileName].IsWebsock)
                            {
                                bkpdatadetails.JObjectContent = value;
                                bkpdatadetails.datatowrite = schema;
                            }
                            else
                                bkpdatadetails.datatowrite = bkpstatus;
                            SendData(bkpdatadetails);
                        }

                        // Defaults cover nothing but this branch, since only the three operation
                        // names above reach it; schbackup pairs prgtype 2 with SchBkpID, backup 1
                        // with BackupID, and restore 3 with RestoreID.
                        int opType = 1;
                        int gid = 0;
                        if (result.OpType.ToLowerInvariant() == "schbackup")
                        {
                            opType = 2;
                            gid = SchBkpID;
                        }
                        else if (result.OpType.ToLowerInvariant() == "backup")
                        {
                            opType = 1;
                            gid = BackupID;
                        }
                        else if (result.OpType.ToLowerInvariant() == "restore")
                        {
                            opType = 3;
                            gid = RestoreID;
                        }

                        Thread.Sleep(50);
                        string completed = string.Empty;
                        if (profileChannelList[e.Message.ProfileName].IsWebsock)
                        {
                            var progress = new Dictionary<string, string>();
                            progress.Add("desc", "?stop");
                            progress.Add("prgtype", opType.ToString());
                            progress.Add("gid", gid.ToString());
                            value = JObject.FromObject(progress);
                        }
                        else
                        {
                            completed = string.Format(@"<item desc=""?stop"" prgtype=""{0}"" gid=""{1}""/>", opType.ToString(), gid);
                        }

                        var completeddatadetails = new SendDataDetails();
                        completeddatadetails.profilename = e.Message.ProfileName;
                        completeddatadetails.channeltype = ChannelType.progress;
                        if (profileChannelList[e.Message.ProfileName].IsWebsock)
                        {
                            completeddatadetails.JObjectContent = value;
                        }
                        else
                            completeddatadetails.datatosend = completed;
                        SendData(completeddatadetails);
                    }
                }
                else if (e.Message.Type == IDComponent.TCP.MessageType.COMMAND && e.Message is TCP.TCPCommand)
                {
                    // Commands echoed by the service go through the same progress and status
                    // bookkeeping as commands received directly.
                    var cmd = e.Message as TCPCommand;
                    SendProgress(cmd, e.Message);
                }
                else if (e.Message is RemoteManageSchCommand)
                {
                    // data changes in another browser; send it to all browsers
                    SchedulerFormat(e.Message);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Instance_ServerMessageSent: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies an old machine's remote-management data into the current profile during adoption;
        /// XML channels read four persisted channels, rewrite names and paths for this machine, and
        /// feed each one through connectedchannel_DataReceived as if a browser had sent it, while
        /// websocket channels take the JSON database path; adoption details are sent at the end
        /// even when no old data was requested.
        /// </summary>
        private void GetOldMachineData(TCPMessage message)
        {
            try
            {
                var cmd = message as TCP.RemoteManageAdoptionRequestCommand;
                RemoteLog.Write_Trace("RemoteManageAdoptionRequestCommand received.");
                if (cmd.IsOldDataRequired)
                {
                    if (!profileChannelList[cmd.CurrentProfName].IsWebsock)
                    {
                        // The four channels are processed in this order, backup sets first, so the
                        // schedule and settings applied afterwards can refer to sets that already
                        // exist.
                        var channels = new ChannelType[] { ChannelType.defaultbackupset, ChannelType.localbackupset, ChannelType.scheduler, ChannelType.settings };
                        foreach (var channel in channels)
                        {
                            var content = profileChannelList[cmd.CurrentProfName].PersistantStorageRead(cmd.OldMachineProfile, cmd.OldMacID, channel);
                            if (!string.IsNullOrEmpty(content))
                            {
                                RemoteLog.Write_Trace("[CONTENT] : " + content);
                                var resultcontent = content;
                                if (channel == ChannelType.defaultbackupset || channel == ChannelType.localbackupset)
                                {
                                    // DecompressString reports whether the stored text was
                                    // compressed; compressed content is expected to be the set's
                                    // JSON list, and anything else is used as it stands, one path
                                    // per line.
                                    bool isCompressed = Util.DecompressString(content, ref resultcontent);
                                    RemoteLog.Write_Trace("[AFTER-COMPRESSION] : " + resultcontent);
                                    if (!string.IsNullOrEmpty(resultcontent) && isCompressed != false)
                                    {
                                        // The compressed content is the set's JSON list of items: its paths go on as lines.
                                        resultcontent = string.Join(Environment.NewLine, JArray.Parse(resultcontent).Select(item => (string)item["path"]));
                                    }
                                    else
                                    {
                                        resultcontent = content;
                                    }

                                    var contents = new List<string>();
                                    // Old sets are merged into this machine's own set for the
                                    // current profile; for example, profile "PC1" gives "Default
                                    // BackupSet_PC1" or "LocalBackupSet_PC1".
                                    var bksetname = channel == ChannelType.defaultbackupset ? "Default BackupSet_" : "LocalBackupSet_";
                                    bksetname += cmd.CurrentProfName;
                                    objUtil.GetBackupSetContent(bksetname, cmd.UserName, ref contents);
                                    contents.AddRange(resultcontent.Split(new string[] { Environment.NewLine }, StringSplitOptions.None));
                                    // Merging keeps the first of any paths that differ only by
                                    // letter case, with the current machine's entries ahead of the
                                    // old machine's.
                                    contents = contents.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                                    var bkpSets = new List<string>();
                                    // Content that does not start with "/" is treated as Windows
                                    // paths and pruned of nested entries by PrepareBackupset;
                                    // Unix-style lists from other systems pass through unchanged.
                                    if (!resultcontent.StartsWith("/"))
                                    {
                                        //Windows
                                        bkpSets = PrepareBackupset(contents);
                                    }
                                    else
                                    {
                                        bkpSets = contents;
                                    }
                                    if (bkpSets.Count > 0)
                                    {
                                        resultcontent = string.Join(Environment.NewLine, bkpSets.Distinct(StringComparer.InvariantCultureIgnoreCase));
                                        // The merged list is prefixed with a
                                        // <backupsetname="..."/> header line naming the target
                                        // set; when the list is empty, no header is added and
                                        // resultcontent stays as decoded.
                                        resultcontent = "<backupsetname=\"" + HttpUtility.UrlDecode(bksetname) + "\"/>" + Environment.NewLine + (resultcontent);
                                    }
                                    RemoteLog.Write_Trace("[AFTER-BKPSETPARSING] : " + resultcontent);
                                }
                                else if (channel == ChannelType.scheduler)
                                {
                                    // Schedule lines without a bksetname are copied unchanged;
                                    // Default or Local schedule lines that mention the old profile
                                    // get ProfileUser and bksetname rewritten to the current
                                    // profile, and all other lines are dropped.
                                    resultcontent = string.Empty;
                                    var xmlContent = content.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                    foreach (string item in xmlContent)
                                    {
                                        string itemContent = string.Empty;
                                        string bkpSetName = Util.GetAttributeValue("bksetname=\"", item);
                                        if (string.IsNullOrEmpty(bkpSetName))
                                        {
                                            resultcontent = resultcontent + (string.IsNullOrEmpty(itemContent) ? item : itemContent) + Environment.NewLine;
                                            continue;
                                        }
                                        if (bkpSetName.StartsWith("Default") || bkpSetName.StartsWith("Local"))
                                        {
                                            if (bkpSetName.Contains(cmd.OldMachineProfile))
                                            {
                                                string replacePattern = "ProfileUser=\"" + cmd.OldMachineProfile + "\"";
                                                string withPattern = "ProfileUser=\"" + cmd.CurrentProfName + "\"";
                                                // For example, with old profile "OLD" and current
                                                // profile "NEW", ProfileUser="OLD" becomes
                                                // ProfileUser="NEW" and bksetname="Default
                                                // BackupSet_OLD" becomes bksetname="Default
                                                // BackupSet_NEW".
                                                itemContent = item.Replace(replacePattern, withPattern);

                                                string replaceBkpSetNamePattern = "bksetname=\"" + bkpSetName + "\"";
                                                var bkpSetProfileName = bkpSetName.StartsWith("Default") ? "Default BackupSet_" : "LocalBackupSet_";
                                                string withBkpSetNamePattern = "bksetname=\"" + bkpSetProfileName + cmd.CurrentProfName + "\"";
                                                resultcontent = resultcontent + itemContent.Replace(replaceBkpSetNamePattern, withBkpSetNamePattern) + Environment.NewLine;
                                            }
                                        }
                                    }
                                }
                                else if (channel == ChannelType.settings)
                                {
                                    // resultcontent still equals content here; the old machine
                                    // name in txt_mpc is swapped for this machine's name from
                                    // GetCompName, and pipe-separated exclude lists are expanded
                                    // to one entry per line.
                                    var oldMachineMPC = Util.GetAttributeValue("txt_mpc=\"", content);
                                    string replaceMPCPattern = "txt_mpc=\"" + oldMachineMPC + "\"";
                                    var newMachineMPC = objUtil.GetCompName(cmd.UserName);
                                    string withMPCPattern = "txt_mpc=\"" + newMachineMPC + "\"";
                                    resultcontent = resultcontent.Replace(replaceMPCPattern, withMPCPattern);
                                    resultcontent = ParseExcludedData(resultcontent);
                                }
                                RemoteLog.Write_Trace("Transferring channel : " + channel + ", data : " + resultcontent);

                                var webDetails = new WebManageDataDetails();
                                webDetails.Username = cmd.UserName;
                                webDetails.ProfileName = cmd.CurrentProfName;
                                // Default and local sets are both delivered as the generic
                                // backupset type, which is what the XML request parser expects.
                                webDetails.DataType = (channel == ChannelType.defaultbackupset || channel == ChannelType.localbackupset) ? ChannelType.backupset : channel;
                                webDetails.Data = resultcontent;
                                connectedchannel_DataReceived(webDetails);
                            }
                        }


                        // Set once after all four channels have been attempted, even if some had
                        // no stored content.
                        RemoteUtil.IsDataPropagated = true;
                    }
                    else
                    {
                        this.GetMachineWebsockDataFromJsonDB(cmd.UserName, cmd.CurrentProfName, cmd.OldMachineProfile, cmd.OldMacID, false);
                    }
                }

                // Runs whether or not old data was requested, and after the data copy, so the
                // server learns of the adoption only once local data has been applied.
                profileChannelList[cmd.CurrentProfName].SendAdoptionDetails(cmd.OldMachineProfile, cmd.OldMacID, cmd.OldDeviceID);
            }
            catch (Exception)
            {
            }

        }
        
        /// <summary>
        /// Normalises a time string to "MM-dd-yyyy H:mm:ss" by trying three exact formats in turn;
        /// the offset format is converted to local time by ParseExact, and a string no format
        /// accepts is returned unchanged.
        /// </summary>
        private string ParseSchTimeFormat(string nxtTrfValue)
        {
            string output = string.Empty;
            try
            {
                DateTime fileRetainDate = DateTime.ParseExact(nxtTrfValue,
                      "MM-dd-yyyy H:mm:ss",
                     System.Globalization.CultureInfo.InvariantCulture);
                output = fileRetainDate.ToString("MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch { }
            if (string.IsNullOrEmpty(output))
            {
                try
                {
                    DateTime fileRetainDate = DateTime.ParseExact(nxtTrfValue,
                     "yyyy-MM-dd HH:mm:ss zzz",
                    System.Globalization.CultureInfo.InvariantCulture);
                    output = fileRetainDate.ToString("MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch { }                
            }

            if (string.IsNullOrEmpty(output))
            {
                try
                {
                    DateTime fileRetainDate = DateTime.ParseExact(nxtTrfValue,
                     "yyyy-MM-dd HH:mm:ss",
                    System.Globalization.CultureInfo.InvariantCulture);
                    output = fileRetainDate.ToString("MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch { }                
            }           

            if (!string.IsNullOrEmpty(output))
            {
                return output;
            }
            return nxtTrfValue;
        }

        /// <summary>
        /// Sorts the caller's list in place, drops every entry x for which x.IsSubPathOf(item)
        /// holds for another entry, then returns folder entries (trailing backslash) ahead of file
        /// entries, each group in sorted order.
        /// </summary>
        private List<string> PrepareBackupset(List<string> bkpContent)
        {
            bkpContent.Sort();
            List<string> output = new List<string>();
            List<string> removableSet = new List<string>();
            List<string> withSlash = new List<string>();
            List<string> withoutSlash = new List<string>();
            try
            {
                foreach (var item in bkpContent)
                {
                    // The foreach keeps enumerating the sorted list it started with; reassigning
                    // bkpContent only narrows what later Where and Except calls and the grouping
                    // below see.
                    removableSet.AddRange(bkpContent.Where(x => x.IsSubPathOf(item) && x != item));
                    bkpContent = bkpContent.Except(removableSet).ToList();
                }

                // For example, ["D:\x.doc", "C:\A\"] with no nesting comes out as ["C:\A\",
                // "D:\x.doc"].
                withSlash.AddRange(bkpContent.Where(a => a.EndsWith(@"\")));
                withoutSlash.AddRange(bkpContent.Except(withSlash));

                output.AddRange(withSlash);
                output.AddRange(withoutSlash);
                return output;
            }
            catch (Exception)
            {
                RemoteLog.Write_Trace("Exception occured in PrepareBackupset");
            }
            finally
            {
                // Only the helper lists are cleared; output is a separate list, so the returned
                // result is unaffected.
                removableSet.Clear();
                withSlash.Clear();
                withoutSlash.Clear();
            }
            return output;
        }

        /// <summary>
        /// Dispatches messages sent to this component by concrete type; the order of the checks
        /// matters, because the generic COMMAND/TCPCommand branch sits ahead of the adoption,
        /// nickname and stop branches, which are reached only by messages that do not match it.
        /// </summary>
        private void Instance_MessageReceived(object sender, TCPMessage message)
        {
            try
            {
                if (message is TCP.RemoteManageSchCommand)
                {
                    SchedulerFormat(message);
                    try
                    {
                        // A schedule change counts as activity, so the shared master channel's
                        // alive time is refreshed without the alive flag.
                        if (masterPropagationChannels.Keys.Contains(message.ProfileName))
                        {
                            var bkpset = masterPropagationChannels[message.ProfileName];
                            bkpset.UpdateAliveTimetoAdmin(false);
                        }
                    }
                    catch
                    {

                    }
                }
                else if (message is TCP.RemoteManageBkpSetCommand || message is TCP.BackupSetChangedFromContextMenu)
                {
                    BackupsetFormat(message);
                }
                else if (message is TCP.RemoteManageSettingsCommand)
                {
                    var cmd = message as TCP.RemoteManageSettingsCommand;
                    // Settings go to the profile named in the command, then every logged-in
                    // profile of the same user (case-insensitive) gets an empty CLDUSRCONFIG send;
                    // SettingsFormat has no catch, so its failure also skips those sends.
                    SettingsFormat(cmd.UserName, cmd.ProfileName);

                    var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                    foreach (var item in loggedInUsers)
                    {
                        if (item.Value.ToLowerInvariant() == cmd.UserName.ToLowerInvariant())
                        {
                            var datadetails = new SendDataDetails();
                            datadetails.profilename = item.Key;
                            datadetails.username = cmd.UserName;
                            datadetails.channeltype = ChannelType.CLDUSRCONFIG;
                            SendData(datadetails);
                        }
                    }
                }
                else if (message is TCP.RemoteManageLogCommand)
                {
                    LogviewFormat(message);
                }
                else if (message is TCP.RemoteManageStatusCommand)
                {
                    var cmd = message as TCP.RemoteManageStatusCommand;
                    var datadetails = new SendDataDetails();
                    datadetails.profilename = (cmd as TCP.TCPMessage).ProfileName;
                    datadetails.channeltype = ChannelType.startstop;
                    // Status content is built in the profile channel's own format before the
                    // enable or disable decision below.
                    if (profileChannelList[message.ProfileName].IsWebsock)
                    {
                        datadetails.JObjectContent = GetJsonstatusContent(cmd.UserName, (cmd as TCP.TCPMessage).ProfileName, true);
                        datadetails.datatowrite = new JArray(datadetails.JObjectContent);
                    }
                    else
                    {
                        datadetails.datatowrite = GetstatusContent(cmd.UserName, (cmd as TCP.TCPMessage).ProfileName, true);
                    }

                    // Contents "0" re-enables remote management and then sends the status; any
                    // other value sends the status (XML channels send it a second time with <item
                    // disable="1"/> as datatosend) and then disables the channel.
                    if ((cmd as TCP.TCPMessage).Contents == "0")
                    {
                        profileChannelList[(cmd as TCP.TCPMessage).ProfileName].DisableEnableRemoteManage(true);
                        SendData(datadetails);
                    }
                    else
                    {
                        if (!profileChannelList[message.ProfileName].IsWebsock)
                        {
                            SendData(datadetails);
                            datadetails.datatosend = "<item disable=\"1\"/>";
                        }
                        SendData(datadetails);
                        profileChannelList[(cmd as TCP.TCPMessage).ProfileName].DisableEnableRemoteManage(false);
                    }
                    try
                    {
                        if (masterPropagationChannels.Keys.Contains((cmd as TCP.TCPMessage).ProfileName))
                        {
                            var bkpset = masterPropagationChannels[(cmd as TCP.TCPMessage).ProfileName];
                            bkpset.UpdateAliveTimetoAdmin(false);
                        }
                    }
                    catch
                    {

                    }
                }
                else if (message is TCP.RemoteManagBkpsetNameCommand)
                {
                    BkpsetNamesFormat(message);
                }
                else if (message is TCP.LoginCommand && message.Type == MessageType.COMMAND)
                {
                    // Login handling can restart channels and wait on sleeps, so it runs on a
                    // background task instead of the message thread.
                    Task.Factory.StartNew(() => LoginChangedForBriveDor(message));
                }
                else if (message is TCP.RemoteManagArchiveCleanupCommand)
                {
                    var cmd = message as TCP.RemoteManagArchiveCleanupCommand;
                    var datadetails = new SendDataDetails();

                    datadetails.profilename = cmd.ProfileName;
                    datadetails.channeltype = ChannelType.archivecleanup;
                    datadetails.datatosend = cmd.Contents;
                    datadetails.datatowrite = cmd.Contents;
                    // XML channels send the raw contents; websocket channels replace them with the
                    // message's dictionary and store it as a one-element JArray.
                    if (profileChannelList[message.ProfileName].IsWebsock)
                    {
                        datadetails.JObjectContent = cmd.JObjectContent;
                        datadetails.datatowrite = JArray.FromObject(new List<IDictionary<string, string>> { cmd.JObjectContent });
                    }

                    SendData(datadetails);
                }
                else if (message.Type == MessageType.COMMAND && message is TCP.TCPCommand)
                {
                    var cmd = message as TCP.TCPCommand;
                    // Every command first passes through SendProgress, which only acts on backup
                    // start commands with Contents "1".
                    SendProgress(cmd, message);
                    if (cmd.Command == Commands.EXECUTE_STATUS_AND_RESET)
                    {
                        // With contents, the status is pushed to the browser; with empty contents,
                        // the channel re-registers and fetches a new token instead.
                        if (!string.IsNullOrEmpty((cmd as TCP.TCPMessage).Contents))
                        {
                            var datadetails = new SendDataDetails();
                            datadetails.profilename = (cmd as TCP.TCPMessage).ProfileName;
                            datadetails.channeltype = ChannelType.startstop;
                            if (!profileChannelList[(cmd as TCP.TCPMessage).ProfileName].IsWebsock)
                            {
                                datadetails.datatosend = (cmd as TCP.TCPMessage).Contents;
                                datadetails.datatowrite = (cmd as TCP.TCPMessage).Contents;
                            }
                            else
                            {
                                datadetails.JObjectContent = GetJsonstatusContent(profileChannelList[(cmd as TCP.TCPMessage).ProfileName].Username, (cmd as TCP.TCPMessage).ProfileName, true);
                                datadetails.datatowrite = new JArray(datadetails.JObjectContent);
                            }
                            SendData(datadetails);
                        }
                        else
                        {
                            profileChannelList[(cmd as TCP.TCPMessage).ProfileName].ReRegisterandGetNewToken();
                        }
                        try
                        {
                            if (masterPropagationChannels.Keys.Contains((cmd as TCP.TCPMessage).ProfileName))
                            {
                                var bkpset = masterPropagationChannels[(cmd as TCP.TCPMessage).ProfileName];
                                bkpset.UpdateAliveTimetoAdmin(false);
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (cmd.Command == Commands.EXECUTE_BACKUPSET)
                    {
                        BackupsetFormat(message);
                    }
                    else if (cmd.Command == Commands.IS_MASTER_ALIVE)
                    {
                        try
                        {
                            // The alive ping sets the alive flag on the admin side; profiles with
                            // no master channel throw, which is ignored.
                            masterPropagationChannels[(cmd as TCP.TCPMessage).ProfileName].UpdateAliveTimetoAdmin(true);
                        }
                        catch
                        { }
                    }
                }
                else if (message is TCP.RemoteManageAdoptionRequestCommand)
                {
                    // Adoption, nickname and stop requests each run on a background task, because
                    // they stop and start channels.
                    Task.Factory.StartNew(() => AdoptNewMachine(message));
                }
                else if (message is TCP.UpdateNickName)
                {
                    Task.Factory.StartNew(() => NickNameUpdate(message));
                }
                else if (message is TCP.RemoteManageStopCommand)
                {
                    Task.Factory.StartNew(() => StopRMDuringAdopt(message));
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Instance_MesssageReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Shuts down both the profile channel and the master propagation channel for the profile
        /// named in the stop request.
        /// </summary>
        private void StopRMDuringAdopt(TCPMessage message)
        {
            try
            {

                var request = message as TCP.RemoteManageStopCommand;
                RemoteLog.Write_Trace("RM stopped due to adopt log off");
                NewChannel_AdoptMachineReceived(request.UserName, request.ProfileName);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("StopRMDuringAdopt: " + ex.Message);
            }
        }

        /// <summary>
        /// Brings up the profile channel when it is missing, and re-runs the master start when the
        /// profile already has one; StartMasterPropChannel then returns early because the user is
        /// already mapped.
        /// </summary>
        private void NickNameUpdate(TCPMessage message)
        {
            try
            {
                var request = message as TCP.UpdateNickName;
                if (request != null)
                {
                    if (!profileChannelList.ContainsKey(request.ProfileName))
                    {
                        Start(request.UserName, request.ProfileName, false);
                    }

                    if (masterPropagationChannels.ContainsKey(request.ProfileName))
                    {
                        StartMasterPropChannel(request.UserName, request.ProfileName);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("NickNameUpdate: " + ex.Message);
            }
        }

        /// <summary>
        /// GetOldMachineData runs first and indexes profileChannelList for the current profile, so
        /// the data copy needs a running channel; missing channels are started afterwards, and
        /// non-websock profiles also get a master channel if they lack one.
        /// </summary>
        private void AdoptNewMachine(TCPMessage message)
        {
            try
            {
                GetOldMachineData(message);

                var request = message as TCP.RemoteManageAdoptionRequestCommand;
                if (!profileChannelList.ContainsKey(request.CurrentProfName))
                {
                    Start(request.UserName, request.CurrentProfName, false);
                }

                if (!profileChannelList[request.CurrentProfName].IsWebsock && !masterPropagationChannels.ContainsKey(request.CurrentProfName))
                {
                    StartMasterPropChannel(request.UserName, request.CurrentProfName);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("AdoptNewMachine: " + ex.Message);
            }
        }

        /// <summary>
        /// Reacts only to a backup start (INITIATED) or scheduled-backup start with Contents "1":
        /// it pushes an in-progress backup status and flips one of the gid toggles.
        /// </summary>
        private void SendProgress(TCPCommand command, TCPMessage message)
        {
            try
            {
                if (command.Command == TCP.Commands.INITIATED || command.Command == TCP.Commands.EXECUTE_SCHBACKUP)
                {
                    if ((command as TCP.TCPMessage).Contents == "1")
                    {
                        var serverTime = GetserverTime((command as TCP.TCPMessage).ProfileName);
                        string bkpstatus = string.Empty;
                        JObject statjson = null;
                        if (profileChannelList[message.ProfileName].IsWebsock)
                        {
                            var webdatadetails = new Dictionary<string, string>();
                            string lastbkptime = !string.IsNullOrEmpty(serverTime) ? serverTime : Util.DatetimeToLong(DateTime.Now).ToString();
                            // The websocket status marks a running backup as status 3 and not
                            // local, for example "12345_3_0"; XML channels get inprogress="1"
                            // instead.
                            webdatadetails.Add("lbs", (lastbkptime + "_3_0"));
                            webdatadetails.Add("la", serverTime);
                            statjson = JObject.FromObject(webdatadetails);
                        }
                        else if (!string.IsNullOrEmpty(serverTime))
                            bkpstatus = string.Format(@"<item inprogress=""1"" status=""0"" time=""{0}""/>", serverTime);
                        else
                            bkpstatus = string.Format(@"<item inprogress=""1"" status=""0"" time=""{0}""/>", Util.DatetimeToLong(DateTime.Now));

                        // EXECUTE_SCHBACKUP flips BackupID and INITIATED flips SchBkpID; for
                        // example, BackupID 0 becomes 1 on one scheduled start and goes back to 0
                        // on the next.
                        if (command.Command == Commands.EXECUTE_SCHBACKUP)
                        {
                            if (BackupID == 0)
                                BackupID = 1;
                            else
                                BackupID = 0;
                        }
                        else
                        {
                            if (SchBkpID == 0)
                                SchBkpID = 1;
                            else
                                SchBkpID = 0;
                        }

                        var datadetails = new SendDataDetails();
                        datadetails.profilename = message.ProfileName;
                        datadetails.channeltype = ChannelType.backupstatus;
                        if (profileChannelList[message.ProfileName].IsWebsock)
                        {
                            datadetails.JObjectContent = statjson;
                            datadetails.datatowrite = new JArray(statjson);
                        }
                        else
                            datadetails.datatowrite = bkpstatus;
                        SendData(datadetails);
                    }
                    else if (command.Command == TCP.Commands.VIEW_BY_LOAD)
                    {
                        if (RestoreID == 0)
                            RestoreID = 1;
                        else
                            RestoreID = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("SendProgress: " + ex.Message);
            }
        }

        /// <summary>
        /// A login for a different user (case-insensitive compare of PreviousUser with Contents)
        /// rebuilds both channels for the new user; a repeat login for the same user either
        /// restarts channels stopped by an account-status check or re-checks the notify servers.
        /// </summary>
        private void LoginChangedForBriveDor(TCPMessage message)
        {
            try
            {
                var request = message as TCP.LoginCommand;
                if (request.PreviousUser.ToLowerInvariant() != (request as TCP.TCPMessage).Contents.ToLowerInvariant())
                {
                    LoginChanged((request as TCP.TCPMessage).ProfileName, (request as TCP.TCPMessage).Contents);
                }
                else
                {
                    string accStatus = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + (request as TCP.TCPMessage).Contents + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS_" + (request as TCP.TCPMessage).Contents, ref accStatus);

                    // "stop" is the marker connectedchannel_UpdateServerRequest writes when the
                    // account status forced a stop; channels are started again only when the
                    // profile has none, and the marker is cleared afterwards.
                    if (accStatus == "stop")
                    {
                        if (!profileChannelList.ContainsKey((request as TCP.TCPMessage).ProfileName) || profileChannelList[(request as TCP.TCPMessage).ProfileName] == null)
                        {
                            Start((request as TCP.TCPMessage).Contents, (request as TCP.TCPMessage).ProfileName, false);
                        }
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + (request as TCP.TCPMessage).Contents + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS_" + (request as TCP.TCPMessage).Contents, string.Empty);
                    }
                    else
                    {
                        CheckandRestartChannels((request as TCP.TCPMessage).Contents, (request as TCP.TCPMessage).ProfileName);
                    }

                    if (masterPropagationChannels.Keys.Contains((request as TCP.TCPMessage).ProfileName) && userProfileMapping.Keys.Contains((request as TCP.TCPMessage).Contents))
                    {
                        // The master propagation data is re-applied for the user unless an
                        // "adminall" file exists in the user's folder.
                        if (!Util.FileExists(APPPATH + IBCOMMON + "\\" + (request as TCP.TCPMessage).Contents + "\\" + "adminall"))
                        {
                            UpdatefromMasterPropagationChannel((request as TCP.TCPMessage).Contents, masterPropagationChannels[(request as TCP.TCPMessage).ProfileName]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("LoginChangedForBriveDor: " + ex.Message);
            }
        }

        /// <summary>
        /// Always forces the name list, because the browser asked for it; nothing is sent when the
        /// user has no default backup sets.
        /// </summary>
        private void BkpsetNamesFormat(TCPMessage message)
        {
            try
            {
                var cmd = message as RemoteManagBkpsetNameCommand;
                var datadetails = new SendDataDetails();
                datadetails.channeltype = ChannelType.bkpsetnames;
                datadetails.profilename = cmd.ProfileName;
                datadetails.username = cmd.UserName;

                var bkpSetNames = GetBkpsetnames(cmd.UserName, cmd.ProfileName, true, profileChannelList[cmd.ProfileName].IsWebsock);
                if (!string.IsNullOrEmpty(bkpSetNames))
                {
                    datadetails.datatowrite = bkpSetNames;
                    SendData(datadetails);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the latest log summary produced with the argument 30, as JSON for websocket
        /// channels and as text otherwise; failures are silent.
        /// </summary>
        private void LogviewFormat(TCPMessage message)
        {
            try
            {
                var cmd = message as RemoteManageLogCommand;
                var datadetails = new SendDataDetails();
                var logview = new LogviewProcess(APPPATH, EXEPATH);
                datadetails.channeltype = ChannelType.log;
                datadetails.profilename = cmd.ProfileName;
                datadetails.username = cmd.UserName;
                if (profileChannelList[message.ProfileName].IsWebsock)
                {
                    datadetails.JObjectContent = logview.ReadLatestJsonLogs(cmd.UserName, 30);
                    datadetails.datatowrite = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "logdata", ((JArray)datadetails.JObjectContent).ToString() } } });
                }
                else
                {
                    datadetails.datatowrite = logview.ReadLatestLogs(cmd.UserName, 30);
                }

                SendData(datadetails);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends all settings for the profile: a JSON object, stored in a one-element JArray, for
        /// websocket channels, and the INI attribute string otherwise; exceptions reach the caller.
        /// </summary>
        private void SettingsFormat(string username, string profilename)
        {
            var datadetails = new SendDataDetails();
            var setrw = new SettingsReadWrite(APPPATH, EXEPATH);
            datadetails.channeltype = ChannelType.settings;
            datadetails.profilename = profilename;
            datadetails.username = username;
            if (profileChannelList[profilename].IsWebsock)
            {
                datadetails.JObjectContent = setrw.ConvertAllINIvalueToJson(username, profilename);
                datadetails.datatowrite = new JArray(datadetails.JObjectContent);
            }
            else
                datadetails.datatowrite = setrw.ReadAllINIvalue(username, profilename);

            SendData(datadetails);
        }

        /// <summary>
        /// Both command kinds end in SendBackupData; the context-menu command takes its profile
        /// from the base TCPMessage, and the remote-manage command from its own ProfileName member.
        /// </summary>
        private void BackupsetFormat(TCPMessage message)
        {
            try
            {
                var contents = new List<string>();
                if (message is TCP.RemoteManageBkpSetCommand)
                {
                    var cmd = message as TCP.RemoteManageBkpSetCommand;
                    RemoteLog.Write_Trace("RemoteManageBkpSetCommand recieved, " + cmd.UserName + "::" + cmd.ProfileName + "::" + cmd.BackupSetName + "::" + (cmd as TCP.TCPMessage).Contents);
                    SendBackupData(cmd.UserName, cmd.ProfileName, cmd.BackupSetName);
                }
                else if (message is TCP.BackupSetChangedFromContextMenu)
                {
                    var cmd = message as TCP.BackupSetChangedFromContextMenu;
                    RemoteLog.Write_Trace("BackupSetChangedFromContextMenu recieved, " + cmd.UserName + "::" + (cmd as TCP.TCPMessage).ProfileName + "::" + cmd.BackupSetName + "::" + (cmd as TCP.TCPMessage).Contents);
                    SendBackupData(cmd.UserName, (cmd as TCP.TCPMessage).ProfileName, cmd.BackupSetName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads a set's path list and uploads it; websocket content is a JSON array of path-only
        /// stats (null when the set is empty, which serialises as "null"), and XML content is the
        /// paths joined by newlines.
        /// </summary>
        private void SendBackupData(string userName, string profName, string backupsetName)
        {
            try
            {
                RemoteLog.Write_Trace("value recieved, " + userName + "::" + profName + "::" + backupsetName);
                List<string> contents = new List<string>();
                var datadetails = new SendDataDetails();
                datadetails.channeltype = profileChannelList[profName].IsWebsock ? (backupsetName.ToLowerInvariant().Contains("default") ? ChannelType.defaultbackupset : ChannelType.localbackupset) : ChannelType.backupset;
                datadetails.profilename = profName;
                datadetails.username = userName;
                objUtil.ReadBackupSetContent(backupsetName, userName, ref contents);
                datadetails.datatosend = backupsetName;
                if (profileChannelList[profName].IsWebsock)
                {
                    datadetails.JObjectContent = ConvertToJson(contents);
                    datadetails.datatowrite = RemoteUtil.GetBackupsetJsonFormat(new Dictionary<string, string>() { { backupsetName, JsonConvert.SerializeObject(datadetails.JObjectContent) } });
                }
                else
                    datadetails.datatowrite = string.Join(Environment.NewLine, contents.ToArray());
                SendData(datadetails);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pushes the profile's whole schedule to the browser whenever the service reports a
        /// schedule change, unless Contents marks the change as coming from the main UI; websocket
        /// channels may then get a separate delete message for one schedule.
        /// </summary>
        private void SchedulerFormat(TCPMessage message)
        {
            try
            {
                var request = message as TCP.RemoteManageSchCommand;

                /*
                If the user modifies the backupset of existing schedule backupset from the schedule backup pop up, use following time to differentiate response event from content update. 
                Check for SchCmdtoMainUI, 0 represents contents are changed due to event from server event process.
                */
                if((request as TCP.TCPMessage).Contents == "SchCmdtoMainUI")
                {
                    return;
                }
                var datadetails = new SendDataDetails();
                datadetails.channeltype = ChannelType.scheduler;
                datadetails.profilename = request.ProfileName;
                datadetails.username = request.UserName;
                var schData = request.SchContent;
                datadetails.datatosend = schData;
                if (profileChannelList[message.ProfileName].IsWebsock)
                {
                    // One object serves as both the live payload and the stored copy for websocket
                    // channels.
                    datadetails.datatowrite = datadetails.JObjectContent = GetJsonScheduleData(request.UserName, request.ProfileName, true);
                }
                else
                {
                    datadetails.datatowrite = GetScheduleData(request.UserName, request.ProfileName, true);
                }
                SendData(datadetails);
                // Hard Delete the Schdule, If only one Schedule is Deleted in Cloud UI
                if (profileChannelList[message.ProfileName].IsWebsock && !string.IsNullOrEmpty(request.DeleteSchBkpset))
                {
                    var SchDatadetails = new SendDataDetails();
                    SchDatadetails.channeltype = ChannelType.schedulerdelete;
                    SchDatadetails.profilename = request.ProfileName;
                    SchDatadetails.username = request.UserName;
                    SchDatadetails.datatowrite = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "bksetname", request.DeleteSchBkpset } } });
                    SendData(SchDatadetails);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// False when the profile has no channel, because the lookup exception is swallowed.
        /// </summary>
        private bool IsBrowserConnected(string profilename)
        {
            try
            {
                var isBrowserConnected = profileChannelList[profilename].IsBrowserConnected();
                return isBrowserConnected;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string when the profile has no channel or the call fails; callers then
        /// fall back to the local clock.
        /// </summary>
        private string GetserverTime(string profilename)
        {
            try
            {
                var serverTime = profileChannelList[profilename].GetServerTime();
                return serverTime;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        #endregion

        #region Channel Events

        /// <summary>
        /// Stops every channel of the profile, then forgets it; when the profile is unknown or
        /// StopAllChannels throws, the entry is left as it was and the exception is dropped.
        /// </summary>
        public void Stop(string profilename)
        {
            try
            {
                profileChannelList[profilename].StopAllChannels(true);
                profileChannelList.Remove(profilename);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the channel parameters for the lowercased user and starts the profile's channels;
        /// a null from GetChannelParams (no notify server, or the server-time check failed) means
        /// nothing starts.
        /// </summary>
        private void Start(string username, string profilename, bool forceenable)
        {
            try
            {
                var channelparams = GetChannelParams(username.ToLowerInvariant(), profilename);
                if (channelparams != null)
                    StartChannelsforProfile(channelparams, forceenable);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Compares configured notify servers with the running channels and restarts whichever
        /// changed; for sub-accounts the master channel is checked against the parent server, and
        /// the profile channel against the user's own server key, which depends on UseHttps.
        /// </summary>
        private void CheckandRestartChannels(string username, string profilename)
        {
            string currentNotifyServer = string.Empty;
            try
            {
                bool isCurrentserverChanged = false;

                //Restart masterChannel
                if (userProfileMapping.Keys.Contains(username))
                {
                    string subacc = "";
                    objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref subacc);

                    // Only sub-accounts fill currentNotifyServer at this point, so for main
                    // accounts the master comparison is skipped and the master channel is never
                    // restarted here.
                    if (!string.IsNullOrEmpty(subacc) && subacc.ToLowerInvariant() == "true")
                    {
                        string parentServer = string.Empty;
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "PARENTNOTIFYSERVERIP_RM_HTTPS" : "PARENTNOTIFYSERVERIP_RM", ref parentServer);
                        if (string.IsNullOrEmpty(parentServer))
                        {
                            RemoteLog.Write_Trace("CheckandRestartChannels: Parent Notify server for " + username + " is empty.");
                        }
                        currentNotifyServer = parentServer;
                    }

                    try
                    {
                        var prevMasterServer = masterPropagationChannels[profilename].ServerIP;
                        if (!string.IsNullOrEmpty(currentNotifyServer) && prevMasterServer != currentNotifyServer)
                        {
                            RestartMasterPropChannel(username, profilename);
                            RemoteLog.Write_Trace("Master channel restarted, prevIP : " + prevMasterServer + "currentIP : " + currentNotifyServer);
                            isCurrentserverChanged = true;
                        }
                    }
                    catch
                    {
                    }
                }

                //Restart Child
                if (profileChannelList.Keys.Contains(profilename))
                {
                    // The same variable is overwritten with the child server; an empty value
                    // leaves the running channel untouched.
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "NOTIFYSERVERIP_RM_HTTPS" : "NOTIFYSERVERIP_RM", ref currentNotifyServer);
                    if (string.IsNullOrEmpty(currentNotifyServer))
                    {
                        return;
                    }
                    var prevNotifyServer = profileChannelList[profilename].GetServerIPAddress();
                    // For example, a channel connected to server A while the INI now names server
                    // B is stopped, given two seconds, and started again against B.
                    if (!string.IsNullOrEmpty(currentNotifyServer) && prevNotifyServer != currentNotifyServer)
                    {
                        Stop(profilename);
                        Thread.Sleep(2000);
                        RemoteLog.Write_Trace("propagation channel restarted, prevIP : " + prevNotifyServer + "currentIP : " + currentNotifyServer);
                        Start(username, profilename, false);
                    }
                }
                else
                {
                    // A profile with no running channel is rebuilt from scratch through
                    // LoginChanged, unless the master channel was restarted just above.
                    if (!isCurrentserverChanged)
                    {
                        LoginChanged(profilename, username);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serialised by lockgetparams; returns null when the notify-server key is empty or
        /// StartServerTime fails, and otherwise returns a filled ChannelParams; an exception after
        /// the early checks returns the partly filled object.
        /// </summary>
        private ChannelParams GetChannelParams(string username, string profilename)
        {
            lock (lockgetparams)
            {
                ChannelParams channelparams = new ChannelParams();
                ServerTime tokenServerTime = new ServerTime(APPPATH, EXEPATH, username);
                string notifyServer = string.Empty;
                try
                {
                    channelparams.AppPath = APPPATH;
                    channelparams.ExePath = EXEPATH;
                    channelparams.MachineName = Environment.MachineName.ToUpper();
                    channelparams.ProfileName = profilename;

                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "NOTIFYSERVERIP_RM_HTTPS" : "NOTIFYSERVERIP_RM", ref notifyServer);
                    if (string.IsNullOrEmpty(notifyServer))
                    {
                        RemoteLog.Write_Trace("GetChannelParams: Notify server for " + username + " is empty.");
                        return null;
                    }

                    string websockenabled = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WSSENABLED", ref websockenabled);
                    // WSSENABLED "1" selects the websocket protocol; any other value, including a
                    // missing key, selects XML.
                    channelparams.IsWebSock = !string.IsNullOrEmpty(websockenabled) && websockenabled == "1" ? true : false;
                    channelparams.ServerIP = notifyServer;
                    if (!tokenServerTime.StartServerTime(channelparams.ServerIP, channelparams.PortNo, channelparams.IsWebSock))
                    {
                        return null;
                    }
                    channelparams.TokenServerTime = tokenServerTime;
                    channelparams.SytemUUID = objUtil.GetUUID(true);
                    channelparams.Username = username;
                    // For example, "user1" becomes "user1" when APPID is "1" and "user1_295A88EC"
                    // otherwise.
                    if (APPID == "1")
                        channelparams.UsernameforChannel = username.ToLowerInvariant();
                    else
                        channelparams.UsernameforChannel = username.ToLowerInvariant() + ELMERAID;
                    channelparams.PortNo = "443";

                    // Websocket sub-accounts connect under their MAINACCOUNT's channel name, with
                    // the same suffix rule.
                    if (channelparams.IsWebSock)
                    {
                        var isSubUser = "";
                        objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref isSubUser);
                        if (!string.IsNullOrEmpty(isSubUser) && isSubUser.ToLowerInvariant() == "true")
                        {
                            objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "MAINACCOUNT", ref isSubUser);
                            if (APPID == "1")
                                channelparams.UsernameforChannel = isSubUser.ToLowerInvariant();
                            else
                                channelparams.UsernameforChannel = isSubUser.ToLowerInvariant() + ELMERAID;
                        }
                    }
                }
                catch (Exception)
                {
                }

                return channelparams;
            }
        }

        /// <summary>
        /// Tears down both channels of the profile, then brings them up for the new user; for APPID
        /// "4" an ibwin user leaves the profile with no channels.
        /// </summary>
        public void LoginChanged(string profilename, string newusername)
        {
            try
            {
                Stop(profilename);
                StopMasterPropChannel(profilename);

                Util objUtilty = new Util(APPPATH, EXEPATH, profilename);
                if (APPID == "4")
                {
                    string acctype = string.Empty;
                    objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + newusername.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref acctype);
                    if (acctype.ToLowerInvariant() == "ibwin")
                    {
                        RemoteLog.Write_Trace(newusername + " old user");
                        return;
                    }
                }

                var channelparams = GetChannelParams(newusername.ToLowerInvariant(), profilename);
                if (channelparams != null)
                    StartChannelsforProfile(channelparams, false);
                StartMasterPropChannel(newusername, profilename);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("LoginChanged: " + newusername + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Startup entry point: traces all active profile names, then starts profile and master
        /// channels for each logged-in profile, skipping ibwin users when APPID is "4".
        /// </summary>
        public void StartWebManagement()
        {
            try
            {
                var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                string activeProfileNames = "Active ProfileNames : " + Environment.NewLine;
                foreach (var item in loggedInUsers)
                {
                    activeProfileNames = activeProfileNames + "ProfileName : " + item.Key + Environment.NewLine;
                }

                RemoteLog.Write_Trace(activeProfileNames);

                foreach (var item in loggedInUsers)
                {
                    Util objUtilty = new Util(APPPATH, EXEPATH, item.Key);
                    if (APPID == "4")
                    {
                        string acctype = string.Empty;
                        objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + item.Value.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref acctype);
                        if (acctype.ToLowerInvariant() == "ibwin")
                        {
                            RemoteLog.Write_Trace(item.Value + " old user");
                            continue;
                        }
                    }
                    var channelparams = GetChannelParams(item.Value.ToLowerInvariant(), item.Key);
                    if (channelparams != null)
                        StartChannelsforProfile(channelparams, false);
                    // The master channel is attempted even when the profile channel could not
                    // start, because GetMasterChannelParams reads its own settings.
                    StartMasterPropChannel(item.Value.ToLowerInvariant(), item.Key);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Works only when APPID is "1"; a user who already has a master channel just maps the
        /// extra profile onto the existing instance, and otherwise a new channel is created, loaded
        /// from stored data, subscribed and set polling.
        /// </summary>
        private void StartMasterPropChannel(string username, string profilename)
        {
            try
            {
                if (APPID != "1")
                    return;

                var masterChannelParams = GetMasterChannelParams(username, profilename);
                if (masterChannelParams == null)
                {
                    RemoteLog.Write_Trace("masterChannelParams is null for " + username + "::" + profilename);
                    return;
                }

                if (userProfileMapping.Keys.Contains(masterChannelParams.Username))
                {
                    var existingMapProf = userProfileMapping[masterChannelParams.Username];
                    if (!existingMapProf.Contains(masterChannelParams.ProfileName))
                    {
                        // Reuses the channel of the user's first mapped profile; for example, with
                        // user1 mapped to [P1], starting P2 makes masterPropagationChannels[P2]
                        // the same object as [P1] and the mapping [P1, P2].
                        masterPropagationChannels.Add(masterChannelParams.ProfileName, masterPropagationChannels[existingMapProf[0]]);
                        existingMapProf.Add(masterChannelParams.ProfileName);
                        userProfileMapping[masterChannelParams.Username] = existingMapProf;
                    }
                    RemoteLog.Write_Trace("Already in userProfileMapping " + username + "::" + profilename);
                    return;
                }

                // The mapping is recorded before the channel is built, so later calls for the same
                // user take the sharing branch.
                userProfileMapping[masterChannelParams.Username] = new List<string> { masterChannelParams.ProfileName };

                var masterChannel = new MasterPropagationChannel(masterChannelParams, false);

                if (masterChannel != null)
                {
                    masterPropagationChannels.Add(masterChannelParams.ProfileName, masterChannel);
                    // Stored master data is applied before the live event is subscribed and
                    // polling starts.
                    UpdatefromMasterPropagationChannel(masterChannelParams.Username, masterChannel);
                    masterChannel.MasterPropagationDataReceived += new MasterPropagationChannel.MasterPropagationDataReceivedHandler(masterpropchannel_MasterPropagationDataReceived);
                    masterChannel.StartPollingThread();
                }
                RemoteLog.Write_Trace("Master Propagation started for " + masterChannelParams.Username);

            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null for websocket users, for sub-accounts with no parent server, for main
        /// accounts on an "unpaid" plan without PLAN_SPECIAL or on a "personal" plan, and when the
        /// server-time check fails; Username is set last, so an exception returns an object without
        /// it.
        /// </summary>
        private ChannelParams GetMasterChannelParams(string username, string profilename)
        {
            string websockenabled = string.Empty;

            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WSSENABLED", ref websockenabled);
            if (!string.IsNullOrEmpty(websockenabled) && websockenabled == "1")
                return null;

            ChannelParams masterChannelParams = new ChannelParams();
            string notifyServer = string.Empty;
            ServerTime tokenServerTime = new ServerTime(APPPATH, EXEPATH, username);

            try
            {
                masterChannelParams.AppPath = APPPATH;
                masterChannelParams.ExePath = EXEPATH;
                masterChannelParams.MachineName = Environment.MachineName.ToUpper();
                masterChannelParams.PortNo = "443";
                masterChannelParams.ProfileName = profilename;

                string isSubUser = "";
                objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref isSubUser);

                // Sub-accounts connect to the parent's notify server under the MAINACCOUNT name,
                // and the suffix-free channel name is passed to StartServerTime as its third
                // argument.
                if (!string.IsNullOrEmpty(isSubUser) && isSubUser.ToLowerInvariant() == "true")
                {
                    string parentServer = string.Empty;
                    objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "MAINACCOUNT", ref isSubUser);
                    if (APPID == "1")
                        masterChannelParams.UsernameforChannel = isSubUser.ToLowerInvariant();
                    else
                        masterChannelParams.UsernameforChannel = isSubUser.ToLowerInvariant() + ELMERAID;

                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "PARENTNOTIFYSERVERIP_RM_HTTPS" : "PARENTNOTIFYSERVERIP_RM", ref parentServer);
                    if (string.IsNullOrEmpty(parentServer))
                    {
                        RemoteLog.Write_Trace("GetMasterChannelParams: Parent Notify server for " + username + " is empty.");
                        return null;
                    }
                    masterChannelParams.ServerIP = parentServer;
                    
                    notifyServer = masterChannelParams.UsernameforChannel.Replace(ELMERAID, string.Empty);
                }
                else
                {
                    string plan = string.Empty; string splplan = string.Empty;
                    objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref plan);
                    objUtil.ReadUserProfile((APPPATH + IBCOMMON + "\\" + username.Trim() + "\\"), IBWINSERVERINI, ELMERAIDRIVE, "PLAN_SPECIAL", ref splplan);
                    if ((plan.ToLowerInvariant() == "unpaid" && string.IsNullOrEmpty(splplan)) || plan.ToLowerInvariant() == "personal")
                    {
                        return null;
                    }

                    // Main accounts use their own user name and notify server, and pass an empty
                    // third argument to StartServerTime.
                    string masterServer = string.Empty;
                    if (APPID == "1")
                        masterChannelParams.UsernameforChannel = username;
                    else
                        masterChannelParams.UsernameforChannel = username + ELMERAID;

                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "NOTIFYSERVERIP_RM_HTTPS" : "NOTIFYSERVERIP_RM", ref masterServer);
                    if (string.IsNullOrEmpty(masterServer))
                    {
                        RemoteLog.Write_Trace("GetMasterChannelParams: Notify server for " + username + " is empty.");
                        return null;
                    }
                    masterChannelParams.ServerIP = masterServer;
 
                }
                
                if (!tokenServerTime.StartServerTime(masterChannelParams.ServerIP, masterChannelParams.PortNo, notifyServer, false))
                {
                    RemoteLog.Write_Trace("GetMasterChannelParams server time is null");
                    return null;
                }
                masterChannelParams.TokenServerTime = tokenServerTime;
                masterChannelParams.SytemUUID = objUtil.GetUUID(true);

                masterChannelParams.Username = username;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetMasterChannelParams:" + ex.Message);
            }

            return masterChannelParams;
        }

        /// <summary>
        /// Replaces the master channel shared by all of a user's profiles: the old instance is told
        /// to stop, every mapped profile is unlinked, and after two seconds a new channel is built
        /// from this profile's settings and linked to all of them.
        /// </summary>
        private void RestartMasterPropChannel(string username, string profilename)
        {
            List<string> restartProfilenames = new List<string>();
            try
            {
                // A user who is not mapped makes the indexer throw, and nothing is restarted.
                restartProfilenames = (userProfileMapping[username]);
                if (restartProfilenames.Contains(profilename))
                {
                    //close existing master channels socket
                    var existingChannel = masterPropagationChannels[profilename];
                    existingChannel.Stop = true;
                    foreach (var prof in restartProfilenames)
                    {
                        masterPropagationChannels.Remove(prof);
                    }
                    userProfileMapping.Remove(username);
                }

                System.Threading.Thread.Sleep(2000);

                if (restartProfilenames.Count > 0)
                {
                    // A null from GetMasterChannelParams ends in the catch at the next line,
                    // leaving these profiles with no master channel until another start path
                    // creates one.
                    var channelParams = GetMasterChannelParams(username.ToLowerInvariant(), profilename);
                    userProfileMapping[channelParams.Username] = restartProfilenames;

                    var masterChannel = new MasterPropagationChannel(channelParams, false);
                    foreach (var prof in restartProfilenames)
                    {
                        masterPropagationChannels.Add(prof, masterChannel);
                    }
                    masterChannel.MasterPropagationDataReceived += new MasterPropagationChannel.MasterPropagationDataReceivedHandler(masterpropchannel_MasterPropagationDataReceived);
                    masterChannel.StartPollingThread();
                    RemoteLog.Write_Trace("Master Propagation restarted for " + channelParams.Username);
                }
            }
            catch { }
        }

        /// <summary>
        /// Master propagation data from the shared channel is parsed with a fresh XML-mode
        /// RequestProcess for each event.
        /// </summary>
        private void masterpropchannel_MasterPropagationDataReceived(string username, string data, bool IsMemoryCall)
        {
            try
            {
                var requests = new RequestProcess(APPPATH, EXEPATH, false);
                requests.ParaseMasterPropagationData(username, data, IsMemoryCall);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("masterpropchannel_MasterPropagationDataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Unlinks one profile from its user's shared master channel; the channel is told to stop
        /// only when that was the user's last profile, so with [P1, P2] stopping P1 leaves P2 on
        /// the running channel.
        /// </summary>
        public void StopMasterPropChannel(string profilename)
        {
            try
            {
                if (masterPropagationChannels.ContainsKey(profilename))
                {
                    var channel = masterPropagationChannels[profilename];
                    if (userProfileMapping.Keys.Contains(channel.UserName))
                    {
                        var restartProfilenames = userProfileMapping[channel.UserName];
                        restartProfilenames.Remove(profilename);
                        if (restartProfilenames.Count <= 0)
                        {
                            masterPropagationChannels[profilename].Stop = true;
                            userProfileMapping.Remove(channel.UserName);
                        }
                        masterPropagationChannels.Remove(profilename);
                    }

                }
            }
            catch { }
        }

        /// <summary>
        /// Same teardown as the first half of RestartMasterPropChannel, but it returns the profile
        /// list that had shared the channel so a caller can re-link them; an unmapped user returns
        /// an empty list.
        /// </summary>
        public List<string> StopMasterPropChannelforUsername(string username, string profilename)
        {
            List<string> restartProfilenames = new List<string>();
            try
            {
                restartProfilenames = (userProfileMapping[username]);
                if (restartProfilenames.Contains(profilename))
                {
                    //close existing master channels socket
                    var existingChannel = masterPropagationChannels[profilename];
                    existingChannel.Stop = true;
                    foreach (var prof in restartProfilenames)
                    {
                        masterPropagationChannels.Remove(prof);
                    }
                    userProfileMapping.Remove(username);
                }
                return restartProfilenames;
            }
            catch { }
            return restartProfilenames;
        }

        /// <summary>
        /// Starts a per-user propagation channel when browsers appear and stops it when they are
        /// all gone; the key is the lowercased user name, so profiles of one user share it.
        /// </summary>
        private void connectedchannel_BrowserCollectionChanged(string username, string usernameforchannel, string serverIPPort, ServerTime servertoken, bool IsBrowserCleared)
        {
            try
            {
                if (!IsBrowserCleared)
                {
                    if (!propagationChannels.Keys.Contains(username.ToLowerInvariant()))
                    {
                        PropagationChannel propagationChannel = new PropagationChannel((username).ToLowerInvariant(), usernameforchannel, APPPATH, EXEPATH);
                        propagationChannel.PropagationDataReceived += new PropagationChannel.PropagationDataReceivedHandler(propchannel_PropagationDataReceived);
                        propagationChannel.StartPollingThread(serverIPPort, servertoken);
                        propagationChannels.Add(username.ToLowerInvariant(), propagationChannel);
                        RemoteLog.Write_Trace("Propagation started for " + username);
                    }
                }
                else
                {
                    if (propagationChannels.Keys.Contains(username.ToLowerInvariant()))
                    {
                        propagationChannels[username.ToLowerInvariant()].Stop = true;
                        propagationChannels.Remove(username.ToLowerInvariant());
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exceptions are rethrown to the channel that raised the event.
        /// </summary>
        private void propchannel_PropagationDataReceived(string username, string data, bool forceupdate)
        {
            try
            {
                var request = new RequestProcess(APPPATH, EXEPATH, false);
                request.ParasePropagationData(username, data, forceupdate);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Called by a channel to collect content to upload, limited to one channel type or all of
        /// them; closed, expired or "M" accounts instead stop the profile, leave the "stop" marker
        /// for the next same-user login, and return an empty map.
        /// </summary>
        Dictionary<ChannelType, ServerWriteResponse> connectedchannel_UpdateServerRequest(string username, string profilename, bool forceupdate, bool IsWebSock, ChannelType channel = ChannelType.all)
        {
            var servercontent = new Dictionary<ChannelType, ServerWriteResponse>();
            string accStatus = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS", ref accStatus);
                if (accStatus == "C" || accStatus == "E" || accStatus == "M")
                {
                    Stop(profilename);
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS_" + username, "stop");
                    return servercontent;
                }

                if (channel == ChannelType.all || channel == ChannelType.backupstatus)
                {
                    object bkpstatus = GetBackupStatus(username, profilename, forceupdate, IsWebSock);
                    if (bkpstatus != null)
                    {
                        if (IsWebSock)
                        {
                            // Websocket status is sent as [{"lbs": value}] even when the flag was
                            // empty; XML status is added only when non-empty.
                            bkpstatus = JArray.FromObject(new List<Dictionary<string, string>> { new Dictionary<string, string>() { { "lbs", (string)bkpstatus } } });
                        }
                        if (IsWebSock || (!IsWebSock && !string.IsNullOrEmpty((bkpstatus).ToString())))
                            servercontent.Add(ChannelType.backupstatus, new ServerWriteResponse { BackupsetDetails = null, content = bkpstatus });
                    }
                    
                }

                if (channel == ChannelType.all || channel == ChannelType.backupset)
                {
                    var bkpcontent = IsWebSock ? GetJsonBackupsetData(username, profilename, forceupdate) : GetBackupsetData(username, profilename, forceupdate);
                    // Sets are included when any were read, or as an empty map when forced.
                    if (bkpcontent.Count > 0 || forceupdate)
                        servercontent.Add(ChannelType.backupset, new ServerWriteResponse { BackupsetDetails = bkpcontent, content = string.Empty });
                }
                if (channel == ChannelType.all || channel == ChannelType.scheduler)
                {
                    // The XML builder returns an empty string rather than null, so the XML path is
                    // decided by the non-empty test; the websocket path adds any non-null array.
                    var schcontent = IsWebSock ? GetJsonScheduleData(username, profilename, forceupdate) : (object)GetScheduleData(username, profilename, forceupdate);
                    if (schcontent != null || forceupdate)
                    {
                         if (IsWebSock || (!IsWebSock && !string.IsNullOrEmpty((schcontent).ToString())))
                            servercontent.Add(ChannelType.scheduler, new ServerWriteResponse { BackupsetDetails = null, content = schcontent });
                    }
                }

                if (channel == ChannelType.all || channel == ChannelType.settings)
                {
                    var setcontent = IsWebSock ? new JArray(GetJsonSettingsContent(username, profilename, forceupdate)) : (object)GetSettingsContent(username, profilename, forceupdate);
                    if (setcontent != null || forceupdate)
                    {
                        if (IsWebSock || (!IsWebSock && !string.IsNullOrEmpty((setcontent).ToString())))
                            servercontent.Add(ChannelType.settings, new ServerWriteResponse { BackupsetDetails = null, content = setcontent });
                    }
                }

                if (channel == ChannelType.all || channel == ChannelType.log)
                {
                    object logcontent = string.Empty;
                    // XML logs are added when non-empty; websocket logs are wrapped as a "logdata"
                    // string holding the JSON array text.
                    var gotcontent = IsWebSock ? GetJsonLogContent(username, profilename, forceupdate, ref logcontent) : GetLogContent(username, profilename, forceupdate, ref logcontent);
                    if (gotcontent || forceupdate)
                    {
                        if (!IsWebSock && !string.IsNullOrEmpty((logcontent).ToString()))
                            servercontent.Add(ChannelType.log, new ServerWriteResponse { BackupsetDetails = null, content = logcontent });
                        else if (IsWebSock && logcontent != null)
                        {
                            var result = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "logdata", ((JArray)logcontent).ToString() } } });
                            servercontent.Add(ChannelType.log, new ServerWriteResponse { BackupsetDetails = null, content = result });
                        }
                    }
                }

                if (channel == ChannelType.all || channel == ChannelType.bkpsetnames )
                {
                    var bkpsets = GetBkpsetnames(username, profilename, forceupdate, IsWebSock);
                    if (!string.IsNullOrEmpty(bkpsets))
                        servercontent.Add(ChannelType.bkpsetnames, new ServerWriteResponse { BackupsetDetails = null, content = bkpsets });
                }

                if (channel == ChannelType.all || channel == ChannelType.archivecleanup)
                {
                    // Archive-cleanup content is always built but uploaded only on forced updates.
                    var cleanupContent = GetArchiveCleanupContent(username, profilename, forceupdate, IsWebSock);
                    if (forceupdate)
                        servercontent.Add(ChannelType.archivecleanup, new ServerWriteResponse { BackupsetDetails = null, content = IsWebSock ? new JArray(cleanupContent) : cleanupContent });
                }
            }
            catch (Exception)
            {
            }
            return servercontent;
        }

        /// <summary>
        /// used to get archive cleanup details for the channel
        /// </summary>
        object GetArchiveCleanupContent(string username, string profilename, bool forceupdate, bool Iswebsock)
        {
            // Reads the three archive-cleanup keys from the user INI and returns a JSON object or
            // an XML item; null only when an exception occurs.
            object autoarchive = null;
            try
            {
                #region Write Archive Cleanup details
                string AUTOSYNC = string.Empty;
                string AutoSyncDays = string.Empty;
                string autosyncpercent = string.Empty;
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", ref AUTOSYNC);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", ref AutoSyncDays);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", ref autosyncpercent);
                if (Iswebsock)
                {
                    IDictionary<string, string> webData = new Dictionary<string, string>();
                    webData.Add("arch_cleanup_checked", AUTOSYNC);
                    webData.Add("freq_days", AutoSyncDays);
                    webData.Add("freq_percent", autosyncpercent);
                    autoarchive = JObject.FromObject(webData);
                }
                else
                {
                    autoarchive = string.Format(@"<item arch_cleanup_checked=""{0}"" freq_days=""{1}"" freq_percent=""{2}""/>", AUTOSYNC, AutoSyncDays, autosyncpercent);
                }
                #endregion
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetArchiveCleanupContent: " + ex.Message);
            }
            return autoarchive;
        }

        /// <summary>
        /// Event that creates content to be sent for treeview, logview and restore requests
        /// </summary>
        private string connectedchannel_WebsockRequestReceived(WebsockRequest requestcontent)
        {
            string content = string.Empty;
            try
            {
                if (requestcontent.channeltype == ChannelType.treeview)
                {
                    string foldername = Util.GetAttributeValue("name=\"", requestcontent.request);
                    if (!string.IsNullOrEmpty(foldername))
                    {
                        if (string.IsNullOrEmpty(Util.GetAttributeValue("type=\"", requestcontent.request)))
                            content = TreeviewProcess.GetChildrens(foldername, requestcontent.profilename);
                        else
                            content = objUtil.GetRemoteTreeLocalBackupChilds(requestcontent.username, requestcontent.profilename, foldername);
                    }
                }
                else if (requestcontent.channeltype == ChannelType.log)
                {
                    var logview = new LogviewProcess(APPPATH, EXEPATH);
                    string noofdays = Util.GetAttributeValue("noofdays=\"", requestcontent.request);
                    if (!string.IsNullOrEmpty(noofdays))
                    {
                        // Convert.ToInt32 throws on a non-numeric noofdays, which ends with an
                        // empty reply.
                        content = logview.ReadLatestLogs(requestcontent.username, Convert.ToInt32(noofdays));
                    }
                    else if (!string.IsNullOrEmpty(Util.GetAttributeValue("setting=\"", requestcontent.request)))
                    {
                        // The setting attribute's value is passed as GetBackupsettings' username
                        // argument.
                        content = GetBackupsettings(Util.GetAttributeValue("setting=\"", requestcontent.request), requestcontent.profilename);
                    }
                    else if (!string.IsNullOrEmpty(Util.GetAttributeValue("cmd=\"", requestcontent.request)))
                    {
                        string cmd = Util.GetAttributeValue("cmd=\"", requestcontent.request);
                        switch (cmd.ToLowerInvariant())
                        {
                            case "senderr":
                                content = SendErrorReport(requestcontent.username, requestcontent.profilename, requestcontent.request);
                                break;
                            case "setdrive":
                                content = SetLocalBackupDrive(requestcontent.username, requestcontent.profilename, Util.GetAttributeValue("drive=\"", requestcontent.request));
                                break;
                            case "getlsize":
                                content = GetLocalBackupSize(requestcontent.username, requestcontent.profilename);
                                break;
                            case "logdelete":
                                content = logview.LogDelete(requestcontent.profilename, requestcontent.request);
                                break;
                            case "getsystime":
                                content = "<item systime=\"" + System.DateTime.Now.ToString() + "\"/>";
                                break;
                            default:
                                break;
                        }
                    }
                    else if (!requestcontent.request.StartsWith("<item ip"))
                    {
                        content = logview.ReadLogfile(requestcontent.request, requestcontent.profilename);
                    }
                }
                else if (requestcontent.channeltype == ChannelType.restore)
                {
                    var restoreproc = new RestoreProcess(APPPATH, EXEPATH);
                    content = restoreproc.ProcessRestoreRequest(requestcontent, profileChannelList[requestcontent.profilename].IsWebsock);
                }
            }
            catch (Exception)
            {
            }
            return content;
        }

        /// <summary>
        /// Size is read from the user's lsize.txt; XML channels get &lt;item lsize="..."/&gt; and
        /// websocket channels the bare number, with "0" when anything fails.
        /// </summary>
        private string GetLocalBackupSize(string username, string profilename)
        {
            string size = "0";
            try
            {
                string fileSize = objUtil.GetLocalBkpSetSize(username, "lsize.txt").ToString();
                size = !profileChannelList[profilename].IsWebsock ? string.Format(@"<item lsize=""{0}""/>", fileSize) : fileSize;
            }
            catch { }
            return size;
        }

        /// <summary>
        /// Stores the chosen local-backup drive in the global INI and tells the service through a
        /// profile-specific backup-set command; the acknowledgement is returned even when the
        /// writes fail, and its profile lookup sits outside the try, so an unknown profile surfaces
        /// in the caller's catch.
        /// </summary>
        private string SetLocalBackupDrive(string username, string profilename, string drive)
        {
            try
            {
                string formatteddrive = drive;

                if (formatteddrive.Contains("[") && formatteddrive.Contains("]"))
                {
                    // A bracketed label takes the letter after the last "["; for example, "Wifi
                    // [Z]" gives "Z", and the label and type are joined with the backspace
                    // character (\b).
                    formatteddrive = drive.Substring(drive.LastIndexOf('[') + 1, 1);
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", string.Format("{0}\bWifiMap", drive));
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableType", "WifiMap");
                }
                else
                {
                    // Drive type is read while impersonating the profile's user; for example,
                    // removable "E:\" stores "RemovableDisk [E]\bDefault", and types outside the
                    // switch leave an empty name.
                    using (var impersonatecontext = IDComponent.Impersonation.ImpersonationUtil.ImpersonateAsUser(profilename))
                    {
                        var drives = new System.IO.DriveInfo(formatteddrive[0].ToString());
                        string output = "";
                        switch (drives.DriveType)
                        {
                            case System.IO.DriveType.Fixed:
                            case System.IO.DriveType.CDRom:
                                output = "Local Disk"; break;
                            case System.IO.DriveType.Network:
                                output = "NetworkDrive"; break;
                            case System.IO.DriveType.Removable:
                                output = "RemovableDisk"; break;
                        }
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", string.Format("{0} [{1}]\bDefault", output, formatteddrive[0].ToString()));
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableType", "Default");
                    }
                }

                // An empty drive string makes the [0] index throw, which skips this write and the
                // notification.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", formatteddrive[0].ToString());

                var cmd = new RemoteManageBkpSetCommand(username, string.Empty, profilename, drive);
                cmd.ProfileName = profilename;
                cmd.IsProfileSpecific = true;
                TCPIP.Instance.SendMessage(cmd);
            }
            catch (Exception)
            {
            }
            return !profileChannelList[profilename].IsWebsock ? "<item cmd=\"ok\"/>" : "success";
        }

        /// <summary>
        /// Event that handles message received from browsers
        /// </summary>
        /// <param name="datadetails"></param>
        private void connectedchannel_DataReceived(WebManageDataDetails datadetails)
        {
            try
            {
                var request = new RequestProcess(APPPATH, EXEPATH, profileChannelList[datadetails.ProfileName].IsWebsock);
                // The status handler is attached only while this request is processed, and removed
                // afterwards with an equal delegate.
                request.RemotemanageStatusChanged += new RequestProcess.RemoteManageStatusHandler(requestprocess_RemotemanageStatusChanged);
                if (datadetails.DataType == ChannelType.startstop)
                {
                    string cmd = string.Empty;
                    // Live websocket messages carry "cmd" in their JSON; propagated data signals
                    // reinstall by an "install" key in the first array element; XML uses the cmd
                    // attribute.
                    if (profileChannelList[datadetails.ProfileName].IsWebsock)
                    {
                        if (!datadetails.IsPropData)
                        {
                            Dictionary<string, string> jsonConvert = RemoteUtil.ConvertFromJObject(datadetails.content);
                            cmd = jsonConvert.Keys.Contains("cmd") ? jsonConvert["cmd"] : string.Empty;
                        }
                        else if (((JObject)((JArray)datadetails.content)[0]).ContainsKey("install"))
                            cmd = "install";
                    }
                    else
                    {
                        cmd = Util.GetAttributeValue("cmd=\"", datadetails.Data);
                    }
                    if (cmd.ToLowerInvariant() == "install")
                    {
                        RemoteLog.Write_Trace("Inside cmd.ToLowerInvariant() == install,  datadetails.DataType : " + datadetails.DataType + "\nTrace : \n" + Environment.StackTrace);
                        request.ReinstallDesktopApp(datadetails.ProfileName);
                    }
                    else
                    {
                        var val = profileChannelList[datadetails.ProfileName].IsWebsock ? request.ParseJsonStatus(datadetails) : request.ParseStatus(datadetails);
                        // A false parse result disables remote management on the channel; true
                        // leaves the channel as it is.
                        if (!val)
                            profileChannelList[datadetails.ProfileName].DisableEnableRemoteManage(val);
                    }
                }
                else
                {
                    request.ParseRequest(datadetails);
                }
                request.RemotemanageStatusChanged -= new RequestProcess.RemoteManageStatusHandler(requestprocess_RemotemanageStatusChanged);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes the admin alive time after a status change; profiles without a master channel
        /// are ignored.
        /// </summary>
        private void requestprocess_RemotemanageStatusChanged(string profilename)
        {
            try
            {
                masterPropagationChannels[profilename].UpdateAliveTimetoAdmin(false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// XML status content built when the status flag is non-empty or the update is forced; the
        /// flag is not cleared here, and any RemoteManage other than "1" (including empty) gives
        /// disable="1", while block is RemoteLogout or "0".
        /// </summary>
        string GetstatusContent(string username, string profilename, bool forceupdate)
        {
            string content = string.Empty;
            string remote = string.Empty;
            string logout = string.Empty;
            string poll = string.Empty;

            var objUtilty = new Util(APPPATH, EXEPATH, profilename);
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "status", ref poll);
                if (!string.IsNullOrEmpty(poll) || forceupdate)
                {
                    objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref remote);
                    objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", ref logout);
                    string strForm = string.Format(@"<item disable=""{0}"" block=""{1}""/>", remote == "1" ? "0" : "1", string.IsNullOrEmpty(logout) ? "0" : logout);
                    content = strForm;
                }
            }
            catch (Exception)
            {

            }
            return content;
        }

        /// <summary>
        /// The stored bkpstatus value itself is the payload: it is returned and cleared, and an
        /// empty flag returns an empty string even when forced.
        /// </summary>
        string GetBackupStatus(string username, string profilename, bool forceupdate, bool Iswebsock)
        {
            string content = string.Empty;
            string poll = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpstatus", ref poll);
                if (!string.IsNullOrEmpty(poll))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpstatus", string.Empty);
                    content = poll;
                }
            }
            catch (Exception)
            {
            }
            return content;
        }

        /// <summary>
        /// Returns true and fills logcontent when the logdata flag is "1" or the update is forced;
        /// the flag is cleared before reading.
        /// </summary>
        bool GetLogContent(string username, string profilename, bool forceupdate, ref object logcontent)
        {
            string poll = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", ref poll);
                if (poll == "1" || forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", string.Empty);
                    var logview = new LogviewProcess(APPPATH, EXEPATH);
                    logcontent = logview.ReadLatestLogs(username, 30);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// used to fetch all settings of the profile
        /// </summary>
        private object GetSettingsContent(string username, string profilename, bool forceupdate)
        {
            string channelContent = string.Empty;
            string poll = string.Empty;
            try
            {
                objUtil.UpdateCDPBackwardCompatability(username);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", ref poll);

                if (poll == "1" || forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", string.Empty);
                    var setReaderWriter = new SettingsReadWrite(APPPATH, EXEPATH);
                    channelContent = setReaderWriter.ReadAllINIvalue(username, profilename);
                    channelContent = ParseExcludedData(channelContent);
                }
            }
            catch (Exception)
            {
            }
            return channelContent;
        }

        /// <summary>
        /// Replaces "|" with newlines in the full and partial exclude attributes; for example,
        /// lst_fullexclude="a|b" becomes two lines; other attributes are untouched.
        /// </summary>
        private string ParseExcludedData(string setcontent)
        {
            try
            {
                if (setcontent.Contains("lst_fullexclude"))
                {
                    var exclude = Util.GetAttributeValue("lst_fullexclude=\"", setcontent);
                    if (!string.IsNullOrEmpty(exclude) && exclude.Contains("|"))
                    {
                        string replaceExcludePattern = "lst_fullexclude=\"" + exclude + "\"";
                        var excludedContents = exclude.Replace("|", Environment.NewLine);
                        string replaceExcludedContentsPattern = "lst_fullexclude=\"" + excludedContents + "\"";
                        setcontent = setcontent.Replace(replaceExcludePattern, replaceExcludedContentsPattern);
                    }
                }

                if (setcontent.Contains("lst_partexclude"))
                {
                    var exclude = Util.GetAttributeValue("lst_partexclude=\"", setcontent);
                    if (!string.IsNullOrEmpty(exclude) && exclude.Contains("|"))
                    {
                        string replaceExcludePattern = "lst_partexclude=\"" + exclude + "\"";
                        var excludedContents = exclude.Replace("|", Environment.NewLine);
                        string replaceExcludedContentsPattern = "lst_partexclude=\"" + excludedContents + "\"";
                        setcontent = setcontent.Replace(replaceExcludePattern, replaceExcludedContentsPattern);
                    }
                }
            }
            catch
            {
                RemoteLog.Write_Trace("Exception in ParseExcludedData");
            }
            return setcontent;
        }

        /// <summary>
        /// Rebuilds this user and profile's schedule lines (case-insensitive match on uname and
        /// ProfileUser) as XML items, then appends a global item with the desktop-notify and
        /// missed-backup flags, each defaulting to "1".
        /// </summary>
        private string GetScheduleData(string username, string profilename, bool forceupdate)
        {
            string snp = string.Empty;
            string poll = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", ref poll);
                if (poll == "1" || forceupdate)
                {
                    string scheduleFile = string.Empty;
                    objUtil.Read_File(APPPATH + @"\" + IBCOMMON + "\\", SCHDATAFILE, ref scheduleFile);
                    // Splitting on both "\n" and "\r" and dropping empties handles CRLF and LF
                    // files alike.
                    var schContents = scheduleFile.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var schContent in schContents)
                    {
                        if (Util.GetAttributeValue("uname=\"", schContent).ToLowerInvariant() == username.ToLowerInvariant()
                            && Util.GetAttributeValue("ProfileUser=\"", schContent).ToLowerInvariant() == profilename.ToLowerInvariant())
                        {
                            string sch = string.Empty;
                            var scheduleValue = new GlobalType.Scheduledval();
                            Util.LoadSchedulerStructure(schContent, ref scheduleValue);
                            Util.BuildRemoteManageXMLOutput(scheduleValue, ref sch);
                            snp = snp + sch + Environment.NewLine;
                        }
                    }
                    string missSetting = string.Empty;
                    string deskNot = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref missSetting);
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref deskNot);
                    if (string.IsNullOrEmpty(missSetting))
                        missSetting = "1";
                    if (string.IsNullOrEmpty(deskNot))
                        deskNot = "1";
                    snp += string.Format(@"<item desknoti=""{0}"" misssch=""{1}""/>", deskNot, missSetting);
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", string.Empty);

                }
            }
            catch (Exception)
            {
            }
            return snp;
        }

        /// <summary>
        /// A flagged "backupset" value lists the changed set names separated by "&lt;&lt;", for
        /// example "SetA&lt;&lt;SetB"; without a flag, a forced update reads every default (0) and
        /// local (8) set, and each set maps to its newline-joined paths.
        /// </summary>
        private Dictionary<string, string> GetBackupsetData(string username, string profilename, bool forceupdate)
        {
            string bkpSetValue = string.Empty;
            var bkpDetails = new Dictionary<string, string>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", ref bkpSetValue);
                if (!string.IsNullOrEmpty(bkpSetValue))
                {
                    var bkpSets = bkpSetValue.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bkpSets.Length > 0)
                    {
                        foreach (var bkpset in bkpSets)
                        {
                            var contents = new List<string>();
                            objUtil.ReadBackupSetContent(bkpset, username, ref contents);
                            var bkpcontent = string.Join(Environment.NewLine, contents.ToArray());
                            // A repeated set name makes Add throw, and the catch returns the sets
                            // gathered so far.
                            bkpDetails.Add(bkpset, bkpcontent);
                        }
                    }
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", string.Empty);
                }
                else if (forceupdate)
                {
                    var bkpSets = new List<string>();
                    if (APPID != "4")
                    {
                        objUtil.ReadXMLBackupset(username, ref bkpSets, 0);//bksets
                        objUtil.ReadXMLBackupset(username, ref bkpSets, 8);//localbackup
                    }
                    else
                    {
                        objUtil.ReadXMLBackupsetWithProfile(username, ref bkpSets, 0, Util.StripSpecialChars(profilename));//bksets
                        objUtil.ReadXMLBackupsetWithProfile(username, ref bkpSets, 8, Util.StripSpecialChars(profilename));//localbackup
                    }

                    foreach (var bkpset in bkpSets)
                    {
                        var contents = new List<string>();
                        objUtil.ReadBackupSetContent(bkpset, username, ref contents);
                        var bkpcontent = string.Join(Environment.NewLine, contents.ToArray());
                        bkpDetails.Add(bkpset, bkpcontent);
                    }
                }
            }
            catch { }
            return bkpDetails;
        }

        /// <summary>
        /// Placeholder statistics for each set, every path marked "scanning"; an empty set maps to
        /// an empty string instead of "[]".
        /// </summary>
        private Dictionary<string, string> GetBackupsetContents(string username, List<string> bkpSets)
        {
            Dictionary<string, string> output = new Dictionary<string, string>();
            foreach (var bkp in bkpSets)
            {
                var contents = new List<string>();
                objUtil.ReadBackupSetContent(bkp, username, ref contents);
                var bkpContentStats = contents.Select(x => new BackupsetStats
                {
                    path = x,
                    size = SCANNING_TXT,
                    count = SCANNING_TXT
                });

                var bkpcontent = bkpContentStats.Count() > 0 ? JsonConvert.SerializeObject(bkpContentStats) : string.Empty;
                output.Add(bkp, bkpcontent);

            }
            return output;
        }

        /// <summary>
        /// used to send bkpset names to browser
        /// </summary>
        private string GetBkpsetnames(string username, string profilename, bool forceupdate, bool Iswebsock)
        {
            string poll = string.Empty;
            var bkpDetails = new List<string>();
            string bkpcontent = string.Empty;
            var bkpDetailsinJson = new List<IDictionary<string, string>>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpnames", ref poll);
                if (poll == "1" || forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpnames", string.Empty);

                    objUtil.ReadXMLBackupsetWithProfile(username, ref bkpDetails, 0, Util.StripSpecialChars(profilename));
                    if (bkpDetails.Count() > 0)
                    {
                        foreach (string item in bkpDetails)
                        {
                            if (Iswebsock)
                            {
                                IDictionary<string, string> bkpdetail = new Dictionary<string, string>();
                                bkpdetail.Add("bkpsetname", item);
                                bkpDetailsinJson.Add(bkpdetail);

                            }
                            else
                            {

                                bkpcontent = bkpcontent + "<item bkpsetname=\"" + item + "\"/>" + Environment.NewLine;
                            }

                        }
                        if (Iswebsock) { bkpcontent = JsonConvert.SerializeObject(bkpDetailsinJson); }



                    }
                }

            }
            catch (Exception)
            {
            }
            return bkpcontent;
        }

        /// <summary>
        /// to send an error report
        /// </summary>
        /// <param name="username"></param>
        /// <param name="profilename"></param>
        /// <param name="content"></param>
        /// <returns></returns>
        private string SendErrorReport(string username, string profilename, object content)
        {
            try
            {
                string email = string.Empty;
                string contactno = string.Empty;
                string ticketno = string.Empty;
                string msg = string.Empty;
                string subject = string.Empty;
                if (profileChannelList[profilename].IsWebsock)
                {
                    var jsondetails = RemoteUtil.ConvertFromJObject(content);
                    email = jsondetails["email"];
                    contactno = jsondetails["cno"];
                    ticketno = jsondetails["tno"];
                    msg = jsondetails["msg"];
                }
                else
                {
                    var reqcontent = (string)content;
                    email = Util.GetAttributeValue("email=\"", reqcontent);
                    contactno = Util.GetAttributeValue("cno=\"", reqcontent);
                    ticketno = Util.GetAttributeValue("tno=\"", reqcontent);
                    msg = Util.GetAttributeValue("msg=\"", reqcontent);
                }
                if (string.IsNullOrEmpty(ticketno))
                {
                    // For example, ticket "123" gives a subject ending " Windows error report
                    // [#123]".
                    subject = ELMERAIDRIVE + " Windows error report";
                }
                else
                {
                    subject = ELMERAIDRIVE + " Windows error report [#" + ticketno.Trim() + "]";
                }
                if (!string.IsNullOrEmpty(email))
                {
                    new Thread(() =>
                    {
                        objUtil.SendErrorReport(username, email, contactno, subject, msg);
                    }).Start();
                }
            }
            catch { }
            return !profileChannelList[profilename].IsWebsock ? "<item cmd=\"ok\"/>" : "success";
        }

        /// <summary>
        /// Builds one XML item with local IP (when found), app version, backup location, portable
        /// drive and next schedule; when an exception occurs, whatever was appended so far is
        /// returned.
        /// </summary>
        private string GetBackupsettings(string username, string profilename)
        {
            StringBuilder writer = new StringBuilder();
            string drive = string.Empty;

            Util objUtilty = new Util(APPPATH, EXEPATH, profilename);

            try
            {
                writer.Append("<item ");
                if (!string.IsNullOrEmpty(Util.GetLocalIPAddress()))
                    writer.Append("ip=\"" + Util.GetLocalIPAddress() + "\" ");
                writer.Append("version=\"" + Util.GetAppVersion() + "\" ");
                writer.Append("bkploc=\"" + objUtil.GetCompName(username) + "\" ");
                
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref drive);
                if (!string.IsNullOrEmpty(drive))
                    writer.Append("drive=\"" + drive + "\" ");
                else
                    writer.Append("drive=\"" + string.Empty + "\" ");

                bool isImmediate = false;
                var immediateTime = objUtilty.GetImmediateSchedulerData(username, ref isImmediate);
                if (immediateTime.HasValue)
                {
                    writer.Append("nxtsch=\"" + (isImmediate ? "Immediate" : (immediateTime).ToString()) + "\"/>");
                }
                else
                {
                    writer.Append("nxtsch=\"No Event\"/>");
                }
            }
            catch (Exception)
            {
            }
            return writer.ToString();
        }

        /// <summary>
        /// Creates and registers a profile's ConnectedChannels under lockobj; an already registered
        /// profile returns null without changes, and RemoteManage "0" starts the channel disabled
        /// while any other value, including empty, starts it enabled.
        /// </summary>
        private ConnectedChannels StartChannelsforProfile(ChannelParams channelparams, bool forceenable)
        {
            lock (lockobj)
            {
                Util objUtilty = new Util(APPPATH, EXEPATH, channelparams.ProfileName);
                string isRemoteManage = string.Empty;
                try
                {
                    if (profileChannelList.Keys.Contains(channelparams.ProfileName))
                    {                        
                        return null;
                    }

                    objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + channelparams.Username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref isRemoteManage);
                    var connectedChannel = new ConnectedChannels(channelparams, isRemoteManage == "0" ? false : true);
                    if (connectedChannel != null)
                    {
                        profileChannelList.Add(channelparams.ProfileName, connectedChannel);
                        // All handlers are attached before the stored propagation data is applied
                        // and persistent storage is refreshed, because both can raise channel
                        // events.
                        connectedChannel.DataReceived += new ConnectedChannels.WebManageDataReceived(connectedchannel_DataReceived);
                        connectedChannel.WebsockRequestReceived += new ConnectedChannels.WebManageWebsockHandler(connectedchannel_WebsockRequestReceived);
                        connectedChannel.UpdateServerRequest += new ConnectedChannels.ServerUpdateHandler(connectedchannel_UpdateServerRequest);
                        connectedChannel.BrowserCollectionChanged += new ConnectedChannels.BrowserCollectionChangedHandler(connectedchannel_BrowserCollectionChanged);
                        connectedChannel.AdoptMachineReceived += new ConnectedChannels.AdoptMachineDataReceived(NewChannel_AdoptMachineReceived);
                        connectedChannel.WebsocketJsonRequestReceived += new ConnectedChannels.WebManageWebsocketHandler(connectedchannel_JsonWebsocketContentRequested);
                        connectedChannel.WebsockPolicyPropagationDataReceived += new ConnectedChannels.websockpolicypropagationDataReceived(connectedchannel_WebsockPolicyPropagationDataReceived);
                        connectedChannel.ForceEnable = forceenable;
                        UpdatefromPropagationChannel(channelparams.Username, channelparams.ProfileName, connectedChannel);
                        connectedChannel.UpdatePersistentStorage(true, ChannelType.all);

                    }
                    return connectedChannel;
                }
                catch (Exception ex)
                {
                    RemoteLog.Write_Trace("StartChannelsforProfile: " + ex.ToString());
                    return null;
                }
            }
        }

        /// <summary>
        /// Adoption by another machine shuts down the profile channel and unlinks the profile from
        /// the shared master channel.
        /// </summary>
        private void NewChannel_AdoptMachineReceived(string username, string profilename)
        {
            try
            {
                RemoteLog.Write_Trace("Channels are stopped due to adoption. " + username + " ::: " + profilename);
                Stop(profilename);
                StopMasterPropChannel(profilename);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("NewChannel_AdoptMachineReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// XML channels apply stored propagation text; websocket channels read the JSON database
        /// with no old-machine identifiers and treat the result as propagation data.
        /// </summary>
        private void UpdatefromPropagationChannel(string username, string profilename, ConnectedChannels channel)
        {
            string propcontent = string.Empty;
            try
            {
                if (!channel.IsWebsock)
                {
                    propcontent = channel.ReadPropagationChannel();
                    if (!string.IsNullOrEmpty(propcontent))
                    {
                        var request = new RequestProcess(APPPATH, EXEPATH, channel.IsWebsock);
                        request.ParasePropagationData(username, propcontent, false);
                    }
                }
                else
                {
                    GetMachineWebsockDataFromJsonDB(username, profilename, string.Empty, string.Empty, true);
                }
            }
            catch { }
        }

        private void UpdatefromMasterPropagationChannel(string username, MasterPropagationChannel masterpropchannel)
        {
            string masterpropcontent = string.Empty;
            try
            {
                masterpropcontent = masterpropchannel.ReadMasterPropagationChannel();
                if (!string.IsNullOrEmpty(masterpropcontent))
                {
                    var request = new RequestProcess(APPPATH, EXEPATH, false);
                    request.ParaseMasterPropagationData(username, masterpropcontent, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Drops the send when the profile has no channel; each send runs on its own thread, so
        /// this method does not fix the order in which sends reach the server.
        /// </summary>
        public void SendData(SendDataDetails data)
        {
            try
            {
                if (profileChannelList.ContainsKey(data.profilename))
                {
                    var channel = profileChannelList[data.profilename];
                    new Thread(() => channel.SendData(data)).Start();
                }
            }
            catch { }
        }

        private void connectedchannel_WebsockPolicyPropagationDataReceived(string username, string profilename, object content)
        {
            try
            {
                ParseJsonMachinePropData(username, profilename, content, true);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("connectedchannel_WebsockPolicyPropagationDataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Only a JObject of tables is parsed; a null or any other value is traced and ignored.
        /// </summary>
        private void GetMachineWebsockDataFromJsonDB(string username, string profilename, string OldMachineProfile, string OldMacID, bool IsPropData)
        {
            try
            {
                object policyData = profileChannelList[profilename].WebsockDBReadAllTables(OldMachineProfile, OldMacID, IsPropData);
                if (policyData == null)
                {
                    RemoteLog.Write_Trace("GetOldMachineWebsockDataFromJsonDB is empty ::" + OldMachineProfile + "::" + OldMacID);
                    return;
                }
                if (!(policyData is JObject))
                {
                    RemoteLog.Write_Trace("GetOldMachineWebsockDataFromJsonDB val is + " + policyData.ToString() + "::" + OldMachineProfile + "::" + OldMacID);
                    return;
                }
                ParseJsonMachinePropData(username, profilename, policyData, IsPropData);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetOldMachineWebsockDataFromJsonDB: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies JSON tables (backupset, scheduler, settings, config, by case-insensitive name);
        /// adoption data (IsPropData false) is rewritten for this profile first, and propagation
        /// data is applied as delivered; backup sets are applied inline, while the other tables go
        /// to background tasks with no order among them.
        /// </summary>
        private void ParseJsonMachinePropData(string username, string profilename, object content, bool IsPropData)
        {
            try
            {
                foreach (var tables in (JObject)content)
                {
                    if (tables.Key.ToLowerInvariant() == "backupset")
                    {
                        foreach (var bkpset in (JArray)tables.Value)
                        {
                            try
                            {
                                var bkpcontent = new List<string>();
                                var webDetails = new WebManageDataDetails();
                                webDetails.Username = username;
                                webDetails.ProfileName = profilename;
                                webDetails.DataType = ChannelType.backupset;

                                if (!IsPropData)
                                {
                                    RemoteLog.Write_Trace("Transferring bkpset channel : " + bkpset["bkpsetname"] + ", data : " + bkpset["bkpcontent"]);
                                    try
                                    {
                                        // For example, an old set "default backupset_OLD" in
                                        // profile "NEW" targets "Default BackupSet_NEW", and its
                                        // paths are merged case-insensitively into the current
                                        // content.
                                        webDetails.Data = (bkpset["bkpsetname"].ToString().ToLowerInvariant().StartsWith("default") ? "Default BackupSet_" : "LocalBackupSet_") + profilename;
                                       
                                        objUtil.GetBackupSetContent(webDetails.Data, username, ref bkpcontent);

                                        var contentPath = JArray.Parse(bkpset["bkpcontent"].ToString()).ToObject<List<BackupsetStats>>().Select(x => x.path).ToList();
                                        RemoteLog.Write_Trace("[BEFORE-BKPSETPARSING] : " + string.Join(Environment.NewLine, contentPath));
                                        bkpcontent.AddRange(contentPath);
                                        bkpcontent = bkpcontent.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                                        RemoteLog.Write_Trace("[AFTER-BKPSETPARSING] : " + string.Join(Environment.NewLine, bkpcontent));
                                        webDetails.content = ConvertToJson(bkpcontent);
                                    }
                                    catch(Exception ex)
                                    {
                                        RemoteLog.Write_Trace("ParseJsonMachinePropData bkpset: " + ex.Message);
                                        continue;
                                    }
                                }
                                else
                                {
                                    // Propagated sets whose names end in "_mac" or "_linux" (any
                                    // case) are not applied on this machine.
                                    if (bkpset["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_mac") || bkpset["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_linux"))
                                    {
                                        continue;
                                    }
                                    RemoteLog.Write_Trace("Transferring bkpset channel : " + bkpset["bkpsetname"] + ", data : " + bkpset["bkpcontent"]);
                                    webDetails.Data = bkpset["bkpsetname"].ToString();
                                    // Propagated sets are passed as a one-element array holding
                                    // the whole set object.
                                    webDetails.content = new JArray(bkpset);
                                }
                                webDetails.IsPropData = IsPropData;
                                connectedchannel_DataReceived(webDetails);
                            }
                            catch (Exception ex)
                            {
                                RemoteLog.Write_Trace("Backupset in ParseJsonMachinePropData" + bkpset.ToString() + ex.Message);
                            }
                        }
                    }
                    else if (tables.Key.ToLowerInvariant() == "scheduler")
                    {
                        JArray sch = new JArray();
                        foreach (var item in (JArray)tables.Value)
                        {
                            RemoteLog.Write_Trace("Transferring sch channel : " + item.ToString());
                            JObject obj;
                            if (!IsPropData)
                            {
                                obj = (JObject)item;
                                // Adopted schedules are pointed at this profile's default or local
                                // set and profile user.
                                obj["bksetname"] = (obj["bksetname"].ToString().ToLowerInvariant().StartsWith("default") ? "Default BackupSet_" : "LocalBackupSet_") + profilename;
                                obj["profileuser"] = profilename;
                            }
                            else
                            {
                                obj = (JObject)item;
                            }

                            sch.Add(obj);
                        }

                        var webDetails = new WebManageDataDetails();
                        webDetails.Username = username;
                        webDetails.ProfileName = profilename;
                        webDetails.DataType = ChannelType.scheduler;
                        webDetails.content = sch;
                        webDetails.IsPropData = IsPropData;

                        Task.Factory.StartNew(() =>
                        {
                            connectedchannel_DataReceived(webDetails);
                        });
                    }
                    else if (tables.Key.ToLowerInvariant() == "settings")
                    {
                        if (!IsPropData)
                        {
                            foreach (JObject item in (JArray)tables.Value)
                            {
                                RemoteLog.Write_Trace("Transferring settings channel: " + item.ToString());
                                string compName = objUtil.GetCompName(username);
                                // A non-empty txt_mpc is replaced with this machine's name, and
                                // empty items are skipped.
                                if (item.ContainsKey("txt_mpc") && !string.IsNullOrEmpty(item["txt_mpc"].ToString()))
                                {
                                    item["txt_mpc"] = compName;
                                }
                                if (item.Count > 0)
                                {
                                    var webDetails = new WebManageDataDetails();
                                    webDetails.Username = username;
                                    webDetails.ProfileName = profilename;
                                    webDetails.DataType = ChannelType.settings;
                                    webDetails.content = item;
                                    webDetails.IsPropData = IsPropData;
                                    Task.Factory.StartNew(() =>
                                    {
                                        connectedchannel_DataReceived(webDetails);
                                    });
                                }
                            }
                        }
                        else
                        {
                            var tableContent = tables.Value as JArray;
                            var webDetails = new WebManageDataDetails();
                            webDetails.Username = username;
                            webDetails.ProfileName = profilename;
                            webDetails.DataType = ChannelType.settings;
                            webDetails.content = tableContent;
                            webDetails.IsPropData = IsPropData;

                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(webDetails);
                            });
                        }
                    }
                    else if (tables.Key.ToLowerInvariant() == "config")
                    {
                        if (!IsPropData)
                        {
                            foreach (JObject item in (JArray)tables.Value)
                            {
                                RemoteLog.Write_Trace("Transferring config channel: " + item.ToString());
                                var webDetails = new WebManageDataDetails();
                                webDetails.Username = username;
                                webDetails.ProfileName = profilename;
                                webDetails.DataType = ChannelType.archivecleanup;
                                webDetails.content = item;
                                webDetails.IsPropData = IsPropData;
                                Task.Factory.StartNew(() =>
                                {
                                    connectedchannel_DataReceived(webDetails);
                                });
                            }
                        }
                        else
                        {
                            var tableContent = tables.Value as JArray;
                            var webDetails = new WebManageDataDetails();
                            webDetails.Username = username;
                            webDetails.ProfileName = profilename;
                            webDetails.DataType = ChannelType.archivecleanup;
                            webDetails.content = tableContent;
                            webDetails.IsPropData = IsPropData;

                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(webDetails);
                            });

                            // After propagated config, a content-less lockinfo item is dispatched
                            // as well.
                            var lockwebDetails = new WebManageDataDetails();
                            lockwebDetails.Username = username;
                            lockwebDetails.ProfileName = profilename;
                            lockwebDetails.DataType = ChannelType.lockinfo;
                            lockwebDetails.IsPropData = IsPropData;

                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(lockwebDetails);
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseJsonMachinePropData: " + ex.Message);
            }
        }

        /// <summary>
        /// Wraps each path in a BackupsetStats with no size or count; an empty list returns null.
        /// </summary>
        private JArray ConvertToJson(List<string> bkpsetcontent)
        {
            try
            {
                var backupSetFilesContent = bkpsetcontent.Select(x => new BackupsetStats
                {
                    path = x
                }).ToList();
                var bkpcontent = backupSetFilesContent.Count() > 0 ? JArray.FromObject(backupSetFilesContent) : null;
                return bkpcontent;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in ConvertToJson, message " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Answers websocket JSON requests by channel type and returns the response type paired
        /// with its content; unknown types or failures return the default pair, whose Value is
        /// null.
        /// </summary>
        private KeyValuePair<ChannelType, object> connectedchannel_JsonWebsocketContentRequested(WebsockRequest requestcontent)
        {
            var output = new KeyValuePair<ChannelType, object>();
            try
            {
                var requestData = RemoteUtil.ConvertFromJObject(requestcontent.JObjectContent);
                var logview = new LogviewProcess(APPPATH, EXEPATH);
                switch (requestcontent.channeltype)
                {
                    case ChannelType.treeview:
                        if (!string.IsNullOrEmpty(requestData["name"]))
                            output = new KeyValuePair<ChannelType, object>(ChannelType.treeview, TreeviewProcess.GetChildren(requestData["name"], requestcontent.profilename));
                        break;
                    case ChannelType.restore:
                    case ChannelType.getpath:
                    case ChannelType.setpath:
                    case ChannelType.localrestore:
                    case ChannelType.restorestop:
                    case ChannelType.EXECUTE_TASK:
                    case ChannelType.TROUBLESHOOT:
                    case ChannelType.VIEW_BY_LOAD:
                    case ChannelType.ABORT:
                        var restoreproc = new RestoreProcess(APPPATH, EXEPATH);
                        output = new KeyValuePair<ChannelType, object>(requestcontent.channeltype, restoreproc.ProcessJsonRestoreRequest(requestcontent));
                        break;
                    case ChannelType.getsettings:
                        string setting = requestData["setting"].ToString();
                        if (!string.IsNullOrEmpty(setting))
                            output = new KeyValuePair<ChannelType, object>(requestcontent.channeltype, GetJsonBackupsettings(setting, requestcontent.profilename));
                        break;
                    case ChannelType.getdefaultbkpset:
                        string defaultBkpset = string.Empty;
                        if (!string.IsNullOrEmpty(requestData["name"]))
                            defaultBkpset = requestData["name"];
                        else
                            defaultBkpset = "Default BackupSet_" + requestcontent.profilename;
                        // The chosen set name, from the request or "Default BackupSet_" plus the
                        // profile, is passed in the parameter named profilename.
                        output = new KeyValuePair<ChannelType, object>(ChannelType.defaultbackupset, GetJsonBackupsetDetails(requestcontent, defaultBkpset));
                        break;
                    case ChannelType.getlocalbkpset:
                        string localbkpset = string.Empty;
                        if (!string.IsNullOrEmpty(requestData["name"]))
                            localbkpset = requestData["name"];
                        else
                            localbkpset = "LocalBackupSet_" + requestcontent.profilename;
                        output = new KeyValuePair<ChannelType, object>(ChannelType.localbackupset, GetJsonBackupsetDetails(requestcontent, localbkpset));
                        break;
                    case ChannelType.getarchivecleanup:
                        output = new KeyValuePair<ChannelType, object>(ChannelType.archivecleanup, GetArchiveCleanupContent(requestcontent.username, requestcontent.profilename, true, profileChannelList[requestcontent.profilename].IsWebsock));
                        break;
                    case ChannelType.getscheduler:
                        output = new KeyValuePair<ChannelType, object>(ChannelType.scheduler, GetJsonScheduleData(requestcontent.username, requestcontent.profilename, true));
                        break;
                    case ChannelType.GET_CONFIG:
                        output = new KeyValuePair<ChannelType, object>(ChannelType.settings, GetJsonSettingsContent(requestcontent.username, requestcontent.profilename, true));
                        break;
                    case ChannelType.getlog:
                        object webLogcontent = null;
                        GetJsonLogContent(requestcontent.username, requestcontent.profilename, true, ref webLogcontent);
                        output = new KeyValuePair<ChannelType, object>(ChannelType.log, webLogcontent);
                        break;
                    case ChannelType.logdetail:
                        var logcontent = logview.ReadJsonLogfile(requestcontent.JObjectContent, requestcontent.profilename);
                        output = new KeyValuePair<ChannelType, object>(ChannelType.logdetail, logcontent);
                        break;
                    case ChannelType.logdelete:
                        var logdel = logview.LogJsonDelete(requestcontent.profilename, requestcontent.JObjectContent);
                        output = new KeyValuePair<ChannelType, object>(ChannelType.logdelete, logdel);
                        break;
                    case ChannelType.errorreport:
                        output = new KeyValuePair<ChannelType, object>(ChannelType.errorreport, SendErrorReport(requestcontent.username, requestcontent.profilename, requestcontent.JObjectContent));
                        break;
                    case ChannelType.setdrive:
                        var details = RemoteUtil.ConvertFromJObject(requestcontent.JObjectContent);
                        output = new KeyValuePair<ChannelType, object>(ChannelType.setdrive, SetLocalBackupDrive(requestcontent.username, requestcontent.profilename, details["drive"]));
                        break;
                    case ChannelType.bkplocsize:
                        output = new KeyValuePair<ChannelType, object>(ChannelType.bkplocsize, GetLocalBackupSize(requestcontent.username, requestcontent.profilename));
                        break;
                    case ChannelType.systime:
                        output = new KeyValuePair<ChannelType, object>(ChannelType.systime, DateTime.Now);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error occured in connectedchannel_WebsocketRequestReceived, message : " + ex.Message);
            }
            return output;
        }

        /// <summary>
        /// Uses the first statistics file that exists for the set: an XML file with items gives
        /// per-path size and count, an XML file without items gives null, and any other file gives
        /// paths with empty size and count.
        /// </summary>
        private JArray GetJsonBackupsetDetails(WebsockRequest request, string profilename)
        {
            try
            {
                var dict = objUtil.GetStatisticsFileName(request.username, profilename);
                if (dict != null && dict.Count > 0)
                {
                    foreach (var item in dict)
                    {
                        if (!File.Exists(APPPATH + IBCOMMON + "\\" + request.username.Trim() + "\\" + item.Value))
                        {
                            continue;
                        }
                        if (item.Value.EndsWith("xml"))
                        {
                            var xDoc = XDocument.Load(APPPATH + IBCOMMON + "\\" + request.username.Trim() + "\\" + item.Value);
                            var items = xDoc.Root.Elements("item").ToList();
                            if (items.Count() > 0)
                            {
                                var bkpSets = File.ReadAllLines(APPPATH + IBCOMMON + "\\" + request.username.Trim() + "\\" + item.Value.Replace("xml", "txt"));

                                var bkpContentStats = bkpSets.Select(x => AppendSizeAndCount(x, items)).ToArray();
                                return bkpContentStats.Count() > 0 ? JArray.FromObject(bkpContentStats) : null;
                            }
                            else
                                return null;
                        }

                        var contents = File.ReadAllLines(APPPATH + IBCOMMON + "\\" + request.username.Trim() + "\\" + item.Value);
                        BackupsetStats[] bkpContentStats1 = contents.Select(x => new BackupsetStats
                        {
                            path = x,
                            count = "",
                            size = ""
                        }).ToArray();
                        return bkpContentStats1.Count() > 0 ? JArray.FromObject(bkpContentStats1) : null;
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in GetJsonBackupsetDetails, " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// JSON status for websocket channels; RemoteManage "1" or empty gives dk "0" and anything
        /// else "1"; for example, an empty RemoteManage gives dk "0" here but disable="1" in
        /// GetstatusContent; XML channels get null.
        /// </summary>
        private JObject GetJsonstatusContent(string username, string profilename, bool forceupdate)
        {
            JObject content = null;
            string remote = string.Empty;
            string logout = string.Empty;
            string poll = string.Empty;
            var objUtilty = new Util(APPPATH, EXEPATH, profilename);
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "status", ref poll);
                if (!string.IsNullOrEmpty(poll) || forceupdate)
                {
                    objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref remote);
                    objUtilty.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", ref logout);

                    var disable = remote == "1" || string.IsNullOrEmpty(remote) ? "0" : "1";
                    var block = string.IsNullOrEmpty(logout) ? "0" : logout;

                    if (profileChannelList[profilename].IsWebsock)
                    {
                        IDictionary<string, string> webData = new Dictionary<string, string>();
                        webData.Add("dk", disable);
                        webData.Add("blc", block);
                        content = JObject.FromObject(webData);
                    }
                    else
                    {
                        content = null;
                    }
                }
            }
            catch (Exception)
            {
            }
            return content;
        }

        /// <summary>
        /// JSON counterpart of GetLogContent with the same flag handling.
        /// </summary>
        private bool GetJsonLogContent(string username, string profilename, bool forceupdate, ref object logcontent)
        {
            string poll = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", ref poll);
                if (poll == "1" || forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", string.Empty);
                    var logview = new LogviewProcess(APPPATH, EXEPATH);
                    logcontent = logview.ReadLatestJsonLogs(username, 30);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// JSON settings object when flagged or forced, with no exclude-list expansion; null
        /// otherwise.
        /// </summary>
        private object GetJsonSettingsContent(string username, string profilename, bool forceupdate)
        {
            JObject setcontent = null;
            string poll = string.Empty;
            try
            {
                objUtil.UpdateCDPBackwardCompatability(username);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", ref poll);

                if (poll == "1" || forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", string.Empty);
                    var setReaderWriter = new SettingsReadWrite(APPPATH, EXEPATH);
                    setcontent = setReaderWriter.ConvertAllINIvalueToJson(username, profilename);
                }
            }
            catch (Exception)
            {
            }
            return setcontent;
        }

        /// <summary>
        /// JSON array with one dictionary per matching schedule line, each carrying desknoti and
        /// misssch defaulting to "1"; unlike the XML builder, the schdata flag is not cleared; null
        /// when not flagged.
        /// </summary>
        private object GetJsonScheduleData(string username, string profilename, bool forceupdate)
        {
            try
            {
                string poll = string.Empty;
                var schArr = new List<IDictionary<string, string>>();

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", ref poll);
                if (poll == "1" || forceupdate)
                {
                    string scheduleFile = string.Empty;
                    objUtil.Read_File(APPPATH + @"\" + IBCOMMON + "\\", SCHDATAFILE, ref scheduleFile);
                    var schContents = scheduleFile.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var schContent in schContents)
                    {
                        if (Util.GetAttributeValue("uname=\"", schContent).ToLowerInvariant() == username.ToLowerInvariant()
                            && Util.GetAttributeValue("ProfileUser=\"", schContent).ToLowerInvariant() == profilename.ToLowerInvariant())
                        {
                            IDictionary<string, string> sch = new Dictionary<string, string>();
                            string missSetting = string.Empty;
                            string deskNot = string.Empty;
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref missSetting);
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref deskNot);
                            if (string.IsNullOrEmpty(missSetting))
                                missSetting = "1";
                            if (string.IsNullOrEmpty(deskNot))
                                deskNot = "1";

                            Util.LoadJsonSchedulerStructure(schContent, ref sch);
                            sch.Add("desknoti", deskNot);
                            sch.Add("misssch", missSetting);

                            schArr.Add(sch);
                        }
                    }
                    var jsonSch = JArray.FromObject(schArr);
                    return jsonSch;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error occured in GetJsonScheduleData, message : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Same as GetJsonScheduleData, but also requires an exact, case-sensitive bksetname match.
        /// </summary>
        private JObject GetJsonScheduleDataByBkpsetname(string username, string profilename, bool forceupdate, string bkpsetname)
        {
            try
            {
                string poll = string.Empty;
                var schArr = new List<IDictionary<string, string>>();

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", ref poll);
                if (poll == "1" || forceupdate)
                {
                    string scheduleFile = string.Empty;
                    objUtil.Read_File(APPPATH + @"\" + IBCOMMON + "\\", SCHDATAFILE, ref scheduleFile);
                    var schContents = scheduleFile.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var schContent in schContents)
                    {
                        if (Util.GetAttributeValue("bksetname=\"", schContent) == bkpsetname && Util.GetAttributeValue("uname=\"", schContent).ToLowerInvariant() == username.ToLowerInvariant()
                            && Util.GetAttributeValue("ProfileUser=\"", schContent).ToLowerInvariant() == profilename.ToLowerInvariant())
                        {
                            IDictionary<string, string> sch = new Dictionary<string, string>();
                            string missSetting = string.Empty;
                            string deskNot = string.Empty;
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref missSetting);
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref deskNot);
                            if (string.IsNullOrEmpty(missSetting))
                                missSetting = "1";
                            if (string.IsNullOrEmpty(deskNot))
                                deskNot = "1";

                            Util.LoadJsonSchedulerStructure(schContent, ref sch);
                            sch.Add("desknoti", deskNot);
                            sch.Add("misssch", missSetting);

                            schArr.Add(sch);
                        }
                    }
                    var jsonSch = JObject.FromObject(schArr);
                    return jsonSch;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error occured in GetJsonScheduleData, message : " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Flagged sets get placeholder statistics; a forced update waits two seconds, then uses
        /// compressed real statistics only when there is one statistics file per set and every file
        /// yields items, and otherwise falls back to placeholders for all sets; for example, two
        /// sets with one empty stats file fall back.
        /// </summary>
        private Dictionary<string, string> GetJsonBackupsetData(string username, string profilename, bool forceupdate)
        {
            string bkpSetValue = string.Empty;
            var bkpDetails = new Dictionary<string, string>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", ref bkpSetValue);
                if (!string.IsNullOrEmpty(bkpSetValue))
                {
                    var bkpSets = bkpSetValue.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                    if (bkpSets.Length > 0)
                    {
                        bkpDetails = GetBackupsetContents(username, bkpSets.ToList());
                    }
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", string.Empty);
                }
                else if (forceupdate)
                {
                    List<string> bkpSets = new List<string>();
                    if (APPID != "4")
                    {
                        objUtil.ReadXMLBackupset(username, ref bkpSets, 0);//bksets
                        objUtil.ReadXMLBackupset(username, ref bkpSets, 8);//localbackup
                    }
                    else
                    {
                        objUtil.ReadXMLBackupsetWithProfile(username, ref bkpSets, 0, Util.StripSpecialChars(profilename));//bksets
                        objUtil.ReadXMLBackupsetWithProfile(username, ref bkpSets, 8, Util.StripSpecialChars(profilename));//localbackup
                    }

                    Thread.Sleep(2000);
                    var output = objUtil.GetStatisticsFileNames(username);
                    string contentJson = string.Empty;
                    if (output != null && output.Count == bkpSets.Count())
                    {
                        foreach (var file in output)
                        {
                            if (!File.Exists(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\" + file.Value))
                            {
                                continue;
                            }

                            var xDoc = XDocument.Load(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\" + file.Value);
                            var items = xDoc.Root.Elements("item").ToList();
                            if (items.Count() > 0)
                            {
                                var bkpSetsArr = File.ReadAllLines(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\" + file.Value.Replace("xml", "txt"));

                                var bkpContent = bkpSetsArr.Select(x => AppendSizeAndCount(x, items)).ToArray();
                                contentJson = JsonConvert.SerializeObject(bkpContent);
                                bkpDetails.Add(file.Key, Util.CompressString(contentJson));
                            }
                        }
                        if (bkpDetails.Count < bkpSets.Count)
                        {
                            bkpDetails.Clear();
                            bkpDetails = GetBackupsetContents(username, bkpSets);
                        }
                    }
                    else
                    {
                        bkpDetails = GetBackupsetContents(username, bkpSets);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception in GetBackupsetData \n" + ex.Message + "\n" + ex.StackTrace);
            }
            return bkpDetails;
        }

        /// <summary>
        /// One entry per set built from its paths with JObject.FromObject; there is no catch, so
        /// failures reach the caller.
        /// </summary>
        private Dictionary<string, JObject> GetJsonBackupsetContents(string username, List<string> bkpSets)
        {
            Dictionary<string, JObject> output = new Dictionary<string, JObject>();
            foreach (var bkp in bkpSets)
            {
                List<string> contents = new List<string>();
                objUtil.ReadBackupSetContent(bkp, username, ref contents);
                var bkpContentStats = contents.Select(x => new BackupsetStats
                {
                    path = x
                });
                output.Add(bkp, JObject.FromObject(bkpContentStats));
            }
            return output;
        }

        /// <summary>
        /// JSON counterpart of GetBackupsettings; on an exception the keys collected so far are
        /// returned.
        /// </summary>
        private JObject GetJsonBackupsettings(string username, string profilename)
        {
            string drive = string.Empty;

            Util objUtilty = new Util(APPPATH, EXEPATH, profilename);
            IDictionary<string, string> detail = new Dictionary<string, string>();
            try
            {
                if (!string.IsNullOrEmpty(Util.GetLocalIPAddress()))
                    detail.Add("ip", Util.GetLocalIPAddress());
                detail.Add("version", Util.GetAppVersion());
                detail.Add("bkploc", objUtil.GetCompName(username));
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref drive);
                if (!string.IsNullOrEmpty(drive))
                    detail.Add("drive", drive);
                else
                    detail.Add("drive", string.Empty);

                bool isImmediate = false;
                var immediateTime = objUtilty.GetImmediateSchedulerData(username, ref isImmediate);
                if (immediateTime.HasValue)
                {
                    detail.Add("nxtsch", isImmediate ? "Immediate" : (immediateTime).ToString());
                }
                else
                {
                    detail.Add("nxtsch", "No Event");
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in GetJsonBackupsettings, message : " + ex.Message);

            }
            return JObject.FromObject(detail);
        }
        #endregion
    }
}
