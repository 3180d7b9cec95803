using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.RuleUtilities
{
	/// <summary>
	/// The rules of a group. A rule added takes this collection as its parent and, while it has
	/// none, the next rank.
	/// </summary>
	public abstract class RuleCollection : XmlGenerableCollection, IRuleContainer
	{
		public IGroup ParentRuleGroup { get; set; }

		/// <summary>
		/// The policy the rules belong to.
		/// </summary>
		public Guid PolicyGuid { get; set; }

		public new Rule this[int index]
		{
			get { return List[index] as Rule; }
			set { List[index] = value; }
		}

		public IEnumerable<Rule> Rules
		{
			get { return Generic<Rule>(); }
		}

		public IEnumerable<Rule> RulesWithoutId
		{
			get { return Rules.Where(r => r.Rid <= 0); }
		}

		public override Type Type
		{
			get { return typeof(Rule); }
		}

		protected RuleCollection()
		{
		}

		public override void Add(object value)
		{
			Rule rule = value as Rule;
			if (rule == null)
				return;
			if (rule.Rank == -1)
				rule.Rank = GenerateRank();
			List.Add(rule);
			rule.ParentCollection = this;
		}

		/// <summary>
		/// Adds the rule as it is, leaving its parent and rank alone.
		/// </summary>
		public void AddNoParent(Rule rule)
		{
			List.Add(rule);
		}

		public override void Remove(object value)
		{
			List.Remove(value);
			Rule rule = value as Rule;
			if (rule != null && rule.ParentCollection == this)
				rule.ParentCollection = null;
		}

		public virtual bool ItemExist(Rule rule)
		{
			return false;
		}

		public virtual int GenerateRank()
		{
			return Rules.Any() ? Rules.Max(r => r.Rank) + 1 : 0;
		}

		public virtual void EnsureRanksAreValid()
		{
			EnsureRanksAreLocallyValid();
		}

		/// <summary>
		/// Orders the rules by rank and numbers them 0, 1, 2... in that order.
		/// </summary>
		public void EnsureRanksAreLocallyValid()
		{
			List<Rule> ordered = Rules.OrderBy(r => r.Rank).ToList();
			List.Clear();
			for (int i = 0; i < ordered.Count; i++)
			{
				ordered[i].Rank = i;
				List.Add(ordered[i]);
			}
		}

		/// <summary>
		/// Adds the rule at the rank of the reference rule, which moves down with every rule after it.
		/// </summary>
		public void InsertBefore(Rule rule, Rule reference)
		{
			InsertAt(rule, reference.Rank);
		}

		public void InsertAfter(Rule rule, Rule reference)
		{
			InsertAt(rule, reference.Rank + 1);
		}

		private void InsertAt(Rule rule, int rank)
		{
			foreach (Rule other in Rules.Where(r => r.Rank >= rank))
				other.Rank++;
			rule.Rank = rank;
			Add(rule);
			EnsureRanksAreLocallyValid();
		}

		public void MoveRuleToTop(Rule rule)
		{
			rule.Rank = Rules.Min(r => r.Rank) - 1;
			EnsureRanksAreLocallyValid();
		}

		public void MoveRuleToBottom(Rule rule)
		{
			rule.Rank = Rules.Max(r => r.Rank) + 1;
			EnsureRanksAreLocallyValid();
		}

		/// <summary>
		/// Swaps the rule with its neighbour of the next lower rank; the first rule stays.
		/// </summary>
		public void MoveRuleUp(Rule rule)
		{
			SwapRanks(rule, Rules.Where(r => r.Rank < rule.Rank).OrderByDescending(r => r.Rank).FirstOrDefault());
		}

		public void MoveRuleDown(Rule rule)
		{
			SwapRanks(rule, Rules.Where(r => r.Rank > rule.Rank).OrderBy(r => r.Rank).FirstOrDefault());
		}

		private void SwapRanks(Rule rule, Rule neighbour)
		{
			if (neighbour == null)
				return;
			int rank = rule.Rank;
			rule.Rank = neighbour.Rank;
			neighbour.Rank = rank;
			EnsureRanksAreLocallyValid();
		}

		public void ClearAllRulesRids()
		{
			foreach (Rule rule in Rules)
				rule.Rid = -1;
		}

		/// <summary>
		/// The rule with this identifier and this collection, or null when no rule has it.
		/// </summary>
		public virtual Collection<object> ContainsId(long rid)
		{
			Rule rule = Rules.FirstOrDefault(r => r.Rid == rid);
			return rule == null ? null : new Collection<object> { rule, this };
		}
	}
}
