using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace IDComponent.Utility
{
    /// <summary>
    /// The file-system calls the parts make the Win32 way, written over System.IO so that they run
    /// on every platform: a find handle is a number that keeps the rest of a directory listing.
    /// </summary>
    public static class UtilDeclare
    {
        public struct WIN32_FIND_DATA
        {
            public FileAttributes dwFileAttributes;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public string cFileName;
            public string cAlternate;
        }

        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        private static readonly Dictionary<long, Queue<FileSystemInfo>> searches = new Dictionary<long, Queue<FileSystemInfo>>();
        private static long lastHandle;

        /// <summary>Starts listing the entries that match "dir\pattern" (the \\?\ prefix is ignored).</summary>
        public static IntPtr FindFirstFile(string fileName, ref WIN32_FIND_DATA findData)
        {
            try
            {
                string path = (fileName.StartsWith(@"\\?\") ? fileName.Substring(4) : fileName).TrimEnd('\0');
                int cut = Math.Max(path.LastIndexOf('\\'), path.LastIndexOf('/'));
                string dir = cut < 0 ? "." : path.Substring(0, cut + 1);
                string pattern = cut < 0 ? path : path.Substring(cut + 1);
                var entries = new Queue<FileSystemInfo>(new DirectoryInfo(dir).GetFileSystemInfos(pattern == "" ? "*" : pattern.EndsWith("*.*") ? pattern.Substring(0, pattern.Length - 2) : pattern));
                if (entries.Count == 0)
                    return INVALID_HANDLE_VALUE;
                long handle = Interlocked.Increment(ref lastHandle);
                lock (searches)
                    searches[handle] = entries;
                IntPtr result = new IntPtr(handle);
                FindNextFile(result, ref findData);
                return result;
            }
            catch (Exception)
            {
                return INVALID_HANDLE_VALUE;
            }
        }

        public static bool FindNextFile(IntPtr findFile, ref WIN32_FIND_DATA findData)
        {
            Queue<FileSystemInfo> entries;
            lock (searches)
            {
                if (!searches.TryGetValue(findFile.ToInt64(), out entries) || entries.Count == 0)
                    return false;
                FileSystemInfo entry = entries.Dequeue();
                findData.cFileName = entry.Name;
                findData.dwFileAttributes = entry.Attributes;
                long length = entry is FileInfo ? ((FileInfo)entry).Length : 0;
                findData.nFileSizeHigh = (uint)(length >> 32);
                findData.nFileSizeLow = (uint)(length & 0xFFFFFFFF);
            }
            return true;
        }

        public static bool FindClose(IntPtr findFile)
        {
            lock (searches)
                return searches.Remove(findFile.ToInt64());
        }

        /// <summary>The attributes of a file or folder, or -1 when there is none.</summary>
        public static int GetFileAttributes(string fileName)
        {
            try
            {
                if (!File.Exists(fileName) && !Directory.Exists(fileName))
                    return -1;
                return (int)File.GetAttributes(fileName);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>The drive roots, each ended by '\0', as GetLogicalDriveStrings gives them.</summary>
        public static uint GetLogicalDriveStrings(int bufferLength, char[] buffer)
        {
            string all = string.Concat(Array.ConvertAll(Environment.GetLogicalDrives(), d => d + "\0"));
            if (all.Length > bufferLength)
                return (uint)all.Length;
            all.CopyTo(0, buffer, 0, all.Length);
            return (uint)all.Length;
        }

        public static DriveType GetDriveType(string rootPath)
        {
            try { return new DriveInfo(rootPath).DriveType; }
            catch (Exception) { return DriveType.NoRootDirectory; }
        }

        /// <summary>Directory handles for change notification are a Windows feature: the call fails.</summary>
        public static IntPtr CreateFile(string fileName, uint access, uint share, IntPtr security, uint creation, uint flags, IntPtr template)
        {
            return INVALID_HANDLE_VALUE;
        }

        public static IntPtr CreateEvent(IntPtr attributes, bool manualReset, bool initialState, string name)
        {
            return IntPtr.Zero;
        }

        public static bool ReadDirectoryChangesW(IntPtr directory, IntPtr buffer, uint bufferLength, bool watchSubtree, int filter, out uint bytesReturned, IntPtr overlapped, IntPtr completionRoutine)
        {
            bytesReturned = 0;
            return false;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            return true;
        }

        /// <summary>A key of an INI file section (Util's INI format), else the default; returns the length copied.</summary>
        public static uint GetPrivateProfileString(string section, string key, string defaultValue, System.Text.StringBuilder returned, int size, string fileName)
        {
            string value = Util.ReadIniValue(fileName, section, key);
            value = value.Length > 0 ? value : defaultValue ?? string.Empty;
            value = value.Length < size ? value : value.Substring(0, size - 1);
            returned.Clear().Append(value);
            return (uint)value.Length;
        }
    }
}
