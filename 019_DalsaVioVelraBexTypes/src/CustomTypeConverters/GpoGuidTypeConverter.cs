using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace DalsaVio.VelraBex.Types
{
	/// <summary>
	/// Shared conversions of the policy reference converters: a policy Guid shown as the name of
	/// the policy holding it in a list, and written to XML as the Guid itself.
	/// </summary>
	public static class GpoGuidTypeConverter
	{
		/// <summary>
		/// The name of the policy of the list with this Guid; empty when none has it.
		/// </summary>
		public static string ConvertTo(Guid value, ICollection<SKGpo> list)
		{
			if (list != null)
			{
				foreach (SKGpo gpo in list)
				{
					if (gpo.Guid == value)
						return gpo.Name;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// The Guid of the policy of the list with this name; Guid.Empty when none has it.
		/// </summary>
		public static Guid ConvertFrom(string value, ICollection<SKGpo> list)
		{
			if (list != null)
			{
				foreach (SKGpo gpo in list)
				{
					if (gpo.Name == value)
						return gpo.Guid;
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// A Guid, or the Guid a string spells; null for anything else.
		/// </summary>
		public static object ConvertFrom(object value)
		{
			if (value is Guid)
				return value;

			Guid guid;
			if (Guid.TryParse(value as string, out guid))
				return guid;

			return null;
		}

		public static string ConvertToXmlString(object value)
		{
			return value is Guid ? ((Guid)value).ToString("D", CultureInfo.InvariantCulture) : string.Empty;
		}

		/// <summary>
		/// The Guids of the policies of the list, in its order.
		/// </summary>
		public static TypeConverter.StandardValuesCollection GetStandardValues(ICollection<SKGpo> list)
		{
			var guids = new List<Guid>();
			if (list != null)
			{
				foreach (SKGpo gpo in list)
					guids.Add(gpo.Guid);
			}
			return new TypeConverter.StandardValuesCollection(guids);
		}
	}
}
