using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Enums
{
    /// <summary>
    /// This class is used to create a property for locale.
    /// </summary>
    public class ELocaleTypeConverter : CustomTypeConverter
    {
        private readonly String[] _localizableNames;    //"_localizableNames" is an array filled with localizable names.
        private readonly Type _enumType;                //"_enumType" is the type of enumeration class.
        #region private functions
        /// <summary>
        /// Offers the localizable names as the list entries rather than the enum values; gives null
        /// when the given type is not an enum.
        /// </summary>
        private StandardValuesCollection GetStandardValues(Type type)
        {
            if (type == null || !type.IsEnum)
                return null;

            ArrayList lValues = new ArrayList();

            foreach (String str in this._localizableNames)
                lValues.Add(str);

            return new StandardValuesCollection(lValues);
        }
        #endregion
        #region Public Functions
        /// <summary>
        /// GetStandardValues
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return this.GetStandardValues(this._enumType);
        }

        /// <summary>
        /// Free text is not accepted; a value can only be picked from the standard values.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }
        /// <summary>
        /// Converts a locale type to it's string value
        /// </summary>
        /// <param name="value">locale type</param>
        /// <returns>The string representation of the Locale</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            // Enum name lowercased, with a hyphen and an uppercase tail after the first two
            // letters: ABCD becomes "ab-CD", AB becomes "ab".
            String res = value.ToString().ToLowerInvariant();
            if (res.Length > 2)
                res = res.Substring(0, 2) + "-" + res.Substring(2).ToUpperInvariant();
            return res;
        }

        public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            int length = Enum.GetValues(typeof(ELocale)).Length;
            string strvalue = value.ToString().ToUpperInvariant();
            // Reverses ConvertToXmlString: "ab-CD" becomes "ABCD". A two-letter code has no hyphen
            // and is only uppercased.
            if (strvalue.Length > 2)
                strvalue = strvalue.Replace("-", string.Empty);

            // Relies on ELocale values running from 0 without gaps, so the loop index is the enum
            // value. Unmatched text gives null.
            for (int i = 0; i < length; i++)
            {
                if (strvalue == Enum.GetName(typeof(ELocale), i))
                    return (ELocale)i;
            }
            return null;
        }

        /// <summary>
        ///  This function is used to get the string representation from the ELocale type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value == null || destinationType != typeof(String))
                return null;
            int length = Enum.GetValues(typeof(ELocale)).Length;

            // _localizableNames is indexed in step with the enum values. A value already in
            // display form is returned unchanged, an enum name is mapped to its display name, and
            // anything else gives an empty string.
            for (int i = 0; i < length; i++)
            {
                if (value.ToString() == this._localizableNames[i])
                    return value;
                else if (value.ToString() == Enum.GetName(typeof(ELocale), i))
                    return this._localizableNames[i];
            }
            return string.Empty;
        }
        /// <summary>
        /// This function is used to convert from type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
                return null;
            // Display name back to enum: its position in _localizableNames is taken as the ELocale
            // value; null when no name matches.
            for (int i = 0; i < this._localizableNames.Length; i++)
            {
                if (value.ToString() == this._localizableNames[i])
                    return (ELocale)i;
            }
            return null;
        }

        public override bool CanConvertToXmlString(Type type)
        {
            return true;
        }

        public override bool CanConvertFromXmlString(Type type)
        {
            return true;
        }
        #endregion
        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="localizableNames"></param>
        /// <param name="enumType"></param>
        public ELocaleTypeConverter(String[] localizableNames, Type enumType)
        {
            this._enumType = enumType;
            this._localizableNames = localizableNames;
        }
        #endregion
    }
}
