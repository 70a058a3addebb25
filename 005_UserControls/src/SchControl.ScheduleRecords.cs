/*
 * Manages the backup schedule records behind this control: it creates a default schedule on a
 * user's first login, loads stored records into m_schlist, fills a Scheduledval from the form's
 * controls, turns a record into an XML item or a preview line, and loads a chosen record back into
 * the controls. FillSchList rebuilds m_schlist, and Sch_Filldata uses that list to decide whether
 * a record needs a new number, so the list should be filled first. Sch_Filldata and
 * Sch_ShowSelectedRecord use the same day-digit and mail-notification codes, in opposite
 * directions. The methods also share m_NoSchFlag, m_NoUserNameFlag and _showlistview.
 * Sch_ShowSelectedRecord also records the values it loads in BriveDorInitSchData.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using Microsoft.Win32;
using System.Globalization;
using IDComponent.Utility;
using IDComponent;
using IDComponent.Scheduler;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;
using LocalizationUtility = UserControls.Utility.LocalizationUtility;


namespace UserControls
{
    /// <summary>
    /// CONTROL for scheduling the BACKUP
    /// </summary>
    public partial class SchControl : UserControl
    {
        /// <summary>
        /// This function is used to create temporary schedule msgdata for the current user.
        /// This function is called only when there is no schedlued data for the current user.
        /// </summary>
        private void CreateTempData()
        {
            // A FirstLogin value of "0" or empty in the user's server ini counts as a first login;
            // any other value leaves the schedule untouched.
            string sFirstLoginFlag = "";

            // Sch_Filldata reads this flag: while it is true and the set is not the restore set, a
            // new record number is allocated and the flag is cleared.
            m_NoUserNameFlag = true;

            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            string emailName = "";
            try
            {
                // When m_NoSchFlag is set, no default data is built and the control switches to
                // its no-schedule display instead.
                if (m_NoSchFlag == false)
                {
                    // The first-login branch is entered only when this profile read returns a
                    // non-null value.
                    if (objUtil.ReadUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "FirstLogin", ref sFirstLoginFlag) != null)
                    {
                        // An account for which CheckforMobileOnlyAcc returns true gets no default
                        // schedule.
                        if ((!objUtil.CheckforMobileOnlyAcc(m_GlobalOp.sUsername)))
                        {
                            if ((sFirstLoginFlag == "0") || (sFirstLoginFlag == ""))
                            { //First login.
                                // Defaults for a first login: the current user, a pending update,
                                // the presenter's recommended time, every day checked and daily
                                // mode.
                                m_schstruct.username = m_GlobalOp.sUsername;
                                //writing dafult user name and set
                                bNeedUpdate = true;

                                DTPicker.Value = m_SchPresenter.RecommendedTimeDefault();

                                // Check emailName
                                objUtil.ReadUserProfile(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EmailUserName", ref emailName);
                                // The stored email name is used only if it contains "@"; otherwise
                                // notification stays as the designer left it.
                                if ((!string.IsNullOrEmpty(emailName)) && (emailName.Contains("@")))
                                {
                                    ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                                    txtEmailNotification.Text = emailName;
                                }

                                // Checking every checkbox in the days panel selects all seven
                                // days, which matches the daily checkbox set just below.
                                foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                                {
                                    if (ctrl is CheckBox)
                                    {
                                        (ctrl as CheckBox).CheckState = CheckState.Checked;
                                    }
                                }

                                this.chkDaily_schctrl.Checked = true;

                                // The defaults are saved before the list is refreshed, so
                                // UpdateSchListView can show the new record.
                                this.SaveScheduleData();
                                this.UpdateSchListView();
                            }
                        }
                    }
                    // Profile names are written whenever m_NoSchFlag is false, whether or not this
                    // was a first login.
                    objUtil.WriteProfileNames();
                }
                else
                {
                    DisplayNoSchData(true);
                }
            }
            catch (System.Exception ex)
            {
                string err = ex.Message;
                // Failures are only traced; the control is left in whatever state it reached.
                this.Write_Trace("CreateTempData" + "  " + err);
            }//End of CreateTempData()
        }

        /// <summary>
        /// This function is added to the listview to display the scheduled value for the current users data
        /// </summary>
        /// <param name="schdat"></param>
        private void AddtoListView(Scheduledval schdat)
        {
            ListViewItem litem = null;
            string sCurrRecNo = "";

            String strNxtSchDateTime = "";
            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);

            try
            {
                // The record number in the cur_rec tag of the schedule data file marks the record
                // currently running; in list-view mode its row is labelled as in progress.
                sCurrRecNo = objUtil.CustomXMLReadTagValue(m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "cur_rec");
                // A record with a null or empty next-transfer time adds no row and changes neither
                // m_NxtSchTime nor the no-schedule state.
                if ((schdat.Nexttransfer != null) && (schdat.Nexttransfer != ""))
                {
                    // The stored time must match "MM-dd-yyyy H:mm:ss" exactly; it is redisplayed
                    // in the current culture's format. A mismatch throws, the catch traces it and
                    // no row is added.
                    strNxtSchDateTime = (DateTime.ParseExact(schdat.Nexttransfer, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture)).ToString();
                    if ((strNxtSchDateTime != ""))
                    {
                        // Without the list view the fourth column shows weekdayDescrcode's text
                        // for the day codes; with it, the fourth column shows the backup set name
                        // and the second the status.
                        if (_showlistview == false)
                        {
                            litem = new ListViewItem(new string[] { strNxtSchDateTime, "", schdat.username, weekdayDescrcode(schdat.ScheduledForDay.Trim()) });
                        }
                        else
                        {
                            if (schdat.recordno == sCurrRecNo)
                            {
                                litem = new ListViewItem(new string[] { strNxtSchDateTime, LocalizationUtility.GetLocalizedMessage("MSG_INPRGS"), schdat.username, schdat.BackupsetName });
                            }
                            else
                            {
                                litem = new ListViewItem(new string[] { strNxtSchDateTime, "", schdat.username, schdat.BackupsetName });
                            }
                            // The Tag carries the set name only in list-view mode; rows built for
                            // the other mode have no Tag.
                            litem.Tag = schdat.BackupsetName;
                        }

                        // m_NxtSchTime follows the most recently added row, or "Immediate" while
                        // the immediate checkbox is checked.
                        if (chkImmediate_schctrl.Checked)
                        {
                            m_NxtSchTime = "Immediate";
                        }
                        else
                        {
                            m_NxtSchTime = strNxtSchDateTime;
                        }
                        // Each row is inserted at the top, so rows end up in the reverse of the
                        // order this method is called.
                        Sch_list_lv.Items.Insert(0, litem);


                        //If there exists a backup set, but no schedule data
                        //Schedule data will be created for the backup set saving the set name on the current user
                        //And so we call DisplayNoSchData(false) here. Which is the point where we know of the existance of a schedule data.
                        if (m_NoSchFlag == true && _showlistview == true)
                        {
                            // The first row shown in list-view mode clears the no-schedule state
                            // once and saves the preference; later rows skip this because
                            // m_NoSchFlag is then false.
                            DisplayNoSchData(false);
                            m_NoSchFlag = false;
                            SavePreference();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.Write_Trace("AddtoListView(Scheduledval)" + "  " + ex.Message);
            }
        }//End of AddtoListView() function

        /// <summary>
        /// This function is used to fill the listview with scheduled data.
        /// </summary>
        /// <param name="schdata"></param>
        private void FillSchList(string schdata)
        {
            try
            {
                // m_schlist is cleared before the rebuild, so each call replaces the list rather
                // than adding to it.
                List<string> schList = m_SchPresenter.GetSchListItems(IBCOMMON);
                m_schlist.Clear();

                for (int i = 0; i < schList.Count; i++)
                {
                    Scheduledval currSchListItem = new Scheduledval();
                    // The parse result is not checked; a record is kept only if it has a non-empty
                    // set name, a non-null username and a non-null record number.
                    LoadToSchedulerStruct(schList[i], ref currSchListItem);

                    if (!(string.IsNullOrEmpty(currSchListItem.BackupsetName)))
                    {
                        if(currSchListItem.username != null)
                        {
                            if(currSchListItem.recordno != null)
                        {
                        m_schlist.Add(currSchListItem);
                    }
                        }
                    }
                }
                // Remove duplicate in Scheduledval.
                m_schlist = m_schlist.Distinct(new SchDataCompare()).ToList();
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                Write_Trace("FillSchList(string)" + "  " + err);
            }
            return;
        }//End of FillSchList() function

        /// <summary>
        /// This function is used to load Scheduledval with schstring.
        /// </summary>
        /// <param name="schstring"></param>
        /// <param name="schdat"></param>
        private static bool LoadToSchedulerStruct(string schstring, ref Scheduledval schdat)
        {
            // Wraps Util.LoadSchedulerStructure, which fills the ref struct from one stored
            // schedule string.
            return Util.LoadSchedulerStructure(schstring, ref schdat);
        }//End of function LoadToSchedulerStruct

        

        /// <summary>
        /// This function is used to build schedule data in XMLTag format.
        /// </summary>
        /// <param name="wizsch"></param>
        /// <param name="OutBuffer"></param>
        /// <returns></returns>
        private bool BuildXMLOutput(Scheduledval wizsch, ref string sOutBuffer)
        {
            string xmlData = "";
            try
            {
                // Produces one self-closing item element. Its attribute names differ from the
                // field names in places: schtime holds Actualtransfer, freq holds ScheduledForDay
                // and cutoff holds CuttOffTime.
                xmlData = "<item recno=\"" + wizsch.recordno + "\" bksetname=\"" + wizsch.BackupsetName + "\" nxttrftime=\"" + wizsch.Nexttransfer + "\" schtime=\"" + wizsch.Actualtransfer + "\" dstpath=\"" + wizsch.destination + "\" encopt=\"" + wizsch.EncOption + "\" mirropt=\"" + wizsch.Mirroring + "\" mailnoti=\"" + wizsch.mailnoti + "\" email=\"" + wizsch.Mailto + "\" uname=\"" + wizsch.username + "\" freq=\"" + wizsch.ScheduledForDay + "\" cutoff=\"" + wizsch.CuttOffTime + "\" ProfileUser=\"" + wizsch.ProfileUser + "\" Drive=\"" + wizsch.Drive + "\"/>";
                sOutBuffer = xmlData;
                // On success the caller's buffer gets the element; on an exception the buffer is
                // left as it was and false is returned.
                return true;
            }
            catch
            {
                return false;
            }

        }//End of BuildXMLOutput() function

        /// <summary>
        /// This function will get schedule item that are added to the listview.
        /// </summary>
        /// <param name="listviewitems"></param>
        private void GetSchList(ref List<ListViewItem> listviewitems)
        {
            try
            {
                // Rows are appended to the caller's list, which is not cleared. Index 0 is the row
                // inserted most recently by AddtoListView.
                for (int i = 0; i < Sch_list_lv.Items.Count; ++i)
                {
                    listviewitems.Add(Sch_list_lv.Items[i]);
                }
            }
            catch (Exception exc)
            {
                string err = exc.Message;
                this.Write_Trace("GetSchList" + "  " + err);
            }
        }//End of GetSchList() function

               /// <summary>
        /// This function will get the index from list(frequency).
        /// </summary>
        /// <param name="ItemData"></param>
        /// <returns></returns>
        private int GetFrequencyIndex(string ItemData)
        {
            string item = ItemData;
            // Matching is exact and case-sensitive; any other text, including null, falls to 0.
            // Texts returned by LoadScheduledDateParam map to 3, 7, 6 or 4.
            switch (item)
            {
                case "Once":
                    return 1;
                case "Hourly":
                    return 2;
                case "Daily":
                    return 3;
                case "Weekly":
                    return 4;
                case "Monthly":
                    return 5;
                case "Weekdays (Mon - Fri)":
                    return 6;
                case "WeekEnd (Sun & Sat)":
                    return 7;
                default:
                    return 0;
            }
        }//End of GetFrequencyIndex() function

        /// <summary>
        /// This function will fill the destination path only for standard(nonmirror) backup.
        /// </summary>
        /// <param name="schstruct"></param>
        private void Sch_Filldata(ref Scheduledval schstruct)
        {
            string sRetVal = string.Empty;
            string nextSchTime = string.Empty;
            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);

            // The original record number is kept because it may be replaced below, and the final
            // step looks the list entry up by this value.
            String recordNum = schstruct.recordno;

            try
            {
                // While m_NoSchFlag is set the struct and m_schlist are left unchanged.
                if (m_NoSchFlag == false)
                {
                    if (schstruct.BackupsetName == "" || schstruct.BackupsetName == null)
                    {
                        // A record with no set name is given a default name built from the current
                        // user.
                        schstruct.BackupsetName = "Default BackupSet_" + Util.CurrentUser(m_GlobalOp.sAppPath);
                    }
                    if (this.ChkEmailNotification_schctrl.Checked == true)
                    {
                        // Semicolons in the address text become commas. mailnoti uses "3" for
                        // always, "2" for failure only and "0" for none; Sch_ShowSelectedRecord
                        // reads the same codes.
                        schstruct.Mailto = this.txtEmailNotification.Text.Replace(';', ',');
                        if (this.txtEmailNotification.Text.Trim().ToString() != "")
                        {
                            schstruct.mailnoti = (this.rbnNotifyAlways_schctrl.Checked ? "3" : "2");
                        }
                        else
                        {
                            schstruct.mailnoti = "0";
                        }
                    }
                    else
                    {
                        schstruct.Mailto = "";
                        schstruct.mailnoti = "0";
                    }
                    if (this.chkCutoffTime_schctrl.Checked == true)
                    {
                        // The cutoff is stored as the picker's display text; it is also written to
                        // the user's server profile under "<set name>_Cutoff", but only while
                        // _blockkupdate is true.
                        schstruct.CuttOffTime = this.DTPCutoffTime.Text;
                        if (_blockkupdate == true) { objUtil.WriteUserServerProfile(schstruct.BackupsetName + "_Cutoff", this.DTPCutoffTime.Text, m_GlobalOp.sUsername); }
                    }
                    else
                    {
                        schstruct.CuttOffTime = "";
                    }
                    if (this.chkImmediate_schctrl.Checked == true)
                    {
                        // An immediate schedule takes the current time in the current culture's
                        // default format and the day code "Immediate".
                        schstruct.Nexttransfer = DateTime.Now.ToString();
                        schstruct.ScheduledForDay = "Immediate";
                    }
                    else
                    {
                        // A non-empty m_NextSch takes priority over the time the presenter
                        // computes from the day selection, monthly date and time picker.
                        if (m_NextSch == "")
                        {
                            nextSchTime = m_SchPresenter.pSch_Build_Date(
                                GetDayChkBoxCaption(), DTPMonthly.Value, DTPicker.Value);
                        }
                        else
                        {
                            nextSchTime = m_NextSch;
                        }

                        try
                        {
                            schstruct.Nexttransfer = nextSchTime;
                        }
                        catch (Exception ex)
                        {
                            objUtil.Write_Trace("Sch_Filldata" +
                                " nextSchTime: " + nextSchTime + ": " +
                                ex.Message);
                        }

                        // Commas are removed from the day caption, so a value such as "2,4" is
                        // stored as "24".
                        schstruct.ScheduledForDay = GetDayChkBoxCaption().Replace(",", "");
                    }

                    // Actualtransfer is always set to the time of this call.
                    schstruct.Actualtransfer = DateTime.Now.ToString();

                    objUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref sRetVal);
                    
                    // The set type, together with the MIRROR flag read above and the set name,
                    // decides the mirroring value and destination.
                    BackupSetType? txtBackType = objUtil.GetBackupsetType(schstruct.BackupsetName, m_GlobalOp.sUsername);

                    // Standard (non-mirror) storage applies only when MIRROR is "0", the set is
                    // not a guest-drive capture and its name does not end in "[local]"
                    // (case-insensitive). Its destination is the saved backup location, or the
                    // computer name between "//" pairs when that is empty.
                    if (sRetVal == "0" && txtBackType != BackupSetType.CaptureBackuptoguestDrive && !schstruct.BackupsetName.ToLowerInvariant().EndsWith("[local]"))
                    {
                        schstruct.Mirroring = "0";
                        string sBkLocation = "";
                        objUtil.Read_File_Line(m_GlobalOp.sAppPath + IBCOMMON + "\\" + m_GlobalOp.sUsername + "\\", BACKUP_LOCATION, ref sBkLocation);
                        if (sBkLocation != "")
                        {
                            schstruct.destination = sBkLocation;
                        }
                        else
                        {
                            schstruct.destination = "//" + objUtil.GetCompName(m_GlobalOp.sUsername) + "//";
                        }
                    }
                    else
                    {
                        // Every other case is stored as mirroring with "/" as destination.
                        schstruct.Mirroring = "1";
                        schstruct.destination = "/";
                    }

                    // The restore set overrides the destination chosen above with the current
                    // restore location, or with the user's Personal (Documents) folder if none is
                    // set.
                    if (schstruct.BackupsetName.ToLowerInvariant() == RESTORE_SET.ToLowerInvariant())
                    {
                        if (!string.IsNullOrEmpty(this.CurRestoreLocation))
                        {
                            schstruct.destination = this.CurRestoreLocation;
                        }
                        else
                        {
                            schstruct.destination = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        }                        
                    }

                    // Encryption is "1" only for an "IBWIN" account type whose ENCON value is "1";
                    // every other combination gives "0".
                    schstruct.EncOption = "0";

                    string sAccType = "";
                    objUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + @"\" + m_GlobalOp.sUsername + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sAccType);
                    if (sAccType == "IBWIN")
                    {
                        String sEncOn = "";
                        objUtil.ReadUserProfile(m_GlobalOp.sAppPath + IBCOMMON + @"\" + m_GlobalOp.sUsername + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ENCON", ref sEncOn);
                        if (sEncOn == "1")
                        { 
                            schstruct.EncOption = "1";
                        }
                        else
                        {
                            schstruct.EncOption = "0";
                        }
                    }
                    else
                    {
                        schstruct.EncOption = "0";
                    }


                    // A null record number is compared as empty so the lookup below cannot match a
                    // null.
                    String recno = (null != schstruct.recordno) ? schstruct.recordno : String.Empty;
                    // A new number is given when the first-login flag is set (except for the
                    // restore set), when the record has no number, or when its number is not in
                    // m_schlist. In those cases the record is appended and the flag cleared;
                    // existing records keep their number and ProfileUser.
                    if ((m_NoUserNameFlag == true && schstruct.BackupsetName != RESTORE_SET) || ((schstruct.recordno == "") || (schstruct.recordno == null) || (!m_schlist.Any(k => k.recordno == recno))))
                    {
                        schstruct.recordno = m_SchPresenter.GetNewSchRecordNo(IBCOMMON).ToString();
                        //To create unique schedule record on each user...For admin authentication schedule error resolution...
                        schstruct.ProfileUser = Util.CurrentUser(m_GlobalOp.sAppPath);
                        // Updating recordNum lets the final replacement find the entry that was
                        // just appended.
                        recordNum = schstruct.recordno;
                        m_schlist.Add(schstruct);
                        m_NoUserNameFlag = false;
                    }
                    string PortableDrive = string.Empty;
                    objUtil.ReadUserProfile(
                            m_GlobalOp.sAppPath + IBCOMMON + "\\",
                            IBWINIDRIVEINI, 
                            ELMERAIDRIVE, 
                            "PortableDrive", 
                            ref PortableDrive);
                    // Drive gets the trimmed PortableDrive value, or empty when none is
                    // configured.
                    if (!string.IsNullOrEmpty(PortableDrive))
                    {
                        schstruct.Drive = PortableDrive.Trim();
                    }
                    else
                    {
                        schstruct.Drive = "";
                    }

                    // The list entry with the matching record number is replaced by the completed
                    // struct. If none matches, IndexOf gives -1 and the indexer throws; the catch
                    // traces it, and the ref argument keeps the values already filled in.
                    m_schlist[m_schlist.IndexOf(m_schlist.Where(
                        itm => itm.recordno == recordNum).FirstOrDefault())] = 
                        schstruct;
                }
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                this.Write_Trace("Sch_Filldata(string)" + "  " + err);
            }
        }// End Sch_Filldata()

        /// <summary>
        /// This function is called to write the current scheduled data.
        /// This function calls the customized xmltag writing function to write the schedule data.
        /// </summary>
        /// <param name="schstruct"></param>
        private void WriteData(Scheduledval schstruct)
        {
            // Delegates to WriteSchData, which does the actual writing.
            this.WriteSchData(schstruct);
        }// End WriteData() function

        /// <summary>
        /// Write the preview of scheduled data.
        /// </summary>
        /// <param name="m_schstruct"></param>
        private void WritePrvSchData(Scheduledval m_schstruct)
        {
            string sOutBuffer = "";
            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);

            try
            {

                // A record with an empty next-transfer time is not written at all.
                if (m_schstruct.Nexttransfer == "")
                {
                    return;
                }

                // Fields are separated by two char 8 characters, in a fixed order that readers of
                // the preview file depend on. Both times are parsed with the current culture and
                // rewritten as "MM-dd-yyyy H:mm:ss"; a parse failure goes to the catch and nothing
                // is written. The username comes from m_GlobalOp, not from the record.
                sOutBuffer = m_schstruct.recordno + (char)8 + (char)8 +
                m_schstruct.BackupsetName + (char)8 + (char)8 +
                Convert.ToDateTime(m_schstruct.Nexttransfer).ToString("MM-dd-yyyy H:mm:ss") + (char)8 + (char)8 +
                Convert.ToDateTime(m_schstruct.Actualtransfer).ToString("MM-dd-yyyy H:mm:ss") + (char)8 + (char)8 +
                m_schstruct.destination + (char)8 + (char)8 +
                m_schstruct.Frequency + (char)8 + (char)8 +
                m_schstruct.Type + (char)8 + (char)8 +
                "0" + (char)8 + (char)8 +
                m_schstruct.Mailto + (char)8 + (char)8 +
                m_schstruct.Ccto + (char)8 + (char)8 +
                m_schstruct.hostname + (char)8 + (char)8 +
                m_schstruct.Attachlog + (char)8 + (char)8 +
                m_schstruct.EncOption + (char)8 + (char)8 +
                m_schstruct.Mirroring + (char)8 + (char)8 +
                m_schstruct.mailnoti + (char)8 + (char)8 +
                m_schstruct.Datesort + (char)8 + (char)8 +
                m_GlobalOp.sUsername + (char)8 + (char)8 +
                "1" + (char)8 + (char)8 +
                m_schstruct.deletefile + (char)8 + (char)8 +
                m_schstruct.ScheduledForDay;

                // The line is written with Encoding.Unicode, that is UTF-16.
                objUtil.File_WriteAppend(
                    m_GlobalOp.sAppPath + "\\" + IBCOMMON + "\\",
                    PRV_SCH_DATA_FILE, sOutBuffer, false, false,
                    0, Encoding.Unicode);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                this.Write_Trace("WritePrvSchData(Scheduledval)" + "  " + err);
            }
        }// End WritePrvSchData() function

        /// <summary>
        /// This function is used for setting the parameter to load the scheduled date.
        /// </summary>
        /// <param name="dateforschedule"></param>
        /// <param name="nexttrfdatetime"></param>
        /// <returns></returns>
        private string LoadScheduledDateParam(string dateforschedule, string nexttrfdatetime)
        {
            string sType = "0";

            // Only exact digit strings map to a type: "1234567" gives Daily, "17" the weekend
            // type, "23456" weekdays and a single digit Weekly. Any other order or set, such as
            // "71", gives "0". A null argument throws when ToLower is called.
            if (dateforschedule.ToLower() == "1" + "2" + "3" + "4" + "5" + "6" + "7" )
            {
                sType = "Daily";
            }
            else if (dateforschedule.ToLower() == "1" + "7" )
            {
                sType = "WeekEnd (Sun & Sat)";
            }
            else if (dateforschedule.ToLower() == "2" + "3" + "4" + "5" + "6")
            {
                sType = "Weekdays (Mon - Fri)";
            }
            else if (dateforschedule.ToLower() == "1" || dateforschedule.ToLower() == "2" || dateforschedule.ToLower() == "3" || dateforschedule.ToLower() == "4" || dateforschedule.ToLower() == "5" || dateforschedule.ToLower() == "6" || dateforschedule.ToLower() == "7")
            {
                sType = "Weekly";
            }
            else
            {
                sType = "0";
            }
            return sType;
        }// End LoadScheduledDateParam()

        /// <summary>
        /// This function is used to add scheduling strings to the list.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        private void AddToBriveDorSchInitSettings(string key, string value)
        {
            // Adds the key or overwrites it, so the last value stored under a key wins.
            if (!this.BriveDorInitSchData.ContainsKey(key))
            {
                this.BriveDorInitSchData.Add(key, value);
            }
            else
            {
                this.BriveDorInitSchData[key] = value;
            }
        }//End of AddToBriveDorSchInitSettings() function

        /// <summary>
        /// This function is used to display the selected shedule.
        /// </summary>
        /// <param name="schdata"></param>        
        public void Sch_ShowSelectedRecord(Scheduledval schdata)
        {
            int index = 0;            
            string sDayofWeek = "";

            Util objUtil = new Util(m_GlobalOp.sAppPath, m_GlobalOp.sEXEPath);
            // m_bIsShowMode stays set while a record is being loaded into the controls; the
            // finally block clears it even on an early return or an exception.
            m_bIsShowMode = true;
            try
            {
                // In list-view mode a record is always shown, even if m_NoSchFlag was set.
                if (_showlistview == true)
                {
                    m_NoSchFlag = false;
                }

                if (m_NoSchFlag == true)
                {
                    DisplayNoSchData(true);
                    return;
                }
                else
                {
                    DisplayNoSchData(false);
                }

                // bNeedUpdate is cleared, since the values loaded next come from the saved record
                // and not from the user.
                bNeedUpdate = false;
                // Nexttransfer must match "MM-dd-yyyy H:mm:ss"; otherwise the exception is traced
                // and the rest of the loading, including LoadPreference, is skipped.
                DTPicker.Value = DateTime.ParseExact(schdata.Nexttransfer, "MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                AddToBriveDorSchInitSettings("SCHDATE", DTPicker.Value.ToString());

                // An empty day code skips the frequency, email and cutoff loading and goes
                // straight to LoadPreference; a null day code throws.
                if (!(schdata.ScheduledForDay.Equals("")))
                {
                    sDayofWeek = schdata.ScheduledForDay.Trim();
                    // All day boxes and mode checkboxes are cleared first, so only the record's
                    // own settings end up checked.
                    foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                    {
                        if (ctrl is CheckBox)
                        {
                            (ctrl as CheckBox).CheckState = CheckState.Unchecked;
                        }
                    }
                    chkDaily_schctrl.CheckState = CheckState.Unchecked;
                    chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                    optHourly_schctrl.CheckState = CheckState.Unchecked;

                    strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                    strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                    this.chkDaily_schctrl.Text = strResourceValue;
                    this.pictSelDayHelp.Show();

                    // Any day code other than "1234567", "Immediate", monthly or hourly is read as
                    // a list of day digits.
                    if ((sDayofWeek.CompareTo("1234567") != 0) && (sDayofWeek.CompareTo("Immediate") != 0)
                        && sDayofWeek.ToLower().CompareTo("monthly") != 0
                        && sDayofWeek.ToLower().CompareTo("hourly") != 0)
                    {
                        // Each digit checks one box, with 1 for Sunday through 7 for Saturday;
                        // "246", for example, checks Monday, Wednesday and Friday. Other
                        // characters check nothing.
                        for (int m = 0; m < sDayofWeek.Length; m++)
                        {
                            strResourceValue = LocalizationUtility.GetLocalizationString("MSG_WEEKDAYS");
                            strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : " Week-Day(s)";
                            switch (sDayofWeek.Substring(m, 1))
                            {
                                case "1": ChkBox_Sunday_schctrl.CheckState = CheckState.Checked;
                                    break;
                                case "2": ChkBox_Monday_schctrl.CheckState = CheckState.Checked;
                                    break;
                                case "3": ChkBox_Tuesday_schctrl.CheckState = CheckState.Checked;
                                    break;
                                case "4": ChkBox_Wednesday_schctrl.CheckState = CheckState.Checked;
                                    break;
                                case "5": ChkBox_Thursday_schctrl.CheckState = CheckState.Checked;
                                    break;
                                case "6": ChkBox_Friday_schctrl.CheckState = CheckState.Checked;
                                    break;
                                case "7": ChkBox_Saturday_schctrl.CheckState = CheckState.Checked;
                                    break;
                            }
                            this.chkDaily_schctrl.Text = strResourceValue;
                            this.pictSelDayHelp.Hide();
                            
                        }

                        // The daily checkbox is checked if at least one day box ended up checked.
                        for (index = 0; index < Panel_DaysCheckBox.Controls.Count; index++)
                        {
                            if (Panel_DaysCheckBox.Controls[index] is CheckBox 
                                && (Panel_DaysCheckBox.Controls[index] as CheckBox).Checked == true)
                            {
                                chkDaily_schctrl.CheckState = CheckState.Checked;
                            }
                        }

                        chkImmediate_schctrl.CheckState = CheckState.Unchecked;
                        optMonthly.CheckState = CheckState.Unchecked;
                        optHourly_schctrl.CheckState = CheckState.Unchecked;
                        DTPicker.Enabled = true;

                        // Save sorted schedule Days.
                        char[] sDays = sDayofWeek.ToCharArray();
                        // Digits are sorted so the saved value does not depend on stored order:
                        // "52" is saved as "25". A non-digit character makes short.Parse throw,
                        // which the outer catch traces.
                        string[] sSortedScheduleDays = sDays
                               .Cast<char>()
                               .OrderBy(day => short.Parse(day.ToString()))
                               .Select(day => day.ToString())
                               .ToArray();

                        AddToBriveDorSchInitSettings("SCHEDULEDFORDAY", string.Join("", sSortedScheduleDays));
                    }
                    else if (sDayofWeek.CompareTo("Immediate") == 0)
                    {
                        // Immediate mode marks m_NxtSchTime as "Immediate" and shows the daily
                        // caption with its help icon.
                        chkImmediate_schctrl.CheckState = CheckState.Checked;
                        this.m_NxtSchTime = "Immediate";

                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                        strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                        this.chkDaily_schctrl.Text = strResourceValue;
                        this.pictSelDayHelp.Show();

                        AddToBriveDorSchInitSettings("SCHEDULEDFORDAY", "Immediate");
                    }
                    else if (sDayofWeek.CompareTo("Monthly") == 0)
                    {
                        optMonthly.CheckState = CheckState.Checked;
                        DTPMonthly.Enabled = true;
                        // Only the day of the saved time is used, with the current month and year,
                        // and it is capped to this month's length: a saved 31st shows as the 30th
                        // in a 30-day month.
                        int monthlyDay = DateTime.ParseExact(schdata.Nexttransfer, "MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture).Day;
                        DTPMonthly.Value = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
                                Math.Min(monthlyDay, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)));

                        AddToBriveDorSchInitSettings("SCHEDULEDFORDAY", "Monthly");
                    }
                    else if (sDayofWeek.ToLower().CompareTo("Hourly".ToLower()) == 0)
                    {
                        // Hourly mode restores the daily caption and help icon but checks no day
                        // boxes.
                        optHourly_schctrl.CheckState = CheckState.Checked;
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                        strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                        this.chkDaily_schctrl.Text = strResourceValue;
                        this.pictSelDayHelp.Show();

                        AddToBriveDorSchInitSettings("SCHEDULEDFORDAY", "Hourly");
                    }
                    else if (sDayofWeek.CompareTo("1234567") == 0)
                    {
                        // "1234567" means every day: all day boxes and the daily checkbox are
                        // checked.
                        chkDaily_schctrl.CheckState = CheckState.Checked;
                        foreach (Control ctrl in Panel_DaysCheckBox.Controls)
                        {
                            if (ctrl is CheckBox)
                            {
                                (ctrl as CheckBox).CheckState = CheckState.Checked;
                            }
                        }
                        strResourceValue = LocalizationUtility.GetLocalizationString("MSG_DLYSCH");
                        strResourceValue = !string.IsNullOrEmpty(strResourceValue) ? strResourceValue : "Daily Schedule";
                        this.chkDaily_schctrl.Text = strResourceValue;
                        this.pictSelDayHelp.Show();

                        DTPicker.Enabled = true;

                        AddToBriveDorSchInitSettings("SCHEDULEDFORDAY", "1234567");
                    }

                    // Codes "3" (always) and "2" (failure only) turn email notification on; a
                    // saved address is copied only when it is not empty, otherwise the box keeps
                    // its text.
                    if (schdata.mailnoti.CompareTo("3") == 0)
                    {
                        ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                        rbnNotifyFailure_schctrl.Enabled = true;
                        rbnNotifyAlways_schctrl.Enabled = true;
                        rbnNotifyAlways_schctrl.Checked = true;
                        if (schdata.Mailto != "")
                        {
                            txtEmailNotification.Text = schdata.Mailto;
                        }
                        txtEmailNotification.Enabled = true;
                        txtEmailNotification.ForeColor = Color.Black;

                        AddToBriveDorSchInitSettings("EMAIL", "1");
                        AddToBriveDorSchInitSettings("NOTIFYALWAYS", "1");
                        AddToBriveDorSchInitSettings("NOTIFYFAILURE", "0");
                    }
                    else if (schdata.mailnoti.CompareTo("2") == 0)
                    {
                        ChkEmailNotification_schctrl.CheckState = CheckState.Checked;
                        rbnNotifyFailure_schctrl.Enabled = true;
                        rbnNotifyAlways_schctrl.Enabled = true;
                        rbnNotifyFailure_schctrl.Checked = true;
                        if (schdata.Mailto != "")
                        {
                            txtEmailNotification.Text = schdata.Mailto;
                        }
                        txtEmailNotification.Enabled = true;

                        AddToBriveDorSchInitSettings("EMAIL", "1");
                        AddToBriveDorSchInitSettings("NOTIFYFAILURE", "1");
                        AddToBriveDorSchInitSettings("NOTIFYALWAYS", "0");
                    }
                    else
                    {
                        // Any other code turns notification off; the address text is cleared only
                        // in list-view mode.
                        rbnNotifyFailure_schctrl.Checked = false;
                        rbnNotifyAlways_schctrl.Checked = false;
                        rbnNotifyFailure_schctrl.Enabled = false;
                        rbnNotifyAlways_schctrl.Enabled = false;
                        ChkEmailNotification_schctrl.CheckState = CheckState.Unchecked;
                        this.txtEmailNotification.Enabled = false;
                        if(this._showlistview)
                        {
                            this.txtEmailNotification.Text = "";
                            this.txtEmailNotification.Enabled = false;
                        }

                        AddToBriveDorSchInitSettings("EMAIL", "0");
                        AddToBriveDorSchInitSettings("NOTIFYFAILURE", "0");
                        AddToBriveDorSchInitSettings("NOTIFYALWAYS", "0");
                    }


                    // When the box still shows the literal example text, the localized example
                    // message is saved in its place.
                    if (!string.IsNullOrEmpty(txtEmailNotification.Text)
                        && txtEmailNotification.Text == "Example: test@myworld.com;test@sample.com")
                    {
                        AddToBriveDorSchInitSettings("EMAILADDRESS", LocalizationUtility.GetLocalizedMessage("MSG_EXAMPLE_EMAIL"));
                    }
                    else
                    {
                        AddToBriveDorSchInitSettings("EMAILADDRESS", txtEmailNotification.Text);
                    }
                    
                    // Loading Cutoff Time
                    if (!(string.IsNullOrEmpty(schdata.CuttOffTime)))
                    {
                        // A saved cutoff time checks and enables the cutoff controls.
                        this.chkCutoffTime_schctrl.CheckState = CheckState.Checked;
                        this.DTPCutoffTime.Enabled = true;
                        this.pictCutOffDis.Visible = false;
                        this.chkCutoffTime_schctrl.Enabled = true;
                        try
                        {
                            // The saved cutoff is parsed with the current culture; on failure the
                            // error is silently ignored, so neither CUTOFFTIMEVAL nor CUTOFFTIME
                            // is recorded, although the checkbox stays checked.
                            this.CutoffTime = Convert.ToDateTime(schdata.CuttOffTime);
                            AddToBriveDorSchInitSettings("CUTOFFTIMEVAL", this.CutoffTime.ToString());
                            AddToBriveDorSchInitSettings("CUTOFFTIME", "1");
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        this.chkCutoffTime_schctrl.CheckState = CheckState.Unchecked;
                        // The cutoff picker is left enabled even when no cutoff is saved.
                        this.DTPCutoffTime.Enabled = true;
                        this.pictCutOffDis.Visible = false;

                        AddToBriveDorSchInitSettings("CUTOFFTIME", "0");
                    }
                }

                // Preferences are loaded only after the record's values have been applied, and
                // only if nothing above threw.
                LoadPreference();
            }
            catch (Exception ex)
            {
                string err = ex.Message;
                Write_Trace("Sch_ShowSelectedRecord(Scheduledval)" + "  " + err);
            }
            finally
            {
                m_bIsShowMode = false;
            }
        }//End of Sch_ShowSelectedRecord() function
    }
}
