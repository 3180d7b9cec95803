/*
 * Shows system log entries in a list view with eleven columns and lets the user narrow them with
 * filters. The constructor builds the designer controls first, then DalsavioLoadComponent sets
 * column captions, sort keys and which info fields take a value from a fixed list instead of free
 * text. Filters come either from the filter combo boxes through AddFilterItem() or from the row
 * context menu, whose popup builds sub-items from the selected log and whose click handler takes
 * the comparison from the parent item's Tag. Both paths end in AddFilterItem(eSystemInfo, ...),
 * which adds a FilterItem control and refreshes the panel, and ComputeFilter later joins all
 * filter items into the string stored in _filter.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using DalsaVio._Controls;
using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex._Types;
using System.Collections.Generic;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex.Reporting;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    internal class ExtXPMonitoringSystemPanel : ExtXPMonitoringPanel
    {
        private DalsaVio._Controls.ListViewColumnEx _colSystemDestination;
        private DalsaVio._Controls.ListViewColumnEx _colSystemTimeStamp;
        private DalsaVio._Controls.ListViewColumnEx _colSystemIP;
        private DalsaVio._Controls.ListViewColumnEx _colSystemHostname;
        private DalsaVio._Controls.ListViewColumnEx _colSystemAD;
        private DalsaVio._Controls.ListViewColumnEx _colSystemLogMode;
        private DalsaVio._Controls.ListViewColumnEx _colSystemAction;
        private DalsaVio._Controls.ListViewColumnEx _colSystemStatus;
        private DalsaVio._Controls.ListViewColumnEx _colSystemSource;
        private DalsaVio._Controls.ListViewColumnEx _colSystemDescription;
        private DalsaVio._Controls.ListViewColumnEx _colSystemUserName;
        private System.Windows.Forms.ContextMenu _cmpLogs;
        private System.Windows.Forms.MenuItem miAddInclusion;
        private System.Windows.Forms.MenuItem miAddExclusion;

        /// <summary>
        /// Info names, stored as enum ToString() text, that are left out of both the filter-info
        /// combo box and the context menu; DalsavioLoadComponent adds Timestamp and Description.
        /// </summary>
        private List<string> _excludedInfos = new List<string>();
        /// <summary>
        /// Info fields whose filter value is picked from an enum's members; a key here makes the
        /// search combo box replace the text box and lets AddFilterItem convert the chosen text
        /// through _enumFieldGetMethods.
        /// </summary>
        private Dictionary<eSystemInfo, Type> _enumFieldInfos = new Dictionary<eSystemInfo, Type>();
        /// <summary>
        /// Info fields whose filter value is picked from a fixed collection; DalsavioLoadComponent
        /// registers Action with the keys of listSystemActions.
        /// </summary>
        private Dictionary<eSystemInfo, IEnumerable> _listFieldInfos = new Dictionary<eSystemInfo, IEnumerable>();

        /// <summary>
        /// InitializeComponent must run before DalsavioLoadComponent, which reads AbsoluteIndex and
        /// sets Text on the columns and menu items created there.
        /// </summary>
        public ExtXPMonitoringSystemPanel(CommandPanel.MonitoringController controler) :
            base(controler)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Load components.
            DalsavioLoadComponent();
        }
        /// <summary>
        /// Maps each sortable column's AbsoluteIndex to a bracketed sort name; UserName and
        /// Description get no entry. The dictionary is rebuilt on each call, so calling it twice
        /// does not hit duplicate keys.
        /// </summary>
        protected void InitSortColumnNames()
        {
            _sortColumnNames = new Dictionary<int, string>();
            _sortColumnNames.Add(_colSystemTimeStamp.AbsoluteIndex, "[ltimestamp]");
            _sortColumnNames.Add(_colSystemIP.AbsoluteIndex, "[IP]");
            _sortColumnNames.Add(_colSystemHostname.AbsoluteIndex, "[HostName]");
            _sortColumnNames.Add(_colSystemAD.AbsoluteIndex, "[LDAP]");
            _sortColumnNames.Add(_colSystemLogMode.AbsoluteIndex, "[cnx_state]");
            _sortColumnNames.Add(_colSystemAction.AbsoluteIndex, "[action]");
            _sortColumnNames.Add(_colSystemStatus.AbsoluteIndex, "[status]");
            _sortColumnNames.Add(_colSystemSource.AbsoluteIndex, "[source]");
            _sortColumnNames.Add(_colSystemDestination.AbsoluteIndex, "[dest]");
        }

        protected void DalsavioLoadComponent()
        {
            InitSortColumnNames();

            _colSystemTimeStamp.Text = DalsaVio._Localization.Messages.GetString("__g_column_date__");
            _colSystemDescription.Text = DalsaVio._Localization.Messages.GetString("__g_column_description__");

            _colSystemAction.Text = ExtXPEvents.listEventNames[eSystemInfo.Action];
            _colSystemStatus.Text = ExtXPEvents.listEventNames[eSystemInfo.Status];
            _colSystemSource.Text = ExtXPEvents.listEventNames[eSystemInfo.Source];
            _colSystemDestination.Text = ExtXPEvents.listEventNames[eSystemInfo.Destination];
            _colSystemUserName.Text = ExtXPEvents.listEventNames[eSystemInfo.UserName];
            _colSystemLogMode.Text = ExtXPEvents.listEventNames[eSystemInfo.LogMode];
            _colSystemHostname.Text = ExtXPEvents.listEventNames[eSystemInfo.Hostname];
            _colSystemIP.Text = ExtXPEvents.listEventNames[eSystemInfo.IP];
            _colSystemAD.Text = ExtXPEvents.listEventNames[eSystemInfo.AD];

            miAddInclusion.Text = DalsaVio._Localization.Messages.GetString("__g_mi_Add_inclusion_filter__");
            miAddExclusion.Text = DalsaVio._Localization.Messages.GetString("__g_mi_Add_exclusion_filter__");

            // logFilter_Click reads these Tags from the clicked sub-item's parent, so they decide
            // which comparison a context-menu filter uses.
            miAddInclusion.Tag = eComparison.Equal;
            miAddExclusion.Tag = eComparison.Different;

            // The AD column is still filled and keeps its sort entry; it is only hidden.
            _colSystemAD.Visible = false;

            _excludedInfos.Add(eSystemInfo.Timestamp.ToString());
            _excludedInfos.Add(eSystemInfo.Description.ToString());

            _enumFieldInfos.Add(eSystemInfo.LogMode, typeof(eAgentMode));
            _listFieldInfos.Add(eSystemInfo.Action, ExtXPEvents.listSystemActions.Keys);
            // Must follow the two adds above, because the combo box lists every eSystemInfo member
            // not in _excludedInfos.
            FillComboBox(_cbFilterInfo, typeof(eSystemInfo), _excludedInfos);
        }

        protected override void CreateLine(Log log)
        {
            SystemLog l = log as SystemLog;
            ListViewLineEx line = new ListViewLineEx(8, ((ListViewEx)_plLogs).Lines, l);
            // The colour lookup key joins Action and Status with '@': Action A and Status B give
            // "A@B".
            string actionStatus = string.Format("{0}@{1}", l.Action, l.Status);

            Color color = ExtXPEvents.GetSystemEventColor(actionStatus);
            // Each channel moves halfway toward white: R=0 becomes 127, R=200 becomes 227 (integer
            // division), so rows keep a lighter tint of the event colour.
            System.Drawing.Color newColor = System.Drawing.Color.FromArgb((color.R + 255) / 2, (color.G + 255) / 2, (color.B + 255) / 2);
            line.BackGroundBrush = new SolidBrush(newColor);

            // Item order follows the column order given to _plLogs in InitializeComponent, from
            // Date to Destination.
            line.Items.AddRange(new ListViewItemEx[] {
				new ListViewItemEx("Date", eItemInfo.None),
				new ListViewItemEx("IP", eItemInfo.None),
				new ListViewItemEx("Hostname", eItemInfo.None),
				new ListViewItemEx("AD", eItemInfo.None),
				new ListViewItemEx("UserName", eItemInfo.None),
				new ListViewItemEx("LogMode", eItemInfo.None),
				new ListViewItemEx("Description", eItemInfo.None),
				new ListViewItemEx("Action", eItemInfo.None),
				new ListViewItemEx("Status", eItemInfo.None),
				new ListViewItemEx("Source", eItemInfo.None),
				new ListViewItemEx("Destination", eItemInfo.None)
			});
        }

        /// <summary>
        /// Swaps the free-text box for the search combo box when the chosen field has a fixed value
        /// set, then clears and refills that combo box. For other fields _btnAdd is left as it was.
        /// </summary>
        protected override void _cbFilterInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            ExtXPChartManager.ComboBoxItem item = (ExtXPChartManager.ComboBoxItem)_cbFilterInfo.SelectedItem;
            eSystemInfo systemInfo = (eSystemInfo)item.Value;

            // Counts list-backed fields such as Action as well as enum-typed ones.
            bool isEnum = _enumFieldInfos.ContainsKey(systemInfo) || _listFieldInfos.ContainsKey(systemInfo);

            _tbSearch.Visible = !isEnum;
            _cbFilterSearch.Visible = isEnum;

            if (isEnum)
            {
                _btnAdd.Enabled = true;
                _cbFilterSearch.Items.Clear();

                // The enum map is checked first, so a field present in both maps gets the enum
                // members.
                if (_enumFieldInfos.ContainsKey(systemInfo))
                    FillComboBox(_cbFilterSearch, _enumFieldInfos[systemInfo]);
                else
                    if (_listFieldInfos.ContainsKey(systemInfo))
                        FillComboBox(_cbFilterSearch, _listFieldInfos[systemInfo]);
            }
        }

        /// <summary>
        /// Joins each filter item's ToFilterString(false) with one connector. Three items under OR
        /// give "f1 OR f2 OR f3". An empty _filterItems list leaves _filter as an empty string.
        /// </summary>
        protected override void ComputeFilter()
        {
            StringBuilder sb = new StringBuilder();
            for(int i=0;i< _filterItems.Count; i++)
            {
                Monitoring.FilterItem item = _filterItems[i];
                SystemFilterTest filter = new SystemFilterTest();
                filter.Info = item.SystemInfo;
                filter.Name = item.Value;
                filter.Comparison = item.Comparison;

                if (i > 0)
                {
                    string mode = "AND";
                    // Any condition other than OR falls back to AND.
                    if (_condition == eCondition.OR) mode = "OR";
                    sb.AppendFormat(" {0} {1}", mode, filter.ToFilterString(false));
                }
                else
                    sb.Append(filter.ToFilterString(false));
            }
            _filter = sb.ToString();
        }

        protected override void AddFilterItem()
        {
            ExtXPChartManager.ComboBoxItem info = (ExtXPChartManager.ComboBoxItem)_cbFilterInfo.SelectedItem;
            ExtXPChartManager.ComboBoxItem comparison = (ExtXPChartManager.ComboBoxItem)_cbComparison.SelectedItem;

            eSystemInfo systemInfo = (eSystemInfo)info.Value;
            eComparison _comparison = (eComparison)comparison.Value;

            // if enum field / filter value replaced by the search value
            string _valueText = null;
            // Uses the same test as _cbFilterInfo_SelectedIndexChanged, so the value is read from
            // whichever control that handler made visible.
            if (_enumFieldInfos.ContainsKey(systemInfo) || _listFieldInfos.ContainsKey(systemInfo))
                _valueText = _cbFilterSearch.Text;
            else
                _valueText = _tbSearch.Text;

            AddFilterItem(systemInfo, _comparison, _valueText);
        }

        /// <summary>
        /// For enum-backed fields that have a registered getter, the shown text is converted to the
        /// filter value; otherwise the raw text is used. The FilterItem keeps both the converted
        /// value and the original text.
        /// </summary>
        public void AddFilterItem(eSystemInfo systemInfo, eComparison comparison, string valueText)
        {
            string _info = ExtXPEvents.listEventNames[systemInfo];
            string _comparisonText = ExtXPEvents.listEventNames[comparison];
            string _value = valueText;

            if (_enumFieldInfos.ContainsKey(systemInfo))
                if (_enumFieldGetMethods.ContainsKey(_enumFieldInfos[systemInfo]))
                {
                    GetEnumValueDelegate _getMethod = _enumFieldGetMethods[_enumFieldInfos[systemInfo]];
                    _value = _getMethod(valueText);
                }

            Monitoring.FilterItem fi = new Monitoring.FilterItem(systemInfo, _info, comparison,
                _comparisonText, _value, valueText);
            // The control is added to _flFilters for display and to _filterItems, which
            // ComputeFilter walks.
            fi.OnCloseFilter += new Action<Monitoring.FilterItem>(Item_OnFilterClosed);
            _flFilters.Controls.Add(fi);
            _filterItems.Add(fi);

            // fill the grid/filter panel with the current filter values
            UpdatePanel();
        }

        /// <summary>
        /// Rebuilds the inclusion and exclusion sub-menus only when exactly one line is selected;
        /// otherwise it returns without touching them.
        /// </summary>
        private void _cmpLogs_Popup(object sender, EventArgs e)
        {
            if (((ListViewEx)_plLogs).SelectedLines.Count != 1) return;

            // Clears the previous popup's sub-items so entries do not pile up across openings.
            CleanSubItems(miAddInclusion);
            CleanSubItems(miAddExclusion);

            SystemLog log = ((ListViewEx)_plLogs).SelectedLines[0].Tag as SystemLog;
            // Stored because logFilter_Click runs later and reads the log from this field, not
            // from the selection.
            _SelectedLog = log;

            // fill the menu with the log fields
            foreach (eSystemInfo info in Enum.GetValues(typeof(eSystemInfo)))
            {
                // Timestamp and Description get no menu entries, matching the filter-info combo
                // box.
                if (_excludedInfos.Contains(info.ToString())) continue;

                //menu item inclusion
                MenuItem item = new MenuItem(string.Format("{0} {1} {2}", ExtXPEvents.listEventNames[info], ExtXPEvents.listEventNames[eComparison.Equal], log.GetValue(info)), new EventHandler(logFilter_Click));
                // The sub-item carries only the info field; the comparison comes from the parent
                // menu item's Tag.
                item.Tag = info;
                miAddInclusion.MenuItems.Add(item);

                //menu item exclusion
                MenuItem itemEx = new MenuItem(string.Format("{0} {1} {2}", ExtXPEvents.listEventNames[info], ExtXPEvents.listEventNames[eComparison.Different], log.GetValue(info)), new EventHandler(logFilter_Click));
                itemEx.Tag = info;
                miAddExclusion.MenuItems.Add(itemEx);
            }
        }

        private void logFilter_Click(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            MenuItem parent = (MenuItem)item.Parent;
            SystemLog log = _SelectedLog as SystemLog;

            // The comparison comes from the parent menu's Tag, set in DalsavioLoadComponent: Equal
            // under the inclusion menu, Different under the exclusion menu. A sub-item added
            // anywhere else would fail this cast.
            eComparison _comparison = (eComparison)parent.Tag;
            eSystemInfo info = (eSystemInfo)item.Tag;
            // The log's value for the field is passed as the value text, so it is both filtered on
            // and shown.
            AddFilterItem(info, _comparison, log.GetValue(info));

            //clean menus
            CleanSubItems(miAddInclusion);
            CleanSubItems(miAddExclusion);
        }

        /// <summary>
        /// Clean resources used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // ao is released only on explicit disposal; base.Dispose always runs afterwards.
            if (disposing && (ao != null))
            {
                ao.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._colSystemDestination = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemSource = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemLogMode = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemStatus = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemAction = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemHostname = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemIP = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemAD = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemDescription = new DalsaVio._Controls.ListViewColumnEx();
            this._colSystemUserName = new DalsaVio._Controls.ListViewColumnEx();
            this._cmpLogs = new System.Windows.Forms.ContextMenu();
            this.miAddInclusion = new System.Windows.Forms.MenuItem();
            this.miAddExclusion = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
            this.SuspendLayout();
            // 
            // _plLogs
            // 
            ((DalsaVio._Controls.ListViewEx)this._plLogs).Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this._colSystemTimeStamp,
            this._colSystemIP,
            this._colSystemHostname,
            this._colSystemAD,
            this._colSystemUserName,
            this._colSystemLogMode,
            this._colSystemDescription,
            this._colSystemAction,
            this._colSystemStatus,
            this._colSystemSource,
            this._colSystemDestination});
            ((DalsaVio._Controls.ListViewEx)this._plLogs).ContextMenuLine = this._cmpLogs;
            this._plLogs.Location = new System.Drawing.Point(0, 103);
            this._plLogs.Size = new System.Drawing.Size(829, 354);
            // 
            // _colSystemDestination
            // 
            this._colSystemDestination.Bounds = new System.Drawing.Rectangle(1200, 0, 10, 354);
            // 
            // _colSystemSource
            // 
            this._colSystemSource.Bounds = new System.Drawing.Rectangle(1100, 0, 100, 354);
            // 
            // _colSystemLogMode
            // 
            this._colSystemLogMode.Bounds = new System.Drawing.Rectangle(500, 0, 100, 354);
            // 
            // _colSystemStatus
            // 
            this._colSystemStatus.Bounds = new System.Drawing.Rectangle(1000, 0, 100, 354);
            // 
            // _colSystemTimeStamp
            // 
            this._colSystemTimeStamp.Bounds = new System.Drawing.Rectangle(0, 0, 100, 354);
            // 
            // _colSystemAction
            // 
            this._colSystemAction.Bounds = new System.Drawing.Rectangle(900, 0, 100, 354);
            // 
            // _colSystemHostname
            // 
            this._colSystemHostname.Bounds = new System.Drawing.Rectangle(200, 0, 100, 354);
            // 
            // _colSystemIP
            // 
            this._colSystemIP.Bounds = new System.Drawing.Rectangle(100, 0, 100, 354);
            // 
            // _colSystemAD
            // 
            this._colSystemAD.Bounds = new System.Drawing.Rectangle(300, 0, 100, 354);
            // 
            // _colSystemDescription
            // 
            this._colSystemDescription.Bounds = new System.Drawing.Rectangle(600, 0, 300, 354);
            // 
            // _colSystemUserName
            // 
            this._colSystemUserName.Bounds = new System.Drawing.Rectangle(400, 0, 100, 354);
            // 
            // _cmpLogs
            // 
            this._cmpLogs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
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
            // ExtXPMonitoringSystemPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ExtXPMonitoringSystemPanel";
            ((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
