/*
 * Provides a login dialog for a VMware host. It collects IP, port, user name and password, sends
 * them as a VMwareLoginCommand over the shared TCP client, and handles the AdvanceBackupResponse
 * on the UI thread. On success it copies the trimmed inputs into its public properties, stores the
 * login in the credential store and the autocomplete ini, and closes with OK; on failure it shows
 * a message and unlocks the inputs. Callers set ApplicationDetails, HostType, IsBackup and, for
 * ESX mode, IPAddress before the form loads, because Load reads them. StopServicePolling is raised
 * with "1" when the command is sent and with "0" when a response arrives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using UserControls.Utility;
using UserControls;
using System.Windows.Forms;
using IDComponent.Utility;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using IDComponent.TCP;

namespace AdvanceBackup.VMware
{
    public partial class VMwareLogin : RoundEdgedForm
    {
        #region Unmanaged Code [for Form move on mouse down]
        /// <summary>
        /// Win32 non-client left-button-down message and caption hit-test code. Sending them
        /// together in VMwareLogin_MouseDown makes Windows treat a press on the borderless form as
        /// a press on a title bar, so the user can drag the form.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        /// <summary>
        /// The user32 imports are used only by VMwareLogin_MouseDown. ReleaseCapture drops the
        /// mouse capture the form took on the press before the drag message is sent.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the controls and subscribes to the shared TCP client's MessageReceived for the
        /// life of the form. It then lays out the fields relative to their localized labels.
        /// </summary>
        public VMwareLogin()
        {
            InitializeComponent();
            // objUtil must be set before anything here can trace or read the ini or credential
            // store.
            objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);
            // MessageReceived belongs to a singleton, so this handler is removed again in
            // VMwareLogin_FormClosing and in pictLoginClose_Click.
            TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(Instance_MessageReceived);
            FormClosing += new FormClosingEventHandler(VMwareLogin_FormClosing);
            txtPassword.UseSystemPasswordChar = true;
            // Places the vCenter button 10 pixels right of the ESXi button, whatever width the
            // ESXi text autosizes to.
            rbvCenter.Left = rbEsx.Right + 10;
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            // Sets the UI culture to the user's chosen language before RenderControls runs over
            // this form's controls.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage);
            LocalizationUtility.RenderControls(this);

            // Localization can change label widths, so each box starts 10 pixels right of its
            // label and ends 19 pixels short of the panel's Right. For example, a label ending at
            // 74 gives Left 84, and with pnlLoginDetails.Right at 12 + 329 = 341 the width is 341
            // - 84 - 19 = 238.
            txtIPAddress.Left = lblIPAddress.Right + 10;
            txtPort.Left = lblPort.Right + 10;
            txtUserName.Left = LBLUSERNAME.Right + 10;
            txtPassword.Left = LBLPASSWORD.Right + 10;
            txtIPAddress.Width = pnlLoginDetails.Right - txtIPAddress.Left - 19;
            txtPort.Width = pnlLoginDetails.Right - txtPort.Left - 19;
            txtUserName.Width = pnlLoginDetails.Right - txtUserName.Left - 19;
            txtPassword.Width = pnlLoginDetails.Right - txtPassword.Left - 19;

            // The combo box exactly covers the IP text box, so either one can be shown in the same
            // spot. cmbIPAddress_TextChanged copies the combo text into the box.
            cmbIPAddress.Size = new System.Drawing.Size(txtIPAddress.Width, txtIPAddress.Height);
            cmbIPAddress.Location = new System.Drawing.Point(txtIPAddress.Left, txtIPAddress.Top);
            // Called with null arguments, which the handler ignores. It applies the initial ESXi
            // styling and looks up a saved IP for that host type.
            rbHostType_Click(null, null);
        }

        /// <summary>
        /// Removes the handler added in the constructor. A delegate built from the same method and
        /// target equals the earlier one, so the singleton stops calling this form.
        /// </summary>
        void VMwareLogin_FormClosing(object sender, FormClosingEventArgs e)
        {
            TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
            objUtil.Write_Trace("VMwareLogin: TCP message recieved unsubscribed");
        }
        #endregion

        #region Properties
        /// <summary>
        /// Supplies AppDataPath for the ini paths. If it is not set before Load, the autocomplete
        /// reads throw and are silently skipped.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }
        /// <summary>
        /// Set only on a successful non-ESX login, from the response payload. It is null if that
        /// payload is not a List&lt;string&gt;.
        /// </summary>
        public List<string> VirtualMachines { get; private set; }


        /// <summary>
        /// Set only after a successful login, from the trimmed fields. In ESX mode IPAddress is
        /// also an input: Load copies it into the IP box.
        /// </summary>
        public string IPAddress { get; set; }
        public string Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Version taken from the successful response; it is also written to the user profile under
        /// "VMwareVersion".
        /// </summary>
        public string VMVersion { get; set; }

        /// <summary>
        /// When false, the vCenter radio button is hidden, and LoadLoginDetails leaves saved
        /// vcenter entries out of the combo box.
        /// </summary>
        public bool IsBackup { get; set; }
        /// <summary>
        /// ESX is a fixed mode set by the caller: the host-type panel is hidden and the IP is
        /// locked. Any other value is replaced at each login by ESXi or vCenter, taken from the
        /// radio buttons.
        /// </summary>
        public Util.VMwareHostType HostType { get; set; }
        #endregion

        #region Fields

        /// <summary>
        /// Backing delegate for StopServicePolling. It is raised with "1" after a command is sent
        /// and with "0" when a response arrives.
        /// </summary>
        private EventHandler<IDComponent.Utility.Util.StatusEventArgs> stopServicePolling;
        /// <summary>
        /// Event for Service Polling
        /// </summary>
        public event EventHandler<IDComponent.Utility.Util.StatusEventArgs> StopServicePolling
        {
            // Lock-free add: combines the current list with the new handler and publishes it only
            // if the field has not changed meanwhile. Otherwise it retries with the value
            // CompareExchange returned. Delegates are immutable, so a failed attempt leaves
            // nothing behind.
            add
            {
                EventHandler<IDComponent.Utility.Util.StatusEventArgs> handler = this.stopServicePolling;
                while (true)
                {
                    var previousHandler = handler;
                    EventHandler<IDComponent.Utility.Util.StatusEventArgs> Handler = (EventHandler<IDComponent.Utility.Util.StatusEventArgs>)Delegate.Combine(previousHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler<IDComponent.Utility.Util.StatusEventArgs>>(ref this.stopServicePolling, Handler, previousHandler);
                    if ((object)handler == (object)previousHandler)
                        break;
                }
            }
            // Same compare-and-swap loop using Delegate.Remove. Removing a handler that is not in
            // the list leaves the delegate unchanged, so the first pass succeeds.
            remove
            {
                EventHandler<IDComponent.Utility.Util.StatusEventArgs> handler = this.stopServicePolling;
                while (true)
                {
                    var previousHandler = handler;
                    EventHandler<IDComponent.Utility.Util.StatusEventArgs> Handler = (EventHandler<IDComponent.Utility.Util.StatusEventArgs>)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange<EventHandler<IDComponent.Utility.Util.StatusEventArgs>>(ref this.stopServicePolling, Handler, previousHandler);
                    if ((object)handler == (object)previousHandler)
                        break;
                }
            }
        }




        private Util objUtil;

        /// <summary>
        /// Names looked up from the resource dictionary and passed to WriteUserProfile when the
        /// VMware version is stored.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;

        /// <summary>
        /// Saved logins keyed by IP. LoadLoginDetails fills it and SaveLoginDetails writes all of
        /// it out, so an IP holds one entry regardless of host type.
        /// </summary>
        private Dictionary<string, VMLoginDetails> DictLoginDetails = new Dictionary<string, VMLoginDetails>();

        /// <summary>
        /// One saved login. SaveLoginDetails writes hosttype as "vcenter" or "esx". Password holds
        /// the plain text in memory and is encrypted only when written.
        /// </summary>
        public struct VMLoginDetails
        {
            public string hosttype;
            public string ip;
            public string port;
            public string username;
            public string Password;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Receives every message from the shared TCP client but acts only on
        /// AdvanceBackupResponse, which it treats as the reply to this form's login command.
        /// </summary>
        private void Instance_MessageReceived(object sender, TCPMessage message)
        {
            try
            {
                // The event can fire on the TCP client's thread. Controls must be touched on the
                // UI thread, so the same handler is re-run there through Invoke.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MessageReceivedEventHandler(Instance_MessageReceived), sender, message);
                }
                else if (message is AdvanceBackupResponse)
                {
                    // Raised with "0" on any response, mirroring the "1" sent with the command.
                    if (stopServicePolling != null)
                    {
                        stopServicePolling.Invoke(this, new IDComponent.Utility.Util.StatusEventArgs("0"));
                    }
                    objUtil.Write_Trace("VMwareLogin: TCP response recieved ");
                    // Undoes the lock-out from btnVMwareLogin_Click so the user can retry after a
                    // failure. In fixed ESX mode the IP inputs stay disabled and Reset stays
                    // hidden.
                    pnlConnecting.Hide();
                    btnVMwareLogin.Enabled = true;
                    rbEsx.Enabled = rbvCenter.Enabled = true;
                    if (HostType != Util.VMwareHostType.ESX)
                    {
                        txtIPAddress.Enabled = cmbIPAddress.Enabled = true;
                        if (cmbIPAddress.Visible)
                        {
                            btnVMwareClearIPs.Show();
                        }
                        btnVMwareClearIPs.Visible = true;
                    }
                    txtPort.Enabled = true;
                    txtUserName.Enabled = true;
                    txtPassword.Enabled = true;

                    string errorMessage = String.Empty;
                    var response = message as AdvanceBackupResponse;
                    if (response != null)
                    {
                        if (response.IsSuccess)
                        {
                            // The properties come from the boxes rather than from the command.
                            // They match because the boxes stayed disabled while connecting.
                            IPAddress = txtIPAddress.Text.Trim();
                            Port = txtPort.Text.Trim();
                            UserName = txtUserName.Text.Trim();
                            Password = txtPassword.Text.Trim();
                            VMVersion = response.VMVersion;


                            #region Load/Save AutoComplete Info.
                            // IP, port and user name are each kept in AutoComp.ini as a
                            // comma-separated list. A new value is appended and the list rewritten
                            // with the outer commas trimmed: "" + "," + "a" is stored as "a", and
                            // "a" + "," + "b" as "a,b". The box's autocomplete source is then
                            // rebuilt from the list. Any failure here is swallowed, so it cannot
                            // block a successful login.
                            try // we won't show any error in case if autocomplete fails
                            {
                                string strVMwareIPAddress = string.Empty;
                                objUtil.ReadFromIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "IPAddress", ref strVMwareIPAddress);
                                List<string> strlIP = new List<string>(strVMwareIPAddress.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                                // The list lookup is an exact, case-sensitive match against the
                                // untrimmed box text.
                                if (strlIP.Contains(txtIPAddress.Text) == false)
                                {
                                    strVMwareIPAddress = strVMwareIPAddress + "," + txtIPAddress.Text;
                                    objUtil.WriteIntoIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "IPAddress", strVMwareIPAddress.Trim(new char[] { ',' }));
                                }
                                txtIPAddress.Invalidate();
                                if (string.IsNullOrEmpty(strVMwareIPAddress.Trim(new char[] { ',' })) == false) // Add list of autocompl.
                                {
                                    string[] AutoCompIPAddress = strVMwareIPAddress.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                    AutoCompleteStringCollection autoIPAddress = new AutoCompleteStringCollection();
                                    autoIPAddress.AddRange(AutoCompIPAddress);
                                    txtIPAddress.AutoCompleteCustomSource = autoIPAddress;
                                }
                                strlIP.Clear();

                                string strVMwarePort = string.Empty;
                                objUtil.ReadFromIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "Port", ref strVMwarePort);
                                List<string> strlPort = new List<string>(strVMwarePort.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                                if (strlPort.Contains(txtPort.Text) == false)
                                {
                                    strVMwarePort = strVMwarePort + "," + txtPort.Text;
                                    objUtil.WriteIntoIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "Port", strVMwarePort.Trim(new char[] { ',' }));
                                }
                                txtPort.Invalidate();
                                if (string.IsNullOrEmpty(strVMwarePort.Trim(new char[] { ',' })) == false)
                                {
                                    string[] AutoCompPort = strVMwarePort.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                    AutoCompleteStringCollection autoPort = new AutoCompleteStringCollection();
                                    autoPort.AddRange(AutoCompPort);
                                    txtPort.AutoCompleteCustomSource = autoPort;
                                }
                                strlPort.Clear();

                                string strVMwareUserName = string.Empty;
                                objUtil.ReadFromIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "UserName", ref strVMwareUserName);
                                List<string> strlUserName = new List<string>(strVMwareUserName.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                                if (strlUserName.Contains(txtUserName.Text) == false)
                                {
                                    strVMwareUserName = strVMwareUserName + "," + txtUserName.Text;
                                    objUtil.WriteIntoIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "UserName", strVMwareUserName.Trim(new char[] { ',' }));
                                }
                                txtUserName.Invalidate();
                                if (string.IsNullOrEmpty(strVMwareUserName.Trim(new char[] { ',' })) == false)
                                {
                                    string[] AutoCompUserName = strVMwareUserName.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                                    AutoCompleteStringCollection autoUserName = new AutoCompleteStringCollection();
                                    autoUserName.AddRange(AutoCompUserName);
                                    txtUserName.AutoCompleteCustomSource = autoUserName;
                                }
                                strlUserName.Clear();
                            }
                            catch { }
                            #endregion
                            // Credentials are saved before the dialog closes, so the next time
                            // this form opens it can list this IP.
                            SaveLoginDetails();
                            objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON\", IBWINIDRIVEINI, ELMERAIDRIVE, "VMwareVersion", VMVersion);

                            // Both branches close with OK; only the non-ESX branch takes the VM
                            // list from the response payload.
                            if (HostType == Util.VMwareHostType.ESX)
                            {
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            }
                            else
                            {
                                VirtualMachines = response.Response as List<string>;
                                this.DialogResult = DialogResult.OK;
                                this.Close();
                            }
                        }
                        else
                        {
                            // With no server text, a localized generic message is used. Three
                            // known server texts are swapped for plainer wording, and any other
                            // text is shown as received.
                            if (string.IsNullOrEmpty(response.ErrorMessage))
                            {
                                errorMessage = UserControls.Utility.LocalizationUtility.GetLocalizationString("VMWARE_UNABLE_TO_CONN_VM_SERVER");
                            }
                            else
                            {
                                errorMessage = response.ErrorMessage;
                                if (errorMessage.Contains("The session is not authenticated."))
                                {
                                    errorMessage = UserControls.Utility.LocalizationUtility.GetLocalizationString("VMWARE_SESS_NOT_AUTH");
                                }
                                else if (errorMessage.Contains("incorrect user name or password"))
                                {
                                    errorMessage = "Login failed due to invalid Username or Password.";
                                }
                                else if (errorMessage.Contains("Unable to connect to the remote server") || errorMessage.Contains("The remote name could not be resolved"))
                                {
                                    errorMessage = "Unable to connect remote Server \nPlease enter valid IP address / Port / Username / Password";
                                } 
                            }
                            // Errors go only to a message box; lblErrorMessage stays hidden.
                            UserControls.MessageBoxForm.Show(errorMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A fresh Util is built before tracing, so the trace does not depend on the
                // existing objUtil instance.
                objUtil = new Util(Util.GetLocalPath(), System.Windows.Forms.Application.StartupPath);
                objUtil.Write_Trace("Error in VMwareLoginInstance_MessageReceived: " + ex.ToString());
            }
        }

        /// <summary>
        /// Order matters here. Layout runs first, then rbvCenter visibility is set from IsBackup,
        /// then LoadLoginDetails runs, because it checks rbvCenter.Visible to decide whether
        /// vcenter entries go into the combo box.
        /// </summary>
        private void VMwareLogin_Load(object sender, EventArgs e)
        {
            try
            {
                AlignControls();
                rbvCenter.Visible = IsBackup;

                LoadLoginDetails();

                // Fixed ESX mode uses the caller's IP and locks it, hides the host-type panel,
                // restacks the controls from y=60 and sizes the form to end 10 pixels below the
                // button.
                if (HostType == Util.VMwareHostType.ESX)
                {
                    txtIPAddress.Text = IPAddress;
                    txtIPAddress.Enabled = cmbIPAddress.Enabled = false;
                    pnlHostType.Hide();
                    pnlLoginDetails.Top = 60;
                    lblErrorMessage.Top = pnlLoginDetails.Bottom + 7;
                    pnlConnecting.Top = lblErrorMessage.Bottom + 6;
                    btnVMwareLogin.Top = lblErrorMessage.Bottom + 5;
                    this.Height = btnVMwareLogin.Bottom + 10;
                    lblTitleVMware.Text = "VMware Authentication";
                    btnVMwareLogin.Text = "Authenticate";
                }


                #region Load AutoComplete Info.
                // Read-only counterpart of the block in Instance_MessageReceived: it fills the
                // autocomplete sources from AutoComp.ini without writing to it.
                try // we won't show any error in case if autocomplete fails
                {
                    string strVMwareIPAddress = string.Empty;
                    objUtil.ReadFromIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "IPAddress", ref strVMwareIPAddress);
                    if (string.IsNullOrEmpty(strVMwareIPAddress) == false)
                    {
                        string[] AutoCompIPAddress = strVMwareIPAddress.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        AutoCompleteStringCollection autoIPAddress = new AutoCompleteStringCollection();
                        autoIPAddress.AddRange(AutoCompIPAddress);
                        txtIPAddress.AutoCompleteCustomSource = autoIPAddress;
                    }

                    string strVMwarePort = string.Empty;
                    objUtil.ReadFromIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "Port", ref strVMwarePort);
                    if (string.IsNullOrEmpty(strVMwarePort) == false)
                    {
                        string[] AutoCompPort = strVMwarePort.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        AutoCompleteStringCollection autoPort = new AutoCompleteStringCollection();
                        autoPort.AddRange(AutoCompPort);
                        txtPort.AutoCompleteCustomSource = autoPort;
                    }

                    string strVMwareUserName = string.Empty;
                    objUtil.ReadFromIni(ApplicationDetails.AppDataPath + @"IBCOMMON\", "AutoComp.ini", "VMwareLogin", "UserName", ref strVMwareUserName);
                    if (string.IsNullOrEmpty(strVMwareUserName) == false)
                    {
                        string[] AutoCompUserName = strVMwareUserName.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        AutoCompleteStringCollection autoUserName = new AutoCompleteStringCollection();
                        autoUserName.AddRange(AutoCompUserName);
                        txtUserName.AutoCompleteCustomSource = autoUserName;
                    }
                }
                catch { }
                #endregion
            }
            catch { }
        }

        /// <summary>
        /// Close also raises FormClosing, which repeats the unsubscribe. A modal form closed this
        /// way with no DialogResult set returns Cancel to ShowDialog.
        /// </summary>
        private void pictLoginClose_Click(object sender, EventArgs e)
        {
            try
            {
                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                objUtil.Write_Trace("VMwareLogin: TCP message recieved unsubscribed");
                this.Close();
            }
            catch { }
        }

        #region Private Functions

        /// <summary>
        /// Stacks the host-type panel, login panel, error label and buttons downward from y=60 with
        /// fixed gaps, then sizes the form to end 7 pixels below the login button. For example, the
        /// host panel at 60 with height 33 puts the login panel at 93 + 12 = 105. Reset sits at
        /// x=93 on the login button's row.
        /// </summary>
        private void AlignControls()
        {
            try
            {
                pnlHostType.Show();
                pnlHostType.Location = new System.Drawing.Point(12, 60);
                pnlLoginDetails.Location = new System.Drawing.Point(12, pnlHostType.Bottom + 12);
                lblErrorMessage.Location = new System.Drawing.Point(12, pnlLoginDetails.Bottom + 7);

                btnVMwareLogin.Location = new System.Drawing.Point(184, lblErrorMessage.Bottom + 4);
                btnVMwareClearIPs.Location = new System.Drawing.Point(93, btnVMwareLogin.Top);
                this.Height = btnVMwareLogin.Bottom + 7;
                this.Invalidate();
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Validates the inputs, resolves the host type, locks the inputs and shows the connecting
        /// indicator, then sends the command. The reply arrives later in Instance_MessageReceived,
        /// which unlocks the form.
        /// </summary>
        private void btnVMwareLogin_Click(object sender, EventArgs e)
        {
            try
            {
                if (!ValidateInputs())
                    return;

                string strIPAddress = txtIPAddress.Text.Trim();
                string strUserName = txtUserName.Text.Trim();
                string strPassword = txtPassword.Text.Trim();
                string strPort = txtPort.Text.Trim();

                lblErrorMessage.Text = string.Empty;
                lblErrorMessage.Hide();

                // Fixed ESX mode keeps its HostType. Otherwise HostType is reset from the radio
                // buttons on every attempt, so changing the choice between attempts takes effect.
                if (HostType != Util.VMwareHostType.ESX)
                {
                    if (rbEsx.Checked)
                    {
                        HostType = Util.VMwareHostType.ESXi;
                    }
                    else
                    {
                        HostType = Util.VMwareHostType.vCenter;
                    }
                }

                pnlConnecting.Top = lblErrorMessage.Bottom + 5;
                pnlConnecting.Show();
                btnVMwareLogin.Enabled = false;
                rbEsx.Enabled = rbvCenter.Enabled = false;
                txtIPAddress.Enabled = cmbIPAddress.Enabled = false;
                btnVMwareClearIPs.Hide();
                txtPort.Enabled = false;
                txtUserName.Enabled = false;
                txtPassword.Enabled = false;

                VMwareLoginCommand command = new VMwareLoginCommand(strIPAddress, strPort, strUserName, strPassword, HostType);

                // The command is sent without waiting for a reply. If sending throws, the catch
                // closes the dialog with Cancel rather than leaving the controls locked.
                TCPClientWrapper.Instance.SendMessage(command);
                // Reached only after a send that did not throw.
                if (stopServicePolling != null)
                {
                    stopServicePolling.Invoke(this, new IDComponent.Utility.Util.StatusEventArgs("1"));
                }
            }
            catch (Exception)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Checks IP, port, user name and password in that order and stops at the first one that is
        /// empty after trimming, showing its localized message. A field of only spaces counts as
        /// empty.
        /// </summary>
        private bool ValidateInputs()
        {
            try
            {
                if (String.IsNullOrEmpty(txtIPAddress.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_IP_VM_VC"));
                    return false;
                }

                if (String.IsNullOrEmpty(txtPort.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_PORT_VM_VC"));
                    return false;
                }

                if (String.IsNullOrEmpty(txtUserName.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_UNAME_VM_VC"));
                    return false;
                }

                if (String.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_PWD_VM_VC"));
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Lets the user drag the borderless form by pressing anywhere on its background.
        /// </summary>
        private void VMwareLogin_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only digits and control keys such as Backspace reach the port box; other typed
        /// characters are dropped. Pasted text does not pass through this handler.
        /// </summary>
        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if ((!(char.IsDigit(e.KeyChar))) && (!(char.IsControl(e.KeyChar))))
                {
                    e.Handled = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Typed spaces are suppressed. Ctrl+V with clipboard text longer than 255 characters is
        /// suppressed, a message is shown and the box is cleared; text of 255 characters or fewer
        /// pastes normally.
        /// </summary>
        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Space)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }

                if ((e.Control) && (e.KeyCode == Keys.V))
                {
                    if (Clipboard.ContainsText())
                    {
                        String clipStr = Clipboard.GetText();
                        if (clipStr.Length > 255)
                        {
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_PWDCANTEXCEED255"), "", MessageBoxFormButtons.OK);
                            txtPassword.Text = string.Empty;
                        }
                    }
                }
                if ((e.Control) && (e.KeyData == Keys.A))
                    txtPassword.SelectAll();

            }
            catch { }
        }

        /// <summary>
        /// Shared Click handler for both radio buttons, also called from the constructor. It styles
        /// the chosen button bold and blue and the other regular and black, and sets the login
        /// button text. It then fills the fields from the first saved entry of that host type, or
        /// clears IP, user name and password if there is none.
        /// </summary>
        private void rbHostType_Click(object sender, EventArgs e)
        {
            try
            {
                bool DataForHostTypeExists = false;
                if (rbEsx.Checked)
                {
                    btnVMwareLogin.Text = LocalizationUtility.GetLocalizationString("VMWARE_LOGIN_ESX");
                    rbEsx.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                    rbEsx.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);

                    rbvCenter.Font = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);
                    rbvCenter.ForeColor = Color.Black;


                    // On a match, LoadLoginDetailsHostType sets cmbIPAddress.Text, and
                    // cmbIPAddress_TextChanged then copies it into the IP box.
                    DataForHostTypeExists = LoadLoginDetailsHostType("esx");
                }
                else
                {
                    btnVMwareLogin.Text = LocalizationUtility.GetLocalizationString("VMWARE_LOGIN_VCENTER");
                    rbvCenter.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                    rbvCenter.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);

                    rbEsx.Font = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);
                    rbEsx.ForeColor = Color.Black;

                    DataForHostTypeExists = LoadLoginDetailsHostType("vcenter");
                }

                if (DataForHostTypeExists)
                {
                    // Fills port, user name, password and host type from DictLoginDetails for that
                    // IP. It changes nothing when the dictionary has no such key, as in the
                    // constructor call before Load.
                    cmbIPAddress_SelectedIndexChanged(null, null);
                    // The combo box is shown only with two or more items; Reset is shown with at
                    // least one.
                    if (cmbIPAddress.Items.Count > 1)
                    {
                        cmbIPAddress.Show();
                        btnVMwareClearIPs.Show();
                    }
                    if (cmbIPAddress.Items.Count > 0)
                    {
                        btnVMwareClearIPs.Show();
                    }
                }
                else
                {
                    cmbIPAddress.Hide();
                    btnVMwareClearIPs.Hide();
                    txtIPAddress.Text = txtUserName.Text = txtPassword.Text = string.Empty;
                    txtIPAddress.Show();
                }
            }
            catch { }
        }

        private bool LoadLoginDetailsHostType(string hosttype)
        {
            // Rereads the credential store and stops at the first line whose hosttype attribute
            // equals the argument, putting that line's ip into the combo box. It returns false for
            // an empty store, no match, or any parse error.
            string[] strHostTypeArr;
            string strLoginDetails = String.Empty;
            bool DataForHostTypeExists = false;

            try
            {
                strLoginDetails = objUtil.Read_VMCredential();
                if (string.IsNullOrEmpty(strLoginDetails))
                {
                    return false;
                }

                VMLoginDetails logindetail;
                // Escapes & and ' before each line is parsed, so stored values with a raw & still
                // parse as XML. SaveLoginDetails reverses the same two replacements before
                // writing.
                strLoginDetails = strLoginDetails.Replace("&", "&amp;");
                strLoginDetails = strLoginDetails.Replace("'", "&apos;");

                // Each saved login is one <item .../> line. Lines are split on CR or LF with empty
                // pieces dropped, and only lines containing "ip" are parsed. Read moves to the
                // item element so its attributes can be read.
                strHostTypeArr = strLoginDetails.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string litem in strHostTypeArr)
                {
                    logindetail = new VMLoginDetails();
                    if (litem.Contains("ip"))
                    {
                        var oXmlReader = XmlReader.Create(new StringReader(litem));
                        oXmlReader.Read();

                        logindetail.hosttype = oXmlReader.GetAttribute("hosttype");
                        if (logindetail.hosttype == hosttype)
                        {
                            cmbIPAddress.Text = oXmlReader.GetAttribute("ip");
                            DataForHostTypeExists = true;
                            break;
                        }

                        oXmlReader.Close();
                        oXmlReader = null;
                    }
                }
            }
            catch
            {

            }
            return DataForHostTypeExists;
        }

        /// <summary>
        /// Load the existing Login Details. 
        /// </summary>
        private void LoadLoginDetails()
        {
            // Clears the combo box and dictionary and rebuilds both from the credential store,
            // decrypting each password. When rbvCenter is hidden, vcenter entries go into the
            // dictionary but not into the combo box.
            string strLoginDetails = String.Empty;
            string strPassword = String.Empty;
            string strIP = String.Empty;

            try
            {
                cmbIPAddress.Items.Clear();

                strLoginDetails = objUtil.Read_VMCredential();
                if (string.IsNullOrEmpty(strLoginDetails))
                {
                    return;
                }
                VMLoginDetails logindetail;
                strLoginDetails = strLoginDetails.Replace("&", "&amp;");
                strLoginDetails = strLoginDetails.Replace("'", "&apos;");

                string[] strHostTypeArr = strLoginDetails.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                DictLoginDetails.Clear();

                foreach (string litem in strHostTypeArr)
                {
                    logindetail = new VMLoginDetails();
                    if (litem.Contains("ip"))
                    {
                        var oXmlReader = XmlReader.Create(new StringReader(litem));
                        oXmlReader.Read();

                        logindetail.hosttype = oXmlReader.GetAttribute("hosttype");
                        logindetail.ip = strIP = oXmlReader.GetAttribute("ip");
                        logindetail.port = oXmlReader.GetAttribute("port");
                        logindetail.username = oXmlReader.GetAttribute("username");
                        strPassword = oXmlReader.GetAttribute("password");
                        // The dictionary holds the decrypted password; SaveLoginDetails encrypts
                        // it again when writing.
                        strPassword = Util.DecryptPwd(strPassword);
                        logindetail.Password = strPassword;

                        if (logindetail.hosttype == "vcenter" && !rbvCenter.Visible)
                        {
                            Application.DoEvents();
                        }
                        else
                        {
                            cmbIPAddress.Items.Add(strIP);
                        }

                        // Keyed by IP. A repeated IP makes Add throw, which ends the loop and is
                        // traced, so later lines are not loaded.
                        DictLoginDetails.Add(strIP, logindetail);

                        oXmlReader.Close();
                        oXmlReader = null;
                    }
                }
                // The first item is preselected. With two or more items the combo box replaces the
                // text box so the user can pick between saved hosts.
                if (cmbIPAddress.Items.Count > 0)
                {
                    cmbIPAddress.Text = cmbIPAddress.Items[0].ToString();
                    if (cmbIPAddress.Items.Count > 1)
                    {
                        cmbIPAddress.Show();
                        btnVMwareClearIPs.Show();
                        txtIPAddress.Hide();

                    }
                }
                // Reset is visible only when the IP box has text, which it can gain through the
                // combo box's TextChanged above.
                if (string.IsNullOrEmpty(txtIPAddress.Text.Trim()))
                {
                    btnVMwareClearIPs.Visible = false;
                }
                else
                {
                    btnVMwareClearIPs.Visible = true;
                }
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in Settings.LoadMapDriveDetails: " + exc.Message);
            }
        }

        /// <summary>
        /// Store the entered details. 
        /// </summary>
        private void SaveLoginDetails()
        {
            // Write_VMCredential is called once with an empty string and true, then once per
            // dictionary entry with false.
            string strLoginDetails = String.Empty;
            string strEncPassword = String.Empty;
            string strIP = String.Empty;
            string strPassword = String.Empty;


            try
            {
                objUtil.Write_VMCredential("", true);
                VMLoginDetails loginValues = new VMLoginDetails();
                loginValues = new VMLoginDetails();


                // Dropping any entry with this IP before adding keeps one entry per IP and updates
                // its host type, port, user name and password.
                if (DictLoginDetails.ContainsKey(txtIPAddress.Text.ToString().Trim()))
                {
                    DictLoginDetails.Remove(txtIPAddress.Text.ToString().Trim());
                }

                // The saved host type follows rbvCenter, not the HostType property.
                if (rbvCenter.Checked)
                {
                    loginValues.hosttype = "vcenter";
                }
                else
                {
                    loginValues.hosttype = "esx";
                }

                loginValues.ip = txtIPAddress.Text.ToString().Trim();
                loginValues.port = txtPort.Text.ToString().Trim();
                loginValues.username = txtUserName.Text.ToString().Trim();
                loginValues.Password = txtPassword.Text.ToString().Trim();

                DictLoginDetails.Add(txtIPAddress.Text.ToString().Trim(), loginValues);

                foreach (KeyValuePair<string, VMLoginDetails> pair in DictLoginDetails)
                {
                    strEncPassword = pair.Value.Password;
                    strEncPassword = IDComponent.Utility.Util.EncryptPwd(strEncPassword);


                    // Each entry becomes one <item hosttype="…" ip="…" port="…" username="…"
                    // password="…"/> line followed by a newline, which Trim removes before
                    // writing.
                    strLoginDetails = "<item hosttype=\"" + pair.Value.hosttype + "\" ip=\"" + pair.Value.ip
                        + "\" port=\"" + string.Format("{0}", pair.Value.port) + "\" username=\"" + pair.Value.username
                        + "\" password=\"" + strEncPassword + "\"/>" + Environment.NewLine;

                    // Reverses the two replacements made on load, so the store holds raw & and '
                    // characters.
                    strLoginDetails = strLoginDetails.Replace("&amp;", "&");
                    strLoginDetails = strLoginDetails.Replace("&apos;", "'");
                    objUtil.Write_VMCredential(strLoginDetails.Trim(), false);
                }
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in VMwareLogin.SaveLoginDetails: " + exc.Message);
            }
        }

        /// <summary>
        /// Fills every field and the host-type styling from the saved entry whose IP equals the
        /// trimmed combo text. With no such entry nothing changes.
        /// </summary>
        private void cmbIPAddress_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                VMLoginDetails detail = new VMLoginDetails();
                if (DictLoginDetails.ContainsKey(cmbIPAddress.Text.ToString().Trim()))
                {
                    detail = DictLoginDetails[cmbIPAddress.Text.ToString().Trim()];
                    txtIPAddress.Text = detail.ip;
                    txtPort.Text = detail.port;
                    txtUserName.Text = detail.username;
                    txtPassword.Text = detail.Password;

                    // Any stored host type other than "vcenter" selects ESXi.
                    if (detail.hosttype == "vcenter")
                    {
                        rbvCenter.Checked = true;
                        rbEsx.Checked = false;
                    }
                    else
                    {
                        rbEsx.Checked = true;
                        rbvCenter.Checked = false;
                    }

                    if (rbEsx.Checked)
                    {
                        btnVMwareLogin.Text = LocalizationUtility.GetLocalizationString("VMWARE_LOGIN_ESX");
                        rbEsx.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                        rbEsx.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);

                        rbvCenter.Font = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);
                        rbvCenter.ForeColor = Color.Black;
                    }
                    else
                    {
                        btnVMwareLogin.Text = LocalizationUtility.GetLocalizationString("VMWARE_LOGIN_VCENTER");
                        rbvCenter.Font = new Font("Arial", 14, FontStyle.Bold, GraphicsUnit.Pixel);
                        rbvCenter.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);

                        rbEsx.Font = new Font("Arial", 14, FontStyle.Regular, GraphicsUnit.Pixel);
                        rbEsx.ForeColor = Color.Black;
                    }
                }
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("Error in VMwareLogin.cmbIPAddress_SelectedIndexChanged: " + exc.Message);
            }
        }

        private void cmbIPAddress_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Validation, login and save all read txtIPAddress, so it must follow the combo
                // box even while hidden.
                txtIPAddress.Text = cmbIPAddress.Text;
            }
            catch { }
        }

        /// <summary>
        /// Clears the combo box, IP, user name and password but keeps the port. Reset stays
        /// disabled until one of the three text handlers below enables it again.
        /// </summary>
        private void btnVMwareClearIPs_Click(object sender, EventArgs e)
        {
            try
            {
                cmbIPAddress.Text = string.Empty;
                txtIPAddress.Text = string.Empty;
                txtUserName.Text = string.Empty;
                txtPassword.Text = string.Empty;
                btnVMwareClearIPs.Enabled = false;
            }
            catch { }
        }

        private void txtIPAddress_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Reset is enabled unless IP, user name and password are all blank after trimming;
                // the port is not checked.
                if (string.IsNullOrEmpty(txtIPAddress.Text.Trim()) && string.IsNullOrEmpty(txtUserName.Text.Trim()) && string.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    btnVMwareClearIPs.Enabled = false;
                }
                else
                {
                    btnVMwareClearIPs.Enabled = true;
                }
            }
            catch { }
        }

        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rule as txtIPAddress_TextChanged, so editing any of the three fields
                // updates Reset the same way.
                if (string.IsNullOrEmpty(txtIPAddress.Text.Trim()) && string.IsNullOrEmpty(txtUserName.Text.Trim()) && string.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    btnVMwareClearIPs.Enabled = false;
                }
                else
                {
                    btnVMwareClearIPs.Enabled = true;
                }
            }
            catch { }
        }
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rule again for the password box; clearing the last non-blank field of the
                // three disables Reset.
                if (string.IsNullOrEmpty(txtIPAddress.Text.Trim()) && string.IsNullOrEmpty(txtUserName.Text.Trim()) && string.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    btnVMwareClearIPs.Enabled = false;
                }
                else
                {
                    btnVMwareClearIPs.Enabled = true;
                }
            }
            catch { }
        }
        #endregion
    }
}
