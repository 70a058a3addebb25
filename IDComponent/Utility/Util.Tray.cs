using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>The helpers the tray program (004) calls: product facts, processes, its files and the service's state.</summary>
    public partial class Util
    {
        /// <summary>The product's name as the tray shows it (resource SAppName).</summary>
        public static string ProductName
        {
            get { return ResourceDictionary.Resources.GetResource("SAppName"); }
        }

        /// <summary>The product's web site; help pages are appended to it (resource HomeLink, {0} the language).</summary>
        public static string HelpURL
        {
            get { return string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), Localization.LocalizationResourceManager.Instance.UserChosenLanguage); }
        }

        /// <summary>This build carries the product's own brand, from its own setup.</summary>
        public static bool IsCoBrandProduct { get; } = false;
        public static bool IsCustomBuildSetup { get; } = false;

        public static bool Is64BitOperatingSystem
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        public static int getOSArchitecture()
        {
            return Environment.Is64BitOperatingSystem ? 64 : 32;
        }

        public static string GeDotNetVersion()
        {
            return RuntimeEnvironment.GetSystemVersion();
        }

        /// <summary>The build date of the program.</summary>
        public static string GetReleaseDate()
        {
            return File.GetLastWriteTime(Assembly.GetEntryAssembly()?.Location ?? typeof(Util).Assembly.Location).ToString("dd-MMM-yyyy");
        }

        public static string GetMsg(string format, params string[] values)
        {
            return string.Format(format ?? string.Empty, values);
        }

        /// <summary>The service is stopped when nothing answers on its port (resource TCPPort).</summary>
        public static bool IsServiceStopped()
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect("127.0.0.1", int.Parse(ResourceDictionary.Resources.GetResource("TCPPort")));
                    return false;
                }
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>The users who run a program (path or name; a Mono program by its own name).</summary>
        public static List<string> GetProcessOwners(string exe)
        {
            string name = Path.GetFileNameWithoutExtension(ConvertToUnixPath(exe ?? string.Empty));
            List<string> owners = new List<string>();
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if (string.Equals(ProgramName(process), name, StringComparison.OrdinalIgnoreCase))
                        owners.Add(ProcessOwner(process.Id));
                }
                catch (Exception)
                {
                }
            }
            return owners;
        }

        /// <summary>The user name of a process: the real uid of /proc/&lt;pid&gt;/status, named by /etc/passwd.</summary>
        private static string ProcessOwner(int pid)
        {
            string status = File.ReadAllLines("/proc/" + pid + "/status").First(line => line.StartsWith("Uid:"));
            string uid = status.Split(new[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
            return File.ReadAllLines("/etc/passwd").Select(line => line.Split(':')).First(fields => fields.Length > 2 && fields[2] == uid)[0];
        }

        public static bool IsExeRunning(string exe, string profileName)
        {
            return GetProcessOwners(exe).Any(owner => string.Equals(owner, profileName, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsProcessRunningFromCurrentProfile(string exe)
        {
            return IsExeRunning(exe, GetCurrentProfilename());
        }

        public static void StartProcess(string exe, string arguments)
        {
            Process.Start(ConvertToUnixPath(exe), arguments);
        }

        public static void CreateProcess(string exe)
        {
            StartProcess(exe, string.Empty);
        }

        /// <summary>Starts the running program again with its arguments; the caller then ends this one.</summary>
        public static void RestartApp()
        {
            string[] args = Environment.GetCommandLineArgs();
            string program = Assembly.GetEntryAssembly().Location;
            string arguments = string.Join(" ", args.Skip(1).Select(arg => "\"" + arg + "\""));
            if (Type.GetType("Mono.Runtime") != null)
                Process.Start("mono", "\"" + program + "\" " + arguments);
            else
                Process.Start(program, arguments);
        }

        /// <summary>Opens the system's run dialog, where the help text points the user to start the service.</summary>
        public static void DisplayRunDialog()
        {
            Process.Start(Environment.OSVersion.Platform == PlatformID.Win32NT ? "explorer.exe" : "xdg-open", ".");
        }

        /// <summary>Whether the current user may write the program's data folder; the tray's own check file proves it.</summary>
        public bool CheckUserWritePermission(string program)
        {
            try
            {
                string file = appDataPath + IBCOMMON + "\\" + program + "_writecheck.txt";
                Directory.CreateDirectory(Path.GetDirectoryName(ConvertToUnixPath(file)));
                File.WriteAllText(file, program);
                File.Delete(file);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Records why an operation stopped: the key ABORT_REASON_&lt;operation&gt; of the profile's settings, as 003 writes it.</summary>
        public void WriteAbortReason(string operation, string code)
        {
            WriteUserProfile(appDataPath + IBCOMMON + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "ABORT_REASON_" + operation, code);
        }

        public void Read_File_ASCII(string folder, string fileName, ref string content)
        {
            try
            {
                content = File.ReadAllText(folder + fileName, Encoding.ASCII);
            }
            catch (Exception)
            {
                content = string.Empty;
            }
        }

        /// <summary>Reads the file, and says whether it is there; a positive maxLength keeps only its last characters.</summary>
        public bool ReadUTF8file(string folder, string fileName, ref string content, int maxLength)
        {
            ReadUTF8file(folder, fileName, ref content);
            if (maxLength > 0 && content.Length > maxLength)
                content = content.Substring(content.Length - maxLength);
            return File.Exists(ConvertToUnixPath(folder + fileName));
        }

        public void LoadToSchedulerStruct(string content, ref GlobalType.Scheduledval schedule)
        {
            LoadSchedulerStructure(content, ref schedule);
        }

        /// <summary>The account's state from its server settings (key ACCSTATUS, as the service keeps it): "C" cancelled, "E" expired.</summary>
        public void CheckForCancelAccount(string userName, string password, ref string status)
        {
            status = string.Empty;
            ReadUserProfile(appDataPath + IBCOMMON + "\\" + userName + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"),
                ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "ACCSTATUS", ref status);
        }

        /// <summary>The backup set of the scheduled job that runs now (the cur_rec record of the schedule file).</summary>
        public string GetCurrentScheduledBackupSetName()
        {
            List<string> lines = ReadScheduleFile(ScheduleFolder(APPDATA_PATH, IBCOMMON));
            string current = CustomXMLReadTagValue(ScheduleFolder(APPDATA_PATH, IBCOMMON), ResourceDictionary.Resources.GetResource("schDataFile"), "cur_rec");
            foreach (string line in lines)
            {
                GlobalType.Scheduledval schedule = new GlobalType.Scheduledval();
                if (LoadSchedulerStructure(line, ref schedule) && schedule.recordno == current)
                    return schedule.BackupsetName ?? string.Empty;
            }
            return string.Empty;
        }

        /// <summary>The CPU limit the service applies (key CPUTHROTTLE of the common settings; 100 when unset).</summary>
        public int GetCPUThrottleValue()
        {
            string value = string.Empty;
            ReadUserProfile(appDataPath + IBCOMMON + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), "CPUTHROTTLE", ref value);
            int throttle;
            return int.TryParse(value, out throttle) ? throttle : 100;
        }

        public Wifi.WifiDetails GetWifiDetails()
        {
            return Wifi.WifiManager.Instance.GetConnectedWifiDetails();
        }

        /// <summary>Marks a profile key for the next upload of the local database listing (section RestLdbIniUpload).</summary>
        public void SetRestLdbIniUploadListing(string key, string userName, bool upload)
        {
            WriteUserProfile(appDataPath + IBCOMMON + "\\" + userName + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"),
                "RestLdbIniUpload", key, upload ? "1" : "0");
        }

        /// <summary>Tells the product's server that this computer is in use (its activation script).</summary>
        public void ActivateLocalScripCall(string userName, string password, string computerName, bool useProxy)
        {
            string response = string.Empty;
            new Connect.HttpConnect(appDataPath, EXEPATH).ExecutePost(ResourceDictionary.Resources.GetResource("ServerName"), "/cgi-bin/activate_local",
                "username=" + Uri.EscapeDataString(userName) + "&password=" + Uri.EscapeDataString(password) + "&computer=" + Uri.EscapeDataString(computerName),
                useProxy, "POST", ref response, "application/x-www-form-urlencoded");
        }

        /// <summary>Sends the computer's operating system to the product's server; the server's answer.</summary>
        public string SendOSInfoScriptCall(string userName, string password, string computerName, bool useProxy, bool flag)
        {
            string response = string.Empty;
            new Connect.HttpConnect(appDataPath, EXEPATH).ExecutePost(ResourceDictionary.Resources.GetResource("ServerName"), "/cgi-bin/os_info",
                "username=" + Uri.EscapeDataString(userName) + "&password=" + Uri.EscapeDataString(password) + "&computer=" + Uri.EscapeDataString(computerName)
                + "&os=" + Uri.EscapeDataString(GetOperatingSystem()), useProxy, "POST", ref response, "application/x-www-form-urlencoded");
            return response;
        }

        /// <summary>
        /// Reads a progress report: the attributes of the XML's first element, by the fields' names.
        /// A payload that is no XML (the job's "stop", a transfer rate) leaves the details as they are.
        /// </summary>
        public class Parser
        {
            public void XMLParser(string xml, ref GlobalType.AttributeDetails details)
            {
                System.Xml.XmlElement element;
                try { element = new System.Xml.XmlDocument { InnerXml = xml }.DocumentElement; }
                catch (System.Xml.XmlException) { return; }
                details.fBkupstart = element.GetAttribute("fBkupstart");
                details.fDesc = element.GetAttribute("fDesc");
                details.fName = element.GetAttribute("fName");
                details.fTotpercentage = element.GetAttribute("fTotpercentage");
                details.fUserName = element.GetAttribute("fUserName");
            }
        }
    }

    /// <summary>The folders of the product: the local data folder and the program's own.</summary>
    public class FileReadWrite
    {
        public void GetLocalandAppDataPath(ref string localPath, ref string exePath)
        {
            localPath = Util.GetLocalPath();
            exePath = AppDomain.CurrentDomain.BaseDirectory;
        }
    }

    /// <summary>The product's texts that are named by number or by control (section TextMessages of the message file).</summary>
    public static class TextMessages
    {
        public static string ShowMessage(int number)
        {
            return ToolTipMessage(number.ToString());
        }

        public static string ToolTipMessage(string key)
        {
            return Localization.LocalizationResourceManager.Instance.GetText("TextMessages", key) ?? string.Empty;
        }
    }

    /// <summary>The system's proxy, as the browser settings hold it.</summary>
    public static class ClsCommon
    {
        public static bool GetProxyFromIE(ref string server, ref string port)
        {
            const string key = "Software\\Microsoft\\Windows\\CurrentVersion\\Internet Settings";
            object enabled = Util.ReadFromRegistry("HKEY_CURRENT_USER", key, "ProxyEnable");
            string proxy = Convert.ToString(Util.ReadFromRegistry("HKEY_CURRENT_USER", key, "ProxyServer"));
            if (Convert.ToString(enabled) != "1" || string.IsNullOrEmpty(proxy))
                return false;
            string[] parts = proxy.Split(';')[0].Split('=').Last().Split(':');
            server = parts[0];
            port = parts.Length > 1 ? parts[1] : string.Empty;
            return true;
        }
    }

    /// <summary>The application ids of the resource sets.</summary>
    public static class Applications
    {
        public const int BriveDor = 1, IBiP = 2, ClientBM = 3, BMR = 4;
    }

    public enum App { BRIVEDOR_WIN = Applications.BriveDor, BRIVEDOR_WIN_CCLEANER = 5 }
}
