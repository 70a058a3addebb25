using System;
using System.IO;
using System.Linq;
using System.Text;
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
            File.WriteAllText(data.ProfileFolder + "Session\\Backup\\Backup_1.log", "backup done", Encoding.Unicode);
            string received = data.ServerFolder + "utility/logupload/" + ServiceJobsData.User + "/Backup_1.log";

            UtilityLogThumbBackup job = new UtilityLogThumbBackup(data.Local, data.ExePath);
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
            Func<int> posts = () => File.ReadAllLines(data.ServerFolder + "received.log").Count(line => line.Contains("Restore_1.log"));

            upload.AutoLogUpload(data.Local, data.ExePath, "Service", "1");
            upload.AutoLogUpload(data.Local, data.ExePath, "Service", "1");
            Assert.Equal(1, posts());
            File.SetLastWriteTimeUtc(log, DateTime.UtcNow.AddMinutes(1));
            upload.AutoLogUpload(data.Local, data.ExePath, "Service", "1");
            Assert.Equal(2, posts());
        }

        [Fact]
        public void OpenFileSupportSnapshotsTheRequestedFolderInTheOpenFileFolder()
        {
            string source = data.Work + "docs/", vssTemp = data.Work + "vss/";
            Directory.CreateDirectory(source + "sub");
            Directory.CreateDirectory(vssTemp);
            File.WriteAllText(source + "sub/open.txt", "in use");
            File.WriteAllText(data.Account + ResourceDictionary.Resources.GetResource("openfilepath"), vssTemp, Encoding.Unicode);
            File.WriteAllText(vssTemp + OpenFile.RequestFile, source);
            string status = vssTemp + ResourceDictionary.Resources.GetResource("OpenFileLaunchStatus");

            data.RunService("StartOpenFileBackupThread");

            Assert.True(ServiceJobsData.WaitFor(() => File.Exists(status)));
            string snapshot = File.ReadAllText(status, Encoding.Unicode).Trim().Split(new[] { ">>" }, StringSplitOptions.None)[1];
            Assert.StartsWith(vssTemp, snapshot.Replace('\\', '/'));
            Assert.Equal("in use", File.ReadAllText(Path.Combine(snapshot, "sub/open.txt")));
            Assert.False(File.Exists(vssTemp + OpenFile.RequestFile));
        }

        [Fact]
        public void TheStopProgramIsLaunchedWithTheProductName()
        {
            string ran = data.ExePath.TrimEnd('\\') + "/StopExe_ran.txt";
            File.Delete(ran);

            data.RunService("StartKillSystemProcess");

            Assert.True(ServiceJobsData.WaitFor(() => File.Exists(ran)));
            Assert.EndsWith(ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE") + " 1", File.ReadAllText(ran).Trim());
            File.Delete(ran);
        }
    }
}
