/*
 * Holds small data carriers with no behaviour, and string constants naming backup sets, folders
 * and helper executables.
 */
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
    /// <summary>
    /// Pairs a UNC path with a drive letter and the credentials, all held as plain strings.
    /// </summary>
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

    /// <summary>
    /// These are compile-time constants, so their values are copied into every assembly that uses
    /// them at build time; changing one means rebuilding those callers as well.
    /// </summary>
    public static class Constants
    {
        public const string SELECTALLTRUE = "selectall=true";
        public const string ALLMAILBOXFILE = "AllMailbox.txt";
        public const string SELECTALLFALSE = "selectall=false";
        public const string SQL_BKPSET = "SQLServer";
        public const string SQL_BKP_FOLDER = "SQLBackup";
        public const string OFFICE365_BKPSET = "Office365";
        public const string OFFICE365_BKP_FOLDER = "Office365Backup";
        public const string EXCH_BRICK_BKPSET = "ExchangeMailbox";
        public const string EXCH_BRICK_NOW_BKPSET = "ExchangeMailboxNow";
        public const string EXCH_BRICK_EXE = "BriveDorExchBrick.exe";
        public const string EXCH_2010_EXE = "BriveDorExch2010.exe";
        public const string EXCH_2013_EXE = "BriveDorExch2013.exe";
        public const string VMWARE_BKPSET = "VMware";
        public const string VMWARE_BKP_FOLDER = "VMwareBackup";
    }
}
