using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.RuleUtilities
{
	/// <summary>
	/// Abstracts Groups as rule storage
	/// </summary>
	/// <remarks>
	/// This interface it used mainly to convert into XML data structure an entire Group / GroupSet
	/// </remarks>
	/// <see cref="ApplicationControlRuleGroup.RuleCollection"/>
	/// <see cref="Group.RuleCollection"/>
	public interface IRuleContainer
	{
		/// <summary>
		/// Rule iterator usable to iterate on Enabled or Disabled rule only.
		/// </summary>
		/// <remarks>
		/// This iterator is used twice to separate Enabled and Disabled rule in order to generate new environnement.
		/// </remarks>
		IEnumerable<Rule> Rules
		{
			// This is read twice, once for enabled and once for disabled rules, so it must be
			// re-enumerable.
			get;
		}
		/// <summary>
		/// Yields the rules whose id is not set.
		/// </summary>
		IEnumerable<Rule> RulesWithoutId { get; }

		/// <summary>
		/// Parse rule and re-affect  their Rank
		/// </summary>
		void EnsureRanksAreValid();

		/// <summary>
		/// Ensure new rule rank are created
		/// </summary>
		/// <returns></returns>
		int GenerateRank();

		/// <summary>
		/// Clear all Rule Rid
		/// </summary>
		void ClearAllRulesRids();
	}
}
