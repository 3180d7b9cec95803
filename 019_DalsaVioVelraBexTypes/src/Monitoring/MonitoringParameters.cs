/*
 * Holds the settings of the log monitoring view: page size, refresh interval, an advanced-filter
 * switch, a UTC time zone, a nested IFFilter and a time window. In ToXmlCallBack the base data
 * goes first, then the scalar attributes, then each date that is not null, and the filter last.
 * FromXml runs the base reading, then lets the filter read from the same node.
 * MonitoringParametersCollection is a collection that reports MonitoringParameters as its element
 * type and gives a typed indexer.
 */
using System;
using System.ComponentModel;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Types.Monitoring
{
    public class MonitoringParameters : XmlGenerable
    {
        /// <summary>
        /// Logs shown per page, default 100.
        /// </summary>
        private int _AlertsPerPage = 100;

        [LocalizableCategory("Misc Options", 0, "generic_action_settings")]
        [LocalizableName("Number of Logs per Page")]
        [Rank(0)]
        public int AlertsPerPage
        {
            get
            {
                return _AlertsPerPage;
            }
            set
            {
                _AlertsPerPage = value;
            }
        }

        /// <summary>
        /// Refresh time in seconds, as the display name says, default 30.
        /// </summary>
        private int _AlertMonitoringInterval = 30;

        [LocalizableCategory("Misc Options", 0, "generic_action_settings")]
        [LocalizableName("logs monitoring refresh time (sec)")]
        [Rank(1)]
        public int AlertMonitoringInterval
        {
            get
            {
                return _AlertMonitoringInterval;
            }
            set
            {
                _AlertMonitoringInterval = value;
            }
        }

        private EEnableState _EnableAdvancedFilters = EEnableState.Disabled;

        [Browsable(false)]
        [Rank(2)]
        public EEnableState EnableAdvancedFilters
        {
            get
            {
                return _EnableAdvancedFilters;
            }
            set
            {
                _EnableAdvancedFilters = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid. ToXmlCallBack below writes no attribute for it.
        /// </summary>
        [Browsable(false)]
        public String UtcTimeZone
        {
            get
            {
                return _utcTimeZone;
            }
            set
            {
                _utcTimeZone = value;
            }
        }
        private String _utcTimeZone = String.Empty;


        /// <summary>
        /// Serialized as nested content through its own ToXml, and read back with CallFromXmlFor.
        /// It must not be null when ToXmlCallBack runs, because ToXml is called on it without a
        /// check.
        /// </summary>
        IFFilter _Filter = new IFFilter();
        public IFFilter Filter
        {
            get
            {
                return _Filter;
            }
            set
            {
                _Filter = value;
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, while EndTime starts at the construction time. A fresh
        /// instance therefore covers every date up to its creation.
        /// </summary>
        DateValue _StartTime = new DateValue(DateTime.MinValue);
        [System.ComponentModel.TypeConverter(typeof(DalsaVio.VelraBex.Types.CommonConfiguration.DateTypeConverter))]
        public DateValue StartTime
        {
            get
            {
                return _StartTime;
            }
            set
            {
                _StartTime = value;
            }
        }

        DateValue _EndTime = new DateValue(DateTime.Now);
        [System.ComponentModel.TypeConverter(typeof(DalsaVio.VelraBex.Types.CommonConfiguration.DateTypeConverter))]
        public DateValue EndTime
        {
            get
            {
                return _EndTime;
            }
            set
            {
                _EndTime = value;
            }
        }

        public CommonConfiguration.Enums.ETimeSpan TimeSpan { get; set; }

        #region XmlGenerable Membres

        /// <summary>
        /// Base reading runs first. The filter is then filled from the same node, not from a child
        /// selected here.
        /// </summary>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);
            XmlUtils.CallFromXmlFor(_Filter, node);
        }

        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "AlertsPerPage", AlertsPerPage, w);
            XmlUtils.WriteAttribute(this, "AlertMonitoringInterval", AlertMonitoringInterval, w);
            // Written as the member name string, for example "Disabled", while TimeSpan is passed
            // as the enum value.
            XmlUtils.WriteAttribute(this, "EnableAdvancedFilters", EnableAdvancedFilters.ToString(), w);
            XmlUtils.WriteAttribute(this, "TimeSpan", TimeSpan, w);

            if (StartTime != null)
                XmlUtils.WriteAttribute(this, "StartTime", StartTime, w);

            if (EndTime != null)
                XmlUtils.WriteAttribute(this, "EndTime", EndTime, w);

            // Keep this after the attribute writes. If the filter writes child content,
            // XmlTextWriter does not accept attributes on this element after it.
            _Filter.ToXml(w);
        }

        #endregion
    }

    /// <summary>
    /// Typed collection of MonitoringParameters. Type tells the base collection which element type
    /// it holds.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public class MonitoringParametersCollection : XmlGenerableCollection
    {
        #region XmlGenerableListImplementation Member

        [Browsable(false)]
        public override Type Type
        {
            get
            {
                return typeof(MonitoringParameters);
            }
        }
        #endregion

        /// <summary>
        /// Hides the base indexer. The "as" cast returns null, not an exception, for an element
        /// that is not a MonitoringParameters. The setter accepts only this type.
        /// </summary>
        public new MonitoringParameters this[int index]
        {
            get
            {
                return base[index] as MonitoringParameters;
            }
            set
            {
                base[index] = value;
            }
        }
    }
}
