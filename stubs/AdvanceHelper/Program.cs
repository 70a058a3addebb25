// Stand-in for the helper programs of the advanced backups (SQL Server, Exchange mailbox restore
// and registration, Exchange Server restore, Office 365 backup, Hyper-V restore; outside helpers
// that can't be had here), built once and copied under each helper's name: it records that it ran,
// by its name and with its arguments, in AdvanceHelper_ran.txt beside itself. As the Exchange Server
// restore helper it answers the request the product leaves in ExRestStatus.ini: Status=1 when the
// backup's INI file it names is there, else 0. As the Hyper-V helper (HyperVBackup.exe) it restores
// the VM that HypervInput.dat names: the VM's backup folder is copied back to
// <HYPERV_VM_ROOT>/<vm id>/ (a VM there before is deleted) and the outcome written to hypvrest.txt.
using System;
using System.IO;
using System.Text;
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
            if (Path.GetFileName(self) == "HyperVBackup.exe")
                RestoreHyperV();
        }

        /// <summary>
        /// HypervInput.dat, in the product's data folder, holds '\b'-separated: the VM's name, its id,
        /// the IBCOMMON folder, three file names, "-r", the VM's backup folder and its metadata file.
        /// </summary>
        private static void RestoreHyperV()
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BriveDor", "HypervInput.dat");
            string[] input = File.ReadAllText(data, Encoding.Unicode).Replace('\\', '/').Split('\b');
            if (input.Length < 8 || input[6] != "-r")
                return;
            string result = "Restore of " + input[0] + ": success";
            try
            {
                DirectoryInfo backup = new DirectoryInfo(input[7]);
                string vm = Path.Combine(Environment.GetEnvironmentVariable("HYPERV_VM_ROOT"), input[1]);
                if (Directory.Exists(vm))
                    Directory.Delete(vm, true);
                foreach (FileInfo file in backup.GetFiles("*", SearchOption.AllDirectories))
                {
                    string copy = Path.Combine(vm, file.FullName.Substring(backup.FullName.TrimEnd('/').Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    file.CopyTo(copy);
                }
            }
            catch (Exception ex)
            {
                result = "Restore of " + input[0] + " failed: " + ex.Message;
            }
            File.WriteAllText(input[2] + "hypvrest.txt", result);
        }
    }
}
