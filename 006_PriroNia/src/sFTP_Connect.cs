namespace PriroNia
{
    /// <summary>
    /// The SFTP link to the head office. The transfers are written with the SFTP issue; until then
    /// the server counts as unavailable, so no transfer is tried.
    /// </summary>
    public static class sFTP_Connect
    {
        public static void sFTPCheck()
        {
            GlobalBugTracer.LogPoint("sFTPCheck()");
            Globals.sFTPIsAvailable = false;
        }
    }

    /// <summary>SFTP download (written with the SFTP issue): nothing is fetched yet, the counters stay as the caller set them.</summary>
    public static class sFTP_Download
    {
        public static void sFTPDownloadFile(string remoteDir, string localDir, string fileName)
        {
            GlobalBugTracer.LogPoint("sFTPDownloadFile " + remoteDir + fileName + " (no SFTP transfer written yet)");
        }
    }

    /// <summary>SFTP upload (written with the SFTP issue): nothing is sent yet, the counters stay as the caller set them.</summary>
    public static class sFTP_Upload
    {
        public static void sFTPFileUploadFile(string localDir, string remoteDir, string localFile, string remoteFile)
        {
            GlobalBugTracer.LogPoint("sFTPFileUploadFile " + localDir + localFile + " (no SFTP transfer written yet)");
        }
    }
}
