/*
 * Builds a fixed-size modal sign-in form whose layout is computed from the label list, and leaves
 * the credential check to subclasses through Login. SignIn is the only path to an OK result: it
 * closes the dialog only when Login returns an empty message, while Cancel closes through its
 * button's DialogResult. Subclasses read their inputs from Fields by position, in the order of the
 * labels given to the base constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.Utility;
using UserControls;

namespace AdvanceBackup
{
    /// <summary>
    /// The sign-in dialog of a workload page: one text box per field, and OK, which runs Login
    /// (its message, when not empty, keeps the dialog open). Polling of the service's files is
    /// stopped ("1") while Login runs and started again ("0") after it.
    /// </summary>
    public abstract class LoginDialog : Form
    {
        protected readonly TextBox[] Fields;

        protected LoginDialog(string caption, params string[] labels)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            // The height grows 30 pixels a field on a 50-pixel base for the buttons: two labels
            // give 110, three give 140.
            ClientSize = new Size(380, 50 + 30 * labels.Length);
            Fields = new TextBox[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 30 * i), AutoSize = true });
                // Names drop spaces, so "User name" becomes txtUserName; only a label exactly
                // "Password" masks its input.
                Fields[i] = new TextBox { Name = "txt" + labels[i].Replace(" ", string.Empty), Location = new Point(130, 12 + 30 * i), Width = 235, UseSystemPasswordChar = labels[i] == "Password" };
                Controls.Add(Fields[i]);
            }
            // Buttons sit 35 pixels above the bottom, so they follow the computed height.
            Button ok = new Button { Name = "btnOK", Text = "OK", Location = new Point(210, ClientSize.Height - 35) };
            Button cancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(290, ClientSize.Height - 35), DialogResult = DialogResult.Cancel };
            // OK has no DialogResult, so the form stays open until SignIn sets one; AcceptButton
            // makes Enter take the same path.
            ok.Click += (s, e) => SignIn();
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public AppDetails ApplicationDetails { get; set; }
        public event EventHandler<Util.StatusEventArgs> StopServicePolling;

        protected abstract string Login();

        public void SignIn()
        {
            StopServicePolling?.Invoke(this, new Util.StatusEventArgs("1"));
            Cursor = Cursors.WaitCursor;
            string error = Login();
            Cursor = Cursors.Default;
            StopServicePolling?.Invoke(this, new Util.StatusEventArgs("0"));
            if (!string.IsNullOrEmpty(error))
            {
                MessageBoxForm.Show(error);
                return;
            }
            // Setting DialogResult on a modal form closes it and returns OK to the caller of
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }
    }
}
