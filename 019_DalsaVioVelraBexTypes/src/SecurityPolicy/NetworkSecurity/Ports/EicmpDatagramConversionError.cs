/*
 * Codes of the ICMP datagram conversion error, numbered by position from UnknownError 0 to
 * UnknownMandatoryTransportOptionPresent 11; inserting or reordering members shifts every later
 * code.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	/// <summary>
	/// Icmp Datagram Conversion Error code according to RFC 1812
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpDatagramConversionError
	{
		UnknownError,
		DoNotConvertOptionPresent,
		UnknownMandatoryOptionPresent,
		KnowUnsupportedOptionPresent,
		UnsupportedTransportProtocol,
		OverallLengthExceeded,
		HeaderLengthExceeded,
		TransportProtocol,
		PortConversionOutOfRange,
		TransportHeaderLengthExceeded,
		/// <summary>
		/// These three attributes only silence naming warnings; the member they decorate keeps
		/// position value 10.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="RollOver" )]
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Rollovermissingand" )]
		[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Kset" )]
		RollOverMissing32BitAndACKset,
		UnknownMandatoryTransportOptionPresent
	}
}
