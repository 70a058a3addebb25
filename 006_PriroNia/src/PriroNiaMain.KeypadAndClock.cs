using System.Drawing;
using System.Globalization;
using System.Linq;

namespace PriroNia
{
    public partial class PriroNiaMain
    {
        /// <summary>
        /// The weekly inventory time from Config-Utils.ini ("[inventory]Friday:02:22:PM"), in the
        /// form DateTime gives for "dddd:hh:mm:tt".
        /// </summary>
        private string inventorySchedule = "";
        private string inventoryCheckedMinute = "";

        /// <summary>Sets up the keypad: clears the entry and the failed-attempt marks, and covers an IT tab for a USER.</summary>
        private void SetAppPW()
        {
            GlobalBugTracer.LogPoint("SetAppPW()", false);
            txtPasswordEntered.Text = "";
            Globals.passwordEntered = string.Empty;
            Globals.passwordAttempts = 0;
            foreach (Panel mark in new[] { pnlPasswordTryFail1, pnlPasswordTryFail2, pnlPasswordTryFail3, pnlPasswordTryFail4 })
            {
                mark.BackColor = Color.FromArgb(114, 70, 130);
            }
            pnlAppPassword.Visible = Globals.operatorType == "USER" && (Globals.myTab3 || Globals.myTab4 || Globals.myTab5);
        }

        /// <summary>Starts the one-second clock that shows the date and time and runs the weekly inventory check.</summary>
        private void StartTimer()
        {
            GlobalBugTracer.LogPoint("StartTimer()", false);
            t = new System.Windows.Forms.Timer(components) { Interval = 1000 };
            t.Tick += t_Tick;
            t.Enabled = true;
        }

        private void t_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            lblDateDayOfWeek.Text = now.ToString("dddd", CultureInfo.InvariantCulture);
            lblDateMM.Text = now.ToString("MM");
            lblDateDD.Text = now.ToString("dd");
            lblDateYYYY.Text = now.ToString("yyyy");
            lblTimeHH.Text = now.ToString("hh");
            lblTimeMM.Text = now.ToString("mm");
            lblTimeSS.Text = now.ToString("ss");
            lblTimeAMPM.Text = now.ToString("tt", CultureInfo.InvariantCulture);

            string minute = now.ToString("dddd:hh:mm:tt", CultureInfo.InvariantCulture);
            if (minute.Equals(inventorySchedule, StringComparison.OrdinalIgnoreCase) && minute != inventoryCheckedMinute)
            {
                inventoryCheckedMinute = minute;
                getInventoryFiles();
            }
        }

