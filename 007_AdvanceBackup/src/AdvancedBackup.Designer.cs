using System;
using System.Drawing;
using System.Windows.Forms;
using AdvanceBackup.Exchange;
using AdvanceBackup.HyperV;
using AdvanceBackup.Office365;
using AdvanceBackup.Oracle;
using AdvanceBackup.SharePoint;
using AdvanceBackup.SQLServer;
using AdvanceBackup.SystemState;
using AdvanceBackup.VMWare;
using UserControls;

namespace AdvanceBackup
{
    public partial class AdvancedBackup
    {
        /// <summary>
        /// The home panel: a 3 x 3 table of workload tiles (title, one or two description labels,
        /// and the Backup / Restore buttons that show on hover), and the nine pages over it.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            pnlHomeScreen = new BufferedPanel { Name = "pnlHomeScreen", Dock = DockStyle.Fill, BackColor = Color.White };
            tbl_AdvBkpPnls = new TableLayoutPanel { Name = "tbl_AdvBkpPnls", Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3, Padding = new Padding(10) };
            for (int i = 0; i < 3; i++)
            {
                tbl_AdvBkpPnls.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
                tbl_AdvBkpPnls.RowStyles.Add(new RowStyle(SizeType.Percent, 33.33f));
            }
            tbl_AdvBkpPnls.MouseLeave += tbl_AdvBkpPnls_MouseLeave;
            tbl_AdvBkpPnls.Resize += tbl_AdvBkpPnls_Resize;
            pnlSQLServer = Tile("pnlSQLServer", out lblSQLTitle, "lblSQLTitle", out lblSQLDesc1, "lblSQLDesc1", out lblSQLDesc2, "lblSQLDesc2",
                out btnSQLBackup_AdvBkpfrm, "btnSQLBackup_AdvBkpfrm", out btnSQLRestore_AdvBkpfrm, "btnSQLRestore_AdvBkpfrm", btnSqlBackup_Click);
            pnlExchServer = Tile("pnlExchServer", out lblExchTitle, "lblExchTitle", out lblExchDesc1, "lblExchDesc1", out lblExchDesc2, "lblExchDesc2",
                out btnExchBackup_AdvBkpfrm, "btnExchBackup_AdvBkpfrm", out btnExchRestore_AdvBkpfrm, "btnExchRestore_AdvBkpfrm", btnExchBackup_Click);
            pnlSharePtServer = Tile("pnlSharePtServer", out lblSharePtTitle, "lblSharePtTitle", out lblSharePtDesc1, "lblSharePtDesc1", out lblSharePtDesc2, "lblSharePtDesc2",
                out btnSharePtBackup_AdvBkpfrm, "btnSharePtBackup_AdvBkpfrm", out btnSharePtRestore_AdvBkpfrm, "btnSharePtRestore_AdvBkpfrm", btnSharePtBackupRestore_Click);
            pnlExchBrick = Tile("pnlExchBrick", out lblBrickTitle, "lblBrickTitle", out lblBrickDesc1, "lblBrickDesc1", out lblBrickDesc2, "lblBrickDesc2",
                out btnExchBrickBackup_AdvBkpfrm, "btnExchBrickBackup_AdvBkpfrm", out btnExchBrickRestore_AdvBkpfrm, "btnExchBrickRestore_AdvBkpfrm", btnExchBrickBackupRestore_Click);
            pnlOracleServer = Tile("pnlOracleServer", out lblOracleTitle, "lblOracleTitle", out lblOracleDesc1, "lblOracleDesc1", out lblOracleDesc2, "lblOracleDesc2",
                out btnOraclekBackup_AdvBkpfrm, "btnOraclekBackup_AdvBkpfrm", out btnOraclekRestore_AdvBkpfrm, "btnOraclekRestore_AdvBkpfrm", btnOraclekBackup_Click);
            Label unused;
            pnlSysState = Tile("pnlSysState", out lblSyaStateTitle, "lblSyaStateTitle", out lblSysState, "lblSysState", out unused, null,
                out btnSysStateBackup_AdvBkpfrm, "btnSysStateBackup_AdvBkpfrm", out btnSysStateRestore_AdvBkpfrm, "btnSysStateRestore_AdvBkpfrm", btnSysStateBackupRestore_Click);
            pnlHyperV = Tile("pnlHyperV", out lblHyperVTitle, "lblHyperVTitle", out lblHyperVDesc1, "lblHyperVDesc1", out lblHyperVDesc2, "lblHyperVDesc2",
                out btnHyperVBackup_AdvBkpfrm, "btnHyperVBackup_AdvBkpfrm", out btnHyperVRestore_AdvBkpfrm, "btnHyperVRestore_AdvBkpfrm", btnHyperVBackupRestore_Click);
            pnlVMWare = Tile("pnlVMWare", out lblVMWareTitle, "lblVMWareTitle", out lblVMWareDesc1, "lblVMWareDesc1", out lblVMWareDesc2, "lblVMWareDesc2",
                out btnVMWareBackup_AdvBkpfrm, "btnVMWareBackup_AdvBkpfrm", out btnVMWareRestore_AdvBkpfrm, "btnVMWareRestore_AdvBkpfrm", btnVMWareBackupRestore_Click);
            pnlOffice365 = Tile("pnlOffice365", out lblOffice365Title, "lblOffice365Title", out lblOffice365Desc1, "lblOffice365Desc1", out lblOffice365Desc2, "lblOffice365Desc2",
                out btnOffice365Backup_AdvBkpfrm, "btnOffice365Backup_AdvBkpfrm", out btnOffice365Restore_AdvBkpfrm, "btnOffice365Restore_AdvBkpfrm", btnOffice365BackupRestore_Click);
            tbl_AdvBkpPnls.Controls.AddRange(new Control[] { pnlSQLServer, pnlExchServer, pnlSharePtServer, pnlExchBrick, pnlOracleServer, pnlSysState, pnlHyperV, pnlVMWare, pnlOffice365 });
            pnlHomeScreen.Controls.Add(tbl_AdvBkpPnls);

