using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// A security policy extension containing all rule groups for the application control
	/// </summary>

	public class SKApplicationControl : SKGpo,
		INotifyMemberChanged, IDynamicBrowsable, IRuleContainer, IIdBrowsable, IReservedId
	{
		#region Properties

		/// <summary>
		/// Gets or sets the policy unique identifier (GUID).
		/// </summary>
		public Guid PolicyGuid
		{
			get;
			set;
		}
		#endregion Properties

		/// <summary>
		///   Create a new policy with some default rule.
		/// </summary>
		public SKApplicationControl()
		{
			// All four parts are created here and their setters are private, so they are never
			// null for callers.
			ExtensionRuleGroupCollection = new ExtensionRuleGroupCollection();
			ApplicativeRuleGroupCollection = new ApplicativeRuleGroupCollection();
			TrustedRuleGroupCollection = new TrustedRuleGroupCollection();
			ApplicationControlBehavior = new ApplicationControlBehavior();
		}

		#region RulesForCategoryPageNodes
		/// <summary>
		/// a collection of groups of rule for applicative rules
		/// </summary>
		[Rank(1)]
		[LocalizableCategory("__g_desc_applirulefirewall__", 1, "policy_application_app_id")]
		public ApplicativeRuleGroupCollection ApplicativeRuleGroupCollection {
			get;
			private set;
		}
		
		/// <summary>
		/// a collection of group of rule for extension 
		/// </summary>
		[Rank(2)]
		[LocalizableCategory("__g_desc_extensionrulefirewall__", 2, "policy_application_extension")]
		public ExtensionRuleGroupCollection ExtensionRuleGroupCollection {
			get;
			private set;
		}
		
		/// <summary>
		/// a collection of group of rule for trusted rules
		/// </summary>
		[Rank(3)]
		[LocalizableCategory("__g_desc_trustrulefirewall__", 3, "policy_application_trusted_rules")]
		public TrustedRuleGroupCollection TrustedRuleGroupCollection {
			get;
			private set;
		}
		#endregion RulesForCategoryPageNodes
		
		/// <summary>
		/// properties for the general settings page
		/// </summary>
		[Rank(4)]
		[LocalizableCategory("__g_desc_generalsettings__", 4, "generic_action_settings")]
		public ApplicationControlBehavior ApplicationControlBehavior {
			get;
			private set;
		}

		/// <summary>
		/// The same handler is wired into all three rule group collections.
		/// </summary>
		public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
		{
			ApplicativeRuleGroupCollection.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
			ExtensionRuleGroupCollection.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
			TrustedRuleGroupCollection.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
		}

		#region Member handling

		/// <summary>
		/// Gets or sets the handler which calls NotifyMemberChanged of BrowseProperties Panel
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		public MemberChangedEventHandler NotifyCurrentPanel { 
			private get;
			set;
		}

		/// <summary>
		/// Updates the browsable attributes of the members; nothing to update here.
		/// </summary>
		public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
		{
		}
		#endregion Member handling

		#region Serialization

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Own attributes are read first, then the behaviour settings and the three group
			// collections from the same node.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(ApplicationControlBehavior, node);
			XmlUtils.CallFromXmlFor(ApplicativeRuleGroupCollection, node);
			XmlUtils.CallFromXmlFor(ExtensionRuleGroupCollection, node);
			XmlUtils.CallFromXmlFor(TrustedRuleGroupCollection, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Child elements are written in this order: behaviour, applicative groups, extension
			// groups, trusted groups.
			base.ToXmlCallBack(sender, w);
			ApplicationControlBehavior.ToXml(w);
			ApplicativeRuleGroupCollection.ToXml(w);
			ExtensionRuleGroupCollection.ToXml(w);
			TrustedRuleGroupCollection.ToXml(w);
		}

		/// <summary>
		/// Starts from a copy of this policy's entity data, loads the stored configuration over it,
		/// and then refreshes the MD5 so it matches the loaded content.
		/// </summary>
		public override SKGpo CreateGpoFromDatabaseInformation()
		{
			SKApplicationControl c = new SKApplicationControl();
			c.Clone(this);
			XmlUtils.LoadConfiguration(c, GetDatabaseData(), null);
			c.UpdateMD5();
			return c;
		}

		/// <summary>
		/// Throws when the entity is of any other type. Only PolicyGuid is copied on top of the
		/// base data.
		/// </summary>
		public override void Clone(SKEntity entity)
		{
			SKApplicationControl h = entity as SKApplicationControl;

			if (h == null)
				throw new ArgumentException("entity should be an SKApplicationControl", "entity");
			base.Clone(entity);
			this.PolicyGuid = h.PolicyGuid;
		}
		#endregion

		#region Group handling

		#region Add Group
		
		/// <summary>
		/// Returns null if the collection is missing or the name is empty. Otherwise
		/// GetNewGroupName derives the final name from the requested one before the group is added.
		/// </summary>
		protected static TGroup AddGroup<TGroup>(RuleGroupCollection groupCollection, string newGroupName) where TGroup : class, IGroup, new()
		{
			if (null == groupCollection || string.IsNullOrEmpty(newGroupName)) {
				return default(TGroup);
			}

			TGroup ruleGroup = new TGroup();
			ruleGroup.Name = groupCollection.GetNewGroupName(newGroupName);
			groupCollection.Add(ruleGroup);

			return ruleGroup;
		}
		
		/// <summary>
		/// Unlike the named overload, a null collection throws here. The group takes a generated
		/// default name.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
		protected static TGroup AddGroup<TGroup>(RuleGroupCollection groupCollection) where TGroup : class, IGroup, new ()
		{
			if (null == groupCollection) {
				throw new ArgumentNullException("groupCollection");
			}

			TGroup ruleGroup = new TGroup();
			ruleGroup.Name = groupCollection.GetNewGroupName();
			groupCollection.Add(ruleGroup);

			return ruleGroup;
		}
		
		#endregion AddGroup

		#region Delete group
		
		/// <summary>
		/// Deletes a specified group.
		/// </summary>
		/// <typeparam name="TGroup"></typeparam>
		/// <param name="groupCollection"></param>
		/// <param name="group">the group to delete</param>
		/// <returns>true if deleted, false if not</returns>
		protected static bool RemoveGroup<TGroup>(RuleGroupCollection groupCollection, TGroup group) where TGroup : IGroup
		{
			// Nothing is removed from an empty or null collection, for a null group, or for the
			// group whose name matches DefaultGroupName, so the default group can never be deleted
			// this way.
			if (null == groupCollection || 0 == groupCollection.Count || null == group
			    || group.Name == groupCollection.DefaultGroupName) {
				return false;
			}
			
			groupCollection.Remove(group);
			// keep the rules in the other groups in the same order when dealing with them as a whole
			groupCollection.EnsureRanksAreValid();
			return true;
		}
		#endregion Delete group

		#region Applicative Rule Groups
		/// <summary>
		/// Add an App identifier group with the specified name
		/// </summary>
		/// <param name="newGroupName">the name of the group</param>
		/// <returns>the added group</returns>
		public ApplicativeRuleGroup AddApplicativeRuleGroup(string newGroupName)
		{
			return AddGroup<ApplicativeRuleGroup>(ApplicativeRuleGroupCollection, newGroupName);
		}
		
		/// <summary>
		/// Adds an ApplicativeRuleGroup to the application identifier rule group collection and names it by default
		/// </summary>
		public void AddApplicativeRuleGroup()
		{
			AddGroup<ApplicativeRuleGroup>(ApplicativeRuleGroupCollection);
		}
		
		/// <summary>
		/// Deletes an specified Application Identifier group
		/// </summary>
		/// <param name="group">the group to delete</param>
		/// <returns>whether the group is removed or not</returns>
		public bool DeleteApplicativeRuleGroup(ApplicativeRuleGroup group)
		{
			return RemoveGroup(ApplicativeRuleGroupCollection, group);
		}
		#endregion Applicative Rule Groups

		#region Extension Rule Groups
		/// <summary>
		/// Add an Extensions Rule group with the specified name
		/// </summary>
		/// <param name="newGroupName">the name of the group</param>
		/// <returns>the added group</returns>
		public ExtensionRuleGroup AddExtensionRuleGroup(string newGroupName)
		{
			return AddGroup<ExtensionRuleGroup>(ExtensionRuleGroupCollection, newGroupName);
		}
		
		/// <summary>
		/// Adds an ExtensionRuleGroup to the extension rule group collection and names it by default
		/// </summary>
		public void AddExtensionRuleGroup()
		{
			AddGroup<ExtensionRuleGroup>(ExtensionRuleGroupCollection);
		}
		
		/// <summary>
		/// Deletes an specified Extensions Rule group
		/// </summary>
		/// <param name="group">the group to delete</param>
		/// <returns>whether the group is removed or not</returns>
		public bool DeleteExtensionRuleGroup(ExtensionRuleGroup group)
		{
			return RemoveGroup(ExtensionRuleGroupCollection, group);
		}
		#endregion Extension Rule Groups

		#region Trusted Rule Groups
		/// <summary>
		/// Add a trusted rule group with the specified name
		/// </summary>
		/// <param name="newGroupName">the name of the group</param>
		/// <returns>the added group</returns>
		public TrustedRuleGroup AddTrustedRuleGroup(string newGroupName)
		{
			return AddGroup<TrustedRuleGroup>(TrustedRuleGroupCollection, newGroupName);
		}
		
		/// <summary>
		/// Adds a trusted process rule group to the trusted process rule group collection and names it by default
		/// </summary>
		public void AddTrustedRuleGroup()
		{
			AddGroup<TrustedRuleGroup>(TrustedRuleGroupCollection);
		}
		
		/// <summary>
		/// Deletes a specified trusted rule group.
		/// </summary>
		/// <param name="group">the group to delete</param>
		/// <returns>whether the group is removed or not</returns>
		public bool DeleteTrustedRuleGroup(TrustedRuleGroup group)
		{
			return RemoveGroup(TrustedRuleGroupCollection, group);
		}
		#endregion Trusted Rule Groups
		#endregion Group handling
		#region Rules
		#region RulesWithoutId
		/// <summary>
		/// A list of rules that don't have Rids for all rules in this policy.
		/// </summary>
		public IEnumerable<Rule> RulesWithoutId {
			get {
				// Concatenated lazily in this order: extension, applicative, trusted. It reflects
				// the collections at the moment it is enumerated.
				return ExtensionRuleGroupCollection.RulesWithoutId.Concat(ApplicativeRuleGroupCollection.RulesWithoutId).Concat(TrustedRuleGroupCollection.RulesWithoutId);
			}
		}
		
		/// <summary>
		/// Clears the rids associated with the rules.  This is used
		/// when an export occurs, as we need to remove the rid
		/// information so that an import can't use it.
		/// </summary>
		public void ClearAllRulesRids()
		{
			// Clears the ids in all three rule collections. The behaviour part is not touched.
			ExtensionRuleGroupCollection.ClearAllRulesRids();
			ApplicativeRuleGroupCollection.ClearAllRulesRids();
			TrustedRuleGroupCollection.ClearAllRulesRids();
		}
		#endregion
		
		#region Rules property
		/// <summary>
		/// A list of every rule in all the collections
		/// </summary>
		public IEnumerable<Rule> Rules {
			get {
				// Lazy concatenation in the same order as RulesWithoutId.
				return ExtensionRuleGroupCollection.Rules.Concat(ApplicativeRuleGroupCollection.Rules).Concat(TrustedRuleGroupCollection.Rules);
			}
		}
		#endregion Rules property
		
		#region EnsureRanksAreValid
		/// <summary>
		/// Calls EnsureRanksAreValid in each group in the policy
		/// </summary>
		public void EnsureRanksAreValid()
		{
			// Each collection renumbers its own ranks; ranks are not unified across collections.
			ApplicativeRuleGroupCollection.EnsureRanksAreValid();
			ExtensionRuleGroupCollection.EnsureRanksAreValid();
			TrustedRuleGroupCollection.EnsureRanksAreValid();
		}
		#endregion EnsureRanksAreValid
		
		/// <summary>
		/// Not supported at policy level: ranks are generated by the rule group collections.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">always thrown</exception>
		public int GenerateRank()
		{
			// Callers must ask a specific group collection for a rank.
			throw new InvalidOperationException();
		}
		#endregion Rules
		#region IRulesContainer
		/// <summary>
		/// Finds rules with the same id in the policy.
		/// </summary>
		/// <param name="rid">the rule id for which to look</param>
		/// <returns>a collection of all things that have the same rule id, rules and groups</returns>
		public Collection<object> ContainsId(long rid)
		{
			// Checks each part in turn and stops at the first with a match. The policy itself is
			// added to that result. Returns null when nothing matches.
			Collection<object> resultCollection = ExtensionRuleGroupCollection.ContainsId(rid);
			if (resultCollection != null && resultCollection.Count > 0) {
				resultCollection.Add(this);
				return resultCollection;
			}
			resultCollection = ApplicativeRuleGroupCollection.ContainsId(rid);
			if (resultCollection != null && resultCollection.Count > 0) {
				resultCollection.Add(this);
				return resultCollection;
			}
			resultCollection = TrustedRuleGroupCollection.ContainsId(rid);
			if (resultCollection != null && resultCollection.Count > 0) {
				resultCollection.Add(this);
				return resultCollection;
			}
			resultCollection = ApplicationControlBehavior.ContainsId(rid);
			if (resultCollection != null && resultCollection.Count > 0) {
				resultCollection.Add(this);
				return resultCollection;
			}
			
			return null;
		}
		#endregion IRulesContainer
		#region IIdBrowsable
		/// <summary>
		/// The Rid of the app control
		/// </summary>
		[Browsable(false)]
		public long Id {
			get {
				// The policy id is stored on the behaviour object, so getting and setting both go
				// through it.
				return ApplicationControlBehavior.Id;
			}
			set {
				ApplicationControlBehavior.Id = value;
			}
		}
		#endregion IIdBrowsable
		#region IReservedId impl
		/// <summary>
		/// The number of rule ids reserved
		/// </summary>
		[Browsable(false)]
		public uint ReservedIdsCount {
			get {
				return ApplicationControlBehavior.ReservedIdsCount;
			}
		}
		#endregion
	}
}
