using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// Class used to simplify Hybridisation
    /// </summary>
    [Serializable]
    public sealed class HybridGroupIndexInfo : GroupIndexInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets agentgroup rank.
        /// </summary>
        [XmlAttribute]
        public int Rank { get; set; }

        /// <summary>
        /// Gets or sets agentgroup Path (Name).
        /// </summary>
        [XmlAttribute]
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets agentgroup DN.
        /// </summary>
        [XmlAttribute]
        public string DN { get; set; }

        /// <summary>
        /// Gets or sets the directory type.
        /// </summary>
        [XmlAttribute]
        public EIndexType DirectoryType { get; set; }

        #endregion

        #region XmlSerialization
        /// <summary>
        /// Method used to know whether or not the propeorty should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializeDN()
        {
            // DN belongs to Active Directory groups and Path and Rank to internal ones, so each
            // record serializes only the fields of its own directory.
            return DirectoryType == EIndexType.ActiveDirectory;
        }

        /// <summary>
        /// Method used to know whether or not the propeorty should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializePath()
        {
            return DirectoryType == EIndexType.InternalDirectory;
        }

        /// <summary>
        /// Method used to know whether or not the propeorty should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializeRank()
        {
            return DirectoryType == EIndexType.InternalDirectory;
        }
        #endregion
    }
}
