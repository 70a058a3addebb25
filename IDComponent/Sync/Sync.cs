using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using IDComponent.Utility;

namespace Sync
{
    public enum ConfigurationKey
    {
        SyncDirectoryPath, AccessKey, BaseFolder, ConfigUserCurrentProfileNameKey, CustomInstalledLocation, EncryptionKey,
        HasSyncedAccountLoggedIn, IS_SYNCING, IsPaused, Linked, LocalDirectory, LocalSyncFolder, OldSyncFolder, PauseSync, Paused,
        ProxyPassword, ProxyPort, ProxyServer, ProxyType, ProxyUserName, Quit, QuotaLimit, QuotaUsed, SHOWTRAY, SyncPasswordReset,
        SyncUndergoingNeedsUpdate, UserId
    }

    /// <summary>The values of ConfigurationKey.ProxyType, stored by name.</summary>
    public enum ConfigurationValue { ProxyTypeNone, ProxyTypeAuto, ProxyTypeManual }

    /// <summary>Where the sync engine keeps an account's settings: IBCOMMON\&lt;account&gt;\SyncConfig.ini.</summary>
    public static class PathEngine
    {
        public static string GetSyncConfigFullFilePath(string userName)
        {
            return Util.GetLocalPath() + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + userName + "\\SyncConfig.ini";
        }

        /// <summary>The account's sync folder when its configuration names none: the base folder, else &lt;home&gt;\&lt;product&gt; Sync.</summary>
        public static string GetBriveDorSyncExplorerPath(string configFile, string userName)
        {
            string baseFolder = UserSettingsReaderWriter.GetConfigurationValue(configFile, ConfigurationKey.BaseFolder);
            return baseFolder.Length > 0 ? baseFolder
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), Util.ProductName + " Sync");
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

        /// <summary>Sets one key of the configuration file, adding the key (and the file) when absent.</summary>
        public static void SetConfigurationValue(string file, ConfigurationKey key, string value)
        {
            List<string> lines = File.Exists(file) ? File.ReadAllLines(file).ToList() : new List<string>();
            int index = lines.FindIndex(line => line.IndexOf('=') > 0 && line.Substring(0, line.IndexOf('=')).Trim().Equals(key.ToString(), StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                lines.Add(key + "=" + value);
            else
                lines[index] = key + "=" + value;
            Directory.CreateDirectory(Path.GetDirectoryName(Util.ConvertToUnixPath(file)));
            File.WriteAllLines(file, lines);
        }
    }

    /// <summary>
    /// Restarts the user's Explorer, so that it loads the sync folder's overlay icons anew. Explorer is the
    /// Windows shell: elsewhere there is none to restart, which the caller is told by an exception.
    /// </summary>
    public class RestartExplorer
    {
        public void RestartExplorerExe()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                throw new PlatformNotSupportedException("Explorer is the Windows shell; this system has none to restart.");
            foreach (Process explorer in Process.GetProcessesByName("explorer"))
                if (explorer.SessionId == Process.GetCurrentProcess().SessionId)
                    explorer.Kill();
            Process.Start("explorer.exe");
        }
    }

    /// <summary>Adds the account's sync folder to the favourites of the desktop's file manager (its bookmarks file).</summary>
    public class CreateFavouriteShortcut
    {
        public void Create(string userName)
        {
            string config = PathEngine.GetSyncConfigFullFilePath(userName);
            string folder = UserSettingsReaderWriter.GetConfigurationValue(config, ConfigurationKey.LocalSyncFolder);
            if (folder.Length == 0)
                folder = PathEngine.GetBriveDorSyncExplorerPath(config, userName);
            string bookmark = new Uri(Path.GetFullPath(Util.ConvertToUnixPath(folder))).AbsoluteUri + " " + Util.ProductName + " Sync";
            string bookmarks = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "gtk-3.0", "bookmarks");
            if (File.Exists(bookmarks) && File.ReadAllLines(bookmarks).Contains(bookmark))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(bookmarks));
            File.AppendAllText(bookmarks, bookmark + Environment.NewLine);
        }
    }
}
