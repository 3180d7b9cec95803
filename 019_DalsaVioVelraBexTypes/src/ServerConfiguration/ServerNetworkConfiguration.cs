/*
 * Holds a server's network settings: the collection of listening IP addresses, edited through a
 * dedicated collection editor, and a hidden client timeout. FromXml fills the object through
 * XmlUtils.FillObjectFromXml and does not call base.FromXml. ToXmlCallBack writes only the address
 * collection, as its string form, so ClientTimeout gets no attribute from this method.
 */
using System.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.HostConfiguration;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.ServerConfiguration
{
	public sealed class ServerNetworkConfiguration : SKObject, DalsaVio.ComponentModel.	INotifyMemberChanged
	{
		/// <summary>
		/// Starts as an empty collection, so ToXmlCallBack on a fresh instance has an object to
		/// call ToString on.
		/// </summary>
		private HostCollection _IPAddress = new HostCollection();
		/// <summary>
		/// Client timeout defaults to 8 in the MS format.
		/// </summary>
		private TimeValue _ClientTimeout =  new TimeValue(8, ETimeValueFormats.MS);

		public ServerNetworkConfiguration()
		{
		}

		#region public properties

		[Browsable(false)]
		public DalsaVio.ComponentModel.MemberChangedEventHandler NotifyCurrentPanel
		{ get; set; }

		/// <summary>
		/// Liste des adresses IP d'écoute du serveur.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[Editor(typeof(DalsaVio.VelraBex.Types.HostConfiguration.Editors.HostCollectionTypeEditorMaster),
			typeof(UITypeEditor))]
		[LocalizableName("IP Address")]
		[TypeConverter(typeof(HostCollectionTypeConverter))]
		public HostCollection IPAddress
		{
			get { return this._IPAddress; }
			set { this._IPAddress = value; }
		}

		/// <summary>
		/// Timeout de deconnexion d'un client
		/// </summary>
		[TypeConverter(typeof(TimeTypeConverterMS))]
		[Browsable(false)]
		public TimeValue ClientTimeout
		{
			get { return this._ClientTimeout; }
			set { this._ClientTimeout = value; }
		}

		#endregion

		#region XML

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Maps the node's attributes onto this object's properties through XmlUtils; ev is not
			// passed on.
			XmlUtils.FillObjectFromXml(this, node);
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// The whole collection is flattened by its own ToString into one attribute value.
			XmlUtils.WriteAttribute(this, "IPAddress", this.IPAddress.ToString(), w);
		}

		#endregion
	}
}
