/*
 * Holds the server's connection and refresh limits: simultaneous clients, tokens per client, the
 * refresh, reconnection and log periods, and the range of agent versions accepted. Each bounded
 * setter checks the incoming value against class constants. When a value is out of range, the
 * setter logs a localized error through the shared logger and keeps the previous value instead of
 * throwing. ToXmlCallBack serializes every value, including the derived ConfPeriod, and adds
 * license edition attributes only when ModCertSoftId holds text.
 */
using System;
using System.Globalization;
using System.Xml;
using Localization = DalsaVio._Localization;
using License = DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	using Utils = DalsaVio._Utils;
	/// <summary>
	/// Sky Defense Server timers configurations
	/// </summary>
	public sealed class ServerTimersConfiguration : SKObject
	{
		/// <summary>
		/// These are the lower bounds for the three periods, checked through IsValueAllowed. The
		/// client and token counts instead have both bounds checked inline in their setters.
		/// </summary>
		const int TokenRefreshMinimumLimit = 30;
		const int ReconnectMinimumLimit = 30;
		const int LogsPeriodMinimumLimit = 20;
		const int ClientCountMinimumLimit = 1;
		const int ClientCountMaximumLimit = 2000;
		const int TokenCountMinimumLimit = 1;
		/// <summary>
		/// Declared long so the comparison with a uint covers the full range. Any value above
		/// 2147483647, such as 3000000000, fails the check and is rejected.
		/// </summary>
		const long TokenCountMaximumLimit = Int32.MaxValue;
		private uint									_clientCount = 100;
		/// <summary>
		/// Maximum number of client simultaneous
		/// connection allowed per Sky Server
		/// </summary>
		[Utils.LocalizableName("Simultaneous connection number"), Utils.Rank(1)]
		public uint				ClientCount
		{
			get { return _clientCount; }
			set
			{ 
				// Example: setting 2500 fails the upper bound of 2000. The range message is
				// formatted with 1 and 2000 and logged as an error, and _clientCount keeps its
				// prior value, which is 100 on a new instance.
				if (value >= ClientCountMinimumLimit && value <= ClientCountMaximumLimit)
				{
					_clientCount = value;
				}
				else
				{
					string message = String.Format(CultureInfo.InvariantCulture,
					                               _Localization.Messages.GetString("__g_range_limit__"), ClientCountMinimumLimit, ClientCountMaximumLimit);
					Utils.Logger.Instance.LogUserMessage(message, Utils.eMessageSeverity.ERROR);
				}
			}
		}
		
		private uint									_tokenCount = 1000;
		/// <summary>
		/// Token count allocated per client
		/// </summary>
		[Utils.LocalizableName("__g_maximum_token_count__"), Utils.Rank(2)]
		public uint				TokenCount
		{
			get { return _tokenCount; }
			set
			{
				if (value >= TokenCountMinimumLimit && value <= TokenCountMaximumLimit)
					_tokenCount = value;
				else
				{
					string message = String.Format(CultureInfo.InvariantCulture,
					                               _Localization.Messages.GetString("__g_range_limit__"), TokenCountMinimumLimit, TokenCountMaximumLimit);
					Utils.Logger.Instance.LogUserMessage(message, Utils.eMessageSeverity.ERROR);
				}
			}
		}
		
		private uint									_tokenRefresh = 300;
		/// <summary>
		/// Period between two token updates
		/// </summary>
		[Utils.LocalizableName("Token Refresh Time (sec)"), Utils.Rank(3)]
		public uint				TokenRefresh
		{
			get { return _tokenRefresh; }
			set
			{
				// Values under 30 are logged and dropped. 30 itself is accepted because
				// IsValueAllowed uses a strict less-than.
				if ( IsValueAllowed( value, TokenRefreshMinimumLimit ) )
					_tokenRefresh = value;
			}
		}
		
		private uint									_Reconnect = 300;
		/// <summary>
		/// Time in seconds before Sky Server tries to reconnect to a client. Reconnexion
		/// is activated on autoprotection timeout.
		/// </summary>
		[Utils.LocalizableName("Disconnected Reconnection Time (sec)"), Utils.Rank(4)]
		public uint				Reconnect
		{
			get { return _Reconnect; }
			set
			{
				if (IsValueAllowed( value, ReconnectMinimumLimit ) )
					_Reconnect = value;
			}
		}

		/// <summary>
		/// Computed attribute. Period between two configuration updates
		/// </summary>
		[Utils.LocalizableName("__g_conf_refresh_period__"), Browsable(false)]
		public uint		ConfPeriod
		{
			// Not stored: it is always twice the token refresh period, so the default 300 gives
			// 600. It changes whenever TokenRefresh changes.
			get { return TokenRefresh*2; }
		}
		
		private uint									_logsPeriod = 1800;
		/// <summary>
		/// Period between 2 log updates
		/// </summary>
		[Utils.LocalizableName("__g_logs_refresh_period__"), Utils.Rank(6)]
		public uint				LogsPeriod
		{
			get{ return _logsPeriod; }
			set
			{ 
				if (IsValueAllowed( value, LogsPeriodMinimumLimit ) )
					_logsPeriod = value;
			}
		}
		
		/// <summary>
		/// The field initializer bypasses the setter, so the starting "0" is not passed through
		/// InternalToPublicSafe.
		/// </summary>
		private string                                  _MinAgentVersion = "0";
		/// <summary>
		/// Minimum version of a client allowed
		/// </summary>
		[TypeConverter(typeof(ConnectionVersionConverter)), Utils.LocalizableName("__g_server_min_agent_allowed__"), Utils.Rank(10)]
		public string				MinAgentVersion
		{
			get { return _MinAgentVersion; }
			set
			{ 
				// The stored text is whatever InternalToPublicSafe returns for the input.
				// ToXmlCallBack passes it through PublicToInternal before writing it.
				_MinAgentVersion = VersionConverter.InternalToPublicSafe(value);
			}
		}
		
		private string                                  _MaxAgentVersion = "0";
		/// <summary>
		/// Maximum version of a client allowed
		/// </summary>
		[TypeConverter(typeof(ConnectionVersionConverter)), Utils.LocalizableName("__g_server_max_agent_allowed__"), Utils.Rank(11)]
		public string				MaxAgentVersion
		{
			get { return _MaxAgentVersion; }
			set
			{ 
				_MaxAgentVersion = VersionConverter.InternalToPublicSafe(value);
			}
		}

		/// <summary>
		/// Used to record soft id of the last modified certificate
		/// </summary>
		[Browsable(false)]
		public string				ModCertSoftId
		{
			get;
			set;
		}

		/// <summary>
		/// Shared by the three period setters. It returns false and, when logError is true, logs
		/// the minimum-limit message built from lowerBound. The comparison widens both operands, so
		/// a uint is compared correctly against the int bound.
		/// </summary>
		private static bool IsValueAllowed(uint value, int lowerBound, bool logError = true)
		{
			if (value < lowerBound)
			{
				if (logError)
				{
					string message = String.Format(CultureInfo.InvariantCulture,
					                               _Localization.Messages.GetString("__g_min_limit__"), lowerBound);
					Utils.Logger.Instance.LogUserMessage(message, Utils.eMessageSeverity.ERROR);
				}		
				return false;
			}
			return true;
		}

		/// <summary>
		/// ServerTimersConfiguration default constructor
		/// </summary>
		public ServerTimersConfiguration()
		{
		}
		
		/// <summary>
		/// ServerTimersConfiguration specialized copy constructor
		/// </summary>
		/// <param name="conf">Instance to copy from</param>
		/// <exception cref="ArgumentNullException"><paramref name="conf"/> is null</exception>
		public ServerTimersConfiguration(ServerTimersConfiguration conf)
		{
			if (conf == null)
				throw new ArgumentNullException("conf");
			// Values are assigned to the fields directly, so the setter checks and the version
			// conversion do not run again. ModCertSoftId is not copied, so the new instance writes
			// no license attributes until that property is set.
			_Reconnect = conf.Reconnect;
			_tokenRefresh = conf.TokenRefresh;
			_clientCount = conf._clientCount;
			_tokenCount = conf.TokenCount;
			_logsPeriod = conf.LogsPeriod;
			_MinAgentVersion = conf.MinAgentVersion;
			_MaxAgentVersion = conf.MaxAgentVersion;
		}
		
		/// <summary>
		/// Write Enterprise Edition support in XML file
		/// </summary>
		/// <param name="writer">Destination XML file</param>
		public void WriteLicenseInformation(XmlTextWriter writer)
		{
			// With no current license, the method writes nothing.
			License.Product2 licence = License.LicenseManager.Instance.GetCurrentEnvironmentLicence;
			if (licence != null)
			{
				Utils.XmlUtils.WriteAttribute(this, "ProfessionalEdition", licence.ProfessionalEdition.ToString(CultureInfo.InvariantCulture), writer);
				Utils.XmlUtils.WriteAttribute(this, "SecureEdition", licence.SecureEdition.ToString(CultureInfo.InvariantCulture), writer);
				Utils.XmlUtils.WriteAttribute(this, "SSP", licence.SSP.ToString(CultureInfo.InvariantCulture), writer);
			}
		}

		/// <inheritdoc/>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			_Utils.XmlUtils.WriteAttribute(this, "Reconnect", Reconnect, w);
			_Utils.XmlUtils.WriteAttribute(this, "TokenRefresh", TokenRefresh, w);
			_Utils.XmlUtils.WriteAttribute(this, "ClientCount", ClientCount, w);
			_Utils.XmlUtils.WriteAttribute(this, "TokenCount", TokenCount, w);
			_Utils.XmlUtils.WriteAttribute(this, "ConfPeriod", ConfPeriod, w);
			_Utils.XmlUtils.WriteAttribute(this, "LogsPeriod", LogsPeriod, w);
			_Utils.XmlUtils.WriteAttribute(this, "MinAgentVersion", VersionConverter.PublicToInternal(MinAgentVersion), w);
			_Utils.XmlUtils.WriteAttribute(this, "MaxAgentVersion", VersionConverter.PublicToInternal(MaxAgentVersion), w);
			// License attributes are added only once a certificate soft id has been recorded; a
			// null or empty value skips them.
			if (!String.IsNullOrEmpty(ModCertSoftId))
				WriteLicenseInformation(w);
		}
	}
}
