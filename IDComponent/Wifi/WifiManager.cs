/*
 * Finds the first interface in the kernel's wireless table and, from the routing table, that
 * interface's default gateway, returning both in a WifiDetails whose shared-folder list is always
 * empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace IDComponent.Wifi
{
    public class WifiDetails
    {
        public string SSID { get; set; }
        public string GatewayIP { get; set; }
        public IEnumerable<string> SharedFolders { get; set; }
    }

    /// <summary>
    /// The wireless network the machine is on. The network's name comes from the kernel's
    /// wireless table; with no wireless link there are no details.
    /// </summary>
    public class WifiManager
    {
        private static readonly WifiManager instance = new WifiManager();
        public static WifiManager Instance { get { return instance; } }

        public WifiDetails GetConnectedWifiDetails()
        {
            const string wireless = "/proc/net/wireless";
            if (!File.Exists(wireless))
                return null;
            // The first two lines are headers; each later line starts with the interface name
            // before a colon, and that name becomes SSID.
            string device = File.ReadAllLines(wireless).Skip(2).Select(l => l.Split(':')[0].Trim()).FirstOrDefault(d => d.Length > 0);
            if (device == null)
                return null;
            return new WifiDetails { SSID = device, GatewayIP = GetGateway(device), SharedFolders = new List<string>() };
        }

        private static string GetGateway(string device)
        {
            foreach (string line in File.ReadAllLines("/proc/net/route").Skip(1))
            {
                string[] fields = line.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Destination 00000000 marks the default route; the gateway is hex in the kernel's
                // byte order, so on a little-endian machine "0101A8C0" gives 192.168.1.1.
                if (fields.Length > 2 && fields[0] == device && fields[1] == "00000000")
                {
                    uint address = Convert.ToUInt32(fields[2], 16);
                    return new System.Net.IPAddress(address).ToString();
                }
            }
            // No default route on that interface gives an empty string, not null.
            return string.Empty;
        }
    }
}
