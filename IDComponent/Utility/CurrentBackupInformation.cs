namespace IDComponent.Utility
{
    /// <summary>
    /// What the screens know of the backup that runs now, so that an edit of a backup set can ask
    /// before it changes the set of a running backup.
    /// </summary>
    public class CurrentBackupInformation
    {
        private static readonly CurrentBackupInformation instance = new CurrentBackupInformation();

        public static CurrentBackupInformation Instance
        {
            get { return instance; }
        }

        public BackupSetType BackupsetType { get; set; }
        public string UserName { get; set; }
        public bool IsOnlineBackupIsRunning { get; set; }

        /// <summary>Whether an online backup of the set kind and user named runs now.</summary>
        public bool IsBackupGoingOn()
        {
            return IsOnlineBackupIsRunning && BackupsetType == BackupSetType.Cloud && !string.IsNullOrEmpty(UserName);
        }
    }
}
