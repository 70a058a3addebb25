using System;
using System.Collections.Generic;
using System.Linq;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    /// <summary>Reads the schedule file and starts the due backups.</summary>
    public class SchBackup
    {
        public List<GlobalType.Scheduledval> m_schlist = new List<GlobalType.Scheduledval>();

        public SchBackup(string appPath, string exePath) { }

        public void LoadSchData(ref GlobalType.Scheduledval schVal, bool allUsers, bool b2, bool b3, ref int eventId) { throw new NotImplementedException(); }
        public void CreateTimerObject() { throw new NotImplementedException(); }
        public void ExecuteSchBackup(string caller, string profileName, string opName, int retryCount) { throw new NotImplementedException(); }
        public void ExecuteCDPBackup(string caller, string userName, string opName, int retryCount, bool isCDP) { throw new NotImplementedException(); }
        public void WriteSchData(GlobalType.Scheduledval schVal, string userName, bool delete, bool b2, bool b3) { throw new NotImplementedException(); }
    }

    public class Scheduler
    {
        public Scheduler(string appPath) { }
        public string DaysAdd(string frequency, DateTime date, DateTime time, bool b) { throw new NotImplementedException(); }
    }

    /// <summary>The folders and account a schedule screen works for.</summary>
    public class SchGlobalOperation
    {
        public string sAppPath;
        public string sEXEPath;
        public string sUsername;

        public SchGlobalOperation(string appPath, string exePath, string userName)
        {
            sAppPath = appPath;
            sEXEPath = exePath;
            sUsername = userName;
        }
    }

    /// <summary>
    /// The schedule file of the screens: one "&lt;item recno=... /&gt;" line a record, in
    /// APPDATA\IBCOMMON\schDataFile; next run times are "MM-dd-yyyy H:mm:ss".
    /// </summary>
    public class SchUtil
    {
        public const string DateFormat = "MM-dd-yyyy H:mm:ss";
        private readonly string appPath;

        public SchUtil(string appPath) { this.appPath = appPath ?? string.Empty; }

        private string SchFile(string ibcommon)
        {
            return appPath + "\\" + ibcommon + "\\" + AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
        }

        /// <summary>The record lines of the schedule file.</summary>
        public List<string> GetSchListItems(string ibcommon)
        {
            string file = SchFile(ibcommon);
            if (!System.IO.File.Exists(file))
                return new List<string>();
            return System.IO.File.ReadAllLines(file).Where(line => line.TrimStart().StartsWith("<item ")).ToList();
        }

        /// <summary>One more than the highest record number in the schedule file.</summary>
        public int GetNewSchRecordNo(string ibcommon)
        {
            int highest = 0;
            foreach (string line in GetSchListItems(ibcommon))
            {
                GlobalType.Scheduledval record = new GlobalType.Scheduledval();
                Util.LoadSchedulerStructure(line, ref record);
                int number;
                if (int.TryParse(record.recordno, out number) && number > highest)
                    highest = number;
            }
            return highest + 1;
        }

        /// <summary>Today at 9 pm, or tomorrow when that is past.</summary>
        public DateTime RecommendedTimeDefault()
        {
            DateTime time = DateTime.Today.AddHours(21);
            return time > DateTime.Now ? time : time.AddDays(1);
        }

        /// <summary>
        /// The next run: "Hourly" one hour on, "Monthly" on the day of the monthly date, else the
        /// first of the listed days (1 Sunday to 7 Saturday, commas allowed) at the time given.
        /// </summary>
        public string pSch_Build_Date(string days, DateTime monthly, DateTime time)
        {
            DateTime now = DateTime.Now;
            DateTime next;
            if (string.Equals(days, "Hourly", StringComparison.OrdinalIgnoreCase))
                next = new DateTime(now.Year, now.Month, now.Day, now.Hour, time.Minute, 0).AddHours(1);
            else if (string.Equals(days, "Monthly", StringComparison.OrdinalIgnoreCase))
            {
                next = MonthlyRun(now.Year, now.Month, monthly.Day, time);
                if (next <= now)
                    next = MonthlyRun(now.AddMonths(1).Year, now.AddMonths(1).Month, monthly.Day, time);
            }
            else
            {
                string digits = (days ?? string.Empty).Replace(",", "");
                next = now.Date.Add(time.TimeOfDay);
                for (int i = 0; i < 8; i++, next = next.AddDays(1))
                    if (next > now && (digits.Length == 0 || digits.Contains(((int)next.DayOfWeek + 1).ToString())))
                        break;
            }
            return next.ToString(DateFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static DateTime MonthlyRun(int year, int month, int day, DateTime time)
        {
            return new DateTime(year, month, Math.Min(day, DateTime.DaysInMonth(year, month))).Add(time.TimeOfDay);
        }

        /// <summary>Whether the text is one or more e-mail addresses, separated by "," or ";".</summary>
        public bool ValidateMailid(string mailIds)
        {
            string[] addresses = (mailIds ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            if (addresses.Length == 0)
                return false;
            foreach (string address in addresses)
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(address.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                    return false;
            }
            return true;
        }
    }
}
