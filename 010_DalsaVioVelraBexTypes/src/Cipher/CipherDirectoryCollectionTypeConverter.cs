/*
 * Produces the read-only summary text for a directory grid: CanConvertFrom refuses every source,
 * and ConvertTo joins the paths of enabled, non-implicit entries. Other value or target types fall
 * back to the base converter.
 */
using System;
using System.Text;
using System.ComponentModel;

using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.Cipher
{
    public sealed class CipherDirectoryCollectionTypeConverter : CustomTypeConverter
    {      
        /// <summary>
		/// Casting bypassing.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value is CipherDirectoryCollectionGrid && destinationType == typeof(string))
            {
                CipherDirectoryCollectionGrid cdc = value as CipherDirectoryCollectionGrid;
                if (cdc == null)
                    return string.Empty;
                CipherDirectoryCollection list = cdc.DirectoryCollection;
                if (list == null)
                    return string.Empty;
                // The capacity is only a starting size. Each kept path is followed by "; ", so
                // enabled "c:\a\*" and "c:\b\*" give "c:\a\*; c:\b\*; ", and an empty list gives
                // an empty string.
                StringBuilder strBuilder = new StringBuilder(list.Count * 10);
                foreach (CipherDirectory d in list)
                    if (d.State != eState.Disabled && d.ImplicitRule == false)
                        strBuilder.AppendFormat("{0}; ", d.Path);
                return (strBuilder.ToString());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
