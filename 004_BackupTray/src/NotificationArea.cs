/*
 * Shows a borderless popup that reports a user's storage use and a notification fetched from a
 * server. InitialPanelSettings sets the user label and calls GetQuotaValue, which reads total and
 * used space from profile ini files into a label and a percentage bar. It then posts the user name
 * and password to a server script and parses the XML reply into title, message, images and a
 * button link. It also resizes the layout to fit the text. GetQuotaValue must run first because it
 * fills the local paths and the Util instance that the HTTP call and every trace depend on. Custom
 * painting draws a gradient and thin borders, and a mouse press on the form lets the user drag it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.Utility;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Net;
using IDComponent.Connect;
using System.IO;
using System.Xml;
using System.Web;
using System.Diagnostics;
using UserControls.Utility;


namespace BackupTray
{
    /// <summary>
    /// A true return from InitialPanelSettings means every label, image and the link were taken
    /// from the server reply and the form height was fitted to them; false leaves the designer
    /// content in place.
    /// </summary>
    public class NotificationArea : System.Windows.Forms.Form
    {
        #region Declarations
        //Global variables
        private string LOCALPATH = string.Empty;
        /// <summary>
        /// Filled together with LOCALPATH by GetQuotaValue through GetLocalandAppDataPath;
        /// HttpConnect and the Util instance are built from both, so they must be set before the
        /// server call.
        /// </summary>
        private string FILEPATHNAME = string.Empty;
        /// <summary>
        /// This and the three names below are resource strings loaded in the constructor;
        /// GetQuotaValue joins LOCALPATH, IBCOMMON and the user name into a profile folder and
        /// passes the others to ReadUserProfile.
        /// </summary>
        private string IBCOMMON = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string IBACKUPIDRIVE = string.Empty;

        /// <summary>
        /// Resource "Id"; the value "1" switches InitialPanelSettings to the ServerName resource
        /// and the /sc/ script path.
        /// </summary>
        private string APP_ID = string.Empty;

        /// <summary>
        /// Taken from the reply's Button_LINK element and read only by pictSubscribe_Click.
        /// </summary>
        private string strBtnClkLink = string.Empty;

        /// <summary>
        /// Created in GetQuotaValue rather than in the constructor; the catch blocks write their
        /// traces through it.
        /// </summary>
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// Windows message for a left press in the non-client area; sent with HT_CAPTION as
        /// hit-test value, it makes a press count as one on the title bar.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        /// <summary>
        /// XML element names used by InitialPanelSettings; message1 takes its value from a desc
        /// attribute, the rest from element text.
        /// </summary>
        private const string NOTIFY_MESSAGE1 = "message1";
        private const string NOTIFY_TITLE = "TITLE";
        private const string NOTIFY_LHS_IMG = "LHS_IMG";
        private const string NOTIFY_BTN_IMG = "Button_IMG";
        private const string NOTIFY_BTN_LNK = "Button_LINK";
        private const string NOTIFY_RESULT = "result";

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("User32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetForegroundWindow(int hWnd);

        [DllImportAttribute("user32.dll")]
        public static extern bool ReleaseCapture();


        #endregion


        #region Constructor
        /// <summary>
        /// Loads resource names and sets painting styles only; quota and server content wait for
        /// InitialPanelSettings.
        /// </summary>
        public NotificationArea()
        {
            try
            {
                InitializeComponent();

                this.Icon = Properties.Resources.form_icon;

                IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                IBACKUPIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
                IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
                APP_ID = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");
                FormBorderStyle = FormBorderStyle.None;

                // Prevent flicker, enable double buffering
                this.DoubleBuffered = true;
                // ResizeRedraw repaints the whole surface after a resize so the gradient is
                // rescaled instead of only newly exposed strips being drawn.
                this.SetStyle(ControlStyles.ResizeRedraw, true);
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                // With UserPaint and AllPaintingInWmPaint the background is painted in the
                // WM_PAINT pass, so OnPaintBackground and the rest of the paint land in one
                // buffered frame.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);

                //Render controls
                UserControls.Utility.LocalizationUtility.RenderControls(this);
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Tray - Error in NotificationArea, Reason: " + exp.ToString());
            }
        }
        #endregion

        #region Custom methods
        /// <summary>
        /// Fills the client area with a vertical gradient from near-white at the top to pale blue
        /// at the bottom, then draws a one-pixel outline.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            try
            {
                Rectangle gradientBounds = new Rectangle(0, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

                LinearGradientBrush b1 = new LinearGradientBrush(gradientBounds, Color.FromArgb(255, 251, 253, 254), Color.FromArgb(255, 210, 226, 238), LinearGradientMode.Vertical);

                // Draw the gradient
                if (gradientBounds.Width > 0 && gradientBounds.Height > 0)
                {
                    e.Graphics.FillRectangle(b1, gradientBounds);
                }

                /// Draw equally-sized border around the perimeter
                Rectangle boundsClosed = new Rectangle(-1, -1, this.Width + 1, this.Height + 1);

                // The rectangle starts at -1,-1 and is one pixel larger; DrawRoundedRectangle
                // shrinks it by the pen width, 1 here, to 0,0,Width-1,Height-1, so the line falls
                // on the outermost pixels.
                Pen ClosedPen = new Pen(Color.FromArgb(120, 150, 166));
                DrawRoundedRectangle(e.Graphics, boundsClosed, 1, ClosedPen, Color.Transparent);
                ClosedPen.Dispose();
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.OnPaintBackground: " + exp.Message);
            }
        }

        /// <summary>
        /// Shrinks Bounds by the pen width rounded up on every side, then builds a closed path of
        /// four corner arcs. CornerRadius is passed as each arc's width and height, so it is the
        /// corner ellipse's diameter; with 1 the corners are practically square.
        /// </summary>
        private void DrawRoundedRectangle(System.Drawing.Graphics gfx, Rectangle Bounds, int CornerRadius, Pen DrawPen, Color FillColor)
        {
            try
            {
                // Fix edges for antialiasing
                int romOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = Rectangle.Inflate(Bounds, -romOffset, -romOffset);

                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;

                GraphicsPath gfxPath = new GraphicsPath();
                // Arcs run clockwise from top-left (180°) through top-right, bottom-right and
                // bottom-left; CloseAllFigures joins them with the straight edges.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();

                /// Fill and draw the path
                gfx.FillPath(new SolidBrush(FillColor), gfxPath);
                // Both callers fill with Color.Transparent, so the gradient underneath stays
                // visible and only the outline shows.
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.DrawRoundedRectangle: " + exp.Message);
            }
        }

        /// <summary>
        /// Initial settings for the panel
        /// </summary>
        public bool InitialPanelSettings(string strUserName, string strPassword)
        {
            #region Variables

            string strDescValue = String.Empty;
            // Maps element name to value from the reply; the checks after parsing decide from its
            // contents whether the notification can be shown.
            Dictionary<string, string> dict = new Dictionary<string, string>();

            #endregion

            try
            {
                // Set before GetQuotaValue because that method builds the profile folder path from
                // this label's text.
                lblUnameTitle.Text = strUserName.Trim();
                GetQuotaValue();

                #region Get values from the server.

                string strOuputPath = string.Empty;
                string strURLPath = string.Empty;
                try
                {
                    HttpConnect objHttp = new HttpConnect(LOCALPATH, FILEPATHNAME);
                    if (APP_ID == "1")
                    {
                        strURLPath = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServerName");
                    }
                    else
                    {
                        strURLPath = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServerAddress");
                    }

                    string strCGIUrl = "/cgi-bin/get_desktop_notification.cgi";
                    if (APP_ID == "1")
                    {
                        strCGIUrl = "/sc/cgi-bin/get_desktop_notification.cgi";
                    }
                    
                    // Credentials are URL-encoded into a form body; when ExecutePost returns true,
                    // strOuputPath, passed by ref, holds the reply that is parsed as XML below.
                    if (objHttp.ExecutePost(strURLPath, strCGIUrl, "username=" + HttpUtility.UrlEncode(strUserName) + "&password=" + HttpUtility.UrlEncode(strPassword), false, "POST", ref strOuputPath, "application/x-www-form-urlencoded"))
                    {
                        #region Reading XML Output

                        using (StringReader sreader = new StringReader(strOuputPath))
                        {
                            using (XmlTextReader xreader = new XmlTextReader(sreader))
                            {
                                // A null resolver keeps the reader from fetching external DTDs or
                                // entities named in the reply.
                                xreader.XmlResolver = null;
                                while (xreader.Read())
                                {
                                    if (xreader.IsStartElement())
                                    {
                                        switch (xreader.Name)
                                        {
                                            case NOTIFY_MESSAGE1:
                                                strDescValue = xreader.GetAttribute("desc");
                                                // Dictionary.Add throws on a name already present,
                                                // so a reply repeating an element ends in the inner
                                                // catch and a false return.
                                                dict.Add(xreader.Name, strDescValue);
                                                break;

                                            default:
                                                // Elements whose text is empty or whitespace are not
                                                // stored, so they count as missing in the checks
                                                // below.
                                                string strValue = xreader.ReadString();
                                                if (!string.IsNullOrEmpty(strValue.Trim()))
                                                {
                                                    dict.Add(xreader.Name, strValue);
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        objUtil.Write_Trace("Error in NotificationArea.InitialPanelSettings: Script returned false value");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in NotificationArea.InitialPanelSettings: " + ex.Message);
                    return false;
                }
                #endregion

                string strResVal = string.Empty;
                if (!dict.TryGetValue(NOTIFY_RESULT, out strResVal))
                {
                    return false;
                }

                // The result is compared after trimming and lowercasing, so " Failure " also
                // rejects. The lookups below need result plus five more keys; if any is absent the
                // indexer throws KeyNotFoundException, which the outer catch turns into false.
                if (strResVal.Trim().ToLowerInvariant() == "failure" || dict.Count < 5)
                {
                    return false;
                }

                // Each image URL is probed with a HEAD request; if the probe fails the designer's
                // default picture stays. WaitOnLoad is true on both boxes, so setting
                // ImageLocation loads the image before the next line.
                if (IsRemoteImageExist(dict[NOTIFY_LHS_IMG]))
                {
                    pictUpgradeIcon.ImageLocation = dict[NOTIFY_LHS_IMG];
                }
                if (IsRemoteImageExist(dict[NOTIFY_BTN_IMG]))
                {
                    pictSubscribe.ImageLocation = dict[NOTIFY_BTN_IMG];
                }
                strBtnClkLink = dict[NOTIFY_BTN_LNK];
                lblMsgTitle.Text = dict[NOTIFY_TITLE];
                lblMsgDetails.Text = dict[NOTIFY_MESSAGE1];
                // Title and details labels AutoSize within 280 px, so long text wraps and grows
                // taller. Each element below is placed under the previous: title bottom 46 gives
                // details top 59; an 18-px details label puts the button at 100; a 70-px button
                // gives panel height 175; panel top 66 then makes the form 281 high.
                lblMsgDetails.Top = lblMsgTitle.Bottom + 13;
                pictSubscribe.Top = lblMsgDetails.Bottom + 23;
                pnl_Notification.Height = pictSubscribe.Bottom + 5;
                this.Height = pnl_Notification.Bottom + 40;

                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in NotificationArea.InitialPanelSettings: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// To check whether remote image exists
        /// </summary>
        public bool IsRemoteImageExist(string uriToImage)
        {
            // Create and the cast sit outside the try, so a malformed or non-HTTP address throws
            // to the caller; InitialPanelSettings catches it in its outer catch and returns false.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uriToImage);
            // HEAD fetches headers only, so the image body is not downloaded here as well as by
            // the PictureBox.
            httpWebRequest.Method = "HEAD";
            try
            {
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    // Only 200 counts; GetResponse raises WebException for error statuses, which
                    // the catch also turns into false.
                    if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                        return true;
                    else
                        return false;
                }
            }
            catch (WebException)
            {
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Reads total quota from the BRIVEDOR ini and used space from the SERVER ini in the user's
        /// profile folder. A missing value counts as 0. Sets the label and a 0-100 percentage on
        /// the bar.
        /// </summary>
        private void GetQuotaValue()
        {
            string strValue;
            string strETotalQuota;

            int iQuotaUsed = 0;
            double dUsedSpace = 0.0;

            FileReadWrite objFile = new FileReadWrite();
            try
            {
                objFile.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);
                objUtil = new Util(LOCALPATH, FILEPATHNAME);

                strETotalQuota = string.Empty;
                strETotalQuota = objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + lblUnameTitle.Text.Trim() + @"\", IBWINIDRIVEINI, IBACKUPIDRIVE, "STOTALQUOTA", ref strETotalQuota);
                if (string.IsNullOrEmpty(strETotalQuota))
                {
                    strETotalQuota = "0";
                }
                strValue = string.Empty;
                strValue = objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + lblUnameTitle.Text.Trim() + @"\", IBWINSERVERINI, IBACKUPIDRIVE, "SUSEDSPACE", ref strValue);
                if (string.IsNullOrEmpty(strValue))
                {
                    strValue = "0";
                }


                // Used space times 100 divided by the total gives a percentage truncated toward
                // zero: used 450 of 5000 gives 45000 / 5000 = 9; 4999 of 5000 gives 99.98, shown
                // as 99.
                dUsedSpace = (Convert.ToDouble(strValue) * 100);

                #region Calculate display for eStatus

                double temp = dUsedSpace / Convert.ToDouble(strETotalQuota);
                iQuotaUsed = (int)(temp);

                // Convert.ToInt64 accepts only whole-number text; a value such as "450.5" throws
                // here, the catch logs it and the bar keeps its previous value.
                lblQuota.Text = string.Format(LocalizationUtility.GetLocalizationString("MSG_OF_USED"), Util.FormatSize(Convert.ToInt64(strValue)), Util.FormatSize(Convert.ToInt64(strETotalQuota)));
                #endregion

                // Clamped to the bar's 0–100 range; used 6000 of 5000 gives 120, shown as 100.
                if (iQuotaUsed > 100)
                {
                    iQuotaUsed = 100;
                }
                else if (iQuotaUsed < 0)
                {
                    iQuotaUsed = 0;
                }

                prgs_Quota.Value = iQuotaUsed;
                prgs_Quota.ProgressText = iQuotaUsed.ToString() + "%";

            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.GetQuotaValue: " + exp.Message);
            }
        }
        #endregion

        #region Event handler

        private void NotificationArea_Load(object sender, EventArgs e)
        {
            try
            {
                pict_Logo.Image = Properties.Resources.preference_logo;
                // Places the form 10 px inside the bottom-right corner of the primary screen's
                // working area, which excludes the taskbar. Load fires on first show, so it uses
                // the height InitialPanelSettings set if that call came first.
                this.Left = Screen.PrimaryScreen.WorkingArea.Right - this.Width - 10;
                this.Top = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height - 10;
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.NotificationArea_Load: " + exp.Message);
                // Any failure while loading closes the popup rather than showing it half set up.
                this.Close();
            }
        }

        private void pnl_Notification_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                /// Draw equally-sized border around the perimeter
                Rectangle boundsClosed = new Rectangle(-1, -1, pnl_Notification.Width + 1, pnl_Notification.Height + 1);

                Pen ClosedPen = new Pen(Color.FromArgb(223, 183, 183));
                DrawRoundedRectangle(g, boundsClosed, 1, ClosedPen, Color.Transparent);
                ClosedPen.Dispose();
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.pnl_Notification_Paint: " + exp.Message);
            }
        }

        private void NotificationArea_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Releasing capture ends the mouse capture taken on the press; the caption
                // hit-test message then starts Windows' own move loop, so dragging the bare form
                // moves it. Presses on child controls do not reach this handler.
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.NotificationArea_MouseDown: " + exp.Message);
            }
        }
        private void pic_Close_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception exp)
            {
                objUtil.Write_Trace("Error in NotificationArea.pic_Close_Click: " + exp.Message);
            }
        }

        private void pictSubscribe_Click(object sender, EventArgs e)
        {
            try
            {
                Uri linkUri;
                // Only absolute http or https links are opened; an empty, relative or other-scheme
                // link makes the click do nothing, and any error from opening is swallowed.
                if (Uri.TryCreate(strBtnClkLink, UriKind.Absolute, out linkUri)
                    && (linkUri.Scheme == Uri.UriSchemeHttp || linkUri.Scheme == Uri.UriSchemeHttps))
                {
                    IDComponent.Utility.Util.OpenLink(linkUri.AbsoluteUri);
                }
            }
            catch 
            {
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer container; Dispose releases it when set, before the base form disposes its
        /// child controls.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private PictureBox pict_Logo;
        private PictureBox pic_Close;
        private Label lblQuota;
        private Label lblUnameTitle;
        private Panel pnl_Notification;
        private PictureBox pictUpgradeIcon;
        private Label lblMsgDetails;
        private Label lblMsgTitle;
        private PictureBox pictSubscribe;
        public UserControls.ProgressBar prgs_Quota;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control at fixed design positions inside SuspendLayout/ResumeLayout so
        /// layout runs once at the end. The panel holds the icon, title, details and button whose
        /// vertical positions InitialPanelSettings recomputes.
        /// </summary>
        private void InitializeComponent()
        {
            this.pict_Logo = new PictureBox();
            this.pic_Close = new PictureBox();
            this.lblQuota = new Label();
            this.lblUnameTitle = new Label();
            this.pnl_Notification = new Panel();
            this.pictSubscribe = new PictureBox();
            this.lblMsgDetails = new Label();
            this.lblMsgTitle = new Label();
            this.pictUpgradeIcon = new PictureBox();
            this.prgs_Quota = new UserControls.ProgressBar();
            ((ISupportInitialize)(this.pict_Logo)).BeginInit();
            ((ISupportInitialize)(this.pic_Close)).BeginInit();
            this.pnl_Notification.SuspendLayout();
            ((ISupportInitialize)(this.pictSubscribe)).BeginInit();
            ((ISupportInitialize)(this.pictUpgradeIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // pict_Logo
            // 
            this.pict_Logo.BackColor = Color.Transparent;
            this.pict_Logo.Image = Properties.Resources.ide_pref_logo;
            this.pict_Logo.Location = new Point(20, 11);
            this.pict_Logo.Name = "pict_Logo";
            this.pict_Logo.Size = new Size(91, 36);
            this.pict_Logo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pict_Logo.TabIndex = 43;
            this.pict_Logo.TabStop = false;
            // 
            // pic_Close
            // 
            this.pic_Close.BackColor = Color.Transparent;
            this.pic_Close.Image = Properties.Resources.ide_pic_Close;
            this.pic_Close.Location = new Point(432, 10);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new Size(9, 10);
            this.pic_Close.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pic_Close.TabIndex = 42;
            this.pic_Close.TabStop = false;
            this.pic_Close.Click += new EventHandler(this.pic_Close_Click);
            // 
            // lblQuota
            // 
            this.lblQuota.BackColor = Color.Transparent;
            this.lblQuota.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblQuota.Location = new Point(166, 35);
            this.lblQuota.Name = "lblQuota";
            this.lblQuota.Size = new Size(198, 15);
            this.lblQuota.TabIndex = 40;
            this.lblQuota.Text = "450.25 MB of 5 GB";
            this.lblQuota.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblUnameTitle
            // 
            this.lblUnameTitle.BackColor = Color.Transparent;
            this.lblUnameTitle.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblUnameTitle.Location = new Point(153, 6);
            this.lblUnameTitle.Name = "lblUnameTitle";
            this.lblUnameTitle.Size = new Size(268, 18);
            this.lblUnameTitle.TabIndex = 39;
            this.lblUnameTitle.Text = "user@mail.example";
            this.lblUnameTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // pnl_Notification
            // 
            this.pnl_Notification.BackColor = Color.FromArgb(253, 236, 236);
            this.pnl_Notification.Controls.Add(this.pictSubscribe);
            this.pnl_Notification.Controls.Add(this.lblMsgDetails);
            this.pnl_Notification.Controls.Add(this.lblMsgTitle);
            this.pnl_Notification.Controls.Add(this.pictUpgradeIcon);
            this.pnl_Notification.Location = new Point(12, 66);
            this.pnl_Notification.Name = "pnl_Notification";
            this.pnl_Notification.Size = new Size(430, 200);
            this.pnl_Notification.TabIndex = 44;
            this.pnl_Notification.Paint += new PaintEventHandler(this.pnl_Notification_Paint);
            // 
            // pictSubscribe
            // 
            this.pictSubscribe.Cursor = Cursors.Hand;
            this.pictSubscribe.Image = Properties.Resources.id_dektopAlert_btn;
            this.pictSubscribe.Location = new Point(128, 105);
            this.pictSubscribe.Name = "pictSubscribe";
            this.pictSubscribe.Size = new Size(298, 70);
            this.pictSubscribe.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictSubscribe.TabIndex = 50;
            this.pictSubscribe.TabStop = false;
            this.pictSubscribe.WaitOnLoad = true;
            this.pictSubscribe.Click += new EventHandler(this.pictSubscribe_Click);
            // 
            // lblMsgDetails
            // 
            this.lblMsgDetails.AutoSize = true;
            this.lblMsgDetails.BackColor = Color.Transparent;
            this.lblMsgDetails.Font = new Font("Arial", 14.5F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsgDetails.ForeColor = Color.FromArgb(45, 80, 104);
            this.lblMsgDetails.Location = new Point(130, 62);
            this.lblMsgDetails.MaximumSize = new Size(280, 0);
            this.lblMsgDetails.Name = "lblMsgDetails";
            this.lblMsgDetails.Size = new Size(90, 18);
            this.lblMsgDetails.TabIndex = 48;
            this.lblMsgDetails.Text = "Description";
            // 
            // lblMsgTitle
            // 
            this.lblMsgTitle.AutoSize = true;
            this.lblMsgTitle.BackColor = Color.Transparent;
            this.lblMsgTitle.Font = new Font("Arial", 23F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsgTitle.ForeColor = Color.FromArgb(125, 25, 25);
            this.lblMsgTitle.Location = new Point(130, 20);
            this.lblMsgTitle.MaximumSize = new Size(280, 0);
            this.lblMsgTitle.Name = "lblMsgTitle";
            this.lblMsgTitle.Size = new Size(54, 26);
            this.lblMsgTitle.TabIndex = 47;
            this.lblMsgTitle.Text = "Title";
            // 
            // pictUpgradeIcon
            // 
            this.pictUpgradeIcon.Image = Properties.Resources.id_dektopAlert_icoDefault;
            this.pictUpgradeIcon.Location = new Point(5, 5);
            this.pictUpgradeIcon.Name = "pictUpgradeIcon";
            this.pictUpgradeIcon.Size = new Size(120, 182);
            this.pictUpgradeIcon.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictUpgradeIcon.TabIndex = 44;
            this.pictUpgradeIcon.TabStop = false;
            this.pictUpgradeIcon.WaitOnLoad = true;
            // 
            // prgs_Quota
            // 
            this.prgs_Quota.BackColor = Color.Transparent;
            this.prgs_Quota.Cursor = Cursors.Default;
            this.prgs_Quota.Font = new Font("Arial", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.prgs_Quota.Location = new Point(370, 32);
            this.prgs_Quota.Name = "prgs_Quota";
            this.prgs_Quota.ProgressText = "0%";
            this.prgs_Quota.ProgressTextLocation = new Point(21, 2);
            this.prgs_Quota.RedEnd = true;
            this.prgs_Quota.Size = new Size(70, 18);
            this.prgs_Quota.StartColor = Color.FromArgb(0, 211, 40);
            this.prgs_Quota.TabIndex = 45;
            // 
            // NotificationArea
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.ClientSize = new Size(452, 300);
            this.ControlBox = false;
            this.Controls.Add(this.prgs_Quota);
            this.Controls.Add(this.pnl_Notification);
            this.Controls.Add(this.pict_Logo);
            this.Controls.Add(this.pic_Close);
            this.Controls.Add(this.lblQuota);
            this.Controls.Add(this.lblUnameTitle);
            this.DoubleBuffered = true;
            this.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationArea";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "NotificationArea";
            this.Load += new EventHandler(this.NotificationArea_Load);
            this.MouseDown += new MouseEventHandler(this.NotificationArea_MouseDown);
            ((ISupportInitialize)(this.pict_Logo)).EndInit();
            ((ISupportInitialize)(this.pic_Close)).EndInit();
            this.pnl_Notification.ResumeLayout(false);
            this.pnl_Notification.PerformLayout();
            ((ISupportInitialize)(this.pictSubscribe)).EndInit();
            ((ISupportInitialize)(this.pictUpgradeIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
