/*
 * Converts version numbers between a public "major.minor.revision" text and a compact internal
 * "major.minorRR" text, where the minor has one digit and the revision two. It also supplies a
 * type converter in which empty or "0" stands for the invalid version. ParseVersion reads both
 * forms and serves PublicToInternal, InternalToPublic and ConvertFrom. The two subclasses differ
 * from the base only in the message key used to show the invalid value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Globalization;
using DalsaVio._Types;

using _ = DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    /// <summary>
    /// Version Type
    /// </summary>
    public sealed class AgentVersionConverter : VersionConverter
    {
        /// <summary>
        /// Invalid value to display
        /// </summary>
        public override string InvalidVersionDisplay{
            get{
                return "__agent_limit__";
            }
        }
    }

    /// <summary>
    /// Version Type
    /// </summary>
    public class ConnectionVersionConverter : VersionConverter
    {
        /// <summary>
        /// Invalid value to display
        /// </summary>
        public override string InvalidVersionDisplay{
            get{
                return "__g_no_limit__";
            }
        }
    }

    /// <summary>
    /// Version Type
    /// </summary>
    public class VersionConverter : CustomTypeConverter
    {
        /// <summary>
        /// Invalid version
        /// </summary>
        public const string InvalidVersion = "0";

        /// <summary>
        /// Get InvalidString value to display, from another internal store
        /// 0 is managed by console as "no limit" 
        /// </summary>
        public virtual string InvalidVersionDisplay{
            // Key passed to the localized message lookup whenever an empty or "0" version is
            // shown.
            get{
                return "__server_limit__";
            }
        }

        /// <summary>
        /// Parse any version of file "V1.2.3" or "V.0.4B" or "1.1" or "3" 
        /// <param name="value">string representation of the version</param>
        /// </summary>
        private static void ParseVersion(string value, out UInt32 major, out UInt32 minor, out UInt32 revis)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            // Any part that is empty or not a plain unsigned number, e.g. "V1", makes
            // Convert.ToUInt32 throw FormatException.
            String[] split = value.Split('.');
            if (split.Length > 3){
                throw new FormatException();
            }
              
            CultureInfo inv = CultureInfo.InvariantCulture;
            major = Convert.ToUInt32(split[0], inv); 
            // A single part is the major alone, so "3" gives 3.0.0.
            if (split.Length == 1){
                minor = 0;
                revis = 0;
                return;
            }
            if (split.Length == 2){
                // Two parts are the internal form: the second part is padded to three digits, its
                // first digit is the minor and the next two are the revision. So "1.2" gives
                // 1.2.0, "1.203" gives 1.2.3 and "1.25" gives 1.2.50; digits after the third are
                // ignored.
                String skip = split[1];
                skip = skip.PadRight(3, '0');
                minor = Convert.ToUInt32(skip.Substring(0, 1),inv);
                revis = Convert.ToUInt32(skip.Substring(1, 2),inv);
                return;
            }
          
            // Three parts are the public form, limited to minor 0..9 and revision 0..99 so they
            // fit the internal digits; "1.10.0" throws FormatException.
            minor = Convert.ToUInt32(split[1],inv);
            revis = Convert.ToUInt32(split[2],inv);  
            if (minor > 9){
                throw new FormatException();
            }
            if (revis > 99){
                throw new FormatException();
            }
        }

        public static string PublicToInternal(String value)
        {
            if (value == null){
                throw new ArgumentNullException("value");
            }

            value = value.Trim();
            // A trimmed "0" comes back as is, and any version with major 0, such as "0.5", also
            // becomes "0".
            if (value == InvalidVersion){
                return value;
            }
            UInt32 major;
            UInt32 minor;
            UInt32 revis;
            ParseVersion(value, out major, out minor, out revis);

            if (major == 0){
                return InvalidVersion;
            }

            CultureInfo inv = CultureInfo.InvariantCulture;    
            // The minor is followed by the revision padded to two digits, so "1.2.3" becomes
            // "1.203".
            return major.ToString(inv)+"."+minor.ToString(inv)+revis.ToString(inv).PadLeft(2, '0');
            
        }

        private static string ToPublicFormat(UInt32 major, UInt32 minor, UInt32 revis)
        {
            if (major == 0)
            {
                return InvalidVersion;
            }

            CultureInfo inv = CultureInfo.InvariantCulture;
            return major.ToString(inv) + "." + minor.ToString(inv) + "." + revis.ToString(inv);
        }

        public static string InternalToPublic(String value)
        {
            if (value == null) {
                throw new ArgumentNullException("value");
            }
            value = value.Trim();
            if (value == InvalidVersion)
            {
                return value;
            }
            UInt32 major;
            UInt32 minor;
            UInt32 revis;
            // Accepts either form and writes the public one, so "1.203" gives "1.2.3".
            ParseVersion(value, out major, out minor, out revis);
            return ToPublicFormat(major, minor, revis);
        }

        public static string InternalToPublicSafe(String value) {
            // Only FormatException is turned into "0"; null input still throws
            // ArgumentNullException.
            try {
                return InternalToPublic(value);
            }
            catch (FormatException) {
                return InvalidVersion;
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, 
            CultureInfo culture, object value, Type destinationType)
        {
            String str = value as String;
            // A non-null value shows as the localized invalid-version label when it is empty, "0"
            // or not a string at all; other strings pass through unchanged.
            if (destinationType == typeof(String) && value != null)
            {
                if (String.IsNullOrEmpty(str) || str == InvalidVersion)
                {
                    return _.Messages.GetString(InvalidVersionDisplay, true);
                }
                return str;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, 
            CultureInfo culture, object value)
        {
            String from = value as String;
            if (from != null)
            {
                try
                {
                    from = from.Trim();

                    if (from == InvalidVersion)
                    {
                        return value;
                    }
                    UInt32 major;
                    UInt32 minor;
                    UInt32 revis;

                    // Either form becomes the public form, so "1.203" gives "1.2.3"; unreadable
                    // text and non-string input give "0".
                    ParseVersion(from, out major, out minor, out revis);

                    return ToPublicFormat(major, minor, revis);
                }
                catch (FormatException)
                {
                    return InvalidVersion;
                }
            }
            return InvalidVersion;
        }

        public override string GetInvariantStringFromObject(object value)
        {
            String from = value as String;
            // Follows the same rule as ConvertTo but returns "0" instead of the label; null goes
            // to the base class.
            if (value != null)
            {
                if (String.IsNullOrEmpty(from) || from == InvalidVersion)
                {
                    return InvalidVersion;
                }
                return from;
            }
            return base.GetInvariantStringFromObject(value);
        }

        public override string GetStringRepresentationFromInvariantString(string value)
        {
            if (String.IsNullOrEmpty(value) || value == InvalidVersion)
            {
                return _.Messages.GetString(InvalidVersionDisplay, true);
            }
            return base.GetStringRepresentationFromInvariantString(value);
        }
    }
}
