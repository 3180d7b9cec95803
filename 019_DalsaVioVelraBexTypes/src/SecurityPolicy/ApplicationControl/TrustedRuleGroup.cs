/*
 * Groups trusted rules, and new rules in the group take a default path-style name. The copy
 * constructor copies the group's name and state, copies each rule, gives each copy a new
 * identifier list and attaches it to the new group. DeepCopy goes through that copy constructor.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	[ImageName("policy_application_trusted_rules")]
	public class TrustedRuleGroup : AppControlRuleGroup<TrustedRule, TrustedRuleCollection>
	{
		public TrustedRuleGroup()
		{
		}

		public TrustedRuleGroup(TrustedRuleGroup source) : this()
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			Name = source.Name;
			State = source.State;
			foreach (TrustedRule trustedRule in source.RuleCollection)
			{
				TrustedRule destinationRule = new TrustedRule(trustedRule);
				// Each copied rule gets its own identifier collection and does not share the
				// source rule's instance.
				destinationRule.ApplicationIdentifiersApplied = new ApplicationIdentifierLinkCollection(trustedRule.ApplicationIdentifiersApplied);
				destinationRule.ParentGroup = this;
				RuleCollection.Add(destinationRule);
			}
		}

		public override string DefaultRuleName
		{
			get
			{
				return @"*\application.exe";
			}
		}

		public override IGroup DeepCopy()
		{
			return new TrustedRuleGroup(this);
		}
	}
}
