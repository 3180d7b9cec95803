/*
 * Property-grid converters for the two database choices in ConsoleConfiguration. Neither accepts
 * typed text. Instead the grid offers a drop-down filled from TypeCore.Instance's DbCredentials or
 * DbKeyCredentials list. Conversions pass strings through unchanged.
 */
using System;
using System.ComponentModel;
using DalsaVio._Types;
using DalsaVio._Utils;
using System.Drawing.Design;

using DalsaVio._Tools;
using System.Windows.Forms;
using System.Security.Cryptography;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
    public class MonitoringDatabaseConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Returning false blocks free-text entry, so a value can only come from the standard
            // values list.
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Any value that is not a string converts to null.
            return value as string;
        }
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return value as string;
        }
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // When the credential list is null, no standard values are offered.
            if (TypeCore.Instance.DbCredentials != null)
            {
                return new StandardValuesCollection(TypeCore.Instance.DbCredentials);
            }
            return null;
        }
    }
    /// <summary>
    /// Same behaviour as the base converter, but reads DbKeyCredentials for the encryption-key
    /// database.
    /// </summary>
    public class MonitoringDatabaseKeyConverter : MonitoringDatabaseConverter
    {
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (TypeCore.Instance.DbKeyCredentials != null)
            {
                return new StandardValuesCollection(TypeCore.Instance.DbKeyCredentials);
            }
            return null;
        }
    }
}
