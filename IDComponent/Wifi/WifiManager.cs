using System;
using System.Collections.Generic;

namespace IDComponent.Wifi
{
    public class WifiDetails
    {
        public string SSID { get; set; }
        public string GatewayIP { get; set; }
        public IEnumerable<string> SharedFolders { get; set; }
    }

    public class WifiManager
    {
        private static readonly WifiManager instance = new WifiManager();
        public static WifiManager Instance { get { return instance; } }
        public WifiDetails GetConnectedWifiDetails() { throw new NotImplementedException(); }
    }
}
