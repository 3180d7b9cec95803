using System;
using System.Xml;
using DalsaVio.VelraBex;
using DalsaVio._Utils;
using DalsaVio._Localization;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// représente les propriétés d'une interface réseau
	/// </summary>
	public partial class NetInterfaceInfo : XmlGenerable, IComparable<string>, IComparable<NetInterfaceInfo>, IEquatable<NetInterfaceInfo>
	{
		/// <summary>
		/// le nom de l'interface réseau + hash
		/// </summary>
		[SkyDiffKey]
		[Browsable(false)]
		public string Name
		{
			// Example: name "eth0" and hash "a1b2" give "eth0:a1b2"; this string drives sorting,
			// equality and the diff key.
			get { return string.Format("{0}:{1}", _interfaceName, _interfaceHash); }
			set
			{
				// Null or empty input leaves both fields as they were.
				if(string.IsNullOrEmpty(value))
					return;
				string[] columns = value.Split(':');
				// Anything other than exactly one colon is ignored silently, so a name containing
				// ':' cannot round-trip through Name.
				if(columns.Length == 2)
				{
					_interfaceName = columns[0];
					_interfaceHash = columns[1];
				}
			
			}
		}

		/// <summary>
		/// le nom de l'interface réseau (propriété à usage interne :pas de nom utf8 également)
		/// </summary>
		[Browsable(false)]
		[LocalizableName(sNetInterfaceName)]
		public string InterfaceName
		{
			get { return _interfaceName; }
			set { _interfaceName = value; }
		}

		/// <summary>
		/// le hash de l'interface réseau (propriété à usage interne :pas de nom utf8 également)
		/// </summary>
		[Browsable(false)]
		[LocalizableName(sNetInterfaceHash)]
		public string InterfaceHash
		{
			get { return _interfaceHash; }
			set { _interfaceHash = value; }
		}

		private string _interfaceName = string.Empty;
		/// <summary>
		/// New instances carry this non-empty default hash, so a fresh item passes the collection's
		/// empty-hash check.
		/// </summary>
		private string _interfaceHash = "000000000";
	}

	public partial class NetInterfaceInfo
	{
		/// <summary>
		/// constructeur par défaut
		/// </summary>
		public NetInterfaceInfo(){}

		/// <summary>
		/// copy constructor
		/// </summary>
		public NetInterfaceInfo(NetInterfaceInfo from)
		{
			this._interfaceName = from._interfaceName;
			this._interfaceHash = from._interfaceHash;
		}

		/// <summary>
		/// constructeur sur l'élément "nom"
		/// </summary>
		public NetInterfaceInfo(string net_innterface)
		{
			// Same parsing rule as the Name setter: exactly two columns or nothing changes.
			if(string.IsNullOrEmpty(net_innterface))
				return;
			string[] columns = net_innterface.Split(':');
			if(columns.Length == 2)
			{
				_interfaceName = columns[0];
				_interfaceHash = columns[1];
			}
		}

		/// <summary>
		/// overriden from XmlGenerable
		/// </summary>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			// Only the two parts are written, not the combined Name.
			XmlUtils.WriteAttribute(this, "InterfaceName", InterfaceName, w);
			XmlUtils.WriteAttribute(this, "InterfaceHash", InterfaceHash, w);
		}

		/// <summary>
		/// impl. from IComparable
		/// </summary>
		public int CompareTo(NetInterfaceInfo other)
		{
			// A null other sorts after this item and never equals it.
			if(other != null)
				return string.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
			return -1;
		}

		public int CompareTo(string other)
		{
			// Comparison is on the combined name:hash, case-insensitive, so "ETH0:A1" equals
			// "eth0:a1".
			return string.Compare(Name, other, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// impl. from iEquatable
		/// </summary>
		public bool Equals(NetInterfaceInfo other)
		{
			// Equality follows CompareTo; GetHashCode is not overridden, so hash-based containers
			// do not honour it.
			return CompareTo(other) == 0;
		}


		#region strings

		// les clés
		const string sNetInterfaceName = "__g_column_name__";
		const string sNetInterfaceHash = "__g_column_hash__";

		#endregion strings
	}
}
