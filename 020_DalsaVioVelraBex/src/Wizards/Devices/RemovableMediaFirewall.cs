/*
 * Shows and edits removable-media device rules: a property list of device rules, a settings panel
 * for the selected group on top, and an ACL panel to the right behind a splitter. Group copy/paste
 * goes through two static fields shared by every instance. CopyGroup serialises the group settings
 * into _clipboardSettings. PasteGroup loads the copied rules into TempRules, then ManageSetting
 * merges the copied settings into the policy, renaming or dropping groups in TempRules, and only
 * then are the rules added. Choosing a group runs DisplaySettings, which hooks
 * GroupSettings_Changed so that the panel layout follows the group's device family.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Wizards.Devices
{
  /// <summary>
  /// Device Class
  /// </summary>
  public class UsbDevice
  {
    public string VendorName;
    public string ProductName;
    public string SerialId;
    public int VendorId;
    public int ProductId;
    public string PNPDeviceId;
  }

  /// <summary>
  /// Rule panel for device rules; Groups and Rules point at the policy's device collections, so the
  /// inherited group and rule operations work on those lists.
  /// </summary>
  public sealed class RemovableMediaFirewall : RulePanel, IWizardAdvanced
  {
    /// <summary>
    /// Collection of 'settings' to copy/paste (static so kept between different instances)
    /// </summary>
    static SettingDeviceRuleCollection _settingsForCopy = new SettingDeviceRuleCollection();

    /// <summary>
    /// Content of the clipboard.
    /// </summary>
    static byte[] _clipboardSettings = null;


    DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
    DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
    DalsaVio._Controls.ListViewColumnEx listViewColumnExVendorID;
    DalsaVio._Controls.ListViewColumnEx listViewColumnExProductID;
    DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceType;
    DalsaVio._Controls.ListViewColumnEx listViewColumnExSerialID;
    DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceEnrollmentType;
    DeviceSettingPanel panelSetting;
    DeviceAclPanel panelAcl;
    /// <summary>
    /// Device family of the group shown last; it is set by GroupSettings_Changed and passed to the
    /// add-device dialog in AddRule.
    /// </summary>
    eDeviceFamily _currentFamily = eDeviceFamily.mass_storage;
    /// <summary>
    /// Static, so the splitter layout carries over between instances; the position is kept in
    /// pixels and the percent is kept as a share of the panel width.
    /// </summary>
    static double _splitterPosition = 0;
    static double _splitterPercent = 25; // by default
    private const int _splitterMinPosition = 4;
    DalsaVio._Controls.SplitterEx splitterEx1;
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// Runs once per type, so the handler is subscribed a single time however many panels are
    /// created.
    /// </summary>
    static RemovableMediaFirewall()
    {
      RulePanel.BeforeCopyGroup += new EventHandler(RemovableMediaFirewall_BeforeCopyGroup);
    }

    /// <summary>
    /// Drops copied group settings whenever RulePanel raises BeforeCopyGroup; CopyGroup here calls
    /// base.CopyGroup before it writes _clipboardSettings, so its own new bytes are written after
    /// that point.
    /// </summary>
    private static void RemovableMediaFirewall_BeforeCopyGroup(object sender, EventArgs e)
    {
      _clipboardSettings = null;
    }

    public RemovableMediaFirewall()
    {
      // InitializeComponent must run first because DalsavioLoadComponent sets text on the columns
      // it creates.
      InitializeComponent();
      DalsavioLoadComponent();

      _searchPanel.Visible = false;
      _forceAutoSort = true;
      disabledSwitchRuleToolBarButton(_forceAutoSort);

      TempRules = new DeviceRuleCollection();
      _UserMode = eUserMode.Display;
      _LoadingRank = 6;

      // Fonctionnal part for configuration saving/loading
      propertyListView1.Columns.Key = Core.Instance.GetKey(this, propertyListView1);
      // Saved column layout is loaded under the key obtained just above, and the columns are then
      // registered in the layout table.
      XmlUtils.LoadSingleConfiguration(propertyListView1.Columns, Core.Instance.XmlcoreConfiguration);
      Core.Instance.LayoutTable.Add(propertyListView1.Columns);
    }

    /// <summary>
    /// DalsavioLoadComponent
    /// </summary>
    private void DalsavioLoadComponent()
    {
      // Localised captions replace the English defaults that the designer code sets.
      listViewColumnExState.Text = Messages.GetString("__g_column_state__");
      listViewColumnExVendorID.Text = Messages.GetString("__g_column_vendorid__");
      listViewColumnExProductID.Text = Messages.GetString("__g_column_productid__");
      listViewColumnExDeviceType.Text = Messages.GetString("__g_column_devicetype__");
      listViewColumnExSerialID.Text = Messages.GetString("__g_column_serialid__");
      listViewColumnExDeviceEnrollmentType.Text = Messages.GetString("__g_column_enrollmentlvl__");
      listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
      this.Description = Messages.GetString("__g_desc_rmediafirewall__");
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
      this.listViewColumnExVendorID = new DalsaVio._Controls.ListViewColumnEx();
      this.listViewColumnExProductID = new DalsaVio._Controls.ListViewColumnEx();
      this.listViewColumnExDeviceType = new DalsaVio._Controls.ListViewColumnEx();
      this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
      this.listViewColumnExSerialID = new DalsaVio._Controls.ListViewColumnEx();
      this.listViewColumnExDeviceEnrollmentType = new DalsaVio._Controls.ListViewColumnEx();
      this.panelSetting = new DeviceSettingPanel();
      this.panelAcl = new DeviceAclPanel();
      this.splitterEx1 = new DalsaVio._Controls.SplitterEx();
      this.fillPanel.SuspendLayout();
      this.topPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
      this.SuspendLayout();
      // 
      // fillPanel
      // 
      this.fillPanel.Location = new System.Drawing.Point(3, 210);
      this.fillPanel.Size = new System.Drawing.Size(480, 203);
      // 
      // topPanel
      // 
      this.topPanel.Location = new System.Drawing.Point(3, 210);
      this.topPanel.Size = new System.Drawing.Size(480, 20);
      // 
      // propertyListView1
      // 
      this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExState,
            this.listViewColumnExDeviceType,
            this.listViewColumnExVendorID,
            this.listViewColumnExProductID,
            this.listViewColumnExSerialID,
            this.listViewColumnExDeviceEnrollmentType,
            this.listViewColumnExDescription});
      this.propertyListView1.Size = new System.Drawing.Size(480, 200);
      this.propertyListView1.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyListView1_ValueChanging);
      // 
      // toolBarEx1
      // 
      this.toolBarEx1.Size = new System.Drawing.Size(225, 20);
      // 
      // _searchPanel
      // 
      this._searchPanel.Location = new System.Drawing.Point(225, 0);
      // 
      // listViewColumnExState
      // 
      this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(0, 0, 40, 200);
      this.listViewColumnExState.ImageIndex = 2;
      this.listViewColumnExState.Text = "State";
      // 
      // listViewColumnExVendorID
      // 
      this.listViewColumnExVendorID.Bounds = new System.Drawing.Rectangle(120, 0, 80, 200);
      this.listViewColumnExVendorID.Text = "Vendor ID";
      // 
      // listViewColumnExProductID
      // 
      this.listViewColumnExProductID.Bounds = new System.Drawing.Rectangle(200, 0, 80, 200);
      this.listViewColumnExProductID.Text = "Product ID";
      // 
      // listViewColumnExDeviceType
      // 
      this.listViewColumnExDeviceType.Bounds = new System.Drawing.Rectangle(40, 0, 80, 200);
      this.listViewColumnExDeviceType.Text = "Device Type";
      // 
      // listViewColumnExDescription
      // 
      this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(460, 0, 150, 200);
      this.listViewColumnExDescription.CanMultiline = true;
      this.listViewColumnExDescription.ImageIndex = 87;
      this.listViewColumnExDescription.Text = "Description";
      // 
      // listViewColumnExSerialID
      // 
      this.listViewColumnExSerialID.Bounds = new System.Drawing.Rectangle(280, 0, 100, 200);
      this.listViewColumnExSerialID.Text = "Serial ID";
      // 
      // listViewColumnExDeviceEnrollmentType
      // 
      this.listViewColumnExDeviceEnrollmentType.Bounds = new System.Drawing.Rectangle(380, 0, 80, 200);
      this.listViewColumnExDeviceEnrollmentType.Text = "Enrollment";
      // 
      // panelSetting
      // 
      this.panelSetting.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelSetting.Location = new System.Drawing.Point(3, 3);
      this.panelSetting.Name = "panelSetting";
      this.panelSetting.Size = new System.Drawing.Size(694, 207);
      this.panelSetting.TabIndex = 4;
      // 
      // panelAcl
      // 
      this.panelAcl.Dock = System.Windows.Forms.DockStyle.Right;
      this.panelAcl.Location = new System.Drawing.Point(489, 210);
      this.panelAcl.Name = "panelAcl";
      this.panelAcl.Size = new System.Drawing.Size(208, 203);
      this.panelAcl.TabIndex = 5;
      // 
      // splitterEx1
      // 
      this.splitterEx1.Dock = System.Windows.Forms.DockStyle.Right;
      this.splitterEx1.Location = new System.Drawing.Point(483, 210);
      this.splitterEx1.MinExtra = 0;
      this.splitterEx1.MinSize = 0;
      this.splitterEx1.Name = "splitterEx1";
      this.splitterEx1.Size = new System.Drawing.Size(6, 203);
      this.splitterEx1.TabIndex = 6;
      this.splitterEx1.TabStop = false;
      this.splitterEx1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitterEx1_SplitterMoved);
      // 
      // RemovableMediaFirewall
      // 
      this.Controls.Add(this.splitterEx1);
      this.Controls.Add(this.panelAcl);
      this.Controls.Add(this.panelSetting);
      this.Description = "Removable Media";
      this.ImageIndex = 154;
      this.Name = "RemovableMediaFirewall";
      this.Size = new System.Drawing.Size(700, 416);
      this.Resize += new System.EventHandler(this.RemovableMediaFirewall_Resize);
      this.Controls.SetChildIndex(this.panelSetting, 0);
      this.Controls.SetChildIndex(this.panelAcl, 0);
      this.Controls.SetChildIndex(this.splitterEx1, 0);
      this.Controls.SetChildIndex(this.fillPanel, 0);
      this.Controls.SetChildIndex(this.topPanel, 0);
      this.fillPanel.ResumeLayout(false);
      this.topPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Copy one/all group
    /// </summary>
    /// <param name="all">Ture/False</param>
    public override void CopyGroup(bool all)
    {
      // Any exception is swallowed; _clipboardSettings then keeps whatever value it held before
      // the failing step.
      try
      {
        // local
        base.CopyGroup(all);

        // Clear in case...
        _settingsForCopy.Clear();

        // Clipboard
        if (all)
        {
          // Copying all groups serialises every device setting rule in the policy.
          _clipboardSettings = XmlUtils.SaveConfigurationToByteArray(Policy.DeviceSettingsRule);
        }
        else
        {
          // For a single group, only the first setting rule that belongs to the current group is
          // cloned; the break stops the search there.
          foreach (SettingDeviceRule srule in Policy.DeviceSettingsRule)
          {
            if (srule.ParentRuleGroup == base.RuleGroup)
            {
              SettingDeviceRule sSettings = new SettingDeviceRule(srule);
              _settingsForCopy.Add(sSettings);
              // The parent group is assigned explicitly on the clone so the serialised copy names
              // the source group.
              sSettings.ParentRuleGroup = srule.ParentRuleGroup;
              break;
            }
          }
          _clipboardSettings = XmlUtils.SaveConfigurationToByteArray(_settingsForCopy);
          // The work collection is emptied again after it is serialised; only the byte array keeps
          // the copy.
          _settingsForCopy.Clear();
        }

      }
      catch (Exception) { }
    }

    /// <summary>
    /// Manage Settings
    /// </summary>
    private void ManageSetting()
    {
      // Update setting rules
      _settingsForCopy.Clear();
      // With no copied settings the collection stays empty, so the loop adds no groups and changes
      // no rules.
      if (_clipboardSettings != null)
      {
        XmlUtils.LoadConfiguration(_settingsForCopy, _clipboardSettings);
      }

      _settingsForCopy.Sort(false);
      foreach (SettingDeviceRule sRule in _settingsForCopy)
      {
        bool settingRuleExist = false;
        bool settingRuleIntruder = false;
        // First step, check if setting already exists
        foreach (SettingDeviceRule sTest in Policy.DeviceSettingsRule)
        {
          // Group names are compared without regard to case, and only the first matching setting
          // counts.
          if (StringComparer.InvariantCultureIgnoreCase.Equals(sTest.GroupName, sRule._GroupName))
          {
            settingRuleExist = true;
            // A clash with the same family offers Yes to keep the existing group. For example,
            // pasting mass_storage group "Keys" over an existing mass_storage "keys" asks
            // Yes/No/Cancel, while a clash with a different family asks only OK/Cancel.
            settingRuleIntruder = sTest.Settings.Family == sRule.Settings.Family;
            break;
          }
        }
        if (settingRuleExist)
        {
          // The replacement name is taken from the existing device groups and is used only if the
          // user chooses to rename.
          string strNewGroupName = GetOrphenName(sRule._GroupName, _Policy.DeviceGroups);
          DialogResult rg;
          if (settingRuleIntruder)
            rg = MessageBoxes.ShowQuestionYesNoCancel(this, string.Format(Messages.GetString("Group '{0}' already exists.\r\n\r\nYes: keep current group\r\nNo: rename group to '{1}'\r\nCancel: skip this group"), sRule._GroupName, strNewGroupName));
          else
            rg = MessageBoxes.ShowQuestionOKCancel(this, string.Format(Messages.GetString("Group '{0}' already exists.\r\n\r\nOk: rename group to '{1}'\r\nCancel: skip this group"), sRule._GroupName, strNewGroupName));

          switch (rg)
          {
            // Keep: the pasted rules keep their group name, so PasteGroup later attaches them to
            // the existing group.
            case DialogResult.Yes: // Nothing to do
              continue;
            // Rename: a new group and a cloned setting are created, and the waiting rules are
            // retagged. The retag uses exact, case-sensitive equality even though the clash was
            // found ignoring case.
            case DialogResult.No:
            case DialogResult.OK:
              // Create The New Empty Group
              RuleGroup addGroup = new RuleGroup(strNewGroupName, "...");
              _Policy.DeviceGroups.Add(addGroup);
              // add the new setting for our copy
              SettingDeviceRule sRuleNew = new SettingDeviceRule(sRule);
              sRuleNew.ParentRuleGroup = addGroup;
              _Policy.DeviceSettingsRule.Add(sRuleNew);
              // Update all the future rules
              foreach (Rule rule in TempRules)
              {
                if (rule._GroupName == sRule._GroupName)
                  rule._GroupName = strNewGroupName;
              }
              break;
            // Cancel or any other answer drops every waiting rule of that group; they are gathered
            // first so TempRules is not changed while it is being enumerated.
            default: // skip it. Remove all the group related rules
              List<Rule> toRemove = new List<Rule>();
              foreach (Rule rule in TempRules)
              {
                if (rule._GroupName == sRule._GroupName)
                  toRemove.Add(rule);
              }
              toRemove.ForEach(delegate(Rule r) { TempRules.Remove(r); });
              break;
          }
        }
        else // 'normal' setting is to be inserted
        {
          // No clash: the group is created under its copied name with a clone of the copied
          // setting.
          RuleGroup addGroup = new RuleGroup(sRule._GroupName, "...");
          _Policy.DeviceGroups.Add(addGroup);
          // add the new setting for our copy
          SettingDeviceRule sRuleNew = new SettingDeviceRule(sRule);
          sRuleNew.ParentRuleGroup = addGroup;
          _Policy.DeviceSettingsRule.Add(sRuleNew);
        }

      }

    }

    /// <summary>
    /// Paste the copied group(s)
    /// </summary>
    public override void PasteGroup()
    {
      // If this instance is locked no paste possible
      if (_Lock)
        return;

      // isTheSame is never set to false here, so the group is looked up again for every rule.
      bool isTheSame = true;
      RuleGroup iGroup = null;
      try
      {
        // TempRules is rebuilt from the shared rule clipboard; ManageSetting must run before the
        // loop because it renames or removes entries in it and creates the target groups.
        TempRules.Clear();

        if (TypeCore.Instance.ClipBoardGroup != null)
        {
          XmlUtils.LoadConfiguration(TempRules, TypeCore.Instance.ClipBoardGroup);
        }

        // Manage settings
        ManageSetting();

        foreach (Rule dRule in TempRules)
        {
          // A null entry ends the loop, and rules after it are not pasted.
          if (dRule == null)
            break;

          if (dRule != null)
          {
            // avoid bug in dapi for the Rid management
            dRule.Rid = 0;
            if (isTheSame)
            {
              // Groups created by ManageSetting are found by name here; any other name gets a new
              // group from AddGroup.
              iGroup = Groups[dRule._GroupName];
              if (iGroup == null)
              {
                iGroup = AddGroup();
                iGroup.Name = dRule._GroupName;
              }
            }

            dRule.ParentRuleGroup = iGroup;


            // Add the rule
            try
            {
              // A failing Add is handled as a name clash. Yes replaces the existing rule, No adds
              // the rule under a new valid name, and Cancel leaves the rule out.
              Rules.Add(dRule);
            }
            catch (Exception)
            {
              try
              {
                DialogResult answer = MessageBoxes.ShowQuestionYesNoCancel(this, string.Format(Messages.GetString("Rule {0} already exists.\r\n\r\nYes: Replace rule\r\nNo : Duplicate rule\r\nElse Cancel"), dRule.rulename));
                if (answer == DialogResult.Yes)
                {
                  Rules.Remove(Rules.getRule(dRule.rulename));
                  Rules.Add(dRule);
                }
                if (answer == DialogResult.No)
                {
                  dRule.rulename = Rules.NewValidName(dRule.rulename);
                  Rules.Add(dRule);
                }
              }
              catch (Exception)
              {
                // Shown when replacing or renaming also fails; the paste goes on with the next
                // rule.
                MessageBoxes.ShowErrorOK(this, string.Format(Messages.GetString("Rule import failed : {0}"), dRule.rulename));
              }
            }
          }
        } //! forEach (Rule dRule in TempRules)

        // The ranks are sorted once, after all rules are inserted.
        Rules.SortRank();
      }
      catch (Exception) { }
      // This runs after the try block, so Policy is reassigned even if the paste failed partway.
      Policy = _Policy;
    }

    /// <summary>
    /// Remove group from settings first
    /// </summary>
    /// <param name="group">thegroup to remove</param>
    /// <returns>return true if remove ok</returns>
    public override bool RemoveGroup(RuleGroup group)
    {
      // The group's setting rule is removed before the base removes the group itself; the result
      // is whatever the base returns.
      Policy.DeviceSettingsRule.Remove(group);
      return base.RemoveGroup(group);
    }

    /// <summary>
    /// Add new rules for devices
    /// </summary>
    protected override void AddRule()
    {
      try
      {
        // The dialog is opened for the family of the group shown last.
        using (DeviceAddEditor dlg = new DeviceAddEditor(_currentFamily))
        {
          if (dlg.ShowDialog(this) == DialogResult.OK)
          {
            foreach (object iItem in dlg.DeviceIdentificationList)
            {
              DeviceIdentification iApp = iItem as DeviceIdentification;
              if (iApp != null)
              {
                DeviceRule nRule = new DeviceRule();
                iApp.CloneTo(nRule);

                // A duplicate only produces a warning of the form vendor:product:serial, for
                // example "1234:5678:A1"; the rule is still added after it.
                if (Rules.ItemExist(nRule))
                {
                  Logger.Instance.LogUserMessage(string.Format(Messages.GetString("Rule {0} already exists."), string.Format("{0}:{1}:{2}", nRule.VendorID, nRule.ProductID, nRule.SerialID)), eMessageSeverity.Warning);
                }
                nRule.ParentRuleGroup = RuleGroup;
                Rules.Add(nRule);
              }
            }
            // The list is redrawn once, after every chosen device has been added.
            DisplayRules();
          }
        }
      }
      catch (Exception exc)
      {
        Logger.Instance.ShowException(exc);
      }
    }

    /// <summary>
    /// Manage Acl Display
    /// </summary>
    protected override void DisplaySettings()
    {
      try
      {
        base.DisplaySettings();

        // automatic setting others group creation
        if (RuleGroup == null)
        {
          panelSetting.Object = null;
          panelAcl.Rules = null;
          return;
        }

        SettingDeviceRule setting = null;
        foreach (SettingDeviceRule iItem in Policy.DeviceSettingsRule)
        {
          if (iItem.ParentRuleGroup == RuleGroup)
          {
            setting = iItem;
            break;
          }
        }
        // A group without a setting rule gets a new default one, so every group that is displayed
        // ends up with a setting.
        if (setting == null && RuleGroup != null)
        {
          setting = new SettingDeviceRule("", RuleGroup, "...");
          Policy.DeviceSettingsRule.Add(setting);
        }
        // Family changes made in the settings panel call back into GroupSettings_Changed; the
        // direct call below lays out the panels for the current family straight away.
        setting.Settings.NotifyCurrentPanel = new DalsaVio.ComponentModel.MemberChangedEventHandler(GroupSettings_Changed);
        GroupSettings_Changed(setting.Settings, new DalsaVio.ComponentModel.MemberChangedEventArgs("none"));
        // setting is never null at this point, so the ACL panel always receives the setting's ACL
        // rules.
        panelAcl.Rules = setting == null ? null : setting.AclRules;
      }
      catch (Exception exc) { Logger.Instance.ShowException(exc); }
    }

    #region DISK place resource callback
    /// <summary>
    /// Device Family has changed, update the setting and acl panels
    /// </summary>
    /// <param name="sender">the group settings</param>
    /// <param name="e">the changed member</param>
    public void GroupSettings_Changed(object sender, DalsaVio.ComponentModel.MemberChangedEventArgs e)
    {
      try
      {

        // Dock is reset to Right first because the activesync branch sets Fill; otherwise a group
        // shown earlier would leave its layout in place.
        panelAcl.Dock = DockStyle.Right;

        DeviceGroupSettings iSetting = sender as DeviceGroupSettings;
        if (iSetting == null || panelAcl == null)
          return;

        panelSetting.Object = iSetting;
        _currentFamily = iSetting.Family;

        // Only mass_storage shows the device-type column, the splitter and the ACL panel beside
        // the list.
        bool visible = iSetting.Family == eDeviceFamily.mass_storage;
        listViewColumnExDeviceType.Visible = visible;
        listViewColumnExDeviceType.Invisible = !visible;

        // Static field, so the family applies to all ACL rules at once, not only to this group's
        // rules.
        DeviceAclRule._familly = iSetting.Family;

        topPanel.Visible = true;
        fillPanel.Visible = true;
        splitterEx1.Visible = visible;
        panelAcl.Visible = visible;

        // Bringing these to the front changes the docking order, so the list fills the space left
        // by the docked panels.
        topPanel.BringToFront();
        fillPanel.BringToFront();


        // activesync shows only the ACL panel, filling the whole area.
        if (iSetting.Family == eDeviceFamily.usb_activesync)
        {
          splitterEx1.Visible = false;
          topPanel.Visible = false;

          fillPanel.Visible = false;
          panelAcl.Left = 3;
          panelAcl.Dock = DockStyle.Fill;
          panelAcl.Visible = true;
        }
      }
      catch (Exception exc) { Logger.Instance.ShowException(exc); }
    }
    #endregion

    private void RemovableMediaFirewall_Resize(object sender, System.EventArgs e)
    {
      // Pixels = percent × width / 100; for example 25% of 700 gives 175, and anything under 4 is
      // raised to 4.
      _splitterPosition = _splitterPercent * Bounds.Width / 100; // conserve une place depart -> 0
      if (_splitterPosition < _splitterMinPosition)
        _splitterPosition = _splitterMinPosition;
      splitterEx1.SplitPosition = (int)_splitterPosition;
      Invalidate();
    }

    private void splitterEx1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
    {
      // This is the reverse of Resize; for example 210 pixels at a width of 700 stores 30%.
      // Because _splitterPosition is a double, the division is not done in integers.
      _splitterPosition = splitterEx1.SplitPosition; // conserve une place depart -> 0
      if (_splitterPosition < _splitterMinPosition)
        _splitterPosition = _splitterMinPosition;
      Rectangle r = Bounds;
      // A zero width is skipped, which keeps the stored percent from being divided by zero.
      if (r.Width != 0)
        _splitterPercent = _splitterPosition / Bounds.Width * 100;
    }


    /// <summary>
    /// Lock Property
    /// </summary>
    public override bool Lock
    {
      get
      {
        return base.Lock;
      }
      set
      {
        // The lock is passed on to both child panels so they cannot be edited while the panel is
        // locked.
        base.Lock = value;
        panelAcl.Lock = value;
        panelSetting.Lock = value;
      }
    }

    public override RuleGroupCollection Groups
    {
      get { return Policy.DeviceGroups; }
    }

    public override RuleCollection Rules
    {
      get { return Policy.DeviceRules; }
    }

    public override Type RType
    {
      get { return typeof(DeviceRule); }
    }

    public override eVersion FwModule
    {
      // The panel applies to both modules; the flags are combined with a bitwise OR.
      get { return eVersion.HD | eVersion.PCFW; }
    }

    private void propertyListView1_ValueChanging(object Sender, PropertyListViewChangingEventArgs e)
    {
      // Each list line carries its DeviceRule in Tag.
      DeviceRule iRule = (DeviceRule)e.Item.ParentLine.Tag;
      string itemName = e.Handler.info.Name;
      if (itemName == "DeviceEnrollmentType")
      {
        // Enrollment edits are cancelled unless the rule's device type is usb.
        e.Cancel = iRule.DeviceType != eDeviceType.usb;
      }
      else if (itemName == "DeviceType")
      {
        // Index 5 is the enrollment column, following the order given in AddRange: state, type,
        // vendor, product, serial, enrollment.
        ListViewItemEx iEnrollment = e.Item.ParentLine.Items[5];
       
        // Moving away from usb resets enrollment to all and makes the cell read-only, and the cell
        // text is then regenerated; moving back to usb makes it editable again.
        if (e.NewText != "usb")
        {
          iRule.DeviceEnrollmentType = eDeviceEnrollmentType.all;
          iEnrollment.AddInfo(eItemInfo.ReadOnly);
          iEnrollment.GenerateString();
         
        }
        else
        {
          iEnrollment.RemoveInfo(eItemInfo.ReadOnly);
        }
      }
    }

  }
}
