/*
 * Defines a master-update settings object and a server entity that holds network, timer and syslog
 * settings along with default port constants. MasterUpdateConfiguration keeps a check interval of
 * at least 300 seconds, a location and a version limit. It copies these in its copy constructor
 * and writes them as XML attributes. skServer derives Option_1 from its WAN network address and
 * writes a modmulti "conf" element in slave mode, pointing at a given master and built from small
 * value nodes. The sendversion, modcertport and modcertsoftId properties are backed by static
 * fields, so all skServer instances share them.
 */
using System;
using System.ComponentModel;
using DalsaVio.Utils;
using System.Resources;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types {
    public sealed class MasterUpdateConfiguration : DalsavioObject {
        /// <summary>
        /// The default interval is 10800 seconds (three hours), displayed in hours-minutes-seconds
        /// format.
        /// </summary>
        TimeValue _CheckUpdate = new TimeValue(10800,eTimeValueFormat.HMS);

        [LocalizableName("Check Update Interval")]
        [Rank(1)]
        [TypeConverter(typeof(TimeTypeConverterHMS))]
        public TimeValue CheckUpdate {
            get { return _CheckUpdate; }
            set { 
                _CheckUpdate = value;
                // Intervals below 300 seconds are raised to 300, so assigning 120 seconds leaves
                // 300. Any exception from the conversion is swallowed, and the assigned value then
                // stays as given.
                try {
                    if (_CheckUpdate.ToSeconds() < 300) {
                        _CheckUpdate.FromSeconds(300);
                    }
                }
                catch (Exception) { }
            }
        }

        string _Location = "";
        [Rank(4)]
        [Editor(typeof(LocationTypeEditor),typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(LocationTypeConverter))]
        [LocalizableName("__g_server_config_local_path__")]
        public string Location {
            get { return _Location; }
            set {
                _Location = value;
            }
        }

        string _limitVersion = string.Empty;
        [LocalizableName("__g_server_label_patch_limit__")]
        [TypeConverter(typeof(VersionConverter))]
        [Rank(10)]
        public string LimitVersion {
          get { return _limitVersion; }
          set { _limitVersion = value; }
       }

     
        public MasterUpdateConfiguration() {}

        public MasterUpdateConfiguration(MasterUpdateConfiguration conf) {
            // Builds a new TimeValue from the source's interval instead of keeping the source's
            // object.
            _CheckUpdate = new TimeValue(conf.CheckUpdate);
            _Location = conf.Location;
            _limitVersion = conf._limitVersion;
        }

        /// <summary>
        /// Writes the three settings as attributes in the order CheckUpdate, Location,
        /// LimitVersion.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w) {
            XmlUtils.WriteAttribute(this, "CheckUpdate", CheckUpdate, w);
            XmlUtils.WriteAttribute(this, "Location", Location, w);
            XmlUtils.WriteAttribute(this, "LimitVersion", LimitVersion, w);
        }
    }


    public class skServer : skEntity {
        /// <summary>
        /// These string ports match the int constants below, 16003 through 16007. The string forms
        /// are the ones written into XML; for example, the clustering port is used in
        /// WriteModMulti.
        /// </summary>
        public const string _DefaultClusteringPort = "16003";
        public const string _DefaultSecuredPortLogs = "16004";
        public const string _DefaultSecuredPort     = "16005";
        public const string _DefaultUnSecuredPort   = "16006";
        public const string _DefaultGuiPort         = "16007";
        [Browsable(false)]
        public override string Option_1 { get { return WanServerNetworkConfiguration.IPAddress.ToStringWithoutType(); }
            set
            {
                
            }
        }

        public const int DefaultClusteringPort = 16003;
        public const int DefaultSecuredPortLogs    = 16004;
        public const int DefaultSecuredPort    = 16005;
        public const int DefaultUnSecuredPort  = 16006;
        public const int DefaultGuiPort        = 16007;

        protected ServerNetworkConfiguration _WanServerNetworkConfiguration = new ServerNetworkConfiguration();
        protected ServerTimersConfiguration _WanServerTimersConfiguration = new ServerTimersConfiguration();
        protected ServerSyslogConfiguration _WanServerSyslogConfiguration = new ServerSyslogConfiguration();

		public skServer() : base() {
		}

        [LocalizableCategory("Network Settings", 0)]
        public ServerNetworkConfiguration WanServerNetworkConfiguration
        {
            get { return _WanServerNetworkConfiguration; }
            set { _WanServerNetworkConfiguration = value; }
        }

        [Browsable(false)]
        public ServerTimersConfiguration ServerTimersConfiguration {
            get { return _WanServerTimersConfiguration; }
            set { _WanServerTimersConfiguration = value; }
        }

        [Browsable(false)]
        public long sendversion { get { return _sendversion; }
            set { _sendversion = value; }
        }

        
        [Browsable(false)]
        public string modcertport
        {
            get { return _modcertport; }
            set { _modcertport = value; }
        }

        private string _modcertserverIP = string.Empty;
        
        [Browsable(false)]
        public string modcertsoftId
        {
            get { return _modcertsoftId; }
            set { _modcertsoftId = value; }
        }

        
        [Browsable(false)]
        public string modcertserverIP
        {
            get { return _modcertserverIP; }
            set { _modcertserverIP = value; }
        }

        /// <summary>
        /// Emits an empty element carrying a single value attribute. For example,
        /// WriteNode("mode","slave",w) gives a mode element with value="slave".
        /// </summary>
        public static void WriteNode(string nodename,string value,XmlTextWriter w) {
            w.WriteStartElement(nodename);
            w.WriteAttributeString("value",value);
            w.WriteEndElement();
        }
        
        /// <summary>
        /// Writes a conf element with agent="modmulti" and child nodes in this order: port 16003,
        /// mode slave, the given master, and licence product.lic. The writer must already be
        /// positioned where this element belongs. Subclasses may override it.
        /// </summary>
        protected virtual void WriteModMulti(XmlTextWriter w, string master) {
            w.WriteStartElement("conf");
            w.WriteAttributeString("agent","modmulti");
            WriteNode("port", _DefaultClusteringPort, w);
            WriteNode("mode", "slave", w);
            WriteNode("master", master, w);
            WriteNode("licence", "product.lic", w);
            w.WriteEndElement();
        }

        /// <summary>
        /// These are static, so one value is shared by every skServer and reached through the
        /// instance properties above.
        /// </summary>
        public static long _sendversion = 0;
        public static string _modcertport = string.Empty;
        public static string _modcertsoftId = string.Empty;
    }
}
