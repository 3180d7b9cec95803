/*
 * Two-state activity setting: Active is 0, the default, and Inactive is 1.
 */
namespace DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule.Types.Enums
{
	public enum EActiveInactive
	{
		Active,
		Inactive
	}
}
