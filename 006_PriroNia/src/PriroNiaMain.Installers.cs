using System.Net.NetworkInformation;
using System.Management;
using System.Diagnostics;
using System.Security; //SecureString
using System.Security.Principal; //WindowsIdentity
using System.Threading;
using System.Data; //DataTable
using System.Xml; //XmlDocument, XmlNode, XmlAttributeCollection, XmlElement
using System.Linq; //Linq
using System.Transactions; //TransactionScope, TransactionOptions, IsolationLevel
using System.Globalization; // CultureInfo
using System.Drawing.Imaging; //ImageFormat

namespace PriroNia
{
    public partial class PriroNiaMain : Form
    {

        #region Installers

        private void btnInstallAdaxesPasswordManager_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstallAdaxesPasswordManager_Click(object sender, EventArgs e)");

            //use downloaded install - if it exist
            //ASSUMES this app is on internal network and CAN contact the server containing the db
            //NOte this app can be running from a computer that IS on the internal network -- OR -- computer NOT on internal network - e.g. a laptop. 
            //Hence we try to increase chance of using the local install FILE then (IF NOT) download the install from the HOST down onto the affected install computer TEMP drive.
            bool isDone;
            if (File.Exists(Globals.PasswordManagerInstallmap + Globals.PasswordManagerInstalldir + Globals.PasswordManagerInstallexe) == false) //no local install EXE file
            {
                // Main page - check sFTP available timed out. keep trying. 
                sFTP_Connect.sFTPCheck();

                //check
                if (Globals.sFTPIsAvailable == true) //server available
                {
                    //Please Wait
                    SetWait(true, "DOWNLOADS", "Please wait while we download the install!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . .");

                    //Need to know downLOAD finished
                    Globals.sFTPCommandsDownload_NumberOfDownloads = Globals.sFTPCommandsDownload_NumberOfDownloads + 1;

                    //from SERVER to local file - stay in this function till file downloaded. Set to true at source folder is empty
                    sFTP_Download.sFTPDownloadFile("Head/Files/", Globals.PasswordManagerInstallmap + Globals.PasswordManagerInstalldir, Globals.PasswordManagerInstallexe);

                    int TotalMinutes = 60 * 60 * 6;
                    for (int timeOut = 0; timeOut < TotalMinutes; timeOut++) //TimeOut after 6 hours - if no work - exit loop.
                    {
                        Thread.Sleep(1000); //sleep      - one second - wait here till done. 

                        if (Globals.sFTPCommandsDownload_NumberOfDownloads <= 1) //got to 2 when first commence and  returned to 0 when files transfered
                        {
                            timeOut = TotalMinutes; //will FORCE EXIT   - to the END
                        }
                    }

                    Globals.sFTPCommandsDownload_NumberOfDownloads = Globals.sFTPCommandsDownload_NumberOfDownloads - 1;
                    Thread.Sleep(5000); //sleep       - five seconds - because sometimes the download is not done - and we can just check in a sec below. 

                    //Do Wait
                    SetWait(false, "", "", "");
                }
            }

            //create .bat file #1
            if (File.Exists(Globals.commandCentralDir + "\\" + "inst.bat") == true)
            {
                File.Delete(Globals.commandCentralDir + "\\" + "inst.bat");
            }

            using (StreamWriter SW_ = File.AppendText(Globals.commandCentralDir + "\\" + "inst.bat"))
            {
                SW_.WriteLine("@echo off"); //Means, SCREEN output COMMANDS is stopped.
                SW_.WriteLine(Globals.PasswordManagerInstallmap);
                SW_.WriteLine(Globals.PasswordManagerInstallmap.Substring(0, 2));
                SW_.WriteLine(@"cd \" + Globals.PasswordManagerInstalldir);
                SW_.WriteLine("\"" + Globals.PasswordManagerInstallexe + "\""); //Runs .exe

                //Do on done .bat to trigger next part of program. 
                SW_.WriteLine(Path.GetPathRoot(Globals.commandCentralDir).TrimEnd('\\'));
                SW_.WriteLine("cd \\"); //jump to second disk  --- so now one can cd to temp directory
                SW_.WriteLine("cd \\" + Globals.commandCentralDir.Substring(Path.GetPathRoot(Globals.commandCentralDir).Length) + "\\"); //jump to UC folder
                SW_.WriteLine("dir > done.jjc"); //DONE file created - so that the system know that the batch is complete - begin to go back.
                SW_.WriteLine("exit"); //End

            }

            //have to find the .bat and run it through command line with no quote - because this shortcut/link is in quotes already

            isDone = false; //needed to test if the creation of the cmd shortcut is done

            //need to know this setting befor calling preinstall
            if (Globals.PasswordManagerInstallRunAs.ToLower() == "admin")
            {
                isDone = true;
            }
            else
            {
                isDone = false;
            }

            LaunchInstallProcess(Globals.cmdPromptmap + Globals.cmdPromptdir + Globals.cmdPromptexe, "HeavyBid", true, "/C \"" + Globals.commandCentralDir + "\\inst.bat\"", "", isDone, false, true);

            LogInstalls("Adaxes Password Manager"); //name of application

        }
        private void iconInstallAdaxesPasswordManager_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstallAdaxesPasswordManager_Click(object sender, EventArgs e)");
            btnInstallAdaxesPasswordManager_Click(sender, e);
        }



