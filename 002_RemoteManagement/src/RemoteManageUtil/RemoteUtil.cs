/*
 * Static helpers for remote management. They look up the lock bit of each setting, report account
 * status and alerts from a user's profile, read the schedule file, and wrap or unwrap the Base64
 * JSON envelope used for channel messages. The static constructor loads the folder, ini and drive
 * resource names once per process, and every profile read builds its path from them.
 * ParseDataToWrite and ParseReadData are the two ends of the channel format. Outbound content goes
 * into WriteChannelDetails, is serialized and Base64-encoded. Inbound text is decoded and
 * deserialized into ReadChannelDetails. Most methods catch exceptions, log them through
 * RemoteLog.Write_Trace and return a default value.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using IDComponent;
using IDComponent.Utility;


namespace RemoteManagement.RemoteManageUtil
{
    public class RemoteUtil
    {
        private static string IBCOMMON = string.Empty;
        private static string IBWINSERVERINI = string.Empty;
        private static string IBWINIDRIVEINI = string.Empty;
        private static string ELMERAIDRIVE = string.Empty;
        private static string SCHDATAFILE = string.Empty;
        /// <summary>
        /// Maps a setting key to a character position in the user's lock string. Several keys share
        /// a position, for example chk_autopause and the three slide_ settings all use 6.
        /// </summary>
        private static Dictionary<string, int> lockBitInfo;
        private static bool _IsOldAPI = false;
        private static bool _isWebSock = false;
        private static bool _IsDataPropagated = false;

        /// <summary>
        /// Runs once, before the first use of any static member, so the resource names and the lock
        /// map are ready before any method builds a path or indexes a lock string.
        /// </summary>
        static RemoteUtil()
        {
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            SCHDATAFILE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");

            // The positions used are 0–19, 29, 30 and 34. A lock string must therefore be at least
            // 35 characters long before every key can be checked.
            lockBitInfo = new Dictionary<string, int>();
            lockBitInfo.Add("chk_cdp", 0);
            lockBitInfo.Add("cmb_cdp", 0);
            lockBitInfo.Add("cmb_7dayalert", 1);
            lockBitInfo.Add("chk_7dayalert", 1);
            lockBitInfo.Add("chk_pwroff", 2);
            lockBitInfo.Add("chk_wake", 3);
            lockBitInfo.Add("chk_asksave", 4);
            lockBitInfo.Add("chk_update", 5);
            lockBitInfo.Add("chk_autopause", 6);
            lockBitInfo.Add("slide_pcuse", 6);
            lockBitInfo.Add("slide_pcnotuse", 6);
            lockBitInfo.Add("slide_throttle", 6);
            lockBitInfo.Add("lst_fullexclude", 9);
            lockBitInfo.Add("lst_partexclude", 9);
            lockBitInfo.Add("Default BackupSet", 7);
            lockBitInfo.Add("LocalBackupSet", 8);
            lockBitInfo.Add("dnxttrftime", 10);
            lockBitInfo.Add("dfreq", 11);
            lockBitInfo.Add("dcutoff", 12);
            lockBitInfo.Add("demail", 13);
            lockBitInfo.Add("dmailnoti", 13);
            lockBitInfo.Add("lnxttrftime", 16);
            lockBitInfo.Add("lfreq", 17);
            lockBitInfo.Add("lcutoff", 18);
            lockBitInfo.Add("lemail", 19);
            lockBitInfo.Add("lmailnoti", 19);
            lockBitInfo.Add("desknoti", 14);
            lockBitInfo.Add("misssch", 15);
            lockBitInfo.Add("notify_missing", 29);
            lockBitInfo.Add("chk_multiupld", 30);
            lockBitInfo.Add("check_opnbkp", 34);
        }

        /// <summary>
        /// Returns the same dictionary instance the class uses itself, so a change made through
        /// this property affects all later lock lookups.
        /// </summary>
        public static Dictionary<string, int> LockBitInfo
        {
            get { return RemoteUtil.lockBitInfo; }
        }

        public static bool RunOldAPI
        {
            get { return _IsOldAPI; }
            set { _IsOldAPI = value; }
        }

        public static bool UseHttps { get; set; }

        public static bool IsDataPropagated
        {
            get { return _IsDataPropagated; }
            set { _IsDataPropagated = value; }
        }

        /// <summary>
        /// Pads lockVal with '0' until its length is greater than the key's position. For example,
        /// "101" with chk_wake (3): the length 3 is &lt;= 3, lenVal is 0, one '0' is appended, and
        /// the result is "1010". Strings that are already long enough come back unchanged. An
        /// unknown key throws KeyNotFoundException, which is not caught here.
        /// </summary>
        public static string CheckLockBitIndex(string lockVal, string key)
        {
            StringBuilder tempStr = new StringBuilder(lockVal);
            if (tempStr.Length <= LockBitInfo[key])
            {
                int lenVal = LockBitInfo[key] - tempStr.Length;
                tempStr.Append('0', lenVal + 1);
            }
            return tempStr.ToString();
        }

        /// <summary>
        /// Returns a random entry. Next's upper bound is exclusive, so any index from 0 to Length-1
        /// can be chosen. An empty array throws at randomArray[0], before the try.
        /// </summary>
        public static string GetAPICommand(String[] randomArray)
        {
            string getCommand = randomArray[0];
            try
            {
                Random rnd = new Random();
                int ind = rnd.Next(0, randomArray.Length);
                getCommand = randomArray[ind];
                return getCommand;
            }
            catch { }
            return getCommand;
        }

        /// <summary>
        /// Only the code 1000 means no restart. Every other value, including 0 and negative
        /// numbers, returns true.
        /// </summary>
        public static bool IsRestartRequired(int code)
        {
            try
            {
                if (code.ToString() == "1000")
                    return false;
                return true;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Reads the user's lock string and returns true when the character at the key's position
        /// is '1'. An unknown key, a lock string too short for the position, or any other failure
        /// returns false, so a setting counts as unlocked unless the bit is set.
        /// </summary>
        public static bool IsLocked(string APPPATH, string EXEPATH, string username, string key)
        {
            try
            {
                IDComponent.Utility.Util Utilobj = new IDComponent.Utility.Util(APPPATH, EXEPATH);
                string lockSetting = Utilobj.GetRemoteManageLockSettings(username);
                if (LockBitInfo.ContainsKey(key))
                    return (lockSetting[LockBitInfo[key]] == '1');
            }
            catch
            {}
            return false;
        }

        /// <summary>
        /// Lower-cases the name before parsing, so it only matches enum members spelled in
        /// lowercase. For example, "LOG" becomes "log", which is ChannelType.log. An unknown name
        /// throws ArgumentException to the caller.
        /// </summary>
        public static ChannelType GetChannelType(string type)
        {
            return (ChannelType)Enum.Parse(typeof(ChannelType), type.ToLowerInvariant());
        }

        /// <summary>
        /// Works out the status from two profile values, with later checks overriding earlier ones.
        /// It starts at "0". RemoteManage "0" gives "1". RemoteLogout "1" then gives "2". login "1"
        /// together with logout "1" gives "3". So login "0" with logout "1" ends as "2". Util is
        /// constructed outside the try, so a constructor failure reaches the caller.
        /// </summary>
        public static string GetAccStatus(string APPPATH, string EXEPATH, string username, string profilename)
        {
            string logout = string.Empty;
            string login = string.Empty;
            string accStatus = "0";
            IDComponent.Utility.Util Utilobj = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);
            try
            {
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref login);
                if (login == "0")
                    accStatus = "1";
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", ref logout);
                if (logout == "1")
                    accStatus = "2";
                if (login == "1" && logout == "1")
                    accStatus = "3";
            }
            catch { }
            return accStatus;
        }

        /// <summary>
        /// Builds newline-separated &lt;item type="..." errcode="..."/&gt; elements. Type 1 comes
        /// from LastBackupStatus: errcode is GetBackupError when its first character is '1',
        /// otherwise "0", and nothing is added when the status is empty. Type 2 adds 201 for
        /// desktopnotify "0", 202 for MISSEDBACKUP "0", and 203 when the schedule email is "no
        /// event". On an exception, the text built so far is returned.
        /// </summary>
        public static string GetAlerts(string APPPATH, string EXEPATH, string username, string profilename)
        {
            string sResult = string.Empty;
            IDComponent.Utility.Util Utilobj = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);
            string xmlstr = "<item type=\"{0}\" errcode=\"{1}\"/>" + Environment.NewLine;
            try
            {
                string LastBackupStatus = string.Empty;
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "LastBackupStatus", ref LastBackupStatus);
                int statusCode;
                if (!String.IsNullOrEmpty(LastBackupStatus))
                {
                    if (LastBackupStatus[0] == '1')
                    {
                        statusCode = Utilobj.GetBackupError(username);
                        sResult += string.Format(xmlstr, "1", statusCode.ToString());
                    }
                    else
                        sResult += string.Format(xmlstr, "1", "0");
                }

                string DesktopNotify = string.Empty;
                // These two values come from the common folder and IBWINIDRIVEINI, not from the
                // per-user folder used for LastBackupStatus.
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref DesktopNotify);
                if (DesktopNotify == "0")
                    sResult += string.Format(xmlstr, "2", "201");

                DesktopNotify = string.Empty;
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref DesktopNotify);
                if (DesktopNotify == "0")
                    sResult += string.Format(xmlstr, "2", "202");
                DesktopNotify = string.Empty;

                // GetSchParameters also returns "no event" when the file is empty, the user is not
                // listed, or the read fails, so each of those cases adds alert 203.
                string email = GetSchParameters(APPPATH, EXEPATH, username, "email");
                if (email == "no event")
                    sResult += string.Format(xmlstr, "2", "203");
            }
            catch (Exception ex) { RemoteLog.Write_Trace("GetAlerts: " + ex.Message); }
            return sResult;
        }

        /// <summary>
        /// Runs the same checks, in the same order, with the same codes as GetAlerts, but
        /// serializes them as a JSON array. For example:
        /// [{"type":"1","errcode":"0"},{"type":"2","errcode":"201"}]. With no alerts the result is
        /// "[]". If an exception stops it partway, the entries gathered so far are still
        /// serialized.
        /// </summary>
        public static string GetAlertsInJson(string APPPATH, string EXEPATH, string username, string profilename)
        {
            IDComponent.Utility.Util Utilobj = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);
            List<Dictionary<string, string>> sResult = new List<Dictionary<string, string>>();
            try
            {
                string LastBackupStatus = string.Empty;
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "LastBackupStatus", ref LastBackupStatus);
                int statusCode;
                if (!String.IsNullOrEmpty(LastBackupStatus))
                {
                    if (LastBackupStatus[0] == '1')
                    {
                        statusCode = Utilobj.GetBackupError(username);
                        sResult.Add(new Dictionary<string, string> { { "type", "1" }, { "errcode", statusCode.ToString() } });
                    }
                    else
                        sResult.Add(new Dictionary<string, string> { { "type", "1" }, { "errcode", "0" } });
                }

                string DesktopNotify = string.Empty;
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref DesktopNotify);
                if (DesktopNotify == "0")
                    sResult.Add(new Dictionary<string, string> { { "type", "2" }, { "errcode", "201" } });

                DesktopNotify = string.Empty;
                Utilobj.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref DesktopNotify);
                if (DesktopNotify == "0")
                    sResult.Add(new Dictionary<string, string> { { "type", "2" }, { "errcode", "202" } });

                DesktopNotify = string.Empty;
                string email = GetSchParameters(APPPATH, EXEPATH, username, "email");
                if (email == "no event")
                    sResult.Add(new Dictionary<string, string> { { "type", "2" }, { "errcode", "203" } });
            }
            catch (Exception ex) { RemoteLog.Write_Trace("GetAlerts: " + ex.Message); }
            return Newtonsoft.Json.JsonConvert.SerializeObject(sResult);
        }

        /// <summary>
        /// Reads the schedule file and splits it on both CR and LF with empty entries removed, so
        /// CRLF files produce no blank lines. It returns the attribute's value from the first
        /// "&lt;item" line whose uname equals username. Content of only one non-empty line fails
        /// the Length &gt; 1 test and yields "no event".
        /// </summary>
        private static string GetSchParameters(string apppath, string exepath, string username, string attribute)
        {
            string sResult = "no event";
            string content = string.Empty;
            IDComponent.Utility.Util Utilobj = new IDComponent.Utility.Util(apppath, exepath);
            try
            {
                Utilobj.Read_File(apppath + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref content);
                if (string.IsNullOrEmpty(content)) return sResult;
                string[] toProc = content.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (toProc.Length > 1)
                {
                    foreach (string item in toProc)
                    {
                        if (item.StartsWith("<item"))
                        {
                            string uName = IDComponent.Utility.Util.GetAttributeValue("uname=\"", item);
                            if (uName == username)
                            {
                                string mailRec = IDComponent.Utility.Util.GetAttributeValue((attribute + "=\""), item);
                                sResult = mailRec;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { RemoteLog.Write_Trace("GetSchParameters: " + ex.Message); }
            return sResult;
        }

        /// <summary>
        /// Wraps msg with the enum name as channeltype, and uses "dummy" as bid when bid is null or
        /// empty. The result is serialized to JSON and then Base64-encoded. Returns an empty string
        /// on failure. ParseReadData undoes the same steps.
        /// </summary>
        public static string ParseDataToWrite(object msg, ChannelType ctype, string bid)
        {
            string eMsg = string.Empty;
            try
            {
                WriteChannelDetails wcd = new WriteChannelDetails()
                {
                    channeltype = ctype.ToString(),
                    content = msg,
                    bid = (string.IsNullOrEmpty(bid)) ? "dummy" : bid
                };
                string cWCD = Newtonsoft.Json.JsonConvert.SerializeObject(wcd);
                eMsg = (IDComponent.Utility.Util.ConvertToBase64(cWCD));
            }
            catch (Exception ex) { RemoteLog.Write_Trace("Exception occured in ParseWriteData, " + ex.Message + ", content : " + msg + ", channel : " + ctype); }
            return eMsg;
        }

        /// <summary>
        /// Trims the input, Base64-decodes it and deserializes it into ReadChannelDetails. Returns
        /// null on any failure, including null input, so callers must check the result.
        /// </summary>
        public static ReadChannelDetails ParseReadData(string recvdData)
        {
            ReadChannelDetails rrcd = null;
            try
            {
                string dMsg = IDComponent.Utility.Util.ConvertFromBase64(recvdData.Trim());
                rrcd = (Newtonsoft.Json.JsonConvert.DeserializeObject<ReadChannelDetails>(dMsg));
            }
            catch (Exception ex) { RemoteLog.Write_Trace("Exception occured in ParseReadData, " + ex.Message + ", content : " + recvdData); }
            return rrcd;
        }

        /// <summary>
        /// Only ChannelType.log is handled: origStr is read as a logchannel and its setting is
        /// returned. Every other type returns an empty string.
        /// </summary>
        public static string DeserializeContent(string origStr, ChannelType type)
        {
            string modStr = string.Empty;
            try
            {
                switch (type)
                {
                    case ChannelType.log:
                        modStr = Newtonsoft.Json.JsonConvert.DeserializeObject<logchannel>(origStr).setting;
                        break;
                }
            }
            catch { RemoteLog.Write_Trace("Exception occured in DeserializeContent"); }
            return modStr;
        }

        public static string ConvertToJson(IDictionary<string, string> settings)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(settings);
            }
            catch (Exception) { RemoteLog.Write_Trace("Exception occured in ConvertToJson"); }
            return string.Empty;
        }

        /// <summary>
        /// Returns an empty dictionary when parsing throws. The JSON text "null" parses without
        /// error and returns null, not an empty dictionary.
        /// </summary>
        public static IDictionary<string, string> ConvertFromJson(string jsonStr)
        {
            try
            {
                Dictionary<string, string> response =
                    Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonStr);
                return response;
            }
            catch (Exception) { RemoteLog.Write_Trace("Exception occured in ConvertToJson"); }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// When the argument is not a JObject, the as-cast yields null and the call throws. That is
        /// caught, and an empty dictionary is returned.
        /// </summary>
        public static Dictionary<string, string> ConvertFromJObject(object jsonStr)
        {
            try
            {
                Dictionary<string, string> response =
                    (jsonStr as Newtonsoft.Json.Linq.JObject).ToObject<Dictionary<string, string>>();
                return response;
            }
            catch (Exception) { RemoteLog.Write_Trace("Exception occured in ConvertToJson"); }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Turns each pair into {"bkpsetname": key, "bkpcontent": value}. For example,
        /// {"LocalBackupSet":"x"} becomes [{"bkpsetname":"LocalBackupSet","bkpcontent":"x"}]. An
        /// empty input, or any failure, returns an empty JArray.
        /// </summary>
        public static object GetBackupsetJsonFormat(Dictionary<string, string> BackupsetDetails)
        {
            List<Dictionary<string, string>> response =
                    new List<Dictionary<string, string>>();
            Newtonsoft.Json.Linq.JArray retJSON = new Newtonsoft.Json.Linq.JArray();
            try
            {
                Dictionary<string, string> temp;
                foreach (KeyValuePair<string, string> item in BackupsetDetails)
                {
                    temp = new Dictionary<string, string>();
                    temp.Add("bkpsetname", item.Key);
                    temp.Add("bkpcontent", item.Value);
                    response.Add(temp);
                }
                retJSON = Newtonsoft.Json.Linq.JArray.FromObject(response);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetBackupsetJsonFormat: " + ex.Message);
            }
            return retJSON;
        }
    }

    /// <summary>
    /// Shape of a decoded inbound message. Its property names are the JSON keys, and channeltype is
    /// read into the enum.
    /// </summary>
    public class ReadChannelDetails
    {
        public ChannelType channeltype { get; set; }
        public object content { get; set; }
        public string bid { get; set; }
        public string grp { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Outbound envelope. Here channeltype is a plain string holding the enum name.
    /// </summary>
    public class WriteChannelDetails
    {
        public string channeltype { get; set; }
        public object content { get; set; }
        public string bid { get; set; }
    }

    public class ConnectedChannelList
    {
        public string path { get; set; }
        public string gid { get; set; }
    }

    public class TreeViewStructure
    {
        public bool children { get; set; }
        public string path { get; set; }
        public string type { get; set; }
        public string parent { get; set; }
    }

    public class RemoteLog
    {
        /// <summary>
        /// Appends one line, "[MM/dd/yyyy H:mm:ss] - message", to Remote_Trace.txt in UTF-16. On OS
        /// major versions above 5 the file is under
        /// CommonApplicationData\&lt;ELMERAIDRIVE&gt;\IBCOMMON\, otherwise under the startup
        /// folder's IBCOMMON. Every error, including a missing folder, is swallowed, so logging
        /// never throws to its caller.
        /// </summary>
        public static void Write_Trace(string message)
        {
            System.IO.StreamWriter tStr = null;
            string strTracePath = string.Empty;
            try
            {
                if (System.Environment.OSVersion.Version.Major > 5)
                    strTracePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) +
                        @"\" + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE") + @"\IBCOMMON\";
                else
                    strTracePath = System.Windows.Forms.Application.StartupPath + @"\IBCOMMON\";
                using (tStr = new System.IO.StreamWriter(new System.IO.FileStream(strTracePath + "Remote_Trace.txt", System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.Write), Encoding.Unicode))
                {
                    tStr.WriteLine(string.Format("[{0}] - {1}", System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss").ToString(), message));
                    tStr.Close();
                    tStr.Dispose();
                    tStr = null;
                }
            }
            catch (Exception) { }
            finally
            {
                // tStr is non-null here only when an exception interrupted the using block before
                // it was cleared.
                if (tStr != null)
                {
                    tStr.Close();
                    tStr.Dispose();
                }
            }
        }
    }
}
