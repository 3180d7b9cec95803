/*
 * Draws a 100% stacked bar chart of how each computer's events split by event type, with one bar
 * per computer and one series per event type. SetChartsParams builds the footer with three text
 * boxes (minimum events, days, computers) and starts a worker thread that runs GetData; a report
 * refresh does the same. GetData queries the dashboard controller into a DataSet and passes it to
 * _chartManager_AfterQueryProcessed, which re-enters itself on the UI thread before touching the
 * chart. It then resets the legends and counters, CreateSeries tallies totals and sorts the rows,
 * and FillSerie adds one point per row. SetChartsParams must run before GetData, because the text
 * boxes, manager and controller are null until then.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex.Reporting;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using System.Threading;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards
{
    /// <summary>
    /// The IChartManager members at the end are empty bodies, so this dashboard only reacts through
    /// GetData and the refresh event.
    /// </summary>
    internal class EventPerComputerDashboard : DashBoardBody, IChartManager
    {
        private delegate void ChartQueryProcessed(DataSet ds);
        private ExtXPChartManager              _extXPCharterManager = null;
        private CommonLegend                   _commonLegend;
        private CommonLegend                   _ownLegend;
        /// <summary>
        /// Sum of nbEvent over all rows of the last query, used as the divisor for legend
        /// percentages; CreateSeries only adds to it, so the caller resets it first.
        /// </summary>
        private int                            _total = 0;
        private ExtXPDashboardPanel           _dashbordPanel = null;
        private DashboardController            dashboardController = null;
        /// <summary>
        /// Total per event name; each entry is removed once its percentage has been shown, so every
        /// event type gets its figure once.
        /// </summary>
        private Dictionary<string, int>        _actionCount = new Dictionary<string, int>();
        /// <summary>
        /// Event names that already have a series, so rows of the same type on other computers
        /// reuse it.
        /// </summary>
        private List<string>                   listSerieEvent = new List<string>();
        /// <summary>
        /// Total per host name; the comparer keeps a reference to this same dictionary, and
        /// AddPoint shows it in the axis label.
        /// </summary>
        private Dictionary<string, int>        totalEventsPerComputer = new Dictionary<string, int>();
        private TextBox tbNbEvents;
        private TextBox tbNbDays;
        private TextBox tbNbComputers;
        private System.ComponentModel.IContainer components = null;
        private Chart _chartEventStatistics;

        public EventPerComputerDashboard(CommonLegend commonLegend, ExtXPDashboardPanel dashboardPanel)
        {
            InitializeComponent();
            _commonLegend = commonLegend;
            _ownLegend    = new CommonLegend(false);
            // Both legends hook mouse movement on the same chart, so hovering updates each of
            // them.
            _chartEventStatistics.MouseMove += new System.Windows.Forms.MouseEventHandler(_commonLegend.HatchDataPointAndLegendItemOnMouseMove);
            _chartEventStatistics.MouseMove += new System.Windows.Forms.MouseEventHandler(_ownLegend.HatchDataPointAndLegendItemOnMouseMove);
            _chartEventStatistics.PostPaint += new Dundas.Charting.WinControl.PaintEventHandler(ChartEventStatistics_PostPaint);

            ShowLegendButtonInCharts = true;
            _commonLegend.RegisterChart(_chartEventStatistics);
            _ownLegend.RegisterChart(_chartEventStatistics);

            _dashbordPanel = dashboardPanel;
        }

        public void SetChartsParams()
        {
            // The controller is read from the panel at this point, so the panel must hold it
            // before SetChartsParams runs.
            dashboardController = _dashbordPanel._dashboardController;

            _extXPCharterManager = new ExtXPChartManager(_chartEventStatistics, Messages.GetString("__rp_event_per_computer__"));
            _extXPCharterManager.OnRefreshReport += _extXPCharterManager_OnRefreshReport;

            _extXPCharterManager.CreateFooterPanel(_ownLegend);

            // Defaults are 0 minimum events, 7 days and 5 computers; GetData parses these texts on
            // every query.
            tbNbEvents = _extXPCharterManager.AddControlToPanel("__significant_min_event__", ExtXPChartManager.TypeControl.TEXTBOX, true, "0") as TextBox;
            tbNbDays   = _extXPCharterManager.AddControlToPanel("__rp_nb_days__", ExtXPChartManager.TypeControl.TEXTBOX, true, "7") as TextBox;
            tbNbComputers = _extXPCharterManager.AddControlToPanel("__rp_nb_machines__", ExtXPChartManager.TypeControl.TEXTBOX, true, "5") as TextBox;

            // The thread starts only after the text boxes exist, since GetData reads them; the
            // query therefore runs off the UI thread.
            Thread threadLaunchDashboard = new Thread(new ThreadStart(() => { GetData(false); }));
            threadLaunchDashboard.Start();

            tbNbDays.TextChanged += ExtXPChartManager.ClampTextBoxPeriodValue;
        }

        public override void GetData(bool isGlobalRefresh)
        {
            DataSet ds = new DataSet();
            int nbEvents, nbDays, nbComputers;
            // If any box fails to parse, no query runs and the empty DataSet is still passed on,
            // so the legend notifications in the finally block still happen.
            if (int.TryParse(tbNbEvents.Text, out nbEvents) && int.TryParse(tbNbDays.Text, out nbDays) && int.TryParse(tbNbComputers.Text, out nbComputers))
                dashboardController.GetComputerEvent(ds, nbEvents, nbDays, nbComputers);
            _chartManager_AfterQueryProcessed(ds, isGlobalRefresh);
        }

        private void _extXPCharterManager_OnRefreshReport(bool isGlobalRefresh)
        {
            // A refresh also queries on a new thread, so the UI stays responsive while the
            // controller fills the DataSet.
            Thread threadLaunchDashboard = new Thread(new ThreadStart(() => { GetData(isGlobalRefresh); }));
            threadLaunchDashboard.Start();
        }

        /// <summary>
        /// Disables every series, then enables only the one whose position in the Series collection
        /// equals the combo box's selected index.
        /// </summary>
        private void CbScale_SelectedIndexChanged(object sender, EventArgs args)
        {
            ComboBox cbScale = sender as ComboBox;

            foreach (Series serie in _chartEventStatistics.Series)
            {
                serie.Enabled = false;
            }

            _chartEventStatistics.Series[cbScale.SelectedIndex].Enabled = true;
        }

        private void ChartEventStatistics_PostPaint(object sender, ChartPaintEventArgs e)
        {
        }

        /// <summary>
        /// First pass copies the rows and sums totals per event and per host; the sort needs those
        /// host totals, so it must come after. Example: rows PC1/x=3, PC2/x=1, PC2/y=5 give PC1=3,
        /// PC2=6, so PC2's rows sort first and _total becomes 9.
        /// </summary>
        private List<DataRow> CreateSeries(DataSet ds)
        {
            List<DataRow> orderedRows = new List<DataRow>();
            _chartEventStatistics.Series.Clear();
            listSerieEvent.Clear();
            totalEventsPerComputer.Clear();

            foreach (DataRow row in ds.Tables[0].Rows)
            {
                orderedRows.Add(row);

                int nbEvent      = Convert.ToInt32(row["nbEvent"]);
                string hostName  = row["HostName"].ToString();
                string eventName = row["eventName"].ToString();

                _total += nbEvent;

                if (_actionCount.ContainsKey(eventName))
                {
                    _actionCount[eventName] += nbEvent;
                }
                else
                {
                    _actionCount.Add(eventName, nbEvent);
                }

                if (!totalEventsPerComputer.ContainsKey(hostName))
                {
                    totalEventsPerComputer.Add(hostName, nbEvent);
                }
                else
                {
                    totalEventsPerComputer[hostName] += nbEvent;
                }

            }

            orderedRows.Sort(new EventPerComputerComparer(totalEventsPerComputer));

            foreach (DataRow row in orderedRows)
            {
                string eventName = row["eventName"].ToString();

                // Series are created in order of first appearance in the sorted rows, which sets
                // the stacking order of the segments.
                if (!listSerieEvent.Contains(eventName))
                {
                    Series serie = _chartEventStatistics.Series.Add(eventName);
                    serie.YAxisType = Dundas.Charting.WinControl.AxisType.Primary;
                    // StackedBar100 scales each bar to 100%, so segments show shares; the absolute
                    // total is in the axis label instead.
                    serie.Type      = SeriesChartType.StackedBar100;
                    serie.ShowInLegend = false;
                    serie.ShowLabelAsValue = true;
                    serie.BorderColor = Color.FromArgb(64, 64, 64, 64);
                    listSerieEvent.Add(row["eventName"].ToString());
                }
            }

            return orderedRows;
        }

        /// <summary>
        /// Adds one point per row, in sorted order, to the series named after its event, with
        /// colour and tooltip text looked up by event name.
        /// </summary>
        private void FillSerie(List<DataRow> rows)
        {
            string toolTip = String.Empty;
            Color valueColor = new Color();

            foreach (DataRow row in rows)
            {
                string eventName = row["eventName"].ToString();
                int nbEvent      = Convert.ToInt32(row["nbEvent"].ToString());
                toolTip    = ExtXPEvents.GetSystemActionStatusLabel(eventName);
                valueColor = ExtXPEvents.GetSystemEventColor(eventName);

                AddPoint(row["Hostname"].ToString(), eventName, nbEvent, eventName, valueColor, toolTip);
            }
        }

        private void AddPoint(string valueName, string eventName, int pointNbEvent, string nameSerie, Color valueColor, string toolTip)
        {
            // Negative counts are dropped without adding a point.
            if (pointNbEvent < 0)
                return;

            string labelIcon = ExtXPEvents.GetSystemActionStatusLabel(nameSerie);

            DataPoint point = new DataPoint();
            point.YValues = new double[] { pointNbEvent };
            // Gives labels such as "PC2 (6)"; the host key always exists because the totals were
            // built from the same rows.
            point.AxisLabel = String.Format("{0} ({1})", valueName, totalEventsPerComputer[valueName]);
            point.ToolTip = toolTip + " : " + pointNbEvent.ToString();
            point.Color = valueColor;
            point.LegendText = eventName;

            // A zero count still adds a point, marked Empty, so the category stays on the axis
            // without a visible segment or legend item.
            if (pointNbEvent == 0)
            {
                point.Empty = true;
            }

            // The series is looked up by event name, so it must have been created by CreateSeries
            // for this DataSet.
            Series serie = _chartEventStatistics.Series[nameSerie];

            serie.Points.Add(point);

            if (!point.Empty)
            {
                _commonLegend.AddLegendItem(_chartEventStatistics, labelIcon, eventName, valueColor, point);
                
                string detailEvent = string.Empty;
                // Only the first non-empty point of an event type finds its count here; later
                // points of that type get an empty detail text. Example: count 4 out of _total 10
                // formats as "4 (40.0%)".
                if (_actionCount.ContainsKey(eventName))
                {
                    int nbEventName = _actionCount[eventName];
                    double percentage = nbEventName * 100.0 / _total;
                    detailEvent = string.Format("{0} ({1,2:0.0}%)", nbEventName, percentage);
                    _actionCount.Remove(eventName);
                }

                _ownLegend.AddLegendItem(_chartEventStatistics, detailEvent, labelIcon, eventName, valueColor, point);
            }
        }

        /// <summary>
        /// Called from the worker thread; Invoke blocks that thread until the UI thread has rebuilt
        /// the chart.
        /// </summary>
        private void _chartManager_AfterQueryProcessed(DataSet ds, bool isGlobalRefresh)
        {
            if (InvokeRequired)
            {
                this.Invoke(new ThreadStart(() => {
                    _chartManager_AfterQueryProcessed(ds, isGlobalRefresh);
                }));
                return;
            }

            try
            {
                // With no data the chart is left unchanged, but the finally block still notifies
                // both legends.
                if (!_extXPCharterManager.DataExist(ds))
                {
                    return;
                }

                //Clear all datapoints in Chart legend (except extended information)
                if (!isGlobalRefresh)
                {
                    // On a global refresh this chart's entries in the common legend are not
                    // removed here.
                    _commonLegend.RemoveLegendItemFrom(_chartEventStatistics);
                }

                _ownLegend.ClearLegend();
                // Counters are cleared before CreateSeries because it only accumulates into them.
                _total = 0;
                _actionCount.Clear();
                _chartEventStatistics.Legends[0].CustomItems.Clear();

                List<DataRow> orderedRows = CreateSeries(ds);
                FillSerie(orderedRows);

                _chartEventStatistics.ResumeLayout();
                _chartEventStatistics.Update();
            }
            catch (Exception ex)
            {
                DalsaVio._Utils.Logger.Instance.ShowException(ex);
            }
            finally
            {
                // This sits in the finally, so the legends are notified even when there is no data
                // or an exception was logged.
                _commonLegend.NotifyEndFillDashboard(isGlobalRefresh);
                // The own legend is always notified as a global refresh, whatever isGlobalRefresh
                // is.
                _ownLegend.NotifyEndFillDashboard(true);
            }
        }

        public void UpdateToRealTimeReport() { }
        public void UpdateToHisto24H() { }
        public void UpdateToHisto1W() { }
        public void UpdateToHisto2W() { }
        public void UpdateToHisto1M() { }
        public void BeforeExecuteQueries() { }
        public void AfterAllQueriesExecuted() { }
        public void SetTitles() { }

        /// <summary>
        /// Orders rows by descending event total per computer. Ties are broken by host name, then
        /// by ascending event-type index, so rows for the same computer stay together.
        /// </summary>
        private class EventPerComputerComparer : IComparer<DataRow>, IComparer
        {
            /// <summary>
            /// Holds the dashboard's dictionary by reference, so it sees the totals filled just
            /// before Sort is called.
            /// </summary>
            private Dictionary<string, int> _totalEventsPerComputer;

            public EventPerComputerComparer(Dictionary<string, int> totalEventsPerComputer)
            {
                _totalEventsPerComputer = totalEventsPerComputer;
            }

            /// <summary>
            /// The non-generic overload casts with as, so anything that is not a DataRow reaches
            /// the typed overload as null.
            /// </summary>
            public int Compare(object x, object y)
            {
                return Compare(x as DataRow, y as DataRow);
            }

            public int Compare(DataRow x, DataRow y)
            {
                // A host missing from the dictionary would throw KeyNotFoundException;
                // CreateSeries adds every host before sorting.
                int totalEventsX = _totalEventsPerComputer[x["hostName"].ToString()];
                int totalEventsY = _totalEventsPerComputer[y["hostName"].ToString()];

                // Reversed signs give descending order: totals 6 and 3 return -1 for the row with
                // 6, placing it first.
                if (totalEventsX < totalEventsY)
                    return 1;

                if (totalEventsX > totalEventsY)
                    return -1;

                int hostCompare = string.CompareOrdinal(x["hostName"].ToString(), y["hostName"].ToString());
                if (hostCompare != 0)
                    return hostCompare;

                // Only the part of the event name before the first '@' is used to look up the type
                // index; a name without '@' is used whole.
                int indexX = ExtXPEvents.GetSystemIndex(x["eventName"].ToString().Split(new char[] { '@' })[0]);
                int indexY = ExtXPEvents.GetSystemIndex(y["eventName"].ToString().Split(new char[] { '@' })[0]);

                if (indexX > indexY)
                    return 1;

                if (indexX < indexY)
                    return -1;

                // Rows with the same host and equal type index compare equal, and List.Sort does
                // not keep their original order.
                return 0;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on an explicit dispose, then lets the base
            // class release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region VS Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Legend legend2 = new Legend();
            Series series1 = new Series();
            DataPoint dataPoint1 = new DataPoint(0, 60000);
            DataPoint dataPoint2 = new DataPoint(0, 1);
            DataPoint dataPoint3 = new DataPoint(0, 2);
            DataPoint dataPoint4 = new DataPoint(0, 3);
            Series series2 = new Series();
            Title title1 = new Title();
            this._chartEventStatistics = new Chart();
            ((System.ComponentModel.ISupportInitialize)(this._chartEventStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // _chartEventStatistics
            // 
            this._chartEventStatistics.AlwaysRecreateHotregions = true;
            this._chartEventStatistics.BackColor = Color.Gainsboro;
            this._chartEventStatistics.BackGradientType = GradientType.TopBottom;
            this._chartEventStatistics.BackImageAlign = Dundas.Charting.WinControl.ChartImageAlign.TopRight;
            this._chartEventStatistics.BackImageMode = ChartImageWrapMode.Unscaled;
            this._chartEventStatistics.BackImageTranspColor = Color.Transparent;
            this._chartEventStatistics.BorderLineColor = Color.FromArgb(255, 128, 0);
            this._chartEventStatistics.BorderLineStyle = ChartDashStyle.Solid;
            this._chartEventStatistics.BorderSkin.FrameBackColor = Color.Transparent;
            this._chartEventStatistics.BorderSkin.FrameBorderColor = Color.RosyBrown;
            this._chartEventStatistics.BorderSkin.PageColor = Color.Transparent;
            chartArea1.AxisX.LabelsAutoFit = false;
            chartArea1.AxisX.LabelsAutoFitStyle = ((LabelsAutoFitStyle)((((((LabelsAutoFitStyle.IncreaseFont | LabelsAutoFitStyle.DecreaseFont) 
            | LabelsAutoFitStyle.OffsetLabels) 
            | LabelsAutoFitStyle.LabelsAngleStep30) 
            | LabelsAutoFitStyle.LabelsAngleStep45) 
            | LabelsAutoFitStyle.LabelsAngleStep90) 
            | LabelsAutoFitStyle.WordWrap));
            chartArea1.AxisX.LabelStyle.Interval = 0;
            chartArea1.AxisX.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisX.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.OffsetLabels = true;
            chartArea1.AxisX.MajorGrid.Enabled = false;
            chartArea1.AxisX.MajorGrid.Interval = 0;
            chartArea1.AxisX.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisX.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorTickMark.Enabled = false;
            chartArea1.AxisX.MajorTickMark.Interval = 0;
            chartArea1.AxisX.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisX.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.LabelStyle.Interval = 0;
            chartArea1.AxisX2.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisX2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorGrid.Interval = 0;
            chartArea1.AxisX2.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisX2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorTickMark.Interval = 0;
            chartArea1.AxisX2.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisX2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.LabelStyle.Interval = 0;
            chartArea1.AxisY.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisY.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.Interval = 0;
            chartArea1.AxisY.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisY.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorTickMark.Interval = 0;
            chartArea1.AxisY.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisY.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.LabelStyle.Interval = 0;
            chartArea1.AxisY2.LabelStyle.IntervalOffset = 0;
            chartArea1.AxisY2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorGrid.Interval = 0;
            chartArea1.AxisY2.MajorGrid.IntervalOffset = 0;
            chartArea1.AxisY2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorTickMark.Interval = 0;
            chartArea1.AxisY2.MajorTickMark.IntervalOffset = 0;
            chartArea1.AxisY2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.BackColor = Color.Transparent;
            chartArea1.BackImageMode = ChartImageWrapMode.Unscaled;
            chartArea1.Name = "Chart Area 1";
            this._chartEventStatistics.ChartAreas.Add(chartArea1);
            this._chartEventStatistics.Dock = DockStyle.Fill;
            legend1.Alignment = StringAlignment.Center;
            legend1.AutoFitText = false;
            legend1.BackColor = Color.Transparent;
            legend1.Font = new Font("Trebuchet MS", 8F, FontStyle.Bold);
            legend1.MaxAutoSize = 33F;
            legend1.Name = "Default";
            legend1.TableStyle = LegendTableStyle.Tall;
            legend1.TextWrapThreshold = 0;
            legend2.BackColor = Color.Transparent;
            legend2.Docking = LegendDocking.Left;
            legend2.DockToChartArea = "Chart Area 1";
            legend2.Name = "Legend2";
            this._chartEventStatistics.Legends.Add(legend1);
            this._chartEventStatistics.Legends.Add(legend2);
            this._chartEventStatistics.Location = new Point(0, 0);
            this._chartEventStatistics.Name = "_chartEventStatistics";
            this._chartEventStatistics.Palette = ChartColorPalette.BrightPastel;
            this._chartEventStatistics.PaletteCustomColors = new Color[] {
            Color.DarkBlue,
            Color.RoyalBlue,
            Color.DeepSkyBlue,
            Color.LightBlue,
            Color.DarkTurquoise,
            Color.CadetBlue,
            Color.Teal,
            Color.DarkGreen,
            Color.ForestGreen,
            Color.DarkSeaGreen,
            Color.YellowGreen,
            Color.LightYellow,
            Color.Yellow,
            Color.Gold,
            Color.Orange,
            Color.Chocolate,
            Color.Sienna,
            Color.Firebrick,
            Color.IndianRed,
            Color.LightCoral,
            Color.LightPink,
            Color.PaleVioletRed,
            Color.MediumVioletRed,
            Color.DarkMagenta,
            Color.MediumOrchid,
            Color.Plum,
            Color.LavenderBlush,
            Color.Gainsboro,
            Color.DimGray,
            Color.Black};
            series1.BorderColor = Color.FromArgb(64, 64, 64, 64);
            series1.ChartArea = "Chart Area 1";
            series1.CustomAttributes = "PieLineColor=White, DoughnutRadius=70, PieLabelStyle=Disabled";
            series1.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            series1.MarkerStyle = MarkerStyle.Circle;
            series1.Name = "__linear__";
            series1.Palette = ChartColorPalette.SeaGreen;
            series1.PaletteCustomColors = new Color[0];
            dataPoint1.FontAngle = 0;
            dataPoint2.FontAngle = 0;
            dataPoint3.FontAngle = 0;
            dataPoint4.FontAngle = 0;
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series1.Points.Add(dataPoint3);
            series1.Points.Add(dataPoint4);
            series1.ShowLabelAsValue = true;
            series1.XValueType = ChartValueTypes.String;
            series1.YValueType = ChartValueTypes.Double;
            series2.BorderColor = Color.FromArgb(64, 64, 64, 64);
            series2.ChartArea = "Chart Area 1";
            series2.CustomAttributes = "PieLineColor=White, DoughnutRadius=70, PieLabelStyle=Disabled";
            series2.Enabled = false;
            series2.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            series2.MarkerStyle = MarkerStyle.Circle;
            series2.Name = "__logarithmic_scale__";
            series2.Palette = ChartColorPalette.BrightPastel;
            series2.PaletteCustomColors = new Color[0];
            series2.ShowLabelAsValue = true;
            series2.XValueType = ChartValueTypes.String;
            series2.YValueType = ChartValueTypes.Double;
            this._chartEventStatistics.Series.Add(series1);
            this._chartEventStatistics.Series.Add(series2);
            this._chartEventStatistics.Size = new Size(588, 249);
            this._chartEventStatistics.SoftShadows = false;
            this._chartEventStatistics.TabIndex = 2;
            this._chartEventStatistics.Text = "chart1";
            title1.Color = Color.FromArgb(26, 59, 105);
            title1.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            this._chartEventStatistics.Titles.Add(title1);
            // 
            // EventPerComputerStaticticsDashboard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._chartEventStatistics);
            this.Name = "EventPerComputerStaticticsDashboard";
            this.Size = new Size(588, 249);
            ((System.ComponentModel.ISupportInitialize)(this._chartEventStatistics)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
