/*
 * Lets the property grid pass the group name through unchanged. ConvertTo returns the value as a
 * string when the destination is string and throws NotImplementedException for any other
 * destination. CanConvertFrom accepts every source type, and ConvertFrom returns null for anything
 * that is not a string.
 */
using System;
using DalsaVio._Types;
using System.Globalization;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	public class TestGroupADTypeConverter : CustomTypeConverter
    {
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                    return value as string;

                throw new NotImplementedException();
            }

            public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                if (value != null)
                    return value as string;

                return null;
            }

            public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType)
            {
                return true;
            }
    }
}
