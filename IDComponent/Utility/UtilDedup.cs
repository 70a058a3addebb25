using System;

namespace IDComponent.Utility
{
    /// <summary>Tells which accounts keep their backups on a dedup server.</summary>
    public class UtilDedup
    {
        private static readonly UtilDedup instance = new UtilDedup();
        public static UtilDedup Instance { get { return instance; } }
        public bool IsDedupServer { get { throw new NotImplementedException(); } }
        public bool IsDedupServerUser(string userName) { throw new NotImplementedException(); }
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
