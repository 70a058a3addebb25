// Stand-in for the VMware disk tool (vmdisk.exe / vmdisk6.5.exe, over the VMware disk library,
// which can't be had here). "-clone <disk> -host <host> ... <[datastore] vm/file.vmdk>" copies the
// local disk onto the host's datastore, the folder <VMWARE_DATASTORE>/<host>/<datastore>/<vm>/
// (default root /tmp/VMwareDatastore), and then writes inc_stat.txt beside itself.
using System;
using System.IO;

namespace VMDisk
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int clone = Array.IndexOf(args, "-clone"), host = Array.IndexOf(args, "-host");
            if (clone < 0 || host < 0 || args.Length < clone + 3)
            {
                Console.Error.WriteLine("usage: vmdisk -clone <disk> -host <host> -user <user> -password <password> [-vm moref=<id> -thumb <print>] <[datastore] vm/file.vmdk>");
                return 2;
            }
            string target = args[args.Length - 1];
            string datastore = target.Substring(1, target.IndexOf(']') - 1), path = target.Substring(target.IndexOf(']') + 1).Trim();
            string file = Path.Combine(Environment.GetEnvironmentVariable("VMWARE_DATASTORE") ?? "/tmp/VMwareDatastore", args[host + 1], datastore, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.Copy(args[clone + 1], file, true);
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inc_stat.txt"), "1");
            return 0;
        }
    }
}
