using System;
using System.Net.NetworkInformation;

namespace IDComponent.Utility.NetworkManager
{
    public class NetworkConnectionStatusChangedArgs : EventArgs
    {
        public NetworkConnectionStatusChangedArgs(bool isAvailable) { IsAvailable = isAvailable; }
        public bool IsAvailable { get; private set; }
    }

    /// <summary>Tells whether the machine has a working network connection, and when that changes.</summary>
    public static class NetworkManager
    {
        public static event EventHandler<NetworkConnectionStatusChangedArgs> AvailabilityChanged;

        public static bool IsAvailable { get { throw new NotImplementedException(); } }
    }
}
