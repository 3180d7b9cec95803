/*
 * Provides property-grid converters that turn TimeValue and TimeInterval objects into text and
 * parse text back, plus a modal editor for LearningDate values. The base converter accepts any
 * source type and shows a TimeValue through its ToString, or an empty string for anything else.
 * Each sealed subclass only fixes the eTimeValueFormat passed to TimeValue.ConvertFrom when
 * parsing. NeutralTimeTypeConverterD also stores its value in XML as a plain count of seconds
 * instead of the display text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Controls;
using DalsaVio._Types;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Base type converter for time values
	/// </summary>
	public class TimeTypeConverterBase : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Accepts every source type, so a bad input only fails when ConvertFrom runs.
			return true;
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			TimeValue val = value as TimeValue;

			if (val == null)
			{
				// Anything that is not a TimeValue, including null, shows as an empty string;
				// destinationType is not consulted.
				return String.Empty;
			}

			return val.ToString();
		}
	}
	public sealed class TimeTypeConverterS : TimeTypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{  
			// Non-string input becomes null through the as cast and is passed on to
			// TimeValue.ConvertFrom that way.
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.Seconds);
		}
	}

	public sealed class TimeTypeConverterD : TimeTypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.Days);
		}
	}

	public sealed class NeutralTimeTypeConverterD : TimeTypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Display parsing is the same as in TimeTypeConverterD; only the XML form differs.
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.Days);
		}

		public override object ConvertFromXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			int iTime = 0;
			// Text that does not parse as an int leaves iTime at 0, so bad XML yields a zero
			// duration rather than an error.
			int.TryParse((string)value, out iTime);
			TimeValue val = new TimeValue(eTimeValueFormat.Days);
			// The XML number is treated as seconds; the Days format only affects how the value is
			// later shown.
			val.InitFromSeconds(iTime);
			return val;
		}

		public override string ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			TimeValue val = value as TimeValue;
			if (val != null)
			{
				// Written as total seconds so that ConvertFromXmlString reads it back.
				return val.ToSeconds().ToString();
			}
			// Non-TimeValue input falls back to the ordinary string conversion, which goes through
			// ConvertTo and gives an empty string.
			return ConvertToString(context, culture, value);
		}
	}

	public sealed class TimeTypeConverterDHMS : TimeTypeConverterBase
	{
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.DHMS);
		}
	}

	public sealed class TimeTypeConverterHMS : TimeTypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.HMS);
		}
	}

	public sealed class TimeTypeConverterMS : TimeTypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.MS);
		}
	}

	public sealed class TimeTypeConverterHM : TimeTypeConverterBase
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.HM);
		}
	}

	public sealed class TimeTypeConverterHour : TimeTypeConverterBase 
	{
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture , object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.Hours);
		}
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			TimeValue val = value as TimeValue;
			if (val == null)
			{
				return String.Empty;
			}
			// Rebuilds the display text by reparsing the value's own text in HM format and
			// printing that result.
			return TimeValue.ConvertFrom(val.ToString(), eTimeValueFormat.HM).ToString();
		}
	}

	public sealed class TimeTypeConverterDH : TimeTypeConverterBase 
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return TimeValue.ConvertFrom(value as string, eTimeValueFormat.DH);
		}
    }

	public sealed class TimeIntervalTypeConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			TimeInterval val = value as TimeInterval;
			if (val == null)
			{
				return String.Empty;
			}
			return val.ToString();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			try
			{
				// Intervals are always parsed in HMS format.
				return TimeInterval.ConvertFrom(value as string, eTimeValueFormat.HMS);
			}
			catch (Exception)
			{
				// A failure on null or empty input returns null, meaning no interval; any other
				// failure is rethrown to the caller.
				if (String.IsNullOrEmpty(value as string))
				{
					return null;
				}
				throw;
			}
		}
	}

	public sealed class TimeUITypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			// The value is handed to the form as LearningDate, so a value of any other type
			// reaches it as null.
			using (TimeEditor frm = new TimeEditor(value as LearningDate))
			{
				svc.ShowDialog(frm);
				// The base method returns the value it was given, so the same object comes back
				// and any change has to be made on it by the form.
				return base.EditValue(context, provider, value);
			}
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid show a button that opens this dialog.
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
