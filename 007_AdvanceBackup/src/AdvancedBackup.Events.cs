/*
 * Declares the delegate types the workload pages use to ask the host to open or refresh the
 * scheduler, private aliases for events the class raises elsewhere, and resource values that the
 * tile handlers use. The static strings are looked up once per process rather than per instance,
 * so the resource dictionary must be able to answer when AdvancedBackup is first used.
 */
using System;
using IDComponent.AppResource;
using static IDComponent.Utility.Util;

namespace AdvanceBackup
{
    /// <summary>The delegates the pages use, and the names under which the tile handlers raise the events of AdvancedBackup.cs.</summary>
    public partial class AdvancedBackup
    {
        public delegate void LaunchScheduleHandler(ScheduleEventArgs e);
        public delegate void RefreshScheduleHandler();

        private EventHandler<VersionInfoArgs> evVersionInfoVisibleChanged;
        /// <summary>
        /// This is an expression-bodied property, so it reads Navigated on every access. Handlers
        /// subscribed after construction are still seen, which would not hold if the delegate were
        /// copied into a field.
        /// </summary>
        private ScreenNavigationHandler evNavigateOptionsTab => Navigated;
        private EventHandler evStopServicesPolling => HandleServiceStopped;

        private static string IB_ID_SQLBACKUPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLBACKUPEXE");
        private static string IB_ID_SQLDBLISTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLDBLISTEXE");
        private static string IB_ID_SHAREPOINTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SHAREPOINTEXE");
        private static string IB_ID_EXCHBKP64EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP64EXE");
        private static string IB_ID_EXCHBKP2010EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2010EXE");
        private static string IB_ID_EXCHBKP2013EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2013EXE");
        private static string IB_ID_EXCHBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKPEXE");
        private static string IB_ID_EXCHBRICKEXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBRICKEXE");
        private static string ELMERA_BRIVEDOR_REGEXE = ResourceDictionary.Resources.GetResource("ELMERA_BRIVEDOR_REGEXE");
        private static string IB_ID_SYSTEMBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE");
    }
}
