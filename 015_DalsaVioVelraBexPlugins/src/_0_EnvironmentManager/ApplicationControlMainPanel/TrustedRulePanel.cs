/*
 * Shows trusted rules in a list view, one line per rule, with columns for rank, state, applied
 * identifiers, trust settings and per-category controls. Assigning Object chooses the rules shown.
 * A TrustedRuleGroupCollection gives a global view that merges the rules of every group, and a
 * single TrustedRuleGroup gives that group's own RuleCollection; either way the list is then
 * redrawn through DisplayRules, which calls DisplayRule for each rule. AdvancedMode shows or hides
 * four extra columns. It is flipped by a toolbar button and is saved and restored with Key and the
 * column layout through the XML members. The constructor must run InitializeComponent before
 * DalsavioLoadComponent, because the second one sets texts on the column objects that the first
 * one creates.
 */
namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using DalsaVio.VelraBex.Types;
    using DalsaVio.VelraBex.Types.SecurityPolicy;
    using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
    using DalsaVio.VelraBex.Types.RuleUtilities;
    using DalsaVio._Controls;
    using DalsaVio._Utils;
    using DalsaVio._Localization;
    using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
    using System.Collections.ObjectModel;

    /// <summary>
    /// RuleGroup's panel for TrustedRuleGroup and RuleCollection.
    /// </summary>
    public class TrustedRulePanel : ApplicationControlRuleBasePanel, IBrowsableListView, IObjectBrowsable, IXmlGenerable
    {
        #region Properties

        /// <summary>
        /// Group whose rules are shown; in the global view it is only the first group of the
        /// collection, so anything working through Group acts on that group.
        /// </summary>
        private TrustedRuleGroup _group;
        /// <summary>
        /// Starts false, so the trust inheritance, trust flow, attach-destination and no-hooking
        /// columns begin hidden.
        /// </summary>
        private bool _AdvancedMode = false;

        /// <summary>
        /// Gets the current Group
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override DalsaVio.VelraBex.Types.RuleUtilities.IGroup Group
        {
            get
            {
                // Is null when Object is neither a group collection nor a TrustedRuleGroup, or
                // when a collection's first item is not a TrustedRuleGroup.
                return this._group;
            }
        }

        /// <summary>
        /// Gets the current RType
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Type RType
        {
            get
            {
                // Always TrustedRule, the same type that DisplayRule checks and that
                // CreateConcreteRuleInstance casts to.
                return typeof(TrustedRule);
            }
        }

        /// <summary>
        /// Gets or sets the current System.Object associated with this Control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override object Object
        {
            get { return base.Object; }
            set
            {
                // The base value is stored first, so ReloadRuleCollection, which reads
                // base.Object, sees the new value.
                base.Object = value;

                // Global view: rules of all groups are gathered into one TrustedRuleCollection and
                // shown together.
                TrustedRuleGroupCollection tgc = value as TrustedRuleGroupCollection;
                if (tgc != null)
                {
                    this._group = tgc[0] as TrustedRuleGroup;
                    this.CurrentRuleCollection = tgc.GetAllRules<TrustedRuleCollection>();
                    // Records the global view for the base panel; the single-group branch clears
                    // it.
                    this.globalNodeSelected = true;
                }
                else
                {
                    // Any other value, null included, gives a null group; CurrentRuleCollection
                    // then keeps whatever the previous object set.
                    this._group = value as TrustedRuleGroup;

                    if (this._group != null)
                    {
                        this.CurrentRuleCollection = this._group.RuleCollection;
                    }
                    this.globalNodeSelected = false;
                }

                // Redraws in every case, including when neither branch found a group.
                this.DisplayRules();
            }
        }

        /// <summary>
        /// Reload RuleCollection when Key list changed.
        /// </summary>
        protected override void ReloadRuleCollection()
        {
            // Only the global view is rebuilt, because its merged collection is a snapshot; a
            // single group's RuleCollection is used directly and needs no reload.
            TrustedRuleGroupCollection tgc = base.Object as TrustedRuleGroupCollection;
            if (tgc != null)
            {
                this.CurrentRuleCollection = tgc.GetAllRules<TrustedRuleCollection>();
                this.DisplayRules();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AdvancedMode
        {
            get { return this._AdvancedMode; }
            set
            {
                // Setting the same value does nothing, so the list is not refreshed needlessly.
                if (this._AdvancedMode != value)
                {
                    this._AdvancedMode = value;

                    this.UpdateAdvancedMode();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TrustedRulePanel class.
        /// </summary>
        public TrustedRulePanel()
        {
            // Order matters: DalsavioLoadComponent uses the columns and button created here.
            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        /// <summary>
        /// Custom control initialization
        /// </summary>
        private void DalsavioLoadComponent()
        {
            // Localized texts replace the designer placeholders, such as
            // "TrustInheritanceColumnEx", that would otherwise appear as headers.
            this.RankListViewColumnEx.Text = Messages.GetString("__g_column_rank__", true);
            this.IdentifierListViewColumnEx.Text = Messages.GetString("__g_column_identifiant__", true);
            this.StateListViewColumnEx.Text = Messages.GetString("__g_column_state__", true);

            this.TrustInheritanceColumnEx.Text = Messages.GetString("__g_column_trust_inheritance__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.TrustInheritanceColumnEx, Messages.GetString("__g_column_trust_inheritance_tooltip__", true));

            this.TrustFlowBehaviourColumnEx.Text = Messages.GetString("__g_column_trust_flow_behaviour__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.TrustFlowBehaviourColumnEx, Messages.GetString("__g_column_trust_flow_behaviour_tooltip__", true));

            this.AttSrcListViewColumnEx.Text = Messages.GetString("__g_column_attchsrccontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.AttSrcListViewColumnEx, Messages.GetString("__g_column_attchsrccontrol_tooltip__", true));

            this.AttDstlistViewColumnEx.Text = Messages.GetString("__g_column_attchdstcontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.AttDstlistViewColumnEx, Messages.GetString("__g_column_attchdstcontrol_tooltip__", true));

            this.DllListViewColumnEx.Text = Messages.GetString("__g_column_dllcontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.DllListViewColumnEx, Messages.GetString("__g_column_dllcontrol_tooltip__", true));

            this.RegListViewColumnEx.Text = Messages.GetString("__g_column_registry__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.RegListViewColumnEx, Messages.GetString("__g_column_registry_tooltip__", true));

            this.NetworkListViewColumnEx.Text = Messages.GetString("__g_column_network__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.NetworkListViewColumnEx, Messages.GetString("__g_column_network_tooltip__", true));

            this.SuListViewColumnEx.Text = Messages.GetString("__g_column_privilegescontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.SuListViewColumnEx, Messages.GetString("__g_column_privilegescontrol_tooltip__", true));

            this.FilesListViewColumnEx.Text = Messages.GetString("__g_column_files__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.FilesListViewColumnEx, Messages.GetString("__g_column_files_tooltip__", true));

            this.KeyLogListViewColumnEx.Text = Messages.GetString("__g_column_keyloggingcontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.KeyLogListViewColumnEx, Messages.GetString("__g_column_keyloggingcontrol_tooltip__", true));

            this.OverflowListViewColumnEx.Text = Messages.GetString("__g_column_overflowcontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.OverflowListViewColumnEx, Messages.GetString("__g_column_overflowcontrol_tooltip__", true));

            this.RebootListViewColumnEx.Text = Messages.GetString("__g_column_rebootcontrol__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.RebootListViewColumnEx, Messages.GetString("__g_column_rebootcontrol_tooltip__", true));

            this.ExeOnRemovableListViewColumnEx.Text = Messages.GetString("__g_column_exeonremovable__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.ExeOnRemovableListViewColumnEx, Messages.GetString("__g_column_exeonremovable_tooltip__", true));

            this.NoHookingListViewColumnEx.Text = Messages.GetString("__g_column_nohooking__", true);
            this.gpoPropertyListView.SetHeaderToolTip(this.NoHookingListViewColumnEx, Messages.GetString("__g_column_nohooking_tooltip__", true));

            this.GroupListViewColumnEx.Text = Messages.GetString("__g_column_group__", true);

            this.DescListViewColumnEx.Text = Messages.GetString("__g_column_description__", true);

            this.Description = Messages.GetString("__g_desc_trustrulefirewall__", true);

            // Rank is sorted with the comparer shared from GpoRulePanel instead of by the column's
            // text.
            this.RankListViewColumnEx.compareColumns += new ListViewColumnCompareEventHandler(BasePanels.GpoRulePanel.RankColumnComparer);

            this.ToolBarExButtonChangeStateVisible = true;

            // Applied last so the column visibility and button image match the initial false value
            // before the panel is first shown.
            this.UpdateAdvancedMode();
        }

        #endregion

        private void UpdateAdvancedMode()
        {
            // The image shows what the next click does: collapse when the columns are expanded,
            // expand when they are hidden.
            this.toolBarExButtonAdvancedMode.ImageName = this._AdvancedMode ? "generic_navigation_collapse_cols" : "generic_navigation_expand_cols";

            // Only these four columns depend on the mode; every other column keeps its own
            // visibility.
            this.TrustInheritanceColumnEx.Visible = this._AdvancedMode;
            this.TrustFlowBehaviourColumnEx.Visible = this._AdvancedMode;
            this.AttDstlistViewColumnEx.Visible = this._AdvancedMode;
            this.NoHookingListViewColumnEx.Visible = this._AdvancedMode;

            // Refreshes the list so the changed column visibility is redrawn.
            this.gpoPropertyListView.RefreshList();
        }

        #region Override RulePanel

        /// <summary>
        /// Displays the specified Rule.
        /// </summary>
        /// <param name="rule">A Rule object.</param>
        /// <param name="filter"> A TextBoxSearchArgs object.</param>
        public override void DisplayRule(Rule rule, TextBoxSearchArgs filter = null)
        {
            // A null rule and a rule of another type are rejected, not skipped.
            if (rule == null)
            {
                throw new ArgumentNullException("rule");
            }

            if (!(rule is TrustedRule))
            {
                throw new ArgumentException("rule");
            }

            // The filter is tested against the rule name only; a rule that does not match gets no
            // line at all.
            if (filter != null && filter.Matching(rule.Name) == false)
                return;

            // The items below follow the same order as the 19 columns added in
            // InitializeComponent, so a column added or moved there needs a matching change here.
            ListViewLineEx line = new ListViewLineEx(18, this.gpoPropertyListView.Lines, rule);
            line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Enabled, false));
            // The state item is marked enabled only when the rule's state is overridden.
            line.Items.Add(new ListViewItemEx("EffectiveState", rule.StateOverridden ? eItemInfo.Enabled : eItemInfo.Disabled, false));
            // Only the identifier item gets a color callback, SetIdentifierColor from the base
            // panel.
            line.Items.Add(new ListViewItemEx("ApplicationIdentifiersApplied", eItemInfo.Enabled, true) { ItemColorHandler = new ListViewItemEx.ComputeItemColor(this.SetIdentifierColor) });
            line.Items.Add(new ListViewItemEx("TrustInheritance", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("TrustFlowBehaviour", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("AttachementSource", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("AttachementDestination", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("ExecutionCtrl", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("Registry", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("Network", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("Privileges", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("Files", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("KeyLogging", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("OverFlow", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("Reboot", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("ExeOnRemovable", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("NoHooking", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("Description", eItemInfo.Disabled, false));
            line.Items.Add(new ListViewItemEx("GroupName", eItemInfo.Enabled, false));
            // Rules whose effective state is Disabled (own state or disabled group) are drawn in
            // italics.
            line.Italic = rule.EffectiveState == EEnableState.Disabled;
        }

        /// <summary>
        /// Gets a value that indicates if RuleMultiselectionAllowed
        /// </summary>
        protected override bool RuleMultiselectionAllowed
        {
            get
            {
                // Always true, so several rules can be selected at once in this panel.
                return true;
            }
        }

        /// <summary>
        /// Create a concrete instance of Rule
        /// </summary>
        /// <returns>A Rule object.</returns>
        protected override Rule CreateConcreteRuleInstance()
        {
            // The cast depends on the base creating a TrustedRule for this panel's RType; the two
            // defaults below apply only to newly created rules.
            TrustedRule rule = (TrustedRule)base.CreateConcreteRuleInstance();

            rule.TrustInheritance = ETrustInheritance.Process;
            rule.TrustFlowBehaviour = ETrustFlowBehaviour.AccumulateTrustDomainsAndContinue;

            return rule;
        }

        #endregion

        #region IBrowsableListView

        /// <summary>
        /// Searches and highlights the line in the list corresponding to the rule
        /// identified by the specified rid.
        /// </summary>
        /// <param name="level">Number of objects in the arrays.</param>
        /// <param name="rid">The rule ID"</param>
        public void SearchByObject(Collection<object> objects, int level, long rid)
        {
            // level is a count, so after the decrement it indexes the last object; for example
            // level 3 reads objects[2], which must be the rule.
            level--;

            TrustedRule r = objects[level] as TrustedRule;
            if (r == null)
            {
                // Throws when the last object is not a TrustedRule, instead of silently selecting
                // nothing.
                throw new InvalidCastException("obj");
            }

            foreach (ListViewLineEx line in this.gpoPropertyListView.Lines)
            {
                // Lines are matched on the rank text in the first item, formatted with the
                // invariant culture (rank 12 gives "12"); the first match is selected, and if none
                // matches the selection is left as it was.
                if (r.Rank.ToString(CultureInfo.InvariantCulture) == line.Items[0].ToString())
                {
                    this.gpoPropertyListView.SetSelection(line.Index);
                    break;
                }
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to the control's own Show.
        /// </summary>
        void IBrowsableListView.Show()
        {
            base.Show();
        }

        #endregion

        #region IXmlGenerable

        /// <summary>
        /// Serialize this object
        /// </summary>
        /// <param name="writer">An System.Xml.XmlTextWriter object.</param>
        public void ToXml(XmlTextWriter writer)
        {
            // Serialization is handed to XmlUtils with this panel as the object being written.
            XmlUtils.WriteObjectoToXml(this, writer);
        }

        /// <summary>
        /// Writes Key and AdvancedMode as attributes, then the column layout, which FromXml reads
        /// back in the same two steps.
        /// </summary>
        public void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Key", this.Key, w);
            XmlUtils.WriteAttribute(this, "AdvancedMode", this.AdvancedMode, w);

            this.gpoPropertyListView.Columns.ToXml(w);
        }

        /// <summary>
        /// Deserialize this object
        /// </summary>
        /// <param name="node">A System.Xml.XmlNode object.</param>
        /// <param name="xmlevent">A XmlGenerableEvent delegate.</param>
        public void FromXml(XmlNode node, XmlGenerableEvent xmlevent)
        {
            // Attributes are filled first, then the column layout is restored from the same node.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.gpoPropertyListView.Columns, node);
        }

        /// <summary>
        /// Only declared here; nothing in this class sets or reads it.
        /// </summary>
        public bool FromXmlSuccessful { get; set; }

        /// <summary>
        /// Gets or sets a key that identifies each instance of this class.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Used to serialize this types custom data
        /// </summary>
        public byte[] Data { get; set; }

        #endregion

        #region Events

        private void toolBarExButtonAdvancedMode_Click(object sender, EventArgs e)
        {
            // Goes through the property rather than the field, so UpdateAdvancedMode runs and the
            // columns change.
            this.AdvancedMode = !this.AdvancedMode;
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private ListViewColumnEx RankListViewColumnEx;
        private ListViewColumnEx StateListViewColumnEx;
        private ListViewColumnEx IdentifierListViewColumnEx;
        private ListViewColumnEx AttSrcListViewColumnEx;
        private ListViewColumnEx AttDstlistViewColumnEx;
        private ListViewColumnEx DllListViewColumnEx;
        private ListViewColumnEx RegListViewColumnEx;
        private ListViewColumnEx NetworkListViewColumnEx;
        private ListViewColumnEx SuListViewColumnEx;
        private ListViewColumnEx FilesListViewColumnEx;
        private ListViewColumnEx KeyLogListViewColumnEx;
        private ListViewColumnEx OverflowListViewColumnEx;
        private ListViewColumnEx RebootListViewColumnEx;
        private ListViewColumnEx ExeOnRemovableListViewColumnEx;
        private ListViewColumnEx NoHookingListViewColumnEx;
        private ListViewColumnEx DescListViewColumnEx;
        private ListViewColumnEx GroupListViewColumnEx;
        private ToolBarExButton toolBarExButtonAdvancedMode;
        private ListViewColumnEx TrustInheritanceColumnEx;
        private ListViewColumnEx TrustFlowBehaviourColumnEx;
        private System.Windows.Forms.ToolTip toolTipListView;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the list view tooltip, so disposing it frees that tooltip before the
            // base control is disposed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the VisibleIndex values 0 to 18 follow the AddRange order, with the two
        /// trust columns at 3 and 4 inserted between identifier and attach-source.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.RankListViewColumnEx = new ListViewColumnEx();
            this.StateListViewColumnEx = new ListViewColumnEx();
            this.IdentifierListViewColumnEx = new ListViewColumnEx();
            this.AttSrcListViewColumnEx = new ListViewColumnEx();
            this.AttDstlistViewColumnEx = new ListViewColumnEx();
            this.DllListViewColumnEx = new ListViewColumnEx();
            this.RegListViewColumnEx = new ListViewColumnEx();
            this.NetworkListViewColumnEx = new ListViewColumnEx();
            this.SuListViewColumnEx = new ListViewColumnEx();
            this.FilesListViewColumnEx = new ListViewColumnEx();
            this.KeyLogListViewColumnEx = new ListViewColumnEx();
            this.OverflowListViewColumnEx = new ListViewColumnEx();
            this.RebootListViewColumnEx = new ListViewColumnEx();
            this.ExeOnRemovableListViewColumnEx = new ListViewColumnEx();
            this.NoHookingListViewColumnEx = new ListViewColumnEx();
            this.DescListViewColumnEx = new ListViewColumnEx();
            this.GroupListViewColumnEx = new ListViewColumnEx();
            this.toolBarExButtonAdvancedMode = new ToolBarExButton();
            this.TrustInheritanceColumnEx = new ListViewColumnEx();
            this.TrustFlowBehaviourColumnEx = new ListViewColumnEx();
            this.toolTipListView = new System.Windows.Forms.ToolTip(this.components);
            this.fillPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).BeginInit();
            this.gbcRulePanel.SuspendLayout();
            this.gbRules.SuspendLayout();
            this.SuspendLayout();
            // 
            // identifierApplicationPanel
            // 
            this.identifierApplicationPanel.Size = new System.Drawing.Size(836, 193);
            // 
            // fillPanel
            // 
            this.fillPanel.Size = new System.Drawing.Size(836, 441);
            // 
            // gpoPropertyListView
            // 
            this.gpoPropertyListView.Columns.AddRange(new ListViewColumnEx[] {
            this.RankListViewColumnEx,
            this.StateListViewColumnEx,
            this.IdentifierListViewColumnEx,
            this.TrustInheritanceColumnEx,
            this.TrustFlowBehaviourColumnEx,
            this.AttSrcListViewColumnEx,
            this.AttDstlistViewColumnEx,
            this.DllListViewColumnEx,
            this.RegListViewColumnEx,
            this.NetworkListViewColumnEx,
            this.SuListViewColumnEx,
            this.FilesListViewColumnEx,
            this.KeyLogListViewColumnEx,
            this.OverflowListViewColumnEx,
            this.RebootListViewColumnEx,
            this.ExeOnRemovableListViewColumnEx,
            this.NoHookingListViewColumnEx,
            this.DescListViewColumnEx,
            this.GroupListViewColumnEx});
            this.gpoPropertyListView.Size = new System.Drawing.Size(836, 217);
            // 
            // toolBarEx1
            // 
            this.toolBarEx1.Buttons.AddRange(new ToolBarExButton[] {
            this.toolBarExButtonAdvancedMode});
            // 
            // gbcRulePanel
            // 
            this.gbcRulePanel.Size = new System.Drawing.Size(836, 441);
            this.gbcRulePanel.Controls.SetChildIndex(this.gbRules, 0);
            // 
            // gbRules
            // 
            this.gbRules.Size = new System.Drawing.Size(836, 220);
            // 
            // mainGroupBoxContainer
            // 
            this.mainGroupBoxContainer.Size = new System.Drawing.Size(836, 494);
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
            this.IdentifierListViewColumnEx.Width = 100;
            // 
            // AttSrcListViewColumnEx
            // 
            this.AttSrcListViewColumnEx.Text = "Attach. Src";
            this.AttSrcListViewColumnEx.VisibleIndex = 5;
            this.AttSrcListViewColumnEx.Width = 140;
            // 
            // AttDstlistViewColumnEx
            // 
            this.AttDstlistViewColumnEx.Text = "Attch. Dst";
            this.AttDstlistViewColumnEx.VisibleIndex = 6;
            this.AttDstlistViewColumnEx.Width = 160;
            // 
            // DllListViewColumnEx
            // 
            this.DllListViewColumnEx.Text = "DLL";
            this.DllListViewColumnEx.VisibleIndex = 7;
            this.DllListViewColumnEx.Width = 130;
            // 
            // RegListViewColumnEx
            // 
            this.RegListViewColumnEx.Text = "Registry";
            this.RegListViewColumnEx.VisibleIndex = 8;
            this.RegListViewColumnEx.Width = 60;
            // 
            // NetworkListViewColumnEx
            // 
            this.NetworkListViewColumnEx.Text = "Network";
            this.NetworkListViewColumnEx.VisibleIndex = 9;
            this.NetworkListViewColumnEx.Width = 60;
            // 
            // SuListViewColumnEx
            // 
            this.SuListViewColumnEx.Text = "Privileges";
            this.SuListViewColumnEx.VisibleIndex = 10;
            this.SuListViewColumnEx.Width = 60;
            // 
            // FilesListViewColumnEx
            // 
            this.FilesListViewColumnEx.Text = "Files";
            this.FilesListViewColumnEx.VisibleIndex = 11;
            this.FilesListViewColumnEx.Width = 60;
            // 
            // KeyLogListViewColumnEx
            // 
            this.KeyLogListViewColumnEx.Text = "Keylogging";
            this.KeyLogListViewColumnEx.VisibleIndex = 12;
            this.KeyLogListViewColumnEx.Width = 100;
            // 
            // OverflowListViewColumnEx
            // 
            this.OverflowListViewColumnEx.Text = "Overflow";
            this.OverflowListViewColumnEx.VisibleIndex = 13;
            this.OverflowListViewColumnEx.Width = 160;
            // 
            // RebootListViewColumnEx
            // 
            this.RebootListViewColumnEx.Text = "Reboot";
            this.RebootListViewColumnEx.VisibleIndex = 14;
            this.RebootListViewColumnEx.Width = 100;
            // 
            // ExeOnRemovableListViewColumnEx
            // 
            this.ExeOnRemovableListViewColumnEx.Text = "Exe on removable";
            this.ExeOnRemovableListViewColumnEx.VisibleIndex = 15;
            this.ExeOnRemovableListViewColumnEx.Width = 140;
            // 
            // NoHookingListViewColumnEx
            // 
            this.NoHookingListViewColumnEx.Text = "No hooking";
            this.NoHookingListViewColumnEx.VisibleIndex = 16;
            this.NoHookingListViewColumnEx.Width = 140;
            // 
            // DescListViewColumnEx
            // 
            this.DescListViewColumnEx.ImageName = "generic_notification_comment";
            this.DescListViewColumnEx.Text = "Description";
            this.DescListViewColumnEx.VisibleIndex = 17;
            this.DescListViewColumnEx.Width = 100;
            // 
            // GroupListViewColumnEx
            // 
            this.GroupListViewColumnEx.ImageName = "generic_data_folder";
            this.GroupListViewColumnEx.Text = "Group";
            this.GroupListViewColumnEx.VisibleIndex = 18;
            this.GroupListViewColumnEx.Width = 10;
            // 
            // toolBarExButtonAdvancedMode
            // 
            this.toolBarExButtonAdvancedMode.Bounds = new System.Drawing.Rectangle(244, 0, 29, 24);
            this.toolBarExButtonAdvancedMode.ImageName = "generic_navigation_expand_cols";
            this.toolBarExButtonAdvancedMode.Parent = this.toolBarEx1;
            this.toolBarExButtonAdvancedMode.Click += new System.EventHandler(this.toolBarExButtonAdvancedMode_Click);
            // 
            // TrustInheritanceColumnEx
            // 
            this.TrustInheritanceColumnEx.Text = "TrustInheritanceColumnEx";
            this.TrustInheritanceColumnEx.VisibleIndex = 3;
            this.TrustInheritanceColumnEx.Width = 120;
            // 
            // TrustFlowBehaviourColumnEx
            // 
            this.TrustFlowBehaviourColumnEx.Text = "TrustFlowBehaviourColumnEx";
            this.TrustFlowBehaviourColumnEx.VisibleIndex = 4;
            this.TrustFlowBehaviourColumnEx.Width = 120;
            // 
            // TrustedRulePanel
            // 
            this.Name = "TrustedRulePanel";
            this.Size = new System.Drawing.Size(836, 494);
            this.fillPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gpoPropertyListView)).EndInit();
            this.gbcRulePanel.ResumeLayout(false);
            this.gbRules.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
