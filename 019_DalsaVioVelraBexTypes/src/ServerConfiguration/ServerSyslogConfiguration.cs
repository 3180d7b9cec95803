/*
 * Holds the server's syslog output settings: destination host, port, transport protocol, facility
 * and severity. It also keeps an alerts switch and a reporting locale, both hidden from the
 * property grid. The defaults are UDP on port 514 with alerts off, and the default constructor
 * replaces the English locale from the field initializer with the common default localization.
 * ToXmlCallBack writes the status flag, the destination, and the facility and severity codes as
 * attributes. The copy constructor takes its values field by field from another instance.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using _Localization = DalsaVio._Localization;
using _Utils = DalsaVio._Utils;
using CommonConfiguration = DalsaVio.VelraBex.Types.CommonConfiguration;
namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	using _Controls = DalsaVio._Controls;
	/// <summary>
	/// Server Syslog Configuration
	/// </summary>
	public sealed class ServerSyslogConfiguration : SKObject
	{
		/// <summary>
		/// Assigned only here and exposed without a setter, so Status is 1 on every instance,
		/// including copies made by the copy constructor. It is written to XML as the string "1".
		/// </summary>
		private int									_Status = 1;
		
		/// <summary>
		/// find out if we send syslog messages
		/// </summary>
		[Browsable(false)]
		public int Status
		{
			get { return _Status; }
		}
		/// <summary>
		/// Off until changed. Browsable(false) keeps it out of the property grid, so it is changed
		/// through code rather than by the user in that grid.
		/// </summary>
		private CommonConfiguration.Enums.EOnOff	_syslogAlertsState = CommonConfiguration.Enums.EOnOff.Off;
		/// <summary>
		/// State determines if we also send alerts via syslog
		/// </summary>
		[Browsable(false)]
		public CommonConfiguration.Enums.EOnOff	SyslogAlertsState
		{
			get { return _syslogAlertsState; }
			set { _syslogAlertsState = value; }
		}

		private CommonConfiguration.Enums.ELocale	_localeReporting = CommonConfiguration.Enums.ELocale.EN;
		/// <summary>
		/// On/Off Syslog : locale used to send logs and reportings
		/// </summary>
		[Browsable(false)]
		public CommonConfiguration.Enums.ELocale	LocalReporting
		{
			get { return _localeReporting; }
			set { _localeReporting = value; }
		}
		
		private string								_address = String.Empty;
		/// <summary>
		/// Syslog host
		/// </summary>
		[_Utils.LocalizableName("Address / Hostname"), _Utils.Rank(0)]
		public string					Address
		{
			get{ return _address;}
			set{ _address = value;}
		}

		/// <summary>
		/// 514 is the standard syslog port, and it is paired with UDP below as the default
		/// transport.
		/// </summary>
		private CommonConfiguration.Network.Port						_port = new CommonConfiguration.Network.Port(514);
		/// <summary>
		/// Syslog port
		/// </summary>
		[TypeConverter(typeof(CommonConfiguration.Network.PortTypeConverter))]
		[_Utils.LocalizableName("Port"), _Utils.Rank(1)]
		public CommonConfiguration.Network.Port			Port
		{
			get{ return _port;}
			set{ _port = value;}
		}
		
		private CommonConfiguration.Network.ETransportProtocolType		_protocol = CommonConfiguration.Network.ETransportProtocolType.Udp;
		/// <summary>
		/// Protocol type used
		/// </summary>
		[_Utils.LocalizableName("Protocol"),_Utils.LocalizableDescription("Protocol")]
		[_Utils.EnumDisplayControl(null, typeof(CommonConfiguration.Network.ETransportProtocolType), typeof(_Controls.EnumDisplayControl), true, false, false, false)]
		[_Utils.Rank(2)]
		public CommonConfiguration.Network.ETransportProtocolType			Protocol
		{
			get { return _protocol; }
			set { _protocol = value; }

		}

		/// <summary>
		/// No initializer, so a new instance starts with the enum's numeric value 0. The converter
		/// attribute supplies one display label per facility for the grid.
		/// </summary>
		private ESyslogFacility						_facility;
		/// <summary>
		/// Syslog message Facility
		/// </summary>
		[_Utils.LocalizableName("Facility"),_Utils.LocalizableDescription("...")]
		[_Utils.EnumDisplayControl(null, typeof(ESyslogFacility), typeof(_Controls.EnumDisplayControl), true, false,false,false)]
		[_Utils.LocalizableEnumTypeConverter(new string[] {
			"  0 ~ kernel messages", "  1 ~ user-level messages", "  2 ~ mail system", "  3 ~ system daemons",
			"  4 ~ security/authorization messages", "  5 ~ messages generated internally by syslogd", "  6 ~ line printer subsystem",
			"  7 ~ network news subsystem", "  8 ~ UUCP subsystem", "  9 ~ clock daemon", "10 ~ security/authorization messages",
			"11 ~ FTP daemon", "12 ~ NTP subsystem", "13 ~ log audit", "14 ~ log alert", "15 ~ clock daemon", "16 ~ local use 0", "17 ~ local use 1",
			"18 ~ local use 2", "19 ~ local use 3", "20 ~ local use 4", "21 ~ local use 5", "22 ~ local use 6", "23 ~ local use 7"},
			typeof(ESyslogFacility), typeof(_Utils.GenericEnumTypeConverter))]
		[_Utils.Rank(3)]
		public ESyslogFacility	Facility
		{
			get{ return _facility;}
			set{ _facility = value;}
		}

		/// <summary>
		/// Likewise starts at numeric value 0 until set. The converter attribute lists the display
		/// labels for the grid.
		/// </summary>
		private ESyslogSeverity						_severity;
		/// <summary>
		/// Syslog message severity
		/// </summary>
		[_Utils.LocalizableName("Severity"),_Utils.LocalizableDescription("...")]
		[_Utils.EnumDisplayControl(null, typeof(ESyslogSeverity), typeof(_Controls.EnumDisplayControl), true, false,false,false)]
		[_Utils.LocalizableEnumTypeConverter(new string[] {"  0 ~ Emergency" , "  1 ~ Alert", "  2 ~ Critical", "  3 ~ Error", "  4 ~ Warning",
			"  5 ~ Notice", "  6 ~ Informational", "  7 ~ Debug" },
			typeof(ESyslogSeverity), typeof(_Utils.GenericEnumTypeConverter))]
		[_Utils.Rank(4)]
		public ESyslogSeverity	Severity
		{
			get{ return _severity;}
			set{ _severity = value;}
		}
		
		/// <summary>
		/// ServerSyslogConfiguration default constructor. Setup default values.
		/// </summary>
		public ServerSyslogConfiguration()
		{
			// This runs after the field initializers, so the EN value set on _localeReporting is
			// always overwritten here for default-constructed instances.
			_localeReporting = CommonConfiguration.JalviLiaization.DefaultLocalization;
		}
		
		/// <summary>
		/// ServerSyslogConfiguration specialized copy constructor
		/// </summary>
		/// <param name="conf">Instance to copy from</param>
		/// <exception cref="ArgumentNullException"><paramref name="conf"/> is null</exception>
		public ServerSyslogConfiguration(ServerSyslogConfiguration conf)
		{
			if (conf == null)
				throw new ArgumentNullException("conf");
			
			// The source's private fields are read directly, so no property logic runs. _Status is
			// not copied and keeps its initializer value of 1.
			_address = conf._address;
			_port = conf._port;
			_protocol = conf._protocol;
			_syslogAlertsState = conf._syslogAlertsState;
			_severity = conf._severity;
			_facility = conf._facility;
			_localeReporting = conf._localeReporting;
		}

		/// <inheritdoc/>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			_Utils.XmlUtils.WriteAttribute(this, "Status", Status.ToString(CultureInfo.InvariantCulture), w);
			_Utils.XmlUtils.WriteAttribute(this, "Address", Address, w);
			_Utils.XmlUtils.WriteAttribute(this, "Port", Port, w);
			_Utils.XmlUtils.WriteAttribute(this, "Protocol", Protocol, w);
			// Severity and Facility are written as their numeric enum values in invariant culture,
			// not as enum names, so a reader must map the integers back.
			_Utils.XmlUtils.WriteAttribute(this, "Severity", ((int)(Severity)).ToString(CultureInfo.InvariantCulture), w);
			_Utils.XmlUtils.WriteAttribute(this, "Facility", ((int)(Facility)).ToString(CultureInfo.InvariantCulture), w);
		}
	}
}
