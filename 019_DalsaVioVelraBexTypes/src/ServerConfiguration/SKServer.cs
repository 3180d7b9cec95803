/*
 * Server node type, derived from SKGpo, that reports it cannot have links. It declares default
 * port numbers, a format string for the ModCert address, and a set of label keys, one of which
 * names the category of the WAN network settings. It also keeps the ModCert port and address and a
 * WAN ServerNetworkConfiguration, all hidden from the property grid.
 */
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.HostConfiguration;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	[ImageName("environment_server_settings")]
	public class SKServer : SKGpo
	{
		public const string DefaultModCertSoftPort = "443";

		/// <summary>
		/// Used with String.Format; {0} takes the address, which is prefixed with the https scheme.
		/// </summary>
		public const string DefaultFormatModCertIP = "https://{0}";

		/// <summary>
		/// The default ports form one consecutive run from 16003 to 16007.
		/// </summary>
		public const int DefaultClusteringPort = 16003;

		public const int DefaultSecuredPortLogs = 16004;

		public const int DefaultSecuredPort = 16005;

		public const int DefaultUnsecuredPort = 16006;

		public const int DefaultGuiPort = 16007;

		/// <summary>
		/// Label keys and titles; NetworkSettings is used below as the category of
		/// WanServerNetworkConfiguration.
		/// </summary>
		public const string NetworkSettings = "Network Settings";

		public const string MasterProperties = "__master_mode__";

		public const string LogManagement = "__g_groupbox_logmanagement__";

		public const string LogManagementSyslog = "Syslog Configuration";

		public const string LogManagementSmtp = "__g_groupbox_smtpconfiguration__";

		public const string Encryption = "__g_groupbox_cipherpanel__";

		public const string Cluster = "Cluster Settings";

		public const string SoftwareUpdate = "Software Updates Settings";

		public const string CgiAuthentication = "Authentication Service";

		[Browsable(false)]
		public override bool CanHaveLinks
		{
			// Fixed to false for this type, whatever SKGpo's default is.
			get { return false; }
		}

		private string _ModCertPort = string.Empty;

		[Browsable(false)]
		public string ModCertPort
		{
			get { return this._ModCertPort; }
			set { this._ModCertPort = value; }
		}

		private string _ModCertServerIP = string.Empty;
		[Browsable(false)]
		public string ModCertServerIP
		{ 
			get { return this._ModCertServerIP; } 
			set { this._ModCertServerIP = value; } 
		}

		/// <summary>
		/// Created with the object, so a new server has a non-null network configuration until a
		/// caller assigns another.
		/// </summary>
		private ServerNetworkConfiguration _WanServerNetworkConfiguration = new ServerNetworkConfiguration();
		[LocalizableCategory(NetworkSettings, 2)]
		[Browsable(false)]
		public ServerNetworkConfiguration WanServerNetworkConfiguration
		{
			get { return this._WanServerNetworkConfiguration; }
			set { this._WanServerNetworkConfiguration = value; }
		}
	}
}
