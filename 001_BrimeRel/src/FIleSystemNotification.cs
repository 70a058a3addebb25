/*
 * Watches every ready fixed drive with ReadDirectoryChangesW, one thread per drive, and copies
 * reported changes to Global.listbackup. StartWatcher lists the drive roots and starts WatchDrive
 * for each one. WatchDrive opens the root, allocates the notification buffer and frees both once
 * HandleNotifications returns. HandleNotifications loops on the read, parses each
 * FILE_NOTIFY_INFORMATION record onto a per-thread queue, then drains that queue into the shared
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using IDComponent;
using IDComponent.Utility;

namespace BrimeRel
{
    public class FIleSystemNotification
    {
        /// <summary>
        /// Win32 OVERLAPPED laid out for 32-bit pointers; Pointer overlays Offset and OffsetHigh at
        /// offset 8, as the native union does.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 20)]
        public struct OVERLAPPED_32
        {
            [FieldOffset(0)]
            public UInt32 Internal;
            [FieldOffset(4)]
            public UInt32 InternalHigh;
            [FieldOffset(8)]
            public UInt32 Offset;
            [FieldOffset(12)]
            public UInt32 OffsetHigh;
            [FieldOffset(8)]
            public IntPtr Pointer;
            [FieldOffset(16)]
            public IntPtr hEvent;
        }
        /// <summary>
        /// The same record with 8-byte slots: Pointer overlays Offset and OffsetHigh at offset 16,
        /// and hEvent sits at 32.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 40)]
        public struct OVERLAPPED_64
        {
            [FieldOffset(0)]
            public UInt32 Internal;
            [FieldOffset(8)]
            public UInt32 InternalHigh;
            [FieldOffset(16)]
            public UInt32 Offset;
            [FieldOffset(24)]
            public UInt32 OffsetHigh;
            [FieldOffset(16)]
            public IntPtr Pointer;
            [FieldOffset(32)]
            public IntPtr hEvent;
        }

        private const int FILE_NOTIFY_CHANGE_FILE_NAME = 0x00000001;
        private const int FILE_NOTIFY_CHANGE_DIR_NAME = 0x00000002;
        private const int FILE_NOTIFY_CHANGE_NAME = 0x00000003;
        private const int FILE_NOTIFY_CHANGE_ATTRIBUTES = 0x00000004;
        private const int FILE_NOTIFY_CHANGE_SIZE = 0x00000008;
        private const int FILE_NOTIFY_CHANGE_LAST_WRITE = 0x00000010;
        private const int FILE_NOTIFY_CHANGE_LAST_ACCESS = 0x00000020;
        private const int FILE_NOTIFY_CHANGE_CREATION = 0x00000040;
        private const int FILE_NOTIFY_CHANGE_SECURITY = 0x00000100;
        /// <summary>
        /// Buffer size is 2,621,440 bytes, allocated once per drive thread.
        /// </summary>
        const uint BUFSIZE = 2621440;
        const uint FILE_LIST_DIRECTORY = 0x0001;
        const uint FILE_SHARE_READ = 0x00000001;
        const uint FILE_SHARE_WRITE = 0x00000002;
        const uint FILE_SHARE_DELETE = 0x00000004;
        const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Equals 0x02000000; CreateFile needs this flag to return a handle to a directory.
        /// </summary>
        const uint FILE_FLAG_BACKUP_SEMANTICS = 33554432;
        //Maximum File Size to Backup
        const long MAX_FILE_SIZE_WATCH = 524288000;
        /// <summary>
        /// Static, so each constructor overwrites the folder values that all drive threads use.
        /// </summary>
        static string IBCOMMON = "";
        static string APPPATH = "";
        ServiceUtil objSerUtil;
        Util objUtil;
        /// <summary>
        /// One lock per instance is shared by all of its drive threads, though each thread has its
        /// own queue.
        /// </summary>
        object lockObj;
        public string SelectedPath = string.Empty;
        public FIleSystemNotification(string sIBCommon, string sAppPath)
        {
            IBCOMMON = sIBCommon;
            APPPATH = sAppPath;
            objSerUtil = new ServiceUtil();
            objUtil = new Util(IBCOMMON, APPPATH);
            lockObj = new Object();

        }

        public void StartWatcher()
        {
            try
            {
                //Begin of StartWatcher
                char[] buffer = new char[512];
                // Fills the buffer with NUL-separated drive roots and returns the character count
                // without the final NUL; 0 ends the method.
                uint length = UtilDeclare.GetLogicalDriveStrings(512, buffer);
                if (length == 0)
                {
                    return;
                }

                DriveType DriveType;
                List<string> drivelist = new List<string>();
                //Split to volume names
                int Startindex = 0;
                // Splits at each NUL: with "C:\\0D:\\0" and length 8, i=3 yields "C:\" and i=7
                // yields "D:\".
                for (int i = 0; i < (int)length; i++)
                {
                    if (buffer[i] == 0)
                    {
                        string VolumeName = new string(buffer, Startindex, i - Startindex); //Extract one volumename
                        DriveType = UtilDeclare.GetDriveType(VolumeName);

                        // Only fixed drives that DriveInfo reports as ready are watched.
                        if (DriveType.ToString() == "Fixed" && ((new DriveInfo(VolumeName)).IsReady == true))
                        {
                            drivelist.Add(VolumeName);
                        }
                        Startindex = i + 1; //Set start of the next volumename
                    }
                }

                foreach (var item in drivelist.Distinct().ToList())
                {
                    // Each thread stays in WatchDrive while its drive is watched; starts are
                    // spaced one second apart.
                    Thread thDrive = new Thread(delegate ()
                    {
                        WatchDrive(item);
                    });   // thread declaration
                    thDrive.Start();
                    Thread.Sleep(1000);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("StartWatcher: " + ex.Message);

            }
        }

        private void WatchDrive(string watcherPath)
        {
             Queue<CDPNotificationInfo> _filePath = new Queue<CDPNotificationInfo>();

                // Opens the drive root for directory listing with full sharing, and uses backup
                // semantics to get a directory handle.
                IntPtr hDir = UtilDeclare.CreateFile(watcherPath, FILE_LIST_DIRECTORY, FILE_SHARE_READ | FILE_SHARE_DELETE | FILE_SHARE_WRITE, IntPtr.Zero, OPEN_EXISTING, FILE_FLAG_BACKUP_SEMANTICS, IntPtr.Zero);
                // A zero handle ends this thread without watching the drive.
                if (hDir == IntPtr.Zero)
                {
                    return;
                }

                IntPtr pBuf = IntPtr.Zero;
                try
                {

                    pBuf = Marshal.AllocHGlobal((int)BUFSIZE);
                    HandleNotifications(watcherPath, _filePath, hDir, pBuf);
                }
                catch (Exception ex)
                {
                    throw;
                }
                finally
                {
                    // Runs whether HandleNotifications returns or throws, freeing the buffer and
                    // closing the directory handle.
                    if (pBuf != IntPtr.Zero)
                    {
                        Marshal.FreeHGlobal(pBuf);
                    }
                    UtilDeclare.CloseHandle(hDir);
                }
         
        }

        private void HandleNotifications(string watcherPath, Queue<CDPNotificationInfo> _filePath, IntPtr hDir, IntPtr pBuf)
        {
            uint bytesReturned = 0;
            IntPtr ol = IntPtr.Zero;
            ol = IntPtr.Zero;
            try
            {
                // The layout follows the operating system's bitness. The record carries a
                // manual-reset event that starts unsignalled, and it is copied to unmanaged memory
                // passed as ol.
                if (!Environment.Is64BitOperatingSystem)
                {
                    OVERLAPPED_32 overlapped32 = new OVERLAPPED_32();
                    overlapped32.OffsetHigh = 0;
                    overlapped32.hEvent = UtilDeclare.CreateEvent(IntPtr.Zero, true, false, null);
                    ol = Marshal.AllocHGlobal(Marshal.SizeOf(overlapped32));
                    Marshal.StructureToPtr(overlapped32, ol, false);
                }
                else
                {
                    OVERLAPPED_64 overlapped64 = new OVERLAPPED_64();
                    overlapped64.OffsetHigh = 0;
                    overlapped64.hEvent = UtilDeclare.CreateEvent(IntPtr.Zero, true, false, null);
                    ol = Marshal.AllocHGlobal(Marshal.SizeOf(overlapped64));
                    Marshal.StructureToPtr(overlapped64, ol, false);
                }

                // 339 is the sum of the FILE_NAME, DIR_NAME, LAST_WRITE, CREATION and SECURITY
                // flags (1+2+16+64+256), watched over the whole subtree. Looping stops once a call
                // returns false.
                while (UtilDeclare.ReadDirectoryChangesW(hDir, pBuf, BUFSIZE, true, 339, out bytesReturned, ol, IntPtr.Zero))
                {
                    //Read list of modified Files
                    IntPtr pn = pBuf;

                    while (pn != IntPtr.Zero)
                    {
                        // Each record holds the next offset at 0, the action at 4, the name length
                        // in bytes at 8 and the UTF-16 name at 12; a length of 20 reads 10
                        // characters.
                        int FilenameLength = Marshal.ReadInt32(pn, 8);
                        string FileName =
                            Marshal.PtrToStringUni(pn + 12, FilenameLength / 2);
                        int dwAction = Marshal.ReadInt32(pn, 4);
                        // Actions below 1, or at or above the CDPChangeType name count, become 0;
                        // with six names, action 6 maps to 0.
                        if (dwAction < 1 ||
                            dwAction >= Enum.GetNames(typeof(CDPChangeType)).Length)
                        {
                            dwAction = 0;
                        }

                        // Names are relative to the watched root, so the root such as "C:\" is put
                        // in front.
                        string _strFileName = string.Concat(watcherPath, FileName);
                        lock (lockObj)
                        {
             

                            _filePath.Enqueue(new CDPNotificationInfo() { Action = (CDPChangeType)(int)dwAction, FileName = _strFileName });
                        }

                        int offset = Marshal.ReadInt32(pn);
                        // An offset of 0 marks the last record of this read.
                        pn = offset == 0 ? IntPtr.Zero : pn + offset;
                    }

                    new Util(IBCOMMON, APPPATH);
                    // Drains everything from this read before the next call; entries with empty
                    // names are dropped.
                    while (_filePath.Count > 0)
                    {
           
                        CDPNotificationInfo cdpnotifyinfo;
                        lock (lockObj)
                        {
                            cdpnotifyinfo = _filePath.Dequeue();
                        }

                        if (!string.IsNullOrEmpty(cdpnotifyinfo.FileName))
                        {
                            Global.listbackup.Add(cdpnotifyinfo.ToString());
                        }
                    }
                }
                // Reached once a read fails; any exception is swallowed, so the thread ends and
                // WatchDrive still cleans up.
                Thread.Sleep(100);
            }
            catch
            {
            }
        }

    }


}
