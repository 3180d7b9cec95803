/*
 * Bundles four policy sections (system behavior, removable devices, network security and
 * application control) into one policy object, and forwards each operation to all of them. Setting
 * DBState or Id pushes the value into every section. Id hands each section its own consecutive
 * block of reserved ids, sized by that section's ReservedIdsCount. XML reading and writing, rule
 * listing, rid clearing and rank checks each delegate to the four sections. Rule groups are
 * created and looked up by exact rule type, and null is returned for a type that is not handled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;

namespace DalsaVio.VelraBex.Types.SecurityPolicy
{
	/// <summary>
	/// Container for a security Policy
	/// </summary>
	[ImageName("policy_settings_security_policy")]
	public class SKSecurityPolicy : SKGpo, IRuleContainer, IReservedId, IIdBrowsable
	{
		#region const fields
		public const string ZipIdentifierSubfolder = "Identifiers/";
		public const string ZipCertificatesSubfolder = "Certificates/";
		#endregion

		#region private fields
		SKRemovableDevice _removableDevice;
		SKSystemBehavior _systemBehavior;
		SKNetworkSecurity _networkSecurity;
		SKApplicationControl _applicationControl;
		EDBState _dbState;
		#endregion

		#region public methods

		/// <summary>
		/// Only forwards the handler to the application control section; nothing on the policy
		/// object itself changes.
		/// </summary>
		public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
		{
			ApplicationControl.EnableApplicationIdentifierResolution(requestIdentifierEntriesHandler);
		}

		#endregion

		#region public properties

		[SkyDiffBrowsable(false)]
		[Browsable(false)]
		public override EDBState DBState
		{
			get
			{
				return _dbState;
			}
			// The backing field and all four sections are updated together. Replacing a section
			// later through its property does not copy DBState into the new section.
			set
			{
				_dbState = value;
				_systemBehavior.DBState = _dbState;
				_removableDevice.DBState = _dbState;
				_networkSecurity.DBState = _dbState;
				_applicationControl.DBState = _dbState;
			}
		}

		public override GpoType GpoType
		{
			get { return GpoType.SecurityPolicy; }
		}

		[LocalizableCategory("__g_gpo_tab_SystemBehavior__", 1, "generic_action_system_settings")]
		public SKSystemBehavior SystemBehavior
		{
			get { return _systemBehavior; }
			set { _systemBehavior = value; }
		}

		[LocalizableCategory("__g_gpo_tab_DeviceControl__", 2, "device_control")]
		public SKRemovableDevice RemovableDevice
		{
			get { return _removableDevice; }
			set { _removableDevice = value; }
		}

		[LocalizableCategory("__g_column_network__security__", 1, "generic_network_network")]
		public SKNetworkSecurity NetworkSecurity
		{
			get { return _networkSecurity; }
			set { _networkSecurity = value; }
		}

		[LocalizableCategory("__g_gpo_applicative_rules__", 1, "policy_application_app_rules")]
		public SKApplicationControl ApplicationControl
		{
			get { return _applicationControl; }
			set { _applicationControl = value; }
		}

		#endregion

		#region public methods

		/// <summary>
		/// Builds a new policy, calls Clone with this policy, then loads configuration from
		/// GetDatabaseData. The MD5 is refreshed last, so the hash covers the loaded content rather
		/// than the cloned state.
		/// </summary>
		public override SKGpo CreateGpoFromDatabaseInformation()
		{
			SKSecurityPolicy sg = new SKSecurityPolicy();
			sg.Clone(this);
			sg.LoadConfiguration(GetDatabaseData());
			sg.UpdateMD5();
			return sg;
		}

		/// <summary>
		/// Matches the exact type, so a subclass of these rule types, or a null type, gets null.
		/// NetworkFirewallRule groups go to network security; the other three rule types go to
		/// application control.
		/// </summary>
		public IGroup CreateGroup(string groupName, Type ruleType)
		{
			if (ruleType != null)
			{
				if (ruleType == typeof(ApplicativeRule)) { return ApplicationControl.AddApplicativeRuleGroup(groupName); }
				else if (ruleType == typeof(ExtensionRule)) { return ApplicationControl.AddExtensionRuleGroup(groupName); }
				else if (ruleType == typeof(TrustedRule)) { return ApplicationControl.AddTrustedRuleGroup(groupName); }
				else if (ruleType == typeof(NetworkFirewallRule)) { return NetworkSecurity.AddNetworkFirewallGroup(groupName); }
			}
			return null;
		}

		/// <summary>
		/// Returns null for a null argument, an unmatched type, or a group of the wrong class. For
		/// firewall rules the group is itself the collection and is returned as is.
		/// </summary>
		public static RuleCollection GetCollection(Type ruleType, IGroup group)
		{
			if (ruleType != null && group != null)
			{
				if (ruleType == typeof(ApplicativeRule)) { var g = group as ApplicativeRuleGroup; if (g != null) return g.RuleCollection; }
				else if (ruleType == typeof(ExtensionRule)) { var g = group as ExtensionRuleGroup; if (g != null) return g.RuleCollection; }
				else if (ruleType == typeof(TrustedRule)) { var g = group as TrustedRuleGroup; if (g != null) return g.RuleCollection; }
				else if (ruleType == typeof(NetworkFirewallRule)) { var g = group as NetworkFirewallRuleCollection; if (g != null) return g; }
			}
			return null;
		}

		#endregion

		#region constructors
		public SKSecurityPolicy()
			: base()
		{
			_systemBehavior = new SKSystemBehavior();
			_removableDevice = new SKRemovableDevice();
			_networkSecurity = new SKNetworkSecurity();
			_applicationControl = new SKApplicationControl();
			// Copies the Guid value as it is at construction time.
			_applicationControl.PolicyGuid = Guid;
		}
		#endregion

		public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
		{
			// The policy's own properties are filled first; then each section reads its part from
			// the same node.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(_systemBehavior, node);
			XmlUtils.CallFromXmlFor(_removableDevice, node);
			XmlUtils.CallFromXmlFor(_networkSecurity, node);
			XmlUtils.CallFromXmlFor(_applicationControl, node);
		}

		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			long version = Version;
			XmlUtils.WriteAttribute(this, "Version", version.ToString(), w);
			// The date is taken from the clock at write time in invariant yyyyMMdd form, so
			// writing the same policy on different days gives different output.
			XmlUtils.WriteAttribute(this, "Date", DateTime.Now.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			XmlUtils.WriteAttribute(this, "Id", Id, w);

			// Sections are written after all attributes because XmlTextWriter cannot add
			// attributes to an element once child content has been written.
			_systemBehavior.ToXml(w);
			_removableDevice.ToXml(w);
			_networkSecurity.ToXml(w);
			_applicationControl.ToXml(w);
		}

		/// <summary>
		/// Sections are checked in the same order as in the Id setter, and the first non-empty
		/// match wins. The policy is appended to the end of that match, so the result runs from the
		/// innermost owner out to the policy.
		/// </summary>
		public System.Collections.ObjectModel.Collection<object> ContainsId(long rid)
		{
			var collection = _removableDevice.ContainsId(rid);
			if (collection != null && collection.Count > 0)
			{
				collection.Add(this);
				return collection;
			}

			collection = _systemBehavior.ContainsId(rid);
			if (collection != null && collection.Count > 0)
			{
				collection.Add(this);
				return collection;
			}

			collection = _networkSecurity.ContainsId(rid);
			if (collection != null && collection.Count > 0)
			{
				collection.Add(this);
				return collection;
			}

			collection = _applicationControl.ContainsId(rid);
			if (collection != null && collection.Count > 0)
			{
				collection.Add(this);
				return collection;
			}
			// Covers a rid inside the policy's total block that no section claimed. For example,
			// with Id 100 and a total of 30 reserved ids, rid 129 returns just this policy and rid
			// 130 returns null.
			if (rid >= Id && rid < (Id + ReservedIdsCount))
			{
				return new System.Collections.ObjectModel.Collection<object> { this };
			}
			return null;
		}

		public IEnumerable<Rule> RulesWithoutId
		{
			get
			{
				// The concatenation is lazy, so each enumeration reads the sections' current
				// rules.
				return _removableDevice.RulesWithoutId
					   .Concat(_systemBehavior.RulesWithoutId)
					   .Concat(_networkSecurity.RulesWithoutId)
					   .Concat(_applicationControl.RulesWithoutId);
			}
		}

		/// <summary>
		/// -1 marks a policy with no rid assigned. ClearAllRulesRids writes the field directly, so
		/// the Id setter does not run; each section clears its own rids instead.
		/// </summary>
		private long _id = -1;

		public void ClearAllRulesRids()
		{
			_id = -1;
			_removableDevice.ClearAllRulesRids();
			_systemBehavior.ClearAllRulesRids();
			_networkSecurity.ClearAllRulesRids();
			_applicationControl.ClearAllRulesRids();
		}

		public IEnumerable<Rule> Rules
		{
			get
			{
				return _removableDevice.Rules.Concat(_systemBehavior.Rules)
					   .Concat(_networkSecurity.Rules)
					   .Concat(_applicationControl.Rules);
			}
		}

		public void EnsureRanksAreValid()
		{
			RemovableDevice.EnsureRanksAreValid();
			SystemBehavior.EnsureRanksAreValid();
			NetworkSecurity.EnsureRanksAreValid();
			ApplicationControl.EnsureRanksAreValid();
		}

		/// <summary>
		/// Always throws InvalidOperationException; the policy does not produce ranks itself.
		/// </summary>
		public int GenerateRank()
		{
			throw new InvalidOperationException();
		}

		public bool SynchronizeWarningState()
		{
			// Only the application control's applicative rule groups are synchronized. The result
			// is true when any sub-configuration changed.
			return SynchronizeGroupsWarningState(_applicationControl.ApplicativeRuleGroupCollection);
		}

		private static bool SynchronizeGroupsWarningState(IGroupCollection groupCollection)
		{
			// ToList makes every rule be processed before Any runs; without it, Any would stop at
			// the first true and leave later rules unsynchronized.
			return groupCollection.Rules
				.Select(rule => UpdateApplicativeRulesState(rule as ApplicativeRule, Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState.Warning,
				                                            new List<Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState> { Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState.Disabled }
				                                           )
				).ToList().Any(x => x);
		}

		private static bool UpdateApplicativeRulesState(ApplicativeRule appRule, Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState newState,
		                                                List<Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.ERuleState> skippedStates)
		{
			// Only rules whose own state already equals newState are propagated to their children;
			// every other rule, including null or non-applicative ones, returns false untouched.
			if (appRule == null || appRule.State != newState)
				return false;

			var hasChanged = false;

			if (appRule.RegistryConfig != null && appRule.RegistryConfig.Count > 0)
			{
				foreach (Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationRegistryConf conf in appRule.RegistryConfig)
				{
					// With newState Warning and Disabled skipped, a configuration already in
					// Warning or Disabled is left alone, and one in any other state becomes
					// Warning and marks the rule as changed.
					if (conf.State != newState && !skippedStates.Contains(conf.State))
					{
						conf.State = newState;
						hasChanged = true;
					}
				}
			}

			if (appRule.FileConfig != null && appRule.FileConfig.Count > 0)
			{
				foreach (Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationFileConf conf in appRule.FileConfig)
				{
					if (conf.State != newState && !skippedStates.Contains(conf.State))
					{
						conf.State = newState;
						hasChanged = true;
					}
				}
			}

			if (appRule.NetworkConfs != null && appRule.NetworkConfs.Count > 0)
			{
				foreach (Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationNetworkConf conf in appRule.NetworkConfs)
				{
					if (conf.State != newState && !skippedStates.Contains(conf.State))
					{
						conf.State = newState;
						hasChanged = true;
					}
				}
			}

			return hasChanged;
		}

		#region IReservedId overload
		[Browsable(false)]
		public long Id
		{
			get
			{
				return _id;
			}
			// Blocks are laid out back to back. For example, with value 1000 and removable, system
			// and network reserving 10, 20 and 5 ids, the sections start at 1000, 1030 and 1035.
			// The policy's own Id equals the removable section's start.
			set
			{
				_id = value;

				long id = value; // starting rid
				_removableDevice.Id = id;
				id += _removableDevice.ReservedIdsCount;

				_systemBehavior.Id = id;
				id += _systemBehavior.ReservedIdsCount;

				_networkSecurity.Id = id;
				id += _networkSecurity.ReservedIdsCount;

				_applicationControl.Id = id;
			}
		}

		[Browsable(false)]
		public uint ReservedIdsCount
		{
			get
			{
				// The total matches the blocks handed out by the Id setter, so the policy's range
				// [Id, Id + ReservedIdsCount) exactly spans its sections.
				return (0u
					+ _removableDevice.ReservedIdsCount
					+ _systemBehavior.ReservedIdsCount
					+ _networkSecurity.ReservedIdsCount
					+ _applicationControl.ReservedIdsCount
					);
			}
		}
		#endregion
	}
}
