using System;
using System.Globalization;
using System.Linq;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    /// <summary>Works out when a schedule runs next.</summary>
    public class Scheduler
    {
        public Scheduler(string appPath)
        {
        }

        /// <summary>
        /// The first run of the frequency, at the time of day given, on or after the date and later
        /// than now. The frequency is "Hourly", "Monthly" (the date's day of the month), "Immediate"
        /// (the date and time as they are) or the digits of the week days, 1 for Sunday to 7 for
        /// Saturday ("1234567" every day). The result is in the current culture's short date and
        /// long time when inCurrentCulture is set, else in the schedule file's format.
        /// </summary>
        public string DaysAdd(string frequency, DateTime date, DateTime time, bool inCurrentCulture)
        {
            string freq = (frequency ?? string.Empty).Trim().ToLowerInvariant();
            string days = new string(freq.Where(day => day >= '1' && day <= '7').ToArray());
            DateTime start = date.Date + time.TimeOfDay, next = start, now = DateTime.Now;
            for (int months = 0; freq != "immediate" && (next <= now || (days.Length > 0 && days.IndexOf((char)('1' + (int)next.DayOfWeek)) < 0)); )
            {
                if (freq == "hourly")
                    next = next.AddHours(1);
                else if (freq == "monthly")
                    next = start.AddMonths(++months);
                else
                    next = next.AddDays(1);
            }
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            return inCurrentCulture ? next.ToString(format.ShortDatePattern + " " + format.LongTimePattern, CultureInfo.CurrentCulture)
                : next.ToString(Util.ScheduleTimeFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The account's next scheduled run: its time in the schedule file's format, a twelve-digit
        /// key (yyyyMMddHHmm; "000000010000" for an Immediate schedule, "000000000000" for none), its
        /// backup set and its computer, and whether it is Immediate.
        /// </summary>
        public void GetImmediateSchedulerData(string userName, Util util, string ibcommon, ref string nextRun, ref string smallDate,
            ref string backupSetName, ref string desktopName, ref bool isImmediate)
        {
            DateTime? next = null;
            nextRun = string.Empty;
            smallDate = "000000000000";
            foreach (string line in Util.ReadScheduleFile(Util.ScheduleFolder(util.APPDATA_PATH, ibcommon)))
            {
                GlobalType.Scheduledval schedule = new GlobalType.Scheduledval();
                DateTime? time = Util.LoadSchedulerStructure(line, ref schedule) ? Util.ParseScheduleTime(schedule.Nexttransfer) : null;
                if (!time.HasValue || !string.Equals(schedule.username, userName, StringComparison.OrdinalIgnoreCase) || (next.HasValue && time >= next))
                    continue;
                next = time;
                isImmediate = string.Equals(schedule.ScheduledForDay, "Immediate", StringComparison.OrdinalIgnoreCase);
                nextRun = time.Value.ToString(Util.ScheduleTimeFormat, CultureInfo.InvariantCulture);
                smallDate = isImmediate ? "000000010000" : time.Value.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture);
                backupSetName = schedule.BackupsetName ?? string.Empty;
                desktopName = schedule.hostname ?? string.Empty;
            }
        }
    }
}
