/*
 * Holds the state of one monitored host as reported to the console: network identity, agent
 * status, configuration and software versions, and timestamps kept as Unix seconds. Several
 * properties are derived display text: SoftVersion, OS (from type) and the S/L/Ctimestamp strings.
 * ToXmlCallBack writes raw and derived values side by side as XML attributes. ParentCollection is
 * a back reference to the owning collection and is not written out.
 */
using System;
using System.Xml;

using DalsaVio._Utils;

using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
    public sealed class MHost : DalsavioObject
    {
        private eStatusVersion _conf_version = eStatusVersion.Invalid;
        private int _soft_version = 0;
        private string _ip = string.Empty;
        private string _net_mask = string.Empty;
        private string _hostname = string.Empty;
        private string _adname = string.Empty;
        private string _hostid = string.Empty;
        private eMonitoringAgentMode _status = eMonitoringAgentMode.Undefined;
        private string _OS = string.Empty;
        private byte _type = 0;
        private int _start_timestamp = 0;
        private int _last_timestamp = 0;
        private string _contact = string.Empty;
        private string _serverIP = string.Empty;
        private string _conf_id = string.Empty;
        private string _confName = string.Empty;
        private int _conf_timestamp = 0;
        /// <summary>
        /// Null for a host that no collection has claimed.
        /// </summary>
        private MHostCollection _parentCollection = null;

        private string _networkID = string.Empty;

        [LocalizableEnumTypeConverter(new string[] {"Invalid", "Valid"}, typeof(eStatusVersion), typeof(GenericEnumTypeConverter))]
        public eStatusVersion conf_version { get { return _conf_version; } set { _conf_version = value; } }
        public int soft_version { get { return _soft_version; } set { _soft_version = value; } }
        /// <summary>
        /// Splits the packed integer into thousands, hundreds and the last two digits: 12345 gives
        /// 12.3.45 (12345/1000 = 12, 345/100 = 3, 12345%100 = 45).
        /// </summary>
        public string SoftVersion
        {
            get
            {
                int v1 = _soft_version / 1000;
                int v2 = (_soft_version % 1000) / 100;
                int v3 = _soft_version % 100;
                return string.Format("{0}.{1}.{2}", v1, v2, v3);
            }
        }
		public string ip { get { return _ip; } set { _ip = value; } }
        public string net_mask { get { return _net_mask; } set { _net_mask = value; } }
        public string hostname { get { return _hostname; } set { _hostname = value; } }
        public string adname { get { return _adname; } set { _adname = value; } }
        public string hostid { get { return _hostid; } set { _hostid = value; } }
        [LocalizableEnumTypeConverter(new string[] { "Connected", "Disconnected", "Emergency", "Unknown", "Warning","StandBy"}, typeof(eMonitoringAgentMode), typeof(GenericEnumTypeConverter))]
        public eMonitoringAgentMode status { get { return _status; } set { _status = value; } }
        public string OS { get { return _OS; } set { _OS = value; } }
        /// <summary>
        /// Packs two enums into one byte: the high nibble is cast to eOS and the low nibble to eSP.
        /// Example: 0x23 yields (eOS)0x20 and (eSP)0x03; a value with no enum name is printed as
        /// its number by ToString.
        /// </summary>
        public byte type
        {
            get { return _type; }
            set
            {
                // OS is overwritten on every set, so an OS string assigned directly is lost once
                // type is assigned.
                OS = string.Format("{0} {1}", ((eOS)(value & 0xf0)).ToString(), ((eSP)(value & 0xf)).ToString());
                _type = value;
            }
        }
        public int start_timestamp { get { return _start_timestamp; } set { _start_timestamp = value; } }
        /// <summary>
        /// Empty when start_timestamp is 0; otherwise the Unix time formatted with the console's
        /// time format.
        /// </summary>
        public string Stimestamp
        {
            get 
            {
                if (_start_timestamp == 0)
                    return string.Empty;
                return DateUtils.DateTimeFromUnixTime(_start_timestamp).ToString(ConsoleConfiguration.sTimeFormat); 
            }
            // The setter discards its value, so the text is always derived from start_timestamp.
            set
            {
                ;
            }
        }
        public int last_timestamp { get { return _last_timestamp; } set { _last_timestamp = value; } }
        /// <summary>
        /// Unlike Stimestamp and Ctimestamp there is no zero check, so a last_timestamp of 0 is
        /// converted and formatted too.
        /// </summary>
        public string Ltimestamp
        {
            get
            {
                return DateUtils.DateTimeFromUnixTime(_last_timestamp).ToString(ConsoleConfiguration.sTimeFormat);
            }
            set
            {
                ;
            }
        }
        public string contact { get { return _contact; } set { _contact = value; } }
        public string serverIP { get { return _serverIP; } set { _serverIP = value; } }
        /// <summary>
        /// Assigning a configuration id clears confName, so the name has to be assigned after the
        /// id.
        /// </summary>
        public string conf_id { get { return _conf_id; } set { _confName = string.Empty; _conf_id = value; } }
        public string confName { get { return _confName; } set { _confName = value; } }
        public int conf_timestamp { get { return _conf_timestamp; } set { _conf_timestamp = value; } }
        /// <summary>
        /// Empty for 0, otherwise conf_timestamp formatted the same way as Stimestamp; its setter
        /// also ignores the value.
        /// </summary>
        public string Ctimestamp
        {
            get
            {
                if (_conf_timestamp == 0)
                    return string.Empty;
                return DateUtils.DateTimeFromUnixTime(_conf_timestamp).ToString(ConsoleConfiguration.sTimeFormat);
            }
            set
            {
                ;
            }
        }
        public MHostCollection ParentCollection { get { return _parentCollection; } set { _parentCollection = value; } }
        public string networkID { get { return _networkID; } set { _networkID = value; } }
		
		public MHost() { ;}


        /// <summary>
        /// Each timestamp is written twice, raw and formatted; Stimestamp and Ctimestamp come out
        /// empty when the timestamp is zero. serverIP, conf_id, confName and networkID are not
        /// written.
        /// </summary>
        public override void ToXmlCallBack(Object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "ip", ip, w);
            XmlUtils.WriteAttribute(this, "status", status, w);
            XmlUtils.WriteAttribute(this, "net_mask", net_mask, w);
            XmlUtils.WriteAttribute(this, "hostid", hostid, w);
            XmlUtils.WriteAttribute(this, "hostname", hostname, w);
            XmlUtils.WriteAttribute(this, "adname", adname, w);
            XmlUtils.WriteAttribute(this, "soft_version", soft_version, w);
            XmlUtils.WriteAttribute(this, "conf_version", conf_version, w);
            XmlUtils.WriteAttribute(this, "Ctimestamp", Ctimestamp, w);
            XmlUtils.WriteAttribute(this, "conf_timestamp", conf_timestamp, w);
            XmlUtils.WriteAttribute(this, "OS", OS, w);
            XmlUtils.WriteAttribute(this, "type", type, w);
            XmlUtils.WriteAttribute(this, "start_timestamp", start_timestamp, w);
            XmlUtils.WriteAttribute(this, "last_timestamp", last_timestamp, w);
            XmlUtils.WriteAttribute(this, "Stimestamp", Stimestamp, w);
            XmlUtils.WriteAttribute(this, "Ltimestamp", Ltimestamp, w);
			XmlUtils.WriteAttribute(this, "contact", contact, w);			
        }
    }
}
