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
            File.WriteAllLines(work + "/stores.txt", new[] { "EXCH01\\First Storage Group\\Mailbox Database", "EXCH01\\First Storage Group\\Public Folders", "EXCH01\\Second Storage Group\\Archive" });
            Environment.SetEnvironmentVariable("EXCHANGE_STORES", work + "/stores.txt");
            try
            {
                OnExchange2013(() =>
                {
                    Click("pnlExchServer", button);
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
                tree.Nodes[0].Nodes[0].Nodes[0].Checked = tree.Nodes[0].Nodes[1].Nodes[0].Checked = true;
                Field<TextBox>(page, "txtBackupDest").Text = work;
                WithDialogs(() => Call(page, "btnScheduleNow_Click", null, EventArgs.Empty));
            });

            Assert.Equal("BriveDorExchBackupSet", scheduled.Single().BackupSet);
            Assert.Equal(BackupSetType.Exchange, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("BriveDorExchBackupSet", account));
            Assert.Equal("First Storage Group\\Mailbox Database\r\nSecond Storage Group\\Archive", BackupSetData("BriveDorExchBackupSet"));
            string online = string.Empty, version = string.Empty;
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", "APIEXCHANGE_ONLINE", ref online);
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", "ExchVersion", ref version);
            Assert.Equal(work, online);
            Assert.Equal("2013", version);
        }

        [Fact]
        public void TheExchangeServerRestoreListsTheBackedUpDatabasesAndHasTheRestoreHelperRestoreTheChosenOne()
        {
            // A backup as the backup helper leaves it: its INI file, a folder a storage group, in it a folder a database.
            string folder = work + "/BriveDorExchBackupSet";
            Directory.CreateDirectory(folder + "/First Storage Group/Mailbox Database");
            File.WriteAllText(folder + "/First Storage Group/Mailbox Database/priv1.edb", "database");
            Util util = new Util(Util.GetLocalPath(), string.Empty);
            foreach (string[] value in new[] { new[] { "Microsoft Exchange Server", "SNAME", "EXCH01" }, new[] { "BACKEDUP STORAGE GROUPS", "NOSG", "1" },
                new[] { "BACKEDUP STORAGE GROUPS", "SG1", "First Storage Group" }, new[] { "BKP INFO OF->First Storage Group", "NODB", "2" },
                new[] { "BKP INFO OF->First Storage Group", "DB1", "Mailbox Database" }, new[] { "BKP INFO OF->First Storage Group", "DB2", "Public Folders" } })
                util.WriteUserProfile(folder + "/", "ExchBackupINI.ini", value[0], value[1], value[2]);
            string ran = Path.Combine(Application.StartupPath, "AdvanceHelper_ran.txt");
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "BriveDorAdvanceHelper.exe"), Path.Combine(Application.StartupPath, "BriveDorExch2013.exe"), true);
            try
            {
                OnExchangeServer("btnExchRestore_AdvBkpfrm", (page, tree) =>
                {
                    Assert.Equal(AdvanceScreen.ExchangeRestore, hub.CurrentScreen);
                    browseTo = folder;
                    WithDialogs(() => Call(page, "btnBrowseFolder_Click", null, EventArgs.Empty));
                    Assert.Equal("EXCH01", tree.Nodes[0].Text);
                    Assert.Equal(new[] { "Public Folders", "Mailbox Database" }, tree.Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    tree.Nodes[0].Nodes[0].Nodes[1].Checked = true;
                    WithDialogs(() =>
                    {
                        Call(page, "btnRestore_Click", null, EventArgs.Empty);
                        Assert.True(Pump(() => messages.Count > 0));
                    });
                    string database = string.Empty;
                    util.ReadUserProfile(Application.StartupPath + "/IBCOMMON/", "ExchRestoreINI.ini", "RST OF->First Storage Group", "DB1", ref database);
                    Assert.Equal("Mailbox Database", database);
                });
                Assert.Equal("The Exchange Server restore is complete.", messages.Single());
                Assert.Equal(new[] { "BriveDorExch2013.exe " }, File.ReadAllLines(ran));
            }
            finally
            {
                File.Delete(ran);
                File.Delete(Path.Combine(Application.StartupPath, "BriveDorExch2013.exe"));
            }
        }
    }
}
