/*
 * Shows a single file entry as its filename when the grid asks for a string; every other
 * conversion goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	public sealed class ApplicationFileConfTypeConverter : CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is ApplicationFileConf && destinationType.Equals(typeof(string)))
			{
				ApplicationFileConf conf = value as ApplicationFileConf;
				return conf.Filename;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
