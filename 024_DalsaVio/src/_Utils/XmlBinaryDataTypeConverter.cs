/*
 * Converts between byte arrays and their Base64 text for XML values, with the static helpers doing
 * the work and the type-converter overrides handing strings and byte arrays to them and anything
 * else to the base converter.
 */
using System;
using System.ComponentModel;
using DalsaVio._Types;

namespace DalsaVio._Utils
{
    public sealed class XmlBinaryDataTypeConverter : CustomTypeConverter
    {
        public static new Object StaticConvertFrom(Object value)
        {
            // Null or any non-string yields null instead of throwing, but malformed Base64 text
            // still makes Convert.FromBase64String throw a FormatException.
            if (value == null || !(value is String))
                return null;

            return Convert.FromBase64String(value as String);
        }

        public override Object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value)
        {
            if (value is String)
                return StaticConvertFrom(value as String);

            return base.ConvertFrom(context, culture, value as String);
        }


        public static new Object StaticConvertTo(Object value)
        {
            if (value == null || !(value is Byte[]))
                return null;

            return Convert.ToBase64String(value as Byte[]);
        }

        public override Object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationtype)
        {
            // A byte array becomes a Base64 string whatever destinationtype asks for, so {1,2,3}
            // gives "AQID".
            if (value is Byte[])
                return StaticConvertTo(value as Byte[]);

            return base.ConvertTo(context, culture, value, destinationtype);
        }
    }
}
