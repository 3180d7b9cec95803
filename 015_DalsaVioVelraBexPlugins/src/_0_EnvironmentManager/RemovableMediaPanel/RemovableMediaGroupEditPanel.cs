/*
 * Edits one device group configuration. Assigning a group through Object passes its settings to
 * the settings panel and the group to the rule panel. It also gives the group's family, parent and
 * access list to the access-list panel. The settings then call back GroupSettings_Changed on each
 * change, and that handler copies the chosen family onto the group and sets which inner panels are
 * shown. Locked and CanBrowseItem forward to the inner panels, and SearchByObject hands a search
 * path to the rule panel.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.ComponentModel.Conversion.Directory.Settings;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.EnvironmentEditor;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel
{
    public class RemovableMediaGroupEditPanel : SkyUserControl, IBrowsableListView, IObjectBrowsable
    {
        /// <summary>
        /// Set only by the Object setter. A value that is not a DeviceGroupConfiguration, including
        /// null, makes it null, while the inner panels keep whatever they were last given.
        /// </summary>
        private DeviceGroupConfiguration _currentGroup;
        private IContainer components;
        private DeviceSettingPanel groupSettingsPanel;
        private SplitterEx settingBottomSplitter;
        private Panel bottomPanel;
        private DeviceAclPanel deviceGroupAclPanel;
        private SplitterEx bottomPanelSplitter;
        private DeviceRulePanel deviceGroupRulePanel;

        public RemovableMediaGroupEditPanel()
        {
            this.InitializeComponent();
            // InitializeComponent sets TempRules to null, so the empty collection has to be
            // assigned after it.
            this.deviceGroupRulePanel.TempRules = new DeviceGroupRuleCollection();
        }

        public long Module { get; set; }

        public object Object
        {
            set
            {
                this._currentGroup = value as DeviceGroupConfiguration;
                if(this._currentGroup != null)
                {
                    this.groupSettingsPanel.Object = this._currentGroup.Settings;
                    this.deviceGroupRulePanel.Object = this._currentGroup;
                    this.deviceGroupAclPanel.CurrentDeviceFamily = this._currentGroup.Settings.Family;
                    this.deviceGroupAclPanel.ParentGroup = this._currentGroup;
                    this.deviceGroupAclPanel.Rules = this._currentGroup.AclCollection;
                    this.DisplaySettings();
                }
            }
        }

        public bool Locked
        {
            get
            {
                // Reads only the rule panel. The setter locks or unlocks all three panels
                // together, so this reflects all of them unless one is changed directly.
                return this.deviceGroupRulePanel.Locked;
            }
            set
            {
                this.groupSettingsPanel.Locked = value;
                this.deviceGroupRulePanel.Locked = value;
                this.deviceGroupAclPanel.Locked = value;
            }
        }

        public BrowsableAttributeHandler CanBrowseItem
        {
            get
            {
                return this.groupSettingsPanel.CanBrowseItem;
            }
            set
            {
                this.groupSettingsPanel.CanBrowseItem = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PanelLabel
        {
            set
            {
                this.groupSettingsPanel.PanelLabel = value;
            }
            get
            {
                return this.groupSettingsPanel.PanelLabel;
            }
        }

        /// <summary>
        /// Registers the callback before the first call, so that later edits to the settings reach
        /// this panel. The direct call with member name "none" lays out the panels for the family
        /// already stored. It relies on _currentGroup being set, which the Object setter ensures,
        /// and any exception is shown in a message box rather than thrown.
        /// </summary>
        protected void DisplaySettings()
        {
            try
            {
                this._currentGroup.Settings.NotifyCurrentPanel = this.GroupSettings_Changed;
                this.GroupSettings_Changed(this._currentGroup.Settings, new MemberChangedEventArgs("none"));
            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MODE_MSGBOX, false, new object[0]);
            }
        }

        public void GroupSettings_Changed(object sender, MemberChangedEventArgs e)
        {
            try
            {
                // A sender that is not a DeviceGroupSettings, including null, leaves the layout
                // unchanged.
                DeviceGroupSettings deviceGroupSettings = sender as DeviceGroupSettings;
                if(deviceGroupSettings == null || this.deviceGroupAclPanel == null)
                {
                    return;
                }
                bool flag = deviceGroupSettings.Family == EDeviceFamily.CDDvd;
                this.deviceGroupRulePanel.SetDeviceType(deviceGroupSettings.Family);
                if(this._currentGroup != null)
                {
                    // Keeps the group's own Family equal to the one chosen in its settings, so the
                    // stored group follows the settings edit.
                    this._currentGroup.Family = deviceGroupSettings.Family;
                }
                this.groupSettingsPanel.Object = deviceGroupSettings;
                this.groupSettingsPanel.Visible = true;
                this.deviceGroupRulePanel.Visible = true;
                // The access list and the splitter above the bottom area are shown only for
                // CD/DVD groups (the family whose access list is kept); every other family hides both.
                this.settingBottomSplitter.Visible = flag;
                this.deviceGroupAclPanel.Visible = flag;
                this.deviceGroupAclPanel.Size = new Size(289, 279);
                this.deviceGroupAclPanel.Dock = DockStyle.Right;
                // Give the access list its right-docked width again on every call, because the
                // network-adapter layout below leaves it docked to fill the panel and a later
                // change of family must undo that.
                // EDeviceFamily holds no network-adapter family: this layout stays unused until it has one
                if(deviceGroupSettings.Family.ToString() == "FAMILY_ETHERNET")
                {
                    this.settingBottomSplitter.Visible = false;
                    this.deviceGroupRulePanel.Visible = false;
                    this.deviceGroupAclPanel.Left = 3;
                    this.deviceGroupAclPanel.Dock = DockStyle.Fill;
                    this.deviceGroupAclPanel.Visible = true;
                }
                this.deviceGroupAclPanel.CurrentDeviceFamily = deviceGroupSettings.Family;
            }
            catch(Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.MODE_MSGBOX, false, new object[0]);
            }
        }

        public void SearchByObject(Collection<object> objects, int level, long rid)
        {
            // The caller's level is one past the entry meant for this panel: with level 3 this
            // checks objects[2] and passes 2 on. A level of 0 gives index -1, which the collection
            // rejects with an exception. Entries of any other type end the search here.
            level--;
            if(objects[level] is DeviceGroupRuleCollection)
            {
                this.deviceGroupRulePanel.SearchByObject(objects, level, rid);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Fill-docked bottomPanel is added before the splitter and the settings panel because
        /// controls added later are docked first. The settings panel therefore takes 257 pixels at
        /// the top, the splitter the next 5, and bottomPanel the rest. Inside bottomPanel, the rule
        /// panel fills what the right-docked access list and its splitter leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.deviceGroupRulePanel = new InnerPanels.DeviceRulePanel();
            this.bottomPanelSplitter = new DalsaVio._Controls.SplitterEx();
            this.deviceGroupAclPanel = new InnerPanels.DeviceAclPanel();
            this.settingBottomSplitter = new DalsaVio._Controls.SplitterEx();
            this.groupSettingsPanel = new InnerPanels.DeviceSettingPanel();
            bottomPanel.SuspendLayout();
            SuspendLayout();
            // 
            // bottomPanel
            // 
            bottomPanel.Controls.Add(this.deviceGroupRulePanel);
            bottomPanel.Controls.Add(this.bottomPanelSplitter);
            bottomPanel.Controls.Add(this.deviceGroupAclPanel);
            bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            bottomPanel.Location = new System.Drawing.Point(0, 262);
            bottomPanel.Name = "bottomPanel";
            bottomPanel.Size = new System.Drawing.Size(803, 324);
            bottomPanel.TabIndex = 2;
            // 
            // deviceGroupRulePanel
            // 
            this.deviceGroupRulePanel.CanBrowseItem = null;
            this.deviceGroupRulePanel.CurrentRuleCollection = null;
            this.deviceGroupRulePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.deviceGroupRulePanel.ImageName = "";
            this.deviceGroupRulePanel.LoadingRank = 2147483647;
            this.deviceGroupRulePanel.Location = new System.Drawing.Point(0, 0);
            this.deviceGroupRulePanel.Module = 0L;
            this.deviceGroupRulePanel.Name = "deviceGroupRulePanel";
            this.deviceGroupRulePanel.Object = null;
            this.deviceGroupRulePanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.deviceGroupRulePanel.Size = new System.Drawing.Size(461, 324);
            this.deviceGroupRulePanel.TabIndex = 2;
            this.deviceGroupRulePanel.TempRules = null;
            this.deviceGroupRulePanel.ToolBarExButtonChangeStateToWarningVisible = false;
            this.deviceGroupRulePanel.ToolBarExButtonChangeStateVisible = true;
            this.deviceGroupRulePanel.UserMode = DalsaVio.VelraBex.Interfaces.EUserMode.MODE_ADMIN;
            // 
            // bottomPanelSplitter
            // 
            this.bottomPanelSplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.bottomPanelSplitter.Location = new System.Drawing.Point(461, 0);
            this.bottomPanelSplitter.MinExtra = 0;
            this.bottomPanelSplitter.MinSize = 0;
            this.bottomPanelSplitter.Name = "bottomPanelSplitter";
            this.bottomPanelSplitter.Size = new System.Drawing.Size(5, 324);
            this.bottomPanelSplitter.TabIndex = 1;
            this.bottomPanelSplitter.TabStop = false;
            // 
            // deviceGroupAclPanel
            // 
            this.deviceGroupAclPanel.CurrentDeviceFamily = EDeviceFamily.CDDvd;
            this.deviceGroupAclPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.deviceGroupAclPanel.Location = new System.Drawing.Point(466, 0);
            this.deviceGroupAclPanel.Name = "deviceGroupAclPanel";
            this.deviceGroupAclPanel.ParentGroup = null;
            this.deviceGroupAclPanel.Size = new System.Drawing.Size(337, 324);
            this.deviceGroupAclPanel.TabIndex = 0;
            // 
            // settingBottomSplitter
            // 
            this.settingBottomSplitter.Cursor = System.Windows.Forms.Cursors.HSplit;
            this.settingBottomSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.settingBottomSplitter.Location = new System.Drawing.Point(0, 257);
            this.settingBottomSplitter.MinExtra = 0;
            this.settingBottomSplitter.MinSize = 0;
            this.settingBottomSplitter.Name = "settingBottomSplitter";
            this.settingBottomSplitter.Size = new System.Drawing.Size(803, 5);
            this.settingBottomSplitter.TabIndex = 1;
            this.settingBottomSplitter.TabStop = false;
            // 
            // groupSettingsPanel
            // 
            this.groupSettingsPanel.CanBrowseItem = null;
            this.groupSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupSettingsPanel.Location = new System.Drawing.Point(0, 0);
            this.groupSettingsPanel.Name = "groupSettingsPanel";
            this.groupSettingsPanel.Size = new System.Drawing.Size(803, 257);
            this.groupSettingsPanel.TabIndex = 0;
            // 
            // RemovableMediaGroupEditPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(bottomPanel);
            this.Controls.Add(this.settingBottomSplitter);
            this.Controls.Add(this.groupSettingsPanel);
            this.Name = "RemovableMediaGroupEditPanel";
            this.Size = new System.Drawing.Size(803, 586);
            bottomPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Explicit interface member that shows the control through the base implementation.
        /// </summary>
        void IBrowsableListView.Show()
        {
            base.Show();
        }
    }
}
