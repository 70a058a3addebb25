/*
 * Builds the pop-up shown after a scheduled run. Through objUtil it reads the last scheduled set
 * name, the stored "ErrMsg" code and, for drive and device codes, the portable drive entries from
 * the user profile, then fills frmNotify with a user name, an optional message and a panel layout.
 * Control splits first on whether all four counters are zero and then on the stored code, and each
 * arm calls SetErrorMessage before InitialPanelSettings. Codes that are unknown or missing fall
 * back to a quota check, which for cloud sets replaces the plain summary with an aborted message.
 * ErrMsg is profile state that other code writes; this code writes it back empty once used, shows
 * frmNotifyBackupStatus, and only traces any exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web;
using IDComponent.Utility;
using Sync;
using System.Web.Compilation;
using System.Web.Services;
using UserControls.Utility;
using UserControls;
using System.Windows.Forms;
using System.Net.Sockets;
namespace BackupTray
{
    public partial class Preferences : System.Windows.Forms.Form
    {
        /// <summary>
        /// Chooses the text and panel style of the post-run pop-up from the counters and from the
        /// "ErrMsg" profile value, then clears that value. The flag passed as bQuotaExceededMessage
        /// is a by-value copy, and every path below sets it before it is used. So the caller's
        /// value never reaches InitialPanelSettings and never comes back out.
        /// </summary>
        private void ShowBackupNotificationScreen(ref DesktopNotify frmNotify, string strUserName, long nTotCnt, long nTotSyncCnt,
                                                     long nTotErrCnt, long nTotBkdCnt, string strNextTransferTime, string OpType, bool bQuotaExceededMessage)
        {
            // Every step runs inside this single try block: the profile reads, the message
            // building and the final Show. A failure at any point skips all later steps, and the
            // caller never sees the exception, so callers cannot tell from the return whether a
            // pop-up appeared.
            try
            {
                // "0" is treated the same as a missing user name, so nothing is shown and ErrMsg
                // is left untouched.
                if (string.IsNullOrEmpty(strUserName) || strUserName == "0")
                {
                    // This return comes before any profile read or frmNotify call. A blank or "0"
                    // name therefore costs no file access and leaves the pop-up's user name,
                    // message and layout exactly as they were before the call.
                    return;
                }
                
                // Starts as string.Empty so the suffix test below has a string to lower-case. If
                // the profile read stores null instead, ToLowerInvariant throws and control goes
                // to the catch before anything is shown.
                string strFileName = string.Empty;
                // Defaults to the cloud case. It turns true only through the test below. It then
                // chooses between the MSG_LOG_OPTYPE_16 and MSG_LOG_OPTYPE_1 wording, and it
                // blocks the quota-exceeded message for local sets.
                bool IsLocal = false;
                // Reads the name of the last scheduled backup set. Local and cloud sets take
                // different operation-type wording and a different quota check.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strFileName);
                // A set counts as local either by its recorded type or by a name ending in
                // "[local]". The name test ignores case because of ToLowerInvariant. An empty name
                // just fails the suffix test.
                if (objUtil.GetBackupsetType(strFileName, strUserName.Trim()) == BackupSetType.Local || strFileName.ToLowerInvariant().EndsWith("[local]"))
                {
                    // GetBackupsetType is called first, and when it returns Local the name test is
                    // skipped by the short-circuit. For example, a set named "Docs [Local]" is
                    // lowered to "docs [local]". That ends with "[local]", so IsLocal is true
                    // whatever type GetBackupsetType reports for it.
                    IsLocal = true;
                }
                // Set before any branch runs, so the name reaches the pop-up on every path that
                // passes the name check, even when a later step throws and nothing is shown.
                frmNotify.SetUserName(strUserName);
                
                // When all four counters are zero, nothing was processed. The codes handled here
                // explain why the run did not start. The other branch handles codes that can
                // follow a run that did process items, such as UNEXPECTEDERR.
                if (nTotCnt == 0 && nTotSyncCnt == 0 && nTotErrCnt == 0 && nTotBkdCnt == 0)
                {
                    // Each count branch declares and reads its own copy. The two branches exclude
                    // each other, so ErrMsg is read exactly once per call. If the read stores
                    // nothing, the empty default sends control to the no-code path.
                    string strErrMsg = "";
                    // The counters are tested before the code is read, because a code's handling
                    // depends on the branch. UNEXPECTEDERR is matched only when items were
                    // counted. LOCALPERMISSIONDENIED, the drive and device codes, MOBILEONLY and
                    // the no-data codes are matched only when nothing was.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrMsg);
                    // The test is against the empty string. Any non-empty value enters the long
                    // if-else chain, and every arm of that chain, including the final else,
                    // reaches the clearing write placed after it.
                    if (strErrMsg != "")
                    {
                        // The stored code is upper-cased before comparing, so a code written in
                        // any case matches the branch.
                        if (strErrMsg.ToUpper() == "NOBACUPSETDATA")
                        {
                            // The set type only chooses which operation name is merged into
                            // MSG_BKP_ERR_NO_FILES. The panel settings that follow are the same
                            // for local and cloud sets.
                            if (IsLocal)
                            {
                                // MSG_LOG_OPTYPE_16 supplies the operation name for local sets and
                                // MSG_LOG_OPTYPE_1 for cloud sets. Util.GetMsg merges that name
                                // into the localized template.
                                frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKP_ERR_NO_FILES"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                            }
                            else
                            {
                                // The cloud arm uses the same template with the MSG_LOG_OPTYPE_1
                                // name. A set whose name could not be read also lands here, unless
                                // GetBackupsetType reports it as Local.
                                frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKP_ERR_NO_FILES"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            }
                            // The upgrade offer follows IsShowUpgrade for the user. The same
                            // pattern repeats in most branches below.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                // These two assignments together amount to bQuotaExceededMessage =
                                // IsShowUpgrade(strUserName, false). Changing the upgrade rule
                                // means editing every copy of this pattern in both count branches.
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                // For example, when IsShowUpgrade returns true, the seventh
                                // argument of the InitialPanelSettings call below is true. When it
                                // returns false, that argument is false.
                                bQuotaExceededMessage = true;
                            }
                            // "errornotification" selects the error layout. The last argument
                            // stays false for these codes and is true for the service, device and
                            // quota cases further down.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "NORESTORESETDATA")
                        {
                            // Restore-side codes use a restore message that needs no
                            // operation-type text, so local and cloud sets get the same wording.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_RST_ERR_NO_FILES"));
                            // The upgrade test is the same as for the backup codes. Whether the
                            // code concerns a restore has no effect on the flag.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // Both no-data codes use the error layout with false as the last
                            // argument, so the only visible difference between them is the message
                            // text.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH" || strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                        {
                            // Codes with the _RST suffix belong to restore runs. The plain code
                            // belongs to backup runs and gets the local or cloud operation name.
                            if (strErrMsg.ToUpper() == "PVTKEYMISMATCH")
                            {
                                // For the plain code the set type still matters. For example, a
                                // local set gets the PVTENC_FAIL backup template filled with the
                                // MSG_LOG_OPTYPE_16 text.
                                if (IsLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                            {
                                // The restore arm ignores IsLocal. The restore message is used as
                                // it stands, with no GetMsg merge.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_PVTENC_FAIL"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // Whichever of the two arms ran, the same error layout follows. Only
                            // the message set just before differs.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "OPRCANCEL" || strErrMsg.ToUpper() == "OPRCANCEL_RST")
                        {
                            // The outer test accepted both codes, so this inner test tells them
                            // apart. Both sides are upper-cased, so a stored "oprcancel_rst" fails
                            // this test and lands in the restore arm.
                            if (strErrMsg.ToUpper() == "OPRCANCEL")
                            {
                                if (IsLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "OPRCANCEL_RST")
                            {
                                // The restore cancel text comes straight from resources, with no
                                // operation name inserted.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_OP_CANCEL"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "UNAMEPSWMISMATCH" || strErrMsg.ToUpper() == "UNAMEPSWMISMATCH_RST")
                        {
                            // The stored value is upper-cased before the compare, so
                            // "UnamePswMismatch" reaches this backup arm in the zero-count branch.
                            // Its wording then depends on IsLocal.
                            if (strErrMsg.ToUpper() == "UNAMEPSWMISMATCH")
                            {
                                if (IsLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "UNAMEPSWMISMATCH_RST")
                            {
                                // The credential mismatch on restore gets a fixed restore message.
                                // IsLocal is not consulted.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_UIDPWD_MISMATCH"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // The credential codes end with the same panel call as the other
                            // backup and restore codes: error layout, upgrade flag from
                            // IsShowUpgrade, and false last.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_CANCEL")
                        {
                            // OpType is lower-cased into the {0} slot of the template. A null
                            // OpType throws here and ends in the catch below.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_CANC"), OpType.ToLowerInvariant()));
                            // A cancelled account never gets the upgrade offer, whatever
                            // IsShowUpgrade would return. The same holds for LOGINFAILED_EXPIRE.
                            bQuotaExceededMessage = false;
                            // The flag reaching the panel here is always false, because the
                            // assignment above has no condition. IsShowUpgrade is never called for
                            // this code.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_MAINTENANCE")
                        {
                            // OpType fills {0} after lowering. For example, OpType "Backup"
                            // becomes "backup" in the maintenance message. Unlike cancelled
                            // accounts, this code keeps the upgrade flag from IsShowUpgrade.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_MNTC"), OpType.ToLowerInvariant()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_BLOCKED")
                        {
                            // Blocked accounts are formatted the same way as maintenance, and they
                            // also keep the IsShowUpgrade result.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_BLOCKED"), OpType.ToLowerInvariant()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_PWD_RESET")
                        {
                            // The three resource strings are joined before formatting, so a {0} in
                            // any of them receives the operation type. A blank line separates the
                            // note from the reason.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_CON") + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET") + Environment.NewLine + Environment.NewLine + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET_NOTE"), OpType.ToLowerInvariant()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // The password-reset case still goes through IsShowUpgrade, so it may
                            // offer an upgrade, unlike the cancelled and expired codes.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_EXPIRE")
                        {
                            // Expired accounts follow the cancelled-account rule: the message is
                            // formatted with the lowered OpType, the flag is forced false, and
                            // IsShowUpgrade is skipped.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_EXP"), OpType.ToLowerInvariant()));
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED")
                        {
                            // The generic login-failure text follows the formatted schedule-error
                            // prefix, and a period is added at the end.
                            string strErrorMsg = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR"), OpType.ToLowerInvariant()) + LocalizationUtility.GetLocalizedMessage("MSG_SCH_LOGIN_FAILED_GENERIC_MSG") + ".";

                            // The joined text is passed as a single message with no line break
                            // between the prefix and the generic reason, unlike the password-reset
                            // text, which puts blank lines between its parts.
                            frmNotify.SetErrorMessage(strErrorMsg);
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "SCH_DISABLED")
                        {
                            // The operation type goes in as a one-element array for Util.GetMsg.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_DISABLE_SCH_JOB"), new string[1] { OpType.ToLowerInvariant() }));
                            // Only the lowered OpType is supplied, so the disabled-schedule
                            // template gets the operation type and nothing else.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // A disabled schedule shows the error layout with false as the last
                            // argument, the same as the login codes above it.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOCALPERMISSIONDENIED")
                        {
                            // Each drive code declares its own strPortableDrive inside its own
                            // block, so a value read for one code never carries over to another
                            // arm.
                            string strPortableDrive = string.Empty;
                            // The portable drive letter is read only for this code. An empty value
                            // still produces the ":\" path text.
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strPortableDrive);
                            // The message ends with a drive path built as letter + ":\" + the
                            // portable folder resource + "\'". For example, "E" gives
                            // "E:\<folder>\'.".
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_PERM") + strPortableDrive + @":\" + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("StrPortablePath") + @"\'.");
                            // The permission case uses the usual upgrade test. The drive path in
                            // the message has no effect on the panel settings.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // The last argument stays false here, although the path-based device
                            // codes that follow pass false too and only MOBILEONLY and later codes
                            // pass true.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "DRIVENOTCONNECTED")
                        {
                            string strPortableDrive = string.Empty;
                            // This reads the same PortableDrive entry as the permission case. It
                            // is read fresh, so the drive shown is whatever the profile holds at
                            // the moment the pop-up is built.
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strPortableDrive);
                            // The string array is passed as the params object array, so {0} gets
                            // the schedule prefix and {1} gets the drive root. For example, "E"
                            // becomes "E:\".
                            string strErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), new string[] { LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), String.Format("{0}:\\", strPortableDrive) });
                            // The message is formatted once and set whole. If the drive entry is
                            // empty, {1} becomes ":\", with no letter before the colon.
                            frmNotify.SetErrorMessage(strErrorMessage);

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "DEVICENOTCONNECTED")
                        {
                            string strPortableDeviceName = string.Empty;
                            // This reads one profile entry. Unlike PortableDrive, it holds several
                            // fields in one string, and they are split on the next step.
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", ref strPortableDeviceName);
                            // The stored device value holds fields separated by backspace
                            // characters, and empty fields are dropped.
                            string[] arrPortableNameAndType = strPortableDeviceName.Split(new char[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);

                            // Starts empty so the message still formats when the split yields
                            // fewer than two fields. The empty name then fills {1}.
                            string strPortableDrive = string.Empty;
                            // The first field is used as the device name only when at least two
                            // fields are present. With one field or none, the name stays empty.
                            if (arrPortableNameAndType.Length > 1)
                                strPortableDrive = arrPortableNameAndType[0];

                            // Example: a stored value "Phone\bT" splits into ["Phone", "T"], so
                            // {1} receives "Phone". A stored "Phone" alone gives one field, and
                            // {1} receives an empty string. "\b\b" gives no fields and also an
                            // empty string.
                            string strErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DEVICE_NOT_CONNECTED"), new string[] { LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), strPortableDrive });
                            frmNotify.SetErrorMessage(strErrorMessage);

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // The device case uses the error layout with false as the last
                            // argument, like the drive-path case before it.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "MOBILEONLY")
                        {
                            // The schedule-error prefix and the mobile-only text are joined
                            // without formatting, so any placeholder in them stays as literal
                            // text.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY"));
                            // MOBILEONLY is matched only when nothing was counted. In the other
                            // branch it falls to the final else and is handled like no code at
                            // all.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // This code and the ones after it pass true as the last panel
                            // argument.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "MISSEDBACKUP")
                        {
                        }
                        else if (strErrMsg.ToUpper() == "SERVICENOTRUNNING")
                        {
                            // The restart steps are plain English text added after the localized
                            // part. Only the service display name comes from resources.
                            frmNotify.SetErrorMessage((LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") +
                                                                    String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName)) +
                                                                        "\n\nTo restart, follow the steps:\n\n" + String.Format("1. Open the Service Control Manager (SCM) \n" +
                                                                        "2. Locate '{0}' in SCM \n3. Right-click and choose 'Start'", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // In the zero-count branch the service-stopped case passes true as the
                            // last argument. The same code in the counted branch passes false.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "EVS_ERR_DEVICEID_INVALID")
                        {
                            // The reason is a fixed English literal appended after the localized
                            // MSG_SCHBKP_ERR prefix. Changing this wording means editing this
                            // line, not a resource file.
                            frmNotify.SetErrorMessage((LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "failed to get the device information"));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "DRIVE_NOT_CONNECTED")
                        {
                            // The note is a literal with no localized prefix and no placeholders,
                            // and it is the whole message for this code.
                            frmNotify.SetErrorMessage(("Note: Files / folders may not be considered for backup if the selected drives are disconnected"));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "EVS_LOGIN_ERR_UNAUTH_USER")
                        {
                            // The prefix here comes from
                            // IDComponent.Localization.LocalizationResourceManager rather than
                            // LocalizationUtility, and a fixed English reason follows it.
                            frmNotify.SetErrorMessage((IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "Unexpected error."));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "EVS_ERR_DEVICEID_NOT_FOUND")
                        {
                            // The same prefix source is used as for the unauthorized-user code.
                            // The replaced-computer reason is literal English text.
                            frmNotify.SetErrorMessage((IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "This computer has been replaced by another computer."));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            // Any code not matched above ends here. That includes UNEXPECTEDERR
                            // and the OPRCANCEL_ variants when nothing was counted, because those
                            // are matched only in the other branch.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // The quota message is shown only for cloud sets. Local sets with no
                            // matching code always fall through to the normal summary.
                            if (CheckforQuotaExceed(strUserName) && !IsLocal)
                            {
                                // The aborted-by-quota message replaces the normal summary for
                                // cloud sets. It is set before the panel call, as in every error
                                // arm.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                                // The error layout passes true as the last argument, the same
                                // shape as the service, device-ID and unauthorized-user cases.
                                frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                            }
                            else
                            {
                                // "desktopnotification" is the normal summary layout, used when no
                                // recognized error applies.
                                frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                            }

                        }
                        // The code is cleared as soon as it has been handled, so the same failure
                        // is not reported again after the next scheduled run.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                    }
                    else
                    {
                        // No stored code. The result depends only on the upgrade flag and the
                        // quota check.
                        if (!IsShowUpgrade(strUserName, false))
                        {
                            // With no stored code, the flag still follows IsShowUpgrade, so the
                            // plain summary pop-up can carry the upgrade offer too.
                            bQuotaExceededMessage = false;
                        }
                        else
                        {
                            bQuotaExceededMessage = true;
                        }
                        // Same rule as for unknown codes: the quota message applies to cloud sets
                        // only.
                        if (CheckforQuotaExceed(strUserName) && !IsLocal)
                        {
                            // Example: a cloud set where CheckforQuotaExceed returns true gets the
                            // aborted message and the error layout, even though all four counters
                            // are zero. A local set with the same quota result gets the summary in
                            // the else arm.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            // The summary layout is passed four zero counters. SetErrorMessage is
                            // not called on this path, so this method gives the pop-up no message
                            // text.
                            frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                    }
                }
                else
                {
                    string strErrMsg = "";
                    // Same profile entry as in the zero-count branch. Because only one branch
                    // runs, the entry is read exactly once per call.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrMsg);
                    // An empty code means the run left no error. Unknown codes reach the final
                    // else and are treated like no code.
                    if (strErrMsg != "")
                    {
                        // UNEXPECTEDERR is recognized only in this branch, where items were
                        // counted. The message always uses the cloud operation name.
                        if (strErrMsg.ToUpper() == "UNEXPECTEDERR")
                        {
                            // The UNEXP_ERR template is merged with MSG_LOG_OPTYPE_1, and the
                            // error layout follows with false as the last argument, even though
                            // items were processed.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_LOG_BKP_UNEXP_ERR"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH" || strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                        {
                            // This matches the zero-count handling of the same code. Both copies
                            // have to change together to keep the two branches alike.
                            if (strErrMsg.ToUpper() == "PVTKEYMISMATCH")
                            {
                                if (IsLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "PVTKEYMISMATCH_RST")
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_PVTENC_FAIL"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg == "OPRCANCEL" || strErrMsg == "OPRCANCEL_RST")
                        {
                            // The enclosing test here compares the raw stored string, so only the
                            // exact upper-case spellings reach this arm. A code stored as
                            // "oprcancel" skips it and ends in the final else, where it is handled
                            // like no code.
                            if (strErrMsg.ToUpper() == "OPRCANCEL")
                            {
                                if (IsLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg.ToUpper() == "OPRCANCEL_RST")
                            {
                                // The restore cancel message is the same one used in the
                                // zero-count branch.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_OP_CANCEL"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "OPRCANCEL_VERIFYBACKUPSETNOW")
                        {
                            // This code and the next three OPRCANCEL_ variants are matched only in
                            // this branch. Each merges its reason template with MSG_LOG_OPTYPE_1,
                            // whatever IsLocal says.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_BACKUPSETVERIFYNOWCLICKED"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "OPRCANCEL_EXCLUDELISTCHANGED")
                        {
                            // A changed exclude list uses its own reason template with the cloud
                            // operation name and then the standard error layout.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_EXCLUDELISTCHANGED"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "OPRCANCEL_FORCERESTART")
                        {
                            // A forced restart uses the same pattern: its own reason template,
                            // MSG_LOG_OPTYPE_1, and false as the last argument.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_FORCERESTART"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "OPRCANCEL_DEVICEID_NOT_FOUND")
                        {
                            // OPRCANCEL_DEVICEID_NOT_FOUND is a different code from
                            // EVS_ERR_DEVICEID_NOT_FOUND further down. This one gets a
                            // GetMsg-merged message and false as the last argument.
                            frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_DEVICEID_NOT_FOUND"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg == "UNAMEPSWMISMATCH" || strErrMsg == "UNAMEPSWMISMATCH_RST")
                        {
                            // This is a raw comparison as well. In this branch "UnamePswMismatch"
                            // falls to the final else, while in the zero-count branch the
                            // upper-cased compare matches it.
                            if (strErrMsg == "UNAMEPSWMISMATCH")
                            {
                                if (IsLocal)
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16")));
                                }
                                else
                                {
                                    frmNotify.SetErrorMessage(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1")));
                                }
                            }
                            else if (strErrMsg == "UNAMEPSWMISMATCH_RST")
                            {
                                // The restore credential message is the same text as in the
                                // zero-count branch.
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_UIDPWD_MISMATCH"));
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_CANCEL")
                        {
                            // Same rule as in the zero-count branch: cancelled and expired
                            // accounts never get the upgrade offer.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_CANC"), OpType.ToLowerInvariant()));
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_MAINTENANCE")
                        {
                            // Maintenance keeps the upgrade flag from IsShowUpgrade, unlike the
                            // cancelled and expired codes on either side of it.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_MNTC"), OpType.ToLowerInvariant()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_EXPIRE")
                        {
                            // The expired-account text is formatted with OpType. If OpType is
                            // null, this line throws and the pop-up is not shown.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_EXP"), OpType.ToLowerInvariant()));
                            bQuotaExceededMessage = false;
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_BLOCKED")
                        {
                            // Blocked accounts are handled as in the zero-count branch: the
                            // OpType-formatted message plus the usual upgrade test.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_BLOCKED"), OpType.ToLowerInvariant()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "LOGINFAILED_PWD_RESET")
                        {
                            // This text is built exactly as in the zero-count branch. Both copies
                            // have to change together if the wording or the joining changes.
                            frmNotify.SetErrorMessage(String.Format(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_CON") + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET") + Environment.NewLine + Environment.NewLine + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET_NOTE"), OpType.ToLowerInvariant()));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "SERVICENOTRUNNING")
                        {
                            frmNotify.SetErrorMessage((LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") +
                                                                    String.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName)) +
                                                                        "\n\nTo restart, follow the steps:\n\n" + String.Format("1. Open the Service Control Manager (SCM) \n" +
                                                                        "2. Locate '{0}' in SCM \n3. Right-click and choose 'Start'", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName")));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // Here the service-stopped case passes false as the last argument,
                            // while the zero-count branch passes true for the same code and
                            // message.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrMsg.ToUpper() == "DRIVE_NOT_CONNECTED")
                        {
                            // DRIVE_NOT_CONNECTED, with underscores, is a different code from
                            // DRIVENOTCONNECTED. Only the underscored form is matched in this
                            // branch, and it gets the literal note rather than a drive path.
                            frmNotify.SetErrorMessage(("Note: Files / folders may not be considered for backup if the selected drives are disconnected"));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // The note case passes true as the last argument, as it does in the
                            // zero-count branch.
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "EVS_LOGIN_ERR_UNAUTH_USER")
                        {
                            // The unauthorized-user code is handled as in the zero-count branch: a
                            // localized prefix, literal English text, and true last.
                            frmNotify.SetErrorMessage((IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "Unexpected error."));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrMsg.ToUpper() == "EVS_ERR_DEVICEID_NOT_FOUND")
                        {
                            // The replaced-computer message and its panel settings are the same in
                            // both branches.
                            frmNotify.SetErrorMessage((IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "This computer has been replaced by another computer."));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            // This fallback also catches codes this branch never matches, such as
                            // plain LOGINFAILED, SCH_DISABLED, LOCALPERMISSIONDENIED,
                            // DRIVENOTCONNECTED, DEVICENOTCONNECTED, MOBILEONLY and the no-data
                            // codes. Their stored value is still cleared afterwards.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // CheckforQuotaExceed is called first, so it runs even for local sets.
                            // Only its result is then combined with !IsLocal.
                            if (CheckforQuotaExceed(strUserName) && !IsLocal)
                            {
                                frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                                frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                            }
                            else
                            {
                                // The summary layout receives the real counters, and the stored
                                // code produces no message text on this path.
                                frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                            }
                        }
                        // Same reason as the clear in the zero-count branch. The stored code is
                        // consumed once it has been turned into a message.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                    }
                    else
                    {
                        // The upgrade flag is decided first and the quota check second. The quota
                        // check only chooses the layout and message.
                        if (!IsShowUpgrade(strUserName, false))
                        {
                            bQuotaExceededMessage = false;
                        }
                        else
                        {
                            bQuotaExceededMessage = true;
                        }
                        // For cloud sets whose quota is exceeded, a run with counted items is
                        // still reported as aborted.
                        if (CheckforQuotaExceed(strUserName) && !IsLocal)
                        {
                            // Example: a cloud set, 10 items counted, quota exceeded. The pop-up
                            // uses the error layout with the aborted message, and the counters are
                            // still passed, so the panel receives the 10.
                            frmNotify.SetErrorMessage(LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA"));
                            frmNotify.InitialPanelSettings("errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            // The plain summary layout shows the four counters and the next
                            // transfer time.
                            frmNotify.InitialPanelSettings("desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                    }
                }
                // Cleared again here on every path that did not throw. This covers the branches
                // where no code was stored, so a later run never shows a stale error.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                // TopMost is raised only for the Show call so the pop-up appears above other
                // windows. DoEvents lets the form paint before TopMost is dropped. After that the
                // pop-up no longer stays above every other window.
                frmNotifyBackupStatus.TopMost = true;
                // Form.Show is modeless, so this call returns at once and the method ends while
                // the pop-up stays open.
                frmNotifyBackupStatus.Show();
                // Any other message queued for this thread is processed here too, so event
                // handlers elsewhere in the application can run before TopMost is reset.
                Application.DoEvents();
                frmNotifyBackupStatus.TopMost = false;
            }
            catch (Exception ex)
            {
                // Any exception, including a null OpType or a failed profile read, is only traced.
                // No pop-up is shown, and if the throw happens before the clearing writes, the
                // stored ErrMsg stays in place for the next call.
                objUtil.Write_Trace("Error in ShowBackupNotificationScreen, Reason: " + ex.ToString());
            }
        }
    }
}
