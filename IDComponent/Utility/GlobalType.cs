using System;

namespace IDComponent.Utility
{
    /// <summary>
    /// The records the programs hand to each other: one schedule entry and the parameters of one
    /// engine run.
    /// </summary>
    public class GlobalType
    {
        /// <summary>One schedule record, as the schedule file keeps it.</summary>
        public struct Scheduledval
        {
            public string recordno;
            public string BackupsetName;
            public string Nexttransfer;
            public string Actualtransfer;
            public string destination;
            public string EncOption;
            public string Mirroring;
            public string mailnoti;
            public string Mailto;
            public string Ccto;
            public string username;
            public string ScheduledForDay;
            public string CuttOffTime;
            public string ProfileUser;
            public string Drive;
            public string Frequency;
            public string Type;
            public string hostname;
            public string Attachlog;
            public string Datesort;
            public string deletefile;
        }

        /// <summary>The parameters CommandBuilder turns into the engine's command line.</summary>
        public struct StructParams
        {
            public string sUsername;
            public string sProfileUser;
            public string sDestination;
            public string sBksetName;
            public string sOpType;
            public string OpName;
            public string sArgsFile;
            public string sOutputFile;
            public string sErrorFile;
            public string sPortNum;
            public string sCLUCloseFile;
            public string sBWFile;
            public string sCLUTempPath;
            public string sPortablePath;
            public string sNoMirrorPath;
            public string sVSSTemp;
            public string sSessionFile;
            public string sSourcePath;
            public string sAppDataPath;
            public string sExePath;
            public string sBksetFile;
            public string sCuttoffTime;
            public string sRestoreVersion;
            public string deviceId;
            public string StartDate;
            public string EndDate;
            public string sPassword;
            public string sPvtKey;
            public bool IsDedupServer;
            public bool bProxy;
            public bool bRsync;
            public bool bMultiEngine;
            public bool bIsLocalBackup;
            public bool bNoMirrorTrf;
            public bool org_loc_restore;
            public bool bRsyncEncStorage;
            public bool IsSnapshotRestore;
            public int nRetryCnt;
            public short nAppID;
        }

        /// <summary>One progress report of a running job (the attributes of the progress XML).</summary>
        public struct AttributeDetails
        {
            public string fBkupstart;
            public string fDesc;
            public string fName;
            public string fTotpercentage;
            public string fUserName;
            public string fTotalQuota;
            public string fUsedQuota;
        }

        /// <summary>The engine query a run makes: the account's quota, or its quota counted from the stored files.</summary>
        public struct OperationTypes
        {
            public bool getquotasize;
            public bool getquotasizefrom;
        }

        /// <summary>An engine run's search options (the quota query sets none).</summary>
        public struct SearchMethods
        {
        }

        /// <summary>An engine run's rename options (the quota query sets none).</summary>
        public struct RenameDetail
        {
        }
    }
}
