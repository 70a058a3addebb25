/*
 * Hosts the VMware backup and restore screens. Launch runs the login dialog, then either fills the
 * backup tree from the returned virtual machine list or opens an empty restore panel. The backup
 * tree has one host root for ESX, or data centre → host → VM for vCenter. On the backup side the
 * user ticks machines and a local path; SaveBackupSet then writes the backup set entry plus a
 * key=value data file, and the scheduler screen is raised. On the restore side, choosing a backup
 * folder reads its viminfo.ini into a tree of hosts, VMs and disks. Restore Now hands the ticked
 * disks to a BackgroundWorker that recreates each VM through Vmware.create_vm and uploads every
 * disk with the vmdisk tool. Login details, host type, VMware version and the two separator
 * strings are fields shared by all these steps, so Launch must finish before either screen is
 * used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using System.Threading;
using VmwareBackup;
using AdvanceBackup.VMware;
using UserControls;
using IDComponent;
using IDComponent.Utility;
using IDComponent.Scheduler;
using IDComponent.TCP;
using IDComponent.AppResource;
using IDComponent.Localization;
using UserControls.Utility;

namespace AdvanceBackup.VMWare
{
    /// <summary>
    /// Nothing here is persisted until SaveBackupSet runs; until then the ticked machines and
    /// chosen path live only in the tree and text boxes, and the fields below hold the session's
    /// login and parsing state.
    /// </summary>
    public class VMwareControl : System.Windows.Forms.UserControl
    {
        #region " private variables "

        /// <summary>
        /// Win32 SendMessage, called by HideCheckBox to send TVM_SETITEM straight to the tree
        /// view's window, because TreeView.CheckBoxes switches boxes on or off for every node at
        /// once rather than per node.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Win32 tree-view message base; TVM_SETITEM below is derived from it as 0x1100 + 63 =
        /// 0x113F.
        /// </summary>
        public const Int32 TV_FIRST = 0x1100;
        /// <summary>
        /// Mask selecting a node's state-image bits, where the check box image lives; HideCheckBox
        /// puts it in stateMask with state 0, so the state image index becomes zero and no box is
        /// drawn.
        /// </summary>
        public const Int32 TVIS_STATEIMAGEMASK = 0xF000;

        /// <summary>
        /// Tells TVM_SETITEM that only the state and stateMask members of TVITEM are meaningful, so
        /// the node's text and images are left untouched.
        /// </summary>
        public const Int32 TVIF_STATE = 0x8;
        public const Int32 TVM_SETITEM = TV_FIRST + 63;
        /// <summary>
        /// Login endpoint from the dialog in Launch; it names the backup set as
        /// "&lt;VMWARE_BKPSET&gt;(&lt;IP&gt;)", is the single root key of the ESX tree, and is
        /// passed to create_vm and to the vmdisk command line during restore.
        /// </summary>
        private string strLiginIP = string.Empty;
        private string strLoginPort = string.Empty;

        /// <summary>
        /// Credentials from the login dialog, reused by SaveBackupSet for the data file and by
        /// every create_vm and vmdisk call during a restore.
        /// </summary>
        private string strLoginUserName = string.Empty;
        private string strLoginPassword = string.Empty;
        /// <summary>
        /// Version string from the login dialog; a value starting with "6.5" or "6.7" switches
        /// restore to vmdisk6.5.exe in the "bin 6.5" folder, adds the MOREF and thumbprint
        /// arguments, and enables the output-reading path in ShellExeVMRestore.
        /// </summary>
        private string strVMVersion = string.Empty;
        /// <summary>
        /// Restore source folder, copied from txtBackupDir in btnResore_Click and replaced there by
        /// its UNC form when the drive is a mapped network drive; the worker builds each VM's local
        /// folder path from it.
        /// </summary>
        private string strVMBackupDir = string.Empty;

        /// <summary>
        /// Mirrors the chosen backup mode; set by the two radio-button handlers.
        /// </summary>
        private BackupType BackupTypeValue;
        private BackgroundWorker bgVMwRestore;
        /// <summary>
        /// ESX or vCenter, from the login dialog; decides which tree builder Launch runs and how
        /// SaveBackupSet walks the tree (two levels for ESX, three for vCenter).
        /// </summary>
        private Util.VMwareHostType vmHostType;
        /// <summary>
        /// Created in Launch from the application paths and null before that, which is why
        /// SelectionRetain returns early when the constructor triggers it.
        /// </summary>
        private Util objUtil;

        /// <summary>
        /// INI file names and section name read from resources in the constructor; with AppDataPath
        /// they locate the machine-wide and per-user profile files read and written through
        /// objUtil.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string IBCOMMON = string.Empty;
        /// <summary>
        /// Folder name a restore source must have; btnBrowseVMWareDir_Click keeps asking until the
        /// chosen folder's last path segment equals it.
        /// </summary>
        private string IBIDVMWAREDATA;
        private string VMWareBkset;
        /// <summary>
        /// Separator strings shared by every parser in this control. SeparatorHash splits fields in
        /// login output and in viminfo.ini lists; SeparatorHypen joins data centre and host in
        /// vCenter restore entries. Launch sets them to control characters 6 and 9.
        /// btnBrowseVMWareDir_Click switches them to "#" and "--" for backup folders whose
        /// viminfo.ini lacks [New_power] Backup=yes.
        /// </summary>
        private string SeparatorHash = Convert.ToChar(6).ToString();
        private string SeparatorHypen = Convert.ToChar(9).ToString();
        private string sSessionlog = string.Empty;

        private Dictionary<string, List<string>> VMwDict = new Dictionary<string, List<string>>();
        /// <summary>
        /// Data centre name → list of "host&lt;sep&gt;VM&lt;sep&gt;vmx…" remainders, rebuilt from
        /// scratch by FillVMBkpTreeListvCenter on each login.
        /// </summary>
        private Dictionary<string, List<string>> VMwDictDataCenter = new Dictionary<string, List<string>>();
        /// <summary>
        /// Host → raw VM records of the one data centre currently being drawn; cleared per data
        /// centre inside FillVMBkpTreeListvCenter.
        /// </summary>
        private Dictionary<string, List<string>> VMwDictVCenter = new Dictionary<string, List<string>>();
        /// <summary>
        /// Host or IP → parsed VM details. UpdateDictionaryEsx clears it on every call, so it only
        /// ever holds the host parsed last, which the tree builders read immediately afterwards.
        /// </summary>
        private Dictionary<string, List<VMDetails>> VMwDictEsx = new Dictionary<string, List<VMDetails>>();
        /// <summary>
        /// Paths "datacentre\ip\vm", or "ip\vm" for ESX, of the machines saved in the current
        /// backup set; SelectionRetain fills it and CheckRecursive ticks tree nodes whose FullPath
        /// matches exactly.
        /// </summary>
        private List<string> lstCheckedItems = new List<string>();
        /// <summary>
        /// Per-VM outcome lists, filled by DoVMwareRestore and by the worker's skip paths, cleared
        /// at the start of each restore and joined into the summary message at its end.
        /// </summary>
        private List<string> restoreVMSuccess = new List<string>();
        private List<string> restoreVMFailure = new List<string>();

        #endregion

        #region " public variables/ events"

        /// <summary>
        /// Paths and user name of the host application; must be set before Launch, which builds
        /// objUtil from AppDataPath and ExePath.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }
        /// <summary>
        /// True from the moment Restore Now starts the worker until RunWorkerCompleted resets it.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }
        /// <summary>
        /// Raised by btnScheduleNow_Click only after a backup set has been saved, carrying the set
        /// name and whether it is local-only.
        /// </summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;
        /// <summary>
        /// Relays StopServicePolling from the login and drive-mapping dialogs to the host, with
        /// this control as the sender.
        /// </summary>
        public event EventHandler<Util.StatusEventArgs> StopServicePolling;
        /// <summary>
        /// Raised with false whenever Launch shows the backup panel.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        #endregion

        #region " public Functions"

        /// <summary>
        /// Reads the resource-driven INI names, localises the controls when the chosen language is
        /// not en-US, and switches both trees to owner-drawn text so tvVMwareRestore_DrawNode can
        /// hide check boxes per node. It then wires the restore worker and applies the
        /// online-backup defaults. Any exception is swallowed, leaving whatever setup finished
        /// before it.
        /// </summary>
        public VMwareControl()
        {
            InitializeComponent();

            try
            {
                this.IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                this.ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
                this.IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                this.IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
                this.IBIDVMWAREDATA = Constants.VMWARE_BKP_FOLDER;
                this.VMWareBkset = string.Empty;

                //Handling the selected language
                if (LocalizationResourceManager.Instance.UserChosenLanguage != "en-US")
                    LocalizationUtility.RenderControls(this);

                this.tvVMwareRestore.DrawMode = TreeViewDrawMode.OwnerDrawText;
                this.tvVMwareRestore.DrawNode += new DrawTreeNodeEventHandler(tvVMwareRestore_DrawNode);
                this.treeListViewCtrl1.TreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;

                this.bgVMwRestore = new BackgroundWorker();
                this.bgVMwRestore.DoWork += new DoWorkEventHandler(bgVMwRestore_DoWork);
                this.bgVMwRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgVMwRestore_RunWorkerCompleted);

                // Applies the online-backup label, path box and encryption-combo state up front,
                // since rbOnlineBkp starts checked in the designer; its SelectionRetain call
                // returns at once because objUtil is still null here.
                rbOnlineBackup_CheckedChanged(null, null);
            }
            catch { }
        }

        /// <summary>
        /// Returns false on a 32-bit OS, a cancelled login or any exception, and true once the
        /// requested backup or restore screen is prepared.
        /// </summary>
        public bool Launch(bool IsBackup, bool IsFromLocalBackup)
        {
            // Built before the try so the catch below can trace through it.
            objUtil = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

            try
            {
                //Check whether OS is 64 bit or not
                if (!IDComponent.Utility.Util.Is64BitOperatingSystem)
                {
                    UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_ALLOW_64_BIT"));
                    return false;
                }

                //Hide the tool tip before starting process
                this.HideToolTipImage();

                // Resets the separators to the control-character form on every launch, since an
                // earlier restore browse may have left them as "#" and "--".
                this.SeparatorHash = Convert.ToChar(6).ToString();
                this.SeparatorHypen = Convert.ToChar(9).ToString();

                #region "Backup Operation"

                VMwareLogin vmwLogin = new VMwareLogin();

                vmwLogin.ApplicationDetails = ApplicationDetails;
                vmwLogin.IsBackup = IsBackup;
                vmwLogin.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(LoginVMware_StopServicePolling);

                // Clears the stored VMwareVersion in the machine profile before the login dialog
                // runs.
                objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON\", IBWINIDRIVEINI, ELMERAIDRIVE, "VMwareVersion", string.Empty);

                // The dialog supplies the VM list, credentials, host type and version; any result
                // other than OK ends Launch with false and leaves the screen as it was.
                if (vmwLogin.ShowDialog() == DialogResult.OK)
                {
                    List<string> lstVirtualMachines = new List<string>();
                    lstVirtualMachines = vmwLogin.VirtualMachines;
                    strLiginIP = vmwLogin.IPAddress;
                    strLoginPort = vmwLogin.Port;
                    strLoginUserName = vmwLogin.UserName;
                    strLoginPassword = vmwLogin.Password;
                    vmHostType = vmwLogin.HostType;
                    strVMVersion = vmwLogin.VMVersion;

                    //Arrange controls
                    this.pictOnlineBkpHelp.Left = this.rbOnlineBkp.Right + 4;

                    this.rbLocalBkp.Left = this.pictOnlineBkpHelp.Right + 105;
                    this.cmbLocalEncrypt.Left = this.rbLocalBkp.Right + 4;
                    this.pictLocalBkpHelp.Left = this.cmbLocalEncrypt.Right + 4;

                    // Defaults the local-encryption choice to index 1, "Encrypt local backup
                    // data".
                    this.cmbLocalEncrypt.SelectedIndex = 1;

                    //This has to be done for Esx, VCServer and ESxi.
                    if (vmHostType == IDComponent.Utility.Util.VMwareHostType.Esx)
                    {
                        //Esx
                        objUtil.Write_Trace("VMware backup: Esx login - IP:" + strLiginIP + " Port:" + strLoginPort + " Esx Username:" + strLoginUserName);

                        // ESX output is one record per VM, so the login IP becomes the single root
                        // of the tree.
                        UpdateDictionaryEsx(strLiginIP, lstVirtualMachines, IDComponent.Utility.Util.VMwareHostType.Esx);

                        FillVMBackupListTree();
                    }
                    else
                    {
                        //vCenter
                        objUtil.Write_Trace("VMware backup: vCenter login - IP:" + strLiginIP + " Port:" + strLoginPort + " vCenter Username:" + strLoginUserName);

                        // vCenter records carry the data centre and host themselves, so the
                        // three-level tree is built straight from the raw list.
                        FillVMBkpTreeListvCenter(lstVirtualMachines);
                    }

                    //Default selection
                    this.rbOnlineBkp.Checked = true;
                  
                    string sBackupSetName = string.Format("{0}({1})", Constants.VMWARE_BKPSET, strLiginIP);
                    this.SelectionRetain(sBackupSetName);
                }
                else
                {
                    return false; //Nothing to be done.
                }

                // Detaching with a freshly created delegate works because delegate removal matches
                // on target and method.
                vmwLogin.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(LoginVMware_StopServicePolling);

                #endregion

                #region "Refresh, backup or restore screen"

                if (IsBackup)
                {
                    //To display or hide the backup to device option based on user type
                    string sBackupToDeviceEnabled = string.Empty;

                    // Reads the account type and then the data centre from the per-user server INI
                    // under AppDataPath\IBCOMMON\<user>\.
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + ApplicationDetails.UserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref sBackupToDeviceEnabled);

                    string dataCenter = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + ApplicationDetails.UserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref dataCenter);

                    // For an "IBWIN" account type or a private-cloud data centre the mode row is
                    // hidden, so the online mode chosen above stays in effect, and the tree moves
                    // up to 35 px under the heading. Both branches then stack the CBT note, path
                    // row and Schedule button below the tree with the same offsets.
                    if (sBackupToDeviceEnabled == "IBWIN" || dataCenter.ToLowerInvariant() == "privatecloud")
                    {
                        pnlBackupOptions.Hide();

                        treeListViewCtrl1.Top = lblVMwareBackup.Bottom + 35;

                        this.lblCBTMessage.Top = this.treeListViewCtrl1.Bottom + 20;
                        this.pictCBTHelp.Location = new Point(lblCBTMessage.Right + 5, lblCBTMessage.Top + 1);

                        lblLocalBkpPathVM.Top = this.lblCBTMessage.Bottom + 20;
                        txtTempPathBkp.Top = this.lblCBTMessage.Bottom + 17;
                        btnBkpBrowsePath.Top = this.lblCBTMessage.Bottom + 13;

                        btnScheduleNow.Top = btnBkpBrowsePath.Bottom + 19;
                    }
                    else
                    {
                        pnlBackupOptions.Show();

                        pnlBackupOptions.Top = lblVMwareBackup.Bottom + 12;
                        treeListViewCtrl1.Top = pnlBackupOptions.Bottom + 17;

                        this.lblCBTMessage.Top = this.treeListViewCtrl1.Bottom + 20;
                        this.pictCBTHelp.Location = new Point(lblCBTMessage.Right + 5, lblCBTMessage.Top + 1);

                        lblLocalBkpPathVM.Top = this.lblCBTMessage.Bottom + 20;
                        txtTempPathBkp.Top = this.lblCBTMessage.Bottom + 17;
                        btnBkpBrowsePath.Top = this.lblCBTMessage.Bottom + 13;

                        btnScheduleNow.Top = btnBkpBrowsePath.Bottom + 19;
                    }

                    pnlVMwareRestore.Hide();
                    pnlVMwareBackup.Show();
                    pnlVMwareBackup.BringToFront();

                    // Tells the host to hide its version information while the backup panel is
                    // showing.
                    if (VersionInfoVisibleChanged != null)
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
                else
                {
                    // Restore mode starts empty: the folder box and tree are cleared and the
                    // progress label hidden until a folder is browsed.
                    pnlVMwareBackup.Hide();
                    pnlVMwareRestore.Show();
                    pnlVMwareRestore.BringToFront();

                    // Stretches the folder box across the gap between its label and the browse
                    // button, leaving 5 px on each side.
                    txtBackupDir.Left = lblSelVMwareDir.Right + 5;
                    txtBackupDir.Width = btnBrowseVMwareDir.Left - txtBackupDir.Left - 5;
                    lblRestoreProgVMware.Hide();
                    txtBackupDir.Text = string.Empty;
                    tvVMwareRestore.Nodes.Clear();
                }
                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in VMwareControls.Launch : " + ex.ToString());
                return false;
            }
            return true;
        }

        #endregion

        #region " private functions"

        /// <summary>
        /// Sums a SeparatorHash-separated list of sizes such as "1,024 MB&lt;sep&gt;2 GB" into
        /// bytes and returns the total formatted by Util.FormatSizeWithCulture. Commas are stripped
        /// and the KB, MB and GB suffixes use powers of 1024, so that example gives 1024 × 1048576
        /// + 2 × 1073741824 = 3221225472 bytes. A token with any other suffix adds 0. If a number
        /// cannot be parsed, the exception is traced and the method returns the last stripped token
        /// instead of a total.
        /// </summary>
        private string GetProperSize(string strSize)
        {
            string sResult = string.Empty;
            try
            {
                long lMultiple = 0;
                long lResult = 0;
                string[] strSizerecords = strSize.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strVmSize in strSizerecords)
                {
                    // Reset for each token so a token without a known unit does not add the
                    // previous token's bytes again.
                    lMultiple = 0;
                    sResult = strVmSize.Replace(",", string.Empty);  
                    if (sResult.EndsWith("KB"))
                    {
                        sResult = sResult.Replace("KB", string.Empty).Trim();
                        lMultiple = Convert.ToInt64(sResult) * Convert.ToInt64(1024);
                    }
                    else if (sResult.EndsWith("MB"))
                    {
                        sResult = sResult.Replace("MB", string.Empty).Trim();
                        lMultiple = Convert.ToInt64(sResult) * Convert.ToInt64(1024) * Convert.ToInt64(1024);
                    }
                    else if (sResult.EndsWith("GB"))
                    {
                        sResult = sResult.Replace("GB", string.Empty).Trim();
                        lMultiple = Convert.ToInt64(sResult) * Convert.ToInt64(1024) * Convert.ToInt64(1024) * Convert.ToInt64(1024);

                    }
                    lResult = lResult + lMultiple;
                }

                sResult = Util.FormatSizeWithCulture(lResult);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
            return sResult;
        }

        /// <summary>
        /// Parses raw VM records into VMDetails under the single key strIP, replacing anything
        /// VMwDictEsx held. A record is "&lt;fields&gt;&lt;char 8&gt;&lt;sizes&gt;", and the fields
        /// split on SeparatorHash. For example, an ESX record "web&lt;sep&gt;[ds1]
        /// web/web.vmx&lt;8&gt;20 GB" gives name "web", path "[ds1] web/web.vmx" and a size
        /// formatted from 21474836480 bytes. A null list returns before the dictionary is cleared.
        /// </summary>
        private void UpdateDictionaryEsx(string strIP, List<string> VirtualMachines, Util.VMwareHostType HostType)
        {
            try
            {
                if (VirtualMachines == null)
                    return;

                VMwDictEsx.Clear();
                VMDetails estVmDetails;
                List<VMDetails> lstVMDetails = new List<VMDetails>();
                string sVmSize = string.Empty;
                foreach (string strPath in VirtualMachines)
                {
                    string[] strRecords = strPath.Trim().Split(new char[] { Convert.ToChar(8) }, StringSplitOptions.RemoveEmptyEntries);

                    if (strRecords.Length > 1)
                        sVmSize = GetProperSize(strRecords[1].Trim());

                    string[] strVmRecords = strRecords[0].Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);
                    // FillVMBkpTreeListvCenter passes records that have already lost their
                    // data-centre prefix, so index 0 is the host (stored in strDataCentre) and the
                    // VM name and vmx path sit at 1 and 2.
                    if (HostType == Util.VMwareHostType.Esx)
                    {
                        estVmDetails.strDataCentre = string.Empty;
                        estVmDetails.strVMName = strVmRecords[0];
                        estVmDetails.strVMXPath = strVmRecords[1];
                    }
                    else
                    {
                        estVmDetails.strDataCentre = strVmRecords[0];
                        estVmDetails.strVMName = strVmRecords[1];
                        estVmDetails.strVMXPath = strVmRecords[2];
                    }
                    estVmDetails.strVMSize = sVmSize;
                    estVmDetails.strIP = string.Empty;
                    // VMDetails is a struct, so Add stores a copy and reusing estVmDetails for the
                    // next record leaves earlier entries unchanged; every field is assigned before
                    // this point, which C# requires before an unassigned local struct can be used.
                    lstVMDetails.Add(estVmDetails);

                    if (HostType == Util.VMwareHostType.Esx)
                        objUtil.Write_Trace("Esx output: " + strPath);


                }
                // Dictionary.Add throws on a repeated key; that cannot happen here because the
                // dictionary was cleared at the start of this call.
                VMwDictEsx.Add(strIP, lstVMDetails);
            }
            catch (Exception ex)
            {
                MessageBoxForm.Show(ex.Message.ToString());
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Rebuilds the backup tree for an ESX login. Each VMwDictEsx key (only the login IP)
        /// becomes a root, and each VM becomes a child whose Tag holds { vmx path, size } for
        /// SaveBackupSet to read back. VMs are always added under Nodes[0], which is their own root
        /// only because the dictionary holds a single host.
        /// </summary>
        private void FillVMBackupListTree()
        {
            try
            {
                objUtil.Write_Trace("Entered VMwareControl.FillVMBackupListTree.");

                treeListViewCtrl1.TreeView.Nodes.Clear();
                //we have only one IP address for Esx
                TreeNode childrenNode;
                foreach (KeyValuePair<string, List<VMDetails>> IPPair in VMwDictEsx)
                {
                    childrenNode = new TreeNode(IPPair.Key);
                    // Roots carry an empty two-slot Tag, the same shape as VM nodes.
                    childrenNode.Tag = new string[] { string.Empty, string.Empty };
                    this.treeListViewCtrl1.TreeView.Nodes.Add(childrenNode);

                    foreach (VMDetails vmdetail in IPPair.Value)
                    {
                        childrenNode = new TreeNode(vmdetail.strVMName);
                        childrenNode.Tag = new string[] { vmdetail.strVMXPath, vmdetail.strVMSize };
                        treeListViewCtrl1.TreeView.Nodes[0].Nodes.Add(childrenNode);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxForm.Show(ex.Message.ToString());
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
            objUtil.Write_Trace("Return from VMwareControl.FillVMBackupListTree.");
        }

        /// <summary>
        /// Builds the three-level vCenter tree data centre → host → VM from records shaped
        /// "DC&lt;sep&gt;host&lt;sep&gt;VM&lt;sep&gt;vmx&lt;8&gt;size". The first pass groups the
        /// text after the data centre by data centre, and the second groups those strings by host.
        /// UpdateDictionaryEsx then parses one host's strings into VM nodes. A failure on one
        /// record or host is traced and skipped, so the rest of the tree still loads.
        /// </summary>
        private void FillVMBkpTreeListvCenter(List<string> VirtualMachines)
        {
            try
            {
                objUtil.Write_Trace("Entered VMwareControl.FillVMBkpTreeListvCenter.");

                List<string> lstIP = new List<string>();
                List<string> lstVM = new List<string>();

                string sDataCenter = string.Empty;
                string sIP = string.Empty;
                string sVM = string.Empty;
                VMwDictDataCenter.Clear();
                treeListViewCtrl1.TreeView.Nodes.Clear();

                foreach (string strPath in VirtualMachines)
                {
                    string[] strRecords = strPath.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);
                    sDataCenter = strRecords[0];
                    try
                    {
                        lstIP.Clear();
                        // To append to an existing group, the stored list is taken out, extended
                        // and re-added as a fresh copy; the Clear above only empties the previous
                        // working list, never one still held by the dictionary.
                        if (VMwDictDataCenter.ContainsKey(sDataCenter))
                        {
                            lstIP = VMwDictDataCenter[sDataCenter];
                            VMwDictDataCenter.Remove(sDataCenter);

                            lstVM.Remove(sDataCenter);
                        }
                        sIP = strPath.Substring(sDataCenter.Length + 1).Trim();
                        if (!string.IsNullOrEmpty(sIP))
                        {
                            lstIP.Add(sIP);
                        }
                        VMwDictDataCenter.Add(sDataCenter, new List<string>(lstIP.ToArray()));

                        lstVM.Add(sDataCenter);

                        objUtil.Write_Trace("vCenter output: " + strPath);
                    }
                    catch (Exception dicex)
                    {
                        objUtil.Write_Trace("Error in VMwareControl.FillVMBkpTreeListvCenter 1: " + dicex.Message.ToString());
                    }
                }

                TreeNode childrenNode;
                int DataCenterCount = 0;
                int IPCount = 0;
                // Nodes are appended in the dictionary's enumeration order; DataCenterCount and
                // IPCount track the index of the node just added, so the VM loop can reach it as
                // Nodes[DataCenterCount].Nodes[IPCount].
                foreach (KeyValuePair<string, List<string>> DCPair in VMwDictDataCenter)
                {
                    childrenNode = new TreeNode(DCPair.Key);
                    childrenNode.Tag = new string[] { string.Empty, string.Empty };
                    this.treeListViewCtrl1.TreeView.Nodes.Add(childrenNode);

                    this.VMwDictVCenter.Clear();

                    foreach (string DC_IPAddress in DCPair.Value)
                    {
                        // The grouping key is the host, the first field of the remainder; the
                        // whole remainder stays as the record UpdateDictionaryEsx will parse.
                        string[] strDC_IP_Records = DC_IPAddress.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);
                        sVM = strDC_IP_Records[0];
                        try
                        {
                            lstIP.Clear();
                            if (VMwDictVCenter.ContainsKey(sVM))
                            {
                                lstIP = VMwDictVCenter[sVM];
                                VMwDictVCenter.Remove(sVM);

                                lstVM.Remove(sVM);
                            }
                            lstIP.Add(DC_IPAddress);

                            VMwDictVCenter.Add(sVM, new List<string>(lstIP.ToArray()));
                        }
                        catch (Exception ipex)
                        {
                            objUtil.Write_Trace("Error in VMwareControl.FillVMBkpTreeListvCenter 2: " + ipex.Message.ToString());
                        }
                    }

                    IPCount = 0;
                    foreach (KeyValuePair<string, List<string>> vCenterPair in VMwDictVCenter)
                    {
                        childrenNode = new TreeNode(vCenterPair.Key);
                        childrenNode.Tag = new string[] { string.Empty, string.Empty };
                        this.treeListViewCtrl1.TreeView.Nodes[DataCenterCount].Nodes.Add(childrenNode);

                        List<string> IP = new List<string>();
                        IP = vCenterPair.Value;

                        // Parses this host's records; because UpdateDictionaryEsx clears
                        // VMwDictEsx each time, the loop below sees only this host's VMs.
                        UpdateDictionaryEsx(vCenterPair.Key, IP, IDComponent.Utility.Util.VMwareHostType.vCenter);

                        try
                        {
                            foreach (KeyValuePair<string, List<VMDetails>> IPPair in VMwDictEsx)
                            {
                                foreach (VMDetails vmdetail in IPPair.Value)
                                {
                                    childrenNode = new TreeNode(vmdetail.strVMName);
                                    childrenNode.Tag = new string[] { vmdetail.strVMXPath, vmdetail.strVMSize };
                                    treeListViewCtrl1.TreeView.Nodes[DataCenterCount].Nodes[IPCount].Nodes.Add(childrenNode);
                                }
                            }
                        }
                        catch (Exception vmex)
                        {
                            objUtil.Write_Trace("Error in VMwareControl.FillVMBkpTreeListvCenter 3: " + vmex.Message.ToString());
                        }

                        IPCount++;
                    }
                    DataCenterCount++;
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in VMwareControl.FillVMBkpTreeListvCenter: " + ex.Message.ToString());
            }
            objUtil.Write_Trace("Returned from VMwareControl.FillVMBkpTreeListvCenter.");
        }

        private void FillRestoreTreeEsx()
        {
            string sBackupPath = txtBackupDir.Text.Trim();

            string sIPList = string.Empty;
            string sServerName = string.Empty;
            string sVmdkList = string.Empty;
            string sFileName = string.Empty;

            // One-element empty arrays give the loops something to iterate when an INI value is
            // empty; the empty entry is skipped or fails the existence checks.
            string[] strIPList = { string.Empty };
            string[] strServerName = { string.Empty };
            string[] strVmdkList = { string.Empty };

            try
            {
                tvVMwareRestore.Nodes.Clear();

                // Without viminfo.ini there is nothing to list, so the user is shown the expected
                // path and the tree stays empty.
                if (!System.IO.File.Exists(sBackupPath + "\\viminfo.ini"))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_VIMINFO_FOT_FOUND") + sBackupPath + "\\viminfo.ini");
                    return;
                }

                objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", "vmbackup", "ipaddr", ref sIPList);

                if (!string.IsNullOrEmpty(sIPList))
                    strIPList = sIPList.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                TreeNode ipNode;
                foreach (string strIP in strIPList)
                {
                    if (string.IsNullOrEmpty(strIP.Trim()))
                        continue;

                    ipNode = tvVMwareRestore.Nodes.Add("ipaddr", strIP);

                    sServerName = string.Empty;
                    objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", strIP, "backupvm", ref sServerName);

                    if (!string.IsNullOrEmpty(sServerName))
                        strServerName = sServerName.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                    //Server node

                    foreach (string strServer in strServerName)
                    {
                        if (!System.IO.Directory.Exists(sBackupPath + "\\" + strIP + " " + strServer))
                            continue;

                        TreeNode serverNode = ipNode.Nodes.Add("backupvm", strServer);

                        sVmdkList = string.Empty;
                        objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", strIP + this.SeparatorHash + strServer, "vmdk", ref sVmdkList);

                        if (!string.IsNullOrEmpty(sVmdkList))
                            strVmdkList = sVmdkList.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string sVmdkPath in strVmdkList)
                        {
                            sFileName = sVmdkPath.Substring(sVmdkPath.LastIndexOf("/") + 1);
                            if (!System.IO.File.Exists(sBackupPath + "\\" + strIP + " " + strServer + "\\" + sFileName))
                                continue;

                            serverNode.Nodes.Add("vmdk", sVmdkPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        private void FillRestoreTreeVcenter()
        {
            string sBackupPath = txtBackupDir.Text.Trim();

            string sIPList = string.Empty;
            string sServerName = string.Empty;
            string sVmdkList = string.Empty;
            string sFileName = string.Empty;
            string sDataCenter = string.Empty;

            List<string> lstDataCenter = new List<string>();

            string[] strIPList = { string.Empty };
            string[] strServerName = { string.Empty };
            string[] strVmdkList = { string.Empty };

            try
            {
                tvVMwareRestore.Nodes.Clear();

                if (!System.IO.File.Exists(sBackupPath + "\\viminfo.ini"))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_VIMINFO_FOT_FOUND") + sBackupPath + "\\viminfo.ini");
                    return;
                }


                objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", "vmbackup", "ipaddr", ref sIPList);

                if (!string.IsNullOrEmpty(sIPList))
                    strIPList = sIPList.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string strIP in strIPList)
                {
                    if (!strIP.Contains(SeparatorHypen))
                        continue;

                    // The data centre is everything before the last separator, so a data-centre
                    // name may itself contain the separator.
                    sDataCenter = strIP.Substring(0, strIP.LastIndexOf(SeparatorHypen));

                    if (!lstDataCenter.Contains(sDataCenter))
                        lstDataCenter.Add(sDataCenter);
                }

                TreeNode dataCenterNode;
                TreeNode ipNode;
                foreach (string dataCenter in lstDataCenter)
                {
                    dataCenterNode = tvVMwareRestore.Nodes.Add("datacentre", dataCenter);

                    foreach (string strIP in strIPList)
                    {
                        // Entries are matched to their data centre by prefix.
                        if (!strIP.StartsWith(dataCenter))
                            continue;

                        // The host label comes from Util.StringEndFolder with '-' characters
                        // trimmed from both ends; this label, not the raw entry, is used in the
                        // disk file check below.
                        sIPList = Util.StringEndFolder(strIP, SeparatorHypen).Trim(new char[] { '-' });
                        ipNode = dataCenterNode.Nodes.Add("ipaddr", sIPList);

                        sServerName = string.Empty;
                        // The INI section for a vCenter host is the full data-centre-plus-host
                        // entry, not the host label.
                        objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", strIP, "backupvm", ref sServerName);

                        if (!string.IsNullOrEmpty(sServerName))
                            strServerName = sServerName.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                        //Server node

                        foreach (string strServer in strServerName)
                        {
                            if (!System.IO.Directory.Exists(sBackupPath + "\\" + strIP.Replace(SeparatorHypen, "\\") + " " + strServer))
                                continue;

                            TreeNode serverNode = ipNode.Nodes.Add("backupvm", strServer);

                            sVmdkList = string.Empty;
                            objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", strIP + this.SeparatorHash + strServer, "vmdk", ref sVmdkList);

                            if (!string.IsNullOrEmpty(sVmdkList))
                                strVmdkList = sVmdkList.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                            foreach (string sVmdkPath in strVmdkList)
                            {
                                sFileName = sVmdkPath.Substring(sVmdkPath.LastIndexOf("/") + 1);
                                if (!System.IO.File.Exists(sBackupPath + "\\" + dataCenter + "\\" + ipNode.Text + " " + strServer + "\\" + sFileName))
                                    continue;

                                serverNode.Nodes.Add("vmdk", sVmdkPath);
                            }
                        }
                    }
                }

                // Second pass: entries without the data-centre separator are collected without
                // duplicates and rendered as top-level hosts.
                lstDataCenter.Clear();
                
                foreach (string strIP in strIPList)
                {
                    if(strIP.Contains(SeparatorHypen))
                        continue;

                    if (!lstDataCenter.Contains(strIP))
                        lstDataCenter.Add(strIP);

                }


                TreeNode ipNode1;
                foreach (string strIP in lstDataCenter)
                {
                    if (string.IsNullOrEmpty(strIP.Trim()))
                        continue;

                    ipNode1 = tvVMwareRestore.Nodes.Add("ipaddr", strIP);

                    sServerName = string.Empty;
                    objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", strIP, "backupvm", ref sServerName);

                    if (!string.IsNullOrEmpty(sServerName))
                        strServerName = sServerName.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                    //Server node

                    foreach (string strServer in strServerName)
                    {
                        if (!System.IO.Directory.Exists(sBackupPath + "\\" + strIP + " " + strServer))
                            continue;

                        TreeNode serverNode = ipNode1.Nodes.Add("backupvm", strServer);

                        sVmdkList = string.Empty;
                        objUtil.ReadUserProfile(sBackupPath, "\\viminfo.ini", strIP + this.SeparatorHash + strServer, "vmdk", ref sVmdkList);

                        if (!string.IsNullOrEmpty(sVmdkList))
                            strVmdkList = sVmdkList.Trim().Split(new string[] { this.SeparatorHash }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (string sVmdkPath in strVmdkList)
                        {
                            sFileName = sVmdkPath.Substring(sVmdkPath.LastIndexOf("/") + 1);
                            if (!System.IO.File.Exists(sBackupPath + "\\" + strIP + " " + strServer + "\\" + sFileName))
                                continue;

                            serverNode.Nodes.Add("vmdk", sVmdkPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in VMwareControl.FillVMwareRestoreTree: " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Asks for the local backup destination until the user picks a folder that is not on a
        /// FAT32 volume and is writable, or cancels. Cancelling returns without touching
        /// txtTempPathBkp. Each rejected pick closes and disposes its dialog before a new one
        /// opens, and the finally block disposes a dialog left open by the cancel path or an
        /// exception.
        /// </summary>
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            UserControls.LocalFolderBrowseDialogForAdvanced objBrowseDialog = null;
            try
            {
                HideToolTipImage();
                string sSelectedPath = string.Empty;
                bool bResult = false;
                do
                {
                    objBrowseDialog = new LocalFolderBrowseDialogForAdvanced();
                    objBrowseDialog.IncludeNetworkDrive = true;
                    objBrowseDialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                    if (objBrowseDialog.ShowDialog() == DialogResult.OK)
                    {
                        sSelectedPath = objBrowseDialog.SelectedFolder;
                        if (!string.IsNullOrEmpty(sSelectedPath))
                        {
                            // FAT32 volumes are rejected outright; the message names the drive by
                            // the path's first character.
                            string sFileSystemType = objUtil.GetDriveFormat(sSelectedPath);

                            if (sFileSystemType.ToLowerInvariant() == "fat32")
                            {
                                MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizationString("VMWARE_BKP_DEST_DRIVE_FAT32"), sSelectedPath[0].ToString()), this.ELMERAIDRIVE);
                                bResult = false;
                            }
                            else
                            {
                                // Write access is tested only for non-FAT32 picks; a false result
                                // keeps the loop going.
                                bResult = objUtil.ChkforWriteAccess_Folder(sSelectedPath);
                                if (!bResult)
                                {
                                    MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), sSelectedPath), string.Empty, MessageBoxFormButtons.OK);
                                }
                            }
                        }
                    }
                    else
                        return;

                    objBrowseDialog.Close();
                    objBrowseDialog.Dispose();
                    objBrowseDialog = null;

                } while (!bResult);

                txtTempPathBkp.Text = sSelectedPath;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
            finally
            {
                if (objBrowseDialog != null)
                {
                    objBrowseDialog.Close();
                    objBrowseDialog.Dispose();
                    objBrowseDialog = null;
                }
            }
        }

        /// <summary>
        /// Picks the restore source folder, whose last path segment must equal IBIDVMWAREDATA, then
        /// sets the separators and the tree layout from its viminfo.ini. Cancelling leaves the
        /// previous folder and tree in place.
        /// </summary>
        private void btnBrowseVMWareDir_Click(object sender, EventArgs e)
        {
            UserControls.LocalFolderBrowseDialogForAdvanced objBrowseDialog = null;
            try
            {
                string sSelectedPath = string.Empty;

                do
                {
                    objBrowseDialog = new LocalFolderBrowseDialogForAdvanced();
                    objBrowseDialog.IncludeNetworkDrive = true;
                    objBrowseDialog.Caption = string.Format(LocalizationUtility.GetLocalizationString("VMWARE_SEL_BKP_DIR"), IBIDVMWAREDATA);
                    if (objBrowseDialog.ShowDialog() == DialogResult.OK)
                    {
                        sSelectedPath = objBrowseDialog.SelectedFolder;
                        // The warning repeats the required folder name; the loop condition below,
                        // comparing the last path segment, decides whether to ask again.
                        if (!sSelectedPath.Trim().EndsWith(this.IBIDVMWAREDATA))
                        {
                            MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizationString("VMWARE_SEL_BKP_DIR"), IBIDVMWAREDATA));
                        }
                    }
                    else
                        return;

                    objBrowseDialog.Close();
                    objBrowseDialog.Dispose();
                    objBrowseDialog = null;

                } while (Path.GetFileName(sSelectedPath) != this.IBIDVMWAREDATA);

                txtBackupDir.Text = sSelectedPath;

                string sSeparatorType = string.Empty;

                // [New_power] Backup=yes marks a backup written with the control-character
                // separators; any other or missing value means "#" and "--". This must run before
                // the tree builders, which split with these fields.
                objUtil.ReadUserProfile(txtBackupDir.Text.Trim(), "\\viminfo.ini", "New_power", "Backup", ref sSeparatorType);

                if (!string.IsNullOrEmpty(sSeparatorType))
                {
                    if (sSeparatorType.Trim().ToLower() == "yes")
                    {
                        SeparatorHash = Convert.ToChar(6).ToString();
                        SeparatorHypen = Convert.ToChar(9).ToString();
                    }
                    else
                    {
                        SeparatorHash = "#";
                        SeparatorHypen = "--";
                    }
                }
                else
                {
                    SeparatorHash = "#";
                    SeparatorHypen = "--";
                }

                sSeparatorType = string.Empty;

                // The ipaddr list decides the layout: any data-centre separator in it means a
                // vCenter backup. An empty or missing list leaves the tree unchanged.
                objUtil.ReadUserProfile(txtBackupDir.Text.Trim(), "\\viminfo.ini", "vmbackup", "ipaddr", ref sSeparatorType);
                if (!string.IsNullOrEmpty(sSeparatorType))
                {
                    if (sSeparatorType.Trim().Contains(SeparatorHypen))
                        FillRestoreTreeVcenter();
                    else
                        FillRestoreTreeEsx();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
            finally
            {
                if (objBrowseDialog != null)
                {
                    objBrowseDialog.Close();
                    objBrowseDialog.Dispose();
                    objBrowseDialog = null;
                }
            }
        }

        /// <summary>
        /// Validates the destination, collects the ticked VMs from the backup tree and writes the
        /// backup set in two steps. It first writes the set entry via WriteBackupSetXML, then
        /// "&lt;set file&gt;_bkpdata.txt" under AppDataPath\IBCOMMON\&lt;user&gt;\ in UTF-16. Any
        /// failed check, cancelled dialog or write error tells the user and returns false. The set
        /// name is "&lt;VMWARE_BKPSET&gt;(&lt;login IP&gt;)", plus "[Local]" for local-only
        /// backups, the same way btnScheduleNow_Click rebuilds it.
        /// </summary>
        private bool SaveBackupSet()
        {
            try
            {
                string sDataItem = string.Empty;
                string sVMWLoginType = string.Empty;
                VMDetails vmDetails;
                // This local list of VMDetails hides the field of the same name, which holds path
                // strings for SelectionRetain.
                List<VMDetails> lstCheckedItems = new List<VMDetails>();
                TreeNode parentNode = null;

                //If Backup path is empty then do not start the backup
                if (string.IsNullOrEmpty(this.txtTempPathBkp.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("MSG_VMW_SEL_TMP_PATH"));
                    return false;
                }

                //check if backup path is valid or not
                if (!Util.IsDriveReady(this.txtTempPathBkp.Text))
                {
                    // The message names the drive by the first three characters of the path, e.g.
                    // "D:\".
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("DISKIMG_SEL_DRIVE_NOT_READY"), this.txtTempPathBkp.Text.ToString().Substring(0, 3)), this.ELMERAIDRIVE);
                    return false;
                }

                string strBackup = this.txtTempPathBkp.Text.Trim();
                string strDriveName = strBackup[0].ToString();
                string strUNCPath = strBackup.Substring(0, 2);

                DriveInfo myDrive = new DriveInfo(strDriveName);

                // On a mapped network drive, the letter is converted to its UNC share and the
                // drive-mapping dialog is shown; an empty UNC or a cancelled dialog abandons the
                // save.
                if (myDrive.DriveType == DriveType.Network)
                {
                    string strUNCDrive = objUtil.LetterToUNCPath(strDriveName);

                    if (string.IsNullOrEmpty(strUNCDrive.Trim()))
                    {
                        MessageBoxForm.Show("Unable to get the UNC path for destination drive: " + strDriveName);
                        return false;
                    }
                    strBackup = strUNCDrive + System.IO.Path.DirectorySeparatorChar;
                    UserControls.DiskImageMapDetails objMapDrive = new DiskImageMapDetails(strDriveName, strUNCDrive);
                    objMapDrive.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                    DialogResult result = objMapDrive.ShowDialog();
                    objMapDrive.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                    if (result != DialogResult.OK)
                        return false;
                }

                string[] strValues;
                if (vmHostType == Util.VMwareHostType.Esx)
                {
                    try
                    {
                        sVMWLoginType = "esx";
                        foreach (TreeNode eachTreeNode in treeListViewCtrl1.TreeView.Nodes[0].Nodes)
                        {
                            if (eachTreeNode.Checked)
                            {
                                try
                                {
                                    strValues = eachTreeNode.FullPath.Trim().Split(new char[] { '\\' });
                                    vmDetails.strDataCentre = string.Empty;
                                    vmDetails.strIP = strValues[0];
                                    vmDetails.strVMName = strValues[1];
                                    Array myArray = (Array)eachTreeNode.Tag;
                                    vmDetails.strVMXPath = (string)myArray.GetValue(0);
                                    vmDetails.strVMSize = (string)myArray.GetValue(1);
                                    lstCheckedItems.Add(vmDetails);
                                    // Lets pending window messages run between items.
                                    Application.DoEvents();
                                }
                                catch
                                { }
                            }
                        }
                    }
                    catch
                    { }
                }
                else if (vmHostType == Util.VMwareHostType.vCenter)
                {
                    try
                    {
                        sVMWLoginType = "vcenter";

                        for (var i = 0; i < treeListViewCtrl1.TreeView.Nodes.Count; i++)
                        {
                            parentNode = treeListViewCtrl1.TreeView.Nodes[i];
                            foreach (TreeNode eachTVNode in parentNode.Nodes)
                            {
                                foreach (TreeNode eachTreeNode in eachTVNode.Nodes)
                                {
                                    if (eachTreeNode.Checked)
                                    {
                                        try
                                        {
                                            strValues = eachTreeNode.FullPath.Trim().Split(new char[] { '\\' });
                                            vmDetails.strDataCentre = strValues[0];
                                            vmDetails.strIP = strValues[1];
                                            vmDetails.strVMName = strValues[2];
                                            Array myArray = (Array)eachTreeNode.Tag;
                                            vmDetails.strVMXPath = (string)myArray.GetValue(0);
                                            vmDetails.strVMSize = (string)myArray.GetValue(1);
                                            lstCheckedItems.Add(vmDetails);
                                            Application.DoEvents();
                                        }
                                        catch
                                        { }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBoxForm.Show(ex.Message.ToString());
                    }
                }

                // Nothing ticked means nothing is written.
                if (lstCheckedItems.Count <= 0)
                {
                    MessageBoxForm.Show("Select the virtual machines for backup operation.");
                    return false;
                }
                List<string> itemList = new List<string>();
                int counter = 0;

                // Data lines look like vmcount=2, then vm1_datacentre=…, vm1_ip=…, vm1_name=…,
                // vm1_vmxpath=…, vm1_size=… for each VM, numbered from 1; ESX sets leave the data
                // centre empty.
                itemList.Add("vmcount=" + lstCheckedItems.Count.ToString());
                foreach (VMDetails eachItem in lstCheckedItems)
                {
                    counter++;
                    sDataItem = string.Format("vm{0}", counter.ToString() + "_datacentre=" + eachItem.strDataCentre);
                    itemList.Add(sDataItem);
                    sDataItem = string.Format("vm{0}", counter.ToString() + "_ip=" + eachItem.strIP);
                    itemList.Add(sDataItem);
                    sDataItem = string.Format("vm{0}", counter.ToString() + "_name=" + eachItem.strVMName);
                    itemList.Add(sDataItem);
                    sDataItem = string.Format("vm{0}", counter.ToString() + "_vmxpath=" + eachItem.strVMXPath);
                    itemList.Add(sDataItem);
                    sDataItem = string.Format("vm{0}", counter.ToString() + "_size=" + eachItem.strVMSize);
                    itemList.Add(sDataItem);
                }

                string BKPSetName = string.Format("{0}({1})", Constants.VMWARE_BKPSET, strLiginIP);

                if (rbLocalBkp.Checked)
                {
                    // With encryption chosen (index 1) the user must confirm, and answering No
                    // cancels the save; the chosen index is stored as VMwareLocalEnc in the
                    // machine profile.
                    if (cmbLocalEncrypt.SelectedIndex == 1)
                    {
                        if (MessageBoxForm.Show("Would you like to encrypt the local backup data?", MessageBoxFormButtons.YesNo) == DialogResult.No)
                            return false;
                    }

                    BKPSetName += "[Local]";
                    objUtil.WriteUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "VMwareLocalEnc", Convert.ToString(cmbLocalEncrypt.SelectedIndex));
                }

                // The set entry is written before the data file, so a failure here means no data
                // file is written.
                if (!objUtil.WriteBackupSetXML(BKPSetName, ApplicationDetails.UserName, BackupSetType.VMware))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSETXML"));
                    return false;
                }
            
                #region "User account info"

                // The data file starts with Server, Port, Username, Password (passed through
                // Util.EncryptPwd and quoted), BackupPath and LoginType ("esx" or "vcenter"), then
                // the VM lines and VMVersion, all joined by CRLF.
                string sWriteText = string.Format("Server={0}", strLiginIP);
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, ("Port=" + strLoginPort));
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, ("Username=" + strLoginUserName));
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, ("Password=\"" + Util.EncryptPwd(strLoginPassword) + "\""));
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, ("BackupPath=" + txtTempPathBkp.Text.Trim()));
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, ("LoginType=" + sVMWLoginType.Trim()));
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, string.Join(Environment.NewLine, itemList.ToArray()));
                sWriteText = string.Format("{0}\r\n{1}", sWriteText, ("VMVersion=" + strVMVersion.Trim()));

                string sBackupSetPath = objUtil.GetBackupsetFilename(BKPSetName, ApplicationDetails.UserName, false);
                if (!objUtil.WriteFile(string.Format(@"{0}\{1}\{2}\", ApplicationDetails.AppDataPath, "IBCOMMON", ApplicationDetails.UserName), sBackupSetPath + "_bkpdata.txt", sWriteText, Encoding.Unicode))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSET"));
                    return false;
                }
                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in VMware SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Forwards the login dialog's polling request to the host with this control as the sender.
        /// </summary>
        private void LoginVMware_StopServicePolling(object sender, Util.StatusEventArgs e)
        {
            if (StopServicePolling != null)
                StopServicePolling(this, e);
        }
        
        /// <summary>
        /// Saves the set and, only if that succeeds, asks the host to open the scheduler for it.
        /// </summary>
        private void btnScheduleNow_Click(object sender, EventArgs e)
        {
            try
            {
                HideToolTipImage();

                if (SaveBackupSet())
                {
                    // Rebuilt exactly as SaveBackupSet names it, so the scheduler opens the set
                    // just written.
                    string BKPSetName = string.Format("{0}({1})", Constants.VMWARE_BKPSET, strLiginIP);

                    if (LaunchSchedulerScreen != null)
                    {
                        LaunchSchedulerScreen(new ScheduleEventArgs()
                        {
                            BackupSet = rbLocalBkp.Checked ? BKPSetName + "[Local]" : BKPSetName,
                            IsLocalBackup = rbLocalBkp.Checked
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        private void MapDriveDetails_StopServicePolling(object sender, Util.StatusEventArgs e)
        {
            if (StopServicePolling != null)
                StopServicePolling(this, e);
        }

        protected string GetCheckedNodes(TreeNodeCollection tnc, bool isParentChecked, bool isParent = true)
        {
            StringBuilder sbCheckedNodesCollection = new StringBuilder();
            string sStringCheckedNodesCollection;
            string sChildCheckedNodesCollection;
            try
            {
                foreach (TreeNode tn in tnc)
                {
                    if (tn.Checked || ((isParent == false) && (isParentChecked == true)))
                    {
                        sStringCheckedNodesCollection = tn.Name + "=" + tn.FullPath.ToString();
                        if (sStringCheckedNodesCollection.Length > 0)
                        {
                            sbCheckedNodesCollection.AppendLine(sStringCheckedNodesCollection);
                        }
                    }

                    sChildCheckedNodesCollection = string.Empty;
                    // Passes this node's own tick state down, so inclusion through a ticked parent
                    // reaches one level only; deeper nodes must be ticked themselves.
                    sChildCheckedNodesCollection = GetCheckedNodes(tn.Nodes, tn.Checked, false);
                    if (sChildCheckedNodesCollection.Length > 0)
                    {
                        sbCheckedNodesCollection.AppendLine(sChildCheckedNodesCollection);
                    }
                }
                sStringCheckedNodesCollection = sbCheckedNodesCollection.ToString();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                sStringCheckedNodesCollection = string.Empty;
            }
            return sStringCheckedNodesCollection;
        }

        /// <summary>
        /// Starts the restore tool with the given arguments and blocks the calling worker thread,
        /// polling every 1.5 s, until the process exits. For versions 6.5 and 6.7 it also tries to
        /// append one output line per poll to vmwrestoretrace6.5.txt under "bin 6.5", ignoring read
        /// failures. A start failure is traced and the method returns normally, so callers judge
        /// success by the marker file instead.
        /// </summary>
        private void ShellExeVMRestore(string executablepath, string cmdlineargs, string srtVMVersion)
        {
            try
            {
                string sLogLine = string.Empty;
                StreamReader outPut = null;
                // The executable path is passed with forward slashes, and the tool runs with no
                // console window.
                Process myProcess = Process.Start(new ProcessStartInfo(executablepath.Replace('\\', '/'), cmdlineargs)
                {
                    UseShellExecute = false,
                    ErrorDialog = false,
                    CreateNoWindow = true,

                    RedirectStandardOutput = false,
                    Verb = "runas",
                    WindowStyle = ProcessWindowStyle.Hidden
                });

                try
                {
                    if (srtVMVersion.StartsWith("6.5") || srtVMVersion.StartsWith("6.7"))
                        outPut = myProcess.StandardOutput;
                }
                catch { }

                do
                {
                    // Sleeps before each exit check, so even a tool that fails at once costs at
                    // least 1.5 s.
                    Thread.Sleep(1500);
                    try
                    {
                        if (srtVMVersion.StartsWith("6.5") || srtVMVersion.StartsWith("6.7"))
                        {
                            sLogLine = outPut.ReadLine();
                            objUtil.File_WriteAppend(Application.StartupPath + "\\" + @"bin 6.5\", "vmwrestoretrace6.5.txt", sLogLine, true, true, 6, Encoding.ASCII);
                        }

                    }
                    catch { }
                } while (!myProcess.HasExited);
                
                try
                {
                    if (srtVMVersion.StartsWith("6.5") || srtVMVersion.StartsWith("6.7"))
                        outPut.Close();
                }
                catch { }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in VMwareControl.ShellExeVMRestore: " + ex.ToString());
            }
        }

        List<string> GetVmNameDetails(List<string> VmdkListItems, string sVmName, string sType)
        {
            List<string> lstVmNames = new List<string>();
            string sDisplayVmNames = string.Empty;
            string sDisplayVmdkName = string.Empty;
            string sDisplayPath = string.Empty;
            string sDirectoryPath = string.Empty;
            string sParentFolder = string.Empty;

            foreach (string sVmdkName in VmdkListItems)
            {
                sDisplayVmNames = string.Empty;
                sDisplayVmdkName = string.Empty;
                sDisplayPath = string.Empty;
                sDirectoryPath = string.Empty;

                string[] sVmdkDetials = sVmdkName.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

                // The "vmdk=" prefix is attached to the first part and removed there; the key
                // keeps backslashes between parts so ReplaceLastOccurrence in the worker can turn
                // it into the on-disk folder name.
                if (sVmdkDetials.Length == 4)
                {
                    sParentFolder = sVmdkDetials[0].ToString().Replace("vmdk=", string.Empty);
                    sDisplayVmNames = sParentFolder + '\\' + sVmdkDetials[1].ToString().Trim();
                    sDisplayVmdkName = sVmdkDetials[3].ToString().Trim();
                    sDisplayVmNames = sDisplayVmNames + '\\' + sVmdkDetials[2].ToString().Trim();
                    sDisplayPath = sVmdkName;
                }
                else if (sVmdkDetials.Length == 3)
                {
                    sDisplayVmNames = sVmdkDetials[0].ToString().Replace("vmdk=", string.Empty);
                    sDisplayVmNames = sDisplayVmNames + '\\' + sVmdkDetials[1].ToString().Trim();
                    sDisplayVmdkName = sVmdkDetials[2];
                    sDisplayPath = sVmdkName;
                }

                switch (sType)
                {
                    case "vmnames":
                        if (lstVmNames.Contains(sDisplayVmNames) == true)
                            continue;

                        lstVmNames.Add(sDisplayVmNames);
                        break;

                    case "vmdk":
                        if (sVmName.Trim().ToLower() != sDisplayVmNames.Trim().ToLower())
                            continue;
                        if (lstVmNames.Contains(sDisplayVmdkName) == true)
                            continue;

                        lstVmNames.Add(sDisplayVmdkName);
                        break;

                    case "fullpath":
                        if (sVmName.Trim().ToLower() == sDisplayVmNames.Trim().ToLower())
                        {
                            if (lstVmNames.Contains(sDisplayPath) == true)
                                continue;

                            lstVmNames.Add(sDisplayPath);
                        }

                        break;
                }
            }

            return lstVmNames;
        }

        public string ReplaceLastOccurrence(string Source, string Find, string Replace)
        {
            try
            {
                int place = Source.LastIndexOf(Find);
                if (place == -1)
                    return Source;
                string result = Source.Remove(place, Find.Length).Insert(place, Replace);
                return result;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                return Source;
            }
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends, whatever the outcome, re-enabling browse
        /// and restore and clearing IsRestoreInProgress.
        /// </summary>
        private void bgVMwRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                btnBrowseVMwareDir.Enabled = btnResore.Enabled = true;
                lblRestoreProgVMware.Hide();
                IsRestoreInProgress = false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Restore worker. It first makes sure the VDDK library for strVMVersion is present,
        /// downloading it if needed. Then, for each distinct VM in the argument list, it reads the
        /// VM's backup.ini settings, has Vmware.create_vm create or locate the VM, and uploads the
        /// disks through DoVMwareRestore. VMs that are powered on or fail creation go straight to
        /// the failure list. Label updates go through Invoke because this runs on a pool thread,
        /// and a summary is shown at the end.
        /// </summary>
        private void bgVMwRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                objUtil.Write_Trace("Entered bgVMwRestore_DoWork()");

                //Check vddk file is available to avoid crash due to Dynamically linked library is not found
                bool isDownloadRequired = AdvanceBackupInterface.IsVddkDownloadRequired(this.strVMVersion);

                // Only the label text depends on whether a download is needed; CheckVddkFileExist
                // below does the check and download, and a false result ends the restore with no
                // summary.
                if (isDownloadRequired)
                {
                    if (lblRestoreProgVMware.InvokeRequired)
                        lblRestoreProgVMware.Invoke(new MethodInvoker(delegate
                        {
                            lblRestoreProgVMware.Text = "Downloading Vddk file. Please wait. . .";
                        }));
                    else
                        lblRestoreProgVMware.Text = "Downloading VDDK library. . .";
                }

                ProgressType downloadProgresType = ProgressType.DownloadProgress;

                if (!AdvanceBackupInterface.CheckVddkFileExist(this.strVMVersion, downloadProgresType))
                {
                    objUtil.Write_Trace("[bgVMwRestore_DoWork]: Error in CheckVddkFileExist()");
                    return;
                }

                if (lblRestoreProgVMware.InvokeRequired)
                    lblRestoreProgVMware.Invoke(new MethodInvoker(delegate
                    {
                        lblRestoreProgVMware.Text = "VMware data restore operation is in progress. . .";
                    }));
                else
                    lblRestoreProgVMware.Text = "VMware data restore operation is in progress. . .";

                Vmware myvm = new Vmware();
                restoreVMSuccess.Clear();
                restoreVMFailure.Clear();

                // The argument is the list of "vmdk=…" lines collected in btnResore_Click.
                List<string> lstItemsToRestore = e.Argument as List<string>;
                List<string> lstVmNamesDetails = GetVmNameDetails(lstItemsToRestore, string.Empty, "vmnames");

                objUtil.Write_Trace("[bgVMwRestore_DoWork]: lstVmNamesDetails.Count : " + lstVmNamesDetails.Count);

                string datastore = string.Empty;
                string new_path = string.Empty;
                string poweron = string.Empty;
                string error_create = string.Empty;
                Hashtable HASH_VMRestore = null;

                List<string> lstUpdatedFullVmdkPath = new List<string>();

                foreach (string eachRecord in lstVmNamesDetails)
                {
                    try
                    {
                        datastore = string.Empty;
                        new_path = string.Empty;
                        error_create = string.Empty;
                        poweron = string.Empty;

                        HASH_VMRestore = new Hashtable();

                        List<string> lstFullVmdkPath = new List<string>();

                        List<string> lstVmdkDetails = GetVmNameDetails(lstItemsToRestore, eachRecord, "vmdk");
                        List<string> lstFullVmdkFilePath = new List<string>(lstVmdkDetails);

                        objUtil.Write_Trace("[bgVMwRestore_DoWork]: lstVmdkDetails.Count : " + lstVmdkDetails.Count);

                        List<string> lstUpdatedVmdkPath = new List<string>();

                        string tempVMName = eachRecord.Substring((eachRecord.LastIndexOf("\\") + 1));

                        string vmPath = strVMBackupDir + System.IO.Path.DirectorySeparatorChar + ReplaceLastOccurrence(eachRecord, "\\", " ") + System.IO.Path.DirectorySeparatorChar;

                        // The folder's size becomes the vmdkbytes entry of the config table;
                        // GetUpdatedVmdkDetailsList may rewrite the disk list sent to create_vm,
                        // while lstVmdkDetails keeps the tree's entries for the lookups below.
                        long vmSize = objUtil.GetVMLocalSize(vmPath);

                        objUtil.GetUpdatedVmdkDetailsList(vmPath, ref lstFullVmdkFilePath);

                        string guestId = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "guestid", ref guestId);

                        string scsicontroller = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "scsicontroller", ref scsicontroller);

                        string memoryMB = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "memoryMB", ref  memoryMB);
                        // Missing settings fall back to defaults: 0 MB memory, 1 CPU, 0 displays
                        // and video sizes, false for the flags and "automatic" 3D rendering. A
                        // value that is present but not numeric or boolean throws, and the catch
                        // below skips this VM.
                        int memoryMBInt = Convert.ToInt32((string.IsNullOrEmpty(memoryMB) ? "0" : memoryMB));

                        string numberOfCPU = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "numcpu", ref  numberOfCPU);
                        int numberOfCPUInt = Convert.ToInt32((string.IsNullOrEmpty(numberOfCPU) ? "1" : numberOfCPU));

                        string networkAdapter = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "network_adapter", ref networkAdapter);

                        string networkAdapter1 = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "network_adapter1", ref networkAdapter1);

                        string firmWare = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "firmware", ref firmWare);

                        string videoNumDisplay = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "VideonumDisplays", ref videoNumDisplay);
                        int videoNumDisplayInt = Convert.ToInt32((string.IsNullOrEmpty(videoNumDisplay) ? "0" : videoNumDisplay));

                        string videoRamSize = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "videoramsize", ref videoRamSize);
                        long videoRamSizeInt = Convert.ToInt32((string.IsNullOrEmpty(videoRamSize) ? "0" : videoRamSize));

                        string videoGraphicsMemory = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "videographicsmemory", ref videoGraphicsMemory);
                        long videoGraphicsMemoryInt = Convert.ToInt32((string.IsNullOrEmpty(videoGraphicsMemory) ? "0" : videoGraphicsMemory));

                        string videoGraphicsMemoryStr = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "videoramsizespecified", ref videoGraphicsMemoryStr);
                        bool videoGraphicsMemoryBool = Convert.ToBoolean((string.IsNullOrEmpty(videoGraphicsMemoryStr) ? "false" : videoGraphicsMemoryStr));

                        string video3dSupportStr = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "graphicsMemorySizeInKBSpecified", ref video3dSupportStr);
                        bool video3dSupportBool = Convert.ToBoolean((string.IsNullOrEmpty(video3dSupportStr) ? "false" : video3dSupportStr));

                        string video3dRender = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "video3drender", ref video3dRender);
                        video3dRender = (string.IsNullOrEmpty(video3dRender) ? "automatic" : video3dRender);

                        string enable3DSupport = string.Empty;
                        objUtil.ReadUserProfile(vmPath + "\\", "backup.ini", tempVMName, "enable3DSupport", ref enable3DSupport);
                        bool enable3DSupportBool = Convert.ToBoolean((string.IsNullOrEmpty(enable3DSupport) ? "false" : enable3DSupport));

                        objUtil.Write_Trace("[bgVMwRestore_DoWork]: Before create_vm()");
                        objUtil.Write_Trace("[bgVMwRestore_DoWork]: strLiginIP: " + strLiginIP + " strLoginUserName:" + strLoginUserName + " strLoginPort:" + strLoginPort + " tempVMName:" + tempVMName + " vmSize: " + vmSize + " guestId: " + guestId + " memoryMB:" + memoryMBInt + " scsicontroller:" + scsicontroller + " numberOfCPUInt: " + numberOfCPUInt + " networkAdapter:" + networkAdapter + " networkAdapter1:" + networkAdapter1 + " firmWare:" + firmWare
                                        + " videoNumDisplayInt:" + videoNumDisplayInt + " videoRamSizeInt:" + videoRamSizeInt + " videoGraphicsMemoryInt:" + videoGraphicsMemoryInt + " videoGraphicsMemoryBool: " + videoGraphicsMemoryBool + " video3dSupportBool:" + video3dSupportBool + " video3dRender:" + video3dRender + " video3GraphicsMemoryBool:" + enable3DSupportBool);

                        Hashtable hashVMConfig = PrepareHashTable(vmSize, guestId, memoryMBInt, scsicontroller, numberOfCPUInt, networkAdapter, networkAdapter1, firmWare, videoNumDisplayInt, videoRamSizeInt,
                                                            videoGraphicsMemoryInt, videoGraphicsMemoryBool, video3dSupportBool, video3dRender, enable3DSupportBool);

                        // create_vm returns by reference the datastore, a table mapping disk
                        // entries to their new paths, the new VM name, the power state and an
                        // error text.
                        myvm.create_vm(strLiginIP, strLoginUserName, strLoginPassword, strLoginPort, tempVMName, lstFullVmdkFilePath.ToArray(), ref datastore, ref HASH_VMRestore, ref new_path, ref poweron, ref error_create, ref hashVMConfig);

                        objUtil.Write_Trace("[bgVMwRestore_DoWork]: After create_vm()");
                        objUtil.Write_Trace("[bgVMwRestore_DoWork]: datastore: " + datastore + " new_vmname:" + new_path + " poweron:" + poweron + " error_create:" + error_create);

                        // A powered-on VM is not restored; it is recorded as failed and the loop
                        // moves to the next VM.
                        if (poweron.ToLowerInvariant() == "poweredon")
                        {
                            string errormsg = "Restore failed for Virtual machine: " + tempVMName + ".  Reason: VM is in Powered On state. Please switch off the virtual machine to continue restore.";
                            restoreVMFailure.Add(tempVMName);
                            objUtil.Write_Trace(errormsg);
                            if (error_create.Length > 0)
                                objUtil.Write_Trace(error_create);
                            continue;
                        }

                        if (error_create.Length > 0)
                        {
                            string sErrorMsg = "Unable to create the Virtual machine: " + tempVMName + ". Unable to upload vmdk files. Reason: " + error_create;
                            restoreVMFailure.Add(tempVMName);
                            objUtil.Write_Trace(sErrorMsg);
                            continue;
                        }

                        // When create_vm reports new names, each original line is rewritten with
                        // the new VM name and disk path so DoVMwareRestore targets them; otherwise
                        // the original lines are used as they are. The two lists are paired by
                        // index, so the mapped paths must match the "fullpath" lines in order and
                        // number; a shortfall throws and skips this VM.
                        if (HASH_VMRestore.Count > 0 && new_path.Length > 0)
                        {
                            for (int count = 0; count < lstVmdkDetails.Count; count++)
                            {
                                if (HASH_VMRestore.ContainsKey(lstVmdkDetails[count]))
                                {
                                    string new_vmdkpath = HASH_VMRestore[lstVmdkDetails[count]].ToString();
                                    lstFullVmdkPath.Add(new_vmdkpath);
                                }
                            }

                            lstUpdatedFullVmdkPath = GetVmNameDetails(lstItemsToRestore, eachRecord, "fullpath");

                            for (int count = 0; count < lstUpdatedFullVmdkPath.Count; count++)
                            {
                                string modifiedvmdkPath = GetModifiedVMPath(lstUpdatedFullVmdkPath[count], new_path, lstFullVmdkPath[count]);
                                lstUpdatedVmdkPath.Add(modifiedvmdkPath);
                            }
                        }
                        else
                        {
                            lstUpdatedVmdkPath = GetVmNameDetails(lstItemsToRestore, eachRecord, "fullpath");
                        }

                        // Adds this VM to the success or failure list.
                        DoVMwareRestore(lstUpdatedVmdkPath, tempVMName);
                        objUtil.Write_Trace("Exited bgVMwRestore_DoWork()");
                    }
                    catch (Exception ex1)
                    {
                        objUtil.Write_Trace("bgVMwRestore_DoWork(): Inside For loop: " + objUtil.FormatExceptionData(ex1));
                    }
                }
                                
                // Summary text: successful names joined by commas, then failed names followed by a
                // fixed reason line.
                StringBuilder resultStringBuilder = new StringBuilder();

                resultStringBuilder.Append("VMware Restore operation status summary:" + Environment.NewLine + Environment.NewLine);

                if (restoreVMSuccess.Count > 0)
                {
                    resultStringBuilder.Append("Restore operation completed successfully for following VM: " + Environment.NewLine);
                    string sSuccessTmp = string.Empty;

                    foreach (string srtVmName in restoreVMSuccess)
                    {
                        sSuccessTmp += srtVmName + ",";
                    }
                    sSuccessTmp = sSuccessTmp.TrimEnd(',');

                    resultStringBuilder.Append(sSuccessTmp);
                    resultStringBuilder.Append(Environment.NewLine + Environment.NewLine);
                }

                if (restoreVMFailure.Count > 0)
                {
                    resultStringBuilder.Append("Restore operation failed for following VM: " + Environment.NewLine);
                    string sFailureTmp = string.Empty;

                    foreach (string srtVmName in restoreVMFailure)
                    {
                        sFailureTmp += srtVmName + ",";
                    }

                    sFailureTmp = sFailureTmp.TrimEnd(',');

                    resultStringBuilder.Append(sFailureTmp);
                    resultStringBuilder.Append(Environment.NewLine);
                    resultStringBuilder.Append("Reason: Uploading of vmdk failed.");
                }

                // MessageBoxForm is a form and must be shown on the UI thread, so the worker
                // marshals it through Invoke; only the direct branch also writes the text to the
                // trace.
                if (this.InvokeRequired)
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        MessageBoxForm.Show(resultStringBuilder.ToString());
                    });
                }
                else
                {
                    MessageBoxForm.Show(resultStringBuilder.ToString());
                    objUtil.Write_Trace(resultStringBuilder.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_RESTORE_ERR") + ex.Message.ToString());
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Uploads each disk line of one VM with the vmdisk tool. For every line it finds the local
        /// disk file, builds the clone arguments, runs the tool through ShellExeVMRestore and
        /// checks for the inc_stat.txt marker. On 6.5/6.7 the arguments also carry the VM's MOREF
        /// and the host thumbprint. The VM counts as restored only if every run whose local file
        /// existed left the marker. A missing local file shows a message but does not mark the VM
        /// failed. The VM is recorded under its new name when create_vm renamed it.
        /// </summary>
        private void DoVMwareRestore(List<string> VmdkListItems, string originalvmName)
        {
            objUtil.Write_Trace("Entered DoVMwareRestore()");

            bool status = true;
            try
            {
                string sFolder = string.Empty;
                string sHostIP = string.Empty;
                string sVmName = string.Empty;
                string sDatastore = string.Empty;
                string sVmdkName = string.Empty;
                string sVmdkPath = string.Empty;
                string strvmdkargs = string.Empty;
                string strvmdkargsToDisplay = string.Empty;

                string exefile = Application.StartupPath + @"\bin\vmdisk.exe";
                string src_path = Application.StartupPath + @"\bin\";
                string dest_path = txtBackupDir.Text.Trim();

                // 6.5 and 6.7 use a separate tool and working folder; the later version checks in
                // this method must stay in step with this one.
                if (strVMVersion.StartsWith("6.5") || strVMVersion.StartsWith("6.7"))
                {
                    exefile = Application.StartupPath + @"\bin 6.5\" + "vmdisk6.5.exe";
                    src_path = Application.StartupPath + @"\bin 6.5\";
                }

                foreach (string strVmdk in VmdkListItems)
                {
                    try
                    {
                        string[] strVmdkDetails = strVmdk.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

                        if (strVmdkDetails.Length == 4)
                        {
                            sFolder = strVmdkDetails[0].ToString().Replace("vmdk=", string.Empty);
                            sHostIP = strVmdkDetails[1].ToString().Trim();
                            sDatastore = strVmdkDetails[3].ToString().Trim();
                            // The disk file name is the text after the last '/', e.g. "web.vmdk"
                            // from "[ds1] web/web.vmdk".
                            sVmdkName = strVmdkDetails[3].ToString().Trim().Substring(strVmdkDetails[3].ToString().Trim().LastIndexOf("/") + 1);
                            sVmName = strVmdkDetails[2].ToString().Trim();
                            sVmdkPath = dest_path + "\\" + sFolder + "\\" + sHostIP + " " + originalvmName + "\\" + sVmdkName;

                        }
                        else if (strVmdkDetails.Length == 3)
                        {
                            sFolder = strVmdkDetails[0].ToString().Replace("vmdk=", string.Empty);
                            sDatastore = strVmdkDetails[2].ToString().Trim();
                            sVmdkName = strVmdkDetails[2].ToString().Trim().Substring(strVmdkDetails[2].ToString().Trim().LastIndexOf("/") + 1);
                            sVmName = strVmdkDetails[1].ToString().Trim();
                            sVmdkPath = dest_path + "\\" + sFolder + " " + originalvmName + "\\" + sVmdkName;
                        }

                        if (File.Exists(sVmdkPath) == true)
                        {
                            strvmdkargsToDisplay = "-clone \"" + sVmdkPath + "\"" + " -host \"" + strLiginIP + "\" -user \"" + strLoginUserName + "\" -password \"******\" \"" + sDatastore + "\"";
                            strvmdkargs = "-clone \"" + sVmdkPath + "\"" + " -host \"" + strLiginIP + "\" -user \"" + strLoginUserName + "\" -password \"" + Util.EncryptPwd(strLoginPassword) + "\" \"" + sDatastore + "\"";

                            // For 6.5/6.7 the VM's MOREF is looked up by sVmName in the table from
                            // CLONE_MOREF_all; a missing entry is sent as an empty quoted value,
                            // and the whole table is written to both traces.
                            if (strVMVersion.StartsWith("6.5") || strVMVersion.StartsWith("6.7"))
                            {
                                Hashtable HASH_VMRestore_All = new Hashtable();
                                Vmware myvm = new Vmware();

                                //Getting MOREF
                                HASH_VMRestore_All = myvm.CLONE_MOREF_all(strLiginIP, strLoginUserName, strLoginPassword, strLoginPort, null, null);

                                //Getting Thumprint
                                string sThumprint = myvm.getThumbprint(strLiginIP);

                                string sMOREF = (string)HASH_VMRestore_All[sVmName];
                                if (string.IsNullOrEmpty(sMOREF))
                                    sMOREF = @"""""";

                                objUtil.Write_Trace("VMware Restore HASH_VMRestore:: ");
                                objUtil.File_WriteAppend(Application.StartupPath + "\\" + @"bin 6.5\", "vmwrestoretrace6.5.txt", "VMware Restore HASH_VMRestore:: ", true, true, 6, Encoding.ASCII);

                                foreach (DictionaryEntry de in HASH_VMRestore_All)
                                {
                                    objUtil.Write_Trace(string.Format("{0} = {1}", de.Key, de.Value));
                                    objUtil.File_WriteAppend(Application.StartupPath + "\\" + @"bin 6.5\", "vmwrestoretrace6.5.txt", string.Format("{0} = {1}", de.Key, de.Value), true, true, 6, Encoding.ASCII);
                                }

                                strvmdkargsToDisplay = "-clone \"" + sVmdkPath + "\"" + " -host \"" + strLiginIP + "\" -user \"" + strLoginUserName + "\" -password \"******\""
                                                       + " -vm" + " moref=\"" + sMOREF + "\"" + " -thumb \"" + sThumprint + "\" \"" + sDatastore + "\"";

                                strvmdkargs = "-clone \"" + sVmdkPath + "\"" + " -host \"" + strLiginIP + "\" -user \"" + strLoginUserName + "\" -password \"" + Util.EncryptPwd(strLoginPassword) + "\""
                                              + " -vm" + " moref=\"" + sMOREF + "\"" + " -thumb \"" + sThumprint + "\" \"" + sDatastore + "\"";
                            }

                            if (File.Exists(src_path + "psd.txt"))
                                Util.DeleteFileEx(src_path + "psd.txt");

                            StreamWriter sw = new StreamWriter(src_path + "psd.txt", false);
                            if (sw != null)
                            {
                                sw.Write(strLoginPassword);
                                sw.Close();
                            }

                            string strdestPath = @"bin\";
                            string strExeName = "vmdisk.exe";

                            if (strVMVersion.StartsWith("6.5") || strVMVersion.StartsWith("6.7"))
                            {
                                strExeName = "vmdisk6.5.exe";
                                strdestPath = @"bin 6.5\";
                            }

                            // The tool is checked with Util.IsExeRunning before it is refreshed
                            // from the startup folder into its bin folder; if the copy fails, the
                            // trace records it and whatever copy is already there is run.
                            Util.IsExeRunning(strExeName, true);

                            string sourcePath = System.Windows.Forms.Application.StartupPath.ToString().Trim() + "\\";
                            try
                            {
                                if (File.Exists(sourcePath + strExeName))
                                {
                                    File.Copy(sourcePath + strExeName, sourcePath + strdestPath + strExeName, true);
                                    File.SetAttributes(sourcePath + strdestPath + strExeName, FileAttributes.Normal);
                                }
                            }
                            catch (Exception ex)
                            {
                                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                            }

                            // Trace lines carry the argument string with the password shown as
                            // ******.
                            objUtil.Write_Trace("New VMware Restore commands:: cmdlineargs: " + strvmdkargsToDisplay);

                            string src_path_trace = string.Empty;
                            if (strVMVersion.StartsWith("6.5") || strVMVersion.StartsWith("6.7"))
                            {
                                src_path_trace = Application.StartupPath + "\\" + @"bin 6.5\";
                                objUtil.File_WriteAppend(src_path_trace, "vmwrestoretrace6.5.txt", "VMware Restore commands from GUI:: " + strvmdkargsToDisplay, true, true, 6, Encoding.ASCII);
                            }
                            else
                            {
                                src_path_trace = Application.StartupPath + "\\" + @"bin\";
                                objUtil.File_WriteAppend(src_path_trace, "vmwrestoretrace.txt", "VMware Restore commands from GUI:: " + strvmdkargsToDisplay, true, true, 6, Encoding.ASCII);
                            }

                            // inc_stat.txt in the tool's folder is deleted before the run and its
                            // presence afterwards is the only success signal, so a marker left
                            // from an earlier disk cannot count for this one.
                            string incstatus = src_path_trace + "inc_stat.txt";
                            if (File.Exists(incstatus))
                                Util.DeleteFileEx(incstatus);

                            ShellExeVMRestore(exefile, strvmdkargsToDisplay, strVMVersion);

                            if (File.Exists(src_path + "psd.txt"))
                                Util.DeleteFileEx(src_path + "psd.txt");

                            string sStatus = string.Empty;
                            if (!File.Exists(incstatus))
                            {
                                // The status text names both the original and the new VM when
                                // create_vm renamed it.
                                if (!string.IsNullOrEmpty(sVmName) && sVmName != originalvmName)
                                    sStatus = "Uploading of vmdk failed for Virtual Machine. \nOriginal VM Name: " + originalvmName + " Updated VM Name:" + sVmName + " Vmdk:" + sVmdkName;
                                else
                                    sStatus = "Uploading of vmdk failed for Virtual Machine: " + sVmName + " Vmdk:" + sVmdkName;

                                // One failed disk marks the whole VM as failed.
                                status = false;
                            }
                            else
                            {
                                if (!string.IsNullOrEmpty(sVmName) && sVmName != originalvmName)
                                    sStatus = "Uploading of vmdk completed for Virtual Machine. \nOriginal VM Name: " + originalvmName + " Updated VM Name: " + sVmName + " Vmdk:" + sVmdkName;
                                else
                                    sStatus = "Uploading of vmdk completed for Virtual Machine: " + sVmName + " Vmdk:" + sVmdkName;
                            }

                            objUtil.Write_Trace("[DoVMwareRestore] : " + sStatus);
                        }
                        else
                        {
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_VMDK_NOT_FOUND") +
                                                "\n" + sVmdkPath);
                        }
                    }
                    catch (Exception ex1)
                    {
                        objUtil.Write_Trace("DoVMwareRestore(): Inside for loop: " + objUtil.FormatExceptionData(ex1));
                    }
                }

                // sVmName here comes from the last disk line processed, so the rename check uses
                // that line's name.
                if (status)
                {
                    if (!string.IsNullOrEmpty(sVmName) && sVmName != originalvmName)
                        restoreVMSuccess.Add(sVmName);
                    else
                        restoreVMSuccess.Add(originalvmName);
                }
                else
                {
                    if (!string.IsNullOrEmpty(sVmName) && sVmName != originalvmName)
                        restoreVMFailure.Add(sVmName);
                    else
                        restoreVMFailure.Add(originalvmName);
                }

                objUtil.Write_Trace("Exited DoVMwareRestore()");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Packs the VM settings read from backup.ini into the table create_vm receives as
        /// hashVMConfig. The key strings are passed exactly as written, so changing one changes
        /// what that call receives. All keys differ, so Add cannot throw here.
        /// </summary>
        private Hashtable PrepareHashTable(long vmSize, string guestId, int memoryMBInt, string scsicontroller, int numberOfCPUInt, string networkAdapter, string networkAdapter1, string firmWare, int videoNumDisplayInt, long videoRamSizeInt, long videoGraphicsMemoryInt, bool videoGraphicsMemoryBool, bool video3dSupportBool, string video3dRender, bool video3GraphicsMemoryBool)
        {
            Hashtable hsh = new Hashtable();

            try
            {
                hsh.Add("vmdkbytes", vmSize);
                hsh.Add("guestid", guestId);
                hsh.Add("memeory_inmb", memoryMBInt);
                hsh.Add("scscicontroller", scsicontroller);
                hsh.Add("numcpu", numberOfCPUInt);
                hsh.Add("network_adapter", networkAdapter);
                hsh.Add("network_adapter1", networkAdapter1);
                hsh.Add("firmware", firmWare);
                hsh.Add("videonumdisplay", videoNumDisplayInt);
                hsh.Add("videoramsize", videoRamSizeInt);
                hsh.Add("videographicsmemory", videoGraphicsMemoryInt);
                hsh.Add("bvideoramsizespecified", videoGraphicsMemoryBool);
                hsh.Add("bvideo3dsupport", video3dSupportBool);
                hsh.Add("svideo3drender", video3dRender);
                hsh.Add("bvideo3graphicsmemory", video3GraphicsMemoryBool);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }

            return hsh;
        }

        private string GetModifiedVMPath(string oldPath, string newVMName, string newVmdkName)
        {
            string sModifiedPath = string.Empty;
            try
            {
                string[] sOldPath = oldPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

                if (sOldPath.Length == 4)
                {
                    string sFolder = sOldPath[0];
                    string svmName = sOldPath[1].ToString().Trim();
                    sModifiedPath = sFolder + '\\' + svmName + '\\' + newVMName + '\\' + newVmdkName;
                }
                else if (sOldPath.Length == 3)
                {
                    string sFolder = sOldPath[0];
                    sModifiedPath = sFolder + '\\' + newVMName + '\\' + newVmdkName;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }

            return sModifiedPath;
        }

        /// <summary>
        /// Validates the restore selection on the UI thread, confirms with the user and resolves a
        /// mapped network drive to its UNC path. It then starts bgVMwRestore with the "vmdk=" lines
        /// of every ticked disk. Every early return leaves the buttons enabled and no restore
        /// running.
        /// </summary>
        private void btnResore_Click(object sender, EventArgs e)
        {
            string tempVMName = string.Empty;

            string sFolder = string.Empty;
            string sVmName = string.Empty;
            string sDatastore = string.Empty;
            string sVmdkName = string.Empty;

            // Captured before validation so the worker's folder paths start from the chosen
            // directory; replaced below by the UNC form for network drives.
            this.strVMBackupDir = txtBackupDir.Text.Trim();
            string sMsg = string.Empty;

            List<string> selectedVmdkItems = new List<string>();

            try
            {
                if (string.IsNullOrEmpty(txtBackupDir.Text.Trim()))
                {
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizationString("VMWARE_SEL_BKP_DIR"), this.IBIDVMWAREDATA));
                    txtBackupDir.Focus();
                    return;
                }

                string strExeFullPath = Application.StartupPath + @"\bin\vmdisk.exe";
                if (strVMVersion.StartsWith("6.5") || strVMVersion.StartsWith("6.7"))
                    strExeFullPath = Application.StartupPath + @"\bin 6.5\" + @"vmdisk6.5.exe";

                // Only the children of each top node are passed, so data-centre and host roots
                // produce no lines, and only "vmdk=" lines are kept because the worker restores
                // per disk.
                for (int treeCount = 0; treeCount < tvVMwareRestore.Nodes.Count; treeCount++)
                {
                    string sCheckedNodes = GetCheckedNodes(tvVMwareRestore.Nodes[treeCount].Nodes, false, true);

                    char[] sepLines = new[] { '\r', '\n' };
                    string[] res = sCheckedNodes.Split(sepLines, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string str in res)
                    {
                        if (str.StartsWith("vmdk="))
                            selectedVmdkItems.Add(str);
                    }
                }

                if (selectedVmdkItems.Capacity <= 0)
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_SEL_VM_4_RESTORE"));
                    return;
                }

                #region " Checking whether the user has registry key "

                object data = null;
                data = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Wow6432Node\VMware, Inc.\VMware Virtual Disk Development Kit", "VerifySSLCertificates");

                if (data == null)
                {
                    if (!Util.WriteIntoRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Wow6432Node\VMware, Inc.\VMware Virtual Disk Development Kit", "VerifySSLCertificates", "0", "DWORD"))
                    {
                        objUtil.Write_Trace(@"Error: Unable to write into registry - HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\VMware, Inc.\VMware Virtual Disk Development Kit");
                        return;
                    }
                }

                #endregion

                string sVirtualMachines = string.Empty;
                string sVirtualDisk = string.Empty;

                foreach (string srtVmdk in selectedVmdkItems)
                {
                    tempVMName = srtVmdk.Substring(srtVmdk.LastIndexOf(@"\") + 1);
                    sVmName = tempVMName.Substring(0, tempVMName.IndexOf("/"));
                    if (!sVirtualMachines.Contains(sVmName))
                        sVirtualMachines = sVirtualMachines + "\n" + sVmName;

                    sVirtualDisk = srtVmdk.Substring(srtVmdk.IndexOf(@"\") + 1);
                    sVirtualDisk = sVirtualDisk.Substring(0, sVirtualDisk.IndexOf(@"\"));
                    sVmdkName = sVmdkName + "\n" + sVirtualDisk + " : " + tempVMName;
                }

                // The warning lists the overwrite and power-off notes; Cancel stops before any
                // drive mapping or restore starts.
                sMsg = LocalizationUtility.GetLocalizationString("VMWARE_WARNING");
                sMsg = sMsg + "\n\n* " + LocalizationUtility.GetLocalizationString("VMWARE_RST_OVERWRITE_VMDK").Trim();
                sMsg = sMsg + "\n\n* " + LocalizationUtility.GetLocalizationString("VMWARE_OFF_VM_BE_4_RST").Trim();
                if (MessageBoxForm.Show(sMsg, MessageBoxFormButtons.OKCancel) == DialogResult.Cancel)
                    return;

                #region "Code for network drive"

                // A network letter drive is replaced by its UNC share: "Z:\data" with share
                // "\\server\share" becomes "\\server\share\data". If the mapping dialog returns a
                // different UNC path, that one is substituted.
                string backupPath = strVMBackupDir;
                string strDriveName = backupPath[0].ToString();
                if (char.IsLetter(strDriveName, 0))
                {
                    DriveInfo myDrive = new DriveInfo(strDriveName);
                    if (myDrive.DriveType == DriveType.Network)
                    {
                        string strBackupUNCImage = objUtil.LetterToUNCPath(strDriveName);
                        if (string.IsNullOrEmpty(strBackupUNCImage.Trim()))
                        {
                            MessageBoxForm.Show("VMWare Restore: Unable to get the UNC path of the source drive: " + strDriveName);
                            return;
                        }

                        backupPath = strBackupUNCImage + backupPath.Substring(2);

                        objUtil.Write_Trace("VMWareRestore UNC Path - Old: " + backupPath);

                        DiskImageMapDetails objMapDrive = new DiskImageMapDetails(strDriveName, strBackupUNCImage);
                        objMapDrive.StopServicePolling += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);
                        DialogResult result = objMapDrive.ShowDialog();
                        objMapDrive.StopServicePolling -= new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(MapDriveDetails_StopServicePolling);

                        if (result != DialogResult.OK)
                            return;
                        else
                        {
                            if (!string.IsNullOrEmpty(objMapDrive.UNCPath) && objMapDrive.UNCPath != strBackupUNCImage)
                                backupPath = backupPath.Replace(strBackupUNCImage, objMapDrive.UNCPath);
                        }

                        objUtil.Write_Trace("VMWareRestore UNC Path: After update: " + backupPath);

                        this.strVMBackupDir = backupPath;
                    }
                }

                #endregion

                // Buttons are disabled and the flag set before the worker starts;
                // RunWorkerCompleted undoes both.
                btnBrowseVMwareDir.Enabled = btnResore.Enabled = false;
                IsRestoreInProgress = true;
                lblRestoreProgVMware.Show();
                bgVMwRestore.RunWorkerAsync(selectedVmdkItems);
            }
            catch (Exception ex)
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizationString("VMWARE_ERR_WHILE_RST") + ex.Message.ToString());
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Removes one node's check box by sending TVM_SETITEM with TVIF_STATE, the state-image
        /// mask and state 0. The TVITEM is copied into unmanaged memory for the call and freed
        /// afterwards. The node must already have a window handle.
        /// </summary>
        private void HideCheckBox(TreeNode node)
        {
            try
            {
                TVITEM tvi;
                tvi = new TVITEM();
                tvi.hItem = node.Handle;
                tvi.mask = TVIF_STATE;
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                tvi.state = 0;

                IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(tvi));
                Marshal.StructureToPtr(tvi, lParam, false);

                SendMessage(node.TreeView.Handle, TVM_SETITEM, IntPtr.Zero, lParam);
                Marshal.FreeHGlobal(lParam);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Owner-draw hook for the restore tree. Data-centre, host and disk nodes lose their check
        /// boxes and are drawn by the system; VM nodes keep theirs and only their text is painted,
        /// in black, at the node bounds. As a result, only VM nodes can be ticked by the user.
        /// </summary>
        private void tvVMwareRestore_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            try
            {
                if (e.Node.Name == ("ipaddr") || e.Node.Name == ("datacentre") || e.Node.Name == ("vmdk"))
                {
                    HideCheckBox(e.Node);
                    e.DrawDefault = true;
                }
                else
                {
                    e.Graphics.DrawString(e.Node.Text, e.Node.TreeView.Font, Brushes.Black, e.Node.Bounds.X, e.Node.Bounds.Y);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Copies a node's tick to its children, except for host nodes. Setting Checked on a child
        /// raises AfterCheck again, so a ticked VM ticks all its disks, which is how
        /// GetCheckedNodes finds the disks to restore.
        /// </summary>
        private void tvVMwareRestore_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Name.ToString().ToLowerInvariant() != "ipaddr")
                {
                    foreach (TreeNode tn in e.Node.Nodes)
                    {
                        tn.Checked = e.Node.Checked;
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Invalidates the owner-drawn tree after expansion so the newly shown nodes are repainted
        /// through tvVMwareRestore_DrawNode.
        /// </summary>
        private void tvVMwareRestore_AfterExpand(object sender, TreeViewEventArgs e)
        {
            try
            {
                tvVMwareRestore.Invalidate();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Sets the balloon text on click; toolTip1 then shows it on hover with its configured
        /// delays.
        /// </summary>
        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(this.pictOnlineBkpHelp, "Backup VMware virtual machine(s) data to \nlocal destination and upload to cloud.");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Same as the online help icon, with the local-backup text.
        /// </summary>
        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(this.pictLocalBkpHelp, "Backup VMware virtual machine(s) \ndata to local destination.");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Sets each descendant's tick to whether its FullPath is in lstCheckedItems, clearing
        /// ticks that do not match; the node passed in is left as it is, and an exception ends the
        /// walk silently.
        /// </summary>
        void CheckRecursive(TreeNode treeNode)
        {
            try
            {
                foreach (TreeNode tn in treeNode.Nodes)
                {
                    if (lstCheckedItems.Contains(tn.FullPath))
                        tn.Checked = true;
                    else
                        tn.Checked = false;

                    CheckRecursive(tn);
                }
            }
            catch
            { }
        }

        private void SelectionRetain(string backupSet)
        {
            try
            {
                string userName = string.Empty;
                string sFullPath = string.Empty;

                if (objUtil == null)
                    return;

                this.lstCheckedItems.Clear();
                this.txtTempPathBkp.Text = string.Empty;
                objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref userName);

                List<Util.VMListDeatils> lstVMListDeatails = objUtil.GetVMwareBackupsetContent(userName, backupSet);

                if (lstVMListDeatails.Count > 0)
                {
                    foreach (Util.VMListDeatils eachListObj in lstVMListDeatails)
                    {
                        sFullPath = eachListObj.vm_datacentre + @"\" + eachListObj.vm_ip + @"\" + eachListObj.vm_name;

                        if (!this.lstCheckedItems.Contains(sFullPath.Trim(new char[] { '\\' })))
                            this.lstCheckedItems.Add(sFullPath.Trim(new char[] { '\\' }));
                    }

                    this.txtTempPathBkp.Text = lstVMListDeatails[0].vmSrvDetails.BackupPath.TrimEnd(new char[] { '\\' }) + @"\";
                }

                foreach (TreeNode tn in this.treeListViewCtrl1.TreeView.Nodes)
                {
                    CheckRecursive(tn);
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Fires on both check and uncheck, and acts only when the button becomes checked: it
        /// disables the encryption combo, sets the online path label, refits the path box and
        /// restores the online set's selections.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbOnlineBkp.Checked)
                {
                    this.cmbLocalEncrypt.Enabled = false;
                    this.BackupTypeValue = BackupType.OnlineBackup;

                    this.lblLocalBkpPathVM.Text = LocalizationUtility.GetLocalizationString("LBL_VMWARE_ONLINE_BKP_PATH");
                    this.txtTempPathBkp.Left = this.lblLocalBkpPathVM.Right + 5;
                    this.txtTempPathBkp.Width = this.btnBkpBrowsePath.Left - this.txtTempPathBkp.Left - 5;
                    this.btnBkpBrowsePath.Enabled = true;

                    this.lblVMwareBackup.Text = LocalizationUtility.GetLocalizationString("VMWARE_VM_BKP_TO_ACC");

                    string backupSet = string.Format("{0}({1})", Constants.VMWARE_BKPSET, strLiginIP);
                    SelectionRetain(backupSet);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Acts only when the button becomes checked. It enables the encryption combo and picks the
        /// plain or encrypted path label from the combo's index. It offers the stored portable
        /// drive as the default path when the box is empty, and restores the selections saved for
        /// the "[Local]" set.
        /// </summary>
        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbLocalBkp.Checked)
                {
                    this.cmbLocalEncrypt.Enabled = true;
                    this.BackupTypeValue = BackupType.LocalBackup;

                    if(cmbLocalEncrypt.SelectedIndex == 0)
                        this.lblLocalBkpPathVM.Text = LocalizationUtility.GetLocalizationString("LBL_VMWARE_LOCAL_BKP_PATH");
                    else
                        this.lblLocalBkpPathVM.Text = LocalizationUtility.GetLocalizationString("LBL_VMWARE_LOCAL_ENC_BKP_PATH");
                    this.txtTempPathBkp.Left = this.lblLocalBkpPathVM.Right + 5;
                    this.txtTempPathBkp.Width = this.btnBkpBrowsePath.Left - this.txtTempPathBkp.Left - 5;
                                        
                    // This new Util instance hides the field for the rest of the branch; the catch
                    // below still uses the field.
                    Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                    string portableDrive = string.Empty;
                    objUtil.ReadUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref portableDrive);

                    if (portableDrive.Length > 0)
                    {
                        portableDrive = portableDrive[0].ToString(); //Incase the drive is E: then the value might be E\\:\\
                        if (string.IsNullOrEmpty(txtTempPathBkp.Text.Trim()))
                            this.txtTempPathBkp.Text = portableDrive + @":\";
                        
                        this.btnBkpBrowsePath.Enabled = true;
                    }

                    this.lblVMwareBackup.Text = LocalizationUtility.GetLocalizationString("VMWARE_TO_YOUR_MACHINE");

                    string backupSet = string.Format("{0}({1}){2}", Constants.VMWARE_BKPSET, strLiginIP, "[Local]");
                    SelectionRetain(backupSet);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }
        
        /// <summary>
        /// Keeps the path label in step with the encryption choice and refits the path box to the
        /// label's new width.
        /// </summary>
        private void cmbLocalEncrypt_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbLocalEncrypt.SelectedIndex == 0)
                    this.lblLocalBkpPathVM.Text = LocalizationUtility.GetLocalizationString("LBL_VMWARE_LOCAL_BKP_PATH");
                else
                    this.lblLocalBkpPathVM.Text = LocalizationUtility.GetLocalizationString("LBL_VMWARE_LOCAL_ENC_BKP_PATH");
                this.txtTempPathBkp.Left = this.lblLocalBkpPathVM.Right + 5;
                this.txtTempPathBkp.Width = this.btnBkpBrowsePath.Left - this.txtTempPathBkp.Left - 5;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Splits the tree-list width 30/50/20 across its three columns, so 610 px gives 183, 305
        /// and 122, and hides the CBT tooltip; any failure, such as missing columns, is ignored.
        /// </summary>
        private void VMwareControl_Resize(object sender, EventArgs e)
        {
            try
            {
                treeListViewCtrl1.ListView.Columns[0].Width = treeListViewCtrl1.Width * 30 / 100;
                treeListViewCtrl1.ListView.Columns[1].Width = treeListViewCtrl1.Width * 50 / 100;
                treeListViewCtrl1.ListView.Columns[2].Width = treeListViewCtrl1.Width * 20 / 100;

                HideToolTipImage();
            }
            catch
            { }
        }

        /// <summary>
        /// Hides the CBT tooltip image and label and stops timer1; called on clicks, resize, timer
        /// ticks and before launching or browsing.
        /// </summary>
        private void HideToolTipImage()
        {
            try
            {
                this.picToolTipImage.Visible = this.lblToolTipMessage.Visible = false;
                timer1.Stop();
                timer1.Enabled = false;
            }
            catch
            { }
        }

        /// <summary>
        /// Shows the CBT explanation in a picture-based tooltip above the help icon and starts
        /// timer1 to hide it, with the link area covering the "disabling CBT" phrase. With the
        /// designer values (icon Left 591, Top 378, width 13, image 353 × 135), X = 591 + 6 − 353 +
        /// 20 = 264 and Y = 378 − 135 + 1 = 244.
        /// </summary>
        private void pictCBTHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string message = "The CBT feature tracks disk sectors that have been modified\non the virtual disk and supports fast incremental backup.\n\nRead more for details on disabling CBT manually";
                this.lblToolTipMessage.Text = message;
                int linkStartingPoint = message.IndexOf("disabling CBT");
                this.lblToolTipMessage.LinkArea = new System.Windows.Forms.LinkArea(linkStartingPoint, "disabling CBT".Length);
                this.picToolTipImage.Location = new Point(this.pictCBTHelp.Left + this.pictCBTHelp.Width / 2 - this.picToolTipImage.Width + 20, this.pictCBTHelp.Top - this.picToolTipImage.Height + 1);
                this.lblToolTipMessage.Parent = (Control)this.picToolTipImage; //Setting label Parent to image so that tooltip background will not loose its traparentcy
                this.lblToolTipMessage.Location = new Point(5, 25);
                this.picToolTipImage.Visible = this.lblToolTipMessage.Visible = true;
                this.lblToolTipMessage.BringToFront();
                timer1.Enabled = true;
                timer1.Start();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// timer1 has a 10 s interval; the first tick hides the tooltip and stops the timer, so it
        /// fires once per showing.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                HideToolTipImage();
            }
            catch
            { }
        }
        
        /// <summary>
        /// Opens the CBT help address from resources, or a built-in fallback when the resource is
        /// empty, with the system's default handler; any failure is ignored.
        /// </summary>
        private void lblToolTipMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string url = ResourceDictionary.Resources.GetResource("CBTFAQLINK");

                if (string.IsNullOrEmpty(url))
                    url = "https://help.example/vmware-faq-cbt.htm#vmCBT";

                Process.Start(url);
            }
            catch
            { }
        }

        /// <summary>
        /// Clicking anywhere else on the backup panel closes the CBT tooltip.
        /// </summary>
        private void pnlVMwareBackup_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                HideToolTipImage();
            }
            catch
            { }
        }

        /// <summary>
        /// Clicking the tooltip image itself also closes it.
        /// </summary>
        private void picToolTip_Click(object sender, EventArgs e)
        {
            try
            {
                HideToolTipImage();
            }
            catch
            { }
        }

        #endregion

        #region " Native Methods "

        /// <summary>
        /// Managed copy of the Win32 TVITEM structure; sequential layout keeps the field order
        /// identical to the native struct, because HideCheckBox marshals it byte for byte into the
        /// message.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        }

        #endregion

        #region " structures "

        /// <summary>
        /// One VM as parsed from login output or read back from the backup tree; a value type, so
        /// lists hold independent copies.
        /// </summary>
        private struct VMDetails
        {
            /// <summary>
            /// For vCenter records parsed by UpdateDictionaryEsx this holds the host, since the
            /// caller strips the data centre first; SaveBackupSet fills it with the real data
            /// centre from the tree path.
            /// </summary>
            public string strDataCentre;
            /// <summary>
            /// Left empty by UpdateDictionaryEsx and filled from the tree path in SaveBackupSet.
            /// </summary>
            public string strIP;
            public string strVMName;
            public string strVMXPath;
            public string strVMSize;
        }

        /// <summary>
        /// Backup mode held in BackupTypeValue.
        /// </summary>
        enum BackupType
        {
            OnlineBackup,
            LocalBackup,
            Both
        };
        #endregion

        #region " Component Designer generated code "

        /// <summary>
        /// Designer container; Dispose releases toolTip1 and timer1 through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlVMwareBackup;
        private UserControls.CustomButton btnBkpBrowsePath;
        private System.Windows.Forms.TextBox txtTempPathBkp;
        private System.Windows.Forms.Label lblLocalBkpPathVM;
        private UserControls.CustomButton btnScheduleNow;
        private System.Windows.Forms.Label lblVMwareBackup;
        private System.Windows.Forms.Panel pnlVMwareRestore;
        private System.Windows.Forms.Label lblRestoreProgVMware;
        private UserControls.CustomButton btnBrowseVMwareDir;
        private System.Windows.Forms.TextBox txtBackupDir;
        private System.Windows.Forms.Label lblSelVMwareDir;
        private UserControls.CustomButton btnResore;
        private System.Windows.Forms.Label lblVMwareRestore;
        private System.Windows.Forms.TreeView tvVMwareRestore;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBkp;
        private System.Windows.Forms.RadioButton rbOnlineBkp;
        private System.Windows.Forms.ToolTip toolTip1;
        private AdvanceBackup.VMware.TreeListViewCtrl treeListViewCtrl1;
        private System.Windows.Forms.ComboBox cmbLocalEncrypt;
        private System.Windows.Forms.Label lblCBTMessage;
        private System.Windows.Forms.PictureBox pictCBTHelp;
        private System.Windows.Forms.LinkLabel lblToolTipMessage;
        private System.Windows.Forms.PictureBox picToolTipImage;
        private System.Windows.Forms.Timer timer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The backup and restore panels share the same position and size, and
        /// Launch shows one and hides the other. Check boxes are enabled only on the restore tree,
        /// whose check and expand events drive disk selection.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VMwareControl));
            this.pnlVMwareBackup = new System.Windows.Forms.Panel();
            this.lblToolTipMessage = new System.Windows.Forms.LinkLabel();
            this.picToolTipImage = new System.Windows.Forms.PictureBox();
            this.pictCBTHelp = new System.Windows.Forms.PictureBox();
            this.lblCBTMessage = new System.Windows.Forms.Label();
            this.treeListViewCtrl1 = new AdvanceBackup.VMware.TreeListViewCtrl();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.cmbLocalEncrypt = new System.Windows.Forms.ComboBox();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBkp = new System.Windows.Forms.RadioButton();
            this.rbOnlineBkp = new System.Windows.Forms.RadioButton();
            this.btnBkpBrowsePath = new UserControls.CustomButton();
            this.txtTempPathBkp = new System.Windows.Forms.TextBox();
            this.lblLocalBkpPathVM = new System.Windows.Forms.Label();
            this.btnScheduleNow = new UserControls.CustomButton();
            this.lblVMwareBackup = new System.Windows.Forms.Label();
            this.pnlVMwareRestore = new System.Windows.Forms.Panel();
            this.tvVMwareRestore = new System.Windows.Forms.TreeView();
            this.lblRestoreProgVMware = new System.Windows.Forms.Label();
            this.btnBrowseVMwareDir = new UserControls.CustomButton();
            this.txtBackupDir = new System.Windows.Forms.TextBox();
            this.lblSelVMwareDir = new System.Windows.Forms.Label();
            this.btnResore = new UserControls.CustomButton();
            this.lblVMwareRestore = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.pnlVMwareBackup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picToolTipImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCBTHelp)).BeginInit();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlVMwareRestore.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlVMwareBackup
            // 
            this.pnlVMwareBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlVMwareBackup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlVMwareBackup.Controls.Add(this.lblToolTipMessage);
            this.pnlVMwareBackup.Controls.Add(this.picToolTipImage);
            this.pnlVMwareBackup.Controls.Add(this.pictCBTHelp);
            this.pnlVMwareBackup.Controls.Add(this.lblCBTMessage);
            this.pnlVMwareBackup.Controls.Add(this.treeListViewCtrl1);
            this.pnlVMwareBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlVMwareBackup.Controls.Add(this.btnBkpBrowsePath);
            this.pnlVMwareBackup.Controls.Add(this.txtTempPathBkp);
            this.pnlVMwareBackup.Controls.Add(this.lblLocalBkpPathVM);
            this.pnlVMwareBackup.Controls.Add(this.btnScheduleNow);
            this.pnlVMwareBackup.Controls.Add(this.lblVMwareBackup);
            this.pnlVMwareBackup.Location = new System.Drawing.Point(11, 10);
            this.pnlVMwareBackup.Name = "pnlVMwareBackup";
            this.pnlVMwareBackup.Size = new System.Drawing.Size(670, 486);
            this.pnlVMwareBackup.TabIndex = 1;
            this.pnlVMwareBackup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pnlVMwareBackup_MouseClick);
            // 
            // lblToolTipMessage
            // 
            this.lblToolTipMessage.AutoSize = true;
            this.lblToolTipMessage.BackColor = System.Drawing.Color.White;
            this.lblToolTipMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblToolTipMessage.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblToolTipMessage.Location = new System.Drawing.Point(265, 446);
            this.lblToolTipMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblToolTipMessage.Name = "lblToolTipMessage";
            this.lblToolTipMessage.Size = new System.Drawing.Size(78, 15);
            this.lblToolTipMessage.TabIndex = 134;
            this.lblToolTipMessage.TabStop = true;
            this.lblToolTipMessage.Text = "ToolTipLabel";
            this.lblToolTipMessage.Visible = false;
            this.lblToolTipMessage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblToolTipMessage_LinkClicked);
            // 
            // picToolTipImage
            // 
            this.picToolTipImage.BackColor = System.Drawing.Color.Transparent;
            this.picToolTipImage.Image = global::AdvanceBackup.Properties.Resources.ide_cbt_tooltip;
            this.picToolTipImage.Location = new System.Drawing.Point(159, 113);
            this.picToolTipImage.Name = "picToolTipImage";
            this.picToolTipImage.Size = new System.Drawing.Size(353, 135);
            this.picToolTipImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picToolTipImage.TabIndex = 133;
            this.picToolTipImage.TabStop = false;
            this.picToolTipImage.Visible = false;
            this.picToolTipImage.Click += new System.EventHandler(this.picToolTip_Click);
            // 
            // pictCBTHelp
            // 
            this.pictCBTHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictCBTHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictCBTHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictCBTHelp.Image")));
            this.pictCBTHelp.Location = new System.Drawing.Point(591, 378);
            this.pictCBTHelp.Name = "pictCBTHelp";
            this.pictCBTHelp.Size = new System.Drawing.Size(13, 13);
            this.pictCBTHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictCBTHelp.TabIndex = 130;
            this.pictCBTHelp.TabStop = false;
            this.pictCBTHelp.Click += new System.EventHandler(this.pictCBTHelp_Click);
            // 
            // lblCBTMessage
            // 
            this.lblCBTMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCBTMessage.AutoSize = true;
            this.lblCBTMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCBTMessage.ForeColor = System.Drawing.Color.Blue;
            this.lblCBTMessage.Location = new System.Drawing.Point(29, 377);
            this.lblCBTMessage.Name = "lblCBTMessage";
            this.lblCBTMessage.Size = new System.Drawing.Size(560, 15);
            this.lblCBTMessage.TabIndex = 129;
            this.lblCBTMessage.Text = "Note: Change Block Tracking (CBT) is automatically enabled for VMs to perform incremental backups.";
            // 
            // treeListViewCtrl1
            // 
            this.treeListViewCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListViewCtrl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.treeListViewCtrl1.BackColor = System.Drawing.Color.Transparent;
            this.treeListViewCtrl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeListViewCtrl1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.treeListViewCtrl1.Location = new System.Drawing.Point(31, 83);
            this.treeListViewCtrl1.Name = "treeListViewCtrl1";
            this.treeListViewCtrl1.Size = new System.Drawing.Size(610, 280);
            this.treeListViewCtrl1.TabIndex = 128;
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.cmbLocalEncrypt);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBkp);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBkp);
            this.pnlBackupOptions.Location = new System.Drawing.Point(31, 40);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(608, 29);
            this.pnlBackupOptions.TabIndex = 125;
            // 
            // cmbLocalEncrypt
            // 
            this.cmbLocalEncrypt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLocalEncrypt.FormattingEnabled = true;
            this.cmbLocalEncrypt.Items.AddRange(new object[] {
            "Do not encrypt local backup data",
            "Encrypt local backup data"});
            this.cmbLocalEncrypt.Location = new System.Drawing.Point(350, 4);
            this.cmbLocalEncrypt.Margin = new System.Windows.Forms.Padding(6, 3, 2, 3);
            this.cmbLocalEncrypt.Name = "cmbLocalEncrypt";
            this.cmbLocalEncrypt.Size = new System.Drawing.Size(189, 23);
            this.cmbLocalEncrypt.TabIndex = 57;
            this.cmbLocalEncrypt.SelectedIndexChanged += new System.EventHandler(this.cmbLocalEncrypt_SelectedIndexChanged);
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(118, 8);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 55;
            this.pictOnlineBkpHelp.TabStop = false;
            this.pictOnlineBkpHelp.Click += new System.EventHandler(this.pictOnlineBkpHelp_Click);
            // 
            // pictLocalBkpHelp
            // 
            this.pictLocalBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictLocalBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictLocalBkpHelp.Image")));
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(540, 8);
            this.pictLocalBkpHelp.Name = "pictLocalBkpHelp";
            this.pictLocalBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictLocalBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLocalBkpHelp.TabIndex = 54;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(560, 5);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(50, 19);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            // 
            // rbLocalBkp
            // 
            this.rbLocalBkp.AutoSize = true;
            this.rbLocalBkp.Location = new System.Drawing.Point(250, 5);
            this.rbLocalBkp.Name = "rbLocalBkp";
            this.rbLocalBkp.Size = new System.Drawing.Size(126, 19);
            this.rbLocalBkp.TabIndex = 3;
            this.rbLocalBkp.Text = "Local Backup Only";
            this.rbLocalBkp.UseVisualStyleBackColor = true;
            this.rbLocalBkp.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBkp
            // 
            this.rbOnlineBkp.AutoSize = true;
            this.rbOnlineBkp.Checked = true;
            this.rbOnlineBkp.Location = new System.Drawing.Point(11, 5);
            this.rbOnlineBkp.Name = "rbOnlineBkp";
            this.rbOnlineBkp.Size = new System.Drawing.Size(189, 19);
            this.rbOnlineBkp.TabIndex = 2;
            this.rbOnlineBkp.TabStop = true;
            this.rbOnlineBkp.Text = "Local Backup + Cloud Backup";
            this.rbOnlineBkp.UseVisualStyleBackColor = true;
            this.rbOnlineBkp.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnBkpBrowsePath
            // 
            this.btnBkpBrowsePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBkpBrowsePath.AutoSize = true;
            this.btnBkpBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.btnBkpBrowsePath.BorderThicknes = 0;
            this.btnBkpBrowsePath.CornerRadius.All = 4;
            this.btnBkpBrowsePath.CornerRadius.BottomLeft = 4;
            this.btnBkpBrowsePath.CornerRadius.BottomRight = 4;
            this.btnBkpBrowsePath.CornerRadius.TopLeft = 4;
            this.btnBkpBrowsePath.CornerRadius.TopRight = 4;
            this.btnBkpBrowsePath.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBkpBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBkpBrowsePath.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBkpBrowsePath.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBkpBrowsePath.CustomStyle.EndPoint1 = 0;
            this.btnBkpBrowsePath.CustomStyle.EndPoint2 = 0;
            this.btnBkpBrowsePath.CustomStyle.HasMultiColor = false;
            this.btnBkpBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBkpBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBkpBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBkpBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBkpBrowsePath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBkpBrowsePath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBkpBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBkpBrowsePath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBkpBrowsePath.ForeColor = System.Drawing.Color.White;
            this.btnBkpBrowsePath.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBkpBrowsePath.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBkpBrowsePath.ImageStyle.ShowImage = false;
            this.btnBkpBrowsePath.Location = new System.Drawing.Point(611, 406);
            this.btnBkpBrowsePath.Name = "btnBkpBrowsePath";
            this.btnBkpBrowsePath.Size = new System.Drawing.Size(32, 24);
            this.btnBkpBrowsePath.TabIndex = 12;
            this.btnBkpBrowsePath.Text = ". . .";
            this.btnBkpBrowsePath.UseVisualStyleBackColor = false;
            this.btnBkpBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // txtTempPathBkp
            // 
            this.txtTempPathBkp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTempPathBkp.BackColor = System.Drawing.SystemColors.Window;
            this.txtTempPathBkp.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTempPathBkp.Location = new System.Drawing.Point(206, 409);
            this.txtTempPathBkp.Name = "txtTempPathBkp";
            this.txtTempPathBkp.ReadOnly = true;
            this.txtTempPathBkp.Size = new System.Drawing.Size(401, 21);
            this.txtTempPathBkp.TabIndex = 11;
            // 
            // lblLocalBkpPathVM
            // 
            this.lblLocalBkpPathVM.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLocalBkpPathVM.AutoSize = true;
            this.lblLocalBkpPathVM.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblLocalBkpPathVM.Location = new System.Drawing.Point(29, 412);
            this.lblLocalBkpPathVM.Name = "lblLocalBkpPathVM";
            this.lblLocalBkpPathVM.Size = new System.Drawing.Size(171, 15);
            this.lblLocalBkpPathVM.TabIndex = 10;
            this.lblLocalBkpPathVM.Text = "VMware local backup location ";
            // 
            // btnScheduleNow
            // 
            this.btnScheduleNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScheduleNow.AutoSize = true;
            this.btnScheduleNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnScheduleNow.BackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.BorderThicknes = 0;
            this.btnScheduleNow.CornerRadius.All = 4;
            this.btnScheduleNow.CornerRadius.BottomLeft = 4;
            this.btnScheduleNow.CornerRadius.BottomRight = 4;
            this.btnScheduleNow.CornerRadius.TopLeft = 4;
            this.btnScheduleNow.CornerRadius.TopRight = 4;
            this.btnScheduleNow.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnScheduleNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnScheduleNow.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnScheduleNow.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnScheduleNow.CustomStyle.EndPoint1 = 0;
            this.btnScheduleNow.CustomStyle.EndPoint2 = 0;
            this.btnScheduleNow.CustomStyle.HasMultiColor = false;
            this.btnScheduleNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnScheduleNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnScheduleNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnScheduleNow.FlatAppearance.BorderSize = 0;
            this.btnScheduleNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScheduleNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnScheduleNow.ForeColor = System.Drawing.Color.White;
            this.btnScheduleNow.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnScheduleNow.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnScheduleNow.ImageStyle.ShowImage = false;
            this.btnScheduleNow.Location = new System.Drawing.Point(534, 446);
            this.btnScheduleNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.Name = "btnScheduleNow";
            this.btnScheduleNow.Size = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.TabIndex = 8;
            this.btnScheduleNow.Text = "Schedule &Now";
            this.btnScheduleNow.UseVisualStyleBackColor = false;
            this.btnScheduleNow.Click += new System.EventHandler(this.btnScheduleNow_Click);
            // 
            // lblVMwareBackup
            // 
            this.lblVMwareBackup.AutoSize = true;
            this.lblVMwareBackup.BackColor = System.Drawing.Color.Transparent;
            this.lblVMwareBackup.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblVMwareBackup.Location = new System.Drawing.Point(29, 2);
            this.lblVMwareBackup.Name = "lblVMwareBackup";
            this.lblVMwareBackup.Size = new System.Drawing.Size(380, 16);
            this.lblVMwareBackup.TabIndex = 6;
            this.lblVMwareBackup.Text = "Backup your VMware virtual machine data to your account";
            // 
            // pnlVMwareRestore
            // 
            this.pnlVMwareRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlVMwareRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlVMwareRestore.Controls.Add(this.tvVMwareRestore);
            this.pnlVMwareRestore.Controls.Add(this.lblRestoreProgVMware);
            this.pnlVMwareRestore.Controls.Add(this.btnBrowseVMwareDir);
            this.pnlVMwareRestore.Controls.Add(this.txtBackupDir);
            this.pnlVMwareRestore.Controls.Add(this.lblSelVMwareDir);
            this.pnlVMwareRestore.Controls.Add(this.btnResore);
            this.pnlVMwareRestore.Controls.Add(this.lblVMwareRestore);
            this.pnlVMwareRestore.Location = new System.Drawing.Point(10, 12);
            this.pnlVMwareRestore.Name = "pnlVMwareRestore";
            this.pnlVMwareRestore.Size = new System.Drawing.Size(670, 486);
            this.pnlVMwareRestore.TabIndex = 17;
            // 
            // tvVMwareRestore
            // 
            this.tvVMwareRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tvVMwareRestore.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tvVMwareRestore.CheckBoxes = true;
            this.tvVMwareRestore.ItemHeight = 20;
            this.tvVMwareRestore.Location = new System.Drawing.Point(31, 102);
            this.tvVMwareRestore.Name = "tvVMwareRestore";
            this.tvVMwareRestore.Size = new System.Drawing.Size(610, 328);
            this.tvVMwareRestore.TabIndex = 126;
            this.tvVMwareRestore.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvVMwareRestore_AfterCheck);
            this.tvVMwareRestore.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvVMwareRestore_AfterExpand);
            // 
            // lblRestoreProgVMware
            // 
            this.lblRestoreProgVMware.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRestoreProgVMware.AutoSize = true;
            this.lblRestoreProgVMware.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreProgVMware.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreProgVMware.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgVMware.Location = new System.Drawing.Point(31, 453);
            this.lblRestoreProgVMware.Name = "lblRestoreProgVMware";
            this.lblRestoreProgVMware.Size = new System.Drawing.Size(291, 16);
            this.lblRestoreProgVMware.TabIndex = 16;
            this.lblRestoreProgVMware.Text = "VMware data restore operation is in progress . . .";
            this.lblRestoreProgVMware.Visible = false;
            // 
            // btnBrowseVMwareDir
            // 
            this.btnBrowseVMwareDir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseVMwareDir.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseVMwareDir.BorderThicknes = 0;
            this.btnBrowseVMwareDir.CornerRadius.All = 4;
            this.btnBrowseVMwareDir.CornerRadius.BottomLeft = 4;
            this.btnBrowseVMwareDir.CornerRadius.BottomRight = 4;
            this.btnBrowseVMwareDir.CornerRadius.TopLeft = 4;
            this.btnBrowseVMwareDir.CornerRadius.TopRight = 4;
            this.btnBrowseVMwareDir.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnBrowseVMwareDir.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnBrowseVMwareDir.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnBrowseVMwareDir.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnBrowseVMwareDir.CustomStyle.EndPoint1 = 0;
            this.btnBrowseVMwareDir.CustomStyle.EndPoint2 = 0;
            this.btnBrowseVMwareDir.CustomStyle.HasMultiColor = false;
            this.btnBrowseVMwareDir.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowseVMwareDir.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnBrowseVMwareDir.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnBrowseVMwareDir.FlatAppearance.BorderSize = 0;
            this.btnBrowseVMwareDir.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseVMwareDir.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseVMwareDir.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseVMwareDir.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseVMwareDir.ForeColor = System.Drawing.Color.White;
            this.btnBrowseVMwareDir.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnBrowseVMwareDir.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnBrowseVMwareDir.ImageStyle.ShowImage = false;
            this.btnBrowseVMwareDir.Location = new System.Drawing.Point(610, 59);
            this.btnBrowseVMwareDir.Name = "btnBrowseVMwareDir";
            this.btnBrowseVMwareDir.Size = new System.Drawing.Size(32, 24);
            this.btnBrowseVMwareDir.TabIndex = 12;
            this.btnBrowseVMwareDir.Text = ". . .";
            this.btnBrowseVMwareDir.UseVisualStyleBackColor = false;
            this.btnBrowseVMwareDir.Click += new System.EventHandler(this.btnBrowseVMWareDir_Click);
            // 
            // txtBackupDir
            // 
            this.txtBackupDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBackupDir.BackColor = System.Drawing.SystemColors.Window;
            this.txtBackupDir.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtBackupDir.Location = new System.Drawing.Point(177, 62);
            this.txtBackupDir.Name = "txtBackupDir";
            this.txtBackupDir.ReadOnly = true;
            this.txtBackupDir.Size = new System.Drawing.Size(430, 21);
            this.txtBackupDir.TabIndex = 11;
            // 
            // lblSelVMwareDir
            // 
            this.lblSelVMwareDir.AutoSize = true;
            this.lblSelVMwareDir.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSelVMwareDir.Location = new System.Drawing.Point(31, 65);
            this.lblSelVMwareDir.Name = "lblSelVMwareDir";
            this.lblSelVMwareDir.Size = new System.Drawing.Size(167, 15);
            this.lblSelVMwareDir.TabIndex = 10;
            this.lblSelVMwareDir.Text = "Select VMware backup folder ";
            // 
            // btnResore
            // 
            this.btnResore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResore.AutoSize = true;
            this.btnResore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnResore.BackColor = System.Drawing.Color.Transparent;
            this.btnResore.BorderThicknes = 0;
            this.btnResore.CornerRadius.All = 4;
            this.btnResore.CornerRadius.BottomLeft = 4;
            this.btnResore.CornerRadius.BottomRight = 4;
            this.btnResore.CornerRadius.TopLeft = 4;
            this.btnResore.CornerRadius.TopRight = 4;
            this.btnResore.CustomStyle.BorderColor = System.Drawing.Color.Empty;
            this.btnResore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(9)))), ((int)(((byte)(114)))), ((int)(((byte)(159)))));
            this.btnResore.CustomStyle.Color1 = System.Drawing.Color.Empty;
            this.btnResore.CustomStyle.Color2 = System.Drawing.Color.Empty;
            this.btnResore.CustomStyle.EndPoint1 = 0;
            this.btnResore.CustomStyle.EndPoint2 = 0;
            this.btnResore.CustomStyle.HasMultiColor = false;
            this.btnResore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnResore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(144)))), ((int)(((byte)(196)))));
            this.btnResore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(119)))), ((int)(((byte)(177)))));
            this.btnResore.FlatAppearance.BorderSize = 0;
            this.btnResore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnResore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnResore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnResore.ForeColor = System.Drawing.Color.White;
            this.btnResore.ImageStyle.ImageSize = new System.Drawing.Size(0, 0);
            this.btnResore.ImageStyle.Padding = new System.Windows.Forms.Padding(0);
            this.btnResore.ImageStyle.ShowImage = false;
            this.btnResore.Location = new System.Drawing.Point(530, 446);
            this.btnResore.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnResore.Name = "btnResore";
            this.btnResore.Size = new System.Drawing.Size(110, 27);
            this.btnResore.TabIndex = 8;
            this.btnResore.Text = "&Restore Now";
            this.btnResore.UseVisualStyleBackColor = false;
            this.btnResore.Click += new System.EventHandler(this.btnResore_Click);
            // 
            // lblVMwareRestore
            // 
            this.lblVMwareRestore.AutoSize = true;
            this.lblVMwareRestore.BackColor = System.Drawing.Color.Transparent;
            this.lblVMwareRestore.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblVMwareRestore.Location = new System.Drawing.Point(29, 16);
            this.lblVMwareRestore.Name = "lblVMwareRestore";
            this.lblVMwareRestore.Size = new System.Drawing.Size(362, 16);
            this.lblVMwareRestore.TabIndex = 6;
            this.lblVMwareRestore.Text = "Restore VMware virtual machine data from your backup";
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 200;
            this.toolTip1.ShowAlways = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 10000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // VMwareControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlVMwareBackup);
            this.Controls.Add(this.pnlVMwareRestore);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "VMwareControl";
            this.Size = new System.Drawing.Size(690, 510);
            this.Resize += new System.EventHandler(this.VMwareControl_Resize);
            this.pnlVMwareBackup.ResumeLayout(false);
            this.pnlVMwareBackup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picToolTipImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCBTHelp)).EndInit();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlVMwareRestore.ResumeLayout(false);
            this.pnlVMwareRestore.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
