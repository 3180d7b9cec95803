/*
 * Decides where each dashboard element goes in a grid of four chart quadrants plus an options
 * area, depending on which charts are pinned out into their own windows. InitLayoutManager must
 * run first: it counts the pinned-out charts and marks each configured position as occupied or
 * free. DoLayout then sends a PropertyGridView to an options slot, or a chart to its quadrant
 * through EstimateLayout. AdjustLayout then widens that quadrant to cover the gaps left by
 * pinned-out charts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Settings;



namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard
{
    class DashboardLayoutManager
    {

        public enum LayoutPosition
        {
            None,
            WholeZone,
            ChartZone,
            ChartZoneTop,
            ChartZoneTopLeft,
            ChartZoneTopRight,
            ChartZoneBottom,
            ChartZoneBottomLeft,
            ChartZoneBottomRight,
            OptZone,
            OptTop,
            OptBottom
        }
        /// <summary>
        /// True means the chart at that position is still in the dashboard, and false means it is
        /// pinned out. The constructor starts every position as occupied.
        /// </summary>
        Dictionary<DashboardConfiguration.ChartPosition, bool>  _OccupiedZone;
        /// <summary>
        /// Number of pinned-out charts, not counting the common legend. The predicates below
        /// compare it with 1 to 4.
        /// </summary>
        int                                                     _PinnedOutChart;

        public DashboardLayoutManager()
        {
            _OccupiedZone = new Dictionary<DashboardConfiguration.ChartPosition,bool>();
            //initialize default positions
            _OccupiedZone.Add(DashboardConfiguration.ChartPosition.TopLeft, true);
            _OccupiedZone.Add(DashboardConfiguration.ChartPosition.TopRight, true);
            _OccupiedZone.Add(DashboardConfiguration.ChartPosition.BottomLeft, true);
            _OccupiedZone.Add(DashboardConfiguration.ChartPosition.BottomRight, true);
            _OccupiedZone.Add(DashboardConfiguration.ChartPosition.Legend, true);
        }

        /// <summary>
        /// True when two charts are pinned and one row is still complete, so both pinned charts
        /// came from the other row. For example, with TopLeft and TopRight pinned the bottom row is
        /// full, so this returns true.
        /// </summary>
        bool IsFullLineMissing()
        {
            return  _PinnedOutChart == 2 && 
                    (   (_OccupiedZone[DashboardConfiguration.ChartPosition.TopLeft] && _OccupiedZone[DashboardConfiguration.ChartPosition.TopRight]) ||
                        (_OccupiedZone[DashboardConfiguration.ChartPosition.BottomLeft] && _OccupiedZone[DashboardConfiguration.ChartPosition.BottomRight])
                    );
        }

        /// <summary>
        /// With two pinned charts the top row is always widened. With one pinned chart the XOR is
        /// true only when exactly one of the two top cells is still occupied.
        /// </summary>
        bool NeedEnlargeTopLine()
        {
            return  _PinnedOutChart == 2 ||
                    (   _PinnedOutChart == 1 &&
                        _OccupiedZone[DashboardConfiguration.ChartPosition.TopLeft] ^ _OccupiedZone[DashboardConfiguration.ChartPosition.TopRight]
                    );
        }

        bool NeedEnlargeBotLine()
        {
            return  _PinnedOutChart == 2 ||
                    (   _PinnedOutChart == 1 &&
                        _OccupiedZone[DashboardConfiguration.ChartPosition.BottomLeft] ^ _OccupiedZone[DashboardConfiguration.ChartPosition.BottomRight]
                    );
        }

        bool  NeedFullEnlarge()
        {
            return _PinnedOutChart == 3;
        }

        /// <summary>
        /// A null tagList returns at once and keeps the previous count and occupancy. The legend
        /// tag updates the occupancy of its configured slot but is never added to the count.
        /// </summary>
        public void InitLayoutManager(Dictionary<DashboardConfiguration.ChartType, DashboardChartTag> tagList, DashboardConfiguration conf)
        {
            if (tagList == null)
                return;

            _PinnedOutChart = 0;
            foreach (DashboardChartTag tag in tagList.Values)
            {
                bool chartIsPinned = tag.IsPinnedOut();
                if (tag.Type != (DashboardConfiguration.ChartType.CommonLegend))
                    _PinnedOutChart += (chartIsPinned) ? 1 : 0;

                _OccupiedZone[conf.ChartPositions[tag.Type]] = !chartIsPinned;
            }
        }

        /// <summary>
        /// The element type is compared exactly, so subclasses of Chart or PropertyGridView get
        /// None. The grid keeps OptBottom only while charts remain and the Legend slot is occupied.
        /// With four charts pinned it gets OptZone if the legend is shown, or WholeZone if the
        /// legend is hidden too.
        /// </summary>
        public LayoutPosition DoLayout(Control element, DashboardConfiguration conf)
        {
            LayoutPosition position = LayoutPosition.None;
            if (element == null)
                return position;

            Type t = element.GetType();

            if (t != typeof(PropertyGridView) && t != typeof(Chart))
                return position; // error element should be a DataGridView or a Chart

            if (t == typeof(PropertyGridView))
            {
                position = LayoutPosition.OptBottom;
                if (_PinnedOutChart == 4)
                {
                    position = LayoutPosition.WholeZone;
                    if (_OccupiedZone[DashboardConfiguration.ChartPosition.Legend])
                        position = LayoutPosition.OptZone;
                }
                if (_PinnedOutChart != 4 &&
                    _OccupiedZone[DashboardConfiguration.ChartPosition.Legend] == false)
                    position = LayoutPosition.OptZone;
            }  
            else
            {
                Chart Element = element as Chart;

                if (Element == null)
                    return position; // error element could not be casted to DataGridView or Chart

                DashboardChartTag tag = Element.Tag as DashboardChartTag;
                if (tag == null)
                    return position; // error tag not initialized

                if (tag.IsPinnedOut())
                    return position; // no need to layout the element

                // The configured position gives the default quadrant, and AdjustLayout then
                // reshapes it from the current pinned state.
                position = EstimateLayout(conf.ChartPositions[tag.Type]);

                position = AdjustLayout(position);
            }


            return  position;

        }

        public bool IsChartZoneEmpty()
        {
            return _PinnedOutChart == 4;
        }

        /// <summary>
        /// Maps each configured position one-to-one to its default slot, and any unlisted position
        /// yields None.
        /// </summary>
        LayoutPosition EstimateLayout(DashboardConfiguration.ChartPosition chartPosition)
        {
            LayoutPosition position = LayoutPosition.None;
            
            switch (chartPosition)
            {
                case DashboardConfiguration.ChartPosition.TopLeft:
                    position = LayoutPosition.ChartZoneTopLeft;
                    break;
                case DashboardConfiguration.ChartPosition.TopRight:
                    position = LayoutPosition.ChartZoneTopRight;
                    break;
                case DashboardConfiguration.ChartPosition.BottomLeft:
                    position = LayoutPosition.ChartZoneBottomLeft;
                    break;
                case DashboardConfiguration.ChartPosition.BottomRight:
                    position = LayoutPosition.ChartZoneBottomRight;
                    break;
                case DashboardConfiguration.ChartPosition.Legend:
                    position = LayoutPosition.OptTop;
                    break;
            }

            return position;
        }

        LayoutPosition AdjustLayout(LayoutPosition chartPosition)
        {

            // Excluding OptTop keeps the legend in the options area even when a single chart fills
            // the chart zone.
            if (NeedFullEnlarge() && chartPosition != LayoutPosition.OptTop)
                return LayoutPosition.ChartZone;

            switch (chartPosition)
            {
                case LayoutPosition.ChartZoneTopLeft:
                case LayoutPosition.ChartZoneTopRight:
                    // If the bottom row is empty, the two top charts split the area: TopRight
                    // moves down to ChartZoneBottom and TopLeft becomes ChartZoneTop. With TopLeft
                    // and BottomRight pinned, IsFullLineMissing is false but NeedEnlargeTopLine is
                    // true, so TopRight becomes ChartZoneTop.
                    if (IsFullLineMissing() && chartPosition == LayoutPosition.ChartZoneTopRight)
                        chartPosition = LayoutPosition.ChartZoneBottom;
                    else if (NeedEnlargeTopLine() || IsFullLineMissing())
                        chartPosition = LayoutPosition.ChartZoneTop;
                    break;
                case LayoutPosition.ChartZoneBottomLeft:
                case LayoutPosition.ChartZoneBottomRight:
                    // Mirror rule: if the top row is empty, BottomRight moves up to ChartZoneTop
                    // and BottomLeft takes ChartZoneBottom.
                    if (IsFullLineMissing() && chartPosition == LayoutPosition.ChartZoneBottomRight)
                        chartPosition = LayoutPosition.ChartZoneTop;
                    else if (NeedEnlargeBotLine() || IsFullLineMissing())
                        chartPosition = LayoutPosition.ChartZoneBottom;
                    break;
                case LayoutPosition.OptTop:
                    // Once four charts are pinned out, the legend takes the whole chart area.
                    if (_PinnedOutChart == 4)
                        chartPosition = LayoutPosition.ChartZone;
                    break;
            }
            
            return chartPosition;
        }

    }
}
