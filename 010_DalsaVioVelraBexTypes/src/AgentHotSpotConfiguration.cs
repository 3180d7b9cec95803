/*
 * Holds the settings for temporary web access: whether it is allowed, how long it lasts, how many
 * requests are allowed, and which TCP and UDP ports stay open. Each port list is kept as a
 * collection and is also exposed as an editable string that is parsed into, and formatted from,
 * that collection. FromXml and ToXmlCallBack round-trip the object's own XML form.
 * WriteConfiguration emits a separate hotspot element followed by port elements in a different
 * layout.
 */
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class allows configuration of temporary web access messages.
	/// </summary>
	public class AgentHotSpotConfiguration : DalsavioObject
	{
		/// <summary>
		/// Defaults to 3; WriteConfiguration writes a value of 0 as -1.
		/// </summary>
		private ushort _MaxRequest = 3;
		/// <summary>
		/// Maximum attempts of temporary access.
		/// </summary>
		[LocalizableName("__temporary_web_request__")]
		[Rank(2)]
		public ushort MaxRequest
		{
			get
			{
				return _MaxRequest;
			}
			set
			{
				_MaxRequest = value;
			}
		}

		private UdpPortsCollection _UdpPortsAccess = new UdpPortsCollection();
		[System.ComponentModel.Browsable(false)]
		public UdpPortsCollection UdpPortsAccess
		{
			get
			{
				return _UdpPortsAccess;
			}
			set
			{
				_UdpPortsAccess = value;
			}
		}
		[LocalizableName("Ports (UDP protocol)")]
		[Rank(4)]
		public string UdpPortsAccessString
		{
			get
			{
				// An empty list shows the localized None text instead of an empty string.
				if (UdpPortsAccess.Count == 0)
					return Messages.GetString("None");
				else
					return PortsCollection.ConvertTo(UdpPortsAccess);
			}
			set
			{
				// Replaces the whole collection with a newly parsed one rather than editing the
				// current one.
				UdpPortsAccess = PortsCollection.ConvertFrom(typeof(UdpPortsCollection), value, false) as UdpPortsCollection;
			}
		}

		private TcpPortsCollection _TcpPortsAccess = new TcpPortsCollection();
		[System.ComponentModel.Browsable(false)]
		public TcpPortsCollection TcpPortsAccess
		{
			get
			{
				return _TcpPortsAccess;
			}
			set
			{
				_TcpPortsAccess = value;
			}
		}
		[LocalizableName("Ports (TCP protocol)")]
		[Rank(3)]
		public string TcpPortsAccessString
		{
			get
			{
				if (TcpPortsAccess.Count == 0)
					return Messages.GetString("None");
				else
					return PortsCollection.ConvertTo(TcpPortsAccess);
			}
			set
			{
				TcpPortsAccess = PortsCollection.ConvertFrom(typeof(TcpPortsCollection), value, false) as TcpPortsCollection;
			}
		}

		private int _Duration = 5;
		[LocalizableName("Temporary web access duration (min)")]
		[Rank(1)]
		public int Duration
		{
			get
			{
				return _Duration;
			}

			set
			{
				// Out-of-range values are ignored, not clamped: setting 45 keeps the previous
				// value, such as the default 5.
				if (value < 1 || value > 30)
					return;
				_Duration = value;
			}
		}

		private eOnOff _WebAccess = eOnOff.Off;
		[Rank(0)]
		[LocalizableName("Allow temporary web access")]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(eOnOff))]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.radio_06, StaticImageList.eImages.radio_18 }, typeof(eOnOff))]
		public eOnOff WebAccess
		{
			get
			{
				return _WebAccess;
			}
			set
			{
				_WebAccess = value;
			}
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public AgentHotSpotConfiguration()
		{
			// Goes through the string setters, so the defaults are parsed into fresh port
			// collections.
			TcpPortsAccessString = "HTTP [80];HTTPS [443]";
			UdpPortsAccessString = "DNS [53];DHCP [67-68]";
		}

		/// <summary>
		/// Instantiate a AgentHotSpotConfiguration from an existing one.
		/// </summary>
		/// <param name="from">The existing instance</param>
		public AgentHotSpotConfiguration(AgentHotSpotConfiguration from)
		{
			_Duration = from.Duration;
			_MaxRequest = from._MaxRequest;
			_WebAccess = from.WebAccess;
			// New collection objects are built, so the copy and the source don't share the same
			// collection instances.
			_TcpPortsAccess = new TcpPortsCollection(from.TcpPortsAccess);
			_UdpPortsAccess = new UdpPortsCollection(from.UdpPortsAccess);
		}

		#region IXmlGenerable Members

		public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
		{
			// Plain attributes are filled first, then each port collection reads its own part of
			// the same node.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(TcpPortsAccess, node);
			XmlUtils.CallFromXmlFor(UdpPortsAccess, node);
		}
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "WebAccess", WebAccess, w);
			XmlUtils.WriteAttribute(this, "Duration", Duration, w);
			XmlUtils.WriteAttribute(this, "MaxRequest", MaxRequest, w);
			TcpPortsAccess.ToXml(w);
			UdpPortsAccess.ToXml(w);
			
		}

		#endregion

		#region Serialization Logic
		private void WritePortsCollection(System.Xml.XmlTextWriter w, PortsCollection collection, string type)
		{
			// An empty collection writes no element at all, not even an empty one with count 0.
			if (collection.Count > 0)
			{
				w.WriteStartElement(type);
				w.WriteAttributeString("count", collection.Count.ToString());

				foreach (Port port in collection)
				{
					w.WriteStartElement("port");
					w.WriteAttributeString("min", port.Port1);
					// When there is no second port, max repeats min, so every port element carries
					// both attributes.
					if (port.iPort2 > 0) w.WriteAttributeString("max", port.Port2);
					else w.WriteAttributeString("max", port.Port1);
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
		}

		internal void WriteConfiguration(System.Xml.XmlTextWriter w)
		{
			w.WriteStartElement("hotspot");
			// Writes 1 minus the enum's integer value, so an enum value of 0 writes 1 and a value
			// of 1 writes 0.
			w.WriteAttributeString("status", (1 - (int)WebAccess).ToString());
			// Multiplies the duration by 60; the default 5 writes 300.
			w.WriteAttributeString("time", (Duration * 60).ToString());
			w.WriteAttributeString("count", MaxRequest == 0 ? "-1" : MaxRequest.ToString());
			w.WriteEndElement();

			WritePortsCollection(w, TcpPortsAccess, "tcpports");
			WritePortsCollection(w, UdpPortsAccess, "udpports");
		}
		#endregion
	}
}
