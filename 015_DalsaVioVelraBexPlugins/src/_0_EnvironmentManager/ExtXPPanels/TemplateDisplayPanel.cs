/*
 * A user control that shows one template pack as a header row (pack name, version drop-down, add
 * and remove split buttons, collapse/expand button) above a details area. The constructor sorts
 * the caller's templates newest first, then fills the drop-down with a synthetic version-0 entry
 * followed by every version above zero. Choosing a version or toggling the button calls
 * DisplayDetails, which shows a settings grid, a rule list or a text description. That choice
 * depends on the pack's entry in CUSTOM_TEMPLATE_PACKS and on a collapsed flag kept per pack name
 * in a static dictionary. Add and remove actions only raise events for the owner to handle;
 * isUpdating keeps selection changes made by code from raising OnSelectedTemplateChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Types;
using Color = System.Drawing.Color;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    partial class TemplateDisplayPanel : UserControl
    {
        /// <summary>
        /// Button captions: "+" is shown while the pack is collapsed, "-" while it is expanded.
        /// </summary>
        private const string c_expandStr = "+";
        private const string c_collapseStr = "-";

        /// <summary>
        /// Collapsed flag per pack name. It is static, so every panel shares it, and a panel
        /// rebuilt for a pack already seen reuses the earlier flag.
        /// </summary>
        private static readonly Dictionary<string, bool> _templatesCollapsedState = new Dictionary<string, bool>();

        /// <summary>
        /// Pack name. It is the key into the static dictionary and CUSTOM_TEMPLATE_PACKS, and the
        /// localization key for the header label.
        /// </summary>
        private string _TemplatePack = string.Empty;

        /// <summary>
        /// True while code changes the drop-down selection, so the selection handler redraws the
        /// details but raises no event.
        /// </summary>
        private bool isUpdating;

        public string TemplateName
        {
            get { return _TemplatePack; }
        }

        /// <summary>
        /// Falls back to Items[0], the version-0 entry, when nothing is selected. After
        /// AddTemplates sets SelectedIndex to -1, this still returns that entry, which is always
        /// present.
        /// </summary>
        public skExtXPTemplate SelectedTemplate
        {
            get { return ((cbTemplateVersion.SelectedItem ?? cbTemplateVersion.Items[0]) as skExtXPTemplate); }
        }
        /// <summary>
        /// The caller's own list, sorted in place by the constructor and passed as is to
        /// OnRemoveTemplateList handlers.
        /// </summary>
        private List<skExtXPTemplate> _templates;

        public delegate void OnTemplateChangedHandler(skExtXPTemplate t);
        public delegate void OnRemoveTemplateListHandler(string pack, List<skExtXPTemplate> t);
        /// <summary>
        /// from is the parameter to copy into the new template, or null to request an empty one.
        /// </summary>
        public delegate void OnTemplateAddEventHandler(string pack, ETemplateType requestedType, skTemplateParameter from);

        /// <summary>
        /// Each event below keeps its handlers in a private delegate field, changed under
        /// lock(this), and is raised by reading that field directly.
        /// </summary>
        private OnTemplateChangedHandler _delegateSelectedTemplateChanged;
        public event OnTemplateChangedHandler OnSelectedTemplateChanged
        {
            add
            {
                lock (this)
                {
                    _delegateSelectedTemplateChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _delegateSelectedTemplateChanged -= value;
                }
            }
        }

        
        /// <summary>
        /// Raised with the one selected template when Remove is pressed on a real version.
        /// </summary>
        private OnTemplateChangedHandler _delegateRemoveSelectedTemplate;
        public event OnTemplateChangedHandler OnRemoveTemplate
        {
            add
            {
                lock (this)
                {
                    _delegateRemoveSelectedTemplate += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _delegateRemoveSelectedTemplate -= value;
                }
            }
        }

        /// <summary>
        /// Raised with the pack name and the whole template list for multiple-version removal.
        /// </summary>
        private OnRemoveTemplateListHandler _delegateRemoveSelectedTemplateList;
        public event OnRemoveTemplateListHandler OnRemoveTemplateList
        {
            add
            {
                lock (this)
                {
                    _delegateRemoveSelectedTemplateList += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _delegateRemoveSelectedTemplateList -= value;
                }
            }
        }

        /// <summary>
        /// Raised by both the Add button and its "from current" menu item.
        /// </summary>
        private OnTemplateAddEventHandler _delegateTemplateAddEvent;
        public event OnTemplateAddEventHandler OnAddTemplate
        {
            add
            {
                lock (this)
                {
                    _delegateTemplateAddEvent += value;
                }
            }

            remove
            {
                lock (this)
                {
                    _delegateTemplateAddEvent -= value;
                }
            }
        }
        /// <summary>
        /// Orders by Date descending: y is compared with x, so a template with a later Date sorts
        /// before an earlier one.
        /// </summary>
        private class OrderingTemplateByDate : IComparer<skExtXPTemplate>
        {
            public int Compare(skExtXPTemplate x, skExtXPTemplate y)
            {
                return y.Date.CompareTo(x.Date);
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because DalsaVioLoadComponent overwrites the
        /// designer texts of controls it creates. The sort must come before AddTemplates so the
        /// drop-down lists versions newest first. The dictionary entry must exist before
        /// SelectVersion, the selection handler or the collapse button run, since they index it
        /// directly. New packs start expanded (false).
        /// </summary>
        public TemplateDisplayPanel(string templatePack, ETemplateType templateType, List<skExtXPTemplate> templates)
        {           
            InitializeComponent();
            DalsaVioLoadComponent();

            _TemplatePack = templatePack;
            _templates = templates;
            _templates.Sort(new OrderingTemplateByDate());
            AddTemplates(templateType);
            if (!_templatesCollapsedState.ContainsKey(_TemplatePack))
            {
                _templatesCollapsedState.Add(_TemplatePack, false);
            }
        }
        /// <summary>
        /// Replaces the designer captions with localized strings. The "from current" caption set
        /// here is only the initial one; btAddTemplate_DropDownOpening rewrites it with the
        /// selected template's name. The group column is hidden through both Visible and Invisible.
        /// </summary>
        private void DalsaVioLoadComponent()
        {
            gbDescription.Text = DalsaVio._Localization.Messages.GetString("__g_label_description__");

            btAddTemplate.Text = DalsaVio._Localization.Messages.GetString("__add_template__");
            btAddTemplateFromCurrent.Text = DalsaVio._Localization.Messages.FormatString("__from_current__", DalsaVio._Localization.Messages.GetString("__template_disabled_name__"));

            btRemoveTemplate.Text = DalsaVio._Localization.Messages.GetString("__g_tbutton_delete__");
            btRemoveMultipleTemplates.Text = DalsaVio._Localization.Messages.GetString("__multiple_versions__");

            privilegeListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_privilegescontrol__");
            systemListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_systemcontrol__");
            ranklistViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_rank__");
            appListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_application__");
            stateListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_state__");

            attSrcListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_attchsrccontrol__");
            attDstListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_attchdstcontrol__");
            dllListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_dllcontrol__");
            regListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_registry__");
            networkListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_network__");
            suListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_privilegescontrol__");
            filesListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_files__");
            keylogListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_keyloggingcontrol__");
            overFlowListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_overflowcontrol__");
            rebootListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_rebootcontrol__");
            cpuListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_cpucontrol__");
            exeOnRemovableListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_exeonremovable__");
            listViewColumnExGroup.Text = DalsaVio._Localization.Messages.GetString("__g_column_group__");
            listViewColumnExGroup.Visible = false;
            listViewColumnExGroup.Invisible = true;

            descListViewColumnEx.Text = DalsaVio._Localization.Messages.GetString("__g_column_description__");
            parametersGridView.CanBrowseItem = IsBrowsableAttrib; 
        }
        /// <summary>
        /// Callback for the settings grid: marks each property it is asked about as not browsable.
        /// Null arguments are ignored.
        /// </summary>
        private void IsBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            e.Browsable = false;
        }
        /// <summary>
        /// Rebuilds the drop-down from _templates. The synthetic entry gets version 0 and Date
        /// MinValue, and its Name is taken from CompleteName after pack and version are assigned.
        /// SelectVersion matches on that Name.
        /// </summary>
        private void AddTemplates(ETemplateType templateType)
        {
            isUpdating = true;
            cbTemplateVersion.Items.Clear();
            lbTemplateName.Text = DalsaVio._Localization.Messages.GetString(_TemplatePack);
            var disabledTemplate = new skExtXPTemplate();
            disabledTemplate.TemplatePack = _TemplatePack;
            disabledTemplate.Version = 0;
            disabledTemplate.Date = DateTime.MinValue;
            disabledTemplate.Name = disabledTemplate.CompleteName;
            if (templateType == ETemplateType.ProtectedProcesses)
            {
                skTemplateParameter ppParameter = skTemplateParameter.CreateParameter(ETemplateType.ProtectedProcesses);
                disabledTemplate.Parameters.Add(ppParameter);
            }
            if (templateType == ETemplateType.TrustedApplications)
            {
                skTemplateParameter taParameter = skTemplateParameter.CreateParameter(ETemplateType.TrustedApplications);
                disabledTemplate.Parameters.Add(taParameter);
            }

            //Only custom template packs can be added manually, so we hide the add button otherwise
            btAddTemplate.Visible = skExtXPTemplate.CUSTOM_TEMPLATE_PACKS.ContainsKey(_TemplatePack);

            //The disabled template is always first.
            cbTemplateVersion.Items.Add(disabledTemplate);

            //We add all the other version in an antichronological order.
            //DateTime.MinValue is at the end of the list.
            foreach (var t in _templates)
            {
                // Entries with version 0 or below from the caller are skipped, so only the
                // synthetic entry carries version 0.
                if (t.Version > 0)
                {
                    cbTemplateVersion.Items.Add(t);
                }
            }
            // Leaves nothing selected; SelectedTemplate then falls back to the version-0 entry.
            cbTemplateVersion.SelectedIndex = -1;

            isUpdating = false;
            
        }
        /// <summary>
        /// Selects the entry whose Name equals version by case-sensitive ordinal comparison. If
        /// nothing matches, the selection stays null and SelectedTemplate falls back to the
        /// version-0 entry. Setting SelectedItem may run the selection handler, which sees
        /// isUpdating and raises no event. The explicit DisplayDetails call covers the case where
        /// the index did not change, so no handler ran.
        /// </summary>
        public void SelectVersion(string version)
        {
            isUpdating = true;
            cbTemplateVersion.SelectedItem = null;
            foreach (skExtXPTemplate t in cbTemplateVersion.Items)
            {
                if (string.CompareOrdinal(t.Name, version) == 0)
                {
                    cbTemplateVersion.SelectedItem = t;
                    break;
                }
            }
            DisplayDetails(_templatesCollapsedState[_TemplatePack]);
            isUpdating = false;
        }

        /// <summary>
        /// Wired to SelectedIndexChanged. It redraws the details with the pack's current collapsed
        /// flag, and raises OnSelectedTemplateChanged only for user changes that leave a real item
        /// selected.
        /// </summary>
        private void cbTemplateVersion_SelectedValueChanged(object sender, EventArgs e)
        {
            if (SelectedTemplate == null)
            {
                return;
            }

            DisplayDetails(_templatesCollapsedState[_TemplatePack]);

            if (!isUpdating && cbTemplateVersion.SelectedItem != null && _delegateSelectedTemplateChanged != null)
            {
                _delegateSelectedTemplateChanged((cbTemplateVersion.SelectedItem as skExtXPTemplate));
            }
        }
        /// <summary>
        /// Stores collapsed as the pack's flag, then shows at most one detail view. All four
        /// controls are hidden first so a view from an earlier selection never stays visible. When
        /// collapsed, or when the version-0 entry is selected, nothing is shown. For a custom pack,
        /// the first parameter is read as the subclass matching the pack type. ProtectedProcesses
        /// shows its Settings in a locked grid, TrustedApplications shows its Rules in a locked
        /// list, and any other type throws. Other packs show the trimmed description.
        /// </summary>
        private void DisplayDetails(bool collapsed)
        {
            parameterListView.Visible = false;
            parametersGridView.Visible = false;
            gbDescription.Visible = false;
            lbDescription.Visible = false;

            _templatesCollapsedState[_TemplatePack] = collapsed;

            if (_templatesCollapsedState[_TemplatePack])
            {
                btCollapseExpand.Text = c_expandStr;
                return;
            }

            btCollapseExpand.Text = c_collapseStr;
            if (SelectedTemplate.Version == 0)
            {
                return;
            }

            if (skExtXPTemplate.CUSTOM_TEMPLATE_PACKS.ContainsKey(_TemplatePack))
            {
                switch (skExtXPTemplate.CUSTOM_TEMPLATE_PACKS[_TemplatePack])
                {
                    case ETemplateType.ProtectedProcesses:
                        parametersGridView.Visible = true;
                        skTemplateSettingsParameter parameterProtectedProcesses = SelectedTemplate.Parameters[0] as skTemplateSettingsParameter;
                        parametersGridView.Object = parameterProtectedProcesses.Settings;
                        parametersGridView.Locked = true;
                        // The height is set from the control's preferred height after its content
                        // is assigned.
                        parametersGridView.Height = parametersGridView.PreferedHeight;
                        break;
                    case ETemplateType.TrustedApplications:
                        parameterListView.Visible = true;
                        skTemplateRuleParameter parameterTrustedApplications = SelectedTemplate.Parameters[0] as skTemplateRuleParameter;
                        DisplayTrustRules(parameterTrustedApplications.Rules);
                        parameterListView.Locked = true;
                        parameterListView.Height = parameterListView.PreferedHeight;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("ETemplateType");
                }                
            }
            else
            {               
                gbDescription.Visible = true;
                lbDescription.Visible = true;

                lbDescription.Text = SelectedTemplate.GetDescription().Trim();                
            }
        }
        /// <summary>
        /// Refills the rule list. Old lines and the selection are cleared, then each non-null rule
        /// adds its own lines through DisplayRule, using empty search arguments with no options. A
        /// null collection ends the init with an empty list and skips RefreshList.
        /// </summary>
        private void DisplayTrustRules(RuleCollection ruleCollection)
        {
            parameterListView.Lines.Clear();
            parameterListView.SelectedLines.Clear();
            parameterListView.BeginInit();            
            TextBoxSearchArgs args = new TextBoxSearchArgs(string.Empty, TextBoxSearchArgs.eSearchOptions.None, null);

            if (ruleCollection == null)
            {
                parameterListView.EndInit();
                return;
            }
            foreach (Rule rule in ruleCollection)
            {
                if (rule == null)
                {
                    continue;
                }
                rule.DisplayRule(parameterListView, args);
            }
            parameterListView.EndInit();
            parameterListView.RefreshList();         
        }
        /// <summary>
        /// Flips the stored flag and redraws; with the flag false, the version-0 entry still shows
        /// nothing.
        /// </summary>
        private void btCollapseExpand_Click(object sender, EventArgs e)
        {
            DisplayDetails(!_templatesCollapsedState[_TemplatePack]);
        }

        /// <summary>
        /// Looks up the pack type directly. The Add button is only visible for packs in
        /// CUSTOM_TEMPLATE_PACKS, so the key is present. Passes null as the source.
        /// </summary>
        private void btAddTemplate_ButtonClick(object sender, EventArgs e)
        {
            ETemplateType templateType = skExtXPTemplate.CUSTOM_TEMPLATE_PACKS[_TemplatePack];
            if (_delegateTemplateAddEvent != null)
            {
                _delegateTemplateAddEvent(_TemplatePack, templateType, null);
            }
        }

        /// <summary>
        /// Passes the selected template's parameter as the source only when it has exactly one;
        /// otherwise passes null.
        /// </summary>
        private void btAddTemplateFromCurrent_Click(object sender, EventArgs e)
        {
            ETemplateType templateType = skExtXPTemplate.CUSTOM_TEMPLATE_PACKS[_TemplatePack];
            skTemplateParameter copyParameter = null;
            if (SelectedTemplate.Parameters.Count == 1)
            {
                copyParameter = SelectedTemplate.Parameters[0];
            }
            if (_delegateTemplateAddEvent != null)
            {
                _delegateTemplateAddEvent(_TemplatePack, templateType, copyParameter);
            }
        }

        /// <summary>
        /// Hides "from current" when the version-0 entry is selected. Otherwise it shows it,
        /// captioned with the selected template's ToString.
        /// </summary>
        private void btAddTemplate_DropDownOpening(object sender, EventArgs e)
        {
            if (SelectedTemplate.Version == 0)
            {
                btAddTemplateFromCurrent.Visible = false;
                return;
            }

            btAddTemplateFromCurrent.Visible = true;
            btAddTemplateFromCurrent.Text = DalsaVio._Localization.Messages.FormatString("__from_current__", SelectedTemplate.ToString());
        }

        /// <summary>
        /// On the version-0 entry, when a list handler is attached, it raises OnRemoveTemplateList
        /// with the whole list. In every other case, including version 0 with no list handler, it
        /// raises OnRemoveTemplate with the selected entry.
        /// </summary>
        private void btRemoveTemplate_ButtonClick(object sender, EventArgs e)
        {
            if (SelectedTemplate == null)
            {
                return;
            }

            if (SelectedTemplate.Version == 0 && _delegateRemoveSelectedTemplateList != null)
            {
                _delegateRemoveSelectedTemplateList(_TemplatePack, _templates);
                return;
            }

            if (_delegateRemoveSelectedTemplate != null)
            {
                _delegateRemoveSelectedTemplate(SelectedTemplate);
            }
        }

        /// <summary>
        /// Raises the whole list whatever version is selected.
        /// </summary>
        private void btRemoveMultipleTemplates_Click(object sender, EventArgs e)
        {
            if (_delegateRemoveSelectedTemplateList != null)
            {
                _delegateRemoveSelectedTemplateList(_TemplatePack, _templates);
            }            
        }
    }
}
