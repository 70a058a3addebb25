using System;

namespace IDComponent.Utility
{
    /// <summary>Tells which accounts keep their backups on a dedup server.</summary>
    public class UtilDedup
    {
        private static readonly UtilDedup instance = new UtilDedup();
        public static UtilDedup Instance { get { return instance; } }
        /// <summary>Whether the signed-in account keeps its backups on a dedup server.</summary>
        public bool IsDedupServer { get; set; }
        /// <summary>Whether the account's server INI marks it a dedup account (IsDedupServer=1).</summary>
        public bool IsDedupServerUser(string userName)
        {
            string value = string.Empty;
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(Util.GetLocalPath() + AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName + "\\",
                AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "IsDedupServer", ref value);
            return value == "1";
        }
    }

    /// <summary>The user's exclusion rules.</summary>
    public class ExcludedItems
    {
        private static readonly ExcludedItems instance = new ExcludedItems();
        public static ExcludedItems Instance { get { return instance; } }
        public bool IsExcluded(string path) { throw new NotImplementedException(); }
    }

    /// <summary>A portable drive as the settings name it.</summary>
    public class DriveDetails
    {
        public string Path { get; set; }
        public DriveConnectionType DriveConnectionType { get; set; }
        public static DriveDetails ParseDriveString(string drive, string nameAndType) { throw new NotImplementedException(); }
    }
}
