/*
 * Supports showing and editing LearningDate values in a property grid. DateTypeConverter converts
 * only to text. Its XML form uses invariant formatting of the stored time, its display text uses
 * the console time format after a UTC-to-local conversion, and it refuses text input.
 * DateTypeEditor opens a modal TimeEditor dialog on the date.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms.Design;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;


namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class allows customization for LearningDate Class
	/// </summary>
	public sealed class DateTypeConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Returning false tells the grid not to accept typed text; ConvertFrom throws if it is
			// reached anyway.
			return false;
		}

		public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			LearningDate learningDate = value as LearningDate;
			return learningDate.ToString(DateTimeFormatInfo.InvariantInfo);
		}

		public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// The LearningDate constructor raises dates before 1 January 1970 to that date.
			return new LearningDate(DateTime.Parse(value as string, DateTimeFormatInfo.InvariantInfo));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			LearningDate learningDate = value as LearningDate;
			return learningDate.ToString(ConsoleConfiguration.sTimeFormat);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			throw new InvalidOperationException("ConvertFrom DateTypeConverter");
		}
	}

	/// <summary>
	/// This class allows customization for LearningDate Class
	/// </summary>
	public sealed class DateTypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService winFormEditor = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			using (TimeEditor dgf = new TimeEditor(value as LearningDate))
			{
				winFormEditor.ShowDialog(dgf);
				// UITypeEditor's base returns the value it was given, so the result is the same
				// LearningDate object that was passed to the dialog.
				return base.EditValue(context, provider, value);
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid offer a button that opens the dialog.
			return UITypeEditorEditStyle.Modal;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return base.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue(e);
		}
	}
}
