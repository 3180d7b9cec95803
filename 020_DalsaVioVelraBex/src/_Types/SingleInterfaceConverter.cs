/*
 * Type converter that passes values through unchanged. ConvertTo returns the value as given,
 * ConvertFrom returns it as a string (or null if it is not one), and CanConvertFrom accepts every
 * source type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
    class SingleInterfaceConverter : CustomTypeConverter
    {
        override public Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            return value;
        }

        override public Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            return value as String;	
        }

        override public Boolean CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return true;
        }
    }
}
