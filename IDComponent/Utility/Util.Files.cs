using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using IDComponent.LDB;

namespace IDComponent.Utility
{
    /// <summary>Files and folders. The code joins paths with '\'; MONO_IOMAP maps them elsewhere.</summary>
    public partial class Util
    {
        private const string LongPathPrefix = @"\\?\";

        /// <summary>Deletes a file if it is there; a read-only file is made writable first.</summary>
        public static void DeleteFileEx(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DeleteBackupFile(string path)
        {
            DeleteFileEx(StripLongPathPrefix(path));
        }

        /// <summary>Deletes a folder (with its contents when recursive is set) or a file.</summary>
        public static void Delete(bool recursive, string path)
        {
            try
            {
                path = StripLongPathPrefix(path);
                if (Directory.Exists(path))
                    Directory.Delete(path, recursive);
                else
                    DeleteFileEx(path);
            }
            catch (Exception)
            {
            }
        }

        public static void DeleteBackupsetfolder(string path)
        {
            Delete(true, path);
        }

        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        public static bool FileExists_Long(string path)
        {
            return FileExists(StripLongPathPrefix(path));
        }

        public static bool DirectoryExists_Long(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(StripLongPathPrefix(path));
        }

        public static bool CreateDirStructure(string path)
        {
            try
            {
                Directory.CreateDirectory(StripLongPathPrefix(path));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Paths are not shortened on this platform.</summary>
        public static string GetShortPath(string path)
        {
            return path;
        }

        public static string GetLongPath(string path)
        {
            return path;
        }

        /// <summary>A path with '\' separators.</summary>
        public static string ConvertToWinPath(string path)
        {
            return path == null ? null : path.Replace('/', '\\');
        }

        /// <summary>A path with '/' separators.</summary>
        public static string ConvertToUnixPath(string path)
        {
            return path == null ? null : path.Replace('\\', '/');
        }

        private static string StripLongPathPrefix(string path)
        {
            if (path != null && path.StartsWith(LongPathPrefix))
                return path.Substring(LongPathPrefix.Length);
            return path;
        }

        /// <summary>Fills the record of a file or folder; false when there is none.</summary>
        public static bool GetFileAttributes(string path, ref bool isDirectory, ref RecordDetails record)
        {
            path = StripLongPathPrefix(path);
            if (Directory.Exists(path))
            {
                var info = new DirectoryInfo(path);
                isDirectory = true;
                record.FilePath = path;
                record.IsDirectory = true;
                record.LastWriteTime = info.LastWriteTime;
                return true;
            }
            if (File.Exists(path))
            {
                var info = new FileInfo(path);
                isDirectory = false;
                record.FilePath = path;
                record.IsDirectory = false;
                record.Size = info.Length;
                record.LastWriteTime = info.LastWriteTime;
                return true;
            }
            return false;
        }

        /// <summary>True for a folder; for a file, size is its length.</summary>
        public bool IsDirectory(string path, bool longPath, ref long size)
        {
            path = StripLongPathPrefix(path);
            if (Directory.Exists(path))
                return true;
            if (File.Exists(path))
                size = new FileInfo(path).Length;
            return false;
        }

        /// <summary>Writes and deletes a scratch file to see whether the folder takes writes.</summary>
        public bool ChkforWriteAccess_Folder(string folder)
        {
            try
            {
                string probe = Path.Combine(StripLongPathPrefix(folder), "wr_" + Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool CheckImgbkfWritePermission(string file)
        {
            try
            {
                file = StripLongPathPrefix(file);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, string.Empty);
                File.Delete(file);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// What a folder holds, its sub-folders' content included (the VM backup looks for its disk
        /// files in it), with full paths when fullPath is set.
        /// </summary>
        public void GetListofFolders(string folder, bool fullPath, ref List<string> folders)
        {
            try
            {
                foreach (string dir in Directory.GetFileSystemEntries(StripLongPathPrefix(folder), "*", SearchOption.AllDirectories))
                    folders.Add(fullPath ? dir : Path.GetFileName(dir));
            }
            catch (Exception)
            {
            }
        }

        public bool WriteFile(string folder, string fileName, string text, Encoding encoding)
        {
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(folder + fileName, text, encoding);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Appends one line to a file.</summary>
        public void WriteFile_Append(string folder, string fileName, string text, Encoding encoding)
        {
            File_WriteAppend(folder, fileName, text, true, true, 0, encoding);
        }

        /// <summary>Writes (or appends) text, ended by a line break when newLine is set; retries a busy file.</summary>
        public void File_WriteAppend(string folder, string fileName, string text, bool append, bool newLine, int retries = 0, Encoding encoding = null)
        {
            encoding = encoding ?? Encoding.Unicode;
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                try
                {
                    Directory.CreateDirectory(folder);
                    string content = newLine ? text + Environment.NewLine : text;
                    if (append)
                        File.AppendAllText(folder + fileName, content, encoding);
                    else
                        File.WriteAllText(folder + fileName, content, encoding);
                    return;
                }
                catch (IOException)
                {
                    System.Threading.Thread.Sleep(100);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        /// <summary>Writes UTF-8 text: replaces the file when overwrite is set, else appends.</summary>
        public void WriteintoUTF8file(string folder, string fileName, string text, bool overwrite)
        {
            File_WriteAppend(folder, fileName, text, !overwrite, false, 0, new UTF8Encoding(false));
        }

        public void ReadUTF8file(string folder, string fileName, ref string content)
        {
            try
            {
                content = File.ReadAllText(folder + fileName, Encoding.UTF8);
            }
            catch (Exception)
            {
                content = string.Empty;
            }
        }

        /// <summary>The first line of a file.</summary>
        public void Read_File_Line(string folder, string fileName, ref string line)
        {
            string content = string.Empty;
            Read_File(folder, fileName, ref content);
            line = content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)[0];
        }

        /// <summary>The first line (readLine) or the whole text of a file; retries a busy file.</summary>
        public static void FileReadLineAll(string folder, string fileName, bool readLine, Encoding encoding, int retries, ref string content)
        {
            for (int attempt = 0; attempt <= retries; attempt++)
            {
                try
                {
                    string text = File.ReadAllText(folder + fileName, encoding);
                    content = readLine ? text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None)[0] : text;
                    return;
                }
                catch (IOException)
                {
                    System.Threading.Thread.Sleep(100);
                }
                catch (Exception)
                {
                    break;
                }
            }
            content = string.Empty;
        }

        public void File_ReadLineAll(string folder, string fileName, bool readLine, Encoding encoding, int retries, ref string content)
        {
            FileReadLineAll(folder, fileName, readLine, encoding, retries, ref content);
        }

        /// <summary>
        /// The items of a session log: its lines, split at the separator, without the first
        /// skipLines lines (the header), read in blocks of bufferSize characters.
        /// </summary>
        public string ReadLogFile(string path, char separator, int bufferSize, int skipLines)
        {
            var items = new StringBuilder();
            using (var reader = new StreamReader(path, Encoding.Unicode, true, bufferSize))
            {
                string text = reader.ReadToEnd();
                foreach (string item in text.Split(separator).Skip(skipLines))
                {
                    if (item.Trim().Length > 0)
                        items.Append(item.Trim());
                }
            }
            return items.ToString();
        }

        /// <summary>Gives a session-log name made of the current time, unless one is set.</summary>
        public static void CreateTimeStampFile(ref string sessionFile)
        {
            if (string.IsNullOrEmpty(sessionFile))
                sessionFile = DateTime.Now.ToString("MM-dd-yyyy_HH-mm-ss") + ".txt";
        }
    }
}
