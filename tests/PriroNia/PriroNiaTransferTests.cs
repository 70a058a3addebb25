/*
 * Drives the PriroNia form through its SFTP transfers, installs and IT password gate. Most tests
 * point the static Globals connection settings at a fresh local SftpServer, write the ini and
 * remote files the job reads, and fire the form's handlers. They then check files on disk or in
 * the server's home, and the state of named controls. Server has to run before Start so the form
 * picks up the host, port and user. Disposing the server at the end of the using block removes its
 * user and folder. Globals are shared and static, so each test sets the values it relies on
 * itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriroNia;
using Xunit;

namespace Tests.PriroNia
{
    /// <summary>
    /// The jobs that move files over SFTP (the tool's own password is the 18 'k's the constructor's
    /// UCC2.ucp yields), run programs and guard the IT tabs.
    /// </summary>
    public partial class PriroNiaMainTests
    {
        /// <summary>
        /// The folder holding the test assembly; the stub programs and the stubs folder are both
        /// found from here.
        /// </summary>
        private static readonly string testBin = Path.GetDirectoryName(typeof(PriroNiaMainTests).Assembly.Location);

        /// <summary>
        /// The default is the form's own password, so only a caller that passes something else gets
        /// a failed login.
        /// </summary>
        private SftpServer Server(string password = "kkkkkkkkkkkkkkkkkk")
        {
            SftpServer server = new SftpServer(password);
            // These Globals stay set after the test ends, so every test that needs the server
            // calls this before Start.
            Globals.sFtpHost = "127.0.0.1";
            Globals.sFtpPort = server.Port;
            Globals.sFtpUser = SftpServer.User;
            // The wait screen shows a window from a thread of its own (its test is PleaseWaitShows...):
            // these tests leave it out, as every extra window thread is one more for Mono's X11 to juggle.
            Globals.DisableWaitSplash = true;
            return server;
        }

        private void InstallsIni(params string[] lines)
        {
            // Three levels up from the assembly folder reaches the test project's stubs folder.
            // GetFullPath collapses the "..", and the trailing slash matters because the entry
            // joins folder and subfolder by plain concatenation.
            string stubs = Path.GetFullPath(testBin + "/../../../stubs/");
            // WriteAllLines replaces the whole ini, so each call must pass every entry it needs;
            // the CMD entry for the stubs' WindowsShell/cmd.exe is always appended last.
            File.WriteAllLines(ccd + "/ini/Config-Global-Vars.ini", lines.Concat(new[] { "[APPS][INSTALLS]===[CMD]===" + stubs + ",WindowsShell/,cmd.exe,User" }));
        }

        [DisplayFact]
        public void TheInventoryIsUploadedBySendAndAtOnceByAuto()
        {
            using (SftpServer server = Server())
            {
                // This remote folder is created by SftpServer's constructor, so it exists and
                // starts empty.
                string uploads = server.Home + "/Head/LogUploads/Inventory";
                Start("/control");
                Control<TabControl>("tabControl1").SelectedTab = Control<TabPage>("tabInfo");
                Click("btnManual_Click");
                Click("btnCreateInventoryFile_Click");
                // Creating the inventory file on its own uploads nothing.
                Assert.Empty(Directory.GetFiles(uploads));

                Click("btnSEND_Click");
                // Single on both sides asserts exactly one local inventory file and exactly one
                // upload, with matching text.
                Assert.Equal(File.ReadAllText(InventoryFiles().Single()), File.ReadAllText(Directory.GetFiles(uploads).Single()));
                Assert.True(Control<Panel>("pnlThanks").Visible);

                // Without the pause, the second file could get the first one's name, and the
                // upload count would stay at one.
                System.Threading.Thread.Sleep(1100); // the inventory file is named by the second
                Click("btnAuto_Click");
                // Auto uploads in the background, so the count is polled; reaching 2 means a
                // second, differently named file arrived.
                Assert.True(WaitFor(() => Directory.GetFiles(uploads).Length == 2));
            }
        }

        [DisplayFact]
        public void InstallsFetchAMissingInstallerAndStartItOrRunTheShareInstallerThroughInstBat()
        {
            // The share folder is placed under the folder that BRIVEDOR_NETWORK_ROOT names below.
            string share = ccd + "/network/apps-server.ad.corp.example/HeavyBid";
            Directory.CreateDirectory(share);
            File.Move(Script("wsinst.msi", "pwd > \"" + ccd + "/heavybid\""), share + "/wsinst.msi");
            // The first entry names a local folder with an APPS/ subfolder for a fetched
            // installer; the second carries a net use command in place of a folder, with an empty
            // subfolder.
            InstallsIni("[APPS][INSTALLS]===[ZyWALL SecuExtender VPN]===" + ccd + "/,APPS/,SecuExtenderSetup.exe,User",
                @"[APPS][INSTALLS]===[HeavyBid]===net use m: \\apps-server.ad.corp.example\HeavyBid,,wsinst.msi,Admin");
            // Set before the try so the finally block clears it even if the server fails to start.
            Environment.SetEnvironmentVariable("BRIVEDOR_NETWORK_ROOT", ccd + "/network");
            try
            {
                using (SftpServer server = Server())
                {
                    // The installer: a program that records its start beside itself.
                    File.Copy(testBin + "/BriveDorStop.exe", server.Home + "/Head/Files/SecuExtenderSetup.exe");
                    Start("/control");

                    // The installer is missing from ccd/APPS, so the click has to fetch it from
                    // Head/Files over SFTP and start it. It runs asynchronously, hence WaitFor.
                    Click("btnInstallSecuExtender_Click");
                    Assert.True(WaitFor(() => File.Exists(ccd + "/APPS/StopExe_ran.txt")));

                    Click("btnInstallHeavyBid_Click");
                    Assert.Equal(share, File.ReadAllText(ccd + "/heavybid").Trim());
                    // The share install leaves neither helper file behind in ccd.
                    Assert.False(File.Exists(ccd + "/inst.bat") || File.Exists(ccd + "/done.jjc"));

                    string manual = server.Home + "/Head/LogUploads/Installs/Manual";
                    // Each install uploads one log to Installs/Manual, so two installs give two
                    // files.
                    Assert.True(WaitFor(() => Directory.GetFiles(manual).Length == 2));
                    // Sorting by name makes the order fixed; the share install's log is expected
                    // to sort first.
                    string[] logs = Directory.GetFiles(manual).Select(Path.GetFileName).OrderBy(name => name).ToArray();
                    Assert.Contains("____Heavy Bid", logs[0]);
                    Assert.Contains("____SecuExtender", logs[1]);
                }
            }
            finally
            {
                // Cleared so that later tests resolve network paths normally.
                Environment.SetEnvironmentVariable("BRIVEDOR_NETWORK_ROOT", null);
            }
        }

        [DisplayFact]
        public void AWrongSftpPasswordFetchesNothingAndTheInstallIsNotFound()
        {
            InstallsIni("[APPS][INSTALLS]===[ZyWALL SecuExtender VPN]===" + ccd + "/,APPS/,SecuExtenderSetup.exe,User");
            // The server accepts only "another password", while the form logs in with its own, so
            // authentication fails.
            using (SftpServer server = Server("another password"))
            {
                File.Copy(testBin + "/BriveDorStop.exe", server.Home + "/Head/Files/SecuExtenderSetup.exe");
                Start("/control");
                Click("btnInstallSecuExtender_Click");

                // The failed login leaves the availability flag false.
                Assert.False(Globals.sFTPIsAvailable);
                // Nothing was fetched into the target folder.
                Assert.False(File.Exists(ccd + "/APPS/SecuExtenderSetup.exe"));
                Assert.True(Control<Panel>("pnlAppInstallErrorMessage").Visible);
                Assert.StartsWith("SecuExtender VPN Install can not be found.", Control<Label>("lblAppInstallErrorMessage").Text);
            }
        }

        [DisplayFact]
        public void RunAsAnotherUserShowsTheLogonFailureAndRunsNothing()
        {
            // The program creates ccd/ran if it ever runs.
            string program = Script("setup.exe", "touch \"" + ccd + "/ran\"");
            Start("/control");
            Control<Label>("lblRunAsFile").Text = program;
            // Choosing local admin fills the user box with the machine name plus \Admin.
            Click("radRunAsAdminLocal_CheckedChanged");
            Assert.Equal(Environment.MachineName + "\\Admin", Control<TextBox>("txtRunAsUser").Text);
            // No account has this password, so the logon has to fail.
            Control<TextBox>("txtRunAsPW").Text = "secret";

            Click("btnRunAsRun_Click");
            Assert.True(Control<Panel>("pnlAppInstallErrorMessage").Visible);
            Assert.StartsWith("The USER or PASSWORD entered is not correct.", Control<Label>("lblAppInstallErrorMessage").Text);
            // The password box is emptied after a failed logon.
            Assert.Equal("", Control<TextBox>("txtRunAsPW").Text);
            // A program started asynchronously would have had half a second to create its file.
            System.Threading.Thread.Sleep(500);
            Assert.False(File.Exists(ccd + "/ran"));
        }

        [DisplayFact]
        public void ItSoftwareInstallsTheManifestsNewPackagesForThisMachineAndUploadsTheList()
        {
            // Both download folders point into ccd, so fetched files land in the test's own
            // folder.
            Globals.ftpDownloadsFilePath = ccd + "/TempDownloads/";
            Globals.ftpDownloadsTempFilePath = ccd + "/TempDownloads/Files/";
            // The ran list starts with one line: package 101, file tool.cfg in ccd/Pkg/, version
            // 1.0.0.0.
            File.WriteAllText(ccd + "/ini/" + Globals.packagesRan, "101," + ccd + "/Pkg/,tool.cfg,1.0.0.0,User,no,copy,2026-01-03 10:00:00\n");
            Directory.CreateDirectory(ccd + "/Pkg");
            // The installed copy holds setting=1, so replacement by the server's setting=2 can be
            // seen.
            File.WriteAllText(ccd + "/Pkg/tool.cfg", "setting=1\n");
            using (SftpServer server = Server())
            {
                string head = server.Home + "/Head/";
                File.WriteAllText(head + "Files/tool.cfg", "setting=2\n");
                File.Copy(testBin + "/BriveDorStop.exe", head + "Files/setup2.exe");
                // Builds one manifest entry of tagged lines ending in "---". Every entry carries
                // the checksum of Head/Files/tool.cfg, whichever file it names.
                Func<string, string, string, string, string, string, string> package = (id, group, file, version, type, location) =>
                    "[Install_ID] " + id + "\n[Install_Group] " + group + "\n[File] " + file + "\n[Version] " + version + "\n[Checksum] " + FileSecurity.GetChecksum(head + "Files/tool.cfg")
                    + "\n[Package_Date] 2026-01-01\n[Install_Date] 2026-01-02\n[Install_Type] " + type + "\n[Location] " + ccd + location + "\n[Launch] \n[Parameters] /quiet\n[Force_Replace] no\n[RunAs] User\n[Other] no\n---\n";
                // Package 101 matches the installed version, 102 is a newer tool.cfg, 103 is a
                // program to run in Pkg2, and 1010 belongs to another group.
                File.WriteAllText(head + "FTPCheck-LIVE.ini", package("101", "all", "tool.cfg", "1.0.0.0", "copy", "/Pkg/") + package("102", "all", "tool.cfg", "1.1", "copy", "/Pkg/")
                    + package("103", "all", "setup2.exe", "2.0.0.0", "run", "/Pkg2/") + package("1010", "othermachine", "other.exe", "1.0.0.0", "run", "/Pkg3/"));
                Start("/control");

                Click("btnGetInstallInfo_Click");
                DataGridView offered = Control<DataGridView>("dataGridViewDownloads");
                // An ID that only holds an installed one ("1010", "101") is not installed; "1.1" is newer than "1.0.0.0".
                Assert.Equal(new[] { "101 YES", "102 NO", "103 NO", "1010 NO" }, offered.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[0].Value + " " + row.Cells[1].Value));

                // Only 102 and 103 are picked: 101 is already installed and 1010's group differs.
                Click("btnGetInstallDownloads_Click");
                DataGridView picked = Control<DataGridView>("dataGridViewDownloadsFiles");
                Assert.Equal(new[] { "102", "103" }, picked.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).Select(row => row.Cells[0].Value));

                // Fetches the picked files into ftpDownloadsTempFilePath.
                Click("btnGetInstallDownloadsFTP_Click");
                Assert.True(File.Exists(Globals.ftpDownloadsTempFilePath + "setup2.exe"));

                // Copies tool.cfg over the installed one and runs setup2.exe in Pkg2 with its
                // parameters; the stub records how it was called.
                Click("btnProcessPackages_Click");
                Assert.Equal("setting=2\n", File.ReadAllText(ccd + "/Pkg/tool.cfg"));
                Assert.True(WaitFor(() => File.Exists(ccd + "/Pkg2/StopExe_ran.txt")));
                // The stub's record ends with the /quiet parameter from the manifest.
                Assert.EndsWith(" /quiet", File.ReadAllText(ccd + "/Pkg2/StopExe_ran.txt").Trim());
                string[] ran = File.ReadAllLines(ccd + "/ini/" + Globals.packagesRan);
                // The ran list keeps 101 and adds 102 and 103, in that order.
                Assert.Equal(new[] { "101", "102", "103" }, ran.Select(line => line.Split(',')[0]));
                // The uploaded copy, named with the computer name and an underscore, matches the
                // local list line for line.
                Assert.Equal(ran, File.ReadAllLines(head + "LogUploads/Installs/" + SystemInformation.ComputerName + "_" + Globals.packagesRan));
                Assert.Equal(4, Control<DataGridView>("dataGridViewInstalled").Rows.Count);
            }
        }

        [DisplayFact]
        public void TheItTabsAskAUserForTheKeypadPasswordAndMarkEachWrongTry()
        {
            Globals.appPassword = "2580";
            Start("/control");
            TabControl tabs = Control<TabControl>("tabControl1");
            Panel gate = Control<Panel>("pnlAppPassword");
            Action<string> type = keys =>
            {
                foreach (char key in keys)
                {
                    // A '*' maps to the star button and any other character to btnPassword plus
                    // that digit. Every press goes through the one shared handler, with its button
                    // as the sender.
                    Call("btnPassword_Click", Control<Button>(key == '*' ? "btnPasswordStar" : "btnPassword" + key), EventArgs.Empty);
                }
                Click("btnPasswordEnter_Click");
            };

            tabs.SelectedTab = Control<TabPage>("tabITSoftware");
            Assert.True(gate.Visible);
            // "25*0" differs from the code by the star, so it counts as a wrong try.
            type("25*0");
            Assert.True(gate.Visible);
            Assert.Equal(System.Drawing.Color.Red, Control<Panel>("pnlPasswordTryFail1").BackColor);
            // A wrong try clears what was typed.
            Assert.Equal("", Control<TextBox>("txtPasswordEntered").Text);
            type("2580");
            Assert.False(gate.Visible);

            // The second IT tab asks again, and the fail markers start reset.
            tabs.SelectedTab = Control<TabPage>("tabITUtils");
            Assert.True(gate.Visible);
            Assert.NotEqual(System.Drawing.Color.Red, Control<Panel>("pnlPasswordTryFail1").BackColor);
            // Four wrong tries send the user back to tabApps and hide the gate.
            foreach (int attempt in Enumerable.Range(0, 4))
            {
                type("1");
            }
            Assert.Equal("tabApps", tabs.SelectedTab.Name);
            Assert.False(gate.Visible);
        }
    }
}
