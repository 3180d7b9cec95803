using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.CustomTypeConverters
{
	/// <summary>
	/// Covert a SKPassword to a string hiding password
	/// </summary>
	public sealed class PasswordNameConverter : CustomTypeConverter
	{
		/// <summary>
		/// Converts the value of a SKPassword to a string representation.
		/// </summary>
		/// <param name="context">Unused</param>
		/// <param name="culture">Unused</param>
		/// <param name="value">SKPassword to be converted</param>
		/// <param name="destinationType">Type is not overridden</param>
		/// <returns>The SKPassword value with password hide</returns>
		/// <exception cref="ArgumentNullException">The destinationType paramameter to convert to is a null reference</exception>
		/// <exception cref="NotSupportedException">The value parameter cannot be converted to then destinationType parameter</exception>
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			SKPassword credential = value as SKPassword;

			// Only SKPassword-to-string is handled here; any other pair goes to the base
			// converter.
			if ((credential != null) && (destinationType == typeof(String)))
			{
				// PasswordString must not be null here. Any non-empty password shows as eight dots
				// whatever its length, so the length is not revealed.
				if (credential.PasswordString.Length == 0)
					return String.Empty;
				else
				{
#pragma warning disable 1634
					return new string('●', 8);
#pragma warning restore 1634
				}
			}

			// Always call the base to see if it can perform the conversion.
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Converts the given object to the converter's native type.
		/// </summary>
		/// <param name="context">Unused</param>
		/// <param name="culture">Unused</param> 
		/// <param name="value">The string to convert</param>
		/// <returns>A new SKPassword</returns>
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// A non-string or null value gives an empty password, never null.
			if (value is String)
			{
				return new SKPassword((string)value);
			}
			return new SKPassword(String.Empty);
		}
	}
}