            sqlServerControl = new SQLServerControl { Name = "sqlServerControl" };
            exchangeServerControl = new ExchangeServerControl { Name = "exchangeServerControl" };
            oracleServerControl1 = new OracleServerControl { Name = "oracleServerControl1" };
            exchBrickControl1 = new ExchBrickControl { Name = "exchBrickControl1" };
            sharePointControl1 = new SharePointControl { Name = "sharePointControl1" };
            systemStateControl1 = new SystemStateControl { Name = "systemStateControl1" };
            hyperVControl1 = new HyperVControl { Name = "hyperVControl1" };
            vMwareControl1 = new VMwareControl { Name = "vMwareControl1" };
            office365Control1 = new Office365Control { Name = "office365Control1" };
            UserControl[] pages = { sqlServerControl, exchangeServerControl, oracleServerControl1, exchBrickControl1, sharePointControl1,
                systemStateControl1, hyperVControl1, vMwareControl1, office365Control1 };
            foreach (UserControl page in pages)
            {
                page.Dock = DockStyle.Fill;
                page.Visible = false;
                Controls.Add(page);
            }
            // The pages start hidden, and their loaders fill them from worker threads through
            // Invoke, which needs their handles.
            HandleCreated += (s, e) => Array.ForEach(pages, page => page.Handle.ToInt64());
            Controls.Add(pnlHomeScreen);
            Name = "AdvancedBackup";
            Size = new Size(780, 520);
            BackColor = Color.White;
            Load += AdvancedBackup_Load;
            ResumeLayout(false);
        }

        private BufferedPanel Tile(string name, out Label title, string titleName, out Label desc1, string desc1Name, out Label desc2, string desc2Name,
            out CustomButton backup, string backupName, out CustomButton restore, string restoreName, EventHandler click)
        {
            BufferedPanel panel = new BufferedPanel { Name = name, Dock = DockStyle.Fill, Margin = new Padding(6), BackColor = Color.FromArgb(217, 233, 242), AutoScroll = true };
            title = new Label { Name = titleName, Location = new Point(12, 10), AutoSize = true, ForeColor = Color.FromArgb(0, 82, 136) };
            title.MouseHover += labelMouseHover;
            panel.Controls.Add(title);
            desc1 = Description(panel, desc1Name, 45);
            desc2 = desc2Name == null ? null : Description(panel, desc2Name, 80);
            backup = TileButton(panel, backupName, "Backup", click);
            restore = TileButton(panel, restoreName, "Restore", click);
            panel.Paint += AllPanels_Paint;
            panel.MouseHover += pnlAdvBackupMouseHover;
            panel.Scroll += AllPanels_Scroll;
            return panel;
        }

        private Label Description(Panel panel, string name, int top)
        {
            Label label = new Label { Name = name, Location = new Point(28, top), Width = 160, Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right };
            label.MouseHover += lblDesc_MouseHover;
            panel.Controls.Add(label);
            return label;
        }

        private static CustomButton TileButton(Panel panel, string name, string text, EventHandler click)
        {
            CustomButton button = new CustomButton { Name = name, Text = text, Size = new Size(80, 28), Visible = false, ForeColor = Color.White };
            button.CustomStyle.NormalColor = Color.FromArgb(22, 144, 196);
            button.CornerRadius.All = 4;
            button.Click += click;
            panel.Controls.Add(button);
            return button;
        }
    }
}
