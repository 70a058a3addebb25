/*
 * Drives continuous data protection end to end on a temporary watched folder. The constructor
 * points the common ini at a test account and writes that account's default set listing the
 * folder, and StartCDP builds a CDPUtil and refreshes the set dictionary. Each test makes real
 * file changes and waits for their "path>>code" entries in Global.listbackup. It then calls the
 * private ManageCDPJobList by reflection and reads TempCDPList.txt and, for a dedup account, the
 * set's LDB xml. Dispose stops the timer and threads, restores the ini and refreshes the
 * process-wide dictionary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using BrimeRel;
using IDComponent.AppResource;
using IDComponent.LDB;
using IDComponent.Utility;
using IDComponent.Utility.CDP;
using Xunit;

namespace Tests.BrimeRel
{
    /// <summary>
    /// CDP as the service joins it: a CDPUtil made at start, the default set of this profile read (which
    /// starts the watchers), the changes handed on by the 10-second loop (ManageCDPJobList) to the CDP
    /// list, and by the 8-second timer to the local database of a dedup account.
    /// </summary>
    public class CDPTests : IDisposable
    {
        private const string Account = "cdpaccount";
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// The profile is the current user's name, the same value written as AppProfileUser below;
        /// iniBackup holds the old ini text for Dispose, or null when there was no file.
        /// </summary>
        private readonly string local, profile = Environment.UserName, common, iniBackup;
        /// <summary>
        /// A fresh folder for each test instance, ending in "/", so file paths are built by plain
        /// concatenation.
        /// </summary>
        private readonly string watched = Path.Combine(Path.GetTempPath(), "cdp" + Guid.NewGuid().ToString("N")) + "/";
        private readonly Util util;
        private CDPUtil cdp;

        public CDPTests()
        {
            // The data folder's name is a resource: it is read once they are loaded (the first test of a run loads them).
            ResourceDictionary.Resources.LoadResources(1);
            local = Util.GetLocalPath();
            common = local + "IBCOMMON\\";
            iniBackup = File.Exists(common + "IBWINIDRIVE.ini") ? File.ReadAllText(common + "IBWINIDRIVE.ini") : null;
            Directory.CreateDirectory(watched);
            util = new Util(local, AppDomain.CurrentDomain.BaseDirectory, profile);
            util.WriteUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", "UserName", Account);
            util.WriteUserProfile(common, "IBWINIDRIVE.ini", "BriveDor", "AppProfileUser", profile);
            // ACCTYPE goes into the account's own IBWINSERVER.ini, a different file from the
            // common IBWINIDRIVE.ini above.
            util.WriteUserProfile(common + Account + "\\", "IBWINSERVER.ini", "BriveDor", "ACCTYPE", "IBENT");
            util.WriteBackupSetXML("Default BackupSet_" + profile, Account, profile, BackupSetType.BACKUPSET);
            // The set content is the watched folder in Windows form: the trailing "/" is dropped
            // and a backslash appended.
            util.WriteBackupSetContent("Default BackupSet_" + profile, Account, watched.TrimEnd('/') + "\\");
            // Changes left over from an earlier test would otherwise be handed on together with
            // this test's.
            lock (Global.syncLock)
                Global.listbackup.Clear();
        }

        private void StartCDP(bool dedup)
        {
            // The dedup flag is written before the CDPUtil is made and the dictionary refreshed,
            // so both see this test's choice; StartCDP is meant to run once per test.
            util.WriteUserProfile(common + Account + "\\", "IBWINSERVER.ini", "BriveDor", "IsDedupServer", dedup ? "1" : "0");
            cdp = new CDPUtil(local, AppDomain.CurrentDomain.BaseDirectory);
            cdp.InitializeCDPTimer();
            CDPBkpsetUtil.Instance.RefreshCDPDictionary();
            // The pause gives the watchers a second to start before the test touches the folder.
            Thread.Sleep(1000);
        }

        private static bool WaitFor(Func<bool> done)
        {
            // Polls every 100 ms for up to 200 tries, about 20 s, then checks once more so the
            // result reflects the final state.
            for (int i = 0; i < 200 && !done(); i++)
                Thread.Sleep(100);
            return done();
        }

        private static bool Seen(string path, int change)
        {
            // The tests wait for code 1 after a create, 2 after a delete, and 4 and 5 for the old
            // and new names of a rename.
            lock (Global.syncLock)
                return Global.listbackup.Contains(path + ">>" + change);
        }

        private void HandOn(params string[] changes)
        {
            lock (Global.syncLock)
                Global.listbackup.AddRange(changes);
            // Invoking the private loop body directly processes whatever is queued now, instead of
            // waiting for the 10-second loop.
            typeof(CDPUtil).GetMethod("ManageCDPJobList", Private).Invoke(cdp, null);
        }

        private string CdpList()
        {
            string file = common + Account + "\\TempCDPList.txt";
            // The list is UTF-16; a missing file counts as empty, so a test expecting entries
            // fails on its assertion rather than on a file error.
            return File.Exists(file) ? File.ReadAllText(file, Encoding.Unicode) : string.Empty;
        }

        private List<string> Records()
        {
            // The database file is named from the set's ID and opened through the Unix form of the
            // path.
            string file = Util.ConvertToUnixPath(common + Account + "\\LDB\\" + DedupUtility.GetBkpSetID("Default BackupSet_" + profile) + ".xml");
            try
            {
                // Each record element's path attribute is one file; document order is kept, which
                // the SequenceEqual check below depends on.
                return XElement.Load(file).Elements("record").Select(r => (string)r.Attribute("path")).ToList();
            }
            catch (Exception ex) when (ex is IOException || ex is System.Xml.XmlException)
            {
                return new List<string>(); // not written yet, or being written
            }
        }

        [Fact]
        public void AFileCreatedInAWatchedFolderGoesOnTheCdpList()
        {
            StartCDP(false);
            File.WriteAllText(watched + "new.txt", "x");
            Assert.True(WaitFor(() => Seen(watched + "new.txt", 1)));

            HandOn();

            Assert.Contains(Util.ConvertToWinPath(watched + "new.txt") + Environment.NewLine, CdpList());
        }

        [Fact]
        public void ForADedupAccountAddsDeletesAndRenamesReachTheLocalDatabase()
        {
            StartCDP(true);
            File.WriteAllText(watched + "a.txt", "x");
            File.WriteAllText(watched + "b.txt", "x");
            // Waiting on b.txt, the second file written, lets both creations be queued before the
            // batch is handed on.
            Assert.True(WaitFor(() => Seen(watched + "b.txt", 1)));
            HandOn();
            // The local database is written by the timer, not by HandOn, so its record count is
            // polled.
            Assert.True(WaitFor(() => Records().Count == 2));

            File.Delete(watched + "b.txt");
            Assert.True(WaitFor(() => Seen(watched + "b.txt", 2)));
            // File.Move links and unlinks here; a rename is another program's, as a user makes it.
            Process.Start("mv", watched + "a.txt " + watched + "c.txt").WaitForExit();
            // A rename shows as two entries: code 4 on the old name and 5 on the new.
            Assert.True(WaitFor(() => Seen(watched + "a.txt", 4) && Seen(watched + "c.txt", 5)));
            HandOn();

            // After the second batch only c.txt remains: the delete removed b.txt's record and the
            // rename replaced a.txt's.
            Assert.True(WaitFor(() => Records().SequenceEqual(new[] { watched + "c.txt" })));
            Assert.Contains(Util.ConvertToWinPath(watched + "c.txt"), CdpList());
            Assert.DoesNotContain("b.txt", CdpList());

            // A file gone before its batch is processed is skipped; the rest of the batch still goes.
            string outside = watched.TrimEnd('/') + "-d.txt";
            // This file sits beside the watched folder, not in it, and reaches processing only
            // through the hand-made batch below; Dispose deletes it.
            File.WriteAllText(outside, "x");
            Func<string, CDPAccountInfo> added = path => new CDPAccountInfo { BackupSetName = "Default BackupSet_" + profile, UserName = Account, ProfileName = profile, ChangeType = CDPChangeType.Added, ModifiedFileName = path };
            // The batch holds two Added entries with the missing gone.txt first, so the record for
            // the second file proves the failure did not stop the rest.
            typeof(CDPUtil).GetMethod("ProcessCDPFileFoundList", Private).Invoke(cdp, new object[] { new CDPModifiedObject(new List<CDPAccountInfo> { added(watched + "gone.txt"), added(outside) }, true) });
            Assert.True(WaitFor(() => Records().Contains(outside)));
        }

        [Fact]
        public void TheListTakesTheSetsFilesUpTo500MBAndNothingElse()
        {
            // A file outside the set's folder, deleted in the finally block as soon as the batch
            // has been handed on.
            string outside = Path.Combine(Path.GetTempPath(), "out" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(outside, "x");
            File.WriteAllText(watched + "in.txt", "x");
            using (FileStream edge = File.Create(watched + "edge.bin"))
                edge.SetLength(500L * 1024 * 1024);
            using (FileStream big = File.Create(watched + "big.bin"))
                big.SetLength(500L * 1024 * 1024 + 1);
            StartCDP(false);
            try
            {
                // The four changes cover a path outside the set, a small file, one at the size
                // limit and one past it; edge.bin is handed on with code 3.
                HandOn(outside + ">>1", watched + "in.txt>>1", watched + "edge.bin>>3", watched + "big.bin>>1");
            }
            finally
            {
                File.Delete(outside);
            }

            // Only in.txt and edge.bin remain, in the order handed on: the outside file and the
            // 524,288,001-byte file are dropped, so a file of exactly 500 MB still qualifies.
            Assert.Equal(Util.ConvertToWinPath(watched + "in.txt") + Environment.NewLine + Util.ConvertToWinPath(watched + "edge.bin") + Environment.NewLine, CdpList());
        }

        [Fact]
        public void ExcludedFoldersAndNamesStayOffTheList()
        {
            Directory.CreateDirectory(watched + "skip");
            foreach (string file in new[] { "skip/a.txt", "b~lock.txt", "kept.txt" })
                File.WriteAllText(watched + file, "x");
            // Both exclusion files are UTF-16 in the common folder, each entry ending in "\1": the
            // folder path in one, the name fragment "~lock" in the other; Dispose deletes them.
            util.WriteFile(common, "ExcludeOption.txt", watched + "skip\\1", Encoding.Unicode);
            util.WriteFile(common, "ExcludeWldFile.txt", "~lock\\1", Encoding.Unicode);
            StartCDP(false);

            HandOn(watched + "skip/a.txt>>1", watched + "b~lock.txt>>1", watched + "kept.txt>>1");

            // skip/a.txt matches the excluded folder and b~lock.txt contains the excluded
            // fragment, so kept.txt is the only line.
            Assert.Equal(Util.ConvertToWinPath(watched + "kept.txt") + Environment.NewLine, CdpList());
        }

        public void Dispose()
        {
            if (cdp != null)
            {
                // Delegates built on the same target and method compare equal, so this detaches
                // the instance's handler from the singleton, which outlives every test.
                CDPBkpsetUtil.Instance.RefreshCDPItems -= (Action)Delegate.CreateDelegate(typeof(Action), cdp, "Instance_RefreshCDPItems");
                ((System.Timers.Timer)typeof(CDPUtil).GetField("sysTimer", Private).GetValue(cdp)).Stop();
                typeof(CDPUtil).GetMethod("KillBackupsetCDPThreads", Private).Invoke(cdp, null);
            }
            if (iniBackup == null)
                File.Delete(common + "IBWINIDRIVE.ini");
            else
                File.WriteAllText(common + "IBWINIDRIVE.ini", iniBackup);
            Util.DeleteFileEx(common + "ExcludeOption.txt");
            Util.DeleteFileEx(common + "ExcludeWldFile.txt");
            Util.Delete(true, common + Account);
            Directory.Delete(watched, true);
            File.Delete(watched.TrimEnd('/') + "-d.txt");
            // Refreshing after the account folder is deleted leaves the shared dictionary without
            // this test's set for the next test.
            CDPBkpsetUtil.Instance.RefreshCDPDictionary();
        }
    }
}
