/*
 * Checks that a backup set saved under the control library's spelling of the default set name is
 * still found when the shared set dictionary is refreshed, with its content lines rewritten as
 * backslash paths. The test writes a user name into the common ini and writes the set, then
 * refreshes and reads the profile's entry. Afterwards it blanks the user name and deletes the
 * account folder.
 */
using System.Collections.Generic;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Utility;
using IDComponent.Utility.CDP;
using Xunit;

namespace Tests.BrimeRel
{
    /// <summary>The service reads the backup sets the screens save, whichever way a name is spelt.</summary>
    public class BackupSetFileTests
    {
        [Fact]
        public void TheServiceReadsTheDefaultSetTheScreensSavedUnderTheOtherSpelling()
        {
            ResourceDictionary.Resources.LoadResources(1);
            string profile = "setcase", account = "setcase@example.com";
            string common = Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            string iniFile = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), section = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            var util = new Util(Util.GetLocalPath(), string.Empty, profile);
            util.WriteUserProfile(common, iniFile, section, "UserName", account);
            try
            {
                // The control library names the default set "Default Backupset_", the service "Default BackupSet_".
                util.WriteBackupSetContent("Default Backupset_" + profile, account, "/srv/docs\\\r\n/srv/notes.txt");

                CDPBkpsetUtil.Instance.RefreshCDPDictionary();

                List<BackupSetInformation> sets = CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet[profile];
                // Every slash becomes a backslash, so "/srv/docs\" comes back as "\srv\docs\".
                // Assert.Single also fails if the profile holds more than one set.
                Assert.Equal(new[] { "\\srv\\docs\\", "\\srv\\notes.txt" }, Assert.Single(sets).BackupSetContent);
            }
            finally
            {
                util.WriteUserProfile(common, iniFile, section, "UserName", string.Empty);
                Util.Delete(true, common + account);
            }
        }
    }
}
