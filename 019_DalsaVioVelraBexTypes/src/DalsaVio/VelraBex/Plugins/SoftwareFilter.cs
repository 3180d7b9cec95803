using System;
using System.Text;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.Monitoring.Filters;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.SoftwareRepository;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// A Software Custom Filter.
    /// </summary>
    public class SoftwareFilter : LogFilterParent
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SoftwareFilter() { Name = Messages.GetString("Software Filter", true); }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filter"></param>
        public SoftwareFilter(SoftwareFilter filter)
            : base(filter)
        {
        }
    }

    /// <summary>
    /// A collection of log filter from type SoftwareFilter.
    /// </summary>
    public class SoftwareFilterCollection : LogFilterCollection
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SoftwareFilterCollection() { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filters"></param>
        public SoftwareFilterCollection(SoftwareFilterCollection filters) : base(filters) { }

        /// <summary>
        /// Criterium type.
        /// </summary>
        public override Type Type { get { return typeof(SoftwareFilter); } }

        /// <summary>
        /// Init collection from xml node.
        /// </summary>
        /// <param name="node"></param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Elements are created as SoftwareFilter, the collection Type. The same type is also
            // needed for Clone, which uses the SoftwareFilter copy constructor.
            XmlUtils.FillCollectionFromXml(this, Type, node);
        }
    }
}
