// Stand-in for the helper programs of the advanced backups (SQL Server, Exchange mailbox restore
// and registration, Exchange Server restore, Office 365 backup, SharePoint and System State restore,
// Hyper-V restore; outside helpers that can't be had here), built once and copied under each helper's
// name: it records that it ran, by its name and with its arguments, in
// AdvanceHelper_ran.txt beside itself. As the Exchange Server restore helper it answers the request
// the product leaves in ExRestStatus.ini: it restores the databases that ExchRestoreINI.ini names to
// <EXCHANGE_DATA>/<storage group>/<database>/ (default /tmp/ExchangeData) and writes Status=1, or
// Status=0 when that file names none. As the SharePoint (BriveDorSharePoint.exe) and System State
// (BriveDorSystemState.exe) helpers it restores the backup folder it is given: a SharePoint backup
// holds spbrtoc.xml, its table of contents; a System State backup is a SystemStateData folder with
// files. It copies the folder into SHAREPOINT_DATA (default /tmp/SharePointData) or SYSTEMSTATE_ROOT
// (default /tmp/SystemState) and exits 0, or exits 1 when the folder holds no backup of its kind.
// As the Hyper-V helper (HyperVBackup.exe) it restores the VM that HypervInput.dat names: the VM's
// backup folder is copied back to <HYPERV_VM_ROOT>/<vm id>/ (a VM there before is deleted) and the
// outcome written to hypvrest.txt.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace AdvanceHelper
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string self = typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar);
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(self), "AdvanceHelper_ran.txt"),
                Path.GetFileName(self) + " " + string.Join(" ", args) + Environment.NewLine);
            string common = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BriveDor", "IBCOMMON");
            string status = Path.Combine(common, "ExRestStatus.ini");
            if (File.Exists(status) && !File.ReadAllText(status).Contains("Status="))
                File.AppendAllText(status, "Status=" + (RestoreExchange(Path.Combine(common, "ExchRestoreINI.ini")) ? "1" : "0") + Environment.NewLine);
            string folder = args.Length > 0 ? args[0].Replace('\\', '/') : string.Empty;
            switch (Path.GetFileName(self))
            {
                case "HyperVBackup.exe":
                    RestoreHyperV();
                    break;
                case "BriveDorSharePoint.exe":
                    return Restore(folder, File.Exists(Path.Combine(folder, "spbrtoc.xml")), "SHAREPOINT_DATA", "/tmp/SharePointData");
                case "BriveDorSystemState.exe":
                    return Restore(folder, Path.GetFileName(folder.TrimEnd('/')) == "SystemStateData" && Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Any(), "SYSTEMSTATE_ROOT", "/tmp/SystemState");
            }
            return 0;
        }

        /// <summary>Copies a backup folder into the folder the setting names: 0, or 1 when it holds no backup.</summary>
        private static int Restore(string folder, bool isBackup, string setting, string defaultTarget)
        {
            if (!isBackup)
                return 1;
            CopyFolder(folder, Environment.GetEnvironmentVariable(setting) ?? defaultTarget);
            return 0;
        }

        /// <summary>Copies the folder's files and sub-folders into the target, replacing files there.</summary>
        private static void CopyFolder(string folder, string target)
        {
            foreach (string subFolder in Directory.GetDirectories(folder))
                CopyFolder(subFolder, Path.Combine(target, Path.GetFileName(subFolder)));
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(folder))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
        }

        /// <summary>A value of the product's INI file, in the section of the profile (the user the helper runs as).</summary>
        private static string ReadIni(string file, string section, string key)
        {
            Match values = Regex.Match(File.Exists(file) ? File.ReadAllText(file) : string.Empty, @"(?im)^\[" + Regex.Escape(Environment.UserName + section) + @"\][^\n]*(\n(?!\[)[^\n]*)*");
            return Regex.Match(values.Value, @"(?im)^" + Regex.Escape(key) + @"=([^\r\n]*)").Groups[1].Value;
        }

        /// <summary>
        /// ExchRestoreINI.ini holds, in [RESTORE INFORMATION], NOSG storage groups SG1.., and in each group's
        /// [RST OF-&gt;group] NODB databases DB1.. with their "database-&gt;BKP PATH" folders. False when it names none.
        /// </summary>
        private static bool RestoreExchange(string list)
        {
            int groups, databases, restored = 0;
            try
            {
                int.TryParse(ReadIni(list, "RESTORE INFORMATION", "NOSG"), out groups);
                for (int group = 1; group <= groups; group++)
                {
                    string name = ReadIni(list, "RESTORE INFORMATION", "SG" + group), section = "RST OF->" + name;
                    int.TryParse(ReadIni(list, section, "NODB"), out databases);
                    for (int number = 1; number <= databases; number++, restored++)
                    {
                        string database = ReadIni(list, section, "DB" + number);
                        CopyFolder(ReadIni(list, section, database + "->BKP PATH").Replace('\\', '/'),
                            Path.Combine(Environment.GetEnvironmentVariable("EXCHANGE_DATA") ?? "/tmp/ExchangeData", name, database));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return restored > 0;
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
                string vm = Path.Combine(Environment.GetEnvironmentVariable("HYPERV_VM_ROOT"), input[1]);
                if (Directory.Exists(vm))
                    Directory.Delete(vm, true);
                CopyFolder(input[7], vm);
            }
            catch (Exception ex)
            {
                result = "Restore of " + input[0] + " failed: " + ex.Message;
            }
            File.WriteAllText(input[2] + "hypvrest.txt", result);
        }
    }
}
