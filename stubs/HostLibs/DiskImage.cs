// Stand-in for the disk-imaging library (a host that can't be had here). Disks and volumes are
// this machine's mounted drives: one disk, index "0", whose volumes are the fixed drives; the OS
// drive is the root. The backup command it prepares is the one the imaging program's stand-in
// (stubs/DiskImageEngine) reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BriveDor.DiskImageBackup
{
    public class DiskBackup
    {
        public enum PartitionType { Unknown, MBR, GPT }

        public class PartitionInfo
        {
            public ulong NumberOfBlocks { get; set; }
            public ulong BlockSize { get; set; }
        }

        public static string DiskImageDestinationPath { get; set; }

        public PartitionType GetDiskPartitionType(string drive)
        {
            return Directory.Exists(drive) ? PartitionType.GPT : PartitionType.Unknown;
        }

        public string GetOSDrive()
        {
            return Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : "/");
        }

        public bool IsSingleSystemOSPartition()
        {
            return true;
        }

        public string GetDiskIndex(string drive)
        {
            return "0";
        }

        public List<PartitionInfo> GetBootablePartitionInfo(string diskIndex)
        {
            return new List<PartitionInfo>();
        }

        public string PrepareDriveBackupCommand(string source, string imageFile, string diskId, string size, bool isSystemImage, out ulong freeSpaceRequired, bool incremental)
        {
            ulong used = 0;
            try
            {
                var drive = new DriveInfo(source);
                used = (ulong)(drive.TotalSize - drive.TotalFreeSpace);
            }
            catch (Exception) { }
            freeSpaceRequired = used;
            return string.Format("imagebackup src=\"{0}\" img=\"{1}\" disk={2} size={3} system={4} incremental={5}",
                source, imageFile, diskId, size, isSystemImage, incremental);
        }
    }

    public class DiskInformation
    {
        public string Index { get; set; }
        public string MediaType { get; set; }
    }

    public class RestoreUtil
    {
        public RestoreUtil(string userName, string profileName) { }

        public List<string> GetVolumesOfDisk(string diskIndex)
        {
            return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed).Select(d => d.Name).ToList();
        }

        public List<string> GetVolumesOfDiskHDD(string diskIndex)
        {
            return GetVolumesOfDisk(diskIndex);
        }

        public List<DiskInformation> GetDiskInformation()
        {
            return new List<DiskInformation> { new DiskInformation { Index = "0", MediaType = "Fixed hard disk media" } };
        }
    }
}
