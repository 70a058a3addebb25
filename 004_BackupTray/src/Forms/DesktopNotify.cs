/*
 * Shows the tray's pop-up for one run in one of three layouts. InitialPanelSettings picks the
 * parts to show through Shown, which records each in shownParts. Arrange then stacks only the
 * recorded parts, fits their heights to their text and places the form next to the taskbar. The
 * setters only change text, so SetErrorMessage and SetUserName must run before
 * InitialPanelSettings for Arrange to measure the right message. Closing the form or the auto-hide
 * timer hides it rather than disposing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BackupTray.Utility;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;

namespace BackupTray
{
    /// <summary>
    /// The tray's small pop-up by the taskbar, in the layout its mode asks for:
    /// "desktopnotification" (the last run's counters and the next-schedule text, hidden again
    /// after a while), "errornotification" (the error message, with the run's counters when it
    /// counted anything) and "status" (the next-schedule text and the sync progress). Each names
    /// the user and offers the upgrade when asked. Closing hides it, as the tray reuses it.
    /// </summary>
    public class DesktopNotify : Form
    {
        /// <summary>
        /// Inner labels are PopupWidth - 24 = 336 wide, leaving a 12 px margin on each side.
        /// </summary>
        private const int PopupWidth = 360;
        /// <summary>
        /// The hide timer's interval is PopupSeconds * 1000 = 30000 ms.
        /// </summary>
        private const int PopupSeconds = 30;
        private static readonly Color ErrorColor = Color.FromArgb(253, 236, 236);
        private static readonly Color WarningColor = Color.FromArgb(255, 244, 214);

        private IContainer components;
        private Label lblTitle;
        private Label lbl_Close;
        private Label lblUserName;
        private Label lblMessage;
        private Panel pnlCounters;
        private Label lblConsidered;
        private Label lblConsideredCount;
        private Label lblSyncedCaption;
        private Label lblSyncedCount;
        private Label lblBackedUp;
        private Label lblBackedUpCount;
        private Label lblFailed;
        private Label lblFailedCount;
        private Label lblNextTransfer;
        private Label lblSyncProgress;
        private LinkLabel lnkUpgrade;
        private Timer timerHide;

        /// <summary>The parts the layout shows (Visible reads false while the pop-up itself is hidden).</summary>
        private readonly HashSet<Control> shownParts = new HashSet<Control>();

        public ProgressType ProgressType { get; set; }

        public DesktopNotify()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.form_icon;
            // Replaces the title text set in InitializeComponent, so the title always shows
            // Util.ProductName.
            lblTitle.Text = Util.ProductName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the pop-up out for the mode. The quota message offers the upgrade; the flag marks a
        /// warning (the message on amber instead of red), and in the status layout an exceeded quota.
        /// </summary>
        public void InitialPanelSettings(string mode, long considered, long synced, long errors, long backedUp, string nextTransfer, bool quotaMessage, bool flag)
        {
            // Mode strings are compared exactly; any other mode hides the counters and the message
            // and never starts the timer.
            bool error = mode == "errornotification", status = mode == "status";
            // Stops any earlier countdown so a reused pop-up doesn't hide early; it is restarted
            // only at the end, with a fresh 30 s.
            timerHide.Stop();
            // "#,0" groups thousands by the current culture, e.g. 1234567 gives "1,234,567" under
            // en-US; 0 gives "0".
            lblConsideredCount.Text = considered.ToString("#,0");
            lblSyncedCount.Text = synced.ToString("#,0");
            lblBackedUpCount.Text = backedUp.ToString("#,0");
            lblFailedCount.Text = errors.ToString("#,0");
            // In the error layout the counters show only if some count is nonzero, e.g. all four 0
            // leaves the message alone.
            Shown(pnlCounters, mode == "desktopnotification" || (error && considered + synced + errors + backedUp > 0));
            // Only the status layout replaces the text; the error layout keeps whatever
            // SetErrorMessage put there.
            if (status && flag)
                lblMessage.Text = LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
            Shown(lblMessage, error || (status && flag));
            // The colour is set even when the message is hidden, so it is already right the next
            // time the message shows.
            lblMessage.BackColor = flag ? WarningColor : ErrorColor;
            lblNextTransfer.Text = nextTransfer ?? string.Empty;
            // A null or empty schedule text hides the line.
            Shown(lblNextTransfer, lblNextTransfer.Text.Length > 0);
            lblSyncProgress.Text = string.Empty;
            // Progress is cleared on every layout, so it shows only after a later
            // UpdateSyncProgress call.
            Shown(lblSyncProgress, false);
            Shown(lnkUpgrade, quotaMessage);
            Arrange();
            if (mode == "desktopnotification")
                timerHide.Start();
        }

        public void SetErrorMessage(string message)
        {
            lblMessage.Text = message;
        }

        public void SetUserName(string userName)
        {
            lblUserName.Text = userName;
        }

        /// <summary>The caption of the second counter: where the files that needed no transfer already are.</summary>
        public void SetSyncCaption(string caption)
        {
            lblSyncedCaption.Text = caption;
        }

        public void UpdateSyncProgress(string message)
        {
            lblSyncProgress.Text = message;
            Shown(lblSyncProgress, !string.IsNullOrEmpty(message));
            Arrange();
        }

        /// <summary>
        /// Records the intended visibility because a child's Visible reads false while the form is
        /// hidden, so Arrange cannot rely on it.
        /// </summary>
        private void Shown(Control part, bool shown)
        {
            part.Visible = shown;
            if (shown)
                shownParts.Add(part);
            else
                shownParts.Remove(part);
        }

        /// <summary>Stacks the shown parts, fits the height to them and places the pop-up by the taskbar.</summary>
        private void Arrange()
        {
            // The stack starts 8 px below the user name: the name's bottom is 34 + 18 = 52, so the
            // first part goes at 60.
            int y = lblUserName.Bottom + 8;
            foreach (Control part in new Control[] { lblMessage, pnlCounters, lblNextTransfer, lblSyncProgress, lnkUpgrade })
            {
                if (!shownParts.Contains(part))
                    continue;
                // Plain labels grow to their wrapped text height. LinkLabel derives from Label, so
                // it is excluded and keeps 18 px. For example, lblMessage (336 wide, padding 6)
                // wraps at 324 px and adds 12 px to the measured height.
                if (part is Label && !(part is LinkLabel))
                    part.Height = TextRenderer.MeasureText(part.Text, part.Font, new Size(part.Width - part.Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak).Height + part.Padding.Vertical;
                part.Top = y;
                y = part.Bottom + 8;
            }
            // The height is the last part's bottom + 8 + 4; with nothing shown it is 60 + 4 = 64.
            Size size = new Size(PopupWidth, y + 4);
            Taskbar tb = new Taskbar();
            // This is the bottom-taskbar case: right-aligned 5 px in from the screen edge and 5 px
            // above the bar. For example, a 1920-wide screen with the bar at Y 1040 puts a 360x200
            // pop-up at (1555, 835).
            Point place = new Point((tb.Size.Width - size.Width) - 5, (tb.Location.Y - size.Height) - 5);
            if (tb.Position == TaskbarPosition.Top)
                place = new Point((tb.Size.Width - size.Width) - 5, tb.Size.Height + 5);
            else if (tb.Position == TaskbarPosition.Right)
                place = new Point((tb.Location.X - size.Width) - 5, (tb.Size.Height - size.Height) - 5);
            else if (tb.Position == TaskbarPosition.Left)
                place = new Point(tb.Size.Width + 5, (tb.Size.Height - size.Height) - 5);
            Bounds = new Rectangle(place, size);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Draws a one-pixel gray frame, since the form has no border of its own.
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }

        private void lbl_Close_Click(object sender, EventArgs e)
        {
            timerHide.Stop();
            Hide();
        }

        private void timerHide_Tick(object sender, EventArgs e)
        {
            timerHide.Stop();
            Hide();
        }

        private void lnkUpgrade_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string link = ResourceDictionary.Resources.GetResource("UpgradeLink");
            // An empty resource opens nothing.
            if (link.Length > 0)
                Util.OpenLink(link);
        }

        private void DesktopNotify_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is turned into a hide; other close reasons, such as shutdown or
            // application exit, really close the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// Every label starts 18 px high with a transparent background; Arrange later resizes the
        /// plain labels it stacks.
        /// </summary>
        private static Label NewLabel(string name, string text, int x, int y, int width, Font font)
        {
            return new Label { Name = name, Text = text, Location = new Point(x, y), Size = new Size(width, 18), Font = font, BackColor = Color.Transparent };
        }

        /// <summary>
        /// The positions here are only starting points: Arrange resets the Top of every stacked
        /// part. The timer is added to components, so Dispose frees it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            Font regular = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            Font bold = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle = NewLabel("lblTitle", "BriveDor", 12, 10, 300, new Font("Arial", 16F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0))));
            this.lblTitle.ForeColor = Color.FromArgb(45, 80, 104);
            this.lblTitle.Height = 22;
            this.lbl_Close = NewLabel("lbl_Close", "X", PopupWidth - 24, 8, 16, bold);
            this.lbl_Close.Cursor = Cursors.Hand;
            this.lbl_Close.Click += new EventHandler(this.lbl_Close_Click);
            this.lblUserName = NewLabel("lblUserName", "user@mail.example", 12, 34, PopupWidth - 24, regular);
            this.lblMessage = NewLabel("lblMessage", string.Empty, 12, 60, PopupWidth - 24, regular);
            this.lblMessage.ForeColor = Color.FromArgb(125, 25, 25);
            this.lblMessage.Padding = new Padding(6);
            this.lblMessage.BackColor = ErrorColor;
            // 
            // pnlCounters: one row each, caption on the left and count on the right
            // 
            this.pnlCounters = new Panel { Name = "pnlCounters", Location = new Point(12, 60), Size = new Size(PopupWidth - 24, 88), BackColor = Color.Transparent };
            this.lblConsidered = NewLabel("lblConsidered", "Files considered for backup", 0, 0, 260, regular);
            this.lblConsideredCount = NewLabel("lblConsideredCount", "0", 260, 0, 76, bold);
            this.lblSyncedCaption = NewLabel("lblSyncedCaption", "Files already present in your account", 0, 22, 260, regular);
            this.lblSyncedCount = NewLabel("lblSyncedCount", "0", 260, 22, 76, bold);
            this.lblBackedUp = NewLabel("lblBackedUp", "Files backed up", 0, 44, 260, regular);
            this.lblBackedUpCount = NewLabel("lblBackedUpCount", "0", 260, 44, 76, bold);
            this.lblFailed = NewLabel("lblFailed", "Files failed", 0, 66, 260, regular);
            this.lblFailedCount = NewLabel("lblFailedCount", "0", 260, 66, 76, bold);
            foreach (Label count in new[] { lblConsideredCount, lblSyncedCount, lblBackedUpCount, lblFailedCount })
                count.TextAlign = ContentAlignment.MiddleRight;
            this.pnlCounters.Controls.AddRange(new Control[] { lblConsidered, lblConsideredCount, lblSyncedCaption, lblSyncedCount, lblBackedUp, lblBackedUpCount, lblFailed, lblFailedCount });
            this.lblNextTransfer = NewLabel("lblNextTransfer", string.Empty, 12, 150, PopupWidth - 24, regular);
            this.lblSyncProgress = NewLabel("lblSyncProgress", string.Empty, 12, 172, PopupWidth - 24, regular);
            this.lblSyncProgress.ForeColor = Color.FromArgb(0, 120, 60);
            this.lnkUpgrade = new LinkLabel { Name = "lnkUpgrade", Text = "Upgrade your account", Location = new Point(12, 194), Size = new Size(PopupWidth - 24, 18), Font = bold, BackColor = Color.Transparent };
            this.lnkUpgrade.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkUpgrade_LinkClicked);
            this.timerHide = new Timer(this.components) { Interval = PopupSeconds * 1000 };
            this.timerHide.Tick += new EventHandler(this.timerHide_Tick);
            // 
            // DesktopNotify
            // 
            this.SuspendLayout();
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.White;
            this.ClientSize = new Size(PopupWidth, 220);
            this.ControlBox = false;
            this.Controls.AddRange(new Control[] { lblTitle, lbl_Close, lblUserName, lblMessage, pnlCounters, lblNextTransfer, lblSyncProgress, lnkUpgrade });
            this.Font = regular;
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DesktopNotify";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "DesktopNotify";
            this.FormClosing += new FormClosingEventHandler(this.DesktopNotify_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
