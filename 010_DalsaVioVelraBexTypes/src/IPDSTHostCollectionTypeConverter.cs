/*
 * Parses text into an IPDSTHostCollection through HostCollection.ConvertFrom. A value that is not
 * a string is passed on as null.
 */
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	public sealed class IPDSTHostCollectionTypeConverter : HostCollectionTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return HostCollection.ConvertFrom(typeof(IPDSTHostCollection), value as string);
		}

	}
}
