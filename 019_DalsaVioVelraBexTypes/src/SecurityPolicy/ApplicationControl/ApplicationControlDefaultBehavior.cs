/*
 * Holds the two settings of the default rules behavior and writes both as XML attributes. Changes
 * made through either setter raise MemberChanged, and ApplicationControlBehavior subscribes to
 * that event to pass changes up to its panel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{

	/// <summary>
	/// Application::Behavior::default behavior
	/// </summary>
	public class ApplicationControlDefaultBehavior : XmlGenerable
	{
		#region enumerated data

		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
		public enum EDefaultBehaviorRank
		{
			/// <summary>
			/// DefaultBehaviorRank is 1 and ForceDetailedLogsRank is 2; ApplicationControlBehavior
			/// ranks its templates category at DefaultBehaviorRank + 1.
			/// </summary>
			Base = 0,
			DefaultBehaviorRank,
			ForceDetailedLogsRank
		}

		#endregion enumerated data

		#region properties

		private EDefaultRulesBehavior _defaultRulesBehavior;

		[LocalizableEnumTypeConverter(new String[] { "__allow_execution_by_default__", "__forbid_execution_by_default__" }, typeof(EDefaultRulesBehavior))]
		[LocalizableName("__rules_default_behaviour__")]
		[Browsable(true)]
		[DefaultValue(EDefaultRulesBehavior.AllowExecution)]
		[Rank((int) EDefaultBehaviorRank.DefaultBehaviorRank)]
		public EDefaultRulesBehavior DefaultRulesBehavior
		{
			get
			{
				return _defaultRulesBehavior;
			}
			set
			{
				// Assigning the current value raises nothing.
				if (_defaultRulesBehavior != value)
				{
					_defaultRulesBehavior = value;
					SettingChanged("DefaultRulesBehavior");
				}
			}
		}

		private EEnableState _ForceDetailedLogs = EEnableState.Disabled;

		[EnumDisplayControlAttribute(new String[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new String[] { "enabled", "disabled" }, typeof(EEnableState))]
		[LocalizableName("__force_detailed_logs__")]
		[Browsable(true)]
		[DefaultValue(EEnableState.Disabled)]
		[Rank((int)EDefaultBehaviorRank.ForceDetailedLogsRank)]
		public EEnableState ForceDetailedLogs
		{
			get
			{
				return _ForceDetailedLogs;
			}
			set
			{
				// Unlike DefaultRulesBehavior, this setter raises MemberChanged on every
				// assignment, even when the value is unchanged.
				_ForceDetailedLogs = value;
				SettingChanged("ForceDetailedLogs");
			}
		}

		#endregion properties

		#region configuration change

		public event MemberChangedEventHandler MemberChanged;
		private bool SettingChanged(String info)
		{
			// The result is true unless a subscriber sets Cancel on the args, and true when there
			// is no subscriber; the new value is already stored when this runs, so Cancel does not
			// undo it.
			MemberChangedEventArgs changeEventArgs = new MemberChangedEventArgs(info);
			if (MemberChanged != null)
			{
				MemberChanged(this, changeEventArgs);
			}
			return !changeEventArgs.Cancel;
		}

		#endregion configuration change

		#region XmlGenerable overrides

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "DefaultRulesBehavior", DefaultRulesBehavior, w);
			XmlUtils.WriteAttribute(this, "ForceDetailedLogs", ForceDetailedLogs, w);
		}

		#endregion XmlGenerable overrides
	}
}
