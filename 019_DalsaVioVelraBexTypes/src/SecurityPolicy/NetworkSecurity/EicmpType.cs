namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Icmp Class B and D types according to RFC 1812
	/// </summary>
	public enum EicmpType
	{
		/// <summary>
		/// Positional values from 0 give the ICMP type number, so members must stay in order
		/// without gaps.
		/// </summary>
		EchoReply=0,
		DestinationUnreachable,
		SourceQuench,
		Redirect,
		AlternateHostAddress,
		Echo,
		RouterAdvertisement,
		RouterSelection,
		TimeExceeded,
		ParameterProblem,
		Timestamp,
		TimestampReply,
		InformationRequest,
		InformationReply,
		AddressMaskRequest,
		AddressMaskReply,
		TraceRoute,
		DatagramConversionError,
		MobileHostRedirect,
		IPv6WhereAreYou,
		IPv6IAmHere,
		MobileRegistrationRequest,
		MobileRegistrationReply,
		DomainNameRequest,
		DomainNameReply,
		Skip,
		Photuris
	}

}
