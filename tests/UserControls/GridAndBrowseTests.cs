/*
 * Tests the backup-set grid (CustomDataGrid), the local browse dialogs and the tree Model against
 * a small folder tree that the constructor builds inside the base class's work folder. The grid
 * tests show the control through Show, call its private handlers through Call, and use Pump to
 * wait while the grid computes sizes in the background and updates its total label. The tree-model
 * tests write the "Docs" set file for the per-test account, then ask Model for the children of
 * paths built from RootItem and FolderItem steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IDComponent.Utility;
using TreeViewControl.Tree;
using UserControls;
using UserControls.Custom;
using Xunit;

namespace Tests.UserControls
{
    /// <summary>The backup-set grid, the browse dialogs and the tree models over a folder of test data.</summary>
    public class GridAndBrowseTests : Ui
    {
        private readonly string data;

        public GridAndBrowseTests()
        {
            // The sizes let totals be checked by hand: docs holds a.txt (3000) and sub/b.bin
            // (2048), so the grid's size for docs is 5048, which counts the subfolder too;
            // notes.txt is 500.
            data = work + "/data";
            Directory.CreateDirectory(data + "/docs/sub");
            Directory.CreateDirectory(data + "/pics");
            File.WriteAllBytes(data + "/docs/a.txt", new byte[3000]);
            File.WriteAllBytes(data + "/docs/sub/b.bin", new byte[2048]);
            File.WriteAllBytes(data + "/notes.txt", new byte[500]);
            File.WriteAllBytes(data + "/pics/p.png", new byte[10]);
        }

        /// <summary>
        /// Gives Pump its wait condition after Items changes; the tests treat an empty Size as not
        /// yet computed, so any row still empty keeps the wait going.
        /// </summary>
        private static bool SizesDone(CustomDataGrid grid)
        {
            return !grid.IsBusy && grid.PathCollection.All(row => !string.IsNullOrEmpty(row.Size));
        }

        [Fact]
        public void TheGridShowsSizesSortsRemovesAndCopiesAndPastesTheItemsOfABackupSet()
        {
            CustomDataGrid grid = Show(new CustomDataGrid { UserName = account, BACKUPSET_NAME = "Docs" });
            // The set mixes a file, an existing folder and a folder that doesn't exist, each
            // folder marked by a trailing backslash.
            grid.Items = new ExtendedList<string>(new List<string> { data + "/notes.txt", data + "/docs\\", data + "/gone\\" });
            Assert.True(Pump(() => SizesDone(grid)));
            Assert.Equal(Util.FormatSize(5048), grid.PathCollection.Single(row => row.Path.EndsWith("docs\\")).Size);
            Assert.Equal(Util.FormatSize(500), grid.PathCollection.Single(row => row.Path.EndsWith("notes.txt")).Size);
            Assert.Equal("Folder missing", grid.PathCollection.Single(row => row.Path.EndsWith("gone\\")).Size);
            // The total is built from the folder's formatted size read back through
            // GetSizeinBytes, so the expected text has the same rounding the label shows; this
            // Pump's result is not checked, because the next line asserts the same condition.
            Pump(() => Field<Label>(grid, "lblBkpsetSizeValue").Text == Util.FormatSize(Util.GetSizeinBytes(Util.FormatSize(5048)) + 500));
            Assert.Equal(Util.FormatSize(Util.GetSizeinBytes(Util.FormatSize(5048)) + 500), Field<Label>(grid, "lblBkpsetSizeValue").Text);

            // Two clicks on the size header sort by size, largest first, folders still before files.
            DataGridViewCellMouseEventArgs click = new DataGridViewCellMouseEventArgs(grid.DataGridView.Columns["Size_Col"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            Call(grid, "dataGridView1_ColumnHeaderMouseClick", grid.DataGridView, click);
            Call(grid, "dataGridView1_ColumnHeaderMouseClick", grid.DataGridView, click);
            // Substring drops the data folder and its separator, so each row is compared by its
            // name alone.
            Assert.Equal(new[] { "docs\\", "gone\\", "notes.txt" }, grid.PathCollection.Select(row => row.Path.Substring(data.Length + 1)));

            // Remove the selected file, answering yes.
            Select(grid, "notes.txt");
            // The confirmation box is answered with its Yes button, and the removal then completes
            // in the background, hence the Pump.
            Answering("btnYes", () => Call(grid, "RemoveSelecteditem_Click", null, EventArgs.Empty));
            Assert.True(Pump(() => !grid.IsBusy && !grid.Items.Contains(data + "/notes.txt")));
            Assert.Equal(2, grid.PathCollection.Count);

            // Copy the folder, then paste it into the set: the set file takes it.
            Select(grid, "docs\\");
            Call(grid, "CopySelectedItem_Click", null, EventArgs.Empty);
            // Copying puts the selected row's path on the clipboard exactly as it is stored in
            // Items.
            Assert.Equal(new[] { data + "/docs\\" }, Util.CopyFromClipboard());
            Call(grid, "PasteItem_Click", null, EventArgs.Empty);
            Assert.True(Pump(() => SizesDone(grid)));
            List<string> content = new List<string>();
            // After the paste, the set file on disk holds only the pasted folder.
            Assert.True(new Util(Util.GetLocalPath(), "").ReadBackupSetContent("Docs", account, ref content));
            Assert.Equal(new[] { data + "/docs\\" }, content);
            Assert.Contains(data + "/docs\\", grid.Items);
        }

        [Fact]
        public void RemovingTheBottomRowOfASortedGridShowsTheRowsLeftAndTheirTotal()
        {
            CustomDataGrid grid = Show(new CustomDataGrid { UserName = account, BACKUPSET_NAME = "Docs" });
            grid.Items = new ExtendedList<string>(new List<string> { data + "/notes.txt", data + "/docs/a.txt" });
            // The wait also covers the label, since it may still show an older total after all
            // sizes are filled: 500 + 3000 = 3500.
            Assert.True(Pump(() => SizesDone(grid) && Field<Label>(grid, "lblBkpsetSizeValue").Text == Util.FormatSize(3500)));
            // A click on the size header (smallest first), then one on the bottom row, which is removed.
            Call(grid, "dataGridView1_ColumnHeaderMouseClick", grid.DataGridView, new DataGridViewCellMouseEventArgs(grid.DataGridView.Columns["Size_Col"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            // After one click, notes.txt (500) sorts above a.txt (3000), so row 1 is a.txt; making
            // it current is what marks it for removal.
            grid.DataGridView.CurrentCell = grid.DataGridView.Rows[1].Cells[0];
            Answering("btnYes", () => Call(grid, "RemoveSelecteditem_Click", null, EventArgs.Empty));
            // Only notes.txt remains, so the total falls to 500.
            Assert.True(Pump(() => !grid.IsBusy && Field<Label>(grid, "lblBkpsetSizeValue").Text == Util.FormatSize(500)));
            Assert.Equal(new[] { data + "/notes.txt" }, grid.DataGridView.Rows.Cast<DataGridViewRow>().Select(row => ((FileDetails)row.DataBoundItem).Path));
        }

        [Fact]
        public void DroppedItemsAreAddedExceptThoseUnderAFolderOfTheSet()
        {
            CustomDataGrid grid = Show(new CustomDataGrid { UserName = account, BACKUPSET_NAME = "Docs" });
            grid.Items = new ExtendedList<string>(new List<string> { data + "\\docs\\" });
            Assert.True(Pump(() => SizesDone(grid)));
            // docs\sub lies under the docs folder already in the set, while pics does not.
            DataObject drop = new DataObject(DataFormats.FileDrop, new[] { data + "\\docs\\sub", data + "\\pics" });
            Call(grid, "dataGridView1_DragDrop", grid.DataGridView, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
            // pics is added with a trailing backslash, in the same form as docs; docs\sub is not
            // added.
            Assert.Equal(new[] { data + "\\docs\\", data + "\\pics\\" }, grid.Items.OrderBy(item => item));
        }

        private static void Select(CustomDataGrid grid, string end)
        {
            // Selection is cleared first, so the handlers see only this row; Single throws if the
            // ending matches no row or several rows.
            grid.DataGridView.ClearSelection();
            grid.DataGridView.Rows.Cast<DataGridViewRow>().Single(row => ((FileDetails)row.DataBoundItem).Path.EndsWith(end)).Selected = true;
        }

        private static TreeNode Expand(TreeNode parent, string text)
        {
            TreeNode node = parent.Nodes.Cast<TreeNode>().Single(child => child.Text == text);
            node.Expand();
            Pump(() => node.Nodes.Count == 0 || node.Nodes[0].Text != "Folder");
            return node;
        }

        private TreeNode OpenDataFolder(SystemBrowseDialog dialog)
        {
            dialog.Show();
            TreeView tree = Field<TreeView>(dialog, "trvLocalReeview");
            // Waits until the root has children, because the tree fills after the dialog is shown.
            Pump(() => tree.Nodes.Count > 0 && tree.Nodes[0].Nodes.Count > 0);
            TreeNode node = Expand(tree.Nodes[0], "/.");
            // The absolute data path is walked one segment at a time below the "/." node; for
            // example, "/tmp/x/data" expands tmp, then x, then data.
            foreach (string part in data.Trim('/').Split('/'))
                node = Expand(node, part);
            return node;
        }

        [Fact]
        public void TheBrowseDialogsPickALocalFolderAndLocalFiles()
        {
            using (LocalFolderBrowseDialog folders = new LocalFolderBrowseDialog())
            {
                TreeNode dataNode = OpenDataFolder(folders);
                // The folder dialog lists only the two folders, not the files.
                Assert.Equal(new[] { "docs", "pics" }, dataNode.Nodes.Cast<TreeNode>().Select(node => node.Text).OrderBy(text => text));
                Field<TreeView>(folders, "trvLocalReeview").SelectedNode = dataNode.Nodes.Cast<TreeNode>().Single(node => node.Text == "pics");
                // Expanding another folder doesn't choose it.
                Expand(dataNode, "docs");
                Call(folders, "btnOK_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, folders.DialogResult);
                Assert.Equal(data + "/pics", folders.SelectedFolder.Replace('\\', '/'));
            }
            using (LocalFileBrowseDialog files = new LocalFileBrowseDialog { IsMultiSelect = true })
            {
                files.Filter = "*.txt";
                TreeNode dataNode = OpenDataFolder(files);
                // With the *.txt filter, notes.txt is listed but pics/p.png is not visible at this
                // level; folders are still listed.
                Assert.Equal(new[] { "docs", "notes.txt", "pics" }, dataNode.Nodes.Cast<TreeNode>().Select(node => node.Text).OrderBy(text => text));
                TreeNode docs = Expand(dataNode, "docs");
                Assert.Equal(new[] { "a.txt", "sub" }, docs.Nodes.Cast<TreeNode>().Select(node => node.Text).OrderBy(text => text));
                dataNode.Nodes.Cast<TreeNode>().Single(node => node.Text == "notes.txt").Checked = true;
                docs.Nodes.Cast<TreeNode>().Single(node => node.Text == "a.txt").Checked = true;
                Call(files, "btnOK_Click", null, EventArgs.Empty);
                // Names are normalised to forward slashes and the "/./" that comes from the "/."
                // root is removed before they are compared.
                Assert.Equal(new[] { data + "/docs/a.txt", data + "/notes.txt" }, files.FileNames.Select(name => name.Replace('\\', '/').Replace("/./", "/")).OrderBy(name => name));
            }
        }

        [Fact]
        public void TheTreeModelListsDrivesAndFoldersWithExclusionsAndMissingItems()
        {
            Util util = new Util(Util.GetLocalPath(), "");
            util.WriteBackupSetContent("Docs", account, string.Join("\r\n", data + "\\docs\\", data + "\\gone\\", data + "\\lost.txt"));
            string exclusions = common + "ExcludeOption.txt", wildcards = common + "ExcludeWldFile.txt";
            // Both exclusion files live in the shared data folder, so their earlier text (or null
            // if absent) is saved and restored in finally.
            string[] saved = { File.Exists(exclusions) ? File.ReadAllText(exclusions) : null, File.Exists(wildcards) ? File.ReadAllText(wildcards) : null };
            try
            {
                File.WriteAllText(exclusions, data + "\\pics1\r\n" + data + "\\docs0\r\n");
                File.WriteAllText(wildcards, "*.txt1\r\n");
                Model model = new Model("My Computer", false, "Docs", account);
                // The empty path has one child, the root, and every later path starts from it.
                RootItem root = (RootItem)model.GetChildren(new TreePath()).Cast<object>().Single();
                List<BaseItem> top = model.GetChildren(new TreePath(root)).Cast<BaseItem>().ToList();
                Assert.Contains(top, item => item is DirectoryItem && item.Name == "/");

                // A FolderItem with no parent serves as a path step straight to the data folder,
                // without walking down from "/".
                FolderItem folder = new FolderItem(data, null);
                List<BaseItem> children = model.GetChildren(new TreePath(root, folder)).Cast<BaseItem>().ToList();
                // Folders come before files, each group in name order, and items named in the set
                // file but absent on disk (gone, lost.txt) appear among them.
                Assert.Equal(new[] { "docs", "gone", "pics", "lost.txt", "notes.txt" }, children.Select(item => item.Name));
                Assert.Equal(new[] { "gone", "lost.txt" }, children.Where(item => item.IsMissing).Select(item => item.Name));
                // Under these exclusion files, pics and both text files count as excluded, while
                // docs does not.
                Assert.Equal(new[] { "pics", "lost.txt", "notes.txt" }, children.Where(item => item.IsExcluded).Select(item => item.Name));
                Assert.False(model.IsLeaf(new TreePath(root, children[0])));
                // children[0] is docs, a folder, and children[4] is notes.txt, a file.
                Assert.True(model.IsLeaf(new TreePath(root, children[4])));
            }
            finally
            {
                // Zip pairs each file with its saved text; null means the file did not exist
                // before, so it is deleted rather than rewritten.
                foreach (var file in new[] { exclusions, wildcards }.Zip(saved, (path, text) => new { path, text }))
                {
                    if (file.text == null)
                        File.Delete(file.path);
                    else
                        File.WriteAllText(file.path, file.text);
                }
            }
        }

        [Fact]
        public void TheTreeModelShowsEachMissingItemOfASlashSetUnderItsOwnFolder()
        {
            // The set uses forward slashes: a missing file inside the existing docs folder and a
            // missing file inside a missing folder, lost.
            new Util(Util.GetLocalPath(), "").WriteBackupSetContent("Docs", account, string.Join("\r\n", data + "/docs/gone.txt", data + "/lost/x.txt"));
            Model model = new Model("My Computer", false, "Docs", account);
            RootItem root = (RootItem)model.GetChildren(new TreePath()).Cast<object>().Single();
            FolderItem folder = new FolderItem(data, null);
            List<BaseItem> children = model.GetChildren(new TreePath(root, folder)).Cast<BaseItem>().ToList();
            // At the data level only lost is missing; docs exists, and its missing file is shown
            // one level down.
            Assert.Equal(new[] { "lost" }, children.Where(item => item.IsMissing).Select(item => item.Name));
            foreach (string name in new[] { "docs", "lost" })
            {
                BaseItem child = children.Single(item => item.Name == name);
                // Each folder's children contain exactly its own missing entry: gone.txt under
                // docs, x.txt under lost.
                Assert.Equal(new[] { name == "docs" ? "gone.txt" : "x.txt" }, model.GetChildren(new TreePath(root, folder, child)).Cast<BaseItem>().Where(item => item.IsMissing).Select(item => item.Name));
            }
        }
    }
}
