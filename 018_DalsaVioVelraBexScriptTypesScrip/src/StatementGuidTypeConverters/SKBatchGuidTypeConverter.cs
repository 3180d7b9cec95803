/*
 * Converts batch Guids for the property grid by delegating to GpoGuidTypeConverter against a
 * static BatchList shared by all instances and by subclasses. The list must be assigned before
 * names or standard values are requested.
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
    public class SKBatchGuidTypeConverter : CustomTypeConverter
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public static ICollection<SKGpo> BatchList { get; set; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Reports no source type as convertible, yet ConvertFrom still delegates when called
            // directly.
            return false;
        }

        public static string ConvertTo(Guid value)
        {
            return (GpoGuidTypeConverter.ConvertTo(value, BatchList));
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

        public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return GpoGuidTypeConverter.ConvertToXmlString(value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return GpoGuidTypeConverter.GetStandardValues(BatchList);
        }
    }
}
