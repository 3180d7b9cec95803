/*
 * A WinForms panel that shows logs from a LogRequests source for a chosen time span, with
 * filtering, paging, sorting, automatic refresh and export. UpdatePanel is the central step: it
 * turns the root filter tree into a string, copies the picker's dates into _MonitoringParameters
 * and asks for a count. The request then calls CountReceived, which rebuilds the page list and
 * asks for one page, or for every alert in real-time mode. AlertsReceived then fills the list
 * through CreateLine. Basic filters (a row of FilterItem controls) and the advanced filter panel
 * both edit the same _RootFilterOperator. Both _MonitoringParameters and _RootFilterOperator are
 * changed in place by most handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters;
using FilterItem = DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters.FilterItem;
using Colors = DalsaVio._Controls.Drawing.Colors;
using ComboBoxItem = DalsaVio.VelraBex.Reporting.ExtXPChartManager.ComboBoxItem;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Monitoring;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.WpfUI.Controls;
using WinFormsToolTip = System.Windows.Forms.ToolTip;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
	/// <summary>
	/// The virtual hooks GetInfoType, GetMonitoringParameter, CreateFilterTest and CreateLine do
	/// nothing or return null here, so everything that uses them depends on a derived panel's
	/// overrides.
	/// </summary>
	public class LogMonitoringPanel : SkyUserControl
	{
		/**************************************************************/
		#region Fields

		protected string _filter = String.Empty;
		/// <summary>
		/// The filter string actually sent with count, page, all-alerts and export requests.
		/// UpdatePanel sets it to _filter when the filter checkbox is checked and to empty
		/// otherwise, so every request in one refresh uses the same filter.
		/// </summary>
		private string _realFilter = String.Empty;
		/// <summary>
		/// Stays -1 until the first count arrives; CountReceived overwrites it, and it drives page
		/// computation and the "Logs : a-b/n" label.
		/// </summary>
		private int _totalLogCount = -1;

		/// <summary>
		/// Toggled by the automatic refresh button. When set, paging is disabled and CountReceived
		/// asks for every alert instead of one page.
		/// </summary>
		private bool _RealtimeEnabled;
		/// <summary>
		/// Sort direction passed with every request; _plLogs_ColumnClick changes it, but it only
		/// takes effect on the next UpdatePanel.
		/// </summary>
		private bool _sortOrderAsc;

		/// <summary>
		/// Key into _sortColumnNames; the matching name is sent as the sort column of each request.
		/// </summary>
		private int _sortColumnIndex;

		/// <summary>
		/// Page index selected when the page list is rebuilt; LoadComboPage clamps it to
		/// 0..PageCount-1 before use.
		/// </summary>
		private int _nbPages = -1;
		/// <summary>
		/// Description splitter position remembered on collapse so a second double-click restores
		/// it; 0 until the first collapse.
		/// </summary>
		private int _splitPosition;

		protected delegate string GetEnumValueDelegate(string enumValue);

		/// <summary>
		/// Comes from GetMonitoringParameter during construction. Holds the time range, page size,
		/// refresh interval, filter mode and root filter, and the panel edits it directly.
		/// </summary>
		protected MonitoringParameters _MonitoringParameters;

		/// <summary>
		/// Enum names of log fields that get no "add inclusion/exclusion" entry in the log context
		/// menu.
		/// </summary>
		protected List<string> _excludedInfos = new List<string>();

		/// <summary>
		/// Maps a visible column index to the sort name used in requests; columns without an entry
		/// cannot be sorted by clicking.
		/// </summary>
		protected Dictionary<int, string> _sortColumnNames;
		/// <summary>
		/// Log fields whose filter value is picked from an enum combo instead of typed. The value
		/// is the enum type used to fill _cbFilterSearch.
		/// </summary>
		protected Dictionary<Enum, Type> _enumFieldInfos = new Dictionary<Enum, Type>();

		/// <summary>
		/// FilterItem controls shown in basic mode; each wraps one FilterTest that is a direct
		/// child of _RootFilterOperator, and removal keeps both in step.
		/// </summary>
		protected List<FilterItem> _filterItems = new List<FilterItem>();

		/// <summary>
		/// Root filter: the main filters you see when you open filter editor. Depending on mode, it changes.
		/// </summary>
		protected IFFilter _RootFilterOperator = new IFFilter();

		/// <summary>
		/// Source of counts, pages and exports. UpdatePanel stops right after refreshing the filter
		/// controls while this is null.
		/// </summary>
		protected LogRequests _LogRequest;

		/// <summary>
		/// Log under the context menu, captured on popup so logFilter_Click can read the raw field
		/// value after the menu closes.
		/// </summary>
		protected Log _SelectedLog;

		#endregion Fields

		/**************************************************************/
		#region PublicProperties

		public virtual Type GetInfoType
		{
			// Derived panels return the enum type listing a log's fields here; _cmpLogs_Popup
			// passes it to Enum.GetValues to build the filter submenus.
			get
			{
				return null;
			}
		}

		#endregion PublicProperties

		/**************************************************************/
		#region Constructors

		public LogMonitoringPanel()
		{
			// Controls must exist before DalsavioLoadComponent styles them. That method calls the
			// virtual GetMonitoringParameter, so a derived override runs before the derived
			// constructor body does.
			InitializeComponent();
			DalsavioLoadComponent();

            // Showing or hiding the picker panel syncs dates in or out; tbtTimezone opens that
            // panel as its drop-down.
            logTimespanPickerPanel.VisibleChanged += logTimespanPickerPanel_VisibleChanged;
		    tbtTimezone.ContextMenuPanel = logTimespanPickerPanel;
		}

		#endregion Constructors

		/**************************************************************/
		#region Initialization & LifeCycle Management

		//Sets colors and texts of all components
		private void DalsavioLoadComponent()
		{
			// Visual style only; the texts below come from localized resources.
			toolbarTimezone.BackColor = Colors.Control;
			toolbarTimezone.Font = Fonts.BigBoldItalic;

			labelDescriptionTitle.Font = Fonts.MediumBold;

		    logTimespanPickerPanel.Visible = false;

			_btnRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
			_btnRealTime.Text = Messages.GetString("__g_tbutton_autorefresh__");
			_btnAdvancedFilter.Text = Messages.GetString("__g_advanced_filters__");
			_btnExport.Text = Messages.GetString("__g_tbutton_export__");

			_chbFilter.Text = Messages.GetString("__g_groupbox_logpanel3__");
			labelDescriptionTitle.Text = Messages.GetString("__g_column_description__");
			_btnAdd.Text = Messages.GetString("__g_button_add__");

			/******/

			miAddInclusion.Tag = EComparison.EQUALS;
			miAddExclusion.Tag = EComparison.NOT_EQUALS;

			miAddInclusion.Text = Messages.GetString("__g_mi_Add_inclusion_filter__");
			miAddExclusion.Text = Messages.GetString("__g_mi_Add_exclusion_filter__");
			miCopy.Text = Messages.GetString("__g_m_copycell__");
			miGotoRule.Text = Messages.GetString("__g_m_gotorule__");

			loadingAnimation.Message = Messages.GetString("__g_logs_loading_page__");

			// Every step after this needs the parameters, so a panel whose GetMonitoringParameter
			// returns null keeps its designer defaults and gets no filters, timezone or timer
			// setup.
			_MonitoringParameters = GetMonitoringParameter();
			if (_MonitoringParameters == null)
			{
				return;
			}
			_btnAdvancedFilter.Checked = _MonitoringParameters.EnableAdvancedFilters == EEnableState.Enabled;

			// Both editors share this one filter object, so edits made in the advanced panel reach
			// ToFilterString without copying.
			_RootFilterOperator = _MonitoringParameters.Filter;
			_AdvancedLogFilterPanel.RootFilter = _RootFilterOperator;

			_btnCondition.Text = Messages.GetString("__btn_or__");
			_btnCondition.Text = Messages.GetString("__btn_and__");
			

			// InitFilters has to run before SetFilterEditor because it syncs the AND/OR button to
			// the root filter first.
			InitFilters();
			InitTimezone();
			SetFilterEditor();
			// The interval is configured in seconds and Timer works in milliseconds: 30 becomes
			// 30000. Timer.Interval rejects values below 1, so the configured interval must be at
			// least 1.
			_alertTimer.Interval = _MonitoringParameters.AlertMonitoringInterval * 1000;
			// The designer creates _alertTimer enabled; this stops it until real-time mode is
			// switched on.
			SetRealTime(false);
		    // Button bounds are recomputed first so the placeholder's Bounds are current. The page
		    // combo is then laid over it, e.g. toolbar at 0 and placeholder at 58 wide 83 gives a
		    // combo at x 58, width 83.
		    tbComboBoxPlaceHolder.Parent.UpdateButtonsBounds();
			comboBoxPages.Left = tbComboBoxPlaceHolder.Parent.Left + tbComboBoxPlaceHolder.Bounds.Left;
			comboBoxPages.Width = tbComboBoxPlaceHolder.Bounds.Width;
		}

		//Inits all filters
		private void InitFilters()
		{
			// The null exclusion list puts every EComparison value in the comparison combo.
			FillComboBox(_cbComparison, typeof(EComparison), null);

			SetCondition(_RootFilterOperator.FilterType);
		}

		//Inits timezone combobox
		private void InitTimezone()
		{
			// Builds the "(UTC±hh:mm) name" label from the standard offset. GetUtcOffset includes
			// daylight saving, so the DST delta is subtracted while DST is active. Example: an
			// offset of +2h in summer with a 1h delta gives +1h, "(UTC+01:00) ...".
			TimeZone localTimeZone = TimeZone.CurrentTimeZone;
			DateTime currentTime = DateTime.Now;

			TimeSpan utcOffset = localTimeZone.GetDaylightChanges(currentTime.Year).Delta;
			TimeSpan delta = localTimeZone.GetUtcOffset(currentTime);

			if (localTimeZone.IsDaylightSavingTime(currentTime))
			{
				delta -= utcOffset;
			}

			// The sign comes from whole hours only, so any offset under one hour takes the "(UTC)"
			// branch. A negative hour count already formats with its minus sign, which is why only
			// "+" is added.
			var sign = Math.Sign(delta.Hours);
			if (sign != 0)
			{
				_MonitoringParameters.UtcTimeZone = string.Format("(UTC{0}{1:00}:{2:00}) {3}", sign > 0 ? "+" : "", delta.Hours, delta.Minutes, localTimeZone.DaylightName);
			}
			else
			{
				_MonitoringParameters.UtcTimeZone = string.Format("(UTC) {0}", localTimeZone.DaylightName);
			}

			// Loads the saved range into the picker; RefreshTimeSpan then recomputes its dates
			// from the selected span.
			logTimespanPicker.StartDate = _MonitoringParameters.StartTime.Time;
			logTimespanPicker.EndDate = _MonitoringParameters.EndTime.Time;
			logTimespanPicker.DalsaVioTimeSpan = _MonitoringParameters.TimeSpan;
			logTimespanPicker.RefreshTimeSpan();
		}

		//Sets the condition between filters
		private void SetCondition(ECondition condition)
		{
			
			// Only AND and OR are handled; any other condition leaves the filter type, text and
			// tooltips unchanged. The other tooltip is cleared so the button shows just one.
			switch (condition)
			{
				case ECondition.IF_AND:
					_RootFilterOperator.FilterType = ECondition.IF_AND;
					_btnCondition.Text = Messages.GetString("__btn_and__");
					_ttOr.RemoveAll();
					_ttAnd.SetToolTip(_btnCondition, Messages.GetString("__tool_tip_and__"));
					break;

				case ECondition.IF_OR:
					_RootFilterOperator.FilterType = ECondition.IF_OR;
					_btnCondition.Text = Messages.GetString("__btn_or__");
					_ttAnd.RemoveAll();
					_ttOr.SetToolTip(_btnCondition, Messages.GetString("__tool_tip_or__"));
					break;
			}
		}

		//Sets real time checkbox
		private void SetRealTime(bool isRealTime)
		{
			// In real-time mode the picker offers only relative spans, and its state is copied
			// into the parameters before the timer starts; each tick then calls UpdatePanel.
			_alertTimer.Interval = _MonitoringParameters.AlertMonitoringInterval * 1000;
			if (isRealTime)
			{
				logTimespanPicker.HideAbsolutes = true; // We need only relative timespans in automatic refresh mode

				_MonitoringParameters.TimeSpan = logTimespanPicker.DalsaVioTimeSpan;
				_MonitoringParameters.StartTime.Time = logTimespanPicker.StartDate;
				_MonitoringParameters.EndTime.Time = logTimespanPicker.EndDate;
				_alertTimer.Start();
			}
			else
			{
				logTimespanPicker.HideAbsolutes = false;
				_alertTimer.Stop();
			}
		}

		//Update filter components state when we uncheck/check filter checkbox
		private void UpdateFilterState()
		{
			// The checkbox itself stays enabled so filtering can be switched back on. Add is
			// enabled only with typed text or when the enum value combo is shown. FilterItem
			// controls also live in _flFilters, so they are disabled along with the inputs.
			bool isChecked = _chbFilter.Checked;

			foreach (Control control in _flFilters.Controls)
			{
				if (isChecked && control == _btnAdd)
				{
					control.Enabled = !string.IsNullOrWhiteSpace(_tbSearch.Text) || _cbFilterSearch.Visible;
				}
				else if (control != _chbFilter)
				{
					control.Enabled = isChecked;
				}
			}
		}

		//Updates pages depending on required time span
		private void LoadComboPage()
		{
			// Real-time mode loads everything at once, so the page list is emptied and the
			// navigation buttons are disabled.
			if (_RealtimeEnabled) // No page in Realtime mode
			{
				comboBoxPages.Enabled = false;
				comboBoxPages.Items.Clear();
				_btnPreviousPage.Enabled = false;
				_btnNextPage.Enabled = false;
				return;
			}

			// Ceiling division: 45 logs at 20 per page gives 2 pages with remainder 5, so 3 pages.
			// AlertsPerPage must not be 0 or the division throws.
			var AlertsPerPage = _MonitoringParameters.AlertsPerPage;
			var PageCount = _totalLogCount / AlertsPerPage;
			if (_totalLogCount % _MonitoringParameters.AlertsPerPage != 0)
			{
				PageCount++;
			}

			// Keeps the remembered page in range: with 3 pages and _nbPages 5 it becomes 2. With 0
			// pages Min gives -1 and Max raises it to 0.
			_nbPages = Math.Max(0, Math.Min(_nbPages, PageCount - 1));

			// The page list is rebuilt only when the page count changes, so the user's current
			// page survives ordinary refreshes.
			if (PageCount != comboBoxPages.Items.Count)
			{
				comboBoxPages.BeginUpdate();
				comboBoxPages.Items.Clear();
				for (var i = 1; i <= PageCount; i++)
				{
					comboBoxPages.Items.Add(Messages.FormatString("__page__", i));
				}

			    if (comboBoxPages.Items.Count > 0)
			    {
                    // The handler is detached while selecting, because it would call UpdatePanel
                    // and start another count request from inside this count callback.
                    comboBoxPages.SelectedIndexChanged -= _cbPages_SelectedIndexChanged;
			        comboBoxPages.SelectedIndex = _nbPages;
                    comboBoxPages.SelectedIndexChanged += _cbPages_SelectedIndexChanged;
			    }

			    comboBoxPages.EndUpdate();
			}

			comboBoxPages.Enabled = true;
			// Next and previous are enabled from the combo's actual selection, not from _nbPages.
			_btnNextPage.Enabled = (comboBoxPages.SelectedIndex < comboBoxPages.Items.Count - 1);
			_btnPreviousPage.Enabled = (comboBoxPages.SelectedIndex > 0);
		}

		//Export request function
		private void ExportAlerts(IWin32Window sender, string filename)
		{
			// Runs inside the wait dialog with the chosen file name, reusing the current range,
			// total count, filter and sort.
			_LogRequest.ExportAlerts(filename, _MonitoringParameters.StartTime.Time, _MonitoringParameters.EndTime.Time, _totalLogCount, _realFilter, _sortColumnNames[_sortColumnIndex], _sortOrderAsc, AlertsReceived, CountReceived);
		}

		//Copy current cell to clipboard
		private void CopyCurrentCell()
		{
			// Copies only with exactly one selected line and a selected cell. The displayed cell
			// is mapped to its absolute column index, which indexes the line's Items. Null or
			// empty values leave the clipboard unchanged.
			int columnIndex = -1;
			if (_plLogs.SelectedLines.Count == 1 && _plLogs.SelectedCell >= 0)
			{
				columnIndex = _plLogs.Columns.GetColumn(_plLogs.SelectedCell).AbsoluteIndex;
				if (columnIndex >= 0 && _plLogs.SelectedLines[0].Items[columnIndex] != null && !String.IsNullOrEmpty(_plLogs.SelectedLines[0].Items[columnIndex].ToString()))
				{
					Clipboard.SetText(_plLogs.SelectedLines[0].Items[columnIndex].ToString());
				}
			}
		}

		//Gets the filter on which we want to add filter statement
		private IFFilter GetSelectedParentFilter()
		{
			// Basic mode always adds to the root. Advanced mode adds to the group chosen in the
			// advanced panel, which can be null, so callers check it.
			if (_MonitoringParameters.EnableAdvancedFilters == EEnableState.Disabled)
			{
				return _RootFilterOperator; // In basic mode, we manage our filters
			}

			return _AdvancedLogFilterPanel.GetSelectedParentFilter(); // In advanced mode, we let the user select one in combobox
		}

		//Fill simple filter list with root filters statement
		private void PopulateSimpleFilters()
		{
			// Removes all filters
			while (_filterItems.Count > 0)
			{
				// Each control is removed from the head, taken out of the flow panel and disposed,
				// so the list and the panel empty together.
				var filterToRemove = _filterItems[0];
				_filterItems.Remove(filterToRemove);
				_flFilters.Controls.Remove(filterToRemove);
				filterToRemove.Dispose();
			}

			_RootFilterOperator.Expanded = true;
			_RootFilterOperator.State = ELogState.Enabled;

			// We're going to build OR and AND filters to allow more complex combination
			if (_RootFilterOperator.FilterType == ECondition.IF_NOT) // Never used in simple mode
			{
				_RootFilterOperator.FilterType = ECondition.IF_AND;
			}

			// We add all base filters
			for (int i = 0; i < _RootFilterOperator.Items.Count; i++)
			{

				// Only direct FilterTest children can be shown as basic items. Any other child,
				// such as a nested group, is removed from the root. i-- keeps the index right
				// after removal: for [T, G, T] the G is removed at 1, i goes back to 0 and then
				// the second T is read at 1.
				var item = _RootFilterOperator.Items[i] as FilterTest;
				if (item == null)
				{
					_RootFilterOperator.Items.Remove(_RootFilterOperator.Items[i]);
					i--;
				}
				else
				{
					AddSimpleFilterItem(item);
				}
			}
		}

		//Sets filter editor (advanced or basic)
		private void SetFilterEditor()
		{
			// Advanced mode shows the tree panel and its splitter. Basic mode syncs the AND/OR
			// button and rebuilds the FilterItem row from the root.
			if (_MonitoringParameters.EnableAdvancedFilters == EEnableState.Enabled)
			{
				_AdvancedLogFilterPanel.Visible = true;
				_splitterTestLogs.Visible = true;
				_flFilters.Visible = false;
				_AdvancedLogFilterPanel.DisplayAdvancedFilter();
			}
			else
			{
				//Displays simple filters
				_flFilters.Visible = true;
				_AdvancedLogFilterPanel.Visible = false;
				_splitterTestLogs.Visible = false;
				SetCondition(_RootFilterOperator.FilterType);
				PopulateSimpleFilters();
			}
		}

        /// <summary>
        /// The picker is loaded just before it shows and applied just after it hides.
        /// </summary>
        private void logTimespanPickerPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (logTimespanPickerPanel.Visible)
            {
                OnTimestampChooserDisplayed();
            }
            else
            {
                OnTimestampChooserHidden();
            }
        }

        /// <summary>
        /// Invoked just before the control is displayed
        /// Update data before display
        /// </summary>
        private void OnTimestampChooserDisplayed()
        {
            // Reloading from the parameters drops any edits left from a previous opening that were
            // never applied.
            logTimespanPicker.StartDate = _MonitoringParameters.StartTime.Time;
            logTimespanPicker.EndDate = _MonitoringParameters.EndTime.Time;
            logTimespanPicker.DalsaVioTimeSpan = _MonitoringParameters.TimeSpan;

            logTimespanPicker.Focus();
        }

        /// <summary>
        /// Invoked just before the control is hidden
        /// Update data
        /// </summary>
        private void OnTimestampChooserHidden()
        {
            // Only a change of start or end date is applied and triggers a refresh; the span is
            // copied along with the dates.
            if (_MonitoringParameters.StartTime.Time != logTimespanPicker.StartDate
                || logTimespanPicker.EndDate != _MonitoringParameters.EndTime.Time)
            {
                _MonitoringParameters.StartTime.Time = logTimespanPicker.StartDate;
                _MonitoringParameters.EndTime.Time = logTimespanPicker.EndDate;
                _MonitoringParameters.TimeSpan = logTimespanPicker.DalsaVioTimeSpan;
                UpdatePanel();
            }
        }

        #endregion Initialization & LifeCycle Management

		/**************************************************************/
		#region ProtectedMethod

		//Fills a combobox with an IEnumerable
		protected void FillComboBox(ComboBox cbToFill, System.Collections.IEnumerable list)
		{
			// Every element must be a string or the foreach cast throws. The combo stays editable
			// with nothing selected.
			foreach (string item in list)
			{
				var comboBoxItem = new ComboBoxItem();
				comboBoxItem.Text = item;
				comboBoxItem.Value = item;

				cbToFill.Items.Add(comboBoxItem);
			}

			cbToFill.SelectedIndex = -1;
			cbToFill.DropDownStyle = ComboBoxStyle.DropDown;
		}

		//Gets the localized display value of a log enum.
		private string GetEnumLocalizedValue(Enum enumValue)
		{
			// Connection states use the log's display text; every other enum shows its name.
			if (enumValue.GetType() == typeof(ECnxStates))
			{
				return Log.GetAgentModeDisplayValue((ECnxStates) enumValue);
			}

			return enumValue.ToString();
		}

		//Fills a combobox with an enum type
		protected void FillComboBox(ComboBox cbToFill, Type enumType)
		{
			// Each item keeps the enum value, whose name AddFilterItem later uses as the search
			// string. The first value is preselected and the list is not editable.
			foreach (Enum item in Enum.GetValues(enumType))
			{
				var value = GetEnumLocalizedValue(item);

				var comboBoxItem = new ComboBoxItem();
				comboBoxItem.Text = value;
				comboBoxItem.Value = item;
				cbToFill.Items.Add(comboBoxItem);
			}

			cbToFill.SelectedIndex = 0;
			cbToFill.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		//Fills a combobox with an enum type exluding values
		protected void FillComboBox(ComboBox cbToFill, Type enumType, List<string> excludedValues)
		{
			// Values are excluded by matching their enum names. At least one value must remain,
			// since selecting index 0 in an empty combo throws.
			foreach (Enum item in Enum.GetValues(enumType))
			{
				if (excludedValues != null && excludedValues.Contains(item.ToString()))
				{
					continue;
				}
				var comboBoxItem = new ComboBoxItem();
				comboBoxItem.Text = FilterTest.MonitoringLabels(item);
				comboBoxItem.Value = item;
				cbToFill.Items.Add(comboBoxItem);
			}
			cbToFill.SelectedIndex = 0;
		}

		//Main function, update informations when we click on (force) refresh
		protected void UpdatePanel()
		{
			//Make sure we are doing this action in the log panel thread
			if (base.InvokeRequired)
			{
				base.Invoke((ThreadStart)delegate { UpdatePanel(); });
				return;
			}

			// Filter controls are refreshed even when no request source is set yet.
			UpdateFilterState();

			if (_LogRequest == null)
			{
				return;
			}
			
			//Creates filter string
			ComputeFilter();

			// In real-time mode the relative span is recomputed so the range slides to now.
			if (_RealtimeEnabled)
			{
				logTimespanPicker.RefreshTimeSpan();
			}
			else
			{
                //Adding LoadingAnimationPanel
			    if (_plLogs.Width > 0 && _plLogs.Height > 0)
			    {
			        // The current list is drawn into a bitmap and shown as the loading panel's
			        // background, so the old page stays visible under the animation.
			        // AlertsReceived disposes it. A zero-size list is skipped because Bitmap needs
			        // positive dimensions.
			        var bitmap = new Bitmap(_plLogs.Width, _plLogs.Height);
                    _plLogs.DrawToBitmap(bitmap, _plLogs.Bounds);
                    panelLoadinAnimation.BackgroundImage = bitmap;

                    panelLoadinAnimation.Visible = true;
			    }
            }

			//Refreshes parameters
			_MonitoringParameters.StartTime.Time = logTimespanPicker.StartDate;
			_MonitoringParameters.EndTime.Time = logTimespanPicker.EndDate;

			tbtTimezone.Text = Messages.FormatString("__g_displaying_timespan__", logTimespanPicker.PickedSpan);

			//Displaying from ... to ... (timezone)
			var text = Messages.FormatString("from {0} to {1}", _MonitoringParameters.StartTime.Time, _MonitoringParameters.EndTime.Time);
			_btCurrentTimezone.Text = string.Format("{0} - {1}", text, _MonitoringParameters.UtcTimeZone);

			_realFilter = _chbFilter.Checked ? _filter : string.Empty;

			//Gets alert count
			_LogRequest.RequestCount(_MonitoringParameters.StartTime.Time, _MonitoringParameters.EndTime.Time, _realFilter, AlertsReceived, CountReceived);
		}

		//Clean sub menu items
		protected void CleanSubItems(MenuItem menuItem)
		{
			// Submenus are removed from the head and disposed, because the context menu rebuilds
			// them on each popup.
			while (menuItem.MenuItems.Count > 0)
			{
				MenuItem subMenuItem = menuItem.MenuItems[0];
				menuItem.MenuItems.Remove(subMenuItem);
				subMenuItem.Dispose();
			}
		}

		//Implemented in subclass.
		protected virtual void CreateLine(Log log)
		{
		}

		/// <summary>
		/// Goes to linked policy
		/// </summary>
		/// <param name="rid"></param>
		protected void PopRuleFromRID(uint rid)
		{
			// RID 0 is ignored; an out-of-range RID gives an informational message instead of an
			// error dialog.
			try
			{
				if (rid > 0)
				   Core.Instance.PopRid(rid);
			}
			catch (ArgumentOutOfRangeException)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_label_exception_rid_out_of_range"), eMessageSeverity.Information);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Add a uniqueID filter to main filter
		/// </summary>
		/// <param name="filteredName"></param>
		/// <param name="isServer"></param>
		/// <param name="isContainer"></param>
		public virtual void AddUniqueIdentificationFilter(string filteredName, bool isServer, bool isContainer)
		{
		}
		#endregion ProtectedMethods

		/**************************************************************/
		#region ConcreteMethods

		//Computes filter string
		protected void ComputeFilter()
		{
			// Rebuilds the string from the whole root tree, so both editors are covered by one
			// call.
			_filter = _RootFilterOperator.ToFilterString(false);
		}

		/// <summary>
		/// Answers the advanced panel's request for a new filter test; this base returns null.
		/// </summary>
		protected virtual FilterTest CreateFilterTest()
		{
			return null;
		}

		/// <summary>
		/// AddFilterItem sets properties on the result right away, so a derived panel must return a
		/// test for every field it offers.
		/// </summary>
		protected virtual FilterTest CreateFilterTest(Enum info)
		{
			return null;
		}

		//Function that gets the monitoring parameter
		protected virtual MonitoringParameters GetMonitoringParameter()
		{
			return null;
		}

		/// <summary>
		/// Called when we want to add a new filter (Logpanel context menu)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void logFilter_Click(object sender, EventArgs e)
		{
			// The clicked item is a field submenu. Its parent carries the comparison (EQUALS for
			// inclusion, NOT_EQUALS for exclusion), and the filter uses the log's raw value rather
			// than its display text.
			var menuItem = sender as MenuItem;
			var comparison = (EComparison) ((menuItem.Parent as MenuItem).Tag);

			var info = (Enum)menuItem.Tag;
			var selectedFilter = GetSelectedParentFilter();
            if (selectedFilter != null)
            {
                AddFilterItem(selectedFilter, info, comparison, _SelectedLog.GetValue(info));
            }

			CleanSubItems(miAddInclusion);
			CleanSubItems(miAddExclusion);
		}

		//Adds a simple filter to the list from a filter already in the list
		private void AddSimpleFilterItem(FilterTest filter)
		{
			// Closing the item fires Item_OnFilterClosed, which removes its FilterTest from the
			// root.
			var item = new FilterItem(filter);
			item.CloseFilter += Item_OnFilterClosed;
			_flFilters.Controls.Add(item);
			_filterItems.Add(item);
		}

		//Adds a filter (comes from a widget, either enum field or textbox) to the list
		protected void AddFilterItem()
		{
			// For enum fields the search string is the chosen enum value's name; otherwise it is
			// the typed text, cleared once it has been read.
			var sourceFilter = _cbFilterInfo.SelectedItem as ComboBoxItem;
			var comparisonFilter = _cbComparison.SelectedItem as ComboBoxItem;

			var info = (Enum)sourceFilter.Value;
			var comparison = (EComparison)comparisonFilter.Value;
			string searchString = null;

			if (_enumFieldInfos.ContainsKey(info))
			{
				searchString = ((ComboBoxItem)_cbFilterSearch.SelectedItem).Value.ToString();
			}
			else
			{
				searchString = _tbSearch.Text;
				_tbSearch.Clear();
			}

            var selectedFilter = GetSelectedParentFilter();
            if (selectedFilter != null)
            {
                AddFilterItem(selectedFilter, info, comparison, searchString);
            }
		}

		//Adds a filter to the list
		protected void AddFilterItem(IFFilter filter, Enum info, EComparison comparison, string valueText)
		{
			// The test is added to the tree first, then shown (as a basic item or by redrawing the
			// advanced tree), then the logs are requested again with the new filter.
			var filterTest = CreateFilterTest(info);
			filterTest.Comparison = comparison;
			filterTest.Name = valueText;

			filter.Items.Add(filterTest);

			if (_MonitoringParameters.EnableAdvancedFilters == EEnableState.Disabled)
			{
				AddSimpleFilterItem(filterTest);
			}
			else
			{
				_AdvancedLogFilterPanel.DisplayAdvancedFilter();
			}

			UpdatePanel();
		}

		#endregion ConcreteMethods

		/**************************************************************/
		#region CallbackMethods

		//Receveives alert count from database request
		private void CountReceived(int count)
		{
			// Re-enters on the UI thread. Any failure while setting up the next request is shown
			// to the user and not passed back to the caller.
			try
			{
				//Make sure we are doing this action in the log panel thread
				if (base.InvokeRequired)
				{
					base.Invoke((ThreadStart)delegate { CountReceived(count); });
					return;
				}

				int pageIndex = -1;
				_totalLogCount = count;

				// >0 line so we refresh combobox
				if (_totalLogCount > 0)
				{
					LoadComboPage();
					pageIndex = comboBoxPages.SelectedIndex;
				}
				else
				{
					comboBoxPages.Enabled = false;
					_btnPreviousPage.Enabled = false;
					_btnNextPage.Enabled = false;
					pageIndex = 0;
				}

				// In real-time mode LoadComboPage has emptied the page list, so pageIndex is not
				// used and all alerts are fetched.
				if (_RealtimeEnabled)
				{
					//Load all alerts
					_LogRequest.RequestAllAlerts(_MonitoringParameters.StartTime.Time, _MonitoringParameters.EndTime.Time, _totalLogCount, _realFilter, _sortColumnNames[_sortColumnIndex], _sortOrderAsc, AlertsReceived, CountReceived);
				}
				else
				{
					//Load only alerts from one page
					_LogRequest.RequestAlerts(pageIndex, _MonitoringParameters.AlertsPerPage, _MonitoringParameters.StartTime.Time, _MonitoringParameters.EndTime.Time, _totalLogCount, _realFilter, _sortColumnNames[_sortColumnIndex], _sortOrderAsc, AlertsReceived, CountReceived);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		//Receveives alerts from database request
		private void AlertsReceived(DalsaVioCollectionBase alerts)
		{
			//Make sure we are doing this action in the log panel thread
			if (base.InvokeRequired)
			{
				base.Invoke((ThreadStart)delegate { AlertsReceived(alerts); });
				return;
			}
			// All of this runs on the UI thread after Invoke; the list is cleared and rebuilt
			// between BeginRefresh and EndRefresh.
			lock (_plLogs)
			{
				_plLogs.BeginRefresh();
				_plLogs.SelectedLines.Clear();
				_plLogs.Lines.Clear();
				
				//Alerts are populated.
				foreach (Log log in alerts)
				{
					CreateLine(log);
				}

			    // Zero-based start, then start plus loaded lines: page index 1, 20 per page, 20
			    // lines, 45 total gives "Logs : 20-40/45".
			    int start = comboBoxPages.SelectedIndex * _MonitoringParameters.AlertsPerPage;
			    int end = start + _plLogs.Lines.Count;
                if (!_btnRealTime.Enabled)
                {
                    _btNbLogs.Text = string.Empty;
                }
                else if (_totalLogCount > 0)
                {
                    _btNbLogs.Text = string.Format("Logs : {0}-{1}/{2}", start, end, _totalLogCount);
                }
                else
                {
                    _btNbLogs.Text = string.Format("Logs : 0");
                }
			    _plLogs.EndRefresh();

                //LoadingAnimationPanel - Delete screenshot image
                if (panelLoadinAnimation.BackgroundImage != null)
                {
                    panelLoadinAnimation.BackgroundImage.Dispose();
                    panelLoadinAnimation.BackgroundImage = null;
                }

                panelLoadinAnimation.Visible = false;
            }
		}

		#endregion CallbackMethods

		/**************************************************************/
		#region EventMethods

		private void LogMonitoringPanel_Load(object sender, EventArgs e)
		{
			// First load of logs once the control is loaded.
			UpdatePanel();
		}

		#region LeftPart

		private void _btnPreviousPage_Click(object sender, EventArgs e)
		{
			// Setting SelectedIndex fires _cbPages_SelectedIndexChanged, which reloads the new
			// page.
			if (comboBoxPages.Enabled && comboBoxPages.Items.Count > 1)
			{
				int i = comboBoxPages.SelectedIndex - 1;
				if (i < 0)
				{
					return;
				}
				else
				{
					comboBoxPages.SelectedIndex = i;
				}
			}
		}

		private void _btnNextPage_Click(object sender, EventArgs e)
		{
			// Clamped to the last page, so clicking on the last page selects it again.
			if (comboBoxPages.Enabled && comboBoxPages.Items.Count > 1)
			{
				int i = comboBoxPages.SelectedIndex + 1;
				if (i > comboBoxPages.Items.Count - 1)
				{
					i = comboBoxPages.Items.Count - 1;
				}
				comboBoxPages.SelectedIndex = i;
			}
		}

		private void _cbPages_SelectedIndexChanged(object sender, EventArgs e)
		{
		    // Refreshes the count, then the page at the new selected index.
		    UpdatePanel();

			int i = comboBoxPages.SelectedIndex;
			_btnPreviousPage.Enabled = i > 0;
			_btnNextPage.Enabled = i < comboBoxPages.Items.Count - 1;
		}

		private void _btnRealTime_Check(object sender, EventArgs e)
		{
			// The flag is toggled rather than read from the button, so each click has to flip
			// both.
			_RealtimeEnabled = !_RealtimeEnabled;
			SetRealTime(_RealtimeEnabled);
			UpdatePanel();
		}

		private void _btnOptions_Click(object sender, EventArgs e)
		{
			// Only page size and refresh interval are copied back, and only when the dialog
			// returns OK.
			using (var optionWindow = new LogsOptionsWindow(_MonitoringParameters))
			{
				if (optionWindow.ShowDialog(this) == DialogResult.OK)
				{
					_MonitoringParameters.AlertsPerPage = optionWindow.Options.AlertsPerPage;
					_MonitoringParameters.AlertMonitoringInterval = optionWindow.Options.AlertMonitoringInterval;

					_alertTimer.Interval = _MonitoringParameters.AlertMonitoringInterval * 1000;
					UpdatePanel();
				}
			}
		}

		#endregion LeftPart

		#region RightPart

		private void _btnAdd_Click(object sender, EventArgs e)
		{
			AddFilterItem();
		}

		/// <summary>
		/// Removes the test from the root tree and the control from the row, disposes it and
		/// reloads.
		/// </summary>
		private void Item_OnFilterClosed(FilterItem filterItem)
		{
			_RootFilterOperator.Items.Remove(filterItem.Filter);
			_filterItems.Remove(filterItem);
			_flFilters.Controls.Remove(filterItem);
			filterItem.Dispose();
			UpdatePanel();
		}

		private void _tbSearch_TextChanged(object sender, EventArgs e)
		{
			// Text changes can only enable Add for non-blank text; the enum combo path enables it
			// separately.
			_btnAdd.Enabled = !string.IsNullOrWhiteSpace(_tbSearch.Text);
		}

		private void _btnCondition_Click(object sender, EventArgs e)
		{
			// Flips between AND and OR, and reloads only when basic filter items exist.
			SetCondition(_RootFilterOperator.FilterType == ECondition.IF_AND ? ECondition.IF_OR : ECondition.IF_AND);

			if (_filterItems.Count > 0)
			{
				UpdatePanel();
			}
		}

		private void _chbFilter_CheckedChanged(object sender, EventArgs e)
		{
			UpdatePanel();
		}

		private void _tbSearch_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter with non-blank text adds the filter, just as the Add button does.
			if (e.KeyCode == Keys.Return && !String.IsNullOrWhiteSpace(_tbSearch.Text))
			{
				AddFilterItem();
			}
		}

		/// <summary>
		/// Switches between typed text and an enum value list. The list is cleared first because
		/// FillComboBox appends.
		/// </summary>
		private void _cbFilterInfo_SelectedIndexChanged(object sender, EventArgs e)
		{
			var sourceFilter = _cbFilterInfo.SelectedItem as ComboBoxItem;
			var info = (Enum)sourceFilter.Value;

			var hasEnumValue = _enumFieldInfos.ContainsKey(info);

			_tbSearch.Visible = !hasEnumValue;
			_cbFilterSearch.Visible = hasEnumValue;

			if (hasEnumValue)
			{
				_btnAdd.Enabled = true;
				_cbFilterSearch.Items.Clear();
				FillComboBox(_cbFilterSearch, _enumFieldInfos[info]);
			}
		}

		#endregion RightPart

		private void _btnRefresh_Click(object sender, EventArgs e)
		{
            // Recomputes relative dates so a refresh moves "last hour" style spans up to now.
            LogDescriptionManager.Instance.RefreshLogsFilters();

			logTimespanPicker.RefreshTimeSpan();

			UpdatePanel();
		}

		//Column click
		private void _plLogs_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			//AbsoluteIndex is the order in which the user sees the columns.
			//e.Column is the index of the column with which the tab has been created.
			int index = _plLogs.Columns[e.Column].AbsoluteIndex;

			//If column is clickable.
			if (_sortColumnNames.ContainsKey(index))
			{
				//If it's the same column, we reverse the order of items.
				if (index == _sortColumnIndex)
				{
					_sortOrderAsc = !_sortOrderAsc;
				}
				else
				{
					_sortOrderAsc = _sortColumnIndex != 0;
				}

				_sortColumnIndex = index;
			}
		}

		private void _btnExport_Click(object sender, EventArgs e)
		{
			// Export runs only when IsDoingQuery returns false. ReleaseQuery in finally is called
			// only on that path, even if the dialog or export throws.
			bool wasQueryRequested = false;
			try
			{
				if (!ThreadedLogRequest.IsDoingQuery())
				{
					wasQueryRequested = true;
					using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
					{
						// Offers text, CSV and XML; the chosen file name goes to ExportAlerts
						// unchanged.
						saveFileDialog.Filter = "TXT files (*.txt)|*.txt|CSV files (*.csv)|*.csv|XML files (*.xml)|*.xml";
						if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
						{
							using (var waitDialog = new WaitDialogV2<string>(String.Empty, ExportAlerts, saveFileDialog.FileName))
							{
								waitDialog.ShowWaitDialog(this);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
			finally
			{
				if (wasQueryRequested)
				{
					ThreadedLogRequest.ReleaseQuery();
				}
			}
		}

		//Selected line index has changed.
		private void _plLogs_SelectedIndexChanged(object sender, EventArgs e)
		{
		    // Cleared first so no stale text stays when nothing, or a line without a Log tag, is
		    // selected.
		    lbDescription.Text = String.Empty;
			if (_plLogs.SelectedLines.Count == 0)
			{
				return;
			}

			var log = _plLogs.SelectedLines[0].Tag as Log;
			if (log == null)
			{
				return;
			}

			lbDescription.Text = log.LongDescription;
		}

		//Minimizes description panel
		private void splitterLogDesc_DoubleClick(object sender, EventArgs e)
		{
			// Double-click collapses the description and remembers its size. If it was never
			// collapsed, restoring uses 0.
			if (splitterLogDesc.SplitPosition > 0)
			{
				_splitPosition = splitterLogDesc.SplitPosition;
				splitterLogDesc.SplitPosition = 0;
			}
			else
			{
				splitterLogDesc.SplitPosition = _splitPosition;
			}
		}

		#region Context menus

		/// <summary>
		/// Ticks reload logs; the timer runs only in real-time mode while the panel is visible.
		/// </summary>
		private void _alertTimer_Tick(object sender, EventArgs e)
		{
			UpdatePanel();
		}

		//Event raised when the log time span picker is left
		private void logTimespanPicker_Leave(object sender, EventArgs e)
		{
			// Hiding the panel raises VisibleChanged, which applies any changed dates.
			logTimespanPickerPanel.Visible = false;
		}

		private void ExtXPMonitoringPanel_VisibleChanged(object sender, EventArgs e)
		{
			// Timer is stopped while hidden and restarted in real-time mode; showing the panel
			// always reloads.
			if (!this.Visible)
			{
				_alertTimer.Stop();
			}
			else
			{
				if (_RealtimeEnabled)
				{
					_alertTimer.Start();
				}
				UpdatePanel();
			}
		}

		//Log context menu is opened
		private void _cmpLogs_Popup(object sender, EventArgs e)
		{
			// Builds one inclusion and one exclusion entry per log field for a single selected
			// line. "&" is doubled because menu text treats it as a mnemonic marker. Excluded
			// fields and empty values are skipped.
			if (_plLogs.SelectedLines.Count != 1)
			{
				return;
			}

			CleanSubItems(miAddInclusion);
			CleanSubItems(miAddExclusion);

			var log = _plLogs.SelectedLines[0].Tag as Log;
			_SelectedLog = log;		
			miGotoRule.Tag = _SelectedLog;

			Enum inclusionComparison = (Enum) miAddInclusion.Tag;
			Enum exclusionComparison = (Enum)miAddExclusion.Tag;

			foreach (Enum item in Enum.GetValues(GetInfoType))
			{
				
				var value = log.GetDisplayValue(item).Replace("&", "&&");
				
				if (_excludedInfos.Contains(item.ToString()) || String.IsNullOrEmpty(value))
				{
					continue;
				}

				var inclusionMenuItem = new MenuItem(String.Format("{0} {1} {2}", FilterTest.MonitoringLabels(item), FilterTest.MonitoringLabels(inclusionComparison), value), logFilter_Click);
				inclusionMenuItem.Tag = item;
				miAddInclusion.MenuItems.Add(inclusionMenuItem);

				var exclusionMenuItem = new MenuItem(String.Format("{0} {1} {2}", FilterTest.MonitoringLabels(item), FilterTest.MonitoringLabels(exclusionComparison), value), logFilter_Click);
				exclusionMenuItem.Tag = item;
				miAddExclusion.MenuItems.Add(exclusionMenuItem);
			}
		}

		//Gets rule which has made log
		private void miGotoRule_Click(object sender, EventArgs e)
		{
			// Only the menu item's own click is handled, using the log stored on popup.
			if (sender != miGotoRule)
			{
				return;
			}

			var log = miGotoRule.Tag as Log;
			if (log == null)
			{
				return;
			}

			PopRuleFromRID(log.Rid);
		}

		//Key down on log list
		//Shortcuts management
		private void _plLogs_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+C copies the selected cell, as the Copy menu item does.
			if (e.Control && e.KeyCode == Keys.C)
			{
				CopyCurrentCell();
			}
		}

		//Copy to clipboard
		private void miCopy_Click(object sender, EventArgs e)
		{
			CopyCurrentCell();
		}
		#endregion Context menus

		// An update of the advanced filters has been requested
		private void _AdvancedLogFilterPanel_FilterChanged(object sender, EventArgs e)
		{
			// Any change in the advanced tree rebuilds the filter string and reloads.
			UpdatePanel();
		}

		// We've requested a new advanced filter
		private void _AdvancedLogFilterPanel_RequestFilterTest(object sender,
			AdvancedLogFilterPanel.AdvancedFilterPanelRequestFilterTestEventArgs e)
		{
			// The new test comes from the derived panel's CreateFilterTest.
			if (e == null) return;

			// We return a new filter from the monitoring type
			e.CurrentFilterTest = CreateFilterTest();
		}

		// An update of the filter type has been requested (simple or advanced filters)
		private void _btnAdvancedFilter_Click(object sender, EventArgs e)
		{
			// Leaving advanced mode asks first, because PopulateSimpleFilters drops root children
			// that are not plain tests. On refusal the button's checked state is reset, since
			// clicking toggles it.
			if (_MonitoringParameters.EnableAdvancedFilters == EEnableState.Enabled)
			{
				if (MessageBoxes.ShowWarningYesNo(this, "__g_warn_advanced_filters_removed__") != DialogResult.Yes)
				{
					_btnAdvancedFilter.Checked =
						_MonitoringParameters.EnableAdvancedFilters == EEnableState.Enabled;
					return;
				}
			}

			// Sets filterType
			_MonitoringParameters.EnableAdvancedFilters =
				_MonitoringParameters.EnableAdvancedFilters == EEnableState.Enabled ?
					EEnableState.Disabled : EEnableState.Enabled;

			_btnAdvancedFilter.Checked =
				_MonitoringParameters.EnableAdvancedFilters == EEnableState.Enabled;

			// The toolbar is repainted so the button's new checked image shows.
			_btnAdvancedFilter.Parent.Invalidate();

			// sets filter editor
			SetFilterEditor();

			// triggers filter modifications from root filter
			UpdatePanel();
		}

		#endregion EventMethods

		/// <summary>
		/// Disposes designer components (tooltips, timer, image list) before the base control.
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
		/// Designer layout and event wiring. The timer starts enabled and the picker dates are
		/// placeholders; both are replaced during DalsavioLoadComponent.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._flFilters = new System.Windows.Forms.FlowLayoutPanel();
			this._chbFilter = new System.Windows.Forms.CheckBox();
			this._cbFilterInfo = new System.Windows.Forms.ComboBox();
			this._cbComparison = new System.Windows.Forms.ComboBox();
			this._tbSearch = new DalsaVio._Controls.TextBoxSearch();
			this._cbFilterSearch = new System.Windows.Forms.ComboBox();
			this._btnAdd = new System.Windows.Forms.Button();
			this._btnCondition = new System.Windows.Forms.Button();
			this.comboBoxPages = new System.Windows.Forms.ComboBox();
			this._ttAnd = new System.Windows.Forms.ToolTip(this.components);
			this._ttOr = new System.Windows.Forms.ToolTip(this.components);
			this.panelDescription = new System.Windows.Forms.Panel();
			this.panelDescription2 = new System.Windows.Forms.Panel();
			this.lbDescription = new System.Windows.Forms.Label();
			this.labelDescriptionTitle = new System.Windows.Forms.Label();
			this._cmpLogs = new System.Windows.Forms.ContextMenu();
			this.miAddInclusion = new System.Windows.Forms.MenuItem();
			this.miAddExclusion = new System.Windows.Forms.MenuItem();
			this.miCopy = new System.Windows.Forms.MenuItem();
			this.miGotoRule = new System.Windows.Forms.MenuItem();
			this._alertTimer = new System.Windows.Forms.Timer(this.components);
			this._AdvancedFilterImageList = new System.Windows.Forms.ImageList(this.components);
			this.panelLoadinAnimation = new System.Windows.Forms.Panel();
			this.loadingAnimationContainer = new System.Windows.Forms.Integration.ElementHost();
			this.loadingAnimation = new DalsaVio.VelraBex.WpfUI.Controls.UserControlMetroLoadingAnimation();
			this.panelPlogs = new System.Windows.Forms.Panel();
			this._plLogs = new DalsaVio._Controls.PropertyListView();
			this._splitterTestLogs = new DalsaVio._Controls.SplitterEx();
			this.splitterLogDesc = new DalsaVio._Controls.SplitterEx();
			this.toolbarTimezone = new DalsaVio._Controls.ToolBarEx();
			this.tbtTimezone = new DalsaVio._Controls.ToolBarExButton();
			this._btNbLogs = new DalsaVio._Controls.ToolBarExButton();
			this._btCurrentTimezone = new DalsaVio._Controls.ToolBarExButton();
			this.toolbarTop = new DalsaVio._Controls.ToolBarEx();
			this._btnRefresh = new DalsaVio._Controls.ToolBarExButton();
			this._btnPreviousPage = new DalsaVio._Controls.ToolBarExButton();
			this.tbComboBoxPlaceHolder = new DalsaVio._Controls.ToolBarExButton();
			this._btnNextPage = new DalsaVio._Controls.ToolBarExButton();
			this._btnExport = new DalsaVio._Controls.ToolBarExButton();
			this._btnRealTime = new DalsaVio._Controls.ToolBarExButton();
			this._btnAdvancedFilter = new DalsaVio._Controls.ToolBarExButton();
			this._btnOptions = new DalsaVio._Controls.ToolBarExButton();
		    this.logTimespanPickerPanel = new PanelWithEscapeHandling();
			this.logTimespanPicker = new DalsaVio.VelraBex._Controls.TimeSpanControl();
			this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
			this._AdvancedLogFilterPanel = new DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters.AdvancedLogFilterPanel();
			this._flFilters.SuspendLayout();
			this.panelDescription.SuspendLayout();
			this.panelDescription2.SuspendLayout();
			this.panelLoadinAnimation.SuspendLayout();
			this.panelPlogs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
			this.logTimespanPickerPanel.SuspendLayout();
			this.skControlBorder1.SuspendLayout();
			this.SuspendLayout();
			// 
			// _flFilters
			// 
			this._flFilters.AutoScroll = true;
			this._flFilters.AutoSize = true;
			this._flFilters.Controls.Add(this._chbFilter);
			this._flFilters.Controls.Add(this._cbFilterInfo);
			this._flFilters.Controls.Add(this._cbComparison);
			this._flFilters.Controls.Add(this._tbSearch);
			this._flFilters.Controls.Add(this._cbFilterSearch);
			this._flFilters.Controls.Add(this._btnAdd);
			this._flFilters.Controls.Add(this._btnCondition);
			this._flFilters.Dock = System.Windows.Forms.DockStyle.Top;
			this._flFilters.Location = new System.Drawing.Point(0, 53);
			this._flFilters.MaximumSize = new System.Drawing.Size(0, 170);
			this._flFilters.Name = "_flFilters";
			this._flFilters.Padding = new System.Windows.Forms.Padding(0, 0, 17, 0);
			this._flFilters.Size = new System.Drawing.Size(967, 32);
			this._flFilters.TabIndex = 7;
			// 
			// _chbFilter
			// 
			this._chbFilter.AutoSize = true;
			this._chbFilter.Checked = true;
			this._chbFilter.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chbFilter.Location = new System.Drawing.Point(3, 3);
			this._chbFilter.Name = "_chbFilter";
			this._chbFilter.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
			this._chbFilter.Size = new System.Drawing.Size(58, 24);
			this._chbFilter.TabIndex = 0;
			this._chbFilter.Text = "Filtre :";
			this._chbFilter.UseVisualStyleBackColor = true;
			this._chbFilter.CheckedChanged += new System.EventHandler(this._chbFilter_CheckedChanged);
			// 
			// _cbFilterInfo
			// 
			this._cbFilterInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbFilterInfo.FormattingEnabled = true;
			this._cbFilterInfo.Location = new System.Drawing.Point(67, 5);
			this._cbFilterInfo.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this._cbFilterInfo.Name = "_cbFilterInfo";
			this._cbFilterInfo.Size = new System.Drawing.Size(140, 23);
			this._cbFilterInfo.TabIndex = 1;
			this._cbFilterInfo.SelectedIndexChanged += new System.EventHandler(this._cbFilterInfo_SelectedIndexChanged);
			// 
			// _cbComparison
			// 
			this._cbComparison.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbComparison.FormattingEnabled = true;
			this._cbComparison.Location = new System.Drawing.Point(213, 5);
			this._cbComparison.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this._cbComparison.Name = "_cbComparison";
			this._cbComparison.Size = new System.Drawing.Size(140, 23);
			this._cbComparison.TabIndex = 2;
			// 
			// _tbSearch
			// 
			this._tbSearch.DefaultMessage = "";
			this._tbSearch.EnableClearBox = false;
			this._tbSearch.Location = new System.Drawing.Point(359, 5);
			this._tbSearch.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this._tbSearch.MenuSearchVisible = false;
			this._tbSearch.MinimumSize = new System.Drawing.Size(4, 21);
			this._tbSearch.Name = "_tbSearch";
			this._tbSearch.Padding = new System.Windows.Forms.Padding(1);
			this._tbSearch.Size = new System.Drawing.Size(182, 23);
			this._tbSearch.TabIndex = 3;
			this._tbSearch.TextChanged += new System.EventHandler(this._tbSearch_TextChanged);
			this._tbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tbSearch_KeyDown);
			// 
			// _cbFilterSearch
			// 
			this._cbFilterSearch.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbFilterSearch.FormattingEnabled = true;
			this._cbFilterSearch.Location = new System.Drawing.Point(547, 5);
			this._cbFilterSearch.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this._cbFilterSearch.Name = "_cbFilterSearch";
			this._cbFilterSearch.Size = new System.Drawing.Size(220, 23);
			this._cbFilterSearch.TabIndex = 4;
			this._cbFilterSearch.Visible = false;
			// 
			// _btnAdd
			// 
			this._btnAdd.AutoSize = true;
			this._btnAdd.Enabled = false;
			this._btnAdd.Location = new System.Drawing.Point(773, 4);
			this._btnAdd.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
			this._btnAdd.MaximumSize = new System.Drawing.Size(350, 25);
			this._btnAdd.MinimumSize = new System.Drawing.Size(0, 25);
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Size = new System.Drawing.Size(72, 25);
			this._btnAdd.TabIndex = 5;
			this._btnAdd.Text = "Add";
			this._btnAdd.UseVisualStyleBackColor = true;
			this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
			// 
			// _btnCondition
			// 
			this._btnCondition.AutoSize = true;
			this._btnCondition.Location = new System.Drawing.Point(850, 4);
			this._btnCondition.Margin = new System.Windows.Forms.Padding(2, 4, 3, 3);
			this._btnCondition.MaximumSize = new System.Drawing.Size(350, 25);
			this._btnCondition.MinimumSize = new System.Drawing.Size(0, 25);
			this._btnCondition.Name = "_btnCondition";
			this._btnCondition.Size = new System.Drawing.Size(38, 25);
			this._btnCondition.TabIndex = 6;
			this._btnCondition.Text = "OR";
			this._btnCondition.UseVisualStyleBackColor = true;
			this._btnCondition.Click += new System.EventHandler(this._btnCondition_Click);
			// 
			// comboBoxPages
			// 
			this.comboBoxPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPages.DropDownWidth = 75;
			this.comboBoxPages.ItemHeight = 15;
			this.comboBoxPages.Location = new System.Drawing.Point(60, 2);
			this.comboBoxPages.Name = "comboBoxPages";
			this.comboBoxPages.Size = new System.Drawing.Size(79, 23);
			this.comboBoxPages.TabIndex = 3;
			this.comboBoxPages.SelectedIndexChanged += new System.EventHandler(this._cbPages_SelectedIndexChanged);
			// 
			// panelDescription
			// 
			this.panelDescription.AutoScroll = true;
			this.panelDescription.Controls.Add(this.panelDescription2);
			this.panelDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelDescription.Location = new System.Drawing.Point(1, 1);
			this.panelDescription.Name = "panelDescription";
			this.panelDescription.Size = new System.Drawing.Size(965, 75);
			this.panelDescription.TabIndex = 9;
			// 
			// panelDescription2
			// 
			this.panelDescription2.BackColor = System.Drawing.Color.FromArgb(228, 241, 253);
			this.panelDescription2.Controls.Add(this.lbDescription);
			this.panelDescription2.Controls.Add(this.labelDescriptionTitle);
			this.panelDescription2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelDescription2.Location = new System.Drawing.Point(0, 0);
			this.panelDescription2.Name = "panelDescription2";
			this.panelDescription2.Size = new System.Drawing.Size(965, 75);
			this.panelDescription2.TabIndex = 1;
			// 
			// lbDescription
			// 
			this.lbDescription.BackColor = System.Drawing.Color.Transparent;
			this.lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDescription.Location = new System.Drawing.Point(0, 23);
			this.lbDescription.Margin = new System.Windows.Forms.Padding(6);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Padding = new System.Windows.Forms.Padding(6);
			this.lbDescription.Size = new System.Drawing.Size(965, 52);
			this.lbDescription.TabIndex = 0;
			// 
			// labelDescriptionTitle
			// 
			this.labelDescriptionTitle.BackColor = System.Drawing.Color.Transparent;
			this.labelDescriptionTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelDescriptionTitle.Location = new System.Drawing.Point(0, 0);
			this.labelDescriptionTitle.Name = "labelDescriptionTitle";
			this.labelDescriptionTitle.Padding = new System.Windows.Forms.Padding(0, 6, 0, 0);
			this.labelDescriptionTitle.Size = new System.Drawing.Size(965, 23);
			this.labelDescriptionTitle.TabIndex = 1;
			this.labelDescriptionTitle.Text = "label1";
			// 
			// _cmpLogs
			// 
			this._cmpLogs.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miAddInclusion,
            this.miAddExclusion,
            this.miCopy,
            this.miGotoRule});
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
			// miCopy
			// 
			this.miCopy.Index = 2;
			this.miCopy.Text = "Copy";
			this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
			// 
			// miGotoRule
			// 
			this.miGotoRule.Index = 3;
			this.miGotoRule.Text = "GotoRule";
			this.miGotoRule.Click += new System.EventHandler(this.miGotoRule_Click);
			// 
			// _alertTimer
			// 
			this._alertTimer.Enabled = true;
			this._alertTimer.Tick += new System.EventHandler(this._alertTimer_Tick);
			// 
			// _AdvancedFilterImageList
			// 
			this._AdvancedFilterImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this._AdvancedFilterImageList.ImageSize = new System.Drawing.Size(16, 16);
			this._AdvancedFilterImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// panelLoadinAnimation
			// 
			this.panelLoadinAnimation.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panelLoadinAnimation.Controls.Add(this.loadingAnimationContainer);
			this.panelLoadinAnimation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLoadinAnimation.Location = new System.Drawing.Point(0, 0);
			this.panelLoadinAnimation.Name = "panelLoadinAnimation";
			this.panelLoadinAnimation.Size = new System.Drawing.Size(967, 237);
			this.panelLoadinAnimation.TabIndex = 15;
			// 
			// loadingAnimationContainer
			// 
			this.loadingAnimationContainer.BackColor = System.Drawing.Color.Transparent;
			this.loadingAnimationContainer.BackColorTransparent = true;
			this.loadingAnimationContainer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.loadingAnimationContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.loadingAnimationContainer.Location = new System.Drawing.Point(0, 0);
			this.loadingAnimationContainer.Name = "loadingAnimationContainer";
			this.loadingAnimationContainer.Size = new System.Drawing.Size(967, 237);
			this.loadingAnimationContainer.TabIndex = 14;
			this.loadingAnimationContainer.Text = "elementHost1";
			this.loadingAnimationContainer.Visible = false;
			this.loadingAnimationContainer.Child = this.loadingAnimation;
			// 
			// panelPlogs
			// 
			this.panelPlogs.Controls.Add(this.panelLoadinAnimation);
			this.panelPlogs.Controls.Add(this._plLogs);
			this.panelPlogs.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelPlogs.Location = new System.Drawing.Point(0, 294);
			this.panelPlogs.Name = "panelPlogs";
			this.panelPlogs.Size = new System.Drawing.Size(967, 237);
			this.panelPlogs.TabIndex = 15;
			// 
			// _plLogs
			// 
			this._plLogs.BackColor = System.Drawing.SystemColors.Window;
			this._plLogs.CanBrowseItem = null;
			this._plLogs.ClickableHeader = true;
			this._plLogs.ContextMenuLine = this._cmpLogs;
			this._plLogs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._plLogs.LineColoration = DalsaVio._Controls.ListViewColoration.AlternateLine;
			this._plLogs.Location = new System.Drawing.Point(0, 0);
			this._plLogs.Module = ((long)(0));
			this._plLogs.MultipleSelection = false;
			this._plLogs.Name = "_plLogs";
			this._plLogs.Object = null;
			this._plLogs.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this._plLogs.Size = new System.Drawing.Size(967, 237);
			this._plLogs.TabIndex = 1;
			this._plLogs.TextBoxLimit = 1024;
			this._plLogs.SelectedIndexChanged += new System.EventHandler(this._plLogs_SelectedIndexChanged);
			this._plLogs.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this._plLogs_ColumnClick);
			this._plLogs.KeyDown += new System.Windows.Forms.KeyEventHandler(this._plLogs_KeyDown);
			// 
			// _splitterTestLogs
			// 
			this._splitterTestLogs.Dock = System.Windows.Forms.DockStyle.Top;
			this._splitterTestLogs.Location = new System.Drawing.Point(0, 289);
			this._splitterTestLogs.MinExtra = 0;
			this._splitterTestLogs.MinSize = 0;
			this._splitterTestLogs.Name = "_splitterTestLogs";
			this._splitterTestLogs.Size = new System.Drawing.Size(967, 5);
			this._splitterTestLogs.TabIndex = 12;
			this._splitterTestLogs.TabStop = false;
			// 
			// splitterLogDesc
			// 
			this.splitterLogDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterLogDesc.Location = new System.Drawing.Point(0, 531);
			this.splitterLogDesc.MinExtra = 0;
			this.splitterLogDesc.MinSize = 0;
			this.splitterLogDesc.Name = "splitterLogDesc";
			this.splitterLogDesc.Size = new System.Drawing.Size(967, 5);
			this.splitterLogDesc.TabIndex = 8;
			this.splitterLogDesc.TabStop = false;
			this.splitterLogDesc.DoubleClick += new System.EventHandler(this.splitterLogDesc_DoubleClick);
			// 
			// toolbarTimezone
			// 
			this.toolbarTimezone.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.tbtTimezone,
            this._btNbLogs,
            this._btCurrentTimezone});
			this.toolbarTimezone.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolbarTimezone.DrawBorders = false;
			this.toolbarTimezone.Location = new System.Drawing.Point(0, 27);
			this.toolbarTimezone.Name = "toolbarTimezone";
			this.toolbarTimezone.Size = new System.Drawing.Size(967, 26);
			this.toolbarTimezone.TabIndex = 5;
			// 
			// tbtTimezone
			// 
			this.tbtTimezone.Bounds = new System.Drawing.Rectangle(0, 0, 188, 26);
			this.tbtTimezone.ImageName = "generic_navigation_date_range";
			this.tbtTimezone.Parent = this.toolbarTimezone;
			this.tbtTimezone.Text = "Logs affichés : Dernière heure";
			// 
			// _btNbLogs
			// 
			this._btNbLogs.Bounds = new System.Drawing.Rectangle(190, 0, 75, 26);
			this._btNbLogs.Enabled = false;
			this._btNbLogs.Parent = this.toolbarTimezone;
			this._btNbLogs.Text = "Logs 0-5/50";
			// 
			// _btCurrentTimezone
			// 
			this._btCurrentTimezone.Bounds = new System.Drawing.Rectangle(267, 0, 9, 26);
			this._btCurrentTimezone.Enabled = false;
			this._btCurrentTimezone.Parent = this.toolbarTimezone;
			// 
			// toolbarTop
			// 
			this.toolbarTop.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this._btnPreviousPage,
            this.tbComboBoxPlaceHolder,
            this._btnNextPage,
            this._btnRefresh,
            this._btnRealTime,
            this._btnAdvancedFilter,
            this._btnOptions,
            this._btnExport});
			this.toolbarTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolbarTop.Location = new System.Drawing.Point(0, 0);
			this.toolbarTop.Name = "toolbarTop";
			this.toolbarTop.Size = new System.Drawing.Size(967, 27);
			this.toolbarTop.TabIndex = 0;
			// 
			// _btnRefresh
			// 
			this._btnRefresh.Bounds = new System.Drawing.Rectangle(0, 1, 27, 25);
			this._btnRefresh.ImageName = "generic_action_refresh";
			this._btnRefresh.Parent = this.toolbarTop;
			this._btnRefresh.Click += new System.EventHandler(this._btnRefresh_Click);
			// 
			// _btnPreviousPage
			// 
			this._btnPreviousPage.Bounds = new System.Drawing.Rectangle(29, 1, 27, 25);
			this._btnPreviousPage.ImageName = "generic_navigation_arrow_left";
			this._btnPreviousPage.Parent = this.toolbarTop;
			this._btnPreviousPage.Click += new System.EventHandler(this._btnPreviousPage_Click);
			// 
			// tbComboBoxPlaceHolder
			// 
			this.tbComboBoxPlaceHolder.Bounds = new System.Drawing.Rectangle(58, 1, 83, 25);
			this.tbComboBoxPlaceHolder.Enabled = false;
			this.tbComboBoxPlaceHolder.Parent = this.toolbarTop;
			this.tbComboBoxPlaceHolder.Text = "--------------";
			// 
			// _btnNextPage
			// 
			this._btnNextPage.Bounds = new System.Drawing.Rectangle(143, 1, 27, 25);
			this._btnNextPage.ImageName = "generic_navigation_arrow_right";
			this._btnNextPage.Parent = this.toolbarTop;
			this._btnNextPage.Click += new System.EventHandler(this._btnNextPage_Click);
			// 
			// _btnExport
			// 
			this._btnExport.Bounds = new System.Drawing.Rectangle(172, 1, 82, 25);
			this._btnExport.ImageName = "generic_action_export";
			this._btnExport.Parent = this.toolbarTop;
			this._btnExport.Text = "Export As";
			this._btnExport.Click += new System.EventHandler(this._btnExport_Click);
			// 
			// _btnRealTime
			// 
			this._btnRealTime.Bounds = new System.Drawing.Rectangle(256, 1, 133, 25);
			this._btnRealTime.CheckBox = true;
			this._btnRealTime.CheckImageName = "generic_action_refresh_auto2";
			this._btnRealTime.ImageName = "generic_action_refresh_auto";
			this._btnRealTime.Parent = this.toolbarTop;
			this._btnRealTime.Text = "Automatic Refresh";
			this._btnRealTime.Click += new System.EventHandler(this._btnRealTime_Check);
			// 
			// _btnAdvancedFilter
			// 
			this._btnAdvancedFilter.Bounds = new System.Drawing.Rectangle(391, 1, 120, 25);
			this._btnAdvancedFilter.CheckBox = true;
			this._btnAdvancedFilter.CheckImageName = "generic_action_filter";
			this._btnAdvancedFilter.ImageName = "generic_action_filter";
			this._btnAdvancedFilter.Parent = this.toolbarTop;
			this._btnAdvancedFilter.Text = "Advanced Filters";
			this._btnAdvancedFilter.Click += new System.EventHandler(this._btnAdvancedFilter_Click);
			// 
			// _btnOptions
			// 
			this._btnOptions.Bounds = new System.Drawing.Rectangle(513, 1, 75, 25);
			this._btnOptions.ImageName = "generic_action_settings";
			this._btnOptions.Parent = this.toolbarTop;
			this._btnOptions.Text = "Options";
			this._btnOptions.Click += new System.EventHandler(this._btnOptions_Click);
			// 
			// logTimespanPickerPanel
			// 
            this.logTimespanPickerPanel.Controls.Add(this.logTimespanPicker);
            this.logTimespanPickerPanel.Location = new System.Drawing.Point(0, 54);
            this.logTimespanPickerPanel.MaximumSize = new System.Drawing.Size(235, 242);
            this.logTimespanPickerPanel.MinimumSize = new System.Drawing.Size(235, 242);
            this.logTimespanPickerPanel.Name = "logTimespanPickerPanel";
            this.logTimespanPickerPanel.Size = new System.Drawing.Size(235, 242);
            this.logTimespanPickerPanel.TabIndex = 16;
			// 
			// logTimespanPicker
			// 
			this.logTimespanPicker.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.logTimespanPicker.Dock = System.Windows.Forms.DockStyle.Fill;
			this.logTimespanPicker.EndDate = new System.DateTime(2015, 8, 24, 8, 37, 37, 524);
			this.logTimespanPicker.HideAbsolutes = false;
			this.logTimespanPicker.Location = new System.Drawing.Point(0, 0);
			this.logTimespanPicker.Name = "logTimespanPicker";
			this.logTimespanPicker.Padding = new System.Windows.Forms.Padding(5, 3, 5, 5);
			this.logTimespanPicker.Size = new System.Drawing.Size(235, 242);
			this.logTimespanPicker.DalsaVioTimeSpan = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.ETimeSpan.LastHour;
			this.logTimespanPicker.StartDate = new System.DateTime(2015, 8, 24, 8, 37, 37, 523);
			this.logTimespanPicker.TabIndex = 10;
			this.logTimespanPicker.Leave += new System.EventHandler(this.logTimespanPicker_Leave);
			// 
			// skControlBorder1
			// 
			this.skControlBorder1.Controls.Add(this.panelDescription);
			this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.skControlBorder1.Location = new System.Drawing.Point(0, 536);
			this.skControlBorder1.Name = "skControlBorder1";
			this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
			this.skControlBorder1.Size = new System.Drawing.Size(967, 77);
			this.skControlBorder1.TabIndex = 2;
			// 
			// _AdvancedLogFilterPanel
			// 
			this._AdvancedLogFilterPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._AdvancedLogFilterPanel.Location = new System.Drawing.Point(0, 85);
			this._AdvancedLogFilterPanel.Name = "_AdvancedLogFilterPanel";
			this._AdvancedLogFilterPanel.RootFilter = null;
			this._AdvancedLogFilterPanel.Size = new System.Drawing.Size(967, 204);
			this._AdvancedLogFilterPanel.TabIndex = 13;
			this._AdvancedLogFilterPanel.Visible = false;
			this._AdvancedLogFilterPanel.RequestFilterTest += new System.EventHandler<DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters.AdvancedLogFilterPanel.AdvancedFilterPanelRequestFilterTestEventArgs>(this._AdvancedLogFilterPanel_RequestFilterTest);
			this._AdvancedLogFilterPanel.FilterChanged += new System.EventHandler(this._AdvancedLogFilterPanel_FilterChanged);
			// 
			// LogMonitoringPanel
			// 
            this.Controls.Add(this.logTimespanPickerPanel);
            this.Controls.Add(this.panelPlogs);
			this.Controls.Add(this._splitterTestLogs);
			this.Controls.Add(this._AdvancedLogFilterPanel);
			this.Controls.Add(this.splitterLogDesc);
			this.Controls.Add(this._flFilters);
			this.Controls.Add(this.toolbarTimezone);
			this.Controls.Add(this.comboBoxPages);
			this.Controls.Add(this.toolbarTop);
			this.Controls.Add(this.skControlBorder1);
			this.Name = "LogMonitoringPanel";
			this.Size = new System.Drawing.Size(967, 613);
			this.Load += new System.EventHandler(this.LogMonitoringPanel_Load);
			this.VisibleChanged += new System.EventHandler(this.ExtXPMonitoringPanel_VisibleChanged);
			this._flFilters.ResumeLayout(false);
			this._flFilters.PerformLayout();
			this.panelDescription.ResumeLayout(false);
			this.panelDescription2.ResumeLayout(false);
			this.panelLoadinAnimation.ResumeLayout(false);
			this.panelPlogs.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
			this.logTimespanPickerPanel.ResumeLayout(false);
			this.skControlBorder1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region DesignerAttributes

		private ToolBarEx toolbarTop;
		private ToolBarExButton _btnRefresh;
		protected PropertyListView _plLogs;
		private ToolBarExButton _btnPreviousPage;
		private ToolBarExButton _btnNextPage;
		/// <summary>
		/// Disabled button that reserves toolbar space; comboBoxPages is positioned over it at
		/// construction.
		/// </summary>
		private ToolBarExButton tbComboBoxPlaceHolder;
		/// <summary>
		/// The page list. Its selection drives page requests through _cbPages_SelectedIndexChanged,
		/// and LoadComboPage detaches that handler while selecting.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBoxPages;
		private ToolBarExButton _btnRealTime;
		private ToolBarEx toolbarTimezone;
		private ToolBarExButton _btnOptions;
		protected System.Windows.Forms.FlowLayoutPanel _flFilters;
		protected System.Windows.Forms.ComboBox _cbFilterInfo;
		protected System.Windows.Forms.ComboBox _cbComparison;
		protected System.Windows.Forms.Button _btnAdd;
		private System.Windows.Forms.Button _btnCondition;
		private System.Windows.Forms.CheckBox _chbFilter;
		protected System.Windows.Forms.ComboBox _cbFilterSearch;
		private System.Windows.Forms.ToolTip _ttAnd;
		private System.Windows.Forms.ToolTip _ttOr;
		/// <summary>
		/// Shows the "Logs : start-end/total" range written by AlertsReceived.
		/// </summary>
		private ToolBarExButton _btNbLogs;
		private ToolBarExButton _btnExport;
		/// <summary>
		/// Shows the picked span and opens logTimespanPickerPanel as its drop-down.
		/// </summary>
		private ToolBarExButton tbtTimezone;
		private SplitterEx splitterLogDesc;
		private System.Windows.Forms.Panel panelDescription;
		private System.Windows.Forms.Label lbDescription;
		private System.ComponentModel.IContainer components;
		private TimeSpanControl logTimespanPicker;
		/// <summary>
		/// Real-time refresh timer; its interval is set from seconds in several places.
		/// </summary>
		private System.Windows.Forms.Timer _alertTimer;
		protected TextBoxSearch _tbSearch;
		protected ContextMenu _cmpLogs;
		protected System.Windows.Forms.MenuItem miAddInclusion;
		protected System.Windows.Forms.MenuItem miAddExclusion;
		private System.Windows.Forms.MenuItem miCopy;
		private ToolBarExButton _btCurrentTimezone;
		private SplitterEx _splitterTestLogs;
		private System.Windows.Forms.ImageList _AdvancedFilterImageList;
		private AdvancedLogFilterPanel _AdvancedLogFilterPanel;
		private System.Windows.Forms.Integration.ElementHost loadingAnimationContainer;
		private UserControlMetroLoadingAnimation loadingAnimation;
		/// <summary>
		/// Overlay holding the list screenshot and animation while a page loads.
		/// </summary>
		private System.Windows.Forms.Panel panelLoadinAnimation;
		private System.Windows.Forms.Panel panelPlogs;
		private ToolBarExButton _btnAdvancedFilter;
		protected System.Windows.Forms.MenuItem miGotoRule;
		private System.Windows.Forms.Panel panelDescription2;
		private System.Windows.Forms.Label labelDescriptionTitle;
        /// <summary>
        /// Drop-down holding the time span picker; its VisibleChanged event loads and applies the
        /// dates.
        /// </summary>
        private PanelWithEscapeHandling logTimespanPickerPanel;
        private SKControlBorder skControlBorder1;

		#endregion DesignerAttributes
	}
}
