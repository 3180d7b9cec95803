/*
 * Models an application-control rule keyed by a file extension, stored in Name and exposed again
 * as ExtensionName. It keeps a three-way state of which only enabled or disabled reaches the base
 * class, and when its parent group is disabled it reports itself as disabled. Loading replaces the
 * identifier list with a fresh collection before reading it. Saving writes the attributes, then
 * the log id, then the base content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.RuleUtilities;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ExtensionRuleMembers.Converters;
using DalsaVio._Controls;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using System.Drawing.Design;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public sealed class ExtensionRule : ApplicationControlRule
	{
		private ERuleState _State;

		[TypeConverter(typeof(ExtensionTypeConverter))]
		public override string Name { get; set; }

		[LocalizableName("__g_column_extension__")]
		[TypeConverter(typeof(ExtensionTypeConverter))]
		[Rank(1)]
		public string ExtensionName
		{
			get
			{
				return Name;
			}
			set
			{
				Name = value;
			}
		}

		[LocalizableName("__g_column_log__")]
		[Rank(3)]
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
			// Only Disabled turns the base state off. The test state leaves base.State Enabled
			// while this property keeps the test value.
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
		}, typeof(ERuleState), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverterAttribute(new string[] {
			"Enabled",
			"Disabled",
			"__cnx_state_rulewarning__"
		}, typeof(ERuleState), typeof(GenericEnumTypeConverter))]
		[LocalizableName("__g_column_state__")]
		[Rank(1)]
		public ERuleState EffectiveState
		{
			// A rule inside a disabled group reads as Disabled whatever its own state is.
			get
			{
				if (ParentGroup == null || ParentGroup.State != EEnableState.Disabled)
				{
					return State;
				}
				return ERuleState.Disabled;
			}
			set
			{
				State = value;
			}
		}

		/// <summary>
		/// Orders by ascending Rank, and a null argument sorts first.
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

		public ExtensionRule()
		{
		}

		/// <summary>
		/// Copies the extension, the state and the identifier list into a new collection instance;
		/// the log id is not copied here.
		/// </summary>
		public ExtensionRule(ExtensionRule rule)
			: base(rule)
		{
			if (rule == null)
			{
				throw new ArgumentNullException("rule");
			}
			ExtensionName = rule.ExtensionName;
			_applicationIdentifiersApplied = new ApplicationIdentifierLinkCollection(rule.ApplicationIdentifiersApplied);
			_State = rule.State;
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);
			// Starts from an empty identifier list so that entries already held by this object are
			// not merged with those read from the node.
			_applicationIdentifiersApplied = new ApplicationIdentifierLinkCollection();
			XmlUtils.CallFromXmlFor(LogId, node);
			XmlUtils.CallFromXmlFor(_applicationIdentifiersApplied, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			XmlUtils.WriteAttribute(this, "Rank", Rank, w);
			XmlUtils.WriteAttribute(this, "ExtensionName", ExtensionName, w);
			XmlUtils.WriteAttribute(this, "Description", Description, w);
			XmlUtils.WriteAttribute(this, "State", State, w);
			XmlUtils.WriteAttribute(this, "Rid", Rid, w);
			LogId.ToXml(w);
			base.ToXmlCallBack(sender, w);
		}

		/// <summary>
		/// Adds a leading dot when it is missing: "exe" becomes ".exe", and ".txt" is returned
		/// unchanged. A null ExtensionName throws NullReferenceException.
		/// </summary>
		private string GetFormattedExtension()
		{
			if (ExtensionName.StartsWith(".", StringComparison.Ordinal))
			{
				return ExtensionName;
			}
			return "." + ExtensionName;
		}

		public override string ToString()
		{
			// Uses the invariant culture so that the text does not change with the user's locale.
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Extension={1}", base.ToString(), ExtensionName);
		}

		public override Rule Clone()
		{
			return new ExtensionRule(this);
		}
	}
}
