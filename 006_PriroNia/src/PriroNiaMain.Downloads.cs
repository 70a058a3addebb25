/*
 * Builds the software list for this machine in three button-driven stages. GetFileFromServer
 * fetches a listing over SFTP, copies it aside and parses its tagged records into the DOWNLOADS
 * grid. FillGetFiles compares those rows with the INSTALLED grid and moves the ones still needed
 * into DOWNLOADSFILES. GetActiveFiles, on its own thread, fetches each of those into a temporary
 * folder, and ProcessPackages then runs the install, upload and refresh steps. The stages hand
 * over through shared Globals flags and the sFTPDownload_NumberOfDownloads counter, which the
 * handlers poll once per second before enabling the next button.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Microsoft.Win32;
using System.Threading;
using System.Security.Principal;
using Microsoft.VisualBasic;

using System.Management;
using System.Net.NetworkInformation;

using System.Net.Sockets;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security.Cryptography;

using Renci.SshNet;
using Renci.SshNet.Sftp;
using Renci.SshNet.Common;

namespace PriroNia
{
    public partial class PriroNiaMain : Form
    {
        /// <summary>
        /// Optionally downloads a listing file into getDestFileDir, then rebuilds the DOWNLOADS
        /// grid from its records. getDestFileDir is joined directly to getFile, so it must end with
        /// a path separator. With fetchFile false the method only waits for a file already on disk,
        /// and with deleteFile true the listing is removed after parsing. File and parse failures
        /// are logged or swallowed here rather than passed to the caller, so the grid contents are
        /// the only sign of success.
        /// </summary>
        private void GetFileFromServer(string getSourceFileDir, string getDestFileDir, string getFile, bool fetchFile, bool deleteFile)
        {
            GlobalBugTracer.LogPoint("GetFileFromServer(string getSourceFileDir, string getDestFileDir, string getFile, bool fetchFile, bool deleteFile)");

            if (fetchFile == true)
            {
                // A stale copy is removed first, so that the existence wait below is met by the
                // new download; if this delete fails, the old file stays and can satisfy that wait
                // on its own.
                if (File.Exists(getDestFileDir + getFile))
                {
                    try
                    {
                        File.Delete(getDestFileDir + getFile);
                    }
                    catch (Exception ex)
                    {
                        GlobalLogError.LogTheError("#### - The file " + getDestFileDir + getFile + " couldn't be deleted.", ex, true);
                    }
                } // if (File.Exists(getDestFileDir + getFile)) 

                try
                {
                    Globals.sFTPFileDownloadConnected = false;
                    // The counter is raised before the transfer starts, and the wait below runs
                    // until the shared count is 1 or lower. Example: starting at 0, this makes it
                    // 1, so the wait ends after its first one-second sleep unless other code has
                    // raised the count further.
                    Globals.sFTPDownload_NumberOfDownloads = Globals.sFTPDownload_NumberOfDownloads + 1;
                    sFTP_Download.sFTPDownloadFile(getSourceFileDir, getDestFileDir, getFile);
                    // Polls once per second for at most 21600 passes. Setting tipLoop to the bound
                    // is how the loop exits early, and because the sleep comes before the check,
                    // every call waits at least one second.
                    for (int tipLoop = 0; tipLoop < 21600; tipLoop++)
                    {
                        Thread.Sleep(1000);
                        if (Globals.sFTPDownload_NumberOfDownloads <= 1)
                        {
                            tipLoop = 21600;
                        }
                    }
                    // Runs only when the transfer call and the wait finish without an exception,
                    // because it sits inside the same try; the catch below does not lower the
                    // count.
                    Globals.sFTPDownload_NumberOfDownloads = Globals.sFTPDownload_NumberOfDownloads - 1;

                }
                catch (Exception ex)
                {
                    GlobalLogError.LogTheError("#### - The file " + getDestFileDir + getFile + " couldn't be deleted.", ex, true);
                }
            } // if (fetchFile == true) 

            // dGV_Call is asked to REMOVE when the grid has rows. The count is then read again,
            // and CREATE is requested when it is zero, so a grid that REMOVE emptied is created
            // afresh in the same call.
            if (dataGridViewDownloads.Rows.Count != 0)
            {
                dGV_Call("DOWNLOADS", "REMOVE", null);
            } // if (dataGridViewDownloads.Rows.Count != 0) 

            if (dataGridViewDownloads.Rows.Count == 0)
            {
                dGV_Call("DOWNLOADS", "CREATE", null);
            } // if (dataGridViewDownloads.Rows.Count == 0) 

            // One slot per record tag. Each slot holds the last value seen for its tag until a
            // dashed separator line flushes the slots into a grid row and clears them, so a tag
            // missing from a record leaves its column empty instead of inheriting the previous
            // record's value.
            String thisInstall_ID = "", thisInstall_Group = "", thisFile = "", thisVersion = "", thisChecksum = "", thisPackage_Date = "", thisInstall_Date = "", thisInstall_Type = "", thisLocation = "", thisLaunch = "", thisParameters = "", thisForce_Replace = "", thisRunAs = "", thisOther = "";

            int waitLoopCounter = 600;
            bool foundFileDownLoaded = false;

            // Runs even when fetchFile is false, so a file already on disk is still waited for. If
            // the file never appears, the loop uses all 600 one-second sleeps before moving on.
            for (int tipLoop = 0; tipLoop < waitLoopCounter; tipLoop++)
            {
                Thread.Sleep(1000);
                if ((File.Exists(getDestFileDir + getFile) == true) && (foundFileDownLoaded == false))
                {
                    foundFileDownLoaded = true;
                    // Example: the file is found on pass 10, tipLoop becomes 597, and the
                    // increment makes it 598. Passes 598 and 599 each sleep once more, which gives
                    // about two extra seconds before reading. foundFileDownLoaded keeps those last
                    // passes from resetting tipLoop again.
                    tipLoop = waitLoopCounter - 3;
                }
            } // for (int tipLoop = 0; tipLoop < waitLoopCounter; tipLoop++) 

            // Only getFile goes through Replace, so the directory is never altered and every
            // ".ini" in the name is changed. Example: folder C:\Temp\ with list.ini gives
            // C:\Temp\list.log; a name without ".ini" gives the listing's own path.
            String destFile = getDestFileDir + getFile.Replace(".ini", ".log");

            try
            {
                // The listing is read through a copy. File.Copy without overwrite throws when
                // destFile already exists. A failed first copy gets one retry after five seconds,
                // provided the listing still exists; a second failure is logged.
                if (File.Exists(getDestFileDir + getFile))
                {
                    try
                    {
                        File.Copy(getDestFileDir + getFile, destFile);
                    }
                    catch
                    {
                        Thread.Sleep(5000);

                        if (File.Exists(getDestFileDir + getFile))
                        {
                            try
                            {
                                File.Copy(getDestFileDir + getFile, destFile);
                            }
                            catch (Exception ex)
                            {
                                GlobalLogError.LogTheError("", ex, true);
                            }
                        }
                    }
                } // if (File.Exists(getDestFileDir + getFile)) 
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("", ex, true);
            }

            // A two-second pause comes before the read. The read is attempted even when no copy
            // was made; if destFile is then missing, ReadAllLines throws, the error is logged and
            // processFile stays null, which skips parsing entirely.
            Thread.Sleep(2000);

            String[] processFile = null;

            try
            {
                // All lines are loaded into memory first, so the copy can be deleted straight
                // away; a failed delete is logged, and the lines already read are still parsed.
                processFile = File.ReadAllLines(destFile);

                Thread.Sleep(1000);
                try
                {
                    File.Delete(destFile);
                }
                catch (Exception ex)
                {
                    GlobalLogError.LogTheError("", ex, true);
                }
            }
            catch (Exception ex)
            {
                GlobalLogError.LogTheError("", ex, true);
            }

            if (processFile != null)
            {
                // Each line is tested against every tag in turn, and each Substring length is the
                // tag plus its trailing space, e.g. 13 for "[Install_ID] ". Substring throws on a
                // line shorter than the tag, and the empty catch treats that as no match, so the
                // 5-character line "[RunA" passes through with no effect. Tags are case-sensitive.
                foreach (string getLine in processFile)
                {
                    //[Install_ID]
                    try
                    {
                        if (getLine.Substring(0, 13) == "[Install_ID] ")
                        {
                            // Replace strips every occurrence of the tag, not only the prefix, so
                            // a value that itself contains the tag text loses it as well. A
                            // repeated tag within one record overwrites the earlier value; the
                            // same holds for every tag below.
                            thisInstall_ID = getLine.Replace("[Install_ID] ", "");
                        }
                    }
                    catch { }

                    //[Install_Group]
                    try
                    {
                        if (getLine.Substring(0, 16) == "[Install_Group] ")
                        {
                            thisInstall_Group = getLine.Replace("[Install_Group] ", "");
                        }
                    }
                    catch { }

                    //[File]
                    try
                    {
                        if (getLine.Substring(0, 7) == "[File] ")
                        {
                            thisFile = getLine.Replace("[File] ", "");
                        }
                    }
                    catch { }

                    //[Version]
                    try
                    {
                        if (getLine.Substring(0, 10) == "[Version] ")
                        {
                            thisVersion = getLine.Replace("[Version] ", "");
                        }
                    }
                    catch { }

                    //[Checksum]
                    try
                    {
                        if (getLine.Substring(0, 11) == "[Checksum] ")
                        {
                            thisChecksum = getLine.Replace("[Checksum] ", "");
                        }
                    }
                    catch { }

                    //[Package_Date]
                    try
                    {
                        if (getLine.Substring(0, 15) == "[Package_Date] ")
                        {
                            thisPackage_Date = getLine.Replace("[Package_Date] ", "");
                        }
                    }
                    catch { }

                    //[Install_Date]
                    try
                    {
                        if (getLine.Substring(0, 15) == "[Install_Date] ")
                        {
                            thisInstall_Date = getLine.Replace("[Install_Date] ", "");
                        }
                    }
                    catch { }

                    //[Install_Type]
                    try
                    {
                        if (getLine.Substring(0, 15) == "[Install_Type] ")
                        {
                            thisInstall_Type = getLine.Replace("[Install_Type] ", "");
                        }
                    }
                    catch { }

                    //[Location]
                    try
                    {
                        if (getLine.Substring(0, 11) == "[Location] ")
                        {
                            thisLocation = getLine.Replace("[Location] ", "");
                        }
                    }
                    catch { }

                    //[Launch]
                    try
                    {
                        if (getLine.Substring(0, 9) == "[Launch] ")
                        {
                            thisLaunch = getLine.Replace("[Launch] ", "");
                        }
                    }
                    catch { }

                    //[Parameters]
                    try
                    {
                        if (getLine.Substring(0, 13) == "[Parameters] ")
                        {
                            thisParameters = getLine.Replace("[Parameters] ", "");
                        }
                    }
                    catch { }

                    //[Force_Replace]
                    try
                    {
                        if (getLine.Substring(0, 16) == "[Force_Replace] ")
                        {
                            thisForce_Replace = getLine.Replace("[Force_Replace] ", "");
                        }
                    }
                    catch { }

                    //[RunAs]
                    try
                    {
                        // RunAs is reduced to two values: "admin" in any letter case gives Admin,
                        // and anything else, including an empty value after the tag, gives User. A
                        // record with no RunAs line keeps an empty string.
                        if (getLine.Substring(0, 8) == "[RunAs] ")
                        {
                            if (getLine.Replace("[RunAs] ", "").ToLower() == "admin")
                            {
                                thisRunAs = "Admin";
                            }
                            else
                            {
                                thisRunAs = "User";
                            } // if (getLine.Replace("[RunAs] ", "").ToLower() == "admin") 
                        }
                    }
                    catch { }

                    //[Other]
                    try
                    {
                        if (getLine.Substring(0, 8) == "[Other] ")
                        {
                            thisOther = getLine.Replace("[Other] ", "");
                        }
                    }
                    catch { }

                    // This trace point is logged once for every line of the listing, whether or
                    // not the line adds a row.
                    GlobalBugTracer.LogPoint("dGV_Call(\"DOWNLOADS\", \"ADD\", processFile)");

                    try
                    {
                        // A line that starts with three dashes closes the current record. Example:
                        // the lines "[Install_ID] 7", "[File] a.msi" and "---" add one row with ID
                        // 7, NO, file a.msi and every other field empty. Lines after the last
                        // separator are never added, and a separator with no tags before it still
                        // adds a row of empty strings.
                        if (getLine.Substring(0, 3) == "---")
                        {
                            // The second position is always the literal "NO"; UpdateInstalled and
                            // FillGetFiles later read Cells[1] as this yes/no installed flag.
                            String[] add_to_dGV_Call = { thisInstall_ID, "NO", thisInstall_Group, thisFile, thisVersion, thisChecksum, thisPackage_Date, thisInstall_Date, thisInstall_Type, thisLocation, thisLaunch, thisParameters, thisForce_Replace, thisRunAs, thisOther };
                            dGV_Call("DOWNLOADS", "ADD", add_to_dGV_Call);

                            thisInstall_ID = ""; thisInstall_Group = ""; thisFile = ""; thisVersion = ""; thisChecksum = ""; thisPackage_Date = ""; thisInstall_Date = ""; thisInstall_Type = ""; thisLocation = ""; thisLaunch = ""; thisParameters = ""; thisForce_Replace = ""; thisRunAs = ""; thisOther = "";
                        } // if (getLine.Substring(0, 3) == "---") 
                    }
                    catch { }

                } // foreach (string getLine in processFile) 
            }

            // Only the downloaded listing is removed here, because the .log copy was already
            // deleted after reading.
            if (deleteFile == true)
            {
                if (File.Exists(getDestFileDir + getFile) == true)
                {
                    try
                    {
                        File.Delete(getDestFileDir + getFile);
                    }
                    catch (Exception ex)
                    {
                        GlobalLogError.LogTheError("#### - The file " + getDestFileDir + getFile + " couldn't be deleted.", ex, true);
                    }
                } // if (File.Exists(getDestFileDir + getFile) == true) 
            } // if (deleteFile == true) 
        }

        /// <summary>
        /// Marks each download row as installed or not by matching its Cells[0] ID with Cells[0] of
        /// the installed grid. A first pass paints rows light red and sets Cells[1] to NO. A second
        /// pass paints matching rows light green and sets YES, so a row ends YES when any installed
        /// row shares its ID. Both grids' final rows are always skipped, because each countdown is
        /// decremented before it is tested.
        /// </summary>
        private void UpdateInstalled()
        {
            GlobalBugTracer.LogPoint("UpdateInstalled()");

            String checkInstall_ID = String.Empty;
            int checkInstalledCount = dataGridViewInstalled.Rows.Count;
            int checkActiveCount = dataGridViewDownloads.Rows.Count;

            if (dataGridViewDownloads.Rows.Count > 0)
            {
                foreach (DataGridViewRow ProcessDownloadRow in dataGridViewDownloads.Rows)
                {
                    // Example: with 3 rows the counter reads 2, 1 and then 0 after decrementing,
                    // so rows 0 and 1 are styled and row 2 is left alone.
                    checkActiveCount--;

                    if (checkActiveCount > 0)
                    {
                        try
                        {
                            ProcessDownloadRow.DefaultCellStyle.BackColor = Color.FromArgb(255, 222, 222);
                            ProcessDownloadRow.DefaultCellStyle.ForeColor = Color.Black;
                            ProcessDownloadRow.Cells[1].Value = "NO";
                        }
                        catch (Exception ex)
                        {
                            GlobalLogError.LogTheError("", ex, true);
                        }
                    }
                }
            }

            checkInstall_ID = String.Empty;
            checkInstalledCount = dataGridViewInstalled.Rows.Count;
            checkActiveCount = dataGridViewDownloads.Rows.Count;

            foreach (DataGridViewRow ProcessInstalledRow in dataGridViewInstalled.Rows)
            {

                // The installed grid gets the same last-row skip. Its Cells[0] is read outside any
                // try, so an empty ID cell there ends the method with an exception before
                // ReadyForDownloadsInfo is set.
                checkInstalledCount--;

                if (checkInstalledCount > 0)
                {
                    checkInstall_ID = ProcessInstalledRow.Cells[0].Value.ToString();

                    foreach (DataGridViewRow ProcessDownloadRow in dataGridViewDownloads.Rows)
                    {
                        checkActiveCount--;

                        if (checkActiveCount > 0)
                        {
                            try
                            {
                                // IDs are compared as exact, case-sensitive strings, and every
                                // download row with that ID is marked, not only the first.
                                if (ProcessDownloadRow.Cells[0].Value.ToString() == checkInstall_ID)
                                {
                                    ProcessDownloadRow.DefaultCellStyle.BackColor = Color.FromArgb(222, 255, 222);
                                    ProcessDownloadRow.DefaultCellStyle.ForeColor = Color.Black;
                                    ProcessDownloadRow.Cells[1].Value = "YES";
                                }
                            }
                            catch (Exception ex)
                            {
                                GlobalLogError.LogTheError("", ex, true);
                            }
                        }
                    }

                    // Each inner scan uses up the countdown, so it is reset here before the next
                    // installed row is scanned; without the reset, only the first installed row
                    // would ever be compared.
                    checkActiveCount = dataGridViewDownloads.Rows.Count;
                }
            }
            // Set whether or not any row matched; it records that this pass finished, not that
            // anything is installed.
            Globals.ReadyForDownloadsInfo = true;
        }

        /// <summary>
        /// Runs FillGetFiles on the UI thread, then polls ReadyForDownloads once per second for at
        /// most 21600 passes before enabling the SFTP button. FillGetFiles sets that flag itself
        /// before returning, so the wait normally ends after one sleep. If FillGetFiles throws,
        /// neither the wait nor the enabling happens.
        /// </summary>
        private void btnGetInstallDownloads_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnGetInstallDownloads_Click(object sender, EventArgs e)");

            FillGetFiles();

            for (int tipLoop = 0; tipLoop < 21600; tipLoop++)
            {
                Thread.Sleep(1000); // Wait for import...
                if (Globals.ReadyForDownloads == true)
                {
                    tipLoop = 21600;
                }
            }
            btnGetInstallDownloadsFTP.Enabled = true;
        }

        /// <summary>
        /// Decides row by row which DOWNLOADS entries this machine still needs and adds them to
        /// DOWNLOADSFILES. A row counts only if its group in Cells[2] is "all" or this machine's
        /// name and its flag in Cells[1] is no. A pass over the installed grid, a pass over the
        /// download rows themselves and a final check of the file on disk can each switch
        /// DownloadProcess or DownloadActive, and only rows that end with DownloadActive true are
        /// added.
        /// </summary>
        private void FillGetFiles()
        {
            GlobalBugTracer.LogPoint("FillGetFiles()");
            SetWait(true, "ITSOFTWARE", "Please wait while we process IT-Software!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . . . . .");
            dGV_Call("DOWNLOADSFILES", "CLEAR", null);
            String DownloadInstall_ID = "";
            String DownloadInstalled = "";
            String DownloadInstall_Group = "";
            String DownloadFile = "";
            String DownloadVersion = "";
            String DownloadChecksum = "";
            String DownloadPackage_Date = "";
            String DownloadInstall_Date = "";
            String DownloadLocation = "";
            String DownloadLaunch = "";
            String DownloadParameters = "";
            String DownloadForceFlag = "";
            String DownloadRunAs = "";
            String DownloadForceReplace = "";
            bool DownloadActive = false;
            bool DownloadProcess = false;
            String DownloadInstallType = "";

            // Serves as the outer countdown. The decision block and the add block below both test
            // this value, so both skip the downloads grid's final row.
            int checkInstalledCount = dataGridViewDownloads.Rows.Count;

            foreach (DataGridViewRow ProcessDownloadRow in dataGridViewDownloads.Rows)
            {
                checkInstalledCount--;

                if (checkInstalledCount > 0)
                {
                    // The group match is case-insensitive and trimmed on the grid side only;
                    // Environment.MachineName is lowered but not trimmed.
                    if (ProcessDownloadRow.Cells[2].Value.ToString().ToLower().Trim() == "all" || ProcessDownloadRow.Cells[2].Value.ToString().ToLower().Trim() == Environment.MachineName.ToLower())
                    {
                        if (ProcessDownloadRow.Cells[1].Value.ToString().ToLower().Trim() == "no")
                        {
                            // Starts as true for every eligible row, so a row with no matching
                            // installed entry stays selected unless a later step turns it off.
                            DownloadProcess = true;

                            int checkInstalledCount1 = dataGridViewInstalled.Rows.Count;

                            foreach (DataGridViewRow ProcessInstalled in dataGridViewInstalled.Rows)
                            {
                                checkInstalledCount1--;

                                if (checkInstalledCount1 > 0)
                                {
                                    // An installed row matches when its Cells[2] equals the
                                    // download's file name and its Cells[1] equals the download's
                                    // location, both case-sensitive. Every matching installed row
                                    // is visited, and the last one that changes DownloadProcess
                                    // decides the result.
                                    if (ProcessDownloadRow.Cells[3].Value.ToString() == ProcessInstalled.Cells[2].Value.ToString()
                                        && ProcessDownloadRow.Cells[9].Value.ToString() == ProcessInstalled.Cells[1].Value.ToString())
                                    {
                                        // For copy types, the version comparison picks one of two
                                        // outcomes. If the download is equal or newer in all four
                                        // parts, a differing version string or yes in Cells[14]
                                        // keeps it selected. If it is older, an existing target
                                        // file turns it off; with Cells[12] set to yes, it is
                                        // turned off only when the file's checksum matches
                                        // Cells[5]. A missing target file leaves the choice
                                        // unchanged.
                                        if (ProcessDownloadRow.Cells[8].Value.ToString().ToLower().Trim().Contains("copy"))
                                        {
                                            string[] sv_Download_Version = ProcessDownloadRow.Cells[4].Value.ToString().Split(Convert.ToChar("."));
                                            string[] sv_Installed_Version = ProcessInstalled.Cells[3].Value.ToString().Split(Convert.ToChar("."));
                                            if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 1) >= 0)
                                            {
                                                if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 2) >= 0)
                                                {
                                                    if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 3) >= 0)
                                                    {
                                                        if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 4) >= 0)
                                                        {
                                                            if (ProcessDownloadRow.Cells[4].Value.ToString().ToLower() != ProcessInstalled.Cells[3].Value.ToString().ToLower())
                                                            {
                                                                DownloadProcess = true;
                                                            }
                                                            else if (ProcessDownloadRow.Cells[14].Value.ToString().ToLower().Trim() == "yes")
                                                            {
                                                                DownloadProcess = true;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // This branch and the two like it below apply the
                                                            // same older-version handling, one for each level at
                                                            // which the comparison failed.
                                                            if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString()))
                                                            {
                                                                if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes")
                                                                {
                                                                    string CheckChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                                                                    // GetChecksumInfo.GetChecksum is run on the file at
                                                                    // the target location. Both sides are trimmed here,
                                                                    // while the on-disk check in the add block compares
                                                                    // them untrimmed.
                                                                    string ReallyCheckChecksum = GetChecksumInfo.GetChecksum(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString());
                                                                    if (CheckChecksum.Trim() == ReallyCheckChecksum.Trim())
                                                                    {
                                                                        DownloadProcess = false;
                                                                    } // if (CheckChecksum == ReallyCheckChecksum) 
                                                                } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                                else
                                                                {
                                                                    DownloadProcess = false;
                                                                } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                            } // if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString())) 
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString()))
                                                        {
                                                            if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes")
                                                            {
                                                                string CheckChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                                                                string ReallyCheckChecksum = GetChecksumInfo.GetChecksum(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString());
                                                                if (CheckChecksum.Trim() == ReallyCheckChecksum.Trim())
                                                                {
                                                                    DownloadProcess = false;
                                                                } // if (CheckChecksum == ReallyCheckChecksum) 
                                                            } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                            else
                                                            {
                                                                DownloadProcess = false;
                                                            } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                        } // if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString())) 
                                                    }

                                                }
                                                else
                                                {
                                                    if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString()))
                                                    {
                                                        if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes")
                                                        {
                                                            string CheckChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                                                            string ReallyCheckChecksum = GetChecksumInfo.GetChecksum(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString());
                                                            if (CheckChecksum.Trim() == ReallyCheckChecksum.Trim())
                                                            {
                                                                DownloadProcess = false;
                                                            } // if (CheckChecksum == ReallyCheckChecksum) 
                                                        } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                        else
                                                        {
                                                            DownloadProcess = false;
                                                        } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                    } // if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString())) 
                                                }
                                            }
                                            else
                                            {
                                                if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString()))
                                                {
                                                    if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes")
                                                    {
                                                        string CheckChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                                                        string ReallyCheckChecksum = GetChecksumInfo.GetChecksum(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString());
                                                        if (CheckChecksum.Trim() == ReallyCheckChecksum.Trim())
                                                        {
                                                            DownloadProcess = false;
                                                        } // if (CheckChecksum == ReallyCheckChecksum) 
                                                    } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                    else
                                                    {
                                                        DownloadProcess = false;
                                                    } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                } // if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString())) 
                                            }
                                        }
                                        else if (ProcessDownloadRow.Cells[8].Value.ToString().ToLower().Trim() == "run")
                                        {
                                            // A run type is always selected when an installed
                                            // match exists; a type that neither equals run nor
                                            // contains copy leaves DownloadProcess as it was.
                                            DownloadProcess = true;
                                        }
                                    }
                                } // if (checkInstalledCount1 > 0) 
                            } // foreach (DataGridViewRow ProcessInstalled in dataGridViewInstalled.Rows) 

                            // With at most one row in the installed grid, and that row always
                            // skipped by the countdown, there is nothing to compare against, so
                            // every eligible row is selected.
                            if (dataGridViewInstalled.Rows.Count <= 1)
                            {
                                DownloadProcess = true;
                            }

                            // The second pass decides again from false, comparing this row with
                            // every eligible row of the downloads grid, itself included. The
                            // first-pass result only matters as the gate into this block.
                            if (DownloadProcess == true)
                            {
                                DownloadProcess = false;

                                checkInstalledCount1 = dataGridViewDownloads.Rows.Count;

                                // ProcessInstalled walks dataGridViewDownloads here, not the
                                // installed grid, so its Cells[4] is a download version and its
                                // Cells[1] a download row's installed flag.
                                foreach (DataGridViewRow ProcessInstalled in dataGridViewDownloads.Rows)
                                {
                                    checkInstalledCount1--;

                                    if (checkInstalledCount1 > 0)
                                    {
                                        if (ProcessInstalled.Cells[2].Value.ToString().ToLower().Trim() == "all" || ProcessInstalled.Cells[2].Value.ToString().ToLower().Trim() == Environment.MachineName.ToLower())
                                        {
                                            // Only rows whose own install date in Cells[7] is now
                                            // or earlier take part, since DateTime.Compare returns
                                            // 1 only when the date is later. DateTime.Parse throws
                                            // on an empty or unreadable date, and this method has
                                            // no catch around it.
                                            if (DateTime.Compare(DateTime.Parse(ProcessDownloadRow.Cells[7].Value.ToString()), DateTime.Now) != 1)
                                            {
                                                // Because the loop includes the current row, this
                                                // test succeeds at least once for any eligible row
                                                // whose date has passed.
                                                if (ProcessDownloadRow.Cells[3].Value.ToString() == ProcessInstalled.Cells[3].Value.ToString()) // Same File Name
                                                {
                                                    if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower() == "yes")
                                                    {
                                                        // ForcedFlagged is only set here and never cleared
                                                        // in this method; once any eligible row with a
                                                        // passed date has Cells[12] yes, it stays true.
                                                        Globals.ForcedFlagged = true;
                                                    } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower() == "yes") 
                                                    // Versions are compared only when checksum, install
                                                    // type and location all match exactly; comparing the
                                                    // row with itself always reaches the equal-version
                                                    // branch.
                                                    if (ProcessDownloadRow.Cells[5].Value.ToString() == ProcessInstalled.Cells[5].Value.ToString()
                                                        && ProcessDownloadRow.Cells[8].Value.ToString() == ProcessInstalled.Cells[8].Value.ToString()
                                                        && ProcessDownloadRow.Cells[9].Value.ToString() == ProcessInstalled.Cells[9].Value.ToString())
                                                    {
                                                        string[] sv_Download_Version = ProcessDownloadRow.Cells[4].Value.ToString().Split(Convert.ToChar("."));
                                                        string[] sv_Installed_Version = ProcessInstalled.Cells[4].Value.ToString().Split(Convert.ToChar("."));
                                                        if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 1) >= 0)
                                                        {
                                                            if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 2) >= 0)
                                                            {
                                                                if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 3) >= 0)
                                                                {
                                                                    if (CompareVersionParts(sv_Download_Version, sv_Installed_Version, 4) >= 0)
                                                                    {
                                                                        // For the row compared with itself the strings are
                                                                        // equal, so control falls to the checks below:
                                                                        // Cells[12] yes, a checksum mismatch at Location
                                                                        // plus File, or a missing target file each select
                                                                        // the row.
                                                                        if (ProcessDownloadRow.Cells[4].Value.ToString().ToLower() != ProcessInstalled.Cells[4].Value.ToString().ToLower())
                                                                        {
                                                                            DownloadProcess = true;
                                                                        } // if (ProcessDownloadRow.Cells[4].Value.ToString().ToLower() != ProcessInstalled.Cells[4].Value.ToString().ToLower()) 
                                                                        else
                                                                        {
                                                                            if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes")
                                                                            {
                                                                                DownloadProcess = true;
                                                                            } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() == "yes") 
                                                                            if (File.Exists(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString()) == true)
                                                                            {
                                                                                String CheckChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                                                                                String ReallyCheckChecksum = GetChecksumInfo.GetChecksum(ProcessDownloadRow.Cells[9].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString());
                                                                                if (CheckChecksum.Trim() != ReallyCheckChecksum.Trim())
                                                                                {
                                                                                    DownloadProcess = true;
                                                                                } // if (CheckChecksum != ReallyCheckChecksum) 
                                                                            }
                                                                            else
                                                                            {
                                                                                DownloadProcess = true;
                                                                            }
                                                                        } // if (ProcessDownloadRow.Cells[4].Value.ToString().ToLower() != ProcessInstalled.Cells[4].Value.ToString().ToLower()) 
                                                                    } // Int32.Parse(sv_Download_Version[3]) >= Int32.Parse(sv_Installed_Version[3])
                                                                    else
                                                                    {
                                                                        // When another row with the same file is newer, this
                                                                        // row's choice follows that row's installed flag: NO
                                                                        // deselects it, and any other value selects it. With
                                                                        // Cells[12] yes, DownloadProcess is left untouched.
                                                                        // Rows later in the grid overwrite earlier results.
                                                                        if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // is yes already
                                                                        {
                                                                            if (ProcessInstalled.Cells[1].Value.ToString().ToLower().Trim() == "no") // Flagged No Need to Down
                                                                            {
                                                                                DownloadProcess = false;
                                                                            } // Flagged No Need to Down
                                                                            else // if Flagged Yes the Download will Proceed
                                                                            {
                                                                                DownloadProcess = true;
                                                                            } // Flagged No Need to Down
                                                                        } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // if is yes already 
                                                                    } // Int32.Parse(sv_Download_Version[3]) >= Int32.Parse(sv_Installed_Version[3])
                                                                } // Int32.Parse(sv_Download_Version[2]) >= Int32.Parse(sv_Installed_Version[2])
                                                                else
                                                                {
                                                                    // The same rule as above, reached when the
                                                                    // comparison fails at the third part instead of the
                                                                    // fourth.
                                                                    if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // is yes already
                                                                    {
                                                                        if (ProcessInstalled.Cells[1].Value.ToString().ToLower().Trim() == "no") // Flagged No Need to Down
                                                                        {
                                                                            DownloadProcess = false;
                                                                        } // Flagged No Need to Down
                                                                        else // if Flagged Yes the Download will Proceed
                                                                        {
                                                                            DownloadProcess = true;
                                                                        } // Flagged No Need to Down
                                                                    } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // if is yes already 
                                                                } // Int32.Parse(sv_Download_Version[2]) >= Int32.Parse(sv_Installed_Version[2])
                                                            } // Int32.Parse(sv_Download_Version[1]) >= Int32.Parse(sv_Installed_Version[1])
                                                            else
                                                            {
                                                                if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // is yes already
                                                                {
                                                                    if (ProcessInstalled.Cells[1].Value.ToString().ToLower().Trim() == "no") // Flagged No Need to Down
                                                                    {
                                                                        DownloadProcess = false;
                                                                    } // Flagged No Need to Down
                                                                    else // if Flagged Yes the Download will Proceed
                                                                    {
                                                                        DownloadProcess = true;
                                                                    } // Flagged No Need to Down
                                                                } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // if is yes already 
                                                            } // Int32.Parse(sv_Download_Version[1]) >= Int32.Parse(sv_Installed_Version[1])
                                                        } // Int32.Parse(sv_Download_Version[0]) >= Int32.Parse(sv_Installed_Version[0])
                                                        else
                                                        {
                                                            if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // is yes already
                                                            {
                                                                if (ProcessInstalled.Cells[1].Value.ToString().ToLower().Trim() == "no") // Flagged No Need to Down
                                                                {
                                                                    DownloadProcess = false;
                                                                } // Flagged No Need to Down
                                                                else // if Flagged Yes the Download will Proceed
                                                                {
                                                                    DownloadProcess = true;
                                                                } // Flagged No Need to Down
                                                            } // if (ProcessDownloadRow.Cells[12].Value.ToString().ToLower().Trim() != "yes") // if is yes already 
                                                        } // Int32.Parse(sv_Download_Version[0]) >= Int32.Parse(sv_Installed_Version[0])
                                                    } // same checksum, install type and location
                                                } // Same File Name
                                            } // if (DateTime.Compare(DateTime.Parse(ProcessDownloadRow.Cells[7].Value.ToString()), DateTime.Now) != 1)
                                        } // if (ProcessInstalled.Cells[2].Value.ToString().ToLower().Trim() == "all" || ProcessInstalled.Cells[2].Value.ToString().ToLower().Trim() == Environment.MachineName.ToLower())
                                    } // if (checkInstalledCount1 > 0)
                                } // foreach (DataGridViewRow ProcessInstalled in dataGridViewDownloads.Rows)

                                // Non-copy types are always selected once they reach this point,
                                // whatever the second pass decided.
                                if (!ProcessDownloadRow.Cells[8].Value.ToString().ToLower().Trim().Contains("copy"))
                                {
                                    DownloadProcess = true;
                                }
                            } // if (DownloadProcess == true)
                        } // if (ProcessDownloadRow.Cells[1].Value.ToString().ToLower().Trim() == "no") 
                    } // if (ProcessDownloadRow.Cells[2].Value.ToString().ToLower().Trim() == "all" || ProcessDownloadRow.Cells[2].Value.ToString().ToLower().Trim() == Environment.MachineName.ToLower())
                } // if (checkInstalledCount > 0)

                // The same three filters are tested again, so that DownloadProcess, which is not
                // reset between rows, is read only for the row that just set it.
                if (checkInstalledCount > 0)
                {
                    if (ProcessDownloadRow.Cells[2].Value.ToString().ToLower().Trim() == "all" || ProcessDownloadRow.Cells[2].Value.ToString().ToLower().Trim() == Environment.MachineName.ToLower())
                    {
                        if (ProcessDownloadRow.Cells[1].Value.ToString().ToLower().Trim() == "no")
                        {
                            if (DownloadProcess == true)
                            {
                                DownloadActive = true;

                                try
                                {
                                    // Copies the row's fifteen cells into locals; a cell with no
                                    // value throws on ToString, and the catch logs it and leaves
                                    // the locals as they were.
                                    if (ProcessDownloadRow.Cells[0].Value.ToString() != null)
                                    {
                                        DownloadInstall_ID = ProcessDownloadRow.Cells[0].Value.ToString();
                                        DownloadInstalled = ProcessDownloadRow.Cells[1].Value.ToString();
                                        DownloadInstall_Group = ProcessDownloadRow.Cells[2].Value.ToString();
                                        DownloadFile = ProcessDownloadRow.Cells[3].Value.ToString();
                                        DownloadVersion = ProcessDownloadRow.Cells[4].Value.ToString();
                                        DownloadChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                                        DownloadPackage_Date = ProcessDownloadRow.Cells[6].Value.ToString();
                                        DownloadInstall_Date = ProcessDownloadRow.Cells[7].Value.ToString();
                                        DownloadInstallType = ProcessDownloadRow.Cells[8].Value.ToString();
                                        DownloadLocation = ProcessDownloadRow.Cells[9].Value.ToString();
                                        DownloadLaunch = ProcessDownloadRow.Cells[10].Value.ToString();
                                        DownloadParameters = ProcessDownloadRow.Cells[11].Value.ToString();
                                        DownloadForceFlag = ProcessDownloadRow.Cells[12].Value.ToString();
                                        DownloadRunAs = ProcessDownloadRow.Cells[13].Value.ToString();
                                        DownloadForceReplace = ProcessDownloadRow.Cells[14].Value.ToString();
                                    } // if (ProcessDownloadRow.Cells[0].Value.ToString() != null) 
                                }
                                catch (Exception ex)
                                {
                                    GlobalLogError.LogTheError("FillGetFiles()", ex, true);
                                } // try
                                try
                                {
                                    // Final check on disk: a missing target file selects the row;
                                    // for copy types, an exact untrimmed match between Cells[5]
                                    // and the file's checksum deselects it; an existing file of
                                    // any other type stays selected. A checksum failure is logged,
                                    // and DownloadActive then stays true.
                                    if (File.Exists(DownloadLocation + DownloadFile) == false)
                                    {
                                        DownloadActive = true;
                                    } // if (File.Exists(DownloadLocation + DownloadFile) == false) 
                                    else if (DownloadInstallType.ToLower().Trim().Contains("copy"))
                                    {
                                        string getCheckSum = GetChecksumInfo.GetChecksum(DownloadLocation + DownloadFile);
                                        if (DownloadChecksum == getCheckSum)
                                        {
                                            DownloadActive = false;
                                        } //if (DownloadChecksum == getCheckSum) 
                                        else
                                        {
                                            DownloadActive = true;
                                        } //if (DownloadChecksum == getCheckSum) 
                                    } // if (File.Exists(DownloadLocation + DownloadFile) == false) 
                                    else
                                    {
                                        DownloadActive = true;
                                    }
                                } // try
                                catch (Exception ex)
                                {
                                    GlobalLogError.LogTheError("FillGetFiles()", ex, true);
                                } // Try
                            } // if (DownloadProcess == true) 

                            GlobalBugTracer.LogPoint("if (OkToInstall == true)");

                            try
                            {
                                if (DownloadActive == true)
                                {
                                    try
                                    {
                                        // Ten columns in this order: ID, a literal NO, location,
                                        // file, version, checksum, Cells[12], Cells[14], install
                                        // type and install date. GetActiveFiles reads positions 2,
                                        // 3, 5 and 8 of these rows as target folder, file name,
                                        // checksum and install type.
                                        String[] dGVToAdd = { DownloadInstall_ID, "NO", DownloadLocation, DownloadFile, DownloadVersion, DownloadChecksum, DownloadForceFlag, DownloadForceReplace, DownloadInstallType, DownloadInstall_Date };
                                        dGV_Call("DOWNLOADSFILES", "ADD", dGVToAdd);

                                        // DownloadActive must return to false here, because it is
                                        // not reset at the start of each row; RunAs, Launch and
                                        // Parameters are read into locals but neither added nor
                                        // cleared.
                                        DownloadInstall_ID = ""; DownloadInstall_Group = ""; DownloadFile = ""; DownloadVersion = ""; DownloadChecksum = ""; DownloadPackage_Date = ""; DownloadInstall_Date = ""; DownloadInstallType = ""; DownloadLocation = ""; DownloadForceFlag = ""; DownloadForceReplace = ""; DownloadActive = false;
                                    }
                                    catch (Exception ex)
                                    {
                                        GlobalLogError.LogTheError("", ex, true);
                                    }
                                }  // if (DownloadActive == true) 
                            }  // if (DownloadActive == true) 
                            catch (Exception ex)
                            {
                                GlobalLogError.LogTheError("FillGetFiles()", ex, true);
                            } // Try
                        }
                    }
                }
            }

            checkInstalledCount = dataGridViewDownloads.Rows.Count;

            // Set at the end whatever was added; btnGetInstallDownloads_Click polls this flag.
            Globals.ReadyForDownloads = true;
            SetWait(false, "", "", "");
        }

        /// <summary>
        /// Compares the first partCount numeric parts of two split versions and returns the sign of
        /// the first difference, or 0 when they all match; a part missing from a shorter version
        /// counts as 0. Example: ["1","2"] against ["1","2","0","1"] with partCount 4 meets 0
        /// against 1 at the fourth part and returns a negative value, while partCount 3 returns 0.
        /// Int32.Parse throws FormatException on a non-numeric or empty part, such as the single
        /// empty part from splitting an empty string.
        /// </summary>
        private static int CompareVersionParts(string[] first, string[] second, int partCount)
        {
            for (int i = 0; i < partCount; i++)
            {
                int a = i < first.Length ? Int32.Parse(first[i]) : 0;
                int b = i < second.Length ? Int32.Parse(second[i]) : 0;
                if (a != b)
                {
                    return a.CompareTo(b);
                }
            }
            return 0;
        }

        private void SetTables()
        {
            GlobalBugTracer.LogPoint("SetTables()");
            dGV_Call("DOWNLOADSFILES", "SET", null);
        }

        /// <summary>
        /// Starts GetActiveFiles on a separate thread, then blocks the UI thread while polling
        /// ReadyForPackageInstall once per second for at most 21600 passes, and enables the package
        /// button afterwards. In this file that flag is set only at the end of GetActiveFiles, so
        /// the wait lasts as long as all the downloads.
        /// </summary>
        private void btnGetInstallDownloadsFTP_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnGetInstallDownloadsFTP_Click(object sender, EventArgs e)");

            GetItSoftwareDownloads();
            for (int tipLoop = 0; tipLoop < 21600; tipLoop++)
            {
                Thread.Sleep(1000); // Wait for import...
                if (Globals.ReadyForPackageInstall == true)
                {
                    tipLoop = 21600;
                }
            }
            btnProcessPackages.Enabled = true;
        }

        /// <summary>
        /// A new Thread is a foreground thread by default; it is started without a join, so the
        /// caller learns that it has finished only through ReadyForPackageInstall.
        /// </summary>
        private void GetItSoftwareDownloads()
        {
            GlobalBugTracer.LogPoint("GetItSoftwareDownloads()");
            Thread org;
            org = new Thread(GetActiveFiles);
            org.Start();
        }

        /// <summary>
        /// Runs on its own thread and fetches each DOWNLOADSFILES row that is not already present
        /// into Globals.ftpDownloadsTempFilePath, one file at a time. It raises the shared download
        /// counter for its whole run, lowers it at the end, and then sets ReadyForPackageInstall.
        /// </summary>
        private void GetActiveFiles()
        {
            GlobalBugTracer.LogPoint("GetActiveFiles()");
            SetWait(true, "DOWNLOADS", "Please wait while we process your request!", "Downloading File(s) Now! . . . . . . . . . . . . . . . . . .");
            // This increment sets the level that each per-file wait tests for: a wait ends only
            // when the counter is exactly 1, whereas GetFileFromServer accepts 1 or less. Example:
            // starting at 0, the counter becomes 1 here, so each wait ends after its first sleep
            // unless sFTPDownloadFile has raised it.
            Globals.sFTPDownload_NumberOfDownloads = Globals.sFTPDownload_NumberOfDownloads + 1;

            int checkInstalledCount = dataGridViewDownloadsFiles.Rows.Count;

            foreach (DataGridViewRow ProcessDownloadRow in dataGridViewDownloadsFiles.Rows)
            {
                checkInstalledCount--;

                if (checkInstalledCount > 0)
                {
                    bool alreadyDone = false;
                    // A row counts as done in three cases: a copy-type file in the temp folder
                    // matches Cells[5] after trimming; a non-copy file exists in the temp folder;
                    // or a non-copy file exists at its target, Cells[2] plus Cells[3]. Example: a
                    // copy type missing from the temp folder is always fetched, even when the
                    // target already holds it.
                    if (File.Exists(Globals.ftpDownloadsTempFilePath + ProcessDownloadRow.Cells[3].Value.ToString()))
                    {
                        if (ProcessDownloadRow.Cells[8].Value.ToString().ToLower().Contains("copy"))
                        {

                            String CheckChecksum = ProcessDownloadRow.Cells[5].Value.ToString();
                            String ReallyCheckChecksum = GetChecksumInfo.GetChecksum(Globals.ftpDownloadsTempFilePath + ProcessDownloadRow.Cells[3].Value.ToString());
                            if (CheckChecksum.Trim() == ReallyCheckChecksum.Trim())
                            {
                                alreadyDone = true;
                            } // if (CheckChecksum == ReallyCheckChecksum) 
                            else
                            {
                                alreadyDone = false;
                            } // if (CheckChecksum == ReallyCheckChecksum) 
                        }
                        else
                        {
                            alreadyDone = true;
                        }
                    }
                    else if (!ProcessDownloadRow.Cells[8].Value.ToString().ToLower().Contains("copy"))
                    {
                        if (File.Exists(ProcessDownloadRow.Cells[2].Value.ToString() + ProcessDownloadRow.Cells[3].Value.ToString()))
                        {
                            alreadyDone = true;
                        }
                    }
                    else
                    {
                        alreadyDone = false;
                    }

                    if (alreadyDone == false)
                    {
                        // The remote folder is fixed and only the file name comes from the row;
                        // files land in the temp folder, not at the target location.
                        sFTP_Download.sFTPDownloadFile("Head/Files/", Globals.ftpDownloadsTempFilePath, ProcessDownloadRow.Cells[3].Value.ToString());
                        // Files are fetched one after another because each download waits here,
                        // for at most 21600 one-second sleeps, before the next row starts.
                        for (int tipLoop = 0; tipLoop < 21600; tipLoop++)
                        {
                            Thread.Sleep(1000);
                            if (Globals.sFTPDownload_NumberOfDownloads == 1)
                            {
                                tipLoop = 21600;
                            }
                        }
                    }
                }
            }
            // Reached only if every row finishes without an exception, because the row loop has no
            // try; only then does the counter come back down and ReadyForPackageInstall become
            // true.
            Globals.sFTPDownload_NumberOfDownloads = Globals.sFTPDownload_NumberOfDownloads - 1;
            Globals.ReadyForPackageInstall = true;
            SetWait(false, "", "", "");
        }

        /// <summary>
        /// Runs ProcessPackages synchronously, waits on ReadyForPackageReset, then disables the
        /// three stage buttons and enables btnRunAll_ITSoftware. ProcessPackages sets the flag
        /// before returning, so the wait normally ends after one sleep.
        /// </summary>
        private void btnProcessPackages_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnProcessPackages_Click(object sender, EventArgs e)");

            ProcessPackages();

            for (int tipLoop = 0; tipLoop < 21600; tipLoop++)
            {
                Thread.Sleep(1000); // Wait for import...
                if (Globals.ReadyForPackageReset == true)
                {
                    tipLoop = 21600;
                }
            }
            btnGetInstallDownloads.Enabled = false;
            btnGetInstallDownloadsFTP.Enabled = false;
            btnProcessPackages.Enabled = false;
            btnRunAll_ITSoftware.Enabled = true;
            // Clearing all four Ready flags makes each stage wait in the next cycle start from
            // false; otherwise those polls would pass at once on values left over from this run.
            Globals.ReadyForDownloadsInfo = false;
            Globals.ReadyForDownloads = false;
            Globals.ReadyForPackageInstall = false;
            Globals.ReadyForPackageReset = false;
        }

        /// <summary>
        /// Runs the final steps in a fixed order: moveAndRunDownloads, uploadInstalled,
        /// GetPackagesRan, then UpdateInstalled. UpdateInstalled reads the installed grid as it
        /// stands when called, so the YES/NO flags reflect whatever the earlier calls left there.
        /// </summary>
        private void ProcessPackages()
        {
            GlobalBugTracer.LogPoint("ProcessPackages()");
            // Stays false for the whole run and becomes true only after every step below returns;
            // an exception in between leaves it false.
            Globals.ITSoftwareProcessingDone = false;
            SetWait(true, "ITSOFTWARE", "Please wait while we process IT-Software!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . . . . .");

            moveAndRunDownloads();

            uploadInstalled();

            GetPackagesRan();

            UpdateInstalled();

            dGV_Call("DOWNLOADS", "SET", null);

            dGV_Call("INSTALLED", "SET", null);

            // The check file is deleted only if it exists; this delete has no try, so a failure
            // here stops the method before the flags at the end are set.
            if (File.Exists(Globals.ftpDownloadsFilePath + Globals.ftpCheckFile))
            {
                File.Delete(Globals.ftpDownloadsFilePath + Globals.ftpCheckFile);
            }

            // DOWNLOADSFILES is cleared last, so the next cycle has to rebuild it through
            // FillGetFiles.
            dGV_Call("DOWNLOADSFILES", "CLEAR", null);

            Globals.ReadyForPackageReset = true;
            Globals.ITSoftwareProcessingDone = true;
            SetWait(false, "", "", "");
        }

    }
}
