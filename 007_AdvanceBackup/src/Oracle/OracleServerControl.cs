using IDComponent.Utility;

namespace AdvanceBackup.Oracle
{
    /// <summary>The Oracle page: its restore goes through the Oracle library (OracleLib.dll), which has no helper program.</summary>
    public class OracleServerControl : WorkloadPage
    {
        public OracleServerControl()
            : base(BackupSetType.Oracle, "Oracle", "Oracle Server", null)
        {
        }

        protected override bool Restore(string backupFolder)
        {
            return new OracleLib.OracleRestore().Restore(backupFolder);
        }
    }
}
