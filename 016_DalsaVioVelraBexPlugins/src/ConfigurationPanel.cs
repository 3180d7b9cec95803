/*
 * Provides the console configuration plugin. The plugin sets its localized description, image,
 * loading rank 12 and category, and requires Administration permission. Create builds a
 * ConfigurationMainPanel, which binds its property grid to Core.Instance.Configuration each time
 * it becomes visible. A helper strip at the bottom appears only when the selected line is the
 * TimeFormat property, and then shows the current time as an example.
 */
using System;
using System.Resources;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.License;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Defines the configuration panel of VelraBex Console 
	/// </summary>
	public sealed class ConfigurationPanel : VelraBexPlugin
	{
		/// <summary>
		/// Constructor
		/// Initializes the plugin
		/// </summary>
		public ConfigurationPanel()
		{
			InitializeComponent();
		}

		///<summary>
		/// Initializes the plugin description, image, rank and category
		/// </summary>
		void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(ConfigurationPanel));
			this.PluginDescription = Messages.GetString("Console Configuration");
			this.Image = Shared.generic_action_configuration;
			this.LoadingRank = 12;
			this.PluginCategory = Messages.GetString("__g_desc_console_administration__");
		}

		/// <summary>
		/// create the main panel of the plugin
		/// </summary>
		public override void Create ()
		{
			try
			{
				// MainPanel is assigned before base.Create runs. If either step throws, MainPanel
				// is set to null and the exception is shown through the logger instead of
				// propagating.
				this.MainPanel = new ConfigurationMainPanel();
				base.Create ();
			}
			catch (Exception ex)
			{
				this.MainPanel = null;
				Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
			}
		}

		/// <summary>
		/// Defines the permission required to access this plugins
		/// </summary>
		public override EPermission[] PermissionRequired 
		{
			// A new single-element array is built on each read.
			get { return new EPermission[] { EPermission.Administration }; }
		}
	}


	/// <summary>
	/// Configuration Plugin main panel
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public sealed class ConfigurationMainPanel : SkyUserControl
	{
		PropertyGridView propertyGridView1;
		System.Windows.Forms.Panel helperPanel;
		System.Windows.Forms.Label _labelInfo;
		System.Windows.Forms.Label _labeldesc;
		SKControlBorder skControlBorder1;
		System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ConfigurationMainPanel()
		{
			// The panel and its helper strip start hidden, so the first show raises VisibleChanged
			// and binds the grid.
			InitializeComponent();

			this.Visible = false;
			this.skControlBorder1.Visible = false;
			helperPanel.BackColor = DalsaVio._Controls.Drawing.Colors.Info;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationMainPanel));
			this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
			this.helperPanel = new System.Windows.Forms.Panel();
			this._labelInfo = new System.Windows.Forms.Label();
			this._labeldesc = new System.Windows.Forms.Label();
			this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
			this.helperPanel.SuspendLayout();
			this.skControlBorder1.SuspendLayout();
			this.SuspendLayout();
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
			this.propertyGridView1.Location = new System.Drawing.Point(0, 0);
			this.propertyGridView1.Module = -1L;
			this.propertyGridView1.Name = "propertyGridView1";
			this.propertyGridView1.Padding = new System.Windows.Forms.Padding(1);
			this.propertyGridView1.ShowClassHeader = false;
			this.propertyGridView1.Size = new System.Drawing.Size(600, 358);
			this.propertyGridView1.TabIndex = 0;
			this.propertyGridView1.TextBoxLimit = 1024;
            this.propertyGridView1.SelectedIndexChanged += new System.EventHandler(this.propertyGridView1_SelectedIndexChanged);
			// 
			// helperPanel
			// 
			this.helperPanel.BackColor = DalsaVio._Controls.Drawing.Colors.Info;
			this.helperPanel.Controls.Add(this._labelInfo);
			this.helperPanel.Controls.Add(this._labeldesc);
			this.helperPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.helperPanel.Location = new System.Drawing.Point(1, 0);
			this.helperPanel.Name = "helperPanel";
			this.helperPanel.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.helperPanel.Size = new System.Drawing.Size(598, 41);
			this.helperPanel.TabIndex = 5;
			// 
			// _labelInfo
			// 
			this._labelInfo.AutoSize = true;
			this._labelInfo.BackColor = System.Drawing.Color.Transparent;
			this._labelInfo.Location = new System.Drawing.Point(40, 23);
			this._labelInfo.Name = "_labelInfo";
			this._labelInfo.Size = new System.Drawing.Size(0, 15);
			this._labelInfo.TabIndex = 2;
			// 
			// _labeldesc
			// 
			this._labeldesc.AutoSize = true;
			this._labeldesc.BackColor = System.Drawing.Color.Transparent;
			this._labeldesc.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
			this._labeldesc.Location = new System.Drawing.Point(10, 6);
			this._labeldesc.Name = "_labeldesc";
			this._labeldesc.Size = new System.Drawing.Size(0, 15);
			this._labeldesc.TabIndex = 2;
			// 
			// skControlBorder1
			// 
			this.skControlBorder1.Controls.Add(this.helperPanel);
			this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.skControlBorder1.Location = new System.Drawing.Point(0, 358);
			this.skControlBorder1.Name = "skControlBorder1";
			this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
			this.skControlBorder1.Size = new System.Drawing.Size(600, 42);
			this.skControlBorder1.TabIndex = 3;
			// 
			// ConfigurationMainPanel
			// 
			this.Controls.Add(this.propertyGridView1);
			this.Controls.Add(this.skControlBorder1);
			this.Name = "ConfigurationMainPanel";
			this.Size = new System.Drawing.Size(600, 400);
			this.VisibleChanged += new System.EventHandler(this.ConfigurationMainPanel_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
			this.helperPanel.ResumeLayout(false);
			this.helperPanel.PerformLayout();
			this.skControlBorder1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Event called when the panel visibility changed
		/// </summary>
		void ConfigurationMainPanel_VisibleChanged(object sender, EventArgs e)
		{
			// Work happens only when the panel becomes visible. The grid is rebound to the current
			// configuration and licence access value on every show, and failures are logged rather
			// than thrown.
			if(this.Visible)
			{
				try
				{
					this.propertyGridView1.Module		= (long)_Types.TypeCore.Instance.GetPermitLicenceAccess();
					this.propertyGridView1.Object		= Core.Instance.Configuration;
					DalsaVio.VelraBex._Utils.MonitoringDatabase database = Core.Instance.MonitoringDbManager;
					if(database != null)
					{
						database.GetDatabaseList();
					}
				}
				catch (Exception ex)
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.Both);
				}
			}
		}

		/// <summary>
		/// Update the helper text with the current data
		/// </summary>
		void UpdateHelper()
		{
			// The helper is reset first so that every early return below leaves it hidden and
			// empty.
			this.skControlBorder1.Visible = false;
			_labeldesc.Text = String.Empty;
			_labelInfo.Text = String.Empty;

			// Guards against no selection (index -1) and against an index past the end of Lines.
			if (this.propertyGridView1.SelectedIndex < 0 || this.propertyGridView1.Lines.Count <= this.propertyGridView1.SelectedIndex)
			{
				return;
			}
			DalsaVio._Controls.ListViewLineEx line = this.propertyGridView1.Lines[this.propertyGridView1.SelectedIndex];
			// The property name is read from the line's second item, so a line with fewer than two
			// items shows no helper.
			if (line == null || line.Items.Count < 2 || line.Items[1] == null)
				return;

			string value = line.Items[1].PropertyName as string;
			if(String.IsNullOrWhiteSpace(value))
			{
				return;
			}

			// Only TimeFormat gets a helper: DateTime.Now is wrapped in a DateValue, and its
			// ToString output is shown under a localized caption.
			if (String.CompareOrdinal(value, "TimeFormat") == 0)
			{
                this.skControlBorder1.Visible = true;
				DalsaVio.VelraBex.Types.CommonConfiguration.DateValue dateValue = new DalsaVio.VelraBex.Types.CommonConfiguration.DateValue(DateTime.Now);
				_labeldesc.Text = Messages.GetString("__g_display_date_example__");
				_labelInfo.Text = dateValue.ToString();
			}
		}

		private void propertyGridView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The helper is recomputed on every selection change.
			UpdateHelper();
		}
	}
}
