/*
 * Holds one monitored agent's data for display and export. Raw database values come in through the
 * *_database setters, which decode packed bytes, integer addresses and UTC times into display
 * fields; the read-only string properties then format those fields for grids and XML.
 * status_database splits one byte into a state code and a driver-error flag, and ConnectionState
 * and ConfigurationMode read that same state under other enums. Dates and the version text are
 * formatted when read, using the configured time format and a number format fixed when the type
 * loads. ToExportXml writes the formatted values as a single agent element.
 */
using System;
using System.Xml;
using System.Globalization;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Summary description for MonitoringAgent.
    /// </summary>
	public sealed class MonitoringAgent
	{
		/// <summary>
		/// Low four bits of the status byte hold the state code, and status_database matches only
		/// these bits against eMonitoringAgentState.
		/// </summary>
		const byte  STATUS_MASK 	= 0xF;
		/// <summary>
		/// Bit just above the state nibble. When it is set in the status byte, DriverError becomes
		/// true and ConfigurationMode reports warning_error whatever the state code is.
		/// </summary>
		const byte  ERROR_STATE 	= 0x10;
		/// <summary>
		/// Shared by all instances and built once in the static constructor from the culture
		/// current at that moment, so later culture changes do not reach SoftVersion.
		/// </summary>
		private static NumberFormatInfo nfi;
        private eStatusVersion _conf_version = eStatusVersion.unknown;
		private bool _DriverError = false;

	    static MonitoringAgent()
	    {
			// The culture's NumberFormat can be read-only, so it is cloned before the decimal
			// count is changed.
			nfi = (NumberFormatInfo)CultureInfo.CurrentCulture.NumberFormat.Clone();
			nfi.NumberDecimalDigits = 3;
	    }

	    public string hostname
		{
			get { return _hostname; }
			set { _hostname = value; }
		}
		
		public string adname
		{
			get { return _adname;}
			set { _adname=value;}
		}
	    private string _hostname = string.Empty;
		private string _adname = string.Empty;
        private string _OS = string.Empty;

		[DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "Invalid", "Valid" },
            typeof(eStatusVersion), typeof(GenericEnumTypeConverter))]
	    public eStatusVersion conf_version
	    {
		    get { return _conf_version; }
		    set { _conf_version = value; }
		}

        /// <summary>
        /// Filled only by the OS_database setter and empty until that setter runs.
        /// </summary>
        public string OS
	    {
		    get { return _OS; }
	    }

	    private long _agentid;
        private long _serverid;
        private byte _os_database;
        private float _soft_version = 0;

	    public string SoftVersion
	    {
		    // The N format uses nfi's three decimals and group separators; for example 5.2 gives
		    // "5.200" under an English culture.
		    get { return _soft_version.ToString("N", nfi); }
	    }

	    private string _lic_info;
	    private string _ip = string.Empty;

	    /// <summary>
	    /// Set only as a side effect of the ip_database setter.
	    /// </summary>
	    public string IP
	    {
		    get { return _ip; }
	    }

	    private long _ip_database;
        private long _mask_database;
	    private string _net_mask = string.Empty;

	    public string NetMask
	    {
		    get { return _net_mask; }
	    }

	    private string _conf_name = string.Empty;

	    public string ConfName
	    {
		    get { return _conf_name; }
            set { _conf_name = value; }
	    }

	    private string _policy_name = string.Empty;

	    public string PolicyName
	    {
		    get { return _policy_name; }
            set { _policy_name = value; }
	    }

	    /// <summary>
	    /// Stays no_access until a caller sets a recommendation.
	    /// </summary>
	    private eMonitoringRecommendation _agent_recommendation = eMonitoringRecommendation.no_access;

		[EnumDisplayControlAttribute(null, typeof(eMonitoringRecommendation),
			typeof(EnumDisplayControl), true, false, false, false)]
		[DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "__enum_networkenforcement_allow__",
			"__enum_networkenforcement_isolate__",
			"__enum_networkenforcement_noaccess__",
			"__enum_networkenforcement_norecommendation__" }, typeof(eMonitoringRecommendation), typeof(GenericEnumTypeConverter))]
	    public eMonitoringRecommendation agent_recommendation
	    {
		    get { return _agent_recommendation; }
            set { _agent_recommendation = value; }
	    }

		
		//list for converting recommended to string
		struct sNetworkEnforcement
		{
			/// <summary>
			/// Same localization keys, in the same order, as the converter attribute on
			/// agent_recommendation.
			/// </summary>
			public const string Allow					= "__enum_networkenforcement_allow__";
			public const string Isolate					= "__enum_networkenforcement_isolate__";
			public const string NoAccess				= "__enum_networkenforcement_noaccess__";
			public const string NoRecommendation		= "__enum_networkenforcement_norecommendation__";
		}

         private eMonitoringAgentState _status = eMonitoringAgentState.unknown;

        [DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "Disconnected", "Connected", "Warning", "StandBy", "Unknown" },
            typeof(eMonitoringAgentState), typeof(GenericEnumTypeConverter))]
        public eMonitoringAgentState status
        {
            get { return _status; }
            set { _status = value; }
        }

		[System.ComponentModel.Browsable(false)]
        public bool DriverError
        {
            get { return _DriverError; }
        }

		/// <summary>
		/// The name list repeats Connected, so several states show the same text.
		/// </summary>
		[DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "Disconnected", "Connected","Connected","Connected", "Unknown" },
            typeof(eMonitoringAgentConnectionState), typeof(GenericEnumTypeConverter))]
        public eMonitoringAgentConnectionState ConnectionState
        {
            get 
			{ 
					// Casts the stored state directly, so the result depends on
					// eMonitoringAgentConnectionState sharing numeric values with
					// eMonitoringAgentState.
					return (eMonitoringAgentConnectionState)_status; 
            }
        }

        [DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "Unknown", "Normal", "Warning", "StandBy", "Unknown", "__Agent_Status_with_error__" },
            typeof(eMonitoringAgentConfState), typeof(GenericEnumTypeConverter))]
        public eMonitoringAgentConfState ConfigurationMode
        {
            get 
			{ 
				// The driver-error flag takes priority over the state. Otherwise the state is cast
				// with the same numeric-value dependence as ConnectionState.
				if(!_DriverError)
					return (eMonitoringAgentConfState)_status; 
				else
					return eMonitoringAgentConfState.warning_error;
			}
        }

		private  DateTime _FirstConnexion = DateTime.MinValue;
        public System.DateTime FirstConnexionD
        {
            get { return _FirstConnexion; }
        }

        public string FirstConnexion
        {
            // Reads Core.Instance on every call, so the configuration must exist before a grid or
            // an export reads this property.
            get { return _FirstConnexion.ToString(Core.Instance.Configuration.TimeFormat);}
        }

		private  DateTime _LastConnexion = DateTime.MinValue;
        public System.DateTime LastConnexionD 
		{
            get { return _LastConnexion; }
        }

        public string LastConnexion
        {
            get
            {
                // DateTime.MinValue has zero ticks, so an agent that never connected shows an
                // empty string rather than a formatted minimum date.
                if (_LastConnexion.Ticks <= 0) return string.Empty;
                return _LastConnexion.ToString(Core.Instance.Configuration.TimeFormat);
            }
        }

		private DateTime _UpdateConfDate = DateTime.MinValue;
        public System.DateTime UpdateConfDateD
        {
            get { return _UpdateConfDate; }
        }

        public string UpdateConfDate
        {
            get 
            {
                // A configuration that was never updated keeps MinValue and shows as an empty
                // string.
                if (_UpdateConfDate.Ticks <= 0) return string.Empty;
                return _UpdateConfDate.ToString(Core.Instance.Configuration.TimeFormat);
            }
        }
        
        public long AgentID
		{
			get { return _agentid; }
			set { _agentid = value; }
		}

        public long ServerID
		{
			get { return _serverid; }
			set { _serverid = value; }
		}


        public byte OS_database
		{
			set 
			{
                // The high nibble picks the OS value and the low nibble the service pack. For 0x23
                // the text is (eOS)0x20 then (eSP)0x3, joined by a space; each part shows its enum
                // name if defined, or its number otherwise.
                _OS = string.Format("{0} {1}", (eOS)(value & 0xF0), (eSP)(value & 0xF));
                _os_database = value;
            }
			get
			{
                return _os_database;
            }
		}

	    public float soft_version
		{
		    get { return _soft_version; }
		    set { _soft_version = value; }
        }


	    public string lic_info
		{
		    get { return _lic_info; }
		    set { _lic_info = value; }
		}

        public long ip_database
		{
			set 
			{
                // The cast keeps the low 32 bits, in the default unchecked context, before
                // NetworkUtils converts the integer to display text. The raw long is kept
                // unchanged for the getter.
                _ip = NetworkUtils.IPIntToString((int)value);
                _ip_database = value;
            }
			get
			{
                return _ip_database;
            }
		}

        public long mask_database
		{
			set 
			{
                // Same conversion as ip_database; NetMask changes only through this setter.
                _net_mask = NetworkUtils.IPIntToString((int)value);
                _mask_database = value;
            }
			get
			{
                return _mask_database;
            }
        }

        public byte status_database
        {
            set
            {
				// For 0x12 the flag bit is set, so DriverError becomes true, and the state code
				// 0x2 is matched below.
				_DriverError = (((value & ERROR_STATE) == ERROR_STATE) ? true : false);

                // Any code with no matching case becomes unknown. The DriverError flag is set
                // separately, whatever the code is.
                switch (value & STATUS_MASK)
                {
                    case (byte)eMonitoringAgentState.disconnected:
                        _status = eMonitoringAgentState.disconnected;
                        break;
                    case (byte)eMonitoringAgentState.connected:
                        _status = eMonitoringAgentState.connected;
                        break;
                    case (byte)eMonitoringAgentState.warning:
                        _status = eMonitoringAgentState.warning;
                        break;
                    case (byte)eMonitoringAgentState.standby:
                        _status = eMonitoringAgentState.standby;
                        break;
                    default:
                        _status = eMonitoringAgentState.unknown;
                        break;
                }
            }
        }

		public System.DateTime firstconnexion_database
		{
			// Write-only. The database value goes through DateUtils.DateTimeUtcToLocal before
			// storage, and the D getters and string properties return the stored value.
			set { _FirstConnexion = DateUtils.DateTimeUtcToLocal( value ); }
        }

		public System.DateTime lastconnexion_database
		{
			set { _LastConnexion = DateUtils.DateTimeUtcToLocal(value); }
        }

		public System.DateTime updateconf_database
		{
			set { _UpdateConfDate = DateUtils.DateTimeUtcToLocal(value); }
        }

	    /// <summary>
	    /// Writes one agent element at the writer's current position; the caller opens and closes
	    /// the surrounding document.
	    /// </summary>
	    public void ToExportXml(XmlTextWriter w)
	    {
		    w.WriteStartElement("agent");
		    w.WriteAttributeString("hostname", hostname);
		    w.WriteAttributeString("ad_name", adname);
		    w.WriteAttributeString("ip", IP);
		    w.WriteAttributeString("os", OS);
		    w.WriteAttributeString("version", SoftVersion);
		    // Only valid exports 1; every other version state, including unknown, exports 0.
		    w.WriteAttributeString("conf_state", (conf_version == eStatusVersion.valid ? "1" : "0"));
		    w.WriteAttributeString("policy", PolicyName);
		    w.WriteAttributeString("configuration", ConfName);
		    // Writes the numeric value of the enum. agent_status below writes the enum name
		    // instead, without localization.
		    w.WriteAttributeString("recommendation", ((int)agent_recommendation).ToString());
	
		    w.WriteAttributeString("agent_status", status.ToString());

			// Dates use the configured time format; last_cnx and conf_updt are empty strings when
			// the date was never set.
			w.WriteAttributeString("first_cnx", FirstConnexion);
            w.WriteAttributeString("last_cnx", LastConnexion);
            w.WriteAttributeString("conf_updt", UpdateConfDate);

		    w.WriteEndElement();	
	    }
	}
	
}
