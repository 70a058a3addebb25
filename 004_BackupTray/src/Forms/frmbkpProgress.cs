/*
 * A progress window driven by the tray's calls. UpdateProgressBar, called for each file, sets the
 * file name and the total percentage and starts the elapsed clock; SetProgressBarValue(0) stops
 * it. SetResetBkpProgressctl swaps the file-and-bar view for the status text, which sits at the
 * same spot. The pause button flips local state and raises PauseResUpdated. The sync link raises
 * SyncPauseUpdated and keeps no state of its own.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using IDComponent.Utility;
using UserControls.Utility;

namespace BackupTray
{
    /// <summary>
    /// The "Backup - Progress" window of the tray: the running job's kind (backup, restore, local
    /// backup), its current file and total percentage on a bar, or its status text, the transfer
    /// rate, the time since its first file and a pause / resume button; below, the sync's progress
    /// text with a link that pauses or resumes the sync. Closing it only hides it.
    /// </summary>
    public class frmbkpProgress : Form
    {
        public delegate void SyncPause();
        /// <summary>
        /// Carries no state; the subscriber decides whether this pauses or resumes.
        /// </summary>
        public event SyncPause SyncPauseUpdated;
        /// <summary>
        /// Raised after the local flip: "1" means now paused, "0" means now running.
        /// </summary>
        public event EventHandler<Util.StatusEventArgs> PauseResUpdated;
        public string UserName { get; set; }

        /// <summary>
        /// Kept so that RerenderWindow can restore the matching button caption.
        /// </summary>
        private bool paused;
        private DateTime jobStart;
        private Label lblTitle;
        private Label lblStatus;
        private Label lblFileName;
        private Label lblBandwidth;
        private Label lblElapsed;
        private Label lblSyncProgress;
        private LinkLabel lnkSyncPause;
        private UserControls.ProgressBar prgBackup;
        private UserControls.CustomButton btnPauseResume;
        private Timer tmrElapsed;

        public frmbkpProgress()
        {
            InitializeComponent();
            // Starts in the running state, so the button shows the pause caption.
            SetRestPauseStatus(false);
        }

        /// <summary>Runs or stops the clock of the job (started by its first file).</summary>
        public void EnableDisableTimer(bool enable)
        {
            // Only a fresh start resets jobStart, so the per-file calls while the clock runs don't
            // restart it.
            if (enable && !tmrElapsed.Enabled)
                jobStart = DateTime.Now;
            tmrElapsed.Enabled = enable;
        }

        public void SetBWValue(string value)
        {
            lblBandwidth.Text = value;
        }

        public void SetLablebox(string text)
        {
            lblStatus.Text = text;
        }

        /// <summary>The bar and its percentage; 0 (the job's stop) also stops the clock.</summary>
        public void SetProgressBarValue(int value)
        {
            prgBackup.Value = value;
            // The percentage text is read back from the bar so it matches the value the bar holds.
            prgBackup.ProgressText = prgBackup.Value + "%";
            // A stopped clock restarts from zero on the next file's UpdateProgressBar.
            if (value == 0)
                EnableDisableTimer(false);
        }

        /// <summary>True shows the file and the bar, false the status text in their place.</summary>
        public void SetResetBkpProgressctl(bool reset)
        {
            // lblFileName and lblStatus share position (15, 45), so only one of them is shown.
            lblFileName.Visible = prgBackup.Visible = reset;
            lblStatus.Visible = !reset;
        }

        public void SetRestPauseStatus(bool paused)
        {
            this.paused = paused;
            btnPauseResume.Text = LocalizationUtility.GetLocalizedMessage(paused ? "TT_RESUMESCHBACKUP" : "TT_PAUSESCHBACKUP");
        }

        public void SetTitle(string title)
        {
            lblTitle.Text = title;
        }

        /// <summary>One file's progress: its name and the job's total percentage.</summary>
        public void UpdateProgressBar(GlobalType.AttributeDetails details, int opType)
        {
            double percentage;
            // Parses with the invariant culture; text that fails to parse leaves 0. The cast below
            // truncates, e.g. "42.7" becomes 42.
            double.TryParse(details.fTotpercentage, NumberStyles.Float, CultureInfo.InvariantCulture, out percentage);
            lblFileName.Text = details.fName;
            prgBackup.Value = (int)percentage;
            prgBackup.ProgressText = prgBackup.Value + "%";
            EnableDisableTimer(true);
        }

        public void UpdateSyncProgress(string message)
        {
            lblSyncProgress.Text = message;
            // Null or empty text hides both the text and the pause link.
            lblSyncProgress.Visible = lnkSyncPause.Visible = !string.IsNullOrEmpty(message);
        }

        public void RerenderWindow()
        {
            LocalizationUtility.RenderControls(this);
            // Reapplies the button caption from the kept state after the controls are localized
            // again.
            SetRestPauseStatus(paused);
        }

        private void btnPauseResume_Click(object sender, EventArgs e)
        {
            SetRestPauseStatus(!paused);
            // paused is already flipped, so the argument reflects the new state.
            PauseResUpdated?.Invoke(this, new Util.StatusEventArgs(paused ? "1" : "0"));
        }

        private void lnkSyncPause_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            SyncPauseUpdated?.Invoke();
        }

        private void tmrElapsed_Tick(object sender, EventArgs e)
        {
            // hh shows only the hours part of the TimeSpan, e.g. 1 h 2 min 3 s gives "01:02:03";
            // whole days are not shown.
            lblElapsed.Text = (DateTime.Now - jobStart).ToString(@"hh\:mm\:ss");
        }

        private void frmbkpProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close becomes a hide; other close reasons close the window.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblStatus = new Label();
            this.lblFileName = new Label();
            this.prgBackup = new UserControls.ProgressBar();
            this.lblBandwidth = new Label();
            this.lblElapsed = new Label();
            this.btnPauseResume = new UserControls.CustomButton();
            this.lblSyncProgress = new Label();
            this.lnkSyncPause = new LinkLabel();
            this.tmrElapsed = new Timer();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("Arial", 16F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(45, 80, 104);
            this.lblTitle.Location = new Point(15, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(390, 22);
            this.lblTitle.Text = "Backup";
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new Point(15, 45);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(390, 40);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.Location = new Point(15, 45);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new Size(390, 18);
            this.lblFileName.Visible = false;
            // 
            // prgBackup
            // 
            this.prgBackup.Font = new Font("Arial", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.prgBackup.Location = new Point(15, 67);
            this.prgBackup.Name = "prgBackup";
            this.prgBackup.ProgressText = "0%";
            this.prgBackup.ProgressTextLocation = new Point(180, 2);
            this.prgBackup.Size = new Size(390, 18);
            this.prgBackup.Visible = false;
            // 
            // lblBandwidth
            // 
            this.lblBandwidth.Location = new Point(15, 95);
            this.lblBandwidth.Name = "lblBandwidth";
            this.lblBandwidth.Size = new Size(190, 18);
            // 
            // lblElapsed
            // 
            this.lblElapsed.Location = new Point(215, 95);
            this.lblElapsed.Name = "lblElapsed";
            this.lblElapsed.Size = new Size(190, 18);
            this.lblElapsed.TextAlign = ContentAlignment.TopRight;
            // 
            // btnPauseResume
            // 
            this.btnPauseResume.Cursor = Cursors.Hand;
            this.btnPauseResume.CornerRadius.All = 4;
            this.btnPauseResume.CustomStyle.NormalColor = Color.FromArgb(0, 122, 204);
            this.btnPauseResume.CustomStyle.SelectionColor = Color.FromArgb(0, 100, 170);
            this.btnPauseResume.CustomStyle.ClickColor = Color.FromArgb(0, 80, 140);
            this.btnPauseResume.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
            this.btnPauseResume.Location = new Point(215, 120);
            this.btnPauseResume.Name = "btnPauseResume";
            this.btnPauseResume.Size = new Size(190, 26);
            this.btnPauseResume.Click += new EventHandler(this.btnPauseResume_Click);
            // 
            // lblSyncProgress
            // 
            this.lblSyncProgress.AutoEllipsis = true;
            this.lblSyncProgress.Location = new Point(15, 160);
            this.lblSyncProgress.Name = "lblSyncProgress";
            this.lblSyncProgress.Size = new Size(290, 18);
            this.lblSyncProgress.Visible = false;
            // 
            // lnkSyncPause
            // 
            this.lnkSyncPause.Location = new Point(305, 160);
            this.lnkSyncPause.Name = "lnkSyncPause";
            this.lnkSyncPause.Size = new Size(100, 18);
            this.lnkSyncPause.Text = "Pause / resume";
            this.lnkSyncPause.TextAlign = ContentAlignment.TopRight;
            this.lnkSyncPause.Visible = false;
            this.lnkSyncPause.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSyncPause_LinkClicked);
            // 
            // tmrElapsed
            // 
            this.tmrElapsed.Interval = 1000;
            this.tmrElapsed.Tick += new EventHandler(this.tmrElapsed_Tick);
            // 
            // frmbkpProgress
            // 
            this.BackColor = Color.White;
            this.ClientSize = new Size(420, 190);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblFileName);
            this.Controls.Add(this.prgBackup);
            this.Controls.Add(this.lblBandwidth);
            this.Controls.Add(this.lblElapsed);
            this.Controls.Add(this.btnPauseResume);
            this.Controls.Add(this.lblSyncProgress);
            this.Controls.Add(this.lnkSyncPause);
            this.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmbkpProgress";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Backup - Progress";
            this.FormClosing += new FormClosingEventHandler(this.frmbkpProgress_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
