/*
 * Holds device identification filter groups. Its Type is DeviceIDFilter, and FromXml passes that
 * type to XmlUtils.FillCollectionFromXml, so items are read as DeviceIDFilter rather than plain
 * LogFilter; the event argument is not used.
 */
using System;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
    public class DeviceIDFilterCollection : LogFilterCollection
    {
        #region Constructors
        public DeviceIDFilterCollection() : base()
        {
        }

        public DeviceIDFilterCollection(DeviceIDFilterCollection filters)
            : base(filters)
        {
        }
        #endregion

        #region Accessors
        public override Type Type
        {
            get
            {
                return typeof(DeviceIDFilter);
            }
        }
        #endregion


        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillCollectionFromXml(this, this.Type, node);
        }
    }
}
