// Stand-in for the SQL Server restore of the wrapper (a host that can't be had here): a dump is a
// text file whose second line names its database (as the stand-in's backup writes it), else its
// file name "[database].dmp"; the database's files are <database>.mdf and <database>_log.ldf in
// the folder named by SQLSERVER_DATA (default /tmp/SQLServerData), and a restore writes them
// there from the dump.
using System;
using System.IO;

namespace SQLWrapperdll
{
    public partial class SQLDetails
    {
        public static string DataFolder => Environment.GetEnvironmentVariable("SQLSERVER_DATA") ?? "/tmp/SQLServerData";

        /// <summary>The database of a dump and its data and log files: {database, data file, log file}.</summary>
        public string[] ReadDumpHeader(string server, string user, string password, string dumpFile)
        {
            string[] lines = File.ReadAllLines(dumpFile);
            string database = lines.Length > 1 && lines[1].Trim().Length > 0 ? lines[1].Trim() : Path.GetFileNameWithoutExtension(dumpFile).Trim('[', ']');
            return new[] { database, DataFolder + "\\" + database + ".mdf", DataFolder + "\\" + database + "_log.ldf" };
        }

        public void RestoreDump(string server, string user, string password, string dumpFile, string database, string dataFolder, string logFolder)
        {
            string dump = File.ReadAllText(dumpFile);
            Directory.CreateDirectory(dataFolder);
            Directory.CreateDirectory(logFolder);
            File.WriteAllText(Path.Combine(dataFolder, database + ".mdf"), dump);
            File.WriteAllText(Path.Combine(logFolder, database + "_log.ldf"), "log of " + database + "\n");
        }
    }
}
