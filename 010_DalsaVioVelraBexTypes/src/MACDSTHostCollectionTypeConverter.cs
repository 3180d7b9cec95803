/*
 * Converts a string to an MACDSTHostCollection through HostCollection.ConvertFrom. The as-cast
 * passes null for non-string input.
 */
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	public sealed class MACDSTHostCollectionTypeConverter : HostCollectionTypeConverter
	{

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return HostCollection.ConvertFrom(typeof(MACDSTHostCollection), value as string);
		}

	}
}
