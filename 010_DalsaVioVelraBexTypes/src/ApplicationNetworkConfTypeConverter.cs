using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using DalsaVio.DalsaVioCommon;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Class Type converter for ApplicationNetworkConf
	/// </summary>
	public sealed class ApplicationNetworkConfTypeConverter :  CustomTypeConverter
	{

		/// <summary>
		/// Converts given value object to the specified type, using the arguments.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that specifies the context for this type.</param>
		/// <param name="culture">A CultureInfo object. If a null reference is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo( ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType )
		{
			// Only an ApplicationNetworkConf going to a string is handled here; the summary shown
			// is the enum name of NetworkMode, not its localized text.
			if ( (value is ApplicationNetworkConf) && ( destinationType == typeof( String ) ) )
			{
				ApplicationNetworkConf m = value as ApplicationNetworkConf ;
				return m.NetworkMode.ToString();
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}

	}
	
	public sealed class ApplicationNetworkConfCollectionTypeConverter :  CustomTypeConverter
	{
		public override object ConvertTo( ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType )
		{
			// Builds one summary line for a network rule collection, for example "Default - Client
			// (80 - Allowed), Server (443 - Denied)"; disabled entries are skipped.
			if ( (value is ApplicationConfBaseCollection) && ( destinationType == typeof( String ) ) ) {
                
				StringBuilder o = new StringBuilder();

				//	pas d'usage des bindings....a cause du fichier de config
				ApplicationConfBaseCollection m = value as ApplicationConfBaseCollection ;
				ApplicationNetworkConfCollection cNetwork = m as ApplicationNetworkConfCollection;

				// The default rule text comes first and is followed by " - " only when the
				// collection has entries, so an empty collection shows the default alone.
				PropertyHandlerInfo pHI = PropertyHandlerInfo.GetPropertyHandlerInfo(cNetwork, "DefaultRuleParam" );
				if ( pHI.info != null )
				{
					o.AppendFormat("{0}", pHI.ConvertToString(cNetwork) ) ;
					if ( m.Count != 0 )
						o.Append( " - " ) ;
				}

				// The counter only advances for entries that are written, so a disabled entry at
				// the end leaves a trailing ", " on the text.
				int i = 0;
				foreach ( ApplicationNetworkConf conf in m)
				{
					ApplicationNetworkConf file = conf;
					if (file.State == eState.Disabled)
						continue;

					// The property's own converter takes precedence; the localized enum name is
					// only the fallback when no handler is found.
					pHI = PropertyHandlerInfo.GetPropertyHandlerInfo(file, "NetworkMode" );
					string mode = Messages.GetString(file.NetworkMode.ToString());
					if ( pHI != null && pHI.info != null )
					{
						mode = pHI.ConvertToString(file) ;
					}

					pHI = PropertyHandlerInfo.GetPropertyHandlerInfo(file, "NetworkRight" );
					string netRight = Messages.GetString(file.NetworkRight.ToString());
					if ( pHI != null && pHI.info != null )
					{
						netRight = pHI.ConvertToString(file) ;
					}
					o.AppendFormat("{0} ({1} - {2})", mode, file.Port, netRight);

					if (i++ != m.Count - 1)
						o.Append(", ");
				}

				return o.ToString();
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}
	}

	public sealed class eApplicationNetworkModeTypeConverter :  CustomTypeConverter
	{
		/// <summary>
		/// The order of these strings must match the numeric values of eApplicationNetworkMode,
		/// because ConvertFrom returns the index as the enum value and ConvertTo indexes this array
		/// by the enum value.
		/// </summary>
		string[] _Strings = { Messages.GetString("Client"), Messages.GetString("Server"), Messages.GetString("Client And Server")};
		eApplicationNetworkMode[] _RealValues = {eApplicationNetworkMode.Client, eApplicationNetworkMode.Server, eApplicationNetworkMode.ClientAndServer};

		/// <summary>
		/// Exclusive standard values restrict the property grid to the drop-down list, so free text
		/// never reaches ConvertFrom.
		/// </summary>
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return true;
		}

		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return true;
		}

		public override bool CanConvertFrom( ITypeDescriptorContext context, System.Type sourceType )
		{
			if ( sourceType == typeof( String ) )
			{
				return true;
			}
			return base.CanConvertFrom( context, sourceType );

		}

		public override bool CanConvertTo( ITypeDescriptorContext context, System.Type destinationType )
		{
			if ( destinationType == typeof( String ) )
			{
				return true;
			}
			return base.CanConvertTo( context, destinationType );
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			ArrayList EMobileClientsStandardValues = new ArrayList();
			foreach ( eApplicationNetworkMode o in _RealValues )
				EMobileClientsStandardValues.Add( o );

			var osValues
				= new TypeConverter.StandardValuesCollection( EMobileClientsStandardValues );
			return osValues;
		}

		public override object ConvertFrom( ITypeDescriptorContext context ,
			System.Globalization.CultureInfo culture ,
			object	value )
		{
			// A string that matches none of the localized labels is passed to the base converter,
			// which may throw.
			int i = 0;

			foreach( string o in _Strings )
			{
				if( o == ( string ) value )
					return (eApplicationNetworkMode) i;
				i++;
			}

			return base.ConvertFrom( context, culture, value );
		}

		public override object ConvertTo( ITypeDescriptorContext context ,
			System.Globalization.CultureInfo culture ,
			object	value ,
			System.Type destinationType )
		{
			if ( ( value is eApplicationNetworkMode) &&
				( destinationType == typeof( String ) ) )
			{
				// This throws IndexOutOfRange for any enum value outside 0..2.
				return _Strings[ (int ) ( (  eApplicationNetworkMode ) value ) ];
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}


	}

	/// <summary>
	/// Class Type converter for PortsCollection
	/// </summary>
	public sealed class ApplicationPortTypeConverter : CustomTypeConverter
	{
		/// <summary>
		/// All source types are accepted; only strings actually parse, and any other value gives
		/// null from the cast.
		/// </summary>
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			return true;
		}

		/// <summary>
		/// Converts given value object to the specified type, using the arguments.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that specifies the context for this type.</param>
		/// <param name="culture">A CultureInfo object. If a null reference is passed, the current culture is assumed.</param>
		/// <param name="value">The Object to convert.</param>
		/// <param name="destinationType">The Type to convert the value parameter to.</param>
		/// <returns>An Object that represents the converted value.</returns>
		public override object ConvertTo( ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType )
		{
			if ( (value is PortsCollection) && ( destinationType == typeof( String ) ) )
			{
				return PortsCollection.ConvertTo( value as PortsCollection );
			}
			return base.ConvertTo( context, culture, value, destinationType );
		}

		public override object ConvertFrom( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value )
		{
			object val = context.Instance;

			PortsCollection pCol = null;

			// A parse error is shown to the user and null is returned instead of rethrowing, so
			// the caller receives null rather than an exception.
			try
			{
				pCol = PortsCollection.ConvertFrom(typeof( PortsCollection ), value as string, false);
			}
			catch ( DalsaVioException ex )
			{
				MessageBox.Show( ex.Message, Messages.Instance.Company,	MessageBoxButtons.OK, MessageBoxIcon.Error );
			}

			return pCol;
		}
	}
}
