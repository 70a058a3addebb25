/*
 * Supports browsing network servers for a path. NetworkPathForBrowser passes server listing,
 * reachability checks and share listing straight to NetApi, and keeps two static lists of
 * validated servers that every instance in the process shares. CredentialsForNetworkPath is a
 * modal dialog that takes a user name and password and calls Connect when OK is clicked. Only when
 * Connect succeeds does it record the UNC and credentials in static fields and close with
 * DialogResult.OK, so callers read those fields after ShowDialog returns OK. A failed attempt
 * shows the error and leaves the dialog open.
 */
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
        /// <summary>
        /// Holds one entry per server with the UNC and credentials used for it; it is a value type,
        /// so an entry copied out of the list must be written back to change the list.
        /// </summary>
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

        /// <summary>
        /// Static, so every browser instance and dialog sees the same lists for the life of the
        /// process.
        /// </summary>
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
        protected readonly TextBox txtUserName = new TextBox { Name = "txtUserName", Location = new Point(110, 70), Width = 240 };
        protected readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new Point(110, 102), Width = 240, UseSystemPasswordChar = true };

        /// <summary>
        /// Passes the server name on as the window title and builds the prompt from it; serverName
        /// is set only by this constructor, and Connect builds its UNC from it.
        /// </summary>
        public CredentialsForNetworkPath(string serverName) : this(serverName, "Enter the credentials of " + serverName + ".")
        {
            this.serverName = serverName;
        }

        protected CredentialsForNetworkPath(string title, string prompt)
        {
            Name = GetType().Name;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(370, 180);
            Controls.Add(new Label { Text = prompt, Location = new Point(12, 12), Size = new Size(346, 48) });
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

        /// <summary>Connects with the credentials typed; error tells why not.</summary>
        protected virtual bool Connect(out string error)
        {
            // Strips any leading backslashes and puts back exactly two, so srv, \\srv and \\\\srv
            // all become \\srv.
            string unc = @"\\" + serverName.TrimStart('\\');
            if (!NetApi.UseConnection(unc, txtUserName.Text, txtPassword.Text, out error))
                return false;
            // The static results are written only after the connection succeeds, so a failed
            // attempt leaves the previous values in place.
            strNewUNC = unc;
            strUsername = txtUserName.Text;
            strPassword = txtPassword.Text;
            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string error;
            // Also runs on Enter, since btnOK is the AcceptButton; Cancel closes the dialog
            // through its own DialogResult without calling Connect.
            if (Connect(out error))
                DialogResult = DialogResult.OK;
            else
                MessageBoxForm.Show(error);
        }
    }
}
