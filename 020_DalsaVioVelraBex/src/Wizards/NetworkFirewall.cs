/*
 * Provides a rule-editing panel for network firewall rules. Each NetworkRule is a line in a
 * property list view, with columns running from direction, MAC and ethertype through IP protocol,
 * ports, stateful, log and group. The constructor builds and localizes the columns, switches to
 * simple mode once, and loads any saved column layout. Edits pass through two events in order.
 * ValueChanging records which single IP protocol the rule's OverIp held before the edit.
 * ValueChanged then picks a handler by property name; these handlers reset dependent rule fields,
 * add or remove Disable on dependent cells, and regenerate their text.
 */
#region Using directives



using System;
using System.ComponentModel;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Controls;

#endregion

namespace DalsaVio.VelraBex.Wizards
{
	public sealed class NetworkFirewall : RulePanel, IWizardAdvanced
	{
		private DalsaVio._Controls.ListViewColumnEx rankListViewColumnRank;
		private DalsaVio._Controls.ListViewColumnEx stateListViewColumnState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnDirection;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnMACSrc;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnMACDst;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnOEthernet;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnIPSrc;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnIPDst;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExOIP;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnAction;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdvancedMode;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExStateful;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLocal;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRemote;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExGroup;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExlog;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These flags hold a snapshot taken in ValueChanging of whether OverIp was exactly ICMP,
		/// TCP or UDP before the edit. OverIpValueChanged compares them with the new state to
		/// decide whether to clear ports and reset Stateful.
		/// </summary>
		private bool _lastoipicmp;
		private bool _lastoiptcp;
		private bool _lastoipudp;

		/// <summary>
		/// Starts true so that the constructor's single toggle leaves the panel in simple mode.
		/// Each click of the advanced-mode button then flips it.
		/// </summary>
		private bool _poweruser = true;

		public NetworkFirewall()
		{
			// Must run first, because DalsavioLoadComponent and the mode toggle both use the
			// column fields created here.
			InitializeComponent();

			this._searchPanel.Visible = false;

            // Overwrites the designer's English column headers with localized text before the mode
            // toggle hides some columns.
            DalsavioLoadComponent();

			// on force l'affichage en mode simple
			this.toolBarExButtonAdvancedMode_Click(null,null);

			// On créée un set de regles temporaires
			this.TempRules = new NetworkRuleCollection() ;

			this._UserMode = eUserMode.User; // Standard
			
			this._LoadingRank = 1;
			this.rankListViewColumnRank.RightToLeft = true;


            // gestion layout 
            this.propertyListView1.Columns.Key = Core.Instance.GetKey(this, this.propertyListView1);
            // The key is set on the columns before the saved configuration is loaded into them.
            // The columns are then registered in Core's shared layout table.
            XmlUtils.LoadSingleConfiguration(this.propertyListView1.Columns, Core.Instance.XmlcoreConfiguration);
            Core.Instance.LayoutTable.Add(this.propertyListView1.Columns);
		}

		/// <summary>
		/// Tells RulePanel which column holds the rule group; it is the last entry in the AddRange
		/// list.
		/// </summary>
		protected override DalsaVio._Controls.ListViewColumnEx GroupColumn
		{
			get
			{
				return this.listViewColumnExGroup;
			}
		}

		public override bool Lock
		{
			get
			{
				return base.Lock;
			}
			// Whatever value is set, the advanced-mode button is re-enabled afterwards, so the
			// view toggle stays usable when the panel is locked.
			set
			{
				base.Lock = value;
				this.toolBarExButtonAdvancedMode.Enabled = true;
			}
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}

			}
		
