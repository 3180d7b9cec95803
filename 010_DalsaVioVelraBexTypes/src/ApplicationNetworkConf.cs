/*
 * Models one network entry of an application rule: a client/server mode, a set of ports and an
 * allow or deny right. It is shown in a property grid and a list view, saved to XML and exported
 * as socket elements. Every constructor and CopyObject ends with Init, which clears printAll on
 * the current port collection, so any newly built PortsCollection gets that setting. CompareTo and
 * Equals compare only ports and mode. The right, description and state are not part of that test.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	[Serializable]
	public sealed class ApplicationNetworkConf : ApplicationConfBase, IComparable<ApplicationNetworkConf>, IEquatable<ApplicationNetworkConf>
	{
		#region "Properties definition"
        [LocalizableName("__g_column_networkmode__")]
		[EnumDisplayControl(null, typeof(eApplicationNetworkMode), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[]{
			"Client",
			"Server",
			"Client and Server",
												  },
			typeof(eApplicationNetworkMode),
			typeof(GenericEnumTypeConverter))]
		[Rank(2)]
		public eApplicationNetworkMode NetworkMode
		{
			get { return _NetworkMode; }
			set { _NetworkMode = value; }
		}

		[SkyDiffKey(SkyDiffKeyAttribute.eDiffProperty.convertible)]
		[LocalizableName("__g_column_port__")]
		[TypeConverter(typeof(ApplicationPortTypeConverter))]
		[Editor(typeof(ApplicationPortUITypeEditor), typeof(UITypeEditor))]
		[Rank(3)]
		public PortsCollection Port
		{
			get { return _Port; }
			set { _Port = value; }
		}

		private eNetworkRight _networkRight;
		[LocalizableName("__g_column_rights__")]
		[EnumDisplayControl(null, typeof(eNetworkRight), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[]{
			"Allowed",
			"Denied",},
			typeof(eNetworkRight),
			typeof(GenericEnumTypeConverter))]
		[Rank(4)]
		public eNetworkRight NetworkRight
		{
			get { return _networkRight; }
			set { _networkRight = value; }
		}
		#endregion

		#region "Members declaration"
		private eApplicationNetworkMode _NetworkMode = eApplicationNetworkMode.Client;
		private PortsCollection _Port = new PortsCollection();
		#endregion

		#region "Constructor and Util methods"
		public ApplicationNetworkConf() { Init(); }

		/// <summary>
		/// The name argument is not used; parentRule is cast with as, so a rule that is not an
		/// ApplicationRule reaches the base as null.
		/// </summary>
		public ApplicationNetworkConf(string name, ApplicationConfBaseCollection collection, Rule parentRule) : base((parentRule as ApplicationRule), collection)
		{
			Init();
		}

		/// <summary>
		/// No owning collection is given, and the single port string becomes a one-element
		/// PortsCollection.
		/// </summary>
		public ApplicationNetworkConf(
			eApplicationNetworkMode networkMode, 
			string port, 
			string description, 
			Rule parentRule
			) : base(parentRule, null)
		{
			_NetworkMode = networkMode;
			_Port = new PortsCollection(new Port(port));
			_Description = description;

			Init();
		}
		
		/// <summary>
		/// Ports go into a new PortsCollection built from the source's, and Init sets printAll on
		/// it.
		/// </summary>
		public ApplicationNetworkConf(ApplicationNetworkConf from, ApplicationConfBaseCollection collection) : base(from, collection)
		{
			_NetworkMode = from._NetworkMode;
			_networkRight = from._networkRight;
			_Port = new PortsCollection(from._Port);
			Init();
		}
		
		/// <summary>
		/// An empty filter accepts every entry; otherwise the description or the port text must
		/// match, and the mode and right are not searched.
		/// </summary>
		internal override bool ContainString(TextBoxSearchArgs filter)
		{
			if (filter.IsNullOrEmpty)
				return true;

			if (filter.Matching(Description))
				return true;

			if (filter.Matching(Port.ToString()))
				return true;

			return false;
		}

		/// <summary>
		/// Builds six cells, the first flagged as the rank column, and hands them to a new line
		/// created with list.Lines and this entry; errors appear in a popup.
		/// </summary>
		public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
		{
			try
			{
				if (false == this.ContainString(filter))
					return;
			
				string[] items = { "Rank", "State", "NetworkMode", "Port", "NetworkRight", "Description"};
				ListViewItemEx[] itemList = {
												new ListViewItemEx(items[0], eItemInfo.Rank),
												new ListViewItemEx(items[1], eItemInfo.None),
												new ListViewItemEx(items[2], eItemInfo.None),
												new ListViewItemEx(items[3], eItemInfo.None),
												new ListViewItemEx(items[4], eItemInfo.None),
												new ListViewItemEx(items[5], eItemInfo.None),
											};

				ListViewLineEx data = new ListViewLineEx(itemList.Length, list.Lines, this);
				data.Items.AddRange(itemList);
				data = null;

			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.popup);
			}

		}

		/// <summary>
		/// The port collection is rebuilt from the source's, then Init applies printAll to the new
		/// one.
		/// </summary>
		protected override void CopyObject(ApplicationConfBase conf)
		{
			base.CopyObject(conf);
			
			_NetworkMode = ((ApplicationNetworkConf) conf)._NetworkMode;
			_networkRight = ((ApplicationNetworkConf) conf)._networkRight;
			_Port = new PortsCollection(((ApplicationNetworkConf) conf)._Port);
			Init();
		}

		#region "Internal"
		private void Init()
		{
			_Port.printAll = false;
		}
		#endregion
		#endregion

		#region "IXMLGenerable Function"
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			ApplicationNetworkConf conf = sender as ApplicationNetworkConf;
			DalsaVio._Utils.XmlUtils.WriteAttribute(conf, "NetworkMode", conf.NetworkMode, w);
			DalsaVio._Utils.XmlUtils.WriteAttribute(conf, "Port", conf.Port, w);
			DalsaVio._Utils.XmlUtils.WriteAttribute(conf, "NetworkRight", conf.NetworkRight, w);
			DalsaVio._Utils.XmlUtils.WriteAttribute(conf, "Description", conf.Description, w);
			DalsaVio._Utils.XmlUtils.WriteAttribute(conf, "State", conf.State, w);
		}

		/// <summary>
		/// Maps the mode to the text of the socket value attribute; any other mode gives an empty
		/// string.
		/// </summary>
		private string GetFormatedValue()
		{
			if (_NetworkMode == eApplicationNetworkMode.Server)
				return "server";
			if (_NetworkMode == eApplicationNetworkMode.Client)
				return "client";
			if (_NetworkMode == eApplicationNetworkMode.ClientAndServer)
				return "client, server";

			return "";
		}

		/// <summary>
		/// Disabled entries write nothing; otherwise one socket element is written per port, so an
		/// empty port collection writes nothing. A deny right adds a leading minus: ClientAndServer
		/// denied on ports 80 and 443 gives two elements with value "-client, server".
		/// </summary>
		public void ToConfXml(
			XmlTextWriter writer,
			uint Rid,
			RuleLID lid
			)
		{
			if (this.State.Equals(eState.Disabled))
				return;

			foreach (Port p in _Port)
			{
				writer.WriteStartElement("socket");
				string val = GetFormatedValue();
					if (_networkRight == eNetworkRight.deny)
						val = string.Format("-{0}", val);
				writer.WriteAttributeString("", "value", "", val);
				writer.WriteAttributeString("", "port", "", p.Name);
				writer.WriteAttributeString("", "rid", "", Rid.ToString());
				writer.WriteAttributeString("", "lid", "", lid.Lid.ToString());
				writer.WriteEndElement();
			}
		}
		#endregion

		/// <summary>
		/// Returns only 0 or 1, so it tells sameness rather than order; the result rests on
		/// PortsCollection.Equals and the mode.
		/// </summary>
		public int CompareTo(ApplicationNetworkConf other)
		{
			if (this._Port.Equals(other._Port) &&
				this.NetworkMode.Equals(other.NetworkMode))
				return 0;
			return 1;
		}

		public bool Equals(ApplicationNetworkConf other)
		{
			return CompareTo(other) == 0;
		}
	}
}
