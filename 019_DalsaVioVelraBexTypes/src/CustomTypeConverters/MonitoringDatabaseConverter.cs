using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using DalsaVio.Utils;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.CustomTypeConverters
{
	/// <summary>
	/// Converter to work on manager database
	/// </summary>
	public class MonitoringDatabaseConverter : CustomTypeConverter
	{
		/// <summary>
		/// Conversion from other types is not supported
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns>always false</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Reports that nothing can be converted, yet ConvertFrom still passes strings through.
			return false;
		}
		/// <summary>
		/// Converts a value to its string representation
		/// </summary>
		/// <param name="context">Unused</param>
		/// <param name="culture">Unused</param>
		/// <param name="value">value to be converted</param>
		/// <param name="destinationType">Unused</param>
		/// <returns>the string representation of the value</returns>
		/// <exception cref="ArgumentNullException">
		/// if <paramref name="value"/> is null
		/// </exception>
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			if (value == null)
			{
				// Null throws rather than giving an empty string. destinationType is ignored and
				// the result is always value.ToString().
				throw new ArgumentNullException("value");
			}

			return value.ToString();
		}
		/// <summary>
		/// Returns the value as a string
		/// </summary>
		/// <param name="context">Unused</param>
		/// <param name="culture">Unused</param>
		/// <param name="value">value to be converted</param>
		/// <returns>the value if it is a string, null otherwise</returns>
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// Any non-string, null included, gives null.
			return value as String;
		}
		/// <summary>
		/// Get a new collection of values of DBCredential
		/// </summary>
		/// <param name="context"></param>
		/// <returns>Returns a new collection of TypeCore.Instance.DBCredential</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Returns null when no credentials are loaded. DbCredentials is read on every call, so
			// the list reflects its current content. It must implement ICollection or the cast
			// throws.
			return DalsaVio.VelraBex._Types.TypeCore.Instance.DbCredentials != null ? new StandardValuesCollection((ICollection)DalsaVio.VelraBex._Types.TypeCore.Instance.DbCredentials) : null;
		}
	}
	/// <summary>
	/// Converter to work on manager database
	/// </summary>
	public class MonitoringDatabaseKeyConverter : MonitoringDatabaseConverter
	{
		/// <summary>
		/// Get a new collection of values of DBCredential
		/// </summary>
		/// <param name="context"></param>
		/// <returns>Returns a new collection of TypeCore.Instance.DBCredential</returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Same rule as the base, using DbKeyCredentials.
			return DalsaVio.VelraBex._Types.TypeCore.Instance.DbKeyCredentials != null ? new StandardValuesCollection((ICollection)DalsaVio.VelraBex._Types.TypeCore.Instance.DbKeyCredentials) : null;
		}
	}
}
