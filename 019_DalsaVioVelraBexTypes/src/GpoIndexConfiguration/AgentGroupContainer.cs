/*
 * A server container keyed by a Guid attribute; Rank is kept in memory only and is never written
 * to or read from the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    public sealed class AgentGroupContainer : ServerContainer
    {
        [XmlAttribute("Guid")]
        public Guid Guid { get; set; }

        [XmlIgnore]
        public int Rank { get; set; }

        public AgentGroupContainer()
        {
        }

        public AgentGroupContainer(IList<VelraBexServer> servers) :
            base(servers)
        {
        }
    }
}
