/*
 * Drives one dashboard chart from query to screen: it builds a query from the chart's settings,
 * runs it through a query helper, then binds, translates, resizes and restyles the chart on the UI
 * thread. FillAndDisplayChart is the entry point: it shows the loading control, clears the chart,
 * fills the shared ChartDataSet, raises AfterQueryProcessed and hands the data to RefreshChart,
 * which ends in UpdateChartAreaLayout. That layout step either shows the data or a status image
 * and a bottom title for error, cancellation or no data. Pivot results become one line series per
 * row, and a checkable legend list lets the user hide series while the Y axis is re-scaled. Calls
 * that arrive from worker threads are marshalled onto the chart's thread before any control is
 * touched.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Utils;
using PaintEventHandler = Dundas.Charting.WinControl.PaintEventHandler;

namespace DalsaVio.VelraBex.Reporting {
	/// <summary>
	/// Wraps one Chart control, which it tags with itself, and keeps the query parameters, the
	/// loaded DataSet and the extra legend controls for that chart.
	/// </summary>
	[Serializable]
	public class ChartManager {
#region delegate
		/// <summary>
		/// Raised with the loaded DataSet after a query succeeds and before the chart is refreshed.
		/// </summary>
		public delegate void				ChartQueryProcessed     (DataSet ds);
		internal delegate void				FillChartDelegate       (Object state);
		/// <summary>
		/// Delegates from here on let methods re-invoke themselves on the UI thread when a worker
		/// thread calls them.
		/// </summary>
		private delegate void				ReloadControlPanelDelegate();
		public delegate string				FormatLabelDelegate     (long value);
		private delegate void				SetPicVisDelegate       (bool val);
		private delegate void				ClearChartDelegate      ();
		private delegate void				BuildChartLineFromPivotQueryDelegate();
		private delegate bool				LabelsMayBeOverlappedDelegate(int minPercentage);
		private delegate void				AddItemsLoLegendDataDelegate();
#endregion

#region struct
		/// <summary>
		/// Placeholder names that FormatQuery writes into a query and UpdatedQuery later swaps for
		/// real values.
		/// </summary>
		public struct sProcStockKeywords {
			public const string 			IPSTART         = "@ipStart";
			public const string 			IPEND           = "@ipEnd";
			public const string 			HOSTNAME        = "@hostName";
			public const string 			USERID          = "@userId";
			public const string 			ADNAME          = "@adName";
			public const string				STARTDATE       = "@startDate";
			public const string				ENDDATE         = "@endDate";
			public const string 			TOP             = "@topValue";
			public const string 			DEVICE          = "@deviceName";
		}
		/// <summary>
		/// Chart heights that RefreshChart picks by row count for stacked bar charts.
		/// </summary>
		private struct sChartHeight {
			public const int 				HEIGHT_300      = 300;
			public const int 				HEIGHT_500      = 500;
			public const int 				HEIGHT_700      = 700;
		}
#endregion

#region var
		/// <summary>
		/// Cap on the series left enabled when a pivot query builds more line series than this.
		/// </summary>
		private const int 					MAX_NB_SERIES       = 7;
		public event 	ChartQueryProcessed AfterQueryProcessed;
		/// <summary>
		/// True from the start of FillAndDisplayChart until the query returns or fails;
		/// CancelGeneration does nothing while it is false.
		/// </summary>
		private bool							_executingQuery;
		private BodyUpdatedCallBack				_updateBody;
		private Thread 							_fillingTitleThread;
		/// <summary>
		/// Set from outside to ask the next PrePaint to run UpdateChartVisibility once; PrePaint
		/// clears it again.
		/// </summary>
		private bool 							_GenerationLaunched;
		private DashBoardBody 					_parent;
		/// <summary>
		/// When false, ShowLoadingPanel always hides the loading control.
		/// </summary>
		private bool                            _ShowLoading = true;
		private object 							_tag;
		private ThreadExecuteQuery 				_queryThread;
		private bool							_changeCursorWhenMoveOverDataPoint;
		private bool							_builChartFromPivot;
		private DataSet 						_chartDataSet;
		private bool							_changeCursorWhenMoveOverLegendItem;
		private bool							_explodDataPointOnMouseDown;
		private FormatLabelDelegate 			_formatLabelCallBack;
		/// <summary>
		/// -1 turns off the tooltip override in DisplayToolTipTextOnDataPointMouseMove.
		/// </summary>
		private int								_additionalSerieIndexToDisplayInToolTip = -1;
		private bool							_translateXValues;
		private bool							_translateYValues;
		/// <summary>
		/// Title texts as they were before any placeholder was filled, rebuilt by SaveTitles.
		/// </summary>
		private List<String> 					_titles;
		private LoadingControl 					_loadingCtrl;
		private Chart 							_chartObject;
		private string 							_Query;
		private bool							_updateHours;
		private bool							_updateDateToLocalTime;
		private string 							_procStockId;
		private long 							_ipStart;
		/// <summary>
		/// Defaults to the top of the unsigned 32-bit range, so the default IP range runs from 0 to
		/// that maximum.
		/// </summary>
		private long 							_ipEnd = UInt32.MaxValue;
		private long 							_timeStampStart;
		private long 							_timeStampEnd;
		/// <summary>
		/// When true, RefreshChart fills the title at _titleIndexDisplayedAsValue with the first
		/// cell of the result.
		/// </summary>
		private bool							_displayChartAsLabel;
		private int								_titleIndexDisplayedAsValue;
		/// <summary>
		/// When false, an empty but non-null result still counts as displayable in
		/// UpdateChartAreaLayout.
		/// </summary>
		private bool							_showNodataImage = true;
		private bool							_legendIsVisible;
		private string 							_nbDisplayedMessage;   	
		private LegendItemList 					_legendList;
		private Panel							_panel;
		private Panel							_buttonPanel;
		private ButtonEx							_button;
		private ClearTypeLabel					_nbDisplayedLabel;
		private string 							_nbDisplayedText;
#endregion

#region properties
		public BodyUpdatedCallBack							UpdateBody {set {_updateBody = value;} get { return _updateBody;} }
		public Thread 									 	FillingTitleThread {get { return _fillingTitleThread; } set { _fillingTitleThread = value;}}
		public bool 									 	GenerationLaunched {get { return _GenerationLaunched; } set { _GenerationLaunched = value;}}
		public DashBoardBody 								ParentBody {get { return _parent; } set { _parent = value;}}
		public Object 									 	Tag {get { return _tag; } set { _tag = value;}}
		/// <summary>
		/// Every read builds a new query helper from the current Query with all placeholders
		/// replaced, so parameter changes made before a read always apply.
		/// </summary>
		internal ThreadExecuteQuery							QueryThread {get { _queryThread = new ThreadExecuteQuery(UpdatedQuery(Query), ChartObject, LoadingCtrl); return _queryThread; } set { _queryThread = value;}}
		public bool 										ShowLoading{get { return _ShowLoading; } set { _ShowLoading = value;}}
		public bool											ChangeCursorWhenMoveOverDataPoint {get {return _changeCursorWhenMoveOverDataPoint;} set {_changeCursorWhenMoveOverDataPoint = value;}}
		/// <summary>
		/// Turning pivot building on also makes the legend visible.
		/// </summary>
		public bool											BuilChartFromPivot {get { return _builChartFromPivot; } set { _builChartFromPivot = value; if (_builChartFromPivot) LegendIsVisible = true; }}
		public DataSet										ChartDataSet {get {return _chartDataSet;} set {_chartDataSet = value;}}
		public bool											ChangeCursorWhenMoveOverLegendItem {get {return _changeCursorWhenMoveOverLegendItem;} set {_changeCursorWhenMoveOverLegendItem = value;}}
		/// <summary>
		/// Subscribes the explode handler only when the value goes from false to true, so setting
		/// true twice adds a single handler.
		/// </summary>
		public bool 										ExplodDataPointOnMouseDown {get { return _explodDataPointOnMouseDown; } set { if (!_explodDataPointOnMouseDown && value) ChartObject.MouseDown += new MouseEventHandler(Chart_ExplodDataPointOnMouseDown); _explodDataPointOnMouseDown = value;}}
		/// <summary>
		/// An index at or past the current series count is stored as -1, which turns the tooltip
		/// override off.
		/// </summary>
		public int											AdditionalSerieIndexToDisplayInToolTip {get {return _additionalSerieIndexToDisplayInToolTip;} set {if (value>=ChartObject.Series.Count) _additionalSerieIndexToDisplayInToolTip=-1; else _additionalSerieIndexToDisplayInToolTip = value; }}
		public FormatLabelDelegate							FormatLabelCallBack {get { return _formatLabelCallBack; } set { _formatLabelCallBack = value; }}
		public bool 										TranslateXValues {get { return _translateXValues; } set { _translateXValues = value;}}
		public bool 										TranslateYValues {get { return _translateYValues; } set { _translateYValues = value;}}
		public List<String> 								TitlesStr {get { return _titles; } set { _titles = value;}}
		public LoadingControl								LoadingCtrl {get { return _loadingCtrl; } set { _loadingCtrl = value;}}
		public Chart 										ChartObject{get { return _chartObject; } set { _chartObject = value;}}
		public string 										Query {get { return _Query; } set { _Query = value;}}
		public bool											UpdateHours {get { return _updateHours; } set { _updateHours = value;}}
		public bool											UpdateDateToLocalTime {get {return _updateDateToLocalTime;} set {_updateDateToLocalTime = value;}}
		public string 										ProcStockId {get { return _procStockId; } set { _procStockId = value;}}
		public long 										IpStart {get { return _ipStart; } set { _ipStart = value;}}
		public long											IpEnd {get { return _ipEnd; } set { _ipEnd = value; }}
		public long											TimeStampStart {get { return _timeStampStart; } set { _timeStampStart = value;}}
		public long											TimeStampEnd {get { return _timeStampEnd; } set { _timeStampEnd = value;}}
		public bool											DisplayChartAsLabel {get {return _displayChartAsLabel;} set {_displayChartAsLabel = value;}}
		public int											TitleIndexDisplayedAsValue {get {return _titleIndexDisplayedAsValue;} set {_titleIndexDisplayedAsValue = value;}}
		public bool											ShowNodataImage {get {return _showNodataImage;} set {_showNodataImage = value;}}
		public bool											LegendIsVisible {get {return _legendIsVisible;} set {_legendIsVisible = value;}}
		public string 										NbDisplayedMessage {get { return _nbDisplayedMessage; } set { _nbDisplayedMessage = value; }}
		public ClearTypeLabel 									NbDisplayedLabel {get { return _nbDisplayedLabel; } set { _nbDisplayedLabel = value; }}
		public string 										NbDisplayedText {get { return _nbDisplayedText; } set { _nbDisplayedText = value; }}
#endregion

		/// <summary>
		/// Registers itself with the parent body, hooks the chart's events and palette, and adds
		/// the legend button only for line charts when the parent asks for it. ChartTitle is set
		/// before SaveTitles so the saved list holds the translated title; the loading control must
		/// exist before CenterLoadingControl reads its size.
		/// </summary>
		public ChartManager(DashBoardBody parent, Chart chart, string chartTitle, string valueX, string valueY) {
			ParentBody = parent;
			ParentBody.ChartManagerList.Add(this);
			ParentBody.ReportFocused = false;
			_chartObject = chart;
			_chartObject.Tag = this;
			_chartObject.Resize				+= new EventHandler(_chartObject_Resize);
			_chartObject.PrePaint			+= new PaintEventHandler(_chartObject_PrePaint);
			_chartObject.PostPaint			+= new PaintEventHandler(_chartObject_PostPaint);
			_chartObject.BorderLineColor = DashBoard.ChartBorderColor;
			_chartObject.MouseMove			+= new MouseEventHandler(_chartObject_MouseMove);
			_chartObject.PaletteCustomColors = new Color[] { Color.RoyalBlue, Color.IndianRed, Color.Olive, Color.Red, Color.Brown, Color.RosyBrown, Color.BurlyWood, Color.DarkGray, Color.Violet, Color.Sienna, Color.Black, 
															Color.GreenYellow, Color.Crimson, Color.DarkOrange, Color.Green, Color.DeepSkyBlue, Color.DeepPink, Color.MediumBlue, Color.Tomato, Color.Plum, Color.MediumSlateBlue, Color.MediumVioletRed

			};
			// Series 0 must exist before its type is read, hence the count check first.
			if (_chartObject.Series.Count>0 && _chartObject.Series[0].Type == SeriesChartType.Line && parent.ShowLegendButtonInCharts)
				AddLegendItemButton();
			ChartTitle                        = chartTitle;
			LegendIsVisible = chart.Legends[0].Enabled;
			if (_chartObject.Series.Count > 0)
				SetSerie(valueX, valueY);
			SaveTitles();
			AddLoadingControl();
			CenterLoadingControl();
		}

		#region Private Sub
		/// <summary>
		/// When the chart runs past the top or bottom of the parent body, a focused report ignores
		/// the move, while an unfocused one asks the parent to select the chart below the bottom
		/// edge; only a chart fully inside the body takes focus.
		/// </summary>
		private void _chartObject_MouseMove(object sender, MouseEventArgs e) {
			if (ParentBody.ReportFocused) {
				if (_chartObject.Location.Y<0 || _chartObject.Location.Y+_chartObject.Size.Height>ParentBody.Size.Height)
                    return;
			}
			if (!ParentBody.ReportFocused) {
				if (_chartObject.Location.Y<0 || _chartObject.Location.Y+_chartObject.Size.Height>ParentBody.Size.Height) {
					ParentBody.SelectNextChart(_chartObject.Location.Y + _chartObject.Size.Height);
					return;
				}
			}

			_chartObject.Focus();
		}
		private void _chartObject_PostPaint(object sender, ChartPaintEventArgs e) {
		}
		/// <summary>
		/// Runs UpdateChartVisibility at most once per generation, inside a suspended layout on the
		/// parent, then clears the flag so later repaints skip it.
		/// </summary>
		private void _chartObject_PrePaint(object sender, ChartPaintEventArgs e) {
			if (!GenerationLaunched) return; 
			ParentBody.SuspendLayout();
			UpdateChartVisibility();
			ParentBody.ResumeLayout();
			GenerationLaunched = false;
		}

		/// <summary>
		/// Builds the hidden legend list docked inside a right-hand panel, and a top strip holding
		/// the count label and the toggle button. The panels are only added to the chart by
		/// FillLegendListAndSetNbLabel and removed by ClearChart.
		/// </summary>
		private void			AddLegendItemButton() {
			_legendList = new LegendItemList();
			_legendList.Visible = false;
			_legendList.Dock = DockStyle.Top;
			_legendList.ListViewControl.ItemChecked += new ItemCheckedEventHandler(ListViewControl_ItemChecked);
			_legendList.Padding = new Padding(0, 5, 0, 0);
			_panel = new Panel();
			_panel.BorderStyle = BorderStyle.None;
			_panel.Dock = DockStyle.Right;
			_panel.BackColor = Color.Transparent;
			_panel.Width = _legendList.Width;
			_panel.Padding = new Padding(0, 0, 5, 0);
			_button = new ButtonEx();
			_button.Width = 22;
			_button.Dock = DockStyle.Right;
			_button.Image = _Resources.Shared.generic_navigation_triangle_down;
			_button.Click += new EventHandler(button_Click);
			_nbDisplayedLabel = new ClearTypeLabel();
			_nbDisplayedLabel.Text = string.Empty;
			_nbDisplayedLabel.Dock = DockStyle.Right;
			_nbDisplayedLabel.AutoSize = true;
			_nbDisplayedLabel.TextAlign = ContentAlignment.MiddleCenter;
			_nbDisplayedLabel.Font = new Font("", 7f);
			_buttonPanel = new Panel();
			_buttonPanel.Size = new Size(400, 20);
			_buttonPanel.BorderStyle = BorderStyle.None;
			_buttonPanel.Dock = DockStyle.Top;
			_buttonPanel.BackColor = Color.Transparent;
			_buttonPanel.Controls.Add(_nbDisplayedLabel);
			_buttonPanel.Controls.Add(_button);
			_buttonPanel.Padding = new Padding(0, 5, 5, 0);
			_buttonPanel.Visible=true;
			
			_panel.Controls.Add(_legendList);
		}

		/// <summary>
		/// Disposes the cached DataSet, the DataSet bound as data source, and every point and
		/// series of the chart.
		/// </summary>
		public void				Dispose() {
			if (ChartDataSet != null)
				ChartDataSet.Dispose();
			if (ChartObject.DataSource != null && ChartObject.DataSource is DataSet) 
				(ChartObject.DataSource as DataSet).Dispose();
			foreach (Series s in ChartObject.Series) {
				foreach (DataPoint p in s.Points) 
					p.Dispose();
				s.Dispose();
			}
		}
		/// <summary>
		/// Reacts only while the list has focus, so check changes made in code while the list is
		/// filled do not toggle series. Unchecking the last checked item re-checks it, so at least
		/// one series stays enabled.
		/// </summary>
		private void			ListViewControl_ItemChecked(object sender, ItemCheckedEventArgs e) {
			if(!(sender as ListView).Focused)
				return;
			ListViewItem item = e.Item;
			if (item == null || item.Tag == null) return;
			if (_legendList.NumberOfCheckedItems == 0) {
				item.Checked = true;
				return;
			}
			(item.Tag as Series).Enabled = item.Checked;
			// NbDisplayedMessage is a message key whose text receives "checked/total", for example
			// "3/7" with three of seven series shown; the Y axis is then rescaled for the series
			// still enabled.
			_nbDisplayedLabel.Text = NbDisplayedText = string.Format(Messages.GetString(NbDisplayedMessage), _legendList.NumberOfCheckedItems + "/" + _legendList.NumberOfItems);
			AjustYaxis();
		}
		/// <summary>
		/// Toggles the legend list and flips the arrow image to match its visibility.
		/// </summary>
		private void			button_Click(object sender, EventArgs e) {
			_legendList.Visible = !_legendList.Visible;
			_button.Image = _legendList.Visible ? _Resources.Shared.generic_navigation_triangle_up : _Resources.Shared.generic_navigation_triangle_down;
		}
		/// <summary>
		/// Rebuilds the list with one checkable item per series, showing its tooltip text and
		/// tagged with the series, so ListViewControl_ItemChecked can reach the series back.
		/// </summary>
		private void			FillLegendListAndSetNbLabel() {
			try {
				if (_chartObject.Series.Count==0)
					ShowLegendListPanel(false);
				_legendList.ListViewControl.Items.Clear();
				foreach (Series serie in _chartObject.Series) {
					ListViewItem item = new ListViewItem(serie.ToolTip);
					item.Checked = serie.Enabled;
					item.Tag = serie;
					_legendList.ListViewControl.Items.Add(item);
				}
				NbDisplayedText = string.Format(Messages.GetString(NbDisplayedMessage), _legendList.NumberOfCheckedItems + "/" + _legendList.NumberOfItems);
				_nbDisplayedLabel.Text = NbDisplayedText;
				// The panels are added only once; ClearChart removes them again before each new
				// run.
				if (!ChartObject.Controls.Contains(_panel))
					ChartObject.Controls.Add(_panel);
				if (!ChartObject.Controls.Contains(_buttonPanel))
					ChartObject.Controls.Add(_buttonPanel);
			}
			catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}
		/// <summary>
		/// Records each title text and hides every title still holding a "{0}" placeholder until a
		/// query fills it.
		/// </summary>
		private void			SaveTitles() {
			_titles = new List<string>();
			foreach(Title t in _chartObject.Titles) {
				_titles.Add(t.Text);
				t.Visible = !t.Text.Contains("{0}");
			}
		}
		/// <summary>
		/// Recentres the loading control after a resize, except when running from the Windows
		/// service.
		/// </summary>
		private void			_chartObject_Resize(object sender, EventArgs e) {
			if (ReportingConfiguration.FromWindowsService)
				return;
			CenterLoadingControl();
		}
		private void			AddLoadingControl() {
			_loadingCtrl = new LoadingControl();
			_loadingCtrl.Size = new Size(80, 80);
			_loadingCtrl.Visible = false; 
			_chartObject.Controls.Add(_loadingCtrl);
		}
		/// <summary>
		/// Places the loading control in the middle of the chart; a chart of 400 by 300 with an 80
		/// by 80 control gives the point (160, 110). A call from another thread is posted to the
		/// control's thread and returns at once.
		/// </summary>
		public void				CenterLoadingControl() {
			if (_loadingCtrl.InvokeRequired) {
				_loadingCtrl.BeginInvoke(new ReloadControlPanelDelegate(CenterLoadingControl));
				return;
			}
			_loadingCtrl.Location = new Point(_chartObject.Width/2 - _loadingCtrl.Width/2, _chartObject.Height/2 - _loadingCtrl.Height/2);
		}
		#endregion
		#region Methods
		/*	If a stored procedure is used to generate data for the chart, this method can be user in order to
			"linked the parameters in the stored procedure with automatic parameters of the chart. 
			ChartManager can use the following keyword whoch are not specific to any chart, that is to say:   
				[@startDate]	= First date to be used by the stored procedure (Format: unix date int) (default)
				[@endDate]		= Second date to be used by the stored procedure (Format: unix date int) (default)
				[@hostName]		= Host name to be used by the the stored procedure (i.e: Machine name) (default)	
				[@userId]		= User name id to be used by the stored procedure (default)*/
		public string UpdatedQuery(string m_query) {
			// Plain text replacement of each placeholder: numbers go in as their ToString form,
			// and user id, host name and device name have single quotes doubled as in a SQL string
			// literal.
			return m_query.Replace("@ipStart",					this.IpStart.ToString())
						  .Replace("@ipEnd",					this.IpEnd.ToString())
						  .Replace("@startDate", 				this.TimeStampStart.ToString())
						  .Replace("@endDate",					this.TimeStampEnd.ToString())
						  .Replace("@topValue",					this.ParentBody.TopValue.ToString())
						  .Replace("@userId",					this.ParentBody.UserId.ToString().Replace("'", "''"))
						  .Replace("@hostName",					this.ParentBody.HostName.Replace("'", "''"))
					      .Replace("@deviceName",				this.ParentBody.DeviceName.ToString().Replace("'", "''"));
		
		}
		/* The properties of the chart manager are concatenated with the stored procedure query to produce a fullQyery.
		 * This method returns the [fullQuery] string formated. */
		public static string FormatQuery(string m_query) {
			// The string array fills the format items in order, so "{0}" becomes "@startDate",
			// "{1}" "@endDate", "{2}" "@hostName", "{3}" "@userId" and "{4}" "@topValue", ready
			// for UpdatedQuery.
			return string.Format(m_query, new string[] { 
					sProcStockKeywords.STARTDATE,
					sProcStockKeywords.ENDDATE,
					sProcStockKeywords.HOSTNAME,
					sProcStockKeywords.USERID,
					sProcStockKeywords.TOP
			});
		}
		/// <summary>
		/// Only acts while a query is running: hides the loading and legend panels, clears the
		/// chart and drops the DataSet so the layout shows its status view.
		/// </summary>
		public void				CancelGeneration() {
			if (!_executingQuery)
				return;
			ShowLoadingPanel(false);
			ShowLegendListPanel(false);
			ClearChart();
			ChartDataSet = null;
			UpdateChartAreaLayout();
		}
		/// <summary>
		/// The query fills _chartDataSet through the ref argument. When cancellation was requested
		/// meanwhile, the chart is left as cleared and no event is raised.
		/// </summary>
		public void				FillAndDisplayChart() {
			_executingQuery = true;
			try {
				ShowLoadingPanel(true);
				ClearChart();
				QueryThread.ExecuteQuery(ref _chartDataSet);
				_executingQuery = false;
				if (!ReportingConfiguration.CancelChartGeneration) {
					UpdateChartBarWidth(_chartDataSet);
					if (AfterQueryProcessed != null)
						AfterQueryProcessed(_chartDataSet);
					RefreshChart(_chartDataSet);
				}
			}
			catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
				_executingQuery = false;
				ShowLoadingPanel(false);
				ChartDataSet = null;
				UpdateChartAreaLayout();
			}
		}
		/// <summary>
		/// With fewer than 5 rows, stacked bars get a fixed width of 40 pixels; with 5 or more the
		/// attribute is set to null again so the chart sizes bars itself.
		/// </summary>
		private void			UpdateChartBarWidth(DataSet ds) {
			if (!DataSetHasData(ds))
				return;
			if (ds.Tables[0].Rows.Count < 5) {
				foreach (Series s in ChartObject.Series) {
					if (s.Type == SeriesChartType.StackedBar || s.Type == SeriesChartType.StackedBar100)
						s["PixelPointWidth"] = "40";
				}
			} else {
				foreach (Series s in ChartObject.Series) {
					if (s.Type == SeriesChartType.StackedBar || s.Type == SeriesChartType.StackedBar100)
						s["PixelPointWidth"] = null;
				}
			}
		}
		/// <summary>
		/// The title is made transparent until RefreshTitle writes the result and turns it black.
		/// In the Windows service the title query runs on the calling thread; otherwise it runs on
		/// a new thread kept in FillingTitleThread.
		/// </summary>
		public void				UpdateChartTitle(string titleFormat, Title chartTitle, string query, UpdateTitleCallBack updateTitleCallback) {
			try {
				chartTitle.Color = Color.Transparent;
				ThreadFillDynamicTitles threadfillDynamicTitle = new ThreadFillDynamicTitles(ChartObject, UpdatedQuery(query), titleFormat, chartTitle, new UpdateTitleCallBack(RefreshTitle));
				threadfillDynamicTitle.UpdateTitleCallback = updateTitleCallback;
				if (ReportingConfiguration.FromWindowsService)
					threadfillDynamicTitle.ExecuteQueryTitle();
				else {
					FillingTitleThread = new Thread(new ThreadStart(threadfillDynamicTitle.ExecuteQueryTitle));
					FillingTitleThread.Start();
				}
			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}

		/// <summary>
		/// Binds series 0 to the given X and Y members; the constructor only calls it when a series
		/// exists.
		/// </summary>
		private void			SetSerie(string valueX, string valueY) {
			_chartObject.Series[0].ValueMembersY = valueY;
			_chartObject.Series[0].ValueMemberX = valueX;
		}
		/// <summary>
		/// Appends a series bound to the given members, enabled or not as asked.
		/// </summary>
		public void				AddAdditionalSerie(string memberX, string memberY, bool enabled, SeriesChartType type) {
			Series serie = new Series();
			serie.Type = type;
			serie.ValueMemberX = memberX;
			serie.ValueMembersY = memberY;
			serie.Enabled = enabled;
			_chartObject.Series.Add(serie);
		}
		/// <summary>
		/// Posts itself to the chart's thread when needed. Pivot data is rebuilt into series;
		/// otherwise a line chart gets its hour labels moved to local time. Values are translated
		/// before height and layout are set.
		/// </summary>
		public void				RefreshChart(DataSet ds) {
			if (ChartObject.InvokeRequired) {
				ChartObject.BeginInvoke(new RefreshChartCallBack(RefreshChart), ds);
				return;
			}
			try {
				ChartObject.DataSource = ds;
				ShowLoadingPanel(false);
				if (BuilChartFromPivot)
					BuildChartLineFromPivotQuery();
				else if (ChartObject.Series[0].Type == SeriesChartType.Line)
					UpdateDateTimeFromUtcToLocal();
				TranslateValues(_translateXValues, _translateYValues);
				// display text based on ds result
				if (DisplayChartAsLabel)
					ChartObject.Titles[_titleIndexDisplayedAsValue].Text = string.Format(ChartObject.Titles[_titleIndexDisplayedAsValue].Text, DataSetHasData(ds) ? ds.Tables[0].Rows[0].ItemArray[0].ToString() : "-");
				//change chart height based on nb items
				if (ChartObject.Series.Count > 0) {
					// Stacked bar charts grow with their row count: 8 rows give 300, 15 give 500
					// and 25 give 700.
					if (ChartObject.Series[0].Type == SeriesChartType.StackedBar || ChartObject.Series[0].Type == SeriesChartType.StackedBar100) {
						if (DataSetHasData(ds)) {
							if (ds.Tables[0].Rows.Count <= 10)
								ChartObject.Height = sChartHeight.HEIGHT_300;
							else if (ds.Tables[0].Rows.Count <= 20)
								ChartObject.Height = sChartHeight.HEIGHT_500;
							else
								ChartObject.Height = sChartHeight.HEIGHT_700;
						}
					}
				}
				UpdateChartAreaLayout();
				ChartObject.Invalidate();
				ChartObject.Update();
			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			} finally {
				// The body callback runs even when the refresh failed.
				if (_updateBody != null)
					_updateBody();
			}
		}
		/// <summary>
		/// Shows the data view when there are series and either rows, or a non-null result while
		/// the no-data image is turned off. Otherwise it clears the chart, shows the error image
		/// for a null DataSet or the no-data image for an empty one, and writes a status title.
		/// </summary>
		private void			UpdateChartAreaLayout() {
			try {
				if (ChartObject.Series.Count > 0 && (DataSetHasData(ChartDataSet) || (!_showNodataImage && ChartDataSet != null))) {
					if (ChartObject.Series[0].Type != SeriesChartType.Pie)
						ChartObject.ChartAreas[0].BackHatchStyle = ChartHatchStyle.DiagonalCross;
					ChartObject.BackImage = string.Empty;
					// Bottom titles with an offset of -10 mark the status title, so its text is
					// blanked when data is shown.
					foreach (Title t in ChartObject.Titles) {
						if (t.Docking == Docking.Bottom && t.DockOffset == -10)
							t.Text = string.Empty;
					}
					ChartObject.Legends[0].Enabled = LegendIsVisible;
					ChartObject.ChartAreas[0].Visible = true;
				} else {
					ChartObject.Legends[0].Enabled = false;
					ClearChart();
					string file = ChartDataSet == null ? ParentBody.ParentDashBoard._columnErrPngFilePath : ParentBody.ParentDashBoard._columnPngFilePath;
					if (File.Exists(file)) {
						ChartObject.BackImage = file;
						ChartObject.BackImageAlign = ChartImageAlign.Center;
						ChartObject.ChartAreas[0].Visible = false;
					}
					ChartObject.ChartAreas[0].BackImageAlign = ChartImageAlign.Center;
					ChartObject.ChartAreas[0].BackHatchStyle = ChartHatchStyle.None;
					Title t = new Title();
					t.DockOffset = -10;
					t.Docking = Docking.Bottom;
					// Cancellation takes priority over error, and error over plain no data.
					if (ReportingConfiguration.CancelChartGeneration)
						t.Text = Messages.GetString("__rep_cancel_gen__");
					else if (ChartDataSet == null)
						t.Text = Messages.GetString("__rep_error_gen__");
					else
						t.Text = Messages.GetString("__rep_l_nodata__");
					t.Color = Color.DimGray;
					t.DockInsideChartArea = false;
					Title noDataAvailableTitle = null;
					// An existing status title is reused so repeated runs do not stack several of
					// them.
					foreach (Title tmp in ChartObject.Titles) {
						if (tmp.Docking == Docking.Bottom && tmp.DockOffset == -10)
							noDataAvailableTitle = tmp;
					}
					if (noDataAvailableTitle == null)
						ChartObject.Titles.Add(t);
					else {
						noDataAvailableTitle.Text = t.Text;
						noDataAvailableTitle.Color = Color.DimGray; 
						noDataAvailableTitle.DockInsideChartArea = false;
					}
				}
				// ReCalc is skipped when running from the Windows service.
				if (!ReportingConfiguration.FromWindowsService)
						ChartObject.ChartAreas[0].ReCalc();
				ChartObject.Update();

			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}
		/// <summary>
		/// Callback of the title query; it re-invokes itself synchronously on the chart's thread,
		/// then puts the first cell of the result, or "-", into the format.
		/// </summary>
		private void			RefreshTitle(string formatTitle, Title title, DataSet ds) {
			if (ChartObject.InvokeRequired) {
				ChartObject.Invoke(new UpdateTitleCallBack(RefreshTitle), formatTitle, title, ds);
				return;
			}
			try {
				if (!DataSetHasData(ds))
					title.Text = string.Format(formatTitle, "-");
				else {
					title.Text = string.Format(formatTitle, ds.Tables[0].Rows[0].ItemArray[0].ToString());
				}
				title.Color = Color.Black;
			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}
		/// <summary>
		/// Passes cells through the message table, column 0 for X and column 1 for Y, only in rows
		/// with exactly two columns; other rows stay as they are.
		/// </summary>
		private void			TranslateValues(bool xValues, bool yValues) {
			if (!DataSetHasData(ChartDataSet) || (!xValues && !yValues)) 
				return;
			foreach (DataRow row in ChartDataSet.Tables[0].Rows) {
				if (row.ItemArray.Length == 2) {
					if (xValues)
						row[0] = Messages.GetString(row.ItemArray[0].ToString());
					if (yValues)
						row[1] = Messages.GetString(row.ItemArray[1].ToString());
				}
			}
		}
		#endregion

		/// <summary>
		/// Title 0 holds the chart title; setting it translates the value as a message key and adds
		/// a title when none exists.
		/// </summary>
		public string 				ChartTitle {
			get {
				if (_chartObject.Titles.Count > 0)
					return _chartObject.Titles[0].Text;
				return string.Empty;
			}
			set {
				if (_chartObject.Titles.Count > 0)
					_chartObject.Titles[0].Text = Messages.GetString(value);
				else
					_chartObject.Titles.Add(Messages.GetString(value));
			}
		}
		/// <summary>
		/// Reads title 1, or an empty string when there are fewer than two titles. Setting it
		/// translates the value, appends a new title when title 1 is missing, and saves the titles
		/// again.
		/// </summary>
		public string 				ChartDesc {
			get {
				if (_chartObject.Titles.Count > 1)
					return _chartObject.Titles[1].Text;
				return string.Empty;
			}
			set {
				if (_chartObject.Titles.Count > 1)
					_chartObject.Titles[1].Text = Messages.GetString(value);
				else
					_chartObject.Titles.Add(Messages.GetString(value));
				SaveTitles();
			}
		}
		/// <summary>
		/// Replaces the tooltip of a hovered point with the axis label of the point at the same
		/// index in the chosen extra series, when that series has such a point.
		/// </summary>
		public void					DisplayToolTipTextOnDataPointMouseMove(object sender, ToolTipEventArgs e) {
			if (AdditionalSerieIndexToDisplayInToolTip == -1) return;
			if (e.HitTestResult.ChartElementType == ChartElementType.DataPoint
				|| e.HitTestResult.ChartElementType == ChartElementType.DataPointValue) {
				if (e.HitTestResult.PointIndex < ChartObject.Series[AdditionalSerieIndexToDisplayInToolTip].Points.Count)
					e.Text = ChartObject.Series[AdditionalSerieIndexToDisplayInToolTip].Points[e.HitTestResult.PointIndex].AxisLabel;
			}
		}
		/// <summary>
		/// Clears the custom attributes of every point in the hit series. Unless the hit point's
		/// attributes equalled the compared string, it then sets the exploded attribute on the hit
		/// point when a point or its label was hit.
		/// </summary>
		public void					Chart_ExplodDataPointOnMouseDown(object sender, MouseEventArgs e) {
			HitTestResult result = ChartObject.HitTest(e.X, e.Y);
			if (result.PointIndex == -1 || result.Series == null) return;
			bool explod = result.Series.Points[result.PointIndex].CustomAttributes == "Exploded=true";
			// remove exploded for all
			foreach (DataPoint dp in result.Series.Points)
				dp.CustomAttributes = "";
			if (explod == true)
				return;
			// apply pie explod funcionality
			if (result.ChartElementType == ChartElementType.DataPoint)
				result.Series.Points[result.PointIndex].CustomAttributes = "Exploded = true";
			if (result.ChartElementType == ChartElementType.DataPointLabel)
				result.Series.Points[result.PointIndex].CustomAttributes = "Exploded = true";
		}
		/// <summary>
		/// Only for ranges of one day (86400 seconds) or less: column 0 is read as an hour offset
		/// from the start time in UTC and replaced by the local hour. With a start at midnight UTC,
		/// a value of 3 and a UTC+2 clock, the label becomes 5 followed by the hour suffix.
		/// </summary>
		private void				UpdateDateTimeFromUtcToLocal() {
			if (!DataSetHasData(ChartDataSet)) return;
			for (int i = 0; i < ChartDataSet.Tables[0].Rows.Count; ++i) {
				// update date to display on chart
				if (ChartDataSet.Tables[0].Rows[i].ItemArray.Length >= 2 && (TimeStampEnd - TimeStampStart) <= 86400) {
					short hours;
                    if (Int16.TryParse(ChartDataSet.Tables[0].Rows[i][0].ToString(), out hours)) {
                        DateTime dt = DateUtils.DateTimeFromUnixTime(TimeStampStart).AddHours(hours);
                        dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                        DateTime local = dt.ToLocalTime();
                        ChartDataSet.Tables[0].Rows[i][0] = local.Hour + Messages.GetString("__rep_hour_char");
                    }
				}
			}
		}
		/// <summary>
		/// Points with a zero first Y value lose their value label on non-line series and get "-"
		/// as axis label on types other than stacked bar, fast point and line; non-zero points on
		/// non-line series show their value.
		/// </summary>
		private void 			UpdateChartVisibility() {
			try {
				foreach (Series s in ChartObject.Series) {
					foreach (DataPoint dp in s.Points) {
						if (dp.YValues.Length > 0 && dp.YValues[0] == 0) {
							if (s.Type != SeriesChartType.Line)
								dp.ShowLabelAsValue = false;
							if (s.Type != SeriesChartType.StackedBar && s.Type != SeriesChartType.StackedBar100 && s.Type != SeriesChartType.FastPoint && s.Type != SeriesChartType.Line)
								dp.AxisLabel = "-";
						} else {
							if (s.Type != SeriesChartType.Line)
								dp.ShowLabelAsValue = true;
						}
					}
				}
			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}
		/// <summary>
		/// True only for a non-null DataSet whose first table has at least one row.
		/// </summary>
		public static bool		DataSetHasData(DataSet ds) {
			return ds != null && ds.Tables != null && ds.Tables.Count > 0 && ds.Tables[0].Rows != null && ds.Tables[0].Rows.Count > 0;
		}
		/// <summary>
		/// Does nothing when the legend button was never built. Showing only works when the DataSet
		/// has rows; a call from another thread waits on the panel's thread.
		/// </summary>
		private void			ShowLegendListPanel(bool value) {
			if (_buttonPanel == null) return;
			try {
				if (_buttonPanel.InvokeRequired) {
					_buttonPanel.Invoke(new SetPicVisDelegate(ShowLegendListPanel), value);
					return;
				}
				_buttonPanel.Visible = value ? DataSetHasData(ChartDataSet) && ChartDataSet.Tables[0].Rows.Count > 0 : false;
			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}
		/// <summary>
		/// Does nothing in the Windows service, and a show request is dropped once cancellation is
		/// asked. The posted call runs these checks again on the UI thread.
		/// </summary>
		public void				ShowLoadingPanel(bool value) {
			if (ReportingConfiguration.FromWindowsService)
				return;
			if (ReportingConfiguration.CancelChartGeneration && value)
				return;
			if (!ShowLoading)
				value = false;
			try {
				if (_loadingCtrl.InvokeRequired) {
					_loadingCtrl.BeginInvoke(new SetPicVisDelegate(ShowLoadingPanel), value);
					return;
				}
				if (_chartObject.ChartAreas.Count == 0)
					return;
				// While loading, bottom titles and the chart area are hidden, and the gradient and
				// back image are removed.
				foreach (Title t in ChartObject.Titles) {
					if (t.Docking == Docking.Bottom)
						t.Visible = !value;
				}
				_chartObject.ChartAreas[0].Visible = !value;
				_loadingCtrl.Visible = value;
				_chartObject.BackGradientType = value ? GradientType.None : GradientType.TopBottom;
				_chartObject.BackImage = string.Empty;
			} catch (Exception ex) {
				Logger.Instance.ShowException(ex, Logger.eLogMode.Error, false);
			}
		}
		/// <summary>
		/// Each result row becomes one line series: column 0 names it, and every later numeric cell
		/// becomes a point labelled with its column caption. Non-numeric cells are skipped.
		/// </summary>
		private void			BuildChartLineFromPivotQuery() {
			if (!DataSetHasData(ChartDataSet))
				ChartObject.Legends[0].Enabled = false;
			else {
				ChartObject.Series.Clear();
				ChartObject.Legends[0].Enabled = true;
				foreach (DataRow row in ChartDataSet.Tables[0].Rows) {
					if (row.ItemArray.Length >= 2) {
						Series serie = new Series(row.ItemArray[0].ToString());
						serie.ToolTip = row.ItemArray[0].ToString().TrimEnd();
						serie.LegendText = row.ItemArray[0].ToString().TrimEnd();
						if (string.IsNullOrEmpty(serie.Name))
							serie.Name = "-";
						else
							serie.Name = serie.Name.Trim();
						serie.Type = SeriesChartType.Line;
						serie.MarkerStyle = MarkerStyle.None;
						serie.MarkerColor = Color.White;
						serie.MarkerSize = 10;
						serie.MarkerBorderWidth = 1;
						serie.MarkerBorderColor = Color.Black;
						serie.SetAttribute("LabelStyle", "Top");
						for (int i = 1; i < row.ItemArray.Length; ++i) {
							double ret;
							if (!Double.TryParse(row.ItemArray[i].ToString(), out ret))
								continue;
							DataPoint dp = new DataPoint(serie);
							dp.MarkerStyle = MarkerStyle.Circle;
							dp.MarkerColor = Color.White;
							dp.MarkerBorderWidth = 1;
							dp.MarkerBorderColor = Color.Black;
							dp.MarkerSize = 3;
							dp.YValues = new double[] { ret };
							dp.AxisLabel = row.Table.Columns[i].Caption;
							DateTime parsedDate;
							// For ranges over one day, captions are read as dd/MM/yy dates. A date
							// before the start is merged into the next column and skipped: 4
							// followed by 6 leaves one point of 10.
							if (TimeStampEnd - TimeStampStart > 86400) {
								if (DateTime.TryParseExact(dp.AxisLabel, "dd/MM/yy", null, System.Globalization.DateTimeStyles.AdjustToUniversal, out parsedDate)) {
									if (parsedDate < DateUtils.DateTimeFromUnixTime(TimeStampStart)) {
										if (i + 1 < row.ItemArray.Length) {
											double mergedVal;
											if (!Double.TryParse(row.ItemArray[i + 1].ToString(), out mergedVal))
												continue;
											row[i + 1] = ret + mergedVal;
											continue;
										}
									}
								}
							} else {
								// For ranges of a day or less, a numeric caption is an hour offset
								// from the start and is shown as the local hour, as in
								// UpdateDateTimeFromUtcToLocal.
								short shortRet;
								if (Int16.TryParse(row.Table.Columns[i].Caption, out shortRet)) {
                                    DateTime dt = DateUtils.DateTimeFromUnixTime(TimeStampStart).AddHours(shortRet);
                                    dt = DateTime.SpecifyKind(dt, DateTimeKind.Utc);
                                    DateTime local = dt.ToLocalTime();
                                    dp.AxisLabel = local.Hour + Messages.GetString("__rep_hour_char");
								}
							}
							serie.Points.Add(dp);
						}
						ChartObject.Series.Add(serie);
					}
				}
				// With more series than the cap, every series from index MAX_NB_SERIES-1 onward is
				// disabled; with 10 series, indexes 6 to 9 are turned off.
				if (ChartObject.Series.Count > MAX_NB_SERIES) {
					for (int i = MAX_NB_SERIES-1; i < ChartObject.Series.Count; ++i)
						ChartObject.Series[i].Enabled = false;
				}
				if (ChartObject.Series.Count > 0) 
					FillLegendListAndSetNbLabel();
			}
			AjustYaxis();
		}
		/// <summary>
		/// Takes the highest first Y value among enabled series. Up to 10 the label interval is
		/// forced to 1, so a maximum of 8 shows every whole number; above 10 an interval of 1 goes
		/// back to 0 for automatic spacing, while any other interval is kept.
		/// </summary>
		public void				AjustYaxis() {
			double maxValue = 0;
			foreach (Series serie in ChartObject.Series) {
				if (serie.Enabled) {
					DataPoint point = serie.Points.FindMaxValue();
					if (point != null && point.YValues.Length > 0 && point.YValues[0] > maxValue)
						maxValue = point.YValues[0];
				}
			}
			if (maxValue <= 10)
				ChartObject.ChartAreas[0].AxisY.LabelStyle.Interval = 1;
			else if (ChartObject.ChartAreas[0].AxisY.LabelStyle.Interval == 1)
				ChartObject.ChartAreas[0].AxisY.LabelStyle.Interval = 0;
			ChartObject.ChartAreas[0].ReCalc();
		}
		/// <summary>
		/// Runs synchronously on the chart's thread: removes the legend panels, disables legend 0,
		/// folds the legend list, empties every series and gives series with no font the parent's
		/// font.
		/// </summary>
		private void			ClearChart() {
			if (ChartObject.InvokeRequired) {
				ChartObject.Invoke(new ClearChartDelegate(ClearChart));
				return;
			}
			if (ChartObject.Controls.Contains(_panel))
				ChartObject.Controls.Remove(_panel);
			if (ChartObject.Controls.Contains(_buttonPanel))
				ChartObject.Controls.Remove(_buttonPanel);
			ChartObject.Legends[0].Enabled = false;
			if (_legendList != null && _legendList.Visible) {
				_legendList.Visible = false;
				_button.Image = _Resources.Shared.generic_navigation_triangle_down;
			}
			foreach (Series s in ChartObject.Series) {
				if (s.Points.Count > 0) s.Points.Clear();
				if (s.Font == null) s.Font = ParentBody.Font;
			}
		}
		/// <summary>
		/// Only pie and doughnut charts are checked, and 0 is read as 3 percent. Values come from
		/// rows with exactly two columns. With 50, 45, 3 and 2 and 3 percent, the limit is 3 and
		/// two values reach it, so the result is true.
		/// </summary>
		public bool 			LabelsMayBeOverlapped(Int32 minPercentage) {
			if (ChartObject.InvokeRequired)
				return (bool)ChartObject.Invoke(new LabelsMayBeOverlappedDelegate(LabelsMayBeOverlapped), minPercentage);
			if (minPercentage == 0)
				minPercentage = 3;
			if (ChartObject.Series[0].Type != SeriesChartType.Pie && ChartObject.Series[0].Type != SeriesChartType.Doughnut)
				return false;
			if (!DataSetHasData(ChartDataSet))
				return false;
			List<double> values = new List<double>();
			double totalValue = 0;
			foreach (DataRow dr in ChartDataSet.Tables[0].Rows) {
				double val = 0;
				if (dr.ItemArray.Length == 2 && Double.TryParse(dr.ItemArray[1].ToString(), out val)) {
					values.Add(val);
					totalValue += val;
				}
			}
			double minValuePer = (totalValue / 100) * minPercentage;
			int nbLabelSmallerThanX = 0;
			foreach (double d in values) {
				if (d <= minValuePer)
					++nbLabelSmallerThanX;
			}
			bool addListIfOverlapping = nbLabelSmallerThanX > 1;
			// With at most one small slice, the second legend is disabled and pie labels are drawn
			// outside.
			if (!(nbLabelSmallerThanX > 1)) {
				if (ChartObject.Legends.Count == 2)
					ChartObject.Legends[1].Enabled = false;
				ChartObject.Series[0]["PieLabelStyle"] = "Outside";
			}
			return addListIfOverlapping;
		}
		/// <summary>
		/// Needs a second legend and data. When labels may overlap, pie labels are turned off and
		/// legend 1 gets one item per row, named by the value and with the label as tooltip. A row
		/// without two columns ends the loop without hooking the paint handler.
		/// </summary>
		public void				AddItemsLoLegendData() {
			if (ChartObject.InvokeRequired) {
				ChartObject.BeginInvoke(new AddItemsLoLegendDataDelegate(AddItemsLoLegendData));
				return;
			}
			if (!DataSetHasData(ChartDataSet) || ChartObject.Legends.Count < 2) return;
			// label may be overlapping, add all label in a secondary (On the right) item box
			if (!LabelsMayBeOverlapped(3)) // 3 is given as example
				return;
			ChartObject.Series[0]["PieLabelStyle"] = "Disabled";
			ChartObject.Legends[1].CustomItems.Clear();
			ChartObject.Legends[1].Enabled = true;
			ChartObject.Legends[1].Title = Messages.GetString("values");
			ChartObject.Legends[1].TitleFont = Fonts.Reporting.LegendTitle;
			ChartObject.Legends[1].Font = Fonts.Reporting.Legend;                
			foreach (DataRow dr in ChartDataSet.Tables[0].Rows) {
				if (dr.ItemArray.Length != 2)
					return;
				LegendItem item = new LegendItem();
				item.Name = dr.ItemArray[1].ToString();
				item.ToolTip = dr.ItemArray[0].ToString();
				ChartObject.Legends[1].CustomItems.Add(item);
			}
			ChartObject.PostPaint += new PaintEventHandler(chart_PostPaint);
		}
		/// <summary>
		/// Once the painted series has as many points as legend 1 has items, each item takes its
		/// point's colour and is tagged with that point.
		/// </summary>
		private void			chart_PostPaint(object sender, ChartPaintEventArgs e) {
			if ((sender is Series) && (sender as Series).Points.Count == e.Chart.Legends[1].CustomItems.Count) {
				for (int i = 0; i < (sender as Series).Points.Count; i++) {
					e.Chart.Legends[1].CustomItems[i].Color = (sender as Series).Points[i].Color;
					e.Chart.Legends[1].CustomItems[i].Tag = (sender as Series).Points[i];
				}
			}
		}
	}
}
