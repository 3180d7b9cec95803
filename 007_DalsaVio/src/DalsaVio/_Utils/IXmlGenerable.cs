using System;
using System.Xml;

namespace DalsaVio._Utils
{
    /// <summary>
    /// Defines a single Xml element (XmlNode) generation
    /// </summary>
    public interface IXmlGenerable
    {
        void FromXml(XmlNode node, XmlGenerableEvent xmlevent);
        void ToXml(XmlTextWriter writer);
        void ToXmlCallBack(Object sender, XmlTextWriter w);
        /// <summary>
        /// Spelled as it stands; implementers have to match this name exactly.
        /// </summary>
        Boolean IsValide { get; set; }
        String Key { get; set; }
        Byte[] Data { get; set; }
    }
}
