// System
using System;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region OverEthernetCollectionTypeConverter

	/// <summary>
	/// Only parsing is specialised; conversion to text comes from PortsCollectionTypeConverter.
	/// </summary>
	public sealed class OverEthernetCollectionTypeConverter : PortsCollectionTypeConverter
	{
		#region Methods

		//-------------------------------------------------------------------------
		// ConvertFrom
		//-------------------------------------------------------------------------
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value) 
		{
			// Non-string values are passed on as null, and the type argument makes the parsed
			// result an OverEthernetCollection.
			return PortsCollection.ConvertFrom(typeof(OverEthernetCollection), value as string, true);
		} // ConvertFrom

        #endregion
	}
	#endregion
}
