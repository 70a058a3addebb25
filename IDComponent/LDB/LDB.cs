using System;
using System.Collections.Generic;

namespace IDComponent.LDB
{
    /// <summary>One file or folder as the local database records it.</summary>
    public struct RecordDetails
    {
        public string FilePath;
        public long Size;
        public DateTime LastWriteTime;
        public bool IsDirectory;
    }

    public struct DeletionData
    {
        public string BackupSetName;
        public string UserName;
        public string ProfileName;
        public bool IsFullDBDelete;
    }

    public class DeleteDatabaseRequestArgs : EventArgs
    {
        public DeletionData DeletionInfo { get; set; }
        public List<string> FolderPathList { get; set; }
        public bool IsCDPRequest { get; set; }
    }

    public class RenameDatabaseRequestArgs : EventArgs
    {
        public DBRename RenameInfoObject { get; set; }
        public bool IsCDP { get; set; }
    }

    public class DBRename
    {
        public DBRename(string userName, string profileName, DedupUtility.DBOpType opType, string backupSetId, bool isDirectory, string oldName, string newName, string backupSetName, bool isCDP)
        {
            UserName = userName; ProfileName = profileName; OpType = opType; BackupSetId = backupSetId; IsDirectory = isDirectory;
            OldName = oldName; NewName = newName; BackupSetName = backupSetName; IsCDP = isCDP;
        }
        public string UserName { get; private set; }
        public string ProfileName { get; private set; }
        public DedupUtility.DBOpType OpType { get; private set; }
        public string BackupSetId { get; private set; }
        public bool IsDirectory { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }
        public string BackupSetName { get; private set; }
        public bool IsCDP { get; private set; }
        public string MPCName { get; set; }
    }

    public static class DedupUtility
    {
        public enum DBOpType { Rename, Move }

        /// <summary>The id of a backup set in the local database: the MD5 of its name, ignoring case.</summary>
        public static string GetBkpSetID(string backupSetName)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                byte[] hash = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes((backupSetName ?? string.Empty).ToLowerInvariant()));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }
    }
}
