namespace AdvanceBackup.SQLServer
{
    partial class SQLServerControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLServerControl));
            this.pnlSqlServer = new System.Windows.Forms.Panel();
            this.pnlSqlBackup = new System.Windows.Forms.Panel();
            this.pnlBackupType = new System.Windows.Forms.Panel();
            this.pictIncHelp = new System.Windows.Forms.PictureBox();
            this.pictDiffHelp = new System.Windows.Forms.PictureBox();
            this.lblBkpType = new System.Windows.Forms.Label();
            this.rbDiff = new System.Windows.Forms.RadioButton();
            this.rbInc = new System.Windows.Forms.RadioButton();
            this.lblTotalSize = new System.Windows.Forms.Label();
            this.btnBrowsePath = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.cmbLocalEncrypt = new System.Windows.Forms.ComboBox();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBkp = new System.Windows.Forms.RadioButton();
            this.rbOnlineBkp = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnSqlBkpSchNow = new UserControls.CustomButton();
            this.lblBkpSizeValue = new System.Windows.Forms.Label();
            this.lvwBkpDatabases = new UserControls.ListViewControl();
            this.txtBackupDest = new System.Windows.Forms.TextBox();
            this.lblSQLLocalBkpPath = new System.Windows.Forms.Label();
            this.lblBkpSize = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pnlSqlRestore = new System.Windows.Forms.Panel();
            this.lblRestoreProgress = new System.Windows.Forms.Label();
            this.btnBrowseDMP = new UserControls.CustomButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.bufferedPanel1 = new UserControls.BufferedPanel();
            this.bufferedFlowLayoutPanel1 = new UserControls.BufferedFlowLayoutPanel();
            this.LBLFILENAME = new System.Windows.Forms.Label();
            this.lblDMPFileName = new System.Windows.Forms.Label();
            this.LBLLOGFILE = new System.Windows.Forms.Label();
            this.LBLDBFILEDETAILS = new System.Windows.Forms.Label();
            this.LBLDATAFILE = new System.Windows.Forms.Label();
            this.txtDataFileName = new System.Windows.Forms.TextBox();
            this.txtLogFileName = new System.Windows.Forms.TextBox();
            this.bufferedPanel2 = new UserControls.BufferedPanel();
            this.btnDataBrowse = new UserControls.CustomButton();
            this.btnLogBrowse = new UserControls.CustomButton();
            this.LBLRESTOREDBDETAILS = new System.Windows.Forms.Label();
            this.LBLDBNAME = new System.Windows.Forms.Label();
            this.LBLDATAFILELOC = new System.Windows.Forms.Label();
            this.LBLTXNLOGLOC = new System.Windows.Forms.Label();
            this.txtRstLogFileName = new System.Windows.Forms.TextBox();
            this.txtDatabaseName = new System.Windows.Forms.TextBox();
            this.txtRstDataFileName = new System.Windows.Forms.TextBox();
            this.btnRestore = new UserControls.CustomButton();
            this.lvwRstDatabases = new UserControls.ListViewControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBLSELDBFILE = new System.Windows.Forms.Label();
            this.BTNVIEWERRORLOG = new UserControls.CustomButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblTopMessage = new System.Windows.Forms.Label();
            this.pnlSqlServer.SuspendLayout();
            this.pnlSqlBackup.SuspendLayout();
            this.pnlBackupType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictIncHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictDiffHelp)).BeginInit();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlSqlRestore.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.bufferedPanel1.SuspendLayout();
            this.bufferedFlowLayoutPanel1.SuspendLayout();
            this.bufferedPanel2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSqlServer
            // 
            this.pnlSqlServer.BackColor = System.Drawing.Color.Transparent;
            this.pnlSqlServer.Controls.Add(this.pnlSqlBackup);
            this.pnlSqlServer.Controls.Add(this.pnlSqlRestore);
            this.pnlSqlServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSqlServer.Location = new System.Drawing.Point(0, 0);
            this.pnlSqlServer.Name = "pnlSqlServer";
            this.pnlSqlServer.Size = new System.Drawing.Size(748, 482);
            this.pnlSqlServer.TabIndex = 0;
            // 
            // pnlSqlBackup
            // 
            this.pnlSqlBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSqlBackup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlSqlBackup.Controls.Add(this.lblTopMessage);
            this.pnlSqlBackup.Controls.Add(this.pnlBackupType);
            this.pnlSqlBackup.Controls.Add(this.lblTotalSize);
            this.pnlSqlBackup.Controls.Add(this.btnBrowsePath);
            this.pnlSqlBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlSqlBackup.Controls.Add(this.btnSaveBkpset);
            this.pnlSqlBackup.Controls.Add(this.btnDeleteBkpset);
            this.pnlSqlBackup.Controls.Add(this.btnSqlBkpSchNow);
            this.pnlSqlBackup.Controls.Add(this.lblBkpSizeValue);
            this.pnlSqlBackup.Controls.Add(this.lvwBkpDatabases);
            this.pnlSqlBackup.Controls.Add(this.txtBackupDest);
            this.pnlSqlBackup.Controls.Add(this.lblSQLLocalBkpPath);
            this.pnlSqlBackup.Controls.Add(this.lblBkpSize);
            this.pnlSqlBackup.Controls.Add(this.lblInfo);
            this.pnlSqlBackup.Location = new System.Drawing.Point(14, 9);
            this.pnlSqlBackup.Margin = new System.Windows.Forms.Padding(20);
            this.pnlSqlBackup.Name = "pnlSqlBackup";
            this.pnlSqlBackup.Size = new System.Drawing.Size(721, 458);
            this.pnlSqlBackup.TabIndex = 1;
            this.pnlSqlBackup.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlSqlBackup_MouseMove);
            // 
            // pnlBackupType
            // 
            this.pnlBackupType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pnlBackupType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlBackupType.BackColor = System.Drawing.Color.Transparent;
            this.pnlBackupType.Controls.Add(this.pictIncHelp);
            this.pnlBackupType.Controls.Add(this.pictDiffHelp);
            this.pnlBackupType.Controls.Add(this.lblBkpType);
            this.pnlBackupType.Controls.Add(this.rbDiff);
            this.pnlBackupType.Controls.Add(this.rbInc);
            this.pnlBackupType.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlBackupType.Location = new System.Drawing.Point(35, 322);
            this.pnlBackupType.Name = "pnlBackupType";
            this.pnlBackupType.Size = new System.Drawing.Size(320, 28);
            this.pnlBackupType.TabIndex = 117;
            // 
            // pictIncHelp
            // 
            this.pictIncHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictIncHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictIncHelp.Image")));
            this.pictIncHelp.Location = new System.Drawing.Point(261, 7);
            this.pictIncHelp.Name = "pictIncHelp";
            this.pictIncHelp.Size = new System.Drawing.Size(13, 13);
            this.pictIncHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictIncHelp.TabIndex = 119;
            this.pictIncHelp.TabStop = false;
            this.pictIncHelp.Click += new System.EventHandler(this.pictIncHelp_Click);
            // 
            // pictDiffHelp
            // 
            this.pictDiffHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictDiffHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictDiffHelp.Image")));
            this.pictDiffHelp.Location = new System.Drawing.Point(144, 8);
            this.pictDiffHelp.Name = "pictDiffHelp";
            this.pictDiffHelp.Size = new System.Drawing.Size(13, 13);
            this.pictDiffHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictDiffHelp.TabIndex = 118;
            this.pictDiffHelp.TabStop = false;
            this.pictDiffHelp.Click += new System.EventHandler(this.pictDiffHelp_Click);
            // 
            // lblBkpType
            // 
            this.lblBkpType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblBkpType.AutoSize = true;
            this.lblBkpType.BackColor = System.Drawing.Color.Transparent;
            this.lblBkpType.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpType.Location = new System.Drawing.Point(1, 6);
            this.lblBkpType.Name = "lblBkpType";
            this.lblBkpType.Size = new System.Drawing.Size(73, 15);
            this.lblBkpType.TabIndex = 117;
            this.lblBkpType.Text = "Backup type";
            // 
            // rbDiff
            // 
            this.rbDiff.AutoSize = true;
            this.rbDiff.Checked = true;
            this.rbDiff.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbDiff.Location = new System.Drawing.Point(70, 5);
            this.rbDiff.Name = "rbDiff";
            this.rbDiff.Size = new System.Drawing.Size(84, 19);
            this.rbDiff.TabIndex = 115;
            this.rbDiff.TabStop = true;
            this.rbDiff.Text = "Differential";
            this.rbDiff.UseVisualStyleBackColor = true;
            // 
            // rbInc
            // 
            this.rbInc.AutoSize = true;
            this.rbInc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbInc.Location = new System.Drawing.Point(183, 5);
            this.rbInc.Name = "rbInc";
            this.rbInc.Size = new System.Drawing.Size(90, 19);
            this.rbInc.TabIndex = 115;
            this.rbInc.TabStop = true;
            this.rbInc.Text = "Incremental";
            this.rbInc.UseVisualStyleBackColor = true;
            // 
            // lblTotalSize
            // 
            this.lblTotalSize.AutoSize = true;
            this.lblTotalSize.Location = new System.Drawing.Point(484, 334);
            this.lblTotalSize.Name = "lblTotalSize";
            this.lblTotalSize.Size = new System.Drawing.Size(51, 13);
            this.lblTotalSize.TabIndex = 114;
            this.lblTotalSize.Text = "TotalSize";
            this.lblTotalSize.Visible = false;
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.BorderThicknes = 0;
            this.btnBrowsePath.CornerRadius.All = 4;
            this.btnBrowsePath.CornerRadius.BottomLeft = 4;
            this.btnBrowsePath.CornerRadius.BottomRight = 4;
            this.btnBrowsePath.CornerRadius.TopLeft = 4;
            this.btnBrowsePath.CornerRadius.TopRight = 4;
            this.btnBrowsePath.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowsePath.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowsePath.CustomStyle.EndPoint1 = 0;
            this.btnBrowsePath.CustomStyle.EndPoint2 = 0;
            this.btnBrowsePath.CustomStyle.HasMultiColor = false;
            this.btnBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBrowsePath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowsePath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowsePath.ForeColor = System.Drawing.Color.White;
            this.btnBrowsePath.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowsePath.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowsePath.ImageStyle.ShowImage = false;
            this.btnBrowsePath.Location = new System.Drawing.Point(678, 356);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(32, 21);
            this.btnBrowsePath.TabIndex = 112;
            this.btnBrowsePath.Text = ". . .";
            this.btnBrowsePath.UseVisualStyleBackColor = false;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.cmbLocalEncrypt);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBkp);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBkp);
            this.pnlBackupOptions.Location = new System.Drawing.Point(35, 40);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(647, 29);
            this.pnlBackupOptions.TabIndex = 111;
            // 
            // cmbLocalEncrypt
            // 
            this.cmbLocalEncrypt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocalEncrypt.FormattingEnabled = true;
            this.cmbLocalEncrypt.Items.AddRange(new object[] {
            "Do not encrypt local backup data",
            "Encrypt local backup data"});
            this.cmbLocalEncrypt.Location = new System.Drawing.Point(365, 4);
            this.cmbLocalEncrypt.Margin = new System.Windows.Forms.Padding(6, 3, 2, 3);
            this.cmbLocalEncrypt.Name = "cmbLocalEncrypt";
            this.cmbLocalEncrypt.Size = new System.Drawing.Size(189, 21);
            this.cmbLocalEncrypt.TabIndex = 58;
            this.cmbLocalEncrypt.SelectedIndexChanged += new System.EventHandler(this.cmbLocalEncrypt_SelectedIndexChanged);
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(180, 8);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 57;
            this.pictOnlineBkpHelp.TabStop = false;
            this.pictOnlineBkpHelp.Click += new System.EventHandler(this.pictOnlineBkpHelp_Click);
            // 
            // pictLocalBkpHelp
            // 
            this.pictLocalBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictLocalBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictLocalBkpHelp.Image")));
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(560, 8);
            this.pictLocalBkpHelp.Name = "pictLocalBkpHelp";
            this.pictLocalBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictLocalBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLocalBkpHelp.TabIndex = 56;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(600, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(47, 17);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbLocalBkp
            // 
            this.rbLocalBkp.AutoSize = true;
            this.rbLocalBkp.Location = new System.Drawing.Point(250, 6);
            this.rbLocalBkp.Name = "rbLocalBkp";
            this.rbLocalBkp.Size = new System.Drawing.Size(115, 17);
            this.rbLocalBkp.TabIndex = 3;
            this.rbLocalBkp.Text = "Local Backup Only";
            this.rbLocalBkp.UseVisualStyleBackColor = true;
            this.rbLocalBkp.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBkp
            // 
            this.rbOnlineBkp.AutoSize = true;
            this.rbOnlineBkp.Checked = true;
            this.rbOnlineBkp.Location = new System.Drawing.Point(11, 6);
            this.rbOnlineBkp.Name = "rbOnlineBkp";
            this.rbOnlineBkp.Size = new System.Drawing.Size(170, 17);
            this.rbOnlineBkp.TabIndex = 2;
            this.rbOnlineBkp.TabStop = true;
            this.rbOnlineBkp.Text = "Local Backup + Cloud Backup";
            this.rbOnlineBkp.UseVisualStyleBackColor = true;
            this.rbOnlineBkp.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnSaveBkpset
            // 
            this.btnSaveBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveBkpset.AutoSize = true;
            this.btnSaveBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.BorderThicknes = 0;
            this.btnSaveBkpset.CornerRadius.All = 4;
            this.btnSaveBkpset.CornerRadius.BottomLeft = 4;
            this.btnSaveBkpset.CornerRadius.BottomRight = 4;
            this.btnSaveBkpset.CornerRadius.TopLeft = 4;
            this.btnSaveBkpset.CornerRadius.TopRight = 4;
            this.btnSaveBkpset.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveBkpset.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnSaveBkpset.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnSaveBkpset.CustomStyle.EndPoint1 = 0;
            this.btnSaveBkpset.CustomStyle.EndPoint2 = 0;
            this.btnSaveBkpset.CustomStyle.HasMultiColor = false;
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSaveBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveBkpset.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnSaveBkpset.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnSaveBkpset.ImageStyle.ShowImage = false;
            this.btnSaveBkpset.Location = new System.Drawing.Point(33, 415);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.TabIndex = 67;
            this.btnSaveBkpset.Text = "&Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
            this.btnDeleteBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteBkpset.AutoSize = true;
            this.btnDeleteBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.BorderThicknes = 0;
            this.btnDeleteBkpset.CornerRadius.All = 4;
            this.btnDeleteBkpset.CornerRadius.BottomLeft = 4;
            this.btnDeleteBkpset.CornerRadius.BottomRight = 4;
            this.btnDeleteBkpset.CornerRadius.TopLeft = 4;
            this.btnDeleteBkpset.CornerRadius.TopRight = 4;
            this.btnDeleteBkpset.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnDeleteBkpset.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnDeleteBkpset.CustomStyle.EndPoint1 = 0;
            this.btnDeleteBkpset.CustomStyle.EndPoint2 = 0;
            this.btnDeleteBkpset.CustomStyle.HasMultiColor = false;
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnDeleteBkpset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnDeleteBkpset.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnDeleteBkpset.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnDeleteBkpset.ImageStyle.ShowImage = false;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(103, 415);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(118, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(118, 27);
            this.btnDeleteBkpset.TabIndex = 66;
            this.btnDeleteBkpset.Text = "&Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnSqlBkpSchNow
            // 
            this.btnSqlBkpSchNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSqlBkpSchNow.AutoSize = true;
            this.btnSqlBkpSchNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSqlBkpSchNow.BackColor = System.Drawing.Color.Transparent;
            this.btnSqlBkpSchNow.BorderThicknes = 0;
            this.btnSqlBkpSchNow.CornerRadius.All = 4;
            this.btnSqlBkpSchNow.CornerRadius.BottomLeft = 4;
            this.btnSqlBkpSchNow.CornerRadius.BottomRight = 4;
            this.btnSqlBkpSchNow.CornerRadius.TopLeft = 4;
            this.btnSqlBkpSchNow.CornerRadius.TopRight = 4;
            this.btnSqlBkpSchNow.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnSqlBkpSchNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnSqlBkpSchNow.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnSqlBkpSchNow.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnSqlBkpSchNow.CustomStyle.EndPoint1 = 0;
            this.btnSqlBkpSchNow.CustomStyle.EndPoint2 = 0;
            this.btnSqlBkpSchNow.CustomStyle.HasMultiColor = false;
            this.btnSqlBkpSchNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSqlBkpSchNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnSqlBkpSchNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnSqlBkpSchNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnSqlBkpSchNow.FlatAppearance.BorderSize = 0;
            this.btnSqlBkpSchNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSqlBkpSchNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSqlBkpSchNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSqlBkpSchNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnSqlBkpSchNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSqlBkpSchNow.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnSqlBkpSchNow.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnSqlBkpSchNow.ImageStyle.ShowImage = false;
            this.btnSqlBkpSchNow.Location = new System.Drawing.Point(581, 415);
            this.btnSqlBkpSchNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnSqlBkpSchNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnSqlBkpSchNow.Name = "btnSqlBkpSchNow";
            this.btnSqlBkpSchNow.Size = new System.Drawing.Size(110, 27);
            this.btnSqlBkpSchNow.TabIndex = 3;
            this.btnSqlBkpSchNow.Text = "Schedule &Now";
            this.btnSqlBkpSchNow.UseVisualStyleBackColor = false;
            this.btnSqlBkpSchNow.Click += new System.EventHandler(this.btnSqlBkpSchNow_Click);
            // 
            // lblBkpSizeValue
            // 
            this.lblBkpSizeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBkpSizeValue.AutoSize = true;
            this.lblBkpSizeValue.BackColor = System.Drawing.Color.Transparent;
            this.lblBkpSizeValue.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpSizeValue.Location = new System.Drawing.Point(641, 332);
            this.lblBkpSizeValue.Name = "lblBkpSizeValue";
            this.lblBkpSizeValue.Size = new System.Drawing.Size(47, 15);
            this.lblBkpSizeValue.TabIndex = 64;
            this.lblBkpSizeValue.Text = "0 Bytes";
            // 
            // lvwBkpDatabases
            // 
            this.lvwBkpDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwBkpDatabases.ChkSelectAll = false;
            this.lvwBkpDatabases.EnableDynamicColumns = true;
            this.lvwBkpDatabases.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwBkpDatabases.IsSorting = false;
            this.lvwBkpDatabases.Location = new System.Drawing.Point(35, 96);
            this.lvwBkpDatabases.Name = "lvwBkpDatabases";
            this.lvwBkpDatabases.Size = new System.Drawing.Size(655, 220);
            this.lvwBkpDatabases.TabIndex = 2;
            // 
            // txtBackupDest
            // 
            this.txtBackupDest.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBackupDest.BackColor = System.Drawing.Color.White;
            this.txtBackupDest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtBackupDest.Location = new System.Drawing.Point(215, 357);
            this.txtBackupDest.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtBackupDest.Name = "txtBackupDest";
            this.txtBackupDest.ReadOnly = true;
            this.txtBackupDest.Size = new System.Drawing.Size(473, 21);
            this.txtBackupDest.TabIndex = 1;
            this.txtBackupDest.TabStop = false;
            this.txtBackupDest.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtbox_AvoidKeyEvents);
            // 
            // lblSQLLocalBkpPath
            // 
            this.lblSQLLocalBkpPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSQLLocalBkpPath.AutoSize = true;
            this.lblSQLLocalBkpPath.BackColor = System.Drawing.Color.Transparent;
            this.lblSQLLocalBkpPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSQLLocalBkpPath.Location = new System.Drawing.Point(33, 360);
            this.lblSQLLocalBkpPath.Name = "lblSQLLocalBkpPath";
            this.lblSQLLocalBkpPath.Size = new System.Drawing.Size(168, 15);
            this.lblSQLLocalBkpPath.TabIndex = 57;
            this.lblSQLLocalBkpPath.Text = "SQL Server local backup path";
            // 
            // lblBkpSize
            // 
            this.lblBkpSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBkpSize.AutoSize = true;
            this.lblBkpSize.BackColor = System.Drawing.Color.Transparent;
            this.lblBkpSize.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpSize.Location = new System.Drawing.Point(568, 332);
            this.lblBkpSize.Name = "lblBkpSize";
            this.lblBkpSize.Size = new System.Drawing.Size(76, 15);
            this.lblBkpSize.TabIndex = 58;
            this.lblBkpSize.Text = "Backup size:";
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(35, 76);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(364, 15);
            this.lblInfo.TabIndex = 56;
            this.lblInfo.Text = "Select the database(s) that you want to backup to your account";
            // 
            // pnlSqlRestore
            // 
            this.pnlSqlRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSqlRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlSqlRestore.Controls.Add(this.lblRestoreProgress);
            this.pnlSqlRestore.Controls.Add(this.btnBrowseDMP);
            this.pnlSqlRestore.Controls.Add(this.tableLayoutPanel1);
            this.pnlSqlRestore.Controls.Add(this.btnRestore);
            this.pnlSqlRestore.Controls.Add(this.lvwRstDatabases);
            this.pnlSqlRestore.Controls.Add(this.LBLSELDBFILE);
            this.pnlSqlRestore.Controls.Add(this.BTNVIEWERRORLOG);
            this.pnlSqlRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlSqlRestore.Location = new System.Drawing.Point(14, 9);
            this.pnlSqlRestore.Name = "pnlSqlRestore";
            this.pnlSqlRestore.Size = new System.Drawing.Size(721, 458);
            this.pnlSqlRestore.TabIndex = 2;
            // 
            // lblRestoreProgress
            // 
            this.lblRestoreProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreProgress.AutoSize = true;
            this.lblRestoreProgress.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreProgress.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreProgress.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgress.Location = new System.Drawing.Point(26, 421);
            this.lblRestoreProgress.Name = "lblRestoreProgress";
            this.lblRestoreProgress.Size = new System.Drawing.Size(266, 15);
            this.lblRestoreProgress.TabIndex = 108;
            this.lblRestoreProgress.Text = "Restore operation is in progress, please wait ...";
            this.lblRestoreProgress.Visible = false;
            // 
            // btnBrowseDMP
            // 
            this.btnBrowseDMP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDMP.AutoSize = true;
            this.btnBrowseDMP.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseDMP.BorderThicknes = 0;
            this.btnBrowseDMP.CornerRadius.All = 4;
            this.btnBrowseDMP.CornerRadius.BottomLeft = 4;
            this.btnBrowseDMP.CornerRadius.BottomRight = 4;
            this.btnBrowseDMP.CornerRadius.TopLeft = 4;
            this.btnBrowseDMP.CornerRadius.TopRight = 4;
            this.btnBrowseDMP.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowseDMP.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowseDMP.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowseDMP.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowseDMP.CustomStyle.EndPoint1 = 0;
            this.btnBrowseDMP.CustomStyle.EndPoint2 = 0;
            this.btnBrowseDMP.CustomStyle.HasMultiColor = false;
            this.btnBrowseDMP.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowseDMP.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowseDMP.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowseDMP.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnBrowseDMP.FlatAppearance.BorderSize = 0;
            this.btnBrowseDMP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseDMP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseDMP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseDMP.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseDMP.ForeColor = System.Drawing.SystemColors.Window;
            this.btnBrowseDMP.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowseDMP.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowseDMP.ImageStyle.ShowImage = false;
            this.btnBrowseDMP.Location = new System.Drawing.Point(534, 205);
            this.btnBrowseDMP.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnBrowseDMP.Name = "btnBrowseDMP";
            this.btnBrowseDMP.Size = new System.Drawing.Size(156, 27);
            this.btnBrowseDMP.TabIndex = 5;
            this.btnBrowseDMP.Text = "&Add database files to list";
            this.btnBrowseDMP.UseVisualStyleBackColor = false;
            this.btnBrowseDMP.Click += new System.EventHandler(this.btnBrowseDMP_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.73096F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0.5076142F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.76142F));
            this.tableLayoutPanel1.Controls.Add(this.bufferedPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.bufferedPanel2, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(29, 235);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(678, 177);
            this.tableLayoutPanel1.TabIndex = 106;
            // 
            // bufferedPanel1
            // 
            this.bufferedPanel1.Controls.Add(this.bufferedFlowLayoutPanel1);
            this.bufferedPanel1.Controls.Add(this.LBLLOGFILE);
            this.bufferedPanel1.Controls.Add(this.LBLDBFILEDETAILS);
            this.bufferedPanel1.Controls.Add(this.LBLDATAFILE);
            this.bufferedPanel1.Controls.Add(this.txtDataFileName);
            this.bufferedPanel1.Controls.Add(this.txtLogFileName);
            this.bufferedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bufferedPanel1.Location = new System.Drawing.Point(3, 3);
            this.bufferedPanel1.Name = "bufferedPanel1";
            this.bufferedPanel1.Size = new System.Drawing.Size(324, 171);
            this.bufferedPanel1.TabIndex = 104;
            // 
            // bufferedFlowLayoutPanel1
            // 
            this.bufferedFlowLayoutPanel1.Controls.Add(this.LBLFILENAME);
            this.bufferedFlowLayoutPanel1.Controls.Add(this.lblDMPFileName);
            this.bufferedFlowLayoutPanel1.Location = new System.Drawing.Point(3, 35);
            this.bufferedFlowLayoutPanel1.Name = "bufferedFlowLayoutPanel1";
            this.bufferedFlowLayoutPanel1.Size = new System.Drawing.Size(316, 21);
            this.bufferedFlowLayoutPanel1.TabIndex = 104;
            // 
            // LBLFILENAME
            // 
            this.LBLFILENAME.AutoSize = true;
            this.LBLFILENAME.BackColor = System.Drawing.Color.Transparent;
            this.LBLFILENAME.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLFILENAME.Location = new System.Drawing.Point(3, 0);
            this.LBLFILENAME.Name = "LBLFILENAME";
            this.LBLFILENAME.Size = new System.Drawing.Size(65, 15);
            this.LBLFILENAME.TabIndex = 89;
            this.LBLFILENAME.Text = "File name:";
            // 
            // lblDMPFileName
            // 
            this.lblDMPFileName.AutoSize = true;
            this.lblDMPFileName.BackColor = System.Drawing.Color.Transparent;
            this.lblDMPFileName.Location = new System.Drawing.Point(74, 0);
            this.lblDMPFileName.Name = "lblDMPFileName";
            this.lblDMPFileName.Size = new System.Drawing.Size(10, 15);
            this.lblDMPFileName.TabIndex = 102;
            this.lblDMPFileName.Text = ":";
            // 
            // LBLLOGFILE
            // 
            this.LBLLOGFILE.AutoSize = true;
            this.LBLLOGFILE.BackColor = System.Drawing.Color.Transparent;
            this.LBLLOGFILE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLLOGFILE.Location = new System.Drawing.Point(11, 106);
            this.LBLLOGFILE.Name = "LBLLOGFILE";
            this.LBLLOGFILE.Size = new System.Drawing.Size(50, 15);
            this.LBLLOGFILE.TabIndex = 103;
            this.LBLLOGFILE.Text = "Log file:";
            // 
            // LBLDBFILEDETAILS
            // 
            this.LBLDBFILEDETAILS.AutoSize = true;
            this.LBLDBFILEDETAILS.BackColor = System.Drawing.Color.Transparent;
            this.LBLDBFILEDETAILS.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDBFILEDETAILS.Location = new System.Drawing.Point(3, 11);
            this.LBLDBFILEDETAILS.Name = "LBLDBFILEDETAILS";
            this.LBLDBFILEDETAILS.Size = new System.Drawing.Size(170, 15);
            this.LBLDBFILEDETAILS.TabIndex = 88;
            this.LBLDBFILEDETAILS.Text = "Database backup file details:";
            // 
            // LBLDATAFILE
            // 
            this.LBLDATAFILE.AutoSize = true;
            this.LBLDATAFILE.BackColor = System.Drawing.Color.Transparent;
            this.LBLDATAFILE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDATAFILE.Location = new System.Drawing.Point(6, 64);
            this.LBLDATAFILE.Name = "LBLDATAFILE";
            this.LBLDATAFILE.Size = new System.Drawing.Size(55, 15);
            this.LBLDATAFILE.TabIndex = 83;
            this.LBLDATAFILE.Text = "Data file:";
            // 
            // txtDataFileName
            // 
            this.txtDataFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDataFileName.BackColor = System.Drawing.Color.White;
            this.txtDataFileName.Location = new System.Drawing.Point(6, 82);
            this.txtDataFileName.Name = "txtDataFileName";
            this.txtDataFileName.ReadOnly = true;
            this.txtDataFileName.Size = new System.Drawing.Size(303, 21);
            this.txtDataFileName.TabIndex = 7;
            this.txtDataFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtDataFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogFileName.BackColor = System.Drawing.Color.White;
            this.txtLogFileName.Location = new System.Drawing.Point(6, 126);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.ReadOnly = true;
            this.txtLogFileName.Size = new System.Drawing.Size(303, 21);
            this.txtLogFileName.TabIndex = 8;
            this.txtLogFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtLogFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // bufferedPanel2
            // 
            this.bufferedPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bufferedPanel2.Controls.Add(this.btnDataBrowse);
            this.bufferedPanel2.Controls.Add(this.btnLogBrowse);
            this.bufferedPanel2.Controls.Add(this.LBLRESTOREDBDETAILS);
            this.bufferedPanel2.Controls.Add(this.LBLDBNAME);
            this.bufferedPanel2.Controls.Add(this.LBLDATAFILELOC);
            this.bufferedPanel2.Controls.Add(this.LBLTXNLOGLOC);
            this.bufferedPanel2.Controls.Add(this.txtRstLogFileName);
            this.bufferedPanel2.Controls.Add(this.txtDatabaseName);
            this.bufferedPanel2.Controls.Add(this.txtRstDataFileName);
            this.bufferedPanel2.Location = new System.Drawing.Point(336, 3);
            this.bufferedPanel2.Name = "bufferedPanel2";
            this.bufferedPanel2.Size = new System.Drawing.Size(339, 171);
            this.bufferedPanel2.TabIndex = 105;
            // 
            // btnDataBrowse
            // 
            this.btnDataBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDataBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnDataBrowse.BorderThicknes = 0;
            this.btnDataBrowse.CornerRadius.All = 4;
            this.btnDataBrowse.CornerRadius.BottomLeft = 4;
            this.btnDataBrowse.CornerRadius.BottomRight = 4;
            this.btnDataBrowse.CornerRadius.TopLeft = 4;
            this.btnDataBrowse.CornerRadius.TopRight = 4;
            this.btnDataBrowse.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnDataBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnDataBrowse.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnDataBrowse.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnDataBrowse.CustomStyle.EndPoint1 = 0;
            this.btnDataBrowse.CustomStyle.EndPoint2 = 0;
            this.btnDataBrowse.CustomStyle.HasMultiColor = false;
            this.btnDataBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnDataBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnDataBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnDataBrowse.FlatAppearance.BorderSize = 0;
            this.btnDataBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDataBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDataBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDataBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDataBrowse.ForeColor = System.Drawing.Color.White;
            this.btnDataBrowse.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnDataBrowse.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnDataBrowse.ImageStyle.ShowImage = false;
            this.btnDataBrowse.Location = new System.Drawing.Point(288, 79);
            this.btnDataBrowse.Name = "btnDataBrowse";
            this.btnDataBrowse.Size = new System.Drawing.Size(32, 21);
            this.btnDataBrowse.TabIndex = 112;
            this.btnDataBrowse.Text = ". . .";
            this.btnDataBrowse.UseVisualStyleBackColor = false;
            this.btnDataBrowse.Click += new System.EventHandler(this.btnDataBrowse_Click);
            // 
            // btnLogBrowse
            // 
            this.btnLogBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnLogBrowse.BorderThicknes = 0;
            this.btnLogBrowse.CornerRadius.All = 4;
            this.btnLogBrowse.CornerRadius.BottomLeft = 4;
            this.btnLogBrowse.CornerRadius.BottomRight = 4;
            this.btnLogBrowse.CornerRadius.TopLeft = 4;
            this.btnLogBrowse.CornerRadius.TopRight = 4;
            this.btnLogBrowse.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnLogBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnLogBrowse.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnLogBrowse.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnLogBrowse.CustomStyle.EndPoint1 = 0;
            this.btnLogBrowse.CustomStyle.EndPoint2 = 0;
            this.btnLogBrowse.CustomStyle.HasMultiColor = false;
            this.btnLogBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnLogBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnLogBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnLogBrowse.FlatAppearance.BorderSize = 0;
            this.btnLogBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnLogBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnLogBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnLogBrowse.ForeColor = System.Drawing.Color.White;
            this.btnLogBrowse.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnLogBrowse.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnLogBrowse.ImageStyle.ShowImage = false;
            this.btnLogBrowse.Location = new System.Drawing.Point(288, 123);
            this.btnLogBrowse.Name = "btnLogBrowse";
            this.btnLogBrowse.Size = new System.Drawing.Size(32, 21);
            this.btnLogBrowse.TabIndex = 111;
            this.btnLogBrowse.Text = ". . .";
            this.btnLogBrowse.UseVisualStyleBackColor = false;
            this.btnLogBrowse.Click += new System.EventHandler(this.btnLogBrowse_Click);
            // 
            // LBLRESTOREDBDETAILS
            // 
            this.LBLRESTOREDBDETAILS.AutoSize = true;
            this.LBLRESTOREDBDETAILS.BackColor = System.Drawing.Color.Transparent;
            this.LBLRESTOREDBDETAILS.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRESTOREDBDETAILS.Location = new System.Drawing.Point(12, 9);
            this.LBLRESTOREDBDETAILS.Name = "LBLRESTOREDBDETAILS";
            this.LBLRESTOREDBDETAILS.Size = new System.Drawing.Size(152, 15);
            this.LBLRESTOREDBDETAILS.TabIndex = 90;
            this.LBLRESTOREDBDETAILS.Text = "Restore database details:";
            // 
            // LBLDBNAME
            // 
            this.LBLDBNAME.AutoSize = true;
            this.LBLDBNAME.BackColor = System.Drawing.Color.Transparent;
            this.LBLDBNAME.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDBNAME.Location = new System.Drawing.Point(12, 35);
            this.LBLDBNAME.Name = "LBLDBNAME";
            this.LBLDBNAME.Size = new System.Drawing.Size(99, 15);
            this.LBLDBNAME.TabIndex = 84;
            this.LBLDBNAME.Text = "Database name:";
            // 
            // LBLDATAFILELOC
            // 
            this.LBLDATAFILELOC.AutoSize = true;
            this.LBLDATAFILELOC.BackColor = System.Drawing.Color.Transparent;
            this.LBLDATAFILELOC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDATAFILELOC.Location = new System.Drawing.Point(12, 62);
            this.LBLDATAFILELOC.Name = "LBLDATAFILELOC";
            this.LBLDATAFILELOC.Size = new System.Drawing.Size(101, 15);
            this.LBLDATAFILELOC.TabIndex = 85;
            this.LBLDATAFILELOC.Text = "Data file location:";
            // 
            // LBLTXNLOGLOC
            // 
            this.LBLTXNLOGLOC.AutoSize = true;
            this.LBLTXNLOGLOC.BackColor = System.Drawing.Color.Transparent;
            this.LBLTXNLOGLOC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLTXNLOGLOC.Location = new System.Drawing.Point(12, 106);
            this.LBLTXNLOGLOC.Name = "LBLTXNLOGLOC";
            this.LBLTXNLOGLOC.Size = new System.Drawing.Size(145, 15);
            this.LBLTXNLOGLOC.TabIndex = 86;
            this.LBLTXNLOGLOC.Text = "Transaction Log location:";
            // 
            // txtRstLogFileName
            // 
            this.txtRstLogFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRstLogFileName.BackColor = System.Drawing.Color.White;
            this.txtRstLogFileName.Location = new System.Drawing.Point(12, 124);
            this.txtRstLogFileName.Name = "txtRstLogFileName";
            this.txtRstLogFileName.ReadOnly = true;
            this.txtRstLogFileName.Size = new System.Drawing.Size(269, 21);
            this.txtRstLogFileName.TabIndex = 10;
            this.txtRstLogFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtbox_AvoidKeyEvents);
            this.txtRstLogFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtRstLogFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // txtDatabaseName
            // 
            this.txtDatabaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatabaseName.Location = new System.Drawing.Point(103, 32);
            this.txtDatabaseName.Name = "txtDatabaseName";
            this.txtDatabaseName.Size = new System.Drawing.Size(178, 21);
            this.txtDatabaseName.TabIndex = 97;
            this.txtDatabaseName.Leave += new System.EventHandler(this.txtDatabaseName_Leave);
            // 
            // txtRstDataFileName
            // 
            this.txtRstDataFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRstDataFileName.BackColor = System.Drawing.Color.White;
            this.txtRstDataFileName.Location = new System.Drawing.Point(12, 80);
            this.txtRstDataFileName.Name = "txtRstDataFileName";
            this.txtRstDataFileName.ReadOnly = true;
            this.txtRstDataFileName.Size = new System.Drawing.Size(269, 21);
            this.txtRstDataFileName.TabIndex = 9;
            this.txtRstDataFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtbox_AvoidKeyEvents);
            this.txtRstDataFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtRstDataFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // btnRestore
            // 
            this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestore.AutoSize = true;
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.BorderThicknes = 0;
            this.btnRestore.CornerRadius.All = 4;
            this.btnRestore.CornerRadius.BottomLeft = 4;
            this.btnRestore.CornerRadius.BottomRight = 4;
            this.btnRestore.CornerRadius.TopLeft = 4;
            this.btnRestore.CornerRadius.TopRight = 4;
            this.btnRestore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRestore.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnRestore.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnRestore.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnRestore.CustomStyle.EndPoint1 = 0;
            this.btnRestore.CustomStyle.EndPoint2 = 0;
            this.btnRestore.CustomStyle.HasMultiColor = false;
            this.btnRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestore.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnRestore.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnRestore.ImageStyle.ShowImage = false;
            this.btnRestore.Location = new System.Drawing.Point(601, 420);
            this.btnRestore.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 27);
            this.btnRestore.TabIndex = 11;
            this.btnRestore.Text = "&Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // lvwRstDatabases
            // 
            this.lvwRstDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwRstDatabases.ChkSelectAll = false;
            this.lvwRstDatabases.ContextMenuStrip = this.contextMenuStrip1;
            this.lvwRstDatabases.EnableDynamicColumns = true;
            this.lvwRstDatabases.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwRstDatabases.IsSorting = false;
            this.lvwRstDatabases.Location = new System.Drawing.Point(29, 48);
            this.lvwRstDatabases.Name = "lvwRstDatabases";
            this.lvwRstDatabases.Size = new System.Drawing.Size(661, 149);
            this.lvwRstDatabases.TabIndex = 6;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(108, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // LBLSELDBFILE
            // 
            this.LBLSELDBFILE.AutoSize = true;
            this.LBLSELDBFILE.BackColor = System.Drawing.Color.Transparent;
            this.LBLSELDBFILE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLSELDBFILE.Location = new System.Drawing.Point(26, 18);
            this.LBLSELDBFILE.Name = "LBLSELDBFILE";
            this.LBLSELDBFILE.Size = new System.Drawing.Size(444, 15);
            this.LBLSELDBFILE.TabIndex = 87;
            this.LBLSELDBFILE.Text = "Select the database backup file (\'.dmp\') to be restored to your MS SQL Server";
            // 
            // BTNVIEWERRORLOG
            // 
            this.BTNVIEWERRORLOG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNVIEWERRORLOG.AutoSize = true;
            this.BTNVIEWERRORLOG.BackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.BorderThicknes = 0;
            this.BTNVIEWERRORLOG.CornerRadius.All = 4;
            this.BTNVIEWERRORLOG.CornerRadius.BottomLeft = 4;
            this.BTNVIEWERRORLOG.CornerRadius.BottomRight = 4;
            this.BTNVIEWERRORLOG.CornerRadius.TopLeft = 4;
            this.BTNVIEWERRORLOG.CornerRadius.TopRight = 4;
            this.BTNVIEWERRORLOG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTNVIEWERRORLOG.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.BTNVIEWERRORLOG.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.BTNVIEWERRORLOG.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.BTNVIEWERRORLOG.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.BTNVIEWERRORLOG.CustomStyle.EndPoint1 = 0;
            this.BTNVIEWERRORLOG.CustomStyle.EndPoint2 = 0;
            this.BTNVIEWERRORLOG.CustomStyle.HasMultiColor = false;
            this.BTNVIEWERRORLOG.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.BTNVIEWERRORLOG.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.BTNVIEWERRORLOG.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.BTNVIEWERRORLOG.FlatAppearance.BorderSize = 0;
            this.BTNVIEWERRORLOG.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTNVIEWERRORLOG.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.BTNVIEWERRORLOG.ForeColor = System.Drawing.SystemColors.Window;
            this.BTNVIEWERRORLOG.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.BTNVIEWERRORLOG.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.BTNVIEWERRORLOG.ImageStyle.ShowImage = false;
            this.BTNVIEWERRORLOG.Location = new System.Drawing.Point(476, 420);
            this.BTNVIEWERRORLOG.MinimumSize = new System.Drawing.Size(118, 27);
            this.BTNVIEWERRORLOG.Name = "BTNVIEWERRORLOG";
            this.BTNVIEWERRORLOG.Size = new System.Drawing.Size(118, 27);
            this.BTNVIEWERRORLOG.TabIndex = 107;
            this.BTNVIEWERRORLOG.Text = "View Error Log";
            this.BTNVIEWERRORLOG.UseVisualStyleBackColor = false;
            this.BTNVIEWERRORLOG.Visible = false;
            this.BTNVIEWERRORLOG.Click += new System.EventHandler(this.btnViewErrorLog_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // lblTopMessage
            // 
            this.lblTopMessage.AutoSize = true;
            this.lblTopMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblTopMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTopMessage.Location = new System.Drawing.Point(35, 15);
            this.lblTopMessage.Name = "lblTopMessage";
            this.lblTopMessage.Size = new System.Drawing.Size(313, 15);
            this.lblTopMessage.TabIndex = 119;
            this.lblTopMessage.Text = "Performs one or more MS SQL server database backup.";
            // 
            // SQLServerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlSqlServer);
            this.Name = "SQLServerControl";
            this.Size = new System.Drawing.Size(748, 482);
            this.pnlSqlServer.ResumeLayout(false);
            this.pnlSqlBackup.ResumeLayout(false);
            this.pnlSqlBackup.PerformLayout();
            this.pnlBackupType.ResumeLayout(false);
            this.pnlBackupType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictIncHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictDiffHelp)).EndInit();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlSqlRestore.ResumeLayout(false);
            this.pnlSqlRestore.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.bufferedPanel1.ResumeLayout(false);
            this.bufferedPanel1.PerformLayout();
            this.bufferedFlowLayoutPanel1.ResumeLayout(false);
            this.bufferedFlowLayoutPanel1.PerformLayout();
            this.bufferedPanel2.ResumeLayout(false);
            this.bufferedPanel2.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlSqlServer;
        private System.Windows.Forms.Panel pnlSqlRestore;
        private System.Windows.Forms.TextBox txtRstLogFileName;
        private System.Windows.Forms.TextBox txtLogFileName;
        private System.Windows.Forms.TextBox txtDatabaseName;
        private System.Windows.Forms.TextBox txtRstDataFileName;
        private System.Windows.Forms.TextBox txtDataFileName;
        private System.Windows.Forms.Label LBLTXNLOGLOC;
        private System.Windows.Forms.Label LBLDATAFILELOC;
        private System.Windows.Forms.Label LBLDATAFILE;
        private System.Windows.Forms.Label LBLDBNAME;
        private System.Windows.Forms.Label LBLFILENAME;
        private System.Windows.Forms.Label LBLRESTOREDBDETAILS;
        private System.Windows.Forms.Label LBLDBFILEDETAILS;
        private System.Windows.Forms.Label LBLSELDBFILE;
        private System.Windows.Forms.Panel pnlSqlBackup;
        private System.Windows.Forms.Label lblBkpSizeValue;
        private UserControls.ListViewControl lvwBkpDatabases;
        public System.Windows.Forms.TextBox txtBackupDest;
        private System.Windows.Forms.Label lblSQLLocalBkpPath;
        private System.Windows.Forms.Label lblBkpSize;
        private System.Windows.Forms.Label lblInfo;
        private UserControls.ListViewControl lvwRstDatabases;
        private System.Windows.Forms.Label lblDMPFileName;
        private UserControls.BufferedPanel bufferedPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private UserControls.BufferedPanel bufferedPanel2;
        private System.Windows.Forms.Label lblRestoreProgress;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolTip txtBoxToolTip;
        private System.Windows.Forms.Label LBLLOGFILE;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBkp;
        private System.Windows.Forms.RadioButton rbOnlineBkp;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private UserControls.CustomButton btnSqlBkpSchNow;
        private UserControls.CustomButton btnRestore;
        private UserControls.CustomButton BTNVIEWERRORLOG;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.CustomButton btnBrowseDMP;
        private UserControls.CustomButton btnBrowsePath;
        private UserControls.CustomButton btnDataBrowse;
        private UserControls.CustomButton btnLogBrowse;
        private UserControls.BufferedFlowLayoutPanel bufferedFlowLayoutPanel1;
        private System.Windows.Forms.ComboBox cmbLocalEncrypt;
        private System.Windows.Forms.Label lblTotalSize;
        private System.Windows.Forms.Panel pnlBackupType;
        private System.Windows.Forms.Label lblBkpType;
        private System.Windows.Forms.RadioButton rbDiff;
        private System.Windows.Forms.RadioButton rbInc;
        private System.Windows.Forms.PictureBox pictIncHelp;
        private System.Windows.Forms.PictureBox pictDiffHelp;
        private System.Windows.Forms.Label lblTopMessage;
    }
}
