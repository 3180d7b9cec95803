using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// This class contains the information from a GPO
    /// </summary>
    public class GpoIndexInfo
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute("Type")]
        public GpoType GpoType { get; set; } // Notes: GPO type of the link

        [XmlAttribute]
        public string FileName { get; set; }

        [XmlAttribute]
        public long Version { get; set; }

        /// <summary>
        /// GpoGuid is not serialized, so only FileName carries the policy identity in the XML.
        /// </summary>
        [XmlIgnore]
        public Guid GpoGuid { get; set; }

        [XmlAttribute]
        public Guid ConditionGuid { get; set; }

        [XmlAttribute]
        public string ConditionFileName { get; set; }
    }
}
