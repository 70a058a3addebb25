/*
 * Tracks backup, restore and schedule status for the tray's Preferences form, and turns it into
 * progress-window updates, balloon text and notification messages. pHook swaps in fWindowProc, so
 * WM_COPYDATA messages from other processes reach pReceiveMsg, which parses the payload and drives
 * frmProgress and strBalloonTipText. pReceiveMsg can also read the same kind of data from
 * SchProgress.txt when a thread calls it. It shares the SCHJOBSTARTED entry in IniParams with
 * CheckforSchduleBackupStatus. The remaining helpers read per-user profile values, and
 * CheckforBackupError combines ReadNoofDaysforNotification, CheckforEmptySchJob and those values
 * to decide whether a missed-backup message is due and which one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO.Pipes;
using IDComponent;
using IDComponent.Utility;
using IDComponent.AppResource;
using UserControls;
using UserControls.Utility;
using Microsoft.Win32;
#pragma warning disable 1591


namespace BackupTray
{
    public partial class Preferences : Form
    {
        #region Function

        #region Backup Progress
       

        /// <summary>
        /// Takes its input from one of two sources. When bCallfromThread is false, lparam must
        /// point to a COPYDATASTRUCT from WM_COPYDATA, and dwData picks the handling: 1, 2 and 5
        /// are progress updates for Backup, Restore and Local Backup, and 15 is a bandwidth value.
        /// Any other code is ignored. When bCallfromThread is true, lparam is not used and the data
        /// comes from SchProgress.txt. Errors are only traced, so callers get no failure signal.
        /// </summary>
        private void pReceiveMsg(IntPtr lparam, bool bCallfromThread)
        {
            // strData and dt_struct are form fields, so they are reset here on every call. This
            // keeps a value from an earlier message from leaking into this one.
            strData = "";
            Util.Parser objParser = new Util.Parser();
            dt_struct = new COPYDATASTRUCT();
            GlobalType.AttributeDetails objDetail = new GlobalType.AttributeDetails();
            string strModulename = string.Empty;
            try
            {
                System.Threading.Thread.Sleep(1);
                if (!bCallfromThread)
                {
                    // The structure is copied out of unmanaged memory. lpData is read as a Unicode
                    // string further down, while the message is still being handled.
                    dt_struct = (COPYDATASTRUCT)Marshal.PtrToStructure(lparam, typeof(COPYDATASTRUCT));
                    if (((int)dt_struct.dwData == 1) || ((int)dt_struct.dwData == 2) || ((int)dt_struct.dwData == 5))
                    {
                        if ((int)dt_struct.dwData == 1)
                        {
                            strModulename = "Backup";
                        }
                        else if ((int)dt_struct.dwData == 2)
                        {
                            strModulename = "Restore";
                        }
                        else if ((int)dt_struct.dwData == 5)
                        {
                            strModulename = "Local Backup";
                        }
                        // The title is set from dwData before the payload is read, so the title
                        // changes even when the payload turns out to be a stop request.
                        frmProgress.SetTitle(strModulename);
                        strData = Marshal.PtrToStringUni(dt_struct.lpData);
                        // A "?stop" anywhere in the payload, in any letter case, ends the job. It
                        // clears the tray and balloon text, records SCHJOBSTARTED as "0", empties
                        // and hides the progress form, and returns before any XML parsing.
                        if (strData.ToLowerInvariant().IndexOf("?stop") >= 0)
                        {
                            this.bBallonVisible = false;
                            this.notifyIconTray.Text = "";
                            strBalloonTipText = "";
                            this.notifyIconTray.BalloonTipText = "";
                            AddToIniParams("SCHJOBSTARTED", "0");
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.Hide();
                            objDetail.fBkupstart = "";
                            return;
                        }
                        // Any other payload marks the job as running. CheckforSchduleBackupStatus
                        // reads this IniParams entry before it falls back to the schedule data
                        // file.
                        AddToIniParams("SCHJOBSTARTED", "1");
                        // The parser fills objDetail by reference. The branches below test its
                        // fields in a fixed order: progress, then description, then start flag
                        // "1", then the fallback.
                        objParser.XMLParser(strData, ref objDetail);

                        if (!string.IsNullOrEmpty(objDetail.fUserName))
                        {
                            frmProgress.UserName = objDetail.fUserName;
                        }

                        // This is a progress update only when fBkupstart is "0" and fName is not
                        // empty. For example, in module "Backup" with fTotpercentage "45", the
                        // balloon text is "Backup" + MSG_STAT + "45%" + MSG_COMPL +
                        // MSG_CLICK_DETAILS.
                        if (objDetail.fBkupstart == "0" && objDetail.fName != null && objDetail.fName != "")
                        {
                            if (!string.IsNullOrEmpty(objDetail.fTotpercentage) && objDetail.fTotpercentage != "0")
                            {
                                strBalloonTipText = strModulename + LocalizationUtility.GetLocalizedMessage("MSG_STAT") + objDetail.fTotpercentage + "%" + LocalizationUtility.GetLocalizedMessage("MSG_COMPL") + LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            else
                            {
                                // An empty or "0" percentage gets only the click-for-details text,
                                // so the balloon never reports 0% on this path.
                                strBalloonTipText = LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            }
                            frmProgress.SetResetBkpProgressctl(true);
                            frmProgress.UpdateProgressBar(objDetail, (Int32)dt_struct.dwData);
                        }
                        else if (!string.IsNullOrEmpty(objDetail.fDesc))
                        {
                            // fDesc is checked before fBkupstart "1", so a payload that has both
                            // shows the description. The balloon text is left as it was.
                            frmProgress.SetLablebox(objDetail.fDesc);
                            frmProgress.SetResetBkpProgressctl(false);
                        }
                        else if (objDetail.fBkupstart == "1")
                        {
                            // With fBkupstart "1", fName is shown as the label and becomes the
                            // balloon text, and the progress window is hidden.
                            frmProgress.SetLablebox(objDetail.fName);
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = objDetail.fName;
                            frmProgress.Hide();
                        }
                        else
                        {
                            // No branch matched, so the label and the balloon text are both
                            // cleared.
                            frmProgress.SetLablebox("");
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = "";
                        }
                    }
                    else if ((int)dt_struct.dwData == 15)
                    {
                        // For code 15, the raw payload string goes to SetBWValue with no XML
                        // parsing. An empty string is skipped.
                        strData = Marshal.PtrToStringUni(dt_struct.lpData);
                        if (strData != "")
                        {
                            frmProgress.SetBWValue(strData);
                        }
                    }
                }
                else if (bCallfromThread)
                {
                    // The progress file sits in LOCALPATH + IBCOMMON and is read as UTF-8 into the
                    // strData field. A blank file does nothing.
                    Util objUtil = new IDComponent.Utility.Util(LOCALPATH, FILEPATHNAME);
                    objUtil.ReadUTF8file(LOCALPATH + IBCOMMON + "\\", "SchProgress.txt", ref strData, -1);
                    if (strData.Trim() != "")
                    {
                        // Stop handling matches the message path, except that SCHJOBSTARTED is not
                        // written here.
                        if (strData.ToLowerInvariant().IndexOf("?stop") >= 0)
                        {
                            this.bBallonVisible = false;
                            this.notifyIconTray.Text = "";
                            strBalloonTipText = "";
                            this.notifyIconTray.BalloonTipText = "";
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.Hide();
                            objDetail.fBkupstart = "";
                            return;
                        }
                        objParser.XMLParser(strData, ref objDetail);

                        // As on the message path, the bar is updated when fBkupstart is "0".
                        // strModulename is always empty on this path, so the balloon text starts
                        // with the MSG_STAT text.
                        if (!string.IsNullOrEmpty(objDetail.fTotpercentage) && objDetail.fBkupstart == "0")
                        {
                            // Unlike the message path, fName is not required and a "0" percentage
                            // still gives a percentage text. For example, "0" yields MSG_STAT +
                            // "0%" + MSG_COMPL + MSG_CLICK_DETAILS.
                            strBalloonTipText = strModulename + LocalizationUtility.GetLocalizedMessage("MSG_STAT") + objDetail.fTotpercentage + "%" + LocalizationUtility.GetLocalizedMessage("MSG_COMPL") + LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                            frmProgress.SetResetBkpProgressctl(true);
                            // dt_struct was reset at the top and is not filled from a message on
                            // this path. The type code passed is therefore whatever a newly
                            // constructed COPYDATASTRUCT holds.
                            frmProgress.UpdateProgressBar(objDetail, (Int32)dt_struct.dwData);
                        }
                        else if (objDetail.fBkupstart == "1")
                        {
                            // This path has no fDesc branch, so a description-only payload falls
                            // through to the clearing branch below.
                            frmProgress.SetLablebox(objDetail.fName);
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = objDetail.fName;
                            frmProgress.Hide();
                        }
                        else
                        {
                            frmProgress.SetLablebox("");
                            frmProgress.SetResetBkpProgressctl(false);
                            strBalloonTipText = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pReceiveMsg: " + ex.Message);
            }
        }
        #endregion
        
       

        /// <summary>
        /// Replacement window procedure that pHook installs. WM_COPYDATA sets bpReceiveCall and is
        /// handled on the message path of pReceiveMsg.
        /// </summary>
        private Int32 fWindowProc(Int32 hWnd, Int32 msg, IntPtr Wparam, IntPtr lparam)
        {
            try
            {
                if (msg == WM_COPYDATA)
                {
                    this.bpReceiveCall = true;
                        pReceiveMsg(lparam, false);
                }
                // Every message, WM_COPYDATA included, is still passed to the saved previous
                // procedure, and its result is returned. The form's normal handling therefore
                // keeps working. If an exception is thrown before this line, the method returns 0
                // and the previous procedure is not called.
                return CallWindowProc(lpPrevWndProc, hWnd, msg, Wparam, lparam);
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.fWindowProc: " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Reads SUBACC from the user's server INI under LOCALPATH + IBCOMMON + user name. Only the
        /// text "true" counts, compared after trimming and in any letter case, so " TRUE " gives
        /// true and "1" gives false. Errors give false.
        /// </summary>
        private bool CheckforSubAccount(string strUserName)
        {
            string strvalue = string.Empty;
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref strvalue);
                if (strvalue.Trim().ToLowerInvariant() == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforSubAccount: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads QUOTALIMIT from the user's server INI. Only the exact trimmed text "1" means
        /// exceeded, so "01" or "true" give false. Errors give false.
        /// </summary>
        private bool CheckforQuotaExceed(string strUserName)
        {
            string strvalue = string.Empty;
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strvalue);
                if (strvalue.Trim() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforQuotaExceed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Builds a "time since last backup" text from the LastBackupMonitor-&lt;user&gt; entry in
        /// the shared INI, not the per-user one. A missing value, or one with fewer than six parts,
        /// gives an empty string.
        /// </summary>
        private string GetLastBackup(string strUserName)
        {
            string strvalue = "";
            string[] strdt = null;
            string strResult = "";
            DateTime lastSyncdate;
            string strstatus = string.Empty;

            try
            {
                strstatus = string.Empty;

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastBackupMonitor-" + strUserName, ref strvalue);

                if (strvalue.Trim() != "")
                {
                    // The value is split on '/', and the six parts are read in the order month,
                    // day, year, hour, minute, second. Index 2 is the year, and 0 and 1 are month
                    // and day.
                    strdt = strvalue.Split('/');
                    if (strdt.Length >= 6)
                    {
                        lastSyncdate = new DateTime(int.Parse(Util.ConvertToType("Int32", strdt[2])), int.Parse(Util.ConvertToType("Int32", strdt[0])),
                                                    int.Parse(Util.ConvertToType("Int32", strdt[1])), int.Parse(Util.ConvertToType("Int32", strdt[3])),
                                                    int.Parse(Util.ConvertToType("Int32", strdt[4])), int.Parse(Util.ConvertToType("Int32", strdt[5])));

                        // The span is measured from the local time now. A stored time in the
                        // future gives a negative span, and none of the unit branches below then
                        // match.
                        TimeSpan span = System.DateTime.Now.Subtract(lastSyncdate);

                        string strspan = string.Empty;
                        // Only the two largest nonzero units are reported. For example, 1 day 3
                        // hours 20 minutes formats MSG_DAYS with "1" and MSG_HR with "3", and the
                        // minutes are dropped. A span under one second leaves strspan empty.
                        if (span.Days > 0)
                        {
                            strspan = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), span.Days.ToString());
                            if (span.Hours > 0)
                            {
                                strspan += " " + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_HR"), span.Hours.ToString());
                            }
                        }
                        else if (span.Hours > 0)
                        {
                            strspan = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_HR"), span.Hours.ToString());
                            if (span.Minutes > 0)
                            {
                                strspan += " " + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_MN"), span.Minutes.ToString());
                            }
                        }
                        else if (span.Minutes > 0)
                        {
                            strspan = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_MN"), span.Minutes.ToString());
                            if(span.Seconds>0)
                            {
                                strspan += " " + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_S"), span.Seconds.ToString());
                            }
                        }
                        else if (span.Seconds > 0)
                        {
                            strspan = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_S"), span.Seconds.ToString());
                        }
                        if (strstatus.Equals("1"))
                        {
                            strResult = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_FILES_BKPD_AGO"), strspan);
                        }
                        else
                        {
                            strResult = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_THERE_NOBKP_ATMPT"), strspan);
                        }
                    }
                }
                return strResult;
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.GetLastBackup: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Reports whether a scheduled job is running, and resets a job stuck in status "2". The
        /// objUtil field is replaced here, and later calls on other methods use that new instance.
        /// </summary>
        private bool CheckforSchduleBackupStatus()
        {
            string strData = "";
            try
            {
                objUtil = new Util(LOCALPATH, FILEPATHNAME);
                // The in-memory value written by pReceiveMsg is preferred. The "status" tag of the
                // schedule data file is read only when IniParams has no SCHJOBSTARTED entry.
                if (IniParams.ContainsKey("SCHJOBSTARTED"))
                {
                    strData = IniParams["SCHJOBSTARTED"];
                }
                else
                {
                    strData = objUtil.CustomXMLReadTagValue(LOCALPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status");
                }
                if (Util.StripNull(strData, false).Trim() == "1")
                {
                    // Status "1" means running. It also restarts the timer that status "2" is
                    // measured against.
                    this.dtPrvStatus = System.DateTime.Now;
                    return true;
                }
                else if (Util.StripNull(strData, false).Trim() == "2")
                {
                    // sDTPrvStatus is filled only once, so after that the two-minute check
                    // measures from dtPrvStatus. That value is refreshed by status "1" or by a
                    // forced reset.
                    if (this.sDTPrvStatus == "")
                    {
                        dtPrvStatus = System.DateTime.Now;
                        sDTPrvStatus = System.DateTime.Now.ToString();
                    }
                    System.TimeSpan span = System.DateTime.Now.Subtract(this.dtPrvStatus);
                    // The check compares the minutes component of the span, not its total. For
                    // example, a gap of 2 minutes 30 seconds meets it.
                    if (span.Minutes >= 2)//Force stop to Backup proocess
                    {
                        // Writes status "0" back to the schedule data file and restarts the
                        // window, so a job that stays in "2" is reset about every two minutes.
                        objUtil.ChangeSchFileData("0", string.Empty);
                        this.dtPrvStatus = System.DateTime.Now;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforSchduleBackupStatus: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true when this user has no usable scheduled job. A missing schedule data file
        /// also records ScheduleEmpty=1 in IniParams and sets bEmptySch. Exceptions return false,
        /// which counts as not empty, and are not traced.
        /// </summary>
        private bool CheckforEmptySchJob(string sUserName)
        {
            bool isScheduleJobEmpty = false;
            string strData = string.Empty;
            try
            {
                if (File.Exists(LOCALPATH + IBCOMMON + "\\" + SCHDATAFILE))
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", SCHDATAFILE, ref strData);
                    if (!string.IsNullOrEmpty(strData))
                    {
                        string[] strlist = strData.Split('\n');
                        if (strlist.Length > 0)
                        {
                            // Each non-blank line sets the result until a valid job for this
                            // user is found, which ends the scan.
                            for (int i = 0; i < strlist.Length; i++)
                            {
                                if (strlist[i] != "")
                                {
                                    GlobalType.Scheduledval objScheduledval = new GlobalType.Scheduledval();
                                    // Each line is parsed into a Scheduledval.
                                    objUtil.LoadToSchedulerStruct(strlist[i], ref objScheduledval);
                                    // A usable job needs a backup set name, a day to run, and a
                                    // username equal to sUserName, with the same letter case.
                                    if (!string.IsNullOrEmpty(objScheduledval.BackupsetName) && !string.IsNullOrEmpty(objScheduledval.username) &&
                                        objScheduledval.username == sUserName && !string.IsNullOrEmpty(objScheduledval.ScheduledForDay))
                                    {
                                        isScheduleJobEmpty = false;
                                        break;
                                    }
                                    else
                                    {
                                        isScheduleJobEmpty = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        isScheduleJobEmpty = true;
                    }
                }
                else
                {
                    AddToIniParams("ScheduleEmpty", "1");
                    bEmptySch = true;
                    isScheduleJobEmpty = true;
                }
                return isScheduleJobEmpty;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns a localized missed-backup or failure message for the user, or "" when none is
        /// due. It first decides whether the notification window has passed. It then works out the
        /// days without a backup, stamps Popup_Time so the next message waits again, and picks the
        /// text from the account state and the Notifymsg flag. Any parse error in the dates below
        /// lands in the catch and gives "".
        /// </summary>
        private string CheckforBackupError(string strErrUserName)
        {
            string Notify_Err = "";
            string strBackupFailFlag = "";
            string strLastAccessDate = string.Empty;
            string strPopupAccessDate = string.Empty;
            DateTime dtLastAccessDate;
            DateTime dtPrvDate;
            int iNoofDays = 0;
            string strErrMessage = "";
            string DateFailed = "";
            string strSchDateFlag = string.Empty;
            bool isBackUpXmlOnBackDate = false;
            bool isNoSchFlag = false;
            long lSkipped = 0;
            long lScanned = 0;
            long lFailed = 0;
            long lDeleted = 0;
            string backupfailstatus = "";
            string strNoScheduleJobMessage = string.Empty;
            bool bIsEmptyScheduler = false;
            try
            {
                string strUserName = strErrUserName;
                // Both helpers run first, because the day threshold and the empty-schedule result
                // drive every later decision.
                iNoofDays = ReadNoofDaysforNotification(strErrUserName);
                bIsEmptyScheduler = CheckforEmptySchJob(strErrUserName);

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Notify_Err", ref Notify_Err);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Popup_Time", ref strPopupAccessDate);
                if (string.IsNullOrEmpty(strLastAccessDate))
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "LastSuccBkp_Noti", ref strLastAccessDate);
                }
                // Dates are stored as yyyyMMdd or yyyyMMddHHmmss. An 8-digit value is padded with
                // "000000", so it means midnight and becomes 14 digits, which the Substring calls
                // below need.
                if (strLastAccessDate.Length == 8)
                {
                    strLastAccessDate += "000000";
                }
                // With no earlier popup, the last successful backup time is used as the point to
                // measure from.
                if (string.IsNullOrEmpty(strPopupAccessDate))
                {
                    strPopupAccessDate = strLastAccessDate;
                }
                else if (strPopupAccessDate.Length == 8)
                {
                    strPopupAccessDate += "000000";
                }

                if (!string.IsNullOrEmpty(strPopupAccessDate))
                {
                    // The Substring offsets read year (0,4), month (4,2), day (6,2), hour (8,2),
                    // minute (10,2) and second (12,2). A value shorter than 14 characters throws
                    // here.
                    dtPrvDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(0, 4))),
                                               int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(4, 2))),
                                               int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(6, 2))),
                                               int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(8, 2))),
                                               int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(10, 2))),
                                               int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(12, 2))));

                    TimeSpan spanN = System.DateTime.Now.Subtract(dtPrvDate);
                    // The overdue threshold is 2 days since the last popup when the user has no
                    // scheduled job, and 7 days otherwise. The cast truncates, so 6.9 days counts
                    // as 6 and does not meet 7.
                    if(bIsEmptyScheduler)
                    {
                        if ((int)spanN.TotalDays >=2)
                        {
                            isBackUpXmlOnBackDate = true;
                        }
                    }
                    else if ((int)spanN.TotalDays >= 7 )
                    {
                        isBackUpXmlOnBackDate = true;
                    }
                }

                // Work continues only when Notify_Err is "1" or the overdue threshold was reached.
                // Otherwise the method returns "".
                if (Util.StripNull(Notify_Err, false).Trim() == "1" || isBackUpXmlOnBackDate)
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SchAlert", ref strSchDateFlag);

                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DateFailed", ref DateFailed);
                    // Popup_Time is read again, which replaces the value padded above, so it is
                    // padded again below.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Popup_Time", ref strPopupAccessDate);
                    if (string.IsNullOrEmpty(DateFailed))
                    {
                        // With no recorded failure date, the last success time is used only when
                        // the overdue threshold was reached.
                        if (isBackUpXmlOnBackDate)
                        {
                            DateFailed = strLastAccessDate;
                        }
                    }
                    if (string.IsNullOrEmpty(strPopupAccessDate))
                    {
                        strPopupAccessDate = DateFailed;
                    }

                    if (DateFailed.Length == 8)
                    {
                        DateFailed += "000000";
                    }
                    if (strPopupAccessDate.Length == 8)
                    {
                        strPopupAccessDate += "000000";
                    }

                    // A failure date is required. Without a 14-digit DateFailed after padding, no
                    // message is produced.
                    if (!string.IsNullOrEmpty(DateFailed) && DateFailed.Length == 14)
                    {
                        dtPrvDate = new DateTime(int.Parse(Util.ConvertToType("Int32", DateFailed.Substring(0, 4))),
                                                   int.Parse(Util.ConvertToType("Int32", DateFailed.Substring(4, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", DateFailed.Substring(6, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", DateFailed.Substring(8, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", DateFailed.Substring(10, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", DateFailed.Substring(12, 2))));

                        dtLastAccessDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(0, 4))),
                                                        int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(4, 2))),
                                                        int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(6, 2))),
                                                        int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(8, 2))),
                                                        int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(10, 2))),
                                                        int.Parse(Util.ConvertToType("Int32", strPopupAccessDate.Substring(12, 2))));

                        // spanN is the time since the last popup, and span is the time from the
                        // failure to that popup.
                        TimeSpan spanN = System.DateTime.Now.Subtract(dtLastAccessDate);
                        TimeSpan span = dtLastAccessDate.Subtract(dtPrvDate);
                        // The threshold is converted from days to hours. For example, NoofDays 2
                        // gives 48, and 47.9 hours truncates to 47, which is not enough unless the
                        // overdue flag is set.
                        int intHours = int.Parse(Util.ConvertToType("Int32", iNoofDays.ToString())) * 24;

                        if ((int)spanN.TotalHours >= intHours || isBackUpXmlOnBackDate)
                        {
                            // When a last-success time exists, span is recomputed as the time
                            // since that success. Otherwise it keeps the failure-to-popup span.
                            if (!string.IsNullOrEmpty(strLastAccessDate))
                            {
                                if (strLastAccessDate.Length == 8)
                                {
                                    strLastAccessDate += "000000";
                                }
                                dtPrvDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strLastAccessDate.Substring(0, 4))),
                                                   int.Parse(Util.ConvertToType("Int32", strLastAccessDate.Substring(4, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", strLastAccessDate.Substring(6, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", strLastAccessDate.Substring(8, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", strLastAccessDate.Substring(10, 2))),
                                                   int.Parse(Util.ConvertToType("Int32", strLastAccessDate.Substring(12, 2))));
                                span = System.DateTime.Now.Subtract(dtPrvDate);
                            }

                            // Whole days are counted. Less than one full day returns "" before
                            // Popup_Time is written, so the check is repeated on the next call.
                            double dLastDay = Math.Round(Math.Truncate(span.TotalDays), 0);

                            if (dLastDay <= 0)
                            {
                                return "";
                            }

                            // Leftover hours round the count up. For example, 3 days 5 hours gives
                            // 4, while 3 days 0 hours 40 minutes stays 3.
                            if (span.Hours > 0)
                            {
                                dLastDay++;
                            }
                            DateTime dt1 = System.DateTime.Now;
                            // The current time is written in the same yyyyMMddHHmmss form that is
                            // parsed above, and the next threshold check measures from this
                            // moment.
                            string strnow = string.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", dt1.Year, dt1.Month, dt1.Day, dt1.Hour, dt1.Minute, dt1.Second);

                            objUtil.WriteUserServerProfile("Popup_Time", strnow, strUserName);

                            string isBlocked = string.Empty;
                            // An account state of "C" or "E" selects MSG_ACCOUNT_CANC or
                            // MSG_ACCOUNT_EXP. Either one takes priority over the Notifymsg flag.
                            objUtil.CheckForCancelAccount(strUserName, string.Empty, ref isBlocked);
                            if (isBlocked == "C")
                            {
                                strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_CANC");
                            }
                            else if (isBlocked == "E")
                            {
                                strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_EXP");
                            }
                            else
                            {
                                BackupNotificaiton(false, out lScanned, out lFailed, out lDeleted, out lSkipped, out backupfailstatus);
                                // The status text decides which "not taken for past" prefix is
                                // used. Any status containing "no scheduled jobs", in any letter
                                // case, selects the no-schedule-job variant.
                                if(backupfailstatus.ToLowerInvariant().Contains("no scheduled jobs"))
                                {
                                    isNoSchFlag = true;
                                }
                                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Notifymsg", ref strBackupFailFlag);
                                strNoScheduleJobMessage = string.Empty;
                                if (!isNoSchFlag)
                                {
                                    strNoScheduleJobMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST");
                                }
                                else
                                {
                                    strNoScheduleJobMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_NO_SCH_JOB");
                                }
                                // The Notifymsg flag is compared in upper case. Several messages
                                // are the prefix plus the day count. For example, MISSEDBACKUP
                                // with 4 days gives the prefix + "4" +
                                // MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS. A flag matching none of
                                // these leaves the message empty, even though Popup_Time has
                                // already been updated.
                                if (strBackupFailFlag != "")
                                {
                                    if (strBackupFailFlag.ToUpper() == "MISSEDBACKUP")
                                    {
                                        strErrMessage = strNoScheduleJobMessage + dLastDay.ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "NOSCHEDULEJOB")
                                    {
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_YOU_HAV_NOT_SCHD_ANY_JOBS");
                                    }
                                    else if (strBackupFailFlag.ToUpper().IndexOf("NOBACUPSETDATA_") > -1)
                                    {
                                        // NOBACUPSETDATA_ is matched anywhere in the flag, so any
                                        // suffix after it selects this message.
                                        strErrMessage = strNoScheduleJobMessage + dLastDay.ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_NO_ITEMS");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOGINFAILED_CANCEL")
                                    {
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_CANC");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOGINFAILED_MAINTENANCE")
                                    {
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_MNTC");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOGINFAILED_BLOCKED")
                                    {
                                        strErrMessage = strNoScheduleJobMessage + dLastDay.ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_ACC_BLOCKED");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOGINFAILED_PWD_RESET")
                                    {
                                        strErrMessage = strNoScheduleJobMessage + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), dLastDay.ToString()) + ". " +
                                            LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_CON") +
                                            LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET") + Environment.NewLine +
                                            Environment.NewLine +
                                            LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET_NOTE");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOGINFAILED_EXPIRE")
                                    {
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_EXP");
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOCALPERMISSIONDENIED")
                                    {
                                        string Portabledrive = string.Empty;
                                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref Portabledrive);
                                        // The message ends with a path made from the stored drive
                                        // letter, ":\\", the StrPortablePath resource and a
                                        // closing "\\'.".
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_PERM") + Portabledrive + ":\\" + ResourceDictionary.Resources.GetResource("StrPortablePath") + "\\'.";
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "DRIVENOTCONNECTED")
                                    {
                                        string Portabledrive = string.Empty;
                                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref Portabledrive);
                                        strErrMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"),
                                                LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), string.Format("{0}:\\", Portabledrive));
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "DEVICENOTCONNECTED")
                                    {
                                        string Portabledrive = string.Empty;
                                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", ref Portabledrive);
                                        // PortableNameAndType is split on the backspace character,
                                        // with empty parts dropped. The device name is the first
                                        // part, and only when there are at least two parts.
                                        // Otherwise it stays empty.
                                        string[] arrayName = Portabledrive.Split(new char[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
                                        string PortabledriveName = string.Empty;
                                        if (arrayName.Length > 1)
                                        {
                                            PortabledriveName = arrayName[0];
                                        }
                                        strErrMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DEVICE_NOT_CONNECTED"),
                                                LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), PortabledriveName);
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "MOBILEONLY")
                                    {
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") +
                                                            LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY") + ".";
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "SERVICENOTRUNNING")
                                    {
                                        strErrMessage = strNoScheduleJobMessage + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), dLastDay.ToString()) + "\n\n" +
                                            LocalizationUtility.GetLocalizedMessage("MSG_DESCRIPTION") + String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName) + ".";
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "LOGINFAILED")
                                    {
                                        string CurrentJobName = string.Empty;
                                        objUtil.Read_File_ASCII(LOCALPATH + "\\" + IBCOMMON + "\\", "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref CurrentJobName);
                                        // The current job name is read from a per-profile text
                                        // file and lowercased into the MSG_SCHBKP_ERR format.
                                        strErrMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR"), CurrentJobName.ToLowerInvariant()) +
                                                LocalizationUtility.GetLocalizedMessage("MSG_SCH_LOGIN_FAILED_GENERIC_MSG") + ".";
                                    }
                                    else if (strBackupFailFlag.ToUpper() == "EVS_ERR_DEVICEID_NOT_FOUND")
                                    {
                                        string CurrentJobName = string.Empty;
                                        objUtil.Read_File_ASCII(LOCALPATH + "\\" + IBCOMMON + "\\", "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref CurrentJobName);
                                        strErrMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "failed to get the device information";
                                    }

                                }
                                else
                                {
                                    // With no Notifymsg flag, the prefix and day count are
                                    // followed by the
                                    // MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_FOR_ASSIST text.
                                    strErrMessage = strNoScheduleJobMessage + dLastDay.ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_FOR_ASSIST");
                                }
                            }
                            return strErrMessage;
                        }
                    }
                }
                return "";
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforBackupError: " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Reads NoofDays and clamps it to the range 1 to 30. An empty value or anything below 1
        /// becomes 2, and anything above 30 becomes 30: "" gives 2, "0" gives 2 and "45" gives 30.
        /// If converting or parsing throws, the result is 7.
        /// </summary>
        private int ReadNoofDaysforNotification(string strUserName)
        {
            string strvalue = "0";
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NoofDays", ref strvalue);
                if (strvalue.Trim() == "")
                {
                    strvalue = "2";
                }
                if (int.Parse(Util.ConvertToType("Int32", strvalue)) > 30)
                {
                    strvalue = "30";
                }
                else if (int.Parse(Util.ConvertToType("Int32", strvalue)) < 1)
                {
                    strvalue = "2";
                }
                return int.Parse(Util.ConvertToType("Int32", strvalue));
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.ReadNoofDaysforNotification: " + ex.Message);
                return 7;
            }
        }
       
        /// <summary>
        /// Asks the Scheduler for the user's next scheduled run, and writes the results by
        /// reference into the form fields sSchedulerDateTime, sSmallDate, sBackupsetname and
        /// sDesktopName. Errors are only traced.
        /// </summary>
        private void GetImmediateSchedulerData(string strSchUserName)
        {
            bool IsExecuted = false;
            try
            {

                IDComponent.Scheduler.Scheduler objScheduler = new IDComponent.Scheduler.Scheduler(LOCALPATH);
                objScheduler.GetImmediateSchedulerData(strSchUserName, objUtil, IBCOMMON, ref sSchedulerDateTime, ref sSmallDate, ref sBackupsetname, ref sDesktopName, ref IsExecuted);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.GetImmediateSchedulerData: " + ex.Message);
            }
        }
      

        #region ...Hooking Methods...
        /// <summary>
        /// Installs fWindowProc by passing the function pointer of the newWndProc delegate to
        /// SetWindowLong. The returned previous value is kept in lpPrevWndProc, where fWindowProc
        /// forwards to it and pUnHook restores it. The delegate has to stay referenced while the
        /// hook is in place, because the native side holds only its pointer.
        /// </summary>
        private void pHook()
        {
            try
            {
                Int32 lpNewWinProc;
                lpNewWinProc = Marshal.GetFunctionPointerForDelegate(newWndProc).ToInt32();
                this.lpPrevWndProc = SetWindowLong(this.Handle, -4, lpNewWinProc);
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pHook: " + ex.Message);
            }
        }
        /// <summary>
        /// Writes the saved previous procedure back with the same index used by pHook. It should
        /// follow a successful pHook call; otherwise lpPrevWndProc holds no procedure saved by
        /// pHook.
        /// </summary>
        private void pUnHook()
        {
            try
            {
                SetWindowLong(this.Handle, -4, this.lpPrevWndProc);
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pUnHook: " + ex.Message);
            }
        }
        #endregion ...Hooking Methods End...

        #region Show Progress Status
        /// <summary>
        /// Calls ShowSchProgress only when bShowBalloon is true. Otherwise it does nothing.
        /// </summary>
        private void notifyIconTray_Progress(bool bShowBalloon)
        {
            try
            {
                if (bShowBalloon)
                {
                    ShowSchProgress();
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.notifyIconTray_Progress: " + ex.Message);
            }
        }
        #endregion Show Progress Status
       
      
    }
     #endregion


}
#pragma warning restore 1591
