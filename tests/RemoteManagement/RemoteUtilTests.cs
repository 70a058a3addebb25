/*
 * Checks the account status code and the alert lists that RemoteUtil derives from a profile's INI
 * files. Each test instance builds those files under its own fresh temporary application folder
 * and deletes the folder on dispose. The constructor loads resource set 1 and then builds the
 * product section name and the common folder from looked-up resource names. WriteServerIni writes
 * one key of one profile into the server INI kept in a per-user subfolder of that common folder.
 */
using System;
using System.IO;
using IDComponent.AppResource;
using IDComponent.Utility;
using Newtonsoft.Json.Linq;
using RemoteManagement.RemoteManageUtil;
using Xunit;

namespace Tests.RemoteManagement
{
    /// <summary>
    /// The account status and the alerts the service sends to the web console
    /// (MasterPropagationChannel.UpdateBkpStatustoAdmin), read from the profile INI files.
    /// </summary>
    public class RemoteUtilTests : IDisposable
    {
        /// <summary>
        /// Each xunit test gets its own instance and so its own folder, which keeps INI files from
        /// leaking between tests; the trailing separator lets paths be built by plain
        /// concatenation.
        /// </summary>
        private readonly string appPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        private readonly string product, common;

        public RemoteUtilTests()
        {
            // Loaded first because both fields below are built from names looked up in the
            // resources.
            ResourceDictionary.Resources.LoadResources(1);
            product = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            // Ends with a backslash, like every folder path these tests pass to Util.
            common = appPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
        }

        public void Dispose()
        {
            // The recursive delete removes every INI and data file the test wrote under the
            // folder.
            Directory.Delete(appPath, true);
        }

        private void WriteServerIni(string profile, string key, string value)
        {
            new Util(appPath, "", profile).WriteUserProfile(common + "alice\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), product, key, value);
        }

        [Fact]
        public void AccountStatusFollowsTheRemoteManageAndLogoutFlagsOfTheProfile()
        {
            // With no server INI yet the status is 0. Each write below changes one flag and the
            // expected code moves through 1, 2 and 3, while a profile never written to stays at 0.
            Assert.Equal("0", RemoteUtil.GetAccStatus(appPath, "", "alice", "desk"));
            WriteServerIni("desk", "RemoteManage", "0");
            Assert.Equal("1", RemoteUtil.GetAccStatus(appPath, "", "alice", "desk"));
            WriteServerIni("desk", "RemoteLogout", "1");
            Assert.Equal("2", RemoteUtil.GetAccStatus(appPath, "", "alice", "desk"));
            WriteServerIni("desk", "RemoteManage", "1");
            Assert.Equal("3", RemoteUtil.GetAccStatus(appPath, "", "alice", "desk"));
            Assert.Equal("0", RemoteUtil.GetAccStatus(appPath, "", "alice", "laptop"));
        }

        [Fact]
        public void AlertsListTheFailedBackupAndTheNotificationsTurnedOff()
        {
            WriteServerIni("desk", "LastBackupStatus", "1_0");
            WriteServerIni("desk", "LastBackupError", "105");
            Util util = new Util(appPath, "", "desk");
            util.WriteUserProfile(common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), product, "desktopnotify", "0");
            File.WriteAllText(common + ResourceDictionary.Resources.GetResource("schDataFile"),
                "<item uname=\"bob\" email=\"no event\"/>" + Environment.NewLine + "<item uname=\"alice\" email=\"alice@example.com\"/>");

            // The JSON lists the failed backup as type 1 with its stored error code, then a type 2
            // entry; the XML form for the other user expects a type 2 item with code 203.
            JArray alerts = JArray.Parse(RemoteUtil.GetAlertsInJson(appPath, "", "alice", "desk"));

            Assert.Equal("[{\"type\":\"1\",\"errcode\":\"105\"},{\"type\":\"2\",\"errcode\":\"201\"}]", alerts.ToString(Newtonsoft.Json.Formatting.None));
            Assert.Contains("<item type=\"2\" errcode=\"203\"/>", RemoteUtil.GetAlerts(appPath, "", "bob", "desk"));
        }
    }
}
