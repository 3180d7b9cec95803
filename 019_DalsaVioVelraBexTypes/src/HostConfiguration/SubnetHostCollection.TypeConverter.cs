using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.HostConfiguration
{
	/// <summary>
	/// Converter from SubnetHostCollection to/from string
	/// </summary>
	public class SubnetTypeConverter : HostCollectionTypeConverter
	{
		/// <summary>
		/// Reports every source type as convertible, whatever its kind, without checking for
		/// string.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
	}
}
