using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	// The ICMP types 32 to 39 (RFC 1788, 2002, 2521): each has only code 0.

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpMobileHostRedirect { NoCode = 0 }

	/// <summary>
	/// Each type has a single member, NoCode = 0, its only code. The attribute only silences the
	/// spelling rule for the Eicmp prefix.
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpIPv6WhereAreYou { NoCode = 0 }

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpIPv6IAmHere { NoCode = 0 }

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpMobileRegistrationRequest { NoCode = 0 }

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpMobileRegistrationReply { NoCode = 0 }

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpDomainNameRequest { NoCode = 0 }

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpDomainNameReply { NoCode = 0 }

	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Eicmp" )]
	public enum EicmpSkip { NoCode = 0 }
}
