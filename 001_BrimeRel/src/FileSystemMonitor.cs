using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Security;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.ComponentModel;
using IDComponent.AppResource;
using IDComponent;
using IDComponent.Utility;

namespace BrimeRel
{
    public class FileSystemMonitor
    {
        public delegate void ReadDirectoryChangesDelegate();

        string IBCOMMON = string.Empty;
        string APPPATH = string.Empty;
        Util objUtil;

        #region enums
        [FlagsAttribute]
        public enum EFileAccess : uint
        {
            //
            // Standart Section
            //
            AccessSystemSecurity = 0x1000000,   // AccessSystemAcl access type
            MaximumAllowed = 0x2000000,     // MaximumAllowed access type

            Delete = 0x10000,
            ReadControl = 0x20000,
            WriteDAC = 0x40000,
            WriteOwner = 0x80000,
            Synchronize = 0x100000,

            StandardRightsRequired = 0xF0000,
            StandardRightsRead = ReadControl,
            StandardRightsWrite = ReadControl,
            StandardRightsExecute = ReadControl,
            StandardRightsAll = 0x1F0000,
            SpecificRightsAll = 0xFFFF,

            FILE_READ_DATA = 0x0001,        // file & pipe
            FILE_LIST_DIRECTORY = 0x0001,       // directory
            FILE_WRITE_DATA = 0x0002,       // file & pipe
            FILE_ADD_FILE = 0x0002,         // directory
            FILE_APPEND_DATA = 0x0004,      // file
            FILE_ADD_SUBDIRECTORY = 0x0004,     // directory
            FILE_CREATE_PIPE_INSTANCE = 0x0004, // named pipe
            FILE_READ_EA = 0x0008,          // file & directory
            FILE_WRITE_EA = 0x0010,         // file & directory
            FILE_EXECUTE = 0x0020,          // file
            FILE_TRAVERSE = 0x0020,         // directory
            FILE_DELETE_CHILD = 0x0040,     // directory
            FILE_READ_ATTRIBUTES = 0x0080,      // all
            FILE_WRITE_ATTRIBUTES = 0x0100,     // all

            //
            // Generic Section
            //

            GenericRead = 0x80000000,
            GenericWrite = 0x40000000,
            GenericExecute = 0x20000000,
            GenericAll = 0x10000000,

            SPECIFIC_RIGHTS_ALL = 0x00FFFF,
            FILE_ALL_ACCESS =
            StandardRightsRequired |
            Synchronize |
            0x1FF,

            FILE_GENERIC_READ =
            StandardRightsRead |
            FILE_READ_DATA |
            FILE_READ_EA |
            Synchronize,

            FILE_GENERIC_WRITE =
            StandardRightsWrite |
            FILE_WRITE_DATA |
            FILE_WRITE_EA |
            FILE_WRITE_ATTRIBUTES |
            Synchronize,

            FILE_GENERIC_EXECUTE =
            StandardRightsExecute |
            FILE_READ_ATTRIBUTES |
            FILE_EXECUTE |
            Synchronize
        }

        [FlagsAttribute]
        public enum EFileShare : uint
        {
            /// <summary>
            /// 
            /// </summary>
            None = 0x00000000,
            /// <summary>
            /// Enables subsequent open operations on an object to request read access. 
            /// Otherwise, other processes cannot open the object if they request read access. 
            /// If this flag is not specified, but the object has been opened for read access, the function fails.
            /// </summary>
            Read = 0x00000001,
            /// <summary>
            /// Enables subsequent open operations on an object to request write access. 
            /// Otherwise, other processes cannot open the object if they request write access. 
            /// If this flag is not specified, but the object has been opened for write access, the function fails.
            /// </summary>
            Write = 0x00000002,
            /// <summary>
            /// Enables subsequent open operations on an object to request delete access. 
            /// Otherwise, other processes cannot open the object if they request delete access.
            /// If this flag is not specified, but the object has been opened for delete access, the function fails.
            /// </summary>
            Delete = 0x00000004
        }

