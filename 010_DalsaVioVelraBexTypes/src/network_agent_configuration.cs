/*
 * Agent settings are edited through attribute-driven property grids, saved and reloaded as XML
 * through FromXml and ToXmlCallBack, and rendered into a separate "srx" document of per-module
 * sections for the agent itself. ToConfXml and GetMD5ForToConfXml store the given master in
 * _master only while that document is written and clear it afterwards, including on failure. The
 * section writers read it to fill in server addresses, certificate and token settings, and they
 * skip those sections when it is null. PortsCollection turns text of semicolon or CRLF separated
 * ports into Port objects and prints them back, and compares collections by that printed text.
 */
namespace DalsaVio.VelraBex._Types{
	using System;
	using System.DirectoryServices;
	using System.Net;
	using System.Xml;
	using System.IO;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using SRControls = DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio.VelraBex.Plugins;
	using DalsaVio._Types;
	using DalsaVio._Localization;
	using DalsaVio.VelraBex._Types.AntiVirus;
	using DalsaVio._Forms;
	using System.Xml.Serialization;
	
	public class AgentConfiguration : skStatement
	{		
		/// <summary>
		/// The sub-configurations start as new instances, so the getters return objects ready to
		/// fill unless a caller sets them to null.
		/// </summary>
		private AgentHotSpotConfiguration _HotSpotConfiguration=new AgentHotSpotConfiguration();		
		private AgentLearningConfiguration _LearningConfiguration=new AgentLearningConfiguration();	
		private AgentAntivirusConfig _antivirus=new AgentAntivirusConfig();
		/// <summary>
		/// Static, so one organization GUID is shared by every AgentConfiguration; the modcert
		/// section writes it, and ToXmlCallBack does not save it.
		/// </summary>
		private static Guid _OrganizationGuid;
		private eAgentMode _AgentMode;

		private eLocal _LocalSsmon = eLocal.en;
		private eOnOff _ssmonState;
	
		private RuleLID0 _Lid4Rid0 = new RuleLID0();
		private RuleLIDFF _Lid4RidFF = new RuleLIDFF();

		private NetworkIdentifierCollection _ServersList = new NetworkIdentifierCollection();
		/// <summary>
		/// Set only for the duration of a conf-document build and null at all other times;
		/// WriteServerList, WriteModCert and WriteModToken depend on it.
		/// </summary>
		private skMaster _master;
		static public Guid OrganizationGuid
		{
			get {return _OrganizationGuid;}
			set {_OrganizationGuid=value;}
		}

		[LocalizableCategory("__g_desc_webacces__", 1, 225)]
		public AgentHotSpotConfiguration HotSpotConfiguration
		{
			get{ return _HotSpotConfiguration;}
			set{ _HotSpotConfiguration = value; }
		}

		[LocalizableCategory("Learning", 2, 31)]
		[ModuleAttribute(63L)]
		public AgentLearningConfiguration LearningConfiguration
		{
			get{ return _LearningConfiguration;}
			set{ _LearningConfiguration = value; }
		}
		
		[Module(256L)]
		[LocalizableCategory("__g_groupbox_antiviruspanel__", 3, 238)]
		public AgentAntivirusConfig Antivirus
		{
			get{ return _antivirus;}
			set{ _antivirus = value; }
		}

