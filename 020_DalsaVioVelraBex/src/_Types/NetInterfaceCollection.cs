using System;
using System.ComponentModel;
using DalsaVio.VelraBex;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// collection de NetInterfaceInfo
	/// </summary>
	public sealed class NetInterfaceCollection : XmlGenerableCollection, IDiffCollection<NetInterfaceInfo>
	{
		/// <summary>
		/// overriden. verifie l'element est valide et bien du type attendu
		/// </summary>
		public override void Add(object value)
		{
			NetInterfaceInfo info =  value as NetInterfaceInfo;
			// Null, wrong-type, empty-hash and duplicate items are dropped without an error; the
			// first of two case-insensitive duplicates is kept.
			if(info == null || string.IsNullOrEmpty(info.InterfaceHash) || this.Exists(info))
				return;
			base.Add (info);
		}

		/// <summary>
		/// constructeur par défaut
		/// </summary>
		public NetInterfaceCollection(){}

		/// <summary>
		/// constructeur par recopie
		/// </summary>
		public NetInterfaceCollection(NetInterfaceCollection from)
		{
			// Items are deep-copied, so edits to the copy leave the source untouched.
			foreach(NetInterfaceInfo info in from)
				this.Add(new NetInterfaceInfo(info));
		}

		/// <summary>
		/// overriden from object. willl be displayed in the PropertyGrid
		/// </summary>
		public override string ToString()
		{
			// Example: three items show "3 " followed by the localized group label.
			return string.Format("{0} {1}", this.Count, _netInterfaceLabel);
		}

		/// <summary>
		/// impl. from IDiffCollection
		/// </summary>
		public void PrepareDiffComparison(){}

		/// <summary>
		/// impl. from IDiffCollection
		/// </summary>
		public NetInterfaceInfo GetElementByValue(NetInterfaceInfo obj)
		{
			// Linear search using case-insensitive Equals; null when absent.
			foreach(NetInterfaceInfo info in this)
				if(info.Equals(obj))
					return info;
			return null;
		}

		/// <summary>
		/// impl. from IDiffCollection
		/// </summary>
		[Browsable(false)]
		public override Type Type
		{
			get { return typeof(NetInterfaceInfo); }
		}
		
		#region tools

		/// <summary>
		/// l'interface réseau existe déjà?
		/// </summary>
		private bool Exists(NetInterfaceInfo info)
		{
			// Quadratic over repeated Adds, acceptable for short interface lists.
			foreach(NetInterfaceInfo one in this)
			{
				if(one.CompareTo(info) == 0)
					return true;
			}
			return false;
		}
		#endregion tools

		[Browsable(false)]
		internal static readonly string _netInterfaceLabel = Messages.GetString("__g_group_networkinterface__");
	}
}
