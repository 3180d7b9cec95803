using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using DalsaVio._Localization;
using System.Drawing.Design;
using DalsaVio._Controls;
using DalsaVio._Types;
using System.Security;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
	/// <summary>
	/// Converts a date to its localized string representation.
	/// Allows editing of a date with a dialog box.
	/// </summary>
	public sealed class DateTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// Cannot convert from text, only time allowed
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Typed text is refused, so the property grid edits this value only through
			// DateTypeEditor.
			return false;
		}
		/// <summary>
		/// To xml string
		/// </summary>
		/// <param name="context">context</param>
		/// <param name="culture">culture</param>
		/// <param name="value">value</param>
		/// <returns>string</returns>
		public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// XML holds the stored UTC value in invariant format, with no conversion to local.
			// ConvertTo, by contrast, shows local time in the console format.
			return (value as DateValue).ToString(DateTimeFormatInfo.InvariantInfo);
		}
		/// <summary>
		/// From xml string
		/// </summary>
		/// <param name="context">context</param>
		/// <param name="culture">culture</param>
		/// <param name="value">value</param>
		/// <returns>DateValue</returns>
		public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A string without an offset is read as UTC and kept in UTC, matching what
			// ConvertToXmlString writes. A null or non-string value throws. Dates before 1970 are
			// clamped by DateValue.
			return new DateValue(DateTime.Parse(value as string, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal));
		}
		/// <summary>
		/// Converts a time to its localized text representation.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Display form: local time in the console format. value must be a DateValue.
			return (value as DateValue).ToString(DalsaVio.VelraBex._Types.ConsoleConfiguration.sTimeFormat);
		}
		/// <summary>
		/// Cannot convert from localized string, only invariant culture allowed.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		/// <exception cref="InvalidOperationException">
		/// Always.
		/// </exception>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			throw new InvalidOperationException("Unsupported conversion");
		}
	}

	/// <summary>
	/// Allows editing of a date with a dialog box.
	/// </summary>
	[SecurityCritical]
	public sealed class DateTypeEditor : UITypeEditor
	{
		/// <summary>
		/// The provider must supply IWindowsFormsEditorService.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if (provider == null)
			{
				throw new ArgumentNullException("provider");
			}

			IWindowsFormsEditorService edSvc =
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			// The dialog changes the passed DateValue in place. The base call returns that same
			// instance, so the grid keeps its reference.
			using (DateEditor form = new DateEditor(value as DateValue))
			{
				edSvc.ShowDialog(form);
				return base.EditValue(context, provider, value);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the grid show an ellipsis button that opens the dialog.
			return UITypeEditorEditStyle.Modal;
		}
	}
}
