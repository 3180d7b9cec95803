/*
 * Acts as the environment-manager tree controller for the security-policies folder node. Create
 * adds the folder with a dummy child. RequestNodes loads the current environment's policies from
 * the database, stores them as Current and adds one child node per policy through
 * PolicyController. DisplayDetails shows that collection in a list panel supplied from outside
 * through Panel. Add asks for a name, creates and stores a new policy with default settings, and
 * then selects its node. It relies on the factory returning EnvironmentController and
 * PolicyController instances.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Services;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    internal class PolicyContainerController : UserControl, IController, INodesContainer
    {
        private INodeAccessor _NodeAccessor;
        private IControllerFactory _ControllerFactory;
        /// <summary>
        /// Supplied from outside; while it is null, DisplayDetails only updates the container
        /// label.
        /// </summary>
        private EnvironmentManagerListPanel _panel;
        /// <summary>
        /// Filled by RequestNodes through an out parameter, then exposed both through Current and
        /// to the list panel.
        /// </summary>
        private PolicyCollection _currentpolicyCollection;
        private IContainer components;
        private ContextMenu Menu;
        private MenuItem _miRefresh;
        private MenuItem _miAdd;

        public INodeAccessor NodeAccessor
        {
          get
          {
            return this._NodeAccessor;
          }
          set
          {
            this._NodeAccessor = value;
          }
        }

        public IControllerFactory ControllerFactory
        {
          get
          {
            return this._ControllerFactory;
          }
          set
          {
            this._ControllerFactory = value;
          }
        }

        public EnvironmentManagerListPanel Panel
        {
          get
          {
            return this._panel;
          }
          set
          {
            this._panel = value;
          }
        }

        private int _PolicyContainerImageIndex = -1;

        public PolicyContainerController()
        {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
          this._miRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
          this._miAdd.Text = Messages.GetString("__g_m_newpolicy__");
        }

        public object Current
        {
          get
          {
            return (object) this._currentpolicyCollection;
          }
          set
          {
            this._currentpolicyCollection = value as PolicyCollection;
          }
        }

        public TreeNodeBase Create(object obj)
        {
          TreeNodeBase treeNodeBase = this.NodeAccessor.CreateNode(Messages.GetString("security policies"), typeof (PolicyCollection).Name, this._PolicyContainerImageIndex, this._PolicyContainerImageIndex, obj, this.Menu);
          // The dummy child makes the folder expandable before its policies are loaded;
          // RequestNodes supplies the real children.
          treeNodeBase.AddDummyNode();
          return treeNodeBase;
        }

        public void RequestNodes(TreeNodeBase parentNode)
        {
            // The policies belong to whichever environment the environment controller currently
            // holds.
            EnvironmentController controller = this.ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment current = controller.Current as skEnvironment;
            PolicyController controller1 = this.ControllerFactory.GetController(typeof(skPolicy)) as PolicyController;
            // On failure the error is logged, and the loop still runs over whatever collection the
            // call returned.
            if (!Services.Policy.GetPoliciesFromBdd(current, out this._currentpolicyCollection, false))
              this.LogLastError();
            foreach (skPolicy obj in (DalsaVioCollectionBase) this._currentpolicyCollection)
            {
              // PolicyController builds each policy node, so policy nodes share that controller
              // and its menu.
              TreeNodeBase treeNodeBase = controller1.Create((object) obj);
              parentNode.Nodes.Add((TreeNode) treeNodeBase);
            }
        }
        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
          if (this._panel != null)
          {
            // The panel shows the collection from the last RequestNodes, so it reflects the most
            // recent load.
            this._panel.EntityCollection = (EntityCollection) this._currentpolicyCollection;
            if (parentContainer != null && parentContainer.Control != this._panel)
              parentContainer.Control = (Control) this._panel;
          }
          if (parentContainer == null)
            return;
          // A fixed index into the container's image list, separate from the tree icon set up
          // below.
          parentContainer.ImageIndex = 188;
          parentContainer.Label = Messages.GetString("__g_desc_environmentmanager__") + currentNode.TreeView.PathSeparator + currentNode.FullPath;
        }

        public void SetupImages(ImageList imageList)
        {
            Type type = this.GetType();
            this._PolicyContainerImageIndex = Utils.AddImage(type, imageList, "policies.png");
        }

        private void LogLastError()
        {
          this.Log(Services.Policy.LastErrorMessage, Services.Policy.LastErrorSeverity);
        }

        private void Log(string message, eMessageSeverity severity)
        {
          Logger.Instance.LogUserMessage(message, severity);
        }

        private void _miRefresh_Click(object sender, EventArgs e)
        {
          this.NodeAccessor.Refresh();
        }

        private void _miAdd_Click(object sender, System.EventArgs e)
        {
            this.Add();
        }

        public void Add()
        {
            // Nothing happens unless a node with a tag and a child collection is selected.
            TreeNodeBase selectedNode = this.NodeAccessor.SelectedNode;

            if (selectedNode == null || selectedNode.Tag == null || selectedNode.Nodes == null)
            {
                return;
            }

            skPolicy policy = new skPolicy();
            userDialog userDialog = new userDialog(eUserDldg.UD_POLICY_NAME);

            if (userDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The dialog's LoginName holds the typed policy name; an empty or null value cancels.
            string name = userDialog.LoginName;

            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            EnvironmentController environmentController = this._ControllerFactory.GetController(typeof(skEnvironment)) as EnvironmentController;
            skEnvironment environment = environmentController.Current as skEnvironment;

            if (environment == null)
            {
                return;
            }

            // When the name is a duplicate, an error box is shown and Add calls itself to ask
            // again, building a fresh policy; cancelling the dialog ends the chain.
            if (Services.Policy.NameExists(environment, policy, name))
            {
                MessageBox.Show(this, Messages.FormatString("__err_policy_name_exists_message__", new object[] { name }),
                    Messages.GetString("__err__policy_name_exists_title__"), MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.Add();
                return;
            }

            (policy as DalsavioObject).Status = eStatus.Added;
            (policy as skEntity).Name = name;
            // New policies start with no template version and one default group in each of the six
            // rule-group lists.
            policy.GeneralSetting.Version = skExtXPTemplate.TEMPLATE_NONE_NAME;
            policy.NetworkGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
            policy.ApplicationGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
            policy.ExtensionGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
            policy.TrustedGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
            policy.ApGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
            policy.DeviceGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));

            // If the store fails, the error is logged and no tree node is added.
            if (!Services.Policy.Create(policy, environment))
            {
                this.LogLastError();
                return;
            }

            PolicyController polC = this._ControllerFactory.GetController(typeof(skPolicy)) as PolicyController;

            // While the dummy child is still present the real children have not been requested, so
            // the node is not added by hand here.
            if (!this.NodeAccessor.SelectedNode.HasDummyNode)
            {
                TreeNodeBase policyNode = polC.Create(policy);
                this.NodeAccessor.AddNode(policyNode);
            }

            this.NodeAccessor.Expand();
            // The node is found by the policy's Guid string and selected through the policy
            // controller's accessor.
            polC.NodeAccessor.SelectedNode = this.NodeAccessor.FindNode((policy as skEntity).Guid.ToString());
            // Lets the environment controller check again whether the environment is up to date
            // after the new policy.
            environmentController.CheckIsUpToDate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Menu = new ContextMenu();
            this._miRefresh = new MenuItem();
            this._miAdd = new MenuItem();
            this.SuspendLayout();
            this.Menu.MenuItems.AddRange(new MenuItem[] { this._miAdd, this._miRefresh });
            this._miRefresh.Index = 1;
            this._miRefresh.Text = "Refresh";
            this._miRefresh.Click += new EventHandler(this._miRefresh_Click);
            this._miAdd.Index = 0;
            this._miAdd.Text = "Add";
            this._miAdd.Click += new EventHandler(this._miAdd_Click);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "PolicyContainerController";
            this.Size = new Size(150, 210);
            this.ResumeLayout(false);
        }
    }
}
