// Stand-in for the Oracle library (OracleLib.dll; Oracle can't be had here): an Oracle backup is a folder that
// holds the database's datafiles (*.dbf); a restore copies its files into the folder named by ORACLE_DATA
// (default /tmp/OracleData).
using System;
using System.IO;

namespace OracleLib
{
    public class OracleRestore
    {
        /// <summary>Restores the Oracle backup in the folder; false when the folder holds none.</summary>
        public bool Restore(string backupFolder)
        {
            if (!Directory.Exists(backupFolder) || Directory.GetFiles(backupFolder, "*.dbf").Length == 0)
                return false;
            string target = Environment.GetEnvironmentVariable("ORACLE_DATA") ?? "/tmp/OracleData";
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(backupFolder))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            return true;
        }
    }
}