        private void btnInstallHeavyBid_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstallHeavyBid_Click(object sender, EventArgs e)");

            //create .bat file #1
            if (File.Exists(Globals.commandCentralDir + "\\" + "inst.bat") == true)
            {
                File.Delete(Globals.commandCentralDir + "\\" + "inst.bat");
            }

            using (StreamWriter SW_ = File.AppendText(Globals.commandCentralDir + "\\" + "inst.bat"))
            {
                SW_.WriteLine("@echo off"); //Means, SCREEN output COMMANDS is stopped.
                SW_.WriteLine("net use /d m:");
                SW_.WriteLine(Globals.HeavyBidInstallmap);
                SW_.WriteLine(Globals.HeavyBidInstallmap.Substring(8, 2));

                SW_.WriteLine(@"cd \" + Globals.HeavyBidInstalldir);
                SW_.WriteLine("\"" + Globals.HeavyBidInstallexe + "\""); //Runs .exe

                //Do on done .bat to trigger next part of program. 
                SW_.WriteLine(Path.GetPathRoot(Globals.commandCentralDir).TrimEnd('\\'));
                SW_.WriteLine("cd \\"); //jump to second disk  --- so now one can cd to temp directory
                SW_.WriteLine("cd \\" + Globals.commandCentralDir.Substring(Path.GetPathRoot(Globals.commandCentralDir).Length) + "\\"); //jump to UC folder
                SW_.WriteLine("dir > done.jjc"); //DONE file created - so that the system know that the batch is complete - begin to go back.
                SW_.WriteLine("exit"); //End
            }

            //have to find the .bat and run it through command line with no quote - because this shortcut/link is in quotes already

            bool isDone = false; //needed to test if the creation of the cmd shortcut is done

            //need to know this setting befor calling preinstall
            if (Globals.HeavyBidInstallRunAs.ToLower() == "admin")
            {
                isDone = true;
            }
            else
            {
                isDone = false;
            }

            LaunchInstallProcess(Globals.cmdPromptmap + Globals.cmdPromptdir + Globals.cmdPromptexe, "HeavyBid", true, "/C \"" + Globals.commandCentralDir + "\\inst.bat\"", "", isDone, false, true);

            LogInstalls("Heavy Bid"); //name of application

        }

