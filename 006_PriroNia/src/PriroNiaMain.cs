/*
 * Defines the main window of a Windows Forms tool. It declares the window's controls, and adds
 * helpers that show a please-wait dialog and send grid updates to the UI thread. SetWait writes
 * the wait messages and flags into the shared Globals class, then starts a thread that runs
 * StartWaitMessage, which opens a modal PleaseWait window over this form. Closing disposes
 * Globals.frm and hides the app through ShowAndHideApp.App2Hide. Grid changes go through dGV_Call
 * or dGV_Call2 into SetDGV. SetDGV picks a grid by a string key, moves the call onto the UI thread
 * with Invoke, and hands the nine shared Globals DataTables to bGW_DGV.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Management;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using System.Security.Cryptography;

using System.Security.Principal;
using System.Net.Mail;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using Microsoft.VisualBasic.Devices;             //  This is for Memory

using System.Net.Http;

// Tasks, Stopwatch (Initialization)
using System.Diagnostics;
using System.Windows;


using System.Net.Http.Headers;
using System.Web;

using System.Data.Common;
using System.Diagnostics.Metrics;
using System.Security.Cryptography.X509Certificates;   // FTP Code
using System.Text;                                     // FTP Code
using FluentFTP;

using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using static System.Net.WebRequestMethods;
using System.Reflection;                         //  Allows Version Information
using System.Diagnostics.Eventing.Reader;
using System.Runtime.InteropServices.ComTypes;

namespace PriroNia
{
    public partial class PriroNiaMain : Form
    {

        /// <summary>
        /// Static, so one value is shared by every instance of this form for the life of the
        /// process; it starts at zero.
        /// </summary>
        private static int CheckForRunning = 0;

        /// <summary>
        /// Forms timers raise Tick on the UI thread that owns the form, so their handlers can touch
        /// controls directly without Invoke.
        /// </summary>
        System.Windows.Forms.Timer t;
        System.Windows.Forms.Timer tPleaseWait;



        /// <summary>
        /// Pairs each message array with an int index that starts at 0, one pair for the top line
        /// and one for the bottom line of the wait text.
        /// </summary>
        string[] pleaseWaitTop;
        int PleaseWaitTopPosition = 0;
        string[] pleaseWaitBottom;
        int PleaseWaitBottomPosition = 0;

        /// <summary>
        /// Container for components that need disposing along with the form; the fields after it
        /// are the form's controls, each referenced by name from handlers and helpers such as
        /// SetDGV.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox iconStartRemoteSupport;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button btnStartBackupApp;
        private System.Windows.Forms.Button btnStartRemoteSupport;
        private System.Windows.Forms.PictureBox pictureBox5;
        /// <summary>
        /// Grid reached through SetDGV with the key "DOWNLOADS".
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewDownloads;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.TextBox txt_MachineName;
        private System.Windows.Forms.TextBox txt_SerialNumber;
        private System.Windows.Forms.TextBox txt_UserName;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.TextBox txt_WindowsVersion;
        private System.Windows.Forms.TextBox txt_Memory;
        private System.Windows.Forms.TextBox txt_ExternalIP;
        private System.Windows.Forms.TextBox txt_WindowsName;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Panel pnlAppStart;
        private System.Windows.Forms.PictureBox pic_Intro;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button btnGetInstallInfo;
        private System.Windows.Forms.Button btnFTPSendSelect;
        private System.Windows.Forms.RadioButton radRFTPSend;
        private System.Windows.Forms.RadioButton radSFTPSend;
        private System.Windows.Forms.TextBox txtFTPSend;
        private System.Windows.Forms.Button btnFTPSend;
        private System.Windows.Forms.Label lblFTPResults;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabInfo;
        private System.Windows.Forms.TabPage tabApps;
        private System.Windows.Forms.TabPage tabITSoftware;
        private System.Windows.Forms.TabPage tabITUtils;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.Panel pnlAppPassword;
        private System.Windows.Forms.Panel pnlPWKeypad;
        private System.Windows.Forms.Button btnPasswordEnter;
        private System.Windows.Forms.Button btnPassword0;
        private System.Windows.Forms.Button btnPasswordClear;
        private System.Windows.Forms.Button btnPassword1;
        private System.Windows.Forms.Button btnPassword9;
        private System.Windows.Forms.Button btnPassword2;
        private System.Windows.Forms.Button btnPassword8;
        private System.Windows.Forms.Button btnPassword3;
        private System.Windows.Forms.Button btnPassword7;
        private System.Windows.Forms.Button btnPassword4;
        private System.Windows.Forms.Button btnPassword6;
        private System.Windows.Forms.Button btnPassword5;
        private System.Windows.Forms.Label lblEnterPassword;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnMinimize;
        private System.Windows.Forms.Label lblTabFont;
        private System.Windows.Forms.Button btnPasswordStar;
        private System.Windows.Forms.Button btnPasswordPound;
        private System.Windows.Forms.Panel pnlPasswordTryFail4;
        private System.Windows.Forms.Panel pnlPasswordTryFail3;
        private System.Windows.Forms.Panel pnlPasswordTryFail2;
        private System.Windows.Forms.Panel pnlPasswordTryFail1;
        /// <summary>
        /// Grid reached through SetDGV with the key "INSTALLED".
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewInstalled;
        private System.Windows.Forms.Button btnProcessPackages;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radRunningAsUser;
        private System.Windows.Forms.RadioButton radRunningAsIT;
        private System.Windows.Forms.PictureBox SecretClickUT1;
        private System.Windows.Forms.Button btnSetTimeInventory;
        private System.Windows.Forms.ComboBox comboInventoryAMPM;
        private System.Windows.Forms.ComboBox comboInventoryMinute;
        private System.Windows.Forms.ComboBox comboInventoryHour;
        private System.Windows.Forms.ComboBox comboInventoryDay;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button btnSetTimeCommands1;
        private System.Windows.Forms.ComboBox comboCommandsMinutes;
        private System.Windows.Forms.ComboBox comboCommandsHours;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lblCommandsSeconds;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lblCommandsHours;
        private System.Windows.Forms.Label lblCommandsMinutes;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lblDateDayOfWeek;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lblTimeAMPM;
        private System.Windows.Forms.Label lblTimeSS;
        private System.Windows.Forms.Label lblTimeHH;
        private System.Windows.Forms.Label lblTimeMM;
        private System.Windows.Forms.Label lblDateYYYY;
        private System.Windows.Forms.Label lblDateMM;
        private System.Windows.Forms.Label lblDateDD;
        private System.Windows.Forms.Label label21;
        /// <summary>
        /// Grid reached through SetDGV with the key "HARDDRIVES".
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewHardDrives;
        private System.Windows.Forms.Button btnSEND;
        private System.Windows.Forms.Button btnOpenFolder;
        private System.Windows.Forms.Button btnCREATE;
        private System.Windows.Forms.Panel pnlThanks;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Panel pnlPleaseWait;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Panel pnlRunType;
        private System.Windows.Forms.Panel pnlRunType2;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button btnManual;
        private System.Windows.Forms.Button btnAuto;
        private System.Windows.Forms.Button btnCreateInventoryFile;
        private System.Windows.Forms.ListBox list_IP;
        private System.Windows.Forms.Panel pnlAppStartErrorMessage;
        private System.Windows.Forms.Button btnAppStartErrorOK;
        private System.Windows.Forms.Label lblAppStartErrorMessage;
        private System.Windows.Forms.Panel pnlITUtilMessage;
        private System.Windows.Forms.Button btnITUtilMessage;
        private System.Windows.Forms.Label lblITUtilMessage;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.PictureBox pictureBox18;
        private System.Windows.Forms.Button btnStartPasswordManager;
        private System.Windows.Forms.Button btnStartComputerEase;
        private System.Windows.Forms.PictureBox iconStartPasswordManager;
        private System.Windows.Forms.PictureBox iconStartComputerEase;
        private System.Windows.Forms.PictureBox iconStartHeavyJob;
        private System.Windows.Forms.Button btnStartHeavyJob;
        private System.Windows.Forms.PictureBox iconStartHeavyBid;
        private System.Windows.Forms.Button btnStartHeavyBid;
        private System.Windows.Forms.Button btnStartRDP;
        private System.Windows.Forms.Button btnStartSecuExtender;
        private System.Windows.Forms.PictureBox iconStartRDP;
        private System.Windows.Forms.PictureBox iconStartSecuExtender;
        private System.Windows.Forms.PictureBox iconStartBackupApp;
        private System.Windows.Forms.PictureBox iconStartRDP2;
        private System.Windows.Forms.Button btnStartRDP2;
        private System.Windows.Forms.TabPage tabITInstalls;
        private System.Windows.Forms.PictureBox iconGoogleChrome;
        private System.Windows.Forms.Button btnGoogleChrome;
        private System.Windows.Forms.PictureBox iconInstallComputerEase;
        private System.Windows.Forms.PictureBox iconInstallHeavyJob;
        private System.Windows.Forms.PictureBox iconInstallHeavyBid;
        private System.Windows.Forms.PictureBox iconBitDefender;
        private System.Windows.Forms.PictureBox iconInstallSecuExtender;
        private System.Windows.Forms.PictureBox iconInstallTorriTiaBackup;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.PictureBox pictureBox29;
        private System.Windows.Forms.Button btnInstallComputerEase;
        private System.Windows.Forms.Button btnInstallHeavyJob;
        private System.Windows.Forms.Button btnInstallHeavyBid;
        private System.Windows.Forms.Button btnBitDefender;
        private System.Windows.Forms.Button btnInstallSecuExtender;
        private System.Windows.Forms.Panel pnlAppInstallErrorMessage;
        private System.Windows.Forms.Button btnAppInstallErrorOK;
        private System.Windows.Forms.Label lblAppInstallErrorMessage;
        private System.Windows.Forms.PictureBox pictureBox31;
        private System.Windows.Forms.PictureBox pictureBox32;
        private System.Windows.Forms.Button btnInstallTorriTiaBackup;
        private System.Windows.Forms.PictureBox iconInstallAdaxesPasswordManager;
        private System.Windows.Forms.Button btnInstallAdaxesPasswordManager;
        private System.Windows.Forms.PictureBox iconInstall5;
        private System.Windows.Forms.Button btnInstall5;
        private System.Windows.Forms.PictureBox iconInstall4;
        private System.Windows.Forms.Button btnInstall4;
        private System.Windows.Forms.TextBox txtPasswordEntered;
        private System.Windows.Forms.Button btnProcessCommands;
        private System.Windows.Forms.DataGridView dataGridViewCommandsRan;
        private System.Windows.Forms.DataGridView dataGridViewCommands;
        private System.Windows.Forms.Button btnGetCommandInfo;
        private System.Windows.Forms.Panel pnlPWFailures;
        private System.Windows.Forms.TabPage tabAbout;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label lblVersion2;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.PictureBox pictureBox9;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Panel pnlPopUpMessage;
        private System.Windows.Forms.Label lblPopUpMessage;
        private System.Windows.Forms.PictureBox pictureBox11;
        private System.Windows.Forms.Button btnPopUpMessageClose;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Button btnReadUtilsTimes;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label lblCommandsRepeatSeconds;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.Label lblCommandsRepeatHours;
        private System.Windows.Forms.Label lblCommandsRepeatMinutes;
        private System.Windows.Forms.ComboBox comboCommandsRepeatMinutes;
        private System.Windows.Forms.ComboBox comboCommandsRepeatHours;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.TextBox txtRunAsPW;
        private System.Windows.Forms.RadioButton radRunAsOther;
        private System.Windows.Forms.RadioButton radRunAsAdminNetwork;
        private System.Windows.Forms.TextBox txtRunAsUser;
        private System.Windows.Forms.RadioButton radRunAsAdminLocal;
        private System.Windows.Forms.Button btnRunAsSelectFile;
        private System.Windows.Forms.Label lblRunAsFile;
        private System.Windows.Forms.Label lblRunAsPW;
        private System.Windows.Forms.Label lblRunAsUser;
        private System.Windows.Forms.Button btnRunAsRun;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Panel pnlPleaseWaitMessage;
        private System.Windows.Forms.Label lblPleaseWaitMessageBottom;
        private System.Windows.Forms.PictureBox pictureBox12;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.PictureBox pictureBox13;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Label lblPleaseWaitMessageTop;
        private System.Windows.Forms.PictureBox pictureBox14;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Label lblPleaseWaitMessageFile;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.Button btnGetInstallDownloads;
        /// <summary>
        /// Grid reached through SetDGV with the key "DOWNLOADSFILES".
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewDownloadsFiles;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.Button btnGetInstallDownloadsFTP;
        private System.Windows.Forms.Button btnRunAll_ITSoftware;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Grid reached through SetDGV with the key "INSTALLEDAPPS".
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewInstalledApps;
        /// <summary>
        /// Grid reached through SetDGV with the key "APPCHANGE".
        /// </summary>
        private System.Windows.Forms.DataGridView dgvAppChange;
        private System.Windows.Forms.Label lblWaitOnOff;
        private System.Windows.Forms.DataGridView dGVWait;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button btnCommandsRunAll;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.TextBox txt_Model;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Label lblTorriTiaNSWeb;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.PictureBox pictureBox15;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox picInfo;
        private System.Windows.Forms.PictureBox picITUtilMessage;
        private System.Windows.Forms.PictureBox picAppStartErrorMessage;
        private System.Windows.Forms.PictureBox picAppInstallErrorMessage;
        private System.Windows.Forms.PictureBox pictureBox10;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox16;
        private System.Windows.Forms.PictureBox pictureBox17;
        private System.Windows.Forms.PictureBox pictureBox19;
        private System.Windows.Forms.PictureBox pictureBox20;
        private System.Windows.Forms.Label lblSecretClick_BigTrace;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label AppDiff;
        private System.Windows.Forms.Label label55;



        //
        //  WaitMessage
        //


        //
        //  Start Wait Message
        //
        private void StartWaitMessage()
        {
            // The trace point is logged before the guard, so the trace shows each call even when
            // no dialog is opened.
            GlobalBugTracer.LogPoint("StartWaitMessage()");
            // No dialog is shown while the app is minimized or while KeepWaitActive is set;
            // SetWait tests two other keep flags, so this guard is the last check before a window
            // appears.
            if (Globals.AppIsMinimized == false && Globals.KeepWaitActive == false)
            {
                // Each call builds a new PleaseWait and overwrites the reference in
                // Globals.WaitDisplay, so only the latest dialog stays reachable from there.
                Globals.WaitDisplay = new PleaseWait();

                // Tag hands the dialog a reference to this main form, the only link between the
                // two windows set here.
                Globals.WaitDisplay.Tag = this;                                    // This is from the PriroNiaMain to PleaseWait
                // A form honours Location only when StartPosition is Manual; with the default
                // setting, Windows picks the position and the next line would have no effect.
                Globals.WaitDisplay.StartPosition = FormStartPosition.Manual;      //  Right here is how you change position
                // Places the dialog's top-left corner on the main form's top-left corner, so it
                // covers the window wherever the user has moved it.
                Globals.WaitDisplay.Location = this.Location;
                // The size is fixed at 1055 by 620 pixels and does not follow the main form's
                // current size.
                Globals.WaitDisplay.Size = new Size(1055, 620);

                // ShowDialog blocks until the dialog closes and runs its own message loop. Because
                // it runs on the thread SetWait started, the main form's thread is not held up,
                // and that worker thread ends when the dialog closes.
                Globals.WaitDisplay.ShowDialog();
            }
        }
        /// <summary>
        /// Opens the wait dialog when Wait_ON is true and closes or hides when it is false, unless
        /// Globals flags block it. The panel name and both messages are stored unchanged for the
        /// dialog side to read.
        /// </summary>
        private void SetWait(bool Wait_ON, string Wait_GraphicPanel, string Wait_TopMessage, string Wait_BottomMessage)
        {
            GlobalBugTracer.LogPoint("SetWait(bool Wait_ON, string Wait_GraphicPanel, string Wait_TopMessage, string Wait_BottomMessage)");

            // With DisableWaitSplash set, every open and close step is skipped, but the two-second
            // pause at the end still runs.
            if (Globals.DisableWaitSplash == false)
            {
                // If either KeepWaitActiveITSoftware or KeepWaitActiveCommands is set, this block
                // does nothing, so no new dialog opens and the first close path is skipped; the
                // block after it can still run.
                if (Globals.KeepWaitActiveITSoftware == false && Globals.KeepWaitActiveCommands == false)
                {
                    if (Wait_ON == true)
                    {
                        // The values go through Globals because a ThreadStart delegate takes no
                        // arguments. Writing them before Start means the new thread sees them when
                        // it begins.
                        Globals.WaitIsActive = true;

                        Globals.PleaseWaitTopMessage = Wait_TopMessage;
                        Globals.PleaseWaitBottomMessage = Wait_BottomMessage;
                        Globals.Wait_GraphicPanel = Wait_GraphicPanel;
                        Globals.Wait_ON = Wait_ON;

                        // A new thread is started on every call and never joined, so SetWait
                        // carries on at once while StartWaitMessage blocks on its own thread.
                        ThreadStart thWaitMessage = new ThreadStart(StartWaitMessage);
                        Thread thWM = new Thread(thWaitMessage);
                        thWM.Start();
                    }
                    else
                    {
                        // WaitIsActive is cleared even when CloseWaitMessage is false; in that
                        // case nothing is disposed or hidden and any open dialog stays up.
                        Globals.WaitIsActive = false;

                        if (Globals.CloseWaitMessage == true)
                        {
                            try
                            {
                                // The target is Globals.frm, not Globals.WaitDisplay. The null
                                // check and the empty catch let the hide step below run whether
                                // the form is missing or Dispose throws.
                                if (Globals.frm != null)
                                {
                                    Globals.frm.Dispose();
                                }
                            }
                            catch { }

                            // A short 100 ms pause comes between disposing the form and hiding the
                            // app.
                            Thread.Sleep(100);
                            ShowAndHideApp.App2Hide(this);
                        }
                    }
                }

                // This test ignores both keep flags. Example: with Wait_ON true,
                // KeepWaitActiveCommands true and CloseWaitMessage true, no dialog thread starts,
                // but Globals.frm is still disposed and the app hidden. With both keep flags
                // false, the same inputs first start the dialog thread and then run this block
                // too.
                if (Wait_ON == true && Globals.CloseWaitMessage == true)
                {
                    try
                    {
                        if (Globals.frm != null)
                        {
                            Globals.frm.Dispose();
                        }
                    }
                    catch { }

                    // Same 100 ms gap between Dispose and App2Hide as in the close path above.
                    Thread.Sleep(100);
                    ShowAndHideApp.App2Hide(this);
                }
            }

            // Each call ends by sleeping 2000 ms on the caller's thread, whatever the flags. When
            // SetWait is called from the UI thread, the main form stops responding for those two
            // seconds.
            Thread.Sleep(2000);
            return;
        }


        // 
        //  DGV
        //
        private void dGV_Call(string DGV, string DGV_Command, string[] DGV_Row_Add)
        {
            // Forwards a grid request to SetDGV together with the nine DataTables currently held
            // in Globals, so callers name only the grid key, the command and the row values.
            GlobalBugTracer.LogPoint("dGV_Call(string DGV, string DGV_Command, string[] DGV_Row_Add)");
            SetDGV(Globals.dt1, Globals.dt2, Globals.dt3, Globals.dt4, Globals.dt5, Globals.dt6, Globals.dt7, Globals.dt8, Globals.dt9, DGV, DGV_Command, DGV_Row_Add);
        }
        /// <summary>
        /// Takes the same arguments and makes the same call as dGV_Call, passing Globals.dt1
        /// through dt9 to SetDGV; only the logged trace text differs.
        /// </summary>
        private void dGV_Call2(string DGV, string DGV_Command, string[] DGV_Row_Add)
        {
            GlobalBugTracer.LogPoint("dGV_Call2(string DGV, string DGV_Command, string[] DGV_Row_Add)");
            SetDGV(Globals.dt1, Globals.dt2, Globals.dt3, Globals.dt4, Globals.dt5, Globals.dt6, Globals.dt7, Globals.dt8, Globals.dt9, DGV, DGV_Command, DGV_Row_Add);
        }
        /// <summary>
        /// Routes a grid command by the key in DGV. For a known key, a call from a worker thread is
        /// moved to the UI thread by Invoke, and the UI-thread pass hands every argument unchanged
        /// to bGW_DGV. An unknown key matches no block, so the method returns without doing
        /// anything.
        /// </summary>
        private void SetDGV(DataTable dt1, DataTable dt2, DataTable dt3, DataTable dt4, DataTable dt5, DataTable dt6, DataTable dt7, DataTable dt8, DataTable dt9, string DGV, string DGV_Command, string[] DGV_Row)
        {
            GlobalBugTracer.LogPoint("SetDGV(DataTable dt1, DataTable dt2, DataTable dt3, DataTable dt4, DataTable dt5, DataTable dt6, DataTable dt7, DataTable dt8, DataTable dt9, string DGV, string DGV_Command, string[] DGV_Row)");
    
            // Each block follows the same two-pass pattern: the first pass runs off the UI thread
            // and re-invokes SetDGV, and the second pass runs on the UI thread, where
            // InvokeRequired is false and bGW_DGV is called.
            if( DGV == "DOWNLOADS")
            {
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADS\")");
                // Invoke is synchronous, so the worker thread waits until bGW_DGV has finished on
                // the UI thread. The object array must match the delegate's twelve parameters in
                // order, or the call fails at run time.
                if (dataGridViewDownloads.InvokeRequired)
                    dataGridViewDownloads.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }

            // The blocks are separate if statements, not else-if, but the keys differ, so at most
            // one block runs per call. The match is exact and case-sensitive, so "installed" does
            // nothing.
            if (DGV == "INSTALLED")
            {
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLED\")");
                if (dataGridViewInstalled.InvokeRequired)
                    dataGridViewInstalled.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }

            // The key used by the downloads-files grid; the same two-pass Invoke pattern applies.
            if (DGV == "DOWNLOADSFILES")
            {
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADSFILES\")");
                if (dataGridViewDownloadsFiles.InvokeRequired)
                    dataGridViewDownloadsFiles.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }

            // The "COMMANDSRAN" key passes its command and row to bGW_DGV through the same
            // two-pass pattern.
            if (DGV == "COMMANDSRAN")
            {
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDSRAN\")");
                if (dataGridViewDownloadsFiles.InvokeRequired)
                    dataGridViewDownloadsFiles.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }

            // The "COMMANDS" key passes its command and row to bGW_DGV through the same two-pass
            // pattern.
            if (DGV == "COMMANDS")
            {
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDS\")");
                if (dataGridViewDownloadsFiles.InvokeRequired)
                    dataGridViewDownloadsFiles.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }

            // The installed-apps key; the thread check is made on the grid that this key names.
            if (DGV == "INSTALLEDAPPS")
            {
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLEDAPPS\")");
                if (dataGridViewInstalledApps.InvokeRequired)
                    dataGridViewInstalledApps.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }


            // The hard-drive key; the thread check is made on the grid that this key names.
            if (DGV == "HARDDRIVES")
            {
                GlobalBugTracer.LogPoint("(DGV == \"HARDDRIVES\")");
                if (dataGridViewHardDrives.InvokeRequired)
                    dataGridViewHardDrives.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }

            // The app-change key; it is the last key tested, so a value that misses all eight keys
            // ends here with no effect.
            if (DGV == "APPCHANGE")
            {
                GlobalBugTracer.LogPoint("(DGV == \"APPCHANGE\")");
                if (dgvAppChange.InvokeRequired)
                    dgvAppChange.Invoke(new SetDGV_DGVDelegate(SetDGV), new object[] { dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row });
                else
                    bGW_DGV(dt1, dt2, dt3, dt4, dt5, dt6, dt7, dt8, dt9, DGV, DGV_Command, DGV_Row);
            }


        }

    }
}
