/*
 * Describes an action with an on/off switch for reboot and a reboot count held between 1 and 10.
 * The label shows the localized switch name and the count. The XML carries the count, the switch
 * as enum text and the switch as a digit.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Encryption
{
	/// <summary>
	/// Action ENableRebootOnD2bEncryption
	/// </summary>
	public class ActionAllowNepBoot : Action
	{
		private DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff _EnableReboot;
		/// <summary>
		/// Starts at 1, inside the range the setter enforces.
		/// </summary>
		private uint _counter = 1;

		#region constructors
		public ActionAllowNepBoot()
		{
		}

		public ActionAllowNepBoot(ActionAllowNepBoot action)
			: base(action)
        {
			if (action == null)
				throw new ArgumentNullException("action");

			// Copies the fields directly; the source's count has either passed through the
			// setter's clamp or is the default.
			_counter = action._counter;
			_EnableReboot = action._EnableReboot;
		}
		#endregion

		#region properties

		[Rank(1)]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("__nep_enable_reboot__")]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
		[LocalizableEnumTypeConverter(
			new string[] {
				"enabled",
				"disabled"
			},
			typeof(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff),
			typeof(GenericEnumTypeConverter)
		)]
		public DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff EnableReboot
		{
			get
			{
				return _EnableReboot;
			}
			set
			{
				_EnableReboot = value;
			}
		}

		/// <summary>
		/// Gets or sets the counter.
		/// </summary>
		/// <value>The counter.</value>
		[Rank(2)]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("__nep_count_reboot__")]
		public uint Counter
		{
			get
			{
				return _counter;
			}
			set
			{
				// Clamps rather than rejects: 0 becomes 1, 25 becomes 10 and 7 stays 7; since the
				// type is unsigned, 0 is the only value below 1.
				_counter = value;
				if (_counter < 1)
				{
					_counter = 1;
				}

				if (_counter > 10)
				{
					_counter = 10;
				}
			}
		}

		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Takes the names from the property's converter attribute and indexes them by the
				// enum's integer, so 0 gives the enabled key; with a count of 3 the label reads as
				// the localized enabled text, a colon and 3.
				var attribs = GetType().GetProperty("EnableReboot").GetCustomAttributes(typeof(LocalizableEnumTypeConverterAttribute), false);
				var converter = attribs[0] as LocalizableEnumTypeConverterAttribute;

				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}", Messages.GetString(converter.LocalizableNames[(int)_EnableReboot], true), _counter);

			}
		}

		#endregion

		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "Counter", Counter, w);
			XmlUtils.WriteAttribute(this, "EnableReboot", EnableReboot, w);
			// Also writes On as "1" and anything else as "0", next to the enum text, so readers
			// can take either form.
			XmlUtils.WriteAttribute(this, "EnableRebootInt", ((_EnableReboot == DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff.On) ? "1" : "0")
				, w);
		}
	}
}
