// Stand-in for Windows networking (a host that can't be had here). The network is a folder, the
// BRIVEDOR_NETWORK_ROOT setting (default /srv/BriveDorNetwork): each sub-folder is a server, each
// of its sub-folders a share. A server's ".credentials" file, if any, holds "user:password" lines
// that a connection must match.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace WindowsNetworking
{
    public static class NetApi
    {
        private static string Root
        {
            get { return Environment.GetEnvironmentVariable("BRIVEDOR_NETWORK_ROOT") ?? "/srv/BriveDorNetwork"; }
        }

        private static string ServerFolder(string server)
        {
            return Path.Combine(Root, server.TrimStart('\\').Split('\\')[0]);
        }

        /// <summary>The servers on the network.</summary>
        public static List<string> ServerEnum()
        {
            return Directory.Exists(Root) ? Directory.GetDirectories(Root).Select(Path.GetFileName).OrderBy(name => name).ToList() : new List<string>();
        }

        /// <summary>Whether the server answers.</summary>
        public static bool Ping(string server)
        {
            return Directory.Exists(ServerFolder(server));
        }

        /// <summary>The shares of a server, as \\server\share.</summary>
        public static List<string> ShareEnum(string server)
        {
            string name = server.TrimStart('\\').Split('\\')[0];
            return Ping(name) ? Directory.GetDirectories(ServerFolder(name)).Select(share => @"\\" + name + @"\" + Path.GetFileName(share)).ToList() : new List<string>();
        }

        /// <summary>Connects to \\server[\share] with the credentials ("net use"); error tells why not.</summary>
        public static bool UseConnection(string unc, string user, string password, out string error)
        {
            string folder = ServerFolder(unc);
            string credentials = Path.Combine(folder, ".credentials");
            error = string.Empty;
            if (!Directory.Exists(folder))
                error = "The network path was not found.";
            else if (File.Exists(credentials) && !File.ReadAllLines(credentials).Contains(user + ":" + password))
                error = "The user name or password is incorrect.";
            return error.Length == 0;
        }
    }
}
