/*
 * Fetches the user's storage quota for the tray by running an EVS quota operation on a worker
 * thread, then reading the text that operation leaves in an output file. cont_GetQuota picks one
 * of two operations: the file-based quota query, when five or more minutes have passed since the
 * timestamp stored in the IBWINIDRIVEINI profile or when no usable timestamp exists, and otherwise
 * the plain quota query. Before starting the worker it loads the stored password and private key
 * into fields, because EVSExecute reads the user name, password and key from the instance. Once
 * the worker ends, XMLParsing pulls used and total values out of the output by plain text search,
 * and WriteQuotaToINI stores them in the user's IBWINSERVERINI profile, both raw and in megabytes.
 * Each method catches its own exceptions and writes them to the trace log instead of rethrowing.
 */
using System;
using System.Threading;
using System.Xml.Schema;
using System.Windows.Forms;
using IDComponent;
using IDComponent.Utility;
using IDComponent.BackupRestore;
using IDComponent.AppResource;
using IDComponent.Localization;


namespace BackupTray.Forms
{
    /// <summary>
    /// Holds the paths, user name and credentials for one user; quota results go to profile files,
    /// and this class keeps only the success flag and a message string.
    /// </summary>
    class EVSGetTrayQuota
    {
        #region "Declarations"

        /// <summary>
        /// Flag to check whether quota query was successful
        /// </summary>
        private bool bQuotaSuccess = false;

        /// <summary>
        /// Variable to hold the reference of utility class
        /// </summary>
        private Util objUtil = null;

        /// <summary>
        /// Hold the resource values
        /// </summary>
        private string strResourceValue = string.Empty;

        // Verification check
        private string sVerificationCheck = string.Empty;

        /// <summary>
        /// Filled from the resource dictionary in the constructor; IBCOMMON is a folder under
        /// sAppPath, and the other two name the profile files and section used in every read and
        /// write.
        /// </summary>
        private string IBWINSERVERINI = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;
        private string IBACKUPIDRIVE = string.Empty;
        private string IBCOMMON = string.Empty;

        /// <summary>
        /// sAppPath is the root of every profile, credential and temp path; sUserName also names
        /// the per-user subfolder under IBCOMMON.
        /// </summary>
        private string sAppPath = string.Empty;
        private string sExePath = string.Empty;
        private string sUserName = string.Empty;
        /// <summary>
        /// sPassword and sPvtKey are only filled by cont_GetQuota, so EVSExecute and IsRsyncUser
        /// see empty values until that method has run.
        /// </summary>
        private string sPassword = string.Empty;
        private string sPvtKey = string.Empty;

        /// <summary>
        /// Compared against "4" in IsRsyncUser.
        /// </summary>
        private string IDRIVEAPPLICATION = string.Empty;
        #endregion

        #region "Constructor"
        public EVSGetTrayQuota(string sUser_Name, string sApp_Path, string sExe_Path)
        {
            // Sets the UI culture of the constructing thread from the user's chosen language so
            // localized strings looked up on this thread match it.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            IDRIVEAPPLICATION = ResourceDictionary.Resources.GetResource("Id");

            sUserName = sUser_Name;
            sAppPath = sApp_Path;
            sExePath = sExe_Path;
            // EVSExecute, WriteQuotaToINI, IsRsyncUser and the other helpers use this instance;
            // cont_GetQuota builds its own local Util with the same paths.
            objUtil = new Util(sAppPath, sExePath);
        }
        #endregion

