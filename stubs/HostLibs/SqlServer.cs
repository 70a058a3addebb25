// Stand-in for the SQL Server backup wrapper (a host that can't be had here): the databases of a
// server are the names in SQLSERVER_DATABASES (comma-separated), and a database backup writes
// "<path>\<server>\<database>\<database>.bak" naming the server, database and backup type.
using System;
using System.IO;

namespace SQLWrapperdll
{
    public partial class SQLDetails
    {
        public string[] ListDatabases(string server, string user, string password)
        {
            string names = Environment.GetEnvironmentVariable("SQLSERVER_DATABASES");
            if (string.IsNullOrEmpty(names))
                throw new InvalidOperationException("Cannot connect to " + server);
            return names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public void SQLDBbackup(string server, string user, string password, string database, string path, string backupType, ref bool succeeded)
        {
            try
            {
                string folder = path + "\\" + server.Replace("\\", " ").Replace("/", " ") + "\\" + database + "\\";
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + database + ".bak", server + "\n" + database + "\n" + backupType + "\n");
                succeeded = true;
            }
            catch (Exception)
            {
                succeeded = false;
            }
        }
    }
}
