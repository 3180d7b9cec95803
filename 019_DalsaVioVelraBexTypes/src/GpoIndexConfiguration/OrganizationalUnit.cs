/*
 * A server container for a directory organizational unit, serialized with its name, Guid and DN as
 * attributes and its servers as child Server elements inherited from ServerContainer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    public sealed class OrganizationalUnit : ServerContainer
    {
        /// <summary>
        /// This is a public field rather than a property; XmlSerializer handles both the same way.
        /// </summary>
        [XmlAttribute]
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        public string OUName;

        [XmlAttribute("Guid")]
        public Guid OUGuid { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Dn")]
        [XmlAttribute("DN")]
        public string DN { get; set; }

        public OrganizationalUnit()
        {
        }

        public OrganizationalUnit(IList<VelraBexServer> servers)
            : base(servers)
        {
        }
    }
}
