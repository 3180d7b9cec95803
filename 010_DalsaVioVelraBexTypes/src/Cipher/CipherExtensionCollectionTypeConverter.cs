/*
 * Produces the one-line text shown for a CipherExtensionCollectionGrid. It lists the names of the
 * entries that are not disabled, each followed by "; ". Conversion from other types is refused.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using DalsaVio._Types;
using DalsaVio.VelraBex._Types.Policy;

namespace DalsaVio.VelraBex._Types.Cipher
{
	public sealed  class CipherExtensionCollectionTypeConverter : CustomTypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType) 
		{
			return false;
		}
        
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Example: "*.doc" enabled, "*.tmp" disabled and "*.xls" enabled give "*.doc; *.xls;
			// ", with the trailing separator kept. An empty collection gives "".
			if (value is CipherExtensionCollectionGrid && destinationType == typeof(string))
			{
				CipherExtensionCollectionGrid cdcg = value as CipherExtensionCollectionGrid;
				if (cdcg == null)
					return string.Empty;

				CipherExtensionCollection cdc = cdcg.ExtensionCollection;
				if (cdc == null)
					return string.Empty;

				// The initial capacity assumes about ten characters per entry.
				StringBuilder sb = new System.Text.StringBuilder(cdc.Count * 10);
			
				foreach (CipherExtension cd in cdc)
				{
					if (cd.State != eState.Disabled )
						sb.AppendFormat("{0}; ", cd.ExtensionName);
				}
				return sb.ToString();
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