		[LocalizableCategory("Agent Configuration", 0, 231)]
		[LocalizableName("Agent Protection Mode")]
		[LocalizableEnumTypeConverter(new string[]{"Normal","Warning","StandBy"},typeof(eAgentMode), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[]{},typeof(eAgentMode),typeof(SRControls.EnumDisplayControl), true, false, false, false)]
		public eAgentMode AgentMode
		{
			get {return _AgentMode;}
			set {_AgentMode=value;}
		}					
		[LocalizableCategory("Agent Configuration", 0, 231)]
		[LocalizableName("Reporting Interface Agent Language")]
		[LocalizableEnumTypeConverter(new string[]{"Deutsch","English","Español","Français","Português (do Brasil)"},typeof(eLocal), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(null,typeof(eLocal),typeof(SRControls.EnumDisplayControl), true, false, false, false)]
		[Rank(2)]
		public eLocal LocalSsmon
		{
			get {return _LocalSsmon;}
			set {_LocalSsmon=value;}
		}

		[LocalizableCategory("Agent Configuration", 0, 231)]
		[LocalizableEnumTypeConverter(new string[]{"On","Off"},typeof(eOnOff), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[]{SRControls.StaticImageList.eImages.Ok, SRControls.StaticImageList.eImages.None},typeof(eOnOff),typeof(SRControls.EnumDisplayControl), true, false, true, false)]
		[LocalizableName("Notification (Pop-up)")]
		public eOnOff ssmonState
		{
			get {return _ssmonState;}
			set {_ssmonState=value;}
		}

		[LocalizableCategory("Agent Configuration", 0, 231)]
		[LocalizableEnumTypeConverter(new string[]{"On","Off"},typeof(eOnOff), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControl(new object[]{SRControls.StaticImageList.eImages.Ok, SRControls.StaticImageList.eImages.None},typeof(eOnOff),typeof(SRControls.EnumDisplayControl), true, false, true, false)]
		[LocalizableName("Allow stop agent")]
		[Rank(3)]
		public eOnOff StopAgent
		{
			// Has no field of its own: the value lives in _LearningConfiguration, so assigning a
			// new LearningConfiguration also changes StopAgent.
			get {return _LearningConfiguration.StopAgent;}
			set {_LearningConfiguration.StopAgent=value;}
		}
		
		// LID 0
		[LocalizableCategory("Agent Configuration", 0, 231)]
		[Editor(typeof(RuleLIDTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(RuleLIDTypeConverter))]
		[LocalizableName("__label_dropridzero__")]
		[Rank(4)]
		public RuleLID0 Lid4Rid0
		{
			get {return _Lid4Rid0;}
			set {_Lid4Rid0=value;}
		}
		// LID FF
		[LocalizableCategory("Agent Configuration", 0, 231)]
		[Editor(typeof(RuleLIDTypeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(RuleLIDTypeConverter))]
		[LocalizableName("__label_dropridff__")]
		[Rank(5)]
		public RuleLIDFF Lid4RidFF
		{
			get {return _Lid4RidFF;}
			set {_Lid4RidFF=value;}
		}
		[LocalizableCategory("__g_groupbox_configuration2__", 5, 137)]
		[LocalizableName("__g_groupbox_configuration2__")]
		[Browsable(false)]
		public NetworkIdentifierCollection ServersList
		{
			get {return _ServersList;}
			set {_ServersList=value; }
		}

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public override string Label
		{
			// The prefix is localized, giving a label of the form "Configuration: <Name>" in the
			// current language.
			get{ return string.Format("{0}: {1}", Messages.GetString("Configuration"),this.Name); }
		}

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public override eBatchType enumType { get { return eBatchType.config; } }

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public override string DBType { get{return "C";}}


		/// <summary>
		/// All four outputs of the LID 0 rule start disabled, while the LID FF rule keeps its own
		/// defaults.
		/// </summary>
		public AgentConfiguration()
		{
			_Lid4Rid0.ToDatabase = eLidState.Disabled;
			_Lid4Rid0.ToExtern = eLidState.Disabled;
			_Lid4Rid0.ToPopup = eLidState.Disabled;
			_Lid4Rid0.ToFile = eLidState.Disabled;
			
			// Replaces the eLocal.en field initializer with the application default, so a new
			// configuration follows the current localization.
			_LocalSsmon = jalviLiaization.DefaultLocalization;
		}

		/// <summary>
		/// Fills this object's own properties from the node first, then lets each child object read
		/// its part from the same node, matching what ToXmlCallBack writes.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			DalsaVio._Utils.XmlUtils.FillObjectFromXml(this, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor(LearningConfiguration, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor(ServersList, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor(HotSpotConfiguration, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor(Lid4Rid0, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor(Lid4RidFF, node);
			//Antivirus
			DalsaVio._Utils.XmlUtils.CallFromXmlFor(Antivirus,node);
		}

		/// <summary>
		/// The attributes have to be written before any child element, because XmlTextWriter
		/// accepts attributes only while the start tag is still open.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			XmlUtils.WriteAttribute(this, "LocalSsmon", LocalSsmon, w);
			XmlUtils.WriteAttribute(this, "ssmonState", ssmonState, w);
			XmlUtils.WriteAttribute(this, "AgentMode", AgentMode, w);
			LearningConfiguration.ToXml(w);
			ServersList.ToXml(w);
			HotSpotConfiguration.ToXml(w);
			Lid4Rid0.ToXml(w);
			Lid4RidFF.ToXml(w);
			Antivirus.ToXml(w);
		}

		/// <summary>
		/// Methode qui permet de generer la somme MD5 sur le fichier XML de configuration de l'agent.
		/// </summary>
		public byte[] GetMD5ForToConfXml(skMaster master)
		{
			try
			{
				_master = master;
				byte[] xml;
				using (MemoryStream ms = new MemoryStream()) 
				{
					XmlTextWriter w = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
					w.Formatting = System.Xml.Formatting.None;
					ToConfXml(w, 0);
					w.Flush();
					// The writer is flushed before ToArray so that buffered output is included in
					// the hashed bytes.
					xml=ms.ToArray();
					w.Close();
					_master = null;
					// construit et calcul la somme du xml
					using (System.Security.Cryptography.MD5 md5Hasher = new System.Security.Cryptography.MD5CryptoServiceProvider())
					{
						return md5Hasher.ComputeHash(xml);
					}
				}
			}
			catch
			{
				_master = null;
				return null;
			}
		}

		/// <summary>
		/// Returns the still-open stream with its position at the end of the written data, so a
		/// caller must rewind it before reading; it returns null if writing throws.
		/// </summary>
		public MemoryStream ToConfXml(skMaster master, long version)
		{
			try
			{
				_master = master;
				MemoryStream ms = new MemoryStream();
				XmlTextWriter w = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
				w.Formatting = System.Xml.Formatting.None;
				ToConfXml(w, version);
				w.Flush();
				_master = null;
				return ms;
			}
			catch
			{
				_master = null;
				return null;
			}
		}

		/// <summary>
		/// Writes the root "srx" element and then the sections in a fixed order: ssmon, modldap,
		/// heimdall, modcert, modsslog, modpeers, modtoken, modav. The modcert and modtoken
		/// sections are left out when _master is null.
		/// </summary>
		void ToConfXml(XmlTextWriter writer, long version)
		{
			writer.WriteStartElement("srx");
			writer.WriteAttributeString("name", this.Name);
			writer.WriteAttributeString("version", version.ToString());
			// The invariant culture with a "yyyyMMdd" pattern keeps the date as eight digits,
			// whatever the local culture.
			writer.WriteAttributeString("date", this.UpdateDate.ToString("yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo));
			WriteSsmonConfiguration(writer);
			WriteModLdapConfiguration(writer);
			WriteHeimdallConfiguration(writer);
			WriteModCert(writer);
			WriteModsslogConfiguration(writer);
			WriteModPeersConfiguration(writer);
			WriteModToken(writer);
			WriteModAv(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Each antivirus server name is split on ':'; the first part becomes the server value and
		/// the second the port, with "80" written when there is none. For example "avhost:3128"
		/// gives port 3128, and "avhost" gives port 80. Any further parts are ignored.
		/// </summary>
		void WriteModAv(XmlTextWriter w)
		{
			AvrIniConfig modavConf = new AvrIniConfig(true);
			_antivirus.FillIniConfig(modavConf);
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "modav");
			w.WriteStartElement("av_servers");
			string[] avServersSeparator;
			foreach (IpPortItem curIp in _antivirus.AntivirusServers)
			{
				avServersSeparator=curIp.Name.Split(':');
				if(avServersSeparator.Length>0)
				{
					w.WriteStartElement("server");
					w.WriteAttributeString(sValue,avServersSeparator[0]);
					if(avServersSeparator.Length>1)
						w.WriteAttributeString("port",avServersSeparator[1]);
					else
						w.WriteAttributeString("port","80");
					w.WriteEndElement();
				}
			}
			w.WriteEndElement();

			w.WriteStartElement("av_license");
			// The license stays an empty string when no current environment is set, so av_license
			// is still written, just with an empty value.
			string licSent = String.Empty;
			if (TypeCore.Instance.CurrentEnv != null)
				licSent = TypeCore.Instance.LicManager.GetProduct(TypeCore.Instance.CurrentEnv.Guid).AviraLic.licB64;

			w.WriteAttributeString(sValue,licSent);
			w.WriteEndElement();

			w.WriteStartElement("av_conf");
			// The INI settings are first filled from the antivirus configuration and then written
			// as AvrIniConfig's base64 form.
			w.WriteAttributeString(sValue,modavConf.Base64IniConf);
			w.WriteEndElement();
			w.WriteEndElement();
		}

		/// <summary>
		/// An explicit ServersList takes precedence. Only when it is empty are the master's WAN
		/// address and then each slave's WAN address used. With neither, an empty servers element
		/// is written.
		/// </summary>
		void WriteServerList(XmlTextWriter w)
		{
			w.WriteStartElement("servers");
			if (ServersList.Count > 0)
			{
				foreach (NetworkIdentifier networkId in ServersList)
				{
					w.WriteStartElement("server");
					w.WriteAttributeString("ip", networkId.IPAddress.ToStringWithoutType());
					w.WriteEndElement();
				}
			}
			else if (_master != null)
			{
				w.WriteStartElement("server");
				w.WriteAttributeString("ip", _master.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType());
				w.WriteEndElement();
				foreach (skSlave slave in _master.Slaves)
				{                   
					w.WriteStartElement("server");
					w.WriteAttributeString("ip", slave.WanServerNetworkConfiguration.IPAddress.ToStringWithoutType());
					w.WriteEndElement();
				}
			}
			w.WriteEndElement();
		}
	
		/// <summary>
		/// All values here are fixed constants except the server list, which depends on ServersList
		/// or _master.
		/// </summary>
		void WriteModPeersConfiguration(XmlTextWriter w)
		{
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "modpeers");
			w.WriteStartElement("max_connections_per_ip");
			w.WriteAttributeString(sValue, "10");
			w.WriteEndElement();
			w.WriteStartElement("listener_timeout");
			w.WriteAttributeString(sValue, "10");
			w.WriteEndElement();
			w.WriteStartElement("accept_timeout");
			w.WriteAttributeString(sValue, "30");
			w.WriteEndElement();
			w.WriteStartElement("dispatch_thread_count");
			w.WriteAttributeString(sValue, "5");
			w.WriteEndElement();
			// <servers>
			WriteServerList(w);
			w.WriteStartElement("unsecure_port");
			w.WriteAttributeString(sValue, "16006");
			w.WriteEndElement();
			w.WriteStartElement("secure_port_logs");
			w.WriteAttributeString(sValue, "16004");
			w.WriteEndElement();	
			w.WriteStartElement("secure_port");
			w.WriteAttributeString(sValue, "16005");
			w.WriteEndElement();
			w.WriteStartElement("can_listen_on_secure_port");
			w.WriteAttributeString(sValue, "0");
			w.WriteEndElement();
			w.WriteStartElement("client_count");
			w.WriteAttributeString(sValue, "5");
			w.WriteEndElement();
			w.WriteEndElement();
		}

		/// <summary>
		/// The external language is the LocalSsmon enum name with underscores turned into hyphens,
		/// the same form used by lang-systray.
		/// </summary>
		void WriteModsslogConfiguration(XmlTextWriter w)
		{ 
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "modsslog");
			w.WriteStartElement("lid4rid0");
			w.WriteAttributeString(sValue, Lid4Rid0.Lid.ToString());
			w.WriteEndElement();
			w.WriteStartElement("lid4ridff");
			w.WriteAttributeString(sValue, Lid4RidFF.Lid.ToString());
			w.WriteEndElement();
			w.WriteStartElement("extern");
			w.WriteAttributeString("lang", _LocalSsmon.ToString().Replace("_", "-"));
			w.WriteEndElement();	
			// The five resource languages are written every time, whatever language is selected.
			w.WriteStartElement("resource");
			w.WriteAttributeString("lang", "fr");
			w.WriteEndElement();
			w.WriteStartElement("resource");
			w.WriteAttributeString("lang", "en");
			w.WriteEndElement();
			w.WriteStartElement("resource");
			w.WriteAttributeString("lang", "de");
			w.WriteEndElement();
			w.WriteStartElement("resource");
			w.WriteAttributeString("lang", "es");
			w.WriteEndElement();
			w.WriteStartElement("resource");
			w.WriteAttributeString("lang", "pt-BR");
			w.WriteEndElement();
			w.WriteEndElement();
		}

		/// <summary>
		/// The hotspot settings are written inside the ssmon section. enable-systray is 1 minus the
		/// integer value of ssmonState, so an enum value of 0 gives "1" and 1 gives "0".
		/// </summary>
		void WriteSsmonConfiguration(XmlTextWriter w)
		{
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "ssmon");
			_HotSpotConfiguration.WriteConfiguration(w);
			w.WriteStartElement("lang-systray");
			w.WriteAttributeString(sValue, _LocalSsmon.ToString().Replace("_", "-"));
			w.WriteEndElement();
			w.WriteStartElement("enable-systray");
			w.WriteAttributeString(sValue, (1 - (int)ssmonState).ToString());
			w.WriteEndElement();
			w.WriteStartElement("mode");
			// The same AgentMode integer is written for all four module attributes, so every
			// module gets the one protection mode.
			w.WriteAttributeString("heimdall", ((int)AgentMode).ToString());
			w.WriteAttributeString("thor", ((int)AgentMode).ToString());
			w.WriteAttributeString("modids", ((int)AgentMode).ToString());
			w.WriteAttributeString("modap", ((int)AgentMode).ToString());
			w.WriteEndElement();
			TypeCore.Instance.elgamalkey.ToConfXml(w);
			w.WriteEndElement();
		}

		/// <summary>
		/// This section uses a "data" element with func update_learn instead of "conf". When the
		/// learning time equals the Unix epoch, learn and time are left out and only cycle and
		/// allow_uninstall are written.
		/// </summary>
		void WriteHeimdallConfiguration(XmlTextWriter w)
		{
			w.WriteStartElement("data");
			w.WriteAttributeString("agent", "heimdall");
			w.WriteAttributeString("func", "update_learn");
			if (_LearningConfiguration.Time.Time != new DateTime(1970, 1, 1))
			{
				w.WriteStartElement("learn");
				w.WriteAttributeString(sValue, DateUtils.DateTimeUtcToUnixTime(_LearningConfiguration.Time.Time).ToString());
				w.WriteEndElement();
				w.WriteStartElement("time");
				w.WriteAttributeString(sValue, _LearningConfiguration.Duration.ToSeconds().ToString());
				w.WriteEndElement();
			}
			w.WriteStartElement("cycle");
			w.WriteAttributeString(sValue, _LearningConfiguration.LearningCount.ToString());
			w.WriteEndElement();	
			w.WriteStartElement("allow_uninstall");
			// The same inversion as enable-systray: a StopAgent value of 0 gives "1" and 1 gives
			// "0".
			w.WriteAttributeString(sValue, (1 - (int)_LearningConfiguration.StopAgent).ToString());
			w.WriteEndElement();
			w.WriteEndElement();
		}

		void WriteModLdapConfiguration(XmlTextWriter w)
		{
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "modldap");
			// modldap receives exactly the same hotspot output as the ssmon section.
			_HotSpotConfiguration.WriteConfiguration(w);
			w.WriteEndElement();
		}

		/// <summary>
		/// The organization GUID uses format "D", the 8-4-4-4-12 hyphenated form without braces.
		/// Address, port and software id come from the master, while url, cycle and the reconnect
		/// times are constants.
		/// </summary>
		void WriteModCert(XmlTextWriter w)
		{
			if (_master == null)
				return;
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "modcert");
			w.WriteAttributeString("organization", _OrganizationGuid.ToString("D"));
			w.WriteStartElement("server");
			w.WriteAttributeString("addr", _master.modcertserverIP);
			w.WriteAttributeString("url", "/ssl/cgi");
			w.WriteAttributeString("port", _master.modcertport);
			w.WriteAttributeString("cycle", "5");
			w.WriteEndElement();
			w.WriteStartElement("reconnect");
			w.WriteAttributeString("time1", "60");
			w.WriteAttributeString("time2", "120");
			w.WriteEndElement();
			w.WriteStartElement("soft");
			w.WriteAttributeString(sID, _master.modcertsoftId);
			w.WriteEndElement();
			w.WriteEndElement();
		}

