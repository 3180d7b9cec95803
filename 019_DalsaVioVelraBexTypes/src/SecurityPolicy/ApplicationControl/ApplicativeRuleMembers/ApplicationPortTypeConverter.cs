/*
 * Converts a port collection to and from its text form for property editing, handing both
 * directions to PortsCollection's static conversion methods. CanConvertFrom accepts every source
 * type, but ConvertFrom parses only strings. When parsing throws the product's exception type, the
 * message is shown in an error box and null is returned instead of a collection.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;


namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	public sealed class ApplicationPortTypeConverter: CustomTypeConverter
	{
		
		#region overrides
		
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return true;
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			PortsCollection tmp = value as PortsCollection;
			if (tmp != null && destinationType == typeof(string))
			{
				return PortsCollection.ConvertTo(tmp);
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
		
		[SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions")]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			PortsCollection ret = null;
			try
			{
				// A non-string value reaches the parser as null because of the "as" cast.
				ret = PortsCollection.ConvertFrom(typeof(PortsCollection), value as string, false);
			}
			catch (DalsaVioException ex)
			{
				// The error box uses the localized company string as its caption; other exception
				// types are not caught here and propagate to the caller.
				MessageBox.Show(ex.Message, Messages.Instance.Company, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			
			// Null after a caught parse failure, so callers must expect no collection.
			return ret;
		}

		
		#endregion
	}
}
