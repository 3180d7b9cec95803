/*
 * Turns string input into a MACSRCHostCollection through the shared HostCollection.ConvertFrom,
 * giving it that target type; this override does not use the context and culture arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.HostConfiguration
{
	///  <summary>
	/// Converter from MACSRCHostCollection to/from string
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MACSRC")]
	public sealed class MACSRCHostCollectionTypeConverter : HostCollectionTypeConverter
	{
		/// <returns>Converted equal object or null</returns> 
		public override object ConvertFrom(
			ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			// The "as" cast passes null for anything that is not a string, so no cast exception
			// occurs; the MACSRCHostCollection type argument is the single per-converter
			// difference.
			return HostCollection.ConvertFrom(typeof(MACSRCHostCollection), value as string);
		}
	}
}
