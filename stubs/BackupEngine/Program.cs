// Stand-in for the product's backup engine (BackgroundExe), an outside program that is not rebuilt.
// It takes the command line that IDComponent.Utility.CommandBuilder makes (--name=value), records
// its arguments, one a line, in <sAppDataPath><sCLUTempPath>\<sArgsFile>, and writes the result
// files that the scheduler reads back in the same folder: <sOutputFile>, a line with the status
// and the number of items of the backup set file (<sBksetFile>, one path a line) that exist, and
// <sErrorFile>, the items that don't, one a line. It copies nothing, but takes a tenth of a second
// an item; before each item it reads its close file (<sAppDataPath><sCLUCloseFile>): "3" there
// ends the run with the status Cancelled, the items gone through so far counted.
// The quota queries (--sOpType=GetQuota or QuotaFromFile) write instead the size and count of the
// account's stored files: the folder <BRIVEDOR_STORAGE_ROOT>/<sUsername> (default root
// /srv/BriveDorStorage), on a drive whose size is the total quota. Started with no arguments, as
// the tray keeps its background process alive, it records "<name> " in started.log beside itself
// and stays running, as that background process does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace BackupEngine
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "started.log"),
                    Path.GetFileNameWithoutExtension(AppDomain.CurrentDomain.FriendlyName) + " " + Environment.NewLine);
                Thread.Sleep(Timeout.Infinite);
                return 0;
            }
            Dictionary<string, string> options = new Dictionary<string, string>();
            foreach (string argument in args.Where(arg => arg.StartsWith("--") && arg.Contains("=")))
                options[argument.Substring(2, argument.IndexOf('=') - 2)] = argument.Substring(argument.IndexOf('=') + 1);
            string folder = Option(options, "sAppDataPath") + Option(options, "sCLUTempPath") + "\\";
            Directory.CreateDirectory(folder);
            File.WriteAllLines(folder + Option(options, "sArgsFile"), args);

            string operation = Option(options, "sOpType");
            if (operation == "GetQuota" || operation == "QuotaFromFile")
            {
                string storage = Path.Combine(Environment.GetEnvironmentVariable("BRIVEDOR_STORAGE_ROOT") ?? "/srv/BriveDorStorage", Option(options, "sUsername"));
                List<FileInfo> stored = Directory.Exists(storage) ? new DirectoryInfo(storage).GetFiles("*", SearchOption.AllDirectories).ToList() : new List<FileInfo>();
                long used = stored.Sum(file => file.Length);
                File.WriteAllText(folder + Option(options, "sOutputFile"), operation == "GetQuota"
                    ? string.Format("<quota status=\"SUCCESS\" totalquota=\"{0}\" usedquota=\"{1}\"/>", new DriveInfo(Path.GetPathRoot(Path.GetFullPath(storage))).TotalSize, used)
                    : string.Format("<quota quota_used=\"{0} bytes\" files_count=\"{1}\"/>", used, stored.Count));
                return 0;
            }

            string setFile = Option(options, "sBksetFile");
            List<string> items = File.Exists(setFile) ? File.ReadAllLines(setFile).Select(line => line.Trim()).Where(line => line.Length > 0).ToList() : new List<string>();
            string closeFile = Option(options, "sAppDataPath") + Option(options, "sCLUCloseFile");
            bool cancelled = false;
            List<string> done = new List<string>();
            foreach (string item in items)
            {
                cancelled = File.Exists(closeFile) && File.ReadAllText(closeFile).Trim() == "3";
                if (cancelled)
                    break;
                Thread.Sleep(100);
                done.Add(item);
            }
            List<string> missing = done.Where(item => !File.Exists(item) && !Directory.Exists(item)).ToList();
            if (!File.Exists(setFile))
                missing.Add("backup set file not found: " + setFile);
            File.WriteAllText(folder + Option(options, "sOutputFile"), string.Format("<item status=\"{0}\" bksetname=\"{1}\" files=\"{2}\"/>",
                cancelled ? "Cancelled" : missing.Count == 0 ? "Success" : "Failure", Option(options, "sBksetName"), done.Count(item => File.Exists(item) || Directory.Exists(item))));
            File.WriteAllLines(folder + Option(options, "sErrorFile"), missing);
            return missing.Count == 0 && !cancelled ? 0 : 1;
        }

        private static string Option(Dictionary<string, string> options, string name)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : string.Empty;
        }
    }
}
