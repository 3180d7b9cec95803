/*
 * Holds one network interface as a name and hash pair, and a collection of such pairs that drops
 * unusable and repeated entries. Each pair can be read or written as a single "name:hash" string
 * through Name; that string is the diff key, and it drives ordering and equality with a
 * case-insensitive ordinal compare. The collection runs every insert, including each copied item,
 * through the same checks: an entry must be a NetInterfaceInfo, have a non-empty hash, and not
 * match an existing entry. Both types write themselves to XML through the shared XmlGenerable
 * callbacks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network
{
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
	public class NetInterfaceInfo : XmlGenerable, IComparable<string>, IComparable<NetInterfaceInfo>, IEquatable<NetInterfaceInfo>
	{
		#region members
		private string _interfaceName = string.Empty;
		/// <summary>
		/// Stays at this default unless a well-formed "name:hash" string or a direct InterfaceHash
		/// assignment replaces it.
		/// </summary>
		private string _interfaceHash = "000000000";
		#endregion

		#region properties

		[Browsable(false)]
		[SkyDiffKeyAttribute]
		public string Name
		{
			// Joins the two parts, so a name of "eth0" and a hash of "1F2E" read back as
			// "eth0:1F2E".
			get
			{
				return string.Format(CultureInfo.InvariantCulture, "{0}:{1}", _interfaceName, _interfaceHash);
			}
			set
			{
				// Null, empty or malformed input leaves both parts unchanged rather than throwing.
				// "a:b:c" splits into three pieces and is ignored; "a" alone is ignored too.
				if(string.IsNullOrEmpty(value))
					return;

				var strs = value.Split(':');
				if(strs.Length == 2)
				{
					_interfaceName = strs[0];
					_interfaceHash = strs[1];
				}
			}
		}

		[LocalizableName("__g_column_name__")]
		[Browsable(false)]
		public string InterfaceName
		{
			get { return _interfaceName; }
			set { _interfaceName = value; }
		}

		[Browsable(false)]
		[LocalizableName("__g_column_hash__")]
		public string InterfaceHash
		{
			get { return _interfaceHash; }
			set { _interfaceHash = value; }
		}

		#endregion

		#region constructor

		public NetInterfaceInfo()
		{
		}

		/// <summary>
		/// Parses with the same rules as the Name setter, so a bad string leaves the defaults in
		/// place.
		/// </summary>
		public NetInterfaceInfo(string netInterface)
		{
			if(string.IsNullOrEmpty(netInterface))
				return;

			var strs = netInterface.Split(':');
			if(strs.Length == 2)
			{
				_interfaceName = strs[0];
				_interfaceHash = strs[1];
			}
		}

		public NetInterfaceInfo(NetInterfaceInfo from)
		{
			if(from == null) throw new ArgumentNullException("from");

			_interfaceName = from._interfaceName;
			_interfaceHash = from._interfaceHash;
		}

		#endregion

		#region overrides

		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			XmlUtils.WriteAttribute(this, "InterfaceName", InterfaceName, w);
			XmlUtils.WriteAttribute(this, "InterfaceHash", InterfaceHash, w);
		}

		#endregion

		#region IComparable Membres

		/// <summary>
		/// A null other sorts as greater, so this instance comes first. Otherwise "ETH0:1F2E" and
		/// "eth0:1f2e" compare as 0.
		/// </summary>
		public int CompareTo(NetInterfaceInfo other)
		{
			if(other == null)
				return -1;

			return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
		}

		public int CompareTo(string other)
		{
			return string.Compare(Name, other, StringComparison.OrdinalIgnoreCase);
		}
		#endregion

		#region IEquatable Membres
		/// <summary>
		/// Shares CompareTo's case-insensitive rule. A null argument gives -1, so it returns false.
		/// </summary>
		public bool Equals(NetInterfaceInfo other)
		{
			return CompareTo(other) == 0;
		}
		#endregion
	}

    [SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
    public sealed class NetInterfaceCollection : XmlGenerableCollection, IDiffCollection<NetInterfaceInfo>
	{
        [Browsable(false)]
        internal static readonly string _netInterfaceLabel = Messages.GetString("__g_group_networkinterface__", true);

		/// <summary>
		/// Values that are not NetInterfaceInfo, entries with an empty hash, and entries whose Name
		/// matches an existing one are skipped silently, with no exception.
		/// </summary>
		public override void Add(object value)
		{
			var netInfo = value as NetInterfaceInfo;
			if(netInfo == null || string.IsNullOrEmpty(netInfo.InterfaceHash) || Exists(netInfo))
				return;

			base.Add(netInfo);
		}

		private bool Exists(NetInterfaceInfo info)
		{
			foreach (NetInterfaceInfo item in this)
			{
				if (item.CompareTo(info) == 0)
					return true;
			}
			return false;
		}

		public NetInterfaceCollection() : base()
		{
		}

		/// <summary>
		/// Goes through Add, so each copy is filtered again and deep-copies every item rather than
		/// sharing instances.
		/// </summary>
		public NetInterfaceCollection(NetInterfaceCollection from)
		{
			if(from == null) throw new ArgumentNullException("from");

			foreach (NetInterfaceInfo item in from)
			{
				Add(new NetInterfaceInfo(item));
			}
		}

		public override string ToString()
		{
			// Yields a count followed by the localized group label, for example "3 " plus the
			// label.
			return string.Format(CultureInfo.InvariantCulture, "{0} {1}", Count.ToString(CultureInfo.InvariantCulture), _netInterfaceLabel);
		}

		[Browsable(false)]
		public override Type Type
		{
			get
			{
				return typeof(NetInterfaceInfo);
			}
		}

		/// <summary>
		/// Returns the stored instance, not the argument. The match ignores case, so null means
		/// that no entry has the same name and hash.
		/// </summary>
		public NetInterfaceInfo GetElementByValue(NetInterfaceInfo obj)
		{
			foreach (NetInterfaceInfo item in this)
			{
				if (item.Equals(obj))
					return item;
			}
			return null;
		}
	}
}
