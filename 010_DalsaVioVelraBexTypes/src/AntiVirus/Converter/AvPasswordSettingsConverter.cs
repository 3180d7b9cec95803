/*
 * Type converter that shows an AvPasswordParam as its DisplayString() and accepts conversion from
 * no source type. All other conversions are left to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types.AntiVirus.Converter
{
    public sealed class AvPasswordSettingsConverter : CustomTypeConverter
    {
        #region TypeConverter

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            AvPasswordParam avscanparam = value as AvPasswordParam;
            if (avscanparam != null && destinationType == typeof(string))
            {
                return avscanparam.DisplayString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
