/*
 * Builds a devices dashboard page of eighteen charts: nine "top" charts for real-time mode and
 * nine evolution charts for historical modes. They cover three measures (counts from the blk, data
 * and mount query variants) each grouped by device, user and host. SetChartsParams binds each
 * chart to its own ChartManager with a query string, descriptions and display options. The
 * UpdateTo* methods switch between the two sets of charts, BeforeExecuteQueries hides charts
 * grouped by a dimension that is already filtered, and SetTitles refreshes the titles. The data
 * charts and their evolution counterparts are relabelled at paint time so byte counts show as
 * B/KB/MB/GB text.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Dundas.Charting.WinControl;

using DalsaVio._Localization;

using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex.Reporting
{
    public partial class Report_Devices : DashBoardBody, IChartManager
    {
        /// <summary>
        /// Managers for the nine real-time charts. Each stays null until SetChartsParams runs, so
        /// SetTitles must not be called before it.
        /// </summary>
        private ChartManager chart1Manager = null;
        private ChartManager chart2Manager = null;
        private ChartManager chart3Manager = null;
        private ChartManager chart4Manager = null;
        private ChartManager chart5Manager = null;
        private ChartManager chart6Manager = null;
        private ChartManager chart7Manager = null;
        private ChartManager chart8Manager = null;
        private ChartManager chart9Manager = null;
        /// <summary>
        /// Managers for the nine evolution charts, which are built from pivoted data. These are
        /// also null until SetChartsParams assigns them.
        /// </summary>
        private ChartManager chart1evoManager = null;
        private ChartManager chart2evoManager = null;
        private ChartManager chart3evoManager = null;
        private ChartManager chart4evoManager = null;
        private ChartManager chart5evoManager = null;
        private ChartManager chart6evoManager = null;
        private ChartManager chart7evoManager = null;
        private ChartManager chart8evoManager = null;
        private ChartManager chart9evoManager = null;


        /// <summary>
        /// Real-time charts. Numbers 1 to 3 show the blk variant, 4 to 6 data volume and 7 to 9
        /// mount; within each group the order is device, user, host.
        /// </summary>
        private Chart chart1;
        private Chart chart2;
        private System.Windows.Forms.Splitter splitter2;
        private Chart chart3;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.Splitter splitter1;
        private Chart chart4;
        private System.Windows.Forms.Splitter splitter4;
        private Chart chart5;
        private System.Windows.Forms.Splitter splitter5;
        private System.Windows.Forms.Splitter splitter6;
        private Chart chart6;
        private Chart chart7;
        private System.Windows.Forms.Splitter splitter7;
        private Chart chart8;
        private System.Windows.Forms.Splitter splitter8;
        private Chart chart9;
        /// <summary>
        /// Evolution charts, numbered the same way as the real-time charts they replace when the
        /// page is not in real-time mode.
        /// </summary>
        private Chart chart7evo;
        private Chart chart8evo;
        private Chart chart9evo;
        private Chart chart3evo;
        private Chart chart2evo;
        private Chart chart1evo;
        private Chart chart4evo;
        private Chart chart6evo;
        private Chart chart5evo;

        /// <summary>
        /// Decides which of the two chart sets ShowCharts makes visible and which branch
        /// BeforeExecuteQueries and SetTitles take. It starts true, and the constructor sets it
        /// again through UpdateToRealTimeReport.
        /// </summary>
        private bool _isRealTime = true;

        /// <summary>
        /// Wires the paint, mouse and tooltip handlers once, then starts in real-time mode. Chart
        /// managers are not created here; SetChartsParams must be called separately before any
        /// titles are set.
        /// </summary>
        public Report_Devices()
        {
            InitializeComponent();

            // Shared fonts are applied only to the nine real-time charts. The evolution charts
            // keep the fonts from InitializeComponent.
            DashBoardBody.SetChartsFonts(new Chart[] { chart1, chart2, chart3, chart4, chart5, chart6, chart7, chart8, chart9 });

            // Only the evolution charts get the shared mouse-move and tooltip handlers from
            // ReportingConfiguration. The real-time charts get neither.
            chart1evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart2evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart3evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart4evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart5evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart6evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart7evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart8evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart9evo.MouseMove += ReportingConfiguration.ShowAllDataPoints;
            chart1evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart2evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart3evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart4evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart5evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart6evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart7evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart8evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;
            chart9evo.GetToolTipText += ReportingConfiguration.chart_GetToolTipText;

            // The three data-volume charts rewrite their point labels as byte sizes on every
            // paint.
            chart4.PrePaint += chart_PrePaint;
            chart5.PrePaint += chart_PrePaint;
            chart6.PrePaint += chart_PrePaint;

            // The evolution data charts reformat their Y-axis labels instead of point labels,
            // using the callback on their manager.
            chart4evo.PrePaint += chartevo_PrePaint;
            chart5evo.PrePaint += chartevo_PrePaint;
            chart6evo.PrePaint += chartevo_PrePaint;

            // Sets the initial mode so that only the real-time charts are visible when the page
            // first appears.
            UpdateToRealTimeReport();
        }

        /// <summary>
        /// Runs before a chart area of an evolution data chart is painted and turns numeric Y-axis
        /// labels into formatted sizes through the manager's FormatLabelCallBack. That callback is
        /// assigned only for chart4evo to chart6evo, the same three charts this handler is attached
        /// to.
        /// </summary>
        private void chartevo_PrePaint(object sender, ChartPaintEventArgs e)
        {
            // Does nothing unless the sender is a ChartArea and the chart's Tag holds a
            // ChartManager, because the formatter is reached only through that Tag.
            if ((!(sender is ChartArea)) || (e.Chart.Tag == null) || (!(e.Chart.Tag is ChartManager)))
                return;

            ChartArea area = (sender as ChartArea);
            ChartManager manager = (e.Chart.Tag as ChartManager);

            foreach (CustomLabel label in area.AxisY.CustomLabels)
            {
                if (label.Text == "0")
                    continue; //keep it
                // Each Y-axis custom label is read back as a whole number of bytes; a label that
                // holds anything else, such as one already formatted, is left as it is. "0" is
                // skipped above so the origin stays a bare zero instead of becoming a zero-bytes string.
                long lvalue;
                if (!long.TryParse(label.Text, out lvalue))
                    continue;
                // After a label is rewritten, for example 1048576 becoming the MB text for 1, it
                // no longer parses as a long. A later paint therefore leaves it alone instead of
                // formatting it twice.
                label.Text = manager.FormatLabelCallBack(lvalue);
            }
        }

        /// <summary>
        /// Puts a byte-size label on every point of the first series of charts 4 to 6 on each
        /// paint. Charts with no series are skipped.
        /// </summary>
        private void chart_PrePaint(object sender, ChartPaintEventArgs e)
        {
            if (e.Chart.Series.Count == 0)
                return;
            // Only Series[0] is relabelled; any other series keep their own labels.
            foreach (DataPoint p in e.Chart.Series[0].Points)
            {
                //shoud have only one value
                if (p.YValues.Length == 0)
                    continue;
                // The double Y value is cast to long, which drops any fractional part before
                // formatting. For example, 2048.7 becomes 2048, which is formatted as the KB text
                // for 2.
                p.Label = UpdateDataFormat((long)p.YValues[0]);
            }
        }

        /// <summary>
        /// Shows exactly one of the two chart sets based on _isRealTime and hides the other.
        /// BeforeExecuteQueries may later hide some charts in the visible set.
        /// </summary>
        private void ShowCharts()
        {
            chart1evo.Visible = chart2evo.Visible = chart3evo.Visible = chart4evo.Visible = chart5evo.Visible = chart6evo.Visible = chart7evo.Visible = chart8evo.Visible = chart9evo.Visible = !_isRealTime;
            chart1.Visible = chart2.Visible = chart3.Visible = chart4.Visible = chart5.Visible = chart6.Visible = chart7.Visible = chart8.Visible = chart9.Visible = _isRealTime;
            // The top-value option is enabled only in real-time mode, where the Titles[0] text
            // built in SetTitles includes TopValue.
            EnableTopValueInOptions = _isRealTime;
        }

        /// <summary>
        /// Creates all eighteen managers and sets their query text, description keys and legend and
        /// count messages. Every query names the same rp_devices procedure and differs only in its
        /// first argument. The @-prefixed tokens stay as literal text in the string handed to the
        /// manager.
        /// </summary>
        public void SetChartsParams()
        {
            // Real-time managers receive two column names: a grouping column (product name, user
            // or host name) and a value column, "nb" or "data".
            chart1Manager = new ChartManager(this, chart1, "__rep_top_trfile_blk_pdevice__", "ProductName", "nb");
            // String.Format fills in only constants. The single quotes around the host name and
            // device name tokens are written into the query text itself.
            chart1Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topblkdev", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart1Manager.ChartDesc = "__rep_total_trfile_blk__";

            chart2Manager = new ChartManager(this, chart2, "__rep_top_trfile_blk_puser__", "user", "nb");
            chart2Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topblkuser", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart2Manager.ChartDesc = "__rep_total_trfile_blk__";

            chart3Manager = new ChartManager(this, chart3, "__rep_top_trfile_blk_phost__", "hostname", "nb");
            chart3Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topblkhost", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart3Manager.ChartDesc = "__rep_total_trfile_blk__";

            // Evolution managers pass empty column names and set BuilChartFromPivot, so their
            // series come from pivoted query results rather than from a named column pair.
            chart1evoManager = new ChartManager(this, chart1evo, "__rep_evo_trfile_blk_pdevice__", "", "");
            chart1evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evoblkdev", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart1evoManager.ChartDesc = "__rep_total_trfile_blk__";
            // The blk and mount evolution managers get no FormatLabelCallBack, so
            // chartevo_PrePaint is never attached to their charts and their axis labels stay
            // numeric.
            chart1evoManager.BuilChartFromPivot = true;

            chart2evoManager = new ChartManager(this, chart2evo, "__rep_evo_trfile_blk_puser__", "", "");
            chart2evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evoblkuser", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart2evoManager.ChartDesc = "__rep_total_trfile_blk__";
            chart2evoManager.BuilChartFromPivot = true;

            chart3evoManager = new ChartManager(this, chart3evo, "__rep_evo_trfile_blk_phost__", "", "");
            chart3evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evoblkhost", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart3evoManager.ChartDesc = "__rep_total_trfile_blk__";
            chart3evoManager.BuilChartFromPivot = true;

            // Data charts use the "data" value column; chart_PrePaint later relabels their points
            // as byte sizes.
            chart4Manager = new ChartManager(this, chart4, "__rep_top_data_pdevice__", "productname", "data");
            chart4Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topdatadev", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart4Manager.ChartDesc = "__rep_total_data_copied__";

            chart5Manager = new ChartManager(this, chart5, "__rep_top_data_puser__", "user", "data");
            chart5Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topdatauser", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart5Manager.ChartDesc = "__rep_total_data_copied__";

            chart6Manager = new ChartManager(this, chart6, "__rep_top_data_phost__", "hostname", "data");
            chart6Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topdatahost", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart6Manager.ChartDesc = "__rep_total_data_copied__";

            chart4evoManager = new ChartManager(this, chart4evo, "__rep_evo_data_pdevice__", "", "");
            chart4evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evodatadev", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart4evoManager.ChartDesc = "__rep_total_data_copied__";
            chart4evoManager.BuilChartFromPivot = true;
            // Gives chartevo_PrePaint the formatter it reads through the chart's Tag. The same
            // assignment is repeated for chart5evo and chart6evo.
            chart4evoManager.FormatLabelCallBack = UpdateDataFormat;

            chart5evoManager = new ChartManager(this, chart5evo, "__rep_evo_data_puser__", "", "");
            chart5evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evodatauser", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart5evoManager.ChartDesc = "__rep_total_data_copied__";
            chart5evoManager.BuilChartFromPivot = true;
            chart5evoManager.FormatLabelCallBack = UpdateDataFormat;

            chart6evoManager = new ChartManager(this, chart6evo, "__rep_evo_data_phost__", "", "");
            chart6evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evodatahost", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart6evoManager.ChartDesc = "__rep_total_data_copied__";
            chart6evoManager.BuilChartFromPivot = true;
            chart6evoManager.FormatLabelCallBack = UpdateDataFormat;

            chart7Manager = new ChartManager(this, chart7, "__rep_top_mount_pdevice__", "productname", "nb");
            chart7Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topmountdev", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart7Manager.ChartDesc = "__rep_total_mount__";

            chart8Manager = new ChartManager(this, chart8, "__rep_top_mount_puser__", "user", "nb");
            chart8Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topmountuser", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart8Manager.ChartDesc = "__rep_total_mount__";

            chart9Manager = new ChartManager(this, chart9, "__rep_top_mount_phost__", "hostname", "nb");
            chart9Manager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "topmounthost", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart9Manager.ChartDesc = "__rep_total_mount__";

            chart7evoManager = new ChartManager(this, chart7evo, "__rep_evo_mount_pdevice__", "", "");
            chart7evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evomountdev", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart7evoManager.ChartDesc = "__rep_total_mount__";
            chart7evoManager.BuilChartFromPivot = true;

            chart8evoManager = new ChartManager(this, chart8evo, "__rep_evo_mount_puser__", "", "");
            chart8evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evomountuser", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart8evoManager.ChartDesc = "__rep_total_mount__";
            chart8evoManager.BuilChartFromPivot = true;

            chart9evoManager = new ChartManager(this, chart9evo, "__rep_evo_mount_phost__", "", "");
            chart9evoManager.Query = string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "evomounthost", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName");
            chart9evoManager.ChartDesc = "__rep_total_mount__";
            chart9evoManager.BuilChartFromPivot = true;
            // UpdateDateToLocalTime is set only on the host mount evolution manager; the other
            // eight evolution managers leave it at its default.
            chart9evoManager.UpdateDateToLocalTime = true;

            // Legend titles are shared by grouping: device charts 1, 4 and 7, user charts 2, 5 and
            // 8, and host charts 3, 6 and 9. The same pattern applies to the displayed-count
            // messages below.
            chart1evo.Legends[0].Title = chart4evo.Legends[0].Title = chart7evo.Legends[0].Title = Messages.GetString("__rep_devices_legend__", true);
            chart2evo.Legends[0].Title = chart5evo.Legends[0].Title = chart8evo.Legends[0].Title = Messages.GetString("__rep_users_legend__", true);
            chart3evo.Legends[0].Title = chart6evo.Legends[0].Title = chart9evo.Legends[0].Title = Messages.GetString("__rep_hosts_legend__", true);

            chart1evoManager.NbDisplayedMessage = chart4evoManager.NbDisplayedMessage = chart7evoManager.NbDisplayedMessage = Messages.GetString("__rep_nb_devices_displayed__", true);
            chart2evoManager.NbDisplayedMessage = chart5evoManager.NbDisplayedMessage = chart8evoManager.NbDisplayedMessage = Messages.GetString("__rep_nb_users_displayed__", true);
            chart3evoManager.NbDisplayedMessage = chart6evoManager.NbDisplayedMessage = chart9evoManager.NbDisplayedMessage = Messages.GetString("__rep_nb_host_displayed__", true);

        }

        /// <summary>
        /// Switches to the top charts. Later BeforeExecuteQueries and SetTitles calls then take
        /// their real-time branches.
        /// </summary>
        public void UpdateToRealTimeReport()
        {
            this._isRealTime = true;
            ShowCharts();
        }

        /// <summary>
        /// The four historical variants (24H, 1W, 2W, 1M) set the same state in this class. Any
        /// difference in time range must be handled outside it.
        /// </summary>
        public void UpdateToHisto24H()
        {
            this._isRealTime = false;
            ShowCharts();
        }

        public void UpdateToHisto1W()
        {
            this._isRealTime = false;
            ShowCharts();
        }

        public void UpdateToHisto2W()
        {
            this._isRealTime = false;
            ShowCharts();
        }

        public void UpdateToHisto1M()
        {
            this._isRealTime = false;
            ShowCharts();
        }

        public void BeforeExecuteQueries()
        {
            // Only the set that ShowCharts made visible is adjusted here.
            if (this._isRealTime)
            {
                chart1.Visible = (DeviceName == "@deviceName"); //functional choice not possible to select a device
                chart2.Visible = UserId == -1;
                chart3.Visible = HostName == "@hostName"; 

                chart4.Visible = (DeviceName == "@deviceName"); //functional choice not possible to select a device
                chart5.Visible = UserId == -1;
                chart6.Visible = HostName == "@hostName"; 

                chart7.Visible = (DeviceName == "@deviceName"); //functional choice not possible to select a device
                chart8.Visible = UserId == -1;
                chart9.Visible = HostName == "@hostName"; 
            }
            else
            {
                chart1evo.Visible = (DeviceName == "@deviceName"); //functional choice not possible to select a device
                chart2evo.Visible = UserId == -1;
                chart3evo.Visible = HostName == "@hostName"; 

                chart4evo.Visible = (DeviceName == "@deviceName"); //functional choice not possible to select a device
                chart5evo.Visible = UserId == -1;
                chart6evo.Visible = HostName == "@hostName"; 

                chart7evo.Visible = (DeviceName == "@deviceName"); //functional choice not possible to select a device
                chart8evo.Visible = UserId == -1;
                chart9evo.Visible = HostName == "@hostName"; 
            }
        }

        /// <summary>
        /// Intentionally left empty: this page has no step to run after all queries finish.
        /// </summary>
        public void AfterAllQueriesExecuted()
        {

        }

        /// <summary>
        /// Refreshes titles for the visible set only. It dereferences the managers, so
        /// SetChartsParams must have run first. Titles[1] of every chart is handed to its manager
        /// with a count query ("countblk", "countdata" or "countmount"). The data charts also pass
        /// UpdateDataFormatTitle so that total appears as a byte size.
        /// </summary>
        public void SetTitles()
        {
            if (_isRealTime)
            {
                // A null callback leaves the count title to the manager's own handling, without
                // byte formatting.
                chart1Manager.UpdateChartTitle(chart1Manager.TitlesStr[1], chart1.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countblk", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart2Manager.UpdateChartTitle(chart2Manager.TitlesStr[1], chart2.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countblk", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart3Manager.UpdateChartTitle(chart3Manager.TitlesStr[1], chart3.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countblk", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);

                // Data charts pass UpdateDataFormatTitle so the total copied appears as GB/MB/KB
                // text rather than a raw number.
                chart4Manager.UpdateChartTitle(chart4Manager.TitlesStr[1], chart4.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countdata", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), UpdateDataFormatTitle);
                chart5Manager.UpdateChartTitle(chart5Manager.TitlesStr[1], chart5.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countdata", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), UpdateDataFormatTitle);
                chart6Manager.UpdateChartTitle(chart6Manager.TitlesStr[1], chart6.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countdata", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), UpdateDataFormatTitle);

                chart7Manager.UpdateChartTitle(chart7Manager.TitlesStr[1], chart7.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countmount", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart8Manager.UpdateChartTitle(chart8Manager.TitlesStr[1], chart8.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countmount", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart9Manager.UpdateChartTitle(chart9Manager.TitlesStr[1], chart9.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countmount", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);

                // In real-time mode, Titles[0] is rebuilt from the manager's first title pattern
                // with TopValue as its only argument. For example, a pattern with {0} and TopValue
                // 10 gives the text with 10 inserted.
                chart1.Titles[0].Text = String.Format(chart1Manager.TitlesStr[0], TopValue.ToString());
                chart2.Titles[0].Text = String.Format(chart2Manager.TitlesStr[0], TopValue.ToString());
                chart3.Titles[0].Text = String.Format(chart3Manager.TitlesStr[0], TopValue.ToString());

                chart4.Titles[0].Text = String.Format(chart4Manager.TitlesStr[0], TopValue.ToString());
                chart5.Titles[0].Text = String.Format(chart5Manager.TitlesStr[0], TopValue.ToString());
                chart6.Titles[0].Text = String.Format(chart6Manager.TitlesStr[0], TopValue.ToString());

                chart7.Titles[0].Text = String.Format(chart7Manager.TitlesStr[0], TopValue.ToString());
                chart8.Titles[0].Text = String.Format(chart8Manager.TitlesStr[0], TopValue.ToString());
                chart9.Titles[0].Text = String.Format(chart9Manager.TitlesStr[0], TopValue.ToString());
            }
            else
            {
                // In historical mode only Titles[1] is refreshed; Titles[0] of the evolution
                // charts is not rewritten here.
                chart1evoManager.UpdateChartTitle(chart1evoManager.TitlesStr[1], chart1evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countblk", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart2evoManager.UpdateChartTitle(chart2evoManager.TitlesStr[1], chart2evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countblk", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart3evoManager.UpdateChartTitle(chart3evoManager.TitlesStr[1], chart3evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countblk", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);

                chart4evoManager.UpdateChartTitle(chart4evoManager.TitlesStr[1], chart4evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countdata", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), UpdateDataFormatTitle);
                chart5evoManager.UpdateChartTitle(chart5evoManager.TitlesStr[1], chart5evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countdata", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), UpdateDataFormatTitle);
                chart6evoManager.UpdateChartTitle(chart6evoManager.TitlesStr[1], chart6evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countdata", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), UpdateDataFormatTitle);

                chart7evoManager.UpdateChartTitle(chart7evoManager.TitlesStr[1], chart7evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countmount", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart8evoManager.UpdateChartTitle(chart8evoManager.TitlesStr[1], chart8evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countmount", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
                chart9evoManager.UpdateChartTitle(chart9evoManager.TitlesStr[1], chart9evo.Titles[1], string.Format("velrabex..rp_devices {0},{1},{2},'{3}',{4},{5},'{6}'", "countmount", "@startDate", "@endDate", "@hostName", "@userId", "@topValue", "@deviceName"), null);
            }
        }

        /// <summary>
        /// Matches UpdateDataFormatTitle so the method can re-post itself to the UI thread.
        /// </summary>
        private delegate void UpdateDataFormatTitleDelegate(string formatTitle, Title title, DataSet ds);
        /// <summary>
        /// Callback for the data charts' count title: reads the first cell of the result, formats
        /// it as a byte size and puts it into the title pattern.
        /// </summary>
        private void UpdateDataFormatTitle(string formatTitle, Title title, DataSet ds)
        {
            // When called from a non-UI thread, it queues the same call on the control's thread
            // and returns at once, so the title is changed later and only on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateDataFormatTitleDelegate(UpdateDataFormatTitle), new object[] { formatTitle, title, ds });
                return;
            }

            // Uses only row 0, column 0 of table 0. An empty result set counts as "0".
            string strvalue = ChartManager.DataSetHasData(ds) ? ds.Tables[0].Rows[0][0].ToString() : "0";
            long lvalue;
            // A non-numeric value such as a DBNull text, or a decimal like "12.5", fails the long
            // parse and becomes 0. The title then shows the zero-bytes text.
            if (!long.TryParse(strvalue, out lvalue))
                lvalue = 0;

            // For example, 3221225472 becomes the GB text for 3, and title.Text becomes
            // formatTitle with that text in {0}.
            string strdata = UpdateDataFormat(lvalue);

            title.Text = String.Format(formatTitle, strdata);
            title.Color = Color.Black; // force text color each time query is executed
        }


        /// <summary>
        /// Turns a byte count into text using the largest unit, with 1024 as the step: GB at
        /// 1073741824, MB at 1048576, KB at 1024, otherwise bytes. Zero and negative values both
        /// give "0" plus the bytes text.
        /// </summary>
        public static string UpdateDataFormat(long lvalue)
        {
            // The thresholds are int products, for example 1024*1024*1024 = 1073741824, which
            // still fits in an int before being compared with the long.
            if (lvalue >= (1024 * 1024 * 1024))
            {
                decimal number = decimal.Divide(lvalue, (1024 * 1024 * 1024));
                // "##.##" keeps at most two decimals and drops trailing zeros. For example,
                // 1610612736 / 1073741824 = 1.5 gives "1.5" and the GB text, while exactly
                // 1073741824 gives "1". The decimal separator follows the current culture.
                return String.Format("{0:##.##} {1}", number, Messages.GetString("__rep_gb__", true));
            }
            else if (lvalue >= (1024 * 1024))
            {
                decimal number = decimal.Divide(lvalue, (1024 * 1024));
                return String.Format("{0:##.##} {1}", number, Messages.GetString("__rep_mb__", true));
            }
            else if (lvalue >= 1024)
            {
                decimal number = decimal.Divide(lvalue, 1024);
                return String.Format("{0:##.##} {1}", number, Messages.GetString("__rep_kb__", true));
            }
            else if (lvalue > 0 & lvalue < 1024)
            {
                // Values from 1 to 1023 are shown as whole numbers. For example, 500 gives "500"
                // and the bytes text, since "##" still prints every integer digit.
                decimal number = lvalue;
                return String.Format("{0:##.##} {1}", number, Messages.GetString("__rep_bytes__", true));
            }
            else
            {
                // Reached for 0 and for any negative count. A plain "0" is returned here because
                // "##.##" would format zero as an empty string.
                return "0 " + Messages.GetString("__rep_bytes__", true);
            }
        }
    }
}
