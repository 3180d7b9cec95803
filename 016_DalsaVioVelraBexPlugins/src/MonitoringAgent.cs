/*
 * Models one monitored agent for display and export. Database-facing setters (OS_database,
 * ip_database, mask_database, status_database and the *_database dates) decode raw stored values
 * into the fields read by OS, IP, NetMask, status and the date strings. A static constructor
 * builds two tables from OS codes to Windows names: one for agents at 7.2 or later or with no
 * version, one for older agents. Because of this, soft_version must be assigned before
 * OS_database. ToExportXml writes the decoded values as attributes of an agent element, and
 * ServerDBInfo separately holds a server's identifier, host name and packed IP.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Globalization;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex.Plugins
{
	// Structure containing physical information about an agent
	#region MonitoringAgent class

	/// <summary>
	/// Structure containing physical information about an agent
	/// </summary>
	internal sealed class MonitoringAgent
	{
		/// <summary>
		/// Shared by all instances and read only by SoftVersionOld; it is captured once at type
		/// initialization, so later changes to the current culture are not seen.
		/// </summary>
		private static NumberFormatInfo nfi;
		private DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentMonitoringStatusVersion _conf_version;
		private long _agentid;
		private long _serverid;
		/// <summary>
		/// Maps the OS code of agents at 7.2 or later (or with soft_version still 0) to a display
		/// name; it is filled only by the static constructor.
		/// </summary>
		private static readonly Dictionary<DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs, string> eOSStringsValues;
		/// <summary>
		/// Read only by OS_database, for agents whose soft_version is above 0 and below 7.2.
		/// </summary>
		private static readonly Dictionary<DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy, string> eOSStringsValuesLegacy;
		/// <summary>
		/// Raw byte as given to OS_database: the high nibble selects the OS and the low nibble the
		/// service pack.
		/// </summary>
		private byte _os_database;
		/// <summary>
		/// Version as a float such as 7.2, formatted by SoftVersion and SoftVersionOld and
		/// consulted by OS_database to pick an OS table.
		/// </summary>
		private float _soft_version;
		private string _lic_info;
		private long _ip_database;
		private long _mask_database;

		static MonitoringAgent()
		{
			// The culture's NumberFormat can be read-only, so a clone gives a writable copy that
			// can take NumberDecimalDigits without touching the culture; Tools.CastTo would return
			// null if the clone were not a NumberFormatInfo.
			nfi = Tools.CastTo<NumberFormatInfo>(CultureInfo.CurrentCulture.NumberFormat.Clone());
			eOSStringsValues = new Dictionary<DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs, string>();
			eOSStringsValuesLegacy = new Dictionary<DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy, string>();
			string strWin81 = "Windows 8.1";
			string strWinXP = "Windows XP";
			string strWin81_x64 = "Windows 8.1 x64";
			string strWin2012R2_x64 = "Windows 2012 R2 x64";
			string strWinVista = "Windows Vista";
			string strWin2000 = "Windows 2000";
			string strWin2003 = "Windows 2003";
			string strWin7 = "Windows 7";
			string strWin7_x64 = "Windows 7 x64";
			string strWin2008R2_x64 = "Windows 2008 R2 x64";
			string strWin10 = "Windows 10";
			string strWin10_x64 = "Windows 10 x64";
			string strWin2016_x64 = "Windows 2016 x64";

			// With three decimals and the "N" format, SoftVersionOld shows 7.2 as "7.200" using
			// the culture's separators.
			nfi.NumberDecimalDigits = 3;
			// Each enum value may be added only once; a duplicate key makes Add throw, which fails
			// the type initializer and makes MonitoringAgent unusable.
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN81, strWin81);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WINXP, strWinXP);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN81x64, strWin81_x64);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN2012R2x64, strWin2012R2_x64);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.VISTA, strWinVista);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN2003, strWin2003);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.SEVEN, strWin7);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.SEVENx64, strWin7_x64);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN2k8x64, strWin2008R2_x64);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN10, strWin10);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN10x64, strWin10_x64);
			eOSStringsValues.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs.WIN2016, strWin2016_x64);

			// prior to 7.2
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WIN2K, strWin2000);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WINXP, strWinXP);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WIN2k3, strWin2003);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.VISTA, strWinVista);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.SEVEN, strWin7);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.SEVENx64, strWin7_x64);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WIN2k8x64, strWin2008R2_x64);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WIN81, strWin81);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WIN81x64, strWin81_x64);
			eOSStringsValuesLegacy.Add(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy.WIN2012R2x64, strWin2012R2_x64);
		}

		#region Properties
		/// <summary>
		/// Name of the agent host
		/// </summary>
		public string hostname
		{
			get { return _hostname; }
			set { _hostname = value; }
		}

		private string _hostname = string.Empty;

		public string hostid
		{
			get { return _hostid; }
			set { _hostid = value; }
		}

		private string _hostid = string.Empty;

		public string adname
		{
			get { return _adname; }
			set { _adname = value; }
		}

		private string _adname = string.Empty;

		private string _OS = string.Empty;

		/// <summary>
		/// Read-only; it is set only as a side effect of the OS_database setter and stays empty
		/// until then.
		/// </summary>
		public string OS
		{
			get
			{
				return _OS;
			}
		}

		/// <summary>
		/// version of the agent
		/// </summary>
		public string SoftVersion
		{
			get
			{
				try
				{
					// Adding 0.5 before truncating absorbs float error, e.g. 7.21f times 1000 is
					// about 7209.9995, which becomes 7210. The last two decimal digits form the
					// third part, so 7210 gives "7.2.10", 7205 gives "7.2.5" and 7200 gives
					// "7.2.0".
					uint v = (uint)(_soft_version * 1000 + 0.5f);
					uint d = v % 100;
					uint n = v / 100;
					uint d2 = n % 10;
					uint d3 = n / 10;
					return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", d3, d2, d);
				}
				catch (Exception)
				{
					// Any exception raised while converting or formatting yields "0" instead of
					// reaching readers such as ToExportXml.
					return "0";
				}
			}
		}

		public string SoftVersionOld
		{
			// Uses the current-culture number format with three decimals, e.g. 7.2 gives "7.200".
			get { return _soft_version.ToString("N", nfi); }
		}

		public string IP
		{
			get { return _ip; }
		}

		private string _ip = string.Empty;

		public string NetMask
		{
			get { return _net_mask; }
		}

		private string _net_mask = string.Empty;

		/// <summary>
		/// Assigned configuration
		/// </summary>
		public string ConfName
		{
			get { return _conf_name; }
			set { _conf_name = value; }
		}

		private string _conf_name = string.Empty;

		public string PolicyName
		{
			get { return _policy_name; }
			set { _policy_name = value; }
		}

		private string _policy_name = string.Empty;

		/// <summary>
		/// Supplies the display names "Invalid" and "Valid" for the enum's values through the
		/// generic enum converter.
		/// </summary>
		[DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "Invalid", "Valid" }, typeof(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentMonitoringStatusVersion), typeof(DalsaVio._Utils.GenericEnumTypeConverter))]
		public DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentMonitoringStatusVersion conf_version
		{
			get { return _conf_version; }
			set { _conf_version = value; }
		}

		/// <summary>
		/// Starts as Isolate until a caller assigns a recommendation.
		/// </summary>
		eMonitoringRecommendation _agent_recommendation = eMonitoringRecommendation.Isolate;
		/// <summary>
		/// The localization keys come from sNetworkEnforcement and are listed in the order the
		/// converter pairs them with eMonitoringRecommendation values.
		/// </summary>
		[DalsaVio._Utils.EnumDisplayControl(null, typeof(eMonitoringRecommendation), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { sNetworkEnforcement.Allow, sNetworkEnforcement.Isolate, sNetworkEnforcement.NoAccess, sNetworkEnforcement.NoRecommendation }, typeof(eMonitoringRecommendation), typeof(DalsaVio._Utils.GenericEnumTypeConverter))]
		public eMonitoringRecommendation agent_recommendation
		{
			get { return _agent_recommendation; }
			set { _agent_recommendation = value; }
		}

		/// <summary>
		/// Starts as undefined; it is set directly or decoded from a stored byte by
		/// status_database.
		/// </summary>
		eMonitoringAgentState _status = eMonitoringAgentState.undefined;
		[DalsaVio._Utils.LocalizableEnumTypeConverter(new string[] { "Disconnected", "Connected", "Warning", "StandBy", "__license_exceeded__", "Unknown" }, typeof(eMonitoringAgentState), typeof(DalsaVio._Utils.GenericEnumTypeConverter))]
		public eMonitoringAgentState status
		{
			get { return _status; }
			set { _status = value; }
		}

		/// <summary>
		/// DateTime.MinValue until firstconnection_database is assigned, so FirstConnection then
		/// formats MinValue; FirstConnectionD exposes the same value unformatted.
		/// </summary>
		private DateTime _FirstConnection = DateTime.MinValue;

		internal DateTime FirstConnectionD
		{
			get { return _FirstConnection; }
		}

		public string FirstConnection
		{
			// Formatted on every read with ConsoleConfiguration.sTimeFormat.
			get { return _FirstConnection.ToString(ConsoleConfiguration.sTimeFormat); }
		}

		private DateTime _LastConnection = DateTime.MinValue;
		internal DateTime LastConnectionD
		{
			get { return _LastConnection; }
		}

		public string LastConnection
		{
			get { return _LastConnection.ToString(ConsoleConfiguration.sTimeFormat); }
		}

		private DateTime _UpdateConfDate = DateTime.MinValue;

		internal DateTime UpdateConfDateD
		{
			get { return _UpdateConfDate; }
		}

		public string UpdateConfDate
		{
			get { return _UpdateConfDate.ToString(ConsoleConfiguration.sTimeFormat); }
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
			get { return _os_database; }
			set
			{
				string strOs = string.Empty;
				DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EServicePack spv;
				// The table is chosen from soft_version at the moment of assignment. A value of 0
				// (not yet set) or 7.2 and above uses eOSStringsValues, and anything in between
				// uses the legacy table. If OS_database is set before soft_version, the current
				// table is used regardless of the agent's version.
				if (soft_version == 0 || soft_version >= 7.2f)
				{
					// Only the high nibble selects the OS, e.g. 0x32 gives key 0x30. A key absent
					// from the table makes the dictionary indexer throw KeyNotFoundException,
					// leaving _OS and _os_database unchanged.
					DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs _osv = (DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOs)getOsValue((int)value);
					strOs = eOSStringsValues[_osv];
				}
				else
				{
					DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy _osv = (DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentOsLegacy)getOsValue((int)value);
					strOs = eOSStringsValuesLegacy[_osv];
				}
				// The low nibble is the service pack, e.g. 0x32 gives 2; its enum name is appended
				// with ToString.
				spv = (DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EServicePack)getServicePackValue((int)value);
				// A service pack of zero leaves just the OS name, e.g. "Windows 7".
				if ((int)spv > 0)
				{
					_OS = string.Format("{0} {1}", strOs, spv.ToString());

				}
				else
				{
					_OS = string.Format("{0}", strOs);
				}
				// The raw byte is stored last, so it only changes once decoding has succeeded.
				_os_database = value;
			}
		}

		/// <summary>
		/// Masks the high nibble, keeping it in place rather than shifting it down; the enum keys
		/// are compared as such values.
		/// </summary>
		private int getOsValue(int valueOsDatabase)
		{
			return (valueOsDatabase & 0xF0);
		}
		/// <summary>
		/// Masks the low nibble, giving a service pack number from 0 to 15.
		/// </summary>
		private int getServicePackValue(int valueOsDatabase)
		{
			return (valueOsDatabase & 0xF);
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
			get { return _ip_database; }
			// Keeps the raw long and its text form in step; the value is narrowed to int before
			// NetworkUtils.IPIntToString converts it.
			set { _ip = DalsaVio._Utils.NetworkUtils.IPIntToString((int)value); _ip_database = value; }
		}

		public long mask_database
		{
			get { return _mask_database; }
			// Same pairing as ip_database: NetMask is refreshed each time the raw mask is
			// assigned.
			set { _net_mask = DalsaVio._Utils.NetworkUtils.IPIntToString((int)value); _mask_database = value; }
		}
		/// <summary>
		/// status inserted into the database
		/// (automatically converted into eMonitoringAgentState)
		/// </summary>
		public byte status_database
		{
			set
			{
				// Write-only. Codes 0, 1, 2, 4 and 8 map to states, and any other byte, including
				// a combination such as 3, becomes undefined.
				switch (value)
				{
					case 0:
						_status = eMonitoringAgentState.disconnected;
						break;
					case 1:
						_status = eMonitoringAgentState.connected;
						break;
					case 2:
						_status = eMonitoringAgentState.warning;
						break;
					case 4:
						_status = eMonitoringAgentState.standby;
						break;
					case 8:
						_status = eMonitoringAgentState.licenseExceeded;
						break;
					default:
						_status = eMonitoringAgentState.undefined;
						break;
				}
			}
		}
		/// <summary>
		/// First connection inserted into the database
		/// </summary>
		public DateTime firstconnection_database
		{
			// The incoming value passes through DateUtils.DateTimeUtcToLocal before being stored
			// and later formatted by FirstConnection.
			set { _FirstConnection = DalsaVio._Utils.DateUtils.DateTimeUtcToLocal(value); }
		}
		/// <summary>
		/// Last connection inserted into the database (automatically updated by
		/// server)
		/// </summary>
		public DateTime lastconnection_database
		{
			// Converted the same way as firstconnection_database; LastConnection and
			// LastConnectionD read the stored result.
			set { _LastConnection = DalsaVio._Utils.DateUtils.DateTimeUtcToLocal(value); }
		}
		/// <summary>
		/// Last configuration update inserted into the database
		/// </summary>
		public DateTime updateconf_database
		{
			// Converted the same way; it feeds UpdateConfDate and UpdateConfDateD.
			set { _UpdateConfDate = DalsaVio._Utils.DateUtils.DateTimeUtcToLocal(value); }
		}

		#endregion

		#region AdditionalInformation class

		/// <summary>
		/// Localization keys for the agent_recommendation converter; they are constants because
		/// attribute arguments must be compile-time values.
		/// </summary>
		private struct sNetworkEnforcement
		{
			public const string Allow = "__enum_networkenforcement_allow__";
			public const string Isolate = "__enum_networkenforcement_isolate__";
			public const string NoAccess = "__enum_networkenforcement_noaccess__";
			public const string NoRecommendation = "__enum_networkenforcement_norecommendation__";
		}

		#endregion

		#region XML export related methods
		/// <summary>
		/// Opens and closes one agent element in the caller's writer. The attributes come from the
		/// decoded display properties, so the *_database setters must have run first for them to be
		/// non-empty.
		/// </summary>
		public void ToExportXml(XmlTextWriter w)
		{
			w.WriteStartElement("agent");
			w.WriteAttributeString("hostname", this.hostname);
			w.WriteAttributeString("ad_name", this.adname);
			w.WriteAttributeString("ip", this.IP);
			w.WriteAttributeString("hostid", this.hostid);
			w.WriteAttributeString("os", this.OS);
			w.WriteAttributeString("version", this.SoftVersion);
			// conf_state is "1" only when conf_version is KO, and "0" for every other value.
			w.WriteAttributeString("conf_state", this.conf_version == DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EAgentMonitoringStatusVersion.KO ? "1" : "0");
			w.WriteAttributeString("policy", this.PolicyName);
			w.WriteAttributeString("configuration", this.ConfName);
			// The recommendation is written as its integer value, while agent_status is written as
			// the enum member name.
			w.WriteAttributeString("recommendation", ((int)this.agent_recommendation).ToString());
			w.WriteAttributeString("agent_status", this.status.ToString());
			// Dates that were never set export as DateTime.MinValue formatted with sTimeFormat.
			w.WriteAttributeString("first_cnx", this.FirstConnection);
			w.WriteAttributeString("last_cnx", this.LastConnection);
			w.WriteAttributeString("conf_updt", this.UpdateConfDate);
			w.WriteEndElement();
		}

		#endregion

	}
	#endregion // end of MonitoringAgent class

	#region ServerDBInfo class

	/// <summary>
	/// Structure containing information obtained by communicating
	/// with the database
	/// </summary>
	internal class ServerDBInfo
	{
		/// <summary>
		/// Plain holder with no validation; all fields start at zero or an empty host name.
		/// </summary>
		public ServerDBInfo()
		{
		}

		public long Identifier
		{
			get { return _Identifier; }
			set { _Identifier = value; }
		}

		private long _Identifier;

		public long IP
		{
			get { return _ip; }
			set { _ip = value; }
		}

		public string IPString
		{
			// Recomputed from _ip on every read, after narrowing the long to int.
			get { return DalsaVio._Utils.NetworkUtils.IPIntToString((int)_ip); }
		}

		public string hostname
		{
			get { return _Hostname; }
			set { _Hostname = value; }
		}

		private string _Hostname = string.Empty;

		long _ip;

	}
	#endregion // end of ServerDBInfo class
}