		/// <summary>
		/// The three timer values are copied from the master's ServerTimersConfiguration as their
		/// ToString text.
		/// </summary>
		void WriteModToken(XmlTextWriter w)
		{
			if (_master == null)
				return;
			w.WriteStartElement("conf");
			w.WriteAttributeString("agent", "modtoken");
			w.WriteStartElement("token");
			w.WriteAttributeString("reconnect", _master.ServerTimersConfiguration.Reconnect.ToString());
			w.WriteAttributeString("conf_period", _master.ServerTimersConfiguration.ConfPeriod.ToString());
			w.WriteAttributeString("log_period", _master.ServerTimersConfiguration.LogsPeriod.ToString());
			w.WriteEndElement();
			w.WriteEndElement();
		}
	}

	/// <summary>
	/// Reports AgentConfiguration as the element type of the collection.
	/// </summary>
	public class AgentConfigurationCollection : skStatementCollection
	{
		public override Type Type { get { return typeof(AgentConfiguration); } }
	}


	public  class PortsCollection : XmlGenerableCollection, IEquatable<PortsCollection>
	{

		/// <summary>
		/// _rpsimple accepts one number or a "low-high" range. _rpcomplex accepts an optional name
		/// followed by a bracketed number or range: "web[80-88]" gives group 2 "web" and group 3
		/// "80-88".
		/// </summary>
		protected static Regex _rpsimple = new Regex(@"^(([0-9]+)|([0-9]+\-[0-9]+))$");
		protected static Regex _rpcomplex = new Regex(@"^(([^\[]*)\[(([0-9]+)|([0-9]+\-[0-9]+))\])$");

