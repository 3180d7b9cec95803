/*
 * A group entry that adds a DN attribute to the Guid inherited from GroupIndexInfo.
 */
using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public sealed class ActiveDirectoryGroupIndexInfo : GroupIndexInfo
    {
        [XmlAttribute]
        public string DN { get; set; }
    }
}
