/*
 * Translates remote-manage settings between their remote property names and the INI keys and text
 * files where they are stored, in both directions. The constructor fills two lookup tables. One
 * maps remote property names to INI key names. The other maps INI key names to a storage kind,
 * which picks the folder, file and section. WriteJsontoINI (dictionary input) and WritetoINI
 * (packed attribute string) skip locked settings unless called from the master channel, then route
 * each value by its kind. ReadAllINIvalue and ConvertAllINIvalueToJson walk the same table the
 * other way, returning every setting as one attribute string or one JSON object.
 */
namespace BrimeRel.RemoteManage
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Newtonsoft.Json.Linq;
    using IDComponent.TCP;

    /// <summary>
    /// class to read and write the ini file settings.
    /// </summary>
    internal class SettingsReadWrite
    {
        /// <summary>
        /// enum for ini Write type.
        /// </summary>
        private enum INIWriteType : int
        {
            /// <summary>
            /// default section in ini file
            /// </summary>
            Common = 0,

            /// <summary>
            /// ServerIP.ini
            /// </summary>
            Server = 1,

            /// <summary>
            /// bandwidth throttle
            /// </summary>
            AUTOPAUSE = 2,

            /// <summary>
            /// used to open txt file
            /// </summary>
            File = 3,
        }

        /// <summary>
        /// Gets or sets APPPATH - string.
        /// </summary>
        private string APPPATH = string.Empty;

        /// <summary>
        /// Gets or sets EXEPATH - string.
        /// </summary>
        private string EXEPATH = string.Empty;

        /// <summary>
        /// Gets or sets IBWINSERVERINI - string.
        /// </summary>
        private string IBWINSERVERINI = string.Empty;

        /// <summary>
        /// Gets or sets IBWINIDRIVEINI - string.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;

        /// <summary>
        /// Gets or sets ELMERAIDRIVE - string.
        /// </summary>
        private string ELMERAIDRIVE = string.Empty;

        /// <summary>
        /// Gets or sets IBCOMMON - string.
        /// </summary>
        private string IBCOMMON = string.Empty;

        /// <summary>
        /// Gets or sets OPENFILEPATH - string.
        /// </summary>
        private string OPENFILEPATH = string.Empty;

        /// <summary>
        /// Gets or sets APPID - string.
        /// </summary>
        private string APPID = string.Empty;

        /// <summary>
        /// Gets or sets BACKUP_LOCATION - string.
        /// </summary>
        private string BACKUP_LOCATION = string.Empty;

        /// <summary>
        /// variable to store setting map values.
        /// </summary>
        private Dictionary<string, string> SettingsMap;

        /// <summary>
        /// variable to store setting map file type.
        /// </summary>        
        private Dictionary<string, INIWriteType> INIType;

        /// <summary>
        /// constructor for ini read write class.
        /// </summary>
        /// <param name="apppath">apppath.</param>
        /// <param name="exepath">exepath.</param>
        public SettingsReadWrite(string apppath, string exepath)
        {
            // The two paths are passed to every Util built later. APPPATH is also the root of each
            // settings path, formed as APPPATH + IBCOMMON + "\\", optionally followed by the
            // username folder.
            this.APPPATH = apppath;
            this.EXEPATH = exepath;
            // File, section and file-name values come from the resource dictionary. This fixes,
            // for the lifetime of the instance, which INI files and which ELMERAIDRIVE section
            // every read and write uses.
            this.IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            this.IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            this.ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            this.IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            this.OPENFILEPATH = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("openfilepath");
            // Both dictionaries must exist before LoadSettingsMap runs. If they were null, its
            // first Add would throw, its catch would swallow the error, and every later table
            // lookup would fail.
            this.SettingsMap = new Dictionary<string, string>();
            this.INIType = new Dictionary<string, INIWriteType>();
            // APPID gates the MPC name paths. "1" enables the dedup bucket update on write, and
            // "4" switches the MPC name read to the MIRROR check.
            this.APPID = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");
            // BACKUP_LOCATION names a file in the user folder. It is read for the MPC name when
            // APPID is "4" and MIRROR is "0".
            this.BACKUP_LOCATION = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackupLocation");

            // The tables are filled once per instance, and all four read and write methods depend
            // on them.
            this.LoadSettingsMap();
        }

        /// <summary>
        /// Loads all default settings key map into memory.
        /// </summary>
        private void LoadSettingsMap()
        {
            // One try covers all the Adds. A duplicate key makes Dictionary.Add throw, and the
            // swallowed exception leaves that entry and every later one missing. Later INIType
            // lookups in the callers would then fail inside their own try blocks.
            try
            {
                //// INI Common
                this.SettingsMap.Add("chk_cdp", "CDPCHECKED");
                // SettingsMap keys are the remote property names found in the packed string and
                // the JSON; its values are INI key names. Its 26 entries also fix the set of
                // attributes that the read methods produce.
                this.SettingsMap.Add("cmb_cdp", "CDPFREQ");
                this.SettingsMap.Add("cmb_7dayalert", "NoofDays");
                this.SettingsMap.Add("chk_7dayalert", "SchAlert");
                this.SettingsMap.Add("chk_pwroff", "SHUTDOWN");
                this.SettingsMap.Add("chk_wake", "SLEEPMODE");
                this.SettingsMap.Add("chk_asksave", "RESTORELOC");
                this.SettingsMap.Add("chk_blockprf", "SingleProfile");
                this.SettingsMap.Add("chk_update", "AutoUpdateStatus");
                this.SettingsMap.Add("chk_autopause", "AUTOPAUSECHECK");
                this.SettingsMap.Add("slide_pcuse", "BANDWIDTHPAUSE");
                this.SettingsMap.Add("slide_pcnotuse", "PCNOTINUSE");
                this.SettingsMap.Add("slide_throttle", "BANDWIDTHTHROT");
                // FullExclude, PartialExclude and MPCName are not plain INI keys. The write and
                // read methods handle them through the exclude-list and computer-name helpers
                // instead of WriteUserProfile and ReadUserProfile.
                this.SettingsMap.Add("lst_fullexclude", "FullExclude");
                this.SettingsMap.Add("lst_partexclude", "PartialExclude");
                this.SettingsMap.Add("txt_mpc", "MPCName");
                // The failure percentages, the auto backup pair and VerifySelectionDuration are
                // Server kind below, so they live in each user's own INI rather than the shared
                // one.
                this.SettingsMap.Add("fail_val", "FailPercentValue");
                this.SettingsMap.Add("ignore_accesserr", "IGNOREPROTECTIONERRORS");
                this.SettingsMap.Add("chk_cdpDelay", "AUTO_BKP_ENABLED");
                this.SettingsMap.Add("cmb_cdpDelay", "AUTO_BKP_INTERVAL");
                this.SettingsMap.Add("verify_bkset", "VerifySelectionDuration");
                this.SettingsMap.Add("notify_missing", "FailPercentForMissing");
                this.SettingsMap.Add("missing_val", "FailPercentValueForMissing");
                this.SettingsMap.Add("chk_multiupld", "MULTIENGINE");
                this.SettingsMap.Add("check_opnbkp", "USEVSS");
                this.SettingsMap.Add("chk_noti", "MSPALERTBLOCK");

                // INIType is keyed by INI key name, not remote name. Every value added to
                // SettingsMap above has an entry here, so the INIType indexer used by the write
                // and read methods finds each mapped key.
                this.INIType.Add("CDPCHECKED", INIWriteType.Common);
                this.INIType.Add("CDPFREQ", INIWriteType.Common);
                // Server entries are written to IBWINSERVERINI inside the username folder, so two
                // users can hold different values for the same key.
                this.INIType.Add("SchAlert", INIWriteType.Server);
                this.INIType.Add("SHUTDOWN", INIWriteType.Common);
                this.INIType.Add("SLEEPMODE", INIWriteType.Common);
                this.INIType.Add("RESTORELOC", INIWriteType.Common);
                // SingleProfile is typed Common, but each write and read method tests for it by
                // name first. Its value is converted between a 0/1 flag and a profile name before
                // it is stored.
                this.INIType.Add("SingleProfile", INIWriteType.Common);
                this.INIType.Add("NoofDays", INIWriteType.Server);
                this.INIType.Add("AutoUpdateStatus", INIWriteType.Common);
                this.INIType.Add("AUTOPAUSECHECK", INIWriteType.Common);
                // The AUTOPAUSE entries go to a section named after the enum member, not to the
                // ELMERAIDRIVE section used by the Common entries.
                this.INIType.Add("PCNOTINUSE", INIWriteType.AUTOPAUSE);
                this.INIType.Add("BANDWIDTHPAUSE", INIWriteType.AUTOPAUSE);
                // BANDWIDTHTHROT keeps its unrenamed name in this table. The write and read
                // methods switch it to BANDWIDTH just before calling WriteUserProfile or
                // ReadUserProfile.
                this.INIType.Add("BANDWIDTHTHROT", INIWriteType.Common);
                this.INIType.Add("FullExclude", INIWriteType.File);
                this.INIType.Add("PartialExclude", INIWriteType.File);
                this.INIType.Add("MPCName", INIWriteType.File);
                this.INIType.Add("FailPercentValue", INIWriteType.Server);
                this.INIType.Add("IGNOREPROTECTIONERRORS", INIWriteType.Common);
                this.INIType.Add("AUTO_BKP_ENABLED", INIWriteType.Server);
                this.INIType.Add("AUTO_BKP_INTERVAL", INIWriteType.Server);
                this.INIType.Add("VerifySelectionDuration", INIWriteType.Server);
                this.INIType.Add("FailPercentForMissing", INIWriteType.Server);
                this.INIType.Add("FailPercentValueForMissing", INIWriteType.Server);
                this.INIType.Add("MULTIENGINE", INIWriteType.Common);
                this.INIType.Add("USEVSS", INIWriteType.Common);
                this.INIType.Add("MSPALERTBLOCK", INIWriteType.Server);
            }
            catch (Exception)
            {
                // skip
            }
        }

        /// <summary>
        /// write the settings to ini file.
        /// </summary>
        /// <param name="settings">Json packed data.</param>
        /// <param name="username">username.</param>
        /// <param name="profileName">backup set name.</param>
        /// <param name="bCallfromMasterChannel">true, if call from master channel</param>
        internal void WriteJsontoINI(Dictionary<string, string> settings, string username, string profileName, bool bCallfromMasterChannel)
        {
            // A fresh Util is built for each call, scoped to profileName, and every file write
            // below goes through it.
            IDComponent.Utility.Util _UTIL = new IDComponent.Utility.Util(this.APPPATH, this.EXEPATH, profileName);
            try
            {
                // A null or empty dictionary writes nothing, and the lock settings are not read in
                // that case.
                if (settings == null || settings.Count <= 0)
                {
                    return;
                }

                // The lock string is read once per call and then carried through the whole loop.
                string _settingsLockValue = _UTIL.GetRemoteManageLockSettings(username);

                //// convert json to ini format using key mapping dictionary
                foreach (KeyValuePair<string, string> item in settings.Where(item => !string.IsNullOrEmpty(item.Value)).ToList())
                {
                    //// [REMOTEMANAGE].{KEY} = {VALUE}
                    if (this.SettingsMap.ContainsKey(item.Key))
                    {
                        // The Where filter dropped entries with a null or empty value, so on this
                        // path a blank setting never clears a stored value. Keys absent from
                        // SettingsMap are ignored.
                        string _key = item.Key, _iniKeyName, _iniValue;
                        _iniKeyName = this.SettingsMap[_key];
                        // This is the same value as item.Value, already known to be non-empty.
                        _iniValue = settings[_key].ToString();

                        // Calls from the master channel bypass the locks and write every mapped
                        // setting.
                        if (!bCallfromMasterChannel)
                        {
                            // Only keys listed in LockBitInfo can be locked. LockBitInfo gives the
                            // index of the key's character in the lock string, and a '1' there
                            // skips this one setting while the loop continues.
                            if (RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo.ContainsKey(_key))
                            {
                                // The lock string goes through CheckLockBitIndex before it is
                                // indexed. The returned string replaces the stored one, so later
                                // keys see any change it made.
                                _settingsLockValue = RemoteManagement.RemoteManageUtil.RemoteUtil.CheckLockBitIndex(_settingsLockValue, _key);
                                if (_settingsLockValue[RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo[_key]] == '1')
                                {
                                    continue;
                                }
                            }
                        }

                        // SingleProfile is stored in the shared INI as a profile name. "0" becomes
                        // empty, "1" becomes profileName, and any other value is passed through
                        // unchanged. For example, "1" with profile "Docs" writes
                        // SingleProfile=Docs.
                        if (_iniKeyName.ToLowerInvariant() == "singleprofile")
                        {
                            if (_iniValue == "0")
                            {
                                _iniValue = string.Empty;
                            }
                            else if (_iniValue == "1")
                            {
                                _iniValue = profileName;
                            }

                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "SingleProfile", _iniValue);
                        }
                        else if ((_key.ToLowerInvariant() == "writeintofile"))
                        {
                            if (_iniKeyName == "txt_openfile")
                            {
                                _UTIL.WriteFile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.OPENFILEPATH, _iniValue, System.Text.Encoding.Unicode);
                            }
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.File)
                        {
                            // Exclude lists go to WriteExcludeItems with false for the full list
                            // and true for the partial list, after surrounding whitespace is
                            // trimmed.
                            if (_iniKeyName.ToLowerInvariant() == "fullexclude")
                            {
                                _UTIL.WriteExcludeItems(false, _iniValue.Trim());
                            }
                            else if (_iniKeyName.ToLowerInvariant() == "partialexclude")
                            {
                                _UTIL.WriteExcludeItems(true, _iniValue.Trim());
                            }
                            else if (_iniKeyName.ToLowerInvariant() == "mpcname")
                            {
                                // A whitespace-only name passes the earlier empty filter, so this
                                // trimmed check is what stops a blank computer name. Every target
                                // below receives the name trimmed and upper-cased; for example, "
                                // pc-01 " becomes "PC-01".
                                if (!string.IsNullOrEmpty(_iniValue.Trim()))
                                {
                                    // The new name is applied in sequence: IBMPC.txt in the user
                                    // folder, SetCompName, the server operations manager for this
                                    // profile, then the local DB XML.
                                    _UTIL.WriteFile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", "IBMPC.txt", _iniValue.Trim().ToUpper(), System.Text.Encoding.Unicode);
                                    _UTIL.SetCompName(username, _iniValue.Trim().ToUpper(), true);
                                    ServerOperationsManager.Instance.UpdateMPCName(profileName, _iniValue.Trim().ToUpper());

                                    //// backup location
                                    string _bkpLoc = _UTIL.GetPortablePath(_UTIL.APPDATA_PATH) + username + "\\";
                                    // ServerRoot comes from the user's device info. _bkpLoc is the
                                    // portable APPDATA_PATH plus the username folder; both are
                                    // passed along with the new name.
                                    _UTIL.UpdateMPCNameInLocalDBXML(_UTIL.GetDeviceInfo(username).ServerRoot, _bkpLoc, username, _iniValue.Trim().ToUpper());

                                    //// To update MPC name remotely when Dedup = ON
                                    if (this.APPID == "1")
                                    {
                                        // The bucket update runs only when APPID is "1" and the
                                        // user is a dedup server user. Its result is only traced,
                                        // so a false return does not stop the remaining settings.
                                        if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username))
                                        {
                                            IDComponent.BackupRestore.BucketCreationError _bcError = new IDComponent.BackupRestore.BucketCreationError();
                                            IDComponent.BackupRestore.BucketManagement _BKManagement = new IDComponent.BackupRestore.BucketManagement(profileName);
                                            bool _bRetVal = _BKManagement.UpdateMPCName(username, _iniValue.Trim().ToUpper(), ref _bcError);
                                            RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("RM NickUpdate-Status : " + _bRetVal);
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.Common)
                        {
                            // The remote name slide_throttle maps to BANDWIDTHTHROT, but the value
                            // is stored under BANDWIDTH, which is the key the read methods look
                            // up.
                            if (_iniKeyName == "BANDWIDTHTHROT")
                            {
                                _iniKeyName = "BANDWIDTH";
                            }

                            // Common settings go to the shared IBWINIDRIVEINI file under the
                            // ELMERAIDRIVE section, so they apply to all users.
                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, _iniKeyName, _iniValue);
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.Server)
                        {
                            // Server settings are per user: the path includes the username folder,
                            // so each user has a separate IBWINSERVERINI.
                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, _iniKeyName, _iniValue);
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.AUTOPAUSE)
                        {
                            // The section name is the enum member's name. Renaming that member
                            // would move these keys to another section on both the write and the
                            // read side.
                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, SettingsReadWrite.INIWriteType.AUTOPAUSE.ToString(), _iniKeyName, _iniValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole loop. Settings already handled stay written, the
                // rest are skipped, and only the message is traced.
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("WritetoINI: " + ex.Message);
            }
        }

        /// <summary>
        /// write the settings to ini file.
        /// </summary>
        /// <param name="data">packed data.</param>
        /// <param name="username">username.</param>
        public void WritetoINI(string data, string username, string profilename, bool bCallfromMasterChannel)
        {
            // Uses the same routing as WriteJsontoINI, but the input is one packed attribute
            // string instead of a dictionary.
            IDComponent.Utility.Util _UTIL = new IDComponent.Utility.Util(this.APPPATH, this.EXEPATH, profilename);
            try
            {
                // A null or empty string writes nothing.
                if (string.IsNullOrEmpty(data))
                {
                    return;
                }

                string _settingsLockValue = _UTIL.GetRemoteManageLockSettings(username);

                //// loop the map to retrieve ini key names
                //// eg;<item chk_cdp="No" cmb_cdp="3" cmb_7dayalert="7" chk_7dayalert="No" chk_pwroff="Yes" chk_wake="Yes" chk_asksave="No" chk_blockprf="Yes" chk_update="No" chk_autopause="Yes" slide_pcuse="40" slide_pcnotuse="5" slide_throttle="32" />
                foreach (KeyValuePair<string, string> item in this.SettingsMap)
                {
                    //// [REMOTEMANAGE].{KEY} = {VALUE}
                    if (data.Contains(item.Key))
                    {
                        // The loop walks SettingsMap rather than the input. data.Contains is a
                        // plain substring test: "chk_cdp" also matches when only chk_cdpDelay is
                        // present, and the value then depends on what GetAttributeValue finds for
                        // chk_cdp=".
                        string _key = item.Key, _iniKeyName, _iniValue;
                        _iniKeyName = this.SettingsMap[_key];
                      
                        // Unlike the dictionary path, there is no empty-value filter here.
                        // Whatever GetAttributeValue returns, including an empty string, is passed
                        // on to the writers below.
                        _iniValue = IDComponent.Utility.Util.GetAttributeValue(_key + "=\"", data);

                        // As in WriteJsontoINI, the lock string is consulted only for calls that
                        // do not come from the master channel. A '1' at the key's LockBitInfo
                        // index skips the setting.
                        if (!bCallfromMasterChannel)
                        {
                            if (RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo.ContainsKey(_key))
                            {
                                _settingsLockValue = RemoteManagement.RemoteManageUtil.RemoteUtil.CheckLockBitIndex(_settingsLockValue, _key);
                                if (_settingsLockValue[RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo[_key]] == '1')
                                {
                                    continue;
                                }
                            }
                        }

                        // The SingleProfile flag is converted the same way as in WriteJsontoINI,
                        // here using profilename.
                        if (_iniKeyName.ToLowerInvariant() == "singleprofile")
                        {
                            if (_iniValue == "0")
                            {
                                _iniValue = string.Empty;
                            }
                            else if (_iniValue == "1")
                            {
                                _iniValue = profilename;
                            }

                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "SingleProfile", _iniValue);
                        }
                        else if ((_key.ToLowerInvariant() == "writeintofile"))
                        {
                            if (_iniKeyName == "txt_openfile")
                            {
                                _UTIL.WriteFile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.OPENFILEPATH, _iniValue, System.Text.Encoding.Unicode);
                            }
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.File)
                        {
                            // False selects the full exclude list and true the partial one,
                            // matching the read side.
                            if (_iniKeyName.ToLowerInvariant() == "fullexclude")
                            {
                                _UTIL.WriteExcludeItems(false, _iniValue.Trim());
                            }
                            else if (_iniKeyName.ToLowerInvariant() == "partialexclude")
                            {
                                _UTIL.WriteExcludeItems(true, _iniValue.Trim());
                            }
                            else if (_iniKeyName.ToLowerInvariant() == "mpcname")
                            {
                                // Only a non-blank name is applied, so an empty attribute leaves
                                // the stored computer name unchanged.
                                if (!string.IsNullOrEmpty(_iniValue.Trim()))
                                {
                                    _UTIL.WriteFile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", "IBMPC.txt", _iniValue.Trim().ToUpper(), System.Text.Encoding.Unicode);
                                    _UTIL.SetCompName(username, _iniValue.Trim().ToUpper(), true);
                                    ServerOperationsManager.Instance.UpdateMPCName(profilename, _iniValue.Trim().ToUpper());
                                    //// backup location
                                    string _bkpLoc = _UTIL.GetPortablePath(_UTIL.APPDATA_PATH) + username + "\\";
                                    _UTIL.UpdateMPCNameInLocalDBXML(_UTIL.GetDeviceInfo(username).ServerRoot, _bkpLoc, username, _iniValue.Trim().ToUpper());

                                    //// To update MPC name remotely when Dedup = ON
                                    if (this.APPID == "1")
                                    {
                                        // The dedup bucket rename happens only for APPID "1" dedup
                                        // users, and its result is only traced.
                                        if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username))
                                        {
                                            IDComponent.BackupRestore.BucketCreationError _bcError = new IDComponent.BackupRestore.BucketCreationError();
                                            IDComponent.BackupRestore.BucketManagement _BKManagement = new IDComponent.BackupRestore.BucketManagement(profilename);
                                            bool _bRetVal = _BKManagement.UpdateMPCName(username, _iniValue.Trim().ToUpper(), ref _bcError);
                                            RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("RM NickUpdate-Status : " + _bRetVal);
                                        }
                                    }
                                }
                            }
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.Common)
                        {
                            // The value is stored under BANDWIDTH, which is the key the read
                            // methods use.
                            if (_iniKeyName == "BANDWIDTHTHROT")
                            {
                                _iniKeyName = "BANDWIDTH";
                            }

                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, _iniKeyName, _iniValue);
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.Server)
                        {
                            // The per-user INI path is built from the username folder.
                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, _iniKeyName, _iniValue);
                        }
                        else if (this.INIType[_iniKeyName] == INIWriteType.AUTOPAUSE)
                        {
                            _UTIL.WriteUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, SettingsReadWrite.INIWriteType.AUTOPAUSE.ToString(), _iniKeyName, _iniValue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure stops processing of the remaining map entries and is only traced.
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("WritetoINI: " + ex.Message);
            }
        }

        /// <summary>
        /// to get all the ini values in packed string format,
        /// this reads the ini values and packs to an xml.
        /// </summary>
        /// <param name="username">username.</param>
        /// <returns>packed string.</returns>
        public string ReadAllINIvalue(string username, string profilename)
        {
            // The result starts as "<item ", and each setting appends a space plus key="value".
            // The output therefore has two spaces after item, e.g. <item  chk_cdp="1" cmb_cdp="3"
            // ... />.
            string _item = "<item ";

            // Reads go through a Util scoped to profilename, which also supplies ApplicationId for
            // the partial exclude default.
            IDComponent.Utility.Util _UTIL = new IDComponent.Utility.Util(this.APPPATH, this.EXEPATH, profilename);
            try
            {
                string _value = string.Empty;
                string _key = string.Empty;

                //// loop the map to retrieve ini key names
                foreach (var item in this.SettingsMap)
                {
                    //// _value variable used for remote manage property
                    _value = string.Empty;

                    //// _key used for INI Key name
                    _key = item.Value;

                    //// full exclude option starts
                    if (_key.ToLowerInvariant() == "fullexclude")
                    {
                        //// written in seperate ini so read it seperately
                        if (!File.Exists(this.APPPATH + this.IBCOMMON + "\\ExcludeOption.txt"))
                        {
                            // When ExcludeOption.txt is absent from the common folder, the full
                            // exclude list falls back to the profile's defaults from
                            // GetDefaultExcludeFolders_RM. Otherwise the saved list is read.
                            _value = _UTIL.GetDefaultExcludeFolders_RM(profilename);
                        }
                        else
                        {
                            _value = _UTIL.ReadExcludeItems(false);
                        }

                        //// playing with special character while networking, causes error during parsing.
                        _value = _value.Replace("&", "&amp;");
                        // The ampersand must be escaped first. Otherwise the & inside &apos; would
                        // itself become &amp;apos;.
                        _value = _value.Replace("'", "&apos;");
                    }
                    //// full exclude option ends
                    //// partial exclude option starts
                    else if (_key.ToLowerInvariant() == "partialexclude")
                    {
                        //// written in seperate ini so read it seperately
                        if (!File.Exists(this.APPPATH + this.IBCOMMON + "\\ExcludeWldFld.txt"))
                        {
                            // When ExcludeWldFld.txt is absent, the default partial list depends
                            // on ApplicationId. "1" or "2" gives one literal, "3" or "4" another,
                            // and any other ID leaves the value empty.
                            if (_UTIL.ApplicationId == "1" || _UTIL.ApplicationId == "2")
                            {
                                _value = "BriveDorLocal\\1\\r";
                            }
                            else if (_UTIL.ApplicationId == "3" || _UTIL.ApplicationId == "4")
                            {
                                _value = "ElmeRaLocal\\1\\r";
                            }
                        }
                        else
                        {
                            // The saved partial list is read with the true flag, matching
                            // WriteExcludeItems(true) on the write side.
                            _value = _UTIL.ReadExcludeItems(true);
                        }

                        //// playing with special character while networking, causes error during parsing.
                        _value = _value.Replace("&", "&amp;");
                        // Only & and ' are escaped, and only for the two exclude lists. All other
                        // values are inserted into the double-quoted attribute as read.
                        _value = _value.Replace("'", "&apos;");
                    }
                    //// partial exclude option ends
                    else if (this.INIType[_key] == INIWriteType.Common)
                    {
                        // BANDWIDTHTHROT is read from the BANDWIDTH key, the name the write
                        // methods store it under.
                        if (_key == "BANDWIDTHTHROT")
                        {
                            _key = "BANDWIDTH";
                        }

                        // ReadUserProfile fills _value by ref. It starts as the empty string set
                        // at the top of each iteration.
                        _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, _key, ref _value);

                        // The stored text is split on "<<" and compared case-insensitively with
                        // profilename, giving "1" if the profile is listed and "0" otherwise. For
                        // example, "Docs<<Photos" with profile "photos" yields "1", and an empty
                        // value yields "0".
                        if (_key.ToLowerInvariant() == "singleprofile")
                        {
                            string[] _values = _value.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                            _value = "0";

                            if (_values.Length > 0)
                            {
                                foreach (string val in _values)
                                {
                                    if (val.ToLowerInvariant() == profilename.ToLowerInvariant())
                                    {
                                        _value = "1";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (this.INIType[_key] == INIWriteType.Server)
                    {
                        // Server keys are read from the user's own IBWINSERVERINI, the file the
                        // write methods update.
                        _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, _key, ref _value);
                    }
                    else if (this.INIType[_key] == INIWriteType.AUTOPAUSE)
                    {
                        // These keys are read from the AUTOPAUSE section of the shared INI,
                        // matching the write side.
                        _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, SettingsReadWrite.INIWriteType.AUTOPAUSE.ToString(), _key, ref _value);
                    }
                    //// MPC Name
                    else if (this.INIType[_key] == INIWriteType.File)
                    {
                        // For APPID "4", MIRROR is read from the user's server INI. "0" reads the
                        // file named by BACKUP_LOCATION from the user folder, while any other
                        // MIRROR value, including empty, uses GetCompName, as every other APPID
                        // does.
                        if (_key.ToLowerInvariant() == "mpcname")
                        {
                            ////mirror ON
                            if (this.APPID == "4")
                            {
                                string _val = string.Empty;
                                _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, "MIRROR", ref _val);
                                if (_val.Trim() == "0")
                                {
                                    _UTIL.Read_File(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.BACKUP_LOCATION, ref _value);
                                }
                                else
                                {
                                    _value = _UTIL.GetCompName(username);
                                }
                            }
                            else
                            {
                                _value = _UTIL.GetCompName(username);
                            }
                        }
                    }

                    // Each SettingsMap entry adds exactly one attribute named by its remote
                    // property name. A key no branch fills, such as PartialExclude with an
                    // unlisted ApplicationId, still appears with an empty value.
                    _item += string.Format(" {0}=\"{1}\"", item.Key, _value);
                }

                // The closing "/>" is added only after the loop finishes. If an exception is
                // caught, the partial string is returned without it.
                _item += "/>";
            }
            catch (Exception ex)
            {
                // Failures are traced and swallowed, so the caller always gets a string back.
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ReadAllINIvalue: " + ex.Message);
            }

            return _item;
        }

        /// <summary>
        /// to get all the ini values as a json object,
        /// this reads the ini values and packs them by remote manage property name.
        /// </summary>
        /// <param name="username">username.</param>
        /// <returns>json object.</returns>
        public JObject ConvertAllINIvalueToJson(string username, string profilename)
        {
            // Collects the same values as ReadAllINIvalue, but in a dictionary keyed by remote
            // property name instead of an attribute string.
            IDictionary<string, string> _data = new Dictionary<string, string>();

            // The Util is scoped to profilename, as in ReadAllINIvalue, and supplies ApplicationId
            // for the partial exclude default.
            IDComponent.Utility.Util _UTIL = new IDComponent.Utility.Util(this.APPPATH, this.EXEPATH, profilename);
            try
            {
                string _value = string.Empty;
                string _key = string.Empty;

                //// loop the map to retrieve ini key names
                foreach (var item in this.SettingsMap)
                {
                    //// _value variable used for remote manage property
                    _value = string.Empty;

                    //// _key used for INI Key name
                    _key = item.Value;

                    //// full exclude option starts
                    if (_key.ToLowerInvariant() == "fullexclude")
                    {
                        //// written in seperate ini so read it seperately
                        if (!File.Exists(this.APPPATH + this.IBCOMMON + "\\ExcludeOption.txt"))
                        {
                            // Uses the same full exclude fallback as ReadAllINIvalue: defaults
                            // when ExcludeOption.txt is absent, the saved list otherwise.
                            _value = _UTIL.GetDefaultExcludeFolders_RM(profilename);
                        }
                        else
                        {
                            _value = _UTIL.ReadExcludeItems(false);
                        }

                        //// playing with special character while networking, causes error during parsing.
                        _value = _value.Replace("&", "&amp;");
                        // The &amp; and &apos; escapes are kept even though the result is JSON, so
                        // consumers receive the escaped text.
                        _value = _value.Replace("'", "&apos;");
                    }
                    //// full exclude option ends
                    //// partial exclude option starts
                    else if (_key.ToLowerInvariant() == "partialexclude")
                    {
                        //// written in seperate ini so read it seperately
                        if (!File.Exists(this.APPPATH + this.IBCOMMON + "\\ExcludeWldFld.txt"))
                        {
                            // The default partial list is chosen by ApplicationId; other IDs leave
                            // it empty.
                            if (_UTIL.ApplicationId == "1" || _UTIL.ApplicationId == "2")
                            {
                                _value = "BriveDorLocal\\1\\r";
                            }
                            else if (_UTIL.ApplicationId == "3" || _UTIL.ApplicationId == "4")
                            {
                                _value = "ElmeRaLocal\\1\\r";
                            }
                        }
                        else
                        {
                            _value = _UTIL.ReadExcludeItems(true);
                        }

                        //// playing with special character while networking, causes error during parsing.
                        _value = _value.Replace("&", "&amp;");
                        _value = _value.Replace("'", "&apos;");
                    }
                    //// partial exclude option ends
                    else if (this.INIType[_key] == INIWriteType.Common)
                    {
                        // The value is read under BANDWIDTH, where the write methods store it.
                        if (_key == "BANDWIDTHTHROT")
                        {
                            _key = "BANDWIDTH";
                        }

                        _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, _key, ref _value);

                        // SingleProfile becomes "1" or "0" by the same "<<" split and
                        // case-insensitive match used in ReadAllINIvalue.
                        if (_key.ToLowerInvariant() == "singleprofile")
                        {
                            string[] _values = _value.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                            _value = "0";

                            if (_values.Length > 0)
                            {
                                foreach (string val in _values)
                                {
                                    if (val.ToLowerInvariant() == profilename.ToLowerInvariant())
                                    {
                                        _value = "1";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (this.INIType[_key] == INIWriteType.Server)
                    {
                        // Server keys are read from the per-user IBWINSERVERINI.
                        _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, _key, ref _value);
                    }
                    else if (this.INIType[_key] == INIWriteType.AUTOPAUSE)
                    {
                        _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, SettingsReadWrite.INIWriteType.AUTOPAUSE.ToString(), _key, ref _value);
                    }
                    //// MPC Name
                    else if (this.INIType[_key] == INIWriteType.File)
                    {
                        // MPCName uses the same MIRROR check for APPID "4" as ReadAllINIvalue.
                        if (_key.ToLowerInvariant() == "mpcname")
                        {
                            ////mirror ON
                            if (this.APPID == "4")
                            {
                                string _val = string.Empty;
                                _UTIL.ReadUserProfile(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, "MIRROR", ref _val);

                                if (_val.Trim() == "0")
                                {
                                    _UTIL.Read_File(this.APPPATH + this.IBCOMMON + "\\" + username + "\\", this.BACKUP_LOCATION, ref _value);
                                }
                                else
                                {
                                    _value = _UTIL.GetCompName(username);
                                }
                            }
                            else
                            {
                                _value = _UTIL.GetCompName(username);
                            }
                        }
                    }
                    // SettingsMap keys are unique, so Add never meets a duplicate, and each entry
                    // yields exactly one JSON property.
                    _data.Add(item.Key, _value);
                }
            }
            catch (Exception ex)
            {
                // On failure, the properties collected so far are still returned.
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ReadAllINIvalue: " + ex.Message);
            }

            // JObject.FromObject turns the dictionary into an object with one string property per
            // entry.
            return JObject.FromObject(_data);
        }
    }
}
