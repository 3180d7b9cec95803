using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Globalization;
using System.Security.Cryptography;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.CustomTypeConverters
{
	/// <summary>
	/// Base type converter with XML string conversion support.
	/// </summary>
	public class CustomTypeConverter : TypeConverter
	{
		/// <summary>
		/// Converts an XML string to an object.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="culture">Culture</param>
		/// <param name="value">String to convert</param>
		/// <returns>The converted object</returns>
		public virtual Object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// By default this delegates to the regular string conversion with the given culture.
			// Overrides supply their own XML format.
			return ConvertFromString(context, culture, value as string);
		}
		/// <summary>
		/// Tells whether the type can be converted from an XML string.
		/// </summary>
		/// <param name="type">Type</param>
		/// <returns>True if the type is not null and not an enum</returns>
		public virtual bool CanConvertFromXmlString(Type type)
		{
			// Enums are excluded from XML string conversion, as is a null type.
			return type != null && !type.IsEnum;
		}
		/// <summary>
		/// Converts an object to an XML string.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="culture">Culture</param>
		/// <param name="value">Object to convert</param>
		/// <returns>The string representation</returns>
		public virtual string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// By default this uses the regular culture-aware string conversion.
			return ConvertToString(context, culture, value);
		}
		/// <summary>
		/// Tells whether the type can be converted to an XML string.
		/// </summary>
		/// <param name="type">Type</param>
		/// <returns>True if the type is not null and not an enum</returns>
		public virtual bool CanConvertToXmlString(Type type)
		{
			return (type != null && !type.IsEnum);
		}
		/// <summary>
		/// Gets the invariant string of an object.
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>The invariant string</returns>
		public virtual string GetInvariantStringFromObject(object value)
		{
			return ConvertToInvariantString(value);
		}
		/// <summary>
		/// Gets the string representation from an invariant string.
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>The string representation</returns>
		public virtual string GetStringRepresentationFromInvariantString(String value)
		{
			// Round-trips through the converter. The converted object must not be null.
			return ConvertFromInvariantString(value).ToString();
		}
	}
}
