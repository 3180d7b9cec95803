using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	/// <summary>
	/// Generic parameter setting to state for Registry rule rights
	/// </summary>
	public enum ERegRight
	{
		/// <summary>
		/// ReadOnly is 0, so an unset registry right is read-only rather than denied.
		/// </summary>
		ReadOnly,
		Denied,
		Allowed
	}
}
