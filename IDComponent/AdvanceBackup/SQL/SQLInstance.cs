using System;
using System.Collections.Generic;

namespace IDComponent.AdvanceBackup
{
    public class SQLUserDefinedTypes
    {
        public class DatabaseDetail
        {
            public string Name { get; set; }
        }
    }
}

namespace IDComponent.AdvanceBackup.SQL
{
    /// <summary>The databases of one SQL Server instance.</summary>
    public class SQLInstance
    {
        public string ServerName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string TraceFile { get; set; }
        public string ErrorLog { get; set; }
        public string OutputLog { get; set; }
        public string Error { get; set; }
        public string AppPath { get; set; }
        public string LocalAppPath { get; set; }
        public void GetDatabaseFromDLL() { throw new NotImplementedException(); }
        public List<SQLUserDefinedTypes.DatabaseDetail> GetDatabaseList() { throw new NotImplementedException(); }
    }
}
