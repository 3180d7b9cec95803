/*
 * Turns an EditorItemList<T> into a read-only summary such as a count followed by a localized noun
 * chosen by T. Any other value or target type is handed to the base converter.
 */
using System;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Types;
using Message = DalsaVio._Localization.Messages;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters
{
    public sealed class AntivirusExtensionScanConverter<T> : CustomTypeConverter where T : AVExclusionItems.EditorItem, new()
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Returning false means a string typed into the property grid is never parsed back
            // into a list, so the list can only be changed through its editor.
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            var exts = value as AVExclusionItems.EditorItemList<T>;

            // The summary is only produced when the value really is an EditorItemList<T> and a
            // string is requested.
            if (exts != null && destinationType == typeof(string))
            {
                Type type = typeof(T);
                // The localized format string is looked up first, and then {0} is filled with the
                // count. For example, a folder list holding 3 entries gives the localized form of
                // "3 Folder(s)".
                if (type == typeof(AVExclusionItems.AntivirusProcess))
                    return String.Format(System.Globalization.CultureInfo.InvariantCulture, Message.GetString("{0} Process(es)", true), exts.Count);
                else if (type == typeof(AVExclusionItems.AntivirusExtension))
                    return String.Format(System.Globalization.CultureInfo.InvariantCulture, Message.GetString("{0} Extension(s)", true), exts.Count);
                else if (type == typeof(AVExclusionItems.AntivirusFolder))
                    return String.Format(System.Globalization.CultureInfo.InvariantCulture, Message.GetString("{0} Folder(s)", true), exts.Count);
                else if (type == typeof(AVExclusionItems.AntivirusVolume))
                    return String.Format(System.Globalization.CultureInfo.InvariantCulture, Message.GetString("{0} Volume(s)", true), exts.Count);
                else if (type == typeof(AVExclusionItems.AntivirusBootSector))
                    return String.Format(System.Globalization.CultureInfo.InvariantCulture, Message.GetString("{0} Boot sector(s)", true), exts.Count);
                // Fallback for any T not tested above, including AntivirusFile, which therefore
                // reads as "{0} Item(s)".
                return String.Format(System.Globalization.CultureInfo.InvariantCulture, Message.GetString("{0} Item(s)", true), exts.Count);
            }
            // Any other value or destination type goes to the base converter unchanged.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
