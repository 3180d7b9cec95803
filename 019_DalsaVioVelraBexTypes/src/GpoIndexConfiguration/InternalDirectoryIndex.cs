using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// Class used to save internal directory gpo/server/group relations.
    /// </summary>
    [XmlRoot("Index")]
    [Serializable]
    public sealed class InternalDirectoryIndex : GlobalIndex<InternalDirectoryGpoTarget, AgentGroupContainer, AgentGroupIndexInfo>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InternalDirectoryIndex()
            : base(EIndexType.InternalDirectory)
        {
        }

        /// <summary>
        /// Internal directory index.
        /// </summary>
        /// <param name="directoryId">Database identifier.</param>
        /// <param name="gpoDictionary">Internal directory gpos and their related targets.</param>
        /// <param name="velraBexServerList">Internal directory servers and their related group.</param>
        /// <param name="velraBexGroupList">Internal directory group list.</param>
        public InternalDirectoryIndex(int directoryId, GpoIndexContainer<InternalDirectoryGpoTarget> gpoDictionary, VelraBexServerList<AgentGroupContainer> velraBexServerList, VelraBexGroupList<AgentGroupIndexInfo> velraBexGroupList)
            : base(-1, directoryId, gpoDictionary, velraBexServerList, velraBexGroupList, EIndexType.InternalDirectory)
        {
        }

        /// <summary>
        /// Create the server index.
        /// </summary>
        /// <remarks>
        /// Server don't need to create ADirep, hence add the noDirectoryIndex group in group list.
        /// </remarks>
        /// <returns>The server index.</returns>
        public override IGlobalIndex GenerateServerIndex()
        {
            IGlobalIndex globalIndex = base.GenerateServerIndex();

            InternalDirectoryIndex internalDirectoryIndex = globalIndex as InternalDirectoryIndex;
            if(internalDirectoryIndex != null)
            {
                // The added entry has Rank 0, an empty path and Guid.Empty, and stands for the
                // no-directory group the server index needs. It is added only when the base
                // returns an InternalDirectoryIndex; otherwise the index passes through unchanged.
                internalDirectoryIndex.VelraBexGroupList.VelraBexGroups.Add(new AgentGroupIndexInfo() { Rank = 0, Path = String.Empty, Guid = Guid.Empty });
            }

            return globalIndex;
        }
    }
}
