/*
 * Builds a multi-column tree view from two controls. A header-only ListView at the top supplies
 * three column captions and widths, and an owner-drawn CustomTreeViewNew below paints each node
 * across those columns. Cells after the first come from a string array in the node's Tag. Header
 * width changes repaint the tree so the cells follow the header. A user check cascades to all
 * descendants, and HideCheckboxForNodeLevel makes drawing clear the checkbox of nodes at one
 * chosen level through a native TVM_SETITEM message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using UserControls.Utility;

namespace AdvanceBackup.VMware
{
    public class TreeListViewCtrl : UserControl
    {
        private IContainer components = null;
        private ListView listView1;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// TVIF_STATE marks only the state fields of TVITEM as valid, and TVIS_STATEIMAGEMASK
        /// selects the state-image bits that hold the checkbox image.
        /// </summary>
        public const int TVIF_STATE = 0x8;
        public const int TVIS_STATEIMAGEMASK = 0xF000;
        public const int TV_FIRST = 0x1100;
        /// <summary>
        /// Evaluates to 0x1100 + 63 = 0x113F.
        /// </summary>
        public const int TVM_SETITEM = TV_FIRST + 63;
        private CustomTreeViewNew treeView1;

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [CategoryAttribute("Behavior"), DescriptionAttribute("TreeView associated with the control")]
        public TreeView TreeView { get { return treeView1; } }

        [CategoryAttribute("Behavior"), DescriptionAttribute("Columns associated with the control")]
        public ListView.ColumnHeaderCollection Columns { get { return listView1.Columns; } }

        [CategoryAttribute("Behavior"), DescriptionAttribute("ListView associated with the control")]
        public ListView ListView { get { return listView1; } }
        /// <summary>
        /// -1 means no level is hidden. Only HideCheckboxForNodeLevel sets it, and
        /// treeView1_DrawNode reads it.
        /// </summary>
        int _nodeLevelToHideCheckbox = -1;

        public TreeListViewCtrl()
        {
            InitializeComponent();
            // A failure here, such as a localization lookup throwing, is swallowed, and the
            // designer captions stay in place.
            try
            {
                listView1.ColumnClick += new ColumnClickEventHandler(listView1_ColumnClick);
                listView1.ColumnWidthChanged += new ColumnWidthChangedEventHandler(listView1_ColumnWidthChanged);
                listView1.ColumnWidthChanging += new ColumnWidthChangingEventHandler(listView1_ColumnWidthChanging);
                listView1.DrawColumnHeader += new DrawListViewColumnHeaderEventHandler(listView1_DrawColumnHeader);
                treeView1.Click += new EventHandler(treeView1_Click);
                treeView1.DrawNode += new DrawTreeNodeEventHandler(treeView1_DrawNode);
                treeView1.AfterCheck += new TreeViewEventHandler(treeView1_AfterCheck);

                columnHeader1.Text = LocalizationUtility.GetLocalizationString("VMWARE_ESX_IP_VM_NAME");
                columnHeader2.Text = LocalizationUtility.GetLocalizationString("VMWARE_VMX_PATH");
                columnHeader3.Text = LocalizationUtility.GetLocalizationString("VMW_COL_HEADER_SIZE");

            }
            catch { }
        }

        void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Checks set from code, including CheckAllChildNodes' own assignments, arrive as
                // Unknown. Returning here keeps each child's AfterCheck from walking its subtree
                // again, so only the user's click starts the cascade.
                if (e.Action == TreeViewAction.Unknown)
                    return;
                if (e.Node.Nodes.Count > 0)
                {
                    CheckAllChildNodes(e.Node, e.Node.Checked);

                }
            }
            catch { }
        }



        /// <summary>
        /// Walks the subtree depth-first and gives every descendant the same Checked value. Each
        /// assignment raises AfterCheck with an Unknown action, which the handler ignores.
        /// </summary>
        private void CheckAllChildNodes(TreeNode treeNode, bool nodeChecked)
        {
            foreach (System.Windows.Forms.TreeNode node in treeNode.Nodes)
            {
                node.Checked = nodeChecked;
                if (node.Nodes.Count > 0)
                {
                    CheckAllChildNodes(node, nodeChecked);
                }
            }
        }


        /// <summary>
        /// Hide Checbox ->(TreeView Navigation )
        /// when level = -1 , checkbox is shown to all the levels 
        /// </summary>
        public void HideCheckboxForNodeLevel(int nodeLevel = -1)
        {
            // Passing -1, the default, leaves the current level unchanged.
            if (nodeLevel != -1)
            {
                _nodeLevelToHideCheckbox = nodeLevel;
            }
        }

        /// <summary>
        /// Marshaled by StructureToPtr into the native tree item structure, so the field order and
        /// types must stay as they are.
        /// </summary>
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        /// <summary>
        /// Copies a TVITEM into unmanaged memory and sends TVM_SETITEM. Only the state-image bits
        /// are touched, and they are set to 0, so the node loses its checkbox image but keeps its
        /// other state.
        /// </summary>
        private void HideCheckBox(TreeNode node)
        {

            try
            {
                TVITEM tvi;
                tvi = new TVITEM();
                //setting up the TVITEM
                tvi.hItem = node.Handle;
                //Specifying that it is a StateImage (checkbox) you wish to edit
                tvi.mask = TVIF_STATE;
                //Specifying you are editing an Image and not the state
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                //Specifying that you display no checkbox
                tvi.state = 0;
                //Setting up the Message

                IntPtr ipTvi = Marshal.AllocHGlobal(Marshal.SizeOf(tvi));
                // The block was just allocated, so there is no old content to release, hence
                // false.
                Marshal.StructureToPtr(tvi, ipTvi, false);
                //Sending the Message to the Windows Api
                SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, ipTvi);
                Marshal.FreeHGlobal(ipTvi);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// With node Bounds.X 40, row Bounds.X 0 and widths 200/300/150: the first-column text goes
        /// at X 40 with width 200. Column 1 is offset 200-40-1=159 to X 199 with width 300. Column
        /// 2 is offset 300 to X 499 with width 150. Each cell ends up one pixel left of its header
        /// edge, at 200 and 500, whatever the node's indent.
        /// </summary>
        private void treeView1_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            //Hide Checbox when the level should be hidden
            try
            {
                // The checkbox is cleared on every paint of a node at the chosen level, so nodes
                // added later are also covered.
                if (_nodeLevelToHideCheckbox != -1 && e.Node.Level == _nodeLevelToHideCheckbox)
                {
                    HideCheckBox(e.Node);
                }
                //Hide Checbox done

                Rectangle r = e.Node.Bounds;
                // Columns 1 and 2 are indexed directly, so the header needs at least three
                // columns. Otherwise the exception is caught and the row is left unpainted.
                Rectangle fillrect = new Rectangle(r.X, e.Bounds.Y, e.Bounds.Width + listView1.Columns[1].Width + listView1.Columns[2].Width - (e.Bounds.X), e.Bounds.Height);
                // Selected and focused rows get the highlight colour and selected unfocused rows
                // the control colour; HideSelection is false, so the selection stays visible
                // without focus. Other rows get white.
                if ((e.State & TreeNodeStates.Selected) != 0)
                {
                    Rectangle highLightRect = new Rectangle(fillrect.X, fillrect.Y, listView1.Columns[0].Width + listView1.Columns[1].Width + listView1.Columns[2].Width - (e.Bounds.X), fillrect.Height);
                    if ((e.State & TreeNodeStates.Focused) != 0)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, highLightRect);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Control, highLightRect);
                    }
                }
                else
                {
                    e.Graphics.FillRectangle(Brushes.White, fillrect);
                }
                e.Graphics.DrawRectangle(SystemPens.Control, new Rectangle(fillrect.X, fillrect.Y, listView1.Columns[0].Width + listView1.Columns[1].Width + listView1.Columns[2].Width - e.Bounds.X, fillrect.Height));
                TextRenderer.DrawText(e.Graphics, e.Node.Text, e.Node.NodeFont, new Rectangle(fillrect.X, fillrect.Y, listView1.Columns[0].Width - e.Bounds.X, fillrect.Height), e.Node.ForeColor, e.Node.BackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);
                for (int i = 1; i < listView1.Columns.Count; i++)
                {
                    if (i == 1)
                    {
                        // Subtracting the node's indent moves column 1 back to the header
                        // boundary, whatever the node's depth.
                        fillrect.Offset(listView1.Columns[i - 1].Width - (e.Node.Bounds.X) - 1, 0);
                    }
                    else
                    {
                        fillrect.Offset(listView1.Columns[i - 1].Width, 0);
                    }
                    fillrect.Width = listView1.Columns[i].Width;
                    e.Graphics.DrawRectangle(SystemPens.Control, fillrect);
                    // Column i shows Tag element i-1, so element 0 fills the second column and
                    // element 1 the third. If Tag is missing or too short, the cell shows the
                    // column number and node text.
                    string[] sa = e.Node.Tag as string[];
                    string drawString;
                    if (sa != null && i <= sa.Length)
                        drawString = sa[i - 1];
                    else
                        drawString = i.ToString() + " " + e.Node.Text;
                    TextFormatFlags format = TextFormatFlags.EndEllipsis;
                    // The cell text follows the header column's alignment.
                    switch (listView1.Columns[i].TextAlign)
                    {
                        case HorizontalAlignment.Center:
                            format |= TextFormatFlags.HorizontalCenter;
                            break;
                        case HorizontalAlignment.Left:
                            format |= TextFormatFlags.Left;
                            break;
                        case HorizontalAlignment.Right:
                            format |= TextFormatFlags.Right;
                            break;
                    }
                    // The text is nudged down one pixel and then moved back, so the next column's
                    // border is drawn at the row top.
                    fillrect.Y += 1;
                    // Only selected and focused rows use HighlightText, to contrast with the
                    // highlight fill painted above.
                    if ((e.State & TreeNodeStates.Selected) != 0 && (e.State & TreeNodeStates.Focused) != 0)
                    {
                        TextRenderer.DrawText(e.Graphics, drawString, e.Node.NodeFont, fillrect, SystemColors.HighlightText, format);
                    }
                    else
                    {
                        TextRenderer.DrawText(e.Graphics, drawString, e.Node.NodeFont, fillrect, e.Node.ForeColor, e.Node.BackColor, format);
                    }
                    fillrect.Y -= 1;
                }
            }
            catch (Exception)
            { }
        }

        void treeView1_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the pointer position at click time and converts it to tree coordinates;
                // clicks on empty space leave the selection unchanged.
                Point pt = treeView1.PointToClient(MousePosition);
                TreeNode nd = treeView1.GetNodeAt(pt);
                if (nd != null)
                {
                    treeView1.SelectedNode = nd;
                }
            }
            catch { }
        }

        void listView1_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // The fill stops one pixel short in width and height, leaving those edges of each
            // header cell unpainted.
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, 238, 238, 238)), e.Bounds.X, 0, e.Bounds.Width - 1, e.Bounds.Height - 1);
            using (Font font = new Font("Arial", 13, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                e.Graphics.DrawString(e.Header.Text, font, Brushes.Black, new Point(e.Bounds.X + 15, e.Bounds.Y + 3));
            }
        }
        /// <summary>
        /// Invalidate repaints every visible node, so the cells track the widths while the header
        /// is dragged and after it is released.
        /// </summary>
        void ListViewColWidthChange()
        {
            try
            {
                treeView1.Focus();
                treeView1.Invalidate();
            }
            catch { }
        }
        void listView1_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            try
            {
                ListViewColWidthChange();
            }
            catch { }
        }

        void listView1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            try
            {
                ListViewColWidthChange();
            }
            catch { }
        }

        /// <summary>
        /// Moves focus to the tree so its selection keeps the focused highlight colour.
        /// </summary>
        void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                treeView1.Focus();
            }
            catch { }
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        /// <summary>
        /// The ListView is 20 pixels tall with Scrollable off, so only its header row shows. The
        /// tree is added first so that docking lays out the top-docked ListView before the
        /// Fill-docked tree takes the remaining space. The designer captions are replaced by
        /// localized text in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.columnHeader3 = new ColumnHeader();
            this.treeView1 = new CustomTreeViewNew();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.BorderStyle = BorderStyle.None;
            this.listView1.Columns.AddRange(new ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.listView1.Dock = DockStyle.Top;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listView1.Location = new Point(0, 0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Scrollable = false;
            this.listView1.Size = new Size(750, 20);
            this.listView1.TabIndex = 5;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ESXi IP / VM Name";
            this.columnHeader1.Width = 200;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "VMX Path";
            this.columnHeader2.Width = 300;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Size";
            this.columnHeader3.Width = 150;
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = BorderStyle.None;
            this.treeView1.CheckBoxes = true;
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new Point(0, 20);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(750, 280);
            this.treeView1.TabIndex = 6;
            // 
            // TreeListViewCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.listView1);
            this.DoubleBuffered = true;
            this.Font = new Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "TreeListViewCtrl";
            this.Size = new Size(750, 300);
            this.ResumeLayout(false);

        }
    }


}
