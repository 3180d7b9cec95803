/*
 * Turns a registry entry collection into one display string, writing each enabled entry as root
 * key, backslash, key name and localized right in parentheses. The root-key label comes from the
 * RegistryRootKey property handler when one resolves, and otherwise from the enum name. Any other
 * value or target type goes to the base converter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;


using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	public sealed class ApplicationRegistryConfCollectionTypeConverter 	: CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			ApplicationConfBaseCollection tmp = value as ApplicationConfBaseCollection;
			if (tmp != null && destinationType == typeof(string))
			{
				StringBuilder sb = new StringBuilder();
				
				// The typed loop casts every item, so a collection holding anything other than
				// registry entries throws here.
				foreach( ApplicationRegistryConf rc in tmp )
				{
					if (rc.State != ERuleState.Disabled) // no disabled conf in tray
					{
						
						PropertyHandlerInfo info = PropertyHandlerInfo.GetPropertyHandlerInfo(rc,"RegistryRootKey");
						
						string rootKey = rc.RegistryRootKey.ToString();
						
						if (info !=null && info.info !=null )
						{
							rootKey = info.ConvertToString(rc);
						}
						
						
						// Each entry ends with a comma, including the last one, giving text like
						// "root\key (right),root2\key2 (right2),"; the right is localized by its
						// enum name.
						sb.AppendFormat(CultureInfo.InvariantCulture, "{0}\\{1} ({2}),",rootKey, rc.KeyName,  Messages.GetString(rc.FileRight.ToString(), true));
						
						
					}
				}
				
				
				return sb.ToString();
			}
			else
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
