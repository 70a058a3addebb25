#region Namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using UserControls.Utility;

#endregion Namespaces

namespace UserControls
{
    /// <summary>
    /// Abstract, so it is shown through a derived dialog, which picks file or folder mode through
    /// the constructor and may turn on multi-select, network drives or the Network node before
    /// showing it.
    /// </summary>
    public abstract class SystemBrowseDialog : RoundEdgedForm
    {
        #region Fields

        public static List<string> NewUNCList = new List<string>();
        /// <summary>
        /// Maps a server key such as \\host to the path returned by the connection check or the
        /// credentials dialog. It is static, so one dialog's entries are seen by the next, and the
        /// Select, Close and picture-close handlers clear it.
        /// </summary>
        static public Dictionary<string, string> allUNCPaths = new Dictionary<string, string>();
        /// <summary>
        /// Directory for the node last selected, or last expanded while nothing is selected; read
        /// through info, which hides it unless it exists on disk.
        /// </summary>
        protected DirectoryInfo folder = null;
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// Win32 message and hit-test code that the mouse-down handler sends so that a press on the
        /// borderless form drags it as if on a title bar.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 0x2;
        /// <summary>
        /// Width in pixels of the border band that WndProc reports as a resize edge or corner.
        /// </summary>
        private const int cGrip = 8;
        private const int cCaption = 25;
        private const string driveLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string ROOTNODE = "My Computer";

        /// <summary>
        /// Chosen once in the constructor: true lists files, subject to lstFilterExtn, and
        /// validates file selections; false lists folders and lets any folder node be picked.
        /// </summary>
        private bool isFileBrowse;
        /// <summary>
        /// Set by FillTree and cleared at the end of the next BeforeExpand, so that one expansion
        /// does not wait for its loader thread; every later expansion waits.
        /// </summary>
        private bool isExpanding;
        /// <summary>
        /// Cleared by GetSubDirsAndFiles when a load fails or is refused; BeforeExpand then
        /// collapses the node, cancels the expansion and sets it back to true.
        /// </summary>
        private bool expand = true;
        /// <summary>
        /// Lower-cased patterns such as *.txt, one per Filter assignment; an empty list, or one
        /// holding *.*, lets every extension through.
        /// </summary>
        private List<string> lstFilterExtn = new List<string>();
        /// <summary>
        /// Checked nodes and their paths, kept in step by trvLocalReeview_AfterCheck; fileNames is
        /// what a derived dialog reads as the multi-selection.
        /// </summary>
        private List<TreeNode> treeSelectedNodes = new List<TreeNode>();
        protected List<string> fileNames = new List<string>();

        private IContainer components;
        protected TreeView trvLocalReeview;
        private Label lblCaption;
        private Label lbl_TitleLocalBrwseDialg;
        private PictureBox pic_Resize;
        private PictureBox picClose;
        private ImageList imageList1;
        private CustomButton btnClose;
        private CustomButton btnOK;

        /// <summary>
        /// Has the signature of GetSubDirsAndFiles so that method can Invoke itself on the UI
        /// thread.
        /// </summary>
        private delegate void DataReceiveHandler(object treenode);

        /// <summary>
        /// Paired with SendMessage in SystemBrowseDialog_MouseDown to hand a mouse press over to
        /// Windows' own window-move loop.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        #endregion Fields

        #region Properties

        //Show the local Computers(shares) to have an option to browse
        public bool ShowNetworkComputers
        {
            get;
            set;
        }

        /// <summary>
        /// Multi-select is simply the tree's checkbox mode; the constructor turns it off after the
        /// designer has turned it on.
        /// </summary>
        protected bool IsMultiSelectEnabled
        {
            get
            {
                return trvLocalReeview.CheckBoxes;
            }
            set
            {
                trvLocalReeview.CheckBoxes = value;
            }
        }

        /// <summary>
        /// The static properties below carry the server being expanded, its credentials and its
        /// mapped path from GetSubDirsAndFiles to ifResultTrue and to the folder listing below a
        /// share; expanding another server overwrites them.
        /// </summary>
        public static string strNewUNC
        {
            get;
            set;
        }

        /// <summary>
        /// When true, getD adds the *.img files of each network folder as leaf nodes after its
        /// subfolders.
        /// </summary>
        public static bool fileBrowser
        {
            get;
            set;
        }

        /// <summary>
        /// Computer node under Network that ifResultTrue adds share nodes to; set when that
        /// computer is expanded.
        /// </summary>
        public static TreeNode currenttds
        {
            get;
            set;
        }

        public static string serverName
        {
            get;
            set;
        }

        public static string usrNme
        {
            get;
            set;
        }

        public static string paswrd
        {
            get;
            set;
        }

        public static string sUserEnteredUNC
        {
            get;
            set;
        }

        /// <summary>
        /// When false, FillTree leaves mapped network drives out of the drive list.
        /// </summary>
        public bool IncludeNetworkDrive
        {
            get;
            set;
        }

        /// <summary>
        /// Path of the single file selected in file mode, set by treeView1_AfterSelect before it is
        /// validated.
        /// </summary>
        protected string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Write-only and additive: each assignment appends one lower-cased pattern, so assigning
        /// *.TXT and then *.log keeps both as *.txt and *.log; assigning null throws.
        /// </summary>
        public string Filter
        {
            set
            {
                lstFilterExtn.Add(value.ToLowerInvariant());
            }
        }

        public string Caption
        {
            get
            {
                return lblCaption.Text;
            }
            set
            {
                lblCaption.Text = value;
            }
        }

