using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.VisualBasic.Devices;

namespace PriroNia
{
    /// <summary>
    /// The machine facts the Info tab and the inventory file show, read from Environment,
    /// DriveInfo, NetworkInterface and, where the machine has it, /proc/meminfo and /sys (no WMI).
    /// </summary>
    public static class GetSystemInfo
    {
        public static string myUserName = "", myMachineName = "", mySerialNumber = "", myWindowsName = "", myWindowsVersion = "", myMemory = "", myExternalIP = "";
        public static List<DriveInfo> myDrives = new List<DriveInfo>();
        public static List<string> myIPList = new List<string>();

        public static void GetSystemInformation()
        {
            GlobalBugTracer.LogPoint("GetSystemInformation()");
            myUserName = Environment.UserDomainName + @"\" + Environment.UserName;
            myMachineName = Environment.MachineName;
            myWindowsName = Environment.OSVersion.VersionString;
            myWindowsVersion = Environment.OSVersion.Version.ToString();
            try
            {
                mySerialNumber = File.Exists("/sys/class/dmi/id/product_serial") ? File.ReadAllText("/sys/class/dmi/id/product_serial").Trim() : "";
            }
            catch (Exception ex)
            {
                mySerialNumber = "";
                GlobalLogError.LogTheError("GetSystemInformation - Serial Number", ex);
            }
            try
            {
                ulong bytes;
                if (File.Exists("/proc/meminfo"))
                {
                    string memTotal = File.ReadAllLines("/proc/meminfo").First(line => line.StartsWith("MemTotal:"));
                    bytes = ulong.Parse(memTotal.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) * 1024;
                }
                else
                {
                    bytes = new ComputerInfo().TotalPhysicalMemory;
                }
                myMemory = Math.Round(bytes / 1073741824.0, 1) + " GB";
            }
            catch (Exception ex)
            {
                myMemory = "";
                GlobalLogError.LogTheError("GetSystemInformation - Memory", ex);
            }
            myDrives = DriveInfo.GetDrives().Where(d => d.IsReady && (d.DriveType == DriveType.Fixed || d.DriveType == DriveType.Removable || d.DriveType == DriveType.Network)).ToList();
            myIPList = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString()).ToList();
        }
    }
}
