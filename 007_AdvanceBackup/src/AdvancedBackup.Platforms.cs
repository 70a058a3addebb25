/*
 * Drives the platform tiles on the advanced backup home screen and the launch of each platform's
 * backup or restore control. A click handler first checks whether the service is stopped and, if
 * so, asks subscribers to stop polling. It then usually verifies that the platform's component
 * files sit next to the executable. Next it rewires the platform control's events to relay
 * handlers here, sets the mode from the clicked button and calls Launch. On success it shows that
 * control and raises navigation with a header; otherwise it returns to the home screen. Relay
 * handlers forward child events to this control's own subscribers, and panel helpers reset tile
 * hover state and button layout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AdvanceBackup.Exchange;
using AdvanceBackup.Oracle;
using AdvanceBackup.SharePoint;
using AdvanceBackup.SQLServer;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;
using AdvanceBackup.SystemState;
using AdvanceBackup.HyperV;
using AdvanceBackup.VMWare;
using AdvanceBackup.Office365;

namespace AdvanceBackup
{
    public partial class AdvancedBackup : System.Windows.Forms.UserControl
	{
		#region Events

		/// <summary>
		/// Custom accessors route subscriptions into the private delegate field
		/// evVersionInfoVisibleChanged. That field is what the click handlers and
		/// Control_VersionInfoVisibleChanged invoke, so anything added here receives both direct
		/// and relayed notifications.
		/// </summary>
		public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged
		{
			add { evVersionInfoVisibleChanged += value; }
			remove { evVersionInfoVisibleChanged -= value; }
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// One handler serves both the system state backup and restore buttons; which button raised
		/// the click decides the mode passed to Launch.
		/// </summary>
		private void btnSysStateBackupRestore_Click(object sender, EventArgs e)
		{
			try
			{
                // When the service is stopped, nothing is launched and the screen is left as it
                // is. Subscribers to evStopServicesPolling are told to stop polling, if there are
                // any.
                if (Util.IsServiceStopped())
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling.Invoke(this, new EventArgs());
                    }
                    return;
                }

                // CheckForAdvanceComponents has already traced the missing file and shown a
                // message box, so this only needs to return.
                if (!CheckForAdvanceComponents(BackupSetType.SystemState))
                {
                    return;
                }

                // The clicked button is disabled while Launch runs. If the sender is not a Button,
                // btn stays null and no enabling or disabling happens later.
                Button btn = null;
                if (sender is Button)
				{
                    btn = sender as Button;
					btn.Enabled = false;
				}

				// Any sender other than the backup button, including the restore button, is
				// treated as a restore request.
				bool isBackup = sender.Equals(btnSysStateBackup_AdvBkpfrm);
                CurrentScreen = isBackup ? AdvanceScreen.SysStateBackup : AdvanceScreen.SysStateRestore;

				// Each handler is removed before it is added, so every handler stays subscribed
				// exactly once however often the tile is clicked. Without the removals, each click
				// would add another copy and scheduler or version events would run the same
				// handler several times. Removing a handler that is not attached does nothing in
				// C#.
				systemStateControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
				systemStateControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
				systemStateControl1.VersionInfoVisibleChanged -= Control_VersionInfoVisibleChanged;
				systemStateControl1.LaunchSchedulerScreen += new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
				systemStateControl1.RefreshSchedulerScreen += new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
				systemStateControl1.VersionInfoVisibleChanged += Control_VersionInfoVisibleChanged;
                // Assigned before Launch so the details are already in place when Launch runs.
                systemStateControl1.ApplicationDetails = this.ApplicationDetails;

				// When Launch returns false, the home screen is shown instead of the platform
				// control, and navigation is not raised.
				if (systemStateControl1.Launch(isBackup, IsFromLocalBackup))
				{
                    ShowControl(ControlNames.SystemStateControl);
					// The home panel is hidden and navigation raised only when
					// evNavigateOptionsTab has a subscriber. Without one, the platform control is
					// shown but pnlHomeScreen's visibility is left untouched.
					if (evNavigateOptionsTab != null)
					{
						pnlHomeScreen.Visible = false;
						strResourceValue = LocalizationUtility.GetLocalizationString("SYS_STATE_BKP_RST");
						// If the localization lookup returns null or an empty string, the fixed
						// English header is used instead.
						strResourceValue = String.IsNullOrEmpty(strResourceValue) ? "System state backup / restore" : strResourceValue;

						evNavigateOptionsTab.Invoke(new NavigationEventArgs { FromHomeScreen = true, HeaderText = strResourceValue });

					}
				}
				else
                    ShowControl(ControlNames.HomeScreen);
				if (btn != null)
				{
					btn.Enabled = true;
				}

                // Raised with false after every launch attempt, whether Launch succeeded or not.
                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
			}
			catch (Exception eX)
			{
                // Exceptions are written to the trace and not rethrown, so a failed click leaves
                // the user on whatever screen was showing.
                Util utl = new Util(Util.GetLocalPath(), Application.StartupPath);
				utl.Write_Trace("Error in AdvancedBackup.btnSysStateBackupRestore_Click: " + eX.Message.ToString());
			}
		}

        /// <summary>
        /// Forwards a child platform control's version-info change with the child as sender and its
        /// original args. The click handlers, by contrast, pass this control as sender. Any
        /// exception from a subscriber is swallowed.
        /// </summary>
        private void Control_VersionInfoVisibleChanged(object sender, VersionInfoArgs e)
        {
            try
            {
                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(sender, e);
                }
            }
            catch
            {
            }
        }

		/// <summary>
		/// A hover over a label inside a tile is forwarded to the panel hover handler with the
		/// label's parent panel as sender, so the tile reacts as if the pointer were on the panel
		/// itself. If the label's parent is not a Panel, nothing happens.
		/// </summary>
		private void labelMouseHover(object sender, EventArgs e)
		{
			try
			{
				if (sender is Label)
				{
					Label lblSender = sender as Label;
					if (lblSender != null && lblSender.Parent is Panel)
					{
						pnlAdvBackupMouseHover(lblSender.Parent, null);
					}

				}
			}
			catch
			{
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Asks the platform controls in a fixed order whether a restore is running and reports
		/// only the first one found. For example, if both the Oracle and VMware controls are
		/// restoring, the message names "Oracle". Returns true after showing the message, false
		/// when no restore is running, and also false if any check throws.
		/// </summary>
		private bool CheckIsRestoreInProgress()
		{
			try
			{
				string restorePart = string.Empty;
				if (sqlServerControl.IsRestoreInProgress)
					restorePart = "SQL";
				else if (exchangeServerControl.IsRestoreInProgress)
					restorePart = "Exchange";
				else if (oracleServerControl1.IsRestoreInProgress)
					restorePart = "Oracle";
                else if (exchBrickControl1.IsRestoreInProgress)
                    restorePart = "Exchange Brick Level";
                else if (sharePointControl1.IsRestoreInProgress)
                    restorePart = "SharePoint";
                else if (systemStateControl1.IsRestoreInProgress)
                    restorePart = "System State";
                else if (hyperVControl1.IsRestoreInProgress)
                    restorePart = "Hyper-V";
                else if (vMwareControl1.IsRestoreInProgress)
                    restorePart = "VMware";
                else if (office365Control1.IsRestoreInProgress)
                    restorePart = "Office 365";
                
				
				// An empty restorePart means none of the controls reported a restore, so no
				// message is shown.
				if (!string.IsNullOrEmpty(restorePart))
				{
                    MessageBoxForm.Show(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_TAB_RESTORE_PROGRESS"), restorePart));
					return true;
				}
				return false;

			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// Returns every tile to its idle look: a fixed background colour, backup and restore
		/// buttons hidden, and description labels shown. The system state tile has a single
		/// description label, while the others have two. Exceptions are ignored, so a failure part
		/// way leaves later tiles unchanged.
		/// </summary>
		private void DefaultPanelSettings()
		{
			try
			{
				//SQL Server 
				pnlSQLServer.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
				btnSQLBackup_AdvBkpfrm.Hide();
				btnSQLRestore_AdvBkpfrm.Hide();
				lblSQLDesc1.Show();
				lblSQLDesc2.Show();

				//Exchange
				pnlExchServer.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
				btnExchBackup_AdvBkpfrm.Hide();
				btnExchRestore_AdvBkpfrm.Hide();
				lblExchDesc1.Show();
				lblExchDesc2.Show();

                //SharePoint
                pnlSharePtServer.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
                btnSharePtBackup_AdvBkpfrm.Hide();
                btnSharePtRestore_AdvBkpfrm.Hide();
                lblSharePtDesc1.Show();
                lblSharePtDesc2.Show();

				//Exchange brick
				pnlExchBrick.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
				btnExchBrickBackup_AdvBkpfrm.Hide();
				btnExchBrickRestore_AdvBkpfrm.Hide();
				lblBrickDesc1.Show();
				lblBrickDesc2.Show();

				//Oracle
				pnlOracleServer.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
				btnOraclekBackup_AdvBkpfrm.Hide();
				btnOraclekRestore_AdvBkpfrm.Hide();
				lblOracleDesc1.Show();
				lblOracleDesc2.Show();

				//System State
				pnlSysState.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
				btnSysStateBackup_AdvBkpfrm.Hide();
				btnSysStateRestore_AdvBkpfrm.Hide();
				lblSysState.Show();

                //HyperV
                pnlHyperV.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
                btnHyperVBackup_AdvBkpfrm.Hide();
                btnHyperVRestore_AdvBkpfrm.Hide();
                lblHyperVDesc1.Show();
                lblHyperVDesc2.Show();

                //VMWare
                pnlVMWare.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
                btnVMWareBackup_AdvBkpfrm.Hide();
                btnVMWareRestore_AdvBkpfrm.Hide();
                lblVMWareDesc1.Show();
                lblVMWareDesc2.Show();


                //Office365
                pnlOffice365.BackColor = System.Drawing.Color.FromArgb(217, 233, 242);
                btnOffice365Backup_AdvBkpfrm.Hide();
                btnOffice365Restore_AdvBkpfrm.Hide();
                lblOffice365Desc1.Show();
                lblOffice365Desc2.Show();

                // Clearing strMouseHoverPanel records that no tile is currently under the pointer.
                strMouseHoverPanel = string.Empty;
			}
			catch
			{
			}
		}

      

		/// <summary>
		/// Builds the list of files required for the given backup set type and checks each one in
		/// the application startup folder. It stops at the first missing file, traces it, shows a
		/// message naming it and returns false. Types not listed in the switch produce an empty
		/// list and return true. Any exception is traced and also returns false.
		/// </summary>
		private bool CheckForAdvanceComponents(BackupSetType bkpsetType)
		{
            // Created outside the try so the catch block can use the same instance to write the
            // trace.
            Util utl = new Util(Util.GetLocalPath(), Application.StartupPath);

			List<string> lstadvComp;
			try
			{
				lstadvComp = new List<string>();
				switch (bkpsetType)
				{
					case BackupSetType.SQLServer: //SQL
						lstadvComp.AddRange(new string[]{
							"SQLSrvBackup.dll",
							IB_ID_SQLBACKUPEXE,
							IB_ID_SQLDBLISTEXE
						});
						break;
					case BackupSetType.Oracle: //Oracle
						lstadvComp.AddRange(new string[]{
							"OracleLib.dll"
						});
						break;
					case BackupSetType.SharePoint: //SharePoint
						lstadvComp.AddRange(new string[]{
							"SharepointLib.dll",
							IB_ID_SHAREPOINTEXE
						});
						break;
					case BackupSetType.Exchange: //Exchange
						lstadvComp.AddRange(new string[]{
							"ExchangeAPI.dll",
							"ExchangeAPI64.dll",
							"ExchangeRestore.dll",
							"ExchangeRestore64.dll",
							IB_ID_EXCHBKP64EXE,
							IB_ID_EXCHBKP2010EXE,
                            IB_ID_EXCHBKP2013EXE,
                            IB_ID_EXCHBKPEXE
						});
						break;
                    case BackupSetType.ExchBrick:
						lstadvComp.AddRange(new string[]{
							"Redemption.dll",
							"Interop.CDO.dll",
							"Interop.CDOEXM.dll",
                            IB_ID_EXCHBRICKEXE,
							ELMERA_BRIVEDOR_REGEXE
						});
						break;
                    case BackupSetType.SystemState:
						lstadvComp.AddRange(new string[]{
                            IB_ID_SYSTEMBKPEXE
						});
						break;
                    case BackupSetType.HyperV:
                        lstadvComp.AddRange(new string[]{
                            "HyperVBackup.exe"
                        });
                        break;
                    case BackupSetType.VMWare:
                        lstadvComp.AddRange(new string[]{
                            "VMWareBackup.exe"
                        });
                        break;
                    case BackupSetType.Office365:
                        lstadvComp.AddRange(new string[]{
                            "office365bkp.exe",
                            "office365lib.dll",
                            "DotNetZip.dll"
                        });
                        break;


					default:
						break;


				}
				foreach (string fileName in lstadvComp)
				{
					// The startup path and file name are joined with a backslash, so every listed
					// name is resolved relative to the executable's own folder.
					FileInfo fInfo = new FileInfo(Application.StartupPath + @"\" + fileName);
					if (!fInfo.Exists)
					{
						utl.Write_Trace(string.Format("Component '{0}' is missing.", fileName));
                        MessageBoxForm.Show(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_ADV_COMP_MISSING"), fileName));
						// Returning here means only the first missing file is reported; later
						// entries in the list are not checked.
						return false;
					}
				}

			}
			catch (Exception eX)
			{
				utl.Write_Trace(string.Format(@"CheckForAdvanceComponents. Reason : " + eX.ToString()));
				return false;
			}
			return true;
		}

        #endregion

        /// <summary>
        /// Follows the same sequence as the system state handler. It also relays the Hyper-V
        /// control's StopServicePolling event, and its header is a fixed English string rather than
        /// a localized one.
        /// </summary>
        private void btnHyperVBackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling.Invoke(this, new EventArgs());
                    }
                    return;
                }

                if (!CheckForAdvanceComponents(BackupSetType.HyperV))
                {
                    return;
                }

                Button btn = null;
                if (sender is Button)
                {
                    btn = sender as Button;
                    btn.Enabled = false;
                }

                bool isBackup = sender.Equals(btnHyperVBackup_AdvBkpfrm);
                CurrentScreen = isBackup ? AdvanceScreen.HyperVBackup : AdvanceScreen.HyperVRestore;
                // Remove-then-add again keeps one subscription per handler, now including
                // StopServicePolling, across repeated clicks.
                hyperVControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                hyperVControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                hyperVControl1.VersionInfoVisibleChanged -= Control_VersionInfoVisibleChanged;
                hyperVControl1.StopServicePolling -= Control1_StopServicePolling;
                hyperVControl1.LaunchSchedulerScreen += new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                hyperVControl1.RefreshSchedulerScreen += new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                hyperVControl1.VersionInfoVisibleChanged += Control_VersionInfoVisibleChanged;
                hyperVControl1.StopServicePolling += Control1_StopServicePolling;
                hyperVControl1.ApplicationDetails = this.ApplicationDetails;

                // IsFromLocalBackup is passed through unchanged, as in the other handlers, so the
                // launch source is decided by this control's state, not by the tile.
                if (hyperVControl1.Launch(isBackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.HyperVControl);
                    if (evNavigateOptionsTab != null)
                    {
                        pnlHomeScreen.Visible = false;
                        HeaderText = "Hyper-V backup / restore";
                        evNavigateOptionsTab.Invoke(new NavigationEventArgs { FromHomeScreen = true, HeaderText = HeaderText });

                    }
                }
                else
                    ShowControl(ControlNames.HomeScreen);
                if (btn != null)
                {
                    btn.Enabled = true;
                }

                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception eX)
            {
                Util utl = new Util(Util.GetLocalPath(), Application.StartupPath);
                utl.Write_Trace("Error in AdvancedBackup.btnHyperVBackupRestore_Click: " + eX.Message.ToString());
            }

        }

		#region Methods

		/// <summary>
		/// Computes the SQL buttons' position once and copies it to every other tile, which relies
		/// on all tiles having the SQL panel's size. For example, with a 300×120 panel and an
		/// 80-pixel button, backup sits at X = 150 − 80 − 10 = 60, Y = 60.
		/// </summary>
		private void AlignBkpRstButtons()
		{
			try
			{
				btnSQLBackup_AdvBkpfrm.Location = new Point(pnlSQLServer.Width / 2 - btnSQLBackup_AdvBkpfrm.Width - 10, pnlSQLServer.Height / 2);
				// Restore starts 10 pixels right of the backup button's right edge on the same
				// row. Continuing the example, backup's Right is 140, so restore sits at X = 150,
				// just right of the panel's centre line.
				btnSQLRestore_AdvBkpfrm.Location = new Point(btnSQLBackup_AdvBkpfrm.Right + 10, btnSQLBackup_AdvBkpfrm.Top);
				btnExchBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
				btnExchRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnSharePtBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnSharePtRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

				btnExchBrickBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
				btnExchBrickRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

				btnOraclekBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
				btnOraclekRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

				btnSysStateBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
				btnSysStateRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnHyperVBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnHyperVRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnVMWareBackup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnVMWareRestore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

                btnOffice365Backup_AdvBkpfrm.Location = btnSQLBackup_AdvBkpfrm.Location;
                btnOffice365Restore_AdvBkpfrm.Location = btnSQLRestore_AdvBkpfrm.Location;

			}
			catch
			{

			}
		}

		/// <summary>
		/// Forces a repaint of the scrolled panel. If the sender is not a Panel, the as-cast gives
		/// null and the resulting exception is swallowed.
		/// </summary>
		private void AllPanels_Scroll(object sender, ScrollEventArgs e)
		{
			try
			{
				(sender as Panel).Invalidate();
			}
			catch
			{

			}
		}

		#endregion

		/// <summary>
		/// Leaving the tile table returns every tile to its idle state, which also clears the
		/// hovered-panel marker.
		/// </summary>
		private void tbl_AdvBkpPnls_MouseLeave(object sender, EventArgs e)
		{
			DefaultPanelSettings();
		}

		/// <summary>
		/// Label alignment is re-run on every resize of the tile table.
		/// </summary>
		private void tbl_AdvBkpPnls_Resize(object sender, EventArgs e)
		{
			AlignLabels();
		}


        /// <summary>
        /// Follows the same stop-polling, rewire and launch sequence as the Hyper-V handler,
        /// without a CheckForAdvanceComponents call. The header is taken from the localization
        /// lookup exactly as returned.
        /// </summary>
        private void btnVMWareBackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling.Invoke(this, new EventArgs());
                    }
                    return;
                }


                Button btn = null;
                if (sender is Button)
                {
                    btn = sender as Button;
                    btn.Enabled = false;
                }

                // Any sender other than the VMware backup button is treated as a restore request.
                bool isBackup = sender.Equals(btnVMWareBackup_AdvBkpfrm);
                CurrentScreen = isBackup ? AdvanceScreen.VMwareBackup : AdvanceScreen.VMwareRestore;
                vMwareControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                vMwareControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                vMwareControl1.VersionInfoVisibleChanged -= Control_VersionInfoVisibleChanged;
                vMwareControl1.StopServicePolling -= Control1_StopServicePolling;
                vMwareControl1.LaunchSchedulerScreen += new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                vMwareControl1.RefreshSchedulerScreen += new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                vMwareControl1.VersionInfoVisibleChanged += Control_VersionInfoVisibleChanged;
                vMwareControl1.StopServicePolling += Control1_StopServicePolling;
                vMwareControl1.ApplicationDetails = this.ApplicationDetails;

                if (vMwareControl1.Launch(isBackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.VMwareControl);
                    if (evNavigateOptionsTab != null)
                    {
                        pnlHomeScreen.Visible = false;
                        HeaderText = LocalizationUtility.GetLocalizationString("VMWARE_BKP_RST");
                        evNavigateOptionsTab.Invoke(new NavigationEventArgs { FromHomeScreen = true, HeaderText = HeaderText });

                    }
                }
                else
                    ShowControl(ControlNames.HomeScreen);
                if (btn != null)
                {
                    btn.Enabled = true;
                }

                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception eX)
            {
                Util utl = new Util(Util.GetLocalPath(), Application.StartupPath);
                utl.Write_Trace("Error in AdvancedBackup.btnVMWareBackupRestore_Click: " + eX.Message.ToString());
            }
        }

        #region Event

        /// <summary>
        /// Relays a child control's stop-polling status to this control's StopServicePolling
        /// subscribers. It substitutes this control as sender but passes the same status args
        /// through.
        /// </summary>
        private void Control1_StopServicePolling(object sender, IDComponent.Utility.Util.StatusEventArgs e)
        {
            if (StopServicePolling != null)
            {
                StopServicePolling(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Like the Hyper-V handler, but it first verifies the Office 365 component files and sets
        /// a fixed English header.
        /// </summary>
        private void btnOffice365BackupRestore_Click(object sender, EventArgs e)
        {
            try
            {
                if (Util.IsServiceStopped())
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling.Invoke(this, new EventArgs());
                    }
                    return;
                }
                // Aborts when office365bkp.exe, office365lib.dll or DotNetZip.dll is missing from
                // the startup folder.
                if (!CheckForAdvanceComponents(BackupSetType.Office365))
                {
                    return;
                }

                Button btn = null;
                if (sender is Button)
                {
                    btn = sender as Button;
                    btn.Enabled = false;
                }

                bool isBackup = sender.Equals(btnOffice365Backup_AdvBkpfrm);
                CurrentScreen = isBackup ? AdvanceScreen.Office365Backup : AdvanceScreen.Office365Restore;
                office365Control1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                office365Control1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                office365Control1.VersionInfoVisibleChanged -= Control_VersionInfoVisibleChanged;
                office365Control1.StopServicePolling -= Control1_StopServicePolling;
                office365Control1.LaunchSchedulerScreen += new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                office365Control1.RefreshSchedulerScreen += new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                office365Control1.VersionInfoVisibleChanged += Control_VersionInfoVisibleChanged;
                office365Control1.StopServicePolling += Control1_StopServicePolling;
                office365Control1.ApplicationDetails = this.ApplicationDetails;

                // On a false return the home screen is shown again, and the button is re-enabled
                // below either way.
                if (office365Control1.Launch(isBackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.Office365Control);
                    if (evNavigateOptionsTab != null)
                    {
                        pnlHomeScreen.Visible = false;
                        HeaderText = "Office 365 Exchange Mailbox - Backup / Restore";
                        evNavigateOptionsTab.Invoke(new NavigationEventArgs { FromHomeScreen = true, HeaderText = HeaderText });

                    }
                }
                else
                    ShowControl(ControlNames.HomeScreen);
                if (btn != null)
                {
                    btn.Enabled = true;
                }

                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception eX)
            {
                Util utl = new Util(Util.GetLocalPath(), Application.StartupPath);
                utl.Write_Trace("Error in AdvancedBackup.btnOffice365BackupRestore_Click: " + eX.Message.ToString());
            }
        }

        /// <summary>
        /// Disposes the designer's components container only on an explicit dispose with a non-null
        /// container; the base class is disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
