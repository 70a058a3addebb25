/*
 * Checks how Scheduler.DaysAdd computes the next run for week-day, hourly and monthly frequencies,
 * and how SchBackup.WriteSchData and SchUtil replace and number records in a schedule list kept
 * under a throwaway folder.
 */
using System;
using System.Globalization;
using System.IO;
using IDComponent.AppResource;
using IDComponent.Scheduler;
using IDComponent.Utility;
using Xunit;

namespace Tests.Scheduler
{
    /// <summary>The rules the scheduled backups rest on: the next run of a frequency, and the record numbers.</summary>
    public class SchedulerRuleTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test instance, removed again in Dispose.
        /// </summary>
        private readonly string appPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public SchedulerRuleTests()
        {
            // Loaded first because the tests resolve resources such as IBCOMMON.
            ResourceDictionary.Resources.LoadResources(1);
        }

        public void Dispose()
        {
            if (Directory.Exists(appPath))
                Directory.Delete(appPath, true);
        }

        /// <summary>
        /// Parses DaysAdd's result with the schedule format and the invariant culture; passing
        /// false selects that format, while true switches to the current culture, as the last check
        /// below shows.
        /// </summary>
        private static DateTime Run(string frequency, DateTime date)
        {
            return DateTime.ParseExact(new IDComponent.Scheduler.Scheduler("").DaysAdd(frequency, date, date, false), Util.ScheduleTimeFormat, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void NextRunFollowsTheWeekDaysTheMonthOrTheHour()
        {
            // The Monday at least a week ahead, at 10:00: on a Wednesday (DayOfWeek 3) it adds 7 +
            // (8 - 3) % 7 = 12 days, and on a Monday exactly 7.
            DateTime monday = DateTime.Today.AddDays(7 + (8 - (int)DateTime.Today.DayOfWeek) % 7).AddHours(10);
            // Days are digits counted from 1 for Sunday: "246" includes Monday, so the date is
            // kept; "4" gives Wednesday, two days on; "17" gives Saturday, five days on.
            Assert.Equal(monday, Run("246", monday));
            Assert.Equal(monday.AddDays(2), Run("4", monday));
            Assert.Equal(monday.AddDays(5), Run("17", monday));

            // A start 330 minutes back steps forward by whole hours to the first time after now,
            // so the minute of the start is kept.
            DateTime hourly = Run("Hourly", DateTime.Now.AddMinutes(-330));
            Assert.InRange(hourly, DateTime.Now, DateTime.Now.AddHours(1));
            Assert.Equal(DateTime.Now.AddMinutes(-330).Minute, hourly.Minute);

            // January 31 of last year steps a month at a time to the first date after now, clamped
            // to the month's last day when it has fewer than 31.
            DateTime monthly = Run("Monthly", new DateTime(DateTime.Today.Year - 1, 1, 31, 9, 0, 0));
            Assert.True(monthly > DateTime.Now && monthly.AddMonths(-1) <= DateTime.Now);
            Assert.Equal(Math.Min(31, DateTime.DaysInMonth(monthly.Year, monthly.Month)), monthly.Day);

            // The remote console's requests read the result back in the current culture.
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            Assert.Equal(monday, DateTime.ParseExact(new IDComponent.Scheduler.Scheduler("").DaysAdd("2", monday, monday, true),
                format.ShortDatePattern + " " + format.LongTimePattern, CultureInfo.CurrentCulture));
        }

        [Fact]
        public void RecordsAreReplacedByTheirNumberAndNewOnesNumberedAfterTheHighest()
        {
            // An empty exe path is enough because nothing is launched.
            SchBackup schedules = new SchBackup(appPath, "");
            SchUtil schUtil = new SchUtil(appPath);
            string common = ResourceDictionary.Resources.GetResource("IBCOMMON");
            // An empty list gives 1 as the next number.
            Assert.Equal(1, schUtil.GetNewSchRecordNo(common));

            GlobalType.Scheduledval record = new GlobalType.Scheduledval { recordno = "7", BackupsetName = "Docs", username = "alice", ScheduledForDay = "1234567", Nexttransfer = "12-24-2030 9:05:00" };
            schedules.WriteSchData(record, "alice", false, false, false);
            schedules.WriteSchData(new GlobalType.Scheduledval { recordno = "3", BackupsetName = "Photos", username = "alice" }, "alice", false, false, false);
            record.ScheduledForDay = "Hourly";
            schedules.WriteSchData(record, "alice", false, false, false);
            // Rewriting record 7 with Hourly replaced it in place, so two lines remain; the next
            // number is one above the highest, 8.
            Assert.Equal(8, schUtil.GetNewSchRecordNo(common));
            Assert.Equal(2, schUtil.GetSchListItems(common).Count);
            Assert.Contains("freq=\"Hourly\"", schUtil.GetSchListItems(common)[0]);

            // After this write with the first flag true, 3 is the highest number left, so the next
            // number becomes 4.
            schedules.WriteSchData(record, "alice", true, false, false);
            Assert.Equal(4, schUtil.GetNewSchRecordNo(common));
        }
    }
}
