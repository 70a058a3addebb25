using System;
using System.Windows.Forms;

namespace BackupTray
{
    public class ManageScheduler : Form
    {
        public UserControls.SchControl ManageSch = new UserControls.SchControl();
        public void IntializeSelectedRecord() { }
        public void RerenderWindow() { }
    }
}