		private NetworkService _Parent;
		/// <summary>
		/// Decides what ConvertTo prints for an empty collection: the localized "All" when true, an
		/// empty string when false.
		/// </summary>
		public bool printAll=true;

		#region constructor/destructor
		public PortsCollection() {}
		public PortsCollection(Port port)
		{
			Add(port);
		}
		/// <summary>
		/// Copies each Port through Port's copy constructor, so the new collection does not share
		/// Port objects with the source.
		/// </summary>
		public PortsCollection(PortsCollection ports)
		{
			foreach (Port port in ports)
				Add(new Port(port));
		}
		#endregion

		public NetworkService Parent
		{
			get {return _Parent;}
			set {_Parent = value;}
		}

		/// <summary>
		/// Returns null for null, empty or a port that is neither valid nor flagged invalid. Throws
		/// DalsaVioException on bad syntax or an invalid port or range.
		/// </summary>
		public static Port ConvertFrom(string ports)
		{
			// Text that matches neither pattern must parse as a non-negative Int32, otherwise a
			// DalsaVioException is thrown; "abc" and "-5" both throw. In the simple form the name
			// stays empty, and in the bracketed form only the bracket content is handed to Port.
			if (ports == null || ports.Length <= 0)
				return null;
			string scurrent = ports.Trim();
			string name = string.Empty;
			if (_rpcomplex.IsMatch(scurrent))
			{
				Match cutmatch = _rpcomplex.Match(scurrent);
				if (cutmatch.Groups.Count > 3)
				{
					scurrent = cutmatch.Groups[3].ToString().Trim();
					name = cutmatch.Groups[2].ToString();
				}
			}
			else if (!_rpsimple.IsMatch(scurrent))
			{
				try{
					int iPort = Int32.Parse(scurrent);
					if(iPort<0)
						throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"),scurrent));
				}catch(Exception)
				{
					throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"),scurrent));
				}
			}

			Port port = new Port(scurrent);
			port.sName=name;
			if (port.IsValid == eValidPort.InvalidPort1)
				throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"),port.Port1));
			else if (port.IsValid == eValidPort.InvalidPort2)
				throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"),port.Port2));
			else if (port.IsValid == eValidPort.InvalidPortRange)
				throw new DalsaVioException(string.Format(Messages.GetString("Invalid Syntax : {0}"),port.PortsRange));
			else if (port.IsValid == eValidPort.Valid)
				return port;
			return null;
		}

