namespace AdvanceBackup.Exchange
{
    partial class ExchangeServerControl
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.tvExchServer = new System.Windows.Forms.TreeView();
            this.pnlBackup = new UserControls.BufferedPanel();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.lblBkpPath = new System.Windows.Forms.Label();
            this.txtBackupDest = new System.Windows.Forms.TextBox();
            this.btnBrowsePath = new UserControls.CustomButton();
            this.btnScheduleNow = new UserControls.CustomButton();
            this.pnlRestore = new UserControls.BufferedPanel();
            this.lblRstPath = new System.Windows.Forms.Label();
            this.txtBackupFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new UserControls.CustomButton();
            this.btnRestore = new UserControls.CustomButton();
            this.pnlBackup.SuspendLayout();
            this.pnlRestore.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(740, 40);
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Text = "Select the Exchange stores to back up";
            // 
            // tvExchServer
            // 
            this.tvExchServer.CheckBoxes = true;
            this.tvExchServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvExchServer.Name = "tvExchServer";
            this.tvExchServer.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvExchServer_AfterCheck);
            // 
            // pnlBackup
            // 
            this.pnlBackup.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBackup.Controls.Add(this.rbOnlineBackup);
            this.pnlBackup.Controls.Add(this.rbLocalBackup);
            this.pnlBackup.Controls.Add(this.lblBkpPath);
            this.pnlBackup.Controls.Add(this.txtBackupDest);
            this.pnlBackup.Controls.Add(this.btnBrowsePath);
            this.pnlBackup.Controls.Add(this.btnScheduleNow);
            this.pnlBackup.Name = "pnlBackup";
            this.pnlBackup.Size = new System.Drawing.Size(740, 120);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbOnlineBackup.Location = new System.Drawing.Point(0, 5);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Text = "Online backup";
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbLocalBackup.Location = new System.Drawing.Point(160, 5);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Text = "Local backup";
            // 
            // lblBkpPath
            // 
            this.lblBkpPath.AutoSize = true;
            this.lblBkpPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpPath.Location = new System.Drawing.Point(0, 43);
            this.lblBkpPath.Name = "lblBkpPath";
            this.lblBkpPath.Text = "Backup destination:";
            // 
            // txtBackupDest
            // 
            this.txtBackupDest.Location = new System.Drawing.Point(150, 40);
            this.txtBackupDest.Name = "txtBackupDest";
            this.txtBackupDest.Size = new System.Drawing.Size(470, 20);
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.BorderThicknes = 0;
            this.btnBrowsePath.CornerRadius.All = 4;
            this.btnBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowsePath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowsePath.ForeColor = System.Drawing.SystemColors.Window;
            this.btnBrowsePath.Location = new System.Drawing.Point(630, 37);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(110, 27);
            this.btnBrowsePath.Text = "Browse";
            this.btnBrowsePath.UseVisualStyleBackColor = false;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // btnScheduleNow
            // 
            this.btnScheduleNow.BorderThicknes = 0;
            this.btnScheduleNow.CornerRadius.All = 4;
            this.btnScheduleNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnScheduleNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnScheduleNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnScheduleNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnScheduleNow.FlatAppearance.BorderSize = 0;
            this.btnScheduleNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScheduleNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnScheduleNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnScheduleNow.Location = new System.Drawing.Point(630, 85);
            this.btnScheduleNow.Name = "btnScheduleNow";
            this.btnScheduleNow.Size = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.Text = "Schedule &Now";
            this.btnScheduleNow.UseVisualStyleBackColor = false;
            this.btnScheduleNow.Click += new System.EventHandler(this.btnScheduleNow_Click);
            // 
            // pnlRestore
            // 
            this.pnlRestore.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlRestore.Controls.Add(this.lblRstPath);
            this.pnlRestore.Controls.Add(this.txtBackupFolder);
            this.pnlRestore.Controls.Add(this.btnBrowseFolder);
            this.pnlRestore.Controls.Add(this.btnRestore);
            this.pnlRestore.Name = "pnlRestore";
            this.pnlRestore.Size = new System.Drawing.Size(740, 120);
            // 
            // lblRstPath
            // 
            this.lblRstPath.AutoSize = true;
            this.lblRstPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRstPath.Location = new System.Drawing.Point(0, 8);
            this.lblRstPath.Name = "lblRstPath";
            this.lblRstPath.Text = "Backup folder:";
            // 
            // txtBackupFolder
            // 
            this.txtBackupFolder.Location = new System.Drawing.Point(150, 5);
            this.txtBackupFolder.Name = "txtBackupFolder";
            this.txtBackupFolder.ReadOnly = true;
            this.txtBackupFolder.Size = new System.Drawing.Size(470, 20);
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.BorderThicknes = 0;
            this.btnBrowseFolder.CornerRadius.All = 4;
            this.btnBrowseFolder.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowseFolder.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowseFolder.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowseFolder.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowseFolder.FlatAppearance.BorderSize = 0;
            this.btnBrowseFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseFolder.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseFolder.ForeColor = System.Drawing.SystemColors.Window;
            this.btnBrowseFolder.Location = new System.Drawing.Point(630, 2);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(110, 27);
            this.btnBrowseFolder.Text = "Browse";
            this.btnBrowseFolder.UseVisualStyleBackColor = false;
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.BorderThicknes = 0;
            this.btnRestore.CornerRadius.All = 4;
            this.btnRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestore.Location = new System.Drawing.Point(630, 85);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(110, 27);
            this.btnRestore.Text = "&Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // ExchangeServerControl
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tvExchServer);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlBackup);
            this.Controls.Add(this.pnlRestore);
            this.Name = "ExchangeServerControl";
            this.Padding = new System.Windows.Forms.Padding(20, 0, 20, 10);
            this.Size = new System.Drawing.Size(780, 520);
            this.pnlBackup.ResumeLayout(false);
            this.pnlBackup.PerformLayout();
            this.pnlRestore.ResumeLayout(false);
            this.pnlRestore.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TreeView tvExchServer;
        private UserControls.BufferedPanel pnlBackup;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.Label lblBkpPath;
        private System.Windows.Forms.TextBox txtBackupDest;
        private UserControls.CustomButton btnBrowsePath;
        private UserControls.CustomButton btnScheduleNow;
        private UserControls.BufferedPanel pnlRestore;
        private System.Windows.Forms.Label lblRstPath;
        private System.Windows.Forms.TextBox txtBackupFolder;
        private UserControls.CustomButton btnBrowseFolder;
        private UserControls.CustomButton btnRestore;
    }
}
