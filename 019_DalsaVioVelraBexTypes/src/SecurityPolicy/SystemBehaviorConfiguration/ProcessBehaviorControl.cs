/*
 * Holds process behavior control settings (process attachments, DLLs and shared memory, files,
 * sockets, and a warning for executables on removable media) and writes them as XML attributes.
 * Dll and FileSystem are stored as policy levels, but the setters never store High: it becomes
 * Low. The property grid edits Dll and FileSystem through two-state View properties that read
 * Critical as Enabled and any other level as Disabled. Each setting owns a fixed rid offset from
 * Id, inside a block sized by the number of EProcessBehaviorRid values.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration
{
	/// <summary>
	/// Class handling process behavior control properties (Process Guard) to be sent to agent,
	/// indicating what operations (interactions with DLL, file system, sockets) can be allowed 
	/// or not for identified applications
	/// </summary>
	public class ProcessBehaviorControl : SKObject, IReservedId, IIdBrowsable
	{
		#region private fields
		private EGeneralPolicyLevel _Dll;
		private EGeneralPolicyLevel _FileSystem;
		#endregion

		#region public properties
		[LocalizableName("Process attachments")]
		[Rank(0)]
		[EnumDisplayControl(EnumType = typeof(EGeneralPolicyLevel), ControlType = typeof(EnumDisplayControl),
			Images = new[] { "generic_notification_disabled", "generic_notification_level_high", "generic_notification_level_critical" })]
		[LocalizableEnumTypeConverter(new[] { "Disabled", "High", "Critical" }, typeof(EGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		public EGeneralPolicyLevel Attachment { get; set; }

		[LocalizableName("Use of DLLs and shared memory")]
		[Rank(1)]
		[EnumDisplayControl(EnumType = typeof(EEnabledDisabledSetting), ControlType = typeof(EnumDisplayControl),
			Images = new[] { "generic_notification_enabled", "generic_notification_disabled" })]
		[LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		public EEnabledDisabledSetting DllView
		{
			get
			{
				// Only Critical reads as Enabled; Low or any other stored level reads as Disabled.
				return Dll == EGeneralPolicyLevel.Critical ? EEnabledDisabledSetting.Enabled : EEnabledDisabledSetting.Disabled;
			}
			set
			{
				// Round trip: setting Enabled stores Critical, which reads back as Enabled;
				// setting Disabled stores Low.
				Dll = value == EEnabledDisabledSetting.Disabled ? EGeneralPolicyLevel.Low : EGeneralPolicyLevel.Critical;
			}
		}

		[Browsable(false)]
		public EGeneralPolicyLevel Dll
		{
			get
			{
				return _Dll;
			}
			set
			{
				// Any caller assigning High gets Low, so Dll never holds High, and DllView then
				// shows Disabled.
				_Dll = value == EGeneralPolicyLevel.High ? EGeneralPolicyLevel.Low : value;
			}
		}

		[LocalizableName("__enum_device_warn_exe_on_removable__")]
		[Rank(2)]
		[EnumDisplayControl(ControlType = typeof(EnumDisplayControl),
			Images = new[] { "generic_notification_enabled", "generic_notification_disabled" })]
		[LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		public EEnabledDisabledSetting WarnExeOnRemovable { get; set; }

		[LocalizableName("Use of sockets")]
		[Rank(3)]
		[EnumDisplayControl(EnumType = typeof(EGeneralPolicyLevel), ControlType = typeof(EnumDisplayControl),
			Images = new[] { "generic_notification_disabled", "generic_notification_level_high", "generic_notification_level_critical" })]
		[LocalizableEnumTypeConverter(new[] { "Disabled", "High", "Critical" }, typeof(EGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		public EGeneralPolicyLevel Socket { get; set; }

		[LocalizableName("Use of files")]
		[Rank(4)]
		[EnumDisplayControl(EnumType = typeof(EEnabledDisabledSetting), ControlType = typeof(EnumDisplayControl),
			Images = new[] { "generic_notification_enabled", "generic_notification_disabled" })]
		[LocalizableEnumTypeConverter(new[] { "Enabled", "Disabled" }, typeof(EEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		public EEnabledDisabledSetting FileSystemView
		{
			get
			{
				// Uses the same two-state mapping as DllView, applied to FileSystem.
				return FileSystem == EGeneralPolicyLevel.Critical ? EEnabledDisabledSetting.Enabled : EEnabledDisabledSetting.Disabled;
			}
			set
			{
				FileSystem = value == EEnabledDisabledSetting.Disabled ? EGeneralPolicyLevel.Low : EGeneralPolicyLevel.Critical;
			}
		}

		[Browsable(false)]
		public EGeneralPolicyLevel FileSystem
		{
			get
			{
				return _FileSystem;
			}
			set
			{
				// High collapses to Low here too, so FileSystem never holds High.
				_FileSystem = value == EGeneralPolicyLevel.High ? EGeneralPolicyLevel.Low : value;
			}
		}
		#endregion

		#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public ProcessBehaviorControl()
		{
			// Defaults go through the property setters, so the same High-to-Low rule applies to
			// them.
			Attachment = EGeneralPolicyLevel.Low;
			Dll = EGeneralPolicyLevel.Low;
			Socket = EGeneralPolicyLevel.Low;
			FileSystem = EGeneralPolicyLevel.Low;
			WarnExeOnRemovable = EEnabledDisabledSetting.Disabled;
		}
		#endregion

		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			// String forms
			XmlUtils.WriteAttribute(this, "Attachment", Attachment, w);
			XmlUtils.WriteAttribute(this, "Dll", Dll, w);
			XmlUtils.WriteAttribute(this, "FileSystem", FileSystem, w);
			XmlUtils.WriteAttribute(this, "Socket", Socket, w);
			XmlUtils.WriteAttribute(this, "WarnExeOnRemovable", WarnExeOnRemovable, w);

			// Int forms
			XmlUtils.WriteAttribute(this, "AttachmentInt", ((int)Attachment).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "DllInt", ((int)Dll).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "FileSystemInt", ((int)FileSystem).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "SocketInt", ((int)Socket).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "WarnExeOnRemovableInt", ((int)WarnExeOnRemovable).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

			// Rids
			XmlUtils.WriteAttribute(this, "AttachmentRid", Id.ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "DllRid", (Id + 1).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "FileSystemRid", (Id + 4).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "SocketRid", (Id + 3).ToString(System.Globalization.CultureInfo.InvariantCulture), w);
			XmlUtils.WriteAttribute(this, "WarnExeOnRemovableRid", (Id + 2).ToString(System.Globalization.CultureInfo.InvariantCulture), w);

			XmlUtils.WriteAttribute(this, "Lid", Lid.ToString(System.Globalization.CultureInfo.InvariantCulture), w);
		}

		public Collection<object> ContainsId(long rid)
		{
			// The range is half-open. With Id 500 and five reserved ids, rids 500 through 504
			// return this object and 505 returns null.
			if (rid < Id || rid >= Id + ReservedIdsCount)
			{
				return null;
			}
			return new Collection<object> { this };
		}

		#region IReservedId overload
		[Browsable(false)]
		public long Id { get; set; }

		[Browsable(false)]
		public uint ReservedIdsCount
		{
			// Recomputed on every read from the number of EProcessBehaviorRid values, so adding a
			// value to that enum enlarges the block and shifts every later owner's Id range.
			get { return (uint)Enum.GetValues(typeof(EProcessBehaviorRid)).Length; }
		}
		#endregion

	}
}
