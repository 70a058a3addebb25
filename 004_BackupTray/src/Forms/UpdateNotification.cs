using System;
using System.Windows.Forms;

namespace BackupTray.Forms
{
    public class UpdateNotification : Form
    {
        public string strSetupName;
        public UpdateNotification(string message, string setupName) { strSetupName = setupName; }
    }
}
