/*
 * Holds the settings for temporary web access: an on/off switch, a duration in minutes limited to
 * 1 through 30, a request count, and TCP and UDP port lists. The property grid edits the port
 * lists as text, which the string properties convert to and from PortsCollection instances. The
 * non-copy constructors fill both lists with default text in this way. Changing WebAccess notifies
 * the owning agent, whose UpdateBrowsableAttrib hides the other properties while access is off.
 * FromXml and ToXmlCallBack mirror each other and handle the port collections after this object's
 * own values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using DalsaVio.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Types.AgentConfiguration
{
	public class AgentWebAccessConfiguration : SKObject
	{
		readonly SKAgent _currentAgent;
		int _Duration = 5;
		const int DurationMinLimit = 1;
		const int DurationMaxLimit = 30;
		ushort _MaxRequest = 3;

		EOnOff _WebAccess = EOnOff.Off;

		[EnumDisplayControl(new[] { "generic_notification_enabled", "generic_notification_disabled" }),
		LocalizableEnumTypeConverter(new[] { "__enum_trust_enabled__", "__enum_trust_disabled__" }),
		LocalizableName("Allow temporary web access"),
		Rank(1)]
		public EOnOff WebAccess
		{
			get { return _WebAccess; }
			set
			{
				_WebAccess = value;
				// SKAgent.UpdateBrowsableAttrib bases the visibility of this object's properties
				// on WebAccess.
				_currentAgent.SettingChanged("WebAccess");
			}
		}

		[LocalizableName("Temporary web access duration (min)"),
		Rank(2),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
		public int Duration
		{
			get { return _Duration; }
			set
			{
				// Out-of-range values are logged as an error and discarded, while 1 and 30
				// themselves are accepted: setting 31 leaves the previous value, 5 by default, in
				// place.
				if ((value < DurationMinLimit) || (value > DurationMaxLimit))
				{
					var msg = string.Format(CultureInfo.InvariantCulture, Messages.GetString("__g_range_limit__", true), DurationMinLimit, DurationMaxLimit);
					Logger.Instance.LogUserMessage(msg, eMessageSeverity.Error);
					return;
				}
				_Duration = value;
			}
		}

		[LocalizableName("__temporary_web_request__"),
		Rank(3),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
		public ushort MaxRequest
		{
			get { return _MaxRequest; }
			set { _MaxRequest = value; }
		}

		[LocalizableName("Ports (TCP protocol)"),
		Rank(4),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
		public string TcpPortsAccessString
		{
			get
			{
				// An empty list is shown as the localized None text rather than as an empty
				// string.
				if (TcpPortsAccess.Count == 0)
				{
					return Messages.GetString("None", true);
				}
                return PortsCollection.ConvertTo(TcpPortsAccess);
			}

			set
			{
				// Parsing replaces the whole collection object; the false argument is passed
				// through to ConvertFrom unchanged.
				TcpPortsAccess = PortsCollection.ConvertFrom(typeof(TcpPortsCollection), value, false) as TcpPortsCollection;
			}
		}

		[LocalizableName("Ports (UDP protocol)"),
		Rank(5),
		DynamicBrowsable(DynamicBrowsableAttribute.eItemState.Browsable)]
		public string UdpPortsAccessString
		{
			get
			{
				if (UdpPortsAccess.Count == 0)
				{
					return Messages.GetString("None", true);
				}
                return PortsCollection.ConvertTo(UdpPortsAccess);
			}
			set
			{
				UdpPortsAccess = PortsCollection.ConvertFrom(typeof(UdpPortsCollection), value, false) as UdpPortsCollection;
			}
		}

		/// <summary>
		/// Field initializers run before every constructor body, so these empty collections exist
		/// before the default port text or a copied collection replaces them.
		/// </summary>
		UdpPortsCollection _UdpPortsAccess = new UdpPortsCollection();
		TcpPortsCollection _TcpPortsAccess = new TcpPortsCollection();

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[Browsable(false)]
		public UdpPortsCollection UdpPortsAccess
		{
			get { return _UdpPortsAccess; }
			set { _UdpPortsAccess = value; }
		}

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[Browsable(false)]
		public TcpPortsCollection TcpPortsAccess
		{
			get { return _TcpPortsAccess; }
			set { _TcpPortsAccess = value; }
		}

		public AgentWebAccessConfiguration()
		{
			// The defaults go through the string setters, so the text is parsed into the two
			// collections.
			TcpPortsAccessString = "HTTP [80];HTTPS [443]";
			UdpPortsAccessString = "DNS [53];DHCP [67-68]";
		}

        public AgentWebAccessConfiguration(SKAgent agent)
        {
			_currentAgent = agent;
			TcpPortsAccessString = "HTTP [80];HTTPS [443]";
			UdpPortsAccessString = "DNS [53];DHCP [67-68]";
		}

		public AgentWebAccessConfiguration(AgentWebAccessConfiguration source)
		{
			if (source == null)
				throw new ArgumentNullException("source");

			_Duration = source.Duration;
			_MaxRequest = source._MaxRequest;
			_WebAccess = source.WebAccess;
			// New collection objects are built from the source's, so replacing a collection on one
			// configuration does not touch the other; the agent reference is not copied.
			_TcpPortsAccess = new TcpPortsCollection(source.TcpPortsAccess);
			_UdpPortsAccess = new UdpPortsCollection(source.UdpPortsAccess);
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// This object's own values are read first, then each collection reads from the same
			// node.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(TcpPortsAccess, node);
			XmlUtils.CallFromXmlFor(UdpPortsAccess, node);
		}

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "WebAccess", WebAccess, w);
            // WebAccessInt stores 1 minus the underlying value, as the Int attributes in
            // AgentConfigurationModule do.
            XmlUtils.WriteAttribute(this, "WebAccessInt", (1 - (int)WebAccess).ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "Duration", Duration.ToString(CultureInfo.InvariantCulture), w);
            // DurationTS is the minute count times 60; the default 5 gives 300.
            XmlUtils.WriteAttribute(this, "DurationTS", (Duration * 60).ToString(CultureInfo.InvariantCulture), w);

            XmlUtils.WriteAttribute(this, "MaxRequest", MaxRequest, w);

            // The collections are written last, after all attributes of this object.
            TcpPortsAccess.ToXml(w);
            UdpPortsAccess.ToXml(w);
        }
	}
}
