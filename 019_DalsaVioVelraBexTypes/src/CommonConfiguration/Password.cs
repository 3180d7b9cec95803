using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio._Types
{
	/// <summary>
	/// A password kept as text and shown masked.
	/// </summary>
	public sealed class Password
	{
		public string PasswordString { get; set; }

		public override string ToString()
		{
			return PasswordString.Length != 0 ? "******" : string.Empty;
		}

		public Password()
			: this(string.Empty)
		{
		}

		public Password(string pass)
		{
			PasswordString = pass;
		}

		public Password(Password from)
		{
			PasswordString = from != null ? from.PasswordString : string.Empty;
		}
	}

	/// <summary>
	/// Shows a Password masked and makes one from the text typed.
	/// </summary>
	public sealed class PasswordNameConverter : CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Password password = value as Password;

			if ((password != null) && (destinationType == typeof(string)))
				return password.ToString();

			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return new Password(value as string ?? string.Empty);
		}
	}
}
