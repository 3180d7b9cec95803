using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// A port or a port range ("80", "1000-2000"); iPort2 is -1 for a single port. Also holds an
	/// ethernet type or an IP protocol number (OverEthernet, OverIp).
	/// </summary>
	public sealed class Port : XmlGenerable
	{
		/// <summary>
		/// These are standard values: 0x800 is the IPv4 ethernet type, and 1, 6 and 17 are the
		/// ICMP, TCP and UDP protocol numbers.
		/// </summary>
		public const int ETH_TYPE_IP = 0x800;
		public const int IP_ICMP = 1;
		public const int IP_TCP = 6;
		public const int IP_UDP = 17;

		private string _sName = string.Empty;
		private string _sDescription = string.Empty;
		private string _Name = string.Empty;
		private string _Port1 = string.Empty;
		private string _Port2 = string.Empty;
		private string _PortsRange = string.Empty;
		private int _iPort1 = -1;
		private int _iPort2 = -1;
		private eValidPort _IsValid = eValidPort.Valid;

		public Port()
		{
			// Parsing "" gives iPort1 -1, IsValid InvalidPort1 and Name "-1".
			ConvertFrom(this, "");
		}

		public Port(string sport)
		{
			ConvertFrom(this, sport);
		}

		public Port(Port port)
		{
			// A null source copies nothing. The fields keep their initial values: IsValid Valid
			// and an empty Name, unlike Port(), which parses "".
			if (port == null)
				return;
			_sName = port._sName;
			_sDescription = port._sDescription;
			_Name = port._Name;
			_Port1 = port._Port1;
			_Port2 = port._Port2;
			_PortsRange = port._PortsRange;
			_iPort1 = port._iPort1;
			_iPort2 = port._iPort2;
			_IsValid = port._IsValid;
		}

		/// <summary>
		/// Equal ends give a single port (iPort2 -1); port2 -1 means no upper bound.
		/// </summary>
		public Port(int port1, int port2)
		{
			_iPort1 = port1;
			_iPort2 = (port1 == port2) ? -1 : port2;
			_Port1 = port1.ToString(CultureInfo.InvariantCulture);
			// The text keeps port2 even for equal ends: (80, 80) gives Port2 "80", iPort2 -1 and
			// Name "80".
			_Port2 = port2.ToString(CultureInfo.InvariantCulture);
			_IsValid = eValidPort.Valid;
			if (!IsValidPort(port1))
				_IsValid = eValidPort.InvalidPort1;
			// When both ends are bad, InvalidPort2 overwrites InvalidPort1.
			if (!IsValidPort(port2) && port2 != -1)
				_IsValid = eValidPort.InvalidPort2;
			// The range check only runs when both ends are valid: (2000, 1000) gives InvalidRange.
			if (_IsValid == eValidPort.Valid && _iPort1 > _iPort2 && _iPort2 != -1)
				_IsValid = eValidPort.InvalidRange;
			BuildName();
		}

		/// <summary>
		/// Parses "p1" or "p1-p2" into port; a null text leaves it unchanged.
		/// </summary>
		public static void ConvertFrom(Port port, string sport)
		{
			if (sport == null)
				return;
			port._IsValid = eValidPort.Valid;
			// Splitting on '-' rules out negative numbers: "-5" gives an invalid Port1 and iPort2
			// 5. With more than one '-', only the first part is read, so "1-2-3" reads as port 1.
			string[] ports = sport.Split('-');
			port._Port1 = ports[0].Trim();
			port._iPort1 = GetValidPort(port._Port1);
			if (!IsValidPort(port._iPort1))
				port._IsValid = eValidPort.InvalidPort1;
			// A missing upper bound is stored as the text "-1", which GetValidPort turns into -1.
			port._Port2 = (ports.Length == 2) ? ports[1].Trim() : "-1";
			port._iPort2 = GetValidPort(port._Port2);
			// "80-80" collapses to the single port 80.
			if (port._iPort1 == port._iPort2)
				port._iPort2 = -1;
			if (port._iPort2 != -1 && !IsValidPort(port._iPort2))
				port._IsValid = eValidPort.InvalidPort2;
			if (port._IsValid == eValidPort.Valid && port._iPort1 > port._iPort2 && port._iPort2 != -1)
				port._IsValid = eValidPort.InvalidRange;
			port.BuildName();
		}

		public static int GetValidPort(string port)
		{
			int ret;
			// Non-numeric or overflowing text gives -1, which IsValidPort then rejects.
			if (string.IsNullOrEmpty(port) || !int.TryParse(port, NumberStyles.Integer, CultureInfo.InvariantCulture, out ret))
				return -1;
			return ret;
		}

		public static bool IsValidPort(int port)
		{
			return port >= 0 && port <= 65535;
		}

		private void BuildName()
		{
			// Name is rebuilt from the numbers, so " 080 - 90" becomes "80-90" and an invalid port
			// shows as "-1".
			_Name = _iPort1.ToString(CultureInfo.InvariantCulture) + (_iPort2 > -1 ? "-" + _iPort2.ToString(CultureInfo.InvariantCulture) : string.Empty);
			_PortsRange = _Name;
		}

		/// <summary>
		/// "HTTP [80]" with a name, else the port text.
		/// </summary>
		public override string ToString()
		{
			if (string.IsNullOrEmpty(_sName))
				return _Name;
			return string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", _sName, _Name);
		}

		/// <summary>
		/// '[' is replaced by a space, as ToString wraps the port in "[...]".
		/// </summary>
		public string sName
		{
			get { return _sName; }
			// sDescription, unlike sName, keeps null and is not trimmed.
			set { _sName = (value == null) ? string.Empty : value.Trim().Replace("[", " "); }
		}

		public string sDescription
		{
			get { return _sDescription; }
			set { _sDescription = (value == null) ? null : value.Replace("[", " "); }
		}

		/// <summary>
		/// Setting the name parses it again.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get { return _Name; }
			set { ConvertFrom(this, value); }
		}

		[Browsable(false)]
		public string Port1
		{
			get { return _Port1; }
		}

		[Browsable(false)]
		public string Port2
		{
			get { return _Port2; }
		}

		[Browsable(false)]
		public string PortsRange
		{
			get { return _PortsRange; }
		}

		[Browsable(false)]
		public int iPort1
		{
			get { return _iPort1; }
			// The setters rebuild Name and PortsRange but leave IsValid as it was.
			set { _iPort1 = value; _Port1 = value.ToString(CultureInfo.InvariantCulture); BuildName(); }
		}

		[Browsable(false)]
		public int iPort2
		{
			get { return _iPort2; }
			set { _iPort2 = value; _Port2 = value.ToString(CultureInfo.InvariantCulture); BuildName(); }
		}

		[Browsable(false)]
		public eValidPort IsValid
		{
			get { return _IsValid; }
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The ports are written only through Name, and the Name setter parses that text back.
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "sName", sName, w);
			XmlUtils.WriteAttribute(this, "sDescription", sDescription, w);
		}
	}
}
