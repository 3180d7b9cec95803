/*
 * Lists the policy's access point rules and groups in a RulePanel column view. The constructor
 * first builds eight columns in InitializeComponent. It then replaces their designer header texts
 * with localized strings. Finally it keys the column set and passes it to the XML configuration
 * load and to the core layout table. The overrides point the base panel at Policy.ApGroups and
 * Policy.ApRules, with ApRule as the element type.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
namespace DalsaVio.VelraBex.Wizards
{
	/// <summary>
	/// Description résumée de AccessPointFirewall.
	/// </summary>

	public sealed class AccessPointFirewall : RulePanel, IWizardAdvanced
	{
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRank;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExMACAdress;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExAction;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSSID;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExGroup;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLid;


		private System.ComponentModel.Container components = null;

		public AccessPointFirewall()
		{
			InitializeComponent();

			// Must run after InitializeComponent, which sets literal headers such as "Rank" and
			// the "WiFi Access Points" description; this call overwrites them with Messages
			// strings.
			this.DalsavioLoadComponent();


			this._searchPanel.Visible = false;
            // Holds ApRule items, matching RType and the Policy.ApRules collection.
            this.TempRules = new ApRuleCollection();
            this._UserMode = eUserMode.Simple;
            this._LoadingRank = 5;
            this.listViewColumnExRank.RightToLeft = true;

		    // The key is assigned before the XML load and the LayoutTable registration, so both
		    // calls receive the keyed column set.
		    propertyListView1.Columns.Key = Core.Instance.GetKey(this,propertyListView1);
		    XmlUtils.LoadSingleConfiguration(propertyListView1.Columns,Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(propertyListView1.Columns);                             
        }
		private void DalsavioLoadComponent()
		{
			this.listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
			this.listViewColumnExState.Text = Messages.GetString("__g_column_state__");
			this.listViewColumnExAction.Text = Messages.GetString("__g_column_action__");
			this.listViewColumnExMACAdress.Text = Messages.GetString("__g_column_macaddress__");
			this.listViewColumnExSSID.Text = Messages.GetString("__g_column_ssid__");
			this.listViewColumnExLid.Text = Messages.GetString("__g_column_log__");
			this.listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");
			this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");

            this.Description = Messages.GetString("__g_desc_accespointfirewall__");
		}

		protected override ListViewColumnEx GroupColumn
		{
			get
			{
				return this.listViewColumnExGroup;
			}
		}
		/// <summary> 
		/// Nettoyage des ressources utilisées.

		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Column bounds tile left to right in AddRange order: Rank 0 to 22, State 22 to 72, Action
		/// 72 to 142, SSID 142 to 242, MAC 242 to 342, Log 342 to 442, Description 442 to 592,
		/// Group 592 to 692; keep the X values contiguous when changing a width.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewColumnExRank = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExMACAdress = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExAction = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSSID = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExLid = new DalsaVio._Controls.ListViewColumnEx();
			this.fillPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
			this.SuspendLayout();
			// 
			// fillPanel
			// 
            this.fillPanel.DockPadding.Top = 3;
            this.fillPanel.Name = "fillPanel";
            this.fillPanel.Size = new System.Drawing.Size(882, 390);
            // 
            // topPanel
            // 
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(882, 20);
            // 
            // propertyListView1
            // 
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExRank,
            this.listViewColumnExState,
            this.listViewColumnExAction,
            this.listViewColumnExSSID,
            this.listViewColumnExMACAdress,
            this.listViewColumnExLid,
            this.listViewColumnExDescription,
            this.listViewColumnExGroup});
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(882, 387);
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(882, 20);
            // 
            // listViewColumnExRank
            // 
            this.listViewColumnExRank.Bounds = new System.Drawing.Rectangle(0, 0, 22, 387);
            this.listViewColumnExRank.CanMultiline = false;
            this.listViewColumnExRank.ImageIndex = 20;
            this.listViewColumnExRank.Splitter = "";
            this.listViewColumnExRank.Text = @"Rank";
            // 
            // listViewColumnExState
            // 
            this.listViewColumnExState.Bounds = new System.Drawing.Rectangle(22, 0, 50, 387);
            this.listViewColumnExState.CanMultiline = false;
            this.listViewColumnExState.ImageIndex = 2;
            this.listViewColumnExState.Splitter = "";
            this.listViewColumnExState.Text = @"State";
            // 
            // listViewColumnExMACAdress
            // 
            this.listViewColumnExMACAdress.Bounds = new System.Drawing.Rectangle(242, 0, 100, 387);
            this.listViewColumnExMACAdress.CanMultiline = true;
            this.listViewColumnExMACAdress.ImageIndex = 19;
            this.listViewColumnExMACAdress.Splitter = "";
            this.listViewColumnExMACAdress.Text = @"MAC Address";
            // 
            // listViewColumnExAction
            // 
            this.listViewColumnExAction.Bounds = new System.Drawing.Rectangle(72, 0, 70, 387);
            this.listViewColumnExAction.CanMultiline = false;
            this.listViewColumnExAction.ImageIndex = 13;
            this.listViewColumnExAction.Splitter = "";
            this.listViewColumnExAction.Text = @"Action";
            // 
            // listViewColumnExSSID
            // 
            this.listViewColumnExSSID.Bounds = new System.Drawing.Rectangle(142, 0, 100, 387);
            this.listViewColumnExSSID.CanMultiline = false;
            this.listViewColumnExSSID.ImageIndex = -1;
            this.listViewColumnExSSID.Splitter = "";
            this.listViewColumnExSSID.Text = @"SSID";
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(442, 0, 150, 387);
            this.listViewColumnExDescription.CanMultiline = true;
            this.listViewColumnExDescription.ImageIndex = 87;
            this.listViewColumnExDescription.Splitter = "";
            this.listViewColumnExDescription.Text = @"Description";
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(592, 0, 100, 387);
            this.listViewColumnExGroup.CanMultiline = false;
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Splitter = "";
            this.listViewColumnExGroup.Text = @"Group";
            // 
            // listViewColumnExLid
            // 
            this.listViewColumnExLid.Bounds = new System.Drawing.Rectangle(342, 0, 100, 387);
            this.listViewColumnExLid.CanMultiline = false;
            this.listViewColumnExLid.ImageIndex = 199;
            this.listViewColumnExLid.Splitter = "";
            this.listViewColumnExLid.Text = @"Log";
            // 
            // AccessPointFirewall
            // 
            this.ImageIndex = 177;
            this.Description = @"WiFi Access Points";
            this.DockPadding.All = 3;
            this.Name = "AccessPointFirewall";
            this.Size = new System.Drawing.Size(888, 416);
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);

		}

		// ***************************************************************
		// OVERRIDES

		public override RuleGroupCollection Groups
		{
			get
			{
				return this.Policy.ApGroups;
			}
		}
		public override RuleCollection Rules
		{
			get
			{
				return this.Policy.ApRules;
			}
		}

		public override Type RType
		{
			get
			{
				return typeof(ApRule);
			}
		}
		public override eVersion FwModule
		{
			get
			{
                return eVersion.VelraBex;
			}
		}
	}
}
