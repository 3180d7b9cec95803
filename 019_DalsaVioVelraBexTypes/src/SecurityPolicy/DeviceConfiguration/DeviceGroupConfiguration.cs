/*
 * Models one device group in a security policy, which owns a settings object, a rule collection
 * and an access-list collection, and subscribes to the settings' change events in both
 * constructors. Before a settings member changes, Settings_MemberChanging walks every group in the
 * parent collection and either clears rules or cancels the change. After a change,
 * SettingsMemberChanged adds a default CD/DVD rule to an empty group. Access lists are read and
 * written only for CD/DVD groups, and the saved state is EffectiveState, which the owning device
 * can force to Disabled.
 */
#region NAMESPACES
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Utils;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

#endregion

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration
{
	[ImageName("hardware_device")]
	public class DeviceGroupConfiguration : SKObject, IGroup, IEquatable<IGroup>, IGuidIdentifiable, IIdBrowsable, IRuleContainer
	{
		#region PROPERTIES

		[Browsable(false)]
		public const string DefaultGroupName = "Default Group";

		private EEnableState _State;

		public string DefaultRuleName
		{
			// Device groups have no default rule name, so this getter always returns an empty
			// string.
			get { return string.Empty; }
		}

		/// <summary>
		/// Each new instance gets a fresh Guid, and Equals(IGroup) compares only this value; the
		/// copy constructor does not copy it, so a DeepCopy is not equal to its source.
		/// </summary>
		private Guid _guid = Guid.NewGuid();

		[Browsable(false)]
		public EDeviceFamily Family { get; set; }

		// A Guid associated with the group 
		[Browsable(false)]
		public Guid Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		// A reference to the device collection which contains the group
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[Browsable(false)]
		public IGroupCollection ParentCollection { get; set; }

		// Settings of the current instance
		[LocalizableCategory("__devicegroup_settings_group__", 0, "device_control")]
		public DeviceGroupSettings Settings { get; set; }

		// Rule collection of the current instance
		[Browsable(false)]
		[LocalizableCategory("__g_desc_rules__", 1, "policy_settings_encryption_settings")]
		public DeviceGroupRuleCollection RuleCollection { get; private set; }

		// Acl collection of the current instance
		[Browsable(false)]
		[LocalizableCategory("__g_desc_extensionrulefirewall__", 2, "policy_application_extension")]
		public DeviceGroupAclCollection AclCollection { get; private set; }

		// State of the instance
		[Browsable(false)]
		public override EEnableState State
		{
			get { return _State; }
			set { _State = value; }
		}
		
		// Returns the actual state of the device group
		[Browsable(false)]
		public EEnableState EffectiveState
		{
			get
			{
				// The override applies only when the parent is a
				// DeviceGroupConfigurationCollection and its device's encryption settings have
				// ActivateGroups set to Disabled; any null link in that chain falls back to State.
				var collection = ParentCollection as DeviceGroupConfigurationCollection;
				if (collection != null &&
					collection.Parent != null &&
					collection.Parent.DeviceSettingsEncryption != null &&
					collection.Parent.DeviceSettingsEncryption.ActivateGroups == eEnabledDisabled.Disabled)
					return EEnableState.Disabled;
				return State;
			}
		}

		[Browsable(false)]
		public Color StateColor
		{
			get
			{
				if (State == EEnableState.Disabled)
					return DisabledColor;
				// Any state other than Disabled or Enabled is drawn in the normal control text
				// colour.
				return State == EEnableState.Enabled ? EnabledColor : Colors.ControlText;
			}
		}
		
		private string _name = String.Empty;
		[Browsable(false)]
		[LocalizableName("__g_column_group__")]
		public string Name
		{
			get { return _name; }
			set
			{
				// The new name is stored only if no MemberChanging subscriber cancels it; a
				// rejected name silently keeps the old value.
				if (CanChangeMember("name", value, _name))
				{
					_name = value;
				}
			}
		}

		// description
		[Browsable(false)]
		public string Description { get; set; } = String.Empty;

		RuleCollection IGroup.RuleCollection
		{
			get { return RuleCollection; }
		}

		#endregion

		#region EVENTS

		public event MemberChangingEventHandler MemberChanging;

		#endregion

		#region CONSTRUCTORS

		public DeviceGroupConfiguration()
		{
			// Settings and rules get a back-reference to this group; the access-list collection
			// gets none.
			Settings = new DeviceGroupSettings { ParentGroupConfiguration = this };
			RuleCollection = new DeviceGroupRuleCollection { ParentRuleGroup = this };
			AclCollection = new DeviceGroupAclCollection();
			// This must run after Settings is assigned, because it subscribes to that object's
			// events.
			InitializeCallbacks();
		}

		public DeviceGroupConfiguration(DeviceGroupConfiguration source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			// Name goes through its setter, but a new instance has no MemberChanging subscribers
			// yet, so the source name is always taken.
			Name = source.Name;
			State = source.State;
			Settings = new DeviceGroupSettings(source.Settings);
			RuleCollection = new DeviceGroupRuleCollection(source.RuleCollection) {ParentRuleGroup = this};
			AclCollection = new DeviceGroupAclCollection(source.AclCollection);
			InitializeCallbacks();
		}

		private void InitializeCallbacks()
		{
			Settings.MemberChanging += Settings_MemberChanging;
			Settings.MemberChanged += SettingsMemberChanged;
		}

		/// <summary>
		/// Runs before a settings member changes and may veto it through e.Cancel; it does nothing
		/// unless the group belongs to a DeviceGroupConfigurationCollection.
		/// </summary>
		void Settings_MemberChanging(object sender, MemberChangingEventArgs e)
		{
			if (ParentCollection == null)
			{
				return;
			}
			var groupCollection = ParentCollection as DeviceGroupConfigurationCollection;
			if (groupCollection == null)
			{
				return;
			}
			// This group is included in the loop. When the family changes away from CD/DVD, every
			// group loses its own rules. Otherwise the change is cancelled if this group already
			// has rules, or if it is CD/DVD and another CD/DVD group exists. For example, renaming
			// a setting on a group with one rule is cancelled on the first iteration.
			foreach (DeviceGroupConfiguration otherGroup in groupCollection)
			{
				// If we change from cddvd to another device type, delete the rules of every group
				if ((string.Compare(e.PropertyName, "family", StringComparison.Ordinal) == 0) &&
					((EDeviceFamily)e.OldValue == EDeviceFamily.CDDvd))
				{
					// Matching rules are collected first and removed afterwards, so the rule
					// collection is not modified while it is being enumerated.
					List<DeviceGroupRule> listToDelete = new List<DeviceGroupRule>();
					foreach (DeviceGroupRule rule in otherGroup.RuleCollection)
					{
						if (rule.ParentGroup.Equals(otherGroup))
						{
							listToDelete.Add(rule);
						}
					}
					foreach (var rule in listToDelete)
					{
						otherGroup.RuleCollection.Remove(rule);
					}
				}
				else if (RuleCollection.Count > 0 ||
					(Settings.Family == EDeviceFamily.CDDvd &&
					otherGroup.Settings.Family == EDeviceFamily.CDDvd &&
					!otherGroup.Equals(this))) // We don't want another CDDVD group
				{
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// Runs after a settings member changes. It adds a default rule only for a group that is in
		/// a collection, has no rules, and whose sender settings now have the CD/DVD family.
		/// </summary>
		private void SettingsMemberChanged(object sender, MemberChangedEventArgs e)
		{
			if (ParentCollection == null)
			{
				return;
			}
			if (RuleCollection.Count > 0)
			{
				return;
			}
			var settings = sender as DeviceGroupSettings;
			if (settings != null && settings.Family == EDeviceFamily.CDDvd)
			{
				// Auto-generate the default rule
				DeviceGroupRule rule = new DeviceGroupRule();
				rule.DeviceType = EDeviceType.CDDvd;
				// The existence check keeps the default rule from being added twice, and the new
				// rule is then parented to the collection's owning group.
				if (!RuleCollection.ItemExist(rule))
				{
					RuleCollection.Add(rule);
					rule.ParentGroup = RuleCollection.ParentRuleGroup;
				}
			}
		}

		#endregion

		#region MEMBERS

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Subscribers see the member name along with the new and old values; the change is allowed
		/// unless one of them sets Cancel.
		/// </summary>
		private bool CanChangeMember(string info, object nval, object oval)
		{
			MemberChangingEventArgs args = new MemberChangingEventArgs(info, nval, oval);
			if (MemberChanging != null)
				MemberChanging(this, args);
			return !args.Cancel;
		}

		[Browsable(false)]
		private static readonly Color EnabledColor = Colors.OK;

		[Browsable(false)]
		private static readonly Color DisabledColor = Colors.Failure;

		#endregion

		#region XML IMPLEMENTATION

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			// Settings are read first so that the family check below uses the loaded family. Rules
			// are re-parented to this group after loading.
			XmlUtils.CallFromXmlFor(Settings, node);
			XmlUtils.CallFromXmlFor(RuleCollection, node);
			RuleCollection.ParentRuleGroup = this;
			RuleCollection.Rules.ForEach( r=> r.ParentGroup = this);
			// Access lists are read only for CD/DVD groups, matching what ToXmlCallBack
			// writes.
			if (Settings.Family == EDeviceFamily.CDDvd )
			{
				XmlUtils.CallFromXmlFor(AclCollection, node);
			}
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// EffectiveState is written instead of State, so a group disabled through the device's
			// ActivateGroups is saved as Disabled.
			XmlUtils.WriteAttribute(this, "State", EffectiveState.ToString(), w);
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Description", Description, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			Settings.ToXml(w);
			RuleCollection.ToXml(w);
			if (Settings.Family == EDeviceFamily.CDDvd)
			{
				AclCollection.ToXml(w);
			}
			else
			{
				// Saving a group that is not CD/DVD also clears its in-memory access lists.
				AclCollection.Clear();
			}
		}

		#endregion XML IMPLEMENTATION

		#region IGroup

		// Calls ContainsId on the rule collection
		public Collection<object> ContainsId(long rid)
		{
			return RuleCollection.ContainsId(rid);
		}

		// Returns RulesWithoutId of the rule collection
		public IEnumerable<Rule> RulesWithoutId
		{
			get { return RuleCollection.RulesWithoutId; }
		}

		// Calls ClearAllRulesRids on the rule collection
		public void ClearAllRulesRids()
		{
			RuleCollection.ClearAllRulesRids();
		}

		public bool Equals(IGroup other)
		{
			var otherGroup = other as DeviceGroupConfiguration;
			if (otherGroup == null)
				return false;
			// Only another DeviceGroupConfiguration with the same Guid is equal; any other IGroup,
			// or null, gives false.
			return Guid == otherGroup.Guid;
		}

		public IGroup DeepCopy()
		{
			return new DeviceGroupConfiguration(this);
		}
		
		public IEnumerable<Rule> Rules
		{
			get { return RuleCollection.Rules; }
		}

		public void EnsureRanksAreValid()
		{
			RuleCollection.EnsureRanksAreValid();
		}
		
		public int GenerateRank()
		{
			return RuleCollection.GenerateRank();
		}

		#endregion IGroup
	}
}
