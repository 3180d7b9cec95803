using System;
using System.Text;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.Monitoring.Logs;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// A Network Filter.
    /// </summary>
    public class NetworkFilter : LogFilterParent
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NetworkFilter() { Name = Messages.GetString("Network Filter", true); }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filter"></param>
        public NetworkFilter(NetworkFilter filter)
            : base(filter)
        {
        }
    }

    /// <summary>
    /// A collection of log filter from type NetworkFilter.
    /// </summary>
    public class NetworkFilterCollection : LogFilterCollection
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public NetworkFilterCollection() { }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filters"></param>
        public NetworkFilterCollection(NetworkFilterCollection filters) : base(filters) { }

        /// <summary>
        /// Criterium type.
        /// </summary>
        public override Type Type { get { return typeof(NetworkFilter); } }

        /// <summary>
        /// Init collection from xml node.
        /// </summary>
        /// <param name="node"></param>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Elements are created as NetworkFilter, the collection Type, so their subclass
            // constructors and members apply when loaded.
            XmlUtils.FillCollectionFromXml(this, Type, node);
        }
    }
}
