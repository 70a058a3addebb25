using System;

namespace AdvanceBackup
{
    /// <summary>Raised when the screen moves between its home panel and a workload page.</summary>
    public delegate void ScreenNavigationHandler(NavigationEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        /// <summary>True when a workload page was opened from the home panel (the host shows "back").</summary>
        public bool FromHomeScreen { get; set; }
        public string HeaderText { get; set; }
    }

    public class VersionInfoArgs : EventArgs
    {
        public VersionInfoArgs(bool visible)
        {
            Visible = visible;
        }

        public bool Visible { get; private set; }
    }

    public class ScheduleEventArgs : EventArgs
    {
        public string BackupSet { get; set; }
        public bool IsLocalBackup { get; set; }
    }

    /// <summary>What the host hands every page: the data folder (ending in \), the program folder and the account.</summary>
    public class AppDetails
    {
        public string AppDataPath { get; set; }
        public string ExePath { get; set; }
        public string UserName { get; set; }
    }

    public enum ControlNames
    {
        HomeScreen,
        SQLServerControl,
        BrickControl,
        OracleServerControl,
        HyperVControl,
        ExchangeServerControl,
        SharePointControl,
        SystemStateControl,
        VMwareControl,
        Office365Control,
    }
}
