/*
 * Lists extension-based application control rules in a seven-column list view, either for one
 * group or, when a group collection is assigned, for the rules of all its groups merged. Setting
 * Object chooses the group and the rule collection and then redraws. ReloadRuleCollection gathers
 * the rules again, but only in the collection case. DisplayRule builds one line per rule that
 * passes the name filter, ChangeItemState writes toolbar state changes onto the rule, and
 * SearchByObject selects a line by rank.
 */
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel
{
	public class ExtensionRulePanel : ApplicationControlRuleBasePanel, IBrowsableListView, IObjectBrowsable
	{
		/// <summary>
		/// In collection mode this holds the collection's element at index 0, not a merged group.
		/// </summary>
		private ExtensionRuleGroup _group;

		private IContainer components;

		private ListViewColumnEx RankListViewColumnEx;

		private ListViewColumnEx StateListViewColumnEx;

		private ListViewColumnEx ExtListViewColumnEx;

		private ListViewColumnEx IdentifierListViewColumnEx;

		private ListViewColumnEx LogListViewColumnEx;

		private ListViewColumnEx DescListViewColumnEx;

		private ListViewColumnEx GroupListViewColumnEx;

		public override IGroup Group => this._group;

		public override Type RType => typeof(ExtensionRule);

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
				ExtensionRuleGroupCollection extensionRuleGroupCollection = value as ExtensionRuleGroupCollection;
				if (extensionRuleGroupCollection != null)
				{
					this._group = (extensionRuleGroupCollection[0] as ExtensionRuleGroup);
					this.CurrentRuleCollection = extensionRuleGroupCollection.GetAllRules<ExtensionRuleCollection>();
					// Collection mode: CurrentRuleCollection holds the rules of every group
					// merged, and the global node is marked as selected.
					this.globalNodeSelected = true;
				}
				else
				{
					// If value is neither a collection nor a group, _group becomes null and
					// CurrentRuleCollection keeps its previous content, yet the rules are still
					// redisplayed.
					this._group = (value as ExtensionRuleGroup);
					if (this._group != null)
					{
						this.CurrentRuleCollection = this._group.RuleCollection;
					}
					this.globalNodeSelected = false;
				}
				this.DisplayRules();
			}
		}

		protected override void ReloadRuleCollection()
		{
			// A single group needs no reload here; only the merged collection view is gathered
			// again.
			ExtensionRuleGroupCollection extensionRuleGroupCollection = this.Object as ExtensionRuleGroupCollection;
			if (extensionRuleGroupCollection != null)
			{
				this.CurrentRuleCollection = extensionRuleGroupCollection.GetAllRules<ExtensionRuleCollection>();
				this.DisplayRules();
			}
		}

		protected override bool RuleMultiselectionAllowed => true;

		public ExtensionRulePanel()
		{
			this.InitializeComponent();
			this.DalsavioLoadComponent();
		    // The columns get their key before saved column settings are loaded from the XML
		    // configuration and before they are registered in the layout table.
		    this.gpoPropertyListView.Columns.Key = Core.Instance.GetKey(this, this.gpoPropertyListView);
		    XmlUtils.LoadSingleConfiguration(this.gpoPropertyListView.Columns,
		        Core.Instance.XmlcoreConfiguration);
		    Core.Instance.LayoutTable.Add(gpoPropertyListView.Columns);
		}

		private void DalsavioLoadComponent()
		{
			// These localized texts replace the header texts set in InitializeComponent, so this
			// must run after it.
			this.RankListViewColumnEx.Text = Messages.GetString("__g_column_rank__", true);
			this.ExtListViewColumnEx.Text = Messages.GetString("__g_column_extension__", true);
			this.StateListViewColumnEx.Text = Messages.GetString("__g_column_state__", true);
			this.IdentifierListViewColumnEx.Text = Messages.GetString("__g_column_identifiant__", true);
			this.GroupListViewColumnEx.Text = Messages.GetString("__g_column_group__", true);
			this.LogListViewColumnEx.Text = Messages.GetString("__g_column_log__", true);
			this.DescListViewColumnEx.Text = Messages.GetString("__g_column_description__", true);
			this.Description = Messages.GetString("__g_desc_extensionrulefirewall__", true);
			this.RankListViewColumnEx.compareColumns += GpoRulePanel.RankColumnComparer;
			this.ToolBarExButtonChangeStateVisible = true;
			this.ToolBarExButtonChangeStateToWarningVisible = true;
		}

		public override void DisplayRule(Rule rule, TextBoxSearchArgs filter = null)
		{
			if (rule == null)
			{
				throw new ArgumentNullException("rule");
			}
			ExtensionRule extensionRule = rule as ExtensionRule;
			if (extensionRule == null)
			{
				throw new ArgumentException("rule");
			}
			// The filter is tested against the rule name only; a rule that does not match gets no
			// line.
			if (filter != null && !filter.Matching(extensionRule.Name))
			{
				return;
			}
			// Seven items, in the same order as the seven columns: rank, effective state, name,
			// identifiers, log, description, group.
			ListViewLineEx listViewLineEx = new ListViewLineEx(7, this.gpoPropertyListView.Lines, rule)
			{
				Items = 
				{
					new ListViewItemEx("Rank", eItemInfo.Bold, false)
				}
			};
			// The state is shown in bold when the rule's state is overridden; disabled rules get
			// an italic line.
			listViewLineEx.Items.Add(new ListViewItemEx("EffectiveState", extensionRule.StateOverridden ? eItemInfo.Bold : eItemInfo.Normal, false));
			listViewLineEx.Items.Add(new ListViewItemEx("Name", eItemInfo.Normal, false));
			listViewLineEx.Items.Add(new ListViewItemEx("ApplicationIdentifiersApplied", eItemInfo.Bold, true)
			{
				ItemColorHandler = SetIdentifierColor
			});
			listViewLineEx.Items.Add(new ListViewItemEx("LogId", eItemInfo.Normal, false));
			listViewLineEx.Items.Add(new ListViewItemEx("Description", eItemInfo.Normal, false));
			listViewLineEx.Items.Add(new ListViewItemEx("GroupName", eItemInfo.Bold, false));
			listViewLineEx.Italic = (extensionRule.EffectiveState == ERuleState.Disabled);
		}

		protected override void ChangeItemState(object item, GpoRulePanel.ItemState newState)
		{
			// Items that are not extension rules are handled by the base class; a state value
			// outside the three cases leaves the rule unchanged.
			ExtensionRule extensionRule = item as ExtensionRule;
			if (extensionRule == null)
			{
				base.ChangeItemState(item, newState);
				return;
			}
			switch (newState)
			{
			case GpoRulePanel.ItemState.Enabled:
				extensionRule.State = ERuleState.Enabled;
				break;
			case GpoRulePanel.ItemState.Disabled:
				extensionRule.State = ERuleState.Disabled;
				break;
			case GpoRulePanel.ItemState.Warning:
				extensionRule.State = ERuleState.Warning;
				break;
			}
		}

		public void SearchByObject(Collection<object> objects, int level, long rid)
		{
			// level is one-based, so level 2 reads objects[1].
			level--;
			ExtensionRule rule = objects[level] as ExtensionRule;
			if (rule == null)
			{
				throw new InvalidCastException("obj");
			}
			foreach (ListViewLineEx item in this.gpoPropertyListView.Lines)
			{
				// The rank is formatted with the invariant culture and compared with the text of
				// the first item; for rank 3 the first line whose rank cell reads "3" is selected,
				// and the search stops there.
				if (rule.Rank.ToString(global::System.Globalization.CultureInfo.InvariantCulture) == item.Items[0].ToString())
				{
					this.gpoPropertyListView.SetSelection(item.Index);
					break;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Columns are added in display order, with VisibleIndex 0 to 6 matching the item order
		/// used in DisplayRule.
		/// </summary>
		private void InitializeComponent()
		{
			this.RankListViewColumnEx = new ListViewColumnEx();
			this.StateListViewColumnEx = new ListViewColumnEx();
			this.ExtListViewColumnEx = new ListViewColumnEx();
			this.IdentifierListViewColumnEx = new ListViewColumnEx();
			this.LogListViewColumnEx = new ListViewColumnEx();
			this.DescListViewColumnEx = new ListViewColumnEx();
			this.GroupListViewColumnEx = new ListViewColumnEx();
			this.fillPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((ISupportInitialize)this.gpoPropertyListView).BeginInit();
			this.gbcRulePanel.SuspendLayout();
			this.gbRules.SuspendLayout();
			this.SuspendLayout();
			this.identifierApplicationPanel.Size = new Size(836, 194);
			this.fillPanel.Size = new Size(836, 443);
			this.gpoPropertyListView.Columns.AddRange(new ListViewColumnEx[]
			{
				this.RankListViewColumnEx,
				this.StateListViewColumnEx,
				this.ExtListViewColumnEx,
				this.IdentifierListViewColumnEx,
				this.LogListViewColumnEx,
				this.DescListViewColumnEx,
				this.GroupListViewColumnEx
			});
			this.gpoPropertyListView.Size = new Size(836, 218);
			this.gbcRulePanel.Size = new Size(836, 443);
			this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
			this.gbRules.Size = new Size(836, 221);
			this.mainGroupBoxContainer.Size = new Size(836, 496);
			this.RankListViewColumnEx.ImageName = "policy_control_rank";
			this.RankListViewColumnEx.Text = "Rank";
			this.RankListViewColumnEx.VisibleIndex = 0;
			this.RankListViewColumnEx.Width = 22;
			this.StateListViewColumnEx.ImageName = "generic_notification_enabled";
			this.StateListViewColumnEx.Text = "State";
			this.StateListViewColumnEx.VisibleIndex = 1;
			this.StateListViewColumnEx.Width = 70;
			this.ExtListViewColumnEx.ImageName = "policy_application_extension";
			this.ExtListViewColumnEx.Text = "Extension";
			this.ExtListViewColumnEx.VisibleIndex = 2;
			this.ExtListViewColumnEx.Width = 150;
			this.IdentifierListViewColumnEx.CanMultiline = true;
			this.IdentifierListViewColumnEx.ImageName = "policy_application_app_id";
			this.IdentifierListViewColumnEx.Splitter = ",";
			this.IdentifierListViewColumnEx.Text = "Application";
			this.IdentifierListViewColumnEx.VisibleIndex = 3;
			this.IdentifierListViewColumnEx.Width = 150;
			this.LogListViewColumnEx.ImageName = "generic_data_file_log";
			this.LogListViewColumnEx.Text = "Log";
			this.LogListViewColumnEx.VisibleIndex = 4;
			this.LogListViewColumnEx.Width = 100;
			this.DescListViewColumnEx.ImageName = "generic_notification_comment";
			this.DescListViewColumnEx.Text = "Description";
			this.DescListViewColumnEx.VisibleIndex = 5;
			this.DescListViewColumnEx.Width = 150;
			this.GroupListViewColumnEx.ImageName = "generic_data_folder";
			this.GroupListViewColumnEx.Text = "Group";
			this.GroupListViewColumnEx.VisibleIndex = 6;
			this.GroupListViewColumnEx.Width = 175;
			this.Name = "ExtensionRulePanel";
			this.Size = new Size(836, 496);
			this.fillPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			((ISupportInitialize)this.gpoPropertyListView).EndInit();
			this.gbcRulePanel.ResumeLayout(false);
			this.gbRules.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The explicit interface member forwards to the base Show.
		/// </summary>
		void IBrowsableListView.Show()
		{
			base.Show();
		}
	}
}
