/*
 * A borderless wait screen that shows one of four identical-looking panels, chosen by
 * Globals.Wait_GraphicPanel, and animates its top and bottom messages. On load it stacks the
 * panels at the origin, shows the chosen one, and starts two timers. timer2 polls
 * Globals.WaitIsActive once a second and tears the form down when it turns false. tPleaseWait,
 * created in showPleaseWaitMessage, reveals the message words one at a time every 500 ms and
 * copies Globals.CurrentFileProcessing into every "current file" label. The X button sets
 * Globals.CloseWaitMessage and closes the form directly.
 */
using FluentFTP;
using Microsoft.Win32;
using Renci.SshNet;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace PriroNia;

public class PleaseWait : Form
{
    /// <summary>
    /// Created in showPleaseWaitMessage with components as its container, so the Dispose override
    /// releases it with the designer timers. It is null until Load has run.
    /// </summary>
    private Timer? tPleaseWait;
    /// <summary>
    /// The top message split on single spaces, rebuilt on every tick. An empty message still yields
    /// one empty word, so the reveal cycle never sees a zero length.
    /// </summary>
    private string[] pleaseWaitTop = Array.Empty<string>();
    /// <summary>
    /// How many top words the next tick shows. It runs from 1 to word count + 1, and the last value
    /// produces one blank frame before it restarts at 1.
    /// </summary>
    private int PleaseWaitTopPosition;
    private string[] pleaseWaitBottom = Array.Empty<string>();
    private int PleaseWaitBottomPosition;
    /// <summary>
    /// Seconds counted by timer1_Tick; it drives the panel rotation and wraps to 0 at 35.
    /// </summary>
    private int InitialWaitBanner;

    /// <summary>
    /// Owns timer1, timer2 and tPleaseWait, so disposing it stops and releases all three.
    /// </summary>
    private IContainer components = null!;
    private Button? button1;
    private Panel? pnlStars;
    private Panel? pnlPleaseWaitMessage1;
    private Panel? panel14;
    private Label? label46a;
    private PictureBox? pictureBox12;
    private Label? lblPleaseWaitMessageTop1;
    private Label? lblPleaseWaitMessageBottom1;
    private Button? btnCloseWaitMsg;
    private Label? lblPleaseWaitMessageTop2;
    private Label? lblPleaseWaitMessageBottom2;
    private Label? lblPleaseWaitMessageFile2;
    private Label? label46b;
    private Panel? pnlPleaseWaitMessage2;
    /// <summary>
    /// A 1000 ms timer for the panel rotation in timer1_Tick. Nothing in the shown code enables it.
    /// </summary>
    private Timer? timer1;
    private Panel? pnlPleaseWaitMessage3;
    private Panel? panel3;
    private Label? lblPleaseWaitMessageFile3;
    private Label? label46c;
    private Label? lblPleaseWaitMessageTop3;
    private Label? lblPleaseWaitMessageBottom3;
    /// <summary>
    /// A 1000 ms watchdog enabled in PleaseWait_Load; its tick closes the form once the wait flag
    /// clears.
    /// </summary>
    private Timer? timer2;
    private Panel? pnlPleaseWaitMessage4;
    private Panel? panel2;
    private Label? lblPleaseWaitMessageFile4;
    private Label? label46d;
    private PictureBox? pictureBox5;
    private Label? lblPleaseWaitMessageTop4;
    private Label? lblPleaseWaitMessageBottom4;
    private PictureBox? pictureBox10;
    private PictureBox? pictureBox2;
    private Label? lblPleaseWaitMessageFile1;
    public Action? Worker { get; set; }
    /// <summary>
    /// tmpTopMsgA collects the words shown this tick and is cleared after each tick. Before the
    /// first tick it holds the top message read when the form was constructed.
    /// </summary>
    private String plzWaitMsgTop = String.Empty, tmpTopMsgA = Globals.PleaseWaitTopMessage;
    private String plzWaitMsgBottom = String.Empty, tmpBottomMsgA = Globals.PleaseWaitBottomMessage;

