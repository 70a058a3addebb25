using System;
using System.Collections.Generic;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    /// <summary>Reads the schedule file and starts the due backups.</summary>
    public class SchBackup
    {
        public List<GlobalType.Scheduledval> m_schlist = new List<GlobalType.Scheduledval>();

        public SchBackup(string appPath, string exePath) { }

        public void LoadSchData(ref GlobalType.Scheduledval schVal, bool allUsers, bool b2, bool b3, ref int eventId) { throw new NotImplementedException(); }
        public void CreateTimerObject() { throw new NotImplementedException(); }
        public void ExecuteSchBackup(string caller, string profileName, string opName, int retryCount) { throw new NotImplementedException(); }
        public void ExecuteCDPBackup(string caller, string userName, string opName, int retryCount, bool isCDP) { throw new NotImplementedException(); }
        public void WriteSchData(GlobalType.Scheduledval schVal, string userName, bool delete, bool b2, bool b3) { throw new NotImplementedException(); }
    }

    public class Scheduler
    {
        public Scheduler(string appPath) { }
        public string DaysAdd(string frequency, DateTime date, DateTime time, bool b) { throw new NotImplementedException(); }
    }

    public class SchUtil
    {
        public SchUtil(string appPath) { }
        public int GetNewSchRecordNo(string ibcommon) { throw new NotImplementedException(); }
    }
}
