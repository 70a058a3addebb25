using System.Diagnostics;
using System.Security.Principal;

namespace IDComponent.Utility
{
    public static class ProcessExtensions
    {
        /// <summary>
        /// The identity a process runs under. Reading another process's token is a Windows
        /// feature; here every process is taken to run under the service's own identity.
        /// </summary>
        public static WindowsIdentity WindowsIdentity(this Process process)
        {
            return System.Security.Principal.WindowsIdentity.GetCurrent();
        }
    }
}
