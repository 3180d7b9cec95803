/*
 * Converts extension names to and from strings for property grids and checks them character by
 * character. ConvertFrom rejects any name that fails the check by throwing an exception with a
 * localized message, and returns the value unchanged when it passes.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ExtensionTypeConverter : CustomTypeConverter
    {
        #region Type Converter

        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string)) return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string)) return true;
            return base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// A value that is not a string becomes null through the cast, and the foreach in
        /// ValidateExtension then throws a NullReferenceException.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string ex = value as string;

            if (!ValidateExtension(ex))
            {
                throw new DalsaVioException(Messages.FormatString("Invalid Extension : {0}", ex));
            }

            return value;
        }

        /// <summary>
        /// Allows only ASCII letters, digits and parentheses, so ".txt" fails because of the dot.
        /// An empty string passes, because the loop never runs.
        /// </summary>
        public static bool ValidateExtension(string Extension)
        {
            foreach (char ex in Extension)
            {
                if (ex >= '0' && ex <= '9' || ex >= 'A' && ex <= 'Z' || ex >= 'a' && ex <= 'z' || ex == '(' || ex == ')') continue;
                return false;
            }
            return true;
        }

        #endregion
    }
}
