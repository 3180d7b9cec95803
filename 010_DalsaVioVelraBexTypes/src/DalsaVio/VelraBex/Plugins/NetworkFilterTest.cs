/*
 * A single network filter condition: a column chosen by Info, a comparison, and a value held in
 * _Name. It is rendered as a display label, as T-SQL filter text and as XML attributes. When Info
 * is LogMode, setting Info and reading or writing AgentMode each call UpdateLogMode, passing true
 * only when AgentMode is written.
 */
using System;
using System.ComponentModel;
using System.Xml;

using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;


namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Summary description for NetworkFilter.
	/// </summary>
	public class NetworkFilterTest : FilterTest
	{
		protected eNetworkInfo _Info;

		public NetworkFilterTest()
			: base()
		{
		}

		public NetworkFilterTest( NetworkFilterTest filter )
			: base( filter )
		{
			// _AgentMode is copied before Info, so if the copied Info is LogMode, the
			// UpdateLogMode call in Info's setter sees the copied mode.
			_AgentMode = filter._AgentMode;
			Info = filter.Info;
		}

		[Rank( 1 )]
		[LocalizableEnumTypeConverter( new string[] { "Action", "Status", "MetaData", "Ip", "Port Src", "Port Dst", "Proto 1", "Proto 2", "User Name", "Cnx State", "RID" }, typeof( eNetworkInfo ), typeof( GenericEnumTypeConverter ) )]
		[EnumDisplayControlAttribute( null, typeof( eNetworkInfo ) )]
		[LocalizableCategory( "Filter criteria", eCategoryDisplayOrder.FilterCriteria )]
		[LocalizableName( "Type" )]
		public new eNetworkInfo Info
		{
			get
			{
				return _Info;
			}

			set
			{
				_Info = value;
				if ( _Info == eNetworkInfo.LogMode ) UpdateLogMode( false );
			}
		}

		[LocalizableName( "Value" )]
		[LocalizableCategory( "Filter criteria", eCategoryDisplayOrder.FilterCriteria )]
		[EnumDisplayControlAttribute( new object[] { }, typeof( eAgentMode ) )]
		[LocalizableEnumTypeConverter( new string[] { "Normal", "Warning", "StandBy" }, typeof( eAgentMode ), typeof( GenericEnumTypeConverter ) )]
		[DynamicBrowsable( DynamicBrowsableAttribute.eItemState.VISIBLE )]
		[Rank( 3 )]
		public new eAgentMode AgentMode
		{
			get
			{
				// In LogMode even a read calls UpdateLogMode(false), so this getter has side
				// effects.
				if ( _Info == eNetworkInfo.LogMode ) UpdateLogMode( false );
				return _AgentMode;
			}

			set
			{
				_AgentMode = value;
				if ( _Info == eNetworkInfo.LogMode ) UpdateLogMode( true );
			}
		}

		[Browsable( false )]
		public override string Label
		{
			get
			{
				try
				{
					// Any exception raised while building the label is logged silently and yields
					// an empty string.
					return String.Format( "{0} {1} {2}", sColumns[ _Info ], Messages.GetString( sComparisons[ _Comparison ] as string ), _Name );
				}
				catch ( Exception e )
				{
					Logger.Instance.ShowException( e, Logger.eLogMode.SILENT );
				}
				return String.Empty;
			}
		}

		public override string ToFilterString( bool colorize )
		{
			try
			{
				if ( String.IsNullOrEmpty( _Name ) == true ) return String.Empty;
				// A null or empty _Name produces no condition at all. Wildcard parsing is
				// requested only for LIKE and NOT_LIKE, and the result is joined with spaces as
				// column, comparison operator, then the parsed value.
				string name = SQLWildcard.ParseForTSQL( _Name, _Comparison == eComparison.LIKE || _Comparison == eComparison.NOT_LIKE );
				return String.Format( "{0} {1} {2}", Columns[ _Info ], Comparisons[ _Comparison ], name );
			}
			catch ( Exception e )
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.SILENT );
			}

			return String.Empty;
		}

		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			// AgentMode is written from the field, not the property, so saving triggers no
			// UpdateLogMode call.
			XmlUtils.WriteAttribute( this, "AgentMode", _AgentMode, w );

			XmlUtils.WriteAttribute( this, "Info", Info, w );
			base.ToXmlCallBack( sender, w );
		}
	}
}
