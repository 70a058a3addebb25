using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IDComponent.Utility
{
    /// <summary>The members only the advanced-backup screens (007) use.</summary>
    public partial class Util
    {
        /// <summary>Esx is ESXi, the default; ESX is a host the login's caller fixes (no VM list).</summary>
        public enum VMwareHostType { ESXi, Esx = ESXi, vCenter, ESX }

        /// <summary>The separator of the fields the advanced screens join in one string.</summary>
        public static char chSep = (char)8;

        /// <summary>Whether the drive (root) of a path is there.</summary>
        public static bool IsDriveReady(string path)
        {
            try
            {
                return !string.IsNullOrEmpty(path) && Directory.Exists(Path.GetPathRoot(path));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The last part of a text whose parts are joined with the separator.</summary>
        public static string StringEndFolder(string text, string separator)
        {
            int at = text.LastIndexOf(separator);
            return at < 0 ? text : text.Substring(at + separator.Length);
        }

        /// <summary>The network share a mapped drive letter stands for; the letter itself when it is not mapped.</summary>
        public string LetterToUNCPath(string driveLetter)
        {
            return GetUNCPath(driveLetter.TrimEnd('\\', ':') + ":\\").TrimEnd('\\');
        }

        /// <summary>The mapped-drive form of a network path; the path itself when no drive maps its share.</summary>
        public string UNCPathToMappedDrive(string uncPath)
        {
            foreach (KeyValuePair<string, string> drive in NetworkDrives)
                if (drive.Value.Length > 0 && uncPath.StartsWith(drive.Value.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                    return drive.Key.TrimEnd('\\') + "\\" + uncPath.Substring(drive.Value.TrimEnd('\\').Length).TrimStart('\\');
            return uncPath;
        }

        public bool RemoveBackupSet(string backupSetName, BackupSetType type, string userName)
        {
            return RemoveBackupSet(backupSetName, type, userName, ProfileUser);
        }

        /// <summary>Removes the account's schedules of a set from the schedule file.</summary>
        public void RemoveBackupJob(string backupSetName, BackupSetType type, string userName)
        {
            lock (ScheduleFileLock)
            {
                string folder = ScheduleFolder(APPDATA_PATH, IBCOMMON);
                List<string> lines = ReadScheduleFile(folder);
                lines.RemoveAll(line => string.Equals(GetAttributeValue("bksetname=\"", line), backupSetName, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(GetAttributeValue("uname=\"", line), userName, StringComparison.OrdinalIgnoreCase));
                WriteScheduleFile(folder, lines);
            }
        }

        /// <summary>The VMware logins kept for the login dialog, a line each (a write adds one): IBCOMMON\&lt;profile&gt;\VMCredential.txt.</summary>
        private string VMCredentialFile => APPDATA_PATH + IBCOMMON + "\\" + ProfileUser + "\\VMCredential.txt";

        public string Read_VMCredential()
        {
            return File.Exists(VMCredentialFile) ? DecryptPwd(File.ReadAllText(VMCredentialFile)) : string.Empty;
        }

        public void Write_VMCredential(string loginDetails, bool clear)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(VMCredentialFile));
            File.WriteAllText(VMCredentialFile, clear ? string.Empty : EncryptPwd((Read_VMCredential() + Environment.NewLine + loginDetails).Trim()));
        }

        /// <summary>The size of a VM's backup folder.</summary>
        public long GetVMLocalSize(string vmPath)
        {
            return Directory.Exists(vmPath) ? Directory.GetFiles(vmPath, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) : 0;
        }

        /// <summary>The virtual disks of a VM's backup folder.</summary>
        public void GetUpdatedVmdkDetailsList(string vmPath, ref List<string> vmdkFiles)
        {
            if (Directory.Exists(vmPath))
                foreach (string file in Directory.GetFiles(vmPath, "*.vmdk"))
                    if (!vmdkFiles.Contains(file))
                        vmdkFiles.Add(file);
        }
    }
}
