/*
 * Produces the one-line text shown for a CipherDirectoryCollectionGrid used as a list of
 * unencrypted zones. It lists the paths of entries that are neither disabled nor implicit, each
 * followed by "; ". Conversion from other types is refused.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using DalsaVio._Types;
using DalsaVio.VelraBex._Types.Policy;

namespace DalsaVio.VelraBex._Types.Cipher
{
	public sealed  class NoneCipherDirectoryCollectionTypeConverter : CustomTypeConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType) 
		{
			return false;
		}
        
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Example: an enabled explicit "C:\\Temp", a disabled entry and an enabled implicit
			// entry give "C:\\Temp; ". The grid's ImplicitRules are not read here.
			if (value is CipherDirectoryCollectionGrid && destinationType == typeof(string))
			{
				CipherDirectoryCollectionGrid cdcg = value as CipherDirectoryCollectionGrid;
				if (cdcg == null)
					return string.Empty;

				CipherDirectoryCollection cdc = cdcg.DirectoryCollection;
				if (cdc == null)
					return string.Empty;

				// The initial capacity assumes about ten characters per path.
				StringBuilder sb = new System.Text.StringBuilder(cdc.Count * 10);
			
				foreach (CipherDirectory cd in cdc)
				{
					if (cd.State != eState.Disabled && !cd.ImplicitRule)
						sb.AppendFormat("{0}; ", cd.Path);
				}
				return sb.ToString();
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	}
}
