/*
 * Handles the proxy part of the preferences window, the tray menu actions, and commands that
 * arrive over the local TCP channel. Proxy choices move from the three radio buttons and text
 * boxes into the user profile INI under the Proxy section, and SaveProxyDetailsForSync runs after
 * each type change. LoadProxyDetails reads these values back whenever OpenSelectedTab shows the
 * form. RemoteLoadMethod moves each incoming TCPCommand onto the UI thread and dispatches it by
 * command code, mostly recording flags through AddToIniParams and updating the tray icon, progress
 * form and login state. Closing the window saves the entered proxy values as autocomplete history
 * in AutoComp.ini before hiding to the tray.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Security.Principal;
using Microsoft.Win32;
using System.Reflection;

using IDComponent;
using IDComponent.TCP;
using IDComponent.Utility;
using System.Web;
using Sync;
using UserControls;
using UserControls.Utility;
namespace BackupTray
{
    public partial class Preferences : Form
    {

         /// <summary>
         /// Puts the form into the no-proxy state. Every server, port and credential control is
         /// disabled and emptied, "No Proxy" is written as ProxyType, and the sync copy is
         /// refreshed.
         /// </summary>
         private void rbNoProxy_CheckedChanged(object sender, System.EventArgs e)
         {
             try
             {
                 // CheckedChanged fires both when the button is checked and when it is unchecked,
                 // so this guard limits the work to the moment it becomes selected.
                 if (rbNoProxy.Checked == true)
                 {
                     lblServer.Enabled = false;
                     lblPort.Enabled = false;
                     lblProxyUsername.Enabled = false;
                     lblProxyPassword.Enabled = false;
                     chkProxyAuthenticate.Enabled = false;
                     txtProxyServer.Enabled = false;
                     txtProxyPort.Enabled = false;
                     txtProxyUsername.Enabled = false;
                     txtProxyPassword.Enabled = false;

                     // Unchecking authentication and blanking the boxes means no stale server or
                     // credentials stay on screen after switching away from a manual or automatic
                     // proxy.
                     chkProxyAuthenticate.Checked = false;
                     txtProxyServer.Text = "";
                     txtProxyPort.Text = "";
                     txtProxyUsername.Text = "";
                     txtProxyPassword.Text = "";
                     objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "No Proxy");
                     SaveProxyDetailsForSync();
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.rbNoProxy_CheckedChanged: " + ex.Message);
             }
         }
         /// <summary>
         /// Fills the server and port from the system proxy settings through
         /// ClsCommon.GetProxyFromIE. If no proxy can be obtained, it falls back to manual entry.
         /// In either case SaveProxyDetailsForSync runs afterwards, so the sync side sees the new
         /// type.
         /// </summary>
         private void rbAuto_Click(object sender, System.EventArgs e)
         {
             // Both start empty because GetProxyFromIE fills them by reference and only its return
             // value says whether they hold a usable proxy.
             string sProxyServer, sProxyPort;
             sProxyServer = sProxyPort = "";
             try
             {
                 if (rbAuto.Checked == true)
                 {
                     if (ClsCommon.GetProxyFromIE(ref sProxyServer, ref sProxyPort) == true)
                     {
                         // On success the detected server and port are shown but made read-only,
                         // so automatic mode cannot be edited by hand. Authentication is
                         // re-enabled but unchecked, and the credential boxes are cleared and
                         // disabled until the user ticks it.
                         txtProxyServer.Text = sProxyServer;
                         txtProxyPort.Text = sProxyPort;
                         lblServer.Enabled = true;
                         lblPort.Enabled = true;
                         txtProxyServer.Enabled = true;
                         txtProxyPort.Enabled = true;
                         chkProxyAuthenticate.Enabled = true;
                         chkProxyAuthenticate.Checked = false;
                         lblProxyUsername.Enabled = false;
                         lblProxyPassword.Enabled = false;
                         txtProxyUsername.Enabled = false;
                         txtProxyPassword.Enabled = false;
                         txtProxyUsername.Text = "";
                         txtProxyPassword.Text = "";
                         txtProxyServer.ReadOnly=true;
                         txtProxyPort.ReadOnly=true;
                         objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Auto");
                     }
                     else
                     {
                         // When detection fails, the user sees localized message 5 and the
                         // selection moves to the manual button, so they can type a proxy
                         // themselves. ProxyType is then written as "Manual".
                         MessageBoxForm.Show(TextMessages.ShowMessage(5), "", MessageBoxFormButtons.OK);
                         rbManual.Checked = true;
                         objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Manual");
                     }
                     SaveProxyDetailsForSync();
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.rbAuto_Click: " + ex.Message);
             }
         }
         /// <summary>
         /// Switches to manual entry. The server, port and authentication checkbox are enabled, and
         /// read-only is cleared on the server and port boxes, which the automatic mode had set.
         /// Text that is already there is kept, so values detected in automatic mode stay available
         /// for editing.
         /// </summary>
         private void rbManual_CheckedChanged(object sender, System.EventArgs e)
         {
             try
             {
                 if (rbManual.Checked == true)
                 {
                     lblServer.Enabled = true;
                     lblPort.Enabled = true;
                     txtProxyServer.Enabled = true;
                     txtProxyPort.Enabled = true;
                     chkProxyAuthenticate.Enabled = true;
                     txtProxyServer.ReadOnly=false;
                    // Credential boxes are not touched here; their state still depends on the
                    // authentication checkbox.
                    txtProxyPort.ReadOnly=false;
                     
                     objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Manual");
                     SaveProxyDetailsForSync();
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.rbManual_CheckedChanged: " + ex.Message);
             }
         }
         /// <summary>
         /// Rebuilds the proxy controls from the user profile INI. The ProxyType, ProxyName,
         /// ProxyPort and ProxyUser keys are read in turn, and the password comes from a separate
         /// file. Any exception is traced and the controls are left as far as they had got.
         /// </summary>
         private void LoadProxyDetails()
         {
             string sProxyDetail = string.Empty;

             try
             {
                 objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", ref sProxyDetail);
                 // ProxyType is compared without regard to case, so "AUTO" and "auto" both select
                 // automatic. An empty value or any text other than auto or manual falls back to
                 // no proxy.
                 if (sProxyDetail != "")
                 {
                     if(sProxyDetail.ToLowerInvariant()=="auto")
                         rbAuto.Checked = true;
                     else if (sProxyDetail.ToLowerInvariant() == "manual")
                        rbManual.Checked = true;
                     else
                        rbNoProxy.Checked = true;
                 }
                 else
                 {
                     rbNoProxy.Checked = true;
                 }
                 // The same buffer is reused for each key, so it is reset before every read; a
                 // missing key then leaves it empty instead of carrying the previous key's value.
                 sProxyDetail = string.Empty;
                 // The type is chosen before the server, port and user are read, so any clearing a
                 // radio button handler does happens first, and the stored values then fill the
                 // boxes.
                 objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref sProxyDetail);
                 txtProxyServer.Text = sProxyDetail;
                 sProxyDetail = string.Empty;
                 objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref sProxyDetail);
                 txtProxyPort.Text = sProxyDetail;

                 // A stored server name makes the server, port and authentication controls usable,
                 // whatever proxy type was selected.
                 if (txtProxyServer.Text != "")
                 {
                     txtProxyServer.Enabled = true;
                     txtProxyPort.Enabled = true;
                     lblServer.Enabled = true;
                     lblPort.Enabled = true;
                     chkProxyAuthenticate.Enabled = true;
                 }

                 sProxyDetail = string.Empty;
                 objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyUser", ref sProxyDetail);
                 txtProxyUsername.Text = sProxyDetail;

                 // A stored proxy user means authentication was on. The checkbox is ticked, the
                 // password is read from the ibpwtemptxt file under the common path and passed
                 // through Util.DecryptPwd, and the credential controls are enabled.
                 if (txtProxyUsername.Text != "")
                 {
                     chkProxyAuthenticate.Checked = true;
                     sProxyDetail = string.Empty;
                     objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", "ibpwtemptxt", ref sProxyDetail);
                     txtProxyPassword.Text = Util.DecryptPwd(sProxyDetail);
                     txtProxyUsername.Enabled = true;
                     txtProxyPassword.Enabled = true;
                     lblProxyUsername.Enabled = true;
                     lblProxyPassword.Enabled = true;
                 }
                 sProxyDetail = string.Empty;

                    // Final adjustment by type. Automatic keeps server and port read-only. Manual
                    // keeps the loaded values editable. No proxy empties the server and port boxes
                    // again, even if the INI still holds values.
                    if (rbAuto.Checked)
                    {
                        rbAuto.Checked = true;
                        txtProxyServer.ReadOnly = true;
                        txtProxyPort.ReadOnly = true;
                    }
                    else if (rbManual.Checked)
                    {
                        if (txtProxyServer.Text != "")
                        {
                            rbManual.Checked = true;
                        }
                    }
                    else
                    {
                        txtProxyServer.Text = string.Empty;
                        txtProxyPort.Text = string.Empty;
                    }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.LoadProxyDetails: " + ex.Message);
             }
         }

         /// <summary>
         /// Right-clicking the manual option sets its tooltip from the localized tooltip resources;
         /// left clicks do nothing here. The automatic option and the authentication checkbox below
         /// follow the same pattern with their own resource keys.
         /// </summary>
         private void rbManual_MouseUp(object sender, MouseEventArgs e)
         {
             try
             {
                 if (e.Button == MouseButtons.Right)
                 {
                     toolTip1.SetToolTip(rbManual, TextMessages.ToolTipMessage("Preferences.rbManual"));
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.rbManual_MouseUp: " + ex.Message);
             }
         }

         private void rbAuto_MouseUp(object sender, MouseEventArgs e)
         {
             try
             {
                 if (e.Button == MouseButtons.Right)
                 {
                     toolTip1.SetToolTip(rbAuto, TextMessages.ToolTipMessage("Preferences.rbAuto"));
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.rbAuto_MouseUp: " + ex.Message);
             }
         }

         private void chkProxyAuthenticate_MouseUp(object sender, MouseEventArgs e)
         {
             try
             {
                 if (e.Button == MouseButtons.Right)
                 {
                     toolTip1.SetToolTip(chkProxyAuthenticate, TextMessages.ToolTipMessage("Preferences.chkProxyAuthenticate"));
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.chkProxyAuthenticate_MouseUp: " + ex.Message);
             }
         }

         /// <summary>
         /// If CheckforAppLogin reports a logged-in session, the upgrade page is opened through
         /// CallBriveDorWebLinks for the current sUserName. Otherwise the UpgradeLink resource is
         /// opened directly, but only if that resource is not empty.
         /// </summary>
         private void mnuUpgradeAccount_Click(object sender, EventArgs e)
         {
             try
             {
                 bool result = CheckforAppLogin();
                 if (result)
                 {
                     CallBriveDorWebLinks("upgrade", sUserName);
                 }
                 else if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0)
                     IDComponent.Utility.Util.OpenLink(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink"));
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.mnuUpgradeAccount_Click: " + ex.Message);
             }
         }

         /// <summary>
         /// The proxy settings menu item opens the preferences window through OpenSelectedTab.
         /// Failures are traced.
         /// </summary>
         private void mnuProxySettings_Click(object sender, EventArgs e)
         {
             try
             {
                 OpenSelectedTab(0);
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.mnuPreferences_Click: " + ex.Message);
             }
         }

         /// <summary>
         /// Brings the preferences window up with fresh data. Localized text is applied again, the
         /// window is restored from a minimized state, and general and proxy preferences are
         /// reloaded. The native window is then shown and forced to the foreground. Exceptions are
         /// swallowed silently.
         /// </summary>
         private void OpenSelectedTab(int index)
         {
             try
             {
                 LocalizationUtility.RenderControls(this);
                 WindowState = FormWindowState.Normal;
                 LoadPreferences();
                 LoadProxyDetails();
                 // ShowWindow with 1 is the Win32 show-normal command; it is called together with
                 // SetForegroundWindow because a hidden tray form might otherwise appear without
                 // getting focus.
                 ShowWindow((int)Handle, 1);
                 SetForegroundWindow((int)Handle);
                 this.Focus();
                 this.BringToFront();
                 // Processes pending window messages so the form repaints before control goes back
                 // to the caller.
                 Application.DoEvents();
             }
             catch { }
         }
         /// <summary>
         /// The shutdown menu item ends the whole tray application through ApplicationClose.
         /// </summary>
         private void mnuShutdownIndicator_Click(object sender, EventArgs e)
         {
             try
             {
                 ApplicationClose();
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.mnuShutdownIndicator_Click: " + ex.Message);
             }

         }

         /// <summary>
         /// Shuts the process down in a set order. The TCP client stops listening, so no more
         /// remote commands arrive. The hook is removed, and the single-instance mutex is released
         /// so a new instance can acquire it. The message loop is told to exit, and finally the
         /// process is killed. Killing the process ends it at once, so nothing after these steps
         /// runs.
         /// </summary>
         private void ApplicationClose()
         {
             if (TCPClientWrapper.Instance != null)
                 TCPClientWrapper.Instance.StopListening();

             pUnHook();
             if (m_AppMutex != null)
                 m_AppMutex.ReleaseMutex();
             Application.Exit();
             Process.GetCurrentProcess().Kill();
         }

         /// <summary>
         /// A right click only sets the tooltip. Any other button stores the current proxy server,
         /// port and username as autocomplete history in AutoComp.ini, rebuilds the matching
         /// autocomplete lists, then shows the tray icon and hides the window.
         /// </summary>
         private void pic_Close_MouseUp(object sender, MouseEventArgs e)
         {
             try
             {
                 if (e.Button == MouseButtons.Right)
                 {
                     toolTip1.SetToolTip(pic_Close, IDComponent.AppResource.ToolTips.GetLocalizationString("TT_MINTOTRAY"));
                 }
                 else
                 {
                     string strAutoComp = string.Empty;
                     objUtil.ReadFromIni(LOCALPATH + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Server", ref strAutoComp);
                     // The stored value is a comma-separated list. Empty entries are dropped when
                     // splitting, so stray commas never become blank suggestions.
                     List<string> Server = new List<string>(strAutoComp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                     if (!Server.Contains(txtProxyServer.Text))
                     {
                         // A new value is appended and the leading or trailing commas are trimmed
                         // before writing. For example, stored "p1,p2" with server "p3" becomes
                         // "p1,p2,p3", and stored "" with "p1" becomes ",p1", which is written as
                         // "p1". An empty text box gives "p1,p2," and is written back as "p1,p2".
                         strAutoComp = strAutoComp + "," + txtProxyServer.Text;
                         objUtil.WriteIntoIni(LOCALPATH + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Server", strAutoComp.Trim(','));
                     }
                     txtProxyServer.Invalidate();

                     // The autocomplete source is replaced only when the list holds at least one
                     // value, so an empty history leaves the existing source in place.
                     if (!String.IsNullOrEmpty(strAutoComp.Trim(',')))
                     {
                         string[] autocompletetextvalues = strAutoComp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                         AutoCompleteStringCollection allowedValues = new AutoCompleteStringCollection();
                         allowedValues.AddRange(autocompletetextvalues);
                         txtProxyServer.AutoCompleteCustomSource = allowedValues;
                     }
                     // The same read, append, write and rebuild steps follow for the port box,
                     // reusing the list and buffer, which are reset first.
                     Server.Clear();
                     strAutoComp = string.Empty;
                     objUtil.ReadFromIni(LOCALPATH + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Port", ref strAutoComp);
                     Server = new List<string>(strAutoComp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                     if (!Server.Contains(txtProxyPort.Text))
                     {
                         strAutoComp = strAutoComp + "," + txtProxyPort.Text;
                         objUtil.WriteIntoIni(LOCALPATH + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Port", strAutoComp.Trim(','));
                     }
                     txtProxyPort.Invalidate();

                     if (!String.IsNullOrEmpty(strAutoComp.Trim(',')))
                     {
                         string[] autocompletetextvalues = strAutoComp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                         AutoCompleteStringCollection allowedValues = new AutoCompleteStringCollection();
                         allowedValues.AddRange(autocompletetextvalues);
                         txtProxyPort.AutoCompleteCustomSource = allowedValues;
                     }
                     Server.Clear();
                     strAutoComp = string.Empty;
                     // The username history is handled the same way. The password is never added
                     // to AutoComp.ini.
                     objUtil.ReadFromIni(LOCALPATH + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Username", ref strAutoComp);
                     Server = new List<string>(strAutoComp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                     if (!Server.Contains(txtProxyUsername.Text))
                     {
                         strAutoComp = strAutoComp + "," + txtProxyUsername.Text;
                         objUtil.WriteIntoIni(LOCALPATH + IBCOMMON + "\\", "AutoComp.ini", "ProxySettings", "Username", strAutoComp.Trim(','));
                     }
                     txtProxyUsername.Invalidate();

                     if (!String.IsNullOrEmpty(strAutoComp.Trim(',')))
                     {
                         string[] autocompletetextvalues = strAutoComp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                         AutoCompleteStringCollection allowedValues = new AutoCompleteStringCollection();
                         allowedValues.AddRange(autocompletetextvalues);
                         txtProxyUsername.AutoCompleteCustomSource = allowedValues;
                     }
                     Server.Clear();
                     // The tray icon is made visible before hiding, so the application stays
                     // reachable after the window disappears.
                     notifyIconTray.Visible = true;
                     Hide();
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.pic_Close_MouseUp: " + ex.Message);
             }
         }

         /// <summary>
         /// Only the left button minimizes the window; other buttons are ignored.
         /// </summary>
         private void pic_Minimize_MouseUp(object sender, MouseEventArgs e)
         {
             try
             {
                 if (e.Button == MouseButtons.Left)
                 {
                     WindowState = FormWindowState.Minimized;
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.pic_Minimize_MouseUp: " + ex.Message);
             }
         }

         /// <summary>
         /// Sets the hand cursor on the form itself while the mouse moves over this label.
         /// </summary>
         private void lblMPCSettings_MouseMove(object sender, MouseEventArgs e)
         {
             try
             {
                 Cursor = Cursors.Hand;
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.lblMPCSettings_MouseMove: " + ex.Message);
             }
         }

         /// <summary>
         /// Filters keystrokes in the port box. Digits, control keys such as Backspace, and '.' are
         /// accepted; anything else is marked handled and dropped. For example, typing 'a' sets
         /// Handled to true, so the character never appears.
         /// </summary>
         private void txtProxyPort_KeyPress(object sender, KeyPressEventArgs e)
         {
             try
             {
                 e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || e.KeyChar == '.');
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in Preferences.txtProxyPort_KeyPress: " + ex.Message);
             }
         }

         /// <summary>
         /// Entry point for commands received over the TCP channel. If called off the UI thread, it
         /// re-invokes itself on the UI thread, and the switch then runs there. Most cases record
         /// the message Contents through AddToIniParams and update forms or flags. All exceptions,
         /// including a failed cast to TCPMessage, are swallowed by the outer catch.
         /// </summary>
         private void RemoteLoadMethod(TCPCommand command)
         {
             int ident;
             string[] cmsg;
             try
             {
                 // These two steps run before the thread check, so on a cross-thread call they
                 // execute once on the calling thread and again when the method re-enters on the
                 // UI thread.
                 waittimer.Stop();
                 serveractivecalls.Clear();
                 if (InvokeRequired)
                 {
                     Invoke(new RemoteLoadDelegate(RemoteLoadMethod), command);
                 }
                 else
                 {
                     switch (command.Command)
                     {
                         // Shows the preferences window and centres it in the primary screen's
                         // working area. For example, a working width of 1920 and a form width of
                         // 600 give x = 960 - 300 = 660.
                         case Commands.WM_PREF:
                             try
                             {
                                 TCPServer.WriteLog("WM_PREF" + Environment.NewLine);
                                 OpenSelectedTab(0);
                                 Location = new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width / 2) - (this.Width / 2), (Screen.PrimaryScreen.WorkingArea.Height / 2) - (this.Height / 2));
                             }
                             catch { }
                             break;

                         case Commands.WM_PREF_PROXY:
                             try
                             {
                                 TCPServer.WriteLog("WM_PREF_PROXY" + Environment.NewLine);
                                 OpenSelectedTab(3);
                                 Location = new System.Drawing.Point((Screen.PrimaryScreen.WorkingArea.Width / 2) - (this.Width / 2), (Screen.PrimaryScreen.WorkingArea.Height / 2) - (this.Height / 2));
                             }
                             catch { }
                             break;

                         // Opens the window but keeps its current position, unlike the two cases
                         // above.
                         case Commands.WM_PREF_EXCL:
                             try
                             {
                                 TCPServer.WriteLog("WM_PREF_EXCL" + Environment.NewLine);
                                 OpenSelectedTab(1);
                             }
                             catch { }
                             break;

                         // Writes a log line and switches the tray icon into its progress state
                         // through notifyIconTray_Progress(true).
                         case Commands.WM_SCH_PROG:
                             try
                             {
                                 if (InvokeRequired)
                                 {
                                     Invoke(new RemoteLoadDelegate(RemoteLoadMethod), command);
                                 }
                                 TCPServer.WriteLog("WM_SCH_PROG" + Environment.NewLine);
                                 notifyIconTray_Progress(true);
                             }
                             catch { }
                             break;
                         // Sends the application to the tray. The icon is made visible, and the
                         // main and progress forms are hidden only when the main form is currently
                         // visible in the normal state. A minimized or already hidden form is left
                         // as it is. The lambda path covers a call that is not on the UI thread.
                         case Commands.WM_MIN_APP:
                             if (InvokeRequired)
                             {
                                 MethodInvoker MinimizeNotifyIcon = new MethodInvoker(() =>
                                 {
                                     notifyIconTray.Visible = true;
                                     if (Visible == true && WindowState == FormWindowState.Normal)
                                     {
                                         Hide();
                                         frmProgress.Hide();
                                     }
                                 });

                                 Invoke(MinimizeNotifyIcon);
                                 TCPServer.WriteLog("MainAppMin" + Environment.NewLine);
                             }
                             else
                             {
                                 notifyIconTray.Visible = true;
                                 if (Visible == true && WindowState == FormWindowState.Normal)
                                 {
                                     Hide();
                                     frmProgress.Hide();
                                 }
                                 TCPServer.WriteLog("MainAppMin" + Environment.NewLine);
                             }
                             break;

                         // Replaces any existing error-report form with a new one marked as coming
                         // from the main window and opens it. If a top-level window titled
                         // SendErrorReport is then found, it is brought to the foreground.
                         case Commands.WM_SEND_ERR_REP:
                             try
                             {
                                 frmSendReport.Dispose();
                                 frmSendReport = new SendErrorReport("FromMain");
                                 OpenSendErrReport();
                                 ident = FindWindow(null, "SendErrorReport");
                                 if (ident != 0)
                                     SetForegroundWindow(ident);
                                 TCPServer.WriteLog("WM_ERR_REP" + Environment.NewLine);
                             }
                             catch { }
                             break;

                         // Handles a switch of the logged-in user, whose name arrives in Contents.
                         // A name that differs from the current one, ignoring case, clears the
                         // InteractiveRunning flag first. The user name is then replaced, user and
                         // INI data are reloaded, and the quota timer is stopped.
                         case Commands.WM_LOGIN_CHANGE:
                             try
                             {
                                 if (string.Compare(sUserName, ((TCPMessage)command).Contents, true) != 0)
                                 {
                                     AddToIniParams("InteractiveRunning", "0");
                                 }

                                 sUserName = ((TCPMessage)command).Contents;
                                 objUtil.Write_Trace("Preference.RemoteLoadMethod - WM_LOGIN_CHANGE: " + sUserName);
                                 UtilDedup.Instance.UpdateUsersInfo();
                                 LoadIniDetails();

                                 LoadPreferences();
                                 quotatimer.Stop();
                                 quotatimer.Enabled = false;
                                 TCPServer.WriteLog("WM_LOGIN_CHANGE" + Environment.NewLine);
                                 // When the previous user differs, the sync side is sent the pipe
                                 // message and IS_SYNCING is set to false. This must happen before
                                 // strSyncConfigFile is reassigned below, because at this point it
                                 // still names the previous user's config file.
                                 if (command is LoginCommand)
                                 {
                                     LoginCommand cLoginCommand = command as LoginCommand;
                                     if (cLoginCommand.PreviousUser.ToLowerInvariant() != cLoginCommand.Contents.ToLowerInvariant())
                                     {
                                         objUtil.Write_Trace("Constants.SYNC_EXIT:" + cLoginCommand.PreviousUser);
                                         pipeSyncSender.SendMessage("TBIPC104");
                                         UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.IS_SYNCING, bool.FalseString);
                                     }
                                 }

                                 // From here on the sync config path points at the new user's
                                 // file, and SHOWTRAY is set to true there.
                                 strSyncConfigFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                                 UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.SHOWTRAY, bool.TrueString);

                                 string strdedupflag = string.Empty;

                                 // The dedup flag is read from the new user's own server INI. Only
                                 // the exact value "1" turns dedup server mode on; an empty or any
                                 // other value turns it off.
                                 objUtil.ReadUserProfile(Util.GetLocalPath() + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "IsDedupServer", ref strdedupflag);

                                 if (strdedupflag == "1")
                                     UtilDedup.Instance.IsDedupServer = true;
                                 else
                                     UtilDedup.Instance.IsDedupServer = false;
                             }
                             catch { }
                             break;

                         // Opens the manage-all-schedules screen as if from the main UI, setting
                         // bFromMainUI before calling the menu handler.
                         case Commands.WM_MNGALLSCH:
                             try
                             {
                                 bFromMainUI = true;
                                 mnuManageAllSchJob_Click(null, null);
                                 TCPServer.WriteLog("WM_MNGALLSCH" + Environment.NewLine);
                             }
                             catch { }
                             break;

                         case Commands.WM_SHOWBKUP:
                             try
                             {
                                 ShowBackupNotification();

                             }
                             catch { }
                             break;
                         // Contents carries the quota flag and a user name separated by the
                         // character U+0003, for example "1" U+0003 "user1". The notification is
                         // handled only when the name exactly matches sUserName. Contents without
                         // the separator throws on the index, and the local catch ignores it.
                         case Commands.WM_SHOWQUOTALIMIT:
                             try
                             {
                                 cmsg = ((TCPMessage)command).Contents.Split(new char[] { '\u0003' });
                                 if (cmsg[1] == sUserName)
                                 {
                                     ShowQuotaLimitNotification(cmsg[0]);
                                 }
                             }
                             catch { }
                             break;

                         // The scheduled-job-started value is only recorded in the INI parameters.
                         case Commands.WM_SCHJOBSTARTED:
                             try
                             {
                                 AddToIniParams("SCHJOBSTARTED", ((TCPMessage)command).Contents);
                             }
                             catch { }
                             break;

                         // Records the value and sets bNoSchEvent to true only for "1"; any other
                         // value sets it to false.
                         case Commands.WM_DISABLE_ALL_SCH:
                             try
                             {
                                 AddToIniParams("DisableAllSchdulers", ((TCPMessage)command).Contents);

                                 if (((TCPMessage)command).Contents == "1")
                                 {
                                     bNoSchEvent = true;
                                 }
                                 else
                                 {
                                     bNoSchEvent = false;
                                 }

                             }
                             catch { }
                             break;

                         // The pause status is always recorded. The progress form is told only for
                         // "1" (true) or "0" (false); any other value changes nothing on screen.
                         case Commands.WM_PAUSERESTART:
                             try
                             {
                                 AddToIniParams("PauseStatus", ((TCPMessage)command).Contents);

                                 if (((TCPMessage)command).Contents == "1")
                                 {
                                     frmProgress.SetRestPauseStatus(true);
                                 }
                                 else if (((TCPMessage)command).Contents == "0")
                                 {
                                     frmProgress.SetRestPauseStatus(false);
                                 }
                             }
                             catch { }
                             break;
                         // Records whether sync is enabled and updates the tray icon through
                         // SetResetSyncStatus. This case has no local try, so errors go to the
                         // outer catch.
                         case Commands.WM_REFRESHSYNC:
                             AddToIniParams("SyncEnabled", ((TCPMessage)command).Contents);
                             SetResetSyncStatus(((TCPMessage)command).Contents);
                             break;
                         // Acts only when ScheduleEmpty already exists in IniParams and the new
                         // value differs. If the key is missing nothing is stored, and an
                         // unchanged value shows no repeated notification. A change to "1" sets
                         // bEmptySch and shows the backup notification.
                         case Commands.WM_SCHEMPTY:
                             if (IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] != ((TCPMessage)command).Contents)
                             {
                                 AddToIniParams("ScheduleEmpty", ((TCPMessage)command).Contents);
                                 if (((TCPMessage)command).Contents == "1")
                                 {
                                     bEmptySch = true;
                                     ShowBackupNotification();
                                 }
                                 else
                                 {
                                     bEmptySch = false;
                                 }
                             }
                             break;
                         // Removes the call named in Contents from serveractivecalls, if present,
                         // and stops the wait timer.
                         case Commands.WM_REMOVESERVERCALL:
                             if (serveractivecalls.Contains(((TCPMessage)command).Contents))
                             {
                                 serveractivecalls.Remove(((TCPMessage)command).Contents);
                             }
                             waittimer.Stop();
                             break;
                         // The next three cases record their Contents under their own INI
                         // parameter names without acting on them here.
                         case Commands.WM_RESTARTSYNC:
                             AddToIniParams("RestartSync", ((TCPMessage)command).Contents);
                             break;
                         case Commands.WM_SYNCFOLDERCHANGED:
                             AddToIniParams("SyncFolderChanged", ((TCPMessage)command).Contents);
                             break;

                         //Sync Reset Password
                         case Commands.WM_SYNCPASSWORDRESET:
                             AddToIniParams("SyncPasswordReset", ((TCPMessage)command).Contents);
                             break;

                         // Shows the desktop notification and ignores the contents.
                         case Commands.WM_MOVEDESKTOPTRAY:
                             ShowDesktopNotification();
                             break;
                         // Hides the progress form only when it belongs to the current user.
                         case Commands.WM_CLOSEPROGRESS:
                             if (frmProgress.UserName == this.sUserName)
                             {
                                 frmProgress.Hide();
                             }
                             break;
                         // Contents is a localization key, optionally followed by ':' and one
                         // argument. For example, "KEY:5" shows the localized KEY text formatted
                         // with "5". A single part shows the plain localized text. Parts after the
                         // second are ignored, and empty contents leave no element, so the indexer
                         // throws into the outer catch.
                         case Commands.WM_BKUP_POPUP_MSG:
                             notifyIconTray.BalloonTipTitle = Util.ProductName;

                             string[] sDec = ((TCPMessage)command).Contents.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                             if (sDec.Length > 1)
                                 notifyIconTray.BalloonTipText = string.Format(LocalizationUtility.GetLocalizedMessage(sDec[0]), sDec[1]);
                             else
                                 notifyIconTray.BalloonTipText = LocalizationUtility.GetLocalizedMessage(sDec[0]);

                             notifyIconTray.BalloonTipIcon = ToolTipIcon.None;
                             notifyIconTray.BalloonTipIcon = toolTip1.ToolTipIcon;
                             // The balloon is requested with a 20000 millisecond timeout.
                             notifyIconTray.ShowBalloonTip(20000);
                             break;

                         case Commands.WM_INTERACTIVERUN:
                             AddToIniParams("InteractiveRunning", ((TCPMessage)command).Contents);
                             break;
                         // Starts a new instance through Util.RestartApp and then shuts this one
                         // down through ApplicationClose, which releases the mutex and kills the
                         // process.
                         case Commands.WM_RESTARTAPP:
                             try
                             {
                                 IDComponent.Utility.Util.RestartApp();
                                 ApplicationClose();
                             }
                             catch { }
                             break;
                     }
                 }
             }
             catch { }
         }

         /// <summary>
         /// Applies the current localized text again to each secondary form that exists and is
         /// visible, then to this form if it is visible. Null or hidden forms are skipped and pick
         /// up the text when they are next rendered.
         /// </summary>
         private void RefreshTrayForms()
         {
             if (frm_ManageSch != null && frm_ManageSch.Visible)
                 LocalizationUtility.RenderControls(frm_ManageSch);

             if (frmViewLogs != null && frmViewLogs.Visible)
                 LocalizationUtility.RenderControls(frmViewLogs);

             if (frmSendReport != null && frmSendReport.Visible)
                 LocalizationUtility.RenderControls(frmSendReport);

             if (frmStatusNotify != null && frmStatusNotify.Visible)
                 LocalizationUtility.RenderControls(frmStatusNotify);

             if (frmNotifyBackupStatus != null && frmNotifyBackupStatus.Visible)
                 LocalizationUtility.RenderControls(frmNotifyBackupStatus);

             if (frmProgress != null && frmProgress.Visible)
                 LocalizationUtility.RenderControls(frmProgress);

                 if (frmNotifyArea != null && frmNotifyArea.Visible)
                     LocalizationUtility.RenderControls(frmNotifyArea);

             if (this.Visible)
                 LocalizationUtility.RenderControls(this);
         }

         /// <summary>
         /// A quota flag of "1" starts the quota timer and sets the tray tooltip text to the
         /// localized quota-exceeded message. Any other value stops the timer. QUOTALIMIT is
         /// updated only when that key already exists in IniParams, so this method never adds it.
         /// </summary>
         private void ShowQuotaLimitNotification(string quotalimit)
         {
             try
             {
                 if (quotalimit == "1")
                 {
                     quotatimer.Enabled = true;
                     quotatimer.Start();
                     brivedorTrayToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
                 }
                 else
                 {
                     quotatimer.Stop();
                     quotatimer.Enabled = false;
                 }

                 if (IniParams.ContainsKey("QUOTALIMIT"))
                     AddToIniParams("QUOTALIMIT", quotalimit);
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in ShowQuotaLimitNotification: " + ex.Message);
             }
         }

         /// <summary>
         /// Sets bSyncEnabled to true only for "1". Enabling does nothing else. Disabling picks the
         /// tray icon, resets it, sends the sync pipe message, and sets IS_SYNCING to false in the
         /// current sync config file.
         /// </summary>
         private void SetResetSyncStatus(string contents)
         {
             try
             {
                 bSyncEnabled = contents == "1" ? true : false;
                 if (bSyncEnabled == false)
                 {
                     // The dimmed icon is used when the schedule list is empty or all schedulers
                     // are disabled, both read as "1" from IniParams; otherwise the normal icon is
                     // restored.
                     if ((IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1") || (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                     {
                         notifyIconTray.Icon = trayIcon_dis;
                     }
                     else
                     {
                         notifyIconTray.Icon = trayIcon;
                     }
                     ResetTrayIcon();
                     pipeSyncSender.SendMessage("TBIPC104");
                     UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, ConfigurationKey.IS_SYNCING, bool.FalseString);
                 }
             }
             catch (Exception ex)
             {
                 objUtil.Write_Trace("Error in SetResetSyncStatus: " + ex.Message);
             }
         }
         /// <summary>
         /// Reads the NotifyUsers entry and, for each "&lt;&lt;"-separated item in it, reloads the
         /// preferences on the UI thread. It then runs a pending manage-all-schedules request if
         /// that flag is "1". Finally it writes NotifyUsers back with the value first read and
         /// stores the same value in IniParams.
         /// </summary>
         private void ShowNotification()
         {
             string strNotify = string.Empty;
             string[] Notifications = null;
             string strValue = string.Empty;
             try
             {
                 objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", ref strNotify);
                 // A blank or whitespace-only entry leaves Notifications null, which skips the
                 // whole block below and goes straight to the final write.
                 if (strNotify.Trim() != "")
                 {
                     Notifications = strNotify.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                 }
                 if (Notifications != null && Notifications.Length >= 0)
                 {
                     foreach (var item in Notifications)
                     {
                         try
                         {
                             // Off the UI thread the whole method is re-run on the UI thread and
                             // this call returns at once, so the rest of it only ever runs on the
                             // UI thread.
                             if (InvokeRequired)
                             {
                                 Invoke(new MethodInvoker(ShowNotification));
                                 return;
                             }

                             if (strValue != "0" && strValue != "")
                             {
                                 objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "WM_LOGIN_CHANGE", "0");
                             }

                             LoadPreferences();
                         }
                         catch { }
                     }
                     strValue = string.Empty;
                     // The WM_MNGALLSCH flag is read from the INI. When it is "1" it is reset to
                     // "0" before the screen opens, so the same request is not handled twice.
                     objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "WM_MNGALLSCH", ref strValue);

                     if (strValue == "1")
                     {
                         try
                         {
                             if (InvokeRequired)
                             {
                                 Invoke(new MethodInvoker(ShowNotification));
                                 return;
                             }

                             if (strValue != "0" && strValue != "")
                             {
                                 objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "WM_MNGALLSCH", "0");
                             }

                             bFromMainUI = true;
                             mnuManageAllSchJob_Click(null, null);
                         }
                         catch { }
                     }

                     // Pending messages are processed and the thread pauses for 300 ms before
                     // NotifyUsers is written back.
                     Application.DoEvents();
                     System.Threading.Thread.Sleep(300);
                 }
                 objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", strNotify);
                 AddToIniParams("NotifyUsers", strNotify);
             }
             catch
             {
             }
         }

    }

}