        public enum ECreationDisposition : uint
        {
            /// <summary>
            /// Creates a new file. The function fails if the specified file already exists.
            /// </summary>
            New = 1,
            /// <summary>
            /// Creates a new file, always. 
            /// If the specified file exists and is writable, the function overwrites the file, the function succeeds, and last-error code is set to ERROR_ALREADY_EXISTS (183).
            /// If the specified file does not exist and is a valid path, a new file is created, the function succeeds, and the last-error code is set to zero.
            /// </summary>
            CreateAlways = 2,
            /// <summary>
            /// Opens a file or device, only if it exists. 
            /// If the specified file or device does not exist. the function fails and the last-error code is set to ERROR_FILE_NOT_FOUND (2).
            /// </summary>
            OpenExisting = 3,
            /// <summary>
            /// Opens a file, always. 
            /// If the specified file exists, the function succeeds and the last-error code is set to ERROR_ALREADY_EXISTS (183).
            /// If the specified file does not exist and is a valid path to a writable location, the function creates a file and the last-error code is set to zero.
            /// </summary>
            OpenAlways = 4,
            /// <summary>
            /// Opens a file and truncates it so that its size is 0 (zero) bytes. The function fails if the specified file does not exist.
            /// The calling process must open the file with the GENERIC_WRITE access right.
            /// </summary>
            TruncateExisting = 5
        }

        [Flags]
        public enum EFileAttributes : uint
        {
            Readonly = 0x00000001,
            Hidden = 0x00000002,
            System = 0x00000004,
            Directory = 0x00000010,
            Archive = 0x00000020,
            Device = 0x00000040,
            Normal = 0x00000080,
            Temporary = 0x00000100,
            SparseFile = 0x00000200,
            ReparsePoint = 0x00000400,
            Compressed = 0x00000800,
            Offline = 0x00001000,
            NotContentIndexed = 0x00002000,
            Encrypted = 0x00004000,
            Write_Through = 0x80000000,
            Overlapped = 0x40000000,
            NoBuffering = 0x20000000,
            RandomAccess = 0x10000000,
            SequentialScan = 0x08000000,
            DeleteOnClose = 0x04000000,
            BackupSemantics = 0x02000000,
            PosixSemantics = 0x01000000,
            OpenReparsePoint = 0x00200000,
            OpenNoRecall = 0x00100000,
            FirstPipeInstance = 0x00080000
        }
        #endregion
        /// <summary>
        /// local variable for NotifyFilterProperty
        /// </summary>
        /// 
        private const NotifyFilters defaultNotifyFilters = NotifyFilters.FileName | NotifyFilters.DirectoryName
                                                                  | NotifyFilters.Size
                                                                  | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;
        NotifyFilters notifyFilters = NotifyFilters.FileName | NotifyFilters.DirectoryName
                                                                  | NotifyFilters.Size
                                                                  | NotifyFilters.LastWrite | NotifyFilters.CreationTime | NotifyFilters.Security;

