/*
 * Holds and deserializes TrustedRuleGroup items. FromXml lets the base class load the groups, then
 * assigns a generated rank to any rule still at -1; EnableApplicationIdentifierResolution hands
 * one handler to each group.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// A serializable collection of TrustedRuleGroup
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class TrustedRuleGroupCollection : RuleGroupCollection
	{
		#region Fields - Public
		
		/// <summary>
		/// Type of collection elements: <see cref="TrustedRuleGroup"/>
		/// </summary>
		public static Type CollectionType {
			get {
				return typeof(TrustedRuleGroup);
			}
		}
		#endregion Fields - Public
		
		public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
		{
			// The foreach casts each List entry to TrustedRuleGroup, so an element of another type
			// would throw InvalidCastException here.
			foreach (TrustedRuleGroup ruleGroup in List) {
				ruleGroup.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
			}
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Base loading must come first so that Rules already holds the deserialized rules
			// checked below.
			base.FromXml(node, ev);
			
			foreach (Rule rule in Rules) {
				if (rule.Rank == -1) {
					rule.Rank = GenerateRank();
				}
			}
		}

		public override Type Type {
			get {
				return typeof(TrustedRuleGroup);
			}
		}
	}
}
