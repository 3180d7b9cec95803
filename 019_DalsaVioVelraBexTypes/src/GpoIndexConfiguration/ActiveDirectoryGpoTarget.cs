/*
 * A GPO target identified by GUID that also carries a directory distinguished name, written as the
 * DN attribute, while the base class holds its GPO list.
 */
using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    [Serializable]
    public sealed class ActiveDirectoryGpoTarget : GpoTarget
    {
        [XmlAttribute("DN")]
        public string AppliedToDN { get; set; }

        public ActiveDirectoryGpoTarget()
        {
        }

        public ActiveDirectoryGpoTarget(Guid gpoTargetId, string targetDN)
            : base(gpoTargetId)
        {
            AppliedToDN = targetDN;
        }
    }
}
