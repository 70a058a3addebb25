using System.Collections.Generic;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace UserControls
{
    /// <summary>The schedule settings an administrator has locked for the shown backup set.</summary>
    public class SchLockSettings
    {
        public bool IsTimeLocked { get; set; }
        public bool IsDaysLocked { get; set; }
        public bool IsCutoffTimeLocked { get; set; }
        public bool IsEMailNotificationLocked { get; set; }
        public bool IsNotifyMeOnDesktopLocked { get; set; }
        public bool IsStartMissedSchBkpLocked { get; set; }
    }

    /// <summary>Two schedule records are the same record when their record numbers are.</summary>
    public class SchDataCompare : IEqualityComparer<Scheduledval>
    {
        public bool Equals(Scheduledval x, Scheduledval y)
        {
            return x.recordno == y.recordno;
        }

        public int GetHashCode(Scheduledval obj)
        {
            return obj.recordno == null ? 0 : obj.recordno.GetHashCode();
        }
    }
}
