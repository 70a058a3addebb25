/*
 * Runs the main form's tab strip and its app launchers. Selecting a tab sets one of six shared
 * Globals flags. On the three restricted tabs it also resets the password state, then shows the
 * password panel for a USER operator or hides it for IT. The refresh that follows lets the
 * owner-drawn painter colour the flagged tab and fill the gaps around the header.
 * ReadConfigGlobalVars copies "[apps]" lines from an ini file under Globals.commandCentralDir into
 * per-app Globals fields, which the click handlers later hand to LaunchAppProcess, so the config
 * has to be read before a launch button can find its program.
 */
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace PriroNia
{
    public partial class PriroNiaMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Handles a tab switch. Each of six tab names sets its own myTab flag true and the other
        /// five false, and tabControl1_DrawItem reads these flags. The order has to match the tab
        /// indexes: tabApps is myTab1 and is painted as index 0, and tabAbout is myTab6 at index 5.
        /// A tab name not listed here leaves every flag as it was. An operatorType other than "IT"
        /// or "USER" leaves the password panel as it was. The method ends with a Refresh so the
        /// strip repaints through DrawItem with the new flags.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            GlobalBugTracer.LogPoint("tabControl1_Selected(object sender, TabControlEventArgs e)", false);

            // Open tab: both operator types hide the password panel, so coming here from a
            // restricted tab removes the overlay.
            if (tabControl1.SelectedTab.Name == "tabApps")
            {
                Globals.myTab1 = true;
                Globals.myTab2 = false;
                Globals.myTab3 = false;
                Globals.myTab4 = false;
                Globals.myTab5 = false;
                Globals.myTab6 = false;
                if (Globals.operatorType == "IT") 
                    pnlAppPassword.Visible = false;
                if (Globals.operatorType == "USER") 
                    pnlAppPassword.Visible = false;
                lblEnterPassword.Text = "Restricted Area Please Enter Password";
            }
            // Second open tab, handled the same way as the first: no password reset, and the panel
            // is hidden for both operator types.
            if (tabControl1.SelectedTab.Name == "tabInfo")
            {
                Globals.myTab1 = false;
                Globals.myTab2 = true;
                Globals.myTab3 = false;
                Globals.myTab4 = false;
                Globals.myTab5 = false;
                Globals.myTab6 = false;
                if (Globals.operatorType == "IT") 
                    pnlAppPassword.Visible = false;
                if (Globals.operatorType == "USER")
                    pnlAppPassword.Visible = false;
                lblEnterPassword.Text = "Restricted Area Please Enter Password";
            }
            // First restricted tab. The password state is reset below each time it is selected, so
            // every visit starts a fresh check.
            if (tabControl1.SelectedTab.Name == "tabITInstalls")
            {
                Globals.myTab1 = false;
                Globals.myTab2 = false;
                Globals.myTab3 = true;
                Globals.myTab4 = false;
                Globals.myTab5 = false;
                Globals.myTab6 = false;
                // Clears the typed text, the stored entry and the attempt count, then sets the
                // four attempt markers back to the purple used for the selected tab, so failures
                // from an earlier visit do not carry over.
                txtPasswordEntered.Text = "";
                Globals.passwordEntered = string.Empty;
                Globals.passwordAttempts = 0;
                pnlPasswordTryFail1.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail2.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail3.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail4.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);

                // For IT the panel is hidden and the page is usable at once. For USER the panel is
                // sized 1036 by 573 and placed at (4, 29), the point just under the headers where
                // DrawItem paints its header strip, so it covers the page area.
                if (Globals.operatorType == "IT")
                {
                    pnlAppPassword.Size = new Size(1036, 573);
                    pnlAppPassword.Location = new Point(4, 29);
                    pnlAppPassword.Visible = false;
                }
                if (Globals.operatorType == "USER") 
                {
                    pnlAppPassword.Size = new Size(1036, 573);
                    pnlAppPassword.Location = new Point(4, 29);
                    pnlAppPassword.Visible = true;
                }
                lblEnterPassword.Text = "Restricted Area Please Enter Password";
            }
            // Second restricted tab. It repeats the same reset and the same IT/USER panel rule as
            // the tab above.
            if (tabControl1.SelectedTab.Name == "tabITSoftware")
            {
                Globals.myTab1 = false;
                Globals.myTab2 = false;
                Globals.myTab3 = false;
                Globals.myTab4 = true;
                Globals.myTab5 = false;
                Globals.myTab6 = false;
                // Same reset as the first restricted tab: empty text box, empty stored entry, zero
                // attempts and markers back to the selected-tab purple.
                txtPasswordEntered.Text = "";
                Globals.passwordEntered = string.Empty;
                Globals.passwordAttempts = 0;
                pnlPasswordTryFail1.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail2.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail3.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail4.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);

                if (Globals.operatorType == "IT")
                {
                    pnlAppPassword.Size = new Size(1036, 573);
                    pnlAppPassword.Location = new Point(4, 29);
                    pnlAppPassword.Visible = false;
                }
                if (Globals.operatorType == "USER")
                {
                    pnlAppPassword.Size = new Size(1036, 573);
                    pnlAppPassword.Location = new Point(4, 29);
                    pnlAppPassword.Visible = true;
                }
                lblEnterPassword.Text = "Restricted Area Please Enter Password";
            }
            // Third restricted tab, again with the full password reset and the panel shown only
            // for USER.
            if (tabControl1.SelectedTab.Name == "tabITUtils")
            {
                Globals.myTab1 = false;
                Globals.myTab2 = false;
                Globals.myTab3 = false;
                Globals.myTab4 = false;
                Globals.myTab5 = true;
                Globals.myTab6 = false;
                txtPasswordEntered.Text = "";
                Globals.passwordEntered = string.Empty;
                Globals.passwordAttempts = 0;
                pnlPasswordTryFail1.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail2.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail3.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
                pnlPasswordTryFail4.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);

                if (Globals.operatorType == "IT")
                {
                    pnlAppPassword.Size = new Size(1036, 573);
                    pnlAppPassword.Location = new Point(4, 29);
                    pnlAppPassword.Visible = false;
                }
                if (Globals.operatorType == "USER")
                {
                    pnlAppPassword.Size = new Size(1036, 573);
                    pnlAppPassword.Location = new Point(4, 29);
                    pnlAppPassword.Visible = true;
                }
                lblEnterPassword.Text = "Restricted Area Please Enter Password";
            }
            // Last tab, treated like the two open tabs: only the flags change and the panel is
            // hidden.
            if (tabControl1.SelectedTab.Name == "tabAbout")
            {
                Globals.myTab1 = false;
                Globals.myTab2 = false;
                Globals.myTab3 = false;
                Globals.myTab4 = false;
                Globals.myTab5 = false;
                Globals.myTab6 = true;
                if (Globals.operatorType == "IT")
                    pnlAppPassword.Visible = false;
                if (Globals.operatorType == "USER")
                    pnlAppPassword.Visible = false;
                lblEnterPassword.Text = "Restricted Area Please Enter Password";
            }

            // Cleanup Cursor 
            tabControl1.Refresh();
        }  
        
        /// <summary>
        /// Owner-draw painter, called once for each tab header. It fills the header background
        /// chosen by the flags, draws the caption, and then paints three fixed rectangles around
        /// the strip. Any exception is swallowed, so a failed draw leaves that header partly
        /// painted and writes no log entry.
        /// </summary>
        private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                // Only the tab whose flag is set gets the purple (114, 70, 130). Indexes 0 to 4
                // otherwise get dark green (0, 64, 0), and index 5 gets Indigo when it is not
                // selected. If no flag is true, no background is filled. A tab at index 6 or
                // beyond matches no case and gets no background either.
                if (Globals.myTab1)
                {
                    // Identify the currently selected tab
                    switch (e.Index)
                    {
                        case 0:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), e.Bounds);
                            break;
                        case 1:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 2:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);

                            break;
                        case 3:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);

                            break;
                        case 4:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);

                            break;
                        case 5:
                            // The Other tabs on the right that need padding
                            e.Graphics.FillRectangle(new SolidBrush(Color.Indigo), e.Bounds); 
                            break;
                    }
                }

                // Second flag: index 1 takes the purple, and the other indexes keep the colours
                // described above.
                if (Globals.myTab2)
                {
                    // Identify the currently selected tab
                    switch (e.Index)
                    {
                        case 0:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 1:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), e.Bounds);
                            break;
                        case 2:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 3:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 4:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 5:
                            // The Other tabs on the right that need padding
                            e.Graphics.FillRectangle(new SolidBrush(Color.Indigo), e.Bounds);
                            break;
                    }
                }

                // Third flag: index 2 is purple, 0, 1, 3 and 4 are dark green, and 5 is Indigo.
                if (Globals.myTab3)
                {
                    // Identify the currently selected tab
                    switch (e.Index)
                    {
                        case 0:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 1:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 2:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), e.Bounds);
                            break;
                        case 3:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 4:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 5:
                            // The Other tabs on the right that need padding
                            e.Graphics.FillRectangle(new SolidBrush(Color.Indigo), e.Bounds);
                            break;
                    }
                }

                // Fourth flag: index 3 is purple.
                if (Globals.myTab4)
                {
                    // Identify the currently selected tab
                    switch (e.Index)
                    {
                        case 0:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 1:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 2:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 3:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), e.Bounds);
                            break;
                        case 4:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 5:
                            // The Other tabs on the right that need padding
                            e.Graphics.FillRectangle(new SolidBrush(Color.Indigo), e.Bounds);
                            break;
                    }
                }

                // Fifth flag: index 4 is purple and index 5 keeps Indigo.
                if (Globals.myTab5)
                {
                    // Identify the currently selected tab
                    switch (e.Index)
                    {
                        case 0:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 1:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 2:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 3:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 4:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), e.Bounds);
                            break;
                        case 5:
                            // The Other tabs on the right that need padding
                            e.Graphics.FillRectangle(new SolidBrush(Color.Indigo), e.Bounds);
                            break;
                    }
                }

                // Sixth flag: index 5 is purple, so in this state no header is painted Indigo.
                if (Globals.myTab6)
                {
                    // Identify the currently selected tab
                    switch (e.Index)
                    {
                        case 0:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 1:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 2:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 3:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 4:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(0, 64, 0)), e.Bounds);
                            break;
                        case 5:
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), e.Bounds);
                            break;
                    }
                }

                // The caption is drawn inside the tab bounds shrunk by 2 px on every side. For
                // example, a 100 by 24 tab at (0, 2) gives a 96 by 20 text box at (2, 4). It uses
                // lblTabFont's font rather than the control's own and the system highlight-text
                // brush.
                System.Drawing.Rectangle padRect = e.Bounds;
                // Get the size of the color fill rectangle
                padRect.Inflate(-2, -2);
                // Draw the text in the tab control
                e.Graphics.DrawString(tabControl1.TabPages[e.Index].Text, lblTabFont.Font, SystemBrushes.HighlightText, padRect);
                // Get the last tab control

                System.Drawing.Rectangle lastTabRect = tabControl1.GetTabRect(tabControl1.TabPages.Count - 1);

                // The strip right of the last tab starts 3 px past that tab's right edge at y = 0,
                // ends 5 px short of tabControl1.Right, and is 4 px taller than a tab. For
                // example, a last tab ending at x = 600 with tabControl1.Right = 1044 gives x =
                // 603 and width 1044 - 603 - 5 = 436. It is recomputed and refilled on every
                // DrawItem call, so once for each tab.
                Rectangle remainingSpaceRect = new Rectangle();
                remainingSpaceRect.Location = new Point(lastTabRect.Right + 3, 0);
                remainingSpaceRect.Size = new Size((tabControl1).Right - (remainingSpaceRect.Left) - 5, lastTabRect.Height + 4);

                // Fill the remaining space with Rectangle 
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), remainingSpaceRect);

                // A 1000 by 3 purple band at (4, 29) covers the line between the headers and the
                // page, at the same location used for the USER password panel.
                Rectangle headerSpaceRect = new Rectangle
                {
                    Location = new Point(4, 29),
                    Size = new Size(1000, 3)
                };

                // Fill the space below the tab with Rectangle
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(114, 70, 130)), headerSpaceRect);

                // A white 4 by 27 block at the control's origin covers the first four pixel
                // columns of the header row from the top down.
                Rectangle headerSpaceRightRect = new Rectangle
                {
                    // Fill the right of Tab Control Header space
                    Location = new Point(0, 0),
                    Size = new Size(4, 27)
                };

                // Fill the Right of the tab control space with Rectangle
                e.Graphics.FillRectangle(new SolidBrush(Color.White), headerSpaceRightRect);
            }
            catch
            {
                // Do Nothing
            }
        }

        /// <summary>
        /// Stores "USER", one of the two exact strings tabControl1_Selected compares against. With
        /// this value the three restricted tabs show the password panel.
        /// </summary>
        private static void setEnvAsUser()
        {
            GlobalBugTracer.LogPoint("setEnvAsUser()", false);
            Globals.operatorType = "USER";
        }
        /// <summary>
        /// Stores "IT". With this value tabControl1_Selected hides the password panel on every tab.
        /// </summary>
        private static void setEnvAsIT()
        {
            GlobalBugTracer.LogPoint("setEnvAsIT()", false);
            Globals.operatorType = "IT";
        }
        /// <summary>
        /// Reads Config-Global-Vars.ini from the ini folder under Globals.commandCentralDir, one
        /// line at a time, and fills the run and install fields of Globals. If the file is missing,
        /// nothing happens and those fields keep whatever they held. A later line with the same
        /// section and name overwrites the values from an earlier one.
        /// </summary>
        private void ReadConfigGlobalVars()
        {
            GlobalBugTracer.LogPoint("ReadConfigGlobalVars()", false);

            // Read the Config file and set Globals 
            if (File.Exists(Globals.commandCentralDir + @"\ini\Config-Global-Vars.ini"))
            {
                // Reading the file is outside the per-line try, so an I/O error here is not caught
                // by this method and reaches the caller.
                string[] fileLines = File.ReadAllLines(Globals.commandCentralDir + @"\ini\Config-Global-Vars.ini");

                for (int iLoop = 0; iLoop < fileLines.Length; iLoop++)
                {
                    try
                    {
                        // Only lines whose first six characters are "[apps]", in any letter case,
                        // are used. A line shorter than six characters makes Substring throw; the
                        // catch below logs it and the loop goes on, so each blank or short line
                        // adds a log entry.
                        if (fileLines[iLoop].ToString().Substring(0, 6).ToLower() == "[apps]")
                        {
                            // Expected shape is section===name===fields. For example,
                            // "[Apps][Run]===[Remote Desktop #1]===mstsc.exe,/v:host,,no" splits
                            // into "[Apps][Run]", "[Remote Desktop #1]" and the field list. The
                            // section is compared in lowercase, but the name must match a case
                            // label exactly, brackets and letter case included. A run or install
                            // section with a missing name or field list throws and is logged.
                            string[] values = fileLines[iLoop].ToString().Split("===");

                            //##########################################################
                            // TorriTia APPS - Define RUN Programs
                            //##########################################################
                            if (values[0].ToLower() == "[apps][run]")
                            {
                                GlobalBugTracer.LogPoint("region APPS RUN", false);
                                // Run entries hold four comma-separated fields in this order:
                                // executable, arguments, working directory and a run-as value, all
                                // kept as strings. With the example above, exe is "mstsc.exe", arg
                                // is "/v:host", wd is "" and RunAs is "no". Fields are not
                                // trimmed, so a space after a comma stays in the value. A name
                                // with no matching case is ignored.
                                switch (values[1])
                                {
                                    case "[Remote Support]":
                                        // ScreenConnect Client
                                        string[] RemoteSupport = values[2].Split(",");

                                        // The fields are assigned one by one. With fewer than four
                                        // fields the indexing throws after the earlier assignments
                                        // have already happened, so a short entry updates some
                                        // fields and leaves stale values in the rest.
                                        Globals.RemoteSupportAppexe = RemoteSupport[0];
                                        Globals.RemoteSupportApparg = RemoteSupport[1];
                                        Globals.RemoteSupportAppwd = RemoteSupport[2];
                                        Globals.RemoteSupportAppRunAs = RemoteSupport[3];
                                        break;
                                    case "[TorriTia Backup]":
                                        // TorriTia Backup .NET 3.5 App (BackupForm.exe)
                                        string[] TorriTiaBackup = values[2].Split(",");

                                        Globals.TorriTiaBackupAppexe = TorriTiaBackup[0];
                                        Globals.TorriTiaBackupApparg = TorriTiaBackup[1];
                                        Globals.TorriTiaBackupAppwd = TorriTiaBackup[2];
                                        Globals.TorriTiaBackupAppRunAs = TorriTiaBackup[3];
                                        break;
                                    case "[ZyWALL SecuExtender VPN]":
                                        // ZyWALL SecuExtender VPN (SecuExtenderStatusMon.exe)
                                        string[] SecuExtender = values[2].Split(",");

                                        Globals.SecuExtenderAppexe = SecuExtender[0];
                                        Globals.SecuExtenderApparg = SecuExtender[1];
                                        Globals.SecuExtenderAppwd = SecuExtender[2];
                                        Globals.SecuExtenderAppRunAs = SecuExtender[3];
                                        break;
                                    case "[Remote Desktop #1]":
                                        // Remote Desktop #1
                                        string[] RDPApp1 = values[2].Split(",");

                                        // The field list is split on every comma, so a comma
                                        // inside a path or an argument shifts all later fields by
                                        // one position.
                                        Globals.RDPApp1exe = RDPApp1[0];
                                        Globals.RDPApp1arg = RDPApp1[1];
                                        Globals.RDPApp1wd = RDPApp1[2];
                                        Globals.RDPApp1RunAs = RDPApp1[3];
                                        break;
                                    case "[Remote Desktop #2]":
                                        // Remote Desktop #2
                                        string[] RDPApp2 = values[2].Split(",");

                                        Globals.RDPApp2exe = RDPApp2[0];
                                        Globals.RDPApp2arg = RDPApp2[1];
                                        Globals.RDPApp2wd = RDPApp2[2];
                                        Globals.RDPApp2RunAs = RDPApp2[3];
                                        break;
                                    case "[HeavyBid]":
                                        // HeavyBid (Proposals.exe)
                                        string[] HeavyBid = values[2].Split(",");

                                        Globals.HeavyBidAppexe = HeavyBid[0];
                                        Globals.HeavyBidApparg = HeavyBid[1];
                                        Globals.HeavyBidAppwd = HeavyBid[2];
                                        Globals.HeavyBidAppRunAs = HeavyBid[3];
                                        break;
                                    case "[HeavyJob]":
                                        // HeavyJob
                                        string[] HeavyJob = values[2].Split(",");

                                        Globals.HeavyJobAppexe = HeavyJob[0];
                                        Globals.HeavyJobApparg = HeavyJob[1];
                                        Globals.HeavyJobAppwd = HeavyJob[2];
                                        Globals.HeavyJobAppRunAs = HeavyJob[3];
                                        break;
                                    case "[ComputerEase]":
                                        // ComputerEase
                                        string[] ComputerEase = values[2].Split(",");

                                        Globals.ComputerEaseAppexe = ComputerEase[0];
                                        Globals.ComputerEaseApparg = ComputerEase[1];
                                        Globals.ComputerEaseAppwd = ComputerEase[2];
                                        Globals.ComputerEaseAppRunAs = ComputerEase[3];
                                        break;
                                    case "[Adaxes Password Manager]":
                                        // Adaxes Password Manager
                                        string[] PasswordManager = values[2].Split(",");

                                        Globals.PasswordManagerAppexe = PasswordManager[0];
                                        Globals.PasswordManagerApparg = PasswordManager[1];
                                        Globals.PasswordManagerAppwd = PasswordManager[2];
                                        Globals.PasswordManagerAppRunAs = PasswordManager[3];
                                        break;

                                }
                            }

                            //##########################################################
                            // TorriTia APPS - Define INSTALL Programs
                            //##########################################################
                            if (values[0].ToLower() == "[apps][installs]")
                            {
                                GlobalBugTracer.LogPoint("values[0].ToLower() == \"[apps][installs]\"", false);
                                // Install entries use a different field order from run entries:
                                // the ...Installmap, ...Installdir, ...Installexe and
                                // ...InstallRunAs values, in that order. The last two cases fill
                                // fields whose names lack the Install part but follow the same
                                // order.
                                switch (values[1])
                                {
                                    case "[TorriTia Backup]":
                                        // TorriTia Backup .NET 3.5 App (BackupForm.exe)
                                        string[] TorriTiaBackup = values[2].Split(",");

                                        Globals.TorriTiaBackupInstallmap = TorriTiaBackup[0];
                                        Globals.TorriTiaBackupInstalldir = TorriTiaBackup[1];
                                        Globals.TorriTiaBackupInstallexe = TorriTiaBackup[2];
                                        Globals.TorriTiaBackupInstallRunAs = TorriTiaBackup[3];
                                        break;
                                    case "[ZyWALL SecuExtender VPN]":
                                        // ZyWALL SecuExtender VPN (SecuExtenderStatusMon.exe)
                                        string[] SecuExtender = values[2].Split(",");

                                        Globals.SecuExtenderInstallmap = SecuExtender[0];
                                        Globals.SecuExtenderInstalldir = SecuExtender[1];
                                        Globals.SecuExtenderInstallexe = SecuExtender[2];
                                        Globals.SecuExtenderInstallRunAs = SecuExtender[3];
                                        break;
                                    case "[Adaxes Password Manager]":
                                        // Adaxes Password Manager
                                        string[] PasswordManager = values[2].Split(",");

                                        Globals.PasswordManagerInstallmap = PasswordManager[0];
                                        Globals.PasswordManagerInstalldir = PasswordManager[1];
                                        Globals.PasswordManagerInstallexe = PasswordManager[2];
                                        Globals.PasswordManagerInstallRunAs = PasswordManager[3];
                                        break;
                                    // These three install names also appear as run names. The run
                                    // and install entries fill separate Globals fields, so both
                                    // can be present in the file without overwriting each other.
                                    case "[HeavyBid]":
                                        string[] HeavyBid = values[2].Split(",");

                                        Globals.HeavyBidInstallmap = HeavyBid[0];
                                        Globals.HeavyBidInstalldir = HeavyBid[1];
                                        Globals.HeavyBidInstallexe = HeavyBid[2];
                                        Globals.HeavyBidInstallRunAs = HeavyBid[3];
                                        break;
                                    case "[HeavyJob]":
                                        string[] HeavyJob = values[2].Split(",");

                                        Globals.HeavyJobInstallmap = HeavyJob[0];
                                        Globals.HeavyJobInstalldir = HeavyJob[1];
                                        Globals.HeavyJobInstallexe = HeavyJob[2];
                                        Globals.HeavyJobInstallRunAs = HeavyJob[3];
                                        break;
                                    case "[ComputerEase]":
                                        string[] ComputerEase = values[2].Split(",");

                                        Globals.ComputerEaseInstallmap = ComputerEase[0];
                                        Globals.ComputerEaseInstalldir = ComputerEase[1];
                                        Globals.ComputerEaseInstallexe = ComputerEase[2];
                                        Globals.ComputerEaseInstallRunAs = ComputerEase[3];
                                        break;
                                    case "[BitDefender]":
                                        string[] BitDefender = values[2].Split(",");

                                        Globals.BitDefenderInstallmap = BitDefender[0];
                                        Globals.BitDefenderInstalldir = BitDefender[1];
                                        Globals.BitDefenderInstallexe = BitDefender[2];
                                        Globals.BitDefenderInstallRunAs = BitDefender[3];
                                        break;
                                    case "[Google Chrome]":
                                        // Google Chrome
                                        string[] GoogleChrome = values[2].Split(",");

                                        Globals.GoogleChromemap = GoogleChrome[0];
                                        Globals.GoogleChromedir = GoogleChrome[1];
                                        Globals.GoogleChromeexe = GoogleChrome[2];
                                        Globals.GoogleChromeRunAs = GoogleChrome[3];
                                        break;
                                    // Same four-field split as the other install entries. Names
                                    // and fields must match exactly as described above.
                                    case "[CMD]":
                                        // Command Prompt
                                        string[] cmdPrompt = values[2].Split(",");

                                        Globals.cmdPromptmap = cmdPrompt[0];
                                        Globals.cmdPromptdir = cmdPrompt[1];
                                        Globals.cmdPromptexe = cmdPrompt[2];
                                        Globals.cmdPromptRunAs = cmdPrompt[3];
                                        break;
                                }
                            }
                        }
                    }
                    catch (Exception errorReadingEntries)
                    {
                        // Each failed line is logged and the loop moves on, so one malformed entry
                        // does not stop the remaining lines from loading.
                        GlobalLogError.LogTheError("Error Getting Hard Drive Info", errorReadingEntries, true);
                    }
                }
            }
        }

        /// <summary>
        /// Starts an external program for the launch handlers. Unless SkipFileSearch is true, a
        /// path that File.Exists rejects, including a null or empty one, shows the error panel with
        /// the app name and starts nothing. Otherwise a ProcessStartInfo is built from the
        /// arguments and started. Failures are only logged, not shown in the panel.
        /// </summary>
        private void LaunchAppProcess(string myFile, string AppName, bool ShellExecute, string Argument, string WorkingDir, bool RunAs, bool SkipFileSearch)
        {
            GlobalBugTracer.LogPoint("LaunchAppProcess(string myFile, string AppName, bool ShellExecute, string Argument, string WorkingDir, bool RunAs, bool SkipFileSearch)", false);
            try
            {
                if (!File.Exists(myFile) && !SkipFileSearch)
                {
                    // The message is built from AppName, so the display name passed by each
                    // handler is what the user sees in the panel.
                    lblAppStartErrorMessage.Text = AppName + " App can not be found. Please contact IT support to get it installed." + System.Environment.NewLine + System.Environment.NewLine + "TorriTia Network Services" + System.Environment.NewLine + "(555) 010-0199";
                    pnlAppStartErrorMessage.Visible = true;
                }
                else
                {
                    ProcessStartInfo runApp = new ProcessStartInfo();
                    runApp.FileName = myFile;

                    // With shell execution the shell opens the path, which is also required for
                    // the "runas" verb to take effect. Without it the file must be an executable
                    // and the verb is ignored.
                    if (ShellExecute)
                    {
                        runApp.UseShellExecute = true;
                    }
                    else
                    {
                        runApp.UseShellExecute = false;
                    }

                    // An empty string leaves Arguments at its default, and an empty WorkingDir
                    // leaves the start directory unset, so the program starts in this process's
                    // current directory.
                    if (Argument != "")
                    {
                        // Add any Windows Command line Arguments you want to use
                        runApp.Arguments = Argument;
                    }
                    if (WorkingDir != "")
                    {
                        // Add any Working Directory you want for App
                        runApp.WorkingDirectory = WorkingDir;
                    }
                    // Elevation is requested only when RunAs is true and the OS major version is 6
                    // or higher. Every handler in this file passes false.
                    if (RunAs && Environment.OSVersion.Version.Major >= 6) // Version.Major >= 6 indicate win vis/7 
                    {
                        runApp.Verb = "runas"; // Sets run as administrator
                    }

                    // Failures from Process.Start land in the catch and are logged, but the error
                    // panel is not shown for them. Examples are a missing file when SkipFileSearch
                    // is set, or a declined elevation prompt.
                    Process.Start(runApp);
                }
            }
            catch (Exception errorRunningAppFileWatcher)
            {
                GlobalLogError.LogTheError("btn App Launch _Click - Error Starting " + AppName + " App", errorRunningAppFileWatcher, true);
            }
        }

        /// <summary>
        /// Passes only the executable from the config. Arguments and working directory go through
        /// as empty strings, with shell execution on and no elevation.
        /// </summary>
        private void btnStartRemoteSupport_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartRemoteSupport_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.RemoteSupportAppexe, "Remote Support", true, "", "", false, false);
        }
        /// <summary>
        /// The icon forwards to the button handler so both controls behave the same. One icon click
        /// records two log points, the icon's and then the button's.
        /// </summary>
        private void iconStartRemoteSupport_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartRemoteSupport_Click(object sender, EventArgs e)", false);
            btnStartRemoteSupport_Click(sender, e);
        }
        /// <summary>
        /// Like the remote support launcher, it uses only the configured executable and no
        /// arguments or working directory.
        /// </summary>
        private void btnStartBackupApp_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartBackupApp_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.TorriTiaBackupAppexe, "TorriTia Backup", true, "", "", false, false);
        }
        /// <summary>
        /// Forwards to the backup button handler.
        /// </summary>
        private void iconStartBackupApp_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartBackupApp_Click(object sender, EventArgs e)", false);
            btnStartBackupApp_Click(sender, e);
        }
        /// <summary>
        /// Passes the configured working directory but no arguments.
        /// </summary>
        private void btnStartSecuExtender_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartSecuExtender_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.SecuExtenderAppexe, "ZyWALL SecuExtender", true, "", Globals.SecuExtenderAppwd, false, false);
        }
        /// <summary>
        /// Forwards to the VPN button handler.
        /// </summary>
        private void iconStartSecuExtender_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartSecuExtender_Click(object sender, EventArgs e)", false);
            btnStartSecuExtender_Click(sender, e);
        }
        /// <summary>
        /// Passes the configured arguments but no working directory, so the program starts in this
        /// process's current directory.
        /// </summary>
        private void btnStartRDP1_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartRDP1_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.RDPApp1exe, "Remote Desktop #1", true, Globals.RDPApp1arg, "", false, false);
        }
        /// <summary>
        /// Forwards to the first remote desktop button handler.
        /// </summary>
        private void iconStartRDP_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartRDP_Click(object sender, EventArgs e)", false);
            btnStartRDP1_Click(sender, e);
        }
        /// <summary>
        /// Same shape as the first remote desktop entry, reading the second entry's executable and
        /// arguments.
        /// </summary>
        private void btnStartRDP2_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartRDP2_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.RDPApp2exe, "Remote Desktop #2", true, Globals.RDPApp2arg, "", false, false);
        }
        /// <summary>
        /// Forwards to the second remote desktop button handler.
        /// </summary>
        private void iconStartRDP2_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartRDP2_Click(object sender, EventArgs e)", false);
            btnStartRDP2_Click(sender, e);
        }
        /// <summary>
        /// Passes both the configured arguments and the working directory read by
        /// ReadConfigGlobalVars.
        /// </summary>
        private void btnStartHeavyBid_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartHeavyBid_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.HeavyBidAppexe, "HeavyBid", true, Globals.HeavyBidApparg, Globals.HeavyBidAppwd, false, false);

        }
        /// <summary>
        /// Forwards to the button handler, so the icon launches with the same fields.
        /// </summary>
        private void iconStartHeavyBid_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartHeavyBid_Click(object sender, EventArgs e)", false);
            btnStartHeavyBid_Click(sender, e);
        }
        /// <summary>
        /// Passes both the configured arguments and the working directory, with shell execution on,
        /// no elevation, and the existence check applied.
        /// </summary>
        private void btnStartHeavyJob_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartHeavyJob_Click(object sender, EventArgs e)", false);
            LaunchAppProcess(Globals.HeavyJobAppexe, "HeavyJob", true, Globals.HeavyJobApparg, Globals.HeavyJobAppwd, false, false);
        }
    }
}
