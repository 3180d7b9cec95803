/*
 * Holds device log filters and tells the XML reader to build each element as a DeviceFilter. Type
 * names that class, and FromXml hands this collection, Type and the node to XmlUtils to fill.
 */
using System;
using System.Xml;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Collection of DeviceFilter
	/// <seealso cref="DeviceFilter"/>
	/// </summary>
	public class DeviceFilterCollection : LogFilterCollection
	{
		public DeviceFilterCollection() : base()
		{
		}

		public DeviceFilterCollection(DeviceFilterCollection filters) : base(filters)
		{
		}

		public override Type Type
		{
			get
			{
				return typeof(DeviceFilter);
			}
		}
		
		/// <summary>
		/// The ev argument plays no part in filling. XmlUtils creates instances of Type from node
		/// and adds them to this collection.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillCollectionFromXml(this, Type, node);
		}
	}
}
