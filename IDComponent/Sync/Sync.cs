using System;
using System.IO;
using IDComponent.Utility;

namespace Sync
{
    public enum ConfigurationKey { SyncDirectoryPath }

    /// <summary>Where the sync engine keeps an account's settings: IBCOMMON\&lt;account&gt;\SyncConfig.ini.</summary>
    public static class PathEngine
    {
        public static string GetSyncConfigFullFilePath(string userName)
        {
            return Util.GetLocalPath() + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName + "\\SyncConfig.ini";
        }
    }

    /// <summary>The sync engine's settings: key=value lines of its configuration file.</summary>
    public static class UserSettingsReaderWriter
    {
        public static string GetConfigurationValue(string file, ConfigurationKey key)
        {
            if (!File.Exists(file))
                return string.Empty;
            foreach (string line in File.ReadAllLines(file))
            {
                int equals = line.IndexOf('=');
                if (equals > 0 && line.Substring(0, equals).Trim().Equals(key.ToString(), StringComparison.OrdinalIgnoreCase))
                    return line.Substring(equals + 1).Trim();
            }
            return string.Empty;
        }
    }
}
