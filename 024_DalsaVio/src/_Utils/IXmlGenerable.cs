/*
 * Contract for an object that reads itself from an XmlNode and writes itself to an XmlTextWriter,
 * and that carries a Key and Data.
 */
using System.Xml;

namespace DalsaVio._Utils
{
    public interface IXmlGenerable
    {
        void FromXml(XmlNode node, XmlGenerableEvent xmlevent); // read!
        void ToXml(XmlTextWriter writer); // write!

        /// <summary>
        /// Has the same signature as the ToXmlCallBack delegate, so it can be passed where that
        /// delegate is expected.
        /// </summary>
        void ToXmlCallBack(object sender, XmlTextWriter w);

        bool FromXmlSuccessful { get; set; }
        string Key { get; set; }
        byte[] Data { get; set; }
    }
}
