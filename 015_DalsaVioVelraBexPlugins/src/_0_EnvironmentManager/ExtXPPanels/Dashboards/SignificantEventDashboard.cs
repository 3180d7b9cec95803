/*
 * Shows per-day counts of significant events as a stacked column chart, with each day's machine
 * count as labels on a secondary X axis. SetChartsParams takes the controller from the dashboard
 * panel, adds scale, period and minimum-event controls, and starts a background load. Later
 * refreshes and scale changes start the same load. GetData queries the controller on a worker
 * thread and hands the DataSet to _chartManager_AfterQueryProcessed, which re-enters on the UI
 * thread and, under a lock, rebuilds series in CreateSeries and points in FillSerie and AddPoint.
 * CreateSeries must run first, because it fills the per-day host sums, per-event totals and
 * per-day machine maxima that the point step reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Reporting;
using Dundas.Charting.WinControl;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards
{
    internal class SignificantEventDashboard : DashBoardBody, IChartManager
    {
        #region IChartManager Members

        /// <summary>
        /// Panel passed to the constructor; SetChartsParams reads the dashboard controller from it.
        /// </summary>
        private ExtXPDashboardPanel _dashbordPanel;
        private delegate void ChartQueryProcessed(DataSet ds);
        /// <summary>
        /// Total nbEvent per event name for the current load. It is cleared on each refresh, and
        /// AddPoint removes an entry once it has built that event's percentage label.
        /// </summary>
        private Dictionary<string, int> _actionCount = new Dictionary<string, int>();
        // keep track about number of hosts per day
        private Dictionary<string, int> _hostPerDay = new Dictionary<string, int>();
        /// <summary>
        /// Held while _chartManager_AfterQueryProcessed rebuilds series and legends from a DataSet.
        /// </summary>
        private object Lock  =new object();
        // xp charter manager
        private ExtXPChartManager _extXPCharterManager;

        // common legend
        private CommonLegend _commonLegend;
        /// <summary>
        /// Assigned in SetChartsParams; GetData needs it set before it queries.
        /// </summary>
        private DashboardController dashboardController;

        // our legend (is used to display percentages)
        private CommonLegend _ownLegend;
        // sum up number of events
        private int _total;
        // control the period or slides
        private Control tbPeriod;
        /// <summary>
        /// Text box for the minimum event count, read by GetData.
        /// </summary>
        private Control cMaxEvent;


        /// <summary>
        /// Both legends follow mouse moves on the chart and have the chart registered. The own
        /// legend is the one placed in the footer panel that SetChartsParams creates.
        /// </summary>
        public SignificantEventDashboard(CommonLegend commonLegend, ExtXPDashboardPanel dashboardPanel)
        {
            InitializeComponent();

            _commonLegend = commonLegend;
            _ownLegend = new CommonLegend(false);

            _chartSignificantEvent.MouseMove += _commonLegend.HatchDataPointAndLegendItemOnMouseMove;
            _chartSignificantEvent.MouseMove += _ownLegend.HatchDataPointAndLegendItemOnMouseMove;

            _chartSignificantEvent.PostPaint += chartAgentStatistics_PostPaint;

            ShowLegendButtonInCharts = true;

            _commonLegend.RegisterChart(_chartSignificantEvent);
            _ownLegend.RegisterChart(_chartSignificantEvent);

            _dashbordPanel = dashboardPanel;
        }

        private void chartAgentStatistics_PostPaint(object sender, ChartPaintEventArgs e)
        {
        }

        /// <summary>
        /// Runs on a worker thread started by SetChartsParams, a refresh or a scale change.
        /// SetChartsParams must have run first, since it assigns dashboardController, tbPeriod and
        /// cMaxEvent. Example: period text "50" with minimum text "abc" queries with 50 and 0.
        /// </summary>
        public override void GetData(bool isGlobalRefresh)
        {
            DataSet ds = new DataSet();
            // The period box must hold integer text here; int.Parse throws otherwise. A minimum-event
            // text that is not an integer counts as 0.
            int minEvent;
            if (!int.TryParse(cMaxEvent.Text, out minEvent)) minEvent = 0;
            // Fills ds with the significant-event rows and passes them on for drawing; the
            // processing method moves itself onto the UI thread.
            dashboardController.GetSignificantEvent(ds, int.Parse(tbPeriod.Text), minEvent);
            _chartManager_AfterQueryProcessed(ds, isGlobalRefresh);
        }



        public void SetChartsParams()
        {
            // Initial period, shown in the period box and formatted into the first chart title.
            int defaultValue = 50;
            dashboardController = _dashbordPanel._dashboardController;
            // create a charter with label
            _extXPCharterManager = new ExtXPChartManager(_chartSignificantEvent, Messages.FormatString("__rp_significant_event__", defaultValue));
            _extXPCharterManager.OnRefreshReport += _extXPCharterManager_OnRefreshReport;

            // create a footer
            _extXPCharterManager.CreateFooterPanel(_ownLegend);

            #region create controls

            // scale
            var cbScale = _extXPCharterManager.AddControlToPanel("__Scale__", ExtXPChartManager.TypeControl.tcComboBox, false, new[]
                                                      {
                                                          "__linear__","0",
                                                          "__logarithmic_scale__","1"
                                                      }) as ComboBox;
            // Index 0 is linear, and CbScale_SelectedIndexChanged treats index 1 as logarithmic.
            // Setting the index before subscribing keeps this first selection from starting a
            // load.
            cbScale.SelectedIndex = 0;
            cbScale.SelectedIndexChanged += CbScale_SelectedIndexChanged;

            // period
            tbPeriod = _extXPCharterManager.AddControlToPanel("__significant_period__", ExtXPChartManager.TypeControl.tcTextBox, true, new[] { defaultValue.ToString() });
            // Once the period box is validated, its text is formatted into the chart title.
            tbPeriod.Validated += tbPeriod_Validated;

            cMaxEvent = _extXPCharterManager.AddControlToPanel("__significant_min_event__", ExtXPChartManager.TypeControl.tcTextBox, true, new[] { "0" });
            // The clamp handler is attached to the period box's text changes only.
            tbPeriod.TextChanged += ExtXPChartManager.ClampTextBoxPeriodValue;

            #endregion

            // go and grab some data !
            var t = new System.Threading.Thread(() => GetData(false));
            // The first load runs off the UI thread; the chart is filled later through Invoke.
            t.Start();
        }

        private void tbPeriod_Validated(object sender, EventArgs e)
        {
            var tb = sender as TextBox;
            if (tb == null) return;
            _extXPCharterManager.SetTitle(Messages.FormatString("__rp_significant_event__", tb.Text));
        }

        /// <summary>
        /// Each refresh request starts its own worker thread, so loads can run at the same time;
        /// their chart updates still pass through Invoke and the lock.
        /// </summary>
        private void _extXPCharterManager_OnRefreshReport(bool isGlobalRefresh)
        {
            var t = new System.Threading.Thread(() => GetData(isGlobalRefresh));
            t.Start();
        }

        private void CbScale_SelectedIndexChanged(object sender, EventArgs args)
        {
            var cb = sender as ComboBox;
            // Log scale sets the Y minimum to 1, because a logarithmic axis cannot reach 0, and
            // AxisY2 follows the same scale type. The data is then reloaded so the axis maximum is
            // recomputed for the new scale.
            var isLog = cb.SelectedIndex == 1;
            _chartSignificantEvent.ChartAreas[0].AxisY.Logarithmic = isLog;
            _chartSignificantEvent.ChartAreas[0].AxisY.Minimum = isLog ? 1: 0;
            _chartSignificantEvent.ChartAreas[0].AxisY2.Logarithmic = isLog;
            var t = new System.Threading.Thread(() => GetData(false));
            t.Start();
        }

        /// <summary>
        /// Largest stacked day total from the last FillSerie; it sets the primary Y axis maximum.
        /// </summary>
        private double maxDisplayedValue;
        // stacked total of events per day, used for the axis maximum
        private Dictionary<string, double> _eventsPerDay = new Dictionary<string, double>();

        private void _chartManager_AfterQueryProcessed(DataSet ds, bool isGlobalRefresh)
        {
            // GetData calls this from a worker thread. Invoke re-runs it on the UI thread and
            // blocks the worker until the chart has been updated.
            if (InvokeRequired)
            {
                this.Invoke((ThreadStart)(() => _chartManager_AfterQueryProcessed(ds, isGlobalRefresh)));
                return;
            }
            lock (Lock)
            {
                try
                {
                    // With no data the chart keeps its previous series, and the finally block
                    // still notifies the legends.
                    if (!_extXPCharterManager.DataExist(ds)) return;

                    // Only a non-global refresh removes this chart's items from the shared legend
                    // here; a global refresh leaves them.
                    if (!isGlobalRefresh)
                        _commonLegend.RemoveLegendItemFrom(_chartSignificantEvent);

                    _ownLegend.ClearLegend();
                    // The totals must be reset before CreateSeries adds up the new rows, because
                    // the percentages divide by _total.
                    _total = 0;
                    _actionCount.Clear();

                    _chartSignificantEvent.Legends[0].CustomItems.Clear();

                    // Order matters: CreateSeries creates the named series and the per-day maps
                    // that FillSerie and AddPoint look up by key.
                    CreateSeries(ds);
                    FillSerie(ds);

                    _chartSignificantEvent.ChartAreas[0].AxisX2.LabelStyle.Interval = 1; // force display of all labels from the bottom axis
                    _chartSignificantEvent.ResumeLayout();
                    _chartSignificantEvent.Update();

                    // Guards the scaling below. With no non-zero points the maximum would be 0,
                    // and Math.Log(0) is not finite.
                    if (maxDisplayedValue == 0) maxDisplayedValue = 1;

                    // The axis maximum gets 10% headroom. Linear: a tallest day of 100 gives 110.
                    // Log: base^(1.1 × log m) equals m^1.1, so 100 on base 10 gives 10^2.2, about
                    // 158.5, while a maximum of 1 stays 1.
                    if(_chartSignificantEvent.ChartAreas[0].AxisY.Logarithmic)
                    {
                        var LogarithmBase = _chartSignificantEvent.ChartAreas[0].AxisY.LogarithmBase;
                        _chartSignificantEvent.ChartAreas[0].AxisY.Maximum = Math.Pow(LogarithmBase, Math.Log(maxDisplayedValue, LogarithmBase) + Math.Log(maxDisplayedValue, LogarithmBase) / 10);
                    } else _chartSignificantEvent.ChartAreas[0].AxisY.Maximum = maxDisplayedValue + maxDisplayedValue / 10;

                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ONLY);
                }
                finally
                {
                    // Reached after the data was processed, an exception was logged or the early
                    // return on missing data, so both legends are always notified.
                    _commonLegend.NotifyEndFillDashboard(isGlobalRefresh);
                    _ownLegend.NotifyEndFillDashboard(true);
                }
            }
        }

        delegate bool LabelsMayBeOverlappedDelegate(Chart ChartObject, int minPercentage);

        private Dictionary<string, int> maxPeerToDisplay;

        /// <summary>
        /// Reads every row once to sum nbHost per shortDate into _hostPerDay, add nbEvent to _total
        /// and _actionCount, and keep the largest nbHost per date in maxPeerToDisplay. For each
        /// distinct event name, in sorted row order, it adds a Point series named name + "host" and
        /// a StackedColumn series named after the event. Example: rows (day1, A, nbHost 2) and
        /// (day1, B, nbHost 3) give _hostPerDay[day1] = 5 and maxPeerToDisplay[day1] = 3.
        /// </summary>
        private void CreateSeries(DataSet ds)
        {
            _hostPerDay.Clear();

            // This also removes the Series1 that InitializeComponent created.
            _chartSignificantEvent.Series.Clear();

            maxPeerToDisplay = new Dictionary<string, int>();

            List<string> events = new List<string>();

            // we need to sort the series in order to avoid the stacked histogram inconsistencies
            List<DataRow> dataRows = new List<DataRow>();
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                if (!_hostPerDay.ContainsKey(row["shortDate"].ToString()))
                {
                    _hostPerDay.Add(row["shortDate"].ToString(), Convert.ToInt32(row["nbHost"].ToString()));
                }
                else
                {
                    _hostPerDay[row["shortDate"].ToString()] += Convert.ToInt32(row["nbHost"].ToString());
                }

                dataRows.Add(row);
                int nbEvents = Convert.ToInt32(row["nbEvent"]);
                _total += nbEvents;
                var eventName = row["eventName"].ToString();
                if (_actionCount.ContainsKey(eventName))
                {
                    _actionCount[eventName] += nbEvents;
                }
                else
                {
                    _actionCount.Add(eventName, nbEvents);
                }
            }

            // The sort affects only the order in which series are created; FillSerie walks the
            // table in its stored row order.
            dataRows.Sort(new EventComparer());

            foreach (var row in dataRows)
            {
                if (!events.Contains(row["eventName"].ToString()))
                {
                    // fake series for machine number
                    var serie_nbhost = _chartSignificantEvent.Series.Add(row["eventName"].ToString() + "host");
                    // Sits on both secondary axes and stays out of the legend; AddPoint gives it
                    // one labelled point per row of this event.
                    serie_nbhost.Type = SeriesChartType.Point;
                    serie_nbhost.ShowLabelAsValue = false;
                    serie_nbhost.XAxisType = AxisType.Secondary;
                    serie_nbhost.YAxisType = AxisType.Secondary;

                    serie_nbhost.ShowInLegend = false;

                    events.Add(row["eventName"].ToString());

                    // Carries the event counts on the primary Y axis. Its name is the raw event
                    // name, which AddPoint uses to find it.
                    var serie = _chartSignificantEvent.Series.Add(row["eventName"].ToString());
                    serie.YAxisType = AxisType.Primary;
                    serie.Type = SeriesChartType.StackedColumn;
                    serie.LegendText = ExtXPEvents.GetSystemActionStatusLabel(row["eventName"].ToString());
                    serie.ShowInLegend = false;
                    serie.ShowLabelAsValue = true;
                    serie.BorderColor = Color.FromArgb(64, 64, 64, 64);
                }

                // Keeps the largest single-row nbHost per date, not the sum kept in _hostPerDay;
                // AddPoint shows this value as the machine count.
                if (!maxPeerToDisplay.ContainsKey(row["shortDate"].ToString()))
                {
                    maxPeerToDisplay.Add(row["shortDate"].ToString(), Convert.ToInt32(row["nbHost"].ToString()));
                }
                else
                {
                    if (maxPeerToDisplay[row["shortDate"].ToString()] < Convert.ToInt32(row["nbHost"].ToString()))
                        maxPeerToDisplay[row["shortDate"].ToString()] = Convert.ToInt32(row["nbHost"].ToString());
                }
            }
        }

        /// <summary>
        /// Resets maxDisplayedValue and the per-day totals, then walks the rows. A row is plotted
        /// only when its date's summed nbHost from CreateSeries is above 0, so a day whose rows all
        /// have nbHost 0 gets no points.
        /// </summary>
        private void FillSerie(DataSet ds)
        {
            DataTable extended6hour = ds.Tables[0];
            Color curLabelColor = Color.Black;
            string toolTip = string.Empty;
            string scheduledLabel = string.Empty;
            maxDisplayedValue = 0;
            _eventsPerDay.Clear();
            foreach (DataRow row in extended6hour.Rows)
            {
                if (string.IsNullOrEmpty(scheduledLabel))
                    scheduledLabel = row["eventName"].ToString();

                var eventName = row["eventName"].ToString();
                var pointNbEvent = Convert.ToInt32(row["nbEvent"].ToString());
                var pointNbHost = Convert.ToInt32(row["nbHost"].ToString());

                toolTip = ExtXPEvents.GetSystemActionStatusLabel(eventName);
                curLabelColor = ExtXPEvents.GetSystemEventColor(eventName);

                if (_hostPerDay[row["shortDate"].ToString()] > 0)
                    AddPoint(row["shortDate"].ToString(), eventName, pointNbEvent, new KeyValuePair<double, double>(pointNbHost, pointNbHost), row["eventName"].ToString(), curLabelColor, toolTip);
            }
        }

        /// <summary>
        /// Adds one event point to the stacked series named nameSerie and one label point to its
        /// "host" series. valueName is the row's shortDate, which is also the key into
        /// _eventsPerDay and maxPeerToDisplay.
        /// </summary>
        private void AddPoint(string valueName, string eventName, int pointNbEvent, KeyValuePair<double, double> pointNbHost,
                                                string nameSerie, Color valueColor, string toolTip)
        {
            if ((pointNbEvent >= 0))
            {
                string serieToDisplay = ExtXPEvents.GetSystemActionStatusLabel(nameSerie);
                var dataPoint = new DataPoint();
                double dayTotal;
                // A day with no entry starts at 0, and the running stacked total can raise
                // maxDisplayedValue. Example: counts 3 and 5 on one day give a day total of 8.
                _eventsPerDay.TryGetValue(valueName, out dayTotal);
                dayTotal += pointNbEvent;
                _eventsPerDay[valueName] = dayTotal;
                if (dayTotal > maxDisplayedValue) maxDisplayedValue = dayTotal;
                dataPoint.YValues = new double[] { pointNbEvent };
                // valueName must parse as a date. DateTime.Parse throws otherwise, and the
                // caller's catch logs the exception.
                dataPoint.AxisLabel = DateTime.Parse(valueName).ToShortDateString();
                dataPoint.ToolTip = toolTip + " : " + pointNbEvent;
                dataPoint.LegendText = eventName;
                // A zero count becomes an empty point and gets no legend entries.
                if (pointNbEvent == 0) dataPoint.Empty = true;

                var serie = _chartSignificantEvent.Series[nameSerie];
                serie.Points.Add(dataPoint);
                serie.Color = valueColor;

                if (!dataPoint.Empty)
                {
                    _commonLegend.AddLegendItem(_chartSignificantEvent, serieToDisplay, eventName, valueColor, dataPoint);
                    var label = string.Empty;
                    // Only the first non-empty point of an event gets its count and share. The
                    // entry is then removed, so later points of that event pass an empty label.
                    // Example: 30 of 120 events gives "30 (25.0%)".
                    if (_actionCount.ContainsKey(eventName))
                    {
                        var count = _actionCount[eventName];
                        var percentage = (count * 100.0) / _total;
                        label = string.Format("{0} ({1,2:0.0}%)", count, percentage);
                        _actionCount.Remove(eventName);
                    }

                    _ownLegend.AddLegendItem(_chartSignificantEvent, label,serieToDisplay, eventName, valueColor, dataPoint);
                }
            }
            // Added on every call, even when pointNbEvent is negative. Its Y value of 100 lies
            // above the AxisY2 maximum of 50 set in InitializeComponent.
            var dataPoint2 = new DataPoint();
            dataPoint2.ShowLabelAsValue = false;
            dataPoint2.Color = Color.LightGray;
            dataPoint2.LegendText = null;
            dataPoint2.YValues = new[]{100D};
            
            // The singular string is used only when the day's maximum is 1 or less. Example: a
            // maximum of 3 gives "3" followed by the plural string.
            var labelMachine = maxPeerToDisplay[valueName] > 1 ? Messages.GetString("__rp_significant_machines__") : Messages.GetString("__rp_significant_machine__");
            dataPoint2.AxisLabel = string.Format("{0} {1}",maxPeerToDisplay[valueName].ToString(),labelMachine);
            _chartSignificantEvent.Series[nameSerie + "host"].Points.Add(dataPoint2);
        }
 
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

        private IContainer components;
        private Chart _chartSignificantEvent;
 
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the chart with one area named "Chart Area 1", whose secondary X axis is enabled
        /// with interval 1 and whose AxisY2 is disabled with a range of 0 to 50. It also adds two
        /// legends, where Legends[0] is the "Default" legend whose custom items are cleared on each
        /// refresh, a Series1 that CreateSeries clears, and one title.
        /// </summary>
        private void InitializeComponent()
        {
            this._chartSignificantEvent = new Chart();
            ((ISupportInitialize)(this._chartSignificantEvent)).BeginInit();
            this.SuspendLayout();
            // 
            // chartSignificantEvent
            // 
            this._chartSignificantEvent.AlwaysRecreateHotregions = true;
            this._chartSignificantEvent.BackColor = Color.Gainsboro;
            this._chartSignificantEvent.BackGradientType = GradientType.TopBottom;
            this._chartSignificantEvent.BackImageAlign = ChartImageAlign.TopRight;
            this._chartSignificantEvent.BackImageMode = ChartImageWrapMode.Unscaled;
            this._chartSignificantEvent.BackImageTranspColor = Color.Transparent;
            this._chartSignificantEvent.BorderLineColor = Color.FromArgb(255, 128, 0);
            this._chartSignificantEvent.BorderLineStyle = ChartDashStyle.Solid;
            this._chartSignificantEvent.BorderSkin.FrameBackColor = Color.Transparent;
            this._chartSignificantEvent.BorderSkin.FrameBorderColor = Color.RosyBrown;
            this._chartSignificantEvent.BorderSkin.PageColor = Color.Transparent;

            var ca = new ChartArea();
            ca.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            ca.AxisX.IntervalType = DateTimeIntervalType.Number;
            ca.AxisX.LabelStyle.Interval = 0D;
            ca.AxisX.LabelStyle.IntervalOffset = 0D;
            ca.AxisX.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisX.MajorGrid.Enabled = false;
            ca.AxisX.MajorGrid.Interval = 0D;
            ca.AxisX.MajorGrid.IntervalOffset = 0D;
            ca.AxisX.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisX.MajorTickMark.Interval = 0D;
            ca.AxisX.MajorTickMark.IntervalOffset = 0D;
            ca.AxisX.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisX.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisX2.Enabled = AxisEnabled.True;
            ca.AxisX2.Interval = 1;
            ca.AxisX2.LabelStyle.Interval = 0D;
            ca.AxisX2.LabelStyle.IntervalOffset = 0D;
            ca.AxisX2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisX2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisX2.MajorGrid.Interval = 0D;
            ca.AxisX2.MajorGrid.IntervalOffset = 0D;
            ca.AxisX2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisX2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisX2.MajorTickMark.Enabled = false;
            ca.AxisX2.MajorTickMark.Interval = 0D;
            ca.AxisX2.MajorTickMark.IntervalOffset = 0D;
            ca.AxisX2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisX2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisY.Enabled = AxisEnabled.True;
            ca.AxisY.Interval = 1D;
            ca.AxisY.IntervalAutoMode = IntervalAutoMode.VariableCount;
            ca.AxisY.IntervalOffsetType = DateTimeIntervalType.Number;
            ca.AxisY.IntervalType = DateTimeIntervalType.Number;
            ca.AxisY.LabelStyle.Interval = 0D;
            ca.AxisY.LabelStyle.IntervalOffset = 0D;
            ca.AxisY.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Number;
            ca.AxisY.LabelStyle.IntervalType = DateTimeIntervalType.Number;
            ca.AxisY.MajorGrid.Enabled = false;
            ca.AxisY.MajorGrid.Interval = 0D;
            ca.AxisY.MajorGrid.IntervalOffset = 0D;
            ca.AxisY.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisY.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisY.MajorTickMark.Enabled = false;
            ca.AxisY.MajorTickMark.Interval = 0D;
            ca.AxisY.MajorTickMark.IntervalOffset = 0D;
            ca.AxisY.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisY.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisY2.Enabled = AxisEnabled.False;
            ca.AxisY2.Interval = 1D;
            ca.AxisY2.LabelsAutoFitStyle = LabelsAutoFitStyle.IncreaseFont | LabelsAutoFitStyle.DecreaseFont | LabelsAutoFitStyle.OffsetLabels | LabelsAutoFitStyle.LabelsAngleStep90 | LabelsAutoFitStyle.WordWrap;
            ca.AxisY2.LabelStyle.Interval = 0D;
            ca.AxisY2.LabelStyle.IntervalOffset = 0D;
            ca.AxisY2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisY2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisY2.MajorGrid.Enabled = false;
            ca.AxisY2.MajorGrid.Interval = 0D;
            ca.AxisY2.MajorGrid.IntervalOffset = 0D;
            ca.AxisY2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisY2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisY2.MajorTickMark.Enabled = false;
            ca.AxisY2.MajorTickMark.Interval = 0D;
            ca.AxisY2.MajorTickMark.IntervalOffset = 0D;
            ca.AxisY2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            ca.AxisY2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            ca.AxisY2.MajorTickMark.Style = TickMarkStyle.Cross;
            ca.AxisY2.Maximum = 50D;
            ca.AxisY2.Minimum = 0D;
            ca.BackColor = Color.Transparent;
            ca.EquallySizedAxesFont = true;
            ca.Name = "Chart Area 1";
            this._chartSignificantEvent.ChartAreas.Add(ca);
            this._chartSignificantEvent.Dock = DockStyle.Fill;
            var l1 = new Legend();
            l1.Alignment = StringAlignment.Center;
            l1.AutoFitText = false;
            l1.BackColor = Color.Transparent;
            l1.Font = new Font("Trebuchet MS", 8F, FontStyle.Bold);
            l1.MaxAutoSize = 33F;
            l1.Name = "Default";
            l1.TableStyle = LegendTableStyle.Tall;
            l1.TextWrapThreshold = 0;

            var l2 = new Legend();
            l2.BackColor = Color.Transparent;
            l2.Docking = LegendDocking.Left;
            l2.DockToChartArea = "Chart Area 1";
            l2.Name = "Legend2";
            this._chartSignificantEvent.Legends.Add(l1);
            this._chartSignificantEvent.Legends.Add(l2);

            this._chartSignificantEvent.Location = new Point(0, 0);
            this._chartSignificantEvent.Name = "_chartSignificantEvent";
            this._chartSignificantEvent.Palette = ChartColorPalette.SemiTransparent;
            var s1 = new Series();
            s1.ChartArea = "Chart Area 1";
            s1.Name = "Series1";
            s1.PaletteCustomColors = new Color[0];
            this._chartSignificantEvent.Series.Add(s1);
            this._chartSignificantEvent.Size = new Size(588, 249);
            this._chartSignificantEvent.SoftShadows = false;
            this._chartSignificantEvent.TabIndex = 1;
            this._chartSignificantEvent.Text = "chart1";
            
            // 
            // SignificantEventDashboard
            // 
            var t1 = new Title();
            t1.Color = Color.FromArgb(26, 59, 105);
            t1.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            t1.Name = "Title1";
            this._chartSignificantEvent.Titles.Add(t1);
            
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._chartSignificantEvent);
            this.Name = "SignificantEventDashboard";
            this.Size = new Size(588, 249);
            ((ISupportInitialize)(this._chartSignificantEvent)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
