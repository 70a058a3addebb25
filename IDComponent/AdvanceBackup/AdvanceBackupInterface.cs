using System.IO;
using IDComponent.Utility;

namespace IDComponent
{
    /// <summary>
    /// The VMware disk library (VDDK) the VMware restore needs beside the program: bin\vmdisk.exe,
    /// or bin 6.5\vmdisk6.5.exe for hosts of version 6.5 and 6.7. It can't be downloaded here.
    /// </summary>
    public static class AdvanceBackupInterface
    {
        private static string VddkFile(string vmVersion)
        {
            bool v65 = vmVersion != null && (vmVersion.StartsWith("6.5") || vmVersion.StartsWith("6.7"));
            return System.Windows.Forms.Application.StartupPath + (v65 ? "\\bin 6.5\\vmdisk6.5.exe" : "\\bin\\vmdisk.exe");
        }

        public static bool IsVddkDownloadRequired(string vmVersion)
        {
            return !File.Exists(VddkFile(vmVersion));
        }

        public static bool CheckVddkFileExist(string vmVersion, ProgressType progressType)
        {
            return File.Exists(VddkFile(vmVersion));
        }
    }
}
