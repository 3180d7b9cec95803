/*
 * Converts eActiveInactive to and from localized display text for a property grid, offering
 * exactly the two values as a fixed drop-down list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using DalsaVio._Types;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	public sealed class eActiveInactiveTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// A string's index here is treated as the enum's integer value in both directions, so this
		/// order must follow the enum's numbering and _RealValues.
		/// </summary>
		private string[] _Strings = 
		{
			Messages.GetString ("Active"), 
			Messages.GetString ("Inactive")
		};
		private eActiveInactive[] _RealValues =
		{
			eActiveInactive.Active,
			eActiveInactive.Inactive
		};

		
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof (string))
				return true;
			return base.CanConvertFrom (context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof (string))
				return true;	
			return base.CanConvertTo (context, destinationType);
		}

		/// <summary>
		/// The drop-down entries are the enum values, and ConvertTo turns them into text.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{		
			ArrayList al = new ArrayList ();
			foreach (eActiveInactive ea in _RealValues) {
				al.Add (ea);
			}
			return new StandardValuesCollection (al);
		}

 
		/// <summary>
		/// Matches the exact localized text; for example, the second string yields
		/// (eActiveInactive)1. Text that matches neither string goes to the base converter.
		/// </summary>
		public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			int pos = 0;
			foreach (string s in _Strings)
			{
				if (s == (string)value)
					return (eActiveInactive) pos;
				++pos;
			}
			return base.ConvertFrom(context, culture, value);
		}
		public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Any other value or target type is handled by the base converter.
			if (value is eActiveInactive && destinationType == typeof (string))
				return _Strings[(int)((eActiveInactive) value)];
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
