/*
 * Shows the paths of one backup set in a read-only DataGridView, one FileDetails row per path, and
 * keeps an estimated total size beneath it. The caller hands an ExtendedList<string> to Items; the
 * control subscribes to its add, remove, range and clear events and mirrors each change into
 * pathcollection, the list the grid is bound to. Range changes run on two long-lived
 * BackgroundWorkers, while sizes are measured by short-lived workers held in bck_wrkers, which the
 * edit handlers cancel before changing the set. When the last size worker finishes, the row sizes
 * are summed into EstBackupSetSize and reported through BackupSetSizeChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Microsoft.Win32;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using UserControls.Utility;
using IDComponent.MFTEnumeration;
using IDComponent.Utility;
using IDComponent;
using IDComponent.Localization;
using System.Threading;
using System.Text;
using System.Linq;

namespace UserControls
{
    public class CustomDataGrid : UserControl
    {
        /// <summary>
        /// Set only while LoadItems adds new rows; SortAccFileType starts size workers just when it
        /// is true, so ordinary re-sorts start none.
        /// </summary>
        bool onload = false;
        /// <summary>
        /// Consulted by CalculateSize together with the backup set name and the dedup-server state;
        /// callers set it through SizeCalculationStopped.
        /// </summary>
        bool isSizeCalculationStopped = false;
        /// <summary>
        /// When true, WorkerCompleted reports a Multiple change with an empty path list and
        /// RemoveComplete raises neither ItemsChanged nor BackupSetGridChanged; both empty
        /// modifiedBkpSetItems instead.
        /// </summary>
        private bool isItemAddedAndRemoved = false;
        List<string> splpaths = new List<string>();
        /// <summary>
        /// PasteItem_Click sets this false when the paste went into this grid's own backup set and
        /// true when mapped items were sent to the separate mapped-drive backup set instead.
        /// </summary>
        private bool isMappedDrivePasted = false;
        /// <summary>
        /// The list bound to the grid. Several handlers replace it with a new list (RemoveFromGrid,
        /// RemoveChildPaths, the clear and delete handlers) rather than editing it, so a reference
        /// taken earlier through PathCollection or a binding can point at a list the grid no longer
        /// shows.
        /// </summary>
        private List<FileDetails> pathcollection = new List<FileDetails>();
        private Util objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);
        /// <summary>
        /// Size workers started by CalculateSize; each leaves the list when it completes or when it
        /// sees its cancellation. The busy ones among them decide whether a completing worker
        /// totals the estimate.
        /// </summary>
        List<BackgroundWorker> bck_wrkers = new List<BackgroundWorker>();
        /// <summary>
        /// Handles ItemRangeAdded on a background thread; _removeworker does the same for
        /// ItemRangeRemoved. A BackgroundWorker throws InvalidOperationException from
        /// RunWorkerAsync while it is busy, so each allows one range change at a time.
        /// </summary>
        private BackgroundWorker _addworker = new BackgroundWorker();
        private BackgroundWorker _removeworker = new BackgroundWorker();
        private string FilePath = Application.StartupPath + "\\path.txt";
        /// <summary>
        /// Estimated size in bytes: rebuilt from the row sizes by CalculateBackupsetSize, lowered
        /// by ReCalcBackSetSize and reset by HidePnlBckUpSetSize.
        /// </summary>
        long EstBackupSetSize = 0;
        string sUserName = string.Empty;
        string backupset_Name = string.Empty;
        /// <summary>
        /// Set when a range add or remove starts, and cleared by a completion handler only once the
        /// other range worker is idle as well.
        /// </summary>
        private bool _Isbusy = false;
        /// <summary>
        /// The caller's list of backup-set paths; membership is decided here, and pathcollection
        /// only mirrors it as rows.
        /// </summary>
        private ExtendedList<string> _items;

        /// <summary>
        /// Write-only; see isItemAddedAndRemoved for how the two completion handlers react to it.
        /// </summary>
        public bool IsItemAddedAndRemoved
        {
            set
            {
                this.isItemAddedAndRemoved = value;
            }
        }

        public bool IsMappedDrivePasted
        {
            get { return isMappedDrivePasted; }
            set { isMappedDrivePasted = value; }
        }

        public event EventHandler ItemsChanged;
        public event EventHandler<ArchiveCleanupEventArgs> ArchiveCleanupClicked;
        /// <summary>
        /// Raised by both range completion handlers, carrying whether the other range worker is
        /// still running.
        /// </summary>
        public event EventHandler<CompletedEventArgs> AllowChangeBackupSet;
        /// <summary>
        /// Carries a formatted size, the localized calculating text or a zero value, together with
        /// the backup set name.
        /// </summary>
        public event EventHandler<BackupSetSizeChangedEventArgs> BackupSetSizeChanged;
        public event EventHandler ItemsChanging;
        public event EventHandler ItemsRemoveComplete;
        public event EventHandler DataGridClicked;
        /// <summary>
        /// Carries the changed paths and whether they were Added, Removed or Multiple.
        /// </summary>
        public event EventHandler<BackupSetGridChangedEventArgs> BackupSetGridChanged;
        public event EventHandler<ItemDragDroppedEventArgs> ItemDragDropped;
        /// <summary>
        /// A plain delegate field rather than an event, so callers assign it directly;
        /// dataGridView1_MouseDown passes its arguments on when it is set.
        /// </summary>
        public EventHandler<MouseEventArgs> DataGridMouseDown;

        /// <summary>
        /// Paths touched by the latest add or remove. Worker threads, drag-drop, paste and the
        /// delete handlers fill it, and the BackupSetGridChanged senders read it, so it is shared
        /// between worker threads and the UI thread.
        /// </summary>
        List<string> modifiedBkpSetItems;

        public string UserName
        {
            get
            {
                return this.sUserName;
            }

            set
            {

                this.sUserName = value;
            }
        }

        public bool SizeCalculationStopped
        {
            get { return isSizeCalculationStopped; }
            set { isSizeCalculationStopped = value; }

        }

        /// <summary>
        /// Returns the live list, not a copy; see pathcollection for why it can go stale.
        /// </summary>
        public List<FileDetails> PathCollection
        {
            get
            {
                return pathcollection;
            }
        }

        /// <summary>
        /// Order matters: InitializeComponent creates the grid and columns used by every later
        /// line, FillImageList must fill icons 0 to 4 before any path becomes a row, and the UI
        /// culture is set before the localized header texts are read. The remembered sort starts as
        /// Path ascending, which BindToGrid and single adds reuse.
        /// </summary>
        public CustomDataGrid()
        {
            InitializeComponent();
            this.Load += CustomDataGrid_Load;
            this.dataGridView1.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.CellPainting += new DataGridViewCellPaintingEventHandler(dataGridView1_CellPainting);

            // Only the designer columns are shown; FileDetails properties without a column stay
            // hidden.
            this.dataGridView1.AutoGenerateColumns = false;
            m_lastSortedColumn = "Path";
            m_lastSortOrder = SortOrder.Ascending;
            this.dataGridView1.DataError += new DataGridViewDataErrorEventHandler(dataGridView1_DataError);
            // ShowBorder starts false, so CustomDataGrid_Load draws no border unless the host
            // changes this before the control loads.
            this.DataGridBorderStyle = new CustomDataGridBorderStyle() { ShowBorder = false };
            this.FillImageList();
            InitializeBackgroundworkers();
            LocalizationResourceManager.Instance.ConfigureLocalizationLanguage();
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            

            this.Path.HeaderText = LocalizationUtility.GetLocalizationString("MAINUI_LOCALTV_COLUMN_SELECTEDFILESFORBKP");
            this.Size_Col.HeaderText = LocalizationUtility.GetLocalizationString("MAINUI_LOCALTV_COLUMN_SIZE");
            this.Date.HeaderText = LocalizationUtility.GetLocalizationString("MAINUI_LOCALTV_COLUMN_DATEMODIFIED");
            LocalizationUtility.RenderContextMenuControls(this.contextMenuStrip1);
            this.modifiedBkpSetItems = new List<string>();
        }

        /// <summary>
        /// Logs binding errors. Because a DataError handler exists, the grid doesn't show its own
        /// error dialog for them.
        /// </summary>
        private void dataGridView1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e != null)
            {
                objUtil.Write_Trace("dataGridView1_DataError:Exception" + e.Exception.Message + Environment.NewLine + e.Exception.StackTrace + Environment.NewLine + e.Exception.GetType().ToString());
            }
        }

        public bool IsBusy
        {
            get
            {
                return _Isbusy;
            }
            set
            {
                _Isbusy = value;
            }
        }

        /// <summary>
        /// With a border requested, the control's padding becomes the border thickness, and its
        /// BackColor, seen through that padding around the docked grid, becomes the border colour.
        /// </summary>
        void CustomDataGrid_Load(object sender, EventArgs e)
        {
            if (this.DataGridBorderStyle != null && this.DataGridBorderStyle.ShowBorder)
            {
                this.BorderStyle = BorderStyle.None;
                this.Padding = this.DataGridBorderStyle.BorderThickness;
                this.BackColor = this.DataGridBorderStyle.BorderBrush;
            }
        }

        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            if (DataGridMouseDown != null)
            {
                DataGridMouseDown(sender, e);
            }
        }

        /// <summary>
        /// While the backup set of the selected type is locked, every key press is suppressed.
        /// Otherwise only Delete raises DataGridClicked, the same event dataGridView1_Click raises
        /// for a click on an empty grid.
        /// </summary>
        private void dataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if ((this.SelectedBackupSetType == BackupSetType.Cloud && this.IsOnlineBackupSetLocked) ||
                    (this.SelectedBackupSetType == BackupSetType.Local && this.IsLocalBackupSetLocked))
                {
                    e.SuppressKeyPress = true;
                }
                else
                {
                    if (e.KeyCode == Keys.Delete && this.DataGridClicked != null)
                    {
                        this.DataGridClicked(sender, e);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in dataGridView1_KeyDown. Reason: " + ex.Message);
            }
        }

        private bool m_showGridHeaders;

        [Browsable(true), DefaultValue(true)]
        public bool ShowGridHeaders
        {
            get
            {
                return m_showGridHeaders;
            }
            set
            {
                // The setter pushes the value straight to the grid's header visibility.
                m_showGridHeaders = value;
                this.dataGridView1.ColumnHeadersVisible = value;
            }
        }

        /// <summary>
        /// Shown as an expandable object in the designer with its content serialized;
        /// CustomDataGrid_Load reads it once when the control loads.
        /// </summary>
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public CustomDataGridBorderStyle DataGridBorderStyle { get; set; }

        /// Async IO
        private void AddToGrid(object parameter, DoWorkEventArgs e)
        {
            // Runs on _addworker. The argument is an object array whose first element holds the
            // added paths. Each path becomes a FileDetails row through PathCollectionHelper,
            // appended to pathcollection on this thread, and modifiedBkpSetItems ends up holding
            // the paths that weren't present before. Any exception is logged and swallowed, so
            // WorkerCompleted still runs and reports whatever was added.
            try
            {
                BackgroundWorker _worker = parameter as BackgroundWorker;
                object[] args = e.Argument as object[];
                IEnumerable<string> nodeList = args[0] as IEnumerable<string>;
                List<string> itemsToBeAdded = nodeList.ToList();
                _worker.ReportProgress(0);
                int count = 0;

                // Snapshot taken before adding, so the difference below yields only new paths.
                List<string> items_old = new List<string>(pathcollection.Select(item => item.Path).ToList());
                for (int i = 0; i < itemsToBeAdded.Count(); i++)
                {
                    string item = itemsToBeAdded[i];
                    PathCollectionHelper(item);


                    count++;
                    // Besides the report at the start, progress is reported once every 10,000
                    // paths: 25,000 paths report at 10,000 and 20,000. Each report reaches the UI
                    // thread as ItemsChanging through _addworker_ProgressChanged.
                    if (count % 10000 == 0)
                    {
                        _worker.ReportProgress(0);
                    }
                }
                modifiedBkpSetItems.Clear();
                // Except works as a set difference, so a path added twice, or one already present,
                // isn't listed. Example: old {C:\a\}, now {C:\a\, D:\b.txt} gives {D:\b.txt}.
                modifiedBkpSetItems = pathcollection.Select(item => item.Path).ToList().Except(items_old).ToList();
                // BindToGrid marshals itself to the UI thread, because this method runs on the add
                // worker. The added paths are taken first, as its sort empties the list for a while.
                BindToGrid();

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in AddToGrid(): " + ex.ToString());
            }
        }

        /// <summary>
        /// Applies statistics from the host to the rows. Missing items are marked first; then each
        /// stats entry is matched to its row by exact path. A numeric Size text is formatted as a
        /// size, any other text is shown unchanged, and the entry's Count goes into the Date
        /// property shown in the Date column. Every stats path is expected to have a row: one
        /// without a row ends the loop through the catch below, leaving later entries unapplied.
        /// </summary>
        public void RefreshItems(object sender, UpdateStatsToMainUIEventArgs e)
        {
            try
            {
                List<string> items = new List<string>(e.stats.Select(item => item.Path).ToList());
                UpdatePathCollection();
                FileDetails file;
                for (int j = 0; j < items.Count(); j++)
                {
                    if (pathcollection.Count > 0)
                    {
                        file = pathcollection.Where(fd => fd.Path == items[j]).FirstOrDefault();
                        // A folder, marked by its trailing backslash, that no longer exists gets
                        // the missing text instead of the reported numbers.
                        if (file.Path.EndsWith(@"\") && !Directory.Exists(file.Path))
                        {
                            file.Date = "Folder Missing";
                            file.Size = "";
                        }
                        else
                        {
                            long size;
                            // Example: "1048576" parses and goes through Util.FormatSize; a
                            // non-numeric status text is copied as it is.
                            if (long.TryParse(e.stats[j].Size, out size))
                            {
                                file.Size = Util.FormatSize(size);
                            }
                            else
                            {
                                file.Size = e.stats[j].Size;
                            }

                            file.Date = Util.FormatCount(e.stats[j].Count);
                        }

                    }
                }

                // Repaints so values edited in place on the FileDetails objects appear in the
                // grid.
                this.dataGridView1.SuspendLayout();
                this.dataGridView1.Refresh();
                this.dataGridView1.ResumeLayout();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in RefreshItems()" + ex.ToString());
            }
        }

        /// <summary>
        /// Resets every row before a new scan: Size and Date are blanked, rows re-sorted by path
        /// ascending, and a scanning placeholder put in the first row's Date cell. Blank Size also
        /// makes every row eligible for measuring again, because LoadFileSizeDateItems measures
        /// only rows whose Size is empty. Nothing is measured here, since SortAccFileType starts
        /// workers only while onload is set.
        /// </summary>
        public void ClearPathCollection()
        {
            try
            {
                foreach (FileDetails file in pathcollection)
                {
                    file.Size = "";
                    file.Date = "";
                }
                if (pathcollection.Count > 0)
                {
                    SortAccFileType(SortOrder.Ascending, "Path");
                    pathcollection[0].Date = "Scanning...";
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ClearPathCollection()" + ex.ToString());
            }
        }

        /// <summary>
        /// Marks rows whose item has vanished and leaves the rest untouched. A trailing backslash
        /// marks a folder or a drive root such as C:\, checked with Directory.Exists; anything else
        /// is checked with File.Exists.
        /// </summary>
        public void UpdatePathCollection()
        {
            try
            {
                foreach (FileDetails file in pathcollection)
                {
                    if (file.Path.EndsWith(@"\"))
                    {
                        if (!Directory.Exists(file.Path))
                        {
                            file.Date = "Folder Missing";
                            file.Size = "";
                        }
                    }
                    else
                    {
                        if (!File.Exists(file.Path))
                        {
                            file.Date = "File Missing";
                            file.Size = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in UpdatePathCollection()" + ex.ToString());
            }
        }

        /// <summary>
        /// Runs when _addworker finishes, through the context the worker was started on. The order
        /// is: show the calculating text, report the change, raise ItemsChanged, settle the busy
        /// flag, raise AllowChangeBackupSet and finally start a size worker over all rows.
        /// Exceptions are swallowed, so a throwing subscriber silently stops the remaining steps.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool isBackgroundworkerBusy = false;
            try
            {
                if (this.BackupSetSizeChanged != null)
                {
                    this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs(LocalizationUtility.GetLocalizationString("MSG_CALCULATING"), this.backupset_Name));
                }

                // Added is the normal case; with isItemAddedAndRemoved set the report becomes
                // Multiple with an empty list.
                BackupSetChangeType changesType = BackupSetChangeType.Added;
                if (this.isItemAddedAndRemoved)
                {
                    changesType = BackupSetChangeType.Multiple;
                    modifiedBkpSetItems.Clear();
                }
                if (this.BackupSetGridChanged != null)
                {
                    this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(this.modifiedBkpSetItems, changesType));
                }
                if (this.ItemsChanged != null)
                {
                    this.ItemsChanged(this, new EventArgs());
                }
                // Scrollbars hidden when the range change began come back only once neither range
                // worker is running; while the remove worker still runs the control stays busy.
                if (_removeworker.IsBusy == true)
                {
                    isBackgroundworkerBusy = true;
                    this._Isbusy = true;
                }
                else
                {
                    dataGridView1.ScrollBars = ScrollBars.Vertical;
                    this._Isbusy = false;
                }

                if (this.AllowChangeBackupSet != null)
                {
                    this.AllowChangeBackupSet(this, new CompletedEventArgs(isBackgroundworkerBusy));
                }

                CalculateSize(pathcollection);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of WorkerCompleted for _removeworker. Unless isItemAddedAndRemoved is set, it
        /// raises ItemsChanged and, when paths were removed, BackupSetGridChanged with a copy of
        /// them, so later clears of modifiedBkpSetItems don't alter what subscribers received. Then
        /// it settles the busy flag against _addworker and restarts size measuring.
        /// </summary>
        private void RemoveComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            bool isBackgroundworkerBusy = false;
            try
            {
                if (!isItemAddedAndRemoved)
                {
                    if (this.ItemsChanged != null)
                    {
                        this.ItemsChanged(this, new EventArgs());
                    }
                    if (this.BackupSetGridChanged != null)
                    {
                        if (modifiedBkpSetItems != null && modifiedBkpSetItems.Count > 0)
                        {
                            this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>(modifiedBkpSetItems), BackupSetChangeType.Removed));
                        }
                    }

                }
                else
                {
                    modifiedBkpSetItems.Clear();
                }
                if (_addworker.IsBusy == true)
                {
                    isBackgroundworkerBusy = true;
                    this._Isbusy = true;
                }
                else
                {
                    dataGridView1.ScrollBars = ScrollBars.Vertical;
                    this._Isbusy = false;
                }

                if (this.AllowChangeBackupSet != null)
                {
                    this.AllowChangeBackupSet(this, new CompletedEventArgs(isBackgroundworkerBusy));
                }


                CalculateSize(pathcollection);
            }
            catch
            {
            }
        }

        private delegate void ItemRangeAddedDelegate();

        /// <summary>
        /// Rebinds the grid to pathcollection and re-applies the remembered sort. Called from a
        /// worker thread, it posts itself to the UI thread with BeginInvoke and returns at once, so
        /// the caller carries on before the rebinding has happened. The icon column is shown once
        /// rows exist.
        /// </summary>
        private void BindToGrid()
        {
            try
            {
                if (this.dataGridView1.InvokeRequired)
                {
                    ItemRangeAddedDelegate del = new ItemRangeAddedDelegate(BindToGrid);
                    this.dataGridView1.BeginInvoke(del);
                }
                else
                {
                    if (pathcollection.Count > 0)
                    {
                        this.dataGridView1.Columns[0].Visible = true;
                    }
                    // Binding an empty list first makes the grid drop its current rows, so binding
                    // pathcollection again rebuilds them from the list's present contents.
                    this.dataGridView1.DataSource = new List<FileDetails>();
                    this.dataGridView1.DataSource = pathcollection;
                    this.dataGridView1.Refresh();
                    // The sort reorders pathcollection in place, so the bound list keeps its
                    // identity while its order changes.
                    SortAccFileType(m_lastSortOrder, m_lastSortedColumn);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in BindToGrid()" + ex.ToString());
            }
        }

        /// <summary>
        /// Handles a range added to _items. Busy size workers are cancelled and disposed, as their
        /// totals would not include the new rows; the scrollbars are hidden until a completion
        /// handler restores them, and ItemsChanging is raised with the range arguments before
        /// _addworker receives the collection. A second range add while _addworker is still busy
        /// makes RunWorkerAsync throw, and the exception reaches whoever changed the list.
        /// </summary>
        void _items_ItemRangeAdded(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true).ToList();
                if (wrkers.Count > 0)
                {
                    wrkers.ForEach(wrkr =>
                    {
                        wrkr.CancelAsync();
                        wrkr.Dispose();
                    });
                }

                dataGridView1.ScrollBars = ScrollBars.None;
                if (this.ItemsChanging != null)
                {
                    this.ItemsChanging(this, e);
                }


                _addworker.RunWorkerAsync(new Object[] { e.collection });
                _Isbusy = true;

            }
            catch
            {
                throw;
            }
        }
        
        #region properties
        /// <summary>
        /// Backs IsBkpSizeVisible; LoadItems also reads it to show the size panel once rows exist.
        /// </summary>
        private bool _isBkpSizeVisible;

        [Browsable(true)]
        public bool IsBkpSizeVisible
        {
            get
            {
                return _isBkpSizeVisible;
            }
            set
            {
                _isBkpSizeVisible = value;
                this.pnlbckupsetsz.Visible = value;
            }
        }
        /// <summary>
        /// Decides which lock flag applies and whether the cloud backup-running check is made
        /// before edits; BackupsetType below is only copied into CurrentBackupInformation for that
        /// check.
        /// </summary>
        public IDComponent.Utility.BackupSetType SelectedBackupSetType { get; set; }

        /// <summary>
        /// Sent with every size event. On a dedup server CalculateSize measures nothing for names
        /// starting with "Default BackupSet_", and PasteItem_Click lets names starting with
        /// "LocalBackupSet_" take mapped sources.
        /// </summary>
        public string BACKUPSET_NAME
        {
            get
            {
                return this.backupset_Name;
            }
            set
            {
                this.backupset_Name = value;
            }
        }
        public BackupSetType BackupsetType { get; set; }
        public bool IsOnlineBackupRunning { get; set; }

        /// <summary>
        /// Exposes the inner grid, so the host can read the selection or change columns directly.
        /// </summary>
        public DataGridView DataGridView
        {
            get
            {
                return this.dataGridView1;
            }
        }

        /// <summary>
        /// Lock flags for cloud and local sets. Whichever matches SelectedBackupSetType blocks key
        /// presses, drag-drop and the edit items of the context menu.
        /// </summary>
        public bool IsOnlineBackupSetLocked { get; set; }
        public bool IsLocalBackupSetLocked { get; set; }
        /// <summary>
        /// Together with a cloud set, makes the archive cleanup item visible when the menu opens.
        /// </summary>
        public bool IsMirrorPath { get; set; }
        /// <summary>
        /// Marks this as the grid for mapped and network paths; drag-drop filtering, paste rules
        /// and the archive cleanup item all depend on it.
        /// </summary>
        public bool IsMappedDriveDataGrid { get; set; }

        /// <summary>
        /// Used to enable\disable ArchiveCleanup option in the context menu
        /// </summary>
        public bool DisplayArchiveCleanup
        {
            set
            {
                // contextMenuStrip2_Opening recomputes this visibility each time the menu opens,
                // so a value set here lasts only until then.
                MNUARCHIVECLEANUP.Visible = value;
            }
        }
        #endregion

        /// <summary>
        /// The order fixes the icon indexes used by PathCollectionHelper and LoadItems: 0 drive, 1
        /// folder, 2 file, 3 network drive, 4 CD drive.
        /// </summary>
        private void FillImageList()
        {
            this.imageList1.Images.Add(ImageHelper.MakeTransparent(Properties.Resources.idewin_ico_drive));
            this.imageList1.Images.Add(ImageHelper.MakeTransparent(Properties.Resources.Folder));
            this.imageList1.Images.Add(ImageHelper.MakeTransparent(Properties.Resources.Leaf));
            this.imageList1.Images.Add(ImageHelper.MakeTransparent(Properties.Resources.idewin_ico_netdrive));
            this.imageList1.Images.Add(ImageHelper.MakeTransparent(Properties.Resources.idewin_ico_cddrive));
        }

        /// <summary>
        /// Both range workers support cancellation, but only _addworker reports progress, so
        /// ItemsChanging fires during large adds and not during removes. Each worker's completion
        /// handler checks the other worker's IsBusy.
        /// </summary>
        private void InitializeBackgroundworkers()
        {
            _addworker.WorkerReportsProgress = true;
            _addworker.DoWork += new DoWorkEventHandler(AddToGrid);
            _addworker.WorkerSupportsCancellation = true;
            _addworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerCompleted);
            _addworker.WorkerReportsProgress = true;
            _addworker.ProgressChanged += new ProgressChangedEventHandler(_addworker_ProgressChanged);

            _removeworker.DoWork += new DoWorkEventHandler(RemoveFromGrid);
            _removeworker.WorkerSupportsCancellation = true;
            _removeworker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RemoveComplete);

        }

        /// <summary>
        /// Attaches this control's handlers to whatever list _items holds; nothing detaches them,
        /// so each call belongs with a newly assigned list, as in the Items setter,
        /// RemoveChildPaths and RemoveAllItems_Click.
        /// </summary>
        private void SubscribeForEvents()
        {
            if (this._items != null)
            {
                this._items.ItemAdded += new EventHandler<ListChangedEventArgs<string>>(_items_ItemAdded);
                this._items.ItemRemoved += new EventHandler<ListChangedEventArgs<string>>(paths_ItemRemoved);
                this._items.ItemRangeAdded += new EventHandler<ListChangedEventArgs<string>>(_items_ItemRangeAdded);
                this._items.ItemRangeRemoved += new EventHandler<ListChangedEventArgs<string>>(_items_ItemRangeRemoved);
                this._items.ItemsCleared += _items_ItemsCleared;
            }
        }

        /// <summary>
        /// Replaces pathcollection with a new empty list and binds it, so the grid empties at once
        /// when the list is cleared.
        /// </summary>
        void _items_ItemsCleared(object sender, EventArgs e)
        {
            pathcollection.Clear();
            pathcollection = null;
            pathcollection = new List<FileDetails>();
            this.dataGridView1.DataSource = pathcollection;
        }

        /// <summary>
        /// A single add is handled synchronously: a row is appended and the whole list re-sorted
        /// with the remembered order. No size worker starts here unless onload is set; callers such
        /// as the drag-drop handler start one after their batch.
        /// </summary>
        void _items_ItemAdded(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                PathCollectionHelper(e.item);
                // For files added from explorer after  first sort  descending case,Exception To overcome that use sortorder m_lastSortOrder,m_lastSortOrder
                SortAccFileType(m_lastSortOrder, m_lastSortedColumn);
                if (this.ItemsChanged != null)
                {
                    this.ItemsChanged(this, new EventArgs());
                }
            }
            catch
            {
                throw;
            }
        }

        #region Property

        /// <summary>
        /// Assigning a list subscribes to it and runs LoadItems, which adds rows only for paths not
        /// yet shown. Rows whose paths are absent from the new list stay, so a caller that shrinks
        /// the set rebuilds pathcollection first, as DeleteItemsFromBackupSet does.
        /// </summary>
        public ExtendedList<string> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
                this.SubscribeForEvents();
                this.LoadItems();
            }
        }

        #endregion

        #region removeitems

        // async delete

        private void RemoveFromGrid(object sender, DoWorkEventArgs e)
        {

            // Runs on _removeworker with the removed paths as the first element of the argument
            // array. The join picks the rows whose paths were removed; paths without a row are
            // ignored. Example: rows {C:\a\, C:\b.txt} and removed {C:\b.txt, X:\z} give
            // {C:\b.txt}. There is no try block here, so an exception ends the worker and
            // RemoveComplete receives it in its event arguments.
            object[] args = e.Argument as object[];
            IEnumerable<string> removedNodeList = args[0] as IEnumerable<string>;

            List<FileDetails> itemsToBeRemoved = pathcollection.Join(removedNodeList, fd => fd.Path, strpath => strpath, (fd, strpath) => fd).ToList();
            modifiedBkpSetItems.Clear();

            modifiedBkpSetItems = itemsToBeRemoved.Select(item => item.Path).ToList();

            // A new list without the matched row objects replaces pathcollection; BindToGrid then
            // posts the rebinding to the UI thread.
            pathcollection = pathcollection.Except(itemsToBeRemoved).ToList();
            BindToGrid();
            // Raised on the worker thread, so subscribers that touch controls must marshal to the
            // UI thread themselves.
            if (this.ItemsRemoveComplete != null)
            {
                this.ItemsRemoveComplete(this, e);
            }
        }

        /// <summary>
        /// Same pattern as _items_ItemRangeAdded for removals: cancel busy size workers, raise
        /// ItemsChanging, hide the scrollbars and hand the collection to _removeworker, which
        /// allows one range removal at a time.
        /// </summary>
        void _items_ItemRangeRemoved(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true).ToList();
                if (wrkers.Count > 0)
                {
                    wrkers.ForEach(wrkr =>
                    {
                        wrkr.CancelAsync();
                        wrkr.Dispose();
                    });
                }
                if (this.ItemsChanging != null)
                {
                    this.ItemsChanging(this, e);
                }

                dataGridView1.ScrollBars = ScrollBars.None;
                _removeworker.RunWorkerAsync(new Object[] { e.collection });
                _Isbusy = true;

            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region CalculateBackupSetSize

        /// <summary>
        /// Plain sum; an empty list gives 0.
        /// </summary>
        double CalcTotal(List<double> sizes)
        {
            double tot_size = 0;
            sizes.ForEach(size => { tot_size += size; });
            return tot_size;
        }

        /// <summary>
        /// Rebuilds the estimate from the display strings in the Size column. Rows are grouped by
        /// unit suffix, the numbers in each group are summed, each sum is turned back into bytes
        /// through Util.GetSizeinBytes, and those byte counts are added. Example: "1.5 GB", "512
        /// MB" and "2 MB" give 1.5 passed as GB and 514 passed as MB. Rows whose Size is empty or
        /// ends in no unit don't count.
        /// </summary>
        private void CalculateBackupsetSize()
        {
            try
            {
                EstBackupSetSize = 0;
                // The number is the text before the last space, so each counted Size must read as
                // a number, a space and a unit; "1.5 GB" gives 1.5.
                List<double> gb_size_list = pathcollection.Cast<FileDetails>().Where(fd => !string.IsNullOrEmpty(fd.Size) && fd.Size.EndsWith("GB")).Select(fd => Convert.ToDouble(fd.Size.Remove(fd.Size.LastIndexOf(" ")))).ToList();
                List<double> tb_size_list = pathcollection.Cast<FileDetails>().Where(fd => !string.IsNullOrEmpty(fd.Size) && fd.Size.EndsWith("TB")).Select(fd => Convert.ToDouble(fd.Size.Remove(fd.Size.LastIndexOf(" ")))).ToList();
                List<double> kb_size_list = pathcollection.Cast<FileDetails>().Where(fd => !string.IsNullOrEmpty(fd.Size) && fd.Size.EndsWith("KB")).Select(fd => Convert.ToDouble(fd.Size.Remove(fd.Size.LastIndexOf(" ")))).ToList();
                List<double> mb_size_list = pathcollection.Cast<FileDetails>().Where(fd => !string.IsNullOrEmpty(fd.Size) && fd.Size.EndsWith("MB")).Select(fd => Convert.ToDouble(fd.Size.Remove(fd.Size.LastIndexOf(" ")))).ToList();
                // The suffix includes the space so that KB, MB, GB and TB values don't also count
                // as bytes.
                List<double> b_size_list = pathcollection.Cast<FileDetails>().Where(fd => !string.IsNullOrEmpty(fd.Size) && fd.Size.EndsWith(" B")).Select(fd => Convert.ToDouble(fd.Size.Remove(fd.Size.LastIndexOf(" ")))).ToList();
                if (gb_size_list != null && gb_size_list.Count > 0)
                {
                    double gb_siz = CalcTotal(gb_size_list);
                    string size = Convert.ToString(gb_siz) + " GB";
                    EstBackupSetSize += Util.GetSizeinBytes(size);
                }
                if (tb_size_list != null && tb_size_list.Count > 0)
                {
                    double tb_size = CalcTotal(tb_size_list);
                    string size = Convert.ToString(tb_size) + "TB";
                    EstBackupSetSize += Util.GetSizeinBytes(size);
                }
                if (kb_size_list != null && kb_size_list.Count > 0)
                {
                    double kb_size = CalcTotal(kb_size_list);
                    string size = Convert.ToString(kb_size) + "KB";
                    EstBackupSetSize += Util.GetSizeinBytes(size);

                }
                if (mb_size_list != null && mb_size_list.Count > 0)
                {
                    double mb_size = CalcTotal(mb_size_list);
                    string size = Convert.ToString(mb_size) + "MB";
                    EstBackupSetSize += Util.GetSizeinBytes(size);

                }
                if (b_size_list != null && b_size_list.Count > 0)
                {
                    double b_size = CalcTotal(b_size_list);
                    string size = Convert.ToString(b_size) + "B";
                    EstBackupSetSize += Util.GetSizeinBytes(size);
                }
                if (this.BackupSetSizeChanged != null)
                {
                    this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs(Util.FormatSize(EstBackupSetSize), this.backupset_Name));
                }

            }
            catch
            {
                throw;
            }
        }

        delegate void ChangeVisibilityDelegate();

        /// <summary>
        /// Used when the last row is removed: hides the size panel, zeroes the estimate and reports
        /// "0.0". Off the UI thread it posts itself through the grid, which lives on the same
        /// thread as the panel.
        /// </summary>
        private void HidePnlBckUpSetSize()
        {
            if (this.pnlbckupsetsz.InvokeRequired)
            {
                ChangeVisibilityDelegate del = new ChangeVisibilityDelegate(HidePnlBckUpSetSize);
                dataGridView1.BeginInvoke(del);
            }
            else
            {
                this.pnlbckupsetsz.Visible = false;
                EstBackupSetSize = 0;
                this.lblBkpsetSizeValue.Text = " ";
                if (this.BackupSetSizeChanged != null)
                {
                    this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs("0.0", this.backupset_Name));
                }
            }
        }
        #endregion

        #region RemoveFromPathCollection

        /// <summary>
        /// Removes the first row whose path equals item exactly, case included. With no match
        /// FirstOrDefault gives null, Contains(null) is false and nothing happens; when the last
        /// row goes, the size panel is hidden.
        /// </summary>
        private void RemoveFromPathCollection(string item)
        {
            try
            {
                FileDetails filedet = pathcollection.Cast<FileDetails>().Where(fileDetails => fileDetails.Path.Equals(item)).FirstOrDefault();
                if (pathcollection.Contains(filedet))
                {
                    pathcollection.Remove(filedet);
                    if (pathcollection.Count == 0)
                    {
                        HidePnlBckUpSetSize();
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Handles a single removal synchronously: busy size workers are cancelled, the row is
        /// removed, measuring restarts over the remaining rows, and ItemsChanged follows. On
        /// UnauthorizedAccessException the row's size is subtracted first, because
        /// ReCalcBackSetSize reads the row's Size and the row is gone once removed; ItemsChanged
        /// isn't raised on that path.
        /// </summary>
        void paths_ItemRemoved(object sender, ListChangedEventArgs<string> e)
        {
            try
            {
                List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true).ToList();
                if (wrkers.Count > 0)
                {
                    wrkers.ForEach(wrkr =>
                    {
                        wrkr.CancelAsync();
                        wrkr.Dispose();
                    });
                }
                RemoveFromPathCollection(e.item);
                CalculateSize(pathcollection);
                if (this.ItemsChanged != null)
                {
                    this.ItemsChanged(this, new EventArgs());
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                ReCalcBackSetSize(e.item);
                RemoveFromPathCollection(e.item);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Subtracts the row's displayed size, converted to bytes, from the estimate. The new total
        /// is reported only when no size worker is still busy and uncancelled; otherwise the last
        /// such worker recomputes and reports the total when it completes.
        /// </summary>
        private void ReCalcBackSetSize(string item)
        {
            try
            {
                FileDetails filedet = pathcollection.Cast<FileDetails>().Where(filedetail => filedetail.Path.Equals(item)).FirstOrDefault();
                if (filedet != null)
                {
                    EstBackupSetSize -= Util.GetSizeinBytes(filedet.Size);
                }
                List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true && wrkr.CancellationPending == false).ToList();
                if (wrkers.Count == 0 && this.BackupSetSizeChanged != null)
                {
                    this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs(Util.FormatSize(EstBackupSetSize), this.backupset_Name));
                }
            }
            catch
            {
                throw;
            }
        }

        #endregion


        /// <summary>
        /// Measures one row on a size-worker thread, writes its Size and clears Date. The UI
        /// culture is set on this thread so the localized missing texts follow the user's language.
        /// A drive shows used space, so 500 GB total with 120 GB free shows 380 GB; a folder uses
        /// Util.GetWSHFolderSize and falls back to Util.GetFolderSizeitems when that returns 0; a
        /// file takes its size from the find data. Returns the byte count, 0 for a missing item.
        /// </summary>
        private long GetFileSizeDate(FileDetails fd)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            long bytes = 0;
            IntPtr hFind = new IntPtr(-1);
            UtilDeclare.WIN32_FIND_DATA FD = new UtilDeclare.WIN32_FIND_DATA();

            try
            {
                //Prefix \\? is used to access file and paths directly to Win32 file 
                //and allow the documented 32, 767 characters to access win32 files
                //compared to the maximum 260 characters

                string strFolderPath = @"\\?\";
                String sPath;
                // The search pattern is the path followed by *.* and a terminating NUL character.
                sPath = fd.Path + "*.*" + (char)0;
                //The maximum documented characters for win32 api is 32, 767 so the win32 api does not have a problem
                //when the the maximum path is less than or equal to 32, 767
                if (sPath.Length > 240)
                {
                    hFind = UtilDeclare.FindFirstFile(strFolderPath + sPath, ref FD);
                }
                else
                {
                    hFind = UtilDeclare.FindFirstFile(sPath, ref FD);
                }
                
                //Check the type and then proceed
                if (fd.Type == FileType.Drive)
                {
                    //get the total drive size
                    if (Directory.Exists(fd.Path))
                    {
                        DriveInfo dInfo = new DriveInfo(fd.Path);
                        bytes = (long)(dInfo.TotalSize - dInfo.TotalFreeSpace);
                        fd.Size = Util.FormatSize(bytes);
                    }
                    else
                    {
                        fd.Size = LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_MISSING");
                    }
                    fd.Date = null;

                }
                else if (fd.Type == FileType.Folder)
                {
                    //get the folder size
                    if (Directory.Exists(fd.Path))
                    {
                        long lsize = Util.GetWSHFolderSize(fd.Path);
                        if (lsize == 0)
                        {
                            lsize = Util.GetFolderSizeitems(fd.Path);
                        }

                        fd.Size = Util.FormatSize(lsize);
                        fd.Date = null;
                        bytes = lsize;
                    }
                    else
                    {
                        fd.Size = LocalizationUtility.GetLocalizedMessage("MSG_FOLDER_MISSING");
                        fd.Date = null;
                    }



                }
                else
                {

                    if (Util.FileExists_Long(fd.Path))
                    {

                        try
                        {
                            fd.Date = null;
                        }
                        catch (ArgumentOutOfRangeException ex)
                        {
                            fd.Date = null;
                        }
                        // The find data splits the size into two 32-bit halves: high 1 and low 5
                        // give 4,294,967,296 + 5 = 4,294,967,301 bytes.
                        long FileSize = (((long)FD.nFileSizeHigh) << 32) + FD.nFileSizeLow;
                        fd.Size = Util.FormatSize(FileSize);
                        bytes = FileSize;
                    }
                    else
                    {
                        fd.Size = LocalizationUtility.GetLocalizedMessage("MSG_FILE_MISSING");
                        fd.Date = null;
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // The find handle is closed however the measuring ended.
                UtilDeclare.FindClose(hFind);
                FD.cAlternate = null;
                FD.cFileName = null;

            }
            return bytes;
        }


        /// <summary>
        /// DoWork for the size workers; the argument is an object array holding the rows to
        /// measure. Cancellation is checked before each row, and a cancelled worker takes itself
        /// out of bck_wrkers and stops. Only rows with an empty Size are measured, so sized rows
        /// keep their value. Progress, which repaints the grid, is reported after every row for
        /// lists under 100 rows and every quarter for larger ones: 1,000 rows give progress_val
        /// 250, so reports at rows 250, 500, 750 and 1,000.
        /// </summary>
        private void LoadFileSizeDateItems(object sender, DoWorkEventArgs e)
        {
            if (e.Argument == null)
            {
                e.Cancel = true;
            }
            BackgroundWorker _worker = sender as BackgroundWorker;
            object[] args = e.Argument as object[];
            List<FileDetails> list = args[0] as List<FileDetails>;
            int count = 0;
            int prev_count = 0;
            int progress_val = list.Count * 25 / 100;
            try
            {
                // A copy is walked, because the UI thread may sort or add to the list meanwhile.
                foreach (FileDetails fd in list.ToList())
                {
                    count++;
                    if (_worker.CancellationPending)
                    {
                        e.Cancel = true;
                        bck_wrkers.Remove(_worker);
                        break;
                    }
                    if (string.IsNullOrEmpty(fd.Size))
                    {
                        // An item that can't be measured doesn't stop the ones after it.
                        try
                        {
                            GetFileSizeDate(fd);
                        }
                        catch (Exception ex)
                        {
                            objUtil.Write_Trace("Exception in LoadFileSizeDateItems(): " + ex.ToString());
                        }
                    }
                    if (list.Count < 100)
                    {
                        _worker.ReportProgress(0);
                    }
                    else if (count == (prev_count + progress_val) && list.Count > 100)
                    {
                        prev_count = count;
                        _worker.ReportProgress(0);
                    }
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in LoadFileSizeDateItems(): " + ex.ToString());
            }

        }

        /// <summary>
        /// Starts one more size worker over the given rows. On a machine that isn't a dedup server
        /// it always starts; on a dedup server only when measuring hasn't been stopped and the set
        /// name doesn't start with "Default BackupSet_". Several workers may run at once;
        /// SortAccFileType starts three, one per type group.
        /// </summary>
        private void CalculateSize(List<FileDetails> collection)
        {
            if ((!isSizeCalculationStopped && !this.backupset_Name.StartsWith("Default BackupSet_")) ||
                !IDComponent.Utility.UtilDedup.Instance.IsDedupServer)
            {
                BackgroundWorker _worker = new BackgroundWorker();
                _worker.WorkerReportsProgress = true;
                _worker.DoWork += LoadFileSizeDateItems;
                _worker.WorkerSupportsCancellation = true;
                _worker.ProgressChanged += _worker_ProgressChanged;
                _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted);
                bck_wrkers.Add(_worker);
                _worker.RunWorkerAsync(new object[] { collection });
            }
        }

        /// <summary>
        /// Repaints the grid so sizes written into the rows by the worker appear; errors during the
        /// repaint are ignored.
        /// </summary>
        private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                dataGridView1.Refresh();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Re-raises progress as ItemsChanging with the worker as sender, so ItemsChanging
        /// subscribers receive either ListChangedEventArgs from the range handlers or
        /// ProgressChangedEventArgs from here.
        /// </summary>
        void _addworker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.ItemsChanging != null)
            {
                this.ItemsChanging(sender, e);
            }
        }

        /// <summary>
        /// Runs when a size worker ends. Off the UI thread it re-enters through Invoke, which
        /// blocks until done. The worker leaves bck_wrkers, the currency manager for pathcollection
        /// is refreshed so the grid re-reads its rows, and the grid repaints. Only when no listed
        /// worker is busy and uncancelled are the sizes totalled, the label set and the grid bound
        /// to a copy; with three workers from one sort, the first two completions skip this and the
        /// third does it once.
        /// </summary>
        void _worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (this.dataGridView1.InvokeRequired)
            {
                this.dataGridView1.Invoke(new RunWorkerCompletedEventHandler(_worker_RunWorkerCompleted), sender, e);
            }
            else
            {
                bck_wrkers.Remove(sender as BackgroundWorker);

                CurrencyManager cm = dataGridView1.BindingContext[pathcollection] as CurrencyManager;
                if (cm != null)
                {
                    cm.Refresh();
                }
                dataGridView1.Refresh();

                bool IsAnyWrkerBusy = bck_wrkers.Any(wrkr => (wrkr.IsBusy == true) && (wrkr.CancellationPending == false));
                if (!IsAnyWrkerBusy)
                {
                    CalculateBackupsetSize();
                    string estsz = Util.FormatSize(EstBackupSetSize);
                    lblBkpsetSizeValue.Text = estsz;
                    // From here the grid shows a copy; later changes to pathcollection appear only
                    // after a rebind such as BindToGrid or LoadItems performs.
                    dataGridView1.DataSource = new List<FileDetails>(pathcollection);
                }
            }
        }

        #region SortNodes
        /// <summary>
        /// Remembered sort, reused by BindToGrid, single adds and drag-drop. A header click stores
        /// the column's DataPropertyName while sorting by the column's Name; for the size column
        /// these differ, "Size" against "Size_Col".
        /// </summary>
        string m_lastSortedColumn;
        SortOrder m_lastSortOrder;

        /// <summary>
        /// Sorts pathcollection in place by type group first, then by the given column within each
        /// group: drives, then folders, then files, whichever direction is asked. Example:
        /// {C:\f.txt, D:\, C:\dir\} by path ascending becomes D:\, C:\dir\, C:\f.txt. The list is
        /// cleared and refilled rather than replaced, so the grid's binding keeps pointing at it.
        /// The size label shows the calculating text after every sort; only while onload is set
        /// does this also start one size worker per group.
        /// </summary>
        private void SortAccFileType(SortOrder sortorder, string sortcolumnstr)
        {
            try
            {
                List<FileDetails> drive_pathcollection = pathcollection.Cast<FileDetails>().Where(filedetail => filedetail.Type == FileType.Drive).ToList();
                List<FileDetails> folder_pathcollection = pathcollection.Cast<FileDetails>().Where(filedetail => filedetail.Type == FileType.Folder).ToList();
                List<FileDetails> file_pathcollection = pathcollection.Cast<FileDetails>().Where(filedetail => filedetail.Type == FileType.File).ToList();
                pathcollection.Clear();
                drive_pathcollection.Sort(new FileDetailsComparer(sortcolumnstr, sortorder));
                pathcollection.AddRange(drive_pathcollection);
                folder_pathcollection.Sort(new FileDetailsComparer(sortcolumnstr, sortorder));
                pathcollection.AddRange(folder_pathcollection);
                file_pathcollection.Sort(new FileDetailsComparer(sortcolumnstr, sortorder));
                pathcollection.AddRange(file_pathcollection);

                this.lblBkpsetSizeValue.Text = LocalizationUtility.GetLocalizationString("MSG_CALCULATING");
                if (onload)
                {
                    CalculateSize(file_pathcollection);
                    CalculateSize(drive_pathcollection);
                    CalculateSize(folder_pathcollection);
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Adds a row for each path in Items that has none yet, typed by its ending: a path ending
        /// in :\ is a drive, with the network icon when objUtil.GetUNCPath gives a form starting
        /// with \\; a trailing backslash is a folder; anything else a file. Unlike
        /// PathCollectionHelper, no CD icon is chosen here. The rows are sorted with onload set,
        /// which starts the size workers, then the grid is rebound and its icon column and size
        /// panel shown.
        /// </summary>
        private void LoadItems()
        {
            try
            {
                if (this.Items == null)
                {
                    return;
                }

                // items_removed holds the paths that already have a row; only the rest become new
                // rows. Example: rows {C:\a\} and Items {C:\a\, C:\b.txt} give items_removed
                // {C:\a\} and new_items {C:\b.txt}.
                List<string> items_removed = pathcollection.Join(this.Items, fd => fd.Path, strpath => strpath, (fd, strpath) => fd.Path).ToList();

                ExtendedList<string> new_items = new ExtendedList<string>(this.Items.ToList().Except(items_removed).ToList());

               
                if (new_items.Count > 0)
                {
                    onload = true;
                    foreach (string item in new_items)
                    {
                        FileDetails filedetail = new FileDetails();
                        filedetail.Path = item;

                        //add path to filedetails
                        if (filedetail.Path.EndsWith(":\\"))
                        {

                            if ((this.objUtil.GetUNCPath(filedetail.Path)).StartsWith(@"\\"))
                            {
                                filedetail.Img = imageList1.Images[3];
                            }
                            else
                            {
                                filedetail.Img = imageList1.Images[0];
                            }
                            filedetail.Type = FileType.Drive;
                        }
                        else if (filedetail.Path.EndsWith(@"\"))
                        {
                            filedetail.Img = imageList1.Images[1];
                            filedetail.Type = FileType.Folder;
                        }
                        else
                        {
                            filedetail.Img = imageList1.Images[2];
                            filedetail.Type = FileType.File;

                        }
                        pathcollection.Add(filedetail);
                    }

                    SortAccFileType(SortOrder.Ascending, "Path");

                    this.dataGridView1.DataSource = new List<FileDetails>();
                    this.dataGridView1.Refresh();
                    this.dataGridView1.DataSource = pathcollection;
                    if (pathcollection.Count > 0)
                    {
                        this.dataGridView1.Columns["Column1"].Visible = true;
                        if (this.IsBkpSizeVisible)
                        {
                            this.pnlbckupsetsz.Visible = true;
                        }
                    }

                    onload = false;

                }
            }
            catch
            {
                throw;
            }
        }

        #region AddPath

        /// <summary>
        /// True when path equals folder or lies beneath it; trailing separators are trimmed from
        /// folder before the prefix test, so a sibling sharing the prefix doesn't match. Example
        /// with folder C:\data\: C:\data\x.txt matches, C:\database\y doesn't, and C:\data without
        /// its backslash doesn't either. A drive root C:\ matches everything on C:. Comparisons are
        /// case-sensitive.
        /// </summary>
        private static bool IsSameOrUnderPath(string path, string folder)
        {
            string root = folder.TrimEnd('\\', '/');
            return path.Equals(folder) || path.StartsWith(root + "\\") || path.StartsWith(root + "/");
        }

        /// <summary>
        /// This will remove all the child nodes if the parent folder is added to the list
        /// </summary>
        /// <param name="item"></param>
        private void RemoveChildPaths(string item)
        {
            // Drops item and everything beneath it from both lists, replacing each list with a new
            // one, and subscribes to the new _items. No change events are raised and the grid
            // isn't rebound; the callers add item to _items right afterwards, and the ItemAdded
            // handler on the new list appends its row. Handlers stay attached to the old list as
            // well.
            try
            {
                // A match here is item itself or a path beneath it. Both _items and pathcollection
                // are filtered the same way.
                List<string> dupPaths = this._items.Cast<string>().Where(path => IsSameOrUnderPath(path, item)).ToList();
                ExtendedList<string> new_items = new ExtendedList<string>(this._items.ToList().Except(dupPaths).ToList());
                
                List<FileDetails> filedetails = pathcollection.Cast<FileDetails>().Where(filedetail => IsSameOrUnderPath(filedetail.Path, item)).ToList();
                pathcollection = pathcollection.Except(filedetails).ToList();

                this._items = new_items;
                this.SubscribeForEvents();
                
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Add Path Helper Method
        /// </summary>
        /// <param name="item"></param>

        private void PathCollectionHelper(string item)
        {
            // Turns one path into a row and appends it, on whichever thread calls it: the UI
            // thread for single adds, _addworker for ranges. A path ending in :\ is a drive whose
            // icon follows DriveInfo's DriveType (network 3, CD 4, other 0); a trailing backslash
            // makes a folder, so a UNC share root counts as one; anything else is a file. There is
            // no duplicate check, so a path already shown gets a second row.
            try
            {
                FileDetails filedetail = new FileDetails();
                //add path to filedetails
                if (item.EndsWith(":\\"))
                {
                    filedetail.Path = item;
                    filedetail.Type = FileType.Drive;
                    DriveInfo drivInfo = new DriveInfo(item);
                    if (drivInfo.DriveType == DriveType.Network)
                    {
                        filedetail.Img = imageList1.Images[3];
                    }
                    else if (drivInfo.DriveType == DriveType.CDRom)
                    {
                        filedetail.Img = imageList1.Images[4];
                    }
                    else
                    {
                        filedetail.Img = imageList1.Images[0];
                    }
                }
                else if (item.EndsWith(@"\"))
                {
                    filedetail.Path = item;
                    filedetail.Type = FileType.Folder;
                    filedetail.Img = imageList1.Images[1];
                }
                else
                {
                    filedetail.Path = item;
                    filedetail.Type = FileType.File;
                    filedetail.Img = imageList1.Images[2];
                }
                pathcollection.Add(filedetail);
            }
            catch
            {
                throw;
            }

        }
        #endregion

        #region Context Menu Events
        /// <summary>
        /// Prepares the grid's context menu each time it opens. It is cancelled while a range add
        /// or remove runs, or when the grid is empty and the clipboard holds no paths; the
        /// remaining settings are still applied. Item visibility follows the row count, Remove All
        /// follows pathcollection, copy and remove-selected follow the selection, paste follows the
        /// clipboard, and a locked set disables every edit item and Refresh.
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            if ((_addworker.IsBusy == true || _removeworker.IsBusy == true))
            {
                e.Cancel = true;
            }
            if (this.dataGridView1.Rows.Count == 0 && Util.CopyFromClipboard().Count <= 0)
            {
                e.Cancel = true;
            }

            if (this.dataGridView1.Rows.Count == 0)
            {
                this.mnu_RstsetAllItemsDelete.Visible = false;
                this.mnu_RstsetSelItemsDelete.Visible = false;
                this.MnuCopy.Visible = false;
            }
            else
            {
                this.mnu_RstsetAllItemsDelete.Visible = true;
                this.mnu_RstsetSelItemsDelete.Visible = true;
                this.MnuCopy.Visible = true;
            }

            if (this.pathcollection.Count > 0)
            {
                this.mnu_RstsetAllItemsDelete.Enabled = true;
            }
            else
            {
                this.mnu_RstsetAllItemsDelete.Enabled = false;
            }

            if (this.dataGridView1.SelectedRows == null || this.dataGridView1.SelectedRows.Count == 0) // Bug : 10228
            {
                this.mnu_RstsetSelItemsDelete.Enabled = false;
                this.MnuCopy.Enabled = false;
            }
            else
            {
                this.mnu_RstsetSelItemsDelete.Enabled = true;
                this.MnuCopy.Enabled = true;
            }

            if (Util.CopyFromClipboard().Count > 0) // Bug : 10228
            {
                this.MnuPaste.Enabled = true;
            }
            else
            {
                this.MnuPaste.Enabled = false;
            }

            // Add ArchiveCleanup Option in Context menu
            if (this.IsMirrorPath && this.SelectedBackupSetType == BackupSetType.Cloud)
                this.MNUARCHIVECLEANUP.Visible = true;
            else
                this.MNUARCHIVECLEANUP.Visible = false;


            
           

            if (!IsMappedDriveDataGrid)
            {
                // Relies on the grid's ContextMenuStrip being set, as AddContextMenu(true) does.
                // The archive cleanup item isn't among the menu's items at first; it is added here
                // for the ordinary grid and taken out for the mapped-drive grid.
                if (!this.dataGridView1.ContextMenuStrip.Items.Contains(this.MNUARCHIVECLEANUP))
                {
                    this.dataGridView1.ContextMenuStrip.Items.Add(this.MNUARCHIVECLEANUP);
                }
            }
            else
            {
                if (this.dataGridView1.ContextMenuStrip.Items.Contains(this.MNUARCHIVECLEANUP))
                {
                    this.dataGridView1.ContextMenuStrip.Items.Remove(this.MNUARCHIVECLEANUP);
                }
            }
            if ((this.SelectedBackupSetType == BackupSetType.Cloud && this.IsOnlineBackupSetLocked) ||
                (this.SelectedBackupSetType == BackupSetType.Local && this.IsLocalBackupSetLocked))
            {
                this.mnu_RstsetSelItemsDelete.Enabled = false;
                this.mnu_RstsetAllItemsDelete.Enabled = false;
                this.MnuCopy.Enabled = false;
                this.MnuPaste.Enabled = false;
                LBL_SCHREFRESH_SCHCTRL.Enabled = false;
            }
            else
            {
                LBL_SCHREFRESH_SCHCTRL.Enabled = true;
            }

            // Refresh is hidden for users that UtilDedup reports as dedup server users, whatever
            // the lock state.
            LBL_SCHREFRESH_SCHCTRL.Visible = !UtilDedup.Instance.IsDedupServerUser(this.UserName);

        }

        private void RemoveSelecteditem_Click(object sender, EventArgs e)
        {
            // All the work, confirmation included, is in DeleteItemsFromBackupSet.
            DeleteItemsFromBackupSet();
        }

        void dataGridView1_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                // The add worker fills the same list, so it is not sorted meanwhile.
                if (_addworker.IsBusy)
                {
                    return;
                }
                // GetSortOrder flips and sets the glyph before the sort; glyphs on other columns
                // are left as they were, so each column keeps its own last direction.
                string sortcolumnstr = this.dataGridView1.Columns[e.ColumnIndex].Name;
                SortOrder sortorder = this.GetSortOrder(e.ColumnIndex);

                SortAccFileType(sortorder, sortcolumnstr);

                m_lastSortedColumn = this.dataGridView1.Columns[e.ColumnIndex].DataPropertyName;
                m_lastSortOrder = sortorder;
                this.dataGridView1.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = sortorder;
                // pathcollection was reordered in place; assigning it again and refreshing shows
                // the new order.
                this.dataGridView1.DataSource = pathcollection;
                this.dataGridView1.Refresh();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Toggles the column's glyph and returns the new direction: None or Descending becomes
        /// Ascending, Ascending becomes Descending. Clicking one column three times gives
        /// Ascending, Descending, Ascending.
        /// </summary>
        private SortOrder GetSortOrder(int columnIndex)
        {
            try
            {
                if ((this.dataGridView1.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.None) || (this.dataGridView1.Columns[columnIndex].HeaderCell.SortGlyphDirection == SortOrder.Descending))
                {

                    this.dataGridView1.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                    return SortOrder.Ascending;
                }
                else
                {

                    this.dataGridView1.Columns[columnIndex].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    return SortOrder.Descending;
                }
            }
            catch
            {
                throw;
            }
        }

        void dataGridView1_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                // For data rows, the icon column keeps a white background even when selected, so
                // the selection colour doesn't fill behind the icon. Header cells have RowIndex -1
                // and are skipped.
                if (e.ColumnIndex == 0 && e.RowIndex > -1)
                {
                    DataGridViewCell cell = this.dataGridView1.Rows[e.RowIndex].Cells["Column1"];
                    cell.Style.BackColor = Color.White;
                    cell.Style.SelectionBackColor = Color.White;
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Walks up from path's folder and, at each level where every entry of that folder is a
        /// direct child in _items, replaces the children with the folder itself. A child counts as
        /// direct when it contains the folder path and, after trailing backslashes are trimmed, its
        /// last backslash sits right after the folder path. Busy size workers are cancelled before
        /// each replacement. Returns true once a drive root has been added, false otherwise.
        /// </summary>
        bool AddIfLastItemToBeAdded(string path)
        {
            try
            {
                //Previously,Parent folder full path is considered,Now modified to Topmost Parent Folder
                string temppath = path;
                // Example: C:\data\sub\ becomes C:\data\sub, giving three segments and so up to
                // three levels: C:\data\sub, C:\data, then C:\, where the backslash is added back
                // for the drive and parent_path_length stays 2.
                temppath = temppath.Remove(temppath.LastIndexOf('\\'));
                List<string> join;
                string[] TemptempStrlist = temppath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                for (int j = 0; j < TemptempStrlist.Length; j++)
                {
                    int parent_path_length = temppath.Length;

                    // append "\" at the end if parent path length is not equal to 3 i.e, e D:
                    if (!temppath.Contains('\\'))
                    {
                        temppath += @"\";
                        parent_path_length = temppath.Length - 1;
                    }

                    if (temppath.StartsWith(@"\\") && temppath.LastIndexOf(@"\\") == 0)
                    {
                        //do nothing
                    }
                    else
                    {
                        // Hidden and system entries count too, so a folder collapses only when all
                        // of them are in the set. Example: C:\data\sub holding a.txt and x has 2
                        // entries; with C:\data\sub\a.txt and C:\data\sub\x\ in _items, both last
                        // backslashes sit at index 11, the length of C:\data\sub, so the counts
                        // match.
                        string[] dirArr = Directory.GetDirectories(temppath);
                        string[] files = Directory.GetFiles(temppath);
                        int count1 = dirArr.Length + files.Length;
                        join = _items.Cast<string>().Where(str => str.Contains(temppath) && (str.TrimEnd('\\').LastIndexOf('\\') == parent_path_length)).ToList();
                        if (join.Count == count1)
                        {
                            List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true).ToList();
                            
                            if (wrkers.Count > 0)
                            {
                                wrkers.ForEach(wrkr =>
                                {
                                    wrkr.CancelAsync();
                                    wrkr.Dispose();
                                });
                            }
                            // A folder goes back into the set with its trailing backslash; a drive
                            // root already ends in one.
                            if (Directory.Exists(temppath) && !temppath.EndsWith(":\\"))
                            {
                                RemoveChildPaths(temppath + "\\");
                                _items.Add(temppath + @"\");
                            }
                            else
                            {
                                RemoveChildPaths(temppath);
                                _items.Add(temppath);
                            }
                            string[] TempStrlist = temppath.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                            if (TempStrlist.Length == 1)
                            {
                                return true;
                            }
                        }
                        temppath = temppath.Remove(temppath.LastIndexOf('\\'));
                    }

                }
                return false;
            }
            catch
            {
                throw;
            }
        }

        #endregion

        #region Drag_Drop
        /// <summary>
        /// Only file drops are accepted, as copies; anything else shows the no-drop cursor.
        /// </summary>
        private void dataGridView1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Keeps only the dropped paths that suit this grid: in the mapped-drive grid, paths on a
        /// network drive letter or UNC paths; in the ordinary grid, the rest. Example with Z:\
        /// mapped: dropping Z:\a.txt and C:\b.txt on the ordinary grid keeps C:\b.txt. When nothing
        /// is left the user is asked and, on OK, ItemDragDropped is raised with true for local
        /// items dropped on the mapped grid and false the other way round; the returned list is
        /// empty either way.
        /// </summary>
        private List<string> FilterDragAndDroppedItems(List<string> items)
        {
            List<string> overriddenItems = new List<string>();
            try
            {
                List<string> mappedDrives = (from drive in DriveInfo.GetDrives()
                                             where drive.DriveType == DriveType.Network
                                             select drive.Name).ToList();
                overriddenItems = new List<string>();

                if (this.IsMappedDriveDataGrid)
                {
                    overriddenItems = items.Where(item => mappedDrives.Any(mappedDriveItem => mappedDriveItem == item.Substring(0, 3)) || item.StartsWith(@"\\")).ToList();
                    if (overriddenItems != null && overriddenItems.Count == 0)
                    {
                        System.Windows.Forms.DialogResult dr = MessageBoxForm.Show("You have selected items from your local machine. Click OK to backup items from your local machine.", MessageBoxFormButtons.OKCancel);
                        if (dr == DialogResult.OK)
                        {
                            if (this.ItemDragDropped != null)
                            {
                                ItemDragDroppedEventArgs args = new ItemDragDroppedEventArgs(true);
                                this.ItemDragDropped(this, args);
                            }
                        }
                    }
                }
                else
                {
                    overriddenItems = items.Where(item => mappedDrives.All(mappedDriveItem => mappedDriveItem != item.Substring(0, 3)) && !item.StartsWith(@"\\")).ToList();
                    if (overriddenItems != null && overriddenItems.Count == 0)
                    {
                        System.Windows.Forms.DialogResult dr = MessageBoxForm.Show("You have selected items from mapped / network location. Click OK to backup items from mapped / network location.", MessageBoxFormButtons.OKCancel);
                        if (dr == DialogResult.OK)
                        {
                            if (this.ItemDragDropped != null)
                            {
                                ItemDragDroppedEventArgs args = new ItemDragDroppedEventArgs(false);
                                this.ItemDragDropped(this, args);
                            }
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return overriddenItems;
        }

        /// <summary>
        /// Adds dropped paths to _items one by one; each add raises ItemAdded, which appends a row
        /// and re-sorts. Locked sets ignore the drop. Folders get a trailing backslash, drive roots
        /// are kept as they are, and a path is skipped when it or any ancestor folder is already in
        /// the set. A dropped folder with children in the set replaces them; otherwise the parent
        /// folder may collapse through AddIfLastItemToBeAdded. Afterwards the grid is rebound to a
        /// copy, added paths are reported and a size worker started.
        /// </summary>
        private void dataGridView1_DragDrop(object sender, DragEventArgs e)
        {
            if ((this.SelectedBackupSetType == BackupSetType.Local && this.IsLocalBackupSetLocked)
                    || (this.SelectedBackupSetType == BackupSetType.Cloud && this.IsOnlineBackupSetLocked))
            {
                return;
            }
            List<string> items_old = new List<string>(this._items);
            List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true).ToList();
            if (wrkers.Count > 0)
            {
                wrkers.ForEach(wrkr =>
                {
                    wrkr.CancelAsync();
                    wrkr.Dispose();
                });
            }
            try
            {
                String[] CompletePathArray = (String[])e.Data.GetData(DataFormats.FileDrop);
                CompletePathArray = FilterDragAndDroppedItems(CompletePathArray.ToList()).ToArray();
                
                string item_to_add = null;

                foreach (string item in CompletePathArray)
                {
                    bool IsFile = false;
                    bool IsVolume = false;
                    if (!item.EndsWith(":\\"))
                    {

                        FileAttributes attr = File.GetAttributes(item);

                        // IsFile is true when the path is a directory, which then gets its
                        // trailing backslash.
                        IsFile = ((attr & FileAttributes.Directory) == FileAttributes.Directory);
                        if (IsFile)
                        {
                            item_to_add = item + @"\";
                        }
                        else
                        {
                            item_to_add = item;
                        }


                    }
                    else if (item.EndsWith(":\\"))
                    {
                        IsVolume = true;
                        item_to_add = item;
                    }

                    if (!_items.Contains(item_to_add))
                    {
                        // if the parent folder is already present in the grid do not add the child folder
                        string parent_;
                        if (IsVolume == false)
                        {
                            // Ancestor check. Example: C:\a\b\c.txt starts at C:\a\b\, has three
                            // segments, and checks C:\a\b\, C:\a\ and C:\ in turn.
                            parent_ = item_to_add.TrimEnd('\\');
                            if (parent_.Contains('\\'))
                            {
                                parent_ = parent_.Remove(parent_.LastIndexOf('\\'));
                            }
                            parent_ = parent_ + @"\";
                            string[] strlist = parent_.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                            for (int i = 0; i < strlist.Length; i++)
                            {

                                // If any ancestor folder of the dropped item is already in the
                                // set, this item is skipped; the items after it are still added.
                                if (_items.Contains(parent_))
                                {
                                    parent_ = null;
                                    break;
                                }
                                else
                                {
                                    parent_ = parent_.TrimEnd('\\');
                                    if (parent_.Contains('\\'))
                                    {
                                        parent_ = parent_.Remove(parent_.LastIndexOf('\\'));
                                    }
                                    parent_ = parent_ + @"\";
                                }
                            }
                            if (parent_ == null)
                            {
                                continue;
                            }
                        }

                        if (IsFile || (IsVolume))
                        {
                            // True when an entry equals the dropped folder or lies beneath it;
                            // those entries make way for the folder.
                            if (_items.Any(strpath => IsSameOrUnderPath(strpath, item_to_add)))
                            {
                                RemoveChildPaths(item_to_add);
                                _items.Add(item_to_add);
                            }
                            else
                            {
                                _items.Add(item_to_add);
                                //if item is folder,check if already present and remove it and add the folder
                                //2570 Bug Fix
                                parent_ = item_to_add.TrimEnd('\\');
                                // The parent folder is tried for collapsing; the file branch below
                                // passes the file path itself, which AddIfLastItemToBeAdded cuts
                                // back to the same parent.
                                parent_ = parent_.Remove(parent_.LastIndexOf('\\'));
                                parent_ = parent_ + @"\";
                                AddIfLastItemToBeAdded(parent_);
                            }


                        }
                        else if (!_items.Contains(item_to_add))
                        {
                            _items.Add(item_to_add);
                            //2570 Bug Fix
                            parent_ = item_to_add.TrimEnd('\\');
                            parent_ = parent_.Remove(parent_.LastIndexOf('\\'));
                            parent_ = parent_ + @"\";

                            AddIfLastItemToBeAdded(item_to_add);

                        }
                    }
                }

                SortAccFileType(m_lastSortOrder, m_lastSortedColumn);
                this.dataGridView1.DataSource = new List<FileDetails>(pathcollection);
                dataGridView1.Refresh();
                
                if (this.BackupSetSizeChanged != null)
                {
                    this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs(LocalizationUtility.GetLocalizationString("MSG_CALCULATING"), this.backupset_Name));
                }
                
                if (this.BackupSetGridChanged != null)
                {
                    // Only additions are listed: children removed when a folder replaced them
                    // don't appear, and paths collapsed into a parent show up as the parent.
                    modifiedBkpSetItems = _items.ToList().Except(items_old).ToList();
                    if (modifiedBkpSetItems != null && modifiedBkpSetItems.Count > 0)
                    {
                        this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>(modifiedBkpSetItems), BackupSetChangeType.Added));
                        modifiedBkpSetItems.Clear();
                    }
                }
                CalculateSize(pathcollection);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region Remove Options
        /// <summary>
        /// After confirmation, empties the set: the old list is cleared, a new empty list
        /// subscribed, pathcollection replaced and the grid bound to an empty list. Subscribers
        /// then get a zero size, ItemsChanged and a Removed report listing every former path, taken
        /// before the clear.
        /// </summary>
        private void RemoveAllItems_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult dr = MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_FULL_BKPSETDEL"), MessageBoxFormButtons.YesNo);
                if (dr == DialogResult.Yes)
                {
                    modifiedBkpSetItems = new List<string>(_items);
                    _items.Clear();
                    _items = null;
                    _items = new ExtendedList<string>();

                    SubscribeForEvents();
                    pathcollection.Clear();
                    pathcollection = null;
                    pathcollection = new List<FileDetails>();
                    this.dataGridView1.DataSource = new List<FileDetails>();

                    if (this.BackupSetSizeChanged != null)
                    {
                        this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs("0.0 B", this.backupset_Name));
                    }
                    if (this.ItemsChanged != null)
                    {
                        this.ItemsChanged(this, e);
                    }
                    if (this.BackupSetGridChanged != null)
                    {
                        this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>(modifiedBkpSetItems), BackupSetChangeType.Removed));
                        modifiedBkpSetItems.Clear();
                    }

                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // Forces a collection after large lists have been dropped; it runs whether or not
                // the user confirmed.
                GC.Collect();
            }

        }

        /// <summary>
        /// Attaches or detaches contextMenuStrip2; its Opening handler works on the grid's
        /// ContextMenuStrip and so needs it attached.
        /// </summary>
        public void AddContextMenu(bool isAdd)
        {
            if (isAdd)
            {
                this.dataGridView1.ContextMenuStrip = this.contextMenuStrip2;
            }
            else
            {
                this.dataGridView1.ContextMenuStrip = null;
                
            }
        }
        /// <summary>
        /// A right-click on an unselected row selects just that row, so the context menu acts on
        /// it; a right-click inside an existing selection keeps the whole selection.
        /// </summary>
        private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    if (e.RowIndex > -1 && !dataGridView1.Rows[e.RowIndex].Selected)
                    {
                        dataGridView1.ClearSelection();
                        dataGridView1.Rows[e.RowIndex].Selected = true;
                        dataGridView1.Focus();
                    }
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
            }
        }

        /// <summary>
        /// Removes the selected rows after confirmation. Busy size workers are cancelled first,
        /// even if the user then declines. Several rows go through BackupSetDelForm and are removed
        /// by rebuilding pathcollection and assigning a new Items list; one row goes through
        /// _items.Remove, whose ItemRemoved handler drops the row and restarts measuring. On a
        /// cloud set with a backup running the user can back out before anything is removed.
        /// Otherwise the grid is rebound to a copy and measuring restarts; with no selection only
        /// that last part runs.
        /// </summary>
        private void DeleteItemsFromBackupSet()
        {
            List<BackgroundWorker> wrkers = bck_wrkers.Where(wrkr => wrkr.IsBusy == true).ToList();
            if (wrkers.Count > 0)
            {
                wrkers.ForEach(wrkr =>
                {
                    wrkr.CancelAsync();
                    wrkr.Dispose();
                });
            }

            DataGridViewSelectedRowCollection rowCol = this.dataGridView1.SelectedRows;
            string selstring = "selected";
            List<FileDetails> selfiles = new List<FileDetails>();
            try
            {
                List<FileDetails> seldetails = rowCol.Cast<DataGridViewRow>().Select(row => row.DataBoundItem as FileDetails).ToList();
                modifiedBkpSetItems = new List<string>(seldetails.Select(node => node.Path).ToList<string>());

                if (rowCol.Count > 1)
                {
                    BackupSetDelForm form = new BackupSetDelForm(seldetails);
                    DialogResult dr = form.ShowDialog();
                    if (dr == DialogResult.Yes)
                    {
                        if (this.SelectedBackupSetType == BackupSetType.Cloud)
                        {

                            IDComponent.Utility.CurrentBackupInformation.Instance.BackupsetType = this.BackupsetType;
                            IDComponent.Utility.CurrentBackupInformation.Instance.UserName = UserName;
                            IDComponent.Utility.CurrentBackupInformation.Instance.IsOnlineBackupIsRunning = this.IsOnlineBackupRunning;
                            if (IDComponent.Utility.CurrentBackupInformation.Instance.IsBackupGoingOn())
                            {

                                DialogResult dr_res = MessageBoxForm.Show("Backupset content is changed during ongoing backup operation. Do you like to restart backup with existing change?", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("MESSAGEBOX_DIALOG_TITLE"), MessageBoxFormButtons.YesNo);
                                if (dr_res == DialogResult.No)
                                {
                                    return;
                                }
                            }
                            
                        }
                        selfiles = pathcollection.Except(seldetails).ToList();

                        pathcollection.Clear();
                        pathcollection = null;
                        pathcollection = new List<FileDetails>(selfiles);
                        selfiles.Clear();
                        selfiles = null;

                        List<string> items = pathcollection.Cast<FileDetails>().Select(fd => fd.Path).ToList();
                        // LoadItems finds every path of the new list already shown, so it adds no
                        // rows; the list only replaces _items and takes the subscriptions.
                        this.Items = new ExtendedList<string>(items);
                        seldetails.Clear();
                        seldetails = null;
                        items.Clear();
                        items = null;
                        rowCol = null;
                        if (this.BackupSetGridChanged != null)
                        {
                            this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>(modifiedBkpSetItems), BackupSetChangeType.Removed));
                            modifiedBkpSetItems.Clear();
                        }
                    }

                }
                else if (rowCol.Count == 1)
                {
                    DialogResult cd = MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_DELETEBKPSET"), selstring), LocalizationUtility.GetLocalizedMessage("TITLE_DELSETWARN"), MessageBoxFormButtons.YesNo);
                    if (cd == DialogResult.Yes)
                    {
                        if (this.SelectedBackupSetType == BackupSetType.Cloud)
                        {

                            IDComponent.Utility.CurrentBackupInformation.Instance.BackupsetType = this.BackupsetType;
                            IDComponent.Utility.CurrentBackupInformation.Instance.UserName = UserName;
                            IDComponent.Utility.CurrentBackupInformation.Instance.IsOnlineBackupIsRunning = this.IsOnlineBackupRunning;
                            if (IDComponent.Utility.CurrentBackupInformation.Instance.IsBackupGoingOn())
                            {

                                DialogResult dr_res = MessageBoxForm.Show("Backupset content is changed during ongoing backup operation. Do you like to restart backup with existing change?", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("MESSAGEBOX_DIALOG_TITLE"), MessageBoxFormButtons.YesNo);
                                if (dr_res == DialogResult.No)
                                {
                                    return;
                                }
                            }
                        }

                        string itemToBeRemoved = string.Empty;
                        // Only one row is selected in this branch; removing its path from _items
                        // raises the remove event that updates the rows.
                        foreach (DataGridViewRow row in rowCol)
                        {
                            itemToBeRemoved = row.Cells["Path"].Value.ToString();
                            _items.Remove(itemToBeRemoved);    //Raising Remove events

                        }

                        if (this.BackupSetGridChanged != null)
                        {
                            this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>() { itemToBeRemoved }, BackupSetChangeType.Removed));
                            modifiedBkpSetItems.Clear();
                        }
                    }

                }
                this.dataGridView1.DataSource = new List<FileDetails>();
                this.dataGridView1.DataSource = new List<FileDetails>(pathcollection);
                if (this.BackupSetSizeChanged != null)
                {
                    this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs(LocalizationUtility.GetLocalizationString("MSG_CALCULATING"), this.backupset_Name));
                }
                // Raised here only when more than one path was removed; a single removal already
                // raised it from paths_ItemRemoved.
                if (modifiedBkpSetItems != null && modifiedBkpSetItems.Count > 1 && this.ItemsChanged != null)
                {
                    this.ItemsChanged(this, new EventArgs());
                }
                CalculateSize(pathcollection);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception : " + ex.Message);
            }
            finally
            {
                GC.Collect();
            }

        }

        /// <summary>
        /// Copies the Path values of the selected rows to the clipboard, both as a list and as one
        /// path per line of text; failures are logged.
        /// </summary>
        private void CopySelectedItem_Click(object sender, EventArgs e)
        {
            try
            {
                StringBuilder sbForGeneralUsage = new StringBuilder();
                List<string> pathSelected = ConstructDataForClipboard(ref sbForGeneralUsage);                
                Util.CopyToClipboard(pathSelected, sbForGeneralUsage.ToString());

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in CopySelectedItem_Click. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Pastes clipboard paths into a backup set. On a cloud set with a backup running, the user
        /// can stop here. The clipboard paths are classified, then either added to this grid's own
        /// set, whose returned list replaces Items, or, for mapped paths pasted into the ordinary
        /// grid, added to the separate mapped-drive set without touching this grid's rows. Any
        /// failure is logged and swallowed.
        /// </summary>
        private void PasteItem_Click(object sender, EventArgs e)
        {
            try
            {
								
				 if (this.SelectedBackupSetType == BackupSetType.Cloud)
				{
					
					IDComponent.Utility.CurrentBackupInformation.Instance.BackupsetType = this.BackupsetType;
					IDComponent.Utility.CurrentBackupInformation.Instance.UserName = UserName;
					IDComponent.Utility.CurrentBackupInformation.Instance.IsOnlineBackupIsRunning = this.IsOnlineBackupRunning;
					if (IDComponent.Utility.CurrentBackupInformation.Instance.IsBackupGoingOn())
					{
						
						DialogResult dr = MessageBoxForm.Show("Backupset content is changed during ongoing backup operation. Do you like to restart backup with existing change?", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("MESSAGEBOX_DIALOG_TITLE"), MessageBoxFormButtons.YesNo);
						if (dr == DialogResult.No)
						{	
							return;
						}
					}
				}
                List<string> backupset_items_old = new List<string>(this._items);
                List<string> copyFileList = Util.CopyFromClipboard();
                Util.GetNetworkDrivesInfo();

                // An empty clipboard list leaves both flags true, since each check only looks for
                // a path that disqualifies it.
                var isMappedSourcePath = IsMappedPathCopied(copyFileList);
                var isLocalSourcePath = IsLocalPathCopied(copyFileList);

                //Operation allowed
                //Source:Mapped and Destination:Mapped
                //Source:Mapped and Destination:Local Cloud/Continuous 
                //Source:Local and Destination:Local Cloud/Continuous 
                if ((isMappedSourcePath && ( this.IsMappedDriveDataGrid || backupset_Name.StartsWith("LocalBackupSet_")) ||
                    (isLocalSourcePath && !this.IsMappedDriveDataGrid)))

                {
                    this.IsMappedDrivePasted = false;
                    List<string> backupSetList = objUtil.AddToBackupSet(copyFileList, backupset_Name, sUserName, true);
                    if (backupSetList.Count > 0)
                    {
                        // Items is replaced by the returned list, and the difference against the
                        // snapshot gives the paths reported as added.
                        LoadToLocalBackupset(backupSetList);

                        if (this.BackupSetGridChanged != null)
                        {
                            modifiedBkpSetItems = this._items.Except(backupset_items_old).ToList();
                            this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>(modifiedBkpSetItems), BackupSetChangeType.Added));
                            modifiedBkpSetItems.Clear();
                        }
                        System.Threading.Thread.Sleep(10);
                        CalculateSize(pathcollection);
                    }
                }
                //Copy\Paste from mapped drive to local drive to be handled separately
                else if (isMappedSourcePath && !this.IsMappedDriveDataGrid)
                {
                    // The target set's name is a resource string, an underscore and the current
                    // profile name with special characters stripped.
                    string backupsetname = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("MappedDriveBackupsetName") + "_" + Util.StripSpecialChars(Util.GetCurrentProfilename());
                    objUtil.AddToBackupSet(copyFileList, backupsetname, sUserName, true);
                    this.IsMappedDrivePasted = true;
                    if (this.BackupSetGridChanged != null)
                    {
                        modifiedBkpSetItems = this._items.Except(backupset_items_old).ToList();
                        this.BackupSetGridChanged(this, new BackupSetGridChangedEventArgs(new List<string>(modifiedBkpSetItems), BackupSetChangeType.Added));
                        modifiedBkpSetItems.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in dataGridView1_KeyDown. Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// True unless some path fails all three tests: being a bare drive root, having a form
        /// starting with \\ according to objUtil.GetUNCPath, or lying on a removable drive. A path
        /// on a non-removable drive whose form doesn't start with \\ makes it false, while a bare
        /// root such as C:\ never does.
        /// </summary>
        private bool IsMappedPathCopied(List<string> copyFileList)
        {
            bool IsDriveMappedCopied = true;
            foreach (string path in copyFileList)
            {
                //Get the Driveletter and compare with the Copied path in clipboard
                if (path != path.Substring(0, 3) && objUtil.GetUNCPath(path).StartsWith(@"\\") == false
                                && objUtil.IsRemovableDrive((path.Substring(0, 3))) == false) // Check for removable drives
                {
                    IsDriveMappedCopied = false;
                    break;
                }
            }
            return IsDriveMappedCopied;
        }

        /// <summary>
        /// Looks only at each path's first three characters, its drive root: a drive whose UNC form
        /// starts with \\ or which is removable makes the result false.
        /// </summary>
        private bool IsLocalPathCopied(List<string> copyFileList)
        {
            bool isLocalDriveCopied = true;
            foreach (string path in copyFileList)
            {
                //Get the Driveletter and compare with the Copied path in clipboard
                if (objUtil.GetUNCPath(path.Substring(0, 3)).StartsWith(@"\\") ||
                    objUtil.IsRemovableDrive((path.Substring(0, 3))))// Check for removable drives
                {
                    isLocalDriveCopied = false;
                    break;
                }
            }
            return isLocalDriveCopied;
        }

        /// <summary>
        /// Reads the Path cell of each selected row; the StringBuilder gets one path per line and
        /// the list the same paths.
        /// </summary>
        private List<string> ConstructDataForClipboard(ref StringBuilder sbForGeneralUsage)
        {
            List<string> pathSelected = new List<string>();
            foreach (DataGridViewRow row in dataGridView1.SelectedRows)
            {
                sbForGeneralUsage.AppendLine(row.Cells["Path"].Value.ToString());
                pathSelected.Add(row.Cells["Path"].Value.ToString());
            }
            return pathSelected;
        }

        #endregion

        /// <summary>
        /// Ctrl+C with no other modifier copies the selection; Modifiers must equal Control
        /// exactly, so Ctrl+Shift+C does nothing here.
        /// </summary>
        private void dataGridView1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C)
            {
                try
                {
                    CopySelectedItem_Click(sender, EventArgs.Empty);
                    e.Handled = true;
                    
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in dataGridView1_KeyUp. Reason: " + ex.Message);
                }
            }                    
        }

        /// <summary>
        /// Clears the old list, then assigns the new one; LoadItems then adds a row for each path
        /// that has none.
        /// </summary>
        private void LoadToLocalBackupset(List<string> backupSetList)
        {
            _items.Clear();
            this.Items = new ExtendedList<string>(backupSetList);
            if (this.ItemsChanged != null)
            {
                this.ItemsChanged(this, new EventArgs());
            }
            this.Refresh();            
        }

        /// <summary>
        /// Rebuilds every row from Items: with pathcollection emptied, LoadItems treats each path
        /// as new, sorts with onload set and so starts one size worker per type group. The
        /// calculating text is announced only when rows exist. When Items is null the grid ends up
        /// bound to an empty list.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.dataGridView1.DataSource = new List<FileDetails>();
            pathcollection = new List<FileDetails>();
            this.LoadItems();
           
            if (this.BackupSetSizeChanged != null && pathcollection.Count > 0)
            {
                this.BackupSetSizeChanged(this, new BackupSetSizeChangedEventArgs(LocalizationUtility.GetLocalizationString("MSG_CALCULATING"), this.backupset_Name));
            }
            
            this.dataGridView1.DataSource = pathcollection;
            
        }

        /// <summary>
        /// Raises the archive cleanup request with the paths of the selected rows; nothing is
        /// collected when no one subscribes.
        /// </summary>
        private void archiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ArchiveCleanupClicked != null)
            {
                List<string> items = this.dataGridView1.SelectedRows.Cast<DataGridViewRow>().Select(row => (row.DataBoundItem as FileDetails).Path).ToList<string>();
                this.ArchiveCleanupClicked(this, new ArchiveCleanupEventArgs(items));
            }
        }

        /// <summary>
        /// A click on the grid is passed on as DataGridClicked only while the set is empty.
        /// </summary>
        private void dataGridView1_Click(object sender, EventArgs e)
        {
            if (this.Items.Count == 0)
            {
                if (this.DataGridClicked != null)
                {
                    this.DataGridClicked(sender, e);
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Container for the menus, image list, timers and tooltip; Dispose releases them through
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ContMenuItemRefresh;
        private System.Windows.Forms.ToolStripMenuItem ExcludeMenuItem;
        private System.Windows.Forms.BindingSource fileDetailsBindingSource;
        private System.Windows.Forms.BindingSource fileDetailsBindingSource1;
        private System.Windows.Forms.DataGridViewImageColumn imgDataGridViewImageColumn;
        private System.Windows.Forms.BindingSource fileDetailsBindingSource2;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem mnu_RstsetSelItemsDelete;
        private System.Windows.Forms.ToolStripMenuItem mnu_RstsetAllItemsDelete;
        private System.Windows.Forms.Timer timer_BkpProgress;
        private System.Windows.Forms.Timer timer_BkpElapsed;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.Panel pnlbckupsetsz;
        private System.Windows.Forms.Label lblBkpsetSizeValue;
        private System.Windows.Forms.Label lblbckstsize;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolStripMenuItem MnuCopy;
        private System.Windows.Forms.ToolStripMenuItem MnuPaste;
        private System.Windows.Forms.ToolStripMenuItem LBL_SCHREFRESH_SCHCTRL;
        private System.Windows.Forms.ToolStripMenuItem MNUARCHIVECLEANUP;
        /// <summary>
        /// Icon column bound to Img; hidden until the first rows are bound, and kept white by
        /// dataGridView1_CellPainting.
        /// </summary>
        private System.Windows.Forms.DataGridViewImageColumn Column1;
        /// <summary>
        /// The column name Path is also the cell key used when copying and deleting rows.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Path;
        /// <summary>
        /// Bound to the Date property, which holds the item count after RefreshItems; the
        /// constructor replaces the header with a localized text.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Size_Col;

        /// <summary>
        /// Disposes the components container; child controls such as the grid and panel are
        /// disposed by the base class.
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
        /// Builds the grid, its four columns, both context menus and the size panel docked below
        /// the grid, and wires the menu clicks, the menu Opening handler and the grid's cell
        /// mouse-down, click and key-down handlers. The grid is read-only with full-row selection,
        /// allows drops and has no row headers. No context menu is attached here; AddContextMenu
        /// does that, and the archive cleanup item isn't among contextMenuStrip2's items until the
        /// Opening handler adds it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ContMenuItemRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.ExcludeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_RstsetSelItemsDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_RstsetAllItemsDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MnuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.LBL_SCHREFRESH_SCHCTRL = new System.Windows.Forms.ToolStripMenuItem();
            this.MNUARCHIVECLEANUP = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer_BkpProgress = new System.Windows.Forms.Timer(this.components);
            this.timer_BkpElapsed = new System.Windows.Forms.Timer(this.components);
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.pnlbckupsetsz = new System.Windows.Forms.Panel();
            this.lblBkpsetSizeValue = new System.Windows.Forms.Label();
            this.lblbckstsize = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Path = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Size_Col = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.pnlbckupsetsz.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContMenuItemRefresh,
            this.ExcludeMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(170, 48);
            // 
            // ContMenuItemRefresh
            // 
            this.ContMenuItemRefresh.Name = "ContMenuItemRefresh";
            this.ContMenuItemRefresh.Size = new System.Drawing.Size(169, 22);
            this.ContMenuItemRefresh.Text = "Refresh";
            // 
            // ExcludeMenuItem
            // 
            this.ExcludeMenuItem.Name = "ExcludeMenuItem";
            this.ExcludeMenuItem.Size = new System.Drawing.Size(169, 22);
            this.ExcludeMenuItem.Text = "ExcludeMenuItem";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_RstsetSelItemsDelete,
            this.mnu_RstsetAllItemsDelete,
            this.MnuCopy,
            this.MnuPaste,
            this.LBL_SCHREFRESH_SCHCTRL});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(205, 136);
            this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // mnu_RstsetSelItemsDelete
            // 
            this.mnu_RstsetSelItemsDelete.Image = global::UserControls.Properties.Resources.deleteSelected;
            this.mnu_RstsetSelItemsDelete.Name = "mnu_RstsetSelItemsDelete";
            this.mnu_RstsetSelItemsDelete.Size = new System.Drawing.Size(204, 22);
            this.mnu_RstsetSelItemsDelete.Text = "Remove Selected Item(s)";
            this.mnu_RstsetSelItemsDelete.Click += new System.EventHandler(this.RemoveSelecteditem_Click);
            // 
            // mnu_RstsetAllItemsDelete
            // 
            this.mnu_RstsetAllItemsDelete.Image = global::UserControls.Properties.Resources.deleteAll;
            this.mnu_RstsetAllItemsDelete.Name = "mnu_RstsetAllItemsDelete";
            this.mnu_RstsetAllItemsDelete.Size = new System.Drawing.Size(204, 22);
            this.mnu_RstsetAllItemsDelete.Text = "Remove All Items";
            this.mnu_RstsetAllItemsDelete.Click += new System.EventHandler(this.RemoveAllItems_Click);
            // 
            // MnuCopy
            // 
            this.MnuCopy.Image = global::UserControls.Properties.Resources.ide_copy;
            this.MnuCopy.Name = "MnuCopy";
            this.MnuCopy.Size = new System.Drawing.Size(204, 22);
            this.MnuCopy.Text = "Copy selected item(s)";
            this.MnuCopy.Click += new System.EventHandler(this.CopySelectedItem_Click);
            // 
            // MnuPaste
            // 
            this.MnuPaste.Image = global::UserControls.Properties.Resources.ide_paste;
            this.MnuPaste.Name = "MnuPaste";
            this.MnuPaste.Size = new System.Drawing.Size(204, 22);
            this.MnuPaste.Text = "Paste Item(s)";
            this.MnuPaste.Click += new System.EventHandler(this.PasteItem_Click);
            // 
            // LBL_SCHREFRESH_SCHCTRL
            // 
            this.LBL_SCHREFRESH_SCHCTRL.Image = global::UserControls.Properties.Resources.ide_context_refresh;
            this.LBL_SCHREFRESH_SCHCTRL.Name = "LBL_SCHREFRESH_SCHCTRL";
            this.LBL_SCHREFRESH_SCHCTRL.Size = new System.Drawing.Size(204, 22);
            this.LBL_SCHREFRESH_SCHCTRL.Text = "Refresh";
            this.LBL_SCHREFRESH_SCHCTRL.Click += new System.EventHandler(this.refreshToolStripMenuItem_Click);
            // 
            // MNUARCHIVECLEANUP
            // 
            this.MNUARCHIVECLEANUP.Image = global::UserControls.Properties.Resources.ide_ico_arcleanup_nor;
            this.MNUARCHIVECLEANUP.Name = "MNUARCHIVECLEANUP";
            this.MNUARCHIVECLEANUP.Size = new System.Drawing.Size(204, 22);
            this.MNUARCHIVECLEANUP.Text = "Archive Cleanup";
            this.MNUARCHIVECLEANUP.Click += new System.EventHandler(this.archiveToolStripMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolTips
            // 
            this.toolTips.ShowAlways = true;
            // 
            // pnlbckupsetsz
            // 
            this.pnlbckupsetsz.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlbckupsetsz.Controls.Add(this.lblBkpsetSizeValue);
            this.pnlbckupsetsz.Controls.Add(this.lblbckstsize);
            this.pnlbckupsetsz.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlbckupsetsz.Location = new System.Drawing.Point(2, 275);
            this.pnlbckupsetsz.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.pnlbckupsetsz.Name = "pnlbckupsetsz";
            this.pnlbckupsetsz.Size = new System.Drawing.Size(746, 16);
            this.pnlbckupsetsz.TabIndex = 0;
            this.pnlbckupsetsz.Visible = false;
            // 
            // lblBkpsetSizeValue
            // 
            this.lblBkpsetSizeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBkpsetSizeValue.AutoSize = true;
            this.lblBkpsetSizeValue.Location = new System.Drawing.Point(635, 1);
            this.lblBkpsetSizeValue.Name = "lblBkpsetSizeValue";
            this.lblBkpsetSizeValue.Size = new System.Drawing.Size(68, 13);
            this.lblBkpsetSizeValue.TabIndex = 1;
            this.lblBkpsetSizeValue.Text = "Calculating...";
            // 
            // lblbckstsize
            // 
            this.lblbckstsize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblbckstsize.AutoSize = true;
            this.lblbckstsize.Location = new System.Drawing.Point(494, 1);
            this.lblbckstsize.Name = "lblbckstsize";
            this.lblbckstsize.Size = new System.Drawing.Size(135, 13);
            this.lblbckstsize.TabIndex = 0;
            this.lblbckstsize.Text = "Estimated BackupSet Size:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowDrop = true;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.ColumnHeadersHeight = 22;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Path,
            this.Date,
            this.Size_Col});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.GridColor = System.Drawing.SystemColors.Window;
            this.dataGridView1.Location = new System.Drawing.Point(2, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridView1.RowHeadersVisible = false;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(226)))), ((int)(((byte)(242)))));
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowTemplate.Height = 20;
            this.dataGridView1.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(746, 275);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDown);
            this.dataGridView1.Click += new System.EventHandler(this.dataGridView1_Click);
            this.dataGridView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView1_KeyDown);
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Img";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.NullValue = "System.Drawing.Bitmap";
            this.Column1.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Column1.Visible = false;
            this.Column1.Width = 20;
            // 
            // Path
            // 
            this.Path.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Path.DataPropertyName = "Path";
            this.Path.HeaderText = "Files selected for Backup";
            this.Path.MinimumWidth = 150;
            this.Path.Name = "Path";
            this.Path.ReadOnly = true;
            this.Path.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Date
            // 
            this.Date.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Date.DataPropertyName = "Date";
            this.Date.HeaderText = "Count";
            this.Date.MinimumWidth = 100;
            this.Date.Name = "Date";
            this.Date.ReadOnly = true;
            this.Date.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Date.Width = 150;
            // 
            // Size_Col
            // 
            this.Size_Col.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Size_Col.DataPropertyName = "Size";
            this.Size_Col.HeaderText = "Size";
            this.Size_Col.MinimumWidth = 80;
            this.Size_Col.Name = "Size_Col";
            this.Size_Col.ReadOnly = true;
            this.Size_Col.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // CustomDataGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.pnlbckupsetsz);
            this.ForeColor = System.Drawing.SystemColors.Control;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "CustomDataGrid";
            this.Padding = new System.Windows.Forms.Padding(2, 0, 2, 2);
            this.Size = new System.Drawing.Size(750, 293);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.pnlbckupsetsz.ResumeLayout(false);
            this.pnlbckupsetsz.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
