/*
 * Holds the target of a remote syslog server (address, port, transport, facility and severity),
 * plus an alert state and a reporting language that are hidden from the property grid. ToConfXml
 * writes the legacy conf and server element pair for the syslog agent. ToXmlCallBack writes the
 * connection settings as attributes for the preference file. Facility and severity are kept as
 * enums, displayed through numbered label lists, and written in the legacy form as their integer
 * codes.
 */
using System;
using DalsaVio._Utils;
using DalsaVio._Controls;
using System.Xml;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ServerSyslogConfiguration : DalsavioObject
	{
		/// <summary>
		/// Alerts start Off; neither XML writer in this class reads this value.
		/// </summary>
		private eOnOff _SysLogAlertsState = eOnOff.Off;
		/// <summary>
		/// SyslogAlertsState
		/// </summary>
		[Browsable(false)]
		public eOnOff SysLogAlertsState
		{
			get { return _SysLogAlertsState; }
			set { _SysLogAlertsState = value; }
		}
		private eLocal _LocalReporting = eLocal.en;
		/// <summary>
		/// LocalReporting
		/// </summary>
		[Browsable(false)]
		public eLocal LocalReporting
		{
			get { return _LocalReporting; }
			set { _LocalReporting = value; }
		}

        /// <summary>
		/// Generic constructor
		/// </summary>
		public ServerSyslogConfiguration()
		{
			// Replaces the en default from the field initialiser with
			// jalviLiaization.DefaultLocalization.
			_LocalReporting = jalviLiaization.DefaultLocalization;
		}
        /// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="conf"></param>
		public ServerSyslogConfiguration(ServerSyslogConfiguration conf)
		{
			// Copies all seven fields, including the hidden alert state and language.
			_Address = conf._Address;
			_Port = conf._Port;
			_Protocol = conf._Protocol;
			_SysLogAlertsState = conf._SysLogAlertsState;
			_Severity = conf._Severity;
			_Facility = conf._Facility;
			_LocalReporting = conf._LocalReporting;
		}
		/// <summary>
		/// IP/Hostname address of the remote Log server
		/// </summary>
		private string _Address = String.Empty;
		[Rank(0)]
		[LocalizableName("Address / Hostname")]
		public string Address
		{
			get
			{
				return _Address;
			}
			set
			{
                _Address = value;
			}
		}

		/// <summary>
		/// Port on which the Log server is listening
		/// </summary>
		private Port _Port = new Port(514,514);
		/// <summary>
		/// Default port is new Port(514, 514); only iPort1 reaches the legacy file.
		/// </summary>
		[Rank(1)]
		[LocalizableName("Port")]
		[TypeConverter(typeof(PortTypeConverter))]
		public Port Port
		{
			get
			{
				return _Port;
			}
			set
			{
				_Port = value;
			}
		}
		/// <summary>
		/// TCP or UDP
		/// </summary>
		private eTCP_UDPProtocolType _Protocol = eTCP_UDPProtocolType.UDP;
		[Rank(2)]
		[LocalizableDescriptionAttribute("Protocol")]
        [EnumDisplayControl(null, typeof(eTCP_UDPProtocolType))]
        [LocalizableName("Protocol")]
		public eTCP_UDPProtocolType Protocol
		{
			get { return _Protocol; } 
			set { _Protocol = value; }
		}
		/// <summary>
		/// No initialiser, so Facility holds the enum value whose integer is 0 until it is set.
		/// </summary>
		private eSyslogFacility _Facility;
		/// <summary>
		/// The labels and the enum type go to GenericEnumTypeConverter, which displays facility
		/// codes 0 to 23.
		/// </summary>
		[LocalizableDescriptionAttribute("...")]
		[LocalizableEnumTypeConverterAttribute(new string[] 
				 {"  0 ~ kernel messages", 
				  "  1 ~ user-level messages", 
				  "  2 ~ mail system", 
				  "  3 ~ system daemons", 
				  "  4 ~ security/authorization messages", 
				  "  5 ~ messages generated internally by syslogd", 
				  "  6 ~ line printer subsystem", 
				  "  7 ~ network news subsystem", 
				  "  8 ~ UUCP subsystem", 
				  "  9 ~ clock daemon", 
				  "10 ~ security/authorization messages", 
				  "11 ~ FTP daemon", 
				  "12 ~ NTP subsystem", 
				  "13 ~ log audit", 
				  "14 ~ log alert", 
				  "15 ~ clock daemon", 
				  "16 ~ local use 0", 
				  "17 ~ local use 1", 
				  "18 ~ local use 2", 
				  "19 ~ local use 3", 
				  "20 ~ local use 4", 
				  "21 ~ local use 5", 
				  "22 ~ local use 6", 
				  "23 ~ local use 7", },
		   typeof(eSyslogFacility), typeof(GenericEnumTypeConverter))]
		[Rank(3)]
		[LocalizableName("Facility")]
        [EnumDisplayControl(null, typeof(eSyslogFacility))]
		public eSyslogFacility Facility
		{
			get { return _Facility; }
			set { _Facility = value; }
		}
		/// <summary>
		/// Like facility, severity starts at the enum value whose integer is 0.
		/// </summary>
		private eSyslogSeverity _Severity;
        [EnumDisplayControl(null, typeof(eSyslogSeverity))]
		[LocalizableEnumTypeConverterAttribute(new string[] 
				{  "  0 ~ Emergency", 
                  "  1 ~ Alert",
				  "  2 ~ Critical", 
				  "  3 ~ Error",
				  "  4 ~ Warning", 
				  "  5 ~ Notice", 
				  "  6 ~ Informational", 
				  "  7 ~ Debug" },
		   typeof(eSyslogSeverity), typeof(GenericEnumTypeConverter))]
		[LocalizableName("Severity")]
        [LocalizableDescriptionAttribute("...")]
		[Rank(4)]
		public eSyslogSeverity Severity
		{
			get { return _Severity; }
			set { _Severity = value; }
		}
		/// <summary>
		/// producing legacy file
		/// </summary>
		/// <param name="w"></param>
		public void ToConfXml(XmlTextWriter w)
		{
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "syslog");
			{
				w.WriteStartElement("server");
				// Status is always written as "1", whatever SysLogAlertsState holds.
				w.WriteAttributeString("status", "1");
				w.WriteAttributeString("ip", Address);
				// Only the first port value is written.
				w.WriteAttributeString("port", Port.iPort1.ToString());
				// The enum name is lowercased, so UDP becomes "udp"; the attribute name is spelled
				// "protocole" as the legacy reader expects.
				w.WriteAttributeString("protocole", Protocol.ToString().ToLower());
				// Writes the integer code rather than the name, so a severity with value 4 is
				// written as "4".
				w.WriteAttributeString("severity", ((int)Severity).ToString());
                w.WriteAttributeString("facility", ((int)Facility).ToString());
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

        /// <summary>
        /// Make those attributes part of a new xml
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="w"></param>
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Address", Address, w);
            XmlUtils.WriteAttribute(this, "Port", Port, w);
            XmlUtils.WriteAttribute(this, "Protocol", Protocol, w);
            XmlUtils.WriteAttribute(this, "Severity", Severity, w);
            XmlUtils.WriteAttribute(this, "Facility", Facility, w);
        }
	}
}
