/*
 * Fills a dashboard panel with three licence charts. chart1 is a pie of deployed agents per
 * edition plus a slice for seats still free. chart2 is a stacked bar comparing deployed counts
 * with licensed counts, with any excess drawn hatched. chart3 has no plot and only lists each
 * environment's licence expiry and serial in its legend. SetChartsParams must run first: it
 * creates the three ChartManagers, gives chart1 and chart2 the same query text, hooks their
 * AfterQueryProcessed handlers and builds chart3 at once from the environment database. The query
 * handlers re-invoke themselves on the chart's UI thread, and BeforeExecuteQueries re-arms the
 * flag that chart1's PostPaint uses to fill its second legend once per round of queries.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.License;
using Messages = DalsaVio._Localization.Messages;
using LicenseManager = DalsaVio.VelraBex.Types.License.LicenseManager;

namespace DalsaVio.VelraBex.Reporting
{
#pragma warning disable CS0618
    public class Report_Licenses : DashBoardBody, IChartManager
    {
        /// <summary>
        /// Null until SetChartsParams creates the managers; the handlers and chart1_PostPaint read
        /// them, so that call must come first.
        /// </summary>
        private ChartManager chart1Manager;
        private ChartManager chart2Manager;
        private ChartManager chart3Manager;

        private IContainer components;
        private Chart chart1;
        private Splitter splitter1;
        private Splitter splitter2;
        private Chart chart2;
        private Chart chart3;

        public Report_Licenses()
        {
            // Must run before anything else here, because chart1, chart2 and chart3 are created
            // inside InitializeComponent.
            InitializeComponent();

            ShowReportOptions = false;
            SetChartsFonts(chart1, chart2, chart3);
            chart1.MouseMove +=
                ReportingConfiguration.HashDataPointAndLegendItemOnMouseMove;
            // Paint-time hook that may move small pie slices into chart1's second legend; see
            // chart1_PostPaint.
            chart1.PostPaint += chart1_PostPaint;
        }

        /// <summary>
        /// Same signature as LabelsMayBeOverlapped, so it can be marshalled through Control.Invoke
        /// when called off the UI thread.
        /// </summary>
        private delegate bool LabelsMayBeOverlappedDelegate(Chart ChartObject, int minPercentage);

        /// <summary>
        /// True means the next PostPaint of a non-empty series may add items to chart1's second
        /// legend. It is cleared after one add and set again in BeforeExecuteQueries, so the legend
        /// is filled at most once per round of queries.
        /// </summary>
        private bool _check = true;

        /// <summary>
        /// PostPaint is raised for several chart elements, so only a Series sender with points is
        /// handled. Exceptions are logged here rather than thrown out of the paint cycle.
        /// </summary>
        private void chart1_PostPaint(object sender, ChartPaintEventArgs e)
        {
            try
            {
                // Passing 0 makes LabelsMayBeOverlapped use its 3% threshold. When it returns
                // false it has already hidden the second legend and set labels to outside.
                if (_check && sender is Series && (sender as Series).Points.Count > 0
                    && LabelsMayBeOverlapped(chart1, 0))
                {
                    // Legends[1] is the second legend, which the designer docks to the left of
                    // chart1's chart area.
                    ReportingConfiguration.AddItemsLoLegendData(chart1Manager.ChartObject,
                        (Series) sender,
                        chart1Manager.ChartObject.Legends[1],
                        chart1Manager.ChartDataSet);
                    _check = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Clearing the custom items first means a repeated call replaces the list instead of
        /// appending to it. If loading fails or returns nothing, one "no data" item is shown and
        /// the height is left as it is.
        /// </summary>
        private void BuildChartExpirationLicences()
        {
            chart3.Legends[0].CustomItems.Clear();
            if (
                !VelrabexEnvironment.LoadEnvironmentsFromDatabase(out ReadOnlyCollection<SKEnvironment> environments)
                || environments == null || environments.Count == 0)
            {
                var legend =
                    new LegendItem
                    {
                        Name = Messages.GetString("__rep_l_nodata__"),
                        Style = LegendImageStyle.Marker
                    };
                chart3.Legends[0].CustomItems.Add(legend);
            }
            else
            {
                foreach (var environment in environments)
                {
                    // May be null; only the serial depends on it, because the expiry date comes
                    // separately from GetExpired.
                    var licence = LicenseManager.Instance.GetProduct(environment.Guid);

                    var item = new LegendItem();

                    var expired = LicenseManager.Instance.GetExpired(environment.Guid);
                    // Formatted first, then replaced by a message for the two sentinel dates
                    // below.
                    var expDate = expired.ToShortDateString();
                    var serial = string.Empty;
                    if (licence != null)
                    {
                        serial = licence.Serial;
                    }

                    // DateTime.MaxValue marks a permanent licence and DateTime.MinValue marks no
                    // licence; any other date is shown as a short date.
                    if (expired == DateTime.MaxValue)
                    {
                        expDate = Messages.GetString("__rep_lic_perm_lic__");
                    }
                    else if (expired == DateTime.MinValue)
                    {
                        expDate = Messages.GetString("__rep_lic_nolic__");
                    }

                    item.Name = environment.Name + @" : " + expDate;

                    // The serial is appended only when a product was found and its serial is
                    // non-empty.
                    if (!string.IsNullOrEmpty(serial))
                    {
                        item.Name += @"     " + Messages.GetString("__g_lic_serial__") + @" : " + serial;
                    }

                    item.Style = LegendImageStyle.Marker;
                    item.MarkerColor = Color.Black;

                    chart3.Legends[0].CustomItems.Add(item);
                }

                // Grows the chart with the list: 50 px plus 15 per environment, so 4 environments
                // give 110 px.
                chart3.Height = 50 + environments.Count*15;
            }
        }

        /// <summary>
        /// Builds the three managers in order. chart2's series names, legend title and custom item
        /// are replaced by localized text after its manager exists; that custom item is the one
        /// created by the designer. chart3 gets no query, so its content comes only from the
        /// BuildChartExpirationLicences call at the end.
        /// </summary>
        public void SetChartsParams()
        {
            chart1Manager =
                new ChartManager(this, chart1, "__rep_licenses_mods__", "", "");
            // The "db..name" form is SQL Server three-part naming with the default schema. chart2
            // uses the same text, and both handlers read only the first returned row.
            chart1Manager.Query = string.Format("{0}..sk_agents_lic_count_get_last", "velrabex3");
            chart1Manager.AfterQueryProcessed += chart1Manager_AfterQueryProcessed;
            chart1Manager.ShowLoading = false;

            chart2Manager =
                new ChartManager(this, chart2, "__rep_deployed_mods__", "", "");
            chart2.Series[1].Name = Messages.GetString("__rep_lic_to_deploy__");
            chart2.Series[0].Name = Messages.GetString("__rep_lic_deployed__");
            chart2.Legends[0].CustomItems[0].Name = Messages.GetString("__rep_lic_err_deployed__");
            chart2.Legends[0].Title = Messages.GetString("__rep_lic_legend__");

            chart2Manager.Query = string.Format("{0}..sk_agents_lic_count_get_last", "velrabex3");
            chart2Manager.AfterQueryProcessed += chart2Manager_AfterQueryProcessed;
            chart2Manager.ShowLoading = false;

            chart3Manager =
                new ChartManager(this, chart3, "__rep_lic_expiration_date__", "", "");
            BuildChartExpirationLicences();
        }

        /// <summary>
        /// Matches both AfterQueryProcessed handlers so they can re-invoke themselves through
        /// Control.Invoke.
        /// </summary>
        private delegate void ChartQueryProcessed(DataSet ds);

        /// <summary>
        /// Builds two aligned series per edition. Series[0] holds the deployed count capped at the
        /// licensed count. Series[1] holds either the licensed capacity left, labelled
        /// "left/licensed", or the excess over the licence, hatched in tomato. Example: 12 deployed
        /// and 10 licensed give 10 and a hatched 2; 7 deployed give 7 and "3/10".
        /// </summary>
        private void chart2Manager_AfterQueryProcessed(DataSet ds)
        {
            try
            {
                // Marshals to the UI thread and returns, so the body runs only once, on the right
                // thread.
                if (chart2.InvokeRequired)
                {
                    var d = new ChartQueryProcessed(chart2Manager_AfterQueryProcessed);
                    chart2.Invoke(d, new object[] {ds});
                    return;
                }

                // Cleared before the data check, so an empty result leaves the bars empty rather
                // than stale.
                chart2.Series[0].Points.Clear();
                chart2.Series[1].Points.Clear();

                if (!ChartManager.DataSetHasData(ds)) return;

                var dataRow = ds.Tables[0].Rows[0];
                // The unboxing casts require "date" to be a DateTime and "minutesElapsed" an
                // Int32; any other type throws, and the catch logs it. The date is marked as UTC
                // without being converted.
                var agentCount = new AgentsLicenseCount(
                    DateTime.SpecifyKind((DateTime) dataRow["date"], DateTimeKind.Utc),
                    TimeSpan.FromMinutes((int) dataRow["minutesElapsed"]))
                {
                    Professional = Convert.ToInt32(dataRow["professional"]),
                    Secure = Convert.ToInt32(dataRow["secure"]),
                    Server = Convert.ToInt32(dataRow["server"])
                };

                // Uses the Total* properties, whereas chart1's handler uses the plain
                // Professional, Secure and Server counts.
                int vPro = agentCount.TotalProfessional;
                int vSecu = agentCount.TotalSecure;
                int vSSP = agentCount.TotalServer;

                var spPro = new DataPoint(chart2.Series[0]);
                spPro.AxisLabel = Messages.GetString("__lic_pro__");
                // Caps the deployed bar at the licensed count, so any excess appears only in the
                // second series.
                if (vPro > LicenseManager.Instance.GlobalProduct.ProfessionalEdition)
                {
                    spPro.YValues
                        =
                        new double[] { LicenseManager.Instance.GlobalProduct.ProfessionalEdition };
                }
                else
                {
                    spPro.YValues = new double[] { vPro };
                }

                var spSecure = new DataPoint(chart2.Series[0]);
                spSecure.AxisLabel = Messages.GetString("__lic_secure__");
                if (vSecu > LicenseManager.Instance.GlobalProduct.SecureEdition)
                {
                    spSecure.YValues
                        =
                        new double[] { LicenseManager.Instance.GlobalProduct.SecureEdition };
                }
                else
                {
                    spSecure.YValues = new double[] { vSecu };
                }

                var spServer = new DataPoint(chart2.Series[0]);
                spServer.AxisLabel = Messages.GetString("__lic_ssp__");
                if (vSSP > LicenseManager.Instance.GlobalProduct.SSP)
                {
                    spServer.YValues
                        =
                        new double[] { LicenseManager.Instance.GlobalProduct.SSP };
                }
                else
                {
                    spServer.YValues = new double[] { vSSP };
                }

                // #VAL is the chart label keyword for the point's value; the leading spaces offset
                // the text from the bar.
                spPro.Label = @"  #VAL";
                spSecure.Label = @"  #VAL";
                spServer.Label = @"  #VAL";

                // Second segment of the stack: the licensed count minus deployed when within the
                // licence, otherwise deployed minus licensed, marked as an error.
                var cpPro = new DataPoint(chart2.Series[0]);
                cpPro.AxisLabel = Messages.GetString("__lic_pro__");
                if (vPro > LicenseManager.Instance.GlobalProduct.ProfessionalEdition)
                {
                    var vl = vPro - LicenseManager.Instance.GlobalProduct.ProfessionalEdition;
                    cpPro.YValues = new double[] { vl };
                    cpPro.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                    cpPro.Color = Color.Tomato;
                    cpPro.Label = @"  #VAL";
                    cpPro.MarkerStyle = MarkerStyle.Cross;
                }
                else
                {
                    cpPro.YValues
                        =
                        new double[]
                        {
                            LicenseManager.Instance.GlobalProduct.ProfessionalEdition - vPro
                        };
                    // Shows the free count over the licensed total, for example "3/10".
                    cpPro.Label = @"  #VAL/" + LicenseManager.Instance.GlobalProduct.ProfessionalEdition;
                }

                var cpSecure = new DataPoint(chart2.Series[0]);
                cpSecure.AxisLabel = Messages.GetString("__lic_secure__");
                if (vSecu > LicenseManager.Instance.GlobalProduct.SecureEdition)
                {
                    var vl = vSecu - LicenseManager.Instance.GlobalProduct.SecureEdition;
                    cpSecure.YValues = new double[] { vl };
                    cpSecure.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                    cpSecure.Color = Color.Tomato;
                    cpSecure.Label = @"  #VAL";
                    cpSecure.MarkerStyle = MarkerStyle.Cross;
                }
                else
                {
                    cpSecure.YValues
                        =
                        new double[] { LicenseManager.Instance.GlobalProduct.SecureEdition - vSecu };
                    cpSecure.Label
                        =
                        @"  #VAL/" + LicenseManager.Instance.GlobalProduct.SecureEdition;
                }

                var cpServer = new DataPoint(chart2.Series[0]);
                cpServer.AxisLabel = Messages.GetString("__lic_ssp__");
                if (vSSP > LicenseManager.Instance.GlobalProduct.SSP)
                {
                    var vl = vSSP - LicenseManager.Instance.GlobalProduct.SSP;
                    cpServer.YValues = new double[] { vl };
                    cpServer.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                    cpServer.Color = Color.Tomato;
                    cpServer.Label = @"  #VAL";
                    cpServer.MarkerStyle = MarkerStyle.Cross;
                }
                else
                {
                    cpServer.YValues
                        =
                        new double[] { LicenseManager.Instance.GlobalProduct.SSP - vSSP };
                    cpServer.Label = @"  #VAL/" + LicenseManager.Instance.GlobalProduct.SSP;
                }

                // Each pair is added together, or not at all, so both series keep the same number
                // of points in the same order. An edition with nothing deployed and nothing
                // licensed is left out.
                if (spPro.YValues[0] != 0 || cpPro.YValues[0] != 0)
                {
                    chart2.Series[0].Points.Add(spPro);
                    chart2.Series[1].Points.Add(cpPro);
                }

                if (spSecure.YValues[0] != 0 || cpSecure.YValues[0] != 0)
                {
                    chart2.Series[0].Points.Add(spSecure);
                    chart2.Series[1].Points.Add(cpSecure);
                }

                if (cpServer.YValues[0] != 0 || spServer.YValues[0] != 0)
                {
                    chart2.Series[1].Points.Add(cpServer);
                    chart2.Series[0].Points.Add(spServer);
                }

                // Mirrors chart1's handler: when no bar was added, the manager's data set is
                // emptied.
                if (chart2.Series[0].Points.Count == 0 && chart2.Series[1].Points.Count == 0
                    && chart2Manager.ChartDataSet != null
                    && chart2Manager.ChartDataSet.Tables != null)
                {
                    chart2Manager.ChartDataSet.Tables.Clear();
                }

                // Recalculates the axes for the new points and forces an immediate repaint instead
                // of waiting for the next paint.
                chart2.ChartAreas[0].ReCalc();
                chart2.Invalidate();
                chart2.Update();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds the pie from one row: one slice per edition count and a silver slice for ESS
        /// minus Total. Example: Pro 5, Secure 3, Server 0, Total 8 and ESS 20 give slices 12, 5
        /// and 3; the server slice is skipped because it is 0. The remaining slice is also skipped
        /// when Total reaches or exceeds ESS.
        /// </summary>
        private void chart1Manager_AfterQueryProcessed(DataSet ds)
        {
            try
            {
                if (chart1.InvokeRequired)
                {
                    var d = new ChartQueryProcessed(chart1Manager_AfterQueryProcessed);
                    chart1.Invoke(d, new object[] {ds});
                    return;
                }

                chart1.Series[0].Points.Clear();
                if (!ChartManager.DataSetHasData(ds)) return;

                var dataRow = ds.Tables[0].Rows[0];
                var agentCount = new AgentsLicenseCount(
                    DateTime.SpecifyKind((DateTime) dataRow["date"], DateTimeKind.Utc),
                    TimeSpan.FromMinutes((int) dataRow["minutesElapsed"]))
                {
                    Professional = Convert.ToInt32(dataRow["professional"]),
                    Secure = Convert.ToInt32(dataRow["secure"]),
                    Server = Convert.ToInt32(dataRow["server"])
                };

                int valPro = agentCount.Professional;
                int valSecu = agentCount.Secure;
                int valSSP = agentCount.Server;
                int total = agentCount.Total;

                var professional = new DataPoint(chart1.Series[0]);
                professional.YValues = new double[] {valPro};
                professional.AxisLabel = Messages.GetString("__lic_pro__");
                professional.Color = Color.SkyBlue;
                professional.ToolTip = Messages.GetString("__lic_pro__");

                var secure = new DataPoint(chart1.Series[0]);
                secure.YValues = new double[] {valSecu};
                secure.AxisLabel = Messages.GetString("__lic_secure__");
                secure.Color = Color.YellowGreen;
                secure.ToolTip = Messages.GetString("__lic_secure__");

                var serverCore = new DataPoint(chart1.Series[0]);
                serverCore.YValues = new double[] {valSSP};
                serverCore.AxisLabel = Messages.GetString("__lic_ssp__");
                serverCore.Color = Color.DarkOrchid;
                serverCore.ToolTip = Messages.GetString("__lic_ssp__");

                var remainingToAllocated = new DataPoint(chart1.Series[0]);
                remainingToAllocated.YValues = new double[]
                {
                    LicenseManager.Instance.GlobalProduct.ESS - total
                };
                remainingToAllocated.AxisLabel = Messages.GetString("__rep_remaining_to_deploy__");
                remainingToAllocated.Color = Color.Silver;
                remainingToAllocated.ToolTip = Messages.GetString("__rep_remaining_to_deploy__");

                if (valPro > 0)
                {
                    chart1.Series[0].Points.Add(professional);
                }

                if (valSecu > 0)
                {
                    chart1.Series[0].Points.Add(secure);
                }

                if (valSSP > 0)
                {
                    chart1.Series[0].Points.Add(serverCore);
                }

                if (LicenseManager.Instance.GlobalProduct.ESS - total > 0)
                {
                    chart1.Series[0].Points.Add(remainingToAllocated);
                }

                // Orders the slices by value, largest first, after the zero slices have been
                // filtered out.
                var dm = new DataManipulator();
                dm.Sort(PointsSortOrder.Descending, chart1.Series[0]);

                // if there is no agent, we don't display the pie chart. 
                if (chart1.Series[0].Points.Count == 0
                    && chart1Manager.ChartDataSet != null && chart1Manager.ChartDataSet.Tables != null)
                {
                    chart1Manager.ChartDataSet.Tables.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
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

        /// <summary>
        /// Re-arms the one-time legend fill in chart1_PostPaint for the coming round of queries.
        /// </summary>
        public void BeforeExecuteQueries()
        {
            _check = true;
        }

        public void AfterAllQueriesExecuted()
        {
        }

        public void SetTitles()
        {
        }

        /// <summary>
        /// Returns true when more than one point of series 0 is at or below minPercentage percent
        /// of the sum; 0 means 3%. Only pie and doughnut charts are checked. Example: values 50,
        /// 30, 1 and 1 sum to 82, the threshold is 2.46, and two points qualify, so the result is
        /// true. When at most one qualifies, it also hides the second legend if exactly two exist
        /// and forces outside labels.
        /// </summary>
        public bool LabelsMayBeOverlapped(Chart ChartObject, int minPercentage)
        {
            if (ChartObject.InvokeRequired)
            {
                var d = new LabelsMayBeOverlappedDelegate(LabelsMayBeOverlapped);
                // Runs the same check on the UI thread and unboxes the result of Invoke.
                return (bool) ChartObject.Invoke(d, new object[] {ChartObject, minPercentage});
            }

            try
            {
                if (minPercentage == 0) minPercentage = 3;

                if (ChartObject.Series[0].Type != SeriesChartType.Doughnut
                    && ChartObject.Series[0].Type != SeriesChartType.Pie)
                {
                    return false;
                }

                if (ChartObject.Series[0].Points.Count == 0)
                {
                    return false;
                }

                double sum = 0;

                foreach (DataPoint sp in ChartObject.Series[0].Points)
                {
                    sum += sp.YValues[0];
                }

                // The sum divided by 100 and multiplied by the percentage gives the value
                // threshold for a small slice.
                var percentage = sum/100*minPercentage;
                var i = 0;

                foreach (DataPoint sp in ChartObject.Series[0].Points)
                {
                    if (sp.YValues[0] <= percentage)
                    {
                        i++;
                    }
                }

                // A single small slice is not treated as a clash, because there is nothing next to
                // it to collide with.
                var retVal = i > 1;

                if (i <= 1)
                {
                    if (ChartObject.Legends.Count == 2)
                    {
                        ChartObject.Legends[1].Enabled = false;
                    }

                    ChartObject.Series[0]["PieLabelStyle"] = "Outside";
                }

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
                return false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The four sample points in chart1 are cleared by its query handler,
        /// chart3's sample legend items are cleared by BuildChartExpirationLicences, and chart2's
        /// custom legend item gets a localization key as its name, which SetChartsParams replaces.
        /// All five controls dock to the top, and the control added last takes the top edge. That
        /// gives chart3 at y 0, splitter2 at 65, chart1 at 68, splitter1 at 385 and chart2 at 388,
        /// matching the design locations.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Legend legend2 = new Legend();
            Series series1 = new Series();
            DataPoint dataPoint1 = new DataPoint(0D, 600D);
            DataPoint dataPoint2 = new DataPoint(0D, 1D);
            DataPoint dataPoint3 = new DataPoint(0D, 2D);
            DataPoint dataPoint4 = new DataPoint(0D, 3D);
            Title title1 = new Title();
            ChartArea chartArea2 = new ChartArea();
            Legend legend3 = new Legend();
            LegendItem legendItem1 = new LegendItem();
            Series series2 = new Series();
            Series series3 = new Series();
            Title title2 = new Title();
            Title title3 = new Title();
            Legend legend4 = new Legend();
            LegendItem legendItem2 = new LegendItem();
            LegendItem legendItem3 = new LegendItem();
            Title title4 = new Title();
            this.chart1 = new Chart();
            this.splitter1 = new Splitter();
            this.splitter2 = new Splitter();
            this.chart2 = new Chart();
            this.chart3 = new Chart();
            ((ISupportInitialize)(this.chart1)).BeginInit();
            ((ISupportInitialize)(this.chart2)).BeginInit();
            ((ISupportInitialize)(this.chart3)).BeginInit();
            this.SuspendLayout();
            // 
            // chart1
            // 
            this.chart1.AlwaysRecreateHotregions = true;
            this.chart1.BackColor = Color.Gainsboro;
            this.chart1.BackGradientType = GradientType.TopBottom;
            this.chart1.BackImageAlign = ChartImageAlign.TopRight;
            this.chart1.BackImageMode = ChartImageWrapMode.Unscaled;
            this.chart1.BackImageTranspColor = Color.Transparent;
            this.chart1.BorderLineColor = Color.FromArgb(255, 128, 0);
            this.chart1.BorderLineStyle = ChartDashStyle.Solid;
            this.chart1.BorderSkin.FrameBackColor = Color.Transparent;
            this.chart1.BorderSkin.FrameBorderColor = Color.RosyBrown;
            this.chart1.BorderSkin.PageColor = Color.Transparent;
            chartArea1.AxisX.LabelStyle.Interval = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisX.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.Interval = 0D;
            chartArea1.AxisX.MajorGrid.IntervalOffset = 0D;
            chartArea1.AxisX.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorTickMark.Interval = 0D;
            chartArea1.AxisX.MajorTickMark.IntervalOffset = 0D;
            chartArea1.AxisX.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.LabelStyle.Interval = 0D;
            chartArea1.AxisX2.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisX2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorGrid.Interval = 0D;
            chartArea1.AxisX2.MajorGrid.IntervalOffset = 0D;
            chartArea1.AxisX2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorTickMark.Interval = 0D;
            chartArea1.AxisX2.MajorTickMark.IntervalOffset = 0D;
            chartArea1.AxisX2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisX2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.LabelStyle.Interval = 0D;
            chartArea1.AxisY.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisY.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.Interval = 0D;
            chartArea1.AxisY.MajorGrid.IntervalOffset = 0D;
            chartArea1.AxisY.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorTickMark.Interval = 0D;
            chartArea1.AxisY.MajorTickMark.IntervalOffset = 0D;
            chartArea1.AxisY.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.LabelStyle.Interval = 0D;
            chartArea1.AxisY2.LabelStyle.IntervalOffset = 0D;
            chartArea1.AxisY2.LabelStyle.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.LabelStyle.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorGrid.Interval = 0D;
            chartArea1.AxisY2.MajorGrid.IntervalOffset = 0D;
            chartArea1.AxisY2.MajorGrid.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorGrid.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorTickMark.Interval = 0D;
            chartArea1.AxisY2.MajorTickMark.IntervalOffset = 0D;
            chartArea1.AxisY2.MajorTickMark.IntervalOffsetType = DateTimeIntervalType.Auto;
            chartArea1.AxisY2.MajorTickMark.IntervalType = DateTimeIntervalType.Auto;
            chartArea1.BackColor = Color.Transparent;
            chartArea1.BackImageMode = ChartImageWrapMode.Unscaled;
            chartArea1.Name = "Chart Area 1";
            this.chart1.ChartAreas.Add(chartArea1);
            this.chart1.Dock = DockStyle.Top;
            legend1.Alignment = StringAlignment.Center;
            legend1.AutoFitText = false;
            legend1.BackColor = Color.Transparent;
            legend1.Font = new Font("Trebuchet MS", 8F, FontStyle.Bold);
            legend1.MaxAutoSize = 100F;
            legend1.Name = "Default";
            legend1.TableStyle = LegendTableStyle.Tall;
            legend1.TextWrapThreshold = 0;
            legend2.BackColor = Color.Transparent;
            legend2.Docking = LegendDocking.Left;
            legend2.DockToChartArea = "Chart Area 1";
            legend2.Name = "Legend2";
            this.chart1.Legends.Add(legend1);
            this.chart1.Legends.Add(legend2);
            this.chart1.Location = new Point(0, 68);
            this.chart1.Name = "chart1";
            this.chart1.Palette = ChartColorPalette.SemiTransparent;
            series1.BorderColor = Color.FromArgb(64, 64, 64, 64);
            series1.ChartArea = "Chart Area 1";
            series1.ChartType = "Pie";
            series1.CustomAttributes = "DoughnutRadius=70, PieLabelStyle=Outside, CollectedSliceExploded=True, PieDrawingStyle=SoftEdge, PieLineColor=DarkGray, PieLineArrowType=Triangle";
            series1.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            series1.MarkerStyle = MarkerStyle.Circle;
            series1.Name = "Series1";
            series1.Palette = ChartColorPalette.DundasLight;
            series1.PaletteCustomColors = new Color[0];
            series1.Points.Add(dataPoint1);
            series1.Points.Add(dataPoint2);
            series1.Points.Add(dataPoint3);
            series1.Points.Add(dataPoint4);
            series1.ShowLabelAsValue = true;
            series1.XValueType = ChartValueTypes.Double;
            series1.YValueType = ChartValueTypes.Double;
            this.chart1.Series.Add(series1);
            this.chart1.Size = new Size(842, 317);
            this.chart1.SoftShadows = false;
            this.chart1.TabIndex = 0;
            this.chart1.Text = "chart1";
            title1.Color = Color.FromArgb(26, 59, 105);
            title1.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            this.chart1.Titles.Add(title1);
            // 
            // splitter1
            // 
            this.splitter1.Cursor = Cursors.Arrow;
            this.splitter1.Dock = DockStyle.Top;
            this.splitter1.Location = new Point(0, 385);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size(842, 3);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // splitter2
            // 
            this.splitter2.Cursor = Cursors.Arrow;
            this.splitter2.Dock = DockStyle.Top;
            this.splitter2.Location = new Point(0, 65);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new Size(842, 3);
            this.splitter2.TabIndex = 3;
            this.splitter2.TabStop = false;
            // 
            // chart2
            // 
            this.chart2.AlwaysRecreateHotregions = true;
            this.chart2.BackColor = Color.Gainsboro;
            this.chart2.BackGradientType = GradientType.TopBottom;
            this.chart2.BackImageAlign = ChartImageAlign.TopRight;
            this.chart2.BackImageMode = ChartImageWrapMode.Unscaled;
            this.chart2.BackImageTranspColor = Color.Transparent;
            this.chart2.BorderLineColor = Color.FromArgb(255, 128, 0);
            this.chart2.BorderLineStyle = ChartDashStyle.Solid;
            this.chart2.BorderSkin.FrameBackColor = Color.Transparent;
            chartArea2.Area3DStyle.WallWidth = 0;
            chartArea2.AxisX.Interval = 1D;
            chartArea2.AxisX.IntervalAutoMode = IntervalAutoMode.VariableCount;
            chartArea2.AxisX.LabelsAutoFit = false;
            chartArea2.AxisX.LabelStyle.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            chartArea2.AxisX.LabelStyle.ShowEndLabels = false;
            chartArea2.AxisX.LabelStyle.TruncatedLabels = true;
            chartArea2.AxisX.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea2.AxisX.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea2.AxisX.MajorTickMark.Enabled = false;
            chartArea2.AxisX.Reverse = true;
            chartArea2.AxisY.LabelsAutoFit = false;
            chartArea2.AxisY.LabelStyle.Enabled = false;
            chartArea2.AxisY.LabelStyle.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            chartArea2.AxisY.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea2.AxisY.MajorGrid.Enabled = false;
            chartArea2.AxisY.MajorGrid.LineColor = Color.FromArgb(64, 64, 64, 64);
            chartArea2.AxisY.MajorTickMark.Enabled = false;
            chartArea2.BackColor = Color.Gainsboro;
            chartArea2.BackGradientEndColor = Color.Transparent;
            chartArea2.BackGradientType = GradientType.TopBottom;
            chartArea2.BackImageMode = ChartImageWrapMode.Unscaled;
            chartArea2.BorderColor = Color.Empty;
            chartArea2.Name = "Default";
            chartArea2.ShadowColor = Color.Transparent;
            this.chart2.ChartAreas.Add(chartArea2);
            this.chart2.Dock = DockStyle.Top;
            legend3.Alignment = StringAlignment.Center;
            legend3.AutoFitText = false;
            legend3.BackColor = Color.Transparent;
            legendItem1.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
            legendItem1.Color = Color.Tomato;
            legendItem1.MarkerColor = Color.Black;
            legendItem1.MarkerSize = 15;
            legendItem1.Name = "__rep_lic_err_deployed__";
            legend3.CustomItems.Add(legendItem1);
            legend3.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            legend3.Name = "Default";
            legend3.TitleFont = new Font("Trebuchet MS", 8F, FontStyle.Bold | FontStyle.Underline);
            this.chart2.Legends.Add(legend3);
            this.chart2.Location = new Point(0, 388);
            this.chart2.Name = "chart2";
            this.chart2.Palette = ChartColorPalette.SemiTransparent;
            series2.BorderColor = Color.FromArgb(64, 64, 64);
            series2.ChartType = "Bar";
            series2.Color = Color.FromArgb(220, 65, 140, 240);
            series2.CustomAttributes = "DrawingStyle=LightToDark, StackedGroupName=, PointWidth=0.8";
            series2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            series2.MarkerBorderColor = Color.Black;
            series2.MarkerColor = Color.Gainsboro;
            series2.MarkerSize = 10;
            series2.MarkerStyle = MarkerStyle.Circle;
            series2.Name = "Series1";
            series2.PaletteCustomColors = new Color[0];
            series2.ShadowOffset = 1;
            series2.ShowLabelAsValue = true;
            series2.XValueType = ChartValueTypes.Double;
            series2.YValueType = ChartValueTypes.Double;
            series3.BorderColor = Color.FromArgb(64, 64, 64);
            series3.ChartType = "Bar";
            series3.Color = Color.LimeGreen;
            series3.CustomAttributes = "DrawingStyle=LightToDark, StackedGroupName=, PointWidth=0.8";
            series3.EmptyPointStyle.AxisLabel = "ttg";
            series3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            series3.MarkerBorderColor = Color.Black;
            series3.MarkerColor = Color.Gainsboro;
            series3.MarkerSize = 10;
            series3.MarkerStyle = MarkerStyle.Star5;
            series3.Name = "Series2";
            series3.PaletteCustomColors = new Color[0];
            series3.ShadowOffset = 1;
            series3.ShowLabelAsValue = true;
            series3.XValueType = ChartValueTypes.Double;
            this.chart2.Series.Add(series2);
            this.chart2.Series.Add(series3);
            this.chart2.Size = new Size(842, 317);
            this.chart2.TabIndex = 2;
            this.chart2.Text = "chart2";
            title2.Color = Color.FromArgb(26, 59, 105);
            title2.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title2.Name = "Title1";
            title3.Name = "Title2";
            this.chart2.Titles.Add(title2);
            this.chart2.Titles.Add(title3);
            // 
            // chart3
            // 
            this.chart3.AlwaysRecreateHotregions = true;
            this.chart3.BackColor = Color.Gainsboro;
            this.chart3.BackGradientType = GradientType.TopBottom;
            this.chart3.BackImageAlign = ChartImageAlign.TopRight;
            this.chart3.BackImageMode = ChartImageWrapMode.Unscaled;
            this.chart3.BackImageTranspColor = Color.Transparent;
            this.chart3.BorderLineColor = Color.FromArgb(255, 128, 0);
            this.chart3.BorderLineStyle = ChartDashStyle.Solid;
            this.chart3.BorderSkin.FrameBackColor = Color.Transparent;
            this.chart3.Dock = DockStyle.Top;
            legend4.Alignment = StringAlignment.Center;
            legend4.AutoFitText = false;
            legend4.BackColor = Color.Transparent;
            legendItem2.MarkerBorderColor = Color.Black;
            legendItem2.MarkerColor = Color.Black;
            legendItem2.MarkerStyle = MarkerStyle.Circle;
            legendItem2.Name = "Environnement R&D-Q&A : 12/01/2009";
            legendItem2.Style = LegendImageStyle.Marker;
            legendItem3.MarkerColor = Color.Black;
            legendItem3.MarkerStyle = MarkerStyle.Circle;
            legendItem3.Name = "Environnement Sales : 14/01/2025";
            legendItem3.Style = LegendImageStyle.Marker;
            legend4.CustomItems.Add(legendItem2);
            legend4.CustomItems.Add(legendItem3);
            legend4.Docking = LegendDocking.Top;
            legend4.DockInsideChartArea = false;
            legend4.EquallySpacedItems = true;
            legend4.Font = new Font("Trebuchet MS", 8.25F, FontStyle.Bold);
            legend4.LegendStyle = LegendStyle.Column;
            legend4.MaxAutoSize = 90F;
            legend4.Name = "Default";
            legend4.TextWrapThreshold = 0;
            legend4.TitleFont = new Font("Trebuchet MS", 8F, FontStyle.Bold | FontStyle.Underline);
            this.chart3.Legends.Add(legend4);
            this.chart3.Location = new Point(0, 0);
            this.chart3.Name = "chart3";
            this.chart3.Palette = ChartColorPalette.SemiTransparent;
            this.chart3.Size = new Size(842, 65);
            this.chart3.TabIndex = 5;
            this.chart3.Text = "chart3";
            title4.Color = Color.FromArgb(26, 59, 105);
            title4.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title4.Name = "Title1";
            title4.Text = "Licences expiration date";
            this.chart3.Titles.Add(title4);
            // 
            // Report_Licenses
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.Controls.Add(this.chart2);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.chart1);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.chart3);
            this.Name = "Report_Licenses";
            this.Padding = new Padding(0, 0, 4, 0);
            this.Size = new Size(846, 839);
            ((ISupportInitialize)(this.chart1)).EndInit();
            ((ISupportInitialize)(this.chart2)).EndInit();
            ((ISupportInitialize)(this.chart3)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
