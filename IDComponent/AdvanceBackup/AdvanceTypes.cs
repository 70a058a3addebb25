namespace IDComponent.AdvanceBackup
{
    public partial class SQLUserDefinedTypes
    {
        /// <summary>A SQL Server dump (.dmp) and where its database is restored; the service fills the Dmp* fields from the dump.</summary>
        public class DMPDetails
        {
            public string sDMPName, sDMPDataPath, sDMPLogPath, sOriginalUncPath, sRstDataBaseName, sRstDataName, sRstDataPath, sRstLogPath;
        }

        public class SQLRestoreStatus
        {
            public string DBName { get; set; }
            public string Status { get; set; }
        }
    }
}

namespace IDComponent.AdvanceBackup.HyperV
{
    public class VMDetails
    {
        public string Name { get; set; }
        public string VMID { get; set; }
        public string State { get; set; }
        public string Config { get; set; }
        public string VHDFilePath { get; set; }
    }

    public class VMBackupInfo
    {
        public string Name { get; set; }
        public string VMID { get; set; }
        public string VHDFile { get; set; }
        public string MetaDataFile { get; set; }
    }
}
