using System;
using System.Collections.Generic;
using System.Linq;

namespace IDComponent.Utility.CDP
{
    /// <summary>
    /// The backup sets CDP watches: for each profile signed in, its default backup set
    /// ("Default BackupSet_&lt;profile&gt;") with the paths it holds, joined with '\' as the
    /// watchers' notifications are.
    /// </summary>
    public class CDPBkpsetUtil
    {
        private static readonly CDPBkpsetUtil instance = new CDPBkpsetUtil();
        public static CDPBkpsetUtil Instance { get { return instance; } }

        public Dictionary<string, List<BackupSetInformation>> dictProfileUserAccountBkupSet = new Dictionary<string, List<BackupSetInformation>>();

        /// <summary>Raised once the sets are read again, so the watchers can be rebuilt.</summary>
        public event Action RefreshCDPItems;

        /// <summary>Reads the default set of every profile signed in, then raises RefreshCDPItems.</summary>
        public void RefreshCDPDictionary()
        {
            var util = new Util(Util.GetLocalPath(), string.Empty);
            var sets = new Dictionary<string, List<BackupSetInformation>>();
            foreach (KeyValuePair<string, string> profileUser in util.GetLoggedInProfileUsers())
            {
                string setName = "Default BackupSet_" + profileUser.Key;
                var content = new List<string>();
                util.ReadBackupSetContent(setName, profileUser.Value, ref content);
                sets[profileUser.Key] = new List<BackupSetInformation>
                {
                    new BackupSetInformation { BackupSetName = setName, UserAccount = profileUser.Value, BackupSetContent = content.Select(Util.ConvertToWinPath).ToList() }
                };
            }
            lock (dictProfileUserAccountBkupSet)
            {
                dictProfileUserAccountBkupSet.Clear();
                foreach (var pair in sets)
                    dictProfileUserAccountBkupSet[pair.Key] = pair.Value;
            }
            RefreshCDPItems?.Invoke();
        }
    }
}
