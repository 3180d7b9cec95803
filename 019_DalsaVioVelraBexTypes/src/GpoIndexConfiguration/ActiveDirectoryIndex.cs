using System;
using System.Xml.Serialization;

namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// Index used to save active directory gpo/servers/group relations.
    /// </summary>
    [XmlRoot("Index")]
    [Serializable]
    public sealed class ActiveDirectoryIndex : GlobalIndex<ActiveDirectoryGpoTarget, OrganizationalUnit, ActiveDirectoryGroupIndexInfo>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ActiveDirectoryIndex()
            : base(EIndexType.ActiveDirectory)
        {
        }

        /// <summary>
        /// Constructor method
        /// </summary>
        /// <param name="directoryIndex">Database index</param>
        /// <param name="gpoDictionary">Dictionnary containing gpo targets</param>
        /// <param name="velraBexServerList">List servers</param>
        /// <param name="velraBexGroupList">List groups referenced</param>
        public ActiveDirectoryIndex(int directoryIndex, GpoIndexContainer<ActiveDirectoryGpoTarget> gpoDictionary, VelraBexServerList<OrganizationalUnit> velraBexServerList, VelraBexGroupList<ActiveDirectoryGroupIndexInfo> velraBexGroupList)
            : base(directoryIndex, -1, gpoDictionary, velraBexServerList, velraBexGroupList, EIndexType.ActiveDirectory)
        {
        }
    }
}
