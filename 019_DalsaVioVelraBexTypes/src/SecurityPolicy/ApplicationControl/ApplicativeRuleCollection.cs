/*
 * Strongly typed collection that holds ApplicativeRule items, with no behaviour of its own.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public sealed class ApplicativeRuleCollection : AppControlRuleCollection<ApplicativeRule>
	{
	}
}
