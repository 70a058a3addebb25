/*
 * Prepares the main form when it loads and handles the choice between an automatic and a manual
 * run. The load handler runs a fixed sequence: it fills Globals.sFtpPassword from a local or
 * downloaded .ucp file, defines the columns and colours of every grid, creates the working folders
 * and default .ini files under Globals.commandCentralDir, works out the run mode flags, reads
 * configuration, sizes the window, and then either hides or shows the form. It also picks the TEST
 * or LIVE check file names from Globals.testMode and builds a timestamped inventory file name for
 * this machine and user once. The Auto and Manual buttons set Globals.AutoRun and hide the run
 * type panel, and only the Auto path goes on to CreateInventoryFile. Most steps catch their own
 * exceptions and pass them to GlobalLogError, so a failed step is logged and loading continues.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using Renci.SshNet;
using FluentFTP;
using System.Security.Principal;

namespace PriroNia
{
    public partial class PriroNiaMain : Form
    {
        /// <summary>
        /// Defines the columns, fixed widths and colours of all eight grids. Headers and row
        /// headers get the blue-tinted colour and cells the green-tinted one, and every row header
        /// is locked at 20 pixels. Only dataGridViewDownloads is cleared before its columns are
        /// added. The other grids have columns added to whatever they already hold, and
        /// PriroNiaMain_Load calls this once.
        /// </summary>
        public void CreateDataGrids()
        {
            GlobalBugTracer.LogPoint("CreateDataGrids()", false);

            // INVENTORY GRID #1/4

            dataGridViewDownloads.Rows.Clear();
            // Clearing rows and then columns leaves this grid empty, so its column indexes start
            // again at 0 no matter what it held before.
            dataGridViewDownloads.Columns.Clear();

            // Columns.Add takes the column Name first, which is what lookups by name use, and the
            // header text second. Each column's index follows the order of the Add calls, so ID is
            // index 0 and Other is index 14.
            dataGridViewDownloads.Columns.Add("ID", "ID");
            dataGridViewDownloads.Columns.Add("RAN", "RAN");
            dataGridViewDownloads.Columns.Add("Group", "Group");
            dataGridViewDownloads.Columns.Add("File", "File");
            dataGridViewDownloads.Columns.Add("Version", "Version");
            dataGridViewDownloads.Columns.Add("Checksum", "Checksum");
            dataGridViewDownloads.Columns.Add("Package_Date", "Package Date");
            dataGridViewDownloads.Columns.Add("Install_Date", "Install Date");
            dataGridViewDownloads.Columns.Add("Install_Type", "Install Type");
            dataGridViewDownloads.Columns.Add("Location", "Location");
            dataGridViewDownloads.Columns.Add("Launch", "Launch");
            dataGridViewDownloads.Columns.Add("Parameters", "Parameters");
            dataGridViewDownloads.Columns.Add("Force_Replace", "Force Replace");
            dataGridViewDownloads.Columns.Add("RunAs", "RunAs");
            dataGridViewDownloads.Columns.Add("Other", "Other");
            // With header visual styles on, the system theme draws the headers and ignores the
            // header BackColor set below. Turning them off lets the custom colours show.
            dataGridViewDownloads.EnableHeadersVisualStyles = false;
            dataGridViewDownloads.RowHeadersWidth = 20;
            // DisableResizing keeps the row headers at the 20 pixels just set instead of letting
            // them be dragged wider.
            dataGridViewDownloads.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            // The blue channel is highest in the header colour (222, 222, 255), and the green
            // channel is highest in the cell colour (222, 255, 222).
            dataGridViewDownloads.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewDownloads.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewDownloads.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // INVENTORY GRID #2/4

            dataGridViewInstalled.Columns.Add("ID", "ID");
            dataGridViewInstalled.Columns.Add("Location", "Location");
            dataGridViewInstalled.Columns.Add("File_Name", "File Name");
            dataGridViewInstalled.Columns.Add("Version", "Version");
            dataGridViewInstalled.Columns.Add("RunAs", "RunAs");
            dataGridViewInstalled.Columns.Add("Other", "Other");
            dataGridViewInstalled.Columns.Add("Action", "Action");
            dataGridViewInstalled.Columns.Add("Date_Ran", "Date Ran");
            // Widths are set by index, so they depend on the Add order above. Index 3 is Version
            // because it is the fourth column added. If the Adds are reordered without updating
            // these indexes, the wrong columns get resized.
            dataGridViewInstalled.Columns[0].Width = 50; // ID
            dataGridViewInstalled.Columns[3].Width = 70; // Version
            dataGridViewInstalled.Columns[4].Width = 115; // RunAs
            dataGridViewInstalled.EnableHeadersVisualStyles = false;
            dataGridViewInstalled.RowHeadersWidth = 20;
            dataGridViewInstalled.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewInstalled.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewInstalled.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewInstalled.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // DOWNLOAD & INSTALL FILES #3/4

            dataGridViewDownloadsFiles.Columns.Add("ID", "ID");
            dataGridViewDownloadsFiles.Columns.Add("DLd", "DLd");
            dataGridViewDownloadsFiles.Columns.Add("Location", "Location");
            dataGridViewDownloadsFiles.Columns.Add("File", "File");
            dataGridViewDownloadsFiles.Columns.Add("Version", "Version");
            dataGridViewDownloadsFiles.Columns.Add("Checksum", "Checksum");
            dataGridViewDownloadsFiles.Columns.Add("RPL", "RPL");
            dataGridViewDownloadsFiles.Columns.Add("Other", "Other");
            dataGridViewDownloadsFiles.Columns.Add("Action", "Action");
            dataGridViewDownloadsFiles.Columns.Add("Install_Date", "Install Date");
            // Columns not listed here, such as Location, File and Checksum, keep the default
            // DataGridView width.
            dataGridViewDownloadsFiles.Columns[0].Width = 50; // ID
            dataGridViewDownloadsFiles.Columns[1].Width = 35; // DLD Yes
            dataGridViewDownloadsFiles.Columns[4].Width = 50; // Version
            dataGridViewDownloadsFiles.Columns[6].Width = 35; // RPL
            dataGridViewDownloadsFiles.Columns[7].Width = 50; // Other
            dataGridViewDownloadsFiles.Columns[8].Width = 90; // Action
            dataGridViewDownloadsFiles.EnableHeadersVisualStyles = false;
            dataGridViewDownloadsFiles.RowHeadersWidth = 20;
            dataGridViewDownloadsFiles.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewDownloadsFiles.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewDownloadsFiles.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewDownloadsFiles.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // INVENTORY GRID #4/4

            dataGridViewCommandsRan.Columns.Add("ID", "ID");
            dataGridViewCommandsRan.Columns.Add("Group", "Group");
            dataGridViewCommandsRan.Columns.Add("File", "File");
            dataGridViewCommandsRan.Columns.Add("Command", "Command");
            dataGridViewCommandsRan.Columns.Add("RunAs", "RunAs");
            dataGridViewCommandsRan.Columns.Add("Argument", "Argument");
            dataGridViewCommandsRan.Columns.Add("Date_Ran", "Date Ran");
            // Index 6 is Date_Ran, the seventh column added. File and Argument keep the default
            // width.
            dataGridViewCommandsRan.Columns[0].Width = 50; // ID
            dataGridViewCommandsRan.Columns[1].Width = 90; // Group
            dataGridViewCommandsRan.Columns[3].Width = 90; // Command
            dataGridViewCommandsRan.Columns[4].Width = 50; // RunAs
            dataGridViewCommandsRan.Columns[6].Width = 90; // Date Ran
            dataGridViewCommandsRan.EnableHeadersVisualStyles = false;
            dataGridViewCommandsRan.RowHeadersWidth = 20;
            dataGridViewCommandsRan.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCommandsRan.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewCommandsRan.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewCommandsRan.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // COMMANDS

            dataGridViewCommands.Columns.Add("ID", "ID");
            dataGridViewCommands.Columns.Add("RAN", "Ran");
            dataGridViewCommands.Columns.Add("Group", "Group");
            dataGridViewCommands.Columns.Add("File", "File");
            dataGridViewCommands.Columns.Add("Command", "Command");
            dataGridViewCommands.Columns.Add("Argument", "Argument");
            dataGridViewCommands.Columns.Add("Working_Dir", "Working Dir");
            dataGridViewCommands.Columns.Add("RunAs", "RunAs");
            dataGridViewCommands.Columns.Add("Repeat", "Repeat");
            dataGridViewCommands.Columns.Add("Net", "Net?");
            // Ten columns are added, so index 9 is Net, the last one. Index 4 is Command and index
            // 7 is RunAs.
            dataGridViewCommands.Columns[0].Width = 50; // ID
            dataGridViewCommands.Columns[1].Width = 35; // RAN
            dataGridViewCommands.Columns[2].Width = 90; // Group
            dataGridViewCommands.Columns[4].Width = 90; // Command
            dataGridViewCommands.Columns[7].Width = 50; // RunAs
            dataGridViewCommands.Columns[8].Width = 50; // Repeat
            dataGridViewCommands.Columns[9].Width = 50; // Net
            dataGridViewCommands.EnableHeadersVisualStyles = false;
            dataGridViewCommands.RowHeadersWidth = 20;
            dataGridViewCommands.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCommands.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewCommands.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewCommands.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // INSTALLED APPLICATIONS

            dataGridViewInstalledApps.Columns.Add("Applications_Installed", "Applications Installed");
            dataGridViewInstalledApps.EnableHeadersVisualStyles = false;
            dataGridViewInstalledApps.RowHeadersWidth = 20;
            dataGridViewInstalledApps.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewInstalledApps.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewInstalledApps.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewInstalledApps.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // HARD DRIVE DETAILS

            dataGridViewHardDrives.Columns.Add("Drive", "Drive");
            dataGridViewHardDrives.Columns.Add("Type", "Type");
            dataGridViewHardDrives.Columns.Add("Format", "Format");
            dataGridViewHardDrives.Columns.Add("Total", "Total");
            dataGridViewHardDrives.Columns.Add("Available", "Available");
            dataGridViewHardDrives.Columns.Add("Label", "Label");
            // The first five columns get fixed widths by index. Label, at index 5, keeps the
            // default width.
            dataGridViewHardDrives.Columns[0].Width = 50; // Drive
            dataGridViewHardDrives.Columns[1].Width = 60; // Type
            dataGridViewHardDrives.Columns[2].Width = 50; // Format
            dataGridViewHardDrives.Columns[3].Width = 60; // Total
            dataGridViewHardDrives.Columns[4].Width = 60; // Available
            dataGridViewHardDrives.EnableHeadersVisualStyles = false;
            dataGridViewHardDrives.RowHeadersWidth = 20;
            dataGridViewHardDrives.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewHardDrives.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewHardDrives.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dataGridViewHardDrives.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);

            // APPLICATION CHANGES

            dgvAppChange.Columns.Add("Application", "Application");
            dgvAppChange.Columns.Add("Added", "Date Added");
            dgvAppChange.Columns.Add("Removed", "Date Removed");
            // Only the two date columns at indexes 1 and 2 are widened to 115 pixels. Application
            // keeps the default width.
            dgvAppChange.Columns[1].Width = 115; // Date Added
            dgvAppChange.Columns[2].Width = 115; // Date Removed
            dgvAppChange.EnableHeadersVisualStyles = false;
            dgvAppChange.RowHeadersWidth = 20;
            dgvAppChange.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dgvAppChange.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dgvAppChange.RowHeadersDefaultCellStyle.BackColor = Color.FromArgb(222, 222, 255);
            dgvAppChange.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);
        }

        /// <summary>
        /// Order matters here. LaunchType must set flagSilent and AutoRun before the check that
        /// hides or shows the form. BuildDirectoryStructure writes the default .ini files before
        /// ReadConfigUtils and ReadConfigGlobalVars run. The inventory name is built only after
        /// commandCentralDir has been used to create the Inventory folder.
        /// </summary>
        private void PriroNiaMain_Load(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("START FORM LOAD", false);

            #region LOAD

            GlobalBugTracer.LogPoint("SetAppPW", false);

            SetAppPW();

            // This call is not inside a try. If it throws, the exception leaves this handler and
            // none of the later steps run.
            GetsFTPInfo();

            GlobalBugTracer.LogPoint("CreateDataGrids", false);
            CreateDataGrids();

            lblVersion.Text = "Version: " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
            lblVersion2.Text = "Version: " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();

            lblRunAsFile.Text = string.Empty;

            GlobalBugTracer.LogPoint("BuildDirectoryStructure", false);
            BuildDirectoryStructure();

            GlobalBugTracer.LogPoint("LaunchType", false);
            // A scheduled-task launch becomes silent only inside LaunchType, so it must run before
            // the flagSilent check further down.
            LaunchType();

            GlobalBugTracer.LogPoint("StartTimer", false);
            StartTimer();

            GlobalBugTracer.LogPoint("ReadConfigUtils", false);
            ReadConfigUtils();

            GlobalBugTracer.LogPoint("ReadConfigGlobalVars", false);
            ReadConfigGlobalVars();

            GlobalBugTracer.LogPoint("Displaynotify", false);
            Displaynotify();

            GlobalBugTracer.LogPoint("SetInitAppEnv", false);
            SetInitAppEnv();

            GlobalBugTracer.LogPoint("RUN TYPE REGION", false);

            // The form is hidden for silent or scheduled launches, or whenever
            // showControlManagerApp is false. setEnvAsUser is called only on this hidden path.
            if (Globals.flagSilent || Globals.flagScheduledTask || !Globals.showControlManagerApp)
            {
                setEnvAsUser();
                ShowAndHideApp.App2Hide(this);
            }
            else
            {
                showControlManagerApp();
            }

            // Only the file names are chosen here, as a TEST pair or a LIVE pair, and later code
            // reads them from Globals.
            if (Globals.testMode)
            {
                Globals.ftpCheckFile = "FTPCheck-TEST.ini";
                Globals.commandsCheckFile = "FTPCheck-Commands-TEST.ini";
            }
            else
            {
                Globals.ftpCheckFile = "FTPCheck-LIVE.ini";
                Globals.commandsCheckFile = "FTPCheck-Commands-LIVE.ini";
            }

            GlobalBugTracer.LogPoint("GetSystemInfo.GetSystemInformation", false);
            GetSystemInfo.GetSystemInformation();
            GlobalBugTracer.LogPoint("LoadInfo", false);
            LoadInfo();

            // The inventory file name is set once here while loading, so later threads reuse the same name

            GlobalBugTracer.LogPoint("SET INVENTORY FILE VARIABLE INFO", false);
            try
            {
                string strTempComputer = SystemInformation.ComputerName, strTempIdentity = WindowsIdentity.GetCurrent().Name, strTimeStamp = DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss");
                Globals.inventoryFile = strTempComputer + "_" + strTempIdentity + "_" + strTimeStamp + ".txt";
                Globals.inventoryFile = Globals.inventoryFile.Replace(@"\", "-");
                // Both paths point into the Inventory folder that BuildDirectoryStructure created
                // earlier in this load.
                Globals.inventoryFilePath = Globals.commandCentralDir + @"\Inventory\" + Globals.inventoryFile;
                Globals.inventoryFilePathRoot = Globals.commandCentralDir + @"\Inventory\";
            }
            catch (Exception ex)
            {
                // On failure, the error is logged and the inventory globals keep whatever values
                // they had before.
                GlobalLogError.LogTheError("1 - Create Globals", ex, true);
            }

            // Makes sure title banner and buttons are always on top
            btnClose.BringToFront();
            // BringToFront only changes the drawing order among the controls that share a parent.
            // The buttons stay above the banner only while they share its parent.
            btnMinimize.BringToFront();

            #endregion

            GlobalBugTracer.LogPoint("END FORM LOAD", false);
        }

        // FTP Variables

        private void GetsFTPInfo()
        {
            #region TEST FTP
            
            // If the local .ucp file exists it is read directly. Otherwise a download is tried
            // first and the file is checked again.
            if (File.Exists(Globals.commandCentralDir + @"\ini\UCC2.ucp"))
            {
                // The lines are joined with no separators, so the character positions used below
                // count only line content and skip line breaks.
                string[] ftpFilearr = File.ReadAllLines(Globals.commandCentralDir + @"\ini\UCC2.ucp");
                string strFtpFile = string.Empty;
                foreach (string strFtpFileLines in ftpFilearr)
                {
                    strFtpFile += strFtpFileLines;
                }
                // Takes 18 single characters at fixed positions in the joined text. The highest
                // position is 19966, so the text needs at least 19967 characters, otherwise
                // Substring throws ArgumentOutOfRangeException, which nothing in this method
                // catches.
                var TestpasswordTempSignature = strFtpFile.Substring(33, 1) + strFtpFile.Substring(1338, 1) + strFtpFile.Substring(2167, 1) + strFtpFile.Substring(3096, 1) + strFtpFile.Substring(4237, 1) + strFtpFile.Substring(5278, 1) + strFtpFile.Substring(6395, 1) + strFtpFile.Substring(7488, 1) + strFtpFile.Substring(8109, 1) + strFtpFile.Substring(9566, 1) + strFtpFile.Substring(9731, 1) + strFtpFile.Substring(11036, 1) + strFtpFile.Substring(11865, 1) + strFtpFile.Substring(12926, 1) + strFtpFile.Substring(15131, 1) + strFtpFile.Substring(17500, 1) + strFtpFile.Substring(18873, 1) + strFtpFile.Substring(19966, 1);

                Globals.sFtpPassword = TestpasswordTempSignature;
            }
            else
            {
                #region DOWNLOAD FTP INFO

                try
                {
                    // The download target is the ini folder, and any exception from it is
                    // swallowed by the empty catch below.
                    WebGet.GetFileFromWeb("UCC2.ucp", Globals.commandCentralDir + @"\ini\");
                }
                // Empty catch because we tried to download a file that may not exist, and we do want this to sliently pass
                catch { }

                // Blocks the calling thread, which during load is the UI thread, for five seconds
                // whether or not the download worked. Only then is the file checked again.
                System.Threading.Thread.Sleep(5000);

                #endregion

                // If the file is still missing after the wait, Globals.sFtpPassword is left
                // unchanged.
                if (File.Exists(Globals.commandCentralDir + @"\ini\UCC2.ucp"))
                {
                    // This repeats the read and the character positions from the branch above. A
                    // change to the positions has to be made in both places or the two paths will
                    // give different values.
                    string[] ftpFilearr = File.ReadAllLines(Globals.commandCentralDir + @"\ini\UCC2.ucp");
                    string strFtpFile = string.Empty;
                    foreach (string strFtpFileLines in ftpFilearr)
                    {
                        strFtpFile += strFtpFileLines;
                    }
                    // Uses the same positions and the same minimum length of 19967 characters as
                    // the local-file branch.
                    var TestpasswordTempSignature = strFtpFile.Substring(33, 1) + strFtpFile.Substring(1338, 1) + strFtpFile.Substring(2167, 1) + strFtpFile.Substring(3096, 1) + strFtpFile.Substring(4237, 1) + strFtpFile.Substring(5278, 1) + strFtpFile.Substring(6395, 1) + strFtpFile.Substring(7488, 1) + strFtpFile.Substring(8109, 1) + strFtpFile.Substring(9566, 1) + strFtpFile.Substring(9731, 1) + strFtpFile.Substring(11036, 1) + strFtpFile.Substring(11865, 1) + strFtpFile.Substring(12926, 1) + strFtpFile.Substring(15131, 1) + strFtpFile.Substring(17500, 1) + strFtpFile.Substring(18873, 1) + strFtpFile.Substring(19966, 1);

                    Globals.sFtpPassword = TestpasswordTempSignature;
                }
            }

            #endregion

            #region LIVE FTP
            try
            {
                // UCC.ucp is only downloaded when it is missing. Nothing in this method reads it.
                if (!File.Exists(Globals.commandCentralDir + @"\ini\UCC.ucp"))
                {
                    WebGet.GetFileFromWeb("UCC.ucp", Globals.commandCentralDir + @"\ini\");
                }
            }
            // Empty catch because we tried to download a file that may not exist, and we do want this to sliently pass
            catch { }

            #endregion
        }

        /// <summary>
        /// Creates each working folder only if it is missing, then writes default
        /// Config-Global-Vars.ini and Config-Utils.ini files only if they do not exist yet.
        /// Existing folders and edited config files are left as they are.
        /// </summary>
        private void BuildDirectoryStructure()
        {
            GlobalBugTracer.LogPoint("BuildDirectoryStructure()", false);

            try
            {
                // CreateDirectory also creates any missing parent folders, so commandCentralDir
                // itself gets created by the first call if needed.
                if (!Directory.Exists(Globals.commandCentralDir + @"\ini"))        // /ini
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\ini");
                }
                if (!Directory.Exists(Globals.commandCentralDir + @"\Inventory"))        // /Inventory
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\Inventory");
                }
                if (!Directory.Exists(Globals.commandCentralDir + @"\Logs"))
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\Logs");
                }
                if (!Directory.Exists(Globals.commandCentralDir + @"\TempDownloads"))
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\TempDownloads");
                }
                if (!Directory.Exists(Globals.commandCentralDir + @"\UploadQueue"))
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\UploadQueue");
                }
                if (!Directory.Exists(Globals.commandCentralDir + @"\Removed"))
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\Removed");
                }
                if (!Directory.Exists(Globals.commandCentralDir + @"\Updates"))
                {
                    System.IO.Directory.CreateDirectory(Globals.commandCentralDir + @"\Updates");
                }
                // This folder is a fixed absolute path on C:, not under commandCentralDir.
                if (!Directory.Exists(@"C:\TorriTia_NS\Upload"))
                {
                    System.IO.Directory.CreateDirectory(@"C:\TorriTia_NS\Upload");
                }
            }
            catch (Exception ex)
            {
                // One try covers every folder, so a failure skips the folders after it in the
                // list. The two config sections below still run because they have their own try
                // blocks.
                GlobalLogError.LogTheError("BuildDirectoryStructure - Build Directories", ex, true);
            }

            #region CONFIG GLOBAL VARS

            try
            {
                GlobalBugTracer.LogPoint(@"Globals.commandCentralDir + @""\ini\Config-Global-Vars.ini""", false);

                // The file is written only when it is absent, so a file that already exists is
                // never overwritten.
                if (!File.Exists(Globals.commandCentralDir + @"\ini\Config-Global-Vars.ini"))
                {
                    // Lines starting with "---" label the fields for the entries that follow. Each
                    // entry is a section tag, then "===[name]===", then comma-separated values
                    // with empty values left between commas, and it ends with User or Admin.
                    string strData = "---[APPS][RUN][APPNAME][APPEXE][ARGUMENT][WORKINGDIR]" + Environment.NewLine
                        + @"[APPS][RUN]===[Remote Support]===C:\TorriTia_NS\APPS\TorriTia Help.exe,,,User" + Environment.NewLine
                        + @"[APPS][RUN]===[TorriTia Backup]===C:\Program Files (x86)\UltraTechBackupSecurityWindows\id_win.exe,,,User" + Environment.NewLine
                        + @"[APPS][RUN]===[ZyWALL SecuExtender VPN]===C:\Program Files (x86)\Zyxel\ZyWALL SecuExtender\SecuExtender.exe,,C:\Program Files (x86)\Zyxel\ZyWALL SecuExtender\,User" + Environment.NewLine
                        + @"[APPS][RUN]===[Remote Desktop #1]===C:\Windows\System32\mstsc.exe,/v:192.168.1.64,,User" + Environment.NewLine
                        + @"[APPS][RUN]===[Remote Desktop #2]===C:\Windows\System32\mstsc.exe,/v:192.168.1.65,,User" + Environment.NewLine
                        + @"[APPS][RUN]===[HeavyBid]===C:\HeavyBidWS\BIN\HEAVYBID.exe,HEAVYMULT,C:\HeavyBidWS\BIN\,User" + Environment.NewLine
                        + @"[APPS][RUN]===[HeavyJob]===C:\HeavyJobWS\Bin\HEAVYJOB.exe,MANAGER,C:\HEAVYJOBWS\Bin\,User" + Environment.NewLine
                        + @"[APPS][RUN]===[ComputerEase]===C:\LocalComputerEase\mainmenu.exe,,C:\LocalComputerEase,User" + Environment.NewLine
                        + @"[APPS][RUN]===[Adaxes Password Manager]===https://mail.corp.example/Adaxes,,,User" + Environment.NewLine
                        + "---[APPS][INSTALLS][APP][MAP][DIR][EXE]" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[TorriTia Backup]===C:\,TorriTia_NS\APPS\,IDRIVE756C747261.exe,User" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[ZyWALL SecuExtender VPN]===C:\,TorriTia_NS\APPS\,SecuExtenderSetup.exe,User" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[Adaxes Password Manager]===C:\,TorriTia_NS\APPS\,AdaxesSelfServiceClient.msi,User" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[HeavyBid]===net use m: \\apps-server.ad.corp.example\HeavyBid,,wsinst.msi,Admin" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[HeavyJob]===net use n: \\apps-server.ad.corp.example\HeavyJob,,wsinst.msi,Admin" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[ComputerEase]===net use i: \\apps-server.ad.corp.example\Accounting-APPS$,ComputerEase\,netinsta.exe,Admin" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[BitDefender]===C:\,TorriTia_NS\APPS\,setupdownloader_[aHR0cHM6Ly9jbG91ZC1lY3MuZ3Jhdml0eXpvbmUuYml0ZGVmZW5kZXIuY29tL1BhY2thZ2VzL0JTVFdJTi8wL2NWeWRHeS9pbnN0YWxsZXIueG1sP2xhbmc9ZW4tVVM=].exe,User" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[Google Chrome]===C:\,TorriTia_NS\APPS\,ChromeSetup.exe,User" + Environment.NewLine
                        + @"[APPS][INSTALLS]===[CMD]===C:\,Windows\System32\,cmd.exe,User";

                    // AppendText creates the file because the check above found it missing.
                    // WriteLine adds one line break after the last entry.
                    using (StreamWriter consigFile2 = File.AppendText(Globals.commandCentralDir + @"\ini\Config-Global-Vars.ini"))
                    {
                        consigFile2.WriteLine(strData);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError(@"BuildDirectoryStructure - Build Config-Global-Vars.ini", ex, true);
            }

            #endregion

            #region CONFIG UTILS

            try
            {
                GlobalBugTracer.LogPoint(@"Create Initial ""\ini\Config-Utils.ini"" File", false);

                // As with the global vars file, the three default lines are written only when the
                // file does not exist yet.
                if (!File.Exists(Globals.commandCentralDir + @"\ini\Config-Utils.ini"))
                {
                    string strData = "[inventory]Friday:02:22:PM" + Environment.NewLine + "[commands]4:00" + Environment.NewLine + "[commandsRepeat]2:0";

                    // Each default line is a bracketed key followed by its value, and the code
                    // that reads this file decides how the values are parsed.
                    using (StreamWriter consigFile2 = File.AppendText(Globals.commandCentralDir + @"\ini\Config-Utils.ini"))
                    {
                        consigFile2.WriteLine(strData);
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError(@"BuildDirectoryStructure - Build Config-Global-Vars.ini", ex, true);
            }
            #endregion
        }

        /// <summary>
        /// Only ever sets flags to true and never clears them. Example: flagScheduledTask true
        /// makes flagSilent and AutoRun true, and then the second check sees flagSilent and sets
        /// AutoRun true again. A run with only flagAuto set gets AutoRun true but stays visible.
        /// </summary>
        private void LaunchType()
        {
            GlobalBugTracer.LogPoint("LaunchType()", false);

            try
            {
                if (Globals.flagScheduledTask)
                {
                    Globals.flagSilent = true;
                    Globals.AutoRun = true;
                }
                if ((Globals.flagSilent) || (Globals.flagAuto))
                {
                    Globals.AutoRun = true;
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("2 - Launch Type", ex, true);
            }
        }

        private void btnAuto_Click(object sender, EventArgs e)
        {
            codeAuto();
        }

        /// <summary>
        /// Both branches set AutoRun and hide the run type panel. Only a visible run also shows the
        /// please-wait panel. Refresh repaints the form before CreateInventoryFile starts. That
        /// call is outside the try, so it runs even if the panel steps throw.
        /// </summary>
        private void codeAuto()
        {
            GlobalBugTracer.LogPoint("codeAuto()", false);

            try
            {
                if (!Globals.flagSilent)
                {
                    Globals.AutoRun = true;
                    pnlRunType.Visible = false;
                    this.Refresh();
                    pnlPleaseWait.Visible = true;
                }
                else
                {
                    Globals.AutoRun = true;
                    pnlRunType.Visible = false;
                    this.Refresh();
                }
            }
            catch (Exception ex)
            {
                // Logging here does not stop the method, and execution still reaches
                // CreateInventoryFile.
                GlobalLogError.LogTheError("6 - Code Auto", ex, true);
            }

            // Auto: the inventory is created and, with AutoRun, sent.
            CreateInventoryFile();
        }

        private void btnManual_Click(object sender, EventArgs e)
        {
            codeManual();
        }

        /// <summary>
        /// Sets AutoRun to false and hides the run type panel. Unlike codeAuto it creates no
        /// inventory file and shows no please-wait panel.
        /// </summary>
        private void codeManual()
        {
            GlobalBugTracer.LogPoint("codeManual()", false);

            try
            {
                Globals.AutoRun = false;
                pnlRunType.Visible = false;
                this.Refresh();
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("7 - codeManual", ex, true);
            }
        }

        /// <summary>
        /// Sets a fixed window and tab size, then places the minimize and close buttons. With the
        /// branding banner they sit 12 pixels lower and 7 pixels further left, for example 889
        /// becomes 882. In both layouts the buttons stay 67 pixels apart.
        /// </summary>
        private void SetInitAppEnv()
        {
            GlobalBugTracer.LogPoint("SetInitAppEnv()", false);

            Size = new Size(1059, 620);
            tabControl1.Size = new Size(1039, 577);

            if (Globals.showBrandingBanner)
            {
                btnMinimize.Location = new Point(882, 12);
                btnClose.Location = new Point(949, 12);
            }
            else
            {
                btnMinimize.Location = new Point(889, 0);
                btnClose.Location = new Point(956, 0);
            }

            // METHODS USED THROUGHOUT UTILITY
            SetPanels();

            // setTransparentLabels runs last, after SetPanels has finished with the panels.
            setTransparentLabels();
        }


        /// <summary>
        /// A WinForms label with a Transparent back colour shows only its parent's background.
        /// Moving each label into its picture box lets the picture show through behind the text.
        /// After the move, the label's Location is measured from the picture box instead of the
        /// form.
        /// </summary>
        private void setTransparentLabels()
        {
            GlobalBugTracer.LogPoint("setTransparentLabels()", false);

            lblITUtilMessage.Parent = picITUtilMessage;
            lblITUtilMessage.BackColor = Color.Transparent;

            lblAppStartErrorMessage.Parent = picAppStartErrorMessage;
            lblAppStartErrorMessage.BackColor = Color.Transparent;

            lblAppInstallErrorMessage.Parent = picAppInstallErrorMessage;
            lblAppInstallErrorMessage.BackColor = Color.Transparent;
        }
    }
}
