/*
 * A server entry of an index, serialized with attributes for its address, port, identifiers,
 * reconnect and timeout values and two periods.
 */
using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public class VelraBexServer : IEquatable<VelraBexServer>
    {
        [XmlAttribute("Guid")]
        public Guid Guid { get; set; }

        [XmlAttribute("LinkOrder")]
        public int LinkOrder { get; set; }

        [XmlAttribute("IP")]
        public string IPAddress { get; set; }

        [XmlAttribute("ModCertPort")]
        public string ModCertPort { get; set; }

        [XmlAttribute("Reconnect")]
        public uint Reconnect { get; set; }

        [XmlAttribute("TimeOut")]
        public uint Timeout { get; set; }

        [XmlAttribute("ModcertsoftId")]
        public string ModCertSoftId { get; set; }

        [XmlAttribute("ConfPeriod")]
        public uint ConfPeriod { get; set; }

        [XmlAttribute("LogsPeriod")]
        public uint LogsPeriod { get; set; }

        public VelraBexServer()
        {
        }

        public VelraBexServer(DalsaVio.VelraBex.Types.Links.MasterLinkDatabaseInfo masterLinkDatabaseInfo)
        {
            if (masterLinkDatabaseInfo == null)
            {
                throw new ArgumentNullException(nameof(masterLinkDatabaseInfo));
            }

            // Only the server GUID and link order come from the master link; the address, port,
            // identifier and period fields stay null or zero.
            Guid = masterLinkDatabaseInfo.ServerGuid;
            LinkOrder = masterLinkDatabaseInfo.LinkOrder;
        }

        /// <summary>
        /// Equality checks only Guid, LinkOrder and IPAddress, so two servers differing in port,
        /// timeouts or periods still compare equal.
        /// </summary>
        public bool Equals(VelraBexServer other)
        {
            return other != null && Guid == other.Guid && LinkOrder == other.LinkOrder && IPAddress == other.IPAddress;
        }
    }   
}
