/*
 * Shows the firewall rules of one rule collection, or of every collection under a group
 * collection, as a grid of 16 columns, and keeps each row's dependent cells in step with its
 * protocol choices. Setting Object picks the collection and rebuilds the rows through DisplayRule
 * and AddLine, which bind each row to its rule through the line's Tag. When a cell is edited,
 * ValueChanging first records which of the three OverIp protocol values the rule had, and
 * ValueChanged then uses that record to clear or keep port lists, reset Stateful and enable or
 * disable the later cells. The save buttons copy the chosen rows' rules into TempRules and write
 * them to a file picked by the user, and the advanced-mode button shows or hides the MAC,
 * over-ethernet and local IP columns.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.ObjectModel;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.Utils.FileDialog;

using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;
using DalsaVio.VelraBex.Types.HostConfiguration;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy;

#endregion

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.NetworkSecurityMainPanel
{
	#region NetworkSecurityRulePanel class

	/// <summary>
	/// Summary description for NetworkSecurityRulePanel.
	/// </summary>
	public class NetworkSecurityRulePanel : GpoRulePanel, IBrowsableListView, IObjectBrowsable
	{
		#region Public properties

		public override IGroup Group
		{
			// The group is that of the current collection, so this depends on
			// CurrentRuleCollection having been set through Object.
			get { return CurrentRuleCollection.ParentRuleGroup; }
		}

		public override Type RType
		{
			// The rule type this panel creates and edits.
			get	{return typeof(NetworkFirewallRule);}
		}

		#endregion

		#region Public constructor

		public NetworkSecurityRulePanel()
		{
			InitializeComponent();

			// Runs after InitializeComponent because it sets text on the columns that
			// InitializeComponent creates.
			DalsavioLoadComponent();

			// Do not display search box			
			_searchPanel.Visible = false;

			// Switch to poweruser after
			ToolBarExButtonAdvancedMode_Click(null, null);

			TempRules = new NetworkFirewallRuleCollection();
			
			UserMode = EUserMode.Administrator;
			
			LoadingRank = 1;

			rankListViewColumnRank.RightToLeft = true;

			// Xml data init
			gpoPropertyListView.Columns.Key = Instance.GetKey(this, gpoPropertyListView);
			XmlUtils.LoadSingleConfiguration(gpoPropertyListView.Columns, Instance.XmlcoreConfiguration);
			Instance.LayoutTable.Add(this.gpoPropertyListView.Columns);
		}

		#endregion

		#region DalsavioLoadComponent

		/// <summary>
		/// Dalsavio load component override for internationalization
		/// </summary>
		private void DalsavioLoadComponent()
		{
			// Internationalization
            this.rankListViewColumnRank.Text = Messages.GetString("__g_column_rank__", true);
            this.stateListViewColumnState.Text = Messages.GetString("__g_column_state__", true);
            this.listViewColumnAction.Text = Messages.GetString("__g_column_action__", true);
            this.listViewColumnDirection.Text = Messages.GetString("__g_column_direction__", true);
            this.listViewColumnExStateful.Text = Messages.GetString("__g_column_stateful__", true);
            this.listViewColumnExlog.Text = Messages.GetString("__g_column_log__", true);
            this.listViewColumnMACSrc.Text = Messages.GetString("__g_column_localmac__", true);
            this.listViewColumnMACDst.Text = Messages.GetString("__g_column_remotemac__", true);
            this.listViewColumnOEthernet.Text = Messages.GetString("__g_column_overethernet__", true);
            this.listViewColumnIPSrc.Text = Messages.GetString("__g_column_localip__", true);
            this.listViewColumnIPDst.Text = Messages.GetString("__g_column_remoteip__", true);
            this.listViewColumnExOIP.Text = Messages.GetString("__g_column_overip__", true);
            this.listViewColumnExLocal.Text = Messages.GetString("__g_column_local__", true);
            this.listViewColumnExRemote.Text = Messages.GetString("__g_column_remote__", true);
            this.listViewColumnExGroup.Text = Messages.GetString("__g_column_group__", true);
            this.listViewColumnExDescription.Text = Messages.GetString("__g_column_description__", true);
            this.toolBarExButtonAdvancedMode.ToolTipText = Messages.GetString("__g_switch_rule_mode__", true);

			this.Description = Messages.GetString("__g_desc_networkfirewall__", true);
						
			// Sorting on the rank column goes through RankColumnComparer rather than the column's
			// default comparison.
			rankListViewColumnRank.compareColumns += new ListViewColumnCompareEventHandler(RankColumnComparer);
			
			ToolBarExButtonChangeStateVisible = true;
		}

		#endregion
		
		#region Private Functions

		/// <summary>
		/// Toggled by SwitchUserMode; the constructor flips it once, so its value after
		/// construction is false.
		/// </summary>
		private bool _poweruser = true;

		/// <summary>
		/// These three flags record whether OverIp held exactly protocol 0x1, 0x6 or 17 just before
		/// an edit. ValueChanging sets them, and OverIpValueChanged compares them with the new
		/// state.
		/// </summary>
		private bool _lastoipicmp;
		private bool _lastoiptcp;
		private bool _lastoipudp;

		#region SwitchUserMode

		/// <summary>
		/// Switch between power user and standard user
		/// </summary>
		private void SwitchUserMode()
		{
			try {
				_poweruser = !_poweruser;

				// Before a column is hidden, its current width is stored as DefaultWidth. When
				// power-user mode is turned back on, only visibility is changed.
				if(!_poweruser) listViewColumnMACSrc.DefaultWidth = listViewColumnMACSrc.Width;
				listViewColumnMACSrc.Visible = _poweruser;
							
				if(!_poweruser) listViewColumnMACDst.DefaultWidth = listViewColumnMACDst.Width;
				listViewColumnMACDst.Visible = _poweruser;

				if(!_poweruser) listViewColumnOEthernet.DefaultWidth = listViewColumnOEthernet.Width;
				listViewColumnOEthernet.Visible = _poweruser;
				
				// Show IPSRC			 
				if (!_poweruser)
					listViewColumnIPSrc.DefaultWidth = listViewColumnIPSrc.Width;
				
				listViewColumnIPSrc.Visible = _poweruser;

				// The button icon is chosen from the MAC source column's _CanResize flag, not from
				// _poweruser.
				toolBarExButtonAdvancedMode.ImageName = (listViewColumnMACSrc._CanResize ? "generic_navigation_collapse_cols" : "generic_navigation_expand_cols");
				
				// The list is refreshed so the changed column visibility is drawn.
				gpoPropertyListView.RefreshList();
			}
			catch (Exception e) {
				Logger.Instance.ShowException(e, Logger.eLogMode.Message, false);
			}
		}

		#endregion
		
		/// <summary>
		/// Cell indices follow the column order set in InitializeComponent: 7 and 8 are the IP
		/// addresses, 9 is OverIp, 10 is Stateful, and 11 and 12 are the port or Type and Code
		/// cells.
		/// </summary>
		private void OverEthernetValueChanged(NetworkFirewallRule rule, ListViewLineEx line)
		{
			if (rule == null || line == null)
				return;

			// When OverEthernet is not exactly 0x800, the IP addresses are reset to All and OverIp
			// and both port lists are emptied, and cells 7 to 12 are disabled. The else branch
			// re-enables only 7 to 9; the caller then runs OverIpValueChanged, which decides 10 to
			// 12.
			if (!IsOverXX(rule.OverEthernet, 0x800))
			{
				rule.IPSRC.All();
				line.Items[7].AddInfo(eItemInfo.Disabled);
				
				rule.IPDST.All();
				line.Items[8].AddInfo(eItemInfo.Disabled);
				
				rule.OverIp.Clear();
				line.Items[9].AddInfo(eItemInfo.Disabled);
				line.Items[10].AddInfo(eItemInfo.Disabled);
				
				rule.PortSRC.Clear();
				line.Items[11].AddInfo(eItemInfo.Disabled);
				
				rule.PortDST.Clear();
				line.Items[12].AddInfo(eItemInfo.Disabled);
			}
			else
			{
				line.Items[7].RemoveInfo(eItemInfo.Disabled);
				line.Items[8].RemoveInfo(eItemInfo.Disabled);
				line.Items[9].RemoveInfo(eItemInfo.Disabled);
			}

			// The cell text is rebuilt because the rule values behind it may have just been reset.
			line.Items[7].GenerateString();
			line.Items[8].GenerateString();
			line.Items[9].GenerateString();
		}

		/// <summary>
		/// Returns true only when the collection is non-empty and every entry is the single value
		/// xx, written either as IPort1 with IPort2 of -1 or as a range whose ends are equal. For
		/// xx = 0x800, {2048-2048} gives true, {2048, 2054} gives false at the second entry, and an
		/// empty or null collection gives false.
		/// </summary>
		private bool IsOverXX(PortsCollection collection, int xx)
		{
			bool isoverxx = false;
			
			if (collection == null || collection.Count <= 0)
				return isoverxx;

			foreach(Port port in collection)
			{
				if (port.IPort1 == xx && (port.IPort2 == -1 || port.IPort2 == port.IPort1))
					isoverxx = true;
				else
					return false;
			}

			return isoverxx;
		}

		private void SelectOtherOverIp(NetworkFirewallRule rule, ListViewItemEx item, string newtext)
		{
			if (newtext == null || rule == null || item == null)
				return;

			// "Other" is compared case-sensitively. It opens the protocol editor on the rule's
			// OverIp collection, and the cell text is then regenerated from whatever the editor
			// left there.
			if (string.Compare(newtext, "Other", false, CultureInfo.InvariantCulture) == 0)
			{
				using (OverXXProtocolEditor editor = new OverXXProtocolEditor(rule.OverIp, EFirewallProtocol.All))
				{					
					editor.ShowDialog(this);
				}
				item.GenerateString();
			}
		}
		
		#endregion
				
		#region Public/protected functions
		
		protected override Rule CreateConcreteRuleInstance()
		{
			// Returns null when there is no current collection or it has no parent group, so no
			// rule is created.
			if (_CurrentRuleCollection == null || _CurrentRuleCollection.ParentRuleGroup == null)
				return null;

			NetworkFirewallRule rRule = new NetworkFirewallRule();

			rRule.ParentGroup = _CurrentRuleCollection.ParentRuleGroup;
			rRule.RuleName 	  = "";
			rRule.MACSRC.All();
			rRule.MACDST.All();
			rRule.IPSRC.All();
			rRule.IPDST.All();
			// Port(2048, 2048) is the single value 0x800, so IsOverXX on OverEthernet is true for
			// a new rule and its IP cells start enabled.
			rRule.OverEthernet.Add(new Port(2048, 2048));

			// No stateful by default
			 						
			return rRule;
		}

		protected override void AddRule()
		{
			// Adding is allowed only when the current collection is a network firewall collection
			// still listed in its parent group collection.
			NetworkFirewallRuleCollection col = _CurrentRuleCollection as NetworkFirewallRuleCollection;
			if(col == null)
				return;
			
			NetworkFirewallRuleGroupCollection colParent = col.ParentCollection as NetworkFirewallRuleGroupCollection;
			if(colParent == null)
				return;
			
			if(colParent.IndexOf(col) == -1)
				return;		
			
			base.AddRule();
		}
		
		private ListViewLineEx AddLine(NetworkFirewallRule rule)
		{
			if (rule == null)
				throw new ArgumentNullException("rule");

			// Items must be added in column order, because the handlers below address cells by
			// index: 0 Rank, 1 state, 2 Action, 3 Direction, 4 and 5 MAC, 6 OverEthernet, 7 and 8
			// IP, 9 OverIp, 10 Stateful, 11 and 12 ports or Type and Code, 13 Lid1, 14
			// Description, 15 GroupName.
			ListViewLineEx line = new ListViewLineEx(16, gpoPropertyListView.Lines, rule);
			line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Red, false));
			line.Items.Add(new ListViewItemEx("EffectiveState", rule.StateOverridden ? eItemInfo.Red : eItemInfo.Normal));
			line.Items.Add(new ListViewItemEx("Action"));
			line.Items.Add(new ListViewItemEx("Direction"));
			line.Items.Add(new ListViewItemEx("MACSRC"));
			line.Items.Add(new ListViewItemEx("MACDST"));
			line.Items.Add(new ListViewItemEx("OverEthernet"));

			// The disabled flag is never reset once set, so disabling the IP cells also disables
			// Stateful and the port cells.
			eItemInfo disabled = 0;
			if (!OverXXProtocol.IsOverXX(rule.OverEthernet, 0x800))
				disabled = eItemInfo.Disabled;
			line.Items.Add(new ListViewItemEx("IPSRC", disabled));
			line.Items.Add(new ListViewItemEx("IPDST", disabled));
			line.Items.Add(new ListViewItemEx("OverIp", disabled));
			
			// Stateful and the port cells are disabled unless OverIp is exactly 0x1, 0x6 or 17.
			if (!OverXXProtocol.IsOverXX(rule.OverIp, 0x1)
				&& !OverXXProtocol.IsOverXX(rule.OverIp, 0x6)
				&& !OverXXProtocol.IsOverXX(rule.OverIp, 17))
				disabled = eItemInfo.Disabled;
			line.Items.Add(new ListViewItemEx("Stateful", disabled));
			
			// When OverIp is 0x1, cells 11 and 12 are Type and Code instead of source and
			// destination ports. OverIpValueChanged swaps them the same way when OverIp is edited.
			if (OverXXProtocol.IsOverXX(rule.OverIp, 0x1))
			{
				line.Items.Add(new ListViewItemEx("Type", disabled));
				int type = 0;
				// Only the first Type entry is checked; an empty Type list gives 0. Code stays
				// enabled only for the listed Type values, so Type 8 or no Type disables it.
				if (rule.Type.Count > 0)
					type = rule.Type[0].IPort1;

				if (type != 3 && type != 5 && type != 6 && type != 9 && type != 11 && type != 12 && type != 30 && type != 31 && type != 40)
					disabled = eItemInfo.Disabled;
				line.Items.Add(new ListViewItemEx("Code", disabled));
			}
			else
			{
				line.Items.Add(new ListViewItemEx("PortSRC", disabled));
				line.Items.Add(new ListViewItemEx("PortDST", disabled));
			}
			line.Items.Add(new ListViewItemEx("Lid1"));					
			line.Items.Add(new ListViewItemEx("Description"));
			line.Items.Add(new ListViewItemEx("GroupName", eItemInfo.Red));
			
			// Disabled rules are shown in italics.
			line.Italic = rule.EffectiveState == EEnableState.Disabled;

			return line;
		}

		#endregion
				
		#region GUI override

		[Browsable(false)]
		public override object Object
		{
			get	{return base.Object;}
			set
			{
				// A group collection shows the rules of all its collections, and adding is turned
				// off there. A single collection allows adding unless the panel is Locked.
				base.Object = value;
				
				if (value is NetworkFirewallRuleGroupCollection)
				{
					CurrentRuleCollection = ((NetworkFirewallRuleGroupCollection)value).GetAllRules<NetworkFirewallRuleCollection>();
					
					globalNodeSelected = true;
					toolBarExButtonAdd.Enabled = false;
				}
				else
				{
					CurrentRuleCollection = value as RuleCollection;
					globalNodeSelected = false;
					toolBarExButtonAdd.Enabled = !Locked;
				}

				DisplayRules();
			}
		}

		#endregion
		
		#region GUI functions

		protected override void ReloadRuleCollection()
		{
			// Rows are rebuilt only while a group collection is selected. With a single
			// collection, nothing is reloaded.
			NetworkFirewallRuleGroupCollection collection = Object as NetworkFirewallRuleGroupCollection;
			
			if (collection != null) {
				CurrentRuleCollection = collection.GetAllRules<NetworkFirewallRuleCollection>();
				DisplayRules();
			}
		}

		public override void DisplayRule(Rule rule, TextBoxSearchArgs filter)
		{
			NetworkFirewallRule nRule = rule as NetworkFirewallRule;
			// A rule of another type is reported as a null argument.
			if (nRule == null)
				throw new System.ArgumentNullException("rule");
			
			AddLine(nRule);
		}
		
		private void OverIpValueChanged(NetworkFirewallRule rule, ListViewLineEx line)
		{
			if (rule == null || line == null)
				return;

			bool isoverip = IsOverXX(rule.OverIp, 0x1);
			bool isovertcp = IsOverXX(rule.OverIp, 0x6);
			bool isoverudp = IsOverXX(rule.OverIp, 17);

			// Cells 11 and 12 show ports by default and Type and Code when OverIp is 0x1.
			string strPorts = "PortSRC";
			string strCodes = "PortDST";
			if (isoverip)
			{
				strPorts = "Type";
				strCodes = "Code";
			}

			// Port lists are kept only when OverIp stays on the same one of the three protocols.
			// For example, 0x6 to 0x6 keeps them, but 0x6 to 17 makes all three tests false and
			// clears them.
			if (!(_lastoipicmp && isoverip) && !(_lastoiptcp && isovertcp) && !(_lastoipudp && isoverudp))
			{
				rule.PortSRC.Clear();
				rule.PortDST.Clear();
			}
			
			// Cells 11 and 12 are replaced with new items named for the new meaning. The old
			// column index and parent line are carried over so the new item sits in the same
			// place.
			ListViewItemEx oldItem = line.Items[11];
			line.Items[11] = new ListViewItemEx(strPorts);
			line.Items[11].ColumnIndex = oldItem.ColumnIndex;
			line.Items[11].ParentLine = line;
			
			oldItem = line.Items[12];
			line.Items[12] = new ListViewItemEx(strCodes);
			line.Items[12].ColumnIndex = oldItem.ColumnIndex;
			line.Items[12].ParentLine = line;			
			
			// Stateful is reset to Off only when switching into 0x6, 17 or 0x1 from another value.
			// It is forced On, and its cell disabled, when OverIp matches none of them.
			if (isovertcp)
			{
				if (!_lastoiptcp)
					rule.Stateful = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff.Off;					
				line.Items[10].RemoveInfo(eItemInfo.Disabled);
			}
			else if (isoverudp)
			{
				if (!_lastoipudp)
					rule.Stateful = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff.Off;
				line.Items[10].RemoveInfo(eItemInfo.Disabled);
			}
			else if (isoverip)
			{
				if (!_lastoipicmp)
					rule.Stateful = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff.Off;
				
				line.Items[10].RemoveInfo(eItemInfo.Disabled);
			}
			else
			{
				rule.Stateful = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff.On;
				line.Items[10].AddInfo(eItemInfo.Disabled);
			}

			if (!isoverip && !isovertcp && !isoverudp)
			{	
				line.Items[11].AddInfo(eItemInfo.Disabled);
				line.Items[12].AddInfo(eItemInfo.Disabled);				
			}
			else
			{
				line.Items[11].RemoveInfo(eItemInfo.Disabled);
				line.Items[12].RemoveInfo(eItemInfo.Disabled);				
			}

			// Text is regenerated after the cells are replaced and their Disabled info updated, so
			// the row shows the new names and state.
			line.Items[10].GenerateString();
			line.Items[11].GenerateString();
			line.Items[12].GenerateString();
			
		}
		
		protected  void SaveTempRulesToFile()
		{
			try {
				// With no rows, nothing is written, and TempRules keeps the rules just copied into
				// it until the next save clears them.
				if (gpoPropertyListView.Lines.Count <= 0)
					return ;
			
				using (SaveFileDialog SFD = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateSaveFileDialog()) {
					// The localized filter string is formatted with "scer" as its argument.
					SFD.Filter = string.Format(Messages.GetString("__all_files|(*.*)__", true), "scer");
				
					if(SFD.ShowDialog(this) != DialogResult.Cancel)	{
						// TempRules is emptied only after a write that was not cancelled.
						XmlUtils.SaveConfiguration(TempRules, SFD.FileName);
						TempRules.Clear();
					}
				}
			}
			catch (Exception e) {
				Logger.Instance.ShowException(e, Logger.eLogMode.Message, false);
			}
		}
				
		protected override void toolBarExButtonSaveSelected_Click(object sender, EventArgs e)
		{
			if (gpoPropertyListView.SelectedLines == null)
				return;
	
			// TempRules is rebuilt from the selected rows' rules without setting their parent,
			// then written through SaveTempRulesToFile.
			TempRules.Clear();
			foreach(ListViewLineEx line in	gpoPropertyListView.SelectedLines)
			{
				if(line != null)
					TempRules.AddNoParent(line.Tag as Rule);
			}
					
			SaveTempRulesToFile();
		}

		protected override void toolBarExButtonSave_Click(object sender, EventArgs e)
		{
			// Save writes the selected rows when any are selected, and every row otherwise.
			if(gpoPropertyListView.SelectedLines != null && gpoPropertyListView.SelectedLines.Count > 0) {
				toolBarExButtonSaveSelected_Click(sender, e);
				return;
			}
			
			toolBarExButtonSaveAll_Click(sender, e);
		}
				
		protected override void toolBarExButtonSaveAll_Click(object sender, EventArgs e)
		{
			if (gpoPropertyListView.Lines == null) 
				return;
			
			TempRules.Clear();
			foreach(ListViewLineEx line in	gpoPropertyListView.Lines)
			{
				if(line != null)
					TempRules.AddNoParent(line.Tag as Rule);
			}
					
			SaveTempRulesToFile();
		}

		#endregion
		
		#region Event management
		
		private void ToolBarExButtonAdvancedMode_Click(object sender, EventArgs e)
		{
			try {
				SwitchUserMode();
			}
			catch (Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Message, false);
			}
		}
		
		private void PropertyListView1_ValueChanged(object sender, PropertyListViewChangedEventArgs e)
		{
			try {
				// The rule is taken from the Tag of the edited cell's row.
				ListViewLineEx line = e.Item.ParentLine;

				NetworkFirewallRule rule = line.Tag as NetworkFirewallRule;
				if (rule == null)
					throw new ArgumentNullException("rule");
				
				string s = e.Item.PropertyName.ToString();
				// An OverEthernet change also runs OverIpValueChanged, because
				// OverEthernetValueChanged can empty OverIp, which then forces Stateful On and
				// disables cells 10 to 12.
				if (string.Compare(s, "OverEthernet", false, CultureInfo.InvariantCulture) == 0)
				{
					OverEthernetValueChanged(rule, line);
					OverIpValueChanged(rule, line);
				}
				else if (string.Compare(s, "OverIp", false, CultureInfo.InvariantCulture) == 0)
				{
					SelectOtherOverIp(rule, e.Item, e.NewText);
					OverIpValueChanged(rule, line);
				}								
				else if (string.Compare(s, "Type", false, CultureInfo.InvariantCulture) == 0)
				{
					// Changing Type empties Code, and the Code cell is enabled only for the same
					// Type values that AddLine accepts.
					rule.Code.Clear();
					
					int type = 0;
					if (rule.Type.Count > 0)
						type = rule.Type[0].IPort1;
					if (type == 3 || type == 5 || type == 6 || type == 9 || type == 11 || type == 12 || type == 30 || type == 31 || type == 40)
						line.Items[12].RemoveInfo(eItemInfo.Disabled);
					else
						line.Items[12].AddInfo(eItemInfo.Disabled);
					line.Items[12].GenerateString();					
				}

				// The whole list is refreshed after any edit so the regenerated cells are redrawn.
				gpoPropertyListView.RefreshList();
			}
			catch (Exception exc) {
				Logger.Instance.ShowException(exc, Logger.eLogMode.Message, false);
			}
		}

		private void PropertyListView1_ValueChanging(object sender, PropertyListViewChangingEventArgs e)
		{
			try {
				NetworkFirewallRule rule = e.Item.ParentLine.Tag as NetworkFirewallRule;

				string s = e.Item.PropertyName.ToString();
				// The current OverIp state is recorded before the edit is applied, so
				// OverIpValueChanged can tell whether the protocol has changed.
				_lastoipicmp = IsOverXX(rule.OverIp, 0x1);
				_lastoiptcp = IsOverXX(rule.OverIp, 0x6);
				_lastoipudp = IsOverXX(rule.OverIp, 17);

				// Choosing "Other" in the OverIp cell cancels the list view's own change. The
				// ValueChanged handler handles "Other" by opening the protocol editor through
				// SelectOtherOverIp.
				if (string.Compare(s, "OverIp", false, CultureInfo.InvariantCulture) == 0 &&
					string.Compare(e.NewText, "Other", false, CultureInfo.InvariantCulture) == 0) {
					e.Cancel = true;
				}
			}
			catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Message, false);
			}
		}
		
		#endregion
		
		public override bool CheckAndPrepareRule(Rule rule)
		{
			if(!base.CheckAndPrepareRule(rule))
				return false;
			
			// Each rule that passes the base check is given a fresh Guid.
			rule.Guid 		  = Guid.NewGuid();

			return true;
		}
		
		
		// ========================
		// Search by objects
		// ========================		
		public void SearchByObject(Collection<object> objects, int level, long rid)
		{
			// go to the previous level	
			level--;
			
			// The level is decremented before use, so the rule is read one level below the value
			// passed in, and level must be at least 1.
			NetworkFirewallRule rule = objects[level] as NetworkFirewallRule;
			if( rule == null)
				throw new InvalidCastException("obj");
			
			foreach(ListViewLineEx line in this.gpoPropertyListView.Lines)
			{
				// Rows are matched by comparing the rule's Rank, formatted with the invariant
				// culture, with the text of the first cell. Only the first matching row is
				// selected.
				if(rule.Rank.ToString(CultureInfo.InvariantCulture) == line.Items[0].ToString())
				{	
					gpoPropertyListView.SetSelection(line.Index);
					break;
				}						
			}			
		}

		#region Dispose - Control initialization

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// These sixteen columns are added to the list in the same order as the sixteen cells that
		/// AddLine adds, which is what makes index-based cell access line up with the columns.
		/// </summary>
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
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDescription;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExStateful;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExLocal;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExRemote;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExGroup;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExlog;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonAdvancedMode;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the rest is left to the base panel.
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.rankListViewColumnRank = new DalsaVio._Controls.ListViewColumnEx();
			this.stateListViewColumnState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnDirection = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnMACSrc = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnMACDst = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnOEthernet = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnIPSrc = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnIPDst = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExOIP = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnAction = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDescription = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExStateful = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExLocal = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExRemote = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExlog = new DalsaVio._Controls.ListViewColumnEx();
			this.toolBarExButtonAdvancedMode = new DalsaVio._Controls.ToolBarExButton();
			this.fillPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
			this.gbcRulePanel.SuspendLayout();
			this.gbRules.SuspendLayout();
			this.SuspendLayout();
			// 
			// fillPanel
			// 
			this.fillPanel.Size = new System.Drawing.Size(836, 397);
			// 
			// gpoPropertyListView
			// 
			this.gpoPropertyListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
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
			this.gpoPropertyListView.Size = new System.Drawing.Size(836, 397);
			this.gpoPropertyListView.ValueChanged += new DalsaVio._Controls.PropertyListViewChangedDelegate(this.PropertyListView1_ValueChanged);
			this.gpoPropertyListView.ValueChanging += new DalsaVio._Controls.PropertyListViewChangingDelegate(this.PropertyListView1_ValueChanging);
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
																						  this.toolBarExButtonAdvancedMode});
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
			this.gbcRulePanel.Size = new System.Drawing.Size(836, 397);
			this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
			// 
			// gbRules
			// 
			this.gbRules.Size = new System.Drawing.Size(836, 397);
			// 
			// mainGroupBoxContainer
			// 
			this.mainGroupBoxContainer.Size = new System.Drawing.Size(836, 450);
			// 
			// rankListViewColumnRank
			// 
			this.rankListViewColumnRank.ImageName = "policy_control_rank";
			this.rankListViewColumnRank.Text = "Rank";
			this.rankListViewColumnRank.VisibleIndex = 0;
			this.rankListViewColumnRank.Width = 22;
			// 
			// stateListViewColumnState
			// 
			this.stateListViewColumnState.ImageName = "generic_notification_enabled";
			this.stateListViewColumnState.Text = "State";
			this.stateListViewColumnState.VisibleIndex = 1;
			this.stateListViewColumnState.Width = 100;
			// 
			// listViewColumnDirection
			// 
			this.listViewColumnDirection.ImageName = "generic_network_flow_direction";
			this.listViewColumnDirection.Text = "Direction";
			this.listViewColumnDirection.VisibleIndex = 3;
			this.listViewColumnDirection.Width = 100;
			// 
			// listViewColumnMACSrc
			// 
			this.listViewColumnMACSrc.CanMultiline = true;
			this.listViewColumnMACSrc.ImageName = "generic_network_address_MAC";
			this.listViewColumnMACSrc.Splitter = ";";
			this.listViewColumnMACSrc.Text = "Local MAC";
			this.listViewColumnMACSrc.VisibleIndex = 4;
			this.listViewColumnMACSrc.Width = 100;
			// 
			// listViewColumnMACDst
			// 
			this.listViewColumnMACDst.CanMultiline = true;
			this.listViewColumnMACDst.ImageName = "generic_network_address_MAC";
			this.listViewColumnMACDst.Splitter = ";";
			this.listViewColumnMACDst.Text = "Remote MAC";
			this.listViewColumnMACDst.VisibleIndex = 5;
			this.listViewColumnMACDst.Width = 100;
			// 
			// listViewColumnOEthernet
			// 
			this.listViewColumnOEthernet.ImageName = "generic_network_address_IP";
			this.listViewColumnOEthernet.Text = "Over ethernet";
			this.listViewColumnOEthernet.VisibleIndex = 6;
			this.listViewColumnOEthernet.Width = 100;
			// 
			// listViewColumnIPSrc
			// 
			this.listViewColumnIPSrc.CanMultiline = true;
			this.listViewColumnIPSrc.ImageName = "generic_network_address_IP";
			this.listViewColumnIPSrc.Splitter = ";";
			this.listViewColumnIPSrc.Text = "Local IP";
			this.listViewColumnIPSrc.VisibleIndex = 7;
			this.listViewColumnIPSrc.Width = 100;
			// 
			// listViewColumnIPDst
			// 
			this.listViewColumnIPDst.CanMultiline = true;
			this.listViewColumnIPDst.ImageName = "generic_network_address_IP";
			this.listViewColumnIPDst.Splitter = ";";
			this.listViewColumnIPDst.Text = "Remote IP";
			this.listViewColumnIPDst.VisibleIndex = 8;
			this.listViewColumnIPDst.Width = 100;
			// 
			// listViewColumnExOIP
			// 
			this.listViewColumnExOIP.ImageName = "generic_network_address_IP";
			this.listViewColumnExOIP.Text = "Over IP";
			this.listViewColumnExOIP.VisibleIndex = 9;
			this.listViewColumnExOIP.Width = 100;
			// 
			// listViewColumnAction
			// 
			this.listViewColumnAction.ImageName = "generic_notification_action";
			this.listViewColumnAction.Text = "Action";
			this.listViewColumnAction.VisibleIndex = 2;
			this.listViewColumnAction.Width = 100;
			// 
			// listViewColumnExDescription
			// 
			this.listViewColumnExDescription.ImageName = "generic_notification_comment";
			this.listViewColumnExDescription.Text = "Description";
			this.listViewColumnExDescription.VisibleIndex = 14;
			this.listViewColumnExDescription.Width = 100;
			// 
			// listViewColumnExStateful
			// 
			this.listViewColumnExStateful.Text = "Stateful";
			this.listViewColumnExStateful.VisibleIndex = 10;
			this.listViewColumnExStateful.Width = 100;
			// 
			// listViewColumnExLocal
			// 
			this.listViewColumnExLocal.CanMultiline = true;
			this.listViewColumnExLocal.ImageName = "generic_network_port";
			this.listViewColumnExLocal.Splitter = ";";
			this.listViewColumnExLocal.Text = "Local";
			this.listViewColumnExLocal.VisibleIndex = 11;
			this.listViewColumnExLocal.Width = 100;
			// 
			// listViewColumnExRemote
			// 
			this.listViewColumnExRemote.CanMultiline = true;
			this.listViewColumnExRemote.ImageName = "generic_network_port";
			this.listViewColumnExRemote.Splitter = ";";
			this.listViewColumnExRemote.Text = "Remote";
			this.listViewColumnExRemote.VisibleIndex = 12;
			this.listViewColumnExRemote.Width = 100;
			// 
			// listViewColumnExGroup
			// 
			this.listViewColumnExGroup.ImageName = "generic_data_folder";
			this.listViewColumnExGroup.Text = "Group";
			this.listViewColumnExGroup.VisibleIndex = 15;
			this.listViewColumnExGroup.Width = 10;
			// 
			// listViewColumnExlog
			// 
			this.listViewColumnExlog.ImageName = "generic_data_file_log";
			this.listViewColumnExlog.Text = "Log";
			this.listViewColumnExlog.VisibleIndex = 13;
			this.listViewColumnExlog.Width = 100;
			// 
			// toolBarExButtonAdvancedMode
			// 
			this.toolBarExButtonAdvancedMode.Bounds = new System.Drawing.Rectangle(239, 1, 27, 24);
			this.toolBarExButtonAdvancedMode.ImageName = "generic_navigation_expand_cols";
			this.toolBarExButtonAdvancedMode.Parent = this.toolBarEx1;
			this.toolBarExButtonAdvancedMode.Click += new System.EventHandler(this.ToolBarExButtonAdvancedMode_Click);
			// 
			// NetworkSecurityRulePanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "NetworkSecurityRulePanel";
			this.Size = new System.Drawing.Size(836, 450);
			this.fillPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
			this.gbcRulePanel.ResumeLayout(false);
			this.gbRules.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}

	#endregion
}
