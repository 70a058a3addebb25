using System;

namespace IDComponent.Impersonation
{
    public static class ImpersonationUtil
    {
        public static IDisposable ImpersonateAsUser(string profileName) { throw new NotImplementedException(); }
        public static void LaunchAsUser(string userName, string commandLine) { throw new NotImplementedException(); }
    }
}
