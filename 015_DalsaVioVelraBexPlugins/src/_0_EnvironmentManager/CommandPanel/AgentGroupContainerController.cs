/*
 * Drives the tree node that groups a master's agent groups (skNetwork). Current must hold an
 * skMaster before Create, RequestNodes or Add run, and SetupImages should run first so the image
 * index is not -1. RequestNodes loads the master's networks for EnvironmentController's current
 * environment and builds a child for each through AgentGroupController, marking the first default
 * group as Lost And Found. DisplayDetails binds those networks to the shared panel. Add names a
 * new group through userDialog and creates it through Services.AgentGroups, and Compare puts the
 * default group first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Services;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	partial class AgentGroupContainerController : UserControl, IController, INodesContainer, IComparer, IComparer<skNetwork>
	{
        /// <summary>
        /// Set on each RequestNodes to the first network whose name IsDefaultGroup accepts, or null
        /// when none does.
        /// </summary>
        private skNetwork _LostAndFoundNetwork = null;
		
        #region IController implementation
		
        private INodeAccessor _NodeAccessor;
		public INodeAccessor NodeAccessor
		{
			get { return _NodeAccessor; }
			set { _NodeAccessor = value; }
		}
		
        private IControllerFactory _ControllerFactory;
		public IControllerFactory ControllerFactory
		{
			get { return _ControllerFactory; }
			set { _ControllerFactory = value; }
		}

        private EnvironmentManagerListPanel _panel;
        public EnvironmentManagerListPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        #endregion

        #region IController implementation
        /// <summary>
        /// The as cast makes any object that is not an skMaster store null.
        /// </summary>
        private skMaster _currentMaster;
        public object Current
        {
            get { return _currentMaster; }
            set { _currentMaster = value as skMaster; }
        }


        #endregion

        private int _NetworkContainerImageIndex = -1;

		public AgentGroupContainerController()
		{
			InitializeComponent();
			this.DalsavioLoadComponent();
		}

		/// <summary>
		/// Must follow InitializeComponent, which creates the menu items whose designer text is
		/// replaced here by localized strings.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			this._miNewAgentGroup.Text = Messages.GetString("__g_m_new_agent_grp__");
			this._miRefresh.Text		= Messages.GetString("__g_tbutton_refresh__");
		}
		
        #region INodesController implementation

		/// <summary>
		/// A null argument throws ArgumentNullException and any other non-skMaster throws
		/// ArgumentException. The node carries the master and the container's context menu, and
		/// gets a dummy child so it has a child before its real ones are requested.
		/// </summary>
		public TreeNodeBase Create(object obj)
		{
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (!(obj is skMaster))
                throw new ArgumentException("obj");

            TreeNodeBase node = this.NodeAccessor.CreateNode(Messages.GetString("__g_node_grp_agents__"),
                                                             typeof(skMaster).Name,
                                                             _NetworkContainerImageIndex,
                                                             _NetworkContainerImageIndex,
                                                             obj,
                                                             this._cmAgentGroupContainer);
            node.AddDummyNode();

			return node;
		}


		public void RequestNodes(TreeNodeBase parentNode)
		{
			AgentGroupController agentGroupController = ControllerFactory.GetController(typeof(skNetwork)) as AgentGroupController;

            EnvironmentController environmentController = ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment environment = environmentController.Current as skEnvironment;

            // A failed load is logged; only incorrect_data stops here, while any other severity
            // goes on with whatever Networks the master holds.
            if (!Master.LoadMasterNetworks(_currentMaster, environment))
            {
                Logger.Instance.LogUserMessage(Master.LastErrorMessage, Master.LastErrorSeverity);

                if (Master.LastErrorSeverity == eMessageSeverity.incorrect_data)
                {
                    return;
                }
            }

            // Reset first so a refresh picks the default group again; only the first matching
            // network gets the Lost And Found name and styling, and later matches are shown as
            // ordinary groups.
            _LostAndFoundNetwork = null;
            TreeNodeBase networkNode;
			foreach (skNetwork network in this._currentMaster.Networks)
			{
                if (_LostAndFoundNetwork == null && Services.AgentGroups.IsDefaultGroup(network.Name))
                {
                    this._LostAndFoundNetwork = network;
                    network.DisplayName = "Lost And Found";
                }

				networkNode = agentGroupController.Create(network);

                if (_LostAndFoundNetwork == network)
                {
                    networkNode.NodeFont = DalsaVio._Controls.Drawing.Fonts._MediumItalic;
                    networkNode.ForeColor = System.Drawing.Color.FromArgb(82, 134, 206);
                }

				parentNode.Nodes.Add(networkNode);
            }

            // Warns when no network passed IsDefaultGroup; the nodes built above stay in the tree.
            if (_LostAndFoundNetwork == null)
                Logger.Instance.LogUserMessage(Messages.FormatString("__no_default_network__", new object[] { "All" }), eMessageSeverity.warning);

		}

        /// <summary>
        /// Rebinds the panel to the master's networks on every call, but swaps the container's
        /// control only when it is not already this panel. The label joins the localized root text
        /// and the node's FullPath with the tree's PathSeparator: with separator / and FullPath
        /// Env/Agents, the label is the root text followed by /Env/Agents.
        /// </summary>
        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
            if (this._panel != null)
            {
                _panel.EntityCollection = _currentMaster.Networks;

                if (parentContainer != null && !object.ReferenceEquals(parentContainer.Control, _panel))
                    parentContainer.Control = this._panel;
            }

            if (parentContainer != null)
            {
                parentContainer.ImageIndex = 192;
                parentContainer.Label = Messages.GetString("__g_desc_environmentmanager__") + currentNode.TreeView.PathSeparator + currentNode.FullPath;
            }
        }

		/// <summary>
		/// Stores the index Utils.AddImage returns; Create uses it for both the normal and the
		/// selected image.
		/// </summary>
		public void SetupImages(ImageList imageList)
		{
			Type controllerType = this.GetType();
			this._NetworkContainerImageIndex	= Utils.AddImage(controllerType, imageList, "networkContainer.png");
		}
        #endregion

        #region Add (AgentGroup)
        /// <summary>
        /// Needs a selected node with a Tag and a Nodes collection, otherwise it does nothing. The
        /// reserved-name check runs before the empty check, and a missing environment also ends it
        /// silently.
        /// </summary>
        public void Add()
        {
            TreeNodeBase baseContainerNode = this.NodeAccessor.SelectedNode;
            if (baseContainerNode == null || baseContainerNode.Tag == null || baseContainerNode.Nodes == null)
                return;

            skNetwork _skNetwork = new skNetwork();

            userDialog userForm = new userDialog(eUserDldg.Create);
            if (userForm.ShowDialog() != DialogResult.OK)
                return;

            string newNetworkName = userForm.LoginName;
            if (Services.AgentGroups.IsDefaultGroup(newNetworkName))
            {
                Logger.Instance.LogUserMessage(Messages.FormatString("__rename_reserved_name_forbidden__", new object[] { newNetworkName}), eMessageSeverity.warning);
                return;
            }

            // An empty or null name ends here without any message.
            if (string.IsNullOrEmpty(newNetworkName))
                return;

            //////////////////////////////////////////////
            // Check network name
            //////////////////////////////////////////////

            EnvironmentController envController = this._ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment environment = envController.Current as skEnvironment;
            if (environment == null)
                return;

            if (Services.AgentGroups.NameExists(this._currentMaster, environment, _skNetwork, newNetworkName))
            {
                MessageBox.Show(Messages.FormatString("__err_agentgroup_name_exists_message__", new object[] { newNetworkName }),
                                            Messages.GetString("__err__agentgroup_name_exists_title__"),
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                // Reopens the dialog by calling Add again, each retry with a fresh skNetwork and
                // one more stack frame, until the user gives a free name or cancels.
                this.Add();
                return;
            }
            

            _skNetwork.Name = newNetworkName;

            // On failure the service's last error is logged and no tree node is made.
            if (!Services.AgentGroups.Create(_skNetwork, environment))
            {
                Logger.Instance.LogUserMessage(Services.AgentGroups.LastErrorMessage, Services.AgentGroups.LastErrorSeverity);
                return;
            }

            AgentGroupController agentGroupController = this._ControllerFactory.GetController(typeof(skNetwork)) as AgentGroupController;

            // While the selected node still has its dummy child, its real children have not been
            // requested, so no node is added here and the Expand below shows the group. Otherwise
            // the new node is added directly.
            if (!this.NodeAccessor.SelectedNode.HasDummyNode)
            {
                TreeNodeBase newNetworkNode = agentGroupController.Create(_skNetwork);
                this.NodeAccessor.AddNode(newNetworkNode);
            }

            this.NodeAccessor.Expand();
            // The new node is found by the group's Guid string and selected through
            // AgentGroupController's accessor.
            agentGroupController.NodeAccessor.SelectedNode = this.NodeAccessor.FindNode(_skNetwork.Guid.ToString());

            envController.CheckIsUpToDate();
        }
        #endregion

        private void _miNewAgentGroup_Click(object sender, EventArgs e)
        {
            this.Add();
        }

        private void _miRefresh_Click(object sender, EventArgs e)
        {
            this.NodeAccessor.Refresh();
        }

        #region IComparer<skNetwork>
        public int Compare(object first, object second)
        {
            // Arguments that are not skNetwork become null and so compare as equal.
            return this.Compare(first as skNetwork, second as skNetwork);
        }
        /// <summary>
        /// Null on either side compares as equal. The default group sorts first; if both are
        /// default groups, they compare as equal. Other names use
        /// culture-sensitive CompareTo.
        /// </summary>
        public int Compare(skNetwork first, skNetwork second)
        {
            if (first == null || second == null)
                return 0;

            if (Services.AgentGroups.IsDefaultGroup(first.Name))
                return Services.AgentGroups.IsDefaultGroup(second.Name) ? 0 : -1;
            if (Services.AgentGroups.IsDefaultGroup(second.Name))
                return 1;

            return first.Name.CompareTo(second.Name);
        }
        #endregion
    }
}
