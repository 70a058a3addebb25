/*
 * Receives remote-management requests and sends each one, by channel type, to a handler that reads
 * either an attribute-string payload (Data) or a JSON payload (content), chosen by the IsWebSock
 * flag given at construction. Handlers write the change into per-user or per-profile INI files,
 * backup-set XML and content, scheduler records or the adminall lock file. They then tell local
 * clients through SendDatatoClients and, for some changes, queue file enumeration or start a CDP
 * dictionary refresh thread. The propagation entry points apply one user's data to every logged-in
 * profile of that user. They skip records already applied by comparing a stored id or timestamp
 * per key in remotemanage.ini or mprop.ini. Almost every method catches and logs its own
 * exceptions, so a failing record or handler never reaches the caller.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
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
using System.Xml;
using static IDComponent.Utility.Util;
using static RemoteManagement.RemoteManageUtil.RemoteUtil;
using Util = IDComponent.Utility.Util;

namespace BrimeRel.RemoteManage
{
    /// <summary>
    /// One instance serves every channel type with a single payload format fixed at construction;
    /// the only public notification it raises is RemotemanageStatusChanged, and all other output
    /// goes to INI files, backup-set storage and TCP messages.
    /// </summary>
    class RequestProcess
    {
        /// <summary>
        /// Root for every path built below; paths are formed by plain concatenation as APPPATH +
        /// IBCOMMON + a user or profile folder, with no separator added between APPPATH and
        /// IBCOMMON in most calls.
        /// </summary>
        string APPPATH = string.Empty;
        string EXEPATH = string.Empty;
        /// <summary>
        /// Name of the per-user INI kept under IBCOMMON\&lt;username&gt;\; it holds RemoteManage,
        /// RemoteLogout, UpdatePersistant, AdoptLogout, MSPALERTBLOCK and the archive cleanup
        /// values.
        /// </summary>
        string IBWINSERVERINI = string.Empty;
        /// <summary>
        /// Name of the shared INI kept directly under IBCOMMON; desktop-notify, missed-backup,
        /// PortableDrive, masterpropinstall, INSTALLEDDATE and the reinstall keys live here, so
        /// writes to it affect every user.
        /// </summary>
        string IBWINIDRIVEINI = string.Empty;
        /// <summary>
        /// Used as the INI section name for nearly every read and write; the JSON timestamp
        /// counters use the fixed sections "settings", "config", "scheduler" and "backupset"
        /// instead.
        /// </summary>
        string ELMERAIDRIVE = string.Empty;
        string IBCOMMON = string.Empty;
        /// <summary>
        /// Compared against "4" to choose how propagated backup-set names and counters are built,
        /// and against "1" to choose the installer switches in ReinstallDesktopApp.
        /// </summary>
        string APPID = string.Empty;
        /// <summary>
        /// Per-profile INI holding the last applied id or timestamp of each propagated or
        /// JSON-pushed key, plus the "backupset" list and the settingsdata and schdata flags.
        /// </summary>
        private const string WEBMANAGEINI = "remotemanage.ini";
        /// <summary>
        /// Per-profile INI used by master propagation for its own counters; the arch_cleanup
        /// counters of ParasePropagationData also live here, so an id applied through either route
        /// is not applied again by the other.
        /// </summary>
        private const string MASTERPROPINI = "mprop.ini";
        /// <summary>
        /// Joined with a profile name to form the default backup set name; for profile "prof1" the
        /// enumeration target is "Default BackupSet_prof1".
        /// </summary>
        private const string DEFAULTBKPSET = "Default BackupSet_";
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// True selects the JSON handlers that read requestdetails.content; false selects the
        /// handlers that parse the attribute string in requestdetails.Data.
        /// </summary>
        private bool IsWebSock;
        /// <summary>
        /// Resource names are resolved once here, so every later path uses the values read at
        /// construction.
        /// </summary>
        public RequestProcess(string apppath, string exepath, bool iswebsock)
        {
            APPPATH = apppath;
            EXEPATH = exepath;
            objUtil = new IDComponent.Utility.Util(apppath, exepath);
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            APPID = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");
            IsWebSock = iswebsock;
        }
        /// <summary>
        /// Always returns true: every handler's exception is swallowed here or inside the handler,
        /// and adoption runs on a background task, so the call can return before that work
        /// finishes.
        /// </summary>
        public bool ParseRequest(WebManageDataDetails requestdetails)
        {
            try
            {
                switch (requestdetails.DataType)
                {
                    // Scheduler data has a further split by payload format and propagation flag
                    // inside ParseSchedulerData(WebManageDataDetails).
                    case ChannelType.scheduler:
                        ParseSchedulerData(requestdetails);
                        break;
                    // Only the attribute-string route reaches ParseBkpsetData from here; JSON
                    // backup-set data goes to ParseJsonBkpsetData.
                    case ChannelType.backupset:
                        if (IsWebSock)
                        {
                            ParseJsonBkpsetData(requestdetails);
                        }
                        else
                        {
                            ParseBkpsetData(requestdetails);
                        }
                        break;
                    case ChannelType.settings:
                        ParseSettingsData(requestdetails);
                        break;
                    // Both progress types share one route; in JSON mode ParseJsonProgress acts
                    // only for TYPE_JSON_PROGRESS, so plain progress in JSON mode starts nothing.
                    case ChannelType.progress:
                    case ChannelType.TYPE_JSON_PROGRESS:
                        if (!IsWebSock)
                            ParseProgress(requestdetails);
                        else
                            ParseJsonProgress(requestdetails);
                        break;
                    // Start/stop carries the disable and block flags; the boolean these handlers
                    // return is dropped here.
                    case ChannelType.startstop:
                        if (IsWebSock)
                            ParseJsonStatus(requestdetails);
                        else
                            ParseStatus(requestdetails);
                        break;
                    // Backup-set name requests add or delete a set by name; they never change a
                    // set's content.
                    case ChannelType.bkpsetnames:
                        if (IsWebSock)
                            ParseJsonBackupsetNames(requestdetails);
                        else
                            ParseBackupsetNames(requestdetails);
                        break;
                    // The JSON handler receives content plus the propagation flag, while the
                    // string handler receives only the Data string.
                    case ChannelType.archivecleanup:
                        if (IsWebSock)
                            ParseJsonArchivecleanup(requestdetails.Username, requestdetails.ProfileName, requestdetails.content, requestdetails.IsPropData);
                        else
                            Parsearchivecleanup(requestdetails.Username, requestdetails.ProfileName, requestdetails.Data);
                        break;
                    // Runs on the thread pool so the caller is not held while profiles are logged
                    // out; any exception is caught inside ParseAdoptionData.
                    case ChannelType.adoption:
                        Task.Factory.StartNew(() => 
                        {
                            ParseAdoptionData(requestdetails);
                        });
                        break;
                    // Lock info has only a JSON handler; if content is not a JArray the cast
                    // throws and the outer catch drops the request.
                    case ChannelType.lockinfo:
                        ParseJsonLockData(requestdetails.Username, requestdetails.ProfileName, (JArray)requestdetails.content);
                        break;
                    // These channel types fall into the same empty branch as default, so they are
                    // accepted and ignored.
                    case ChannelType.TYPE_TO_BASE:
                    case ChannelType.TYPE_TO_MAIN:
                    case ChannelType.TYPE_TO_MANAGER:
                    case ChannelType.TYPE_TO_TRAY:
                    case ChannelType.TYPE_TO_RUNNINGBACKUP:
                    case ChannelType.TYPE_TO_ALL:
                    case ChannelType.TYPE_USRPRF:
                    case ChannelType.TYPE_RESTORE_DATA:
                    case ChannelType.TYPE_SCHEDULER_DATA:
                    case ChannelType.TYPE_REPORT:
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

            return true;
        }

        /// <summary>
        /// Two paths write settings. Direct JSON and attribute-string requests write every key;
        /// propagated JSON writes only the settings whose timestamp is newer than the stored
        /// counter. After the write, clients get a settings command, an exclude-list change queues
        /// enumeration of the profile's default set, and verify_now "1" queues re-enumeration of
        /// every backup set of the user.
        /// </summary>
        private void ParseSettingsData(WebManageDataDetails requestdetails)
        {
            try
            {
                SettingsReadWrite settingsRdrWtr = new SettingsReadWrite(APPPATH, EXEPATH);
                string verifyFlag = string.Empty;
                bool EnumRequired = false;

                if (IsWebSock)
                {
                    Dictionary<string, string> obj;
                    // A direct, non-propagated JSON push is converted as it stands, with no
                    // timestamp check.
                    if (!requestdetails.IsPropData)
                    {
                        obj = ConvertFromJObject(requestdetails.content);
                    }
                    else
                    {
                        JObject content = new JObject();
                        // Only the first element of the propagated array is read; the object maps
                        // each setting name to a JSON string holding "time" and "value".
                        JObject objsettings = ((JArray)requestdetails.content)[0] as JObject;
                        // "systime" and any null or empty value are filtered out before the loop,
                        // so they never touch a counter.
                        foreach (var setting in new JObject(from iterator in objsettings.Properties() where (iterator.Name != "systime") && (iterator.Value != null) && (!string.IsNullOrEmpty(iterator.Value.ToString())) select iterator))
                        {
                            try
                            {
                                // A setting whose value is not such a JSON string, or lacks time
                                // or value, throws here; the inner catch drops only that setting
                                // and the loop goes on.
                                JObject schedule = JObject.Parse(setting.Value.ToString());
                                string optionalval = string.Empty;
                                // Counter key is "<setting>_<username>" in section "settings" of
                                // the profile's remotemanage.ini.
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.ProfileName + "\\", WEBMANAGEINI, "settings", (setting.Key + "_" + requestdetails.Username), ref optionalval);
                                if (!string.IsNullOrEmpty(optionalval))
                                {
                                    // Timestamps are compared as longs: with stored 1700, an
                                    // incoming 1700 gives 0 and is skipped, while 1701 gives 1 and
                                    // is applied; equal or older values are never reapplied.
                                    if ((long.Parse(schedule["time"].ToString()) - long.Parse(optionalval)) <= 0)
                                    {
                                        continue;
                                    }
                                }
                                content.Add(setting.Key, schedule["value"]);
                                // The counter is stored here for each accepted setting, before
                                // WriteJsontoINI writes the batch below.
                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.ProfileName + "\\", WEBMANAGEINI, "settings", (setting.Key + "_" + requestdetails.Username), schedule["time"].ToString());
                            }
                            catch { }
                        }
                        // When no setting is newer, the method returns before any INI write,
                        // client notification or enumeration.
                        if (content.Count <= 0) return;
                        obj = ConvertFromJObject(content);
                    }
                    // The propagation flag is handed on so the writer can treat propagated values
                    // differently.
                    settingsRdrWtr.WriteJsontoINI(obj, requestdetails.Username, requestdetails.ProfileName, requestdetails.IsPropData);
                    if (obj.ContainsKey("verify_now"))
                    {
                        verifyFlag = obj["verify_now"] != null ? obj["verify_now"].ToString() : string.Empty;
                    }
                    // Either exclude list counts; both trigger the same enumeration of the
                    // profile's default backup set.
                    EnumRequired = obj.ContainsKey("lst_fullexclude") || obj.ContainsKey("lst_partexclude");
                }
                else
                {
                    // Attribute-string settings go through WritetoINI with true as the last
                    // argument; propagation of single settings later calls it with false.
                    settingsRdrWtr.WritetoINI(requestdetails.Data, requestdetails.Username, requestdetails.ProfileName, true);
                    // verify_now is read as an attribute value; only the exact string "1" triggers
                    // re-enumeration below.
                    verifyFlag = Util.GetAttributeValue("verify_now=\"", requestdetails.Data);
                    // A plain substring test, so the exclude-list names match anywhere in the
                    // payload, values included.
                    EnumRequired = (requestdetails.Data.Contains("lst_fullexclude") || requestdetails.Data.Contains("lst_partexclude"));
                }


                // Clients are told to reload settings for this profile whether or not any value
                // actually changed on the string path.
                IDComponent.TCP.RemoteManageSettingsCommand RemoteRestoreCommand = new IDComponent.TCP.RemoteManageSettingsCommand(requestdetails.Username, requestdetails.ProfileName, string.Empty, string.Empty, "settingscmd");
                RemoteRestoreCommand.ProfileName = requestdetails.ProfileName;
                RemoteRestoreCommand.IsProfileSpecific = true;
                SendDatatoClients(RemoteRestoreCommand);

                if (EnumRequired == true)
                {
                    RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Enumeration started in PRQ");
                    // Queues enumeration of "Default BackupSet_" + profile name only; other backup
                    // sets of the profile are not re-enumerated for exclude changes.
                    IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(DEFAULTBKPSET + requestdetails.ProfileName, requestdetails.Username, requestdetails.ProfileName, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                    IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                }

                if (verifyFlag == "1")
                {
                    List<string> lstbkpsetnames = new List<string>();
                    // Reads every backup set name of the user, with no profile filter, and queues
                    // one enumeration request per set.
                    objUtil.ReadXMLBackupset(requestdetails.Username, ref lstbkpsetnames);
                    foreach (string bkpsetname in lstbkpsetnames)
                    {
                        IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(bkpsetname, requestdetails.Username, requestdetails.ProfileName, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                        IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                        objUtil.Write_Trace("Remote Manage Propagate backupset reenumeration for " + bkpsetname);
                    }
                }
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseSettingsData: " + e.Message);
            }

        }

        /// <summary>
        /// Acts only when Data is exactly "1". For each logged-in profile mapped to the requesting
        /// user, it sends that profile an adoption command and writes AdoptLogout=1 into the user's
        /// server INI. The same key is written once per matching profile.
        /// </summary>
        private void ParseAdoptionData(WebManageDataDetails requestdetails)
        {
            try
            {
                if (!string.IsNullOrEmpty(requestdetails.Data) && requestdetails.Data == "1")
                {
                    RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Recieved adoption logout message parser");
                    Dictionary<string, string> loggeduserlist = objUtil.GetLoggedInProfileUsers();
                    // Keys of the logged-in map are taken as profile names and values as user
                    // names; the comparison here is exact and case-sensitive, unlike the
                    // lower-cased match used by the propagation methods.
                    List<string> profilelist = loggeduserlist.Where(item => item.Value == requestdetails.Username).Select(item => item.Key).ToList();

                    foreach (var profilename in profilelist)
                    {
                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Logout message sent for account " + requestdetails.Username + ", profileName : " + profilename);
                        // The nulls and false flags are passed straight to the command
                        // constructor; only user and profile identify the target.
                        IDComponent.TCP.RemoteManageAdoptionRequestCommand RemoteRequestCommand = new IDComponent.TCP.RemoteManageAdoptionRequestCommand(requestdetails.Username, profilename, null, null, false, null, false);
                        RemoteRequestCommand.ProfileName = profilename;
                        RemoteRequestCommand.IsProfileSpecific = true;
                        SendDatatoClients(RemoteRequestCommand);
                        // The path uses the username folder, so every matching profile writes the
                        // same AdoptLogout key for that user.
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AdoptLogout", "1");
                    }

                }
            }
            catch (Exception)
            {
                RemoteLog.Write_Trace("Exception in parsing adoption request");
            }
        }

        /// <summary>
        /// Reads up to three cleanup fields, either from an attribute string that must carry
        /// cmd="cleanup" or from a JSON dictionary. Each non-empty field is written to the user's
        /// server INI, and empty fields leave the stored value unchanged. That lets the propagation
        /// callers send one field per record as "&lt;item cmd=\"cleanup\" key=\"value\"/&gt;". A
        /// cleanup command with the raw content is then sent to clients.
        /// </summary>
        private void Parsearchivecleanup(string username, string profilename, object content)
        {
            try
            {
                string archcleanup = string.Empty;
                string freqdays = string.Empty;
                string freqpercent = string.Empty;
                IDictionary<string, string> ObjDict = new Dictionary<string, string>();
                if (!IsWebSock)
                {
                    string requestedData = (string)content;
                    // Any other cmd leaves all three fields empty, so nothing is written, but the
                    // command below is still sent.
                    if (Util.GetAttributeValue("cmd=\"", requestedData) == "cleanup")
                    {
                        archcleanup = Util.GetAttributeValue("arch_cleanup_checked=\"", requestedData);
                        freqdays = Util.GetAttributeValue("freq_days=\"", requestedData).Trim();
                        freqpercent = Util.GetAttributeValue("freq_percent=\"", requestedData).Trim();
                    }
                }
                else
                {
                    ObjDict = ConvertFromJObject(content);
                    // Indexing throws KeyNotFoundException when cmd or any of the three field keys
                    // is missing; the catch logs it and nothing is written.
                    if (ObjDict["cmd"] == "cleanup")
                    {
                        archcleanup = ObjDict["arch_cleanup_checked"].Trim();
                        freqdays = ObjDict["freq_days"].Trim();
                        freqpercent = ObjDict["freq_percent"].Trim();
                    }

                }


                // AUTOSYNC holds the checked flag, AutoSyncDays the day frequency and
                // AutoSyncPercent the percent threshold, all in the ELMERAIDRIVE section of the
                // user's server INI.
                if (!string.IsNullOrEmpty(archcleanup))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", archcleanup);
                }

                if (!string.IsNullOrEmpty(freqdays))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", freqdays);
                }

                if (!string.IsNullOrEmpty(freqpercent))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", freqpercent);
                }

                // In attribute-string mode ObjDict is still empty, so clients receive only the raw
                // string.
                IDComponent.TCP.RemoteManagArchiveCleanupCommand RemoteArchiveCleanupCommand = new IDComponent.TCP.RemoteManagArchiveCleanupCommand(username, profilename, (string)content, ObjDict);
                RemoteArchiveCleanupCommand.ProfileName = profilename;
                RemoteArchiveCleanupCommand.IsProfileSpecific = true;
                SendDatatoClients(RemoteArchiveCleanupCommand);
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Parsearchivecleanup: " + e.Message);
            }
        }

        /// <summary>
        /// Handles cmd="add" and cmd="del" for a backup set name. Add refuses a name that already
        /// exists for this user and profile, ignoring case. Clients are sent the add or delete
        /// command only when the XML write or removal reports success.
        /// </summary>
        private void ParseBackupsetNames(WebManageDataDetails requestdetails)
        {
            try
            {
                string requestdata = requestdetails.Data;
                if (Util.GetAttributeValue("cmd=\"", requestdata) == "add")
                {
                    string bkpsetname = Util.GetAttributeValue("bkpsetname=\"", requestdata);
                    List<string> lstbkpset = new List<string>();
                    // Existing names are read for the user, filtered by the profile name after
                    // StripSpecialChars.
                    objUtil.ReadXMLBackupsetWithProfile(requestdetails.Username, ref lstbkpset, 0, Util.StripSpecialChars(requestdetails.ProfileName));
                    // Case-insensitive duplicate test: an existing "Docs" blocks adding "docs",
                    // and the method returns without writing or notifying.
                    if (lstbkpset.Any(bkpname => bkpname.ToLowerInvariant() == bkpsetname.ToLowerInvariant()))
                    {
                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace($"{bkpsetname} already exists");
                        return;
                    }
                    // The new set is always created as a regular BACKUPSET, never a local one.
                    if (objUtil.WriteBackupSetXML(bkpsetname, requestdetails.Username, requestdetails.ProfileName, IDComponent.Utility.BackupSetType.BACKUPSET))
                    {
                        IDComponent.TCP.RemoteManagBkpsetNameCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, true, bkpsetname);
                        RemoteBackupsetCommand.ProfileName = requestdetails.ProfileName;
                        RemoteBackupsetCommand.IsProfileSpecific = true;
                        SendDatatoClients(RemoteBackupsetCommand);
                    }
                }
                else if (Util.GetAttributeValue("cmd=\"", requestdata) == "del")
                {
                    string bkpsetname = Util.GetAttributeValue("bkpsetname=\"", requestdata);
                    // Removal is also done as a BACKUPSET type; clients hear of it only when
                    // RemoveBackupSet returns true.
                    if (objUtil.RemoveBackupSet(bkpsetname, IDComponent.Utility.BackupSetType.BACKUPSET, requestdetails.Username, requestdetails.ProfileName))
                    {
                        IDComponent.TCP.RemoteManagBkpsetNameCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, false, bkpsetname);
                        RemoteBackupsetCommand.ProfileName = requestdetails.ProfileName;
                        RemoteBackupsetCommand.IsProfileSpecific = true;
                        SendDatatoClients(RemoteBackupsetCommand);
                    }
                }
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseBackupsetNames: " + e.Message);
            }
        }

        /// <summary>
        /// Disable and block flags are handled independently and may both appear in one request.
        /// Returns false only when the disable value is exactly "1", and that still holds if a
        /// later step throws, because disable is assigned before the catch.
        /// </summary>
        public bool ParseStatus(WebManageDataDetails requestdetails)
        {
            string disable = string.Empty;
            Util util = new Util(APPPATH, EXEPATH, requestdetails.ProfileName);
            try
            {
                string requestdata = requestdetails.Data;
                // Presence of "disable=" in the raw string decides the branch, so an attribute
                // with an empty value still clears RemoteManage.
                if (requestdata.Contains("disable="))
                {
                    disable = Util.GetAttributeValue("disable=\"", requestdata);
                    // RemoteManage becomes "0" when disabled and is cleared otherwise;
                    // ParasePropagationData reads this key and skips the user's profiles while it
                    // is "0" unless forceupdate is set.
                    util.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", disable == "1" ? "0" : string.Empty);
                    string optionalinfo = string.Format("<type=\"disable\" value=\"{0}\"/>", disable);
                    // The event carries only the profile name and fires after the INI write, so
                    // handlers read the new value; it fires again in the block branch.
                    RemotemanageStatusChanged?.Invoke(requestdetails.ProfileName);
                }
                if (requestdata.Contains("block="))
                {
                    string block = Util.GetAttributeValue("block=\"", requestdata);
                    // RemoteLogout receives the block value verbatim, whatever it is.
                    util.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", block);
                    string optionalinfo = string.Format("<type=\"block\" value=\"{0}\"/>", block);

                    // Clients get the block state as optional info, e.g. <type="block"
                    // value="1"/>, targeted at this profile.
                    IDComponent.TCP.RemoteManageStatusCommand RemoteRequestCommand = new IDComponent.TCP.RemoteManageStatusCommand(requestdetails.Username, optionalinfo);
                    RemoteRequestCommand.ProfileName = requestdetails.ProfileName;
                    RemoteRequestCommand.IsProfileSpecific = true;
                    SendDatatoClients(RemoteRequestCommand);

                    RemotemanageStatusChanged?.Invoke(requestdetails.ProfileName);
                }
            }
            catch (Exception)
            {
            }
            if (disable == "1")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handlers receive the profile whose remote-management disable or block state was just
        /// written.
        /// </summary>
        public delegate void RemoteManageStatusHandler(string profilename);

        /// <summary>
        /// Raised through a null-conditional call, so having no subscriber is allowed.
        /// </summary>
        public event RemoteManageStatusHandler RemotemanageStatusChanged;

        /// <summary>
        /// Starts a backup for the named set unless cmd is stop or pause, compared without regard
        /// to case; stop and pause are accepted but do nothing here. A missing or empty
        /// backupsetname also does nothing.
        /// </summary>
        private void ParseProgress(WebManageDataDetails requestdetails)
        {
            try
            {
                string command = Util.GetAttributeValue("cmd=\"", requestdetails.Data);
                if ((command.ToLowerInvariant() != "stop") && (command.ToLowerInvariant() != "pause"))
                {
                    string backupsetname = Util.GetAttributeValue("backupsetname=\"", requestdetails.Data);
                    if (!string.IsNullOrEmpty(backupsetname))
                    {
                        // A fresh BackupProcess per request; false tells StartBackup the request
                        // is in attribute-string form, while ParseJsonProgress passes true.
                        BackupProcess backupProcess = new BackupProcess(APPPATH, EXEPATH);
                        backupProcess.StartBackup(requestdetails, false);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Every client notification in this class goes through this one method; send failures are
        /// swallowed, so the INI or XML change already written stays in place even if no client
        /// receives it.
        /// </summary>
        private void SendDatatoClients(IDComponent.TCP.TCPMessage msgtosend)
        {
            try
            {
                IDComponent.TCPIP.Instance.SendMessage(msgtosend);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Routes by format and origin. Attribute strings use the string parser with the master
        /// flag true, so lock bits are skipped. Propagated JSON goes through the timestamp filter,
        /// which also ends with the flag true. A direct JSON push uses the flag false, so locked
        /// keys are ignored.
        /// </summary>
        private void ParseSchedulerData(WebManageDataDetails schrequestdetails)
        {
            if (!IsWebSock)
            {
                ParseSchedulerData(schrequestdetails.Username, schrequestdetails.ProfileName, schrequestdetails.Data, true);
            }
            else
            {
                if (schrequestdetails.IsPropData)
                {
                    ParaseSchPropagationJsonData(schrequestdetails.Username, schrequestdetails.ProfileName, schrequestdetails.content, true);
                }
                else
                {
                    ParseJsonSchedulerData(schrequestdetails.Username, schrequestdetails.ProfileName, schrequestdetails.content, false);
                }
            }
        }

        /// <summary>
        /// Each CR- or LF-separated record updates one schedule. The parser reloads all schedules,
        /// picks the one matching backup set and user (ignoring case) or builds defaults, then
        /// applies each known key in listkeys order. The schedule is saved only when it has a next
        /// transfer time. A single SchCmd naming the last record's backup set is sent after all
        /// records.
        /// </summary>
        private void ParseSchedulerData(string username, string profilename, string data, bool bCallfromMasterChannel)
        {
            string backupsetname = string.Empty;
            bool deleteSch = false;
            // Order matters: freq is handled before nxttrftime, so the next-time computation sees
            // the frequency set by the same record.
            List<string> listkeys = new List<string>() { "freq", "nxttrftime", "cutoff", "email", "desknoti", "misssch", "mailnoti" };
            // A string of '0'/'1' characters; LockBitInfo gives the index of each lockable key,
            // and '1' at that index blocks the key unless the call comes from the master channel.
            string lockUsers = objUtil.GetRemoteManageLockSettings(username);

            try
            {
                string strmsgtosend = data;
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries turns CRLF-separated
                // records into one record each.
                string[] records = data.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string record in records)
                {
                    strmsgtosend = record;
                    deleteSch = false;
                    backupsetname = Util.GetAttributeValue("bksetname=\"", strmsgtosend);
                    // Lock keys are the prefix plus the key name: for "Default BackupSet" and key
                    // freq the looked-up key is "dfreq", and for any other set "lfreq".
                    string org = backupsetname.StartsWith("Default") ? "d" : "l";
                    IDComponent.Scheduler.SchBackup schbackup = new IDComponent.Scheduler.SchBackup(APPPATH, EXEPATH);
                    int defaulsetcount = 0;
                    IDComponent.Utility.GlobalType.Scheduledval userschval = new IDComponent.Utility.GlobalType.Scheduledval();
                    // Schedules are reloaded for every record, so a record sees the writes made by
                    // earlier records in the same payload.
                    schbackup.LoadSchData(ref userschval, true, false, false, ref defaulsetcount);
                    var schval = schbackup.m_schlist;
                    IDComponent.Utility.GlobalType.Scheduledval schvalue = new IDComponent.Utility.GlobalType.Scheduledval();
                    IDComponent.Scheduler.Scheduler obj = new IDComponent.Scheduler.Scheduler(APPPATH);
                    // With no schedules at all, defaults are built even when the record has no
                    // backup set name.
                    if (schval.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(backupsetname))
                        {
                            try
                            {
                                // First throws InvalidOperationException when no schedule matches;
                                // the catch turns that into a new default schedule for this set.
                                schvalue = schval.First(sch => (sch.BackupsetName.ToLowerInvariant() == backupsetname.ToLowerInvariant() && sch.username.ToLowerInvariant() == username.ToLowerInvariant()));
                            }
                            catch (Exception)
                            {
                                FillSchDefaultValue(username, backupsetname, profilename, ref schvalue);
                            }
                        }
                    }
                    else
                    {
                        FillSchDefaultValue(username, backupsetname, profilename, ref schvalue);
                    }

                    foreach (string key in listkeys)
                    {
                        if (strmsgtosend.Contains(key + "=\""))
                        {
                            // A key is applied when called from the master channel, when the key
                            // has no lock bit, or when its bit is not '1'; e.g. lockUsers "0100"
                            // with LockBitInfo["dfreq"] = 1 blocks freq for default sets from
                            // other sources.
                            if (bCallfromMasterChannel || !LockBitInfo.ContainsKey(org + key) || lockUsers[LockBitInfo[org + key]] != '1')
                            {
                                string value = Util.GetAttributeValue(key + "=\"", strmsgtosend);
                                // Ignored for immediate and hourly schedules; otherwise only the
                                // time part of the value is kept and paired with today's date.
                                if (key.ToLowerInvariant() == "nxttrftime")
                                {
                                    if (schvalue.ScheduledForDay.ToLowerInvariant() != "immediate" && schvalue.ScheduledForDay.ToLowerInvariant() != "hourly")
                                    {
                                        schvalue.Nexttransfer = value;
                                        // "H:mm:ss" alone gives one token used as the time;
                                        // "<date> H:mm:ss" gives two tokens and the second is
                                        // used, so any date sent is discarded.
                                        string[] strDateTime = schvalue.Nexttransfer.Trim().Split(' ');
                                        if (strDateTime.Length >= 1)
                                        {
                                            // Today's date in invariant MM-dd-yyyy form, so it can
                                            // be parsed back exactly just below.
                                            string ldate = DateTime.Now.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                                            string ltime = string.Empty;
                                            if (strDateTime.Length == 1)
                                            {
                                                ltime = strDateTime[0];
                                            }
                                            else
                                            {
                                                ltime = strDateTime[1];
                                            }
                                            // DaysAdd gets the schedule's day value, today and the
                                            // requested time; its result is parsed below with the
                                            // current culture's short-date and long-time patterns,
                                            // and a result in any other form throws and ends the
                                            // whole record loop through the outer catch.
                                            string lmodified = obj.DaysAdd(schvalue.ScheduledForDay, DateTime.ParseExact(ldate.Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(ltime, "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            string dateformat = string.Concat(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, " ", CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                            // Stored using the current culture's default DateTime
                                            // format.
                                            schvalue.Nexttransfer = DateTime.ParseExact(lmodified, dateformat, CultureInfo.CurrentCulture).ToString();
                                        }
                                    }
                                }
                                else if (key.ToLowerInvariant() == "freq")
                                {
                                    string schddate = string.Empty;
                                    // An empty freq marks the schedule for deletion and leaves the
                                    // key loop, so nxttrftime, cutoff, email and the rest in this
                                    // record are ignored; the deletion is written only if the
                                    // schedule still has a next transfer time.
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        deleteSch = true;
                                        break;
                                    }
                                    // "immediate" sets the next transfer to now, in invariant
                                    // "MM-dd-yyyy H:mm:ss" form.
                                    if (value.ToLowerInvariant() == "immediate")
                                    {
                                        schvalue.Nexttransfer = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        schvalue.ScheduledForDay = value;
                                    }
                                    else
                                    {
                                        // Hourly, or a schedule without a next time, starts from
                                        // now; otherwise the existing next time is the base for
                                        // DaysAdd.
                                        if (value.ToLowerInvariant() == "hourly" || string.IsNullOrEmpty(schvalue.Nexttransfer))
                                        {
                                            schddate = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            schddate = schvalue.Nexttransfer;
                                        }

                                        if (!string.IsNullOrEmpty(schddate))
                                        {
                                            string[] strDateTime = schddate.Split(' ');
                                            // The base must split into date and time tokens in
                                            // invariant "MM-dd-yyyy" and "H:mm:ss" form; with
                                            // fewer tokens the next time is left unchanged.
                                            if (strDateTime.Length >= 2)
                                            {
                                                schvalue.Nexttransfer = obj.DaysAdd(value, DateTime.ParseExact(strDateTime[0], "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(strDateTime[1], "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            }
                                        }
                                        // The frequency is stored after the next time is computed,
                                        // so DaysAdd used the new value passed to it.
                                        schvalue.ScheduledForDay = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "cutoff")
                                {
                                    // Cut-off applies only to a schedule with a next transfer; a
                                    // non-empty value is parsed as an invariant date/time and kept
                                    // as the long time string of the current culture, e.g. "18:00"
                                    // becomes the culture's "6:00:00 PM" or "18:00:00".
                                    if (!string.IsNullOrEmpty(schvalue.Nexttransfer))
                                    {
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            DateTime dateupdate = DateTime.Parse(value, CultureInfo.InvariantCulture);
                                            value = dateupdate.ToLongTimeString();
                                        }
                                        schvalue.CuttOffTime = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "email")
                                {
                                    schvalue.Mailto = value;
                                }
                                else if (key.ToLowerInvariant() == "mailnoti")
                                {
                                    // An empty mailnoti turns mail off and also clears the
                                    // address.
                                    schvalue.mailnoti = value;
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        schvalue.Mailto = string.Empty;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "desknoti")
                                {
                                    // Desktop notification is stored in the shared drive INI, not
                                    // in the schedule, so one record changes it for every schedule
                                    // and user.
                                    objUtil.WriteUserProfile(APPPATH + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", value);
                                }
                                else if (key.ToLowerInvariant() == "misssch")
                                {
                                    // Missed-backup handling is likewise a single shared value in
                                    // the drive INI.
                                    objUtil.WriteUserProfile(APPPATH + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", value);
                                }
                            }
                        }
                    }

                    // A schedule without a next transfer time is not written; only the trace
                    // records the skipped payload.
                    if (!string.IsNullOrEmpty(schvalue.Nexttransfer))
                    {
                        schbackup.WriteSchData(schvalue, username, deleteSch, true, false);
                    }
                    else
                    {
                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseSchedulerData: " + username + " nxttrftime is empty." + data);
                    }

                }

                // One command for the whole payload, naming the last record's backup set; an empty
                // payload still sends SchCmd with an empty name.
                IDComponent.TCP.RemoteManageSchCommand remoteManageSchCommand = new IDComponent.TCP.RemoteManageSchCommand(username, backupsetname, string.Empty, profilename, "SchCmd", "");
                remoteManageSchCommand.ProfileName = profilename;
                remoteManageSchCommand.IsProfileSpecific = true;
                SendDatatoClients(remoteManageSchCommand);
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseSchedulerData: " + e.Message);
            }

        }

        /// <summary>
        /// Builds a new schedule for a set with no existing record: the next transfer is two hours
        /// from now, a new record number is taken, the day value is "1234567" and mirroring is on.
        /// The drive comes from PortableDrive in the shared INI. Exceptions leave the fields set so
        /// far in place.
        /// </summary>
        private void FillSchDefaultValue(string username, string sBackupSetName, string sProfileName, ref IDComponent.Utility.GlobalType.Scheduledval schUser)
        {
            IDComponent.Scheduler.SchUtil schUtil = new IDComponent.Scheduler.SchUtil(APPPATH);
            string value = string.Empty;
            try
            {
                // E.g. at 10:15:00 the next transfer is today at 12:15:00 in "MM-dd-yyyy H:mm:ss",
                // the same invariant form the freq branch later splits and parses.
                schUser.Nexttransfer = DateTime.Now.AddHours(2).ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                schUser.BackupsetName = sBackupSetName;
                // The record number comes from SchUtil for the IBCOMMON folder, so it is allocated
                // fresh for each default schedule built.
                schUser.recordno = schUtil.GetNewSchRecordNo(IBCOMMON).ToString();
                schUser.ProfileUser = sProfileName;
                schUser.ScheduledForDay = "1234567";
                schUser.username = username;
                schUser.Mirroring = "1";
                // PortableDrive is trimmed when present; otherwise Drive is set to an empty
                // string.
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref value);
                if (!string.IsNullOrEmpty(value))
                {
                    schUser.Drive = value.Trim();
                }
                else
                {
                    schUser.Drive = "";
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Stores a whole backup set sent as a header &lt;backupsetname="..."/&gt; line followed by
        /// its content. The XML entry is created as LOCALBACKUPSET when the name starts with
        /// "localbackupset_" (ignoring case), otherwise BACKUPSET. The content is written, clients
        /// are notified, a dedup server user's default set is queued for enumeration, and a CDP
        /// refresh thread is started.
        /// </summary>
        private void ParseBkpsetData(WebManageDataDetails bkpsetrequestdetails)
        {
            try
            {
                string requestdata = bkpsetrequestdetails.Data;
                // Without a backup set name the request is ignored entirely.
                string bkpsetname = Util.GetAttributeValue("backupsetname=\"", requestdata);
                if (!string.IsNullOrEmpty(bkpsetname))
                {
                    string content = string.Empty;
                    if (IsWebSock)
                    {
                        // In JSON form the second line of Data is a JSON array of BackupsetStats,
                        // and only each entry's path is kept, joined by newlines.
                        string[] jdatastrings = bkpsetrequestdetails.Data.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                        content = jdatastrings[1];
                        if (!string.IsNullOrEmpty(content))
                        {
                            List<IDComponent.MFTEnumeration.BackupsetStats> bkpsetpathlist = JsonConvert.DeserializeObject<List<IDComponent.MFTEnumeration.BackupsetStats>>(content);
                            content = string.Join(Environment.NewLine, bkpsetpathlist.Select(x => x.path));
                        }
                    }
                    else
                    {
                        // For set "Docs" the header "<backupsetname=\"Docs\"/>" plus a newline is
                        // removed from the payload, and what remains is stored as the content.
                        string bkpsetdata = string.Format("<backupsetname=\"{0}\"/>" + Environment.NewLine, bkpsetname);
                        content = requestdata.Replace(bkpsetdata, string.Empty);
                    }

                    objUtil.WriteBackupSetXML(bkpsetname, bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, bkpsetname.ToLowerInvariant().StartsWith("localbackupset_") ? IDComponent.Utility.BackupSetType.LOCALBACKUPSET : IDComponent.Utility.BackupSetType.BACKUPSET);
                    // Content is written after the XML entry, so the set exists in the XML before
                    // its content is stored.
                    objUtil.WriteBackupSetContent(bkpsetname, bkpsetrequestdetails.Username, content);

                    IDComponent.TCP.RemoteManageBkpSetCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManageBkpSetCommand(bkpsetrequestdetails.Username, bkpsetname, bkpsetrequestdetails.ProfileName, "BkpsetCmd");
                    RemoteBackupsetCommand.ProfileName = bkpsetrequestdetails.ProfileName;
                    RemoteBackupsetCommand.IsProfileSpecific = true;
                    SendDatatoClients(RemoteBackupsetCommand);

                    // Enumeration is queued only for dedup server users and only for sets whose
                    // name starts with "default", ignoring case.
                    if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(bkpsetrequestdetails.Username) && bkpsetname.ToLowerInvariant().StartsWith("default"))
                    {
                        IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(bkpsetname, bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                        IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                        objUtil.Write_Trace("Remote Manage backupset reenumeration for " + bkpsetname);
                    }
                    // A new thread refreshes the CDP dictionary after every stored backup set; it
                    // is not awaited, so this method returns while the refresh runs.
                    objUtil.Write_Trace("ParseBkpsetData RefreshCDPDictionary.");
                    (new Thread(IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.RefreshCDPDictionary)).Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For each logged-in profile of the user, each array item is deep-cloned, its bksetname is
        /// given the suffix "_" + profile, and it is sent alone to ParseJsonSchedulerData with the
        /// master flag true, so lock bits are not checked.
        /// </summary>
        public void ParaseBkpsetPropagationJsonData(string username, object data, bool forceupdate)
        {
            List<string> lstprofiles = new List<string>();
            string requesteddata = string.Empty;
            try
            {
                Dictionary<string, string> loggedInProfileUsersList = objUtil.GetLoggedInProfileUsers();
                foreach (KeyValuePair<string, string> kvp in loggedInProfileUsersList)
                {
                    // Only the profile-side value is lower-cased, so a username passed in with
                    // capitals never matches and no profile is processed.
                    if (kvp.Value.ToLowerInvariant() == username)
                    {
                        lstprofiles.Add(kvp.Key);
                    }
                }
                foreach (string profilename in lstprofiles)
                {
                    var dataarray = data as JArray;
                    foreach(JObject item in dataarray)
                    {
                        // Cloning keeps the caller's array unchanged across profiles: "Default
                        // BackupSet" becomes "Default BackupSet_prof1" for prof1 and "Default
                        // BackupSet_prof2" for prof2.
                        JObject profileitem = (JObject)item.DeepClone();
                        profileitem["bksetname"] = item["bksetname"] + "_" + profilename;
                        JArray arrayData = new JArray(profileitem);
                        ParseJsonSchedulerData(username, profilename, arrayData, true);
                    }
                }
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParaseSchPropagationJsonData: " + e.Message);
            }
        }

        /// <summary>
        /// Applies CRLF-separated records of type set, sch, bkpset and arch_cleanup to every
        /// logged-in profile of the user. A profile is skipped while its user's RemoteManage is
        /// "0", unless forceupdate is set. Each record's id is stored per key, and an equal stored
        /// id skips the record. Set, sch and bkpset changes apply only when UpdatePersistant is
        /// "1", and it is set to "1" after each profile. On a first run, ids are recorded without
        /// applying those records, and later runs apply only new ids.
        /// </summary>
        public void ParasePropagationData(string username, string data, bool forceupdate)
        {
            List<string> lstprofiles = new List<string>();
            string lockUsers = objUtil.GetRemoteManageLockSettings(username);
            string remoteManage = string.Empty;
            try
            {
                // users is a comma list, trimmed per entry; "bob, all" proceeds for everyone,
                // "bob,carol" only for bob or carol (case-sensitive), and a missing attribute
                // applies to every user.
                string userDomainName = Util.GetAttributeValue("users=\"", data);
                if (!string.IsNullOrEmpty(userDomainName))
                {
                    string[] users = userDomainName.Split(',').Select(item => item.Trim()).ToArray();
                    if (Array.IndexOf(users, "all") < 0 && Array.IndexOf(users, username) < 0)
                    {
                        return;
                    }
                }

                Dictionary<string, string> loggedInProfileUsersList = objUtil.GetLoggedInProfileUsers();
                foreach (KeyValuePair<string, string> kvp in loggedInProfileUsersList)
                {
                    // The match lower-cases only the profile-side value, so username must arrive
                    // in lower case.
                    if (kvp.Value.ToLowerInvariant() == username)
                    {
                        lstprofiles.Add(kvp.Key);
                    }
                }
                foreach (string profilename in lstprofiles)
                {
                    Util util = new Util(APPPATH, EXEPATH, profilename);
                    // Read from the user's folder, so every profile of the user sees the same
                    // RemoteManage value; ParseStatus writes "0" here on disable.
                    util.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref remoteManage);
                    if (remoteManage == "0" && forceupdate == false)
                    {
                        continue;
                    }
                    // Records are split on "\r\n" only; the header line carrying users= has no
                    // type and is skipped by the check below.
                    string[] records = data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var record in records)
                    {
                        string type = Util.GetAttributeValue("type=\"", record);
                        if (!string.IsNullOrEmpty(type))
                        {
                            string id = Util.GetAttributeValue("id=\"", record);
                            string key = Util.GetAttributeValue("key=\"", record);
                            string value = Util.GetAttributeValue("value=\"", record);
                            string optionalval = string.Empty;
                            // Here the bare key is the lock lookup; CheckLockBitIndex may return
                            // an updated lock string, which is kept for later records in this
                            // call.
                            if (LockBitInfo.ContainsKey(key))
                            {
                                lockUsers = CheckLockBitIndex(lockUsers, key);
                                if (lockUsers[LockBitInfo[key]] == '1')
                                {
                                    continue;
                                }
                            }
                            switch (type.ToLowerInvariant())
                            {
                                case "set":
                                    // E.g. key "verify_now", user "bob" gives counter
                                    // "set_verify_now_bob"; the '/' separators in this path name
                                    // the same file as the '\\' form used elsewhere, since Windows
                                    // accepts both.
                                    string setcountertype = "set_" + key + "_" + username;
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + @"/" + profilename + @"/", WEBMANAGEINI, ELMERAIDRIVE, setcountertype, ref optionalval);
                                    if (optionalval == id)
                                    {
                                        continue;
                                    }
                                    // The id is stored before the UpdatePersistant check, so a
                                    // record skipped on a first run is not applied later unless
                                    // its id changes.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"/" + profilename + @"/", WEBMANAGEINI, ELMERAIDRIVE, setcountertype, id);
                                    string isupdatePersistent = string.Empty;
                                    util.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", ref isupdatePersistent);
                                    if (isupdatePersistent != "1")
                                    {
                                        continue;
                                    }
                                    SettingsReadWrite settingsRdrWtr = new SettingsReadWrite(APPPATH, EXEPATH);
                                    // A single setting is wrapped as <item key="value"/> and
                                    // written with WritetoINI, passing false where direct requests
                                    // pass true.
                                    string jsonString = string.Format("<item {0}=\"{1}\"/>", key, value);
                                    settingsRdrWtr.WritetoINI(jsonString, username, profilename, false);

                                    // Sets the settingsdata flag in the profile's remotemanage.ini
                                    // after each applied setting.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", "1");
                                    IDComponent.TCP.RemoteManageSettingsCommand RemoteRestoreCommand = new IDComponent.TCP.RemoteManageSettingsCommand(username, profilename, string.Empty, string.Empty, "settingscmd");
                                    RemoteRestoreCommand.ProfileName = profilename;
                                    RemoteRestoreCommand.IsProfileSpecific = true;
                                    SendDatatoClients(RemoteRestoreCommand);

                                    // Only the partial exclude list triggers enumeration on this
                                    // route, while ParseSettingsData reacts to both exclude lists.
                                    if (jsonString.Contains("lst_partexclude"))
                                    {
                                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Enumeration started in PPD");
                                        IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(DEFAULTBKPSET + profilename, username, profilename, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                                        IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                                    }
                                    break;
                                case "sch":
                                    string schcountertype;
                                    string bkpsetname = Util.GetAttributeValue("bksetname=\"", record);
                                    if (!string.IsNullOrEmpty(bkpsetname))
                                    {
                                        // E.g. bksetname "Default BackupSet", key "freq", user
                                        // "bob" gives counter "dfreq_bob" and lock key "dfreq";
                                        // here "Default" is matched with Contains, whereas the
                                        // scheduler parser tests StartsWith.
                                        schcountertype = (bkpsetname.Contains("Default") ? "d" : "l") + key + "_" + username;
                                        string schcounterkey = (bkpsetname.Contains("Default") ? "d" : "l") + key;
                                        if (LockBitInfo.ContainsKey(schcounterkey) && lockUsers[LockBitInfo[schcounterkey]] == '1')
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        // Without a backup set only desknoti and misssch are
                                        // accepted, because they are stored globally; other keys
                                        // are skipped without recording their id.
                                        if (!key.Contains("desknoti") && !key.Contains("misssch"))
                                        {
                                            continue;
                                        }
                                        schcountertype = key + "_" + username;
                                    }
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, schcountertype, ref optionalval);
                                    if (optionalval == id)
                                    {
                                        continue;
                                    }
                                    string updatePersistent = string.Empty;
                                    util.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", ref updatePersistent);
                                    if (updatePersistent == "1")
                                    {
                                        // Builds a one-record scheduler string whose bksetname
                                        // carries "_" + the stripped profile name, or stays empty
                                        // for the global keys, and parses it with the master flag
                                        // false, so lock bits are checked there again.
                                        jsonString = string.Format("<item bksetname=\"{0}\" {1}=\"{2}\"/>",
                                            string.IsNullOrEmpty(bkpsetname) ? string.Empty : bkpsetname + "_" + Util.StripSpecialChars(profilename), key, value);
                                        ParseSchedulerData(username, profilename, jsonString, false);
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", "1");
                                    }
                                    // The id is stored whether or not the schedule was applied.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"/" + profilename + @"/", WEBMANAGEINI, ELMERAIDRIVE, schcountertype, id);
                                    break;
                                case "bkpset":
                                    // For bkpset records the key is the counter base; an empty key
                                    // skips the record with no counter written.
                                    string bkpsetCountertype = key;
                                    string strBkpsetname;
                                    if (String.IsNullOrEmpty(bkpsetCountertype))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        // Outside APPID "4", the set name comes from the value
                                        // attribute plus "_" + profile, and the counter is
                                        // "defCont_<user>" or "locCont_<user>" depending on
                                        // whether that value contains "Default".
                                        if (APPID != "4")
                                        {
                                            strBkpsetname = Util.GetAttributeValue("value=\"", record);
                                            bkpsetCountertype = (strBkpsetname.Contains("Default") ? "defCont" : "locCont") + "_" + username;
                                            strBkpsetname = strBkpsetname + "_" + profilename;
                                        }
                                        else
                                        {
                                            // With APPID "4", key "Default BackupSet" for profile
                                            // "prof1" and user "bob" gives set "Default
                                            // BackupSet_prof1" and counter "defCont_bob".
                                            if (bkpsetCountertype.ToLowerInvariant().StartsWith("default"))
                                            {
                                                strBkpsetname = bkpsetCountertype + "_" + profilename;
                                                bkpsetCountertype = "defCont" + "_" + username;
                                            }
                                            else if (bkpsetCountertype.ToLowerInvariant().Equals("localbackupset"))
                                            {
                                                // Exactly "localbackupset" (ignoring case) gives
                                                // "<key>_<profile>" with counter "locCont_<user>".
                                                strBkpsetname = bkpsetCountertype + "_" + profilename;
                                                bkpsetCountertype = "locCont" + "_" + username;
                                            }
                                            else
                                            {
                                                // Any other key is joined to the username with no
                                                // separator and keeps the key itself as its counter.
                                                strBkpsetname = bkpsetCountertype + username;
                                            }
                                        }
                                    }

                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, bkpsetCountertype, ref optionalval);
                                    if (optionalval == id)
                                    {
                                        continue;
                                    }
                                    string bIsupdatePersistent = string.Empty;
                                    util.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", ref bIsupdatePersistent);
                                    if (bIsupdatePersistent == "1")
                                    {
                                        // The value attribute holds the set's entries, one per
                                        // line, each ending in the include/exclude flag character
                                        // read by ParsePropagateBkpSetData; false keeps the
                                        // lock-bit check active.
                                        ParsePropagateBkpSetData(username, profilename, strBkpsetname, Util.GetAttributeValue("value=\"", record), false);
                                        string propBKpset = string.Empty;
                                        // "backupset" keeps a "<<"-separated list of applied set
                                        // names; adding "LocalBackupSet_prof1" to "Default
                                        // BackupSet_prof1" gives "Default
                                        // BackupSet_prof1<<LocalBackupSet_prof1", and a name
                                        // already listed is not added again.
                                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", ref propBKpset);
                                        if (!string.IsNullOrEmpty(propBKpset))
                                        {
                                            string[] existbkpset = propBKpset.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                                            if (!existbkpset.Contains(strBkpsetname))
                                            {
                                                propBKpset = propBKpset + "<<" + strBkpsetname;
                                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", propBKpset);
                                            }
                                        }
                                        else
                                        {
                                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", strBkpsetname);
                                        }
                                    }
                                    // The id is stored even when UpdatePersistant is not "1".
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"/" + profilename + @"/", WEBMANAGEINI, ELMERAIDRIVE, bkpsetCountertype, id);
                                    break;
                                case "arch_cleanup":
                                    {
                                        // Counter "arch_<key>_<user>" is kept in mprop.ini, shared
                                        // with master propagation, and cleanup records are applied
                                        // without the UpdatePersistant gate.
                                        string arch_cleanupcound = "arch_" + key + "_" + username;
                                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, arch_cleanupcound, ref optionalval);
                                        if (optionalval != id)
                                        {
                                            // Each record sets a single cleanup field;
                                            // Parsearchivecleanup leaves the other two stored
                                            // fields unchanged.
                                            string strcleanupdata = string.Format("<item cmd=\"cleanup\" {0}=\"{1}\"/>", key, value);
                                            Parsearchivecleanup(username, profilename, strcleanupdata);
                                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, arch_cleanupcound, id);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }

                        }
                    }
                    // Marks the user as initialised after each profile, which opens the
                    // UpdatePersistant gate for later calls.
                    util.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", "1");
                }
                // True whenever data is non-empty and at least one profile matched, even if every
                // record was skipped; the early return for an unlisted user and any exception
                // leave the flag untouched.
                RemoteUtil.IsDataPropagated = (!string.IsNullOrEmpty(data) && lstprofiles.Count > 0);
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParasePropagationData: " + e.ToString());
            }
        }

        /// <summary>
        /// Each content line ends in a flag character: "0" means include, anything else means
        /// exclude. Each entry is resolved to a real path while impersonating the profile's user,
        /// and UpdateBackupSet merges the include and remove lists into the set. Clients are then
        /// notified, a dedup default set is queued for enumeration and a CDP refresh thread is
        /// started.
        /// </summary>
        private void ParsePropagateBkpSetData(string username, string profilename, string backupsetname, string content, bool bCallfromMasterChannel)
        {
            List<string> lstbkpsetcontent = new List<string>();
            List<string> lstremovecontent = new List<string>();
            try
            {
                string lockUsers = objUtil.GetRemoteManageLockSettings(username);
                // The lock key is the set name with "_" + profile removed, e.g. "Default
                // BackupSet_prof1" gives "Default BackupSet"; callers with the master flag skip
                // this check.
                if (!bCallfromMasterChannel && LockBitInfo.ContainsKey(backupsetname.Replace("_" + profilename, string.Empty)) && lockUsers[LockBitInfo[backupsetname.Replace("_" + profilename, string.Empty)]] == '1')
                {
                    return;
                }
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries yields one entry per
                // line with no blanks.
                List<String> lstData = content.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();

                // To handle special folder on Management Console.
                var impProfileName = !string.IsNullOrEmpty(Environment.UserDomainName) ? profilename.Replace("." + Environment.UserDomainName, string.Empty) : profilename;

                // A profile "user1.CORP" with domain "CORP" is impersonated as "user1"; the
                // environment and special-folder lookups below run inside this scope, and the
                // scope ends before clients are notified.
                using (IDComponent.Impersonation.ImpersonationUtil.ImpersonateAsUser(impProfileName))
                {
                    RemoteLog.Write_Trace("[DOMAIN-AI] : " + Environment.UserDomainName);
                    RemoteLog.Write_Trace("[ORIGPNAME] : " + profilename);
                    RemoteLog.Write_Trace("[ENVPNAME] : " + impProfileName);
                    lstData.ForEach((item) =>
                    {
                        // The last character is the flag: "C:\Data\0" gives path "C:\Data\" and is
                        // an include, while "C:\Data\1" is an exclude.
                        string backupsetitem = item.Substring(0, item.Length - 1);
                        // Trailing backslashes collapse to exactly one, so "C:\Data\\\" becomes
                        // "C:\Data\".
                        if (backupsetitem.EndsWith("\\"))
                        {
                            backupsetitem = backupsetitem.TrimEnd('\\');
                            backupsetitem = backupsetitem + @"\";
                        }
                        bool isincludepath = item.Substring(item.Length - 1, 1) == "0" ? true : false;
                        // Computed for every entry but used only as the fallback in the
                        // special-folder branches.
                        string sspecialFolderMapper = SpecialFolderMapper(backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant()) + @"\";
                        RemoteLog.Write_Trace("path : " + backupsetitem);
                        // Only entries of the form %NAME%\ are expanded; an entry such as %NAME\
                        // that does not close with % is added to neither list.
                        if (!string.IsNullOrEmpty(backupsetitem) && backupsetitem.StartsWith("%") && backupsetitem.EndsWith("\\"))
                        {
                            if (backupsetitem.EndsWith("\\"))
                            {
                                backupsetitem = backupsetitem.TrimEnd(new char[] { '\\' });
                            }
                            if (backupsetitem.EndsWith("%"))
                            {
                                backupsetitem = backupsetitem.TrimEnd(new char[] { '%' });
                                backupsetitem = backupsetitem.TrimStart(new char[] { '%' });
                                try
                                {
                                    backupsetitem = backupsetitem.Trim();
                                    // For "%APPDATA%\" the name is "APPDATA"; lookups go through
                                    // the default call and then the User, Process and Machine
                                    // targets, and an unresolved name is kept as "APPDATA\".
                                    string backUpDir = Environment.GetEnvironmentVariable(backupsetitem);
                                    RemoteLog.Write_Trace("[ENVPATH] " + backUpDir + "bkpset : " + backupsetitem + "bkplength : " + backupsetitem.Length);
                                    if (string.IsNullOrEmpty(backUpDir))
                                    {
                                        backUpDir = Environment.GetEnvironmentVariable(backupsetitem, EnvironmentVariableTarget.User);
                                    }
                                    if (string.IsNullOrEmpty(backUpDir))
                                    {
                                        backUpDir = Environment.GetEnvironmentVariable(backupsetitem, EnvironmentVariableTarget.Process);
                                    }
                                    if (string.IsNullOrEmpty(backUpDir))
                                    {
                                        backUpDir = Environment.GetEnvironmentVariable(backupsetitem, EnvironmentVariableTarget.Machine);
                                    }
                                    RemoteLog.Write_Trace("[ENVPATHVAL] " + backUpDir);
                                    backupsetitem = (string.IsNullOrEmpty(backUpDir) ? backupsetitem : backUpDir) + @"\";
                                }
                                catch (Exception)
                                {
                                }
                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(backupsetitem);
                                }
                                else
                                {
                                    lstremovecontent.Add(backupsetitem);
                                }
                            }
                        }
                        else
                        {
                            // "root\" and "user\" expand through GetAllMatchingPaths into every
                            // fixed drive or the user profile folder, each going to the list
                            // chosen by the flag.
                            if (!string.IsNullOrEmpty(backupsetitem) && (backupsetitem.ToLowerInvariant() == "root\\" || backupsetitem.ToLowerInvariant() == "user\\"))
                            {
                                List<string> lstpath = GetAllMatchingPaths(backupsetitem.ToLowerInvariant());
                                if (isincludepath)
                                {
                                    lstbkpsetcontent.AddRange(lstpath);
                                }
                                else
                                {
                                    lstremovecontent.AddRange(lstpath);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my music" || backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my video"
                                || backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my pictures")
                            {
                                // GetSpecialFolder receives the entry as given, trailing backslash
                                // included; an empty result falls back to the mapper, which
                                // resolves the folder for the current process identity.
                                var myfoldername = objUtil.GetSpecialFolder(profilename, backupsetitem);
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my documents")
                            {
                                // "my documents" is looked up as "Personal" and otherwise falls
                                // back to the mapper.
                                var myfoldername = objUtil.GetSpecialFolder(profilename, "Personal");
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my desktop")
                            {
                                // "my desktop" is looked up as "Desktop" with the same fallback.
                                var myfoldername = objUtil.GetSpecialFolder(profilename, "Desktop");
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "downloads" || backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "download")
                            {
                                // Downloads uses three lookups in turn: GetSpecialFolder with this
                                // folder identifier, GetDownloadPath, then the mapper, which
                                // leaves "downloads" unchanged, so the last resort is the bare
                                // "downloads\".
                                var myfoldername = objUtil.GetSpecialFolder(profilename, "{374DE290-123F-4565-9164-39C4925E467B}");
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = GetDownloadPath();
                                }
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (isincludepath)
                            {
                                // Any other entry is kept exactly as written, apart from the
                                // trailing-backslash normalisation.
                                lstbkpsetcontent.Add(backupsetitem);
                            }
                            else
                            {
                                lstremovecontent.Add(backupsetitem);
                            }
                        }
                    });


                    // The merge of include and remove lists into the stored set also runs under
                    // impersonation.
                    objUtil.UpdateBackupSet(backupsetname, username, profilename, lstbkpsetcontent, lstremovecontent);
                }//impersonation
                // Clients are told the set changed after impersonation ends.
                IDComponent.TCP.RemoteManageBkpSetCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManageBkpSetCommand(username, backupsetname, profilename, "BkpsetCmd");
                RemoteBackupsetCommand.ProfileName = profilename;
                RemoteBackupsetCommand.IsProfileSpecific = true;
                SendDatatoClients(RemoteBackupsetCommand);
                // Enumeration is queued only for dedup server users and default sets, as in
                // ParseBkpsetData.
                if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username) && backupsetname.ToLowerInvariant().StartsWith("default"))
                {
                    IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(backupsetname, username, profilename, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                    IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                    objUtil.Write_Trace("Remote Manage Propagate backupset reenumeration for " + backupsetname);
                }
                objUtil.Write_Trace("ParsePropagateBkpSetData RefreshCDPDictionary.");
                (new Thread(IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.RefreshCDPDictionary)).Start();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Gets the default download location from
        /// HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main Value "Default Download Directory",
        /// falling back to the downloads folder under the user profile.
        /// </summary>
        private string GetDownloadPath()
        {
            var defaultDownload = string.Empty;
            try
            {
                // A missing key leaves the result empty, which triggers the fallback below.
                using (var subKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main"))
                {
                    if (subKey != null)
                        defaultDownload = (string)subKey.GetValue("Default Download Directory");
                }

                // Falls back to "<user profile>\downloads"; if anything throws, the value read so
                // far, possibly empty, is returned and callers then use the mapper.
                if (string.IsNullOrEmpty(defaultDownload))
                    defaultDownload = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\downloads";
            }
            catch (Exception)
            {
                RemoteLog.Write_Trace("Exception occured in GetDownloadPath");
            }

            return defaultDownload;
        }

        /// <summary>
        /// Returns the paths for "user\" or "root\"; any other key returns an empty list, and an
        /// exception returns whatever was collected before it.
        /// </summary>
        private List<string> GetAllMatchingPaths(string key)
        {
            List<string> paths = new List<string>();
            try
            {
                string path;
                switch (key)
                {

                    case "user\\":
                         path = System.IO.Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)).FullName;
                        RemoteLog.Write_Trace("[userpath] " + path);
                        if (!string.IsNullOrEmpty(path))
                        {
                            path = path + @"\";
                        }
                        else
                        {
                            // If no parent path is found, the literal key is kept so the entry is
                            // not lost.
                            path = key;
                        }
                        paths.Add(path);                        
                        break;
                    case "root\\":
                        // Drive names already end in a backslash, e.g. "C:\" and "D:\"; removable
                        // and network drives are excluded.
                        var fixedDrives = System.IO.DriveInfo.GetDrives().Where(x => x.DriveType == System.IO.DriveType.Fixed).Select(y => y.Name);
                        // With no fixed drive, the literal "root\" is kept instead.
                        if (fixedDrives.Any())
                            paths.AddRange(fixedDrives);
                        else
                            paths.Add(key);
                        break;
                }

            }
            catch { }
            return paths;
        }
        /// <summary>
        /// Maps five lower-cased folder names to known folders of the current process; any other
        /// name is returned unchanged, so callers that append "\" get the original name back as the
        /// fallback.
        /// </summary>
        private string SpecialFolderMapper(string name)
        {
            switch (name)
            {
                case "my music":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    RemoteLog.Write_Trace("[SPECIAL] My music path : " + name);
                    break;
                case "my video":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                    RemoteLog.Write_Trace("[SPECIAL] My video path : " + name);
                    break;
                case "my pictures":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    RemoteLog.Write_Trace("[SPECIAL] My pictures path : " + name);
                    break;
                case "my documents":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    RemoteLog.Write_Trace("[SPECIAL] My documents path : " + name);
                    break;
                case "my desktop":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    RemoteLog.Write_Trace("[SPECIAL] My desktop path : " + name);
                    break;
            }
            // Callers pass the name with trailing backslashes trimmed and lower-cased, matching
            // the case labels above.
            return name;
        }
        #region Remotemanage process of masterprop

        /// <summary>
        /// Decompresses the payload first. With IsMemoryCall, CRLF records are either a pusers
        /// header followed by setting records, or lock records filtered by lousers or ulusers.
        /// Otherwise the payload is XML for GetUserInfoFromXML, and the default lock entry is added
        /// when no lock item exists or parsing fails. Finally masterpropinstall is set to "update",
        /// after the install records were read, so a reinstall happens only on a call after the
        /// first one.
        /// </summary>
        public void ParaseMasterPropagationData(string username, string data, bool IsMemoryCall)
        {
            try
            {
                // Every payload, memory or XML, arrives compressed and is replaced by its
                // decompressed text.
                data = Util.DecompressString(data);

                if (IsMemoryCall)
                {
                    // An empty payload leaves records empty, and records[0] throws; the catch logs
                    // it and masterpropinstall is not updated.
                    var records = data.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                    List<MasterPropInfo> _XMLDATA = new List<MasterPropInfo>();
                    // A pusers header marks the payload as setting records; without it every
                    // record is treated as a lock entry.
                    if (records[0].Contains("pusers=\""))
                    {
                        string[] names = Util.GetAttributeValue("pusers=\"", records[0]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        // The names are compared without regard to case; "all" counts only when it
                        // is the whole attribute, so "user2,all" does not admit other users.
                        if (!names.Any(k => k.ToLowerInvariant() == username.ToLowerInvariant()) && Util.GetAttributeValue("pusers=\"", records[0]).ToLowerInvariant() != "all")
                        {
                            return;
                        }

                        // Records after the header each become one item holding key, value,
                        // bksetname, id and type.
                        for (int i = 1; i < records.Length; i++)
                        {
                            RemoteLog.Write_Trace("MP: " + records[i]);
                            MasterPropInfo _SETTINGS = new MasterPropInfo
                            {
                                AttributeName = Util.GetAttributeValue("key=\"", records[i]),
                                Value = Util.GetAttributeValue("value=\"", records[i]),
                                BkpsetName = Util.GetAttributeValue("bksetname=\"", records[i]),
                                ID = Util.GetAttributeValue("id=\"", records[i]),
                                Type = Util.GetAttributeValue("type=\"", records[i])
                            };
                            _XMLDATA.Add(_SETTINGS);
                        }
                    }
                    else
                    {
                        foreach (string record in records)
                        {
                            String sUsers = string.Empty;
                            // lousers is checked before ulusers; a record with neither is logged
                            // and then dropped, because an empty user list matches no one.
                            if (record.Contains("lousers=\""))
                            {
                                sUsers = Util.GetAttributeValue("lousers=\"", record);
                            }
                            else if (record.Contains("ulusers=\""))
                            {
                                sUsers = Util.GetAttributeValue("ulusers=\"", record);
                            }
                            else
                            {
                                RemoteLog.Write_Trace("ParaseMasterPropagationData: Invalid Key");
                            }
                            string[] lockUsers = sUsers.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            if (lockUsers.Any(k => k.ToLowerInvariant() == username.ToLowerInvariant()) || sUsers == "all")
                            {
                                // Lock entries carry only key and value, have type forced to
                                // "lock" and no id, so the lock handler applies them without a
                                // counter check.
                                MasterPropInfo _SETTINGS = new MasterPropInfo
                                {
                                    AttributeName = Util.GetAttributeValue("key=\"", record),
                                    Value = Util.GetAttributeValue("value=\"", record),
                                    Type = "lock"
                                };
                                _XMLDATA.Add(_SETTINGS);
                            }
                        }
                    }

                    // The private overload runs only when at least one item was collected, so an
                    // unmatched user changes nothing.
                    if (_XMLDATA.Count > 0)
                    {
                        ParaseMasterPropagationData(username, _XMLDATA);
                    }
                }
                else
                {
                    List<MasterPropInfo> _XMLDATA = new List<MasterPropInfo>();
                    // The AttributeName "lock" makes the lock handler replace the whole adminall
                    // string with this value rather than set one position.
                    MasterPropInfo _defaultlock = new MasterPropInfo
                    {
                        AttributeName = "lock",
                        Type = "lock",
                        Value = "00000000000000000000000100000000000000000000000000000000000000000000000000001000"
                    };
                    RemoteLog.Write_Trace("[Persistant] : Entered.");
                    // A payload with no User element for this user returns false, and only the
                    // default lock entry is applied.
                    if (GetUserInfoFromXML(username, data, out _XMLDATA))
                    {
                        // The default lock is added only when the user's data has no lock item of
                        // its own.
                        if (!_XMLDATA.Any(item => (item.Type.ToLowerInvariant() == "lock")))
                        {
                            _XMLDATA.Add(_defaultlock);
                        }
                        ParaseMasterPropagationData(username, _XMLDATA);
                    }
                    else
                    {
                        _XMLDATA.Add(_defaultlock);
                        ParaseMasterPropagationData(username, _XMLDATA);
                        RemoteLog.Write_Trace("Master prop xml parsing failed for " + username);
                    }
                }
                // Written after all processing, so the install handler in this same call still
                // sees the previous value.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "masterpropinstall", "update");
            }


            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParaseMasterPropagationData: " + e.Message);
            }
        }
        /// <summary>
        /// Applies master-propagation items to every logged-in profile of the user, matched without
        /// regard to case on both sides, with counters in each profile's mprop.ini. Unlike
        /// ParasePropagationData there is no UpdatePersistant gate and no lock check for settings,
        /// and the types lock, noti and install are added. UpdatePersistant is set after each
        /// profile.
        /// </summary>
        private void ParaseMasterPropagationData(string username, List<MasterPropInfo> lstmasterinfo)
        {
            List<string> lstprofiles = new List<string>();
            string remoteManage = string.Empty;
            try
            {

                foreach (KeyValuePair<string, string> kvp in objUtil.GetLoggedInProfileUsers())
                {
                    if (kvp.Value.ToLowerInvariant() == username.ToLowerInvariant())
                    {
                        lstprofiles.Add(kvp.Key);
                    }
                }

                // Lock, noti and install write into the user's folder, so with several profiles
                // these writes repeat for the same user.
                foreach (string profilename in lstprofiles)
                {
                    Util util = new Util(APPPATH, EXEPATH, profilename);
                    foreach (MasterPropInfo _XMLDATA in lstmasterinfo)
                    {
                        string type = _XMLDATA.Type;
                        string id = _XMLDATA.ID;
                        string key = _XMLDATA.AttributeName;
                        string value = _XMLDATA.Value;
                        string optionalval = String.Empty;

                        switch (type.ToLowerInvariant())
                        {
                            case "set":
                                    // Counter "set_<key>_<user>", e.g. "set_verify_now_bob", in
                                    // the profile's mprop.ini.
                                    string setcountertype = "set_" + key + "_" + username;
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"/", MASTERPROPINI, ELMERAIDRIVE, setcountertype, ref optionalval);
                                    if (optionalval == id)
                                    {
                                        continue;
                                    }
                                    // The id is stored before the setting is written, so a later
                                    // failure does not cause a retry with the same id.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, setcountertype, id);
                                    string isupdatePersistent = string.Empty;
                                    SettingsReadWrite settingsRdrWtr = new SettingsReadWrite(APPPATH, EXEPATH);
                                    string jsonString = String.Empty;
                                    jsonString = string.Format("<item {0}=\"{1}\"/>", key, value);
                                    // Written with true as the last argument, the same as direct
                                    // attribute-string settings.
                                    settingsRdrWtr.WritetoINI(jsonString, username, profilename, true);

                                    // Sets the settingsdata flag in mprop.ini rather than in
                                    // remotemanage.ini.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, "settingsdata", "1");
                                    IDComponent.TCP.RemoteManageSettingsCommand RemoteRestoreCommand = new IDComponent.TCP.RemoteManageSettingsCommand(username, profilename, string.Empty, string.Empty, "settingscmd");
                                    RemoteRestoreCommand.ProfileName = profilename;
                                    RemoteRestoreCommand.IsProfileSpecific = true;
                                    SendDatatoClients(RemoteRestoreCommand);

                                    // Only the partial exclude list triggers enumeration of the
                                    // profile's default set.
                                    if (jsonString.Contains("lst_partexclude"))
                                    {
                                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Enumeration started in PMPD");
                                        IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(DEFAULTBKPSET + profilename, username, profilename, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                                        IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                                    }
                                break;
                            case "sch":
                                    string schcountertype;
                                    string bkpsetname = _XMLDATA.BkpsetName;
                                    // Without a backup set only the globally stored desknoti and
                                    // misssch are accepted; other keys are skipped with no counter
                                    // written.
                                    if (string.IsNullOrEmpty(bkpsetname))
                                    {
                                        if (!key.Contains("desknoti") && !key.Contains("misssch"))
                                        {
                                            continue;
                                        }
                                        schcountertype = key + "_" + username;
                                    }
                                    else
                                    {
                                        // "d" when the set name contains "Default", else "l", e.g.
                                        // "dfreq_bob".
                                        schcountertype = (bkpsetname.Contains("Default") ? "d" : "l") + key + "_" + username;
                                    }
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", MASTERPROPINI, ELMERAIDRIVE, schcountertype, ref optionalval);
                                    if (optionalval == id)
                                    {
                                        continue;
                                    }
                                        // The one-record scheduler string gets bksetname + "_" +
                                        // the stripped profile name and goes through
                                        // ParseSchedulerData with the master flag false, so lock
                                        // bits are still checked there.
                                        jsonString = string.Format("<item bksetname=\"{0}\" {1}=\"{2}\"/>",
                                            string.IsNullOrEmpty(bkpsetname) ? string.Empty : bkpsetname + "_" + Util.StripSpecialChars(profilename), key, value);
                                        ParseSchedulerData(username, profilename, jsonString, false);
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, "schdata", "1");
                                    // The counter is stored only after the scheduler update has
                                    // run.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"/" + profilename + @"/", MASTERPROPINI, ELMERAIDRIVE, schcountertype, id);

                                break;
                            case "bkpset":
                                string strBkpsetname;
                                // The bksetname field, not the key, is the counter base here; an
                                // item without it is skipped.
                                string bkpsetCountertype = _XMLDATA.BkpsetName;
                                if (String.IsNullOrEmpty(bkpsetCountertype))
                                {
                                    continue;
                                }
                                if (APPID != "4")
                                {
                                    // Outside APPID "4" any name containing "Default" collapses to
                                    // "Default BackupSet": "Default BackupSet" for profile "prof1"
                                    // and user "bob" gives "Default BackupSet_prof1" and counter
                                    // "defCont_bob".
                                    if (bkpsetCountertype.Contains("Default"))
                                        strBkpsetname = "Default BackupSet";
                                    else
                                        strBkpsetname = bkpsetCountertype;

                                    bkpsetCountertype = (strBkpsetname.Contains("Default") ? "defCont" : "locCont") + "_" + username;
                                    strBkpsetname = strBkpsetname + "_" + profilename;
                                }
                                else
                                {
                                    // With APPID "4", names follow the same rules as in
                                    // ParasePropagationData: default and localbackupset get the
                                    // profile suffix, anything else is joined to the username.
                                    if (bkpsetCountertype.ToLowerInvariant().StartsWith("default"))
                                    {
                                        strBkpsetname = bkpsetCountertype + "_" + profilename;
                                        bkpsetCountertype = "defCont" + "_" + username;
                                    }
                                    else if (bkpsetCountertype.ToLowerInvariant().Equals("localbackupset"))
                                    {
                                        strBkpsetname = bkpsetCountertype + "_" + profilename;
                                        bkpsetCountertype = "locCont" + "_" + username;
                                    }
                                    else
                                    {
                                        strBkpsetname = bkpsetCountertype + username;
                                    }
                                }

                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", MASTERPROPINI, ELMERAIDRIVE, bkpsetCountertype, ref optionalval);
                                if (optionalval == id)
                                {
                                    continue;
                                }
                                    // The master flag true skips the lock-bit check for this set.
                                    ParsePropagateBkpSetData(username, profilename, strBkpsetname, _XMLDATA.Value, true);
                                    string propBKpset = string.Empty;
                                    // Keeps the "<<"-separated list of applied set names in
                                    // mprop.ini, adding each name once.
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, "backupset", ref propBKpset);
                                    if (!string.IsNullOrEmpty(propBKpset))
                                    {
                                        string[] existbkpset = propBKpset.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                                        if (!existbkpset.Contains(strBkpsetname))
                                        {
                                            propBKpset = propBKpset + "<<" + strBkpsetname;
                                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, "backupset", propBKpset);
                                        }
                                    }
                                    else
                                    {
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, "backupset", strBkpsetname);
                                    }
                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"/" + profilename + @"/", MASTERPROPINI, ELMERAIDRIVE, bkpsetCountertype, id);
                                break;
                            case "lock":
                                string lsString = string.Empty;
                                // The key is converted to a position in the adminall string; a key
                                // of "lock" means the whole string is replaced instead.
                                int iLength = Convert.ToInt16(ConvertToType("int16", key));
                                string lockFileName = string.Empty;
                                // The lock file lives in the user's folder and is shared by all
                                // that user's profiles.
                                lockFileName = APPPATH + IBCOMMON + @"\" + username + @"\" + "adminall";
                                if (FileExists(lockFileName))
                                {
                                    Util.FileReadLineAll(APPPATH + IBCOMMON + "\\" + username + "\\", "adminall", true, Encoding.UTF8, 1, ref lsString);
                                }

                                // Missing or empty file content starts from forty '0' characters.
                                if (string.IsNullOrEmpty(lsString))
                                {
                                    lsString = "0000000000000000000000000000000000000000";//40 0's
                                }
                                StringBuilder stringBuilder = new StringBuilder(lsString);
                                if (key.ToLowerInvariant() != "lock")
                                {
                                    // Pads with '0' so the target index exists: with 40 characters
                                    // and key "45", 45 - 40 + 1 = 6 zeros give length 46, and
                                    // index 45 then takes the value.
                                    if (stringBuilder.Length <= iLength)
                                    {
                                        int iSelectlength = iLength - stringBuilder.Length;
                                        stringBuilder.Append('0', iSelectlength + 1);
                                    }

                                    // Only the first character of value is used, e.g. value "1"
                                    // sets that position to '1'.
                                    stringBuilder[iLength] = value[0];
                                }
                                else
                                {
                                    // A whole-string replacement takes value as it stands,
                                    // whatever its length.
                                    stringBuilder = new StringBuilder(value);
                                }

                                // The complete string is written back in UTF-8 on every lock item.
                                objUtil.WriteFile(APPPATH + IBCOMMON + "\\" + username + "\\", "adminall", stringBuilder.ToString(), Encoding.UTF8);

                                // The lock command is sent with IsProfileSpecific false, as in
                                // ParseJsonLockData.
                                IDComponent.TCP.RemoteManageLockCommand RemoteLockCommand = new IDComponent.TCP.RemoteManageLockCommand(username, "lockcmd");
                                RemoteLockCommand.ProfileName = profilename;
                                RemoteLockCommand.IsProfileSpecific = false;
                                SendDatatoClients(RemoteLockCommand);

                                break;
                            // The alert-block value goes to MSPALERTBLOCK in the user's server
                            // INI, with no counter, so it is rewritten on every call.
                            case "noti":
                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"\" + username + @"\", IBWINSERVERINI, ELMERAIDRIVE, "MSPALERTBLOCK", _XMLDATA.Value);
                                break;
                            // Reinstall is considered only when the numeric id is greater than the
                            // stored one: stored "12" with id "15" stores 15 and reinstalls if
                            // masterpropinstall is "update"; id "15" again is not greater and is
                            // only logged.
                            case "install":
                                string lastPolicytime = string.Empty;
                                int currentTime = 0;
                                int previousTime = 0;
                                try
                                {
                                    string previousTimeValue = string.Empty;
                                    string countertype = "set_" + key + "_" + username;
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, countertype, ref previousTimeValue);
                                    // Non-numeric values parse as 0, so a non-numeric id never
                                    // exceeds a stored 0.
                                    int.TryParse(previousTimeValue, out previousTime);
                                    int.TryParse(id, out currentTime);
                                    // masterpropinstall is read before this call sets it to
                                    // "update", so the first call after it is cleared never
                                    // reinstalls.
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "masterpropinstall", ref lastPolicytime);
                                    RemoteLog.Write_Trace("[BEFORE REMOTEINSTALL] :CurrentID : " + currentTime +
                                        ", PreviousID : " + previousTimeValue +
                                        ", INSTALL : " + lastPolicytime);
                                    if (currentTime > previousTime)
                                    {
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + @"\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, countertype, id);
                                        if (lastPolicytime == "update")
                                        {
                                            ReinstallDesktopApp(profilename);
                                        }
                                    }
                                    else
                                    {
                                        RemoteLog.Write_Trace("[FAILED REMOTEINSTALLATION] :CurrentID : " + currentTime +
                                        ", PreviousID : " + previousTimeValue +
                                        ", INSTALL : " + lastPolicytime);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    RemoteLog.Write_Trace("[FAILED REMOTEINSTALLATION] exception occured." +
                                        "\n" + ex.Message + "\n" + ex.StackTrace);
                                }
                                break;
                        case "arch_cleanup":
                                // Counter "arch_<key>_<user>"; a record whose id differs from the
                                // stored one is applied, and its id is then stored.
                                string arch_cleanupcound = "arch_" + key + "_" + username;
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, arch_cleanupcound, ref optionalval);
                                if (optionalval != id)
                                {
                                    string strcleanupdata = string.Format("<item cmd=\"cleanup\" {0}=\"{1}\"/>", key, value);
                                    Parsearchivecleanup(username, profilename, strcleanupdata);
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", MASTERPROPINI, ELMERAIDRIVE, arch_cleanupcound, id);
                                }
                                break;
                            default:
                                break;
                        }

                    }

                    // Marks the user as initialised in the server INI after each profile.
                    util.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", "1");
                }
                // True when there were items and at least one profile matched, even if every item
                // was skipped by its counter.
                RemoteUtil.IsDataPropagated = (lstmasterinfo.Count > 0 && lstprofiles.Count > 0);
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParasePropagationData: " + e.ToString());
            }
        }

        /// <summary>
        /// Looks for the first /Admin/User whose id equals the username exactly, case-sensitive.
        /// Each child element of that user becomes one item: the element name is the attribute
        /// name, and the id, type, bksetname and value attributes are matched without regard to
        /// case. Returns true for a matched user even with no children, and false for empty data,
        /// no match or any exception.
        /// </summary>
        private bool GetUserInfoFromXML(string username, string data, out List<MasterPropInfo> lstSettingsInfo)
        {
            lstSettingsInfo = new List<MasterPropInfo>();
            try
            {
                if (!string.IsNullOrEmpty(data))
                {
                    XmlDocument _xmldoc = new XmlDocument();
                    // With no resolver, external references in the payload are not fetched while
                    // loading.
                    _xmldoc.XmlResolver = null;
                    _xmldoc.LoadXml(data);
                    foreach (XmlNode _user in _xmldoc.SelectNodes("/Admin/User"))
                    {
                        // A User element without an id attribute throws here; the catch returns
                        // false, and the caller falls back to the default lock.
                        if (_user.Attributes["id"].Value == username)
                        {
                            foreach (XmlNode _xmlNode in _user.ChildNodes)
                            {
                                MasterPropInfo _SETTINGS = new MasterPropInfo();
                                _SETTINGS.AttributeName = _xmlNode.Name;
                                foreach (XmlAttribute attributes in _xmlNode.Attributes)
                                {
                                    if (String.Compare(attributes.Name, "id", true) == 0)
                                    {
                                        _SETTINGS.ID = attributes.Value;
                                    }
                                    if (String.Compare(attributes.Name, "type", true) == 0)
                                    {
                                        _SETTINGS.Type = attributes.Value;
                                    }
                                    if (String.Compare(attributes.Name, "bksetname", true) == 0)
                                    {
                                        _SETTINGS.BkpsetName = attributes.Value;
                                    }
                                    if (String.Compare(attributes.Name, "value", true) == 0)
                                    {
                                        _SETTINGS.Value = attributes.Value;
                                    }
                                }
                                lstSettingsInfo.Add(_SETTINGS);
                            }
                            // Returns on the first matching user, so later User elements with the
                            // same id are ignored.
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// To Reinstall the Desktop App When the Website push new policy update has arrived.
        /// </summary>
        public void ReinstallDesktopApp(string profilename)
        {
            string strInstalledValue = string.Empty;
            DateTime prevDate = DateTime.Now;
            try
            {
                string strexename = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
                // "App.exe" becomes "app", the process name used to find running instances.
                strexename = strexename.ToLowerInvariant().Replace(".exe", string.Empty);

                // INSTALLEDDATE is only read here; this method does not write it.
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "INSTALLEDDATE", ref strInstalledValue);

                if (!string.IsNullOrEmpty(strInstalledValue))
                {
                    prevDate = objUtil.GetDate(strInstalledValue);
                }

                // Today's date goes through the same formatting and parsing as the stored date, so
                // the two compare on equal terms.
                DateTime curDate = objUtil.GetDate(objUtil.FormatDate());


                // E.g. INSTALLEDDATE equal to today, or a later date, skips the install; no stored
                // date always proceeds.
                if (!string.IsNullOrEmpty(strInstalledValue) && curDate.Date <= prevDate.Date)//remote installation once in a day
                {
                    RemoteLog.Write_Trace(string.Format("Remote Install skipped: stprevDate = {0} prevDate = {1} curDate = {2}", strInstalledValue, prevDate.Date.ToString(), curDate.Date.ToString()));
                    return;
                }

                RemoteLog.Write_Trace("Remote Install");

                // The owners of running GUI processes are saved below as LAUNCHPROFILES, a
                // comma-separated list.
                string[] arrProcessNames = Util.GetProcessOwners(strexename).ToArray();

                // These keys go into the shared drive INI, with the path given as APPPATH +
                // IBCOMMON and no trailing separator.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON, IBWINIDRIVEINI, ELMERAIDRIVE, "Install", Util.StripSpecialChars(profilename));
                objUtil.WriteUserProfile(APPPATH + IBCOMMON, IBWINIDRIVEINI, ELMERAIDRIVE, "REMOTEINSTALL", "1");
                objUtil.WriteUserProfile(APPPATH + IBCOMMON, IBWINIDRIVEINI, ELMERAIDRIVE, "LAUNCHPROFILES", string.Join(",", arrProcessNames));
                var setupService = new IDComponent.Utility.SetupDownloadManager();
                // APPID "1" uses "/silent /remote"; every other APPID uses "/verysilent /remote".
                if (APPID == "1")
                {
                    setupService.CommandlineAgs = "/silent" + " " + "/remote";
                }
                else
                {
                    setupService.CommandlineAgs = "/verysilent" + " " + "/remote";
                }
                // The download and install are started after all INI flags are written, so the
                // installer can read them.
                setupService.DownloadAndInsatll();
                objUtil.Write_Trace("Downloading Setup...");
            }
            catch (Exception e)
            {
                RemoteLog.Write_Trace("ReinstallDesktopApp: " + e.Message);
            }
        }

        /// <summary>
        /// The first array element's "lockinfo" is a JSON string with "time" and "value". When the
        /// time is newer than the stored "lockinfo_&lt;user&gt;" counter in section "config", value
        /// replaces the whole adminall file and a lock command is sent. The timestamp is stored
        /// last, so a failure before that leaves the counter unchanged and a replay applies the
        /// lock again.
        /// </summary>
        private void ParseJsonLockData(string username, string profilename, JArray content)
        {
            try
            {
                JObject objsettings = content[0] as JObject;
                // A missing lockinfo, time or value throws here, and the catch logs it with
                // nothing written.
                JObject schedule = JObject.Parse(objsettings["lockinfo"].ToString());
                string optionalval = string.Empty;

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "config", ("lockinfo_" + username), ref optionalval);
                if (!string.IsNullOrEmpty(optionalval))
                {
                    // Equal or older times are skipped: stored 500 with incoming 500 gives 0, so
                    // nothing changes.
                    if ((long.Parse(schedule["time"].ToString()) - long.Parse(optionalval)) <= 0)
                    {
                        return;
                    }
                }
                // The value replaces the entire string; the per-position update exists only on the
                // master-propagation route.
                objUtil.WriteFile(APPPATH + IBCOMMON + "\\" + username + "\\", "adminall", schedule["value"].ToString(), Encoding.UTF8);
                IDComponent.TCP.RemoteManageLockCommand RemoteLockCommand = new IDComponent.TCP.RemoteManageLockCommand(username, "lockcmd");
                RemoteLockCommand.ProfileName = profilename;
                RemoteLockCommand.IsProfileSpecific = false;
                SendDatatoClients(RemoteLockCommand);
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "config", ("lockinfo_" + username), schedule["time"].ToString());
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseJsonLockData: " + e.Message);
            }
        }

        /// <summary>
        /// A direct push is converted as it stands. A propagated push keeps only the fields whose
        /// "time" is newer than the counter "&lt;key&gt;_&lt;user&gt;" in section "config". Fields
        /// are read with ContainsKey, so missing ones are skipped, and each non-empty field is
        /// written to the user's server INI. The cleanup command is sent even when nothing was new.
        /// </summary>
        private void ParseJsonArchivecleanup(string username, string profilename, object content, bool IsPropData)
        {
            try
            {
                Dictionary<string, string> ObjDict;
                if (!IsPropData)
                {
                    ObjDict = ConvertFromJObject(content);
                }
                else
                {
                    JObject objsettings = ((JArray)content)[0] as JObject;
                    JObject schedule;
                    JObject schJson = new JObject();
                    // "systime" and null or empty values are filtered out before their timestamps
                    // are checked.
                    foreach (var scheduleitem in new JObject(from iterator in objsettings.Properties() where (iterator.Name != "systime") && (iterator.Value != null) && (!string.IsNullOrEmpty(iterator.Value.ToString())) select iterator))
                    {
                        try
                        {
                            schedule = JObject.Parse(scheduleitem.Value.ToString());
                            string optionalval = string.Empty;
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, "config", (scheduleitem.Key + "_" + username), ref optionalval);
                            if (!string.IsNullOrEmpty(optionalval))
                            {
                                // Equal or older times skip the field, e.g. stored 900 with
                                // incoming 900.
                                if ((long.Parse(schedule["time"].ToString()) - long.Parse(optionalval)) <= 0)
                                {
                                    continue;
                                }
                            }
                            // The value is parsed again from the same string; a field missing
                            // "value" adds a null entry here.
                            schJson.Add(scheduleitem.Key, JObject.Parse(scheduleitem.Value.ToString())["value"]);
                            // The counter is stored for each accepted field before the INI values
                            // are written below.
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, "config", (scheduleitem.Key + "_" + username), schedule["time"].ToString());
                        }
                        catch { }
                    }

                    ObjDict = ConvertFromJObject(schJson);

                }

                // An empty dictionary, meaning nothing newer, skips the INI writes but still sends
                // the command.
                if (ObjDict.Count > 0)
                {
                    string archcleanup = ObjDict.ContainsKey("arch_cleanup_checked") ? ObjDict["arch_cleanup_checked"].Trim() : string.Empty;
                    string freqdays = ObjDict.ContainsKey("freq_days") ? ObjDict["freq_days"].Trim() : string.Empty;
                    string freqpercent = ObjDict.ContainsKey("freq_percent") ? ObjDict["freq_percent"].Trim() : string.Empty;

                    if (!string.IsNullOrEmpty(archcleanup))
                    {
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", archcleanup);
                    }

                    if (!string.IsNullOrEmpty(freqdays))
                    {
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", freqdays);
                    }

                    if (!string.IsNullOrEmpty(freqpercent))
                    {
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", freqpercent);
                    }
                }

                // The username is passed both as user and as profile name for this command.
                IDComponent.TCP.RemoteManagArchiveCleanupCommand RemoteArchiveCleanupCommand = new IDComponent.TCP.RemoteManagArchiveCleanupCommand(username, username, string.Empty, ObjDict);
                RemoteArchiveCleanupCommand.ProfileName = username;
                RemoteArchiveCleanupCommand.IsProfileSpecific = true;
                SendDatatoClients(RemoteArchiveCleanupCommand);
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Parsearchivecleanup: " + e.Message);
            }
        }

        /// <summary>
        /// Same add and delete rules as ParseBackupsetNames, with cmd and bkpsetname read from the
        /// JSON dictionary; a missing cmd throws KeyNotFoundException, which is logged.
        /// </summary>
        private void ParseJsonBackupsetNames(WebManageDataDetails requestdetails)
        {
            try
            {
                Dictionary<string, string> ObjDict = ConvertFromJObject(requestdetails.content);
                if (ObjDict["cmd"] == "add")
                {
                    string bkpsetname = (string)ObjDict["bkpsetname"];
                    List<string> lstbkpset = new List<string>();
                    objUtil.ReadXMLBackupsetWithProfile(requestdetails.Username, ref lstbkpset, 0, Util.StripSpecialChars(requestdetails.ProfileName));
                    // Names are compared without regard to case, so an existing set of any casing
                    // blocks the add.
                    if (lstbkpset.Any(bkpname => bkpname.ToLowerInvariant() == bkpsetname.ToLowerInvariant()))
                    {
                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace($"{bkpsetname} already exists");
                        return;
                    }
                    if (objUtil.WriteBackupSetXML(bkpsetname, requestdetails.Username, requestdetails.ProfileName, IDComponent.Utility.BackupSetType.BACKUPSET))
                    {
                        IDComponent.TCP.RemoteManagBkpsetNameCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, true, bkpsetname);
                        RemoteBackupsetCommand.ProfileName = requestdetails.ProfileName;
                        RemoteBackupsetCommand.IsProfileSpecific = true;
                        SendDatatoClients(RemoteBackupsetCommand);
                    }
                }
                else if (ObjDict["cmd"] == "del")
                {
                    string bkpsetname = (string)ObjDict["bkpsetname"];
                    if (objUtil.RemoveBackupSet(bkpsetname, IDComponent.Utility.BackupSetType.BACKUPSET, requestdetails.Username, requestdetails.ProfileName))
                    {
                        IDComponent.TCP.RemoteManagBkpsetNameCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, false, bkpsetname);
                        RemoteBackupsetCommand.ProfileName = requestdetails.ProfileName;
                        RemoteBackupsetCommand.IsProfileSpecific = true;
                        SendDatatoClients(RemoteBackupsetCommand);
                    }
                }
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseBackupsetNames: " + e.Message);
            }
        }

        /// <summary>
        /// JSON form of ParseStatus: "dk" carries the disable value and "blc" the block value, with
        /// the same INI keys, event and return rule; false is returned only when dk is "1".
        /// </summary>
        public bool ParseJsonStatus(WebManageDataDetails requestdetails)
        {
            Util util = new Util(APPPATH, EXEPATH, requestdetails.ProfileName);
            string disable = String.Empty;
            try
            {
                Dictionary<string, string> ObjDict = ConvertFromJObject(requestdetails.content);
                if (ObjDict.Keys.Contains("dk"))
                {
                    disable = ObjDict["dk"];
                    // RemoteManage becomes "0" on disable and is cleared otherwise, the value
                    // ParasePropagationData checks before applying data to a profile.
                    util.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", disable == "1" ? "0" : string.Empty);
                    string optionalinfo = string.Format("<type=\"disable\" value=\"{0}\"/>", disable);
                    RemotemanageStatusChanged?.Invoke(requestdetails.ProfileName);
                }
                // Block is written verbatim to RemoteLogout and sent to clients as <type="block"
                // value="..."/>.
                if (ObjDict.Keys.Contains("blc"))
                {
                    string block = ObjDict["blc"];
                    util.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", block);
                    string optionalinfo = string.Format("<type=\"block\" value=\"{0}\"/>", block);

                    IDComponent.TCP.RemoteManageStatusCommand RemoteRequestCommand = new IDComponent.TCP.RemoteManageStatusCommand(requestdetails.Username, optionalinfo);
                    RemoteRequestCommand.ProfileName = requestdetails.ProfileName;
                    RemoteRequestCommand.IsProfileSpecific = true;
                    SendDatatoClients(RemoteRequestCommand);

                    RemotemanageStatusChanged?.Invoke(requestdetails.ProfileName);
                }
            }
            catch (Exception)
            {
            }
            if (disable == "1")
            {
                return false;
            }

            return true;
        }

        private void ParseJsonProgress(WebManageDataDetails requestdetails)
        {
            try
            {
                Dictionary<string, string> ObjDict = ConvertFromJObject(requestdetails.content);
                // Only TYPE_JSON_PROGRESS starts a backup; the plain progress type reaches this
                // method in JSON mode and is ignored.
                if (requestdetails.DataType == ChannelType.TYPE_JSON_PROGRESS)
                {
                    string backupsetname = ObjDict["backupsetname"];
                    if (!string.IsNullOrEmpty(backupsetname))
                    {
                        // The request's Data is overwritten with the set name before StartBackup,
                        // so the caller's object is changed too.
                        requestdetails.Data = backupsetname;
                        BackupProcess backupProcess = new BackupProcess(APPPATH, EXEPATH);
                        // true tells StartBackup the request came in JSON form.
                        backupProcess.StartBackup(requestdetails, true);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error occured in ParseJsonProgress, message : " + ex.Message);
            }
            return;
        }

        #region  Json Parasing

        /// <summary>
        /// Each array item maps keys to JSON strings holding "time" and "value". A key is kept only
        /// when its time is newer than the counter "&lt;key&gt;_&lt;bksetname&gt;_&lt;user&gt;" in
        /// section "scheduler" of the profile's remotemanage.ini. Kept keys form a new object whose
        /// bksetname gets the suffix "_" + profile. All objects are then applied together through
        /// ParseJsonSchedulerData with the master flag true.
        /// </summary>
        public void ParaseSchPropagationJsonData(string username, string profilename, object data, bool forceupdate)
        {
            List<string> lstprofiles = new List<string>();
            string requesteddata = string.Empty;
            try
            {
				// A non-array payload leaves datajson null; the foreach throws and the catch logs
				// it.
				var datajson = ((data) as JArray);
				JArray updateddatajson = new JArray();
				foreach (JObject item in datajson)
				{
					JObject objsettings = new JObject();
					// bksetname, systime and empty values are left out, so only schedule keys are
					// timestamp-checked.
					foreach (var scheduleitem in new JObject(from iterator in  item.Properties() where 
                                (iterator.Name != "bksetname") &&(iterator.Name != "systime") && (iterator.Value != null) && 
                                (!string.IsNullOrEmpty(iterator.Value.ToString())) select iterator))
					{
						try
						{
							string optionalval = string.Empty;
							JObject schedule = JObject.Parse(scheduleitem.Value.ToString());
							// E.g. key "freq", set "Default BackupSet", user "bob" gives counter
							// "freq_Default BackupSet_bob".
							string schcounterkey = scheduleitem.Key + "_" + item["bksetname"] + "_" + username;
							objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, "scheduler", schcounterkey, ref optionalval);
							if (!string.IsNullOrEmpty(optionalval))
							{
								// Stored 300 with incoming 300 skips the key; 301 applies it.
								if ((long.Parse(schedule["time"].ToString()) - long.Parse(optionalval)) <= 0)
								{
									continue;
								}
							}
							objsettings.Add(scheduleitem.Key, schedule["value"]);
							// The counter is stored before the schedule is written, so a failing
							// write does not retry the same time.
							objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + @"\", WEBMANAGEINI, "scheduler", schcounterkey, schedule["time"].ToString());
						}
						catch { }
					}
					// An item with nothing newer still yields an object holding only bksetname;
					// ParseJsonSchedulerData skips such single-entry objects.
					objsettings["bksetname"] = item["bksetname"] + "_" + profilename;
					updateddatajson.Add(objsettings);
				}
				ParseJsonSchedulerData(username, profilename, updateddatajson, true);
			}
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParaseSchPropagationJsonData: " + e.Message);
            }
        }

        /// <summary>
        /// JSON form of the string scheduler parser. Each array object is a flat string dictionary,
        /// objects with one entry or fewer are skipped, and keys are applied in alphabetical order.
        /// Every key is visited, but only the seven known names change anything. After all objects,
        /// "SchCmdtoMainUI" is sent naming the last set.
        /// </summary>
        private void ParseJsonSchedulerData(string username, string profilename, object data, bool bCallfromMasterChannel)
        {
            string backupsetname = string.Empty;
            bool deleteSch = false;
            List<string> listkeys = new List<string>() { "freq", "nxttrftime", "cutoff", "email", "desknoti", "misssch", "mailnoti" };
            string lockUsers = objUtil.GetRemoteManageLockSettings(username);
            List<Dictionary<string, string>> jsondata = new List<Dictionary<string, string>>();
            try
            {
                // Conversion needs every value to be convertible to a string; a nested object
                // makes it throw and abort the whole call.
                jsondata = (data as JArray).ToObject<List<Dictionary<string, string>>>();

                // Count > 1 means bksetname plus at least one schedule key.
                foreach (Dictionary<string, string> strmsgtosend in jsondata.Where(item => item.Count > 1))
                {
                    deleteSch = false;
                    // An object without bksetname throws KeyNotFoundException, which ends the loop
                    // and skips the command.
                    backupsetname = strmsgtosend["bksetname"];
                    // "d" for sets starting with "Default", else "l", forming lock keys such as
                    // "dfreq".
                    string org = backupsetname.StartsWith("Default") ? "d" : "l";
                    IDComponent.Scheduler.SchBackup schbackup = new IDComponent.Scheduler.SchBackup(APPPATH, EXEPATH);
                    int defaulsetcount = 0;
                    IDComponent.Utility.GlobalType.Scheduledval userschval = new IDComponent.Utility.GlobalType.Scheduledval();
                    // Schedules are reloaded per object, so each object sees earlier writes.
                    schbackup.LoadSchData(ref userschval, true, false, false, ref defaulsetcount);
                    var schval = schbackup.m_schlist;
                    IDComponent.Utility.GlobalType.Scheduledval schvalue = new IDComponent.Utility.GlobalType.Scheduledval();
                    IDComponent.Scheduler.Scheduler obj = new IDComponent.Scheduler.Scheduler(APPPATH);
                    if (schval.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(backupsetname))
                        {
                            try
                            {
                                schvalue = schval.First(sch => (sch.BackupsetName.ToLowerInvariant() == backupsetname.ToLowerInvariant() && sch.username.ToLowerInvariant() == username.ToLowerInvariant()));
                            }
                            catch (Exception)
                            {
                                FillSchDefaultValue(username, backupsetname, profilename, ref schvalue);
                            }
                        }
                    }
                    else
                    {
                        FillSchDefaultValue(username, backupsetname, profilename, ref schvalue);
                    }

                    // Alphabetical order is cutoff, desknoti, email, freq, mailnoti, misssch,
                    // nxttrftime: cutoff runs before freq, and an empty freq also drops mailnoti,
                    // misssch and nxttrftime.
                    foreach (string key in strmsgtosend.Keys.OrderBy(item => item))
                    {
                        if (strmsgtosend.ContainsKey(key))
                        {
                            // A master call or an unlocked key is applied; a '1' bit for prefix +
                            // key blocks it.
                            if (bCallfromMasterChannel || !LockBitInfo.ContainsKey(org + key) || lockUsers[LockBitInfo[org + key]] != '1')
                            {
                                string value = strmsgtosend[key];
                                // nxttrftime follows the same rule as the string parser: it is
                                // ignored for immediate or hourly, and its time is paired with
                                // today and passed through DaysAdd.
                                if (key.ToLowerInvariant() == "nxttrftime")
                                {
                                    if (schvalue.ScheduledForDay.ToLowerInvariant() != "immediate" && schvalue.ScheduledForDay.ToLowerInvariant() != "hourly")
                                    {
                                        schvalue.Nexttransfer = value;
                                        string[] strDateTime = schvalue.Nexttransfer.Trim().Split(' ');
                                        if (strDateTime.Length >= 1)
                                        {
                                            string ldate = DateTime.Now.ToString("MM-dd-yyyy", CultureInfo.InvariantCulture);
                                            string ltime = string.Empty;
                                            if (strDateTime.Length == 1)
                                            {
                                                ltime = strDateTime[0];
                                            }
                                            else
                                            {
                                                ltime = strDateTime[1];
                                            }
                                            string lmodified = obj.DaysAdd(schvalue.ScheduledForDay, DateTime.ParseExact(ldate.Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(ltime, "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            string dateformat = string.Concat(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, " ", CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                                            schvalue.Nexttransfer = DateTime.ParseExact(lmodified, dateformat, CultureInfo.CurrentCulture).ToString();
                                        }
                                    }
                                }
                                else if (key.ToLowerInvariant() == "freq")
                                {
                                    string schddate = string.Empty;
                                    // An empty freq marks deletion and leaves the key loop for
                                    // this object.
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        deleteSch = true;
                                        break;
                                    }
                                    if (value.ToLowerInvariant() == "immediate")
                                    {
                                        schvalue.Nexttransfer = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        schvalue.ScheduledForDay = value;
                                    }
                                    else
                                    {
                                        // Hourly, or a schedule without a next time, starts from
                                        // now; otherwise the stored next time is the base.
                                        if (value.ToLowerInvariant() == "hourly" || string.IsNullOrEmpty(schvalue.Nexttransfer))
                                        {
                                            schddate = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            schddate = schvalue.Nexttransfer;
                                        }

                                        if (!string.IsNullOrEmpty(schddate))
                                        {
                                            string[] strDateTime = schddate.Split(' ');
                                            if (strDateTime.Length >= 2)
                                            {
                                                schvalue.Nexttransfer = obj.DaysAdd(value, DateTime.ParseExact(strDateTime[0], "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(strDateTime[1], "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            }
                                        }
                                        schvalue.ScheduledForDay = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "cutoff")
                                {
                                    // Cut-off is stored only for a schedule with a next transfer,
                                    // reduced to the long time string of the current culture.
                                    if (!string.IsNullOrEmpty(schvalue.Nexttransfer))
                                    {
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            DateTime dateupdate = DateTime.Parse(value, CultureInfo.InvariantCulture);
                                            value = dateupdate.ToLongTimeString();
                                        }
                                        schvalue.CuttOffTime = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "email")
                                {
                                    schvalue.Mailto = value;
                                }
                                else if (key.ToLowerInvariant() == "mailnoti")
                                {
                                    schvalue.mailnoti = value;
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        schvalue.Mailto = string.Empty;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "desknoti")
                                {
                                    // Stored in the shared drive INI, so it affects every schedule
                                    // and user.
                                    objUtil.WriteUserProfile(APPPATH + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", value);
                                }
                                else if (key.ToLowerInvariant() == "misssch")
                                {
                                    objUtil.WriteUserProfile(APPPATH + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", value);
                                }
                            }
                        }
                    }

                    // A schedule without a next transfer is logged with the whole payload and not
                    // written.
                    if (!string.IsNullOrEmpty(schvalue.Nexttransfer))
                    {
                        schbackup.WriteSchData(schvalue, username, deleteSch, true, false);
                    }
                    else
                    {
                        RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParaseJsonSchedulerData: " + username + " nxttrftime is empty." + data);
                    }
                }
                // Unlike the string parser's "SchCmd", this sends "SchCmdtoMainUI", naming only
                // the last object's set.
                IDComponent.TCP.RemoteManageSchCommand remoteManageSchCommand = new IDComponent.TCP.RemoteManageSchCommand(username, backupsetname, string.Empty, profilename, "SchCmdtoMainUI", "");
                remoteManageSchCommand.ProfileName = profilename;
                remoteManageSchCommand.IsProfileSpecific = true;
                SendDatatoClients(remoteManageSchCommand);
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParaseJsonSchedulerData: " + e.Message);
            }

        }

        /// <summary>
        /// Data must hold the target backup set name. A direct push turns a JArray of
        /// BackupsetStats into newline-joined paths and stores them through UpdateBackupsetDetails.
        /// A propagated push walks entries of bkpsetname and bkpcontent. Each entry's bkpcontent is
        /// a JSON string holding "time" and "value". Content newer than the counter
        /// "&lt;bkpsetname&gt;_&lt;user&gt;" in section "backupset" is resolved and written through
        /// WriteBackupsetFromPropJsonData.
        /// </summary>
        private void ParseJsonBkpsetData(WebManageDataDetails bkpsetrequestdetails)
        {
            try
            {
                string requestdata = bkpsetrequestdetails.Data;
                // An empty Data ignores the request, because the target name comes from it.
                if (!string.IsNullOrEmpty(requestdata))
                {
                    string content = string.Empty;
                    switch (bkpsetrequestdetails.content)
                    {
                        // The discard pattern with a guard matches any content, null included,
                        // whenever the request is not propagated.
                        case var _ when bkpsetrequestdetails.IsPropData == false:
                            if (bkpsetrequestdetails.content is JArray)
                            {
                                // Only each entry's path is kept; on this route the chk flag is
                                // dropped.
                                content = string.Join(Environment.NewLine, (bkpsetrequestdetails.content as JArray).ToObject<List<IDComponent.MFTEnumeration.BackupsetStats>>().Select(x => x.path));
                            }
                            else
                            {
                                content = string.Empty;
                            }
                            // IsPropData is false here, so all lines are stored as one group of
                            // the type chosen by name.
                            UpdateBackupsetDetails(bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, requestdata, content,bkpsetrequestdetails.IsPropData);
                            break;
                        default:
                            // A non-array content throws on the cast and the catch logs it.
                            foreach (JToken item in (JArray)bkpsetrequestdetails.content)
                            {
                                if (item["bkpsetname"].ToString().Contains("_") || item["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_mac") || item["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_linux"))//backupsetname contains _ or _Mac or _Linux,skip the backupset
                                {
                                    continue;
                                }
                                // bkpcontent is itself a JSON string holding "time" and "value".
                                JObject schedule = JObject.Parse(item["bkpcontent"].ToString());
                                string optionalval = string.Empty;
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + bkpsetrequestdetails.ProfileName + @"\", WEBMANAGEINI, "backupset", ((item["bkpsetname"].ToString()) + "_" + bkpsetrequestdetails.Username), ref optionalval);
                                // No stored counter, or a strictly newer time, applies the entry:
                                // stored 40 with incoming 41 applies, 40 does not.
                                if (string.IsNullOrEmpty(optionalval) || ((long.Parse(schedule["time"].ToString()) - long.Parse(optionalval)) > 0))
                                {
                                    // Data starting with "default" targets "Default
                                    // BackupSet_<profile>", otherwise "LocalBackupSet_<profile>";
                                    // since requestdata is reassigned, later entries test the
                                    // rebuilt name, which keeps the same category.
                                    requestdata = String.Concat(requestdata.ToLowerInvariant().StartsWith("default") ? DEFAULTBKPSET : "LocalBackupSet_", bkpsetrequestdetails.ProfileName);
                                    // value is a JSON array string of BackupsetStats; the target
                                    // name comes from Data, not from the entry's bkpsetname.
                                    WriteBackupsetFromPropJsonData(bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, requestdata, JArray.Parse(schedule["value"].ToString()).ToObject<List<IDComponent.MFTEnumeration.BackupsetStats>>());
                                    // The counter is stored after the write has run.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + bkpsetrequestdetails.ProfileName + @"\", WEBMANAGEINI, "backupset", ((item["bkpsetname"].ToString()) + "_" + bkpsetrequestdetails.Username), schedule["time"].ToString());
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ParseJsonBkpsetData: " + e.Message);
            }
        }

        /// <summary>
        /// Chooses the type from the name prefix. Propagated content is split by
        /// ParseDefaultAndMappedDriveBkpSets into groups per type; other content forms one group.
        /// Each group gets an XML entry, content without empty or slash-only lines, and a client
        /// notification. Dedup default sets also get enumeration and a CDP refresh.
        /// </summary>
        private void UpdateBackupsetDetails(string username, string profilename, string bkpsetname, string bkpsetdata, bool IsPropData)
        {
            try
            {
                // "LocalBackupSet_prof1" is a LOCALBACKUPSET; every other name, "Default
                // BackupSet_prof1" included, is a BACKUPSET.
                IDComponent.Utility.BackupSetType backupsetType = bkpsetname.ToLowerInvariant().StartsWith("localbackupset_") ? IDComponent.Utility.BackupSetType.LOCALBACKUPSET : IDComponent.Utility.BackupSetType.BACKUPSET;
                Dictionary<IDComponent.Utility.BackupSetType, List<string>> bkpsettype = new Dictionary<IDComponent.Utility.BackupSetType, List<string>>();
                if(IsPropData)
                {
                    bkpsettype = objUtil.ParseDefaultAndMappedDriveBkpSets(bkpsetdata.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList(), backupsetType);
                }
                else
                {
                    // Splitting on '\r' and '\n' without removing empties leaves blank entries for
                    // CRLF text; the filter at the content write drops them.
                    bkpsettype.Add(backupsetType, bkpsetdata.Split(Environment.NewLine.ToCharArray()).ToList());
                }

                foreach (KeyValuePair<IDComponent.Utility.BackupSetType, List<string>> items in bkpsettype)
                {
                    // A DRIVEPATH group is stored as "MappedDriveBackupSet_Online_<profile>", and
                    // since bkpsetname is reassigned, groups after it keep that name.
                    bkpsetname = items.Key != IDComponent.Utility.BackupSetType.DRIVEPATH ? bkpsetname : "MappedDriveBackupSet_Online_" + profilename;
                    // The XML entry is written before the content, so the set exists before its
                    // paths are stored.
                    objUtil.WriteBackupSetXML(bkpsetname, username, profilename, items.Key);
                    // Entries that are empty or only slashes after trimming are dropped, e.g.
                    // "C:\Data\", "\" and "" leave only "C:\Data\"; the rest are joined with CRLF.
                    objUtil.WriteBackupSetContent(bkpsetname, username, string.Join("\r\n",items.Value.Where(item=> !string.IsNullOrEmpty(item.TrimEnd(new char[] { '/', '\\' })) && !string.IsNullOrWhiteSpace(item.TrimEnd(new char[] { '/', '\\' })))));
                    objUtil.Write_Trace("Prop Bkpset: " + bkpsetname + " :: " + string.Join("\r\n", items.Value));
                    IDComponent.TCP.RemoteManageBkpSetCommand RemoteBackupsetCommand = new IDComponent.TCP.RemoteManageBkpSetCommand(username, bkpsetname, profilename, "BkpsetCmd");
                    RemoteBackupsetCommand.ProfileName = profilename;
                    RemoteBackupsetCommand.IsProfileSpecific = true;
                    // One notification per group, so propagated content with mapped drives
                    // produces two commands.
                    SendDatatoClients(RemoteBackupsetCommand);

                    // Here the CDP refresh runs only inside the dedup default-set branch, unlike
                    // ParseBkpsetData, which refreshes for every set.
                    if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username) && bkpsetname.ToLowerInvariant().StartsWith("default"))
                    {
                        IDComponent.MFTEnumeration.FileEnumRequest fileEnumRequest = new IDComponent.MFTEnumeration.FileEnumRequest(bkpsetname, username, profilename, false, IDComponent.MFTEnumeration.BackupSetChangeType.NONE, new List<string>(), false, IDComponent.MFTEnumeration.EnumRequestSource.ACCOUNTPROFILE);
                        IDComponent.MFTEnumeration.FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                        objUtil.Write_Trace("Remote Manage backupset reenumeration for " + bkpsetname);
                        objUtil.Write_Trace("ParseBkpsetData RefreshCDPDictionary.");
                        (new Thread(IDComponent.Utility.CDP.CDPBkpsetUtil.Instance.RefreshCDPDictionary)).Start();
                    }
                }
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("UpdateBackupsetDetails: " + e.Message);
            }
        }

        /// <summary>
        /// Resolves each BackupsetStats entry to a real path while impersonating the profile's
        /// user, using the same rules as ParsePropagateBkpSetData. UpdatedBackupSetContent merges
        /// the include and remove lists into new content, which is stored through
        /// UpdateBackupsetDetails with the propagation flag, so mapped-drive entries are split into
        /// their own set.
        /// </summary>
        private void WriteBackupsetFromPropJsonData(string username, string profilename, string backupsetname, List<IDComponent.MFTEnumeration.BackupsetStats> content)
        {
            string updatedbkpset = string.Empty;
            try
            {
                List<String> lstbkpsetcontent = new List<string>();
                List<String> lstremovecontent = new List<string>();

                // To handle special folder on Management Console.
                var impProfileName = !string.IsNullOrEmpty(Environment.UserDomainName) ? profilename.Replace("." + Environment.UserDomainName, string.Empty) : profilename;

                // "user1.CORP" with domain "CORP" is impersonated as "user1"; the merge and the
                // store both run inside this scope.
                using (IDComponent.Impersonation.ImpersonationUtil.ImpersonateAsUser(impProfileName))
                {
                    RemoteLog.Write_Trace("[DOMAIN-AI] : " + Environment.UserDomainName);
                    RemoteLog.Write_Trace("[ORIGPNAME] : " + profilename);
                    RemoteLog.Write_Trace("[ENVPNAME] : " + impProfileName);
                    content.ForEach((item) =>
                    {
                        // The path is used as given; unlike the string form no flag character is
                        // stripped, since the flag comes from chk.
                        string backupsetitem = item.path;
                        // Trailing backslashes collapse to one, so "D:\Work\\" becomes "D:\Work\".
                        if (backupsetitem.EndsWith("\\"))
                        {
                            backupsetitem = backupsetitem.TrimEnd('\\');
                            backupsetitem = backupsetitem + @"\";
                        }
                        // chk "0" means exclude and anything else include, the reverse of the
                        // string form, where a trailing "0" means include.
                        bool isincludepath = item.chk == "0" ? false : true;
                        // Fallback for the special-folder branches, resolved for the current
                        // process identity.
                        string sspecialFolderMapper = SpecialFolderMapper(backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant()) + @"\";
                        RemoteLog.Write_Trace("path : " + backupsetitem);
                        // Only %NAME%\ entries are expanded, through the default, User, Process
                        // and Machine lookups; an entry that does not close with % is added to
                        // neither list.
                        if (!string.IsNullOrEmpty(backupsetitem) && backupsetitem.StartsWith("%") && backupsetitem.EndsWith("\\"))
                        {
                            if (backupsetitem.EndsWith("\\"))
                            {
                                backupsetitem = backupsetitem.TrimEnd(new char[] { '\\' });
                            }
                            if (backupsetitem.EndsWith("%"))
                            {
                                backupsetitem = backupsetitem.TrimEnd(new char[] { '%' });
                                backupsetitem = backupsetitem.TrimStart(new char[] { '%' });
                                try
                                {
                                    backupsetitem = backupsetitem.Trim();
                                    string backUpDir = Environment.GetEnvironmentVariable(backupsetitem);
                                    RemoteLog.Write_Trace("[ENVPATH] " + backUpDir + "bkpset : " + backupsetitem + "bkplength : " + backupsetitem.Length);
                                    if (string.IsNullOrEmpty(backUpDir))
                                    {
                                        backUpDir = Environment.GetEnvironmentVariable(backupsetitem, EnvironmentVariableTarget.User);
                                    }
                                    if (string.IsNullOrEmpty(backUpDir))
                                    {
                                        backUpDir = Environment.GetEnvironmentVariable(backupsetitem, EnvironmentVariableTarget.Process);
                                    }
                                    if (string.IsNullOrEmpty(backUpDir))
                                    {
                                        backUpDir = Environment.GetEnvironmentVariable(backupsetitem, EnvironmentVariableTarget.Machine);
                                    }
                                    RemoteLog.Write_Trace("[ENVPATHVAL] " + backUpDir);
                                    backupsetitem = (string.IsNullOrEmpty(backUpDir) ? backupsetitem : backUpDir) + @"\";
                                }
                                catch (Exception)
                                {
                                }
                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(backupsetitem);
                                }
                                else
                                {
                                    lstremovecontent.Add(backupsetitem);
                                }
                            }
                        }
                        else
                        {
                            // "root\" and "user\" expand into all fixed drives or the profile root
                            // before they go into either list.
                            if (!string.IsNullOrEmpty(backupsetitem) && (backupsetitem.ToLowerInvariant() == "root\\" || backupsetitem.ToLowerInvariant() == "user\\"))
                            {
                                List<string> lstpath = GetAllMatchingPaths(backupsetitem.ToLowerInvariant());
                                if (isincludepath)
                                {
                                    lstbkpsetcontent.AddRange(lstpath);
                                }
                                else
                                {
                                    lstremovecontent.AddRange(lstpath);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my music" || backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my video"
                                || backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my pictures")
                            {
                                // My Music, My Video and My Pictures go through GetSpecialFolder
                                // first, then the mapper.
                                var myfoldername = objUtil.GetSpecialFolder(profilename, backupsetitem);
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my documents")
                            {
                                var myfoldername = objUtil.GetSpecialFolder(profilename, "Personal");
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my desktop")
                            {
                                var myfoldername = objUtil.GetSpecialFolder(profilename, "Desktop");
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "downloads" || backupsetitem.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "download")
                            {
                                // Downloads tries GetSpecialFolder, then GetDownloadPath, then the
                                // mapper, whose last resort is "downloads\" itself.
                                var myfoldername = objUtil.GetSpecialFolder(profilename, "{374DE290-123F-4565-9164-39C4925E467B}");
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = GetDownloadPath();
                                }
                                if (string.IsNullOrEmpty(myfoldername))
                                {
                                    myfoldername = sspecialFolderMapper;
                                }
                                else
                                {
                                    myfoldername += @"\";
                                }

                                if (isincludepath)
                                {
                                    lstbkpsetcontent.Add(myfoldername);
                                }
                                else
                                {
                                    lstremovecontent.Add(myfoldername);
                                }
                            }
                            else if (isincludepath)
                            {
                                lstbkpsetcontent.Add(backupsetitem);
                            }
                            else
                            {
                                lstremovecontent.Add(backupsetitem);
                            }
                        }
                    });
                    // Returns the merged content as a string instead of storing it, so
                    // UpdateBackupsetDetails can split it by type.
                    updatedbkpset = objUtil.UpdatedBackupSetContent(backupsetname, username, profilename, lstbkpsetcontent, lstremovecontent);

                    // true routes the merged content through ParseDefaultAndMappedDriveBkpSets, so
                    // mapped-drive paths land in the MappedDriveBackupSet_Online_ set.
                    UpdateBackupsetDetails(username, profilename, backupsetname, updatedbkpset,true);
                }//impersonation
            }
            catch (Exception e)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("GetBackupsetFromPropJsonData: " + e.Message);
            }
        }

        #endregion
        #endregion
    }
}
