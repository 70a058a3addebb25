/*
 * Shows a borderless WinForms dialog in which the user enters an email address, a contact number,
 * an optional ticket number and a message. It sends these as an error report, together with system
 * details and the text of many local log and trace files. The constructor reads folder and file
 * names from the resource dictionary and wires a BackgroundWorker. The Load handler then fills the
 * user name, the prefilled contact fields and the autocomplete lists from INI files. Send
 * validates the form, stores the contact details and starts the worker, whose DoWork builds the
 * report with GetSystemSettings and GetSystemRegionalInfo and posts it through SendReport. The
 * completion handler runs back on the UI thread, merges the entered values into the autocomplete
 * lists, re-enables Send and shows the outcome held in the shared bSuccess field.
 */
namespace BackupTray {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using System.Runtime.InteropServices;
    using System.Web;
    using IDComponent;
    using IDComponent.AppResource;
    using UserControls.Utility;
    using IDComponent.Utility;
    using System.Text;
    using System.IO;
    using IDComponent.Scheduler;
    using System.Collections.Generic;

    /// <summary>
    /// The constructor, the Load handler, the worker and the completion handler share this class's
    /// instance fields, so one instance serves one dialog session.
    /// </summary>
    public class SendErrorReport : System.Windows.Forms.Form {
        /// <summary>
        /// Locale-information type codes for GetLocaleInfo. GetSystemRegionalInfo passes
        /// LOCALE_SDECIMAL by name. It passes the values of LOCALE_ILANGUAGE, LOCALE_SLANGUAGE,
        /// LOCALE_SCOUNTRY, LOCALE_SABBREVCTRYNAME, LOCALE_STHOUSAND, LOCALE_STIMEFORMAT and
        /// LOCALE_SSHORTDATE as literal numbers.
        /// </summary>
        const uint LOCALE_SYSTEM_DEFAULT = 0x0400;
        const uint LOCALE_SDECIMAL = 0x0E;
        public const int LOCALE_ILANGUAGE = 0x0001;
        public const int LOCALE_SLANGUAGE = 0x0002;
        public const int LOCALE_SENGLANGUAGE = 0x1001;

        public const int LOCALE_SABBREVLANGNAME = 0x0003;
        public const int LOCALE_SNATIVELANGNAME = 0x0004;

        public const int LOCALE_STHOUSAND = 0x000F;
        public const int LOCALE_SDATE = 0x001D;
        public const int LOCALE_STIME = 0x001E;
        public const int LOCALE_SSHORTDATE = 0x001F;
        public const int LOCALE_SLONGDATE = 0x0020;
        public const int LOCALE_STIMEFORMAT = 0x1003;

        public const int LOCALE_ICOUNTRY = 0x0005;
        public const int LOCALE_SCOUNTRY = 0x0006;
        public const int LOCALE_SENGCOUNTRY = 0x1002;
        public const int LOCALE_SABBREVCTRYNAME = 0x0007;
        public const int LOCALE_SNATIVECTRYNAME = 0x0008;
        public const int LOCALE_IGEOID = 0x005B;


        /// <summary>
        /// SendErrorReport_MouseDown sends this message and hit-test code so that a press anywhere
        /// on the form is handled as a press on a title bar. This lets the user drag a window that
        /// has no border or caption.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        /// <summary>
        /// Called before SendMessage so the form gives up the mouse capture it took on the button
        /// press, and the system's window-move loop can take the mouse instead.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// GetSystemRegionalInfo uses this only for a "CodePage" request, which fills the report's
        /// language-for-non-Unicode-programs section.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern UInt16 GetSystemDefaultLangID();

        /// <summary>
        /// GetSystemRegionalInfo uses this for every request other than "CodePage", which fills the
        /// report's standards-and-formats section.
        /// </summary>
        [DllImport("Kernel32.dll")]
        static extern UInt16 GetUserDefaultLCID();

        /// <summary>
        /// Writes the requested locale value into the StringBuilder and returns the number of
        /// characters written, including the terminating null, or 0 on failure.
        /// GetSystemRegionalInfo relies on both of these facts.
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetLocaleInfo (uint Locale, uint LCType, [Out] StringBuilder lpLCData, int cchData);

        /// <summary>
        /// Base data folder ending in a backslash. The constructor fills it through FileReadWrite
        /// and falls back to the executable's folder. Most report, INI and profile paths are built
        /// as LOCALPATH + IBCOMMON.
        /// </summary>
        private string LOCALPATH = string.Empty;
        /// <summary>
        /// Second folder, filled in the same call as LOCALPATH and with the same fallback. DoWork
        /// reads the share, disk-image and Exchange VSS trace files from FILEPATHNAME + IBCOMMON
        /// instead of LOCALPATH.
        /// </summary>
        private string FILEPATHNAME =  string.Empty;
        /// <summary>
        /// Product label that btnSend_Click puts at the start of the report subject.
        /// </summary>
        private string strPortable = string.Empty;
        private string strPortablePath = string.Empty;
        /// <summary>
        /// Subfolder under LOCALPATH that holds AutoComp.ini, the profile INI files and most trace
        /// files. The constructor creates it when it is missing.
        /// </summary>
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// INI file names passed to the Util profile helpers. IBWINIDRIVEINI is read from the
        /// shared LOCALPATH + IBCOMMON folder, and IBWINSERVERINI from the per-user subfolder named
        /// by strUserName.
        /// </summary>
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        /// <summary>
        /// File name under IBCOMMON whose full text DoWork attaches, but only for the two App
        /// values checked there.
        /// </summary>
        private string SCHDATAFILE = string.Empty;
        /// <summary>
        /// Set by the Load handler from the profile's UserName entry and empty until then. Every
        /// per-user path and the read-only state of the user name box depend on it, so Load must
        /// run before a report is sent.
        /// </summary>
        private string strUserName = string.Empty;
        /// <summary>
        /// Numeric form of the "Id" resource. DoWork compares it with App.BRIVEDOR_WIN and
        /// App.BRIVEDOR_WIN_CCLEANER to decide whether the schedule data file is attached.
        /// </summary>
        private int IDRIVEAPPLICATION = 0;

        #region Resource
        private System.Resources.ResourceManager resourceManager = BackupTray.Properties.Resources.ResourceManager;
        #endregion

        #region Variable Declaration
        /// <summary>
        /// Runs bgSendErrorReport_DoWork off the UI thread. It is created and wired in the
        /// constructor and started only by btnSend_Click.
        /// </summary>
        private BackgroundWorker bgSendErrorReport;
        /// <summary>
        /// Every catch block in the class logs through Write_Trace on this object. DoWork recreates
        /// it if it is still null.
        /// </summary>
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// Caller marker passed to the constructor. "FromMain", in any case and with surrounding
        /// spaces trimmed, centres the dialog on screen; any other value places it at the
        /// bottom-right corner.
        /// </summary>
        string g_strFrmTrayOrMain = string.Empty;
        /// <summary>
        /// Copy of the user name box taken on the UI thread in btnSend_Click. GetSystemSettings
        /// reads this copy from the worker thread instead of reading the control.
        /// </summary>
        private string strReportUserName = string.Empty;
        #endregion

