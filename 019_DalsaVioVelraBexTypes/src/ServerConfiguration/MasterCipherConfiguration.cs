/*
 * Holds the master-mode switch that allows uninstalling, plus the date window it covers, and
 * writes them as XML attributes. Each assignment to AllowUninstall is reported through the
 * NotifyCurrentPanel delegate via SettingChanged, so whatever sets that delegate sees the change.
 * The two dates raise no notification. The default constructor opens the window today and closes
 * it ten years later. The copy constructor builds new DateValue objects from the source's dates.
 * ToXmlCallBack converts both dates from local time to UTC, then derives a Unix start timestamp
 * and the window length in seconds.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Linq;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Xml;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public class MasterCipherConfiguration : SKObject
	{
		/// <summary>
		/// The AllowUninstall setter runs SettingChanged here, but no handler can be set yet, so
		/// construction raises nothing; a window built today ends on the same calendar day ten
		/// years on.
		/// </summary>
		public MasterCipherConfiguration()
		{
			AllowUninstall = EOnOff.Off;

			StartUninstallDate = new DateValue(DateTime.Today);
			EndUninstallDate = new DateValue(DateTime.Today.AddYears(10));
		}

		public MasterCipherConfiguration(MasterCipherConfiguration from)
		{
			// A null source is rejected before any property is read, so the caller gets an
			// ArgumentNullException naming the parameter.
			if (from == null)
			{
				throw new ArgumentNullException("from");
			}

			// Going through the property runs SettingChanged, which finds no handler on a new
			// instance.
			this.AllowUninstall = from.AllowUninstall;

			this.StartUninstallDate = new DateValue(from.StartUninstallDate);
			this.EndUninstallDate = new DateValue(from.EndUninstallDate);
		}
		
		/// <summary>
		/// Handler slot that SettingChanged invokes; Browsable(false) keeps it out of the property
		/// grid.
		/// </summary>
		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel
		{
			get { return this._NotifyCurrentPanel; }
			set { this._NotifyCurrentPanel = value; }
		}
		private MemberChangedEventHandler _NotifyCurrentPanel;

		[Rank(1)]
		[LocalizableEnumTypeConverter(new[]
									  	{
											"__enum_trust_enabled__", 
											"__enum_trust_disabled__", 
									  	},
									  typeof(EOnOff), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new[]
							{
								"generic_notification_enabled",
								"generic_notification_disabled"
							},
							typeof(EnumDisplayControl),
							typeof(EOnOff),
							RemoveNoneValue = true)]
		[LocalizableName("__master_cipher_allow_uninstall__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.master_and_default)]
		public EOnOff AllowUninstall
		{
			get { return this._AllowUninstall; }
			// The value is stored before notifying and SettingChanged's result is not used, so a
			// handler setting Cancel cannot undo the assignment; assigning an unchanged value
			// still notifies.
			set 
			{ 
				this._AllowUninstall = value;
				this.SettingChanged("AllowUninstall");
			}
		}
		private EOnOff _AllowUninstall = EOnOff.Off;

		[Rank(2)]
		[TypeConverter(typeof(DateTypeConverter))]
		[Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		[LocalizableName("__master_cipher_start_uninstall__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.master_and_default)]
		public DateValue StartUninstallDate { get; set; }

		[Rank(3)]
		[TypeConverter(typeof(DateTypeConverter))]
		[Editor(typeof(DateTypeEditor), typeof(UITypeEditor))]
		[LocalizableName("__master_cipher_end_uninstall__")]
		[DynamicBrowsable(DynamicBrowsableAttribute.eItemState.master_and_default)]
		public DateValue EndUninstallDate { get; set; }
		

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The flag goes out twice, once as "1" or "0" and once as the enum value itself.
			XmlUtils.WriteAttribute(this, "AllowUninstallInt", (this.AllowUninstall == EOnOff.On) ? "1" : "0", w);
			XmlUtils.WriteAttribute(this, "AllowUninstall", this.AllowUninstall, w);

			XmlUtils.WriteAttribute(this, "StartUninstallDate",
				DateUtils.DateTimeLocalToUtc(this.StartUninstallDate.Time).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(this, "StartUninstallDateUnixTS",
				DateUtils.DateTimeUtcToUnixTime(DateUtils.DateTimeLocalToUtc(this.StartUninstallDate.Time)).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			// Window length in seconds from the local times; a window of exactly one day gives
			// 86400, and an end before the start gives a negative number.
			XmlUtils.WriteAttribute(this, "Time",
				(this.EndUninstallDate.Time - this.StartUninstallDate.Time).TotalSeconds.ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
			XmlUtils.WriteAttribute(this, "EndUninstallDate",
				DateUtils.DateTimeLocalToUtc(this.EndUninstallDate.Time).ToString(System.Globalization.DateTimeFormatInfo.InvariantInfo), w);
		}

		#region SettingChanged

		/// <summary>
		/// Wraps the member name in MemberChangedEventArgs, invokes the handler if one is set, and
		/// returns true unless that handler set Cancel; with no handler it returns true.
		/// </summary>
		private bool SettingChanged(String info)
		{
			MemberChangedEventArgs ev = new MemberChangedEventArgs(info);
			if (this._NotifyCurrentPanel != null)
			{
				this._NotifyCurrentPanel(this, ev);
			}
			return (!ev.Cancel);
		}

		#endregion
	}
}
