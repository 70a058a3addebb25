/*
 * Collects a server name, user name and password. On OK it has SQLInstance query the server, write
 * the database names into the IBCOMMON folder under the application data path, and read them back
 * into Databases. The dialog's message is the instance's Error, so an empty or null one closes it
 * with OK.
 */
using System.Collections.Generic;
using IDComponent.AdvanceBackup.SQL;
using IDComponent.TCP;
using static IDComponent.AdvanceBackup.SQLUserDefinedTypes;

namespace AdvanceBackup.SQLServer
{
    /// <summary>Signs in to a SQL Server and lists its databases (SQLInstance, into IBCOMMON\SQLDBList.txt).</summary>
    public class SQLLogin : LoginDialog
    {
        public delegate void ParameterizedMethodInvoker(object param, TCPMessage message);

        public SQLLogin() : base("SQL Server login", "Server name", "User name", "Password")
        {
        }

        public string ServerName => Fields[0].Text.Trim();
        public string UserName => Fields[1].Text.Trim();
        public string Password => Fields[2].Text;
        public List<DatabaseDetail> Databases { get; private set; }
        /// <summary>The databases in the simple recovery model; the server's wrapper reports none.</summary>
        public List<string> SimpleDbList { get; private set; } = new List<string>();

        protected override string Login()
        {
            SQLInstance instance = new SQLInstance
            {
                ServerName = ServerName, Username = UserName, Password = Password,
                AppPath = ApplicationDetails.AppDataPath + "IBCOMMON\\", OutputLog = "SQLDBList.txt", ErrorLog = "SQLDBError.txt"
            };
            // The list is read from the file this call writes; after a failure no new file is
            // written, so any file left from an earlier run is read instead.
            instance.GetDatabaseFromDLL();
            Databases = instance.GetDatabaseList();
            return instance.Error;
        }
    }
}
