/*
 * Type converter that treats a file path as plain text, so values pass through unchanged instead
 * of being parsed or formatted.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaVio.VelraBex.Wizards.BatchPanel.Converter
{
	internal class FilePathStringConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Accepts every source type; ConvertFrom then decides what each value becomes.
			return true;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "context")]
		[SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "cultureInfo")]
		public object ConvertFromString(DalsaVio._Utils.TypeDescriptorContext context, CultureInfo cultureInfo, string text)
		{
			return text;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// A string destination gets the value back as it is, with no formatting; other
			// destinations fall through to the base TypeConverter.
			if (destType == typeof(string))
				return value;
			return base.ConvertTo(context, culture, value, destType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A string passes through unchanged; any other value, null included, becomes
			// string.Empty.
			if (value is string)
				return value;
			return string.Empty;
		}
	}
}
