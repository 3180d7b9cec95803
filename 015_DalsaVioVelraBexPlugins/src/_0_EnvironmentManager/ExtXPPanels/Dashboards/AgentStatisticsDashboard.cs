/*
 * Shows agent counts per connection state as a pie chart with two series: linear and log-scaled.
 * The user switches between them with a footer combo box. SetChartsParams must run first, because
 * it sets the controller and the days textbox that GetData uses. GetData then runs on a worker
 * thread and passes the DataSet to _chartManager_AfterQueryProcessed, which moves to the UI
 * thread. There FillSeries totals the counts, sorts the rows by StateOrder and adds each state
 * once to each series through AddPoint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Dundas.Charting.WinControl;

using DalsaVio;
using DalsaVio.VelraBex.Plugins;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards
{
	
	/// <summary>
	/// Orders rows by their "name" column through StateOrder in descending rank, so CONNECTED (4)
	/// comes first and ERROR (0) last. A name missing from StateOrder makes the dictionary indexer
	/// throw KeyNotFoundException.
	/// </summary>
	public sealed class AgentStatisticsComparer : IComparer<DataRow>, IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			// Arguments that are not DataRows become null, and the row indexer in the typed
			// overload then throws.
			return Compare(x as DataRow, y as DataRow);
		}

		#endregion

		#region IComparer<DataRow> Members

		public int Compare(DataRow x, DataRow y)
		{
			string xState = x["name"].ToString();
            string yState = y["name"].ToString();
			
			int xValue = AgentStatisticsDashboard.StateOrder[xState];
            int yValue = AgentStatisticsDashboard.StateOrder[yState];

			// Comparing y to x reverses the order. For x CONNECTED (4) and y ERROR (0),
			// 0.CompareTo(4) gives -1, so CONNECTED sorts before ERROR.
			return yValue.CompareTo(xValue);

			
		}

		#endregion

	}

  class AgentStatisticsDashboard : DashBoardBody, IChartManager {
    /// <summary>
    /// Rank per state name, read only by AgentStatisticsComparer. A higher rank is drawn earlier.
    /// </summary>
    public static Dictionary<string, int> StateOrder = new Dictionary<string, int>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each state name can appear only once here.
    /// </summary>
    static AgentStatisticsDashboard() {
        StateOrder.Add("ERROR", 0);
        StateOrder.Add("NO_CONF", 1);
        StateOrder.Add("OLD_CONF", 2);
        StateOrder.Add("DISCONNECTED", 3);
        StateOrder.Add("CONNECTED", 4);
    }

    #region Fields

    private ExtXPChartManager _extXPCharterManager;
    private ExtXPDashboardPanel _dashbordPanel;
	private DashboardController dashboardController;
    private TextBox textbox;

		#region Colors

    /// <summary>
    /// One color per state, shared by the linear point, the log point and the legend entry of that
    /// state.
    /// </summary>
    private readonly Color ConnectedColor = Color.FromArgb(108, 214, 108);
    private readonly Color DisconnectedColor = Color.FromArgb(192, 192, 192);
    private readonly Color NoConfColor = Color.FromArgb(255, 255, 79);
	private readonly Color OldConfColor = Color.FromArgb(106, 181, 255);
	private readonly Color ErrorColor = Color.FromArgb(220, 50, 50);

		#endregion

	/// <summary>
	/// Sum of "cpt" over every row of the last fill. AddPoint uses it as the denominator for legend
	/// percentages.
	/// </summary>
	private int _total;
	private Dundas.Charting.WinControl.Chart _chartAgentStatistics;
	private System.ComponentModel.IContainer components = null;
		
		#endregion

    #region Ctor & Dtor

    /// <summary>
    /// dashboardController and textbox stay null until SetChartsParams runs, so GetData must not be
    /// called before it.
    /// </summary>
    public AgentStatisticsDashboard(ExtXPDashboardPanel dashboardPanel) {
	    InitializeComponent();
	    this._chartAgentStatistics.MouseMove += ExtXPChartManager.HatchDataPointAndLegendItemOnMouseMove;
	    
	    this._chartAgentStatistics.PostPaint += (chartAgentStatistics_PostPaint);


	    // The designer names are swapped for localized text, and SetChartsParams later uses these
	    // localized names as the scale combo box entries.
	    _chartAgentStatistics.Series[0].Name = Messages.GetString(_chartAgentStatistics.Series[0].Name);
	   
	    // Legend rows come only from the custom items that AddPoint adds, not from the series
	    // themselves.
	    _chartAgentStatistics.Series[0].ShowInLegend = false;

	    _chartAgentStatistics.Series[1].Name = Messages.GetString(_chartAgentStatistics.Series[1].Name);
	    _chartAgentStatistics.Series[1].ShowInLegend = false;

	    // Indexes 0 and 2 are the first and third cell columns built in InitializeComponent.
	    _chartAgentStatistics.Legends[0].CellColumns[0].HeaderText = Messages.GetString("__legend_nb_agt__");
	    _chartAgentStatistics.Legends[0].CellColumns[2].HeaderText = Messages.GetString("__legend_state_agt__");
	    ShowLegendButtonInCharts = true;

	    _dashbordPanel = dashboardPanel;
    }

	
    #endregion

	private void chartAgentStatistics_PostPaint(object sender, ChartPaintEventArgs e)
	{
		
	}

    #region Private Methods
    
    /// <summary>
    /// Parses the days textbox as an integer, so non-numeric text throws FormatException. The
    /// result goes to the chart through the UI-thread handler.
    /// </summary>
    public override void GetData(bool isGlobalRefresh) {
	    DataSet data = new DataSet();
	    dashboardController.GetAgentStatistics(data, int.Parse(textbox.Text));
	    _chartManager_AfterQueryProcessed(data, isGlobalRefresh);
    }
    
    /// <summary>
    /// The controller is taken from the panel before the first load, and the textbox is created
    /// before the loading thread starts.
    /// </summary>
    public void SetChartsParams() {
	    dashboardController = _dashbordPanel._dashboardController;
	    _extXPCharterManager = new ExtXPChartManager(_chartAgentStatistics, Messages.GetString("__agent_statistics__"));
	    _extXPCharterManager.OnRefreshReport += _extXPCharterManager_OnRefreshReport;
	    _extXPCharterManager.CreateFooterPanel();

	    // Items alternate display text and value: the linear series name with "0", then the log
	    // series name with "1". The selected index therefore equals a Series index.
	    ComboBox scaleCombobox = _extXPCharterManager.AddControlToPanel("__Scale__", ExtXPChartManager.TypeControl.ComboBox, true, new string[] { _chartAgentStatistics.Series[0].Name, "0", _chartAgentStatistics.Series[1].Name, "1" }) as ComboBox;
	    // Index 0 matches the designer default, where only the linear series is enabled. The
	    // handler is attached afterwards, so this first selection does not fire it.
	    scaleCombobox.SelectedIndex = 0;
	    scaleCombobox.SelectedIndexChanged += CbScale_SelectedIndexChanged;

	    _extXPCharterManager.Query = "urd..rp_agent_statistics {0}";
	    // The textbox starts at "7" and is registered as a query parameter.
	    textbox = _extXPCharterManager.AddControlToPanel("__agent_min_day_conn__", ExtXPChartManager.TypeControl.TextBox, true, new[] { "7" }) as System.Windows.Forms.TextBox;
	    _extXPCharterManager.Parameters.Add(textbox);

	    // The first load runs off the UI thread so the query does not block the panel.
	    Thread thread = new Thread(() =>
	    {
		    GetData(false);
	    });
	    thread.Start();

	    // The clamp handler is attached after the loading thread has started.
	    textbox.TextChanged += ExtXPChartManager.ClampTextBoxPeriodValue;
    }

    /// <summary>
    /// Each refresh request starts its own thread, which reloads with the same flag.
    /// </summary>
    private void _extXPCharterManager_OnRefreshReport(bool isGlobalRefresh)
    {
	    Thread thread = new Thread(() =>
	    {
		    GetData(isGlobalRefresh);
	    });
	    thread.Start();
    }

    /// <summary>
    /// Disables every series and then enables the one at the combo index. This relies on the combo
    /// items being in Series order. Legend items keep the series chosen at the last fill until the
    /// next refresh.
    /// </summary>
    void CbScale_SelectedIndexChanged(object sender, EventArgs args) {
        ComboBox combobox = sender as ComboBox;
        foreach (Series series in _chartAgentStatistics.Series) {
            series.Enabled = false;
        }
        _chartAgentStatistics.Series[combobox.SelectedIndex].Enabled = true;
    }

    private delegate void ChartQueryProcessed(DataSet ds);

    private delegate bool LabelsMayBeOverlappedDelegate(Chart ChartObject, int minPercentage);

    /// <summary>
    /// Worker threads reach this method. Invoke re-enters it on the UI thread and blocks the worker
    /// until the chart is filled.
    /// </summary>
    void _chartManager_AfterQueryProcessed(DataSet ds, bool isGlobalRefresh) {
        if (InvokeRequired) {
            Invoke((ThreadStart)delegate {
                _chartManager_AfterQueryProcessed(ds, isGlobalRefresh);
            });
            return;
        }
        try
        {
            //avoid drawing the charts if any error occurred.
            if (!_extXPCharterManager.DataExist(ds))
            {
                return;
            }

            // Clearing both series and the custom legend first keeps a refresh from duplicating
            // slices or legend rows.
            _chartAgentStatistics.Legends[0].CustomItems.Clear();
            _chartAgentStatistics.Series[0].Points.Clear();
            _chartAgentStatistics.Series[1].Points.Clear();


            FillSeries(ds);

            this._chartAgentStatistics.ResumeLayout();
	    this._chartAgentStatistics.Update();
	    
        }
        catch (Exception ex) {
            // Any exception while filling is reported through the logger instead of reaching the
            // caller.
            Logger.Instance.ShowException(ex);
        }
    }

    #region Private Functions

    /// <summary>
    /// The first pass collects the rows and sums _total, so percentages in AddPoint use the full
    /// total. The second pass adds the points in StateOrder order.
    /// </summary>
    private void FillSeries(DataSet ds)
    {
        _total = 0;
        List<DataRow> rows = new List<DataRow>();
        foreach (System.Data.DataRow row in ds.Tables[0].Rows)
        {
            rows.Add(row);
            _total += Convert.ToInt32(row["cpt"].ToString());
        }
        rows.Sort(new AgentStatisticsComparer());
        foreach (DataRow row in rows)
        {
            double agentCount = Convert.ToDouble(row["cpt"].ToString());
            // Log size is log10(count)+1, so 1 gives 1, 10 gives 2 and 1000 gives 4. A count of 0
            // gives negative infinity, which AddPoint skips.
            double agentCountLog= (Math.Log10(Convert.ToInt32(row["cpt"].ToString())) + 1);
            // The linear point gets a legend item when the linear series is enabled, and the log
            // point gets one otherwise. So each state gets a single legend row.
            bool legend = _chartAgentStatistics.Series[0].Enabled;
            switch (row["name"].ToString())
            {
                case "CONNECTED":
                    
                    AddPoint("__Agent_Statistics_connected__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCount), 0, this.ConnectedColor, legend);
                    AddPoint("__Agent_Statistics_connected__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCountLog), 1, this.ConnectedColor, !legend);
                    break;
                case "DISCONNECTED":
                    AddPoint("__Agent_Statistics_offline__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCount), 0, this.DisconnectedColor, legend);
                    AddPoint("__Agent_Statistics_offline__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCountLog), 1, this.DisconnectedColor, !legend);
                    break;
                case "NO_CONF":
                    AddPoint("__Agent_Statistics_no_configuration__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCount), 0, this.NoConfColor, legend);
                    AddPoint("__Agent_Statistics_no_configuration__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCountLog), 1, this.NoConfColor, !legend);
                    break;
                case "OLD_CONF":
                    AddPoint("__Agent_Statistics_old_configuration__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCount), 0, this.OldConfColor, legend);
                    AddPoint("__Agent_Statistics_old_configuration__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCountLog), 1, this.OldConfColor, !legend);
                    break;
                
                case "ERROR":
                    AddPoint("__Agent_Status_with_error__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCount), 0, this.ErrorColor, legend);
                    AddPoint("__Agent_Status_with_error__", new System.Collections.Generic.KeyValuePair<double, double>(agentCount, agentCountLog), 1, this.ErrorColor, !legend);
                    break;
                // No point is added for any other name.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Adds a point in a series with specified data
    /// </summary>
    /// <param name="valueName">Value's name</param>
    /// <param name="point">A KeyValue structure representing all data to represent for the point</param>
    /// <param name="seriesIndex">Index of the series</param>
    /// <param name="valueColor">Value's color</param>
    /// <param name="addLegend">Specifies if a legend item may be added to the chart</param>
    private void AddPoint(string valueName, KeyValuePair<double, double> point, int seriesIndex, Color valueColor, bool addLegend) {
        // Only positive sizes become slices, so zero counts produce neither a point nor a legend
        // item in either series.
        if (point.Value > 0) {
            DataPoint dataPoint = new DataPoint(_chartAgentStatistics.Series[seriesIndex]);
            dataPoint.YValues = new double[] { point.Value };
            // The label shows the raw count (Key) even on the log series, where the slice size is
            // the log value.
            dataPoint.AxisLabel = string.Format("{0} : {1}", Messages.GetString(valueName), point.Key); ;
            dataPoint.Color = valueColor;
            dataPoint.ToolTip = dataPoint.AxisLabel;
            _chartAgentStatistics.Series[seriesIndex].Points.Add(dataPoint);
            if (addLegend) {
                int occurence = (int)(point.Key);
                // Share of the total: 30 agents out of 120 gives 30*100/120 = 25.
                double percentage = (point.Key) * 100 / _total;
                _extXPCharterManager.AddLegendItem(valueName, occurence, valueColor, Messages.GetString(valueName), dataPoint, percentage);
            }
        }
    }

    #endregion
    #endregion

	#region IChartManager members

    public void UpdateToRealTimeReport() {
    }

    public void UpdateToHisto24H() {
    }

    public void UpdateToHisto1W() {
    }

    public void UpdateToHisto2W() {
    }

    public void UpdateToHisto1M() {
    }

    public void BeforeExecuteQueries() {
    }

    public void AfterAllQueriesExecuted() {
    }

    public void SetTitles() {
    }
	
	#endregion

		#region Dispose
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit dispose, not during finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion
		
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
          Dundas.Charting.WinControl.ChartArea chartArea1 = new Dundas.Charting.WinControl.ChartArea();
          Dundas.Charting.WinControl.Legend legend1 = new Dundas.Charting.WinControl.Legend();
          Dundas.Charting.WinControl.LegendCellColumn legendCellColumn1 = new Dundas.Charting.WinControl.LegendCellColumn();
          Dundas.Charting.WinControl.LegendCellColumn legendCellColumn2 = new Dundas.Charting.WinControl.LegendCellColumn();
          Dundas.Charting.WinControl.LegendCellColumn legendCellColumn3 = new Dundas.Charting.WinControl.LegendCellColumn();
          Dundas.Charting.WinControl.Legend legend2 = new Dundas.Charting.WinControl.Legend();
          Dundas.Charting.WinControl.Series seriesLinear = new Dundas.Charting.WinControl.Series();
          Dundas.Charting.WinControl.DataPoint dataPoint1 = new Dundas.Charting.WinControl.DataPoint(0D, 60000D);
          Dundas.Charting.WinControl.DataPoint dataPoint2 = new Dundas.Charting.WinControl.DataPoint(0D, 1D);
          Dundas.Charting.WinControl.DataPoint dataPoint3 = new Dundas.Charting.WinControl.DataPoint(0D, 2D);
          Dundas.Charting.WinControl.DataPoint dataPoint4 = new Dundas.Charting.WinControl.DataPoint(0D, 3D);
          Dundas.Charting.WinControl.Series seriesLogarithmic = new Dundas.Charting.WinControl.Series();
          Dundas.Charting.WinControl.Title title1 = new Dundas.Charting.WinControl.Title();
          this._chartAgentStatistics = new Dundas.Charting.WinControl.Chart();
          ((System.ComponentModel.ISupportInitialize)(this._chartAgentStatistics)).BeginInit();
          this.SuspendLayout();
          // 
          // _chartAgentStatistics
          // 
          this._chartAgentStatistics.AlwaysRecreateHotregions = true;
          this._chartAgentStatistics.BackColor = System.Drawing.Color.Gainsboro;
          this._chartAgentStatistics.BackGradientType = Dundas.Charting.WinControl.GradientType.TopBottom;
          this._chartAgentStatistics.BackImageAlign = Dundas.Charting.WinControl.ChartImageAlign.TopRight;
          this._chartAgentStatistics.BackImageMode = Dundas.Charting.WinControl.ChartImageWrapMode.Scaled;
          this._chartAgentStatistics.BackImageTranspColor = System.Drawing.Color.Transparent;
          this._chartAgentStatistics.BorderLineColor = Color.FromArgb(255, 128, 0);
          this._chartAgentStatistics.BorderLineStyle = Dundas.Charting.WinControl.ChartDashStyle.Solid;
          this._chartAgentStatistics.BorderSkin.FrameBackColor = System.Drawing.Color.Transparent;
          this._chartAgentStatistics.BorderSkin.FrameBorderColor = System.Drawing.Color.RosyBrown;
          this._chartAgentStatistics.BorderSkin.PageColor = System.Drawing.Color.Transparent;
          chartArea1.AxisX.LabelStyle.Interval = 0D;
          chartArea1.AxisX.LabelStyle.IntervalOffset = 0D;
          chartArea1.AxisX.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX.MajorGrid.Interval = 0D;
          chartArea1.AxisX.MajorGrid.IntervalOffset = 0D;
          chartArea1.AxisX.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX.MajorTickMark.Interval = 0D;
          chartArea1.AxisX.MajorTickMark.IntervalOffset = 0D;
          chartArea1.AxisX.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX2.LabelStyle.Interval = 0D;
          chartArea1.AxisX2.LabelStyle.IntervalOffset = 0D;
          chartArea1.AxisX2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX2.MajorGrid.Interval = 0D;
          chartArea1.AxisX2.MajorGrid.IntervalOffset = 0D;
          chartArea1.AxisX2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX2.MajorTickMark.Interval = 0D;
          chartArea1.AxisX2.MajorTickMark.IntervalOffset = 0D;
          chartArea1.AxisX2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisX2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY.LabelStyle.Interval = 0D;
          chartArea1.AxisY.LabelStyle.IntervalOffset = 0D;
          chartArea1.AxisY.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY.MajorGrid.Interval = 0D;
          chartArea1.AxisY.MajorGrid.IntervalOffset = 0D;
          chartArea1.AxisY.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY.MajorTickMark.Interval = 0D;
          chartArea1.AxisY.MajorTickMark.IntervalOffset = 0D;
          chartArea1.AxisY.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY2.LabelStyle.Interval = 0D;
          chartArea1.AxisY2.LabelStyle.IntervalOffset = 0D;
          chartArea1.AxisY2.LabelStyle.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY2.LabelStyle.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY2.MajorGrid.Interval = 0D;
          chartArea1.AxisY2.MajorGrid.IntervalOffset = 0D;
          chartArea1.AxisY2.MajorGrid.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY2.MajorGrid.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY2.MajorTickMark.Interval = 0D;
          chartArea1.AxisY2.MajorTickMark.IntervalOffset = 0D;
          chartArea1.AxisY2.MajorTickMark.IntervalOffsetType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.AxisY2.MajorTickMark.IntervalType = Dundas.Charting.WinControl.DateTimeIntervalType.Auto;
          chartArea1.BackColor = System.Drawing.Color.Transparent;
          chartArea1.BackImageMode = Dundas.Charting.WinControl.ChartImageWrapMode.Scaled;
          chartArea1.Name = "Chart Area 1";
          this._chartAgentStatistics.ChartAreas.Add(chartArea1);
          this._chartAgentStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
          legend1.Alignment = System.Drawing.StringAlignment.Center;
          legend1.AutoFitText = false;
          legend1.BackColor = System.Drawing.Color.Transparent;
          legend1.BorderColor = System.Drawing.Color.Black;
          legendCellColumn1.HeaderText = "NB AGT";
          legendCellColumn1.Name = "Column1";
          legendCellColumn2.Name = "Column2";
          legendCellColumn3.Alignment = System.Drawing.ContentAlignment.MiddleLeft;
          legendCellColumn3.HeaderText = "ET AGT";
          legendCellColumn3.Name = "Column3";
          legend1.CellColumns.Add(legendCellColumn1);
          legend1.CellColumns.Add(legendCellColumn2);
          legend1.CellColumns.Add(legendCellColumn3);
          legend1.Docking = Dundas.Charting.WinControl.LegendDocking.Bottom;
          legend1.Font = new System.Drawing.Font("Trebuchet MS", 8F, System.Drawing.FontStyle.Bold);
          legend1.HeaderSeparator = Dundas.Charting.WinControl.LegendSeparatorType.Line;
          legend1.ItemColumnSpacing = 200;
          legend1.MaxAutoSize = 33F;
          legend1.Name = "Default";
          legend1.TableStyle = Dundas.Charting.WinControl.LegendTableStyle.Tall;
          legend1.TextWrapThreshold = 0;
          legend2.BackColor = System.Drawing.Color.Transparent;
          legend2.Docking = Dundas.Charting.WinControl.LegendDocking.Left;
          legend2.DockToChartArea = "Chart Area 1";
          legend2.Name = "Legend2";
          this._chartAgentStatistics.Legends.Add(legend1);
          this._chartAgentStatistics.Legends.Add(legend2);
          this._chartAgentStatistics.Location = new System.Drawing.Point(0, 0);
          this._chartAgentStatistics.Name = "_chartAgentStatistics";
          this._chartAgentStatistics.Palette = Dundas.Charting.WinControl.ChartColorPalette.Light;
          seriesLinear.BorderColor = Color.FromArgb(64, 64, 64, 64);
          seriesLinear.ChartArea = "Chart Area 1";
          seriesLinear.ChartType = "Pie";
          seriesLinear.CustomAttributes = "PieLineColor=White, DoughnutRadius=70, PieLabelStyle=Disabled";
          seriesLinear.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
          seriesLinear.MarkerStyle = Dundas.Charting.WinControl.MarkerStyle.Circle;
          seriesLinear.Name = "__Agent_Statistics_linear__";
          seriesLinear.Palette = Dundas.Charting.WinControl.ChartColorPalette.Blue;
          seriesLinear.PaletteCustomColors = new System.Drawing.Color[0];
          seriesLinear.Points.Add(dataPoint1);
          seriesLinear.Points.Add(dataPoint2);
          seriesLinear.Points.Add(dataPoint3);
          seriesLinear.Points.Add(dataPoint4);
          seriesLinear.ShowLabelAsValue = true;
          seriesLinear.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
          seriesLinear.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
          seriesLogarithmic.BorderColor = Color.FromArgb(64, 64, 64, 64);
          seriesLogarithmic.ChartArea = "Chart Area 1";
          seriesLogarithmic.ChartType = "Pie";
          seriesLogarithmic.CustomAttributes = "PieLabelStyle=Disabled";
          seriesLogarithmic.Enabled = false;
          seriesLogarithmic.Font = new System.Drawing.Font("Trebuchet MS", 8.25F, System.Drawing.FontStyle.Bold);
          seriesLogarithmic.MarkerStyle = Dundas.Charting.WinControl.MarkerStyle.Circle;
          seriesLogarithmic.Name = "__logarithmic_scale__";
          seriesLogarithmic.Palette = Dundas.Charting.WinControl.ChartColorPalette.Light ;
          seriesLogarithmic.PaletteCustomColors = new System.Drawing.Color[0];
          seriesLogarithmic.ShowLabelAsValue = true;
          seriesLogarithmic.XValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
          seriesLogarithmic.YValueType = Dundas.Charting.WinControl.ChartValueTypes.Double;
          this._chartAgentStatistics.Series.Add(seriesLinear);
          this._chartAgentStatistics.Series.Add(seriesLogarithmic);
          this._chartAgentStatistics.Size = new System.Drawing.Size(588, 249);
          this._chartAgentStatistics.SoftShadows = false;
          this._chartAgentStatistics.TabIndex = 1;
          this._chartAgentStatistics.Text = "chart1";
          title1.Color = Color.FromArgb(26, 59, 105);
          title1.Font = new System.Drawing.Font("Trebuchet MS", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
          title1.Name = "Title1";
          this._chartAgentStatistics.Titles.Add(title1);
          // 
          // AgentStatisticsDashboard
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this._chartAgentStatistics);
          this.Name = "AgentStatisticsDashboard";
          this.Size = new System.Drawing.Size(588, 249);
          ((System.ComponentModel.ISupportInitialize)(this._chartAgentStatistics)).EndInit();
          this.ResumeLayout(false);

		}
		#endregion
    }
}
