namespace DalsaVio._Localization
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Resources;
	using System.Windows.Forms;

	/// <summary>
	/// This singleton class give access to several object that depends of the current localisation context.
	/// </summary>
	public sealed class GraphicalItem : IDisposable
	{
		/// <summary>
		/// The instance is created in the static initialiser, so every resource lookup runs on
		/// first access to the class. It depends on Messages.Instance.Company already being usable
		/// at that point.
		/// </summary>
		private static GraphicalItem _Instance = new GraphicalItem();
		/// <summary>
		/// Title of the setup.
		/// </summary>
		public string SetupTitle
		{
			get { return _SetupTitle;	}
			set { _SetupTitle = value;	}
		}
		/// <summary>
		/// Title of the database installation.
		/// </summary>
		public string DBInstallTitle
		{
			get { return _DBInstallTitle; }
			set { _DBInstallTitle = value; }
		}
		/// <summary>
		/// Title of the ManagementConsole.
		/// </summary>
		public string Title
		{
			set { _Title = value; }
			get { return _Title; }
		}
		/// <summary>
		/// Version of the ManagementConsole.
		/// </summary>
		public string Version
		{
			get { return _Version; }
		}
		/// <summary>
		/// Gets color used to background color of selected items.
		/// </summary>
		public Color EnabledColor
		{
			get { return _EnabledColor; }
		}
		/// <summary>
		/// Gets color used to the menu background color.
		/// </summary>
		public Color BgGradientColor1
		{
			get { return _BackgroundGradientColor1; }
		}
		/// <summary>
		/// Gets color used to the menu background color.
		/// </summary>
		public Color BgGradientColor2
		{
			get { return _BackgroundGradientColor2; }
		}

		/// <summary>
		/// Gets color used to draw border items color.
		/// </summary>
		public Color ItemBorderColor
		{
			get { return _ItemBorderColor; }
		}
		/// <summary>
		/// Gets color used to draw focused color.
		/// </summary>
		public Color ItemFocusColor
		{
			get { return _ItemFocusColor; }
		}
		/// <summary>
		/// Gets color used to draw clicked color.
		/// </summary>
		public Color ItemClickColor
		{
			get { return _ItemClickColor; }
		}
		/// <summary>
		/// Gets control color color.
		/// </summary>
		public Color ControlColor
		{
			get { return _ControlColor; }
		}

		/// <summary>
		/// Gets ControlLight color.
		/// </summary>
		public Color ControlLightColor
		{
			get { return _ControlLightColor; }
		}

		/// <summary>
		/// Gets the menu color as an RGB value.
		/// </summary>
		public int MenuColorRGB
		{
			get { return _MenuColorRGB; }
		}

		/// <summary>
		/// Get the main icone of the application.
		/// </summary>
		public Icon Icone
		{
			get { return _icone; }
		}

		/// <summary>
		/// Gets the banner of application.
		/// Recommended size : 500*57
		/// </summary>
		public Bitmap Banner
		{
			get { return _banner; }
		}
		
		/// <summary>
		/// Gets the empty pannel background of application.
		/// Recommended size : 615*433
		/// </summary>
		public Bitmap Emptypanelbg
		{
			get { return _emptypanelbg; }
		}

		private Icon _icone;
		private Bitmap _banner;
		private Bitmap _emptypanelbg;

		private string _SetupTitle = "DalsaVio";
		private string _DBInstallTitle = "DalsaVio";
		private string _Title = Default.title;
		/// <summary>
		/// This value is overwritten in the constructor whenever an entry assembly is present.
		/// </summary>
		private string _Version = "5.500";
		private Color _EnabledColor = Default.enabledcolor;
		private Color _BackgroundGradientColor1 = Default.bggradientcolor1;
		private Color _BackgroundGradientColor2 = Default.bggradientcolor2;
		private Color _ItemBorderColor = Default.itembordercolor;
		private Color _ItemFocusColor = Default.itemfocuscolor;
		private Color _ItemClickColor = Default.itemclickcolor;
		private Color _ControlColor = Default.control;
		private Color _ControlLightColor = Default.controllight;
		/// <summary>
		/// The defaults below apply whenever the company does not override a value.
		/// </summary>
		private int _MenuColorRGB = menucolor;

		/// <summary>
		/// MenuColor default value
		/// </summary>
		public const int menucolor = 0xC8D0D4;

		private GraphicalItem()
		{
			// Version is built from the entry assembly as Major.MinorBuild, with the build padded
			// to two digits, so 5.5.0 gives "5.500" and 5.12.3 gives "5.1203". GetEntryAssembly
			// returns null when managed code is hosted from unmanaged code, and in that case the
			// default "5.500" stays in place.
			if (Assembly.GetEntryAssembly() != null)
				_Version = string.Format("{0}.{1}{2:d2}", Assembly.GetEntryAssembly().GetName().Version.Major, Assembly.GetEntryAssembly().GetName().Version.Minor, Assembly.GetEntryAssembly().GetName().Version.Build);

			// The company name is lower-cased and its spaces are turned into dots to form the
			// resource folder, so "Acme Corp" looks for
			// "DalsaVio._Localization.OEM.acme.corp.bg.png". If no company image exists, the
			// generic OEM bg.png is used, and if that is missing too Emptypanelbg stays null.
			using (Stream companyBgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
				string.Format(CultureInfo.InvariantCulture, "DalsaVio._Localization.OEM.{0}.bg.png", Messages.Instance.Company.ToLowerInvariant().Replace(" ", "."))))
			{
				if (companyBgStream != null)
				{
					// Bitmap requires its source stream to stay open for the life of the image,
					// but the using block closes it here. A copy that does not use the stream is kept.
					using (Bitmap loaded = new Bitmap(companyBgStream))
						_emptypanelbg = new Bitmap(loaded);
				}
				else
				{
					using (Stream genericBgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DalsaVio._Localization.OEM.bg.png"))
					{
						if (genericBgStream != null)
						{
							using (Bitmap loaded = new Bitmap(genericBgStream))
								_emptypanelbg = new Bitmap(loaded);
						}
					}
				}
			}

			// The banner has no generic fallback, so Banner is null when the company has no
			// banner.png.
			using (Stream bannerStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
				string.Format(CultureInfo.InvariantCulture, "DalsaVio._Localization.OEM.{0}.banner.png", Messages.Instance.Company.ToLowerInvariant().Replace(" ", "."))))
			{
				if (bannerStream != null)
				{
					using (Bitmap loaded = new Bitmap(bannerStream))
						_banner = new Bitmap(loaded);
				}
			}
			
			// The icon also has no fallback, so Icone may be null and callers have to cope with
			// that.
			using (Stream iconstream = Assembly.GetExecutingAssembly().GetManifestResourceStream(
				string.Format(CultureInfo.InvariantCulture, "DalsaVio._Localization.OEM.{0}.logo.ico", Messages.Instance.Company.ToLowerInvariant().Replace(" ", "."))))
			{
				if(iconstream != null)
				{
					_icone = new Icon(iconstream);
				}
			}
			
			string basename =  string.Format(CultureInfo.InvariantCulture, "DalsaVio._Localization.OEM.{0}.Settings", Messages.Instance.Company.ToLowerInvariant().Replace(" ", "."));
			parsingResourcesFile(basename);
		}
		
		/// <summary>
		/// These write-only object setters take whatever the resource holds and assign it only when
		/// it has the expected type. This lets parsingResourcesFile pass GetObject results straight
		/// through.
		/// </summary>
		private object IDSetupTitle
		{
			set {
				if(value is string)
					_SetupTitle = (string)value;}
		}
		
		private object IDBInstallTitle
		{
			set {
				if(value is string)
					_DBInstallTitle = (string)value;}
		}

		private object ITitle
		{
			set {
				if(value is string)
					_Title = (string)value;}
		}

		private object IEnabledColor
		{
			set {
				// Only a boxed int is accepted and it is read as a 32-bit ARGB value. The alpha
				// byte matters here: 0xFFC8D0D4 is opaque, but 0x00C8D0D4 is fully transparent.
				if (value != null && value is int)
				{
					int val = (int)value;
					_EnabledColor = Color.FromArgb(val);
				}}
		}
		
		private object IBackgroundGradientColor1
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_BackgroundGradientColor1 = Color.FromArgb(val);
				}}
		}
		
		private object IBackgroundGradientColor2
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_BackgroundGradientColor2 = Color.FromArgb(val);
				}}
		}
		
		private object IItemBorderColor
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_ItemBorderColor = Color.FromArgb(val);
				}}
		}
		
		private object IItemFocusColor
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_ItemFocusColor = Color.FromArgb(val);
				}}
		}
		
		private object IItemClickColor
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_ItemClickColor = Color.FromArgb(val);
				}}
		}
		
		private object IControlColor
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_ControlColor = Color.FromArgb(val);
				}}
		}

		private object IControlLightColor
		{
			set {
				if (value != null && value is int)
				{
					int val = (int)value;
					_ControlLightColor = Color.FromArgb(val);
				}}
		}
		
		private object IMenuColorRGB
		{
			set {
				// The menu colour is kept as a raw int and is not converted to a Color, so its
				// bytes go to callers exactly as stored. The default constant carries no alpha
				// byte.
				if (value != null && value is int)
				{
					int val = (int)value;
					_MenuColorRGB = val;
				}}
		}
		
		/// <summary>
		/// Gets instance.
		/// </summary>
		public static GraphicalItem Instance
		{
			get { return _Instance; }
		}
		/// <summary>
		/// Returns null instead of throwing when the manager is null, the resource is missing or
		/// reading it fails. Each I* setter then ignores the null and the default stays.
		/// </summary>
		private static object GetObject(ResourceManager resources, string name)
		{
			try
			{
				if (resources != null)
					return resources.GetObject(name);
			}
			catch (MissingManifestResourceException) { ; }
			catch (Exception) { ; }

			return null;
		}
		private void parsingResourcesFile(string basename)
		{
			ResourceManager resources = new ResourceManager(basename, 
				Assembly.GetExecutingAssembly());

			// Looks up the invariant resource set without creating it and without falling back to
			// parent cultures. When the company has no Settings resource, all titles, colours and
			// the menu colour keep their field initialisers.
			if (resources.GetResourceSet(CultureInfo.InvariantCulture, true, false) == null)
			{
				return;
			}

			// The order here does not matter because each setter writes only its own field. A
			// value stored under the wrong type, for example a colour stored as a string, is
			// ignored in the same way as a missing one.
			IEnabledColor = GetObject(resources, "EnabledColor");
			IBackgroundGradientColor1 = GetObject(resources, "BackgroundGradientColor1");
			IBackgroundGradientColor2 = GetObject(resources, "BackgroundGradientColor2");
			IItemBorderColor = GetObject(resources, "ItemBorderColor");
			IItemFocusColor = GetObject(resources, "ItemFocusColor");
			IItemClickColor = GetObject(resources, "ItemClickColor");
			IControlColor = GetObject(resources, "Control");
			IControlLightColor = GetObject(resources, "ControlLight");
			IMenuColorRGB = GetObject(resources, "MenuColor");
			ITitle = GetObject(resources, "Title");
			IDBInstallTitle = GetObject(resources, "DBInstallTitle");
			IDSetupTitle = GetObject(resources, "SetupTitle");
		}

		/// <summary>
		/// Class that hosts default values.
		/// </summary>
		internal struct Default
		{
			/// <summary>
			/// Default value of SetupTitle
			/// </summary>
			public const string SetupTitle = "DalsaVio";
			/// <summary>
			/// Default value of DBInstallTitle
			/// </summary>
			public const string DBInstallTitle = "DalsaVio";
			/// <summary>
			/// Default value of Version
			/// </summary>
			public const string version = "5.500";
			/// <summary>
			/// Default value of title
			/// </summary>
			public static readonly string title = string.Format(CultureInfo.InvariantCulture, "{0} Management Console", "DalsaVio");
			/// <summary>
			/// Default value of enabledcolor
			/// </summary>
			public static readonly Color enabledcolor = ControlPaint.Light(Color.Bisque);
			/// <summary>
			/// Default value of bggradientcolor1
			/// </summary>
			public static readonly Color bggradientcolor1 = Color.FromArgb(255, 254, 255, 250);
			/// <summary>
			/// Default value of bggradientcolor2
			/// </summary>
			public static readonly Color bggradientcolor2 = Color.Bisque;
			/// <summary>
			/// Default value of itembordercolor
			/// </summary>
			public static readonly Color itembordercolor = ControlPaint.Dark(Color.Bisque);
			/// <summary>
			/// Default value of itemfocuscolor
			/// </summary>
			public static readonly Color itemfocuscolor = Color.FromArgb(100, Color.Bisque);
			/// <summary>
			/// Default value of itemclickcolor
			/// </summary>
			public static readonly Color itemclickcolor = Color.FromArgb(050, Color.Bisque);
			/// <summary>
			/// Default value of control
			/// </summary>
			public static readonly Color control = SystemColors.Control;
			/// <summary>
			/// Default value of controllight
			/// </summary>
			public static readonly Color controllight = SystemColors.Control;
		};

		#region IDisposable Members

		/// <summary>
		/// Releases the resources used
		/// </summary>
		public void Dispose()
		{
			// The images and the icon may be null when their resource is absent, hence the checks.
			// Because the instance is shared, disposing it affects every user of the properties.
			if(_icone != null)
				_icone.Dispose();
			if(_emptypanelbg != null)
				_emptypanelbg.Dispose();
			if(_banner != null)
				_banner.Dispose();

		}
		#endregion

	}
}
