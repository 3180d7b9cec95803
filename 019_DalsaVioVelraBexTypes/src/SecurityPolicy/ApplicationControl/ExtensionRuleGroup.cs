/*
 * Groups extension rules under a group image. Its copy constructor copies the group's name and
 * state and rebuilds each rule as an independent copy attached to the new group. DeepCopy goes
 * through that copy constructor, and new rules get "ext" as their default name.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	[ImageName("policy_application_extension")]
	public class ExtensionRuleGroup : AppControlRuleGroup<ExtensionRule, ExtensionRuleCollection>
	{
		public ExtensionRuleGroup()
		{
		}

		public ExtensionRuleGroup(ExtensionRuleGroup source) : this()
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			Name = source.Name;
			State = source.State;
			foreach (ExtensionRule sourceRule in source.RuleCollection)
			{
				ExtensionRule destinationRule = new ExtensionRule(sourceRule);
				// Replaces the identifier list set by the rule copy constructor with another new
				// collection built from the source rule's list.
				destinationRule.ApplicationIdentifiersApplied = new ApplicationIdentifierLinkCollection(sourceRule.ApplicationIdentifiersApplied);
				// Attaches the copy to this group so that its effective state follows the new
				// group.
				destinationRule.ParentGroup = this;
				RuleCollection.Add(destinationRule);
			}
		}

		public override string DefaultRuleName
		{
			get
			{
				return "ext";
			}
		}

		public override IGroup DeepCopy()
		{
			return new ExtensionRuleGroup(this);
		}
	}
}
