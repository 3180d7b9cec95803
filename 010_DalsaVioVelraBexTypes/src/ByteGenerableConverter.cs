using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Tools;
using DalsaVio._Types;
using System.Security.Cryptography;
using System.Windows.Forms;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Défini le converter capable de sérializer les tableau de byte en chaînes de caractères
    /// </summary>
    public sealed class ByteGenerableConverter : CustomTypeConverter
    {
        /// <summary>
        /// Determines if the converter supports the conversion.
        /// </summary>
        /// <param name="sourceType">Object from which will take place the conversion.</param>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Byte arrays cannot be edited as text in the grid; they are converted only through
            // the XML string methods.
            return false;
        }

        /// <summary>
        /// Perform a conversion of a string.
        /// </summary>
        /// <param name="value">Value to convert</param>
        public override string ConvertToXmlString(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            byte[] ret = value as byte[];
            // Stored in XML as Base64; a null array throws here, so callers must write only arrays
            // that are set.
            return System.Convert.ToBase64String(ret);
        }

        /// <summary>
        /// Perform a conversion from a string.
        /// </summary>
        /// <param name="value">Value to convert from.</param>
        public override object ConvertFromXmlString(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // A value that is not a string, or not valid Base64, throws here.
            return System.Convert.FromBase64String(value as string);
        }
    }
}