		/// <summary>
		/// type must be a PortsCollection type with a public parameterless constructor, since the
		/// instance is created through Activator.CreateInstance. Only CRLF pairs and ';' separate
		/// entries. Empty entries give null and are skipped, so "80;;90-95" gives two ports. An
		/// invalid entry throws and aborts the whole conversion. With norange set, the loop stops
		/// after the first valid port, leaving at most one.
		/// </summary>
		public static PortsCollection ConvertFrom(Type type, string ports, bool norange)
		{
			if (type == null || ports == null) return null;
			ports = ports.Replace("\r\n", ";");
			string[] split = ports.Split(';');
			if (split != null && split.Length > 0)
			{
				PortsCollection portsCollection = System.Activator.CreateInstance(type) as PortsCollection;
				foreach (string str in split)
				{
					Port port = ConvertFrom(str);
					if (port != null)
					{
						portsCollection.Add(port);
						if (norange) break;
					}
				}
				return portsCollection;
			}
			return null;
		}

		/// <summary>
		/// A null collection prints as the localized "All". An empty one prints "All" or an empty
		/// string depending on printAll, and any other collection prints through ToString.
		/// </summary>
		public static string ConvertTo(PortsCollection ports)
		{
			if (ports == null)
				return Messages.GetString("All");
			else
			{
				if (ports.Count <= 0)
				{
					if(ports.printAll==true)
						return Messages.GetString("All");
					else
						return String.Empty;
				}
				return ports.ToString();
			}
		}

