/*
 * Builds the advanced-backup tab and wires the AdvancedBackup control's events to the host form.
 * Navigation updates the header and back link, and a saved set opens the single-schedule tab.
 * Deleting a set reloads the schedule list, and the service and version events share one status
 * label. It depends on the constructor in Program.cs setting account and building both schedule
 * tabs first, because the handlers use oneSchedule, allSchedules and the tab named "schedule".
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AdvanceBackup;
using IDComponent.Utility;
using UserControls;

namespace ControlsExample
{
    /// <summary>
    /// The host's part of the advanced-backup screen: it hands the screen the account and folders,
    /// shows its header with a back link, opens the schedule tab for a set a page saved, reloads
    /// the schedules after a set is deleted, and shows the screen's service and version notices.
    /// </summary>
    public partial class ExampleForm
    {
        /// <summary>
        /// Assigned by SchedulePage and read by the handlers below when their events fire.
        /// </summary>
        private SchControl oneSchedule, allSchedules;
        internal AdvancedBackup Advanced { get; private set; }
        internal Label AdvancedHeader { get; } = new Label { Name = "lblAdvHeader", AutoSize = true, Font = new Font("Arial", 14f, GraphicsUnit.Pixel), Location = new Point(5, 8) };
        internal Label AdvancedStatus { get; } = new Label { Name = "lblAdvStatus", AutoSize = true, Location = new Point(530, 10) };
        internal LinkLabel AdvancedBack { get; } = new LinkLabel { Name = "lnkAdvBack", Text = "< Back", AutoSize = true, Visible = false, Location = new Point(460, 10) };

        private TabPage AdvancedPage(TabControl tabs)
        {
            TabPage tab = new TabPage("Advanced backup") { Name = "advanced" };
            Advanced = new AdvancedBackup
            {
                Dock = DockStyle.Fill,
                ApplicationDetails = new AppDetails { AppDataPath = Util.GetLocalPath(), ExePath = Application.StartupPath + "\\", UserName = account },
            };
            AdvancedHeader.Text = "Advanced backup / restore";
            Advanced.Navigated += e =>
            {
                AdvancedHeader.Text = e.HeaderText;
                // The back link shows only when the screen was reached from its home screen.
                AdvancedBack.Visible = e.FromHomeScreen;
            };
            AdvancedBack.LinkClicked += (s, e) =>
            {
                // A click during a restore does nothing, so the screen of a running restore is not
                // reset.
                if (!Advanced.IsRestoreInProgress)
                    Advanced.ResetControls();
            };
            Advanced.LaunchSchedulerScreen += e =>
            {
                oneSchedule.CurrentBackupsetName = e.BackupSet;
                oneSchedule.ReadSchData(true, false);
                oneSchedule.AddBackupsetToSchCmbbox(e.BackupSet);
                tabs.SelectedTab = tabs.TabPages["schedule"];
            };
            Advanced.RefreshSchedulerScreen += () => allSchedules.ReadSchData(false, true);
            // The version notice and the service-wait notice write the same label, so whichever
            // event came last sets its text; any status other than "1" clears it.
            Advanced.VersionInfoVisibleChanged += (s, e) => AdvancedStatus.Text = e.Visible ? "BriveDor " + Application.ProductVersion : string.Empty;
            Advanced.StopServicePolling += (s, e) => AdvancedStatus.Text = e.Status == "1" ? "Waiting for the service..." : string.Empty;
            Advanced.HandleServiceStopped += (s, e) => MessageBoxForm.Show("The BriveDor service is not running. Start it and try again.");
            Panel top = new Panel { Dock = DockStyle.Top, Height = 34 };
            top.Controls.AddRange(new Control[] { AdvancedHeader, AdvancedBack, AdvancedStatus });
            tab.Controls.Add(Advanced);
            // The top panel is added after the filling control, so it sits further back in the
            // z-order and is docked first, taking its 34-pixel strip before Advanced fills the
            // rest.
            tab.Controls.Add(top);
            return tab;
        }
    }
}
