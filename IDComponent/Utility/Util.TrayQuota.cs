using System.IO;

namespace IDComponent.Utility
{
    /// <summary>The helpers of the tray's quota query through the engine (004 EVSGetTrayQuota).</summary>
    public partial class Util
    {
        /// <summary>A file name in the folder that no file holds yet: prefix + extension, else prefix_N + extension.</summary>
        public void VerifyAndReassignFileName(string folder, string prefix, string extension, ref string fileName)
        {
            fileName = prefix + extension;
            for (int n = 1; File.Exists(ConvertToUnixPath(folder + fileName)); n++)
                fileName = prefix + "_" + n + extension;
        }

        /// <summary>The account's private encryption key (its PvtKeyFile), decrypted; empty when it has none.</summary>
        public void GetPvtKey(string userName, ref string privateKey)
        {
            string password = string.Empty;
            privateKey = string.Empty;
            ReadEvsEncPswdPvtKey(userName, true, ref password, ref privateKey);
        }
    }
}
