using System;
using System.Threading;
using System.Windows.Forms;

namespace BackupTray
{
    /// <summary>Starts the tray: BackupTray.exe [|min|mini|mininstall|pref|proxytab|excltab|schprog|senderr].</summary>
    static class Program
    {
        public static bool bLoadResource { get; set; }
        public static int appId = 1;

        [STAThread]
        static void Main(string[] args)
        {
            Mutex appMutex = new Mutex(true, "BackupTray_" + Environment.UserName);
            Application.EnableVisualStyles();
            Application.Run(new Preferences(args.Length > 0 ? args[0] : string.Empty, appMutex));
        }
    }
}
