/*
 * This partial Preferences form code keeps the top-bar controls pinned to the right edge when the
 * form resizes. It opens the schedule-management window, centred over the window titled
 * Util.ProductName when that window is found. It also opens the home web page and decides from
 * user-profile INI values whether the app login is active and how the upgrade controls appear.
 * CheckforAppLogin and IsShowUpgrade both read the user name from the common INI first, then look
 * in that user's own folder. IsShowUpgrade returns a flag and also changes the visibility, enabled
 * state and position of btnUpgrade, mnuQuotaUpgrade and lblChangePswd.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Win32;
using IDComponent;
using IDComponent.Utility;
using UserControls;
using IDComponent.AppResource ;
using Sync;

using System.Xml.XPath;
using System.Net.Security;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        #region CONSTRUCTOR & RESIZE
        private void Preferences_Resize(object sender, EventArgs e)
        {
            //When screen is resized/ reopened the top region of the screen should still look the same.
            this.pnl_TopRight.Left = this.Width - 81;
            // Each control keeps a fixed distance from the right edge: on a 900-px-wide form,
            // pnl_TopRight lands at 819, btnUpgrade at 770 and pictHelp at 858.
            this.btnUpgrade.Left = this.Width - 130;
            this.pictHelp.Left = this.Width - 42;

            // lblChangePswd ends 10 px left of its visible right-hand neighbour. With btnUpgrade
            // at 770 and a 100-px label, Left becomes 660; with the button hidden, the label is
            // placed against pictHelp instead.
            if (this.btnUpgrade.Visible == true)
            {
                this.lblChangePswd.Left = this.btnUpgrade.Left - lblChangePswd.Width - 10;
            }
            else
            {
                this.lblChangePswd.Left = this.pictHelp.Left - lblChangePswd.Width - 10;
            }

            this.lblAppUsername.Left = this.Width - 361;

            // The separator sits 32 px left of the user-name label, so both move together as the
            // width changes.
            this.pic_TopSeparator.Left = this.Width - 361 - 32;
        }
        #endregion

        #region MENU BAR EVENTS
        private void mnuManageAllSchJob_Click(object sender, EventArgs e)
        {
            // The rectangle is filled by GetWindowRect and is used only to centre the schedule
            // form.
            UtilDeclare.RECT rct = new UtilDeclare.RECT();

            try
            {
                // When frm_ManageSch is null nothing is shown, but bFromMainUI is still cleared
                // below.
                if (frm_ManageSch != null)
                {
                    UserControls.Utility.LocalizationUtility.RenderControls(frm_ManageSch);

                    // The list view is emptied before ReadSchData reloads it, so entries are not
                    // added twice.
                    frm_ManageSch.ManageSch.Sch_list_lv.Items.Clear();
                    frm_ManageSch.ManageSch.ReadSchData(false, true);

                    if (bFromMainUI)
                    {
                        // The window is looked up by its title text, and a result of 0 means no
                        // window matched.
                        int frmHandle = (int)FindWindow(null, Util.ProductName);

                        if (frmHandle != 0)
                        {
                            HandleRef hwnd = new HandleRef(this, (IntPtr)frmHandle);
                            frm_ManageSch.StartPosition = FormStartPosition.CenterParent;
                            try
                            {
                                if (UtilDeclare.GetWindowRect(hwnd, ref rct))
                                {
                                    int w = rct.Right - rct.Left;
                                    int h = rct.Bottom - rct.Top;
                                    // The form is centred on the found window. For example, Left
                                    // 100, Right 900 and a 400-px-wide form give w = 800 and x =
                                    // 100 + 400 - 200 = 300; y is worked out the same way.
                                    frm_ManageSch.Location = new Point(rct.Left + w / 2 - (frm_ManageSch.Width / 2), rct.Top + h / 2 - (frm_ManageSch.Height / 2));
                                }

                                // The found handle is wrapped so it can be passed as the owner,
                                // and the form opens modeless and owned by that window.
                                frm_ManageSch.Show(new WindowWrapper((IntPtr)frmHandle));
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // With no matching window, the form opens modally, and this call
                            // blocks until it closes.
                            frm_ManageSch.ShowDialog();
                        }
                    }
                    else
                    {
                        frm_ManageSch.Show();
                    }

                    // After showing, the form is raised, its selected record is set up, and it is
                    // then forced to the foreground.
                    frm_ManageSch.BringToFront();
                    frm_ManageSch.IntializeSelectedRecord();
                    SetForegroundWindow((int)frm_ManageSch.Handle);
                }

                // The flag is reset so the next open uses a plain Show unless a caller sets it
                // again.
                bFromMainUI = false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("mnuScheduler_Click: " + ex.Message);
            }
        }

        private void mnuLaunchBriveDor_Click(object sender, EventArgs e)
        {
            LaunchBriveDor();
        }

        private void mnuBriveDorWebsite_Click(object sender, EventArgs e)
        {
            try
            {
                bool bAppLogin = CheckforAppLogin();

                if (bAppLogin)
                {
                    // When logged in, the home page opens through CallBriveDorWebLinks with the
                    // user name. Otherwise the HomeLink resource is formatted with the current
                    // language code and opened, but only if the resource is non-empty.
                    CallBriveDorWebLinks("home", sUserName);
                }
                else
                {
                    if (ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                    {
                        IDComponent.Utility.Util.OpenLink(string.Format(ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                    }
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("mnuBriveDorWebsite_Click: " + Ex.Message);
            }
        }

        public bool CheckforAppLogin()
        {
            string strStatusKey = "";
            string strAppLoginStatus = "";
            string strUserName = "";
            string strpassword = "";

            try
            {
                // The password is read from a .txt file named after the trimmed user name, inside
                // that user's folder, and is then decrypted.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);

                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref strpassword);
                strpassword = Util.DecryptPwd(strpassword);

                // If either the user name or the decrypted password is empty, the user counts as
                // not logged in.
                if (strUserName == "" || strpassword == "")
                {
                    return false;
                }

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "StatusKey", ref strStatusKey);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Loggedin", ref strAppLoginStatus);

                // StatusKey "1" means logged in. If neither key is "1", the result is false. If
                // only Loggedin is "1", the result is true only while the GUI executable is
                // running. Any exception gives false.
                if (strStatusKey == "1") // Check Logined from BriveDor or Not from BriveDor.ini
                {
                    return true;
                }
                else if (strStatusKey != "1" && strAppLoginStatus != "1")
                {
                    return false;
                }
                else if (strStatusKey != "1" && strAppLoginStatus == "1" && !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))
                {
                    return false;
                }

                return true;
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("CheckforAppLogin: " + Ex.Message);
                return false;
            }
        }

        private bool IsShowUpgrade()
        {
            string User_Name = "";
            string sAccountPlan = "";
            string sPrivateCloud = "";
            string sQuotaText = "";
            string sServerQuotaBytes = "";
            string subacc = "";
            string accountype = "";

            double cnf_id = 0, BalanceBeforeAddValue = 0;

            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref User_Name);

                // With no stored user name, the method returns true and leaves every control
                // unchanged.
                if (string.IsNullOrEmpty(User_Name))
                {
                    return true;
                }
                else
                {
                    User_Name = User_Name.Trim();
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + User_Name + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref subacc);
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + User_Name + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accountype);

                    // A sub-account or ACCTYPE "ibwin" hides the upgrade menu items and button.
                    // The label is moved so its right edge meets the hidden button's right edge,
                    // and the method returns false.
                    if (subacc.Trim().ToLowerInvariant() == "true" || accountype.Trim().ToLowerInvariant() == "ibwin")
                    {
                        mnuQuotaUpgrade.Visible = false;
                        mnuReferral.Visible = false;
                        toolStripMenuItem5.Visible = false;
                        this.btnUpgrade.Hide();
                        this.lblChangePswd.Left = this.btnUpgrade.Right - this.lblChangePswd.Width;

                        return false;
                    }

                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + User_Name + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref sAccountPlan);
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + User_Name + "\\", IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref sQuotaText);
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + User_Name + "\\", IBWINSERVERINI, ELMERAIDRIVE, "TQUOTA", ref sServerQuotaBytes);
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + User_Name + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref sPrivateCloud);

                    // Empty values become "0" so Convert.ToInt64 can parse them. Non-numeric text
                    // still throws, which the catch turns into a return of true.
                    if (sQuotaText == "")
                    {
                        sQuotaText = "0";
                    }

                    if (sServerQuotaBytes == "")
                    {
                        sServerQuotaBytes = "0";
                    }

                    // cnf_id holds USPACEBYTES and BalanceBeforeAddValue holds TQUOTA; both hold
                    // whole numbers widened to double.
                    cnf_id = Convert.ToInt64(sQuotaText);
                    BalanceBeforeAddValue = Convert.ToInt64(sServerQuotaBytes);

                    // Show Upgrade on Right click menu for Business & private cloud plan
                    if (sAccountPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant() || sPrivateCloud.ToUpper() == "PRIVATECLOUD")
                    {
                        this.lblChangePswd.Left = this.btnUpgrade.Left - this.lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Visible = true;
                        mnuQuotaUpgrade.Enabled = true;
                        this.btnUpgrade.Enabled = true;
                        this.btnUpgrade.Visible = true;
                        return false;
                    }

                    if (sAccountPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || sAccountPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
                    {
                        // Personal or Paid plans with TQUOTA above USPACEBYTES, for example 5000
                        // against 2000, show the upgrade controls and return false.
                        if (BalanceBeforeAddValue > cnf_id)
                        {
                            this.lblChangePswd.Left = this.btnUpgrade.Left - this.lblChangePswd.Width - 10;
                            mnuQuotaUpgrade.Enabled = true;
                            mnuQuotaUpgrade.Visible = true;
                            this.btnUpgrade.Enabled = true;
                            this.btnUpgrade.Visible = true;
                            return false;
                        }
                    }

                    // Paid plans that reach this point have TQUOTA at or below USPACEBYTES. These
                    // and Unpaid plans show the controls and return true. Any other case, such as
                    // Personal with TQUOTA 2000 and USPACEBYTES 5000, falls through to the final
                    // return true without touching the controls.
                    if (sAccountPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant() && BalanceBeforeAddValue <= cnf_id)
                    {
                        this.lblChangePswd.Left = this.btnUpgrade.Left - this.lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Enabled = true;
                        mnuQuotaUpgrade.Visible = true;
                        this.btnUpgrade.Enabled = true;
                        this.btnUpgrade.Visible = true;
                        return true;
                    }
                    else if (sAccountPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant())
                    {
                        this.lblChangePswd.Left = this.btnUpgrade.Left - this.lblChangePswd.Width - 10;
                        mnuQuotaUpgrade.Enabled = true;
                        mnuQuotaUpgrade.Visible = true;
                        this.btnUpgrade.Enabled = true;
                        this.btnUpgrade.Visible = true;
                        return true;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private string GetSchedulejobStatus()
        {
            try
            {
                // The localized "all schedulers disabled" message is returned only when the
                // DisableAllSchdulers entry equals "1". A missing key, any other value or an error
                // all give an empty string.
                if (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1")
                {
                    return UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_DISABLEDALLSCHJOBS");
                }
                return "";
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in GetSchedulejobStatus, Reason: " + Ex.ToString());
                return "";
            }
        }
        #endregion

    }
}
