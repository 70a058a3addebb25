using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>What the product knows of this machine, its profiles and their accounts.</summary>
    public partial class Util
    {
        /// <summary>True when the proxy settings ([Proxy] ProxyType of the common INI) name a proxy.</summary>
        public bool GetProxyStatus()
        {
            string proxyType = string.Empty;
            ReadUserProfile(appDataPath + IBCOMMON + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), "Proxy", "ProxyType", ref proxyType);
            return proxyType == "Manual" || proxyType == "Auto";
        }

        /// <summary>
        /// The machine's id: the system's machine-id, else the machine name. The flag is kept
        /// for the callers; the machine has one id.
        /// </summary>
        public string GetUUID(bool flag)
        {
            try
            {
                if (File.Exists("/etc/machine-id"))
                    return File.ReadAllText("/etc/machine-id").Trim().ToUpperInvariant();
            }
            catch (Exception)
            {
            }
            return Environment.MachineName.ToUpperInvariant();
        }

        /// <summary>The computer name the account gave this machine (IBMPC.txt), else the machine name.</summary>
        public string GetCompName(string userName)
        {
            try
            {
                string file = appDataPath + IBCOMMON + "\\" + userName + "\\IBMPC.txt";
                if (File.Exists(file))
                {
                    string name = File.ReadAllText(file, Encoding.Unicode).Trim();
                    if (name.Length > 0)
                        return name;
                }
            }
            catch (Exception)
            {
            }
            return Environment.MachineName.ToUpperInvariant();
        }

        /// <summary>
        /// The profiles signed in to an account: profile name to account name, from the
        /// UserName of each profile's section of the common INI.
        /// </summary>
        public Dictionary<string, string> GetLoggedInProfileUsers()
        {
            Dictionary<string, string> profiles = new Dictionary<string, string>();
            string product = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            string iniFile = appDataPath + IBCOMMON + "\\" + ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            foreach (string section in ReadIniSections(iniFile))
            {
                if (section.Length <= product.Length || !section.EndsWith(product, StringComparison.OrdinalIgnoreCase))
                    continue;
                string profile = section.Substring(0, section.Length - product.Length);
                string user = ReadIniValue(iniFile, section, "UserName");
                if (user.Length > 0 && !profiles.ContainsKey(profile))
                    profiles.Add(profile, user);
            }
            return profiles;
        }

        /// <summary>The error code of the account's last backup (LastBackupError of its server INI), else 0.</summary>
        public int GetBackupError(string userName)
        {
            string error = string.Empty;
            ReadUserProfile(appDataPath + IBCOMMON + "\\" + userName + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"),
                ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "LastBackupError", ref error);
            int code;
            return int.TryParse(error, out code) ? code : 0;
        }

        /// <summary>
        /// The admin lock bits of the account, one '0' or '1' per setting: the first line of its
        /// adminall file, else all 40 unlocked.
        /// </summary>
        public string GetRemoteManageLockSettings(string userName)
        {
            try
            {
                string file = appDataPath + IBCOMMON + "\\" + userName + "\\adminall";
                if (File.Exists(file))
                {
                    string[] lines = File.ReadAllLines(file, Encoding.UTF8);
                    if (lines.Length > 0 && lines[0].Trim().Length > 0)
                        return lines[0].Trim();
                }
            }
            catch (Exception)
            {
            }
            return new string('0', 40);
        }

        public static string GetOperatingSystem()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>The product's version: that of this library.</summary>
        public static string GetAppVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
