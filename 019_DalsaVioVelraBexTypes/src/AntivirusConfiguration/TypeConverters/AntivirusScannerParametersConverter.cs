/*
 * Read-only property-grid converter that shows an AntivirusScanParameter as its DisplayString
 * text. Conversion from strings is refused, and every other case goes to CustomTypeConverter.
 */
using System;
using System.ComponentModel;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    public class AntivirusScannerParametersConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            var text = value as AntivirusScanParameter;
            if (text != null && destinationType == typeof(string))
            {
                // The summary text comes entirely from AntivirusScanParameter.DisplayString; the
                // value's culture argument is not passed to it.
                return text.DisplayString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
