using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using IDComponent.AppResource;
using IDComponent.LDB;
using IDComponent.MFTEnumeration;
using IDComponent.Utility;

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

        /// <summary>
        /// Renames the computer in the local databases of the profile's account: the mpc of the
        /// &lt;ldb&gt; file of each set in IBCOMMON\&lt;account&gt;\LDB\.
        /// </summary>
        public void UpdateMPCName(string profileName, string mpcName)
        {
            string userName;
            if (!new Util(Util.GetLocalPath(), string.Empty).GetLoggedInProfileUsers().TryGetValue(profileName, out userName))
                return;
            string folder = Util.ConvertToUnixPath(Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName.Trim() + "\\LDB");
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                XElement db = XElement.Load(file);
                if (db.Name != "ldb")
                    continue;
                db.SetAttributeValue("mpc", mpcName);
                db.Save(file);
            }
        }
    }
}
