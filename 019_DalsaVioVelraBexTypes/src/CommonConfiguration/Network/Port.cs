/*
 * Holds a network port number in the range 0 to 65535, with an optional service name and
 * description, and turns it into text and XML. The Value setter is the one range check: every
 * constructor that sets a number goes through it, so an instance never holds an out-of-range port.
 * GetValidPort turns text into a number, or into -1, which the setter then rejects.
 * PortTypeConverter builds ports from strings through GetValidPort and writes back only the
 * number.
 */
using System;
using System.Globalization;
using System.Xml;
using DalsaVio._Types;
using DalsaVio._Utils;
using _ = DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.CommonConfiguration.Network
{
    /// <summary>
    /// A Port. 
    /// </summary>
    public sealed class Port : XmlGenerable
    {
        /// <summary>
        /// Defaults to 0 and is assigned only in the Value setter.
        /// </summary>
        private int _value;

        private string _serviceDescription = String.Empty;
        private string _serviceName = String.Empty;

        public string ServiceDescription {
            get {
                return _serviceDescription;
            }
            // Null is stored as is; otherwise each "[" becomes a space, so "web [main]" is stored
            // as "web  main]".
            set {
                _serviceDescription = value;
                if (_serviceDescription != null)
		            _serviceDescription = _serviceDescription.Replace("[", " ");
            } 
        }
        [LocalizableName("name")]
        public string ServiceName {
            get { return _serviceName; }
            // Rejects null, trims, then turns each "[" into a space, so " http[s] " becomes "http
            // s]" and the only "[" in ToString is the one before the port.
            set {
                if (value == null)
                    throw new ArgumentNullException("value");
                _serviceName = value.Trim();
                if (_serviceName != null)
                    _serviceName = _serviceName.Replace("[", " ");
            }
        }
        [LocalizableName("Port")]
        public int Value {
            get { return _value; }
            set {
                // Out-of-range values throw rather than clamp, including the -1 that GetValidPort
                // returns for bad text.
                if (!IsValidPort(value)) {
                    throw new ArgumentException("Value");
                }
                _value = value;                    
            }
        } 

        public Port()
        {
        }

        public Port(Port port)
        {
            if (port == null)
                throw new ArgumentNullException("port");

            // The names come straight from the source's fields, which its setters have already
            // trimmed and stripped of "["; the number passes through the range check again.
            _serviceName = port.ServiceName;
            _serviceDescription = port.ServiceDescription;
            Value = port.Value;
        }
        
        public Port(String sport)
        {
            // Text that is not a port, e.g. "http" or "70000", becomes -1 and makes the Value
            // setter throw ArgumentException.
            ConvertFrom(sport);
        }
        
        public Port(int port)
        {
            Value = port;
        }
        
        public void ConvertFrom(String value)
        {
            Value = GetValidPort(value);
        }

        /// <summary>
        /// Gets a valid port value
        /// </summary>
        /// <param name="value">a portname</param>
        /// <returns>portnum if valid, otherwise returns -1</returns>
        public static int GetValidPort(String value) {
            if (value == null || value.Length == 0) {
                return -1;
            }
            try {
                // The default integer style allows surrounding spaces and a sign, so " 80 " gives
                // 80 and "-5" parses but fails the range check.
                int portnum = int.Parse(value, CultureInfo.InvariantCulture);
                if (!IsValidPort(portnum)) {
                    return -1;
                }
                return portnum;
            }
            catch (FormatException) {
                return -1;
            }
            catch (OverflowException) {
                // Digits beyond the Int32 range, e.g. "99999999999", end here instead of at the
                // range check.
                return -1;
            }
        }

        /// <summary>
        /// Checks that port value is valid (0 &lt;= port &lt;= 65535)
        /// </summary>
        /// <param name="value">value</param>
        /// <returns>true if valid, false otherwise</returns>
        public static bool IsValidPort(int value) {
            if (value < 0 || value > 65535) {
                return false;
            }
            return true;
        }

        public override string ToString()
        {
            // Gives "http [80]" when a service name is set, otherwise just "80".
            if (_serviceName != null && _serviceName.Length > 0)
            {
                return String.Format(CultureInfo.InvariantCulture, "{0} [{1}]", 
                        _serviceName, Value);
            }
            return Value.ToString(CultureInfo.InvariantCulture);
        }
        public override void ToXmlCallBack(Object sender, XmlTextWriter w )
        {
	        // Port 0, which is also the value of a default-constructed Port, is written as -1.
	        if ( Value == 0)
	        {
		        XmlUtils.WriteAttribute(this, "Value",-1, w);
	        }
	        else
	        {
                XmlUtils.WriteAttribute(this, "Value", Value, w);
	        } 
            XmlUtils.WriteAttribute(this, "ServiceName", ServiceName, w);
            XmlUtils.WriteAttribute(this, "ServiceDescription", ServiceDescription, w);
        }
    }

	/// <summary>
	/// CanConvertFrom accepts every source type, but ConvertFrom handles only null and strings and
	/// throws DalsaVioException for anything else.
	/// </summary>
	public class PortTypeConverter:CustomTypeConverter {
		public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, Type sourceType) {
            return true;
        }
        public override Object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType) {
			// Ignores destinationType and returns only the number, so the service name and
			// description are lost; a non-Port value gives an empty string.
			Port p = value as Port;
			if( p == null ) return String.Empty;
			if( !Port.IsValidPort(p.Value) )
			    return String.Empty;
            else 
			    return p.Value.ToString(CultureInfo.InvariantCulture); 
        }
        public override Object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value) {
            if( value == null ) {
			    return new Port();
            }
			String svalue = value as String;
			if( svalue != null ) {
                // Text such as "8080" yields a Port with no service name; empty or bad text throws
                // with the localized "Invalid Port" message followed by the input.
                int port = Port.GetValidPort(svalue);
                if (port == -1)	
	            {
		            throw new DalsaVioException(String.Format(CultureInfo.InvariantCulture, "{0}: {1}", _.Messages.GetString("Invalid Port", true),value));
	           }
               return new Port(port);
            }
			throw new DalsaVioException(String.Format( CultureInfo.InvariantCulture, "{0}: {1}", _.Messages.GetString("Invalid Port", true), value));
        }
	}
}
