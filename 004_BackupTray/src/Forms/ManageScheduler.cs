using System.Drawing;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls.Utility;

namespace BackupTray
{
    /// <summary>
    /// The manager of all scheduled jobs: 005's SchControl in list mode, for the signed-in account
    /// (UserName of the common INI). The tray keeps one and shows it again: closing hides it.
    /// </summary>
    public class ManageScheduler : Form
    {
        public UserControls.SchControl ManageSch = new UserControls.SchControl();

        public ManageScheduler()
        {
            string localPath = Util.GetLocalPath(), account = string.Empty;
            new Util(localPath, Application.StartupPath).ReadUserProfile(localPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\",
                ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref account);
            Name = "ManageScheduler";
            Text = "Manage all jobs";
            ClientSize = new Size(ManageSch.Width + 10, ManageSch.Height + 10);
            ManageSch.Location = new Point(5, 5);
            ManageSch.ShowSchListview = true;
            ManageSch.SetUserDetails(account, localPath, Application.StartupPath);
            Controls.Add(ManageSch);
            FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        /// <summary>Shows the first listed job's settings, unless one is selected.</summary>
        public void IntializeSelectedRecord()
        {
            ManageSch.DisplayAllSelected();
        }

        /// <summary>Renders the texts again in the chosen language.</summary>
        public void RerenderWindow()
        {
            LocalizationUtility.RenderControls(this);
            ManageSch.RerenderControl();
        }
    }
}
