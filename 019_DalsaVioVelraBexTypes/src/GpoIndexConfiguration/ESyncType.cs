namespace DalsaVio.VelraBex.Types.GpoIndexConfiguration
{
    /// <summary>
    /// List of existing synchronization sync types known by a client agent.
    /// </summary>
    public enum ESyncType
    {
        /// <summary>
        /// No sync type for agent: the directory synchronization server is
        /// not enabled.
        /// </summary>
        None,

        /// <summary>
        /// Common synchronization file index  agent.
        /// </summary>
        CommonFile,

        /// <summary>
        /// Agent synchronization file index  agent.
        /// </summary>
        AgentSyncFile
    }
}
