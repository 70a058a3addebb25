using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    /// <summary>What the schedule editor asks of the schedule file.</summary>
    public class SchUtil
    {
        private readonly string appPath;

        public SchUtil(string appPath)
        {
            this.appPath = appPath;
        }

        /// <summary>The time a new schedule is offered: 8 PM, today or, once past, tomorrow.</summary>
        public DateTime RecommendedTimeDefault()
        {
            DateTime time = DateTime.Today.AddHours(20);
            return time > DateTime.Now ? time : time.AddDays(1);
        }

        /// <summary>The &lt;item&gt; lines of the schedule file.</summary>
        public List<string> GetSchListItems(string ibcommon)
        {
            return Util.ReadScheduleFile(Util.ScheduleFolder(appPath, ibcommon)).Skip(1).ToList();
        }

        /// <summary>
        /// The first run, in the schedule file's format, of the frequency the editor shows: the
        /// day digits (commas allowed), "Hourly", "Immediate", or "Monthly" on the day of the monthly date.
        /// </summary>
        public string pSch_Build_Date(string dayDigits, DateTime monthly, DateTime time)
        {
            string frequency = (dayDigits ?? string.Empty).Replace(",", string.Empty);
            DateTime date = string.Equals(frequency, "Monthly", StringComparison.OrdinalIgnoreCase) ? monthly : DateTime.Today;
            return new Scheduler(appPath).DaysAdd(frequency, date, time, false);
        }

        /// <summary>One more than the highest record number of the schedule file.</summary>
        public int GetNewSchRecordNo(string ibcommon)
        {
            int highest = 0, number;
            foreach (string line in GetSchListItems(ibcommon))
            {
                if (int.TryParse(Util.GetAttributeValue("recno=\"", line), out number))
                    highest = Math.Max(highest, number);
            }
            return highest + 1;
        }

        /// <summary>True when every address of the list (',' or ';' between) is well formed, or the list is empty.</summary>
        public bool ValidateMailid(string mailIds)
        {
            return (mailIds ?? string.Empty).Split(',', ';').Select(mail => mail.Trim()).Where(mail => mail.Length > 0)
                .All(mail => Regex.IsMatch(mail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"));
        }
    }

    /// <summary>The paths and account the schedule editor works with.</summary>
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
}
