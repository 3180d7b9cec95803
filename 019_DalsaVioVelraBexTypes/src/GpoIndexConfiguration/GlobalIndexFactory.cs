/*
 * Builds index objects of the three concrete kinds, either empty from an index type or filled from
 * directory ids, GPO containers, server lists and group lists. It also exposes the GPO path and
 * extension that GlobalIndex writes as attributes.
 */
using System;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    public static class GlobalIndexFactory
    {
        /// <summary>
        /// These match the folder and extension in the file names GpoTarget.AddGpo builds for agent
        /// GPOs, e.g. gpo/Agent/{guid}.srxml.
        /// </summary>
        public static readonly string GpoPath = "gpo/Agent/";

        public static readonly string GpoExt = ".srxml";

        /// <summary>
        /// GlobalIndex.GenerateServerIndex uses this to get a new index of the same type; Unknown
        /// or any other value falls through to the ArgumentException.
        /// </summary>
        public static IGlobalIndex CreateGlobalIndex(EIndexType indexType)
        {
            switch (indexType)
            {
                case EIndexType.ActiveDirectory:
                    return new ActiveDirectoryIndex();
                case EIndexType.InternalDirectory:
                    return new InternalDirectoryIndex();
                case EIndexType.ActiveAndInternalDirectory:
                    return new ActiveAndInternalDirectoryIndex();
                default:
                    throw new ArgumentException("GlobalIndex: invalid index type", nameof(indexType));
            }
        }

        /// <summary>
        /// Wraps one directory id with Active Directory targets, organizational units and DN-based
        /// groups.
        /// </summary>
        public static IGlobalIndex CreateActiveDirectoryIndex(int directoryId,
            GpoIndexContainer<ActiveDirectoryGpoTarget> gpoDictionary, VelraBexServerList<OrganizationalUnit> velraBexServerList,
            VelraBexGroupList<ActiveDirectoryGroupIndexInfo> velraBexGroupList)
        {
            return new ActiveDirectoryIndex(directoryId,  gpoDictionary, velraBexServerList, velraBexGroupList);
        }

        /// <summary>
        /// The internal directory counterpart, using agent group containers and agent groups.
        /// </summary>
        public static IGlobalIndex CreateInternalDirectoryIndex(int directoryId,
            GpoIndexContainer<InternalDirectoryGpoTarget> gpoDictionary, VelraBexServerList<AgentGroupContainer> velraBexServerList,
            VelraBexGroupList<AgentGroupIndexInfo> velraBexGroupList)
        {
            return new InternalDirectoryIndex(directoryId, gpoDictionary, velraBexServerList, velraBexGroupList) ;
        }

        /// <summary>
        /// Takes both directories' data plus a priority, passing the parameters in the same order
        /// to the combined index constructor.
        /// </summary>
        public static IGlobalIndex CreateActiveAndInternalDirectoryIndex(
           int activeDirectoryId, GpoIndexContainer<ActiveDirectoryGpoTarget> activeDirectoryGpoDictionary,
           VelraBexServerList<OrganizationalUnit> activeDirectoryVelraBexServerList,
           VelraBexGroupList<ActiveDirectoryGroupIndexInfo> activeDirectoryVelraBexGroupList,
           int internalDirectoryId, GpoIndexContainer<InternalDirectoryGpoTarget> internalDirectoryGpoDictionary,
           VelraBexServerList<AgentGroupContainer> internalDirectoryVelraBexServerList,
           VelraBexGroupList<AgentGroupIndexInfo> internalDirectoryVelraBexGroupList,
           EDirectoryPriority directoryPriority)
        {
            return new ActiveAndInternalDirectoryIndex(
                activeDirectoryId, 
                activeDirectoryGpoDictionary, activeDirectoryVelraBexServerList, activeDirectoryVelraBexGroupList, 
                internalDirectoryId, internalDirectoryGpoDictionary, internalDirectoryVelraBexServerList, internalDirectoryVelraBexGroupList, 
                directoryPriority);
        }

    }
}
