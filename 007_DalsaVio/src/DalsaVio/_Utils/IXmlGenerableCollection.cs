using System;
using System.Collections;
using System.Xml;

namespace DalsaVio._Utils
{
    /// <summary>
    /// Defines a collection that maintains its own xml generation functions
    /// (in a format used by server/admin and admin/server).
    /// </summary>
    public interface IXmlGenerableCollection
    {
        #region methods
        /// <summary>
        /// Untyped; implementers check the element type, which Type reports.
        /// </summary>
        void Add(Object value);
        void Remove(Object value);
        void Clear();
        int IndexOf(Object obj);
        #endregion
        #region generation functions
        void FromXml(XmlNode node, XmlGenerableEvent ev);
        void ToXml(XmlTextWriter writer);
        void ToXmlCallBack(Object sender, XmlTextWriter w);
        #endregion

        #region operators
        /// <summary>
        /// Index range follows Count: 0 to Count - 1.
        /// </summary>
        Object this[int index] { get; set; }
        #endregion
        #region iterator
        IEnumerator GetEnumerator();
        #endregion
        #region properties        
        int Count { get; }
        String Key { get; set; }
        Byte[] Data { get; set; }
        Type Type { get;}
        #endregion
    }
}
