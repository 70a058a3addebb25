using System;
using System.Diagnostics;
using System.Security.Principal;

namespace IDComponent.Utility
{
    public static class ProcessExtensions
    {
        public static WindowsIdentity WindowsIdentity(this Process process) { throw new NotImplementedException(); }
    }
}
