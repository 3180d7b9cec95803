/*
 * Holds one splitter setting, created as SplitterSetting(0, 282), and hands both reading and
 * writing to it. FromXml passes it to XmlUtils.CallFromXmlFor with the node, and ToXmlCallBack
 * calls its ToXml.
 */
using DalsaVio._Utils;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Settings
{
  public class PolicyManagerSettings : XmlGenerable
  {
    #region Properties

    SplitterSetting _Splitter = new SplitterSetting(0, 282);

    public SplitterSetting Splitter
    {
      get { return _Splitter; }
      set { _Splitter = value; }
    }

    #endregion

    #region IXmlGenerable Members
    public override void FromXml(XmlNode node, XmlGenerableEvent ev)
    {
      XmlUtils.CallFromXmlFor(_Splitter, node);
    }

    public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
    {
      _Splitter.ToXml(w);
    }
    #endregion
  }
}
