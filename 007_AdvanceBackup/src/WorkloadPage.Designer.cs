namespace AdvanceBackup
{
    partial class WorkloadPage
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
            this.pnlBackup = new System.Windows.Forms.Panel();
            this.lblBackupTitle = new System.Windows.Forms.Label();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.lblBackupDest = new System.Windows.Forms.Label();
            this.txtBackupDest = new System.Windows.Forms.TextBox();
            this.btnBrowsePath = new System.Windows.Forms.Button();
            this.btnScheduleNow = new UserControls.CustomButton();
            this.pnlRestore = new System.Windows.Forms.Panel();
            this.lblRestoreTitle = new System.Windows.Forms.Label();
            this.txtRestoreFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseRestore = new System.Windows.Forms.Button();
            this.lblRestoreResult = new System.Windows.Forms.Label();
            this.btnRestore = new UserControls.CustomButton();
            this.pnlBackup.SuspendLayout();
            this.pnlRestore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBackup
            // 
            this.pnlBackup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlBackup.Controls.Add(this.lblBackupTitle);
            this.pnlBackup.Controls.Add(this.rbOnlineBackup);
            this.pnlBackup.Controls.Add(this.rbLocalBackup);
            this.pnlBackup.Controls.Add(this.lblBackupDest);
            this.pnlBackup.Controls.Add(this.txtBackupDest);
            this.pnlBackup.Controls.Add(this.btnBrowsePath);
            this.pnlBackup.Controls.Add(this.btnScheduleNow);
            this.pnlBackup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlBackup.Name = "pnlBackup";
            this.pnlBackup.TabIndex = 0;
            // 
            // lblBackupTitle
            // 
            this.lblBackupTitle.AutoSize = true;
            this.lblBackupTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblBackupTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBackupTitle.Location = new System.Drawing.Point(35, 15);
            this.lblBackupTitle.Name = "lblBackupTitle";
            this.lblBackupTitle.TabIndex = 0;
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(35, 50);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.TabIndex = 1;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(200, 50);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.TabIndex = 2;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            // 
            // lblBackupDest
            // 
            this.lblBackupDest.AutoSize = true;
            this.lblBackupDest.Location = new System.Drawing.Point(35, 92);
            this.lblBackupDest.Name = "lblBackupDest";
            this.lblBackupDest.TabIndex = 3;
            this.lblBackupDest.Text = "Backup location:";
            // 
            // txtBackupDest
            // 
            this.txtBackupDest.BackColor = System.Drawing.Color.White;
            this.txtBackupDest.Location = new System.Drawing.Point(150, 89);
            this.txtBackupDest.Name = "txtBackupDest";
            this.txtBackupDest.ReadOnly = true;
            this.txtBackupDest.Size = new System.Drawing.Size(420, 21);
            this.txtBackupDest.TabIndex = 4;
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Location = new System.Drawing.Point(576, 88);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(32, 23);
            this.btnBrowsePath.TabIndex = 5;
            this.btnBrowsePath.Text = ". . .";
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnScheduleNow
            // 
            this.btnScheduleNow.BackColor = System.Drawing.Color.Transparent;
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
            this.btnScheduleNow.Location = new System.Drawing.Point(498, 140);
            this.btnScheduleNow.Name = "btnScheduleNow";
            this.btnScheduleNow.Size = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.TabIndex = 6;
            this.btnScheduleNow.Text = "Schedule &Now";
            this.btnScheduleNow.UseVisualStyleBackColor = false;
            this.btnScheduleNow.Click += new System.EventHandler(this.btnScheduleNow_Click);
            // 
            // pnlRestore
            // 
            this.pnlRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlRestore.Controls.Add(this.lblRestoreTitle);
            this.pnlRestore.Controls.Add(this.txtRestoreFolder);
            this.pnlRestore.Controls.Add(this.btnBrowseRestore);
            this.pnlRestore.Controls.Add(this.lblRestoreResult);
            this.pnlRestore.Controls.Add(this.btnRestore);
            this.pnlRestore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRestore.Name = "pnlRestore";
            this.pnlRestore.TabIndex = 1;
            // 
            // lblRestoreTitle
            // 
            this.lblRestoreTitle.AutoSize = true;
            this.lblRestoreTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreTitle.Location = new System.Drawing.Point(35, 15);
            this.lblRestoreTitle.Name = "lblRestoreTitle";
            this.lblRestoreTitle.TabIndex = 0;
            // 
            // txtRestoreFolder
            // 
            this.txtRestoreFolder.BackColor = System.Drawing.Color.White;
            this.txtRestoreFolder.Location = new System.Drawing.Point(35, 50);
            this.txtRestoreFolder.Name = "txtRestoreFolder";
            this.txtRestoreFolder.ReadOnly = true;
            this.txtRestoreFolder.Size = new System.Drawing.Size(535, 21);
            this.txtRestoreFolder.TabIndex = 1;
            // 
            // btnBrowseRestore
            // 
            this.btnBrowseRestore.Location = new System.Drawing.Point(576, 49);
            this.btnBrowseRestore.Name = "btnBrowseRestore";
            this.btnBrowseRestore.Size = new System.Drawing.Size(32, 23);
            this.btnBrowseRestore.TabIndex = 2;
            this.btnBrowseRestore.Text = ". . .";
            this.btnBrowseRestore.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblRestoreResult
            // 
            this.lblRestoreResult.AutoSize = true;
            this.lblRestoreResult.Location = new System.Drawing.Point(35, 95);
            this.lblRestoreResult.Name = "lblRestoreResult";
            this.lblRestoreResult.TabIndex = 3;
            // 
            // btnRestore
            // 
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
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
            this.btnRestore.Location = new System.Drawing.Point(498, 140);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(110, 27);
            this.btnRestore.TabIndex = 4;
            this.btnRestore.Text = "&Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // WorkloadPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlBackup);
            this.Controls.Add(this.pnlRestore);
            this.Name = "WorkloadPage";
            this.Size = new System.Drawing.Size(748, 482);
            this.pnlBackup.ResumeLayout(false);
            this.pnlBackup.PerformLayout();
            this.pnlRestore.ResumeLayout(false);
            this.pnlRestore.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBackup;
        private System.Windows.Forms.Label lblBackupTitle;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.Label lblBackupDest;
        private System.Windows.Forms.TextBox txtBackupDest;
        private System.Windows.Forms.Button btnBrowsePath;
        private UserControls.CustomButton btnScheduleNow;
        private System.Windows.Forms.Panel pnlRestore;
        private System.Windows.Forms.Label lblRestoreTitle;
        private System.Windows.Forms.TextBox txtRestoreFolder;
        private System.Windows.Forms.Button btnBrowseRestore;
        private System.Windows.Forms.Label lblRestoreResult;
        private UserControls.CustomButton btnRestore;
    }
}
