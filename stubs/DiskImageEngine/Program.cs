// Stand-in for the disk-imaging program, an outside program that reads raw disks and is not
// rebuilt. It takes the command that the disk-image library's stand-in prepares (name=value
// arguments: src, img, size, system, incremental), writes the image file, a description of the
// source (a full image replaces the file, an incremental one adds to it), and the result in the
// DiskBackup section of Backup.ini beside it, where the service reads it back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DiskImageEngine
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Dictionary<string, string> options = args.Where(arg => arg.Contains("="))
                .GroupBy(arg => arg.Substring(0, arg.IndexOf('='))).ToDictionary(g => g.Key, g => g.First().Substring(g.Key.Length + 1));
            string image;
            if (!options.TryGetValue("img", out image))
                return 1;
            string ini = Path.GetDirectoryName(Path.GetFullPath(image)) + "/Backup.ini";
            try
            {
                string text = string.Format("source={0} size={1} system={2} made={3:u}{4}", options["src"], options["size"], options["system"], DateTime.UtcNow, Environment.NewLine);
                if (options["incremental"] == "True")
                    File.AppendAllText(image, text);
                else
                    File.WriteAllText(image, text);
                HostLibs.StandInIni.Write(ini, "DiskBackup", "BackupStatus", "success");
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                HostLibs.StandInIni.Write(ini, "DiskBackup", "BackupStatus", "failure");
                return 1;
            }
        }
    }
}
