using System;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Types;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ExtensionRuleMembers.Converters
{
	/// <summary>
	/// Converter for ePOAC extensions list
	/// </summary>
	public sealed class ExtensionTypeConverter : CustomTypeConverter
	{
		#region TypeConverter Methods

		/// <summary>
		/// Check if a source type handle a given destination type.
		/// </summary>
		/// <param name="context">data context</param>
		/// <param name="sourceType">source Type</param>
		/// <returns>true if the conversion is possible, false if not</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Determines if the converter supports converting from a source type.
			if (sourceType == typeof(string))
				return true;
			return base.CanConvertFrom(context, sourceType);
		}
		
		/// <summary>
		/// Check if a source type handle a given destination type.
		/// </summary>
		/// <param name="context">data context</param>
		/// <param name="destinationType">destination Type</param>
		/// <returns>true if the conversion is possible, false if not</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// Determines if the converter supports converting to a destination type.
			if (destinationType == typeof(string))
				return true;
			return base.CanConvertTo(context, destinationType);
		}
		
		/// <summary>
		/// Converts from a source object to a destination type. 
		/// </summary>
		/// <param name="context">Data context</param>
		/// <param name="culture">Culture info object</param>
		/// <param name="value">The object to convert</param>
		/// <returns>The converted object</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Validates the extension before accepting the value.
			string s = value as string;
			// A non-string value becomes null, and ValidateExtension then throws
			// ArgumentNullException instead of this message.
			if (!ValidateExtension(s)) {
				throw new DalsaVioException(
					Messages.FormatString("Invalid extension : {0}", s));// Do Not Localize
			}
			// The original value is returned unchanged, with no trimming or case change.
			return value;
		}
		#endregion  TypeConverter Methods

		#region Validate and format methods

		/// <summary>
		/// Check a value is an extension one
		/// </summary>
		/// <param name="extension">the extension to test</param>
		/// <returns>true if valid, false if not</returns>
		public static bool ValidateExtension(string extension)
		{
			// Null throws. An empty string passes, because the loop has nothing to reject.
			if (extension == null) {
				throw new ArgumentNullException("extension");
			}
			
			// Only ASCII letters, digits and parentheses are allowed. A dot, '*', space or any
			// non-ASCII letter fails, so "txt" is accepted and ".txt" is not.
			foreach (char c in extension) {
				if (!((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')
				      || c == '(' || c == ')')) {
					return false;
				}
			}
			
			return true;
		}
		#endregion Validate and format methods
	}
}
