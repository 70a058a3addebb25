/*
 * Decides how the main form reacts to close requests: it either hides to the tray or exits the
 * application, depending on the close reason, whether a wait is active and whether the password
 * panel is showing to a USER operator. It also restores the form from the tray icon and shows a
 * full-window please-wait panel whose two lines are revealed one word at a time by a 500 ms timer;
 * that timer keeps running until closePleaseWaitMessage stops it. The remaining handlers toggle
 * the bug-trace flag with matching images, swap the password keypad between two layouts, close the
 * pop-up message, create Windows shortcut files and set the FTP host global.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Runtime;
using System.Security.Cryptography;
using System.Net.Sockets;
using System.Net.Mail;
using System.Drawing.Imaging;
using System.Security.Principal;
using System.Security;
using FluentFTP;
using Renci.SshNet;
using System.Text.Json;
using PriroNia.Properties;

using IWshRuntimeLibrary;
using File = System.IO.File;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;
using Timer = System.Windows.Forms.Timer;
using Button = System.Windows.Forms.Button;
using ComboBox = System.Windows.Forms.ComboBox;
using Process = System.Diagnostics.Process;
using System.Reflection.PortableExecutable;

namespace PriroNia
{
    public partial class PriroNiaMain : Form
    {
        /// <summary>
        /// The user closing the window is cancelled. It hides to the tray while a wait is active
        /// and exits otherwise. The checks below run for every close reason, not only the user's,
        /// except the close that Application.Exit raises.
        /// </summary>
        private void FormIsClosing(object sender, FormClosingEventArgs e)
        {
            GlobalBugTracer.LogPoint("FormIsClosing(object sender, FormClosingEventArgs e)", false);

            // Application.Exit below raises FormClosing again (Mono does): that close goes through.
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                return;
            }
            
            // If its a user closing, cancel it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                GlobalBugTracer.LogPoint("if (e.CloseReason == CloseReason.UserClosing)", false);
                e.Cancel = true;

                // Cancel is already set above; a user close ends either hidden in the tray or in a
                // full application exit.
                if (Globals.WaitIsActive != false)
                {
                    GlobalBugTracer.LogPoint("if (Globals.WaitIsActive == true)", false);
                    ShowAndHideApp.App2Hide(this);
                    
                    e.Cancel = true;
                }
                else
                {
                    GlobalBugTracer.LogPoint("else", false);
                    Application.Exit();
                }
            }

            // This block runs for every close reason that reaches it, including a user close that
            // was just handled above. A USER operator with the password panel open is hidden
            // rather than closed, even when no wait is active.
            if (pnlAppPassword.Visible && Globals.operatorType == "USER")
            {
                GlobalBugTracer.LogPoint("if (pnlAppPassword.Visible == true && Globals.operatorType == \"USER\")", false);
                ShowAndHideApp.App2Hide( this );
                e.Cancel = true;
            }else if (Globals.WaitIsActive)
            {
                GlobalBugTracer.LogPoint("else if (Globals.WaitIsActive == true)", false);
                ShowAndHideApp.App2Hide( this );
                e.Cancel = true;
            }
            else if (!Globals.WaitIsActive)
            {
                GlobalBugTracer.LogPoint("else if (Globals.WaitIsActive == false)", false);
                Application.Exit();

            }

            // If Windows is shutting down, let it close
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                GlobalBugTracer.LogPoint("if (e.CloseReason == CloseReason.WindowsShutDown)", false);
                pnlAppPassword.Visible = false;
                Globals.WaitIsActive = false;
                e.Cancel = true;

                GlobalBugTracer.LogPoint("FormIsClosing(object sender, FormClosingEventArgs e)", false);
                
                Application.Exit();
            }
        }

        private void OnApplicationExit(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("OnApplicationExit(object sender, EventArgs e)", false);
        }

        private void notifyIcon1_DoubleClick(object Sender, EventArgs e)
        {
            // Show the form when the user double clicks on the notify icon.

            GlobalBugTracer.LogPoint("notifyIcon1_DoubleClick(object Sender, EventArgs e)", false);

            SetAppPW();

            showControlManagerApp();

            // Passing through Minimized before Show and then setting Normal makes the hidden form
            // come back through a restore.
            WindowState = FormWindowState.Minimized;
            Show();
            WindowState = FormWindowState.Normal;
            Focus();

            // The close and minimize buttons are brought in front of any panel that showApp or
            // SetAppPW may have raised.
            btnClose.BringToFront();
            btnMinimize.BringToFront();
        }

        private void lblSecretClick_BigTrace_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("lblSecretClick_BigTrace_Click(object sender, EventArgs e)", false);

            // The flag and the images change together, so the eight picture boxes show whether bug
            // tracing is on: spike2 means on, the logo means off.
            if (Globals.bugTraceActive)
            {
                Globals.bugTraceActive = false;
                pictureBox4.Image = Resources.TorriTia_Logo___256_X_256;
                pictureBox7.Image = Resources.TorriTia_Logo___256_X_256;
                pictureBox31.Image = Resources.TorriTia_Logo___256_X_256;
                pictureBox5.Image = Resources.TorriTia_Logo___256_X_256;
                pictureBox6.Image = Resources.TorriTia_Logo___256_X_256;
                pictureBox3.Image = Resources.TorriTia_Logo___256_X_256;
                SecretClickUT1.Image = Resources.TorriTia_Logo___256_X_256;
                pictureBox12.Image = Resources.TorriTia_Logo___256_X_256;

                // Refresh repaints each box immediately rather than waiting for the next paint
                // message.
                SecretClickUT1.Refresh();
                pictureBox12.Refresh();
                pictureBox4.Refresh();
                pictureBox7.Refresh();
                pictureBox31.Refresh();
                pictureBox5.Refresh();
                pictureBox6.Refresh();
                pictureBox3.Refresh();
            }
            else
            {
                Globals.bugTraceActive = true;
                pictureBox4.Image = Resources.spike2;
                pictureBox7.Image = Resources.spike2;
                pictureBox31.Image = Resources.spike2;
                pictureBox5.Image = Resources.spike2;
                pictureBox6.Image = Resources.spike2;
                pictureBox3.Image = Resources.spike2;
                SecretClickUT1.Image = Resources.spike2;
                pictureBox12.Image = Resources.spike2;

                SecretClickUT1.Refresh();
                pictureBox12.Refresh();
                pictureBox4.Refresh();
                pictureBox7.Refresh();
                pictureBox31.Refresh();
                pictureBox5.Refresh();
                pictureBox6.Refresh();
                pictureBox3.Refresh();
            }
        }

        private void SecretClickUT1_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("SecretClickUT1_Click(object sender, EventArgs e)", false);

            // The keypad's exact location picks the layout. At (7,6) the keypad moves to the far
            // right and shrinks, and the password controls shift left. Any other location restores
            // the full keypad on the left with the controls beside it.
            if (pnlPWKeypad.Location == new Point(7, 6))
            {

                pnlPWKeypad.Location = new Point(1144, 6);
                pnlPWKeypad.Size = new Size(133, 124);
                lblEnterPassword.Location = new Point(147, 6);
                lblEnterPassword.Size = new Size(527, 230);
                txtPasswordEntered.Location = new Point(254, 233);
                txtPasswordEntered.Size = new Size(305, 39);
                btnPasswordEnter.Location = new Point(174, 284);
                btnPasswordEnter.Size = new Size(444, 100);
                btnPasswordClear.Location = new Point(174, 403);
                btnPasswordClear.Size = new Size(444, 44);
                pnlPWFailures.Location = new Point(279, 459);
                pnlPWFailures.Size = new Size(231, 59);
            }
            else
            {
                pnlPWKeypad.Location = new Point(7, 6);
                pnlPWKeypad.Size = new Size(395, 526);
                lblEnterPassword.Location = new Point(442, 6);
                lblEnterPassword.Size = new Size(527, 230);
                txtPasswordEntered.Location = new Point(549, 224);
                txtPasswordEntered.Size = new Size(305, 39);
                btnPasswordEnter.Location = new Point(419, 266);
                btnPasswordEnter.Size = new Size(321, 118);
                btnPasswordClear.Location = new Point(419, 403);
                btnPasswordClear.Size = new Size(321, 44);
                pnlPWFailures.Location = new Point(451, 459);
                pnlPWFailures.Size = new Size(231, 59);
            }
        }

        private void btnPopUpMessageClose_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnPopUpMessageClose_Click(object sender, EventArgs e)", false);

            // The environment is returned to the user state and the app is hidden before the
            // pop-up is cleared, so the next show starts with no pop-up text.
            setEnvAsUser();
            ShowAndHideApp.App2Hide(this);

            Displaynotify();
            pnlPopUpMessage.Visible = false;
            lblPopUpMessage.Text = "";
        }

        private void showPleaseWaitMessage(string plzWaitMsgTop, string plzWaitMsgBottom)
        {
            GlobalBugTracer.LogPoint("showPleaseWaitMessage(string plzWaitMsgTop, string plzWaitMsgBottom)", false);

            // Both positions start at 1, so the first timer tick shows just the first word of each
            // line.
            PleaseWaitTopPosition = 1;
            PleaseWaitBottomPosition = 1;

            pnlPleaseWaitMessage.Visible = true;

            lblPleaseWaitMessageTop.Text = string.Empty;
            lblPleaseWaitMessageBottom.Text = string.Empty;

            pnlPleaseWaitMessage.Location = new Point(4, 0);
            pnlPleaseWaitMessage.Size = new Size(1036, 573);

            pnlPleaseWaitMessage.Visible = true;

            WindowState = FormWindowState.Normal;
            BringToFront();
            Focus();

            pnlPleaseWaitMessage.BringToFront();
            
            // The minimize and close buttons move to y = 26 to sit on the panel.
            // closePleaseWaitMessage moves them back to y = 0.
            btnMinimize.BringToFront();
            btnMinimize.Location = new Point(876, 26);
            
            btnClose.BringToFront();
            btnClose.Location = new Point(943, 26);

            // Repaints once before the word arrays are built, so the blank panel appears before
            // the first tick.
            Refresh();

            // Splitting on single spaces turns runs of spaces into empty entries, and each of
            // those adds an extra blank to the shown text.
            pleaseWaitTop = plzWaitMsgTop.Split(' ');
            pleaseWaitBottom = plzWaitMsgBottom.Split(' ');

            lblPleaseWaitMessageFile.Text = Globals.CurrentFileProcessing;
            lblPleaseWaitMessageFile.Refresh();

            // Each call creates a new timer and subscribes this handler; closePleaseWaitMessage
            // only disables the timer held in tPleaseWait.
            tPleaseWait = new Timer();
            tPleaseWait.Interval = 500;
            tPleaseWait.Tick += tPleaseWait_Tick;
            tPleaseWait.Enabled = true;

        }

        /// <summary>
        /// Each tick rebuilds both lines from the first Position words of their arrays, then
        /// advances Position. With the top text "Please wait now" (3 words), successive ticks show
        /// "Please", "Please wait", "Please wait now", then a blank, and the cycle repeats every 4
        /// ticks (2 s).
        /// </summary>
        private void tPleaseWait_Tick(object sender, EventArgs e)
        {
            int lengthTop = pleaseWaitTop.Length;
            int lengthBottom = pleaseWaitBottom.Length;

            // The file label is refreshed on every tick, so it follows
            // Globals.CurrentFileProcessing while the wait runs.
            lblPleaseWaitMessageFile.Text = Globals.CurrentFileProcessing;
            lblPleaseWaitMessageFile.Refresh();

            // do the top message bar.
            string[] tempTop = new string[lengthTop];
            for (int i = 0; i < PleaseWaitTopPosition; i++)
            {
                tempTop[i] = pleaseWaitTop[i].Trim();
                tmpTopMsgA = tmpTopMsgA + tempTop[i].ToString() + " ";
                // When Position has passed the last word (length + 1), it drops to 0 during the
                // first pass. The loop condition then ends the loop before any index past the
                // array is read.
                if (PleaseWaitTopPosition == lengthTop + 1)
                {
                    PleaseWaitTopPosition = 0;

                }

            }

            // Position 0 marks the blank frame: the label is cleared and Position becomes 1 for
            // the next cycle.
            if (PleaseWaitTopPosition == 0)
            {
                tmpTopMsgA = string.Empty;
                lblPleaseWaitMessageTop.Text = string.Empty;
                PleaseWaitTopPosition++;
            }
            else
            {
                // tmpTopMsgA is a field that gathers words across the loop; it is emptied here so
                // the next tick starts from nothing.
                string tmpMsg = tmpTopMsgA;
                tmpTopMsgA = string.Empty;
                lblPleaseWaitMessageTop.Text = tmpMsg;
                PleaseWaitTopPosition++;
            }

            // now do the botton message bar.
            string[] tempBottom = new string[lengthBottom];
            // The bottom line repeats the top line's logic with its own counter, so lines with
            // different word counts cycle at different rates.
            for (int i = 0; i < PleaseWaitBottomPosition; i++)
            {
                tempBottom[i] = pleaseWaitBottom[i].Trim();
                tmpBottomMsgA = tmpBottomMsgA + tempBottom[i].ToString() + " ";
                if (PleaseWaitBottomPosition == lengthBottom + 1)
                {
                    PleaseWaitBottomPosition = 0;

                }

            }

            if (PleaseWaitBottomPosition == 0)
            {
                tmpBottomMsgA = string.Empty;
                lblPleaseWaitMessageBottom.Text = string.Empty;
                PleaseWaitBottomPosition++;
            }
            else
            {
                string tmpMsg = tmpBottomMsgA;
                tmpBottomMsgA = string.Empty;
                lblPleaseWaitMessageBottom.Text = tmpMsg;
                PleaseWaitBottomPosition++;
            }
        }

        private void closePleaseWaitMessage()
        {
            
            GlobalBugTracer.LogPoint("closePleaseWaitMessage()", false);
            
            try
            {
                // If the please-wait message was never shown, tPleaseWait has no timer and the
                // exception from disabling it is swallowed here. The outer catch likewise ignores
                // failures while the panel is being reset.
                try
                {
                    tPleaseWait.Enabled = false;
                }
                catch 
                {
                }

                btnMinimize.BringToFront();
                btnMinimize.Location = new Point(889, 0);
                
                btnClose.BringToFront();
                btnClose.Location = new Point(956, 0);
                
                // Clearing the three labels means a later showPleaseWaitMessage starts with no
                // stale text before its first tick.
                pnlPleaseWaitMessage.Visible = false;
                lblPleaseWaitMessageTop.Text = "";
                lblPleaseWaitMessageBottom.Text = "";
                lblPleaseWaitMessageFile.Text = "";
                Refresh();
            }
            catch
            {
                //Do nothing
            }
        }

        /// <summary>
        /// Builds a .lnk path in the given folder. Optional arguments left as "" leave their
        /// property unset, so only the target path is always written.
        /// </summary>
        public static void CreateShortcut(string shortcutPlacementDir, string shortcutName, string targetFileLocation, string iconFile = "", string targetArguments = "", string targetStartIn = "", string shortcutDescription = "")
        {
            
            string shortcutPlacement = Path.Combine(shortcutPlacementDir, shortcutName + ".lnk");
            WshShell shell = new WshShell();
            // WshShell.CreateShortcut only builds the shortcut in memory; nothing is written until
            // Save is called.
            IWshShortcut shortcut = (IWshShortcut)shell.CreateShortcut(shortcutPlacement);
            shortcut.TargetPath = targetFileLocation;

            if (targetArguments != "")
            {
                shortcut.Arguments = targetArguments;
            }
            if (targetStartIn != "")
            {
                shortcut.WorkingDirectory = targetStartIn;
            }
            if (shortcutDescription != "")
            {
                shortcut.Description = shortcutDescription;
            }
            if (iconFile != "")
            {
                shortcut.IconLocation = iconFile;
            }
            // A failed save is logged through GlobalLogError and the method returns, so callers
            // get no exception and no result to check.
            try
            {
                shortcut.Save();
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("Error creating icon", ex, true);
                return;
            }

        }

        private void NewStuffPlaceholder()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // This is the standard designer dispose pattern: container components are disposed
            // only on an explicit dispose, not when called from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the SFTP host global to one fixed address; button6 sets it to another.
        /// </summary>
        private void button5_Click_1(object sender, EventArgs e)
        {
            Globals.sFtpHost = "203.0.113.2";
        }

        private void button6_Click(object sender, EventArgs e)
        {
            Globals.sFtpHost = "203.0.113.245";
        }
    }
}
