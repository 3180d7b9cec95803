/*
 * Shows the kernel rules of an SKSystemBehavior in a list view, filters them by a search box, and
 * adds new rules picked in a driver selector dialog. Setting Object stores the SKSystemBehavior in
 * CurrentObject, which AddRule, CheckAndPrepareRule and the base panel's rule collection then use,
 * and triggers DisplayRules. DisplayRules goes through DisplayRule, which uses ContainString to
 * drop non-matching rules. The constructor must run InitializeComponent before
 * DalsavioLoadComponent, because the latter writes texts into controls the former creates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types;
using DalsaVio._Utils;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;


namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel
{
	public partial class KernelFirewall: GpoRulePanel, IBrowsableListView, IObjectBrowsable
	{
		#region Properties

		/// <summary>
		/// Null until Object is given an SKSystemBehavior; AddRule and CheckAndPrepareRule
		/// dereference it without a check.
		/// </summary>
		public SKSystemBehavior CurrentObject { get; private set; }

		/// <summary>
		/// Always null for this panel.
		/// </summary>
		public override IGroup Group
		{
			get { return null; }
		}
		#endregion

		#region Constructors
		public KernelFirewall()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			//
			// Finalisation du composant
			//
            this.DalsavioLoadComponent();

            // Each search menu item carries the EKernelColumns value it restricts the search to;
            // ContainString casts filter.Params to this same enum, and ECOL_NONE means all three
            // searchable fields.
            menuItemSearchAll.Tag = EKernelColumns.ECOL_NONE;
            menuItemSearchDriverName.Tag = EKernelColumns.ECOL_DRIVERNAME;
            menuItemSearchDriverHash.Tag = EKernelColumns.ECOL_DRIVERHASHCODE;
            menuItemSearchDescription.Tag = EKernelColumns.ECOL_DESCRIPTION;

            TempRules = new KernelRuleCollection();
            UserMode = EUserMode.Admin;
            LoadingRank = 3;

            listViewColumnExRank.RightToLeft = true;
            // The key is assigned before the saved column layout is loaded into the column
            // collection, and the collection is then added to the shared layout table.
            gpoPropertyListView.Columns.Key = Instance.GetKey(this, gpoPropertyListView);
            XmlUtils.LoadSingleConfiguration(gpoPropertyListView.Columns, Instance.XmlcoreConfiguration);
            Instance.LayoutTable.Add(gpoPropertyListView.Columns);
		}
        #endregion

        #region Dalsavio methods

        /// <summary>
        /// Explicit interface member that simply forwards to the control's own Show.
        /// </summary>
        void IBrowsableListView.Show()
        {
            base.Show();
        }

        /// <summary>
        /// Fills every visible text from localized resources and hooks the rank column to
        /// rankComparisonFunction so that sorting it orders by numeric rank.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            this.Description = Messages.GetString("__g_desc_kernelfirewall__");
            listViewColumnExRank.Text = Messages.GetString("__g_column_rank__");
            listViewColumnExRank.compareColumns += new ListViewColumnCompareEventHandler(rankComparisonFunction); 
            listViewColumnExState.Text = Messages.GetString("__g_column_state__");
            listViewColumnExName.Text = Messages.GetString("__g_column_name__");
            listViewColumnExIdentifier.Text = Messages.GetString("__g_column_checksum__");
            listViewColumnExLoading.Text = Messages.GetString("__g_column_loading__");
            listViewColumnExLid.Text = Messages.GetString("__g_column_log__");
            listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");

            menuItemSearchDriverName.Text = Messages.GetString("__g_column_name__");
            menuItemSearchDriverHash.Text = Messages.GetString("__g_column_checksum__");
            menuItemSearchDescription.Text = Messages.GetString("__g_column_description__");

            PanelLabel = Messages.GetString("__g_desc_kernelfirewall__");
            ToolBarExButtonChangeStateVisible = true;
        }


        #endregion

        #region Overridens
        /// <summary>
        /// Copy and paste of rules is turned off for this panel.
        /// </summary>
        protected override bool CopyPasteAllowed
        {
            get
            {
                return false;
            }
        }

        public override bool Locked
        {
            get
            {
                return base.Locked;
            }
            set
            {
                // The bottom settings panel follows the lock state: when locked it is disabled,
                // and when unlocked it is enabled again.
                base.Locked = value;
                kernelSettingPanel.Enabled = !value;
            }
        }

        /// <summary>
        /// Returns true as soon as one field searched for the chosen column matches. For example,
        /// with Params set to ECOL_DRIVERHASHCODE only DriverHashCode is tested, so a match on the
        /// name alone returns false. With an empty filter every rule passes.
        /// </summary>
        internal bool ContainString(KernelRule rule, TextBoxSearchArgs filter)
        {
            // If the filter is empty
            if (filter.IsNullOrEmpty)
            {
                return true;
            }
            // Get the information columns to search in 
            EKernelColumns kernelColumn = (EKernelColumns) filter.Params;
            if (kernelColumn == EKernelColumns.ECOL_NONE || kernelColumn == EKernelColumns.ECOL_DRIVERNAME)
            {
                if (filter.Matching(rule.DriverName))
                {
                    return true;
                }
            }
            if (kernelColumn == EKernelColumns.ECOL_NONE || kernelColumn == EKernelColumns.ECOL_DRIVERHASHCODE)
            {
                if (filter.Matching(rule.DriverHashCode))
                {
                    return true;
                }
            }
            if (kernelColumn == EKernelColumns.ECOL_NONE || kernelColumn == EKernelColumns.ECOL_DESCRIPTION)
            {
                if (filter.Matching(rule.Description))
                {
                    return true;
                }
            }
            // Not matching: do not display it
            return false;
        }

        /// <summary>
        /// Throws for a null rule or one that is not a KernelRule. A rule that fails the filter
        /// gets no line.
        /// </summary>
        public override void DisplayRule(Rule rule, TextBoxSearchArgs filter)
        {
            if (rule == null)
            {
                throw new ArgumentNullException("rule");
            }
            KernelRule r = rule as KernelRule;
            if (r == null)
            {
                throw new ArgumentException("rule");
            }
            // Test whether the rule should be displayed 
            if (!this.ContainString(r, filter))
            {
                return;
            }
            // The rule should be displayed: create a line containing 7 columns
            ListViewLineEx line = new ListViewLineEx(7, gpoPropertyListView.Lines, r);
            line.Items.Add(new ListViewItemEx("Rank", eItemInfo.NUMBER, false));
            line.Items.Add(new ListViewItemEx("State", eItemInfo.NONE, false));
            line.Items.Add(new ListViewItemEx("DriverName", eItemInfo.NONE, false));
            line.Items.Add(new ListViewItemEx("DriverHashCode", eItemInfo.MD5, false));
            line.Items.Add(new ListViewItemEx("Right", eItemInfo.NONE, false));
            line.Items.Add(new ListViewItemEx("Lid", eItemInfo.NONE, false));
            line.Items.Add(new ListViewItemEx("Description", eItemInfo.NONE, false));
        }

        /// <summary>
        /// Opens the driver selector with multi-selection. Each chosen rule is checked, then
        /// appended or inserted, and afterwards the list is rebuilt with the new rules selected.
        /// </summary>
        protected override void AddRule()
        {
            using (KernelInfoSelector dlg = new KernelInfoSelector())
            {
                dlg.MultiSelection = true;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Initialize the set of rules to be selected after the list is refreshed
                    HashSet<Rule> rulesToSelect = new HashSet<Rule>();
                    // For each item in the selected items from driver selector
                    foreach (KernelRule rule in dlg.Selected)
                    {
                        // If the item is an empty element
                        if (string.IsNullOrEmpty(rule.DriverHashCode))
                        {
                            // Skip the rule
                            continue;
                        }
                        // Check and prepare the rule (index, count...)
                        if (!this.CheckAndPrepareRule(rule))
                        {
                            // The rule corresponds to an already selected item
                            Logger.Instance.LogUserMessage(string.Format(Messages.GetString("Rule {0} already exists.", true), rule.DriverHashCode), eMessageSeverity.WARNING);
                            // A rule rejected by CheckAndPrepareRule is logged as a warning with
                            // its hash and skipped, so the other selected rules can still be
                            // added.
                            continue;
                        }
                        // Insert the new rule in the collection
                        if (gpoPropertyListView.SelectedLines.Count <= 0)
                        {
                            // With no selection the rule goes to the end. Otherwise it is placed
                            // before the rule of the first selected line.
                            CurrentObject.KernelRuleCollection.Add(rule);
                        }
                        else
                        {
                            Rule ruleSelected = (Rule) (gpoPropertyListView.SelectedLines.FirstOrDefault().Tag);
                            CurrentObject.KernelRuleCollection.InsertBefore(rule, ruleSelected);
                                }
                        // Kept so that the added rules can be selected again after DisplayRules
                        // rebuilds the lines.
                        rulesToSelect.Add(rule);
                    }
                    // Synchronize the rule ranks
                    CurrentObject.KernelRuleCollection.EnsureRanksAreValid();
                    // Refresh the list
                    DisplayRules();
                    // Select all the rules added
                    gpoPropertyListView.SetSelection(t => rulesToSelect.Contains(t));
                    // Scroll the refreshed list to the selection
                    gpoPropertyListView.ScrollSelectionIntoView();
                }
            }
        }
		#endregion

        #region Public Properties

        /// <summary>
        /// Notifies that the object to be displayed has changed
        /// </summary>
        [Browsable(false)]
        public override object Object
        {
            get
            {
                return base.Object;
            }
            set
            {
                // The base object is always updated. A value that is not an SKSystemBehavior
                // leaves CurrentObject null and returns before the list, the rule collection and
                // the settings panel are rebound.
                base.Object = value;
                this.CurrentObject = value as SKSystemBehavior;
                if (CurrentObject == null)
                {
                    return;
                }
                this.gpoPropertyListView.Object = value;
                this._CurrentRuleCollection = CurrentObject.KernelRuleCollection;
                this.kernelSettingPanel.Object = CurrentObject;

			    DisplayRules();	
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false if the base check fails or an equal rule already exists. The rank is set
        /// to the current count, i.e. the end slot: with 5 rules it becomes 5. An insertion before
        /// a selected rule is renumbered later by EnsureRanksAreValid.
        /// </summary>
        public override bool CheckAndPrepareRule(Rule rule)
        {
            if (!base.CheckAndPrepareRule(rule))
            {
                return false;
            }
            rule.Rank = CurrentObject.KernelRuleCollection.Count;
            return !CurrentObject.KernelRuleCollection.ItemExist(rule);
        }

        /// <summary>
        /// Orders rules by Rank. The same reference, including two nulls, compares equal. A first
        /// argument that is not a KernelRule sorts before the second one, and a second argument
        /// that is not a KernelRule sorts after the first.
        /// </summary>
        public int rankComparisonFunction(object o1, object o2)
        {
            if (o1 == o2)
            {
                return 0;
            }
            KernelRule r1 = o1 as KernelRule;
            KernelRule r2 = o2 as KernelRule;
            if (r1 == null)
            {
                return -1;
            }
            if (r2 == null)
            {
                return 1;
            }
            return r1.Rank.CompareTo(r2.Rank);
            }

        /// <summary>
        /// level is one-based. With level 2, for example, objects[1] is taken. An entry that is not
        /// a KernelRule throws InvalidCastException.
        /// </summary>
        public void SearchByObject(Collection<object> objects, int level, long rid)
        {
            level--;
            KernelRule ruleOfInterest = objects[level] as KernelRule;
            if (ruleOfInterest == null)
            {
                throw new InvalidCastException("obj");
            }
            // Compares the rule's hash with the text of item index 3 on each line, selects the
            // first line that matches and stops. If no line matches, the selection is left
            // unchanged.
            foreach (ListViewLineEx item in gpoPropertyListView.Lines)
            {
                if (ruleOfInterest.DriverHashCode.ToString(CultureInfo.InvariantCulture) == item.Items[3].ToString())
                {
                    gpoPropertyListView.SetSelection(item.Index);
                    return;
                }
            }
    }
		#endregion
    }
}
