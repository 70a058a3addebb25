/*
 * Serves remote requests for backup and restore session logs from the per-profile folders under
 * the application path, in XML-fragment and JSON forms. The single-log readers map the requested
 * operation to a Backup or Restore session subfolder and read the file only when the built path
 * stays inside that profile's Session folder. The latest-log readers scan each profile's LOGXML
 * folder through LogManager, keep rows for the given user, and rename operation labels. The XML
 * variant caps its output near 500 items spread across profiles. The delete methods hand the
 * request to Util and turn its boolean result into a status string.
 */
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Log;
using IDComponent.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RemoteManagement;
using RemoteManagement.RemoteManageUtil;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BrimeRel.RemoteManage
{
    internal class LogviewProcess
    {
        private string APPPATH = String.Empty;
        private string EXEPATH = String.Empty;

        private List<string> logColumns;
        /// <summary>
        /// Resource lookup done once in the constructor; every path here is built as APPPATH +
        /// IBCOMMON + "\\" + profile name.
        /// </summary>
        private string IBCOMMON = String.Empty;

        Util objUtil;

        public LogviewProcess(String apppath, String exepath)
        {
            APPPATH = apppath;
            EXEPATH = exepath;
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");

            // Attribute names are matched to DataTable columns by position, so this order must
            // follow the column order of the table that LogManager.GetLogDetails returns.
            logColumns = new List<string> 
                        { "optype","datetime","duration","status","files",
                         "bkpfiles","type","size","alert","mpc","lpath", "filename"};

            objUtil = new Util(apppath, exepath);
        }
        public string ReadLogfile(string content, string profilename)
        {
            string logNodes = string.Empty;
            // Attribute values are pulled by their quoted prefix from the raw request text.
            string logFilePath = Util.GetAttributeValue("filename=\"", content);
            string optype = Util.GetAttributeValue("operation=\"", content);
            try
            {
                // Any operation containing "backup", "continuous" or "cdp" maps to the Backup
                // folder and any containing "restore" maps to Restore. Other values are used as
                // the folder name unchanged.
                if (optype.ToLowerInvariant().Contains("backup") || optype.ToLowerInvariant().Contains("continuous") || optype.ToLowerInvariant().Contains("cdp"))
                    optype = "Backup";
                if (optype.ToLowerInvariant().Contains("restore"))
                    optype = "Restore";

                string sessionPath = APPPATH + IBCOMMON + "\\" + profilename + "\\Session\\";
                string logPath = sessionPath + optype + "\\" + logFilePath;
                // Both checks resolve the paths fully, so a filename such as "..\\..\\x" that
                // leaves the session folder is not read and produces the empty marker.
                if (sessionPath.IsSubPathOf(APPPATH + IBCOMMON) && logPath.IsSubPathOf(sessionPath))
                    logNodes = objUtil.ReadLogFile(logPath, '\n', 4096, 2);
            }
            catch (Exception)
            {

            }
            // A null or empty read, a rejected path and any swallowed exception all lead to the
            // same empty-marker reply.
            if (string.IsNullOrEmpty(logNodes))
                logNodes = "<item cmd=\"empty\"/>";

            return logNodes;
        }

        public string ReadJsonLogfile(object content, string profilename)
        {
            Dictionary<string, string> values = RemoteUtil.ConvertFromJObject(content);

            string logNodes = string.Empty;
            // These keys are read before the try block, so a request missing "filename" or
            // "operation" throws to the caller instead of returning an empty string.
            string logFilePath = values["filename"];
            string optype = values["operation"];
            try
            {
                if (optype.ToLowerInvariant().Contains("backup") || optype.ToLowerInvariant().Contains("continuous") || optype.ToLowerInvariant().Contains("cdp"))
                    optype = "Backup";
                if (optype.ToLowerInvariant().Contains("restore"))
                    optype = "Restore";

                string sessionPath = APPPATH + IBCOMMON + "\\" + profilename + "\\Session\\";
                string logPath = sessionPath + optype + "\\" + logFilePath;
                if (sessionPath.IsSubPathOf(APPPATH + IBCOMMON) && logPath.IsSubPathOf(sessionPath))
                    logNodes = objUtil.ReadLogFile(logPath, '\n', 4096, 2);
            }
            catch (Exception)
            {

            }
            // Unlike the XML variant, no marker is substituted; a null read becomes an empty
            // string.
            if (string.IsNullOrEmpty(logNodes))
                logNodes = string.Empty;

            return logNodes;
        }
        /// <summary>
        /// Builds one self-closing &lt;item .../&gt; element per matching log row, each ending with
        /// a newline.
        /// </summary>
        public string ReadLatestLogs(string username, int noofdays)
        {
            string latestLog = string.Empty;
            String profileLogPath = String.Empty;
            int count = 0;
            int total_count = 0;
            Dictionary<string, List<string>> dicLogs = new Dictionary<string, List<string>>();
            List<string> profile_names = objUtil.GetProfileNames();
            foreach (string profilename in profile_names)
            {
                try
                {
                    // Profiles without a LOGXML folder add nothing to dicLogs but are still
                    // counted by the share calculation further down.
                    profileLogPath = APPPATH + IBCOMMON + "\\" + profilename + "\\Session\\LOGXML\\";
                    List<string> Logs = new List<string>();
                    if (Directory.Exists(profileLogPath))
                    {
                        int logcount = 0;
                        // The cutoff passed in is midnight of today minus noofdays; for example, 7
                        // gives the date seven days before today at 00:00.
                        DataTable logDetails = LogManager.Instance.GetLogDetails(profileLogPath, DateTime.Now.Date.Subtract(new TimeSpan(noofdays, 0, 0, 0)), false);
                        // Rows are sorted newest first, so the GetRange(0, take) call further down
                        // keeps the most recent entries.
                        var logDetailsRows = logDetails.Select(string.Empty, "DateTime DESC");
                        foreach (DataRow logDetailsRow in logDetailsRows)
                        {
                            // The user name is compared case-insensitively.
                            if (logDetailsRow["Username"].ToString().ToLowerInvariant() != username.ToLowerInvariant())
                                continue;

                            string logItem = "<item ";
                            object[] lstRow = logDetailsRow.ItemArray;
                            // The last ItemArray column is never emitted, and the second-to-last
                            // is treated as a path of which only the text after the final
                            // backslash is kept.
                            for (int colcount = 0; colcount < lstRow.Length - 1; colcount++)
                            {
                                if (colcount == lstRow.Length - 2)
                                {
                                    string fileName = (string)lstRow[colcount];
                                    int index = fileName.LastIndexOf("\\");
                                    fileName = fileName.Substring(index + 1);
                                    logItem += logColumns[colcount] + "=\"" + fileName + "\" ";
                                }
                                else
                                {
                                    // Operation labels are shortened. An empty value skips the
                                    // attribute entirely, which leaves the positional mapping to
                                    // logColumns unchanged.
                                    if (lstRow[colcount].ToString() == "Continuous Data Protection")
                                        lstRow[colcount] = "CDP";
                                    else if (lstRow[colcount].ToString() == "Local Backup")
                                        lstRow[colcount] = "Backup";
                                    else if (lstRow[colcount].ToString() == "Local Restore")
                                        lstRow[colcount] = "Restore";
                                    else if (lstRow[colcount].ToString() == "DiskImage Backup")
                                        lstRow[colcount] = "Backup";
                                    else if (lstRow[colcount].ToString() == "DiskImage Restore")
                                        lstRow[colcount] = "Restore";
                                    else if (lstRow[colcount].ToString() == string.Empty)
                                        continue;
                                    // Only the mpc value, and the profile name on the next step,
                                    // go through Util.xmlCharConversion; other values are inserted
                                    // as they are.
                                    lstRow[colcount] = logColumns[colcount] == "mpc" ? Util.xmlCharConversion(lstRow[colcount].ToString(), false) : lstRow[colcount];
                                    logItem += logColumns[colcount] + "=\"" + lstRow[colcount] + "\" ";
                                }
                            }
                            logItem += ("prof=\"" + Util.xmlCharConversion(profilename, false) + "\"");
                            logItem += "/>" + Environment.NewLine;
                            Logs.Add(logItem);
                            logcount++;
                            count++;
                        }
                        // A profile is added only after all its rows are built; an exception
                        // mid-profile, including a duplicate profile name, drops that profile
                        // silently.
                        dicLogs.Add(profilename, Logs);
                    }
                }
                catch (Exception)
                {

                }
            }

            total_count = dicLogs.Values.Sum(k => k.Count);
            // Below 500 items everything is returned in profile order.
            if (total_count < 500)
            {
                latestLog = String.Join(string.Empty, dicLogs.Values.SelectMany(item => item).ToArray());
            }
            else
            {
                int previous_count = 0;
                // Allocation example: 4 profiles holding 50, 100, 200 and 250 items give a share
                // of 500/4 = 125. Sorted ascending, the first two are taken whole, and
                // previous_count becomes 75 + 25 = 100. The third then gets temp = 125 + 100/2 =
                // 175 and take = min(174, 200) = 174. The fourth gets temp = 125 + 100/1 = 225 and
                // take = 224.
                int logcount = 500 / profile_names.Count;
                // Sorting by item count lets smaller profiles go first, so their unused share
                // carries over to larger ones.
                Dictionary<string, List<string>> logdict = dicLogs.OrderBy(item => item.Value.Count).ToDictionary(item => item.Key, item => item.Value);
                for (int i = 0; i < logdict.Count; i++)
                {
                    List<string> logvalue = logdict.Values.ElementAt(i);
                    if (logvalue.Count < logcount)
                    {
                        latestLog += String.Join(string.Empty, logvalue.ToArray());
                        previous_count += (logcount - logvalue.Count);
                    }
                    else
                    {
                        int temp = logcount + (previous_count / (logdict.Count - i));
                        int take = Math.Min(temp - 1, logvalue.Count);
                        latestLog += String.Join(string.Empty, logvalue.GetRange(0, take).ToArray());
                    }
                }
            }
            return latestLog;
        }

        /// <summary>
        /// Returns a JSON array of string dictionaries for the user's recent logs across all
        /// profiles, without the 500-item cap. It returns null rather than an empty array when
        /// nothing matches.
        /// </summary>
        public JArray ReadLatestJsonLogs(string username, int noofdays)
        {
            string profileLogPath = string.Empty;
            int count = 0;
            var logs = new List<IDictionary<string, string>>();
            List<string> profile_names = objUtil.GetProfileNames();
            foreach (var profilename in profile_names)
            {
                try
                {
                    profileLogPath = APPPATH + IBCOMMON + "\\" + profilename + "\\Session\\LOGXML\\";
                    if (Directory.Exists(profileLogPath))
                    {
                        int logcount = 0;
                        DataTable logDetails = LogManager.Instance.GetLogDetails(profileLogPath, DateTime.Now.Date.Subtract(new TimeSpan(noofdays, 0, 0, 0)), false);
                        var logDetailsRows = logDetails.Select(string.Empty, "DateTime DESC");
                        foreach (DataRow logDetailsRow in logDetailsRows)
                        {
                            if (logDetailsRow["Username"].ToString().ToLowerInvariant() != username.ToLowerInvariant())
                                continue;

                            IDictionary<string, string> logItem = new Dictionary<string, string>();
                            object[] lstRow = logDetailsRow.ItemArray;
                            for (var colcount = 0; colcount < lstRow.Length - 1; colcount++)
                            {
                                if (colcount == lstRow.Length - 2)
                                {
                                    string fileName = (string)lstRow[colcount];
                                    int index = fileName.LastIndexOf(@"\");
                                    fileName = fileName.Substring(index + 1);
                                    logItem.Add(logColumns[colcount], fileName);
                                }
                                else
                                {
                                    if (lstRow[colcount].ToString() == "Continuous Data Protection")
                                        lstRow[colcount] = "CDP";
                                    else if (lstRow[colcount].ToString() == "Local Backup")
                                        lstRow[colcount] = "Backup";
                                    else if (lstRow[colcount].ToString() == "Local Restore")
                                        lstRow[colcount] = "Restore";
                                    else if (lstRow[colcount].ToString() == "DiskImage Backup")
                                        lstRow[colcount] = "Backup";
                                    else if (lstRow[colcount].ToString() == "DiskImage Restore")
                                        lstRow[colcount] = "Restore";
                                    else if (lstRow[colcount].ToString() == String.Empty)
                                        continue;
                                    // Values are added as raw strings, so no XML conversion is
                                    // applied to mpc here.
                                    logItem.Add(logColumns[colcount], lstRow[colcount].ToString());
                                }
                            }
                            logItem.Add("prof", profilename);
                            logs.Add(logItem);
                            logcount++;
                            count++;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Unlike the XML variant, failures are traced per profile before moving on to
                    // the next.
                    RemoteLog.Write_Trace("Exception occured in ReadLatestJsonLogs, Message : " + e.Message);
                }
            }
            if (logs.Count > 0)
                return JArray.FromObject(logs);
            return null;
        }

        /// <summary>
        /// Any exception from Util is reported as the same fail marker as a false result.
        /// </summary>
        public string LogDelete(string profiename, string content)
        {
            try
            {
                if (objUtil.DeleteLogItem(profiename, content))
                    return "<item cmd=\"ok\"/>";
                else
                    return "<item cmd=\"fail\"/>";
            }
            catch
            {
                return "<item cmd=\"fail\"/>";
            }
        }

        /// <summary>
        /// Returns plain "success" or "fail" strings for the JSON protocol rather than XML items.
        /// </summary>
        public string LogJsonDelete(string profiename, object content)
        {
            try
            {
                if (objUtil.DeleteJsonLogItem(profiename, content))
                    return "success";
                else
                    return "fail";
            }
            catch
            {
                return "fail";
            }
        }
    }
}
