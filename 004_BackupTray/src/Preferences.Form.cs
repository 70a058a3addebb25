/*
 * Builds the settings window and its tray menu, and provides window helpers that look only among
 * this program's own open forms. InitializeSync connects to the sync engine over a named pipe.
 * Commands go out through pipeSyncSender, and a background thread reads the engine's lines and
 * passes them to pipeSyncListner_DataReceived. PauseResumeSync does not send a command; it writes
 * the pause flag into the sync configuration file. iconAnimator swaps the tray icon while it runs.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using IDComponent.Utility;
using Sync;

namespace BackupTray
{
    /// <summary>
    /// The settings window's controls, fields and handler wiring (its designer part), the window
    /// calls the other parts make, the sync pipe set-up and the tray icon animator.
    /// </summary>
    public partial class Preferences
    {
        private System.ComponentModel.IContainer components;
        private NotifyIcon notifyIconTray;
        private ContextMenuStrip mnuTray;
        private ToolStripMenuItem mnuLaunchBriveDor, mnuSettings, mnuProxySettings, mnuCheckForUpdate, mnuStatus, mnu_ViewProgress_1,
            mnuScheduler, mnuPauseBackup, mnuDisableBackupSch, mnuStopSchBackup, mnuManageAllSchJob, mnuCDP, mnuWebManagement,
            mnuViewLogs_TrayCMItem, mnuSendErrReport, mnuHelp, mnuBriveDorWebsite, mnuReferral, mnuQuotaUpgrade, mnuQuit,
            mnuBriveDorSync, mnuSyncFolder, mnuSyncPause, mnuSyncProgress, mnuSyncQuota, mnuSyncRecentFiles, mnuSyncUnlinkLogout;
        private ToolStripItem toolStripMenuItem1, toolStripMenuItem2, toolStripMenuItem5;
        private ToolStripSeparator toolStripSeparator1, toolStripSeparator3;
        private TextBox txtProxyServer, txtProxyPort, txtProxyUsername, txtProxyPassword;
        private RadioButton rbAuto, rbManual, rbNoProxy;
        private CheckBox chkProxyAuthenticate;
        private Label lblAppUsername, lblChangePswd, lblPort, lblProxyDetails, lblProxyPassword, lblProxyUsername, lblServer,
            lbl_BlueStrip, lbl_TabControlPatch, lbl_Version_Pref, lblTitleProxySettings;
        private UserControls.CustomButton btnUpgrade, btnCheckUpdate;
        private PictureBox pic_Close, pic_Minimize, pic_TopSeparator, pictHelp, pictProxy, pict_Logo;
        private Panel pnl_TopRight;
        private FlowLayoutPanel updateFlowPanel;
        private ToolTip toolTip1, toolTips;
        private ComboBox cmbChooseLanguages;
        private System.Windows.Forms.Timer iconAnimator, timer_NotificMsg;

        Util objUtil;
        Icon trayIcon, trayIcon_dis;
        Mutex m_AppMutex;
        Action RunDialogHandler;
        UserControls.ViewLogs frmViewLogs;
        SendErrorReport frmSendReport;
        DesktopNotify frmStatusNotify, frmNotifyBackupStatus;
        NotificationArea frmNotifyArea;
        ManageScheduler frm_ManageSch;
        FileSystemWatcher fw_CDPBkpset;
        DateTime ProcessRestartTimer, dtPrvStatus;
        int optype, nCount, nPauseCount, lpPrevWndProc;
        bool bCallfromThread, ServiceStopped, bBallonVisible, bEmptySch, bFromMainUI, bIsRSyncUser, bIsSyncEnabled, bIsSyncFolderChanged,
            bIsSyncPaused, bIsSyncQuotaExceed, bIsSyncUptoDate, bLoadCalled, bNoSchEvent, bOverQuotaIcon, bPauseUpdateFlag, bShowSyncToolTip,
            bSyncEnabled, bSyncLoggedInStatus, bpReceiveCall, IsLoadComplete, IsSettingsCall, isMenuVisible, isChangeLanguageLoading, m_WindowMaximized;
        string brivedorTrayToolTipText = "";
        COPYDATASTRUCT dt_struct;
        Image m_BriveDorLogo;
        Bitmap MyBitmap;
        Win32WndProc newWndProc;
        CSNamedPipeClient.NativeNamedPipeClient pipeSyncSender;
        object wifiDetails;
        const int WM_COPYDATA = 0x4A;
        /// <summary>The sync engine's messages to the tray (TBIPC... answers), read by InitializeSync's listener.</summary>
        Thread pipeSyncListener;
        /// <summary>
        /// Its parity picks the icon frame in iconAnimator_Tick.
        /// </summary>
        int iconFrame;

        /// <summary>
        /// The local Item helper wires a click handler only when one is given; the submenu parents
        /// pass null. The timers, tooltips, menu and tray icon belong to components and are freed
        /// with it. iconAnimator ticks every 300 ms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip1 = new ToolTip(components);
            toolTips = new ToolTip(components) { OwnerDraw = true };
            toolTips.Draw += toolTips_Draw;
            iconAnimator = new System.Windows.Forms.Timer(components) { Interval = 300 };
            iconAnimator.Tick += iconAnimator_Tick;
            timer_NotificMsg = new System.Windows.Forms.Timer(components);
            timer_NotificMsg.Tick += timer_NotificMsg_Tick;

            ToolStripMenuItem Item(string text, EventHandler click)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(text);
                if (click != null)
                    item.Click += click;
                return item;
            }
            mnuLaunchBriveDor = Item("Start", mnuLaunchBriveDor_Click);
            mnuProxySettings = Item("Proxy Settings", mnuProxySettings_Click);
            mnuCheckForUpdate = Item("Check for updates", mnuCheckForUpdate_Click);
            mnuSettings = Item("Settings", null);
            mnuSettings.DropDownItems.AddRange(new ToolStripItem[] { mnuProxySettings, mnuCheckForUpdate });
            mnuStatus = Item("Status", mnuStatus_Click);
            mnu_ViewProgress_1 = Item("View Progress", mnu_ViewProgress_Click);
            mnuPauseBackup = Item("Pause scheduled backup", mnuPauseBackup_Click);
            mnuDisableBackupSch = Item("Disable all jobs", mnuDisableBackupSch_Click);
            mnuStopSchBackup = Item("Stop scheduled backup", mnuStopSchBackup_Click);
            mnuManageAllSchJob = Item("Manage all jobs", mnuManageAllSchJob_Click);
            mnuScheduler = Item("Scheduler", null);
            mnuScheduler.DropDownItems.AddRange(new ToolStripItem[] { mnuPauseBackup, mnuDisableBackupSch, mnuStopSchBackup,
                Item("Edit scheduler", mnuEditScheduler_Click), mnuManageAllSchJob });
            mnuCDP = Item("Continuous Data Protection", mnuCDP_Click);
            mnuWebManagement = Item("Web Management", mnuWebManagement_Click);
            mnuViewLogs_TrayCMItem = Item("View Logs", mnuViewLogs_Click);
            mnuSendErrReport = Item("Send Error Report", mnuSendErrReport_Click);
            mnuHelp = Item("Help", mnuHelp_Click);
            mnuBriveDorWebsite = Item("Website", mnuBriveDorWebsite_Click);
            mnuReferral = Item("Refer a friend", mnuReferral_Click);
            mnuQuotaUpgrade = Item("Upgrade", mnuUpgradeAccount_Click);
            mnuQuit = Item("Quit", mnuShutdownIndicator_Click);
            mnuSyncFolder = Item("Sync folder", null);
            mnuSyncPause = Item("Pause sync", (sender, e) => PauseResumeSync());
            mnuSyncProgress = Item("Sync progress", null);
            mnuSyncQuota = Item("Sync quota", null);
            mnuSyncRecentFiles = Item("Recent files", null);
            mnuSyncUnlinkLogout = Item("Unlink", mnuSyncUnlinkLogout_Click);
            mnuSyncUnlinkLogout.MouseHover += mnuSyncUnlinkLogout_MouseHover;
            mnuBriveDorSync = Item("Sync", null);
            mnuBriveDorSync.DropDownItems.AddRange(new ToolStripItem[] { mnuSyncFolder, mnuSyncPause, mnuSyncProgress, mnuSyncQuota,
                mnuSyncRecentFiles, mnuSyncUnlinkLogout });
            toolStripMenuItem1 = new ToolStripSeparator();
            toolStripMenuItem2 = new ToolStripSeparator();
            toolStripMenuItem5 = new ToolStripSeparator();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripSeparator3 = new ToolStripSeparator();
            mnuTray = new ContextMenuStrip(components);
            mnuTray.Items.AddRange(new ToolStripItem[] { mnuLaunchBriveDor, mnuBriveDorSync, toolStripSeparator3, mnuStatus,
                mnu_ViewProgress_1, mnuScheduler, mnuCDP, toolStripMenuItem1, mnuWebManagement, toolStripSeparator1, mnuSettings,
                mnuViewLogs_TrayCMItem, mnuSendErrReport, toolStripMenuItem2, mnuHelp, mnuBriveDorWebsite, mnuReferral,
                toolStripMenuItem5, mnuQuotaUpgrade, mnuQuit });
            mnuTray.Opening += mnuTray_Opening;

            notifyIconTray = new NotifyIcon(components) { ContextMenuStrip = mnuTray, Visible = true };
            notifyIconTray.MouseMove += notifyIconTray_MouseMove;
            notifyIconTray.MouseUp += notifyIconTray_MouseUp;
            notifyIconTray.MouseDoubleClick += notifyIconTray_MouseDoubleClick;
            notifyIconTray.BalloonTipClicked += notifyIconTray_BalloonTipClicked;
            notifyIconTray.BalloonTipClosed += notifyIconTray_BalloonTipClosed;

            // The top strip: logo, user, password link, upgrade, help, minimise and close.
            lbl_BlueStrip = new Label { Location = new Point(0, 0), Size = new Size(793, 60), BackColor = Color.FromArgb(0, 90, 160) };
            lbl_BlueStrip.Paint += lbl_BlueStrip_Paint;
            lbl_BlueStrip.MouseDown += Preferences_MouseDown;
            lblAppUsername = new Label { Location = new Point(432, 22), AutoSize = true, ForeColor = Color.White, BackColor = Color.FromArgb(0, 90, 160) };
            pic_TopSeparator = new PictureBox { Location = new Point(400, 15), Size = new Size(2, 30), BackColor = Color.White };
            lblChangePswd = new Label { Location = new Point(560, 22), AutoSize = true, Text = "Change Password", ForeColor = Color.White, BackColor = Color.FromArgb(0, 90, 160) };
            lblChangePswd.Click += lblChangePswd_Click;
            lblChangePswd.MouseMove += lblChangePswd_MouseMove;
            btnUpgrade = new UserControls.CustomButton { Location = new Point(662, 17), Size = new Size(70, 25), Text = "Upgrade" };
            btnUpgrade.Click += btnUpgrade_Click;
            btnUpgrade.MouseHover += btnUpgrade_MouseHover;
            pictHelp = new PictureBox { Location = new Point(751, 40), Size = new Size(16, 16), Image = Properties.Resources.ide_ico_help_nor };
            pictHelp.Click += pictHelp_Click;
            pictHelp.MouseDown += pictHelp_MouseDown;
            pictHelp.MouseUp += pictHelp_MouseUp;
            pictHelp.MouseHover += pictHelp_MouseHover;
            pictHelp.MouseLeave += pictHelp_MouseLeave;
            pic_Minimize = new PictureBox { Location = new Point(40, 5), Size = new Size(16, 16), Image = Properties.Resources.ide_MinMaxClose };
            pic_Minimize.MouseUp += pic_Minimize_MouseUp;
            pic_Minimize.MouseMove += pic_Minimize_MouseMove;
            pic_Close = new PictureBox { Location = new Point(60, 5), Size = new Size(16, 16), Image = Properties.Resources.ide_pic_Close };
            pic_Close.MouseUp += pic_Close_MouseUp;
            pic_Close.MouseHover += pic_Close_MouseHover;
            pnl_TopRight = new Panel { Location = new Point(712, 0), Size = new Size(81, 30), BackColor = Color.FromArgb(0, 90, 160) };
            pnl_TopRight.Controls.AddRange(new Control[] { pic_Minimize, pic_Close });
            lbl_TabControlPatch = new Label { Location = new Point(0, 60), Size = new Size(793, 4) };
            lbl_TabControlPatch.Paint += lbl_TabControlPatch_Paint;

            // The proxy panel.
            lblTitleProxySettings = new Label { Location = new Point(20, 80), AutoSize = true, Font = new Font(Font.FontFamily, 11f, FontStyle.Bold) };
            lblProxyDetails = new Label { Location = new Point(20, 110), AutoSize = true, Text = "Proxy Settings" };
            pictProxy = new PictureBox { Location = new Point(130, 110), Size = new Size(16, 16), Image = Properties.Resources.ide_ico_helpsm_nor };
            pictProxy.Click += pictProxy_Click;
            rbNoProxy = new RadioButton { Location = new Point(30, 140), AutoSize = true, Text = "No proxy" };
            rbNoProxy.CheckedChanged += rbNoProxy_CheckedChanged;
            rbAuto = new RadioButton { Location = new Point(30, 165), AutoSize = true, Text = "Auto-detect proxy settings" };
            rbAuto.Click += rbAuto_Click;
            rbAuto.MouseUp += rbAuto_MouseUp;
            rbManual = new RadioButton { Location = new Point(30, 190), AutoSize = true, Text = "Manual proxy configuration" };
            rbManual.CheckedChanged += rbManual_CheckedChanged;
            rbManual.MouseUp += rbManual_MouseUp;
            lblServer = new Label { Location = new Point(50, 220), AutoSize = true, Text = "Server" };
            txtProxyServer = new TextBox { Location = new Point(150, 217), Width = 200, AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.CustomSource };
            txtProxyServer.TextChanged += txtProxyServer_TextChanged;
            lblPort = new Label { Location = new Point(370, 220), AutoSize = true, Text = "Port" };
            txtProxyPort = new TextBox { Location = new Point(410, 217), Width = 60, AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.CustomSource };
            txtProxyPort.TextChanged += txtProxyPort_TextChanged;
            txtProxyPort.KeyPress += txtProxyPort_KeyPress;
            chkProxyAuthenticate = new CheckBox { Location = new Point(50, 250), AutoSize = true, Text = "Proxy server requires authentication" };
            chkProxyAuthenticate.Click += chkProxyAuthenticate_Click;
            chkProxyAuthenticate.MouseUp += chkProxyAuthenticate_MouseUp;
            lblProxyUsername = new Label { Location = new Point(70, 280), AutoSize = true, Text = "Username" };
            txtProxyUsername = new TextBox { Location = new Point(150, 277), Width = 200, AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.CustomSource };
            txtProxyUsername.TextChanged += txtProxyUsername_TextChanged;
            lblProxyPassword = new Label { Location = new Point(70, 310), AutoSize = true, Text = "Password" };
            txtProxyPassword = new TextBox { Location = new Point(150, 307), Width = 200, UseSystemPasswordChar = true };
            txtProxyPassword.TextChanged += txtProxyPassword_TextChanged;

            // The language and version panel.
            cmbChooseLanguages = new ComboBox { Location = new Point(540, 110), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbChooseLanguages.SelectedIndexChanged += cmbChooseLanguages_SelectedIndexChanged;
            pict_Logo = new PictureBox { Size = new Size(160, 60), SizeMode = PictureBoxSizeMode.Zoom };
            lbl_Version_Pref = new Label { AutoSize = true };
            btnCheckUpdate = new UserControls.CustomButton { Size = new Size(140, 28), Text = "Check for updates" };
            btnCheckUpdate.Click += btnCheckUpdate_Click;
            btnCheckUpdate.MouseHover += btnCheckUpdate_MouseHover;
            updateFlowPanel = new FlowLayoutPanel { Location = new Point(520, 220), Size = new Size(240, 150), FlowDirection = FlowDirection.TopDown };
            updateFlowPanel.Controls.AddRange(new Control[] { pict_Logo, lbl_Version_Pref, btnCheckUpdate });

            SuspendLayout();
            ClientSize = new Size(793, 420);
            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            Controls.AddRange(new Control[] { pnl_TopRight, lblAppUsername, pic_TopSeparator, lblChangePswd, btnUpgrade, pictHelp,
                lbl_BlueStrip, lbl_TabControlPatch, lblTitleProxySettings, lblProxyDetails, pictProxy, rbNoProxy, rbAuto, rbManual,
                lblServer, txtProxyServer, lblPort, txtProxyPort, chkProxyAuthenticate, lblProxyUsername, txtProxyUsername,
                lblProxyPassword, txtProxyPassword, cmbChooseLanguages, updateFlowPanel });
            Load += Preferences_Load;
            Shown += Preferences_Shown;
            Resize += Preferences_Resize;
            MouseMove += Preferences_MouseMove;
            MouseDown += Preferences_MouseDown;
            ResumeLayout(false);
        }

        /// <summary>The window with this caption among the program's own forms, else 0 (other programs' windows are out of reach).</summary>
        private static int FindWindow(string className, string windowName)
        {
            // Matches on caption alone (className is not used) and returns the first matching form
            // in Application.OpenForms order.
            foreach (Form form in Application.OpenForms)
                if (form.Text == windowName)
                    return (int)form.Handle;
            return 0;
        }

        private static bool SetForegroundWindow(int hWnd)
        {
            // A handle that is not a form of this program gives false.
            Form form = Control.FromHandle((IntPtr)hWnd) as Form;
            if (form == null)
                return false;
            form.Activate();
            return true;
        }

        /// <summary>0 hides the window; any other command shows it.</summary>
        private static bool ShowWindow(int hWnd, int nCmdShow)
        {
            Control control = Control.FromHandle((IntPtr)hWnd);
            if (control == null)
                return false;
            // Any nonzero command shows the control, whatever its value.
            control.Visible = nCmdShow != 0;
            return true;
        }

        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll")]
        private static extern int CallWindowProc(int lpPrevWndFunc, int hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// The pipe to the sync engine: the sender for the tray's TBIPC commands, and a listener
        /// thread that hands each line the engine writes to pipeSyncListner_DataReceived.
        /// </summary>
        private void InitializeSync()
        {
            try
            {
                pipeSyncSender = new CSNamedPipeClient.NativeNamedPipeClient();
                strSyncConfigFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                // Shared by the listener thread and the Disposed handler, so disposal closes
                // whichever instance is waiting at that moment.
                NamedPipeServerStream server = null;
                // The tray's end ends the listener: the pipe it waits on is closed.
                Disposed += (sender, e) => server?.Dispose();
                // A background thread, so it never keeps the process alive.
                pipeSyncListener = new Thread(() =>
                {
                    try
                    {
                        // The next instance of the pipe waits before the one read is closed, so that a
                        // message the engine sends meanwhile is taken and not dropped with it.
                        server = new NamedPipeServerStream(CSNamedPipeClient.NativeNamedPipeClient.TrayPipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
                        // IsDisposed is checked only between connections; a wait cut short by
                        // disposal throws and ends the loop through the catch.
                        while (!IsDisposed)
                        {
                            NamedPipeServerStream connected = server;
                            // Blocks until the engine connects.
                            connected.WaitForConnection();
                            server = new NamedPipeServerStream(CSNamedPipeClient.NativeNamedPipeClient.TrayPipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
                            // Each connection is read line by line until the engine closes its
                            // end. The handler runs on this listener thread, not on the UI thread.
                            using (StreamReader reader = new StreamReader(connected))
                            {
                                string line;
                                while ((line = reader.ReadLine()) != null)
                                    pipeSyncListner_DataReceived(line);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions after disposal come from closing the pipe and are not logged.
                        // Either way the thread ends and is not restarted.
                        if (!IsDisposed)
                            objUtil.Write_Trace("Error in sync pipe listener: " + ex.Message);
                    }
                }) { IsBackground = true };
                pipeSyncListener.Start();
            }
            catch (Exception ex)
            {
                // Set-up errors are only logged; the tray keeps running without the pipe.
                objUtil.Write_Trace("Error in InitializeSync: " + ex.Message);
            }
        }

        /// <summary>
        /// Flips the sync pause state in the engine's configuration (PauseSync, which the menu shows); the
        /// engine reads it, answers 1063 (paused) or 1061 (resumed) and keeps its own state in IsPaused.
        /// </summary>
        private void PauseResumeSync()
        {
            try
            {
                bIsSyncPaused = !bIsSyncPaused;
                // The flag is stored as "True" or "False".
                UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.PauseSync, bIsSyncPaused.ToString());
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in PauseResumeSync: " + ex.Message);
            }
        }

        /// <summary>While a job or sync runs, the tray icon alternates between the normal and the disabled icon.</summary>
        private void iconAnimator_Tick(object sender, EventArgs e)
        {
            iconFrame++;
            // Odd frames show the disabled icon and even frames the normal one, each for one 300
            // ms tick.
            notifyIconTray.Icon = iconFrame % 2 == 0 ? trayIcon : trayIcon_dis;
        }
    }
}
