using System.Net;

namespace PriroNia
{
    /// <summary>
    /// Fetches a file from the tool's web server (Globals.webGetBaseAddress) into a folder.
    /// </summary>
    public static class WebGet
    {
        public static void GetFileFromWeb(string fileName, string destinationDir)
        {
            GlobalBugTracer.LogPoint("WebGet.GetFileFromWeb " + fileName);
            using (WebClient client = new WebClient())
            {
                byte[] data = client.DownloadData(Globals.webGetBaseAddress + fileName);
                Directory.CreateDirectory(destinationDir);
                File.WriteAllBytes(destinationDir + fileName, data);
            }
        }
    }
}
