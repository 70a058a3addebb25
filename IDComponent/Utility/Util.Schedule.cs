using System;
using System.Collections.Generic;

namespace IDComponent.Utility
{
    public partial class Util
    {
        public DateTime? GetImmediateSchedulerData(string userName, ref bool isImmediate) { throw new NotImplementedException(); }
        /// <summary>
        /// Reads one "&lt;item recno=... /&gt;" record of the schedule file (the attributes that
        /// SchControl's BuildXMLOutput writes); false when the text holds no record.
        /// </summary>
        public static bool LoadSchedulerStructure(string content, ref GlobalType.Scheduledval schedule)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(content ?? string.Empty, "(\\w+)=\"([^\"]*)\""))
                values[match.Groups[1].Value] = match.Groups[2].Value;
            if (!values.ContainsKey("recno"))
                return false;
            Func<string, string> value = name => values.ContainsKey(name) ? values[name] : string.Empty;
            schedule.recordno = value("recno");
            schedule.BackupsetName = value("bksetname");
            schedule.Nexttransfer = value("nxttrftime");
            schedule.Actualtransfer = value("schtime");
            schedule.destination = value("dstpath");
            schedule.EncOption = value("encopt");
            schedule.Mirroring = value("mirropt");
            schedule.mailnoti = value("mailnoti");
            schedule.Mailto = value("email");
            schedule.username = value("uname");
            schedule.ScheduledForDay = value("freq");
            schedule.CuttOffTime = value("cutoff");
            schedule.ProfileUser = value("ProfileUser");
            schedule.Drive = value("Drive");
            return true;
        }
        public static void LoadJsonSchedulerStructure(string content, ref IDictionary<string, string> schedule) { throw new NotImplementedException(); }
        /// <summary>The record as the web console takes it: the schedule file's item element.</summary>
        public static void BuildRemoteManageXMLOutput(GlobalType.Scheduledval schedule, ref string xml)
        {
            xml = "<item recno=\"" + schedule.recordno + "\" bksetname=\"" + schedule.BackupsetName + "\" nxttrftime=\"" + schedule.Nexttransfer +
                "\" schtime=\"" + schedule.Actualtransfer + "\" dstpath=\"" + schedule.destination + "\" encopt=\"" + schedule.EncOption +
                "\" mirropt=\"" + schedule.Mirroring + "\" mailnoti=\"" + schedule.mailnoti + "\" email=\"" + schedule.Mailto +
                "\" uname=\"" + schedule.username + "\" freq=\"" + schedule.ScheduledForDay + "\" cutoff=\"" + schedule.CuttOffTime +
                "\" ProfileUser=\"" + schedule.ProfileUser + "\" Drive=\"" + schedule.Drive + "\"/>";
        }
    }
}
