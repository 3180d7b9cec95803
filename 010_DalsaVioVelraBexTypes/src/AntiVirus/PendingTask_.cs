/*
 * Defines the antivirus exclusion rules and the set of scan options. AvFile and AvProcess store an
 * upper-cased path or process name and reject the characters / ? " < and >. AvExtension stores an
 * upper-cased extension that always starts with a dot. AvScanParam keeps fifteen independent flags
 * and packs them into one bit mask through SumParameter. It also summarises them as a
 * selected/total count for display and reads and writes them as XML attributes. Every rule type
 * uses its stored name as its display text.
 */
using System;
using System.ComponentModel;

using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Localization;
using DalsaVio._Interfaces;
using DalsaVio._Management.Agent;
using DalsaVio._Management.Module;
using DalsaVio._Types.Configuration;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	/// <summary>
	/// File exclusion rule whose name is upper-cased and checked for forbidden characters; the copy
	/// constructor adds nothing beyond the base copy.
	/// </summary>
	public class AvFile : AvItemExclude
	{
		#region Properties

		/// <summary>
		/// Nom de la règle d'exclusion du virus
		/// </summary>
		[SkyDiffKey()]
		public override string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// The name is upper-cased with the invariant culture before the check, so
				// "c:\temp\a.log" is stored as "C:\TEMP\A.LOG". Backslash, colon and * are not in
				// the rejected set, so they pass. A value such as "a?b" throws FormatException,
				// the message shows the value as typed, and _name keeps its previous content. A
				// null value throws from ToUpperInvariant before any check runs.
				string newName = value.ToUpperInvariant();
				// Check for items not allowed in the rule
				if ( newName.IndexOfAny( "/?\"<>".ToCharArray( ) ) >= 0 )									throw new FormatException( string.Format( Messages.GetString( "Invalid syntax : {0}" ), value ) );
				_name = newName;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// No validation runs here, since the setter is not called.
		/// </summary>
		public AvFile( )																					{ }
		public AvFile( AvFile from ) : base( from )															{ }
		#endregion

		#region Override

		/// <summary>
		/// Texte a afficher pour la règle.
		/// dans les liste de paire de règle
		/// </summary>
		public override string ToString( )																	{ return _name; }
		#endregion

	}
	#region AvProcess

	/// <summary>
	/// Process exclusion rule that inherits the AvFile name setter, so the same upper-casing and
	/// forbidden-character check apply.
	/// </summary>
	public sealed class AvProcess : AvFile
	{
		public override string ToString( )																{ return _name; }
	}
	#endregion

	/// <summary>
	/// Extension exclusion rule that, unlike AvFile, rejects no characters and only normalises case
	/// and the leading dot.
	/// </summary>
	public sealed class AvExtension : AvItemExclude
	{
		#region Properties
		/// <summary>
		/// Nom de la règle d'exclusion du virus
		/// </summary>
		[SkyDiffKey()]
		public override string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Example: "txt" becomes ".TXT" and ".doc" becomes ".DOC", with no second dot
				// added. Upper-casing cannot change a dot, so testing after it is equivalent. An
				// empty string becomes ".".
				string s = value.ToUpperInvariant();
				if ( !s.StartsWith(".") )
					s = "." + s;
				_name = s;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Starts with the placeholder ".EXT", written straight to the field in the form the setter
		/// would produce.
		/// </summary>
		public AvExtension( )																			 { _name = ".EXT"; }
		/// <summary>
		/// Copies only through the base constructor; the ".EXT" default is not set on this path.
		/// </summary>
		public AvExtension( AvExtension from ) : base( from )											 { }

		#endregion

		#region Override

		/// <summary>
		/// Texte a afficher pour la règle.
		/// dans les liste de paire de règle
		/// </summary>
		public override string ToString( )																 { return _name; }
		#endregion
	}

	/// <summary>
	/// Set of scan options kept as fifteen booleans, all false on a new instance. Each flag maps to
	/// one distinct power of two in SumParameter, counts towards DisplayString and is written as
	/// its own XML attribute.
	/// </summary>
	public sealed class AvScanParam : XmlGenerable
	{
		#region Fields
		bool						_scanQuarantine;
		bool						_dontScanRegistry;
		bool						_resolveSymLinks;
		bool						_dontScanRunningProcesses;
		bool						_dontScanMemory;
		bool						_dontScanArk;
		bool						_fullArkScan;
		bool						_scanAllHdd;
		bool						_scanAllFloppy;
		bool						_scanAllCd;
		bool						_scanAllMappedDrives;
		bool						_ignoreOfflineFiles;
		bool						_dontScanBootSector;
		bool						_dontScanMainBootSector;
		bool						_dontCheckWinTrusts;
		/// <summary>
		/// Written only by the SumParameter getter; it holds the last mask computed and is neither
		/// copied nor serialized.
		/// </summary>
		long						_sumParameter;
		#endregion

		#region Properties

		/// <summary>
		/// Every option property below carries Browsable(false), so none appears in a standard
		/// PropertyGrid.
		/// </summary>
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_scan_quarantine__" )]	public	bool	ScanQuarantine				{ get { return _scanQuarantine; }											set { _scanQuarantine = value; } }
		[LocalizableName( "__g_cbox_av_dont_scn_registry__" )][Browsable( false )]		
														public	bool	DontScanRegistry			{ get { return _dontScanRegistry; }											set { _dontScanRegistry = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_resolve_symlinks__" )]	public	bool	ResolveSymLinks				{ get { return _resolveSymLinks; }											set { _resolveSymLinks = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_dont_scan_runing_processes__" )]
														public	bool	DontScanRunningProcesses	{ get { return _dontScanRunningProcesses; }	 								set { _dontScanRunningProcesses = value; } }
		[LocalizableName( "__g_cbox_av_dont_scan_memory__" )][Browsable( false )]
														public	bool	DontScanMemory				{ get { return _dontScanMemory; }											set { _dontScanMemory = value; } }
		[LocalizableName( "__g_cbox_av_dont_scan_ark__" )][Browsable( false )]
														public	bool	DontScanArk					{ get { return _dontScanArk; }												set { _dontScanArk = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_full_ark_scan__" )]		public	bool	FullArkScan					{ get { return _fullArkScan; }												set { _fullArkScan = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_scan_all_hdd__" )]		public	bool	ScanAllHdd					{ get { return _scanAllHdd; }												set { _scanAllHdd = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_scan_all_floppy__" )]	public	bool	ScanAllFloppy				{ get { return _scanAllFloppy; }											set { _scanAllFloppy = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_scan_all_cd__" )]		public	bool	ScanAllCd					{ get { return _scanAllCd; }												set { _scanAllCd = value; } }
		[LocalizableName( "__g_cbox_av_scan_all_mapped_drives__" )]		[Browsable( false )]
														public	bool	ScanAllMappedDrives			{ get { return _scanAllMappedDrives; }										set { _scanAllMappedDrives = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_ignore_offline_files__" )]public	bool	IgnoreOfflineFiles			{ get { return _ignoreOfflineFiles; }										set { _ignoreOfflineFiles = value; } }
		[LocalizableName( "__g_cbox_av_dont_scan_boot_sector__" )][Browsable( false )]
														public	bool	DontScanBootSector			{ get { return _dontScanBootSector; }										set { _dontScanBootSector = value; } }
		[Browsable( false )]
		[LocalizableName( "__g_cbox_av_dont_scan_main_boot_sector__" )]	public	bool	DontScanMainBootSector		{ get { return _dontScanMainBootSector; }									set { _dontScanMainBootSector = value; } }
		[LocalizableName( "__g_cbox_av_dont_check_wintrusts__" )][Browsable( false )]
														public	bool	DontCheckWinTrusts			{ get { return _dontCheckWinTrusts; }										set { _dontCheckWinTrusts = value; } }

		/// <summary>
		/// Read-only mask rebuilt from the flags on every read.
		/// </summary>
		[Browsable( false )]
		public long SumParameter
		{
			get
			{
				// Resetting first keeps repeated reads from accumulating. The weights are distinct
				// powers of two, so the sum equals a bitwise OR. The bits 8, 16, 64, 128, 512,
				// 131072, 262144 and 524288 are never set. Example: quarantine, symlinks and all
				// hard disks give 1 + 4 + 4096 = 4101, and all fifteen flags give 7470375.
				_sumParameter = 0;
				if ( _scanQuarantine )							_sumParameter += 1;
				if ( _dontScanRegistry )						_sumParameter += 2;
				if ( _resolveSymLinks )							_sumParameter += 4;
				if ( _dontScanRunningProcesses )				_sumParameter += 32;
				if ( _dontScanMemory )							_sumParameter += 256;
				if ( _dontScanArk )								_sumParameter += 1024;
				if ( _fullArkScan )								_sumParameter += 2048;
				if ( _scanAllHdd )								_sumParameter += 4096;
				if ( _scanAllFloppy )							_sumParameter += 8192;
				if ( _scanAllCd )								_sumParameter += 16384;
				if ( _scanAllMappedDrives )						_sumParameter += 32768;
				if ( _ignoreOfflineFiles )						_sumParameter += 65536;
				if ( _dontScanBootSector )						_sumParameter += 1048576;
				if ( _dontScanMainBootSector )					_sumParameter += 2097152;
				if ( _dontCheckWinTrusts )						_sumParameter += 4194304;
				return _sumParameter;
			}
		}
		#endregion

		#region DisplayString
		// Maximum number of parameters available
		const int MaxItems = 15;
		/// <summary>
		/// Counts the set flags against MaxItems. Example: three flags set gives "3/15", while no
		/// flags set gives the localized "None" string instead of "0/15". A new flag needs a line
		/// here, in SumParameter, in the copy constructor and in ToXmlCallBack, with MaxItems
		/// raised to match.
		/// </summary>
		public string DisplayString( )
		{
			int items = AvScanParam.MaxItems;
			int selected = 0;

			if ( _scanQuarantine )							selected++;
			if ( _dontScanRegistry )						selected++;
			if ( _resolveSymLinks )							selected++;
			if ( _dontScanRunningProcesses )				selected++;
			if ( _dontScanMemory )							selected++;
			if ( _dontScanArk )								selected++;
			if ( _fullArkScan )								selected++;
			if ( _scanAllHdd )								selected++;
			if ( _scanAllFloppy )							selected++;
			if ( _scanAllCd )								selected++;
			if ( _scanAllMappedDrives )						selected++;
			if ( _ignoreOfflineFiles )						selected++;
			if ( _dontScanBootSector )						selected++;
			if ( _dontScanMainBootSector )					selected++;
			if ( _dontCheckWinTrusts )						selected++;

			return selected > 0 ? string.Format( "{0}/{1}", selected, items ) : Messages.GetString( "None" );
		}
		#endregion

		#region Constructors

		public AvScanParam( )
		{ 	}

		/// <summary>
		/// Copies all fifteen flags. _sumParameter is not copied, but SumParameter recomputes it on
		/// read. A null argument throws NullReferenceException on the first field read.
		/// </summary>
		public AvScanParam( AvScanParam from )
		{
			_scanQuarantine				= from._scanQuarantine;
			_dontScanRegistry			= from._dontScanRegistry;
			_resolveSymLinks			= from._resolveSymLinks;
			_dontScanRunningProcesses	= from._dontScanRunningProcesses;
			_dontScanMemory				= from._dontScanMemory;
			_dontScanArk				= from._dontScanArk;
			_fullArkScan				= from._fullArkScan;
			_scanAllHdd					= from._scanAllHdd;
			_scanAllFloppy				= from._scanAllFloppy;
			_scanAllCd					= from._scanAllCd;
			_scanAllMappedDrives		= from._scanAllMappedDrives;
			_ignoreOfflineFiles			= from._ignoreOfflineFiles;
			_dontScanBootSector			= from._dontScanBootSector;
			_dontScanMainBootSector		= from._dontScanMainBootSector;
			_dontCheckWinTrusts			= from._dontCheckWinTrusts;
		}
		#endregion

		#region Xml compliance
		/// <summary>
		/// This object's values are filled from the node before base.FromXml runs with the same
		/// node and event.
		/// </summary>
		public override void FromXml( System.Xml.XmlNode node, XmlGenerableEvent ev )						{ XmlUtils.FillObjectFromXml( this, node ); base.FromXml( node, ev ); }
		/// <summary>
		/// Writes one attribute per flag, each named after its property; the computed mask is not
		/// written.
		/// </summary>
		public override void ToXmlCallBack( object sender, System.Xml.XmlTextWriter w )
		{
			// Write attributes			
			XmlUtils.WriteAttribute( this, "ScanQuarantine",			ScanQuarantine, w );
			XmlUtils.WriteAttribute( this, "DontScanRegistry",			DontScanRegistry, w );
			XmlUtils.WriteAttribute( this, "ResolveSymLinks",			ResolveSymLinks, w );
			XmlUtils.WriteAttribute( this, "DontScanRunningProcesses",	DontScanRunningProcesses, w );
			XmlUtils.WriteAttribute( this, "DontScanMemory",			DontScanMemory, w );
			XmlUtils.WriteAttribute( this, "DontScanArk",				DontScanArk, w );
			XmlUtils.WriteAttribute( this, "FullArkScan",				FullArkScan, w );
			XmlUtils.WriteAttribute( this, "ScanAllHdd",				ScanAllHdd, w );
			XmlUtils.WriteAttribute( this, "ScanAllFloppy",				ScanAllFloppy, w );
			XmlUtils.WriteAttribute( this, "ScanAllCd",					ScanAllCd, w );
			XmlUtils.WriteAttribute( this, "ScanAllMappedDrives",		ScanAllMappedDrives, w );
			XmlUtils.WriteAttribute( this, "IgnoreOfflineFiles",		IgnoreOfflineFiles, w );
			XmlUtils.WriteAttribute( this, "DontScanBootSector",		DontScanBootSector, w );
			XmlUtils.WriteAttribute( this, "DontScanMainBootSector",	DontScanMainBootSector, w );
			XmlUtils.WriteAttribute( this, "DontCheckWinTrusts",		DontCheckWinTrusts, w );
		}
		#endregion

	}
}
