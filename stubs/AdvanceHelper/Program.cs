// Stand-in for the helper programs of the advanced backups (SQL Server, Exchange mailbox restore
// and registration, Office 365 backup; outside helpers that can't be had here), built once and
// copied under each helper's name: it records that it ran, by its name and with its arguments,
// in AdvanceHelper_ran.txt beside itself.
using System;
using System.IO;

namespace AdvanceHelper
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string self = typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar);
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(self), "AdvanceHelper_ran.txt"),
                Path.GetFileName(self) + " " + string.Join(" ", args) + Environment.NewLine);
        }
    }
}