    public PleaseWait()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The panels are designed off to the side at x = 1140 in smaller sizes. Here they are moved to
    /// (0,0) at full size, and all are hidden so that only the panel matching the string is shown.
    /// An unrecognised value leaves every panel hidden.
    /// </summary>
    private void PleaseWait_Load(System.Object? sender, System.EventArgs e)
    {
        pnlPleaseWaitMessage1!.Location = new Point(0, 0);
        pnlPleaseWaitMessage2!.Location = new Point(0, 0);
        pnlPleaseWaitMessage3!.Location = new Point(0, 0);
        pnlPleaseWaitMessage4!.Location = new Point(0, 0);

        pnlPleaseWaitMessage1.Size = new Size(1060, 620);
        pnlPleaseWaitMessage2.Size = new Size(1060, 620);
        pnlPleaseWaitMessage3.Size = new Size(1060, 620);
        pnlPleaseWaitMessage4.Size = new Size(1060, 620);

        pnlPleaseWaitMessage1.Visible = false;
        pnlPleaseWaitMessage2.Visible = false;
        pnlPleaseWaitMessage3.Visible = false;
        pnlPleaseWaitMessage4.Visible = false;

        if(Globals.Wait_GraphicPanel == "UPLOADS")
        {
            pnlPleaseWaitMessage3.Visible = true;
        }
        if(Globals.Wait_GraphicPanel == "DOWNLOADS")
        {
            pnlPleaseWaitMessage4.Visible = true;
        }
        if(Globals.Wait_GraphicPanel == "ITSOFTWARE")
        {
            pnlPleaseWaitMessage1.Visible = true;
        }
        if(Globals.Wait_GraphicPanel == "ITCOMMANDS")
        {
            pnlPleaseWaitMessage2.Visible = true;
        }

        // Starts the WaitIsActive poll before the animation timer exists. Its first tick comes
        // 1000 ms later, after showPleaseWaitMessage has created tPleaseWait, which the tick
        // dereferences.
        timer2!.Enabled = true;
        showPleaseWaitMessage();
    }

    /// <summary>
    /// Resets both reveal positions to 1 and shows the full messages first. A new tPleaseWait is
    /// created on each call, so calling this again adds another ticking timer.
    /// </summary>
    private void showPleaseWaitMessage()
    {
        plzWaitMsgTop = Globals.PleaseWaitTopMessage;
        plzWaitMsgBottom = Globals.PleaseWaitBottomMessage;
        PleaseWaitTopPosition = 1;
        PleaseWaitBottomPosition = 1;

        lblPleaseWaitMessageTop1!.Text = plzWaitMsgTop;
        lblPleaseWaitMessageTop2!.Text = plzWaitMsgTop;
        lblPleaseWaitMessageTop3!.Text = plzWaitMsgTop;
        lblPleaseWaitMessageTop4!.Text = plzWaitMsgTop;

        lblPleaseWaitMessageBottom1!.Text = plzWaitMsgBottom;
        lblPleaseWaitMessageBottom2!.Text = plzWaitMsgBottom;
        lblPleaseWaitMessageBottom3!.Text = plzWaitMsgBottom;
        lblPleaseWaitMessageBottom4!.Text = plzWaitMsgBottom;

        this.WindowState = FormWindowState.Normal;
        this.BringToFront();
        this.Focus();
        pnlPleaseWaitMessage1!.BringToFront();
        btnCloseWaitMsg!.BringToFront();
        btnCloseWaitMsg.Location = new Point(971, 36);

        this.Refresh();

        tPleaseWait = new Timer(components)
        {
            Interval = 500
        };
        tPleaseWait.Tick += tPleaseWait_Tick;
        tPleaseWait.Enabled = true;

    }

