/*
 * Keeps agent groups (skNetwork entities) in step with the database: it loads the groups of a
 * master's agents collection and can create, delete, check out and check in a group. It also keeps
 * each group linked to one policy and one agent configuration batch named after the group. All
 * members are static and share a process-wide cache of groups matched by Guid, plus a last error
 * message and severity. Failing methods overwrite these two values, and callers read them after a
 * false return. Editing is a cycle: CheckOut moves a group to Workspace state, in-memory edits
 * such as a rename, a policy or hostnames are made, and then CheckIn with commit writes the group
 * and renames its configuration batch before the group goes back to Production. Create chains
 * these steps: it makes the database row, assigns the group to the master at rank 1, builds the
 * configuration, links the first policy and commits.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Resources;
using System.Runtime.InteropServices;
using System.Globalization;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex.Services
{
    public static class AgentGroups
    {
        /// <summary>
        /// Appended to a group name to name its configuration batch, e.g. a group "Lab" pairs with
        /// the batch "Lab_extConf". GenerateAgentConfiguration searches by this name,
        /// GetAgentConfiguration uses it for a new in-memory object, and CheckIn writes it on
        /// commit.
        /// </summary>
        private static String AGENT_GROUP_CONF_SUFFIX = "_extConf";

        /// <summary>
        /// Filled once by the static constructor with one culture per eLocal value, so
        /// IsDefaultGroup can test a name against every translation of "All".
        /// </summary>
        private static readonly List<CultureInfo> _availableCultures = new List<CultureInfo>();
        /// <summary>
        /// Set only on failure paths and never cleared on success, so a value read after a true
        /// return may describe an earlier failure; each later failure overwrites it.
        /// </summary>
        private static String _LastErrorMessage = null;
        /// <summary>
        /// Starts at Critical and is paired with _LastErrorMessage; GetAgentGroups can leave it at
        /// Warning when only a configuration was missing and regeneration succeeded.
        /// </summary>
        private static eMessageSeverity _LastErrorSeverity = eMessageSeverity.Critical;

        public static String LastErrorMessage
        {
            get { return _LastErrorMessage; }
        }

        public static eMessageSeverity LastErrorSeverity
        {
            get { return _LastErrorSeverity; }
        }

        /// <summary>
        /// Runs once before the first use of the class, so the culture list is complete before any
        /// IsDefaultGroup call.
        /// </summary>
        static AgentGroups()
        {
            // Get all supported Cultures
            foreach (eLocal local in Enum.GetValues( typeof( eLocal ) ))
            {
                // Turns an enum member name into a culture name by lowercasing it and replacing
                // underscores with hyphens, e.g. a member written EN_US would give "en-us".
                String culture = local.ToString().ToLower().Replace( "_", "-" );
                _availableCultures.Add( new CultureInfo( culture ) );
            }
        }

        // Is group name "All"
        public static bool IsDefaultGroup( String name )
        {
            // Test on all supported cultures
            foreach (CultureInfo culture in _availableCultures)
            {
                // Compares ordinally and ignores case against the localized "All" for each
                // culture, so "all", "ALL" or the translated word in any supported language all
                // count as the default group.
                if (String.Compare(Messages.GetString("All", culture, false), name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #region internal cache management


        /// <summary>
        /// Cache of groups that CheckOut, CheckIn, Rename, Create and GetAgentGroups refresh,
        /// looked up by Guid; GetOuttedAgentGroups and GetAgentFromCache read it, and Delete
        /// removes from it.
        /// </summary>
        private static readonly List<skNetwork> NetworkList = new List<skNetwork>();

        /// <summary>
        /// Applies the single-group update rule below to each group loaded from the database.
        /// </summary>
        private static void updateInternalList(NetworkCollection agentGroups)
        {
            foreach (skNetwork agentGroup in agentGroups)
                updateInternalList(agentGroup);
        }

        /// <summary>
        /// If the cache holds no group with this Guid, the incoming object is added. If the cached
        /// group is not in Workspace state, it is replaced by the incoming object. A cached group
        /// that is checked out (Workspace) is kept and the incoming object is ignored, so reloading
        /// from the database does not replace a copy being edited.
        /// </summary>
        private static void updateInternalList(skNetwork agentGroup)
        {
            skNetwork storedAgentGroup = NetworkList.Find(n => n.Guid == agentGroup.Guid);
            if (storedAgentGroup != null && storedAgentGroup.DBState != skEntity.eDBState.Workspace)
            {
                NetworkList.Remove(storedAgentGroup);
                NetworkList.Add(agentGroup);
            }
            else if (storedAgentGroup == null)
            {
                NetworkList.Add(agentGroup);
            }
        }

        // Get checked out groups
        public static List<skNetwork> GetOuttedAgentGroups()
        {
            // Returns every cached group currently in Workspace state, i.e. checked out through
            // CheckOut or just created and not yet checked in.
            return NetworkList.FindAll(n => { return n.DBState == skEntity.eDBState.Workspace;});
        }

        /// <summary>
        /// Matches by Guid, not by reference, so it returns the cached instance that corresponds to
        /// the argument, or null if the group was never cached.
        /// </summary>
        public static skNetwork GetAgentFromCache(skNetwork agentGroup)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");
            return NetworkList.Find(n => n.Guid == agentGroup.Guid);
        }


        #endregion

        // determine if the group named name already exists
        public static bool NameExists( skMaster master, skEnvironment environment, skNetwork agentGroup, String name )
        {
            NetworkCollection networks;
            // Reloads all groups from the database on each call; through GetAgentGroups this also
            // refreshes the cache and may regenerate configurations or normalize policy links.
            GetAgentGroups(master, environment, out networks);
            Guid guid = agentGroup.Guid;
            foreach (skNetwork item in networks)
            {
                // The name test is case-sensitive, and a group with the same Guid is skipped, so a
                // group keeping its own name is not reported as a duplicate.
                if (item.Name.Equals(name) && guid != item.Guid)
                {
                    return true;                    
                }
            }
            return false;
        }

        #region Database

        /*
         * Load all objects : networks and policies
         * Init first link policy/group
         */
        public static bool GetAgentGroups( skMaster master, skEnvironment env, out NetworkCollection networks)
        {
            // Groups are read from the agents collection whose Guid comes from the master's WAN
            // server network configuration; without that configuration, or with an empty Guid, an
            // ArgumentException is thrown before any database call.
            if ( master == null )
                throw new ArgumentNullException( "master" );

            if ( master.WanServerNetworkConfiguration == null || master.WanServerNetworkConfiguration.AgentsCollection == Guid.Empty )
                throw new ArgumentException( "master" );

            skAgents agentCollection = new skAgents();
            agentCollection.Guid = master.WanServerNetworkConfiguration.AgentsCollection;

            // If the list itself cannot be read, the out parameter is null and the method fails at
            // once with a critical error, without touching the cache.
            if ( !NetworkStoredProcedures.GetNetworks( Core.Instance.databaseConnection, agentCollection, true, out networks ) )
            {
                networks = null;
                _LastErrorMessage = Messages.GetString( "__g_err_load_master_networks__" );
                _LastErrorSeverity = eMessageSeverity.Critical;
                return false;
            }

            // A failure for one group does not stop the loop; every group is still processed and
            // the result is false if any group failed, with the message of the last failure kept.
            bool bReturn = true;
            foreach ( skNetwork agentGroup in networks )
            {
                // Get skNetwork associated data : policies & enforcements
                if ( !GetAgentGroupData( agentGroup ) )
                {
                    _LastErrorMessage = Messages.GetString( "__err__network_failed_load_data__" );
                    _LastErrorSeverity = eMessageSeverity.Critical;
                    bReturn = false;
                }

                // Verify Supervisor Configuration, Generate new one if not found
                AgentConfiguration agentConfiguration = GetAgentConfiguration( agentGroup, false );
                // A group without exactly one configuration link counts as invalid. The method
                // records a warning, returns false overall, and tries to generate a default
                // configuration, which checks the group out and back in when it is in Production.
                // If that generation fails, the warning is raised to a critical error.
                if ( agentConfiguration == null )
                {
                    _LastErrorMessage = Messages.FormatString( "__warn_network_invalid_conf__", agentGroup.DisplayName );
                    _LastErrorSeverity = eMessageSeverity.Warning;
                    bReturn = false;

                    // Generate a default agent configuration
                    if (!GenerateAgentConfiguration(agentGroup, env))
                    {
                        _LastErrorMessage = Messages.FormatString( "__err_network_failed_generate_conf__", agentGroup.DisplayName );
                        _LastErrorSeverity = eMessageSeverity.Critical;
                    }
                }
                // With update true, this normalizes the policy links of groups in Production to a
                // single link in the default context and commits that through a check-out/check-in
                // cycle.
                GetPolicyLink( agentGroup, true );
            }

            // Runs after the loop so the cache receives groups that already carry their loaded
            // data, configuration links and normalized policy links.
            updateInternalList( networks );
                
            return bReturn;
        }


        public static bool GetAgentGroupData( skNetwork agentGroup )
        {
            if (agentGroup == null)
                throw new ArgumentNullException( "agentGroup" );

            // Fills the group's related data from the database, such as its policy and enforcement
            // collections, which GetAgentConfiguration and GetPolicyLink later inspect.
            if ( !StoredProcedures.GetDataskEntity( Core.Instance.databaseConnection, null, agentGroup ) )
            {
                _LastErrorMessage = Messages.GetString( "__err__network_failed_load_data__" );
                _LastErrorSeverity = eMessageSeverity.Critical;
                return false;
            }
            return true;
        }



        /// <summary>
        /// Create a new Agent Group
        /// </summary>
        /// <param name="agentGroup"></param>
        /// <param name="environment"></param>
        /// <returns></returns>
        public static bool Create(skNetwork agentGroup, skEnvironment environment)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");

            if (environment == null)
                throw new ArgumentNullException("environment");

            // The environment's Guid is passed to the stored procedure as the owner of the new
            // group.
            Guid masterGuid = environment.Guid;

            // Create Agent Group
            String error = StoredProcedures.CreateskNetworkWithName( Core.Instance.databaseConnection, agentGroup.Guid, masterGuid, agentGroup.Name);
            // A null or empty string returned by the create procedure is treated as failure. The
            // later steps run in order, and the method returns false at the first one that fails;
            // it does not undo any database change made by the earlier steps.
            if (String.IsNullOrEmpty(error))
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString( "__err__network_failed_create__" );
                return false;
            }

            // Already got guid
            agentGroup.DBState = skEntity.eDBState.Workspace;


            // Assign it to Master
            if ( !AssignToMaster( environment.Masters[0] as skMaster, agentGroup ))
            {
                // LastErrorMessage is changed during upper call
                return false;
            }
            
            /* Generate skNetwork_Supervisor_Configuration */
            if (!GenerateAgentConfiguration(agentGroup, environment))
            {
                // LastErrorMessage is changed during upper call
                return false;
            }

            // Assign policy
            if ( !AssignFirstPolicy( agentGroup, environment ) )
            {
                // LastErrorMessage is changed during upper call
                return false;
            }

            // CheckIn and Commit all changes
            if ( !CheckIn( agentGroup, true ))
            {
                // LastErrorMessage is changed during upper call
                return false;
            }

            // The group reaches the cache only after CheckIn has set it to Production; on any
            // earlier failure it is not cached.
            updateInternalList(agentGroup);

            return true;
        }


        /// <summary>
        /// Delete an agent group from database
        /// </summary>
        /// <param name="agentGroup">The group to delete</param>
        /// <returns>True if successful, False otherwise</returns>
        public static bool Delete(skNetwork agentGroup)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");

            // Loads the group's links when the caller's object has no enforcement links, so the
            // configuration batch can still be found and removed after the group row is gone.
            if (agentGroup.enforcementCollection == null || agentGroup.enforcementCollection.Count == 0)
            {
                GetAgentGroupData(agentGroup);
            }

            AgentConfiguration conf =  GetAgentConfiguration(agentGroup, false);

            // The configuration is read before the group is removed because the group's link is
            // the only way to find the batch Guid. A non-zero return from the remove procedure
            // means failure.
            if (StoredProcedures.RemoveskNetwork(Core.Instance.databaseConnection, agentGroup) != 0)
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString("__err__network_failed_remove__");
                return false;
            }

            if (conf != null)
            {                
                // The configuration batch is removed after the group.
                CtxStoredProcedures.removeBatch(Core.Instance.databaseConnection, conf.Guid, eBatchType.agentConfiguration);                
            }

            // List.Remove uses the type's equality, so it removes the entry only when the cache
            // holds an object that equals the argument.
            NetworkList.Remove(agentGroup);

            return true;
        }


        /// <summary>
        /// UnAssign an agent group from a master
        /// </summary>
        /// <param name="master">Master linked to agent group</param>
        /// <param name="agentGroup">Agent group to unassign</param>
        /// <returns>True if successful, False otherwise</returns>
        public static bool UnAssignFromMaster( skMaster master, skNetwork agentGroup )
        {
            if (master == null)
                throw new ArgumentNullException("master");

            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");


            IDatabaseClient connection = Core.Instance.databaseConnection;

            skAgents agentCollection = new skAgents();
            // Only the link between the group and the master's agents collection is removed; the
            // group row, its rank among the other groups and the cache are left as they are.
            agentCollection.Guid = master.WanServerNetworkConfiguration.AgentsCollection;

            // Un Assign agentGroup to master::Agents Collection
            if (NetworkStoredProcedures.UnassignNetwork(connection, agentCollection, agentGroup) != 0)
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString("__err__network_failed_unassign_master__");
                return false;
            }

            return true;
        }


        // Create a new AgentConfiguration for a given Agent Group
        public static bool GenerateAgentConfiguration(skNetwork network, skEnvironment environment)
        {
            // The starting state decides the bracketing. A group in Production is checked out
            // first, without its configuration, and checked back in at the end. A group already in
            // Workspace, as during Create, gets only an in-memory link that its caller's CheckIn
            // later persists.
            skEntity.eDBState agentGroupState = network.DBState;

            // Check Out Agent Group
            if (agentGroupState == skEntity.eDBState.Production)
            {
                if (!CheckOut(network, false))
                {
                    // LastErrorMessage is changed during upper call
                    return false;
                }
            }

            // Load all AgentConfiguration
            String sAgentGroupConfigurationName = network.Name + AGENT_GROUP_CONF_SUFFIX;
            AgentConfigurationCollection fullConfiguration = new AgentConfigurationCollection();

            // Loads every agent configuration batch of the environment; a non-zero return means
            // failure, and then no error message is set here.
            if (CtxStoredProcedures.GetBatchs(Core.Instance.databaseConnection, fullConfiguration, typeof(AgentConfiguration), eBatchType.agentConfiguration, environment.Guid) != 0)
            {
                return false;
            }


            AgentConfiguration agentConfiguration = null;

            // Is AGENT_GROUP_CONF_SUFFIX configuration exist
            foreach ( AgentConfiguration it in fullConfiguration )
            {
                // Looks for an existing batch named after the group, e.g. "Lab_extConf" for group
                // "Lab", using a culture-invariant, case-sensitive comparison, and reuses the
                // first match.
                if ( String.Compare( it.Name, sAgentGroupConfigurationName, StringComparison.InvariantCulture ) == 0 )
                {
                    agentConfiguration = it;
                    break;
                }
            }


            // Create AgentConfiguration
            if ( agentConfiguration == null )
            {
                agentConfiguration = new AgentConfiguration();
                // The new batch is created from a fresh AgentConfiguration, so it does not carry
                // the group-based name yet; CheckIn with commit sets that name later through
                // UpdateBatchs.
                agentConfiguration.Guid = CtxStoredProcedures.createBatch( Core.Instance.databaseConnection, agentConfiguration.Name, eBatchType.agentConfiguration, environment.Guid );
            }

            // An empty Guid means that no usable batch was obtained; a group checked out above is
            // checked back in without committing, and the call fails.
            if (agentConfiguration.Guid == Guid.Empty)
            {
                // CheckIn Back to Context if necessary
                if (agentGroupState == skEntity.eDBState.Production)
                {
                    CheckIn(network, false);
                }

                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.FormatString("__err_network_failed_generate_conf__", network.DisplayName);
                return false;
            }
            else
            {
                // Create skNetwork_Supervisor_Configuration
                NetworkConfigurationLink link = new NetworkConfigurationLink();
                link.configurationGuid = agentConfiguration.Guid;
                // The link ties the configuration to the reserved default context, the same
                // context GetPolicyLink expects for policy links.
                link.contextGuid       = ReservedGuid.DEFAULT_TEST_GUID;
               
                // Replacing the whole collection keeps exactly one enforcement link, which
                // GetAgentConfiguration requires in order to return a configuration.
                network.enforcementCollection.Clear();
                network.enforcementCollection.Add( link );

                // Restore skNetwork to previous state, if a checkout was performed
                if (agentGroupState == skEntity.eDBState.Production)
                {
                    // Commits the new link only when this method did the checkout itself; in
                    // Workspace state the commit is left to the caller.
                    CheckIn( network, true );
                }

                return true;
            }
        }


        /// <summary>
        /// Assign an agent group to a master
        /// </summary>
        /// <param name="master"></param>
        /// <param name="agentGroup"></param>
        /// <returns></returns>
        private static bool AssignToMaster( skMaster master, skNetwork agentGroup )
        {
            if ( master == null )
                throw new ArgumentNullException( "master" );

            if ( agentGroup == null )
                throw new ArgumentNullException( "agentGroup" );


            IDatabaseClient connection = Core.Instance.databaseConnection;

            skAgents agentCollection = new skAgents();
            // New groups go first. IncrementRank moves every group already assigned to rank 2 and
            // up, and then this group is assigned at rank 1, e.g. three existing groups become
            // ranks 2, 3 and 4 and the new group gets 1.
            agentCollection.Guid = master.WanServerNetworkConfiguration.AgentsCollection;

            // increment Rank
            if (!IncrementRank(connection, agentCollection))
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString( "__err__network_failed_update_rank__" );
                return false;
            }

            // Assign agentGroup to master::Agents Collection
            if ( NetworkStoredProcedures.AssignNetwork( connection, agentCollection, agentGroup, 1 ) != 0 )
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString( "__err__network_failed_assign_master__" );
                return false;
            }
            return true;
        }


        /// <summary>
        /// Links the group to the first policy the environment returns. This only changes the
        /// in-memory collection, which Create's CheckIn then commits.
        /// </summary>
        private static bool AssignFirstPolicy( skNetwork agentGroup, skEnvironment env )
        {
            PolicyCollection policies;

            if ( !Policy.GetPoliciesFromBdd( env, out policies, false ) )
            {
                return false;
            }

            // An environment without any policy cannot give a new group its required policy, so
            // creation fails here.
            if (policies.Count == 0)
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString( "__err__network_no_policy_found__" );
                return false;
            }

            // Assign first policy
            return AssignPolicy( agentGroup, policies[0] as skPolicy );
        }

        /// <summary>
        /// Returns the group's single policy link, normalizing the collection first if needed, or
        /// null when the group has no policy link.
        /// </summary>
        public static NetworkPolicyLink GetPolicyLink( skNetwork agentGroup, bool update )
        {
            if ( agentGroup.policiesCollection == null || agentGroup.policiesCollection.Count == 0 )
            {
                return null;
            }

            // With update true, only groups in Production are handled; a checked-out group returns
            // null so that a checkout held elsewhere is not committed here.
            if (update && agentGroup.DBState != skEntity.eDBState.Production)
            {
                return null;
            }

            // Normalization is needed when there is more than one link, or when the only link is
            // not in the default context. For example, links to policies A and B become a single
            // link to A in the default context.
            if ( agentGroup.policiesCollection.Count > 1 ||
                ( agentGroup.policiesCollection.Count == 1 && (agentGroup.policiesCollection[0] as NetworkPolicyLink).contextGuid != ReservedGuid.DEFAULT_TEST_GUID ) )
            {
                if (update)
                {
                    if (!CheckOut(agentGroup, true))
                    {
                        return null;
                    }
                }

                // Only the policy Guid of the first link is kept; AssignPolicy rebuilds the link
                // with the default context.
                NetworkPolicyLink policyLink = agentGroup.policiesCollection[0] as NetworkPolicyLink;
                skPolicy policy = new skPolicy();
                policy.Guid = policyLink.policyGuid;

                // Remove unused link, set first policy in skNetwork policyCollection
                AssignPolicy( agentGroup, policy );

                // With update false, the normalization stays in memory and nothing is written or
                // checked in.
                if (update)
                {
                    CheckIn( agentGroup, true );
                }
            }

            return agentGroup.policiesCollection[0] as NetworkPolicyLink;
        }


        public static bool AssignPolicy( skNetwork agentGroup, skPolicy policy )
        {
            // Set link skNetwork <-> skPolicy
            NetworkPolicyLink policyLink = new NetworkPolicyLink();
            // Every link made here uses the reserved default context, which is the form
            // GetPolicyLink treats as already normalized.
            policyLink.policyGuid = policy.Guid;
            policyLink.contextGuid = ReservedGuid.DEFAULT_TEST_GUID;

            // Link only one skPolicy per Network
            agentGroup.policiesCollection.Clear();
            // Clearing first keeps at most one policy link per group; nothing is written to the
            // database until CheckIn commits.
            agentGroup.policiesCollection.Add( policyLink );
            return true;
        }


        public static AgentConfiguration GetAgentConfiguration( skNetwork agentGroup, bool loadData )
        {
            // Must have a skNetwork_Supervisor_Configuration
            if (agentGroup.enforcementCollection == null || agentGroup.enforcementCollection.Count != 1)
            {
                return null;
            }

            // Only the first link is considered, and an entry of another link type yields null
            // just as a missing or multiple link does.
            NetworkConfigurationLink link = agentGroup.enforcementCollection[0] as NetworkConfigurationLink;

            // Something is wrong
            if (link == null)
            {
                return null;
            }

            // instanciate if needed
            if (link.EnforcementConfiguration == null)
            {
                // The configuration object is created once and stored on the link, so later calls
                // return the same instance together with any data loaded into it.
                link.EnforcementConfiguration = new AgentConfiguration();
                link.EnforcementConfiguration.Guid = link.configurationGuid;
                link.EnforcementConfiguration.Name = agentGroup.Name + AGENT_GROUP_CONF_SUFFIX;
            }

            // Load configuration data model if needed
            if (loadData && CtxStoredProcedures.GetDataBatchs(Core.Instance.databaseConnection, link.EnforcementConfiguration, eBatchType.agentConfiguration) != 0)
            {
                // With loadData true, the batch content is reloaded from the database on each
                // call; if loading fails, null is returned and a critical error is recorded.
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString("__err__network_failed_load_data__");
                return null;
            }

            return link.EnforcementConfiguration;
        }


        /// <summary>
        /// Check out Agent Group from database and set its state to workspace
        /// </summary>
        /// <param name="agentGroup">Agent Group to checkout</param>
        /// <param name="checkoutConf">Check out Group configuration ?</param>
        /// <returns>True if successful, False otherwise</returns>
        public static bool CheckOut(skNetwork agentGroup, bool checkoutConf)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");

            // A non-zero return means the group could not be checked out; the procedure is called
            // before any local state changes.
            if (StoredProcedures.CheckOutskEntity(Core.Instance.databaseConnection, agentGroup) != 0)
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString("__err__network_failed_check_out__");
                return false;
            }

            // Reloads the group's data after checkout so that its links and fields match the
            // database before any edits.
            if ( !StoredProcedures.GetDataskEntity( Core.Instance.databaseConnection, null, agentGroup ))
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString("__err__network_failed_load_data__");
                return false;
            }

            // With checkoutConf true, the group must have exactly one configuration link. That
            // batch is checked out too, and its data is then loaded through GetAgentConfiguration
            // with loadData true.
            AgentConfiguration agentConfiguration = GetAgentConfiguration( agentGroup, false );
            if (checkoutConf)
            {
                if ( agentConfiguration == null )
                {
                    return false;
                }
                else if (CtxStoredProcedures.CheckOutBatchs(Core.Instance.databaseConnection, agentConfiguration, eBatchType.agentConfiguration) != 0)
                {
                    _LastErrorSeverity = eMessageSeverity.Critical;
                    _LastErrorMessage = Messages.GetString("__err__network_failed_check_out__");
                    return false;
                }

                // Update skNetwork_Supervisor_Configuration link model
                agentConfiguration = GetAgentConfiguration(agentGroup, true);
                if (agentConfiguration == null)
                {
                    return false;
                }
            }
            

            // The Workspace state is set only after every step has succeeded; updateInternalList
            // then keeps this copy in the cache over later reloads.
            agentGroup.DBState = skEntity.eDBState.Workspace;
            updateInternalList(agentGroup);
            return true;
        }

        public static bool CheckIn( skNetwork agentGroup, bool commitChanges )
        {
            if ( agentGroup == null )
                throw new ArgumentNullException( "agentGroup" );

            // The configuration is looked up first because both the commit path and the final
            // batch check-in act on it, so the group needs its single configuration link.
            AgentConfiguration agentConfiguration = GetAgentConfiguration( agentGroup, false );

            // Check if agent group is valid
            if ( commitChanges )
            {
                // CheckValidityBeforeCheckIn returns a message key, and an empty result means
                // valid; the key is localized into the last error and nothing is written.
                String error = agentGroup.CheckValidityBeforeCheckIn();
                if ( !String.IsNullOrEmpty( error ) )
                {
                    _LastErrorMessage = Messages.GetString( error );
                    _LastErrorSeverity = eMessageSeverity.Critical;
                    return false;
                }

                // Update skNetwork model
                if ( StoredProcedures.UpdateskNetwork( Core.Instance.databaseConnection, agentGroup ) != 0 )
                {
                    _LastErrorSeverity = eMessageSeverity.Critical;
                    _LastErrorMessage = Messages.GetString( "__err__network_failed_update__" );
                    return false;
                }

                // Update skNetwork_Supervisor_Configuration name
                agentConfiguration.Name = agentGroup.Name + AGENT_GROUP_CONF_SUFFIX;
                // Commit writes the group row first and then renames its configuration batch to
                // match the current group name, e.g. after Rename to "Lab2" the batch becomes
                // "Lab2_extConf".
                if ( CtxStoredProcedures.UpdateBatchs( Core.Instance.databaseConnection, agentConfiguration, eBatchType.agentConfiguration ) != 0 )
                {
                    _LastErrorSeverity = eMessageSeverity.Critical;
                    _LastErrorMessage = Messages.GetString( "__err__network_failed_update__" );
                    return false;
                }
            }

            // Check in skNetwork
            if ( StoredProcedures.CheckInskEntity( Core.Instance.databaseConnection, agentGroup ) != 0 )
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString( "__err__network_failed_check_in__" );
                return false;
            }

            // Check in skNetwork_Supervisor_Configuration
            if ( CtxStoredProcedures.CheckInBatchs( Core.Instance.databaseConnection, agentConfiguration, eBatchType.agentConfiguration ) != 0 )
            {
                _LastErrorSeverity = eMessageSeverity.Critical;
                _LastErrorMessage = Messages.GetString( "__err__network_failed_check_in__" );
                return false;
            }

            // Mark as found in database
            agentGroup.DBState = skEntity.eDBState.Production;
            // Setting Production before updating the cache means the next reload of this Guid may
            // replace the cached object.
            updateInternalList( agentGroup );
            return true;
        }


        // Update rank of all stored Agent Groups
        private static bool IncrementRank( IDatabaseClient connection, skAgents agents )
        {
            // SkRank range from 1 to XX
            int       incremeantRank = 1;
            NetworkCollection networks;
            // Ranks are given in the order the groups are returned, starting at 2, so earlier
            // ranks are not kept. The loop stops at the first failed update and leaves the ranks
            // already written.
            if ( NetworkStoredProcedures.GetNetworks( Core.Instance.databaseConnection, agents, true, out networks ) )
            {
                foreach ( skNetwork  network in networks )
                {
                    // Increment SkRank begining with upper incremeantRank
                    incremeantRank++;
                    if ( !UpdateRank( connection, agents, network, incremeantRank ) )
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Public entry point that resolves the master's agents collection Guid. All overloads end
        /// in the stored procedure call below, which writes the new rank.
        /// </summary>
        public static bool UpdateRank( skMaster master, skNetwork agent, int rank )
        {
            if ( master == null )
                throw new ArgumentNullException( "master" );

            if ( agent == null )
                throw new ArgumentNullException( "agent" );


            IDatabaseClient connection = Core.Instance.databaseConnection;

            return UpdateRank( connection, master, agent, rank);
        }

        private static bool UpdateRank(skAgents agentCollection, skNetwork agent, int rank)
        {
            IDatabaseClient connection = Core.Instance.databaseConnection;

            return UpdateRank(connection, agentCollection, agent, rank);
        }

        private static bool UpdateRank( IDatabaseClient connection, skMaster master, skNetwork agent, int rank)
        {
            skAgents agentCollection = new skAgents();
            agentCollection.Guid = master.WanServerNetworkConfiguration.AgentsCollection;

            return UpdateRank( connection, agentCollection, agent, rank );
        }

        /// <summary>
        /// Sets an agent group rank in the agents collection
        /// </summary>
        /// <param name="connection">The database connction</param>
        /// <param name="agentCollection">The collection</param>
        /// <param name="agent">The agent group</param>
        /// <param name="rank">The new rank</param>
        /// <returns>True if successfull, false otherwise</returns>
        private static bool UpdateRank( IDatabaseClient connection, skAgents agentCollection, skNetwork agent, int rank )
        {
            // The result of the stored procedure is returned unchanged; no error message is set on
            // failure.
            return StoredProcedures.UpdateRank( connection, agentCollection, agent, rank );
        }

        #endregion


        #region Variables


        /// <summary>
        /// Rename an agent group
        /// The change is only applicable once applied
        /// </summary>
        /// <param name="agentGroup">The agent group to rename</param>
        /// <param name="newName">The group's new name</param>
        /// <returns>True if successful, False otherwise</returns>
        public static bool Rename( skNetwork agentGroup, String newName )
        {
            if ( agentGroup == null )
                throw new ArgumentNullException( "agentGroup" );

            // Changes only the in-memory name and the cache entry. The database row and the
            // configuration batch name are updated when CheckIn commits, and no duplicate check is
            // made here, which NameExists provides.
            agentGroup.Name = newName;
            updateInternalList(agentGroup);
            return true;
        }

        #endregion

        #region IdentifiersRelated
        /// <summary>
        /// Checks if an hostname exists
        /// </summary>
        /// <param name="identifiers">The identifiers to search in</param>
        /// <param name="hostname">The hostname to test</param>
        /// <returns>True if found, false otherwise</returns>
        public static bool HostnameExists(Dictionary<string, NetworkIdentifier> identifiers, string hostname)
        {
            // Looks up the hostname as a dictionary key, so matching follows the dictionary's key
            // comparer; a null hostname makes ContainsKey throw.
            if (identifiers.ContainsKey(hostname))
            {
                NetworkIdentifier id = identifiers[hostname];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Add an hostname
        /// </summary>
        /// <param name="agentGroup">The targeted group</param>
        /// <param name="hostname">The hostname</param>
        /// <returns>The newly created identifier, null if fails</returns>
        public static NetworkIdentifier AddHostname(skNetwork agentGroup, string hostname)
        {
            if (agentGroup == null)
                throw new ArgumentNullException("agentGroup");

            if (String.IsNullOrEmpty(hostname))
                throw new ArgumentNullException("hostname");


            // Each call builds a new identifier holding one Host of type Hostname, so adding the
            // same hostname twice creates two identifiers.
            NetworkIdentifier identifier = new NetworkIdentifier();

            Host host = new Host(hostname);
            host.Type = eHostType.Hostname;

            identifier.IPAddress.Add(host);
            // The identifier is appended to the group's in-memory identifier list; it is stored
            // only when the group is later committed.
            agentGroup.WanWiviserConfiguration.Identifier.Add(identifier);
            return identifier;
        }

        public static bool DeleteHostname(skNetwork agentGroup, NetworkIdentifierCollection identifiers)
        {
            if (agentGroup == null)
                throw new ArgumentException("agentGroup");

            if (identifiers == null)
                throw new ArgumentException("identifiers");

            // Removes each given identifier from the group's list in memory; the method returns
            // true whether or not any of them was present.
            foreach (NetworkIdentifier identifier in identifiers)
            {
                // Remove identifier
                agentGroup.WanWiviserConfiguration.Identifier.Remove(identifier);
            }
            return true;
        }
        #endregion
    }
}
