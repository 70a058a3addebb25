namespace AdvanceBackup.Exchange
{
    partial class ExchBrickControl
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Inbox");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Outbox");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Deleted Items");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Sent Items");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Calender");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Drafts");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Contacts");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Journals");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Tasks");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Notes");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Folders");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExchBrickControl));
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlTreeView = new System.Windows.Forms.Panel();
            this.btnBrowse = new UserControls.CustomButton();
            this.txtExBrickTmpPath = new System.Windows.Forms.TextBox();
            this.lblTempPath = new System.Windows.Forms.Label();
            this.tvExchBrick = new System.Windows.Forms.TreeView();
            this.pnlImportProc = new System.Windows.Forms.Panel();
            this.rbReplaceData = new System.Windows.Forms.RadioButton();
            this.rbMergeData = new System.Windows.Forms.RadioButton();
            this.rbCopyData = new System.Windows.Forms.RadioButton();
            this.lblReplaceData = new System.Windows.Forms.Label();
            this.lblMergeData = new System.Windows.Forms.Label();
            this.lblCopyData = new System.Windows.Forms.Label();
            this.lblImportProc = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bntImportProc = new System.Windows.Forms.Button();
            this.btnSelDirBackup = new System.Windows.Forms.Button();
            this.cmbSearchCriteria = new System.Windows.Forms.ComboBox();
            this.dtpToDate = new System.Windows.Forms.DateTimePicker();
            this.dtpFromDate = new System.Windows.Forms.DateTimePicker();
            this.chkMsgDetails = new System.Windows.Forms.CheckBox();
            this.chkDatewise = new System.Windows.Forms.CheckBox();
            this.chkBackupAllMsg = new System.Windows.Forms.CheckBox();
            this.txtMessageSub = new System.Windows.Forms.TextBox();
            this.txtAttachName = new System.Windows.Forms.TextBox();
            this.lblSearchCriteria = new System.Windows.Forms.Label();
            this.lblMessageSub = new System.Windows.Forms.Label();
            this.lblAttachName = new System.Windows.Forms.Label();
            this.lblFromDate = new System.Windows.Forms.Label();
            this.lblToDate = new System.Windows.Forms.Label();
            this.pnlFolders = new System.Windows.Forms.Panel();
            this.lvwFolders = new System.Windows.Forms.ListView();
            this.colmn1 = new System.Windows.Forms.ColumnHeader();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.pnlExchangeBrick = new System.Windows.Forms.Panel();
            this.pnlClusterExch = new System.Windows.Forms.Panel();
            this.lblClusterExch = new System.Windows.Forms.Label();
            this.cmbClusterExchange = new System.Windows.Forms.ComboBox();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.cmbLocalEncrypt = new System.Windows.Forms.ComboBox();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.lblRestoreProgress = new System.Windows.Forms.Label();
            this.btnBackupNow = new UserControls.CustomButton();
            this.btnRestore = new UserControls.CustomButton();
            this.BTNNEXTBRICK = new UserControls.CustomButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlTreeView.SuspendLayout();
            this.pnlImportProc.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlFolders.SuspendLayout();
            this.pnlExchangeBrick.SuspendLayout();
            this.pnlClusterExch.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(20, 30);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(392, 15);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.Text = "Select the mailbox(es) for the Exchange Brick Level Mailbox Backup";
            // 
            // pnlTreeView
            // 
            this.pnlTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTreeView.BackColor = System.Drawing.Color.Transparent;
            this.pnlTreeView.Controls.Add(this.btnBrowse);
            this.pnlTreeView.Controls.Add(this.txtExBrickTmpPath);
            this.pnlTreeView.Controls.Add(this.lblTempPath);
            this.pnlTreeView.Controls.Add(this.tvExchBrick);
            this.pnlTreeView.Location = new System.Drawing.Point(14, 40);
            this.pnlTreeView.Name = "pnlTreeView";
            this.pnlTreeView.Size = new System.Drawing.Size(400, 320);
            this.pnlTreeView.TabIndex = 12;
            this.pnlTreeView.Paint += new System.Windows.Forms.PaintEventHandler(this.panelsPaint);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.BorderThicknes = 0;
            this.btnBrowse.CornerRadius.All = 4;
            this.btnBrowse.CornerRadius.BottomLeft = 4;
            this.btnBrowse.CornerRadius.BottomRight = 4;
            this.btnBrowse.CornerRadius.TopLeft = 4;
            this.btnBrowse.CornerRadius.TopRight = 4;
            this.btnBrowse.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowse.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowse.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowse.CustomStyle.EndPoint1 = 0;
            this.btnBrowse.CustomStyle.EndPoint2 = 0;
            this.btnBrowse.CustomStyle.HasMultiColor = false;
            this.btnBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowse.ForeColor = System.Drawing.Color.White;
            this.btnBrowse.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowse.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowse.ImageStyle.ShowImage = false;
            this.btnBrowse.Location = new System.Drawing.Point(360, 291);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnBrowse.TabIndex = 63;
            this.btnBrowse.Text = ". . .";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtExBrickTmpPath
            // 
            this.txtExBrickTmpPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExBrickTmpPath.BackColor = System.Drawing.Color.White;
            this.txtExBrickTmpPath.Location = new System.Drawing.Point(9, 292);
            this.txtExBrickTmpPath.Name = "txtExBrickTmpPath";
            this.txtExBrickTmpPath.ReadOnly = true;
            this.txtExBrickTmpPath.Size = new System.Drawing.Size(348, 21);
            this.txtExBrickTmpPath.TabIndex = 6;
            // 
            // lblTempPath
            // 
            this.lblTempPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTempPath.AutoSize = true;
            this.lblTempPath.Location = new System.Drawing.Point(6, 274);
            this.lblTempPath.Name = "lblTempPath";
            this.lblTempPath.Size = new System.Drawing.Size(239, 15);
            this.lblTempPath.TabIndex = 5;
            this.lblTempPath.Text = "Brick-Level Mailbox backup temporary path";
            // 
            // tvExchBrick
            // 
            this.tvExchBrick.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvExchBrick.CheckBoxes = true;
            this.tvExchBrick.Location = new System.Drawing.Point(9, 10);
            this.tvExchBrick.Name = "tvExchBrick";
            this.tvExchBrick.Size = new System.Drawing.Size(383, 248);
            this.tvExchBrick.TabIndex = 4;
            this.tvExchBrick.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvExchBrick_AfterCheck);
            this.tvExchBrick.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvExchBrick_AfterExpand);
            // 
            // pnlImportProc
            // 
            this.pnlImportProc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlImportProc.AutoScroll = true;
            this.pnlImportProc.BackColor = System.Drawing.Color.Transparent;
            this.pnlImportProc.Controls.Add(this.rbReplaceData);
            this.pnlImportProc.Controls.Add(this.rbMergeData);
            this.pnlImportProc.Controls.Add(this.rbCopyData);
            this.pnlImportProc.Controls.Add(this.lblReplaceData);
            this.pnlImportProc.Controls.Add(this.lblMergeData);
            this.pnlImportProc.Controls.Add(this.lblCopyData);
            this.pnlImportProc.Controls.Add(this.lblImportProc);
            this.pnlImportProc.Location = new System.Drawing.Point(417, 29);
            this.pnlImportProc.Name = "pnlImportProc";
            this.pnlImportProc.Size = new System.Drawing.Size(260, 375);
            this.pnlImportProc.TabIndex = 24;
            this.pnlImportProc.Visible = false;
            this.pnlImportProc.Scroll += new System.Windows.Forms.ScrollEventHandler(this.pnlImportProc_Scroll);
            this.pnlImportProc.Paint += new System.Windows.Forms.PaintEventHandler(this.panelsPaint);
            // 
            // rbReplaceData
            // 
            this.rbReplaceData.AutoSize = true;
            this.rbReplaceData.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbReplaceData.Location = new System.Drawing.Point(7, 227);
            this.rbReplaceData.Name = "rbReplaceData";
            this.rbReplaceData.Size = new System.Drawing.Size(252, 19);
            this.rbReplaceData.TabIndex = 41;
            this.rbReplaceData.Text = "Replace existing data in Exchange store";
            this.rbReplaceData.UseVisualStyleBackColor = true;
            // 
            // rbMergeData
            // 
            this.rbMergeData.AutoSize = true;
            this.rbMergeData.Checked = true;
            this.rbMergeData.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbMergeData.Location = new System.Drawing.Point(7, 143);
            this.rbMergeData.Name = "rbMergeData";
            this.rbMergeData.Size = new System.Drawing.Size(226, 19);
            this.rbMergeData.TabIndex = 41;
            this.rbMergeData.TabStop = true;
            this.rbMergeData.Text = "Merge data into the Exchange store";
            this.rbMergeData.UseVisualStyleBackColor = true;
            // 
            // rbCopyData
            // 
            this.rbCopyData.AutoSize = true;
            this.rbCopyData.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbCopyData.Location = new System.Drawing.Point(7, 46);
            this.rbCopyData.Name = "rbCopyData";
            this.rbCopyData.Size = new System.Drawing.Size(197, 19);
            this.rbCopyData.TabIndex = 41;
            this.rbCopyData.Text = "Copy data into Exchange store";
            this.rbCopyData.UseVisualStyleBackColor = true;
            // 
            // lblReplaceData
            // 
            this.lblReplaceData.AutoSize = true;
            this.lblReplaceData.Location = new System.Drawing.Point(23, 252);
            this.lblReplaceData.MaximumSize = new System.Drawing.Size(220, 0);
            this.lblReplaceData.Name = "lblReplaceData";
            this.lblReplaceData.Size = new System.Drawing.Size(216, 45);
            this.lblReplaceData.TabIndex = 40;
            this.lblReplaceData.Text = "On selecting this option, a message that already exists is deleted and then restored to the Exchange store.";
            // 
            // lblMergeData
            // 
            this.lblMergeData.AutoSize = true;
            this.lblMergeData.Location = new System.Drawing.Point(23, 168);
            this.lblMergeData.MaximumSize = new System.Drawing.Size(230, 0);
            this.lblMergeData.Name = "lblMergeData";
            this.lblMergeData.Size = new System.Drawing.Size(202, 45);
            this.lblMergeData.TabIndex = 40;
            this.lblMergeData.Text = "On selecting this option, a mail that already exists is not copied to the Exchange store.";
            // 
            // lblCopyData
            // 
            this.lblCopyData.AutoSize = true;
            this.lblCopyData.Location = new System.Drawing.Point(23, 71);
            this.lblCopyData.MaximumSize = new System.Drawing.Size(222, 0);
            this.lblCopyData.Name = "lblCopyData";
            this.lblCopyData.Size = new System.Drawing.Size(222, 60);
            this.lblCopyData.TabIndex = 40;
            this.lblCopyData.Text = "On selecting this option, the application copies the messages to the Exchange store even when it exists, resulting in duplication of the messages.";
            // 
            // lblImportProc
            // 
            this.lblImportProc.AutoSize = true;
            this.lblImportProc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblImportProc.Location = new System.Drawing.Point(5, 11);
            this.lblImportProc.Name = "lblImportProc";
            this.lblImportProc.Size = new System.Drawing.Size(109, 15);
            this.lblImportProc.TabIndex = 40;
            this.lblImportProc.Text = "Import procedure:";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.bntImportProc);
            this.panel1.Controls.Add(this.btnSelDirBackup);
            this.panel1.Controls.Add(this.cmbSearchCriteria);
            this.panel1.Controls.Add(this.dtpToDate);
            this.panel1.Controls.Add(this.dtpFromDate);
            this.panel1.Controls.Add(this.chkMsgDetails);
            this.panel1.Controls.Add(this.chkDatewise);
            this.panel1.Controls.Add(this.chkBackupAllMsg);
            this.panel1.Controls.Add(this.txtMessageSub);
            this.panel1.Controls.Add(this.txtAttachName);
            this.panel1.Controls.Add(this.lblSearchCriteria);
            this.panel1.Controls.Add(this.lblMessageSub);
            this.panel1.Controls.Add(this.lblAttachName);
            this.panel1.Controls.Add(this.lblFromDate);
            this.panel1.Controls.Add(this.lblToDate);
            this.panel1.Location = new System.Drawing.Point(399, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(265, 366);
            this.panel1.TabIndex = 13;
            this.panel1.Visible = false;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panelsPaint);
            // 
            // bntImportProc
            // 
            this.bntImportProc.Location = new System.Drawing.Point(10, 326);
            this.bntImportProc.Name = "bntImportProc";
            this.bntImportProc.Size = new System.Drawing.Size(244, 23);
            this.bntImportProc.TabIndex = 21;
            this.bntImportProc.Text = "Import Procedure";
            this.bntImportProc.UseVisualStyleBackColor = true;
            this.bntImportProc.Click += new System.EventHandler(this.bntImportProc_Click);
            // 
            // btnSelDirBackup
            // 
            this.btnSelDirBackup.Location = new System.Drawing.Point(10, 291);
            this.btnSelDirBackup.Name = "btnSelDirBackup";
            this.btnSelDirBackup.Size = new System.Drawing.Size(244, 23);
            this.btnSelDirBackup.TabIndex = 22;
            this.btnSelDirBackup.Text = "Select the folders that you wish to backup";
            this.btnSelDirBackup.UseVisualStyleBackColor = true;
            this.btnSelDirBackup.Click += new System.EventHandler(this.btnSelDirBackup_Click);
            // 
            // cmbSearchCriteria
            // 
            this.cmbSearchCriteria.Enabled = false;
            this.cmbSearchCriteria.FormattingEnabled = true;
            this.cmbSearchCriteria.Items.AddRange(new object[] {
            "Full string match",
            "Sub string match"});
            this.cmbSearchCriteria.Location = new System.Drawing.Point(10, 255);
            this.cmbSearchCriteria.Name = "cmbSearchCriteria";
            this.cmbSearchCriteria.Size = new System.Drawing.Size(244, 23);
            this.cmbSearchCriteria.TabIndex = 20;
            this.cmbSearchCriteria.Text = "Full string match";
            // 
            // dtpToDate
            // 
            this.dtpToDate.Enabled = false;
            this.dtpToDate.Location = new System.Drawing.Point(80, 80);
            this.dtpToDate.Name = "dtpToDate";
            this.dtpToDate.Size = new System.Drawing.Size(131, 21);
            this.dtpToDate.TabIndex = 18;
            // 
            // dtpFromDate
            // 
            this.dtpFromDate.Enabled = false;
            this.dtpFromDate.Location = new System.Drawing.Point(80, 56);
            this.dtpFromDate.Name = "dtpFromDate";
            this.dtpFromDate.Size = new System.Drawing.Size(131, 21);
            this.dtpFromDate.TabIndex = 19;
            // 
            // chkMsgDetails
            // 
            this.chkMsgDetails.AutoSize = true;
            this.chkMsgDetails.Enabled = false;
            this.chkMsgDetails.Location = new System.Drawing.Point(13, 115);
            this.chkMsgDetails.Name = "chkMsgDetails";
            this.chkMsgDetails.Size = new System.Drawing.Size(119, 19);
            this.chkMsgDetails.TabIndex = 16;
            this.chkMsgDetails.Text = "Message Details";
            this.chkMsgDetails.UseVisualStyleBackColor = true;
            this.chkMsgDetails.Click += new System.EventHandler(this.chkMsgDetails_Click);
            // 
            // chkDatewise
            // 
            this.chkDatewise.AutoSize = true;
            this.chkDatewise.Enabled = false;
            this.chkDatewise.Location = new System.Drawing.Point(12, 36);
            this.chkDatewise.Name = "chkDatewise";
            this.chkDatewise.Size = new System.Drawing.Size(81, 19);
            this.chkDatewise.TabIndex = 17;
            this.chkDatewise.Text = "Date wise";
            this.chkDatewise.UseVisualStyleBackColor = true;
            this.chkDatewise.Click += new System.EventHandler(this.chkDatewise_Click);
            // 
            // chkBackupAllMsg
            // 
            this.chkBackupAllMsg.AutoSize = true;
            this.chkBackupAllMsg.Checked = true;
            this.chkBackupAllMsg.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBackupAllMsg.Location = new System.Drawing.Point(12, 11);
            this.chkBackupAllMsg.Name = "chkBackupAllMsg";
            this.chkBackupAllMsg.Size = new System.Drawing.Size(164, 19);
            this.chkBackupAllMsg.TabIndex = 15;
            this.chkBackupAllMsg.Text = "Backup all the Messages";
            this.chkBackupAllMsg.UseVisualStyleBackColor = true;
            this.chkBackupAllMsg.Click += new System.EventHandler(this.chkBackupAllMsg_Click);
            // 
            // txtMessageSub
            // 
            this.txtMessageSub.Enabled = false;
            this.txtMessageSub.Location = new System.Drawing.Point(12, 202);
            this.txtMessageSub.Name = "txtMessageSub";
            this.txtMessageSub.Size = new System.Drawing.Size(242, 21);
            this.txtMessageSub.TabIndex = 13;
            // 
            // txtAttachName
            // 
            this.txtAttachName.Enabled = false;
            this.txtAttachName.Location = new System.Drawing.Point(12, 160);
            this.txtAttachName.Name = "txtAttachName";
            this.txtAttachName.Size = new System.Drawing.Size(242, 21);
            this.txtAttachName.TabIndex = 14;
            // 
            // lblSearchCriteria
            // 
            this.lblSearchCriteria.AutoSize = true;
            this.lblSearchCriteria.Location = new System.Drawing.Point(9, 237);
            this.lblSearchCriteria.Name = "lblSearchCriteria";
            this.lblSearchCriteria.Size = new System.Drawing.Size(89, 15);
            this.lblSearchCriteria.TabIndex = 9;
            this.lblSearchCriteria.Text = "Search Criteria";
            // 
            // lblMessageSub
            // 
            this.lblMessageSub.AutoSize = true;
            this.lblMessageSub.Location = new System.Drawing.Point(9, 184);
            this.lblMessageSub.Name = "lblMessageSub";
            this.lblMessageSub.Size = new System.Drawing.Size(162, 15);
            this.lblMessageSub.TabIndex = 8;
            this.lblMessageSub.Text = "(Enter the Message Subject)";
            // 
            // lblAttachName
            // 
            this.lblAttachName.AutoSize = true;
            this.lblAttachName.Location = new System.Drawing.Point(9, 139);
            this.lblAttachName.Name = "lblAttachName";
            this.lblAttachName.Size = new System.Drawing.Size(162, 15);
            this.lblAttachName.TabIndex = 10;
            this.lblAttachName.Text = "(Enter the Attachment name)";
            // 
            // lblFromDate
            // 
            this.lblFromDate.AutoSize = true;
            this.lblFromDate.Location = new System.Drawing.Point(9, 61);
            this.lblFromDate.Name = "lblFromDate";
            this.lblFromDate.Size = new System.Drawing.Size(65, 15);
            this.lblFromDate.TabIndex = 12;
            this.lblFromDate.Text = "From Date";
            // 
            // lblToDate
            // 
            this.lblToDate.AutoSize = true;
            this.lblToDate.Location = new System.Drawing.Point(25, 84);
            this.lblToDate.Name = "lblToDate";
            this.lblToDate.Size = new System.Drawing.Size(49, 15);
            this.lblToDate.TabIndex = 11;
            this.lblToDate.Text = "To Date";
            // 
            // pnlFolders
            // 
            this.pnlFolders.BackColor = System.Drawing.Color.Transparent;
            this.pnlFolders.Controls.Add(this.lvwFolders);
            this.pnlFolders.Controls.Add(this.btnOk);
            this.pnlFolders.Controls.Add(this.chkSelectAll);
            this.pnlFolders.Location = new System.Drawing.Point(34, 27);
            this.pnlFolders.Name = "pnlFolders";
            this.pnlFolders.Size = new System.Drawing.Size(250, 175);
            this.pnlFolders.TabIndex = 23;
            this.pnlFolders.Visible = false;
            // 
            // lvwFolders
            // 
            this.lvwFolders.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvwFolders.AllowColumnReorder = true;
            this.lvwFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwFolders.BackColor = System.Drawing.SystemColors.Window;
            this.lvwFolders.CheckBoxes = true;
            this.lvwFolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colmn1});
            this.lvwFolders.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwFolders.FullRowSelect = true;
            this.lvwFolders.GridLines = true;
            listViewItem1.Checked = true;
            listViewItem1.StateImageIndex = 1;
            listViewItem2.Checked = true;
            listViewItem2.StateImageIndex = 1;
            listViewItem3.Checked = true;
            listViewItem3.StateImageIndex = 1;
            listViewItem4.Checked = true;
            listViewItem4.StateImageIndex = 1;
            listViewItem5.Checked = true;
            listViewItem5.StateImageIndex = 1;
            listViewItem6.Checked = true;
            listViewItem6.StateImageIndex = 1;
            listViewItem7.Checked = true;
            listViewItem7.StateImageIndex = 1;
            listViewItem8.Checked = true;
            listViewItem8.StateImageIndex = 1;
            listViewItem9.Checked = true;
            listViewItem9.StateImageIndex = 1;
            listViewItem10.Checked = true;
            listViewItem10.StateImageIndex = 1;
            listViewItem11.Checked = true;
            listViewItem11.StateImageIndex = 1;
            this.lvwFolders.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5,
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11});
            this.lvwFolders.Location = new System.Drawing.Point(2, 0);
            this.lvwFolders.Name = "lvwFolders";
            this.lvwFolders.ShowGroups = false;
            this.lvwFolders.Size = new System.Drawing.Size(245, 128);
            this.lvwFolders.TabIndex = 40;
            this.lvwFolders.UseCompatibleStateImageBehavior = false;
            this.lvwFolders.View = System.Windows.Forms.View.Details;
            // 
            // colmn1
            // 
            this.colmn1.Text = "Use Folders";
            this.colmn1.Width = 204;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.SystemColors.Window;
            this.btnOk.Location = new System.Drawing.Point(149, 136);
            this.btnOk.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(93, 27);
            this.btnOk.TabIndex = 39;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSmallMouseDown);
            this.btnOk.MouseLeave += new System.EventHandler(this.btnSmallMouseLeave);
            this.btnOk.MouseHover += new System.EventHandler(this.btnSmallMouseHover);
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Checked = true;
            this.chkSelectAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSelectAll.Location = new System.Drawing.Point(6, 141);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(75, 19);
            this.chkSelectAll.TabIndex = 16;
            this.chkSelectAll.Text = "Select All";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.CheckedChanged += new System.EventHandler(this.chkSelectAll_CheckedChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Use Folders";
            this.columnHeader2.Width = 315;
            // 
            // pnlExchangeBrick
            // 
            this.pnlExchangeBrick.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExchangeBrick.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlExchangeBrick.Controls.Add(this.pnlClusterExch);
            this.pnlExchangeBrick.Controls.Add(this.pnlTreeView);
            this.pnlExchangeBrick.Controls.Add(this.pnlBackupOptions);
            this.pnlExchangeBrick.Controls.Add(this.btnSaveBkpset);
            this.pnlExchangeBrick.Controls.Add(this.btnDeleteBkpset);
            this.pnlExchangeBrick.Controls.Add(this.pnlImportProc);
            this.pnlExchangeBrick.Controls.Add(this.lblRestoreProgress);
            this.pnlExchangeBrick.Controls.Add(this.btnBackupNow);
            this.pnlExchangeBrick.Controls.Add(this.btnRestore);
            this.pnlExchangeBrick.Controls.Add(this.BTNNEXTBRICK);
            this.pnlExchangeBrick.Controls.Add(this.lblTitle);
            this.pnlExchangeBrick.Controls.Add(this.pnlFolders);
            this.pnlExchangeBrick.Controls.Add(this.panel1);
            this.pnlExchangeBrick.Location = new System.Drawing.Point(14, 9);
            this.pnlExchangeBrick.Name = "pnlExchangeBrick";
            this.pnlExchangeBrick.Size = new System.Drawing.Size(673, 459);
            this.pnlExchangeBrick.TabIndex = 24;
            // 
            // pnlClusterExch
            // 
            this.pnlClusterExch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlClusterExch.BackColor = System.Drawing.Color.Transparent;
            this.pnlClusterExch.Controls.Add(this.lblClusterExch);
            this.pnlClusterExch.Controls.Add(this.cmbClusterExchange);
            this.pnlClusterExch.Location = new System.Drawing.Point(375, 3);
            this.pnlClusterExch.Name = "pnlClusterExch";
            this.pnlClusterExch.Size = new System.Drawing.Size(290, 29);
            this.pnlClusterExch.TabIndex = 116;
            this.pnlClusterExch.Visible = false;
            // 
            // lblClusterExch
            // 
            this.lblClusterExch.AutoSize = true;
            this.lblClusterExch.BackColor = System.Drawing.Color.Transparent;
            this.lblClusterExch.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblClusterExch.Location = new System.Drawing.Point(25, 5);
            this.lblClusterExch.Name = "lblClusterExch";
            this.lblClusterExch.Size = new System.Drawing.Size(146, 15);
            this.lblClusterExch.TabIndex = 3;
            this.lblClusterExch.Text = "Exchange Server Name: ";
            // 
            // cmbClusterExchange
            // 
            this.cmbClusterExchange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbClusterExchange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbClusterExchange.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbClusterExchange.FormattingEnabled = true;
            this.cmbClusterExchange.Location = new System.Drawing.Point(150, 3);
            this.cmbClusterExchange.Margin = new System.Windows.Forms.Padding(0);
            this.cmbClusterExchange.Name = "cmbClusterExchange";
            this.cmbClusterExchange.Size = new System.Drawing.Size(140, 23);
            this.cmbClusterExchange.TabIndex = 114;
            this.cmbClusterExchange.SelectedIndexChanged += new System.EventHandler(this.cmbExchangeSrv_SelectedIndexChanged);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.cmbLocalEncrypt);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(19, 370);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(633, 29);
            this.pnlBackupOptions.TabIndex = 113;
            this.pnlBackupOptions.Visible = false;
            // 
            // cmbLocalEncrypt
            // 
            this.cmbLocalEncrypt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocalEncrypt.FormattingEnabled = true;
            this.cmbLocalEncrypt.Items.AddRange(new object[] {
            "Do not encrypt local backup data",
            "Encrypt local backup data"});
            this.cmbLocalEncrypt.Location = new System.Drawing.Point(280, 4);
            this.cmbLocalEncrypt.Margin = new System.Windows.Forms.Padding(6, 3, 2, 3);
            this.cmbLocalEncrypt.Name = "cmbLocalEncrypt";
            this.cmbLocalEncrypt.Size = new System.Drawing.Size(189, 23);
            this.cmbLocalEncrypt.TabIndex = 58;
            this.cmbLocalEncrypt.SelectedIndexChanged += new System.EventHandler(this.cmbLocalEncrypt_SelectedIndexChanged);
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(110, 9);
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
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(541, 8);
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
            this.rbBothBackup.Location = new System.Drawing.Point(557, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(50, 19);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbLocalOrBothBackup_CheckedChanged);
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(187, 6);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Size = new System.Drawing.Size(99, 19);
            this.rbLocalBackup.TabIndex = 3;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalOrBothBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(11, 6);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Size = new System.Drawing.Size(105, 19);
            this.rbOnlineBackup.TabIndex = 2;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            this.rbOnlineBackup.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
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
            this.btnSaveBkpset.Location = new System.Drawing.Point(14, 413);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(85, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(85, 27);
            this.btnSaveBkpset.TabIndex = 104;
            this.btnSaveBkpset.Text = "Save";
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
            this.btnDeleteBkpset.Location = new System.Drawing.Point(115, 413);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.TabIndex = 103;
            this.btnDeleteBkpset.Text = "Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // lblRestoreProgress
            // 
            this.lblRestoreProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreProgress.AutoSize = true;
            this.lblRestoreProgress.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRestoreProgress.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgress.Location = new System.Drawing.Point(17, 420);
            this.lblRestoreProgress.Name = "lblRestoreProgress";
            this.lblRestoreProgress.Size = new System.Drawing.Size(266, 15);
            this.lblRestoreProgress.TabIndex = 97;
            this.lblRestoreProgress.Text = "Restore operation is in progress, please wait ...";
            this.lblRestoreProgress.Visible = false;
            // 
            // btnBackupNow
            // 
            this.btnBackupNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBackupNow.AutoSize = true;
            this.btnBackupNow.BackColor = System.Drawing.Color.Transparent;
            this.btnBackupNow.BorderThicknes = 0;
            this.btnBackupNow.CornerRadius.All = 4;
            this.btnBackupNow.CornerRadius.BottomLeft = 4;
            this.btnBackupNow.CornerRadius.BottomRight = 4;
            this.btnBackupNow.CornerRadius.TopLeft = 4;
            this.btnBackupNow.CornerRadius.TopRight = 4;
            this.btnBackupNow.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBackupNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBackupNow.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBackupNow.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBackupNow.CustomStyle.EndPoint1 = 0;
            this.btnBackupNow.CustomStyle.EndPoint2 = 0;
            this.btnBackupNow.CustomStyle.HasMultiColor = false;
            this.btnBackupNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBackupNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBackupNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBackupNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnBackupNow.FlatAppearance.BorderSize = 0;
            this.btnBackupNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBackupNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBackupNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBackupNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBackupNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnBackupNow.Image = global::AdvanceBackup.Properties.Resources.ide_btn_medium_nor;
            this.btnBackupNow.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBackupNow.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBackupNow.ImageStyle.ShowImage = false;
            this.btnBackupNow.Location = new System.Drawing.Point(955, 755);
            this.btnBackupNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnBackupNow.Name = "btnBackupNow";
            this.btnBackupNow.Size = new System.Drawing.Size(118, 33);
            this.btnBackupNow.TabIndex = 41;
            this.btnBackupNow.Text = "Backup Now";
            this.btnBackupNow.UseVisualStyleBackColor = false;
            this.btnBackupNow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnBackupNow_MouseDown);
            this.btnBackupNow.MouseLeave += new System.EventHandler(this.btnBackupNow_MouseLeave);
            this.btnBackupNow.MouseHover += new System.EventHandler(this.btnBackupNow_MouseHover);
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
            this.btnRestore.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestore.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnRestore.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnRestore.ImageStyle.ShowImage = false;
            this.btnRestore.Location = new System.Drawing.Point(570, 423);
            this.btnRestore.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(93, 27);
            this.btnRestore.TabIndex = 41;
            this.btnRestore.Text = "Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Visible = false;
            this.btnRestore.Click += new System.EventHandler(this.btnNext_Click);
            this.btnRestore.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSmallMouseDown);
            this.btnRestore.MouseLeave += new System.EventHandler(this.btnSmallMouseLeave);
            this.btnRestore.MouseHover += new System.EventHandler(this.btnSmallMouseHover);
            // 
            // BTNNEXTBRICK
            // 
            this.BTNNEXTBRICK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNNEXTBRICK.AutoSize = true;
            this.BTNNEXTBRICK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BTNNEXTBRICK.BackColor = System.Drawing.Color.Transparent;
            this.BTNNEXTBRICK.BorderThicknes = 0;
            this.BTNNEXTBRICK.CornerRadius.All = 4;
            this.BTNNEXTBRICK.CornerRadius.BottomLeft = 4;
            this.BTNNEXTBRICK.CornerRadius.BottomRight = 4;
            this.BTNNEXTBRICK.CornerRadius.TopLeft = 4;
            this.BTNNEXTBRICK.CornerRadius.TopRight = 4;
            this.BTNNEXTBRICK.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.BTNNEXTBRICK.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.BTNNEXTBRICK.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.BTNNEXTBRICK.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.BTNNEXTBRICK.CustomStyle.EndPoint1 = 0;
            this.BTNNEXTBRICK.CustomStyle.EndPoint2 = 0;
            this.BTNNEXTBRICK.CustomStyle.HasMultiColor = false;
            this.BTNNEXTBRICK.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.BTNNEXTBRICK.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.BTNNEXTBRICK.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.BTNNEXTBRICK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.BTNNEXTBRICK.FlatAppearance.BorderSize = 0;
            this.BTNNEXTBRICK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTNNEXTBRICK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTNNEXTBRICK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTNNEXTBRICK.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.BTNNEXTBRICK.ForeColor = System.Drawing.SystemColors.Window;
            this.BTNNEXTBRICK.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.BTNNEXTBRICK.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.BTNNEXTBRICK.ImageStyle.ShowImage = false;
            this.BTNNEXTBRICK.Location = new System.Drawing.Point(544, 413);
            this.BTNNEXTBRICK.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.BTNNEXTBRICK.MinimumSize = new System.Drawing.Size(110, 27);
            this.BTNNEXTBRICK.Name = "BTNNEXTBRICK";
            this.BTNNEXTBRICK.Size = new System.Drawing.Size(110, 27);
            this.BTNNEXTBRICK.TabIndex = 41;
            this.BTNNEXTBRICK.Text = "Schedule Now";
            this.BTNNEXTBRICK.UseVisualStyleBackColor = false;
            this.BTNNEXTBRICK.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 200;
            this.toolTip1.ShowAlways = true;
            // 
            // ExchBrickControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlExchangeBrick);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ExchBrickControl";
            this.Size = new System.Drawing.Size(699, 482);
            this.pnlTreeView.ResumeLayout(false);
            this.pnlTreeView.PerformLayout();
            this.pnlImportProc.ResumeLayout(false);
            this.pnlImportProc.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlFolders.ResumeLayout(false);
            this.pnlFolders.PerformLayout();
            this.pnlExchangeBrick.ResumeLayout(false);
            this.pnlExchangeBrick.PerformLayout();
            this.pnlClusterExch.ResumeLayout(false);
            this.pnlClusterExch.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlTreeView;
        private System.Windows.Forms.TextBox txtExBrickTmpPath;
        private System.Windows.Forms.Label lblTempPath;
        private System.Windows.Forms.TreeView tvExchBrick;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bntImportProc;
        private System.Windows.Forms.Button btnSelDirBackup;
        private System.Windows.Forms.ComboBox cmbSearchCriteria;
        private System.Windows.Forms.DateTimePicker dtpToDate;
        private System.Windows.Forms.DateTimePicker dtpFromDate;
        private System.Windows.Forms.CheckBox chkMsgDetails;
        private System.Windows.Forms.CheckBox chkDatewise;
        private System.Windows.Forms.CheckBox chkBackupAllMsg;
        private System.Windows.Forms.TextBox txtMessageSub;
        private System.Windows.Forms.TextBox txtAttachName;
        private System.Windows.Forms.Label lblSearchCriteria;
        private System.Windows.Forms.Label lblMessageSub;
        private System.Windows.Forms.Label lblAttachName;
        private System.Windows.Forms.Label lblFromDate;
        private System.Windows.Forms.Label lblToDate;
        private System.Windows.Forms.Panel pnlFolders;
        private System.Windows.Forms.CheckBox chkSelectAll;
        private System.Windows.Forms.Button btnOk;
        private UserControls.CustomButton btnBackupNow;
        private UserControls.CustomButton BTNNEXTBRICK;
        private System.Windows.Forms.Panel pnlImportProc;
        private System.Windows.Forms.Label lblImportProc;
        private System.Windows.Forms.Label lblCopyData;
        private System.Windows.Forms.Label lblReplaceData;
        private System.Windows.Forms.Label lblMergeData;
        private System.Windows.Forms.RadioButton rbReplaceData;
        private System.Windows.Forms.RadioButton rbMergeData;
        private System.Windows.Forms.RadioButton rbCopyData;
        private UserControls.CustomButton btnRestore;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ListView lvwFolders;
        private System.Windows.Forms.ColumnHeader colmn1;
        private System.Windows.Forms.Panel pnlExchangeBrick;
        private System.Windows.Forms.Label lblRestoreProgress;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private System.Windows.Forms.ToolTip toolTip1;
        private UserControls.CustomButton btnBrowse;
        private System.Windows.Forms.Panel pnlClusterExch;
        private System.Windows.Forms.Label lblClusterExch;
        private System.Windows.Forms.ComboBox cmbClusterExchange;
        private System.Windows.Forms.ComboBox cmbLocalEncrypt;
    }
}
