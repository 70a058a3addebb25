/*
 * Wraps a ListView in details view that fills the control, with a check box laid over its top-left
 * corner. Ticking that box copies its state to every row. When IsSorting is on, clicking a header
 * sorts the rows by that column's text through ColumnComparer, and each further click on the same
 * column flips the order. When EnableDynamicColumns is on, resizing splits the width evenly among
 * the columns.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// A details list view with an optional "select all" box over its header, sorting by a
    /// clicked column (IsSorting) and columns that share the width (EnableDynamicColumns).
    /// </summary>
    public class ListViewControl : UserControl
    {
        public ListView m_ListViewControl;
        public CheckBox chk_Selectall;
        private bool versionColumn;
        /// <summary>
        /// -1 matches no real column, so the first click on any header always sorts ascending.
        /// </summary>
        private int sortColumn = -1;
        private SortOrder sortOrder = SortOrder.None;

        public ListViewControl()
        {
            m_ListViewControl = new ListView();
            chk_Selectall = new CheckBox();
            SuspendLayout();
            chk_Selectall.Name = "chk_Selectall";
            chk_Selectall.AutoSize = true;
            chk_Selectall.Location = new System.Drawing.Point(5, 5);
            chk_Selectall.Visible = false;
            chk_Selectall.CheckedChanged += chk_Selectall_CheckedChanged;
            m_ListViewControl.Name = "m_ListViewControl";
            m_ListViewControl.Dock = DockStyle.Fill;
            m_ListViewControl.View = View.Details;
            m_ListViewControl.FullRowSelect = true;
            m_ListViewControl.ColumnClick += m_ListViewControl_ColumnClick;
            Controls.Add(chk_Selectall);
            Controls.Add(m_ListViewControl);
            // Keeps the check box above the list, which is docked to fill the whole control, so
            // the box stays visible over the header.
            chk_Selectall.BringToFront();
            Name = "ListViewControl";
            ResumeLayout(false);
        }

        /// <summary>Shows the check boxes of the rows and the box that checks them all.</summary>
        public bool ChkSelectAll
        {
            get { return chk_Selectall.Visible; }
            // Showing the box also turns on the row check boxes. Hiding it leaves them as they
            // are, because of the OR with the current value.
            set { chk_Selectall.Visible = value; m_ListViewControl.CheckBoxes = value || m_ListViewControl.CheckBoxes; }
        }

        public bool EnableDynamicColumns { get; set; }

        public bool IsSorting { get; set; }

        /// <summary>The list's four columns: next run, status, user and set.</summary>
        public bool VersionColumn
        {
            get { return versionColumn; }
            set
            {
                versionColumn = value;
                // Adds columns with empty headers, 100 pixels wide, until there are four. Passing
                // false, or having four or more already, adds nothing and removes nothing.
                while (value && m_ListViewControl.Columns.Count < 4)
                    m_ListViewControl.Columns.Add(string.Empty, 100);
            }
        }

        private void chk_Selectall_CheckedChanged(object sender, EventArgs e)
        {
            foreach (ListViewItem item in m_ListViewControl.Items)
                item.Checked = chk_Selectall.Checked;
        }

        private void m_ListViewControl_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (!IsSorting)
                return;
            // For example, clicking column 2 sorts ascending, clicking it again sorts descending,
            // a third click sorts ascending again, and then clicking column 3 starts ascending.
            sortOrder = e.Column == sortColumn && sortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
            sortColumn = e.Column;
            m_ListViewControl.ListViewItemSorter = new ColumnComparer(sortColumn, sortOrder);
            m_ListViewControl.Sort();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!EnableDynamicColumns || m_ListViewControl.Columns.Count == 0)
                return;
            // The zero-count check above prevents a division by zero. For example, a width of 404
            // with 4 columns gives (404-4)/4 = 100 each, while 100 with 5 columns gives 19, raised
            // to 40, so the columns run past the visible width.
            int width = (m_ListViewControl.ClientSize.Width - 4) / m_ListViewControl.Columns.Count;
            foreach (ColumnHeader column in m_ListViewControl.Columns)
                column.Width = Math.Max(width, 40);
        }

        private class ColumnComparer : IComparer
        {
            private readonly int column;
            private readonly SortOrder order;

            public ColumnComparer(int column, SortOrder order)
            {
                this.column = column;
                this.order = order;
            }

            public int Compare(object x, object y)
            {
                string a = Text(x as ListViewItem), b = Text(y as ListViewItem);
                // Compares the texts by current culture, ignoring case. Rows missing the column
                // compare as empty, so they come first in ascending order.
                int result = string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
                return order == SortOrder.Descending ? -result : result;
            }

            private string Text(ListViewItem item)
            {
                // Gives an empty text for a null item or for a column index past the row's
                // subitems.
                return item != null && column < item.SubItems.Count ? item.SubItems[column].Text : string.Empty;
            }
        }
    }
}
