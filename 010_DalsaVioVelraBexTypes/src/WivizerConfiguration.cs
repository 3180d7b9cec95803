/*
 * Holds one collection of network identifiers and hands both XML directions, reading and writing,
 * to that collection.
 */
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    public sealed class WivizerConfiguration : DalsavioObject
    {
        #region public Properties

        [LocalizableCategory("__g_node_grp_agents__", 0, 192)]
        [Browsable(false)]
        public NetworkIdentifierCollection Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }
        #endregion

        public override void FromXml(System.Xml.XmlNode n, DalsaVio._Utils.XmlGenerableEvent ev)
        {
            // Reading is done entirely by the identifier collection from the given node.
            XmlUtils.CallFromXmlFor(Identifier, n);
        }

        public override void ToXmlCallBack(object sender , XmlTextWriter w)
        {
            Identifier.ToXml(w);
        }

        #region private Member
        /// <summary>
        /// Created up front, so FromXml and ToXmlCallBack have a collection to work on before any
        /// assignment is made.
        /// </summary>
        private NetworkIdentifierCollection _Identifier = new NetworkIdentifierCollection();
        #endregion

    }

}
