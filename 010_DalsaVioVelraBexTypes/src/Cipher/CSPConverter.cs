/*
 * Type converter that offers the hardware CSP names listed by TypeCore.Instance as the standard
 * values of a string property. Conversions in both directions pass strings through unchanged and
 * give null for any non-string value. CanConvertFrom accepts every source type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types.Cipher
{
	///////////////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	///	Convertisseur de type pour le choix d'un CSP matériel.
	///	Propose la liste des CSP matériels disponibles sous forme de chaînes.
	/// </summary>
	///////////////////////////////////////////////////////////////////////////////////////////////
	class CSPConverter : CustomTypeConverter
	{
		/*-------------------------------------------------------------------------------------------*/
		// METHODS
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )			{  return true; }
		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType ) {  return value as string; }
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value ) { return value as string; }
		public override StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			// When the list is null, null is returned and no standard values are offered.
			if ( TypeCore.Instance.HardwareCSPs != null )
				return new StandardValuesCollection( TypeCore.Instance.HardwareCSPs );
			else
				return null;
		}
	}
}