    /// <summary>
    /// The file labels are refreshed each tick so progress written into
    /// Globals.CurrentFileProcessing by other code appears within 500 ms.
    /// </summary>
    private void tPleaseWait_Tick(System.Object? sender, System.EventArgs e)
    {
        pleaseWaitTop = plzWaitMsgTop.Split(' ');
        int wordCnt = pleaseWaitTop.Length;
        pleaseWaitBottom = plzWaitMsgBottom.Split(' ');
        wordCnt = pleaseWaitBottom.Length;

        lblPleaseWaitMessageFile1!.Text = Globals.CurrentFileProcessing;
        lblPleaseWaitMessageFile2!.Text = Globals.CurrentFileProcessing;
        lblPleaseWaitMessageFile3!.Text = Globals.CurrentFileProcessing;
        lblPleaseWaitMessageFile4!.Text = Globals.CurrentFileProcessing;
        lblPleaseWaitMessageFile1.Refresh();
        lblPleaseWaitMessageFile2.Refresh();
        lblPleaseWaitMessageFile3.Refresh();
        lblPleaseWaitMessageFile4.Refresh();

        String[] s = new String[pleaseWaitTop.Length];
        // Appends the first PleaseWaitTopPosition words. With three words the labels show "w0 ",
        // then "w0 w1 ", then "w0 w1 w2 ". At position 4, which is length + 1, the first pass sets
        // the position to 0, which ends the loop before an out-of-range index is read.
        for(Int32 x = 0; x < PleaseWaitTopPosition; x++)
        {
            s[x] = pleaseWaitTop[x].Trim();
            tmpTopMsgA = tmpTopMsgA + s[x].ToString() + " ";
            if(PleaseWaitTopPosition == pleaseWaitTop.Length + 1)
            {
                PleaseWaitTopPosition = 0;
            }
        }
        // Position 0 means the full message was just shown. The line is blanked for one tick and
        // the cycle restarts at one word.
        if(PleaseWaitTopPosition == 0)
        {
            tmpTopMsgA = String.Empty;
            lblPleaseWaitMessageTop1!.Text = String.Empty;
            lblPleaseWaitMessageTop2!.Text = String.Empty;
            lblPleaseWaitMessageTop3!.Text = String.Empty;
            lblPleaseWaitMessageTop4!.Text = String.Empty;
            PleaseWaitTopPosition++;
        }
        else
        {
            String tmpTopMsgB = tmpTopMsgA;
            tmpTopMsgA = String.Empty;
            lblPleaseWaitMessageTop1!.Text = tmpTopMsgB;
            lblPleaseWaitMessageTop2!.Text = tmpTopMsgB;
            lblPleaseWaitMessageTop3!.Text = tmpTopMsgB;
            lblPleaseWaitMessageTop4!.Text = tmpTopMsgB;
            PleaseWaitTopPosition++;
        }

        String[] t = new String[pleaseWaitBottom.Length];
        // Same reveal cycle as the top line, but the bottom message keeps its own word count and
        // position, so the two lines wrap independently.
        for(Int32 x = 0; x < PleaseWaitBottomPosition; x++)
        {
            t[x] = pleaseWaitBottom[x].Trim();
            tmpBottomMsgA = tmpBottomMsgA + t[x].ToString() + " ";
            if(PleaseWaitBottomPosition == pleaseWaitBottom.Length + 1)
            {
                PleaseWaitBottomPosition = 0;
            }
        }
        if(PleaseWaitBottomPosition == 0)
        {
            tmpBottomMsgA = String.Empty;
            lblPleaseWaitMessageBottom1!.Text = String.Empty;
            lblPleaseWaitMessageBottom2!.Text = String.Empty;
            lblPleaseWaitMessageBottom3!.Text = String.Empty;
            lblPleaseWaitMessageBottom4!.Text = String.Empty;
            PleaseWaitBottomPosition++;
        }
        else
        {
            String tmpBottomMsgB = tmpBottomMsgA;
            tmpBottomMsgA = String.Empty;
            lblPleaseWaitMessageBottom1!.Text = tmpBottomMsgB;
            lblPleaseWaitMessageBottom2!.Text = tmpBottomMsgB;
            lblPleaseWaitMessageBottom3!.Text = tmpBottomMsgB;
            lblPleaseWaitMessageBottom4!.Text = tmpBottomMsgB;
            PleaseWaitBottomPosition++;
        }
    }
    
    /// <summary>
    /// Stops the animation and clears only panel 1's labels. Any failure, including a null timer
    /// before Load, is swallowed.
    /// </summary>
    private void closePleaseWaitMessage()
    {
        try
        {
            try
            {
                tPleaseWait!.Enabled = false;
            }
            catch
            {
            }

            pnlPleaseWaitMessage1!.Visible = false;
            lblPleaseWaitMessageTop1!.Text = "";
            lblPleaseWaitMessageBottom1!.Text = "";
            lblPleaseWaitMessageFile1!.Text = "";
            this.Refresh();
        }
        catch 
        { 
        }
    }
    
    /// <summary>
    /// Rotates the visible panel every ten ticks: panel 2 at 5 s, panel 3 at 15 s, panel 4 at 25 s,
    /// then panel 1 at 35 s, where the counter resets.
    /// </summary>
    private void timer1_Tick(System.Object? sender, System.EventArgs e)
    {
        InitialWaitBanner++;
        if(InitialWaitBanner == 5)
        {
            pnlPleaseWaitMessage1!.Visible = false;
            pnlPleaseWaitMessage2!.Visible = true;
            pnlPleaseWaitMessage3!.Visible = false;
            pnlPleaseWaitMessage4!.Visible = false;
        }
        if(InitialWaitBanner == 15)
        {
            pnlPleaseWaitMessage1!.Visible = false;
            pnlPleaseWaitMessage2!.Visible = false;
            pnlPleaseWaitMessage3!.Visible = true;
            pnlPleaseWaitMessage4!.Visible = false;
        }
        if(InitialWaitBanner == 25)
        {
            pnlPleaseWaitMessage1!.Visible = false;
            pnlPleaseWaitMessage2!.Visible = false;
            pnlPleaseWaitMessage3!.Visible = false;
            pnlPleaseWaitMessage4!.Visible = true;
        }
        if(InitialWaitBanner == 35)
        {
            pnlPleaseWaitMessage1!.Visible = true;
            pnlPleaseWaitMessage2!.Visible = false;
            pnlPleaseWaitMessage3!.Visible = false;
            pnlPleaseWaitMessage4!.Visible = false;
            InitialWaitBanner = 0;
        }
    }

