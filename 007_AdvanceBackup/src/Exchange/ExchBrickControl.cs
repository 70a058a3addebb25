/*
 * Provides the Exchange brick-level panel: in backup mode the user ticks servers, storage groups,
 * databases or mailboxes in a tree; in restore mode the user picks one mailbox and a PST file.
 * Launch must run first. It records the mode in IsBackupOp, reads ExchVersion, creates util and
 * objExchangeServer, and lays out the panels. It then loads the tree on a separate thread while
 * pumping UI messages, and in backup mode re-ticks the saved selection. btnNext_Click, shared by
 * the Schedule Now and Restore buttons, reads the controls into a Brick_Value and joins its fields
 * with pairs of backspace characters into one set string. A backup then writes that string to
 * files and profile entries and raises LaunchSchedulerScreen; a restore goes through
 * DoBricklevelRestore, which runs an external program on bgRestore. ExchVersion, g_bClusterExch,
 * m_MailboxesVSS and txtExBrickTmpPath are shared by the loading, saving and restore paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.DirectoryServices;

using AdvanceBackup.Properties;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;
using IDComponent.Localization;


namespace AdvanceBackup.Exchange
{
    public partial class ExchBrickControl : UserControl
    {
        /// <summary>
        /// Holds one set's settings as text before they are concatenated into the set file.
        /// btnNext_Click and btnSaveBkpset_Click write the fields in a fixed order: name, server,
        /// domain, select-all, date-wise, message-wise, search option, from date, to date, subject,
        /// attachment, users, folders, version. SetStoredValues reads them back by position, so the
        /// order must not change.
        /// </summary>
        public struct Brick_Value
        {
            /// <summary>
            /// Set name chosen from the online/local radio buttons; a local set carries the
            /// "[Local]" suffix.
            /// </summary>
            public string sBackupSetName;
            /// <summary>
            /// Machine name by default; when the tree holds more than one root node, each root's
            /// text replaces it per loop pass.
            /// </summary>
            public string sServerName;
            /// <summary>
            /// Dotted domain name derived from the RootDSE naming context.
            /// </summary>
            public string sDomainName;
            /// <summary>
            /// Semicolon-terminated list of checked tree entries, each prefixed by its node Name
            /// such as "MB_" or "US_".
            /// </summary>
            public string sUsersname;
            /// <summary>
            /// Checked folder names from lvwFolders, joined by ';' with a trailing ';', for example
            /// "Inbox;Drafts;"; with nothing checked it is just ";".
            /// </summary>
            public string sFoldersname;
            /// <summary>
            /// "1" when all messages are to be backed up, otherwise "0".
            /// </summary>
            public string sSelectAll;
            /// <summary>
            /// Search combo SelectedIndex as text: "0" for full match, "1" for sub-string match,
            /// "-1" when only the combo's Text is set and no item is selected.
            /// </summary>
            public string sSearchingOption;
            public string sDatawise;
            public string sFromDate;
            public string sToDate;
            public string sMessageWise;
            public string sSubject;
            public string sAttachment;
            /// <summary>
            /// Exchange version number written into the set; a 2013 server is recorded as 2010.
            /// </summary>
            public int lexchversion;
            public string cpydata;
            public string merdata;
            public string rlcdata;
        }

        /// <summary>
        /// Managed copy of the native TreeView item structure sent with TVM_SETITEM. Field order
        /// and types must match the native layout, because StructureToPtr copies the fields in
        /// sequence. Only mask, hItem, state and stateMask are filled by HideCheckBox.
        /// </summary>
        public struct TVITEM
            {
                public int mask;
                public IntPtr hItem;
                public int state;
                public int stateMask;
                [MarshalAs(UnmanagedType.LPTStr)]
                public String lpszText;
                public int cchTextMax;
                public int iImage;
                public int iSelectedImage;
                public int cChildren;
                public IntPtr lParam;
            }

        /// <summary>
        /// Backup target chosen by the radio buttons; the radio handlers store it in
        /// BackupTypeValue.
        /// </summary>
        private enum BackupType
        {
            OnlineBackup = 0,
            LocalBackup = 1,
            Both = 2
        }

        /// <summary>
        /// Win32 SendMessage, used only to send TVM_SETITEM straight to the tree's native window.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Status file that DoBricklevelRestore deletes and then writes "1" into before the restore
        /// starts.
        /// </summary>
        public const String BRICKRSTSTATUS = "IBExchBrickRestoreStatus.txt";
        /// <summary>
        /// Marker file that DoBricklevelRestore deletes from Session\restore and re-creates empty
        /// under Session.
        /// </summary>
        public const String BRICKRESTORE = "IBExchBrickRestore.txt";
        /// <summary>
        /// Backup set file name; for a cluster server the ".txt" is replaced by
        /// "_&lt;server&gt;.txt", e.g. ExchBrickBKSet_SRV2.txt.
        /// </summary>
        public const String EXCHBRICKBKSET = "ExchBrickBKSet.txt";
        /// <summary>
        /// Restore set file, written by btnNext_Click with the copy/merge/replace flags appended.
        /// </summary>
        public const String EXCHBRICKRSTSET = "ExchBrickRstSet.txt";

        /// <summary>
        /// Tells TVM_SETITEM that only the state and stateMask members are to be applied.
        /// </summary>
        public const int TVIF_STATE = 0x8;
        /// <summary>
        /// Selects the state-image bits of an item's state; writing zero there removes the check
        /// box image.
        /// </summary>
        public const int TVIS_STATEIMAGEMASK = 0xF000;
        public const int TV_FIRST = 0x1100;      // TreeView messages
        /// <summary>
        /// TV_FIRST + 63, the TreeView message that updates one item's attributes.
        /// </summary>
        public const int TVM_SETITEM = TV_FIRST + 63;

        /// <summary>
        /// Re-entry guard for tvExchBrick_AfterCheck: while false, a Checked change made by the
        /// handler itself does not propagate again.
        /// </summary>
        bool bCall = true;
        /// <summary>
        /// These static strings are looked up by resource key once, when the type is first used;
        /// the instance ones below are looked up per control.
        /// </summary>
        public static string EXCHBRICKINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKINI");
        public static string IBREGEXE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERA_BRIVEDOR_REGEXE");
        public static string BRICKSTATUS = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKSTATUSTXT");
        private static string ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

        /// <summary>
        /// Folder segment placed under AppDataPath or ExePath whenever profile, set and status file
        /// paths are built.
        /// </summary>
        public string IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        public string IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

        private string IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
        private string IBIDEXCHBRICKBKSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKBKSET");

        /// <summary>
        /// PST path passed to the ClusterRestore command; set by btnNext_Click only for cluster,
        /// 2010 or 2013 restores.
        /// </summary>
        string g_sExchBrickTmpPath = string.Empty;
        /// <summary>
        /// Text of the mailbox node selected for restore, passed as the first ClusterRestore
        /// argument.
        /// </summary>
        string strRestoreMailBox = string.Empty;        
        /// <summary>
        /// Saved online backup path read in Launch; rbOnlineBackup_CheckedChanged puts it back in
        /// the text box when the user returns to online backup.
        /// </summary>
        string strTempBackupLocation = string.Empty;

        /// <summary>
        /// Filled by ExchangeServer2010. The server-name key maps to a backspace-separated list of
        /// first-level items, and "server\item" keys map to backspace-separated child lists. It is
        /// kept so a change of server in the combo can rebuild the tree without querying Exchange
        /// again.
        /// </summary>
        Hashtable m_MailboxesVSS = new Hashtable();

        /// <summary>
        /// Set from GetExchangeVersionInfo in Launch; 0 means no Exchange, and 2003, 2007, 2010 and
        /// 2013 pick different loading and set formats.
        /// </summary>
        private long ExchVersion;
        /// <summary>
        /// True for backup, false for restore; set by Launch and checked by the paint, browse, save
        /// and next handlers.
        /// </summary>
        bool IsBackupOp = false;        

        /// <summary>
        /// Runs the external restore program off the UI thread; its completion handler re-enables
        /// the buttons.
        /// </summary>
        BackgroundWorker bgRestore = null;
        BackgroundWorker bgLoadExchBrick = null;

        /// <summary>
        /// Created anew by each Launch; used for version detection and for the 2003 data load.
        /// </summary>
        private ExchangeServer objExchangeServer;
        /// <summary>
        /// Selects the cluster form of the set string and of the restore command. It is set from
        /// several sources: more than one 2010/2013 server, the ClusterEXCH profile value, and a
        /// 2010/2013 version read by bgRestore_DoWork.
        /// </summary>
        private bool g_bClusterExch;
        private BackupType BackupTypeValue;
        /// <summary>
        /// Created in Launch; handlers that use it rely on Launch having run first.
        /// </summary>
        private IDComponent.Utility.Util util;
        /// <summary>
        /// Set true before the 2003/2007 loader thread starts; the loader clears it when no data
        /// comes back, and Launch reads it after the thread ends.
        /// </summary>
        private bool isEISRunning;
        /// <summary>
        /// Same role as isEISRunning for the 2010/2013 loader.
        /// </summary>
        private bool isExchInstalled;

        /// <summary>
        /// Builds the designer controls and attaches the worker handlers; no Exchange access
        /// happens until Launch.
        /// </summary>
        public ExchBrickControl()
        {
            InitializeComponent();
            bgRestore = new BackgroundWorker();
            bgRestore.DoWork += bgRestore_DoWork;
            bgRestore.RunWorkerCompleted += bgRestore_RunWorkerCompleted;
            bgLoadExchBrick = new BackgroundWorker();
            bgLoadExchBrick.DoWork += bgLoadExchBrick_DoWork;
            bgLoadExchBrick.RunWorkerCompleted += bgLoadExchBrick_RunWorkerCompleted;

            #region LocalizationUtility

            // Controls are re-rendered for a chosen language only when it differs from en-US, so
            // English keeps the designer text.
            if (LocalizationResourceManager.Instance.UserChosenLanguage != "en-US")
            {                
                this.RenderControls();
            }

            #endregion
        }

        /// <summary>
        /// Removes the check box of a single tree node by clearing its state-image bits through the
        /// native control, which the managed TreeView cannot do per node. Any failure is ignored
        /// and the box stays.
        /// </summary>
        private void HideCheckBox(TreeNode node)
        {
            try
            {
                TVITEM tvi = new TVITEM();
                tvi.hItem = node.Handle;
                tvi.mask = TVIF_STATE;
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                tvi.state = 0;

                // The message's lParam must point to a native TVITEM, so the structure is copied
                // into unmanaged memory first.
                IntPtr lparam = Marshal.AllocHGlobal(Marshal.SizeOf(tvi));
                Marshal.StructureToPtr(tvi, lparam, false);

                // wParam is unused by TVM_SETITEM and stays zero; the tree's handle is taken from
                // the node so the message reaches its owning control.
                SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, lparam);
            }
            catch
            {
            }            
        }

        /// <summary>
        /// For the node whose Name is ROOT, the check box is hidden before drawing; every node is
        /// then drawn by the default renderer through DrawDefault. Name is upper-cased and trimmed,
        /// so "root" or "ROOT " also match.
        /// </summary>
        private void tvExchBrick_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                if (e.Node.Name.ToString().ToUpper().Trim() == "ROOT")
                {
                    HideCheckBox(e.Node);
                }
                e.DrawDefault = true;
            }
            catch
            {
            }
        }

        void bgLoadExchBrick_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            
        }

        void bgLoadExchBrick_DoWork(object sender, DoWorkEventArgs e)
        {
            
        }

        /// <summary>
        /// Supplies AppDataPath, ExePath and UserName for every path built here; the host must set
        /// it before Launch or any button handler runs.
        /// </summary>
        public AppDetails ApplicationDetails
        {
            get;
            set;
        }

        /// <summary>
        /// Draws a filled, outlined rounded rectangle. The bounds are first shrunk by the pen width
        /// rounded up. Each corner arc sits in a CornerRadius-by-CornerRadius box, so the value
        /// acts as the arc's diameter. The fill is painted before the outline so the border stays
        /// on top.
        /// </summary>
        private void DrawRoundedRectangle(System.Drawing.Graphics gfx, System.Drawing.Rectangle Bounds, int CornerRadius, System.Drawing.Pen DrawPen, System.Drawing.Color FillColor)
        {
            try
            {
                // A pen of width 1.5 gives an offset of 2, so the outline never spills past the
                // original bounds.
                int StrokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = System.Drawing.Rectangle.Inflate(Bounds, -StrokeOffset, -StrokeOffset);
                DrawPen.StartCap = DrawPen.EndCap = System.Drawing.Drawing2D.LineCap.Round;
                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();
                // Top-left, top-right, bottom-right and bottom-left arcs start at 180, 270, 0 and
                // 90 degrees and each sweep 90; CloseAllFigures then joins them with straight
                // edges.
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - CornerRadius, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();
                gfx.FillPath(new System.Drawing.SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Paint handler shared by pnlTreeView, pnlImportProc and panel1. It draws a thin grey-blue
        /// border and does nothing in backup mode.
        /// </summary>
        private void panelsPaint(object sender, PaintEventArgs e)
        {
            try
            {
                if (IsBackupOp == true)
                {
                    return;
                }
                System.Drawing.Graphics gfx = e.Graphics;
                // The rectangle starts one pixel outside the panel and is one pixel larger. After
                // DrawRoundedRectangle shrinks it by the pen width, a 400x320 panel gives
                // (-1,-1,401,321) to (0,0,399,319), so the border lies on the panel's own edge.
                System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(-1, -1, (((Panel)(sender)).Width + 1), (((Panel)(sender)).Height + 1));
                System.Drawing.Pen DrawPen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(120, 150, 166));
                Graphics gfxp = this.CreateGraphics();
                DrawRoundedRectangle(gfx, bounds, 1, DrawPen, Color.Transparent);
                DrawPen.Dispose();
                gfxp.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the 2010/2013 tree for one server from the cached table: a ROOT node with the
        /// server name, its items as "MB_" children, and their children as "US_" nodes. Each "US_"
        /// node gets one blank child so it shows an expand sign; tvExchBrick_AfterExpand swaps that
        /// placeholder for mailboxes on first expansion.
        /// </summary>
        private void FillExchBrickTreeView(string sServerName, Hashtable exchangeDataTable)
        {

            string su_mbx = string.Empty;
            Hashtable hFolders = new Hashtable();
            try
            {

                // The whole tree is rebuilt, so any ticks made for a previously selected server
                // are lost.
                tvExchBrick.Nodes.Clear();
                
                
                su_mbx = sServerName;

                 
                // The node Name "ROOT" is what tvExchBrick_AfterCheck and tvExchBrick_DrawNode
                // test to keep the server node from being checked.
                TreeNode g = tvExchBrick.Nodes.Add("ROOT", su_mbx);

                
                // Lists are separated by character 8 (backspace). A server key missing from the
                // table makes ToString throw on null; the catch below then leaves only the root
                // node.
                string[] arrMailBox = exchangeDataTable[su_mbx].ToString().Split((char)8);

                foreach (string mbx in arrMailBox)
                {
                    if (mbx != string.Empty)
                    {
                        // Several nodes share the key "MB_"; TreeView allows duplicate keys, and
                        // here the Name acts as a type tag that GetCheckedNodes puts in front of
                        // each path.
                        g.Nodes.Add("MB_", mbx);
                        Object o = exchangeDataTable[su_mbx + "\\" + mbx];
                        if (o != null)
                        {
                            string[] arrFolders = exchangeDataTable[su_mbx + "\\" + mbx].ToString().Split((char)8);

                            foreach (string Fname in arrFolders)
                            {
                                if (Fname != "")
                                {
                                    // The child just added to the last "MB_" node gets the
                                    // empty-text placeholder that marks it as not yet loaded.
                                    g.Nodes[g.Nodes.Count - 1].Nodes.Add("US_", Fname).Nodes.Add(string.Empty);
                                }
                            }
                        }
                    }
                }

                //begin expanion of all nodes.
                for (int i = 0; i < tvExchBrick.Nodes[0].Nodes.Count; i++)
                {
                    tvExchBrick.Nodes[i].Expand();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the 2003/2007 tree: ROOT with the server name, storage groups as "SG_" children
        /// from the server's '#'-separated list, and mailboxes as "MB_" grandchildren from each
        /// group's list, each with a blank placeholder child. Storage group lists are looked up by
        /// group name alone, not by a server-prefixed key.
        /// </summary>
        private void FillExchangeTreeView(string sServerName, Hashtable exchangeDataTable)
        {

            try
            {

                tvExchBrick.Nodes.Clear();
                
                TreeNode nStorageGroup = tvExchBrick.Nodes.Add("ROOT", sServerName);

                // A missing key throws here or in the inner lookup; the catch keeps whatever nodes
                // were added so far.
                string[] arrStorageGroup = exchangeDataTable[sServerName].ToString().Split('#');

                foreach (string storGroup in arrStorageGroup)
                {
                    if (storGroup != string.Empty)
                    {
                        nStorageGroup.Nodes.Add("SG_", storGroup);

                        string[] arrMailBox = exchangeDataTable[storGroup].ToString().Split('#');

                        foreach (string mbx in arrMailBox)
                        {
                            if (mbx != string.Empty)
                            {
                                nStorageGroup.Nodes[nStorageGroup.Nodes.Count - 1].Nodes.Add("MB_", mbx).Nodes.Add(string.Empty);
                            }
                        }
                    }
                }

                // Only the server node is expanded, which shows the storage groups without loading
                // anything.
                if (tvExchBrick.Nodes[0].Nodes.Count > 0)
                {
                    tvExchBrick.Nodes[0].Expand();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Walks the nodes depth first and returns one line per checked node: its Name followed by
        /// its path without the first segment. A node "US_" at "SRV1\SG1\DB1" gives "US_SG1\DB1". A
        /// checked node stands for its whole subtree, so its children are not listed again. Nested
        /// results are added with AppendLine, which leaves blank lines that callers remove with
        /// RemoveEmptyEntries.
        /// </summary>
        protected string GetCheckedNodes(TreeNodeCollection tnc)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                foreach (TreeNode tn in tnc)
                {
                    if (tn.Checked == true)
                    {
                        // For a node with no backslash in its path (a root), IndexOf gives -1 and
                        // the whole path is kept.
                        string sNode = tn.Name + tn.FullPath.Substring(tn.FullPath.IndexOf("\\") + 1);
                        if (sNode.Length > 0)
                        {
                            sb.AppendLine(sNode);
                        }
                    }

                    string sNode1 = "";

                    // A node's Name can't equal both "SG_" and "MB_", so this branch runs for
                    // every unchecked node.
                    if ((tn.Checked == false && tn.Name != "SG_") || (tn.Checked == false && tn.Name != "MB_"))
                    {
                        //check folder node.
                        sNode1 = GetCheckedNodes(tn.Nodes);
                    }

                    if (sNode1.Length > 0)
                    {
                        sb.AppendLine(sNode1);
                    }
                }

                return sb.ToString();
            }
            catch (Exception)
            {
                // An exception yields "", which callers read the same as nothing checked.
                return "";
            }
        }

        /// <summary>
        /// True when no direct child is unchecked; a node with no children counts as all checked. A
        /// blank placeholder child that is unchecked makes it false.
        /// </summary>
        private bool IsAllChildChecked(TreeNode currentNode)
        {

            try
            {
                foreach (TreeNode current in currentNode.Nodes)
                {
                    if (current.Checked == false)
                    {
                        
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Gives every descendant the same check state as the parent. Blank placeholder nodes are
        /// skipped, so they stay unchecked and are never reported as selections. Each assignment
        /// raises AfterCheck for that child as well.
        /// </summary>
        private void CheckChildren_ParentSelected(TreeNode node, bool isChecked)
        {
            try
            {
                foreach (TreeNode current in node.Nodes)
                {
                    if(current.Text.Trim() == "")
                        continue;
                    current.Checked = isChecked;
                    if (current.Nodes.Count > 0)
                    {
                        this.CheckChildren_ParentSelected(current, isChecked);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// In backup mode, picks a writable folder for the temporary backup path. In restore mode,
        /// picks a PST file and rewrites a mapped network drive letter as its UNC path. Cancelling
        /// either dialog leaves the text box as it was, and any exception is swallowed.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {

                IDComponent.Utility.Util utility=new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                if (IsBackupOp == true)
                {
                    UserControls.LocalFolderBrowseDialog folderBrowserDialog = new LocalFolderBrowseDialog();
                    folderBrowserDialog.IncludeNetworkDrive = true;
                    folderBrowserDialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                    String fileName = string.Empty;
                    bool IsDirectoryHasWritePermission = false;
                    // Reopens the folder dialog until a writable folder is chosen. An empty
                    // selection also keeps the flag false and reopens it. Cancel returns before
                    // the text box changes.
                    do
                    {
                        if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                        {
                            fileName = folderBrowserDialog.SelectedFolder;
                            if(!string.IsNullOrEmpty(fileName))
                            {
                                IsDirectoryHasWritePermission = utility.ChkforWriteAccess_Folder(fileName);
                                if (IsDirectoryHasWritePermission == false)
                                {
                                    MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), fileName), string.Empty, MessageBoxFormButtons.OK);
                                }
                            }
                        }
                        else
                        {
                            return;
                        }
                    } while (IsDirectoryHasWritePermission == false);
                    txtExBrickTmpPath.Text = fileName;
                }
                else
                {
                    string FileExtension = "";
                    UserControls.LocalFileBrowseDialog openFileDialog = new UserControls.LocalFileBrowseDialog();
                    openFileDialog.IncludeNetworkDrive = true;
                    openFileDialog.Filter = "*.pst";
                    openFileDialog.Caption = LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTPSTFILE");
                    
                    // Loops until a file whose extension reads ".pst" is chosen; Cancel breaks out
                    // with the text box unchanged.
                    do
                    {
                        if (openFileDialog.ShowDialog() != DialogResult.OK)
                        {
                            break;
                        }
                        FileExtension = openFileDialog.FileName.Trim();
                        // Takes four characters from the last dot and lower-cases them:
                        // "D:\mail\User1.PST" gives ".pst". A name without a dot, or with fewer
                        // than three characters after it, throws and ends the handler through the
                        // catch.
                        FileExtension = FileExtension.Substring(FileExtension.LastIndexOf("."), 4).ToLowerInvariant();
                        if (FileExtension != ".pst")
                        {
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_INAVLIDFILE"));
                        }
                        else
                        {
                            txtExBrickTmpPath.Text = openFileDialog.FileName.Trim();

                            // Only a path that starts with a letter is checked for a network
                            // drive; a UNC path starting with '\' is kept as is.
                            string sDriveLetter = txtExBrickTmpPath.Text[0].ToString();
                            if (char.IsLetter(sDriveLetter, 0))
                            { 
                                DriveInfo di = new DriveInfo(sDriveLetter); 
                                if(di.DriveType == DriveType.Network)
                                {
                                    // Substring(2) below drops the "Z:" so the rest of the path is
                                    // appended to the share: "Z:\pst\User1.pst" on a drive mapped
                                    // to "\\srv\share" becomes "\\srv\share\pst\User1.pst".
                                    string sDestPath = utility.LetterToUNCPath(sDriveLetter);
                                    // When no UNC path is found, the drive-letter path stays in
                                    // the box and the failure is only traced.
                                    if(string.IsNullOrEmpty(sDestPath.ToString().Trim()))
                                    {
                                        utility.Write_Trace("Brick Level Restore: Unable to get the UNC path for destination drive: " + sDriveLetter);
                                    }
                                    else
                                    { 
                                         // Replace the local drive with UNC Path
                                         txtExBrickTmpPath.Text = sDestPath + txtExBrickTmpPath.Text.Substring(2);
                                    }
                                     utility.Write_Trace("Brick Level Restore UNC Path: " + txtExBrickTmpPath.Text);
                                } 
                            } 
                        }
                    } while (FileExtension != ".pst");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces the whole file with Content, creating it if needed. Failures are swallowed, so
        /// callers cannot tell whether the status was written.
        /// </summary>
        public static void WriteExchangeStatus(string Path, string Content)
        {
            try
            {
                using (StreamWriter objWriter = new StreamWriter(Path))
                {
                    objWriter.Write(Content);
                    objWriter.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs an executable with arguments, hidden and without the shell, and returns only once
        /// it has exited. The exit code is not read, and any failure to start is swallowed, so
        /// callers see the same return either way.
        /// </summary>
        public void ExecuteShellforSQlExchange(string Executepath, string sCmdLine)
        {
            try
            {
                // Off Windows a program is started by a path with '/' separators and no quotes.
                ProcessStartInfo pinfo = new ProcessStartInfo(Executepath.Trim('"').Replace('\\', Path.DirectorySeparatorChar), sCmdLine);
                // Redirecting standard output requires UseShellExecute to be false.
                pinfo.UseShellExecute = false;
                pinfo.ErrorDialog = false;
                pinfo.CreateNoWindow = true;
                pinfo.RedirectStandardOutput = true;
                Process ps = Process.Start(pinfo);
                var output = ps.StandardOutput;
                output.ReadToEnd();
                // This polls until the child exits, so the caller blocks for the whole run, which
                // on the UI thread freezes the screen. Standard output is redirected and drained
                // before the wait.
                while (true)
                {
                    System.Threading.Thread.Sleep(1);
                    if (ps.HasExited)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares and starts a brick-level restore on the UI thread. It writes the destination
        /// and session log paths to the brick profile, may run the registration program (which
        /// blocks until it exits), resets the status and marker files, writes "1" to the status
        /// file, and then hands the restore command to bgRestore.
        /// </summary>
        private void DoBricklevelRestore(string applicationpath, string Destinationpath, string username, string sessionfilename)
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                DateTime objDateTime = DateTime.Now;
                // The timestamp uses dashes and a double space, and no slashes or colons, so it
                // can be appended directly to a session file name.
                string strDateFormat = string.Format("{0:MM-dd-yyyy  HH-mm-ss}", objDateTime);
                objUtil.Write_Trace("Started Exchange Server brick level Restore");
                objUtil.WriteUserProfile(applicationpath + @"\" + IBCOMMON + @"\" + username, EXCHBRICKINI, ELMERAIDRIVE, "EXCHRESTORE", Destinationpath);
                objUtil.WriteUserProfile(applicationpath + @"\" + IBCOMMON + @"\" + username, EXCHBRICKINI, ELMERAIDRIVE, "SessionLog", applicationpath + @"\IBCOMMON\Session\" + IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + strDateFormat);
                objUtil.WriteUserProfile(applicationpath + @"\" + IBCOMMON + @"\" + username, EXCHBRICKINI, ELMERAIDRIVE, "MainSessionLog", applicationpath + @"\IBCOMMON\Session\" + sessionfilename);
                string ExchBrickStatus = string.Empty;
                // The executable path is wrapped in quotes; ExecuteShellforSQlExchange strips them
                // again before starting the process.
                string sCommand = '"' + applicationpath + IDComponent.Utility.Constants.EXCH_BRICK_EXE + '"';
                string bkcmdline = string.Empty;
                string BKcommand = string.Empty;

                BKcommand = '"' + applicationpath +IBREGEXE + '"' + " RegisterRedemption";
                string exch_version=string.Empty;
                objUtil.ReadUserProfile(ApplicationDetails.AppDataPath+@"\"+IBCOMMON+@"\",IBWINIDRIVEINI,ELMERAIDRIVE,"ExchVersion",ref exch_version);
                if(exch_version!="2013" || exch_version!="2010")
                {
                    ExecuteShellforSQlExchange('"'+applicationpath + IBREGEXE + '"'," RegisterRedemption");
                }
               
                Util.Delete(false, applicationpath + IBCOMMON + @"\" + BRICKRSTSTATUS);
                Util.Delete(false, applicationpath + @"\" + IBCOMMON + @"\Session\restore\" + BRICKRESTORE);

                try
                {
                    // The file is created and its writer disposed at once, leaving an empty file
                    // without an open handle; a failure here does not stop the restore.
                    File.CreateText(applicationpath + @"\" + IBCOMMON + @"\Session\" + BRICKRESTORE).Dispose();
                }
                catch (Exception)
                {
                }
                WriteExchangeStatus(applicationpath + IBCOMMON + @"\" + BRICKRSTSTATUS, "1");
                // The argument is " 1", then the user name, then '3'; user "user1" gives "
                // 1user1".
                bkcmdline = @" 1" + username + '3';

                // Places the progress label 20 pixels under the tree panel.
                lblRestoreProgress.Location = new Point(pnlTreeView.Left, pnlTreeView.Bottom + 20);
                lblRestoreProgress.Show();

                // Disabling Restore and Browse prevents a second start: RunWorkerAsync on a busy
                // BackgroundWorker throws InvalidOperationException.
                btnRestore.Enabled = btnBrowse.Enabled = false;

                // Exposed so the host can tell that a restore is still running.
                IsRestoreInProgress = true;
                // bgRestore_DoWork expects a two-element array: the quoted executable path, then
                // its arguments.
                bgRestore.RunWorkerAsync(new string[] { sCommand, bkcmdline });
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in DoBricklevelRestore. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// Runs on the UI thread once bgRestore finishes. It hides the progress label, re-enables
        /// the buttons, writes "0" to the status file and shows the completion message. DoWork
        /// swallows its own exceptions and passes back no exit code, so the message is shown on
        /// every completion.
        /// </summary>
        void bgRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                lblRestoreProgress.Hide();
                btnRestore.Enabled = btnBrowse.Enabled = true;
                IsRestoreInProgress = false;

                WriteExchangeStatus(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + BRICKSTATUS, "0");
                objUtil.Write_Trace("Completed Exchange Server brick level restore for mailbox");
                UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BRICK_RESTORECOMPLETE"));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in bgRestore_RunWorkerCompleted. Reason :" + ex.ToString());
            }
        }
        /// <summary>
        /// Runs on the worker thread and picks the restore command from the ExchVersion profile
        /// value. For 2010 and 2013, the version's own executable is run twice: first
        /// "InitiateBkRs", then "ClusterRestore" with mailbox and PST path. For other versions, the
        /// command prepared by DoBricklevelRestore is run.
        /// </summary>
        void bgRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                if (e.Argument is string[])
                {
                    string[] sCommandLine = e.Argument as string[];

                    string sClusterRs = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ExchVersion", ref sClusterRs);
                    if (sClusterRs == "2013" || sClusterRs == "2010")
                    {
                        // Written from the worker thread; the UI thread reads this field again in
                        // btnNext_Click on the next restore.
                        g_bClusterExch = true;
                    }

                    if (g_bClusterExch == true)
                    {
                        // Each argument is wrapped in quotes with embedded quotes escaped as \":
                        // mailbox User1 and "\\srv\share\User1.pst" give ClusterRestore "User1"
                        // "\\srv\share\User1.pst".
                        string cluster_cmdline = "ClusterRestore \"" + strRestoreMailBox.Replace("\"", "\\\"") + "\" \"" + g_sExchBrickTmpPath.Replace("\"", "\\\"") + "\"";
                        // Code for Cluster BrickLevel Restore.                        
                        if (sClusterRs == "2013")
                        {
                            ExecuteShellforSQlExchange('"' + System.Windows.Forms.Application.StartupPath + @"\" + IDComponent.Utility.Constants.EXCH_2013_EXE + '"', "InitiateBkRs");
                            // Each ExecuteShellforSQlExchange call returns only after its program
                            // exits, so the initiate step always finishes before the restore step
                            // starts.
                            Thread.Sleep(10);
                            ExecuteShellforSQlExchange('"' + System.Windows.Forms.Application.StartupPath + @"\" + IDComponent.Utility.Constants.EXCH_2013_EXE + '"', cluster_cmdline);
                        }
                        else if (sClusterRs == "2010")
                        {
                            ExecuteShellforSQlExchange('"' + System.Windows.Forms.Application.StartupPath + @"\" + IDComponent.Utility.Constants.EXCH_2010_EXE + '"', "InitiateBkRs");
                            Thread.Sleep(10);
                            ExecuteShellforSQlExchange('"' + System.Windows.Forms.Application.StartupPath + @"\" + IDComponent.Utility.Constants.EXCH_2010_EXE + '"', cluster_cmdline);
                        }
                        else
                        {
                            ExecuteShellforSQlExchange('"' + System.Windows.Forms.Application.StartupPath + @"\" + IDComponent.Utility.Constants.EXCH_BRICK_EXE + '"', cluster_cmdline);
                        }
                    }
                    else
                    {
                        // Guards against an argument array without both command and arguments
                        // before using it.
                        if (sCommandLine != null && sCommandLine.Length >= 2)
                        {
                            ExecuteShellforSQlExchange(sCommandLine[0], sCommandLine[1]);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Set true when a restore starts and false on completion, Reset or restore-mode Launch.
        /// </summary>
        public bool IsRestoreInProgress
        {
            get;
            set;
        }
        /// <summary>
        /// Shared Click handler of Schedule Now and Restore. It validates the inputs for the
        /// current mode, reads the domain from the directory, fills a Brick_Value, and builds the
        /// set string once per root node. A backup writes the set file, profile path, set XML and
        /// data file, then raises LaunchSchedulerScreen on the last root. A restore appends the
        /// import flags, writes the restore set, checks the PST name against the mailbox and starts
        /// DoBricklevelRestore. Any exception, including failing to reach the directory, ends the
        /// handler with only a trace entry.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                if (!IsBackupOp) // Restore operation in Brick-Level Mailbox Restore Operation
                {
                    // A restore needs exactly one selected node, because the set holds a single
                    // mailbox taken from SelectedNode.
                    if ((tvExchBrick.SelectedNode == null) || String.IsNullOrEmpty(tvExchBrick.SelectedNode.FullPath))
                    {
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELMAILBOX"));
                        return;
                    }
                    if (string.IsNullOrEmpty(txtExBrickTmpPath.Text))
                    {
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTPSTFILE_RESTORE"));
                        return;
                    }
                    string sExchVer = string.Empty;
                    
                    // ClusterEXCH is written as "1" by GetExchBrick2010Data when more than one
                    // server was found; any other value means no cluster.
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ClusterEXCH", ref sExchVer);
                    if (sExchVer == "1")
                    {
                        g_bClusterExch = true;
                    }
                    else
                    {
                        g_bClusterExch = false;
                    }

                    // The PST path is copied into g_sExchBrickTmpPath only for the cases that use
                    // the ClusterRestore command in bgRestore_DoWork.
                    if (g_bClusterExch == true || ExchVersion == 2013 || ExchVersion == 2010)
                        g_sExchBrickTmpPath = txtExBrickTmpPath.Text;
                }
                else // Backup operation in Brick-Level Mailbox Backup Operation
                {
                    if (string.IsNullOrEmpty(txtExBrickTmpPath.Text))
                    {
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_SELECTTEMPLOC_BKP"));
                        return;
                    }

                    // Check the drive is ready with the specific drive for Brick-Level Mailbox Backup Operation
                    if (!Util.IsDriveReady(txtExBrickTmpPath.Text))
                    {
                        UserControls.MessageBoxForm.Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"), txtExBrickTmpPath.Text.ToString().Substring(0, 3)), ELMERAIDRIVE);
                        return;
                    }
                }

                #region current brick level backup and restore code
                // Binding to RootDSE requires a domain; on a machine outside a domain this throws
                // and the outer catch ends the handler without saving.
                System.DirectoryServices.DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                // Get the domain Name using the defaultNamingContext attribute available in rootDSE.
                string defaultNamingContext = (string)rootDSE.Properties["defaultNamingContext"][0];

                string domainName = string.Empty;
                if (!string.IsNullOrEmpty(defaultNamingContext))
                {
                    string[] parseDomainName = defaultNamingContext.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    // Each comma-separated part loses its first three characters ("DC="), and the
                    // rest are joined with dots: "DC=corp,DC=example,DC=com" gives
                    // "corp.example.com".
                    domainName = string.Join(".", parseDomainName.Cast<string>().Select(str => str.Substring(3)).ToArray());
                }

                string sHostName = Dns.GetHostName();
                Brick_Value brickvalue = new Brick_Value();

                if (this.IsBackupOp == true)
                {
                    if (rbOnlineBackup.Checked)
                    {
                        brickvalue.sBackupSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET;
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        // Index 1 of cmbLocalEncrypt is the encrypt option; answering No to the
                        // confirmation leaves without saving anything.
                        if (cmbLocalEncrypt.SelectedIndex == 1) // Encrypt local backup data
                        {
                            if (MessageBoxForm.Show("Would you like to encrypt the local backup data?", MessageBoxFormButtons.YesNo) == DialogResult.No)
                                return;
                        }
                        brickvalue.sBackupSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + "[Local]";
                        // The encryption choice (0 or 1) is stored in the profile for the local
                        // backup.
                        objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ExchBrickLocalEnc", Convert.ToString(cmbLocalEncrypt.SelectedIndex));
                    }
                }
                else
                {
                    // Restore uses the "NOW" set names, so it never overwrites the scheduled
                    // backup set's name.
                    if (rbOnlineBackup.Checked)
                    {
                        brickvalue.sBackupSetName = IDComponent.Utility.Constants.EXCH_BRICK_NOW_BKPSET;
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        brickvalue.sBackupSetName = IDComponent.Utility.Constants.EXCH_BRICK_NOW_BKPSET + "[Local]";
                    }
                }
                brickvalue.sServerName = System.Environment.MachineName;
                brickvalue.sDomainName = domainName;
                brickvalue.sFromDate = dtpFromDate.Value.ToString("MM/dd/yyyy HH:MM:ss");
                brickvalue.sToDate = dtpToDate.Value.ToString("MM/dd/yyyy HH:MM:ss");
                brickvalue.sSubject = txtMessageSub.Text.Trim();
                brickvalue.sAttachment = txtAttachName.Text.Trim();
                brickvalue.sSearchingOption = cmbSearchCriteria.SelectedIndex.ToString();
                // Each check box becomes "1" or "0" in the set string.
                brickvalue.sMessageWise = chkMsgDetails.Checked ? "1" : "0";
                brickvalue.sDatawise = chkDatewise.Checked ? "1" : "0";
                brickvalue.sSelectAll = chkBackupAllMsg.Checked ? "1" : "0";
                //Folders selection
                string str = string.Empty;
                var name = lvwFolders.CheckedItems.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToArray();

                // With Inbox and Drafts checked this gives "Inbox;Drafts;".
                str = string.Format("{0};", string.Join(";", name));
                brickvalue.sFoldersname = str;

                string sTemp3 = string.Empty;
                // The fill methods clear the tree and add a single root, so this loop normally
                // runs once; with several roots the set file is written only on the first pass.
                for (int i = 0; i < tvExchBrick.Nodes.Count; i++)
                {
                    if (IsBackupOp == true)
                    {
                        sTemp3 = string.Empty;
                        // Only the root's children are scanned, so the root itself never appears
                        // in the list.
                        string sAllnodes = GetCheckedNodes(tvExchBrick.Nodes[i].Nodes);
                        char[] sep = { '\r', '\n' };
                        string[] nodes = sAllnodes.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                        // Returns before anything is written when no node below the root is
                        // checked.
                        if (nodes.Length <= 0)
                        {
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("EXCHBRICK_SEL_MAILBOX_BKP"));
                            return;
                        }
                        //create user name section
                        for (int iCounter = 0; iCounter < nodes.Length; iCounter++)
                        {
                            // Entries with no backslash after the first character, such as
                            // "MB_SG1", get "\;"; deeper ones get ";". ["MB_SG1","US_SG1\DB1"]
                            // becomes "MB_SG1\;US_SG1\DB1;".
                            if (nodes[iCounter].IndexOfAny(new char[] { '\\' }) <= 0)
                            {
                                sTemp3 += nodes[iCounter] + "\\;";
                            }
                            else
                            {
                                sTemp3 += nodes[iCounter] + ";"; 
                            }
                        }
                    }
                    else
                    {
                        TreeNode nodes = tvExchBrick.SelectedNode;
                        // The selected node's path without the server becomes the single user
                        // entry: "SRV1\SG1\User1" gives "US_SG1\User1;".
                        sTemp3 = "US_" + nodes.FullPath.Substring(nodes.FullPath.IndexOf('\\') + 1) + ";";

                        strRestoreMailBox = tvExchBrick.SelectedNode.Text;
                    }

                    if (tvExchBrick.Nodes.Count > 1)
                        brickvalue.sServerName = tvExchBrick.Nodes[i].Text;

                    brickvalue.sUsersname = sTemp3;
                    // 2013 is recorded as 2010 in the set; every other version is written as read.
                    if (ExchVersion == 2013)
                    {
                        brickvalue.lexchversion = 2010;
                    }
                    else
                    {
                        brickvalue.lexchversion = (int)ExchVersion;
                    }
                    string combSet = "";
                    // The set string joins the Brick_Value fields with two backspace characters
                    // each. For non-cluster 2010/2013 and for every cluster set, a last field is
                    // added: the temporary path followed by "\" + IBIDEXCHBRICKBKSET + "\".
                    if (!g_bClusterExch)
                    {
                        if (ExchVersion == 2010 || ExchVersion==2013)
                        {
                            combSet = brickvalue.sBackupSetName + '\x08' + '\x08' + brickvalue.sServerName + '\x08' + '\x08' + brickvalue.sDomainName + '\x08' + '\x08' + brickvalue.sSelectAll + '\x08' + '\x08' + brickvalue.sDatawise + '\x08' + '\x08' + brickvalue.sMessageWise + '\x08' + '\x08' + brickvalue.sSearchingOption + '\x08' + '\x08' + brickvalue.sFromDate + '\x08' + '\x08' + brickvalue.sToDate + '\x08' + '\x08' + brickvalue.sSubject + '\x08' + '\x08' + 	brickvalue.sAttachment + '\x08' + '\x08' + brickvalue.sUsersname + '\x08' + '\x08' + brickvalue.sFoldersname + '\x08' + '\x08' + brickvalue.lexchversion + '\x08' + '\x08' + txtExBrickTmpPath.Text + @"\" + IBIDEXCHBRICKBKSET + @"\";
                        }
                        else
                        {
                            combSet = brickvalue.sBackupSetName + '\x08' + '\x08' + brickvalue.sServerName + '\x08' + '\x08' + brickvalue.sDomainName + '\x08' + '\x08' + brickvalue.sSelectAll + '\x08' + '\x08' + brickvalue.sDatawise + '\x08' + '\x08' + brickvalue.sMessageWise + '\x08' + '\x08' + brickvalue.sSearchingOption + '\x08' + '\x08' + brickvalue.sFromDate + '\x08' + '\x08' + brickvalue.sToDate + '\x08' + '\x08' + brickvalue.sSubject + '\x08' + '\x08' + brickvalue.sAttachment + '\x08' + '\x08' + brickvalue.sUsersname + '\x08' + '\x08' + brickvalue.sFoldersname + '\x08' + '\x08' + brickvalue.lexchversion;
                        }
                    }
                    else
                    {
                        combSet = brickvalue.sBackupSetName + '\x08' + '\x08' + brickvalue.sServerName + '\x08' + '\x08' + brickvalue.sDomainName + '\x08' + '\x08' + brickvalue.sSelectAll + '\x08' + '\x08' + brickvalue.sDatawise + '\x08' + '\x08' + brickvalue.sMessageWise + '\x08' + '\x08' + brickvalue.sSearchingOption + '\x08' + '\x08' + brickvalue.sFromDate + '\x08' + '\x08' + brickvalue.sToDate + '\x08' + '\x08' + brickvalue.sSubject + '\x08' + '\x08' + brickvalue.sAttachment + '\x08' + '\x08' + brickvalue.sUsersname + '\x08' + '\x08' + brickvalue.sFoldersname + '\x08' + '\x08' + brickvalue.lexchversion + '\x08' + '\x08' + txtExBrickTmpPath.Text + @"\" + IBIDEXCHBRICKBKSET + @"\";
                    }

                    if (IsBackupOp == true)
                    {
                        // For a cluster with a server chosen, the set name gets "##" plus that
                        // server, e.g. base name + "##SRV2"; otherwise it stays the base name.
                        string sCluserVal = string.Empty;
                        if (g_bClusterExch == true)
                        {
                            //ClusterEXCH
                            if (string.IsNullOrEmpty(cmbClusterExchange.Text.Trim()))
                            {
                                sCluserVal = string.Empty;
                            }
                            else
                            {
                                sCluserVal = "##" + cmbClusterExchange.Text;
                            }
                        }
                        else
                        {
                            // User Selected Server. Not Multi Server
                            sCluserVal = "";
                        }
                        string sBkpSetName = string.Empty;                        
                        if (rbOnlineBackup.Checked)
                        {
                            sBkpSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + sCluserVal;
                        }
                        else if (rbLocalBackup.Checked)
                        {
                            sBkpSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + sCluserVal + "[Local]";
                        }

                        // Only the first root writes the set file. A cluster set goes to a
                        // per-server file name, so sets for different servers are kept apart.
                        if (i == 0)
                        {
                            if (g_bClusterExch == true && !string.IsNullOrEmpty(cmbClusterExchange.Text.Trim()))
                            {
                                objUtil.WriteFile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKBKSET.Replace(".txt", "_" + cmbClusterExchange.Text + ".txt"), combSet, Encoding.Default);
                            }
                            else
                            {
                                objUtil.WriteFile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKBKSET, combSet, Encoding.Default);
                            }
                        }

                        // The path is stored under a key per backup type; Launch reads
                        // EXCHBRICK_ONLINE to prefill the text box next time.
                        if (rbOnlineBackup.Checked)
                        {
                            objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_ONLINE", txtExBrickTmpPath.Text.Trim());
                        }
                        else if (rbLocalBackup.Checked)
                        {
                            objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_LOCAL", txtExBrickTmpPath.Text.Trim());
                        }
                        // The scheduler is raised only if the set XML and the "_bkpdata.txt" path
                        // file were both written, and only on the last root.
                        if (objUtil.WriteBackupSetXML(sBkpSetName, ApplicationDetails.UserName, BackupSetType.EXCHANGE_BRICK_BACKUP))
                        {
                            string sBackupsetfile = objUtil.GetBackupsetFilename(sBkpSetName, ApplicationDetails.UserName, false);
                            if (objUtil.WriteFile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName + @"\", sBackupsetfile + "_bkpdata.txt", txtExBrickTmpPath.Text.Trim(), Encoding.Unicode))
                            {
                                if (LaunchSchedulerScreen != null)
                                {
                                    if (i == tvExchBrick.Nodes.Count - 1)
                                    {
                                        LaunchSchedulerScreen(new ScheduleEventArgs
                                        {
                                            BackupSet = sBkpSetName
                                        });
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        string sTempName = string.Empty, sBricklvlStatus = string.Empty;
                        // Appends the three import flags, each after two backspaces; with Copy
                        // chosen the tail is "\b\b1\b\b0\b\b0".
                        sTempName = string.Format("{0}{1}{2}", '\x08', '\x08', rbCopyData.Checked ? "1" : "0");
                        sTempName = string.Format("{0}{1}{2}{3}", sTempName, '\x08', '\x08', rbMergeData.Checked ? "1" : "0");
                        sTempName = string.Format("{0}{1}{2}{3}", sTempName, '\x08', '\x08', rbReplaceData.Checked ? "1" : "0");

                        combSet = string.Format("{0}{1}", combSet, sTempName);

                        objUtil.WriteFile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKRSTSET, combSet, Encoding.Default);

                        // The restore destination is written to the brick profile under the same
                        // key DoBricklevelRestore also writes.
                        objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKINI, ELMERAIDRIVE, "EXCHRESTORE", txtExBrickTmpPath.Text.Trim());

                        // The PST file name must equal the selected mailbox text plus ".pst",
                        // compared case-sensitively: "D:\pst\User1.pst" with node "SRV1\SG1\User1"
                        // passes, "user1.pst" does not.
                        int lintempstringlen = txtExBrickTmpPath.Text.LastIndexOf('\\');
                        string strfilenamesrc = txtExBrickTmpPath.Text.Substring(lintempstringlen + 1);
                        string strITEMselected = tvExchBrick.SelectedNode.FullPath;
                        strITEMselected = strITEMselected.Substring(strITEMselected.LastIndexOf('/') + 1);
                        int intvalue = strITEMselected.LastIndexOf('\\');
                        string strfilenamedest = strITEMselected.Substring(intvalue + 1);

                        if (!strfilenamesrc.Equals(strfilenamedest + ".pst"))
                        {
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_PSTMAILBOXSAME"));
                            return;
                        }
                        // The restore runs from the executable folder, with the temporary path as
                        // destination.
                        DoBricklevelRestore(ApplicationDetails.ExePath, txtExBrickTmpPath.Text, ApplicationDetails.UserName, sBricklvlStatus);
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnNext_Click. Reason:" + ex.ToString());
            }
        }

        /// <summary>
        /// Only hides the folder list; the ticks stay in lvwFolders and are read when the set is
        /// built.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                pnlFolders.Hide();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Places the folder list inside panel1's lower right corner, 5 and 10 pixels from its
        /// edges. With the designer sizes, panel1 ends at (664,396) and the 250x175 list lands at
        /// (409,211).
        /// </summary>
        private void btnSelDirBackup_Click(object sender, EventArgs e)
        {
            try
            {
                pnlFolders.Location = new System.Drawing.Point(((panel1.Right) - (pnlFolders.Width) - 5), ((panel1.Bottom) - (pnlFolders.Height) - 10));
                pnlFolders.BringToFront();
                pnlFolders.Show();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Click fires after a CheckBox toggles, so Checked already holds the new state. Checking
        /// "all messages" clears and disables every filter. Unchecking it only enables the two
        /// filter check boxes; their own handlers then enable the inputs.
        /// </summary>
        private void chkBackupAllMsg_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkBackupAllMsg.Checked)
                {
                    chkDatewise.Checked = false;
                    chkDatewise.Enabled = false;
                    chkMsgDetails.Checked = false;
                    chkMsgDetails.Enabled = false;
                    dtpToDate.Enabled = false;
                    dtpFromDate.Enabled = false;
                    txtAttachName.Enabled = false;
                    txtMessageSub.Enabled = false;
                    cmbSearchCriteria.Enabled = false;
                }
                else
                {
                    chkDatewise.Enabled = true;
                    chkMsgDetails.Enabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Date pickers are usable only while date filtering is ticked; their values are still
        /// written to the set either way.
        /// </summary>
        private void chkDatewise_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkDatewise.Checked)
                {
                    dtpFromDate.Enabled = true;
                    dtpToDate.Enabled = true;
                }
                else
                {
                    dtpFromDate.Enabled = false;
                    dtpToDate.Enabled = false;
                }
            }
            catch (Exception)
            {
               
            }
        }

        /// <summary>
        /// Attachment, subject and match-type inputs follow the Message Details check box.
        /// </summary>
        private void chkMsgDetails_Click(object sender, EventArgs e)
        {
            try
            {
                if (chkMsgDetails.Checked)
                {
                    txtAttachName.Enabled = true;
                    txtMessageSub.Enabled = true;
                    cmbSearchCriteria.Enabled = true;
                }
                else
                {
                    txtAttachName.Enabled = false;
                    txtMessageSub.Enabled = false;
                    cmbSearchCriteria.Enabled = false;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sets every folder item to the Select All state, overriding any single ticks made before.
        /// </summary>
        private void chkSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chkSelectAll.Checked)
                {
                    for (int i = 0; i < lvwFolders.Items.Count; i++)
                    {
                        lvwFolders.Items[i].Checked = true;
                    }
                }
                else
                {
                    for (int i = 0; i < lvwFolders.Items.Count; i++)
                    {
                        lvwFolders.Items[i].Checked = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears only the tree, the path and the restore flag; the option controls keep their
        /// values.
        /// </summary>
        public void Reset()
        {
            tvExchBrick.Nodes.Clear();
            txtExBrickTmpPath.Text = String.Empty;
            IsRestoreInProgress = false;
        }

        #region Getting Exchange Details
        /// <summary>
        /// Looks for the CDO library in the ExchangeMapi folder under the 32-bit Program Files
        /// path. If that variable is missing, the path becomes "\ExchangeMapi\CDO.DLL" on the
        /// current drive. Any exception counts as not installed.
        /// </summary>
        bool ExchangeMapicdocheck()
        {
            try
            {
                string opProgramFilespath = Environment.GetEnvironmentVariable("PROGRAMFILES(X86)");
                opProgramFilespath = opProgramFilespath + "\\ExchangeMapi\\CDO.DLL";
                if (File.Exists(opProgramFilespath))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region Getting Brick 2003 Details
        /// <summary>
        /// Runs on the loader thread started by Launch. The 2003 data is fetched here, and the tree
        /// is filled on the UI thread through Invoke, because TreeView nodes may only be changed on
        /// the thread that owns the control. Invoke blocks until the UI thread runs the delegate,
        /// which works because Launch keeps pumping messages. An empty result clears isEISRunning.
        /// </summary>
        private void GetExchBrick2003Data()
        { 
            string sServername = "";
            Hashtable m_Exchange = new Hashtable();

            objExchangeServer.FillExchangeview(ref sServername, ref m_Exchange);

            if (m_Exchange.Count > 0)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvokerDelegate(() => 
                        {
                            FillExchangeTreeView(sServername, m_Exchange);
                        })
                        );
                }
                else
                {
                    FillExchangeTreeView(sServername, m_Exchange);
                }
            }
            else
            {
                isEISRunning = false;
            }
        }
        #endregion

        #region Getting Brick 2007 Details
        /// <summary>
        /// Same flow as the 2003 loader, using ExchangeServer2007 for the data.
        /// </summary>
        private void GetExchBrick2007Data()
        {
            var exchangeServer2007 = new ExchangeServer2007();
            string sServername = "";
            Hashtable m_Exchange = new Hashtable();

            exchangeServer2007.FillExchangeTreefor2007(ref sServername, ref m_Exchange);

            if (m_Exchange.Count > 0)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvokerDelegate(() =>
                        {
                            FillExchangeTreeView(sServername, m_Exchange);
                        })
                        );
                }
                else
                {
                    FillExchangeTreeView(sServername, m_Exchange);
                }
            }
            else
            {
                isEISRunning = false;
            }
        }
        #endregion

        #region Getting Brick 2010 and 2013 Details
        /// <summary>
        /// Runs on the loader thread for 2010/2013. It fills the server list and m_MailboxesVSS,
        /// then shows the server combo only when more than one server came back. For several
        /// servers it records ClusterEXCH "1" and lists them in the combo. The tree is built for
        /// the first server; an empty table clears isExchInstalled. Errors are shown in a message
        /// box.
        /// </summary>
        private void GetExchBrick2010Data()
        {
            try
            {
                List<string> sArrServername = new List<string>();

                string sServerName = string.Empty;

                m_MailboxesVSS.Clear();

                var exchangeServer2010 = new ExchangeServer2010();

                // Getting the Details of the Server,Storagegroup,mailbox values.
                exchangeServer2010.FillMailboxfortree(ref sArrServername, ref m_MailboxesVSS);

                // Control changes are marshalled to the UI thread when this runs on the loader
                // thread, and done directly otherwise.
                if (cmbClusterExchange.InvokeRequired)
                {
                    cmbClusterExchange.Invoke(new MethodInvoker(delegate
                            {
                                if (sArrServername.Count > 1)
                                {
                                    pnlClusterExch.Show();
                                }
                                else
                                {
                                    pnlClusterExch.Hide();
                                }

                                // The combo is emptied before it is refilled, so repeated Launch
                                // calls don't duplicate servers.
                                cmbClusterExchange.Items.Clear();
                            })
                    );
                }
                else
                {
                    if (sArrServername.Count > 1)
                    {
                        pnlClusterExch.Show();
                    }
                    else
                    {
                        pnlClusterExch.Hide();
                    }

                    cmbClusterExchange.Items.Clear();
                }

                if (sArrServername.Count > 1)
                {
                    g_bClusterExch = true;
                    util.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ClusterEXCH", "1");
                    // Start the server dropdown here                       
                    foreach (string sStrSrvName in sArrServername)
                    {
                        if (cmbClusterExchange.InvokeRequired)
                        {
                            cmbClusterExchange.Invoke(new MethodInvoker(delegate
                                {
                                    cmbClusterExchange.Items.Add(sStrSrvName);
                                    // Text is set to the first server after each add, so the first
                                    // server stays selected while the rest are appended.
                                    cmbClusterExchange.Text = cmbClusterExchange.Items[0].ToString();
                                })
                            );
                        }
                        else
                        {
                            cmbClusterExchange.Items.Add(sStrSrvName);
                            cmbClusterExchange.Text = cmbClusterExchange.Items[0].ToString();
                        }
                    }
                }

                // The first server returned is the one whose mailboxes are shown first.
                if (sArrServername.Count > 0)
                {
                    sServerName = sArrServername[0];
                }

                if (m_MailboxesVSS.Count > 0)
                {
                    if (this.InvokeRequired)
                    {
                        this.Invoke(new MethodInvokerDelegate(() =>
                            {
                                FillExchBrickTreeView(sServerName, m_MailboxesVSS);
                            })
                            );
                    }
                    else
                    {
                        FillExchBrickTreeView(sServerName, m_MailboxesVSS);
                    }
                }
                else
                {
                    isExchInstalled = false;
                }
            }
            catch (Exception ex)
            {
                MessageBoxForm.Show("Error in GetExchBrick2010Data: " + ex.Message.ToString());
            }
        }
        #endregion

        #endregion
        /// <summary>
        /// Entry point the host calls to show the panel for backup or restore. It returns false
        /// when Exchange is missing, a required component is absent, or no data loads.
        /// ApplicationDetails must be set, and the control must already have a parent, because both
        /// the wait cursor and the finally block use this.Parent.
        /// </summary>
        public bool Launch(bool IsBackup,bool IsFromLocalBackup)
        {
            string strBackupSet = string.Empty;
            try
            {
                // Save and Delete stay hidden unless an existing set for the current backup type
                // is found further down.
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;

                this.IsBackupOp = IsBackup;
                
                objExchangeServer = new ExchangeServer();

                objExchangeServer.GetExchangeVersionInfo();

                ExchVersion = objExchangeServer.sExchangeVersion;

                util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                pnlTreeView.Top = lblTitle.Bottom + 2;
                pnlClusterExch.Location = new Point(lblTitle.Left - 27, lblTitle.Top - pnlClusterExch.Height);

                

                // A version of 0 from GetExchangeVersionInfo stops the launch before anything is
                // written.
                if (ExchVersion == 0) // Exchange server is not installed in this machine.
                {
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                    return false;
                }
           
                // Stored so that DoBricklevelRestore and bgRestore_DoWork can pick the version
                // later without this instance.
                util.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "ExchVersion", Convert.ToString(ExchVersion));

                if (IsBackup) // Backup on Brick-Level is selected
                {
                    string sAccountType = string.Empty;
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON+@"\" + ApplicationDetails.UserName.Trim()+@"\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sAccountType);
                    string sAzureUtilMode = string.Empty;
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + ApplicationDetails.UserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref sAzureUtilMode);
                    // For account type "IBWIN" or a "privatecloud" data centre (any case), the
                    // online/local choice is hidden and Schedule Now moves up to its place.
                    if ((sAccountType == "IBWIN") || sAzureUtilMode.ToLowerInvariant() == "privatecloud")
                    {
                        pnlBackupOptions.Hide();
                        BTNNEXTBRICK.Top = pnlBackupOptions.Top + 15;
                    }
                    else
                    {
                        pnlBackupOptions.Show();
                        BTNNEXTBRICK.Top = pnlBackupOptions.Bottom + 25;
                    }
                    tvExchBrick.CheckBoxes = true;

                    lblTitle.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("EXCHBRICK_SEL_MAILBOX_BKP");
                    btnBackupNow.Show();
                    BTNNEXTBRICK.Show();
                    btnRestore.Hide();
                    pnlImportProc.Hide();
                    
                    // Backup layout: the tree fills the width and ends 65 pixels above the options
                    // strip.
                    pnlTreeView.Width = pnlExchangeBrick.Width - 30;
                    pnlTreeView.Height = pnlBackupOptions.Top - 65;

                    // Lays out the options strip left to right: help icon 4 px after the online
                    // radio, local radio 120 px further, then the encryption combo and its help
                    // icon.
                    pictOnlineBkpHelp.Left = rbOnlineBackup.Right + 4;
                    rbLocalBackup.Left = pictOnlineBkpHelp.Right + 120;
                    cmbLocalEncrypt.Left = rbLocalBackup.Right + 4;
                    pictLocalBkpHelp.Left = cmbLocalEncrypt.Right + 4;


                    BTNNEXTBRICK.Left = pnlBackupOptions.Right - BTNNEXTBRICK.Width;
                    btnSaveBkpset.Left = pnlBackupOptions.Left;
                    btnDeleteBkpset.Left = btnSaveBkpset.Right + 5;
                    btnSaveBkpset.Top = btnDeleteBkpset.Top = BTNNEXTBRICK.Top;

                    // Defaults to encryption. On first use this raises
                    // cmbLocalEncrypt_SelectedIndexChanged, which clears the path; the profile
                    // read below then sets the path shown.
                    cmbLocalEncrypt.SelectedIndex = 1;
                    if (IsFromLocalBackup)
                    {
                        // Coming from the local backup screen selects local backup and, when a
                        // portable drive is recorded, fixes the path to that drive's root (e.g.
                        // "E:\") and locks Browse.
                        rbLocalBackup.Checked = true;
                        string sPortableDrive = string.Empty;
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPortableDrive);
                        if (sPortableDrive.Length > 0)
                        {
                            sPortableDrive = sPortableDrive[0].ToString();
                            txtExBrickTmpPath.Text = sPortableDrive + ":\\";
                            btnBrowse.Enabled = false;
                        }
                    }
                    else
                    {
                        rbOnlineBackup.Checked = true;
                    }
                    IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                    string tempBackupLocation = string.Empty;
                    objUtil.ReadUserProfile(string.Format(@"{0}\{1}\{2}", ApplicationDetails.AppDataPath, IBCOMMON, ApplicationDetails.UserName), EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_ONLINE", ref tempBackupLocation);                                      
                    
                    // Without a saved online path, the application data folder is offered as the
                    // default temporary location.
                    if (string.IsNullOrEmpty(tempBackupLocation))
                    { 
                        txtExBrickTmpPath.Text = ApplicationDetails.AppDataPath;
                    }
                    else
                    {
                        txtExBrickTmpPath.Text = tempBackupLocation;
                        strTempBackupLocation = tempBackupLocation;
                    }
                    List<string> lstBkpSets = new List<string>();
                    int nBkpSetTypeOption = Convert.ToInt32(BackupSetType.EXCHANGE_BRICK_BACKUP);
                    objUtil.ReadXMLBackupset(ApplicationDetails.UserName, ref lstBkpSets, nBkpSetTypeOption);

                    if (rbLocalBackup.Checked)
                    {
                        strBackupSet = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + "[Local]";
                    }
                    else if (rbOnlineBackup.Checked)
                    {
                        strBackupSet = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET;
                    }
                    // A set with the current name already exists, so it can be saved over or
                    // deleted.
                    if (lstBkpSets.Count > 0 && lstBkpSets.Contains(strBackupSet))
                    {
                        // store button will be visible.
                        btnSaveBkpset.Visible = true;
                        btnDeleteBkpset.Visible = true;
                    }
                }
                else
                {
                    // Restore layout: no check boxes, so one mailbox is chosen by selection; the
                    // import options panel sits to the right of the tree at the same height.
                    pnlBackupOptions.Hide();

                    tvExchBrick.CheckBoxes = false;
                    lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_BRICK_SELECTPSTFILE_RESTORE");;
                    lblTitle.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("EXCHBRICK_SEL_MAILBOX_RST");
                    txtExBrickTmpPath.Text = String.Empty;
                    btnBackupNow.Hide();
                    BTNNEXTBRICK.Hide();
                    btnRestore.Show();

                    pnlTreeView.Width = pnlExchangeBrick.Width - pnlImportProc.Width - 35;
                    pnlTreeView.Height = pnlImportProc.Height;
                    pnlImportProc.Top = pnlTreeView.Top;
                    pnlImportProc.Left = pnlTreeView.Right + 5;
                    pnlImportProc.Show();

                    btnBrowse.Enabled = true;
                    IsRestoreInProgress = false;
                    // Stacks the import radios and their wrapped descriptions with fixed gaps so
                    // the auto-sized labels don't overlap. With the designer values, rbCopyData
                    // ends at 65, so its description starts at 75.
                    lblCopyData.Top = rbCopyData.Bottom + 10;
                    rbMergeData.Top = lblCopyData.Bottom + 22;
                    lblMergeData.Top = rbMergeData.Bottom + 10;
                    rbReplaceData.Top = lblMergeData.Bottom + 37;
                    lblReplaceData.Top = rbReplaceData.Bottom + 10;
                }
                // Called with a null sender to sync the label, path and browse state with the
                // current radio. rbLocalOrBothBackup_CheckedChanged finds no RadioButton in a null
                // sender and changes nothing.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalOrBothBackup_CheckedChanged(null, null);
                
                this.Parent.Cursor = Cursors.WaitCursor;
                Hashtable m_Exchange = new Hashtable();
                

                if (ExchVersion == 2003) // Exchange 2003
                {
                    // A non-zero IsExchange result is read as Exchange present; zero shows the
                    // not-installed message.
                    if (objExchangeServer.IsExchange() != 0)
                    {
                        isEISRunning = true;
                        // The data load runs on its own thread while this loop pumps messages with
                        // DoEvents. That keeps the window painting and lets the loader's Invoke
                        // calls run on the UI thread; joining instead would block those Invoke
                        // calls forever. Input is also processed while the loop runs.
                        Thread exchangeThread = new Thread(GetExchBrick2003Data);
                        exchangeThread.Start();
                        while (exchangeThread.IsAlive)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            Thread.Sleep(100);
                        }
                        // The loader clears isEISRunning when it gets no data, which is reported
                        // as the information store not running.
                        if (isEISRunning == false)
                        {
                            this.Cursor = Cursors.Default;
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                            return false;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                        return false;
                    }
                }
                else if (ExchVersion == 2007) // Exchange 2007
                {
                    var exch2007 = new ExchangeServer2007();
                    if (exch2007.IsExchange() != 0)
                    {
                        // 2007 brick-level access needs the CDO library; without it a message with
                        // a link is shown and the launch fails.
                        bool isInstalled = ExchangeMapicdocheck();

                        if (isInstalled == false)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxWithLink.Show(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_BRICK_INSTALL_EXCHMPI"), UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_BRICK_EXCHMPILINK"));
                            return false;
                        }

                        isEISRunning = true;
                        Thread exchange2007Thread = new Thread(GetExchBrick2007Data);
                        exchange2007Thread.Start();

                        while (exchange2007Thread.IsAlive)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            Thread.Sleep(100);
                        }

                        if (isEISRunning == false)
                        {
                            this.Cursor = Cursors.Default;
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                            return false;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                        return false;
                    }

                }
                else if (ExchVersion == 2010 || ExchVersion == 2013) // Exchange 2010 or 2013
                {
                    // For 2010/2013, Copy becomes the import mode, and the import panel is hidden
                    // in both modes with the tree at full width.
                    rbCopyData.Checked = true;
                    // Brick level restore screen adjustments
                    pnlImportProc.Hide();
                    pnlTreeView.Width = pnlExchangeBrick.Width - 30;                                    // Brick Backup screen adjustments

                    isExchInstalled = true;

                    Thread thread = new Thread(GetExchBrick2010Data);

                    thread.Start();

                    while (thread.IsAlive)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(100);
                    }

                    if (isExchInstalled == false)
                    {
                        this.Cursor = Cursors.Default;
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                        return false;
                    }
                }
                // Stored ticks can only be applied once the tree exists, so this runs after the
                // loader has finished.
                if (IsBackup)
                {
                    SetStoredValues();
                    
                }
                else
                {
                    lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_BRICK_SELECTPSTFILE_RESTORE");
                    txtExBrickTmpPath.Text = string.Empty;
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception)
            {

                // Any exception makes the launch fail; the finally block still resets the parent's
                // cursor.
                return false;
            }
            finally
            {
                this.Parent.Cursor = Cursors.Default;
            }

            return true;
        }

        /// <summary>
        /// Keeps the tree's check marks consistent. The ROOT node is never left checked; the
        /// message appears only when the user clicked it, because the handler's own reset also
        /// raises this event. For other nodes, the new state is pushed to all descendants, and the
        /// direct parent is then checked only if all its children are.
        /// </summary>
        private void tvExchBrick_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if ((e.Node.Name != null) && (string.Compare(e.Node.Name.ToString(), "ROOT", true) == 0))
                {
                    if (e.Node.Checked == true)
                    {
                        if (e.Action == TreeViewAction.ByMouse)
                        {
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_INVALIDFOLDER_BKP"));
                        }
                        e.Node.Checked = false;
                    }
                }
                else
                {
                    // Each child set by CheckChildren_ParentSelected raises this handler too,
                    // while bCall is still true, so deeper levels also propagate. bCall is false
                    // only while the parent is updated, so that update doesn't push its state back
                    // down. Without it, unchecking child A of a parent with checked children A and
                    // B would also uncheck B. The grandparent is not re-evaluated, because the
                    // parent's own handler is skipped.
                    if (bCall)
                    {
                        this.CheckChildren_ParentSelected(e.Node, e.Node.Checked);

                        bCall = false;

                        if (e.Node.Parent != null)
                        {
                            if (IsAllChildChecked(e.Node.Parent))
                            {
                                e.Node.Parent.Checked = true;
                            }
                            else
                            {
                                e.Node.Parent.Checked = false;
                            }
                        }

                        bCall = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Loads mailboxes lazily when a node at path depth three (e.g. "SRV1\SG1\DB1") is
        /// expanded. The blank placeholder is removed and BrickLevel.DB_Mailboxes is asked for the
        /// mailboxes of those three path parts. They are added as "US_" nodes that inherit the
        /// node's check state. On later expansions there is no placeholder, the list stays empty,
        /// and nothing is added.
        /// </summary>
        private void tvExchBrick_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                int nDepthCheck = e.Node.FullPath.Split(new char[] { '\\' }).Length;
                if (nDepthCheck.Equals(3))  // Only database level will allow to exapnd for brick level mailbox search
                {
                    string[] strPath = e.Node.FullPath.Split(new char[] { '\\' });
                    BrickLevel brickLvlObj = new BrickLevel();
                    List<string> lstArray = new List<string>();
                    if (e.Node.Nodes.Count.Equals(1) && e.Node.Nodes[0].Text.Equals(string.Empty))
                    {
                        e.Node.Nodes[0].Remove();
                        System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                        brickLvlObj.DB_Mailboxes(strPath[0], strPath[1], strPath[2], ref lstArray);
                    }
                    foreach (string str in lstArray)
                    {
                        if (e.Node.Checked)
                        {
                            // Backslashes are removed from mailbox names so they can't add path
                            // segments, which GetCheckedNodes and CheckUncheckTree split on.
                            e.Node.Nodes.Add("US_", str.Replace(@"\", "")).Checked = true;
                        }
                        else
                            e.Node.Nodes.Add("US_", str.Replace(@"\", "")).Checked = false;
                    }
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Pressed image for the OK and Restore buttons; Hover and Leave swap in the hover and
        /// normal images. A failed cast or missing image leaves the button as it is.
        /// </summary>
        private void btnSmallMouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                ((Button)sender).Image = Resources.ide_btn_small_clk;
            }
            catch (Exception)
            {
            }
        }

        private void btnSmallMouseHover(object sender, EventArgs e)
        {
            try
            {
                ((Button)sender).Image = Resources.ide_btn_small_ovr;
            }
            catch (Exception)
            {
            }
        }

        private void btnSmallMouseLeave(object sender, EventArgs e)
        {
            try
            {
                ((Button)sender).Image = Resources.ide_btn_small_nor;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Places the import panel so its lower right corner meets panel1's; with the designer
        /// sizes, panel1 ends at (664,396) and the 260x375 panel lands at (404,21).
        /// </summary>
        private void bntImportProc_Click(object sender, EventArgs e)
        {
            try
            {
                pnlImportProc.Location = new System.Drawing.Point(((panel1.Right) - (pnlImportProc.Width)), ((panel1.Bottom) - (pnlImportProc.Height)));
                pnlImportProc.BringToFront();
                pnlImportProc.Show();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Pressed, hover and normal images for Backup Now, swapped on the matching mouse events.
        /// </summary>
        private void btnBackupNow_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                btnBackupNow.Image = Resources.ide_btn_medium_clk;
            }
            catch (Exception)
            {
            }
        }

        private void btnBackupNow_MouseHover(object sender, EventArgs e)
        {
            try
            {
                btnBackupNow.Image = Resources.ide_btn_medium_ovr;
            }
            catch (Exception)
            {
            }
        }

        private void btnBackupNow_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                btnBackupNow.Image = Resources.ide_btn_medium_nor;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Raised after a backup set is saved through Schedule Now, carrying the set name for the
        /// scheduler.
        /// </summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen = null;
        /// <summary>
        /// Raised after a set is deleted so the host can refresh its schedule list.
        /// </summary>
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen = null;
        /// <summary>
        /// Raised with false when online backup is chosen and true when local backup is chosen.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged = null;
        
        /// <summary>
        /// Saves the current choices over the stored backup set without opening the scheduler. It
        /// builds the same fields as btnNext_Click, but scans the whole tree, adds no cluster
        /// suffix, always writes the base set file, and adds the temporary-path field only for
        /// 2010/2013. An empty selection is saved as an empty user list.
        /// </summary>
        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                System.DirectoryServices.DirectoryEntry rootDSE = new DirectoryEntry("LDAP://RootDSE");
                // Get the domain Name using the defaultNamingContext attribute available in rootDSE.
                string defaultNamingContext = (string)rootDSE.Properties["defaultNamingContext"][0];

                string domainName = string.Empty;
                if (!string.IsNullOrEmpty(defaultNamingContext))
                {
                    string[] parseDomainName = defaultNamingContext.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    domainName = string.Join(".", parseDomainName.Cast<string>().Select(str => str.Substring(3)).ToArray());
                }

                Brick_Value brickvalue = new Brick_Value();
                if (rbOnlineBackup.Checked)
                {
                    brickvalue.sBackupSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET;
                }
                else if (rbLocalBackup.Checked)
                {
                    brickvalue.sBackupSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + "[Local]";
                }

                brickvalue.sServerName = System.Environment.MachineName;
                brickvalue.sDomainName = domainName;
                brickvalue.sFromDate = dtpFromDate.Value.ToString("MM/dd/yyyy HH:MM:ss");
                brickvalue.sToDate = dtpToDate.Value.ToString("MM/dd/yyyy HH:MM:ss");
                brickvalue.sSubject = txtMessageSub.Text.Trim();
                brickvalue.sAttachment = txtAttachName.Text.Trim();
                brickvalue.sSearchingOption = cmbSearchCriteria.SelectedIndex.ToString();
                brickvalue.sMessageWise = chkMsgDetails.Checked ? "1" : "0";
                brickvalue.sDatawise = chkDatewise.Checked ? "1" : "0";
                brickvalue.sSelectAll = chkBackupAllMsg.Checked ? "1" : "0";
                //Folders selection
                string str = string.Empty;
                var name = lvwFolders.CheckedItems.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToArray();              // List View Names

                str = string.Format("{0};", string.Join(";", name));
                brickvalue.sFoldersname = str;

                string sTemp3 = "";

                if (IsBackupOp == true)
                {
                    // The whole collection, root included, is passed; the root is never checked,
                    // so the result is the same as scanning its children.
                    string sAllnodes = GetCheckedNodes(tvExchBrick.Nodes);
                    char[] sep = { '\r', '\n' };
                    string[] nodes = sAllnodes.Split(sep, StringSplitOptions.RemoveEmptyEntries);
                    //create user name section
                    for (int iCounter = 0; iCounter < nodes.Length; iCounter++)
                    {
                        if (nodes[iCounter].IndexOfAny(new char[] { '\\' }) <= 0)
                        {
                            sTemp3 += nodes[iCounter] + "\\;";
                        }
                        else
                        {
                            sTemp3 += nodes[iCounter] + ";";
                        }
                    }
                }

                brickvalue.sUsersname = sTemp3;
                brickvalue.lexchversion = (ExchVersion == 2013) ? 2010 : (int)ExchVersion;

                string combSet = brickvalue.sBackupSetName + '\x08' + '\x08' + brickvalue.sServerName + '\x08' + '\x08' + brickvalue.sDomainName + '\x08' + '\x08' + brickvalue.sSelectAll + '\x08' + '\x08' + brickvalue.sDatawise + '\x08' + '\x08' + brickvalue.sMessageWise + '\x08' + '\x08' + brickvalue.sSearchingOption + '\x08' + '\x08' + brickvalue.sFromDate + '\x08' + '\x08' + brickvalue.sToDate + '\x08' + '\x08' + brickvalue.sSubject + '\x08' + '\x08' + brickvalue.sAttachment + '\x08' + '\x08' + brickvalue.sUsersname + '\x08' + '\x08' + brickvalue.sFoldersname + '\x08' + '\x08' + brickvalue.lexchversion;
                if (ExchVersion == 2010 || ExchVersion == 2013)
                    combSet = combSet + '\x08' + '\x08' + txtExBrickTmpPath.Text + @"\" + IBIDEXCHBRICKBKSET + @"\";

                if (IsBackupOp == true)
                {
                    string sBkpSetName = string.Empty;
                    if (rbOnlineBackup.Checked)
                    {
                        sBkpSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET;
                        objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_ONLINE", txtExBrickTmpPath.Text.Trim());
                    }
                    else if (rbLocalBackup.Checked)
                    {
                        sBkpSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + "[Local]";
                        objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKINI, ELMERAIDRIVE, "EXCHBRICK_LOCAL", txtExBrickTmpPath.Text.Trim());
                    }

                    // The set file is rewritten before the XML registration; if the XML step
                    // fails, the file stays updated but no success message appears.
                    objUtil.WriteFile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName, EXCHBRICKBKSET, combSet, Encoding.Default);

                    // Write backupset xml 
                    if (objUtil.WriteBackupSetXML(sBkpSetName, ApplicationDetails.UserName, BackupSetType.EXCHANGE_BRICK_BACKUP))
                    {
                        string sBackupsetfile = objUtil.GetBackupsetFilename(sBkpSetName, ApplicationDetails.UserName, false);
                        if (objUtil.WriteFile(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName + @"\", sBackupsetfile + "_bkpdata.txt", txtExBrickTmpPath.Text.Trim(), Encoding.Unicode))
                        {
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnSaveBkpset_Click. Reason:" + ex.ToString());
            }
        }

        /// <summary>
        /// Asks for confirmation and removes the set for the current backup type. On success it
        /// hides Save and Delete, unchecks the root nodes, clears the path, refreshes the scheduler
        /// and removes the backup job.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            string strBkpSetName = string.Empty;
            try
            {
                if (rbLocalBackup.Checked)
                {
                    strBkpSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET + "[Local]";
                }
                else if (rbOnlineBackup.Checked)
                {
                    strBkpSetName = IDComponent.Utility.Constants.EXCH_BRICK_BKPSET;
                }
                DialogResult dr = MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), strBkpSetName), string.Empty, MessageBoxFormButtons.YesNo);

                if (dr == DialogResult.Yes)
                {
                    if (objUtil.RemoveBackupSet(strBkpSetName, BackupSetType.EXCHANGE_BRICK_BACKUP, ApplicationDetails.UserName))
                    {
                        btnDeleteBkpset.Visible = false;
                        btnSaveBkpset.Visible = false;

                        foreach (TreeNode tn in tvExchBrick.Nodes)
                        {
                            tn.Checked = false;
                        }
                        txtExBrickTmpPath.Text = string.Empty;

                        if (RefreshSchedulerScreen != null)
                        {
                            RefreshSchedulerScreen();
                        }
                        objUtil.RemoveBackupJob(strBkpSetName, BackupSetType.EXCHANGE_BRICK_BACKUP, ApplicationDetails.UserName);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Re-ticks the stored user list after the tree loads. The set file is split on backspace
        /// with empty parts removed, so each double separator counts once, and an empty field
        /// disappears. With subject and attachment blank, index 9 holds the user list. Each entry
        /// loses its three-letter prefix, e.g. "US_SG1\DB1" becomes "SG1\DB1".
        /// </summary>
        void SetStoredValues()
        {
            IDComponent.Utility.Util objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {                
                string strContent = string.Empty;
                objUtil.Read_File_ASCII(ApplicationDetails.AppDataPath + @"\" + IBCOMMON + @"\" + ApplicationDetails.UserName + @"\", EXCHBRICKBKSET, ref strContent);
                #region V7 May SP brick level changes for server selection
                if (!string.IsNullOrEmpty(strContent))
                {
                    string[] strSplit = strContent.Split(new char[] { '\x08', '\x08' }, StringSplitOptions.RemoveEmptyEntries);
                    // At least eleven parts and a non-empty part 9 are required; otherwise nothing
                    // is ticked.
                    if ((strSplit != null) && (strSplit.Length > 10) && (!string.IsNullOrEmpty(strSplit[9])))
                    {
                        string[] sUserName = strSplit[9].Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string strTextContent in sUserName)
                        {
                            CheckUncheckTree(tvExchBrick.Nodes[0].Nodes, strTextContent.Substring(3)); // .Substring +3 for removing US_ Columne name.
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SetStoredValues. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// Follows one stored path down the tree by matching each backslash-separated part against
        /// node Text exactly, and checks the node reached by the last part. Only the first matching
        /// node at each level is used.
        /// </summary>
        void CheckUncheckTree(TreeNodeCollection nodes, string text)
        {
            try
            {
                string[] strName = text.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (TreeNode node in nodes)
                {
                    if (node.Text.Equals(strName[0]))
                    {
                        if (strName.Length > 1)
                        {
                            // Expanding first runs tvExchBrick_AfterExpand, which loads a
                            // database's mailboxes, so the next part can be matched against real
                            // child nodes.
                            node.Expand();
                            CheckUncheckTree(node.Nodes, text.Substring(text.IndexOf('\\') + 1));
                        }
                        else
                            node.Checked = true;

                        break;
                    }
                }
            }
            catch (Exception)
            {
                // An empty path or other error is rethrown to SetStoredValues, which traces it.
                throw;
            }
        }

        /// <summary>
        /// When online backup is selected, encryption is disabled, the online path label is shown,
        /// Browse is unlocked, and the saved online path is restored (or the box is cleared). Hosts
        /// are then told to hide version information.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbOnlineBackup.Checked)
                {
                    cmbLocalEncrypt.Enabled = false;

                    BackupTypeValue = BackupType.OnlineBackup;
                    lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_BRICK_ONLINE_BKP_PATH");
                    btnBrowse.Enabled = true;
                    txtExBrickTmpPath.Text = (!string.IsNullOrEmpty(strTempBackupLocation)) ? strTempBackupLocation : txtExBrickTmpPath.Text = string.Empty;

                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shared by the Local and Both radios: records the type and enables the encryption combo.
        /// Without encryption (index 0), the local path label is shown and a recorded portable
        /// drive becomes the locked path. With encryption, the path is cleared for the user to
        /// browse. Hosts are then told to show version information.
        /// </summary>
        private void rbLocalOrBothBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton rb = null;
                if (sender is RadioButton)
                {
                    rb = sender as RadioButton;
                }
                if (rb != null && rb.Checked)
                {
                    if (rb.Name == "rbLocalBackup")
                        BackupTypeValue = BackupType.LocalBackup;
                    else if (rb.Name == "rbBothBackup")
                        BackupTypeValue = BackupType.Both;
                    
                    cmbLocalEncrypt.Enabled = true;
                    
                    if (cmbLocalEncrypt.SelectedIndex == 0)
                    {
                        lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_BRICK_LOCAL_BKP_PATH");
                        string sPortableDrive = string.Empty;
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPortableDrive);
                        if (sPortableDrive.Length > 0)
                        {
                            sPortableDrive = sPortableDrive[0].ToString();
                            txtExBrickTmpPath.Text = sPortableDrive + ":\\";
                            btnBrowse.Enabled = false;
                        }
                    }
                    else
                    {
                        lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_BRICK_LOCAL_ENC_BKP_PATH");
                        txtExBrickTmpPath.Text = string.Empty;
                        btnBrowse.Enabled = true;
                    }

                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The tool tip text is attached on click; with ShowAlways it then appears on hover even
        /// when the control isn't focused.
        /// </summary>
        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(pictOnlineBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch
            {

            }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(pictLocalBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Forces a repaint while scrolling so panelsPaint draws the border again instead of
        /// leaving scrolled copies of it.
        /// </summary>
        private void pnlImportProc_Scroll(object sender, ScrollEventArgs e)
        {
            try
            {
                pnlImportProc.Invalidate();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the tree for the server picked in the combo from the cached m_MailboxesVSS, so
        /// switching servers needs no new query; ticks made for the previous server are discarded
        /// with the old nodes.
        /// </summary>
        private void cmbExchangeSrv_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sServerName = cmbClusterExchange.Text.Trim();
            if (m_MailboxesVSS.Count > 0)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvokerDelegate(() =>
                        {
                            FillExchBrickTreeView(sServerName, m_MailboxesVSS);
                        })
                    );
                }
                else
                {
                    FillExchBrickTreeView(sServerName, m_MailboxesVSS);
                }
            }
        }

        /// <summary>
        /// Switches the path prompt between plain and encrypted local backup. Plain backup prefills
        /// and locks a recorded portable drive; encrypted backup clears the path and unlocks
        /// Browse. It also runs when Launch sets the default index.
        /// </summary>
        private void cmbLocalEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbLocalEncrypt.SelectedIndex == 0)
                {
                    lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_BRICK_LOCAL_BKP_PATH");
                    string sPortableDrive = string.Empty;
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPortableDrive);
                    if (sPortableDrive.Length > 0)
                    {
                        sPortableDrive = sPortableDrive[0].ToString();
                        txtExBrickTmpPath.Text = sPortableDrive + ":\\";
                        btnBrowse.Enabled = false;
                    }
                }
                else
                {
                    lblTempPath.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_BRICK_LOCAL_ENC_BKP_PATH");
                    txtExBrickTmpPath.Text = string.Empty;
                    btnBrowse.Enabled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parameterless delegate type for Invoke: a lambda has no delegate type of its own and
        /// must be converted to a concrete one first.
        /// </summary>
        public delegate void MethodInvokerDelegate();
    }
}
