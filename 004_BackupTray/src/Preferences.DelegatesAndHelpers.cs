/*
 * Sets the tray icon and the progress windows for the Preferences form. It turns the icon animator
 * on or off, and picks the disabled or normal icon from two flags. It passes the current sync
 * tooltip text to the notification and progress forms, and hides windows. It also declares the
 * delegate and message-data types the class uses.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        private static bool m_MainUILoadComplete = true;
        public static string strData = "";

        /// <summary>
        /// Shows the disabled icon only when both bNoSchEvent and bEmptySch are true. If either
        /// flag is false, it shows the normal icon.
        /// </summary>
        void ResetTrayIconOnComplete()
        {
            this.iconAnimator.Enabled = false;
            if (this.bNoSchEvent && this.bEmptySch)
            {
                this.notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                return;
            }
            this.notifyIconTray.Icon = Properties.Resources.tray_icon;
        }

        /// <summary>
        /// Runs the same steps as ResetTrayIconOnComplete.
        /// </summary>
        void ResetTrayIconOnStop()
        {
            this.iconAnimator.Enabled = false;
            if (this.bNoSchEvent && this.bEmptySch)
            {
                this.notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                return;
            }
            this.notifyIconTray.Icon = Properties.Resources.tray_icon;
        }


        void StartIconAnimation()
        {
            this.iconAnimator.Enabled = true;
        }


        void UpdateNotifySyncProgress()
        {
            this.frmNotifyBackupStatus.UpdateSyncProgress(this.syncToolTipMessage);
        }

        void UpdateProgressSyncProgress()
        {
            this.frmProgress.UpdateSyncProgress(this.syncToolTipMessage);
        }

        /// <summary>
        /// Hides this form and frmProgress only if this form is visible in the Normal state. A
        /// minimized or maximized form stays as it is.
        /// </summary>
        void ShowTrayAndHideWindows()
        {
            this.notifyIconTray.Visible = true;
            if (this.Visible && this.WindowState == System.Windows.Forms.FormWindowState.Normal)
            {
                this.Hide();
                this.frmProgress.Hide();
            }
        }

        void HideProgressWindow()
        {
            if (this.frmProgress.Visible)
            {
                this.frmProgress.Hide();
            }
        }

        /// <summary>
        /// Matches the Win32 COPYDATASTRUCT sent with WM_COPYDATA. cbData is the byte count of the
        /// block at lpData.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }
        public delegate void DataReceiveHandler(IDComponent.TCP.ProgressResponse response);

        private delegate void RemoteLoadDelegate(IDComponent.TCP.TCPCommand command);

        private delegate int Win32WndProc(int hWnd, int msg, IntPtr Wparam, IntPtr lparam);

        private delegate void delegateAddcmbItems();

        private delegate void delegateLoadPref();
    }
}
