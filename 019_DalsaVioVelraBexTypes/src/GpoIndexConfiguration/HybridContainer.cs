using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// Class used to simplify Hybridisation
    /// </summary>
    public sealed class HybridContainer : ServerContainer
    {
        /// <summary>
        /// Organizational Unit name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "OUName is needed for XMLserialization..."), XmlAttribute]
        public string OUName;

        /// <summary>
        /// Gets or sets the organizational unit distinguished name.
        /// </summary>
        [XmlAttribute]
        public string DN { get; set; }

        /// <summary>
        /// Gets or sets the organizational unit unique identifier.
        /// </summary>
        [XmlAttribute("Guid")]
        public Guid Guid { get; set; }

        /// <summary>
        /// Gets or sets the container rank.
        /// </summary>
        [XmlIgnore]
        public Int32 Rank { get; set; }

        /// <summary>
        /// Gets or sets the directory type.
        /// </summary>
        [XmlAttribute]
        public EIndexType DirectoryType { get; set; }

        #region XmlSerialization

        /// <summary>
        /// Method used to know whether or not the propeorty should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializeDN()
        {
            // DN and OUName are written only for Active Directory containers.
            return DirectoryType == EIndexType.ActiveDirectory;
        }

        /// <summary>
        /// Method used to know whether or not the propeorty should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializeOUName()
        {
            return DirectoryType == EIndexType.ActiveDirectory;
        }

        /// <summary>
        /// Method used to know whether or not the propeorty should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializeRank()
        {
            // Rank is marked XmlIgnore, so this method has no effect on serialization.
            return DirectoryType == EIndexType.InternalDirectory;
        }
        #endregion

        /// <summary>
        /// Default Constructor
        /// </summary>
        public HybridContainer()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="servers">List of VelraBex servers.</param>
        public HybridContainer(IList<VelraBexServer> servers)
            : base(servers)
        {
        }
    }
}
