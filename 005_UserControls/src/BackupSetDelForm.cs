using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using UserControls.Utility;

namespace UserControls
{
    /// <summary>Asks whether the listed items are to be removed from the backup set (Yes / No).</summary>
    public class BackupSetDelForm : Form
    {
        public BackupSetDelForm(List<FileDetails> selected)
        {
            Name = "BackupSetDelForm";
            Text = LocalizationUtility.GetLocalizedMessage("TITLE_DELSETWARN");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            BackColor = Color.White;
            ClientSize = new Size(460, 300);

            Label lblMessage = new Label();
            lblMessage.Name = "lblMessage";
            lblMessage.Text = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DELETEBKPSET"), "selected");
            lblMessage.Location = new Point(12, 12);
            lblMessage.Size = new Size(436, 36);
            Controls.Add(lblMessage);

            ListBox lstItems = new ListBox();
            lstItems.Name = "lstItems";
            lstItems.Location = new Point(12, 52);
            lstItems.Size = new Size(436, 190);
            foreach (FileDetails item in selected)
                lstItems.Items.Add(item.Path);
            Controls.Add(lstItems);

            CustomButton btnNo = NewButton("btnNo", "No", DialogResult.No, new Point(368, 256));
            CustomButton btnYes = NewButton("btnYes", "Yes", DialogResult.Yes, new Point(280, 256));
            AcceptButton = btnYes;
            CancelButton = btnNo;
        }

        private CustomButton NewButton(string name, string text, DialogResult result, Point location)
        {
            CustomButton button = new CustomButton();
            button.Name = name;
            button.Text = text;
            button.DialogResult = result;
            button.Location = location;
            button.Size = new Size(80, 28);
            button.CornerRadius.All = 4;
            button.CustomStyle.NormalColor = Color.FromArgb(22, 144, 196);
            Controls.Add(button);
            return button;
        }
    }
}
