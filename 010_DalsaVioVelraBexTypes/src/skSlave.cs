/*
 * Server subtype whose XML form carries its WAN server network configuration. Reading fills its
 * own fields, then the configuration from the same node.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Localization;
    using DalsaVio._Utils;
    using System.Xml;

    public sealed class skSlave : skServer
    {
        public skSlave()
        {
        }


        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(WanServerNetworkConfiguration, node);

        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {   
            // Writes the sender's configuration rather than this instance's; a sender that is not
            // an skSlave causes a NullReferenceException.
            skSlave  s = sender as skSlave;
            s.WanServerNetworkConfiguration.ToXml(w);

        }

        public void ToConfXml(XmlTextWriter w, string masterip)
        {
            
            // Passes masterip straight to the inherited WriteModMulti.
            WriteModMulti(w, masterip);
        }
    }
}
