/*
 * Three-way setting: Enabled 0, Disabled 1 and Custom 2, by position.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums
{
	public enum EEnabledDisabledCustom
	{
		Enabled,
		Disabled,
		Custom
	}
}
