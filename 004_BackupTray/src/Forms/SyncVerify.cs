using System;
using System.Windows.Forms;

namespace Client.Forms
{
    public class SyncVerify : Form
    {
        public string strUsername, strPassword;
    }
}
