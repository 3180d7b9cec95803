/*
 * Converts a single Port to and from the text of one port number in a property grid. Any source
 * type is accepted. Null or empty text gives a default Port, and a number from 1 to 65535 gives a
 * Port with both bounds equal; anything else raises DalsaVioException with the localized "Invalid
 * Port" message.
 */
using System;
using System.Text;
using System.Globalization;
using System.ComponentModel;
	
using DalsaVio._Localization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for PortTypeConverter.
	/// </summary>
	public class PortTypeConverter : CustomTypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Port port = value as Port;
			if(port == null)
				return String.Empty;

			// Ports below 1 show as empty text; only iPort1 is displayed, so a range shows its low
			// bound.
			if(port.iPort1 < 1 || (uint)port.iPort1 > int.MaxValue)
				return String.Empty;
            return port.iPort1.ToString();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture,object value)
		{
			try
			{
				if(value == null)
					return new Port();

				if(value is System.String)
				{
					string str = value as string;
					if(str == null || str.Length <= 0)
						return new Port();
				}
				
				// Non-string values throw here too. Text such as "70000" overflows ushort and "0"
				// is refused below; all of these end in the same exception from the catch.
				ushort us = ushort.Parse(value as string);
                if (us == 0)
					throw new DalsaVioException(String.Format("{0}: {1}", Messages.GetString("Invalid Port"), value));

				return new Port(us, us);
			}
			catch(Exception)
			{
				throw new DalsaVioException(String.Format("{0}: {1}", Messages.GetString("Invalid Port"), value));
			}
		}
	}
}
