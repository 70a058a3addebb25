namespace BackupTray
{
    /// <summary>What the tray's progress and status windows show.</summary>
    public enum ProgressType { BackupProgress, SyncProgress, BriveDorSync }
}
