// System
using System;
using System.ComponentModel;
using System.Globalization;
using System.Collections;
using System.Net.NetworkInformation;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region OverIPCollectionTypeConverter

	public sealed class OverIPCollectionTypeConverter : PortsCollectionTypeConverter
    {
        #region Methods

		//-------------------------------------------------------------------------
		// CanConvertFrom
		//-------------------------------------------------------------------------
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// Every source type is reported as convertible, yet ConvertFrom handles only strings
			// and returns null for anything else.
			return true;
		} // CanConvertFrom

		//-------------------------------------------------------------------------
		// ConvertTo
		//-------------------------------------------------------------------------
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType) 
		{
			return base.ConvertTo(context, culture, value, destinationType);
		} // ConvertTo

		//-------------------------------------------------------------------------
		// ConvertFrom
		//-------------------------------------------------------------------------
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value) 
		{
			string from = value as string;
			if (from != null)
			{
				EOverIP inone = EOverIP.Other;
				// Text equal to EOverIP.Other's name, ignoring case, yields an empty collection
				// instead of a parsed one.
				if (string.Compare(inone.ToString(), from, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return new OverIPCollection();
				}

				else
				{
					// Text matching another member's name is rewritten into the "Name [number]"
					// form before parsing. For example, "udp" becomes "UDP [" plus
					// (int)EOverIP.UDP plus "]". Other text, such as a bare number, is passed on
					// unchanged.
					Array eOverIP = Enum.GetValues(typeof(EOverIP));
					if (eOverIP != null)
					{
						foreach (EOverIP iEOverIP in eOverIP)
						{
							string sEOverIP = iEOverIP.ToString();
							if (string.Compare(sEOverIP, from, StringComparison.OrdinalIgnoreCase) == 0)
							{
								from = sEOverIP + " [" + (int)iEOverIP + "]";
								break;
							}
						}
					}
				}

				// The type argument makes the parsed result an OverIPCollection.
				return PortsCollection.ConvertFrom(typeof(OverIPCollection), from, true);
			}

			return null;
		}  // ConvertFrom

		//-------------------------------------------------------------------------
		// GetStandardValues
		//-------------------------------------------------------------------------
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Only these four members are offered, in this order, as enum values rather than
			// strings.
			return new StandardValuesCollection(new ArrayList(new EOverIP[] { 
				EOverIP.TCP,
				EOverIP.UDP,
				EOverIP.ICMP,
				EOverIP.Other
			}));
		} // GetStandardValues

        #endregion
	}
	#endregion
}
