/*
 * Turns an SmtpMail into display text for a property grid and reports that no source type can be
 * converted into one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types.SMTP
{
    public sealed class SmtpMailConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            SmtpMail mail = value as SmtpMail;
            if (mail != null && destinationType == typeof(string))
            {
                // A non-empty name wins, so null or empty falls back to the address.
                if (!string.IsNullOrEmpty(mail.Name))
                    return mail.Name;
                return mail.Address;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
