using System;
using System.Xml;
using DalsaVio._Utils;
using System.ComponentModel;
using System.Net;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using System.Drawing.Design;
using DalsaVio._Hosts;
using DalsaVio.VelraBex._Hosts;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Network settings for the server. Only AgentsCollection, IPAddress and NumberOfClients are
    /// written by ToXmlCallBack; ClientTimeout is not persisted here.
    /// </summary>
    public sealed class ServerNetworkConfiguration : DalsavioObject, DalsaVio.ComponentModel.INotifyMemberChanged
	{
		/// <summary>
		/// Attributes
		/// </summary>
		// master agentsCollection
		private Guid _agentsCollection = Guid.Empty;
		/// <summary>
		/// Ipaddress administration
		/// </summary>
		private HostCollection _IPAddress = new HostCollection();
		/// <summary>
		/// users inactivity before closing connection
		/// </summary>
		private TimeValue _ClientTimeout = new TimeValue(8, eTimeValueFormat.MS);
		/// <summary>
		/// parameter to prevent running out of tcpip resources
		/// </summary>
		private int _NumberOfClients = 200;
		/// <summary>
		/// Generic constructor
		/// </summary>
		public ServerNetworkConfiguration() { }
		/// <summary>
		/// AgentsCollection
		/// </summary>
		[Rank(1)]
		[LocalizableName("__g_master_agents_list__")]
		[EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.img_G_SkymasterListe }, typeof(eAgentsCollectionGuid))]
		[DynamicBrowsableAttribute()]
		[TypeConverter(typeof(skAgentCollectionTypeConverter))]
		public Guid AgentsCollection
		{
			get { return _agentsCollection; }
			set { _agentsCollection = value; }
		}
		/// <summary>
		/// Ipaddress administration
		/// </summary>
		[Rank(2)]
		[LocalizableName("IP Address")]
		[TypeConverter(typeof(HostCollectionTypeConverter))]
		[Editor(typeof(HostCollectionTypeEditorMaster), typeof(UITypeEditor))]
		public HostCollection IPAddress
		{
			get { return _IPAddress; }
			set { _IPAddress = value; }
		}
		/// <summary>
		/// users inactivity before closing connection
		/// </summary>
		[Browsable(false)]
		[TypeConverter(typeof(TimeTypeConverterMS))]
		public TimeValue ClientTimeout
		{
			// ClientTimeout is hidden from the grid and is not among the attributes ToXmlCallBack
			// writes.
			get { return _ClientTimeout; }
			set { _ClientTimeout = value; }
		}
		/// <summary>
		/// parameter to prevent running out of tcpip resources
		/// </summary>
		[Browsable(false)]
		[LocalizableName("Max Clients")]
		[Rank(5)]
		public int NumberOfClients
		{
			// NumberOfClients is hidden from the grid but still persisted, defaulting to 200.
			get { return _NumberOfClients; }
			set { _NumberOfClients = value; }
		}

		/// <summary>
		/// Fill attributes according to a Xml node
		/// </summary>
		/// <param name="n">Xml Node</param>
		/// <param name="ev"></param>
		public override void FromXml(XmlNode n, XmlGenerableEvent ev)
		{
			// Filling is delegated entirely to XmlUtils, and no change notification is raised
			// here.
			XmlUtils.FillObjectFromXml(this, n);
		}
		/// <summary>
		/// Fill an xml node according to attributes and for a preference file
		/// </summary>
		/// <param name="sender">Object being converted</param>
		/// <param name="w">direct writer</param>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The Guid and the host collection are written in their ToString form. Whatever reads
			// the file back has to accept that text.
			XmlUtils.WriteAttribute(this, "AgentsCollection", AgentsCollection.ToString(), w);
			XmlUtils.WriteAttribute(this, "IPAddress", IPAddress.ToString(), w);
			XmlUtils.WriteAttribute(this, "NumberOfClients", NumberOfClients, w);
		}

		/// <summary>
		/// Fire the memberChanged "event"
		/// </summary>
		/// <param name="info">the modified member</param>
		/// <returns>can the member be modified</returns>
		private bool SettingChanged(string info)
		{
			MemberChangedEventArgs args = new MemberChangedEventArgs(info);

			if (_NotifyCurrentPanel != null)
			{
				_NotifyCurrentPanel(this, args);
			}
			if (MemberChanged != null)
			{
				MemberChanged(this, args);
			}
			return !args.Cancel;
		}
		/// <summary>
		/// Being INotifyMemberChangedCompliant
		/// </summary>
		public event MemberChangedEventHandler MemberChanged;
		/// <summary>
		/// Only one panel callback is held. Setting NotifyCurrentPanel replaces the previous one,
		/// and it cannot be read back.
		/// </summary>
		private MemberChangedEventHandler _NotifyCurrentPanel;
		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel { set { _NotifyCurrentPanel = value; } }
	}
}
