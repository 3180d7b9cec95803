/*
 * Holds application rules. Ordinary adds check the name through RuleExist. GetActiveRules selects
 * the enabled rules for configuration output and gathers the denied ones as blocked entries.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	public sealed class ApplicationRuleCollection : RuleCollection
	{
		public override void Add (object rule)
		{
			Add(rule as Rule ,false);
		}
		
		/// <summary>
		/// forceInsert skips the RuleExist check; a rule that is not an ApplicationRule is never
		/// checked.
		/// </summary>
		public void Add (Rule rule , bool forceInsert)
		{
			if (!forceInsert && rule is ApplicationRule) {
				RuleExist(rule.rulename);
			}
			base.Add (rule);
		}
		
		/// <summary>
		/// Looks a rule up by its rulename; any other rule type gives null.
		/// </summary>
		public Rule getRule (Rule rule)
		{
			Rule r = null;
			if (rule is ApplicationRule) {
				r = getRule (rule.rulename);
			}
			return r;
		}
		public ApplicationRuleCollection()
		{
		}
		public ApplicationRuleCollection (skPolicy parent) : base(parent)
		{
		}
		/// <summary>
		/// BlockedRules must already exist, and each active Denied rule appends a BlockRule to it.
		/// Rules without a group, or disabled themselves or in a disabled group, are left out.
		/// Inserting at position 0 reverses the order, so A, B, C become C, B, A.
		/// </summary>
		public ApplicationRuleCollection GetActiveRules (ref ArrayList BlockedRules)
		{
			ApplicationRuleCollection rules = new ApplicationRuleCollection();
			foreach (Rule r in this)
			{
				// A rule with no parent group is skipped.
				if (r.ParentRuleGroup != null && r.ParentRuleGroup.State != eState.Disabled && r.State != eState.Disabled && r is ApplicationRule)
				{
					if ((r as ApplicationRule).LaunchAllowed == eLaunchAllowedDenied.Denied) {
						BlockedRules.Add (new BlockRule ((r as ApplicationRule).ApplicationName.ApplicationRealFilename , r.Rid, (r as ApplicationRule).Lid.Lid));
					}
					rules.InsertNoRank(0, r);
				}

			}

			return rules;
		}
		public override void FromXml(XmlNode node,XmlGenerableEvent ev)
		{
			RuleCollection.FillApplicationRuleCollection (this,Type, node);
		}

		[Browsable (false)]
		public override Type Type
		{
			get
			{
				return typeof(ApplicationRule);
			}
		}
	}
}
