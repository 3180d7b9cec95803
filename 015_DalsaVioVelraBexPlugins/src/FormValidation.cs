/*
 * Shows a read-only summary page in the setup wizard, built from values that earlier steps stored
 * in the shared Configuration object. ShowForm picks which summary rows appear, based on which
 * configuration parts are required, and fills their value labels. ComputeAction then tells the
 * wizard where to go, marking the step skipped when an XML auto-install configuration is loaded.
 * The _first flag links the two methods: ShowForm sets it and ComputeAction reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
  public class FormValidation : WizardControl
  {
    #region Instance variables/properties

    /// <summary>
    /// False until ShowForm runs once, then true for the life of the control; while it is false,
    /// ComputeAction returns PREVIOUS.
    /// </summary>
    private bool _first;

    private System.ComponentModel.IContainer components;
    private Label labelTitle;
    private Label labelDesc;
    private Label labelEnvName;
    private Label labelEnvNameVal;
    private Label labelServerNameVal;
    private Label labelServerName;
    private Label labelIpAddrVal;
    private Label labelIpAddr;
    private Label labelLogInstanceNameVal;
    private Label labelPilotInstanceName;
    private Label labelActiveDirectoryServerName;
    private Label labelActiveDirectoryEntryPoint;
    private Panel adConfPanel;
    private Panel envConfPanel;
    private Panel serverConfPanel;
    private Panel serverIpPanel;
    private Panel instancePanel;
    private Panel validationCenterPanel;
    private Panel keyInstancePanel;
    private Label labelKeyInstanceName;
    private Label labelKeyInstanceNameVal;

    #endregion Instance variables/properties
        
    #region Constructors/Destructors
    public FormValidation()
    {
      // Must run first, because it creates the labels that the following font and text assignments
      // use.
      InitializeComponent();
      labelTitle.Font = Fonts.VeryBigBold;
      labelEnvName.Font = Fonts.BigBold;
      labelServerName.Font = Fonts.BigBold;
      labelIpAddr.Font = Fonts.BigBold;
      labelPilotInstanceName.Font = Fonts.BigBold;
      labelActiveDirectoryEntryPoint.Font = Fonts.BigBold;
      labelKeyInstanceName.Font = Fonts.BigBold;
      Text = Messages.GetString("__wiz_formValidationTitle", true);
      labelTitle.Text = Messages.GetString("__wiz_wizard_title", true);
      labelDesc.Text = Messages.GetString("__wiz_wizard_validation_desc", true);
      labelEnvName.Text = Messages.GetString("__wiz_env_name", true);
      labelPilotInstanceName.Text = Messages.GetString("__g_label_log_sqlinstance__", true);
      labelKeyInstanceName.Text = Messages.GetString("__g_label_key_sqlinstance__", true);
      labelIpAddr.Text = Messages.GetString("__wiz_wizard_master_ip", true);
      labelServerName.Text = Messages.GetString("__wiz_wizard_server_config_name", true);
      labelActiveDirectoryEntryPoint.Text = Messages.GetString("___wiz_wizard_directory_type", true);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion Constructors/Destructors

    #region Methods

    private void FormValidation_VisibleChanged(object sender, EventArgs e)
    {
    }

    protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
    {
      if (_first)
      {
        // -- AutoInstall -- skip validation
        if (Configuration.XmlConfigParser != null && args != null)
        {
          // The step is flagged as skipped only when an auto-install configuration is loaded;
          // interactive runs still return NEXT, but without the flag.
          args.Skip = true;
        }
        return eWizardAction.NEXT;
      }

      return eWizardAction.PREVIOUS;
    }

    protected override void HideForm(object sender, WizardFormArgs args)
    {
    }

    protected override void InitializeCallback()
    {
    }

    protected override void ShowForm(object sender, WizardFormArgs args)
    {
      if (!_first)
      {
        _first = true;
      }

      // Every row panel is hidden first, so rows from an earlier visit do not stay visible. The
      // panels are docked Top, so hidden ones take no space and the visible ones stack without
      // gaps.
      adConfPanel.Visible = false;
      envConfPanel.Visible = false;
      serverConfPanel.Visible = false;
      serverIpPanel.Visible = false;
      instancePanel.Visible = false;
      keyInstancePanel.Visible = false;
      // The directory row needs both the requirement and non-null settings, because its text comes
      // from the settings' ToString.
      if (Configuration.NeedsConfiguration(EConfigurationRequired.DirectoryType) &&
          Configuration._directorySettings != null)
      {
        adConfPanel.Visible = true;
        labelActiveDirectoryServerName.Text = Configuration._directorySettings.ToString();
      }
      // This one requirement drives three rows: environment name, master server name and its IP
      // address.
      if (Configuration.NeedsConfiguration(EConfigurationRequired.Environment))
      {
        envConfPanel.Visible = true;
        serverConfPanel.Visible = true;
        serverIpPanel.Visible = true;
        labelEnvNameVal.Text = Configuration._environmentName ;
        labelIpAddrVal.Text = Configuration._serverObject.ConsoleIPSync;
        labelServerNameVal.Text = Configuration._masterName;
      }
      if (Configuration.NeedsConfiguration(EConfigurationRequired.Database))
      {
        instancePanel.Visible = true;
        labelLogInstanceNameVal.Text = Configuration._dbInstancePilot;
        // The key instance row appears only inside the database case, and only when _isFDE is set.
        if (Configuration._isFDE)
        {
          keyInstancePanel.Visible = true;
          labelKeyInstanceNameVal.Text = Configuration._dbInstanceKeys;
        }
      }
      labelTitle.Focus();
    }

    #endregion Methods

    #region Component Designer generated code

    /// <summary>
    /// Child panels are added to validationCenterPanel in reverse of their on-screen order. With
    /// Top docking, adConfPanel sits at y 0 and keyInstancePanel at y 220, and each row is 44
    /// pixels high.
    /// </summary>
    private void InitializeComponent()
    {
      this.labelTitle = new Label();
      this.labelDesc = new Label();
      this.labelEnvName = new Label();
      this.labelEnvNameVal = new Label();
      this.labelServerNameVal = new Label();
      this.labelServerName = new Label();
      this.labelIpAddrVal = new Label();
      this.labelIpAddr = new Label();
      this.labelLogInstanceNameVal = new Label();
      this.labelPilotInstanceName = new Label();
      this.labelActiveDirectoryServerName = new Label();
      this.labelActiveDirectoryEntryPoint = new Label();
      this.adConfPanel = new Panel();
      this.envConfPanel = new Panel();
      this.serverConfPanel = new Panel();
      this.serverIpPanel = new Panel();
      this.instancePanel = new Panel();
      this.validationCenterPanel = new Panel();
      this.keyInstancePanel = new Panel();
      this.labelKeyInstanceName = new Label();
      this.labelKeyInstanceNameVal = new Label();
      this.adConfPanel.SuspendLayout();
      this.envConfPanel.SuspendLayout();
      this.serverConfPanel.SuspendLayout();
      this.serverIpPanel.SuspendLayout();
      this.instancePanel.SuspendLayout();
      this.validationCenterPanel.SuspendLayout();
      this.keyInstancePanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // labelTitle
      // 
      this.labelTitle.AutoSize = true;
      this.labelTitle.Location = new Point(14, 10);
      this.labelTitle.Name = "labelTitle";
      this.labelTitle.Size = new Size(98, 15);
      this.labelTitle.TabIndex = 3;
      this.labelTitle.Text = "__wiz_wizard_title";
      // 
      // labelDesc
      // 
      this.labelDesc.Location = new Point(15, 37);
      this.labelDesc.Name = "labelDesc";
      this.labelDesc.Size = new Size(521, 17);
      this.labelDesc.TabIndex = 4;
      this.labelDesc.Text = "__wiz_wizard_validation_desc";
      // 
      // labelEnvName
      // 
      this.labelEnvName.AutoSize = true;
      this.labelEnvName.Location = new Point(3, 1);
      this.labelEnvName.Name = "labelEnvName";
      this.labelEnvName.Size = new Size(93, 15);
      this.labelEnvName.TabIndex = 5;
      this.labelEnvName.Text = "__wiz_env_name";
      // 
      // labelEnvNameVal
      // 
      this.labelEnvNameVal.AutoSize = true;
      this.labelEnvNameVal.Location = new Point(41, 23);
      this.labelEnvNameVal.Name = "labelEnvNameVal";
      this.labelEnvNameVal.Size = new Size(98, 15);
      this.labelEnvNameVal.TabIndex = 6;
      this.labelEnvNameVal.Text = "labelEnvNameVal";
      // 
      // labelServerNameVal
      // 
      this.labelServerNameVal.AutoSize = true;
      this.labelServerNameVal.Location = new Point(41, 23);
      this.labelServerNameVal.Name = "labelServerNameVal";
      this.labelServerNameVal.Size = new Size(147, 15);
      this.labelServerNameVal.TabIndex = 8;
      this.labelServerNameVal.Text = "labelServerConfigNameVal";
      // 
      // labelServerName
      // 
      this.labelServerName.AutoSize = true;
      this.labelServerName.Location = new Point(3, 1);
      this.labelServerName.Name = "labelServerName";
      this.labelServerName.Size = new Size(183, 15);
      this.labelServerName.TabIndex = 7;
      this.labelServerName.Text = "__wiz_wizard_server_config_name";
      // 
      // labelIpAddrVal
      // 
      this.labelIpAddrVal.AutoSize = true;
      this.labelIpAddrVal.Location = new Point(41, 23);
      this.labelIpAddrVal.Name = "labelIpAddrVal";
      this.labelIpAddrVal.Size = new Size(83, 15);
      this.labelIpAddrVal.TabIndex = 10;
      this.labelIpAddrVal.Text = "labelIpAddrVal";
      // 
      // labelIpAddr
      // 
      this.labelIpAddr.AutoSize = true;
      this.labelIpAddr.Location = new Point(3, 1);
      this.labelIpAddr.Name = "labelIpAddr";
      this.labelIpAddr.Size = new Size(78, 15);
      this.labelIpAddr.TabIndex = 9;
      this.labelIpAddr.Text = "__wiz_ip_addr";
      // 
      // labelLogInstanceNameVal
      // 
      this.labelLogInstanceNameVal.AutoSize = true;
      this.labelLogInstanceNameVal.Location = new Point(41, 23);
      this.labelLogInstanceNameVal.Name = "labelLogInstanceNameVal";
      this.labelLogInstanceNameVal.Size = new Size(143, 15);
      this.labelLogInstanceNameVal.TabIndex = 12;
      this.labelLogInstanceNameVal.Text = "labelLogInstanceNameVal";
      // 
      // labelPilotInstanceName
      // 
      this.labelPilotInstanceName.AutoSize = true;
      this.labelPilotInstanceName.Location = new Point(3, 1);
      this.labelPilotInstanceName.Name = "labelPilotInstanceName";
      this.labelPilotInstanceName.Size = new Size(140, 15);
      this.labelPilotInstanceName.TabIndex = 11;
      this.labelPilotInstanceName.Text = "__wiz_log_instance_name";
      // 
      // labelActiveDirectoryServerName
      // 
      this.labelActiveDirectoryServerName.AutoSize = true;
      this.labelActiveDirectoryServerName.Location = new Point(41, 23);
      this.labelActiveDirectoryServerName.Name = "labelActiveDirectoryServerName";
      this.labelActiveDirectoryServerName.Size = new Size(177, 15);
      this.labelActiveDirectoryServerName.TabIndex = 17;
      this.labelActiveDirectoryServerName.Text = "labelActiveDirectoryServerName";
      // 
      // labelActiveDirectoryEntryPoint
      // 
      this.labelActiveDirectoryEntryPoint.AutoSize = true;
      this.labelActiveDirectoryEntryPoint.Location = new Point(3, 1);
      this.labelActiveDirectoryEntryPoint.Name = "labelActiveDirectoryEntryPoint";
      this.labelActiveDirectoryEntryPoint.Size = new Size(158, 15);
      this.labelActiveDirectoryEntryPoint.TabIndex = 16;
      this.labelActiveDirectoryEntryPoint.Text = "___wiz_wizard_directory_type";
      // 
      // adConfPanel
      // 
      this.adConfPanel.Controls.Add(this.labelActiveDirectoryEntryPoint);
      this.adConfPanel.Controls.Add(this.labelActiveDirectoryServerName);
      this.adConfPanel.Dock = DockStyle.Top;
      this.adConfPanel.Location = new Point(0, 0);
      this.adConfPanel.Name = "adConfPanel";
      this.adConfPanel.Size = new Size(518, 44);
      this.adConfPanel.TabIndex = 18;
      // 
      // envConfPanel
      // 
      this.envConfPanel.Controls.Add(this.labelEnvName);
      this.envConfPanel.Controls.Add(this.labelEnvNameVal);
      this.envConfPanel.Dock = DockStyle.Top;
      this.envConfPanel.Location = new Point(0, 44);
      this.envConfPanel.Name = "envConfPanel";
      this.envConfPanel.Size = new Size(518, 44);
      this.envConfPanel.TabIndex = 19;
      // 
      // serverConfPanel
      // 
      this.serverConfPanel.Controls.Add(this.labelServerNameVal);
      this.serverConfPanel.Controls.Add(this.labelServerName);
      this.serverConfPanel.Dock = DockStyle.Top;
      this.serverConfPanel.Location = new Point(0, 88);
      this.serverConfPanel.Name = "serverConfPanel";
      this.serverConfPanel.Size = new Size(518, 44);
      this.serverConfPanel.TabIndex = 20;
      // 
      // serverIpPanel
      // 
      this.serverIpPanel.Controls.Add(this.labelIpAddr);
      this.serverIpPanel.Controls.Add(this.labelIpAddrVal);
      this.serverIpPanel.Dock = DockStyle.Top;
      this.serverIpPanel.Location = new Point(0, 132);
      this.serverIpPanel.Name = "serverIpPanel";
      this.serverIpPanel.Size = new Size(518, 44);
      this.serverIpPanel.TabIndex = 21;
      // 
      // instancePanel
      // 
      this.instancePanel.Controls.Add(this.labelPilotInstanceName);
      this.instancePanel.Controls.Add(this.labelLogInstanceNameVal);
      this.instancePanel.Dock = DockStyle.Top;
      this.instancePanel.Location = new Point(0, 176);
      this.instancePanel.Name = "instancePanel";
      this.instancePanel.Size = new Size(518, 44);
      this.instancePanel.TabIndex = 22;
      // 
      // validationCenterPanel
      // 
      this.validationCenterPanel.Controls.Add(this.keyInstancePanel);
      this.validationCenterPanel.Controls.Add(this.instancePanel);
      this.validationCenterPanel.Controls.Add(this.serverIpPanel);
      this.validationCenterPanel.Controls.Add(this.serverConfPanel);
      this.validationCenterPanel.Controls.Add(this.envConfPanel);
      this.validationCenterPanel.Controls.Add(this.adConfPanel);
      this.validationCenterPanel.Location = new Point(19, 61);
      this.validationCenterPanel.Name = "validationCenterPanel";
      this.validationCenterPanel.Size = new Size(518, 292);
      this.validationCenterPanel.TabIndex = 23;
      // 
      // keyInstancePanel
      // 
      this.keyInstancePanel.Controls.Add(this.labelKeyInstanceName);
      this.keyInstancePanel.Controls.Add(this.labelKeyInstanceNameVal);
      this.keyInstancePanel.Dock = DockStyle.Top;
      this.keyInstancePanel.Location = new Point(0, 220);
      this.keyInstancePanel.Name = "keyInstancePanel";
      this.keyInstancePanel.Size = new Size(518, 44);
      this.keyInstancePanel.TabIndex = 23;
      // 
      // labelKeyInstanceName
      // 
      this.labelKeyInstanceName.AutoSize = true;
      this.labelKeyInstanceName.Location = new Point(3, 1);
      this.labelKeyInstanceName.Name = "labelKeyInstanceName";
      this.labelKeyInstanceName.Size = new Size(141, 15);
      this.labelKeyInstanceName.TabIndex = 11;
      this.labelKeyInstanceName.Text = "__wiz_key_instance_name";
      // 
      // labelKeyInstanceNameVal
      // 
      this.labelKeyInstanceNameVal.AutoSize = true;
      this.labelKeyInstanceNameVal.Location = new Point(41, 23);
      this.labelKeyInstanceNameVal.Name = "labelKeyInstanceNameVal";
      this.labelKeyInstanceNameVal.Size = new Size(142, 15);
      this.labelKeyInstanceNameVal.TabIndex = 12;
      this.labelKeyInstanceNameVal.Text = "labelKeyInstanceNameVal";
      // 
      // FormValidation
      // 
      this.AutoScaleDimensions = new SizeF(7F, 15F);
      this.Controls.Add(this.validationCenterPanel);
      this.Controls.Add(this.labelDesc);
      this.Controls.Add(this.labelTitle);
      this.Name = "FormValidation";
      this.Size = new Size(551, 357);
      this.VisibleChanged += new EventHandler(this.FormValidation_VisibleChanged);
      this.adConfPanel.ResumeLayout(false);
      this.adConfPanel.PerformLayout();
      this.envConfPanel.ResumeLayout(false);
      this.envConfPanel.PerformLayout();
      this.serverConfPanel.ResumeLayout(false);
      this.serverConfPanel.PerformLayout();
      this.serverIpPanel.ResumeLayout(false);
      this.serverIpPanel.PerformLayout();
      this.instancePanel.ResumeLayout(false);
      this.instancePanel.PerformLayout();
      this.validationCenterPanel.ResumeLayout(false);
      this.keyInstancePanel.ResumeLayout(false);
      this.keyInstancePanel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Component Designer generated code
  }
}