        /// <summary>
        /// Returns the selected node's tree path with its doubled separator repaired by FixPath;
        /// the My Computer\ prefix stays, and the result is null while nothing is selected.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (trvLocalReeview.SelectedNode == null)
                {
                    return null;
                }
                return FixPath(trvLocalReeview.SelectedNode);
            }
        }

        /// <summary>
        /// Null both before any selection or expansion and when the stored path does not exist on
        /// disk.
        /// </summary>
        public DirectoryInfo info
        {
            get
            {
                if (folder == null || !folder.Exists)
                {
                    return null;
                }
                return folder;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// isFileBrowse is set before anything else, and multi-select is turned off only after
        /// InitializeComponent so it overrides the designer's checkbox setting. The Load handler
        /// added here runs beside the designer's Form2_Load, and localisation runs last, once every
        /// control exists.
        /// </summary>
        public SystemBrowseDialog(bool isfilebrowse)
        {
            isFileBrowse = isfilebrowse;
            InitializeComponent();
            IncludeNetworkDrive = false;
            IsMultiSelectEnabled = false;
            objUtil = new IDComponent.Utility.Util(IDComponent.Utility.Util.GetLocalPath(), Application.StartupPath);
            Load += new EventHandler(SystemBrowseDialog_Load);
            LocalizationUtility.RenderControls(this);
        }

        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// Rebuilds the tree from scratch: a root keyed and labelled with ROOTNODE and image 0, one
        /// child per ready drive, and an optional Network node, each child with a placeholder so
        /// its first expansion triggers a load.
        /// </summary>
        private void FillTree()
        {
            try
            {
                trvLocalReeview.Nodes.Clear();
                TreeNode tds = trvLocalReeview.Nodes.Add(ROOTNODE, ROOTNODE, 0, 0);
                // isExpanding and the true Tag let the root be expanded without reloading, so the
                // drive nodes added below are never cleared by GetSubDirsAndFiles.
                isExpanding = true;
                tds.Tag = true;
                tds.Expand();

                DriveInfo[] DrivesInfo = DriveInfo.GetDrives();
                foreach (DriveInfo info in DrivesInfo)
                {
                    try
                    {
                        // Mapped network drives are skipped unless IncludeNetworkDrive is set.
                        if (info.DriveType == DriveType.Network && !IncludeNetworkDrive)
                        {
                            continue;
                        }

                        // Drives that are not ready, such as a removable drive with no media, are
                        // skipped so nothing tries to list them.
                        if (info.IsReady == true)
                        {
                            // Indices refer to imageList1: 2 is the network-drive image and 1 the
                            // plain drive image.
                            int image = (info.DriveType == DriveType.Network ? 2 : 1);

                            // The Unix root is shown as "/." so that the "\" the tree puts after
                            // it does not form "//", which Mono reads as a network path.
                            TreeNode root = new TreeNode(info.Name == "/" ? "/." : info.Name, image, image)
                            {
                                Nodes = { "Folder" }
                            };
                            tds.Nodes.Add(root);
                        }
                    }
                    catch (Exception Ex)
                    {
                        // A failure on one drive is written to the console and the loop goes on
                        // with the next drive.
                        Console.WriteLine(Ex.Message);
                    }
                }

                // The Network node gets a placeholder too, so its computers are fetched only when
                // it is expanded.
                if (ShowNetworkComputers)
                {
                    TreeNode rootNetwork = new TreeNode("Network", 2, 2);

                    rootNetwork.Nodes.Add("Folder");
                    tds.Nodes.Add(rootNetwork);
                }
            }
            catch (Exception Ex)
            {
                // Errors are logged and the tree keeps whatever nodes were added before them.
                objUtil.Write_Trace("Error in LocalFolderBrowseDialog.FillTree." + Ex.ToString());
            }
        }

        /// <summary>
        /// To Get The Sub Directories and Files to display in the TreeView
        /// </summary>
        /// <param name="treenode"></param>
        private void GetSubDirsAndFiles(object treenode)
        {
            // Called on the loader thread started by treeView1_BeforeExpand. Invoke runs the whole
            // load on the UI thread and blocks the loader until it is done, while BeforeExpand
            // keeps the UI responsive with DoEvents, so the steps below run on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new DataReceiveHandler(GetSubDirsAndFiles), new object[] { treenode });
                return;
            }
            TreeNode parent = null;
            List<string> files = new List<string>();

            // Any argument that is not a TreeNode is ignored.
            if (treenode is TreeNode)
            {
                parent = treenode as TreeNode;
            }
            else
            {
                return;
            }

            // Only FillTree sets a true Tag, on the root, so expanding the root never clears its
            // drive nodes.
            if (parent.Tag != null && parent.Tag is bool && (bool)parent.Tag) //DO NOT LOAD IF THE FIRST TIME
            {
                return;
            }

            try
            {
                // Paths under Network longer than 200 characters are refused; clearing expand
                // makes BeforeExpand cancel the expansion.
                if (parent.FullPath.Contains(@"My Computer\Network\") && parent.FullPath.Length > 200)
                {
                    expand = false;
                    //Error recorded since
                    //the fully qualified file name must be less than 260 characters, and the directory name must be less than 248 char
                    objUtil.Write_Trace("Path length is too long.The fully qualified file name must be less than 200 characters.");
                    MessageBoxForm.Show("The path is too long.");
                    return;
                }

                string f = IDComponent.Utility.Util.CurrentUser(objUtil.APPDATA_PATH);
                new DirectoryInfo(parent.FullPath.Substring(parent.FullPath.IndexOf('\\') + 1));
                string g = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");

                // The Network node: its children are the computers found on the network, fetched
                // again on every expansion.
                if (parent.Text == "Network")
                {
                    if (trvLocalReeview.InvokeRequired)
                    {
                        // BeginUpdate suspends repainting until the EndUpdate after the computers
                        // have been added.
                        trvLocalReeview.BeginUpdate();
                        trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                    }
                    else
                    {
                        trvLocalReeview.BeginUpdate();
                        parent.Nodes.Clear();
                    }

                    List<string> d = new List<string>();
                    NetworkPathForBrowser ntwkForBrwr = new NetworkPathForBrowser();

                    // The enumeration runs on its own thread while this loop pumps messages every
                    // 100 ms so the dialog keeps painting; the result list is read only after the
                    // thread has ended.
                    Thread th = new Thread(() =>
                    {
                        d = ntwkForBrwr.get_allNetworkdrivers();
                    });

                    th.Start();

                    while (th.IsAlive)
                    {
                        Thread.Sleep(100);//spinner
                        Application.DoEvents();
                    }

                    // Each computer gets a Network placeholder so it can be expanded, which leads
                    // into the next branch.
                    foreach (string entry in d)
                    {
                        if (trvLocalReeview.InvokeRequired)
                            trvLocalReeview.Invoke((MethodInvoker)(() =>
                            {
                                TreeNode newNode1 = new TreeNode(entry, 2, 2);
                                newNode1.Nodes.Add("Network");
                                parent.Nodes.Add(newNode1);
                            }));
                        else
                        {
                            TreeNode newNode1 = new TreeNode(entry, 2, 2);
                            newNode1.Nodes.Add("Network");
                            parent.Nodes.Add(newNode1);
                        }
                    }
                    trvLocalReeview.EndUpdate();

                    return;
                }
                else if (parent.Parent.Text == "Network")
                {
                    serverName = parent.Text;
                    currenttds = parent;
                    try
                    {
                        //to get the server name partteren for pinging the server name
                        string str_dest = serverName;
                        serverName = @"\\" + serverName;
                        NetworkPathForBrowser nwpb = new NetworkPathForBrowser();
                        // A failed ping shows a message and clears expand so the expansion is
                        // cancelled before any credentials are asked for.
                        bool stat = nwpb.PingDrive(str_dest);
                        if (stat == false)
                        {
                            MessageBoxForm.Show("Could not connect to the selected path: " + str_dest);
                            expand = false;
                            return;
                        }
                    }
                    catch (Exception er)
                    {
                        objUtil.Write_Trace("Error while trying to retrieve folders." + er.Message);
                        return;
                    }

                    // Server not yet in validatedServers: first load the saved entries for all
                    // servers, then prompt only if this server is still missing.
                    if (!NetworkPathForBrowser.validatedServers.Contains(serverName))
                    {
                        string un = string.Empty;
                        string pw = string.Empty;
                        List<string> error = new List<string>();
                        string Newpath1 = String.Empty;
                        string sUserEnteredUNC1 = String.Empty;
                        string allDetails = String.Empty;

                        //Get the Username and Password
                        string IB_WININI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                        string RoamingBrivedor = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                        string UserEmail = string.Empty;
                        objUtil.ReadUserProfile(objUtil.APPDATA_PATH + g + "\\", IB_WININI, RoamingBrivedor, "username", ref UserEmail);

                        // The saved entries live in MapIMDet.txt under a folder built from the
                        // app-data path, a resource folder name, the profile's user name and the
                        // value from CurrentUser; if the file is missing allDetails stays empty
                        // and nothing is loaded.
                        string path = objUtil.APPDATA_PATH + g + "\\" + UserEmail + "\\" + f + "\\MapIMDet.txt";

                        if (File.Exists(path))
                        {
                            objUtil.Read_File(objUtil.APPDATA_PATH + g + "\\" + UserEmail + "\\" + f + "\\", "MapIMDet.txt", ref allDetails);
                        }

                        // Each non-empty line holds one XML item element; lines containing drive
                        // are parsed, and the first Read positions the reader on that element so
                        // its attributes can be fetched.
                        string[] strvault = allDetails.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string lstErrLine1 in strvault)
                        {
                            if (lstErrLine1.Contains("drive"))
                            {
                                XmlReader xReader = XmlReader.Create(new StringReader(lstErrLine1));
                                xReader.Read();
                                // Entries for drive * (written by SaveMapDetails) or \\ are
                                // reduced to their server: unc \\host\share\dir becomes
                                // host\share\dir, then host, then \\host. It is registered as
                                // validated with the decrypted password so later expansions of
                                // that server reuse it.
                                if (xReader.GetAttribute("drive").Trim() == "*" || xReader.GetAttribute("drive").Trim() == @"\\")
                                {
                                    sUserEnteredUNC1 = xReader.GetAttribute("unc").Trim();
                                    sUserEnteredUNC1 = sUserEnteredUNC1.Substring(2);
                                    if (sUserEnteredUNC1.Contains(@"\"))
                                    {
                                        sUserEnteredUNC1 = sUserEnteredUNC1.Substring(0, sUserEnteredUNC1.IndexOf(@"\"));
                                    }
                                    sUserEnteredUNC1 = @"\\" + sUserEnteredUNC1;
                                    un = xReader.GetAttribute("username").Trim();
                                    pw = xReader.GetAttribute("password").Trim();
                                    pw = IDComponent.Utility.Util.DecryptPwd(pw);
                                    NetworkPathForBrowser.validatedServers.Add(sUserEnteredUNC1);
                                    NetworkPathForBrowser.validatedServersStruct vss = new NetworkPathForBrowser.validatedServersStruct(sUserEnteredUNC1, un, pw, "Network");
                                    NetworkPathForBrowser.vs.Add(vss);
                                }

                            }
                        }

                        // Still unknown after the saved entries: ask for credentials. On OK the
                        // mapped path is cached, the server is registered and saved, and its
                        // shares are listed; Cancel clears expand so the expansion is cancelled.
                        if (!NetworkPathForBrowser.validatedServers.Contains(serverName))
                        {
                            CredentialsForNetworkPath UP = new CredentialsForNetworkPath(serverName);
                            if (UP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (trvLocalReeview.InvokeRequired)
                                {
                                    trvLocalReeview.BeginUpdate();
                                    trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                                }
                                else
                                {
                                    trvLocalReeview.BeginUpdate();
                                    parent.Nodes.Clear();
                                }
                                sUserEnteredUNC = serverName;
                                strNewUNC = CredentialsForNetworkPath.strNewUNC;
                                usrNme = CredentialsForNetworkPath.strUsername;
                                paswrd = CredentialsForNetworkPath.strPassword;
                                if (!allUNCPaths.ContainsKey(sUserEnteredUNC))
                                {
                                    allUNCPaths.Add(sUserEnteredUNC, strNewUNC);
                                }
                                NetworkPathForBrowser.validatedServers.Add(serverName);
                                NetworkPathForBrowser.validatedServersStruct vss = new NetworkPathForBrowser.validatedServersStruct(serverName, usrNme, paswrd, "Network");
                                SaveMapDetails(serverName, usrNme, paswrd, "Network");
                                NetworkPathForBrowser.vs.Add(vss);
                                ifResultTrue();
                                trvLocalReeview.EndUpdate();
                            }
                            else
                            {
                                expand = false;
                            }
                        }
                        else if (NetworkPathForBrowser.validatedServers.Contains(serverName))
                        {
                            foreach (NetworkPathForBrowser.validatedServersStruct val in NetworkPathForBrowser.vs)
                            {
                                if (val.UNC == serverName)
                                {
                                    usrNme = val.userName;
                                    paswrd = val.password;
                                    break;
                                }
                            }
                            sUserEnteredUNC = serverName;

                            bool result = false;

                            // A server already in allUNCPaths counts as connected without another
                            // check; otherwise CheckNetUseCommand tries the stored credentials and
                            // fills Newpath1.
                            if (allUNCPaths.ContainsKey(sUserEnteredUNC))
                            {
                                allUNCPaths.TryGetValue(sUserEnteredUNC, out Newpath1);
                                result = true;
                            }
                            else
                            {
                                result = objUtil.CheckNetUseCommand(serverName, usrNme, paswrd, out error, ref Newpath1, "");
                            }
                            if (result == true)
                            {
                                if (trvLocalReeview.InvokeRequired)
                                {
                                    trvLocalReeview.BeginUpdate();
                                    trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                                }
                                else
                                {
                                    trvLocalReeview.BeginUpdate();
                                    parent.Nodes.Clear();
                                }
                                // The connected path becomes strNewUNC, which ifResultTrue lists
                                // and which replaces sUserEnteredUNC in the paths of folders below
                                // this server.
                                objUtil.newPathUNC = Newpath1;
                                strNewUNC = Newpath1;
                                if (!allUNCPaths.ContainsKey(sUserEnteredUNC))
                                {
                                    allUNCPaths.Add(sUserEnteredUNC, strNewUNC);
                                }
                                objUtil.Write_Trace("Connected to the server: " + serverName);
                                ifResultTrue();
                                trvLocalReeview.EndUpdate();
                            }
                            else
                            {
                                // The stored credentials failed: prompt again, and on OK register
                                // the server afresh with the new credentials and save them with
                                // SaveMapDetails; Cancel cancels the expansion.
                                objUtil.Write_Trace("Could not connect to the server: " + serverName);
                                CredentialsForNetworkPath UP = new CredentialsForNetworkPath(serverName);
                                if (UP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    if (trvLocalReeview.InvokeRequired)
                                    {
                                        trvLocalReeview.BeginUpdate();
                                        trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                                    }
                                    else
                                    {
                                        trvLocalReeview.BeginUpdate();
                                        parent.Nodes.Clear();
                                    }
                                    strNewUNC = CredentialsForNetworkPath.strNewUNC;
                                    sUserEnteredUNC = serverName;
                                    if (!allUNCPaths.ContainsKey(sUserEnteredUNC))
                                    {
                                        allUNCPaths.Add(sUserEnteredUNC, strNewUNC);
                                    }
                                    usrNme = CredentialsForNetworkPath.strUsername;
                                    paswrd = CredentialsForNetworkPath.strPassword;
                                    NetworkPathForBrowser.validatedServers.Remove(serverName);
                                    SaveMapDetails(serverName, usrNme, paswrd, "Network");
                                    objUtil.Write_Trace("Connected to server: " + serverName);
                                    NetworkPathForBrowser.validatedServers.Add(serverName);
                                    NetworkPathForBrowser.validatedServersStruct vss = new NetworkPathForBrowser.validatedServersStruct(serverName, usrNme, paswrd, "Network");
                                    NetworkPathForBrowser.vs.Add(vss);
                                    ifResultTrue();
                                    trvLocalReeview.EndUpdate();
                                }
                                else
                                {
                                    expand = false;

                                    objUtil.Write_Trace("Could not connect to the server: " + serverName);
                                    return;
                                }
                            }
                        }
                    }
                    else if (NetworkPathForBrowser.validatedServers.Contains(serverName))
                    {
                        List<string> error = new List<string>();
                        string Newpath2 = string.Empty;
                        foreach (NetworkPathForBrowser.validatedServersStruct val in NetworkPathForBrowser.vs)
                        {
                            if (val.UNC == serverName)
                            {
                                usrNme = val.userName;
                                paswrd = val.password;
                                break;
                            }
                        }
                        sUserEnteredUNC = serverName;
                        bool result = false;

                        if (allUNCPaths.ContainsKey(sUserEnteredUNC))
                        {
                            allUNCPaths.TryGetValue(sUserEnteredUNC, out Newpath2);
                            result = true;
                        }
                        else
                        {
                            result = objUtil.CheckNetUseCommand(serverName, usrNme, paswrd, out error, ref Newpath2, "");
                        }

                        if (result == true)
                        {
                            if (trvLocalReeview.InvokeRequired)
                            {
                                trvLocalReeview.BeginUpdate();
                                trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                            }
                            else
                            {
                                trvLocalReeview.BeginUpdate();
                                parent.Nodes.Clear();
                            }

                            objUtil.newPathUNC = Newpath2;
                            strNewUNC = Newpath2;
                            if (!allUNCPaths.ContainsKey(sUserEnteredUNC))
                            {
                                allUNCPaths.Add(sUserEnteredUNC, strNewUNC);
                            }

                            objUtil.Write_Trace("Connected to server: " + Newpath2);
                            ifResultTrue();
                            trvLocalReeview.EndUpdate();
                        }
                        else
                        {
                            objUtil.Write_Trace("Could not connect to the server: " + serverName);
                            CredentialsForNetworkPath UP = new CredentialsForNetworkPath(serverName);
                            if (UP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                if (trvLocalReeview.InvokeRequired)
                                {
                                    trvLocalReeview.BeginUpdate();
                                    trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                                }
                                else
                                {
                                    trvLocalReeview.BeginUpdate();
                                    parent.Nodes.Clear();
                                }
                                sUserEnteredUNC = serverName;
                                strNewUNC = CredentialsForNetworkPath.strNewUNC;
                                usrNme = CredentialsForNetworkPath.strUsername;
                                paswrd = CredentialsForNetworkPath.strPassword;
                                if (!allUNCPaths.ContainsKey(sUserEnteredUNC))
                                {
                                    allUNCPaths.Add(sUserEnteredUNC, strNewUNC);
                                }

                                NetworkPathForBrowser.validatedServers.Add(serverName);

                                NetworkPathForBrowser.validatedServersStruct vss = new NetworkPathForBrowser.validatedServersStruct(serverName, usrNme, paswrd, "Network");
                                SaveMapDetails(serverName, usrNme, paswrd, "Network");
                                NetworkPathForBrowser.vs.Add(vss);
                                ifResultTrue();
                                trvLocalReeview.EndUpdate();
                            }
                            else
                            {
                                objUtil.Write_Trace("Could not connect to the server: " + serverName);
                                expand = false;
                                return;
                            }
                        }
                    }
                }
                else if (parent.FullPath.Contains(@"My Computer\Network\"))
                {
                    trvLocalReeview.BeginUpdate();
                    if (trvLocalReeview.InvokeRequired)
                    {
                        trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                    }
                    else
                    {
                        parent.Nodes.Clear();
                    }

                    string pth = @"My Computer\Network\";
                    string ser = parent.FullPath.Substring(parent.FullPath.IndexOf(pth) + pth.Length);
                    ser = @"\\" + ser.Substring(0, ser.IndexOf(@"\"));
                    string newFullPath = string.Empty;

                    newFullPath = @"\\" + parent.FullPath.Substring(parent.FullPath.IndexOf(pth) + pth.Length);
                    newFullPath = newFullPath.Replace(sUserEnteredUNC, strNewUNC);
                    getD(newFullPath, parent);
                    trvLocalReeview.EndUpdate();

                    return;
                }
                else
                {
                    // Local drive or folder: the My Computer\ prefix is dropped to get the disk
                    // path, e.g. My Computer\C:\\Windows becomes C:\\Windows, and its entries are
                    // enumerated.
                    trvLocalReeview.BeginUpdate();
                    if (trvLocalReeview.InvokeRequired)
                    {
                        trvLocalReeview.Invoke((MethodInvoker)(() => parent.Nodes.Clear()));
                    }
                    else
                    {
                        parent.Nodes.Clear();
                    }

                    foreach (BriveDor.BrabeRix.CommonCode.FileData fsys in BriveDor.BrabeRix.CommonCode.FastDirectoryEnumerator.EnumerateFiles(parent.FullPath.Substring(parent.FullPath.IndexOf('\\') + 1)))
                    {
                        // Skips the . and .. entries and any entry whose attributes are exactly
                        // Hidden, System and Directory together; entries with further flags pass.
                        if (!fsys.Name.Equals(".") && !fsys.Name.Equals("..") && fsys.Attributes != (FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory))
                        {
                            // Folders are added at once with a placeholder child; files are
                            // collected and added after every folder, so folders list first.
                            if ((fsys.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                            {
                                if (trvLocalReeview.InvokeRequired)
                                {
                                    trvLocalReeview.Invoke((MethodInvoker)(() =>
                                    {
                                        TreeNode newNode = new TreeNode(fsys.Name, 3, 3)
                                        {
                                            Nodes = { "Folder" }
                                        };
                                        parent.Nodes.Add(newNode);
                                    }));
                                }
                                else
                                {
                                    TreeNode newNode = new TreeNode(fsys.Name, 3, 3)
                                    {
                                        Nodes = { "Folder" }
                                    };
                                    parent.Nodes.Add(newNode);
                                }
                            }
                            else
                            {
                                files.Add(fsys.Name);
                            }
                        }
                    }

                    // Files are shown only in file mode, and names without a dot are left out.
                    if (isFileBrowse)
                    {
                        foreach (string file in files)
                        {
                            if (file.Contains("."))
                            {
                                // A file is dropped when filters exist, none is *.*, and no
                                // pattern contains *.ext for its lower-cased last extension:
                                // Data.TXT gives *.txt, kept if any entry contains it. Contains
                                // lets one entry such as *.txt;*.csv admit several extensions.
                                if (lstFilterExtn.Count != 0 && !(lstFilterExtn.Contains("*.*"))
                                                            && !lstFilterExtn.Any(tmplstErrLine => tmplstErrLine.Contains(string.Format("*{0}", file.Substring(file.LastIndexOf('.')).ToLowerInvariant()))))
                                {
                                    continue;
                                }

                                if (trvLocalReeview.InvokeRequired)
                                    trvLocalReeview.Invoke((MethodInvoker)(() =>
                                    {
                                        TreeNode newNode = new TreeNode(file, 4, 4);
                                        parent.Nodes.Add(newNode);
                                    }));
                                else
                                {
                                    TreeNode newNode = new TreeNode(file, 4, 4);
                                    parent.Nodes.Add(newNode);
                                }
                            }
                        }
                    }
                    trvLocalReeview.EndUpdate();
                }
            }
            catch (Exception Ex)
            {
                // On failure the node keeps an expander: EndUpdate balances the earlier
                // BeginUpdate, the placeholder is restored if the node was emptied, and expand is
                // cleared so BeforeExpand cancels.
                objUtil.Write_Trace("Error in LocalFolderBrowseDialog.GetSubDirsAndFiles." + Ex.ToString());
                trvLocalReeview.EndUpdate();
                expand = false;
                if (parent != null && parent.Nodes.Count == 0)
                {
                    parent.Nodes.Add("Folder");
                }
            }
        }

        /// <summary>
        /// Rewrites MapIMDet.txt with this server's entry first, followed by the earlier entries
        /// that are kept.
        /// </summary>
        private void SaveMapDetails(string serverName, string strUsername, string strPassword, string driveType)
        {
            objUtil.Write_Trace("Saving Map Drive Details");
            string data = string.Empty;
            string pathST = string.Empty;
            string allDetails = string.Empty;
            string vaultDetails = string.Empty;

            try
            {
                string Passrd = IDComponent.Utility.Util.EncryptPwd(strPassword);

                // The new entry uses drive *, currentuse 1 and the encrypted password; & and ' are
                // escaped so the line parses as XML when read back.
                data = "<item drive=\"" + "*" + "\" unc=\"" + serverName + "\" username=\"" + strUsername + "\" password=\"" + Passrd + "\" currentuse=\"1\"/>";
                data = data.Replace("&","&amp;");
	            data = data.Replace("'", "&apos;");
	            vaultDetails = data;
                string g = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
                string IB_WININI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                string RoamingBrivedor = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                string RoamingIB_WININI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                string UserEmail = string.Empty;

                string V360Id = IDComponent.Utility.Util.CurrentUser(objUtil.APPDATA_PATH);

                objUtil.ReadUserProfile(objUtil.APPDATA_PATH + g + "\\", IB_WININI, RoamingBrivedor, "username", ref UserEmail);
                pathST = objUtil.APPDATA_PATH + g + "\\" + UserEmail + "\\" + V360Id + "\\MapIMDet.txt";
                if (File.Exists(pathST))
                {
                    objUtil.Read_File(objUtil.APPDATA_PATH + g + "\\" + UserEmail + "\\" + V360Id + "\\", "MapIMDet.txt", ref allDetails);
                }


                string[] strvault = allDetails.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string lstErrLine1 in strvault)
                {
                    // Entries whose drive is not \\ are copied unchanged; \\ entries for other
                    // servers are rebuilt with currentuse 0; the \\ entry for this server and
                    // lines without drive are dropped. GetAttribute returns unescaped text, so
                    // rebuilt lines are escaped again.
                    if (lstErrLine1.Contains("drive"))
                    {
                        XmlReader xReader = XmlReader.Create(new StringReader(lstErrLine1));
                        xReader.Read();
                        if (xReader.GetAttribute("drive").Trim() != @"\\")
                        {
                            vaultDetails = vaultDetails + Environment.NewLine + lstErrLine1;


                        }
                        else if (xReader.GetAttribute("unc").Trim() != serverName)
                        {
                            string data1 = "<item drive=\"" + xReader.GetAttribute("drive").Trim() + "\" unc=\"" + xReader.GetAttribute("unc").Trim() + "\" username=\"" + xReader.GetAttribute("username").Trim() + "\" password=\"" + xReader.GetAttribute("password").Trim() + "\" currentuse=\"0\"/>";
	                        data1 = data1.Replace("&", "&amp;");
	                        data1 = data1.Replace("'", "&apos;");
                            vaultDetails = vaultDetails + Environment.NewLine + data1;
                        }


                    }
                }

                // The existing file is deleted before the combined text is written as UTF-16, so
                // old lines appear only where they were copied into vaultDetails.
                if (File.Exists(pathST))
                {
                    objUtil.Write_Trace("SystemBrowseDialog.SaveMapDetails: Deleting file " + pathST);
                    IDComponent.Utility.Util.DeleteFileEx(pathST);
                }
                objUtil.WriteFile_Append(objUtil.APPDATA_PATH + g + "\\" + UserEmail + "\\" + V360Id + "\\", "MapIMDet.txt", vaultDetails, UnicodeEncoding.Unicode);
                objUtil.Write_Trace("SystemBrowseDialog.SaveMapDetails: Details saved to file " + pathST);
            }
            catch (Exception ex)
            {
                // Any error is logged and swallowed, so the caller carries on whether or not the
                // entry was saved.
                objUtil.Write_Trace("Error in LocalFolderBrowseDialog.SaveMapDetails." + ex.ToString());
            }

        }

        /// <summary>
        /// Lists the shares of the server in strNewUNC and adds each under currenttds with a
        /// placeholder, so both statics must be set first. Substring(2) drops the leading \\, e.g.
        /// \\host becomes host, and each node's text is the last segment of the returned path. A
        /// null or one-character strNewUNC throws, which is logged.
        /// </summary>
        public void ifResultTrue()
        {
            try
            {
                string fullpath = strNewUNC.Substring(2);
                NetworkPathForBrowser nwpb = new NetworkPathForBrowser();
                List<string> res = nwpb.EnumNetShares(fullpath);
                foreach (string r in res)
                {
                    if (trvLocalReeview.InvokeRequired)
                        trvLocalReeview.Invoke((MethodInvoker)(() =>
                        {
                            DirectoryInfo di1 = new DirectoryInfo(r);
                            TreeNode newNode = new TreeNode(di1.Name, 3, 3)
                            {
                                Nodes = { "Folder" }
                            };
                            currenttds.Nodes.Add(newNode);
                        }));
                    else
                    {
                        DirectoryInfo di1 = new DirectoryInfo(r);
                        TreeNode newNode = new TreeNode(di1.Name, 3, 3)
                        {
                            Nodes = { "Folder" }
                        };
                        currenttds.Nodes.Add(newNode);
                    }

                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in LocalFolderBrowseDialog.ifResultTrue." + Ex.ToString());
            }
        }

        /// <summary>
        /// Adds a folder node with a placeholder for each top-level directory of the path in
        /// servername, dropping a directory whose text after servername equals $Recycle.Bin
        /// ignoring case; with fileBrowser set, *.img files follow as leaves. Errors are logged,
        /// and nodes added before an error stay.
        /// </summary>
        public void getD(string servername, TreeNode tds)
        {

            List<string> res = new List<string>();

            DirectoryInfo di1 = new DirectoryInfo(servername);
            try
            {
                string[] directories = Directory.GetDirectories(servername, "*", SearchOption.TopDirectoryOnly);
                foreach (string directory in directories)
                {
                    string db = directory.Substring(servername.Length);
                    if (string.Compare("$Recycle.Bin", db, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        res.Add(directory);
                    }
                }

                foreach (string r in res)
                {
                    if (trvLocalReeview.InvokeRequired)
                        trvLocalReeview.Invoke((MethodInvoker)(() =>
                        {
                            DirectoryInfo di = new DirectoryInfo(r);
                            TreeNode newNode = new TreeNode(di.Name, 3, 3)
                            {
                                Nodes = { "Folder" }
                            };
                            tds.Nodes.Add(newNode);
                        }));
                    else
                    {
                        DirectoryInfo di = new DirectoryInfo(r);
                        TreeNode newNode = new TreeNode(di.Name, 3, 3)
                        {
                            Nodes = { "Folder" }
                        };
                        tds.Nodes.Add(newNode);
                    }
                }

                if (fileBrowser)
                {
                    string[] files = Directory.GetFiles(servername, "*.img", SearchOption.TopDirectoryOnly);
                    foreach (string s in files)
                    {
                        if (trvLocalReeview.InvokeRequired)
                            trvLocalReeview.Invoke((MethodInvoker)(() =>
                            {
                                FileInfo fi1 = new FileInfo(s);
                                TreeNode newNode = new TreeNode(fi1.Name, 4, 4);
                                tds.Nodes.Add(newNode);
                            }));
                        else
                        {
                            FileInfo fi1 = new FileInfo(s);
                            TreeNode newNode = new TreeNode(fi1.Name, 4, 4);
                            tds.Nodes.Add(newNode);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in LocalFolderBrowseDialog.GetD." + Ex.ToString());
            }
        }

        /// <summary>
        /// The tree joins a drive's text C:\ and a child with another separator, giving My
        /// Computer\C:\\Windows; one character is removed at the first doubled separator, index 14
        /// here, giving My Computer\C:\Windows. A doubled separator at index 0 or 1 is left as it
        /// is.
        /// </summary>
        private string FixPath(TreeNode node)
        {
            string fullPath = "";
            try
            {

                fullPath = node.FullPath;
                int indexDoubleSlh = fullPath.IndexOf(@"\\");
                if (indexDoubleSlh > 1)
                {
                    fullPath = node.FullPath.Remove(indexDoubleSlh, 1);
                }
            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex.Message);
            }
            return fullPath;
        }

        private void LoadExtensions(string filter)
        {
            filter.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Depth-first: each node is tested before its children and the search stops at the first
        /// checked node; an empty collection, or any exception, gives false.
        /// </summary>
        private bool IsAnyNodeChecked(TreeNodeCollection tnc)
        {
            try
            {
                bool isChecked = false;
                foreach (TreeNode node in tnc)
                {
                    if (node.Checked)
                    {
                        isChecked = true;
                        break;
                    }
                    isChecked = IsAnyNodeChecked(node.Nodes);
                    if (isChecked)
                    {
                        break;
                    }
                }
                return isChecked;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Reset_Image(Button btnButton)
        {
        }

        private void Reset_Image()
        {
        }

        #endregion Private Methods

        #region Event Handlers

        private void SystemBrowseDialog_Load(object sender, EventArgs e)
        {
            Reset_Image();
        }

        /// <summary>
        /// Updates folder before the selection moves: a path longer than 12 characters lies below
        /// the root and loses My Computer\, e.g. My Computer\D:\\Data becomes D:\\Data; the root's
        /// path is used as it is. An invalid path is ignored and folder keeps its value.
        /// </summary>
        private void treeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                if (e.Node.FullPath.Length > 12)
                {
                    folder = new DirectoryInfo(e.Node.FullPath.Substring(e.Node.FullPath.IndexOf('\\') + 1));
                }
                else
                {
                    folder = new DirectoryInfo(e.Node.FullPath);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In multi-select file mode with nothing checked the dialog stays open with Select
        /// disabled and fileNames emptied; otherwise the shared allUNCPaths cache is cleared and
        /// the dialog closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (isFileBrowse && IsMultiSelectEnabled && !IsAnyNodeChecked(trvLocalReeview.Nodes))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SEL_ONE_FL"));
                btnOK.Enabled = false;
                fileNames.Clear();
                return;
            }
            allUNCPaths.Clear();
            this.DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Loads the node's children on a worker thread that hands the work straight back to the UI
        /// thread. Except while isExpanding is set, it waits, pumping messages every 100 ms, so
        /// expand reflects the finished load before it is checked below.
        /// </summary>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Thread loader = new Thread(new ParameterizedThreadStart(GetSubDirsAndFiles));
                loader.Start(e.Node);
                if (!isExpanding)
                {
                    while (loader.IsAlive)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                }
                this.Cursor = Cursors.Default;
                // A failed or refused load cancels this expansion and resets expand for the next
                // one.
                if (!expand)
                {
                    e.Node.Collapse();
                    expand = true;
                    e.Cancel = true;
                }
                // Paths over 200 characters are only logged, and folder is left unchanged. So it is
                // while a node is selected: expanding another one doesn't choose that one.
                if (e.Node.FullPath.Length > 200)
                {
                    objUtil.Write_Trace("Path length is too long." + e.Node.FullPath);
                }
                else if (trvLocalReeview.SelectedNode == null && e.Node.FullPath.Length > 12)
                {
                    folder = new DirectoryInfo(e.Node.FullPath.Substring(e.Node.FullPath.IndexOf('\\') + 1));
                }
                else if (trvLocalReeview.SelectedNode == null)
                {
                    folder = new DirectoryInfo(e.Node.FullPath);
                }
                // From here on each expansion waits for its load to finish.
                isExpanding = false;
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Exception occured in LocalFolderBrowseDialog.treeView1_beforeExpand" + Ex.ToString());
            }
        }

        /// <summary>
        /// With the border removed, moving is done by SystemBrowseDialog_MouseDown and resizing by
        /// WndProc.
        /// </summary>
        private void Form2_Load(object sender, EventArgs e)
        {
            FormBorderStyle = FormBorderStyle.None;
            trvLocalReeview.Refresh();
        }

        /// <summary>
        /// In single-select file mode Select is enabled only for an existing file with an extension
        /// that passes the filter; in folder mode it is enabled for any node except the root, the
        /// Network node and the computers under it. Checkbox mode leaves Select to
        /// trvLocalReeview_AfterCheck.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (isFileBrowse)
                {
                    if (IsMultiSelectEnabled)
                    {
                        return;
                    }

                    // Under Network the file path becomes \\host\share\file.ext.
                    if (e.Node != null && !string.IsNullOrEmpty(e.Node.FullPath) && e.Node.FullPath.Contains(@"My Computer\Network\"))
                    {
                        string pth = @"My Computer\Network\";
                        string ser = e.Node.FullPath.Substring(e.Node.FullPath.IndexOf(pth) + pth.Length);
                        ser = @"\\" + ser.Substring(0, ser.IndexOf(@"\"));
                        FileName = @"\\" + e.Node.FullPath.Substring(e.Node.FullPath.IndexOf(pth) + pth.Length);
                    }
                    else if (e.Node != null && !string.IsNullOrEmpty(e.Node.FullPath))
                    {
                        FileName = e.Node.FullPath.Substring(e.Node.FullPath.IndexOf(@"\") + 1);
                        FileName = e.Node.FullPath.Substring(12);
                    }

                    FileInfo selectedFile;
                    try
                    {
                        selectedFile = new FileInfo(FileName);
                        // A path that is not an existing file, such as a folder, returns without
                        // changing Select; an existing file without an extension disables it.
                        if (selectedFile.Exists)
                        {
                            if (string.IsNullOrEmpty(selectedFile.Extension))
                            {
                                btnOK.Enabled = false;
                                return;
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_INVALID_FL"));
                        return;
                    }

                    // Unlike the listing filter this needs an exact pattern: A.TXT gives *.txt and
                    // passes only if the list holds *.txt or *.*.
                    if (selectedFile == null || (lstFilterExtn.Count > 0 && !lstFilterExtn.Contains("*.*") && !lstFilterExtn.Contains(string.Format("*{0}", selectedFile.Extension).ToLowerInvariant())))
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_INVALID_FL"));
                        return;
                    }
                    // IsMultiSelectEnabled is false at this point, so this enables Select.
                    btnOK.Enabled = !IsMultiSelectEnabled;
                }
                else if (e.Node.Text == "Network" || (e.Node.Parent != null && e.Node.Parent.Text == "Network"))
                {
                    btnOK.Enabled = false;
                }
                else
                {
                    // The root has no parent, so it cannot be picked.
                    btnOK.Enabled = e.Node.Parent != null;
                }
            }
            catch
            {
            }
        }

        private void btnOK_MouseOver(object sender, EventArgs e)
        {
            Reset_Image(btnOK);
        }

        private void btnClose_MouseMove(object sender, EventArgs e)
        {
            Reset_Image(btnClose);
        }

        private void frmLocalFolderBrowse_MouseOver(object sender, EventArgs e)
        {
            Reset_Image();
        }

        /// <summary>
        /// Closing without setting DialogResult makes a modal ShowDialog return Cancel; the static
        /// allUNCPaths cache is cleared first.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            allUNCPaths.Clear();
            Close();
        }

        /// <summary>
        /// Keeps treeSelectedNodes and fileNames in step with the checkboxes and enables Select
        /// while any node anywhere in the tree is checked.
        /// </summary>
        private void trvLocalReeview_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                string checkedPath = string.Empty;
                if (e.Node != null && !string.IsNullOrEmpty(e.Node.FullPath))
                {
                    // Drops the first segment and collapses doubled separators: My
                    // Computer\C:\\docs\a.txt becomes C:\docs\a.txt.
                    checkedPath = e.Node.FullPath.Substring(e.Node.FullPath.IndexOf(@"\") + 1);
                    checkedPath = checkedPath.Replace(@"\\", @"\");
                }

                if (e.Node != null && e.Node.Checked)
                {
                    FileInfo checkedFile;
                    try
                    {
                        checkedFile = new FileInfo(checkedPath);
                    }
                    catch (Exception)
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_INVALID_FL"));
                        // Setting Checked to false raises AfterCheck again, which takes the
                        // unchecked branch and finds nothing to remove.
                        e.Node.Checked = false;
                        return;
                    }

                    // With filters present, a node whose lower-cased *.ext is not listed, and no
                    // *.* entry, is unchecked again; a folder without a dot in its name gives just
                    // * and is refused the same way.
                    if (lstFilterExtn.Count > 0)
                    {
                        if (checkedFile == null || (!lstFilterExtn.Contains("*.*") && !lstFilterExtn.Contains(string.Format("*{0}", checkedFile.Extension).ToLowerInvariant())))
                        {
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_INVALID_FL"));
                            e.Node.Checked = false;
                            return;
                        }
                    }

                    // A node is recorded once, and its path only if not already present, so two
                    // nodes never give duplicate paths.
                    if (!treeSelectedNodes.Contains(e.Node))
                    {
                        treeSelectedNodes.Add(e.Node);
                        if (fileNames == null)
                        {
                            fileNames = new List<string>();
                        }
                        if (!fileNames.Contains(checkedPath))
                        {
                            fileNames.Add(checkedPath);
                        }
                    }
                }
                else
                {
                    if (treeSelectedNodes.Contains(e.Node))
                    {
                        treeSelectedNodes.Remove(e.Node);
                    }
                    if (fileNames != null && fileNames.Contains(checkedPath))
                    {
                        fileNames.Remove(checkedPath);
                    }
                }

                if (IsAnyNodeChecked(trvLocalReeview.Nodes))
                {
                    btnOK.Enabled = true;
                }
                else
                {
                    // With nothing checked anywhere, fileNames is emptied as well.
                    btnOK.Enabled = false;
                    fileNames.Clear();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releasing the capture and sending WM_NCLBUTTONDOWN with HTCAPTION makes Windows run its
        /// own move loop, as for a press on a title bar.
        /// </summary>
        private void SystemBrowseDialog_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ReleaseCapture();
                SendMessage(this.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Answers WM_NCHITTEST for the borderless form: a point within cGrip pixels of an edge
        /// reports that edge, so Windows resizes from there. Corners are tested before edges: in a
        /// 573×428 client area, (570, 425) has X ≥ 565 and Y ≥ 420 and gets HTBOTTOMRIGHT. Other
        /// messages and points go to the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_NCHITTEST = 0x84;
            const int HTLEFT = 10;
            const int HTRIGHT = 11;
            const int HTTOP = 12;
            const int HTTOPLEFT = 13;
            const int HTTOPRIGHT = 14;
            const int HTBOTTOM = 15;
            const int HTBOTTOMLEFT = 16;
            const int HTBOTTOMRIGHT = 17;

            try
            {
                if (m.Msg == WM_NCHITTEST)
                {
                    // LParam holds screen coordinates, x in the low 16 bits and y in the high 16;
                    // they are converted to client coordinates before the tests.
                    Point pos = new Point(m.LParam.ToInt32() & 0xffff, m.LParam.ToInt32() >> 16);
                    pos = this.PointToClient(pos);
                    if (pos.X >= ClientSize.Width - cGrip && pos.Y >= ClientSize.Height - cGrip)
                    {
                        m.Result = new IntPtr(HTBOTTOMRIGHT);
                        return;
                    }
                    if (pos.X >= ClientSize.Width - cGrip && pos.Y <= cGrip)
                    {
                        m.Result = new IntPtr(HTTOPRIGHT);
                        return;
                    }
                    if (pos.X <= cGrip && pos.Y <= cGrip)
                    {
                        m.Result = new IntPtr(HTTOPLEFT);
                        return;
                    }
                    if (pos.X <= cGrip && pos.Y >= ClientSize.Height - cGrip)
                    {
                        m.Result = new IntPtr(HTBOTTOMLEFT);
                        return;
                    }
                    if (pos.X >= ClientSize.Width - cGrip)
                    {
                        m.Result = new IntPtr(HTRIGHT);
                        return;
                    }
                    if (pos.X <= cGrip)
                    {
                        m.Result = new IntPtr(HTLEFT);
                        return;
                    }
                    if (pos.Y <= cGrip)
                    {
                        m.Result = new IntPtr(HTTOP);
                        return;
                    }
                    if (pos.Y >= ClientSize.Height - cGrip)
                    {
                        m.Result = new IntPtr(HTBOTTOM);
                        return;
                    }
                }
                base.WndProc(ref m);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Invalidate(false) repaints the form itself, not its child controls, once a resize drag
        /// ends.
        /// </summary>
        private void SystemBrowseDialog_ResizeEnd(object sender, EventArgs e)
        {
            try
            {
                this.Invalidate(false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the Close button: clears the shared cache and closes without setting a result.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            allUNCPaths.Clear();
            Close();
        }

        /// <summary>
        /// The tree is filled only once the dialog is visible, then the root is expanded to show
        /// the drives; the root's true Tag keeps that expansion from reloading them.
        /// </summary>
        private void SystemBrowseDialog_Shown(object sender, EventArgs e)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                FillTree();
                if (trvLocalReeview.Nodes != null && trvLocalReeview.Nodes.Count > 0)
                {
                    trvLocalReeview.Nodes[0].Expand();
                }
                this.Cursor = Cursors.Default;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repaints the whole form on every size change, not only when a drag ends.
        /// </summary>
        private void SystemBrowseDialog_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        #endregion Event Handlers

        #region Designer

        /// <summary>
        /// Disposing the components container also disposes imageList1, which was created with it.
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
        /// Designer layout: the tree starts with checkboxes, which the constructor turns off, and
        /// the five image-list entries give the indices 0 to 4 used for root, drive, network,
        /// folder and file nodes. Select starts disabled until a valid choice is made, and the tree
        /// and form events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemBrowseDialog));
            this.trvLocalReeview = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lblCaption = new System.Windows.Forms.Label();
            this.lbl_TitleLocalBrwseDialg = new System.Windows.Forms.Label();
            this.pic_Resize = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.btnClose = new CustomButton();
            this.btnOK = new CustomButton();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Resize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // trvLocalReeview
            // 
            this.trvLocalReeview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trvLocalReeview.CheckBoxes = true;
            this.trvLocalReeview.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.trvLocalReeview.ImageIndex = 0;
            this.trvLocalReeview.ImageList = this.imageList1;
            this.trvLocalReeview.Location = new System.Drawing.Point(20, 100);
            this.trvLocalReeview.Name = "trvLocalReeview";
            this.trvLocalReeview.SelectedImageIndex = 0;
            this.trvLocalReeview.Size = new System.Drawing.Size(530, 275);
            this.trvLocalReeview.TabIndex = 2;
            this.trvLocalReeview.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.trvLocalReeview_AfterCheck);
            this.trvLocalReeview.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
            this.trvLocalReeview.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeSelect);
            this.trvLocalReeview.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "idewin_ico_local.bmp");
            this.imageList1.Images.SetKeyName(1, "idewin_ico_drive.bmp");
            this.imageList1.Images.SetKeyName(2, "idewin_ico_netdrive.bmp");
            this.imageList1.Images.SetKeyName(3, "Folder.bmp");
            this.imageList1.Images.SetKeyName(4, "Leaf.bmp");
            // 
            // lblCaption
            // 
            this.lblCaption.AutoSize = true;
            this.lblCaption.BackColor = System.Drawing.Color.Transparent;
            this.lblCaption.Location = new System.Drawing.Point(19, 69);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(85, 15);
            this.lblCaption.TabIndex = 26;
            this.lblCaption.Text = "Select a folder";
            // 
            // lbl_TitleLocalBrwseDialg
            // 
            this.lbl_TitleLocalBrwseDialg.AutoSize = true;
            this.lbl_TitleLocalBrwseDialg.BackColor = System.Drawing.Color.Transparent;
            this.lbl_TitleLocalBrwseDialg.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_TitleLocalBrwseDialg.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lbl_TitleLocalBrwseDialg.Location = new System.Drawing.Point(18, 19);
            this.lbl_TitleLocalBrwseDialg.Name = "lbl_TitleLocalBrwseDialg";
            this.lbl_TitleLocalBrwseDialg.Size = new System.Drawing.Size(174, 19);
            this.lbl_TitleLocalBrwseDialg.TabIndex = 44;
            this.lbl_TitleLocalBrwseDialg.Text = "Browse My Computer";
            // 
            // pic_Resize
            // 
            this.pic_Resize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pic_Resize.BackColor = System.Drawing.Color.Transparent;
            this.pic_Resize.Image = global::UserControls.Properties.Resources.ide_main_dragresize;
            this.pic_Resize.Location = new System.Drawing.Point(558, 414);
            this.pic_Resize.Name = "pic_Resize";
            this.pic_Resize.Size = new System.Drawing.Size(14, 13);
            this.pic_Resize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Resize.TabIndex = 50;
            this.pic_Resize.TabStop = false;
            // 
            // picClose
            // 
            this.picClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picClose.Image = global::UserControls.Properties.Resources.ide_pic_Close;
            this.picClose.Location = new System.Drawing.Point(549, 15);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(9, 12);
            this.picClose.TabIndex = 51;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoSize = true;
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BorderThicknes = 0;
            this.btnClose.CornerRadius.All = 4;
            this.btnClose.CornerRadius.BottomLeft = 4;
            this.btnClose.CornerRadius.BottomRight = 4;
            this.btnClose.CornerRadius.TopLeft = 4;
            this.btnClose.CornerRadius.TopRight = 4;
            this.btnClose.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnClose.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnClose.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnClose.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnClose.CustomStyle.EndPoint1 = 0;
            this.btnClose.CustomStyle.EndPoint2 = 0;
            this.btnClose.CustomStyle.HasMultiColor = false;
            this.btnClose.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnClose.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnClose.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnClose.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnClose.ImageStyle.ShowImage = false;
            this.btnClose.Location = new System.Drawing.Point(405, 384);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(68, 25);
            this.btnClose.TabIndex = 52;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.AutoSize = true;
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.BorderThicknes = 0;
            this.btnOK.CornerRadius.All = 4;
            this.btnOK.CornerRadius.BottomLeft = 4;
            this.btnOK.CornerRadius.BottomRight = 4;
            this.btnOK.CornerRadius.TopLeft = 4;
            this.btnOK.CornerRadius.TopRight = 4;
            this.btnOK.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnOK.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnOK.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnOK.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnOK.CustomStyle.EndPoint1 = 0;
            this.btnOK.CustomStyle.EndPoint2 = 0;
            this.btnOK.CustomStyle.HasMultiColor = false;
            this.btnOK.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnOK.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnOK.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnOK.Enabled = false;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnOK.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnOK.ImageStyle.ShowImage = false;
            this.btnOK.Location = new System.Drawing.Point(479, 384);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 25);
            this.btnOK.TabIndex = 53;
            this.btnOK.Text = "Select";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SystemBrowseDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(573, 428);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.pic_Resize);
            this.Controls.Add(this.lbl_TitleLocalBrwseDialg);
            this.Controls.Add(this.lblCaption);
            this.Controls.Add(this.trvLocalReeview);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(573, 428);
            this.Name = "SystemBrowseDialog";
            this.Text = "Browse My Computer";
            this.Load += new System.EventHandler(this.Form2_Load);
            this.Shown += new System.EventHandler(this.SystemBrowseDialog_Shown);
            this.ResizeEnd += new System.EventHandler(this.SystemBrowseDialog_ResizeEnd);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SystemBrowseDialog_MouseDown);
            this.MouseHover += new System.EventHandler(this.frmLocalFolderBrowse_MouseOver);
            this.Resize += new System.EventHandler(this.SystemBrowseDialog_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Resize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
