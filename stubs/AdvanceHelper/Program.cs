// Stand-in for the helper programs of the advanced backups (SQL Server, Exchange mailbox restore
// and registration, Exchange Server restore, Office 365 backup; outside helpers that can't be had
// here), built once and copied under each helper's name: it records that it ran, by its name and
// with its arguments, in AdvanceHelper_ran.txt beside itself. As the Exchange Server restore helper
// it answers the request the product leaves in ExRestStatus.ini: Status=1 when the backup's INI
// file it names is there, else 0.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace AdvanceHelper
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string self = typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar);
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(self), "AdvanceHelper_ran.txt"),
                Path.GetFileName(self) + " " + string.Join(" ", args) + Environment.NewLine);
            string status = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BriveDor", "IBCOMMON", "ExRestStatus.ini");
            if (File.Exists(status) && !File.ReadAllText(status).Contains("Status="))
            {
                string backupIni = Regex.Match(File.ReadAllText(status), @"BackupINIFilePath=([^\r\n]*)").Groups[1].Value.Replace('\\', '/');
                File.AppendAllText(status, "Status=" + (File.Exists(backupIni) ? "1" : "0") + Environment.NewLine);
            }
        }
    }
}
