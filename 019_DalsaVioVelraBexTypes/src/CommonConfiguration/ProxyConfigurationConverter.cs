using DalsaVio._Types;
using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    /// <summary>This sealed class provides support for converting the ProxyConfiguration class into other formats.</summary>
    public sealed class ProxyConfigurationConverter : CustomTypeConverter
    {
        /// <summary>Determines whether the TypeConverter can convert an object of the specified type to the type of this converter, using the specified context.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="sourceType">A Type that represents the type you want to convert from.</param>
        /// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Returning false for every source type means the property text cannot be typed in. It
            // is only converted for display.
            return false;
        }

        /// <summary>Converts the specified value object to the specified type using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            ProxyConfiguration info = value as ProxyConfiguration;

            // Only a ProxyConfiguration going to string gets the DisplayString summary. Null
            // values and other targets fall through to the base converter.
            if (info != null && destinationType == typeof(string))
                return info.DisplayString();

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
