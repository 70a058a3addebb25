/*
 * Builds a fixed-size password dialog whose OK button ends it only through btnOK_Click, while the
 * Cancel button or Escape ends it with a Cancel result. The caller sets strUsername and
 * strPassword after construction and before showing it; Load puts the user name into its label,
 * and each OK click compares the typed text with strPassword.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Client.Forms
{
    /// <summary>
    /// Asks for the account's password before sync links this computer again (after the account was
    /// unlinked from the web). OK only when the typed password is the account's (strPassword); a wrong
    /// one is said in the dialog, which stays open; Cancel leaves sync off.
    /// </summary>
    public class SyncVerify : Form
    {
        public string strUsername, strPassword;
        private readonly Label lblMessage, lblUsername, lblError;
        private readonly TextBox txtPassword;
        private readonly Button btnOK, btnCancel;

        public SyncVerify()
        {
            Text = IDComponent.Utility.Util.ProductName + " Sync";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(380, 170);
            lblMessage = new Label { Name = "lblMessage", Location = new Point(12, 12), Size = new Size(356, 34),
                Text = "This computer was unlinked from sync. Enter your account's password to link it again." };
            lblUsername = new Label { Name = "lblUsername", Location = new Point(12, 52), Size = new Size(356, 20) };
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(12, 76), Size = new Size(356, 22), UseSystemPasswordChar = true };
            lblError = new Label { Name = "lblError", Location = new Point(12, 104), Size = new Size(356, 20), ForeColor = Color.Red };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(212, 132), Size = new Size(75, 26) };
            // Only Cancel carries a DialogResult; OK has none, so clicking it closes the form only
            // when btnOK_Click sets one.
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(293, 132), Size = new Size(75, 26), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            // Enter runs btnOK_Click, and Escape acts as the Cancel button.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblMessage, lblUsername, txtPassword, lblError, btnOK, btnCancel });
            // Load runs when the form is first shown, so a strUsername set after construction but
            // before showing still appears.
            Load += (sender, e) => lblUsername.Text = "Username: " + strUsername;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This is an exact, case-sensitive match with no trimming, so "abc " does not match
            // "abc".
            if (txtPassword.Text == strPassword)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            lblError.Text = "The password is not correct.";
            // The wrong entry is selected and focused, so the next typing replaces it.
            txtPassword.SelectAll();
            txtPassword.Focus();
        }
    }
}
