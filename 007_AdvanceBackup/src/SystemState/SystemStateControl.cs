using IDComponent.AppResource;
using IDComponent.Utility;

namespace AdvanceBackup.SystemState
{
    /// <summary>The System State page: its set is named IBIDSYSTEMSTATE, its restore runs the system-state helper (IB_ID_SYSTEMBKPEXE).</summary>
    public class SystemStateControl : WorkloadPage
    {
        public SystemStateControl()
            : base(BackupSetType.SystemState, ResourceDictionary.Resources.GetResource("IBIDSYSTEMSTATE"), "System state", ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE"))
        {
        }
    }
}
