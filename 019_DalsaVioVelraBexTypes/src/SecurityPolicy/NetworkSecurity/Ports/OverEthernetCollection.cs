/*
 * A sealed PortsCollection subtype with no members of its own. Its constructors pass an empty
 * start, one Port or an existing collection to the base. OverEthernetCollectionTypeConverter asks
 * PortsCollection.ConvertFrom to produce this type.
 */
using System.ComponentModel.Design.Serialization;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region OverEthernetCollection

	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public sealed class OverEthernetCollection : PortsCollection
	{
		public OverEthernetCollection() 
		{
		} // constructor

		public OverEthernetCollection(Port port)
			: base(port)
		{
		} // constructor port

		public OverEthernetCollection(PortsCollection ports)
			: base(ports)
		{
		} // constructor ports
	}
	#endregion
}
