/*
 * Hosts a home screen of workload panels and nine child backup/restore controls: SQL Server,
 * Exchange, brick, SharePoint, Oracle, system state, Hyper-V, VMware and Office 365. ShowControl
 * swaps between these views, making one visible and on top and hiding the other nine.
 * ResetControls returns to the home view, resets seven of the child controls and raises Navigated
 * with a localized header. It also detaches this control's handlers from the child controls'
 * events. Scheduler requests from child controls pass through Control_LaunchSchedulerScreen and
 * Control_RefreshSchedulerScreen and are re-raised to this control's own subscribers.
 * AllPanels_Paint draws arrow images beside panel description labels, and CalcLabelHeight measures
 * wrapped label text.
 */
using System;
using System.Windows.Forms;
using AdvanceBackup.Exchange;
using AdvanceBackup.SQLServer;
using static IDComponent.Utility.Util;
using System.Drawing;
using UserControls;
using AdvanceBackup.SharePoint;
using AdvanceBackup.Oracle;
using AdvanceBackup.SystemState;
using AdvanceBackup.HyperV;
using AdvanceBackup.VMWare;
using AdvanceBackup.Office365;


namespace AdvanceBackup
{
    public partial class AdvancedBackup : UserControl
    {
        #region Controls

        /// <summary>
        /// Designer-owned container for components that need disposal alongside this control.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Child controls for each workload; ShowControl makes exactly one of them, or
        /// pnlHomeScreen, visible at a time.
        /// </summary>
        private SQLServerControl sqlServerControl;
        private ExchangeServerControl exchangeServerControl;
        /// <summary>
        /// Home view holding the per-workload panels; its Visible flag is what IsHomeScreenVisible
        /// reports.
        /// </summary>
        private BufferedPanel pnlHomeScreen;
        private BufferedPanel pnlSharePtServer;
        private BufferedPanel pnlExchServer;
        private TableLayoutPanel tbl_AdvBkpPnls;
        private BufferedPanel pnlExchBrick;
        private BufferedPanel pnlSQLServer;
        private OracleServerControl oracleServerControl1;
        private ExchBrickControl exchBrickControl1;
        private SharePointControl sharePointControl1;
        private SystemStateControl systemStateControl1;
        private HyperVControl hyperVControl1;
        private BufferedPanel pnlOracleServer;
        private BufferedPanel pnlSysState;
        private BufferedPanel pnlHyperV;
        private CustomButton btnSharePtRestore_AdvBkpfrm;
        private CustomButton btnSharePtBackup_AdvBkpfrm;
        private CustomButton btnExchRestore_AdvBkpfrm;
        private CustomButton btnExchBackup_AdvBkpfrm;
        private CustomButton btnExchBrickRestore_AdvBkpfrm;
        private CustomButton btnExchBrickBackup_AdvBkpfrm;
        private CustomButton btnSQLRestore_AdvBkpfrm;
        private CustomButton btnSQLBackup_AdvBkpfrm;
        private CustomButton btnOraclekRestore_AdvBkpfrm;
        private CustomButton btnOraclekBackup_AdvBkpfrm;
        private CustomButton btnSysStateRestore_AdvBkpfrm;
        private CustomButton btnSysStateBackup_AdvBkpfrm;
        private CustomButton btnHyperVRestore_AdvBkpfrm;
        private CustomButton btnHyperVBackup_AdvBkpfrm;
        private Label lblSQLDesc2;
        private Label lblSQLDesc1;
        private Label lblBrickDesc2;
        private Label lblBrickDesc1;
        private Label lblHyperVDesc2;
        private Label lblHyperVDesc1;
        private Label lblSysState;
        private Label lblOracleDesc2;
        private Label lblOracleDesc1;
        private Label lblExchDesc2;
        private Label lblExchDesc1;
        private Label lblSharePtDesc2;
        private Label lblSharePtDesc1;
        private Label lblSQLTitle;
        private Label lblHyperVTitle;
        private Label lblOracleTitle;
        private Label lblBrickTitle;
        private Label lblSyaStateTitle;
        private Label lblExchTitle;
        private Label lblSharePtTitle;
        private BufferedPanel pnlVMWare;
        private Label lblVMWareTitle;
        private Label lblVMWareDesc2;
        private Label lblVMWareDesc1;
        private CustomButton btnVMWareRestore_AdvBkpfrm;
        private CustomButton btnVMWareBackup_AdvBkpfrm;
        private VMwareControl vMwareControl1;
        private BufferedPanel pnlOffice365;
        private Label lblOffice365Title;
        private Label lblOffice365Desc2;
        private Label lblOffice365Desc1;
        private CustomButton btnOffice365Restore_AdvBkpfrm;
        private CustomButton btnOffice365Backup_AdvBkpfrm;
        private Office365Control office365Control1;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the designer layout, then puts the home panel first in z-order so it is the
        /// topmost child when the control first appears.
        /// </summary>
        public AdvancedBackup()
        {
            InitializeComponent();
            pnlHomeScreen.BringToFront();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reads pnlHomeScreen.Visible, which in WinForms is true only when the panel and all of
        /// its parents are visible. It can therefore be false while this control itself is hidden,
        /// even if the panel's own flag is set.
        /// </summary>
        public bool IsHomeScreenVisible
        {
            get
            {
                return pnlHomeScreen.Visible;
            }
        }

        /// <summary>
        /// ResetControls sets this to AdvanceScreen.Home before switching the view; no other code
        /// in this class assigns it.
        /// </summary>
        public AdvanceScreen CurrentScreen
        {
            get;
            set;
        }

        public AppDetails ApplicationDetails
        {
            get;
            set;
        }

        public string HeaderText
        {
            get;
            set;
        }

        /// <summary>
        /// Recomputed through CheckIsRestoreInProgress on every read; no value is cached here.
        /// </summary>
        public bool IsRestoreInProgress
        {
            get
            {
                return CheckIsRestoreInProgress();
            }
        }

        public bool IsFromLocalBackup
        {
            get;
            set;
        }

        #endregion

        #region Functions

        //Reset Controls for new instances
        public void ResetControls()
        {
            // Every step shares one empty catch, so an exception stops the remaining steps
            // silently. For example, if a child Reset throws, the handler detachments further down
            // are skipped.
            try
            {
                // The screen state is set before the view switch, so listeners reading
                // CurrentScreen during the switch already see Home.
                CurrentScreen = AdvanceScreen.Home;
                ShowControl(ControlNames.HomeScreen);
                // Only seven child controls are reset here; vMwareControl1 and office365Control1
                // are not.
                sqlServerControl.Reset();
                exchangeServerControl.Reset();
                oracleServerControl1.Reset();
                exchBrickControl1.Reset();
                sharePointControl1.Reset();
                systemStateControl1.Reset();
                hyperVControl1.Reset();
                // ShowControl has already hidden sqlServerControl; this additionally moves it to
                // the bottom of the z-order.
                sqlServerControl.SendToBack();
                // The event is raised only when someone has subscribed. FromHomeScreen is false,
                // and the header carries the localized title.
                if (Navigated != null)
                {
                    //Column lbl -  MSG_ADV_BKP_RESTORE
                    strResourceValue = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_ADV_BKP_RESTORE");
                    // Falls back to the built-in English title when the lookup yields null or an
                    // empty string. A missing MSG_ADV_BKP_RESTORE entry therefore still produces
                    // "Advanced backup / restore".
                    strResourceValue = string.IsNullOrEmpty(strResourceValue) ? "Advanced backup / restore" : strResourceValue;
                    Navigated(new NavigationEventArgs() { FromHomeScreen = false, HeaderText = strResourceValue });
                }
                // Removing a handler with a new delegate instance works because delegates compare
                // equal by target and method. Removing one that was never attached is a no-op, so
                // ResetControls can run repeatedly without harm.
                sqlServerControl.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                exchangeServerControl.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                oracleServerControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                exchBrickControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                sharePointControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                systemStateControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                hyperVControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                vMwareControl1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);
                office365Control1.LaunchSchedulerScreen -= new LaunchScheduleHandler(Control_LaunchSchedulerScreen);

                // Same detachment for the refresh event, covering the same nine child controls.
                sqlServerControl.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                exchangeServerControl.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                oracleServerControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                exchBrickControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                sharePointControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                systemStateControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                hyperVControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                vMwareControl1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);
                office365Control1.RefreshSchedulerScreen -= new RefreshScheduleHandler(Control_RefreshSchedulerScreen);

                // Detached from eight child controls; office365Control1 is not included in this
                // group.
                sqlServerControl.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                exchangeServerControl.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                oracleServerControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                exchBrickControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                sharePointControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                systemStateControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                hyperVControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);
                vMwareControl1.VersionInfoVisibleChanged -= new EventHandler<VersionInfoArgs>(Control_VersionInfoVisibleChanged);

