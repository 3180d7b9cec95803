using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.CustomTypeConverters
{
	/// <summary>
	/// Class used to configure a single interface
	/// </summary>
	public class SingleInterfaceConverter : CustomTypeConverter
	{
		/// <summary>
		/// Returns the value unchanged.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			// Returns the value unchanged, not a string, whatever destinationType is.
			return value;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// Any non-string, null included, gives null.
			return value as String;
		}

		/// <summary>
		/// Conversion from any type is allowed.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Every source type is accepted, but only strings come out of ConvertFrom as non-null.
			return true;
		}
	}
}
