using System;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.Utility;

// The tray's pop-ups (notices, progress, schedule manager, update notice, sync password check):
// the plainest forms with the members the tray calls, so that it builds and runs; their own
// windows come later.
namespace BackupTray
{
    public enum ProgressType { BackupProgress, SyncProgress, BriveDorSync }

    public class DesktopNotify : Form
    {
        public ProgressType ProgressType { get; set; }
        public void InitialPanelSettings(string mode, long considered, long synced, long errors, long backedUp, string nextTransfer, bool quotaMessage, bool flag) { }
        public void SetErrorMessage(string message) { }
        public void SetUserName(string userName) { }
        public void SetSyncCaption(string caption) { }
        public void UpdateSyncProgress(string message) { }
    }

    public class frmbkpProgress : Form
    {
        public delegate void SyncPause();
        public event SyncPause SyncPauseUpdated;
        public event EventHandler<Util.StatusEventArgs> PauseResUpdated;
        public string UserName { get; set; }
        public frmbkpProgress() { Text = "Backup - Progress"; }
        public void EnableDisableTimer(bool enable) { }
        public void SetBWValue(string value) { }
        public void SetLablebox(string text) { }
        public void SetProgressBarValue(int value) { }
        public void SetResetBkpProgressctl(bool reset) { }
        public void SetRestPauseStatus(bool paused) { }
        public void SetTitle(string title) { }
        public void UpdateProgressBar(GlobalType.AttributeDetails details, int opType) { }
        public void UpdateSyncProgress(string message) { }
        public void RerenderWindow() { }
    }

    public class ManageScheduler : Form
    {
        public UserControls.SchControl ManageSch = new UserControls.SchControl();
        public void IntializeSelectedRecord() { }
        public void RerenderWindow() { }
    }
}

namespace BackupTray.Forms
{
    public class UpdateNotification : Form
    {
        public string strSetupName;
        public UpdateNotification(string message, string setupName) { strSetupName = setupName; }
    }
}

namespace BackupTray.Utility
{
    public enum TaskbarPosition { Unknown, Left, Top, Right, Bottom }

    /// <summary>The taskbar is the strip of the primary screen outside its working area.</summary>
    public class Taskbar
    {
        public TaskbarPosition Position { get; }
        public Size Size { get; }
        public Point Location { get; }

        public Taskbar()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds, work = Screen.PrimaryScreen.WorkingArea;
            Rectangle bar = screen;
            if (work.Top > screen.Top) { Position = TaskbarPosition.Top; bar.Height = work.Top - screen.Top; }
            else if (work.Bottom < screen.Bottom) { Position = TaskbarPosition.Bottom; bar.Y = work.Bottom; bar.Height = screen.Bottom - work.Bottom; }
            else if (work.Left > screen.Left) { Position = TaskbarPosition.Left; bar.Width = work.Left - screen.Left; }
            else if (work.Right < screen.Right) { Position = TaskbarPosition.Right; bar.X = work.Right; bar.Width = screen.Right - work.Right; }
            else { Position = TaskbarPosition.Bottom; bar.Y = screen.Bottom; bar.Height = 0; }
            Size = bar.Size;
            Location = bar.Location;
        }
    }
}

namespace Client.Forms
{
    public class SyncVerify : Form
    {
        public string strUsername, strPassword;
    }
}

namespace CSNamedPipeClient
{
    /// <summary>Sends one message a line to the sync engine's pipe.</summary>
    public class NativeNamedPipeClient
    {
        public const string EnginePipeName = "id_sync_engine", TrayPipeName = "id_sync_tray";

        public void SendMessage(string message)
        {
            using (var client = new System.IO.Pipes.NamedPipeClientStream(".", EnginePipeName, System.IO.Pipes.PipeDirection.Out))
            {
                client.Connect(1000);
                using (var writer = new System.IO.StreamWriter(client))
                    writer.WriteLine(message);
            }
        }
    }
}
