using System;

namespace Sync
{
    public enum ConfigurationKey { SyncDirectoryPath }

    public static class PathEngine
    {
        public static string GetSyncConfigFullFilePath(string userName) { throw new NotImplementedException(); }
    }

    public static class UserSettingsReaderWriter
    {
        public static string GetConfigurationValue(string file, ConfigurationKey key) { throw new NotImplementedException(); }
    }
}