        /// <summary>
        /// Reads ini\Config-Utils.ini: the weekly inventory time ([inventory]Day:hh:mm:AM|PM), the
        /// commands time ([commands]h:mm) and their repeat ([commandsRepeat]h:m), into the Utils tab.
        /// </summary>
        private void ReadConfigUtils()
        {
            GlobalBugTracer.LogPoint("ReadConfigUtils()", false);
            try
            {
                foreach (string line in File.ReadAllLines(Globals.commandCentralDir + @"\ini\Config-Utils.ini"))
                {
                    string[] values = line.Substring(line.IndexOf(']') + 1).Trim().Split(':');
                    if (line.StartsWith("[inventory]") && values.Length == 4)
                    {
                        inventorySchedule = string.Join(":", values);
                        comboInventoryDay.Text = values[0];
                        comboInventoryHour.Text = values[1];
                        comboInventoryMinute.Text = values[2];
                        comboInventoryAMPM.Text = values[3];
                    }
                    if (line.StartsWith("[commands]") && values.Length == 2)
                    {
                        comboCommandsHours.Text = lblCommandsHours.Text = values[0];
                        comboCommandsMinutes.Text = lblCommandsMinutes.Text = values[1];
                    }
                    if (line.StartsWith("[commandsRepeat]") && values.Length == 2)
                    {
                        comboCommandsRepeatHours.Text = lblCommandsRepeatHours.Text = values[0];
                        comboCommandsRepeatMinutes.Text = lblCommandsRepeatMinutes.Text = values[1];
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("ReadConfigUtils - Read Config-Utils.ini", ex, true);
            }
        }

        /// <summary>Puts the tool's icon in the tray; double-clicking it opens the window.</summary>
        private void Displaynotify()
        {
            GlobalBugTracer.LogPoint("Displaynotify()", false);
            notifyIcon1.Text = "TorriTia Asset Inventory Collector";
            notifyIcon1.Visible = true;
        }

        /// <summary>Shows the window (the control-manager start, or the tray icon).</summary>
        private void showControlManagerApp()
        {
            GlobalBugTracer.LogPoint("showControlManagerApp()", false);
            Globals.AppIsMinimized = false;
            WindowState = FormWindowState.Normal;
            Show();
            BringToFront();
        }

        /// <summary>Lays the overlay panels over the tab pages, hidden until the code shows one.</summary>
        private void SetPanels()
        {
            GlobalBugTracer.LogPoint("SetPanels()", false);
            foreach (Panel overlay in new[] { pnlAppPassword, pnlPleaseWaitMessage, pnlAppStartErrorMessage, pnlAppInstallErrorMessage, pnlITUtilMessage, pnlPopUpMessage })
            {
                overlay.Location = new Point(4, 29);
                overlay.Size = new Size(1036, 573);
                overlay.Visible = false;
                overlay.BringToFront();
            }
        }

        private void SetWait()
        {
            SetWait(false, "", "", "");
        }

        private void dGV_Call(string DGV, string DGV_Command)
        {
            dGV_Call(DGV, DGV_Command, null);
        }

        /// <summary>
        /// The install step of the IT-Software tab: each package of the DOWNLOADSFILES grid that is in
        /// ftpDownloadsTempFilePath is moved to its Location; one whose action holds "run" is then
        /// started (its manifest's [Launch] in that folder, else the file, with [Parameters] and
        /// [RunAs]). Each is added to ini\packagesRan: ID,Location,File_Name,Version,RunAs,Other,Action,Date_Ran.
        /// </summary>
        private void moveAndRunDownloads()
        {
            GlobalBugTracer.LogPoint("moveAndRunDownloads()", false);
            foreach (DataGridViewRow row in dataGridViewDownloadsFiles.Rows)
            {
                string[] cells = row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value?.ToString() ?? "").ToArray();
                if (row.IsNewRow || !File.Exists(Globals.ftpDownloadsTempFilePath + cells[3]))
                {
                    continue;
                }
                try
                {
                    DataGridViewRow entry = dataGridViewDownloads.Rows.Cast<DataGridViewRow>().First(download => !download.IsNewRow && download.Cells[0].Value.ToString() == cells[0]);
                    string launch = entry.Cells[10].Value.ToString(), runAs = entry.Cells[13].Value.ToString();
                    Directory.CreateDirectory(cells[2]);
                    File.Copy(Globals.ftpDownloadsTempFilePath + cells[3], cells[2] + cells[3], true);
                    File.Delete(Globals.ftpDownloadsTempFilePath + cells[3]);
                    if (cells[8].ToLower().Contains("run"))
                    {
                        LaunchInstallProcess(cells[2] + (launch == "" ? cells[3] : launch), cells[3], true, entry.Cells[11].Value.ToString(), cells[2], runAs == "Admin", false, false);
                    }
                    row.Cells[1].Value = "YES";
                    File.AppendAllText(Globals.commandCentralDir + @"\ini\" + Globals.packagesRan, string.Join(",", cells[0], cells[2], cells[3], cells[4], runAs, cells[7], cells[8], DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) + Environment.NewLine);
                }
                catch (Exception ex)
                {
                    GlobalLogError.LogTheError("moveAndRunDownloads - " + cells[3], ex, true);
                }
            }
        }

        /// <summary>Sends ini\packagesRan to Head/LogUploads/Installs/ as "computer_" + its name.</summary>
        private void uploadInstalled()
        {
            GlobalBugTracer.LogPoint("uploadInstalled()", false);
            if (File.Exists(Globals.commandCentralDir + @"\ini\" + Globals.packagesRan))
            {
                sFTP_Upload.sFTPFileUploadFile(Globals.commandCentralDir + @"\ini\", "Head/LogUploads/Installs/", Globals.packagesRan, SystemInformation.ComputerName + "_" + Globals.packagesRan);
            }
        }

        /// <summary>A keypad key: its character is added to the entry, which the box shows masked.</summary>
        private void btnPassword_Click(object sender, EventArgs e)
        {
            Globals.passwordEntered += ((Button)sender).Text;
            txtPasswordEntered.Text = Globals.passwordEntered;
        }

        private void btnPasswordClear_Click(object sender, EventArgs e)
        {
            Globals.passwordEntered = string.Empty;
            txtPasswordEntered.Text = "";
        }

        /// <summary>
        /// ENTER: the AppPassword setting, once the IT department has set one, opens the IT tab; a wrong entry marks the next of the four
        /// failed-attempt panels, and the fourth sends the operator back to the Apps tab.
        /// </summary>
        private void btnPasswordEnter_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnPasswordEnter_Click(object sender, EventArgs e)", false);
            if (!string.IsNullOrEmpty(Globals.appPassword) && Globals.passwordEntered == Globals.appPassword)
            {
                pnlAppPassword.Visible = false;
                return;
            }
            Globals.passwordAttempts++;
            new[] { pnlPasswordTryFail1, pnlPasswordTryFail2, pnlPasswordTryFail3, pnlPasswordTryFail4 }[Math.Min(Globals.passwordAttempts, 4) - 1].BackColor = Color.Red;
            btnPasswordClear_Click(sender, e);
            if (Globals.passwordAttempts >= 4)
            {
                tabControl1.SelectedTab = tabApps;
            }
        }
    }
}
