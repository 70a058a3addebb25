// Stand-in for the Windows logon that Process.Start makes when StartInfo holds a user name and a
// password (006's Run-As). This machine has no Windows accounts, and Mono would start the program
// as the current user whatever the credentials say; so, off Windows, every such logon is refused
// as Windows refuses an unknown user or a wrong password (ERROR_LOGON_FAILURE). On Windows the
// start logs on for real.
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WindowsLogon
{
    public static class Logon
    {
        public static bool Start(Process process)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT && !string.IsNullOrEmpty(process.StartInfo.UserName))
            {
                throw new Win32Exception(1326, "The user name or password is incorrect.");
            }
            return process.Start();
        }
    }
}
