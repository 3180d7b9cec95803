/*
 * Models a trust rule as a set of EEnableState switches that start Disabled, two trust enums and
 * the applied application identifiers. Name is computed from those identifiers, while AdvPrivilege
 * and AdvSystem fold groups of switches into a single Enabled, Disabled or Custom value and push a
 * chosen value back to every switch of their group. Clone goes through the copy constructor,
 * CompareTo orders rules by Rank only, and FromXml and ToXmlCallBack load and save the switches as
 * XML attributes alongside the identifier data.
 */
using System;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public class TrustedRule : ApplicationControlRule
	{
		#region Properties
		
		/// <summary>
		/// Nothing is stored for the name: each read formats the current
		/// ApplicationIdentifiersApplied, so the text changes whenever the applied identifiers do.
		/// </summary>
		public override string Name {
			get {
				return ApplicationIdentifiersApplied.ToString();
			}
		}
		/// <summary>
		/// Has no initializer, so a new rule holds the enum's zero value rather than an explicit
		/// choice; the copy constructor and ToXmlCallBack carry it along.
		/// </summary>
		[LocalizableName("__g_column_trust_inheritance__")]
		[Rank(3)]
		[LocalizableEnumTypeConverter(new string[] { "__g_trust_inherit_process_children__", "__g_trust_inherit_process__" }, typeof(ETrustInheritance), typeof(GenericEnumTypeConverter))]//Do Not Localize
		[EnumDisplayControl(null, typeof(EnumDisplayControl), true, true, false, true)]
		public ETrustInheritance TrustInheritance {
			get;
			set;
		}

		/// <summary>
		/// Like TrustInheritance, starts at the enum's zero value and is copied and written as its
		/// own attribute.
		/// </summary>
		[LocalizableName("__g_column_trust_flow_behaviour__")]
		[Rank(4)]
		[LocalizableEnumTypeConverter(new string[] { "__g_trust_flow_accumulate_and_continue__", "__g_trust_flow_accumulate_and_break__" }, typeof(ETrustFlowBehaviour), typeof(GenericEnumTypeConverter))]//Do Not Localize
		[EnumDisplayControl(null, typeof(EnumDisplayControl), true, true, false, true)]
		public ETrustFlowBehaviour TrustFlowBehaviour {
			get;
			set;
		}

		/// <summary>
		/// Hidden from the property grid; derived from Privileges and Reboot and never stored
		/// itself.
		/// </summary>
		[EnumDisplayControl( // Do Not Localize
			new string[]{
				"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled", //Do Not Localize == Disabled
				"generic_notification_status_off"//Do Not Localize == No Control
			},
			typeof(EnumDisplayControl),
			false,
			true,
			true,
			true)]
		[TypeConverter(typeof(GenericEnumTypeConverter))]
		[Browsable(false)]
		public EEnabledDisabledCustom AdvPrivilege {
			get {					
				// Both Disabled gives Disabled and both Enabled gives Enabled; any other pair, for
				// example Privileges Enabled with Reboot Disabled, gives Custom.
				if (Privileges == EEnableState.Disabled
				    && Reboot == EEnableState.Disabled) {
					return EEnabledDisabledCustom.Disabled;
				} else if (Privileges == EEnableState.Enabled
				           && Reboot == EEnableState.Enabled) {
					return EEnabledDisabledCustom.Enabled;
				} else {
					return EEnabledDisabledCustom.Custom;
				}
			}
			set {
				EEnableState stateToSet;
				if (value == EEnabledDisabledCustom.Enabled) {
					stateToSet = EEnableState.Enabled;
				} else if (value == EEnabledDisabledCustom.Disabled) {
					stateToSet = EEnableState.Disabled;
				} else {
					// Custom has no single state to apply, so it is ignored: setting Custom while
					// both switches are Enabled leaves them as they are and the getter still
					// returns Enabled.
					return;
				}
				
				// Both switches receive the same state, so the getter then reads back exactly the
				// value that was set.
				Privileges = stateToSet;
				Reboot = stateToSet;
			}
		}

		/// <summary>
		/// The same derived tri-state as AdvPrivilege, but over Registry, ExecutionCtrl and Files,
		/// with allowed and denied image keys.
		/// </summary>
		[EnumDisplayControl( // Do Not Localize
			new string[]{
				"generic_notification_allowed", //Do Not Localize == Allowed
				"generic_notification_denied", //Do Not Localize == Denied
				"generic_notification_status_off"//Do Not Localize == No Control
			},
			typeof(EnumDisplayControl),
			false,
			true,
			true,
			true)]
		[TypeConverter(typeof(GenericEnumTypeConverter))]
		[Browsable(false)]
		public EEnabledDisabledCustom AdvSystem {
			get {					
				// All three must match: three Disabled give Disabled, three Enabled give Enabled,
				// and a mix such as Registry Enabled, ExecutionCtrl Enabled, Files Disabled gives
				// Custom.
				if (Registry == EEnableState.Disabled
				    && ExecutionCtrl == EEnableState.Disabled
				    && Files == EEnableState.Disabled) {
					return EEnabledDisabledCustom.Disabled;
				} else if (Registry == EEnableState.Enabled
				           && ExecutionCtrl == EEnableState.Enabled
				           && Files == EEnableState.Enabled) {
					return EEnabledDisabledCustom.Enabled;
				} else {
					return EEnabledDisabledCustom.Custom;
				}
			}
			set {
				EEnableState stateToSet;
				if (value == EEnabledDisabledCustom.Enabled) {
					stateToSet = EEnableState.Enabled;
				} else if (value == EEnabledDisabledCustom.Disabled) {
					stateToSet = EEnableState.Disabled;
				} else {
					// As in AdvPrivilege, a Custom assignment is dropped without changing any
					// switch.
					return;
				}
				
				// Only these three switches change; KeyLogging, Network and the others keep their
				// values.
				Registry = stateToSet;
				ExecutionCtrl = stateToSet;
				Files = stateToSet;
			}
		}
		
		#endregion Properties
		#region Methods - Public

		/// <summary>
		/// Compares by Rank alone, ascending, ignoring every other field: ranks 2 and 5 give -1,
		/// equal ranks give 0 even for different rules, and a null argument gives 1 so null sorts
		/// first.
		/// </summary>
		public override int CompareTo(Rule rule)
		{
			if (rule == null) {
				return 1;
			}
			
			if (Rank < rule.Rank) {
				return -1;
			} else if (Rank == rule.Rank) {
				return 0;
			} else {
			  	return 1;
			}
		}
		
		#endregion Methods - Public
		#region Constructors
		
		public TrustedRule()
		{
		}

		
		/// <summary>
		/// Clone relies on this constructor, so a new switch or setting added to the class needs
		/// its own copy line below.
		/// </summary>
		public TrustedRule(TrustedRule rule) : base(rule)
		{
			if (rule == null) {
				throw new ArgumentNullException("rule");
			}
			
			// Assigns the backing field a new ApplicationIdentifierLinkCollection built from the
			// source's identifiers, so the copy and the source do not share one collection object.
			_applicationIdentifiersApplied = new ApplicationIdentifierLinkCollection(rule.ApplicationIdentifiersApplied);
			AttachementSource = rule.AttachementSource;
			AttachementDestination = rule.AttachementDestination;
			ExecutionCtrl = rule.ExecutionCtrl;
			Files = rule.Files;
			Privileges = rule.Privileges;
			Registry = rule.Registry;
			KeyLogging = rule.KeyLogging;
			Network = rule.Network;
			OverFlow = rule.OverFlow;
			Reboot = rule.Reboot;
			ExeOnRemovable = rule.ExeOnRemovable;
			TrustInheritance = rule.TrustInheritance;
			TrustFlowBehaviour = rule.TrustFlowBehaviour;
			NoHooking = rule.NoHooking;
		}
		#endregion Constructors
		#region Members
		/// <summary>
		/// The Rank attributes give the column order, continuing after the two trust enums at 3 and
		/// 4; each switch from here down starts Disabled.
		/// </summary>
		[Rank(5)]
		[LocalizableName("__g_column_attchsrccontrol__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Attachement")]
		public EEnableState AttachementSource { get; set; } = EEnableState.Disabled;

		[Rank(6)]
		[LocalizableName("__g_column_attchdstcontrol__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Attachement")]
		public EEnableState AttachementDestination { get; set; } = EEnableState.Disabled;

		
		/// <summary>
		/// One of the three switches read and written through AdvSystem.
		/// </summary>
		[Rank(7)]
		[LocalizableName("__g_column_dllcontrol__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState ExecutionCtrl { get; set; } = EEnableState.Disabled;

		/// <summary>
		/// Also part of AdvSystem, with ExecutionCtrl and Files.
		/// </summary>
		[Rank(8)]
		[LocalizableName("__g_column_registry__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState Registry { get; set; } = EEnableState.Disabled;

		[Rank(9)]
		[LocalizableName("__g_column_network__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState Network { get; set; } = EEnableState.Disabled;

		/// <summary>
		/// Read and written through AdvPrivilege together with Reboot.
		/// </summary>
		[Rank(10)]
		[LocalizableName("__g_column_privilegescontrol__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState Privileges { get; set; } = EEnableState.Disabled;

		/// <summary>
		/// Third switch of the AdvSystem group.
		/// </summary>
		[Rank(11)]
		[LocalizableName("__g_column_files__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled 
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState Files { get; set; } = EEnableState.Disabled;

		[Rank(12)]
		[LocalizableName("__g_column_keyloggingcontrol__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState KeyLogging { get; set; } = EEnableState.Disabled;

		[Rank(13)]
		[LocalizableName("__g_column_overflowcontrol__")] //Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled 
				"generic_notification_disabled" //Do Not Localize == Disabled 
			}, typeof(EnumDisplayControl), false, true, true, true)]
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "OverFlow")]
		public EEnableState OverFlow { get; set; } = EEnableState.Disabled;

		/// <summary>
		/// Second switch of the AdvPrivilege group.
		/// </summary>
		[Rank(14)]
		[LocalizableName("__g_column_rebootcontrol__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState Reboot { get; set; } = EEnableState.Disabled;

		[Rank(15)]
		[LocalizableName("__g_column_exeonremovable__")]//Do Not Localize
		[EnumDisplayControl(new string[]{"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled" //Do Not Localize == Disabled
			}, typeof(EnumDisplayControl), false, true, true, true)]
		public EEnableState ExeOnRemovable { get; set; } = EEnableState.Disabled;

		/// <summary>
		/// Passes its display settings as named attribute properties instead of constructor
		/// arguments.
		/// </summary>
		[Rank(16)]
		[LocalizableName("__g_column_nohooking__")]//Do Not Localize
		[EnumDisplayControl(Images =
			new string[] {
				"generic_notification_enabled", //Do Not Localize == Enabled
				"generic_notification_disabled", //Do Not Localize == Disabled
			}, ControlType = typeof(EnumDisplayControl),
		                    DisplayString = false,
		                    Center = true,
		                    NoEditor = true,
		                    SingleClick = true)]
		public EEnableState NoHooking { get; set; } = EEnableState.Disabled;
		#endregion Members
		#region Serialization

		/// <summary>
		/// Fills this rule's properties from the node first, then hands the same node to
		/// ApplicationIdentifiersApplied so the identifier links load from it; ev is not used.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(ApplicationIdentifiersApplied, node);
		}

		/// <summary>
		/// All attributes are written before base.ToXmlCallBack, because XmlTextWriter accepts
		/// attributes on the current element only until content is written to it.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			XmlUtils.WriteAttribute(this, "Rank", Rank, w);
			// Rid is formatted with the invariant culture so the digits do not depend on the
			// machine's locale.
			XmlUtils.WriteAttribute(this, "Rid", Rid.ToString(CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "Description", Description, w);
			XmlUtils.WriteAttribute(this, "State", State, w);
			// AdvPrivilege and AdvSystem are not written; they are rebuilt from the individual
			// switches when read.
			XmlUtils.WriteAttribute(this, "TrustInheritance", TrustInheritance, w);
			XmlUtils.WriteAttribute(this, "TrustFlowBehaviour", TrustFlowBehaviour, w);
			XmlUtils.WriteAttribute(this, "AttachementSource", AttachementSource, w);
			XmlUtils.WriteAttribute(this, "AttachementDestination", AttachementDestination, w);
			XmlUtils.WriteAttribute(this, "ExecutionCtrl", ExecutionCtrl, w);
			XmlUtils.WriteAttribute(this, "Registry", Registry, w);
			XmlUtils.WriteAttribute(this, "Network", Network, w);
			XmlUtils.WriteAttribute(this, "Privileges", Privileges, w);
			XmlUtils.WriteAttribute(this, "Files", Files, w);
			XmlUtils.WriteAttribute(this, "KeyLogging", KeyLogging, w);
			XmlUtils.WriteAttribute(this, "OverFlow", OverFlow, w);
			XmlUtils.WriteAttribute(this, "Reboot", Reboot, w);
			XmlUtils.WriteAttribute(this, "ExeOnRemovable", ExeOnRemovable, w);
			XmlUtils.WriteAttribute(this, "NoHooking", NoHooking, w);
			base.ToXmlCallBack(sender, w);
		}

		#endregion
		#region Clone

		/// <summary>
		/// Produces a new TrustedRule with the same switches and trust settings and its own
		/// identifier collection object.
		/// </summary>
		public override Rule Clone()
		{
			return new TrustedRule(this);
		}
		#endregion Clone
	}
}
