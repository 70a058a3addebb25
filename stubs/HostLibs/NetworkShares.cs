// Stand-in for the Windows network-share enumerator (Windows networking is a host here): there
// are no mapped drives, so no drive has a share path and disconnecting does nothing.
namespace NetworkResourceEnumerator
{
    public class NetResourceEnum
    {
        public static string GetNetworkSharePathofDrive(string drive)
        {
            return string.Empty;
        }

        public void DisconnectMappedDrive(string drive) { }

        public void CloseSharedPathConnection(string sharePath) { }
    }
}
