namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity
{
	/// <summary>
	/// Icmp Class B and D types according to RFC 1812
	/// </summary>
	public enum EicmpType
	{
		/// <summary>
		/// Values give the ICMP type number; members without an explicit value follow the
		/// previous one, so members must stay in order.
		/// </summary>
		EchoReply=0,
		DestinationUnreachable=3,
		SourceQuench,
		Redirect,
		AlternateHostAddress,
		Echo=8,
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
		TraceRoute=30,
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