        private void iconInstallHeavyBid_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstallHeavyBid_Click(object sender, EventArgs e)");
            btnInstallHeavyBid_Click(sender, e);
        }



        private void btnInstallHeavyJob_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstallHeavyJob_Click(object sender, EventArgs e)");

            //create .bat file #1
            if (File.Exists(Globals.commandCentralDir + "\\" + "inst.bat") == true)
            {
                File.Delete(Globals.commandCentralDir + "\\" + "inst.bat");
            }

            using (StreamWriter SW_ = File.AppendText(Globals.commandCentralDir + "\\" + "inst.bat"))
            {
                SW_.WriteLine("@echo off"); //Means, SCREEN output COMMANDS is stopped.
                SW_.WriteLine("net use /d n:");
                SW_.WriteLine(Globals.HeavyJobInstallmap);
                SW_.WriteLine(Globals.HeavyJobInstallmap.Substring(8, 2));

                SW_.WriteLine(@"cd \" + Globals.HeavyJobInstalldir);
                SW_.WriteLine("\"" + Globals.HeavyJobInstallexe + "\""); //Runs .exe

                //Do on done .bat to trigger next part of program. 
                SW_.WriteLine(Path.GetPathRoot(Globals.commandCentralDir).TrimEnd('\\'));
                SW_.WriteLine("cd \\"); //jump to second disk  --- so now one can cd to temp directory
                SW_.WriteLine("cd \\" + Globals.commandCentralDir.Substring(Path.GetPathRoot(Globals.commandCentralDir).Length) + "\\"); //jump to UC folder
                SW_.WriteLine("dir > done.jjc"); //DONE file created - so that the system know that the batch is complete - begin to go back.
                SW_.WriteLine("exit"); //End
            }

            //have to find the .bat and run it through command line with no quote - because this shortcut/link is in quotes already

            bool isDone = false; //needed to test if the creation of the cmd shortcut is done

            //need to know this setting befor calling preinstall
            if (Globals.HeavyJobInstallRunAs.ToLower() == "admin")
            {
                isDone = true;
            }
            else
            {
                isDone = false;
            }

            LaunchInstallProcess(Globals.cmdPromptmap + Globals.cmdPromptdir + Globals.cmdPromptexe, "HeavyJob", true, "/C \"" + Globals.commandCentralDir + "\\inst.bat\"", "", isDone, false, true);

            LogInstalls("Heavy Job"); //name of application


        }

        private void iconInstallHeavyJob_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstallHeavyJob_Click(object sender, EventArgs e)");
            btnInstallHeavyJob_Click(sender, e);
        }





        private void btnInstallComputerEase_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstallComputerEase_Click(object sender, EventArgs e)");

            //create .bat file #1
            if (File.Exists(Globals.commandCentralDir + "\\" + "inst.bat") == true)
            {
                File.Delete(Globals.commandCentralDir + "\\" + "inst.bat");
            }

            using (StreamWriter SW_ = File.AppendText(Globals.commandCentralDir + "\\" + "inst.bat"))
            {
                SW_.WriteLine("@echo off"); //Means, SCREEN output COMMANDS is stopped.
                SW_.WriteLine("net use /d i:");
                SW_.WriteLine(Globals.ComputerEaseInstallmap);
                SW_.WriteLine(Globals.ComputerEaseInstallmap.Substring(8, 2));

                SW_.WriteLine(@"cd \" + Globals.ComputerEaseInstalldir);
                SW_.WriteLine("\"" + Globals.ComputerEaseInstallexe + "\""); //Runs .exe

                //Do on done .bat to trigger next part of program. 
                SW_.WriteLine(Path.GetPathRoot(Globals.commandCentralDir).TrimEnd('\\'));
                SW_.WriteLine("cd \\"); //jump to second disk  --- so now one can cd to temp directory
                SW_.WriteLine("cd \\" + Globals.commandCentralDir.Substring(Path.GetPathRoot(Globals.commandCentralDir).Length) + "\\"); //jump to UC folder
                SW_.WriteLine("dir > done.jjc"); //DONE file created - so that the system know that the batch is complete - begin to go back.
                SW_.WriteLine("exit"); //End
            }

            //have to find the .bat and run it through command line with no quote - because this shortcut/link is in quotes already

            bool isDone = false; //needed to test if the creation of the cmd shortcut is done

            //need to know this setting befor calling preinstall
            if (Globals.ComputerEaseInstallRunAs.ToLower() == "admin")
            {
                isDone = true;
            }
            else
            {
                isDone = false;
            }



            LaunchInstallProcess(Globals.cmdPromptmap + Globals.cmdPromptdir + Globals.cmdPromptexe, "ComputerEase", true, "/C \"" + Globals.commandCentralDir + "\\inst.bat\"", "", isDone, false, true);

            LogInstalls("ComputerEase"); //name of application

            CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "ComputerEase", "C:\\LocalComputerEase\\mainmenu.exe", "", "cmpy=1", "C:\\LocalComputerEase", "ComputerEase");

        }

        private void iconInstallComputerEase_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstallComputerEase_Click(object sender, EventArgs e)");
            btnInstallComputerEase_Click(sender, e);
        }





        private void btnBitDefender_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnBitDefender_Click(object sender, EventArgs e)");

            //use downloaded install - if it exist
            //ASSUMES this app is on internal network and CAN contact the server containing the db
            //NOte this app can be running from a computer that IS on the internal network -- OR -- computer NOT on internal network - e.g. a laptop. 
            //Hence we try to increase chance of using the local install FILE then (IF NOT) download the install from the HOST down onto the affected install computer TEMP drive.
            if (File.Exists(Globals.BitDefenderInstallmap + Globals.BitDefenderInstalldir + Globals.BitDefenderInstallexe) == false) //no local install EXE file
            {
                // Main page - check sFTP available timed out. keep trying. 
                sFTP_Connect.sFTPCheck();

                //check
                if (Globals.sFTPIsAvailable == true) //server available
                {
                    //Please Wait
                    SetWait(true, "DOWNLOADS", "Please wait while we download the install!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . .");

                    //Need to know downLOAD finished
                    Globals.sFTPCommandsDownload_NumberOfDownloads = Globals.sFTPCommandsDownload_NumberOfDownloads + 1;

                    //from SERVER to download file - stay in this function till file downloaded. Set to true at source folder is empty
                    sFTP_Download.sFTPDownloadFile("Head/Files/", Globals.BitDefenderInstallmap + Globals.BitDefenderInstalldir, Globals.BitDefenderInstallexe);

                    int TotalMinutes = 60 * 60 * 6;
                    for (int timeOut = 0; timeOut < TotalMinutes; timeOut++) //TimeOut after 6 hours - if no work - exit loop.
                    {
                        Thread.Sleep(1000); //sleep      - one second - wait here till done. 

                        if (Globals.sFTPCommandsDownload_NumberOfDownloads <= 1) //got to 2 when first commence and  returned to 0 when files transfered
                        {
                            timeOut = TotalMinutes; //will FORCE EXIT   - to the END
                        }
                    }


                    Globals.sFTPCommandsDownload_NumberOfDownloads = Globals.sFTPCommandsDownload_NumberOfDownloads - 1;
                    Thread.Sleep(5000); //sleep       - five seconds - because sometimes the download is not done - and we can just check in a sec below. 

                    //Do Wait
                    SetWait(false, "", "", "");
                }
            }

            LaunchInstallProcess(Globals.BitDefenderInstallmap + Globals.BitDefenderInstalldir + Globals.BitDefenderInstallexe, "TorriTia Backup", true, "", "", true, false, false);

            LogInstalls("BitDefender"); //name of application



        }

        private void iconBitDefender_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconBitDefender_Click(object sender, EventArgs e)");
            btnBitDefender_Click(sender, e);
        }




        private void btnGoogleChrome_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnGoogleChrome_Click(object sender, EventArgs e)");

            //use downloaded install - if it exist
            //ASSUMES this app is on internal network and CAN contact the server containing the db
            //NOte this app can be running from a computer that IS on the internal network -- OR -- computer NOT on internal network - e.g. a laptop. 
            //Hence we try to increase chance of using the local install FILE then (IF NOT) download the install from the HOST down onto the affected install computer TEMP drive.
            if (File.Exists(Globals.GoogleChromemap + Globals.GoogleChromedir + Globals.GoogleChromeexe) == false) //no local install EXE file
            {
                // Main page - check sFTP available timed out. keep trying. 
                sFTP_Connect.sFTPCheck();

                //check
                if (Globals.sFTPIsAvailable == true) //server available
                {
                    //Please Wait
                    SetWait(true, "DOWNLOADS", "Please wait while we download the install!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . .");

                    //Need to know downLOAD finished
                    Globals.sFTPCommandsDownload_NumberOfDownloads = Globals.sFTPCommandsDownload_NumberOfDownloads + 1;

                    //from SERVER to local file - stay in this function till file downloaded. Set to true at source folder is empty
                    sFTP_Download.sFTPDownloadFile("Head/Files/", Globals.GoogleChromemap + Globals.GoogleChromedir, Globals.GoogleChromeexe);

                    int TotalMinutes = 60 * 60 * 6;
                    for (int timeOut = 0; timeOut < TotalMinutes; timeOut++) //TimeOut after 6 hours - if no work - exit loop.
                    {
                        Thread.Sleep(1000); //sleep      - one second - wait here till done. 

                        if (Globals.sFTPCommandsDownload_NumberOfDownloads <= 1) //got to 2 when first commence and  returned to 0 when files transfered
                        {
                            timeOut = TotalMinutes; //will FORCE EXIT   - to the END
                        }
                    }


                    Globals.sFTPCommandsDownload_NumberOfDownloads = Globals.sFTPCommandsDownload_NumberOfDownloads - 1;
                    Thread.Sleep(5000); //sleep       - five seconds - because sometimes the download is not done - and we can just check in a sec below. 

                    //Do Wait
                    SetWait(false, "", "", "");
                }
            }

            LaunchInstallProcess(Globals.GoogleChromemap + Globals.GoogleChromedir + Globals.GoogleChromeexe, "TorriTia Backup", true, "", "", true, false, false);

            LogInstalls("TorriTia Backup"); //name of application



        }

        private void iconGoogleChrome_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconGoogleChrome_Click(object sender, EventArgs e)");
            btnGoogleChrome_Click(sender, e);
        }







        private void btnInstall4_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstall4_Click(object sender, EventArgs e)");

            LaunchInstallProcess("C:\\XXXX.exe", "XXXX", true, "", "", true, false, false);

            LogInstalls("");

        }

        private void iconInstall4_Click(object sender, EventArgs e)
        {
            btnInstall4_Click(sender, e);
        }





        private void btnInstall5_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnInstall5_Click(object sender, EventArgs e)");

            LaunchInstallProcess("C:\\XXXX.exe", "XXXX", true, "", "", true, false, false);

            LogInstalls("");

        }

        private void iconInstall5_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("iconInstall5_Click(object sender, EventArgs e)");
            btnInstall5_Click(sender, e);
        }

        #endregion


        #region Install File


        private void btnRunAsSelectFile_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnRunAsSelectFile_Click(object sender, EventArgs e)");

            lblFTPResults.Visible = false;

            //browse
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = @"C:\";
            ofd.Filter = "EXE files (*.exe)|*.exe|MSI files (*.msi)|*.msi|BAT files (*.bat)|*.bat|ALL files (*.*)|*.*";
            ofd.FilterIndex = 0;
            ofd.ShowDialog();

            //show
            lblRunAsFile.Text = ofd.FileName;

            //allow options
            radRunAsAdminLocal.Enabled = true;
            radRunAsAdminNetwork.Enabled = true;
            radRunAsOther.Enabled = true;
        }

        private void radRunAsAdminLocal_CheckedChanged(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("radRunAsAdminLocal_CheckedChanged(object sender, EventArgs e)");
            txtRunAsUser.Text = Environment.MachineName + "\\Admin";

            txtRunAsPW.Visible = true;
            txtRunAsPW.Focus();

            txtRunAsUser.Enabled = true;
            txtRunAsPW.Enabled = true;
            btnRunAsRun.Enabled = true;
        }

        private void radRunAsAdminNetwork_CheckedChanged(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("radRunAsAdminNetwork_CheckedChanged(object sender, EventArgs e)");
            txtRunAsUser.Text = "Corpdomain\\Administrator";

            txtRunAsPW.Visible = true;
            txtRunAsPW.Focus();

            txtRunAsUser.Enabled = true;
            txtRunAsPW.Enabled = true;
            btnRunAsRun.Enabled = true;
        }

        private void radRunAsOther_CheckedChanged(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("radRunAsOther_CheckedChanged(object sender, EventArgs e)");
            txtRunAsUser.Text = "Corpdomain\\";

            txtRunAsPW.Visible = true;
            txtRunAsUser.Focus();

            txtRunAsUser.Enabled = true;
            txtRunAsPW.Enabled = true;
            btnRunAsRun.Enabled = true;
        }

        private void btnRunAsRun_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnRunAsRun_Click(object sender, EventArgs e)");
            string localDomain = string.Empty;
            string localUser = string.Empty;


            //Parse if needed
            if (txtRunAsUser.Text.Contains(@"\"))
            {
                string[] tokensA = txtRunAsUser.Text.Split(@"\");
                localDomain = tokensA[0];
                localUser = tokensA[1];
            }
            else
            {
                localUser = txtRunAsUser.Text;
            }

            //Prep
            Process process = new Process();
            SecureString secureString = new SecureString();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.FileName = lblRunAsFile.Text;
            process.StartInfo.Arguments = "";
            process.StartInfo.Domain = localDomain;
            process.StartInfo.UserName = localUser;

            //Securestring
            string x = txtRunAsPW.Text;

            for (int i = 0; i < x.Length; i++)
            {
                secureString.AppendChar(x[i]);
            }

            x = ""; //clear the "clear" PW out of the variable before other related actions are taken. WAY safer.        
            txtRunAsPW.Text = string.Empty;

            process.StartInfo.Password = secureString;


            //Run
            try
            {
                WindowsLogon.Logon.Start(process);
                LogInstalls(lblRunAsFile.Text.Substring(3).Replace(@"\", "__SD__") + "____ D_" + localDomain + " U_" + localUser + " ___ "); //Indication that the Install was run.
            }
            catch
            {
                pnlAppInstallErrorMessage.Visible = true;
                lblAppInstallErrorMessage.Text = "The USER or PASSWORD entered is not correct." + Environment.NewLine + Environment.NewLine + "Please try again!";
                return;
            }



            //Reset UI
            lblRunAsFile.Text = string.Empty;

            radRunAsAdminLocal.Enabled = true;
            radRunAsAdminNetwork.Enabled = true;
            radRunAsOther.Enabled = true;
            txtRunAsUser.Enabled = true;
            txtRunAsPW.Enabled = true;
            btnRunAsRun.Enabled = true;

        }

        private void LogInstalls(string Install)
        {
            GlobalBugTracer.LogPoint("LogInstalls(string Install)");

            //MANUAL   - because this part is NOT done using MapTransfer -
            string LogFileName = SystemInformation.ComputerName + "_" + WindowsIdentity.GetCurrent().Name + "____" + Install + DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss") + ".log";
            LogFileName = LogFileName.Replace(@"\", "-"); //for shares
            LogFileName = Globals.commandCentralDir + "\\Logs\\" + "INSTALL_LOG_" + LogFileName;

            using (StreamWriter SW_SUCCESS = File.AppendText(LogFileName))
            {
                SW_SUCCESS.WriteLine(DateTime.Now.ToString("yyyy-MM-dd__HH_mm_ss") + "___" + Install); //editted for listview
            }

            //NOW upload log file  -   // upLOAD   to - /Installs/Manual

            SetWait(true, "UPLOADS", "Please wait while we process your request!", "Uploading File(s) Now! . . . . . . . . . . . . . . . . . . .");
            Globals.sFTPUpload_NumberOfUploads = Globals.sFTPUpload_NumberOfUploads + 1; //cue
            try
            {
                sFTP_Upload.sFTPFileUploadFile(Path.GetDirectoryName(LogFileName) + @"\", "Head/LogUploads/Installs/Manual/", Path.GetFileName(LogFileName), Path.GetFileName(LogFileName)); //move files to server
            }
            catch
            {
                //do nothing
            }
            int TotalMinutes = 60 * 60 * 6;
            for (int timeOut = 0; timeOut < TotalMinutes; timeOut++) //TimeOut after 6 hours - if no work - exit loop.
            {
                Thread.Sleep(1000); //sleep      - one second - wait here till done. 

                if (Globals.sFTPUpload_NumberOfUploads <= 1) //got to 2 when first commence and  returned to 0 when files transfered
                {
                    timeOut = TotalMinutes; //will FORCE EXIT   - to the END
                }
            }


            Globals.sFTPUpload_NumberOfUploads = Globals.sFTPUpload_NumberOfUploads - 1;

            SetWait(false, "", "", "");


        }

        private void btnAppInstallErrorOK_Click(object sender, EventArgs e)
        {
            GlobalBugTracer.LogPoint("btnAppInstallErrorOK_Click(object sender, EventArgs e)");

            pnlAppInstallErrorMessage.Visible = false;
            lblAppInstallErrorMessage.Text = string.Empty;
        }

        #endregion



        private void btnGetInstallInfo_Click(object sender, EventArgs e) //IT-Software
        {
            GlobalBugTracer.LogPoint("btnGetInstallInfo_Click(object sender, EventArgs e)");
            GetInstallInfo();

            btnRunAll_ITSoftware.Enabled = false;
            int TotalMinutes = 60 * 60 * 6;
            for (int timeOut = 0; timeOut < TotalMinutes; timeOut++) //TimeOut after 6 hours - if no work - exit loop.
            {
                Thread.Sleep(1000); //sleep      - one second - wait here till done. 

                if (Globals.ReadyForDownloadsInfo == true)
                {
                    timeOut = TotalMinutes; //will FORCE EXIT   - to the END
                }
            }

            btnGetInstallDownloads.Enabled = true;
        }

        private void GetInstallInfo() //IT-Software
        {

            GlobalBugTracer.LogPoint("GetInstallInfo()");

            SetWait(true, "ITSOFTWARE", "Please wait while we process IT-Software!!!", "Processing File(s) Now! . . . . . . . . . . . . . . . . . . .");

            dGV_Call("DOWNLOADS", "CLEAR", null);
            dGV_Call("INSTALLED", "CLEAR", null);
            dGV_Call("DOWNLOADSFILES", "CLEAR", null);

            //Now add to dataGridView
            GetPackagesRan();
            GetPackages();
            UpdateInstalled(); //compare installed with downloads - remove installed from downloads list, while leaving installed list alone. 

            dGV_Call("DOWNLOADS", "SET", null);
            dGV_Call("INSTALLED", "SET", null);

            SetWait(false, "", "", "");
        }

        #region Package Lists - installed and download 

        //Lists -
        //Local saved file of packages installed. - dataGridViewInstalled   -    add to this everytime a package is run.
        //Download area files to install from

        private void GetPackagesRan()
        {
            GlobalBugTracer.LogPoint("GetPackagesRan()");

            //Clear with beginning of process.
            if (dataGridViewInstalled.Rows.Count != 0)
            {
                dGV_Call("INSTALLED", "REMOVE", null);
                dGV_Call("INSTALLED", "CLEAR", null);
            }

            if (dataGridViewInstalled.Rows.Count == 0)
            {
                dGV_Call("INSTALLED", "CREATE", null);
            }

            if (File.Exists(Globals.commandCentralDir + @"\ini\" + Globals.packagesRan)) //this list contains YES or NO and PackageName
            {
                string[] ranPackageRead = File.ReadAllLines(Globals.commandCentralDir + @"\ini\" + Globals.packagesRan); //files in dir

                string[] words;
                for (int i = 0; i < ranPackageRead.Length; i++)
                {
                    words = ranPackageRead[i].ToString().Split(',');

                    //this step allows the blank line between rows to remain in place but not cause an index error in the application.
                    string[] words2 = new string[words.Length]; //strip the spaces out of the files as the SPLIT creates a real mess of them.
                    for (int x = 0; x < words.Length; x++)
                    {
                        words2[x] = words[x].Trim();
                    }

                    if (words2[0].ToString() != string.Empty) //skip blank lines
                    {
                        string[] splitRead = ranPackageRead[i].ToString().Split(","); //one option (multiple columns version)

                        //Add Columns and rows
                        //RETURNS = FOLDER + PackageName + VolumeLetter + ComputerName combined as one string  RETURNS 
                        dGV_Call("INSTALLED", "ADD", splitRead);
                    }
                }
            }
            dGV_Call("INSTALLED", "SET", null); //hides the last row that the API adds on the row 'create'.
        }

        private void GetPackages()
        {
            //Refresh the list
            GlobalBugTracer.LogPoint("GetPackages()");

            //Add Columns and rows
            dGV_Call("DOWNLOADS", "CLEAR", null);

            //Get local listing file
            try //anything in here fails.  like file at the time is locked, unavailable PC, etc
                {

                //CREATE directory if it doesnt exist
                try //anything in here fails.  like file at the time is locked, unavailable PC, etc
                    {

                    if (Directory.Exists(Globals.ftpDownloadsFilePath) == false)
                    {
                        Directory.CreateDirectory(Globals.ftpDownloadsFilePath);
                    }

                    if (File.Exists(Globals.ftpDownloadsFilePath + Globals.ftpCheckFile) == true)
                    {
                        File.Delete(Globals.ftpDownloadsFilePath + Globals.ftpCheckFile);
                    }

                } //file could have been locked - log and just do the next step.
                catch (Exception er)
                {
                    GlobalLogError.LogTheError("", er, true);
                }
                Thread.Sleep(3000); //sleep
            } //file could have been locked - log and just do the next step.
            catch (Exception er)
            {
                GlobalLogError.LogTheError("", er, true);
            }

            try
            {
                sFTP_Connect.sFTPCheck();

                //check
                if (Globals.sFTPIsAvailable == true)
                {
                    GetFileFromServer("Head/", Globals.ftpDownloadsFilePath, Globals.ftpCheckFile, true, false); //USE
                }
                else
                {
                    GetFileFromServer("Head/", Globals.ftpDownloadsFilePath, Globals.ftpCheckFile, false, false);
                }

            }
            catch (Exception er)
            {
                GlobalLogError.LogTheError("", er, true);
            }
        }

        #endregion
    }
}
