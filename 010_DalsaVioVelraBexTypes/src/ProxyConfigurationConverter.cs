using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using DalsaVio;
using DalsaVio._Types;
using DalsaVio.VelraBex;

using System.Globalization;

using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
/// <summary>
/// Property-grid text for a ProxyConfiguration comes from DisplayString(). No conversion from any
/// type is accepted, so the row text is never parsed back into a configuration.
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812")]
	public sealed class ProxyConfigurationConverter : CustomTypeConverter
	{
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
            return false;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
            ProxyConfiguration conf = value as ProxyConfiguration;
			if (conf!=null && destinationType == typeof(System.String))
			{
				return conf.DisplayString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
