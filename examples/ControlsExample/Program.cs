/*
 * Starts a form that shows one account's controls in tabs and opens the tab named on the command
 * line. Field initializers work out the default backup set's name and the Util that reads and
 * writes it before the constructor runs. The constructor then stores the account and builds every
 * page, each of which reads that account. The grid saves its whole list back to the set on each
 * change, and the tree asks the model for a node's children only when that node expands. The
 * schedule pages keep their controls in fields that the advanced page's handlers use later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using TreeViewControl.Tree;
using UserControls;
using UserControls.Custom;

namespace ControlsExample
{
    /// <summary>
    /// Hosts the library's screens for one account: its schedule, all schedules, the default
    /// backup set in the grid (with the two browse dialogs to add to it) and the file-system tree
    /// model, and the advanced-backup screens. Usage: ControlsExample.exe [account [schedule|schedules|grid|tree|advanced]]
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // Resources are loaded before the form exists, because building the form builds every
            // page at once.
            ResourceDictionary.Resources.LoadResources(1);
            Application.EnableVisualStyles();
            // With no arguments, the current OS user and the "schedule" tab are used; the page
            // argument must match a tab's Name, such as "grid", not its caption.
            Application.Run(new ExampleForm(args.Length > 0 ? args[0] : Environment.UserName, args.Length > 1 ? args[1] : "schedule"));
        }
    }

    public partial class ExampleForm : Form
    {
        private readonly string account;
        /// <summary>
        /// Built from the current profile's name with special characters stripped, so the grid,
        /// tree and schedule tabs all point at the same set.
        /// </summary>
        private readonly string backupSet = "Default Backupset_" + Util.StripSpecialChars(Util.GetCurrentProfilename());
        private readonly Util util = new Util(Util.GetLocalPath(), Application.StartupPath);
        private readonly CustomDataGrid grid = new CustomDataGrid { Dock = DockStyle.Fill };
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill };

        public ExampleForm(string account, string page)
        {
            // Assigned before any page is built, because every page reads account.
            this.account = account;
            Text = "BriveDor controls - " + account;
            ClientSize = new System.Drawing.Size(820, 600);
            TabControlEx tabs = new TabControlEx { Dock = DockStyle.Fill };
            tabs.TabPages.Add(SchedulePage("schedule", "Schedule", false));
            tabs.TabPages.Add(SchedulePage("schedules", "All schedules", true));
            tabs.TabPages.Add(GridPage());
            tabs.TabPages.Add(TreePage());
            // AdvancedPage gets the tab control so its handlers can switch tabs; the tab named
            // "schedule" is already added by this point.
            tabs.TabPages.Add(AdvancedPage(tabs));
            Controls.Add(tabs);
            tabs.SelectedTab = tabs.TabPages[page];
        }

        private TabPage SchedulePage(string name, string text, bool listMode)
        {
            TabPage tab = new TabPage(text) { Name = name, AutoScroll = true };
            SchControl schedule = new SchControl { Location = new System.Drawing.Point(5, 5), Width = 780, ShowSchListview = listMode };
            // The list-mode control goes to allSchedules and the other to oneSchedule, and the
            // advanced page's handlers reload both.
            if (listMode) allSchedules = schedule; else oneSchedule = schedule;
            schedule.SetUserDetails(account, Util.GetLocalPath(), Application.StartupPath);
            schedule.CurrentBackupsetName = backupSet;
            // The two flags are opposite for the two modes, matching the pairs the advanced page
            // passes when it reloads each control.
            schedule.ReadSchData(!listMode, listMode);
            if (listMode)
                Shown += (s, e) => schedule.DisplayAllSelected();
            tab.Controls.Add(schedule);
            return tab;
        }

        private TabPage GridPage()
        {
            TabPage tab = new TabPage("Backup set") { Name = "grid" };
            grid.UserName = account;
            grid.BACKUPSET_NAME = backupSet;
            grid.IsBkpSizeVisible = true;
            grid.AddContextMenu(true);
            // The grid starts from the list AddToBackupSet returns for this set when given no new
            // entries.
            grid.Items = new UserControls.ExtendedList<string>(util.AddToBackupSet(new List<string>(), backupSet, account, true));
            // Every change rewrites the whole set from the grid's current list.
            grid.ItemsChanged += (s, e) => SaveBackupSet();
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
            buttons.Controls.Add(Button("btnAddFolder", "Add a folder...", (s, e) =>
            {
                // Trailing separators are trimmed and one backslash is added, so C:\Data\ and
                // C:\Data give the same entry.
                using (LocalFolderBrowseDialog dialog = new LocalFolderBrowseDialog { Caption = "Add a folder" })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        grid.Items.AddRange(new List<string> { dialog.SelectedFolder.TrimEnd('\\', '/') + "\\" });
            }));
            buttons.Controls.Add(Button("btnAddFiles", "Add files...", (s, e) =>
            {
                // When FileNames is empty the single FileName is used; paths are put in one form
                // by FullPath, and Except drops those the grid already holds, whatever their
                // separators, as well as repeats among the chosen files.
                using (LocalFileBrowseDialog dialog = new LocalFileBrowseDialog { Caption = "Add files", IsMultiSelect = true })
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        grid.Items.AddRange((dialog.FileNames.Count > 0 ? dialog.FileNames : new List<string> { dialog.FileName }).Select(FullPath).Except(grid.Items.Select(FullPath)).ToList());
            }));
            tab.Controls.Add(grid);
            // Added after the grid, so the buttons are docked at the top first and the grid fills
            // what is left.
            tab.Controls.Add(buttons);
            return tab;
        }

        private void SaveBackupSet()
        {
            util.WriteBackupSetContent(backupSet, account, grid.Items.ToList(), 0, false);
        }

        /// <summary>A path in one form, whichever separators the dialog or the set file gave it (the dialog gives "/.\tmp\a.txt" for "/tmp/a.txt").</summary>
        private static string FullPath(string path)
        {
            // Backslashes become forward slashes before GetFullPath resolves the dots; a relative
            // path resolves against the current directory.
            return Path.GetFullPath(path.Replace('\\', '/'));
        }

        private TabPage TreePage()
        {
            TabPage tab = new TabPage("Tree model") { Name = "tree" };
            Model model = new Model("My Computer", true, backupSet, account);
            tree.BeforeExpand += (s, e) => FillNode(model, e.Node);
            // An empty TreePath asks the model for its top-level items.
            foreach (BaseItem root in model.GetChildren(new TreePath()))
                tree.Nodes.Add(NewNode(model, root, new TreePath(root)));
            tab.Controls.Add(tree);
            return tab;
        }

        private static TreeNode NewNode(ITreeModel model, BaseItem item, TreePath path)
        {
            string marks = (item.IsMissing ? " (missing)" : string.Empty) + (item.IsExcluded ? " (excluded)" : string.Empty);
            TreeNode node = new TreeNode(item.Name + marks) { Tag = path };
            // A blank child gives a non-leaf node its expand button, and FillNode replaces it when
            // the node expands.
            if (!model.IsLeaf(path))
                node.Nodes.Add(string.Empty);
            return node;
        }

        private static void FillNode(ITreeModel model, TreeNode node)
        {
            TreePath path = (TreePath)node.Tag;
            // Clearing removes the blank child and any earlier children, so each expansion reloads
            // from the model and rebuilds the child nodes closed.
            node.Nodes.Clear();
            foreach (BaseItem child in model.GetChildren(path))
                node.Nodes.Add(NewNode(model, child, new TreePath(path, child)));
        }

        private static CustomButton Button(string name, string text, EventHandler click)
        {
            CustomButton button = new CustomButton { Name = name, Text = text, Width = 120, Height = 28 };
            button.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(22, 144, 196);
            button.CornerRadius.All = 4;
            button.Click += click;
            return button;
        }
    }
}
