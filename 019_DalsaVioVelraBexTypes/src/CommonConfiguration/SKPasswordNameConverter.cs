using DalsaVio._Types;
using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    /// <summary>
    /// Converter for SKPassword properties. A string target gets ToString, and any other target
    /// gets the raw PasswordString.
    /// </summary>
    public sealed class SKPasswordNameConverter : CustomTypeConverter
    {
        /// <summary>Converts the specified value object to the specified type using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">A CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <param name="destinationType">The Type to convert the value parameter to.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            SKPassword password = value as SKPassword;

            if (password != null)
            {
                if (destinationType != typeof(string))
                    return password.PasswordString;
                else
                    return password.ToString();
            }

            // Non-SKPassword values go to the base converter.
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>Converts the given value object to the type of the converter using the specified context and culture information.</summary>
        /// <param name="context">An ITypeDescriptorContext that provides a format context.</param>
        /// <param name="culture">CultureInfo.</param>
        /// <param name="value">The Object to convert.</param>
        /// <returns>An Object that represents the converted value.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            // Null or non-string input gives a new default SKPassword rather than null, so the
            // property always receives an instance.
            if (text == null)
                return new SKPassword();

            return new SKPassword(text);
        }
    }
}
