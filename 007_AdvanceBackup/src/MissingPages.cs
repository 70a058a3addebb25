// The Exchange Server (store level), SharePoint, Oracle and System State pages are not in the
// repository; each keeps here only the page contract the hub calls, and Launch opens nothing,
// so the hub stays on its home panel for these tiles.
using System;
using System.Windows.Forms;

namespace AdvanceBackup
{
    public class MissingPage : UserControl
    {
        public AppDetails ApplicationDetails { get; set; }
        public bool IsRestoreInProgress { get { return false; } }
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;
        public bool Launch(bool isBackup, bool isFromLocalBackup) { return false; }
        public void Reset() { }
    }
}

namespace AdvanceBackup.SharePoint
{
    public class SharePointControl : MissingPage { }
}

namespace AdvanceBackup.Oracle
{
    public class OracleServerControl : MissingPage { }
}

namespace AdvanceBackup.SystemState
{
    public class SystemStateControl : MissingPage { }
}
