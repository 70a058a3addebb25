/*
 * Runs the service's background jobs against data built by a ServiceJobsData fixture: log and
 * thumbnail uploads to a local utility server, archive cleanup of a local backup, open-file
 * snapshots, start-up enumeration, last-index saving, selection checks and the stop program. Each
 * test prepares files and profile settings, then starts the job through its own class or through
 * data.RunService. It waits with RunLoopUntil or WaitFor until an expected file appears, then
 * asserts on its content. The fixture owns the temporary folders and the server, and Dispose
 * releases them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using BrimeRel;
using IDComponent.AppResource;
using IDComponent.Utility;
using IDComponent.Utility.UtilityBackup;
using Xunit;

namespace Tests.ServiceJobs
{
    /// <summary>The service's own jobs, each run as the service starts it, on data made here.</summary>
    public class ServiceJobsTests : IDisposable
    {
        /// <summary>
        /// A new fixture per test, so every job sees only the folders and settings that test made.
        /// </summary>
        private readonly ServiceJobsData data = new ServiceJobsData();

        public void Dispose()
        {
            data.Dispose();
        }

        [Fact]
        public void LogUploadLoopPostsANewSessionLogToTheUtilityServer()
        {
            data.StartServer();
            Directory.CreateDirectory(data.ProfileFolder + "Session\\Backup");
            // Written as UTF-16, and read back at the server with the same encoding.
            File.WriteAllText(data.ProfileFolder + "Session\\Backup\\Backup_1.log", "backup done", Encoding.Unicode);
            string received = data.ServerFolder + "utility/logupload/" + ServiceJobsData.User + "/Backup_1.log";

            UtilityLogThumbBackup job = new UtilityLogThumbBackup(data.Local, data.ExePath);
            // StartUtilityBackup loops; RunLoopUntil runs it until the uploaded file exists and
            // returns whether that happened.
            Assert.True(ServiceJobsData.RunLoopUntil(() => job.StartUtilityBackup("BrimeRel"), () => File.Exists(received)));
            Assert.Equal("backup done", File.ReadAllText(received, Encoding.Unicode));
        }

        [Fact]
        public void AnUploadedLogIsSentAgainOnlyOnceItChanged()
        {
            data.StartServer();
            Directory.CreateDirectory(data.ProfileFolder + "Session\\Restore");
            string log = data.ProfileFolder + "Session\\Restore\\Restore_1.log";
            File.WriteAllText(log, "one");
            UtilityBackup upload = new UtilityBackup(data.Local, data.ExePath);
            // Counts the lines of the server's received.log that name the restore log, one for
            // each post.
            Func<int> posts = () => File.ReadAllLines(data.ServerFolder + "received.log").Count(line => line.Contains("Restore_1.log"));

            upload.AutoLogUpload(data.Local, data.ExePath, "Service", "1");
            // Two uploads of an unchanged log must post it only once.
            upload.AutoLogUpload(data.Local, data.ExePath, "Service", "1");
            Assert.Equal(1, posts());
            // Moving the write time a minute ahead counts as a change, so the third call posts
            // again.
            File.SetLastWriteTimeUtc(log, DateTime.UtcNow.AddMinutes(1));
            upload.AutoLogUpload(data.Local, data.ExePath, "Service", "1");
            Assert.Equal(2, posts());
        }

        [Fact]
        public void ThumbnailLoopPostsASmallCopyOfEachImageOfTheBackupSets()
        {
            data.StartServer();
            Directory.CreateDirectory(data.Work + "photos");
            using (Bitmap photo = new Bitmap(640, 320))
                photo.Save(data.Work + "photos/beach.png");
            File.WriteAllText(data.Work + "photos/notes.txt", "not an image");
            data.AddBackupSet("Photos", BackupSetType.BACKUPSET, data.Work + "photos\\");
            string received = data.ServerFolder + "utility/thumbupload/" + ServiceJobsData.User + "/";

            UtilityLogThumbBackup job = new UtilityLogThumbBackup(data.Local, data.ExePath);
            Assert.True(ServiceJobsData.RunLoopUntil(() => job.StartThumbBackup("BrimeRel"), () => File.Exists(received + "beach.png")));
            using (Image thumbnail = Image.FromFile(received + "beach.png"))
                Assert.Equal(new Size(128, 64), thumbnail.Size);
            Assert.False(File.Exists(received + "notes.txt"));
        }

        /// <summary>A local backup of kept.txt and of gone.txt, which is no longer on the computer; the service's cleanup thread runs on it.</summary>
        private string RunArchiveCleanup(string percent, string logged)
        {
            // The local backup repeats each file's full path under usb/user/computer name/, which
            // is why data.Work is appended after it.
            string destination = data.Work + "usb/" + ServiceJobsData.User + "/" + new Util(data.Local, data.ExePath).GetCompName(ServiceJobsData.User) + "/";
            Directory.CreateDirectory(data.Work + "docs");
            File.WriteAllText(data.Work + "docs/kept.txt", "kept");
            // Both files are in the backup but only kept.txt is on the computer, so one of two
            // files is gone.
            foreach (string file in new[] { "kept.txt", "gone.txt" })
            {
                Directory.CreateDirectory(destination + data.Work + "docs");
                File.WriteAllText(destination + data.Work + "docs/" + file, "backed up");
            }
            Util util = new Util(data.Local, data.ExePath, data.Profile);
            // The profile's PortableDrive setting names the usb folder.
            util.WriteUserProfile(data.Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "PortableDrive", data.Work + "usb");
            // With one of two files gone, 50 percent of the set is missing: a limit of 50 lets the
            // deletion happen and 40 blocks it.
            foreach (var setting in new Dictionary<string, string> { { "AUTOSYNC", "1" }, { "AutoSyncDays", "7" }, { "AutoSyncPercent", percent } })
                util.WriteUserServerProfile(setting.Key, setting.Value, ServiceJobsData.User);
            string log = data.Account + "Log/AutoSync_Log.txt";

            // The cleanup loop runs until the AutoSync log contains the expected phrase.
            Assert.True(ServiceJobsData.RunLoopUntil(() => data.RunService("StartAutoCleanup", "BrimeRel"), () => File.Exists(log) && File.ReadAllText(log).Contains(logged)));
            // kept.txt must survive in either case; the caller checks gone.txt.
            Assert.True(File.Exists(destination + data.Work + "docs/kept.txt"));
            return destination + data.Work + "docs/gone.txt";
        }

        [Fact]
        public void ArchiveCleanupDeletesFromTheLocalBackupTheFilesGoneFromTheComputer()
        {
            // 1 of 2 is 50 percent, not over the limit of 50, so gone.txt is deleted.
            Assert.False(File.Exists(RunArchiveCleanup("50", "deleted 1 of 2")));
        }

        [Fact]
        public void ArchiveCleanupDeletesNothingWhenMoreThanThePercentIsGone()
        {
            // 50 percent is over 40, so nothing is deleted and gone.txt stays.
            Assert.True(File.Exists(RunArchiveCleanup("40", "over 40%")));
        }

        [Fact]
        public void OpenFileSupportSnapshotsTheRequestedFoldersThatExistInTheOpenFileFolder()
        {
            string source = data.Work + "docs/", vssTemp = data.Work + "vss/";
            Directory.CreateDirectory(source + "sub");
            Directory.CreateDirectory(vssTemp);
            File.WriteAllText(source + "sub/open.txt", "in use");
            // The account's open-file file names the vss folder as UTF-16 text.
            File.WriteAllText(data.Account + ResourceDictionary.Resources.GetResource("openfilepath"), vssTemp, Encoding.Unicode);
            // The request lists a folder that does not exist and then the real one; only the
            // existing one may be snapshotted.
            File.WriteAllText(vssTemp + OpenFile.RequestFile, data.Work + "missing/\n" + source);
            string status = vssTemp + ResourceDictionary.Resources.GetResource("OpenFileLaunchStatus");

            Assert.True(ServiceJobsData.RunLoopUntil(new OpenFile(data.Local, data.ExePath).ServeRequests, () => File.Exists(status)));
            // The status text separates its fields with ">>", and the second field is the snapshot
            // folder.
            string snapshot = File.ReadAllText(status, Encoding.Unicode).Trim().Split(new[] { ">>" }, StringSplitOptions.None)[1];
            Assert.StartsWith(vssTemp, snapshot.Replace('\\', '/'));
            Assert.Equal("in use", File.ReadAllText(Path.Combine(snapshot, "sub/open.txt")));
            // Serving the request removes the request file.
            Assert.False(File.Exists(vssTemp + OpenFile.RequestFile));
            // Exactly one snapshot folder remains under VSS, the one reported.
            Assert.Equal(new[] { Path.GetFileName(snapshot) }, Directory.GetDirectories(vssTemp + "VSS").Select(Path.GetFileName));
        }

        [Fact]
        public void StartUpEnumerationWritesTheStatisticsOfEveryBackupSet()
        {
            Directory.CreateDirectory(data.Work + "docs");
            File.WriteAllText(data.Work + "docs/a.txt", "12345");
            File.WriteAllText(data.Work + "docs/b.txt", "678");
            // Files of 5 and 3 bytes give the folder a size of 8 and a count of 2, while the
            // missing file must be listed as 0/0.
            data.AddBackupSet("Docs", BackupSetType.BACKUPSET, data.Work + "docs\\", data.Work + "missing.txt");
            string stats = data.Account + "Docs_stats.xml";

            data.RunService("StartEnumeration");

            XDocument written = null;
            // Loading is retried until it succeeds, as a file still being written fails to parse.
            Assert.True(ServiceJobsData.WaitFor(() => { try { written = XDocument.Load(stats); return true; } catch (Exception) { return false; } }));
            var items = written.Root.Elements("item").ToDictionary(item => (string)item.Attribute("path"), item => (string)item.Attribute("size") + "/" + (string)item.Attribute("filecount"));
            Assert.Equal("8/2", items[data.Work + "docs\\"]);
            Assert.Equal("0/0", items[data.Work + "missing.txt"]);
            // The text file lists the same paths in the same order as the XML.
            Assert.Equal(items.Keys, File.ReadAllLines(data.Account + "Docs_stats.txt"));
        }

        [Fact]
        public void StartUpSavesTheLastIndexOfEachSignedInDeviceToItsServerProfile()
        {
            data.StartServer();
            Directory.CreateDirectory(data.ServerFolder + "lastindex");
            // Each row gives a profile, its user, its device id and the index the server holds for
            // that device.
            string[][] devices = { new[] { data.Profile, ServiceJobsData.User, "D42", "118" }, new[] { "jobsdesk", "jobsdeskuser", "D43", "7" } };
            foreach (string[] device in devices)
            {
                Util profileUtil = new Util(data.Local, data.ExePath, device[0]);
                profileUtil.WriteUserProfile(data.Common, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", device[1]);
                profileUtil.WriteUserServerProfile("DeviceId", device[2], device[1]);
                // The server file per device holds index and previndex; previndex is expected back
                // as ServerDBRecreationTime.
                File.WriteAllText(data.ServerFolder + "lastindex/" + device[2] + ".txt", "index=" + device[3] + "\nprevindex=1765600000\n");
            }

            try
            {
                data.RunService("GetLastIndexAndSave");

                foreach (string[] device in devices)
                {
                    string index = string.Empty, recreated = string.Empty;
                    Util util = new Util(data.Local, data.ExePath, device[0]);
                    util.ReadUserProfile(data.Common + device[1] + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "FileIndexNumber", ref index);
                    util.ReadUserProfile(data.Common + device[1] + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "ServerDBRecreationTime", ref recreated);
                    Assert.Equal(device[3], index);
                    Assert.Equal("1765600000", recreated);
                }
            }
            finally
            {
                // Removes what this test adds beyond the fixture's own folders: the last-index
                // file and the second profile's folders.
                File.Delete(data.Local + data.Profile + "/LastIndex_" + ServiceJobsData.User + ".txt");
                foreach (string folder in new[] { data.Common + "jobsdeskuser", data.Common + "jobsdesk", data.Local + "jobsdesk" })
                    Util.Delete(true, folder);
            }
        }

        [Fact]
        public void StartUpVerifyDropsTheMissingPathsOfTheDefaultSetOfADedupAccount()
        {
            Directory.CreateDirectory(data.Work + "docs");
            // The default set is named after the profile, and the account is marked as dedup; only
            // the existing docs folder may remain afterwards.
            string set = "Default BackupSet_" + data.Profile;
            data.AddBackupSet(set, BackupSetType.BACKUPSET, data.Work + "docs\\", data.Work + "gone.txt");
            Util util = new Util(data.Local, data.ExePath, data.Profile);
            util.WriteUserServerProfile("IsDedupServer", "1", ServiceJobsData.User);

            data.RunService("VerifySelectionForAllUsersThreadProc");

            List<string> content = new List<string>();
            util.ReadBackupSetContent(set, ServiceJobsData.User, ref content);
            Assert.Equal(new[] { data.Work + "docs\\" }, content);
        }

        [Fact]
        public void TheStopProgramIsLaunchedWithTheProductName()
        {
            string ran = data.ExePath.TrimEnd('\\') + "/StopExe_ran.txt";
            File.Delete(ran);

            data.RunService("StartKillSystemProcess");

            Assert.True(ServiceJobsData.WaitFor(() => File.Exists(ran)));
            // The command line must end with the IBACKUPIDRIVE resource followed by 1.
            Assert.EndsWith(ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE") + " 1", File.ReadAllText(ran).Trim());
            File.Delete(ran);
        }
    }
}
