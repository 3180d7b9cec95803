/*
 * Defines the network log filter and its collection. The collection reports NetworkFilter as its
 * item type and rebuilds its items from an XML node through XmlUtils.FillCollectionFromXml.
 */
using System;
using System.Resources;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Summary description for NetworkFilter.
	/// </summary>
	public class NetworkFilter : LogFilterParent
	{
		public NetworkFilter()
			: base()
		{
			_Name = Messages.GetString( "Network Filter" );
		}

		public NetworkFilter( NetworkFilter filter )
			: base( filter )
		{
		}
	}

	/// <summary>
	/// Summary description for NetworkFilterCollection.
	/// </summary>
	public class NetworkFilterCollection : LogFilterCollection
	{
		public NetworkFilterCollection()
			: base()
		{
		}

		public NetworkFilterCollection( NetworkFilterCollection filters )
			: base( filters )
		{
		}

		/// <summary>
		/// FromXml passes this type to the XML filler, so changing it changes which class the
		/// loaded items are created as.
		/// </summary>
		public override Type Type
		{
			get
			{
				return typeof( NetworkFilter );
			}
		}

		public override void FromXml( XmlNode node, XmlGenerableEvent ev )
		{
			XmlUtils.FillCollectionFromXml( this, Type, node );
		}
	}
}
