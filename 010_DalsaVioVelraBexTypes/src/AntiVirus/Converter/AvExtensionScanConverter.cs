/*
 * Type converter that shows a List<T> of antivirus items as a localized count summary and refuses
 * conversion from any source type. The wording is chosen by comparing T with five known item
 * types, and any other T falls back to "Item(s)". For example, a List<AvFolder> with 2 entries
 * formats the localized "{0} Folder(s)" pattern with 2. Values that are not a List<T>, or targets
 * other than string, go to the base converter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio._Types;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types.AntiVirus.Converter
{
    public sealed class AvExtensionScanConverter<T>: CustomTypeConverter
        where T:ObjListItem,new()
    {
        #region TypeConverter

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The as-cast yields null for anything other than List<T>, which sends the call to the
            // base converter.
            List<T> eventList = value as List<T>;
            if (eventList != null && destinationType == typeof(string))
            {
                Type itemType = typeof(T);
                if (itemType == typeof(AvProcess))
                {
                    return string.Format(Messages.GetString("{0} Process(es)"), eventList.Count);
                }
                else if (itemType == typeof(AvExtension))
                {
                    return string.Format(Messages.GetString("{0} Extension(s)"), eventList.Count);
                }
                else if (itemType == typeof(AvFolder))
                {
                    return string.Format(Messages.GetString("{0} Folder(s)"), eventList.Count);
                }
                else if (itemType == typeof(AvVolume))
                {
                    return string.Format(Messages.GetString("{0} Volume(s)"), eventList.Count);
                }
                else if (itemType == typeof(AvBootSector))
                {
                    return string.Format(Messages.GetString("{0} Boot sector(s)"), eventList.Count);
                }
                else
                {
                    return string.Format(Messages.GetString("{0} Item(s)"), eventList.Count);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
}
