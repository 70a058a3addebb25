using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>
    /// The schedule file, &lt;app&gt;\IBCOMMON\&lt;schDataFile&gt;: a first line of tags,
    /// &lt;status&gt;0&lt;/status&gt;&lt;cur_rec&gt;&lt;/cur_rec&gt; (status "1" while a scheduled backup
    /// runs, cur_rec its record number), then one &lt;item .../&gt; line a schedule record, with the
    /// attributes of ItemAttributes. Times are kept as "MM-dd-yyyy H:mm:ss".
    /// </summary>
    public partial class Util
    {
        public const string ScheduleTimeFormat = "MM-dd-yyyy H:mm:ss";
        private const string ScheduleHeader = "<status>{0}</status><cur_rec>{1}</cur_rec>";
        internal static readonly object ScheduleFileLock = new object();

        // The attribute of an <item> line, and the field of Scheduledval it holds.
        private static readonly string[,] ItemAttributes =
        {
            { "recno", "recordno" }, { "bksetname", "BackupsetName" }, { "nxttrftime", "Nexttransfer" },
            { "schtime", "Actualtransfer" }, { "dstpath", "destination" }, { "encopt", "EncOption" },
            { "mirropt", "Mirroring" }, { "mailnoti", "mailnoti" }, { "email", "Mailto" }, { "uname", "username" },
            { "freq", "ScheduledForDay" }, { "cutoff", "CuttOffTime" }, { "ProfileUser", "ProfileUser" }, { "Drive", "Drive" }
        };

        private static readonly Regex ItemAttribute = new Regex("(\\w+)=\"([^\"]*)\"");

        /// <summary>The next scheduled run of the account, and whether that schedule is Immediate.</summary>
        public DateTime? GetImmediateSchedulerData(string userName, ref bool isImmediate)
        {
            DateTime? next = null;
            foreach (string line in ReadScheduleFile(ScheduleFolder(APPDATA_PATH, IBCOMMON)))
            {
                GlobalType.Scheduledval schedule = new GlobalType.Scheduledval();
                DateTime? time = LoadSchedulerStructure(line, ref schedule) ? ParseScheduleTime(schedule.Nexttransfer) : null;
                if (time.HasValue && string.Equals(schedule.username, userName, StringComparison.OrdinalIgnoreCase) && (!next.HasValue || time < next))
                {
                    next = time;
                    isImmediate = string.Equals(schedule.ScheduledForDay, "Immediate", StringComparison.OrdinalIgnoreCase);
                }
            }
            return next;
        }

        /// <summary>Fills the record from an &lt;item&gt; line; false when the line is no item.</summary>
        public static bool LoadSchedulerStructure(string content, ref GlobalType.Scheduledval schedule)
        {
            if (content == null || !content.TrimStart().StartsWith("<item", StringComparison.Ordinal))
                return false;
            object boxed = schedule;
            foreach (Match match in ItemAttribute.Matches(content))
            {
                for (int i = 0; i < ItemAttributes.GetLength(0); i++)
                {
                    if (ItemAttributes[i, 0] == match.Groups[1].Value)
                        typeof(GlobalType.Scheduledval).GetField(ItemAttributes[i, 1]).SetValue(boxed, match.Groups[2].Value);
                }
            }
            schedule = (GlobalType.Scheduledval)boxed;
            return true;
        }

        /// <summary>Every attribute of an &lt;item&gt; line, by its name.</summary>
        public static void LoadJsonSchedulerStructure(string content, ref IDictionary<string, string> schedule)
        {
            foreach (Match match in ItemAttribute.Matches(content ?? string.Empty))
                schedule[match.Groups[1].Value] = match.Groups[2].Value;
        }

        /// <summary>The record as an &lt;item&gt; line, as the schedule file and the web console keep it.</summary>
        public static void BuildRemoteManageXMLOutput(GlobalType.Scheduledval schedule, ref string xml)
        {
            StringBuilder item = new StringBuilder("<item");
            for (int i = 0; i < ItemAttributes.GetLength(0); i++)
            {
                item.Append(' ').Append(ItemAttributes[i, 0]).Append("=\"")
                    .Append(typeof(GlobalType.Scheduledval).GetField(ItemAttributes[i, 1]).GetValue(schedule)).Append('"');
            }
            xml = item.Append("/>").ToString();
        }

        /// <summary>Sets the status and running-record tags of the schedule file.</summary>
        public void ChangeSchFileData(string status, string currentRecord)
        {
            lock (ScheduleFileLock)
            {
                string folder = ScheduleFolder(APPDATA_PATH, IBCOMMON);
                List<string> lines = ReadScheduleFile(folder);
                lines[0] = string.Format(ScheduleHeader, status, currentRecord);
                WriteScheduleFile(folder, lines);
            }
        }

        /// <summary>A schedule time in the file's format or, as some writers leave it, the current culture's.</summary>
        public static DateTime? ParseScheduleTime(string text)
        {
            DateTime time;
            if (DateTime.TryParseExact(text, ScheduleTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
                return time;
            return null;
        }

        internal static string ScheduleFolder(string appPath, string ibcommon)
        {
            return appPath.TrimEnd('\\', '/') + "\\" + ibcommon + "\\";
        }

        /// <summary>The lines of the schedule file, the tag line first (made when absent).</summary>
        internal static List<string> ReadScheduleFile(string folder)
        {
            string path = folder + ResourceDictionary.Resources.GetResource("schDataFile");
            List<string> lines = File.Exists(path) ? File.ReadAllLines(path).Where(line => line.Trim().Length > 0).ToList() : new List<string>();
            if (lines.Count == 0 || lines[0].TrimStart().StartsWith("<item", StringComparison.Ordinal))
                lines.Insert(0, string.Format(ScheduleHeader, "0", string.Empty));
            return lines;
        }

        internal static void WriteScheduleFile(string folder, List<string> lines)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(folder + ResourceDictionary.Resources.GetResource("schDataFile"),
                string.Join("\r\n", lines) + "\r\n", new UTF8Encoding(false));
        }
    }
}
