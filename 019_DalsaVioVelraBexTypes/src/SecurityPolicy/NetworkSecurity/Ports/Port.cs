/*
 * Represents a port or port range such as "80" or "80-90" and keeps it in three forms: the typed
 * text, the parsed integers with -1 meaning absent, and a canonical Name rebuilt from the
 * integers. ConvertFrom parses text and sets a validity flag. The constructors and the Name setter
 * all end up there or in the IPort setters, which rebuild Name and PortsRange on each change.
 * SName and SDescription carry a label and a comment, and only Name, SName and SDescription are
 * written to XML.
 */
namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports {
	using System;
	using DalsaVio._Utils;
	using System.ComponentModel;
	using System.Xml;
	using System.Globalization;

	/// <summary>
	/// Port : Represents a IP port
	/// </summary>
	public sealed class Port : XmlGenerable {

        #region Variables

		private string _sName = string.Empty;
		private string _sDescription = string.Empty;

		private string _Name = string.Empty;
		private string _Port1 = string.Empty;
		private string _Port2 = string.Empty;
		private string _PortsRange = string.Empty;
		private int _iPort1 = -1;
		private int _iPort2 = -1;
		private EPortValidity _portValidity = EPortValidity.Valid;
        #endregion

		public Port(string sport) {
			ConvertFrom(this,sport);
		}

		#region Public Static

		/// <summary>
		/// Convert a port from string to Port ojbect
		/// </summary>
		/// <param name="port">Port to fill</param>
		/// <param name="sport">string port representation</param>
        /// ArgumentNull Exception
		public static void ConvertFrom(Port port, string sport) {
			// A null string returns before the null check on port, so ConvertFrom(null, null) does
			// nothing and throws nothing.
			if (sport == null) return;
			if (port == null) throw(new ArgumentNullException("port"));

			port._portValidity = EPortValidity.Valid;

			// Text with more than one dash, for example "80-90-100", is not length 2, so only the
			// first part is used and the result is the single port 80.
			string[] ports = sport.Split('-');

		    port._Port1 = ports[0];
			port._iPort1 = GetValidPort(port._Port1);
			if (!IsValidPort(port._iPort1)) port._portValidity = EPortValidity.InvalidPort1;
            
			port._Port2 = "-1";
            port._iPort2 = -1;
			if (ports.Length == 2) {
				port._Port2 = ports[1];
			}

			// A second part that is not a number also gives -1, so "80-abc" is treated as the
			// single valid port 80.
			port._iPort2 = GetValidPort(port.Port2);

		    // A range with equal ends is reduced to a single port: "80-80" gives _iPort2 -1 and
		    // _Port2 "-1".
		    if (port._iPort1 == port._iPort2) {
				port._iPort2 = -1;
				port._Port2 = port._iPort2.ToString(CultureInfo.InvariantCulture);
			}

			if (port._iPort2 != -1 && !IsValidPort(port._iPort2)) port._portValidity = EPortValidity.InvalidPort2;

            // Reversed ends such as "90-80" are flagged InvalidRange only if both ports were
            // valid.
            if (port.PortValidity == EPortValidity.Valid && port._iPort1 > port._iPort2 && port._iPort2 != -1)
                port._portValidity = EPortValidity.InvalidRange;

            if (port.PortValidity == EPortValidity.Valid) port._PortsRange = sport;

			// The canonical text comes from the integers, and int.Parse accepts surrounding
			// spaces, so " 80 - 90 " yields Name "80-90". PortsRange always ends up equal to it.
			// Empty text gives -1, which is flagged InvalidPort1, and Name "-1".
			port._Name = port._iPort1.ToString(CultureInfo.InvariantCulture) + (port._iPort2 > -1 ? "-" + port._iPort2.ToString(CultureInfo.InvariantCulture) : string.Empty);
			port._PortsRange = port._Name;
		}

		public Port(Port port) {
			// A null source leaves every field at its default: empty strings, both ports -1 and
			// Valid.
			if (port == null) return;

			_sName = port.SName;
			_sDescription = port.SDescription;
			// The setters rebuild _Name while the second port is still being set, but the copied
			// _Name and range below overwrite those results.
			IPort1 = port._iPort1;
			IPort2 = port._iPort2;
			_portValidity = port._portValidity;
			_Name = port._Name;
			_Port1 = port._Port1;
			_Port2 = port._Port2;
			_PortsRange = port._PortsRange;
		}

		public Port(int port1, int port2) {
			IPort1 = port1;
			_Port1 = port1.ToString(CultureInfo.InvariantCulture);
			// Equal ends drop the second port from the integers and Name, yet _Port2 still holds
			// its text: Port(80, 80) has Name "80" and Port2 "80".
			IPort2 = (port1 == port2) ? -1 : port2;
			_Port2 = port2.ToString(CultureInfo.InvariantCulture);

			_portValidity = EPortValidity.Valid;
			if (!IsValidPort(port1)) _portValidity = EPortValidity.InvalidPort1;
			// -1 is accepted as the second argument to mean "no range end".
			if (!IsValidPort(port2) && port2 != -1) _portValidity = EPortValidity.InvalidPort2;

			if (_portValidity == EPortValidity.Valid && IPort1 > IPort2 && IPort2 != -1)
				_portValidity = EPortValidity.InvalidRange;

			if (_portValidity == EPortValidity.Valid) _PortsRange = _Name;
		}
        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static int GetValidPort(string port) {
			try {
                // Null, empty, non-numeric and out-of-int-range text all become -1, so callers
                // only need to test the result with IsValidPort.
                if (string.IsNullOrEmpty(port)) return -1;
                return int.Parse(port, CultureInfo.InvariantCulture);
			}
			catch (Exception ) {
				return -1;
			}
		}

		public static bool IsValidPort(int port) {
			// check port
			if ((port < 0) || (port > 65535)) return false;
    
			return true;
		}

		#endregion

		#region Port

        public string SName {
			get { return _sName; }
			// Null is ignored and the old value kept. Otherwise the value is trimmed and each '['
			// becomes a space, since ToString puts the range in square brackets.
			set { 
				if(value != null) 
				{
					_sName = value.Trim();
					if(_sName != null)
						_sName = _sName.Replace("[" , " ");
				}
			}
		}

        public string SDescription {
			get { return _sDescription; }
			// Unlike SName, null is stored and the text is not trimmed; only '[' is replaced.
			set { _sDescription = value; 
				  if(_sDescription != null)
					_sDescription = _sDescription.Replace("[" , " ");
			}
		}

        public override string ToString() {
			// Without a label the result is just the range, for example "80-90"; with label "web"
			// it is "web [80-90]".
			if (_sName == null || _sName.Length <= 0) return _Name;
			return string.Format(CultureInfo.InvariantCulture, "{0} [{1}]", _sName, _Name);
		}

		[Browsable(false)]
        [LocalizableName("port")]
        public string Name
        {
			get { return _Name; }
			set
			{ 
				_Name = value;
				// Reparsing replaces the assigned text with its canonical form. A null value skips
				// parsing, leaving Name null while the ports stay unchanged.
				ConvertFrom(this, _Name);
			}
		}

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
        public int IPort1
        {
			get { return _iPort1; }
			set 
			{
                _iPort1 = value;
                _Port1 = value.ToString(CultureInfo.InvariantCulture);
				_Name = _iPort1.ToString(CultureInfo.InvariantCulture) + (_iPort2 > -1 ? "-" + _iPort2.ToString(CultureInfo.InvariantCulture) : string.Empty);
				_PortsRange = _Name;
			}
		}

		[Browsable(false)]
        public int IPort2
        {
			get { return _iPort2; }
			set 
			{
                _iPort2 = value;
                _Port2 = value.ToString(CultureInfo.InvariantCulture);
				_Name = _iPort1.ToString(CultureInfo.InvariantCulture) + (_iPort2 > -1 ? "-" + _iPort2.ToString(CultureInfo.InvariantCulture) : string.Empty);
				_PortsRange = _Name;
			}
		}

		[Browsable(false)]
        public EPortValidity PortValidity {
			get { return _portValidity; }
		}
		#endregion

        #region XML
		/// <summary>
		/// Constructeur par défaut nécéssaire pour le serialiation XML
		/// </summary>
		public Port() {
			// Parsing empty text leaves a fresh instance as port -1 with validity InvalidPort1
			// until Name is assigned.
			ConvertFrom(this, "");
		}

        public override void ToXmlCallBack(object sender, XmlTextWriter w) {
			// The integer and validity fields are not written; they are all derived again from the
			// Name text.
			XmlUtils.WriteAttribute(this, "Name", this.Name, w);
			XmlUtils.WriteAttribute(this, "SName", this.SName, w);
			XmlUtils.WriteAttribute(this, "SDescription", this.SDescription, w);
		}

        #endregion
    }
}
