/*
 * Reports every source type as convertible and leaves the conversion itself to the inherited
 * converter.
 */
using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
	public class SubnetTypeConverter : HostCollectionTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
	}
}
