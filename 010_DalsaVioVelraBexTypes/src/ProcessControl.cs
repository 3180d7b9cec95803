/*
 * Holds process-level policy settings: five three-level values covering process attachments, DLL
 * and shared-memory use, registries, sockets and files, plus one on/off switch,
 * WarnExeOnRemovable. Every property simply stores and returns its field and carries rank and
 * display attributes like the other settings types. The copy constructor duplicates all six
 * values, and ToXmlCallBack writes them as XML attributes named after the properties.
 */
#region Using directives

using System.Xml;

using DalsaVio.VelraBex;
using DalsaVio._Controls;
using DalsaVio._Utils;

#endregion

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Sealed and not ICloneable; duplicates come from the copy constructor.
	/// </summary>
	public sealed class ProcessControl
		: XmlGenerable
	{
		#region _Attachement

		/// <summary>
		/// The five eGeneralPolicyLevel fields have no initializer and start at the enum's zero
		/// value; only _WarnExeOnRemovable is given a default, Enabled.
		/// </summary>
		private eGeneralPolicyLevel _Attachement;

		#endregion

		#region _Dll

		private eGeneralPolicyLevel _Dll;

		#endregion

		#region _WarnExeOnRemovable

		private eEnabledDisabledSetting _WarnExeOnRemovable = eEnabledDisabledSetting.Enabled;

		#endregion

		#region _Registry

		private eGeneralPolicyLevel _Registry;

		#endregion

		#region _Socket

		private eGeneralPolicyLevel _Socket;

		#endregion

		#region _FileSystem

		private eGeneralPolicyLevel _FileSystem;

		#endregion

		#region Attachment

		/// <summary>
		/// Ranks 0 to 5 follow declaration order, with WarnExeOnRemovable at 2 between Dll and
		/// Registry. The property and its attribute keep the spelling Attachement; the XML name is
		/// a separate string literal, so renaming the property would not change it.
		/// </summary>
		[Rank(0)]
		[LocalizableName("Process attachments")]
		[LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.BlackCircle, StaticImageList.eImages.OrangeCircle, StaticImageList.eImages.RedCircle }, typeof(eGeneralPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
		public eGeneralPolicyLevel Attachement
		{
			get
			{
				return _Attachement;
			}
			// Like every setter here, stores value without checking it against the three levels
			// named in the converter.
			set
			{
				_Attachement = value;
			}
		}

		#endregion

		#region Dll

		[Rank(1)]
		[LocalizableName("Use of DLLs and shared memory")]
		[LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.BlackCircle, StaticImageList.eImages.OrangeCircle, StaticImageList.eImages.RedCircle }, typeof(eGeneralPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
		public eGeneralPolicyLevel Dll
		{
			get
			{
				return _Dll;
			}
			set
			{
				_Dll = value;
			}
		}

		#endregion

		#region WarnExeOnRemovable

		/// <summary>
		/// The only two-state setting in this class, so its converter lists Enabled and Disabled
		/// and its display control two images instead of three.
		/// </summary>
		[Rank(2)]
		[LocalizableName("__enum_device_warn_exe_on_removable__")]
		[LocalizableEnumTypeConverter(new string[] { "Enabled", "Disabled" }, typeof(eEnabledDisabledSetting), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.OnOff, StaticImageList.eImages.Off }, typeof(eEnabledDisabledSetting), typeof(EnumDisplayControl), true, false, false, false)]
		public eEnabledDisabledSetting WarnExeOnRemovable
		{
			get
			{
				return _WarnExeOnRemovable;
			}
			set
			{
				_WarnExeOnRemovable = value;
			}
		}

		#endregion

		#region Registry

		[Rank(3)]
		[LocalizableName("Use of registries")]
		[LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.BlackCircle, StaticImageList.eImages.OrangeCircle, StaticImageList.eImages.RedCircle }, typeof(eGeneralPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
		public eGeneralPolicyLevel Registry
		{
			get
			{
				return _Registry;
			}
			set
			{
				_Registry = value;
			}
		}

		#endregion

		#region Socket

		[Rank(4)]
		[LocalizableName("Use of sockets")]
		[LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.BlackCircle, StaticImageList.eImages.OrangeCircle, StaticImageList.eImages.RedCircle }, typeof(eGeneralPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
		public eGeneralPolicyLevel Socket
		{
			get
			{
				return _Socket;
			}
			set
			{
				_Socket = value;
			}
		}

		#endregion

		#region FileSystem

		[Rank(5)]
		[LocalizableName("Use of files")]
		[LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eGeneralPolicyLevel), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.BlackCircle, StaticImageList.eImages.OrangeCircle, StaticImageList.eImages.RedCircle }, typeof(eGeneralPolicyLevel), typeof(EnumDisplayControl), true, false, false, false)]
		public eGeneralPolicyLevel FileSystem
		{
			get
			{
				return _FileSystem;
			}
			set
			{
				_FileSystem = value;
			}
		}

		#endregion

		#region construtors

		/// <summary>
		/// Leaves the initializers in force: five policy levels at zero and the warning switch
		/// Enabled.
		/// </summary>
		public ProcessControl()
		{
		}

		/// <summary>
		/// Copies all six values, five through getters and _WarnExeOnRemovable through its field,
		/// which gives the same result since that getter returns the field unchanged. A null from
		/// throws NullReferenceException at the first read.
		/// </summary>
		public ProcessControl(ProcessControl from)
		{
			_Attachement = from.Attachement;
			_Dll = from.Dll;
			_FileSystem = from.FileSystem;
			_Registry = from.Registry;
			_Socket = from.Socket;
			_WarnExeOnRemovable = from._WarnExeOnRemovable;
		}

		#endregion

		/// <summary>
		/// Writes six attributes in the order Attachement, Dll, FileSystem, Registry, Socket,
		/// WarnExeOnRemovable, which is neither declaration nor Rank order; each goes through
		/// XmlUtils.WriteAttribute with this and the writer.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Attachement", Attachement, w);
			XmlUtils.WriteAttribute(this, "Dll", Dll, w);
			XmlUtils.WriteAttribute(this, "FileSystem", FileSystem, w);
			XmlUtils.WriteAttribute(this, "Registry", Registry, w);
			XmlUtils.WriteAttribute(this, "Socket", Socket, w);
			XmlUtils.WriteAttribute(this, "WarnExeOnRemovable", WarnExeOnRemovable, w);
		}
	}
}
