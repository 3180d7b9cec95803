/*
 * Holds ExtensionRuleGroup items and reloads them from XML: FromXml lets the base class read the
 * groups, then gives each rule still ranked -1 a rank from GenerateRank.
 * EnableApplicationIdentifierResolution hands the same handler to every group in List.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// A serializable collection of ExtensionRuleGroup.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class ExtensionRuleGroupCollection : RuleGroupCollection
	{
		public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
		{
			foreach (ExtensionRuleGroup ruleGroup in List) {
				ruleGroup.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
			}
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			
			foreach (Rule rule in Rules) {
				// Rules that already carry a rank keep it; only those left at -1 after loading are
				// renumbered, in the order Rules yields them.
				if (rule.Rank == -1) {
					rule.Rank = GenerateRank();
				}
			}
		}

		public override Type Type {
			get {
				return typeof(ExtensionRuleGroup);
			}
		}
	}
}
