using System;
using System.IO;
using System.Linq;
using IDComponent.AppResource;
using Newtonsoft.Json.Linq;

namespace IDComponent.Utility
{
    /// <summary>The disk-image and VM backup destinations, and the session logs the web console deletes.</summary>
    public partial class Util
    {
        /// <summary>Writes a key of an image's ini file in its folder (given with or without the ending separator).</summary>
        public void WriteDiskBackupIniFile(string folder, string iniFile, string section, string key, string value)
        {
            WriteUserProfile(folder.EndsWith("\\") ? folder : folder + "\\", iniFile, section, key, value);
        }

        /// <summary>Keeps the number of images made in the destination (DiskBackup BackupCount).</summary>
        public void WriteDiskBackupCount(string folder, string iniFile, int count)
        {
            WriteUserProfile(folder.EndsWith("\\") ? folder : folder + "\\", iniFile, "DiskBackup", "BackupCount", count.ToString());
        }

        /// <summary>
        /// An image can be incremental when the full image (imageFile, its path) is already in the
        /// destination and its last backup succeeded.
        /// </summary>
        public bool CheckForIncremental(long requiredSize, string backupPath, string iniFile, string imageFile)
        {
            string folder = backupPath.EndsWith("\\") ? backupPath : backupPath + "\\";
            if (!File.Exists(imageFile))
                return false;
            string status = string.Empty;
            ReadUserProfile(folder, Path.GetFileName(ConvertToUnixPath(iniFile)), "DiskBackup", "BackupStatus", ref status);
            return status.Trim().Equals("success", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The size of everything in a VM's backup folder.</summary>
        public long GetVMBackupLocalSize(string folder)
        {
            return GetWSHFolderSize(StripLongPathPrefix(folder));
        }

        /// <summary>Deletes a session (&lt;item filename="" operation=""/&gt;): its summary and its log.</summary>
        public bool DeleteLogItem(string profileName, string content)
        {
            return DeleteSession(profileName, GetAttributeValue("filename=\"", content), GetAttributeValue("operation=\"", content));
        }

        /// <summary>Deletes a session given as {"filename": "", "operation": ""}.</summary>
        public bool DeleteJsonLogItem(string profileName, object content)
        {
            JObject values = content as JObject ?? JObject.FromObject(content);
            return DeleteSession(profileName, (string)values["filename"], (string)values["operation"]);
        }

        private bool DeleteSession(string profileName, string fileName, string operation)
        {
            if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(new[] { '\\', '/' }) >= 0 || fileName.Contains(".."))
                return false;
            string session = appDataPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + profileName + "\\Session\\";
            string op = (operation ?? string.Empty).ToLowerInvariant().Contains("restore") ? "Restore" : "Backup";
            bool found = File.Exists(session + "LOGXML\\" + fileName) || File.Exists(session + op + "\\" + fileName);
            DeleteFileEx(session + "LOGXML\\" + fileName);
            DeleteFileEx(session + op + "\\" + fileName);
            return found;
        }
    }
}
