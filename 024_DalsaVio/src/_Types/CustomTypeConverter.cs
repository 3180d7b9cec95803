using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio._Types
{
	/// <summary>
	/// Base type converter with XML string conversion support (PropertyHandlerInfo, XmlUtils).
	/// </summary>
	public class CustomTypeConverter : TypeConverter
	{
		public virtual Object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			return ConvertFromString(context, culture, value as string);
		}

		/// <summary>
		/// True if the type is not null and not an enum.
		/// </summary>
		public virtual bool CanConvertFromXmlString(Type type)
		{
			return type != null && !type.IsEnum;
		}

		public virtual string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			return ConvertToString(context, culture, value);
		}

		/// <summary>
		/// True if the type is not null and not an enum.
		/// </summary>
		public virtual bool CanConvertToXmlString(Type type)
		{
			return type != null && !type.IsEnum;
		}

		public virtual string GetInvariantStringFromObject(object value)
		{
			return ConvertToInvariantString(value);
		}

		public virtual string GetStringRepresentationFromInvariantString(String value)
		{
			return ConvertFromInvariantString(value).ToString();
		}
	}
}
