/*
 * Displays software log entries in a monitoring list and lets the user build filters over them.
 * The constructor first builds the columns and context menu, then localizes labels, maps sortable
 * columns to bracketed field names and registers which eSoftwareInfo fields take enum values.
 * Filters come either from the filter bar or from the right-click menu on a single selected log,
 * and both routes end in the public AddFilterItem, which appends a FilterItem to _filterItems.
 * ComputeFilter later joins those items into _filter with AND or OR.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    #region class ExtXPMonitoringSoftwarePanel

    /// <summary>
    /// Gère l'affichage des logs de type SoftwareLog
    /// </summary>
    internal class ExtXPMonitoringSoftwarePanel : ExtXPMonitoringPanel
    {
        #region Variables
        private ListViewColumnEx _colSoftwareTimeStamp;
        private ListViewColumnEx _colSoftwareUserName;
        private ListViewColumnEx _colSoftwareAction;
        private ListViewColumnEx _colSoftwareStatus;
        private ListViewColumnEx _colSoftwareType;
        private ListViewColumnEx _colSoftwareLog;
        private ListViewColumnEx _colSoftwareAgentMode;
        private ListViewColumnEx _colSoftwareIP;
        private ListViewColumnEx _colSoftwareHostname;
        private ListViewColumnEx _colSoftwareAD;
        private ListViewColumnEx _colSoftwareDescription;
        /// <summary>
        /// Context menu attached to log lines; its two items carry submenus that are rebuilt each
        /// time the menu pops up.
        /// </summary>
        private System.Windows.Forms.ContextMenu _cmpLogs;
        /// <summary>
        /// Each item's Tag is set to a comparison in DalsavioLoadComponent and read back by
        /// logFilter_Click through a submenu's parent.
        /// </summary>
        private MenuItem miAddInclusion;
        private MenuItem miAddExclusion;

        /// <summary>
        /// Associe un eSoftwareInfo au type d'énumération de ses valeurs
        /// </summary>
        private Dictionary<eSoftwareInfo, Type> _enumFieldInfos = new Dictionary<eSoftwareInfo, Type>();

        #endregion

        #region Constructeur

        public ExtXPMonitoringSoftwarePanel(MonitoringController controler)
            : base(controler)
        {
            // Must run first, because InitSortColumnNames and the label code read the column
            // objects created here.
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Initialisation des colonnes trée
        /// </summary>
        protected void InitSortColumnNames()
        {
            // Keys are column absolute indexes and values are bracketed field names; Description
            // has no entry, while the hidden AD column is still mapped.
            _sortColumnNames = new Dictionary<int, string>();
            _sortColumnNames.Add(_colSoftwareTimeStamp.AbsoluteIndex, "[ltimestamp]");
            _sortColumnNames.Add(_colSoftwareIP.AbsoluteIndex, "[IP]");
            _sortColumnNames.Add(_colSoftwareHostname.AbsoluteIndex, "[HostName]");
            _sortColumnNames.Add(_colSoftwareAD.AbsoluteIndex, "[LDAP]");
            _sortColumnNames.Add(_colSoftwareUserName.AbsoluteIndex, "[UserName]");
            _sortColumnNames.Add(_colSoftwareAction.AbsoluteIndex, "[action]");
            _sortColumnNames.Add(_colSoftwareStatus.AbsoluteIndex, "[status]");
            _sortColumnNames.Add(_colSoftwareType.AbsoluteIndex, "[type]");
            _sortColumnNames.Add(_colSoftwareLog.AbsoluteIndex, "[log]");
            _sortColumnNames.Add(_colSoftwareAgentMode.AbsoluteIndex, "[cnx_state]");
        }

        /// <summary>
        /// Initialisation des libellés dans le langage courant
        /// </summary>
        protected void DalsavioLoadComponent()
        {
            InitSortColumnNames();
            _colSoftwareTimeStamp.Text = Messages.GetString("__g_column_date__");
            _colSoftwareDescription.Text = Messages.GetString("__g_column_description__");
            _colSoftwareAction.Text = ExtXPEvents.listEventNames[eSoftwareInfo.Action];
            _colSoftwareAD.Text = ExtXPEvents.listEventNames[eSoftwareInfo.AD];
            _colSoftwareHostname.Text = ExtXPEvents.listEventNames[eSoftwareInfo.Hostname];
            _colSoftwareIP.Text = ExtXPEvents.listEventNames[eSoftwareInfo.IP];
            _colSoftwareLog.Text = ExtXPEvents.listEventNames[eSoftwareInfo.LogType];
            _colSoftwareAgentMode.Text = ExtXPEvents.listEventNames[eSoftwareInfo.AgentMode];
            _colSoftwareStatus.Text = ExtXPEvents.listEventNames[eSoftwareInfo.State];
            _colSoftwareType.Text = ExtXPEvents.listEventNames[eSoftwareInfo.Type];
            _colSoftwareUserName.Text = ExtXPEvents.listEventNames[eSoftwareInfo.UserName];
            // logFilter_Click reads these Tags to know whether a clicked submenu adds an Equal or
            // a Different filter.
            miAddInclusion.Tag = eComparison.Equal;
            miAddExclusion.Tag = eComparison.Different;
            // Replaces the placeholder texts "AddFilter" and "AddExclusion" assigned in
            // InitializeComponent.
            miAddInclusion.Text = Messages.GetString("__g_mi_Add_inclusion_filter__");
            miAddExclusion.Text = Messages.GetString("__g_mi_Add_exclusion_filter__");
            _colSoftwareAD.Visible = false;

            // Only AgentMode and Type offer a value combo instead of the text box; Dictionary.Add
            // throws if this method runs twice on the same instance.
            _enumFieldInfos.Add(eSoftwareInfo.AgentMode, typeof(eAgentMode));
            _enumFieldInfos.Add(eSoftwareInfo.Type, typeof(eLogSender));
            // Only eLogSender has a converter, so an AgentMode filter keeps the chosen enum name
            // as its value.
            _enumFieldGetMethods.Add(typeof(eLogSender), new GetEnumValueDelegate(GetLogSenderValue));
            FillComboBox(_cbFilterInfo, typeof(eSoftwareInfo), null);
        }

        /// <summary>
        /// Converts an eLogSender name to its short filter code, for example "Server" gives "S".
        /// </summary>
        private string GetLogSenderValue(string enumValue)
        {
            // Enum.Parse is case-sensitive and throws on null or a name that is not an eLogSender
            // member.
            eLogSender logSender = (eLogSender)Enum.Parse(typeof(eLogSender), enumValue);
            switch (logSender)
            {
                case eLogSender.Agent:
                    return "A";
                case eLogSender.Server:
                    return "S";
                default:
                    break;
            }
            // Any sender other than Agent or Server yields an empty string.
            return string.Empty;
        }

        #endregion

        #region Filtres
        protected override void ComputeFilter()
        {
            StringBuilder sb = new StringBuilder();

            // Example: three items with _condition set to Or give "f1 OR f2 OR f3", where each fN
            // is that item's ToFilterString(false).
            for (int i = 0; i < _filterItems.Count; i++)
            {
                DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring.FilterItem item = _filterItems[i];
                SoftwareFilterTest softwareFilter = new SoftwareFilterTest();
                softwareFilter.Info = item.SoftwareInfo;
                softwareFilter.Name = item.Value;
                softwareFilter.Comparison = item.Comparison;

                // The first item gets no leading operator, so the string never begins with AND or
                // OR.
                if (i > 0)
                {
                    string condition = "AND";
                    if (_condition == eCondition.Or)
                    {
                        condition = "OR";
                    }
                    sb.AppendFormat(" {0} {1}",
                        condition,
                        softwareFilter.ToFilterString(false));
                }
                else
                {
                    sb.Append(softwareFilter.ToFilterString(false));
                }
            }
            // With no filter items the loop never runs and _filter becomes an empty string.
            _filter = sb.ToString();
        }

        /// <summary>
        /// Construit une ligne de SoftwareLog pour la liste des logs
        /// </summary>
        /// <param name="log"></param>
        protected override void CreateLine(Log log)
        {
            SoftwareLog mySoftwareLog = log as SoftwareLog;
            ListViewLineEx line = new ListViewLineEx(8, _plLogs.Lines, mySoftwareLog);
            Color eventColor = ExtXPEvents.GetSoftwareEventColor(log.Action);
            line.BackGroundBrush = new SolidBrush(eventColor);

            // The eleven placeholder items follow the column order set in InitializeComponent,
            // from Date through Log.
            line.Items.AddRange(new ListViewItemEx[]{
                    new ListViewItemEx("Date"),
                    new ListViewItemEx("IP"),
                    new ListViewItemEx("Hostname"),
                    new ListViewItemEx("AD"),
                    new ListViewItemEx("Type"),
                    new ListViewItemEx("LogMode"),
                    new ListViewItemEx("UserName"),
                    new ListViewItemEx("Description"),
                    new ListViewItemEx("Action"),
                    new ListViewItemEx("Status"),
                    new ListViewItemEx("Log")});
        }

        protected override void _cbFilterInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExtXPChartManager.ComboBoxItem cbItem = _cbFilterInfo.SelectedItem as
                ExtXPChartManager.ComboBoxItem;
            eSoftwareInfo softwareInfo = (eSoftwareInfo)cbItem.Value;

            // The check is the same one used in AddFilterItem, so the control shown here is the
            // one read when the filter is added.
            bool showCombovalues = _enumFieldInfos.ContainsKey(softwareInfo);
            _tbSearch.Visible = !showCombovalues;
            _cbFilterSearch.Visible = showCombovalues;

            if (showCombovalues)
            {
                // The add button is enabled only in this branch; selecting a text field leaves its
                // state unchanged.
                _btnAdd.Enabled = true;
                _cbFilterSearch.Items.Clear();
                FillComboBox(_cbFilterSearch, _enumFieldInfos[softwareInfo]);
            }
        }

        protected override void AddFilterItem()
        {
            ExtXPChartManager.ComboBoxItem cbfilterName = _cbFilterInfo.SelectedItem as
                ExtXPChartManager.ComboBoxItem;
            ExtXPChartManager.ComboBoxItem cbcomparison = _cbComparison.SelectedItem as
                ExtXPChartManager.ComboBoxItem;

            eSoftwareInfo softwareInfo = (eSoftwareInfo)cbfilterName.Value;
            eComparison comparison = (eComparison)cbcomparison.Value;
            string valueText = null;

            // Reads whichever control _cbFilterInfo_SelectedIndexChanged made visible for this
            // field.
            if (_enumFieldInfos.ContainsKey(softwareInfo))
            {
                valueText = _cbFilterSearch.Text;
            }
            else
            {
                valueText = _tbSearch.Text;
            }

            AddFilterItem(softwareInfo, comparison, valueText);
        }

        /// <summary>
        /// Shared by the filter bar and the context menu; the field and comparison display names
        /// come from ExtXPEvents.listEventNames.
        /// </summary>
        public void AddFilterItem(eSoftwareInfo softwareInfo, eComparison comparison, string valueText)
        {
            string filterName = ExtXPEvents.listEventNames[softwareInfo];
            string comparisonName = ExtXPEvents.listEventNames[comparison];
            string value = valueText;

            // Example: Type with "Agent" stores value "A" and keeps "Agent" as valueText, while
            // AgentMode or a text field keeps value equal to valueText.
            if (_enumFieldInfos.ContainsKey(softwareInfo) && _enumFieldGetMethods.ContainsKey(_enumFieldInfos[softwareInfo]))
            {
                GetEnumValueDelegate getEnumValue = _enumFieldGetMethods[_enumFieldInfos[softwareInfo]];
                value = getEnumValue(valueText);
            }

            DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring.FilterItem item = new DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring.FilterItem(softwareInfo
                , filterName
                , comparison
                , comparisonName
                , value
                , valueText);

            // Subscribed so the item can be removed from the panel when it is closed.
            item.OnCloseFilter += Item_OnFilterClosed;
            _flFilters.Controls.Add(item);
            _filterItems.Add(item);
            // Called after the item is in both _flFilters and _filterItems, so the refresh sees
            // the new filter.
            UpdatePanel();
        }

        #endregion

        #region Boutons

        private void _cmpLogs_Popup(object sender, EventArgs e)
        {
            // Only a single selected line yields submenus, and the check comes before the old
            // submenus are cleared.
            if (_plLogs.SelectedLines.Count != 1)
            {
                return;
            }
            CleanSubItems(this.miAddInclusion);
            CleanSubItems(this.miAddExclusion);
            SoftwareLog log = _plLogs.SelectedLines[0].Tag as SoftwareLog;
            // Stored because logFilter_Click runs later and reads this log instead of the current
            // selection.
            _SelectedLog = log;

            // Builds one Equal and one Different entry per eSoftwareInfo member, labelled field
            // name, comparison name and this log's value.
            foreach (eSoftwareInfo info in Enum.GetValues(typeof(eSoftwareInfo)))
            {
                MenuItem inclusionMenu = new MenuItem(string.Join(" ",
                    new string[]{
                        ExtXPEvents.listEventNames[info],
                        ExtXPEvents.listEventNames[eComparison.Equal],
                        log.GetValue(info)}),
                    logFilter_Click);

                // The field goes in the submenu Tag, and the comparison comes from the parent
                // item's Tag.
                inclusionMenu.Tag = info;
                this.miAddInclusion.MenuItems.Add(inclusionMenu);

                MenuItem exclusionMenu = new MenuItem(string.Join(" ",
                    new string[]{
                        ExtXPEvents.listEventNames[info],
                        ExtXPEvents.listEventNames[eComparison.Different],
                        log.GetValue(info)}),
                    logFilter_Click);

                exclusionMenu.Tag = info;
                this.miAddExclusion.MenuItems.Add(exclusionMenu);
            }
        }

        private void logFilter_Click(object sender, EventArgs e)
        {
            MenuItem menu = sender as MenuItem;
            // The parent is miAddInclusion or miAddExclusion, whose Tag holds Equal or Different.
            MenuItem parentItem = menu.Parent as MenuItem;
            SoftwareLog selectedLog = _SelectedLog as SoftwareLog;
            eComparison condition = (eComparison)parentItem.Tag;
            eSoftwareInfo info = (eSoftwareInfo)menu.Tag;
            // For Type, the log's value then passes through GetLogSenderValue, so it must be an
            // eLogSender name.
            AddFilterItem(info, condition, selectedLog.GetValue(info));
            // Clears both submenus so the next popup starts from empty lists.
            CleanSubItems(this.miAddInclusion);
            CleanSubItems(this.miAddExclusion);
        }
        #endregion

        #region Composants Windows

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The AddRange order fixes the display order, and each column's Bounds starts where the
        /// previous one ends: Description spans 700 to 1100, so Action starts at 1100 and Log at
        /// 1300 with width 10.
        /// </summary>
        private void InitializeComponent()
        {
            this._colSoftwareTimeStamp = new ListViewColumnEx();
            this._colSoftwareUserName = new ListViewColumnEx();
            this._colSoftwareAction = new ListViewColumnEx();
            this._colSoftwareStatus = new ListViewColumnEx();
            this._colSoftwareType = new ListViewColumnEx();
            this._colSoftwareLog = new ListViewColumnEx();
            this._colSoftwareAgentMode = new ListViewColumnEx();
            this._colSoftwareIP = new ListViewColumnEx();
            this._colSoftwareHostname = new ListViewColumnEx();
            this._colSoftwareAD = new ListViewColumnEx();
            this._colSoftwareDescription = new ListViewColumnEx();
            this._cmpLogs = new ContextMenu();
            this.miAddInclusion = new MenuItem();
            this.miAddExclusion = new MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
            this.SuspendLayout();
            // 
            // _plLogs
            // 
            this._plLogs.Columns.AddRange(new ListViewColumnEx[] {
            this._colSoftwareTimeStamp,
            this._colSoftwareIP,
            this._colSoftwareHostname,
            this._colSoftwareAD,
            this._colSoftwareType,
            this._colSoftwareAgentMode,
            this._colSoftwareUserName,
            this._colSoftwareDescription,
            this._colSoftwareAction,
            this._colSoftwareStatus,
            this._colSoftwareLog});
            this._plLogs.ContextMenuLine = this._cmpLogs;
            this._plLogs.Location = new System.Drawing.Point(0, 103);
            this._plLogs.Size = new System.Drawing.Size(829, 354);
            // 
            // _colSoftwareTimeStamp
            // 
            this._colSoftwareTimeStamp.Bounds = new Rectangle(0, 0, 100, 354);
            // 
            // colSoftwareUserName
            // 
            this._colSoftwareUserName.Bounds = new Rectangle(600, 0, 100, 354);
            // 
            // colSoftwareAction
            // 
            this._colSoftwareAction.Bounds = new Rectangle(1100, 0, 100, 354);
            // 
            // colSoftwareStatus
            // 
            this._colSoftwareStatus.Bounds = new Rectangle(1200, 0, 100, 354);
            // 
            // colSoftwareType
            // 
            this._colSoftwareType.Bounds = new Rectangle(400, 0, 100, 354);
            // 
            // colSoftwareLog
            // 
            this._colSoftwareLog.Bounds = new Rectangle(1300, 0, 10, 354);
            // 
            // colSoftwareAgentMode
            // 
            this._colSoftwareAgentMode.Bounds = new Rectangle(500, 0, 100, 354);
            // 
            // colSoftwareIP
            // 
            this._colSoftwareIP.Bounds = new Rectangle(100, 0, 100, 354);
            // 
            // colSoftwareHostname
            // 
            this._colSoftwareHostname.Bounds = new Rectangle(200, 0, 100, 354);
            // 
            // colSoftwareAD
            // 
            this._colSoftwareAD.Bounds = new Rectangle(300, 0, 100, 354);
            // 
            // colSoftwareDescription
            // 
            this._colSoftwareDescription.Bounds = new Rectangle(700, 0, 400, 354);
            // 
            // _cmpLogs
            // 
            this._cmpLogs.MenuItems.AddRange(new MenuItem[] {
            this.miAddInclusion,
            this.miAddExclusion});
            this._cmpLogs.Popup += new System.EventHandler(this._cmpLogs_Popup);
            // 
            // miAddInclusion
            // 
            this.miAddInclusion.Index = 0;
            this.miAddInclusion.Text = "AddFilter";
            // 
            // miAddExclusion
            // 
            this.miAddExclusion.Index = 1;
            this.miAddExclusion.Text = "AddExclusion";
            // 
            // ExtXPMonitoringSoftwarePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ExtXPMonitoringSoftwarePanel";
            ((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
    #endregion
}
