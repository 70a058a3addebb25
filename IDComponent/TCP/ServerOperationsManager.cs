using System;
using IDComponent.LDB;
using IDComponent.MFTEnumeration;

namespace IDComponent.TCP
{
    /// <summary>The service's facade over the local database and the disk-image engine.</summary>
    public class ServerOperationsManager
    {
        private static readonly ServerOperationsManager instance = new ServerOperationsManager();
        public static ServerOperationsManager Instance { get { return instance; } }

        public event Action<string, string, string, string> BackupSetTotalStatsReceived;

        /// <summary>A backup set's statistics file (file, account, set, profile) was written.</summary>
        public void OnBackupSetTotalStats(string fileName, string userName, string backupSetName, string profileName)
        {
            BackupSetTotalStatsReceived?.Invoke(fileName, userName, backupSetName, profileName);
        }

        public void Instance_FileFound(FileFoundEventArgs e) { LocalDatabase.Write(e); }
        public void UpdateDB_RequestHandler(FileFoundEventArgs e) { LocalDatabase.Write(e); }
        public void Instance_DatabaseDeleteRequested(object sender, DeleteDatabaseRequestArgs e) { LocalDatabase.Delete(e); }
        public void Instance_DatabaseRenameRequested(object sender, RenameDatabaseRequestArgs e) { LocalDatabase.Rename(e.RenameInfoObject); }
        public bool StartDiskImageBackup(string parameters, bool isSystemImage, string size, string userName) { throw new NotImplementedException(); }
        public void UpdateMPCName(string userName, string mpcName) { throw new NotImplementedException(); }
    }
}
