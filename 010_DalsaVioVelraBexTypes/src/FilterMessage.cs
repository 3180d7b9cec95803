/*
 * Holds four editable texts for a filter (short, long, notification and external), plus a location
 * string and a Guid, and exposes the texts in three forms: XML attributes, a quoted text record
 * and a quoted UTF-8 byte record. Both records use the order notification, short, long, external,
 * then the Lid number, separated by a non-breaking space in text and by the byte 0xFF in bytes.
 * AddLine shows the four texts as caption and editor rows in a ListViewEx. The static Default
 * methods produce the same layouts with all four texts empty.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System.Windows.Forms;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Summary description for FilterMessage.
	/// </summary>
	public class FilterMessage : XmlGenerable
	{
		/// <summary>
		/// The Definition* captions are read-only and shared by all instances. AddLine refers to
		/// them by property name, next to the editable texts.
		/// </summary>
		public string DefinitionShortMessage
		{
			get
			{
				return _DefinitionShortMessage;
			}
		}

		public string DefinitionLongMessage
		{
			get
			{
				return _DefinitionLongMessage;
			}
		}

		public string DefinitionPopMessage
		{
			get
			{
				return _DefinitionPopMessage;
			}
		}

		public string DefinitionExternMessage
		{
			get
			{
				return _DefinitionExternMessage;
			}
		}

		[Browsable( false )]
		public string loc
		{
			set
			{
				_loc = value;
			}
			get
			{
				return _loc;
			}
		}

		[Browsable( false )]
		public Guid Identifier
		{
			set
			{
				_Identifier = value;
			}
			get
			{
				return _Identifier;
			}
		}

		[LocalizableName( "Short message" )]
		public string ShortMessage
		{
			get
			{
				return _ShortMessage;
			}

			set
			{
				// The limit is strict: a 511-character value is stored, while 512 or more is
				// ignored, the old value is kept and no error is raised. A null value throws
				// NullReferenceException.
				if ( value.Length < _MaxLength ) _ShortMessage = value;
			}
		}

		[LocalizableName( "Long message" )]
		public string LongMessage
		{
			get
			{
				return _LongMessage;
			}

			set
			{
				if ( value.Length < _MaxLength ) _LongMessage = value;
			}
		}

		[LocalizableName( "Notification message" )]
		public string PopMessage
		{
			get
			{
				return _PopMessage;
			}

			set
			{
				if ( value.Length < _MaxLength ) _PopMessage = value;
			}
		}

		[LocalizableName( "External message" )]
		public string ExternMessage
		{
			get
			{
				return _ExternMessage;
			}

			set
			{
				if ( value.Length < _MaxLength ) _ExternMessage = value;
			}
		}

		private string _loc = String.Empty;
		private Guid _Identifier = Guid.Empty;
		private string _ShortMessage = String.Empty;
		private string _LongMessage = String.Empty;
		private string _PopMessage = String.Empty;
		private string _ExternMessage = String.Empty;

		/// <summary>
		/// 0xFF never occurs in well-formed UTF-8, so this separator cannot be confused with bytes
		/// of the encoded texts.
		/// </summary>
		private static byte _specialBlock = 0xFF;
		private static string _DefinitionShortMessage = Messages.GetString( "Short message" );
		private static string _DefinitionLongMessage = Messages.GetString( "Long message" );
		private static string _DefinitionPopMessage = Messages.GetString( "Notification message" );
		private static string _DefinitionExternMessage = Messages.GetString( "External message" );
		private static int _MaxLength = 512;

		#region Constructor / Destructor

		public FilterMessage()
			: base()
		{
		}

		/// <summary>
		/// Goes through the four-text constructor, so the length limits apply again. loc and
		/// Identifier are not copied and stay at their defaults.
		/// </summary>
		public FilterMessage( FilterMessage from )
			: this( from.ShortMessage, from.LongMessage, from.PopMessage, from.ExternMessage )
		{
		}

		public FilterMessage( string shortmessage, string longmessage, string notification, string externmessage )
			: base()
		{
			ShortMessage = shortmessage;
			LongMessage = longmessage;
			PopMessage = notification;
			ExternMessage = externmessage;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Texts are inserted between the quotes as they are. Example: Lid 7 with all texts empty
		/// gives "" NBSP "" NBSP "" NBSP "" NBSP "7".
		/// </summary>
		public string ToString( UInt16 Lid )
		{
			return string.Format( "\"{1}\"{0}\"{2}\"{0}\"{3}\"{0}\"{4}\"{0}\"{5}\"", '\xa0', _PopMessage, _ShortMessage, _LongMessage, _ExternMessage, Lid );
		}

		public static string ToDefaultString( UInt16 Lid )
		{
			return string.Format( "\"{1}\"{0}\"{2}\"{0}\"{3}\"{0}\"{4}\"{0}\"{5}\"", '\xa0', string.Empty, string.Empty, string.Empty, string.Empty, Lid );
		}

		/// <summary>
		/// Uses the same order as ToString, but each quoted field is UTF-8 encoded and followed by
		/// 0xFF, except the last; writing starts at the stream's current position. Example: all
		/// texts empty and Lid 7 give 22 22 FF four times, then 22 37 22, for 15 bytes.
		/// </summary>
		public void GetBytes( MemoryStream ms, UInt16 Lid )
		{
			byte[] b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", _PopMessage ) );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", _ShortMessage ) );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", _LongMessage ) );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", _ExternMessage ) );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", Lid ) );
			ms.Write( b, 0, b.Length );
		}

		/// <summary>
		/// Writes the same two-quote buffer four times, giving bytes identical to GetBytes on an
		/// instance whose texts are all empty.
		/// </summary>
		public static void GetDefaultBytes( MemoryStream ms, UInt16 Lid )
		{
			byte[] b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", string.Empty ) );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			ms.Write( b, 0, b.Length );
			ms.WriteByte( _specialBlock );
			b = Encoding.UTF8.GetBytes( string.Format( "\"{0}\"", Lid ) );
			ms.Write( b, 0, b.Length );
		}

		public void AddLine( ListViewEx list )
		{
			try
			{
				if ( list == null ) return;

				// Selection and lines are cleared first, so each call replaces the list's rows
				// rather than adding to them.
				list.SelectedLines.Clear();
				list.Lines.Clear();

				// Each row pairs a caption item marked AUTO with a text item marked EDITOR. The
				// item strings are names of this class's properties.
				ListViewLineEx line1 = new ListViewLineEx( 3, list.Lines, this );
				line1.Items.Add( new ListViewItemEx( "DefinitionShortMessage", eItemInfo.AUTO ) );
				line1.Items.Add( new ListViewItemEx( "ShortMessage", eItemInfo.EDITOR ) );

				ListViewLineEx line2 = new ListViewLineEx( 3, list.Lines, this );
				line2.Items.Add( new ListViewItemEx( "DefinitionLongMessage", eItemInfo.AUTO ) );
				line2.Items.Add( new ListViewItemEx( "LongMessage", eItemInfo.EDITOR ) );

				ListViewLineEx line3 = new ListViewLineEx( 3, list.Lines, this );
				line3.Items.Add( new ListViewItemEx( "DefinitionPopMessage", eItemInfo.AUTO ) );
				line3.Items.Add( new ListViewItemEx( "PopMessage", eItemInfo.EDITOR ) );

				ListViewLineEx line4 = new ListViewLineEx( 3, list.Lines, this );
				line4.Items.Add( new ListViewItemEx( "DefinitionExternMessage", eItemInfo.AUTO ) );
				line4.Items.Add( new ListViewItemEx( "ExternMessage", eItemInfo.EDITOR ) );
			}
			catch ( Exception e )
			{
				Logger.Instance.ShowException( e, Logger.eLogMode.SILENT );
			}
		}

		/// <summary>
		/// Only the four texts are saved; loc and Identifier are not written here.
		/// </summary>
		public override void ToXmlCallBack( object sender, XmlTextWriter w )
		{
			XmlUtils.WriteAttribute( this, "PopMessage", PopMessage, w );
			XmlUtils.WriteAttribute( this, "ShortMessage", ShortMessage, w );
			XmlUtils.WriteAttribute( this, "LongMessage", LongMessage, w );
			XmlUtils.WriteAttribute( this, "ExternMessage", ExternMessage, w );
		}

		#endregion
	}
}
