/*
 * Sends progress responses through the service link and checks how the tray's progress window,
 * balloon text and settings change. Connected starts the tray, shows it and waits until the tray
 * no longer counts the service as stopped, so later messages are handled. Progress wraps a payload
 * of the form type::content in a backup ProgressResponse; the content is an XML item, a rate or
 * stop.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BackupTray;
using IDComponent;
using IDComponent.TCP;
using Xunit;

namespace Tests.BackupTray
{
    /// <summary>The progress window, fed by the progress messages the service hands on to the tray.</summary>
    public class ProgressTests : TrayTest
    {
        private frmbkpProgress window;

        private void Connected()
        {
            Start("min");
            tray.Show();
            window = Get<frmbkpProgress>("frmProgress");
            Assert.True(Pump(() => !Get<bool>("ServiceStopped")));
        }

        private static void Progress(string contents)
        {
            TCPIP.Instance.SendMessage(new ProgressResponse { OpType = OpType.BACKUP, Contents = contents });
        }

        [Fact]
        public void ABackupsProgressFillsTheWindowTheBalloonTextAndTheTrayClickShowsIt()
        {
            Connected();

            // Type 1 is shown with the title Backup, and type 5 with Local Backup.
            Progress("1::<item fBkupstart=\"0\" fName=\"/srv/docs/a.txt\" fTotpercentage=\"42\" fUserName=\"" + account + "\"/>");

            var bar = Field<global::UserControls.ProgressBar>(window, "prgBackup");
            Assert.True(Pump(() => bar.Value == 42));
            Assert.Equal(new[] { "Backup", "/srv/docs/a.txt", "42%", account },
                new[] { Field<Label>(window, "lblTitle").Text, Field<Label>(window, "lblFileName").Text, bar.ProgressText, window.UserName });
            Assert.Equal("Backup progress: 42% complete. Click here for details.", Get<string>("strBalloonTipText"));
            // The first progress marks the scheduled job as started in IniParams; a stop message
            // sets it back to 0.
            Assert.Equal("1", Get<Dictionary<string, string>>("IniParams")["SCHJOBSTARTED"]);

            Call("notifyIconTray_MouseUp", null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Assert.True(Pump(() => window.Visible));
        }

        [Fact]
        public void TheRateShowsAStopHidesTheWindowAndItsPauseReachesTheService()
        {
            Connected();
            // Type 15 carries the transfer rate as plain text.
            Progress("15::1.2 MB/s");
            Progress("5::<item fBkupstart=\"0\" fName=\"/srv/b.txt\" fTotpercentage=\"10\"/>");
            Assert.True(Pump(() => Field<Label>(window, "lblBandwidth").Text == "1.2 MB/s" && Field<Label>(window, "lblTitle").Text == "Local Backup"));
            window.Show();

            Field<global::UserControls.CustomButton>(window, "btnPauseResume").PerformClick();
            // A local backup's pause (type 5) goes to the service as the local pause.
            Assert.Equal(PauseType.LocalPauseLbl, Sent<PauseCommand>(c => c.Contents == "1").PauseType);

            // A stop hides the window and resets its bar to 0.
            Progress("5::stop");
            Assert.True(Pump(() => !window.Visible));
            Assert.Equal(0, Field<global::UserControls.ProgressBar>(window, "prgBackup").Value);
            Assert.Equal("0", Get<Dictionary<string, string>>("IniParams")["SCHJOBSTARTED"]);
        }
    }
}
