namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
    partial class DeviceRulePanel
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitterEx1 = new DalsaVio._Controls.SplitterEx();
            this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExVendorId = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExProductId = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDeviceType = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExSerialId = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExDeviceEnrollmentType = new DalsaVio._Controls.ListViewColumnEx();
            this.panelSetting = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels.DeviceSettingPanel();
            this.panelAcl = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels.DeviceAclPanel();
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
            this.gbcRulePanel.SuspendLayout();
            this.gbRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpoPropertyListView
            // 
            this.gpoPropertyListView.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.gpoPropertyListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExState,
            this.listViewColumnExDeviceType,
            this.listViewColumnExVendorId,
            this.listViewColumnExProductId,
            this.listViewColumnExSerialId,
            this.listViewColumnExDeviceEnrollmentType,
            this.listViewColumnExDescription});
            this.gpoPropertyListView.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyListView1_ValueChanging);
            // 
            // toolBarExButtonRemove
            // 
            this.toolBarExButtonRemove.Enabled = false;
            // 
            // toolBarExButtonSave
            // 
            this.toolBarExButtonSave.Enabled = false;
            // 
            // toolBarExButtonUp
            // 
            this.toolBarExButtonUp.Enabled = false;
            // 
            // toolBarExButtonDown
            // 
            this.toolBarExButtonDown.Enabled = false;
            // 
            // menuItemSaveSelected
            // 
            this.menuItemSaveSelected.Enabled = false;
            // 
            // toolBarExButtonFillUp
            // 
            this.toolBarExButtonFillUp.Enabled = false;
            // 
            // toolBarExButtonFillDown
            // 
            this.toolBarExButtonFillDown.Enabled = false;
            // 
            // menuItemRemoveSelected
            // 
            this.menuItemRemoveSelected.Enabled = false;
            // 
            // ToolBarExButtonEnable
            // 
            this.ToolBarExButtonEnable.Enabled = false;
            // 
            // gbcRulePanel
            // 
            this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.ImageName = "generic_notification_enabled";
            this.listViewColumnExState.VisibleIndex = 0;
            this.listViewColumnExState.Width = 22;
            // 
            // listViewColumnExVendorId
            // 
            this.listViewColumnExVendorId.VisibleIndex = 2;
            this.listViewColumnExVendorId.Width = 100;
            // 
            // listViewColumnExProductId
            // 
            this.listViewColumnExProductId.VisibleIndex = 3;
            this.listViewColumnExProductId.Width = 100;
            // 
            // listViewColumnExDeviceType
            // 
            this.listViewColumnExDeviceType.VisibleIndex = 1;
            this.listViewColumnExDeviceType.Width = 100;
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.VisibleIndex = 6;
            this.listViewColumnExDescription.Width = 295;
            // 
            // listViewColumnExSerialId
            // 
            this.listViewColumnExSerialId.VisibleIndex = 4;
            this.listViewColumnExSerialId.Width = 100;
            // 
            // listViewColumnExDeviceEnrollmentType
            // 
            this.listViewColumnExDeviceEnrollmentType.VisibleIndex = 5;
            this.listViewColumnExDeviceEnrollmentType.Width = 100;
            // 
            // panelSetting
            // 
            this.panelSetting.CanBrowseItem = null;
            this.panelSetting.Location = new System.Drawing.Point(0, 0);
            this.panelSetting.Name = "panelSetting";
            this.panelSetting.Size = new System.Drawing.Size(472, 312);
            this.panelSetting.TabIndex = 0;
            // 
            // panelAcl
            // 
            this.panelAcl.CurrentDeviceFamily = DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums.EDeviceFamily.MassStorage;
            this.panelAcl.Location = new System.Drawing.Point(0, 0);
            this.panelAcl.Name = "panelAcl";
            this.panelAcl.ParentGroup = null;
            this.panelAcl.Size = new System.Drawing.Size(344, 204);
            this.panelAcl.TabIndex = 0;
            // 
            // splitterEx1
            // 
            this.splitterEx1.Location = new System.Drawing.Point(0, 0);
            this.splitterEx1.MinExtra = 0;
            this.splitterEx1.MinSize = 0;
            this.splitterEx1.Name = "splitterEx1";
            this.splitterEx1.Size = new System.Drawing.Size(3, 3);
            this.splitterEx1.TabIndex = 0;
            this.splitterEx1.TabStop = false;
            // 
            // DeviceRulePanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "DeviceRulePanel";
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
            this.gbcRulePanel.ResumeLayout(false);
            this.gbRules.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DalsaVio._Controls.SplitterEx splitterEx1;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExVendorId;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExProductId;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceType;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExSerialId;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceEnrollmentType;
        private DeviceSettingPanel panelSetting;
        private DeviceAclPanel panelAcl;
    }
}
