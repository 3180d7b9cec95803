/*
 * Supplies the program's fixed folders and update constants. The folder paths are set at type
 * initialization under one GUID-named folder in the user's application data, or in common
 * application data for LocalSaveDirectory. Each getter creates its folder if it is missing and
 * returns the path with a trailing backslash.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace DalsaVio.VelraBex._Utils
{
	public sealed class StormConfiguration
	{
		public static string StartupDirectory = Application.StartupPath + "\\";
		private static string _LogDirectory = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}\\log\\";
		private static string _TempDirectory = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}\\Temp\\";
		private static string _SaveDirectory = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + "\\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}\\";
		private static string _LocalSaveDirectory = Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ) + "\\{57E31333-9DE9-49ad-9B65-9DAE61FBFFE3}\\";

		public static string LogDirectory {
			get {
				if( !System.IO.Directory.Exists( _LogDirectory ) ) {
					System.IO.Directory.CreateDirectory( _LogDirectory );
				}
				return _LogDirectory;
			}
		}

		/// <summary>
		/// Also creates the log folder, which shares the same parent folder.
		/// </summary>
		public static string TempDirectory {
			get {
				if( !System.IO.Directory.Exists( _LogDirectory ) ) {
					System.IO.Directory.CreateDirectory( _LogDirectory );
				}
				if ( !System.IO.Directory.Exists(_TempDirectory) ) {
					System.IO.Directory.CreateDirectory( _TempDirectory );
				}
				return _TempDirectory;
			}
		}

		public static string SaveDirectory {
			get {
				if( !System.IO.Directory.Exists( _SaveDirectory ) ) {
					System.IO.Directory.CreateDirectory( _SaveDirectory );
				}
				return _SaveDirectory;
			}
		}

		public static string LocalSaveDirectory {
			get {
				if( !System.IO.Directory.Exists( _LocalSaveDirectory ) ) {
					System.IO.Directory.CreateDirectory( _LocalSaveDirectory );
				}
				return _LocalSaveDirectory;
			}
		}

		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private StormConfiguration() { }

		/// <summary>
		/// NetworkConnection uses patchname, osversion and nolimitversion in update requests, and
		/// patchname and osversion in the names of the downloaded patch files.
		/// </summary>
		public struct Default
		{
			public const string launch_wizard = "skenv_console_conf";
			public const string executablename = "csupdater.exe";
			public const string osversion = "win32";
			public const string patchname = "dalsavioconsole";
			public const string nolimitversion = "0.0";
		}
	}
}
