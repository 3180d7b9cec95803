using DalsaVio.VelraBex.Types.Links;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.DirectoryManager.GPOLinks
{
    /// <summary>
    /// Links information that will populate a GpoLinkItem
    /// </summary>
    class GpoLinkInfo
    {
        public SKGpoLink GpoLink { get; set; }
        public bool IsReachable { get; set; }
        public bool IsInherited { get; set; }

        /// <param name="link">The Gpo link.</param>
        /// <param name="isReachable">is the link's entry reachable? For instance a parent container can be deleted, without deleting this link.</param>
        /// <param name="isInherited">Is the link inherited? Used if the current DirectoryEntry is a computer container</param>
        public GpoLinkInfo(SKGpoLink link, bool isReachable, bool isInherited)
        {
            GpoLink = link;
            IsReachable = isReachable;
            IsInherited = isInherited;
        }
    }
}
