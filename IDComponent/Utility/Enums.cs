namespace IDComponent.Utility
{
    /// <summary>
    /// The kinds of backup set. The parts spell some kinds two ways; those names share one value,
    /// which is what the backup-set files store.
    /// </summary>
    public enum BackupSetType
    {
        BACKUPSET = 0,
        Cloud = BACKUPSET,
        OnlineBackupSet = BACKUPSET,
        DRIVEPATH = 1,
        Archive = 2,
        SQLServer = 3,
        MsSql = SQLServer,
        MSSQLServer = SQLServer,
        MsSqlBackupSet = SQLServer,
        Exchange = 4,
        MsExchangeServer = Exchange,
        ExchangeBrick = 5,
        ExchBrick = ExchangeBrick,
        EXCHANGE_BRICK_BACKUP = ExchangeBrick,
        SharePoint = 6,
        MsSharePoint = SharePoint,
        Oracle = 7,
        MsOracle = Oracle,
        // The service asks for the local sets by this number (CloudManagement's ReadXMLBackupset(..., 8)).
        LOCALBACKUPSET = 8,
        Local = LOCALBACKUPSET,
        SystemState = 9,
        HyperV = 10,
        VMware = 11,
        VMWare = VMware,
        Office = 12,
        Office365 = Office,
        AutoMatedBackupSet = 13,
        AutoMatedBackupSetMT = 14,
        BackupNowMenu = 15,
        CaptureBackuptoguestDrive = 16,
    }

    /// <summary>The kind of a session-log line; 0 is the header.</summary>
    public enum LogMessageType
    {
        Header = 0,
        Errror = 1,
        Info = 2,
        Trace = 3,
    }

    public enum ErrorCodes
    {
        Success = 0,
        Failed = 1,
    }

    public enum DriveConnectionType
    {
        LocalPath,
        RemotePath,
    }

    /// <summary>What a progress window shows (the advanced screens' download; the tray keeps its own kinds).</summary>
    public enum ProgressType { DownloadProgress }
}
