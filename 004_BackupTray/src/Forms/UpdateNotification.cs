using System;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;

namespace BackupTray.Forms
{
    /// <summary>
    /// The pop-up of the daily update check: a newer version is out. "Download" opens the download
    /// page of the setup the update server named (resource CheckForUpdateLink, {0} the setup);
    /// "Later" closes it. It sits above the taskbar at the bottom right, as the other pop-ups do.
    /// </summary>
    public class UpdateNotification : Form
    {
        public string strSetupName;
        private readonly Label lblMessage;
        private readonly Button btnDownload, btnLater;

        public UpdateNotification(string message, string setupName)
        {
            strSetupName = setupName;
            Text = Util.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 110);
            lblMessage = new Label
            {
                Name = "lblMessage", Location = new Point(12, 12), Size = new Size(316, 50),
                Text = string.IsNullOrEmpty(message) ? Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UPGRADETOLATEST"), Util.ProductName) : message
            };
            btnDownload = new Button { Name = "btnDownload", Text = "Download", Location = new Point(152, 72), Size = new Size(85, 26) };
            btnLater = new Button { Name = "btnLater", Text = "Later", Location = new Point(243, 72), Size = new Size(85, 26) };
            btnDownload.Click += btnDownload_Click;
            btnLater.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { lblMessage, btnDownload, btnLater });
            AcceptButton = btnDownload;
            CancelButton = btnLater;
            Load += (sender, e) => Location = new Point(Screen.PrimaryScreen.WorkingArea.Right - Width - 10, Screen.PrimaryScreen.WorkingArea.Bottom - Height - 10);
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            string link = ResourceDictionary.Resources.GetResource("CheckForUpdateLink");
            if (link.Length > 0)
                Util.OpenLink(string.Format(link, Uri.EscapeDataString(strSetupName ?? string.Empty)));
            Close();
        }
    }
}
