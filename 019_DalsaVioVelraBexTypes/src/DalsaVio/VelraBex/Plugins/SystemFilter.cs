/*
 * Supplies the system-event log filter, whose default name is the localized "System Filter", and
 * its collection, which declares SystemFilter as its item type. FromXml fills the collection by
 * building items of that declared type.
 */
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using System;
using System.Xml;
namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// System filter
	/// </summary>
	public class SystemFilter : LogFilterParent
	{
		#region ILogFilter implementation
		public SystemFilter()
		{
			Name = Messages.GetString("System Filter", true);
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="filter"></param>
		public SystemFilter(SystemFilter filter)
			:base(filter)
		{			
		}
		#endregion

	}

	/// <summary>
	/// System filter collection
	/// </summary>
	public class SystemFilterCollection : LogFilterCollection
	{
		#region properties
		public override Type Type
		{
			get { return typeof(SystemFilter); }
		}
		#endregion

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="filters"></param>
		public SystemFilterCollection(SystemFilterCollection filters)
			:base(filters)
		{
		}

		#region Methods
		#region ILogFilterCollection implementation
		public SystemFilterCollection()
		{
		}
		#endregion
		#endregion

		#region IXmlGenerable implementation
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Passes Type so that each child node is read as a SystemFilter.
			XmlUtils.FillCollectionFromXml(this, Type, node);
		}
		#endregion
	}
}
