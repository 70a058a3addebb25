/*
 * Fetches the database names of one SQL Server through the SQL Server library and hands them on
 * through a text file. GetDatabaseFromDLL writes them to AppPath plus OutputLog in UTF-16, and
 * GetDatabaseList reads that file back into DatabaseDetail items. AppPath, OutputLog and ErrorLog
 * must be set before the calls, and the two calls must run in that order. A failure is kept in
 * Error and written to the error file rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IDComponent.Utility;

namespace IDComponent.AdvanceBackup
{
    public partial class SQLUserDefinedTypes
    {
        public class DatabaseDetail
        {
            public string Name { get; set; }
            public string Size { get; set; }
        }
    }
}

namespace IDComponent.AdvanceBackup.SQL
{
    /// <summary>
    /// The databases of one SQL Server instance: the SQL Server library lists them into
    /// OutputLog (one name a line) under AppPath, and its failure goes to ErrorLog.
    /// </summary>
    public class SQLInstance
    {
        public SQLInstance()
        {
            LocalAppPath = Util.GetLocalPath() + AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        }

        public string ServerName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string TraceFile { get; set; }
        public string ErrorLog { get; set; }
        public string OutputLog { get; set; }
        public string Error { get; set; }
        public string AppPath { get; set; }
        public string LocalAppPath { get; set; }

        public void GetDatabaseFromDLL()
        {
            try
            {
                var names = new SQLWrapperdll.SQLDetails().ListDatabases(ServerName, Username, Password);
                // WriteAllLines replaces any earlier list, so the file holds only the latest
                // successful run.
                File.WriteAllLines(AppPath + OutputLog, names, Encoding.Unicode);
            }
            catch (Exception ex)
            {
                // Error stays null on success, which SQLLogin reads as no message.
                Error = ex.Message;
                File.WriteAllText(AppPath + ErrorLog, ex.Message, Encoding.Unicode);
            }
        }

        public List<SQLUserDefinedTypes.DatabaseDetail> GetDatabaseList()
        {
            string file = AppPath + OutputLog;
            // A missing file gives an empty list rather than an error.
            if (!File.Exists(file))
                return new List<SQLUserDefinedTypes.DatabaseDetail>();
            // Blank lines are dropped and names trimmed; only Name is filled in.
            return File.ReadAllLines(file, Encoding.Unicode).Where(l => l.Trim().Length > 0)
                .Select(l => new SQLUserDefinedTypes.DatabaseDetail { Name = l.Trim() }).ToList();
        }
    }
}
