using System.Drawing;
using System.Globalization;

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

        // The package install step of the IT-Software tab and its upload are written with the SFTP issue.
        private void moveAndRunDownloads()
        {
            GlobalBugTracer.LogPoint("moveAndRunDownloads()", false);
        }

        private void uploadInstalled()
        {
            GlobalBugTracer.LogPoint("uploadInstalled()", false);
        }
    }
}
