/*
 * Queues a full enumeration for every backup set of every signed-in profile.
 */
using System.Collections.Generic;
using IDComponent.MFTEnumeration;

namespace IDComponent.Utility
{
    public partial class Util
    {
        /// <summary>Asks for the enumeration of every backup and local backup set of every signed-in profile.</summary>
        public void StartEnumerationForAllBkpSets()
        {
            // Key is passed as the profile name and Value as the user name; both set types share
            // one list, so each set gets one full request with no change type, an empty path list
            // and its user's dedup flag.
            foreach (KeyValuePair<string, string> profile in GetLoggedInProfileUsers())
            {
                List<string> backupSets = new List<string>();
                ReadXMLBackupset(profile.Value, ref backupSets, (int)BackupSetType.BACKUPSET);
                ReadXMLBackupset(profile.Value, ref backupSets, (int)BackupSetType.LOCALBACKUPSET);
                foreach (string backupSet in backupSets)
                    FileEnumHandler.Instance.EnqueueRequest(new FileEnumRequest(backupSet, profile.Value, profile.Key, true, BackupSetChangeType.NONE,
                        new List<string>(), UtilDedup.Instance.IsDedupServerUser(profile.Value), EnumRequestSource.ACCOUNTPROFILE));
            }
        }
    }
}
