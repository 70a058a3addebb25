using System;
using System.Linq;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>
    /// Tells which accounts keep their backups on a dedup server: those whose server settings
    /// hold IsDedupServer=1.
    /// </summary>
    public class UtilDedup
    {
        private static readonly UtilDedup instance = new UtilDedup();
        public static UtilDedup Instance { get { return instance; } }

        private bool? isDedupServer;

        /// <summary>Whether an account signed in on this machine is a dedup-server account, unless a program set it for its account.</summary>
        public bool IsDedupServer
        {
            get
            {
                if (isDedupServer.HasValue)
                    return isDedupServer.Value;
                var util = new Util(Util.GetLocalPath(), string.Empty);
                return util.GetLoggedInProfileUsers().Values.Distinct().Any(IsDedupServerUser);
            }
            set { isDedupServer = value; }
        }

        /// <summary>After a login change: the accounts' settings are read again.</summary>
        public void UpdateUsersInfo()
        {
            isDedupServer = null;
        }

        public bool IsDedupServerUser(string userName)
        {
            if (string.IsNullOrEmpty(userName))
                return false;
            string value = string.Empty;
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName.Trim() + "\\",
                ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "IsDedupServer", ref value);
            return value.Trim() == "1";
        }

        /// <summary>A dedup-server account, while the dedup server is in use here.</summary>
        public bool IsDedupServerEnabledUser(string userName)
        {
            return IsDedupServer && IsDedupServerUser(userName);
        }
    }

    /// <summary>A portable drive as the settings name it: PortableDrive, and PortableNameAndType ("name\btype").</summary>
    public class DriveDetails
    {
        public string Path { get; set; }
        public DriveConnectionType DriveConnectionType { get; set; }

        public static DriveDetails ParseDriveString(string drive, string nameAndType)
        {
            string[] fields = (nameAndType ?? string.Empty).Split(new[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
            string type = fields.Length > 1 ? fields[1] : string.Empty;
            bool remote = (drive ?? string.Empty).StartsWith("\\\\") || type.IndexOf("network", StringComparison.OrdinalIgnoreCase) >= 0
                || type.IndexOf("remote", StringComparison.OrdinalIgnoreCase) >= 0;
            return new DriveDetails { Path = drive ?? string.Empty, DriveConnectionType = remote ? DriveConnectionType.RemotePath : DriveConnectionType.LocalPath };
        }
    }
}
