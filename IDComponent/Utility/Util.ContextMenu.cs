using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace IDComponent.Utility
{
    /// <summary>
    /// What the context-menu helper asks: the request files Explorer and the web console leave in
    /// the account's folder (a backup set's format: the target set's name, then one path a line),
    /// backup sets written from a list, the account's server settings and whether a backup runs.
    /// </summary>
    public partial class Util
    {
        /// <summary>The lines of a set-format file (UTF-16); with skipEmpty, without the blank ones.</summary>
        public void ReadBackupSetData(string userName, string backupSetName, ref List<string> content, string filePath, bool skipEmpty)
        {
            if (File.Exists(filePath))
                content = File.ReadAllLines(filePath, Encoding.Unicode).Where(line => !skipEmpty || line.Trim().Length > 0).ToList();
        }

        /// <summary>The first path of a request file (the line after the set's name), else empty.</summary>
        public string ReadFirstPathFromBackupSet(string filePath)
        {
            List<string> lines = new List<string>();
            ReadBackupSetData(string.Empty, string.Empty, ref lines, filePath, true);
            return lines.Count > 1 ? lines[1].Trim() : string.Empty;
        }

        /// <summary>
        /// Replaces the paths of a set with the list; the mapped-drive set is listed for the account
        /// (as DRIVEPATH) when it is not yet.
        /// </summary>
        public void WriteBackupSetContent(string backupSetName, string userName, List<string> content, int startIndex, bool isRemoteManage, bool isMappedDrive = false)
        {
            if (isMappedDrive && GetBackupsetType(backupSetName, userName) == null)
                WriteBackupSetXML(backupSetName, userName, BackupSetType.DRIVEPATH);
            WriteBackupSetContent(backupSetName, userName, string.Join("\r\n", content));
        }

        /// <summary>A key of the account's server settings (folder\&lt;account&gt;\ini); false when it has none.</summary>
        public bool ReadServerProfile(string folder, string iniFile, string section, string key, string userName, string password, ref string value)
        {
            ReadUserProfile(folder + userName + "\\", iniFile, section, key, ref value);
            return !string.IsNullOrEmpty(value);
        }

        /// <summary>Opens a link in the browser; where the system opens none (Mono), through xdg-open.</summary>
        public static void OpenLink(string link)
        {
            try
            {
                Process.Start(link);
            }
            catch (Win32Exception)
            {
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + link + "\"") { UseShellExecute = false });
            }
        }

        /// <summary>Whether a scheduled backup of the account runs now: the schedule file's status tag and running record.</summary>
        public static bool IsBackupRunning(string userName)
        {
            List<string> lines = ReadScheduleFile(ScheduleFolder(GetLocalPath(), IBCOMMON));
            Match running = Regex.Match(lines[0], "<status>1</status><cur_rec>(.*?)</cur_rec>");
            return running.Success && lines.Skip(1).Any(line =>
            {
                GlobalType.Scheduledval record = new GlobalType.Scheduledval();
                return LoadSchedulerStructure(line, ref record) && record.recordno == running.Groups[1].Value &&
                    string.Equals(record.username, userName, StringComparison.OrdinalIgnoreCase);
            });
        }
    }
}
