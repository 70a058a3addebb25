/*
 * Turns progress messages from the backup service into updates on the progress window and tray
 * icon, and handles the chrome and startup of the borderless preferences window. Progress arrives
 * either as a TCP response or as a pipe string. Both handlers split off an operation code, parse
 * the XML payload into an AttributeDetails object and write to the shared fields strData,
 * strBalloonTipText and bShowBallon, so a later update or a stop message sees what the previous
 * one left. The first window message triggers one-time setup. The other methods deal with edge
 * hit-testing, drag-to-move, painting, loading the user's preferences, placing the window next to
 * the taskbar and keeping exclude lists in sync with the ini file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Policy;
using System.Globalization;
using UserControls;
using UserControls.Utility;
using IDComponent;
using IDComponent.Utility;
using IDComponent.Localization;
using System.Security.Cryptography;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Text;
using Sync;
using IDComponent.TCP;
using BackupTray.Utility;

namespace BackupTray
{
    /// <summary>
    /// class that handles all preferences.
    /// </summary>
    public partial class Preferences : Form
    {
        #region Events

        /// <summary>
        /// Handles one progress response from the service. A stop signal hides the progress window,
        /// and the payload then selects the title, the balloon text and the progress-bar state for
        /// the current job.
        /// </summary>
        private void ProgressRecieved(ProgressResponse response)
        {
            // Once the service is stopped, responses only hide the progress form and switch off
            // its timer, on the UI thread. If this is already running on the UI thread, nothing is
            // hidden and the response is simply dropped.
            if (ServiceStopped)
            {
                if (InvokeRequired)
                {
                    MethodInvoker mi = delegate
                    {
                        frmProgress.Visible = false;
                        frmProgress.Hide();
                        frmProgress.EnableDisableTimer(false);
                    };
                    Invoke(mi);
                }
                return;
            }

            // Re-enters this method through Invoke so that every control update below runs on the
            // UI thread. The worker thread blocks until it is done.
            if (InvokeRequired)
            {
                Invoke(new DataReceiveHandler(ProgressRecieved), new object[] { response });
                return;
            }
            // Contents must have the form "code::payload". For example, "1::<xml>" gives optype 1
            // and strData "<xml>". A string without "::" throws at str[1], outside the try block,
            // so the exception goes back to the caller.
            string rec = ((IDComponent.TCP.TCPMessage)response).Contents;
            string[] str = rec.Split(new string[] { "::" }, StringSplitOptions.None);
            optype = Convert.ToInt16(str[0]);
            strData = str[1];

            Util.Parser parser = new Util.Parser();
            GlobalType.AttributeDetails detObj = new GlobalType.AttributeDetails();
            string stype = string.Empty;

            // Get and Set responses are not progress at all. They only record that an interactive
            // session is running, and then the method returns.
            if (response.OpType == OpType.Get || response.OpType == OpType.Set)
            {
                AddToIniParams("InteractiveRunning", "1");
                return;
            }

            try
            {
                // While bCallfromThread is set, the response is parsed but ignored completely.
                if (bCallfromThread == false)
                {
                    parser.XMLParser(strData, ref detObj);

                    // Each user name is recorded once. When the response carries a ClientID, the
                    // name is added only if it matches the signed-in user and the process named by
                    // BRIVEDOR_GUI_EXE_NAME is not running. Responses without a ClientID add any
                    // name that is not empty.
                    if (!UserList.Contains(detObj.fUserName) && !string.IsNullOrEmpty(detObj.fUserName))
                    {
                        if (!string.IsNullOrEmpty(response.ClientID))
                        {
                            if (detObj.fUserName == sUserName && (!(Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))))
                                UserList.Add(detObj.fUserName);
                        }
                        else
                            UserList.Add(detObj.fUserName);
                    }

                    // The display name is taken only while exactly one user has been seen. With
                    // two or more users, the earlier value is kept.
                    if (UserList.Count == 1)
                        displayusername = UserList[0];

                    // Codes 1, 2 and 5 are job progress and pick the window title. Code 15 is
                    // routed separately below, and any other code changes nothing.
                    if (optype == 1 || optype == 2 || optype == 5)
                    {
                        if (optype == 1)
                            stype = "Backup";
                        if (optype == 2)
                            stype = "Restore";
                        if (optype == 5)
                            stype = "Local Backup";
                        frmProgress.SetTitle(stype);

                        // A payload of "stop", compared without regard to case, ends the job. It
                        // clears the balloon text, marks SCHJOBSTARTED as 0, hides the window and
                        // resets the bar and the pause state. It also sets bShowBallon back to
                        // true, so the next job starts with a fresh balloon state.
                        if (strData.ToLowerInvariant().Equals("stop"))
                        {
                            bShowBallon = true;
                            bBallonVisible = false;
                            notifyIconTray.Text = string.Empty;
                            strBalloonTipText = string.Empty;
                            notifyIconTray.BalloonTipText = string.Empty;
                            IniParams["SCHJOBSTARTED"] = "0";
                            frmProgress.Hide();
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.SetRestPauseStatus(false);
                            detObj.fBkupstart = string.Empty;
                            return;
                        }
                        if (string.IsNullOrEmpty(detObj.fUserName) == false)
                            frmProgress.UserName = detObj.fUserName;

                        // Any progress message that is not a stop marks a scheduled job as
                        // started.
                        IniParams["SCHJOBSTARTED"] = "1";

                        // fBkupstart "0" together with a file name means a transfer is in
                        // progress. For example, stype "Backup" with fTotpercentage "42" produces
                        // "Backup", then the MSG_STAT text, then "42%", then the MSG_COMPL and
                        // MSG_CLICK_DETAILS texts. A percentage that is empty or "0" leaves only
                        // the click-for-details text.
                        if (detObj.fBkupstart == "0" && detObj.fName != null && detObj.fName != "")
                        {
                            if (!string.IsNullOrEmpty(detObj.fTotpercentage) && detObj.fTotpercentage != "0")
                            {
                                strBalloonTipText = stype + LocalizationUtility.GetLocalizedMessage("MSG_STAT") + detObj.fTotpercentage + "%" + LocalizationUtility.GetLocalizedMessage("MSG_COMPL") + LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            else
                            {
                                strBalloonTipText = LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            // Clearing the flag here marks that this job has already produced a
                            // progress update.
                            bShowBallon = false;
                            frmProgress.SetResetBkpProgressctl(true);
                            frmProgress.UpdateProgressBar(detObj, optype);
                        }
                        else if (string.IsNullOrEmpty(detObj.fDesc) == false)
                        {
                            // fDesc is used as a localization key. When no localized string exists
                            // for it, the raw description is shown instead.
                            string localizedDesc = LocalizationUtility.GetLocalizationString(detObj.fDesc);
                            if (string.IsNullOrEmpty(localizedDesc))
                                localizedDesc = detObj.fDesc;
                            frmProgress.SetLablebox(localizedDesc);
                            frmProgress.SetResetBkpProgressctl(false);

                        }
                        else if (detObj.fBkupstart == "1")
                        {
                            // fBkupstart "1" shows the file name as a status line and hides the
                            // progress window. The same name is kept as the balloon text.
                            frmProgress.SetLablebox(detObj.fName);
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = detObj.fName;
                            frmProgress.Hide();
                        }
                        else
                        {
                            // Anything else clears both the label and the balloon text.
                            frmProgress.SetLablebox("");
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = "";
                        }
                    }

                    else if (optype == 15 && strData != "")
                    {
                        // Code 15 passes the raw payload straight to the progress form, without
                        // any XML parsing.
                        frmProgress.SetBWValue(strData);
                    }

                    System.Threading.Thread.Sleep(1);
                }
            }
            catch (Exception err)
            {
                // Any parsing or UI failure is only traced, and that message is lost.
                objUtil.Write_Trace("Error in pipeServer_DataReceived: " + err.Message);
            }
        }

        /// <summary>
        /// Handles the pipe form of a progress message. Here the order is reversed:
        /// "payload::code", so str[0] is the data and str[1] is the operation code. A message
        /// without "::" throws at str[1], which is inside the try block, so it is traced.
        /// </summary>
        private void pipeServer_DataReceived(string message)
        {
            string[] str = message.Split(new string[] { "::" }, StringSplitOptions.None);
            strData = str[0];

            Util.Parser parser = new Util.Parser();
            GlobalType.AttributeDetails detObj = new GlobalType.AttributeDetails();
            string stype = string.Empty;

            try
            {
                if (bCallfromThread == false)
                {
                    // Only codes "1" and "2" count as job progress on this path. There is no
                    // "Local Backup" title here.
                    if (str[1] == "1" || str[1] == "2")
                    {
                        if (str[1] == "1")
                            stype = "Backup";
                        else if (str[1] == "2")
                            stype = "Restore";
                        frmProgress.SetTitle(stype);

                        // Unlike the TCP path, the stop marker is found as the substring "?stop"
                        // anywhere in the payload, in any case. The check runs before XML parsing,
                        // so a stop payload never reaches the parser.
                        if (strData.ToLowerInvariant().IndexOf("?stop") >= 0)
                        {
                            bShowBallon = true;
                            bBallonVisible = false;
                            notifyIconTray.Text = string.Empty;
                            strBalloonTipText = string.Empty;
                            notifyIconTray.BalloonTipText = string.Empty;

                            frmProgress.Hide();
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.SetRestPauseStatus(false);
                            detObj.fBkupstart = string.Empty;
                            return;
                        }

                        parser.XMLParser(strData, ref detObj);

                        // Builds the same balloon text as the TCP handler.
                        if (detObj.fBkupstart == "0" && detObj.fName != null && detObj.fName != "")
                        {

                            if (!string.IsNullOrEmpty(detObj.fTotpercentage) && detObj.fTotpercentage != "0")
                            {
                                strBalloonTipText = stype + LocalizationUtility.GetLocalizedMessage("MSG_STAT") + detObj.fTotpercentage + "%" + LocalizationUtility.GetLocalizedMessage("MSG_COMPL") + LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            else
                            {
                                strBalloonTipText = LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            // Passes the current flag before clearing it. The first progress
                            // update after a stop therefore gets true, and every later one gets
                            // false until the next stop sets the flag again.
                            notifyIconTray_Progress(bShowBallon);
                            bShowBallon = false;
                            frmProgress.SetResetBkpProgressctl(true);
                            // The code string is converted again, because this path never fills
                            // the optype field.
                            frmProgress.UpdateProgressBar(detObj, Convert.ToInt32(str[1]));



                        }
                        else if (detObj.fBkupstart == "1")
                        {
                            frmProgress.SetLablebox(detObj.fName);
                            frmProgress.SetResetBkpProgressctl(false);
                            frmProgress.Hide();
                            strBalloonTipText = detObj.fName;
                        }
                        else
                        {
                            // The description is shown as it arrives, with no localization lookup
                            // and no fallback, so an empty fDesc clears the label.
                            frmProgress.SetLablebox(detObj.fDesc);
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = string.Empty;
                        }


                    }

                    else if (str[1] == "15" && strData != "")
                    {

                        // Code "15" with a payload that is not empty goes straight to the progress
                        // form.
                        frmProgress.SetBWValue(strData);
                    }
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in pipeServer_DataReceived: " + err.Message);
            }
        }
        #endregion

        #region Method overrides


        /// <summary>
        /// method to override the main WndProc
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            {
                // The first message processed does the one-time setup. It then takes over resize
                // hit-testing for the borderless window while it is not maximized.
                try
                {
                    // bLoadCalled makes the setup run exactly once, on whichever message arrives
                    // first.
                    if (bLoadCalled == false)
                    {
                        bLoadCalled = true;
                        // For these two application types, the tray setup runs on a separate
                        // thread with the user's chosen UI culture, so its localized lookups use
                        // that language. Other types just get the strPortable tooltip.
                        if (IDRIVEAPPLICATION == Applications.BriveDor || IDRIVEAPPLICATION == Applications.BMR)
                        {
                            Thread th = new Thread(ThreadNotifyMethod);
                            th.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
                            th.Start();
                        }
                        else
                        {
                            notifyIconTray.Text = strPortable;
                        }

                        // The delegate is stored in a field before pHook is called, so it stays
                        // referenced for as long as the form exists.
                        newWndProc = new Win32WndProc(fWindowProc);
                        pHook();
                    }

                    #region if maximized only call the normal methods.
                    // While maximized, all messages go to the default handler, so the edges cannot
                    // be used to resize.
                    if (m_WindowMaximized == true)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    #endregion

                    // For WM_NCHITTEST, LParam holds the cursor's screen position, with X in the
                    // low 16 bits and Y in the high 16 bits. That point is changed to client
                    // coordinates and tested against 8-pixel bands along each edge.
                    if (m.Msg == 0x84)
                    {
                        // Trap WM_NCHITTEST

                        Point pos = new Point(m.LParam.ToInt32());

                        pos = this.PointToClient(pos);

                        // Corners are tested before edges, so a point that falls in two bands is
                        // reported as the corner. For example, with a client width of 800, X 795
                        // is at least 792 and Y 3 is at most 8, so the result is HTTOPRIGHT (14).
                        if (pos.X >= this.ClientSize.Width - 8)
                        {
                            if (pos.Y >= this.ClientSize.Height - 8)
                            {
                                m.Result = (IntPtr)17; // HTBOTTOMRIGHT
                                return;
                            }
                        }


                        if (pos.X >= this.ClientSize.Width - 8)
                        {
                            if (pos.Y <= 8)
                            {
                                m.Result = (IntPtr)14; // HTTOPRIGHT
                                return;
                            }
                        }

                        else if (pos.X <= 8)
                        {
                            if (pos.Y <= 8)
                            {
                                m.Result = (IntPtr)13; // HTTOPLEFT
                                return;
                            }
                        }
                        if (pos.X <= 8)
                        {
                            if (pos.Y >= this.ClientSize.Height - 8)
                            {
                                m.Result = (IntPtr)16; // HTBOTTOMLEFT
                                return;
                            }
                        }

                        // Only edges are left at this point. Right is checked first, then left,
                        // then top, then bottom.
                        if (pos.X >= this.ClientSize.Width - 8)
                        {
                            m.Result = (IntPtr)11; // HTBORDER RIGHT 
                            return;
                        }
                        else if (pos.X <= 8)
                        {
                            m.Result = (IntPtr)10; // HTBORDER LEFT
                            return;
                        }
                        else if (pos.Y <= 8)
                        {
                            m.Result = (IntPtr)12; // HTBORDER TOP
                            return;
                        }
                        else if (pos.Y >= this.ClientSize.Height - 8)
                        {
                            m.Result = (IntPtr)15; // HTBORDER BOTTOM
                            return;
                        }
                    }

                    // Points inside the 8-pixel bands return early above. Every other point, and
                    // every other message, goes to the default handler.
                    base.WndProc(ref m);
                }
                catch (Exception err)
                {
                    objUtil.Write_Trace("Error in Preferences.: " + err.Message);
                }
            }

        }
        #endregion

        #region Methods
        /// <summary>
        /// Puts the header controls back at fixed pixel positions. The change-password label sits
        /// 10 pixels left of the upgrade button when the button is visible. Otherwise it is
        /// right-aligned to where the button's right edge would be. For example, with the button at
        /// 662 and a 100-pixel label, the label's Left is 552.
        /// </summary>
        private void AlignCtrlDefault()
        {
            pnl_TopRight.Left = 712;
            btnUpgrade.Left = 662;
            pictHelp.Left = 751;
            if (btnUpgrade.Visible)
            {
                lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
            }
            else
            {
                lblChangePswd.Left = btnUpgrade.Right - lblChangePswd.Width;
            }
            lblAppUsername.Left = 432;
            pic_TopSeparator.Left = 400;
        }
        /// <summary>
        /// Lets the user drag the borderless window from its surface. Releasing mouse capture and
        /// sending WM_NCLBUTTONDOWN with HT_CAPTION makes Windows treat the press as a press on the
        /// title bar.
        /// </summary>
        private void Preferences_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (!m_WindowMaximized)
                {
                    ReleaseCapture();
                    SendMessage(this.Handle, NotificationArea.WM_NCLBUTTONDOWN, NotificationArea.HT_CAPTION, 0);
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.Preferences_MouseDown: " + err.Message);
            }
        }

        /// <summary>
        /// Keeps the top-right panel 6 pixels in from the right edge and 5 pixels from the top. The
        /// separator goes flush right, 6 pixels below the panel. For example, a form 800 wide with
        /// an 80-wide panel gives X = 800 - 86 = 714.
        /// </summary>
        private void MoveTopRightPanel()
        {
            try
            {
                pnl_TopRight.Location = new Point(this.Width - (pnl_TopRight.Width + 6), 5);
                pic_TopSeparator.Location = new Point(this.Width - pic_TopSeparator.Width, pnl_TopRight.Bottom + 6);
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.MoveTopRightPanel: " + err.Message);
            }
        }

        /// <summary>
        /// Method for painting the background for the form
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Replaces the default background painting. The whole client area is filled with a
            // near-white colour, and then a grey line one pixel wide is drawn along each outer
            // edge to form the window border.
            try
            {
                //i draw a white background on the form's client area by filling a rectangle
                Rectangle rect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);

                //i calucalte the bounding rectangles for the four sides of the form
                Rectangle left = new Rectangle(0, 0, 1, this.Height);
                Rectangle top = new Rectangle(0, 0, this.Width, 1);
                Rectangle right = new Rectangle(this.Width - 1, 0, 1, this.Height);
                Rectangle bottom = new Rectangle(0, this.Height - 1, this.Width, 1);

                // When the client area has no size, the fill is skipped, but the border lines are
                // still drawn.
                if (rect.Width > 0 && rect.Height > 0)
                {
                    SolidBrush brushBackground = new SolidBrush(Color.FromArgb(251, 253, 254));
                    e.Graphics.FillRectangle(brushBackground, rect);
                }

                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 144, 144, 144)), bottom);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 144, 144, 144)), left);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 144, 144, 144)), top);
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 144, 144, 144)), right);
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.OnPaintBackground: " + err.Message);
            }
        }

        /// <summary>
        /// Method to draw the images onto the form, the logo and the close button
        /// </summary>
        private void DrawImages(Graphics g)
        {
            // The logo is drawn at a fixed offset of (50, 10), at its natural size.
            try
            {
                //i draw the logo in the upper left corner of the form
                g.DrawImage(m_BriveDorLogo, 50, 10, m_BriveDorLogo.Width, m_BriveDorLogo.Height);

                //i draw the close button in the top right corner of the form.
                g.DrawImage(
                        BackupTray.Properties.Resources.ide_MinMaxClose,
                        new Point(this.Location.X + this.Width -
                            (BackupTray.Properties.Resources.ide_MinMaxClose.Width + 50),
                            5));
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.DrawImages: " + err.Message);
            }
        }
        /// <summary>
        /// Methodto draw the blue striped area at the top of the form.
        /// </summary>
        private void lbl_BlueStrip_Paint(object sender, PaintEventArgs e)
        {
            // The strip is drawn in three parts. The middle image is tiled from just past the left
            // cap to 17 pixels short of the right cap's width. The left and right caps are drawn
            // after it, so they cover the ends of the tiled area.
            try
            {
                //i use a texturebrush to draw a strip.
                Graphics g = e.Graphics;
                Image MyMiddle = BackupTray.Properties.Resources.pref_strip_topcenter;
                TextureBrush tBrush = new TextureBrush(MyMiddle, WrapMode.Tile);

                // The tiled area starts 5 pixels after the left cap's width. Its height is taken
                // from the middle image, so the tile is never stretched vertically.
                Rectangle DestRect = new Rectangle(BackupTray.Properties.Resources.pref_strip_topleft.Width + 5,
                    0,
                    lbl_BlueStrip.Width - BackupTray.Properties.Resources.pref_strip_topright.Width - 17,
                    MyMiddle.Height);
                g.FillRectangle(tBrush, DestRect);

                //this is to prevent the overlapping of the middle image over the right and left
                MyBitmap = BackupTray.Properties.Resources.pref_strip_topleft;
                if (MyBitmap != null)
                {
                    g.DrawImage(MyBitmap, 5, 0, MyBitmap.Width, MyBitmap.Height);
                    MyBitmap.Dispose();
                }

                MyBitmap = BackupTray.Properties.Resources.pref_strip_topright;
                if (MyBitmap != null)
                {
                    g.DrawImage(MyBitmap, lbl_BlueStrip.Width - MyBitmap.Width, 0, MyBitmap.Width, MyBitmap.Height);
                    MyBitmap.Dispose();
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.lbl_BlueStrip_Paint: " + err.Message);
            }
        }

        /// <summary>
        /// Methos for when the main tabcontrol is changed.
        /// </summary>
        void tab_MainTabCntrl_Selected(object sender, TabControlEventArgs e)
        {
            // Forces the tab control to repaint when the selected tab changes. If the sender is
            // not a TabControlEx, the cast gives null, and the resulting exception is traced.
            try
            {
                ((sender as TabControlEx) as Control).Invalidate();
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.tab_MainTabCntrl_Selected: " + err.Message);
            }
        }

        /// <summary>
        /// Method to draw the patch over the backup and restore tabpage
        /// </summary>
        private void lbl_TabControlPatch_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // The patch reshapes itself on every paint so that it follows the blue strip. It
                // is 5 pixels tall, sits right below the strip and starts 9 pixels in from the
                // strip's left edge. Being 13 pixels narrower, its right edge ends 4 pixels inside
                // the strip's right edge.
                lbl_TabControlPatch.Size = new Size(lbl_BlueStrip.Width - 13, 5);
                lbl_TabControlPatch.Location = new Point(lbl_BlueStrip.Left + 9, lbl_BlueStrip.Bottom);
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.lbl_TabControlPatch_Paint: " + err.Message);
            }
        }

        /// <summary>
        /// Method for "change Password" label.
        /// </summary>
        private void lblChangePswd_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Uses the form's cursor, so the hand stays until a form or panel MouseMove resets
                // it.
                this.Cursor = Cursors.Hand;
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.lblChangePswd_MouseMove: " + err.Message);
            }
        }

        /// <summary>
        /// Method for the form when the mouse hovers on it
        /// </summary>
        private void Preferences_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Moving over the form resets the cursor set by the label handler and removes
                // every tooltip registered on toolTip1.
                this.Cursor = Cursors.Default;
                toolTip1.RemoveAll();
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.Preferences_MouseMove: " + err.Message);
            }
        }

        /// <summary>
        /// Method for painting the general TabPage
        /// </summary>
        private void panelGeneral_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                SolidBrush brush = new SolidBrush(Color.FromArgb(251, 251, 251));
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.panelGeneral_Paint: " + err.Message);
            }
        }

        /// <summary>
        /// Method for painting the advanced TabPage
        /// </summary>
        private void panelAdvanced_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Method for painting the network TabPage.
        /// </summary>
        private void panelNetwork_Paint(object sender, PaintEventArgs e)
        {
        }


        /// <summary>
        /// Method for the panel when the form contains it.
        /// </summary>
        private void Panel_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // This does the same reset as the form handler, for panels that cover the form.
                this.Cursor = Cursors.Default;
                toolTip1.RemoveAll();
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.Panel_MouseMove: " + err.Message);
            }
        }

        /// <summary>
        /// this method is used to read the contents of the old encrypt file and write it to new encrypt file
        /// </summary>
        /// <param name="sFolderPath">directory path of the file</param>
        /// <param name="sOldEncFileName">Old encrypt file name to be read</param>
        /// <param name="sNewEncFileName">New encrypt file name to be written</param>
        /// <returns>bool</returns>
        private bool ReadEncFromOldFileAndWriteToNewFile(string sFolderPath, string sOldEncFileName, string sNewEncFileName)
        {
            // Copies an encrypted file's contents under a new name as Unicode text. The old file
            // is deleted only when the write reports success. An empty or missing source writes
            // nothing and deletes nothing. The result is false only when an exception is thrown,
            // and true in every other case.
            string sEncText = string.Empty;

            try
            {
                objUtil.Read_File(sFolderPath, sOldEncFileName, ref sEncText);

                if (!string.IsNullOrEmpty(sEncText))
                {
                    if (objUtil.WriteFile(sFolderPath, sNewEncFileName, sEncText, Encoding.Unicode))
                    {
                        //Delete the old file
                        Util.Delete(false, sFolderPath + sOldEncFileName);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Method to load all the Preferences from the state file and from the ini file
        /// </summary>
        private void LoadPreferences()
        {
            // May be called from any thread. It re-enters itself on the UI thread before touching
            // any controls.
            if (InvokeRequired)
            {
                Invoke(new delegateLoadPref(LoadPreferences));
                return;
            }
            string sUsername = string.Empty;
            string sPreferences = string.Empty;
            try
            {
                //get the username from the ini file and set it.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUsername);
                // The user name is read from the ELMERAIDRIVE section of the shared ini file. It
                // is copied into sUserName, which ProgressRecieved compares with incoming user
                // names.
                sUserName = sUsername;
                lblAppUsername.Text = sUsername;
                string sInstallPath = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Install", ref sInstallPath);
                ShowNotificMsg();
                // Sub-accounts lose the upgrade button, the upgrade and referral menu entries and
                // toolStripMenuItem5. The password label is right-aligned into the space where the
                // button was.
                if (CheckforSubAccount(sUsername))
                {
                    btnUpgrade.Visible = false;
                    lblChangePswd.Left = btnUpgrade.Right - lblChangePswd.Width;
                    mnuQuotaUpgrade.Visible = false;
                    mnuReferral.Visible = false;
                    toolStripMenuItem5.Visible = false;
                }
                else
                {
                    // When the quota-exceeded status check passes, the upgrade button is shown
                    // unless AppID is "2" or "3". The label is still positioned as if the button
                    // were visible. Otherwise, the button is always shown.
                    if (getQuotaExceedMessageStatus(sUsername.Trim(), CheckforQuotaExceed(sUsername.Trim())))
                    {
                        if (AppID != "2" && AppID != "3")
                        {
                            btnUpgrade.Visible = true;
                        }
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;
                    }
                    else
                    {
                        btnUpgrade.Visible = true;
                        lblChangePswd.Left = btnUpgrade.Left - lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;
                    }

                }
                bIsRSyncUser = false;

                //Read the values stored from the state file
                sPreferences = string.Empty;
                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sUsername + "\\", OPENFILEPATH, ref sPreferences);
                // IsLoadComplete is set after the state file read, whether or not that read found
                // anything.
                IsLoadComplete = true;
                string sEncPasswd = string.Empty;
                if (sUsername != "")
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + sUsername.Trim() + "\\", sUsername.Trim() + ".txt", ref sEncPasswd);
                    sEncPasswd = Util.DecryptPwd(sEncPasswd);
                }

                // The upgrade check and the window placement run last, after the header layout
                // above has been decided.
                IsShowUpgrade();
                SetWindowLocation();
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.LoadPreferences: " + err.Message);
            }
        }

        /// <summary>
        /// Method to set the windows location where there rm file not exist
        /// </summary>
        private void SetWindowLocation()
        {
            // Places the form 5 pixels away from the taskbar, in the corner next to it. The
            // Taskbar object's size spans the screen along the taskbar's long side. For example,
            // with a bottom taskbar 1920 wide at Y 1040 and a form of 800×600, the location is
            // (1115, 435).
            StartPosition = FormStartPosition.Manual;

            Taskbar tb = new Taskbar();
            if (tb.Position == TaskbarPosition.Top)
            {
                Location = new Point((tb.Size.Width - this.Width) - 5, tb.Size.Height + 5);
            }
            else if (tb.Position == TaskbarPosition.Bottom)
            {
                Location = new Point((tb.Size.Width - this.Width) - 5, (tb.Location.Y - this.Height) - 5);
            }
            else if (tb.Position == TaskbarPosition.Right)
            {
                // For a right or left taskbar, the taskbar's height is the screen height. The form
                // is therefore placed 5 pixels above the bottom and 5 pixels beside the taskbar.
                Location = new Point((tb.Location.X - this.Width) - 5, (tb.Size.Height - this.Height) - 5);
            }
            else if (tb.Position == TaskbarPosition.Left)
            {
                Location = new Point(tb.Size.Width + 5, (tb.Size.Height - this.Height) - 5);
            }
        }

        /// <summary>
        /// Method to read the excludes from the exclude file
        /// </summary>
        private void ReadAndLoadNonDefExData(string sFileName, ref ListView lstExclude, bool bFolder)
        {
            // Each line of the exclude file is a path followed by one flag character. For example,
            // "C:\Data1" loads the entry "C:\Data" checked, and any flag other than "1" loads it
            // unchecked. Folders use image index 1 and files use image index 0.
            ListViewItem itemNonDefaultExc;
            string[] strTempArr = null;
            char[] splitter = { '\r', '\n' };
            string strTempString = string.Empty;
            string sExclude = string.Empty;

            try
            {
                //"Read the previously stored excludes from the exclude file and load it onto the list.
                if (objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", sFileName, ref sExclude))
                {
                    // Both CR and LF are split characters, and empty entries are removed, so CRLF,
                    // LF and blank lines all give clean entries.
                    strTempArr = sExclude.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string ExcArr in strTempArr)
                    {
                        if (!string.IsNullOrEmpty(ExcArr) && ExcArr.Length > 0)
                        {
                            strTempString = ExcArr.Substring(0, ExcArr.Length - 1);
                            // A new item is added when no item has this text yet, or when the
                            // existing item is of the other kind, so a folder and a file with the
                            // same path can both be listed. Items are added with the path as both
                            // key and text, so a lookup by key finds the item that the text check
                            // matched.
                            if ((!(lstExclude.Items.Cast<ListViewItem>().Any(item => item.Text == strTempString))) || (((lstExclude.Items[strTempString].ImageIndex == 1) && (!bFolder)) || (lstExclude.Items[strTempString].ImageIndex == 0 && bFolder != false)))
                            {
                                itemNonDefaultExc = lstExclude.Items.Add(strTempString, strTempString, bFolder ? 1 : 0);
                                itemNonDefaultExc.Checked = (ExcArr.Substring(ExcArr.Length - 1, 1) == "1") ? true : false;
                            }
                            else
                            {
                                //the exclude is already loaded, so only refresh its check status from the state file
                                ListViewItem strArr = lstExclude.Items[strTempString];
                                strArr.Checked = (ExcArr.Substring(ExcArr.Length - 1, 1) == "1") ? true : false;
                            }


                        }
                    }
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.ReadAndLoadNonDefExData: " + err.Message);
            }
        }

        /// <summary>
        /// Method to resolve the folder path of a default exclude key
        /// </summary>
        private void ReadAndLoadDefExData(string sFileName, ref ListView lstExclude, string sIniKey, bool bFolder)
        {
            // Resolves the folder path behind a default exclude key. An unknown key leaves the
            // path unassigned and changes nothing.
            string sExclude = "";
            string sPersonalPath;
            object objRegValue = null;

            try
            {
                switch (sIniKey)
                {
                    case "WinDir":
                        // The key is lowercased to read the windir environment variable. If the
                        // variable is missing, ToString on null throws, and the exception is
                        // traced.
                        sPersonalPath = Environment.GetEnvironmentVariable(sIniKey.ToLowerInvariant()).ToString();
                        break;
                    case "Temp":
                        sPersonalPath = Path.GetTempPath().ToString();
                        break;
                    case "IBFLD":
                        sPersonalPath = Path.GetDirectoryName(Application.ExecutablePath).ToString();
                        break;
                    case "TempIntDir":
                        sPersonalPath = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache).ToString();
                        break;
                    case "Cookies":
                        sPersonalPath = Environment.GetFolderPath(Environment.SpecialFolder.Cookies).ToString();
                        break;
                    case "IBFLD_ALLUSERS":
                        sPersonalPath = Environment.GetEnvironmentVariable("UserProfile");
                        // Takes the parent of the user profile folder and adds "All Users" plus
                        // the ELMERAIDRIVE folder. For example, "C:\Users\name" gives
                        // "C:\Users\All Users\" followed by that folder name.
                        sPersonalPath = sPersonalPath.Substring(0, sPersonalPath.LastIndexOf("\\")) + "\\All Users\\" + ELMERAIDRIVE;
                        break;
                    case "VistaMusic":
                        // The Personal shell folder is read from the current user's registry hive
                        // first, with the machine hive as a fallback. One trailing backslash group
                        // is trimmed so the join adds exactly one. For example, "D:\Docs\" gives
                        // "D:\Docs\My Music". If both hives have no value, the result is just "\My
                        // Music".
                        objRegValue = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                        if (objRegValue != null)
                        {
                            sExclude = objRegValue.ToString();
                        }
                        else
                        {
                            objRegValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                            if (objRegValue != null)
                                sExclude = objRegValue.ToString();
                        }
                        if (!string.IsNullOrEmpty(sExclude) && sExclude.EndsWith("\\"))
                            sExclude = sExclude.TrimEnd('\\');
                        sPersonalPath = sExclude + "\\My Music";
                        break;
                    case "VistaVideos":
                        // Uses the same lookup and trimming as the music case, with "My Videos"
                        // added.
                        objRegValue = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                        if (objRegValue != null)
                        {
                            sExclude = objRegValue.ToString();
                        }
                        else
                        {
                            objRegValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                            if (objRegValue != null)
                                sExclude = objRegValue.ToString();
                        }
                        if (!string.IsNullOrEmpty(sExclude) && sExclude.EndsWith("\\"))
                            sExclude = sExclude.TrimEnd('\\');
                        sPersonalPath = sExclude + "\\My Videos";
                        break;
                    case "VistaPictures":
                        // Uses the same lookup and trimming as the music case, with "My Pictures"
                        // added.
                        objRegValue = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                        if (objRegValue != null)
                        {
                            sExclude = objRegValue.ToString();
                        }
                        else
                        {
                            objRegValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Personal");
                            if (objRegValue != null)
                                sExclude = objRegValue.ToString();
                        }
                        if (!string.IsNullOrEmpty(sExclude) && sExclude.EndsWith("\\"))
                            sExclude = sExclude.TrimEnd('\\');
                        sPersonalPath = sExclude + "\\My Pictures";
                        break;
                    case "VistaApplicationData":
                        // This case reads the "Local AppData" value instead of "Personal" and then
                        // adds "Application Data".
                        objRegValue = Util.ReadFromRegistry("HKEY_CURRENT_USER", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Local AppData");
                        if (objRegValue != null)
                        {
                            sExclude = objRegValue.ToString();
                        }
                        else
                        {
                            objRegValue = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders", "Local AppData");
                            if (objRegValue != null)
                                sExclude = objRegValue.ToString();
                        }
                        if (!string.IsNullOrEmpty(sExclude) && sExclude.EndsWith("\\"))
                            sExclude = sExclude.TrimEnd('\\');
                        sPersonalPath = sExclude + "\\Application Data";
                        break;
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.ReadAndLoadDefExData: " + err.Message);
            }
        }



        /// <summary>
        /// Method to save the default excludes
        /// </summary>
        private void SaveDefaultExcludes(ref ListView lstExclude, string sIniKey, bool bFolder)
        {
            try
            {
                // The ini key also serves as the list item's key. If no item has that key, the
                // indexer returns null, the Checked access throws, the exception is traced and
                // nothing is written.
                ListViewItem item = lstExclude.Items[sIniKey];

                if (item.Checked == true)
                {
                    // The check state is stored as the literal strings "True" or "False" under the
                    // ELMERAIDRIVE section of the shared ini file.
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, sIniKey, "True");
                }
                else
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, sIniKey, "False");
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.SaveDefaultExcludes: " + err.Message);
            }
        }
        private void chkProxyAuthenticate_Click(object sender, EventArgs e)
        {
            try
            {
                // The proxy credential fields follow the checkbox. When it is unchecked, both text
                // boxes are also cleared, so any later read of them gets empty strings.
                if (chkProxyAuthenticate.Checked)
                {
                    lblProxyUsername.Enabled = true;
                    lblProxyPassword.Enabled = true;
                    txtProxyUsername.Enabled = true;
                    txtProxyPassword.Enabled = true;
                }
                else
                {
                    lblProxyUsername.Enabled = false;
                    lblProxyPassword.Enabled = false;
                    txtProxyUsername.Enabled = false;
                    txtProxyPassword.Enabled = false;
                    txtProxyUsername.Text = "";
                    txtProxyPassword.Text = "";
                }
            }
            catch (Exception err)
            {
                objUtil.Write_Trace("Error in Preferences.chkProxyAuthenticate_Click: " + err.Message);
            }
        }
        #endregion
    }
}
