// Stand-in for the Oracle library (OracleLib.dll; Oracle can't be had here): a restore records that it ran, with
// its backup folder, in AdvanceHelper_ran.txt beside this library, as the helper stand-in does.
using System;
using System.IO;

namespace OracleLib
{
    public class OracleRestore
    {
        /// <summary>Restores the Oracle backup in the folder; false when there is no such folder.</summary>
        public bool Restore(string backupFolder)
        {
            if (!Directory.Exists(backupFolder))
                return false;
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(typeof(OracleRestore).Assembly.Location), "AdvanceHelper_ran.txt"),
                "OracleLib.dll Restore " + backupFolder + Environment.NewLine);
            return true;
        }
    }
}
