/*
 * Sets up the advanced-backup hub for every test in this partial class and holds the helpers the
 * other files share. The constructor starts TCPIP.Instance and writes an empty file for each
 * helper component the program folder lacks. It sets the SQL Server and Office 365 environment
 * variables and shows the hub, whose events feed the navigated, scheduled and messages lists.
 * Click and WithDialogs run an action while a 100 ms timer fills sign-in dialogs from signIn,
 * answers browse dialogs with browseTo, and records and closes message boxes. Dispose resets the
 * hub, deletes the empty files and clears every environment variable the tests set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AdvanceBackup;
using IDComponent;
using IDComponent.Utility;
using Ionic.Zip;
using Microsoft.Win32;
using Tests.UserControls;
using UserControls;
using Xunit;

namespace Tests.AdvanceBackup
{
    /// <summary>
    /// The advanced-backup screen as its host joins it: tiles clicked with the service listening,
    /// the sign-in and browse dialogs answered as they open, the pages' files and requests checked.
    /// </summary>
    public partial class AdvancedBackupTests : Ui
    {
        private readonly AdvancedBackup hub;
        /// <summary>
        /// Only files the constructor created are listed, so Dispose deletes those and keeps any
        /// that existed before.
        /// </summary>
        private readonly List<string> components = new List<string>();
        /// <summary>
        /// Holds message box texts captured by WithDialogs, plus "service stopped" from the hub's
        /// event, in the order they arrive.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        private readonly List<NavigationEventArgs> navigated = new List<NavigationEventArgs>();
        private readonly List<ScheduleEventArgs> scheduled = new List<ScheduleEventArgs>();
        /// <summary>
        /// Holds the texts for each LoginDialog's text boxes in control order; while it is null,
        /// login dialogs are left open.
        /// </summary>
        private string[] signIn;
        /// <summary>
        /// Is the folder given to any visible LocalFolderBrowseDialog; while it is null, browse
        /// dialogs are left open.
        /// </summary>
        private string browseTo;

        public AdvancedBackupTests()
        {
            // A window test before may leave quit requests queued, which would end the next modal loops (the sign-in dialogs) at once.
            for (int i = 0; i < 3; i++)
                using (Form drain = new Form { ShowInTaskbar = false })
                {
                    // Each form closes itself as soon as it is shown, so ShowDialog returns after
                    // its modal loop has run once.
                    drain.Shown += (s, e) => drain.Close();
                    drain.ShowDialog();
                }
            TCPIP.Instance.Start();
            foreach (string name in new[] { "SQLSrvBackup.dll", "BriveDorSQLBackup.exe", "BriveDorSQLDBList.exe", "office365bkp.exe", "office365lib.dll", "DotNetZip.dll",
                "Redemption.dll", "Interop.CDO.dll", "Interop.CDOEXM.dll", "BriveDorExchBrick.exe", "BriveDorRegister.exe",
                "SharepointLib.dll", "BriveDorSharePoint.exe", "OracleLib.dll", "BriveDorSystemState.exe",
                "ExchangeAPI.dll", "ExchangeAPI64.dll", "ExchangeRestore.dll", "ExchangeRestore64.dll", "BriveDorExchBackup64.exe", "BriveDorExch2010.exe", "BriveDorExch2013.exe", "BriveDorExchBackup.exe", "HyperVBackup.exe" })
                if (!File.Exists(Path.Combine(Application.StartupPath, name)))
                {
                    // An empty file is enough for the hub's component check. The first test shows
                    // this: once OracleLib.dll is deleted, the Oracle tile reports it missing.
                    File.WriteAllText(Path.Combine(Application.StartupPath, name), string.Empty);
                    components.Add(Path.Combine(Application.StartupPath, name));
                }
            // Four names are listed, but the backup list later shows only master, Sales and Stock,
            // so tempdb is left out.
            Environment.SetEnvironmentVariable("SQLSERVER_DATABASES", "master,tempdb,Sales,Stock");
            Environment.SetEnvironmentVariable("SQLSERVER_DATA", work + "/data");
            File.WriteAllLines(work + "/mailboxes.txt", new[] { "bob@example.com", "alice@example.com" });
            Environment.SetEnvironmentVariable("OFFICE365_MAILBOXES", work + "/mailboxes.txt");
            hub = Show(new AdvancedBackup { Size = new System.Drawing.Size(780, 520) });
            hub.ApplicationDetails = new AppDetails { AppDataPath = Util.GetLocalPath(), ExePath = Application.StartupPath + "\\", UserName = account };
            hub.Navigated += e => navigated.Add(e);
            // Scheduled backup sets are collected here; the backup tests check that a single one
            // was raised.
            hub.LaunchSchedulerScreen += e => scheduled.Add(e);
            hub.HandleServiceStopped += (s, e) => messages.Add("service stopped");
        }

        public override void Dispose()
        {
            // ResetControls returns the hub to its home screen before the component files are
            // deleted.
            hub.ResetControls();
            components.ForEach(File.Delete);
            foreach (string name in new[] { "SQLSERVER_DATABASES", "SQLSERVER_DATA", "OFFICE365_MAILBOXES", "EXCHANGE_MAILBOXES", "EXCHANGE_STORES", "HYPERV_VM_ROOT", "HYPERV_CONFIG_VERSION", "VMWARE_INVENTORY", "VMWARE_DATASTORE",
                "EXCHANGE_DATA", "SHAREPOINT_DATA", "SYSTEMSTATE_ROOT", "ORACLE_DATA" })
                Environment.SetEnvironmentVariable(name, null);
            base.Dispose();
        }

        /// <summary>Hovers a tile and clicks one of its buttons, answering the dialogs it opens.</summary>
        private void Click(string panel, string button)
        {
            Call(hub, "AllPanelsMouseOvr", panel);
            Assert.True(Field<CustomButton>(hub, button).Visible);
            // The click can open modal dialogs that block until answered, so it runs under
            // WithDialogs' timer.
            WithDialogs(() => Field<CustomButton>(hub, button).PerformClick());
            // The assertion message carries any message box texts, which explain why a tile stayed
            // on the home screen.
            Assert.False(hub.IsHomeScreenVisible, string.Join(" | ", messages));
        }

        private void WithDialogs(Action action)
        {
            // A WinForms timer ticks on the UI thread, including inside modal loops the action
            // opens, so it can answer dialogs the action is blocked on.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied first because closing a dialog removes it from the
                // collection during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is LoginDialog login && login.Visible && signIn != null)
                    {
                        // Boxes are filled in control order from signIn, so its entries must
                        // follow that order; ToList only forces Select to run.
                        login.Controls.OfType<TextBox>().Select((box, i) => box.Text = signIn[i]).ToList();
                        login.SignIn();
                    }
                    else if (form is LocalFolderBrowseDialog browse && browse.Visible && browseTo != null)
                    {
                        // The folder is written into SystemBrowseDialog's private folder field by
                        // reflection. Setting OK then closes the dialog as if that folder had been
                        // picked.
                        typeof(SystemBrowseDialog).GetField("folder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(browse, new DirectoryInfo(browseTo));
                        browse.DialogResult = DialogResult.OK;
                    }
                    else if (form is MessageBoxForm box && box.Visible)
                    {
                        // The label text is recorded before OK closes the box.
                        messages.Add(Field<Label>(box, "lblMessage").Text);
                        box.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposing the timer stops it answering dialogs once the action has returned or
                // thrown.
                timer.Dispose();
            }
        }

        private string BackupSetData(string set)
        {
            // The backup set data file is read as UTF-16 (Encoding.Unicode) from the account
            // folder as <set>_bkpdata.txt.
            return File.ReadAllText(common + account + "/" + set + "_bkpdata.txt", Encoding.Unicode);
        }

        [Fact]
        public void ATileOpensItsPageWithItsHeaderAndBackReturnsHomeUnlessARestoreRuns()
        {
            // A workload whose helper files are not beside the program opens nothing.
            File.Delete(Path.Combine(Application.StartupPath, "OracleLib.dll"));
            Call(hub, "AllPanelsMouseOvr", "pnlOracleServer");
            WithDialogs(() => Field<CustomButton>(hub, "btnOraclekBackup_AdvBkpfrm").PerformClick());
            Assert.Equal("The component 'OracleLib.dll' is missing. Reinstall the application.", messages.Single());
            Assert.True(hub.IsHomeScreenVisible);

            // versionInfo stays null until the event fires, so Assert.False further on passes only
            // if the event reported false.
            bool? versionInfo = null;
            hub.VersionInfoVisibleChanged += (s, e) => versionInfo = e.Visible;
            signIn = new[] { "admin@example.com", "secret" };
            Click("pnlOffice365", "btnOffice365Backup_AdvBkpfrm");
            Assert.Equal(AdvanceScreen.Office365Backup, hub.CurrentScreen);
            Assert.False(hub.IsHomeScreenVisible);
            Assert.True(navigated.Last().FromHomeScreen);
            Assert.Equal("Office 365 Exchange Mailbox - Backup / Restore", navigated.Last().HeaderText);
            Assert.False(versionInfo);

            // A running restore keeps the screen; the host's back link asks first.
            Field<Control>(hub, "office365Control1").GetType().GetProperty("IsRestoreInProgress").SetValue(Field<Control>(hub, "office365Control1"), true);
            // While the page reports a restore, reading the hub's IsRestoreInProgress shows a
            // message box, so the read runs under WithDialogs, which records and closes it.
            WithDialogs(() => Assert.True(hub.IsRestoreInProgress));
            Assert.Contains("The Office 365 restore is in progress.", messages.Last());
            Field<Control>(hub, "office365Control1").GetType().GetProperty("IsRestoreInProgress").SetValue(Field<Control>(hub, "office365Control1"), false);
            // With the flag cleared, ResetControls goes home, and the navigation it raises is not
            // marked as coming from the home screen.
            hub.ResetControls();
            Assert.True(hub.IsHomeScreenVisible);
            Assert.False(navigated.Last().FromHomeScreen);
        }

        [Fact]
        public void TheSQLServerBackupSetListsTheServersDatabasesAndSavesTheChosenOnesForTheService()
        {
            // The three entries fill the SQL sign-in boxes in order: server with instance, user,
            // password.
            signIn = new[] { "sqlhost\\SQLEXPRESS", "sa", "secret" };
            Click("pnlSQLServer", "btnSQLBackup_AdvBkpfrm");
            Control page = Field<Control>(hub, "sqlServerControl");
            ListView databases = Field<ListViewControl>(page, "lvwBkpDatabases").m_ListViewControl;
            Assert.Equal(new[] { "master", "Sales", "Stock" }, databases.Items.Cast<ListViewItem>().Select(i => i.Text));
            // Items 1 and 2 are Sales and Stock.
            databases.Items[1].Checked = databases.Items[2].Checked = true;
            Field<TextBox>(page, "txtBackupDest").Text = work;
            WithDialogs(() => Call(page, "btnSqlBkpSchNow_Click", null, EventArgs.Empty));

            // The backslash in sqlhost\SQLEXPRESS becomes ## in the set name, which is wrapped in
            // SQLServer(...).
            Assert.Equal("SQLServer(sqlhost##SQLEXPRESS)", scheduled.Single().BackupSet);
            Assert.Equal(BackupSetType.SQLServer, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("SQLServer(sqlhost##SQLEXPRESS)", account));
            var details = new Util(Util.GetLocalPath(), string.Empty).GetSQLBackupsetContent(account, "SQLServer(sqlhost##SQLEXPRESS)");
            Assert.Equal("sqlhost\\SQLEXPRESS", details["Server"]);
            Assert.Equal("secret", details["Password"]);
            Assert.Equal(work, details["LocalPath"]);
            // Only the checked items, Sales and Stock, are saved as databases.
            Assert.Equal(new[] { "Sales", "Stock" }, (List<string>)details["Databases"]);
        }

        [Fact]
        public void TheSQLServerRestoreHasTheServiceParseEachDumpAndRestoreItsDatabase()
        {
            Directory.CreateDirectory(work + "/SQLBackup");
            // The dump's text, three lines naming the server, the database and diff, must reappear
            // verbatim as Sales.mdf after the restore.
            File.WriteAllText(work + "/SQLBackup/[Sales].dmp", "sqlhost\nSales\ndiff\n");
            Directory.CreateDirectory(work + "/data");
            signIn = new[] { "sqlhost", "sa", "secret" };
            // browseTo is set before the tile click because the dump folder dialog is answered
            // during that click.
            browseTo = work + "/SQLBackup";
            Click("pnlSQLServer", "btnSQLRestore_AdvBkpfrm");
            Control page = Field<Control>(hub, "sqlServerControl");
            ListView dumps = Field<ListViewControl>(page, "lvwRstDatabases").m_ListViewControl;
            Assert.True(Pump(() => dumps.Items.Count == 1));
            Assert.Equal("Sales", Field<TextBox>(page, "txtDatabaseName").Text);
            // The data file path joins SQLSERVER_DATA and Sales.mdf with a backslash.
            Assert.Equal(work + "/data\\Sales.mdf", Field<TextBox>(page, "txtDataFileName").Text);

            WithDialogs(() =>
            {
                Call(page, "btnRestore_Click", null, EventArgs.Empty);
                // Pump's result is not asserted, so a timeout shows up as an empty status in the
                // next assertion.
                Pump(() => dumps.Items[0].SubItems[3].Text.Length > 0);
                Assert.Equal("Completed", dumps.Items[0].SubItems[3].Text);
            });
            Assert.Equal("sqlhost\nSales\ndiff\n", File.ReadAllText(work + "/data/Sales.mdf"));
        }

        /// <summary>
        /// Opens the Exchange mailbox page on Exchange 2013 as its setup registers it (the backup client library, by its file
        /// version), with the server's mailboxes listed and the domain's directory (the stand-in, at RootDSE) answering.
        /// </summary>
        private void OnExchange(string button, Action<Control, TreeView> job)
        {
            // ldap stays null until the process starts, so the finally block kills only a process
            // that was started.
            Process ldap = null;
            File.WriteAllLines(work + "/exchange.txt", new[] { "EXCH01\\DB01\\alice", "EXCH01\\DB01\\bob" });
            Environment.SetEnvironmentVariable("EXCHANGE_MAILBOXES", work + "/exchange.txt");
            try
            {
                OnExchange2013(() =>
                {
                    Click("pnlExchBrick", button);
                    TreeView tree = Field<TreeView>(Field<Control>(hub, "exchBrickControl1"), "tvExchBrick");
                    Assert.Equal("EXCH01", tree.Nodes[0].Text);
                    Assert.Equal(new[] { "alice", "bob" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // The directory script runs under python3 with naming context
                    // DC=corp,DC=example, which the backup set later shows as the domain
                    // corp.example. Reading its first output line holds the job back until the
                    // script has written something.
                    ldap = Process.Start(new ProcessStartInfo("python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../stubs/Ldap/ldap_server.py") + " --naming-context DC=corp,DC=example") { UseShellExecute = false, RedirectStandardOutput = true });
                    ldap.StandardOutput.ReadLine();
                    job(Field<Control>(hub, "exchBrickControl1"), tree);
                });
            }
            finally
            {
                if (ldap != null)
                {
                    ldap.Kill();
                    // WaitForExit after Kill makes sure the process has ended before the next
                    // test.
                    ldap.WaitForExit();
                }
                // The ini name starts with a slash, so it is removed from inside the account
                // folder. The two set files sit beside that folder, with the account name as their
                // prefix.
                foreach (string file in new[] { "ExchBrickBKSet.txt", "ExchBrickRstSet.txt", "/ExchBrick.ini" })
                    File.Delete(common + account + file);
            }
        }

        /// <summary>Runs a job with Exchange 2013 registered as its setup does it: the backup client library, by its file version.</summary>
        private void OnExchange2013(Action job)
        {
            const string key = @"SYSTEM\CurrentControlSet\Control\BackupRestore\DllPaths";
            string created = null;
            // Walks up from the DllPaths key to the highest missing ancestor. If only
            // SYSTEM\CurrentControlSet\Control exists, created ends as ...\Control\BackupRestore;
            // if DllPaths exists, created stays null.
            for (string path = key; path != null && Registry.LocalMachine.OpenSubKey(path) == null; path = path.Contains("\\") ? path.Substring(0, path.LastIndexOf('\\')) : null)
                created = path;
            using (RegistryKey dllPaths = Registry.LocalMachine.CreateSubKey(key))
                dllPaths.SetValue("esebcli2", Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "esebcli2.dll"));
            try
            {
                job();
            }
            finally
            {
                // Either the whole branch this method created is removed, or only the value it
                // added to a key that already existed.
                if (created != null)
                    Registry.LocalMachine.DeleteSubKeyTree(created);
                else
                    using (RegistryKey dllPaths = Registry.LocalMachine.OpenSubKey(key, true))
                        dllPaths.DeleteValue("esebcli2");
            }
        }

        [Fact]
        public void TheExchangeMailboxPageFindsExchangeByItsBackupClientAndListsTheServersMailboxes()
        {
            OnExchange("btnExchBrickBackup_AdvBkpfrm", (page, tree) =>
            {
                Assert.Equal(AdvanceScreen.ExchBrickBackup, hub.CurrentScreen);
                tree.Nodes[0].Nodes[0].Checked = true;
                Field<TextBox>(page, "txtExBrickTmpPath").Text = work;
                WithDialogs(() => Call(page, "btnSaveBkpset_Click", null, EventArgs.Empty));
                // Fields are separated by two backspace characters. The first three are the set
                // name, the machine name and the directory's domain; field 11 holds alice's
                // mailbox entry.
                string[] set = File.ReadAllText(common + account + "ExchBrickBKSet.txt").Split(new[] { "\b\b" }, StringSplitOptions.None);
                Assert.Equal(new[] { "ExchangeMailbox", Environment.MachineName, "corp.example" }, set.Take(3));
                Assert.Equal("MB_alice\\;", set[11]);
                Assert.Equal(BackupSetType.EXCHANGE_BRICK_BACKUP, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("ExchangeMailbox", account));
                // The set's data file holds only the temp path.
                Assert.Equal(work, BackupSetData("ExchangeMailbox"));
            });
        }

        [Fact]
        public void TheExchangeMailboxRestoreHasTheExchangeHelperRestoreTheMailboxesArchive()
        {
            // The helpers (the helper stand-in under their names) record their runs beside the program.
            string ran = Path.Combine(Application.StartupPath, "AdvanceHelper_ran.txt");
            // The helper executable is copied under both names, overwriting any file already
            // there.
            foreach (string helper in new[] { "BriveDorRegister.exe", "BriveDorExch2013.exe" })
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(AdvancedBackupTests).Assembly.Location), "BriveDorAdvanceHelper.exe"), Path.Combine(Application.StartupPath, helper), true);
            File.WriteAllText(work + "/alice.pst", "archive");
            try
            {
                OnExchange("btnExchBrickRestore_AdvBkpfrm", (page, tree) =>
                {
                    Assert.Equal(AdvanceScreen.ExchBrickRestore, hub.CurrentScreen);
                    // The restore target is chosen by selecting alice's node, not by checking it.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Field<TextBox>(page, "txtExBrickTmpPath").Text = work + "\\alice.pst";
                    WithDialogs(() =>
                    {
                        Call(page, "btnNext_Click", null, EventArgs.Empty);
                        Assert.True(Pump(() => messages.Count > 0));
                    });
                });
                Assert.Equal("The mailbox restore is complete.", messages.Single());
                // The run record shows registration first, then initiation, then a cluster restore
                // of alice from the archive path.
                Assert.Equal(new[] { "BriveDorRegister.exe RegisterRedemption", "BriveDorExch2013.exe InitiateBkRs", "BriveDorExch2013.exe ClusterRestore alice " + work + "\\alice.pst" }, File.ReadAllLines(ran));
            }
            finally
            {
                // The run record and the Exch2013 copy are deleted even when an assertion fails.
                File.Delete(ran);
                File.Delete(Path.Combine(Application.StartupPath, "BriveDorExch2013.exe"));
            }
        }

        [Fact]
        public void TheOffice365BackupSetSavesTheChosenMailboxesForTheService()
        {
            signIn = new[] { "admin@example.com", "secret" };
            Click("pnlOffice365", "btnOffice365Backup_AdvBkpfrm");
            Control page = Field<Control>(hub, "office365Control1");
            ListView mailboxes = Field<ListViewControl>(page, "lvwBkpDatabases").m_ListViewControl;
            // The list is sorted, with alice first, although the mailbox file lists bob first.
            Assert.Equal(new[] { "alice@example.com", "bob@example.com" }, mailboxes.Items.Cast<ListViewItem>().Select(i => i.Text));
            mailboxes.Items[1].Checked = true;
            Field<TextBox>(page, "txtBackupDest").Text = work;
            WithDialogs(() => Call(page, "btnOffice365BkpSchNow_Click", null, EventArgs.Empty));

            Assert.Equal("Office365", scheduled.Single().BackupSet);
            Assert.Equal(BackupSetType.Office365, new Util(Util.GetLocalPath(), string.Empty).GetBackupsetType("Office365", account));
            string data = BackupSetData("Office365");
            Assert.Contains("Username=admin@example.com", data);
            // The stored password is what Util.EncryptPwd gives for secret, not the typed text.
            Assert.Contains("Password=" + Util.EncryptPwd("secret"), data);
            // The data ends with the SelectAll line, then the one checked mailbox.
            Assert.EndsWith("SelectAll=selectall=false\r\nbob@example.com", data);
        }

        [Fact]
        public void TheOffice365RestoreUnpacksTheMailboxLocallyOrSendsItBackToItsMailbox()
        {
            // The archive is a zip with one entry, Inbox/hello.eml, saved as Inbox.ofl in alice's
            // folder under Office365Backup/admin.
            string mailbox = work + "/Office365Backup/admin/alice";
            Directory.CreateDirectory(mailbox);
            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry("Inbox/hello.eml", "Subject: hello");
                zip.Save(mailbox + "/Inbox.ofl");
            }
            signIn = new[] { "admin@example.com", "secret" };
            Click("pnlOffice365", "btnOffice365Restore_AdvBkpfrm");
            Control page = Field<Control>(hub, "office365Control1");
            browseTo = mailbox;
            WithDialogs(() => Call(page, "btnBrowseOflFile_Click", null, EventArgs.Empty));

            Field<RadioButton>(page, "rbRestoreLocal").Checked = true;
            // The local path ends with a backslash.
            Field<TextBox>(page, "txtRestoreLocalPath").Text = work + "\\";
            WithDialogs(() =>
            {
                Call(page, "btnRestore_Click", null, EventArgs.Empty);
                Assert.True(Pump(() => messages.Contains("Office 365 restore completed.")));
            });
            // The local restore unpacks the entry under Office365Restore/alice and keeps its Inbox
            // folder.
            Assert.Equal("Subject: hello", File.ReadAllText(work + "/Office365Restore/alice/Inbox/hello.eml"));

            Field<RadioButton>(page, "rbRestoreOffice365").Checked = true;
            // Selecting the first restore item picks alice's mailbox as the target for sending the
            // archive back.
            Field<ListViewControl>(page, "lvwRstDatabases").m_ListViewControl.Items[0].Selected = true;
            messages.Clear();
            WithDialogs(() =>
            {
                Call(page, "btnRestore_Click", null, EventArgs.Empty);
                Assert.True(Pump(() => messages.Contains("Office 365 restore completed.")));
            });
            Assert.True(File.Exists(work + "/restored/alice@example.com/Inbox.ofl"));

            // An archive that can't be read makes a failed restore.
            File.WriteAllText(mailbox + "/Inbox.ofl", "not an archive");
            // The test switches to local restore again, so the unreadable archive has to be
            // unpacked and the restore must report failure.
            Field<RadioButton>(page, "rbRestoreLocal").Checked = true;
            messages.Clear();
            WithDialogs(() =>
            {
                Call(page, "btnRestore_Click", null, EventArgs.Empty);
                Assert.True(Pump(() => messages.Contains("Office 365 restore failed.")));
            });
        }
    }
}
