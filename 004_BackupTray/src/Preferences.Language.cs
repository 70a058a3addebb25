  /*
   * Handles the Preferences form's tooltips, update checks, menu clicks and switching of the
   * interface language. Languages are bound into a combo box. Picking a different one asks the
   * user to confirm a restart. On yes, ChangeApplicationLanguage saves the code, sets the UI
   * culture, re-renders this form and any open child forms, and sends the change over TCP before
   * the app restarts and closes. The isChangeLanguageLoading flag is raised around every
   * programmatic SelectedValue change so the selection handler ignores those changes.
   */
  using System;
  using System.Collections.Generic;
  using System.Resources;
  using System.Threading;
  using System.Globalization;
  using System.Windows.Forms;
  using System.Xml.XPath;
  using System.Security.AccessControl;
  using System.Media;
  using UserControls;
  using IDComponent.Utility;
  using IDComponent.Localization;
  using AppResource = IDComponent.AppResource;
  using TCP = IDComponent.TCP;
  using Utility = UserControls.Utility;

  namespace BackupTray
  {
    public partial class Preferences : Form
    {
      #region Events
      private void btnUpgrade_MouseHover(object sender, EventArgs e)
      {
        try
        {
          // The text is looked up on each hover, so it follows the current language; any exception
          // is swallowed.
          toolTips.SetToolTip(this.btnUpgrade, AppResource.ToolTips.GetLocalizationString("TT_UPGRADEHIGHSTORAGE"));
        }
        catch { }
      }
      private void btnCheckUpdate_Click(object sender, EventArgs e)
      {
        try
        {
          this.CheckForUpdates();
        }
        catch { }
      }
      private void btnCheckUpdate_MouseHover(object sender, EventArgs e)
      {
        try
        {
          // The localized format string's placeholder is filled with strPortable.
          toolTips.SetToolTip(this.btnCheckUpdate, string.Format(AppResource.ToolTips.GetLocalizationString("TT_CHECKLATEST"), strPortable));
        }
        catch { }
      }

      private void BindLanguages()
      {
        // Setting DataSource and SelectedValue raises SelectedIndexChanged; the flag keeps the
        // handler from prompting for a restart while binding.
        this.isChangeLanguageLoading = true;

        // A BindingSource over the dictionary yields KeyValuePair items: Value is the shown name
        // and Key is the language code.
        this.cmbChooseLanguages.DataSource = new BindingSource(LocalizationLanguages.dictLanguages, null);
        this.cmbChooseLanguages.DisplayMember = "Value";
        this.cmbChooseLanguages.ValueMember = "Key";
        this.cmbChooseLanguages.SelectedValue = LocalizationResourceManager.Instance.UserChosenLanguage;

        this.isChangeLanguageLoading = false;
      }

      private void cmbChooseLanguages_SelectedIndexChanged(object sender, EventArgs e)
      {
        try
        {
          if (this.cmbChooseLanguages.SelectedValue != null)
          {
            // The cast holds because the items come from the dictLanguages binding; Value is the
            // display name shown in the prompt.
            var selectedItem = ((KeyValuePair<string, string>)this.cmbChooseLanguages.SelectedItem);
            // Programmatic changes, and picks equal to the current language, end here without a
            // prompt.
            if (this.isChangeLanguageLoading || LocalizationResourceManager.Instance.UserChosenLanguage == this.cmbChooseLanguages.SelectedValue.ToString())
            {
              return;
            }

            // The prompt text is looked up and shown while the UI culture is en-US; the next line
            // restores the user's current language.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            DialogResult promptForRestartResult = MessageBoxForm.Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_RESTART_APP"), selectedItem.Value, Util.ProductName), "", MessageBoxFormButtons.YesNo);
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            if (promptForRestartResult == DialogResult.Yes)
            {
              // Passing false means the new language is also sent over TCP.
              ChangeApplicationLanguage(this.cmbChooseLanguages.SelectedValue.ToString(), false);
              Util.RestartApp();
              this.ApplicationClose();
            }
            else
            {
              // On No, the combo is set back to the saved language under the guard, so reverting
              // does not prompt again.
              this.isChangeLanguageLoading = true;
              this.cmbChooseLanguages.SelectedValue = LocalizationResourceManager.Instance.UserChosenLanguage;
              this.isChangeLanguageLoading = false;
            }
          }
        }
        catch (Exception e1)
        {
          objUtil.Write_Trace("Exception in : cmbChooseLanguages_SelectedIndexChanged " + e1.ToString());
        }
      }

      private void ChangeApplicationLanguage(string selectedLanguage, bool isFromMainUI)
      {
        // Picking the current language again does nothing. Otherwise the old language is kept as
        // the previous one before being overwritten.
        if (LocalizationResourceManager.Instance.UserChosenLanguage != selectedLanguage)
        {
          string langcode = selectedLanguage.ToString();
          LocalizationResourceManager.Instance.UserChosenPrevLanguage = LocalizationResourceManager.Instance.UserChosenLanguage;
          LocalizationResourceManager.Instance.UserChosenLanguage = langcode;
          // The code is stored under the CurrentLanguage key in the user profile file.
          objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CurrentLanguage", langcode);
          // The culture must be set before RerenderWindow so controls render in the new language.
          Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
          this.RerenderWindow();
          this.isChangeLanguageLoading = true;
          this.cmbChooseLanguages.SelectedValue = LocalizationResourceManager.Instance.UserChosenLanguage;
          this.isChangeLanguageLoading = false;
          if (!isFromMainUI)
          {
            // The CurrentLanguage command is sent only when isFromMainUI is false.
            TCP.TCPClientWrapper.Instance.SendMessage(new TCP.TCPCommand(TCP.Commands.CurrentLanguage, langcode));
          }
        }
      }

      private void RerenderWindow()
      {
        // Alignment runs after rendering, so it uses the sizes of the re-rendered controls. Child
        // forms are refreshed only if they exist.
        UserControls.Utility.LocalizationUtility.RenderControls(this);
        this.RefreshContextMenuStrips();
        this.AlignControlsByApplication();
        this.AlignCommonControls();
        this.AlignUpdateControls();
        this.toolTips.SetToolTip(this.pictHelp, AppResource.ToolTips.GetLocalizationString("MSG_ONLINE_HELP"));
        if (this.frm_ManageSch != null) { this.frm_ManageSch.RerenderWindow(); }
        if (this.frmSendReport != null) { this.frmSendReport.RerenderWindow(); }
        if (this.frmViewLogs != null) { this.frmViewLogs.RerenderWindow(); }
        if (this.frmStatusNotify != null) { UserControls.Utility.LocalizationUtility.RenderControls(this.frmStatusNotify); }
        if (this.frmNotifyBackupStatus != null) { UserControls.Utility.LocalizationUtility.RenderControls(this.frmNotifyBackupStatus); }
        if (this.frmNotifyArea != null) { UserControls.Utility.LocalizationUtility.RenderControls(this.frmNotifyArea); }
        if (this.frmProgress != null) { this.frmProgress.RerenderWindow(); }
        this.mnuLaunchBriveDor.Text = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_START"), strPortable);
      }

      private void AlignUpdateControls()
      {
        // Left margins centre each control in the panel. Example: panel 400 and logo 100 give a
        // margin of 150; a button of 80 gets 160. The version label reuses the logo's margin so it
        // lines up with the logo.
        int parentColumnCenterPosition = (this.updateFlowPanel.Width / 2);
        int logoColumnCenterPosition = (this.pict_Logo.Width / 2);
        int btnColumnCenterPosition = (this.btnCheckUpdate.Width / 2);

        this.pict_Logo.Margin = new Padding(parentColumnCenterPosition - logoColumnCenterPosition, this.pict_Logo.Margin.Top, this.pict_Logo.Margin.Right, this.pict_Logo.Margin.Bottom);
        this.lbl_Version_Pref.Margin = new Padding(parentColumnCenterPosition - logoColumnCenterPosition, this.lbl_Version_Pref.Margin.Top, 
          this.lbl_Version_Pref.Margin.Right, this.lbl_Version_Pref.Margin.Bottom);
        this.btnCheckUpdate.Margin = new Padding(parentColumnCenterPosition - btnColumnCenterPosition, this.btnCheckUpdate.Margin.Top, this.btnCheckUpdate.Margin.Right, this.btnCheckUpdate.Margin.Bottom);
      }

      private void item_Click(object sender, EventArgs e)
      {
        // The clicked menu item's text becomes displayusername before progress is shown.
        ToolStripMenuItem ts = sender as ToolStripMenuItem;
        displayusername = ts.Text;
        notifyIconTray_Progress(true);

      }
      private void toolStripMenuItem7_Click(object sender, EventArgs e)
      {
        // IsSettingsCall is set before launching, and a FlipBriveDor command with an empty payload
        // follows.
        IsSettingsCall = true;
        this.LaunchBriveDor();
        TCP.TCPClientWrapper.Instance.SendMessage(new TCP.TCPCommand(TCP.Commands.FlipBriveDor, string.Empty));
      }
      #endregion

      private void button1_Click(object sender, EventArgs e)
      {
        objUtil.ReadExcludeItems(true);
      }

      protected override void Dispose(bool disposing)
      {
        // Container components are released only on an explicit dispose, not when called with
        // disposing false.
        if (disposing && components != null)
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }
    }
  }
