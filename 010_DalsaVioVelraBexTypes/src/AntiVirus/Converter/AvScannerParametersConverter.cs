/*
 * Type converter that shows an AvScanParam as its DisplayString() and refuses conversion from any
 * source type. Other values and target types are passed to the base converter.
 */
using System;
using DalsaVio._Types;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex._Types.AntiVirus.Converter
{
    public sealed class AvScannerParametersConverter : CustomTypeConverter
    {
        #region TypeConverter

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            AvScanParam avscanparam = value as AvScanParam;
            if (avscanparam != null && destinationType == typeof(string))
            {
                return avscanparam.DisplayString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
