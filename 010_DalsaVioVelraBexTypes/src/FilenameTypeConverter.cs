/*
 * Two property-grid converters that take strings. One checks a file path and puts a wildcard
 * directory in front of bare names. The other checks a registry entry name. Invalid input raises a
 * DalsaVioException that quotes the text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Win32;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	#region [ filename TypeConverter ]
	public sealed class FilenameTypeConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType.Equals(typeof(string)))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Example: "notepad.exe" becomes "*\notepad.exe". A drive path such as "c:\x.exe" (colon
		/// at index 1), a name starting with "*", or a path accepted by IsSpecialPath stays
		/// unchanged.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string filename = value as string;
			if (false == ApplicationFilenameTypeConverter.ValidateFilename(filename))
				throw new DalsaVioException(Messages.FormatString(@"Invalid Filename : ""{0}""\r\n", filename));

			if (!filename.StartsWith("*\\") && !filename.StartsWith("*")
				&& !ApplicationFilenameTypeConverter.IsSpecialPath(filename))
			{
				// A one-character name, or one without a colon at index 1, is treated as relative.
				if ((filename.Length < 2) || (':' != filename[1]))
					filename = @"*\" + filename;
			}

			ApplicationFilenameTypeConverter.ValidateFilename(filename);

			return filename;
		}
	}
	#endregion

	#region [ registry TypeConverter ]
	public sealed class RegistryFilenameTypeConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType.Equals(typeof(string)))
				return true;

			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType.Equals(typeof(string)))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// context.Instance is cast with as, so a non-registry instance gives null; the original
		/// value is returned unchanged.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string Str = value as string;
			if (!ValidateFilename(Str, context.Instance as ApplicationRegistryConf))
				throw new DalsaVioException(Messages.FormatString(@"Invalid Filename : ""{0}""\r\n", Str));

			return value;
		}

		/// <summary>
		/// Returns true for every input, so ConvertFrom never throws from this check.
		/// </summary>
		public static bool ValidateFilename(string Str, ApplicationRegistryConf conf)
		{
			return true;
		}		
	}
	#endregion
}
