/*
 * Runs scheduled backups by polling a request file. A background thread wakes every ten seconds
 * and checks for the request file named by the admadv resource under strLocalPath + IBCOMMON. Its
 * entries name a program, a command line, a termination file and, optionally, a job kind and a
 * session log. The job kind selects an Exchange, SQL Server, VMware, Hyper-V, disk image or Office
 * 365 routine; with no job kind an external program is launched and watched. Each routine reads
 * the termination file for the text "3" to stop early, and reports by writing "3" (stopped) or "1"
 * to the status file, after which the request file is deleted. The single Util instance built in
 * the constructor is shared by every routine for tracing, INI access and network-share connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.ServiceProcess;
using System.Configuration.Install;
using SQLWrapperdll;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using System.Net;
using VmwareBackup;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Net.Sockets;
using System.Security.Cryptography;
using BriveDor.DiskImageBackup;
using Microsoft.Win32;
using System.Globalization;



namespace BrimeRel
{
    /// <summary>
    /// Holds the resolved resource names and one Util helper. Its job routines run on the calling
    /// thread: only StartMonitorAdv starts the polling thread, and StartVMwareBackup runs
    /// DoVMwareBackup on a worker thread that it waits for. The Start* routines return true only
    /// when the termination file asked for a stop, and false on completion, failure or exception
    /// alike.
    /// </summary>
    class AdvMonitor
    {
        /// <summary>
        /// Base folder for the status, termination and request files. It is joined to IBCOMMON with
        /// no separator in between, so paths like strLocalPath + IBCOMMON + "\\" only come out
        /// right when it already ends with one.
        /// </summary>
        String strLocalPath;
        private string IBCOMMON = string.Empty;
        private string APPPATH = "";
        private Util objUtil;
        private string OPEN_FILE_STATUS_LAUNCH_FILE = string.Empty;
        /// <summary>
        /// Name of the request file that StartAdvBackup looks for under strLocalPath + IBCOMMON on
        /// every poll; GetCommandInfoandLunch deletes it once the job it describes has been
        /// handled.
        /// </summary>
        private string ADMIN_ADV_FILE = string.Empty;
        /// <summary>
        /// Name of the status file handed to every job routine as strAdmStatus. Each routine writes
        /// "3" there when the termination file held "3" and "1" otherwise; "ERROR" is written when
        /// launching an external program throws.
        /// </summary>
        private string ADMSTATUS = string.Empty;
        private string ADMIN_ADV_FILE_DISKIMG = string.Empty;
        private string ADMSTATUS_DISKIMG = string.Empty;
        /// <summary>
        /// Executable name used in two places. LaunchAdvacnceProcess compares the launched
        /// program's file name with it, ignoring case, to decide whether the disk-image command
        /// rewriting applies. DoDiskImageBackup joins it to EXEPATH to build the quoted program
        /// path it passes on.
        /// </summary>
        private string IBID_DISKIMAGEBACKUPEXE = string.Empty;
        /// <summary>
        /// Folder name placed directly under the destination root for single-drive images;
        /// LaunchAdvacnceProcess also uses it when it has to redirect an image to a new timestamped
        /// file.
        /// </summary>
        private string IBIDDISKIMAGEDATA = string.Empty;
        /// <summary>
        /// Folder name placed under the destination root for whole-disk images, used instead of
        /// IBIDDISKIMAGEDATA when bIsSystemImgBackup is true.
        /// </summary>
        private string IBIDSYSTEMIMAGEDATA = string.Empty;
        /// <summary>
        /// Loaded from the same resource key as IBWINIDRIVEINI, so both fields hold the same INI
        /// file name. GetCommandInfoandLunch reads the Exchange version through this one, and
        /// StartDiskImageBackup reads the user name through the other.
        /// </summary>
        private string IBWININI = string.Empty;
        /// <summary>
        /// Section name used with the IBWINIDRIVEINI file when reading UserName and the Exchange
        /// version.
        /// </summary>
        private string IBACKUPIDRIVE = string.Empty;
        private string IBWINIDRIVEINI = string.Empty;

        /// <summary>
        /// Resolves every file and folder name from ResourceDictionary once, so later methods only
        /// concatenate strings. objUtil is created last from the same two paths. Every other member
        /// depends on it being set here, since tracing, INI reads and network connection all go
        /// through it.
        /// </summary>
        public AdvMonitor(String localPath, string sAppPath)
        {
            strLocalPath = localPath;
            this.APPPATH = sAppPath;
            this.IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            this.OPEN_FILE_STATUS_LAUNCH_FILE = ResourceDictionary.Resources.GetResource("OpenFileLaunchStatus");
            this.ADMIN_ADV_FILE = ResourceDictionary.Resources.GetResource("admadv");
            this.ADMSTATUS = ResourceDictionary.Resources.GetResource("admstatus");
            this.ADMIN_ADV_FILE_DISKIMG = ResourceDictionary.Resources.GetResource("ADMIN_ADV_FILE_DISKIMG");
            this.ADMSTATUS_DISKIMG = ResourceDictionary.Resources.GetResource("ADMSTATUS_DISKIMG");
            this.IBID_DISKIMAGEBACKUPEXE = ResourceDictionary.Resources.GetResource("IBID_DISKIMAGEEXE");
            this.IBIDDISKIMAGEDATA = ResourceDictionary.Resources.GetResource("IBIDDISKIMAGEDATA");
            this.IBIDSYSTEMIMAGEDATA = ResourceDictionary.Resources.GetResource("IBIDSYSTEMIMAGEDATA");
            this.IBWININI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            this.IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            this.IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

            objUtil = new Util(strLocalPath, this.APPPATH);
        }

        /// <summary>
        /// Runs the Exchange database backup in-process and blocks until ExchangeDatabaseBackup
        /// returns. The request file's first entry is passed as the backup file and its second as
        /// the temporary location. The termination file is read only afterwards, so a stop request
        /// written during the backup cannot interrupt it; it only decides whether "3" or "1" is
        /// reported. Any exception is traced and yields false, the same value as a normal finish.
        /// </summary>
        public bool StartExchangeBackup(String exchBackupFile, String tempLocation, String termfile, string strAdmStatus)
        {
            try
            {
                string sIniVal = string.Empty;
                bool bCancel = false;
                this.objUtil.Write_Trace("StartExchangeBackup - Parameters: exchBackupFile: " + exchBackupFile + " tempLocation: " + tempLocation);
                ExchDBBkp.Exch_db objdb = new ExchDBBkp.Exch_db();
                if (objdb == null)
                {
                    this.objUtil.Write_Trace("Error in AdvanceBackupInterface.StartExchangeBackup: Cannot initialize object.");
                    return false;
                }
                this.objUtil.Write_Trace("Before calling objdb.ExchangeDatabaseBackup");
                // ExchangeDatabaseBackup blocks; the trace lines before and after it show in the
                // trace whether it returned.
                objdb.ExchangeDatabaseBackup(exchBackupFile, tempLocation);
                this.objUtil.Write_Trace("After calling objdb.ExchangeDatabaseBackup");

                // sIniVal starts empty, so unless ReadUTF8file puts text into it, the trimmed
                // value is empty and the run counts as not stopped. Only the exact text "3",
                // surrounding whitespace ignored, means stop.
                this.objUtil.ReadUTF8file(strLocalPath, termfile, ref sIniVal);
                if (sIniVal.Trim() == "3")
                {
                    bCancel = true;
                }

                System.Threading.Thread.Sleep(500);
                if (bCancel)
                {
                    // Writes the outcome into strLocalPath + IBCOMMON with Unicode encoding;
                    // GetCommandInfoandLunch writes the same value again from the returned flag
                    // after this method ends.
                    this.objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                }
                else
                {
                    this.objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                }

                return bCancel;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in StartExchangeBackup: " + ex.Message.ToString());
            }
            return false;
        }

        /// <summary>
        /// Backs up each selected Office 365 mailbox to its own .ofl file. sCmdArgs holds two parts
        /// joined by "||". The first is fields separated by '\x8': index 1 user, 2 password, 3
        /// destination, 4 select-all flag, with index 0 not read. The second is a '\x8'-separated
        /// mailbox list. Each mailbox gets a folder strDestPath\domain\name\ whose backup.ini
        /// Backup/Success key is cleared before the run and set to "true" or "false" after it.
        /// Directory or free-space failures end the whole loop, while the termination file is read
        /// after each mailbox.
        /// </summary>
        public bool StartOffice365Backup(String sCmdArgs, String termfile, string strAdmStatus, string sSessionFile)
        {
            try
            {
                string strAdmStatusPath = string.Empty;
                string strOFLBackupFileName = string.Empty;
                string sIniVal = string.Empty;
                string strUsername = string.Empty;
                string strPassword = string.Empty;
                string strMailBox = string.Empty;
                string strMailBoxFileName = string.Empty;
                string strMailBoxUsername = string.Empty;
                string strDestPath = string.Empty;
                string sSessionlog = string.Empty;
                string strSelectAll = string.Empty;
                bool bCancel = false;
                bool bIsError = false;
                ulong nDiskFreeSpace = 0;

                bool bIsLastBackedupEntryUpdating = false;
                string sBackupSuccess = string.Empty;
                int nBackupCount = 0;

                office365lib.office365bkp objOffice365 = new office365lib.office365bkp();
                // RemoveEmptyEntries means input with no "||" part, or an empty mailbox part,
                // yields one element. Indexing [1] then throws IndexOutOfRangeException, which the
                // outer handler traces before returning false.
                string[] CmdarglistandMailBoxlist = sCmdArgs.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                // StringSplitOptions.None keeps empty fields, so every value stays at its fixed
                // position. The mailbox list drops empty entries, so a trailing '\x8' does not add
                // a blank mailbox.
                string[] CmdArgList = CmdarglistandMailBoxlist[0].Split(new char[] { '\x8' }, StringSplitOptions.None);
                List<string> MailBoxList = CmdarglistandMailBoxlist[1].Split(new char[] { '\x8' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();

                // Fewer than five '\x8' fields make one of these indexes throw, ending the method
                // through the outer catch with false and no status write.
                strUsername = CmdArgList[1].ToString();
                strPassword = CmdArgList[2].ToString();
                strDestPath = CmdArgList[3].ToString();
                strSelectAll = CmdArgList[4].ToString();

                if (objOffice365 == null)
                {
                    this.objUtil.Write_Trace("Error in AdvMonitor.StartOffice365Backup: Cannot initialize object.");
                    return false;
                }

                // An empty sSessionFile gives this run its own log, whose name CreateTimeStampFile
                // returns by ref; otherwise messages are appended to the caller's session log. The
                // "[HEADER:]" entry with type 0 then marks the start of this run's entries.
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    Util.CreateTimeStampFile(ref sSessionlog);
                }
                else
                {
                    sSessionlog = sSessionFile;
                }
                this.objUtil.Write_Log(sSessionlog, "[HEADER:]", 0);

                // The flag is compared with Constants.SELECTALLTRUE after Trim and ToLower. When
                // it matches and ListMailboxSMTP returns at least one mailbox, that live list
                // replaces the command-line list and is also written to ALLMAILBOXFILE, one
                // mailbox per line. An empty result keeps the command-line list and leaves the
                // error text in sBackupSuccess for the trace.
                if (strSelectAll.Trim().ToLower().Equals(Constants.SELECTALLTRUE))
                {
                    this.objUtil.Write_Trace("Office365Backup: Select all check box is checked. Getting mailbox list and do the backup of all mail boxes.");                        
                    List<string> lstMailbox = new List<string>();
                    // strUsername is passed in both of the first two argument positions.
                    lstMailbox = objOffice365.ListMailboxSMTP(strUsername, strUsername, strPassword, out sBackupSuccess);
                    if (lstMailbox.Count > 0)
                    {                            
                        MailBoxList.Clear();
                        MailBoxList = lstMailbox;

                        Util.DeleteFileEx(this.strLocalPath + this.IBCOMMON + "\\" + Constants.ALLMAILBOXFILE);
                        File.WriteAllLines(this.strLocalPath + this.IBCOMMON + "\\" + Constants.ALLMAILBOXFILE, lstMailbox);
                    }
                    else
                    {
                        this.objUtil.Write_Trace("Office365Backup: Select all checked and cannot get mail box list. Error: " + sBackupSuccess);
                    }                        
                }

                foreach (String sMailBox in MailBoxList)   
                {
                    // Splits "name@domain" at the first '@': file name "name", folder "domain",
                    // backup file "name.ofl", giving strDestPath\domain\name\name.ofl. A mailbox
                    // without '@' uses the whole string for all three parts, so "box" becomes
                    // strDestPath\box\box\box.ofl.
                    if (sMailBox.Contains("@"))
                    {
                        strMailBoxFileName = sMailBox.Substring(0, sMailBox.IndexOf("@"));
                        strMailBoxUsername = sMailBox.Substring(sMailBox.IndexOf('@') + 1);
                        strOFLBackupFileName = strMailBoxFileName + ".ofl";
                    }
                    else
                    {
                        strMailBoxFileName = sMailBox;
                        strOFLBackupFileName = strMailBoxFileName + ".ofl";
                        strMailBoxUsername = sMailBox;
                    }

                    // Decides whether the existing folder for this mailbox is kept or deleted
                    // before the backup. Any exception here, such as a Count that Convert.ToInt32
                    // cannot parse, is swallowed and leaves the folder as it is, because the
                    // delete is the last step of the block.
                    try
                    {
                        sIniVal = string.Empty;
                        this.objUtil.ReadUserProfile((strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\"), "backup.ini", "Backup", "Count", ref sIniVal); //Overwriting the existing backup if no. of backup is greater than 15 or invalid incremental backup
                        // A missing Count means no earlier backup is recorded here, so the folder
                        // is reset. Worked values: Count "3" keeps it if the later checks pass,
                        // while "0", a negative number or anything from "15" up resets it.
                        if (string.IsNullOrEmpty(sIniVal))
                        {
                            bIsLastBackedupEntryUpdating = true;
                        }
                        else
                        {
                            bIsLastBackedupEntryUpdating = false;
                            nBackupCount = Convert.ToInt32(sIniVal);
                            if (nBackupCount <= 0 || nBackupCount >= 15)
                            {
                                bIsLastBackedupEntryUpdating = true;
                            }
                        }
                        sIniVal = string.Empty;
                        this.objUtil.ReadUserProfile((strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\"), "backup.ini", "Backup", "Success", ref sIniVal);
                        // Success must read "true" after trimming, in any case. Because it is
                        // cleared just before each DobackupEWS call, a run that stopped before
                        // recording a result leaves it empty and forces a reset on the next pass.
                        if (sIniVal.Trim().ToLowerInvariant() != "true")
                        {
                            bIsLastBackedupEntryUpdating = true;
                        }
                        // Even with a good Count and Success, a missing .ofl file resets the
                        // folder.
                        if (!File.Exists(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName))
                        {
                            bIsLastBackedupEntryUpdating = true;
                        }

                        if (bIsLastBackedupEntryUpdating)
                        {
                            // Util.DeleteBackupsetfolder removes the whole mailbox folder, so the
                            // backup that follows writes into a folder created fresh just below.
                            Util.DeleteBackupsetfolder(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\");
                        }
                    }
                    catch
                    {
                    }                    

                    // If CreateDirectory throws, the failure is traced and logged, and break stops
                    // the whole mailbox loop, so the remaining mailboxes are not attempted in this
                    // run. The run is then reported as not stopped.
                    if (!Directory.Exists(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\"))
                    {
                        try
                        {
                            Directory.CreateDirectory(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\");
                        }
                        catch (Exception ex)
                        {                            
                            this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", "false");
                            this.objUtil.Write_Trace("Error in Office 365 backup - CreateDirectory: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\ Reason: " + ex.Message.ToString());
                            this.objUtil.Write_Log(sSessionlog, "Unable to create the directory: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\ Reason: " + ex.Message.ToString(), (int)LogMessageType.Errror);
                            break;
                        }
                    }
                    // Covers the case where the folder is still absent although CreateDirectory
                    // did not throw; it too ends the whole loop rather than skipping one mailbox.
                    if (!Directory.Exists(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\"))
                    {
                        this.objUtil.Write_Trace("Unable to create the directory - " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\ Hence skip the backup.");                        
                        this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", "false");
                        break;
                    }
                    // Free space is read for the destination before every mailbox, so space used
                    // by earlier mailboxes in the same run is taken into account.
                    nDiskFreeSpace = Util.GetDriveFreeSpace(strDestPath);

                    this.objUtil.Write_Trace("Office 365 Backup. Free Space: " + nDiskFreeSpace + " Path: " + strDestPath);

                    // The threshold is a fixed 262144000 bytes and does not depend on the mailbox
                    // size. With 200000000 bytes free the loop stops; with 300000000 this mailbox
                    // proceeds. Stopping here also ends the loop for every remaining mailbox.
                    if (nDiskFreeSpace <= 262144000)
                    {                        
                        this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", "false");
                        this.objUtil.Write_Trace("Office 365 Backup: There is no enough space in the drive " + strDestPath + " Free Space: " + nDiskFreeSpace);
                        break;
                    }                    

                    this.objUtil.Write_Log(sSessionlog, "Started Office 365 backup of Mailbox: '" + sMailBox + "' to '" + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName + "' ", (int)LogMessageType.Info);
                    this.objUtil.Write_Trace("Started Office 365 backup of Mailbox: '" + sMailBox + "' to '" + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName + "' ");

                    // The password is masked in the trace while the other parameters are written
                    // in full.
                    this.objUtil.Write_Trace("Parameters - Username: " + strUsername + " Password: ***** MailBox: " + sMailBox + " Filename: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName);
                    // Clearing Success before the call lets the next run detect a backup that
                    // never recorded a result, through the reset check above.
                    this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", string.Empty);
                    // DobackupEWS receives the full .ofl path and blocks until it finishes; its
                    // returned value alone is not taken as success.
                    bool bIsBackupSuccess = objOffice365.DobackupEWS(strUsername, strPassword, sMailBox, (strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName));
                    System.Threading.Thread.Sleep(500);

                    // Success is recorded only when DobackupEWS returned true and the .ofl file
                    // exists afterwards; if either condition fails, "false" is written.
                    if (bIsBackupSuccess)
                    {
                        if (File.Exists(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName))
                        {
                            this.objUtil.Write_Trace("Completed Office 365 backup of Mailbox: " + sMailBox + " File Name: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName);
                            this.objUtil.Write_Log(sSessionlog, "Completed Office 365 backup of Mailbox: " + sMailBox + " File Name: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName, (int)LogMessageType.Trace);
                            this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", "true");
                        }
                        else
                        {
                            this.objUtil.Write_Trace("Office 365 Backup failed for - Mailbox: " + sMailBox + " File Name: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName);
                            this.objUtil.Write_Log(sSessionlog, "Office 365 Backup failed for - Mailbox: " + sMailBox + " sBackupPath: " + strDestPath, (int)LogMessageType.Errror);
                            this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", "false");
                        }
                    }
                    else
                    {
                        this.objUtil.Write_Trace("Office 365 Backup failed for - Mailbox: " + sMailBox + " File Name: " + strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\" + strOFLBackupFileName);
                        this.objUtil.Write_Log(sSessionlog, "Office 365 Backup failed for - Mailbox: " + sMailBox + " sBackupPath: " + strDestPath, (int)LogMessageType.Errror);
                        this.objUtil.WriteUserProfile(strDestPath + "\\" + strMailBoxUsername + "\\" + strMailBoxFileName + "\\", "backup.ini", "Backup", "Success", "false");
                    }
                    sIniVal = string.Empty;
                    // The termination file is read only between mailboxes, so a stop request lets
                    // the current mailbox finish and then breaks before the next one. bCancel is
                    // set only here.
                    this.objUtil.ReadUTF8file(this.strLocalPath, termfile, ref sIniVal);
                    if (sIniVal.Trim() == "3")
                    {
                        bCancel = true;
                        break;
                    }                    
                }
                System.Threading.Thread.Sleep(500);

                // A stopped run reports "3". Every other end of the loop, including the break on a
                // directory or space failure, reports "1".
                if (bCancel)
                {
                    this.objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                }
                else
                {
                    this.objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                }
                // True only after a stop request; errors caught below return false without writing
                // the status file.
                return bCancel;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in StartOffice365Backup: " + ex.Message.ToString());                
            }
            return false;
        }

        /// <summary>
        /// Parses a disk-image request and hands it to DoDiskImageBackup. sCmdArgs is
        /// '\x8'-separated with empty entries dropped. Four or more fields mean a whole-disk image
        /// (destination, source disk, disk id, disk size), exactly three mean a single-drive image,
        /// and fewer end with false. The job's user name comes from the IBWINIDRIVEINI file under
        /// APPDATA_PATH + IBCOMMON, and the termination file is read only after DoDiskImageBackup
        /// returns.
        /// </summary>
        public bool StartDiskImageBackup(String sCmdArgs, String termfile, string strAdmStatus, string sSessionFile)
        {
            try
            {
                string strDestinationPath = string.Empty;
                string strSourceDiveLetter = string.Empty;
                string strDiskId = string.Empty;
                string sIniVal = string.Empty;
                string strDiskSize = string.Empty;
                bool bCancel = false;
                string username = string.Empty;
                bool bIsSystemImgBackup = false;

                // Because empty entries are removed, a request whose disk-size field is empty has
                // only three fields left and is treated as a single-drive image.
                string[] args = sCmdArgs.Split(new char[] { '\x8' }, StringSplitOptions.RemoveEmptyEntries);
                if (args.Length >= 4)
                {
                    strDestinationPath = args[0].ToString();
                    strSourceDiveLetter = args[1].ToString();
                    strDiskId = args[2].ToString();
                    strDiskSize = args[3].ToString();
                    bIsSystemImgBackup = true;
                }
                else if (args.Length >= 3)
                {
                    strDestinationPath = args[0].ToString();
                    strSourceDiveLetter = args[1].ToString();
                    strDiskId = args[2].ToString();
                    bIsSystemImgBackup = false;
                }
                else
                {
                    this.objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: Arguments not received properly.");
                    return false;
                }

                this.objUtil.Write_Trace("AdvanceBackupInterfaces.StartDiskImageBackup. Parameters=> " +
                    "strDestinationPath: " + strDestinationPath + " strSourceDiveLetter: " + strSourceDiveLetter +
                    " strDiskId: " + strDiskId + " strDiskSize: " + strDiskSize);
                bool status = false;

                string UserName = "";
                // Reads UserName from the IBACKUPIDRIVE section; if the key is absent the name
                // stays empty and is passed on unchanged.
                objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName",
                     ref UserName);
                // bSchedule is passed as true. The result of DoDiskImageBackup only decides
                // whether a failure line is logged; the value this method returns reflects the
                // termination file alone.
                status = this.DoDiskImageBackup(UserName, strDestinationPath, strSourceDiveLetter, strDiskId, strDiskSize, bIsSystemImgBackup, true, sSessionFile);
                if (!status)
                {
                    // The failure line goes to sSessionFile exactly as received, which may be
                    // empty, not to any timestamp log that DoDiskImageBackup created for itself.
                    this.objUtil.Write_Log(sSessionFile, "Disk Image Backup of " + strSourceDiveLetter + " drive to " + strDestinationPath + " failed.", (int)LogMessageType.Errror);
                }
                System.Threading.Thread.Sleep(100);

                // Only the exact text "3" in the termination file turns the result into a stop.
                this.objUtil.ReadUTF8file(strLocalPath, termfile, ref sIniVal);
                if (sIniVal.Trim() == "3")
                {
                    bCancel = true;
                }
                System.Threading.Thread.Sleep(100);
                if (bCancel)
                {
                    this.objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                }
                else
                {
                    this.objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                }

                return bCancel;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in StartDiskImageBackup: " + ex.Message.ToString());
            }
            return false;
        }

        /// <summary>
        /// Prepares and runs one disk or drive image backup and returns the result of
        /// ServerOperationsManager.Instance.StartDiskImageBackup. It first names the image file,
        /// opens the session log and replaces a UNC destination by a connected network path. It
        /// then computes the backup folder destination\&lt;data
        /// folder&gt;\&lt;machine&gt;\&lt;source&gt; and clears it after an unsuccessful earlier
        /// run. Next it checks the file system, free space and folder creation, and chooses between
        /// incremental and full backup. Finally it builds the command through DiskBackup and hands
        /// six parameter lines to ServerOperationsManager. Every early failure logs its reason and
        /// returns false; an unexpected exception is traced and returns the status reached so far.
        /// </summary>
        public bool DoDiskImageBackup(string username, string strDiskImgDestPath, string strSourceDiveLetter, string strDiskId, string strDiskSize, bool bIsSystemImgBackup, bool bSchedule, string sSessionFile)
        {
            bool status = false;
            try
            {
                string sAppPath = this.objUtil.EXEPATH + "\\";
                string sPID = string.Empty;
                string sBKPDATAPath = string.Empty;
                string strDestRoot = strDiskImgDestPath;
                string sDiskImageFileName = string.Empty;
                string sIniStatus = string.Empty;
                string strImgPermissionDatPath = string.Empty;
                bool bDestdriveExist = false;
                string sBackupSession = string.Empty;
                bool bStatusResult = false;
                ErrorCodes errType = ErrorCodes.Success;
                string strNetUse = string.Empty;

                // Whole-disk images are named after the partition type of the disk's first volume.
                // "Disk 1" gives root "1", GetVolumesOfDisk("1") lists its volumes, and the name
                // becomes "DiskImage_<type>[Disk 1].img". With no volumes the type stays Unknown,
                // giving "DiskImage_Unknown[Disk 1].img".
                if (bIsSystemImgBackup)
                {
                    string strDrive = string.Empty;
                    DiskBackup.PartitionType osPartitionType = DiskBackup.PartitionType.Unknown;
                    string root = strSourceDiveLetter.Replace("Disk", string.Empty).Trim();

                    RestoreUtil objRestoreUtil = new RestoreUtil(username, Util.StripSpecialChars(Util.GetCurrentProfilename()));
                    List<string> drives = objRestoreUtil.GetVolumesOfDisk(root);
                    if (drives.Count > 0)
                    {
                        strDrive = drives[0].ToString();
                        DiskBackup objDisk = new DiskBackup();
                        osPartitionType = objDisk.GetDiskPartitionType(strDrive);
                    }

                    sDiskImageFileName = "DiskImage_" + osPartitionType.ToString() + "[" + strSourceDiveLetter.Trim().ToString() + "].img";
                }
                else
                {
                    // Single-drive images use only the first character of the source, so "C:\"
                    // gives "DiskImage[C].img". An empty source string throws here and is caught
                    // by the outer handler.
                    sDiskImageFileName = "DiskImage" + "[" + strSourceDiveLetter[0] + "].img";
                }
                string sBackupTrace = string.Empty;
                // Same session-log rule as the other routines: a new timestamp log when
                // sSessionFile is empty, otherwise entries are appended to the caller's log.
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    Util.CreateTimeStampFile(ref sBackupTrace);
                }
                else
                {
                    sBackupTrace = sSessionFile;
                }

                this.objUtil.Write_Log(sBackupTrace, "[HEADER:]", 0);

                string strMapDetailsFilePath = this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "MapIMDet.txt";
                // A destination starting with two backslashes is a UNC share and must be connected
                // first. Two stores are searched. The first is ReadMapInformation, looked up by
                // the UNC path and then by the same path with host name and IP address toggled;
                // the second is GetMapDriveDetails. A connection failure writes "3" to
                // map_perm.txt and no match in either store writes "2"; both return false. On
                // success, strDiskImgDestPath and strDestRoot are replaced by the connection path
                // that CheckNetUseCommand_upload returns in strNetUse.
                if (strDiskImgDestPath.StartsWith("\\\\"))
                {
                    bool isNetUseConnection = false;
                    bool bIsMapDriveDetails = false;

                    string strUNCPath = strDiskImgDestPath.TrimEnd(new char[] { '\\' });
                    MapDriveUNCInfo objMapDriveUNC = objUtil.ReadMapInformation(string.Empty, strUNCPath);
                    // An empty UNCPath from the first lookup triggers a retry with
                    // ToggleIPAddressHostName, so a share recorded by host name still matches a
                    // request made by IP address, and the other way round.
                    if (string.IsNullOrEmpty(objMapDriveUNC.UNCPath))
                    {
                        string hostAddr = objUtil.ToggleIPAddressHostName(strUNCPath);
                        objUtil.Write_Trace("ToggleIPAddressHostName" + hostAddr);
                        objMapDriveUNC = objUtil.ReadMapInformation(string.Empty, hostAddr);
                    }
                    // Only an entry with a drive letter counts as found in the first store; its
                    // stored user name and password are used to connect.
                    if (objMapDriveUNC != null && !string.IsNullOrEmpty(objMapDriveUNC.DriveLetter))
                    {
                        isNetUseConnection = true;
                        string strDosCmdOutPut = string.Empty;

                        List<string> lstError = new List<string>();
                        // CheckNetUseCommand_upload connects to the share with the stored
                        // credentials and returns the connection path through strNetUse. On
                        // failure, GetErrorByPriority picks the error text to report from
                        // lstError.
                        if (!this.objUtil.CheckNetUseCommand_upload(
                            strUNCPath,
                            objMapDriveUNC.UserName,
                            objMapDriveUNC.Password, out lstError,
                            ref strNetUse,
                            strDosCmdOutPut))
                        {
                            string sError = this.objUtil.GetErrorByPriority(lstError);
                            string ErrorMsg = "Unable to continue disk image backup. " +
                                "Reason: Unable to connect to network drive : "
                                + strNetUse + " Error: " + sError;

                            this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                            this.objUtil.Write_Log(sBackupTrace, ErrorMsg, (int)LogMessageType.Errror);
                            errType = ErrorCodes.Failed;
                            File.WriteAllText(objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                            return false;
                        }

                        string strMapDriveName = strNetUse;
                        // Util.nUncPaths is a static list shared across instances; the Contains
                        // check keeps each connection path in it only once.
                        if (!Util.nUncPaths.Contains(strNetUse))
                        {
                            objUtil.Write_Trace("Adding new connection to list 'Util.nUncPath'. Connection:" + strNetUse);
                            Util.nUncPaths.Add(strNetUse);
                        }
                        strDiskImgDestPath = strMapDriveName;
                        // TrimEnd removes every trailing backslash before one is added, so "Z:"
                        // and "Z:\" both end up as "Z:\" with exactly one trailing backslash.
                        strDestRoot = strDiskImgDestPath.TrimEnd(new char[] { '\\' }) + '\\';
                    }
                    if (!isNetUseConnection)
                    {
                        this.objUtil.Write_Trace("[DoDiskImageBackup] : Did not find map data in First file. Trying in second file.");
                        List<MapDetails> mapdriveDetailsList = this.objUtil.GetMapDriveDetails();
                        string tempUncPath = strDiskImgDestPath.TrimEnd(new char[] { '\\' });
                        // Each remote path is compared with its trailing backslashes removed,
                        // ignoring case, first as given and then with host name and IP toggled.
                        // The loop does not stop at the first match, so a later matching entry
                        // connects again and its strNetUse replaces the earlier one.
                        foreach (MapDetails mapInfo in mapdriveDetailsList)
                        {
                            string remotepath = mapInfo.RemotePath;

                            remotepath = remotepath.TrimEnd(new char[] { '\\' });
                            string toggleTempUncPath = tempUncPath;
                            if (toggleTempUncPath.ToLowerInvariant() != remotepath.ToLowerInvariant())
                            {
                                toggleTempUncPath = this.objUtil.ToggleIPAddressHostName(tempUncPath);
                            }
                            if (toggleTempUncPath.ToLowerInvariant() == remotepath.ToLowerInvariant())
                            {
                                bIsMapDriveDetails = true;
                                string sOut = string.Empty;
                                string strDosCmdOut = string.Empty;
                                List<string> lstErrors = new List<string>();
                                if (!this.objUtil.CheckNetUseCommand_upload(tempUncPath, mapInfo.UserName, mapInfo.Password, out lstErrors, ref strNetUse, strDosCmdOut))
                                {
                                    string sError = this.objUtil.GetErrorByPriority(lstErrors);
                                    string ErrorMsg = "Unable to continue disk image backup. " +
                                        "Reason: Unable to connect to network drive : "
                                        + strNetUse + " Error: " + sError;

                                    this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                                    this.objUtil.Write_Log(sBackupTrace, ErrorMsg, (int)LogMessageType.Errror);
                                    errType = ErrorCodes.Failed;
                                    File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                                    return false;
                                }
                                if (!Util.nUncPaths.Contains(strNetUse))
                                {
                                    objUtil.Write_Trace("(2)Adding new connection to list 'Util.nUncPath'. Connection:" + strNetUse);
                                    Util.nUncPaths.Add(strNetUse);
                                }
                                string strMapDriveName = strNetUse;
                                strDiskImgDestPath = strMapDriveName;
                                strDestRoot = strDiskImgDestPath.TrimEnd(new char[] { '\\' }) + '\\';
                            }
                        }
                    }
                    // Reached when neither store held an entry for the share. The value "2" in
                    // map_perm.txt separates this case from a failed connection, which writes "3".
                    if (!isNetUseConnection && !bIsMapDriveDetails)
                    {
                        string ErrorMsg = "Unable to continue disk image backup. " +
                           "Reason: Unable to connect to network drive : "
                           + strDiskImgDestPath;

                        this.objUtil.Write_Trace(ErrorMsg + " Because Mapped drive details file not found.");
                        this.objUtil.Write_Log(sBackupTrace, ErrorMsg, (int)LogMessageType.Errror);
                        File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "2");
                        return false;
                    }
                }
                long nReqdSize = 0;
                string strMachineName = string.Empty;
                // The machine name becomes a folder level in the backup path, so images from
                // different computers sit in separate folders on one destination. GetCompName is
                // asked only when Environment.MachineName is empty.
                strMachineName = System.Environment.MachineName;
                if (string.IsNullOrEmpty(strMachineName))
                {
                    strMachineName = this.objUtil.GetCompName(username);
                }

                try
                {
                    // Removes an image of the same name lying directly under strDestRoot +
                    // IBIDDISKIMAGEDATA, one level above the per-machine folders. A failed delete
                    // is only traced and the backup continues.
                    if (File.Exists(strDestRoot + this.IBIDDISKIMAGEDATA + "\\" + sDiskImageFileName))
                    {
                        File.Delete(strDestRoot + this.IBIDDISKIMAGEDATA + "\\" + sDiskImageFileName);
                    }
                }
                catch (Exception Ex)
                {
                    this.objUtil.Write_Trace("Delete exception" + Ex.Message);
                    this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(Ex));
                }

                try
                {
                    // Backup folder example: root "E:\", machine "PC1" and source "Disk 1" give
                    // E:\<IBIDSYSTEMIMAGEDATA>\PC1\Disk 1. A single-drive source "C:\" gives
                    // E:\<IBIDDISKIMAGEDATA>\PC1\C.
                    if (bIsSystemImgBackup)
                    {
                        sBKPDATAPath = strDestRoot + this.IBIDSYSTEMIMAGEDATA + "\\" + strMachineName + System.IO.Path.DirectorySeparatorChar + strSourceDiveLetter.Trim().ToString();
                    }
                    else
                    {
                        sBKPDATAPath = strDestRoot + this.IBIDDISKIMAGEDATA + "\\" + strMachineName + System.IO.Path.DirectorySeparatorChar + strSourceDiveLetter[0];
                    }

                    string sIniValue = string.Empty;
                    this.objUtil.ReadUserProfile(sBKPDATAPath + "\\", "Backup.ini", "DiskBackup", "BackupStatus", ref sIniValue);
                    // Any BackupStatus other than "success", including the empty value on a first
                    // run, clears the folder's files, so this run does not build on an
                    // unsuccessful earlier one.
                    if (sIniValue.ToLowerInvariant().Trim() != "success".Trim())
                    {
                        //Delete Backup Folder
                        ClearBackupFolder(sBKPDATAPath);
                    }
                    // Written after the clearing above, which also deleted Backup.ini. The flag is
                    // set to "False" only by the free-space check further down.
                    this.objUtil.WriteDiskBackupIniFile(sBKPDATAPath + "\\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "True");

                    sIniValue = string.Empty;
                    this.objUtil.ReadUserProfile(sBKPDATAPath + "\\", "Backup.ini", "DiskBackup", "IsSinglePartition", ref sIniValue);
                    this.objUtil.Write_Trace("sIniVal: " + sIniValue);
                    // For a single-partition source the DiskType value is inserted into the file
                    // name: with DiskType "T", "DiskImage[C].img" becomes "DiskImage[T_C].img".
                    // Whole-disk names start with "DiskImage_" rather than "DiskImage[", so
                    // Replace leaves them unchanged.
                    if (sIniValue.Trim().ToLowerInvariant() == "true")
                    {
                        string disktype = string.Empty;
                        this.objUtil.ReadUserProfile((sBKPDATAPath + "\\"), "Backup.ini", "DiskBackup", "DiskType", ref disktype);
                        sDiskImageFileName = sDiskImageFileName.Replace("DiskImage[", "DiskImage[" + disktype + "_");
                        this.objUtil.Write_Trace("checking image file name for single partition in ssDiskImgFileName " + sDiskImageFileName);
                        this.objUtil.Write_Trace("checking image file name for single partition in single parition size " + strDestRoot);

                    }

                }
                catch (Exception Ex1)
                {
                    // Errors while reading or clearing the earlier state are only traced; the
                    // backup proceeds with the file name as it stood.
                    this.objUtil.Write_Trace("Exception in inival single part " + Ex1.ToString());
                }

                // Recomputed outside the try block with the same formula, so sBKPDATAPath is
                // assigned for the steps below whether or not the block above completed.
                if (bIsSystemImgBackup)
                {
                    sBKPDATAPath = strDestRoot + this.IBIDSYSTEMIMAGEDATA + "\\" + strMachineName + System.IO.Path.DirectorySeparatorChar + strSourceDiveLetter.Trim().ToString();
                }
                else
                {
                    sBKPDATAPath = strDestRoot + this.IBIDDISKIMAGEDATA + "\\" + strMachineName + System.IO.Path.DirectorySeparatorChar + strSourceDiveLetter[0];
                }


                string sSizeInIniVal = string.Empty;
                ulong nDriveFreeSpace = 0;
                long nCurrentFileSize = 0;
                long nReqdTargetSize = 0;
                long nAvailableSize = 0;


                try
                {
                    DriveInfo drv = null;
                    this.objUtil.Write_Trace("AdvMonitor.DoDiskImageBackup() : strDiskImgDestPath: " + strDiskImgDestPath);
                    // Network destinations start with a backslash and are measured with
                    // Util.GetDriveFreeSpace. Local ones are measured through DriveInfo on the
                    // first three characters, e.g. "E:\Img" gives "E:\".
                    if (strDiskImgDestPath.StartsWith("\\"))
                    {
                        nDriveFreeSpace = Util.GetDriveFreeSpace(strDiskImgDestPath);
                        this.objUtil.Write_Trace("DiskImage Backup - Available free space for mapped Drive : " + Convert.ToString(nDriveFreeSpace));
                        // nDriveFreeSpace is unsigned, so this test is true only at exactly zero.
                        // That case writes "1" to map_perm.txt and stops.
                        if (nDriveFreeSpace <= 0)
                        {
                            sIniStatus = "Unable to continue disk image backup to the mapped drive: " + strDiskImgDestPath + " Run Vaultora service in Administrator mode.";
                            this.objUtil.Write_Trace(sIniStatus);
                            this.objUtil.Write_Log(sBackupTrace, sIniStatus, (int)LogMessageType.Errror);

                            File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "1");
                            return false;
                        }
                    }
                    else
                    {
                        this.objUtil.Write_Trace("AdvMonitor.DoDiskImageBackup() : Inside else condition - strDiskImgDestPath: " + strDiskImgDestPath);
                        drv = new DriveInfo(strDiskImgDestPath.Substring(0, 3));
                        // A drive that is not ready ends the backup; this message goes to
                        // sSessionFile as received, not to sBackupTrace.
                        if (!drv.IsReady)
                        {
                            this.objUtil.Write_Trace("AdvMonitor.DoDiskImageBackup() : Drive not ready condition - Drive: " + strDiskImgDestPath.Substring(0, 3));
                            sIniStatus = string.Format("Selected drive {0} is not ready.", strDiskImgDestPath.Substring(0, 3));
                            this.objUtil.Write_Trace(sIniStatus);
                            this.objUtil.Write_Log(sSessionFile, sIniStatus, (int)LogMessageType.Errror);
                            return false;
                        }
                        nDriveFreeSpace = System.Convert.ToUInt64(drv.TotalFreeSpace);
                    }
                    try
                    {
                        // The size of an image already in the backup folder is added to the free
                        // space, because that image will be replaced. For example, 40 GB free plus
                        // a 60 GB existing image gives 100 GB available. When the folder was
                        // cleared above, no such file remains and nothing is added.
                        string sCurrentFileFullPath = sBKPDATAPath + "\\" + sDiskImageFileName;
                        if (File.Exists(sCurrentFileFullPath))
                        {
                            FileInfo fInfo = new FileInfo(sCurrentFileFullPath);
                            nCurrentFileSize = fInfo.Length;
                        }
                    }
                    catch (Exception Ex)
                    {
                        this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(Ex));
                    }
                    nAvailableSize = System.Convert.ToInt64(nDriveFreeSpace) + nCurrentFileSize;
                    // For a whole disk, the required size is the strDiskSize argument, which must
                    // be a plain integer byte count. Anything else makes Convert.ToInt64 throw and
                    // ends the method through the catch below with false. For a drive, it is the
                    // source drive's total size, not its used space.
                    if (bIsSystemImgBackup)
                    {
                        nReqdTargetSize = nReqdSize = System.Convert.ToInt64(strDiskSize);
                    }
                    else
                    {
                        drv = new DriveInfo(strSourceDiveLetter);
                        nReqdTargetSize = nReqdSize = drv.TotalSize;
                    }

                    /******************************CODE FOR OS DISK RESERVED AND SIZE CALCUATION - START******************************/
                    if (!bIsSystemImgBackup)
                    {
                        DiskBackup objDiskBackup = new DiskBackup();
                        string osDrive = objDiskBackup.GetOSDrive();
                        // The source counts as the OS drive when its first two characters, e.g.
                        // "C:", equal GetOSDrive(). Only then is the boot partition size added.
                        bDestdriveExist = osDrive.Equals(strSourceDiveLetter.Substring(0, 2));
                        if (bDestdriveExist)
                        {
                            // DiskBackup.DiskImageDestinationPath is static. It is set in both
                            // branches before PrepareDriveBackupCommand builds the command below.
                            DiskBackup.DiskImageDestinationPath = sBKPDATAPath;
                            //OS Drive info
                            if (!objDiskBackup.IsSingleSystemOSPartition())
                            {
                                //Get Index Number
                                string strDiskIndex = objDiskBackup.GetDiskIndex(osDrive);
                                //Iterate through the all partitons on the disk (MBR and PART/TYPE={C12A7328-F81F-11D2-BA4B-00A0C93EC93B}
                                List<DiskBackup.PartitionInfo> lstbootableDiskPart = objDiskBackup.GetBootablePartitionInfo(strDiskIndex);
                                // Only the first bootable partition is counted, as NumberOfBlocks
                                // × BlockSize: 204800 blocks of 512 bytes add 104857600 bytes. The
                                // sum goes into nReqdTargetSize only; nReqdSize, which
                                // CheckForIncremental receives, keeps the bare drive size.
                                if (lstbootableDiskPart != null && lstbootableDiskPart.Count > 0)
                                {
                                    ulong actualDataBytes = lstbootableDiskPart[0].NumberOfBlocks * lstbootableDiskPart[0].BlockSize;
                                    nReqdTargetSize += System.Convert.ToInt64(actualDataBytes);
                                }
                            }
                        }
                    }
                    else
                    {
                        DiskBackup.DiskImageDestinationPath = sBKPDATAPath;
                    }
                }
                catch (Exception Ex)
                {
                    // Any error while measuring space, such as a device that throws, a bad size
                    // string or an unknown source drive, ends the backup with false.
                    this.objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup DriveInfo" + objUtil.FormatExceptionData(Ex));
                    return false;
                }
                try
                {
                    // The file system is read for the first character of the destination path. A
                    // non-empty format name must contain "ntfs", "fat" (which also matches "xfat")
                    // or "refs", ignoring case. An empty name passes, and an exception here is
                    // only traced, so the backup continues.
                    string driveFormat = objUtil.GetDriveFormat(strDiskImgDestPath[0].ToString());
                    if (!string.IsNullOrEmpty(driveFormat) && (!driveFormat.ToLowerInvariant().Contains("ntfs") && !driveFormat.ToLowerInvariant().Contains("fat") && !driveFormat.ToLowerInvariant().Contains("xfat") && !driveFormat.ToLowerInvariant().Contains("refs")))
                    {
                        string errmsg = string.Format("File system type of destination location is not supported. You may try again by changing the destination location from \"{0}:\" drive to any other drive of your choice.", sBKPDATAPath[0].ToString());
                        this.objUtil.Write_Trace(errmsg);
                        this.objUtil.Write_Log(sBackupTrace, errmsg, (int)LogMessageType.Errror);
                        return false;
                    }
                }
                catch (Exception Ex)
                {
                    this.objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup GetDriveFormat" + objUtil.FormatExceptionData(Ex));
                }


                // Fails when available space is at most the required size, so equality also fails:
                // 100 GB available against 100 GB required stops the backup.
                // BackupDiskSpaceAvailable is set to "False" in Backup.ini before returning.
                if (nAvailableSize <= nReqdTargetSize)
                {
                    string sIniMessageToLogFile = string.Empty;
                    // When the source is the OS drive, the size label notes that the boot
                    // partition is included.
                    string strFormattedTargetSize = bDestdriveExist ? (Util.FormatSize(nReqdTargetSize) + " (OS + MBR/GPT)") : Util.FormatSize(nReqdTargetSize);
                    // The extra hint about the network applies only to a path starting with a
                    // backslash whose available size came out as exactly zero. Drive destinations
                    // show only their first character in the message.
                    if (strDiskImgDestPath.StartsWith("\\") && nAvailableSize == 0)
                    {
                        sIniMessageToLogFile = string.Format(bIsSystemImgBackup ? "Unable to create Disk Image. Reason: Available disk space ({0}) on selected drive ({1}) [ensure network is connected] is lesser than the space required ({2}) for creating Disk Image of ({3}) disk(s)." : "Unable to create Disk Image. \n\nReason: Available disk space ({0}) on selected drive ({1}) [ensure network is connected] is lesser than the space required ({2}) for creating Disk Image of ({3}) drive.", Util.FormatSize(nAvailableSize), strDiskImgDestPath.StartsWith("\\") ? strDiskImgDestPath.ToString() : strDiskImgDestPath[0].ToString(), strFormattedTargetSize, strSourceDiveLetter);                        
                    }
                    else
                    {
                        sIniMessageToLogFile = string.Format(bIsSystemImgBackup ? "Unable to create Disk Image. Reason: Available disk space ({0}) on selected drive ({1}) is lesser than the space required ({2}) for creating Disk Image of ({3}) disk(s)." : "Unable to create Disk Image. \n\nReason: Available disk space ({0}) on selected drive ({1}) is lesser than the space required ({2}) for creating Disk Image of ({3}) drive.", Util.FormatSize(nAvailableSize), strDiskImgDestPath.StartsWith("\\") ? strDiskImgDestPath.ToString() : strDiskImgDestPath[0].ToString(), strFormattedTargetSize, strSourceDiveLetter);                        
                    }
                    this.objUtil.Write_Trace(sIniMessageToLogFile);
                    this.objUtil.Write_Log(sBackupTrace, sIniMessageToLogFile, (int)LogMessageType.Errror);
                    this.objUtil.WriteDiskBackupIniFile(sBKPDATAPath + "\\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "False");
                    return false;
                }
                System.Threading.Thread.Sleep(100);

                try
                {
                    // DirectoryExists_Long and CreateDirStructure build the folder chain; a false
                    // result from CreateDirStructure ends the backup with a write-permission
                    // message.
                    if (!string.IsNullOrEmpty(sBKPDATAPath) && !Util.DirectoryExists_Long(sBKPDATAPath))
                    {
                        if (!(Util.CreateDirStructure(sBKPDATAPath + "\\")))
                        {
                            string sMessage = string.Format("Unable to continue the operation. Ensure that you have write access permission for the destination location", IBACKUPIDRIVE);
                            this.objUtil.Write_Trace(sMessage);
                            this.objUtil.Write_Log(sBackupTrace, sMessage, (int)LogMessageType.Errror);
                            return false;
                        }
                    }
                }
                catch (Exception Ex)
                {
                    this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(Ex));
                    return false;
                }
                try
                {
                    // A second attempt with Directory.CreateDirectory; an exception here also ends
                    // the backup with false.
                    if (!Directory.Exists(sBKPDATAPath))
                    {
                        Directory.CreateDirectory(sBKPDATAPath);
                    }
                }
                catch (Exception Ex)
                {
                    this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(Ex));
                    return false;
                }
                // The program path is EXEPATH plus a backslash plus IBID_DISKIMAGEBACKUPEXE,
                // wrapped in double quotes so a path containing spaces stays one token.
                string sCmdLine = string.Format("\"{0}{1}\"", sAppPath, this.IBID_DISKIMAGEBACKUPEXE);
                string sBackupPath = sBKPDATAPath;
                string sBackupIniFile = sBackupPath + "\\Backup.ini";
                // From here on, sDiskImageFileName holds the full path of the image inside the
                // backup folder.
                sDiskImageFileName = sBackupPath + "\\" + sDiskImageFileName;
                // Turns a "\\?\" device prefix into "\\.\" and removes trailing backslashes, so
                // "\\?\Volume{id}\" becomes "\\.\Volume{id}".
                strDiskId = strDiskId.Replace("?", ".");
                strDiskId = strDiskId.TrimEnd(new char[] { '\\' });

                // CheckForIncremental gets the bare source size, the backup folder, its Backup.ini
                // and the full image path; its answer decides between the two branches below.
                bool bIncremental = this.objUtil.CheckForIncremental(nReqdSize, sBackupPath, sBackupIniFile, sDiskImageFileName);

                this.objUtil.Write_Trace("DiskImageControl.DoDiskImageBackup - Incrementalbackup = " + (bIncremental ? "true" : "false"));

                string sLogMessage = "Started disk image " + (bIncremental ? "incremental" : "full") + " backup of " + strSourceDiveLetter + (bIsSystemImgBackup ? " to " : " drive to ") + strDiskImgDestPath;
                this.objUtil.Write_Log(sBackupTrace, sLogMessage, (int)LogMessageType.Trace);
                this.objUtil.Write_Trace(sLogMessage);
                ulong ulFreeSpaceReqd = 0;
                DiskBackup disk = new DiskBackup();
                this.objUtil.Write_Trace("\n\n\n[New Disk Image]: Start ********************************************************************************************************");
                // PrepareDriveBackupCommand returns the command and, through ulFreeSpaceReqd, the
                // free space it needs, which becomes the sixth parameter line. "
                // srcdrive=<source>" is appended to the command; LaunchAdvacnceProcess looks for
                // this same marker to recognise a disk-image command.
                string sBackupCmdLine = disk.PrepareDriveBackupCommand(strSourceDiveLetter, sDiskImageFileName, strDiskId, strDiskSize, bIsSystemImgBackup, out ulFreeSpaceReqd, bIncremental);
                sBackupCmdLine = sBackupCmdLine + " " + "srcdrive=" + strSourceDiveLetter;
                this.objUtil.Write_Trace("Disk Image Backup Cmdline : " + sBackupCmdLine);
                this.objUtil.Write_Trace("Started Disk Image backup for '" + strSourceDiveLetter + "' drive with disk name: " + strDiskId);
                //Incremental check
                if (bIncremental)
                {
                    //check for image disk file write permission
                    bool bIsFileAccess = CheckForFileWriteAccess(sDiskImageFileName);
                    // An incremental run writes into the existing image, so it stops when that
                    // file is read-only or carries any Deny rule, as judged by
                    // CheckForFileWriteAccess.
                    if (!bIsFileAccess)
                    {
                        string strErr = "There is no write permission for the file " + sDiskImageFileName + "Incremental backup cannot continue.";
                        this.objUtil.Write_Trace(strErr);
                        this.objUtil.Write_Log(sBackupTrace, strErr, (int)LogMessageType.Errror);
                        return false;
                    }
                }
                else
                {
                    // A full run empties the folder again. ClearBackupFolder also deletes
                    // Backup.ini, which is why BackupDiskSpaceAvailable is written again at once.
                    // If the image file survived the clearing the run stops; otherwise the backup
                    // count is reset to 0.
                    ClearBackupFolder(sBackupPath);
                    this.objUtil.WriteDiskBackupIniFile(sBKPDATAPath + "\\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "True");
                    if (File.Exists(sDiskImageFileName))
                    {
                        string sText = "Unable to continue backup as " + sDiskImageFileName + " file could not be deleted. \n\nTry deleting the file manually and then try the backup again.";
                        this.objUtil.Write_Trace(sText);
                        this.objUtil.Write_Log(sBackupTrace, sText, (int)LogMessageType.Errror);
                        return false;
                    }
                    this.objUtil.WriteDiskBackupCount(sBackupPath, "Backup.ini", 0);
                }

                if (bIsSystemImgBackup)
                {
                    // Only whole-disk images record the volume list, the OS drive, the disk size
                    // and the media type in Backup.ini.
                    WriteDrivesListToIni(sBackupPath, strSourceDiveLetter, username, strDiskSize);
                }

                // Removes state files left by an earlier run. DiskImgOpFile.txt and
                // PermissionError.txt are written by LaunchAdvacnceProcess; sch_term_diskimg.txt
                // sits directly under APPDATA_PATH rather than under IBCOMMON.
                Util.DeleteFileEx(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "DiskImgOpFile.txt");
                Util.DeleteFileEx(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "PermissionError.txt");
                if (System.IO.File.Exists(this.objUtil.APPDATA_PATH + "sch_term_diskimg.txt"))
                {
                    System.IO.File.Delete(this.objUtil.APPDATA_PATH + "sch_term_diskimg.txt");
                }
                // Six CRLF-separated lines in fixed order: "DiskBackup", the quoted program path,
                // the command line, the source, the full image path and the required free space.
                String strParameters = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}", "DiskBackup", sCmdLine, sBackupCmdLine, strSourceDiveLetter, sDiskImageFileName, ulFreeSpaceReqd);
                // If DeleteFileEx left disk_output.txt in place, DeleteBackupFile makes a second
                // attempt.
                Util.DeleteFileEx(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "disk_output.txt");
                if (System.IO.File.Exists(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "disk_output.txt"))
                {
                    Util.DeleteBackupFile(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "disk_output.txt");
                }

                // This call's result is what the method returns. The BackupStatus read afterwards
                // only decides which message is logged, so the log line and the return value come
                // from different sources.
                status = ServerOperationsManager.Instance.StartDiskImageBackup(strParameters, bIsSystemImgBackup, strDiskSize, username);
                string sIniVal = string.Empty;
                this.objUtil.ReadUserProfile(sBackupPath + "\\", "Backup.ini", "DiskBackup", "BackupStatus", ref sIniVal);
                if (sIniVal.ToLowerInvariant().Trim() == "success".Trim())
                {
                    this.objUtil.Write_Trace("Completed disk image backup of " + strSourceDiveLetter + " drive.");
                    this.objUtil.Write_Log(sBackupTrace, "Completed disk image backup of " + strSourceDiveLetter + " drive to " + sDiskImageFileName, (int)LogMessageType.Trace);
                }
                else
                {
                    this.objUtil.Write_Trace("Disk image backup failed for " + strSourceDiveLetter + " drive.");
                    this.objUtil.Write_Log(sBackupTrace, "Disk image backup failed for " + strSourceDiveLetter + " drive to " + sDiskImageFileName, (int)LogMessageType.Errror);
                }

                // If Backup.ini names a DiskType, the key "<DiskType>_BackupStatus" holds the
                // partition-table backup result. A non-empty value other than "success" adds an
                // error line to the log; an empty value adds nothing.
                string strDiskType = string.Empty;
                this.objUtil.ReadUserProfile(sBackupPath + "\\", "Backup.ini", "DiskBackup", "DiskType", ref strDiskType);
                if (!string.IsNullOrEmpty(strDiskType))
                {
                    string strMode = string.Empty;
                    this.objUtil.ReadUserProfile(sBackupPath + "\\", "Backup.ini", "DiskBackup", strDiskType + "_BackupStatus", ref strMode);
                    if (!string.IsNullOrEmpty(strMode) && strMode.Trim().ToLowerInvariant() != "success")
                    {
                        this.objUtil.Write_Log(sBackupTrace, "MBR/GPT Partition backup of drive failed. MBR/GPT Partition is required for restoring Operating System drive on dissimilar hardware[different computer].", (int)LogMessageType.Errror);
                    }
                }
            }
            catch (Exception ex)
            {
                // Returns status as it stood: false unless the exception came after
                // ServerOperationsManager had already returned true.
                this.objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup : " + ex.ToString());
            }
            return status;
        }

        /// <summary>
        /// Records facts about the imaged disk in Backup.ini under DiskBackup: DrivesList (volumes
        /// joined by "#", e.g. "C:\#D:\"), OSDrive, TotalDiskSize and DiskMediaType. Each write
        /// sits in its own try block, so one failure does not stop the rest. Failures in the inner
        /// blocks are swallowed without a trace; only the outer catch traces.
        /// </summary>
        private void WriteDrivesListToIni(string strDestinationPath, string strSourceDisk, string userName, string strDiskSize)
        {
            try
            {
                string strDrivesList = string.Empty;
                // Same root derivation as for the image name: "Disk 1" becomes "1", which is also
                // compared with the disk indexes below.
                string root = strSourceDisk.Replace("Disk", string.Empty).Trim();
                RestoreUtil objRestoreUtil = new RestoreUtil(userName, Util.StripSpecialChars(Util.GetCurrentProfilename()));
                List<string> drives = objRestoreUtil.GetVolumesOfDiskHDD(root);
                try
                {
                    // An empty volume list writes no DrivesList and is traced. A null list throws
                    // on Count and is swallowed; the OS-drive loop below then throws too, so
                    // OSDrive is not written either.
                    if (drives.Count > 0)
                    {
                        strDrivesList = string.Join("#", drives.ToArray());
                        try
                        {
                            if (!Directory.Exists(strDestinationPath))
                            {
                                Directory.CreateDirectory(strDestinationPath);
                            }
                        }
                        catch
                        {
                            //Do nothing
                        }
                        this.objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini", "DiskBackup", "DrivesList", strDrivesList);
                    }
                    else
                    {
                        this.objUtil.Write_Trace("AdvMonitor.WriteDrivesListToIni: Drives list is empty for Disk: " + strSourceDisk);
                    }
                }
                catch
                {
                    //Do nothing
                }

                try
                {
                    string strOSDrive = string.Empty;
                    DiskBackup disk = new DiskBackup();
                    strOSDrive = disk.GetOSDrive().Trim();
                    bool bMatched = false;
                    foreach (string sDrive in drives)
                    {
                        // A volume matches when it starts with the OS drive text, compared in
                        // lower case; the first match ends the search.
                        if (sDrive.Trim().ToLower().StartsWith(strOSDrive.ToLower()))
                        {
                            bMatched = true;
                            break;
                        }
                    }
                    // A single space, not an empty string, is written when no volume of this disk
                    // is the OS drive.
                    this.objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini", "DiskBackup", "OSDrive", bMatched ? strOSDrive : " ");
                }
                catch
                {
                    //Do nothing
                }
                try
                {
                    // TotalDiskSize is stored exactly as received in the request.
                    this.objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini", "DiskBackup", "TotalDiskSize", strDiskSize);
                }
                catch
                {
                    //Do nothing
                }

                try
                {
                    var disks = objRestoreUtil.GetDiskInformation();
                    string strMediaType = string.Empty;
                    if (disks.Count() > 0)
                    {
                        foreach (var item in disks)
                        {
                            // Disks are matched by comparing their trimmed index text with root;
                            // if none matches, an empty DiskMediaType is written.
                            if (root.Trim() == item.Index.Trim())
                            {
                                strMediaType = item.MediaType;
                                break;
                            }
                        }
                    }
                    this.objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini", "DiskBackup", "DiskMediaType", strMediaType);
                }
                catch
                {
                    //Do nothing
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in AdvMonitor.WriteDrivesListToIni: " + ex.ToString());
            }
        }

        /// <summary>
        /// Returns false when the file is read-only or when its ACL holds any Deny rule at all, for
        /// any identity, explicit or inherited; otherwise true. Any exception other than the
        /// platform case below also returns false.
        /// </summary>
        private static bool CheckForFileWriteAccess(string sDestinationpath)
        {
            try
            {
                FileInfo fileinfo = new FileInfo(sDestinationpath);
                if (fileinfo.IsReadOnly)
                {
                    return false;
                }
                FileSecurity fileAccess = fileinfo.GetAccessControl();

                // includeExplicit and includeInherited are both true, and identities are
                // translated to NTAccount names.
                var accessRules = fileAccess.GetAccessRules(true, true, typeof(NTAccount));

                foreach (FileSystemAccessRule rule in accessRules)
                {
                    if (rule.AccessControlType == AccessControlType.Deny)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (PlatformNotSupportedException)
            {
                // Off Windows a file has no access rules: the read-only check stands.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes only the files directly inside path; subfolders and their contents stay. Each
        /// file gets DeleteFileEx, a 100 ms pause and, if it still exists, a second attempt through
        /// DeleteBackupFile. A missing folder returns at once, and errors are traced.
        /// </summary>
        private void ClearBackupFolder(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    return;
                }
                string[] files = Directory.GetFiles(path);
                foreach (string file in files)
                {
                    this.objUtil.Write_Trace("DiskImageControl.ClearBackupFolder - ::" + file);
                    Util.DeleteFileEx(file);
                    // The 100 ms pause separates the first delete from the existence test that
                    // decides whether the second attempt runs.
                    System.Threading.Thread.Sleep(100);
                    if (File.Exists(file))
                    {
                        Util.DeleteBackupFile(file);
                    }
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in AdvMonitor.ClearBackupFolder:" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Asks SQLInstance for the server's databases and returns their names, never null. An
        /// empty list comes back on any exception, when objSQL.Error is set after
        /// GetDatabaseFromDLL, or when an error log file exists. The error, trace and output files
        /// are named relative to objSQL.LocalAppPath. They are deleted before the call so that the
        /// error-log existence test is not answered by an older file.
        /// </summary>
        private List<string> GetSQLDatabaseList(string servername, string username, string password)
        {
            List<string> lstDBList;
            lstDBList = new List<string>();

            try
            {
                List<IDComponent.AdvanceBackup.SQLUserDefinedTypes.DatabaseDetail> lstDatabases = new List<IDComponent.AdvanceBackup.SQLUserDefinedTypes.DatabaseDetail>();
                string sError = string.Empty;

                IDComponent.AdvanceBackup.SQL.SQLInstance objSQL = new IDComponent.AdvanceBackup.SQL.SQLInstance();

                objSQL.ServerName = servername;
                objSQL.Username   = username;
                objSQL.Password   = password;
                objSQL.TraceFile  = "SQLTraceFile.txt";
                objSQL.ErrorLog   = "SQLError.txt";
                objSQL.OutputLog  = "SQLDBList.txt";
                objSQL.Error      = sError;
                // AppPath gets a trailing backslash because the three full paths below are built
                // by plain concatenation.
                objSQL.AppPath    = objSQL.LocalAppPath + "\\";

                string sFullErrorLogPath  = string.Format("{0}{1}", objSQL.AppPath, objSQL.ErrorLog);
                string sFullTraceFilePath = string.Format("{0}{1}", objSQL.AppPath, objSQL.TraceFile);
                string sFullOutputFileName = string.Format("{0}{1}", objSQL.AppPath, objSQL.OutputLog);

                IDComponent.Utility.Util.Delete(false, sFullErrorLogPath);
                IDComponent.Utility.Util.Delete(false, sFullTraceFilePath);
                IDComponent.Utility.Util.Delete(false, sFullOutputFileName);

                objSQL.GetDatabaseFromDLL();

                // The database list is read only when Error is empty and no error log file exists.
                if (string.IsNullOrEmpty(objSQL.Error))
                {
                    if (File.Exists(sFullErrorLogPath))
                    {
                        System.IO.StreamReader objReader = new System.IO.StreamReader(sFullErrorLogPath);
                        if (objReader != null)
                        {
                            sError = objReader.ReadToEnd();
                            objReader.Close();
                        }
                    }
                    else
                    {
                        lstDatabases = objSQL.GetDatabaseList();                        
                    }                    
                }
                // Only the Name of each DatabaseDetail is kept.
                if (lstDatabases.Count > 0)
                {                    
                    foreach (var lstDatabase in lstDatabases)
                    {
                        lstDBList.Add(lstDatabase.Name);
                    }
                }                
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("SQL backup - Error in AdvMonitor.GetSQLDatabaseList: " + ex.ToString());                
            }

            return lstDBList;
        }

        /// <summary>
        /// Backs up each listed SQL Server database. sCmdArgs is
        /// "&lt;fields&gt;||&lt;databases&gt;". The fields are nine '\x8'-separated values at fixed
        /// positions: server, user, password, backup path, backup type, network path, select-all
        /// flag, backup-set name, application user. The databases are a '\x8'-separated list. A UNC
        /// backup path is first mapped to a network connection. Each database is then backed up
        /// through SQLWrapperdll, and its result is recorded in a Sqldb.ini under &lt;backup
        /// path&gt;\&lt;server folder&gt;\&lt;database&gt;\. The finally block closes the
        /// connection held in PATH when the backup path still begins with two backslashes at exit.
        /// </summary>
        public bool StartSQLBackup(String sCmdArgs, String termfile, string strAdmStatus, string sSessionFile)
        {
            string sBackupPath = string.Empty;
            string PATH = string.Empty;
            try
            {
                string strServerName = string.Empty;
                string strAuthUserName = string.Empty;
                string strAuthPassword = string.Empty;
                string strNetworkPath = string.Empty;
                string strDatabase = string.Empty;
                string strBackupType = string.Empty;
                string strSelectAll = string.Empty;
                string sSessionlog = string.Empty;
                string sIniVal = string.Empty;
                string strBackupSetName = string.Empty;
                string strAppUserName = string.Empty;
                bool bCancel = false;
                bool bareallbackupssucceeded = false;

                SQLWrapperdll.SQLDetails objSQL = new SQLWrapperdll.SQLDetails();
                string[] CmdarglistandDatabaselist = sCmdArgs.Split(new string[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                // StringSplitOptions.None keeps empty fields in place so positions stay fixed.
                // Fewer than nine fields, or a missing database part, throws, and the catch
                // returns false.
                string[] CmdArgList = CmdarglistandDatabaselist[0].Split(new char[] { '\x8' }, StringSplitOptions.None);
                List<string> lstDatabaseList = CmdarglistandDatabaselist[1].Split(new char[] { '\x8' }, StringSplitOptions.RemoveEmptyEntries).ToList<string>();

                strServerName = CmdArgList[0].ToString();
                strAuthUserName = CmdArgList[1].ToString();
                strAuthPassword = CmdArgList[2].ToString();
                sBackupPath = CmdArgList[3].ToString();
                strBackupType = CmdArgList[4].ToString();
                strNetworkPath = CmdArgList[5].ToString();
                strSelectAll = CmdArgList[6].ToString();
                strBackupSetName = CmdArgList[7].ToString();
                strAppUserName = CmdArgList[8].ToString();

                // Strip out "\" and "/"
                string strServerFolderName = strServerName.Replace("\\", " ");
                // Example: "HOST\INST" becomes "HOST INST" and "a/b" becomes "a b", so the server
                // name forms a single folder level under the backup path.
                strServerFolderName = strServerFolderName.Replace("/", " ");

                if (objSQL == null)
                {
                    this.objUtil.Write_Trace("SQL backup - Error in AdvMonitor.GetCommandInfoandLunch: Cannot initialize object.");
                    return false;
                }

                string sTraceFileName = string.Empty;
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    Util.CreateTimeStampFile(ref sTraceFileName);
                }
                else
                {
                    sTraceFileName = sSessionFile;
                }
                this.objUtil.Write_Log(sTraceFileName, "[HEADER:]", 0);

                string strMapDetailsFilePath = this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "MapIMDet.txt";
                // Same two-store share lookup as in DoDiskImageBackup, but keyed by strNetworkPath
                // and using CheckNetUseCommand. The connection path comes back in PATH and
                // replaces the strNetworkPath part of sBackupPath. Example: "\\srv\share\sql" with
                // network path "\\srv\share" and PATH "Z:" becomes "Z:\sql\".
                if (sBackupPath.StartsWith("\\\\"))
                {
                    bool isNetUseConnection = false;
                    bool bIsMapDriveDetails = false;

                    string strUNCPath = strNetworkPath.TrimEnd(new char[] { '\\' });
                    MapDriveUNCInfo objMapDriveUNC = this.objUtil.ReadMapInformation(string.Empty, strUNCPath);
                    if (string.IsNullOrEmpty(objMapDriveUNC.UNCPath))
                    {
                        string hostAddr = this.objUtil.ToggleIPAddressHostName(strUNCPath);
                        objMapDriveUNC = this.objUtil.ReadMapInformation(string.Empty, hostAddr);
                    }

                    if (objMapDriveUNC != null && !string.IsNullOrEmpty(objMapDriveUNC.DriveLetter))
                    {
                        isNetUseConnection = true;
                        string strDosCmdOutPut = string.Empty;

                        List<string> lstError = new List<string>();
                        // CheckNetUseCommand returns the connection path through PATH, which is
                        // also what the finally block disconnects.
                        if (!this.objUtil.CheckNetUseCommand(strUNCPath, objMapDriveUNC.UserName, objMapDriveUNC.Password,
                            out lstError, ref PATH,
                            strDosCmdOutPut))
                        {
                            string sError = this.objUtil.GetErrorByPriority(lstError);
                            string ErrorMsg = "Unable to continue SQL backup. " +
                                "Reason: Unable to connect to network drive : "
                                + PATH + " Error: " + sError;

                            this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                            this.objUtil.Write_Log(sTraceFileName, ErrorMsg, (int)LogMessageType.Errror);

                            File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                            return false;
                        }

                        // string.Replace is an ordinal, case-sensitive match, so sBackupPath must
                        // contain strNetworkPath exactly as written for the substitution to
                        // happen. Then exactly one trailing backslash is enforced.
                        sBackupPath = sBackupPath.Replace(strNetworkPath, PATH);   
                        sBackupPath = sBackupPath.TrimEnd(new char[] { '\\' }) + '\\'; 
                    }
                    if (!isNetUseConnection)
                    {
                        this.objUtil.Write_Trace("[DoSQLImageBackup] : Did not find map data in First file. Trying in second file.");
                        List<MapDetails> mapdriveDetailsList = this.objUtil.GetMapDriveDetails();
                        string tempUncPath = strNetworkPath.TrimEnd(new char[] { '\\' });
                        foreach (MapDetails mapInfo in mapdriveDetailsList)
                        {
                            string remotepath = mapInfo.RemotePath;

                            remotepath = remotepath.TrimEnd(new char[] { '\\' });
                            string toggleTempUncPath = tempUncPath;
                            if (toggleTempUncPath.ToLowerInvariant() != remotepath.ToLowerInvariant())
                            {
                                toggleTempUncPath = this.objUtil.ToggleIPAddressHostName(tempUncPath);
                            }
                            if (toggleTempUncPath.ToLowerInvariant() == remotepath.ToLowerInvariant())
                            {
                                bIsMapDriveDetails = true;
                                string sOut = string.Empty;
                                string strDosCmdOut = string.Empty;
                                List<string> lstErrors = new List<string>();
                                if (!this.objUtil.CheckNetUseCommand(tempUncPath, mapInfo.UserName, mapInfo.Password, out lstErrors, ref PATH, strDosCmdOut))
                                {
                                    string sError = this.objUtil.GetErrorByPriority(lstErrors);
                                    string ErrorMsg = "Unable to continue SQL backup. " +
                                        "Reason: Unable to connect to network drive : "
                                        + PATH + " Error: " + sError;

                                    this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");

                                    this.objUtil.Write_Log(sTraceFileName, ErrorMsg, (int)LogMessageType.Errror);
                                    File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                                    return false;
                                }
                                sBackupPath = sBackupPath.Replace(strNetworkPath, PATH);
                                sBackupPath = sBackupPath.TrimEnd(new char[] { '\\' }) + '\\';
                            }
                        }
                    }
                    if (!isNetUseConnection && !bIsMapDriveDetails)
                    {
                        string ErrorMsg = "Unable to continue SQL backup. " +
                           "Reason: Unable to connect to network drive : "
                           + strNetworkPath;

                        this.objUtil.Write_Trace(ErrorMsg + " Because Mapped drive details file not found.");
                        this.objUtil.Write_Log(sTraceFileName, ErrorMsg, (int)LogMessageType.Errror);
                        File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "2");
                        return false;
                    }

                    // After mapping, the target folder is created if needed, checked again and
                    // tested for write access. Only the write-access failure writes "1" to
                    // map_perm.txt.
                    if (!Directory.Exists(sBackupPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(sBackupPath);
                        }
                        catch (Exception ex)
                        {
                            this.objUtil.Write_Log(sTraceFileName, "SQL Backup: Error while creating the directory: " + sBackupPath + "\\ Reason: " + ex.Message.ToString(), (int)LogMessageType.Errror);
                            this.objUtil.Write_Trace("AdvMonitor.StartSQLBackup - Error in CreateDirectory:  " + sBackupPath + " Reason: " + ex.ToString());
                            return false;
                        }
                    }
                    if (!Directory.Exists(sBackupPath))
                    {
                        this.objUtil.Write_Log(sTraceFileName, "SQL Backup: Unable to create the directory: " + sBackupPath, (int)LogMessageType.Errror);
                        this.objUtil.Write_Trace("AdvMonitor.StartSQLBackup: SQL Backup: Unable to create the directory: " + sBackupPath);
                        return false;
                    }

                    if (!objUtil.ChkforWriteAccess_Folder(sBackupPath))
                    {
                        this.objUtil.Write_Log(sTraceFileName, "SQL Backup: Unable to continue backup. Reason: Permission denied to the path: " + sBackupPath, (int)LogMessageType.Errror);
                        this.objUtil.Write_Trace("AdvMonitor.StartSQLBackup: SQL Backup: Unable to continue backup. Reason: Permission denied to the path: " + sBackupPath);
                        File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "1");
                        return false;
                    }
                }
                // The path passed to SQLDBbackup is the GetShortPath form without a trailing
                // backslash; log and trace lines convert it back with GetLongPath. This applies to
                // local paths too, which skipped the mapping above.
                sBackupPath = Util.GetShortPath(sBackupPath).TrimEnd(new char[] { '\\' });
                // With select-all, the live database list minus "tempdb" (an exact, case-sensitive
                // match) replaces the command-line list and is saved into the stored backup set.
                // An empty live list or an exception keeps the command-line list.
                if (strSelectAll.Trim().ToLower().Equals(Constants.SELECTALLTRUE))
                {
                    try
                    {                        
                        List<string> lstDBList = new List<string>();                        
                        this.objUtil.Write_Trace("AdvMonitor.StartSQLBackup: Select all check box is checked. Getting database list and do the backup of all databases.");
                        lstDBList = this.GetSQLDatabaseList(strServerName, strAuthUserName, strAuthPassword);
                        if (lstDBList.Count > 0)
                        {
                            lstDatabaseList = lstDBList.Where(item => item != "tempdb").ToList<string>();
                            this.SaveSQLServerBackupSet(strBackupSetName, strAppUserName, lstDatabaseList);
                        }
                        else
                        {
                            this.objUtil.Write_Trace("SQLBackup: Select all checked and cannot get database list.");
                        }                        
                    }
                    catch (Exception ex)
                    {
                        this.objUtil.Write_Trace("Error in AdvMonitor.StartSQLBackup - Check for select all: " + ex.Message.ToString());
                    }
                }
                // Databases are processed one at a time; a failed database is recorded and logged,
                // and the loop continues with the next one.
                foreach (String sDatabase in lstDatabaseList)
                {
                    this.objUtil.Write_Log(sTraceFileName, "Started backup of database '" + sDatabase + "' to '" + Util.GetLongPath(sBackupPath) + "' ", (int)LogMessageType.Info);
                    this.objUtil.Write_Trace("StartSQLBackup - Parameters: servername: " + strServerName + " username: " + strAuthUserName + " password: **** database: " + sDatabase + " backuppath: " + Util.GetLongPath(sBackupPath) + " backuptype: " + strBackupType);

                    // BackupStatus is cleared before the call and set to "Success" or "Failure"
                    // after it, so a run that stops midway leaves it empty.
                    this.objUtil.WriteUserProfile(sBackupPath + "\\" + strServerFolderName + "\\" + sDatabase + "\\", "Sqldb.ini", "Backup", "BackupStatus", string.Empty);
                    bool bIsBackupSecceeded = false;
                    this.objUtil.Write_Trace("Before calling objSQL.SQLDBbackup() function from SQLWrapperdll for the database: " + sDatabase);
                    // SQLDBbackup receives the short backup path and reports its result through
                    // the ref flag. The per-database Sqldb.ini folder is built by this method and
                    // is not passed to the call.
                    objSQL.SQLDBbackup(strServerName, strAuthUserName, strAuthPassword, sDatabase, sBackupPath, strBackupType, ref bIsBackupSecceeded);
                    this.objUtil.Write_Trace("After calling objSQL.SQLDBbackup() function from SQLWrapperdll for the database: " + sDatabase);
                    System.Threading.Thread.Sleep(100);
                    this.objUtil.WriteUserProfile(sBackupPath + "\\" + strServerFolderName + "\\" + sDatabase + "\\", "Sqldb.ini", "Backup", "BackupStatus", bIsBackupSecceeded ? "Success" : "Failure");                    
                    if (bIsBackupSecceeded)
                    {                        
                        this.objUtil.Write_Trace("Completed SQL backup of database: " + sDatabase + " BackupPath: " + Util.GetLongPath(sBackupPath));
                        this.objUtil.Write_Log(sTraceFileName, "Completed SQL backup of database: " + sDatabase + " BackupPath: " + Util.GetLongPath(sBackupPath), (int)LogMessageType.Trace);
                    }
                    else
                    {
                        this.objUtil.Write_Trace("SQL Backup failed for - database: " + sDatabase + " BackupPath: " + Util.GetLongPath(sBackupPath));
                        this.objUtil.Write_Log(sTraceFileName, "SQL Backup failed for - database: " + sDatabase + " BackupPath: " + Util.GetLongPath(sBackupPath), (int)LogMessageType.Errror);
                    }

                    sIniVal = string.Empty;
                    // Termination is checked only between databases; a stop request lets the
                    // current one finish.
                    this.objUtil.ReadUTF8file(this.strLocalPath, termfile, ref sIniVal);
                    if (sIniVal.Trim() == "3")
                    {
                        bCancel = true;
                        break;
                    }
                }
                System.Threading.Thread.Sleep(100);
                if (bCancel)
                {
                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                }
                else
                {
                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                }
                return bCancel;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in StartSQLBackup: " + ex.Message.ToString());               
                return false;
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch; the test uses
                // sBackupPath as it stands at that moment.
                if (sBackupPath.StartsWith("\\\\"))
                {
                    string strOut = string.Empty;
                    this.objUtil.CheckNetUse_Delete(PATH, out strOut);
                }
            }
        }

        /// <summary>
        /// Rewrites the stored SQL backup set so that its database list matches databases. The
        /// current set is read into a Hashtable before WriteBackupSetXML overwrites the set file.
        /// From it the key=value lines Server, Username, Password (passed through Util.EncryptPwd),
        /// LocalPath, BackupType and SelectAll are rebuilt, followed by one database name per line.
        /// A missing Username or Password entry makes ToString throw; the exception is traced and
        /// nothing is written.
        /// </summary>
        private void SaveSQLServerBackupSet(string backupSetName, string appUserName, List<string> databases)
        {
            try
            {
                //Get backupSet details from existing SQLServer BackupSet file
                Hashtable htbackupSetDetails = this.objUtil.GetSQLBackupsetContent(appUserName, backupSetName);

                //Overwrite the existing backupset file
                if (this.objUtil.WriteBackupSetXML(backupSetName, appUserName, BackupSetType.SQLServer))
                {
                    StringBuilder backupSetContent = new StringBuilder();

                    backupSetContent.AppendFormat("Server={0}", htbackupSetDetails["Server"]);
                    backupSetContent.AppendFormat("{0}{1}", "\r\n", "Username=" + htbackupSetDetails["Username"].ToString());
                    backupSetContent.AppendFormat("{0}{1}", "\r\n", "Password=" + Util.EncryptPwd(htbackupSetDetails["Password"].ToString()));
                    backupSetContent.AppendFormat("{0}{1}", "\r\n", "LocalPath=" + htbackupSetDetails["LocalPath"]);
                    backupSetContent.AppendFormat("{0}{1}", "\r\n", "BackupType=" + htbackupSetDetails["BackupType"]);
                    backupSetContent.AppendFormat("{0}{1}", "\r\n", "SelectAll=" + htbackupSetDetails["SelectAll"]);
                    backupSetContent.AppendFormat("{0}{1}", "\r\n", string.Join(Environment.NewLine, databases.ToArray()));

                    string fileName = this.objUtil.GetBackupsetFilename(backupSetName, appUserName, false);

                    // The folder is strLocalPath\IBCOMMON\<appUserName>\, using the literal text
                    // "IBCOMMON" rather than the resolved IBCOMMON field. The file is written in
                    // Unicode as <set file>_bkpdata.txt.
                    if (!this.objUtil.WriteFile(string.Format("{0}\\{1}\\{2}\\", this.strLocalPath, "IBCOMMON", appUserName)
                                                             , fileName + "_bkpdata.txt", backupSetContent.ToString(), Encoding.Unicode))
                    {
                        this.objUtil.Write_Trace("[SaveSQLServerBackupSet]: Error while writing SQL backup set");
                    }
                }                
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Worker body for one VM, run on the thread that StartVMwareBackup starts and waits on. It
        /// makes sure TLS 1.2 is allowed and calls Vm_backup, passing the data centre and VM
        /// address only for a vcenter login. It then judges the result from the files on disk: the
        /// VM folder must hold a .vmdk file, must not keep a .lck folder, and its backup.ini must
        /// report success. Any other outcome logs a failure whose reason is taken from
        /// tmpDownloadFiles_Status. Nothing is returned, so StartVMwareBackup learns the result
        /// only through the log and the files.
        /// </summary>
        public void DoVMwareBackup(string sIPAddress, string sUsername, string sPassword, string sPort, String vmname, String vmxpath, String vmdkpath, String sDestPath, string sDataCentre, string sVMIP, string sLoginType, string sSessionlog, string termfile)
        {
            string tmpDownloadFiles_Status = string.Empty;
            bool isVmdkFile = false;
            bool isFailedSnapshot = false;
            List<string> lstVmFolders = new List<string>();
            try
            {            
                this.objUtil.Write_Trace("Entered AdvMonitor.DoVMwareBackup()");

                this.objUtil.Write_Trace("AdvMonitor.DoVMwareBackup() SecurityProtocol: " + System.Net.ServicePointManager.SecurityProtocol);
                if (!System.Net.ServicePointManager.SecurityProtocol.HasFlag(System.Net.SecurityProtocolType.Tls12))
                {
                    this.objUtil.Write_Trace("AdvMonitor.DoVMwareBackup(): Security Protocol does not have TLS2 protocol enabled. Adding Tls2");
                    // ServicePointManager.SecurityProtocol is process-wide, so this replaces the
                    // protocol set for every later connection in the process with exactly Tls,
                    // Tls11 and Tls12.
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    this.objUtil.Write_Trace("AdvMonitor.DoVMwareBackup() SecurityProtocol updated: " + System.Net.ServicePointManager.SecurityProtocol);
                }

                VmwareBackup.Vmware objVMware = new VmwareBackup.Vmware();
                if (objVMware == null)
                {
                    this.objUtil.Write_Trace("Error in AdvanceBackupInterface.DoVMwareBackup: Cannot initialize object.");
                    return;
                }
                this.objUtil.Write_Trace("VMWare Backup: Before calling objVMware.Vm_backup");
                if (sLoginType.Trim().ToLowerInvariant() == "vcenter")
                {
                    objVMware.Vm_backup(sIPAddress, sUsername, sPassword, sPort, vmname, vmxpath, vmdkpath, sDestPath, string.Empty, out tmpDownloadFiles_Status, sDataCentre, sVMIP);
                }
                else
                {
                    objVMware.Vm_backup(sIPAddress, sUsername, sPassword, sPort, vmname, vmxpath, vmdkpath, sDestPath, string.Empty, out tmpDownloadFiles_Status, null, null);
                }
                this.objUtil.Write_Trace("VMWare Backup: After calling objVMware.Vm_backup");
                // Waits five seconds after Vm_backup returns before inspecting the backup folder.
                System.Threading.Thread.Sleep(5000);

                string strBackupVMPath = string.Empty;
                // The result is looked for here: vcenter logins use <dest><datacentre>\<vm ip> <vm
                // name>\, other logins <dest><server ip> <vm name>\. sDestPath arrives from
                // StartVMwareBackup with a trailing backslash.
                if (sLoginType.Trim().ToLowerInvariant() == "vcenter")
                {
                    strBackupVMPath = sDestPath + sDataCentre + "\\" + sVMIP + " " + vmname + "\\";
                }
                else
                {
                    strBackupVMPath = sDestPath + sIPAddress + " " + vmname + "\\";
                }

                if (Directory.Exists(strBackupVMPath))
                {
                    // GetListofFolders fills lstVmFolders, with the true flag passed as given; one
                    // entry ending in ".vmdk" is enough.
                    this.objUtil.GetListofFolders(strBackupVMPath, true, ref lstVmFolders);

                    foreach (string sFile in lstVmFolders)
                    {
                        if (sFile.ToLowerInvariant().EndsWith(".vmdk"))
                        {
                            isVmdkFile = true;
                            break;
                        }
                    }
                }
                if (Directory.Exists(strBackupVMPath))
                {
                    string[] arrDirectories = Directory.GetDirectories(strBackupVMPath);
                    foreach (string sDirectory in arrDirectories)
                    {
                        // A .lck folder still present after two five-second waits marks the backup
                        // as incomplete: the whole VM folder is deleted and the run counts as a
                        // failed snapshot. Only the first such folder is handled, since break ends
                        // the scan.
                        if (sDirectory.ToLowerInvariant().TrimEnd('\\').EndsWith(".lck"))
                        {
                            System.Threading.Thread.Sleep(5000);
                            if (Directory.Exists(sDirectory))
                            {
                                System.Threading.Thread.Sleep(5000);
                                if (Directory.Exists(sDirectory))
                                {
                                    this.objUtil.Write_Trace("VMware Backup: Backup completed incorrectly, because .lck directory exists for vmname: " + vmname + " sDestPath: " + sDestPath + ". Hence deleted folder: " + strBackupVMPath);
                                    string sTermVal = string.Empty;
                                    this.objUtil.ReadUTF8file(this.strLocalPath, termfile, ref sTermVal);
                                    // A stop request only changes the log line; the folder is
                                    // deleted either way.
                                    if (sTermVal.Trim() == "3")
                                    {
                                        this.objUtil.Write_Log(sSessionlog, "VMware Backup: Backup cancelled for vmname: " + vmname + " sDestPath: " + sDestPath, (int)LogMessageType.Info);
                                    }

                                    Util.DeleteBackupsetfolder(strBackupVMPath);
                                    isFailedSnapshot = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                string strBackupStatus = string.Empty ;
                bool isFullBackup = false;
                this.objUtil.ReadUserProfile(strBackupVMPath, "backup.ini", vmname, "BackupStatus", ref strBackupStatus);
                // Success needs all three: BackupStatus "success" (any case) in the vmname section
                // of backup.ini, a .vmdk file, and no lingering .lck folder.
                if (strBackupStatus.ToLowerInvariant() == "success")
                {
                    if (isVmdkFile && !isFailedSnapshot)
                    {
                        isFullBackup = true;
                        this.objUtil.Write_Trace("Completed VMware backup of vmname: " + vmname + " sDestPath: " + sDestPath);
                        this.objUtil.Write_Log(sSessionlog, "Completed VMware backup of VM Name: " + vmname + " Destination Path: " + sDestPath, (int)LogMessageType.Info);
                    }                            
                }
                if (!isFullBackup)
                {
                    // An empty status gets a generic reason that appears only in the trace below;
                    // nothing is written to the session log in this case.
                    if (string.IsNullOrEmpty(tmpDownloadFiles_Status.Trim()))
                    {
                        tmpDownloadFiles_Status = "Unable to perform Backup for vmware, Please check the configuration and network connectivity";
                    }
                    else
                    {
                        // Reasons are matched as lower-case substrings in this order, and the
                        // first match wins. Some branches log the status text as the reason,
                        // others log only the VM and path, and "other snapshots found" is replaced
                        // by a fixed instruction.
                        if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("snapshot failure"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("incremental changes for 6.5/6.7 failure"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath , (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("incremental changes for 6.0,5.5  failure"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath , (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("full backup failure"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath , (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("vmware machine not found"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("unable to connect to the remote server"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("unable to perform incremental backup for vmware"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("unable to perform full backup for vmware"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("snapshot creation failed, please check the license of vmware for creation of snapshot"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("snapshot creation failed, please check configuration settings of vmware"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: " + tmpDownloadFiles_Status, (int)LogMessageType.Errror);
                        }
                        else if (tmpDownloadFiles_Status.ToLowerInvariant().Contains("other snapshots found"))
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: Snapshotd found for the backup, Please delete the snapshot (select VM > Snapshot > Snapshot Manager > delete all) to perform the CBT enabled backup", (int)LogMessageType.Errror);
                        }
                        else
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup failed for - VM Name: " + vmname + " Destination Path: " + sDestPath + "\nReason: Unable to perform Backup for vmware, Please check the configuration and network connectivity", (int)LogMessageType.Errror);
                        }
                    }
                    this.objUtil.Write_Trace("VMware Backup failed for - vmname: " + vmname + " sDestPath: " + sDestPath + "vmdk file not found. \nReason: " + tmpDownloadFiles_Status);
                }                                                             
                this.objUtil.Write_Trace("Exited AdvMonitor.DoVMwareBackup()");
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Error in AdvMonitor.DoVMwareBackup(). Reason: " + ex.ToString());
            }
        }

        /// <summary>
        /// Backs up one Hyper-V VM described by the first line of strLocalPath + "HypervInput.dat".
        /// Its '\x8'-separated fields give the VM name at 0, the VM id at 1 and the destination at
        /// 7. A UNC destination is connected like in the other routines, with cmdline serving as
        /// the share path to replace. A VM whose configuration version parses to 8 or more is
        /// backed up in-process through Hyperv.vmbackup. Older or unreadable versions run
        /// sExePathAndName with cmdline, polled until the program ends or a stop is requested.
        /// </summary>
        public bool StartHyperVBackup(String sExePathAndName, String cmdline, String termfile, string strAdmStatus, string sSessionFile)
        {
            bool bCancel = false;
            string sSessionlog = string.Empty;

            try
            {
                string PATH = string.Empty;
                string strNetUse = string.Empty;
                bool bWaitProcess = false;
                string destinationpath = string.Empty;
                // Reduces the program path to its file name for IsExeRunning. A quoted
                // C:\App\hv.exe loses everything before the last backslash, then that backslash,
                // then the closing quote, leaving hv.exe. A path with no backslash makes
                // Substring(-1) throw, which the outer catch reports as "ERROR".
                string SRVAPPPATH = sExePathAndName.TrimEnd(new char[] { '\\' });
                SRVAPPPATH = SRVAPPPATH.Substring(SRVAPPPATH.LastIndexOf('\\'));
                SRVAPPPATH = SRVAPPPATH.Trim(new char[] { '\\' });
                SRVAPPPATH = SRVAPPPATH.Replace("\"", "");
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    Util.CreateTimeStampFile(ref sSessionlog);
                }
                else
                {
                    sSessionlog = sSessionFile;
                }

                objUtil.Write_Trace("StartHyperVBackup Parameters - " + " " + sExePathAndName + " cmdline: " + cmdline + " termfile: " + termfile + " strAdmStatus: " + strAdmStatus);                                
                destinationpath = cmdline;
                try
                {
                    List<string> lstVmPaths = new List<string>();

                    if (System.IO.File.Exists(strLocalPath + "HypervInput.dat"))
                    {
                        // Only the first line is read. With fewer than two fields, the VM path
                        // lookup is skipped.
                        string[] arrcontentstrings = System.IO.File.ReadAllLines(strLocalPath + "HypervInput.dat");
                        string[] ar = arrcontentstrings[0].Split(new char[] { '\x8' }, StringSplitOptions.RemoveEmptyEntries);
                        if (ar.Length > 1)
                        {
                            string vmid = ar[1];

                            // Looks up the VM's file paths in the "\root\virtualization"
                            // namespace, then in "\root\virtualization\v2". While the result is
                            // null or empty, both are tried again with GetVMMachines_path1.
                            // Whatever is found, possibly nothing, is written to HypervPaths.txt
                            // in strLocalPath.
                            lstVmPaths = IDComponent.AdvanceBackup.HyperV.HyperVUtil.GetVMMachines_Path("\\root\\virtualization", vmid);
                            if (lstVmPaths == null || lstVmPaths.Count <= 0)
                            {
                                lstVmPaths = IDComponent.AdvanceBackup.HyperV.HyperVUtil.GetVMMachines_Path("\\root\\virtualization\\v2", vmid);
                            }
                            if (lstVmPaths == null || lstVmPaths.Count <= 0)
                            {
                                lstVmPaths = IDComponent.AdvanceBackup.HyperV.HyperVUtil.GetVMMachines_path1("\\root\\virtualization", vmid);
                                if (lstVmPaths == null || lstVmPaths.Count <= 0)
                                {
                                    lstVmPaths = IDComponent.AdvanceBackup.HyperV.HyperVUtil.GetVMMachines_path1("\\root\\virtualization\\v2", vmid);
                                }
                            }
                            File.WriteAllLines(this.strLocalPath + "HypervPaths.txt", lstVmPaths);
                        }
                        // ar[7] is read whatever the field count, so the line must hold at least
                        // eight fields. Otherwise IndexOutOfRangeException is caught by the inner
                        // handler and no backup runs.
                        var dd = ar[7];
                        string strMapDetailsFilePath = this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "MapIMDet.txt";
                        // Only ar[7] decides whether the destination is a share. The share is
                        // looked up by cmdline (destinationpath), and the connection path in PATH
                        // replaces that part of dd. Example: dd "\\srv\hv\vm1" with cmdline
                        // "\\srv\hv" and PATH "Z:" becomes "Z:\vm1\".
                        if (dd.StartsWith("\\\\"))
                        {
                            bool isNetUseConnection = false;
                            bool bIsMapDriveDetails = false;

                            string strUNCPath = destinationpath.TrimEnd(new char[] { '\\' });
                            MapDriveUNCInfo objMapDriveUNC = this.objUtil.ReadMapInformation(string.Empty, strUNCPath);
                            if (string.IsNullOrEmpty(objMapDriveUNC.UNCPath))
                            {
                                string hostAddr = this.objUtil.ToggleIPAddressHostName(strUNCPath);
                                objMapDriveUNC = this.objUtil.ReadMapInformation(string.Empty, hostAddr);
                            }
                            if (objMapDriveUNC != null && !string.IsNullOrEmpty(objMapDriveUNC.DriveLetter))
                            {
                                isNetUseConnection = true;
                                string strDosCmdOutPut = string.Empty;
                                List<string> lstError = new List<string>();
                                if (!this.objUtil.CheckNetUseCommand(strUNCPath, objMapDriveUNC.UserName, objMapDriveUNC.Password,
                                    out lstError, ref PATH,
                                    strDosCmdOutPut))
                                {
                                    string sError = this.objUtil.GetErrorByPriority(lstError);
                                    string ErrorMsg = "Unable to continue HyperV backup. " +
                                       "Reason: Unable to connect to network drive : "
                                       + PATH + " Error: " + sError;
                                    this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                                    this.objUtil.Write_Log(sSessionlog, ErrorMsg, (int)LogMessageType.Errror);
                                    File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                                    return false;
                                }
                                System.Threading.Thread.Sleep(100);
                                dd = dd.Replace(destinationpath.Trim(), PATH.Trim());
                                System.Threading.Thread.Sleep(100);
                                dd = dd.TrimEnd(new char[] { '\\' }) + '\\';                                
                            }
                            if (!isNetUseConnection)
                            {
                                this.objUtil.Write_Trace("[AdvMonitor.StartHyperVBackup()] : Did not find map data in First file. Trying in second file.");
                                List<MapDetails> mapdriveDetailsList = this.objUtil.GetMapDriveDetails();
                                string tempUncPath = destinationpath.TrimEnd(new char[] { '\\' });
                                foreach (MapDetails mapInfo in mapdriveDetailsList)
                                {
                                    string remotepath = mapInfo.RemotePath;
                                    remotepath = remotepath.TrimEnd(new char[] { '\\' });
                                    string toggleTempUncPath = tempUncPath;
                                    if (toggleTempUncPath.ToLowerInvariant() != remotepath.ToLowerInvariant())
                                    {
                                        toggleTempUncPath = this.objUtil.ToggleIPAddressHostName(tempUncPath);
                                    }
                                    if (toggleTempUncPath.ToLowerInvariant() == remotepath.ToLowerInvariant())
                                    {
                                        bIsMapDriveDetails = true;
                                        string strDosCmdOut = string.Empty;
                                        List<string> lstErrors = new List<string>();
                                        if (!this.objUtil.CheckNetUseCommand(tempUncPath, mapInfo.UserName, mapInfo.Password, out lstErrors, ref PATH, strDosCmdOut))
                                        {
                                            string sError = this.objUtil.GetErrorByPriority(lstErrors);
                                            string ErrorMsg = "Unable to continue HyperV backup. " +
                                                "Reason: Unable to connect to network drive : "
                                                + PATH + " Error: " + sError;
                                            this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                                            this.objUtil.Write_Log(sSessionlog, ErrorMsg, (int)LogMessageType.Errror);
                                            File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                                            return false;
                                        }
                                        dd = dd.Replace(destinationpath.Trim(), PATH.Trim());
                                        dd = dd.TrimEnd(new char[] { '\\' }) + '\\';
                                    }
                                }
                            }
                            if (!isNetUseConnection && !bIsMapDriveDetails)
                            {
                                string ErrorMsg = "Unable to continue HyperV backup. " +
                                   "Reason: Unable to connect to network drive : "
                                   + destinationpath;
                                this.objUtil.Write_Trace(ErrorMsg + " Because Mapped drive details file not found.");
                                this.objUtil.Write_Log(sSessionlog, ErrorMsg, (int)LogMessageType.Errror);
                                File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "2");
                                return false;
                            }
                            // A mapped destination must exist or be creatable and must pass
                            // ChkforWriteAccess_Folder; only the last failure writes "1" to
                            // map_perm.txt. A local destination skips these checks.
                            if (!Directory.Exists(dd))
                            {
                                try
                                {
                                    Directory.CreateDirectory(dd);
                                }
                                catch (Exception ex)
                                {
                                    this.objUtil.Write_Log(sSessionlog, "HyperV Backup: Error while creating the directory: " + dd + "\\ Reason: " + ex.Message.ToString(), (int)LogMessageType.Errror);
                                    this.objUtil.Write_Trace("AdvMonitor.StartHyperVBackup() - Error in CreateDirectory:  " + dd + " Reason: " + ex.ToString());
                                    return false;
                                }
                            }
                            if (!Directory.Exists(dd))
                            {
                                this.objUtil.Write_Log(sSessionlog, "HyperV Backup: Unable to create the directory: " + dd, (int)LogMessageType.Errror);
                                this.objUtil.Write_Trace("AdvMonitor.StartHyperVBackup(): HyperV Backup: Unable to create the directory: " + dd);
                                return false;
                            }
                            if (!objUtil.ChkforWriteAccess_Folder(dd))
                            {
                                this.objUtil.Write_Log(sSessionlog, "HyperV Backup: Unable to continue backup. Reason: Permission denied to the path: " + dd, (int)LogMessageType.Errror);
                                this.objUtil.Write_Trace("AdvMonitor.StartHyperVBackup(): HyperV Backup: Unable to continue backup. Reason: Permission denied to the path: " + dd);
                                File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "1");
                                return false;
                            }
                        }
                        this.objUtil.Write_Trace("[StartHyperVBackup()] : destinationPath: " + dd);                        

                        string strError = string.Empty;
                        float fConfigVersion = 0f;
                        // get_VmConfigurationVersion reports errors through strError. The version
                        // is parsed only when it is non-empty and no error was reported. en-US
                        // rules are used, so "8.0" parses the same whatever the machine's culture,
                        // and a parse failure leaves 0.
                        string strConfigVersion = Hyperv.vmbackup.get_VmConfigurationVersion(ar[1], ref strError);
                        if (!string.IsNullOrEmpty(strConfigVersion) && string.IsNullOrEmpty(strError))
                        {
                            try
                            {
                                fConfigVersion = float.Parse(strConfigVersion, new CultureInfo("en-US"));
                            }
                            catch (Exception)
                            {
                                fConfigVersion = 0f;
                            }
                        }
                        this.objUtil.Write_Trace("AdvMonitor.StartHyperVBackup():: Configuration Version: " + strConfigVersion);
                        this.objUtil.Write_Trace("AdvMonitor.StartHyperVBackup():: Configuration Version Error: " + (string.IsNullOrEmpty(strError) ? "No error." : strError));

                        // Example: version "9.0" gives 9 and takes the in-process path, "5.0"
                        // gives 5 and launches the external program, and an unreadable version (0)
                        // also launches it.
                        if (fConfigVersion >= 8f)
                        {
                            try
                            {
                                strError = string.Empty;
                                Hyperv.vmbackup objHyperV = new Hyperv.vmbackup();

                                objUtil.Write_Trace(@"AdvMonitor.StartHyperVBackup():: Parameters for obj.vm_backup: vmname: " + ar[0] + " vmid: " + ar[1] + " backupfolder: " + dd);
                                objUtil.Write_Trace("Before calling obj.vm_backup() in AdvMonitor.StartHyperVBackup()");

                                // vm_backup blocks until it returns, and the termination file is
                                // read only then, so a stop request cannot interrupt the
                                // in-process backup.
                                objHyperV.vm_backup(ar[0], ar[1], dd, out strError);

                                this.objUtil.Write_Trace("After calling obj.vm_backup() in AdvMonitor.StartHyperVBackup()");

                                string iniVal = string.Empty;
                                this.objUtil.ReadUTF8file(strLocalPath, termfile, ref iniVal);
                                if (iniVal.Trim() == "3")
                                {
                                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                                    bWaitProcess = false;
                                    bCancel = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                this.objUtil.Write_Trace("Eoor in AdvMonitor.StartHyperVBackup() for DLL call:: " + ex.Message.ToString());
                            }
                        }
                        else
                        {
                            try
                            {
                                // Off Windows a program is started by a path with '/' separators.
                                System.Diagnostics.Process hypervProcess = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sExePathAndName.Replace('\\', Path.DirectorySeparatorChar), cmdline)
                                {
                                    UseShellExecute = false,
                                    ErrorDialog = false,
                                    CreateNoWindow = true,
                                    RedirectStandardOutput = false,
                                    Verb = "runas",
                                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                                });
                                // bWaitProcess marks the external-program path and decides which
                                // status is written after the loop.
                                bWaitProcess = true;
                                bool status = false;
                                string ErrorMsg = string.Empty;
                                do
                                {
                                    // Each pass samples whether the program is still running,
                                    // sleeps one second, then reads the termination file; the loop
                                    // ends when the sampled state says it is not running.
                                    status = Util.IsExeRunning(SRVAPPPATH, false);
                                    System.Threading.Thread.Sleep(1000);
                                    string strAdmStatus1 = string.Empty;
                                    this.objUtil.ReadUTF8file(this.strLocalPath, termfile, ref strAdmStatus1);
                                    // On a stop request, IsExeRunning is called with true. If that
                                    // reports false, it is called again with the lower-case name
                                    // and the launched Process is killed; an exception from Kill,
                                    // such as when the process has already exited, is ignored. The
                                    // status file gets "3" and the loop ends.
                                    if (strAdmStatus1.Trim() == "3")
                                    {
                                        status = Util.IsExeRunning(SRVAPPPATH, true);
                                        if (!status)
                                        {
                                            status = Util.IsExeRunning(SRVAPPPATH.ToLowerInvariant(), true);
                                            GC.Collect();
                                            try
                                            {
                                                hypervProcess.Kill();
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                                        bWaitProcess = false;
                                        bCancel = true;
                                        break;
                                    }
                                } while (status);
                            }
                            catch (Exception ex)
                            {
                                this.objUtil.Write_Trace("Eoor in AdvMonitor.StartHyperVBackup() for Launch exe:: " + ex.Message.ToString());
                            }
                        }
                    }
                    else
                    {
                        this.objUtil.Write_Trace("AdvMonitor.StartHyperVBackup(): " + System.IO.File.Exists(strLocalPath + "HypervInput.dat") + " File not found");
                    }                    
                }
                catch (Exception ex)
                {
                    this.objUtil.Write_Trace("Eoor in AdvMonitor.StartHyperVBackup() for HyperV:: " + ex.Message.ToString());
                }
                Thread.Sleep(100);
                // Only a launched program that ended without a stop request writes "1"; every
                // other path here, including the in-process path, writes "3".
                // GetCommandInfoandLunch then overwrites the file from the returned bCancel: "3"
                // for true and "1" for false.
                if (bWaitProcess)
                {
                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                }
                else
                {
                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                }
            }
            catch (Exception ex)
            {
                // An exception outside the inner block, such as one from the file-name extraction
                // above, writes "ERROR" and returns bCancel as it stood.
                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "ERROR", Encoding.Unicode);
                this.objUtil.Write_Trace("ERROR StartHyperVBackup():" + ex.ToString());

            }
            return bCancel;
        }

        /// <summary>
        /// Backs up each VM of a stored VMware backup set, one at a time, on a worker thread.
        /// sCmdArgs is '\x8'-separated with empty entries dropped. Its fields are the destination,
        /// the set description, the session log, the tool folder, the value passed to
        /// GetVMwareBackupsetContent and, optionally, the network path. A UNC destination is
        /// connected first, and viminfo.ini in the destination records the login type and a cancel
        /// flag. Each VM is size-checked before DoVMwareBackup runs for it, and the termination
        /// file is polled every five seconds while it runs. A stop is passed on through viminfo.ini
        /// and sch_term_vmware.txt, and ends the loop once that VM's thread has finished.
        /// </summary>
        public bool StartVMwareBackup(string sCmdArgs, String termfile, string strAdmStatus, string sSessionFile)
        {
            string sServerIP = string.Empty;
            string sDataCentre = string.Empty;
            string sVmIP = string.Empty;
            string sPort = string.Empty;
            string sUsername = string.Empty;
            string sPassword = string.Empty;
            string sDestPath = string.Empty;
            string vmname = string.Empty;
            string vmxpath = string.Empty;
            string vmsize = string.Empty;
            string vmdes = string.Empty;
            string sDownload_Status = string.Empty;
            string sIniVal = string.Empty;

            long nDiskFreeSpace = 0;
            long nVmSize = 0;
            long nReqdSize = 0;
            string sMessage = string.Empty;
            bool bCancel = false;
            string sPasswordToWriteConfigFile = string.Empty;
            string sPath = string.Empty;
            string sSessionlog = string.Empty;
            string strCultureName = string.Empty;
            string strNetworkPath = string.Empty;
            string strNetUse = string.Empty;

            try
            {
                string[] CmdArgList = sCmdArgs.Split(new char[] { '\x8' }, StringSplitOptions.RemoveEmptyEntries);
                // More than four fields are needed for any of them to be read; with four or fewer,
                // all stay empty. The sixth field, the network share, is optional and used only
                // when the destination is a UNC path.
                if (CmdArgList.Length > 4)
                {
                    sDestPath = CmdArgList[0];
                    vmdes = CmdArgList[1];
                    sSessionlog = CmdArgList[2];
                    sPath = CmdArgList[3];
                    sPasswordToWriteConfigFile = CmdArgList[4];
                    if (CmdArgList.Length > 5)
                    {
                        strNetworkPath = CmdArgList[5];
                    }
                }

                // An empty or null server list ends the method at once with false, before any log
                // or status is written.
                List<Util.VMListDeatils> lstServerList = this.objUtil.GetVMwareBackupsetContent(sPasswordToWriteConfigFile, vmdes);
                if (lstServerList == null || lstServerList.Count <= 0)
                {
                    return false;
                }

                // The sSessionlog taken from the arguments is passed by ref to CreateTimeStampFile
                // when sSessionFile is empty, and replaced by sSessionFile otherwise.
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    Util.CreateTimeStampFile(ref sSessionlog);
                }
                else
                {
                    sSessionlog = sSessionFile;
                }
                this.objUtil.Write_Log(sSessionlog, "[HEADER:]", 0);

                string strMapDetailsFilePath = this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\" + "MapIMDet.txt";
                // Same two-store share lookup as in StartSQLBackup, keyed by strNetworkPath. The
                // connection path in strNetUse replaces the strNetworkPath part of sDestPath, and
                // the finally block disconnects strNetUse.
                if (sDestPath.StartsWith("\\\\"))
                {
                    bool isNetUseConnection = false;
                    bool bIsMapDriveDetails = false;

                    string strUNCPath = strNetworkPath.TrimEnd(new char[] { '\\' });
                    MapDriveUNCInfo objMapDriveUNC = this.objUtil.ReadMapInformation(string.Empty, strUNCPath);
                    if (string.IsNullOrEmpty(objMapDriveUNC.UNCPath))
                    {
                        string hostAddr = this.objUtil.ToggleIPAddressHostName(strUNCPath);
                        objMapDriveUNC = this.objUtil.ReadMapInformation(string.Empty, hostAddr);
                    }

                    if (objMapDriveUNC != null && !string.IsNullOrEmpty(objMapDriveUNC.DriveLetter))
                    {
                        isNetUseConnection = true;
                        string strDosCmdOutPut = string.Empty;

                        List<string> lstError = new List<string>();
                        if (!this.objUtil.CheckNetUseCommand(strUNCPath,
                            objMapDriveUNC.UserName,
                            objMapDriveUNC.Password, out lstError,
                            ref strNetUse,
                            strDosCmdOutPut))
                        {
                            string sError = this.objUtil.GetErrorByPriority(lstError);
                            string ErrorMsg = "Unable to continue VMware backup. " +
                                "Reason: Unable to connect to network drive : "
                                + strNetUse + " Error: " + sError;

                            this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                            this.objUtil.Write_Log(sSessionlog, ErrorMsg, (int)LogMessageType.Errror);
                            File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                            return false;
                        }

                        sDestPath = sDestPath.Replace(strNetworkPath, strNetUse);
                        sDestPath = sDestPath.TrimEnd(new char[] { '\\' }) + '\\';
                    }
                    if (!isNetUseConnection)
                    {
                        this.objUtil.Write_Trace("[AdvMonitor.StartVMwareBackup()] : Did not find map data in First file. Trying in second file.");
                        List<MapDetails> mapdriveDetailsList = this.objUtil.GetMapDriveDetails();
                        string tempUncPath = strUNCPath.TrimEnd(new char[] { '\\' });
                        foreach (MapDetails mapInfo in mapdriveDetailsList)
                        {
                            string remotepath = mapInfo.RemotePath;

                            remotepath = remotepath.TrimEnd(new char[] { '\\' });
                            string toggleTempUncPath = tempUncPath;
                            if (toggleTempUncPath.ToLowerInvariant() != remotepath.ToLowerInvariant())
                            {
                                toggleTempUncPath = this.objUtil.ToggleIPAddressHostName(tempUncPath);
                            }
                            if (toggleTempUncPath.ToLowerInvariant() == remotepath.ToLowerInvariant())
                            {
                                bIsMapDriveDetails = true;
                                string sOut = string.Empty;
                                string strDosCmdOut = string.Empty;
                                List<string> lstErrors = new List<string>();
                                if (!this.objUtil.CheckNetUseCommand(tempUncPath, mapInfo.UserName, mapInfo.Password, out lstErrors, ref strNetUse, strDosCmdOut))
                                {
                                    string sError = this.objUtil.GetErrorByPriority(lstErrors);
                                    string ErrorMsg = "Unable to continue VMware backup. " +
                                        "Reason: Unable to connect to network drive : "
                                        + strNetUse + " Error: " + sError;

                                    this.objUtil.Write_Trace(ErrorMsg + " Because of Net Use error.");
                                    this.objUtil.Write_Log(sSessionlog, ErrorMsg, (int)LogMessageType.Errror);
                                    File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "3");
                                    return false;
                                }
                                sDestPath = sDestPath.Replace(strNetworkPath, strNetUse);
                                sDestPath = sDestPath.TrimEnd(new char[] { '\\' }) + '\\';
                            }
                        }
                    }
                    if (!isNetUseConnection && !bIsMapDriveDetails)
                    {
                        string ErrorMsg = "Unable to continue VMware backup. " +
                           "Reason: Unable to connect to network drive : "
                           + strNetworkPath;

                        this.objUtil.Write_Trace(ErrorMsg + " Because Mapped drive details file not found.");
                        this.objUtil.Write_Log(sSessionlog, ErrorMsg, (int)LogMessageType.Errror);
                        File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "2");
                        return false;
                    }

                    if (!Directory.Exists(sDestPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(sDestPath);
                        }
                        catch (Exception ex)
                        {
                            this.objUtil.Write_Log(sSessionlog, "Vmware Backup: Error while creating the directory: " + sDestPath + "\\ Reason: " + ex.Message.ToString(), (int)LogMessageType.Errror);
                            this.objUtil.Write_Trace("AdvMonitor.StartVMwareBackup() - Error in CreateDirectory:  " + sDestPath + " Reason: " + ex.ToString());
                            return false;
                        }
                    }
                    if (!Directory.Exists(sDestPath))
                    {
                        this.objUtil.Write_Log(sSessionlog, "VMware Backup: Unable to create the directory: " + sDestPath, (int)LogMessageType.Errror);
                        this.objUtil.Write_Trace("AdvMonitor.StartVMwareBackup(): VMware Backup: Unable to create the directory: " + sDestPath);
                        return false;
                    }

                    if (!objUtil.ChkforWriteAccess_Folder(sDestPath))
                    {
                        this.objUtil.Write_Log(sSessionlog, "VMware Backup: Unable to continue backup. Reason: Permission denied to the path: " + sDestPath, (int)LogMessageType.Errror);
                        this.objUtil.Write_Trace("AdvMonitor.StartVMwareBackup(): VMware Backup: Unable to continue backup. Reason: Permission denied to the path: " + sDestPath);
                        File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "1");
                        return false;
                    }
                }
                // From here every destination, mapped or local, ends with exactly one backslash,
                // which the folder paths built in DoVMwareBackup rely on.
                sDestPath = sDestPath.TrimEnd(new char[] { '\\' }) + '\\';
                try
                {
                    if (!Directory.Exists(sDestPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(sDestPath);
                        }
                        catch (Exception ex)
                        {
                            this.objUtil.Write_Log(sSessionlog, "VMware Backup: Error while creating the directory: " + sDestPath + " Reason: " + ex.Message.ToString(), (int)LogMessageType.Errror);
                            this.objUtil.Write_Trace("AdvanceBackupInterface.StartVMwareBackup() - Error in CreateDirectory:  " + sDestPath + " Reason: " + ex.ToString());
                            return false;
                        }
                    }
                    // Removes the stop-signal files of an earlier run, so the only stop file
                    // present is one written during this run. Any other error in this block is
                    // ignored.
                    if (System.IO.File.Exists(strLocalPath + "\\sch_term_vmware.txt"))
                    {
                        System.IO.File.Delete(strLocalPath + "\\sch_term_vmware.txt");
                    }
                    if (System.IO.File.Exists(strLocalPath + "\\sch_term_vmware_cmp.txt"))
                    {
                        System.IO.File.Delete(strLocalPath + "\\sch_term_vmware_cmp.txt");
                    }
                }
                catch { }

                // Write access is tested here for every destination, local ones included; failure
                // writes "1" to map_perm.txt.
                if (!objUtil.ChkforWriteAccess_Folder(sDestPath))
                {
                    this.objUtil.Write_Trace("Error: Unable to continue VMware backup. Reason: Write permission denied to the folder: " + sDestPath);
                    this.objUtil.Write_Log(sSessionlog, "Error: Unable to continue VMware backup. Reason: Write permission denied to the folder: " + sDestPath, (int)LogMessageType.Errror);
                    File.WriteAllText(this.objUtil.APPDATA_PATH + this.IBCOMMON + "\\map_perm.txt", "1");
                    return false;
                }

                // The file name is passed with two leading backslashes and joined to sDestPath by
                // WriteUserProfile. LoginType comes from the first VM's server details only.
                // chk_cancel starts at "0" so that a stop written by an earlier run does not carry
                // over.
                this.objUtil.WriteUserProfile(sDestPath, "\\\\viminfo.ini", "vmbackup", "LoginType", lstServerList[0].vmSrvDetails.LoginType.Trim().ToLowerInvariant());
                this.objUtil.WriteUserProfile(sDestPath, "\\\\viminfo.ini", "vmbackup", "chk_cancel", "0");
                this.objUtil.Write_Trace("Started VMware Backup to " + sDestPath);
                this.objUtil.Write_Log(sSessionlog, "Started VMware Backup to " + sDestPath, (int)LogMessageType.Info);
                // VMs are processed strictly one after another; each iteration reloads the
                // connection details from its own list entry.
                foreach (var lstItem in lstServerList)
                {
                    sDataCentre = lstItem.vm_datacentre;
                    sVmIP = lstItem.vm_ip;
                    sServerIP = lstItem.vmSrvDetails.Server;
                    sPort = lstItem.vmSrvDetails.Port;
                    sUsername = lstItem.vmSrvDetails.Username;
                    sPassword = lstItem.vmSrvDetails.Password;
                    vmname = lstItem.vm_name;
                    vmxpath = lstItem.vm_vmxpath;
                    vmsize = lstItem.vm_size;
                    // Free space is read again for each VM, so space used by earlier VMs in the
                    // same run is taken into account.
                    nDiskFreeSpace = System.Convert.ToInt64(Util.GetDriveFreeSpace(sDestPath));
                    strCultureName = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                    Thread.Sleep(10);
                    this.objUtil.Write_Trace("[StartVMwareBackup]: Current Culture: " + strCultureName + " vmsize: " + vmsize);
                    Thread.Sleep(10);
                    // The stored size text for the VM is converted to bytes; the current culture
                    // is traced next to the raw size text.
                    nVmSize = Util.ConvertSizeToBytes(vmsize);
                    Thread.Sleep(10);
                    this.objUtil.Write_Trace("[StartVMwareBackup]: nVmSize from first call: " + nVmSize);
                    Thread.Sleep(10);
                    nReqdSize = nVmSize;

                    // A VM whose size is zero or negative is skipped. The message is appended to
                    // vmwarebkptrace.txt under sPath\bin 6.5\ and sPath\bin\, but only where that
                    // file already exists.
                    if (nVmSize <= 0)
                    {
                        sMessage = "Selected VM '" + vmname + "' size is: 0 bytes. Hence skipping the backup.";
                        this.objUtil.Write_Trace(sMessage);
                        this.objUtil.Write_Log(sSessionlog, sMessage, (int)LogMessageType.Info);
                        if (System.IO.File.Exists(sPath + "\\bin 6.5\\" + "vmwarebkptrace.txt"))
                        {
                            this.objUtil.File_WriteAppend(sPath + "\\bin 6.5\\", "vmwarebkptrace.txt", sMessage, true, true);
                        }
                        if (System.IO.File.Exists(sPath + "\\bin\\" + "vmwarebkptrace.txt"))
                        {
                            this.objUtil.File_WriteAppend(sPath + "\\bin\\", "vmwarebkptrace.txt", sMessage, true, true);
                        }
                        continue;
                    }
                    string strBackupFolderPath = this.ConstructVMwareBackupFolderPath(sDestPath, sDataCentre, sVmIP, vmname);
                    // IsIncrementalBackup has a side effect: when backup.ini exists without
                    // BackupStatus "success", it deletes the VM folder before this backup.
                    bool isIncrementalBackup = IsIncrementalBackup(sDestPath, sDataCentre, sVmIP, vmname);

                    if (isIncrementalBackup)
                    {
                        strBackupFolderPath = this.ConstructVMwareBackupFolderPath(sDestPath, sDataCentre, sVmIP, vmname);
                        // GetVMBackupLocalSize measures what is already stored for this VM; the
                        // trace records it next to the folder path.
                        long vmBackupLocalSize = this.objUtil.GetVMBackupLocalSize(strBackupFolderPath);
                        this.objUtil.Write_Trace("AdvMonitor.StartVMwareBackup - Local vmdk files size in folder " + strBackupFolderPath + " is: " + Convert.ToString(vmBackupLocalSize));
                        // For an incremental run, the space needed is the difference between the
                        // VM size and the local backup. A 100 GB VM against 60 GB stored needs 40
                        // GB; against 120 GB stored it needs 20 GB. With no local data, the full
                        // VM size stays required.
                        if (vmBackupLocalSize > 0)
                        {
                            if (nVmSize >= vmBackupLocalSize)
                            {
                                nReqdSize = nVmSize - vmBackupLocalSize;
                            }
                            else if (nVmSize < vmBackupLocalSize)
                            {
                                nReqdSize = vmBackupLocalSize - nVmSize;
                            }
                        }
                    }
                    this.objUtil.Write_Trace("[StartVMwareBackup]: isIncremental: " + isIncrementalBackup);
                    Thread.Sleep(10);

                    this.objUtil.Write_Trace("[StartVMwareBackup]: nDiskFreeSpace: " + nDiskFreeSpace + " requiredVmSize: " + nReqdSize);
                    Thread.Sleep(10);
                    // When free space is below the requirement, backup.ini in the VM folder gets
                    // an empty BackupStatus and NoFreeSpace "true". The reason is logged and
                    // traced, and the loop moves on to the next VM. Equal values proceed.
                    if (nDiskFreeSpace < nReqdSize)
                    {
                        this.objUtil.WriteUserProfile(strBackupFolderPath, "\\backup.ini", vmname, "BackupStatus", "");
                        this.objUtil.WriteUserProfile(strBackupFolderPath, "\\backup.ini", vmname, "NoFreeSpace", "true");

                        sMessage = "Available free disk space " + Util.FormatSizeWithCulture(nDiskFreeSpace) + " at " + sDestPath
                                    + " is less than vm size " + Util.FormatSizeWithCulture(nVmSize)
                                    + ".\nHence skipping the backup of vmname: "
                                    + vmname + " vmxpath: " + vmxpath;
                        this.objUtil.Write_Trace(sMessage);
                        this.objUtil.Write_Log(sSessionlog, sMessage, (int)LogMessageType.Info);
                        if (System.IO.File.Exists(sPath + "\\bin 6.5\\" + "vmwarebkptrace.txt"))
                        {
                            this.objUtil.File_WriteAppend(sPath + "\\bin 6.5\\", "vmwarebkptrace.txt", sMessage, true, true);
                        }
                        if (System.IO.File.Exists(sPath + "\\bin\\" + "vmwarebkptrace.txt"))
                        {
                            this.objUtil.File_WriteAppend(sPath + "\\bin\\", "vmwarebkptrace.txt", sMessage, true, true);
                        }
                        continue;
                    }

                    string tmpVMdkFile = string.Empty;

                    string vmwaredisk_Prog65 = "vmdisk.exe";
                    string vmwaredisk_Prog = "vmdisk6.5.exe";

                    // Both disk helper program names are passed to IsExeRunning with true before
                    // each VM, exactly as written here.
                    Util.IsExeRunning(vmwaredisk_Prog65, true);
                    Util.IsExeRunning(vmwaredisk_Prog, true);

                    this.objUtil.Write_Trace("Started VMware backup. cmdarglist - sIPAddress: " + sServerIP + " sUsername: " + sUsername + " sPassword: *****" + " sPort: " + sPort + " vmname: " + vmname + " vmxpath: " + vmxpath + " sDestPath: '" + sDestPath + "'  sDataCentre: " + sDataCentre + " sVmIP: " + sVmIP);
                    this.objUtil.Write_Log(sSessionlog, "Started VMware backup of - vmname: " + vmname + " vmxpath: " + vmxpath + " Destination Path: '" + sDestPath + "'", (int)LogMessageType.Info);
                    // The lambda captures method locals that the next iteration overwrites. This
                    // is only correct because the wait loop below lets the thread finish before
                    // the VM loop moves on. tmpVMdkFile is passed empty.
                    System.Threading.ThreadStart threadDoVMwareBackup = () => DoVMwareBackup(sServerIP, sUsername, sPassword, sPort, vmname, vmxpath, tmpVMdkFile, sDestPath, sDataCentre, sVmIP, lstItem.vmSrvDetails.LoginType, sSessionlog, termfile);
                    System.Threading.Thread thread = new System.Threading.Thread(threadDoVMwareBackup);
                    thread.Start();

                    // Polls every five seconds until the worker ends. Once a stop is read,
                    // chk_cancel is set to "1" in viminfo.ini and "3" is written in ASCII to
                    // sch_term_vmware.txt under strLocalPath. These writes repeat on each pass
                    // while the thread is alive, and the VM loop is left only after the thread has
                    // ended.
                    do
                    {
                        System.Threading.Thread.Sleep(5000);
                        sIniVal = string.Empty;
                        this.objUtil.ReadUTF8file(this.strLocalPath, termfile, ref sIniVal);
                        if (sIniVal.Trim() == "3")
                        {
                            bCancel = true;
                            this.objUtil.WriteUserProfile(sDestPath, "\\\\viminfo.ini", "vmbackup", "chk_cancel", "1");
                            this.objUtil.WriteFile(this.strLocalPath + "\\", "sch_term_vmware.txt", "3", Encoding.ASCII);
                            this.objUtil.Write_Trace("VMware backup operation cancelled by user.");
                        }                            
                    } while (thread.IsAlive);
                    this.objUtil.Write_Trace("VMware backup: After while loop.");

                    if (bCancel)
                    {                            
                        break;
                    }
                }

                this.objUtil.Write_Trace("End of VMware backup.");
            }
            catch (Exception ex2)
            {
                this.objUtil.Write_Trace("Error in AdvMonitor.StartVMwareBackup: " + ex2.ToString());
                // An exception returns false; the finally block still disconnects the share.
                return false;
            }
            finally
            {
                // Disconnects the connection in strNetUse whenever the request named a UNC share,
                // including after the early returns. When no connection was made, strNetUse is
                // empty and that value is what gets passed.
                if (strNetworkPath.StartsWith("\\\\"))
                {
                    string strOut = string.Empty;
                    this.objUtil.CheckNetUse_Delete(strNetUse, out strOut);
                }
            }
            return bCancel;
        }

        /// <summary>
        /// Deletes a folder tree even when entries are read-only or hidden. A stack gives a
        /// depth-first walk without recursion. Each folder has ReadOnly, Hidden and Archive cleared
        /// and its subfolders pushed; its files are cleared and deleted one by one. The root is
        /// finally removed with Delete(true). Every error is swallowed, so callers learn the
        /// outcome only by checking whether the folder still exists.
        /// </summary>
        public static void ForceDeleteDirectory(string path)
        {
            try
            {
                var directory = new DirectoryInfo(path);
                var stack = new Stack<DirectoryInfo>();

                // push current directory onto stack
                stack.Push(directory);

                while (stack.Count > 0)
                {
                    // get the current directory on top, and
                    // remove the read-only, hidden and archive attributes:
                    var current = stack.Pop();
                    // Clearing ReadOnly lets the later deletes succeed where a read-only attribute
                    // would make them throw.
                    current.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Archive);

                    // for each subdirectory, push it onto
                    // the stack, for subsequent handling:
                    foreach (var subdirectory in current.GetDirectories())
                        stack.Push(subdirectory);

                    // for each file in the subdirectory, remove
                    // the read-only, hidden and archive attributes, and then delete it:
                    foreach (var file in current.GetFiles())
                    {
                        file.Attributes &= ~(FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.Archive);
                        try
                        {
                            file.Delete();
                        }
                        catch
                        {
                        }

                    }
                }

                // delete the root:
                try
                {
                    // Delete(true) removes the emptied subfolder tree together with the root. If
                    // any file could not be deleted above, this throws and is swallowed, leaving
                    // the folder for the caller's next attempt.
                    directory.Delete(true);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes a backup folder with up to seven ForceDeleteDirectory attempts, one second
        /// apart, stopping as soon as the folder is gone. Paths of three characters or fewer, such
        /// as a bare drive root "C:\", are refused, while "D:\x" (four characters) is accepted. A
        /// missing folder returns at once, and all errors are swallowed.
        /// </summary>
        public static void DeleteBackupsetfolder(string Folderpath)
        {
            try
            {
                if (Folderpath.Length <= 3)
                {
                    return;
                }
                if (!Directory.Exists(Folderpath))
                {
                    return;
                }
                int i = 0;
                while (true)
                {
                    try
                    {
                        // The counter starts at 0 and the loop stops at 7, so at most seven
                        // attempts run, with about seven seconds of waiting in total. An exception
                        // also counts as an attempt.
                        if (i >= 7)
                            break;

                        Thread.Sleep(1000);
                        ForceDeleteDirectory(Folderpath);

                        if (Directory.Exists(Folderpath))
                        {
                            i++;
                        }
                        else
                        {
                            break;
                        }
                    }
                    catch
                    {
                        i++;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// True only when backup.ini exists in the VM's backup folder and its BackupStatus in the
        /// vmName section reads "success" in any case. A backup.ini with any other status causes
        /// the whole VM folder to be deleted and false to be returned. With no backup.ini, false is
        /// returned and the folder is left alone.
        /// </summary>
        private bool IsIncrementalBackup(string destPath, string dataCentre, string vmIP, string vmName)
        {
            bool b_Status = false;
            string ConfigFilePath = string.Empty;
            try
            {
                string strVMBackupPath = ConfigFilePath = ConstructVMwareBackupFolderPath(destPath, dataCentre, vmIP, vmName);
                string backDir = strVMBackupPath;

                // Appending "backup.ini" directly works because ConstructVMwareBackupFolderPath
                // ends its result with a separator.
                ConfigFilePath += "backup.ini";
                if (File.Exists(ConfigFilePath))
                {
                    string iniVal = string.Empty;
                    this.objUtil.ReadUserProfile(strVMBackupPath, "backup.ini", vmName, "BackupStatus", ref iniVal);
                    if (iniVal.ToLower() == "success")
                    {                        
                        b_Status = true;
                    }
                    else
                    {
                        this.objUtil.Write_Trace("Failure BackupStatus deleting vmfolder" + backDir);
                        DeleteBackupsetfolder(backDir);
                        b_Status = false;                        
                    }                    
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(ex));
            }
            return b_Status;
        }

        /// <summary>
        /// Builds &lt;dest&gt;\[&lt;dataCentre&gt;\]&lt;vmIP&gt; &lt;vmName&gt;\. ("E:\VM", "DC1",
        /// "ip", "web") gives "E:\VM\DC1\ip web\", and with an empty data centre it gives "E:\VM\ip
        /// web\". A separator is added only where the text does not already end with a backslash,
        /// so a destination that ends in one gets no doubled separator.
        /// </summary>
        private string ConstructVMwareBackupFolderPath(string destPath, string dataCentre, string vmIP, string vmName)
        {         
            string strDest = destPath;
            try
            {
                if (!strDest.EndsWith("\\"))
                {
                    strDest = strDest + System.IO.Path.DirectorySeparatorChar;
                }
                if (!string.IsNullOrEmpty(dataCentre))
                {
                    strDest = strDest + dataCentre;
                }
                if (!strDest.EndsWith("\\"))
                {
                    strDest = strDest + System.IO.Path.DirectorySeparatorChar;
                }
                strDest = strDest + vmIP + " " + vmName + System.IO.Path.DirectorySeparatorChar;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace(this.objUtil.FormatExceptionData(ex));
            }
            return strDest;
        }

        /// <summary>
        /// Runs an external backup program and waits for it while watching the termination file. It
        /// reports "1" when the program ended on its own, "3" after a stop request and "ERROR" on
        /// an exception. For the disk-image program it first rewrites the command. The " srcdrive="
        /// suffix added by DoDiskImageBackup is cut off and the image path between "of=" and "bs="
        /// is extracted. An old image is deleted or, failing that, the output is redirected to a
        /// new timestamped name, and the chosen path is written to DiskImgOpFile.txt. If no image
        /// exists afterwards, a failed write-permission test on permission.dat in the image folder
        /// leaves "3" in PermissionError.txt.
        /// </summary>
        private void LaunchAdvacnceProcess(String sExePathAndName, String cmdline, String termfile, string strAdmStatus)
        {
            try
            {
                string strNetUse = string.Empty;
                // Same extraction as in StartHyperVBackup: the program's file name without folder
                // or quotes.
                string SRVAPPPATH = sExePathAndName.TrimEnd(new char[] { '\\' });
                SRVAPPPATH = SRVAPPPATH.Substring(SRVAPPPATH.LastIndexOf('\\'));
                SRVAPPPATH = SRVAPPPATH.Trim(new char[] { '\\' });
                SRVAPPPATH = SRVAPPPATH.Replace("\"", "");
                string sDiskImageFileName = string.Empty;
                string bkfPermissionfilepath = string.Empty;
                bool identifyBkfpermit = false;
                string bkfDrive = string.Empty;
                objUtil.Write_Trace("LaunchAdvacnceProcess Parameters - " + " " + sExePathAndName + " cmdline: " + cmdline + " termfile: " + termfile + " strAdmStatus: " + strAdmStatus);

                if (SRVAPPPATH.ToLowerInvariant() == this.IBID_DISKIMAGEBACKUPEXE.ToLowerInvariant())
                {
                    // For the disk-image program, IsExeRunning is called with true before a new
                    // instance is launched.
                    Util.IsExeRunning(SRVAPPPATH, true);
                    string bSchedule = string.Empty;
                    
                    bSchedule = cmdline;
                    if (bSchedule.ToLowerInvariant().Contains("srcdrive="))
                    {
                        identifyBkfpermit = true;
                        if (File.Exists(this.strLocalPath + this.IBCOMMON + "\\DiskImgOpFile.txt"))
                            Util.DeleteBackupFile(this.strLocalPath + this.IBCOMMON + "\\DiskImgOpFile.txt");
                        string strSrvDrv = string.Empty;
                        // Example: a command ending in "of=E:\i.img bs=4 srcdrive=C:" gives
                        // strSrvDrv "C:" and keeps the command up to "srcdrive=". For the image
                        // path, Substring(3, 12) of "of=E:\i.img bs=4 srcdrive=C:" yields
                        // "E:\i.img bs="; cutting at "bs=" and trimming leaves "E:\i.img".
                        strSrvDrv = bSchedule.Substring(bSchedule.IndexOf("srcdrive="));
                        strSrvDrv = strSrvDrv.Replace("srcdrive=", "");
                        cmdline = cmdline.Substring(0, cmdline.IndexOf("srcdrive="));
                        sDiskImageFileName = bSchedule.Substring(bSchedule.IndexOf("of="));
                        sDiskImageFileName = sDiskImageFileName.Substring(3, sDiskImageFileName.IndexOf("bs="));
                        sDiskImageFileName = sDiskImageFileName.Substring(0, sDiskImageFileName.IndexOf("bs="));
                        sDiskImageFileName = sDiskImageFileName.Trim();
                        // permission.dat goes in the image's own folder: "E:\D\i.img" gives
                        // "E:\D\permission.dat".
                        bkfPermissionfilepath = sDiskImageFileName.Substring(0,sDiskImageFileName.LastIndexOf("\\"))+"\\permission.dat";

                        bkfDrive = sDiskImageFileName[0].ToString();
                        // An existing image is deleted first. If it is still there a second later,
                        // the program writes instead to
                        // <drive>:\<IBIDDISKIMAGEDATA>\DiskImage[<source letter>]_<timestamp>.img,
                        // and the command line is rewritten to that path. The timestamp comes from
                        // CreateTimeStampFile with dashes and spaces removed.
                        if (File.Exists(sDiskImageFileName))
                        {
                            Util.DeleteBackupFile(sDiskImageFileName);
                            System.Threading.Thread.Sleep(1000);
                            if (File.Exists(sDiskImageFileName))
                            {
                                string sTimeStamp = string.Empty;
                                Util.CreateTimeStampFile(ref sTimeStamp);
                                sTimeStamp = sTimeStamp.Replace("-", "");
                                sTimeStamp = sTimeStamp.Replace(" ", "");
                                string sDifferentDestination = bkfDrive.ToString() + ":\\" + this.IBIDDISKIMAGEDATA + "\\" + "DiskImage[" + strSrvDrv[0].ToString() + "]_" + sTimeStamp + ".img";
                                cmdline = cmdline.Replace(sDiskImageFileName, sDifferentDestination);
                                sDiskImageFileName = sDifferentDestination;

                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", "DiskImgOpFile.txt", sDiskImageFileName, Encoding.Unicode);
                            }
                        }
                        // DiskImgOpFile.txt ends up holding the image path that the command line
                        // finally uses, redirected or not.
                        this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", "DiskImgOpFile.txt", sDiskImageFileName, Encoding.Unicode);
                    }
   
                }
                // Off Windows a program is started by a path with '/' separators.
                System.Diagnostics.Process disk455 = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sExePathAndName.Replace('\\', Path.DirectorySeparatorChar), cmdline)
                {
                    UseShellExecute = false,
                    ErrorDialog = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = false,
                    Verb = "runas",
                    WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden
                });

               
                // res stays true unless a stop request is seen, and selects "1" or "3" for the
                // status file.
                bool res = true;                
                bool status = false;
                string ErrorMsg = string.Empty;
                do
                {
                    // Same polling as in StartHyperVBackup: sample, wait a second, read the
                    // termination file, and on "3" stop the program, write "3" and leave.
                    status = Util.IsExeRunning(SRVAPPPATH, false);
                    System.Threading.Thread.Sleep(1000);
                    string strAdmStatus1 = string.Empty;
                    this.objUtil.ReadUTF8file(this.strLocalPath, termfile, ref strAdmStatus1);
                    if (strAdmStatus1.Trim() == "3")
                    {
                        status = Util.IsExeRunning(SRVAPPPATH, true);
                        if (!status)
                        {
                            status = Util.IsExeRunning(SRVAPPPATH.ToLowerInvariant(), true);
                            GC.Collect();
                            try
                            {
                                disk455.Kill();
                            }
                            catch
                            {
                               //Do nothing
                            }

                        }
                        this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                        res = false;
                        break;
                    }
                } while (status);

                // Only for a disk-image command whose image file is missing after the program
                // ended. A stale PermissionError.txt is removed and, if CheckImgbkfWritePermission
                // fails for permission.dat, "3" is written there.
                if (identifyBkfpermit && !System.IO.File.Exists(sDiskImageFileName))
                {
                    Util.DeleteFileEx(this.strLocalPath + this.IBCOMMON + "\\PermissionError.txt");
                    if (!this.objUtil.CheckImgbkfWritePermission(bkfPermissionfilepath))
                    {
                        this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", "PermissionError.txt", "3", Encoding.Unicode);
                       

                    }
                }
                Thread.Sleep(100);
                if (res)
                {
                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                }
                else
                {
                   
                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the command parsing above or from
                // Process.Start, writes "ERROR" to the status file.
                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "ERROR", Encoding.Unicode);
                this.objUtil.Write_Trace("ERROR LaunchAdvacnceProcess:" + ex.ToString());

            }
        }

        /// <summary>
        /// Reads the request file and dispatches it. It is split on "\n" with empty lines dropped
        /// and the trailing CR removed. Entry 0 is the program path (for Hyper-V, the program and
        /// its arguments joined by '\x8'), entry 1 the command line or argument string, entry 2 the
        /// termination file, entry 3 the optional job kind and entry 4 the optional session log.
        /// Without a job kind the program is launched through LaunchAdvacnceProcess; a job kind
        /// that none of the branches names runs nothing. In every case the request file is deleted
        /// at the end, so the next poll does not start the same job again.
        /// </summary>
        private void GetCommandInfoandLunch(String strAdmAdvFile, string strAdmStatus)
        {
            string sExePathAndName = string.Empty;
            string cmdline = string.Empty;
            string contents = "";
            string termfile = string.Empty;            
            string strVersion = string.Empty;
            try
            {
                this.objUtil.Read_File(strLocalPath + this.IBCOMMON + "\\", strAdmAdvFile, ref contents);
                string[] arrcontentstrings = contents.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                // With fewer than three entries nothing runs, but the file is still deleted below.
                if (arrcontentstrings.Length >= 3)
                {
                    sExePathAndName = arrcontentstrings[0].TrimEnd(new char[] { '\r', '\n' });
                    cmdline = arrcontentstrings[1].TrimEnd(new char[] { '\r', '\n' });
                    termfile = arrcontentstrings[2].TrimEnd(new char[] { '\r', '\n' });                    
                    if (arrcontentstrings.Length >= 4)
                    {
                        if (arrcontentstrings[3].TrimEnd(new char[] { '\r', '\n' }) == "Exchange Server")
                        {
                            // The Exchange version is read from the IBWININI file. Only the two
                            // versions listed here use the in-process StartExchangeBackup; any
                            // other value, including empty, launches the program from entry 0.
                            this.objUtil.ReadUserProfile(this.strLocalPath + this.IBCOMMON + "\\", this.IBWININI, this.IBACKUPIDRIVE, "ExchVersion", ref strVersion);
                            if (strVersion == "2010" || strVersion == "2013")
                            {
                                // Each Start* routine returns true only for a stop request. The
                                // branches turn that into "3" and everything else into "1",
                                // overwriting what the routine itself wrote.
                                if (StartExchangeBackup(sExePathAndName, cmdline, termfile, strAdmStatus))
                                {
                                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                                }
                                else
                                {
                                    this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                                }
                            }
                            else
                            {
                                LaunchAdvacnceProcess(sExePathAndName, cmdline, termfile, strAdmStatus);
                            }
                        }
                        else if (arrcontentstrings[3].TrimEnd(new char[] { '\r', '\n' }) == "SQL Server")
                        {
                            string sSessionFile = string.Empty;
                            if (arrcontentstrings.Length >= 5)
                            {
                                sSessionFile = arrcontentstrings[4].TrimEnd(new char[] { '\r', '\n' });
                            }
                            if (StartSQLBackup(cmdline, termfile, strAdmStatus, sSessionFile))
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                            }
                            else
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                            }
                        }
                        else if (arrcontentstrings[3].TrimEnd(new char[] { '\r', '\n' }) == "VMware")
                        {
                            string sSessionFile = string.Empty;
                            if (arrcontentstrings.Length >= 5)
                            {
                                sSessionFile = arrcontentstrings[4].TrimEnd(new char[] { '\r', '\n' });
                            }
                            if (StartVMwareBackup(cmdline, termfile, strAdmStatus, sSessionFile))
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                            }
                            else
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                            }
                        }
                        else if (arrcontentstrings[3].TrimEnd(new char[] { '\r', '\n' }) == "Hyper-V")
                        {
                            string sSessionFile = string.Empty;
                            if (arrcontentstrings.Length >= 5)
                            {
                                sSessionFile = arrcontentstrings[4].TrimEnd(new char[] { '\r', '\n' });
                            }
                            // For Hyper-V, entry 0 carries the program and its command line
                            // separated by '\x8'. With only one field, sExePathAndName and cmdline
                            // keep the values taken from entries 0 and 1.
                            string[] strcontent = arrcontentstrings[0].Split(new char[] { '\x8' }, StringSplitOptions.RemoveEmptyEntries);
                            if (strcontent.Length > 1)
                            {
                                sExePathAndName = strcontent[0];
                                cmdline = strcontent[1];
                            }
                            if (StartHyperVBackup(sExePathAndName, cmdline, termfile, strAdmStatus, sSessionFile))
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                            }
                            else
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                            }
                        }
                        else if (arrcontentstrings[3].TrimEnd(new char[] { '\r', '\n' }) == "DiskImage")
                        {
                            string sSessionFile = string.Empty;
                            if (arrcontentstrings.Length >= 5)
                            {
                                sSessionFile = arrcontentstrings[4].TrimEnd(new char[] { '\r', '\n' });
                            }
                            if (StartDiskImageBackup(cmdline, termfile, strAdmStatus, sSessionFile))
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                            }
                            else
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                            }
                        }
                        else if (arrcontentstrings[3].TrimEnd(new char[] { '\r', '\n' }) == "Office 365")
                        {
                            // For Office 365 the request file is deleted before the backup starts;
                            // the final delete below still runs afterwards.
                            System.Threading.Thread.Sleep(100);                            
                            Util.DeleteFileEx(this.strLocalPath + this.IBCOMMON + @"\" + strAdmAdvFile);
                            string sSessionFile = string.Empty;
                            if (arrcontentstrings.Length >= 5)
                            {
                                sSessionFile = arrcontentstrings[4].TrimEnd(new char[] { '\r', '\n' });
                            }
                            if (StartOffice365Backup(cmdline, termfile, strAdmStatus, sSessionFile))
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "3", Encoding.Unicode);
                            }
                            else
                            {
                                this.objUtil.WriteFile(this.strLocalPath + this.IBCOMMON + "\\", strAdmStatus, "1", Encoding.Unicode);
                            }
                        }
                    }
                    else
                    {
                        //normal exe backup.
                        LaunchAdvacnceProcess(sExePathAndName, cmdline, termfile, strAdmStatus);
                    }
                }
                // A short pause, then the request file is removed; if this delete fails, the next
                // poll finds the file and runs the job again.
                System.Threading.Thread.Sleep(100);
                Util.DeleteFileEx(this.strLocalPath + this.IBCOMMON + @"\" + strAdmAdvFile);
            }
            catch (Exception ex)
            {
                // An exception raised before the delete above leaves the request file in place, so
                // the next poll processes it again.
                this.objUtil.Write_Trace("ERROR GetCommandInfo:" + ex.ToString());

            }
        }
       
       
     
                    
        /// <summary>
        /// Starts the polling loop on a background thread, which does not keep the process alive,
        /// and returns at once. threadStart is always null at the check, so each call starts one
        /// more independent polling thread.
        /// </summary>
        public void StartMonitorAdv()
        {
            System.Threading.Thread thread;
            System.Threading.ThreadStart threadStart = null;
            try
            {
                if (threadStart == null)
                {
                    threadStart = new System.Threading.ThreadStart(() => { LaunchAdvThread(); });
                }
                thread = new System.Threading.Thread(threadStart);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("ERROR StartVSS:" + ex.ToString());
            }
        }
       
        /// <summary>
        /// One poll: when the request file named by ADMIN_ADV_FILE exists under strLocalPath +
        /// IBCOMMON, it is processed with ADMSTATUS as the status file. The check uses
        /// FileExists_Long, while GetCommandInfoandLunch receives only the bare file name and
        /// rebuilds the path itself.
        /// </summary>
        private void StartAdvBackup()
        {
            string strAdmAdvFile = "";
            try
            {
                strAdmAdvFile = strLocalPath + @IBCOMMON + @"\" + this.ADMIN_ADV_FILE;
                if (Util.FileExists_Long(strAdmAdvFile))
                {
                    GetCommandInfoandLunch(this.ADMIN_ADV_FILE, this.ADMSTATUS);
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("ERROR StartAdvBackup:" + ex.ToString());
            }
        }

        /// <summary>
        /// Endless loop on the background thread: ten seconds of sleep, then one poll, so the first
        /// check happens ten seconds after start. A job runs synchronously inside the poll, so no
        /// new request is looked at until it finishes. StartAdvBackup catches its own errors, which
        /// keeps the loop alive.
        /// </summary>
        private void LaunchAdvThread()
        {
            while (true)
            {
                Thread.Sleep(10000);
                StartAdvBackup();                
            }
        }
    }
}
