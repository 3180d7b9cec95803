/*
 * Holds the console's shared state in one instance built by the static constructor and reached
 * through Instance: database and directory connections, plugin and diff hooks, the current
 * environment, a short-lived permission cache and the configuration objects. The configuration
 * objects are loaded and saved through FromXml and ToXmlCallBack, which pass the same XML node or
 * writer to each nested part in turn. SendConfig and PopRid forward calls to any subscribers and
 * report their exceptions through Logger instead of passing them on to the caller.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Security.Principal;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using System.Linq;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Utils;
using DalsaVio.VelraBex.DirectoryInterface;
using System.Security;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.PluginsInterface;
using DalsaVio.VelraBex.Settings;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using ConsoleConfiguration = DalsaVio.VelraBex._Types.ConsoleConfiguration;
using LogFilterManager = DalsaVio.VelraBex._Types.LogFilterManager;

namespace DalsaVio.VelraBex
{
	public class Core : XmlGenerable
	{
		#region Constants

		public const string ConfigurationDBName = "velrabex3";
		public const string LegacyConfigurationDBName = "velrabex2";
		public const int MaxConsolePasswordLength = 128;
		/// <summary>
		/// SQL Server's SYSTEM_USER returns the login of the current connection as a single value;
		/// SetCurrentSqlLogin reads it from the first column of the first row.
		/// </summary>
		private const string c_getSystemUserQuery = "select SYSTEM_USER";

		#endregion

		#region Public Properties

		public string CurrentSqlLogin { get; private set; }
		public MySettings Settings { get; private set; }
		public XmlGenerableHashtable LayoutTable { get; private set; }

		public IDatabaseClient DatabaseConnection { get; set; }
		/// <summary>
		/// Lower-case alias that returns the same object as DatabaseConnection and has no setter.
		/// </summary>
		public IDatabaseClient databaseConnection { get { return DatabaseConnection; } }

		public object DbConnecHandler { get; set; }
		public DatabaseManager DatabaseManager { get; set; }

		public IDirectoryDao DirectoryConnection { get; set; }

		public IPluginManager PluginManager { get; set; }

		/// <summary>
		/// Caches the user's permissions and refetches them once more than one second has passed
		/// since the last fetch; InvalidatePermissionsCache forces a refetch on the next read.
		/// </summary>
		public PermissionCollection Permissions
		{
			get
			{
				DateTime now = DateTime.UtcNow;

				// Example: fetched at 10.0 s, a read at 10.8 s returns the cached collection and a
				// read at 11.5 s queries again.
				if ((now - lastPermissionCheck).TotalSeconds > 1)
				{
					// The query always uses the singleton's connection, even when this property is
					// read on another Core instance.
					permissions = StoredProcedures.GetPermissionsByUser(Core.Instance.DatabaseConnection);
					lastPermissionCheck = now;
				}

				return permissions;
			}
		}

		public void InvalidatePermissionsCache()
		{
			// MinValue makes the elapsed time in Permissions far above one second, so the next
			// read reloads.
			lastPermissionCheck = DateTime.MinValue;
		}

		public XmlDocument XmlcoreConfiguration { get; private set; }
		public ConsoleConfiguration Configuration { get; private set; }
		public DashboardConfiguration DashboardConfig { get; private set; }
		public MonitoringConfiguration MonitoringConfig { get; private set; }
		public LogFilterManager FilterManager { get; private set; }
		public MonitoringDatabase MonitoringDbManager { get; set; }

		public static Core Instance
		{
			get
			{
				// Set once by the static constructor; instances made with the public constructors
				// are separate and are not returned here.
				return _instance;
			}
		}

		public IntPtr MainWindowHandle { get; set; }
		public Control CommandPanel { get; set; }

		public string CurrentDirectory
		{
			get
			{
				return Application.StartupPath + "\\";
			}
		}

		public IDiffPlugin DiffFactory { get; set; }

		public SKEnvironment CurrentEnvironment
		{
			get
			{
				return _currentEnvironment;
			}
			// The value is also copied into LicenseManager, so licence checks follow the
			// environment chosen here.
			set
			{
				_currentEnvironment = value;
				LicenseManager.CurrentEnvironment = value;
			}
		}

		public ReadOnlyCollection<SKEnvironment> Environments { get; set; }

		public string DefaultAgentGroupName
		{
			get
			{
				return "All";
			}
		}

		public string FileBypassDirectory
		{
			get
			{
				return "LargeFiles";
			}
		}

		#endregion

		#region PublicFields

		public readonly LogCategories CategoriesLog = new LogCategories();

		public readonly ArrayList DeletedLogs = new ArrayList();
		public eUpdateResult InstallUpdate = eUpdateResult.noUpdate;
		public string PatchToApplyFullPath = string.Empty;
		public string UpdateHeaderFullPath = string.Empty;

		#endregion

		#region Private

		private static readonly Core _instance;
		private PermissionCollection permissions;
		private SKEnvironment _currentEnvironment;
		private LoadingAnimationHandler _loadingAnimHandler;
		private DateTime lastPermissionCheck = DateTime.MinValue;
		#endregion

		#region Constructors

		/// <summary>
		/// Builds the shared instance with default configuration before any member of Core is first
		/// used.
		/// </summary>
		static Core()
		{
			_instance = new Core();
		}

		/// <summary>
		/// Every configuration part is created here so FromXml and ToXmlCallBack can use them
		/// without null checks.
		/// </summary>
		public Core()
		{
			this.FilterManager = new LogFilterManager();
			this.LayoutTable = new XmlGenerableHashtable();
            this.Settings = new MySettings();
			this.XmlcoreConfiguration = new XmlDocument();
			this.Configuration = new ConsoleConfiguration();
			this.DashboardConfig = new DashboardConfiguration();
			this.MonitoringConfig = new MonitoringConfiguration();
			this.MainWindowHandle = IntPtr.Zero;
		}

		public Core(ConsoleConfiguration consoleConfiguration)
			: this()
		{
			// Runs after the default constructor, replacing its default ConsoleConfiguration with
			// the caller's.
			this.Configuration = consoleConfiguration;
		}
		#endregion

		#region Defintions

		public event SendConfigEventHandler SendConf;
		public event PopRidEventHandler _PopRID;
		public BuildPolicyMenuItemHandler _BuildPolicyMenuCallBack;

		#endregion

		#region Methods

		public void SendConfig(System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				if (this.SendConf != null)
				{
					this.SendConf(e);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

        public void PopRid(long rid)
		{
			try
			{
				if (this._PopRID != null)
				{
					this._PopRID(rid);
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		/// <summary>
		/// Builds a key from the parent's runtime type name and the control's name, for example a
		/// parent of type MainForm and a control named grid give "MainForm.grid"; returns null if
		/// the parent, the control or its name is null.
		/// </summary>
		public string GetKey(object parent, Control control)
		{
			try
			{
				return (parent == null || control == null || control.Name == null) ? null : parent.GetType().Name + "." + control.Name;
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}

			return null;
		}

		/// <summary>
		/// Stores the current SQL login in CurrentSqlLogin; throws ArgumentNullException for a null
		/// client and ApplicationException when the query returns no row.
		/// </summary>
		public void SetCurrentSqlLogin(IDatabaseClient dbClient)
		{
			if (dbClient == null)
			{
				throw new ArgumentNullException();
			}

			string fullUserName;
			using (IDataReader reader = dbClient.ExecuteSelect(c_getSystemUserQuery))
			{
				if (!reader.Read())
				{
					throw new ApplicationException();
				}

				fullUserName = reader.GetString(0);
			}

			CurrentSqlLogin = ExtractUserName(fullUserName);
		}

		/// <summary>
		/// Returns a value that contains a backslash unchanged; for any other value, the first
		/// three characters are dropped.
		/// </summary>
		private static string ExtractUserName(string fullUserName)
		{
		    if (fullUserName == null)
		    {
                throw new ArgumentNullException(nameof(fullUserName));
		    }

		    if (fullUserName.Contains(@"\"))
		    {
		        return fullUserName;
		    }

		    // Example: "ab_name" becomes "name"; a value shorter than three characters makes
		    // Substring throw ArgumentOutOfRangeException.
		    const int LengthOfPattern = 2 + 1;
		    return fullUserName.Substring(LengthOfPattern);
		}

        public void SetLoadingAnimationMethods(Action<string> show, Action hide)
        {
            _loadingAnimHandler = new LoadingAnimationHandler(show, hide);
        }

        /// <summary>
        /// Each caller gets its own copy sharing the same callbacks; SetLoadingAnimationMethods
        /// must run first, or the Clone call throws NullReferenceException.
        /// </summary>
        public LoadingAnimationHandler GetLoadingAnimationHandler()
        {
            return _loadingAnimHandler.Clone() as LoadingAnimationHandler;
        }
        #endregion Methods

        #region IXmlGenerable Members

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Reads this object's own values first, then hands the same node to each configuration
			// part, including Settings.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(this.Configuration, node);
			XmlUtils.CallFromXmlFor(this.DashboardConfig, node);
			XmlUtils.CallFromXmlFor(this.MonitoringConfig, node);
			XmlUtils.CallFromXmlFor(this.FilterManager, node);
            XmlUtils.CallFromXmlFor(this.Settings, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			this.Configuration.ToXml(w);
			this.DashboardConfig.ToXml(w);
			this.MonitoringConfig.ToXml(w);
            this.FilterManager.ToXml(w);
		    // Layout table and per-control settings are written only for the Save layout; other
		    // layouts omit them from the saved XML. The check reads the singleton's configuration,
		    // not this instance's.
		    if (Instance.Configuration.Layout == ConsoleConfiguration.eLayout.Save)
		    {
                LayoutTable.ToXml(w);

                // Specific controls settings
                Settings.ToXml(w);
		    }
		}
		#endregion
    }
}
