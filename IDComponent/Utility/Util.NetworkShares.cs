using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace IDComponent.Utility
{
    /// <summary>
    /// Network shares (\\server\share). The shares the user mapped are listed in IBCOMMON:
    /// MapIMDet.txt ("unc|drive|user|encrypted password" a line) and MappedDriveDetails.txt
    /// ("remote path|user|encrypted password" a line). Connecting goes through Windows networking.
    /// </summary>
    public partial class Util
    {
        private IEnumerable<string[]> ReadShareList(string fileName)
        {
            string content = string.Empty;
            Read_File(appDataPath + IBCOMMON + "\\", fileName, ref content);
            return content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('|'));
        }

        /// <summary>The same share named by the server's address instead of its name, or the other way round.</summary>
        public string ToggleIPAddressHostName(string unc)
        {
            if (string.IsNullOrEmpty(unc) || !unc.StartsWith("\\\\"))
                return unc;
            string rest = unc.Substring(2);
            int end = rest.IndexOf('\\');
            string host = end < 0 ? rest : rest.Substring(0, end);
            string tail = end < 0 ? string.Empty : rest.Substring(end);
            try
            {
                IPAddress address;
                string other = IPAddress.TryParse(host, out address) ? Dns.GetHostEntry(address).HostName
                    : Dns.GetHostAddresses(host).First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();
                return "\\\\" + other + tail;
            }
            catch (Exception)
            {
                return unc;
            }
        }

        /// <summary>The mapping of a share (by its path, or by drive); empty fields when it isn't mapped.</summary>
        public MapDriveUNCInfo ReadMapInformation(string drive, string unc)
        {
            foreach (string[] fields in ReadShareList("MapIMDet.txt"))
            {
                if (fields.Length < 4)
                    continue;
                if ((!string.IsNullOrEmpty(unc) && fields[0].TrimEnd('\\').Equals(unc.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase)) ||
                    (!string.IsNullOrEmpty(drive) && fields[1].Equals(drive, StringComparison.OrdinalIgnoreCase)))
                    return new MapDriveUNCInfo { UNCPath = fields[0], DriveLetter = fields[1], UserName = fields[2], Password = DecryptPwd(fields[3]) };
            }
            return new MapDriveUNCInfo { UNCPath = string.Empty, DriveLetter = string.Empty, UserName = string.Empty, Password = string.Empty };
        }

        public List<MapDetails> GetMapDriveDetails()
        {
            return ReadShareList("MappedDriveDetails.txt").Where(f => f.Length >= 3)
                .Select(f => new MapDetails { RemotePath = f[0], UserName = f[1], Password = DecryptPwd(f[2]) }).ToList();
        }

        /// <summary>
        /// Connects a share ("net use"); mappedPath is the connection to use afterwards, the
        /// share's path. The errors tell why the connection failed.
        /// </summary>
        public bool CheckNetUseCommand(string unc, string user, string password, out List<string> errors, ref string mappedPath, string dosOutput)
        {
            errors = new List<string>();
            string error;
            bool connected = WindowsNetworking.NetApi.UseConnection(unc, user, password, out error);
            if (connected)
                mappedPath = unc;
            else
                errors.Add(error);
            return connected;
        }

        /// <summary>As CheckNetUseCommand, and the share is kept in the list to disconnect later.</summary>
        public bool CheckNetUseCommand_upload(string unc, string user, string password, out List<string> errors, ref string mappedPath, string dosOutput)
        {
            bool connected = CheckNetUseCommand(unc, user, password, out errors, ref mappedPath, dosOutput);
            if (connected && !nUncPaths.Contains(unc))
                nUncPaths.Add(unc);
            return connected;
        }

        /// <summary>Disconnects a share ("net use ... /delete").</summary>
        public void CheckNetUse_Delete(string mappedPath, out string output)
        {
            output = string.Empty;
            nUncPaths.Remove(mappedPath);
        }
    }
}
