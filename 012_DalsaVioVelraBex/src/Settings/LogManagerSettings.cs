/*
 * Holds a single message version index, starting at 1, and writes it as the MessageVersionIndex
 * attribute. No reading override is declared here.
 */
using DalsaVio._Utils;
using System.Xml;

namespace DalsaVio.VelraBex.Settings
{
  public class LogManagerSettings : XmlGenerable
  {
    public int MessageVersionIndex
    {
      get { return _MessageVersionIndex; }
      set { _MessageVersionIndex = value; }
    }
    int _MessageVersionIndex = 1;

    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      XmlUtils.WriteAttribute(this, "MessageVersionIndex", MessageVersionIndex, w);
    }
  }
}
