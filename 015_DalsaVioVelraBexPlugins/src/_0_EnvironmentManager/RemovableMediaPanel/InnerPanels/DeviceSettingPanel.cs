/*
 * Shows the settings of a device group in a property grid under a labelled group box. Assigning
 * Object installs a browsability filter, loads the object into the grid, refreshes the list and
 * applies the lock state. Locked starts true and is pushed to the grid when set, and LockUnlock
 * runs after each new object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels
{
	public class DeviceSettingPanel : SkyUserControl
	{
		#region Variables
		private GroupBoxContainer groupBoxContainer1;
		private PropertyGridView propertyGridView1;
		private DalsaVio._Controls.GroupBox deviceSettingsHeader;
		private System.ComponentModel.Container components = null;
		private DalsaVio.ComponentModel.BrowsableAttributeHandler _CanBrowseItem = null;
		/// <summary>
		/// Starts true, so the grid is locked until Locked is set to false.
		/// </summary>
		private bool _Locked = true;
		#endregion

		#region Constructor

		public DeviceSettingPanel()
		{
			this.InitializeComponent();

			DalsavioLoadComponent();
		}

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Designer generated code

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceSettingPanel));
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.deviceSettingsHeader = new DalsaVio._Controls.GroupBox();
            this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            this.groupBoxContainer1.SuspendLayout();
            this.deviceSettingsHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.deviceSettingsHeader);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.deviceSettingsHeader});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(472, 312);
            this.groupBoxContainer1.TabIndex = 0;
            // 
            // deviceSettingsHeader
            // 
            this.deviceSettingsHeader.Controls.Add(this.propertyGridView1);
            this.deviceSettingsHeader.Label = "##Group editor";
            this.deviceSettingsHeader.Location = new System.Drawing.Point(0, 0);
            this.deviceSettingsHeader.Name = "deviceSettingsHeader";
            this.deviceSettingsHeader.Padding = new System.Windows.Forms.Padding(0, 28, 0, 0);
            this.deviceSettingsHeader.Size = new System.Drawing.Size(472, 312);
            this.deviceSettingsHeader.TabIndex = 1;
            // 
            // propertyGridView1
            // 
            this.propertyGridView1.AutoResizeLastColumn = false;
            this.propertyGridView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.propertyGridView1.CanBrowseItem = null;
            this.propertyGridView1.Categories = new System.Collections.ArrayList();
            this.propertyGridView1.ColumnHeaderHeight = 0;
            this.propertyGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridView1.DrawHorizontalGridLines = false;
            this.propertyGridView1.Items = new System.Collections.ArrayList();
            this.propertyGridView1.Location = new System.Drawing.Point(0, 28);
            this.propertyGridView1.Module = -1;
            this.propertyGridView1.Name = "propertyGridView1";
            this.propertyGridView1.Padding = new System.Windows.Forms.Padding(1);
            this.propertyGridView1.Size = new System.Drawing.Size(472, 284);
            this.propertyGridView1.TabIndex = 0;
            this.propertyGridView1.TextBoxLimit = 1024;
            // 
            // DeviceSettingPanel
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBoxContainer1);
            this.Name = "DeviceSettingPanel";
            this.Size = new System.Drawing.Size(472, 312);
            this.groupBoxContainer1.ResumeLayout(false);
            this.deviceSettingsHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		#region DalsavioLoadComponent
		private void DalsavioLoadComponent()
		{
			deviceSettingsHeader.Label = Messages.GetString("__g_desc_rmediafirewall__", true);
		}
		#endregion

		#region Properties
		/// <summary>
		/// PanelLabel
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string PanelLabel
		{
			get
			{
				return deviceSettingsHeader.Label;
			}
			set
			{
				deviceSettingsHeader.Label = value;
			}
		}
		/// <summary>
		/// Locked
		/// </summary>
		public bool Locked
		{
			set
			{
				_Locked = value;
				propertyGridView1.Locked = _Locked;
			}
		}
		/// <summary>
		/// Object
		/// </summary>
		public object Object
		{
			set
			{
				// The grid always gets this panel's own IsBrowsableattrib filter. The value stored
				// through CanBrowseItem is not passed on here.
				propertyGridView1.CanBrowseItem = new DalsaVio.ComponentModel.BrowsableAttributeHandler(this.IsBrowsableattrib);

				// The filter is installed before the object is assigned and the list refreshed,
				// and LockUnlock runs last so the reloaded items take the current lock state.
				propertyGridView1.Object = value;
				propertyGridView1.RefreshList();
				propertyGridView1.LockUnlock();
			}
		}
		/// <summary>
		/// CanBrowseItem
		/// </summary>
		public DalsaVio.ComponentModel.BrowsableAttributeHandler CanBrowseItem
		{
			get
			{
				return _CanBrowseItem;
			}
			set
			{
				_CanBrowseItem = value;
			}
		}

		#endregion

		private void IsBrowsableattrib(object sender, DalsaVio.ComponentModel.BrowsableAttributeEventArgs e)
		{
			DeviceGroupSettings settings = sender as DeviceGroupSettings;
			// The sender is expected to be a DeviceGroupSettings. It decides for each property
			// name whether the grid shows it.
			e.Browsable = settings.IsBrowsable( settings , e.Name);
		}
	}
}
