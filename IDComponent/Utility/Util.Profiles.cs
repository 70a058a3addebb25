using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>Profiles, the accounts signed in to them and the account's server settings.</summary>
    public partial class Util
    {
        private const string ProfileNamesFile = "ProfileNames.txt";

        private static string CommonIni
        {
            get { return ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"); }
        }

        private static string ServerIni
        {
            get { return ResourceDictionary.Resources.GetResource("IBWINSERVERINI"); }
        }

        private static string AppSection
        {
            get { return ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"); }
        }

        private string AccountFolder(string userName)
        {
            return appDataPath + IBCOMMON + "\\" + (userName ?? string.Empty).Trim() + "\\";
        }

        /// <summary>The profiles the service last saw signed in, one a line in IBCOMMON\ProfileNames.txt.</summary>
        public List<string> GetProfileNames()
        {
            var profiles = new List<string>();
            ReadProfileNames(ref profiles);
            return profiles;
        }

        public void ReadProfileNames(ref List<string> profiles)
        {
            string content = string.Empty;
            Read_File(appDataPath + IBCOMMON + "\\", ProfileNamesFile, ref content);
            foreach (string profile in content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                if (!profiles.Contains(profile))
                    profiles.Add(profile);
        }

        /// <summary>Writes the profiles now signed in to IBCOMMON\ProfileNames.txt.</summary>
        public void WriteProfileNames()
        {
            WriteFile(appDataPath + IBCOMMON + "\\", ProfileNamesFile, string.Join(Environment.NewLine, GetLoggedInProfileUsers().Keys), Encoding.Unicode);
        }

        /// <summary>Writes one value to the account's server settings.</summary>
        public void WriteUserServerProfile(string key, string value, string userName)
        {
            WriteUserProfile(AccountFolder(userName), ServerIni, AppSection, key, value);
        }

        private string ReadUserServerProfile(string key, string userName)
        {
            string value = string.Empty;
            ReadUserProfile(AccountFolder(userName), ServerIni, AppSection, key, ref value);
            return value;
        }

        /// <summary>The account's device on the dedup server: its id and the server's root folder.</summary>
        public DeviceInfo GetDeviceInfo(string userName)
        {
            return new DeviceInfo { DeviceID = GetDeviceId(userName), ServerRoot = ReadUserServerProfile("ServerRoot", userName) };
        }

        public string GetDeviceId(string userName)
        {
            return ReadUserServerProfile("DeviceId", userName);
        }

        /// <summary>Whether the account's sync folder is on (server settings [Sync] SyncEnabled=1).</summary>
        public bool IsSyncEnabled(string userName)
        {
            string value = string.Empty;
            ReadUserProfile(AccountFolder(userName), ServerIni, "Sync", "SyncEnabled", ref value);
            return value.Trim() == "1";
        }

        /// <summary>
        /// The account's stored password (IBCOMMON\&lt;account&gt;\&lt;account&gt;.txt) and private
        /// key (the PvtKeyFile resource), both as stored: encrypted.
        /// </summary>
        public void ReadEvsEncPswdPvtKey(string userName, bool decrypt, ref string password, ref string privateKey)
        {
            Read_File(AccountFolder(userName), userName.Trim() + ".txt", ref password);
            Read_File(AccountFolder(userName), ResourceDictionary.Resources.GetResource("PvtKeyFile"), ref privateKey);
            if (decrypt)
            {
                password = DecryptPwd(password);
                privateKey = DecryptPwd(privateKey);
            }
        }

        /// <summary>
        /// Where the account's backups go on the server: "\&lt;computer name&gt;\". The file that
        /// names a portable (local) destination is IBCOMMON\&lt;account&gt;\Portable.txt.
        /// </summary>
        public string BuildBackupDestination(string userName, bool isLocal, ref string portableTextFile, string compName)
        {
            portableTextFile = AccountFolder(userName) + "Portable.txt";
            if (string.IsNullOrEmpty(compName))
                compName = GetCompName(userName);
            return "\\" + compName + "\\";
        }

        /// <summary>The root of the portable drive the settings name (PortableDrive), ending with '\'.</summary>
        public string GetPortablePath(string appDataFolder)
        {
            string drive = string.Empty, nameAndType = string.Empty;
            ReadUserProfile(appDataFolder + IBCOMMON + "\\", CommonIni, AppSection, "PortableDrive", ref drive);
            ReadUserProfile(appDataFolder + IBCOMMON + "\\", CommonIni, AppSection, "PortableNameAndType", ref nameAndType);
            if (string.IsNullOrEmpty(drive))
                return string.Empty;
            DriveDetails details = DriveDetails.ParseDriveString(drive, nameAndType);
            string path = details == null ? drive : details.Path;
            return path.EndsWith("\\") ? path : path + "\\";
        }

        /// <summary>
        /// Older versions kept the CDP switch as CDP=1 in the account's server settings; it moves
        /// to the profile's CDPCHECKED key once.
        /// </summary>
        public void UpdateCDPBackwardCompatability(string userName)
        {
            string old = ReadUserServerProfile("CDP", userName);
            if (string.IsNullOrEmpty(old))
                return;
            WriteUserProfile(appDataPath + IBCOMMON + "\\", CommonIni, AppSection, "CDPCHECKED", old);
            WriteUserServerProfile("CDP", string.Empty, userName);
        }

        /// <summary>Keeps the computer name of an account (IBMPC.txt), and in its settings when asked.</summary>
        public void SetCompName(string userName, string compName, bool inSettings)
        {
            WriteFile(AccountFolder(userName), "IBMPC.txt", compName, Encoding.Unicode);
            if (inSettings)
                WriteUserServerProfile("MPCNAME", compName, userName);
        }

        /// <summary>Renames the computer in the local database's description of the dedup device.</summary>
        public void UpdateMPCNameInLocalDBXML(string serverRoot, string backupLocation, string userName, string mpcName)
        {
            string folder = AccountFolder(userName) + "LDB\\";
            string file = folder + StripSpecialChars(serverRoot) + ".xml";
            WriteFile(folder, Path.GetFileName(ConvertToUnixPath(file)),
                string.Format("<device serverroot=\"{0}\" location=\"{1}\" mpc=\"{2}\"/>", xmlCharConversion(serverRoot, true),
                    xmlCharConversion(backupLocation, true), xmlCharConversion(mpcName, true)), Encoding.UTF8);
        }

        /// <summary>Sends an error report with the profile's trace to the product's error-report endpoint.</summary>
        public void SendErrorReport(string userName, string email, string contactNo, string subject, string message)
        {
            string trace = string.Empty;
            Read_File(appDataPath + IBCOMMON + "\\" + ProfileUser + "\\", "Tracefile.txt", ref trace);
            string response = string.Empty;
            string body = "username=" + Uri.EscapeDataString(userName ?? string.Empty) + "&email=" + Uri.EscapeDataString(email ?? string.Empty) +
                "&contactno=" + Uri.EscapeDataString(contactNo ?? string.Empty) + "&subject=" + Uri.EscapeDataString(subject ?? string.Empty) +
                "&message=" + Uri.EscapeDataString((message ?? string.Empty) + Environment.NewLine + trace);
            new Connect.HttpConnect(appDataPath, EXEPATH).ExecutePost(ResourceDictionary.Resources.GetResource("ErrorReportServer"),
                ResourceDictionary.Resources.GetResource("ErrorReportScript"), body, GetProxyStatus(), "POST", ref response, "application/x-www-form-urlencoded");
        }
    }
}
