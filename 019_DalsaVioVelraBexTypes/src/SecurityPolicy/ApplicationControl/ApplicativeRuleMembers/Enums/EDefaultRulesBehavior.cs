using System.Diagnostics.CodeAnalysis;


namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	/// <summary>
	/// Defines if the NoMatchEXE is enabled by default at a new policy.
	/// </summary>
	[SuppressMessage( "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param" )]
	public enum EDefaultRulesBehavior
	{
		/// <summary>
		/// AllowExecution is 0, so a new policy with an unset value allows execution.
		/// </summary>
		AllowExecution,
		ForbidExecution
	}
}