        #region Constructor
        public SendErrorReport(string strFrmTrayOrMain) {
            try {
                InitializeComponent();
                this.Icon = BackupTray.Properties.Resources.form_icon;
                this.DoubleBuffered = true;

                IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");

                // The "Id" resource must parse as a short. If parsing throws, the empty catch
                // below swallows the exception and every later step of the constructor is skipped,
                // including creating the worker and its handlers.
                IDRIVEAPPLICATION = short.Parse(ResourceDictionary.Resources.GetResource("Id"));
                SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");

                // When the product name, lowercased and with its spaces removed, equals one fixed
                // value, the product name itself becomes the subject label. Otherwise the
                // StrPortable resource is used.
                if (IDComponent.Utility.Util.ProductName.Trim().Replace(" ", "").ToLowerInvariant().Equals("evnoniabackup")) {
                    strPortable = IDComponent.Utility.Util.ProductName;
                }
                else {
                    strPortable = ResourceDictionary.Resources.GetResource("StrPortable");
                }

                strPortablePath = ResourceDictionary.Resources.GetResource("StrPortablePath");

                // Both folders are cleared before the by-ref call, so a value the call does not
                // set stays empty and the fallbacks below apply.
                LOCALPATH = FILEPATHNAME = string.Empty;
                FileReadWrite frw = new FileReadWrite();
                frw.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                if (string.IsNullOrEmpty(LOCALPATH)) {
                    // Fallback path: the executable's folder plus a trailing backslash, in the
                    // form that the LOCALPATH + IBCOMMON concatenations expect.
                    LOCALPATH = System.IO.Path.GetDirectoryName(Application.ExecutablePath) +@"\";
                }

                if (string.IsNullOrEmpty(FILEPATHNAME)) {
                    FILEPATHNAME = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + @"\";
                }

                // The Util object is built only after both folders are final, because it keeps
                // them for its own INI, profile and trace paths.
                objUtil = new IDComponent.Utility.Util(LOCALPATH, FILEPATHNAME);

                g_strFrmTrayOrMain = strFrmTrayOrMain;

                // The folder must exist before AutoComp.ini and the profile files are written in
                // it later.
                if (!Directory.Exists(LOCALPATH + IBCOMMON + @"\"))
                    Directory.CreateDirectory(LOCALPATH + IBCOMMON + @"\");

                // Because RunWorkerAsync is called from a UI event, the completed handler is
                // raised back on the UI thread and may touch controls. DoWork runs on a pool
                // thread and must not touch them.
                bgSendErrorReport = new BackgroundWorker();
                bgSendErrorReport.DoWork += new DoWorkEventHandler(bgSendErrorReport_DoWork);
                bgSendErrorReport.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgSendErrorReport_RunWorkerCompleted);

                // Localization runs last, once InitializeComponent has created every control it
                // renders.
                RerenderWindow();

            }
            catch (System.Exception) {
            }
        }
        #endregion


        #region ReRenderWindow
        /// <summary>
        /// Sets the localized help tooltip, hides the status label and lets LocalizationUtility
        /// localize the form's controls. Calling it again refreshes the texts, but it also hides
        /// any status message that is showing.
        /// </summary>
        public void RerenderWindow() {
            toolTips.SetToolTip(pictHelp, ToolTips.GetLocalizationString("MSG_ONLINE_HELP"));
            lblErrorMessage.Hide();

            LocalizationUtility.RenderControls(this);
        }
        #endregion

        #region DrawRoundedRectangle
        /// <summary>
        /// DrawRoundedRectangle
        /// </summary>
        /// <param name="gfx">Graphics</param>
        /// <param name="Bounds">Bounds of the rectangle</param>
        /// <param name="CornerRadius">Radius of the corners</param>
        /// <param name="DrawPen">The pen</param>
        /// <param name="FillColor">Color of the fill</param>
        private void DrawRoundedRectangle(Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor) {
            // Shrinks the rectangle on every side by the pen width rounded up, so the stroke stays
            // inside the given bounds. For example, OnPaintBackground's (-1,-1,W+1,H+1) drawn with
            // a 1-pixel pen becomes (0,0,W-1,H-1). CornerRadius is used as the width and height of
            // each corner's arc ellipse.
            try {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);

                // This changes the caller's Pen object, which keeps round caps after the method
                // returns.
                DrawPen.EndCap = DrawPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;

                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();

                // Adds four quarter arcs clockwise, starting at the top-left corner (180 degrees)
                // and going on to the top-right, bottom-right and bottom-left. CloseAllFigures
                // then joins them with straight edges into one closed outline.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();

                // The path is filled before it is stroked, so the border lies on top of the fill.
                // With a Transparent fill, whatever was painted underneath stays visible.
                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.DrawRoundedRectangle: " + ex.Message);
            }
        }
        #endregion

        #region OnPaintBackground
        /// <summary>
        /// OnPaintBackground
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaintBackground(PaintEventArgs e) {
            // Replaces the default background painting. It paints a vertical gradient over the
            // client area, then a 1-pixel rounded border around the form, then a 6-pixel band
            // across it.
            try {
                //Shape struct with rounded edges
                Rectangle BigBox = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);
                Rectangle BottomBar = new Rectangle(0, this.Height - 1, this.Width, 1);
                Rectangle LeftBar = new Rectangle(0, 0, 1, this.Height);
                Rectangle TopBar = new Rectangle(0, 0, this.Width, 1);
                Rectangle RightBar = new Rectangle(this.Width - 1, 0, 1, this.Height);




                // A gradient brush cannot be built from an empty rectangle, so the gradient is
                // skipped while the client area has no width or height.
                if (BigBox.Width > 0 && BigBox.Height > 0) //This may not be necessary
                {
                    //Do the gradient
                    LinearGradientBrush TopLinePen = new LinearGradientBrush(BigBox, Color.FromArgb(255, 251, 253, 254), Color.FromArgb(255, 210, 226, 238), LinearGradientMode.Vertical);

                    e.Graphics.FillRectangle(TopLinePen, BigBox);
                }

                //Make border round with rounded edges
                DrawRoundedRectangle(e.Graphics, new Rectangle(-1, -1, this.Width + 1, this.Height + 1), 1, new Pen(Color.FromArgb(120, 150, 166)), Color.Transparent);
                // The band at y = 60 spans the full width, is 6 pixels tall, and is filled and
                // stroked in the same colour. It lies between the title label at y = 27 and the
                // first field label at y = 88.
                Pen BarPen = new Pen(Color.FromArgb(146, 192, 222));
                DrawRoundedRectangle(e.Graphics, new Rectangle(-1, 60, this.Width + 1, 6), 1, BarPen, Color.FromArgb(146, 192, 222));

                // BarPen is disposed only after both DrawRoundedRectangle calls have used it.
                BarPen.Dispose();
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.OnPaintBackground: " + ex.Message);
            }
        }
        #endregion

        #region SendErrorReport_MouseDown
        /// <summary>
        /// This is the standard drag idiom for a borderless window. After capture is released, the
        /// form tells itself that the left button went down on its caption, and the system then
        /// moves the window with the mouse.
        /// </summary>
        private void SendErrorReport_MouseDown(object sender, MouseEventArgs e) {
            try {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_MouseDown: " + ex.Message);
            }
        }
        #endregion

        #region textBox_ContactNo_KeyPress
        /// <summary>
        ///function to accept numbers,+,-,\,/,(,) for textBox_ContactNo                  
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_ContactNo_KeyPress(object sender, KeyPressEventArgs e) {
            // Keeps digits, control characters such as Backspace and Ctrl shortcuts, and the
            // characters ( ) - + / \. Setting Handled to true discards any other typed character,
            // so "+1 (555) 010" is accepted while a letter is dropped.
            try {
                e.Handled = !(Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar) || e.KeyChar == '(' || e.KeyChar == ')' || e.KeyChar == '-' || e.KeyChar == '+' || e.KeyChar == '/' || e.KeyChar == '\\');
            }
            catch (Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.textBox_ContactNo_KeyPress: " + ex.Message);
            }
        }
        #endregion

