using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WindowsNetworking;

namespace UserControls
{
    /// <summary>The network servers and shares the browse dialog lists, and the servers signed in to.</summary>
    public class NetworkPathForBrowser
    {
        public struct validatedServersStruct
        {
            public string UNC;
            public string userName;
            public string password;
            public string type;

            public validatedServersStruct(string unc, string userName, string password, string type)
            {
                UNC = unc;
                this.userName = userName;
                this.password = password;
                this.type = type;
            }
        }

        public static List<string> validatedServers = new List<string>();
        public static List<validatedServersStruct> vs = new List<validatedServersStruct>();

        public List<string> get_allNetworkdrivers()
        {
            return NetApi.ServerEnum();
        }

        public bool PingDrive(string server)
        {
            return NetApi.Ping(server);
        }

        public List<string> EnumNetShares(string server)
        {
            return NetApi.ShareEnum(server);
        }
    }

    /// <summary>Asks for the user name and password of a server and connects to it.</summary>
    public class CredentialsForNetworkPath : Form
    {
        public static string strNewUNC = string.Empty;
        public static string strUsername = string.Empty;
        public static string strPassword = string.Empty;

        private readonly string serverName;
        private readonly TextBox txtUserName = new TextBox { Name = "txtUserName", Location = new Point(110, 40), Width = 220 };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new Point(110, 72), Width = 220, UseSystemPasswordChar = true };

        public CredentialsForNetworkPath(string serverName)
        {
            this.serverName = serverName;
            Name = "CredentialsForNetworkPath";
            Text = serverName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(350, 150);
            Controls.Add(new Label { Text = "Enter the credentials of " + serverName, Location = new Point(12, 12), AutoSize = true });
            Controls.Add(new Label { Text = "User name:", Location = new Point(12, 43), AutoSize = true });
            Controls.Add(new Label { Text = "Password:", Location = new Point(12, 75), AutoSize = true });
            Controls.Add(txtUserName);
            Controls.Add(txtPassword);
            CustomButton btnOK = new CustomButton { Name = "btnOK", Text = "OK", Location = new Point(160, 110), Size = new Size(80, 28) };
            CustomButton btnCancel = new CustomButton { Name = "btnCancel", Text = "Cancel", Location = new Point(250, 110), Size = new Size(80, 28), DialogResult = DialogResult.Cancel };
            btnOK.CustomStyle.NormalColor = btnCancel.CustomStyle.NormalColor = Color.FromArgb(22, 144, 196);
            btnOK.Click += btnOK_Click;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string error;
            string unc = @"\\" + serverName.TrimStart('\\');
            if (!NetApi.UseConnection(unc, txtUserName.Text, txtPassword.Text, out error))
            {
                MessageBoxForm.Show(error);
                return;
            }
            strNewUNC = unc;
            strUsername = txtUserName.Text;
            strPassword = txtPassword.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
