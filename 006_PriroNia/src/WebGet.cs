using System.Configuration;
using System.Net;

namespace PriroNia
{
    /// <summary>
    /// Fetches a file from the tool's web server into a folder. The server's address is the
    /// WebGetBaseAddress setting (PriroNia.exe.config).
    /// </summary>
    public static class WebGet
    {
        public static void GetFileFromWeb(string fileName, string destinationDir)
        {
            GlobalBugTracer.LogPoint("WebGet.GetFileFromWeb " + fileName);
            string baseAddress = ConfigurationManager.AppSettings["WebGetBaseAddress"];
            using (WebClient client = new WebClient())
            {
                byte[] data = client.DownloadData(baseAddress + fileName);
                Directory.CreateDirectory(destinationDir);
                File.WriteAllBytes(destinationDir + fileName, data);
            }
        }
    }
}
