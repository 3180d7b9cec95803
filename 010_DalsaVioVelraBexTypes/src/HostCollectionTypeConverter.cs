using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Converter from HostCollection to/from its text ("a;b;c").
	/// </summary>
	public class HostCollectionTypeConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			Type type = typeof(HostCollection);
			// When the property is declared as a subclass of HostCollection, that subclass is
			// built instead of a plain HostCollection.
			if (context != null && context.PropertyDescriptor != null && type.IsAssignableFrom(context.PropertyDescriptor.PropertyType))
				type = context.PropertyDescriptor.PropertyType;
			// A value that is not a string reaches HostCollection.ConvertFrom as null.
			return HostCollection.ConvertFrom(type, value as string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
				return HostCollection.ConvertTo(value as HostCollection);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
