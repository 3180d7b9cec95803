using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Converters
{
    /// <summary>
    /// Shows and parses device identifiers as unsigned integers using invariant culture.
    /// </summary>
    public sealed class DeviceIdentifierConverter : CustomTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is uint)
            {
                uint value2 = (uint)value;
                if (value2 < 0)
                    return "*";
                return value2.ToString(CultureInfo.InvariantCulture);
            }
            else
                return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // uint.Parse throws for null, empty, negative or out-of-range text. Non-string input
            // arrives as null, so it throws too.
            return uint.Parse(value as string, CultureInfo.InvariantCulture);
        }

        #region Xml

        /// <summary>
        /// Converts the value to retrieve value from Xml to its string value (invariant culture).
        /// </summary>
        /// <param name="context">A <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"></see> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
        /// <returns>
        /// Returns the converted value.
        /// </returns>
        public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Null is stored as an empty string. Reading that back through ConvertFromXmlString
            // throws, because uint.Parse rejects empty text.
            if (value != null)
                return value.ToString();
            return string.Empty;
        }

        /// <summary>
        /// Converts the value to retrieve value from Xml to its correct value (invariant culture).
        /// </summary>
        /// <param name="context">A <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that provides a format context.</param>
        /// <param name="culture">The <see cref="T:System.Globalization.CultureInfo"></see> to use as the current culture.</param>
        /// <param name="value">The <see cref="T:System.Object"></see> to convert.</param>
        /// <returns>
        /// Returns the converted value.
        /// </returns>
        public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return uint.Parse(value as string, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
