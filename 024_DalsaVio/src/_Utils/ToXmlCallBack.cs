using System.Xml;

namespace DalsaVio._Utils
{
    ////////////////////////////////////////
    // ToXmlCallBack
    // A delegate invoked by the ToXml-method of every object
    // The receiver MUST then write the closing tag.
    // Used in XmlGenerableEvent.

    public delegate void ToXmlCallBack(object sender, XmlTextWriter w);
}
