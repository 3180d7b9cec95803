/*
 * Shows an SmtpServer as its address in a property grid and reports that no source type can be
 * converted into one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types.SMTP
{
    public sealed class SmtpServerConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            SmtpServer server = value as SmtpServer;
            // Any other value or target type goes to the base converter.
            if (server != null && destinationType == typeof(string))
            {
                return server.Address;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
