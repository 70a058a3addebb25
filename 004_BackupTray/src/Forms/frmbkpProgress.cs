using System;
using System.Windows.Forms;
using IDComponent.Utility;

namespace BackupTray
{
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
}
