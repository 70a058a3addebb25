/*
 * Builds the home screen of the server-application backup area, where each panel stands for one
 * workload: SQL Server, Exchange, SharePoint, Exchange brick level, Oracle, System State, Hyper-V,
 * VMware and Office 365. The load handler fills every title and description label from localized
 * strings, with English fallbacks, then sizes and stacks the labels and shows the home screen.
 * Hovering over a panel, or over one of its description labels, highlights that panel, swaps its
 * descriptions for backup and restore buttons and records the panel name in strMouseHoverPanel.
 * Each click handler follows the same sequence: check the service, check the components, wire this
 * control's handlers to the child control, set CurrentScreen, call Launch, then either navigate to
 * the child control or fall back to the home screen. The field strResourceValue is shared scratch
 * space for every localized lookup in the class.
 */
#region "NameSpaces

using System;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;
#endregion

namespace AdvanceBackup
{
    public partial class AdvancedBackup : UserControl
    {
        #region Events Initialization

        /// <summary>
        /// Runs once when the control loads: sets all title fonts, fills each label's text, calls
        /// AlignLabels and finally shows the home screen. Everything sits in one try block, so an
        /// exception part way through silently skips the remaining labels, the layout pass and
        /// ShowControl.
        /// </summary>
        private void AdvancedBackup_Load(object sender, EventArgs e)
        {
            try
            {
                //Set resources

                Font l_objfont = new Font("Arial", 20f, GraphicsUnit.Pixel);

                // A chained assignment evaluates right to left and gives every label the same Font
                // instance, so the three lines together style the nine titles identically.
                lblSQLTitle.Font = lblBrickTitle.Font = lblOracleTitle.Font = l_objfont;
                lblHyperVTitle.Font = lblExchTitle.Font = lblSharePtTitle.Font = l_objfont;
                lblSyaStateTitle.Font = lblVMWareTitle.Font = lblOffice365Title.Font = l_objfont;

                // Each label uses the same pattern: look up a key, and if the result is null or
                // empty fall back to a hard-coded English string. strResourceValue is overwritten
                // every time, so its value only matters between the lookup and the assignment that
                // follows.
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SQL_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MS SQL Server" : strResourceValue;
                this.lblSQLTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SQL_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore without interrupting database services." : strResourceValue;
                this.lblSQLDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SQL_PNL_MSG2");
                // The fallback text contains line-break characters that split it over two lines
                // inside the label. This is why label heights are recalculated from their text
                // later rather than kept at designer size.
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Supports full and transaction log style backup using \n\rSQL Server API technology." : strResourceValue;
                this.lblSQLDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_EXCH_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MS Exchange Server" : strResourceValue;
                this.lblExchTitle.Text = strResourceValue;

                // The Exchange, Oracle, Hyper-V and VMware description keys have no MSG_ADVBKP_
                // prefix, so translations must use exactly these key names or the English fallback
                // is shown.
                strResourceValue = LocalizationUtility.GetLocalizationString("EXCH_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore the Mailbox / Public Folder Stores \n\r(Storage Groups / Databases)." : strResourceValue;
                this.lblExchDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("EXCH_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Supports Exchange Server disaster recovery." : strResourceValue;
                this.lblExchDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SHAREPOINT_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MS SharePoint Server" : strResourceValue;
                this.lblSharePtTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SHAREPOINT_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup entire sites or a specific site." : strResourceValue;
                this.lblSharePtDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SHAREPOINT_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Restore site collections, individual sites, documents, \n\rlists, contacts etc." : strResourceValue;
                this.lblSharePtDesc2.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_BRICK_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Exchange Brick Level" : strResourceValue;
                this.lblBrickTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_BRICK_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore individual Mailboxes without \n\rinterrupting the running MS Exchange Server services." : strResourceValue;
                this.lblBrickDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_BRICK_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Perform granular recovery." : strResourceValue;
                this.lblBrickDesc2.Text = strResourceValue;

                // The fallback for this title is the key string itself, so the label shows the key
                // text when no translation is found.
                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_ORACLE_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "MSG_ADVBKP_ORACLE_PNL_HEADER" : strResourceValue;
                this.lblOracleTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("ORACLE_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup Oracle Server databases without \n\rinterrupting Oracle Server services." : strResourceValue;
                this.lblOracleDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("ORACLE_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Supports complete and incomplete recovery." : strResourceValue;
                this.lblOracleDesc2.Text = strResourceValue;

                // The System State title is assigned as a fixed literal, with no localization
                // lookup.
                strResourceValue = "System State";
                this.lblSyaStateTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_SYSSTATE_PNL_MSG");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup critical System State components like \n\rboot file, COM+ CLASS registration database, \n\rregistry, active directory, system volume etc." : strResourceValue;
                this.lblSysState.Text = strResourceValue;
                // The height is sized straight after the text is set; AlignLabels recalculates it
                // again below.
                this.lblSysState.Height = CalcLabelHeight(lblSysState);

                strResourceValue = LocalizationUtility.GetLocalizationString("MSG_ADVBKP_HYPERV_PNL_HEADER");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Hyper - V" : strResourceValue;
                this.lblHyperVTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("HYPERV_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore Hyper-V environments of any size." : strResourceValue;
                this.lblHyperVDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("HYPERV_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Recover entire Hyper-V virtual machines (VMs) or \n\rindividual files and application items." : strResourceValue;
                this.lblHyperVDesc2.Text = strResourceValue;

                // Setting Empty and then testing IsNullOrEmpty always selects the literal, so the
                // VMware title is "VMware" in every language.
                strResourceValue = string.Empty;
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "VMware" : strResourceValue;
                this.lblVMWareTitle.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("VMWARE_PNL_MSG1");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Backup / restore ESXi virtual machine of any size." : strResourceValue;
                this.lblVMWareDesc1.Text = strResourceValue;

                strResourceValue = LocalizationUtility.GetLocalizationString("VMWARE_PNL_MSG2");
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Recover VMware virtual machines(VMs)." : strResourceValue;
                this.lblVMWareDesc2.Text = strResourceValue;

                // o365
                strResourceValue = string.Empty;
                // Like the VMware title, this test always takes the literal, so the Office 365
                // title is never localized.
                strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Office 365" : strResourceValue;
                this.lblOffice365Title.Text = strResourceValue;
                // Both Office 365 descriptions are assigned directly as English text, without any
                // lookup.
                this.lblOffice365Desc1.Text = "Backup / restore mulitple mailbox(s) from Office 365 exchange mailbox";
                this.lblOffice365Desc2.Text = "Backup emails, calendars, contacts and tasks";

                // This must run after every text assignment above, because CalcLabelHeight sizes
                // each label from the text it currently holds.
                AlignLabels();

                //Shows the HomeScreen control.
                ShowControl(ControlNames.HomeScreen);
            }
            catch
            {
                #region do nothing
                #endregion
            }
        }

        /// <summary>
        /// Stacks each panel's two description labels. First it sets every label's height from its
        /// text, then it places the second label 5 pixels below the first. For example, if
        /// lblSQLDesc1 has Top 40 and a computed Height of 30, its Bottom is 70, so lblSQLDesc2.Top
        /// becomes 75.
        /// </summary>
        private void AlignLabels()
        {
            try
            {

                // All heights are set before any positions because Bottom equals Top plus Height;
                // reading Bottom before the resize would use the designer height.
                this.lblSQLDesc1.Height = CalcLabelHeight(lblSQLDesc1);
                this.lblSQLDesc2.Height = CalcLabelHeight(lblSQLDesc2);
                this.lblExchDesc1.Height = CalcLabelHeight(lblExchDesc1);
                this.lblExchDesc2.Height = CalcLabelHeight(lblExchDesc2);
                this.lblSharePtDesc1.Height = CalcLabelHeight(lblSharePtDesc1);
                this.lblSharePtDesc2.Height = CalcLabelHeight(lblSharePtDesc2);
                this.lblBrickDesc1.Height = CalcLabelHeight(lblBrickDesc1);
                this.lblBrickDesc2.Height = CalcLabelHeight(lblBrickDesc2);
                this.lblOracleDesc1.Height = CalcLabelHeight(lblOracleDesc1);
                this.lblOracleDesc2.Height = CalcLabelHeight(lblOracleDesc2);
                this.lblHyperVDesc1.Height = CalcLabelHeight(lblHyperVDesc1);
                this.lblHyperVDesc2.Height = CalcLabelHeight(lblHyperVDesc2);
                // System State has a single description label, so it only gets a height and there
                // is no second label to position.
                this.lblSysState.Height = CalcLabelHeight(lblSysState);

                this.lblOffice365Desc1.Height = CalcLabelHeight(lblOffice365Desc1);
                this.lblOffice365Desc2.Height = CalcLabelHeight(lblOffice365Desc2);

                // The 5-pixel gap is the same for every panel that has two description labels.
                this.lblSQLDesc2.Top = this.lblSQLDesc1.Bottom + 5;
                this.lblExchDesc2.Top = this.lblExchDesc1.Bottom + 5;
                this.lblSharePtDesc2.Top = this.lblSharePtDesc1.Bottom + 5;
                this.lblBrickDesc2.Top = this.lblBrickDesc1.Bottom + 5;
                this.lblOracleDesc2.Top = this.lblOracleDesc1.Bottom + 5;
                this.lblHyperVDesc2.Top = this.lblHyperVDesc1.Bottom + 5;

                this.lblOffice365Desc2.Top = this.lblOffice365Desc1.Bottom + 5;
            }
            catch
            {
                #region Do Nothing
                #endregion
            }
        }

        /// <summary>
        /// Sets panel's Mouser Hover.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void pnlAdvBackupMouseHover(Object sender, EventArgs e)
        {
            // Wired as the MouseHover handler for the panels. The sender's control name selects
            // which panel to highlight.
            try
            {

                // The cast assumes the sender is a Panel. Any other sender throws, the catch
                // swallows it, and nothing changes. The trimmed name must match one of the case
                // labels in AllPanelsMouseOvr exactly.
                AllPanelsMouseOvr(((System.Windows.Forms.Panel)sender).Name.Trim());
            }
            catch
            {
                #region do nothing
                #endregion
            }
        }

        /// <summary>
        /// Changes Panel's backcolor to focus.
        /// </summary>
        /// <param name="strPnlName">String (Panel Name)</param>
        private void AllPanelsMouseOvr(String strPnlName)
        {
            // Exceptions from the reset or the highlight step are swallowed, leaving the panels in
            // whatever state they reached.
            try
            {
                // DefaultPanelSettings runs before the switch, so its reset always happens first,
                // including for a name that matches no case.
                DefaultPanelSettings();
                // Each case does the same five things for its panel: apply the highlight colour,
                // show its backup and restore buttons, hide its description labels, record its
                // name, and realign the buttons. Adding a panel means adding a case here, one in
                // lblDesc_MouseHover and lines in AlignLabels.
                switch (strPnlName)
                {
                    case "pnlSQLServer":
                        // Every case uses the highlight colour RGB 187, 209, 221.
                        this.pnlSQLServer.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnSQLBackup_AdvBkpfrm.Show();
                        this.btnSQLRestore_AdvBkpfrm.Show();
                        lblSQLDesc1.Hide();
                        lblSQLDesc2.Hide();
                        // The name is recorded before AlignBkpRstButtons is called, so that method
                        // runs with strMouseHoverPanel already pointing at the panel being
                        // highlighted.
                        strMouseHoverPanel = "pnlSQLServer";
                        AlignBkpRstButtons();
                        break;
                    case "pnlExchServer":
                        this.pnlExchServer.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnExchBackup_AdvBkpfrm.Show();
                        this.btnExchRestore_AdvBkpfrm.Show();
                        lblExchDesc1.Hide();
                        lblExchDesc2.Hide();
                        strMouseHoverPanel = "pnlExchServer";
                        AlignBkpRstButtons();
                        break;
                    case "pnlSharePtServer":
                        this.pnlSharePtServer.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnSharePtBackup_AdvBkpfrm.Show();
                        this.btnSharePtRestore_AdvBkpfrm.Show();
                        lblSharePtDesc1.Hide();
                        lblSharePtDesc2.Hide();
                        strMouseHoverPanel = "pnlSharePtServer";
                        AlignBkpRstButtons();
                        break;
                    case "pnlExchBrick":
                        this.pnlExchBrick.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnExchBrickBackup_AdvBkpfrm.Show();
                        this.btnExchBrickRestore_AdvBkpfrm.Show();
                        lblBrickDesc1.Hide();
                        lblBrickDesc2.Hide();
                        strMouseHoverPanel = "pnlExchBrick";
                        AlignBkpRstButtons();
                        break;
                    case "pnlOracleServer":
                        this.pnlOracleServer.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnOraclekBackup_AdvBkpfrm.Show();
                        this.btnOraclekRestore_AdvBkpfrm.Show();
                        lblOracleDesc1.Hide();
                        lblOracleDesc2.Hide();
                        strMouseHoverPanel = "pnlOracleServer";
                        AlignBkpRstButtons();
                        break;
                    // System State hides only one label, lblSysState, because it has no second
                    // description.
                    case "pnlSysState":
                        this.pnlSysState.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnSysStateBackup_AdvBkpfrm.Show();
                        this.btnSysStateRestore_AdvBkpfrm.Show();
                        lblSysState.Hide();
                        strMouseHoverPanel = "pnlSysState";
                        AlignBkpRstButtons();
                        break;
                    case "pnlHyperV":
                        this.pnlHyperV.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnHyperVBackup_AdvBkpfrm.Show();
                        this.btnHyperVRestore_AdvBkpfrm.Show();
                        lblHyperVDesc1.Hide();
                        lblHyperVDesc2.Hide();
                        strMouseHoverPanel = "pnlHyperV";
                        AlignBkpRstButtons();
                        break;
                    case "pnlVMWare":
                        this.pnlVMWare.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnVMWareBackup_AdvBkpfrm.Show();
                        this.btnVMWareRestore_AdvBkpfrm.Show();
                        lblVMWareDesc1.Hide();
                        lblVMWareDesc2.Hide();
                        strMouseHoverPanel = "pnlVMWare";
                        AlignBkpRstButtons();
                        break;
                    case "pnlOffice365":
                        this.pnlOffice365.BackColor = Color.FromArgb(187, 209, 221);
                        this.btnOffice365Backup_AdvBkpfrm.Show();
                        this.btnOffice365Restore_AdvBkpfrm.Show();
                        lblOffice365Desc1.Hide();
                        lblOffice365Desc2.Hide();
                        strMouseHoverPanel = "pnlOffice365";
                        AlignBkpRstButtons();
                        break;
                    // An unknown name only leaves the reset done by DefaultPanelSettings in place,
                    // with no panel highlighted.
                    default:
                        break;
                }
            }
            catch
            {
                #region do nothing
                #endregion
            }
        }

        /// <summary>
        /// Sets Desriptionn lable's mouse hover.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void lblDesc_MouseHover(Object sender, EventArgs e)
        {
            // Wired as the MouseHover handler for the description labels. Hovering over a label
            // behaves as if the mouse were over the panel that contains it, so the highlight does
            // not drop out while the pointer moves across text.
            try
            {
                // The cast requires the sender to be a Label; a non-Label sender throws and is
                // swallowed. Both labels of a pair map to the same panel name, and that string
                // must match the case names in AllPanelsMouseOvr.
                switch (((System.Windows.Forms.Label)sender).Name.Trim())
                {
                    case "lblSQLDesc1":
                    case "lblSQLDesc2":
                        AllPanelsMouseOvr("pnlSQLServer");
                        break;
                    case "lblBrickDesc1":
                    case "lblBrickDesc2":
                        AllPanelsMouseOvr("pnlExchBrick");
                        break;
                    case "lblOracleDesc1":
                    case "lblOracleDesc2":
                        AllPanelsMouseOvr("pnlOracleServer");
                        break;
                    case "lblHyperVDesc1":
                    case "lblHyperVDesc2":
                        AllPanelsMouseOvr("pnlHyperV");
                        break;
                    case "lblExchDesc1":
                    case "lblExchDesc2":
                        AllPanelsMouseOvr("pnlExchServer");
                        break;
                    case "lblSharePtDesc1":
                    case "lblSharePtDesc2":
                        AllPanelsMouseOvr("pnlSharePtServer");
                        break;
                    case "lblVMWareDesc1":
                    case "lblVMWareDesc2":
                        AllPanelsMouseOvr("pnlVMWare");
                        break;
                    // lblSysState is the only System State description label, so it has no second
                    // case.
                    case "lblSysState":
                        AllPanelsMouseOvr("pnlSysState");
                        break;
                    case "lblOffice365Desc1":
                    case "lblOffice365Desc2":
                        AllPanelsMouseOvr("pnlOffice365");
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                #region do nothing
                #endregion
            }
        }

        /// <summary>
        /// Checks wheather service is running or not.
        /// If not, raises the stop services polling event.
        /// </summary>
        /// <returns>Boolean</returns>
        private Boolean IsServiceRunning()
        {
            // Returns true only when the executable named by the SERVICEEXE resource is found
            // running. Otherwise it raises evStopServicesPolling, if anything is subscribed, and
            // returns false.
            try
            {
                if (Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {
                    return true;
                }
                else
                {
                    // The null check avoids a NullReferenceException when no listener has
                    // subscribed to the event.
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling(this, new EventArgs());
                    }
                    return false;
                }
               
            }
            catch (Exception)
            {
                // An exception during the check also returns false, but in that path the
                // stop-polling event is not raised.
                return false;
            }
        }


        /// <summary>
        /// Opens SqlServerControl user control for backup.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnSqlBackup_Click(object sender, EventArgs e)
        {
            // Handles both the SQL backup button and the SQL restore button. The steps are:
            // service gate, component gate, disable the button, wire events, Launch, navigate,
            // re-enable the button, then hide the version info.
            try
            {
                // If the service is stopped, the handler tells listeners to stop polling and
                // returns before touching any child control or button.
                if (IDComponent.Utility.Util.IsServiceStopped()) //Checking for services running
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling(this, new EventArgs());
                    }
                    return;
                }
                // When CheckForAdvanceComponents returns false the handler stops here, and the
                // button has not been disabled yet.
                if (!CheckForAdvanceComponents(BackupSetType.MsSql))
                {
                    return;
                }

                // The clicked button is disabled while Launch runs, which blocks a second click
                // from starting another launch. It is re-enabled after navigation.
                Button l_btnSelectedButton = null;
                if (sender is Button)
                {
                    l_btnSelectedButton = sender as Button;
                    l_btnSelectedButton.Enabled = false;
                }
                sqlServerControl.ApplicationDetails = ApplicationDetails;
                // Every handler is removed before it is added again. This keeps exactly one
                // subscription per event no matter how often the button is clicked. Removing a
                // delegate that was never added does nothing, and a new delegate for the same
                // target and method counts as equal, so the removal works.
                sqlServerControl.LaunchSchedulerScreen -= new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                sqlServerControl.RefreshSchedulerScreen -= new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                sqlServerControl.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                sqlServerControl.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(Control1_StopServicePolling);
                sqlServerControl.LaunchSchedulerScreen += new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                sqlServerControl.RefreshSchedulerScreen += new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                sqlServerControl.VersionInfoVisibleChanged += new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                sqlServerControl.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(Control1_StopServicePolling);
                // Equality with the backup button decides the mode. The restore button, or any
                // other sender, opens the restore screen.
                bool l_isbackup = sender.Equals(btnSQLBackup_AdvBkpfrm);
                // CurrentScreen is set before Launch, so it already names the SQL screen even when
                // Launch fails and the home screen is shown again.
                CurrentScreen = l_isbackup ? AdvanceScreen.SqlBackup : AdvanceScreen.SqlRestore;

                // When Launch returns false the user goes back to the home screen instead of
                // seeing the SQL control.
                if (!sqlServerControl.Launch(l_isbackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.HomeScreen);
                }
                else
                {
                    // The SQL control is shown and the header sent only when evNavigateOptionsTab
                    // has subscribers. With no subscriber, a successful Launch leaves the current
                    // view as it was.
                    if (evNavigateOptionsTab != null)
                    {
                        ShowControl(ControlNames.SQLServerControl);
                        strResourceValue = LocalizationUtility.GetLocalizationString("SQLSERVER_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "SQL Server backup / restore" : strResourceValue;
                        
                        // FromHomeScreen is true and the header text comes from localization,
                        // falling back to the English title.
                        evNavigateOptionsTab(new NavigationEventArgs { FromHomeScreen = true, HeaderText = strResourceValue });
                    }
                }
                if (l_btnSelectedButton != null)
                {
                    l_btnSelectedButton.Enabled = true;
                }
                // The version info is hidden after every click that gets this far, whether Launch
                // succeeded or not.
                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception efx)
            {

                // Only the exception message is written to the trace log; the user sees nothing.
                Util l_objutil = new Util(Util.GetLocalPath(), Application.StartupPath);
                l_objutil.Write_Trace("Error in AdvancedBackup.btnSqlBackup_Click: " + efx.Message.ToString());

            }
        }

        /// <summary>
        /// Opens ExchangeServerControl user control for backup.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnExchBackup_Click(object sender, EventArgs e)
        {
            // Follows the same gate, wire, launch and navigate sequence as the SQL handler,
            // applied to exchangeServerControl and the Exchange screens.
            try
            {
                if (Util.IsServiceStopped()) //Checking for services running
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling(this, new EventArgs());
                    }
                    return;
                }
                if (!CheckForAdvanceComponents(BackupSetType.MsExchangeServer))
                {
                    return;
                }

                Button l_btnSelectedButton = null;
                if (sender is Button)
                {
                    l_btnSelectedButton = sender as Button;
                    l_btnSelectedButton.Enabled = false;
                }
                exchangeServerControl.ApplicationDetails = ApplicationDetails;
                // Remove then add, so each handler is attached once however many times the button
                // is clicked.
                exchangeServerControl.LaunchSchedulerScreen -= new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                exchangeServerControl.RefreshSchedulerScreen -= new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                exchangeServerControl.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                exchangeServerControl.LaunchSchedulerScreen += new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                exchangeServerControl.RefreshSchedulerScreen += new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                exchangeServerControl.VersionInfoVisibleChanged += new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                // The Exchange backup button selects backup; every other sender selects restore.
                bool l_isbackup = sender.Equals(btnExchBackup_AdvBkpfrm);
                CurrentScreen = l_isbackup ? AdvanceScreen.ExchangeBackup : AdvanceScreen.ExchangeRestore;

                // A failed Launch returns the user to the home screen.
                if (!exchangeServerControl.Launch(l_isbackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.HomeScreen);
                }
                else
                {
                    if (evNavigateOptionsTab != null)
                    {
                        ShowControl(ControlNames.ExchangeServerControl);
                        strResourceValue = LocalizationUtility.GetLocalizationString("EXCHANGE_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Exchange Server backup / restore" : strResourceValue;
                        evNavigateOptionsTab(new NavigationEventArgs { FromHomeScreen = true, HeaderText = strResourceValue });
                    }

                }
                if (l_btnSelectedButton != null)
                {
                    l_btnSelectedButton.Enabled = true;
                }
                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception efx)
            {

                // Errors are only traced, tagged with this handler's name.
                Util l_objutil = new Util(Util.GetLocalPath(), Application.StartupPath);
                l_objutil.Write_Trace("Error in AdvancedBackup.btnExchBackup_Click: " + efx.Message.ToString());

            }
        }

        /// <summary>
        /// Opens Oracle control for backup.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnOraclekBackup_Click(object sender, EventArgs e)
        {
            // Oracle version of the same sequence. Here ApplicationDetails is assigned after the
            // events are wired, but still before Launch.
            try
            {
                if (Util.IsServiceStopped()) //Checking for services running
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling(this, new EventArgs());
                    }
                    return;
                }
                if (!CheckForAdvanceComponents(BackupSetType.MsOracle))
                {
                    return;
                }
                Button l_btnSelectedButton = null;
                if (sender is Button)
                {
                    l_btnSelectedButton = sender as Button;
                    l_btnSelectedButton.Enabled = false;
                }

                // Removing each handler before adding it keeps a single subscription across
                // repeated clicks.
                oracleServerControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                oracleServerControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                oracleServerControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                oracleServerControl1.LaunchSchedulerScreen += new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                oracleServerControl1.RefreshSchedulerScreen += new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                oracleServerControl1.VersionInfoVisibleChanged += new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);

                // The Oracle backup button means backup; any other sender means restore.
                bool l_isbackup = sender.Equals(btnOraclekBackup_AdvBkpfrm);
                CurrentScreen = l_isbackup ? AdvanceScreen.OracleBackup : AdvanceScreen.OracleRestore;
                // ApplicationDetails has to be in place before Launch, which is the call that
                // consumes the launch state.
                oracleServerControl1.ApplicationDetails = ApplicationDetails;
                if (!oracleServerControl1.Launch(l_isbackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.HomeScreen);
                }
                else
                {
                    if (evNavigateOptionsTab != null)
                    {
                        ShowControl(ControlNames.OracleServerControl);
                        strResourceValue = LocalizationUtility.GetLocalizationString("ORACLE_SERVER_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Oracle Server backup / restore" : strResourceValue;
                        evNavigateOptionsTab(new NavigationEventArgs { FromHomeScreen = true, HeaderText = strResourceValue });
                    }

                }
                if (l_btnSelectedButton != null)
                {
                    l_btnSelectedButton.Enabled = true;
                }

                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception efx)
            {

                Util l_objutil = new Util(Util.GetLocalPath(), Application.StartupPath);
                l_objutil.Write_Trace("Error in AdvancedBackup.btnOraclekBackup_Click: " + efx.Message.ToString());

            }
        }

        /// <summary>
        /// Opens Exchange Brick control for backup.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnExchBrickBackupRestore_Click(object sender, EventArgs e)
        {
            // Exchange brick-level version of the launch sequence. CurrentScreen is set before the
            // events are wired.
            try
            {
                if (IDComponent.Utility.Util.IsServiceStopped()) //Checking for services running
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling(this, new EventArgs());
                    }
                    return;
                }
                if (!CheckForAdvanceComponents(BackupSetType.ExchangeBrick))
                {
                    return;
                }
                Button l_btnSelectedButton = null;
                if (sender is Button)
                {
                    l_btnSelectedButton = sender as Button;
                    l_btnSelectedButton.Enabled = false;
                }
                // Backup only when the sender is the brick backup button; otherwise restore.
                bool l_isbackup = sender.Equals(btnExchBrickBackup_AdvBkpfrm);
                CurrentScreen = l_isbackup ? AdvanceScreen.ExchangeBrickBackup : AdvanceScreen.ExchangeBrickRestore;

                exchBrickControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                exchBrickControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                exchBrickControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                exchBrickControl1.LaunchSchedulerScreen += new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                exchBrickControl1.RefreshSchedulerScreen += new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                exchBrickControl1.VersionInfoVisibleChanged += new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                exchBrickControl1.ApplicationDetails = ApplicationDetails;
                // Unlike the other handlers, this one shows the brick control as soon as Launch
                // succeeds, whether or not evNavigateOptionsTab has subscribers.
                if (exchBrickControl1.Launch(l_isbackup, IsFromLocalBackup))
                {
                    ShowControl(ControlNames.BrickControl);
                    if (evNavigateOptionsTab != null)
                    {
                        // The home screen panel is hidden explicitly, and only when a navigation
                        // listener exists.
                        pnlHomeScreen.Visible = false;
                        strResourceValue = LocalizationUtility.GetLocalizationString("EXCH_BRICK_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Exchange Brick Level backup / restore" : strResourceValue;
                        evNavigateOptionsTab(new NavigationEventArgs { FromHomeScreen = true, HeaderText = strResourceValue });
                    }
                }
                else
                {
                    // When Launch fails, the home screen is shown again.
                    ShowControl(ControlNames.HomeScreen);
                }
                if (l_btnSelectedButton != null)
                {
                    l_btnSelectedButton.Enabled = true;
                }

                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception efx)
            {
                Util l_objutil = new Util(Util.GetLocalPath(), Application.StartupPath);
                l_objutil.Write_Trace("Error in AdvancedBackup.btnExchBrickBackupRestore_Click: " + efx.Message.ToString());
            }
        }

        /// <summary>
        /// Opens SharePoint control for backup.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void btnSharePtBackupRestore_Click(object sender, EventArgs e)
        {
            // SharePoint version of the launch sequence. Its catch block also informs the user and
            // re-enables the buttons.
            try
            {
                if (IDComponent.Utility.Util.IsServiceStopped()) //Checking for services running
                {
                    if (evStopServicesPolling != null)
                    {
                        evStopServicesPolling(this, new EventArgs());
                    }
                    return;
                }
                if (!CheckForAdvanceComponents(BackupSetType.MsSharePoint))
                {
                    return;
                }
                Button l_btnSelectedButton = null;
                if (sender is Button)
                {
                    l_btnSelectedButton = sender as Button;
                    l_btnSelectedButton.Enabled = false;
                }
                // The SharePoint backup button selects backup; any other sender selects restore.
                bool l_isbackup = sender.Equals(btnSharePtBackup_AdvBkpfrm);
                CurrentScreen = l_isbackup ? AdvanceScreen.SharePointBackup : AdvanceScreen.SharePointRestore;
                // Remove then add, so there is one subscription per event.
                sharePointControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                sharePointControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                sharePointControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                sharePointControl1.LaunchSchedulerScreen += new LaunchScheduleHandler(this.Control_LaunchSchedulerScreen);
                sharePointControl1.RefreshSchedulerScreen += new RefreshScheduleHandler(this.Control_RefreshSchedulerScreen);
                sharePointControl1.VersionInfoVisibleChanged += new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                sharePointControl1.ApplicationDetails = ApplicationDetails;

                // On success the control is shown only when a navigation listener exists; on
                // failure the user returns to the home screen.
                if (sharePointControl1.Launch(l_isbackup, IsFromLocalBackup))
                {

                    if (evNavigateOptionsTab != null)
                    {
                        ShowControl(ControlNames.SharePointControl);
                        strResourceValue = LocalizationUtility.GetLocalizationString("SHAREPOINT_BKP_RST");
                        strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "SharePoint backup / restore" : strResourceValue;
                        evNavigateOptionsTab(new NavigationEventArgs { FromHomeScreen = true, HeaderText = strResourceValue });
                    }
                }
                else
                {
                    ShowControl(ControlNames.HomeScreen);
                }
                if (l_btnSelectedButton != null)
                {

                    l_btnSelectedButton.Enabled = true;
                }

                if (evVersionInfoVisibleChanged != null)
                {
                    evVersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception efx)
            {

                // The exception message is traced before the user is notified.
                Util l_objutil = new Util(Util.GetLocalPath(), Application.StartupPath);
                l_objutil.Write_Trace("Error in AdvancedBackup.btnSharePtBackupRestore_Click: " + efx.Message.ToString());

                // Shows the localized MSG_SHP_INSTLD message in the application's own message box.
                UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SHP_INSTLD"));

                // Both SharePoint buttons are re-enabled, so a button disabled before the
                // exception can be clicked again.
                this.btnSharePtBackup_AdvBkpfrm.Enabled = this.btnSharePtRestore_AdvBkpfrm.Enabled = true;
            }
        }
        #endregion
    }
}
