/*
 * Drives the monitoring node in the environment tree. Create builds it for an
 * skExtXPMonitoringContainer with a dummy child. RequestNodes then adds two children built by
 * MonitoringController, one for Quarantine alerts and one for Bandwidth. DisplayDetails shows the
 * shared panel and sets the container label, and the Refresh menu item asks NodeAccessor to
 * refresh. SetupImages should run before Create so the image index is not -1.
 */
using System;
using System.Windows.Forms;

using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Services;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
    partial class MonitoringContainerController : UserControl, IController, INodesContainer
    {
        #region IController implementation
        /// <summary>
        /// Filled through Current; the as cast stores null for any other type.
        /// </summary>
        skExtXPMonitoringContainer _currentMonitoring = null;

        public object Current
        {
            get { return _currentMonitoring; }
            set { _currentMonitoring = value as skExtXPMonitoringContainer; }
        }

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

        /// <summary>
        /// Empty body, so an add request on this node does nothing.
        /// </summary>
        public void Add()
        {
        }
        #endregion


        private int _MonitoringImageIndex = -1;

        public MonitoringContainerController()
		{
            InitializeComponent();
            DalsavioLoadComponent();
        }

        /// <summary>
        /// Runs after InitializeComponent, which creates _miRefresh, and replaces its designer text
        /// with the localized string.
        /// </summary>
        void DalsavioLoadComponent()
        {
            this._miRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
        }

        private EnvironmentManagerListPanel _panel;
        public EnvironmentManagerListPanel Panel
        {
            get { return _panel; }
            set { _panel = value; }
        }

        #region INodesController implementation
        
        /// <summary>
        /// Null and wrong-typed arguments both throw ArgumentException. The same key string serves
        /// as the localized label lookup and as the node's type name.
        /// </summary>
        public TreeNodeBase Create(object obj)
        {
            skExtXPMonitoringContainer container = obj as skExtXPMonitoringContainer;
            if (container == null)
                throw new ArgumentException("obj");

            TreeNodeBase node = this.NodeAccessor.CreateNode(Messages.GetString("__monitoring_node__"), "__monitoring_node__",
                    this._MonitoringImageIndex,
                    _MonitoringImageIndex,
                    obj,
                    this._cmMonitoring);
            node.AddDummyNode();

            return node;
        }
		
        /// <summary>
        /// Builds fresh skExtXPMonitoring objects on every call without loading anything; their
        /// order sets the child order, Quarantine before Bandwidth.
        /// </summary>
        public void RequestNodes(TreeNodeBase parentNode)
        {
            MonitoringController controller = this.ControllerFactory.GetController(typeof(skExtXPMonitoring)) as MonitoringController;

            TreeNodeBase quarantineMonitoringNode = controller.Create(new skExtXPMonitoring(eAlertType.Quarantine));
            parentNode.Nodes.Add(quarantineMonitoringNode);

            TreeNodeBase bandwidthMonitoringNode = controller.Create(new skExtXPMonitoring(eAlertType.Bandwidth));
            parentNode.Nodes.Add(bandwidthMonitoringNode);
        }

        /// <summary>
        /// Unlike the agent-group container it sets no EntityCollection on the panel, and it writes
        /// the label only when the node is attached to a TreeView.
        /// </summary>
        public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
        {
            if (this._panel != null)
            {
                if (parentContainer != null && !object.ReferenceEquals(parentContainer.Control, _panel))
                    parentContainer.Control = this._panel;
            }

            if (parentContainer != null && currentNode.TreeView != null)
            {
                parentContainer.ImageIndex = 114;
                parentContainer.Label = Messages.GetString("__g_desc_environmentmanager__")
                    + currentNode.TreeView.PathSeparator + currentNode.FullPath;
            }
        }

		/// <summary>
		/// Stores the index that Create uses for both the normal and the selected image.
		/// </summary>
		public void SetupImages(ImageList imageList)
		{
			Type controllerType = this.GetType();
			this._MonitoringImageIndex = Utils.AddImage(controllerType, imageList, "monitoring.png");
		}
        #endregion

        #region UI interaction
        private void _miRefresh_Click(object sender, EventArgs e)
        {
            this.NodeAccessor.Refresh();
        }
        #endregion
    }
}
