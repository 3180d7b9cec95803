using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// Class used to simplify Hybridisation
    /// </summary>
    [Serializable]
    public sealed class HybridGpoTarget : GpoTarget
    {
        #region public properties

        /// <summary>
        /// Gets or sets the DN to which the GPO is applied.
        /// </summary>
        [XmlAttribute("DN")]
        public string AppliedToDN { get; set; }

        /// <summary>
        /// Gets or sets the directory type.
        /// </summary>
        [XmlAttribute]
        public EIndexType DirectoryType { get; set; }

        #endregion

        #region XmlSerialization
        /// <summary>
        /// Method used to know whether or not the property should be serialized...
        /// </summary>
        /// <returns>True if the property should be serialized, false otherwise.</returns>
        public bool ShouldSerializeAppliedToDN()
        {
            // Only Active Directory targets write the DN attribute; internal targets are built
            // with an empty DN, which is omitted.
            return DirectoryType == EIndexType.ActiveDirectory;
        }
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public HybridGpoTarget()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="gpoTargetId">Id of the target to which the GPO is applied.</param>
        /// <param name="targetDN">DN of the target to which the GPO is applied.</param>
        /// <param name="directoryType">Type of directory.</param>
        public HybridGpoTarget(Guid gpoTargetId, string targetDN, EIndexType directoryType)
            : base(gpoTargetId)
        {
            AppliedToDN = targetDN;
            DirectoryType = directoryType;
        }
    }
}
