/*
 * Holds the state that travels with one dashboard chart in its Tag: the chart's type, data, host
 * panel, layout slot, a lock, and the detached window it may be shown in. DashboardLayoutManager
 * reads Type and IsPinnedOut to place or skip the chart. DashboardSingleChartWindows sets Windows
 * when it takes the chart and clears it when it closes.
 */
using DalsaVio.VelraBex.Settings;
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.Dashboard
{
    class DashboardChartTag
    {
        private DataSet                                 _DataSet;
        private DashboardConfiguration.ChartType        _Type;
        private DashboardSingleChartWindows             _Windows;
        private Panel                                   _Panel;
        /// <summary>
        /// Created once in the constructor and exposed without a setter, so every user of this tag
        /// shares the same Mutex for the tag's whole lifetime.
        /// </summary>
        private Mutex                                   _UpdaterMutex;
        private DashboardLayoutManager.LayoutPosition   _LayoutPosition;

        public DataSet DataSet
        {
            get
            {
                return _DataSet;
            }

            set
            {
                _DataSet = value;
            }
        }

        public DashboardConfiguration.ChartType Type
        {
            get
            {
                return _Type;
            }

            set
            {
                _Type = value;
            }
        }

        public DashboardSingleChartWindows Windows
        {
            get
            {
                return _Windows;
            }

            set
            {
                _Windows = value;
            }
        }

        public Panel Panel
        {
            get
            {
                return _Panel;
            }

            set
            {
                _Panel = value;
            }
        }

        public Mutex UpdaterMutex
        {
            get
            {
                return _UpdaterMutex;
            }
        }

        public DashboardLayoutManager.LayoutPosition LayoutPosition
        {
            get
            {
                return _LayoutPosition;
            }

            set
            {
                _LayoutPosition = value;
            }
        }

        /// <summary>
        /// A chart counts as pinned out exactly while a window is assigned, and clearing Windows
        /// puts it back into the dashboard layout.
        /// </summary>
        public bool IsPinnedOut()
        {
            return (_Windows != null);
        }

        public DashboardChartTag(Panel panel, DashboardConfiguration.ChartType type)
        {
            _Panel      = panel;
            _Type       = type;
            _DataSet    = new DataSet();
            _UpdaterMutex = new Mutex();
        }
    }
}
