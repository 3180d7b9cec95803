/*
 * Builds and refreshes the panel's tree of pool, environments, masters, slaves, policies and
 * networks from stored-procedure results, reusing existing nodes so a reload keeps node identity
 * and selection. LoadPool fetches the first pool and hands it to LoadExistingPool, which places
 * the fixed container nodes and then calls LoadCollection for environments. LoadCollection
 * dispatches each entity to a Load or LoadExisting handler through InvokeProc, and the handlers
 * call LoadCollection again for their own children. Sort then orders every level by text, while
 * GetFirstNoneStaticNode keeps the fixed containers on top and drops those the licence version
 * lacks. Each node carries its entity or collection in Tag, and the Tag type is how later loads
 * find existing children; _hiddenNodes and _EnvironmentMainPanel.Object are shared state updated
 * along the way.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using DalsaVio;
using DalsaVio.VelraBex;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.Cipher;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	///    Panel for the plugin EnvironmentManager
	/// </summary>
	public sealed partial class EnvironmentManagerCommandPanel : VelraBexPanel
	{
        #region //<- LoadExisting / Load / New -> 

        /// <summary>
        /// Synchronises one level of nodes with the innertype children of parent and returns the
        /// fetched collection. It returns null when nodes or parent is null, when the fetch yields
        /// nothing usable, or when an outer exception is caught. Entities that already have a node
        /// are refreshed in place, and their collection slot is swapped for the node's existing Tag
        /// object, so callers keep the objects the tree already references; new entities get a node
        /// built by the "Load" handler.
        /// </summary>
        DalsaVioCollectionBase LoadCollection(System.Windows.Forms.TreeNodeCollection nodes, skEntity parent, Type innertype)
        {
            try{
                if((nodes == null) || (parent==null))
                    return null;
                // The result must be a DalsaVioCollectionBase; any other result, including null,
                // makes the method return null without touching nodes.
                DalsaVioCollectionBase items = InvokeStoredProc("Get", innertype, parent) as DalsaVioCollectionBase;
                if(items == null)
                    return null;
                this.RemoveGhosts(nodes, items, innertype);
                // Captures the object shown in the main panel so that, when its Guid reappears in
                // items, the panel can be pointed at the object the tree now holds.
                skEntity mainPanelObj = null;
                if( (_EnvironmentMainPanel.Object != null) && (_EnvironmentMainPanel.Object is skEntity) )
                    mainPanelObj = _EnvironmentMainPanel.Object as skEntity;
                // hm maps a collection index to the existing Tag object that must replace the
                // freshly fetched entity at that index. The replacements are applied after the
                // loop, so items is not written to while it is being enumerated.
                Hashtable hm = new Hashtable();
                // current is the index of r within items. It must advance exactly once per entity,
                // including null entries and skipped nodes, so the hm keys line up with items.
                int current =0;

                foreach(skEntity r in items)
                {
                    try{
                        TreeNode node = null;
                        // A null entry is skipped but still counted, which keeps later indices
                        // aligned.
                        if(r == null) {
                            current++;  
                            continue;
                        }
                        // A node already representing r means refresh rather than creation.
                        if( (node = EntityExist(nodes, r)) != null)
                        {
                            // update
                            if( (node.Tag as skEntity)!=null){
                                // Data is re-copied only when the fetched row is not in the Normal
                                // state and its DatabaseMD5 differs from the cached one. Otherwise
                                // only DBState and the node display are refreshed.
                                if(r.DBState != skEntity.eDBState.Normal && !DalsavioObject.Md5Equals(((skEntity)(node.Tag)).DatabaseMD5, r.DatabaseMD5))
                                {
                                    ((skEntity)(node.Tag)).Clone(r);
                                    InvokeStoredProc("GetData", typeof(skEntity), (skEntity)(node.Tag), r);
                                    
                                    ((skEntity)(node.Tag)).UncheckedVersion = r.UncheckedVersion;
                                    // When the cached object has no hash yet, it gets its own copy
                                    // of r's hash array rather than a shared reference, so later
                                    // changes to one array do not reach the other.
                                    if( ((skEntity)(node.Tag)).DatabaseMD5 == null && r.DatabaseMD5 != null)
                                    {
                                        ((skEntity)(node.Tag)).DatabaseMD5 = new Byte[r.DatabaseMD5.Length];
                                        Buffer.BlockCopy(r.DatabaseMD5, 0, ((skEntity)(node.Tag)).DatabaseMD5, 0, ((skEntity)(node.Tag)).DatabaseMD5.Length);
                                    }
                                }
                                ((skEntity)(node.Tag)).DBState = r.DBState;
                                // Dispatches to the LoadExisting handler for innertype with the
                                // parent and the already existing node, which refreshes text, icon
                                // and child containers without recreating the node.
                                this.InvokeProc("LoadExisting", innertype, (skEntity)(node.Tag), new LoadEntityEventArgs(parent, node));
                                // If the main panel shows the same entity by Guid, it is repointed
                                // at the node's object so both views share one instance.
                                if(mainPanelObj != null && ((skEntity)(node.Tag)).Guid == mainPanelObj.Guid)
                                    _EnvironmentMainPanel.Object = ((skEntity)(node.Tag));
                                // Records that items at this index must be replaced by the node's
                                // object.
                                hm[current] = (skEntity)(node.Tag);
                            }
                            else { current++; continue; }
                        }
                        else{   // creation
                            // Creation path: the "Load" handler for innertype builds a new node or
                            // returns null. Only a non-null node is added to this level and
                            // triggers GetData for the new entity.
                            node = this.InvokeProc("Load", innertype, r, new LoadEntityEventArgs(parent)) as TreeNode;
                            if(node != null){
                                nodes.Add(node);
                                InvokeStoredProc("GetData", typeof(skEntity), null, r);
                            }
                            // For a new entity the fetched object itself is what the tree holds,
                            // so the main panel is repointed to r directly.
                            if(mainPanelObj != null && r.Guid == mainPanelObj.Guid)
                                _EnvironmentMainPanel.Object = r;
                        }
                    }catch(Exception e)
                    {
                        // A failure on one entity is logged and the loop moves on to the next one;
                        // current is still incremented below.
                        Logger.Instance.ShowException(e);
                    }
                    current++;
                    
                }
                // Applies the deferred replacements. For example, if existing nodes matched
                // entities 0 and 2, then items[0] and items[2] become the node Tag objects, while
                // a new entity at 1 stays the fetched one.
                foreach (DictionaryEntry entry in hm) {
                    items[(int)entry.Key] = entry.Value;
                }
                return items;
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// Returns the licence version flags that govern a level of nodes, taken from the nearest
        /// qualifying ancestor. An environment gives its per-environment version and a pool gives
        /// the global version. An empty collection or no such ancestor gives 0.
        /// </summary>
        static eVersion GetParentEnvVersion(TreeNodeCollection nodes)
        {
            eVersion eVer = 0;
            if(nodes == null || nodes.Count <=0)
                return eVer;
            // Only nodes[0] is inspected, since all nodes in one collection share the same
            // ancestors.
            TreeNode parentNode = GetParentNodeFromType(nodes[0], new Type[]{typeof(skEnvironment)});

            // An environment above the level takes priority; the pool is only used when there is
            // none.
            if(parentNode == null)  // we try find pool
                 parentNode = GetParentNodeFromType(nodes[0], new Type[]{typeof(skPool)});

            if(parentNode == null)
                return eVer;
           
            skEnvironment env = parentNode.Tag as skEnvironment;
            if(env != null)
                eVer = TypeCore.Instance.LicManager.GetEnvVersion(env.Guid);
            else if(parentNode.Tag is skPool)
                eVer = TypeCore.Instance.LicManager.GlobalVersion; // Pool have all versions
            return eVer;
        }


        /// <summary>
        /// Walks the fixed containers expected at the head of a level and returns the index of the
        /// first node after them, where sorting starts. The order checked is policies, cipher,
        /// antivirus, agent configuration, batches, agent management, networks, matching the insert
        /// order used by the pool and environment loaders. Cipher, antivirus and batch containers
        /// are removed instead of counted when the version lacks the matching flag.
        /// </summary>
        static int GetFirstNoneStaticNode(TreeNodeCollection nodes)
        {
            // When the version is 0, every flag test below fails, so any cipher, antivirus or
            // batch container found here is removed.
            eVersion eVer = EnvironmentManagerCommandPanel.GetParentEnvVersion(nodes);
            int current  = 0;
            if(nodes.Count > current && nodes[current].Tag is PolicyCollection )
                current++;
            if(nodes.Count > current && nodes[current].Tag is CipherPolicyCollection )
            {
                if((eVer & eVersion.CipherVersion) == 0)  { // ro versions
                    // After a removal current is not advanced, so the node that moved up into this
                    // position is checked by the following tests.
                    nodes.Remove(nodes[current]);
                }
                else
                    current++;
            }
            if(nodes.Count > current && nodes[current].Tag is AntiVirusConfCollection )
            {
                if((eVer & eVersion.AntiVirus) == 0)  { // ro versions
                    nodes.Remove(nodes[current]);
                }
                else
                    current++;
            }
            if(nodes.Count > current && nodes[current].Tag is AgentConfigurationCollection)
                current++;
            if(nodes.Count > current && nodes[current].Tag is skBatchCollection )
            {
                // The batch container is kept if any one of the bypass or batch flags is present.
                if((eVer & (eVersion.SmartControlBypass | eVersion.DeviceControlBypass | eVersion.IPSBypass | eVersion.LoginPasswordBypass | eVersion.Batch | eVersion.SmartControlBypass)) == 0)  { // ro versions
                    nodes.Remove(nodes[current]);
                }
                else
                    current++;
            }
            if(nodes.Count > current && nodes[current].Tag is skAgentMngt)
                current++;
            if(nodes.Count > current && nodes[current].Tag is NetworkCollection)
                current++;
            return current;
        }

        /// <summary>
        /// Sorts each level of the subtree alphabetically by Text, leaving the leading fixed
        /// containers in place, then recurses into every child collection.
        /// </summary>
        void Sort(System.Windows.Forms.TreeNodeCollection nodes)
        {
            try{
                if(nodes == null || nodes.Count <=0)
                    return;
                // Sorting begins after the fixed containers; this call may also remove containers
                // the version does not allow.
                int current = EnvironmentManagerCommandPanel.GetFirstNoneStaticNode(nodes);
                
                // simple order.
                for(int i = current; i < nodes.Count; ++i)
                {
                    // swapped stays true only when a full pass made no exchange, which is the
                    // signal to stop.
                    bool swapped = true;
                    for(int j = current; j < nodes.Count-1; ++j)
                    {
                        TreeNode currentNode = nodes[j];
                        TreeNode nextNode = nodes[j+1];
                        // String.Compare uses the current culture and is case-sensitive, so the
                        // order follows that culture's rules.
                        if(String.Compare(currentNode.Text, nextNode.Text) > 0)
                        {
                            // we remove the unselected node. the wrose is the simplest !!!
                            if(currentNode.IsSelected)
                            {
                                // The selected node must not leave the tree, so the unselected
                                // next node is taken out and reinserted ahead of it. Both branches
                                // yield the same order.
                                nodes.Remove(nextNode);
                                nodes.Insert(j, nextNode);
                            }
                            else{
                                // Removing currentNode shifts nextNode down to j, so inserting at
                                // j+1 places currentNode just after it.
                                nodes.Remove(currentNode);
                                nodes.Insert(j+1, currentNode);
                            }
                            swapped = false;
                        }
                    }
                    if(swapped)
                        break;
                }
                // recall fo child 
                foreach(TreeNode node in nodes)
                    Sort(node.Nodes);

            }catch(Exception e)
            {
                // A failure is logged and leaves the level partly sorted.
                Logger.Instance.ShowException(e);
            }
        }
        
        /// <summary>
        /// Refreshes the pool node and its children, then sorts the tree and restores the previous
        /// selection. Depending on DisplayPool, the pool-level containers (policies, cipher,
        /// antivirus, batches) live either directly under node or in the detached _hiddenNodes
        /// node, and they are moved between the two when the setting changes. Returns node, or null
        /// on bad input or error.
        /// </summary>
        public TreeNode LoadExistingPool(System.Windows.Forms.TreeNodeCollection nodes, TreeNode node, skPool pool)
        {
            // The licence manager update runs before any version flag is read below or in the
            // environment loaders.
            UpdateLicenceManager();
            // The finally block pairs BeginUpdate with EndUpdate on every exit path, including the
            // early return.
            this.treeView1.BeginUpdate();
            // The selection is saved here and reassigned in finally, after the reload and the sort
            // have moved nodes around.
            TreeNode savedselected = this.treeView1.SelectedNode;

            try{
                if(nodes == null || node == null || node.Nodes == null || pool==null)
                    return null;

                TreeNode hosting = null;

                // current is the insert position for the next fixed container in hosting, so the
                // containers end up at the front in policies, cipher, antivirus, batches order.
                int current = 0;
                int i;
                TreeNode copiedNode;
                TreeNode node2;
                // When the setting is Off, containers held in _hiddenNodes are moved back to the
                // front of node and _hiddenNodes is dropped. Any container absent there is created
                // below directly under node.
                if(Core.Instance.Configuration.DisplayPool == eOnOff.Off)
                {
                    // remove all hiding show node 
                    if(_hiddenNodes != null)
                    {
                        for(i=0;i<_hiddenNodes.Nodes.Count; i++)
                        {
                            if( _hiddenNodes.Nodes[i].Tag is PolicyCollection ||
                                _hiddenNodes.Nodes[i].Tag is CipherPolicyCollection ||
                                _hiddenNodes.Nodes[i].Tag is AntiVirusConfCollection ||
                                _hiddenNodes.Nodes[i].Tag is skBatchCollection
                                )
                            {
                                copiedNode = _hiddenNodes.Nodes[i];
                                _hiddenNodes.Nodes.Remove(copiedNode);
                                node.Nodes.Insert(current, copiedNode);
                                // Removing a child shifts later children down, so i is decremented
                                // to examine the node that now occupies this index.
                                i--;
                                current ++;
                            }
                        }
                        _hiddenNodes = null;
                    }
                    hosting = node;
                }
                else
                {
                    // Otherwise the containers are moved from node into _hiddenNodes, which this
                    // method never adds to a tree, so they are kept but not listed under the pool.
                    if(_hiddenNodes == null)
                        _hiddenNodes = new TreeNode("hidden");

                    hosting = _hiddenNodes;
                    hosting.Tag = new skPool();
                    
                    for(i=0;i<node.Nodes.Count; i++)
                    {
                        if( node.Nodes[i].Tag is PolicyCollection ||
                            node.Nodes[i].Tag is CipherPolicyCollection ||
                            node.Nodes[i].Tag is AntiVirusConfCollection ||
                            node.Nodes[i].Tag is skBatchCollection
                            )
                        {
                            node2 = node.Nodes[i];
                            node.Nodes.Remove(node2);
                            _hiddenNodes.Nodes.Insert(current, node2);
                            current ++;
                            i--;
                        }
                    }
                }


                
                // The policies container is found by its Tag type and created if missing. Its Tag
                // is then replaced by the reloaded collection so the next lookup still finds it.
                TreeNode policiesNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(hosting, typeof(PolicyCollection));
                if(policiesNode == null)
                {
                    policiesNode = this.NewPoliciesNode(pool.Policies);
                    hosting.Nodes.Insert(current, policiesNode);
                }
                // If LoadCollection returns null, both pool.Policies and this Tag become null.
                pool.Policies = this.LoadCollection(policiesNode.Nodes, pool, typeof(skPolicy)) as PolicyCollection;
                policiesNode.Tag = pool.Policies;
                current ++;


                TreeNode CipherConfigurationsNode;
                // Cipher and antivirus containers are only created when the global licence version
                // carries their flag. An existing one is kept without being reloaded, and current
                // advances only when one is inserted.
                if(((eVersion)TypeCore.Instance.LicManager.GlobalVersion & eVersion.CipherVersion) != 0)
                {
                    CipherConfigurationsNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(hosting, typeof(CipherPolicyCollection));
                    if(CipherConfigurationsNode == null)
                    {
                        CipherConfigurationsNode = this.NewCipherNode();
                        hosting.Nodes.Insert(current, CipherConfigurationsNode);
                        current ++;
                    }
                }
                
                TreeNode antivirusConfigurationsNode;
                if(((eVersion)TypeCore.Instance.LicManager.GlobalVersion & eVersion.AntiVirus) != 0)
                {
                    antivirusConfigurationsNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(hosting, typeof(AntiVirusConfCollection));
                    if(antivirusConfigurationsNode == null)
                    {
                        antivirusConfigurationsNode = this.NewAvNode();
                        hosting.Nodes.Insert(current, antivirusConfigurationsNode);
                        current ++;
                    }
                }
                
                TreeNode batchesNode;
                // The batches container needs any full-version flag other than cipher and
                // antivirus. Nothing is inserted after it, so current is not advanced.
                if(((eVersion)TypeCore.Instance.LicManager.GlobalVersion & (eVersion.FullVersion &  ~eVersion.CipherVersion & ~eVersion.AntiVirus)) != 0)
                {
                    batchesNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(hosting, typeof(skBatchCollection));
                    if(batchesNode == null)
                    {
                        batchesNode = this.NewBatchNode();
                        hosting.Nodes.Insert(current, batchesNode);
                    }
                }
                
                
                // Environments always go directly under node, whichever node hosts the containers,
                // with the pool as their parent.
                pool.Environments = this.LoadCollection(node.Nodes, pool, typeof(skEnvironment)) as EnvironmentCollection;


                return node;

            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }finally{
                // The sort runs in finally so it also follows a partial load; it also strips
                // containers the version does not allow.
                this.Sort(node.Nodes);
                this.treeView1.SelectedNode = savedselected;
                this.treeView1.EndUpdate();

            }
            return null;
        }
        
        /// <summary>
        /// Reads the pools with a null argument, builds a node for the first pool only, fills it
        /// through LoadExistingPool and appends it to nodes. Returns null when no pool exists or on
        /// error.
        /// </summary>
        public TreeNode LoadPool(System.Windows.Forms.TreeNodeCollection nodes)
        {
            try{
                PoolCollection pools = StoredProcedures.GetskPool(Core.Instance.databaseConnection, null ) as PoolCollection;
                if(pools == null || pools.Count <= 0)
                    return null;
                TreeNode node = this.NewPoolNode(pools[0]);
                node= this.LoadExistingPool(nodes, node, pools[0]);
                nodes.Add(node);
                return node;
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
            
        }

        /// <summary>
        /// Gives the icon offset for a node: the numeric value of its entity's DBState. The loaders
        /// add it to a base image index so each state picks its own image; a state with value 1
        /// selects the image just after the base one. Null nodes and non-entity tags give 0.
        /// </summary>
        static int GetImageOffset(TreeNode node)
        {
            try{
                if(node == null || node.Tag == null || !(node.Tag is skEntity)  )
                    return 0;
                
                skEntity hosting = node.Tag as skEntity;
                if(hosting==null)
                    return 0;
                return (int)(hosting.DBState);
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
                
            }
            return 0;
        }

        /// <summary>
        /// Fills an environment node with text, tag and state icon, then its child containers in
        /// the order GetFirstNoneStaticNode expects, then its masters. Without the free-version
        /// permission for this environment, all children are cleared and the node is returned bare.
        /// </summary>
        public TreeNode LoadExistingskEnvironment(skEnvironment environment, LoadEntityEventArgs args)
        {
            try{
                if(args.Node == null || args.Node.Nodes == null || environment==null)
                    return null;

                args.Node.Text = environment.Name;
                // Tag must be set before the icon line, because GetImageOffset reads the state
                // from the Tag.
                args.Node.Tag = environment;
                args.Node.ImageIndex = (int)imageindex.environment+GetImageOffset(args.Node);
                args.Node.SelectedImageIndex = args.Node.ImageIndex;
                if(TypeCore.Instance.LicManager.isPermitEnv(environment.Guid, eVersion.FreeVersion ) == false ) {
                    args.Node.Nodes.Clear();
                    return args.Node;
                }

                // Errors while building children are logged here, and the node is still returned.
                try{
                    // current tracks where the next container goes: policies, cipher, antivirus,
                    // configurations, batches, then agent management or networks.
                    int current =0;

                    // - - - - policies 

                    TreeNode policiesNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(PolicyCollection));
                    if(policiesNode == null)
                    {
                        policiesNode = this.NewPoliciesNode(environment.Policies);
                        args.Node.Nodes.Insert(current, policiesNode);
                    }
                    environment.Policies = this.LoadCollection(policiesNode.Nodes, environment, typeof(skPolicy)) as PolicyCollection;
                    policiesNode.Tag = environment.Policies;
                    current ++;

                    // Cipher and antivirus containers are added only when this environment is
                    // permitted the feature. An existing one is not removed here;
                    // GetFirstNoneStaticNode may remove it during the sort, based on the
                    // environment's version.
                    if (TypeCore.Instance.LicManager.isPermitEnv(environment.Guid, eVersion.CipherVersion)) {
                        TreeNode configurationsN = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(CipherPolicyCollection));
                        if(configurationsN == null) {
                            configurationsN = this.NewCipherNode();
                            args.Node.Nodes.Insert(current, configurationsN);
                        }
                        current++;
                    }

                    if (TypeCore.Instance.LicManager.isPermitEnv(environment.Guid, eVersion.AntiVirus)) {
                        TreeNode configurationsN = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(AntiVirusConfCollection));
                        if(configurationsN == null) {
                            configurationsN = this.NewAvNode();
                            args.Node.Nodes.Insert(current, configurationsN);
                        }
                        current++;
                    }


                    TreeNode configurationsNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(AgentConfigurationCollection));
                    // addon
                    if(configurationsNode == null)
                    {
                        // The configurations container is always present and its Tag is rebound to
                        // the current collection, but its entries are not loaded through
                        // LoadCollection.
                        configurationsNode = EnvironmentManagerCommandPanel.NewConfigNode(environment.Configurations);
                        args.Node.Nodes.Insert(current, configurationsNode);
                    }
                    configurationsNode.Tag = environment.Configurations;
                    current ++;


                    if(TypeCore.Instance.LicManager.isPermitEnv(environment.Guid, eVersion.DeviceControlBypass | eVersion.LoginPasswordBypass | eVersion.IPSBypass | eVersion.Batch | eVersion.SmartControlBypass )) 
                    {
                        TreeNode batchesNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(skBatchCollection));
                        if(batchesNode == null)
                        {
                            batchesNode = this.NewBatchNode();
                            args.Node.Nodes.Insert(current, batchesNode);
                        }
                        current ++;
                    }
                    // advanced agent gestion 
                    if(environment.AdvancedAgentCollection)
                    {
                        TreeNode networksNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(NetworkCollection));
                        if(networksNode!=null)
                            networksNode.Remove();


                        
                        TreeNode agentgestionNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(skAgentMngt));
                        if(agentgestionNode == null)
                        {
                            agentgestionNode = this.NewAgentGestionNode();
                            args.Node.Nodes.Insert(current, agentgestionNode);
                        }
                        agentgestionNode.Tag = environment.AgentMngt;
                        this.LoadExistingAgentGestion(agentgestionNode, environment);
                    }
                    else{ // simple gestion
                        TreeNode agentgestionNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(skAgentMngt));
                        if(agentgestionNode!=null)
                            agentgestionNode.Remove();

                        TreeNode networksNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(NetworkCollection));
                        if(networksNode == null)
                        {
                            networksNode = this.NewNetworksNode(environment.AgentMngt.Networks);
                            args.Node.Nodes.Insert(current, networksNode);
                        }
                        // In simple mode the networks are loaded with the environment as their
                        // parent.
                        environment.AgentMngt.Networks = this.LoadCollection(networksNode.Nodes, environment, typeof(skNetwork)) as NetworkCollection;
                        networksNode.Tag = environment.AgentMngt.Networks;
                    }
                    // Either branch filled one slot, so current advances once.
                    current ++;

                    // Masters are loaded into the environment node's own children after the
                    // containers, so they are the entries that Sort orders.
                    environment.Masters = this.LoadCollection(args.Node.Nodes, environment, typeof(skMaster)) as MasterCollection;
                }catch(Exception e)
                {
                    Logger.Instance.ShowException(e);
                }
                return args.Node;

            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// Ensures the agent-management node has an agents container at index 0 and a networks
        /// container at index 1, and rebinds both tags. It then reloads the networks with the
        /// environment as parent; agents are only tagged, not loaded.
        /// </summary>
        private TreeNode LoadExistingAgentGestion(TreeNode node, skEnvironment environment)
        {
            try{
                // - - - agents
                TreeNode agentsNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(node, typeof(AgentCollection));
                if(agentsNode == null)
                {
                    agentsNode = this.NewAgentCollectionNode();
                    node.Nodes.Insert(0, agentsNode);
                }
                agentsNode.Tag = environment.AgentMngt.AgentGestions;

                // - - - networks
                TreeNode networksNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(node, typeof(NetworkCollection));
                if(networksNode == null)
                {
                    networksNode = this.NewNetworksNode(environment.AgentMngt.Networks);
                    node.Nodes.Insert(1, networksNode);
                }
                environment.AgentMngt.Networks = this.LoadCollection(networksNode.Nodes, environment, typeof(skNetwork)) as NetworkCollection;
                networksNode.Tag = environment.AgentMngt.Networks;
                return node;
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// Creates a new environment node, stores it in args.Node and fills it through
        /// LoadExistingskEnvironment. Masters, policies, networks and slaves below follow the same
        /// new-node-then-fill pattern. Their names pair the "Load" and "LoadExisting" verbs that
        /// LoadCollection hands to InvokeProc with the entity type.
        /// </summary>
        public TreeNode LoadskEnvironment(skEnvironment environment, LoadEntityEventArgs args)
        {
            try{
                if(environment==null)
                    return null;
                args.Node = NewEnvironmentNode();
                return this.LoadExistingskEnvironment(environment, args);
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// Fills a master node with its name, state icon, networks in simple agent mode, and
        /// slaves. args.Parent is cast to skEnvironment, so a null or non-environment parent
        /// throws; the method logs that and returns null.
        /// </summary>
        public TreeNode LoadExistingskMaster(skMaster master, LoadEntityEventArgs args)
        {
            try{
                if(args.Node == null || args.Node.Nodes == null || master==null)
                    return null;
                
                args.Node.Text = master.Name;
                args.Node.Tag = master;
                args.Node.ImageIndex = (int)imageindex.master+GetImageOffset(args.Node);
                args.Node.SelectedImageIndex = args.Node.ImageIndex;

                // The networks container is looked up by skAgents, because after the first load
                // that is the Tag type it carries.
                TreeNode agentNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(skAgents));
                if(!((skEnvironment)args.Parent).AdvancedAgentCollection)
                {
                    if(agentNode == null)
                    {
                        agentNode = this.NewNetworksNode(master.Networks);
                        args.Node.Nodes.Add(agentNode);
                    }
                    master.Networks = this.LoadCollection(agentNode.Nodes, master, typeof(skNetwork)) as NetworkCollection;
                    agentNode.Tag = new skAgents();
                    agentNode.ContextMenu = null; // a impossible fonctionnality
                } else if(agentNode != null)
                    agentNode.Remove();

                // Slaves are appended at the end, not inserted by index, and are present in both
                // agent modes.
                TreeNode slaveNode = EnvironmentManagerCommandPanel.GetChildNodeFromType(args.Node, typeof(SlaveCollection));
                if(slaveNode == null)
                {
                    slaveNode = this.NewSlavesNode(master.Slaves);
                    args.Node.Nodes.Add(slaveNode);
                }
                // Slaves load with the master as parent. The container's Tag is then set to the
                // returned collection so the next lookup finds it by type.
                master.Slaves = this.LoadCollection(slaveNode.Nodes, master, typeof(skSlave)) as SlaveCollection;
                slaveNode.Tag = master.Slaves;
                return args.Node;

            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        public TreeNode LoadskMaster(skMaster master, LoadEntityEventArgs args)
        {
            try{
                if(master == null)
                    return null;
                args.Node = NewMasterNode();
                return this.LoadExistingskMaster(master, args);
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// Static because it only touches the node and the policy. Status selects the text colour:
        /// Normal black, Outdated green, Corrupted orange-red; any other status keeps the node's
        /// current colour.
        /// </summary>
        public static TreeNode LoadExistingskPolicy(skPolicy policy, LoadEntityEventArgs args)
        {
            try{
                if(args.Node == null || args.Node.Nodes == null || policy==null)
                    return null;
                args.Node.Text = policy.Name;
                args.Node.Tag = policy;
                if(policy.Status == eStatus.Normal)
                    args.Node.ForeColor = Color.Black;        
                if(policy.Status == eStatus.Outdated)
                    args.Node.ForeColor = Color.Green;
                if(policy.Status == eStatus.Corrupted)
                    args.Node.ForeColor = Color.OrangeRed;
                args.Node.ImageIndex = (int)imageindex.policy+GetImageOffset(args.Node);
                args.Node.SelectedImageIndex = args.Node.ImageIndex;
                return args.Node;
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// A null policy returns null without creating a node.
        /// </summary>
        public TreeNode LoadskPolicy(skPolicy policy, LoadEntityEventArgs args)
        {
            try{
                if(policy == null)
                    return null;
                args.Node = NewPolicyNode();
                return LoadExistingskPolicy(policy, args);
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// A network node only gets name, tag and state icon; no children are managed here.
        /// </summary>
        public static TreeNode LoadExistingskNetwork(skNetwork network, LoadEntityEventArgs args)
        {
            try{
                if(args.Node == null || args.Node.Nodes == null || network==null)
                    return null;
                args.Node.Text = network.Name;
                args.Node.Tag = network;
                args.Node.ImageIndex = (int)imageindex.network+GetImageOffset(args.Node);
                args.Node.SelectedImageIndex = args.Node.ImageIndex;

                return args.Node;
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }
        public TreeNode LoadskNetwork(skNetwork network, LoadEntityEventArgs args)
        {
            try{
                if(network == null)
                    return null;
                args.Node = NewNetworkNode();
                return LoadExistingskNetwork(network, args);
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }

        /// <summary>
        /// Slave nodes, like network nodes, are leaves here: text, tag and state icon only.
        /// </summary>
        public static TreeNode LoadExistingskSlave(skSlave slave, LoadEntityEventArgs args)
        {
            try{
                if(args.Node == null || args.Node.Nodes == null || slave==null)
                    return null;
                args.Node.Text = slave.Name;
                args.Node.Tag = slave;
                args.Node.ImageIndex = (int)imageindex.slave+GetImageOffset(args.Node);
                args.Node.SelectedImageIndex = args.Node.ImageIndex;
                return args.Node;
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }
        public TreeNode LoadskSlave(skSlave slave, LoadEntityEventArgs args)
        {
            try{
                if(slave == null)
                    return null;
                args.Node = NewSlaveNode();
                return LoadExistingskSlave(slave, args);
            }catch(Exception e)
            {
                Logger.Instance.ShowException(e);
            }
            return null;
        }
        #endregion
        }
}
