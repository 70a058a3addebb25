/*
 * Tests the mail-server backup and restore pages reached from the advanced screen.
 * OnExchangeServer writes a store list for the store library, opens the page inside
 * OnExchange2013's setup and runs a test's checks on the page and its tree. The backup test ticks
 * databases and checks the schedule, the set type, the set content and the INI values written. The
 * restore test builds a backup folder and INI the way the backup helper leaves them, then restores
 * through the helper. It checks the messages, the restore INI and the restored files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AdvanceBackup;
using IDComponent.Utility;
using Xunit;

namespace Tests.AdvanceBackup
{
    public partial class AdvancedBackupTests
    {
        /// <summary>
        /// Opens the Exchange Server page on Exchange 2013 (its backup client library named in the registry), whose
        /// store library (the stand-in) lists one server's storage groups and databases; then runs the job on the page and its tree.
        /// </summary>
        private void OnExchangeServer(string button, Action<Control, TreeView> job)
        {
            // Each line is server\group\database, giving one server node with two groups, the
            // second of which has a single database.
            File.WriteAllLines(work + "/stores.txt", new[] { "EXCH01\\First Storage Group\\Mailbox Database", "EXCH01\\First Storage Group\\Public Folders", "EXCH01\\Second Storage Group\\Archive" });
            Environment.SetEnvironmentVariable("EXCHANGE_STORES", work + "/stores.txt");
            // File.Delete does nothing for a file that does not exist, so the cleanup in finally
            // works whichever of those files the job wrote.
            try
            {
                OnExchange2013(() =>
                {
                    Click("pnlExchServer", button);
                    // The page and its tree are private fields read through Field, so these names
                    // must match the control's field names.
                    job(Field<Control>(hub, "exchangeServerControl"), Field<TreeView>(Field<Control>(hub, "exchangeServerControl"), "tvExchServer"));
                });
            }
            finally
            {
                // The store list, the restore request and list the page's job writes (the latter also beside the program).
                foreach (string file in new[] { Util.GetLocalPath() + "ExchTreeInfo.ini", common + "ExRestStatus.ini", common + "ExchRestoreINI.ini", Application.StartupPath + "/IBCOMMON/ExchRestoreINI.ini" })
                    File.Delete(file);
            }
        }

        [Fact]
        public void TheExchangeServerBackupSetSavesTheChosenDatabasesOfTheServersStores()
        {
            OnExchangeServer("btnExchBackup_AdvBkpfrm", (page, tree) =>
            {
                Assert.Equal(AdvanceScreen.ExchangeBackup, hub.CurrentScreen);
                Assert.Equal("EXCH01", tree.Nodes[0].Text);
                Assert.Equal(new[] { "First Storage Group", "Second Storage Group" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Mailbox Database", "Public Folders" }, tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // One database from each group is ticked: the first group's first database and the
                // second group's only one.
                tree.Nodes[0].Nodes[0].Nodes[0].Checked = tree.Nodes[0].Nodes[1].Nodes[0].Checked = true;
                Field<TextBox>(page, "txtBackupDest").Text = work;
                WithDialogs(() => Call(page, "btnScheduleNow_Click", null, EventArgs.Empty));
            });

            Assert.Equal("BriveDorExchBackupSet", scheduled.Single().BackupSet);
            Assert.Equal(BackupSetType.Exchange, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("BriveDorExchBackupSet", account));
            // The set lists each ticked database as group\database, without the server name, in
            // tree order, with CRLF between lines and none at the end.
            Assert.Equal("First Storage Group\\Mailbox Database\r\nSecond Storage Group\\Archive", BackupSetData("BriveDorExchBackupSet"));
            string online = string.Empty, version = string.Empty;
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", "APIEXCHANGE_ONLINE", ref online);
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", "ExchVersion", ref version);
            // The page stores the chosen destination under APIEXCHANGE_ONLINE and the version it
            // was opened on under ExchVersion.
            Assert.Equal(work, online);
            Assert.Equal("2013", version);
        }

        [Fact]
        public void TheExchangeServerRestoreListsTheBackedUpDatabasesAndHasTheRestoreHelperRestoreTheChosenOnes()
        {
            // A backup as the backup helper leaves it: its INI file, a folder a storage group, in it a folder a database
            // (SG-Old's is gone).
            string folder = work + "/BriveDorExchBackupSet";
            foreach (string database in new[] { "SG-Sales/SalesDB", "SG-Staff/StaffDB" })
            {
                Directory.CreateDirectory(folder + "/" + database);
                // Each database file holds its own relative path, so the final checks can tell
                // which copy was restored where.
                File.WriteAllText(folder + "/" + database + "/priv1.edb", database);
            }
            Util util = new Util(Util.GetLocalPath(), string.Empty);
            // The INI names three groups with one database each; SG-Old is listed but has no
            // folder, yet the tree still shows it and the restore of it fails.
            foreach (string[] value in new[] { new[] { "Microsoft Exchange Server", "SNAME", "EXCH01" }, new[] { "BACKEDUP STORAGE GROUPS", "NOSG", "3" },
                new[] { "BACKEDUP STORAGE GROUPS", "SG1", "SG-Sales" }, new[] { "BACKEDUP STORAGE GROUPS", "SG2", "SG-Staff" }, new[] { "BACKEDUP STORAGE GROUPS", "SG3", "SG-Old" },
                new[] { "BKP INFO OF->SG-Sales", "NODB", "1" }, new[] { "BKP INFO OF->SG-Sales", "DB1", "SalesDB" }, new[] { "BKP INFO OF->SG-Staff", "NODB", "1" },
                new[] { "BKP INFO OF->SG-Staff", "DB1", "StaffDB" }, new[] { "BKP INFO OF->SG-Old", "NODB", "1" }, new[] { "BKP INFO OF->SG-Old", "DB1", "OldDB" } })
                util.WriteUserProfile(folder + "/", "ExchBackupINI.ini", value[0], value[1], value[2]);
            // The helper restores into this folder, which the last two assertions read.
            Environment.SetEnvironmentVariable("EXCHANGE_DATA", work + "/exchange");
            WithHelper("BriveDorExch2013.exe", () => OnExchangeServer("btnExchRestore_AdvBkpfrm", (page, tree) =>
            {
                Assert.Equal(AdvanceScreen.ExchangeRestore, hub.CurrentScreen);
                browseTo = folder;
                WithDialogs(() => Call(page, "btnBrowseFolder_Click", null, EventArgs.Empty));
                Assert.Equal("EXCH01", tree.Nodes[0].Text);
                // Sorting by full path fixes the order: index 0 is SG-Old's database, then
                // SG-Sales's and SG-Staff's.
                TreeNode[] databases = tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(group => group.Nodes.Cast<TreeNode>()).OrderBy(node => node.FullPath).ToArray();
                Assert.Equal(new[] { "EXCH01\\SG-Old\\OldDB", "EXCH01\\SG-Sales\\SalesDB", "EXCH01\\SG-Staff\\StaffDB" }, databases.Select(node => node.FullPath));
                Action<string> restore = message =>
                {
                    // Clearing first lets Single see only this restore's message, and the
                    // assertion waits through Pump until at least one message has arrived.
                    messages.Clear();
                    WithDialogs(() =>
                    {
                        Call(page, "btnRestore_Click", null, EventArgs.Empty);
                        Assert.True(Pump(() => messages.Count > 0));
                    });
                    Assert.Equal(message, messages.Single());
                };
                // A database whose backup is gone: the list names none, and the helper fails.
                databases[0].Checked = true;
                restore("The Exchange Server restore failed.");
                // Unticked before the second run, so that restore asks only for the two databases
                // that were backed up.
                databases[0].Checked = false;
                databases[1].Checked = databases[2].Checked = true;
                restore("The Exchange Server restore is complete.");
                // The list, in the data folder, numbers each group's databases from 1.
                foreach (string group in new[] { "SG-Sales", "SG-Staff" })
                {
                    string count = string.Empty;
                    util.ReadUserProfile(common, "ExchRestoreINI.ini", "RST OF->" + group, "NODB", ref count);
                    // Each group's NODB is 1, matching the one ticked database per group.
                    Assert.Equal("1", count);
                }
            }));
            // The restored files carry the contents written above, which shows each database went
            // back to its own group folder.
            Assert.Equal("SG-Sales/SalesDB", File.ReadAllText(work + "/exchange/SG-Sales/SalesDB/priv1.edb"));
            Assert.Equal("SG-Staff/StaffDB", File.ReadAllText(work + "/exchange/SG-Staff/StaffDB/priv1.edb"));
        }
    }
}
