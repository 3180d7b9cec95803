/*
 * Holds an allowed-or-denied setting for each of fifteen device kinds, plus a three-way setting
 * for CD writing, and writes them as attributes on the current XML element when the parent object
 * calls back during serialization. Each device gets a reserved ID formed by adding an offset to
 * Id, and ContainsId maps any ID in the reserved block back to this object. Eight devices go
 * through WriteClassId, which takes its offsets from EDeviceRID. The rest are written inline with
 * literal offsets, followed by the device-name and Cnp attributes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "No need to pass max value."), 
    SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "No need to pass max value.")]
    public class GeneralDeviceSettings : SKObject, IReservedId, IIdBrowsable
    {
        /// <summary>
        /// Every field starts at the zero value of its enum until a setter or the copy constructor
        /// assigns it. The parameterless constructor sets nothing, so a new instance writes those
        /// zero values.
        /// </summary>
        private eAllowedDenied _U3, _UsbAudio, _UsbHid, _UsbImaging, _Floppy, _CDRom, _UsbSmartcard, _UsbPrinter, _Pcmcia, _Com, _Irda, _Lpt, _UsbStorage, _Modem, _Bluetooth;
        /// <summary>
        /// Backing field for WriteCD. Its enum eAllowedCDW has a third label column in the display
        /// attributes, so it cannot share the eAllowedDenied type.
        /// </summary>
        private eAllowedCDW _AllowWCDWriter;
        /// <summary>
        /// Written verbatim as the Cnp attribute. Its matching CnpRid is Id itself, offset zero.
        /// </summary>
        private const string Cnp = "1";

        /// <summary>
        /// The label arrays in both attributes are listed in the same order as the enum's members.
        /// Rank values run from 1 through 16 across the properties in declaration order, and each
        /// LocalizableName key also appears in sDeviceName below.
        /// </summary>
        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__device_modem__")]
        [Rank(1)]
        public eAllowedDenied Modem
        {
            get { return _Modem; }
            set { _Modem = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("Bluetooth")]
        [Rank(2)]
        public eAllowedDenied Bluetooth
        {
            get { return _Bluetooth; }
            set { _Bluetooth = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__device_irda__")]
        [Rank(3)]
        public eAllowedDenied Irda
        {
            get { return _Irda; }
            set { _Irda = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__device_lpt__")]
        [Rank(4)]
        public eAllowedDenied Lpt
        {
            get { return _Lpt; }
            set { _Lpt = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__device_com__")]
        [Rank(5)]
        public eAllowedDenied Com
        {
            get { return _Com; }
            set { _Com = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_usb_smart_card__")]
        [Rank(6)]
        public eAllowedDenied UsbSmartcard
        {
            get { return _UsbSmartcard; }
            set { _UsbSmartcard = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_disquette__")]
        [Rank(7)]
        public eAllowedDenied Floppy
        {
            get { return _Floppy; }
            set { _Floppy = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__device_cdrom__")]
        [Rank(8)]
        public eAllowedDenied CDRom
        {
            get { return _CDRom; }
            set { _CDRom = value; }
        }

        /// <summary>
        /// The only property typed eAllowedCDW. Both attribute arrays carry three labels, against
        /// two for every other property.
        /// </summary>
        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied", "generic_notification_disabled" },
            typeof(eAllowedCDW))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied", "__except_dalsavioappli__" }, typeof(eAllowedCDW))]
        [LocalizableName("CD writer")]
        [Rank(9)]
        public eAllowedCDW WriteCD
        {
            get { return _AllowWCDWriter; }
            set { _AllowWCDWriter = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__device_pcmcia__")]
        [Rank(10)]
        public eAllowedDenied Pcmcia
        {
            get { return _Pcmcia; }
            set { _Pcmcia = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_usb_audio__")]
        [Rank(11)]
        public eAllowedDenied UsbAudio
        {
            get { return _UsbAudio; }
            set { _UsbAudio = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_usb_hid__")]
        [Rank(12)]
        public eAllowedDenied UsbHid
        {
            get { return _UsbHid; }
            set { _UsbHid = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_usb_still_imaging__")]
        [Rank(13)]
        public eAllowedDenied UsbImaging
        {
            get { return _UsbImaging; }
            set { _UsbImaging = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_usb_printer__")]
        [Rank(14)]
        public eAllowedDenied UsbPrinter
        {
            get { return _UsbPrinter; }
            set { _UsbPrinter = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_u3__")]
        [Rank(15)]
        public eAllowedDenied U3
        {
            get { return _U3; }
            set { _U3 = value; }
        }

        [EnumDisplayControl(
            new string[] { "generic_notification_allowed", "generic_notification_denied" },
            typeof(eAllowedDenied))]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied))]
        [LocalizableName("__enum_device_usb_mass_storage__")]
        [Rank(16)]
        public eAllowedDenied UsbStorage
        {
            get { return _UsbStorage; }
            set { _UsbStorage = value; }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Can not be avoid due to automated generated data."), 
        SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1118:ParameterMustNotSpanMultipleLines", Justification = "Signature of event."), 
        SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1502:ElementMustNotBeOnSingleLine", Justification = "Constructor allow simple class initialization.")]
        public GeneralDeviceSettings()
        {
        }
        /// <summary>
        /// copy constructor
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1502:ElementMustNotBeOnSingleLine", Justification = "Constructor allow simple class initialization.")]
        public GeneralDeviceSettings(GeneralDeviceSettings from)
        {
            // A null source leaves every field at its zero default instead of throwing, so copying
            // null gives the same state as the parameterless constructor.
            if (from != null)
            {
                _Floppy = from._Floppy;
                _U3 = from._U3;
                _UsbAudio = from._UsbAudio;
                _UsbHid = from._UsbHid;
                _UsbImaging = from._UsbImaging;
                _UsbPrinter = from._UsbPrinter;
                _UsbSmartcard = from._UsbSmartcard;
                _UsbStorage = from._UsbStorage;
                _CDRom = from._CDRom;
                _Pcmcia = from._Pcmcia;
                // This line reads the Com property instead of the field. The getter returns _Com,
                // so the copied value is the same.
                _Com = from.Com;
                _Lpt = from._Lpt;
                _Irda = from._Irda;
                _Modem = from._Modem;
                _Bluetooth = from._Bluetooth;
                _AllowWCDWriter = from._AllowWCDWriter;
            }
        }

        /// <summary>
        /// Called from parent object
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="w">The w.</param>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Floppy
            XmlUtils.WriteAttribute(this, "Floppy", this.Floppy, w);
            // Writes this device's DeviceType, Value and Rid attributes through the helper below,
            // after its plain value attribute. The same two-call pattern repeats for the next
            // seven devices.
            this.WriteClassId(w, "Floppy", EDeviceClassID.floppy, Floppy, EDeviceRID.EFloppy);

            //U3
            XmlUtils.WriteAttribute(this, "U3", this.U3, w);
            this.WriteClassId(w, "U3", EDeviceClassID.u3, U3, EDeviceRID.EU3);

            // Usb Audio
            XmlUtils.WriteAttribute(this, "UsbAudio", this.UsbAudio, w);
            this.WriteClassId(w, "UsbAudio", EDeviceClassID.usb_audio, UsbAudio, EDeviceRID.EUsbAudio);

            // Usb HID
            XmlUtils.WriteAttribute(this, "UsbHid", this.UsbHid, w);
            // This is the only call in the group that passes the value through this., and the
            // argument is the same as the plain UsbHid used elsewhere.
            this.WriteClassId(w, "UsbHid", EDeviceClassID.usb_hid, this.UsbHid, EDeviceRID.EUsbHid);

            // Usb Imaging
            XmlUtils.WriteAttribute(this, "UsbImaging", this.UsbImaging, w);
            this.WriteClassId(w, "UsbImaging", EDeviceClassID.usb_imaging, UsbImaging, EDeviceRID.EUsbImaging);

            // Printer
            XmlUtils.WriteAttribute(this, "UsbPrinter", this.UsbPrinter, w);
            this.WriteClassId(w, "UsbPrinter", EDeviceClassID.usb_printer, UsbPrinter, EDeviceRID.EUsbPrinter);

            // Smartcard
            XmlUtils.WriteAttribute(this, "UsbSmartcard", this.UsbSmartcard, w);
            // The helper's name prefix here is UsbSmartCard with a capital C. The value attribute
            // just above is UsbSmartcard, so the extra attributes come out as
            // UsbSmartCardDeviceType, UsbSmartCardValue and UsbSmartCardRid.
            this.WriteClassId(w, "UsbSmartCard", EDeviceClassID.usb_smatcard, UsbSmartcard, EDeviceRID.EUsbSmartcard);

            // Usb storage
            XmlUtils.WriteAttribute(this, "UsbStorage", this.UsbStorage, w);
            this.WriteClassId(w, "UsbStorage", EDeviceClassID.usb_storage, UsbStorage, EDeviceRID.EUsbStorage);

            // Bluetooth
            XmlUtils.WriteAttribute(this, "Bluetooth", this.Bluetooth, w);
            // From Bluetooth onward, devices are written inline with Int and Rid suffixes instead
            // of the helper's DeviceType, Value and Rid, and their offsets are literals rather
            // than EDeviceRID members. Casting the enum to int and formatting with
            // InvariantCulture keeps the digits the same on every locale.
            XmlUtils.WriteAttribute(this, "BluetoothInt", ((int)this.Bluetooth).ToString(CultureInfo.InvariantCulture), w);
            // The literal offsets in this method are 1 for Modem, 2 for Bluetooth, 3 for Irda, 4
            // for Lpt, 5 for Com, 8 for CDRom, 9 for WriteCD and 10 for Pcmcia. With Id 500,
            // BluetoothRid is written as 502. An offset at or above ReservedIdsCount would give an
            // ID that ContainsId does not map back here.
            XmlUtils.WriteAttribute(this, "BluetoothRid", (Id + 2).ToString(CultureInfo.InvariantCulture), w);

            // CD writer
            XmlUtils.WriteAttribute(this, "WriteCD", this.WriteCD, w);
            XmlUtils.WriteAttribute(this, "WriteCDInt", ((int)this.WriteCD).ToString(CultureInfo.InvariantCulture), w);
            // WriteCD may hold the third eAllowedCDW value, so WriteCDInt is not limited to the
            // two values the other Int attributes carry.
            XmlUtils.WriteAttribute(this, "WriteCDRid", (Id + 9).ToString(CultureInfo.InvariantCulture), w);

            // Cdrom
            XmlUtils.WriteAttribute(this, "CDRom", this.CDRom, w);
            XmlUtils.WriteAttribute(this, "CDRomInt", ((int)this.CDRom).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "CDRomRid", (Id + 8).ToString(CultureInfo.InvariantCulture), w);

            // Pcmcia
            XmlUtils.WriteAttribute(this, "Pcmcia", this.Pcmcia, w);
            XmlUtils.WriteAttribute(this, "PcmciaInt", ((int)this.Pcmcia).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "PcmciaRid", (Id + 10).ToString(CultureInfo.InvariantCulture), w);

            // Com
            XmlUtils.WriteAttribute(this, "Com", this.Com, w);
            XmlUtils.WriteAttribute(this, "ComInt", ((int)this.Com).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ComRid", (Id + 5).ToString(CultureInfo.InvariantCulture), w);

            // Lpt
            XmlUtils.WriteAttribute(this, "Lpt", this.Lpt, w);
            XmlUtils.WriteAttribute(this, "LptInt", ((int)this.Lpt).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "LptRid", (Id + 4).ToString(CultureInfo.InvariantCulture), w);

            // Irda
            XmlUtils.WriteAttribute(this, "Irda", this.Irda, w);
            XmlUtils.WriteAttribute(this, "IrdaInt", ((int)this.Irda).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "IrdaRid", (Id + 3).ToString(CultureInfo.InvariantCulture), w);

            // Modem
            XmlUtils.WriteAttribute(this, "Modem", this.Modem, w);
            XmlUtils.WriteAttribute(this, "ModemInt", ((int)this.Modem).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, "ModemRid", (Id + 1).ToString(CultureInfo.InvariantCulture), w);

            // device name
            XmlUtils.WriteAttribute(this, "DeviceLid", Lid.ToString(CultureInfo.InvariantCulture), w);

            // CNP indication
            XmlUtils.WriteAttribute(this, "Cnp", Cnp, w);
            // Written last, CnpRid is the base of the reserved block, so ContainsId(Id) resolves
            // to this object like any other offset does.
            XmlUtils.WriteAttribute(this, "CnpRid", Id.ToString(CultureInfo.InvariantCulture), w);
        }

        /// <summary>
        /// Writes three attributes named by suffixing deviceName. The device class and the setting
        /// go out as unsigned integers, and the Rid is Id plus the numeric value of deviceRid. For
        /// example, with Id 1000 and a deviceRid whose value is 7, the Rid attribute reads 1007.
        /// Adding the uint to the long Id happens in long arithmetic, so the sum does not wrap at
        /// the uint limit.
        /// </summary>
        private void WriteClassId(XmlTextWriter w, string deviceName, EDeviceClassID deviceType, eAllowedDenied value, EDeviceRID deviceRid)
        {
            XmlUtils.WriteAttribute(this, deviceName + "DeviceType", ((uint)deviceType).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, deviceName + "Value", ((uint)value).ToString(CultureInfo.InvariantCulture), w);
            XmlUtils.WriteAttribute(this, deviceName + "Rid", (Id + (uint)deviceRid).ToString(CultureInfo.InvariantCulture), w);
        }

        /// <summary>
        /// Returns a one-item collection holding this object when rid falls in the half-open range
        /// from Id up to Id plus ReservedIdsCount, and null otherwise. Callers must check for null,
        /// not for an empty collection.
        /// </summary>
        public Collection<object> ContainsId(long rid)
        {
            // With Id 200 and an EDeviceRID holding 17 names, rids 200 through 216 match, and both
            // 199 and 217 return null. The upper bound is exclusive, so the last reserved ID is Id
            // + ReservedIdsCount - 1.
            if (rid < Id || rid >= Id + ReservedIdsCount)
                return null;
            // Each matching call builds a new collection, so callers may change the result without
            // affecting later calls.
            return new Collection<object>() { this };
        }

        /// <summary>
        /// Hidden from property grids because it is the base of the reserved ID block, not a device
        /// setting. Reassigning it moves every Rid written by ToXmlCallBack and the range
        /// ContainsId accepts.
        /// </summary>
        [Browsable(false)]
        public long Id
        {
            get;
            set;
        }

        [Browsable(false)]
        public uint ReservedIdsCount => (uint)Enum.GetValues(typeof(EDeviceRID)).Length;

        #region Sub Structures
        /// <summary>
        /// Groups the localization keys used by the LocalizableName attributes above as constants,
        /// for example floppy maps to the Floppy property's key. The usb_smatcard name matches the
        /// spelling of the EDeviceClassID member used for the smart card.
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
        #endregion
    }
}
