/*
 * Holds the server-side antivirus settings: whether this server acts as the antivirus server,
 * whether update downloads are on, the download interval and a proxy configuration. Attributes on
 * the properties control how a property grid labels, orders, converts and edits them. Changing
 * IsAVServer notifies an optional panel callback first and then MemberChanged subscribers. Reading
 * from XML fills the properties and then the nested proxy from the same node. Writing emits each
 * setting as attributes, followed by the proxy's own XML.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public sealed class ServerAntivirusConfiguration : SKObject, INotifyMemberChanged
	{
		private EOnOffOnly						_isAVServer = EOnOffOnly.Off;
		private ProxyConfiguration				_proxy; 

		private MemberChangedEventHandler		_NotifyCurrentPanel = null;

		/// <summary>
		/// Defaults are a disabled proxy, update downloads on and an interval of 1440 in
		/// hours-minutes format. IsAVServer starts as Off from its field initializer.
		/// </summary>
		public ServerAntivirusConfiguration()
		{
			this._proxy = new ProxyConfiguration();
			this._proxy.State = EProxyState.Disabled;
			this.EnableUpdatesDownload = EOnOff.On;
			this.DownloadInterval = new TimeValue(1440, ETimeValueFormats.HM);
		}

		/// <summary>
		/// Copies the proxy and the interval into new instances, and IsAVServer without notifying.
		/// </summary>
		public ServerAntivirusConfiguration(ServerAntivirusConfiguration from)
		{
			if (from == null)
				throw new ArgumentNullException("from");
			this._proxy = new ProxyConfiguration(from._proxy);
			this._isAVServer = from._isAVServer;
			this.EnableUpdatesDownload = from.EnableUpdatesDownload;
			this.DownloadInterval = new TimeValue(from.DownloadInterval);
		}

		public event MemberChangedEventHandler MemberChanged;

		[Browsable(false)]
		public EOnOffOnly IsAVServer
		{
			get { return _isAVServer; }
			set
			{
				// The new value is stored before the handlers run, so handlers read the updated
				// state.
				_isAVServer = value;
				SettingChanged("__master_av_state__");
			}
		}

		[LocalizableName("__master_av_dl_updates__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.ImageList_2, StaticImageList.eImages.ImageList_0 }, typeof(EOnOff), typeof(EnumDisplayControl), true, false, true, false)]
		[LocalizableEnumTypeConverter(new string[] { "__enum_trust_enabled__", "__enum_trust_disabled__" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
		[Rank(0)]
		public EOnOff EnableUpdatesDownload { get; set; }

		[LocalizableName("__g_desc_proxyeditor__")]
		[TypeConverter(typeof(ProxyConfigurationConverter))]
		[Editor(typeof(ProxyConfigurationUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Rank(4)]
		public ProxyConfiguration Proxy { get { return _proxy; } set { _proxy = value; } }

		[LocalizableName("__av_sigdwn_interval__")]
		[TypeConverter(typeof(TimeTypeConverterHM))]
		[Rank(5)]
		public TimeValue DownloadInterval { get; set; }

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this, node);

			// The proxy is read separately after the generic fill, from the same node.
			XmlUtils.CallFromXmlFor(Proxy, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The Int attribute is inverted from the enum's numeric value: 0 gives "1" and any
			// other value gives "0". EnableUpdatesDownloadInt below follows the same rule.
			XmlUtils.WriteAttribute(this, "IsAVServerInt", ((int)IsAVServer == 0 ? "1" : "0"), w);
			XmlUtils.WriteAttribute(this, "IsAVServer", IsAVServer.ToString(), w);
			XmlUtils.WriteAttribute(this, "EnableUpdatesDownload", EnableUpdatesDownload.ToString(), w);
			XmlUtils.WriteAttribute(this, "EnableUpdatesDownloadInt", ((int)EnableUpdatesDownload == 0 ? "1" : "0"), w);
			XmlUtils.WriteAttribute(this, "DownloadInterval", DownloadInterval, w);

			_proxy.ToXml(w);
		}


		/// <summary>
		/// Both listeners get the same event args object, so a Cancel set by the panel callback is
		/// also seen by MemberChanged handlers. The method returns true unless some handler set
		/// Cancel.
		/// </summary>
		private bool SettingChanged(string info)
		{
			MemberChangedEventArgs e = new MemberChangedEventArgs(info);

			if (_NotifyCurrentPanel != null)
				_NotifyCurrentPanel(this, e);

			if (MemberChanged != null)
				MemberChanged(this, e);

			return !e.Cancel;
		}

		/// <summary>
		/// Write-only and single-valued: assigning it replaces any earlier panel callback and does
		/// not affect MemberChanged subscriptions.
		/// </summary>
		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel
		{
			set { _NotifyCurrentPanel = value; }
		}
	}
}
