/*
 * Converts HashEntry values for display and editing, accepting only strings as input. ConvertTo
 * shows an empty value as a localized placeholder taken from the message catalog and passes other
 * strings through. In both directions, non-string input yields an empty string.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
    internal class HashTypeConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof(string));
        }

        /// <summary>
        /// Only a string value requested as a string is converted. Any other value or target type
        /// yields an empty string rather than an exception.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && value.GetType() == typeof(string) && destinationType == typeof(string))
            {
                string str = value as string;

                if (string.IsNullOrEmpty(str))
                    return Messages.GetString("__g_new_hash_entry__", true);
                return str;
            }
            return string.Empty;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value != null && value.GetType() == typeof(string))
                return value;
            return string.Empty;
        }
    }
}
