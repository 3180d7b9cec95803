using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DalsaVio._Localization;
using DalsaVio._Types;

namespace DalsaVio.VelraBex.Types.CustomTypeConverters
{
	/// <summary>
	/// This class converts a guid to a script title.
	/// </summary>
	public class ScriptGuidTypeConverter : DalsaVio._Types.CustomTypeConverter
	{
		static SKGpo _none = new SKGpo();
		///<summary>
		/// Get the script collection.
		///</summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		static public ICollection<SKGpo> ScriptList { get; set; }
		///<summary>
		/// Get the none value.
		///</summary>
		static public SKGpo None
		{
			get
			{
				return _none;
			}
		}
		/// <summary>
		/// can't convert from this...
		/// </summary>
		/// <param name="context"></param>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return false;
		}
		/// <summary>
		/// Converts a Guid to a SKGpo.Name.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string ConvertTo(Guid value)
		{
			return GpoGuidTypeConverter.ConvertTo(value, ScriptList);
		}
		/// <summary>
		/// Converts a Guid to a SKGpo.Name.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public override Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
		{
			return ConvertTo((Guid)value);
		}
		/// <summary>
		/// Converts a SKGpo.Name to its Guid.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		static private Guid ConvertFrom(string value)
		{
			if (ScriptList == null || value == null)
				return Guid.Empty;

			foreach (SKGpo script in ScriptList)
			{
				if (script.Name.Equals(value))
					return script.Guid;
			}

			return Guid.Empty;
		}
		/// <summary>
		/// Converts a SKGpo.Name or a guid converted string to a guid.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			if (value == null)
				return Guid.Empty;

			Object ret = GpoGuidTypeConverter.ConvertFrom(value);

			if (ret == null)
				return ConvertFrom(value.ToString());

			return ret;
		}

		/// <summary>
		/// Converts a guid to its string representation.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override String ConvertToXmlString(ITypeDescriptorContext context, CultureInfo culture, Object value)
		{
			return GpoGuidTypeConverter.ConvertToXmlString(value);
		}

		/// <summary>
		/// Get a list of all the possible script.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return GpoGuidTypeConverter.GetStandardValues(ScriptList);
		}
	}
}
