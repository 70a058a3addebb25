/*
 * Exercises the IT tool's main window on a throwaway data folder. Each test sets Globals, starts
 * the form with command-line flags through Program.SetStartFlags, then invokes handlers or reads
 * controls by reflection. The constructor clears every bool flag in Globals, seeds the ini folder
 * and registers a test app under the uninstall key. When there is no entry assembly, it also runs
 * the tool's Main once in silent mode. Dispose removes the registry key, restores the working
 * folder and deletes the data folder. The helpers poll while pumping window messages, and write
 * small executable shell scripts for the tool to launch.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PriroNia;
using Xunit;

namespace Tests.PriroNia
{
    /// <summary>A test that opens the IT tool's window: it runs where there is a display (CI runs the tests under xvfb-run).</summary>
    public sealed class DisplayFactAttribute : FactAttribute
    {
        public DisplayFactAttribute()
        {
            // With no DISPLAY the attribute sets Skip, so xUnit reports the test as skipped
            // instead of failing when the window cannot open.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                Skip = "needs a display: run the tests under xvfb-run";
            }
        }
    }

    /// <summary>
    /// The IT tool's jobs, each through the main window as Program.Main starts it, on a data
    /// folder of its own. Globals are static, so these tests run one after another.
    /// </summary>
    public partial class PriroNiaMainTests : IDisposable
    {
        /// <summary>
        /// A new data folder for each test instance, deleted in Dispose.
        /// </summary>
        private readonly string ccd = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly string currentDir = Environment.CurrentDirectory;
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private readonly string appKey = UninstallKey + @"\BriveDorTest-" + Guid.NewGuid().ToString("N");
        private string createdKey;
        private PriroNiaMain form;

        public PriroNiaMainTests()
        {
            flagsReset();
            Globals.commandCentralDir = ccd;
            Globals.operatorType = "USER";
            Globals.latestInventoryDate = DateTime.MinValue;
            Directory.CreateDirectory(ccd + "/ini");
            // UCC2.ucp is seeded with 20,000 characters and UCC.ucp left empty; the start-up test
            // deletes UCC2.ucp so the tool has to fetch it over HTTP.
            File.WriteAllText(ccd + "/ini/UCC2.ucp", new string('k', 20000));
            File.WriteAllText(ccd + "/ini/UCC.ucp", "");
            // The installed apps: one registered as an installer does it; Dispose removes the first key
            // of its path that this machine lacked.
            createdKey = appKey;
            // Walks up while the parent key is missing, so createdKey ends as the highest key this
            // run creates; if the uninstall key already exists, it is appKey itself. Deleting it
            // removes only what was added.
            while (createdKey.Contains("\\") && Registry.LocalMachine.OpenSubKey(createdKey.Remove(createdKey.LastIndexOf('\\'))) == null)
            {
                createdKey = createdKey.Remove(createdKey.LastIndexOf('\\'));
            }
            using (RegistryKey app = Registry.LocalMachine.CreateSubKey(appKey))
            {
                // The info tab and inventory later show this name with its comma turned into a
                // hyphen.
                app.SetValue("DisplayName", "Example Office, 2024");
            }
            // The code also makes "C:\TorriTia_NS\Upload" in the current folder.
            Environment.CurrentDirectory = ccd;
            // ExecuteAssembly runs Main on this thread; the Idle handler ends its message loop
            // once idle, and the flags Main set are cleared again afterwards.
            if (Assembly.GetEntryAssembly() == null)
            {
                // The window shows the entry assembly's version: start the tool once through its
                // Main, as a silent start that ends when it is idle, so it is this domain's entry.
                EventHandler idle = (sender, e) => Application.ExitThread();
                Application.Idle += idle;
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(Program).Assembly.Location, new[] { "/silent" });
                Application.Idle -= idle;
                flagsReset();
            }
        }

        private static void flagsReset()
        {
            // Every public bool field of Globals is reset, so one test's start options cannot leak
            // into the next.
            foreach (FieldInfo flag in typeof(Globals).GetFields().Where(f => f.FieldType == typeof(bool)))
            {
                flag.SetValue(null, false);
            }
        }

        public void Dispose()
        {
            form?.Dispose();
            // Passing false means a key that is already gone raises no error.
            Registry.LocalMachine.DeleteSubKeyTree(createdKey, false);
            Environment.CurrentDirectory = currentDir;
            // Not Directory.Delete: that maps the "\" of the C:\ folder's name too.
            System.Diagnostics.Process.Start("rm", "-rf " + ccd).WaitForExit();
        }

        private void Start(params string[] args)
        {
            // The flags are set before the form is constructed; Show followed by DoEvents lets the
            // form's load and start-up messages run before the test goes on.
            Program.SetStartFlags(args);
            form = new PriroNiaMain();
            form.Show();
            Application.DoEvents();
        }

        private void Call(string method, params object[] args)
        {
            // Single selects the one non-public instance method with this name and argument count,
            // failing if there are none or several.
            MethodInfo info = typeof(PriroNiaMain).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Single(m => m.Name == method && m.GetParameters().Length == args.Length);
            info.Invoke(form, args);
        }

        private void Click(string handler)
        {
            // Event handlers receive the form itself as sender and empty event args.
            Call(handler, form, EventArgs.Empty);
        }

        private T Control<T>(string name)
        {
            return (T)typeof(PriroNiaMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Up to 100 rounds of DoEvents plus 100 ms, about 10 s, so work queued on the UI
            // thread can progress while the test waits.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
            return condition();
        }

        private string Script(string name, string body)
        {
            string path = ccd + "/" + name;
            // The sh shebang and chmod +x make the file runnable by path.
            File.WriteAllText(path, "#!/bin/sh\n" + body + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + path).WaitForExit();
            return path;
        }

        private string[] InventoryFiles()
        {
            return Directory.GetFiles(ccd + "/Inventory");
        }

        [DisplayFact]
        public void StartUpSetsTheFlagsBuildsTheFoldersAndIniFilesFetchesTheFtpFileAndWaitsInTheTray()
        {
            // A 20,000-character body with "P" as its 34th character; the test later expects
            // sFtpPassword to start with that character.
            string ucc2 = new string('a', 33) + "P" + new string('b', 19966);
            File.Delete(ccd + "/ini/UCC2.ucp");
            using (HttpListener server = new HttpListener())
            {
                // Picks a port from 20000 to 39999.
                int port = 20000 + new Random().Next(20000);
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                Globals.webGetBaseAddress = "http://127.0.0.1:" + port + "/";
                new Thread(() =>
                {
                    while (server.IsListening)
                    {
                        try
                        {
                            HttpListenerContext context = server.GetContext();
                            // Only /UCC2.ucp gets a body and status 200; any other path gets an
                            // empty 404.
                            byte[] body = context.Request.Url.AbsolutePath == "/UCC2.ucp" ? System.Text.Encoding.ASCII.GetBytes(ucc2) : new byte[0];
                            context.Response.StatusCode = body.Length > 0 ? 200 : 404;
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                        }
                        catch (ObjectDisposedException)
                        {
                            // A per-request error is swallowed by the general catch below so the
                            // loop keeps serving.
                            return; // Mono's closed listener still says IsListening
                        }
                        catch { }
                    }
                }) { IsBackground = true }.Start();

                // The form starts inside the using block so the server is up while the file is
                // fetched; leaving the block stops the listener and ends the thread.
                Start("/Silent", "-test");
            }

            // "/Silent" sets the silent and auto-run flags, and "-test" sets test mode and the
            // "-TEST" check-file name.
            Assert.True(Globals.flagSilent && Globals.testMode && Globals.AutoRun);
            Assert.Equal("FTPCheck-TEST.ini", Globals.ftpCheckFile);
            Assert.Equal(ucc2, File.ReadAllText(ccd + "/ini/UCC2.ucp"));
            Assert.Equal("P", Globals.sFtpPassword.Substring(0, 1));
            foreach (string folder in new[] { "ini", "Inventory", "Logs", "TempDownloads", "UploadQueue", "Removed", "Updates" })
            {
                Assert.True(Directory.Exists(ccd + "/" + folder), folder);
            }
            Assert.Contains("[APPS][RUN]===[HeavyBid]===", File.ReadAllText(ccd + "/ini/Config-Global-Vars.ini"));
            // The first line of Config-Utils.ini holds the default weekly slot, Friday 02:22 PM,
            // and the day combo shows the same day.
            Assert.Equal("[inventory]Friday:02:22:PM", File.ReadAllLines(ccd + "/ini/Config-Utils.ini")[0]);
            Assert.Equal("Friday", Control<ComboBox>("comboInventoryDay").Text);

            // A silent start hides the window and leaves the tray icon; double-clicking the icon
            // brings the window back.
            Assert.True(WaitFor(() => !form.Visible), "a silent start waits in the tray");
            Assert.True(Control<NotifyIcon>("notifyIcon1").Visible);
            Call("notifyIcon1_DoubleClick", form, EventArgs.Empty);
            Assert.True(form.Visible);
        }

        [DisplayFact]
        public void ClosingTheWindowExitsOnceUnderMono()
        {
            Start("/control");
            form.Close();
            // Close must run through to disposal: IsDisposed is true straight after the call.
            Assert.True(form.IsDisposed);
        }

        [DisplayFact]
        public void InfoTabShowsTheMachineItsDrivesAndAddressesAndTheAppsItRecordsInAppInfoIni()
        {
            Start("/control");

            Assert.Equal(Environment.MachineName, Control<TextBox>("txt_MachineName").Text);
            Assert.EndsWith(" GB", Control<TextBox>("txt_Memory").Text);
            // The drive grid must include a row for the root "/".
            Assert.Contains(Control<DataGridView>("dataGridViewHardDrives").Rows.Cast<DataGridViewRow>(), row => (string)row.Cells[0].Value == "/");
            Assert.NotEmpty(Control<ListBox>("list_IP").Items);
            // The row is found by the display name with its comma replaced by "-"; its column 2 is
            // empty and it is coloured (222, 255, 222).
            DataGridViewRow app = Control<DataGridView>("dgvAppChange").Rows.Cast<DataGridViewRow>().Single(row => (string)row.Cells[0].Value == "Example Office- 2024");
            Assert.Equal("", app.Cells[2].Value);
            Assert.Equal(Color.FromArgb(222, 255, 222), app.DefaultCellStyle.BackColor);
            // AppInfo.ini gets a line of the name, the row's column-1 value and a trailing comma.
            Assert.Contains("Example Office- 2024," + app.Cells[1].Value + ",", File.ReadAllLines(ccd + "/ini/AppInfo.ini"));
        }

        [DisplayFact]
        public void CreatingTheInventoryWritesTheMachineItsDrivesAndItsAppsToTheInventoryFolder()
        {
            Start("/control");
            // Manual mode is chosen first; the create button must then write exactly one inventory
            // file, which Single checks.
            Click("btnManual_Click");
            Click("btnCreateInventoryFile_Click");

            string inventory = File.ReadAllText(InventoryFiles().Single());
            Assert.Contains("[Machine Name] " + Environment.MachineName, inventory);
            Assert.Contains("Drive - / ||| Type - Fixed", inventory);
            // The installed date has the form yyyy-MM-dd__HH_mm_ss and the removed date is empty.
            Assert.Matches(@"Example Office- 2024 ----- Installed Date: \d{4}-\d\d-\d\d__\d\d_\d\d_\d\d ----- Removed Date: ", inventory);
            Assert.True(Control<Button>("btnOpenFolder").Enabled);
        }

        [DisplayFact]
        public void WeeklyCheckAtTheConfiguredTimeTakesAnInventoryOnlyWhenTheNewestIsSixDaysOld()
        {
            // With under 10 seconds left in the minute it waits 11 s, so the time written next and
            // the tick fall in the same minute.
            if (DateTime.Now.Second > 50)
            {
                Thread.Sleep(11000);
            }
            // "dddd:hh:mm:tt" with the invariant culture gives for example "Monday:03:07:PM",
            // which sets the weekly slot to the current minute.
            File.WriteAllText(ccd + "/ini/Config-Utils.ini", "[inventory]" + DateTime.Now.ToString("dddd:hh:mm:tt", System.Globalization.CultureInfo.InvariantCulture) + "\n");
            Directory.CreateDirectory(ccd + "/Inventory");
            // Inventory file names begin with machine name, "_", the user name with its backslash
            // turned into "-", and "_", followed by a timestamp.
            string owner = SystemInformation.ComputerName + "_" + System.Security.Principal.WindowsIdentity.GetCurrent().Name.Replace("\\", "-") + "_";
            File.WriteAllText(ccd + "/Inventory/" + owner + DateTime.Now.AddDays(-8).ToString("yyyy-MM-dd__HH_mm_ss") + ".txt", "old");
            Start("/silent");

            // At the configured minute, with the newest file 8 days old, the tick writes a second
            // inventory; calling getInventoryFiles afterwards must not add a third.
            Call("t_Tick", form, EventArgs.Empty);
            Assert.Equal(2, InventoryFiles().Length);
            Call("getInventoryFiles");
            Assert.Equal(2, InventoryFiles().Length);
        }

        [DisplayFact]
        public void OpenFolderShowsTheInventoryFolderInExplorer()
        {
            // A script named explorer.exe, in a bin folder put first on PATH, records the argument
            // it is started with.
            string bin = ccd + "/bin";
            Directory.CreateDirectory(bin);
            File.Move(Script("explorer.exe", "echo \"$1\" > \"" + ccd + "/opened\""), bin + "/explorer.exe");
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Start("/control");
                Click("btnOpenFolder_Click");
                Assert.True(WaitFor(() => File.Exists(ccd + "/opened")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // The inventory folder is passed with a trailing "/".
            Assert.Equal(ccd + "/Inventory/", File.ReadAllText(ccd + "/opened").Trim());
        }

        [DisplayFact]
        public void BusinessAppsStartTheProgramOfConfigGlobalVarsOrSayItIsMissing()
        {
            string app = Script("heavybid", "echo \"$*|$(pwd)\" > \"" + ccd + "/started\"");
            // Each line is [APPS][RUN]===[name]=== then path, arguments, working folder and
            // "User", comma-separated; the second line points at a file that does not exist.
            File.WriteAllLines(ccd + "/ini/Config-Global-Vars.ini", new[]
            {
                "[APPS][RUN]===[HeavyBid]===" + app + ",HEAVYMULT," + ccd + "/ini,User",
                "[APPS][RUN]===[TorriTia Backup]===" + ccd + "/missing.exe,,,User"
            });
            Start("/control");

            Click("btnStartHeavyBid_Click");
            Assert.True(WaitFor(() => File.Exists(ccd + "/started") && File.ReadAllText(ccd + "/started").Length > 0));
            // The script printed its arguments and working folder, so "HEAVYMULT|<ccd>/ini" shows
            // both fields of the ini line were used.
            Assert.Equal("HEAVYMULT|" + ccd + "/ini", File.ReadAllText(ccd + "/started").Trim());
            Assert.False(Control<Panel>("pnlAppStartErrorMessage").Visible);

            Click("iconStartBackupApp_Click");
            // A program path that does not exist shows the error panel and message instead of
            // starting anything.
            Assert.True(Control<Panel>("pnlAppStartErrorMessage").Visible);
            Assert.StartsWith("TorriTia Backup App can not be found.", Control<Label>("lblAppStartErrorMessage").Text);
        }

        [DisplayFact]
        public void PleaseWaitShowsTheUploadPanelAndClosesWhenTheWaitEnds()
        {
            Start("/control");
            // The "UPLOADS" mode must show the third message panel of the PleaseWait window.
            Call("SetWait", true, "UPLOADS", "Please wait while we process your request!", "Uploading File(s) Now!");
            Assert.True(WaitFor(() => Globals.WaitDisplay != null && Globals.WaitDisplay.Visible));
            Panel uploads = (Panel)typeof(PleaseWait).GetField("pnlPleaseWaitMessage3", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Globals.WaitDisplay);
            Assert.True(uploads.Visible);

            // The parameterless overload ends the wait: WaitIsActive is cleared at once and the
            // window hides shortly after.
            Call("SetWait");
            Assert.False(Globals.WaitIsActive);
            Assert.True(WaitFor(() => !Globals.WaitDisplay.Visible));
        }

        [DisplayFact]
        public void HiddenSwitchesTurnTheBugTraceOnAndOffAndMoveTheKeypad()
        {
            Start("/control");
            // Each click toggles the bug trace; while it is on, handlers write their names to
            // Logs/BugTrace.log.
            Click("lblSecretClick_BigTrace_Click");
            Assert.True(Globals.bugTraceActive);
            Click("btnAppStartErrorOK_Click");
            Assert.Contains("btnAppStartErrorOK_Click", File.ReadAllText(ccd + "/Logs/BugTrace.log"));
            Click("lblSecretClick_BigTrace_Click");
            Assert.False(Globals.bugTraceActive);

            Click("SecretClickUT1_Click");
            // Each click moves the keypad panel between x = 1144 and x = 7, with y staying at 6.
            Assert.Equal(new Point(1144, 6), Control<Panel>("pnlPWKeypad").Location);
            Click("SecretClickUT1_Click");
            Assert.Equal(new Point(7, 6), Control<Panel>("pnlPWKeypad").Location);
        }
    }
}
