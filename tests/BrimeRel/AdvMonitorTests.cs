/*
 * Runs AdvMonitor's private StartAdvBackup by reflection, one pass at a time, against command
 * files the tests drop into IBCOMMON. Each test writes admadv.txt, runs a single pass on its own
 * thread and expects the command file to be gone. It then reads admstatus.txt as UTF-16 and checks
 * what the pass produced under a per-test temp folder or a mapped share. The constructor saves the
 * common IBWINIDRIVE.ini and writes the account's UserName into it. Dispose puts that INI back and
 * removes every file, folder and environment variable the tests may have created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BrimeRel;
using IDComponent.AppResource;
using IDComponent.Utility;
using Xunit;

namespace Tests.BrimeRel
{
    /// <summary>
    /// The advanced-backup dispatcher as the service starts it (AdvMonitor over the data folder and
    /// the exe folder): a command file in IBCOMMON is run by one pass of its loop, which writes the
    /// status file and removes the command. The hosts are the stand-ins of stubs/.
    /// </summary>
    public class AdvMonitorTests : IDisposable
    {
        /// <summary>
        /// The account's folder name under IBCOMMON and the UserName value written into the common
        /// INI, so the account's bkpdata files are placed in common + User.
        /// </summary>
        private const string User = "advuser";
        private readonly string local, common, exePath;
        /// <summary>
        /// A fresh temp folder for each test, ending in "/", so names can be appended directly
        /// (work + "mailbox.edb"). The "N" format gives 32 hex digits without hyphens.
        /// </summary>
        private readonly string work = Path.Combine(Path.GetTempPath(), "adv" + Guid.NewGuid().ToString("N")) + "/";
        /// <summary>
        /// The name of the folder under /tmp that MapShare exposes as \\tmp\&lt;share&gt;.
        /// TheTermFileHolding3StopsTheRunningProgram also takes 8 of its hex digits for a process
        /// name that no other process shares.
        /// </summary>
        private readonly string share = "adv" + Guid.NewGuid().ToString("N");
        private readonly Util util;
        private readonly AdvMonitor monitor;
        /// <summary>
        /// Null when the INI did not exist before the test; Dispose then deletes the INI instead of
        /// rewriting it.
        /// </summary>
        private readonly string iniBackup;

        public AdvMonitorTests()
        {
            ResourceDictionary.Resources.LoadResources(1);
            local = Util.GetLocalPath();
            common = local + "IBCOMMON\\";
            // The assembly's folder with every '/' turned into '\' and a trailing '\', matching
            // the Windows-style paths the code joins; for example /opt/bin becomes \opt\bin\.
            exePath = Path.GetDirectoryName(typeof(AdvMonitor).Assembly.Location).Replace('/', '\\') + "\\";
            util = new Util(local, exePath);
            // Read before SetCommon below writes UserName, so the saved text is the INI as it was
            // before the test.
            iniBackup = File.Exists(common + "IBWINIDRIVE.ini") ? File.ReadAllText(common + "IBWINIDRIVE.ini") : null;
            Directory.CreateDirectory(work);
            Directory.CreateDirectory(common + User);
            SetCommon("UserName", User);
            // Created last, after the account folder and the UserName key exist.
            monitor = new AdvMonitor(local, exePath);
        }

        public void Dispose()
        {
            // Restores the INI to its state before the test, or removes it when there was none.
            if (iniBackup == null)
                File.Delete(common + "IBWINIDRIVE.ini");
            else
                File.WriteAllText(common + "IBWINIDRIVE.ini", iniBackup);
            // Outputs a pass may leave in IBCOMMON; File.Delete does nothing for a file that is
            // not there, so no existence check is needed.
            foreach (string file in new[] { "admadv.txt", "admstatus.txt", "term.txt", "MapIMDet.txt", "SQLDBList.txt" })
                File.Delete(common + file);
            File.Delete(local + "HypervInput.dat");
            File.Delete(local + "HypervPaths.txt");
            // Directory.Delete throws on a missing folder, hence the Exists check; the Session
            // folder is removed under the profile user, not under User.
            foreach (string folder in new[] { work, "/tmp/" + share, common + User, common + util.ProfileUser + "/Session" })
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            // Setting a variable to null removes it from the process, so a later test does not
            // inherit a network root or a database list.
            foreach (string name in new[] { "BRIVEDOR_NETWORK_ROOT", "SQLSERVER_DATABASES", "HYPERV_VM_ROOT", "HYPERV_CONFIG_VERSION" })
                Environment.SetEnvironmentVariable(name, null);
        }

        private void SetCommon(string key, string value)
        {
            // Writes key=value in the BriveDor section of IBCOMMON\IBWINIDRIVE.ini.
            util.WriteUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", key, value);
        }

        /// <summary>Drops the command file (CRLF lines: program, arguments, term file, kind, session log) and runs the loop's pass.</summary>
        private string Run(params string[] lines)
        {
            // Each line is ended by CRLF, the last one included, so a four-line command is 4
            // CRLF-terminated lines.
            File.WriteAllText(common + "admadv.txt", string.Join("\r\n", lines) + "\r\n");
            Poll();
            // The pass must have consumed the command before the status is read; the status file
            // is UTF-16 (Encoding.Unicode).
            Assert.False(File.Exists(common + "admadv.txt"));
            return File.ReadAllText(common + "admstatus.txt", Encoding.Unicode);
        }

        private void Poll()
        {
            // Invoke runs the pass on the calling thread, so Run returns only after it ends; an
            // exception thrown inside arrives wrapped in TargetInvocationException.
            typeof(AdvMonitor).GetMethod("StartAdvBackup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, null);
        }

        private string SessionLog(string name)
        {
            // The session log named by the command's fifth line, under the profile user's
            // Session/Backup folder, read as UTF-16.
            return File.ReadAllText(common + util.ProfileUser + "/Session/Backup/" + name, Encoding.Unicode);
        }

        /// <summary>A share \\tmp\&lt;name&gt; (under Mono, /tmp/&lt;name&gt;) that the user mapped, on a network rooted at /.</summary>
        private string MapShare()
        {
            // With the network root at "/", the UNC \\tmp\<share> resolves to /tmp/<share>, which
            // is where the tests look for output.
            Environment.SetEnvironmentVariable("BRIVEDOR_NETWORK_ROOT", "/");
            Directory.CreateDirectory("/tmp/" + share);
            // One mapping record with '|' between fields: the UNC path, the drive letter, the user
            // and the encrypted password.
            File.WriteAllText(common + "MapIMDet.txt", "\\\\tmp\\" + share + "|Z:|netuser|" + Util.EncryptPwd("netpw"));
            return "\\\\tmp\\" + share;
        }

        [Fact]
        public void Exchange2013BacksUpTheDatabaseThroughTheExchangeLibrary()
        {
            // The common INI's ExchVersion picks the Exchange path the pass takes for the database
            // below.
            SetCommon("ExchVersion", "2013");
            File.WriteAllText(work + "mailbox.edb", "database");

            // Lines: source database, destination folder, term file, kind; the status is expected
            // to be "1" and the database copied under the destination.
            Assert.Equal("1", Run(work + "mailbox.edb", work + "exch", "IBCOMMON\\term.txt", "Exchange Server"));
            Assert.Equal("database", File.ReadAllText(work + "exch/mailbox.edb"));
        }

        [Fact]
        public void SqlServerSelectAllBacksUpEveryDatabaseButTempdbToTheMappedShareAndSavesThemInTheSet()
        {
            string unc = MapShare(), set = "SQLServer(DBHOST)";
            // Three databases are listed; the asserts below expect tempdb to be skipped.
            Environment.SetEnvironmentVariable("SQLSERVER_DATABASES", "master,sales,tempdb");
            util.WriteBackupSetXML(set, User, BackupSetType.MSSQLServer);
            // The set's saved settings in the account folder, UTF-16, one key=value a line, with
            // the chosen databases after SelectAll.
            util.WriteFile(common + User + "\\", set + "_bkpdata.txt", "Server=DBHOST\r\nUsername=sa\r\nPassword=" + Util.EncryptPwd("pw") +
                "\r\nLocalPath=" + unc + "\\sql\r\nBackupType=diff\r\nSelectAll=true\r\nmaster", Encoding.Unicode);

            // The "\b" in the string is a backspace character used as the field separator; after
            // "||" comes the list of chosen databases.
            Assert.Equal("1", Run("sql.exe", "DBHOST\bsa\bpw\b" + unc + "\\sql\bdiff\b" + unc + "\bselectall=true\b" + set + "\b" + User + "||master",
                "IBCOMMON\\term.txt", "SQL Server"));

            string folder = "/tmp/" + share + "/sql/DBHOST/";
            // Only master and sales get folders, sorted by name for a stable comparison.
            Assert.Equal(new[] { "master", "sales" }, Directory.GetDirectories(folder).Select(Path.GetFileName).OrderBy(n => n));
            Assert.True(File.Exists(folder + "sales/[sales].dmp"));
            Assert.Contains("BackupStatus=Success", File.ReadAllText(folder + "sales/Sqldb.ini"));
            // GetSQLBackupsetContent returns the set as a dictionary whose "Databases" entry is a
            // List<string>.
            Assert.Equal(new[] { "master", "sales" }, (System.Collections.Generic.List<string>)util.GetSQLBackupsetContent(User, set)["Databases"]);
        }

        [Fact]
        public void VMwareBacksUpEachVmOfTheSetThatFitsInTheFreeSpace()
        {
            // Two VMs of 1 MB and 900 TB: only the first is expected to be copied, the second to
            // be marked NoFreeSpace=true in its backup.ini.
            util.WriteFile(common + User + "\\", "vmw_bkpdata.txt", "Server=10.0.0.5\r\nPort=443\r\nUsername=root\r\nPassword=\"" + Util.EncryptPwd("pw") +
                "\"\r\nLoginType=esx\r\nvm1_datacentre=\r\nvm1_ip=10.0.0.5\r\nvm1_name=web01\r\nvm1_vmxpath=[ds1] web01/web01.vmx\r\nvm1_size=1 MB" +
                "\r\nvmcount=2\r\nvm2_ip=10.0.0.5\r\nvm2_name=big01\r\nvm2_vmxpath=[ds1] big01/big01.vmx\r\nvm2_size=900 TB", Encoding.Unicode);

            // The fifth line, vmw.txt, names the session log that SessionLog reads afterwards.
            Assert.Equal("1", Run("vmware.exe", work + "vmw\b" + common + User + "\\vmw_bkpdata.txt\bx\b" + work + "\bpw", "IBCOMMON\\term.txt", "VMware", "vmw.txt"));

            Assert.True(File.Exists(work + "vmw/10.0.0.5 web01/web01.vmdk"));
            Assert.Contains("Completed VMware backup of VM Name: web01", SessionLog("vmw.txt"));
            Assert.Contains("NoFreeSpace=true", File.ReadAllText(work + "vmw/10.0.0.5 big01/backup.ini"));
            Assert.False(File.Exists(work + "vmw/10.0.0.5 big01/big01.vmdk"));
        }

        [Fact]
        public void HyperVConfigurationVersion8OrMoreBacksUpTheVmThroughTheLibrary()
        {
            // The VM root and configuration version 9.0 come from the environment and are cleared
            // in Dispose.
            Environment.SetEnvironmentVariable("HYPERV_VM_ROOT", work + "vms");
            Environment.SetEnvironmentVariable("HYPERV_CONFIG_VERSION", "9.0");
            Directory.CreateDirectory(work + "vms/1111/Disks");
            File.WriteAllText(work + "vms/1111/Disks/disk0.vhdx", "disk");
            // The input record, UTF-16, with backspace-separated fields: the VM name, its id 1111,
            // then the destination as the last field.
            File.WriteAllText(local + "HypervInput.dat", "vm1\b1111\ba\bb\bc\bd\be\b" + work + "hv", Encoding.Unicode);

            // The first line carries the program path and the destination, joined by a backspace.
            Assert.Equal("1", Run("\\BriveDor\\HyperVBackup.exe\b" + work + "hv", work + "hv", "IBCOMMON\\term.txt", "Hyper-V"));
            // The disk is copied to <destination>/<name>_<id>/Disks, here hv/vm1_1111.
            Assert.Equal("disk", File.ReadAllText(work + "hv/vm1_1111/Disks/disk0.vhdx"));
        }

        [Fact]
        public void DiskImageOfADiskToAMappedShareIsMadeByTheImagingProgramThenAddedTo()
        {
            string unc = MapShare();

            // Arguments: the share's UNC path, the disk name, 0 and a size of 1048576 bytes (1
            // MiB).
            Assert.Equal("1", Run("diskimage", unc + "\bDisk 0\b0\b1048576", "IBCOMMON\\term.txt", "DiskImage", "disk.txt"));

            string folder = "/tmp/" + share + "/SystemImageData/" + Environment.MachineName + "/Disk 0/";
            // The image file is expected to begin with the source and size the command named.
            Assert.StartsWith("source=Disk 0 size=1048576", File.ReadAllText(folder + "DiskImage_GPT[Disk 0].img"));
            Assert.Contains("BackupStatus=success", File.ReadAllText(folder + "Backup.ini"));
            Assert.Contains("Completed disk image backup of Disk 0", SessionLog("disk.txt"));

            // The same command a second time: the image is expected to gain a second line and the
            // log to report an incremental backup.
            Assert.Equal("1", Run("diskimage", unc + "\bDisk 0\b0\b1048576", "IBCOMMON\\term.txt", "DiskImage", "disk.txt"));
            Assert.Equal(2, File.ReadAllLines(folder + "DiskImage_GPT[Disk 0].img").Length);
            Assert.Contains("Started disk image incremental backup of Disk 0", SessionLog("disk.txt"));
        }

        [Fact]
        public void Office365BacksUpEachMailboxIntoItsOwnFolder()
        {
            // After selectall=false and "||" come the chosen mailboxes, separated by backspace
            // characters; each one gets its own folder under the domain.
            Assert.Equal("1", Run("o365", "x\badmin@contoso.example\bpw\b" + work + "o365\bselectall=false||ann@contoso.example\bbob@contoso.example",
                "IBCOMMON\\term.txt", "Office 365"));

            foreach (string name in new[] { "ann", "bob" })
            {
                // The .ofl file is opened as a zip archive with DotNetZip, and its
                // Inbox/backup1.eml entry must address the mailbox.
                using (Ionic.Zip.ZipFile offline = Ionic.Zip.ZipFile.Read(work + "o365/contoso.example/" + name + "/" + name + ".ofl"))
                using (StreamReader message = new StreamReader(offline["Inbox/backup1.eml"].OpenReader()))
                    Assert.StartsWith("To: " + name + "@contoso.example", message.ReadToEnd());
                Assert.Contains("Success=true", File.ReadAllText(work + "o365/contoso.example/" + name + "/backup.ini"));
            }
        }

        [Fact]
        public void APlainProgramIsStartedAndWaitedFor()
        {
            // The set file lists the one path to back up.
            File.WriteAllText(work + "set.txt", work + "mailbox.edb");
            File.WriteAllText(work + "mailbox.edb", "database");

            // Three lines only (program, arguments, term file) with no kind line: the program is
            // run and waited for.
            Assert.Equal("1", Run(exePath + "BriveDorBackground.exe", "--sAppDataPath=" + work + " --sCLUTempPath=out --sArgsFile=args.txt --sOutputFile=out.txt" +
                " --sErrorFile=err.txt --sBksetFile=" + work + "set.txt --sBksetName=plain", "IBCOMMON\\term.txt"));
            Assert.Contains("status=\"Success\"", File.ReadAllText(work + "out/out.txt"));
        }

        [Fact]
        public void ACommandOfFewerThanThreeLinesIsRemoved()
        {
            // Two lines only: the pass must still remove the command file, even though there is
            // nothing to run.
            File.WriteAllText(common + "admadv.txt", exePath + "BriveDorBackground.exe\r\n--sAppDataPath=" + work + "\r\n");
            Poll();
            Assert.False(File.Exists(common + "admadv.txt"));
        }

        [Fact]
        public void TheTermFileHolding3StopsTheRunningProgram()
        {
            // A process name built from 8 hex digits of share, so the process lookups below find
            // only this copy.
            string name = "adv" + share.Substring(3, 8);
            // Copied by cp: a copy's write handle in this process would go to any program it starts meanwhile, and the copy then can't run.
            Process.Start("cp", "/bin/sleep " + work + name).WaitForExit();
            // The term file starts at "0" before the program is launched.
            File.WriteAllText(common + "term.txt", "0");
            // The command names the copied program, its argument 60 and the term file; the pass
            // waits for the program, so it runs on its own thread.
            File.WriteAllText(common + "admadv.txt", work.Replace('/', '\\') + name + "\r\n60\r\nIBCOMMON\\term.txt");
            var run = new Thread(Poll);
            run.Start();
            // Waits up to 100 × 100 ms = 10 s for the program to appear.
            for (int i = 0; i < 100 && Process.GetProcessesByName(name).Length == 0; i++)
                Thread.Sleep(100);
            Assert.NotEmpty(Process.GetProcessesByName(name));

            // Writing "3" while the pass waits is expected to end the program and end the pass
            // with status "3".
            File.WriteAllText(common + "term.txt", "3");
            // Join waits at most 10 s; the asserts that follow check the outcome either way.
            run.Join(10000);

            Assert.Equal("3", File.ReadAllText(common + "admstatus.txt", Encoding.Unicode));
            Assert.False(File.Exists(common + "admadv.txt"));
            Assert.Empty(Process.GetProcessesByName(name));
        }
    }
}
