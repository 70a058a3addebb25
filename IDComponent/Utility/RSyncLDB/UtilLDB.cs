using System;

namespace IDComponent.Utility.RSyncLDB
{
    /// <summary>
    /// Rebuilds the local database of a dedup account from the server's copy. The status file
    /// lines the service reads are "status|volume count|date".
    /// </summary>
    public class UtilLDB
    {
        private readonly Util util;

        public UtilLDB(string appPath, string exePath)
        {
            util = new Util(appPath, exePath);
        }

        /// <summary>Asks for a rebuild: the request file the engine picks up, IBCOMMON\LDBRestore_&lt;guid&gt;.txt.</summary>
        public void AutoRsyncLDBRestore(string guid)
        {
            util.WriteFile(util.APPDATA_PATH + AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\", "LDBRestore_" + guid + ".txt",
                DateTime.Now.ToString("MM/dd/yyyy H:mm:ss"), System.Text.Encoding.Unicode);
        }

        public void GetDBStatusAndDate(string line, Util caller, ref string status, ref int volumeCount)
        {
            string[] fields = (line ?? string.Empty).Split('|');
            status = fields[0].Trim();
            if (fields.Length > 1)
                int.TryParse(fields[1].Trim(), out volumeCount);
        }
    }
}
