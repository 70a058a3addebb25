using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IDComponent.LDB;

namespace IDComponent.Utility
{
    public partial class Util
    {
        public class VMListDeatils
        {
            public string vm_name { get; set; }
            public string vm_ip { get; set; }
            public string vm_datacentre { get; set; }
            public string vm_vmxpath { get; set; }
            public string vm_size { get; set; }
            public VMServerDetails vmSrvDetails { get; set; }
        }

        public class VMServerDetails
        {
            public string Server { get; set; }
            public string Port { get; set; }
            public string Username { get; set; }
            public string Password { get; set; }
            public string LoginType { get; set; }
        }

        public static List<string> nUncPaths = new List<string>();
        public string EXEPATH { get; set; }
        public string ApplicationId { get { throw new NotImplementedException(); } }

        // files and folders
        public static void DeleteFileEx(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }
        public static void DeleteBackupFile(string path) { throw new NotImplementedException(); }
        public static void Delete(bool recursive, string path) { throw new NotImplementedException(); }
        public static void DeleteBackupsetfolder(string path) { throw new NotImplementedException(); }
        public static bool FileExists(string path) { throw new NotImplementedException(); }
        public static bool FileExists_Long(string path)
        {
            return File.Exists(path);
        }
        public static bool DirectoryExists_Long(string path) { throw new NotImplementedException(); }
        public static bool CreateDirStructure(string path) { throw new NotImplementedException(); }
        public static string GetShortPath(string path) { throw new NotImplementedException(); }
        public static string GetLongPath(string path) { throw new NotImplementedException(); }
        public static string ConvertToWinPath(string path) { throw new NotImplementedException(); }
        public static string ConvertToUnixPath(string path) { throw new NotImplementedException(); }
        public static bool GetFileAttributes(string path, ref bool isDirectory, ref RecordDetails record) { throw new NotImplementedException(); }
        public bool IsDirectory(string path, bool longPath, ref long size) { throw new NotImplementedException(); }
        public bool ChkforWriteAccess_Folder(string folder) { throw new NotImplementedException(); }
        public bool CheckImgbkfWritePermission(string file) { throw new NotImplementedException(); }
        public void GetListofFolders(string folder, bool b, ref List<string> folders) { throw new NotImplementedException(); }
        public bool WriteFile(string folder, string file, string text, Encoding encoding) { throw new NotImplementedException(); }
        public void WriteFile_Append(string folder, string file, string text, Encoding encoding)
        {
            Directory.CreateDirectory(folder);
            File.AppendAllText(folder + file, text + Environment.NewLine, encoding ?? Encoding.UTF8);
        }
        public void File_WriteAppend(string folder, string file, string text, bool append, bool newLine, int retries = 0, Encoding encoding = null)
        {
            Directory.CreateDirectory(folder);
            text = newLine ? text + Environment.NewLine : text;
            if (append)
                File.AppendAllText(folder + file, text, encoding ?? Encoding.UTF8);
            else
                File.WriteAllText(folder + file, text, encoding ?? Encoding.UTF8);
        }
        public void WriteintoUTF8file(string folder, string file, string text, bool overwrite)
        {
            Directory.CreateDirectory(folder);
            if (overwrite)
                File.WriteAllText(folder + file, text, new UTF8Encoding(false));
            else
                File.AppendAllText(folder + file, text, new UTF8Encoding(false));
        }
        public void ReadUTF8file(string folder, string file, ref string content) { throw new NotImplementedException(); }
        public void Read_File_Line(string folder, string file, ref string line)
        {
            line = File.Exists(folder + file) ? (File.ReadLines(folder + file).FirstOrDefault() ?? string.Empty) : string.Empty;
        }
        public static void FileReadLineAll(string folder, string file, bool readLine, Encoding encoding, int retries, ref string content) { throw new NotImplementedException(); }
        public void File_ReadLineAll(string folder, string file, bool readLine, Encoding encoding, int retries, ref string content) { throw new NotImplementedException(); }
        public string ReadLogFile(string path, char separator, int bufferSize, int count) { throw new NotImplementedException(); }
        public static void CreateTimeStampFile(ref string sessionFile) { throw new NotImplementedException(); }

