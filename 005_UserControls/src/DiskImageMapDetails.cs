using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.Utility;

namespace UserControls
{
    /// <summary>
    /// Asks for the credentials of the share behind a mapped drive and connects to it; while it
    /// connects the host stops polling the service ("0"), and goes on afterwards ("1").
    /// </summary>
    public class DiskImageMapDetails : Form
    {
        private readonly TextBox txtUserName = new TextBox { Name = "txtUserName", Location = new Point(110, 70), Width = 240 };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new Point(110, 102), Width = 240, UseSystemPasswordChar = true };
        private readonly Util objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);

        public event EventHandler<Util.StatusEventArgs> StopServicePolling;

        public DiskImageMapDetails(string driveLetter, string uncPath)
        {
            UNCPath = uncPath;
            Name = "DiskImageMapDetails";
            Text = driveLetter;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(370, 180);
            Controls.Add(new Label { Text = "Drive " + driveLetter + " is mapped to " + uncPath + ".\nEnter the credentials of the share.", Location = new Point(12, 12), Size = new Size(346, 48) });
            Controls.Add(new Label { Text = "User name:", Location = new Point(12, 73), AutoSize = true });
            Controls.Add(new Label { Text = "Password:", Location = new Point(12, 105), AutoSize = true });
            Controls.Add(txtUserName);
            Controls.Add(txtPassword);
            CustomButton btnOK = new CustomButton { Name = "btnOK", Text = "OK", Location = new Point(180, 140), Size = new Size(80, 28) };
            CustomButton btnCancel = new CustomButton { Name = "btnCancel", Text = "Cancel", Location = new Point(270, 140), Size = new Size(80, 28), DialogResult = DialogResult.Cancel };
            btnOK.CustomStyle.NormalColor = btnCancel.CustomStyle.NormalColor = Color.FromArgb(22, 144, 196);
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>The share the drive maps to, as connected.</summary>
        public string UNCPath { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            List<string> errors;
            string mappedPath = UNCPath;
            if (StopServicePolling != null)
                StopServicePolling(this, new Util.StatusEventArgs("0"));
            bool connected = objUtil.CheckNetUseCommand(UNCPath, txtUserName.Text, txtPassword.Text, out errors, ref mappedPath, string.Empty);
            if (StopServicePolling != null)
                StopServicePolling(this, new Util.StatusEventArgs("1"));
            if (!connected)
            {
                MessageBoxForm.Show(errors != null && errors.Count > 0 ? string.Join("\n", errors) : "Could not connect to " + UNCPath);
                return;
            }
            UNCPath = string.IsNullOrEmpty(mappedPath) ? UNCPath : mappedPath;
            DialogResult = DialogResult.OK;
        }
    }
}
