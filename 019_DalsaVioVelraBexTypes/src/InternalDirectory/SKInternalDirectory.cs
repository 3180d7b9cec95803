/*
 * Models an internal directory bound to one environment and owning a collection of agent groups.
 * AddAgentGroup and RemoveAgentGroup change the collection first and then raise static events, so
 * subscribers hear about changes in any instance. The events pass the group as sender and null
 * event arguments. SkyDiffAgentGroupsCollection builds a new rank-sorted snapshot of guid, name
 * and rank on each read, so edits to that snapshot do not reach the groups.
 */
using System;
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Environment;

namespace DalsaVio.VelraBex.Types.InternalDirectory
{
    public sealed class SKInternalDirectory : SKEntity, IEquatable<SKInternalDirectory>
    {
        #region Constants

        /// <summary>
        /// Rank looked up by DefaultAgentGroup; the group holding this rank is returned as the
        /// default.
        /// </summary>
        public const int DefaultAgentGroupRank = 0;

        #endregion

        #region Construction / Destruction

        public SKInternalDirectory(SKEnvironment environment)
        {
            Environment = environment;
            AgentGroups = new SKAgentGroupCollection();
        }

        #endregion
        #region Handlers

        // static event code
        public static event EventHandler AgentGroupAdded;
        private static void OnAgentGroupAdd(SKAgentGroup agentGroupAdded)
        {
            // Copying the delegate to a local before the null check stops a concurrent unsubscribe
            // from nulling it between the check and the call.
            EventHandler handler = AgentGroupAdded;
            if (handler != null)
                handler(agentGroupAdded, null);        
        }

        public static event EventHandler AgentGroupRemoved;
        private static void OnAgentGroupRemove(SKAgentGroup agentGroupRemoved)
        {
            EventHandler handler = AgentGroupRemoved;
            if (handler != null)
                handler(agentGroupRemoved, null);
        }

        #endregion
        #region Properties

        [LocalizableCategory("__g_node_grp_agents__")]
        public SkyDiffAgentGroupInfoCollection SkyDiffAgentGroupsCollection => ListAllAgentsGroups();

        public SKAgentGroup DefaultAgentGroup => AgentGroups.GetByRank(DefaultAgentGroupRank);

        /// <summary>
        /// Sort relies on SkyDiffAgentGroupInfo.CompareTo, so the snapshot comes out in ascending
        /// rank.
        /// </summary>
        SkyDiffAgentGroupInfoCollection ListAllAgentsGroups()
        {
            var agentsGroupCollection = new SkyDiffAgentGroupInfoCollection();
            foreach (SKAgentGroup group in AgentGroups)
            {
                agentsGroupCollection.Add(new SkyDiffAgentGroupInfo
                    {
                        Guid = group.Guid,
                        Name = group.Name,
                        Rank = group.Rank
                    });
            }
            agentsGroupCollection.Sort();
            return agentsGroupCollection;
        }

        [Browsable(false)]
        public SKAgentGroupCollection AgentGroups { get; private set; }

        [Browsable(false)]
        public SKEnvironment Environment { get; private set; }

        [Browsable(false)]
        public int Id { get; set; }

        #endregion
        #region Operations

        public void AddAgentGroup(SKAgentGroup agentGroup)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");

            AgentGroups.Add(agentGroup);

            OnAgentGroupAdd(agentGroup);
        }

        public void RemoveAgentGroup(SKAgentGroup agentGroup)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");

            AgentGroups.Remove(agentGroup);

            OnAgentGroupRemove(agentGroup);
        }

        #endregion

        #region IEquatable

        public bool Equals(SKInternalDirectory other)
        {
            if (other == null)
                return false;

            // Identity is the Guid alone; Id, environment and groups are not compared.
            return (Guid == other.Guid);
        }

        #endregion
    }
}