        #region ValidateMailId
        /// <summary>
        /// used to validate the mailid
        /// </summary>
        ///  <param name="strMailId">mailid</param>
        /// <returns>if true mailid is formatted correctly else false</returns>
        private bool ValidateMailId(string strMailId) {
            int intattindex = 0;
            string sttrsubstr = string.Empty;
            // strMailId must not be null, because this Trim runs before the try block.
            // ValidateLogMail always passes a trimmed control text.
            strMailId = strMailId.Trim();
            try {
                //get the postion of @ symbol
                intattindex = strMailId.IndexOf('@');
                //checks the position of @ is correct.
                if (intattindex <= 0 || strMailId.Contains(",") || strMailId.Contains(":") || strMailId.Contains(";") || strMailId.Contains(@"""") || strMailId.Contains(" ")) {
                    return false;
                }
                string[] strArEmails = strMailId.Split('@');
                if (strArEmails.Length > 2)
                    return false;

                //checks @ is last character
                if ((intattindex + 1) == strMailId.Length) {
                    return false;
                }
                //gets the one next to @ symbol.
                sttrsubstr = strMailId.Substring(intattindex + 1, 1);
                //checks the next[one] to @ symbol is .(pointsymbol).
                if (sttrsubstr == ".") {
                    return false;
                }
                //get the substring next to @ symbol
                sttrsubstr = strMailId.Substring(intattindex + 1);
                //checks point symbol is available or not..
                int intindex = sttrsubstr.IndexOf(".");
                if (intindex == -1) {
                    return false;
                }
                return true;
            }
            catch (Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.ValidateMailId: " + ex.Message);
                return false;
            }
        }
        #endregion

        #region ValidateLogMail
        /// <summary>
        /// This function validate all the controls and returns true if success else false   
        /// </summary>
        ///  <param name="none"></param>        
        /// <returns>if true mailid is formatted correctly else false</returns>
        private bool ValidateLogMail() {
            // The checks run in a fixed order: empty email, malformed email, empty message. The
            // first failure shows its localized text in lblErrorMessage, puts focus on the
            // offending box and returns false. Contact number and ticket number are optional.
            try {
                if (string.IsNullOrEmpty(textBox_EmailId.Text.Trim())) {
                    lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_ENTER_EMAIL");
                    lblErrorMessage.Visible = true;
                    textBox_EmailId.Focus();
                    return false;
                }
                if (!ValidateMailId(textBox_EmailId.Text.Trim())) {
                    lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_VALID_EMAIL");
                    lblErrorMessage.Visible = true;
                    textBox_EmailId.Focus();
                    return false;
                }
                if (string.IsNullOrEmpty(textBox_Message.Text.Trim())) {
                    lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_ENTER_FEED_BACK");
                    lblErrorMessage.Visible = true;
                    textBox_Message.Focus();
                    return false;
                }

                return true;
            }
            catch (Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.ValidateLogMail: " + ex.Message);
                return false;
            }
        }
        #endregion

        #region SendReport
        /// <summary>
        ///  The function SendReport is used to post a error report to console to send an email.
        /// </summary>
        /// <param name="strToEmailId">To email id</param>
        /// <param name="strFromEmailId">from email id</param>
        /// <param name="strSubject">subject to be sent</param>
        /// <param name="strContnet">content/message to be sent</param>        
        /// <returns>True if functions successfully else false</returns>
        private bool SendReport(string strToEmailId, string strFromEmailId, string strSubject, string strContent) {
            // Posts the report as a URL-encoded form to the notify script on the configured
            // server. It returns whatever ExecutePost reports; the server response collected in
            // strResult is not examined.
            string strPostData = string.Empty;
            string strResult = string.Empty;
            string strServerName = string.Empty;
            // The raw "Id" resource string is compared as text below, independently of the
            // IDRIVEAPPLICATION number parsed in the constructor.
            string strAccountId = ResourceDictionary.Resources.GetResource("Id");
            string strEmailScriptName = "/cgi-bin/Notify_unicode?";

            try {
                // Semicolons become commas, so the recipient list uses a single separator before
                // it is encoded.
                strToEmailId = strToEmailId.Replace(";", ",");

                // Builds "EMAIL=...&SUBJECT=...&CONTENT=...&user_email=...". Each value is
                // UrlEncoded, so '&', '=' or '+' inside the log text cannot split or corrupt the
                // form fields.
                strPostData = "EMAIL=" + HttpUtility.UrlEncode(strToEmailId);
                strPostData = strPostData + "&SUBJECT=" + HttpUtility.UrlEncode(strSubject);
                strPostData = strPostData + "&CONTENT=" + HttpUtility.UrlEncode(strContent);
                strPostData = strPostData + "&user_email=" + HttpUtility.UrlEncode(strFromEmailId);
                strServerName = ResourceDictionary.Resources.GetResource("ServerName");
                // With the "Id" resource equal to "1", the script path becomes
                // "/sc/cgi-bin/Notify_unicode?". Any other value keeps "/cgi-bin/Notify_unicode?".
                if (strAccountId == "1") {
                    strEmailScriptName = "/sc" + strEmailScriptName;
                }

                // HttpConnect receives LOCALPATH for both of its folder arguments. The post uses
                // the form content type that matches the encoded body built above.
                IDComponent.Connect.HttpConnect httpCon = new IDComponent.Connect.HttpConnect(LOCALPATH, LOCALPATH);
                if (httpCon.ExecutePost(strServerName, strEmailScriptName, strPostData, false, "POST", ref strResult, "application/x-www-form-urlencoded")) {
                    return true;
                }
                else {
                    return false;
                }
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.SendEmail: " + ex.Message);
                return false;
            }
        }
        #endregion

        #region bgSendErrorReport_RunWorkerCompleted
        /// <summary>
        /// This function gets invoked on completing the conversion process
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bgSendErrorReport_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Runs on the UI thread after DoWork ends, whether it succeeded or not. It first
            // merges the entered email, contact and ticket values into AutoComp.ini and the
            // autocomplete lists, then restores the form state and shows the result.
            try {
                string strTemp = string.Empty;

                #region Email Id
                //Saving email id in AutoComp.INI
                objUtil.ReadFromIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "EmailId", ref strTemp);
                List<string> lstEmailAId = new List<string>(strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                string[] strEmailId = textBox_EmailId.Text.Replace(';', ',').Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string strItem in strEmailId) {
                    if (!lstEmailAId.Contains(strItem))
                    {
                        strTemp = strTemp + "," + strItem;
                    }
                }
                objUtil.WriteIntoIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "EmailId", strTemp.Trim(','));
                textBox_EmailId.Invalidate();
                

                // The autocomplete source is replaced with a new collection built from the merged
                // list, so the entries just sent are suggested at once.
                if (!string.IsNullOrEmpty(strTemp.Trim(','))) {
                    string[] strEmailAddress = strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    //Copied the emailids in AutoCompleteStringCollection object
                    AutoCompleteStringCollection strEmailColl = new AutoCompleteStringCollection();
                    strEmailColl.AddRange(strEmailAddress);
                    textBox_EmailId.AutoCompleteCustomSource = strEmailColl;
                }

                #endregion

                #region Contact Number
                //Saving contact number in AutoComp.INI
                lstEmailAId.Clear();
                strTemp = string.Empty;
                objUtil.ReadFromIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "ContactNo", ref strTemp);
                lstEmailAId = new List<string>(strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                // An empty field never equals a stored entry, since the split dropped empty
                // pieces. The write still happens, but Trim(',') leaves the stored list unchanged.
                if (!lstEmailAId.Contains(textBox_ContactNo.Text)) {
                    strTemp = strTemp + "," + textBox_ContactNo.Text;
                    objUtil.WriteIntoIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "ContactNo", strTemp.Trim(','));
                }
                textBox_ContactNo.Invalidate();

                if (!string.IsNullOrEmpty(strTemp.Trim(','))) {
                    string[] strEmailAddress = strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    //Copied the contact numbers in AutoCompleteStringCollection object
                    AutoCompleteStringCollection strEmailColl = new AutoCompleteStringCollection();
                    strEmailColl.AddRange(strEmailAddress);
                    textBox_ContactNo.AutoCompleteCustomSource = strEmailColl;
                }

                #endregion
                #region Ticket number
                //Saving ticket number in AutoComp.INI
                lstEmailAId.Clear();
                strTemp = string.Empty;
                objUtil.ReadFromIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "TicketNo", ref strTemp);
                lstEmailAId = new List<string>(strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
                // Same merge rule as the contact number: the whole ticket text is one entry, and
                // an empty field leaves the stored list as it was.
                if (!lstEmailAId.Contains(textBox_TicketNo.Text)) {
                    strTemp = strTemp + "," + textBox_TicketNo.Text;
                    objUtil.WriteIntoIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "TicketNo", strTemp.Trim(','));
                }
                textBox_TicketNo.Invalidate();

                if (!string.IsNullOrEmpty(strTemp.Trim(','))) {
                    string[] strEmailAddress = strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    //Copied the ticket numbers in AutoCompleteStringCollection object
                    AutoCompleteStringCollection strEmailColl = new AutoCompleteStringCollection();
                    strEmailColl.AddRange(strEmailAddress);
                    textBox_TicketNo.AutoCompleteCustomSource = strEmailColl;
                }
                #endregion

                lstEmailAId.Clear();
                this.Cursor = System.Windows.Forms.Cursors.Default;

                // Re-enables the button that btnSend_Click disabled, so another report can be
                // sent.
                btnSend.Enabled = true;
                
                string strLabel = string.Empty;
                // Both branches blank each field and then restore its old text, so each box raises
                // two text changes and ends with the same value. Only the localized result message
                // differs between the branches.
                if (bSuccess) {
                    strLabel = LocalizationUtility.GetLocalizationString("MSG_SEND_FEDBK_RPT_SUCC");
                    string strTempEmail = textBox_EmailId.Text;
                    textBox_EmailId.Text = string.Empty;
                    textBox_EmailId.Text = strTempEmail;

                    string strTempMsg = textBox_Message.Text;
                    textBox_Message.Text = string.Empty;
                    textBox_Message.Text = strTempMsg;

                    string strTempTicketNo = textBox_TicketNo.Text;
                    textBox_TicketNo.Text = string.Empty;
                    textBox_TicketNo.Text = strTempTicketNo;

                    string strTempContactNo = textBox_ContactNo.Text;
                    textBox_ContactNo.Text = string.Empty;
                    textBox_ContactNo.Text = strTempContactNo;
                }
                else {
                    strLabel = LocalizationUtility.GetLocalizationString("MSG_SEND_FEDBK_RPT_FAIL");

                    string strTempEmail = textBox_EmailId.Text;
                    textBox_EmailId.Text = string.Empty;
                    textBox_EmailId.Text = strTempEmail;

                    string strTempMsg = textBox_Message.Text;
                    textBox_Message.Text = string.Empty;
                    textBox_Message.Text = strTempMsg;

                    string strTempTicketNo = textBox_TicketNo.Text;
                    textBox_TicketNo.Text = string.Empty;
                    textBox_TicketNo.Text = strTempTicketNo;

                    string strTempContactNo = textBox_ContactNo.Text;
                    textBox_ContactNo.Text = string.Empty;
                    textBox_ContactNo.Text = strTempContactNo;
                }
                // Update repaints the label at once instead of waiting for the next paint cycle.
                lblErrorMessage.Text = strLabel;
                lblErrorMessage.Visible = true;
                lblErrorMessage.Update();
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.bgSendErrorReport_RunWorkerCompleted: " + ex.Message.ToString());
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region bgSendErrorReport_DoWork
        /// <summary>
        /// This function for running in background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        bool bSuccess = false;
        /// <summary>
        /// Builds the whole report on a worker thread and posts it. The outcome goes to the
        /// bSuccess field declared just above, which the completed handler reads on the UI thread.
        /// </summary>
        private void bgSendErrorReport_DoWork(object sender, DoWorkEventArgs e) {
            // Reset first, so that an exception anywhere below leaves the result false.
            bSuccess = false;
            string strMessage = string.Empty;
            string strMessageSend = string.Empty;
            string strSystemSettings = string.Empty;
            string strSubject = string.Empty;
            string strEmailId = string.Empty;
            string strContactNo = string.Empty;
            string strTicketNo = string.Empty;
            string sessionpath = string.Empty;
            string strRemoteTracePath = string.Empty;
            string strBriveDorSyncStatus = string.Empty;
            try {
                // The argument is the four-element array from btnSend_Click, in the order email,
                // contact number, subject, message.
                string[] strInfo = (string[])e.Argument;
                if (objUtil == null) {
                    objUtil = new IDComponent.Utility.Util(LOCALPATH, FILEPATHNAME);
                }
                strEmailId = strInfo[0];
                strContactNo = strInfo[1];
                strSubject = strInfo[2];
                strMessage = strInfo[3];
                // GetSystemSettings returns a template whose {0} and {1} receive the email and
                // contact number. The user's message is appended after formatting, so braces typed
                // in the message never reach string.Format.
                strMessageSend = string.Format(GetSystemSettings(), strEmailId, strContactNo) + '\n' + strMessage;

                //Read the log file
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "SessionFile", ref sessionpath);
                if (System.IO.File.Exists(sessionpath)) {
                    strMessageSend += string.Format("\n\n----------{0}LogFile----------------", IDComponent.Utility.Util.ProductName);
                    strMessageSend += '\n' + objUtil.ReadLogFile(sessionpath, '\n', 20480, 2);
                }

                // Every attachment below follows one pattern: if the file exists, append a dashed
                // header line, then a newline and the text that ReadLogFile returns. Missing files
                // are skipped silently, and the sections keep this fixed order.
                if (System.IO.File.Exists(LOCALPATH + @"\" + IBCOMMON + @"\TraceFile.txt")) {
                    strMessageSend += string.Format("\n\n----------{0}TraceFile1--------------", IDComponent.Utility.Util.ProductName);
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + @"\" + IBCOMMON + @"\TraceFile.txt", '\n', 20480, 2);
                }

                // Per-profile trace file in a subfolder named by the trimmed result of
                // GetCurrentProfilename.
                if (System.IO.File.Exists(LOCALPATH + @"\" + IBCOMMON + @"\" + Util.GetCurrentProfilename().Trim() + @"\Tracefile.txt")) {
                    strMessageSend += string.Format("\n\n----------{0}TraceFile2--------------", IDComponent.Utility.Util.ProductName);
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + @"\" + IBCOMMON + @"\" + Util.GetCurrentProfilename().Trim() + @"\Tracefile.txt", '\n', 20480, 2);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\Remote_Trace.txt")) {
                    strMessageSend += string.Format("\n\n----------RemoteTraceFile--------------");
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\Remote_Trace.txt", '\n', 20480, 2);
                }
                // The schedule data file is read whole with ReadAllText, not through ReadLogFile,
                // and only for the two App values named here.
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + SCHDATAFILE)) {
                    if ((IDRIVEAPPLICATION == (int)App.BRIVEDOR_WIN) || (IDRIVEAPPLICATION == (int)App.BRIVEDOR_WIN_CCLEANER)) {
                        strMessageSend += "\n\n----------ScheduleDataFile--------------";
                        strMessageSend += '\n' + System.IO.File.ReadAllText(LOCALPATH + "\\" + IBCOMMON + @"\" + SCHDATAFILE);
                    }
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\VSSTraceFile.txt")) {
                    strMessageSend += "\n\n----------Open file Backup Trace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\VSSTraceFile.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\TraceLdb.txt")) {
                    strMessageSend += "\n\n----------Listing Trace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\TraceLdb.txt", '\n', 20480, 1);
                }
                // The service trace file name comes from the ServiceTraceFileName resource. It is
                // looked up once for the existence check and again for the read.
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + "\\" + ResourceDictionary.Resources.GetResource("ServiceTraceFileName"))) {
                    strMessageSend += "\n\n----------Service Trace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + "\\" + ResourceDictionary.Resources.GetResource("ServiceTraceFileName"), '\n', 20480, 1);
                }

                // Sync logs are read from the Log folder inside the per-user subfolder, which
                // depends on strUserName having been set by the Load handler.
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\log.txt")) {
                    strMessageSend += "\n\n----------Sync - Log--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\log.txt", '\n', 20480, 2);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\AutoSync_Log.txt")) {
                    strMessageSend += "\n\n----------Sync - AutoSync Log--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\AutoSync_Log.txt", '\n', 20480, 2);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\TrayTrace.txt")) {
                    strMessageSend += "\n\n----------Sync - Tray Trace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\TrayTrace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\WinEvtSeqLog.txt")) {
                    strMessageSend += "\n\n----------Sync - WinEvtSeqLog--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\WinEvtSeqLog.txt", '\n', 20480, 2);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\EventsSequenceLog.txt")) {
                    strMessageSend += "\n\n----------Sync - EventsSequenceLog--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\EventsSequenceLog.txt", '\n', 20480, 2);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\HttpConnection_Log.txt")) {
                    strMessageSend += "\n\n----------Sync - HttpConnection_Log--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + strUserName + @"\Log\HttpConnection_Log.txt", '\n', 20480, 2);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\clusterMailTrace.txt")) {
                    strMessageSend += "\n\n----------Cluster Mail Trace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\clusterMailTrace.txt", '\n', 20480, 2);
                }

                strBriveDorSyncStatus = string.Empty;
                // SyncEnabled is read from the per-user server INI. Exactly "1" reports Enabled;
                // any other value, including a missing one, reports Disabled.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, "Sync", "SyncEnabled", ref strBriveDorSyncStatus);
                if (strBriveDorSyncStatus == "1") {
                    strSystemSettings = "\n\nSync Status: Enabled\n";
                }
                else {
                    strSystemSettings = "\n\nSync Status: Disabled\n";
                }
                strMessageSend += strSystemSettings;

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\ExchangeVSS_Trace.txt")) {
                    strMessageSend += "\n\n----------ExchangeVSSTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\ExchangeVSS_Trace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\ExchBackupTrace.txt")) {
                    strMessageSend += "\n\n----------ExchangeVSSTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\ExchBackupTrace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\SQLBackupTraceFile.txt")) {
                    strMessageSend += "\n\n----------SQLBackupTraceFile--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\SQLBackupTraceFile.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\SQLtrace.txt")) {
                    strMessageSend += "\n\n----------SQLTraceFile--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\SQLtrace.txt", '\n', 20480, 1);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\SQLErrorBackupFile.txt")) {
                    strMessageSend += "\n\n----------SQLBackupErrorFile--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\SQLErrorBackupFile.txt", '\n', 20480, 1);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\IBOracle\LOGS\backup_log.txt")) {
                    strMessageSend += "\n\n----------OracleBackupLog--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\IBOracle\LOGS\backup_log.txt", '\n', 20480, 1);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\Hypervbkptrace.txt")) {
                    strMessageSend += "\n\n----------HyperVTrace1--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + @"Hypervbkptrace.txt", '\n', 20480, 1);
                }

                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\hypervbkp.txt")) {
                    strMessageSend += "\n\n----------HyperVTrace2--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + @"hypervbkp.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\sysbkptracefile.txt")) {
                    strMessageSend += "\n\n----------SystemStateBackupTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + @"sysbkptracefile.txt", '\n', 20480, 1);
                }

                // The share trace and disk-image trace are read from FILEPATHNAME rather than
                // LOCALPATH.
                if(System.IO.File.Exists(FILEPATHNAME + "\\" + IBCOMMON + @"\IBShpTrace.txt")) {
                    strMessageSend += "\n\n----------SystemStateBackupTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + @"\IBShpTrace.txt", '\n', 20480, 1);
                }

                if (System.IO.File.Exists(FILEPATHNAME + "\\" + IBCOMMON + @"\DiskImageTrace.txt")) {
                    strMessageSend += "\n\n----------DiskImageTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + @"\DiskImageTrace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\Disk_trace.txt")) {
                    strMessageSend += "\n\n----------DiskTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + @"Disk_trace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\DiskImageRstCmds.txt")) {
                    strMessageSend += "\n\n----------DiskRestoreCommandsTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\" + @"DiskImageRstCmds.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\IDoffice365trace.txt")) {
                    strMessageSend += "\n\n----------Office365Trace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\IDoffice365trace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(LOCALPATH + "\\" + IBCOMMON + @"\IBORACLE\LOGS\backup_log.txt")) {
                    strMessageSend += "\n\n----------OracleTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(LOCALPATH + "\\" + IBCOMMON + @"\IBORACLE\LOGS\backup_log.txt", '\n', 20480, 1);
                }
                // The VMware traces live beside the executable, in its "bin" and "bin 6.5"
                // subfolders, not under the data folders.
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\bin\vmwarebkptrace.txt")) {
                    strMessageSend += "\n\n----------VMwareBackupTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(System.Windows.Forms.Application.StartupPath + @"\bin\" + @"vmwarebkptrace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\bin 6.5\vmwarebkptrace6.5.txt")) {
                    strMessageSend += "\n\n----------VMware6.5BackupTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(System.Windows.Forms.Application.StartupPath + @"\bin 6.5\" + @"vmwarebkptrace6.5.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\bin\vmwrestoretrace.txt")) {
                    strMessageSend += "\n\n----------VMwareRestoreTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(System.Windows.Forms.Application.StartupPath + @"\bin\" + @"vmwrestoretrace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\bin 6.5\vmwrestoretrace6.5.txt")) {
                    strMessageSend += "\n\n----------VMware6.5RestoreTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(System.Windows.Forms.Application.StartupPath + @"\bin 6.5\" + @"vmwrestoretrace6.5.txt", '\n', 20480, 1);
                }

                if (System.IO.File.Exists(FILEPATHNAME + "\\" + IBCOMMON + @"\VSS_exchangetrace.txt")) {
                    strMessageSend += "\n\n----------VSS_ExchangeTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + @"\VSS_exchangetrace.txt", '\n', 20480, 1);
                }
                if (System.IO.File.Exists(FILEPATHNAME + "\\" + IBCOMMON + @"\VSS_exchangeerrortrace.txt")) {
                    strMessageSend += "\n\n----------VSS_ExchangeErrorTrace--------------";
                    strMessageSend += '\n' + objUtil.ReadLogFile(FILEPATHNAME + "\\" + IBCOMMON + @"\VSS_exchangeerrortrace.txt", '\n', 20480, 1);
                }

                //Formats
                strMessageSend += "\nStandards and format details:";
                // Standards-and-formats details for the user default locale. The section header is
                // always written, even when the details come back empty.
                strSystemSettings = GetSystemRegionalInfo("Regional");
                if (!string.IsNullOrEmpty(strSystemSettings.Trim())) {
                    strMessageSend += '\n' + strSystemSettings;
                }

                //Location
                strMessageSend += "\n\nLanguage for non-Unicode programs:";
                // The same details for the system default language, under the non-Unicode language
                // header.
                strSystemSettings = GetSystemRegionalInfo("CodePage");
                if (!string.IsNullOrEmpty(strSystemSettings.Trim())) {
                    strMessageSend += '\n' + strSystemSettings;
                }

                //Release date
                strMessageSend += "\n\n\nRelease Date : " + IDComponent.Utility.Util.GetReleaseDate();
                // The result of the post becomes the outcome shown by the completed handler. The
                // report goes to a fixed support address, with the user's address as the sender
                // field.
                bSuccess = SendReport("support@backupvendor.example", strEmailId, strSubject, strMessageSend);
            }
            catch (System.Exception ex) {
                // A failure is only logged. bSuccess stays false, and the completed handler still
                // runs and shows the failure message.
                objUtil.Write_Trace("Error in SendErrorReport.bgSendErrorReport_DoWork: " + ex.Message.ToString());
            }
        }
        #endregion

        #region btnSend_Click
        /// <summary>
        /// This provides trap sending the report 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, EventArgs e) {
            // Validates the fields, builds the subject, switches the form into its sending state,
            // saves the contact details and starts the worker. The form stays in the sending state
            // until the completed handler undoes it.
            try {
                string strSubject = string.Empty;
                lblErrorMessage.Visible = false;
                if (!ValidateLogMail()) {
                    return;
                }
                // With no ticket the subject is "<label> Windows error report". With ticket 123 it
                // becomes "<label> Windows error report [#123]".
                if (string.IsNullOrEmpty(textBox_TicketNo.Text.Trim())) {
                    strSubject = strPortable + " Windows error report";
                }
                else {
                    strSubject = strPortable + " Windows error report [#" + textBox_TicketNo.Text.Trim() + "]";
                }

                // The element order must match the indexes that DoWork reads: 0 email, 1 contact,
                // 2 subject, 3 message.
                string[] param = { textBox_EmailId.Text.Trim(), textBox_ContactNo.Text.Trim(), strSubject, textBox_Message.Text.Trim() };

                // The wait cursor, the sending message and the disabled button remain until
                // bgSendErrorReport_RunWorkerCompleted restores them.
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                lblErrorMessage.Text = LocalizationUtility.GetLocalizationString("MSG_SEND_FEDBK_RPT");
                lblErrorMessage.Visible = true;
                btnSend.Enabled = false;

                // Saved to the per-user server INI before the send, so that the Load handler can
                // prefill both fields next time even if the send fails.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "EmailSendErrRep", textBox_EmailId.Text.Trim());
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ContactNoSendErrRep", textBox_ContactNo.Text.Trim());

                // GetSystemSettings runs on the worker thread, so the user name is copied here on
                // the UI thread first.
                strReportUserName = textBox_UserName.Text.Trim();
                // RunWorkerAsync throws InvalidOperationException while the worker is busy. The
                // button disabled above prevents a second start from this form.
                bgSendErrorReport.RunWorkerAsync(param);
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.btnSend_Click: " + ex.Message.ToString());
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region GetSystemRegionalInfo
        /// <summary>
        /// GetSystemRegionalInfo
        /// </summary>
        /// <param name="sInfoType">type of information</param>
        /// <returns>returns the Regional or CODE PAGE information</returns>
        private string GetSystemRegionalInfo(string sInfoType) {
            // Returns several lines of locale details for the user default locale, or for the
            // system default language when sInfoType is "CodePage" in any case. Fields that cannot
            // be read are omitted, and any exception yields an empty string.
            try {
                UInt16 uiLanguageNo = 0;
                string strRegionalInfo = string.Empty;

                if (sInfoType.ToLowerInvariant() == "CodePage".ToLowerInvariant()) {
                    uiLanguageNo = GetSystemDefaultLangID();
                }
                else {
                    uiLanguageNo = GetUserDefaultLCID();
                }

                // One 256-character buffer is reused for every query. Each result is cut to the
                // length GetLocaleInfo reports, so leftovers from a longer earlier value are never
                // shown.
                StringBuilder str = new StringBuilder(256);
                // n counts the terminating null, so Substring(0, n - 1) keeps just the text. For
                // example, n = 5 keeps 4 characters. When n is 0 the call failed and the line is
                // left out.
                int n = GetLocaleInfo((uint)uiLanguageNo, 0x01, str, str.Capacity);

                if (n > 0) {
                    strRegionalInfo = strRegionalInfo + "Locale ID: " + str.ToString().Substring(0, n - 1) + '\n';
                }
                n = GetLocaleInfo((uint)uiLanguageNo, 0x06, str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "Country: " + str.ToString().Substring(0, n - 1) + "  ";
                n = GetLocaleInfo((uint)uiLanguageNo, 0x07, str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "(" + str.ToString().Substring(0, n - 1) + ")" + '\n';
                n = GetLocaleInfo((uint)uiLanguageNo, 0x02, str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "Language: " + str.ToString().Substring(0, n - 1) + '\n';
                n = GetLocaleInfo((uint)uiLanguageNo, LOCALE_SDECIMAL, str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "Decimal: " + str.ToString().Substring(0, n - 1) + '\n';
                n = GetLocaleInfo((uint)uiLanguageNo, 0x0F, str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "Thousands: " + str.ToString().Substring(0, n - 1) + '\n';
                n = GetLocaleInfo((uint)uiLanguageNo, 0x1003 , str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "Time Format: " + str.ToString().Substring(0, n - 1) + '\n';
                n = GetLocaleInfo((uint)uiLanguageNo, 0x1f , str, str.Capacity);
                if (n > 0)
                    strRegionalInfo = strRegionalInfo + "Short Date: " + str.ToString().Substring(0, n - 1);

                return strRegionalInfo;
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.GetSystemRegionalInfo: " + ex.Message);
                return string.Empty;
            }
        }
        #endregion

        #region GetSystemSettings
        /// <summary>
        /// GetSystemSettings
        /// </summary>
        /// <param name="none"></param>
        /// <returns>system settings information</returns>
        private string GetSystemSettings() {
            // Builds the report header as a format template: product and version, operating
            // system, .NET, browser, computer, profile, proxy, user name, CPU throttle and storage
            // figures. It ends with {0} and {1} placeholders for the email and contact number. Any
            // failure returns an empty string.
            string strIEVersion = string.Empty;
            string strOSversion = string.Empty;
            string strOSarchitecture = string.Empty;
            string strOSLevel = string.Empty;
            string strAppVersion = string.Empty;
            string strSystemSettings = string.Empty;
            string strTotalQuota = string.Empty;
            string strUsedSpace = string.Empty;
            string strSubAccount = string.Empty;
            string strBriveDorSyncStatus = string.Empty;
            object oReadFromRegistry = null;
            try {


                strAppVersion = Util.GetAppVersion();
                //get IE version from the registry

                oReadFromRegistry = IDComponent.Utility.Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Internet Explorer", "Version");
                // The browser version is looked up under HKEY_LOCAL_MACHINE first and under
                // HKEY_CURRENT_USER only if that gives nothing. It stays empty if neither has it.
                if (oReadFromRegistry != null) {
                    strIEVersion = oReadFromRegistry.ToString();
                }
                else {
                    oReadFromRegistry = IDComponent.Utility.Util.ReadFromRegistry("HKEY_CURRENT_USER", @"SOFTWARE\Microsoft\Internet Explorer", "Version");
                    if (oReadFromRegistry != null) {
                        strIEVersion = oReadFromRegistry.ToString();
                    }
                }

                // An empty operating system name is shown as "?" so the line keeps its shape.
                strOSLevel = IDComponent.Utility.Util.GetOperatingSystem();
                if (string.IsNullOrEmpty(strOSLevel)) {
                    strOSLevel = "?";
                }


                // For example, an architecture value of 64 gives "64 Bit".
                strOSarchitecture = System.Convert.ToString(Util.getOSArchitecture()).Trim() + " Bit";
                strOSversion = Environment.OSVersion.Version.ToString().Trim();

                // Quota, used space and sub-account flag are read from the per-user server INI,
                // which depends on strUserName.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "TQUOTA", ref strTotalQuota);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref strUsedSpace);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref strSubAccount);
                // An empty quota or used-space value becomes "0" before conversion. A non-numeric
                // value makes Convert.ToInt64 throw, and then the whole method returns an empty
                // string.
                if (string.IsNullOrEmpty(strTotalQuota)) {
                    strTotalQuota = "0";
                }
                strTotalQuota = Util.FormatSize(Convert.ToInt64(strTotalQuota));
                if (string.IsNullOrEmpty(strUsedSpace)) {
                    strUsedSpace = "0";
                }
                strUsedSpace = Util.FormatSize(Convert.ToInt64(strUsedSpace));



                strSystemSettings = "<<< Feedback from " + IDComponent.Utility.Util.ProductName + " - version: " + strAppVersion + ">>>\n";
                strSystemSettings += "Operating system:  " + strOSLevel + " " + strOSarchitecture + " - version: " + strOSversion + '\n';
                // The .NET line has its own empty catch, so a failure there drops only that line
                // and not the whole header.
                try {
                    strSystemSettings += ".Net version Installed:  " + IDComponent.Utility.Util.GeDotNetVersion() + '\n';
                }
                catch {
                }
                strSystemSettings += "Browser: Internet Explorer version  " + strIEVersion + '\n';
                strSystemSettings += "Computer Name: " + objUtil.GetCompName(strUserName) + '\n';


                // The profile name comes from CurrentUser(LOCALPATH). If that is empty,
                // GetCurrentProfilename is used, and if that is empty too, the Windows user name.
                strBriveDorSyncStatus = IDComponent.Utility.Util.CurrentUser(LOCALPATH);
                if (string.IsNullOrEmpty(strBriveDorSyncStatus)) {
                    strBriveDorSyncStatus = IDComponent.Utility.Util.GetCurrentProfilename();
                    if (string.IsNullOrEmpty(strBriveDorSyncStatus)) {
                        strBriveDorSyncStatus = Environment.UserName;
                    }
                }

                string strProxy = objUtil.GetProxyStatus() ? "Yes" : "No";
                strSystemSettings += "Profile Name: " + strBriveDorSyncStatus + '\n';
                strSystemSettings += "Proxy server: " + strProxy + '\n';

                // A "[D]" suffix marks the user name when either the entered name is a dedup
                // server user or the dedup server flag is set.
                if (UtilDedup.Instance.IsDedupServerUser(strReportUserName) || UtilDedup.Instance.IsDedupServer) {
                    strSystemSettings += string.Format("{0} Username", IDComponent.Utility.Util.ProductName) + ": " + strReportUserName + "[D]\n";
                }
                else {
                    strSystemSettings += string.Format("{0} Username", IDComponent.Utility.Util.ProductName) + ": " + strReportUserName + '\n';
                }
                strSystemSettings += string.Format("CPU Throttle : {0}%", objUtil.GetCPUThrottleValue()) + '\n';

                // The total quota line is left out when SUBACC is "true" in any case. Used space
                // is always shown.
                if (strSubAccount.ToLowerInvariant() != "true") {
                    strSystemSettings += "Total Quota: " + strTotalQuota + '\n';
                }
                strSystemSettings += "Used space: " + strUsedSpace + '\n';

                // These two placeholders are filled by string.Format in DoWork. Any other literal
                // brace added to this template would also be read as a format item there.
                strSystemSettings += "E-mail address: {0}\n";
                strSystemSettings += "Contact phone number: {1}\n";
                strSystemSettings += "Technical issues/comments/suggestions:";

                strSystemSettings += '\n';

                return strSystemSettings;
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.GetSystemSettings: " + ex.Message);
                return string.Empty;
            }
        }
        #endregion

        #region pic_Close_Click
        /// <summary>
        /// Closes the dialog. There is no other close path, because the form has no control box or
        /// border.
        /// </summary>
        private void pic_Close_Click(object sender, EventArgs e) {
            try {
                this.Close();
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.pic_Close_Click: " + ex.Message);
            }
        }
        #endregion

        #region SendErrorReport_Load
        /// <summary>
        /// Sets the user-name label, positions the dialog, prefills the user name, email and
        /// contact fields from the profile INI files, and loads the three autocomplete lists from
        /// AutoComp.ini.
        /// </summary>
        private void SendErrorReport_Load(object sender, EventArgs e) {
            string emailid = string.Empty;
            try {
                lblUserName.Text = string.Format(LocalizationUtility.GetLocalizationString("MSG_IB_USRNAME"), IDComponent.Utility.Util.ProductName);
               

                // The width and height are those of the 597 x 486 borderless form. On a 1920 x
                // 1040 working area, "FromMain" gives Left 661 and Top 277. Otherwise the form
                // goes 10 pixels in from the bottom-right corner, at Left 1313 and Top 544.
                if (g_strFrmTrayOrMain.Trim().ToLowerInvariant() == "FromMain".ToLowerInvariant()) {
                    this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
                    this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;
                    
                    // Lets pending messages, including the move just made, be processed before the
                    // profile reads below.
                    Application.DoEvents();
                }
                else {
                    this.Left = Screen.PrimaryScreen.WorkingArea.Right - this.Width - 10;
                    this.Top = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 10;
                }


                // strUserName is set here and used by every per-user path afterwards, including
                // those in DoWork and GetSystemSettings.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                this.textBox_UserName.Text = strUserName;
                emailid = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailUserName", ref emailid);

                // An EmailUserName entry containing '@' wins and is shown as the email. Only
                // otherwise are the email and contact number saved by the last send restored, so
                // the contact field is prefilled only on this branch.
                if (!string.IsNullOrEmpty(emailid) && emailid.Contains("@")) {
                    textBox_EmailId.Text = emailid;
                }
                else {
                    emailid = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "EmailSendErrRep", ref emailid);
                    if (!string.IsNullOrEmpty(emailid)) {
                        textBox_EmailId.Text = emailid;
                    }
                    emailid = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ContactNoSendErrRep", ref emailid);
                    if (!string.IsNullOrEmpty(emailid)) {
                        textBox_ContactNo.Text = emailid;
                    }
                }


                //Copy email id from the ini file
                string strTemp = string.Empty;
                // Each of the three lists is a comma-separated value under the SendErrReport
                // section of AutoComp.ini. An absent or empty value leaves that box without
                // suggestions.
                objUtil.ReadFromIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "EmailId", ref strTemp);
                if (!string.IsNullOrEmpty(strTemp)) {
                    string[] strEmailAddress = strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                    //Copied the emailids in AutoCompleteStringCollection object
                    AutoCompleteStringCollection strEmailColl = new AutoCompleteStringCollection();
                    strEmailColl.AddRange(strEmailAddress);
                    textBox_EmailId.AutoCompleteCustomSource = strEmailColl;
                }



                strTemp = string.Empty;
                objUtil.ReadFromIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "ContactNo", ref strTemp);
                if (!string.IsNullOrEmpty(strTemp)) {
                    string[] strEmailAddress = strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    AutoCompleteStringCollection strEmailColl = new AutoCompleteStringCollection();
                    strEmailColl.AddRange(strEmailAddress);
                    textBox_ContactNo.AutoCompleteCustomSource = strEmailColl;
                }

                strTemp = string.Empty;
                objUtil.ReadFromIni(LOCALPATH + IBCOMMON + @"\", "AutoComp.ini", "SendErrReport", "TicketNo", ref strTemp);
                if (!string.IsNullOrEmpty(strTemp)) {
                    string[] strEmailAddress = strTemp.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    AutoCompleteStringCollection strEmailColl = new AutoCompleteStringCollection();
                    strEmailColl.AddRange(strEmailAddress);
                    textBox_TicketNo.AutoCompleteCustomSource = strEmailColl;
                }

              
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_Load: " + ex.Message);
            }
        }
        #endregion

        #region textBox_UserName_KeyDown
        /// <summary>
        /// User can't edit the user name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textBox_UserName_KeyDown(object sender, KeyEventArgs e) {
            // Once a user name has been read from the profile, every key press in the box is
            // suppressed, so the name cannot be typed over. The box stays editable only when no
            // name is stored.
            try {
                if (!string.IsNullOrEmpty(strUserName)) //first time user shouldn't edit the user name
                    e.SuppressKeyPress = true;
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.textBox_UserName_KeyDown: " + ex.Message);
            }
        }
        #endregion

        #region Controls
        #region pic_Close_MouseHover
        /// <summary>
        /// Sets the localized tooltip for the close picture each time the mouse hovers over it.
        /// </summary>
        private void pic_Close_MouseHover(object sender, EventArgs e) {
            try {
                toolTips.SetToolTip(pic_Close, ToolTips.GetLocalizationString("TT_CLOSE"));
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.pic_Close_MouseHover: " + ex.Message);
            }
        }
        #endregion

        #region SendErrorReport_Move
        /// <summary>
        /// This is a user defined function.
        /// To avoid lag while moving the form around.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendErrorReport_Move(object sender, EventArgs e) {
            // Pumps pending messages on every Move event, so the form repaints while it is being
            // dragged.
            try {
                System.Windows.Forms.Application.DoEvents();
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.SendErrorReport_Move: " + ex.Message);
            }
        }
        #endregion
        #endregion

        #region pictHelp_Click
        /// <summary>
        /// Opens HelpURL followed by the SendErrorReportHelpLink resource, but only when both are
        /// non-empty. Otherwise the click does nothing.
        /// </summary>
        private void pictHelp_Click(object sender, EventArgs e) {
            try {
                if ((!string.IsNullOrEmpty(ResourceDictionary.Resources.GetResource("SendErrorReportHelpLink"))) && (!string.IsNullOrEmpty(IDComponent.Utility.Util.HelpURL))) {
                    IDComponent.Utility.Util.OpenLink(IDComponent.Utility.Util.HelpURL + ResourceDictionary.Resources.GetResource("SendErrorReportHelpLink"));
                }
            }
            catch (System.Exception ex) {
                objUtil.Write_Trace("Error in SendErrorReport.pictHelp_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The help icon swaps images by state: pressed on mouse down, hover on mouse hover, and
        /// normal on mouse up and mouse leave. Any error is ignored.
        /// </summary>
        private void pictHelp_MouseDown(object sender, MouseEventArgs e) {
            try {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_clk;
            }
            catch {
            }
        }

        private void pictHelp_MouseUp(object sender, MouseEventArgs e) {
            try {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            }
            catch {
            }
        }

        private void pictHelp_MouseHover(object sender, EventArgs e) {
            try {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_ovr;
            }
            catch {
            }
        }

        private void pictHelp_MouseLeave(object sender, EventArgs e) {
            try {
                pictHelp.Image = BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            }
            catch {
            }
        }
        #endregion



        #region Dispose
        /// <summary>
        /// Disposes the designer container when called with disposing true. The base Form disposes
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupTray.SendErrorReport));
            this.lblErrorMessage = new System.Windows.Forms.Label();
            this.lblMessage_ser = new System.Windows.Forms.Label();
            this.lblTicketNo = new System.Windows.Forms.Label();
            this.lblContactNo = new System.Windows.Forms.Label();
            this.textBox_EmailId = new System.Windows.Forms.TextBox();
            this.Menu_Empty = new System.Windows.Forms.ContextMenuStrip();
            this.lblEmailId = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.pic_Close = new System.Windows.Forms.PictureBox();
            this.btnSend = new UserControls.CustomButton();
            this.textBox_Message = new System.Windows.Forms.TextBox();
            this.textBox_TicketNo = new System.Windows.Forms.TextBox();
            this.textBox_ContactNo = new System.Windows.Forms.TextBox();
            this.textBox_UserName = new System.Windows.Forms.TextBox();
            this.lblMessageTitle = new System.Windows.Forms.Label();
            this.toolTips = new System.Windows.Forms.ToolTip();
            this.pictHelp = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // lblErrorMessage
            // 
            this.lblErrorMessage.AutoSize = true;
            this.lblErrorMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblErrorMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.lblErrorMessage.Location = new System.Drawing.Point(30, 453);
            this.lblErrorMessage.Name = "lblErrorMessage";
            this.lblErrorMessage.Size = new System.Drawing.Size(62, 15);
            this.lblErrorMessage.TabIndex = 72;
            this.lblErrorMessage.Text = "Sending...";
            this.lblErrorMessage.Visible = false;
            // 
            // lblMessage_ser
            // 
            this.lblMessage_ser.AutoSize = true;
            this.lblMessage_ser.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage_ser.Location = new System.Drawing.Point(31, 300);
            this.lblMessage_ser.Name = "lblMessage_ser";
            this.lblMessage_ser.Size = new System.Drawing.Size(58, 15);
            this.lblMessage_ser.TabIndex = 71;
            this.lblMessage_ser.Text = "Message";
            // 
            // lblTicketNo
            // 
            this.lblTicketNo.AutoSize = true;
            this.lblTicketNo.BackColor = System.Drawing.Color.Transparent;
            this.lblTicketNo.Location = new System.Drawing.Point(31, 247);
            this.lblTicketNo.Name = "lblTicketNo";
            this.lblTicketNo.Size = new System.Drawing.Size(230, 15);
            this.lblTicketNo.TabIndex = 70;
            this.lblTicketNo.Text = "Trouble ticket number (if created already)";
            // 
            // lblContactNo
            // 
            this.lblContactNo.AutoSize = true;
            this.lblContactNo.BackColor = System.Drawing.Color.Transparent;
            this.lblContactNo.Location = new System.Drawing.Point(31, 194);
            this.lblContactNo.Name = "lblContactNo";
            this.lblContactNo.Size = new System.Drawing.Size(68, 15);
            this.lblContactNo.TabIndex = 69;
            this.lblContactNo.Text = "Contact No";
            // 
            // textBox_EmailId
            // 
            this.textBox_EmailId.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBox_EmailId.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBox_EmailId.ContextMenuStrip = this.Menu_Empty;
            this.textBox_EmailId.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_EmailId.Location = new System.Drawing.Point(33, 160);
            this.textBox_EmailId.MaxLength = 64;
            this.textBox_EmailId.Name = "textBox_EmailId";
            this.textBox_EmailId.Size = new System.Drawing.Size(534, 21);
            this.textBox_EmailId.TabIndex = 60;
            // 
            // Menu_Empty
            // 
            this.Menu_Empty.Name = "Menu_Empty";
            this.Menu_Empty.Size = new System.Drawing.Size(61, 4);
            // 
            // lblEmailId
            // 
            this.lblEmailId.AutoSize = true;
            this.lblEmailId.BackColor = System.Drawing.Color.Transparent;
            this.lblEmailId.Location = new System.Drawing.Point(31, 141);
            this.lblEmailId.Name = "lblEmailId";
            this.lblEmailId.Size = new System.Drawing.Size(88, 15);
            this.lblEmailId.TabIndex = 68;
            this.lblEmailId.Text = "Email address";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            this.lblUserName.Location = new System.Drawing.Point(31, 88);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(111, 15);
            this.lblUserName.TabIndex = 67;
            this.lblUserName.Text = "ElmeRa username";
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = System.Drawing.Color.Transparent;
            this.pic_Close.Image = global::BackupTray.Properties.Resources.ide_ico_miniclose;
            this.pic_Close.Location = new System.Drawing.Point(568, 15);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new System.Drawing.Size(16, 16);
            this.pic_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Close.TabIndex = 66;
            this.pic_Close.TabStop = false;
            this.pic_Close.Click += new System.EventHandler(this.pic_Close_Click);
            this.pic_Close.MouseHover += new System.EventHandler(this.pic_Close_MouseHover);
            // 
            // btnSend
            // 
            this.btnSend.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSend.BackColor = System.Drawing.Color.Transparent;
            this.btnSend.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSend.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(213)))), ((int)(((byte)(228)))), ((int)(((byte)(239)))));
            this.btnSend.FlatAppearance.BorderSize = 0;
            this.btnSend.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSend.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSend.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSend.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSend.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSend.Location = new System.Drawing.Point(485, 441);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 26);
            this.btnSend.TabIndex = 64;
            this.btnSend.Text = "&Send";
            this.btnSend.UseVisualStyleBackColor = false;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // textBox_Message
            // 
            this.textBox_Message.ContextMenuStrip = this.Menu_Empty;
            this.textBox_Message.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_Message.Location = new System.Drawing.Point(33, 319);
            this.textBox_Message.Multiline = true;
            this.textBox_Message.Name = "textBox_Message";
            this.textBox_Message.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox_Message.Size = new System.Drawing.Size(534, 116);
            this.textBox_Message.TabIndex = 63;
            // 
            // textBox_TicketNo
            // 
            this.textBox_TicketNo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBox_TicketNo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBox_TicketNo.ContextMenuStrip = this.Menu_Empty;
            this.textBox_TicketNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_TicketNo.Location = new System.Drawing.Point(33, 266);
            this.textBox_TicketNo.MaxLength = 64;
            this.textBox_TicketNo.Name = "textBox_TicketNo";
            this.textBox_TicketNo.Size = new System.Drawing.Size(534, 21);
            this.textBox_TicketNo.TabIndex = 62;
            // 
            // textBox_ContactNo
            // 
            this.textBox_ContactNo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textBox_ContactNo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBox_ContactNo.ContextMenuStrip = this.Menu_Empty;
            this.textBox_ContactNo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_ContactNo.Location = new System.Drawing.Point(33, 213);
            this.textBox_ContactNo.MaxLength = 64;
            this.textBox_ContactNo.Name = "textBox_ContactNo";
            this.textBox_ContactNo.Size = new System.Drawing.Size(534, 21);
            this.textBox_ContactNo.TabIndex = 61;
            this.textBox_ContactNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_ContactNo_KeyPress);
            // 
            // textBox_UserName
            // 
            this.textBox_UserName.ContextMenuStrip = this.Menu_Empty;
            this.textBox_UserName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_UserName.Location = new System.Drawing.Point(33, 107);
            this.textBox_UserName.MaxLength = 255;
            this.textBox_UserName.Name = "textBox_UserName";
            this.textBox_UserName.Size = new System.Drawing.Size(534, 21);
            this.textBox_UserName.TabIndex = 59;
            this.textBox_UserName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_UserName_KeyDown);
            // 
            // lblMessageTitle
            // 
            this.lblMessageTitle.AutoSize = true;
            this.lblMessageTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMessageTitle.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMessageTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lblMessageTitle.Location = new System.Drawing.Point(30, 27);
            this.lblMessageTitle.Name = "lblMessageTitle";
            this.lblMessageTitle.Size = new System.Drawing.Size(140, 19);
            this.lblMessageTitle.TabIndex = 65;
            this.lblMessageTitle.Text = "Send error report";
            // 
            // toolTips
            // 
            this.toolTips.ShowAlways = true;
            // 
            // pictHelp
            // 
            this.pictHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictHelp.Image = global::BackupTray.Properties.Resources.ide_ico_helpsm_nor;
            this.pictHelp.Location = new System.Drawing.Point(548, 15);
            this.pictHelp.Name = "pictHelp";
            this.pictHelp.Size = new System.Drawing.Size(16, 16);
            this.pictHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictHelp.TabIndex = 74;
            this.pictHelp.TabStop = false;
            this.pictHelp.Click += new System.EventHandler(this.pictHelp_Click);
            this.pictHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // SendErrorReport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(597, 486);
            this.ControlBox = false;
            this.Controls.Add(this.pictHelp);
            this.Controls.Add(this.lblErrorMessage);
            this.Controls.Add(this.lblMessage_ser);
            this.Controls.Add(this.lblTicketNo);
            this.Controls.Add(this.lblContactNo);
            this.Controls.Add(this.lblEmailId);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.pic_Close);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.textBox_Message);
            this.Controls.Add(this.textBox_TicketNo);
            this.Controls.Add(this.textBox_ContactNo);
            this.Controls.Add(this.textBox_UserName);
            this.Controls.Add(this.lblMessageTitle);
            this.Controls.Add(this.textBox_EmailId);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendErrorReport";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SendErrorReport";
            this.Load += new System.EventHandler(this.SendErrorReport_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SendErrorReport_MouseDown);
            this.Move += new System.EventHandler(this.SendErrorReport_Move);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Designer container passed to Dispose. InitializeComponent as shown never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblErrorMessage;
        private System.Windows.Forms.Label lblMessage_ser;
        private System.Windows.Forms.Label lblTicketNo;
        private System.Windows.Forms.Label lblContactNo;
        private System.Windows.Forms.TextBox textBox_EmailId;
        private System.Windows.Forms.Label lblEmailId;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.PictureBox pic_Close;
        private System.Windows.Forms.TextBox textBox_Message;
        private System.Windows.Forms.TextBox textBox_TicketNo;
        private System.Windows.Forms.TextBox textBox_ContactNo;
        private System.Windows.Forms.TextBox textBox_UserName;
        private System.Windows.Forms.Label lblMessageTitle;
        private System.Windows.Forms.ToolTip toolTips;
        /// <summary>
        /// Assigned to the text boxes in place of their default context menu. It has no items.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip Menu_Empty;
        private System.Windows.Forms.PictureBox pictHelp;
        /// <summary>
        /// Disabled by btnSend_Click for the duration of a send and re-enabled in the completed
        /// handler.
        /// </summary>
        private UserControls.CustomButton btnSend;
        #endregion

    }
}
