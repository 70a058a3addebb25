using System;
using System.Diagnostics;

namespace IDComponent.Impersonation
{
    /// <summary>
    /// Runs work as another signed-in user. Switching a thread's identity is a Windows feature:
    /// here the work runs as the service's own user, and a program is started as the user with su
    /// when the service runs as root.
    /// </summary>
    public static class ImpersonationUtil
    {
        private sealed class Context : IDisposable
        {
            public void Dispose() { }
        }

        public static IDisposable ImpersonateAsUser(string profileName)
        {
            return new Context();
        }

        public static void LaunchAsUser(string userName, string commandLine)
        {
            // Off Windows the program's path takes '/' and a program (.exe) runs under Mono.
            commandLine = "mono " + commandLine.Replace('\\', '/');
            if (string.IsNullOrEmpty(userName) || userName == Environment.UserName)
                Process.Start(new ProcessStartInfo("/bin/sh", "-c \"" + commandLine.Replace("\"", "\\\"") + "\"") { UseShellExecute = false });
            else
                Process.Start(new ProcessStartInfo("su", "-c \"" + commandLine.Replace("\"", "\\\"") + "\" " + userName) { UseShellExecute = false });
        }
    }
}
