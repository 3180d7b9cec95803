/*
 * Collection of SKStatement items that loads itself from an XML node's children and finds items by
 * Guid. The typed indexer hides the base one: reads cast to SKStatement, so an entry of another
 * type comes back as null, while writes store straight into the underlying list.
 */
using System;
using System.Collections.Generic;
using DalsaVio._Utils;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types;
using System.Xml;
using System.ComponentModel;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class SKStatementCollection : XmlGenerableCollection, IGuidIdentifiableCollection, IXmlGenerableCollection
	{
		[Browsable(false)]
		public override Type Type
		{
			get
			{
				return typeof(SKStatement);
			}
		}
        /// <param name="index"></param>
		[Browsable(false)]
		public new SKStatement this[int index]
		{
			get
			{
				return this.List[index] as SKStatement;
			}
			set
			{
				this.List[index] = value;
			}
		}

		#region IXmlGenerable Members
        /// <param name="node"></param>
        /// <param name="ev"></param>
		public override void FromXml(System.Xml.XmlNode node, DalsaVio._Utils.XmlGenerableEvent ev)
		{
			// The collection is emptied first, so a load replaces what it held.
			if (null != node && node.ChildNodes != null)
				XmlUtils.FillCollectionFromXmlChildList(this, node.ChildNodes);
		}

		#endregion


		#region
		/// <param name="value"></param>
		public IGuidIdentifiable GetByGuid(Guid value)
		{
			// Linear search returning the first item whose Guid matches, or null when none does;
			// foreach casts each item to IGuidIdentifiable, so an item that does not implement it
			// throws InvalidCastException.
			foreach (IGuidIdentifiable item in this)
			{
				if (item.Guid == value)
				{
					return item;
				}
			}
			return null;
		}
		#endregion
	}
}
