/*
 * Builds an MACSRCHostCollection from text with HostCollection.ConvertFrom. A value that is not a
 * string arrives there as null.
 */
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex._Types
{
	public sealed class MACSRCHostCollectionTypeConverter : HostCollectionTypeConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return HostCollection.ConvertFrom(typeof(MACSRCHostCollection), value as string);
		}
	}
}
