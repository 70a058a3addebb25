using System;
using System.Collections.Generic;

namespace IDComponent
{
    /// <summary>One backup set of one account, as CDP watches it.</summary>
    public class BackupSetInformation
    {
        public string BackupSetName { get; set; }
        public string UserAccount { get; set; }
        public List<string> BackupSetContent { get; set; }
        public bool isBackupButtonEnabled { get; set; }
    }
}

namespace IDComponent.Utility
{
    public class MapDriveUNCInfo
    {
        public string UNCPath { get; set; }
        public string DriveLetter { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class MapDetails
    {
        public string RemotePath { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class DeviceInfo
    {
        public string ServerRoot { get; set; }
        public string DeviceID { get; set; }
    }

    public static class Constants
    {
        public const string SELECTALLTRUE = "selectall=true";
        public const string ALLMAILBOXFILE = "AllMailbox.txt";
    }
}
