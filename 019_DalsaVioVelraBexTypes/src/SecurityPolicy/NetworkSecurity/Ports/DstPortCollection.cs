/*
 * A sealed PortsCollection subtype with no members of its own. Its three constructors forward
 * straight to the base: empty, from one Port, or from an existing PortsCollection.
 * ICMPCodeTypeConverter.ConvertFrom returns one of these.
 */
using System.ComponentModel.Design.Serialization;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region DstPortCollection

	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public sealed class DstPortCollection : PortsCollection
	{
		public DstPortCollection() 
		{
		} // constructor

		public DstPortCollection(Port port)
			: base(port)
		{
		} // constructor port

		public DstPortCollection(PortsCollection ports)
			: base(ports)
		{
		} // constructor ports
	}
	#endregion
}
