/*
 * Exercises the schedule editor against a schedule file and profile kept under the test's working
 * area. Each control is given the account and the working path before it reads, and ReadSchData
 * loads or creates the records it edits. ReadBack parses every stored line, so the tests check the
 * file as written. Editing happens through private checkbox fields and private click handlers, and
 * saving is observed through the UpdateSaveStatus event and the file contents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Scheduler;
using IDComponent.Utility;
using UserControls;
using Xunit;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace Tests.UserControls
{
    /// <summary>The schedule editor (SchControl) on one account and in list mode, over a schedule file of its own.</summary>
    public class SchControlTests : Ui
    {
        private string AppPath { get { return work + "/"; } }
        /// <summary>
        /// Folder under the working area, named by the IBCOMMON resource, that holds the schedule
        /// data file and the profile.
        /// </summary>
        private string SchFolder { get { return AppPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "/"; } }

        /// <summary>
        /// The current set name follows the default-set pattern for the account, and the
        /// single-schedule tests read and write that record.
        /// </summary>
        private SchControl NewControl(bool listMode)
        {
            SchControl control = new SchControl { ShowSchListview = listMode };
            control.SetUserDetails(account, AppPath, AppPath);
            control.CurrentBackupsetName = "Default Backupset_" + account;
            return control;
        }

        /// <summary>
        /// Each stored line must parse into a record. A failed parse fails the test at that point,
        /// not later.
        /// </summary>
        private List<Scheduledval> ReadBack()
        {
            return new SchUtil(AppPath).GetSchListItems(ResourceDictionary.Resources.GetResource("IBCOMMON")).Select(line =>
            {
                Scheduledval record = new Scheduledval();
                Assert.True(Util.LoadSchedulerStructure(line, ref record));
                return record;
            }).ToList();
        }

        /// <summary>
        /// Sets the checked state of a private checkbox directly, so its change handlers run as if
        /// the user had ticked it.
        /// </summary>
        private static void Tick(SchControl control, string box, bool value)
        {
            Field<CheckBox>(control, box).Checked = value;
        }

        [Fact]
        public void EditingAndSavingOneScheduleWritesTheRecordAndTheProfileKeys()
        {
            SchControl control = Show(NewControl(false));
            // With no prior file, this read leaves one record that runs on all seven days.
            control.ReadSchData(true, false);
            Scheduledval first = Assert.Single(ReadBack());
            Assert.Equal("1234567", first.ScheduledForDay);

            Tick(control, "chkDaily_schctrl", false);
            // The day string uses one digit per day, with Sunday as 1 and Saturday as 7. Monday
            // and Wednesday therefore give "24".
            Tick(control, "ChkBox_Monday_schctrl", true);
            Tick(control, "ChkBox_Wednesday_schctrl", true);
            Tick(control, "chkCutoffTime_schctrl", true);
            Tick(control, "ChkEmailNotification_schctrl", true);
            control.EmailNotification = "me@example.com;you@example.com";
            control.MissedBackup = true;
            List<bool> statuses = new List<bool>();
            control.UpdateSaveStatus += (sender, e) => statuses.Add(e.Status);
            Call(control, "cstbtnSaveChanges_Click", null, EventArgs.Empty);
            // The save raises the event twice, false before writing and true after it succeeds.
            Assert.Equal(new[] { false, true }, statuses);

            Scheduledval saved = Assert.Single(ReadBack());
            Assert.Equal(first.recordno, saved.recordno);
            Assert.Equal("24", saved.ScheduledForDay);
            Assert.Equal("3", saved.mailnoti);
            // Semicolon separators are stored as commas.
            Assert.Equal("me@example.com,you@example.com", saved.Mailto);
            Assert.NotEqual("", saved.CuttOffTime);
            Assert.Equal(account, saved.username);
            // The next run is recomputed from the new days, so it has to fall on Monday or
            // Wednesday.
            DateTime next = DateTime.ParseExact(saved.Nexttransfer, Util.ScheduleTimeFormat, CultureInfo.InvariantCulture);
            Assert.Contains(next.DayOfWeek, new[] { DayOfWeek.Monday, DayOfWeek.Wednesday });
            string missed = "";
            // The missed-backup option is kept as a profile key, apart from the schedule record.
            new Util(AppPath, "").ReadUserProfile(SchFolder, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "MISSEDBACKUP", ref missed);
            Assert.Equal("1", missed);
            Assert.False(control.bSettingsChanged);
        }

        [Fact]
        public void AnInvalidEmailAddressIsRefusedOnSaveAndNothingIsWritten()
        {
            SchControl control = Show(NewControl(false));
            control.ReadSchData(true, false);
            string before = File.ReadAllText(SchFolder + ResourceDictionary.Resources.GetResource("schDataFile"));
            Tick(control, "ChkEmailNotification_schctrl", true);
            // No dot in the domain, so validation should refuse this address.
            control.EmailNotification = "me@example";

            List<bool> statuses = new List<bool>();
            control.UpdateSaveStatus += (sender, e) => statuses.Add(e.Status);

            Answering("btnOK", () => Call(control, "cstbtnSaveChanges_Click", null, EventArgs.Empty));

            // Only the leading false status fires, and the file stays byte for byte unchanged.
            Assert.Equal(new[] { false }, statuses);
            Assert.Equal(before, File.ReadAllText(SchFolder + ResourceDictionary.Resources.GetResource("schDataFile")));
        }

        [Fact]
        public void ListModeListsSelectsSavesStopsDeletesAndRefreshesAllSchedules()
        {
            string file = SchFolder + ResourceDictionary.Resources.GetResource("schDataFile");
            Directory.CreateDirectory(SchFolder);
            // SetA belongs to this account and runs every day. SetB belongs to another user and
            // runs on Sunday and Saturday.
            File.WriteAllLines(file, new[]
            {
                "<cur_rec>2</cur_rec>",
                "<item recno=\"1\" bksetname=\"SetA\" nxttrftime=\"12-14-2026 21:00:00\" mailnoti=\"0\" email=\"\" uname=\"" + account + "\" freq=\"1234567\" cutoff=\"\"/>",
                "<item recno=\"2\" bksetname=\"SetB\" nxttrftime=\"12-15-2026 08:30:00\" mailnoti=\"2\" email=\"b@example.com\" uname=\"bob\" freq=\"17\" cutoff=\"\"/>",
            });
            SchControl control = Show(NewControl(true));
            control.ReadSchData(false, true);
            ListView list = control.Sch_list_lv;
            Assert.Equal(2, list.Items.Count);
            // Columns as used here: sub-item 3 is the set name and sub-item 1 is the status text,
            // which is expected to read "In Progress..." for SetB.
            Assert.Equal("In Progress...", list.Items.Cast<ListViewItem>().Single(row => row.SubItems[3].Text == "SetB").SubItems[1].Text);

            // Select SetA, make it a Sunday-only schedule and save the list.
            ListViewItem setA = list.Items.Cast<ListViewItem>().Single(row => row.SubItems[3].Text == "SetA");
            setA.Selected = true;
            Call(control, "Sch_list_lv_Click", list, EventArgs.Empty);
            // Clicking the row loads SetA into the editor, and Saturday is ticked because
            // "1234567" includes 7.
            Assert.True(Field<CheckBox>(control, "ChkBox_Saturday_schctrl").Checked);
            Tick(control, "chkDaily_schctrl", false);
            Tick(control, "ChkBox_Sunday_schctrl", true);
            control.SaveScheduleData();
            // Saving the list rewrites only the edited record. SetB keeps "17".
            Assert.Equal("1", ReadBack().Single(record => record.BackupsetName == "SetA").ScheduledForDay);
            Assert.Equal("17", ReadBack().Single(record => record.BackupsetName == "SetB").ScheduledForDay);

            // Stop asks the service to end the running one through the term file.
            list.Items.Cast<ListViewItem>().Single(row => row.SubItems[3].Text == "SetB").Selected = true;
            Call(control, "mnu_Stop_Click", null, EventArgs.Empty);
            // Stop writes a code into the term file rather than touching the schedule record.
            Assert.Equal("3", File.ReadAllText(AppPath + ResourceDictionary.Resources.GetResource("scheduletermfile")));

            // Delete removes the selected one from the file and the list.
            list.SelectedItems.Clear();
            list.Items.Cast<ListViewItem>().Single(row => row.SubItems[3].Text == "SetA").Selected = true;
            Call(control, "mnu_Delete_Click", null, EventArgs.Empty);
            // The deleted record goes from the file and its row from the list.
            Assert.Equal(new[] { "SetB" }, ReadBack().Select(record => record.BackupsetName));
            Assert.Single(list.Items);

            // Refresh reads what another program wrote.
            File.AppendAllText(file, "<item recno=\"3\" bksetname=\"SetC\" nxttrftime=\"12-16-2026 10:00:00\" mailnoti=\"0\" email=\"\" uname=\"carol\" freq=\"Hourly\" cutoff=\"\"/>\n");
            Call(control, "mnu_Refresh_Click", null, EventArgs.Empty);
            // SetC has been appended alongside SetB, so the refresh should show two rows: SetB and
            // SetC.
            Assert.Equal(2, list.Items.Count);
        }

        [Fact]
        public void AdminLocksOfAnArchiveSetDisableTheLockedControlsAndKeepThemDisabled()
        {
            Util util = new Util(Util.GetLocalPath(), "");
            util.WriteBackupSetXML("Vault", account, BackupSetType.Archive);
            // Archive sets read their six flags from 16: days (17) and e-mail (19) are locked.
            File.WriteAllText(common + account + "/adminall", new string('0', 17) + "1" + "0" + "1" + new string('0', 20));
            SchControl control = Show(NewControl(false));
            control.ReadSchData(true, false);
            control.CurrentUserName = account;
            control.CurrentBackupSetName_Lock = "Vault";
            control.UpdateSchedulerLockSettings();

            // Locked day and frequency controls are disabled and the lock picture shows, while the
            // time picker and cut-off stay usable.
            Assert.False(Field<CheckBox>(control, "ChkBox_Monday_schctrl").Enabled);
            Assert.False(Field<CheckBox>(control, "chkImmediate_schctrl").Enabled);
            Assert.False(Field<CheckBox>(control, "ChkEmailNotification_schctrl").Enabled);
            Assert.False(Field<TextBox>(control, "txtEmailNotification").Enabled);
            Assert.True(Field<PictureBox>(control, "pictSchFreqDis").Visible);
            Assert.True(Field<DateTimePicker>(control, "DTPicker").Enabled);
            Assert.True(Field<CheckBox>(control, "chkCutoffTime_schctrl").Enabled);

            // Switching a locked control back on does not hold: its Enabled reads false right
            // after being set.
            Field<CheckBox>(control, "ChkEmailNotification_schctrl").Enabled = true;
            Field<CheckBox>(control, "ChkBox_Monday_schctrl").Enabled = true;
            Assert.False(Field<CheckBox>(control, "ChkEmailNotification_schctrl").Enabled);
            Assert.False(Field<CheckBox>(control, "ChkBox_Monday_schctrl").Enabled);
        }
    }
}
