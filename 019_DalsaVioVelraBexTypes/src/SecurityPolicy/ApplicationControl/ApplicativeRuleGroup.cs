/*
 * Groups applicative rules and holds those groups in a collection. The collection passes an
 * identifier-resolution handler down to every group, and after loading from XML it gives a
 * generated rank to any rule that still has Rank -1. A group's copy constructor rebuilds each rule
 * through the rule copy constructor and attaches each copy to the new group.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class ApplicativeRuleGroupCollection : RuleGroupCollection
	{
		public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
		{
			// The foreach casts every item to ApplicativeRuleGroup, so an item of any other type
			// throws InvalidCastException.
			foreach (ApplicativeRuleGroup group in this.List)
			{
				group.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
			}
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			// Runs after the base load so that rules read without a rank, which hold -1, receive a
			// fresh rank before the collection is used.
			foreach (Rule rule in Rules)
			{
				if (rule.Rank == -1)
				{
					rule.Rank = GenerateRank();
				}
			}
		}

		public override System.Type Type
		{
			get
			{
				return typeof(ApplicativeRuleGroup);
			}
		}
	}

	[ImageName("policy_application_app_control")]
	public class ApplicativeRuleGroup : AppControlRuleGroup<ApplicativeRule, ApplicativeRuleCollection>
	{
		public ApplicativeRuleGroup() : base()
		{
		}

		/// <summary>
		/// Copies the name, the state and each rule. Setting ParentGroup to the new group makes
		/// each copied rule's EffectiveState follow the copy's state and not the source group's.
		/// </summary>
		public ApplicativeRuleGroup(ApplicativeRuleGroup source) : this()
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			Name = source.Name;
			State = source.State;
			foreach (ApplicativeRule sourceRule in source.RuleCollection)
			{
				ApplicativeRule destinationRule = new ApplicativeRule(sourceRule);
				destinationRule.ApplicationIdentifiersApplied = new ApplicationIdentifierLinkCollection(sourceRule.ApplicationIdentifiersApplied);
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
			return new ApplicativeRuleGroup(this);
		}
	}
}
