/*
 * A scrollable white dashboard panel that holds a list of chart managers, each pairing a chart
 * with a query, and drives their data generation for realtime or historic reports over a chosen
 * period. FillCharts first lets a subclass that implements IChartManager adapt its queries and
 * titles to the period. It then starts every visible chart that has a query, inline when running
 * under the Windows service and on its own thread otherwise. Each chart reports back through
 * ChartUpdatedInBody, which counts completions and notifies the parent dashboard when the count
 * reaches the number of visible queried charts. Report texts, dates and filter values are plain
 * properties that callers set before filling.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DalsaVio._Controls;
using DalsaVio._Utils;
using Dundas.Charting.WinControl;
using System.Collections.Generic;
using static DalsaVio._Controls.Drawing;
using System.Threading;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Reporting
{
	public class DashBoardBody : SkyUserControl
	{
		/// <summary>
		/// Evaluates to 86399 (1 × 24 × 60 × 60 − 1), one day minus one second, so a day span ends
		/// at 23:59:59 rather than at the next midnight.
		/// </summary>
		private const int ONEDAYINSECONDS = 1 * 24 * 60 * 60 - 1; // 23h59m59

		private bool _showLegendButtonInCharts = true;

		private eReportFilter _reportFilter = eReportFilter.None;
		private eReportPeriod _reportPeriod = eReportPeriod.Histo24H;
		/// <summary>
		/// Kept in step with keyboard focus by the Enter and Leave handlers wired in the
		/// constructor.
		/// </summary>
		private bool _reportFocused;
		private bool _propertiesSetted;
		/// <summary>
		/// Holds only the most recently started filling thread, because FillCharts overwrites it
		/// for each chart it launches.
		/// </summary>
		private Thread _fillingChartThread;
		/// <summary>
		/// Counts the charts that have reported completion in the current fill. It is reset at the
		/// start of FillCharts and compared with NumberOfVisibleCharts.
		/// </summary>
		private int _chartDisplayedCount;
		private List<ChartManager> _chartManagerList;
		private string _reportEntryName;

		public string ThreadName;
		private bool _reportGenerated;
		private DateTime _startDate;
		private DateTime _endDate;
		private string _dashBoardTitle;
		private string _dashboardDesc;
		private string _dashboardInfo;
		private string _dashboardDate;

		private bool _enableTopValueInOptions;
		/// <summary>
		/// Receives FireDashboardUpdated once every visible chart of a fill has finished. When it
		/// is null, no notification is sent.
		/// </summary>
		DashBoard _parentDashBoard;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public eReportFilter ReportFilter
		{
			get { return _reportFilter; }
			set { _reportFilter = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public eReportPeriod ReportPeriod
		{
			get { return _reportPeriod; }
			set { _reportPeriod = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsRealtime { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReportFocused
		{
			get { return _reportFocused; }
			set { _reportFocused = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool PropertiesSet
		{
			get { return _propertiesSetted; }
			set { _propertiesSetted = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Thread FillingChartThread
		{
			get { return _fillingChartThread; }
			set { _fillingChartThread = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ChartManager> ChartManagerList
		{
			get { return _chartManagerList; }
			set { _chartManagerList = value; }
		}

		#region StormReport Properties
		public string ReportEntryName
		{
			get { return _reportEntryName; }
			set { _reportEntryName = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReportGenerated
		{
			get { return _reportGenerated; }
			set { _reportGenerated = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowLegendButtonInCharts
		{
			get { return _showLegendButtonInCharts; }
			set { _showLegendButtonInCharts = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowReportOptions { get; set; } = true;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.DateTime StartDate
		{
			get { return _startDate; }
			set { _startDate = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.DateTime EndDate
		{
			get { return _endDate; }
			set { _endDate = value; }
		}

		/// <summary>
		/// Converts the local start and end dates to UTC and then to Unix time, and writes the same
		/// pair into every chart manager. With an empty list, nothing changes.
		/// </summary>
		public void SetTimeStamps()
		{
			foreach (ChartManager chartManager in _chartManagerList)
				chartManager.TimeStampStart = DateUtils.DateTimeUtcToUnixTime(DateUtils.DateTimeLocalToUtc(_startDate));
			foreach (ChartManager chartManager in _chartManagerList)
				chartManager.TimeStampEnd = DateUtils.DateTimeUtcToUnixTime(DateUtils.DateTimeLocalToUtc(_endDate));
		}

		/// <summary>
		/// Set and Get the response value
		/// To set the value in Options Windows
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int TopValue
		{
			get { return _topValue; }
			set { _topValue = value; }
		}


		/// <summary>
		/// User Name for cClient Filter
		/// </summary>
		public string UserName
		{
			get { return _userName; }
			set { _userName = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public String HostName
		{
			get { return _hostName; }
			set { _hostName = value; }
		}


		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DeviceName
		{
			get { return _deviceName; }
			set { _deviceName = value; }
		}

		public String DashBoardTitle
		{
			get { return _dashBoardTitle; }

			set { _dashBoardTitle = value; }
		}

		public String DashboardDesc
		{
			get { return _dashboardDesc; }
			set { _dashboardDesc = value; }
		}

		public String DashboardInfo
		{
			get { return _dashboardInfo; }
			set { _dashboardInfo = value; }
		}

		public string DashboardDate
		{
			get { return _dashboardDate; }
			set { _dashboardDate = value; }
		}

		public bool EnableTopValueInOptions
		{
			get { return _enableTopValueInOptions; }
			set { _enableTopValueInOptions = value; }
		}


		public String ReportTypeString
		{
			// Picks the realtime or historic label key from IsRealtime and returns its localized
			// text.
			get { return Messages.GetString(IsRealtime ? "__rep_realtime_reports__" : "__rep_histo_reports__", true); }
		}

		public string ReportPeriodString
		{
			// Maps the period to its localized label. A value outside the four known periods falls
			// through to an empty string.
			get
			{
				if (_reportPeriod == eReportPeriod.Histo24H)
				{
					return Messages.GetString("__rep_1d_period__", true);
				}
				else if (_reportPeriod == eReportPeriod.Histo1W)
				{
					return Messages.GetString("__rep_1w_period__", true);
				}
				else if (_reportPeriod == eReportPeriod.Histo2W)
				{
					return Messages.GetString("__rep_2w_period__", true);
				}
				else if (_reportPeriod == eReportPeriod.Histo1M)
				{
					return Messages.GetString("__rep_1m_period__", true);
				}

				return string.Empty;
			}
		}
		
		#endregion StormReport Properties

		#region Private Force properties sent by Cottage


		private int _topValue = 5;

		private string _userName = string.Empty;

		private int _userId = -1;

		private string _hostName = "@hostName";

		private string _deviceName = "@deviceName";
		private IContainer components;
		/// <summary>
		/// Holds −1 until the constructor records the managed id of the thread that creates the
		/// control.
		/// </summary>
		public int ThreadId = -1;
		#endregion

		#region Contructor
		/// <summary>
		/// Init For the body Panel containing charts
		/// </summary>
		public DashBoardBody()
		{
			InitializeComponent();
			// The list is created here so that SetTimeStamps, FillCharts and the other loops can
			// iterate it without a null check. It starts empty.
			_chartManagerList = new List<ChartManager>();
			DashBoardTitle = string.Empty;
			DashboardDesc = string.Empty;
			DashboardInfo = string.Empty;
			_reportPeriod = eReportPeriod.Histo24H;
			// Both dates start at today's local midnight, so start equals end until a caller sets
			// them.
			StartDate = EndDate = DateTime.Today;
			// New bodies default to realtime, so UpdateBeforeFillingChart takes the realtime
			// branch unless IsRealtime is cleared.
			IsRealtime = true;
			Enter += DashBoardBody_Enter;
			Leave += DashBoardBody_Leave;
			MouseWheel += new MouseEventHandler(DashBoardBody_MouseWheel);
			// The field initializer has just set −1, so on construction this always records the
			// creating thread's id.
			if (ThreadId == -1)
				ThreadId = Thread.CurrentThread.ManagedThreadId;
		}

		private void DashBoardBody_MouseWheel(object sender, MouseEventArgs e)
		{
		}

		private void DashBoardBody_Leave(object sender, EventArgs e)
		{
			ReportFocused = false;
		}
		private void DashBoardBody_Enter(object sender, EventArgs e)
		{
			ReportFocused = true;
		}
		#endregion

		#region Control entries

		/// <summary>
		/// Stores the report's name and texts. When a context menu is given, it also adds an item
		/// labelled with the entry name whose Tag is this body, so a click handler can tell which
		/// body was chosen.
		/// </summary>
		public void SetReportProperties(string entryName, string title, string description, string info, ContextMenu contextMenu, EventHandler onClickMethod)
		{
			this.ReportEntryName = entryName;
			DashBoardTitle = title;
			DashboardDesc = description;
			DashboardInfo = info;
			// Add entry in shortcut menu
			if (contextMenu != null)
			{
				MenuItem menuItemEntry = new MenuItem(ReportEntryName);
				menuItemEntry.Tag = this;
				// Under the Windows service the item is still added, but no click handler is
				// attached.
				if ((onClickMethod != null) && (!ReportingConfiguration.FromWindowsService))
					menuItemEntry.Click += onClickMethod;
				contextMenu.MenuItems.Add(menuItemEntry);
			}
		}

		#endregion Control entries

		#region Charts Management
		private delegate void FillChartsDelegate();

		public DashBoard ParentDashBoard
		{
			get { return _parentDashBoard; }
			set { _parentDashBoard = value; }
		}

		/// <summary>
		/// Period and title updates run before the counter is reset and before any chart starts, so
		/// every query sees the current settings.
		/// </summary>
		public void FillCharts()
		{
			UpdateBeforeFillingChart();
			// Reset before launching, because the charts started below increment this counter as
			// they complete.
			_chartDisplayedCount = 0;
			foreach (ChartManager chartManager in _chartManagerList)
			{
				// Each pass assigns the manager a new DataSet, and the using block disposes that
				// DataSet when the iteration ends.
				using (var newDs = chartManager.ChartDataSet = new System.Data.DataSet())
				{
					//GENERATE CHARTS ONLY IF NEEDED
					if (!string.IsNullOrEmpty(chartManager.Query) && chartManager.ChartObject.Visible)
					{
						// The completion callback is hooked before the chart starts, so even an
						// inline fill can report back into the counter.
						chartManager.UpdateBody = ChartUpdatedInBody;
						chartManager.GenerationLaunched = true;
						// Under the Windows service, charts fill one after another on the calling
						// thread. Otherwise each chart gets its own thread and they run
						// concurrently.
						if (ReportingConfiguration.FromWindowsService)
						{
							chartManager.FillAndDisplayChart();
						}
						else
						{
							FillingChartThread = new Thread(chartManager.FillAndDisplayChart);
							FillingChartThread.Start();
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the body's data: by default its charts run their queries.
		/// </summary>
		public virtual void GetData(bool isGlobalRefresh)
		{
			// This default fills every chart regardless of isGlobalRefresh. Subclasses may
			// override it.
			FillCharts();
		}

		public void DisposeChartManagerResources()
		{
			// Disposes each manager but leaves it in the list.
			foreach (ChartManager chartManager in _chartManagerList)
			{
				chartManager.Dispose();
			}
		}

		public void AbortFillingThread()
		{
			// Asks each manager in turn to cancel. An exception from any manager is logged and
			// ends the loop, so later managers are not asked.
			try
			{
				foreach (ChartManager chartManager in _chartManagerList)
					chartManager.CancelGeneration();
			}
			catch (Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex);
			}
		}
		#endregion Charts Management

		/// <summary>
		/// Update Charts With the current settings
		/// </summary>
		private void UpdateBeforeFillingChart()
		{
			// Avoid Error when Chart View is  instanciated
			if (Array.Exists(GetType().GetInterfaces(), type => type.Equals(typeof(IChartManager))))
			{
				//Changing Report Period
				if (IsRealtime == false)
				{
					//Setting the period
					if (ReportPeriod == eReportPeriod.Histo24H)
						(this as IChartManager).UpdateToHisto24H();
					else if (ReportPeriod == eReportPeriod.Histo1W)
						(this as IChartManager).UpdateToHisto1W();
					else if (ReportPeriod == eReportPeriod.Histo2W)
						(this as IChartManager).UpdateToHisto2W();
					else if (ReportPeriod == eReportPeriod.Histo1M)
						(this as IChartManager).UpdateToHisto1M();
				}
				else
					(this as IChartManager).UpdateToRealTimeReport();
				(this as IChartManager).BeforeExecuteQueries();

				(this as IChartManager).SetTitles();
			}

			//Apply changes to the title for dashboards having multi charts
			foreach (ChartManager chartManager in ChartManagerList)
				foreach (Title title in chartManager.ChartObject.Titles)
					title.Visible = true;
		}

		/// <summary>
		/// Returns the number of charts displaying data
		/// </summary>
		private int NumberOfVisibleCharts
		{
			get
			{
				// Uses the same test as FillCharts, visible and with a non-empty query, so the
				// count equals the number of charts that were started and will call back.
				int nb = 0;
				foreach (ChartManager chartManager in _chartManagerList)
				{
					if (chartManager.ChartObject.Visible && (string.IsNullOrEmpty(chartManager.Query) == false))
						++nb;
				}
				return nb;
			}
		}

		/// <summary>
		/// Selects the first chart displayed bellow the posY in parameter
		/// </summary>
		public void SelectNextChart(int posY)
		{
			// Walks the list in its stored order and focuses the first visible chart whose top
			// edge lies strictly below posY. If no chart qualifies, focus does not move. Example:
			// with charts listed at Y 0, 300 and 600 and posY 300, the chart at 600 gets focus.
			foreach (ChartManager cm in ChartManagerList)
			{
				if (cm.ChartObject.Visible)
				{
					if (cm.ChartObject.Location.Y > posY)
					{
						cm.ChartObject.Focus();
						break;
					}
				}
			}
		}

		/// <summary>
		/// One chart has just been updated when that function is called.
		/// When its called ad many times as the number fo charts displayed, then the dashboard update done is fired
		/// </summary>
		private void ChartUpdatedInBody()
		{
			try
			{
				// The increment happens even when no parent is set. Example: with three visible
				// queried charts, the third callback raises the count to 3 and fires the update,
				// while a fourth callback would make it 4 and fire nothing.
				if (++_chartDisplayedCount == NumberOfVisibleCharts && ParentDashBoard != null)
				{
					ParentDashBoard.FireDashboardUpdated();
				}
			}
			catch (Exception ex)
			{
				//Only in case of desynchronization, when the dashboard miss one charts generation, and does not update its own frame
				//only displays a informational message but does not stop.
				DalsaVio._Utils.Logger.Instance.ShowException(ex);
			}
		}

		public delegate void DashboardUpdatedEventHandler(DashBoardBody body);

		public enum eReportPeriod
		{
			Histo24H,
			Histo1W,
			Histo2W,
			Histo1M
		}

		/// <summary>
		/// The values are powers of two (1, 2, 4, 8), so filters can be combined bitwise, with None
		/// as zero.
		/// </summary>
		public enum eReportFilter
		{
			None = 0,
			byHostName = 1,
			byUserName = 2,
			byDevice = 4,
			byTop = 8
		}

		/// <summary>
		/// Applies the shared reporting fonts to each chart given. The first title gets the title
		/// font and any further titles get the default font; series, legends and axis labels each
		/// get their own font. Example: a chart with titles [main, sub] gets Title on main and
		/// Default on sub.
		/// </summary>
		internal static void SetChartsFonts(params Chart[] charts)
		{
			foreach (Chart myChart in charts)
			{
				for (int i = 0; i < myChart.Titles.Count; i++)
					myChart.Titles[i].Font = (i == 0 ? Fonts.Reporting.Title : Fonts.Reporting.Default);

				foreach (DataPointAttributes cs in myChart.Series)
					cs.Font = Fonts.Reporting.Series;

				foreach (Legend l in myChart.Legends)
				{
					l.Font = Fonts.Reporting.Legend;
					l.TitleFont = Fonts.Reporting.LegendTitle;
				}

				foreach (ChartArea ca in myChart.ChartAreas)
					foreach (Axis axe in ca.Axes)
						axe.LabelStyle.Font = Fonts.Reporting.Axis;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here. Chart managers are released separately
			// through DisposeChartManagerResources.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.SuspendLayout();
			// 
			// DashBoardBody
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScroll = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.White;
			this.Name = "DashBoardBody";
			this.Size = new System.Drawing.Size(822, 839);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
