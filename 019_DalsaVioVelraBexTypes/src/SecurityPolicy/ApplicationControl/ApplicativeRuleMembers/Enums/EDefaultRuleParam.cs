using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	/// <summary>
	/// Generic parameter setting to state for application network access rights
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param" )]
	public enum EDefaultRuleParam
	{
		/// Application has access to network only
		ClientOnly,
		/// Application has access to network only
		ServerOnly,
		/// Application has no access to network whatever role it may have
		NoNetworkAccess,
		/// Application network access is not restricted (like for a server)
		AuthorizeAllAccess
	}
}
