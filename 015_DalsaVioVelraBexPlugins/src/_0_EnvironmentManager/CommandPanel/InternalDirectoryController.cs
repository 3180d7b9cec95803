/*
 * Shows one internal directory as a node in a tree, with its agent groups as child nodes, and runs
 * the directory's context menu commands. Create sets the shared current directory, refreshes its
 * state from the database and builds the directory node and its agent group nodes. Every command,
 * the popup handler and the link-target queries read that same field. Commands call the
 * InternalDirectory service and log its last error when it fails, then refresh the tree. Before
 * Create runs, SetupImages must set the static image index used for the directory node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel;
using DalsaVio.VelraBex.Plugins.INodeCommon;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.InternalDirectory;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex.Types.Links;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    public class InternalDirectoryController : SkyUserControl, IController, IFilterable, IComparer, IEditable, IGpoLinksTargetController, IServerLinksTargetController, IRenamable, IDeletable
    {
        #region Declarations
        /// <summary>
        /// Holds the designer components, which Dispose releases along with the control.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The directory this controller acts on. Create or the Current setter assigns it, and
        /// every command, menu handler and link query reads it; any object that is not an
        /// SKInternalDirectory leaves it null.
        /// </summary>
        private SKInternalDirectory m_CurrentInternalDirectory;
        /// <summary>
        /// Static, so all instances share one image list index; SetupImages sets it and Create
        /// passes it to each new directory node.
        /// </summary>
        private static int internalDirectoryImageIndex;

        /// <summary>
        /// Context menu attached to every directory node by Create; Menu_Popup sets the visibility
        /// and enabled state of its items each time it opens.
        /// </summary>
        internal ContextMenu Menu;
        private MenuItem menuItemNewAgentGroup;
        private MenuItem menuItemSeparator1;
        private MenuItem menuItemRefresh;
        private MenuItem menuItemCheckOut;
        private MenuItem menuItemSeparator;
        private MenuItem menuItemCheckIn;
        private MenuItem menuItemUndo;
        private MenuItem menuItemRename;
        private MenuItem menuItemDelete;

        #endregion Declarations

        public InternalDirectoryController()
        {
            // InitializeComponent creates the menu items, so it must run before
            // DalsavioLoadComponent replaces their placeholder texts with localized strings.
            InitializeComponent();

            DalsavioLoadComponent();
        }

        public InternalDirectoryMainPanel Panel { get; private set; }

        private void DalsavioLoadComponent()
        {
            // Each item's text is the localized message for its key, replacing the key text set by
            // InitializeComponent.
            menuItemNewAgentGroup.Text  = Messages.GetString("__g_m_new_agent_group__");
            menuItemRename.Text         = Messages.GetString("__g_m_rename__");
            menuItemDelete.Text         = Messages.GetString("__g_m_delete__");
            menuItemRefresh.Text        = Messages.GetString("__g_m_refresh__");
            menuItemCheckIn.Text        = Messages.GetString("__g_m_checkin__");
            menuItemCheckOut.Text       = Messages.GetString("__g_m_checkout__");
            menuItemUndo.Text           = Messages.GetString("__g_tbutton_undo__");
        }

        //========================================================
        private void LogInternalDirectoryServiceError()
        {
            // The service keeps its last error message and severity; an empty message means there
            // is nothing to report.
            if (!string.IsNullOrEmpty(InternalDirectory.LastErrorMessage))
            {
                Logger.Instance.LogUserMessage(InternalDirectory.LastErrorMessage, InternalDirectory.LastErrorSeverity);
			}
        }

        #region IController Membres
        public object Current
        {
            get { return m_CurrentInternalDirectory; }
            // An object that is not an SKInternalDirectory clears the current directory instead of
            // throwing; Create turns that null into an ArgumentException.
            set { m_CurrentInternalDirectory = value as SKInternalDirectory; }
        }

        public INodeAccessor NodeAccessor { get; set; }

        /// <summary>
        /// Builds the node for a directory object, adds the agent group nodes under it and expands
        /// it; each call also replaces the controller's current directory.
        /// </summary>
        public TreeNodeBase Create(object obj)
        {
            Current = obj;

            // Both checks test the same field, because the getter returns
            // m_CurrentInternalDirectory; they reject a null obj and any non-directory obj alike.
            if (Current == null || m_CurrentInternalDirectory == null)
                throw new ArgumentException("obj");

            // The state is loaded before the node is built, so later reads such as DisplayDetails'
            // NotFound check and Menu_Popup see the database state.
            InternalDirectory.RefreshStateFromDatabase(m_CurrentInternalDirectory);
            TreeNodeBase internalDirectoryNode = NodeAccessor.CreateNode(
                m_CurrentInternalDirectory.Name, m_CurrentInternalDirectory.Guid.ToString(), internalDirectoryImageIndex,
                this, m_CurrentInternalDirectory, Menu, FilterState.NotFiltered,
                true);
            // Loads the agent groups from the database and adds one child node per group, without
            // the default group.
            CreateAgentGroups(m_CurrentInternalDirectory, internalDirectoryNode);
            internalDirectoryNode.Expand();

            return internalDirectoryNode;
        }

        public void RequestNodes(TreeNodeBase parentNode)
        {
            // Not needed
        }

        public Properties GetProperties()
        {
            return null;
        }

        /// <summary>
        /// Shows the details panel for the current directory in the given container, reusing one
        /// cached panel across calls.
        /// </summary>
        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
            // A directory missing from the database gets an empty panel. The cached panel is
            // dropped so that a later call builds a new one.
            if (m_CurrentInternalDirectory.DBState == EDBState.NotFound)
            {
                Panel = null;
                parentContainer.Control = new EmptyVelraBexPanel();
                return;
            }

            if (Panel == null)
            {
                Panel = new InternalDirectoryMainPanel();
            }
            // Set on every call, because a cached panel may have been shown before with this
            // controller in another state.
            Panel.Controller = this;

            if (parentContainer != null)
            {
                // The control is replaced only when it differs, so showing the same directory
                // again keeps the existing panel.
                if (parentContainer.Control != Panel)
                {
                    parentContainer.Control = Panel;
                }
                parentContainer.Image = Shared.generic_network_ldap;
                parentContainer.Label = currentNode.FullPath;
            }
        }

        //=========================================================
        public void SetupImages(ImageList imageList)
        {
            // Adds the directory icon to the tree's image list and remembers its index for Create.
            internalDirectoryImageIndex = Utils.AddResourceImage(imageList, "generic_network_ldap");
        }
        #endregion

		#region IFilterable Members
        /// <summary>
        /// Adds the agent group children of a directory node whose name contains the filter text.
        /// Nodes whose tag is not a directory are ignored.
        /// </summary>
        public void Apply(TreeNodeBase node, string filter)
        {
            NodeTag tag = node.Tag as NodeTag;
            if (tag == null)
                return;

            SKInternalDirectory internalDirectory = tag.Object as SKInternalDirectory;
            if (internalDirectory == null)
                return;

            // The filter and group names are both upper-cased with the invariant culture, so
            // matching ignores case: filter "sal" matches a group named "Sales EU".
            string filterText = filter.ToUpperInvariant();
            CreateAgentGroups(internalDirectory, node, delegate(SKAgentGroup agentGroup) { return (agentGroup.Name.ToUpperInvariant().Contains(filterText)); });
        }

		#endregion

		#region IComparer Members

		/// <summary>
		/// Orders agent groups by Rank. A non-group or null sorts before a group, and two
		/// non-groups compare equal. For example, ranks 2 and 5 give -3, so the rank 2 group comes
		/// first.
		/// </summary>
		public int Compare(object x, object y)
		{
            SKAgentGroup ag1 = x as SKAgentGroup;
            SKAgentGroup ag2 = y as SKAgentGroup;

            if (ag1 == null && ag2 != null)
            {
                return -1;
            }
            else if (ag2 == null && ag1 != null)
            {
                return 1;
            }
            else if (ag1 != null && ag2 != null)
            {
                return ag1.Rank - ag2.Rank;
            }

            return 0;
		}

		#endregion

        //=======================================================
        /// <summary>
        /// Create an agent group in our directory.
        /// </summary>
        /// <param name="log">boolean. True if "creation successful" should be writted in log view.</param>
        public SKAgentGroup AddAgentGroup(bool log = false)
        {
            // Returns null without logging when there is no directory or it has no environment.
            if (m_CurrentInternalDirectory == null || m_CurrentInternalDirectory.Environment == null)
            {
                return null;
            }

            // An unavailable directory logs the generic failure message, then the service's own
            // error message.
            if (!InternalDirectory.IsAvailable(m_CurrentInternalDirectory))
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_agent_group_create_failed__"), eMessageSeverity.Error);
                Logger.Instance.LogUserMessage(InternalDirectory.LastErrorMessage, InternalDirectory.LastErrorSeverity);
                return null;
            }

            // Builds the new group in the database under the current directory; null means
            // creation failed and AgentGroup holds the reason.
            SKAgentGroup new_ag = AgentGroup.Create(m_CurrentInternalDirectory, null);
            if (new_ag == null)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_agent_group_create_failed__"), eMessageSeverity.Critical);
                Logger.Instance.LogUserMessage(AgentGroup.LastErrorMessage, AgentGroup.LastErrorSeverity);
                return null;
            }

            // Selects the directory node first, so NodeAccessor.SelectedNode is the directory node
            // that receives the new group's node and the new node can then be selected.
            JumpOnElement(m_CurrentInternalDirectory.Guid);
            CreateAgentGroupNode(NodeAccessor.SelectedNode, new_ag);

            if (log)
            {
                string message = Messages.FormatString("__g_agent_group_create_succeed__", new_ag.Name, m_CurrentInternalDirectory.Name);
                Logger.Instance.LogUserMessage(message, eMessageSeverity.Status);
            }

            return new_ag;
        }

        /// <summary>
        /// Reconstruct an agentgroup in a directory.
        /// </summary>
        public SKAgentGroup DuplicateAgentGroup(SKAgentGroup originalAgentGroup, bool log = false)
        {
            if (originalAgentGroup == null || m_CurrentInternalDirectory == null || m_CurrentInternalDirectory.Environment == null)
            {
                return null;
            }

            SKAgentGroup newAgentGroup = AddAgentGroup(log);
            if (newAgentGroup == null)
            {
                return null;
            }

            // Copy of the whole configuration of the agent group
            byte[] xmlObject = XmlUtils.SaveConfigurationToByteArray(originalAgentGroup);

            // The whole configuration is serialized to bytes and loaded into the new group between
            // BeginImport and EndImport. When serialization returns null, only a critical message
            // is logged and the group stays as created.
            if (xmlObject != null)
            {
                newAgentGroup.BeginImport();
                DalsaVio._Utils.XmlUtils.LoadConfiguration(newAgentGroup, xmlObject);
                newAgentGroup.EndImport();
            }
            else
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_data_import_failed__"), eMessageSeverity.Critical);
            }

            // Copie of the gpo links
            List<SKGpoLink> gpoLinkList = GpoLink.GetGpoLinkListForTarget(originalAgentGroup.Guid);           
            // Each GPO link is recreated on the new group with the same GPO, link order and
            // condition.
            foreach (SKGpoLink gpoLink in gpoLinkList)
            {
                GpoLink.CreateGpoLink(newAgentGroup, gpoLink.Gpo, gpoLink.LinkOrder, gpoLink.ConditionGuid);
            }

            // Copie of the master links        
            Server.LoadServersFromDatabase(m_CurrentInternalDirectory.Environment);
            List<MasterLinkDatabaseInfo> masterLinkList = MasterLink.GetMasterLinkListFromTarget(originalAgentGroup);
            foreach (MasterLinkDatabaseInfo masterLink in masterLinkList)
            {
                if (Server.GetByGuid(masterLink.ServerGuid) != null)
                {
                    MasterLink.CreateMasterLink(newAgentGroup, masterLink.ServerGuid, masterLink.LinkOrder);
                }
            }

            return newAgentGroup;
        }

        /// <summary>
        /// Remove agent group node
        /// </summary>
        /// <param name="node"></param>
        public void RemoveAgentGroupNode(TreeNode node)
        {
            // Throws for a null node instead of returning silently.
            if (node == null)
                throw new NullReferenceException("node");

            // The previous visible node is read before removal, because the node leaves the tree
            // once removed; it becomes the new selection and may be null.
            TreeNodeBase prevNode = node.PrevVisibleNode as TreeNodeBase;

            node.Parent.Nodes.Remove(node);

            NodeAccessor.SelectedNode = prevNode;
        }

        public SKAgentGroup GetDefaultAgentGroup()
        {
            if (m_CurrentInternalDirectory == null)
            {
                return null;
            }

            // Null when no directory is current, otherwise the directory's own default group.
            return m_CurrentInternalDirectory.DefaultAgentGroup;
        }

        /// <summary>
        ///  Update children of internal directory 
        /// </summary>
        /// <param name="internalDirectory"></param>
        /// <param name="node"></param>
        private void CreateAgentGroups(SKInternalDirectory internalDirectory, TreeNodeBase node, Predicate<SKAgentGroup> match = null)
        {
            AgentGroupController controller = ControllerFactory.GetInstance<AgentGroupController>();
            InternalDirectory.LoadAgentGroupsFromDatabase(internalDirectory);

            foreach (SKAgentGroup agentGroup in internalDirectory.AgentGroups)
            {
                if (!agentGroup.Equals(internalDirectory.DefaultAgentGroup) )
                {
                        if (match == null || match(agentGroup))
                        { 
                            // Node building is delegated to the shared AgentGroupController
                            // instance, so the group nodes get its menu and behaviour.
                            node.Nodes.Add(controller.Create(agentGroup));
                        }
                }
            }
        }

        /// <summary>
        /// Create an agent group node in our directory.
        /// </summary>
        /// <param name="internalDirectoryNode"></param>
        /// <param name="agentGroup"></param>
        private void CreateAgentGroupNode(TreeNodeBase internalDirectoryNode, SKAgentGroup agentGroup)
        {   
            // Either argument missing makes this a no-op: nothing is added or selected.
            if (agentGroup == null || internalDirectoryNode == null) 
            { 
                return;
            }

            // If a node for this group's guid already exists below the directory node, it is given
            // a fresh tag instead of a duplicate node.
            TreeNodeBase agentGroupNode = GetNodeFromGuid(internalDirectoryNode, agentGroup.Guid.ToString());
            if (agentGroupNode != null)
            {
                agentGroupNode.Tag = new NodeTag(ControllerFactory.GetInstance<AgentGroupController>(), agentGroup, FilterState.NotFiltered);
            }
            else
            { 
                AgentGroupController agentGroupController = ControllerFactory.GetInstance<AgentGroupController>();
                agentGroupNode = agentGroupController.Create(agentGroup);

                // The new node is added on the tree's UI thread, through Invoke when called from
                // another thread.
                if (internalDirectoryNode.TreeView.InvokeRequired)
                {
                    internalDirectoryNode.TreeView.Invoke((ThreadStart)delegate
                    {
                        internalDirectoryNode.Nodes.Add(agentGroupNode);
                    });
                }
                else
                {
                    internalDirectoryNode.Nodes.Add(agentGroupNode);
                }
            }

            // Selection is set only when NodeAccessor can be used from the calling thread, so a
            // call from a worker thread adds the node without selecting it.
            if (!NodeAccessor.InvokeRequired)
            {
                NodeAccessor.SelectedNode = agentGroupNode;
            }
        }

        /// <summary>
        /// Selects the node whose key matches the guid, searching the environment subtree that
        /// holds the current selection.
        /// </summary>
        public void JumpOnElement(Guid guid)
        {
            EnvironmentController envController = ControllerFactory.GetInstance<EnvironmentController>();
            // Walks up from the current selection to the nearest environment node; when the
            // selection has none, nothing changes.
            TreeNodeBase envNode = NodeAccessor.FindParentNode(NodeAccessor.SelectedNode, envController);

            if (envNode == null)
            {
                return;
            }
            NodeAccessor.SelectPluginNode();
            // When no node matches, SelectedNode is set to null.
            TreeNodeBase dirNode = GetNodeFromGuid(envNode, guid.ToString());
            NodeAccessor.SelectedNode = dirNode;
        }

        /// <summary>
        /// Search in nodes childs of rootNode for the node with PropertyTag.Guid = guid. 
        /// </summary>
        /// <param name="rootNode"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        private static TreeNodeBase GetNodeFromGuid(TreeNode rootNode, string guid)
        {
            // Find with searchAllChildren true searches the whole subtree by node key, not just
            // direct children. The first match wins, and null is returned when there is no match
            // or the match is not a TreeNodeBase.
            TreeNode[] nodes = rootNode.Nodes.Find(guid, true);
            if (nodes.Length == 0)
            {
                return null;
            }
            return nodes[0] as TreeNodeBase;
        }

        #region Menu events

        private void Menu_Popup(object sender, EventArgs e)
        {
            // A directory checked out by this user is not refreshed here, so the local state is
            // kept while it is checked out.
            if (State != EDBState.CheckedOut)
            {
                UpdateState();
            }

            // When updates are not permitted, every item except Refresh is hidden and the rest of
            // the setup is skipped.
            bool isVisible = InternalDirectory.RefreshAndGetIsUpdatePermitted();
            menuItemNewAgentGroup.Visible   = isVisible; 
            menuItemSeparator.Visible       = isVisible; 
            menuItemSeparator1.Visible      = isVisible;
            menuItemCheckIn.Visible         = isVisible;
            menuItemCheckOut.Visible        = isVisible;
            menuItemUndo.Visible            = isVisible;
            menuItemRename.Visible          = isVisible;
            menuItemDelete.Visible          = isVisible;

            if (!isVisible)
            {
                return;
            }
            
            // check for license
            bool licenseExpired = true;
            // The license expiry for the directory's environment is compared with the database
            // clock, not the local clock. New agent group stays enabled only while the expiry is
            // later than that time.
            DateTime dt = DalsaVio.VelraBex._Utils.StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);
            if (DalsaVio.VelraBex.Types.License.LicenseManager.Instance.GetExpired(m_CurrentInternalDirectory.Environment.Guid) > dt)
            {
                licenseExpired = false;
            }

            menuItemNewAgentGroup.Enabled = !licenseExpired;

            // check for availability
            bool resync = !InternalDirectory.IsAvailable(m_CurrentInternalDirectory, false);
            // An unavailable directory disables every editing item. Undo stays usable only for a
            // locked directory when the user may break any lock.
            if (resync)
            {
                menuItemCheckIn.Enabled = false;
                menuItemCheckOut.Enabled = false;
                menuItemNewAgentGroup.Enabled = false;
                menuItemUndo.Enabled = (m_CurrentInternalDirectory.DBState == EDBState.Locked) && Core.Instance.Permissions.IsPermitted(EPermission.ETOBreakAnyLock);
                menuItemRename.Enabled = false;
                menuItemDelete.Enabled = false;
            }
            else
            {
                menuItemCheckIn.Enabled     = InternalDirectory.CanCheckIn(m_CurrentInternalDirectory);

                // Undo follows Check In, so it is offered only when the directory could be checked
                // in.
                menuItemUndo.Enabled        = menuItemCheckIn.Enabled;
                menuItemCheckOut.Enabled    = InternalDirectory.CanCheckOut(m_CurrentInternalDirectory);
                menuItemRename.Enabled      = InternalDirectory.CanRename(m_CurrentInternalDirectory);
                menuItemDelete.Enabled      = InternalDirectory.CanDelete(m_CurrentInternalDirectory);

                // Overrides the license result: an available directory enables New agent group
                // even when the license check found it expired.
                menuItemNewAgentGroup.Enabled = true;
            }
        }
        
        private void menuItemNewAgentGroup_Click(object sender, EventArgs e)
        {
            AddAgentGroup();
        }     

        private void menuItemRefresh_Click(object sender, EventArgs e)
        {
            NodeAccessor.Refresh();
        }      

        private void menuItemCheckOut_Click(object sender, EventArgs e)
        {
            CheckOut();
        }
        
        private void menuItemCheckIn_Click(object sender, EventArgs e)
        {
            CheckIn();
        }        

        private void menuItemUndo_Click(object sender, EventArgs e)
        {
            RollBack();
        }
        
        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }  

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            // Starts a label edit on the selected node; BeforeRename and Rename then accept or
            // reject it.
            if (NodeAccessor != null && NodeAccessor.SelectedNode != null)
            {
                NodeAccessor.SelectedNode.BeginEdit();
            }                 
        }
        #endregion

        #region Delete
        /// <summary>
        /// Deletes the current directory after a confirmation and removes its node through the
        /// environment controller.
        /// </summary>
        public void Delete()
        {
            // No directory, no selected node or no update permission cancels silently; a directory
            // that cannot be deleted logs the service error.
            if (m_CurrentInternalDirectory == null || NodeAccessor.SelectedNode == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
            {
                return;
            }

            if (!InternalDirectory.CanDelete(m_CurrentInternalDirectory))
            {
                LogInternalDirectoryServiceError();
                return;
            }
            // The count in the warning is one less than AgentGroups.Count: 4 entries show 3.
            // CreateAgentGroups likewise leaves the default group out of the tree.
            string confirmationMessage = Messages.FormatString("__g_delete_warning_internal_directory__", m_CurrentInternalDirectory.Name, (m_CurrentInternalDirectory.AgentGroups.Count - 1));
            
            if (MessageBoxes.ShowQuestionOKCancel(this, confirmationMessage) != DialogResult.OK)
            {
                return;
            }

            // The node is removed only after the database delete succeeds, so a failure leaves the
            // tree unchanged.
            if (!InternalDirectory.Delete(m_CurrentInternalDirectory))
            {
                LogInternalDirectoryServiceError();
                return;
            }

            EnvironmentController controller = ControllerFactory.GetInstance<EnvironmentController>();
            if (controller != null)
            {
                controller.RemoveNode(NodeAccessor.SelectedNode);
            }
        }
        #endregion

        #region Check
        public void CheckInOrOut()
        {
            if (m_CurrentInternalDirectory == null) 
            { 
                return; 
            }

            // A directory checked out by this user is checked in and any other state is checked
            // out. The refresh runs whether or not the call succeeded.
            if (m_CurrentInternalDirectory.DBState == EDBState.CheckedOut)
            {
                CheckIn();
            }
            else
            {
                CheckOut();
            }
            
            NodeAccessor.Refresh();
        }

        /// <summary>
        /// Checks out the current directory and refreshes the tree. The return value tells whether
        /// it succeeded, and log false suppresses the service error message.
        /// </summary>
        public bool CheckOut(bool log = true)
        {
            if (m_CurrentInternalDirectory == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
            {
                return false;
            }

            if (!InternalDirectory.CheckOut(m_CurrentInternalDirectory))
            {
                if (log)
                {
                    LogInternalDirectoryServiceError();
                }

                return false;
            }

            NodeAccessor.Refresh();
            return true;
        }

        /// <summary>
        /// Undoes the current check-out or lock. Returns false when updates are not permitted, the
        /// user declines, or the service call fails.
        /// </summary>
        public bool RollBack(bool log = true)
        {
            if (m_CurrentInternalDirectory == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
            {
                return false;
            }

            // Breaking someone else's lock needs this user's permission and an explicit Yes, and
            // the message names the lock owner. Without the permission, the call goes straight to
            // the service.
            if (m_CurrentInternalDirectory.DBState == EDBState.Locked && Core.Instance.Permissions.IsPermitted(EPermission.ETOBreakAnyLock))
            {
                if (MessageBoxes.ShowWarningYesNo(this, Messages.FormatString("__g_directory_confirm_break_lock__", new object[] { m_CurrentInternalDirectory.Name, m_CurrentInternalDirectory.LockOwner})) != DialogResult.Yes)
                {
                    return false;
                }
            }

            if (!InternalDirectory.RollBack(m_CurrentInternalDirectory))
            {
                if (log)
                {
                    LogInternalDirectoryServiceError();
                }
                return false;
            }

            NodeAccessor.Refresh();
            return true;
        }

        /// <summary>
        /// Checks in the current directory; the same preconditions, logging and refresh rules as
        /// CheckOut apply.
        /// </summary>
        public bool CheckIn(bool log = true)
        {
            if (m_CurrentInternalDirectory == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
            {
                return false;
            }

            if (!InternalDirectory.CheckIn(m_CurrentInternalDirectory))
            {
                if (log)
                {
                    LogInternalDirectoryServiceError();
                }

                return false;
            }

            NodeAccessor.Refresh();
            return true;
        }
        #endregion

        #region IInternalController Membres

        /// <summary>
        /// Reloads the state from the database unless the directory is checked out, so local work
        /// done while it is checked out is kept. Requires a current directory.
        /// </summary>
        public void UpdateState()
        {
            if (m_CurrentInternalDirectory.DBState != EDBState.CheckedOut)
            {
                InternalDirectory.RefreshStateFromDatabase(m_CurrentInternalDirectory);
            }
        }

        public EDBState State
        {
            get
            {
                // With no current directory the state reads NotFound.
                EDBState dBState = EDBState.NotFound;
                if (m_CurrentInternalDirectory != null)
                {
                    dBState = m_CurrentInternalDirectory.DBState;
                }

                return dBState;
            }
        }

        public string DisplayName
        {
            get
            {
                if (m_CurrentInternalDirectory == null)
                    return string.Empty;
                // A locked directory shows LockedName instead of Name.
                if (m_CurrentInternalDirectory.DBState != EDBState.Locked)
                    return m_CurrentInternalDirectory.Name;
                return m_CurrentInternalDirectory.LockedName;
            }
        }

        #endregion

        #region IGpoLinksTargetController Membres

        /// <summary>
        /// Get a list of inherited target for the specified target
        /// </summary>
        /// <param name="current"></param>
        /// <returns></returns>
        public ICollection<IGpoLinksTarget> GetInheritedLinksTargets(IGpoLinksTarget current)
        {
            List<IGpoLinksTarget> result = new List<IGpoLinksTarget>();
            TreeNodeBase parentNode = NodeAccessor.SelectedNode;
            // The walk starts at the parent of the selected node, which is the node being
            // configured.
            if (parentNode != null)
            {
                parentNode = (TreeNodeBase)parentNode.Parent;
            }

            if (!m_CurrentInternalDirectory.DefaultAgentGroup.Equals(current as SKAgentGroup))
            {
                result.Add(m_CurrentInternalDirectory.DefaultAgentGroup);
            }
            // The walk stops at the first ancestor without a NodeTag. Objects that are not GPO
            // link targets, and the current target itself, are skipped.
            while (parentNode != null && parentNode.Tag is NodeTag)
            {
                IGpoLinksTarget target = (parentNode.Tag as NodeTag).Object as IGpoLinksTarget;
                if (target != null && !target.Equals(current))
                {
                    result.Add(target);
                }
                parentNode = (TreeNodeBase)parentNode.Parent;
            }

            return result;
        }

        #endregion

        #region IServerConfigurationTargetController Membres

        /// <summary>
        /// Lists the targets whose server links apply to the current one. The current environment
        /// is included only for the first internal directory, and the default agent group is added
        /// unless it is the current target.
        /// </summary>
        public ICollection<IServerLinksTarget> ListInheritedServersTargets(IServerLinksTarget current)
        {
            List<IServerLinksTarget> list = new List<IServerLinksTarget>();

            if (m_CurrentInternalDirectory == InternalDirectory.GetFirstInternalDirectory())
            {
                list.Add(Core.Instance.CurrentEnvironment);
            }

            SKAgentGroup defaultAG = m_CurrentInternalDirectory.DefaultAgentGroup;
            if (!defaultAG.Equals(current as SKAgentGroup))
            {
                list.Add(defaultAG);
            }

            return list;
        }

        /// <summary>
        /// Get the IServerLinksTarget matching the specified guid (search in the DefaultAgentGroup, and in the current environment);
        /// </summary>
        /// <param name="guid"></param>
        public IServerLinksTarget ResolveServerTargetFromGuid(Guid guid)
        {
            // The lookup is left to MasterLink; this controller adds nothing to it.
            return MasterLink.FindLinkTarget(guid);            
        }

        #endregion

        #region IRenamable Membres

        public void BeforeRename(NodeLabelEditEventArgs e)
        {
			// Cancels the label edit before it starts when there is no directory, updates are not
			// permitted, or the service refuses a rename.
			e.CancelEdit =
				m_CurrentInternalDirectory == null ||
                !InternalDirectory.RefreshAndGetIsUpdatePermitted() ||
                !InternalDirectory.CanRename(m_CurrentInternalDirectory);
        }

        public void Rename(NodeLabelEditEventArgs e)
        {
            // Cancelled by default, so every early return makes the tree keep the old label; only
            // a successful rename clears it.
            e.CancelEdit = true;

            // internal directory may have been badly updated or deleted
            if (m_CurrentInternalDirectory == null || !InternalDirectory.RefreshAndGetIsUpdatePermitted())
            {
                return;
            }

            // WinForms sets Label to null when the user ends the edit without changing the text;
            // null or empty names are not sent to the service.
            if (string.IsNullOrEmpty(e.Label))
            {
                return;
            }

            if (!InternalDirectory.Rename(m_CurrentInternalDirectory, e.Label))
            {
                LogInternalDirectoryServiceError();
                return;
            }

            // The node is redrawn from the renamed directory before the edit is accepted.
            NodeAccessor.UpdateNode(e.Node as TreeNodeBase, true, true);
            e.CancelEdit = false;
        }
        #endregion

        #region IDirectoryAwareController Membres

        public Guid CurrentDirectoryGuid
        {
            // Requires a current directory; it has no fallback value.
            get { return m_CurrentInternalDirectory.Guid; }
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Releases the designer components when disposing, then lets the base control dispose
        /// itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the context menu in display order: Check Out, Check In, Undo, separator, Rename
        /// (F2), Delete (Del), New agent group, separator, Refresh (F5). Check In and Undo start
        /// disabled until Menu_Popup sets them; the key texts are replaced in
        /// DalsavioLoadComponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.Menu = new System.Windows.Forms.ContextMenu();
            this.menuItemNewAgentGroup = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemRename = new System.Windows.Forms.MenuItem();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.menuItemCheckOut = new System.Windows.Forms.MenuItem();
            this.menuItemCheckIn = new System.Windows.Forms.MenuItem();
            this.menuItemUndo = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // Menu
            // 
            this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCheckOut,
            this.menuItemCheckIn,
            this.menuItemUndo,
            this.menuItemSeparator,
            this.menuItemRename,
            this.menuItemDelete,
            this.menuItemNewAgentGroup,
            this.menuItemSeparator1,
            this.menuItemRefresh});
            this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
            // 
            // menuItemNewAgentGroup
            // 
            this.menuItemNewAgentGroup.Index = 6;
            this.menuItemNewAgentGroup.Text = "__g_m_new_agent_group__";
            this.menuItemNewAgentGroup.Click += new System.EventHandler(this.menuItemNewAgentGroup_Click);
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Index = 3;
            this.menuItemSeparator.Text = "-";
            // 
            // menuItemRename
            // 
            this.menuItemRename.Index = 4;
            this.menuItemRename.Shortcut = System.Windows.Forms.Shortcut.F2;
            this.menuItemRename.Text = "__g_m_rename__";
            this.menuItemRename.Click += new System.EventHandler(this.menuItemRename_Click);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.Index = 5;
            this.menuItemDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.menuItemDelete.Text = "__g_m_delete__";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // menuItemCheckOut
            // 
            this.menuItemCheckOut.Index = 0;
            this.menuItemCheckOut.Text = "__g_m_checkout__";
            this.menuItemCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
            // 
            // menuItemCheckIn
            // 
            this.menuItemCheckIn.Enabled = false;
            this.menuItemCheckIn.Index = 1;
            this.menuItemCheckIn.Text = "__g_m_checkin__";
            this.menuItemCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
            // 
            // menuItemUndo
            // 
            this.menuItemUndo.Enabled = false;
            this.menuItemUndo.Index = 2;
            this.menuItemUndo.Text = "__g_m_undo__";
            this.menuItemUndo.Click += new System.EventHandler(this.menuItemUndo_Click);
            // 
            // menuItemSeparator1
            // 
            this.menuItemSeparator1.Index = 7;
            this.menuItemSeparator1.Text = "-";
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Index = 8;
            this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuItemRefresh.Text = "__g_m_refresh__";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // 
            // InternalDirectoryController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "InternalDirectoryController";
            this.Size = new System.Drawing.Size(150, 230);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
