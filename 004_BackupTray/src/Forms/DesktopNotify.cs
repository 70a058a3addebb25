using System;
using System.Windows.Forms;

namespace BackupTray
{
    public class DesktopNotify : Form
    {
        public ProgressType ProgressType { get; set; }
        public void InitialPanelSettings(string mode, long considered, long synced, long errors, long backedUp, string nextTransfer, bool quotaMessage, bool flag) { }
        public void SetErrorMessage(string message) { }
        public void SetUserName(string userName) { }
        public void SetSyncCaption(string caption) { }
        public void UpdateSyncProgress(string message) { }
    }
}
