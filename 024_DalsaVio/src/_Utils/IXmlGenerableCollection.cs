/*
 * Contract for a non-generic collection that reads itself from XML and writes itself to XML. It
 * offers count, add, remove, clear, index lookup, an indexer and enumeration, and it carries a Key
 * and Data. It also exposes a Type.
 */
using System.Collections;
using System.Xml;

namespace DalsaVio._Utils
{
    public interface IXmlGenerableCollection
    {
        void FromXml(XmlNode node, XmlGenerableEvent ev); // read!
        void ToXml(XmlTextWriter writer); // write!

        void ToXmlCallBack(object sender, XmlTextWriter w);

        int Count { get; }

        void Add(object value);
        void Remove(object value);
        void Clear();
        int IndexOf(object obj);

        IEnumerator GetEnumerator();

        object this[int index] { get; set; }

        string Key { get; set; }
        byte[] Data { get; set; }

        /// <summary>
        /// Items go in and out as object, so this property is the only member here that is typed as
        /// System.Type.
        /// </summary>
        System.Type Type { get; }
    }
}
