/*
 * The panel shows alert logs in a paged, sortable list, with a description pane for the selected
 * log. UpdatePanel is the hub: it builds the filter, picks the time window and asks the
 * MonitoringController for a count. The controller answers through CountReceived, which rebuilds
 * the page combo and requests one page of alerts; AlertsReceived then fills the list through
 * CreateLine. In real-time mode a timer reruns UpdatePanel over the last hour. In review mode the
 * window comes from the shared filter manager. Callbacks and timer ticks are marshalled onto the
 * UI thread with Invoke, and _cbPages and _plLogs serve as lock objects. CreateLine,
 * AddFilterItem, ComputeFilter and _sortColumnNames are left for subclasses.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;

#endregion

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels
{
    internal class ExtXPMonitoringPanel : skEntityPanel
	{
	    #region Members

        /// <summary>
        /// Maps an enum type to a converter from an enum member name to the string code used in
        /// filters; the constructor registers eAgentMode with GetAgentModeValue.
        /// </summary>
        protected Dictionary<Type, GetEnumValueDelegate> _enumFieldGetMethods = new Dictionary<Type, GetEnumValueDelegate>();

		protected delegate string GetEnumValueDelegate(string enumValue);

		/// <summary>
		/// Keyed by a column's AbsoluteIndex. The value for _sortColumnIndex is passed as the sort
		/// name to RequestAlerts and ExportAlerts, and column clicks outside its keys are ignored.
		/// It is not assigned in this class.
		/// </summary>
		protected Dictionary<int, string> _sortColumnNames;

	    /// <summary>
	    /// Last count reported by the controller; -1 until the first CountReceived.
	    /// </summary>
	    private int _totalLogCount = -1;
	    /// <summary>
	    /// Holds the clamped selected page index computed in LoadComboPage, not the number of
	    /// pages.
	    /// </summary>
	    private int _nbPages = -1;
	    /// <summary>
	    /// Elapsed fires on a thread-pool thread, which is why UpdatePanel re-invokes itself on the
	    /// UI thread. It only runs in real-time mode.
	    /// </summary>
	    private System.Timers.Timer _alertTimer = new System.Timers.Timer(10000);

	    /// <summary>
	    /// Replaced in DalsavioLoadComponent by Core's shared FilterManager, so the review period
	    /// and time span are shared with it.
	    /// </summary>
	    private LogFilterManager _logFilter = new LogFilterManager();
	    /// <summary>
	    /// _filter is built by ComputeFilter, while _realFilter is what is actually sent: _filter
	    /// when the filter checkbox is ticked, otherwise an empty string.
	    /// </summary>
	    protected string _filter = string.Empty;
	    private string _realFilter = string.Empty;

		/// <summary>
		/// _condition to use between filters
		/// </summary>
		protected eCondition _condition;
		/// <summary>
		/// Filter items
		/// </summary>
		protected List<FilterItem> _filterItems = new List<FilterItem>();

	    /// <summary>
	    /// Query window: the last hour in real-time mode, or the filter manager's period in review
	    /// mode, reset on each UpdatePanel.
	    /// </summary>
	    private DateTime _start = DateTime.MinValue;
		private DateTime _end = DateTime.MaxValue;

	    /// <summary>
	    /// Sort direction and the absolute column index sent with every alert request; index 0 is
	    /// the starting sort column.
	    /// </summary>
	    private bool _sortOrderAsc;
		private int _sortColumnIndex;

		/// <summary>
		/// Label such as "(UTC+01:00) name", computed once at load and appended to the period
		/// label.
		/// </summary>
		private string _utcTimeZone = string.Empty;

		private MonitoringController _MonitoringController;

		protected Log _SelectedLog;

	    #endregion Members

	    #region Constructor

		public ExtXPMonitoringPanel()
			: this(null)
		{
		}

		/// <summary>
		/// The controller is stored before the components are built and loaded, because loading and
		/// every later request go through it.
		/// </summary>
		public ExtXPMonitoringPanel(MonitoringController controller)
		{
			_MonitoringController = controller;
			InitializeComponent();
			DalsavioLoadComponent();
		}

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called once per log in AlertsReceived after the list is cleared; this base version adds
        /// nothing.
        /// </summary>
        protected virtual void CreateLine(Log log)
		{
		}

		/// <summary>
		/// Triggered by the Add button and by Enter in the search inputs.
		/// </summary>
		protected virtual void AddFilterItem()
		{
		}

		#endregion

        #region Private Methods

        /// <summary>
        /// Must run after InitializeComponent because it configures the designer controls. It
        /// restores the saved column layout and registers it in Core's layout table, then localises
        /// the texts and sets the initial mode and timer.
        /// </summary>
        private void DalsavioLoadComponent()
		{
			#region Log Columns
			_plLogs.Columns.Key = Core.Instance.GetKey(this, _plLogs);
			XmlUtils.LoadSingleConfiguration(_plLogs.Columns, Core.Instance.XmlcoreConfiguration);
			Core.Instance.LayoutTable.Add(_plLogs.Columns);
			#endregion
			_btnRealTime.Text = Messages.GetString("__g_tbutton_realtime__");
			_btnReview.Text = Messages.GetString("__g_tbutton_review__");
			_btnExport.Text = Messages.GetString("__g_tbutton_exportas__");
			_chbFilter.Text = Messages.GetString("__g_groupbox_logpanel3__");
			gbDescription.Text = Messages.GetString("__g_column_description__");

			// Starts in real-time mode: the Realtime button is disabled and page navigation is
			// reset to a single page.
			SetRealTime(true);

			_logFilter = Core.Instance.FilterManager;

			_alertTimer.Elapsed += new ElapsedEventHandler(AlterTimer_Elapsed);
			// Interval comes from configuration, so the constructor's 10000 ms is overwritten.
			_alertTimer.Interval = Core.Instance.Configuration._AlertMonitotingInterval;

			_plLogs._AutoResizeLastColumn = true;

			//* Fill Agent Modes Filter
			_enumFieldGetMethods.Add(typeof(eAgentMode), GetAgentModeValue);

			FillComboBox(_cbComparison, typeof(eComparison));

            // Set to Or and toggled straight away, so the panel starts in And mode, with the And
            // label and tooltip shown.
            _condition = eCondition.Or;

			ToogleCondition();

			_btnAdd.Text = Messages.GetString("__g_button_add__");

			TimeZone tz = TimeZone.CurrentTimeZone;
			DateTime currentTime = DateTime.Now;
			// The offset is reduced to the standard (non-daylight) offset: when daylight time is
			// in effect, the DST delta is subtracted. For example, a +2h current offset with a 1h
			// delta gives +1h.
			TimeSpan daylightOffset = tz.GetDaylightChanges(currentTime.Year).Delta;
			TimeSpan standardOffset = tz.GetUtcOffset(currentTime);
			if (tz.IsDaylightSavingTime(currentTime))
			{
				standardOffset -= daylightOffset;
			}
			int hourOffset = standardOffset.Hours;
			// Only whole hours pick the branch: an offset under one hour gives Hours 0 and the
			// "(UTC)" form. A negative hour formats with its own minus sign, e.g. -5 gives
			// "UTC-05:00", so "+" is only prefixed for positive offsets.
			int mod = Math.Sign(hourOffset);
			if (mod != 0)
			{
				_utcTimeZone = string.Format("(UTC{0}{1:00}:{2:00}) {3}", mod > 0 ? "+" : "", standardOffset.Hours, standardOffset.Minutes, tz.DaylightName);
			}
			else
			{
				_utcTimeZone = string.Format("(UTC) {0}", tz.DaylightName);
			}
		}

        /// <summary>
        /// Converts an eAgentMode member name to its filter code: Normal "1", Locked "2", Bypass
        /// "4", others empty. Enum.Parse throws on a name that is not a member.
        /// </summary>
        private string GetAgentModeValue(string enumValue)
		{
			eAgentMode mode = (eAgentMode)Enum.Parse(typeof(eAgentMode), enumValue);
			switch (mode)
			{
				case eAgentMode.Normal:
					return "1";
				case eAgentMode.Locked:
					return "2";
				case eAgentMode.Bypass:
					return "4";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// change _condition
		/// </summary>
		private void ToogleCondition()
		{
		    // Flips between And and Or, swapping the button text and moving the tooltip from one
		    // ToolTip component to the other. Any other value leaves everything unchanged.
		    switch (this._condition)
		    {
		        case eCondition.And:
		            _condition = eCondition.Or;
		            _btnCondition.Text = Messages.GetString("__btn_or__");
		            _ttAnd.RemoveAll();
		            _ttOr.SetToolTip(_btnCondition, Messages.GetString("__tool_tip_or__"));
		            break;
		        case eCondition.Or:
		            _condition = eCondition.And;
		            _btnCondition.Text = Messages.GetString("__btn_and__");
		            _ttOr.RemoveAll();
		            _ttAnd.SetToolTip(_btnCondition, Messages.GetString("__tool_tip_and__"));
		            break;
		    }
        }


        /// <summary>
		/// Fill the combobox with contant
		/// </summary>
		/// <param name="cbToFill">Combobox to fill</param>
		/// <param name="list">item to fill the combobox</param>
		protected void FillComboBox(ComboBox cbToFill, System.Collections.IEnumerable list)
		{
            // Each element is cast to string, so a non-string element throws. Items keep the
            // string as both text and value, nothing is preselected, and the box stays editable.
            foreach (string value in list)
			{
				var cbItem = new ExtXPChartManager.ComboBoxItem();
				cbItem.Text = value;
				cbItem.Value = value;
				cbToFill.Items.Add(cbItem);
			}
			cbToFill.SelectedIndex = -1;
			cbToFill.FlatStyle = FlatStyle.Standard;
			cbToFill.DropDownStyle = ComboBoxStyle.DropDown;
		}

		/// <summary>
		/// Enum overload: text is the member name and value is the enum itself; the first member is
		/// selected and the list is read-only.
		/// </summary>
		protected void FillComboBox(ComboBox cbToFill, Type enumType)
		{
			foreach (Enum enumentry in Enum.GetValues(enumType))
			{
				string value = enumentry.ToString();
				var cbItem = new ExtXPChartManager.ComboBoxItem();
				cbItem.Text = value;
				cbItem.Value = enumentry;
				cbToFill.Items.Add(cbItem);
			}
			cbToFill.SelectedIndex = 0;
			cbToFill.FlatStyle = FlatStyle.Flat;
			cbToFill.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		/// <summary>
		/// Parse all enum values, except excluded ones
		/// </summary>
		/// <param name="cbToFill"></param>
		/// <param name="enumType"></param>
		/// <param name="excludedValues">List of values to not add</param>
		protected void FillComboBox(ComboBox cbToFill, Type enumType, List<string> excludedValues)
		{
			foreach (Enum enumentry in Enum.GetValues(enumType))
			{
				// Exclusions are matched against member names; a null list excludes nothing.
				if (excludedValues == null || !excludedValues.Contains(enumentry.ToString()))
				{
					var cbItem = new ExtXPChartManager.ComboBoxItem();
					// The display text is looked up by enum value in ExtXPEvents.listEventNames,
					// so a member missing from that table throws.
					cbItem.Text = ExtXPEvents.listEventNames[enumentry];
					cbItem.Value = enumentry;
					cbToFill.Items.Add(cbItem);
				}
			}
			cbToFill.SelectedIndex = 0;
		}

		private void AlterTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			UpdatePanel();
		}


		#region Real time

		/// <summary>
		/// In real-time mode the Realtime button is disabled and Review is enabled; review mode is
		/// the reverse. Other code reads _btnRealTime.Enabled as the mode flag.
		/// </summary>
		private void SetRealTime(bool isRealTime)
		{
			_btnRealTime.Enabled = !isRealTime;
			EnablePageNavigation(!isRealTime);
			_btnReview.Enabled = isRealTime;
		}

		private void EnablePageNavigation(bool isEnable)
		{
			_cbPages.Enabled = isEnable;
			_btnPreviousPage.Enabled = isEnable;
			_btnNextPage.Enabled = isEnable;
			// The handler is detached while the combo is reset to a single "page 1 of 1" entry, so
			// the reset does not fire UpdatePanel again.
			if (!_cbPages.Enabled)
			{
				_cbPages.SelectedIndexChanged -= _cbPages_SelectedIndexChanged;
				_cbPages.BeginUpdate();
				_cbPages.Items.Clear();
				_cbPages.Items.Add(Messages.FormatString("__page__", 1, 1));
				// SelectedIndex is only set once the handle exists, because it cannot be set
				// before then.
				if (_cbPages.IsHandleCreated)
				{
					_cbPages.SelectedIndex = 0;
				}
				_cbPages.EndUpdate();
				_cbPages.SelectedIndexChanged += _cbPages_SelectedIndexChanged;
			}
		}

		/// <summary>
		/// Controller callback with the total count for the current query. It takes the page to
		/// request (the current combo index in review mode with results, otherwise 0) and asks for
		/// that page of alerts. Exceptions are logged silently.
		/// </summary>
		private void CountReceived(eAlertType type, int count)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new ThreadStart(() => CountReceived(type, count)));
					return;
				}

				int selectedIndex = -1;

				lock (_cbPages)
				{
					_totalLogCount = count;
					if (_btnRealTime.Enabled && _totalLogCount > 0)
					{
						// The index is read before LoadComboPage, which may rebuild the combo and
						// clamp the selection.
						selectedIndex = _cbPages.SelectedIndex;
						_cbPages.Enabled = true;
						LoadComboPage();
					}
					else
					{
						EnablePageNavigation(false);
						selectedIndex = 0;
					}
				}

				_MonitoringController.RequestAlerts(selectedIndex, _start, _end, _totalLogCount, _realFilter, _sortColumnNames[_sortColumnIndex], _sortOrderAsc, AlertsReceived, CountReceived);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SilentLog);
			}
		}

		/// <summary>
		/// The page count rounds up. For example, 250 logs at 100 per page gives 250/100 = 2 plus 1
		/// for the remainder, so 3 pages. The items are only rebuilt when that count differs from
		/// the current item count.
		/// </summary>
		private void LoadComboPage()
		{
			int logPerPage = Core.Instance.Configuration.AlertsPerPage;
			int nbPages = _totalLogCount / logPerPage;
			if (_totalLogCount % Core.Instance.Configuration.AlertsPerPage != 0)
			{
				++nbPages;
			}
			// Clamps the current index into 0..pages-1. A selection of 5 with 3 pages becomes 2,
			// and -1 becomes 0.
			_nbPages = Math.Max(0, Math.Min(_cbPages.SelectedIndex, nbPages - 1));
			if (nbPages != _cbPages.Items.Count)
			{
				_cbPages.BeginUpdate();
				_cbPages.Items.Clear();
				for (int i = 0; i < nbPages; ++i)
				{
					_cbPages.Items.Add(Messages.FormatString("__page__", i + 1, nbPages));
				}
				if (_cbPages.Items.Count > 0)
				{
					_cbPages.SelectedIndex = _nbPages;
				}
				_cbPages.EndUpdate();
			}
		}

		/// <summary>
		/// Fills the list with one page of alerts inside a BeginRefresh/EndRefresh pair, then
		/// writes the range label.
		/// </summary>
		private void AlertsReceived(eAlertType type, DalsaVioCollectionBase alerts)
		{
			if (InvokeRequired)
			{
				Invoke(new ThreadStart(() => AlertsReceived(type, alerts)));
				return;
			}

			lock (_plLogs)
			{
				_plLogs.BeginRefresh();
                _plLogs.SelectedLines.Clear();
                _plLogs.Lines.Clear();
				int firstLogCount;
				
				foreach (Log log in alerts)
				{
					CreateLine(log);
				}

                // The range is derived from the page index. For example, page index 2 at 100 per
                // page with 37 lines shows "Logs : 200-237/237". In real-time mode the label is
                // cleared.
                firstLogCount = _cbPages.SelectedIndex * Core.Instance.Configuration.AlertsPerPage;
				int lastLogCount = firstLogCount + _plLogs.Lines.Count;
				if (!_btnRealTime.Enabled)
				{
					_btNbLogs.Text = string.Empty;
				}
				else if (_totalLogCount > 0)
				{
                    _btNbLogs.Text = string.Format("Logs : {0}-{1}/{2}", firstLogCount, lastLogCount, _totalLogCount);
				}
				else
				{
                    _btNbLogs.Text = string.Format("Logs : {0}", 0);
				}
				_plLogs.EndRefresh();
			}
		}

		/// <summary>
		/// Moves one page back; on the first page nothing happens. Changing SelectedIndex raises
		/// _cbPages_SelectedIndexChanged, which reloads.
		/// </summary>
		private void _btnPreviousPage_Click(object sender, EventArgs e)
		{
			if (_cbPages.Enabled && _cbPages.Items.Count > 1)
			{
				int selectedPage = _cbPages.SelectedIndex - 1;
				if (selectedPage < 0)
				{
					return;
				}
				_cbPages.SelectedIndex = selectedPage;
			}
			
		}

		private void _btnNextPage_Click(object sender, EventArgs e)
		{
			if (_cbPages.Enabled && _cbPages.Items.Count > 1)
			{
				// Moves one page forward, clamped to the last page; both arrows need more than one
				// page.
				int selectedPage = _cbPages.SelectedIndex + 1;
				if (selectedPage > _cbPages.Items.Count - 1)
				{
					selectedPage = _cbPages.Items.Count - 1;
				}
				_cbPages.SelectedIndex = selectedPage;
			}
		}

		/// <summary>
		/// Reloads for the new page, then enables each arrow only if a page exists in that
		/// direction.
		/// </summary>
		private void _cbPages_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdatePanel();

			int selected = _cbPages.SelectedIndex;
			_btnPreviousPage.Enabled = selected > 0;
			_btnNextPage.Enabled = selected < _cbPages.Items.Count - 1;
		}

		/// <summary>
		/// Every filter control except the checkbox itself follows the checkbox state.
		/// </summary>
		private void UpdateFilterState()
		{
			bool isEnabled = _chbFilter.Checked;

			foreach (Control c in _flFilters.Controls)
                if (c != _chbFilter)
				    c.Enabled = isEnabled;
		}

		/// <summary>
		/// Starts a reload; the results arrive asynchronously through CountReceived and
		/// AlertsReceived. It can be called from the timer thread, so it re-invokes itself on the
		/// UI thread first.
		/// </summary>
		public void UpdatePanel()
		{
			if (InvokeRequired)
			{
				Invoke(new ThreadStart(() => UpdatePanel()));
				return;
			}

			UpdateFilterState();

            lock (_cbPages)
            {
                ComputeFilter();

                // Real-time mode: the window is the last hour up to now and the timer keeps
                // repeating the query. Review mode uses the filter manager's period and stops the
                // timer.
                if (!_btnRealTime.Enabled)
                {
                    _start = DateTime.Now.Subtract(TimeSpan.FromHours(1));
                    _end = DateTime.Now;
                    _alertTimer.Start();
                }
                else
                {
                    _start = this._logFilter.StartPeriod.Time;
                    this._end = this._logFilter.EndPeriod.Time;
                    _alertTimer.Stop();
                }

                string tzLabel = Messages.FormatString("from {0} to {1}", _start, _end);
                tbTimezoneLabel.Text = string.Format("{0} - {1}", tzLabel, _utcTimeZone);

                _realFilter = _chbFilter.Checked ? _filter : string.Empty;
                _MonitoringController.RequestCount(_start, _end, _realFilter, AlertsReceived, CountReceived);                
            }
		}

		private void _btnRealTime_Click(object sender, EventArgs e)
		{
			SetRealTime(true);
			UpdatePanel();
		}

		private void _btnReview_Click(object sender, EventArgs e)
		{
			SetRealTime(false);
			UpdatePanel();
		}

		/// <summary>
		/// The dialog starts with the shared period and time span, and the timer is paused while it
		/// is open.
		/// </summary>
		private void _btnOptions_Click(object sender, EventArgs e)
		{
			using (OptionsWindow window = new OptionsWindow())
			{
				window._timeSpanControl.StartDateTimePicker.Value = this._logFilter.StartPeriod.Time;
				window._timeSpanControl.EndDateTimePicker.Value = this._logFilter.EndPeriod.Time;
                window._timeSpanControl.DalsaVioTimeSpan = this._logFilter.TimeSpan;
				_alertTimer.Stop();
				if (window.ShowDialog(this) == DialogResult.OK)
				{
					// Allows changing start/end time from Options
					this._logFilter.StartPeriod.Time = window._timeSpanControl.StartDateTimePicker.Value;
					this._logFilter.EndPeriod.Time = window._timeSpanControl.EndDateTimePicker.Value;
					this._logFilter.TimeSpan = window._timeSpanControl.DalsaVioTimeSpan;
					// Changed settings are written back to Core's configuration; UpdatePanel then
					// reloads with the new period and page size.
					if (window.Options.AlertsPerPage != Core.Instance.Configuration.AlertsPerPage)
					{
						Core.Instance.Configuration.AlertsPerPage = window.Options.AlertsPerPage;
					}

					if (window.Options._AlertMonitotingInterval != Core.Instance.Configuration._AlertMonitotingInterval)
					{
						Core.Instance.Configuration._AlertMonitotingInterval = window.Options.AlertMonitotingInterval;
						_alertTimer.Interval = Core.Instance.Configuration._AlertMonitotingInterval;
					}
					UpdatePanel();
				}
				else if (!_btnRealTime.Enabled)
				{
					// On cancel the timer is only resumed in real-time mode, since review mode
					// never runs it.
					_alertTimer.Start();
				}
			}
		}

		#endregion

		#region Filters

		private void _btnAdd_Click(object sender, EventArgs e)
		{
			AddFilterItem();
		}

	    /// <summary>
	    /// Removes a closed filter from both the list and the flow panel, disposes it and reloads.
	    /// </summary>
	    protected void Item_OnFilterClosed(FilterItem filterItem)
		{
			_filterItems.Remove(filterItem);
			_flFilters.Controls.Remove(filterItem);
            filterItem.Dispose();

			UpdatePanel();
		}

		private void _tbSearch_TextChanged(object sender, EventArgs e)
		{
			_btnAdd.Enabled = _tbSearch.Text.Length > 0;
		}

		/// <summary>
		/// Compute filter
		/// </summary>
		protected virtual void ComputeFilter()
		{
		}

		private void _btnCondition_Click(object sender, EventArgs e)
		{
			ToogleCondition();
			if (_filterItems.Count > 0)
			{
				UpdatePanel();
			}
		}
		#endregion

		private void _chbFilter_CheckedChanged(object sender, EventArgs e)
		{
			UpdatePanel();
		}

		protected virtual void _cbFilterInfo_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void _btnRefresh_Click(object sender, EventArgs e)
		{
			UpdatePanel();
		}

		/// <summary>
		/// Clicking the current sort column flips the direction. Switching columns sorts ascending
		/// unless the previous column was 0. For example, moving from column 0 to 3 gives
		/// descending, and moving from 3 to 4 gives ascending.
		/// </summary>
		private void _plLogs_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			var column = _plLogs.Columns.Map[e.Column] as ListViewColumnEx;
            int absoluteIndex = column.AbsoluteIndex;
			if (!_sortColumnNames.ContainsKey(absoluteIndex))
			{
				return;
			}

			if (absoluteIndex == _sortColumnIndex)
			{
				_sortOrderAsc = !_sortOrderAsc;
			}
			else
			{
				_sortOrderAsc = _sortColumnIndex != 0;
			}
			_sortColumnIndex = absoluteIndex;

			UpdatePanel();
		}

		private void _tbSearch_KeyDown(object sender, KeyEventArgs e)
		{
			// Shared by the text box and the filter combo: Enter adds a filter when the visible
			// input has text.
			if (e.KeyCode == Keys.Return && ((_tbSearch.Visible && _tbSearch.Text.Length > 0) || (_cbFilterSearch.Visible && _cbFilterSearch.Text.Length > 0)))
			{
				AddFilterItem();
			}
		}

		private void ExportAlerts(IWin32Window sender, string filename)
		{
			_MonitoringController.ExportAlerts(filename, _start, _end, _totalLogCount, _realFilter, _sortColumnNames[_sortColumnIndex], _sortOrderAsc, AlertsReceived, CountReceived);
		}

		/// <summary>
		/// Export is skipped while ThreadedRequest reports a query in progress. release is set only
		/// past that check, so ReleaseQuery in finally runs exactly on that path, whether the
		/// export completes, is cancelled or throws.
		/// </summary>
		private void _btnExport_Click(object sender, EventArgs e)
		{
			bool release = false;
			try
			{
				if (ThreadedRequest.IsDoingQuery())
				{
					return;
				}
				release = true;
				using (SaveFileDialog saveDialag = new SaveFileDialog())
				{
					saveDialag.Filter = "TXT files (*.txt)|*.txt|CSV files (*.csv)|*.csv|XML files (*.xml)|*.xml";
					if (saveDialag.ShowDialog(this) == DialogResult.OK)
					{
						// The wait dialog runs ExportAlerts with the chosen file name, using the
						// current window, filter and sort.
						using (var wdv = new WaitDialogV2<string>(
							string.Empty,
							ExportAlerts,
							saveDialag.FileName,
							StaticImageList.eAnimations.Search))
						{
							wdv.ShowWaitDialog(this);
						}
						return;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.SilentLog);
			}
			finally
			{
				if (release)
				{
					ThreadedRequest.ReleaseQuery();
				}
			}
		}

		#endregion Private Methods

		private void _plLogs_SelectedIndexChanged(object sender, EventArgs e)
		{
			lbDescription.Text = string.Empty;
			if (_plLogs.SelectedLines.Count == 0)
			{
				return;
			}

			Log log = _plLogs.SelectedLines[0].Tag as Log;
			if (log == null)
			{
				return;
			}
			lbDescription.Text = log.Description;
		}

		private int _splitPosition = 0;

		/// <summary>
		/// Double-click collapses the description pane and remembers the position, or restores it.
		/// Before any collapse the stored position is 0, so restoring keeps it closed.
		/// </summary>
		private void splitterLogDesc_DoubleClick(object sender, EventArgs e)
		{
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

		/// <summary>
		///  Clean MenuItem
		/// </summary>
		/// <param name="menuItem"></param>
		protected void CleanSubItems(MenuItem menuItem)
		{
			// Always removes the first child until none remain, disposing each one.
			while (menuItem.MenuItems.Count > 0)
			{
				MenuItem mi = menuItem.MenuItems[0];
				menuItem.MenuItems.Remove(mi);
				mi.Dispose();
			}
		}

		

		#region DalsavioGeneratedCode

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer is stopped before being disposed, along with the designer components.
				_alertTimer.Stop();
				_alertTimer.Dispose();
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private DalsaVio._Controls.ToolBarEx _tbarMenu;
		private DalsaVio._Controls.ToolBarExButton _btnRefresh;
		protected DalsaVio._Controls.PropertyListView _plLogs;
		private DalsaVio._Controls.ToolBarExButton _btnPreviousPage;
		private DalsaVio._Controls.ToolBarExButton _btnNextPage;
		private DalsaVio._Controls.ToolBarExButton tbSpacer;
		/// <summary>
		/// Also used as the lock object for count and page updates in CountReceived and
		/// UpdatePanel.
		/// </summary>
		private ComboBox _cbPages;
		private DalsaVio._Controls.ToolBarExButton _btnReview;
		private DalsaVio._Controls.ToolBarExButton _btnRealTime;
		private DalsaVio._Controls.ToolBarEx _tBarTimezone;
		private DalsaVio._Controls.ToolBarExButton _btnOptions;
		protected FlowLayoutPanel _flFilters;
		protected ComboBox _cbFilterInfo;
		protected ComboBox _cbComparison;
		protected DalsaVio._Controls.TextBoxSearch _tbSearch;
		protected Button _btnAdd;
		private Button _btnCondition;
		private CheckBox _chbFilter;
		protected ComboBox _cbFilterSearch;
		private ToolTip _ttAnd;
		private ToolTip _ttOr;
		private DalsaVio._Controls.ToolBarExButton _btNbLogs;
		private DalsaVio._Controls.ToolBarExButton _btnExport;
		private System.ComponentModel.IContainer components;

		private DalsaVio._Controls.ToolBarExButton tbTimezoneLabel;
	    private DalsaVio._Controls.SplitterEx splitterLogDesc;
	    private Panel panelDescription;
	    private GroupBox gbDescription;
	    private Label lbDescription;

	    /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._btnRefresh = new DalsaVio._Controls.ToolBarExButton();
			this._tbarMenu = new DalsaVio._Controls.ToolBarEx();
			this._btnPreviousPage = new DalsaVio._Controls.ToolBarExButton();
			this.tbSpacer = new DalsaVio._Controls.ToolBarExButton();
			this._btnNextPage = new DalsaVio._Controls.ToolBarExButton();
			this._btnExport = new DalsaVio._Controls.ToolBarExButton();
			this._btnReview = new DalsaVio._Controls.ToolBarExButton();
			this._btnRealTime = new DalsaVio._Controls.ToolBarExButton();
			this._btnOptions = new DalsaVio._Controls.ToolBarExButton();
			this._btNbLogs = new DalsaVio._Controls.ToolBarExButton();
			this._tBarTimezone = new DalsaVio._Controls.ToolBarEx();
			this.tbTimezoneLabel = new DalsaVio._Controls.ToolBarExButton();
			this._plLogs = new DalsaVio._Controls.PropertyListView();
			this._flFilters = new System.Windows.Forms.FlowLayoutPanel();
			this._chbFilter = new System.Windows.Forms.CheckBox();
			this._cbFilterInfo = new System.Windows.Forms.ComboBox();
			this._cbComparison = new System.Windows.Forms.ComboBox();
			this._tbSearch = new DalsaVio._Controls.TextBoxSearch();
			this._cbFilterSearch = new System.Windows.Forms.ComboBox();
			this._btnAdd = new System.Windows.Forms.Button();
			this._btnCondition = new System.Windows.Forms.Button();
			this._cbPages = new System.Windows.Forms.ComboBox();
			this._ttAnd = new System.Windows.Forms.ToolTip(this.components);
			this._ttOr = new System.Windows.Forms.ToolTip(this.components);
			this.splitterLogDesc = new DalsaVio._Controls.SplitterEx();
			this.panelDescription = new System.Windows.Forms.Panel();
			this.gbDescription = new System.Windows.Forms.GroupBox();
			this.lbDescription = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
			this._flFilters.SuspendLayout();
			this.panelDescription.SuspendLayout();
			this.gbDescription.SuspendLayout();
			this.SuspendLayout();
			// 
			// _btnRefresh
			// 
			this._btnRefresh.Bounds = new System.Drawing.Rectangle(0, 0, 17, 21);
			this._btnRefresh.ImageIndex = 110;
			this._btnRefresh.Parent = this._tbarMenu;
			this._btnRefresh.Click += new System.EventHandler(this._btnRefresh_Click);
			// 
			// _tbarMenu
			// 
			this._tbarMenu.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this._btnRefresh,
            this._btnPreviousPage,
            this.tbSpacer,
            this._btnNextPage,
            this._btnExport,
            this._btnReview,
            this._btnRealTime,
            this._btnOptions,
            this._btNbLogs});
			this._tbarMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this._tbarMenu.ImageList = this.staticImageList1;
			this._tbarMenu.Location = new System.Drawing.Point(0, 0);
			this._tbarMenu.Name = "_tbarMenu";
			this._tbarMenu.Size = new System.Drawing.Size(829, 22);
			this._tbarMenu.TabIndex = 0;
			// 
			// _btnPreviousPage
			// 
			this._btnPreviousPage.Bounds = new System.Drawing.Rectangle(19, 0, 17, 21);
			this._btnPreviousPage.ImageIndex = 5;
			this._btnPreviousPage.Parent = this._tbarMenu;
			this._btnPreviousPage.Click += new System.EventHandler(this._btnPreviousPage_Click);
			// 
			// tbSpacer
			// 
			this.tbSpacer.Bounds = new System.Drawing.Rectangle(38, 0, 92, 21);
			this.tbSpacer.Enabled = false;
			this.tbSpacer.Parent = this._tbarMenu;
			this.tbSpacer.Text = "-------------------";
			// 
			// _btnNextPage
			// 
			this._btnNextPage.Bounds = new System.Drawing.Rectangle(132, 0, 17, 21);
			this._btnNextPage.ImageIndex = 4;
			this._btnNextPage.Parent = this._tbarMenu;
			this._btnNextPage.Click += new System.EventHandler(this._btnNextPage_Click);
			// 
			// _btnExport
			// 
			this._btnExport.Bounds = new System.Drawing.Rectangle(151, 0, 17, 21);
			this._btnExport.ImageIndex = 24;
			this._btnExport.Parent = this._tbarMenu;
			this._btnExport.Click += new System.EventHandler(this._btnExport_Click);
			// 
			// _btnReview
			// 
			this._btnReview.Bounds = new System.Drawing.Rectangle(170, 0, 57, 21);
			this._btnReview.ImageIndex = 98;
			this._btnReview.Parent = this._tbarMenu;
			this._btnReview.Text = "Review";
			this._btnReview.Click += new System.EventHandler(this._btnReview_Click);
			// 
			// _btnRealTime
			// 
			this._btnRealTime.Bounds = new System.Drawing.Rectangle(229, 0, 65, 21);
			this._btnRealTime.ImageIndex = 247;
			this._btnRealTime.Parent = this._tbarMenu;
			this._btnRealTime.Text = "Realtime";
			this._btnRealTime.Click += new System.EventHandler(this._btnRealTime_Click);
			// 
			// _btnOptions
			// 
			this._btnOptions.Bounds = new System.Drawing.Rectangle(296, 0, 59, 21);
			this._btnOptions.ImageIndex = 37;
			this._btnOptions.Parent = this._tbarMenu;
			this._btnOptions.Text = "Options";
			this._btnOptions.Click += new System.EventHandler(this._btnOptions_Click);
			// 
			// _btNbLogs
			// 
			this._btNbLogs.Bounds = new System.Drawing.Rectangle(357, 0, 47, 21);
			this._btNbLogs.Enabled = false;
			this._btNbLogs.Parent = this._tbarMenu;
			this._btNbLogs.Text = "From";
			// 
			// _tBarTimezone
			// 
			this._tBarTimezone.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.tbTimezoneLabel});
			this._tBarTimezone.Dock = System.Windows.Forms.DockStyle.Top;
			this._tBarTimezone.ImageList = this.staticImageList1;
			this._tBarTimezone.Location = new System.Drawing.Point(0, 22);
			this._tBarTimezone.Name = "_tBarTimezone";
			this._tBarTimezone.Size = new System.Drawing.Size(829, 24);
			this._tBarTimezone.TabIndex = 5;
			// 
			// tbTimezoneLabel
			// 
			this.tbTimezoneLabel.Bounds = new System.Drawing.Rectangle(0, 0, 17, 23);
			this.tbTimezoneLabel.Enabled = false;
			this.tbTimezoneLabel.Parent = this._tBarTimezone;
			// 
			// _plLogs
			// 
			this._plLogs.AutoScroll = true;
            this._plLogs.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this._plLogs.ClickableHeader = true;
			this._plLogs.Dock = System.Windows.Forms.DockStyle.Fill;
			this._plLogs.LineColoration = DalsaVio._Controls.ListViewColoration.Alternate;
			this._plLogs.Location = new System.Drawing.Point(0, 104);
			this._plLogs.Name = "_plLogs";
			this._plLogs.Size = new System.Drawing.Size(829, 353);
			this._plLogs.TabIndex = 1;
			this._plLogs.SelectedIndexChanged += new System.EventHandler(this._plLogs_SelectedIndexChanged);
			this._plLogs.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this._plLogs_ColumnClick);
			// 
			// _flFilters
			// 
			this._flFilters.AutoSize = true;
			this._flFilters.Controls.Add(this._chbFilter);
			this._flFilters.Controls.Add(this._cbFilterInfo);
			this._flFilters.Controls.Add(this._cbComparison);
			this._flFilters.Controls.Add(this._tbSearch);
			this._flFilters.Controls.Add(this._cbFilterSearch);
			this._flFilters.Controls.Add(this._btnAdd);
			this._flFilters.Controls.Add(this._btnCondition);
			this._flFilters.Dock = System.Windows.Forms.DockStyle.Top;
			this._flFilters.Location = new System.Drawing.Point(0, 46);
			this._flFilters.Name = "_flFilters";
			this._flFilters.Size = new System.Drawing.Size(829, 58);
			this._flFilters.TabIndex = 7;
			// 
			// _chbFilter
			// 
			this._chbFilter.AutoSize = true;
			this._chbFilter.Checked = true;
			this._chbFilter.CheckState = System.Windows.Forms.CheckState.Checked;
			this._chbFilter.Location = new System.Drawing.Point(3, 3);
			this._chbFilter.Name = "_chbFilter";
			this._chbFilter.Padding = new System.Windows.Forms.Padding(0, 4, 0, 0);
			this._chbFilter.Size = new System.Drawing.Size(54, 21);
			this._chbFilter.TabIndex = 6;
			this._chbFilter.Text = "Filtre :";
			this._chbFilter.UseVisualStyleBackColor = true;
			this._chbFilter.CheckedChanged += new System.EventHandler(this._chbFilter_CheckedChanged);
			// 
			// _cbFilterInfo
			// 
			this._cbFilterInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbFilterInfo.FormattingEnabled = true;
			this._cbFilterInfo.Location = new System.Drawing.Point(63, 4);
			this._cbFilterInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
			this._cbFilterInfo.Name = "_cbFilterInfo";
			this._cbFilterInfo.Size = new System.Drawing.Size(121, 21);
			this._cbFilterInfo.TabIndex = 0;
			this._cbFilterInfo.SelectedIndexChanged += new System.EventHandler(this._cbFilterInfo_SelectedIndexChanged);
			// 
			// _cbComparison
			// 
			this._cbComparison.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbComparison.FormattingEnabled = true;
			this._cbComparison.Location = new System.Drawing.Point(190, 4);
			this._cbComparison.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
			this._cbComparison.Name = "_cbComparison";
			this._cbComparison.Size = new System.Drawing.Size(121, 21);
			this._cbComparison.TabIndex = 1;
			// 
			// _tbSearch
			// 
			this._tbSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this._tbSearch.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._tbSearch.ButtonSearchVisible = true;
			this._tbSearch.DefaultMessage = "";
			this._tbSearch.Location = new System.Drawing.Point(317, 5);
			this._tbSearch.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
			this._tbSearch.MenuSearchVisible = false;
			this._tbSearch.Name = "_tbSearch";
			this._tbSearch.Size = new System.Drawing.Size(189, 20);
			this._tbSearch.TabIndex = 4;
			this._tbSearch.TextChanged += new System.EventHandler(this._tbSearch_TextChanged);
			this._tbSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tbSearch_KeyDown);
			// 
			// _cbFilterSearch
			// 
			this._cbFilterSearch.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this._cbFilterSearch.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this._cbFilterSearch.FormattingEnabled = true;
			this._cbFilterSearch.Location = new System.Drawing.Point(512, 4);
			this._cbFilterSearch.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
			this._cbFilterSearch.Name = "_cbFilterSearch";
			this._cbFilterSearch.Size = new System.Drawing.Size(189, 21);
			this._cbFilterSearch.TabIndex = 7;
			this._cbFilterSearch.Visible = false;
			this._cbFilterSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tbSearch_KeyDown);
			// 
			// _btnAdd
			// 
			this._btnAdd.Enabled = false;
			this._btnAdd.Location = new System.Drawing.Point(707, 3);
			this._btnAdd.Name = "_btnAdd";
			this._btnAdd.Size = new System.Drawing.Size(77, 23);
			this._btnAdd.TabIndex = 3;
			this._btnAdd.Text = "Add";
			this._btnAdd.UseVisualStyleBackColor = true;
			this._btnAdd.Click += new System.EventHandler(this._btnAdd_Click);
			// 
			// _btnCondition
			// 
			this._btnCondition.AutoSize = true;
			this._btnCondition.Location = new System.Drawing.Point(3, 32);
			this._btnCondition.Name = "_btnCondition";
			this._btnCondition.Size = new System.Drawing.Size(62, 23);
			this._btnCondition.TabIndex = 5;
			this._btnCondition.Text = "OR";
			this._btnCondition.UseVisualStyleBackColor = true;
			this._btnCondition.Click += new System.EventHandler(this._btnCondition_Click);
			// 
			// _cbPages
			// 
			this._cbPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cbPages.DropDownWidth = 75;
			this._cbPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.1F);
			this._cbPages.ItemHeight = 12;
			this._cbPages.Location = new System.Drawing.Point(39, 1);
			this._cbPages.Name = "_cbPages";
			this._cbPages.Size = new System.Drawing.Size(91, 20);
			this._cbPages.TabIndex = 3;
			this._cbPages.SelectedIndexChanged += new System.EventHandler(this._cbPages_SelectedIndexChanged);
			// 
			// splitterLogDesc
			// 
			this.splitterLogDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterLogDesc.Location = new System.Drawing.Point(0, 457);
			this.splitterLogDesc.MinExtra = 0;
			this.splitterLogDesc.MinSize = 0;
			this.splitterLogDesc.Name = "splitterLogDesc";
			this.splitterLogDesc.Size = new System.Drawing.Size(829, 7);
			this.splitterLogDesc.TabIndex = 8;
			this.splitterLogDesc.TabStop = false;
			this.splitterLogDesc.DoubleClick += new System.EventHandler(this.splitterLogDesc_DoubleClick);
			// 
			// panelDescription
			// 
			this.panelDescription.AutoScroll = true;
            this.panelDescription.Controls.Add(this.gbDescription);
			this.panelDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelDescription.Location = new System.Drawing.Point(0, 464);
			this.panelDescription.Name = "panelDescription";
			this.panelDescription.Size = new System.Drawing.Size(829, 67);
			this.panelDescription.TabIndex = 9;
			// 
			// gbDescription
			// 
			this.gbDescription.AutoSize = true;
            this.gbDescription.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.gbDescription.Controls.Add(this.lbDescription);
			this.gbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDescription.Location = new System.Drawing.Point(0, 0);
			this.gbDescription.Name = "gbDescription";
			this.gbDescription.Padding = new System.Windows.Forms.Padding(5);
			this.gbDescription.Size = new System.Drawing.Size(829, 67);
			this.gbDescription.TabIndex = 0;
			this.gbDescription.TabStop = false;
			this.gbDescription.Text = "__g_column_description__";
			// 
			// lbDescription
			// 
			this.lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDescription.Location = new System.Drawing.Point(5, 18);
			this.lbDescription.Margin = new System.Windows.Forms.Padding(5);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Padding = new System.Windows.Forms.Padding(5);
			this.lbDescription.Size = new System.Drawing.Size(819, 44);
			this.lbDescription.TabIndex = 0;
			// 
			// ExtXPMonitoringPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._plLogs);
			this.Controls.Add(this.splitterLogDesc);
			this.Controls.Add(this._flFilters);
			this.Controls.Add(this._tBarTimezone);
			this.Controls.Add(this._cbPages);
			this.Controls.Add(this._tbarMenu);
			this.Controls.Add(this.panelDescription);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.Name = "ExtXPMonitoringPanel";
			this.Size = new System.Drawing.Size(829, 531);
			((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
			this._flFilters.ResumeLayout(false);
			this._flFilters.PerformLayout();
			this.panelDescription.ResumeLayout(false);
			this.panelDescription.PerformLayout();
			this.gbDescription.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#endregion DalsavioGeneratedCode
	}
}
