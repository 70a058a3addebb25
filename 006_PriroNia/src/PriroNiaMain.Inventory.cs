/*
 * Collects a machine inventory into the form, tracks installed software over time, writes the
 * inventory to a timestamped text file, uploads it, and launches helper apps and installers.
 * LoadInfo fills the text boxes, the drive grid and the IP list. LoadAppsInfo seeds the
 * software-change grid either from the registry Uninstall key or from AppInfo.ini, whose lines
 * hold name, installed time and removed time separated by commas. UpdateInstalledApps later
 * compares that grid with a fresh registry scan, stamps removals and additions, rewrites
 * AppInfo.ini and recolours the rows. CreateInventoryFile reads the controls back into a file and,
 * under AutoRun, hands straight to codeSEND, which blocks on a shared upload counter in Globals;
 * processInventoryDirectory parses earlier file dates to decide whether codeAuto runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;

namespace PriroNia
{
    public partial class PriroNiaMain
    {
        /// <summary>
        /// Icon clicks forward to the matching button handler so both controls share one code path;
        /// every icon handler below follows the same pattern.
        /// </summary>
        private void iconStartHeavyJob_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartHeavyJob_Click(object sender, EventArgs e)");
            btnStartHeavyJob_Click(sender, e);
        }
        private void btnStartComputerEase_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartComputerEase_Click(object sender, EventArgs e)");
            // Launches the app with the fixed argument cmpy=1 and its configured working folder;
            // the three boolean flags go to LaunchAppProcess as they stand.
            LaunchAppProcess(Globals.ComputerEaseAppexe, "ComputerEase", true, "cmpy=1", Globals.ComputerEaseAppwd, false, false);
        }
        private void iconStartComputerEase_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartComputerEase_Click(object sender, EventArgs e)");
            btnStartComputerEase_Click(sender, e);
        }
        private void btnStartPasswordManager_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnStartPasswordManager_Click(object sender, EventArgs e)");
            // Unlike the launcher above, this passes empty argument and working-folder strings.
            LaunchAppProcess(Globals.PasswordManagerAppexe, "Password Manager", true, "", "", false, true);
        }
        private void iconStartPasswordManager_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconStartPasswordManager_Click(object sender, EventArgs e)");
            btnStartPasswordManager_Click(sender, e);
        }
        private void btnAppStartErrorOK_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnAppStartErrorOK_Click(object sender, EventArgs e)");
            // Hides the app-start error panel and clears its text so a later failure does not show
            // stale text.
            pnlAppStartErrorMessage.Visible = false;
            lblAppStartErrorMessage.Text = string.Empty;
        }
        /// <summary>
        /// Fills the controls that CreateInventoryFile later reads back, so it must run before a
        /// file is created. Drives, apps and IPs each have their own try, so a failure in one is
        /// logged without stopping the others.
        /// </summary>
        private void LoadInfo()
        {
            GlobalBugTracer.LogPoint("LoadInfo()");
            GlobalBugTracer.LogPoint("Inventory - ");
            txt_UserName.Text = GetSystemInfo.myUserName;
            txt_MachineName.Text = GetSystemInfo.myMachineName;
            // When the serial file exists it supplies both serial and model; otherwise only the
            // serial comes from GetSystemInfo and txt_Model keeps whatever text it already had.
            if (File.Exists(@"C:\TorriTia_NS\Info\serial.txt"))
            {
                string[] serialLines = File.ReadAllLines(@"C:\TorriTia_NS\Info\serial.txt");
                for (int x = 0; x < serialLines.Length; x++)
                {
                    // The prefix test uses a lowercased copy, so "Serial: " and "SERIAL: " both
                    // match, but Substring works on the original line and keeps the value's case;
                    // 8 and 7 are the lengths of the two prefixes.
                    if (serialLines[x].ToString().ToLower().StartsWith("serial: ", StringComparison.Ordinal))
                    {
                        txt_SerialNumber.Text = serialLines[x].Substring(8);
                    }
                    if (serialLines[x].ToString().ToLower().StartsWith("model: ", StringComparison.Ordinal))
                    {
                        txt_Model.Text = serialLines[x].Substring(7);
                    }
                }
            }
            else
            {
                txt_SerialNumber.Text = GetSystemInfo.mySerialNumber;
            }
            txt_WindowsName.Text = GetSystemInfo.myWindowsName;
            txt_WindowsVersion.Text = GetSystemInfo.myWindowsVersion;
            txt_Memory.Text = GetSystemInfo.myMemory;
            try
            {
                // A grid that already holds rows from an earlier load is cleared first so drives
                // are not listed twice.
                if (this.dataGridViewHardDrives.Rows.Count != 0)
                {
                    dGV_Call("HARDDRIVES", "CLEAR", null);
                    dGV_Call("HARDDRIVES", "SET");
                    this.Refresh();
                }
                dGV_Call("HARDDRIVES", "CREATE");
                foreach (DriveInfo p in GetSystemInfo.myDrives)
                {
                    // Bytes are divided by 1073741824 (2^30) and rounded to whole GB; for example
                    // 500107862016 free bytes gives 465.76, which rounds to 466 and shows as "466
                    // GB".
                    decimal test = Math.Round((Convert.ToDecimal(p.TotalFreeSpace.ToString()) / 1073741824), 0);
                    string myDeviceTotalFreeSpace = test.ToString("## GB");
                    // The "##" format prints no digits for zero and leaves " GB", so that case is
                    // replaced with an explicit "0 GB"; total size gets the same treatment below.
                    if (myDeviceTotalFreeSpace == " GB") { myDeviceTotalFreeSpace = "0 GB"; }
                    decimal test2 = Math.Round((Convert.ToDecimal(p.TotalSize.ToString()) / 1073741824), 0);
                    string myDeviceTotalSize = test2.ToString("## GB");
                    if (myDeviceTotalSize == " GB") { myDeviceTotalSize = "0 GB"; }
                    // The cell order must match the columns set up by the CREATE call: name, type,
                    // format, total size, free space, label. On a drive that is not ready,
                    // DriveFormat and VolumeLabel throw. Control then jumps to the catch, so later
                    // drives are not listed and SET is not reached.
                    string[] processDrives = { p.Name, p.DriveType.ToString(), p.DriveFormat, myDeviceTotalSize, myDeviceTotalFreeSpace, p.VolumeLabel };
                    dGV_Call("HARDDRIVES", "ADD", processDrives);
                    GlobalBugTracer.LogPoint("Inventory - dGV_Call(\"HARDDRIVES\", \"ADD\", processDrives)");
                }
                dGV_Call("HARDDRIVES", "SET");
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("Error Getting Hard Drive Info", exception);
            }
            try
            {
                // App-list failures are logged on their own so the IP list below still loads.
                LoadAppsInfo();
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("13 - GET Installed Apps", exception);
            }
            try
            {
                list_IP.Items.Clear();
                // After this block the list holds at least one entry, either real addresses or the
                // placeholder text. The newline trimming in CreateInventoryFile relies on that.
                if (GetSystemInfo.myIPList.Count != 0)
                {
                    foreach (string newIP in GetSystemInfo.myIPList)
                    {
                        list_IP.Items.Add(newIP.ToString());
                    }
                }
                else
                {
                    list_IP.Items.Add("NO IP FOUND");
                }
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("", exception);
            }
            txt_ExternalIP.Text = GetSystemInfo.myExternalIP;
        }
        /// <summary>
        /// Fills the software-change grid, whose three columns are app name, installed time and
        /// removed time (empty while still installed). With no AppInfo.ini, it seeds the grid from
        /// the registry and creates the file. Otherwise it loads the file as it stands and leaves
        /// change detection to UpdateInstalledApps.
        /// </summary>
        private void LoadAppsInfo()
        {
            // Check Local Apps 

            if (!File.Exists(Globals.commandCentralDir + @"\ini\AppInfo.ini"))
            {
                dGV_Call("APPCHANGE", "CLEAR", null);
                dGV_Call("APPCHANGE", "CREATE", null);
                string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                // Opens the Uninstall key under HKEY_LOCAL_MACHINE; only subkeys that carry a
                // DisplayName value become rows.
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(uninstallKey))
                {
                    foreach (string subkeyName in key.GetSubKeyNames())
                    {
                        using (Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(subkeyName))
                        {
                            if (subKey.GetValue("DisplayName") != null)
                            {
                                // The countdown leaves the grid's last row out of the comparison:
                                // with 3 rows, i becomes 2, 1 and 0, so only the first two rows
                                // are checked. The same countdown guard appears in the grid loops
                                // below.
                                var i = dgvAppChange.Rows.Count;
                                bool DGV_Found = false;
                                foreach (DataGridViewRow row in dgvAppChange.Rows)
                                {
                                    i--;
                                    if (i > 0)
                                    {
                                        // Commas in the display name become dashes before
                                        // comparing and storing, because AppInfo.ini and the ADD
                                        // arrays are comma-separated. A name listed under several
                                        // subkeys is added only once.
                                        if (row.Cells[0].Value.ToString() == subKey.GetValue("DisplayName").ToString().Replace(",", "-"))
                                        {
                                            DGV_Found = true;
                                        }
                                    }
                                }
                                if (!DGV_Found)
                                {
                                    string DGV_Row = subKey.GetValue("DisplayName").ToString().Replace(",", "-");
                                    GlobalBugTracer.LogPoint("Inventory - dGV_Call(\"APPCHANGE\", \"ADD\", DGV_Row)");
                                    // The trailing comma makes Split return three fields: name,
                                    // timestamp and an empty removed date, matching the grid's
                                    // columns.
                                    string[] apps = (DGV_Row + "," + DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss") + ",").ToString().Split(',');
                                    dGV_Call("APPCHANGE", "ADD", apps);
                                    // Each new app is appended to AppInfo.ini straight away, so
                                    // the first added row creates the file and the file grows in
                                    // step with the grid.
                                    using (StreamWriter sw = File.AppendText(Globals.commandCentralDir + @"\ini\AppInfo.ini"))
                                    {
                                        sw.WriteLine(DGV_Row + "," + DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss") + ",");
                                    }

                                }
                            }
                        }
                    }
                }
                dGV_Call("APPCHANGE", "SET", null);

            }
            else
            {
                // Loading from the file leaves the grid exactly as recorded; nothing is compared
                // with the registry here.
                string[] line = File.ReadAllLines(Globals.commandCentralDir + @"\ini\AppInfo.ini");
                foreach (string row in line)
                {
                    string[] textSplit = row.ToString().Split(',');
                    string[] textTrim = new string[textSplit.Length];
                    for (int i = 0; i < textSplit.Length; i++)
                    {
                        textTrim[i] = textSplit[i].Trim();
                    }
                    // Lines whose first field is blank or whitespace, such as an empty trailing
                    // line, are skipped; the untrimmed line is what gets split into cells.
                    if (textTrim[0].ToString() != "")
                    {
                        string[] apps = row.ToString().Split(",");
                        dGV_Call("APPCHANGE", "ADD", apps);
                    }

                }
                dGV_Call("APPCHANGE", "SET", null);
            }
            dGV_Call("APPCHANGE", "SET", null);
            ColorInstalledSoftwareGrid();
        }
        /// <summary>
        /// Order matters here. The removal check rebuilds the installed-apps grid that the addition
        /// check reads, and the file is rewritten only after both have stamped their changes.
        /// </summary>
        private void UpdateInstalledApps()
        {
            UpdateInstalledAppsCheckForRemoved();
            UpdateInstalledAppsCheckForAdded();
            UpdateInstalledAppsFile();
            ColorInstalledSoftwareGrid();
            dGV_Call("APPCHANGE", "SET", null);
        }
        /// <summary>
        /// Rebuilds dataGridViewInstalledApps from the current registry, then stamps a removed date
        /// on each open software-change row whose name is no longer installed.
        /// </summary>
        private void UpdateInstalledAppsCheckForRemoved()
        {
            dGV_Call("INSTALLEDAPPS", "CLEAR", null);
            dGV_Call("INSTALLEDAPPS", "CREATE", null);
            string uninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(uninstallKey))
            {
                foreach (string subkeyName in key.GetSubKeyNames())
                {
                    using (Microsoft.Win32.RegistryKey subKey = key.OpenSubKey(subkeyName))
                    {
                        if (subKey.GetValue("DisplayName") != null)
                        {
                            var i = dataGridViewInstalledApps.Rows.Count;
                            bool dataGridViewInstalledAppsDGV_Found = false;
                            foreach (DataGridViewRow row in dataGridViewInstalledApps.Rows)
                            {
                                i--;
                                if (i > 0)
                                {
                                    if (row.Cells[0].Value.ToString() == subKey.GetValue("DisplayName").ToString().Replace(",", "-"))
                                    {
                                        dataGridViewInstalledAppsDGV_Found = true;
                                    }
                                }
                            }
                            if (!dataGridViewInstalledAppsDGV_Found)
                            {
                                // Replace has already removed every comma, so Split yields a
                                // one-element array holding just the name.
                                string[] apps = subKey.GetValue("DisplayName").ToString().Replace(",", "-").Split(',');
                                dGV_Call("INSTALLEDAPPS", "ADD", apps);
                                GlobalBugTracer.LogPoint("Inventory - dGV_Call(\"INSTALLEDAPPS\", \"ADD\", DGV_Row)");
                            }
                        }
                    }
                }
                dGV_Call("INSTALLEDAPPS", "SET", null);
            }
            // In the second pass, an open row (empty removed date) that is missing from the fresh
            // installed list gets the current time as its removed date, which later colours it
            // red.
            var x = dgvAppChange.Rows.Count;
            // Check AppChanges Grid to see if an app has been removed
            // If it been removed update the AppChanges Grid and file
            foreach (DataGridViewRow rowAppChange in dgvAppChange.Rows)
            {
                // Check for rows that have not been removed
                if (rowAppChange.Cells[2].Value == "")
                {
                    x--;
                    if (x > 0)
                    {
                        bool dataGridViewInstalledAppsDGV_Found = false;
                        var z = dataGridViewInstalledApps.Rows.Count;
                        foreach (DataGridViewRow rowInstalledDataGrid in dataGridViewInstalledApps.Rows)
                        {
                            z--;
                            if (z > 0)
                            {
                                if (rowAppChange.Cells[0].Value.ToString() == rowInstalledDataGrid.Cells[0].Value.ToString())
                                {
                                    dataGridViewInstalledAppsDGV_Found = true;
                                }
                            }
                        }
                        if (!dataGridViewInstalledAppsDGV_Found)
                        {
                            rowAppChange.Cells[2].Value = DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss");

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a software-change row for every installed app that has no open row. An app that was
        /// removed and later reinstalled therefore gets a second row with a new installed time,
        /// while the old row keeps its removed date.
        /// </summary>
        private void UpdateInstalledAppsCheckForAdded()
        {
            var x = dataGridViewInstalledApps.Rows.Count;
            // Check the Installed Apps for any installed apps
            // If an app is installed, check the AppChanges Grid to see if it is there
            // If it is not, it needs to be added.
            foreach (DataGridViewRow rowInstalled in dataGridViewInstalledApps.Rows)
            {
                x--;
                if (x > 0)
                {
                    bool dgvAppChangeDGV_Found = false;
                    var i = dgvAppChange.Rows.Count;
                    foreach (DataGridViewRow rowAppChange in dgvAppChange.Rows)
                    {
                        i--;
                        if (i > 0)
                        {
                            if (rowInstalled.Cells[0].Value.ToString() == rowAppChange.Cells[0].Value.ToString())
                            {
                                // Only open rows count as a match, so a row that already has a
                                // removed date does not stop a new row from being added.
                                if (rowAppChange.Cells[2].Value.ToString() == "")   // Check for rows that have not been removed
                                {
                                    dgvAppChangeDGV_Found = true;
                                }
                            }
                        }
                    }
                    if (!dgvAppChangeDGV_Found)
                    {
                        string[] rowAppInfo = (rowInstalled.Cells[0].Value.ToString() + "," + DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss") + ",").ToString().Split(',');
                        dGV_Call("APPCHANGE", "ADD", rowAppInfo);
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites AppInfo.ini from the grid: the old file is deleted and each row with a name is
        /// written as name,installed,removed. If the delete fails, the error is swallowed, the file
        /// still exists, and the check below skips the rewrite, so the old contents stay.
        /// </summary>
        private void UpdateInstalledAppsFile()
        {
            if (File.Exists(Globals.commandCentralDir + @"\ini\AppInfo.ini"))
            {
                try
                {
                    File.Delete(Globals.commandCentralDir + @"\ini\AppInfo.ini");
                }
                catch
                {
                }
            }
            if (!File.Exists(Globals.commandCentralDir + @"\ini\AppInfo.ini"))
            {
                var x = dgvAppChange.Rows.Count;
                foreach (DataGridViewRow row in dgvAppChange.Rows)
                {
                    x--;
                    // The file is opened in append mode once per row; a row whose name cell is
                    // null writes nothing.
                    using (StreamWriter sw = File.AppendText(Globals.commandCentralDir + @"\ini\AppInfo.ini"))
                    {
                        if (row.Cells[0].Value != null)
                        {
                            sw.WriteLine(row.Cells[0].Value.ToString() + "," + row.Cells[1].Value.ToString() + "," + row.Cells[2].Value.ToString());
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Colours each software-change row by its removed date: rows with a date get a light red
        /// background and open rows a light green one.
        /// </summary>
        private void ColorInstalledSoftwareGrid()
        {
            {
                // Starting from Count - 1 and decrementing before the test skips the last row:
                // with 3 rows, x becomes 1, 0 and -1.
                var x = dgvAppChange.Rows.Count - 1;
                foreach (DataGridViewRow row in dgvAppChange.Rows)
                {
                    x--;
                    if (x >= 0)
                    {
                        if (row.Cells[2].Value.ToString().ToLower() != "")
                        {
                            row.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(255, 222, 222);
                        }
                        else
                        {
                            row.DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(222, 255, 222);
                        }
                    }
                }
            }
        }
        #region btnCreateInventoryFile_Click
        private void btnCreateInventoryFile_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnCreateInventoryFile_Click(object sender, EventArgs e)");
            CreateInventoryFile();
        }
        /// <summary>
        /// Builds the inventory text file from the controls filled by LoadInfo and from the
        /// software-change grid, then readies or starts the upload.
        /// </summary>
        private void CreateInventoryFile()
        {
            GlobalBugTracer.LogPoint("CreateInventoryFile()");
            // The file below is built from the form's controls, not read directly from
            // GetSystemInfo.
            GetSystemInfo.GetSystemInformation();
            try
            {
                if (Globals.AutoRun) { btnCREATE.Enabled = false; }
                Globals.inventoryFile = SystemInformation.ComputerName + "_" + WindowsIdentity.GetCurrent().Name + "_" + DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss") + ".txt";
                Globals.inventoryFile = Globals.inventoryFile.Replace("\\", "-");
                Globals.inventoryFilePath = Globals.commandCentralDir + "\\Inventory\\" + Globals.inventoryFile;
                string p = Globals.commandCentralDir;
                string p1 = Globals.commandCentralDir + "\\Inventory";
                string p2 = Globals.commandCentralDir + "\\Logs";
                // Creates the base, Inventory and Logs folders on demand so the write below does
                // not fail on a fresh machine.
                if (!Directory.Exists(p)) { Directory.CreateDirectory(p); }
                if (!Directory.Exists(p1)) { Directory.CreateDirectory(p1); }
                if (!Directory.Exists(p2)) { Directory.CreateDirectory(p2); }
                // An existing file with the same name, created in the same second, is never
                // overwritten.
                if (!File.Exists(Globals.inventoryFilePath))
                {
                    string FinalIPAddresses = string.Empty;
                    foreach (Object newIP in list_IP.Items)
                    {
                        FinalIPAddresses += newIP.ToString() + System.Environment.NewLine;
                    }
                    // Drops the newline after the last IP so the section ends without an extra
                    // blank line.
                    FinalIPAddresses = FinalIPAddresses.Substring(0, FinalIPAddresses.Length - System.Environment.NewLine.Length);

                    string FinalHardDrives = string.Empty;
                    // Count - 1 leaves the grid's last row out. Each cell becomes "Column - value
                    // ||| ", and the five-character " ||| " after the last cell is cut before the
                    // row's newline.
                    for (var i = 0; i < this.dataGridViewHardDrives.Rows.Count - 1; i++)
                    {
                        for (var x = 0; x < this.dataGridViewHardDrives.Columns.Count; x++)
                        {
                            FinalHardDrives += this.dataGridViewHardDrives.Columns[x].Name + " - " + this.dataGridViewHardDrives.Rows[i].Cells[x].Value.ToString() + " ||| ";
                        }
                        FinalHardDrives = FinalHardDrives.Substring(0, FinalHardDrives.Length - 5) + System.Environment.NewLine;
                    }
                    FinalHardDrives = FinalHardDrives.Substring(0, FinalHardDrives.Length - System.Environment.NewLine.Length);

                    string FinalInstalledSoftware = string.Empty;
                    var i1 = this.dgvAppChange.Rows.Count;
                    foreach (DataGridViewRow row in this.dgvAppChange.Rows)
                    {
                        i1--;
                        // The same countdown as in the grid loops above leaves the last
                        // software-change row out of the file.
                        if (i1 > 0)
                        {
                            FinalInstalledSoftware += row.Cells[0].Value.ToString() + " ----- Installed Date: " + row.Cells[1].Value.ToString() + " ----- Removed Date: " + row.Cells[2].Value.ToString() + System.Environment.NewLine;
                        }
                    }
                    FinalInstalledSoftware = FinalInstalledSoftware.Substring(0, FinalInstalledSoftware.Length - System.Environment.NewLine.Length);
                    // Each heading is followed by its value and an empty string, which
                    // File.WriteAllLines turns into a blank separator line.
                    string[] InvFile =
                    {
                        "[TorriTia Asset Inventory Collector Version] " + System.Windows.Forms.Application.ProductVersion, "",
                        "[Machine Name] " + txt_MachineName.Text, "",
                        "[DATE] " + DateTime.Now.ToString(), "",
                        "[User Name] " + txt_UserName.Text, "",
                        "[Serial Number] " + txt_SerialNumber.Text, "",
                        "[Model Number] " + txt_Model.Text, "",
                        "[Windows Type] " + txt_WindowsName.Text, "",
                        "[Windows Version] " + txt_WindowsVersion.Text, "",
                        "[Total Memory] " + txt_Memory.Text, "",
                        "[IP Addresses] ", FinalIPAddresses, "",
                        "[External IP] " + txt_ExternalIP.Text, "",
                        "[Hard Drive Info]", FinalHardDrives, "",
                        "[Installed Software]", FinalInstalledSoftware
                    };
                    File.WriteAllLines(Globals.inventoryFilePath, InvFile);
                }
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("14 - codeCREATE", exception);
            }
            // The send button is enabled and recoloured even when creating the file failed and was
            // logged.
            btnSEND.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            btnSEND.ForeColor = System.Drawing.Color.Black;
            btnSEND.Enabled = true;
            // Under AutoRun the upload starts at once; otherwise the user can open the inventory
            // folder and send manually.
            if (Globals.AutoRun) { codeSEND(); } else { btnOpenFolder.Enabled = true; }
        }
        #endregion btnCreateInventoryFile_Click
        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnOpenFolder_Click(object sender, EventArgs e)");
            codeOpenFolder();
        }
        /// <summary>
        /// Opens the Inventory folder in Explorer; a failure to start it is logged, not raised.
        /// </summary>
        private void codeOpenFolder()
        {
            GlobalBugTracer.LogPoint("codeOpenFolder()");
            try
            {
                // Mono parses the arguments like a shell, where "\" escapes: give it this system's separator.
                Process.Start("explorer.exe", (Globals.commandCentralDir + "\\Inventory\\").Replace('\\', Path.DirectorySeparatorChar));
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("15 - codeOpenFolder", exception);
            }
        }
        private void btnSEND_Click(object sender, EventArgs e)
        {
            codeSEND();
        }
        /// <summary>
        /// Uploads the file named in Globals.inventoryFile, so CreateInventoryFile must have set
        /// that name first. The wait below blocks the calling thread.
        /// </summary>
        private void codeSEND()
        {
            GlobalBugTracer.LogPoint("codeSEND()");
            SetWait(true, "UPLOADS", "Please wait while we process your request!", "Uploading File(s) Now! . . . . . . . . . . . . . . . . . . . . . .");
            btnSEND.BackColor = System.Drawing.Color.Indigo;
            btnSEND.ForeColor = System.Drawing.Color.FromArgb(192, 192, 255);
            // The send button stays disabled while the upload runs.
            btnSEND.Enabled = false;
            try
            {
                pnlPleaseWait.Visible = true;
                if (Globals.AutoRun) { btnSEND.Enabled = false; }
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("16 - codeSEND", exception);
            }
            try
            {
                string fileToUploadPath = Globals.commandCentralDir + "\\Inventory\\";
                string fileToUploadToFTPServer = "Head/LogUploads/Inventory/";
                string inventoryFileOnly = Globals.inventoryFile;
                // The shared upload counter is raised before starting and lowered after the wait.
                // The loop polls it once a second and stops when it falls to 1 or less, or after
                // 21600 seconds (six hours).
                Globals.sFTPUpload_NumberOfUploads++;
                // The same name is passed for the local and the remote file; the local folder and
                // the remote folder are given separately.
                sFTP_Upload.sFTPFileUploadFile(fileToUploadPath,
                                                      fileToUploadToFTPServer,
                                                      inventoryFileOnly,
                                                      inventoryFileOnly);
                for (int i = 0; i < 21600; i++)
                {
                    System.Threading.Thread.Sleep(1000);
                    if (Globals.sFTPUpload_NumberOfUploads <= 1)
                    {
                        i = 21600;
                    }
                }
                Globals.sFTPUpload_NumberOfUploads--;
                SetWait();
                // Enabled only when the upload path finished without an exception.
                btnGetInstallDownloads.Enabled = true;
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("21 - useFTP to upload file", exception);
            }
            pnlPleaseWait.Visible = false; ;
            this.Refresh();
            // Thank User
            if (!Globals.flagSilent && !Globals.flagScheduledTask)
            {
                // Silent and scheduled runs finish without showing the thanks panel.
                pnlThanks.Visible = true;
            }
            SetWait(); ;
        }
        /// <summary>
        /// Scans earlier inventory files for the latest date and, through
        /// processInventoryDirectory, may start codeAuto.
        /// </summary>
        private void getInventoryFiles()
        {
            GlobalBugTracer.LogPoint("getInventoryFiles()");
            try
            {
                processInventoryDirectory(Globals.commandCentralDir + @"\Inventory\");
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("3 - Process Inventory Directory", exception);
            }
        }
        private void processInventoryDirectory(string targetDirectory)
        {
            GlobalBugTracer.LogPoint("processInventoryDirectory(string targetDirectory)");
            try
            {
                // Process the list of files found in the directory.
                string[] fileEntries = Directory.GetFiles(targetDirectory);
                // Mono lists "dir\/name": give ProcessFiles the folder as written, which it strips.
                foreach (string fileName in fileEntries)
                    ProcessFiles(targetDirectory + Path.GetFileName(fileName));
                // Globals.latestInventoryDate is set by ProcessFiles. An inventory under six whole
                // days old runs codeAuto only when forced; an older one always runs it silently.
                // For example, a last file from 3 days ago gives span.Days 3, so only
                // forceInventory starts a run; the test flag adds 7 days, making it 10, which
                // starts a run.
                TimeSpan span = DateTime.Now - Globals.latestInventoryDate;
                if (Globals.ChangeDateToPlus7ForTesting) { span = DateTime.Now.AddDays(7) - Globals.latestInventoryDate; }
                if (span.Days < 6)
                {
                    if (Globals.forceInventory)
                    {
                        Globals.flagSilent = true;
                        codeAuto();
                    }
                }
                else
                {
                    Globals.flagSilent = true;
                    codeAuto();
                }
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("4 - Process Inventory Directory", exception);
            }
        }
        /// <summary>
        /// Recovers the timestamp from an inventory file path and keeps the latest one in
        /// Globals.latestInventoryDate. It strips "_" plus the account name, the
        /// inventoryFilePathRoot-plus-computer-name prefix and ".txt", then maps
        /// "yyyy-MM-dd__HH_mm_ss" to "yyyy/MM/dd HH:mm:ss". A name that does not parse throws
        /// inside the try, is logged, and leaves the latest date unchanged.
        /// </summary>
        public static void ProcessFiles(string path)
        {
            GlobalBugTracer.LogPoint("ProcessFiles(string path)");
            try
            {
                string compliment = "_" + System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                // The account name is written into file names with its backslash as a dash, so the
                // same substitution is needed before removing it.
                compliment = compliment.Replace("\\", "-");
                path = path.Replace(compliment, "");
                path = path.Replace(Globals.inventoryFilePathRoot + SystemInformation.ComputerName + "_", "");
                path = path.Replace(".txt", "");
                path = path.Replace("-", "/");
                // The double underscore must become a space before single underscores become
                // colons; reversed, it would turn into two colons.
                path = path.Replace("__", " ");
                path = path.Replace("_", ":");
                DateTime dateFromPath = DateTime.Parse(path);
                int result = DateTime.Compare(dateFromPath, Globals.latestInventoryDate);
                // Only a strictly later date replaces the stored one.
                if (result == 1) { Globals.latestInventoryDate = dateFromPath; };
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("5 - Process Files", exception);
            }
        }
        /// <summary>
        /// Starts an installer, or shows the install error panel when the file is missing and
        /// SkipFileSearch is false. An empty Argument or WorkingDir leaves the ProcessStartInfo
        /// default in place.
        /// </summary>
        private void LaunchInstallProcess(string myFile, string AppName, bool ShellExecute, string Argument, string WorkingDir, bool RunAs, bool SkipFileSearch, bool ListenForProcessToKill)
        {
            GlobalBugTracer.LogPoint("LaunchInstallProcess(string myFile, string AppName, bool ShellExecute, string Argument, string WorkingDir, bool RunAs, bool SkipFileSearch, bool ListenForProcessToKill)");
            try
            {
                if (!File.Exists(myFile) && !SkipFileSearch)
                {
                    lblAppInstallErrorMessage.Text = AppName + " Install can not be found. Please contact IT support to get it installed." + System.Environment.NewLine
                        + System.Environment.NewLine
                        + "TorriTia Network Services" + System.Environment.NewLine
                        + "(555) 010-0100";
                    pnlAppInstallErrorMessage.Visible = true;
                }
                else
                {
                    ProcessStartInfo OurProcess = new ProcessStartInfo();
                    OurProcess.FileName = myFile;
                    if (ShellExecute)
                    {
                        OurProcess.UseShellExecute = true;
                    }
                    else
                    {
                        OurProcess.UseShellExecute = false;
                    }
                    if (Argument != "")
                    {
                        OurProcess.Arguments = Argument;
                    }
                    if (WorkingDir != "")
                    {
                        OurProcess.WorkingDirectory = WorkingDir;
                    }
                    // On Windows major version 6 or later the runas verb requests elevation; verbs
                    // only take effect when UseShellExecute is true.
                    if (RunAs)
                    {
                        // Is Vista
                        if (Environment.OSVersion.Version.Major >= 6)
                        {
                            try
                            {
                                OurProcess.Verb = "runas";
                            }
                            catch
                            {
                                // ignore error
                            }
                        }
                    }
                    // Waits through up to 3600 one-second polls for done.jjc in the base folder.
                    // It then deletes inst.bat and done.jjc, asks the process to close its main
                    // window and releases the handle; errors in this branch are ignored.
                    if (ListenForProcessToKill)
                    {
                        try
                        {
                            using (Process p = Process.Start(OurProcess))
                            {
                                var ProcessForLoop = 3600; // 1 hour
                                bool doneFileFound = false;
                                for (int i = 0; i < ProcessForLoop; i++)
                                {
                                    System.Threading.Thread.Sleep(1000);
                                    if (File.Exists(Globals.commandCentralDir + @"\done.jjc") && !doneFileFound)
                                    {
                                        doneFileFound = true;
                                        // Setting i to 3600 ends the loop after the current pass.
                                        i = 3600;
                                    }
                                }
                                if (File.Exists(Globals.commandCentralDir + @"\inst.bat")) { File.Delete(Globals.commandCentralDir + @"\inst.bat"); }
                                if (File.Exists(Globals.commandCentralDir + @"\done.jjc")) { File.Delete(Globals.commandCentralDir + @"\done.jjc"); }
                                p.CloseMainWindow();
                                p.Close();
                            }
                        }
                        catch
                        {
                            // ignore error
                        }
                    }
                    else
                    {
                        try
                        {
                            Process.Start(OurProcess);
                        }
                        catch
                        {
                            //ignore error
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                GlobalLogError.LogTheError("btn App Installs _Click - Error Starting " + AppName + " Install", exception);
            }
        }
        /// <summary>
        /// Downloads the installer from "Head/Files/" when it is not already in its local folder
        /// and the sFTP server is reachable. It waits on the shared download counter the same way
        /// codeSEND waits on uploads, pauses another 5 seconds, then launches the installer
        /// elevated and logs the install. If the server is unreachable, the launch still runs and
        /// shows the missing-install panel.
        /// </summary>
        private void btnInstallTorriTiaBackup_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstallTorriTiaBackup_Click(object sender, EventArgs e)");
            if (!File.Exists(Globals.TorriTiaBackupInstallmap + Globals.TorriTiaBackupInstalldir + Globals.TorriTiaBackupInstallexe))
            {
                sFTP_Connect.sFTPCheck();
                if (Globals.sFTPIsAvailable)
                {
                    SetWait(true, "DOWNLOADS", "Please wait while we download the install!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . .");
                    Globals.sFTPCommandsDownload_NumberOfDownloads++;
                    sFTP_Download.sFTPDownloadFile("Head/Files/", Globals.TorriTiaBackupInstallmap + Globals.TorriTiaBackupInstalldir, Globals.TorriTiaBackupInstallexe);
                    for (int i = 0; i < 21600; i++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        if (Globals.sFTPCommandsDownload_NumberOfDownloads <= 1)
                        {
                            i = 21600;
                        }
                    }
                    Globals.sFTPCommandsDownload_NumberOfDownloads--;
                    System.Threading.Thread.Sleep(5000);
                    SetWait();
                }
            }
            LaunchInstallProcess(Globals.TorriTiaBackupInstallmap + Globals.TorriTiaBackupInstalldir + Globals.TorriTiaBackupInstallexe, "TorriTia Backup", true, "", "", true, false, false);
            LogInstalls("TorriTia Backup");
        }
        private void iconInstallTorriTiaBackup_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstallTorriTiaBackup_Click(object sender, EventArgs e)");
            btnInstallTorriTiaBackup_Click(sender, e);
        }
        private void btnInstallSecuExtender_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstallSecuExtender_Click(object sender, EventArgs e)");
            // Same download, wait, launch and log sequence as the handler above, using this
            // installer's own paths and name.
            if (!File.Exists(Globals.SecuExtenderInstallmap + Globals.SecuExtenderInstalldir + Globals.SecuExtenderInstallexe))
            {
                sFTP_Connect.sFTPCheck();
                if (Globals.sFTPIsAvailable)
                {
                    SetWait(true, "DOWNLOADS", "Please wait while we download the install!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . .");
                    Globals.sFTPCommandsDownload_NumberOfDownloads++;
                    sFTP_Download.sFTPDownloadFile("Head/Files/", Globals.SecuExtenderInstallmap + Globals.SecuExtenderInstalldir, Globals.SecuExtenderInstallexe);
                    for (int i = 0; i < 21600; i++)
                    {
                        System.Threading.Thread.Sleep(1000);
                        if (Globals.sFTPCommandsDownload_NumberOfDownloads <= 1)
                        {
                            i = 21600;
                        }
                    }
                    Globals.sFTPCommandsDownload_NumberOfDownloads--;
                    System.Threading.Thread.Sleep(5000);
                    SetWait();
                }
            }
            LaunchInstallProcess(Globals.SecuExtenderInstallmap + Globals.SecuExtenderInstalldir + Globals.SecuExtenderInstallexe, "SecuExtender VPN", true, "", "", true, false, false);
            LogInstalls("SecuExtender");
        }
        private void iconInstallSecuExtender_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstallSecuExtender_Click(object sender, EventArgs e)");
            btnInstallSecuExtender_Click(sender, e);
        }
    }
}
