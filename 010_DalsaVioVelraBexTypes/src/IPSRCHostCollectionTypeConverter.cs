/*
 * Turns text into an IPSRCHostCollection via HostCollection.ConvertFrom. A non-string value
 * becomes null before the call.
 */
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	public sealed class IPSRCHostCollectionTypeConverter : HostCollectionTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return HostCollection.ConvertFrom(typeof(IPSRCHostCollection), value as string);
		}

	}
}
