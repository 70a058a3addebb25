using System;
using System.Diagnostics;
using System.IO;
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

        /// <summary>
        /// Makes a disk image. The parameters are lines: "DiskBackup", the imaging program (quoted),
        /// its command line, the source, the image file and the free space it needs. The program
        /// writes the image and its status (Backup.ini); true when it ends without an error.
        /// </summary>
        public bool StartDiskImageBackup(string parameters, bool isSystemImage, string size, string userName)
        {
            string[] lines = parameters.Split(new[] { "\r\n" }, StringSplitOptions.None);
            if (lines.Length < 3 || lines[0] != "DiskBackup")
                return false;
            // Off Windows a program is started by a path with '/' separators.
            var start = new ProcessStartInfo(lines[1].Trim('"').Replace('\\', Path.DirectorySeparatorChar), lines[2]) { UseShellExecute = false, CreateNoWindow = true };
            using (Process process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode == 0;
            }
        }

        public void UpdateMPCName(string userName, string mpcName) { throw new NotImplementedException(); }
    }
}
