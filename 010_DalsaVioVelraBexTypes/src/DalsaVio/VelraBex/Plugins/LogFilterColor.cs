/*
 * A log filter that matches on a color and keeps one SolidBrush per distinct ARGB value in a
 * static table shared by every instance. Assigning Color fills that table, and the color is saved
 * as an XML attribute ahead of the base filter's attributes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Utils;
using static DalsaVio._Controls.Drawing;
using System.Drawing;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	///
	/// </summary>
	public class LogFilterColor : LogFilter
	{
		protected ColorIndex _Color = new ColorIndex();
		/// <summary>
		/// Keys are boxed ARGB integers. Entries are only ever added in this class, so the table
		/// grows by one brush for each new color assigned.
		/// </summary>
		private static Hashtable _Brushes = new Hashtable();

		#region Constructor / Destructor

		public LogFilterColor()
			: base()
		{
			_Name = Messages.GetString( "Color Filter" );
		}

		public LogFilterColor( LogFilterColor filter )
			: base( filter )
		{
			// Goes through the Color setter rather than the field, so the copied color also gets
			// its brush in the shared table.
			Color = new ColorIndex( filter.Color );
		}

		#endregion

		#region Browsables Properties

		[Browsable( false )]
		public static Hashtable Brushes
		{
			get
			{
				return _Brushes;
			}
		}

		#endregion
		  
		#region Properties

		[Editor( typeof( ColorTypeEditor ), typeof( UITypeEditor ) )]
		[LocalizableCategory( "Filter criteria", eCategoryDisplayOrder.FilterCriteria )]
		[Rank( 2 )]
		[CustomItemDisplay( typeof( ColorDisplayControl ) )]
		[TypeConverter( typeof( ColorTypeConverter ) )]
		[LocalizableName( "Color" )]
		public ColorIndex Color
		{
			get
			{
				return _Color;
			}

			set
			{
				_Color = value;
				try
				{
					// A brush is created only the first time an ARGB value appears. Assigning null
					// stores null and skips the cache.
					if ( _Color != null && _Brushes[ _Color.C.ToArgb() ] == null ) _Brushes[ _Color.C.ToArgb() ] = new SolidBrush( _Color.C );
				}
				catch ( Exception e ) 
				{
					Logger.Instance.ShowException( e, Logger.eLogMode.SILENT );
				}
			}
		}

		#endregion

		#region Properties

		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			XmlUtils.WriteAttribute( this, "Color", Color, w );
			base.ToXmlCallBack( sender, w );
		}

		#endregion
	}
}
