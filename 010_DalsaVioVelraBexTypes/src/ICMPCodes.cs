namespace DalsaVio.VelraBex._Types
{
	// Codes of the ICMP types that have only code 0 (NetworkService.Types).
	public enum eICMPMobileHostRedirect
	{
		NoCode
	}

	public enum eICMPIPv6WhereAreYou
	{
		NoCode
	}

	public enum eICMPIPv6IAmHere
	{
		NoCode
	}

	public enum eICMPMobileRegistrationRequest
	{
		NoCode
	}

	public enum eICMPMobileRegistrationReply
	{
		NoCode
	}

	public enum eICMPDomainNameRequest
	{
		NoCode
	}

	public enum eICMPDomainNameReply
	{
		NoCode
	}

	public enum eICMPSKIP
	{
		NoCode
	}
}
