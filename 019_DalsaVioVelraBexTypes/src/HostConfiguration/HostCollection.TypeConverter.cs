using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex.Types.HostConfiguration
{
	/// <summary>
	/// Converts a HostCollection to and from its text form (HostCollection.ConvertTo/ConvertFrom);
	/// the collection type made is the property's.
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
			// A property typed as a subclass of HostCollection gets an instance of that subclass.
			// Without a property descriptor, HostCollection itself is made.
			if (context != null && context.PropertyDescriptor != null && type.IsAssignableFrom(context.PropertyDescriptor.PropertyType))
				type = context.PropertyDescriptor.PropertyType;
			// A value that is not a string is passed on as null.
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
