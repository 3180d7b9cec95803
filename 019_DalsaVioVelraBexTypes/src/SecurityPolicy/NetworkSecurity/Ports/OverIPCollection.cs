// System
using System.ComponentModel.Design.Serialization;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region OverIPCollection

	/// <summary>
	/// A PortsCollection subtype with no members of its own. OverIPCollectionTypeConverter creates
	/// it empty for EOverIP.Other text and otherwise through PortsCollection.ConvertFrom.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public sealed class OverIPCollection : PortsCollection
	{
		public OverIPCollection() 
		{
		} // constructor

		public OverIPCollection(Port port)
			: base(port)
		{
		} // constructor port

		public OverIPCollection(PortsCollection ports)
			: base(ports)
		{
		} // constructor ports
	}
	#endregion
}
