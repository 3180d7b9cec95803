/*
 * Converts a ColorIndex to the decimal text of its color's ARGB integer and back. Each direction
 * catches any exception, logs it silently and returns a fallback: an empty string outward, or a
 * new ColorIndex built from Colors._AlertLevel_0 inward.
 */
using System;
using System.Globalization;

using static DalsaVio._Controls.Drawing;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	#region ColorTypeConverter

	public sealed class ColorTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// Returns false for every source type, so callers that ask first will not offer text
		/// entry, even though ConvertFrom itself accepts strings.
		/// </summary>
		public override bool CanConvertFrom( System.ComponentModel.ITypeDescriptorContext context, Type sourceType )
		{
			return false;
		}

		public override Object ConvertTo( System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType )
		{
			try
			{
				if ( value is ColorIndex == false ) return String.Empty;

				ColorIndex color = value as ColorIndex;
				if ( color == null ) return String.Empty;

				return color.C.ToArgb().ToString();
			}
			catch ( Exception e )
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.SILENT );
			}
			return String.Empty;
		}

		public override Object ConvertFrom( System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture, Object value )
		{
			try
			{
				if ( value is string == false ) return new ColorIndex( Colors._AlertLevel_0 );

				string str = value as string;
				if ( str == null ) return new ColorIndex( Colors._AlertLevel_0 );

				// int.Parse uses the current culture and ignores the culture argument; "-16777216"
				// gives opaque black, while non-numeric or out-of-range text throws and ends in
				// the fallback below.
				return new ColorIndex() { C = System.Drawing.Color.FromArgb( int.Parse( str ) ) };
			}
			catch ( Exception e )
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.SILENT );
			}

			return new ColorIndex( Colors._AlertLevel_0 );
		}
	}

	#endregion
}
