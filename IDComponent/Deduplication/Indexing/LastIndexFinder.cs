using System;
using System.IO;
using System.Net;
using IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.Utility;

namespace IDComponent.Deduplication.Indexing
{
    /// <summary>
    /// Finds the last file index the dedup server holds for an account's device, and when the
    /// server's database of it was made, by asking the product's server (resources UtilityServer,
    /// LastIndexScript). The answer, "index=" and "previndex=" lines, is kept in FilePath, in the
    /// profile's folder of the data folder.
    /// </summary>
    public class LastIndexFinder
    {
        public string FilePath { get; set; }

        public void ExecuteLastIndexCommand(string userName, string profileName)
        {
            FilePath = "LastIndex_" + userName + ".txt";
            string exePath = AppDomain.CurrentDomain.BaseDirectory;
            Util util = new Util(Util.GetLocalPath(), exePath, profileName);
            string response = string.Empty;
            string postData = "username=" + WebUtility.UrlEncode(userName) + "&deviceid=" + WebUtility.UrlEncode(util.GetDeviceId(userName));
            if (new HttpConnect(Util.GetLocalPath(), exePath).ExecutePost(ResourceDictionary.Resources.GetResource("UtilityServer"), ResourceDictionary.Resources.GetResource("LastIndexScript"),
                    postData, util.GetProxyStatus(), "POST", ref response, "application/x-www-form-urlencoded"))
            {
                string folder = Util.GetAppDataPath() + profileName + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + FilePath, response);
            }
            else
                util.Write_Trace("Last index of " + userName + " not found: " + response);
        }

        /// <summary>Reads the index and the previous index (the database's time) from the file; missing ones stay empty.</summary>
        public void GetLastIndexNumber(string path, ref string index, ref string previousIndex)
        {
            if (!File.Exists(path))
                return;
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.StartsWith("index="))
                    index = line.Substring("index=".Length).Trim();
                else if (line.StartsWith("previndex="))
                    previousIndex = line.Substring("previndex=".Length).Trim();
            }
        }
    }
}
