using System;

namespace IDComponent.Utility.UtilityBackup
{
    /// <summary>Uploads the session logs and the thumbnails of the backed-up images.</summary>
    public class UtilityBackup
    {
        public UtilityBackup(string appPath, string exePath) { }
        public void AutoLogUpload(string appPath, string exePath, string caller, string id) { throw new NotImplementedException(); }
        public void AutoThumbNailUpload(string appPath, string exePath, string id, string caller) { throw new NotImplementedException(); }
    }
}
