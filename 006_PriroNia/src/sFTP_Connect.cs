using Renci.SshNet;

namespace PriroNia
{
    /// <summary>
    /// The SFTP link to the head office, on SSH.NET: host, port and user are the sFtpHost, sFtpPort
    /// and sFtpUser settings of PriroNia.exe.config, the password is the one GetsFTPInfo reads from
    /// ini\UCC2.ucp. Remote folders ("Head/...") are relative to the user's home on the server.
    /// </summary>
    public static class sFTP_Connect
    {
        public static SftpClient Connect()
        {
            SftpClient client = new SftpClient(Globals.sFtpHost, Globals.sFtpPort, Globals.sFtpUser, Globals.sFtpPassword);
            client.Connect();
            return client;
        }

        /// <summary>Sets Globals.sFTPIsAvailable: whether the server takes the user and password.</summary>
        public static void sFTPCheck()
        {
            GlobalBugTracer.LogPoint("sFTPCheck()");
            try
            {
                using (SftpClient client = Connect())
                {
                    Globals.sFTPIsAvailable = client.IsConnected;
                }
            }
            catch (Exception ex)
            {
                Globals.sFTPIsAvailable = false;
                GlobalLogError.LogTheError("sFTPCheck - " + Globals.sFtpHost + ":" + Globals.sFtpPort, ex);
            }
        }
    }

    /// <summary>
    /// Fetches one file from the server and returns when it is there, so the download counters the
    /// callers poll stay as they set them. A failed transfer is logged and leaves no file.
    /// </summary>
    public static class sFTP_Download
    {
        public static void sFTPDownloadFile(string remoteDir, string localDir, string fileName)
        {
            GlobalBugTracer.LogPoint("sFTPDownloadFile " + remoteDir + fileName);
            Globals.CurrentFileProcessing = fileName;
            try
            {
                using (SftpClient client = sFTP_Connect.Connect())
                {
                    Globals.sFTPFileDownloadConnected = true;
                    Directory.CreateDirectory(localDir);
                    try
                    {
                        using (FileStream file = File.Create(localDir + fileName))
                        {
                            client.DownloadFile(remoteDir + fileName, file);
                        }
                    }
                    catch
                    {
                        File.Delete(localDir + fileName);
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("sFTPDownloadFile - " + remoteDir + fileName, ex);
            }
            Globals.sFTPFileDownloadConnected = false;
        }
    }

    /// <summary>Sends one file to the server and returns when it is sent; a failed transfer is logged.</summary>
    public static class sFTP_Upload
    {
        public static void sFTPFileUploadFile(string localDir, string remoteDir, string localFile, string remoteFile)
        {
            GlobalBugTracer.LogPoint("sFTPFileUploadFile " + localDir + localFile + " to " + remoteDir + remoteFile);
            Globals.CurrentFileProcessing = localFile;
            try
            {
                using (SftpClient client = sFTP_Connect.Connect())
                using (FileStream file = File.OpenRead(localDir + localFile))
                {
                    client.UploadFile(file, remoteDir + remoteFile);
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("sFTPFileUploadFile - " + localDir + localFile, ex);
            }
        }
    }
}
