/*
 * Holds a write response: content plus backup-set details in a dictionary that starts empty, so it
 * reads non-null unless set to null.
 */
using System.Collections.Generic;

namespace RemoteManagement.RemoteManageUtil
{
    public class ServerWriteResponse
    {
        public Dictionary<string, string> BackupsetDetails { get { return backupsetDetails; } set { backupsetDetails = value; } }
        public object content { get; set; }
        private Dictionary<string, string> backupsetDetails = new Dictionary<string, string>();
    }
}
