/*
 * Builds the main window and gives the rest of the form one routing point for changes to its eight
 * data grids. The constructor hides the form, builds its controls, fixes the tab header size, and
 * hooks the tray-icon double-click, form-closing and application-exit handlers. bGW_DGV takes a
 * grid name and a command and applies the matching change: ADD appends a row of strings, CLEAR
 * empties the grid, and SET sorts, selects the first cell, applies fixed column widths and, for
 * most grids, locks editing. UpdataGridViews reapplies a separate set of column widths to the
 * commands-ran grid only.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace PriroNia
{
    public partial class PriroNiaMain : Form
    {
        /// <summary>
        /// Created by the field initializer, which runs before the constructor body, so one
        /// instance already exists when the form is hidden and its controls are built.
        /// </summary>
        CheckForInstalls CheckForInstallsClass = new CheckForInstalls();

        string tmpTopMsgA = "";
        string tmpBottomMsgA = "";

        /// <summary>
        /// Hides the form first, then builds its controls, then adjusts tab sizing and subscribes
        /// the handlers. The tabControl1 and notifyIcon1 lines depend on InitializeComponent having
        /// already created those controls, so they must stay after it.
        /// </summary>
        public PriroNiaMain()
        {
            #region VAR - BUG TRACER
            GlobalBugTracer.LogPoint("START", false);
            #endregion
            #region HIDE
            GlobalBugTracer.LogPoint("ShowAndHideApp.App2Hide(this)", false);
            // Runs before InitializeComponent, so the hide is applied to the form before any of
            // its child controls exist.
            ShowAndHideApp.App2Hide(this); 
            #endregion
            #region OPEN
            GlobalBugTracer.LogPoint("InitializeComponent", false);
            // Creates every designer control, including all the grids that bGW_DGV and
            // UpdataGridViews index into by column number.
            InitializeComponent();
            #endregion
            // Fixed mode is needed for the ItemSize on the next line to set every tab header to
            // 125 by 26 pixels.
            tabControl1.SizeMode = TabSizeMode.Fixed;
            tabControl1.ItemSize = new Size(125, 26);
            // These subscriptions are made once per form instance. Constructing a second form
            // would attach a second ApplicationExit handler, because that event is static.
            notifyIcon1.DoubleClick += new EventHandler(notifyIcon1_DoubleClick);
            FormClosing += FormIsClosing;
            Application.ApplicationExit += OnApplicationExit;
        }

        /// <summary>
        /// Chooses its action by comparing DGV and DGV_Command with fixed pairs such as "INSTALLED"
        /// and "SET". The match is exact and case-sensitive. Each pair is checked in its own if,
        /// not an else-if chain, but every pair is distinct, so at most one branch runs per call.
        /// If nothing matches, for example "installed" in lower case or an unknown command, only
        /// the entry log line is written. Of the DataTable parameters, only sender3, sender4 and
        /// sender5 are read, and only by three REMOVE branches.
        /// </summary>
        void bGW_DGV(
            DataTable sender1,
            DataTable sender2,
            DataTable sender3,
            DataTable sender4,
            DataTable sender5,
            DataTable sender6,
            DataTable sender7,
            DataTable sender8,
            DataTable sender9,
            string DGV, 
            string DGV_Command,
            string[] arrayToAdd
            )        
        {
            #region VAR - BUG TRACER
            GlobalBugTracer.LogPoint("bGW_DGV(DataTable sender1, DataTable sender2, DataTable sender3, DataTable sender4, DataTable sender5, DataTable sender6, DataTable sender7, DataTable sender8, DataTable sender9, string DGV, string DGV_Command, string[] arrayToAdd)", false);
            #endregion

            #region DataTable sender3
            // A null sender3 becomes a new empty table, so the DOWNLOADSFILES REMOVE branch can
            // call Rows.Clear without a null check. In that case the clear affects only this local
            // table, not anything the caller holds.
            DataTable running_ro;
            if (sender3 != null)
            {
                running_ro = sender3;
            }
            else
            {
                running_ro = new DataTable();
            }
            #endregion
            #region DataTable sender4
            // The same null substitution as sender3, serving the COMMANDSRAN REMOVE branch. When
            // the caller passes a table, that table's own rows are cleared.
            DataTable dataTableCmdRunning;
            if (sender4 != null)
            {
                dataTableCmdRunning = sender4;
            }
            else
            {
                dataTableCmdRunning = new DataTable();
            }
            #endregion
            #region DataTable sender5
            // The same null substitution for sender5, used only by the COMMANDS REMOVE branch.
            DataTable running_x;
            if (sender5 != null)
            {
                running_x = sender5;
            }
            else
            {
                running_x = new DataTable();
            }
            #endregion

            #region DGV = DOWNLOADS ---------------------------------------
            #region DGV = DOWNLOADS - CREATE #
            if (DGV == "DOWNLOADS" && DGV_Command == "CREATE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADS\" && DGV_Command == \"CREATE\")", false);
                #endregion

                if (dataGridViewDownloads.Rows.Count > 0)
                {
                }
            }
            #endregion
            #region DGV = DOWNLOADS - ADD #
            if (DGV == "DOWNLOADS" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADS\" && DGV_Command == \"ADD\")", false);
                #endregion

                // string[] converts to the object[] that Rows.Add expects, so each array element
                // fills the next column from the left. This branch has no null check on
                // arrayToAdd, unlike the INSTALLEDAPPS, HARDDRIVES and APPCHANGE ADD branches.
                dataGridViewDownloads.Rows.Add(arrayToAdd);
            }
            #endregion
            #region DGV = DOWNLOADS - REMOVE #
            if (DGV == "DOWNLOADS" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADS\" && DGV_Command == \"REMOVE\")", false);
                #endregion

                if (dataGridViewDownloads.Rows.Count > 0)
                {
                }
            }
            #endregion
            #region DGV = DOWNLOADS - CLEAR #
            if (DGV == "DOWNLOADS" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADS\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                // CLEAR leaves the grid editable. It stays that way until a later SET, and for
                // this grid SET never turns ReadOnly back on.
                dataGridViewDownloads.ReadOnly = false;
                dataGridViewDownloads.Rows.Clear();
            }
            #endregion
            #region DGV = DOWNLOADS - SET #
            if (DGV == "DOWNLOADS" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADS\" && DGV_Command == \"SET\")", false);
                #endregion

                // For DOWNLOADS, SET only sorts and selects. It sets no column widths and leaves
                // ReadOnly false, so the grid stays editable afterwards.
                dataGridViewDownloads.ReadOnly = false;
                // Sorting and selection run only when the grid reports at least two rows. With
                // zero or one row there is nothing to order, and the Rows[0] access is skipped as
                // well.
                if (dataGridViewDownloads.Rows.Count > 1)
                {
                    dataGridViewDownloads.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    // Sorts ascending on column 0 using the cell values' own comparison. Because
                    // ADD stores strings, the order is textual: "10" comes before "9".
                    dataGridViewDownloads.Sort(dataGridViewDownloads.Columns[0], ListSortDirection.Ascending);
                    // After the sort, Rows[0] is the row with the smallest column-0 value. Making
                    // it the current cell moves the selection to it, so the grid opens at the top
                    // of the sorted list.
                    dataGridViewDownloads.CurrentCell = dataGridViewDownloads.Rows[0].Cells[0];
                }
            }
            #endregion
            #endregion

            #region DGV = INSTALLED ---------------------------------------
            #region DGV = INSTALLED - CREATE #
            // The CREATE, REMOVE and CREATE-style branches for INSTALLED only log. Calling them
            // changes nothing in the grid.
            if (DGV == "INSTALLED" && DGV_Command == "CREATE")
            {
                    #region VAR - BUG TRACER
                    GlobalBugTracer.LogPoint("(DGV == \"INSTALLED\" && DGV_Command == \"CREATE\")", false);
                    #endregion
            }
            #endregion
            #region DGV = INSTALLED - ADD #
            if (DGV == "INSTALLED" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLED\" && DGV_Command == \"ADD\")", false);
                #endregion

                dataGridViewInstalled.Rows.Add(arrayToAdd);
            }
            #endregion
            #region DGV = INSTALLED - REMOVE #
            if (DGV == "INSTALLED" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLED\" && DGV_Command == \"REMOVE\")", false);
                #endregion
            }
            #endregion
            #region DGV = INSTALLED - CLEAR #
            if (DGV == "INSTALLED" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLED\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dataGridViewInstalled.ReadOnly = false;
                dataGridViewInstalled.Rows.Clear();
            }
            #endregion
            #region DGV = INSTALLED - SET #
            if (DGV == "INSTALLED" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLED\" && DGV_Command == \"SET\")", false);
                #endregion

                // The grid is unlocked first, then sorted and sized, and finally locked again at
                // the end of this branch.
                dataGridViewInstalled.ReadOnly = false;
                if (dataGridViewInstalled.Rows.Count > 1)
                {
                    dataGridViewInstalled.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dataGridViewInstalled.Sort(dataGridViewInstalled.Columns[0], ListSortDirection.Ascending);
                    dataGridViewInstalled.CurrentCell = dataGridViewInstalled.Rows[0].Cells[0];
                }

                // Assumes at least eight columns, since the highest index set here is 7. A grid
                // with fewer columns fails on the first missing index, before ReadOnly is set back
                // to true. Columns 1 and 2 are not given widths.
                dataGridViewInstalled.Columns[0].Width = 50;
                dataGridViewInstalled.Columns[3].Width = 70;
                dataGridViewInstalled.Columns[4].Width = 60;
                dataGridViewInstalled.Columns[5].Width = 75;
                dataGridViewInstalled.Columns[6].Width = 60;
                dataGridViewInstalled.Columns[7].Width = 115;
                // Once SET has run, the user cannot edit INSTALLED cells until a CLEAR sets
                // ReadOnly back to false.
                dataGridViewInstalled.ReadOnly = true;
            }
            #endregion
            #endregion
            #region DGV = DOWNLOADSFILES -------------------------------------
            #region DGV = DOWNLOADSFILES - CREATE #
            if (DGV == "DOWNLOADSFILES" && DGV_Command == "CREATE")
            {
                    #region VAR - BUG TRACER
                    GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADSFILES\" && DGV_Command == \"CREATE\")", false);
                    #endregion

                if (dataGridViewDownloadsFiles.Rows.Count > 0)
                {
                }
            }
            #endregion
            #region DGV = DOWNLOADSFILES - ADD #
            if (DGV == "DOWNLOADSFILES" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADSFILES\" && DGV_Command == \"ADD\")", false);
                #endregion

                // Like the DOWNLOADS ADD branch, this passes arrayToAdd straight through without a
                // null check.
                dataGridViewDownloadsFiles.Rows.Add(arrayToAdd);
            }
            #endregion
            #region DGV = DOWNLOADSFILES - REMOVE #
            if (DGV == "DOWNLOADSFILES" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADSFILES\" && DGV_Command == \"REMOVE\")", false);
                #endregion

                // The test reads the grid's row count, but the rows removed are those of
                // running_ro, meaning sender3 or its empty substitute. The grid's own rows are
                // left as they are.
                if (dataGridViewDownloadsFiles.Rows.Count != 0)
                {
                    running_ro.Rows.Clear();
                }
            }
            #endregion
            #region DGV = DOWNLOADSFILES - CLEAR #
            if (DGV == "DOWNLOADSFILES" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADSFILES\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dataGridViewDownloadsFiles.ReadOnly = false;
                dataGridViewDownloadsFiles.Rows.Clear();
            }
            #endregion
            #region DGV = DOWNLOADSFILES - SET #
            if (DGV == "DOWNLOADSFILES" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"DOWNLOADSFILES\" && DGV_Command == \"SET\")", false);
                #endregion

                // Follows the same unlock, sort, size and lock sequence as INSTALLED, but with
                // this grid's own column set.
                dataGridViewDownloadsFiles.ReadOnly = false;
                if (dataGridViewDownloadsFiles.Rows.Count > 1)
                {
                    dataGridViewDownloadsFiles.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dataGridViewDownloadsFiles.Sort(dataGridViewDownloadsFiles.Columns[0], ListSortDirection.Ascending);
                    dataGridViewDownloadsFiles.CurrentCell = dataGridViewDownloadsFiles.Rows[0].Cells[0];
                }

                // The highest index here is 9, so the grid needs at least ten columns for every
                // width line to succeed. Columns 2, 3 and 5 keep whatever width they already had.
                dataGridViewDownloadsFiles.Columns[0].Width = 50;
                dataGridViewDownloadsFiles.Columns[1].Width = 35;
                dataGridViewDownloadsFiles.Columns[4].Width = 50;
                dataGridViewDownloadsFiles.Columns[6].Width = 35;
                dataGridViewDownloadsFiles.Columns[7].Width = 50;
                dataGridViewDownloadsFiles.Columns[8].Width = 60;
                dataGridViewDownloadsFiles.Columns[9].Width = 90;
                dataGridViewDownloadsFiles.ReadOnly = true;
            }
            #endregion
            #endregion
            #region DGV = COMMANDSRAN -------------------------------------
            #region DGV = COMMANDSRAN - CREATE #
            if (DGV == "COMMANDSRAN" && DGV_Command == "CREATE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDSRAN\" && DGV_Command == \"CREATE\")", false);
                #endregion

                if (dataGridViewCommandsRan.Rows.Count > 0)
                {
                }
            }
            #endregion
            #region DGV = COMMANDSRAN - ADD #
            if (DGV == "COMMANDSRAN" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDSRAN\" && DGV_Command == \"ADD\")", false);
                #endregion

                dataGridViewCommandsRan.Rows.Add(arrayToAdd);
            }
            #endregion
            #region DGV = COMMANDSRAN - REMOVE #
            if (DGV == "COMMANDSRAN" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDSRAN\" && DGV_Command == \"REMOVE\")", false);
                #endregion

                // As with DOWNLOADSFILES, the grid's row count only decides whether to clear a
                // table. Here that table is sender4, or the empty table used in its place.
                if (dataGridViewCommandsRan.Rows.Count != 0)
                {
                    dataTableCmdRunning.Rows.Clear();
                }
            }
            #endregion
            #region DGV = COMMANDSRAN - CLEAR #
            if (DGV == "COMMANDSRAN" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDSRAN\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dataGridViewCommandsRan.ReadOnly = false;
                dataGridViewCommandsRan.Rows.Clear();
            }
            #endregion
            #region DGV = COMMANDSRAN - SET #
            if (DGV == "COMMANDSRAN" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDSRAN\" && DGV_Command == \"SET\")", false);
                #endregion

                dataGridViewCommandsRan.ReadOnly = false;
                if (dataGridViewCommandsRan.Rows.Count > 1)
                {
                    dataGridViewCommandsRan.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dataGridViewCommandsRan.Sort(dataGridViewCommandsRan.Columns[0], ListSortDirection.Ascending);
                    dataGridViewCommandsRan.CurrentCell = dataGridViewCommandsRan.Rows[0].Cells[0];
                }

                // Gives columns 5 and 6 a width of 50. A later
                // UpdataGridViews("dataGridViewCommandsRan") call changes column 6 to 120 and sets
                // column 4 to 50, while column 5 stays at 50.
                dataGridViewCommandsRan.Columns[0].Width = 50;
                dataGridViewCommandsRan.Columns[1].Width = 90;
                dataGridViewCommandsRan.Columns[3].Width = 90;
                dataGridViewCommandsRan.Columns[5].Width = 50;
                dataGridViewCommandsRan.Columns[6].Width = 50;
                dataGridViewCommandsRan.ReadOnly = true;
            }
            #endregion
            #endregion
            #region DGV = COMMANDS -------------------------------------
            #region DGV = COMMANDS - CREATE #
            if (DGV == "COMMANDS" && DGV_Command == "CREATE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDS\" && DGV_Command == \"CREATE\")", false);
                #endregion

                if (dataGridViewCommands.Rows.Count > 0)
                {
                }
            }
            #endregion
            #region DGV = COMMANDS - ADD #
            if (DGV == "COMMANDS" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDS\" && DGV_Command == \"ADD\")", false);
                #endregion

                dataGridViewCommands.Rows.Add(arrayToAdd);
            }
            #endregion
            #region DGV = COMMANDS - REMOVE #
            if (DGV == "COMMANDS" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDS\" && DGV_Command == \"REMOVE\")", false);
                #endregion

                if (dataGridViewCommands.Rows.Count != 0)
                {
                    // Clears sender5's rows, or its empty substitute's, when the commands grid has
                    // at least one row. The grid itself is unchanged.
                    running_x.Rows.Clear();
                }
            }
            #endregion
            #region DGV = COMMANDS - CLEAR #
            if (DGV == "COMMANDS" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDS\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dataGridViewCommands.ReadOnly = false;
                dataGridViewCommands.Rows.Clear();
            }
            #endregion
            #region DGV = COMMANDS - SET #
            if (DGV == "COMMANDS" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"COMMANDS\" && DGV_Command == \"SET\")", false);
                #endregion

                dataGridViewCommands.ReadOnly = false;
                if (dataGridViewCommands.Rows.Count > 1)
                {
                    dataGridViewCommands.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dataGridViewCommands.Sort(dataGridViewCommands.Columns[0], ListSortDirection.Ascending);
                    dataGridViewCommands.CurrentCell = dataGridViewCommands.Rows[0].Cells[0];
                }

                // Needs at least ten columns. Columns 3, 5 and 6 are not given widths.
                dataGridViewCommands.Columns[0].Width = 50;
                dataGridViewCommands.Columns[1].Width = 35;
                dataGridViewCommands.Columns[2].Width = 90;
                dataGridViewCommands.Columns[4].Width = 90;
                dataGridViewCommands.Columns[7].Width = 50;
                dataGridViewCommands.Columns[8].Width = 50;
                dataGridViewCommands.Columns[9].Width = 50;
                dataGridViewCommands.ReadOnly = true;
            }
            #endregion
            #endregion

            #region DGV = INSTALLEDAPPS ---------------------------------------
            #region DGV = INSTALLEDAPPS - CREATE #
            if (DGV == "INSTALLEDAPPS" && DGV_Command == "CREATE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLEDAPPS\" && DGV_Command == \"CREATE\")", false);
                #endregion
            }
            #endregion
            #region DGV = INSTALLEDAPPS - ADD #
            if (DGV == "INSTALLEDAPPS" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLEDAPPS\" && DGV_Command == \"ADD\")", false);
                #endregion

                // A null arrayToAdd is skipped here, so a call with no row data leaves the grid
                // unchanged instead of reaching Rows.Add.
                if (arrayToAdd != null)
                {
                    dataGridViewInstalledApps.Rows.Add(arrayToAdd);
                }
            }
            #endregion
            #region DGV = INSTALLEDAPPS - REMOVE #
            if (DGV == "INSTALLEDAPPS" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLEDAPPS\" && DGV_Command == \"REMOVE\")", false);
                #endregion
            }
            #endregion
            #region DGV = INSTALLEDAPPS - CLEAR #
            if (DGV == "INSTALLEDAPPS" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLEDAPPS\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dataGridViewInstalledApps.ReadOnly = false;
                dataGridViewInstalledApps.Rows.Clear();
            }
            #endregion
            #region DGV = INSTALLEDAPPS - SET #
            if (DGV == "INSTALLEDAPPS" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"INSTALLEDAPPS\" && DGV_Command == \"SET\")", false);
                #endregion

                // Like DOWNLOADS, SET for INSTALLEDAPPS sets no widths and leaves the grid
                // editable.
                dataGridViewInstalledApps.ReadOnly = false;
                if (dataGridViewInstalledApps.Rows.Count > 1)
                {
                    dataGridViewInstalledApps.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dataGridViewInstalledApps.Sort(dataGridViewInstalledApps.Columns[0], ListSortDirection.Ascending);
                    dataGridViewInstalledApps.CurrentCell = dataGridViewInstalledApps.Rows[0].Cells[0];
                }
            }
            #endregion
            #endregion

            #region DGV = HARDDRIVES ---------------------------------------
            // The HARDDRIVES CREATE check sits outside its own region but behaves like the other
            // CREATE branches: it logs and does nothing else.
            if (DGV == "HARDDRIVES" && DGV_Command == "CREATE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"HARDDRIVES\" && DGV_Command == \"CREATE\")", false);
                #endregion
            }
            #region DGV = HARDDRIVES - ADD #
            if (DGV == "HARDDRIVES" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"HARDDRIVES\" && DGV_Command == \"ADD\")", false);
                #endregion

                // A null row is skipped, the same as for INSTALLEDAPPS.
                if (arrayToAdd != null)
                {
                    dataGridViewHardDrives.Rows.Add(arrayToAdd);
                }
            }
            #endregion
            #region DGV = HARDDRIVES - REMOVE #
            if (DGV == "HARDDRIVES" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"HARDDRIVES\" && DGV_Command == \"REMOVE\")", false);
                #endregion
            }
            #endregion
            #region DGV = HARDDRIVES - CLEAR #
            if (DGV == "HARDDRIVES" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"HARDDRIVES\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dataGridViewHardDrives.ReadOnly = false;
                dataGridViewHardDrives.Rows.Clear();
            }
            #endregion
            #region DGV = HARDDRIVES - SET #
            if (DGV == "HARDDRIVES" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"HARDDRIVES\" && DGV_Command == \"SET\")", false);
                #endregion

                dataGridViewHardDrives.ReadOnly = false;
                if (dataGridViewHardDrives.Rows.Count > 1)
                {
                    dataGridViewHardDrives.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dataGridViewHardDrives.Sort(dataGridViewHardDrives.Columns[0], ListSortDirection.Ascending);
                    dataGridViewHardDrives.CurrentCell = dataGridViewHardDrives.Rows[0].Cells[0];
                }

                // Sets widths on columns 0 through 4, so the grid needs at least five columns. Any
                // further columns keep their existing widths.
                dataGridViewHardDrives.Columns[0].Width = 50;
                dataGridViewHardDrives.Columns[1].Width = 60;
                dataGridViewHardDrives.Columns[2].Width = 50;
                dataGridViewHardDrives.Columns[3].Width = 60;
                dataGridViewHardDrives.Columns[4].Width = 60;
                dataGridViewHardDrives.ReadOnly = true;
            }
            #endregion
            #endregion

            #region DGV = APPCHANGE -----------------------------------------
            if (DGV == "APPCHANGE" && DGV_Command == "CREATE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"APPCHANGE\" && DGV_Command == \"CREATE\")", false);
                #endregion
            }
            #region DGV = APPCHANGE - ADD #
            if (DGV == "APPCHANGE" && DGV_Command == "ADD")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"APPCHANGE\" && DGV_Command == \"ADD\")", false);
                #endregion

                // A null row is skipped, the same as for INSTALLEDAPPS and HARDDRIVES.
                if (arrayToAdd != null)
                {
                    dgvAppChange.Rows.Add(arrayToAdd);
                }
            }
            #endregion
            #region DGV = APPCHANGE - REMOVE #
            if (DGV == "APPCHANGE" && DGV_Command == "REMOVE")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"APPCHANGE\" && DGV_Command == \"REMOVE\")", false);
                #endregion
            }
            #endregion
            #region DGV = APPCHANGE - CLEAR #
            if (DGV == "APPCHANGE" && DGV_Command == "CLEAR")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"APPCHANGE\" && DGV_Command == \"CLEAR\")", false);
                #endregion

                dgvAppChange.ReadOnly = false;
                dgvAppChange.Rows.Clear();
            }
            #endregion
            #region DGV = APPCHANGE - SET #
            if (DGV == "APPCHANGE" && DGV_Command == "SET")
            {
                #region VAR - BUG TRACER
                GlobalBugTracer.LogPoint("(DGV == \"APPCHANGE\" && DGV_Command == \"SET\")", false);
                #endregion

                // This grid is sorted on column 0 like the others, but its width lines never set
                // column 0.
                dgvAppChange.ReadOnly = false;
                if (dgvAppChange.Rows.Count > 1)
                {
                    dgvAppChange.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
                    dgvAppChange.Sort(dgvAppChange.Columns[0], ListSortDirection.Ascending);
                    dgvAppChange.CurrentCell = dgvAppChange.Rows[0].Cells[0];
                }
                // Only columns 1 and 2 get fixed widths of 125 pixels each, so the grid needs at
                // least three columns. The grid is locked again at the end of the branch.
                dgvAppChange.Columns[1].Width = 125;
                dgvAppChange.Columns[2].Width = 125;
                dgvAppChange.ReadOnly = true;
            }
            #endregion
            #endregion
        }

        #region FUNCTION - UpdataGridViews
        /// <summary>
        /// Acts only when _GridView is exactly "dataGridViewCommandsRan". Any other name, including
        /// the "COMMANDSRAN" key used by bGW_DGV, only writes the two log lines. It sets widths
        /// alone and changes no rows, sorting or ReadOnly state.
        /// </summary>
        public void UpdataGridViews(string _GridView)
        {
            #region VAR - BUG TRACER
            GlobalBugTracer.LogPoint("UpdataGridViews(string _GridView)", false);
            #endregion

            #region FUNCTION - UpdataGridViews
            #region VAR - BUG TRACER
            GlobalBugTracer.LogPoint("UpdataGridViews(string _GridView)", false);
            #endregion

            #region _GridView = dataGridViewCommandsRan
            if (_GridView == "dataGridViewCommandsRan")
            {
                // These widths partly overwrite those from the COMMANDSRAN SET branch. Columns 0,
                // 1 and 3 get the same values, column 4 is newly set to 50, and column 6 goes from
                // 50 to 120. The grid must have at least seven columns.
                dataGridViewCommandsRan.Columns[0].Width = 50;
                dataGridViewCommandsRan.Columns[1].Width = 90;
                dataGridViewCommandsRan.Columns[3].Width = 90;
                dataGridViewCommandsRan.Columns[4].Width = 50;
                dataGridViewCommandsRan.Columns[6].Width = 120;
            }
            #endregion
            #endregion
        }
        #endregion
    }
}
