/*
 * Builds and styles the four log-monitoring dashboard charts (agent status, last events, most
 * events per host, events over the last days) and a shared legend chart. Data comes from
 * GenerateChartData, which checks the monitoring database connection and fills a DataSet through
 * DashboardConnectionManager. GenerateChart then turns the first table of that DataSet into
 * points, series and legend items, and always finishes in PrepareChart, which either shows the
 * no-data image or sorts the legend. Legend items carry the colour for each event or agent name.
 * HatchElementByName and UnHatchAll use those same names to highlight or clear matching points
 * across charts. ConfigureChart sets titles and fonts from localized strings, and UpdateLegend
 * merges the per-chart legend items into the common legend.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using DalsaVio.VelraBex.Settings;
using DalsaVio._Utils;
using DalsaVio._Localization;
using static DalsaVio._Controls.Drawing;
using Messages = DalsaVio._Localization.Messages;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard
{
    /// <summary>
    /// Stateless apart from the shared hatch style and comparer; every method works on the Chart
    /// objects it is given, so callers own the charts and their Legends[0], Series[0] and
    /// ChartAreas[0] must already exist.
    /// </summary>
    internal static class DashboardChartManager
    {
        /// <summary>
        /// Name of the image that PrepareChart assigns to ChartAreas[0].BackImage when a chart has
        /// nothing to draw; setting the back image to an empty string removes it again.
        /// </summary>
        public const string NoDataPicName = "NoDataPic";
        /// <summary>
        /// The one hatch pattern used to highlight selected legend items and points, so that
        /// UnHatchAll can clear a highlight just by setting the style back to None.
        /// </summary>
        private static ChartHatchStyle _HachStyle = ChartHatchStyle.BackwardDiagonal;
        /// <summary>
        /// Equality comparer used only when merging legend items into the common legend, so the
        /// same item is not added twice.
        /// </summary>
        private static LegendCompare _LegendComparer = new LegendCompare();

        /// <summary>
        /// Pie label format filled with the real agent count, the singular or plural agent word,
        /// and the rounded percentage.
        /// </summary>
        private const string _AgentStatusPointsLabel = "{0} {1}, {2}%";

        /// <summary>
        /// Read on every access rather than cached, so a connection that is replaced or closed is
        /// seen at once by GenerateChartData and LoadChartData.
        /// </summary>
        private static IDatabaseClient _ClientConnection
        {
            get { return Core.Instance.MonitoringDbManager.Connection; }
        }

        /// <summary>
        /// Removes every highlight made by HatchElementByName: hatch on the first legend's custom
        /// items, plus hatch, dashed border and border colour on every point of every series.
        /// </summary>
        public static void UnHatchAll(Chart[] charts)
        {
            foreach (Chart c in charts)
            {
                // Charts without a legend are skipped here, but their points are still cleared
                // below.
                if (c.Legends.Count != 0)
                {
                    foreach (LegendItem item in c.Legends[0].CustomItems)
                    {
                        item.BackHatchStyle = ChartHatchStyle.None;
                    }
                }

                foreach (Series serie in c.Series)
                {
                    foreach (DataPoint point in serie.Points)
                    {
                        point.BackHatchStyle = ChartHatchStyle.None;
                        point.BorderDashStyle = ChartDashStyle.NotSet;
                        point.BorderColor = Color.Transparent;
                    }
                }
            }
        }

        /// <summary>
        /// Highlights everything whose name equals name by ordinal, case-sensitive comparison and
        /// returns whether anything matched. Legend items are searched in all legends.
        /// Single-series charts match each point's Tag. Multi-series charts match a whole series by
        /// name and hatch all of its points.
        /// </summary>
        public static bool HatchElementByName(DashboardConfiguration.ChartType type, Chart chart, string name)
        {
            bool found = false;

            if (chart.Legends.Count != 0)
            {
                // Try to search in the legend
                foreach (Legend legend in chart.Legends)
                {
                    foreach (LegendItem item in legend.CustomItems)
                    {
                        // Matching does not stop at the first hit, so duplicate names in several
                        // legends are all hatched.
                        if (String.CompareOrdinal(item.Name, name) == 0)
                        {
                            item.BackHatchStyle = _HachStyle;
                            found = true;
                        }
                    }
                }
            }

            if (type == DashboardConfiguration.ChartType.CommonLegend)
            {
                // The common legend chart has no serie to search in
                return found;
            }

            // Search in the chart series too
            if (chart.Series.Count != 0)
            {
                // Only one serie for these charts
                Series serie = null;
                // In these charts each point's Tag holds its display name (set in
                // GenerateAgentStatusChart and GenerateLastEventsChart), so a point is matched by
                // its Tag.
                if (type == DashboardConfiguration.ChartType.AgentStatus || type == DashboardConfiguration.ChartType.LastEvents)
                {
                    serie = chart.Series[0];

                    foreach (DataPoint point in serie.Points)
                    {
                        if (String.CompareOrdinal(name, point.Tag.ToString()) == 0)
                        {
                            point.BackHatchStyle = _HachStyle;
                            point.BorderDashStyle = ChartDashStyle.Solid;
                            point.BorderColor = Color.Black;
                            found = true;
                        }
                    }
                }
                else
                {
                    // For charts with many serie
                    serie = chart.Series.FindByName(name);

                    // In the stacked and day charts each series is named after its event or agent,
                    // so finding the series is enough to set found, even if it has no points.
                    if (serie != null)
                    {
                        found = true;

                        foreach (DataPoint point in serie.Points)
                        {
                            point.BackHatchStyle = _HachStyle;
                            point.BorderDashStyle = ChartDashStyle.Solid;
                            point.BorderColor = Color.Black;
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Called before a chart is shown in its floating window. It returns true without changes
        /// for the agent status chart and the common legend chart, which it recognizes by their
        /// control names. It returns false when the chart does not have exactly one legend.
        /// </summary>
        public static bool MakeLegendForPinnedOutChart(Chart chart)
        {
            /*
             * Make legend for the floating version.
             * AgentStatus has its own legend
             * The common chart legend is not transferred
             */

            // For AgentStatus Chart type
            if (String.CompareOrdinal(chart.Name, "_AgentStatusChart") == 0)
            {
                return true;
            }

            // For common legend chart type
            if (String.CompareOrdinal(chart.Name, "_DashboardCommonLegend") == 0)
            {
                return true;
            }

            if (chart.Legends.Count != 1)
            {
                return false;
            }

            // A new legend with the same name replaces the docked one, so lookups by legend name
            // keep working, but it is laid out as a single column on the right of the floating
            // chart.
            Legend lengendTransit = new Legend();
            lengendTransit.Name = chart.Legends[0].Name;
            lengendTransit.Alignment = StringAlignment.Near;
            lengendTransit.Docking = Docking.Right;
            lengendTransit.LegendStyle = LegendStyle.Column;
            lengendTransit.Enabled = true;

            // The existing custom items are copied across before Clear, because clearing the
            // legends drops the old legend along with its layout settings.
            foreach (LegendItem item in chart.Legends[0].CustomItems)
            {
                lengendTransit.CustomItems.Add(item);
            }

            chart.Legends.Clear();
            chart.Legends.Add(lengendTransit);

            return true;
        }

        /// <summary>
        /// First step of a refresh: it fills ds for the chart type and returns true only when there
        /// are rows to draw. The common legend chart has no data of its own, so it always gets
        /// false.
        /// </summary>
        public static bool GenerateChartData(DashboardConfiguration.ChartType chartType, DataSet ds, DashboardConfiguration conf)
        {
            if (chartType == DashboardConfiguration.ChartType.CommonLegend)
            {
                return false;
            }

            // Check if database client is ok, db can be closed if service is not runnig
            if ((_ClientConnection == null) || (_ClientConnection.Closed))
            {
                // A missing or closed connection is reported to the user as an error and no query
                // is attempted.
                Logger.Instance.LogUserMessage(Messages.GetString("no database connectivity", true), eMessageSeverity.Error);
                return false;
            }

            return LoadChartData(chartType, ds, conf);
        }

        /// <summary>
        /// Second step of a refresh, using the DataSet filled by GenerateChartData. It returns
        /// false when chart or conf is null. It redraws the chart and then passes through
        /// PrepareChart, which handles both the success and the no-data display.
        /// </summary>
        public static bool GenerateChart(DashboardConfiguration.ChartType chartType, Chart chart, DataSet ds, DashboardConfiguration conf)
        {
            bool returnCode = false;

            if (chart == null || conf == null)
            {
                return returnCode;
            }

            if (chartType == DashboardConfiguration.ChartType.CommonLegend)
            {
                return InitializeCommonLegendChart(chart);
            }
            // An empty or missing first table still goes through PrepareChart with false, so old
            // points are cleared and the no-data image is shown.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
            {
                return PrepareChart(returnCode, chartType, chart);
            }

            try
            {
                switch (chartType)
                {
                    case DashboardConfiguration.ChartType.AgentStatus:
                        // For agent status the axis scale is set before the points are built,
                        // because GenerateAgentStatusChart reads IsLogarithmic to decide whether
                        // to store log-transformed Y values.
                        chart.ChartAreas[0].AxisY.IsLogarithmic = conf.AgentStatusScaleAsBool();
                        chart.ChartAreas[0].AxisY.Minimum = conf.AgentStatusScaleAsBool() ? 1 : 0; // If displaying in logarithmic, must set the base to 1
                        returnCode = GenerateAgentStatusChart(chart, ds);
                        break;
                    case DashboardConfiguration.ChartType.LastEvents:
                        returnCode = GenerateLastEventsChart(chart, ds);
                        // For the other charts the points keep their raw Y values, so the axis
                        // scale can be set after generation.
                        chart.ChartAreas[0].AxisY.IsLogarithmic = conf.LastEventScaleAsBool();
                        chart.ChartAreas[0].AxisY.Minimum = conf.LastEventScaleAsBool() ? 1 : 0; // If displaying in logarithmic, must set the base to 1
                        break;
                    case DashboardConfiguration.ChartType.MostEvents:
                        returnCode = GenerateMostEventsChart(chart, ds);
                        chart.ChartAreas[0].AxisY.IsLogarithmic = conf.MostEventScaleAsBool();
                        chart.ChartAreas[0].AxisY.Minimum = conf.MostEventScaleAsBool() ? 1 : 0; // If displaying in logarithmic, must set the base to 1
                        break;
                    case DashboardConfiguration.ChartType.LastDays:
                        returnCode = GenerateLastDaysChart(chart, ds);
                        chart.ChartAreas[0].AxisY.Minimum = conf.LastDaysScaleAsBool() ? 1 : 0;
                        chart.ChartAreas[0].AxisY.IsLogarithmic = conf.LastDaysScaleAsBool();
                        break;
                    default:
                        break;
                }
            }
            catch (NullReferenceException)
            {
                // Returns false straight away, without PrepareChart, so the chart keeps whatever
                // state it reached before the exception.
                return false;
            }

            return PrepareChart(returnCode, chartType, chart);
        }

        /// <summary>
        /// Sets localized titles, axis titles and fonts on all five charts. The event charts'
        /// legend titles reuse the common legend's title, which is looked up by that legend's name.
        /// Each chart title's Name is used as the message key, and the localized text is written
        /// back through SetTitle.
        /// </summary>
        public static bool ConfigureChart(Chart agentStatusChart, Chart lastEventChart, Chart mostEventsChart, Chart lastDaysChart, Chart commonLegendChart, DashboardConfiguration conf)
        {
            Legend defaultLegend = commonLegendChart.Legends[0];
            defaultLegend.Title = Messages.GetString(defaultLegend.Name, true);

            lastEventChart.Legends[0].Title = defaultLegend.Title;
            mostEventsChart.Legends[0].Title = defaultLegend.Title;
            lastDaysChart.Legends[0].Title = defaultLegend.Title;

            SetTitle(agentStatusChart, Messages.GetString(agentStatusChart.Titles[0].Name, true));

            string textToDisplay = "";
            // When the count is 1, a separate singular message key is used. Otherwise the title's
            // message is a format string that receives the number, for example 5 as {0}.
            if (conf.LastEventNumber == 1)
            {
                // One element
                textToDisplay = Messages.GetString("__dashboard_lastEvent_1__", true);
            }
            else
            {
                textToDisplay = string.Format(Messages.GetString(lastEventChart.Titles[0].Name, true), conf.LastEventNumber);
            }

            SetTitle(lastEventChart, textToDisplay);

            lastEventChart.ChartAreas[0].AxisY.Title = Messages.GetString("__dashboard_eventNumber__", true);
            lastEventChart.ChartAreas[0].AxisX.Title = Messages.GetString(defaultLegend.Name, true);

            SetTitle(mostEventsChart, Messages.GetString(mostEventsChart.Titles[0].Name, true));

            mostEventsChart.ChartAreas[0].AxisX.Title = Messages.GetString("__Agents__", true);
            mostEventsChart.ChartAreas[0].AxisY.Title = Messages.GetString("__dashboard_eventNumber__", true);

            textToDisplay = "";
            if (conf.LastDaysNumber == 1)
            {
                // One element
                textToDisplay = Messages.GetString("__dashboard_lastDays_1__", true);
            }
            else
            {
                textToDisplay = string.Format(Messages.GetString(lastDaysChart.Titles[0].Name, true), conf.LastDaysNumber);
            }

            SetTitle(lastDaysChart, textToDisplay);

            lastDaysChart.ChartAreas[0].AxisX.Title = Messages.GetString("__Dates__", true);
            lastDaysChart.ChartAreas[0].AxisY.Title = Messages.GetString("__dashboard_eventNumber__", true);

            // Set all fonts to avoid the chart component adjusting its font on mono screen
            Chart[] charts = { agentStatusChart, lastEventChart, mostEventsChart, lastDaysChart, commonLegendChart };
            // Every title, series label, legend and axis label gets an explicit font from
            // Fonts.Dashboard, so that the chart control does not pick its own sizes.
            foreach (Chart chart in charts)
            {
                for (int i = 0; i < chart.Titles.Count; i++)
                {
                    chart.Titles[i].Font = Fonts.Dashboard.Default;
                }

                foreach (Series serie in chart.Series)
                {
                    serie.Font = Fonts.Dashboard.Series;
                }

                foreach (Legend legend in chart.Legends)
                {
                    legend.Font = Fonts.Dashboard.Legend;
                    legend.TitleFont = Fonts.Dashboard.LegendTitle;
                }

                foreach (ChartArea area in chart.ChartAreas)
                {
                    foreach (Axis axes in area.Axes)
                    {
                        axes.LabelStyle.Font = Fonts.Dashboard.Axis;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds the common legend from scratch: InitializeCommonLegendChart empties it, then
        /// the items of the three event charts are merged in, skipping any the comparer treats as
        /// already present, and the result is sorted by name.
        /// </summary>
        public static void UpdateLegend(Chart lastEventChart, Chart mostEventsChart, Chart lastDaysChart, Chart commonLegendChart)
        {
            InitializeCommonLegendChart(commonLegendChart);
            Legend commonLegend = commonLegendChart.Legends[0]; // There is only one legend

            AddDisplayedLegendItemToCommonLegend(lastEventChart.Legends[0].CustomItems, commonLegend);
            AddDisplayedLegendItemToCommonLegend(mostEventsChart.Legends[0].CustomItems, commonLegend);
            AddDisplayedLegendItemToCommonLegend(lastDaysChart.Legends[0].CustomItems, commonLegend);

            OrderLegendCustomItems(commonLegend.CustomItems);
        }

        /// <summary>
        /// Sorts legend items in place by Name, ignoring case under the invariant culture. A null
        /// collection, or one with fewer than two items, is left as it is.
        /// </summary>
        private static void OrderLegendCustomItems(LegendItemsCollection CustomItems)
        {
            if (CustomItems == null)
            {
                return;
            }

            // OrderBy is deferred, but it reads the whole source into a buffer when enumeration
            // starts. So the foreach below sees only the original items, even though it appends to
            // the same collection.
            IOrderedEnumerable<LegendItem> result = CustomItems.OrderBy(KeySelector, StringComparer.InvariantCultureIgnoreCase);

            int count = CustomItems.Count;
            if (count < 2)
            {
                return;
            }

            // The sorted copies are appended after the originals, and then the first count entries
            // (the unsorted originals) are removed. For items C, A, B this gives C, A, B, A, B, C
            // and then A, B, C.
            foreach (LegendItem item in result)
            {
                CustomItems.Add(item);
            }

            for (int i = 0; i < count; i++)
            {
                CustomItems.RemoveAt(0);
            }
        }

        private static string KeySelector(LegendItem item)
        {
            return item.Name;
        }

        /// <summary>
        /// Writes the title text and tooltip. If the chart's Tag is a DashboardChartTag that is
        /// pinned out, it also sets the caption of the floating window, so both always show the
        /// same text.
        /// </summary>
        private static void SetTitle(Chart chart, string title)
        {
            chart.Titles[0].Text = title;
            chart.Titles[0].ToolTip = title;

            DashboardChartTag tag = chart.Tag as DashboardChartTag;
            if (tag == null)
            {
                return;
            }

            if (!tag.IsPinnedOut())
            {
                return;
            }

            tag.Windows.Text = title;
        }

        /// <summary>
        /// Adds to the common legend each item from customItems that the comparer does not find
        /// there already; items keep their order of first appearance until OrderLegendCustomItems
        /// sorts them.
        /// </summary>
        private static void AddDisplayedLegendItemToCommonLegend(LegendItemsCollection customItems, Legend legend)
        {
            foreach (LegendItem item in customItems)
            {
                if (!legend.CustomItems.Contains(item, _LegendComparer))
                {
                    legend.CustomItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Final step of GenerateChart. It applies the outcome to the chart and returns returnCode
        /// unchanged.
        /// </summary>
        private static bool PrepareChart(bool returnCode, DashboardConfiguration.ChartType type, Chart chart)
        {
            // To avoid error on multiple call with non existing datatable or without row
            if (!returnCode)
            {
                // Clearing points or series below matters as well: without it, a chart that once
                // had data would keep drawing stale points over the no-data image on later empty
                // refreshes.
                chart.ChartAreas[0].BackImage = NoDataPicName;

                // Agent status and last events keep their single designer-made series and only
                // lose its points; the most-events and last-days charts build their series on each
                // refresh, so all of them are removed.
                switch (type)
                {
                    case DashboardConfiguration.ChartType.AgentStatus:
                    case DashboardConfiguration.ChartType.LastEvents:
                        chart.Series[0].Points.Clear();
                        break;
                    case DashboardConfiguration.ChartType.LastDays:
                    case DashboardConfiguration.ChartType.MostEvents:
                        chart.Series.Clear();
                        break;
                    default:
                        break;
                }

                chart.Legends[0].CustomItems.Clear();
            }
            else
            {
                // On success the no-data image is removed and the chart's own legend is sorted by
                // name, just like the common legend.
                chart.ChartAreas[0].BackImage = String.Empty;
                OrderLegendCustomItems(chart.Legends[0].CustomItems);
            }

            // The legend shows only when there is data. For agent status it always shows, which is
            // why that chart's Tag is never read here. For every other chart, the Tag must be a
            // DashboardChartTag, and the legend shows only when that chart is pinned out.
            chart.Legends[0].Enabled =
                returnCode &&
                ((type == DashboardConfiguration.ChartType.AgentStatus) // Always displayed for agentStatus
                || ((chart.Tag as DashboardChartTag).IsPinnedOut())); // In others cases, only display legend in float form

            return returnCode;
        }

        private static bool LoadChartData(DashboardConfiguration.ChartType chartType, DataSet ds, DashboardConfiguration conf)
        {
            bool returnCode = false;

            // Each chart type passes its own settings from conf to the matching query. Any other
            // type leaves returnCode false.
            switch (chartType)
            {
                case DashboardConfiguration.ChartType.AgentStatus:
                    returnCode = DashboardConnectionManager.GetAgentStatisticsData(_ClientConnection, ds, conf.AgentStatusDays);
                    break;
                case DashboardConfiguration.ChartType.LastEvents:
                    returnCode = DashboardConnectionManager.GetLastEventsData(_ClientConnection, ds, conf.LastEventNumber);
                    break;
                case DashboardConfiguration.ChartType.MostEvents:
                    returnCode = DashboardConnectionManager.GetComputerEventsData(_ClientConnection, ds, conf.MostEventNumber, conf.MostEventDays, conf.MostEventComputerNumber);
                    break;
                case DashboardConfiguration.ChartType.LastDays:
                    returnCode = DashboardConnectionManager.GetSignificantEventsData(_ClientConnection, ds, conf.LastDaysNumber, conf.LastDaysEventNumber);
                    break;
                default:
                    break;
            }

            // Check if there is data to display in chart
            return returnCode && (ds.Tables.Count != 0) && (ds.Tables[0].Rows.Count != 0);
        }

        /// <summary>
        /// Finds a legend item by exact ordinal name and returns null if none matches, so each
        /// event name gets one item and one colour even when it appears on many rows.
        /// </summary>
        private static LegendItem GetElementFromLegends(string name, LegendItemsCollection customItems)
        {
            foreach (LegendItem item in customItems)
            {
                if (String.CompareOrdinal(item.Name, name) == 0)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates and appends an enabled legend item whose colour LogEvents.ResolveLogColor gives
        /// for the two parts of the name split on '@'. The name must therefore contain an '@', and
        /// only the first two parts are used.
        /// </summary>
        private static LegendItem AddElementToLegend(string name, LegendItemsCollection customItems)
        {
            LegendItem item = new LegendItem();
            item.Name = name;
            item.Enabled = true;
            item.Color = LogEvents.ResolveLogColor(name.Split('@')[0], name.Split('@')[1]).Color;
            customItems.Add(item);

            return item;
        }

        /// <summary>
        /// Inserts the point in the serie, keeping points ordered by X value,
        /// and by Y value for points sharing the same X value.
        /// </summary>
        private static void InsertPointInSeries(Series serie, DataPoint point)
        {
            DataPointCollection _points = serie.Points;
            int i = 0;
            bool found = false;

            // Scans for the first point with a larger X value, or with the same X value and a
            // larger Y. Insert (0,6) into (0,5),(0,8),(1,3): index 0 ties but 5 is not larger,
            // index 1 has 8 > 6, so the point goes in at index 1.
            for (i = 0; i < _points.Count; i++)
            {
                if (_points[i].XValue == point.XValue)
                {
                    found = true;

                    if (_points[i].YValues[0] > point.YValues[0])
                    {
                        break;
                    }
                }
                else if (_points[i].XValue > point.XValue)
                {
                    found = true;
                    break;
                }
            }

            // found also stays true when the last points share the new X value but none has a
            // larger Y; then i equals Count and Insert appends. When every X value is smaller, Add
            // appends.
            if (found)
            {
                _points.Insert(i, point);
            }
            else
            {
                _points.Add(point);
            }
        }

        #region GenerateChart

        /// <summary>
        /// Builds one pie point per row that has a non-null cpt count, with X values 1, 2, 3 and so
        /// on. It colours each point and its legend item from the status name, then labels each
        /// point with its count and share of the total.
        /// </summary>
        private static bool GenerateAgentStatusChart(Chart chart, DataSet ds)
        {
            Series serie = chart.Series[0];
            double total = 0;
            int xValue = 1;
            serie.Points.Clear();
            chart.Legends[0].CustomItems.Clear();

            // Get all agents status and generate a pie chart with them
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                object cpt = row["cpt"];
                string nameValue = row["name"].ToString();
                // The status name from the row is wrapped in "__dashboard_" and "__" to form the
                // message key for the displayed name.
                string nameToDisplay = Messages.GetString("__dashboard_" + nameValue + "__", true);

                if (cpt != null && cpt != DBNull.Value)
                {
                    double value = Convert.ToDouble(cpt.ToString());

                    total += value;

                    DataPoint dp = new DataPoint(xValue++, value);
                    dp.Tag = nameToDisplay;
                    dp.ToolTip = nameToDisplay;
                    dp.IsVisibleInLegend = false;
                    // The count is saved as a custom property before the logarithmic change,
                    // because the labels below need the real number after Y may have been
                    // replaced.
                    dp.SetCustomProperty("numberOfAgents", dp.YValues[0].ToString()); // Keep the real value, Y may be changed to logarithmic
                    if (chart.ChartAreas[0].AxisY.IsLogarithmic)
                    {
                        // ln(y)+1 maps a count of 1 to 1, which matches the axis minimum of 1 that
                        // GenerateChart sets for the logarithmic scale.
                        dp.SetValueY(Math.Log(dp.YValues[0]) + 1);
                    }

                    // Color of point and legend
                    LegendItem item = new LegendItem();
                    item.Name = nameToDisplay;
                    item.Color = LogEvents.ResolveAgentStatusColor(nameValue);

                    dp.Color = item.Color;

                    serie.Points.Add(dp);
                    chart.Legends[0].CustomItems.Add(item);
                }
            }

            // To calculate percentage
            if (total == 0)
            {
                // A zero total would make the percentages divide by zero, so the chart is reported
                // as empty.
                return false;
            }

            foreach (DataPoint dp in serie.Points)
            {
                // Example: counts 3 and 1 give a total of 4, so the labels show 75% and 25%. The
                // singular word is chosen when Y is 1, which holds both for a raw count of 1 and
                // for ln(1)+1.
                double value = double.Parse(dp.GetCustomProperty("numberOfAgents"), CultureInfo.InvariantCulture);

                // Display Points values (N° and percentage) among points
                dp.Label = string.Format(
                    CultureInfo.InvariantCulture,
                    _AgentStatusPointsLabel,
                    value,
                    (dp.YValues[0] == 1) ? Messages.GetString("agent", true) : Messages.GetString("__Agents__", true),
                    (int)Math.Round((value / total) * 100));
            }

            return ((chart.Series[0].Points.Count > 0));
        }

        /// <summary>
        /// Adds one column per row in row order, with X values 1, 2, 3 and so on. Each event name
        /// gets one legend item and colour, shared by every row with that name.
        /// </summary>
        private static bool GenerateLastEventsChart(Chart chart, DataSet ds)
        {
            int xValue = 1;
            chart.Series[0].Points.Clear();
            chart.Legends[0].CustomItems.Clear();

            // Generate charts and legends in the same time
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Get Event information
                double nbEvent = Convert.ToInt32(row["nbEvent"].ToString());
                string eventNameGroup = row["eventName"].ToString();

                // Event chart
                DataPoint dp = new DataPoint(xValue, nbEvent);
                dp.Tag = eventNameGroup; // Add event name group to read it later
                dp.ToolTip = string.Format("{0} {1}", nbEvent, eventNameGroup);
                // A name seen before reuses its existing legend item, so repeated events keep one
                // colour and one legend entry.
                LegendItem item = GetElementFromLegends(eventNameGroup, chart.Legends[0].CustomItems);
                if (item == null)
                {
                    item = AddElementToLegend(eventNameGroup, chart.Legends[0].CustomItems);
                }

                dp.Color = item.Color;
                dp.IsVisibleInLegend = false;
                chart.Series[0].Points.Add(dp);

                // Prepare for the next point
                xValue++;
            }

            // The X axis is padded by half the spacing between the first two points so the edge
            // columns are not clipped: with points at 1 to 5, the spacing is 1 and the axis runs
            // from 0.5 to 5.5.
            if (chart.Series[0].Points.Count >= 2)
            {
                double xAdd = (chart.Series[0].Points[1].XValue - chart.Series[0].Points[0].XValue) / 2;
                chart.ChartAreas[0].AxisX.Minimum = chart.Series[0].Points.First().XValue - xAdd;
                chart.ChartAreas[0].AxisX.Maximum = chart.Series[0].Points.Last().XValue + xAdd;
            }

            return ((chart.Series[0].Points.Count > 0));
        }

        /// <summary>
        /// Builds a stacked column chart: one column position per hostname, in order of first
        /// appearance, and one series per event name. The Y axis maximum is sized from the tallest
        /// stack and then rounded up.
        /// </summary>
        private static bool GenerateMostEventsChart(Chart chart, DataSet ds)
        {
            chart.Series.Clear();
            chart.ChartAreas[0].AxisX.CustomLabels.Clear();
            chart.Legends[0].CustomItems.Clear();

            // Prepare a few list to antialias between series and hostname
            List<string> hostnameList = new List<string>();
            List<string> series = new List<string>();
            List<double> yMaxAreaList = new List<double>();
            List<double> xPointList = new List<double>();

            // Generate charts and legends in the same time
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Get Event information
                double nbEvent = Convert.ToDouble(row["nbEvent"].ToString());
                string hostname = row["Hostname"].ToString();
                string agentname = row["eventName"].ToString();

                double xValue = 0;
                // The hostname list, Y totals and X list are kept in parallel, so the hostname at
                // index n has X value n+1 and its stacked total at yMaxAreaList[n].
                if (!hostnameList.Contains(hostname))
                {
                    // Add new hostname
                    hostnameList.Add(hostname);
                    // Add hostname to the custom label list (can be added unsorted by design)
                    CustomLabel cl = new CustomLabel();
                    cl.Text = hostname;
                    // The label spans from 0 (its default start) to 2*x, so it is centred on x:
                    // for the third host, x is 3 and the label covers 0 to 6.
                    xValue = hostnameList.IndexOf(hostname) + 1;
                    cl.ToPosition = xValue * 2;
                    chart.ChartAreas[0].AxisX.CustomLabels.Add(cl);
                    // Add Value for Y Axe
                    yMaxAreaList.Add(nbEvent);
                    // Save X Axe value
                    xPointList.Add(xValue);
                }
                else
                {
                    // Modify event number for Y Axe value
                    int index = hostnameList.IndexOf(hostname);
                    // A repeated hostname adds its count to that host's stack height; the tallest
                    // stack later sets the Y maximum.
                    yMaxAreaList[index] += nbEvent;
                    xValue = index + 1;
                }

                Series serie = null;
                // chart.Series was cleared at the start and is filled in the same order as the
                // series list, so an index in the list is also the index in chart.Series.
                if (!series.Contains(agentname))
                {
                    // Add new agent name
                    series.Add(agentname);
                    // Create serie
                    serie = new Series();
                    serie.ChartType = SeriesChartType.StackedColumn;
                    serie.Name = agentname;
                    serie.ChartArea = chart.ChartAreas[0].Name;
                    serie.IsVisibleInLegend = false;
                    // Save serie
                    chart.Series.Add(serie);
                }
                else
                {
                    // Get existing serie
                    serie = chart.Series[series.IndexOf(agentname)];
                }

                // Event chart
                DataPoint dp = new DataPoint(xValue, nbEvent);
                dp.Tag = agentname; // Add event name group to read it later
                dp.ToolTip = string.Format("{0} {1}", nbEvent, agentname);

                if (nbEvent > 0) // Avoid adding color if no points
                {
                    LegendItem item = GetElementFromLegends(agentname, chart.Legends[0].CustomItems);
                    if (item == null)
                    {
                        item = AddElementToLegend(agentname, chart.Legends[0].CustomItems);
                    }

                    dp.Color = item.Color;
                    serie.Color = item.Color;
                }

                dp.IsVisibleInLegend = false;
                // Kept in X then Y order, so the points of each series stay grouped by host
                // position.
                InsertPointInSeries(serie, dp);
            }

            // Calculate Y Max Value
            yMaxAreaList.Sort();
            if (yMaxAreaList.Count != 0)
            {
                // After sorting, the last entry is the tallest stack.
                chart.ChartAreas[0].AxisY.Maximum = yMaxAreaList[yMaxAreaList.Count - 1];
            }

            // Round Maximum value
            double max = chart.ChartAreas[0].AxisY.Maximum;
            // Rounds up in two passes: 37 becomes 40, then 40/5 = 8 is raised to 10, and 10*5
            // gives 50. A maximum from 1 to 10 becomes 10.
            if (max > 10)
            {
                max = max + (10 - (max % 10));
                max /= 5;
                max = max + (10 - (max % 10));
                max *= 5;
            }
            else if (max == 0)
            {
                // Remove events to avoid drawing on empty graph
                max = 10;
                // A maximum of 0 means every count was zero. The rows, series and labels are
                // removed, so the method returns false and PrepareChart shows the no-data image.
                ds.Tables[0].Clear();
                chart.Series.Clear();
                chart.ChartAreas[0].AxisX.CustomLabels.Clear();
            }
            else
            {
                max = 10;
            }

            chart.ChartAreas[0].AxisY.Maximum = max;
            xPointList.Sort();
            // Pads the X axis by half the gap between the first two host positions, as in the
            // last-events chart.
            if (xPointList.Count >= 2)
            {
                double add = (xPointList[1] - xPointList[0]) / 2;
                chart.ChartAreas[0].AxisX.Minimum = xPointList.First() - add;
                chart.ChartAreas[0].AxisX.Maximum = xPointList.Last() + add;
            }

            return (chart.Series.Count > 0);
        }

        /// <summary>
        /// Builds one side-by-side column series per event name, with one X position per date.
        /// Counts are first summed per date and event in nested dictionaries, and points are added
        /// only afterwards.
        /// </summary>
        private static bool GenerateLastDaysChart(Chart chart, DataSet ds)
        {
            chart.Series.Clear();
            chart.Legends[0].CustomItems.Clear();
            // Any zoom left from the last view is cleared before the axis limits are recomputed.
            chart.ChartAreas[0].AxisX.ScaleView.ZoomReset();

            // Prepare a few dictionaries to antialias between series and date
            Dictionary<DateTime, Dictionary<string, int>> dateWithEventDict = new Dictionary<DateTime, Dictionary<string, int>>();
            Dictionary<string, Series> eventWithSerie = new Dictionary<string, Series>();

            // Generate charts and legends in the same time
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Get Event information
                int nbEvent = Convert.ToInt32(row["nbEvent"].ToString());
                string eventNameGroup = row["eventName"].ToString();
                // The date text must be in "yyyy.MM.dd" form; ParseExact throws on anything else.
                DateTime shortDate = DateTime.ParseExact(row["shortDate"].ToString(), "yyyy.MM.dd", CultureInfo.InvariantCulture);

                if (!dateWithEventDict.ContainsKey(shortDate))
                {
                    // Add new Point
                    Dictionary<string, int> dictStoreEvent = new Dictionary<string, int>();
                    dictStoreEvent.Add(eventNameGroup, nbEvent);
                    dateWithEventDict.Add(shortDate, dictStoreEvent);
                }
                else if (!dateWithEventDict[shortDate].ContainsKey(eventNameGroup))
                {
                    // Add new Event
                    dateWithEventDict[shortDate].Add(eventNameGroup, nbEvent);
                }
                else
                {
                    // Modify event number
                    dateWithEventDict[shortDate][eventNameGroup] += nbEvent;
                }

                if (!eventWithSerie.ContainsKey(eventNameGroup))
                {
                    // Create it if not exist
                    Series serie = new Series();
                    serie.ChartType = SeriesChartType.Column;
                    serie.CustomProperties += "DrawSideBySide=True, EmptyPointValue=Zero"; // Clean column display
                    serie.Name = eventNameGroup;
                    serie.XValueType = ChartValueType.DateTime;
                    serie.ChartArea = chart.ChartAreas[0].Name;
                    eventWithSerie.Add(eventNameGroup, serie);
                    serie.IsVisibleInLegend = false; // Avoid messing the legend
                }
            }

            // The padding is half the gap between the first two dates as OLE dates, which count in
            // days: two days in a row give 0.5, so the axis starts half a day before the first
            // date and ends half a day after the last.
            if (dateWithEventDict.Count >= 2)
            {
                double xAdd = ((dateWithEventDict.Keys.ElementAt(1)).ToOADate() - (dateWithEventDict.Keys.ElementAt(0)).ToOADate()) / 2;
                chart.ChartAreas[0].AxisX.Minimum = dateWithEventDict.Keys.First().ToOADate() - xAdd;
                chart.ChartAreas[0].AxisX.Maximum = dateWithEventDict.Keys.Last().ToOADate() + xAdd;
            }

            // Add points in created graph
            foreach (DateTime date in dateWithEventDict.Keys)
            {
                // Add Events (Serie elements)
                foreach (string eventName in dateWithEventDict[date].Keys)
                {
                    DataPoint dp = new DataPoint();
                    double value = dateWithEventDict[date][eventName];
                    // Zero or negative totals get no point. The series' EmptyPointValue=Zero and
                    // DrawSideBySide properties keep the remaining columns aligned per date.
                    if (value > 0)
                    {
                        dp.SetValueXY(date, value); // X is DateTime
                        dp.Tag = eventName;
                        dp.ToolTip = string.Format("{0} {1} ({2})", value, eventName, date.ToShortDateString());
                        LegendItem item = GetElementFromLegends(eventName, chart.Legends[0].CustomItems);
                        if (item == null)
                        {
                            item = AddElementToLegend(eventName, chart.Legends[0].CustomItems);
                        }

                        dp.Color = item.Color;
                        eventWithSerie[eventName].Color = item.Color;
                        dp.IsVisibleInLegend = false;

                        // Sorted insertion keeps each series in date order even if the dictionary
                        // returns dates out of order.
                        InsertPointInSeries(eventWithSerie[eventName], dp);
                    }
                }
            }

            // Add all in Series, namely, in chart
            foreach (Series serie in eventWithSerie.Values)
            {
                // Series are attached only after all their points are added, including series that
                // ended up with no points.
                chart.Series.Add(serie);
            }

            // The zoom is reset again, now that the new series and axis limits are in place.
            chart.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            return (chart.Series.Count > 0);
        }

        /// <summary>
        /// Only empties the common legend's items; UpdateLegend fills it again, and GenerateChart
        /// returns true for this chart type without touching any data.
        /// </summary>
        private static bool InitializeCommonLegendChart(Chart chart)
        {
            chart.Legends[0].CustomItems.Clear();
            return true;
        }

        #endregion
    }
}
