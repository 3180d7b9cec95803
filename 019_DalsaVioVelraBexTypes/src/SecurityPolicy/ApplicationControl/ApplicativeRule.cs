/*
 * Models one application-control rule that is keyed by the application identifiers it applies to
 * and carries a launch verdict, a log id, a three-way state, and registry, network and file
 * sub-configurations. Each sub-collection is kept pointed back at this rule through its
 * ParentRule, both in the constructors and in every property setter. The state is stored in full
 * here, and only an enabled or disabled view is pushed into the base class. Loading fills the
 * rule's own values first and then each nested collection. Saving writes the attributes and then
 * the nested collections.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public sealed class ApplicativeRule : ApplicationControlRule
	{
		private eAllowedDenied _LaunchAllowed;
		/// <summary>
		/// Keeps the full three-way value, including the test state, which the base EEnableState
		/// cannot hold.
		/// </summary>
		private ERuleState _State;

		/// <summary>
		/// Orders rules by Rank ascending, and a null rule sorts before any rule: a rule of Rank 3
		/// against Rank 5 gives -1, Rank 5 against Rank 5 gives 0.
		/// </summary>
		public override int CompareTo(Rule rule)
		{
			if (rule == null)
			{
				return 1;
			}
			if (Rank < rule.Rank)
			{
				return -1;
			}
			else
			{
				if (Rank == rule.Rank)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
		}

		/// <summary>
		/// These initial instances have no parent, and the parameterless constructor replaces them
		/// with collections bound to this rule.
		/// </summary>
		private ApplicationRegistryConfCollection _registryConfig = new ApplicationRegistryConfCollection();

		private ApplicationNetworkConfCollection _NetworkConfs = new ApplicationNetworkConfCollection();

		private ApplicationFileConfCollection _FileConfig = new ApplicationFileConfCollection();

		/// <summary>
		/// Builds empty collections that are given this rule as their owner.
		/// </summary>
		public ApplicativeRule()
		{
			_NetworkConfs = new ApplicationNetworkConfCollection(this);
			_FileConfig = new ApplicationFileConfCollection(this);
			_registryConfig = new ApplicationRegistryConfCollection(this);
		}

		/// <summary>
		/// Gives the copy its own collection instances, built from the source's. Assigning through
		/// the properties rebinds each collection's ParentRule to the copy and not to the source.
		/// </summary>
		public ApplicativeRule(ApplicativeRule rule) : base(rule)
		{
			if (rule == null)
			{
				throw new ArgumentNullException("rule");
			}
			// The Name setter discards its value, so this line has no effect, and the name of the
			// copy comes from the identifier list copied below.
			Name = rule.Name;
			LogId = rule.LogId;
			_applicationIdentifiersApplied = new ApplicationIdentifierLinkCollection(rule.ApplicationIdentifiersApplied);
			RegistryConfig = new ApplicationRegistryConfCollection(rule._registryConfig);
			NetworkConfs = new ApplicationNetworkConfCollection(rule._NetworkConfs);
			FileConfig = new ApplicationFileConfCollection(rule._FileConfig);
			_LaunchAllowed = rule._LaunchAllowed;
			_State = rule.State;
		}

		/// <summary>
		/// The display name is always derived from ApplicationIdentifiersApplied, and assignments
		/// are ignored so that the two cannot drift apart.
		/// </summary>
		public override string Name
		{
			get
			{
				return ApplicationIdentifiersApplied.ToString();
			}
			set
			{
			}
		}

		[LocalizableName("__g_column_log__")]
		[Rank(10)]
		[LocalizableCategory("__g_column_log__", RulesTabPageIndex.Action, "generic_action_settings")]
		[TypeConverter(typeof(RuleLidTypeConverter))]
		[Editor(typeof(RuleLidTypeEditor), typeof(UITypeEditor))]
		public RuleLid LogId
		{
			get
			{
				return _Lid;
			}
			set
			{
				_Lid = value;
			}
		}

		/// <summary>
		/// Unlike Name, this guards against a missing identifier collection and returns null in
		/// that case.
		/// </summary>
		public override string RuleName
		{
			get
			{
				if (_applicationIdentifiersApplied != null)
				{
					return _applicationIdentifiersApplied.ToString();
				}
				else
				{
					return null;
				}
			}
			set
			{
			}
		}

		[TypeConverter(typeof(ApplicationRegistryConfCollectionTypeConverter))]
		[Editor(typeof(ApplicationRegistryConfCollectionUITypeEditor), typeof(UITypeEditor))]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[LocalizableName("__g_column_registry__")]
		[Rank(7)]
		[LocalizableCategory("__g_column_registry__", RulesTabPageIndex.Registry, "policy_control_registry")]
		public ApplicationRegistryConfCollection RegistryConfig
		{
			get
			{
				return _registryConfig;
			}
			// A null value keeps the current collection, but that collection is still re-parented
			// to this rule.
			set
			{
				if (value != null)
				{
					_registryConfig = value;
				}
				_registryConfig.ParentRule = this;
			}
		}

		[TypeConverter(typeof(ApplicationNetworkConfCollectionTypeConverter))]
		[Editor(typeof(ApplicationNetworkConfCollectionUITypeEditor), typeof(UITypeEditor))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Confs")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[LocalizableName("__g_column_network__")]
		[Rank(6)]
		[LocalizableCategory("__g_column_network__", RulesTabPageIndex.Network, "generic_network_network")]
		public ApplicationNetworkConfCollection NetworkConfs
		{
			get
			{
				return _NetworkConfs;
			}
			set
			{
				if (value != null)
				{
					_NetworkConfs = value;
				}
				_NetworkConfs.ParentRule = this;
			}
		}

		[TypeConverter(typeof(ApplicationFileConfCollectionTypeConverter))]
		[Editor(typeof(ApplicationFileConfCollectionUITypeEditor), typeof(UITypeEditor))]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[LocalizableName("__g_column_files__")]
		[Rank(5)]
		[LocalizableCategory("__g_column_files__", RulesTabPageIndex.File, "generic_data_file")]
		public ApplicationFileConfCollection FileConfig
		{
			get
			{
				return _FileConfig;
			}
			set
			{
				if (value != null)
				{
					_FileConfig = value;
				}
				_FileConfig.ParentRule = this;
			}
		}

		[EnumDisplayControl(new string[] {
			"generic_notification_allowed",
			"generic_notification_denied"
		}, typeof(EnumDisplayControl), false, true, true, false)]
		[LocalizableName("__g_column_execution__")]
		[Rank(3)]
		public eAllowedDenied LaunchAllowed
		{
			get
			{
				return _LaunchAllowed;
			}
			set
			{
				_LaunchAllowed = value;
			}
		}

		[EnumDisplayControl(new string[] {
			"generic_notification_enabled",
			"generic_notification_disabled",
			"policy_control_test"
		}, typeof(ERuleState), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverterAttribute(new string[] {
			"Enabled",
			"Disabled",
			"__cnx_state_rulewarning__"
		}, typeof(ERuleState), typeof(GenericEnumTypeConverter))]
		[LocalizableName("__g_column_state__")]
		[Rank(1)]
		public ERuleState State
		{
			get
			{
				return _State;
			}
			// Maps the third, test state onto an enabled base state. Setting it leaves base.State
			// Enabled while this property still reports the test value, and only Disabled turns
			// the base off.
			set
			{
				if (value == ERuleState.Disabled)
				{
					base.State = EEnableState.Disabled;
				}
				else
				{
					base.State = EEnableState.Enabled;
				}
				_State = value;
			}
		}

		[EnumDisplayControl(new string[] {
			"generic_notification_enabled",
			"generic_notification_disabled",
			"policy_control_test"
		}, typeof(ERuleState),
		 typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverterAttribute(new string[] {
			"Enabled",
			"Disabled",
			"__cnx_state_rulewarning__"
		}, typeof(ERuleState), typeof(GenericEnumTypeConverter))]
		[LocalizableName("__g_column_state__")]
		[Rank(1)]
		public ERuleState EffectiveState
		{
			// A disabled parent group overrides the rule's own value. A rule in the test state
			// inside a disabled group reads as Disabled, and a rule with no group reads as its own
			// State.
			get
			{
				if (ParentGroup == null || ParentGroup.State != EEnableState.Disabled)
				{
					return State;
				}
				return ERuleState.Disabled;
			}
			// Writes only the rule's own State, so the value read back can still be Disabled while
			// the group is disabled.
			set
			{
				State = value;
			}
		}

		/// <summary>
		/// Reads this object's own values first and then feeds the same node to each nested
		/// collection and to the log id, so that each one can pick out its own part.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(ApplicationIdentifiersApplied, node);
			XmlUtils.CallFromXmlFor(RegistryConfig, node);
			XmlUtils.CallFromXmlFor(_NetworkConfs, node);
			XmlUtils.CallFromXmlFor(_FileConfig, node);
			XmlUtils.CallFromXmlFor(LogId, node);
		}

		/// <summary>
		/// Writes all attributes before the nested collections write their elements, because
		/// XmlTextWriter cannot add an attribute to an element once its content has begun.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			XmlUtils.WriteAttribute(this, "Rank", Rank, w);
			XmlUtils.WriteAttribute(this, "Description", Description, w);
			XmlUtils.WriteAttribute(this, "State", State, w);
			XmlUtils.WriteAttribute(this, "LaunchAllowed", LaunchAllowed, w);
			XmlUtils.WriteAttribute(this, "Rid", Rid, w);
			NetworkConfs.ToXml(w);
			FileConfig.ToXml(w);
			RegistryConfig.ToXml(w);
			LogId.ToXml(w);
			base.ToXmlCallBack(sender, w);
		}

		/// <summary>
		/// Clones through the copy constructor, so the clone does not share collection instances
		/// with this rule.
		/// </summary>
		public override Rule Clone()
		{
			return new ApplicativeRule(this);
		}
	}
}