		/// <summary>
		/// Joins each port's text with ';', leaving no separator after the last port.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			int i = 0;
			foreach (Port port in this)
			{
				if (i == Count - 1)
					sb.AppendFormat("{0}", port);
				else
					sb.AppendFormat("{0};", port);
				i++;
			}
			return sb.ToString();
		}

		public void Add(Port port)
		{
			List.Add(port);
		}

		public void Remove(Port port)
		{
			List.Remove(port);
		}

		/// <summary>
		/// A linear search that relies on Port.Equals, not on reference identity.
		/// </summary>
		public bool Exists(Port port)
		{
			foreach (Port p in List)
			{
				if (p.Equals(port)) return true;
			}
			return false;
		}

		/// <summary>
		/// Hides the base indexer; the "as" cast gives null for any element that is not a Port.
		/// </summary>
		public new Port this[int Index]
		{
			get {return List[Index] as Port;}
			set {List[Index] = value;}
		}

		[Browsable(false)]
		public override Type Type { get { return typeof(Port); } }

		 /// <summary>
		 /// Compares the printed text without regard to case, so the same ports in a different
		 /// order, such as "80;90" and "90;80", count as unequal.
		 /// </summary>
		 public bool Equals(PortsCollection other)
		 {
			return  ToString().Equals(other.ToString(),StringComparison.InvariantCultureIgnoreCase);
		 }
	}

	/// <summary>
	/// Adds no behaviour; the type only tells TCP lists from UDP lists, for example when passed to
	/// ConvertFrom(Type, ...).
	/// </summary>
	public class TcpPortsCollection : PortsCollection
	{
		public TcpPortsCollection(){}
		public TcpPortsCollection(TcpPortsCollection from):base(from){}
	};

	public class UdpPortsCollection : PortsCollection
	{
		public UdpPortsCollection(){}
		public UdpPortsCollection(UdpPortsCollection from):base(from){}
	};
}