    /// <summary>
    /// Stopping the timers before Close keeps their ticks from touching controls that are being
    /// disposed. The flag lets other code see that the user dismissed the wait.
    /// </summary>
    private void btnCloseWaitMsg_Click(object? sender, EventArgs e)
    {
        Globals.CloseWaitMessage = true;
        tPleaseWait?.Stop();
        timer2?.Stop();
        Close();
    }

    /// <summary>
    /// Once the flag is false, all timers are disabled before any disposal so no tick runs against
    /// disposed labels. The picture images and child controls are then released explicitly before
    /// the form closes.
    /// </summary>
    private void timer2_Tick(System.Object? sender, System.EventArgs e)
    {
        if(!Globals.WaitIsActive)
        {
            timer1!.Enabled = false;
            timer2!.Enabled = false;
            tPleaseWait!.Enabled = false;
            pictureBox12!.Image.Dispose();
            pictureBox10!.Image.Dispose();
            pictureBox2!.Image.Dispose();
            pictureBox5!.Image.Dispose();
            pictureBox12.Dispose();
            pictureBox10.Dispose();
            pictureBox2.Dispose();
            pictureBox5.Dispose();
            btnCloseWaitMsg!.Dispose();
            lblPleaseWaitMessageTop1!.Dispose();
            lblPleaseWaitMessageBottom1!.Dispose();
            lblPleaseWaitMessageFile1!.Dispose();
            label46a!.Dispose();
            panel14!.Dispose();
            lblPleaseWaitMessageTop2!.Dispose();
            lblPleaseWaitMessageBottom2!.Dispose();
            lblPleaseWaitMessageFile2!.Dispose();
            label46b!.Dispose();
            pnlStars!.Dispose();
            lblPleaseWaitMessageTop3!.Dispose();
            lblPleaseWaitMessageBottom3!.Dispose();
            lblPleaseWaitMessageFile3!.Dispose();
            label46c!.Dispose();
            panel3!.Dispose();
            panel3.Dispose();
            lblPleaseWaitMessageTop4!.Dispose();
            lblPleaseWaitMessageBottom4!.Dispose();
            lblPleaseWaitMessageFile4!.Dispose();
            label46d!.Dispose();
            panel2!.Dispose();
            Close();
        }
    }

