using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>
    /// Backup sets. Each account keeps the list of its sets in IBCOMMON\&lt;account&gt;\&lt;BackupsetXMLFileName&gt;,
    /// one line a set: &lt;backupset name="..." type="N" profile="..."/&gt; (N is the BackupSetType
    /// number). A set's paths are IBCOMMON\&lt;account&gt;\&lt;file&gt;.txt, one a line, UTF-16, where
    /// file is GetBackupsetFilename; the advanced sets keep their details in &lt;file&gt;_bkpdata.txt.
    /// </summary>
    public partial class Util
    {
        /// <summary>One VM of a VMware set.</summary>
        public class VMListDeatils
        {
            public string vm_name { get; set; }
            public string vm_ip { get; set; }
            public string vm_datacentre { get; set; }
            public string vm_vmxpath { get; set; }
            public string vm_size { get; set; }
            public VMServerDetails vmSrvDetails { get; set; }
        }

        /// <summary>The host a VMware set's VMs are on, with its login.</summary>
        public class VMServerDetails
        {
            public string Server { get; set; }
            public string Port { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string LoginType { get; set; }
            public string BackupPath { get; set; }
        }

        private class BackupSetEntry
        {
            public string Name;
            public BackupSetType Type;
            public string Profile;
        }

        private string BackupSetListFile(string userName)
        {
            return AccountFolder(userName) + ResourceDictionary.Resources.GetResource("BackupsetXMLFileName");
        }

        private List<BackupSetEntry> ReadBackupSetList(string userName)
        {
            var entries = new List<BackupSetEntry>();
            string file = BackupSetListFile(userName);
            if (!File.Exists(file))
                return entries;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string name = GetAttributeValue("name=\"", line);
                int type;
                if (string.IsNullOrEmpty(name) || !int.TryParse(GetAttributeValue("type=\"", line), out type))
                    continue;
                entries.Add(new BackupSetEntry { Name = xmlCharConversion(name, false), Type = (BackupSetType)type, Profile = xmlCharConversion(GetAttributeValue("profile=\"", line), false) });
            }
            return entries;
        }

        private void WriteBackupSetList(string userName, List<BackupSetEntry> entries)
        {
            WriteFile(AccountFolder(userName), ResourceDictionary.Resources.GetResource("BackupsetXMLFileName"),
                string.Concat(entries.Select(e => string.Format("<backupset name=\"{0}\" type=\"{1}\" profile=\"{2}\"/>{3}",
                    xmlCharConversion(e.Name, true), (int)e.Type, xmlCharConversion(e.Profile, true), Environment.NewLine))), new UTF8Encoding(false));
        }

        /// <summary>
        /// The name of a set's files (without extension): the set name without the characters a
        /// file name can't hold. Set names ignore case, as the parts spell some two ways
        /// ("Default BackupSet_", "Default Backupset_"): a file already there under another case is the set's.
        /// </summary>
        public string GetBackupsetFilename(string backupSetName, string userName, bool withExtension)
        {
            string name = StripSpecialChars(backupSetName ?? string.Empty);
            try
            {
                string folder = ConvertToUnixPath(AccountFolder(userName));
                if (Directory.Exists(folder))
                {
                    string existing = Directory.GetFiles(folder, "*.txt").Select(Path.GetFileNameWithoutExtension)
                        .FirstOrDefault(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase));
                    if (existing != null)
                        name = existing;
                }
            }
            catch (Exception)
            {
            }
            return withExtension ? name + ".txt" : name;
        }

        /// <summary>The kind of a listed set; null when the account has no such set.</summary>
        public BackupSetType? GetBackupsetType(string backupSetName, string userName)
        {
            var entry = ReadBackupSetList(userName).FirstOrDefault(e => string.Equals(e.Name, backupSetName, StringComparison.OrdinalIgnoreCase));
            return entry == null ? (BackupSetType?)null : entry.Type;
        }

        /// <summary>The names of the account's sets of one kind.</summary>
        public void ReadXMLBackupset(string userName, ref List<string> backupSets, int type = 0)
        {
            foreach (var entry in ReadBackupSetList(userName).Where(e => (int)e.Type == type))
                if (!backupSets.Contains(entry.Name))
                    backupSets.Add(entry.Name);
        }

        /// <summary>The names of the account's sets of one kind that belong to a profile (or to no profile).</summary>
        public void ReadXMLBackupsetWithProfile(string userName, ref List<string> backupSets, int type, string profileName)
        {
            foreach (var entry in ReadBackupSetList(userName).Where(e => (int)e.Type == type &&
                (string.IsNullOrEmpty(e.Profile) || string.Equals(e.Profile, profileName, StringComparison.OrdinalIgnoreCase))))
                if (!backupSets.Contains(entry.Name))
                    backupSets.Add(entry.Name);
        }

        public bool WriteBackupSetXML(string backupSetName, string userName, BackupSetType type)
        {
            return WriteBackupSetXML(backupSetName, userName, ProfileUser, type);
        }

        /// <summary>Lists a set for the account (or changes its kind and profile).</summary>
        public bool WriteBackupSetXML(string backupSetName, string userName, string profileName, BackupSetType type)
        {
            if (string.IsNullOrEmpty(backupSetName) || string.IsNullOrEmpty(userName))
                return false;
            var entries = ReadBackupSetList(userName);
            entries.RemoveAll(e => string.Equals(e.Name, backupSetName, StringComparison.OrdinalIgnoreCase));
            entries.Add(new BackupSetEntry { Name = backupSetName, Type = type, Profile = profileName ?? string.Empty });
            WriteBackupSetList(userName, entries);
            return File.Exists(BackupSetListFile(userName));
        }

        /// <summary>Removes a set from the account's list and deletes its files.</summary>
        public bool RemoveBackupSet(string backupSetName, BackupSetType type, string userName, string profileName)
        {
            var entries = ReadBackupSetList(userName);
            if (entries.RemoveAll(e => string.Equals(e.Name, backupSetName, StringComparison.OrdinalIgnoreCase) && e.Type == type) == 0)
                return false;
            WriteBackupSetList(userName, entries);
            string file = AccountFolder(userName) + GetBackupsetFilename(backupSetName, userName, false);
            DeleteFileEx(file + ".txt");
            DeleteFileEx(file + "_bkpdata.txt");
            return true;
        }

        /// <summary>The paths of a set; false when it has no file.</summary>
        public bool ReadBackupSetContent(string backupSetName, string userName, ref List<string> content)
        {
            string file = AccountFolder(userName) + GetBackupsetFilename(backupSetName, userName, true);
            if (!File.Exists(file))
                return false;
            content = File.ReadAllLines(file, Encoding.Unicode).Where(l => l.Trim().Length > 0).ToList();
            return true;
        }

        public void GetBackupSetContent(string backupSetName, string userName, ref List<string> content)
        {
            ReadBackupSetContent(backupSetName, userName, ref content);
        }

        /// <summary>Replaces the paths of a set with the given lines.</summary>
        public void WriteBackupSetContent(string backupSetName, string userName, string content)
        {
            WriteFile(AccountFolder(userName), GetBackupsetFilename(backupSetName, userName, true), content ?? string.Empty, Encoding.Unicode);
        }

        /// <summary>The paths of a set without the removed ones, with the added ones after them.</summary>
        public string UpdatedBackupSetContent(string backupSetName, string userName, string profileName, List<string> added, List<string> removed)
        {
            var content = new List<string>();
            ReadBackupSetContent(backupSetName, userName, ref content);
            content.RemoveAll(p => removed != null && removed.Any(r => string.Equals(r, p, StringComparison.OrdinalIgnoreCase)));
            foreach (string path in added ?? new List<string>())
                if (!content.Any(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase)))
                    content.Add(path);
            return string.Join(Environment.NewLine, content);
        }

        public void UpdateBackupSet(string backupSetName, string userName, string profileName, List<string> added, List<string> removed)
        {
            WriteBackupSetContent(backupSetName, userName, UpdatedBackupSetContent(backupSetName, userName, profileName, added, removed));
        }

        /// <summary>Parts the paths of a set: network paths (\\server\share) go to the mapped-drive set.</summary>
        public Dictionary<BackupSetType, List<string>> ParseDefaultAndMappedDriveBkpSets(List<string> items, BackupSetType type)
        {
            var result = new Dictionary<BackupSetType, List<string>> { { type, new List<string>() } };
            foreach (string item in items)
            {
                BackupSetType target = item.StartsWith("\\\\") ? BackupSetType.DRIVEPATH : type;
                if (!result.ContainsKey(target))
                    result[target] = new List<string>();
                result[target].Add(item);
            }
            return result;
        }

        private Dictionary<string, string> ReadBackupSetDetails(string file, List<string> otherLines)
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(file))
                return values;
            foreach (string line in File.ReadAllLines(file, Encoding.Unicode))
            {
                int equals = line.IndexOf('=');
                if (equals > 0)
                    values[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim().Trim('"');
                else if (line.Trim().Length > 0 && otherLines != null)
                    otherLines.Add(line.Trim());
            }
            return values;
        }

        /// <summary>
        /// The details of a SQL Server set (its _bkpdata.txt): Server, Username, Password (decrypted),
        /// LocalPath, BackupType, SelectAll, and Databases (the list of the other lines).
        /// </summary>
        public Hashtable GetSQLBackupsetContent(string userName, string backupSetName)
        {
            var databases = new List<string>();
            var values = ReadBackupSetDetails(AccountFolder(userName) + GetBackupsetFilename(backupSetName, userName, false) + "_bkpdata.txt", databases);
            var table = new Hashtable();
            foreach (var pair in values)
                table[pair.Key] = pair.Key.Equals("Password", StringComparison.OrdinalIgnoreCase) ? DecryptPwd(pair.Value) : pair.Value;
            table["Databases"] = databases;
            return table;
        }

        /// <summary>
        /// The VMs of a VMware set's details file (vmDescription): one entry a VM ("vmN_name" ...),
        /// each with the host's login; the stored password is replaced by the one given when set.
        /// </summary>
        public List<VMListDeatils> GetVMwareBackupsetContent(string password, string vmDescription)
        {
            var values = ReadBackupSetDetails(vmDescription, null);
            var server = new VMServerDetails();
            string value;
            server.Server = values.TryGetValue("Server", out value) ? value : string.Empty;
            server.Port = values.TryGetValue("Port", out value) ? value : string.Empty;
            server.Username = values.TryGetValue("Username", out value) ? value : string.Empty;
            server.Password = !string.IsNullOrEmpty(password) ? password : values.TryGetValue("Password", out value) ? DecryptPwd(value) : string.Empty;
            server.LoginType = values.TryGetValue("LoginType", out value) ? value : string.Empty;
            int count;
            int.TryParse(values.TryGetValue("vmcount", out value) ? value : "0", out count);
            var list = new List<VMListDeatils>();
            for (int i = 1; i <= count; i++)
            {
                Func<string, string> get = key => values.TryGetValue("vm" + i + "_" + key, out value) ? value : string.Empty;
                list.Add(new VMListDeatils { vm_name = get("name"), vm_ip = get("ip"), vm_datacentre = get("datacentre"), vm_vmxpath = get("vmxpath"), vm_size = get("size"), vmSrvDetails = server });
            }
            return list;
        }

        /// <summary>The size of the account's local backups, the number in IBCOMMON\&lt;account&gt;\&lt;file&gt;.</summary>
        public long GetLocalBkpSetSize(string userName, string file)
        {
            string content = string.Empty;
            Read_File(AccountFolder(userName), file, ref content);
            long size;
            return long.TryParse(content.Trim(), out size) ? size : 0;
        }

        /// <summary>
        /// The file that describes one of the account's sets, set name to file name: its statistics
        /// (the enumeration's XML), or, while it has none, its paths file.
        /// </summary>
        public Dictionary<string, string> GetStatisticsFileName(string userName, string backupSetName)
        {
            string file = GetBackupsetFilename(backupSetName, userName, false);
            return new Dictionary<string, string> { { backupSetName, File.Exists(AccountFolder(userName) + file + "_stats.xml") ? file + "_stats.xml" : file + ".txt" } };
        }

        /// <summary>The statistics file of each of the account's cloud and local sets.</summary>
        public Dictionary<string, string> GetStatisticsFileNames(string userName)
        {
            var sets = new List<string>();
            ReadXMLBackupset(userName, ref sets, (int)BackupSetType.BACKUPSET);
            ReadXMLBackupset(userName, ref sets, (int)BackupSetType.LOCALBACKUPSET);
            return sets.ToDictionary(s => s, s => GetBackupsetFilename(s, userName, false) + "_stats.xml");
        }

        /// <summary>
        /// The children of a folder in the account's local backup destination, as the web
        /// console's tree items: &lt;item name="..." type="folder|file"/&gt;.
        /// </summary>
        public string GetRemoteTreeLocalBackupChilds(string userName, string profileName, string folder)
        {
            string root = GetPortablePath(appDataPath) + userName + "\\";
            string path = ConvertToUnixPath(root + (folder ?? string.Empty).TrimStart('\\', '/'));
            var items = new StringBuilder();
            if (!Directory.Exists(path))
                return items.ToString();
            foreach (string dir in Directory.GetDirectories(path))
                items.AppendFormat("<item name=\"{0}\" type=\"folder\"/>", xmlCharConversion(Path.GetFileName(dir), true));
            foreach (string file in Directory.GetFiles(path))
                items.AppendFormat("<item name=\"{0}\" type=\"file\"/>", xmlCharConversion(Path.GetFileName(file), true));
            return items.ToString();
        }
    }
}
