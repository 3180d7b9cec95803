/*
 * Holds a policy's per-device allow/deny choices, the decryption and passphrase rules, and renders
 * them as XML in two forms. Bluetooth and CD-writer access are read from and written to the parent
 * policy's WorkstationCtrl, while every other value lives in this object's own fields.
 * ToXmlCallBack writes the locally held values as named attributes through XmlUtils, and ToConfXml
 * writes a second layout of numeric elements. In that layout each USB or floppy device class gets
 * its own class_id element, numbered from a caller-supplied base id. Property attributes such as
 * Rank, LocalizableName and EnumDisplayControl give each value its label, position and icons in
 * the editing control.
 */
using System;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types.Cipher;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Every device property except AllowBluetooth and AllowWCD is a plain wrapper over a private
	/// field, so a fresh instance starts with each of those fields at the enum's default value.
	/// </summary>
	public class DeviceSettings : XmlGenerable
	{
		/// <summary>
		/// Backing fields for the per-device properties below; the copy constructor and both XML
		/// writers use these fields or their properties directly.
		/// </summary>
		private eAllowedDenied _Floppy;
		private eAllowedDenied _U3;
		private eAllowedDenied _UsbAudio;
		private eAllowedDenied _UsbHid;
		private eAllowedDenied _UsbImaging;
		private eAllowedDenied _UsbPrinter;
		private eAllowedDenied _UsbStorage;
		private eAllowedDenied _UsbSmatcard;
		private eAllowedDenied _CDrom;
		private eAllowedDenied _Pcmcia;
		private eAllowedDenied _Com;
		private eAllowedDenied _Irda;
		private eAllowedDenied _Lpt;
		private eAllowedDenied _Modem;
		/// <summary>
		/// Owning policy, needed by AllowBluetooth and AllowWCD; with a null parent, reading or
		/// writing either of them throws NullReferenceException.
		/// </summary>
		GeneralPolicySetting m_parent;

		/// <summary>
		/// Numbers written as the "type" attribute of each class_id element in ToConfXml; only
		/// these eight devices get such an element.
		/// </summary>
		internal enum eDeviceClassID
		{
			floppy = 6,
			u3 = 7,
			usb_audio = 100,
			usb_hid = 101,
			usb_imaging = 102,
			usb_printer = 103,
			usb_storage = 104,
			usb_smatcard = 105
		}

		#region device name (for conf xml)

		/// <summary>
		/// Key strings equal to the LocalizableName arguments used on the device properties below.
		/// </summary>
		internal struct sDeviceName
		{
			public const string cdrom = "__device_cdrom__";
			public const string pcmcia = "__device_pcmcia__";
			public const string com = "__device_com__";
			public const string irda = "__device_irda__";
			public const string lpt = "__device_lpt__";
			public const string modem = "__device_modem__";

			public const string floppy = "__enum_device_disquette__";
			public const string u3 = "__enum_device_u3__";
			public const string usb_audio = "__enum_device_usb_audio__";
			public const string usb_hid = "__enum_device_usb_hid__";
			public const string usb_imaging = "__enum_device_usb_still_imaging__";
			public const string usb_printer = "__enum_device_usb_printer__";
			public const string usb_storage = "__enum_device_usb_mass_storage__";
			public const string usb_smatcard = "__enum_device_usb_smart_card__";
		}

		#endregion device name (for conf xml)

		#region device setting name (for conf xml)

		/// <summary>
		/// Key strings for the decryption and passphrase settings, matching the LocalizableName of
		/// AllowDecryption and MinPassphraseLength.
		/// </summary>
		internal struct sDeviceSettings
		{
			public const string allow_decryption = "__allow_decryption__";
			public const string min_passphrase_length = "__min_passphrase_length__";
		}

		#endregion device setting name (for conf xml)

		/// <summary>
		/// Bluetooth access is not stored here: it passes straight through to the parent's
		/// WorkstationCtrl, so the copy constructor and ToXmlCallBack do not handle it.
		/// </summary>
		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[LocalizableName("Bluetooth")]
		[Rank(1)]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		public eAllowedDenied AllowBluetooth
		{
			// Each get and set goes to the current parent's WorkstationCtrl, so two DeviceSettings
			// sharing a parent see the same value.
			get { return m_parent.WorkstationCtrl.AllowBluetooth; }
			set { m_parent.WorkstationCtrl.AllowBluetooth = value; }
		}

		/// <summary>
		/// Three-valued setting, unlike the allowed/denied pairs: the third label key and the
		/// ImgListVelraBex icon describe the extra eAllowedCDW value, and like AllowBluetooth it is
		/// delegated to the parent.
		/// </summary>
		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied", "__except_dalsavioappli__" }, typeof(eAllowedCDW), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross, StaticImageList.eImages.ImgListVelraBex },
			typeof(eAllowedCDW), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[LocalizableName("CD writer")]
		[Rank(8)]
		public eAllowedCDW AllowWCD
		{
			get { return m_parent.WorkstationCtrl.AllowWCD; }
			set { m_parent.WorkstationCtrl.AllowWCD = value; }
		}

		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[Module(63)]
		[Rank(6)]
		[LocalizableName("__enum_device_disquette__")]
		public eAllowedDenied Floppy
		{
			get
			{
				return _Floppy;
			}
			set
			{
				_Floppy = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(14)]
		[LocalizableName("__enum_device_u3__")]
		public eAllowedDenied U3
		{
			get
			{
				return _U3;
			}
			set
			{
				_U3 = value;
			}
		}

		[LocalizableName("__enum_device_usb_audio__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(10)]
		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		public eAllowedDenied UsbAudio
		{
			get { return _UsbAudio; }
			set { _UsbAudio = value; }
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(11)]
		[LocalizableName("__enum_device_usb_hid__")]
		public eAllowedDenied UsbHid
		{
			get
			{
				return _UsbHid;
			}
			set
			{
				_UsbHid = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(12)]
		[LocalizableName("__enum_device_usb_still_imaging__")]
		public eAllowedDenied UsbImaging
		{
			get
			{
				return _UsbImaging;
			}
			set
			{
				_UsbImaging = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(13)]
		[LocalizableName("__enum_device_usb_printer__")]
		public eAllowedDenied UsbPrinter
		{
			get { return _UsbPrinter; }
			set { _UsbPrinter = value; }
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(15)]
		[LocalizableName("__enum_device_usb_mass_storage__")]
		public eAllowedDenied UsbStorage
		{
			get
			{
				return _UsbStorage;
			}
			set
			{
				_UsbStorage = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(5)]
		[LocalizableName("__enum_device_usb_smart_card__")]
		public eAllowedDenied UsbSmatcard
		{
			get
			{
				return _UsbSmatcard;
			}
			set
			{
				_UsbSmatcard = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(7)]
		[LocalizableName("__device_cdrom__")]
		public eAllowedDenied CDrom
		{
			get
			{
				return _CDrom;
			}
			set
			{
				_CDrom = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(9)]
		[LocalizableName("__device_pcmcia__")]
		public eAllowedDenied Pcmcia
		{
			get
			{
				return _Pcmcia;
			}
			set
			{
				_Pcmcia = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(4)]
		[LocalizableName("__device_com__")]
		public eAllowedDenied Com
		{
			get
			{
				return _Com;
			}
			set
			{
				_Com = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(2)]
		[LocalizableName("__device_irda__")]
		public eAllowedDenied Irda
		{
			get
			{
				return _Irda;
			}
			set
			{
				_Irda = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(3)]
		[LocalizableName("__device_lpt__")]
		public eAllowedDenied Lpt
		{
			get
			{
				return _Lpt;
			}
			set
			{
				_Lpt = value;
			}
		}

		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[Module(63)]
		[Rank(0)]
		[LocalizableName("__device_modem__")]
		public eAllowedDenied Modem
		{
			get
			{
				return _Modem;
			}
			set
			{
				_Modem = value;
			}
		}

		/// <summary>
		/// Starts as Denied, so a new instance forbids decryption until it is set or copied.
		/// </summary>
		private eAllowedDenied _AllowDecryption = eAllowedDenied.Denied;

		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImgListGreenCheck, StaticImageList.eImages.ImgListRedCross },
			typeof(eAllowedDenied), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
		[LocalizableName("__allow_decryption__")]
		[Rank(16)]
		[Module(63)]
		public eAllowedDenied AllowDecryption
		{
			get
			{
				return _AllowDecryption;
			}
			set
			{
				_AllowDecryption = value;
			}
		}

		/// <summary>
		/// Defaults to 8; Browsable(false) hides it from property-grid editing, though it is still
		/// copied and serialized.
		/// </summary>
		private uint _MinPassphraseLength = 8;
		[LocalizableName("__min_passphrase_length__")]
		[Rank(17)]
		[Module(63)]
		[System.ComponentModel.Browsable(false)]
		public uint MinPassphraseLength
		{
			get
			{
				return _MinPassphraseLength;
			}
			set
			{
				// Clamps any value below 4 up to 4; for example, setting 2 stores 4, setting 10
				// stores 10, so the stored length is never under 4.
				if (value < 4)
					_MinPassphraseLength = 4;
				else
					_MinPassphraseLength = value;
			}
		}

		/// <summary>
		/// Defaults to ePasswordStrength._2; the converter labels the enum values "1" to "5", and
		/// ToConfXml writes the enum's numeric value.
		/// </summary>
		private ePasswordStrength _MinPasswordStrenght = ePasswordStrength._2;
		[LocalizableEnumTypeConverter(new string[] { "1", "2", "3", "4", "5" }, typeof(ePasswordStrength), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[] { }, typeof(ePasswordStrength), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[LocalizableName("__cipher_minpasswordstrength__")]
		[Rank(17)]
		[Module(63)]
		public ePasswordStrength MinPasswordStrenght
		{
			get { return _MinPasswordStrenght; }
			set { _MinPasswordStrenght = value; }
		}

		/// <summary>
		/// Only links the parent; all local fields keep their initializers or enum defaults until
		/// set.
		/// </summary>
		public DeviceSettings(GeneralPolicySetting parent)
		{
			m_parent = parent;
		}

		/// <summary>
		/// Copies every local field from another instance while linking to the new parent;
		/// Bluetooth and CD-writer values come from the new parent's WorkstationCtrl rather than
		/// from the source.
		/// </summary>
		public DeviceSettings(GeneralPolicySetting parent, DeviceSettings from)
			: this(parent)
		{
			_Floppy = from._Floppy;
			_U3 = from._U3;
			_UsbAudio = from._UsbAudio;
			_UsbHid = from._UsbHid;
			_UsbImaging = from._UsbImaging;
			_UsbPrinter = from._UsbPrinter;
			_UsbSmatcard = from._UsbSmatcard;
			_UsbStorage = from._UsbStorage;
			_AllowDecryption = from._AllowDecryption;
			_MinPassphraseLength = from._MinPassphraseLength;
			_MinPasswordStrenght = from._MinPasswordStrenght;
			_CDrom = from._CDrom;
			_Pcmcia = from._Pcmcia;
			// Read through the Com property rather than the field, which returns the same stored
			// value.
			_Com = from.Com;
			_Lpt = from._Lpt;
			_Irda = from._Irda;
			_Modem = from._Modem;
		}

		/// <summary>
		/// Writes 17 attributes in a fixed order: the eight device-class values, the three
		/// decryption and password values, then the six other device values; AllowBluetooth and
		/// AllowWCD are not written here.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Floppy", Floppy, w);
			XmlUtils.WriteAttribute(this, "U3", U3, w);
			XmlUtils.WriteAttribute(this, "UsbAudio", UsbAudio, w);
			XmlUtils.WriteAttribute(this, "UsbHid", UsbHid, w);
			XmlUtils.WriteAttribute(this, "UsbImaging", UsbImaging, w);
			XmlUtils.WriteAttribute(this, "UsbPrinter", UsbPrinter, w);
			XmlUtils.WriteAttribute(this, "UsbSmatcard", UsbSmatcard, w);
			XmlUtils.WriteAttribute(this, "UsbStorage", UsbStorage, w);
			XmlUtils.WriteAttribute(this, "AllowDecryption", AllowDecryption, w);
			XmlUtils.WriteAttribute(this, "MinPassphraseLength", MinPassphraseLength, w);
			XmlUtils.WriteAttribute(this, "MinPasswordStrenght", MinPasswordStrenght, w);
			XmlUtils.WriteAttribute(this, "CDrom", CDrom, w);
			XmlUtils.WriteAttribute(this, "Pcmcia", Pcmcia, w);
			XmlUtils.WriteAttribute(this, "Irda", Irda, w);
			XmlUtils.WriteAttribute(this, "Com", Com, w);
			XmlUtils.WriteAttribute(this, "Lpt", Lpt, w);
			XmlUtils.WriteAttribute(this, "Modem", Modem, w);
		}

		/// <summary>
		/// Emits one element holding the device class number, the raw numeric allow/deny value, the
		/// given rid and a fixed lid of "0"; failures are logged without interaction, and no
		/// exception reaches the caller.
		/// </summary>
		private void WriteSetting(XmlTextWriter w, string startElement, eDeviceClassID type, eAllowedDenied val, ulong rid)
		{
			try
			{
				w.WriteStartElement(startElement);
				try
				{
					// Both enums are cast to uint, so the attributes carry the enum's numeric
					// value, not its name.
					w.WriteAttributeString("type", ((uint)type).ToString());
					w.WriteAttributeString("value", ((uint)val).ToString());
					w.WriteAttributeString("rid", rid.ToString());
					// The local id is the same "0" for every device element.
					w.WriteAttributeString("lid", "0");//local id
				}
				catch (Exception ex)
				{
					Logger.Instance.ShowException(ex, Logger.eLogMode.NONINTERACTIVE);
				}
				// Runs even after an attribute write fails, because the inner catch has handled
				// it, so the start element is still closed and the writer's nesting stays
				// balanced.
				w.WriteEndElement();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.NONINTERACTIVE);
			}
		}

		/// <summary>
		/// Writes allow_decryption, min_passphrase_length and strong_encryption_password, then one
		/// class_id element per eDeviceClassID member with rid firstRID+40 to firstRID+47. CDrom,
		/// Pcmcia, Com, Irda, Lpt and Modem are not written here. Failures inside WriteSetting are
		/// logged there. Any other exception jumps to the outer catch and stops the remaining
		/// elements, leaving what was already written in the writer.
		/// </summary>
		public void ToConfXml(XmlTextWriter writer, uint firstRID)
		{
			try
			{
				writer.WriteStartElement("allow_decryption");
				// Writes 1 minus the enum's number, so a stored 0 is written as 1 and a stored 1
				// as 0. This is the opposite of the device elements, which write the raw number.
				writer.WriteAttributeString("value", (1u - (uint)AllowDecryption).ToString());
				writer.WriteEndElement();

				writer.WriteStartElement("min_passphrase_length");
				writer.WriteAttributeString("value", MinPassphraseLength.ToString());
				writer.WriteEndElement();

				// Writes the strength enum's number as the element's "value" attribute; the field
				// is used directly, and the property is skipped.
				ConfAttrib.WriteElementAttributs(writer, "strong_encryption_password",
					new ConfAttrib[] { new ConfAttrib("value", ((uint)_MinPasswordStrenght).ToString()) });

				// The rid is fixed per device relative to firstRID; with firstRID 1000, floppy
				// gets 1040, U3 1041, and so on up to 1047.
				WriteSetting(writer, "class_id", eDeviceClassID.floppy, _Floppy, firstRID + 40);
				WriteSetting(writer, "class_id", eDeviceClassID.u3, _U3, firstRID + 41);
				WriteSetting(writer, "class_id", eDeviceClassID.usb_audio, _UsbAudio, firstRID + 42);
				WriteSetting(writer, "class_id", eDeviceClassID.usb_hid, _UsbHid, firstRID + 43);
				WriteSetting(writer, "class_id", eDeviceClassID.usb_imaging, _UsbImaging, firstRID + 44);
				WriteSetting(writer, "class_id", eDeviceClassID.usb_printer, _UsbPrinter, firstRID + 45);
				// Smart card is written before storage but uses offset 47 while storage uses 46.
				// Element order therefore does not follow rid order: with firstRID 1000 the smart
				// card gets 1047 and storage 1046.
				WriteSetting(writer, "class_id", eDeviceClassID.usb_smatcard, _UsbSmatcard, firstRID + 47);
				WriteSetting(writer, "class_id", eDeviceClassID.usb_storage, _UsbStorage, firstRID + 46);
			}
			catch (Exception ex)
			{
				// Logs without interaction and returns, so the caller receives no exception and
				// may be holding a partially written document.
				Logger.Instance.ShowException(ex, Logger.eLogMode.NONINTERACTIVE);
			}
		}
	}
}
