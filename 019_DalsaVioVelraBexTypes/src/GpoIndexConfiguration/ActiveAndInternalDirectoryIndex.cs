/*
 * Builds one hybrid GPO index from an active directory index and an internal directory index. The
 * constructor merges three inputs before the base constructor runs: the GPO container, the server
 * list and the group list. It stores both directory identifiers alongside them. Throughout the
 * merge, the directory priority decides which side loses its Guid.Empty entries. Under
 * internal-over-active, active directory targets, containers and groups with an empty Guid are
 * dropped. Under active-over-internal, the internal directory ones are dropped instead.
 * GenerateServerIndex then forces internal-over-active precedence on whatever index the base
 * produces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// Class used to simplify index merging.
    /// </summary>
    [XmlRoot("Index"), Serializable]
    public sealed class ActiveAndInternalDirectoryIndex : GlobalIndex<HybridGpoTarget, HybridContainer, HybridGroupIndexInfo>
    {
        /// <summary>
        /// Gets or sets the value indicating which directory wins if active directory and internal directory GPOs conflict.
        /// </summary>
        [XmlAttribute]
        public EDirectoryPriority DirectoryPriority { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ActiveAndInternalDirectoryIndex()
            : base(EIndexType.ActiveAndInternalDirectory)
        {
        }

        /// <summary>
        /// Constructor method.
        /// </summary>
        /// <param name="activeDirectoryId">Active directory database identifier.</param>
        /// <param name="activeDirectoryGpoDictionary">Active Directory gpos and their related targets.</param>
        /// <param name="activeDirectoryVelraBexServerList">Active Directory servers and their related group.</param>
        /// <param name="activeDirectoryVelraBexGroupList">Active Directory group list.</param>
        /// <param name="internalDirectoryId">Internal directory database identifier.</param>
        /// <param name="internalDirectoryGpoDictionary">Internal directory gpos and their targets.</param>
        /// <param name="internalDirectoryVelraBexServerList">Internal directory severs and their group.</param>
        /// <param name="internalDirectoryVelraBexGroupList">Internal directory group list.</param>
        /// <param name="directoryPriority">Value indicating which directory should take precedence.</param>
        public ActiveAndInternalDirectoryIndex(int activeDirectoryId, GpoIndexContainer<ActiveDirectoryGpoTarget> activeDirectoryGpoDictionary, VelraBexServerList<OrganizationalUnit> activeDirectoryVelraBexServerList, VelraBexGroupList<ActiveDirectoryGroupIndexInfo> activeDirectoryVelraBexGroupList, int internalDirectoryId, GpoIndexContainer<InternalDirectoryGpoTarget> internalDirectoryGpoDictionary, VelraBexServerList<AgentGroupContainer> internalDirectoryVelraBexServerList, VelraBexGroupList<AgentGroupIndexInfo> internalDirectoryVelraBexGroupList, EDirectoryPriority directoryPriority)
            : base(activeDirectoryId, internalDirectoryId, MergeGpoDictionnary(activeDirectoryGpoDictionary, internalDirectoryGpoDictionary, directoryPriority), MergeServerList(activeDirectoryVelraBexServerList, internalDirectoryVelraBexServerList, directoryPriority), MergeGroupList(activeDirectoryVelraBexGroupList, internalDirectoryVelraBexGroupList, directoryPriority), EIndexType.ActiveAndInternalDirectory)
        {
            // The merge helpers have already consumed the priority by this point, so changing this
            // property later does not re-filter the merged data. It only changes the value kept on
            // the index.
            DirectoryPriority = directoryPriority;
        }

        /// <summary>
        /// Create a index to be used for servers, with the directory priority localy changed for servers.
        /// </summary>
        /// <returns>The resulting IGlobalIndex.</returns>
        public override IGlobalIndex GenerateServerIndex()
        {
            // The base builds the server index. This override only checks its type and adjusts its
            // priority.
            IGlobalIndex globalIndex = base.GenerateServerIndex();
            // A null result or any other index type fails this test. Either case throws rather
            // than returning a server index without a hybrid priority.
            if (globalIndex as ActiveAndInternalDirectoryIndex == null)
            {
                throw new InvalidCastException("server Index should be hybrid index");
            }
            ActiveAndInternalDirectoryIndex hybridGlobalIndex = (ActiveAndInternalDirectoryIndex)globalIndex;
            // Every server index produced here uses internal-over-active precedence, whatever
            // priority this index was built with.
            hybridGlobalIndex.DirectoryPriority = EDirectoryPriority.InternalDirectoryOverActiveDirectory;

            return hybridGlobalIndex;
        }

        /// <summary>
        /// Internal dictionnary merging
        /// </summary>
        /// <param name="gpoActiveDirectory">Active directory dictionnary</param>
        /// <param name="gpoInternalDirectory">Internal directory dictionnary</param>
        /// <param name="directoryPriority">value indicating which directory should take precedence.</param>
        /// <returns>The merged container.</returns>
        private static GpoIndexContainer<HybridGpoTarget> MergeGpoDictionnary(GpoIndexContainer<ActiveDirectoryGpoTarget> gpoActiveDirectory, GpoIndexContainer<InternalDirectoryGpoTarget> gpoInternalDirectory, EDirectoryPriority directoryPriority)
        {

            // The merged container starts empty. The active directory side is copied first, so its
            // entries always precede the internal directory ones in each collection.
            GpoIndexContainer<HybridGpoTarget> merged = new GpoIndexContainer<HybridGpoTarget>();

            // Gpo guids
            foreach (SKGpoGuidVersionDatabaseInfo guid in gpoActiveDirectory.GpoGuidCollection)
            {
                // A GPO guid already added from either directory is skipped. A GPO known to both
                // directories therefore appears once, decided by the collection's Contains.
                if (!merged.GpoGuidCollection.Contains(guid))
                {
                    merged.GpoGuidCollection.Add(guid);
                }
            }
            // Gpo guids
            foreach (SKGpoGuidVersionDatabaseInfo guid in gpoInternalDirectory.GpoGuidCollection)
            {
                if (!merged.GpoGuidCollection.Contains(guid))
                {
                    merged.GpoGuidCollection.Add(guid);
                }
            }

            // Link guids
            foreach (SKGpoGuidVersionDatabaseInfo objectLinkGuidCollection in gpoActiveDirectory.LinkGuidCollection)
            {
                // Link guids are appended without a Contains check. A link present in both inputs
                // appears twice in the merged collection.
                merged.LinkGuidCollection.Add(objectLinkGuidCollection);
            }
            // Link guids
            foreach (SKGpoGuidVersionDatabaseInfo objectLinkGuidCollection in gpoInternalDirectory.LinkGuidCollection)
            {
                merged.LinkGuidCollection.Add(objectLinkGuidCollection);
            }
            // Targets
            foreach (ActiveDirectoryGpoTarget objectTargetActive in gpoActiveDirectory.TargetObjects)
            {
                // Active directory targets keep their DN and are tagged ActiveDirectory.
                // HybridGpoTarget serializes the DN only for that tag.
                HybridGpoTarget newCombinedArrayObject = new HybridGpoTarget(objectTargetActive.AppliedToGuid, objectTargetActive.AppliedToDN, EIndexType.ActiveDirectory);
                // An active directory target with an empty Guid is discarded only under
                // internal-over-active priority. Under the other priority it is kept along with
                // its GPOs.
                if (directoryPriority == EDirectoryPriority.InternalDirectoryOverActiveDirectory && newCombinedArrayObject.AppliedToGuid == Guid.Empty)
                {
                    continue;
                }
                // The new target receives the source target's GPO entries. The hybrid target is a
                // new object, but the entries themselves are added as they are.
                newCombinedArrayObject.GpoCollection.AddRange(objectTargetActive.GpoCollection);
                merged.TargetObjects.Add(newCombinedArrayObject);
            }
            foreach (InternalDirectoryGpoTarget objectTargetInternal in gpoInternalDirectory.TargetObjects)
            {
                // Internal targets get an empty DN. Because they are tagged InternalDirectory,
                // ShouldSerializeAppliedToDN leaves that DN out of the XML.
                HybridGpoTarget newCombinedArrayObject = new HybridGpoTarget(objectTargetInternal.AppliedToGuid, String.Empty, EIndexType.InternalDirectory);
                // This mirrors the active directory filter. For example, with active-over-internal
                // priority, an internal target whose Guid is Guid.Empty is skipped, while an
                // active directory target with Guid.Empty survives.
                if (directoryPriority == EDirectoryPriority.ActiveDirectoryOverInternalDirectory && newCombinedArrayObject.AppliedToGuid == Guid.Empty)
                {
                    continue;
                }
                newCombinedArrayObject.GpoCollection.AddRange(objectTargetInternal.GpoCollection);
                merged.TargetObjects.Add(newCombinedArrayObject);
            }

            return merged;
        }

        /// <summary>
        /// Internal server list merging
        /// </summary>
        /// <param name="serversActiveDirectory">ServerList active directory</param>
        /// <param name="serversInternalDirectory">ServerList internal directory</param>
        /// <param name="directoryPriority">value indicating which directory should take precedence.</param>
        /// <returns>The merged server list.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Don't know how to refactor these lines of code...")]
        private static VelraBexServerList<HybridContainer> MergeServerList(VelraBexServerList<OrganizationalUnit> serversActiveDirectory, VelraBexServerList<AgentGroupContainer> serversInternalDirectory, EDirectoryPriority directoryPriority)
        {
            // Containers are added active directory first, then internal directory. Unlike the GPO
            // merge, servers are kept only when both directories know them.
            VelraBexServerList<HybridContainer> merged = new VelraBexServerList<HybridContainer>();
            // Active Directory
            foreach (OrganizationalUnit ou in serversActiveDirectory.ServerContainers)
            {
                // If internal directory priority, do not take into account active directory driven servers...
                if (ou.OUGuid == Guid.Empty && directoryPriority == EDirectoryPriority.InternalDirectoryOverActiveDirectory)
                {
                    continue;
                }
                // Collects the servers of this OU whose Guid also appears in at least one internal
                // agent group.
                List<VelraBexServer> servers = new List<VelraBexServer>();
                foreach (VelraBexServer ssServer in ou.Servers)
                {
                    foreach (AgentGroupContainer otherContainer in serversInternalDirectory.ServerContainers)
                    {
                        foreach (VelraBexServer otherServer in otherContainer.Servers)
                        {
                            // The Contains test stops a server from being added twice when several
                            // agent groups list it. The break leaves only the innermost loop, so
                            // the remaining agent groups are still scanned.
                            if (ssServer.Guid == otherServer.Guid && !servers.Contains(ssServer))
                            {
                                servers.Add(ssServer);
                                break;
                            }
                        }
                    }
                }
                // An OU with no server shared with the internal directory produces no container.
                // For example, if an OU holds servers A and B and the agent groups hold B and C,
                // the OU container keeps only B. Servers A and C appear nowhere in the merged
                // list.
                if (servers.Count != 0)
                {
                    // The active directory container carries DN, OU guid and OU name, which
                    // HybridContainer serializes only for the ActiveDirectory tag.
                    HybridContainer container = new HybridContainer(servers)
                                                    {
                                                        DirectoryType = EIndexType.ActiveDirectory,
                                                        DN = ou.DN,
                                                        Guid = ou.OUGuid,
                                                        OUName = ou.OUName
                                                    };
                    merged.ServerContainers.Add(container);
                }
            }
            // Internal Directory
            foreach (AgentGroupContainer agentGroup in serversInternalDirectory.ServerContainers)
            {
                // if active directory priority, do not take into account internal directory driven servers...
                if (agentGroup.Guid == Guid.Empty && directoryPriority == EDirectoryPriority.ActiveDirectoryOverInternalDirectory)
                {
                    continue;
                }
                // This is the mirror of the loop above. Each agent group keeps only servers whose
                // Guid also appears in some OU, and duplicates are suppressed by Contains.
                List<VelraBexServer> servers = new List<VelraBexServer>();
                foreach (VelraBexServer isServer in agentGroup.Servers)
                {
                    foreach (OrganizationalUnit ou in serversActiveDirectory.ServerContainers)
                    {
                        foreach (VelraBexServer asusServer in ou.Servers)
                        {
                            if (isServer.Guid == asusServer.Guid && !servers.Contains(isServer))
                            {
                                servers.Add(isServer);
                                break;
                            }
                        }
                    }
                }
                if (servers.Count != 0)
                {
                    // Internal containers carry Rank and Guid but no DN or OU name. Rank is marked
                    // XmlIgnore on HybridContainer, so it is not written by XML serialization.
                    HybridContainer container = new HybridContainer(servers)
                                                    {
                                                        DirectoryType = EIndexType.InternalDirectory,
                                                        Rank = agentGroup.Rank,
                                                        Guid = agentGroup.Guid
                                                    };
                    merged.ServerContainers.Add(container);
                }
            }
            return merged;
        }

        /// <summary>
        /// Internal groupList merging.
        /// </summary>
        /// <param name="groupActiveDirectory">Active Directory group list.</param>
        /// <param name="groupInternalDirectory">Internal Directory group list.</param>
        /// <param name="directoryPriority">value indicating which directory should take precedence.</param>
        /// <returns>The resulting VelraBexGroupList.</returns>
        private static VelraBexGroupList<HybridGroupIndexInfo> MergeGroupList(VelraBexGroupList<ActiveDirectoryGroupIndexInfo> groupActiveDirectory, VelraBexGroupList<AgentGroupIndexInfo> groupInternalDirectory, EDirectoryPriority directoryPriority)
        {
            // Either group list may be null; a null list simply contributes no groups. Unlike
            // servers, groups are not matched across directories. Every group is kept apart from
            // the Guid.Empty filtering.
            VelraBexGroupList<HybridGroupIndexInfo> merged = new VelraBexGroupList<HybridGroupIndexInfo>();
            if (groupActiveDirectory != null)
            {
                foreach (ActiveDirectoryGroupIndexInfo info in groupActiveDirectory.VelraBexGroups)
                {
                    // If IDP, do not take into account active directory driven groups...
                    if (info.Guid == Guid.Empty && directoryPriority == EDirectoryPriority.InternalDirectoryOverActiveDirectory)
                    {
                        continue;
                    }
                    // Active directory groups carry their DN, which HybridGroupIndexInfo
                    // serializes only for the ActiveDirectory tag.
                    HybridGroupIndexInfo groupIndexInfo = new HybridGroupIndexInfo() { DirectoryType = EIndexType.ActiveDirectory, DN = info.DN, Guid = info.Guid };
                    merged.VelraBexGroups.Add(groupIndexInfo);
                }
            }
            if (groupInternalDirectory != null)
            {
                foreach (AgentGroupIndexInfo info in groupInternalDirectory.VelraBexGroups)
                {
                    // If ADP, do not take into account internal directory driven groups...
                    if (info.Guid == Guid.Empty && directoryPriority == EDirectoryPriority.ActiveDirectoryOverInternalDirectory)
                    {
                        continue;
                    }
                    // Internal groups carry Rank and Path, both serialized only for the
                    // InternalDirectory tag. Their DN stays unset.
                    HybridGroupIndexInfo groupIndexInfo = new HybridGroupIndexInfo() { DirectoryType = EIndexType.InternalDirectory, Rank = info.Rank, Path = info.Path, Guid = info.Guid };
                    merged.VelraBexGroups.Add(groupIndexInfo);
                }
            }
            return merged;
        }
    }
}
