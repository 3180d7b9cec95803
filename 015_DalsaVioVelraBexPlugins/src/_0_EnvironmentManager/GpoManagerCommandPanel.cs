/*
 * Shows the current environment's GPO container as a tree, with a toolbar to add, mass-import and
 * duplicate GPOs and to add files. Create builds the root container node through controller
 * instances from ControllerFactory and registers this panel as their node accessor. Toolbar
 * clicks, double-clicks and drags are passed on to those controllers. The add, import and file
 * buttons depend on the license expiry and on permissions, while duplicate depends on the shown
 * node. Closing or sending checks in checked-out GPOs and application identifiers after the user
 * confirms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Services;
using ControllerFactory = DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel.ControllerFactory;
using DalsaVio._Controls;
using DalsaVio._Resources;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.License;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager
{
    public class GpoManagerCommandPanel : EnvironmentTreeViewCommandPanel
    {
        public GpoManagerCommandPanel()
        {
            // Controls must exist before DalsavioLoadComponent wires them, and RefreshButtonsState
            // runs last to set the first enabled state of the add, import and file buttons.
            InitializeComponent();
            DalsavioLoadComponent();
            RefreshButtonsState();
        }

        private void DalsavioLoadComponent()
        {
            treeView.TreeViewNodeSorter = new EnvironmentTreeViewCommandPanelNodeSorter();
            // The tree's ItemDrag and NodeMouseDoubleClick handlers are wired in
            // InitializeComponent instead.
            toolBarButtonAdd.Click += toolBarButtonAdd_Click;
            toolBarButtonMassImport.Click += toolBarButtonMassImport_Click;
            toolBarButtonDuplicate.Click += toolBarButtonDuplicate_Click;
            toolBarButtonAddFile.Click += toolBarButtonAddFile_Click;

            //Add tool tip for theses buttons
            toolBarButtonAdd.ToolTipText = Messages.GetString("__g_m_new_gpo__", true);
            toolBarButtonMassImport.ToolTipText = Messages.GetString("__massImportGpo_tooltip", true);
            toolBarButtonAddFile.ToolTipText = Messages.GetString("__g_m_add_files__", true);
            toolBarButtonDuplicate.ToolTipText = Messages.GetString("__g_m_gpo_duplicate__", true);

            // Only UpdateNode turns duplicate back on, once a node holding a permitted GPO is
            // shown.
            toolBarButtonDuplicate.Enabled = false;

            // The add order sets each image's index: 0 none, 1 edited, 2 locked, 3 warning.
            // Reordering changes which icon a node's state index shows.
            _StateImageList.Images.Add(Shared.generic_notification_none);
            _StateImageList.Images.Add(Shared.generic_notification_edited);
            _StateImageList.Images.Add(Shared.generic_notification_locked);
            _StateImageList.Images.Add(Shared.generic_notification_warning);

            treeView.ImageList = ControllerFactory.ImageList;
            treeView.StateImageList = _StateImageList;
        }

        public override void Create()
        {
            // Base setup runs before the plugin metadata and controller registration below.
            base.Create();
            this.PluginDescription = Messages.GetString("__g_Gpo_Container__", true);
            this.Image = Shared.policy_settings_policies;
            this.LoadingRank = 1;
            this.PluginCategory = Messages.GetString("__g_desc_environmentmanager__", true);
            // Registering the panel lets controllers resolved from the factory reach this panel's
            // tree nodes.
            ControllerFactory.SetGpoNodeAccessor(this);
            ControllerFactory.RegisterInstance<INodeAccessor>(this);


            GPOContainerController gpoContainerController = ControllerFactory.GetInstance<GPOContainerController>();
            SKEnvironment currentEnv = (ControllerFactory.GetInstance<EnvironmentController>()).Current as SKEnvironment;
            // Permissions are assigned before Create so the container controller has them when
            // building the root node.
            gpoContainerController.Permissions = Core.Instance.Permissions;
            TreeNodeBase gpoNode = gpoContainerController.Create(new GpoContainerInformation()
                                                                 {
                                                                     Name = Messages.GetString("__g_Gpo_Container__", true),
                                                                     Global = true,
                                                                     Environment = currentEnv
                                                                 });

            AddNode(gpoNode);
            treeView.SelectedNode = treeView.Nodes[0];
        }

        public override bool CanSend()
        {
            // Sending goes through the same confirmation and check-in as closing, so it can prompt
            // the user and change check-out state.
            return CanClose();
        }

        public override bool CanClose()
        {
            List<SKGpo> checkedOutGpo = new List<SKGpo>(Gpo.GetGpoList(Core.Instance.CurrentEnvironment, EDBState.CheckedOut));
            List<SKApplicationIdentifier> checkedOutIdentifiers = new List<SKApplicationIdentifier>(ApplicationIdentifier.GetCheckedOutIdentifiers());

            // With nothing checked out, the panel closes without asking.
            if (checkedOutGpo.Count == 0 && checkedOutIdentifiers.Count == 0)
            {
                return true;
            }

            // Any answer other than Yes keeps the panel open and leaves everything checked out.
            if (MessageBoxes.ShowQuestionYesNo(null, "__g_checked_out_gpo_question__") != DialogResult.Yes)
            {
                return false;
            }

            // The loop runs over every GPO instead of stopping at the first hit, so the user gets
            // one message for each item that must be updated.
            bool cancelClose = false;

            foreach (SKGpo gpo in checkedOutGpo)
            {
                if (gpo is SKBatch && gpo.HasSomeAntivirusReferences())
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("__g_script_needs_to_be_updated__", gpo.Name), eMessageSeverity.Critical_Action);
                    cancelClose = true;
                }
                else if (gpo is UserDefinedTest && gpo.HasSomeAntivirusReferences())
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("__g_test_needs_to_be_updated__", gpo.Name), eMessageSeverity.Critical_Action);
                    cancelClose = true;
                }
                else if (gpo is UserDefinedAction && gpo.HasSomeAntivirusReferences())
                {
                    Logger.Instance.LogUserMessage(Messages.FormatString("__g_action_needs_to_be_updated__", gpo.Name), eMessageSeverity.Critical_Action);
                    cancelClose = true;
                }
            }

            // If any item was flagged, nothing is checked in.
            if (cancelClose == true)
            {
                return false;
            }

            // GPOs are checked in before identifiers. If the GPO check-in fails, the identifiers
            // stay checked out and closing is refused.
            if (Gpo.Checkin(checkedOutGpo, true, false) == false)
            {
                return false;
            }

            if (ApplicationIdentifier.Checkin(checkedOutIdentifiers, true) == false)
            {
                return false;
            }

            return true;
        }


        protected override void RefreshButtonsState()
        {
            // The buttons are disabled first, so each early return below leaves them off.
            toolBarButtonAdd.Enabled = false;
            toolBarButtonAddFile.Enabled = false;
            toolBarButtonMassImport.Enabled = false;

            GPOContainerController gpoInstanceController =
                ControllerFactory.GetInstance<GPOContainerController>();
            if (gpoInstanceController == null)
            {
                return;
            }

            EnvironmentController environmentController = (ControllerFactory.GetInstance<EnvironmentController>());
            if (environmentController == null)
            {
                return;
            }

            SKEnvironment environment =
                environmentController.Current as SKEnvironment;
            if (environment == null)
            {
                return;
            }

            // Expiry is compared with database time, not the local clock. If the expiry is one day
            // after the database time, the buttons follow permissions. If it equals or precedes
            // that time, they stay disabled.
            DateTime currentDate = StoredProcedures.GetDatabaseTime(Core.Instance.DatabaseConnection);
            var environmentExpired = LicenseManager.Instance.GetExpired(environment.Guid);
            if (environmentExpired > currentDate)
            {
                toolBarButtonAdd.Enabled = gpoInstanceController.CanCurrentUserEditGpo();
                toolBarButtonAddFile.Enabled = gpoInstanceController.Permissions.IsPermitted(EPermission.GpoAddFile);
                // Mass import uses the same GpoAddFile permission as adding a file.
                toolBarButtonMassImport.Enabled = gpoInstanceController.Permissions.IsPermitted(EPermission.GpoAddFile);
            }
        }

        protected override void DeleteNode(TreeNodeBase node)
        {
            // The scroll position is saved so the view does not jump after the node is removed.
            TreeNode oldTopNode = treeView.TopNode;

            try
            {
                // BeginUpdate suppresses repainting during the delete, and finally ensures
                // EndUpdate runs even if the base delete throws.
                treeView.BeginUpdate();
                base.DeleteNode(node);
            }
            finally
            {
                treeView.EndUpdate();
            }

            treeView.TopNode = oldTopNode;
        }

        private void toolBarButtonAdd_Click(object sender, EventArgs e)
        {
            GPOContainerController gpoInstanceController = ControllerFactory.GetInstance<GPOContainerController>();
            if (gpoInstanceController != null)
            {
                gpoInstanceController.AddNewGpo();
            }
        }

        private void toolBarButtonMassImport_Click(object sender, EventArgs e)
        {
            // The click does nothing if no mass-import controller is registered.
            var gpoMassImportController = ControllerFactory.GetInstance<GpoMassImportController>();
            gpoMassImportController?.MassImport();
        }

        private void toolBarButtonAddFile_Click(object sender, EventArgs e)
        {
            var controller = ControllerFactory.GetInstance<FileContainerController>();
            controller?.ShowAddFileDialog();
        }

        private void toolBarButtonDuplicate_Click(object sender, EventArgs e)
        {
            // The selected node's tag object is used. Selecting anything other than a GPO makes
            // the click a no-op.
            SKGpo gpo = GetTagObjectFromNode(treeView.SelectedNode) as SKGpo;
            if (gpo == null)
            {
                return;
            }

            GPOContainerController gpoInstanceController = ControllerFactory.GetInstance<GPOContainerController>();
            if (gpoInstanceController == null)
            {
                return;
            }

            gpoInstanceController.CloneGpoNode(gpo);
        }

        private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Double-clicking a GPO node calls GpoCheckInOrOut with true, and double-clicking a
            // file node opens it in Explorer. Nodes without a NodeTag or controller are ignored.
            NodeTag tag = e.Node.Tag as NodeTag;
            if (tag == null)
            {
                return;
            }
            IController controller = tag.Controller;
            if (controller == null)
            {
                return;
            }

            if (controller is GPOController)
            {
                ((GPOController)controller).GpoCheckInOrOut(true);
            }
            if (controller is FileController)
            {
                ((FileController)controller).OpenExplorer();
            }
        }

        public override void UpdateNode(TreeNodeBase node, bool updateState, bool displayDetails)
        {
            // A null node returns before the base update and before the duplicate button is
            // touched.
            if (node == null)
                return;

            base.UpdateNode(node, updateState, displayDetails);

            SKGpo gpo = ((NodeTag)node.Tag).Object as SKGpo;
            // Duplicate is enabled only when the node holds a GPO and the user holds the
            // permission mapped from that GPO's type.
            toolBarButtonDuplicate.Enabled = gpo != null && Core.Instance.Permissions.IsPermitted(Gpo.GpoTypeToPermission(gpo.GpoType));
        }

        private void TreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            //get the node
            NodeTag tag = (NodeTag)((TreeNodeBase)e.Item).Tag;

            // IsSubclassOf excludes the exact SKGpo type, so only objects of derived classes start
            // a drag. The drag carries a GPODragData wrapper with the Link effect.
            if (tag.Object.GetType().IsSubclassOf(typeof(SKGpo)))
            {
                SKGpo gpo = (SKGpo)tag.Object;
                DoDragDrop(new GPODragData(gpo), DragDropEffects.Link);
            }
        }

        #region Designer
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The components container owns _StateImageList, so disposing it also releases the
                // state images.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This list holds the node state icons loaded in DalsavioLoadComponent and is owned by
        /// components.
        /// </summary>
        private ImageList _StateImageList;
        private ToolBarEx toolBarGpo;
        private ToolBarExButton toolBarButtonAdd;
        private ToolBarExButton toolBarButtonMassImport;
        private ToolBarExButton toolBarButtonDuplicate;
        private ToolBarExButton toolBarButtonAddFile;

        /// <summary>
        /// The toolbar is docked at the top, 25 pixels high, and the tree border starts at y = 25
        /// below it. The SetChildIndex calls at the end set the z-order of the two.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._StateImageList = new System.Windows.Forms.ImageList(this.components);
            this.toolBarGpo = new DalsaVio._Controls.ToolBarEx();
            this.toolBarButtonAdd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonMassImport = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonDuplicate = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarButtonAddFile = new DalsaVio._Controls.ToolBarExButton();
            this.skTreeViewBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.LabelEdit = true;
            this.treeView.Size = new System.Drawing.Size(347, 299);
            this.treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.TreeView_ItemDrag);
            this.treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeView_NodeMouseDoubleClick);
            // 
            // skTreeViewBorder
            // 
            this.skTreeViewBorder.Location = new System.Drawing.Point(0, 25);
            this.skTreeViewBorder.Size = new System.Drawing.Size(349, 301);
            // 
            // _StateImageList
            // 
            this._StateImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this._StateImageList.ImageSize = new System.Drawing.Size(16, 16);
            this._StateImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // toolBarGpo
            // 
            this.toolBarGpo.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarButtonAdd,
            this.toolBarButtonMassImport,
            this.toolBarButtonDuplicate,
            this.toolBarButtonAddFile});
            this.toolBarGpo.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarGpo.Location = new System.Drawing.Point(0, 0);
            this.toolBarGpo.Name = "toolBarGpo";
            this.toolBarGpo.OmitBottomBorder = true;
            this.toolBarGpo.Size = new System.Drawing.Size(349, 25);
            this.toolBarGpo.TabIndex = 5;
            // 
            // toolBarButtonAdd
            // 
            this.toolBarButtonAdd.Bounds = new System.Drawing.Rectangle(0, 1, 27, 24);
            this.toolBarButtonAdd.ImageName = "generic_action_add";
            this.toolBarButtonAdd.Parent = this.toolBarGpo;
            // 
            // toolBarButtonMassImport
            // 
            this.toolBarButtonMassImport.Bounds = new System.Drawing.Rectangle(29, 1, 27, 24);
            this.toolBarButtonMassImport.ImageName = "generic_action_import";
            this.toolBarButtonMassImport.Parent = this.toolBarGpo;
            // 
            // toolBarButtonDuplicate
            // 
            this.toolBarButtonDuplicate.Bounds = new System.Drawing.Rectangle(58, 1, 27, 24);
            this.toolBarButtonDuplicate.ImageName = "generic_action_duplicate";
            this.toolBarButtonDuplicate.Parent = this.toolBarGpo;
            // 
            // toolBarButtonAddFile
            // 
            this.toolBarButtonAddFile.Bounds = new System.Drawing.Rectangle(87, 1, 27, 24);
            this.toolBarButtonAddFile.ImageName = "policy_settings_file_deployment";
            this.toolBarButtonAddFile.Parent = this.toolBarGpo;
            // 
            // GpoManagerCommandPanel
            // 
            this.Controls.Add(this.toolBarGpo);
            this.Name = "GpoManagerCommandPanel";
            this.Size = new System.Drawing.Size(349, 326);
            this.Controls.SetChildIndex(this.toolBarGpo, 0);
            this.Controls.SetChildIndex(this.skTreeViewBorder, 0);
            this.skTreeViewBorder.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