			base.Dispose(disposing);
		}

        /// <summary>
        /// Called only from the constructor, after InitializeComponent has created every column
        /// field it touches.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            rankListViewColumnRank.Text = Messages.GetString("__g_column_rank__");
            stateListViewColumnState.Text = Messages.GetString("__g_column_state__");
            listViewColumnAction.Text = Messages.GetString("__g_column_action__");
            listViewColumnDirection.Text = Messages.GetString("__g_column_direction__");
            listViewColumnExStateful.Text = Messages.GetString("__g_column_stateful__");
            listViewColumnExlog.Text = Messages.GetString("__g_column_log__");
            listViewColumnMACSrc.Text = Messages.GetString("__g_column_localmac__");
            listViewColumnMACDst.Text = Messages.GetString("__g_column_remotemac__");
            listViewColumnOEthernet.Text = Messages.GetString("__g_column_overethernet__");
            listViewColumnIPSrc.Text = Messages.GetString("__g_column_localip__");
            listViewColumnIPDst.Text = Messages.GetString("__g_column_remoteip__");
            listViewColumnExOIP.Text = Messages.GetString("__g_column_overip__");
            listViewColumnExLocal.Text = Messages.GetString("__g_column_local__");
            listViewColumnExRemote.Text = Messages.GetString("__g_column_remote__");
            listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");
            listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
            
            this.Description = Messages.GetString("__g_desc_networkfirewall__");
        }


        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.rankListViewColumnRank = new DalsaVio._Controls.ListViewColumnEx();
            this.stateListViewColumnState = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnAction = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnDirection = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnMACSrc = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnMACDst = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnOEthernet = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnIPSrc = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnIPDst = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExOIP = new DalsaVio._Controls.ListViewColumnEx();
            this.toolBarExButtonAdvancedMode = new DalsaVio._Controls.ToolBarExButton();
            this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExStateful = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExLocal = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExRemote = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExlog = new DalsaVio._Controls.ListViewColumnEx();
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).BeginInit();
            this.SuspendLayout();
            // 
            // fillPanel
            // 
            this.fillPanel.DockPadding.Top = 3;
            this.fillPanel.Name = "fillPanel";
            this.fillPanel.Size = new System.Drawing.Size(1154, 366);
            // 
            // topPanel
            // 
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(1154, 20);
            // 
            // propertyListView1
            // 
            this.propertyListView1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.rankListViewColumnRank,
            this.stateListViewColumnState,
            this.listViewColumnAction,
            this.listViewColumnDirection,
            this.listViewColumnMACSrc,
            this.listViewColumnMACDst,
            this.listViewColumnOEthernet,
            this.listViewColumnIPSrc,
            this.listViewColumnIPDst,
            this.listViewColumnExOIP,
            this.listViewColumnExStateful,
            this.listViewColumnExLocal,
            this.listViewColumnExRemote,
            this.listViewColumnExlog,
            this.listViewColumnExDescription,
            this.listViewColumnExGroup});
            this.propertyListView1.Name = "propertyListView1";
            this.propertyListView1.Size = new System.Drawing.Size(1154, 363);
            this.propertyListView1.ValueChanged += new DalsaVio._Controls.PropertyListViewChangedDelegate(this.propertyListView1_ValueChanged);
            this.propertyListView1.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.propertyListView1_ValueChanging);
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonAdvancedMode});
            this.toolBarEx1.Name = "toolBarEx1";
            this.toolBarEx1.Size = new System.Drawing.Size(1154, 20);
            // 
            // rankListViewColumnRank
            // 
            this.rankListViewColumnRank.Bounds = new System.Drawing.Rectangle(0, 0, 22, 363);
            this.rankListViewColumnRank.ImageIndex = 20;
            this.rankListViewColumnRank.Text = "Rank";
            // 
            // stateListViewColumnState
            // 
            this.stateListViewColumnState.Bounds = new System.Drawing.Rectangle(22, 0, 50, 363);
            this.stateListViewColumnState.ImageIndex = 2;
            this.stateListViewColumnState.Text = "State";
            // 
            // listViewColumnAction
            // 
            this.listViewColumnAction.Bounds = new System.Drawing.Rectangle(72, 0, 70, 363);
            this.listViewColumnAction.ImageIndex = 13;
            this.listViewColumnAction.Text = "Action";
            // 
            // listViewColumnDirection
            // 
            this.listViewColumnDirection.Bounds = new System.Drawing.Rectangle(142, 0, 70, 363);
            this.listViewColumnDirection.ImageIndex = 148;
            this.listViewColumnDirection.Text = "Direction";
            // 
            // listViewColumnMACSrc
            // 
            this.listViewColumnMACSrc.Bounds = new System.Drawing.Rectangle(212, 0, 90, 363);
            this.listViewColumnMACSrc.CanMultiline = true;
            this.listViewColumnMACSrc.ImageIndex = 19;
            this.listViewColumnMACSrc.Splitter = ";";
            this.listViewColumnMACSrc.Text = "Local MAC";
            // 
            // listViewColumnMACDst
            // 
            this.listViewColumnMACDst.Bounds = new System.Drawing.Rectangle(302, 0, 90, 363);
            this.listViewColumnMACDst.CanMultiline = true;
            this.listViewColumnMACDst.ImageIndex = 19;
            this.listViewColumnMACDst.Splitter = ";";
            this.listViewColumnMACDst.Text = "Remote MAC";
            // 
            // listViewColumnOEthernet
            // 
            this.listViewColumnOEthernet.Bounds = new System.Drawing.Rectangle(392, 0, 100, 363);
            this.listViewColumnOEthernet.ImageIndex = 53;
            this.listViewColumnOEthernet.Text = "Over ethernet";
            // 
            // listViewColumnIPSrc
            // 
            this.listViewColumnIPSrc.Bounds = new System.Drawing.Rectangle(492, 0, 80, 363);
            this.listViewColumnIPSrc.CanMultiline = true;
            this.listViewColumnIPSrc.ImageIndex = 19;
            this.listViewColumnIPSrc.Splitter = ";";
            this.listViewColumnIPSrc.Text = "Local IP";
            // 
            // listViewColumnIPDst
            // 
            this.listViewColumnIPDst.Bounds = new System.Drawing.Rectangle(572, 0, 80, 363);
            this.listViewColumnIPDst.CanMultiline = true;
            this.listViewColumnIPDst.ImageIndex = 19;
            this.listViewColumnIPDst.Splitter = ";";
            this.listViewColumnIPDst.Text = "Remote IP";
            // 
            // listViewColumnExOIP
            // 
            this.listViewColumnExOIP.Bounds = new System.Drawing.Rectangle(652, 0, 80, 363);
            this.listViewColumnExOIP.ImageIndex = 53;
            this.listViewColumnExOIP.Text = "Over IP";
            // 
            // toolBarExButtonAdvancedMode
            // 
            this.toolBarExButtonAdvancedMode.Bounds = new System.Drawing.Rectangle(160, 0, 17, 19);
            this.toolBarExButtonAdvancedMode.ImageIndex = 190;
            this.toolBarExButtonAdvancedMode.Parent = this.toolBarEx1;
            this.toolBarExButtonAdvancedMode.Click += new System.EventHandler(this.toolBarExButtonAdvancedMode_Click);
            // 
            // listViewColumnExDescription
            // 
            this.listViewColumnExDescription.Bounds = new System.Drawing.Rectangle(1082, 0, 100, 363);
            this.listViewColumnExDescription.CanMultiline = true;
            this.listViewColumnExDescription.ImageIndex = 87;
            this.listViewColumnExDescription.Text = "Description";
            // 
            // listViewColumnExStateful
            // 
            this.listViewColumnExStateful.Bounds = new System.Drawing.Rectangle(732, 0, 50, 363);
            this.listViewColumnExStateful.Text = "Stateful";
            // 
            // listViewColumnExLocal
            // 
            this.listViewColumnExLocal.Bounds = new System.Drawing.Rectangle(782, 0, 100, 363);
            this.listViewColumnExLocal.CanMultiline = true;
            this.listViewColumnExLocal.ImageIndex = 8;
            this.listViewColumnExLocal.Splitter = ";";
            this.listViewColumnExLocal.Text = "Local";
            // 
            // listViewColumnExRemote
            // 
            this.listViewColumnExRemote.Bounds = new System.Drawing.Rectangle(882, 0, 100, 363);
            this.listViewColumnExRemote.CanMultiline = true;
            this.listViewColumnExRemote.ImageIndex = 8;
            this.listViewColumnExRemote.Splitter = ";";
            this.listViewColumnExRemote.Text = "Remote";
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(1182, 0, 100, 363);
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Text = "Group";
            // 
            // listViewColumnExlog
            // 
            this.listViewColumnExlog.Bounds = new System.Drawing.Rectangle(982, 0, 100, 363);
            this.listViewColumnExlog.ImageIndex = 199;
            this.listViewColumnExlog.Text = "Log";
            // 
            // NetworkFirewall
            // 
            this.Description = "Network Firewall";
            this.DockPadding.All = 3;
            this.ImageIndex = 183;
            this.Name = "NetworkFirewall";
            this.Size = new System.Drawing.Size(1160, 392);
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListView1)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Returns true only when the collection is non-empty and every Port is the single value
		/// xx: iPort1 equals xx and iPort2 is -1 or equal to iPort1. The first entry that does not
		/// match returns false at once. A null or empty collection gives false. For xx = 6: {6}
		/// gives true, {6, 17} gives false, and a range 6 to 10 gives false.
		/// </summary>
		private bool IsOverXX(PortsCollection collection, int xx)
		{
			bool bResult = false ; 


			if (collection != null && collection.Count > 0)
			{
				foreach (Port p in collection)
				{
					if ( p.iPort1 == xx && ( p.iPort2 ==-1 || p.iPort2 == p.iPort1 ) )
                    {
						bResult = true;
                    }
					else
						return false ; 
				}
			}
			return bResult;
		}

		protected override void BeforeAddingRule(Rule rule)
		{
			if (rule == null || rule as NetworkRule == null)
				return;

			NetworkRule netrule = rule as NetworkRule ; 

            if (netrule == null)
				return;

			// Gives a new rule wide defaults: All() on both MAC lists and both IP lists.
			// OverEthernet also gets a Port whose two bounds are both ETH_TYPE_IP, which IsOverXX
			// reads as a single IP entry.
			netrule.MACSRC.All();
			netrule.MACDST.All();

			netrule.IPSRC.All();
			netrule.IPDST.All();

			netrule.OverEthernet.Add(new Port(Port.ETH_TYPE_IP, Port.ETH_TYPE_IP));

			base.BeforeAddingRule (rule);
		}

		/// <summary>
		/// Also called by the constructor with null arguments, which are not used. Exceptions are
		/// logged to file rather than raised.
		/// </summary>
		private void toolBarExButtonAdvancedMode_Click(object sender, System.EventArgs e)
		{
			try { this.SwitchUserMode(); }
			catch ( Exception ex ) { Logger.Instance.ShowException(ex, Logger.eLogMode.File); }
		}
		
		private void SwitchUserMode()
		{
			try
			{
				// Only MACSrc, MACDst, OEthernet and IPSrc are hidden or shown; IPDst stays
				// visible in both modes.
				this._poweruser = ! this._poweruser ;

				// The width is saved only when switching to simple mode, while the column is still
				// shown at its current size.
				if (! this._poweruser)
					this.listViewColumnMACSrc.DefaultWidth	= this.listViewColumnMACSrc.Bounds.Width;

				this.listViewColumnMACSrc.Visible		= this._poweruser;

				
				if (! this._poweruser)
					this.listViewColumnMACDst.DefaultWidth	= this.listViewColumnMACDst.Bounds.Width;

				this.listViewColumnMACDst.Visible		= this._poweruser;


				if (! this._poweruser)
					this.listViewColumnOEthernet.DefaultWidth	= this.listViewColumnOEthernet.Bounds.Width;

				this.listViewColumnOEthernet.Visible		= this._poweruser;


				if (! this._poweruser)
					this.listViewColumnIPSrc.DefaultWidth	= this.listViewColumnIPSrc.Bounds.Width;

				this.listViewColumnIPSrc.Visible		= this._poweruser;

				
				// The icon follows MACSrc's _CanResize flag, not _poweruser directly.
				this.toolBarExButtonAdvancedMode.ImageIndex = ( this.listViewColumnMACSrc._CanResize ? 191 : 190 ) ;

				this.propertyListView1.RefreshList();

			}
			catch ( Exception e ) { Logger.Instance.ShowException(e, Logger.eLogMode.File); }
		}


		/// <summary>
		/// The cell indexes follow the column AddRange order: 7 and 8 are local and remote IP, 9 is
		/// Over IP, 10 is Stateful, and 11 and 12 are local and remote ports. Reordering that list
		/// changes which cells these calls touch.
		/// </summary>
		private void OverEthernetValueChanged ( NetworkRule rule , ListViewLineEx line )
		{
			if ( rule == null || line == null)
				return ; 

			// If OverEthernet is not exactly IP, every IP-level field is reset and cells 7 to 12
			// are disabled. Otherwise only 7 to 9 are re-enabled; cells 10 to 12 are left to
			// OverIpValueChanged, which the caller runs next.
			if ( this.IsOverXX(rule.OverEthernet, Port.ETH_TYPE_IP) == false)
			{	
				rule.IPSRC.All();
				line.Items[7].AddInfo(eItemInfo.Disable);
			
				rule.IPDST.All();
				line.Items[8].AddInfo(eItemInfo.Disable);

				rule.OverIp.Clear();
				line.Items[9].AddInfo(eItemInfo.Disable);
				line.Items[10].AddInfo(eItemInfo.Disable);

				rule.PortSRC.Clear();
				line.Items[11].AddInfo(eItemInfo.Disable);
				
				rule.PortDST.Clear();
				line.Items[12].AddInfo(eItemInfo.Disable);
			}
			else 
			{
				line.Items[7].RemoveInfo(eItemInfo.Disable);
				line.Items[8].RemoveInfo(eItemInfo.Disable);
				line.Items[9].RemoveInfo(eItemInfo.Disable);
			}

			line.Items[7].GenerateString();
			line.Items[8].GenerateString();
			line.Items[9].GenerateString();
		}

		// if user select "other ", we display the specific dialog box
		private void SelectOtherOverIp(NetworkRule rule , ListViewItemEx item , string newtext)
		{
			if (newtext == null	|| rule == null || item == null)
				return ; 

			// The comparison is case-sensitive. The editor changes rule.OverIp directly, and the
			// cell text is rebuilt after the modal dialog closes. ValueChanging sets Cancel for
			// this same text.
			if ( string.Compare ( newtext , "Other" , false ) == 0 )
			{
				using ( OverXXProtocolEditor editor = new OverXXProtocolEditor(rule.OverIp,eFirewallProtocol.OverIP))
				{
					editor.ShowDialog(this); 
				}
				item.GenerateString();
			}

		}


		private void OverIpValueChanged ( NetworkRule rule , ListViewLineEx line )
		{

			if ( rule == null || line == null)
				return ; 

			// IsOverXX needs an exact single protocol, so at most one of these three flags is
			// true.
			bool isOverIcmp = this.IsOverXX ( rule.OverIp , (int) NetworkRule.eOverIp.ICMP) ;
			bool isOverTcp = this.IsOverXX ( rule.OverIp , (int) NetworkRule.eOverIp.TCP) ;
			bool isOverUdp = this.IsOverXX ( rule.OverIp , (int) NetworkRule.eOverIp.UDP) ;


			// default : PORT
			// over ip : ICMP = Type/Code
			string localportstring  = "PortSRC";
			string remoteportstring = "PortDST";

			if ( isOverIcmp == true )
			{
				localportstring = "Type";
				remoteportstring = "Code";
			}
			
			// Ports are kept only when the rule held one of ICMP, TCP or UDP before the edit and
			// still holds the same one. For example, TCP to TCP keeps them. TCP to UDP clears
			// them, because the TCP and UDP tests have changed and the ICMP test has !isOverIcmp
			// true.
			if	( this._lastoipicmp != isOverIcmp || ! isOverIcmp ) 
				if	( this._lastoiptcp != isOverTcp || ! isOverTcp ) 
					if	( this._lastoipudp != isOverUdp || ! isOverUdp ) 
						{
							rule.PortSRC.Clear();
							rule.PortDST.Clear();
						}
			

			// Cells 11 and 12 are replaced by new items named after the rule property they now
			// edit: Type and Code for ICMP, or PortSRC and PortDST otherwise. The column index and
			// parent line are copied over, and ValueChanged later reads that name, for example
			// "Type".
			ListViewItemEx item = line.Items[11] ; 
			line.Items[11] = new ListViewItemEx(localportstring , eItemInfo.None);
			line.Items[11].ColumnIndex = item.ColumnIndex;
			line.Items[11].ParentLine = line;
			
			item = line.Items[12] ; 
			line.Items[12] = new ListViewItemEx(remoteportstring , eItemInfo.None);
			line.Items[12].ColumnIndex = item.ColumnIndex;
			line.Items[12].ParentLine = line;
			

			// Switching into TCP, UDP or ICMP from a state without it forces Stateful to Off and
			// enables the cell. With no single protocol, Stateful is forced to On and the cell is
			// disabled.
			if ( isOverTcp == true )
			{
				if ( this._lastoiptcp == false ) // desactivate Stateful to default ( Off )
					rule.Stateful = eOnOff.Off  ;

				line.Items[10].RemoveInfo(eItemInfo.Disable);
			}
			else
				if ( isOverUdp == true )
			{
				if ( this._lastoipudp == false ) // desactivate Stateful to default ( Off )
					rule.Stateful = eOnOff.Off  ;
				
				line.Items[10].RemoveInfo(eItemInfo.Disable);
			}
			else
				if ( isOverIcmp == true )
			{
				if( this._lastoipicmp == false)  // desactivate Stateful to default ( Off )
					rule.Stateful = eOnOff.Off  ;

				line.Items[10].RemoveInfo(eItemInfo.Disable);
			}
			else
			{
				// disable checkbox stateful when nothing in overip column 
				rule.Stateful = eOnOff.On  ;
				line.Items[10].AddInfo(eItemInfo.Disable);
			}



			// Port, Type and Code cells are editable only when exactly one of the three protocols
			// is selected.
			if ( isOverIcmp == false && isOverTcp == false && isOverUdp == false )
			{
					line.Items[11].AddInfo(eItemInfo.Disable);
					line.Items[12].AddInfo(eItemInfo.Disable);
			}
			else
			{
				line.Items[11].RemoveInfo(eItemInfo.Disable);
				line.Items[12].RemoveInfo(eItemInfo.Disable);
			}

			line.Items[10].GenerateString();
			line.Items[11].GenerateString();
			line.Items[12].GenerateString();

		}

		private void propertyListView1_ValueChanged(object Sender, PropertyListViewChangedEventArgs e)
		{
			try
			{
				// The property name is compared case-sensitively. OverEthernet runs both handlers,
				// because it can clear OverIp, and the Over IP cells then need rebuilding.
				ListViewLineEx line = e.Item.ParentLine ; 
				NetworkRule rule = line.Tag as NetworkRule ;

				string colname = e.Item.PropertyName.ToString() ; 

				if ( string.Compare ( colname , "OverEthernet" , false ) == 0 )
				{
					this.OverEthernetValueChanged ( rule , line ) ;
					this.OverIpValueChanged( rule , line ) ;
				}
				else
					if ( string.Compare ( colname , "OverIp" , false ) == 0 )
				{
					// select other ...
					this.SelectOtherOverIp(rule , e.Item, e.NewText ) ;
					this.OverIpValueChanged( rule , line ) ;

				}
				else
					if ( string.Compare ( colname , "Type" , false ) == 0 )
				{
					// Any change of Type empties Code. Only the first Type entry's iPort1 is
					// checked: the Code cell is enabled only for the nine listed values. An empty
					// list or any other value disables it; for example, 0x05 enables the cell and
					// 0x08 disables it.
					rule.Code.Clear();

					int firstType = 0;
					if (rule.Type.Count > 0)
					{	
						firstType =((PortsCollection)rule.Type)[0].iPort1;
						
					}

					if (rule.Type.Count == 0 ||
						(firstType != 0x03 && firstType != 0x05 && firstType != 0x06 &&
							firstType != 0x09 && firstType != 0x0B && firstType != 0x0C &&
							firstType != 0x1E && firstType != 0x1F && firstType != 0x28))
							line.Items[12].AddInfo(eItemInfo.Disable);
					else
						line.Items[12].RemoveInfo(eItemInfo.Disable);

					line.Items[12].GenerateString();
				}
					
				// Runs after every change, including properties that have no branch above.
				this.propertyListView1.RefreshList();
			}
			catch ( Exception ex ) { Logger.Instance.ShowException(ex, Logger.eLogMode.File); }

		}
		
		private void propertyListView1_ValueChanging(object Sender, PropertyListViewChangingEventArgs e)
		{
			try
			{
				ListViewLineEx line =  e.Item.ParentLine ; 
				NetworkRule rule = line.Tag as NetworkRule ;

				string colname = e.Item.PropertyName.ToString() ; 

				// on memorise l'etat de l'overip avant la modif 
				this._lastoipicmp = this.IsOverXX ( rule.OverIp , (int) NetworkRule.eOverIp.ICMP) ;
				this._lastoiptcp = this.IsOverXX ( rule.OverIp , (int) NetworkRule.eOverIp.TCP) ;
				this._lastoipudp = this.IsOverXX ( rule.OverIp , (int) NetworkRule.eOverIp.UDP) ;

				if ( string.Compare ( colname , "OverIp" , false ) == 0 )
				{
					// Cancels the edit when "Other" is chosen, so that text is not applied as the
					// value. SelectOtherOverIp opens the protocol editor for the same text.
					if (string.Compare(e.NewText , "Other", false) == 0)
						e.Cancel = true;
				}
			}
			catch ( Exception ex ) { Logger.Instance.ShowException(ex, Logger.eLogMode.File); }
		}

        #region  IWizard Members

        public override RuleGroupCollection Groups
		{
			get
			{
				// Points the base panel at the policy's network groups, so group handling works on
				// the same set as Rules.
				return this.Policy.NetworkGroups;
			}
		}

		public override RuleCollection Rules
		{
			get
			{
				// Points the base panel at the policy's network rule list, which is the list this
				// panel edits.
				return this.Policy.NetworkRules;
			}
		}

		public override Type RType
        {
			get
			{
				// The rule type this panel works with; BeforeAddingRule returns early for any rule
				// that is not a NetworkRule.
				return typeof(DalsaVio.VelraBex._Types.NetworkRule);
			}
        }


        public override eVersion FwModule
        {
            get
            {
				// Reports _ALL as this panel's firewall module value.
				return eVersion._ALL;
            }
        }
		#endregion
	}

}
