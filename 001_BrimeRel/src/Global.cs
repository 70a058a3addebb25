using System.Collections.Generic;

namespace BrimeRel
{
    /// <summary>State the service's CDP threads share.</summary>
    public static class Global
    {
        public static object syncLock = new object();
        /// <summary>The changes the watchers found, as "path>>change type number".</summary>
        public static List<string> listbackup = new List<string>();
        public static List<string> g_arrDefBackupsetItems = new List<string>();
        public static string g_lLMD4BSD = string.Empty;
        public static string g_CurrentProfile = string.Empty;
    }
}
