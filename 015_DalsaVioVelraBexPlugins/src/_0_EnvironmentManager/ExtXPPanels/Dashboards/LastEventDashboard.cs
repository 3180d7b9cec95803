/*
 * Charts how often each event type occurred among the most recent events, one coloured point per
 * type, with counts and percentages listed in two legends. The constructor only wires the chart to
 * a shared legend and to its own legend. SetChartsParams must be called later: it takes the
 * controller from the panel, builds the chart manager with a scale combo box and an event-count
 * text box, and starts the first load. GetData runs on a worker thread, fills a DataSet through
 * the controller and hands it to _chartManager_AfterQueryProcessed, which moves to the UI thread,
 * rebuilds the points and notifies both legends. _total holds the sum of all counts and is shared
 * by CreateSeries and AddPoint.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using Dundas.Charting.WinControl;
using DalsaVio.VelraBex.Reporting;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;




namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards
{
	/// <summary>
	/// Content of LastEventDashboard
	/// </summary>
	internal class LastEventDashboard : DashBoardBody, IChartManager
	{
		/// <summary>
		/// Created in SetChartsParams, not in the constructor, so the refresh callbacks and GetData
		/// only work after that call.
		/// </summary>
		ExtXPChartManager _extXPCharterManager;

		CommonLegend _commonLegend;
		/// <summary>
		/// _commonLegend is passed in from outside, while _ownLegend belongs to this chart and is
		/// placed in the chart manager's footer panel.
		/// </summary>
		CommonLegend _ownLegend;

		ExtXPDashboardPanel _dashbordPanel;

		private DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel.DashboardController dashboardController;

		private TextBox tbNbLastEvents;
		/// <summary>
		/// Sum of nbEvent over every row of the last result, used as the denominator for each
		/// point's percentage.
		/// </summary>
		int _total;

		private System.ComponentModel.IContainer components;
		private Chart _chartLastEvent;

		#region Init

		/// <summary>
		/// Constructor of LastEventDashboard
		/// </summary>
		/// <param name="commonLegend"></param>
		/// <param name="dashboardPanel"></param>
		public LastEventDashboard(CommonLegend commonLegend, ExtXPDashboardPanel dashboardPanel)
		{
			// Must run first, because it creates the chart that the following lines configure.
			InitializeComponent();
			_commonLegend = commonLegend;
			_ownLegend = new CommonLegend(false);

			_chartLastEvent.MouseMove += _commonLegend.HatchDataPointAndLegendItemOnMouseMove; //legende
			_chartLastEvent.MouseMove += _ownLegend.HatchDataPointAndLegendItemOnMouseMove; //legende

			_chartLastEvent.PostPaint += ChartLastEvent_PostPaint;

			// The designer's series name is used as a message key and replaced by its localized
			// text.
			_chartLastEvent.Series[0].Name = Messages.GetString(_chartLastEvent.Series[0].Name);

			// Entries come from the two CommonLegend objects instead of the series' own legend
			// entries.
			_chartLastEvent.Series[0].ShowInLegend = false;

			ShowLegendButtonInCharts = true;

			commonLegend.RegisterChart(_chartLastEvent);  //legend
			_ownLegend.RegisterChart(_chartLastEvent);

			_dashbordPanel = dashboardPanel;
		}

		private void ChartLastEvent_PostPaint(object sender, ChartPaintEventArgs e)
		{
		}

		/// <summary>
		/// Set the params of the chart
		/// </summary>
		public void SetChartsParams()
		{
			// Default count, shown in the title and put into the text box; later loads read the
			// count from the text box.
			int nbLastEvents = 500;

			// The panel must already hold its controller when this runs, because GetData calls
			// that controller.
			dashboardController = _dashbordPanel._dashboardController;
			
			//create the chart manager
			_extXPCharterManager = new ExtXPChartManager(_chartLastEvent, Messages.FormatString("__rp_last_event__", nbLastEvents));
			_extXPCharterManager.OnRefreshReport += _extXPCharterManager_OnRefreshReport;

			//create footer panel
			_extXPCharterManager.CreateFooterPanel(_ownLegend);

			//add the scale combobox
			ComboBox cbScale = _extXPCharterManager.AddControlToPanel("__Scale__", ExtXPChartManager.TypeControl.ComboBox, true, "__linear__", "0", "__logarithmic_scale__", "1") as ComboBox;
			// Index 0 is linear and index 1 is logarithmic, which matches the test in
			// CbScale_SelectedIndexChanged.
			cbScale.SelectedIndex = 0;
			cbScale.SelectedIndexChanged += CbScale_SelectedIndexChanged;

			_extXPCharterManager.Query = "velrabex..rp_last_event {0}";
			tbNbLastEvents = _extXPCharterManager.AddControlToPanel("__last_nb_event__", ExtXPChartManager.TypeControl.TextBox, true, nbLastEvents.ToString()) as TextBox;
			tbNbLastEvents.Validated += tbNbLastEvents_Validated;
			_extXPCharterManager.Parameters.Add(tbNbLastEvents);

			// init chart
			Thread thread = new Thread(delegate() { GetData(false); });
			thread.Start();
		}

		private void tbNbLastEvents_Validated(object sender, EventArgs e)
		{
			TextBox tb = sender as TextBox;
			if (tb == null)
				return;

			// Only the title follows the new text, even if it is not a number; the points change
			// on the next refresh.
			_extXPCharterManager.SetTitle(Messages.FormatString("__rp_last_event__", tb.Text));
		}

		private void _extXPCharterManager_OnRefreshReport(bool isGlobalRefresh)
		{
			// isGlobalRefresh is passed through and decides whether this chart's entries are
			// removed from the shared legend.
			Thread thread = new Thread(delegate() { GetData(isGlobalRefresh); });
			thread.Start();
		}

		private void CbScale_SelectedIndexChanged(object sender, EventArgs args)
		{
			ComboBox cb = sender as ComboBox;
			_chartLastEvent.ChartAreas[0].AxisY.Logarithmic = cb.SelectedIndex == 1;
		}


		#endregion
		/// <summary>
		/// Get the data's rapport
		/// </summary>
		public override void GetData(bool isGlobalRefresh)
		{
			DataSet ds = new DataSet();
			// Runs on a worker thread, so the TextBox text is read on the UI thread. A bad count
			// or a failed call is logged and the empty result still ends the fill.
			try
			{
				string text = InvokeRequired ? (string)Invoke(new Func<string>(() => tbNbLastEvents.Text)) : tbNbLastEvents.Text;
				// A non-numeric count such as "abc" makes int.Parse throw; the catch logs it and
				// ds stays empty.
				dashboardController.GetLastEvent(ds, int.Parse(text));
			}
			catch (Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex, DalsaVio._Utils.Logger.eLogMode.Display);
			}
			_chartManager_AfterQueryProcessed(ds, isGlobalRefresh);
		}

		delegate void ChartQueryProcessed(DataSet ds);
		private void _chartManager_AfterQueryProcessed(DataSet ds, bool isGlobalRefresh)
		{
			if (InvokeRequired)
			{
				// We're not in the UI thread, so we need to call Invoke
				Invoke(new ThreadStart(() => { _chartManager_AfterQueryProcessed(ds, isGlobalRefresh); }));
				return;
			}

			try
			{
				if (_extXPCharterManager.DataExist(ds))
				{
				// Entries are removed from the shared legend only on a local refresh, not on a
				// global one.
				if (!isGlobalRefresh)
				{
					_commonLegend.RemoveLegendItemFrom(_chartLastEvent);
				}

				_ownLegend.ClearLegend();

				// Reset here because CreateSeries adds every row to it.
				_total = 0;
				CreateSeries(ds);
				}
			}
			catch (Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex, DalsaVio._Utils.Logger.eLogMode.Display);
			}


			// Runs after success, empty data and exceptions alike, so both legends are notified
			// after every fill.
			_commonLegend.NotifyEndFillDashboard(isGlobalRefresh);

			_ownLegend.NotifyEndFillDashboard(true);

			_chartLastEvent.ResumeLayout();
			_chartLastEvent.Update();

		}

		delegate bool LabelsMayBeOverlappedDelegate(Chart ChartObject, int minPercentage);

		#region Chart	
		/// <summary>
		/// Create the series for the chart
		/// </summary>
		/// <param name="ds">le Dataset</param>
		private void CreateSeries(DataSet ds)
		{
			string valueName = string.Empty;
			List<DataRow> dataRowList = new List<DataRow>();
			Color valueColor = new Color();

			// Also removes the four sample points set up by the designer before the first real
			// fill.
			_chartLastEvent.Legends[0].CustomItems.Clear();
			_chartLastEvent.Series[0].Points.Clear();

			foreach (DataRow dataRow in ds.Tables[0].Rows)
			{
				dataRowList.Add(dataRow);
				// The total is summed before any point is added, so every percentage uses the full
				// total; for rows of 30 and 10 it is 40.
				_total += Convert.ToInt32(dataRow["nbEvent"].ToString());
			}

			//sort by nbEvent
			dataRowList.Sort(new EventComparer());

			foreach (DataRow dataRow in dataRowList)
			{
				string en = dataRow["eventName"].ToString();
				int val = Convert.ToInt32(dataRow["nbEvent"].ToString());
	
				// Label and colour are looked up from the raw event name, which is also kept as
				// the legend text.
				valueName = ExtXPEvents.GetSystemActionStatusLabel(en);
				valueColor = ExtXPEvents.GetSystemEventColor(en);

				AddPoint(valueName, en, val, _chartLastEvent.Series[0], valueColor);


			}
		}

		/// <summary>
		/// Add a point to the chart
		/// </summary>
		/// <param name="valueName">valueName</param>
		/// <param name="point">point</param>
		/// <param name="series">series</param>
		/// <param name="valueColor">valueColor</param>
		private void AddPoint(string valueName,string eventName, int point, Series series, Color valueColor)
		{
			// A zero count adds no point and no legend entry, but it has already been included in
			// _total.
			if (point > 0)
			{
				string serieName = Messages.GetString(valueName);
				string toolTip = serieName + " : " + point.ToString();
				DataPoint dataPoint = new DataPoint(series);
				dataPoint.YValues = new double[] { point };
				dataPoint.Color = valueColor;
				dataPoint.ToolTip = toolTip;
				dataPoint.LegendText = eventName;
				dataPoint.ShowLabelAsValue = true;
				series.Points.Add(dataPoint);


				int nVal = point;
				// For 30 events out of 40 this gives 75.0, so num becomes "30 (75.0%)".
				double percent = (((double)nVal) * 100) / _total;
				string num = String.Format("{0} ({1,2:0.0}%)", nVal, percent);
				_commonLegend.AddLegendItem(_chartLastEvent, serieName, eventName, valueColor, dataPoint);
				_ownLegend.AddLegendItem(_chartLastEvent, num, serieName, eventName, valueColor, dataPoint);
			}
		}
		#endregion

		#region IChartManager Members

		/// <summary>
		/// The IChartManager members do nothing here; this dashboard reloads only through
		/// OnRefreshReport and SetChartsParams.
		/// </summary>
		public void UpdateToRealTimeReport()
		{

		}

		public void UpdateToHisto24H()
		{

		}

		public void UpdateToHisto1W()
		{

		}

		public void UpdateToHisto2W()
		{

		}

		public void UpdateToHisto1M()
		{

		}

		public void BeforeExecuteQueries()
		{

		}

		public void AfterAllQueriesExecuted()
		{
		}


		public void SetTitles()
		{

		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Dundas.Charting.WinControl.ChartArea chartArea = new ChartArea();
			Dundas.Charting.WinControl.Legend legend = new Legend();
			Dundas.Charting.WinControl.Legend legend2 = new Legend();
			Dundas.Charting.WinControl.Series series = new Series();
			Dundas.Charting.WinControl.DataPoint dataPoint = new DataPoint(0, 60000);
			Dundas.Charting.WinControl.DataPoint dataPoint2 = new DataPoint(0, 1);
			Dundas.Charting.WinControl.DataPoint dataPoint3 = new DataPoint(0, 2);
			Dundas.Charting.WinControl.DataPoint dataPoint4 = new DataPoint(0, 3);
			Dundas.Charting.WinControl.Title title = new Title();
			_chartLastEvent = new Chart();
			((System.ComponentModel.ISupportInitialize)(this._chartLastEvent)).BeginInit();
			this.SuspendLayout();
			// 
			// _chartLastEvent
			// 
			this._chartLastEvent.AlwaysRecreateHotregions = true;
			this._chartLastEvent.BackColor = System.Drawing.Color.Gainsboro;
			this._chartLastEvent.BackGradientType = Dundas.Charting.WinControl.GradientType.TopBottom;
			this._chartLastEvent.BackImageAlign = Dundas.Charting.WinControl.ChartImageAlign.TopRight;
			this._chartLastEvent.BackImageMode = Dundas.Charting.WinControl.ChartImageWrapMode.Unscaled;
			this._chartLastEvent.BackImageTranspColor = System.Drawing.Color.Transparent;
			this._chartLastEvent.BorderLineColor = System.Drawing.Color.FromArgb(255, 128, 0);
			this._chartLastEvent.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
			this._chartLastEvent.BorderSkin.FrameBackColor = System.Drawing.Color.Transparent;
			this._chartLastEvent.BorderSkin.FrameBorderColor = System.Drawing.Color.RosyBrown;
			this._chartLastEvent.BorderSkin.PageColor = System.Drawing.Color.Transparent;
			// 
			// _chartLastEvent.ChartAreas
			// 
			chartArea.AxisX.Enabled = Dundas.Charting.WinControl.AxisEnabled.False;
			chartArea.AxisX.LabelStyle.Interval = 0D;
			chartArea.AxisX.LabelStyle.IntervalOffset = 0D;
			chartArea.AxisX.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX.MajorGrid.Enabled = false;
			chartArea.AxisX.MajorGrid.Interval = 0D;
			chartArea.AxisX.MajorGrid.IntervalOffset = 0D;
			chartArea.AxisX.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX.MajorTickMark.Enabled = false;
			chartArea.AxisX.MajorTickMark.Interval = 0D;
			chartArea.AxisX.MajorTickMark.IntervalOffset = 0D;
			chartArea.AxisX.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX2.LabelStyle.Interval = 0D;
			chartArea.AxisX2.LabelStyle.IntervalOffset = 0D;
			chartArea.AxisX2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX2.MajorGrid.Interval = 0D;
			chartArea.AxisX2.MajorGrid.IntervalOffset = 0D;
			chartArea.AxisX2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX2.MajorTickMark.Interval = 0D;
			chartArea.AxisX2.MajorTickMark.IntervalOffset = 0D;
			chartArea.AxisX2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisX2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY.LabelStyle.Interval = 0D;
			chartArea.AxisY.LabelStyle.IntervalOffset = 0D;
			chartArea.AxisY.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY.MajorGrid.Interval = 0D;
			chartArea.AxisY.MajorGrid.IntervalOffset = 0D;
			chartArea.AxisY.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY.MajorTickMark.Interval = 0D;
			chartArea.AxisY.MajorTickMark.IntervalOffset = 0D;
			chartArea.AxisY.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY2.LabelStyle.Interval = 0D;
			chartArea.AxisY2.LabelStyle.IntervalOffset = 0D;
			chartArea.AxisY2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY2.MajorGrid.Interval = 0D;
			chartArea.AxisY2.MajorGrid.IntervalOffset = 0D;
			chartArea.AxisY2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY2.MajorTickMark.Interval = 0D;
			chartArea.AxisY2.MajorTickMark.IntervalOffset = 0D;
			chartArea.AxisY2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.AxisY2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
			chartArea.BackColor = System.Drawing.Color.Transparent;
			chartArea.Name = "Chart Area 1";
			this._chartLastEvent.ChartAreas.Add(chartArea);
			this._chartLastEvent.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// _chartLastEvent.Legends
			// 
			legend.Alignment = System.Drawing.StringAlignment.Center;
			legend.AutoFitText = false;
			legend.BackColor = System.Drawing.Color.Transparent;
			legend.Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			legend.MaxAutoSize = 33F;
			legend.Name = "Default";
			legend.TableStyle = Dundas.Charting.WinControl.LegendTableStyle.Tall;
			legend.TextWrapThreshold = 0;
			legend2.Alignment = System.Drawing.StringAlignment.Center;
			legend2.AutoFitText = false;
			legend2.BackColor = System.Drawing.Color.Transparent;
			legend2.Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
			legend2.MaxAutoSize = 100F;
			legend2.Name = "Legend2";
			legend2.TableStyle = Dundas.Charting.WinControl.LegendTableStyle.Tall;
			legend2.TextWrapThreshold = 0;
			this._chartLastEvent.Legends.Add(legend);
			this._chartLastEvent.Legends.Add(legend2);
			this._chartLastEvent.Location = new System.Drawing.Point(0, 0);
			this._chartLastEvent.Name = "_chartLastEvent";
			this._chartLastEvent.Palette = Dundas.Charting.WinControl.ChartColorPalette.SemiTransparent;
			series.BorderColor = System.Drawing.Color.FromArgb(64, 64, 64, 64);
			series.ChartArea = "Chart Area 1";
			series.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
			series.Name = "serie";
			series.PaletteCustomColors = new System.Drawing.Color[0];
			dataPoint.FontAngle = 0;
			dataPoint2.FontAngle = 0;
			dataPoint3.FontAngle = 0;
			dataPoint4.FontAngle = 0;
			series.Points.Add(dataPoint);
			series.Points.Add(dataPoint2);
			series.Points.Add(dataPoint3);
			series.Points.Add(dataPoint4);
			series.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
			series.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
			this._chartLastEvent.Series.Add(series);
			this._chartLastEvent.Size = new System.Drawing.Size(588, 249);
			this._chartLastEvent.SoftShadows = false;
			this._chartLastEvent.TabIndex = 1;
			this._chartLastEvent.Text = "chart1";
			title.Color = System.Drawing.Color.FromArgb(26, 59, 105);
			title.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			title.Name = "Title1";
			this._chartLastEvent.Titles.Add(title);
			// 
			// LastEventDashboard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._chartLastEvent);
			this.Name = "LastEventDashboard";
			this.Size = new System.Drawing.Size(588, 249);
			((System.ComponentModel.ISupportInitialize)(this._chartLastEvent)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
