/*
 * Converts the user name to and from a string without changing it. It accepts every source type in
 * CanConvertFrom, but a value that is not a string becomes null.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Localization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public class TestUserADTypeConverter : CustomTypeConverter
    {
	    #region Overrides
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Gives null for a value that is not a string instead of calling ToString.
                return value as string;
            }

            // Every destination type other than string throws.
            throw new NotImplementedException();
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value != null)
			{
				return value as string;
			}

			return null;
		}

        /// <summary>
        /// Claims any source type is convertible, while ConvertFrom still returns null for values
        /// that are not strings.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		#endregion
	}
}
