using System;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;

namespace DalsaVio.VelraBex.Types.RuleUtilities
{
	/// <summary>
	/// Base of the rules of a policy: an entity ranked in its rule collection, inside a group, with
	/// the rule identifier the agent logs it under (-1 or 0 while none is given).
	/// </summary>
	public abstract class Rule : SKEntity, IComparable<Rule>
	{
		int _rank = -1;
		long _rid = -1;

		/// <summary>
		/// How the rule's actions are logged.
		/// </summary>
		protected RuleLid _Lid = new RuleLid();

		protected Rule()
		{
		}

		protected Rule(IGroup parentGroup, string description)
		{
			ParentGroup = parentGroup;
			Description = description;
		}

		/// <summary>
		/// Copies description and rank; the subclasses copy the rest. A null source copies nothing.
		/// </summary>
		protected Rule(Rule source)
		{
			if (source != null)
			{
				Description = source.Description;
				Rank = source.Rank;
			}
		}

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public RuleCollection ParentCollection { get; set; }

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public IGroup ParentGroup { get; set; }

		[Browsable(false)]
		public virtual int Rank
		{
			get { return _rank; }
			set { _rank = value; }
		}

		[Browsable(false)]
		public virtual long Rid
		{
			get { return _rid; }
			set { _rid = value; }
		}

		[Browsable(false)]
		public virtual string RuleName
		{
			get { return Name; }
			set { Name = value; }
		}

		/// <summary>
		/// The state the rule has in effect: its own State unless its container forces another.
		/// </summary>
		[Browsable(false)]
		public virtual EEnableState EffectiveState
		{
			get { return State; }
			set { State = value; }
		}

		[Browsable(false)]
		public virtual bool StateOverridden
		{
			get { return false; }
		}

		public virtual int CompareTo(Rule rule)
		{
			return rule == null ? 1 : Rank.CompareTo(rule.Rank);
		}

		public virtual Rule Clone()
		{
			return (Rule)MemberwiseClone();
		}
	}
}