                // Only these four child controls have the polling-stop handler removed here.
                sqlServerControl.StopServicePolling -= new EventHandler<StatusEventArgs>(Control1_StopServicePolling);
                vMwareControl1.StopServicePolling -= new EventHandler<StatusEventArgs>(Control1_StopServicePolling);
                office365Control1.StopServicePolling -= new EventHandler<StatusEventArgs>(Control1_StopServicePolling);
                hyperVControl1.StopServicePolling -= new EventHandler<StatusEventArgs>(Control1_StopServicePolling);
            }
            catch { }
        }

        /// <summary>
        /// Launches scheduler page in schedule backup manager
        /// </summary>
        /// <param name="e">Schedule Event Args</param>
        private void Control_LaunchSchedulerScreen(ScheduleEventArgs e)
        {
            // Relays the child control's ScheduleEventArgs unchanged to this control's
            // LaunchSchedulerScreen subscribers. Any exception thrown by a subscriber is
            // swallowed, so the raising child control never sees it.
            try
            {
                if (LaunchSchedulerScreen != null)
                {
                    LaunchSchedulerScreen(e);
                }
            }
            catch
            {
                
            }

        }

        /// <summary>
        /// Parameterless counterpart of Control_LaunchSchedulerScreen; it forwards to
        /// RefreshSchedulerScreen only when there are subscribers and swallows subscriber
        /// exceptions.
        /// </summary>
        private void Control_RefreshSchedulerScreen()
        {
            try
            {
                if (RefreshSchedulerScreen != null)
                {
                    RefreshSchedulerScreen();
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Raised by ResetControls with the header text to display when returning to this control's
        /// home view.
        /// </summary>
        public event ScreenNavigationHandler Navigated;
        /// <summary>
        /// Re-raised from any child control's LaunchSchedulerScreen through
        /// Control_LaunchSchedulerScreen.
        /// </summary>
        public event LaunchScheduleHandler LaunchSchedulerScreen;
        public event RefreshScheduleHandler RefreshSchedulerScreen;

        /// <summary>
        /// Calculate height of the label dyanamically
        /// </summary>
        /// <param name="lbl">Label Control</param>
        /// <returns>returns height in int format</returns>
        public int CalcLabelHeight(Label lbl)
        {
            // lblTemp refers to the same label object as lbl, so both names read the same font and
            // padding.
            Label lblTemp;
            try
            {
                lblTemp = lbl;
                // Width is fixed to the label's client width and height is left unbounded, so the
                // measured height is the height the wrapped text needs.
                Size constSize = new Size(lbl.ClientSize.Width, int.MaxValue);
                // WordBreak wraps at word boundaries within that width, and TextBoxControl
                // measures the way a text box lays out text.
                constSize = TextRenderer.MeasureText(lbl.Text, lbl.Font, constSize, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl);
                int height = constSize.Height;
                // Empty text can measure shorter than a line, so the height is raised to at least
                // one font line.
                if (height < lblTemp.Font.Height)
                    height = lblTemp.Font.Height;

                // Adds top plus bottom padding. For example, a measured height of 30 with padding
                // 2 and 4 returns 36.
                return height + lblTemp.Padding.Vertical;
            }
            catch
            {
                // Any failure, such as a null label, yields 0 rather than an exception, so callers
                // must treat 0 as "not measured".
                return 0;
            }
        }

        /// <summary>
        /// Method which will be called on every paint event of all panels
        /// </summary>
        /// <param name="sender">Corresponds to the sending object</param>
        /// <param name="e">Paint event arguments</param>
        private void AllPanels_Paint(object sender, PaintEventArgs e)
        {
            // A sender that is not a Panel becomes null under the as-cast, and reading Name then
            // throws; the catch turns that into a paint with no arrows.
            try
            {
                // The switch below matches on the panel's Name, so renaming a panel in the
                // designer silently stops its arrows from being drawn.
                string strPanelName = (sender as Panel).Name.Trim();
                // The resource image is fetched on each paint call.
                Image arrowImg = Properties.Resources.ib_miniarrow;

                // Each case draws the arrow 11 px left of and 3 px below each description label's
                // top-left corner, in the painted panel's coordinates. For example, a label at
                // (40, 20) gets its arrow at (29, 23).
                switch (strPanelName)
                {
                    case "pnlSQLServer":
                        // When strMouseHoverPanel names this panel, no arrows are drawn for it;
                        // every other panel keeps its arrows.
                        if (strMouseHoverPanel != "pnlSQLServer")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblSQLDesc1.Left - 11, lblSQLDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblSQLDesc2.Left - 11, lblSQLDesc2.Top + 3));
                        }
                        break;

                    case "pnlExchServer":
                        if (strMouseHoverPanel != "pnlExchServer")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblExchDesc1.Left - 11, lblExchDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblExchDesc2.Left - 11, lblExchDesc2.Top + 3));
                        }
                        break;

                    case "pnlSharePtServer":
                        if (strMouseHoverPanel != "pnlSharePtServer")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblSharePtDesc1.Left - 11, lblSharePtDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblSharePtDesc2.Left - 11, lblSharePtDesc2.Top + 3));
                        }
                        break;

                    case "pnlExchBrick":
                        if (strMouseHoverPanel != "pnlExchBrick")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblBrickDesc1.Left - 11, lblBrickDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblBrickDesc2.Left - 11, lblBrickDesc2.Top + 3));
                        }
                        break;

                    case "pnlOracleServer":
                        if (strMouseHoverPanel != "pnlOracleServer")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblOracleDesc1.Left - 11, lblOracleDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblOracleDesc2.Left - 11, lblOracleDesc2.Top + 3));
                        }
                        break;

                    case "pnlSysState":
                        if (strMouseHoverPanel != "pnlSysState")
                        {
                            // The system state panel has a single description label, so only one
                            // arrow is drawn for it.
                            e.Graphics.DrawImage(arrowImg, new Point(lblSysState.Left - 11, lblSysState.Top + 3));
                        }
                        break;

                    case "pnlHyperV":
                        if (strMouseHoverPanel != "pnlHyperV")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblHyperVDesc1.Left - 11, lblHyperVDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblHyperVDesc2.Left - 11, lblHyperVDesc2.Top + 3));
                        }
                        break;

                    case "pnlVMWare":
                        if (strMouseHoverPanel != "pnlVMWare")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblVMWareDesc1.Left - 11, lblVMWareDesc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblVMWareDesc2.Left - 11, lblVMWareDesc2.Top + 3));
                        }
                        break;

                    case "pnlOffice365":
                        if (strMouseHoverPanel != "pnlOffice365")
                        {
                            e.Graphics.DrawImage(arrowImg, new Point(lblOffice365Desc1.Left - 11, lblOffice365Desc1.Top + 3));
                            e.Graphics.DrawImage(arrowImg, new Point(lblOffice365Desc2.Left - 11, lblOffice365Desc2.Top + 3));
                        }
                        break;
                }

            }
            catch
            {

            }
        }


        #endregion

        #region Event Handlers

        public event EventHandler HandleServiceStopped;
        public event EventHandler<StatusEventArgs> StopServicePolling;
        /// <summary>
        /// Holds a panel Name that AllPanels_Paint compares against; the panel it matches is
        /// painted without arrows.
        /// </summary>
        private string strMouseHoverPanel = string.Empty;
        /// <summary>
        /// Scratch field used by ResetControls to hold the localized header text before raising
        /// Navigated.
        /// </summary>
        private string strResourceValue = string.Empty;

        /// <summary>
        /// Each case makes the requested view visible and brings it to the front, then sets Visible
        /// to false on the other nine views, including the home panel. A value with no matching
        /// case changes nothing. Adding a new child view means adding a case for it and hiding it
        /// in every existing case.
        /// </summary>
        private void ShowControl(ControlNames CtrlName)
        {
            switch (CtrlName)
            {
                case ControlNames.SQLServerControl:
                    sqlServerControl.Visible = true;
                    sqlServerControl.BringToFront();
                    exchBrickControl1.Visible = oracleServerControl1.Visible = false;
                    hyperVControl1.Visible = exchangeServerControl.Visible = false;
                    sharePointControl1.Visible = systemStateControl1.Visible = false;
                    // Chained assignment evaluates right to left, so both controls end up with
                    // Visible set to false.
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.BrickControl:
                    exchBrickControl1.Visible = true;
                    exchBrickControl1.BringToFront();
                    sqlServerControl.Visible = oracleServerControl1.Visible = false;
                    hyperVControl1.Visible = exchangeServerControl.Visible = false;
                    sharePointControl1.Visible = systemStateControl1.Visible = false;
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.OracleServerControl:
                    oracleServerControl1.Visible = true;
                    oracleServerControl1.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    hyperVControl1.Visible = exchangeServerControl.Visible = false;
                    sharePointControl1.Visible = systemStateControl1.Visible = false;
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.HyperVControl:
                    hyperVControl1.Visible = true;
                    hyperVControl1.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = exchangeServerControl.Visible = false;
                    sharePointControl1.Visible = systemStateControl1.Visible = false;
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.ExchangeServerControl:
                    exchangeServerControl.Visible = true;
                    exchangeServerControl.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = hyperVControl1.Visible = false;
                    sharePointControl1.Visible = systemStateControl1.Visible = false;
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.SharePointControl:
                    sharePointControl1.Visible = true;
                    sharePointControl1.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = hyperVControl1.Visible = false;
                    exchangeServerControl.Visible = systemStateControl1.Visible = false;
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.SystemStateControl:
                    systemStateControl1.Visible = true;
                    systemStateControl1.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = hyperVControl1.Visible = false;
                    exchangeServerControl.Visible = sharePointControl1.Visible = false;
                    pnlHomeScreen.Visible = vMwareControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.VMwareControl:
                    vMwareControl1.Visible = true;
                    vMwareControl1.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = hyperVControl1.Visible = false;
                    exchangeServerControl.Visible = sharePointControl1.Visible = false;
                    pnlHomeScreen.Visible = systemStateControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;
                case ControlNames.Office365Control:
                    office365Control1.Visible = true;
                    office365Control1.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = hyperVControl1.Visible = false;
                    exchangeServerControl.Visible = sharePointControl1.Visible = false;
                    pnlHomeScreen.Visible = systemStateControl1.Visible = false;
                    vMwareControl1.Visible = false;
                    break;
                // Returns to the home panel and hides all nine child controls; ResetControls uses
                // this case.
                case ControlNames.HomeScreen:
                    pnlHomeScreen.Visible = true;
                    pnlHomeScreen.BringToFront();
                    sqlServerControl.Visible = exchBrickControl1.Visible = false;
                    oracleServerControl1.Visible = hyperVControl1.Visible = false;
                    exchangeServerControl.Visible = sharePointControl1.Visible = false;
                    vMwareControl1.Visible = systemStateControl1.Visible = false;
                    office365Control1.Visible = false;
                    break;

            }
        }

        #endregion
    }
}