        // traces, logs, formats
        public void Write_Log(string sessionFile, string message, int logMessageType) { throw new NotImplementedException(); }
        public void WriteServiceTrace(string message) { throw new NotImplementedException(); }
        public string FormatExceptionData(Exception ex) { throw new NotImplementedException(); }
        public string GetErrorByPriority(List<string> errors) { throw new NotImplementedException(); }
        public static string StripSpecialChars(string text)
        {
            return new string((text ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_' || c == '-').ToArray());
        }
        public static string StripNull(string text, bool b) { throw new NotImplementedException(); }
        public static string xmlCharConversion(string text, bool toXml) { throw new NotImplementedException(); }
        public static string FormatSize(long size)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB", "PB" };
            double value = size;
            int unit = 0;
            while (Math.Abs(value) >= 1024 && unit < units.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            return unit == 0 ? size + " B" : value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " " + units[unit];
        }
        public static string FormatSizeWithCulture(long size) { throw new NotImplementedException(); }
        public static long ConvertSizeToBytes(string size) { throw new NotImplementedException(); }
        public string FormatDate() { throw new NotImplementedException(); }
        public DateTime GetDate(string date) { throw new NotImplementedException(); }
        public static string DecompressString(string text) { throw new NotImplementedException(); }
        public static bool DecompressString(string text, ref string result) { throw new NotImplementedException(); }

        // machine, drives, processes, registry
        public static bool IsExeRunning(string exe, bool kill) { throw new NotImplementedException(); }
        public bool IsBackGroundRunning(string mutexName) { throw new NotImplementedException(); }
        public static ulong GetDriveFreeSpace(string path) { throw new NotImplementedException(); }
        public string GetDriveFormat(string drive) { throw new NotImplementedException(); }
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
        public static string GetLocalIPAddress() { throw new NotImplementedException(); }
        public static object ReadFromRegistry(string hive, string key, string name) { throw new NotImplementedException(); }
        public static void WriteIntoRegistry(string hive, string key, string name, string value, string kind) { throw new NotImplementedException(); }
        public void SetUUID() { throw new NotImplementedException(); }
        public void SetCompName(string userName, string compName, bool b) { throw new NotImplementedException(); }
        public string GetSpecialFolder(string profileName, string folderName) { throw new NotImplementedException(); }
        public static string CurrentUser(string localPath)
        {
            return GetCurrentProfilename();
        }
        public static string GetAppDataPath() { throw new NotImplementedException(); }

        // profiles and accounts
        public List<string> GetProfileNames() { throw new NotImplementedException(); }
        public void ReadProfileNames(ref List<string> profiles) { throw new NotImplementedException(); }
        public void WriteProfileNames() { throw new NotImplementedException(); }
        public void WriteUserServerProfile(string key, string value, string userName) { throw new NotImplementedException(); }
        public DeviceInfo GetDeviceInfo(string userName) { throw new NotImplementedException(); }
        public string GetDeviceId(string userName) { throw new NotImplementedException(); }
        public bool IsSyncEnabled(string userName) { throw new NotImplementedException(); }
        public void ReadEvsEncPswdPvtKey(string userName, bool b, ref string password, ref string privateKey) { throw new NotImplementedException(); }
        public string BuildBackupDestination(string userName, bool b, ref string portableTextFile, string compName) { throw new NotImplementedException(); }
        public string GetPortablePath(string appDataPath) { throw new NotImplementedException(); }
        public void UpdateCDPBackwardCompatability(string userName) { throw new NotImplementedException(); }
        public void UpdateMPCNameInLocalDBXML(string serverRoot, string backupLocation, string userName, string mpcName) { throw new NotImplementedException(); }
        public void SendErrorReport(string a, string b, string c, string d, string e) { throw new NotImplementedException(); }

        // network shares
        public string ToggleIPAddressHostName(string unc) { throw new NotImplementedException(); }
        public MapDriveUNCInfo ReadMapInformation(string drive, string unc) { throw new NotImplementedException(); }
        public List<MapDetails> GetMapDriveDetails() { throw new NotImplementedException(); }
        public bool CheckNetUseCommand(string unc, string user, string password, out List<string> errors, ref string mappedPath, string dosOutput) { throw new NotImplementedException(); }
        public bool CheckNetUseCommand_upload(string unc, string user, string password, out List<string> errors, ref string mappedPath, string dosOutput) { throw new NotImplementedException(); }
        public void CheckNetUse_Delete(string mappedPath, out string output) { throw new NotImplementedException(); }

        // backup sets
        public string GetBackupsetFilename(string backupSetName, string userName, bool b)
        {
            return backupSetName ?? string.Empty;
        }
        public BackupSetType GetBackupsetType(string backupSetName, string userName)
        {
            string file = appDataPath + IBCOMMON + "\\" + userName + "\\BackupSets.xml";
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                    if (GetAttributeValue("name=\"", line) == backupSetName)
                        return (BackupSetType)int.Parse(GetAttributeValue("type=\"", line));
            return BackupSetType.Cloud;
        }
        public void ReadXMLBackupset(string userName, ref List<string> backupSets, int type = 0) { throw new NotImplementedException(); }
        public void ReadXMLBackupsetWithProfile(string userName, ref List<string> backupSets, int type, string profileName) { throw new NotImplementedException(); }
        public bool WriteBackupSetXML(string backupSetName, string userName, BackupSetType type) { throw new NotImplementedException(); }
        public bool WriteBackupSetXML(string backupSetName, string userName, string profileName, BackupSetType type) { throw new NotImplementedException(); }
        public bool RemoveBackupSet(string backupSetName, BackupSetType type, string userName, string profileName) { throw new NotImplementedException(); }
        /// <summary>
        /// Adds the paths the set does not hold yet to its file (IBCOMMON\user\set.txt, one path
        /// a line) and returns the set's whole content.
        /// </summary>
        public List<string> AddToBackupSet(List<string> items, string backupSetName, string userName, bool b)
        {
            string folder = appDataPath + IBCOMMON + "\\" + userName + "\\";
            string file = folder + GetBackupsetFilename(backupSetName, userName, b) + ".txt";
            List<string> content = File.Exists(file) ? File.ReadAllLines(file).Where(line => line.Length > 0).ToList() : new List<string>();
            content.AddRange(items.Where(item => !content.Contains(item, StringComparer.OrdinalIgnoreCase)).Distinct());
            Directory.CreateDirectory(folder);
            File.WriteAllLines(file, content, Encoding.UTF8);
            return content;
        }
        public bool ReadBackupSetContent(string backupSetName, string userName, ref List<string> content) { throw new NotImplementedException(); }
        public void GetBackupSetContent(string backupSetName, string userName, ref List<string> content) { throw new NotImplementedException(); }
        public void WriteBackupSetContent(string backupSetName, string userName, string content) { throw new NotImplementedException(); }
        public void UpdateBackupSet(string backupSetName, string userName, string profileName, List<string> added, List<string> removed) { throw new NotImplementedException(); }
        public string UpdatedBackupSetContent(string backupSetName, string userName, string profileName, List<string> added, List<string> removed) { throw new NotImplementedException(); }
        public Dictionary<BackupSetType, List<string>> ParseDefaultAndMappedDriveBkpSets(List<string> items, BackupSetType type) { throw new NotImplementedException(); }
        public Hashtable GetSQLBackupsetContent(string userName, string backupSetName) { throw new NotImplementedException(); }
        public List<VMListDeatils> GetVMwareBackupsetContent(string password, string vmDescription) { throw new NotImplementedException(); }
        public long GetLocalBkpSetSize(string userName, string file) { throw new NotImplementedException(); }
        public string GetRemoteTreeLocalBackupChilds(string userName, string profileName, string folder) { throw new NotImplementedException(); }
        public Dictionary<string, string> GetStatisticsFileName(string userName, string profileName) { throw new NotImplementedException(); }
        public Dictionary<string, string> GetStatisticsFileNames(string userName) { throw new NotImplementedException(); }
        public string ReadExcludeItems(bool fullPath) { throw new NotImplementedException(); }
        public void WriteExcludeItems(bool fullPath, string items) { throw new NotImplementedException(); }
        public string GetDefaultExcludeFolders_RM(string profileName) { throw new NotImplementedException(); }
        public bool DeleteLogItem(string profileName, string content) { throw new NotImplementedException(); }
        public bool DeleteJsonLogItem(string profileName, object content) { throw new NotImplementedException(); }

        // disk image and VM
        public void WriteDiskBackupIniFile(string folder, string ini, string section, string key, string value) { throw new NotImplementedException(); }
        public void WriteDiskBackupCount(string folder, string ini, int count) { throw new NotImplementedException(); }
        public bool CheckForIncremental(long requiredSize, string backupPath, string iniFile, string imageFile) { throw new NotImplementedException(); }
        public long GetVMBackupLocalSize(string folder) { throw new NotImplementedException(); }

    }
}
