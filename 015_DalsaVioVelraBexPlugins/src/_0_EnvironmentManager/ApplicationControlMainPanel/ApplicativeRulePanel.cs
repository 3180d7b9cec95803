/*
 * Lists application-control rules in a list view, either for one rule group or, when given a group
 * collection, for every rule of all its groups. Assigning Object picks the mode, sets the current
 * rule collection and calls DisplayRules. DisplayRule then builds one ten-item line per rule, in
 * the same order as the ten columns set up in InitializeComponent. Before a rule is accepted or an
 * identifier link is added, the groups of _group's parent collection are scanned. The rule is
 * rejected, or the link cancelled, when some rule there already holds that identifier's Guid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Security.AccessControl;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.Memberships.SystemElements.Enums;
using DalsaVio.VelraBex.Types.XplatformDD;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.Memberships;
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel
{
	public class ApplicativeRulePanel : ApplicationControlRuleBasePanel, IBrowsableListView, IObjectBrowsable
	{
		
		/// <summary>
		/// Group whose rules are shown; in collection mode it is the collection's first group. Null
		/// when Object is neither a group nor a collection, which makes GetRuleWithIdentifierLink
		/// find nothing.
		/// </summary>
		ApplicativeRuleGroup _group = null;
		
		
		public override bool Locked
		{
			get
			{
				return base.Locked;
			}
			set
			{
				// The base setter runs first so that UpdateUserInterface reads the new Locked
				// value.
				base.Locked = value;
				UpdateUserInterface();
			}
		}

		public override IGroup Group
		{
			get
			{
				return _group;
			}
		}
		
		public override Type RType 
		{
			get
			{
				return typeof(ApplicativeRule);
			}
		}
		
		[Browsable(false)]
		public override object Object
		{
			get
			{
				return base.Object;
			}
			set
			{
				base.Object = value;
				
				ApplicativeRuleGroupCollection ssc = value as ApplicativeRuleGroupCollection;
				if (ssc != null)
				{
	     	    	// Collection mode: _group is still set so GetRuleWithIdentifierLink has a
	     	    	// ParentCollection to walk, and Add stays disabled because no single target
	     	    	// group exists.
	     	    	_group = ssc[0] as ApplicativeRuleGroup;
	     	    	CurrentRuleCollection = ssc.GetAllRules<ApplicativeRuleCollection>();
	     	    	
					globalNodeSelected = true;
					toolBarExButtonAdd.Enabled = false;
				}
				else
				{
					// Single-group mode; if value is neither type, _group becomes null and
					// CurrentRuleCollection keeps its previous value while DisplayRules still
					// runs.
					_group = value as ApplicativeRuleGroup;
					
					if (_group!=null)
						CurrentRuleCollection = _group.RuleCollection;
				    
				    globalNodeSelected = false;
					toolBarExButtonAdd.Enabled = !Locked;
				}

				// On charge les tables et on les affiche
				DisplayRules();
			}
		}
		
		System.ComponentModel.IContainer components;
		private DalsaVio._Controls.ListViewColumnEx RankListViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx StateListViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx IdentifierListViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx ExecListViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx FileslistViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx NetworklistViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx ReglistlistViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx LogslistViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx DesclistViewColumnEx;
		private DalsaVio._Controls.ListViewColumnEx GrouplistViewColumnEx;

		#region Reloading of ruletables
		// rechargement de la liste des regles
		protected override void ReloadRuleCollection()
		{
	     	// Only collection mode rebuilds the merged rule list here; in single-group mode this
	     	// does nothing.
	     	ApplicativeRuleGroupCollection ssc = this.Object as ApplicativeRuleGroupCollection;
			if (ssc != null)
			{
				CurrentRuleCollection = ssc.GetAllRules<ApplicativeRuleCollection>();
				DisplayRules();
			}
		}
		#endregion
		
		#region Constructeur et initialisation
		public ApplicativeRulePanel()
		{
			// Columns must exist before DalsavioLoadComponent sets their localized texts.
			InitializeComponent();
			
			DalsavioLoadComponent();
			
			LoadingRank = 1;	// Le rank a l index 1 dans la table
			
			UserMode = DalsaVio.VelraBex.Interfaces.EUserMode.Administrator;
			
			// load des cellules
			gpoPropertyListView.Columns.Key = Core.Instance.GetKey(this, gpoPropertyListView);
			// The key is assigned before the stored column configuration is loaded, and the
			// columns are then registered in the core's layout table.
			XmlUtils.LoadSingleConfiguration(gpoPropertyListView.Columns, Core.Instance.XmlcoreConfiguration);
			Core.Instance.LayoutTable.Add(gpoPropertyListView.Columns);
		}
		
		
		#region Système de langue
		void DalsavioLoadComponent()
		{
			// On récupère nos traductions
			RankListViewColumnEx.Text 		= _Localization.Messages.GetString("__g_column_rank__", true);
	     	IdentifierListViewColumnEx.Text = _Localization.Messages.GetString("__g_column_identifiant__", true);
	     	StateListViewColumnEx.Text = _Localization.Messages.GetString("__g_column_state__", true);
	     	ExecListViewColumnEx.Text 		= _Localization.Messages.GetString("__g_column_execution__", true);
			NetworklistViewColumnEx.Text 	= _Localization.Messages.GetString("__g_column_network__", true);
			FileslistViewColumnEx.Text 		= _Localization.Messages.GetString("__g_column_files__", true);
			ReglistlistViewColumnEx.Text 	= _Localization.Messages.GetString("__g_column_registry__", true);
			GrouplistViewColumnEx.Text		= _Localization.Messages.GetString("__g_column_group__", true);
			LogslistViewColumnEx.Text		= _Localization.Messages.GetString("__g_column_log__", true);
			DesclistViewColumnEx.Text		= _Localization.Messages.GetString("__g_column_description__", true);
			Description						= _Localization.Messages.GetString("__g_desc_applirulefirewall__", true);

		    // The rank column sorts with the shared rank comparer rather than the list view's
		    // default comparison.
		    RankListViewColumnEx.compareColumns += GpoRulePanel.RankColumnComparer;
		    
		    this.ToolBarExButtonChangeStateVisible = true;
		    this.ToolBarExButtonChangeStateToWarningVisible = true;
		}
		#endregion
	     
	     #region UI Handlers
		
		void UpdateUserInterface()
		{
			// Add is allowed only when a single group is shown and the panel is unlocked; the
			// Object setter and Locked both route through this rule.
			toolBarExButtonAdd.Enabled = (!globalNodeSelected && !Locked);
		}
		
		#endregion
		#region Utilitary
		#region Display Rule
		public override void DisplayRule(Rule rule, TextBoxSearchArgs filter = null)
		{
			// Rejects null and any Rule that is not an ApplicativeRule; a non-null filter that
			// does not match the rule's name skips the line silently.
			if (rule == null)
			{
				throw new ArgumentNullException("rule");
			}
			if (rule as ApplicativeRule == null)
			{
				throw new ArgumentException("rule");
			}
			if (filter!=null && !filter.Matching(rule.Name))
			{
				return;
			}
			
			// Description de la ligne imprimée
			ListViewLineEx Line = new ListViewLineEx(12, gpoPropertyListView.Lines, rule);
		    // Items follow the column order Rank, State, Application, Execution, Files, Network,
		    // Registry, Log, Description, Group; reordering either side misaligns cells.
		    Line.Items.Add(new ListViewItemEx("Rank", eItemInfo.ItemHasLaunchAction,false));
		    // The state cell gets the launch action only when the rule's state is overridden;
		    // otherwise it is inactivated.
		    Line.Items.Add(new ListViewItemEx("EffectiveState", rule.StateOverridden?eItemInfo.ItemHasLaunchAction:eItemInfo.Inactivated, false));
		    // The identifier cell is the only item created with true as its third argument and the
		    // only one with a colour handler.
		    Line.Items.Add(new ListViewItemEx("ApplicationIdentifiersApplied", eItemInfo.ItemHasLaunchAction,true) { ItemColorHandler = SetIdentifierColor });
		    Line.Items.Add(new ListViewItemEx("LaunchAllowed", eItemInfo.Inactivated, false));
		    Line.Items.Add(new ListViewItemEx("FileConfig", eItemInfo.Inactivated, false));
		    Line.Items.Add(new ListViewItemEx("NetworkConfs", eItemInfo.Inactivated, false));
		    Line.Items.Add(new ListViewItemEx("RegistryConfig", eItemInfo.Inactivated, false));
		    Line.Items.Add(new ListViewItemEx("LogId", eItemInfo.Inactivated, false));
		    Line.Items.Add(new ListViewItemEx("Description", eItemInfo.Inactivated, false));
		    Line.Items.Add(new ListViewItemEx("GroupName", eItemInfo.ItemHasLaunchAction,false));
		    
		    // Rules whose effective state is Disabled (own state or disabled group) are drawn in
		    // italics.
		    Line.Italic = (rule.EffectiveState==EEnableState.Disabled);
		}
		#endregion
		#region Enable/Dsiable
		protected override void ChangeItemState(object item, GpoRulePanel.ItemState newState)
		{
			// Items that are not applicative rules fall back to the base handling; states outside
			// the three cases leave the rule unchanged.
			ApplicativeRule r = item as ApplicativeRule;
			
			if (r == null)
			{
				base.ChangeItemState(item, newState);
				return;
			}
			
			switch(newState)
			{
				case GpoRulePanel.ItemState.Enabled:
					r.State = ERuleState.Enabled;
					break;
					
				case GpoRulePanel.ItemState.Disabled:
					r.State = ERuleState.Disabled;
					break;
					
				// The Warning state in the panel maps to Warning on the rule.
				case GpoRulePanel.ItemState.Warning:
					r.State = ERuleState.Warning;
					break;
			}
		}
	#endregion
		public override bool CheckAndPrepareRule(Rule rule)
		{
			ApplicativeRule regleC = rule as ApplicativeRule;
			if (regleC == null)
			{
				return false;
			}
			
			// The base check runs only after the type check, so it always receives an
			// ApplicativeRule.
			if (!base.CheckAndPrepareRule(regleC))
			{
				return false;
			}
			
			//On verifie que le/les identifier lier ne sont pas deja apliquier
			for (int i=0; i<regleC.ApplicationIdentifiersApplied.Count; i++)
			{
				ApplicationIdentifierLink link = regleC.ApplicationIdentifiersApplied[i];
				ApplicativeRule testrule = GetRuleWithIdentifierLink(link.Guid);
				
				if (testrule!=null)
				{
					return false;
				}
			}
			
			return true;
		}
		
		public void SearchByObject(Collection<object> objects,int level,long rid)
		{
			// level is one-based here, so level 2 reads objects[1].
			level--;
			ApplicativeRule rule = objects[level] as ApplicativeRule;
			if (rule == null)
			{
				throw new InvalidCastException("obj");
			}
			
			foreach (ListViewLineEx l in gpoPropertyListView.Lines)
			{
				// Lines are matched by comparing the rank as invariant-culture text with the first
				// cell; only the first match is selected, and no match leaves the selection
				// unchanged.
				if (rule.Rank.ToString(System.Globalization.CultureInfo.InvariantCulture)==l.Items[0].ToString())
				{
					gpoPropertyListView.SetSelection(l.Index);
					break;
				}
			}
		}
		#region XPlatform
		// retourne la regle d'application possedent l'identifier link
		ApplicativeRule GetRuleWithIdentifierLink(Guid linkGuid)
		{
			// Groups are scanned in collection order and rules in group order, so the first rule
			// holding the Guid wins; null _group returns null.
			if (_group != null)
			{
				foreach (ApplicativeRuleGroup g in _group.ParentCollection as ApplicativeRuleGroupCollection)
				{
					foreach (ApplicativeRule appRule in g.RuleCollection)
					{
						if (appRule.ApplicationIdentifiersApplied.ContainsKey(linkGuid))
						{
							return appRule;
						}
					}
				}
			}
			
			return null;
		}
		
		void IdentifierApplicationPanel_BeforeAddLink(object sender, DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks.IdentifierLinkBeforeAddEventArg e)
		{
		    ApplicativeRule linkedRule = GetRuleWithIdentifierLink(e.LinkGuid);
		    if (linkedRule != null)
		    {
		    	// The add is cancelled and a localized error names the link and the rank of the
		    	// rule that already holds it.
		    	e.CancelAdd = true;
		    	string msg = _Localization.Messages.FormatString("__g_identifier_linked_on_other_rule__", e.LinkName, linkedRule.Rank);
				
		    	MessageBoxes.ShowErrorOK_NoTranslate(this, msg);
		    }
		}
		#endregion
		#endregion
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				// components is never assigned in this class, so the null check guards the dispose
				// call.
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Column VisibleIndex values 0 to 9 must match the item order in DisplayRule; the
		/// Application, Files, Network and Registry columns are multiline and split on commas.
		/// </summary>
		private void InitializeComponent() {
			this.RankListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.StateListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.IdentifierListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.ExecListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.FileslistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.NetworklistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.ReglistlistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.LogslistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.DesclistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.GrouplistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
			this.fillPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
			this.gbcRulePanel.SuspendLayout();
			this.gbRules.SuspendLayout();
			this.SuspendLayout();
			// 
			// IdentifierApplicationPanel
			// 
			this.identifierApplicationPanel.Size = new System.Drawing.Size(836, 194);
			this.identifierApplicationPanel.BeforeAddLink += new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks.IdentifierLinkBeforeAddEventHandler(this.IdentifierApplicationPanel_BeforeAddLink);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			// 
			// menuItemSearchRegExp
			// 
			this.menuItemSearchRegExp.Index = 1;
			// 
			// fillPanel
			// 
			this.fillPanel.Size = new System.Drawing.Size(836, 443);
			// 
			// gpoPropertyListView
			// 
			this.gpoPropertyListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
			this.RankListViewColumnEx,
			this.StateListViewColumnEx,
			this.IdentifierListViewColumnEx,
			this.ExecListViewColumnEx,
			this.FileslistViewColumnEx,
			this.NetworklistViewColumnEx,
			this.ReglistlistViewColumnEx,
			this.LogslistViewColumnEx,
			this.DesclistViewColumnEx,
			this.GrouplistViewColumnEx});
			this.gpoPropertyListView.Size = new System.Drawing.Size(836, 218);
			// 
			// gbcRulePanel
			// 
			this.gbcRulePanel.Size = new System.Drawing.Size(836, 443);
			this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
			// 
			// gbRules
			// 
			this.gbRules.Size = new System.Drawing.Size(836, 221);
			// 
			// mainGroupBoxContainer
			// 
			this.mainGroupBoxContainer.Size = new System.Drawing.Size(836, 496);
			// 
			// RankListViewColumnEx
			// 
			this.RankListViewColumnEx.ImageName = "policy_control_rank";
			this.RankListViewColumnEx.Text = "Rank";
			this.RankListViewColumnEx.VisibleIndex = 0;
			this.RankListViewColumnEx.Width = 22;
			// 
			// StateListViewColumnEx
			// 
			this.StateListViewColumnEx.ImageName = "generic_notification_enabled";
			this.StateListViewColumnEx.Text = "State";
			this.StateListViewColumnEx.VisibleIndex = 1;
			this.StateListViewColumnEx.Width = 60;
			// 
			// IdentifierListViewColumnEx
			// 
			this.IdentifierListViewColumnEx.CanMultiline = true;
			this.IdentifierListViewColumnEx.ImageName = "policy_application_app_id";
			this.IdentifierListViewColumnEx.Splitter = ",";
			this.IdentifierListViewColumnEx.Text = "Application";
			this.IdentifierListViewColumnEx.VisibleIndex = 2;
			this.IdentifierListViewColumnEx.Width = 120;
			// 
			// ExecListViewColumnEx
			// 
			this.ExecListViewColumnEx.ImageName = "generic_notification_action";
			this.ExecListViewColumnEx.Text = "Execution";
			this.ExecListViewColumnEx.VisibleIndex = 3;
			this.ExecListViewColumnEx.Width = 90;
			// 
			// FileslistViewColumnEx
			// 
			this.FileslistViewColumnEx.CanMultiline = true;
			this.FileslistViewColumnEx.ImageName = "generic_data_file";
			this.FileslistViewColumnEx.Splitter = ",";
			this.FileslistViewColumnEx.Text = "Files";
			this.FileslistViewColumnEx.VisibleIndex = 4;
			this.FileslistViewColumnEx.Width = 90;
			// 
			// NetworklistViewColumnEx
			// 
			this.NetworklistViewColumnEx.CanMultiline = true;
			this.NetworklistViewColumnEx.ImageName = "generic_network_network_small";
			this.NetworklistViewColumnEx.Splitter = ",";
			this.NetworklistViewColumnEx.Text = "Network";
			this.NetworklistViewColumnEx.VisibleIndex = 5;
			this.NetworklistViewColumnEx.Width = 90;
			// 
			// ReglistlistViewColumnEx
			// 
			this.ReglistlistViewColumnEx.CanMultiline = true;
			this.ReglistlistViewColumnEx.ImageName = "policy_control_registry";
			this.ReglistlistViewColumnEx.Splitter = ",";
			this.ReglistlistViewColumnEx.Text = "Registry";
			this.ReglistlistViewColumnEx.VisibleIndex = 6;
			this.ReglistlistViewColumnEx.Width = 90;
			// 
			// LogslistViewColumnEx
			// 
			this.LogslistViewColumnEx.ImageName = "generic_data_file_log";
			this.LogslistViewColumnEx.Text = "Log";
			this.LogslistViewColumnEx.VisibleIndex = 7;
			this.LogslistViewColumnEx.Width = 100;
			// 
			// DesclistViewColumnEx
			// 
			this.DesclistViewColumnEx.ImageName = "generic_notification_comment";
			this.DesclistViewColumnEx.Text = "Description";
			this.DesclistViewColumnEx.VisibleIndex = 8;
			this.DesclistViewColumnEx.Width = 90;
			// 
			// GrouplistViewColumnEx
			// 
			this.GrouplistViewColumnEx.ImageName = "generic_data_folder";
			this.GrouplistViewColumnEx.Text = "Group";
			this.GrouplistViewColumnEx.VisibleIndex = 9;
			this.GrouplistViewColumnEx.Width = 65;
			// 
			// ApplicativeRulePanel
			// 
			this.Name = "ApplicativeRulePanel";
			this.Size = new System.Drawing.Size(836, 496);
			this.fillPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
			this.gbcRulePanel.ResumeLayout(false);
			this.gbRules.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// The explicit interface member routes IBrowsableListView.Show to the control's base Show.
		/// </summary>
		void IBrowsableListView.Show()
		{
			base.Show();
		}
		#endregion
	}
}
