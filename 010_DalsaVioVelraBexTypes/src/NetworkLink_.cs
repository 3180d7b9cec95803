/*
 * Describes network link rows: NetworkLink carries a test context GUID, a state and a rank, and
 * NetworkBatchLink adds an enforcement GUID. The attributes on each property set how it is
 * displayed and compared. AddLine lets a link add itself as a row of a ListViewEx. ToXmlCallBack
 * writes its values as XML attributes, with the derived class extending the base output.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;

using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Controls;
using DalsaVio._Codification;
using DalsaVio._Management.Agent;

namespace DalsaVio.VelraBex._Types
{
	public abstract class NetworkLink : DalsavioObject, IRankLine
	{
		#region Fields
		Guid			_contextGuid = Guid.Empty;
		int				_rank;
		#endregion

		#region Properties
		[EnumDisplayControl( new object[] {StaticImageList.eImages.Test}, typeof( eTestGuid ), typeof(EnumDisplayControl), true, false, false, false )]
		[TypeConverter( typeof( skTestTypeConverter ) )]
		[SkyDiffKey( SkyDiffKeyAttribute.eDiffProperty.convertible )]
		[LocalizableName( "__g_column_test__" )]
		[Rank( 2 )]

		public Guid contextGuid
		{
			get { return _contextGuid; }
			set	{ _contextGuid = value;	}
		}

		[EnumDisplayControl( new object[] {StaticImageList.eImages.Ok,StaticImageList.eImages.Error}, typeof( eState ), typeof(EnumDisplayControl), false, true, true, false )]
		[LocalizableName("__g_column_state__")]
		[Rank( 1 )]
		public virtual eState State
		{
			// Backed by _State, a field inherited from the base class rather than declared here.
			get { return _State; }
			set	{ _State = value; }
		}
		[SkyDiffBrowsable(false)]
		[Browsable( false )]
		[LocalizableName( "__g_column_rank__" )]
		[Rank( 0 )]
		public virtual int Rank
		{
			// Kept in memory only, since neither ToXmlCallBack writes it.
			get { return _rank; }
			set	{ _rank = value; }
		}

		#endregion

		#region AddLine
		/// <summary>
		/// The base version adds nothing, so a derived type must override it to produce a row.
		/// </summary>
		public virtual void AddLine( ListViewEx list )
		{
		}
		#endregion

		#region Xml compliance
		public override void ToXmlCallBack( object sender, System.Xml.XmlTextWriter w )
		{
			// Write attributes			
			XmlUtils.WriteAttribute( this, "State",			State, w );
			XmlUtils.WriteAttribute( this, "contextGuid",	contextGuid, w );
		}
		#endregion
	}

	public sealed class NetworkBatchLink : NetworkLink
	{
		#region Fields
		Guid			_enforcementGuid = Guid.Empty;

		#endregion

		#region Properties
		[EnumDisplayControl( new object[] {StaticImageList.eImages.Batch}, typeof( eBatchGuid ), typeof(EnumDisplayControl), true, false, false, false )]
		[LocalizableName("__g_column_batch__")]
		[Rank( 4 )]
		[TypeConverter( typeof( skBatchTypeConverter ) )]
		public Guid	enforcementGuid
		{
			get { return _enforcementGuid; }
			set	{ _enforcementGuid = value; }
		}

		#endregion

		#region AddLine
		public override void AddLine( ListViewEx list )
		{
			try 
			{
				// A null list is ignored silently, and any exception while building the line is
				// shown through the logger instead of reaching the caller.
				if ( list == null ) return;
				// Four items follow, one per column; each string is the name of one of this
				// object's properties and must stay in step with it.
				ListViewLineEx line = new ListViewLineEx( 4, list.Lines, this );
				line.Items.Add( new ListViewItemEx( "Rank", eItemInfo.Info ) );
				line.Items.Add( new ListViewItemEx( "State", eItemInfo.List ) );
				line.Items.Add( new ListViewItemEx( "contextGuid", eItemInfo.List ) );
				line.Items.Add( new ListViewItemEx( "enforcementGuid", eItemInfo.List ) );
			} catch ( Exception e ) { Logger.Instance.ShowException( e, Logger.eLogMode.AutoBox ); }
		}
		#endregion

		#region Xml compliance
		/// <summary>
		/// The base call comes first, so the attributes appear in the order State, contextGuid,
		/// enforcementGuid.
		/// </summary>
		public override void ToXmlCallBack( object sender, System.Xml.XmlTextWriter w )
		{
			// Write attributes			
			base.ToXmlCallBack( sender, w );
			XmlUtils.WriteAttribute( this, "enforcementGuid", enforcementGuid, w );
		}
		#endregion
	}
}
