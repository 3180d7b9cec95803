/*
 * Turns a file-entry collection into one summary string for the property grid. Entries that are
 * disabled or are not file entries are left out. All other values and target types go to the base
 * converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	public sealed class ApplicationFileConfCollectionTypeConverter : CustomTypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is ApplicationConfBaseCollection && destinationType.Equals(typeof(string)))
			{
				StringBuilder result = new StringBuilder();
				ApplicationConfBaseCollection coll = value as ApplicationConfBaseCollection;

				foreach (ApplicationConfBase o in coll)
				{
					// prevent to display "desactivated" rules in UI
					ApplicationFileConf conf = o as ApplicationFileConf;
					if (null == conf)
						continue;
					if (conf.State.Equals(eState.Disabled))
						continue;

					// When FileRights has a handler with converter info, its text replaces the
					// plain lookup of the enum name.
					PropertyHandlerInfo fr = PropertyHandlerInfo.GetPropertyHandlerInfo(conf, "FileRights");
					string frstr = Messages.GetString(conf.FileRights.ToString());
					if ((fr != null) && (fr.info != null)) // custom display string
						frstr = fr.ConvertToString(conf);
					// Each entry adds "name (rights), ", so the result ends with a comma and
					// space; an empty or fully disabled collection gives an empty string.
					result.AppendFormat("{0} ({1}), ", conf.Filename, frstr);
				}
				return result.ToString();
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

	}
}
