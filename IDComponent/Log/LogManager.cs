using System;
using System.Data;
using System.Globalization;
using System.IO;
using IDComponent.Utility;

namespace IDComponent.Log
{
    /// <summary>
    /// Reads the summaries of a profile's sessions. Each file in the profile's Session\LOGXML
    /// folder holds one session: &lt;log optype="" datetime="MM/dd/yyyy H:mm:ss" duration=""
    /// status="" files="" bkpfiles="" type="" size="" alert="" mpc="" lpath="" username=""/&gt;.
    /// </summary>
    public class LogManager
    {
        private static readonly LogManager instance = new LogManager();
        public static LogManager Instance { get { return instance; } }

        private static readonly string[] Columns = { "optype", "DateTime", "duration", "status", "files", "bkpfiles", "type", "size", "alert", "mpc", "lpath", "filename", "Username" };

        /// <summary>The sessions since a date, one row each, in the column order the web console reads.</summary>
        public DataTable GetLogDetails(string logDirectory, DateTime from, bool includeEmpty)
        {
            var table = new DataTable("Logs");
            foreach (string column in Columns)
                table.Columns.Add(column, column == "DateTime" ? typeof(DateTime) : typeof(string));
            if (!Directory.Exists(logDirectory))
                return table;
            foreach (string file in Directory.GetFiles(logDirectory))
            {
                string text = File.ReadAllText(file);
                DateTime time;
                if (!DateTime.TryParseExact(Util.GetAttributeValue("datetime=\"", text), "MM/dd/yyyy H:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time) || time < from)
                    continue;
                DataRow row = table.NewRow();
                foreach (string column in Columns)
                {
                    if (column == "DateTime")
                        row[column] = time;
                    else if (column == "filename")
                        row[column] = Util.ConvertToWinPath(file);
                    else
                        row[column] = Util.xmlCharConversion(Util.GetAttributeValue(column.ToLowerInvariant() + "=\"", text), false) ?? string.Empty;
                }
                if (includeEmpty || !string.IsNullOrEmpty((string)row["optype"]))
                    table.Rows.Add(row);
            }
            return table;
        }
    }
}
