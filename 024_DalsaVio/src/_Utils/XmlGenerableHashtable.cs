using System.Collections;
using System.Xml;

namespace DalsaVio._Utils
{
	/// <summary>
	/// Objects saved together (the layouts of the lists), one per Key; each is written with its
	/// Key, so XmlUtils.LoadSingleConfiguration finds it again.
	/// </summary>
	public class XmlGenerableHashtable : XmlGenerable
	{
		private readonly Hashtable _table = new Hashtable();

		/// <summary>
		/// Adds an IXmlGenerable or IXmlGenerableCollection, replacing the one of the same Key.
		/// </summary>
		public void Add(object item)
		{
			string key = item is IXmlGenerable ? ((IXmlGenerable)item).Key : item is IXmlGenerableCollection ? ((IXmlGenerableCollection)item).Key : null;
			_table[(object)key ?? item] = item;
		}

		public int Count
		{
			get { return _table.Count; }
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			foreach (object item in _table.Values)
			{
				if (item is IXmlGenerable)
					((IXmlGenerable)item).ToXml(w);
				else if (item is IXmlGenerableCollection)
					((IXmlGenerableCollection)item).ToXml(w);
			}
		}
	}
}
