using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IDComponent.Utility;

namespace UserControls
{
    /// <summary>
    /// Asks for the credentials of the share behind a mapped drive and connects to it; while it
    /// connects the host stops polling the service ("0"), and goes on afterwards ("1").
    /// </summary>
    public class DiskImageMapDetails : CredentialsForNetworkPath
    {
        private readonly Util objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);

        public event EventHandler<Util.StatusEventArgs> StopServicePolling;

        public DiskImageMapDetails(string driveLetter, string uncPath)
            : base(driveLetter, "Drive " + driveLetter + " is mapped to " + uncPath + ".\nEnter the credentials of the share.")
        {
            UNCPath = uncPath;
        }

        /// <summary>The share the drive maps to, as connected.</summary>
        public string UNCPath { get; private set; }

        protected override bool Connect(out string error)
        {
            List<string> errors;
            string mappedPath = UNCPath;
            if (StopServicePolling != null)
                StopServicePolling(this, new Util.StatusEventArgs("0"));
            bool connected = objUtil.CheckNetUseCommand(UNCPath, txtUserName.Text, txtPassword.Text, out errors, ref mappedPath, string.Empty);
            if (StopServicePolling != null)
                StopServicePolling(this, new Util.StatusEventArgs("1"));
            error = errors != null && errors.Count > 0 ? string.Join("\n", errors) : "Could not connect to " + UNCPath;
            if (connected)
                UNCPath = string.IsNullOrEmpty(mappedPath) ? UNCPath : mappedPath;
            return connected;
        }
    }
}
