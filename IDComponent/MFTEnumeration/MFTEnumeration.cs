using System;
using System.Collections.Generic;
using IDComponent.LDB;

namespace IDComponent.MFTEnumeration
{
    public enum BackupSetChangeType { NONE, NewPath, Added, Removed, Multiple, NewAddedWebConsoleOrCXTMenu }

    public enum EnumRequestSource { ACCOUNTPROFILE, CDP, CONTEXT_MENU }

    /// <summary>One request to enumerate the paths of a backup set.</summary>
    public class FileEnumRequest
    {
        public FileEnumRequest(string backupSetName, string userName, string profileName, bool isFullEnumeration, BackupSetChangeType changeType, List<string> paths, bool isDedupServer, EnumRequestSource source)
        {
            BackupSetName = backupSetName; UserName = userName; ProfileName = profileName; IsFullEnumeration = isFullEnumeration;
            ChangeType = changeType; Paths = paths; IsDedupServer = isDedupServer; Source = source;
        }
        public string BackupSetName { get; private set; }
        public string UserName { get; private set; }
        public string ProfileName { get; private set; }
        public bool IsFullEnumeration { get; private set; }
        public BackupSetChangeType ChangeType { get; private set; }
        public List<string> Paths { get; private set; }
        public bool IsDedupServer { get; private set; }
        public EnumRequestSource Source { get; private set; }
    }

    public class EnumReqeuestData
    {
        public string UserName { get; set; }
        public string ProfileName { get; set; }
        public string BackupSetName { get; set; }
    }

    /// <summary>Size and count of one backup-set path, as the statistics files hold them.</summary>
    public class BackupsetStats
    {
        public string path { get; set; }
        public string size { get; set; }
        public string count { get; set; }
        public string chk { get; set; }
    }

    public class FileFoundEventArgs : EventArgs
    {
        public List<RecordDetails> ListFiles { get; set; }
        public string BackupSetId { get; set; }
        public string UserName { get; set; }
        public string ProfileName { get; set; }
        public string BackupSetName { get; set; }
        public string MPCName { get; set; }
        public bool IsCDPRequest { get; set; }
    }

    public class FileEnumHandler
    {
        private static readonly FileEnumHandler instance = new FileEnumHandler();
        public static FileEnumHandler Instance { get { return instance; } }
        public void EnqueueRequest(FileEnumRequest request) { throw new NotImplementedException(); }
    }

    public class BackupSetVerifier
    {
        private static readonly BackupSetVerifier instance = new BackupSetVerifier();
        public static BackupSetVerifier Instance { get { return instance; } }
        public void VerifySelection(EnumReqeuestData data) { throw new NotImplementedException(); }
    }
}
