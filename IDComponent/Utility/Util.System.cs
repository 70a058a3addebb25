using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IDComponent.AppResource;
using Microsoft.Win32;

namespace IDComponent.Utility
{
    /// <summary>Processes, drives, the network address and the registry.</summary>
    public partial class Util
    {
        public static List<string> nUncPaths = new List<string>();

        /// <summary>The folder of the running program.</summary>
        public string EXEPATH { get; set; }

        /// <summary>The application id of the resource set in use ("1", "4", ...).</summary>
        public string ApplicationId
        {
            get { return ResourceDictionary.Resources.GetResource("Id"); }
        }

        /// <summary>Whether a program (path or name) runs; with kill set, its processes are ended.</summary>
        public static bool IsExeRunning(string exe, bool kill)
        {
            string name = Path.GetFileNameWithoutExtension(ConvertToUnixPath(exe ?? string.Empty));
            bool running = false;
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (string.Equals(ProgramName(process), name, StringComparison.OrdinalIgnoreCase))
                    {
                        running = true;
                        if (kill)
                            process.Kill();
                    }
                }
                catch (Exception)
                {
                }
            }
            return running;
        }

        /// <summary>
        /// A process's program name. Mono runs a program as "mono &lt;program&gt;.exe", a service as
        /// "mono mono-service.exe -options &lt;service&gt;.exe": its name is the program's.
        /// </summary>
        private static string ProgramName(Process process)
        {
            // Mono starts a program by fork and exec: until the exec, a child of this process shows this process's command line.
            int self = Process.GetCurrentProcess().Id;
            for (int i = 0; i < 100 && process.Id != self && File.Exists("/proc/self/cmdline") && File.ReadAllText("/proc/" + process.Id + "/cmdline") == File.ReadAllText("/proc/self/cmdline")
                && File.ReadAllText("/proc/" + process.Id + "/stat").Split(')')[1].Split(' ')[2] == self.ToString(); i++)
                Thread.Sleep(10);
            string processName = Path.GetFileName(process.ProcessName);
            if (processName.StartsWith("mono") && File.Exists("/proc/" + process.Id + "/cmdline"))
                processName = Path.GetFileNameWithoutExtension(File.ReadAllText("/proc/" + process.Id + "/cmdline").Split('\0').Skip(1)
                    .FirstOrDefault(arg => !arg.StartsWith("-") && Path.GetFileNameWithoutExtension(arg) != "mono-service") ?? processName);
            return processName;
        }

        /// <summary>Whether another process holds the named mutex (a backup running in the background).</summary>
        public bool IsBackGroundRunning(string mutexName)
        {
            try
            {
                bool createdNew;
                using (var mutex = new Mutex(false, mutexName, out createdNew))
                    return !createdNew;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static ulong GetDriveFreeSpace(string path)
        {
            try
            {
                return (ulong)new DriveInfo(Path.GetPathRoot(Path.GetFullPath(ConvertToUnixPath(StripLongPathPrefix(path))))).AvailableFreeSpace;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public string GetDriveFormat(string drive)
        {
            try
            {
                return new DriveInfo(drive).DriveFormat;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public bool IsRemovableDrive(string drive)
        {
            try
            {
                return new DriveInfo(drive).DriveType == DriveType.Removable;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The machine's first IPv4 address that isn't the loopback.</summary>
        public static string GetLocalIPAddress()
        {
            try
            {
                var address = Dns.GetHostAddresses(Dns.GetHostName())
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                return address == null ? string.Empty : address.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        private static RegistryKey GetHive(string hive)
        {
            switch ((hive ?? string.Empty).ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": return Registry.LocalMachine;
                case "HKEY_CURRENT_USER": return Registry.CurrentUser;
                case "HKEY_USERS": return Registry.Users;
                case "HKEY_CLASSES_ROOT": return Registry.ClassesRoot;
                default: throw new ArgumentException("Unknown registry hive: " + hive);
            }
        }

        /// <summary>A registry value, or null when the key or value is missing.</summary>
        public static object ReadFromRegistry(string hive, string key, string name)
        {
            using (RegistryKey subKey = GetHive(hive).OpenSubKey(key))
                return subKey == null ? null : subKey.GetValue(name);
        }

        /// <summary>Writes a registry value; kind is "string", "dword" or "qword". True when written.</summary>
        public static bool WriteIntoRegistry(string hive, string key, string name, string value, string kind)
        {
            using (RegistryKey subKey = GetHive(hive).CreateSubKey(key))
            {
                switch ((kind ?? string.Empty).ToLowerInvariant())
                {
                    case "dword": subKey.SetValue(name, Convert.ToInt32(value), RegistryValueKind.DWord); break;
                    case "qword": subKey.SetValue(name, Convert.ToInt64(value), RegistryValueKind.QWord); break;
                    default: subKey.SetValue(name, value, RegistryValueKind.String); break;
                }
            }
            return true;
        }

        /// <summary>Keeps the machine id in the common settings (key UUID).</summary>
        public void SetUUID()
        {
            WriteUserProfile(appDataPath + IBCOMMON + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UUID", GetUUID(false));
        }

        /// <summary>
        /// A special folder (its Environment.SpecialFolder name, or "My Music", "My Pictures",
        /// "My Video") of a profile: the current user's folder, moved to that profile's home.
        /// </summary>
        public string GetSpecialFolder(string profileName, string folderName)
        {
            string name = (folderName ?? string.Empty).TrimEnd('\\').Replace(" ", string.Empty);
            if (name.StartsWith("My", StringComparison.OrdinalIgnoreCase) && !name.Equals("MyDocuments", StringComparison.OrdinalIgnoreCase))
                name = name.Equals("MyVideo", StringComparison.OrdinalIgnoreCase) ? "MyVideos" : name;
            Environment.SpecialFolder folder;
            if (!Enum.TryParse(name, true, out folder))
                return string.Empty;
            string path = Environment.GetFolderPath(folder);
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(profileName) || profileName == Environment.UserName)
                return path;
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return path.StartsWith(home) ? Path.Combine(Path.GetDirectoryName(home), profileName) + path.Substring(home.Length) : path;
        }

        /// <summary>
        /// The profile whose desktop program is in use (AppProfileUser, which the tray writes);
        /// this program's own profile when none is set.
        /// </summary>
        public static string CurrentUser(string localPath)
        {
            var util = new Util(localPath, string.Empty);
            string profile = string.Empty;
            util.ReadUserProfile(localPath + IBCOMMON + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "AppProfileUser", ref profile);
            return string.IsNullOrEmpty(profile) ? StripSpecialChars(GetCurrentProfilename()) : profile;
        }

        public static string GetAppDataPath()
        {
            return GetLocalPath();
        }
    }
}
