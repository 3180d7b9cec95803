/*
 * Turns one chart into a shared legend for several registered charts; its plot area is hidden so
 * only the legend and title show. AddLegendItem merges entries by name, and each entry records the
 * charts that own it and the data points it stands for. RemoveLegendItemFrom uses those owner
 * lists to drop entries that no other chart still uses. During a global refresh the items are
 * sorted once, when every registered chart has reported that it finished; otherwise they are
 * sorted on each report. On mouse move it removes the previous hatching, then hatches the hovered
 * points and the legend entries that match them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Controls.Base_Components;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Grids;
using DalsaVio.VelraBex.Reporting;
using Dundas.Charting.WinControl;
using DalsaVio.VelraBex._Controls.Chart_Components;
using System.Collections;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Dashboards
{
    public class CommonLegend : DashBoardBody, IChartManager
    {
        #region Fields & Properties

        Chart _legendChart;
        /// <summary>
        /// The entries are the custom items of the first legend, which is "Default" because
        /// InitializeComponent adds it first.
        /// </summary>
        LegendItemsCollection LegendItems {
            get {
                return _legendChart.Legends[0].CustomItems;
            }
        }

        /// <summary>
        /// Maps each entry name to its one legend item, which stops duplicates and lets a hovered
        /// point find its entry through LegendText.
        /// </summary>
        private Dictionary<string, LegendItem> _actions = new Dictionary<string, LegendItem>();
        /// <summary>
        /// Maps each entry name to the charts that contributed it; RemoveLegendItemFrom uses this
        /// to decide whether an entry survives.
        /// </summary>
        private Dictionary<string, List <Chart>> _chartActions = new Dictionary <string, List<Chart>>();
        /// <summary>
        /// Records what the last mouse move hatched, so the next move can restore exactly those
        /// objects.
        /// </summary>
        private List<LegendItem> _hatchedLegendItems = new List<LegendItem>();
        private List<DataPoint> _hatchedPoints = new List<DataPoint>();
        private List<Chart> _charts = new List<Chart>();
        /// <summary>
        /// Counts global-refresh completions against _charts.Count; ClearLegend resets it, but the
        /// list of registered charts is not cleared.
        /// </summary>
        private int _filledChartsCount =0;

        private bool _createFooterPanel = true;

        private ExtXPChartManager _extXPChartManager;

        private System.ComponentModel.IContainer components = null;
        private Chart _chartCommonLegend;
        #endregion

        #region Constructors
        public CommonLegend(bool createFooterPanel)
        {
            this.InitializeComponent();

            this._legendChart = this._chartCommonLegend;

            // Hiding the only chart area leaves only the legends and title on screen.
            this._legendChart.ChartAreas[0].Visible = false;

            this._legendChart.MouseMove += HatchDataPointAndLegendItemOnMouseMove;

            this._createFooterPanel = createFooterPanel;
        }
        #endregion

        #region Methods
        #region IChartManager Implementation
        /// <summary>
        /// Clears entries and hover state; charts registered through RegisterChart stay registered.
        /// </summary>
        public void ClearLegend()
        {
            _filledChartsCount = 0;

            _chartActions.Clear();
            _hatchedLegendItems.Clear();
            _hatchedPoints.Clear();

            LegendItems.Clear();
            _actions.Clear();
        }

        public void RegisterChart(Chart chart)
        {
            _charts.Add(chart);
        }

        /// <summary>
        /// With three registered charts, a global refresh sorts only on the third call; if the
        /// count goes past _charts.Count, it never matches again until ClearLegend runs.
        /// </summary>
        public void NotifyEndFillDashboard(bool isGlobalRefresh)
        {
            if (isGlobalRefresh)
            {
                ++_filledChartsCount;

                if (_filledChartsCount == _charts.Count)
                {
                    this.SortLegendItems();
                }
            }
            else
            {
                this.SortLegendItems();
            }
        }

        public void SetChartsParams()
        {
            // Wraps the legend chart in an ExtXPChartManager titled with the localized legend
            // string; the footer panel is added only if the constructor asked for it.
            _extXPChartManager = new ExtXPChartManager(_legendChart, Messages.GetString("__rp_legend__"));

            if (this._createFooterPanel)
            {
                _extXPChartManager.CreateFooterPanel();
            }
        }

        /// <summary>
        /// Rebuilds the legend without the given chart's contribution. If entry "A" is owned by
        /// [c1, c2], removing c1 keeps "A" with owners [c2]; if it is owned only by [c1], "A"
        /// leaves the legend and _actions, and its owner list is left empty. Entries whose name has
        /// no owner list are not kept.
        /// </summary>
        public void RemoveLegendItemFrom(Chart chart)
        {
            List <LegendItem> legendItemToKeep = new List<LegendItem>();

            foreach (LegendItem item in LegendItems)
            {
                string name = item.Name;

                if (this._chartActions.ContainsKey(name))
                {
                    List<Chart> charts = this._chartActions[name];

                    if (!charts.Contains(chart))
                    {
                        legendItemToKeep.Add(item);
                        continue;
                    }

                    if (charts.Count > 1)
                    {
                        legendItemToKeep.Add(item);
                    }
                    else
                    {
                        this._actions.Remove(name);
                    }
                    
                    this._chartActions[name].Remove(chart);
                }
            }

            // The collection is cleared and refilled from the kept list, so the surviving entries
            // keep their order.
            LegendItems.Clear();

            foreach (LegendItem item in legendItemToKeep)
            {
                LegendItems.Add(item);
            }
        }

        public void AddLegendItem(Chart ownerChart, string action, string name, Color color, DataPoint dataPoint)
        {
            // An empty count means no count cell is added.
            this.AddLegendItem(ownerChart, string.Empty, action, name, color, dataPoint);
        }

        /// <summary>
        /// The name is the merge key: color, count and action are used only when the entry is first
        /// created, and later calls with that name only add the owner chart and the data point. The
        /// lock on _actions serializes concurrent calls to this method.
        /// </summary>
        public void AddLegendItem(Chart ownerChart, string count, string action, string name, Color color, DataPoint dataPoint)
        {
            lock (this._actions)
            {
                #region Update Chart Actions
                if (this._chartActions.ContainsKey(name))
                {
                    if (!this._chartActions[name].Contains(ownerChart))
                    {
                        this._chartActions[name].Add(ownerChart);
                    }
                }
                else
                {
                    List <Chart> owners= new List<Chart>();
                    owners.Add(ownerChart);
                    this._chartActions.Add(name, owners);
                }
                #endregion

                #region Update LegendItem
                LegendItem item = null;
                bool newItem = !this._actions.ContainsKey(name);
                
                if (!newItem)
                {
                    item = this._actions[name];
                }
                else
                {
                    item = new LegendItem();
                    item.Style = LegendImageStyle.Rectangle;
                    item.Color = color;
                    item.Name = name;

                    // count cell
                    if (!string.IsNullOrEmpty(count))
                    {
                        // The optional count cell goes before the symbol and label, aligned right.
                        LegendCell cellCount = new LegendCell();
                        cellCount.Alignment = ContentAlignment.MiddleRight;
                        cellCount.CellType = LegendCellType.Text;
                        cellCount.Text = count;
                        cellCount.Margins = new Margins(0, 20, 0, 0);

                        item.Cells.Add(cellCount);
                    }

                    // symbol cell
                    LegendCell cellImage = new LegendCell();
                    cellImage.CellType = LegendCellType.SeriesSymbol;
                    cellImage.SeriesSymbolSize = new Size(200, 80);
                    cellImage. Margins = new Margins(0, 10, 0, 20);

                    // label cell
                    LegendCell cellLabel = new LegendCell();
                    cellLabel.Alignment = ContentAlignment.MiddleLeft;
                    cellLabel.CellType = LegendCellType.Text;
                    cellLabel.Text = action;
                    cellLabel.Margins = new Margins(0, 20, 0, 0);

                    // add items
                    item.Cells.Add(cellImage);
                    item.Cells.Add(cellLabel);

                    // init tag
                    item.Tag = new List<DataPoint>();
                }

				List<DataPoint> points = item.Tag as List<DataPoint>;
                // A null dataPoint still records the owner chart but adds no point.
                if (dataPoint != null)
                {
                    points.Add(dataPoint);
                }

				item.Tag = points;

                #endregion

                #region Add legendItem in ctrl
                // Only a new entry is added to the map and the legend, so each name appears once.
                if (newItem)
                {
                    this._actions.Add(name, item);
                    this.LegendItems.Add(item);
                }
                #endregion
            }
        }

        /// <summary>
        /// Copies the entries out, sorts them with LegendItemEventComparer and writes them back.
        /// List.Sort is not stable, so entries with equal keys may change order.
        /// </summary>
        private void SortLegendItems()
        {
            List<LegendItem> items = new List<LegendItem>();

            foreach (LegendItem item in LegendItems)
            {
                items.Add(item);
            }

            items.Sort(new LegendItemEventComparer());

            LegendItems.Clear();

            foreach (LegendItem item in items)
            {
                LegendItems.Add(item);
            }
        }

        #region Event Delegates
        /// <summary>
        /// The hatching from the last move is always removed first, so at most one hover target is
        /// hatched at a time. Within this class the handler is attached only to the legend chart.
        /// </summary>
        public void HatchDataPointAndLegendItemOnMouseMove(object sender, MouseEventArgs e)
        {
            Chart ctrl = sender as Chart;
            if (ctrl == null)
            {
                return;
            }

            HitTestResult result = ctrl.HitTest(e.X, e.Y);

            #region revert hatch
            // Restores each point to no hatch, border width 1 and a plain bold font.
            foreach (DataPoint point in this._hatchedPoints)
            {
                point.BackGradientEndColor = Color.Black;
                point.BackHatchStyle = ChartHatchStyle.None;
                point.BorderWidth = 1;
                point.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold);
            }

            this._hatchedPoints.Clear();

            foreach (LegendItem item in this._hatchedLegendItems)
            {
                item.BackGradientEndColor = Color.Black;
                item.BackHatchStyle = ChartHatchStyle.None;
                item.BorderWidth = 1;
            }

            this._hatchedLegendItems.Clear();
            #endregion

            if (result.ChartElementType == ChartElementType.DataPoint ||
                result.ChartElementType == ChartElementType.LegendItem)
            {
                ctrl.Cursor = Cursors.Hand;

                #region get dataPoints
                List<DataPoint> points = new List<DataPoint>();

                //hover a point in the graph
                if (result.PointIndex != -1 && result.PointIndex < result.Series.Points.Count)
                {
                    points.Add(result.Series.Points[result.PointIndex]);
                }
                // hover a legendItem
                else if (result.ChartElementType == ChartElementType.LegendItem)
                {
                    // Uses the entry's own Tag list, so the hatched points are the same DataPoint
                    // objects the charts draw.
                    points = (result.Object as LegendItem).Tag as List<DataPoint>;
                }

                // An entry with no stored points, or a null Tag, shows no hand cursor and hatches
                // nothing.
                if (points == null || points.Count <= 0)
                {
                    ctrl.Cursor = Cursors.Default;
                    return;
                }

                // when hovering a datapoint on the graph, verifiy if it's part of an event
                if (result.ChartElementType == ChartElementType.DataPoint && points[0].LegendText == null)
                {
                    ctrl.Cursor = Cursors.Default;
                    return;
                }
                #endregion

                #region hatch dataPoints
                foreach (DataPoint point in points)
                {
                    point.BackGradientEndColor = Color.White;
                    point.BackHatchStyle = ChartHatchStyle.BackwardDiagonal;
                    point.BorderWidth = 2;
                    point.Font = new Font("Trebuchet MS", 8.25f, FontStyle.Bold | FontStyle.Underline);

                    this._hatchedPoints.Add(point);
                }

                if (result.ChartElementType == ChartElementType.LegendItem)
                {
                    LegendItem item = result.Object as LegendItem;

					ExtXPChartManager.HatchLegendItem(item);

                    this._hatchedLegendItems.Add(item);
                }

                if (result.ChartElementType == ChartElementType.DataPoint)
                {
                    DataPoint point = points[0];

                    // A point's LegendText must equal the name given to AddLegendItem for its
                    // entry to be found and hatched.
                    string legendItemKey = point.LegendText;

                    if (this._actions.ContainsKey(legendItemKey))
                    {
                        LegendItem item = this._actions[legendItemKey];

						ExtXPChartManager.HatchLegendItem(item);

                        this._hatchedLegendItems.Add(item);
                    }
                }
                #endregion
            }
            else
            {
                ctrl.Cursor = Cursors.Default;
            }
        }

        #region Unused events
        /// <summary>
        /// These interface members have no work to do here and are left empty.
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
        #endregion
        #endregion
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Disposes designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the chart: "Default" is docked at the top in tall table style with wide column
        /// spacing, and "Legend2" is docked to the hidden chart area.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Legend legend2 = new Legend();
            Title title1 = new Title();
            this._chartCommonLegend = new Chart();
            ((System.ComponentModel.ISupportInitialize)(this._chartCommonLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // _chartCommonLegend
            // 
            this._chartCommonLegend.AlwaysRecreateHotregions = true;
            this._chartCommonLegend.BackColor = Color.Gainsboro;
            this._chartCommonLegend.BackGradientType = GradientType.TopBottom;
            this._chartCommonLegend.BackImageAlign = ChartImageAlign.TopRight;
            this._chartCommonLegend.BackImageMode = ChartImageWrapMode.Unscaled;
            this._chartCommonLegend.BackImageTranspColor = Color.Transparent;
            this._chartCommonLegend.BorderLineColor = Color.FromArgb(255, 128, 0);
            this._chartCommonLegend.BorderLineStyle = ChartDashStyle.Solid;
            this._chartCommonLegend.BorderSkin.FrameBackColor = Color.Transparent;
            this._chartCommonLegend.BorderSkin.FrameBorderColor = Color.RosyBrown;
            this._chartCommonLegend.BorderSkin.PageColor = Color.Transparent;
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
            this._chartCommonLegend.ChartAreas.Add(chartArea1);
            this._chartCommonLegend.Dock = DockStyle.Fill;
            legend1.Alignment = StringAlignment.Center;
            legend1.AutoFitText = false;
            legend1.BackColor = Color.Transparent;
            legend1.BorderColor = Color.Black;
            legend1.BorderStyle = ChartDashStyle.NotSet;
            legend1.Docking = LegendDocking.Top;
            legend1.Font = new Font("Trebuchet MS", 8F, FontStyle.Bold);
            legend1.ItemColumnSpacing = 200;
            legend1.MaxAutoSize = 100F;
            legend1.Name = "Default";
            legend1.TableStyle = LegendTableStyle.Tall;
            legend1.TextWrapThreshold = 0;
            legend2.BackColor = Color.Transparent;
            legend2.Docking = LegendDocking.Left;
            legend2.DockToChartArea = "Chart Area 1";
            legend2.Name = "Legend2";
            this._chartCommonLegend.Legends.Add(legend1);
            this._chartCommonLegend.Legends.Add(legend2);
            this._chartCommonLegend.Location = new Point(0, 0);
            this._chartCommonLegend.Name = "_chartCommonLegend";
            this._chartCommonLegend.Palette = ChartColorPalette.SemiTransparent;
            this._chartCommonLegend.Size = new Size(822, 839);
            this._chartCommonLegend.SoftShadows = false;
            this._chartCommonLegend.TabIndex = 2;
            this._chartCommonLegend.Text = "chart1";
            title1.Color = Color.FromArgb(26, 59, 105);
            title1.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            title1.Name = "Title1";
            this._chartCommonLegend.Titles.Add(title1);
            // 
            // CommonLegend
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._chartCommonLegend);
            this.Name = "CommonLegend";
            ((System.ComponentModel.ISupportInitialize)(this._chartCommonLegend)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Orders legend entries by the system index of the part of each name before the first '@'; for
    /// example, "X@Y" is keyed by "X", and a name with no '@' is used whole.
    /// </summary>
    public class LegendItemEventComparer : IComparer<LegendItem>, IComparer
    {
        #region Implementation
        #region IComparer Members

        public int Compare(object x, object y)
        {
            // The non-generic form casts both arguments and uses the typed comparison.
            return Compare(x as LegendItem, y as LegendItem);
        }

        #endregion

        #region IComparer<LegendItem> Members

        public int Compare(LegendItem x, LegendItem y)
        {
            string l1 = x.Name.Split('@')[0];
            string l2 = y.Name.Split('@')[0];

            int i1 = DalsaVio.VelraBex._Types.ExtendedXP.ExtXPEvents.GetSystemIndex(l1);
            int i2 = DalsaVio.VelraBex._Types.ExtendedXP.ExtXPEvents.GetSystemIndex(l2);

            // Entries whose keys map to the same index compare as equal.
            return i1.CompareTo(i2);
        }
        #endregion
        #endregion
    }
}
