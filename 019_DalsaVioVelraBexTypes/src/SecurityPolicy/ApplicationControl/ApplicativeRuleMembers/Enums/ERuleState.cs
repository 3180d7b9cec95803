/*
 * Rule states by position: Enabled 0, Disabled 1, Warning 2.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	public enum ERuleState
	{
		Enabled,
		Disabled,
		Warning 
	}
}
