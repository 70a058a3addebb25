using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>The helpers of the control library (UserControls) and its screens.</summary>
    public partial class Util
    {
        /// <summary>Tells the host whether a save is done (true) or under way (false).</summary>
        public class UpdateStatusEventArgs : EventArgs
        {
            public UpdateStatusEventArgs(bool status) { Status = status; }
            public bool Status { get; private set; }
        }

        /// <summary>A status code handed from a dialog to its host ("0" stop polling, "1" go on).</summary>
        public class StatusEventArgs : EventArgs
        {
            public StatusEventArgs(string status) { Status = status; }
            public string Status { get; private set; }
        }

        /// <summary>The UNC path of the network share last connected to.</summary>
        public string newPathUNC { get; set; }

        /// <summary>The name of the system's message font.</summary>
        public static string GetSysFont()
        {
            return SystemFonts.MessageBoxFont != null ? SystemFonts.MessageBoxFont.Name : FontFamily.GenericSansSerif.Name;
        }

        /// <summary>The message with {0} replaced by the value.</summary>
        public static string GetMsg(string format, string value)
        {
            return string.Format(format ?? string.Empty, value);
        }

        /// <summary>An item count with thousands separators.</summary>
        public static string FormatCount(long count)
        {
            return count.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>The bytes a size text such as "1.5 GB", "3MB" or "120" stands for; 0 when it is no size.</summary>
        public static long GetSizeinBytes(string size)
        {
            return ConvertSizeToBytes(size);
        }

        /// <summary>The total size of the files below a folder, found by walking it.</summary>
        public static long GetWSHFolderSize(string folder)
        {
            try
            {
                return new DirectoryInfo(folder).EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>The total size of the files below a folder, folder by folder, skipping those that can't be read.</summary>
        public static long GetFolderSizeitems(string folder)
        {
            long total = 0;
            try
            {
                DirectoryInfo directory = new DirectoryInfo(folder);
                foreach (FileInfo file in directory.GetFiles())
                    total += file.Length;
                foreach (DirectoryInfo child in directory.GetDirectories())
                    total += GetFolderSizeitems(child.FullName);
            }
            catch (Exception)
            {
            }
            return total;
        }

        /// <summary>Puts the paths on the clipboard as a file list, with the text for other programs.</summary>
        public static void CopyToClipboard(List<string> paths, string text)
        {
            DataObject data = new DataObject();
            StringCollection files = new StringCollection();
            files.AddRange(paths.ToArray());
            data.SetFileDropList(files);
            data.SetText(string.IsNullOrEmpty(text) ? string.Join(Environment.NewLine, paths) : text);
            Clipboard.SetDataObject(data, true);
        }

        /// <summary>The paths on the clipboard: its file list, else its text lines that are paths.</summary>
        public static List<string> CopyFromClipboard()
        {
            try
            {
                if (Clipboard.ContainsFileDropList())
                    return Clipboard.GetFileDropList().Cast<string>().ToList();
                if (Clipboard.ContainsText())
                    return Clipboard.GetText().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(line => line.Length >= 3 && (line.StartsWith("\\\\") || line.StartsWith("/") || line.Substring(1, 2) == ":\\"))
                        .ToList();
            }
            catch (Exception)
            {
            }
            return new List<string>();
        }

        /// <summary>The mapped network drives (drive name to share), as GetUNCPath reads them.</summary>
        public static Dictionary<string, string> NetworkDrives { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Reads the drives that are network shares again.</summary>
        public static void GetNetworkDrivesInfo()
        {
            Dictionary<string, string> drives = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                try
                {
                    if (drive.DriveType == DriveType.Network)
                        drives[drive.Name] = drive.VolumeLabel;
                }
                catch (Exception)
                {
                }
            }
            NetworkDrives = drives;
        }

        /// <summary>The UNC form of a path on a mapped drive; any other path comes back as it is.</summary>
        public string GetUNCPath(string path)
        {
            if (string.IsNullOrEmpty(path) || path.StartsWith("\\\\"))
                return path ?? string.Empty;
            foreach (KeyValuePair<string, string> drive in NetworkDrives)
                if (drive.Value.StartsWith("\\\\") && path.StartsWith(drive.Key, StringComparison.OrdinalIgnoreCase))
                    return drive.Value.TrimEnd('\\') + "\\" + path.Substring(drive.Key.Length);
            return path;
        }

        /// <summary>The folders a new default backup set holds: the profile's documents, desktop, pictures, music and videos.</summary>
        public static List<string> GetDefaultBackupset()
        {
            List<string> folders = new List<string>();
            foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.MyDocuments, Environment.SpecialFolder.Desktop,
                Environment.SpecialFolder.MyPictures, Environment.SpecialFolder.MyMusic, Environment.SpecialFolder.MyVideos })
            {
                string path = Environment.GetFolderPath(folder);
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path) && !folders.Contains(path + "\\"))
                    folders.Add(path + "\\");
            }
            return folders;
        }

        /// <summary>
        /// Whether a path matches an exclusion pattern: "*" any run of characters, "?" one; a
        /// pattern without a folder part matches the last part of the path.
        /// </summary>
        public bool IsItemMatchingWithRegEx(string pattern, string path)
        {
            if (string.IsNullOrEmpty(pattern) || string.IsNullOrEmpty(path))
                return false;
            string regex = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            string target = pattern.Contains("\\") ? path.TrimEnd('\\') : path.TrimEnd('\\').Substring(path.TrimEnd('\\').LastIndexOf('\\') + 1);
            return Regex.IsMatch(target, regex, RegexOptions.IgnoreCase);
        }

        /// <summary>Whether the account may only back up mobile devices (MOBILEONLY=1 in its server INI).</summary>
        public bool CheckforMobileOnlyAcc(string userName)
        {
            return ReadUserServerProfile("MOBILEONLY", userName) == "1";
        }

        /// <summary>The text of the first &lt;tag&gt;value&lt;/tag&gt; in a file, else empty.</summary>
        public string CustomXMLReadTagValue(string folder, string fileName, string tag)
        {
            try
            {
                if (!File.Exists(folder + fileName))
                    return string.Empty;
                Match match = Regex.Match(File.ReadAllText(folder + fileName), "<" + Regex.Escape(tag) + ">(.*?)</" + Regex.Escape(tag) + ">", RegexOptions.Singleline);
                return match.Success ? match.Groups[1].Value : string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>Adds the paths the set does not hold yet and returns the set's whole content.</summary>
        public List<string> AddToBackupSet(List<string> items, string backupSetName, string userName, bool b)
        {
            UpdateBackupSet(backupSetName, userName, ProfileUser, items, null);
            List<string> content = new List<string>();
            ReadBackupSetContent(backupSetName, userName, ref content);
            return content;
        }

        /// <summary>Reads a key of a plain INI section, one that no profile owns.</summary>
        public void ReadFromIni(string folder, string iniFile, string section, string key, ref string value)
        {
            value = ReadIniValue(folder + iniFile, section, key);
        }

        /// <summary>Writes a key of a plain INI section, one that no profile owns.</summary>
        public void WriteIntoIni(string folder, string iniFile, string section, string key, string value)
        {
            WriteIniValue(folder + iniFile, section, key, value);
        }
    }
}