    /// <summary>
    /// Disposes the timer container before the base form releases its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the four panel groups. Each group is a purple outer panel holding a black inner panel
    /// with a logo, a top and a bottom message label, and a "Current File:" caption with its value
    /// label. The form is 1881x940 and borderless, so the X button is the only user close control.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PleaseWait));
            button1 = new System.Windows.Forms.Button();
            pnlStars = new System.Windows.Forms.Panel();
            pictureBox10 = new System.Windows.Forms.PictureBox();
            lblPleaseWaitMessageFile2 = new System.Windows.Forms.Label();
            label46b = new System.Windows.Forms.Label();
            lblPleaseWaitMessageTop2 = new System.Windows.Forms.Label();
            lblPleaseWaitMessageBottom2 = new System.Windows.Forms.Label();
            pnlPleaseWaitMessage1 = new System.Windows.Forms.Panel();
            panel14 = new System.Windows.Forms.Panel();
            lblPleaseWaitMessageFile1 = new System.Windows.Forms.Label();
            label46a = new System.Windows.Forms.Label();
            pictureBox12 = new System.Windows.Forms.PictureBox();
            lblPleaseWaitMessageTop1 = new System.Windows.Forms.Label();
            lblPleaseWaitMessageBottom1 = new System.Windows.Forms.Label();
            btnCloseWaitMsg = new System.Windows.Forms.Button();
            pnlPleaseWaitMessage2 = new System.Windows.Forms.Panel();
            timer1 = new System.Windows.Forms.Timer(components);
            pnlPleaseWaitMessage3 = new System.Windows.Forms.Panel();
            panel3 = new System.Windows.Forms.Panel();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            lblPleaseWaitMessageFile3 = new System.Windows.Forms.Label();
            label46c = new System.Windows.Forms.Label();
            lblPleaseWaitMessageTop3 = new System.Windows.Forms.Label();
            lblPleaseWaitMessageBottom3 = new System.Windows.Forms.Label();
            timer2 = new System.Windows.Forms.Timer(components);
            pnlPleaseWaitMessage4 = new System.Windows.Forms.Panel();
            panel2 = new System.Windows.Forms.Panel();
            lblPleaseWaitMessageFile4 = new System.Windows.Forms.Label();
            label46d = new System.Windows.Forms.Label();
            pictureBox5 = new System.Windows.Forms.PictureBox();
            lblPleaseWaitMessageTop4 = new System.Windows.Forms.Label();
            lblPleaseWaitMessageBottom4 = new System.Windows.Forms.Label();
            pnlStars.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox10)).BeginInit();
            pnlPleaseWaitMessage1.SuspendLayout();
            panel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox12)).BeginInit();
            pnlPleaseWaitMessage2.SuspendLayout();
            pnlPleaseWaitMessage3.SuspendLayout();
            panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).BeginInit();
            pnlPleaseWaitMessage4.SuspendLayout();
            panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(pictureBox5)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            button1.Location = new System.Drawing.Point(797, 105);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(8, 8);
            button1.TabIndex = 1;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // pnlStars
            // 
            pnlStars.BackColor = System.Drawing.Color.Black;
            pnlStars.Controls.Add(pictureBox10);
            pnlStars.Controls.Add(lblPleaseWaitMessageFile2);
            pnlStars.Controls.Add(label46b);
            pnlStars.Controls.Add(lblPleaseWaitMessageTop2);
            pnlStars.Controls.Add(lblPleaseWaitMessageBottom2);
            pnlStars.Location = new System.Drawing.Point(29, 27);
            pnlStars.Name = "pnlStars";
            pnlStars.Size = new System.Drawing.Size(989, 565);
            pnlStars.TabIndex = 3;
            // 
            // pictureBox10
            // 
            pictureBox10.BackColor = System.Drawing.Color.Black;
            pictureBox10.Image = PriroNia.Properties.Resources.TorriTia_Logo___256_X_256;
            pictureBox10.Location = new System.Drawing.Point(363, 135);
            pictureBox10.Name = "pictureBox10";
            pictureBox10.Size = new System.Drawing.Size(268, 259);
            pictureBox10.TabIndex = 31;
            pictureBox10.TabStop = false;
            // 
            // lblPleaseWaitMessageFile2
            // 
            lblPleaseWaitMessageFile2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageFile2.ForeColor = System.Drawing.Color.Cyan;
            lblPleaseWaitMessageFile2.Location = new System.Drawing.Point(78, 539);
            lblPleaseWaitMessageFile2.Name = "lblPleaseWaitMessageFile2";
            lblPleaseWaitMessageFile2.Size = new System.Drawing.Size(612, 23);
            lblPleaseWaitMessageFile2.TabIndex = 41;
            lblPleaseWaitMessageFile2.Text = "...";
            // 
            // label46b
            // 
            label46b.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label46b.ForeColor = System.Drawing.Color.Cyan;
            label46b.Location = new System.Drawing.Point(3, 539);
            label46b.Name = "label46b";
            label46b.Size = new System.Drawing.Size(83, 23);
            label46b.TabIndex = 42;
            label46b.Text = "Current File:";
            // 
            // lblPleaseWaitMessageTop2
            // 
            lblPleaseWaitMessageTop2.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageTop2.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageTop2.ForeColor = System.Drawing.Color.White;
            lblPleaseWaitMessageTop2.Location = new System.Drawing.Point(12, 12);
            lblPleaseWaitMessageTop2.Name = "lblPleaseWaitMessageTop2";
            lblPleaseWaitMessageTop2.Size = new System.Drawing.Size(854, 43);
            lblPleaseWaitMessageTop2.TabIndex = 40;
            lblPleaseWaitMessageTop2.Text = "Please Wait ...";
            lblPleaseWaitMessageTop2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPleaseWaitMessageBottom2
            // 
            lblPleaseWaitMessageBottom2.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageBottom2.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageBottom2.ForeColor = System.Drawing.Color.FromArgb(192, 192, 255);
            lblPleaseWaitMessageBottom2.Location = new System.Drawing.Point(3, 482);
            lblPleaseWaitMessageBottom2.Name = "lblPleaseWaitMessageBottom2";
            lblPleaseWaitMessageBottom2.Size = new System.Drawing.Size(687, 57);
            lblPleaseWaitMessageBottom2.TabIndex = 39;
            lblPleaseWaitMessageBottom2.Text = "Processing Request Now! . . .";
            lblPleaseWaitMessageBottom2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlPleaseWaitMessage1
            // 
            pnlPleaseWaitMessage1.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
            pnlPleaseWaitMessage1.Controls.Add(panel14);
            pnlPleaseWaitMessage1.Location = new System.Drawing.Point(0, 0);
            pnlPleaseWaitMessage1.Name = "pnlPleaseWaitMessage1";
            pnlPleaseWaitMessage1.Size = new System.Drawing.Size(1060, 620);
            pnlPleaseWaitMessage1.TabIndex = 67;
            // 
            // panel14
            // 
            panel14.BackColor = System.Drawing.Color.Black;
            panel14.Controls.Add(pictureBox12);
            panel14.Controls.Add(lblPleaseWaitMessageFile1);
            panel14.Controls.Add(label46a);
            panel14.Controls.Add(lblPleaseWaitMessageTop1);
            panel14.Controls.Add(lblPleaseWaitMessageBottom1);
            panel14.Location = new System.Drawing.Point(26, 24);
            panel14.Name = "panel14";
            panel14.Size = new System.Drawing.Size(992, 568);
            panel14.TabIndex = 35;
            // 
            // lblPleaseWaitMessageFile1
            // 
            lblPleaseWaitMessageFile1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageFile1.ForeColor = System.Drawing.Color.Cyan;
            lblPleaseWaitMessageFile1.Location = new System.Drawing.Point(75, 542);
            lblPleaseWaitMessageFile1.Name = "lblPleaseWaitMessageFile1";
            lblPleaseWaitMessageFile1.Size = new System.Drawing.Size(612, 23);
            lblPleaseWaitMessageFile1.TabIndex = 37;
            lblPleaseWaitMessageFile1.Text = "...";
            // 
            // label46a
            // 
            label46a.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label46a.ForeColor = System.Drawing.Color.Cyan;
            label46a.Location = new System.Drawing.Point(0, 542);
            label46a.Name = "label46a";
            label46a.Size = new System.Drawing.Size(83, 23);
            label46a.TabIndex = 38;
            label46a.Text = "Current File:";
            // 
            // pictureBox12
            // 
            pictureBox12.BackColor = System.Drawing.Color.Black;
            pictureBox12.Image = PriroNia.Properties.Resources.TorriTia_Logo___256_X_256;
            pictureBox12.Location = new System.Drawing.Point(363, 135);
            pictureBox12.Name = "pictureBox12";
            pictureBox12.Size = new System.Drawing.Size(268, 259);
            pictureBox12.TabIndex = 31;
            pictureBox12.TabStop = false;
            // 
            // lblPleaseWaitMessageTop1
            // 
            lblPleaseWaitMessageTop1.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageTop1.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageTop1.ForeColor = System.Drawing.Color.White;
            lblPleaseWaitMessageTop1.Location = new System.Drawing.Point(0, -1);
            lblPleaseWaitMessageTop1.Name = "lblPleaseWaitMessageTop1";
            lblPleaseWaitMessageTop1.Size = new System.Drawing.Size(687, 43);
            lblPleaseWaitMessageTop1.TabIndex = 34;
            lblPleaseWaitMessageTop1.Text = "Please Wait ...";
            lblPleaseWaitMessageTop1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPleaseWaitMessageBottom1
            // 
            lblPleaseWaitMessageBottom1.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageBottom1.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageBottom1.ForeColor = System.Drawing.Color.FromArgb(192, 192, 255);
            lblPleaseWaitMessageBottom1.Location = new System.Drawing.Point(0, 480);
            lblPleaseWaitMessageBottom1.Name = "lblPleaseWaitMessageBottom1";
            lblPleaseWaitMessageBottom1.Size = new System.Drawing.Size(687, 57);
            lblPleaseWaitMessageBottom1.TabIndex = 32;
            lblPleaseWaitMessageBottom1.Text = "Processing Request Now! . . .";
            lblPleaseWaitMessageBottom1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCloseWaitMsg
            // 
            btnCloseWaitMsg.Location = new System.Drawing.Point(971, 36);
            btnCloseWaitMsg.Name = "btnCloseWaitMsg";
            btnCloseWaitMsg.Size = new System.Drawing.Size(34, 30);
            btnCloseWaitMsg.TabIndex = 36;
            btnCloseWaitMsg.Text = "X";
            btnCloseWaitMsg.UseVisualStyleBackColor = true;
            btnCloseWaitMsg.Click += btnCloseWaitMsg_Click;
            // 
            // pnlPleaseWaitMessage2
            // 
            pnlPleaseWaitMessage2.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
            pnlPleaseWaitMessage2.Controls.Add(pnlStars);
            pnlPleaseWaitMessage2.Location = new System.Drawing.Point(1140, 24);
            pnlPleaseWaitMessage2.Name = "pnlPleaseWaitMessage2";
            pnlPleaseWaitMessage2.Size = new System.Drawing.Size(373, 189);
            pnlPleaseWaitMessage2.TabIndex = 42;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += timer1_Tick;
            // 
            // pnlPleaseWaitMessage3
            // 
            pnlPleaseWaitMessage3.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
            pnlPleaseWaitMessage3.Controls.Add(panel3);
            pnlPleaseWaitMessage3.Location = new System.Drawing.Point(1140, 243);
            pnlPleaseWaitMessage3.Name = "pnlPleaseWaitMessage3";
            pnlPleaseWaitMessage3.Size = new System.Drawing.Size(373, 175);
            pnlPleaseWaitMessage3.TabIndex = 68;
            // 
            // panel3
            // 
            panel3.BackColor = System.Drawing.Color.Black;
            panel3.Controls.Add(pictureBox2);
            panel3.Controls.Add(lblPleaseWaitMessageFile3);
            panel3.Controls.Add(label46c);
            panel3.Controls.Add(lblPleaseWaitMessageTop3);
            panel3.Controls.Add(lblPleaseWaitMessageBottom3);
            panel3.Location = new System.Drawing.Point(29, 27);
            panel3.Name = "panel3";
            panel3.Size = new System.Drawing.Size(989, 565);
            panel3.TabIndex = 3;
            // 
            // pictureBox2
            // 
            pictureBox2.BackColor = System.Drawing.Color.Black;
            pictureBox2.Image = PriroNia.Properties.Resources.TorriTia_Logo___256_X_256;
            pictureBox2.Location = new System.Drawing.Point(363, 135);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(268, 259);
            pictureBox2.TabIndex = 31;
            pictureBox2.TabStop = false;
            // 
            // lblPleaseWaitMessageFile3
            // 
            lblPleaseWaitMessageFile3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageFile3.ForeColor = System.Drawing.Color.Cyan;
            lblPleaseWaitMessageFile3.Location = new System.Drawing.Point(78, 539);
            lblPleaseWaitMessageFile3.Name = "lblPleaseWaitMessageFile3";
            lblPleaseWaitMessageFile3.Size = new System.Drawing.Size(612, 23);
            lblPleaseWaitMessageFile3.TabIndex = 41;
            lblPleaseWaitMessageFile3.Text = "...";
            // 
            // label46c
            // 
            label46c.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label46c.ForeColor = System.Drawing.Color.Cyan;
            label46c.Location = new System.Drawing.Point(3, 539);
            label46c.Name = "label46c";
            label46c.Size = new System.Drawing.Size(83, 23);
            label46c.TabIndex = 42;
            label46c.Text = "Current File:";
            // 
            // lblPleaseWaitMessageTop3
            // 
            lblPleaseWaitMessageTop3.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageTop3.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageTop3.ForeColor = System.Drawing.Color.White;
            lblPleaseWaitMessageTop3.Location = new System.Drawing.Point(12, 12);
            lblPleaseWaitMessageTop3.Name = "lblPleaseWaitMessageTop3";
            lblPleaseWaitMessageTop3.Size = new System.Drawing.Size(854, 43);
            lblPleaseWaitMessageTop3.TabIndex = 40;
            lblPleaseWaitMessageTop3.Text = "Please Wait ...";
            lblPleaseWaitMessageTop3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPleaseWaitMessageBottom3
            // 
            lblPleaseWaitMessageBottom3.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageBottom3.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageBottom3.ForeColor = System.Drawing.Color.FromArgb(192, 192, 255);
            lblPleaseWaitMessageBottom3.Location = new System.Drawing.Point(3, 482);
            lblPleaseWaitMessageBottom3.Name = "lblPleaseWaitMessageBottom3";
            lblPleaseWaitMessageBottom3.Size = new System.Drawing.Size(687, 57);
            lblPleaseWaitMessageBottom3.TabIndex = 39;
            lblPleaseWaitMessageBottom3.Text = "Processing Request Now! . . .";
            lblPleaseWaitMessageBottom3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timer2
            // 
            timer2.Interval = 1000;
            timer2.Tick += timer2_Tick;
            // 
            // pnlPleaseWaitMessage4
            // 
            pnlPleaseWaitMessage4.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
            pnlPleaseWaitMessage4.Controls.Add(panel2);
            pnlPleaseWaitMessage4.Location = new System.Drawing.Point(1140, 453);
            pnlPleaseWaitMessage4.Name = "pnlPleaseWaitMessage4";
            pnlPleaseWaitMessage4.Size = new System.Drawing.Size(373, 163);
            pnlPleaseWaitMessage4.TabIndex = 69;
            // 
            // panel2
            // 
            panel2.BackColor = System.Drawing.Color.Black;
            panel2.Controls.Add(pictureBox5);
            panel2.Controls.Add(lblPleaseWaitMessageFile4);
            panel2.Controls.Add(label46d);
            panel2.Controls.Add(lblPleaseWaitMessageTop4);
            panel2.Controls.Add(lblPleaseWaitMessageBottom4);
            panel2.Location = new System.Drawing.Point(26, 24);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(992, 568);
            panel2.TabIndex = 35;
            // 
            // lblPleaseWaitMessageFile4
            // 
            lblPleaseWaitMessageFile4.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageFile4.ForeColor = System.Drawing.Color.Cyan;
            lblPleaseWaitMessageFile4.Location = new System.Drawing.Point(75, 542);
            lblPleaseWaitMessageFile4.Name = "lblPleaseWaitMessageFile4";
            lblPleaseWaitMessageFile4.Size = new System.Drawing.Size(612, 23);
            lblPleaseWaitMessageFile4.TabIndex = 37;
            lblPleaseWaitMessageFile4.Text = "...";
            // 
            // label46d
            // 
            label46d.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label46d.ForeColor = System.Drawing.Color.Cyan;
            label46d.Location = new System.Drawing.Point(0, 542);
            label46d.Name = "label46d";
            label46d.Size = new System.Drawing.Size(83, 23);
            label46d.TabIndex = 38;
            label46d.Text = "Current File:";
            // 
            // pictureBox5
            // 
            pictureBox5.BackColor = System.Drawing.Color.Black;
            pictureBox5.Image = PriroNia.Properties.Resources.TorriTia_Logo___256_X_256;
            pictureBox5.Location = new System.Drawing.Point(363, 135);
            pictureBox5.Name = "pictureBox5";
            pictureBox5.Size = new System.Drawing.Size(268, 259);
            pictureBox5.TabIndex = 31;
            pictureBox5.TabStop = false;
            // 
            // lblPleaseWaitMessageTop4
            // 
            lblPleaseWaitMessageTop4.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageTop4.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageTop4.ForeColor = System.Drawing.Color.White;
            lblPleaseWaitMessageTop4.Location = new System.Drawing.Point(0, -1);
            lblPleaseWaitMessageTop4.Name = "lblPleaseWaitMessageTop4";
            lblPleaseWaitMessageTop4.Size = new System.Drawing.Size(687, 43);
            lblPleaseWaitMessageTop4.TabIndex = 34;
            lblPleaseWaitMessageTop4.Text = "Please Wait ...";
            lblPleaseWaitMessageTop4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblPleaseWaitMessageBottom4
            // 
            lblPleaseWaitMessageBottom4.BackColor = System.Drawing.Color.Transparent;
            lblPleaseWaitMessageBottom4.Font = new System.Drawing.Font("Segoe UI", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblPleaseWaitMessageBottom4.ForeColor = System.Drawing.Color.FromArgb(192, 192, 255);
            lblPleaseWaitMessageBottom4.Location = new System.Drawing.Point(0, 480);
            lblPleaseWaitMessageBottom4.Name = "lblPleaseWaitMessageBottom4";
            lblPleaseWaitMessageBottom4.Size = new System.Drawing.Size(687, 57);
            lblPleaseWaitMessageBottom4.TabIndex = 32;
            lblPleaseWaitMessageBottom4.Text = "Processing Request Now! . . .";
            lblPleaseWaitMessageBottom4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // PleaseWait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(114, 70, 130);
            this.ClientSize = new System.Drawing.Size(1881, 940);
            this.Controls.Add(btnCloseWaitMsg);
            this.Controls.Add(pnlPleaseWaitMessage4);
            this.Controls.Add(pnlPleaseWaitMessage3);
            this.Controls.Add(pnlPleaseWaitMessage2);
            this.Controls.Add(pnlPleaseWaitMessage1);
            this.Controls.Add(button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PleaseWait";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PleaseWait";
            this.Load += new System.EventHandler(this.PleaseWait_Load);
            pnlStars.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox10)).EndInit();
            pnlPleaseWaitMessage1.ResumeLayout(false);
            panel14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox12)).EndInit();
            pnlPleaseWaitMessage2.ResumeLayout(false);
            pnlPleaseWaitMessage3.ResumeLayout(false);
            panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox2)).EndInit();
            pnlPleaseWaitMessage4.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(pictureBox5)).EndInit();
            this.ResumeLayout(false);
        }
}
