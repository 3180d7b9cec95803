/*
 * Defines two PortsCollection subclasses that add nothing but their own type. This keeps TCP and
 * UDP port lists as distinct types and lets PortsCollection.ConvertFrom be told which one to
 * build.
 */
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public class TcpPortsCollection : PortsCollection
	{
		public TcpPortsCollection()
		{
		}

		/// <summary>
		/// Passes the source to the base PortsCollection constructor; the TCP copy constructor
		/// accepts only another TCP collection.
		/// </summary>
		public TcpPortsCollection(TcpPortsCollection from)
			: base(from)
		{
		}
	}

	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
    public class UdpPortsCollection : PortsCollection
    {
		public UdpPortsCollection()
		{
		}

		public UdpPortsCollection(UdpPortsCollection from)
			: base(from)
		{
		}
	}
}
