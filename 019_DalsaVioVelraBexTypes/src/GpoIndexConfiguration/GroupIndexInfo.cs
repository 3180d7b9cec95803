/*
 * Base for group entries; every group is serialized with a Guid attribute.
 */
using System;
using System.Xml.Serialization;


namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public abstract class GroupIndexInfo
    {
        [XmlAttribute]
        public Guid Guid { get; set; }
    }
}
