/*
 * Holds static state and handlers shared by the reporting charts, and defines worker classes that
 * run SQL away from the UI thread. The shared state is the database client, a captured
 * synchronization context, a cancel flag and the series currently highlighted. The mouse handlers
 * highlight either a whole series or a single point together with its legend entry.
 * AddItemsLoLegendData builds the legend entries that the point-highlight handler later finds
 * through their Tag. The workers send results either back through a ref DataSet or through a
 * callback, and the title worker also checks the shared cancel flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.Interfaces;
using WinInterfaces = DalsaVio.VelraBex._Interfaces;
using DalsaVio.VelraBex.Types.CommonConfiguration;

using Dundas.Charting.WinControl;

using System.Text;
using DalsaVio.VelraBex.Reporting.Properties;
using System.Xml.XPath;
namespace DalsaVio.VelraBex.Reporting
{
   /// <summary>
   /// All members are static, so every chart in the process shares this state, including the
   /// highlighted series.
   /// </summary>
   public static class ReportingConfiguration
    {
        private delegate void AddItemsLoLegendDataDelegate(Chart chart, Series serie, Legend legend, DataSet ds);
        public delegate void SetChartVisibilityDelegate(Chart chart, bool visible);

        private static bool _fromWindowsService;
        private static int _threadId;
        /// <summary>
        /// Read by ThreadFillDynamicTitles after its query returns; when set, the title callbacks
        /// are skipped.
        /// </summary>
        private static bool _cancelChartGeneration;
        /// <summary>
        /// Every worker below runs its SQL through this client, so it must be assigned before any
        /// worker runs.
        /// </summary>
        private static IDatabaseClient _reportingConnection;
        private static SynchronizationContext _syncContext;
        /// <summary>
        /// The series most recently highlighted by ShowAllDataPoints, on any chart. It is set back
        /// to null when the mouse leaves every point and legend item.
        /// </summary>
        private static Series _lastSerie;

        public static bool FromWindowsService
        {
            get { return _fromWindowsService; }
            set { _fromWindowsService = value; }
        }
        
        public static int ThreadId
        {
            get { return _threadId; }
            set { _threadId = value; }
        }

        public static bool CancelChartGeneration
        {
            get { return _cancelChartGeneration; }
            set { ReportingConfiguration._cancelChartGeneration = value; }
        }

        public static IDatabaseClient ReportingConnection
        {
            get { return _reportingConnection; }
            set { _reportingConnection = value; }
        }

        public static SynchronizationContext SyncContext
        {
            get
            {
                // Captured from whichever thread first reads this while it is null. A thread with
                // no context leaves it null, so a later read tries again.
                if (_syncContext == null)
                {
                    _syncContext = SynchronizationContext.Current;
                }

                return _syncContext;
            }
            set { _syncContext = value; }
        }

        public static string DatabaseInstanceString
        {
            get
            {
                string instance = Messages.GetString("__rep_database_instance", true);

                // With no connection or no database name, the localized template is filled with
                // "-". Otherwise the raw database name is returned and the template is not used.
                if (_reportingConnection == null || string.IsNullOrEmpty(Core.Instance.Configuration.Db))
                {
                    instance = string.Format(instance, "-");
                }
                else
                {
                    instance = Core.Instance.Configuration.Db;
                }

                return instance;
            }
        }

        public static List<Color> ColorList
        {
            get
            {
                // A new five-color list is built on every read, so callers may change it freely.
                return new List<Color>()
                {
                    Color.CornflowerBlue,
                    Color.PeachPuff,
                    Color.OliveDrab,
                    Color.Tomato,
                    Color.Plum
                };
            }
        }

        /// <summary>
        /// Mouse handler that highlights the series under the cursor. It acts only on charts whose
        /// Tag is a ChartManager. Series whose BorderWidth is 0 can never be highlighted.
        /// </summary>
        public static void ShowAllDataPoints(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                Chart sourceChart = sender as Chart;
                if (sourceChart == null || sourceChart.Tag == null || !(sourceChart.Tag is ChartManager))
                {
                    return;
                }

                ChartManager manager = sourceChart.Tag as ChartManager;

                // obtient les éléments de diagramme sous la souris de la position de souris Point2
                HitTestResult hitTestResult = sourceChart.HitTest(e.X, e.Y);
                // The hand cursor appears over legend items, and over data points that belong to a
                // series with a visible border.
                if (hitTestResult.ChartElementType == ChartElementType.LegendItem || (hitTestResult.ChartElementType == ChartElementType.DataPoint && hitTestResult.Series.BorderWidth > 0))
                {
                    sourceChart.Cursor = Cursors.Hand;
                }
                else
                {
                    sourceChart.Cursor = Cursors.Default;
                }

                // When nothing relevant is under the mouse and nothing is highlighted, there is
                // nothing to undo, so the handler returns.
                if (hitTestResult.ChartElementType != ChartElementType.DataPoint && hitTestResult.ChartElementType != ChartElementType.LegendItem && _lastSerie == null)
                {
                    return;
                }

                if (hitTestResult.ChartElementType == ChartElementType.LegendItem || hitTestResult.ChartElementType == ChartElementType.DataPoint)
                {
                    // A series with no border is shown but cannot be highlighted, so hovering it
                    // leaves the current highlight in place.
                    if (hitTestResult.Series.BorderWidth == 0)
                    {
                        return;
                    }
                }

                if (hitTestResult.ChartElementType == ChartElementType.DataPoint || hitTestResult.ChartElementType == ChartElementType.LegendItem)
                {
                    if (_lastSerie != null)
                    {
                        if (_lastSerie == hitTestResult.Series)
                        {
                            // Alors c'est le même, on ne recalcul rien
                            return;
                        }

                        // Moving from series A to series B first puts A back in its plain state:
                        // border 1, no markers, blank labels and marker size 3.
                        if (_lastSerie.BorderWidth > 0)
                        {
                            _lastSerie.ShowLabelAsValue = false;
                            _lastSerie.BorderWidth = 1;
                            _lastSerie.MarkerStyle = MarkerStyle.None;
                            _lastSerie.MarkerColor = Color.White;

                            foreach (DataPoint seriePoint in _lastSerie.Points)
                            {
                                seriePoint.Label = " ";
                                seriePoint.MarkerSize = 3;
                            }
                        }
                    }

                    // Highlighted state: border 2, circle markers of size 6, and labels produced
                    // by the manager's formatter from each point's first Y value cast to long. If
                    // there is no formatter, labels are left empty.
                    hitTestResult.Series.ShowLabelAsValue = true;
                    hitTestResult.Series.BorderWidth = 2;

                    foreach (DataPoint dp in hitTestResult.Series.Points)
                    {
                        dp.MarkerSize = 6;
                        dp.Label = string.Empty;
                        if (manager.FormatLabelCallBack != null)
                        {
                            dp.Label = manager.FormatLabelCallBack((long)dp.YValues[0]);
                        }
                    }
 
                    hitTestResult.Series.MarkerStyle = MarkerStyle.Circle;
                    hitTestResult.Series.MarkerColor = Color.White;

                    // Remembering this series lets the next move restore it, or return early when
                    // the mouse is still over the same series.
                    _lastSerie = hitTestResult.Series;

                    sourceChart.Invalidate();
                }
                else if (_lastSerie != null && _lastSerie.BorderWidth > 0)
                {
                    _lastSerie.ShowLabelAsValue = false;
                    _lastSerie.BorderWidth = 1;
                    _lastSerie.MarkerStyle = MarkerStyle.None;
                    _lastSerie.MarkerColor = Color.White;

                    foreach (DataPoint serieDp in _lastSerie.Points)
                    {
                        serieDp.Label = " ";
                        serieDp.MarkerSize = 3;
                    }

                    _lastSerie = null;

                    sourceChart.Invalidate();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.WinLogMode, false);
            }
        }

        /// <summary>
        /// Mouse handler that highlights one slice or point of the first series, plus its entry in
        /// the second legend. Every move first resets all points and all custom legend items, then
        /// highlights at most one of each.
        /// </summary>
        public static void HashDataPointAndLegendItemOnMouseMove(Object sender, MouseEventArgs e)
        {
            Chart chart = sender as Chart;
            if (chart == null) { return; }

            // obtient les éléments de diagramme sous la souris de la position de souris Point2
            HitTestResult hitTestResult = chart.HitTest(e.X, e.Y);

            foreach (DataPoint serieDp in chart.Series[0].Points)
            {
                serieDp.BackGradientEndColor = Color.Black;
                serieDp.BackHatchStyle = ChartHatchStyle.None;
                serieDp.BorderWidth = 1;
                serieDp.Font = Fonts.Reporting.Series;
            }

            // The second legend is the one filled by AddItemsLoLegendData; its custom items are
            // reset only when exactly two legends exist.
            if (chart.Legends.Count == 2)
            {
                foreach (LegendItem item in chart.Legends[1].CustomItems)
                {
                    item.BackGradientEndColor = Color.Black;
                    item.BackHatchStyle = ChartHatchStyle.None;
                    item.BorderWidth = 1;
                }
            }

            if (hitTestResult.ChartElementType == ChartElementType.DataPoint || hitTestResult.ChartElementType == ChartElementType.LegendItem)
            {
                chart.Cursor = Cursors.Hand;

                DataPoint dp = null;
                // The hit-test point index is used when it is in range. Otherwise, for a legend
                // item, the point is taken from the item's Tag, which AddItemsLoLegendData set.
                if (hitTestResult.PointIndex != -1 && hitTestResult.PointIndex < chart.Series[0].Points.Count)
                {
                    dp = chart.Series[0].Points[hitTestResult.PointIndex];
                }
                else if (hitTestResult.ChartElementType == ChartElementType.LegendItem)
                {
                    dp = (hitTestResult.Object as LegendItem).Tag as DataPoint;
                }

                // If no point can be resolved, the hand cursor is cancelled and nothing is
                // highlighted.
                if (dp == null)
                {
                    chart.Cursor = Cursors.Default;
                    return;
                }

                dp.BackGradientEndColor = Color.White;
                dp.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                dp.BorderWidth = 2;
                dp.Font = Fonts.Reporting.HighlightedSeries;

                if (hitTestResult.ChartElementType == ChartElementType.LegendItem && (hitTestResult.Object as LegendItem).Tag is DataPoint)
                {
                    LegendItem item = hitTestResult.Object as LegendItem;
                    item.BackGradientEndColor = Color.White;
                    item.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                    item.BorderWidth = 2;
                }

                // This pairs point i with legend item i, because AddItemsLoLegendData adds one
                // item per point in the same order.
                if (hitTestResult.PointIndex != -1 && chart.Legends.Count == 2 && chart.Legends[1].Enabled && hitTestResult.PointIndex < chart.Legends[1].CustomItems.Count)
                {
                    chart.Legends[1].CustomItems[hitTestResult.PointIndex].BackGradientEndColor = Color.White;
                    chart.Legends[1].CustomItems[hitTestResult.PointIndex].BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                    chart.Legends[1].CustomItems[hitTestResult.PointIndex].BorderWidth = 2;

                    return;
                }
            }
            else
            {
                chart.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Shortens a label to fit the chart, with a limit of 50 characters under the Windows
        /// service and 25 otherwise. Trailing whitespace is always trimmed, and a null input throws
        /// at TrimEnd.
        /// </summary>
        public static string Truncate(string s)
        {
            int max = FromWindowsService ? 50 : 25;

            string delimitor = "...";
            s = s.TrimEnd();
            StringBuilder sb = new StringBuilder(s);
            if (!string.IsNullOrEmpty(s) && s.Length > max)
            {
                // With max 25: lenPart1 = 11 and len = 10, so the first 10 characters, "..." and
                // the last 10 characters make a 23-character result. With max 50, each part is 23
                // characters and the result is 49.
                int lenPart1 = max / 2 - 1;
                int start = 0;
                int len = lenPart1 - 1;

                string p1 = s.Substring(start, len);

                start = s.Length - len;
                len = s.Length - start;

                string p2 = s.Substring(start, len);

                sb = new StringBuilder(p1);
                sb.Append(delimitor);
                sb.Append(p2);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only legend items receive a tooltip, and it is the ToolTip of the series under the
        /// mouse.
        /// </summary>
        public static void chart_GetToolTipText(object sender, Dundas.Charting.WinControl.ToolTipEventArgs e)
        {
            // vérifie le type d'élément de diagramme pour la position de souris actuelle
            if (e.HitTestResult.ChartElementType == ChartElementType.LegendItem)
            {
                object yval0 = e.HitTestResult.Object;

                // prend le type de source de données et le décrit
                e.Text = e.HitTestResult.Series.ToolTip;
            }
        }

        /// <summary>
        /// Rebuilds the second legend with one custom item per point of the series. Each item is
        /// named after the point's Y value, colored like the point, and keeps the point in its Tag.
        /// Data sets with no data leave the legend untouched.
        /// </summary>
        public static void AddItemsLoLegendData(Chart chart, Series serie, Legend legend, DataSet ds)
        {
            if (chart.InvokeRequired)
            {
                // A call from a worker thread is queued to the chart's UI thread with BeginInvoke
                // and returns at once, before the legend is built.
                chart.BeginInvoke(new AddItemsLoLegendDataDelegate(AddItemsLoLegendData), chart, serie, legend, ds);
                return;
            }

            if (!ChartManager.DataSetHasData(ds))
            {
                return;
            }

            // Slice labels are turned off because the values are shown in this legend instead.
            serie["PieLabelStyle"] = "Disabled";

            legend.CustomItems.Clear();

            legend.Enabled = true;
            legend.Title = Messages.GetString("values", true);
            legend.TitleFont = new Font("Trebuchet MS", 8, FontStyle.Bold | FontStyle.Underline);
            legend.Font = new Font("Trebuchet MS", 8, FontStyle.Regular);

            foreach (DataPoint dp in serie.Points)
            {
                LegendItem item = new LegendItem();

                item.Name = dp.YValues[0].ToString();

                item.Color = dp.Color;
                item.Tag = dp;
                item.ToolTip = dp.AxisLabel;

                legend.CustomItems.Add(item);
            }

            // Keeps the legend colors matched to the point colors each time the chart paints.
            chart.PostPaint += new Dundas.Charting.WinControl.PaintEventHandler(chart_PostPaint);
        }

        private static void chart_PostPaint(object sender, ChartPaintEventArgs e)
        {
            // PostPaint fires for several chart elements. Colors are copied only when a series is
            // painted and its point count equals the number of legend items, matched index to
            // index.
            if (sender is Series && (sender as Series).Points.Count == e.Chart.Legends[1].CustomItems.Count)
            {
                for (int i = 0; i < (sender as Series).Points.Count; i++)
                {
                    e.Chart.Legends[1].CustomItems[i].Color = (sender as Series).Points[i].Color;
                }
            }
        }

        /// <summary>
        /// Changes visibility only on the chart's UI thread. Called from any other thread, it does
        /// nothing.
        /// </summary>
        public static void SetChartVisibility(Chart chart, bool visible)
        {
            if (!chart.InvokeRequired)
            {
                chart.Visible = visible;
            }
        }
    }
    internal class ThreadExecuteQuery : ThreadMonitor2
    {
        private delegate void SetPicVisDelegate(bool val);

        private delegate void ExecuteQueryDelegate();
        
        private string _query;

        private Chart _chart;

        private LoadingControl _loadingCtrl;

        public ThreadExecuteQuery(string query, Chart chart, LoadingControl loadingCtrl)
        {
            _query = query;
            _chart = chart;
            _loadingCtrl = loadingCtrl;
        }

        /// <summary>
        /// Fills the caller's DataSet through the shared connection. Failure is reported by setting
        /// ds to null, not by throwing.
        /// </summary>
        public void ExecuteQuery(ref DataSet ds)
        {
            try
            {
                string errorStr = string.Empty;

                // A null DataSet or a failed select both lead to the throw below. A select error
                // message is also logged as a fatal user message first.
                if (ds == null || !ReportingConfiguration.ReportingConnection.ExecuteSelect(ds, _query, ref errorStr))
                {
                    if (!string.IsNullOrEmpty(errorStr))
                    {
                        Logger.Instance.LogUserMessage(errorStr, eMessageSeverity.FatalError);
                    }

                    // Throwing sends every failure to the catch, which logs it and nulls ds, so
                    // callers only need to test ds for null.
                    throw new Exception(errorStr);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);

                ds = null;
            }
        }

        /// <summary>
        /// Swaps the chart for its loading control: while loading, the first chart area is hidden
        /// and the gradient is turned off. The call is marshalled to the UI thread with a blocking
        /// Invoke.
        /// </summary>
        private void ShowLoadingPanel(bool value)
        {
            try
            {
                if (_chart.InvokeRequired)
                {
                    _chart.Invoke(new SetPicVisDelegate(ShowLoadingPanel), value);
                    return;
                }

                // With no chart area or no loading control there is nothing to swap, so the call
                // is ignored.
                if (_chart.ChartAreas.Count == 0 || _loadingCtrl == null)
                {
                    return;
                }

                _chart.ChartAreas[0].Visible = !value;
                _loadingCtrl.Visible = value;
                _chart.BackGradientType = value ? GradientType.None : GradientType.TopBottom;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);
            }
        }
    }
    internal class ThreadExecuteFillingComboBoxProc : ThreadMonitor2
    {
        private ComboBox _comboBox;
        private string _procStock;
        private UpdateComboCallBack _updateComboBox;

        private System.Data.SqlClient.SqlParameter[] _sqlParameters;

        private PictureBox _picBox;

        public PictureBox PicBox
        {
            get { return _picBox; }
            set { _picBox = value; }
        }

        public ThreadExecuteFillingComboBoxProc(string procStock, ComboBox comboBox, UpdateComboCallBack updateComboBox, params System.Data.SqlClient.SqlParameter[] sqlParameters)
        {
            _procStock = procStock;
            _comboBox = comboBox;
            _updateComboBox = updateComboBox;
            _sqlParameters = sqlParameters;
        }

        /// <summary>
        /// Its signature matches a thread-pool WaitCallback, and the state argument is ignored.
        /// Runs the stored procedure with the parameters given at construction.
        /// </summary>
        public void ExecuteQuery(System.Object state)
        {
            try
            {
                DataSet ds = new DataSet();
                ReportingConfiguration.ReportingConnection.ExecuteStoredProcedure(ds, _procStock, _sqlParameters);

                if(_updateComboBox != null)
                {
                    // The callback runs on the same thread as this method, so any UI update of the
                    // combo box must be marshalled by the callback itself.
                    _updateComboBox(ds, _comboBox);
                }
            }
            catch(ThreadAbortException)
            {

            }
            catch(Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);
            }
        }
    }
    internal class ThreadFillDynamicTitles : ThreadMonitor2
    {
        private string _formatTitle;
        private Title _chartTile;
        private string _query;
        /// <summary>
        /// Used only when UpdateTitleCallback has not been set.
        /// </summary>
        private UpdateTitleCallBack _refreshTitleCallBack;
        private UpdateTitleCallBack _updateTitleCallback;

        private Chart _chart;

        internal UpdateTitleCallBack UpdateTitleCallback
        {
            get { return _updateTitleCallback; }
            set { _updateTitleCallback = value; }
        }

        private delegate void ChartDelegate(System.Object state);

        public ThreadFillDynamicTitles(Chart chart, string query, string formatTitle, Title chartTitle, UpdateTitleCallBack refreshTitleCallBack)
        {
            _chart = chart;
            _formatTitle = formatTitle;
            _chartTile = chartTitle;
            _query = query;
            _refreshTitleCallBack = refreshTitleCallBack;
        }

        /// <summary>
        /// Runs the title query, then passes the format string, the title and the results to one
        /// callback. The callback is skipped when CancelChartGeneration has been set in the
        /// meantime.
        /// </summary>
        public void ExecuteQueryTitle()
        {
            try
            {
                // The DataSet is disposed when this block ends, so callbacks must finish with it
                // before returning.
                using (DataSet ds = new DataSet())
                {
                    ReportingConfiguration.ReportingConnection.ExecuteSelect(ds, _query);

                    if (!ReportingConfiguration.CancelChartGeneration)
                    {
                        // UpdateTitleCallback, when set, takes priority over the callback given to
                        // the constructor.
                        if (_updateTitleCallback != null)
                        {
                            _updateTitleCallback(_formatTitle, _chartTile, ds);
                        }
                        else if (_refreshTitleCallBack != null)
                        {
                            _refreshTitleCallBack(_formatTitle, _chartTile, ds);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.WinLogMode, false);
            }
        }
    }
}
