/*
 * Turns a collection of application file entries into one display string, listing each enabled
 * entry as its file name followed by its right in parentheses, with entries joined by ", ". The
 * right's label comes from the FileRight property handler when one resolves; otherwise it comes
 * from a localized message keyed on the enum name. Any other value or target type goes to the base
 * converter.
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
	public sealed class ApplicationFileConfCollectionTypeConverter 	: CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			ApplicationConfBaseCollection tmp = value as ApplicationConfBaseCollection;
			if (tmp != null && destinationType == typeof(string))
			{
				StringBuilder sb = new StringBuilder();
				
				bool first = true;
				foreach( object o in tmp )
				{
					ApplicationFileConf rc = o as ApplicationFileConf;
					// Items that are not file entries, and disabled entries, are skipped without
					// notice, so the result can be an empty string.
					if (rc != null && rc.State != ERuleState.Disabled) // no disabled conf in tray
					{
						
						PropertyHandlerInfo info = PropertyHandlerInfo.GetPropertyHandlerInfo(rc,"FileRight");
						
						string fr = string.Empty;
						
						
						if (info !=null && info.info !=null )
						{
							fr = info.ConvertToString(rc);
						}
						else
						{
							// The message key wraps the enum member name, so each FileRight member
							// needs its own "__enum_fileright_<name>__" entry.
							fr = Messages.GetString(string.Format(CultureInfo.InvariantCulture, "__enum_fileright_{0}__", rc.FileRight.ToString()),true);
						}
						
						// The flag puts the separator only between entries, giving for example
						// "a.exe (X), b.exe (Y)" with no trailing comma.
						if(first)
						{
							first = false;
						}
						else
						{
							sb.Append(", ");
						}
						
						sb.AppendFormat(CultureInfo.InvariantCulture, "{0} ({1})",rc.FileName, fr);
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