        /// <summary>
        /// 32 KB result buffer for each ReadDirectoryChangesW call in MonitorSystemDrive.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 32768;
        //Maximum File Size to Backup
        const long MAX_FILE_SIZE_WATCH = 524288000;
        //Added new efile iosharing delete for supporting deletion of files by appliations when backup process is using the same files.
        private const EFileShare IoSharing = EFileShare.Read | EFileShare.Write | EFileShare.Delete;
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern SafeFileHandle CreateFile(string lpFileName,
                                                            EFileAccess dwDesiredAccess, EFileShare dwShareMode,
                                                            IntPtr lpSecurityAttributes, ECreationDisposition dwCreationDisposition,
                                                            EFileAttributes dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll")]
        private static extern bool ReadDirectoryChangesW(
        IntPtr hDirectory,
        IntPtr lpBuffer,
        uint nBufferLength,
        bool bWatchSubtree,
        uint dwNotifyFilter,
        out uint lpBytesReturned,
        IntPtr lpOverlapped,
        ReadDirectoryChangesDelegate lpCompletionRoutine);

        /// <summary>
        /// Every defined NotifyFilters bit. The setter rejects any value that has other bits set.
        /// </summary>
        private static int notifyFiltersValidMask = (int)(NotifyFilters.Attributes | NotifyFilters.CreationTime | NotifyFilters.DirectoryName
                                                                  | NotifyFilters.FileName | NotifyFilters.LastAccess | NotifyFilters.LastWrite
                                                                  | NotifyFilters.Security | NotifyFilters.Size);


        /// <summary>
        /// constractor
        /// </summary>
        /// <param name="sIBCommon"></param>
        /// <param name="sAppPath"></param>
        public FileSystemMonitor(string sIBCommon, string sAppPath)
        {
            IBCOMMON = sIBCommon;
            APPPATH = sAppPath;

            // Util gets IBCOMMON for both arguments here. The app path is not passed.
            objUtil = new Util(IBCOMMON, IBCOMMON);
        }

        private void Restart()
        {
        }

        /// <summary>
        /// get or set of NotifyFilterProperty
        /// </summary>
        [DefaultValue(defaultNotifyFilters)]
        public NotifyFilters NotifyFilter
        {
            get
            {
                return notifyFilters;
            }
            set
            {
                // Unknown bits are rejected with InvalidEnumArgumentException, just as
                // FileSystemWatcher does.
                if (((int)value & ~notifyFiltersValidMask) != 0)
                {
                    throw new InvalidEnumArgumentException("value", (int)value, typeof(NotifyFilters));
                }

                if (notifyFilters != value)
                {
                    notifyFilters = value;
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread in an endless synchronous read loop. It returns only when the
        /// open fails, on an exception, or on a failed allocation.
        /// </summary>
        public void MonitorSystemDrive(string DriveToWatch)
        {
            IntPtr m_hDirectory; IntPtr m_hEvent;

            SafeFileHandle directoryHandle = null;
            m_hDirectory = new IntPtr(-1);
            m_hEvent = new IntPtr(-1);
            IntPtr buffer = new IntPtr(0);
            IntPtr offset = new IntPtr(0);
            objUtil.Write_Trace("DriveToWatch = " + DriveToWatch);
            try
            {
                // BackupSemantics is required to open a directory handle, and
                // ReadDirectoryChangesW needs that handle.
                directoryHandle = FileSystemMonitor.CreateFile(
                    DriveToWatch,
                    EFileAccess.FILE_READ_DATA, // Required to get changes from file system.
                    IoSharing,
                    IntPtr.Zero,
                    ECreationDisposition.OpenExisting,
                    EFileAttributes.BackupSemantics, // Open directory.
                    IntPtr.Zero); // No Template.

                if (directoryHandle.IsInvalid)
                {
                    objUtil.Write_Trace("Error in MonitorSystemDrive directoryHandle is invalid for " + DriveToWatch);
                    // Throws for the last Win32 error, and the outer catch logs the message. The
                    // return that follows is only reached if no exception is thrown.
                    Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
                    return;
                }
                uint bytesReturned;

                var overlapped = new System.Threading.Overlapped();
                m_hDirectory = directoryHandle.DangerousGetHandle();

                if (buffer == IntPtr.Zero)
                {
                    try
                    {
                        buffer = Marshal.AllocHGlobal(MAX_BUFFER_SIZE);
                    }
                    catch (OutOfMemoryException e)
                    {
                        objUtil.Write_Trace("Error in MonitorSystemDrive in OutOfMemoryException for " + DriveToWatch);
                        return;
                    }
                }

                // The buffer address is split into the high and low offset fields of the
                // Overlapped. For example, 0x1_0000_2000 gives OffsetHigh 1 and OffsetLow 0x2000.
                var ipToOverlapped = (ulong)(long)buffer;
                overlapped.OffsetHigh = (int)(ipToOverlapped >> 32);
                overlapped.OffsetLow = (int)ipToOverlapped;

                while (true)
                {
                    bool bSuccess = false;
                    try
                    {
                        // No overlapped pointer and no completion routine are passed, so the call
                        // waits until changes arrive and fills the buffer.
                        bSuccess = ReadDirectoryChangesW(
                            m_hDirectory,
                            buffer,
                            MAX_BUFFER_SIZE,
                            true,
                            (uint)notifyFilters,
                            out bytesReturned,
                            IntPtr.Zero,
                            null);

                        //Wait for some time before inatializing the function
                        if (!bSuccess)
                        {
                            // After a failed call it waits 5 seconds before trying again, instead
                            // of spinning.
                            Thread.Sleep(5000);
                            continue;
                        }
                        if (bytesReturned == 0)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        break;
                    }

                    int entrySize = 0;
                    int fileNameLength = 0;
                    int offset1 = 0;
                    do
                    {
                        offset = buffer;
                        if (offset == IntPtr.Zero)
                        {
                            break;
                        }
                        string fileName = "";
                        try
                        {
                            // Each record follows the FILE_NOTIFY_INFORMATION layout: next-entry
                            // offset at 0, action at 4, name length in bytes at 8, and the UTF-16
                            // name at 12.
                            entrySize = Marshal.ReadInt32((IntPtr)((long)(IntPtr)offset + offset1));
                            Marshal.ReadInt32((IntPtr)((long)(IntPtr)offset + offset1 + 4));
                            fileNameLength = Marshal.ReadInt32((IntPtr)((long)(IntPtr)offset + offset1 + 8));
                            // The length is in bytes, so it is halved to get characters. For
                            // example, 20 bytes gives 10 chars.
                            fileName = Marshal.PtrToStringUni((IntPtr)((long)(IntPtr)offset + offset1 + 12), fileNameLength / 2);
                            if (!string.IsNullOrEmpty(fileName))
                            {
                                // Names are relative to the watched root, so the root path is put
                                // in front.
                                ProcessForCDPBackup(DriveToWatch + fileName);
                            }
                            // offset1 accumulates entry offsets from the buffer start. An offset
                            // of 0 marks the last record and ends the loop.
                            offset1 += entrySize;
                        }
                        catch
                        {
                            break;
                        }
                    } while (entrySize != 0);

                    if (buffer != IntPtr.Zero)
                    {
                        try
                        {
                            // The buffer is freed and allocated again after every batch. If the
                            // new allocation fails, buffer keeps the freed address.
                            Marshal.FreeHGlobal(buffer);
                            buffer = Marshal.AllocHGlobal(MAX_BUFFER_SIZE);
                        }
                        catch
                        { }
                    }
                }

            }
            catch (Exception e)
            {
                objUtil.Write_Trace("Error in MonitorSystemDrive + " + e.Message);
            }
        }


        /// <summary>
        /// Applies the same directory and 500 MB checks as CDPWatcher and collapses doubled
        /// backslashes. The resulting path is not stored anywhere.
        /// </summary>
        public void ProcessForCDPBackup(string bksetdata)
        {
            try
            {
                try
                {
                    //called for each file creation
                    long filesize = 0;
                    if (string.IsNullOrEmpty(bksetdata))
                        return;
                    // A directory returns here whatever the change was, unlike CDPWatcher, which
                    // keeps directory renames and deletes.
                    if (objUtil.IsDirectory(@"\\?\" + bksetdata, true, ref filesize) == true)
                        return;
                    if (filesize <= MAX_FILE_SIZE_WATCH)
                    {

                        bksetdata = bksetdata.Replace(@"\\", @"\");
                        bksetdata = bksetdata.Replace(@"\\\", @"\");
                        bksetdata = bksetdata.Replace(@"\\\\", @"\");

                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ProcessForCDPBackup + " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true if the path opens as an existing file or directory with read
        /// access. It also returns true when an exception is thrown.
        /// </summary>
        public bool FileFolderExists(string FilePath)
        {
            SafeFileHandle directoryHandle = null;
            try
            {
                // Only read access is asked for, so a read-only item, or one the caller cannot write
                // to, is found too.
                directoryHandle = FileSystemMonitor.CreateFile(
                FilePath,
                EFileAccess.FILE_READ_DATA, // Required to get changes from file system.
                EFileShare.Write | EFileShare.Read | EFileShare.Delete, // Allow for others readers and writers.
                IntPtr.Zero,
                ECreationDisposition.OpenExisting,
                EFileAttributes.BackupSemantics, // Open directory.
                IntPtr.Zero); // No Template.

                if (directoryHandle.IsInvalid)
                {
                    return false;
                }
                else
                {
                    directoryHandle.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // directoryHandle is still null here if CreateFile itself threw.
                if (directoryHandle != null && !directoryHandle.IsInvalid)
                {
                    directoryHandle.Close();
                }
                
                objUtil.Write_Trace("Error in FileFolderExists + " + ex.Message);
                return true;
            }
        }
    }
}
