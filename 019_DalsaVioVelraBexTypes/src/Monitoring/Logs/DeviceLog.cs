/*
 * Extends the abstract Log with device fields: source, two destinations, vendor and product
 * identity, serial, size, type, class, enrollment state and owner. GetDisplayValue and GetValue
 * read these and the inherited fields by EDeviceInfo key. GetDisplayValue changes only LogMode,
 * into a localized label, and passes every other key to GetValue. GetValue returns raw text and
 * formats numbers with the invariant culture. ReplaceLogWildcard fills %NAME% placeholders in a
 * description template from the same fields, plus product and company strings taken from Messages.
 */
namespace DalsaVio.VelraBex.Types.Monitoring.Logs
{
    using System;
    using DalsaVio.VelraBex.Plugins;
    using System.Globalization;
    using DalsaVio._Utils;
    using DalsaVio._Localization;

    /// <summary>
    /// Description of the class DeviceLog
    /// </summary>
    public class DeviceLog : Log
    {
        public String Source
        {
            get;
            set;
        } = String.Empty;

        public String Dest1
        {
            get;
            set;
        } = String.Empty;

        public String Dest2
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// The Rank values on the five device columns order them VendorId 0, ProductId 1, SerialId
        /// 2, VendorName 3, ProductName 4, which is not their declaration order.
        /// </summary>
        [LocalizableCategory("Device", 0, "device_control")]
        [LocalizableName("__g_column_serialid__")]
        [Rank(2)]
        public String SerialId
        {
            get;
            set;
        } = string.Empty;

        [LocalizableCategory("Device", 0, "device_control")]
        [LocalizableName("__g_column_vendorid__")]
        [Rank(0)]
        public int VendorId
        {
            get;
            set;
        }

        [LocalizableCategory("Device", 0, "device_control")]
        [LocalizableName("__g_column_productid__")]
        [Rank(1)]
        public int ProductId
        {
            get;
            set;
        }

        [LocalizableCategory("Device", 0, "device_control")]
        [LocalizableName("__g_column_vendorname__")]
        [Rank(3)]
        public String VendorName
        {
            get;
            set;
        } = String.Empty;

        [LocalizableCategory("Device", 0, "device_control")]
        [LocalizableName("__g_column_productname__")]
        [Rank(4)]
        public String ProductName
        {
            get;
            set;
        } = String.Empty;

        public String DeviceType
        {
            get;
            set;
        } = String.Empty;

        public String Class
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// Unsigned 64-bit byte count. It is always written with the invariant culture, so 1048576
        /// stays "1048576" with no group separators, whatever the machine's locale.
        /// </summary>
        public UInt64 Size
        {
            get;
            set;
        }

        public String EnrollmentState
        {
            get;
            set;
        } = String.Empty;

        public String OwnerName
        {
            get;
            set;
        } = String.Empty;

        /// <summary>
        /// An EDeviceInfo value with no defined member, such as a cast integer, gives an empty
        /// string rather than an exception. The argument must be of type EDeviceInfo, because
        /// Enum.IsDefined rejects a value of a different enum type.
        /// </summary>
        public override string GetDisplayValue(Enum value)
        {
            if (!Enum.IsDefined(typeof(EDeviceInfo), value))
                return String.Empty;

            switch ((EDeviceInfo)value)
            {
                case EDeviceInfo.LogMode:
                    // LogMode is the only key whose display form differs from GetValue: it becomes
                    // a localized label, not the enum member name.
                    return GetAgentModeDisplayValue(LogMode);
                default:
                {
                    return GetValue(value);
                }
            }
        }

        /// <summary>
        /// A number outside EDeviceInfo gives an empty string. A defined EDeviceInfo member that
        /// has no case below falls to the default and throws ArgumentOutOfRangeException, so a new
        /// enum member needs a case here.
        /// </summary>
        public override string GetValue(Enum value)
        {
            if (!Enum.IsDefined(typeof(EDeviceInfo), value))
                return String.Empty;

            switch ((EDeviceInfo)value)
            {
                case EDeviceInfo.Action:
                    return this.Action;
                case EDeviceInfo.Status:
                    return this.Status;
                case EDeviceInfo.AD:
                    return this.AD;
                case EDeviceInfo.HostName:
                    return this.HostName;
                case EDeviceInfo.IP:
                    return this.IP;
                case EDeviceInfo.HostId:
                    return this.HostId;
                case EDeviceInfo.Source:
                    return this.Source;
                case EDeviceInfo.Dest1:
                    return this.Dest1;
                case EDeviceInfo.Dest2:
                    return this.Dest2;
                case EDeviceInfo.Size:
                    return this.Size.ToString(CultureInfo.InvariantCulture);
                case EDeviceInfo.Type:
                    return this.DeviceType;
                case EDeviceInfo.ClassId:
                    return this.Class;
                case EDeviceInfo.EnrollmentState:
                    return this.EnrollmentState;
                case EDeviceInfo.OwnerName:
                    return this.OwnerName;
                case EDeviceInfo.ProductId:
                    return this.ProductId.ToString(CultureInfo.InvariantCulture);
                case EDeviceInfo.SerialId:
                    return this.SerialId;
                case EDeviceInfo.VendorId:
                    return this.VendorId.ToString(CultureInfo.InvariantCulture);
                case EDeviceInfo.ProductName:
                    return this.ProductName;
                case EDeviceInfo.VendorName:
                    return this.VendorName;
                case EDeviceInfo.UserName:
                    return this.UserName;
                case EDeviceInfo.LogMode:
                    // Gives the enum member name, for example "Normal", not the localized text
                    // that GetDisplayValue returns.
                    return this.LogMode.ToString();
                case EDeviceInfo.Rid:
                    // Rid is formatted as the unsigned value here, unlike Log.URid, which casts it
                    // to int first.
                    return Rid.ToString(CultureInfo.InvariantCulture);
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// A null or empty template gives an empty string. The Replace calls are chained, so each
        /// works on the previous result: a Source value that itself contains "%TYPE%" is then
        /// replaced by DeviceType. Matching is ordinal and case-sensitive, so "%source%" is left as
        /// written.
        /// </summary>
        public override string ReplaceLogWildcard(string description)
        {
            if (String.IsNullOrEmpty(description))
                return String.Empty;

            return description.Replace("%SOURCE%", Source).
                Replace("%DEST1%", Dest1).
                Replace("%DEST2%", Dest2).
                Replace("%SIZE%", Size.ToString(CultureInfo.InvariantCulture)).
                Replace("%TYPE%", DeviceType).
                Replace("%CLASS%", Class).
                Replace("%MD5%", MD5).
                Replace("%VENDORID%", VendorId.ToString(CultureInfo.InvariantCulture)).
                Replace("%PRODUCTID%", ProductId.ToString(CultureInfo.InvariantCulture)).
                Replace("%SERIALID%", SerialId).
                Replace("%VENDORNAME%", VendorName).
                Replace("%PRODUCTNAME%", ProductName).
                Replace("%ENROLLMENTSTATE%", EnrollmentState).
                Replace("%USERNAME%", UserName).
                Replace("%PRODUCT%", Messages.Instance.PRODUCT).
                Replace("%COMPANY%", Messages.Instance.Company);
        }
    }
}
