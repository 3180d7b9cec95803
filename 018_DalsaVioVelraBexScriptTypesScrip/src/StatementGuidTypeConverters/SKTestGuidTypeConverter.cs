/*
 * Converts test Guids by delegating to GpoGuidTypeConverter against a static TestList shared by
 * all instances. Unlike the sibling converters, it also maps a name back to a Guid through that
 * list and uses the converted string as its invariant form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using DalsaVio._Types;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters
{
    public class SKTestGuidTypeConverter : CustomTypeConverter
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public static ICollection<SKGpo> TestList { get; set; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Reports no source type as convertible, yet ConvertFrom still delegates when called
            // directly.
            return false;
        }

        public static string ConvertTo(Guid value)
        {
            return GpoGuidTypeConverter.ConvertTo(value, TestList);
        }

        public static Guid ConvertFromName(string value)
        {
            // Resolves the name through TestList, unlike the ConvertFrom override, which passes
            // the value without any list.
            return GpoGuidTypeConverter.ConvertFrom(value, TestList);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The cast needs a boxed Guid; any other value, including null, throws before the
            // lookup runs.
            return ConvertTo((Guid)value);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return GpoGuidTypeConverter.ConvertFrom(value);
        }

        public override string GetInvariantStringFromObject(object value)
        {
            // The invariant string is the ConvertTo result, and the next method returns it
            // unchanged, so the invariant and displayed forms are identical.
            return ConvertTo((Guid)value);
        }

        public override string GetStringRepresentationFromInvariantString(string value)
        {
            return value;
        }

        public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return GpoGuidTypeConverter.ConvertToXmlString(value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GpoGuidTypeConverter.GetStandardValues(TestList);
        }
    }
}
