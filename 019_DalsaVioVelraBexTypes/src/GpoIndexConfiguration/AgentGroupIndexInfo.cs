/*
 * A group entry carrying a Rank and a Path attribute next to the Guid inherited from
 * GroupIndexInfo.
 */
using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public sealed class AgentGroupIndexInfo : GroupIndexInfo
    {
        [XmlAttribute]
        public int Rank { get; set; }

        [XmlAttribute]
        public string Path { get; set; }
    }
}