        #region"Methods"
        /// <summary>
        /// Calls corresponding functions to get quota
        /// </summary>
        public void cont_GetQuota(bool bQuotaFrom)
        {
            // Created once per call; the null check below always passes on a fresh call, so every
            // call starts a new worker.
            Thread objThread = null;
            EVSGlobals objGlobal = new EVSGlobals();
            GlobalType.SearchMethods strucSearch = new GlobalType.SearchMethods();
            GlobalType.RenameDetail strucRename = new GlobalType.RenameDetail();
            GlobalType.OperationTypes strucOptType = new GlobalType.OperationTypes();
            Util.Parser objParser = new Util.Parser();

            Util objUtil = new Util(sAppPath, sExePath);
            GlobalType.AttributeDetails attribs = new GlobalType.AttributeDetails();

            #region qutafrom
            // A true argument asks for the file-based query, but it is throttled. Example: stamp
            // at 9:58:00, now 10:03:30 gives 5.5 minutes, so the file-based query runs and a new
            // stamp is written; at 10:01:00 it gives 3 minutes, so the plain query runs instead.
            if (bQuotaFrom == true)
            {
                double timediffer = -1;
                timediffer = GetQutoafromTimeDifferent(sUserName, objUtil);
                if (timediffer >= 5 || timediffer == 0)
                {
                    objUtil.Write_Trace("--quota-fromfile will be executed from Tray");
                    // The stamp is month/day/year/hour/minute/second, with only the first three
                    // zero-padded; GetQutoafromTimeDifferent splits it on '/' in the same order.
                    // It is written before the operation runs, so a failed run still blocks the
                    // file-based query for the next five minutes.
                    objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, sUserName + "_QuotaFrom", DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") + "/" + DateTime.Now.Hour + "/" + DateTime.Now.Minute + "/" + DateTime.Now.Second);
                    strucOptType.getquotasizefrom = true;
                    strucOptType.getquotasize = false;
                }
                else
                {
                    // The parameter is reset because it is later passed to XMLParsing, which
                    // chooses the output format to parse from it.
                    bQuotaFrom = false;
                    strucOptType.getquotasizefrom = false;
                    strucOptType.getquotasize = true;
                    objUtil.Write_Trace("--get-quota will be executed from Tray");
                }
            }
            else
            {
                strucOptType.getquotasizefrom = false;
                strucOptType.getquotasize = true;
            }
            #endregion

            #region read pwd from file
            string sPassword = string.Empty;

            objUtil.Read_File(sAppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", sUserName + ".txt", ref sPassword);
            this.sPassword = Util.DecryptPwd(sPassword);
            // Loads the user's private key into the field passed on to the EVS parameters.
            objUtil.GetPvtKey(sUserName, ref sPvtKey);
            #endregion

            try
            {
                if (objThread == null)
                {
                    // The worker only runs EVSExecute; the result arrives through the output file,
                    // not a return value.
                    objThread = new Thread(() =>
                    {
                        #region Operation
                        EVSExecute(objGlobal, strucOptType, strucSearch, strucRename);
                        #endregion
                    });
                }

                objThread.Start();

                // The 2 ms sleep plus DoEvents keeps the UI message loop running while this call
                // waits for the worker, so the caller blocks until the operation ends but the
                // window still repaints.
                do
                {
                    Thread.Sleep(2);
                    Application.DoEvents();
                } while (objThread.IsAlive);

                #region Parse string

                #region Read command is success then parse result output
                string sOutput = string.Empty;
                // Reads the output written by the operation, using the OutputFile_GetQuota.txt
                // name under the current user's IDTEMP folder beneath sAppPath.
                bool isFileExist = objUtil.ReadUTF8file(sAppPath + Util.CurrentUser(sAppPath) + "\\IDTEMP\\", "OutputFile_GetQuota.txt", ref sOutput, 0);

                // A missing or empty output skips parsing, but the PTRY entries below are still
                // reset.
                if (isFileExist && sOutput != "")
                {
                    XMLParsing(objUtil, sOutput, ref attribs,bQuotaFrom);
                }

                #endregion

                #endregion

                // Clears the user's PTRY_ counter to "0" and PTRYTIME_ to empty after a completed
                // run; an exception earlier in the try skips both writes.
                objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PTRY_" + sUserName, "0");
                objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PTRYTIME_" + sUserName, "");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("cont_GetQuota (Tray): " + ex.Message);
            }

        }

        /// <summary>
        /// Builds the argument, termination, output and error file names, packs them with the
        /// user's credentials into EVSAPIParameters, and runs the operation synchronously on the
        /// worker thread.
        /// </summary>
        private void EVSExecute(EVSGlobals objGlobal, GlobalType.OperationTypes strucOptType, GlobalType.SearchMethods strucSearch, GlobalType.RenameDetail strucRename)
        {
            string sEVS_Argument_File = string.Empty;

            try
            {
                #region file search

                objUtil.VerifyAndReassignFileName(sAppPath, "Quota_Args", ".txt", ref sEVS_Argument_File);
                string sFilePath = sEVS_Argument_File;
                // The variable is passed by ref to each VerifyAndReassignFileName call, so it is
                // cleared before each call to start it from an empty value.
                sEVS_Argument_File = "";

                // The termination file name includes the current user, unlike the argument file
                // name.
                objUtil.VerifyAndReassignFileName(sAppPath, "GetQuota_term_" + Util.CurrentUser(sAppPath), ".txt", ref sEVS_Argument_File);
                string sTerminationFile = sEVS_Argument_File;
                string sTmpPath = Util.CurrentUser(sAppPath) + "\\IDTEMP";

                sEVS_Argument_File = "";
                objUtil.VerifyAndReassignFileName(sAppPath, "OutputFile_GetQuota", ".txt", ref sEVS_Argument_File);
                string sOutputFile = sEVS_Argument_File;

                sEVS_Argument_File = "";
                objUtil.VerifyAndReassignFileName(sAppPath, "ErrorFile_GetQuota", ".txt", ref sEVS_Argument_File);
                string sErrorFile = sEVS_Argument_File;

                #endregion

                EVSOperations objEVS = new EVSOperations(sAppPath, sExePath, false);

                GlobalType.SearchMethods strucSearchDefault = new GlobalType.SearchMethods();
                GlobalType.RenameDetail strucRenameDefault = new GlobalType.RenameDetail();

                #region Pass args

                EVSAPIParameters param = new EVSAPIParameters();

                // Arguments are positional, and IntialiseEVSAPIParameters gives each position its
                // meaning, so reordering them changes what is sent. The user name, decrypted
                // password and private key come from the fields, and the two dedup flags are
                // looked up per user.
                param.IntialiseEVSAPIParameters(objGlobal, strucOptType, strucSearchDefault, strucRenameDefault, sUserName, sPassword, sTerminationFile, "", "", sOutputFile, sErrorFile, "", sFilePath, "", sTmpPath, "", "", sPvtKey, 1, false, 0, true, "", "", "mdt-check", false, "443", "", false, "", "", 0, false, Util.CurrentUser(sAppPath), false,UtilDedup.Instance.IsDedupServerUser(sUserName),UtilDedup.Instance.IsDedupServerEnabledUser(sUserName),false,"",false,false);
                // Returns only when the operation ends; cont_GetQuota waits for this thread to
                // finish before it reads the output file.
                objEVS.EVS_API_EXECUTE(param,null);
                #endregion

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("EVSExecute (Tray): " + ex.ToString());
            }
        }

        /// <summary>
        /// True only when IDRIVEAPPLICATION is "4", reading ACCTYPE from the server profile
        /// succeeds, and the value is exactly "IBWIN"; that read passes sPassword, so it depends on
        /// cont_GetQuota having run. Any exception gives false.
        /// </summary>
        private bool IsRsyncUser()
        {
            string accountType = string.Empty;
            try
            {
                if (IDRIVEAPPLICATION == "4" && objUtil.ReadServerProfile(sAppPath + IBCOMMON + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ACCTYPE", sUserName, sPassword, ref accountType))
                {
                    if (accountType != "" && accountType == "IBWIN")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("IsRsyncUser (Tray): " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// True when both ProxyName and ProxyPort in the Proxy section of IBWINIDRIVEINI are
        /// non-empty; sUsername holds the proxy name here. Any exception gives false and is not
        /// traced.
        /// </summary>
        public bool GetProxyStatus()
        {
            string sUsername = "";
            string sPort = "";
            try
            {
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref sUsername);
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref sPort);
                if (sUsername != "" && sPort != "")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Extracts values by searching for attribute text, not with an XML parser. Example for the
        /// plain format: output containing result="SUCCESS" totalquota="1000" usedquota="250" gives
        /// total 1000 and used 250. The marker must appear after index 0, because a match at index
        /// 0 fails the &gt; 0 test.
        /// </summary>
        private void XMLParsing(Util objUtil, string str, ref GlobalType.AttributeDetails attribs, bool bQuotafrom)
        {
            string sUsedQuota = "";
            try
            {
                if (bQuotafrom == false)
                {
                    if (str.IndexOf("SUCCESS") > 0)
                    {
                        bQuotaSuccess = true;
                        int start = 0;

                        start = str.IndexOf("totalquota=\"");

                        if (start >= 0)
                        {
                            start = start + "totalquota=\"".Length;
                            // When no closing quote follows, end is -1 and Substring throws; the
                            // catch logs it, and any values not yet parsed are left unset.
                            int end = str.IndexOf("\"", start);
                            string curValue = str.Substring(start, end - start);

                            if (curValue != "")
                            {
                                attribs.fTotalQuota = curValue;
                            }
                        }

                        start = 0;
                        start = str.IndexOf("usedquota=\"");

                        if (start >= 0)
                        {
                            start = start + "usedquota=\"".Length;
                            int end = str.IndexOf("\"", start);
                            string curValue = str.Substring(start, end - start);

                            if (curValue != "")
                            {
                                attribs.fUsedQuota = curValue;
                            }
                        }

                        // A stored EVSUSEDQUOTA that is non-empty and not "0" replaces the
                        // server's usedquota, and WriteQuotaToINI then saves the replaced value.
                        objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "EVSUSEDQUOTA", ref sUsedQuota);

                        if (sUsedQuota != "" && sUsedQuota != "0")
                        {
                            attribs.fUsedQuota = sUsedQuota;
                        }

                        WriteQuotaToINI(attribs.fUsedQuota);

                    }
                }
                else
                {
                    // The file-based format needs both quota_used and files_count after index 0
                    // before any value is taken.
                    if ((str.IndexOf("quota_used") > 0) && (str.IndexOf("files_count") > 0))
                    {
                        bQuotaSuccess = true;
                        int start = 0;

                        start = str.IndexOf("quota_used=\"");
                        if (start >= 0)
                        {
                            start = start + "quota_used=\"".Length;
                            int end = str.IndexOf("\"", start);
                            string curValue = str.Substring(start, end - start);
                            // Keeps the text before the last space, so "123456 B" becomes
                            // "123456"; a value with no space makes LastIndexOf return -1,
                            // Substring throws, and the catch logs it.
                            curValue = curValue.Substring(0, curValue.LastIndexOf(" "));
                            curValue = curValue.Trim();
                            if (curValue != "")
                            {
                                attribs.fUsedQuota = curValue;
                            }
                        }

                        string sTotalQuota = "";

                        objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "TQUOTA", ref sTotalQuota);
                        objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "EVSUSEDQUOTA", ref sUsedQuota);

                        // In this branch WriteQuotaToINI saves the parsed quota_used before the
                        // stored TQUOTA and EVSUSEDQUOTA are applied, so the profile keeps the
                        // file-based value even when attribs ends with the stored one.
                        WriteQuotaToINI(attribs.fUsedQuota);
                        if (sTotalQuota != "")
                        {
                            attribs.fTotalQuota = sTotalQuota;
                        }

                        if (sUsedQuota != "" && sUsedQuota != "0")
                        {
                            attribs.fUsedQuota = sUsedQuota;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("XMLParsing (Tray): " + ex.Message);
            }
        }

        /// <summary>
        /// Reads total, limit and used bytes from the user's IBWINSERVERINI profile; with both used
        /// and total present it fills a local attribs, and otherwise it picks a message into
        /// strResourceValue.
        /// </summary>
        private void QuatoFromFile()
        {
            string sUsedQuota = "";
            string sLimitquota = "";
            string sTotalQuota = "";
            GlobalType.AttributeDetails attribs = new GlobalType.AttributeDetails();

            try
            {
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "TQUOTA", ref sTotalQuota);
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "QUOTALIMIT", ref sLimitquota);
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "USPACEBYTES", ref sUsedQuota);

                if (sUsedQuota != "" && sTotalQuota != "")
                {
                    attribs.fTotalQuota = sTotalQuota;
                    attribs.fUsedQuota = sUsedQuota;
                }
                else
                {
                    // Users for whom IsRsyncUser is false get the "Click to calculate used quota"
                    // prompt; for the others, " of " is set only when a total exists, and with no
                    // total strResourceValue keeps its earlier value.
                    if (!IsRsyncUser())
                    {
                        strResourceValue = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_CALC_QUOTA");
                        strResourceValue = (string.IsNullOrEmpty(strResourceValue)) ? "Click to calculate used quota" : strResourceValue;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(sTotalQuota))
                        {
                            strResourceValue = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_OF");
                            strResourceValue = (string.IsNullOrEmpty(strResourceValue)) ? " of " : strResourceValue;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                objUtil.Write_Trace("QuatoFromFile (Tray): " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the raw used value as USPACEBYTES, then whole megabytes as UsedSpace and, from the
        /// stored TQUOTA, as TotalSpace.
        /// </summary>
        private void WriteQuotaToINI(string usedQuota)
        {
            string currentquota = "";
            try
            {
                objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "USPACEBYTES", usedQuota);
                // If the converted text does not parse as a number, Int64.Parse throws;
                // USPACEBYTES is already written by then, but UsedSpace and TotalSpace are not.
                long unusedquota = Int64.Parse(Util.ConvertToType("int64", usedQuota));
                if (unusedquota != 0)
                {
                    // Integer division truncates: 5,242,880 bytes gives 5120 then 5, 1,572,864
                    // gives 1, and anything under 1,048,576 gives 0.
                    unusedquota = (unusedquota / 1024) / 1024;
                }
                objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "UsedSpace", unusedquota.ToString());
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "TQUOTA", ref currentquota);
                // Same conversion as the used value; a total that fails to parse leaves TotalSpace
                // unwritten after UsedSpace was saved.
                long currentsize = Int64.Parse(Util.ConvertToType("int64", currentquota));
                if (currentsize != 0)
                {
                    currentsize = (currentsize / 1024) / 1024;
                }
                objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "TotalSpace", currentsize.ToString());
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("WriteQuotaToINI (Tray): " + ex.Message);
            }
        }
        /// <summary>
        /// Returns the minutes since the stored stamp. A missing stamp or one with fewer than five
        /// parts is replaced by the current time and yields 0, and any exception also yields 0, so
        /// cont_GetQuota treats all these as due for the file-based query.
        /// </summary>
        public double GetQutoafromTimeDifferent(String sUserName, Util objUtil)
        {
            TimeSpan fromTimespan;
            string fromdate = ""; // for getting value from INI file
            DateTime toDate = DateTime.Now;
            DateTime dDate;
            string[] strFromarr = null;
            double retMinutes;
            try
            {
                objUtil.ReadUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, sUserName + "_QuotaFrom", ref fromdate);
                if (fromdate != "")
                {
                    strFromarr = fromdate.Split(('/'));
                    if (strFromarr.Length >= 5)
                    {
                        // Parts map as year [2], month [0], day [1], hour [3], minute [4], second
                        // [5], matching the order the stamp is written in.
                        dDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strFromarr[2])), int.Parse(Util.ConvertToType("Int32", strFromarr[0])), int.Parse(Util.ConvertToType("Int32", strFromarr[1])), int.Parse(Util.ConvertToType("Int32", strFromarr[3])), int.Parse(Util.ConvertToType("Int32", strFromarr[4])), int.Parse(Util.ConvertToType("Int32", strFromarr[5])));
                        // Now is rebuilt without milliseconds to match the stamp's resolution.
                        // Example: stamp 9/58/0 earlier the same day and now 10:03:30 gives 5.5
                        // minutes; a clock moved back gives a negative result, which cont_GetQuota
                        // treats like less than five.
                        toDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);

                        //findout the timespan to get a difference between the two dates
                        fromTimespan = toDate - dDate;
                        retMinutes = fromTimespan.TotalMinutes;
                    }
                    else
                    {
                        objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, sUserName + "_QuotaFrom", DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") + "/" + DateTime.Now.Hour + "/" + DateTime.Now.Minute + "/" + DateTime.Now.Second);
                        retMinutes = 0;
                    }
                }
                else
                {
                    objUtil.WriteUserProfile(sAppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, sUserName + "_QuotaFrom", DateTime.Now.Month.ToString("00") + "/" + DateTime.Now.Day.ToString("00") + "/" + DateTime.Now.Year.ToString("0000") + "/" + DateTime.Now.Hour + "/" + DateTime.Now.Minute + "/" + DateTime.Now.Second);
                    retMinutes = 0;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("GetQutoafromTimeDifferent (Tray): " + ex.Message);
                retMinutes = 0;
            }
            return retMinutes;
        }

        public void RSyncQuotaDisplay(string method, string usedQuota)
        {

        }

        #endregion
    }
}
