/*
 * Reports whether any network interface that is up, other than loopback or tunnel, exists, and
 * raises AvailabilityChanged only when that answer flips. Adding a handler when none is held takes
 * a snapshot of the answer and hooks the system's address and availability events; each later
 * system event recomputes the answer and compares it with the snapshot.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace IDComponent.Utility.NetworkManager
{
    public class NetworkConnectionStatusChangedArgs : EventArgs
    {
        public NetworkConnectionStatusChangedArgs(bool isAvailable) { IsAvailable = isAvailable; }
        public bool IsAvailable { get; private set; }
    }

    /// <summary>Whether the machine has a network connection other than the loopback, and when that changes.</summary>
    public static class NetworkManager
    {
        private static EventHandler<NetworkConnectionStatusChangedArgs> availabilityChanged;
        private static bool lastState;

        public static event EventHandler<NetworkConnectionStatusChangedArgs> AvailabilityChanged
        {
            add
            {
                // Runs only while no handler is held, so the starting state is taken just before
                // the system events are hooked.
                if (availabilityChanged == null)
                {
                    lastState = IsAvailable;
                    NetworkChange.NetworkAddressChanged += OnNetworkChange;
                    NetworkChange.NetworkAvailabilityChanged += OnNetworkChange;
                }
                availabilityChanged += value;
            }
            remove
            {
                availabilityChanged -= value;
            }
        }

        public static bool IsAvailable
        {
            get
            {
                try
                {
                    // A machine with only loopback and a disconnected Ethernet adapter gives
                    // false.
                    return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up &&
                        n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
                }
                catch (Exception)
                {
                    // A failure while listing interfaces counts as no network.
                    return false;
                }
            }
        }

        private static void OnNetworkChange(object sender, EventArgs e)
        {
            bool state = IsAvailable;
            // Both system events land here; an address change that leaves availability as it was
            // raises nothing.
            if (state == lastState)
                return;
            lastState = state;
            // The sender is null because the class is static.
            availabilityChanged?.Invoke(null, new NetworkConnectionStatusChangedArgs(state));
        }
    }
}
